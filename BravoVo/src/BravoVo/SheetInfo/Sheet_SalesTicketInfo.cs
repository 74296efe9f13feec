/*
 * Runs the wholesale sales sheet (type "SI") in the POS. Header values are picked through dialogs:
 * a voucher, a salesman and a customer. Save and SaveAndApprove turn those header values and
 * SheetAgent.ItemListAll into one request for SheetClient.SaveAndApproveSalesTicket. State is
 * shared through the inherited SheetAgent (sheetType, customerId, SheetId, IsNewEntity, item
 * lists) and through the dt field, which GetVoucherTable fills for ShowSelectOne and Validation.
 * Info_Load sets the sheet type and function id. SetPageData fills the header only for existing
 * sheets, and Validation runs its checks in a fixed order, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.SheetInfo.SheetInfoForm;
using JalnoVo;
using CybeLix;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_SalesTicketInfo : SheetItemBasePage
    {
        #region  创建参数
        /// <summary>
        /// Starts from the base class's window parameters and ORs in extended-style bits, so every
        /// flag the base sets is kept.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams Params = base.CreateParams;
                Params.ExStyle |= 0x2000000;
                //xp系统不显示蒙层
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // Added only when the setting is exactly the string "true"; the comparison is
                    // ordinal, so "True" leaves this bit off.
                    Params.ExStyle |= 0x80000;                    
                }
                return Params;
            }
        }
        #endregion

        #region 草稿
        /// <summary>
        /// Detail rows of the chosen voucher, written only by GetVoucherTable. ShowSelectTwo and
        /// SetPageData declare a local dt that hides this field, so they never touch it.
        /// </summary>
        public DataTable dt;
        /// <summary>
        /// Built by a field initializer, so it runs before the constructor body and needs User.oper
        /// to be set when the form is created. Each branch and operator pair gets its own draft
        /// name.
        /// </summary>
        public String DraftfileName = @"\salesTicketInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        /// <summary>
        /// Passed only to LoadVoucherTable when a voucher is picked, while SaveDraft, LoadDraft and
        /// the clear-after-save use DraftfileName. The two names stay apart.
        /// </summary>
        public String DraftfileName2 = @"\salesTicketInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        #endregion

        public Sheet_SalesTicketInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The connectivity check sits on this button path; ShowSelectOne itself does not test
        /// isInternet.
        /// </summary>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectOne();
        }

        /// <summary>
        /// Same offline guard as the voucher button, then the salesman picker.
        /// </summary>
        private void btn_SalesMan_eleClick(object sender, EventArgs e)
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectTwo();
        }

        /// <summary>
        /// Same offline guard, then the customer picker.
        /// </summary>
        private void btn_Customer_eleClick(object sender, EventArgs e)
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectThree();
        }

        /// <summary>
        /// Works only on a new sheet. On OK it first clears the current lines and then loads the
        /// voucher's lines. Next it takes the customer and salesman from the dialog and locks the
        /// customer controls, so the customer stays tied to the voucher.
        /// </summary>
        protected override void ShowSelectOne()
        {
            // 如果是历史单禁止选择
            if (!SheetAgent.IsNewEntity) return;

            SelectVoucher selectCus = new SelectVoucher(SheetAgent.sheetType);
            if (selectCus.ShowDialog() == DialogResult.OK)
            {
                SheetAgent.ClearControls();

                txt_VoucherId.Text = selectCus.VoucherId;
                // Reset before the fetch so that, if GetVoucherTable returns early, the rows of a
                // voucher picked earlier are not loaded again.
                dt = null;
                GetVoucherTable();
                // LoadVoucherTable reads the dt that GetVoucherTable just filled; if the network
                // dropped, dt is null.
                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "SalesTicketInfo");
                this.Focus();
                txt_CustomerId.Text = selectCus.SalesCustomer;

                // customerId is derived from the displayed text through DecodeKeyAsStr, so it
                // changes whenever this text is replaced.
                SheetAgent.customerId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_CustomerId.Text);
                // Both controls stay disabled until ClearHeader turns them back on after a
                // successful save.
                this.txt_CustomerId.Enabled = false;
                this.btn_Customer.Enabled = false;
                txt_SalesManId.Text = selectCus.SalesSaleMan;
            }
        }
        /// <summary>
        /// Builds the salesman list for the current operator: each row becomes an Assistant with a
        /// trimmed Id and an untrimmed Name. An empty table gives the dialog an empty list. Only
        /// the displayed salesman text changes; the saves decode it later.
        /// </summary>
        protected override void ShowSelectTwo()
        {
            List<Assistant> cahshClasslist = new List<Assistant>();
            SheetClient client = new SheetClient();

            DataTable dt = client.GetSalesManByOperId(User.oper.Id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Assistant cashclassmap = new Assistant();
                cashclassmap.Id = dt.Rows[i]["Id"].ToString().Trim();
                cashclassmap.Name = dt.Rows[i]["Name"].ToString();
                cahshClasslist.Add(cashclassmap);
            }
            FuctionForm.SelectSalesMan selectC = new BravoVo.FuctionForm.SelectSalesMan(cahshClasslist);
            if (selectC.ShowDialog() == DialogResult.OK)
            {
                txt_SalesManId.Text = selectC.AssistantName;
            }
        }
        /// <summary>
        /// Clears the entered lines only when the chosen customer text differs from the current
        /// one. Picking the same customer again keeps the items, while switching customers discards
        /// them. customerId is then re-derived from the new text.
        /// </summary>
        protected override void ShowSelectThree()
        {
            SelectCustomer selectCus = new SelectCustomer(SheetAgent.sheetType);
            if (selectCus.ShowDialog() == DialogResult.OK)
            {
                if (txt_CustomerId.Text != selectCus._CustomerIdAndName) {
                    SheetAgent.ClearControls();
                }
                txt_CustomerId.Text = selectCus._CustomerIdAndName;

                SheetAgent.customerId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_CustomerId.Text);
                this.Focus();                
            }
        }
        /// <summary>
        /// Offline, it shows a message and returns without assigning dt, so dt keeps whatever it
        /// held. Otherwise it sends three named parts (Columns, Table, Param) and stores the
        /// server's table in dt. In the column list, ItemName comes from a CASE. A null barcode
        /// name gives b.Name. An empty barcode name gives b.Name plus the unit name in parentheses,
        /// for example "Tea" and "Box" become "Tea(Box)". Any other value gives the barcode name.
        /// UnitId falls back to b.UnitId when the barcode unit is null.
        /// </summary>
        public void GetVoucherTable()
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("Columns", "a.Sequence as Sequence,a.ItemId as ItemId,a.SalesQty as Qty,a.ActualQty as ActualQty,a.SheetId,a.ActualPrice,a.RetailPrice,a.Barcode,\r\n                                                            case when rtrim(e.BarcodeName) is null then b.Name\r\n\t\t\t\t\t                                                else case when rtrim(e.BarcodeName) = ''\r\n\t\t\t\t\t\t\t                                                then b.Name + '('+f.Name+')'\r\n\t\t\t\t\t\t\t                                                else e.BarcodeName\r\n\t\t\t\t\t\t                                                end\r\n\t\t\t\t                                                end ItemName,a.UnitFactor,b.ValuationFlag,b.Size as ItemSize,b.FreshFlag as IsFresh,ISNULL(e.UnitId,b.UnitId) as UnitId");
            param.Add("Table", "SalesOrderEntry a\r\n                                    left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode\r\n                                    left join Unit f on f.Id = e.UnitId  \r\n                ");
            // The voucher number is sent exactly as displayed, and it is empty when no voucher has
            // been chosen.
            param.Add("Param", txt_VoucherId.Text);

            SheetClient sheetClient = new SheetClient();
            dt = sheetClient.GetVoucherTable(param);
        }

        /// <summary>
        /// Sets the sheet identity that the other overrides rely on: type "SI" matches the type
        /// used in Save, SaveAndApprove and GetSheetNo. Clearing customerId keeps a customer from
        /// an earlier sheet out of the new one.
        /// </summary>
        protected override void Info_Load()
        {
            this.title = "批发销售单";
            Share.Log("进入批发销售单Info_Load", true);
            SheetAgent.sheetType = "SI";
            SheetAgent.FuncId = "04063";
            SheetAgent.isShowGrade = false;
            SheetAgent.customerId = "";
            this.itemBox1.LoadItemBox(true, false, true, ""); //缺省调入
        }

        protected override void LoadDraft()
        {
            // Restores controls inside panel2 from this operator's draft file.
            SheetAgent.LoadDraft(panel2,DraftfileName);
        }

        /// <summary>
        /// A draft counts as empty when there is no customer and no item line. A sheet with only a
        /// voucher or a salesman still counts as empty. When leaving, an empty draft deletes the
        /// file quietly; otherwise the user is told and nothing is written. The keys written equal
        /// the Name values of the text boxes in panel2.
        /// </summary>
        protected override void SaveDraft()
        {
            // 单据号，客户，业务员不够
            if (string.IsNullOrEmpty(txt_CustomerId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (SheetAgent.isLeave)
                {
                    SheetAgent.ClearFile(DraftfileName);
                    return;
                }
                else
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
            }

            SheetAgent.SaveDraft(new List<SheetMasterTable>() {
                new SheetMasterTable("txt_VoucherId", txt_VoucherId.Text),
                new SheetMasterTable("txt_CustomerId", txt_CustomerId.Text),
                new SheetMasterTable("txt_SalesManId", txt_SalesManId.Text)
            },DraftfileName);
        }
        /// <summary>
        /// Checks run in order: customer, salesman, branch default, item cleanup, agent validation,
        /// margin, stock. Each failure returns false at once, so the user sees only the first
        /// problem.
        /// </summary>
        protected override bool Validation()
        {
            Share.Log("进入批发销售单Validation", true);

            if (string.IsNullOrEmpty(txt_CustomerId.Text))
            {
                MessageHelper.ShowInfo("请选择客户");
                return false;
            }
            if (string.IsNullOrEmpty(txt_SalesManId.Text))
            {
                MessageHelper.ShowInfo("请选择业务员");
                return false;
            }
            // Only an empty string takes the POS branch as the fallback.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }
            // A true result here means the sheet must not be saved.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }
            if (!SheetAgent.Validation())
            {
                return false;
            }


            #region 检查商品毛利
            // The "Sales_Item_Loss" value controls the margin check. "0" blocks the save, "2" only
            // warns, and any other value skips the check with no server call. Each line is sent
            // with its SalesPrice as ActualPrice and its UnitFactor, for the POS branch.
            string shopLossResult = BufferList.GetSysSettingById("Sales_Item_Loss").Value;
            if (shopLossResult == "0" || shopLossResult == "2")
            {
                SheetClient client = new SheetClient();
                //客户端生成检测参数上传（账面价格）
                List<SheetDetail> lstdetail = new List<SheetDetail>();
                SheetDetail detail = new SheetDetail();
                foreach (var item in SheetAgent.ItemListAll)
                {
                    detail = new SheetDetail();
                    detail.ItemId = item.ItemId;
                    detail.ActualPrice = item.SalesPrice;
                    detail.UnitFactor = item.UnitFactor;
                    lstdetail.Add(detail);
                }
                BranchItemCost itemCost = new BranchItemCost();
                itemCost.BranchId = PelroTor.User.posBranchId;
                itemCost.List = lstdetail;
                string itemlist = client.ValidateCostPrice(itemCost);//账面价格检测的商品  
                
                // A non-empty reply is the text listing the affected items. For example, with the
                // setting "2" and a reply "A,B", the warning is shown and validation goes on.
                if (!string.IsNullOrEmpty(itemlist))
                {
                    itemlist = "下列商品为负毛利：" + itemlist;
                    if (shopLossResult == "0")
                    {
                        itemlist = itemlist + "不允许销售。";
                        MessageHelper.ShowInfo(itemlist);
                        return false;
                    }
                    else
                    {
                        MessageHelper.ShowInfo(itemlist);
                    }
                }
            }
            #endregion
            //检查每个商品的库存，如果负库存，给出提示问是否允许继续保存，如果允许继续保存返回True，不允许继续返回FALSE
            if (SheetAgent.ItemListAll.Count > 0)
            {
                // The stock check runs only when there is at least one item line.
                if (!SheetAgent.NoStockFlag(true))
                {
                    return false;
                }
                // Fetches the voucher rows again into dt. Offline, this shows its message but
                // Validation still returns true.
                GetVoucherTable();
            }
            Share.Log("批发销售单Validation_成功", true);
            return true;
        }
        /// <summary>
        /// Checks customer and salesman again, then builds the header and detail payload with
        /// IsApprove true. It reuses SheetAgent.SheetId, or asks the server for a new "SI" number
        /// in the operator's branch. On success it clears the header and deletes the draft; on
        /// failure both stay. Any exception is logged, shown and returned as false.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                if (string.IsNullOrEmpty(txt_CustomerId.Text))
                {
                    MessageHelper.ShowInfo("请选择客户");
                    return false;
                }
                if (string.IsNullOrEmpty(txt_SalesManId.Text))
                {
                    MessageHelper.ShowInfo("请选择业务员");
                    return false;
                }
                Share.Log("进入批发销售单SaveAndApprove",true);
                SalesTicket sheet = new SalesTicket();
                SheetClient client = new SheetClient();
                string sheetNo = SheetAgent.SheetId;
                if (Quanerel.Core.BaseUtil.IsEmpty(sheetNo))
                {
                    sheetNo = client.GetSheetNo("SI", User.oper.BranchId); //销售单号
                }

                sheet.Id = sheetNo;
                sheet.Type = "SI";
                sheet.BranchId = User.posBranchId;
                sheet.VoucherId = txt_VoucherId.Text;
                // Customer and salesman are sent after DecodeKeyAsStr, not as the displayed
                // "[id]name" text that SetPageData builds.
                sheet.CustomerId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(txt_CustomerId.Text);
                sheet.SalesMan = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_SalesManId.Text);
                sheet.PayWay = "A";
                // The pay date is today's date as "yyyy-MM-dd", and the amount is the sum that the
                // left item list reports.
                sheet.PayDate = System.DateTime.Now.ToString("yyyy-MM-dd");
                sheet.Amount = SheetAgent.leftItemList.SumAmt();
                sheet.OperId = User.oper.Id;
                sheet.OperBranchId = User.oper.BranchId;
                sheet.ApproveOper = "";
                sheet.ApproveFlag = "0";
                sheet.CancelState = "0";
                sheet.StageId = "";
                // The memo entered with F2 is appended after a fixed prefix that names the POS
                // branch.
                sheet.Memo = "[" + User.posBranchName + "]门店POS生成批发销售单" + lbl_SheetMemo.Text;

                List<SheetDetail> list = new List<SheetDetail>();
                // Each line's InputNum becomes ItemQty and its SalesPrice becomes ActualPrice
                // through VarToFloat; SeqNum becomes the string Sequence.
                foreach (SheetDetailItem sheetDetailItem in SheetAgent.ItemListAll)
                {
                    SheetDetail detail = new SheetDetail();
                    detail.FlowId = sheetDetailItem.FlowId;
                    detail.ItemId = sheetDetailItem.ItemId;
                    detail.Barcode = sheetDetailItem.ItemBarcode;
                    detail.UnitId = sheetDetailItem.UnitId;
                    detail.ItemQty = Quanerel.Core.BaseUtil.VarToFloat(sheetDetailItem.InputNum);
                    detail.ActualPrice = Quanerel.Core.BaseUtil.VarToFloat(sheetDetailItem.SalesPrice);
                    detail.RetailPrice = Quanerel.Core.BaseUtil.VarToFloat(sheetDetailItem.RetailPrice);
                    detail.Sequence = Quanerel.Core.BaseUtil.VarToStr(sheetDetailItem.SeqNum);
                    detail.UnitFactor = sheetDetailItem.UnitFactor;
                    detail.ValuationFlag = sheetDetailItem.ValuationFlag;
                    list.Add(detail);
                }
                SaveAndApproveSalesTicketRequest request = new SaveAndApproveSalesTicketRequest();
                request.SalesTicket = sheet;
                request.SheetDetailList = list;
                request.IsApprove = true;

                bool bl = client.SaveAndApproveSalesTicket(request);
                if (bl)
                {
                    Share.Log("保存审核成功,批发销售单SaveAndApprove_" + sheetNo,true);
                    MessageHelper.ShowInfo("保存审核成功");
                    
                    // Only the header fields are reset here; the item lines are not touched by
                    // this method.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,批发销售单SaveAndApprove_" + sheetNo,true);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return bl;
            }
            catch (Exception e)
            {
                PriroVex.LogRecorder.AddExceptionRec("批发销售单保存审核异常", "SaveAndApprove", "", e.Message, e, "");
                MessageHelper.ShowInfo(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs only for an existing sheet. It reads the header and every entry in one joined
        /// query, so header columns repeat on each row and the header comes from row 0. An approve
        /// flag of "1" makes the sheet read-only, and input, item box and approve action follow
        /// isEdit. A missing sheet closes the form.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity)
            {
                return;
            }
            string selectstr = "b.FlowId,a.Id,a.VoucherId,a.Type,a.BranchId,a.CustomerId,cus.Name as CustomerName,a.SalesMan,op.Name as SalesManName,a.Amount,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,"
                                + "b.Sequence SeqNum, b.ItemId,isnull(b.Barcode, c.Barcode) ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,"
                                + "b.SalesQty as ItemQuantity,\r\n                        c.Size ItemSize,b.RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag,"
                                + "b.ActualPrice ";
            string fromstr = " SalesTicket a inner join SalesTicketEntry b on a.Id = b.SheetId "
                           + "left join Item c on b.ItemId = c.Id "
                           + "left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode "
                           + "left join Operator op on op.Id=a.SalesMan "
                            + "left join Customer cus on cus.Id=a.CustomerId ";
            // The clause starts with "and", so it is added to a condition built elsewhere. Single
            // quotes are doubled, so O'1 becomes 'O''1', and a null SheetId becomes ''.
            string wherestr = "and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";
            SheetClient client = new SheetClient();
            DataTable dt = client.GetTableBySql(selectstr, fromstr, wherestr);
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                // With SheetId cleared, a later save through this agent would ask for a new sheet
                // number instead of using the deleted one.
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }

            txt_VoucherId.Text = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["VoucherId"]);
            btn_VoucherId.Enabled = false;
            SheetAgent.BranchId = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
            // Any value other than exactly "1", including null, counts as not approved.
            SheetAgent.ApproveFlag = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1";

            bool isEdit = !SheetAgent.ApproveFlag;

            this.leftItemList1.ReSetItemList(isEdit);

            IsSaveAndApprove(isEdit);
            InputItemTxt.Visible = isEdit;
            lb_f5.Visible = isEdit;
            itemBox1.Enabled = isEdit;

            // On a loaded sheet the customer is fixed, but the salesman can still be changed.
            btn_Customer.Enabled = false;
            btn_SalesMan.Enabled = true;

            // Built as "[id]name", the same form that DecodeKeyAsStr reads in the saves.
            txt_CustomerId.Text = "[" + Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["CustomerId"]) + "]"
                        + Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["CustomerName"]);
            SheetAgent.customerId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(txt_CustomerId.Text);
            txt_SalesManId.Text = "[" + Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["SalesMan"]) + "]"
                        + Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["SalesManName"]);
            lbl_SheetMemo.Text = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["Memo"], "").Trim();

            // Gets the full table, one row per entry, to fill the item lines.
            SheetAgent.ShowHistorySheet(dt);

        }
        /// <summary>
        /// Gets the print lines from the agent and stops with a message when there are none.
        /// Otherwise it writes a common sheet titled with the current SheetId and starts printing
        /// through the factory's print object.
        /// </summary>
        protected override void Print()
        {
            List<SheetDetail> list = SheetAgent.GetPrintSheet();
            if (list.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }

            VELTELIX.print.IPosPrint a = new VELTELIX.print.PosPrint();
            a.WriteCommonSheet("批发销售单", SheetAgent.SheetId, "", "",list);//点击打印按钮调用通用打印
            VELTELIX.print.IPrintAction b = VELTELIX.print.FactoryPrint.GetPrintObj();
            b.ExecPrint(true,false);
        }
        /// <summary>
        /// Builds the same header and detail payload as SaveAndApprove but with IsApprove false, so
        /// the sheet is saved unapproved. Unlike SaveAndApprove, it does not check customer and
        /// salesman itself. Success clears the header and the draft file, and exceptions are shown
        /// and return false.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入批发销售单Save",true);                
                SalesTicket sheet = new SalesTicket();
                SheetClient client = new SheetClient();
                string sheetNo = SheetAgent.SheetId;
                if ( Quanerel.Core.BaseUtil.IsEmpty(sheetNo) )
                {
                    sheetNo = client.GetSheetNo("SI", User.oper.BranchId); //销售单号
                }

                sheet.Id = sheetNo;
                sheet.Type = "SI";
                sheet.BranchId = User.posBranchId;
                sheet.VoucherId = txt_VoucherId.Text;
                sheet.CustomerId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_CustomerId.Text);
                sheet.SalesMan = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_SalesManId.Text);
                sheet.Amount = SheetAgent.leftItemList.SumAmt();
                sheet.PayWay = "A";
                sheet.PayDate = System.DateTime.Now.ToString("yyyy-MM-dd");
                sheet.OperId = User.oper.Id;
                sheet.OperBranchId = User.oper.BranchId;
                sheet.ApproveOper = "";
                sheet.ApproveFlag = "0";
                sheet.CancelState = "0";
                sheet.StageId = "";
                sheet.Memo = "[" + User.posBranchName + "]门店POS生成批发销售单" + lbl_SheetMemo.Text;
                List<SheetDetail> list = new List<SheetDetail>();
                foreach (SheetDetailItem sheetDetailItem in SheetAgent.ItemListAll)
                {
                    SheetDetail detail = new SheetDetail();
                    detail.FlowId = sheetDetailItem.FlowId;
                    detail.ItemId = sheetDetailItem.ItemId;
                    detail.Barcode = sheetDetailItem.ItemBarcode;
                    detail.UnitId = sheetDetailItem.UnitId;
                    detail.ItemQty = Quanerel.Core.BaseUtil.VarToFloat(sheetDetailItem.InputNum);
                    detail.ActualPrice = Quanerel.Core.BaseUtil.VarToFloat(sheetDetailItem.SalesPrice);
                    detail.RetailPrice = Quanerel.Core.BaseUtil.VarToFloat(sheetDetailItem.RetailPrice);
                    detail.Sequence = Quanerel.Core.BaseUtil.VarToStr(sheetDetailItem.SeqNum);
                    detail.UnitFactor = sheetDetailItem.UnitFactor;
                    detail.ValuationFlag = sheetDetailItem.ValuationFlag;
                    list.Add(detail);
                }
                SaveAndApproveSalesTicketRequest request = new SaveAndApproveSalesTicketRequest();
                request.SalesTicket = sheet;
                request.SheetDetailList = list;
                request.IsApprove = false;
                bool bl = client.SaveAndApproveSalesTicket(request);
                if (bl)
                {
                    Share.Log("保存成功,批发销售单Save_" + sheetNo,true);
                    MessageHelper.ShowInfo("保存成功");
                    
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,批发销售单Save_"+sheetNo, true);
                    MessageHelper.ShowInfo("保存失败");
                }
                return bl;

            }
            catch (Exception e)
            {
                PriroVex.LogRecorder.AddExceptionRec("批发销售单保存异常", "SaveAndApprove", "", e.Message, e, "");
                MessageHelper.ShowInfo(e.Message);
                return false;
            }
            
        }
        /// <summary>
        /// Empties the four header values and turns the customer controls back on after
        /// ShowSelectOne or SetPageData disabled them.
        /// </summary>
        public void ClearHeader()
        {
            txt_VoucherId.Text = "";
            txt_SalesManId.Text = "";
            txt_CustomerId.Text = "";
            lbl_SheetMemo.Text = "";
            btn_Customer.Enabled = true;
            this.txt_CustomerId.Enabled = true; 
        }
        /// <summary>
        /// On a key-down or system-key-down F2, it opens the memo dialog. The key is then still
        /// passed to the base class, so any F2 handling there also runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                if (keyData == Keys.F2)
                {
                    this.btn_SheetMemo_Click(null,null);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region 整单备注
        /// <summary>
        /// The dialog starts with the current memo. OK replaces the hidden label's text, which both
        /// saves append to the sheet memo; Cancel keeps the old memo.
        /// </summary>
        private void btn_SheetMemo_Click(object sender, EventArgs e)
        {
            SetSaleMemoForm frm = new SetSaleMemoForm(lbl_SheetMemo.Text, "整单备注");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                lbl_SheetMemo.Text = frm.MemoStr;
                Share.Log("更改整单备注为：" + lbl_SheetMemo.Text + " (RetailMemo)", true);
            }
        }

        #endregion

        /// <summary>
        /// Stops and disposes the balance's weight timer before the base close logic. Any exception
        /// there is swallowed so that closing still finishes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (balanceUI.WeightTimer != null)
                {
                    balanceUI.WeightTimer.Stop();
                    balanceUI.WeightTimer.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
            base.OnClosed(e);
        }

    }
}

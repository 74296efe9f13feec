/*
 * A Windows Forms page for receiving a transfer-in sheet of type "TR" against a transfer-out
 * voucher. The user picks a voucher through ShowSelectVoucher, which fills the header boxes,
 * fetches the voucher lines with GetVoucherTable into dt, and hands them to SheetAgent for
 * display. Validation copies the branch ids onto SheetAgent. Save and SaveAndApprove then re-check
 * the voucher on the server and submit a TransferIn built from SheetAgent.ItemListAll; the two
 * differ only in the IsApprove flag and their messages. SetPageData instead reloads an already
 * stored sheet. These methods share dt, InBranch, the two header text boxes and the draft file
 * names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using VELTELIX.print;
using VelleVel;
using JalnoVo;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// Page for a transfer-in sheet, layered on SheetNoItemBasePage, whose SheetAgent holds the
    /// item list and sheet state.
    /// </summary>
    public class Sheet_TransferInInfo : BravoVo.SheetInfo.SheetNoItemBasePage
    {
        /// <summary>
        /// Voucher lines returned by GetVoucherTable. ShowSelectVoucher sets it to null before
        /// fetching, so if the fetch returns early while offline, LoadVoucherTable gets null rather
        /// than rows from an earlier voucher.
        /// </summary>
        public DataTable dt;

        /// <summary>
        /// Read once when each instance is created. The value "1" locks item quantities in the
        /// constructor; any other value leaves them editable.
        /// </summary>
        private string delivery_TransferIn_NotAllowUpdateQty = BufferList.GetSysSettingById("Delivery_TransferIn_NotAllowUpdateQty").Value; //配送仓调拨入库入库时,不允许修改数量(可删除)

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED
                // The setting is compared as the string "true", so any other text, including
                // "True", leaves the layered style off.
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000; // 解决Windows XP上显示透明背景的问题 WS_EX_LAYERED
                }
                return cp;
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The draft path includes the POS branch and operator id, so each operator on a branch
        /// gets a separate draft. For branch "001" and operator "9" the result is
        /// "\transferInInfo_001_9.xml". The second name is the file handed to LoadVoucherTable when
        /// a voucher is loaded.
        /// </summary>
        public string DraftfileName = "\\transferInInfo_" + PelroTor.User.posBranchId + "_" + PelroTor.User.oper.Id + ".xml"; //草稿文件名
        public string DraftfileName2 = "\\transferInInfo2_" + PelroTor.User.posBranchId + "_" + PelroTor.User.oper.Id + ".xml"; //草稿文件名

        /// <summary>
        /// Starts as the POS branch. It is replaced by the dialog's TargetBranch or by a stored
        /// sheet's BranchId, and it is used for the voucher lookup, SheetAgent.BranchId and
        /// TransferIn.BranchId.
        /// </summary>
        public string InBranch = PelroTor.User.posBranchId;

        public Sheet_TransferInInfo()
        {
            InitializeComponent();

            // Info_Load sets the same sheet type again; both set "TR".
            SheetAgent.sheetType = "TR";
            //不允许修改数量
            bool NotAllowUpdateQty = delivery_TransferIn_NotAllowUpdateQty == "1";
            // Item deletion is always off. Quantity input is off, and the weight button hidden,
            // only when the setting is "1".
            leftItemList1.ItemNumCanInput = !NotAllowUpdateQty;
            leftItemList1.CanDelete = false;
            if (NotAllowUpdateQty)
            {
                HideWeightButton();
            }
        }

        /// <summary>
        /// Asks the server for the lines of the voucher in txt_VoucherId. The dictionary supplies a
        /// column list, a join text and the voucher id as parameter. TransferOutQty comes back as
        /// Qty and ActualQty as TransferQty. The item name is the barcode name, or the item name
        /// plus the unit name in parentheses when the barcode name is blank, or the item name when
        /// there is no barcode row. While offline it shows a message and leaves dt unchanged.
        /// </summary>
        public void GetVoucherTable()
        {
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("Columns", @"a.Sequence as Sequence,a.ItemId as ItemId,a.Barcode Barcode,a.TransferOutQty as Qty,a.ActualQty as TransferQty,a.UnitFactor UnitFactor,a.SheetId,a.ActualPrice,isnull(e.RetailPrice,b.RetailPrice) RetailPrice,b.ValuationFlag,a.UnitId,
                                                            case when rtrim(e.BarcodeName) is null then b.Name
													                                                else case when rtrim(e.BarcodeName) = ''
														                                                then b.Name + '('+f.Name+')'
														                                                else e.BarcodeName
														                                                end
												                                                end ItemName");
            dic.Add("Table", @"TransferOutEntry a
                                    left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                    left join Unit f on f.Id = e.UnitId  
                ");
            dic.Add("Param", txt_VoucherId.Text);

            CybeLix.SheetClient client = new CybeLix.SheetClient();
            dt = client.GetVoucherTable(dic);
        }

        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectVoucher();
        }

        protected override void ShowSelectVoucher()
        {
            // Only a new sheet may pick a voucher; SetPageData also disables the select button for
            // stored sheets.
            if (!SheetAgent.IsNewEntity) { return; }

            SheetInfoForm.SelectVoucher f = new SheetInfoForm.SelectVoucher(SheetAgent.sheetType);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Controls are cleared before the new voucher is filled in, so lines from a
                // previously chosen voucher do not mix with the new ones.
                SheetAgent.ClearControls();
                txt_VoucherId.Text = f.VoucherId;
                txt_DestBranchId.Text = f.DCBranch;
                dt = null;
                GetVoucherTable();
                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "TR");
                // InBranch is taken from the chosen voucher only after loading, and it becomes the
                // receiving branch used later in Validation and in both submit methods.
                InBranch = f.TargetBranch;
                this.Focus();
            }
        }

        protected override void Info_Load()
        {
            SheetAgent.isUseBalance = false;
            title = "调拨入库";

            Share.Log("进入调拨入库单Info_Load", true);
            SheetAgent.sheetType = "TR";
            SheetAgent.FuncId = "04036";
            SheetAgent.isShowGrade = false;
        }

        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(panel2, DraftfileName);
        }
        protected override void SaveDraft()
        {
            // With no voucher, no source branch and no items, nothing is saved. On leaving the
            // page the stale draft file is deleted silently; otherwise the user is told there is
            // nothing to save.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DestBranchId.Text)
                && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
                SheetAgent.ClearFile(DraftfileName);
                return;
            }
            // Only the two header boxes are passed as master fields; SheetAgent.SaveDraft writes
            // them under the same draft file.
            List<SheetMasterTable> pList = new List<SheetMasterTable>() { new SheetMasterTable("txt_VoucherId", txt_VoucherId.Text)
                                                                    ,new SheetMasterTable("txt_DestBranchId", txt_DestBranchId.Text)};
            SheetAgent.SaveDraft(pList, DraftfileName);
        }

        protected override bool Validation()
        {
            Share.Log("进入调拨入库单Validation", true);
            if (string.IsNullOrEmpty(txt_VoucherId.Text))
            {
                MessageHelper.ShowInfo("请选择单据");
                return false;
            }

            // Branch ids are set here, so Validation must run before the save paths rely on
            // SheetAgent.BranchId and DestBranchId. The source branch box text goes through
            // BaseUtil.DecodeKeyAsStr; after SetPageData that text has the form "[id]name".
            SheetAgent.BranchId = InBranch;
            SheetAgent.DestBranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);

            // A true result from RemoveItemList stops validation at once, before
            // SheetAgent.Validation runs.
            if (SheetAgent.RemoveItemList()) { return false; }

            if (!SheetAgent.Validation())
            {
                return false;
            }

            Share.Log("调拨入库单Validation_成功", true);
            return true;
        }

        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入调拨入库单SaveAndApprove", true);

                CybeLix.SheetClient client = new CybeLix.SheetClient();
                DataTable VoucherList = null;
                // The voucher is looked up only when an id is present. The query is filtered by
                // the "TR" type, the user, the POS branch, InBranch and the voucher id.
                if (!string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    VoucherList = client.GetVoucherListByParam("TR", User.userId, User.posBranchId, InBranch, txt_VoucherId.Text, "");
                }
                // Submission goes ahead if there is no voucher id, if the sheet is already stored,
                // or if the voucher still appears in the server list. Otherwise the voucher counts
                // as not in effect or already approved, and the header, controls and draft are all
                // cleared.
                if (string.IsNullOrEmpty(txt_VoucherId.Text) || !SheetAgent.IsNewEntity ||
                    (VoucherList != null && VoucherList.Rows.Count > 0))
                {

                    CybeLix.TransferIn TransferIn = new CybeLix.TransferIn();
                    string sheetId = SheetAgent.SheetId;
                    // A stored sheet keeps its id; a new one gets a fresh number from the server
                    // for the operator's branch.
                    if (BaseUtil.IsEmpty(sheetId))
                    {
                        sheetId = client.GetSheetNo("TR", User.oper.BranchId);
                    }
                    TransferIn.Id = sheetId;
                    TransferIn.Type = "TR";
                    TransferIn.IOFlag = "1";
                    TransferIn.BranchId = InBranch;
                    TransferIn.DestBranchId = BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);
                    TransferIn.VoucherId = txt_VoucherId.Text;
                    TransferIn.Amount = SheetAgent.leftItemList.SumAmt();
                    TransferIn.OperId = User.oper.Id;
                    TransferIn.OperBranchId = User.oper.BranchId;
                    TransferIn.ApproveOper = User.oper.Id;
                    // ApproveFlag is "1" in both this method and Save; whether approval happens is
                    // decided by request.IsApprove.
                    TransferIn.ApproveFlag = "1";
                    TransferIn.StageId = "";
                    TransferIn.Memo = "[" + User.posBranchName + "]门店POS生成调拨入库单";

                    List<CybeLix.SheetDetail> sheetDetailList = new List<CybeLix.SheetDetail>();
                    // Every item becomes one detail line. Quantity comes from InputNum and price
                    // from PurchasePrice, both converted with BaseUtil.VarToFloat.
                    foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                    {
                        CybeLix.SheetDetail detail = new CybeLix.SheetDetail();
                        detail.FlowId = item.FlowId;
                        detail.ItemId = item.ItemId;
                        detail.Barcode = item.ItemBarcode;
                        detail.UnitId = item.UnitId;
                        detail.UnitFactor = item.UnitFactor;
                        detail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                        detail.ActualPrice = BaseUtil.VarToFloat(item.PurchasePrice);
                        sheetDetailList.Add(detail);
                    }

                    CybeLix.SaveAndApproveTransferInRequest request = new CybeLix.SaveAndApproveTransferInRequest();
                    request.TransferIn = TransferIn;
                    request.SheetDetailList = sheetDetailList;
                    // true makes the server save and approve in one call; Save sends false.
                    request.IsApprove = true;
                    //保存并审核入库
                    bool result = client.SaveAndApproveTransferIn(request);
                    if (result)
                    {
                        Share.Log("保存审核成功,调拨入库单SaveAndApprove" + "_" + sheetId, true);
                        MessageHelper.ShowInfo("保存审核成功");
                        // On success only the header boxes and the draft file are cleared; the
                        // item controls are cleared only in the rejection branch below.
                        ClearHeader();
                        SheetAgent.ClearFile(DraftfileName);
                    }
                    else
                    {
                        Share.Log("保存审核失败,调拨入库单SaveAndApprove" + "_" + sheetId, true);
                        MessageHelper.ShowInfo("保存审核失败");
                    }
                    return result;
                }
                else
                {
                    Share.Log("订单未生效或已审核" + txt_VoucherId.Text, true);
                    MessageHelper.ShowInfo("订单未生效或已审核,保存审核失败");
                    ClearHeader();
                    SheetAgent.ClearControls();
                    SheetAgent.ClearFile(DraftfileName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a network failure, is logged with its message shown,
                // and false is returned, so the caller sees it as a failed save.
                PriroVex.LogRecorder.AddExceptionRec("调拨入库单保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same steps as SaveAndApprove, but it sends IsApprove false, so the sheet is stored
        /// without approval.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入调拨入库单Save", true);

                CybeLix.SheetClient client = new CybeLix.SheetClient();
                DataTable VoucherList = null;
                if (!string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    VoucherList = client.GetVoucherListByParam("TR", User.userId, User.posBranchId, InBranch, txt_VoucherId.Text, "");
                }
                if (string.IsNullOrEmpty(txt_VoucherId.Text) || !SheetAgent.IsNewEntity ||
                    (VoucherList != null && VoucherList.Rows.Count > 0))
                {

                    CybeLix.TransferIn TransferIn = new CybeLix.TransferIn();
                    string sheetId = SheetAgent.SheetId;
                    if (BaseUtil.IsEmpty(sheetId))
                    {
                        sheetId = client.GetSheetNo("TR", User.oper.BranchId);
                    }
                    TransferIn.Id = sheetId;
                    TransferIn.Type = "TR";
                    TransferIn.IOFlag = "1";
                    TransferIn.BranchId = InBranch;
                    TransferIn.DestBranchId = BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);
                    TransferIn.VoucherId = txt_VoucherId.Text;
                    TransferIn.Amount = SheetAgent.leftItemList.SumAmt();
                    TransferIn.OperId = User.oper.Id;
                    TransferIn.OperBranchId = User.oper.BranchId;
                    TransferIn.ApproveOper = User.oper.Id;
                    TransferIn.ApproveFlag = "1";
                    TransferIn.StageId = "";
                    TransferIn.Memo = "[" + User.posBranchName + "]门店POS生成调拨入库单";

                    List<CybeLix.SheetDetail> sheetDetailList = new List<CybeLix.SheetDetail>();
                    foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                    {
                        CybeLix.SheetDetail detail = new CybeLix.SheetDetail();
                        detail.FlowId = item.FlowId;
                        detail.ItemId = item.ItemId;
                        detail.Barcode = item.ItemBarcode;
                        detail.UnitId = item.UnitId;
                        detail.UnitFactor = item.UnitFactor;
                        detail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                        detail.ActualPrice = BaseUtil.VarToFloat(item.PurchasePrice);
                        sheetDetailList.Add(detail);
                    }

                    CybeLix.SaveAndApproveTransferInRequest request = new CybeLix.SaveAndApproveTransferInRequest();
                    request.TransferIn = TransferIn;
                    request.SheetDetailList = sheetDetailList;
                    // false stores the sheet without approving it; SaveAndApprove sends true.
                    request.IsApprove = false;
                    //保存入库
                    bool result = client.SaveAndApproveTransferIn(request);
                    if (result)
                    {
                        Share.Log("保存成功,调拨入库单Save" + "_" + sheetId, true);
                        MessageHelper.ShowInfo("保存成功");
                        ClearHeader();
                        SheetAgent.ClearFile(DraftfileName);
                    }
                    else
                    {
                        Share.Log("保存失败,调拨入库单Save" + "_" + sheetId, true);
                        MessageHelper.ShowInfo("保存失败");
                    }
                    return result;

                }
                else
                {
                    Share.Log("订单未生效或已" + txt_VoucherId.Text, true);
                    MessageHelper.ShowInfo("订单未生效或已审核,保存失败");
                    ClearHeader();
                    SheetAgent.ClearControls();
                    SheetAgent.ClearFile(DraftfileName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("调拨入库单保存异常", "Save", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        protected override void SetPageData()
        {
            // Only runs for stored sheets; a new sheet is filled from a voucher instead.
            if (SheetAgent.IsNewEntity) { return; }

            string columns = @"b.FlowId,a.Id,a.Type,a.BranchId,a.Amount,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum,
                           c.Size ItemSize,b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) as ItemName,b.TransferInQty ItemQuantity, ISNULL(e.RetailPrice,ISNULL(ib.RetailPrice,c.RetailPrice)) as RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag,a.VoucherId,a.DestBranchId,Branch.Name BranchName,b.UnitId ";
            string table = @" TransferIn a inner join Branch on a.DestBranchId =Branch.Id inner join TransferInEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode left join  ItemBranch ib on b.ItemId = b.ItemId and ib.BranchId = a.BranchId   and ib.ItemId = b.ItemId ";
            // Single quotes in the sheet id are doubled so the id stays inside the SQL literal; a
            // null id becomes an empty string.
            string where = "and a.Id='" + (SheetAgent.SheetId ?? string.Empty).Replace("'", "''") + "' ";

            CybeLix.SheetClient client = new CybeLix.SheetClient();
            DataTable dt = client.GetTableBySql(columns, table, where);
            // No rows means the sheet no longer exists on the server, so the id is cleared and the
            // page closes.
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }

            // Header values come from the first row only; each row of the join repeats the header
            // columns beside its entry columns.
            InBranch = BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
            txt_VoucherId.Text = BaseUtil.VarToStr(dt.Rows[0]["VoucherId"]);
            // Shown as "[id]name". For example, DestBranchId "002" with branch name "Store" gives
            // "[002]Store".
            txt_DestBranchId.Text = "[" + BaseUtil.VarToStr(dt.Rows[0]["DestBranchId"]) + "]" + BaseUtil.VarToStr(dt.Rows[0]["BranchName"]);
            btn_VoucherId.Enabled = false;
            // Only ApproveFlag "1" counts as approved. Any other value is treated as a draft,
            // which keeps the item list and the save buttons editable.
            SheetAgent.ApproveFlag = BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1";

            bool isDraft = !SheetAgent.ApproveFlag;
            leftItemList1.ReSetItemList(isDraft);
            IsSaveAndApprove(isDraft);

            // The full row set, one row per entry, goes to SheetAgent to fill the item list.
            SheetAgent.ShowHistorySheet(dt);
        }

        protected override void Print()
        {
            // Print data comes from SheetAgent; an empty list stops printing with a message.
            List<CybeLix.SheetDetail> DataSource = SheetAgent.GetPrintSheet();
            if (DataSource.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            PosPrint print = new PosPrint();
            // The sheet is written under the title and current SheetId, with the two middle
            // arguments left empty.
            print.WriteCommonSheet("调拨入库单", SheetAgent.SheetId, "", "", DataSource);

            var printObj = FactoryPrint.GetPrintObj("");
            printObj.ExecPrint(true, false);
        }

        /// <summary>
        /// Clears only the two header text boxes; the item list and SheetAgent state stay as they
        /// are.
        /// </summary>
        public void ClearHeader()
        {
            txt_VoucherId.Text = "";
            txt_DestBranchId.Text = "";
        }

        /// <summary>
        /// Disposes the designer container, if one was created, before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Builds the header row inside panel2, which comes from the base page: read-only voucher
        /// and source branch boxes, each in a bordered panel, their labels, and the select button.
        /// The button's Click is wired to btn_VoucherId_eleClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txt_DestBranchId = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.lb_DestBranchId = new System.Windows.Forms.Label();
            this.lb_VoucherId = new System.Windows.Forms.Label();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btn_VoucherId);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.lb_DestBranchId);
            this.panel2.Controls.Add(this.lb_VoucherId);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(96, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "label2";
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.txt_DestBranchId);
            this.panel3.Location = new System.Drawing.Point(508, 14);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 27);
            this.panel3.TabIndex = 158;
            // 
            // txt_DestBranchId
            // 
            this.txt_DestBranchId.BackColor = System.Drawing.Color.White;
            this.txt_DestBranchId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_DestBranchId.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_DestBranchId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_DestBranchId.Location = new System.Drawing.Point(5, 3);
            this.txt_DestBranchId.Name = "txt_DestBranchId";
            this.txt_DestBranchId.ReadOnly = true;
            this.txt_DestBranchId.Size = new System.Drawing.Size(190, 22);
            this.txt_DestBranchId.TabIndex = 138;
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Controls.Add(this.txt_VoucherId);
            this.panel4.Location = new System.Drawing.Point(82, 14);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(200, 27);
            this.panel4.TabIndex = 157;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 14.25F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(5, 3);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(190, 22);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // lb_DestBranchId
            // 
            this.lb_DestBranchId.AutoSize = true;
            this.lb_DestBranchId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DestBranchId.Location = new System.Drawing.Point(411, 20);
            this.lb_DestBranchId.Name = "lb_DestBranchId";
            this.lb_DestBranchId.Size = new System.Drawing.Size(105, 14);
            this.lb_DestBranchId.TabIndex = 156;
            this.lb_DestBranchId.Text = "调拨出库机构：";
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(12, 20);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(77, 14);
            this.lb_VoucherId.TabIndex = 154;
            this.lb_VoucherId.Text = "原始单号：";
            // 
            // btn_VoucherId
            // 
            this.btn_VoucherId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.IsActive = 0;
            this.btn_VoucherId.labColor = System.Drawing.Color.White;
            this.btn_VoucherId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_VoucherId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.labStrText = "选择(F3)";
            this.btn_VoucherId.Location = new System.Drawing.Point(287, 9);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(95, 35);
            this.btn_VoucherId.TabIndex = 167;
            this.btn_VoucherId.Click += new System.EventHandler(btn_VoucherId_eleClick);
            // 
            // Sheet_TransferInInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_TransferInInfo";
            this.Text = "Sheet_TransferInInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txt_DestBranchId;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox txt_VoucherId;
        private System.Windows.Forms.Label lb_DestBranchId;
        private System.Windows.Forms.Label lb_VoucherId;
        /// <summary>
        /// The select button's click handler checks the network before opening the voucher dialog.
        /// </summary>
        private BravoVo.UserControls.enterCon btn_VoucherId;
        #endregion
    }
}

/*
 * A store's delivery return sheet (配退单) is built here in one of two ways: from a source voucher
 * whose code starts with "DI" or "DQ", or from a chosen distribution-center branch. Entered items
 * are then saved, or saved and approved, through SheetClient. GetVoucherTable loads the source
 * voucher lines into the shared dt field. ShowSelectOne passes dt to SheetAgent to fill the item
 * list, and Validation reloads it to compare the entered quantities with the source. Info_Load
 * reads system settings that decide whether the branch selector is shown, whether quantities must
 * match exactly, and whether a weighing scale is polled by a timer that refreshes the weight
 * display and SheetAgent's weight fields. SetPageData reloads an existing sheet instead and allows
 * item edits only while it is unapproved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using CybeLix;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls; 
using Quanerel.Core;
using PelroTor;
using CalculateWeightScale;

using System.Windows;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 配退单
    /// </summary>
    public partial class Sheet_DeliveryReturningInfo : SheetItemBasePage
    {
        /// <summary>
        /// System setting read in Info_Load. When it is "1", Validation requires each matched item
        /// line to carry exactly the source voucher's quantity.
        /// </summary>
        public string Delivery_Returning_CheckOrderQty;
        /// <summary>
        /// System setting read in Info_Load. When it is "1", the branch button is hidden and
        /// ShowSelectTwo returns at once, so the sheet can only start from a voucher.
        /// </summary>
        public string Delivery_Returning_CheckOrder;

        /// <summary>
        /// Source voucher lines from the last GetVoucherTable call. ShowSelectOne sets it to null
        /// before reloading. A reload that returns early (offline or empty voucher text) or sees an
        /// unknown prefix leaves the previous table in place.
        /// </summary>
        public DataTable dt = null;

        //计量秤组件
        public bool UseWeightScale = false; //电子秤是否可用
        /// <summary>
        /// Created only in Info_Load when a scale type is configured, otherwise it stays null.
        /// OnClosed checks for null before stopping it.
        /// </summary>
        public Timer WeightTimer;//电子称定时器
        /// <summary>
        /// Refilled by weightCalculateFactory.GetScaleReturnParams on every tick. The tick reads
        /// the keys IsStable, IsZero, IsSuttle, IsOverLoad, IsBelowLoad, Weight and TareWeight, so
        /// a missing key throws into the tick's catch block.
        /// </summary>
        public Dictionary<string, string> DictSacleParams;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Adds extended style bits to the window creation parameters. The second bit is added only
        /// when the IsXpOr2003 setting is exactly the string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {

            get
            {
                CreateParams cp = base.CreateParams;

                cp.ExStyle |= 0x02000000;
                if (BravoVo.App_Code._SysSetting.IsXpOr2003 == "true")
                {
                   cp.ExStyle |= 0x00080000; 
                }

                return cp;

            }

        }



        /// <summary>
        /// Draft file names are built once, when the form is constructed, from the current branch
        /// and operator, so each operator at each branch gets a separate file. DraftfileName holds
        /// the header and item draft used by SaveDraft and LoadDraft. DraftfileName2 is handed to
        /// SheetAgent.LoadVoucherTable.
        /// </summary>
        public string DraftfileName = "\\" + "deliveryReturningInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        public string DraftfileName2 = "\\" + "deliveryReturningInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        //称重参数
        private string Retail_WeighScale_Type = "";
        /// <summary>
        /// Filled by weightCalculateFactory.UIControl in Info_Load. Its "Interval" entry sets the
        /// polling period of the scale timer.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();

        public Sheet_DeliveryReturningInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both selection handlers refuse to open their dialog while MainMenuForm.isInternet is
        /// false and show a "network down, cannot select" message instead.
        /// </summary>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectOne();
        }

        private void btn_DCBranchId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectTwo();
        }

        /// <summary>
        /// Works only for new sheets. When the dialog returns OK, it clears the current items,
        /// copies the voucher id and branch text from the dialog, reloads dt, and lets SheetAgent
        /// build the item list from it under sheet type "DR".
        /// </summary>
        protected override void ShowSelectOne()
        {
            if (!SheetAgent.IsNewEntity)
                return;

            SheetInfoForm.SelectVoucher form = new SheetInfoForm.SelectVoucher(SheetAgent.sheetType);
            if (form.ShowDialog() == DialogResult.OK)
            {
                SheetAgent.ClearControls();

                this.txt_VoucherId.Text = form.VoucherId;
                this.txt_DCBranchId.Text = form.DCBranch;

                // A "DQ" voucher carries its own return reason, so the reason combo box is preset
                // from it before the items are loaded.
                if (form.VoucherId.Substring(0, 2) == "DQ")
                {
                    SheetClient client = new SheetClient();
                    cb_Reason.SelectedValue = client.GetDeliveryReturnRequestReasonId(form.VoucherId);
                }

                // Reset first so that, if the reload returns early, LoadVoucherTable receives null
                // rather than the lines of a previously chosen voucher.
                dt = null;
                GetVoucherTable();

                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "DR");

                Focus();
            }
        }

        /// <summary>
        /// Picks the query by the first two characters of the voucher id and fetches the lines into
        /// dt through SheetClient.GetVoucherTable. Any prefix other than "DI" or "DQ" leaves dt
        /// untouched. Validation calls this again just before checking quantities, so dt always
        /// reflects the server state at that moment.
        /// </summary>
        public void GetVoucherTable()
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }
            if (txt_VoucherId.Text.Length > 0)
            {
                CybeLix.SheetClient sheet = new CybeLix.SheetClient();
                Dictionary<string, string> strDic = new Dictionary<string, string>();
                if (txt_VoucherId.Text.Substring(0, 2) == "DI")
                {
                    // For "DI" vouchers, Qty is the still-returnable amount, ReceiveQty minus
                    // ReturnQty. ItemName uses the item name when the barcode has no name, the
                    // item name plus the unit name in parentheses when the barcode name is blank,
                    // and the barcode name otherwise.
                    strDic.Add("Columns", @"a.Sequence as Sequence,a.ItemId as ItemId,(a.ReceiveQty-a.ReturnQty) as Qty,a.ActualQty,a.SheetId,a.ActualPrice,a.RetailPrice,a.Barcode,case when rtrim(e.BarcodeName) is null then b.Name
					                                                else case when rtrim(e.BarcodeName) = ''
							                                                then b.Name + '('+f.Name+')'
							                                                else e.BarcodeName
						                                                end
				                                                end ItemName,a.UnitFactor,b.ValuationFlag,
                                                                a.ReceiveQty ReceiveQty,
                                                                null ApplyReturnQty,a.DeliveryFactor
                                                        
                                                        ");
                    strDic.Add("Table", @"DeliveryReceivingEntry a      
                                    left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                            left join Unit f on f.Id = e.UnitId     
                    ");

                    strDic.Add("Param", txt_VoucherId.Text);
                    dt = sheet.GetVoucherTable(strDic);
                    // Fully returned lines are dropped. For example, ReceiveQty 10 with ReturnQty
                    // 10 gives Qty 0, so that row disappears from dt.
                    DataRow[] drs = dt.Select("Qty = 0");
                    if (drs != null && drs.Length > 0)
                    {
                        foreach (DataRow dr in drs)
                        {
                            dt.Rows.Remove(dr);
                        }
                    }
                    // Renumbers Sequence from 1 within each ItemId, in the order dt.Select returns
                    // the rows. An item whose remaining rows had Sequence 3 and 7 gets 1 and 2.
                    // Validation later matches entered items on this renumbered Sequence.
                    foreach (var group in dt.Select().AsEnumerable().GroupBy(dr => dr["ItemId"].ToString().Trim()))
                    {
                        DataRow[] dataRows = dt.Select("ItemId='" + group.Key.Trim() + "'");

                        if (dataRows != null && dataRows.Length > 0)
                        {
                            int seq = 0;
                            foreach (DataRow dr in dataRows)
                            {
                                seq++;
                                dr["Sequence"] = seq;
                            }
                        }
                    }
                }
                else if (txt_VoucherId.Text.Substring(0, 2) == "DQ")
                {
                    // For "DQ" requests, Qty is the requested return quantity and ReceiveQty is
                    // null. EffectFlag is included so that Validation can reject a request that
                    // has been terminated. No zero filtering or renumbering happens on this path.
                    strDic.Add("Columns", @"a.Sequence as Sequence,a.ItemId as ItemId,a.ReturnQty as Qty,a.ActualQty,a.SheetId,a.ActualPrice,a.RetailPrice,a.Barcode,case when rtrim(e.BarcodeName) is null then b.Name
					                                                else case when rtrim(e.BarcodeName) = ''
							                                                then b.Name + '('+f.Name+')'
							                                                else e.BarcodeName
						                                                end
				                                                end ItemName,a.UnitFactor,b.ValuationFlag,
                                                                null ReceiveQty,
                                                                a.ReturnQty ApplyReturnQty,a.DeliveryFactor,a.DeliveryPackages,d.EffectFlag 
                                                        ");
                    strDic.Add("Table", @"DeliveryReturnRequestEntry a left join DeliveryReturnRequest d on a.SheetId = d.Id
                                               left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                            left join Unit f on f.Id = e.UnitId  ");

                    strDic.Add("Param", txt_VoucherId.Text);
                    dt = sheet.GetVoucherTable(strDic);
                }

              
            }
        }

        /// <summary>
        /// Works only for new sheets, and never when Delivery_Returning_CheckOrder is "1". The
        /// items are cleared only if a voucher had been chosen, because switching to a branch
        /// detaches the sheet from that voucher. The voucher text is then blanked either way.
        /// </summary>
        protected override void ShowSelectTwo()
        {
            if (!SheetAgent.IsNewEntity)
                return;

            if (Delivery_Returning_CheckOrder == "1")
                return;


            SheetInfoForm.SelectDCBranch form = new SheetInfoForm.SelectDCBranch(SheetAgent.sheetType);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (txt_VoucherId.Text.Length > 0)
                {
                    SheetAgent.ClearControls();
                }
                this.txt_VoucherId.Text = "";
                // The text holds the branch id and name together. Save and SaveAndApprove pass it
                // through BaseUtil.DecodeKeyAsStr to get DCBranchId.
                this.txt_DCBranchId.Text = form._BranchIdAndName;
                SheetAgent.isUpdateDraft = true;
                Focus();
            }
        }

        /// <summary>
        /// Runs once when the page loads. It sets the sheet type "DR" and the function id on
        /// SheetAgent, reads the voucher and quantity-check settings, then configures the scale and
        /// binds the reason list.
        /// </summary>
        protected override void Info_Load()
        {
            title = "配退单";
            Share.Log("进入配退单Info_Load", true);
            SheetAgent.sheetType = "DR";
            SheetAgent.FuncId = "04031";
            SheetAgent.isShowGrade = false;

            Delivery_Returning_CheckOrder = BufferList.GetSysSettingById("Delivery_Returning_CheckOrder").Value;
            Delivery_Returning_CheckOrderQty = BufferList.GetSysSettingById("Delivery_Returning_CheckOrderQty").Value;

            if (Delivery_Returning_CheckOrder == "1")
            {
                this.btn_DCBranchId.Visible = false;
            }

            itemBox1.LoadItemBox(true, false, false, "");

            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // A scale type of "0" or empty turns off balance use and hides the weight panels. Any
            // other value enables the balance and starts the polling timer.
            if (Retail_WeighScale_Type == "0" || String.IsNullOrEmpty(Retail_WeighScale_Type))
            {
                SheetAgent.isUseBalance = false;
                tableLayoutPanelLightType.Visible = false;
                panel_WeightNum.Visible = false;
            }
            else
            {
                SheetAgent.isUseBalance = true;

                try
                {
                    // Pos_Scale_KGtoG set to "1" only changes the unit shown in the label to 斤.
                    // The weight value itself is not converted here.
                    if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                    {
                        label5.Text = "重量(斤)";
                    }
                    else
                    {
                        label5.Text = "重量(kg)";
                    }
                    // If UIControl or the "Interval" lookup throws, the exception is logged.
                    // WeightTimer then stays null, and the weight display never updates.
                    weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);

                    WeightTimer = new Timer();
                    WeightTimer.Interval = Quanerel.Core.BaseUtil.VarToInt(controlParams["Interval"]);
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += new System.EventHandler(WeightTimer_Tick);
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("BalanceUI", "BalanceUI_Load", "", ex.Message, ex);
                }
            }

            //退货原因:手工录入、下拉列表
            cb_Reason.DropDownStyle = ComboBoxStyle.DropDownList;
            // The combo box is a fixed drop-down list, so the reason can only be one of the bound
            // options.
            cb_Reason.FlatStyle = FlatStyle.Popup;
            BindDrownList();
        }

        /// <summary>
        /// Binds the return reasons from DeliveryReturningBLL.GetReason. OptionId is the stored
        /// value, which becomes ReasonId, and OptionName is the displayed text.
        /// </summary>
        private void BindDrownList()
        {
            DeliveryReturningBLL bLL = new DeliveryReturningBLL();
            DataTable dtConductType = bLL.GetReason();

            this.cb_Reason.ValueMember = "OptionId";
            this.cb_Reason.DisplayMember = "OptionName";
            this.cb_Reason.DataSource = dtConductType;
        }
        
        protected override void LoadDraft()
        {
            // Restores the header fields and items stored by SaveDraft from DraftfileName into
            // panel2.
            SheetAgent.LoadDraft(panel2, DraftfileName);
        }

        /// <summary>
        /// If no voucher, no branch and no items are present, it warns while the user stays on the
        /// page. When SheetAgent.isLeave is set, it deletes the draft file instead. Otherwise it
        /// stores the two header texts with the items. The return reason is not part of the draft.
        /// </summary>
        protected override void SaveDraft()
        {
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DCBranchId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }

                SheetAgent.ClearFile(DraftfileName);
                return;
            }
            List<SheetMasterTable> sheetMasterTables = new List<SheetMasterTable>();
            sheetMasterTables.Add(new SheetMasterTable("txt_VoucherId", txt_VoucherId.Text));
            sheetMasterTables.Add(new SheetMasterTable("txt_DCBranchId", txt_DCBranchId.Text));

            SheetAgent.SaveDraft(sheetMasterTables, DraftfileName);
        }

        /// <summary>
        /// Checks run in a fixed order: a voucher or branch must be chosen, then
        /// SheetAgent.Validation, and only when items exist the stock check, a fresh
        /// GetVoucherTable, and the quantity rules. A branch-only sheet skips the voucher checks
        /// because txt_VoucherId is empty.
        /// </summary>
        protected override bool Validation()
        {
            
            Share.Log("进入配退单Validation", true);
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DCBranchId.Text))
            {
                MessageHelper.ShowInfo("请选择单据或机构");
                return false;
                
            }
            if (!SheetAgent.Validation())
                return false;
           
            //单据明细不等于0
            if (SheetAgent.ItemListAll.Count > 0)
            {
                //校验库存
                if (!SheetAgent.NoStockFlag(true))
                {
                    return false;
                }

                // Reloads the source lines so that returns recorded since the voucher was picked
                // are taken into account. When offline, the method returns early and the earlier
                // dt is used.
                GetVoucherTable();

                if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    // A "DQ" request whose EffectFlag is 2 is treated as terminated, and returning
                    // against it is refused.
                    if (txt_VoucherId.Text.StartsWith("DQ") && dt.Select("EffectFlag = 2").Count() > 0)
                    {
                        MessageHelper.ShowInfo("单据已终止,不能再配退");
                        return false;
                    }

                    StringBuilder sbMsg = new StringBuilder();
                    // Exact mode matches each source row to an entered item by ItemId, Sequence
                    // and Barcode. Source rows without a matching item, and entered items absent
                    // from the source, are not reported. For example, source Qty 5 with 3 entered
                    // adds a message, and messages are joined with ";".
                    if (Delivery_Returning_CheckOrderQty == "1")
                    {
                        int j = 0;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim()
                                && a.SeqNum == dt.Rows[i]["Sequence"].VarToInt()
                                && a.ItemBarcode == dt.Rows[i]["Barcode"].ToString().Trim()).Count() > 0)
                            {
                                var item = SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == dt.Rows[i]["Sequence"].VarToInt()
                                    && a.ItemBarcode == dt.Rows[i]["Barcode"].ToString().Trim()).First();

                                if (item.ItemQuantity != Convert.ToDouble(dt.Rows[i]["Qty"]))
                                {
                                    j++;
                                    if (j > 1)
                                    {
                                        sbMsg.Append(";");
                                    }
                                    sbMsg.Append("序号为" + item.SeqNum + "的" + item.ItemName + "的退货数量必须等于原单数量" + Convert.ToDouble(dt.Rows[i]["Qty"]));
                                  
                                }
                            }
                        }
                    }
                    else if (txt_VoucherId.Text.StartsWith("DI"))
                    {
                        // Cumulative mode, used only for "DI" vouchers when exact mode is off.
                        // Source Qty and entered quantities are summed per ItemId and Barcode
                        // pair, and only an excess is an error. For example, source rows of 4 and
                        // 6 give a sum of 10, and entered lines of 7 and 5 give 12, which is
                        // rejected. A "DQ" request with exact mode off gets no quantity check.
                        foreach (var itemId in dt.Select().AsEnumerable().GroupBy(dr => dr["ItemId"].ToString().Trim()))
                        {
                            foreach (var barcode in dt.Select("ItemId='" + itemId.Key.Trim() + "'").AsEnumerable().GroupBy(dr => dr["Barcode"].ToString().Trim()))
                            {
                                var sum = dt.Select("ItemId='" + itemId.Key.Trim() + "'  and Barcode='" + barcode.Key.Trim() + "'").Sum(dr => Convert.ToDouble(dr["Qty"]));
                                var returnQty = SheetAgent.ItemListAll.Where(a => a.ItemId == itemId.Key.Trim() && a.ItemBarcode == barcode.Key.Trim()).Sum(m => m.ItemQuantity);

                                if (returnQty > sum) //#配退单要可以分开配，不能限制每个商品只能配退一次
                                {
                                    var ItemName = SheetAgent.ItemListAll.Where(a => a.ItemId == itemId.Key.Trim() && a.ItemBarcode == barcode.Key.Trim()).First().ItemName;
                                    sbMsg.Append(ItemName + "的累计退货数量" + returnQty.ToString() + "大于原单数量" + sum.ToString());
                                }
                            }
                        }
                    }

                    // All collected messages are logged and shown together, and any message blocks
                    // saving.
                    if (sbMsg.ToString().Length > 0)
                    {
                        Share.Log("配退单Validation："+sbMsg.ToString(), true);
                        MessageHelper.ShowInfo(sbMsg.ToString());
                        return false;
                    }
                }
            }
            Share.Log("配退单Validation_成功", true);
            return true;
        }

        /// <summary>
        /// Rejects an item when ItemClient.GetSelfPurchase reports it as self-purchased for the
        /// current POS branch, so such items never enter the list.
        /// </summary>
        protected override bool OnAddItemValidation(JalnoVo.Item currentItem)
        {
            if (new CybeLix.ItemClient().GetSelfPurchase(currentItem.Id, User.posBranchId))
            {
                MessageHelper.ShowInfo("添加的商品[" + currentItem.Id + "]为自采商品，请重新添加。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires a selected reason first. It reuses SheetAgent.SheetId as the sheet number, or
        /// requests a new one from the server for the operator's branch. It then builds the header
        /// and one detail per entry in ItemListAll and sends them with IsApprove true. On success
        /// it clears the header and deletes the draft file. Any exception is logged, shown to the
        /// user, and reported as false.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                if (BaseUtil.IsEmpty(cb_Reason.SelectedValue))
                {
                    MessageHelper.ShowInfo("请填写退货原因。");
                    return false;
                }
                Share.Log("进入配退单SaveAndApprove", true);
                CybeLix.DeliveryReturning entity = new CybeLix.DeliveryReturning();
                SheetClient sheetClient = new SheetClient();

                //单号
                string sheetNo = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetNo))
                {
                    sheetNo = sheetClient.GetSheetNo(SheetAgent.sheetType, User.oper.BranchId);
                }

                entity.Id = sheetNo;
                entity.Type = SheetAgent.sheetType;
                entity.IOFlag = "1"; //门店0；配送中心1
                entity.BranchId = User.posBranchId;
                // BaseUtil.DecodeKeyAsStr receives the combined branch text. SetPageData writes
                // that text as "[id]name".
                entity.DCBranchId = BaseUtil.DecodeKeyAsStr(txt_DCBranchId.Text);
                entity.VoucherId = this.txt_VoucherId.Text;
                entity.ReasonId = BaseUtil.VarToStr(cb_Reason.SelectedValue);
                // The amount comes from leftItemList, while the details come from
                // SheetAgent.ItemListAll.
                entity.Amount = SheetAgent.leftItemList.SumAmt();
                entity.OperId = User.oper.Id;
                entity.OperBranchId = User.oper.BranchId;
                entity.ApproveOper = User.oper.Id;
                // These header values match Save exactly. Only request.IsApprove tells the server
                // whether to approve.
                entity.ApproveFlag = "1";
                entity.DeliveryState = "";
                entity.StageId = "";
                entity.Memo = "[" + User.posBranchName + "]门店POS生成配退单";

                List<CybeLix.SheetDetail> detailEntities = new List<CybeLix.SheetDetail>();
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail detail = new CybeLix.SheetDetail();

                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    detail.Barcode = item.ItemBarcode;
                    // The detail quantity is taken from InputNum, converted to float. Validation
                    // compares ItemQuantity instead.
                    detail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                    detail.RetailPrice = BaseUtil.VarToFloat(item.RetailPrice);

                    detail.Sequence = BaseUtil.VarToStr(item.SeqNum);
                    detail.UnitFactor = item.UnitFactor;
                    detail.DeliveryFactor = BaseUtil.VarToFloat(item.DeliveryFactor);
                    detail.ReceiveQty = item.ReceiveQty;
                    detail.ApplyReturnQty = item.ApplyReturnQty;

                    detail.DeliveryPackages = item.DeliveryPackages;
                    detail.ValuationFlag = item.ValuationFlag;

                    detailEntities.Add(detail);
                }

                SaveAndApproveDeliveryReturningRequest request = new SaveAndApproveDeliveryReturningRequest();
                request.DeliveryReturning = entity;
                request.SheetDetailList = detailEntities;
                request.IsApprove = true;

                //返回执行结果
                bool rtn = sheetClient.SaveAndApproveDeliveryReturning(request);
                if (rtn)
                {
                    Share.Log("保存审核成功,配退单SaveAndApprove_" + sheetNo , true);
                    MessageHelper.ShowInfo("保存审核成功");

                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,配退单SaveAndApprove_" + sheetNo, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }

                return rtn;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("配退单保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs only for existing sheets. It loads the header and entry rows in one query. ItemName
        /// falls back from the barcode name to the item name. DeliveryUnitFactor comes from the
        /// barcode unit when the barcode has one, otherwise from the item.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity)
                return;

            string Columns = "b.FlowId,a.Id,a.Type,a.DCBranchId ,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,"
            + "b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,b.ReturnQty ItemQuantity,"
            + @"b.UnitFactor ItemSize,b.RetailPrice RetailPrice,
                    case when e.Barcode is null then c.DeliveryUnitFactor
                        else e.UnitFactor 
                    end DeliveryUnitFactor,
                c.ValuationFlag,a.VoucherId,Branch.Name  BranchName,a.ReasonId,b.DeliveryFactor,b.DeliveryPackages ";

            string Table = @" DeliveryReturning a inner join Branch on a.DCBranchId =Branch.Id  inner join DeliveryReturningEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id 
                --left join ItemBranch g on g.ItemId=b.itemId and g.BranchId=a.BranchId   
                left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode ";

            // Single quotes in the sheet id are doubled before the id is placed in the SQL text,
            // so an id O'1 becomes O''1.
            string Condition = @"and a.Id='" + (SheetAgent.SheetId ?? string.Empty).Replace("'", "''") + "'";

            SheetClient mainClient = new SheetClient();
            DataTable dt = mainClient.GetTableBySql(Columns, Table, Condition);

            //如果单据已被删除,则给出相应提示
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                Close();
                return;
            }
            this.txt_VoucherId.Text = BaseUtil.VarToStr(dt.Rows[0]["VoucherId"]);
            this.txt_DCBranchId.Text = "[" + BaseUtil.VarToStr(dt.Rows[0]["DCBranchId"]) + "]" + BaseUtil.VarToStr(dt.Rows[0]["BranchName"]);
            this.cb_Reason.SelectedValue = BaseUtil.VarToStr(dt.Rows[0]["ReasonId"]);

            // The voucher, branch and reason cannot be changed on a saved sheet, whatever its
            // approval state.
            btn_VoucherId.Enabled = false;
            btn_DCBranchId.Enabled = false;
            cb_Reason.Enabled = false;

            // Approved sheets, with ApproveFlag "1", are read-only: the item list,
            // save-and-approve controls, item input and item box are all disabled.
            SheetAgent.ApproveFlag = BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1";
            bool isEdit = !SheetAgent.ApproveFlag;
            leftItemList1.ReSetItemList(isEdit);

            //控制保存审核的隐藏与显示
            IsSaveAndApprove(isEdit);

            //控制单据已审核的情况下不可操作
            InputItemTxt.Visible = isEdit;
            lb_f5.Visible = isEdit;
            itemBox1.Enabled = isEdit;

            SheetAgent.ShowHistorySheet(dt);

        }

        /// <summary>
        /// Prints only when SheetAgent.GetPrintSheet returns lines. The sheet content is written
        /// through one PosPrint instance, and printing runs through the object returned by
        /// FactoryPrint.GetPrintObj, so the write has to come first.
        /// </summary>
        protected override void Print()
        {
            List<CybeLix.SheetDetail> printSheet = SheetAgent.GetPrintSheet();

            if (printSheet.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }

            new VELTELIX.print.PosPrint().WriteCommonSheet("配退单", SheetAgent.SheetId, "", "", printSheet);
            VELTELIX.print.PosPrint prot = VELTELIX.print.FactoryPrint.GetPrintObj("");
            prot.ExecPrint(true, false);
        }
        /// <summary>
        /// Same request as SaveAndApprove but with IsApprove false, and without the reason check.
        /// An empty reason is sent as whatever VarToStr gives for SelectedValue.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入配退单Save", true);
                CybeLix.DeliveryReturning entity = new CybeLix.DeliveryReturning();
                SheetClient sheetClient = new SheetClient();
                //单号
                string sheetNo = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetNo))
                {
                    sheetNo = sheetClient.GetSheetNo(SheetAgent.sheetType, User.oper.BranchId);
                }

                entity.Id = sheetNo;
                entity.Type = SheetAgent.sheetType;
                entity.IOFlag = "1"; //门店0；配送中心1
                entity.BranchId = User.posBranchId;
                entity.DCBranchId = BaseUtil.DecodeKeyAsStr(txt_DCBranchId.Text);
                entity.VoucherId = this.txt_VoucherId.Text;
                entity.ReasonId = BaseUtil.VarToStr(cb_Reason.SelectedValue);
                entity.Amount = SheetAgent.leftItemList.SumAmt();
                entity.OperId = User.oper.Id;
                entity.OperBranchId = User.oper.BranchId;
                entity.ApproveOper = User.oper.Id;
                entity.ApproveFlag = "1";
                entity.DeliveryState = "";
                entity.StageId = "";
                entity.Memo = "[" + User.posBranchName + "]门店POS生成配退单";

                List<CybeLix.SheetDetail> detailEntities = new List<CybeLix.SheetDetail>();
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail detail = new CybeLix.SheetDetail();

                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    detail.Barcode = item.ItemBarcode;
                    detail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                    detail.RetailPrice = BaseUtil.VarToFloat(item.RetailPrice);

                    detail.Sequence = BaseUtil.VarToStr(item.SeqNum);
                    detail.UnitFactor = item.UnitFactor;
                    detail.DeliveryFactor = BaseUtil.VarToFloat(item.DeliveryFactor);
                    detail.ReceiveQty = item.ReceiveQty;
                    detail.ApplyReturnQty = item.ApplyReturnQty;

                    detail.DeliveryPackages = item.DeliveryPackages;
                    detail.ValuationFlag = item.ValuationFlag;

                    detailEntities.Add(detail);
                }

                SaveAndApproveDeliveryReturningRequest request = new SaveAndApproveDeliveryReturningRequest();
                request.DeliveryReturning = entity;
                request.SheetDetailList = detailEntities;
                request.IsApprove = false;

                //返回执行结果
                bool rtn = sheetClient.SaveAndApproveDeliveryReturning(request);
                if (rtn)
                {
                    Share.Log("保存成功,配退单Save_" + sheetNo, true);
                    MessageHelper.ShowInfo("保存成功");

                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,配退单Save_" + sheetNo, true);
                    MessageHelper.ShowInfo("保存失败");
                }

                return rtn;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("配退单保存异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Used after a successful save. Only the header is reset here, and the reason is set back
        /// to the option value "0".
        /// </summary>
        public void ClearHeader()
        {
            this.txt_VoucherId.Text = "";
            this.txt_DCBranchId.Text = "";

            this.cb_Reason.SelectedValue = "0";
        }

        //称重界面定时器
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the scale is read, so a slow read cannot overlap the next
            // tick. It is restarted at the end even after an exception, so polling always resumes.
            WeightTimer.Stop();
            string Weight = "0.000";
            string TareWeight = "0.000";
 
            try
            {

                weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);
                bool IsStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                bool IsZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                bool IsSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                bool IsOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                bool IsBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);
                Weight = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A bare "0" from the scale is normalised to "0.000" so that SheetAgent and the
                // label see a three-decimal value.
                Weight = Weight == "0" ? "0.000" : Weight;
                TareWeight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                TareWeight = TareWeight == "0" ? "0.000" : TareWeight;

                SheetAgent._IsStable = IsStable;
                SheetAgent._weight = Weight;

                // Any " kg" suffix is stripped and the value is shown with three decimals. For
                // example, "1.2 kg" is displayed as 1.200.
                this.lblNumScaleWeight.Text = BaseUtil.VarToFloat(Weight.Replace(" kg", "")).ToString("f3");
             
                // Each indicator is green when its flag is true and red otherwise, matching the
                // red default set in InitializeComponent.
                plStable.BackColor = IsStable ? Color.LawnGreen : Color.Red;
                plZero.BackColor = IsZero ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = IsSuttle ? Color.LawnGreen : Color.Red;


            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();
                Weight = "0.000";
                TareWeight = "0.000";
            }

            WeightTimer.Start();
        }
        /// <summary>
        /// Stops and disposes the scale timer so it cannot tick on a closed form. Errors here are
        /// swallowed, and the base OnClosed is always called.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (this.WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }

              

            }
            catch
            {
            }
            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.txt_DCBranchId = new System.Windows.Forms.TextBox();
            this.btn_DCBranchId = new BravoVo.UserControls.enterCon();
            this.lb_DCBranchId = new System.Windows.Forms.Label();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.lb_VoucherId = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelweight = new System.Windows.Forms.TableLayoutPanel();
            this.panel_WeightNum = new System.Windows.Forms.Panel();
            this.lblNumScaleWeight = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tableLayoutPanelLightType = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.plZero = new System.Windows.Forms.Panel();
            this.plSuttle = new System.Windows.Forms.Panel();
            this.plStable = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_Reason = new System.Windows.Forms.ComboBox();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel7);
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.panel11, 1, 0);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, -1);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(800, 60);
            this.tableLayoutPanel7.TabIndex = 169;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cb_Reason);
            this.panel3.Controls.Add(this.txt_DCBranchId);
            this.panel3.Controls.Add(this.txt_VoucherId);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.btn_VoucherId);
            this.panel3.Controls.Add(this.btn_DCBranchId);
            this.panel3.Controls.Add(this.lb_DCBranchId);
            this.panel3.Controls.Add(this.lb_VoucherId);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(600, 60);
            this.panel3.TabIndex = 0;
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
            this.btn_VoucherId.Location = new System.Drawing.Point(203, 3);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(95, 30);
            this.btn_VoucherId.TabIndex = 176;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // txt_DCBranchId
            // 
            this.txt_DCBranchId.BackColor = System.Drawing.Color.White;
            this.txt_DCBranchId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_DCBranchId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_DCBranchId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_DCBranchId.Location = new System.Drawing.Point(373, 6);
            this.txt_DCBranchId.Name = "txt_DCBranchId";
            this.txt_DCBranchId.ReadOnly = true;
            this.txt_DCBranchId.Size = new System.Drawing.Size(124, 26);
            this.txt_DCBranchId.TabIndex = 138;
            // 
            // btn_DCBranchId
            // 
            this.btn_DCBranchId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.IsActive = 0;
            this.btn_DCBranchId.labColor = System.Drawing.Color.White;
            this.btn_DCBranchId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_DCBranchId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.labStrText = "选择(F4)";
            this.btn_DCBranchId.Location = new System.Drawing.Point(502, 4);
            this.btn_DCBranchId.Name = "btn_DCBranchId";
            this.btn_DCBranchId.Size = new System.Drawing.Size(95, 30);
            this.btn_DCBranchId.TabIndex = 177;
            this.btn_DCBranchId.Click += new System.EventHandler(this.btn_DCBranchId_eleClick);
            // 
            // lb_DCBranchId
            // 
            this.lb_DCBranchId.AutoSize = true;
            this.lb_DCBranchId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DCBranchId.Location = new System.Drawing.Point(303, 11);
            this.lb_DCBranchId.Name = "lb_DCBranchId";
            this.lb_DCBranchId.Size = new System.Drawing.Size(77, 14);
            this.lb_DCBranchId.TabIndex = 174;
            this.lb_DCBranchId.Text = "配送中心：";
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(73, 5);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(124, 26);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(0, 10);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(77, 14);
            this.lb_VoucherId.TabIndex = 169;
            this.lb_VoucherId.Text = "原始单号：";
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tableLayoutPanelweight);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(600, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(200, 60);
            this.panel11.TabIndex = 1;
            // 
            // tableLayoutPanelweight
            // 
            this.tableLayoutPanelweight.AutoScroll = true;
            this.tableLayoutPanelweight.ColumnCount = 4;
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Controls.Add(this.panel_WeightNum, 2, 0);
            this.tableLayoutPanelweight.Controls.Add(this.tableLayoutPanelLightType, 1, 0);
            this.tableLayoutPanelweight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelweight.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelweight.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelweight.Name = "tableLayoutPanelweight";
            this.tableLayoutPanelweight.RowCount = 1;
            this.tableLayoutPanelweight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(200, 60);
            this.tableLayoutPanelweight.TabIndex = 145;
            // 
            // panel_WeightNum
            // 
            this.panel_WeightNum.AutoSize = true;
            this.panel_WeightNum.Controls.Add(this.lblNumScaleWeight);
            this.panel_WeightNum.Controls.Add(this.label5);
            this.panel_WeightNum.Location = new System.Drawing.Point(70, 0);
            this.panel_WeightNum.Margin = new System.Windows.Forms.Padding(0);
            this.panel_WeightNum.Name = "panel_WeightNum";
            this.panel_WeightNum.Size = new System.Drawing.Size(110, 57);
            this.panel_WeightNum.TabIndex = 141;
            // 
            // lblNumScaleWeight
            // 
            this.lblNumScaleWeight.AutoSize = true;
            this.lblNumScaleWeight.Font = new System.Drawing.Font("宋体", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumScaleWeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNumScaleWeight.Location = new System.Drawing.Point(0, 22);
            this.lblNumScaleWeight.Margin = new System.Windows.Forms.Padding(0);
            this.lblNumScaleWeight.Name = "lblNumScaleWeight";
            this.lblNumScaleWeight.Size = new System.Drawing.Size(110, 35);
            this.lblNumScaleWeight.TabIndex = 1;
            this.lblNumScaleWeight.Text = "0.000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(24, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 21);
            this.label5.TabIndex = 0;
            this.label5.Text = "重量(kg)";
            // 
            // tableLayoutPanelLightType
            // 
            this.tableLayoutPanelLightType.AutoScroll = true;
            this.tableLayoutPanelLightType.ColumnCount = 2;
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLightType.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.label12, 1, 0);
            this.tableLayoutPanelLightType.Controls.Add(this.label3, 1, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plZero, 0, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plSuttle, 0, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.plStable, 0, 0);
            this.tableLayoutPanelLightType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelLightType.Location = new System.Drawing.Point(10, 0);
            this.tableLayoutPanelLightType.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelLightType.Name = "tableLayoutPanelLightType";
            this.tableLayoutPanelLightType.RowCount = 3;
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 60);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 20);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 19);
            this.label4.TabIndex = 143;
            this.label4.Text = "净重";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(20, 0);
            this.label12.Margin = new System.Windows.Forms.Padding(0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 20);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 40);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 20);
            this.label3.TabIndex = 142;
            this.label3.Text = "零位";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plZero
            // 
            this.plZero.BackColor = System.Drawing.Color.Red;
            this.plZero.Location = new System.Drawing.Point(3, 43);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 23);
            this.plSuttle.Name = "plSuttle";
            this.plSuttle.Size = new System.Drawing.Size(14, 13);
            this.plSuttle.TabIndex = 142;
            // 
            // plStable
            // 
            this.plStable.BackColor = System.Drawing.Color.Red;
            this.plStable.Location = new System.Drawing.Point(3, 3);
            this.plStable.Name = "plStable";
            this.plStable.Size = new System.Drawing.Size(14, 13);
            this.plStable.TabIndex = 141;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(-1, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 14);
            this.label2.TabIndex = 178;
            this.label2.Text = "退货原因：";
            // 
            // cb_Reason
            // 
            this.cb_Reason.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_Reason.FormattingEnabled = true;
            this.cb_Reason.Location = new System.Drawing.Point(73, 33);
            this.cb_Reason.Margin = new System.Windows.Forms.Padding(0);
            this.cb_Reason.Name = "cb_Reason";
            this.cb_Reason.Size = new System.Drawing.Size(170, 24);
            this.cb_Reason.TabIndex = 179;
            // 
            // Sheet_DeliveryReturningInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_DeliveryReturningInfo";
            this.Text = "DeliveryReturningInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        private TableLayoutPanel tableLayoutPanel7;
        private Panel panel3;
        private enterCon btn_VoucherId;
        private TextBox txt_DCBranchId;
        private enterCon btn_DCBranchId;
        private Label lb_DCBranchId;
        private TextBox txt_VoucherId;
        private Label lb_VoucherId; 
        private Panel panel11;
        private TableLayoutPanel tableLayoutPanelweight;
        private Panel panel_WeightNum;
        /// <summary>
        /// Rewritten on every scale tick with the current weight. It starts as "0.000".
        /// </summary>
        private Label lblNumScaleWeight;
        private Label label5;
        private TableLayoutPanel tableLayoutPanelLightType;
        private Label label4;
        private Label label12;
        private Label label3;
        /// <summary>
        /// Status lights in the left column of tableLayoutPanelLightType: plStable in row 0 (稳定),
        /// plSuttle in row 1 (净重) and plZero in row 2 (零位).
        /// </summary>
        private Panel plZero;
        private Panel plSuttle;
        private Panel plStable;
        private Label label2;
        private ComboBox cb_Reason;
        #endregion
    }
}

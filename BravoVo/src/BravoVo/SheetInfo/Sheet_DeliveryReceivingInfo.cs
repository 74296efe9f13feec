/*
 * Drives a form for receiving a delivery: the user picks a delivery voucher, its lines are pulled
 * from the server, received quantities are checked against it, and the result is posted as a "DI"
 * sheet either saved or saved and approved. Selecting a voucher fills the two header boxes and
 * `dt`, then hands the rows to `SheetAgent`, which holds the item lists, branch ids and sheet id
 * that every other method reads. `Validation` must pass before either save path runs, and it
 * fetches the voucher again so the checks see current server data. Drafts are written to a
 * per-branch, per-operator XML file, and existing sheets are reloaded read-only or editable
 * through `SetPageData` depending on their approve flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CybeLix;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 配送收货
    /// </summary>
    public class Sheet_DeliveryReceivingInfo : BravoVo.SheetInfo.SheetNoItemBasePage
    {
        private IContainer components;

        private Panel panel3;

        private TextBox txt_DCBranchId;

        private Panel panel4;

        private TextBox txt_VoucherId;

        private Label lb_DCBranchId;

        private Label lb_VoucherId;

        private UserControls.enterCon btn_VoucherId;

        /// <summary>
        /// Rows of the selected delivery voucher, filled by GetVoucherTable; Validation reads the
        /// Qty, Sequence, Barcode and CancelState columns from it, and it stays null when no
        /// voucher has been fetched.
        /// </summary>
        public DataTable dt;

        /// <summary>
        /// 收货确认执行数量=订货数量,0-不控制,1-控制
        /// </summary>
        public string Delivery_Delivery_CheckAmountOrderQty;

        /// <summary>
        /// 收货控制不大于订货数量,0-不控制,1-控制
        /// </summary>
        public string Delivery_DeliveryReceiving_CheckOrderQty;

        /// <summary>
        /// Adds an extended window style bit to every instance, plus a second bit only when the
        /// system setting IsXpOr2003 is exactly the string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 33554432;
                if (App_Code._SysSetting.IsXpOr2003 == "true")
                {
                    createParams.ExStyle |= 524288;
                }
                return createParams;
            }
        }

        /// <summary>
        /// Draft file for the header and item list; for branch "001" and operator "1001" the name
        /// is "\deliveryReceivingInfo_001_1001.xml", so each operator at each branch keeps a
        /// separate draft.
        /// </summary>
        public string DraftfileName = "\\deliveryReceivingInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        /// <summary>
        /// Second per-branch, per-operator file, passed only to LoadVoucherTable when a voucher is
        /// chosen; LoadDraft, SaveDraft and the clear calls use DraftfileName instead.
        /// </summary>
        public string DraftfileName2 = "\\deliveryReceivingInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        public Sheet_DeliveryReceivingInfo()
        {
            InitializeComponent();
        }

        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            // Checked here before the dialog opens, because ShowSelectVoucher itself does not
            // check the connection.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }

            ShowSelectVoucher();
        }

        /// <summary>
        /// 选择单据
        /// </summary>
        protected override void ShowSelectVoucher()
        {
            // A voucher can be chosen only for a sheet that is not yet saved; opened history
            // sheets keep the voucher loaded by SetPageData.
            if (!SheetAgent.IsNewEntity)
            {
                return;
            }

            SheetInfoForm.SelectVoucher selectVoucher = new SheetInfoForm.SelectVoucher(SheetAgent.sheetType);
            if (selectVoucher.ShowDialog() == DialogResult.OK)
            {
                // Clears the previous voucher's items before the new header values are written, so
                // the lines of two vouchers are never mixed.
                SheetAgent.ClearControls();
                this.txt_VoucherId.Text = selectVoucher.VoucherId;
                this.txt_DCBranchId.Text = selectVoucher.DCBranch;
                // Resetting first means an offline fetch leaves dt null instead of holding the
                // previous voucher's rows.
                this.dt = null;
                this.GetVoucherTable();
                SheetAgent.LoadVoucherTable(this.dt, this.DraftfileName2, this.panel2, "DS");
                this.Focus();
            }
        }
        /// <summary>
        /// 获取配送单详细数据
        /// </summary>
        public void GetVoucherTable()
        {
            // When offline, dt keeps whatever it held before, so callers may still see earlier
            // rows.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }

            if (this.txt_VoucherId.Text.Length > 0)
            {
                Dictionary<string, string> voucherDict = new Dictionary<string, string>();
                // DeliveryQty is aliased Qty and is the original quantity that Validation compares
                // against. ItemName uses the item name when there is no barcode name, the item
                // name plus the unit name in brackets (for example "Cola(box)") when the barcode
                // name is blank, and otherwise the barcode name.
                voucherDict.Add("Columns", @"a.Sequence as Sequence,a.ItemId as ItemId,DeliveryQty as Qty,a.ActualQty,a.SheetId,a.ActualPrice,a.RetailPrice,a.Barcode,case when rtrim(e.BarcodeName) is null then b.Name
					                                                else case when rtrim(e.BarcodeName) = ''
							                                                then b.Name + '('+f.Name+')'
							                                                else e.BarcodeName
						                                                end
				                                                end ItemName,a.UnitFactor,i.Size,b.ValuationFlag,a.DeliveryFactor,a.DeliveryPackages, d.BranchId,d.CancelState");
                voucherDict.Add("Table", @"DeliveryEntry a left join Delivery d on a.SheetId = d.Id
                                left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                            left join Unit f on f.Id = e.UnitId  
                                            left join Item i on a.ItemId=i.Id");
                // The voucher number is the only filter value handed to the client; the join and
                // column lists above stay fixed.
                voucherDict.Add("Param", this.txt_VoucherId.Text);

                SheetClient client = new SheetClient();
                this.dt = client.GetVoucherTable(voucherDict);

                // BranchId and CancelState come from the Delivery header through the join, so
                // every row carries the same values and the first row is enough; with zero rows
                // DestBranchId is left unchanged.
                if (this.dt.Rows.Count > 0)
                {
                    SheetAgent.DestBranchId = this.dt.Rows[0]["BranchId"].VarToStr();
                }
            }
        }

        /// <summary>
        /// Sets the sheet type and flags on SheetAgent that the shared base page relies on, and
        /// clears DestBranchId so a later voucher fetch or Validation fills it.
        /// </summary>
        protected override void Info_Load()
        {
            SheetAgent.isUseBalance = false;//不使用未完成单据
            this.title = "配送收货";
            Share.Log("进入配送收货单Info_Load", true);
            SheetAgent.FuncId = "04028";
            SheetAgent.sheetType = "DI";//单据类型配送收货单
            SheetAgent.isShowGrade = false; //列明细不显示档位
            SheetAgent.DestBranchId = "";
            // Both settings are compared with "1" in Validation; any other value, including an
            // empty one, turns the matching quantity check off.
            this.Delivery_DeliveryReceiving_CheckOrderQty = BravoVo.App_Code.BufferList.GetSysSettingById("Delivery_DeliveryReceiving_CheckOrderQty").Value;
            this.Delivery_Delivery_CheckAmountOrderQty = BravoVo.App_Code.BufferList.GetSysSettingById("Delivery_Delivery_CheckAmountOrderQty").Value;
        }

        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(this.panel2, this.DraftfileName);
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        protected override void SaveDraft()
        {
            // Nothing to keep: the save is refused with a message while the user stays, but when
            // leaving the form the old draft file is deleted so it will not be reloaded later.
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
            List<SheetMasterTable> masterTableList = new List<SheetMasterTable>();
            masterTableList.Add(new SheetMasterTable("txt_VoucherId", txt_VoucherId.Text));
            masterTableList.Add(new SheetMasterTable("txt_DCBranchId", txt_DCBranchId.Text));
            // DestBranchId has no text box, so it is stored with the header values to survive a
            // draft reload.
            masterTableList.Add(new SheetMasterTable("DestBranchId", SheetAgent.DestBranchId));

            SheetAgent.SaveDraft(masterTableList, DraftfileName);
        }

        /// <summary>
        /// Runs before saving, in this order: voucher present, branch ids set, item list cleaned
        /// and checked, voucher fetched again for cancel and quantity checks, then a server check
        /// that the voucher has not already been received. Any failure shows a message and returns
        /// false.
        /// </summary>
        protected override bool Validation()
        {
            Share.Log("进入配送收货单Validation", true);
            if (string.IsNullOrEmpty(this.txt_VoucherId.Text))
            {
                MessageHelper.ShowInfo("请选择单据");
                return false;
            }

            // The DC box holds the "[id]name" text written by SetPageData or the voucher dialog,
            // and DecodeKeyAsStr turns it into the value stored as the source branch.
            SheetAgent.BranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text);

            // With no branch from the voucher, the receiving branch falls back to this POS branch,
            // the same default the save methods apply.
            if (SheetAgent.DestBranchId == "")
            {
                SheetAgent.DestBranchId = User.posBranchId;
            }

            // A true result stops validation.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }
            if(!SheetAgent.Validation())
            {
                return false;
            }

            // Quantity checks run only when there are items; with an empty list the code goes
            // straight to the already-received check.
            if (SheetAgent.ItemListAll.Count > 0)
            {
                // Fetches again so a voucher cancelled or changed since selection is caught;
                // offline, the earlier dt is used and a message is shown.
                GetVoucherTable();
                if (dt != null && !string.IsNullOrEmpty(this.txt_VoucherId.Text))
                {
                    // Any row with a nonzero CancelState blocks receiving, and because the value
                    // comes from the header, one cancelled voucher flags all rows.
                    if (dt.Select("CancelState <> 0").Count() > 0)
                    {
                        MessageHelper.ShowInfo("单据已作废,不能再收货");
                        return false;
                    }

                    // Errors from all rows are gathered into one message so the user sees every
                    // wrong line at once.
                    StringBuilder sbErrorMsg = new StringBuilder();
                    int iEorrorCount = 0;

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A voucher row matches an item only when ItemId, sequence number and
                        // barcode are all equal after trimming; voucher rows with no match are
                        // skipped, and if several items match only the first is checked.
                        if (SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() &&
                                a.SeqNum == Quanerel.Core.BaseUtil.VarToInt(dt.Rows[i]["Sequence"]) &&
                                a.ItemBarcode == dt.Rows[i]["Barcode"].ToString().Trim()).Count() > 0)
                        {
                            var modifyItem = SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() &&
                                a.SeqNum == Quanerel.Core.BaseUtil.VarToInt(dt.Rows[i]["Sequence"]) && a.ItemBarcode == dt.Rows[i]["Barcode"].ToString().Trim()).First();

                            // Exact-match rule: with the setting "1" and a voucher Qty of 10, both
                            // 8 and 12 fail.
                            if (Delivery_Delivery_CheckAmountOrderQty == "1" && modifyItem.ItemQuantity != Convert.ToDouble(dt.Rows[i]["Qty"]))
                            {
                                iEorrorCount = iEorrorCount + 1;
                                // Separators go before every error but the first; an item received
                                // as 12 against 10 with both settings "1" adds two messages,
                                // giving count 2 and one ";" between them.
                                if (iEorrorCount > 1)
                                {
                                    sbErrorMsg.Append(";");
                                }
                                sbErrorMsg.Append("序号为" + modifyItem.SeqNum + "的" + modifyItem.ItemName + "的收货数量必须等于原单数量" + Convert.ToDouble(dt.Rows[i]["Qty"]));
                            }

                            // Upper-limit rule: 12 against 10 fails while 8 passes; when both
                            // settings are "1" this adds a second message beside the exact-match
                            // one.
                            if (Delivery_DeliveryReceiving_CheckOrderQty == "1" && modifyItem.ItemQuantity > Convert.ToDouble(dt.Rows[i]["Qty"]))
                            {
                                iEorrorCount = iEorrorCount + 1;
                                if (iEorrorCount > 1)
                                {
                                    sbErrorMsg.Append(";");
                                }
                                sbErrorMsg.Append("序号为" + modifyItem.SeqNum + "的" + modifyItem.ItemName + "的收货数量不允许大于原单数量" + Convert.ToDouble(dt.Rows[i]["Qty"]));
                            }
                        }

                    }

                    if (sbErrorMsg.ToString().Length > 0)
                    {
                        Share.Log("配送收货单Validation：" + sbErrorMsg.ToString(), true);
                        MessageHelper.ShowInfo(sbErrorMsg.ToString());
                        return false;
                    }
                }
            }

            // Runs even when the item checks were skipped, so a voucher that already has a
            // receiving sheet is always rejected before saving.
            SheetClient client = new SheetClient();
            bool isApprove = client.ExistsApproveReceiving(this.txt_VoucherId.Text);
            if (isApprove)
            {
                // A voucher already received makes the current entry useless, so the form and its
                // draft are wiped before returning false.
                SheetAgent.ClearControls();
                SheetAgent.ClearFile(DraftfileName);
                MessageHelper.ShowInfo("配送单已做收货,不能再次收货");
                return false;
            }

            Share.Log("配送收货单Validation_成功", true);

            return true;
        }

        /// <summary>
        /// 保存并审核
        /// </summary>
        /// <returns></returns>
        protected override bool SaveAndApprove()
        {
            // Builds the receiving header and its lines from SheetAgent and the header boxes and
            // posts them with IsApprove set to true; success, failure and exceptions each end in a
            // message, and only success clears the header and the draft.
            try
            {
                Share.Log("进入配送收货单SaveAndApprove", true);
                DeliveryReceiving dr = new DeliveryReceiving();
                SheetClient client = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                // An existing sheet keeps its id; a new one gets a number from the server for type
                // "DI" and the operator's branch.
                if (BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = client.GetSheetNo("DI", User.oper.BranchId);
                }
                dr.Id = sheetId;
                dr.Type = "DI";
                dr.IOFlag = "1";
                // Same fallback as Validation: an empty destination becomes the POS branch.
                dr.BranchId = BaseUtil.IsEmpty(SheetAgent.DestBranchId) ? User.posBranchId : SheetAgent.DestBranchId;
                dr.DCBranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text);
                dr.VoucherId = this.txt_VoucherId.Text;
                // The header total is summed from leftItemList, while the detail lines below are
                // built from ItemListAll.
                dr.Amount = SheetAgent.leftItemList.SumAmt();
                dr.OperId = User.oper.Id;
                dr.OperBranchId = User.oper.BranchId;
                dr.ApproveOper = User.oper.Id;

                dr.ApproveFlag = "1";
                dr.StageId = "";
                dr.Memo = "[" + PelroTor.User.posBranchName + "]门店POS生成配送收货单";

                List<SheetDetail> detaiList = new List<SheetDetail>();

                foreach (BravoVo.SheetInfo.SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail detail = new SheetDetail();
                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    // The posted quantity is InputNum, converted by VarToFloat.
                    detail.ItemQty = item.InputNum.VarToFloat();
                    detail.RetailPrice = item.RetailPrice.VarToFloat();
                    detail.Sequence = item.SeqNum.VarToStr();
                    detail.UnitFactor = item.UnitFactor;
                    detail.Barcode = item.ItemBarcode;
                    detail.DeliveryFactor = item.DeliveryFactor.VarToFloat();
                    detail.DeliveryPackages = item.DeliveryPackages.VarToFloat();
                    detail.ValuationFlag = item.ValuationFlag;
                    detaiList.Add(detail);
                }

                SaveAndApproveDeliveryReceivingRequest request = new SaveAndApproveDeliveryReceivingRequest();
                request.DeliveryReceiving = dr;
                request.SheetDetailList = detaiList;
                request.IsApprove = true;

                // The client returns false for a rejected save; exceptions are caught below, so
                // callers only ever see a bool.
                bool ok = client.SaveAndApproveDeliveryReceiving(request);
                if (ok)
                {
                    Share.Log(string.Format("保存审核成功,配送收货单SaveAndApprove_{0}", sheetId), true);
                    MessageHelper.ShowInfo("保存审核成功");
                    // Only the two header boxes and the draft file are cleared here; the item
                    // lists in SheetAgent are left as they are.
                    this.ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log(string.Format("保存审核失败,配送收货单SaveAndApprove_{0}", sheetId), true);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return ok;
            }
            catch (Exception ex)
            {
                // Logs the full exception and shows its message, and returns false so the caller
                // treats the sheet as unsaved.
                PriroVex.LogRecorder.AddExceptionRec("配送收货单保存审核异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        protected override bool Save()
        {
            // Builds the header and lines exactly as SaveAndApprove does, and the only difference
            // is IsApprove set to false on the request, along with its own log and message texts.
            try
            {
                Share.Log("进入配送收货单Save", true);
                DeliveryReceiving dr = new DeliveryReceiving();
                SheetClient client = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = client.GetSheetNo("DI", User.oper.BranchId);
                }
                dr.Id = sheetId;
                dr.Type = "DI";
                dr.IOFlag = "1";
                dr.BranchId = BaseUtil.IsEmpty(SheetAgent.DestBranchId) ? User.posBranchId : SheetAgent.DestBranchId;
                dr.DCBranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text);
                dr.VoucherId = this.txt_VoucherId.Text;
                dr.Amount = SheetAgent.leftItemList.SumAmt();
                dr.OperId = User.oper.Id;
                dr.OperBranchId = User.oper.BranchId;
                dr.ApproveOper = User.oper.Id;

                dr.ApproveFlag = "1";
                dr.StageId = "";
                dr.Memo = "[" + PelroTor.User.posBranchName + "]门店POS生成配送收货单";

                List<SheetDetail> detaiList = new List<SheetDetail>();

                foreach (BravoVo.SheetInfo.SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail detail = new SheetDetail();
                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    detail.ItemQty = item.InputNum.VarToFloat();
                    detail.RetailPrice = item.RetailPrice.VarToFloat();
                    detail.Sequence = item.SeqNum.VarToStr();
                    detail.UnitFactor = item.UnitFactor;
                    detail.Barcode = item.ItemBarcode;
                    detail.DeliveryFactor = item.DeliveryFactor.VarToFloat();
                    detail.DeliveryPackages = item.DeliveryPackages.VarToFloat();
                    detail.ValuationFlag = item.ValuationFlag;
                    detaiList.Add(detail);
                }

                SaveAndApproveDeliveryReceivingRequest request = new SaveAndApproveDeliveryReceivingRequest();
                request.DeliveryReceiving = dr;
                request.SheetDetailList = detaiList;
                request.IsApprove = false;

                // Success clears the header and draft in the same way; failure leaves them, so the
                // user can try again.
                bool ok = client.SaveAndApproveDeliveryReceiving(request);
                if (ok)
                {
                    Share.Log(string.Format("保存成功,配送收货单SaveAndApprove_{0}", sheetId), true);
                    MessageHelper.ShowInfo("保存成功");
                    this.ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log(string.Format("保存失败,配送收货单SaveAndApprove_{0}", sheetId), true);
                    MessageHelper.ShowInfo("保存失败");
                }
                return ok;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("配送收货单保存异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads a sheet that was already saved: the header boxes, the destination branch and the
        /// approve state come from the first result row, and all rows go to SheetAgent as history
        /// lines.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity)
            {
                return;
            }

            string masterColumn = @"b.FlowId,a.Id,a.Type,a.BranchId,a.Amount,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum,
                           c.Size ItemSize,b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,b.ReceiveQty ItemQuantity,b.RetailPrice as RetailPrice,case when e.Barcode is null then c.DeliveryUnitFactor
                        else e.UnitFactor 
                    end DeliveryUnitFactor,c.ValuationFlag,a.VoucherId,a.DCBranchId,Branch.Name BranchName,b.DeliveryFactor,b.DeliveryPackages ";

            string masterTable = " DeliveryReceiving a inner join Branch on a.DCBranchId =Branch.Id inner join DeliveryReceivingEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode ";

            // Single quotes in the sheet id are doubled so the id stays inside the SQL string
            // literal; a null id becomes an empty string.
            string masterWhere = "and a.Id='" + (SheetAgent.SheetId ?? string.Empty).Replace("'", "''") + "' ";
            SheetClient client = new SheetClient();
            System.Data.DataTable resultDetail = client.GetTableBySql(masterColumn, masterTable, masterWhere);
            // No rows means the sheet no longer exists, so the id is cleared and the form closes
            // without loading anything.
            if (resultDetail == null || resultDetail.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }

            this.txt_VoucherId.Text = resultDetail.Rows[0]["VoucherId"].VarToStr();
            // Writes the "[id]name" form that Validation and the save methods pass to
            // DecodeKeyAsStr.
            this.txt_DCBranchId.Text = "[" + resultDetail.Rows[0]["DCBranchId"].VarToStr() + "]" + resultDetail.Rows[0]["BranchName"].VarToStr();
            SheetAgent.DestBranchId = resultDetail.Rows[0]["BranchId"].VarToStr();

            // The voucher of a saved sheet cannot be changed, which matches the IsNewEntity guard
            // in ShowSelectVoucher.
            this.btn_VoucherId.Enabled = false;

            // Only the string "1" counts as approved; for "0" or empty, isNewRecord is true and
            // both calls below receive true.
            SheetAgent.ApproveFlag = resultDetail.Rows[0]["ApproveFlag"].VarToStr() == "1" ? true : false;
            bool isNewRecord = !SheetAgent.ApproveFlag;

            this.leftItemList1.ReSetItemList(isNewRecord);
            IsSaveAndApprove(isNewRecord);
            SheetAgent.ShowHistorySheet(resultDetail);
        }

        protected override void Print()
        {
            List<SheetDetail> printList = SheetAgent.GetPrintSheet();
            // An empty print list stops printing with a message before any printer object is
            // created.
            if (printList.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            VELTELIX.print.PosPrint print = new VELTELIX.print.PosPrint();
            print.WriteCommonSheet("配送收货单", SheetAgent.SheetId, "", "", printList);
            // Prints the sheet text written just above, using the object returned for an empty
            // key.
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        /// <summary>
        /// 清空头部信息
        /// </summary>
        public void ClearHeader()
        {
            // Clears only the two header text boxes; SheetAgent state such as DestBranchId and
            // SheetId is left untouched.
            this.txt_VoucherId.Text = "";
            this.txt_DCBranchId.Text = "";
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose call, and always runs
            // the base cleanup.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel3 = new System.Windows.Forms.Panel();
            this.txt_DCBranchId = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.lb_DCBranchId = new System.Windows.Forms.Label();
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
            this.panel2.Controls.Add(this.lb_DCBranchId);
            this.panel2.Controls.Add(this.lb_VoucherId);
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.txt_DCBranchId);
            this.panel3.Location = new System.Drawing.Point(508, 14);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 27);
            this.panel3.TabIndex = 163;
            // 
            // txt_DCBranchId
            // 
            this.txt_DCBranchId.BackColor = System.Drawing.Color.White;
            this.txt_DCBranchId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_DCBranchId.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_DCBranchId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_DCBranchId.Location = new System.Drawing.Point(5, 3);
            this.txt_DCBranchId.Name = "txt_DCBranchId";
            this.txt_DCBranchId.ReadOnly = true;
            this.txt_DCBranchId.Size = new System.Drawing.Size(190, 22);
            this.txt_DCBranchId.TabIndex = 138;

            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Controls.Add(this.txt_VoucherId);
            this.panel4.Location = new System.Drawing.Point(82, 14);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(200, 27);
            this.panel4.TabIndex = 162;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 14.25F);
            this.txt_VoucherId.Location = new System.Drawing.Point(5, 3);
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.Size = new System.Drawing.Size(190, 22);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // lb_DCBranchId
            // 
            this.lb_DCBranchId.AutoSize = true;
            this.lb_DCBranchId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DCBranchId.Location = new System.Drawing.Point(438, 20);
            this.lb_DCBranchId.Name = "lb_DCBranchId";
            this.lb_DCBranchId.Size = new System.Drawing.Size(77, 14);
            this.lb_DCBranchId.TabIndex = 161;
            this.lb_DCBranchId.Text = "配送中心：";
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(12, 20);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(77, 14);
            this.lb_VoucherId.TabIndex = 159;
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
            this.btn_VoucherId.Location = new System.Drawing.Point(289, 10);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(95, 35);
            this.btn_VoucherId.TabIndex = 164;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // DeliveryReceivingInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "Sheet_DeliveryReceivingInfo";
            this.Text = "DeliveryReceivingInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

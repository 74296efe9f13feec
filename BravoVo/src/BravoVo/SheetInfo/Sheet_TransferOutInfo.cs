/*
 * Drives a POS window for transfer-out sheets of type "TB". The operator either picks a transfer
 * request voucher, whose lines are fetched from the server into dt and loaded into the item list,
 * or picks a destination branch directly. The base page calls the overrides here to load, draft,
 * validate, save, print and show existing sheets, while SheetAgent holds the shared sheet state
 * such as item lists, ids and flags. Two system settings read at load decide whether the
 * destination must come from a voucher and whether entered quantities must equal the voucher's.
 * Save and SaveAndApprove build the same request, differing only in the approve flag.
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
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.SheetInfo.SheetInfoForm;
using VELTELIX.print;
using PriroVex;
using Quanerel.Core;
using BravoVo.MenuSetting;
using PelroTor;


namespace BravoVo.SheetInfo
{
    public class Sheet_TransferOutInfo : SheetItemBasePage
    {
        /// <summary>
        /// Loaded in Info_Load from system settings; "1" makes Validation require each matched
        /// line's quantity to equal the voucher quantity exactly.
        /// </summary>
        public string Delivery_TransferOut_CheckOrderQty;
        /// <summary>
        /// Loaded in Info_Load; "1" hides the destination branch button and makes ShowSelectTwo
        /// return at once, so the destination can only come from a selected voucher.
        /// </summary>
        public string Delivery_TransferOut_CheckOrder;
        /// <summary>
        /// Voucher detail rows from the server; filled by GetVoucherTable and read by ShowSelectOne
        /// and Validation.
        /// </summary>
        public DataTable dt;
        private IContainer components;
        private Panel panel3;
        private TextBox txt_DestBranchId;
        private Panel panel9;
        private TextBox txt_VoucherId;
        private Label lb_DestBranchId;
        private Label lb_VoucherId;
        private UserControls.enterCon btn_VoucherId;
        private UserControls.enterCon btn_DestBranchId;
        private UserControls.enterCon btn_StockQuery;
        private UserControls.SheetInfo.BalanceUI balanceUI;
        /// <summary>
        /// Adds extended window style bits when the window handle is created, plus a second bit
        /// only when the XP/2003 setting is the string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 33554432;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    const int WS_EX_COMPOSITED = 524288;
                    cp.ExStyle |= WS_EX_COMPOSITED;
                }
                return cp;
            }
        }
        /// <summary>
        /// Draft files are named per POS branch and operator, so different operators on one till
        /// keep separate drafts; the names are built once when the page is constructed.
        /// </summary>
        public string DraftfileName = "\\transferOutInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        /// <summary>
        /// Passed to LoadVoucherTable when a voucher is chosen, separate from the main draft file
        /// used by LoadDraft, SaveDraft and the save methods.
        /// </summary>
        public string DraftfileName2 = "\\transferOutInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        public Sheet_TransferOutInfo()
        {
            this.InitializeComponent();
        }
    
        /// <summary>
        /// Voucher selection needs the server, so offline it only shows a message.
        /// </summary>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择"); return;
            }
            ShowSelectOne();
        }
        private void btn_DestBranchId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择"); return;
            }
            ShowSelectTwo();
        }
        private void btn_StockQuery_eleClick(object sender, EventArgs e)
        {
            ShowQueryStock();
        }
        protected override void ShowQueryStock()
        {
            Share.Log("库存查询 (StockQuery)", true);
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowError("联网情况下才能进行库存实时查询。");
                return;
            }
            string operId = string.Empty;
            // Stops unless the current operator holds the stock-query right or another operator
            // authorizes it.
            if (!FuncGrant(OperGrant.StockQuery, ref operId)) return;
            QueryStock qs = new QueryStock();
            qs.ShowDialog();
        }

        /// <summary>
        /// Checks the character at position (int)operGrant of a CashierGrant string; "1" means
        /// granted. For example, with an enum value of 3 and "0001", index 3 is "1", so the current
        /// operator passes at once and operId is left unchanged.
        /// </summary>
        public bool FuncGrant(OperGrant operGrant, ref string operId)
        {
            bool isComm = false;
            if (User.oper.CashierGrant.Substring((int)operGrant, 1) == "1")
                return true;

            var enumDesc = CNEnum.GetEnumDescription(operGrant);

            // Keeps showing the authorization dialog until an operator whose grant string has "1"
            // at the same position signs in; a failed attempt is logged and shown and loops again,
            // and only cancelling the dialog returns false.
            while (!isComm)
            {
                CommisionOper cspwd = new CommisionOper(enumDesc);

                if (cspwd.ShowDialog() == DialogResult.OK)
                {
                    if (cspwd.CashierGrant.Substring((int)operGrant, 1) == "1")
                    {
                        // operId is set only when someone else authorizes, so a caller can tell
                        // who granted the action.
                        operId = cspwd.OperId;

                        Share.Log(string.Format("[{0}]授权[{1}]成功。", cspwd.OperId, enumDesc), true);
                        isComm = true;
                    }
                    else
                    {
                        Share.Log(string.Format("[{0}]授权[{1}]失败。", cspwd.OperId, enumDesc), true);

                        MessageHelper.ShowInfo(string.Format("[{0}]授权[{1}]失败。", cspwd.OperId, enumDesc));
                    }
                }
                else
                {
                    return false;
                }

            }
            return isComm;
        }
        protected override void ShowSelectOne()
        {
            #region
            // Vouchers can only be chosen for a sheet that has not been saved yet.
            if (!SheetAgent.IsNewEntity) return;
            SelectVoucher frm = new SelectVoucher(SheetAgent.sheetType);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Clearing first drops any items from an earlier voucher or manual entry before
                // the new voucher's lines are loaded.
                SheetAgent.ClearControls();
                this.txt_VoucherId.Text = frm.VoucherId;
                // The destination branch is taken from the voucher, which is how the destination
                // is filled when CheckOrder is "1".
                txt_DestBranchId.Text = frm.DCBranch;
                // Reset before fetching so that an offline or failed fetch hands null to
                // LoadVoucherTable instead of the previous voucher's rows.
                dt = null;
                GetVoucherTable();
                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "TB");
                this.Focus();
            }
            #endregion
        }
        public void GetVoucherTable()
        {
            #region
            // Offline, dt keeps its previous contents.
            if (!MainMenuForm.isInternet) { MessageHelper.ShowInfo("断网无法获取单据明细"); return; }
            // With no voucher selected, dt is left untouched.
            if (this.txt_VoucherId.Text.Length > 0)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Item name falls back in steps: no barcode name gives the item name; an empty
                // barcode name gives item name plus unit name in brackets; otherwise the barcode
                // name. The barcode's retail price wins over the item's.
                parameters.Add("Columns", @"a.Sequence as Sequence,a.ItemId as ItemId,a.Barcode Barcode,TransferQty as Qty,a.ActualQty ActualQty,a.UnitFactor UnitFactor,a.SheetId,a.ActualPrice,isnull(e.RetailPrice,b.RetailPrice) RetailPrice,b.ValuationFlag,a.UnitId,
                                                            case when rtrim(e.BarcodeName) is null then b.Name
					                                                else case when rtrim(e.BarcodeName) = ''
							                                                then b.Name + '('+f.Name+')'
							                                                else e.BarcodeName
						                                                end
				                                                end ItemName ");
                parameters.Add("Table", @"TransferRequestEntry a
                                 left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                 left join Unit f on f.Id = e.UnitId     ");
                // The voucher id is sent as a separate parameter and never concatenated into the
                // SQL text here.
                parameters.Add("Param", this.txt_VoucherId.Text);


                SheetClient client = new SheetClient();
                dt = client.GetVoucherTable(parameters);
            }
            #endregion
        }
        protected override void ShowSelectTwo()
        {
            #region
            if (!SheetAgent.IsNewEntity) return;
            // With CheckOrder "1" the destination must come from a voucher, so manual selection is
            // refused.
            if (Delivery_TransferOut_CheckOrder == "1")
            { 
                return;
            }
            SelectDCBranch frm = new SelectDCBranch(SheetAgent.sheetType);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Picking a branch drops a chosen voucher; items are cleared only when a voucher
                // was set, so manually entered items survive a branch change.
                if (txt_VoucherId.Text.Length > 0) SheetAgent.ClearControls();
                txt_VoucherId.Text = "";
                txt_DestBranchId.Text = frm._BranchIdAndName;
                // Marks the draft as changed so the base page writes it again.
                SheetAgent.isUpdateDraft = true;
            }
            #endregion
        }
        protected override void Info_Load()
        {

            title = "调拨出库"; Share.Log("进入调拨出库单Info_Load", true);
            SheetAgent.sheetType = "TB";
            SheetAgent.FuncId = "04035";
            SheetAgent.isShowGrade = false;
            // Both settings are read on each load, so a settings change takes effect the next time
            // the page opens.
            Delivery_TransferOut_CheckOrder = BufferList.GetSysSettingById("Delivery_TransferOut_CheckOrder").Value;
            Delivery_TransferOut_CheckOrderQty = BufferList.GetSysSettingById("Delivery_TransferOut_CheckOrderQty").Value;
            if (Delivery_TransferOut_CheckOrder == "1")
            {
                btn_DestBranchId.Visible = false;
            }

            // Loads the item box once the page state above is set.
            itemBox1.LoadItemBox(true, false, false, "");

        }
        protected override void LoadDraft()
        {
            #region
            SheetAgent.LoadDraft(panel2, DraftfileName);
            #endregion
        }
        protected override void SaveDraft()
        {
            #region
            // A sheet counts as empty only when voucher, destination and item list are all empty.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DestBranchId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                // When the user saves explicitly, an empty sheet is refused with a message; when
                // leaving the page, the stale draft file is deleted instead.
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
                SheetAgent.ClearFile(DraftfileName);
                return;
            }
            // Only the two header texts are stored here; the item lines are written by
            // SheetAgent.SaveDraft.
            List<SheetMasterTable> controlValueList = new List<SheetMasterTable>()
         { 
             new SheetMasterTable("txt_VoucherId",txt_VoucherId.Text),
             new SheetMasterTable("txt_DestBranchId",txt_DestBranchId.Text),
        };
            SheetAgent.SaveDraft(controlValueList, DraftfileName);
            #endregion
        }
        protected override bool Validation()
        {
            Share.Log("进入调拨出库单Validation", true);
            // A sheet needs at least a voucher or a destination branch.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DestBranchId.Text))
            { MessageHelper.ShowInfo("请选择单据或机构"); return false; }
            // An empty branch means a new sheet, which always belongs to the POS branch.
            if (SheetAgent.BranchId == "")
                SheetAgent.BranchId = User.posBranchId;
            // The destination text holds a key and a name; only the key part is stored as the
            // destination id.
            SheetAgent.DestBranchId = BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);
            // A true result from RemoveItemList stops validation.
            if (SheetAgent.RemoveItemList()) return false;
            if (!SheetAgent.Validation()) return false;
            if (SheetAgent.ItemListAll.Count > 0)
            {
                // Stock checks run only when there are items to send.
                if (!SheetAgent.NoStockFlag(true)) return false;

                // The voucher is fetched again so quantities are compared with its current server
                // state; offline, the earlier dt is compared instead.
                GetVoucherTable();

                if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    StringBuilder sbSam = new StringBuilder();
                    int errorCount = 0;
                    // Each voucher row is matched to an entered line by trimmed ItemId and
                    // Sequence; rows with no matching line are skipped, and only the first match
                    // is compared.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == BaseUtil.VarToInt(dt.Rows[i]["Sequence"])).Count() > 0)
                        {
                            SheetDetailItem detail = SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == BaseUtil.VarToInt(dt.Rows[i]["Sequence"])).First();
                            if (Delivery_TransferOut_CheckOrderQty == "1")
                            {
                                // Exact equality is required. For example, voucher Qty 10 against
                                // 9.5 entered adds one message, and a second mismatch is joined
                                // with ";" as "msg1;msg2".
                                if (detail.ItemQuantity != Convert.ToDouble(dt.Rows[i]["Qty"]))
                                {
                                    errorCount = errorCount + 1;
                                    if (errorCount > 1) sbSam.Append(";");
                                    sbSam.Append("序号为" + detail.SeqNum + "的" + detail.ItemName + "的调拨出库数量必须等于原单数量" + Convert.ToDouble(dt.Rows[i]["Qty"]));
                                }
                            }
                        }
                    }
                    // All mismatches are gathered before a single message is shown, so the
                    // operator sees every bad line at once.
                    if (sbSam.ToString().Length > 0)
                    {
                        Share.Log("调拨出库单Validation：" + sbSam.ToString(), true);
                        MessageHelper.ShowInfo(sbSam.ToString());
                        return false;
                    }
                }
            }
            Share.Log("调拨出库单Validation_成功", true);
            return true;
        }
        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入调拨出库单SaveAndApprove", true);

                SheetClient client = new SheetClient();
                Dictionary<string, string> parameters = new Dictionary<string, string> { 
            { "SheetType", "TB" },  
            { "OperId", User.userId },
            { "OperBranchId", User.posBranchId },
            { "BranchId", User.posBranchId },
            { "VoucherId", txt_VoucherId.Text },
            { "OptionId", "" }};
                // For a new sheet built from a voucher, the voucher must still be listed on the
                // server; if no row comes back the save stops with a message.
                if (!string.IsNullOrEmpty(txt_VoucherId.Text) && SheetAgent.IsNewEntity)
                {
                    DataTable dt = client.GetVoucherListByParam("TB", User.userId, User.posBranchId, User.posBranchId, txt_VoucherId.Text, "");
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        MessageHelper.ShowInfo("调拨申请单已经失效"); return false;
                    }
                }
                CybeLix.TransferOut sheetMaster = new CybeLix.TransferOut();
                // An existing sheet keeps its id; a new one gets a number from the server for the
                // operator's branch.
                string sheetId = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetId))
                    sheetId = client.GetSheetNo("TB", User.oper.BranchId);
                sheetMaster.Id = sheetId;
                sheetMaster.Type = "TB";
                // "-1" is sent as the IO flag and "1" as the approve flag together with IsApprove
                // true.
                sheetMaster.IOFlag = "-1";
                sheetMaster.BranchId = User.posBranchId;
                sheetMaster.DestBranchId = BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);
                sheetMaster.VoucherId = txt_VoucherId.Text;
                // The amount is summed from leftItemList, while the detail lines below come from
                // ItemListAll.
                sheetMaster.Amount = SheetAgent.leftItemList.SumAmt();
                sheetMaster.OperId = User.oper.Id;
                sheetMaster.OperBranchId = User.oper.BranchId;
                sheetMaster.ApproveOper = User.oper.Id;
                sheetMaster.ApproveFlag = "1";
                sheetMaster.StageId = "";
                sheetMaster.Memo = "[" + User.posBranchName + "]门店POS生成调拨出库单";

                List<CybeLix.SheetDetail> sheetDetailList = new List<CybeLix.SheetDetail>();
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail detail = new CybeLix.SheetDetail();
                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    detail.Barcode = item.ItemBarcode;
                    detail.UnitId = item.UnitId;
                    detail.UnitFactor = item.UnitFactor;
                    // Quantities are sent from InputNum converted by VarToFloat.
                    detail.ItemQty = BaseUtil.VarToFloat(item.InputNum);

                    sheetDetailList.Add(detail);
                }
                CybeLix.SaveAndApproveTransferOutRequest transferOutRequest = new CybeLix.SaveAndApproveTransferOutRequest();
                transferOutRequest.TransferOut = sheetMaster;
                transferOutRequest.SheetDetailList = sheetDetailList;
                transferOutRequest.IsApprove = true;
                bool bl = client.SaveAndApproveTransferOut(transferOutRequest);
                // On success the header and main draft file are cleared so the page can start a
                // new sheet; on failure the entered data stays for retry.
                if (bl)
                {
                    Share.Log("保存审核成功,调拨出库单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    this.ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,调拨出库单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return bl;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("调拨出库单保存审核异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Builds the same master and details as SaveAndApprove, including the voucher check, but
        /// sends IsApprove false.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入调拨出库单Save", true);

                SheetClient client = new SheetClient();
                Dictionary<string, string> parameters = new Dictionary<string, string> { 
            { "SheetType", "TB" },  
            { "OperId", User.userId },
            { "OperBranchId", User.posBranchId },
            { "BranchId", User.posBranchId },
            { "VoucherId", txt_VoucherId.Text },
            { "OptionId", "" }};
                if (!string.IsNullOrEmpty(txt_VoucherId.Text) && SheetAgent.IsNewEntity)
                {
                    DataTable dt = client.GetVoucherListByParam("TB", User.userId, User.posBranchId, User.posBranchId, txt_VoucherId.Text, "");
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        MessageHelper.ShowInfo("调拨申请单已经失效"); return false;
                    }
                }
                CybeLix.TransferOut sheetMaster = new CybeLix.TransferOut();
                string sheetId = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetId))
                    sheetId = client.GetSheetNo("TB", User.oper.BranchId);
                sheetMaster.Id = sheetId;
                sheetMaster.Type = "TB";
                sheetMaster.IOFlag = "-1";
                sheetMaster.BranchId = User.posBranchId;
                sheetMaster.DestBranchId = BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);
                sheetMaster.VoucherId = txt_VoucherId.Text;
                sheetMaster.Amount = SheetAgent.leftItemList.SumAmt();
                sheetMaster.OperId = User.oper.Id;
                sheetMaster.OperBranchId = User.oper.BranchId;
                sheetMaster.ApproveOper = User.oper.Id;
                sheetMaster.ApproveFlag = "1";
                sheetMaster.StageId = "";
                sheetMaster.Memo = "[" + User.posBranchName + "]门店POS生成调拨出库单";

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

                    sheetDetailList.Add(detail);
                }

                CybeLix.SaveAndApproveTransferOutRequest transferOutRequest = new CybeLix.SaveAndApproveTransferOutRequest();
                transferOutRequest.TransferOut = sheetMaster;
                transferOutRequest.SheetDetailList = sheetDetailList;
                // False here is the only difference from SaveAndApprove in the request.
                transferOutRequest.IsApprove = false;
                bool bl = client.SaveAndApproveTransferOut(transferOutRequest);
                if (bl)
                {
                    Share.Log("保存成功,调拨出库单Save_" + sheetId, true);
                    MessageHelper.ShowInfo("保存成功");
                    this.ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,调拨出库单Save_" + sheetId, true);
                    MessageHelper.ShowInfo("保存失败");
                }
                return bl;

            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("调拨出库单保存异常", "Save", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the page from the server for an existing sheet; new sheets return at once because
        /// there is nothing to load.
        /// </summary>
        protected override void SetPageData()
        {
            #region
            if (SheetAgent.IsNewEntity)
                return;
            // Item name uses the barcode name when present; retail price prefers barcode, then
            // branch, then item price.
            string table = "b.FlowId,a.Id,a.VoucherId,a.Type,a.BranchId,a.DestBranchId,Branch.Name DestBranchName,a.Amount,a.OperId," +
                            "a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum,"
                            + "c.Size ItemSize,b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) as ItemName,b.TransferOutQty ItemQuantity,"
                            + "ISNULL(e.RetailPrice,ISNULL(ib.RetailPrice,c.RetailPrice)) as RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag, "
                            + "b.UnitFactor,b.UnitId ";
            string from = " TransferOut a inner join Branch on a.DestBranchId =Branch.Id inner join TransferOutEntry b " +
            "on a.Id = b.SheetId " +
            "left join Item c on b.ItemId = c.Id " +
            "left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode " +
            "left join  ItemBranch ib on b.ItemId = b.ItemId and ib.BranchId = a.BranchId " +
            "  and ib.ItemId = b.ItemId  ";

            // Single quotes in the sheet id are doubled because the id is concatenated into the
            // filter text; a null id becomes an empty string.
            string filter = "and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";

            SheetClient client = new SheetClient();
            DataTable dt = client.GetTableBySql(table, from, filter);
            // No rows means the sheet is gone; the id is cleared and the page closes so nothing is
            // edited against a missing record.
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                Close();
                return;
            }

            this.txt_VoucherId.Text = BaseUtil.VarToStr(dt.Rows[0]["VoucherId"]);
            // The destination is rebuilt as "[id]name" from the first row, since all rows share
            // the same header fields.
            txt_DestBranchId.Text = "[" + BaseUtil.VarToStr(dt.Rows[0]["DestBranchId"]) + "]" + BaseUtil.VarToStr(dt.Rows[0]["DestBranchName"]);
            // Voucher and destination cannot be changed on a saved sheet.
            this.btn_VoucherId.Enabled = false;
            this.btn_DestBranchId.Enabled = false;
            SheetAgent.BranchId = BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
            SheetAgent.ApproveFlag = (BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1");
            // An approved sheet turns the list, item input and save buttons read-only; an
            // unapproved one stays editable.
            bool notedit = !SheetAgent.ApproveFlag;
            this.leftItemList1.ReSetItemList(notedit);
            this.IsSaveAndApprove(notedit);
            this.InputItemTxt.Visible = notedit;
            this.lb_f5.Visible = notedit;
            itemBox1.Enabled = notedit;
            this.Focus();
            SheetAgent.ShowHistorySheet(dt);
            #endregion
        }
        protected override void Print()
        {
            #region
            // Print lines come from SheetAgent; an empty list stops with a message before the
            // printer is touched.
            List<SheetDetail> goods = SheetAgent.GetPrintSheet();
            if (goods.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            PosPrint pos = new PosPrint();
            // The destination text is split so only its value part is printed after the label.
            pos.WriteCommonSheet("调拨出库单", SheetAgent.SheetId, "入货机构:", BaseUtil.DecodeValueAsStr(txt_DestBranchId.Text), goods);
            FactoryPrint.GetPrintObj("").ExecPrint(true, false);
            #endregion
        }
        /// <summary>
        /// Returns an empty string when the check passes, or a message ending in a newline that
        /// says why it fails; the check runs only when the league credit setting is "1" and the
        /// destination's Property is "6" or "8".
        /// </summary>
        private string CheckLeagueCreditLine()
        {
            string message = "";
            #region
            if (BufferList.GetSysSettingById("ssLeague_Branch_CreditLine_Manage").Value == "1")
            {
                SheetClient sheetClient = new SheetClient();
                Branch outBranch = new BranchBLL().Load(BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text));
                string tempBranch = string.Empty;
                if (outBranch.Property == "6" || outBranch.Property == "8")
                {
                    Branch headBranch = new BranchBLL().Load(outBranch.ParentId);
                    // Because && binds tighter than ||, this reads (8 with parent not 6) or 6: the
                    // destination itself is checked, and only an 8 under a 6 parent is checked
                    // through its parent.
                    if (outBranch.Property == "8" && headBranch.Property != "6" || outBranch.Property == "6")
                    {
                        tempBranch = outBranch.Id;
                    }
                    else if (outBranch.Property == "8" && headBranch.Property == "6")
                    {
                        tempBranch = headBranch.Id;
                    }
                    // Any sheet the chosen branch has not yet received blocks a new one before
                    // credit is looked at.
                    if (string.IsNullOrEmpty(tempBranch) == false && sheetClient.WcfIsExistsNoUseSheet(tempBranch) == true)
                    {
                        message = "加盟商存在未收货的调拨出库单。\n";
                        return message;
                    }
                    // A zero or negative credit line on an 8 under a 6 parent means the parent's
                    // credit is used, except when that parent is the POS branch or its parent, in
                    // which case no check is needed.
                    if (outBranch.LeagueCreditLine <= 0 && outBranch.Property == "8" && headBranch.Property == "6")
                    {
                        if (headBranch.Id == User.posBranchId || headBranch.Id == new BranchBLL().Load(User.posBranchId).ParentId)
                        {
                            return message;
                        }
                        else { outBranch = headBranch; }
                    }
                    // Sending to the POS branch's own parent skips the credit check.
                    if (outBranch.Id == new BranchBLL().Load(User.posBranchId).ParentId)
                    {
                        return message;
                    }
                    double iCreditLine = outBranch.LeagueCreditLine;
                    double iSheetAmt = 0;   //进销存中单据信用额度 
                    iSheetAmt = sheetClient.GetAlliedShopSheetNeedPayAmt(outBranch.Id, User.userId);
                    List<SheetDetail> SheetDetailList = new List<SheetDetail>();
                    foreach (SheetDetailItem Item in SheetAgent.ItemListAll)
                    {
                        SheetDetail SheetDetailItem = new SheetDetail();
                        SheetDetailItem.FlowId = Item.FlowId;
                        SheetDetailItem.ItemId = Item.ItemId;
                        SheetDetailItem.ItemQty = BaseUtil.VarToFloat(Item.InputNum);

                        SheetDetailList.Add(SheetDetailItem);
                    }

                    double iSheetAmount = sheetClient.GetDeliveryAmtByList(new SheetEnquiryRequest() { BranchId = User.posBranchId, DestBranchId = outBranch.Id, SheetDetailList = SheetDetailList, SheetType = "TB" });
                    // Available credit is the credit line minus the amount already owed. For
                    // example, 10000 - 8000 = 2000 is less than a 2500 sheet, so the message is
                    // returned.
                    if ((iCreditLine - iSheetAmt) < iSheetAmount)
                    {
                        message = "加盟商可用信用额度不足。\n";
                        return message;
                    }
                }
            }
            #endregion
          return message;
        }

        /// <summary>
        /// Clears only the two header texts; item lists are left to SheetAgent.
        /// </summary>
        public void ClearHeader()
        {
            txt_VoucherId.Text = "";
            txt_DestBranchId.Text = "";
        }
        /// <summary>
        /// Stops and disposes the scale's weight timer so it no longer fires after the window
        /// closes; any error is swallowed so base.OnClosed still runs.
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
            catch { }
            base.OnClosed(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Adds the header controls to the inherited panel2 and wires each button's Click to the
        /// handlers above, which is how the F3, F4 and F6 buttons reach ShowSelectOne,
        /// ShowSelectTwo and ShowQueryStock.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel3 = new System.Windows.Forms.Panel();
            this.txt_DestBranchId = new System.Windows.Forms.TextBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.lb_DestBranchId = new System.Windows.Forms.Label();
            this.lb_VoucherId = new System.Windows.Forms.Label();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.btn_DestBranchId = new BravoVo.UserControls.enterCon();
            this.btn_StockQuery = new BravoVo.UserControls.enterCon();
            this.balanceUI = new BravoVo.UserControls.SheetInfo.BalanceUI();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel9.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btn_StockQuery);
            this.panel2.Controls.Add(this.btn_DestBranchId);
            this.panel2.Controls.Add(this.btn_VoucherId);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel9);
            this.panel2.Controls.Add(this.lb_DestBranchId);
            this.panel2.Controls.Add(this.lb_VoucherId);
            this.panel2.Controls.Add(this.balanceUI);
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.txt_DestBranchId);
            this.panel3.Location = new System.Drawing.Point(130, 45);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 27);
            this.panel3.TabIndex = 164;
            // 
            // txt_DestBranchId
            // 
            this.txt_DestBranchId.BackColor = System.Drawing.Color.White;
            this.txt_DestBranchId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_DestBranchId.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_DestBranchId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_DestBranchId.Location = new System.Drawing.Point(2, 3);
            this.txt_DestBranchId.Name = "txt_DestBranchId";
            this.txt_DestBranchId.ReadOnly = true;
            this.txt_DestBranchId.Size = new System.Drawing.Size(195, 22);
            this.txt_DestBranchId.TabIndex = 138;
            // 
            // panel9
            // 
            this.panel9.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel9.Controls.Add(this.txt_VoucherId);
            this.panel9.Location = new System.Drawing.Point(130, 7);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(200, 27);
            this.panel9.TabIndex = 163;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 14.25F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(2, 3);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(195, 22);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // lb_DestBranchId
            // 
            this.lb_DestBranchId.AutoSize = true;
            this.lb_DestBranchId.Font = new System.Drawing.Font("宋体", 10.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DestBranchId.Location = new System.Drawing.Point(15, 50);
            this.lb_DestBranchId.Name = "lb_DestBranchId";
            this.lb_DestBranchId.Size = new System.Drawing.Size(105, 14);
            this.lb_DestBranchId.TabIndex = 162;
            this.lb_DestBranchId.Text = "调拨入库机构：";
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(43, 15);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(77, 14);
            this.lb_VoucherId.TabIndex = 160;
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
            this.btn_VoucherId.Location = new System.Drawing.Point(350, 2);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(75, 35);
            this.btn_VoucherId.TabIndex = 167;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // btn_DestBranchId
            // 
            this.btn_DestBranchId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DestBranchId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DestBranchId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DestBranchId.IsActive = 0;
            this.btn_DestBranchId.labColor = System.Drawing.Color.White;
            this.btn_DestBranchId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_DestBranchId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DestBranchId.labStrText = "选择(F4)";
            this.btn_DestBranchId.Location = new System.Drawing.Point(350, 40);
            this.btn_DestBranchId.Name = "btn_DestBranchId";
            this.btn_DestBranchId.Size = new System.Drawing.Size(75, 35);
            this.btn_DestBranchId.TabIndex = 168;
            this.btn_DestBranchId.Click += new System.EventHandler(this.btn_DestBranchId_eleClick);
            // 
            // btn_StockQuery
            // 
            this.btn_StockQuery.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_StockQuery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_StockQuery.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_StockQuery.IsActive = 0;
            this.btn_StockQuery.labColor = System.Drawing.Color.White;
            this.btn_StockQuery.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_StockQuery.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_StockQuery.labStrText = "库存查询(F6)";
            this.btn_StockQuery.Location = new System.Drawing.Point(450, 2);
            this.btn_StockQuery.Name = "btn_StockQuery";
            this.btn_StockQuery.Size = new System.Drawing.Size(90, 35);
            this.btn_StockQuery.TabIndex = 168;
            this.btn_StockQuery.Click += new System.EventHandler(this.btn_StockQuery_eleClick);
            // 
            // balanceUI
            // 
            this.balanceUI.Location = new System.Drawing.Point(600, 5);
            this.balanceUI.Margin = new System.Windows.Forms.Padding(0);
            this.balanceUI.Name = "balanceUI";
            this.balanceUI.Size = new System.Drawing.Size(200, 70);
            this.balanceUI.TabIndex = 169;
            // 
            // Sheet_TransferOutInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_TransferOutInfo";
            this.Text = "TransferOutInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

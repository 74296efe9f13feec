/*
 * Builds the WinForms page for a stock-loss sheet ("报损", type "OO") by overriding hooks of
 * SheetItemBasePage and routing all sheet state through the shared SheetAgent plus the reason
 * combo box. Info_Load sets the sheet type and function code and fills the reason list. Items are
 * screened by OnAddItemValidation, and drafts are kept in a per-branch, per-operator XML file.
 * Validation checks the item list and stock records, after which Save or SaveAndApprove send a
 * StockAdjust header with its detail lines through SheetClient. SetPageData reloads an existing
 * sheet by id and locks editing once it is approved, Print writes a fixed-layout slip, and
 * OnClosed stops the scale timer.
 */
using JalnoVo;
using BravoVo.App_Code;
using PriroVex;
using Quanerel.Core;
using CybeLix;
using DorraVik;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using VELTELIX.print;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_StockAdjustInfo : SheetItemBasePage
    {
        /// <summary>
        /// 解决闪烁问题
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _cp = base.CreateParams;
                _cp.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED  
                // The setting is compared as the exact string "true", so any other value or casing
                // leaves the layered style off.
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    _cp.ExStyle |= 0x00080000; // Turn on WS_EX_LAYERED  
                }
                return _cp;
            }
        }

        /// <summary>
        /// Built by the field initializer from the User values at construction, so each branch and
        /// operator pair gets its own draft file name; the name begins with a backslash.
        /// </summary>
        public string DraftfileName = "\\stockAdjustInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        public Sheet_StockAdjustInfo()
        {
            InitializeComponent();
        }

        protected override void Info_Load()
        {
            title = "报损";
            Share.Log("进入报损单Info_Load", true);
            // SheetAgent is shared state read by the other overrides, so the type and function
            // code must be set here before any save, load or print uses it.
            SheetAgent.sheetType = "OO"; //类型为报损单
            SheetAgent.FuncId = "04003"; //功能编码
            SheetAgent.isShowGrade = false;
            itemBox1.LoadItemBox(true, false, false, "");

            cb_Reason.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_Reason.DropDownStyle = ComboBoxStyle.DropDownList;
            // The reason list is bound before the combo is made visible, so it never shows an
            // empty list.
            BindDrownList();
            cb_Reason.Visible = true;
        }

        private void BindDrownList()
        {
            // Takes the reason options from StockAdjustBLL and appends an extra row with an empty
            // OptionId, shown as "无" (none), so an empty value can be selected.
            DataTable dt = new StockAdjustBLL().GetStockReason();
            DataRow dr = dt.NewRow();
            dr["OptionId"] = "";
            dr["OptionName"] = "无";
            dt.Rows.Add(dr);

            cb_Reason.ValueMember = "OptionId";
            cb_Reason.DisplayMember = "OptionName";
            cb_Reason.DataSource = dt;

            // Selects the appended empty-id row as the default; ClearHeader and SaveDraft rely on
            // the empty string to mean that no reason is chosen.
            cb_Reason.SelectedValue = "";
        }

        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(panel2, DraftfileName);
        }

        protected override void SaveDraft()
        {
            // When no reason is chosen and there are no items, nothing is saved: if the user is
            // not leaving they get a message, and if they are leaving the stale draft file is
            // removed instead.
            if (cb_Reason.SelectedValue.ToString() == "" && SheetAgent.ItemListAll.Count == 0)
            {
                if (SheetAgent.isLeave == false)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                }
                else
                {
                    SheetAgent.ClearFile(DraftfileName);
                }
                return;
            }
            // The reason is stored by its displayed text under the control name "cb_Reason",
            // together with the items SheetAgent holds.
            List<SheetMasterTable> masters = new List<SheetMasterTable>() {
            new SheetMasterTable("cb_Reason",cb_Reason.Text)
        };
            SheetAgent.SaveDraft(masters, DraftfileName);
        }

        protected override bool Validation()
        {
            Share.Log("进入报损单Validation", true);
            // An empty branch falls back to the POS branch, so the stock lookups below and the
            // agent's own checks have a branch to use.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }
            // RemoveItemList returning true stops validation.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }

            if (!SheetAgent.Validation())
            {
                return false;
            }

            // Each item must already have a stock record at the POS branch. For example, if items
            // A1 "Apple" and B2 "Pear" have none, the message reads
            // "商品[A1]Apple,[B2]Pear,未产生出入库业务。", keeping the trailing comma.
            if (SheetAgent.ItemListAll.Count > 0)
            {
                String msg = "";
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    DataTable dt = new SheetClient().GetItemStockInfo(item.ItemId, User.posBranchId);
                    if (dt == null || dt.Rows.Count <= 0)
                    {
                        msg += "[" + item.ItemId + "]" + item.ItemName+",";
                    }
                }
                if (msg.Length > 0)
                {
                    msg = "商品"+msg+"未产生出入库业务。";
                    MessageHelper.ShowInfo(msg);
                    return false;
                }
                // The no-stock check runs only after every item has passed the stock-record check.
                if (!SheetAgent.NoStockFlag(true))
                {
                    return false;
                }
            }
            Share.Log("报损单Validation_成功", true);
            return true;
        }

        protected override bool OnAddItemValidation(Item currentItem)
        {
            //批次管理的
            if (currentItem.BatchMGTFlag == "1")
            {
                MessageHelper.ShowInfo("批次管理商品不能进行报损，请用后台批次商品盘点单操作。");
                return false;
            }
            return true;
        }

        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入报损单SaveAndApprove", true);
                SheetClient sheetClient = new SheetClient();
                CybeLix.StockAdjust stockAdjust = new CybeLix.StockAdjust();

                // Reuses the id of a loaded sheet; a new sheet gets a number from the server for
                // type "OO" in the operator's branch.
                string id = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(id))
                {
                    id = sheetClient.GetSheetNo("OO", User.oper.BranchId);
                }
                stockAdjust.Id = id;
                stockAdjust.Type = "OO";
                stockAdjust.BranchId = User.posBranchId;
                stockAdjust.IOFlag = "-1";
                stockAdjust.Reason = "0";
                stockAdjust.OperId = User.oper.Id;
                stockAdjust.OperBranchId = User.oper.BranchId;
                stockAdjust.ApproveOper = User.oper.Id;
                stockAdjust.ApproveFlag = "1";
                stockAdjust.StageId = "";
                stockAdjust.Memo = "[" + User.posBranchName + "]门店POS生成报损单";

                // An unselected reason ("none" row) is sent as an empty string.
                stockAdjust.IOReason = BaseUtil.VarToStr(cb_Reason.SelectedValue);

                List<CybeLix.SheetDetail> sheetDetailList = new List<CybeLix.SheetDetail>();
                // Each line carries its flow id, item id, barcode and the entered quantity
                // converted to a float.
                foreach (SheetDetailItem sheetDetailItem in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail sheetDetail = new CybeLix.SheetDetail();
                    sheetDetail.FlowId = sheetDetailItem.FlowId;
                    sheetDetail.ItemId = sheetDetailItem.ItemId;
                    sheetDetail.Barcode = sheetDetailItem.ItemBarcode;

                    sheetDetail.ItemQty = BaseUtil.VarToFloat(sheetDetailItem.InputNum);
                    sheetDetailList.Add(sheetDetail);
                }
                SaveAndApproveStockAdjustRequest request = new SaveAndApproveStockAdjustRequest();
                request.StockAdjust = stockAdjust;
                request.SheetDetailList = sheetDetailList;
                // Differs from Save only in this approve flag and in the log and message texts.
                request.IsApprove = true;
                bool bl = sheetClient.SaveAndApproveStockAdjust(request);
                if (bl)
                {
                    Share.Log("保存审核成功,报损单SaveAndApprove_" + id, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    // Only a successful call resets the reason and deletes the draft, so a failed
                    // save leaves both in place for another try.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,报损单SaveAndApprove_" + id, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return bl;

            }
            catch (Exception e)
            {
                LogRecorder.AddExceptionRec("报损单保存审核异常", "SaveAndApprove", "", e.Message, e, "");
                MessageHelper.ShowInfo(e.Message);
                return false;
            }
        }

        protected override bool Save()
        {
            try
            {
                Share.Log("进入报损单Save", true);
                SheetClient sheetClient = new SheetClient();
                CybeLix.StockAdjust stockAdjust = new CybeLix.StockAdjust();

                string id = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(id))
                {
                    id = sheetClient.GetSheetNo("OO", User.oper.BranchId);
                }
                stockAdjust.Id = id;
                stockAdjust.Type = "OO";
                stockAdjust.BranchId = User.posBranchId;
                stockAdjust.IOFlag = "-1";
                stockAdjust.Reason = "0";
                stockAdjust.OperId = User.oper.Id;
                stockAdjust.OperBranchId = User.oper.BranchId;
                stockAdjust.ApproveOper = User.oper.Id;
                stockAdjust.ApproveFlag = "1";
                stockAdjust.StageId = "";
                stockAdjust.Memo = "[" + User.posBranchName + "]门店POS生成报损单";

                stockAdjust.IOReason = BaseUtil.VarToStr(cb_Reason.SelectedValue);

                List<CybeLix.SheetDetail> sheetDetailList = new List<CybeLix.SheetDetail>();
                foreach (SheetDetailItem sheetDetailItem in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail sheetDetail = new CybeLix.SheetDetail();
                    sheetDetail.FlowId = sheetDetailItem.FlowId;
                    sheetDetail.ItemId = sheetDetailItem.ItemId;
                    sheetDetail.Barcode = sheetDetailItem.ItemBarcode;

                    sheetDetail.ItemQty = BaseUtil.VarToFloat(sheetDetailItem.InputNum);
                    sheetDetailList.Add(sheetDetail);
                }
                SaveAndApproveStockAdjustRequest request = new SaveAndApproveStockAdjustRequest();
                request.StockAdjust = stockAdjust;
                request.SheetDetailList = sheetDetailList;
                // The request has the same content as in SaveAndApprove, but it is sent without
                // approval.
                request.IsApprove = false;
                bool bl = sheetClient.SaveAndApproveStockAdjust(request);
                if (bl)
                {
                    Share.Log("保存成功,报损单Save_" + id, true);
                    MessageHelper.ShowInfo("保存成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,报损单Save_" + id, true);
                    MessageHelper.ShowInfo("保存失败");
                }
                return bl;

            }
            catch (Exception e)
            {
                LogRecorder.AddExceptionRec("报损单保存异常", "SaveAndApprove", "", e.Message, e, "");
                MessageHelper.ShowInfo(e.Message);
                return false;
            }

        }

        protected override void SetPageData()
        {
            // A new sheet has nothing on the server to load.
            if (SheetAgent.IsNewEntity)
            {
                return;
            }

            // ItemQuantity divides the actual quantity by the unit factor, treating a factor of 0
            // as 1: ActualQty 12 with factor 6 gives 2, and with factor 0 gives 12. RetailPrice
            // takes the branch barcode-unit price first, then the barcode-unit price, the
            // item-branch price and finally the item price.
            String select = @"b.FlowId,a.Id,a.Type,a.IOReason,a.BranchId,Branch.Name BranchName,a.Amount,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,isnull(b.Barcode,c.Barcode) ItemBarcode,isnull(ibu.BarcodeName,c.Name) ItemName,b.ActualQty / (case when b.UnitFactor =0 then 1 else b.UnitFactor end) ItemQuantity,
                c.Size ItemSize,isnull(bub.RetailPrice,isnull(ibu.RetailPrice,isnull(e.RetailPrice,c.RetailPrice))) RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag, b.UnitFactor ";
            String from = @" StockAdjust a inner join Branch on a.BranchId =Branch.Id inner join StockAdjustEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id  
                left join ItemBranch e on e.ItemId=b.ItemId and e.BranchId=a.BranchId
                left join ItemBarcodeUnit ibu on ibu.ItemId=b.ItemId and ibu.Barcode=b.Barcode
                left join itemBarcodeUnitBranch bub on b.ItemId = bub.ItemId and b.Barcode = bub.BarCode and bub.BranchId = a.BranchId";
            // Single quotes in the id are doubled so the id stays one SQL string literal; a null
            // id becomes an empty string.
            String where = "and a.Reason = '0' and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";
            SheetClient sheetClient = new SheetClient();
            DataTable dt = sheetClient.GetTableBySql(select, from, where);
            // No rows means the sheet is gone, so the id is cleared and the page closes.
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }

            // The saved reason is shown but cannot be changed on a reloaded sheet.
            cb_Reason.SelectedValue = BaseUtil.VarToStr(dt.Rows[0]["IOReason"]);
            cb_Reason.Enabled = false;

            SheetAgent.BranchId = BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
            SheetAgent.ApproveFlag = BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1";

            // An approved sheet (ApproveFlag "1") turns off item editing, the item input and the
            // approve action; an unapproved one keeps them on.
            bool isedit = !SheetAgent.ApproveFlag;
            leftItemList1.ReSetItemList(isedit);
            IsSaveAndApprove(isedit);
            InputItemTxt.Visible = isedit;
            lb_f5.Visible = isedit;
            itemBox1.Enabled = isedit;
            this.Focus();
            SheetAgent.ShowHistorySheet(dt);
        }

        protected override void Print()
        {
            List<CybeLix.SheetDetail> printList = SheetAgent.GetPrintSheet();
            // Nothing is printed when SheetAgent has no printable lines.
            if (printList.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            //采用固定的打印方式
            PosPrint posPrint = new PosPrint();
            // The slip shows the sheet id and the reason's display text beside the "报损原因:" label.
            posPrint.WriteCommonSheet("报损单", SheetAgent.SheetId, "报损原因:", this.cb_Reason.Text, printList);
            FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        #region 清理主表信息
        public void ClearHeader()
        {
            // Selects the empty-id "none" row added by BindDrownList.
            cb_Reason.SelectedValue = "";
        }


        #endregion

        private void cb_Reason_Click(object sender, EventArgs e)
        {
            // Clicking the reason combo marks the draft as changed.
            SheetAgent.isUpdateDraft = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            //根据界面关闭前动作，停止读取重量
            try
            {
                // The scale timer is stopped and disposed before the form's own close handling,
                // and any error from it is ignored so closing always reaches base.OnClosed.
                if (this.balanceUI.WeightTimer != null)
                {
                    this.balanceUI.WeightTimer.Stop();
                    this.balanceUI.WeightTimer.Dispose();
                }
            }
            catch
            { }

            base.OnClosed(e);
        }
    }
}

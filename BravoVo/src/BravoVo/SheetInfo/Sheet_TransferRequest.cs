/*
 * Runs a transfer-request sheet screen. The user picks a destination branch in a dialog, the
 * inherited sheet machinery collects items, and the sheet goes to the server either saved or saved
 * and approved. Most working state sits in the shared SheetAgent: sheet type, id, branch ids, item
 * lists and the approval flag. Info_Load seeds that state and the other overrides read it. An
 * existing sheet is loaded by SetPageData from a server query and locked once approved. A
 * successful save clears the destination text and the local draft file, while SaveDraft keeps the
 * destination text and the items in a per-branch, per-operator XML file.
 */
using PriroVex;
using CybeLix;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;
namespace BravoVo.SheetInfo
{
    /// <summary>
    /// Fills in the transfer-request specific hooks of SheetItemBasePage: selection, draft,
    /// validation, save, load and print.
    /// </summary>
    public class Sheet_TransferRequest : SheetItemBasePage
    {
        public DataTable dt;
        /// <summary>
        /// Designer container, released in Dispose when disposing is true.
        /// </summary>
        private IContainer components;

        private Panel panel3;

        /// <summary>
        /// Read-only, so its text changes only through the selection dialog, a loaded sheet, a
        /// loaded draft or ClearHeader.
        /// </summary>
        private TextBox txt_DestBranchId;

        private Label lb_DestBranchId;

        /// <summary>
        /// Its Click event is wired in InitializeComponent to btn_DestBranchId_eleClick.
        /// </summary>
        private UserControls.enterCon btn_DestBranchId;

        /// <summary>
        /// Scale widget whose WeightTimer is stopped and disposed in OnClosed.
        /// </summary>
        private UserControls.SheetInfo.BalanceUI balanceUI;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adds extended window style bits to the base ones. The second bit is added only
                // when the setting is exactly the lowercase string "true", so "True" or "1" leave
                // it off.
                createParams.ExStyle |= 33554432;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    createParams.ExStyle |= 524288;
                }
                return createParams;
            }
        }

        /// <summary>
        /// Built once when the form is created, so it keeps the branch and operator that were
        /// logged in then. For example, branch B01 and operator 1001 give
        /// \transferRequest_B01_1001.xml.
        /// </summary>
        public string DraftfileName = "\\transferRequest_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        public string DraftfileName2 = "\\transferRequest2_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        public Sheet_TransferRequest()
        {
            this.InitializeComponent();
        }

        private void btn_DestBranchId_eleClick(object sender, EventArgs e)
        {
            // Selection is refused with a message while MainMenuForm.isInternet is false, so the
            // dialog opens only online.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择", null);
                return;
            }
            this.ShowSelectTwo();
        }

        protected override void ShowSelectTwo()
        {
            // Only a new sheet may change its destination. A loaded sheet returns silently, and
            // SetPageData also disables the button.
            if (!SheetAgent.IsNewEntity)
            {
                return;
            }
            SheetInfoForm.SelectDCBranch selectDCBranch = new SheetInfoForm.SelectDCBranch(SheetAgent.sheetType);
            if (selectDCBranch.ShowDialog() == DialogResult.OK)
            {
                this.txt_DestBranchId.Text = selectDCBranch._BranchIdAndName;
                // Flags the draft as changed, but only when the dialog is confirmed; cancelling
                // leaves both the text and the flag alone.
                SheetAgent.isUpdateDraft = true;
            }
        }

        protected override void Info_Load()
        {
            this.title = "调拨申请";
            Share.Log("进入调拨申请单Info_Load", true);
            // "TA" is the same type that Save and SaveAndApprove use for numbering and for the
            // request Type.
            SheetAgent.sheetType = "TA";
            SheetAgent.FuncId = "04034";
            SheetAgent.isShowGrade = false;
            this.itemBox1.LoadItemBox(true, false, false, "");
        }

        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(this.panel2, this.DraftfileName);
        }

        protected override void SaveDraft()
        {
            // Nothing is written only when there is no destination and no items. The notice is
            // suppressed while SheetAgent.isLeave is set.
            if (string.IsNullOrEmpty(this.txt_DestBranchId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存", null);
                }
                return;
            }
            // The destination text is the only header value stored, keyed by the text box's name.
            List<SheetMasterTable> masterlist = new List<SheetMasterTable>
            {
                new SheetMasterTable("txt_DestBranchId", this.txt_DestBranchId.Text)
            };
            SheetAgent.SaveDraft(masterlist, this.DraftfileName);
        }

        protected override bool Validation()
        {
            Share.Log("进入调拨申请单Validation", true);
            if (string.IsNullOrEmpty(this.txt_DestBranchId.Text))
            {
                MessageHelper.ShowInfo("请选择机构", null);
                return false;
            }
            // An empty BranchId falls back to the POS branch. Only "" is tested, so a null value
            // is left as it is.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }
            // Copies the decoded destination key into SheetAgent. The save methods decode the text
            // again on their own rather than read this value.
            SheetAgent.DestBranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DestBranchId.Text);
            // A true result from RemoveItemList ends validation as failed before the agent's own
            // checks run.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }
            if (!SheetAgent.Validation())
            {
                return false;
            }
            Share.Log("调拨申请单Validation_成功", true);
            return true;
        }

        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入调拨申请单SaveAndApprove", true);
                // Number of days a request stays valid, read as text and converted when
                // ValidityDate is built.
                string value = BufferList.GetSysSettingById("Delivery_TransferRequest_ValidDays").Value;
                SheetClient sheetClient = new SheetClient();
                CybeLix.TransferRequest transferRequest = new CybeLix.TransferRequest();
                string sheetId = SheetAgent.SheetId;
                // Reuses an existing sheet id. Otherwise it fetches a new "TA" number under the
                // operator's branch, which is not necessarily the POS branch used for BranchId.
                if (Quanerel.Core.BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = sheetClient.GetSheetNo("TA", User.oper.BranchId);
                }
                transferRequest.Id = sheetId;
                transferRequest.Type = "TA";
                transferRequest.BranchId = User.posBranchId;
                transferRequest.DestBranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DestBranchId.Text);
                // The amount is totalled from leftItemList, while the detail lines below come from
                // ItemListAll.
                transferRequest.Amount = SheetAgent.leftItemList.SumAmt();
                DateTime now = DateTime.Now;
                // Today plus the configured days, written as a date only. For example, a setting
                // of "7" gives the date seven days from now in yyyy-MM-dd form.
                transferRequest.ValidityDate = now.AddDays(Quanerel.Core.BaseUtil.VarToInt(value)).ToString("yyyy-MM-dd");
                transferRequest.OperId = User.oper.Id;
                transferRequest.OperBranchId = User.oper.BranchId;
                transferRequest.ApproveOper = User.oper.Id;
                transferRequest.ApproveFlag = "1";
                transferRequest.StageId = "";
                transferRequest.EffectFlag = "0";
                transferRequest.Memo = "[" + User.posBranchName + "]门店POS生成调拨申请单";
                List<SheetDetail> sheetDetailList = new List<SheetDetail>();
                // Each item becomes one detail line, with its typed quantity InputNum converted to
                // a float.
                foreach (SheetDetailItem current in SheetAgent.ItemListAll)
                {
                    sheetDetailList.Add(new SheetDetail
                    {
                        FlowId = current.FlowId,
                        ItemId = current.ItemId,
                        Barcode = current.ItemBarcode,
                        UnitId = current.UnitId,
                        UnitFactor = current.UnitFactor,
                        ItemQty = Quanerel.Core.BaseUtil.VarToFloat(current.InputNum)
                    });
                }
                SaveAndApproveTransferRequestRequest saveAndApproveTransferRequestRequest = new SaveAndApproveTransferRequestRequest();
                saveAndApproveTransferRequestRequest.TransferRequest = transferRequest;
                saveAndApproveTransferRequestRequest.SheetDetailList = sheetDetailList;
                // Asking for approval is the only difference from the request that Save builds.
                saveAndApproveTransferRequestRequest.IsApprove = true;
                bool success = sheetClient.SaveAndApproveTransferRequest(saveAndApproveTransferRequestRequest);
                if (success)
                {
                    Share.Log("保存审核成功,调拨申请单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核成功", null);
                    // Only on success are the destination text and the draft file cleared. A
                    // failure keeps both so the sheet can be sent again.
                    this.ClearHeader();
                    SheetAgent.ClearFile(this.DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,调拨申请单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核失败", null);
                }
                return success;
            }
            catch (Exception ex)
            {
                // Any exception is logged and its message shown. The method returns false, and the
                // draft file is left in place.
                LogRecorder.AddExceptionRec("调拨申请单保存审核异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message, null);
                return false;
            }
        }

        /// <summary>
        /// Same request as SaveAndApprove, field for field, except that IsApprove is false.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入调拨申请单Save", true);
                string value = BufferList.GetSysSettingById("Delivery_TransferRequest_ValidDays").Value;
                CybeLix.TransferRequest transferRequest = new CybeLix.TransferRequest();
                SheetClient sheetClient = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                if (Quanerel.Core.BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = sheetClient.GetSheetNo("TA", User.oper.BranchId);
                }
                transferRequest.Id = sheetId;
                transferRequest.Type = "TA";
                transferRequest.BranchId = User.posBranchId;
                transferRequest.DestBranchId = Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DestBranchId.Text);
                transferRequest.Amount = SheetAgent.leftItemList.SumAmt();
                DateTime now = DateTime.Now;
                transferRequest.ValidityDate = now.AddDays(Quanerel.Core.BaseUtil.VarToInt(value)).ToString("yyyy-MM-dd");
                transferRequest.OperId = User.oper.Id;
                transferRequest.OperBranchId = User.oper.BranchId;
                transferRequest.ApproveOper = User.oper.Id;
                transferRequest.ApproveFlag = "1";
                transferRequest.StageId = "";
                transferRequest.EffectFlag = "0";
                transferRequest.Memo = "[" + User.posBranchName + "]门店POS生成调拨申请单";
                List<SheetDetail> sheetDetailList = new List<SheetDetail>();
                foreach (SheetDetailItem current in SheetAgent.ItemListAll)
                {
                    sheetDetailList.Add(new SheetDetail
                    {
                        FlowId = current.FlowId,
                        ItemId = current.ItemId,
                        Barcode = current.ItemBarcode,
                        UnitId = current.UnitId,
                        UnitFactor = current.UnitFactor,
                        ItemQty = Quanerel.Core.BaseUtil.VarToFloat(current.InputNum)
                    });
                }
                SaveAndApproveTransferRequestRequest saveAndApproveTransferRequestRequest = new SaveAndApproveTransferRequestRequest();
                saveAndApproveTransferRequestRequest.TransferRequest = transferRequest;
                saveAndApproveTransferRequestRequest.SheetDetailList = sheetDetailList;
                saveAndApproveTransferRequestRequest.IsApprove = false;
                bool success = sheetClient.SaveAndApproveTransferRequest(saveAndApproveTransferRequestRequest);
                if (success)
                {
                    Share.Log("保存成功,调拨申请单Save_" + sheetId, true);
                    MessageHelper.ShowInfo("保存成功", null);
                    this.ClearHeader();
                    SheetAgent.ClearFile(this.DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,调拨申请单Save_" + sheetId, true);
                    MessageHelper.ShowInfo("保存失败", null);
                }
                return success;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("调拨申请单保存异常", "Save", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message, null);
                return false;
            }
        }

        protected override void SetPageData()
        {
            // A new sheet has nothing to load from the server.
            if (SheetAgent.IsNewEntity)
            {
                return;
            }
            // Returns one row per entry line, with the header fields repeated on each row. The
            // retail price prefers the barcode-unit price, then the branch item price, then the
            // item price.
            string fieldList = "b.FlowId,a.Id,a.Type,a.BranchId,a.DestBranchId,Branch.Name DestBranchName,a.ValidityDate,a.SalesMan,a.Amount,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.EffectFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, \r\n                c.Size ItemSize,b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) as ItemName,b.TransferQty ItemQuantity,ISNULL(e.RetailPrice,ISNULL(ib.RetailPrice,c.RetailPrice)) RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag ";
            string tableList = " TransferRequest a inner join Branch on a.DestBranchId =Branch.Id inner join TransferRequestEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode left join ItemBranch ib on ib.BranchId = a.BranchId and ib.ItemId = b.ItemId ";
            // The id is quoted with its single quotes doubled, so an id A'1 becomes 'A''1' in the
            // condition.
            string conditions = "and a.Id='" + (SheetAgent.SheetId ?? string.Empty).Replace("'", "''") + "'";
            SheetClient sheetClient = new SheetClient();
            DataTable tableBySql = sheetClient.GetTableBySql(fieldList, tableList, conditions);
            // A null or empty result means the sheet no longer exists. SheetId is cleared and the
            // form closes before any control is touched.
            if (tableBySql == null || tableBySql.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除", null);
                SheetAgent.SheetId = string.Empty;
                base.Close();
                return;
            }
            // Header fields come from the first row. The destination is shown as bracketed id
            // followed by name, and the button is disabled so it can't change.
            this.txt_DestBranchId.Text = "[" + Quanerel.Core.BaseUtil.VarToStr(tableBySql.Rows[0]["DestBranchId"]) + "]" + Quanerel.Core.BaseUtil.VarToStr(tableBySql.Rows[0]["DestBranchName"]);
            this.btn_DestBranchId.Enabled = false;
            SheetAgent.BranchId = Quanerel.Core.BaseUtil.VarToStr(tableBySql.Rows[0]["BranchId"]);
            // Only "1" counts as approved. An approved sheet gets its item list, save actions,
            // input box, F5 hint and item box turned off.
            SheetAgent.ApproveFlag = ((Quanerel.Core.BaseUtil.VarToStr(tableBySql.Rows[0]["ApproveFlag"]) == "1") ? true : false);
            bool editable = !SheetAgent.ApproveFlag;
            this.leftItemList1.ReSetItemList(editable);
            this.IsSaveAndApprove(editable);
            this.InputItemTxt.Visible = editable;
            this.lb_f5.Visible = editable;
            this.itemBox1.Enabled = editable;
            SheetAgent.ShowHistorySheet(tableBySql);
        }

        protected override void Print()
        {
            // Printing requires at least one line from the agent.
            List<SheetDetail> printSheet = SheetAgent.GetPrintSheet();
            if (printSheet.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据", null);
                return;
            }
            // The printed destination is the value part that DecodeValueAsStr takes from the text
            // box.
            new VELTELIX.print.PosPrint().WriteCommonSheet("调拨申请单", SheetAgent.SheetId, "发货机构:", Quanerel.Core.BaseUtil.DecodeValueAsStr(this.txt_DestBranchId.Text), printSheet);
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        /// <summary>
        /// Returns an error text ending in a newline, or "" when the check passes or does not
        /// apply. It applies only when the credit-line setting is "1" and the destination's
        /// Property is "6" or "8".
        /// </summary>
        private string CheckLeagueCreditLine()
        {
            if (BufferList.GetSysSettingById("ssLeague_Branch_CreditLine_Manage").Value == "1")
            {
                SheetClient sheetClient = new SheetClient();
                JalnoVo.Branch branch = new BranchBLL().Load(Quanerel.Core.BaseUtil.DecodeKeyAsStr(this.txt_DestBranchId.Text));
                string checkBranchId = string.Empty;
                if (branch.Property == "6" || branch.Property == "8")
                {
                    JalnoVo.Branch parentBranch = new BranchBLL().Load(branch.ParentId);
                    // A "6" branch, or an "8" branch whose parent is not "6", is checked for open
                    // sheets itself. An "8" under a "6" parent is checked through its parent.
                    if ((branch.Property == "8" && parentBranch.Property != "6") || branch.Property == "6")
                    {
                        checkBranchId = branch.Id;
                    }
                    else if (branch.Property == "8" && parentBranch.Property == "6")
                    {
                        checkBranchId = parentBranch.Id;
                    }
                    // An open sheet on the checked branch stops the check at once, before any
                    // credit arithmetic.
                    if (!string.IsNullOrEmpty(checkBranchId) && sheetClient.WcfIsExistsNoUseSheet(checkBranchId))
                    {
                        return "加盟商存在未收货的调拨出库单。\n";
                    }
                    // An "8" branch with no positive credit line of its own borrows its "6"
                    // parent's line. It passes outright when that parent is the POS branch or the
                    // POS branch's parent.
                    if (branch.LeagueCreditLine <= 0.0 && branch.Property == "8" && parentBranch.Property == "6")
                    {
                        if (parentBranch.Id == User.posBranchId || parentBranch.Id == new BranchBLL().Load(User.posBranchId).ParentId)
                        {
                            return "";
                        }
                        branch = parentBranch;
                    }
                    // No credit limit applies when the branch being charged is the POS branch's
                    // own parent.
                    if (branch.Id == new BranchBLL().Load(User.posBranchId).ParentId)
                    {
                        return "";
                    }
                    double leagueCreditLine = branch.LeagueCreditLine;
                    double needPayAmt = 0.0;
                    // Amount the branch still owes, taken from the server.
                    needPayAmt = sheetClient.GetAlliedShopSheetNeedPayAmt(branch.Id, User.userId);
                    List<SheetDetail> list = new List<SheetDetail>();
                    foreach (SheetDetailItem current in SheetAgent.ItemListAll)
                    {
                        list.Add(new SheetDetail
                        {
                            FlowId = current.FlowId,
                            ItemId = current.ItemId,
                            ItemQty = Quanerel.Core.BaseUtil.VarToFloat(current.InputNum)
                        });
                    }
                    // Prices the current items as a "TB" delivery from the POS branch to the
                    // charged branch. Only flow id, item id and quantity are sent.
                    double deliveryAmtByList = sheetClient.GetDeliveryAmtByList(new SheetEnquiryRequest
                    {
                        BranchId = User.posBranchId,
                        DestBranchId = branch.Id,
                        SheetDetailList = list,
                        SheetType = "TB"
                    });
                    // For example, a line of 1000 with 700 owed leaves 300. A 400 delivery then
                    // fails, while a 300 delivery passes.
                    if (leagueCreditLine - needPayAmt < deliveryAmtByList)
                    {
                        return "加盟商可用信用额度不足。\n";
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Clears only the destination text. Items and SheetId are not changed here.
        /// </summary>
        public void ClearHeader()
        {
            this.txt_DestBranchId.Text = "";
        }

        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // The empty catch makes sure base.OnClosed still runs even if stopping or
                // disposing the timer throws.
                if (this.balanceUI.WeightTimer != null)
                {
                    this.balanceUI.WeightTimer.Stop();
                    this.balanceUI.WeightTimer.Dispose();
                }
            }
            catch
            {
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Releases the designer components only when called with disposing true, then defers to
        /// the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the destination picker, its bordered read-only text box, its label and the scale
        /// widget to the inherited panel2, with layout suspended until every control is set up.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel3 = new Panel();
            this.txt_DestBranchId = new TextBox();
            this.lb_DestBranchId = new Label();
            this.btn_DestBranchId = new UserControls.enterCon();
            this.balanceUI = new UserControls.SheetInfo.BalanceUI();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            base.SuspendLayout();
            this.panel2.Controls.Add(this.btn_DestBranchId);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.lb_DestBranchId);
            this.panel2.Controls.Add(this.balanceUI);
            this.panel3.BackgroundImage = BravoVo.Properties.Resources.InputBorder;
            this.panel3.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel3.Controls.Add(this.txt_DestBranchId);
            this.panel3.Location = new Point(130, 14);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(200, 27);
            this.panel3.TabIndex = 164;
            this.txt_DestBranchId.BackColor = Color.White;
            this.txt_DestBranchId.BorderStyle = BorderStyle.None;
            this.txt_DestBranchId.Font = new Font("宋体", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.txt_DestBranchId.ForeColor = SystemColors.ControlText;
            this.txt_DestBranchId.Location = new Point(5, 3);
            this.txt_DestBranchId.Name = "txt_DestBranchId";
            this.txt_DestBranchId.ReadOnly = true;
            this.txt_DestBranchId.Size = new Size(190, 22);
            this.txt_DestBranchId.TabIndex = 138;
            this.lb_DestBranchId.AutoSize = true;
            this.lb_DestBranchId.Font = new Font("宋体", 10f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.lb_DestBranchId.Location = new Point(43, 22);
            this.lb_DestBranchId.Name = "lb_DestBranchId";
            this.lb_DestBranchId.Size = new Size(77, 14);
            this.lb_DestBranchId.TabIndex = 162;
            this.lb_DestBranchId.Text = "发货机构：";
            this.btn_DestBranchId.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btn_DestBranchId.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_DestBranchId.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btn_DestBranchId.IsActive = 0;
            this.btn_DestBranchId.labColor = Color.White;
            this.btn_DestBranchId.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btn_DestBranchId.labImageLayout = ImageLayout.Stretch;
            this.btn_DestBranchId.labStrText = "选择(F4)";
            this.btn_DestBranchId.Location = new Point(350, 9);
            this.btn_DestBranchId.Name = "btn_DestBranchId";
            this.btn_DestBranchId.Size = new Size(75, 35);
            this.btn_DestBranchId.TabIndex = 168;
            this.btn_DestBranchId.Click += new EventHandler(this.btn_DestBranchId_eleClick);
            this.balanceUI.Location = new Point(600, 5);
            this.balanceUI.Margin = new Padding(0);
            this.balanceUI.Name = "balanceUI";
            this.balanceUI.Size = new Size(200, 70);
            this.balanceUI.TabIndex = 169;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(800, 600);
            base.Location = new Point(0, 0);
            base.Name = "Sheet_TransferRequest";
            this.Text = "TransferOutInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}

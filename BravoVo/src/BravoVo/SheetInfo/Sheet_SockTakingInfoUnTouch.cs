/*
 * Runs the point-of-sale stock-taking entry sheet: the clerk picks a batch, adds only items the
 * server confirms belong to it, and saves the sheet plain or with approval through a waiting
 * dialog that receives a header and detail rows. Most state lives in the inherited SheetAgent
 * (item list, sheet id, draft files, scale readings); this class manages the batch text box and
 * validates around it. Info_Load sets the sheet type and, when a scale type is configured, starts
 * a polling timer that feeds weight and stability into SheetAgent and the header lights. OnClosed
 * disposes that timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using CybeLix;
using BravoVo.App_Code;
using BravoVo.UserControls;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_SockTakingInfoUnTouch : SheetItemBasePageUnTouch
    {
        /// <summary>
        /// Draft file name is built once, when the form is constructed, from the current branch and
        /// operator ids, so each branch/operator pair keeps its own draft.
        /// </summary>
        public string DraftfileName = @"\stockTakingInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        public Sheet_SockTakingInfoUnTouch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Batch selection is refused while the main menu reports no network connection; otherwise
        /// it falls through to ShowSelectOne.
        /// </summary>
        private void btn_Batch_Click(object sender, EventArgs e)
        {
           if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectOne();
        }

        protected override void ShowSelectOne()
        {
            // Only a new sheet may change its batch; a reopened sheet keeps the batch loaded by
            // SetPageData, where the button is also disabled.
            if (!SheetAgent.IsNewEntity) return;
            var form = new SheetInfoForm.SelectBatch();
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The clerk is asked only when both the old and the new batch are non-empty and
                // differ. Declining keeps the old batch and items; accepting clears the item list
                // and replaces the batch text below.
                if (!string.IsNullOrEmpty(txt_Batch.Text) && !string.IsNullOrEmpty(form._batchId) && txt_Batch.Text != form._batchId)
                {
                    if (MessageHelper.ShowOKReturn("切换批次会清空商品，确认切换吗？") != DialogResult.Yes) return;
                    SheetAgent.ClearControls();
                }
                // Reached when there was no earlier batch, the new id is empty, it equals the old
                // one, or the clerk confirmed the switch; the draft is then flagged for update.
                this.txt_Batch.Text = form._batchId;
                SheetAgent.isUpdateDraft = true;
            }
        }

        protected override void Info_Load()
        {
            // Sets the sheet type code "PD" and function id used by SheetAgent before the item box
            // is loaded.
            this.title = "盘点录入";
            Share.Log("进入盘点录入单Info_Load");
            SheetAgent.sheetType = "PD";
            SheetAgent.FuncId = "04069";
            SheetAgent.isShowGrade = false;
            this.itemBox1.LoadItemBox(true, false, false, "");
            //检查称重设备是否开启禁用
            string ss = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // A missing or "0" scale type turns the balance off and hides the indicator lights and
            // weight display, so no timer is ever created and WeightTimer stays null.
            if (ss == "0" || string.IsNullOrEmpty(ss))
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
                    // Setting "1" only relabels the unit as jin; the number shown still comes
                    // straight from the scale reading.
                    if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                    {
                        this.label5.Text = "重量(斤)";
                    }
                    else
                    {
                        this.label5.Text = "重量(kg)";
                    }
                    // UIControl fills controlParams, and the timer interval is read from its
                    // "Interval" key; if that key is absent the lookup throws, the error is
                    // logged, and the timer stays disabled with no Tick handler.
                    CalculateWeightScale.weightCalculateFactory.UIControl(ss, controlParams);
                    WeightTimer = new Timer();
                    WeightTimer.Interval = Quanerel.Core.BaseUtil.VarToInt(controlParams["Interval"]);
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += new System.EventHandler(WeightTimer_Tick);
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("Sheet_SockTakingInfo", "Info_Load", "", ex.Message, ex);
                }
            }
        }

        protected override void LoadDraft()
        {
            // Restores the saved draft into the controls of panel2, which hosts the batch text
            // box.
            SheetAgent.LoadDraft(this.panel2, DraftfileName);
        }

        protected override void SaveDraft()
        {
            // With no batch and no items there is nothing to keep: on an ordinary save the clerk
            // is told so, while on leaving the form any existing draft file is deleted instead.
            if (string.IsNullOrEmpty(this.txt_Batch.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave) MessageHelper.ShowInfo("没有信息,无法保存");
                else SheetAgent.ClearFile(DraftfileName);
                return;
            }
            // The batch is stored under the key "txt_Batch", the same string as the text box's
            // Name.
            var mList = new List<SheetMasterTable> { new SheetMasterTable("txt_Batch", this.txt_Batch.Text) };
            SheetAgent.SaveDraft(mList, DraftfileName);
        }

        protected override bool OnAddItemValidation(JalnoVo.Item currentItem)
        {
            // Every added item needs a chosen batch and must pass the server's check that the item
            // id belongs to the trimmed batch id.
            if (string.IsNullOrEmpty(this.txt_Batch.Text))
            {
                MessageHelper.ShowInfo("请选择批次");
                return false;
            }
            if (!new SheetClient().OnAddItemValidationeBatch(this.txt_Batch.Text.Trim(), currentItem.Id))
            {
                MessageHelper.ShowInfo("此商品不在盘点批次中,请重新选择");
                return false;
            }
            return true;
        }

        protected override bool Validation()
        {
            try
            {
                Share.Log("进入盘点录入单Validation");
                // Checks run in order and stop at the first failure: batch present, branch
                // defaulted to the POS branch, item list cleanup, SheetAgent's own validation,
                // then the server's check that the batch is still usable.
                if (string.IsNullOrEmpty(this.txt_Batch.Text))
                {
                    MessageHelper.ShowInfo("请选择批次");
                    return false;
                }
                if (SheetAgent.BranchId == "") SheetAgent.BranchId = User.posBranchId;
                // A true result from RemoveItemList makes the validation fail.
                if (SheetAgent.RemoveItemList()) return false;
                if (!SheetAgent.Validation()) return false;
                if (!new SheetClient().IsEffectiveBatch(this.txt_Batch.Text.Trim()))
                {
                    MessageHelper.ShowInfo("批次不可用,无法保持并审核");
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
            Share.Log("盘点录入单Validation_成功");
            return true;
        }

        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入盘点录入单SaveAndApprove");
                var header = new StockTaking();
                var client = new SheetClient();
                var Id = SheetAgent.SheetId;
                // A sheet that already has an id is saved under it; otherwise a new "PD" number is
                // requested for the operator's branch.
                if (Quanerel.Core.BaseUtil.IsEmpty(Id)) Id = client.GetSheetNo("PD", User.oper.BranchId);

                header.Id = Id;
                header.BatchId = this.txt_Batch.Text;
                header.Type = "PD";
                header.BranchId = User.posBranchId;
                header.ReptFlag = "0";
                header.OperId = User.oper.Id;
                header.OperBranchId = User.oper.BranchId;
                header.Memo = "[" + User.posBranchName + "]门店POS生成盘点录入单";
                header.RepeatTacking = "0";
                header.ApproveFlag = "1";
                header.ApproveOper = User.oper.Id;
                header.PreTackingId = "";
                header.StageId = "";

                var dataBinding = new List<SheetDetail>();
                // Each item line becomes one SheetDetail; the entered quantity and unit factor are
                // converted to floats, so for instance an input of "2.5" is sent as 2.5.
                foreach (var detail in SheetAgent.ItemListAll)
                {
                    var item = new SheetDetail
                    {
                        FlowId = detail.FlowId,
                        ItemId = detail.ItemId,
                        ItemName = detail.ItemName,
                        ItemQty = Quanerel.Core.BaseUtil.VarToFloat(detail.InputNum),
                        Barcode = detail.ItemBarcode,
                        UnitFactor = Quanerel.Core.BaseUtil.VarToFloat(detail.UnitFactor),
                        UnitId = detail.UnitId,
                        RetailPrice = detail.RetailPrice
                    };
                    dataBinding.Add(item);
                }

                bool result = false;
                // The third argument true is the only difference from the dialog built in Save.
                SheetInfoForm.WaitingForm form = new SheetInfoForm.WaitingForm(header, dataBinding, true);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The result is true only when the dialog closes with OK and reports success;
                    // any other close is treated as a failure and its message is shown.
                    result = form.msgInfo.result;
                }

                if (result)
                {
                    // Printing runs on a background task so the confirmation below is not held up;
                    // the task captures the same detail list and sheet id, and stamps the time
                    // when it runs.
                    if (BufferList.GetSysSettingById("StockTaking_Approved_Print").Value == "1")
                    {
                        Task.Factory.StartNew(() =>
                        {
                            string PosId = App_Code.BufferList.GetSysSettingById("Retail_PosId").Value;

                            VELTELIX.print.PosPrint print = new VELTELIX.print.PosPrint();
                            print.WriteStockTakingApproveSheet("盘点单", Id, "", "", dataBinding, header.BatchId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), PosId);

                            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                        });
                    }
                    Share.Log("保存审核成功,盘点录入单SaveAndApprove_" + Id);
                    MessageHelper.ShowInfo("保存审核成功");
                    // After success only the batch text is cleared here, and the draft file is
                    // removed so it will not be reloaded.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,盘点录入单SaveAndApprove_" + Id);
                    MessageHelper.ShowInfo(form.msgInfo.msg);
                }
                return result;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("盘点录入单保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        protected override void SetPageData()
        {
            // Only an existing sheet is loaded from the server; a new sheet keeps its empty or
            // draft state.
            if (SheetAgent.IsNewEntity) return;
            var itemfields = @"b.FlowId,a.Id,a.BatchId,a.Type,a.BranchId,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name)  ItemName,b.StocktakingQty ItemQuantity,
                c.Size ItemSize,isnull(h.RetailPrice,isnull(e.RetailPrice,isnull(g.RetailPrice,b.RetailPrice))) RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag ";
            var itemtable = @" Stocktaking a inner join StocktakingEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id   left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode 
                left join ItemBranch g on g.ItemId=b.itemId and g.BranchId=a.BranchId left join ItemBarcodeUnitBranch h on h.Barcode=e.Barcode and h.ItemId=e.ItemId and h.BranchId=a.BranchId";
            // Single quotes in the sheet id are doubled so the id stays inside the SQL string
            // literal; a null id becomes an empty string.
            var itemwhere = "and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";
            var client = new SheetClient();
            var dt = client.GetTableBySql(itemfields, itemtable, itemwhere);
            // No rows means the sheet no longer exists, so the id is cleared and the form closes.
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }
            this.txt_Batch.Text = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["BatchId"]);
            this.btn_Batch.Enabled = false;
            SheetAgent.BranchId = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
            // An approved sheet sets yesFlag to false, which hides item input and the F5 label,
            // disables the item box and the save-and-approve action, and puts the item list into
            // its read-only mode.
            SheetAgent.ApproveFlag = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1";
            var yesFlag = !SheetAgent.ApproveFlag;
            this.leftItemList1.ReSetItemList(yesFlag);
            this.IsSaveAndApprove(yesFlag);
            this.InputItemTxt.Visible = yesFlag;
            this.lb_f5.Visible = yesFlag;
            this.itemBox1.Enabled = yesFlag;
            this.Focus();
            SheetAgent.ShowHistorySheet(dt);
        }

        protected override void Print()
        {
            var result = SheetAgent.GetPrintSheet();
            // Nothing is printed when SheetAgent returns no printable rows.
            if (result.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            VELTELIX.print.PosPrint print = new VELTELIX.print.PosPrint();
            print.WriteCommonSheet("盘点录入单", SheetAgent.SheetId, "", "", result);
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        protected override bool Save()
        {
            try
            {
                Share.Log("进入盘点录入单Save");
                var header = new StockTaking();
                var client = new SheetClient();
                var Id = SheetAgent.SheetId;
                if (Quanerel.Core.BaseUtil.IsEmpty(Id)) Id = client.GetSheetNo("PD", User.oper.BranchId);

                header.Id = Id;
                header.BatchId = this.txt_Batch.Text;
                header.Type = "PD";
                header.BranchId = User.posBranchId;
                header.ReptFlag = "0";
                header.OperId = User.oper.Id;
                header.OperBranchId = User.oper.BranchId;
                header.Memo = "[" + User.posBranchName + "]门店POS生成盘点录入单";
                header.RepeatTacking = "0";
                header.ApproveFlag = "1";
                header.ApproveOper = User.oper.Id;
                header.PreTackingId = "";
                header.StageId = "";

                var dataBinding = new List<SheetDetail>();
                foreach (var detail in SheetAgent.ItemListAll)
                {
                    var item = new SheetDetail
                    {
                        FlowId = detail.FlowId,
                        ItemId = detail.ItemId,
                        ItemName = detail.ItemName,
                        ItemQty = Quanerel.Core.BaseUtil.VarToFloat(detail.InputNum),
                        Barcode = detail.ItemBarcode,
                        UnitFactor = Quanerel.Core.BaseUtil.VarToFloat(detail.UnitFactor),
                        UnitId = detail.UnitId,
                        RetailPrice = detail.RetailPrice
                    };
                    dataBinding.Add(item);
                }

                bool result = false;
                // Same header and detail mapping as SaveAndApprove, except for the false flag
                // passed to the waiting dialog and the lack of a print step.
                SheetInfoForm.WaitingForm form = new SheetInfoForm.WaitingForm(header, dataBinding, false);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    result = form.msgInfo.result;
                }

                if (result)
                {
                    Share.Log("保存成功,盘点录入单Save_" + Id);
                    MessageHelper.ShowInfo("保存成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,盘点录入单Save_" + Id);
                    MessageHelper.ShowInfo(form.msgInfo.msg);
                }
                return result;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("盘点录入单保存异常", "Save", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        public void ClearHeader()
        {
            this.txt_Batch.Text = "";
        }

        private void WeightTimer_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped while the scale is read, so ticks cannot pile up when a read
            // takes longer than the interval.
            WeightTimer.Stop();
            string weight = "0.000";
            string tareWeight = "0.000";

            try
            {
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);
                // Each flag and value is looked up by key in the dictionary filled by the scale
                // factory; a missing key throws and lands in the catch below.
                bool IsStable = Quanerel.Core.BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                bool IsZero = Quanerel.Core.BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                bool IsSuttle = Quanerel.Core.BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                bool IsOverLoad = Quanerel.Core.BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                bool IsBelowLoad = Quanerel.Core.BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);
                weight = Quanerel.Core.BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A bare "0" is widened to "0.000" so SheetAgent and the display get the same
                // three-decimal form as other readings.
                weight = weight == "0" ? "0.000" : weight;
                tareWeight = Quanerel.Core.BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                tareWeight = tareWeight == "0" ? "0.000" : tareWeight;

                // 更新数据
                SheetAgent._IsStable = IsStable;//是否稳定
                SheetAgent._weight = weight;//净重

                //显示
                this.lblNumScaleWeight.Text = Quanerel.Core.BaseUtil.VarToFloat(weight.Replace(" kg", "")).ToString("f3");
                // Each indicator turns green when its flag is set and red otherwise.
                plStable.BackColor = IsStable ? Color.LawnGreen : Color.Red;
                plZero.BackColor = IsZero ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = IsSuttle ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();
                weight = "0.000";
                tareWeight = "0.000";
            }
            // The timer is restarted even after a failed read, so polling continues once the scale
            // responds again.
            WeightTimer.Start();
        }

        protected override void OnClosed(System.EventArgs e)
        {
            try
            {
                //shutdown timer
                if (WeightTimer != null)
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
    }
}

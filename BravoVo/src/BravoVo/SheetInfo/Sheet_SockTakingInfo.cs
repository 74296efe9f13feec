/*
 * Drives the POS stock-taking entry page: the user picks a count batch, adds items that the server
 * confirms belong to that batch, and saves the sheet either plainly or with approval. Info_Load
 * sets the sheet type. When a scale type is configured, it also starts a UI timer whose ticks read
 * the scale and pass the weight and stability to SheetAgent. The batch and item lines can be kept
 * in an XML draft file named after the POS branch and operator. Validation checks the batch, the
 * items and the batch status on the server. Save and SaveAndApprove both build a StockTaking
 * header and a SheetDetail list and submit them through WaitingForm. SetPageData reloads a saved
 * sheet by SQL and opens an approved sheet read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CybeLix;
using Quanerel.Core;
using BravoVo.SheetInfo.SheetInfoForm;
using VELTELIX.print;
using BravoVo.App_Code;
using JalnoVo;
using CalculateWeightScale;
using System.Threading.Tasks;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 盘点录入
    /// </summary>
    public partial class Sheet_SockTakingInfo : SheetItemBasePage
    {
        /// <summary>
        /// WinForms reads CreateParams when the window handle is created, so a change to the
        /// XP/2003 setting only affects windows created afterwards.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleparam = base.CreateParams;
                // Composited painting draws the whole window at once to reduce flicker; the
                // layered style is added only when the XP/2003 setting is "true".
                handleparam.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                if (_SysSetting.IsXpOr2003 == "true")
                    handleparam.ExStyle |= 0x80000;  // Turn on WS_EX_LAYERED
                return handleparam;
            }
        }

        /// <summary>
        /// 保存磅秤类型缓存
        /// </summary>
        private string Retail_WeighScale_Type = "";
        /// <summary>
        /// Filled by weightCalculateFactory.UIControl for the configured scale type; only its
        /// "Interval" entry is read here, as the timer period in milliseconds.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
        /// <summary>
        /// 电子称量开关
        /// </summary>
        public bool UseWeightScale;

        /// <summary>
        /// 称重
        /// </summary>
        public Timer WeightTimer;

        /// <summary>
        /// Replaced on every timer tick by GetScaleReturnParams; the tick reads its values as
        /// strings under keys such as "IsStable", "Weight" and "TareWeight".
        /// </summary>
        public Dictionary<string, string> DictSacleParams;

        /// <summary>
        /// Only the designer controls are built here; sheet type, draft and scale setup happen in
        /// Info_Load.
        /// </summary>
        public Sheet_SockTakingInfo()
        {

            InitializeComponent();
        }

        /// <summary>
        /// 批次选择
        /// </summary>
        private void btn_Batch_Click(object sender, EventArgs e)
        {
            // Batch selection needs the server, so it is blocked while offline.
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            // Shares the same selection logic as the ShowSelectOne override, including its
            // new-sheet-only rule.
            ShowSelectOne();
        }

        protected override void ShowSelectOne()
        {
            // The batch can only be chosen on a new sheet; an opened sheet keeps the batch it was
            // saved with.
            if (!SheetAgent.IsNewEntity)
                return;

            // The dialog returns the chosen batch id in _batchId, which is read only when it
            // closes with OK.
            SelectBatch frm = new SelectBatch();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Only asks when switching away from one non-empty batch to a different one;
                // picking the same batch or filling an empty box keeps the items.
                if (!string.IsNullOrEmpty(this.txt_Batch.Text) && !string.IsNullOrEmpty(frm._batchId) && txt_Batch.Text != frm._batchId)
                {
                    if (MessageHelper.ShowOKReturn("切换批次会清空商品，确认切换吗？") != DialogResult.Yes)
                        return;
                    else
                        SheetAgent.ClearControls();
                }
                // If the dialog returns OK with an empty id, no prompt is shown and the batch box
                // is simply emptied.
                txt_Batch.Text = frm._batchId;
                // Marks the draft as changed so the new batch is included when the draft is saved.
                SheetAgent.isUpdateDraft = true;
            }

        }

        /// <summary>
        /// Sets the sheet code "PD" and function id on SheetAgent before any scale setup, so these
        /// stay set even when the early return for "no scale" is taken.
        /// </summary>
        protected override void Info_Load()
        {
            this.title = "盘点录入";
            Share.Log("进入盘点录入单Info_Load");
            SheetAgent.sheetType = "PD";
            SheetAgent.FuncId = "04069";
            SheetAgent.isShowGrade = false;
            this.itemBox1.LoadItemBox(true, false, false, "");
            // The scale type is kept in a field because every timer tick passes it back to the
            // factory to pick the reader.
            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // A scale type of "0" or empty means no scale: the weight panels are hidden and the
            // timer is never created, so WeightTimer stays null.
            if (Retail_WeighScale_Type == "0" || string.IsNullOrEmpty(Retail_WeighScale_Type))
            {
                SheetAgent.isUseBalance = false;
                this.tableLayoutPanelLightType.Visible = false;
                this.panel_WeightNum.Visible = false;
                return;
            }
            else
            {
                SheetAgent.isUseBalance = true;
            }
            try
            {
                // A value of "1" switches the label to jin; the number shown is whatever the scale
                // returns.
                if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")//开启斤秤
                {
                    this.label5.Text = "重量(斤)";
                }
                else
                {
                    this.label5.Text = "重量(kg)";
                }
                // Fills controlParams for this scale type; the "Interval" entry read next must be
                // present, otherwise the exception is only logged and no timer runs.
                weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);
                // This is the Windows Forms timer, so Tick runs on the UI thread and the handler
                // can update labels and panels directly.
                WeightTimer = new Timer();
                // A missing key or an interval below 1 throws here (Forms.Timer rejects values
                // under 1), and the catch below leaves WeightTimer created but with no handler
                // attached.
                WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                WeightTimer.Enabled = true;
                // Subscribing after enabling does no harm: the first Tick is only raised through
                // the message loop after one full interval.
                WeightTimer.Tick += new EventHandler(WeightTimer_Tick);
            }
            catch (Exception ex)
            {
                // Setup errors are only logged, so the page stays usable for manual entry without
                // live weight.
                PriroVex.LogRecorder.AddExceptionRec(this.Name, "Info_Load", "", ex.Message, ex);
            }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string DraftfileName = @"\stockTakingInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        /// <summary>
        /// 加载草稿
        /// </summary>
        protected override void LoadDraft()
        {
            // Restores the controls in panel2, which holds the header table with the batch box,
            // from the same file name that SaveDraft writes.
            SheetAgent.LoadDraft(this.panel2, DraftfileName);
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        protected override void SaveDraft()
        {
            // With neither a batch nor items there is nothing to keep: on leaving the page the old
            // draft file is deleted silently, otherwise the user is told.
            if (string.IsNullOrEmpty(this.txt_Batch.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                    MessageHelper.ShowInfo("没有信息,无法保存");
                else
                    SheetAgent.ClearFile(DraftfileName);
                return;
            }
            // The key "txt_Batch" is the text box's Name, and that box sits inside panel2, the
            // panel LoadDraft is given.
            List<SheetMasterTable> sheetMasters = new List<SheetMasterTable>()
            {
                new SheetMasterTable("txt_Batch",this.txt_Batch.Text)
            };
            SheetAgent.SaveDraft(sheetMasters, DraftfileName);
        }


        /// <summary>
        /// Returning false rejects the item being added. The local batch check comes first, so no
        /// server call is made while no batch is chosen.
        /// </summary>
        protected override bool OnAddItemValidation(Item currentItem)
        {
            if (string.IsNullOrEmpty(this.txt_Batch.Text))
            {
                MessageHelper.ShowInfo("请选择批次");
                return false;
            }

            // Each item is checked with the server against the chosen batch, so adding items needs
            // a connection and a batch.
            if (!new SheetClient().OnAddItemValidationeBatch(this.txt_Batch.Text.Trim(), currentItem.Id))
            {
                MessageHelper.ShowInfo("此商品不在盘点批次中,请重新选择");
                return false;
            }
            return true;
        }

        protected override bool Validation()
        {
            // Any exception, including a failed server call, is shown as its message and counted
            // as a failed validation.
            try
            {
                Share.Log("进入盘点录入单Validation");
                if (string.IsNullOrEmpty(this.txt_Batch.Text))
                {
                    MessageHelper.ShowInfo("请选择批次");
                    return false;
                }
                // An empty branch falls back to the POS branch before the shared validation runs.
                if (SheetAgent.BranchId == "")
                {
                    SheetAgent.BranchId = User.posBranchId;
                }
                // A true return means invalid items were removed from the page, so validation
                // stops and the user sees the updated list before trying again.
                if (SheetAgent.RemoveItemList())
                    return false;//删除页面失效商品
                if (!SheetAgent.Validation())
                    return false;
                // The batch is checked last, after local checks pass, so a batch closed on the
                // server since it was picked still blocks saving.
                if (!new CybeLix.SheetClient().IsEffectiveBatch(this.txt_Batch.Text.Trim()))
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

        /// <summary>
        /// 保存并审核
        /// </summary>
        /// <returns></returns>
        protected override bool SaveAndApprove()
        {
            // Apart from the flag passed to WaitingForm and the optional approval slip, this
            // builds the same header and line list as Save.
            try
            {
                Share.Log("进入盘点录入单SaveAndApprove");
                StockTaking stockTaking = new StockTaking();
                SheetClient client = new SheetClient();
                string shtId = SheetAgent.SheetId;
                // A new sheet number is taken from the server only when the sheet has none yet, so
                // saving an existing sheet keeps its id.
                if (BaseUtil.IsEmpty(shtId))
                    shtId = client.GetSheetNo("PD", User.oper.BranchId);
                stockTaking.Id = shtId;
                stockTaking.BatchId = this.txt_Batch.Text;
                stockTaking.Type = "PD";
                stockTaking.BranchId = User.posBranchId;
                stockTaking.ReptFlag = "0";
                stockTaking.OperId = User.oper.Id;
                stockTaking.OperBranchId = User.oper.BranchId;
                // For a branch named "A", the memo reads "[A]" followed by the fixed text.
                stockTaking.Memo = "[" + User.posBranchName + "]门店POS生成盘点录入单";
                stockTaking.RepeatTacking = "0";
                stockTaking.ApproveFlag = "1";
                stockTaking.ApproveOper = User.oper.Id;
                stockTaking.PreTackingId = "";
                stockTaking.StageId = "";

                List<SheetDetail> ItemAndItemQtyList = new List<SheetDetail>();
                // Lines are copied in ItemListAll order, one SheetDetail per page line, with
                // FlowId carried over unchanged.
                foreach (SheetDetailItem sheetDetailItem in SheetAgent.ItemListAll)
                {
                    SheetDetail itemAndItemQty = new SheetDetail();

                    itemAndItemQty.FlowId = sheetDetailItem.FlowId;
                    itemAndItemQty.ItemId = sheetDetailItem.ItemId;
                    itemAndItemQty.ItemName = sheetDetailItem.ItemName;
                    // Entered quantity and unit factor are strings on the page and are converted
                    // to numbers for the server.
                    itemAndItemQty.ItemQty = BaseUtil.VarToFloat(sheetDetailItem.InputNum);
                    itemAndItemQty.Barcode = sheetDetailItem.ItemBarcode;
                    itemAndItemQty.UnitFactor = BaseUtil.VarToFloat(sheetDetailItem.UnitFactor);
                    itemAndItemQty.UnitId = sheetDetailItem.UnitId;
                    itemAndItemQty.RetailPrice = sheetDetailItem.RetailPrice;

                    ItemAndItemQtyList.Add(itemAndItemQty);
                }

                // Starts false so that closing the waiting dialog any other way than OK counts as
                // a failed save.
                bool MarkFlag = false;
                // The last argument selects save-and-approve; the result counts only when the
                // dialog closes with OK, otherwise it stays false.
                WaitingForm WaitingForm = new WaitingForm(stockTaking, ItemAndItemQtyList, true);
                if (WaitingForm.ShowDialog() == DialogResult.OK)
                {
                    MarkFlag = WaitingForm.msgInfo.result;
                }
                if (MarkFlag)
                {
                    if (BufferList.GetSysSettingById("StockTaking_Approved_Print").Value == "1")
                    {
                        // The approval slip is printed on a background task so the confirmation
                        // message is not held up by the printer; the item list and sheet id are
                        // captured by the closure.
                        Task.Factory.StartNew(() =>
                        {
                            string posId = BufferList.GetSysSettingById("Retail_PosId").Value;
                            PosPrint ps = new PosPrint();
                            // The timestamp is the local time when the task runs, formatted like
                            // "2024-01-31 08:05:09".
                            ps.WriteStockTakingApproveSheet("盘点单", shtId, "", "", ItemAndItemQtyList, stockTaking.BatchId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), posId);
                            PosPrint print = FactoryPrint.GetPrintObj("");
                            print.ExecPrint(true, false);
                        });
                    } Share.Log("保存审核成功,盘点录入单SaveAndApprove_" + shtId);
                    MessageHelper.ShowInfo("保存审核成功");
                    // On success the header and draft file are both cleared so the next sheet
                    // starts empty.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,盘点录入单SaveAndApprove_" + shtId);
                    // On failure the dialog's message is shown even when the dialog did not close
                    // with OK.
                    MessageHelper.ShowInfo(WaitingForm.msgInfo.msg);
                }
                // The result tells the calling page whether the sheet was stored; the header and
                // draft are cleared only on true.
                return MarkFlag;

            }
            catch (Exception ex)
            {
                // Exceptions from building the sheet or from the dialog are logged and shown, and
                // the save is reported as failed.
                PriroVex.LogRecorder.AddExceptionRec("盘点录入单保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }


        }

        /// <summary>
        /// Only an opened sheet is reloaded; a new sheet keeps whatever the draft or user entered.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity)
                return;

            // The retail price prefers the branch barcode price, then the barcode price, then the
            // branch item price, and finally the price stored on the sheet line.
            string strField = "b.FlowId,a.Id,a.BatchId,a.Type,a.BranchId,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name)  ItemName,b.StocktakingQty ItemQuantity,\r\n                c.Size ItemSize,isnull(h.RetailPrice,isnull(e.RetailPrice,isnull(g.RetailPrice,b.RetailPrice))) RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag ";
            // Left joins keep a line even when its item, barcode or branch rows are missing. The
            // item name prefers the barcode name and falls back to the item name.
            string strJoin = " Stocktaking a inner join StocktakingEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id   left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode \r\n                left join ItemBranch g on g.ItemId=b.itemId and g.BranchId=a.BranchId left join ItemBarcodeUnitBranch h on h.Barcode=e.Barcode and h.ItemId=e.ItemId and h.BranchId=a.BranchId";
            // Single quotes in the sheet id are doubled before the id is placed inside the quoted
            // SQL literal; a null id becomes an empty string.
            string strWhere = "and a.Id='" + (SheetAgent.SheetId ?? string.Empty).Replace("'", "''") + "'";

            SheetClient client = new SheetClient();
            // The where text starts with "and", so it is appended to a condition built by
            // GetTableBySql.
            DataTable dtTmp = client.GetTableBySql(strField, strJoin, strWhere);
            // No rows means the sheet no longer exists; the id is cleared before closing so
            // nothing later reloads it.
            if (dtTmp == null || dtTmp.Rows.Count < 1)  //单据不存在
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                base.Close();
                return;
            }

            // Header values are read from the first row, since every row of the join repeats the
            // same sheet header.
            this.txt_Batch.Text = BaseUtil.VarToStr(dtTmp.Rows[0]["BatchId"]);
            // The batch of a loaded sheet cannot be changed; ShowSelectOne also returns early for
            // sheets that are not new.
            this.btn_Batch.Enabled = false;

            SheetAgent.BranchId = BaseUtil.VarToStr(dtTmp.Rows[0]["BranchId"]);
            // Only the text "1" counts as approved; any other value, including an empty one,
            // leaves the sheet editable.
            SheetAgent.ApproveFlag = BaseUtil.VarToStr(dtTmp.Rows[0]["ApproveFlag"]) == "1";
            // Editing controls are enabled only while the sheet is unapproved; an approved sheet
            // opens read-only.
            var bl = SheetAgent.ApproveFlag == false;
            leftItemList1.ReSetItemList(bl);
            this.IsSaveAndApprove(bl);
            this.InputItemTxt.Visible = bl;
            this.lb_f5.Visible = bl;
            this.itemBox1.Enabled = bl;
            this.Focus();
            //绑定历史单据
            SheetAgent.ShowHistorySheet(dtTmp);
        }

        /// <summary>
        /// Prints the lines returned by SheetAgent.GetPrintSheet under the entry-sheet title,
        /// separately from the approval slip printed after approval.
        /// </summary>
        protected override void Print()
        {
            //取得明细列表
            List<SheetDetail> list = SheetAgent.GetPrintSheet();
            // Nothing is sent to the printer when the sheet has no lines.
            if (list.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            PosPrint ps = new PosPrint();
            ps.WriteCommonSheet("盘点录入单", SheetAgent.SheetId, "", "", list);
            PosPrint print = FactoryPrint.GetPrintObj("");
            print.ExecPrint(true, false);
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入盘点录入单Save");
                StockTaking stockTaking = new StockTaking();
                SheetClient client = new SheetClient();
                string shtId = SheetAgent.SheetId;
                // An existing sheet keeps its id; only a sheet without one gets a new number from
                // the server.
                if (BaseUtil.IsEmpty(shtId))
                    shtId = client.GetSheetNo("PD", User.oper.BranchId);
                stockTaking.Id = shtId;
                stockTaking.BatchId = this.txt_Batch.Text;
                stockTaking.Type = "PD";
                stockTaking.BranchId = User.posBranchId;
                stockTaking.ReptFlag = "0";
                stockTaking.OperId = User.oper.Id;
                stockTaking.OperBranchId = User.oper.BranchId;
                stockTaking.Memo = "[" + User.posBranchName + "]门店POS生成盘点录入单";
                stockTaking.RepeatTacking = "0";
                stockTaking.ApproveFlag = "1";
                stockTaking.ApproveOper = User.oper.Id;
                stockTaking.PreTackingId = "";
                stockTaking.StageId = "";


                List<SheetDetail> ItemAndItemQtyList = new List<SheetDetail>();
                foreach (SheetDetailItem sheetDetailItem in SheetAgent.ItemListAll)
                {
                    SheetDetail itemAndItemQty = new SheetDetail();

                    itemAndItemQty.FlowId = sheetDetailItem.FlowId;
                    itemAndItemQty.ItemId = sheetDetailItem.ItemId;
                    itemAndItemQty.ItemName = sheetDetailItem.ItemName;
                    itemAndItemQty.ItemQty = BaseUtil.VarToFloat(sheetDetailItem.InputNum);
                    itemAndItemQty.Barcode = sheetDetailItem.ItemBarcode;
                    itemAndItemQty.UnitFactor = BaseUtil.VarToFloat(sheetDetailItem.UnitFactor);
                    itemAndItemQty.UnitId = sheetDetailItem.UnitId;
                    itemAndItemQty.RetailPrice = sheetDetailItem.RetailPrice;

                    ItemAndItemQtyList.Add(itemAndItemQty);
                }

                bool MarkFlag = false;
                // False selects plain save, without approval.
                WaitingForm WaitingForm = new WaitingForm(stockTaking, ItemAndItemQtyList, false);
                if (WaitingForm.ShowDialog() == DialogResult.OK)
                {
                    MarkFlag = WaitingForm.msgInfo.result;
                }
                if (MarkFlag)
                {
                    Share.Log("保存成功,盘点录入单Save_" + shtId);
                    MessageHelper.ShowInfo("保存成功");
                    // Clears the batch box and the draft file so the next sheet starts from an
                    // empty header.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,盘点录入单Save_" + shtId);
                    MessageHelper.ShowInfo(WaitingForm.msgInfo.msg);
                }
                return MarkFlag;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("盘点录入单保存异常", "Save", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Only the batch text is reset here; item lines are not touched by this method.
        /// </summary>
        public void ClearHeader()
        {
            this.txt_Batch.Text = "";
        }


        /// <summary>
        /// 称重
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped for the whole read and restarted at the end, so a slow scale
            // read cannot let ticks pile up and re-enter this handler.
            WeightTimer.Stop();
            string weight = "0.000";
            string tareWeight = "0.000";
            try
            {
                // Any missing key in the returned dictionary throws here and is caught below,
                // leaving the display unchanged for this tick.
                weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);//根据称类型获取返回信息
                // Each flag arrives as a string and is converted with VarToBool before it sets a
                // light colour.
                var isStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                var isZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                var isSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                var isOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);//是否超重
                var isBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);//是否低于称重

                // The raw string, including any unit suffix, is what goes to SheetAgent._weight;
                // only the label gets the parsed number.
                weight = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A bare "0" reading is widened to "0.000" so the shared weight keeps three
                // decimals; other strings pass through unchanged.
                weight = weight == "0" ? "0.000" : weight;
                tareWeight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                tareWeight = tareWeight == "0" ? "0.000" : tareWeight;

                // The stability flag and raw weight string are handed to SheetAgent on every tick,
                // so the latest reading is available to item entry between ticks.
                SheetAgent._IsStable = isStable;
                SheetAgent._weight = weight;

                // The scale may append " kg", which is stripped before parsing; the label always
                // shows three decimals, e.g. "1.5 kg" becomes "1.500".
                this.lblNumScaleWeight.Text = BaseUtil.VarToFloat(weight.Replace(" kg", "")).ToString("f3");
                // A light is green when its flag is true and red otherwise, matching the red
                // default set in the designer.
                this.plStable.BackColor = isStable == true ? Color.LawnGreen : Color.Red;
                this.plZero.BackColor = isZero == true ? Color.LawnGreen : Color.Red;
                this.plSuttle.BackColor = isSuttle == true ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();
                weight = "0.000";
                tareWeight = "0.000";
            }
            // Reached on success and after a logged exception alike, so one failed read does not
            // end weight polling.
            WeightTimer.Start();
        }

        /// <summary>
        /// Stopping and disposing the timer on close keeps ticks from touching controls of a closed
        /// form. Errors here are swallowed so that closing still completes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // WeightTimer is null when no scale is configured or setup failed, so it is only
                // stopped and disposed when it exists.
                if (WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }
            }
            catch
            {
            }
            // Runs whether or not the timer cleanup succeeded.
            base.OnClosed(e);
        }

        #region 自动生成代码
        /// <summary>
        /// Disposes the designer container when present; the base class disposes the child controls
        /// and the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private TableLayoutPanel tableLayoutPanelHeader;
        private Label lb_Batch;
        private Panel panel_Batch;
        /// <summary>
        /// Read-only: it is filled by the batch dialog, a draft or a loaded sheet, and is never
        /// typed into.
        /// </summary>
        private TextBox txt_Batch;
        private Panel panel3;
        /// <summary>
        /// Custom button control labelled "F3"; its Click runs the batch selection above.
        /// </summary>
        private UserControls.enterCon btn_Batch;
        private Panel panel9;
        private TableLayoutPanel tableLayoutPanelweight;
        private Panel panel_WeightNum;
        /// <summary>
        /// Rewritten on every weight tick with a three-decimal value.
        /// </summary>
        private Label lblNumScaleWeight;
        private Label label5;
        private TableLayoutPanel tableLayoutPanelLightType;
        private Label label4;
        private Label label12;
        private Label label3;
        /// <summary>
        /// The lights for zero, net weight and stability are coloured by WeightTimer_Tick from the
        /// scale flags.
        /// </summary>
        private Panel plZero;
        private Panel plSuttle;
        private Panel plStable;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.lb_Batch = new System.Windows.Forms.Label();
            this.panel_Batch = new System.Windows.Forms.Panel();
            this.txt_Batch = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_Batch = new BravoVo.UserControls.enterCon();
            this.panel9 = new System.Windows.Forms.Panel();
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
            this.panel2.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panel_Batch.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanelHeader);
            // 
            // tableLayoutPanelHeader
            // 
            this.tableLayoutPanelHeader.ColumnCount = 5;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Controls.Add(this.lb_Batch, 0, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.panel_Batch, 1, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.panel3, 2, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.panel9, 4, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(800, 79);
            this.tableLayoutPanelHeader.TabIndex = 143;
            // 
            // lb_Batch
            // 
            this.lb_Batch.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lb_Batch.AutoSize = true;
            this.lb_Batch.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Batch.Location = new System.Drawing.Point(7, 30);
            this.lb_Batch.Margin = new System.Windows.Forms.Padding(0);
            this.lb_Batch.Name = "lb_Batch";
            this.lb_Batch.Size = new System.Drawing.Size(61, 19);
            this.lb_Batch.TabIndex = 3;
            this.lb_Batch.Text = "盘点批次";
            // 
            // panel_Batch
            // 
            this.panel_Batch.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel_Batch.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel_Batch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_Batch.Controls.Add(this.txt_Batch);
            this.panel_Batch.Location = new System.Drawing.Point(80, 25);
            this.panel_Batch.Margin = new System.Windows.Forms.Padding(2, 0, 0, 2);
            this.panel_Batch.Name = "panel_Batch";
            this.panel_Batch.Size = new System.Drawing.Size(192, 27);
            this.panel_Batch.TabIndex = 141;
            // 
            // txt_Batch
            // 
            this.txt_Batch.BackColor = System.Drawing.Color.White;
            this.txt_Batch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_Batch.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_Batch.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_Batch.Location = new System.Drawing.Point(4, 3);
            this.txt_Batch.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.txt_Batch.Name = "txt_Batch";
            this.txt_Batch.ReadOnly = true;
            this.txt_Batch.Size = new System.Drawing.Size(184, 22);
            this.txt_Batch.TabIndex = 138;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_Batch);
            this.panel3.Location = new System.Drawing.Point(278, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(94, 53);
            this.panel3.TabIndex = 143;
            // 
            // btn_Batch
            // 
            this.btn_Batch.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Batch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Batch.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Batch.IsActive = 0;
            this.btn_Batch.labColor = System.Drawing.Color.White;
            this.btn_Batch.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Batch.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Batch.labStrText = "选择(F3)";
            this.btn_Batch.Location = new System.Drawing.Point(0, 18);
            this.btn_Batch.Name = "btn_Batch";
            this.btn_Batch.Size = new System.Drawing.Size(94, 35);
            this.btn_Batch.TabIndex = 171;
            this.btn_Batch.Click += new System.EventHandler(this.btn_Batch_Click);
            // 
            // panel9
            // 
            this.panel9.AutoSize = true;
            this.panel9.Controls.Add(this.tableLayoutPanelweight);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(385, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(415, 79);
            this.panel9.TabIndex = 144;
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
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(415, 79);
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
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 79);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 26);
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
            this.label12.Size = new System.Drawing.Size(40, 26);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 52);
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
            this.plZero.Location = new System.Drawing.Point(3, 55);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 29);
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
            // Sheet_SockTakingInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_SockTakingInfo";
            this.Text = "SockTakingInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panel_Batch.ResumeLayout(false);
            this.panel_Batch.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Runs the quick stocktaking sheet (type "PQ") on the store POS, on top of SheetItemBasePage and
 * its SheetAgent, which holds the scanned items in ItemListAll. Info_Load sets up the agent and
 * item box, and starts a polling timer only when a weighing scale type is configured. Each timer
 * tick copies the scale reading and status flags into the labels, the lights and SheetAgent. Save
 * and SaveAndApprove map ItemListAll to SheetDetail rows and send them in one web-service request,
 * deleting the per-operator draft file when the call succeeds. SetPageData reloads an existing
 * sheet by SQL and makes it read-only once it is approved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CybeLix;
using JalnoVo;
using BravoVo.App_Code;
using System.Threading;
using ZenveVia;
using Quanerel.Core;
using PriroVex;
using PelroTor;
using VELTELIX.print;
namespace BravoVo.SheetInfo
{
    public partial class Sheet_BriefStocktakingInfo : SheetItemBasePage
    {
        protected override CreateParams CreateParams
        {
            get
            {
                // The style bits are OR-ed onto the base window's flags so they are kept. The
                // second bit is added only when the setting is exactly the string "true".
                CreateParams param = base.CreateParams;
                param.ExStyle = param.ExStyle | 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    param.ExStyle = param.ExStyle | 0x00080000;
                }
                return param;
            }
        }

        //称重
        public bool UseWeightScale = false;
        /// <summary>
        /// Created only in the scale branch of Info_Load, so it stays null when no scale is
        /// configured; OnClosed checks for that.
        /// </summary>
        public System.Windows.Forms.Timer WeightTimer;
        /// <summary>
        /// Filled by GetScaleReturnParams on every tick. The tick handler reads the keys IsStable,
        /// IsZero, IsSuttle, IsOverLoad, IsBelowLoad, Weight and TareWeight.
        /// </summary>
        public Dictionary<string, string> DictSacleParams;
        private string Retail_WeighScale_Type = "";
        /// <summary>
        /// Filled by UIControl in Info_Load. Its "Interval" entry sets the timer period, and a
        /// missing key throws inside the logged try block.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
        /// <summary>
        /// Built once at construction from the POS branch and operator ids, so each operator on
        /// each branch gets a separate draft file.
        /// </summary>
        public string DraftfileName = "\\briefStockTakingInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        public Sheet_BriefStocktakingInfo()
        {
            InitializeComponent();
        }

        protected override void Info_Load()
        {
            title = "快速盘点";
            Share.Log("进入快速盘点单Info_Load", true);
            SheetAgent.FuncId = "04010";
            SheetAgent.sheetType = "PQ";
            SheetAgent.isShowGrade = true;
            // The designer leaves the box unchecked, so setting it here raises CheckedChanged, and
            // merging starts switched on in SheetAgent.
            cb_ItemMergeFlag.Checked = true;
            this.itemBox1.IsShowGrade = true;
            itemBox1.LoadItemBox(true, false, false, "");
            //称重加载
            string scaleType = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // Either "0" or an empty value turns the scale off and hides both the status lights
            // and the weight readout.
            if (scaleType == "0" || string.IsNullOrEmpty(scaleType))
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
                    // A value of "1" only changes the unit shown in the label; the displayed
                    // number is not converted here.
                    if (BravoVo.App_Code.BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                    {
                        label5.Text = "重量(斤)";
                    }
                    else
                    {
                        label5.Text = "重量(kg)";
                    }
                    // If UIControl or the Interval lookup throws, the catch logs it and the timer
                    // is never started. The weight panel then stays visible at its designer value
                    // of 0.000.
                    CalculateWeightScale.weightCalculateFactory.UIControl(scaleType, controlParams);
                    WeightTimer = new System.Windows.Forms.Timer();
                    WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += new EventHandler(WeightTimer_Tick);

                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec(this.GetType().Name, "Info_Load", "", ex.Message, ex, "");
                }

            }


        }
        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(panel2, DraftfileName);
        }
        /// <summary>
        /// With no items there is nothing to write. While the user is still on the sheet they get a
        /// message. When leaving, the old draft file is deleted so a stale draft is not reloaded.
        /// </summary>
        protected override void SaveDraft()
        {
            if (SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                }
                else
                {
                    SheetAgent.ClearFile(DraftfileName);
                }
                return;
            }

            // The header list is empty; only the agent's item list goes into the draft.
            SheetAgent.SaveDraft(new List<SheetMasterTable>(), DraftfileName);
        }

        protected override bool Validation()
        {
            Share.Log("进入快速盘点单Validation", true);
            // An empty branch falls back to the POS branch before the agent's own checks run.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }
            // A true result from RemoveItemList stops validation before SheetAgent.Validation is
            // reached.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }
            if (!SheetAgent.Validation())
            {
                return false;
            }
            Share.Log("快速盘点单Validation_成功", true);
            return true;
        }

        /// <summary>
        /// Refuses items that have a ParentId (grade child items) and items whose BatchMGTFlag is
        /// "1". Returning false keeps the item off the sheet.
        /// </summary>
        protected override bool OnAddItemValidation(Item currentItem)
        {
            if (!string.IsNullOrEmpty(currentItem.ParentId))
            {
                MessageHelper.ShowInfo("等级子商品不能进行快速盘点");
                return false;
            }
            if (currentItem.BatchMGTFlag == "1")
            {
                MessageHelper.ShowInfo("批次管理商品不能进行快速盘点");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reuses the sheet number already on the agent and fetches a new "PQ" number from the
        /// server only when it is empty. The header marks the current operator as approver. Any
        /// exception is logged, shown to the user, and reported as false.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入快速盘点单SaveAndApprove", true);
                //组织wsClient
                SheetClient sheetClient = new SheetClient();
                //组织单号
                string sheetId = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = sheetClient.GetSheetNo("PQ", User.oper.BranchId);
                }
                //组织briefStockTaking主表

                BriefStockTaking BriefStockTaking = new CybeLix.BriefStockTaking
                {
                    Id = sheetId,
                    Type = "PQ",
                    BranchId = User.posBranchId,
                    OperId = User.oper.Id,
                    OperBranchId = User.oper.BranchId,
                    ApproveFlag = "1",
                    ApproveOper = User.oper.Id,
                    StageId = "",
                    Memo = "[" + User.posBranchName + "]门店POS生成快速盘点单"
                };

                List<SheetDetail> sheetDetailList = new List<SheetDetail>();

                // Each list entry becomes one detail row. FlowId, ItemId and price are copied, and
                // the typed InputNum text is converted to the quantity.
                foreach (SheetDetailItem obj in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail sheetDetail = new CybeLix.SheetDetail();
                    sheetDetail.FlowId = obj.FlowId;
                    sheetDetail.ItemId = obj.ItemId;
                    sheetDetail.ItemQty = BaseUtil.VarToFloat(obj.InputNum);
                    sheetDetail.RetailPrice = obj.RetailPrice;
                    sheetDetailList.Add(sheetDetail);
                }

                SaveAndApproveBriefStockTakingRequest request = new SaveAndApproveBriefStockTakingRequest();
                request.BriefStockTaking = BriefStockTaking;
                // true asks the service to save and approve in one call; Save sends the same
                // request with false.
                request.IsApprove = true;
                request.ItemAndItemQty = sheetDetailList;
                //调用webservice
                bool success = sheetClient.SaveAndApproveBriefStockTaking(request);
                if (success)
                {
                    Share.Log("保存审核成功,快速盘点单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    // ClearHeader has an empty body, so success only deletes the draft file here.
                    this.ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,快速盘点单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }

                return success;
            }
            catch (Exception err)
            {
                PriroVex.LogRecorder.AddExceptionRec("快速盘点单保存审核异常", "SaveAndApprove", "", err.Message, err, "");
                MessageHelper.ShowInfo(err.Message);
                return false;
            }
        }

        protected override void SetPageData()
        {
            // New sheets have nothing to load; only a sheet opened from history continues.
            if (SheetAgent.IsNewEntity) return;
            //有数据进入
            //查找细单，每个流水号只有一条数据，根据条形码允许重复添加
            string column = "b.FlowId,a.Id,a.Type,a.BranchId,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,c.Barcode ItemBarcode,c.Name ItemName,b.ActualQty ItemQuantity,\r\n                c.Size ItemSize,isnull(g.RetailPrice,c.RetailPrice) RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag ";
            // The price comes from the branch's ItemBranch row when one exists, otherwise from the
            // Item row (isnull).
            string from = " BriefStocktaking a inner join BriefStocktakingEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id\r\n                left join ItemBranch g on g.ItemId=b.itemId and g.BranchId=a.BranchId ";
            // Single quotes in the sheet id are doubled before it is placed in the SQL text, so
            // the id stays inside the quoted literal.
            string where = "and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";
            //组织wsClient
            SheetClient sheetClient = new SheetClient();

            //调用webservice
            DataTable itemDataTable = sheetClient.GetTableBySql(column, from, where);

            // A null or empty result means the sheet no longer exists. The id is cleared and the
            // form closes.
            if (itemDataTable == null || itemDataTable.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                Close();
                return;
            }
            SheetAgent.BranchId = BaseUtil.VarToStr(itemDataTable.Rows[0]["BranchId"]);
            SheetAgent.ApproveFlag = BaseUtil.VarToStr(itemDataTable.Rows[0]["ApproveFlag"]) == "1" ? true : false;
            // APass is the inverse of the approval flag. For example, ApproveFlag "1" gives APass
            // false, which hides the input box and F5 hint and disables the item box, so an
            // approved sheet is read-only.
            bool APass = !SheetAgent.ApproveFlag;
            leftItemList1.ReSetItemList(APass);
            IsSaveAndApprove(APass);
            InputItemTxt.Visible = APass;
            lb_f5.Visible = APass;
            itemBox1.Enabled = APass;
            SheetAgent.ShowHistorySheet(itemDataTable);
        }
        protected override void Print()
        {
            // An empty list stops printing with a message. Otherwise the sheet is written first,
            // and ExecPrint then prints that prepared content.
            List<CybeLix.SheetDetail> listPrint = SheetAgent.GetPrintSheet();
            if (listPrint.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            new PosPrint().WriteCommonSheet("快速盘点单", SheetAgent.SheetId, "", "", listPrint);
            FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        /// <summary>
        /// Same steps as SaveAndApprove, except IsApprove is false and the log and message texts
        /// differ.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入快速盘点单Save", true);
                //组织wsClient
                SheetClient sheetClient = new SheetClient();
                //组织单号
                string sheetId = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = sheetClient.GetSheetNo("PQ", User.oper.BranchId);
                }
                //组织briefStockTaking主表

                BriefStockTaking BriefStockTaking = new CybeLix.BriefStockTaking
                {
                    Id = sheetId,
                    Type = "PQ",
                    BranchId = User.posBranchId,
                    OperId = User.oper.Id,
                    OperBranchId = User.oper.BranchId,
                    ApproveFlag = "1",
                    ApproveOper = User.oper.Id,
                    StageId = "",
                    Memo = "[" + User.posBranchName + "]门店POS生成快速盘点单"
                };

                List<SheetDetail> sheetDetailList = new List<SheetDetail>();

                foreach (SheetDetailItem obj in SheetAgent.ItemListAll)
                {
                    CybeLix.SheetDetail sheetDetail = new CybeLix.SheetDetail();
                    sheetDetail.FlowId = obj.FlowId;
                    sheetDetail.ItemId = obj.ItemId;
                    sheetDetail.RetailPrice = obj.RetailPrice;
                    sheetDetail.ItemQty = BaseUtil.VarToFloat(obj.InputNum);
                    sheetDetailList.Add(sheetDetail);
                }

                SaveAndApproveBriefStockTakingRequest request = new SaveAndApproveBriefStockTakingRequest();
                request.BriefStockTaking = BriefStockTaking;
                request.IsApprove = false;
                request.ItemAndItemQty = sheetDetailList;
                //调用webservice
                bool success = sheetClient.SaveAndApproveBriefStockTaking(request);
                if (success)
                {
                    Share.Log("保存成功,快速盘点单SaveSave_" + sheetId, true);
                    MessageHelper.ShowInfo("保存成功");
                    this.ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,快速盘点单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存失败");
                }

                return success;
            }
            catch (Exception err)
            {
                PriroVex.LogRecorder.AddExceptionRec("快速盘点单保存异常", "SaveAndApprove", "", err.Message, err, "");
                MessageHelper.ShowInfo(err.Message);
                return false;
            }
        }



        /// <summary>
        /// Has no body; both save paths call it after a successful request, so no header field is
        /// reset.
        /// </summary>
        public void ClearHeader()
        {

        }


        /// <summary>
        /// Stops the timer during the read and restarts it at the end, on success and after an
        /// exception alike. Each wait therefore starts only after the previous read has finished.
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            WeightTimer.Stop();
            string weight = "0.000";
            string TareWeight = "0.000";
            try
            {
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);
                bool IsStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                bool IsZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                bool IsSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                bool IsOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                bool IsBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);
                weight = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A bare "0" from the scale is normalized to "0.000", and the same is done for the
                // tare.
                weight = weight == "0" ? "0.000" : weight;
                TareWeight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                TareWeight = TareWeight == "0" ? "0.000" : TareWeight;
                //改变全局变量 赋值用
                SheetAgent._IsStable = IsStable;
                SheetAgent._weight = weight;

                // Strips a " kg" suffix, parses the rest and shows three decimals. For example,
                // "1.5 kg" gives 1.5, shown as "1.500".
                lblNumScaleWeight.Text = BaseUtil.VarToFloat(weight.Replace(" kg", "")).ToString("f3");
                // Each light is LawnGreen while its flag is true and Red otherwise, matching the
                // red designer default.
                plStable.BackColor = IsStable ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
                plZero.BackColor = IsZero ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
                plSuttle.BackColor = IsSuttle ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
            }
            catch (Exception ex)
            {
                // A failed read, such as a missing key in DictSacleParams, is only logged. The
                // labels and lights keep their previous values until a later tick succeeds.
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex, "");
                WeightTimer.Stop();
                weight = "0.000";
                TareWeight = "0.000";
            }
            WeightTimer.Start();
        }

        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // Null when no scale was set up. Errors while stopping the timer are swallowed so
                // the base close always runs.
                if (WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }
            }
            catch { }
            base.OnClosed(e);
        }

        private void cb_ItemMergeFlag_Change(object sender, EventArgs e)
        {
            // Copies the checkbox state into SheetAgent.ItemMergeFlag, which decides whether
            // identical items are merged into one entry.
            if (cb_ItemMergeFlag.Checked == false)
            {
                SheetAgent.ItemMergeFlag = false;
            }
            else
            {
                SheetAgent.ItemMergeFlag = true;
            }
        }
    }
}

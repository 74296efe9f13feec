/*
 * Runs a POS form for a quick stock count of daily-clearance items, and saves the count either as
 * a draft or as a "CQ" sheet sent to the server through SheetClient. Info_Load sets up the shared
 * SheetAgent for this sheet type and decides whether a weighing scale is used. When a scale is
 * used, a timer polls it and pushes the weight and stable flag into SheetAgent. The item list
 * lives in SheetAgent.ItemListAll, which Save, SaveAndApprove, the draft methods and the zero-fill
 * checkbox all read or change. Existing sheets are loaded by SetPageData and become read-only once
 * approved.
 */
using CybeLix;
using DorraVik;
using VelleVel;
using Quanerel.Core;
using PriroVex;
using BravoVo.App_Code;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public class Sheet_ClearOutStocktakingInfo : SheetItemBasePage
    {
        #region 称重,分页信息
        public bool UseWeightScale; //当前是否为重量模式
        public Timer WeightTimer = null;
        public Dictionary<string, string> controlParams = new Dictionary<string, string>(); //称重控件初始化参数
        /// <summary>
        /// Built once when the form is created, from the POS branch and the operator, so each
        /// branch and operator pair keeps its own draft file for this sheet.
        /// </summary>
        public string DraftfileName = "\\ClearOutStockTakingInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        public Dictionary<string, string> DictSacleParams;
        #endregion
        /// <summary>
        /// Items that the zero-fill checkbox added and that were not already in the list.
        /// Unchecking the box removes exactly these items and then empties the list.
        /// </summary>
        public List<JalnoVo.Item> NeglectItem = new List<JalnoVo.Item>();
        /// <summary>
        /// Scale type from system settings; "0" or empty means no scale. It is also passed back to
        /// the scale factory on every timer tick.
        /// </summary>
        private string Retail_WeighScale_Type = "";

        /// <summary>
        /// Adds WS_EX_COMPOSITED to every window of this form. WS_EX_LAYERED is added only when the
        /// IsXpOr2003 setting is the exact string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000; //WS_EX_COMPOSITED
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000; //WS_EX_LAYERED
                }
                return cp;
            }
        }

        public Sheet_ClearOutStocktakingInfo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets the title, function id and sheet type "CQ" on SheetAgent, then loads the item box.
        /// The scale setup runs last because the no-scale branch returns early. In that case
        /// WeightTimer stays null, which OnClosed checks for.
        /// </summary>
        protected override void Info_Load()
        {
            title = "日清商品快速盘点";
            Share.Log("进入日清商品快速盘点单Info_Load", true);
            SheetAgent.FuncId = "02116";
            SheetAgent.sheetType = "CQ";
            SheetAgent.isShowGrade = true;
            this.itemBox1.IsShowGrade = true;
            this.itemBox1.LoadItemBox(true, false, false, "ClearOutStockTaking");

            #region 秤量

            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;

            // Without a scale, both the indicator lights and the weight readout are hidden, and
            // SheetAgent is told not to use a balance.
            if (Retail_WeighScale_Type == "0" || string.IsNullOrEmpty(Retail_WeighScale_Type))
            {
                SheetAgent.isUseBalance = false;
                this.tableLayoutPanelLightType.Visible = false;
                this.panel_WeightNum.Visible = false;
                return;
            }
            else
            {
                //启用称重
                SheetAgent.isUseBalance = true;
                try
                {
                    // When Pos_Scale_KGtoG is "1", only the unit label changes, to jin. The
                    // displayed number itself is not converted here.
                    if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                    {
                        label5.Text = "重量(斤)";
                    }
                    else
                    {
                        label5.Text = "重量(kg)";
                    }
                    
                    // UIControl fills controlParams, and the timer interval is read from its
                    // "Interval" entry. If that key is missing or the factory throws, the
                    // exception is only logged and the timer never gets a tick handler, so no
                    // weight is shown.
                    CalculateWeightScale.weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);
                    WeightTimer = new Timer();
                    WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += new EventHandler(WeightTimer_Tick);

                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("Sheet_ClearOutStocktakingInfo", "Info_Load", "", ex.Message, ex, "");
                }
            }
            #endregion

        }

        /// <summary>
        /// Restores the saved draft for this branch and operator into panel2 through SheetAgent.
        /// </summary>
        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(this.panel2, DraftfileName);
        }
        /// <summary>
        /// With no items, the user gets a message while the sheet stays open. While
        /// SheetAgent.isLeave is set, the draft file is deleted instead, so an empty sheet does not
        /// leave a stale draft behind. Otherwise an empty header list is passed with the file name.
        /// </summary>
        protected override void SaveDraft()
        {

            if (SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
                SheetAgent.ClearFile(DraftfileName);
                return;
            }
            List<SheetMasterTable> list = new List<SheetMasterTable>();

            SheetAgent.SaveDraft(list, DraftfileName);
        }
        /// <summary>
        /// A blank BranchId is filled from the POS branch before SheetAgent validates. The result
        /// of RemoveItemList is checked first: when it returns true, validation stops and reports
        /// failure.
        /// </summary>
        protected override bool Validation()
        {
            Share.Log("进入日清商品快速盘点单Validation", true);
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }
            if (!SheetAgent.Validation())
            {
                return false;
            }
            Share.Log("日清商品快速盘点单Validation_成功", true);
            return true;
        }

        /// <summary>
        /// Runs only for sheets that already exist. It reads the header and entry rows in one
        /// query, so every row carries the same header columns, and row 0 supplies BranchId and
        /// ApproveFlag.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity) return;
           // isnull(g.RetailPrice, c.RetailPrice) prefers the branch-specific price from
           // ItemBranch and falls back to the item master price when the branch has none.
           string fieldStr = "b.FlowId,a.Id,a.Type,a.BranchId,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,c.Barcode ItemBarcode,c.Name ItemName,b.ActualQty ItemQuantity,\r\n                c.Size ItemSize,isnull(g.RetailPrice,c.RetailPrice) RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag ";
            string tableStr = " BriefStocktaking a inner join BriefStocktakingEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id\r\n                left join ItemBranch g on g.ItemId=b.itemId and g.BranchId=a.BranchId ";
            string whereStr = "and a.Id='" + SheetAgent.SheetId + "'";
            SheetClient client = new SheetClient();
            DataTable sheetInfo = client.GetTableBySql(fieldStr, tableStr, whereStr);
            // No rows means the sheet no longer exists on the server. SheetId is cleared before
            // the form closes, so no later step keeps using that id.
            if (sheetInfo == null || sheetInfo.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }
            SheetAgent.BranchId = sheetInfo.Rows[0]["BranchId"].VarToStr();
            SheetAgent.ApproveFlag = sheetInfo.Rows[0]["ApproveFlag"].VarToStr() == "1";
            // An approved sheet (ApproveFlag "1") becomes read-only. The item list, save buttons,
            // input box, F5 hint and item box are all switched off together.
            bool editable = !SheetAgent.ApproveFlag;
            leftItemList1.ReSetItemList(editable);
            IsSaveAndApprove(editable);
            this.InputItemTxt.Visible = editable;
            this.lb_f5.Visible = editable;
            this.itemBox1.Enabled = editable;
            SheetAgent.ShowHistorySheet(sheetInfo);
        }
        /// <summary>
        /// Prints the lines SheetAgent returns for printing, with the current SheetId. When that
        /// list is empty, only a message is shown.
        /// </summary>
        protected override void Print()
        {
            List<SheetDetail> sheetList = SheetAgent.GetPrintSheet();
            if (sheetList.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            new VELTELIX.print.PosPrint().WriteCommonSheet("日清盘点单", SheetAgent.SheetId, "","",sheetList);
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
           
        }
        /// <summary>
        /// Builds the "CQ" header and one detail per entry in ItemListAll, then sends the request
        /// with IsApprove false. This is the only difference from SaveAndApprove apart from the
        /// memo and log text. A sheet number is fetched only when SheetId is empty, so saving an
        /// existing sheet keeps its id.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入日清盘点单Save", true);
                SheetClient client = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                if (sheetId.IsEmpty())
                {
                    sheetId = client.GetSheetNo("CQ", User.oper.BranchId);
                }
                BriefStockTaking sheet = new BriefStockTaking();
                sheet.Id = sheetId;
                sheet.Type = "CQ";
                sheet.BranchId = User.posBranchId;
                sheet.OperId = User.oper.Id;
                sheet.OperBranchId = User.oper.BranchId;
                sheet.ApproveFlag = "1";
                sheet.ApproveOper = User.oper.Id;
                sheet.StageId = "";
                sheet.Memo = "[" + User.posBranchName + "]门店POS生成日清盘点单";
                List<SheetDetail> list = new List<SheetDetail>();
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail detail = new SheetDetail();
                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    // InputNum holds the typed count as text and is converted to a float here.
                    // Items added by the zero-fill checkbox carry "0".
                    detail.ItemQty = item.InputNum.VarToFloat();
                    detail.RetailPrice = item.RetailPrice;
                    list.Add(detail);
                }
                SaveAndApproveBriefStockTakingRequest request = new SaveAndApproveBriefStockTakingRequest();
                request.BriefStockTaking = sheet;
                request.IsApprove = false;
                request.ItemAndItemQty = list;
                bool result = client.SaveAndApproveClearOutStockTaking(request);
                // On success the checkbox is cleared and the draft file deleted. Clearing the
                // checkbox fires its CheckedChanged handler, which removes the items it had added.
                if (result)
                {
                    Share.Log("保存成功,快速盘点单SaveSave_" + sheetId, true);
                    MessageHelper.ShowInfo("保存成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,快速盘点单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存失败");
                }
                return result;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("快速盘点单保存异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;

            }

        }

        /// <summary>
        /// Rejects items with BatchMGTFlag "1" before they are added, so batch-managed items never
        /// reach a sheet of this type.
        /// </summary>
        protected override bool OnAddItemValidation(JalnoVo.Item currentItem)
        {
            if (currentItem.BatchMGTFlag == "1")
            {
                MessageHelper.ShowInfo("批次管理商品不能进行日清盘点");
                return false;
            }
           
            return true;
        }

        /// <summary>
        /// Same steps as Save, but the request has IsApprove true. Success and failure get their
        /// own messages and log text.
        /// </summary>
        protected override bool  SaveAndApprove()
        {
            try
            {
                Share.Log("进入日清商品盘点单SaveAndApprove", true);
                SheetClient client = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                if (sheetId.IsEmpty())
                {
                    sheetId = client.GetSheetNo("CQ", User.oper.BranchId);
                }
                BriefStockTaking sheet = new BriefStockTaking();
                sheet.Id = sheetId;
                sheet.Type = "CQ";
                sheet.BranchId = User.posBranchId;
                sheet.OperId = User.oper.Id;
                sheet.OperBranchId = User.oper.BranchId;
                sheet.ApproveFlag = "1";
                sheet.ApproveOper = User.oper.Id;
                sheet.StageId = "";
                sheet.Memo = "[" + User.posBranchName + "]门店POS生成日清商品快速盘点单";
                List<SheetDetail> list = new List<SheetDetail>();
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail detail = new SheetDetail();
                    detail.FlowId = item.FlowId;
                    detail.ItemId = item.ItemId;
                    detail.ItemQty = item.InputNum.VarToFloat();
                    detail.RetailPrice = item.RetailPrice;
                    list.Add(detail);
                }
                SaveAndApproveBriefStockTakingRequest request = new SaveAndApproveBriefStockTakingRequest();
                request.BriefStockTaking = sheet;
                request.IsApprove = true;
                request.ItemAndItemQty = list;
                bool result = client.SaveAndApproveClearOutStockTaking(request);
                if (result)
                {
                    Share.Log("保存审核成功,快速盘点单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);

                }
                else
                {
                    Share.Log("保存审核失败,快速盘点单SaveAndApprove_" + sheetId, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return result;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("日清商品快速盘点单保存审核异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;

            }

        }

        /// <summary>
        /// Only the checkbox is reset. Because unchecking raises CheckedChanged, this also removes
        /// any items the zero-fill added.
        /// </summary>
        public void ClearHeader()
        {
            cb_ClearOutZeroFlag.Checked = false;
        }

        #region 称重称显示
        /// <summary>
        /// 定时器读取秤显示控制
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            WeightTimer.Stop();
            string weightVal = "0.000";
            string TareWeight = "0.000";
            try
            {
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);
                bool IsStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);//稳定灯是否亮
                bool IsZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);//零位灯是否亮
                bool IsSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);//净重灯是否亮
                //是否超载                    
                bool IsOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                //是否欠载
                bool IsBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);

                weightVal = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A raw "0" is widened to "0.000" so that SheetAgent receives the same
                // three-decimal form as other readings.
                weightVal = (weightVal == "0") ? "0.000" : weightVal;
                TareWeight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                TareWeight = (TareWeight == "0") ? "0.000" : TareWeight;
                // SheetAgent reads these two values when items are weighed. They are updated on
                // every successful tick, before the labels are painted.
                SheetAgent._IsStable = IsStable;
                SheetAgent._weight = weightVal;
                //控制灯的显示
                lblNumScaleWeight.Text = BaseUtil.VarToFloat(weightVal.Replace(" kg", "")).ToString("f3");
                plStable.BackColor = (IsStable) ? Color.LawnGreen : Color.Red;
                plZero.BackColor = (IsZero) ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = (IsSuttle) ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex, "");
                WeightTimer.Stop();
                weightVal = "0.000";
                TareWeight = "0.000";

            }
            WeightTimer.Start();
        }
        #endregion

        /// <summary>
        /// Checking the box adds every item from ClearOutList with a count of "0", so unlisted
        /// clearance items are counted as zero. Unchecking removes those items again and rebuilds
        /// the numbering and the visible rows.
        /// </summary>
        private void cb_ClearOutZeroFlag_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_ClearOutZeroFlag.Checked)
            {
                foreach (JalnoVo.Item item in new ItemBLL().ClearOutList())
                {
                    item.InputValue = "0";
                    // Only items not already in the list are remembered. Unchecking therefore
                    // leaves items the user had entered. Every clearance item is still passed to
                    // AddItem.
                    if (SheetAgent.ItemListAll.Where(x => x.ItemId == item.Id).ToList().Count == 0)//如果商品类表中没有
                    {
                        NeglectItem.Add(item);
                    }
                    leftItemList1.AddItem(item, false);
                }
            }
            else
            {                
                // Walks backwards so that RemoveAt does not shift the entries still to be checked.
                for (int i = SheetAgent.ItemListAll.Count - 1; i >= 0; i--)
                {
                    if (NeglectItem.FindAll(a => a.Id == SheetAgent.ItemListAll[i].ItemId).Count > 0)
                    {
                        SheetAgent.ItemListAll.RemoveAt(i);
                    }
                }
                // Renumbers from 1 in list order. For example, with A, B, C where B was
                // auto-added, A keeps 1 and C becomes 2.
                foreach (var item in SheetAgent.ItemListAll)
                {
                    item.SeqNum = SheetAgent.ItemListAll.IndexOf(item) + 1;
                }
                // Only the first pp.Count row controls are updated, by index into the full control
                // list. Each row looks up its own ItemId in ItemListAll.
                var itemList1 = leftItemList1.ItemListPanel.Controls.Cast<UserControls.SheetInfo.ItemDetailEntity>().ToList();
               
                var pp = itemList1.Where(x=>x.Visible==true).ToList();
                if (SheetAgent.ItemListAll.Count != 0)
                {
                    for (int i = 0; i < pp.Count; i++)
                    {
                        SheetDetailItem firstlast = null;
                        firstlast = SheetAgent.ItemListAll.Where(x => x.ItemId == itemList1[i].ItemId).FirstOrDefault();
                        // In the A, B, C example, row C finds its entry and takes SeqNum 2, while
                        // row B finds nothing and is blanked and hidden below.
                        if (firstlast != null)
                        {
                            itemList1[i].SeqNum = firstlast.SeqNum;
                            itemList1[i].ItemId = firstlast.ItemId;
                            itemList1[i].ItemBarcode = firstlast.ItemBarcode;
                            itemList1[i].ItemQuantity = firstlast.ItemQuantity;
                            itemList1[i].RetailPrice = firstlast.RetailPrice;
                            itemList1[i].ItemSize = firstlast.ItemSize;
                            itemList1[i].ValuationFlag = firstlast.ValuationFlag;
                            itemList1[i].IsFresh = firstlast.IsFresh;
                            itemList1[i].ItemName = firstlast.ItemName;
                            itemList1[i].InputValue = firstlast.InputNum;
                        }
                        else
                        {
                            itemList1[i].Visible = false;
                            itemList1[i].SeqNum = 0;
                            itemList1[i].ItemId = "0";
                            itemList1[i].ItemBarcode = "";
                            itemList1[i].RetailPrice = 0;
                            itemList1[i].ItemSize = "";
                            itemList1[i].ItemName = "";
                            itemList1[i].IsHighLight = false;
                        }
                    }
                    #region 去掉高亮的
                    // The highlight moves from any highlighted row to the last visible row.
                    if (itemList1.Where(x => x.IsHighLight).FirstOrDefault() != null)
                    {
                        itemList1.Where(x => x.IsHighLight).FirstOrDefault().IsHighLight = false;
                    }
                    if (itemList1.Where(x => x.Visible).LastOrDefault() != null)
                    {
                        itemList1.Where(x => x.Visible).LastOrDefault().IsHighLight = true;
                    }
                    #endregion
                }
                else
                {
                    for (int i = 0; i < pp.Count; i++)
                    {
                        itemList1[i].Visible = false;
                        itemList1[i].SeqNum = i;
                        itemList1[i].ItemId = "0";
                        itemList1[i].ItemBarcode = "";
                        itemList1[i].RetailPrice = 0;
                        itemList1[i].ItemName = "";
                        itemList1[i].IsHighLight = false;
                    }

                }
                // Flags the draft as changed, and clears NeglectItem so that a later check starts
                // from an empty set.
                SheetAgent.isUpdateDraft = true;
                NeglectItem.Clear();
            }
        }

        /// <summary>
        /// components is only disposed when it was created. The controls built in
        /// InitializeComponent are released through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is null when no scale is used, hence the check. Stopping it before
        /// base.OnClosed means no tick fires against a closed form.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // The openers show this sheet with ShowDialog and never dispose it, so the timer is
            // stopped on close.
            if (WeightTimer != null)
            {
                WeightTimer.Stop();
                WeightTimer.Dispose();
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Adds the checkbox and header table to panel2, which the base page provides. The weight
        /// area sits in the last, percent-width column of the header. In that area the three lights
        /// (stable, net weight, zero) go in column 1, and the unit label with the weight number
        /// goes in column 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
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
            this.cb_ClearOutZeroFlag = new System.Windows.Forms.CheckBox();
            this.panel2.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cb_ClearOutZeroFlag);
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
            this.tableLayoutPanelHeader.Controls.Add(this.panel9, 4, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(800, 59);
            this.tableLayoutPanelHeader.TabIndex = 143;
            // 
            // panel9
            // 
            this.panel9.AutoSize = true;
            this.panel9.Controls.Add(this.tableLayoutPanelweight);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(385, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(415, 59);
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
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(415, 59);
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
            this.lblNumScaleWeight.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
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
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 59);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 19);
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
            this.label12.Size = new System.Drawing.Size(40, 19);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 38);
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
            this.plZero.Location = new System.Drawing.Point(3, 41);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 22);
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
            // cb_ClearOutZeroFlag
            // 
            this.cb_ClearOutZeroFlag.AutoSize = true;
            this.cb_ClearOutZeroFlag.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_ClearOutZeroFlag.Location = new System.Drawing.Point(55, 25);
            this.cb_ClearOutZeroFlag.Name = "cb_ClearOutZeroFlag";
            this.cb_ClearOutZeroFlag.Size = new System.Drawing.Size(201, 18);
            this.cb_ClearOutZeroFlag.TabIndex = 1;
            this.cb_ClearOutZeroFlag.Text = "日清商品漏盘,库存自动清零";
            this.cb_ClearOutZeroFlag.UseVisualStyleBackColor = true;
            this.cb_ClearOutZeroFlag.CheckedChanged += new System.EventHandler(this.cb_ClearOutZeroFlag_CheckedChanged);
            // 
            // Sheet_ClearOutStocktakingInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_ClearOutStocktakingInfo";
            this.Text = "SockTakingInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Left null unless something creates it, which is why Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelweight;
        private System.Windows.Forms.Panel panel_WeightNum;
        private System.Windows.Forms.Label lblNumScaleWeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLightType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel plZero;
        private System.Windows.Forms.Panel plSuttle;
        private System.Windows.Forms.Panel plStable;
        private System.Windows.Forms.CheckBox cb_ClearOutZeroFlag;
    }
}

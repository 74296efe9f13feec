/*
 * Shows a polled weighing scale's live reading in a point-of-sale header, along with stable, zero
 * and net indicators, the highlighted item's amount and a discount total. ScaleWeightLoad picks
 * the mode from the Retail_WeighScale_Type setting. Polled types reveal the weight labels, read a
 * polling interval from the scale library and start WeightTimer; the other types dock an item-info
 * panel over the weight display instead. Each tick reads the scale's parameter dictionary, colours
 * the indicators, broadcasts a WeightScaleData message, updates the weight label and may raise
 * ShowAIItem or CloseShowAIItem. showInfo and Clear set the amount and discount labels, and
 * TimerClear ends polling.
 */
using CalculateWeightScale;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos.headers
{
    /// <summary>
    /// One control serves both modes: in item-info mode Itemele is docked to fill and brought to
    /// front, so it covers the weight panel built by InitializeComponent.
    /// </summary>
    public class HeaderBalance : UserControl
    {
        public Label ele;
        /// <summary>
        /// Raised directly on the UI thread from the tick, so subscribers run before the tick
        /// finishes and before the timer restarts.
        /// </summary>
        public event Action CloseShowAIItem;
        /// <summary>
        /// Invoked on a new background thread for each qualifying reading, so subscribers may run
        /// alongside later ticks and alongside earlier invocations that have not finished.
        /// </summary>
        public event Action ShowAIItem;

        /// <summary>
        /// True for any scale type that is neither in listWeightScaleType nor "0"; the setting is
        /// looked up on each get rather than cached in this control.
        /// </summary>
        public bool showType
        {
            get
            {
                string value = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                return !listWeightScaleType.Contains(value) && value != "0";
            }
        }

        /// <summary>
        /// Holds the last stable weight string in kg; because it starts at "0", the first stable
        /// reading more than 20 g above zero starts recognition.
        /// </summary>
        public string oldweight = "0";
        /// <summary>
        /// Types in this list are never polled and get the item-info panel; List.Contains compares
        /// the strings exactly, including case.
        /// </summary>
        public List<string> listWeightScaleType = new List<string>() { "AcsAB", "Acs1SAB", "AclasPS1XScale" };
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread and may touch labels directly; it
        /// is created disabled and first started by ScaleWeightLoad.
        /// </summary>
        public System.Windows.Forms.Timer WeightTimer;
        public HeaderBalance()
        {
            InitializeComponent();
            // The interval stays at the timer's default until ScaleWeightLoad sets it from the
            // scale library's settings.
            WeightTimer = new System.Windows.Forms.Timer();
            WeightTimer.Tick += WeightTimer_Tick;
        }


        /// <summary>
        /// 读电子称
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped for the whole tick and restarted at the end, so a slow
                // scale read cannot overlap with the next tick. Any exception that reaches the
                // outer catch leaves polling stopped.
                WeightTimer.Stop();
                // Reading ItemSum parses the amount label on every tick, so the countdown only
                // advances while the label shows a positive amount.
                if (ItemSum > 0)
                {
                    ClearSumTime++;
                }
                string strWeight = "0.000";
                string Tdweight = "0.000";
                // If the inner try fails partway, the flags keep any values already parsed and
                // otherwise stay false; they go into the broadcast message as they are.
                bool IsOverLoad = false;
                bool IsBelowLoad = false;
                bool IsStable = false;
                bool IsZero = false;
                bool IsSuttle = false;
                // ClearSumTime counts ticks since the highlighted amount was set; after more than
                // 20 ticks with a nonzero amount, the amount display is reset to 0.00.
                if (ClearSumTime > 20 && ItemSum > 0)
                {
                    ItemSum = 0;
                    ClearSumTime = 0;

                }
                string ScaleType = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                // Only scale types outside listWeightScaleType and other than "0" are polled here;
                // this is the same test as showType.
                if (!listWeightScaleType.Contains(ScaleType) && ScaleType != "0")
                {

                    try
                    {
                        // The library assigns DictSacleParams through the out argument; a missing
                        // key or a null dictionary lands in the inner catch below.
                        CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(ScaleType, out DictSacleParams);
                        IsStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                        IsZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                        IsSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                        IsOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                        IsBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);
                        strWeight = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                        // The scale may report a bare "0"; it is normalised to "0.000" so the
                        // string comparison with "0.000" below matches an empty pan.
                        strWeight = strWeight == "0" ? "0.000" : strWeight;
                        Tdweight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                        Tdweight = Tdweight == "0" ? "0.000" : Tdweight;
                        // Shares stability through YouYouSetting, in step with the indicator
                        // colours set just after.
                        YouYouSetting.IsStable = IsStable;
                        plStable.BackColor = IsStable ? Color.LawnGreen : Color.Red;
                        plZero.BackColor = IsZero ? Color.LawnGreen : Color.Red;
                        plSuttle.BackColor = IsSuttle ? Color.LawnGreen : Color.Red;
                        // A stable reading of exactly zero means the pan was emptied, so any shown
                        // recognition result is closed.
                        if (IsStable && CloseShowAIItem != null && strWeight == "0.000")
                        {
                            CloseShowAIItem();
                        }
                    }
                    catch
                    {
                        // Polling still resumes, because the Start at the end of the tick runs
                        // after this catch.
                        WeightTimer.Stop();
                        strWeight = "0.000";
                        Tdweight = "0.000";
                    }
                    WeightScaleData weightScaleData = new WeightScaleData
                    {
                        IsBelowLoad = IsBelowLoad,
                        IsSuttle = IsSuttle,
                        IsOverLoad = IsOverLoad,
                        IsStable = IsStable,
                        IsZero = IsZero,
                        Weight = (float)BaseUtil.VarToFloat(strWeight),
                        TareWeight = (float)BaseUtil.VarToFloat(Tdweight),
                    };
                    // Every polled reading is broadcast, including failed and overload ones,
                    // before the display is updated.
                    Quanerel.Core.Message.MessageCenterInstance.Instance().PushMessage("WeightScaleData", weightScaleData);

                    // Overload and underload show fixed bracket glyphs instead of a number, and
                    // they skip the recognition and oldweight steps entirely.
                    if (IsOverLoad)
                    {
                        lblNumScaleWeight.Text = "┏━┓";
                    }
                    else if (IsBelowLoad)
                    {
                        lblNumScaleWeight.Text = "┗━┛";
                    }
                    else
                    {
                        try
                        {
                            // NumScaleWeight later parses this text back, so whatever is written
                            // here is what callers read as the weight.
                            lblNumScaleWeight.Text = BaseUtil.VarToFloat(strWeight).ToString("0.000");

                            // Weights of -1 and -2 are shown as 0.000 and the item amount as 0.00.
                            if (BaseUtil.VarToDecimal(strWeight) == -1 || BaseUtil.VarToDecimal(strWeight) == -2)
                            {
                                lblNumScaleWeight.Text = "0.000";
                                labItemSum.Text = "0.00";
                            }
                            // Any zero or negative weight clears the learning flag and re-enables
                            // photographing for the next item.
                            if (BaseUtil.VarToDecimal(strWeight) <= 0)
                            {
                                YouYouSetting.IsAiStuding = false;
                                YouYouSetting.IsPhotoGraph = true;
                            }


                            // Starts recognition only when the reading is stable, positive and
                            // differs from the last stable weight by more than 20 g, compared in
                            // grams (kg × 1000). Example: old 0.500, new 0.515 gives a 15 g
                            // difference, so no new recognition; new 0.530 gives 30 g and starts
                            // it.
                            if (IsStable && Math.Abs(BaseUtil.VarToFloat(oldweight) * 1000 - BaseUtil.VarToFloat(strWeight) * 1000) > 20 && BaseUtil.VarToFloat(strWeight) > 0)
                            {
                                if (ShowAIItem != null)
                                {
                                    // ShowAIItem runs on a background thread so recognition does
                                    // not block the UI thread that runs this tick; handlers that
                                    // touch controls must marshal back themselves.
                                    Thread thread = new Thread(new ThreadStart(ShowAIItem));
                                    thread.IsBackground = true;
                                    thread.Start();
                                }
                                // Updated only when recognition starts, so YouYouSetting.Weight
                                // holds the weight that triggered the most recent recognition.
                                YouYouSetting.Weight = BaseUtil.VarToFloat(strWeight);
                            }

                            // oldweight moves only on stable readings, so unstable swings in
                            // between never reset the 20 g baseline.
                            if (IsStable)
                            {
                                oldweight = strWeight;
                            }

                        }
                        catch (Exception)
                        {
                            labItemSum.Text = "0.00";
                        }

                    }
                }
                // Also runs when the current setting is not a polled type, so ticks keep firing
                // and only the amount countdown does any work.
                WeightTimer.Start();

            }
            catch (Exception ex)
            {
                // Failures outside the inner tries, such as the settings lookup, parsing the
                // amount label or pushing the message, are logged here, and polling stays stopped
                // until something starts the timer again.
                Share.Log("获取称重量：" + ex.Message.ToString(), false);
                WeightTimer.Stop();
            }
        }

        /// <summary>
        /// Ticks counted while the amount is positive; the amount clears on the 21st tick, so with
        /// a 200 ms interval it stays visible for about 4.2 s.
        /// </summary>
        int ClearSumTime = 0;

        /// <summary>
        /// 显示商品信息
        /// </summary>
        /// <param name="entrys"></param>
        public void showInfo(List<ItemSellDetailEntry> entrys, double SumAmt = 0)
        {

            // When the item-info panel exists, only the highlighted entry is stored and ItemSum is
            // left unchanged. Otherwise ItemSum takes the first highlighted entry's amount, or 0
            // if none is highlighted.
            if (Itemele != null && entrys != null)
            {
                // The name and price labels are blanked on every call and are not refilled by this
                // method.
                Itemele.labitemName.Text = string.Empty;
                Itemele.labitemPrice.Text = string.Empty;
                if (entrys.Where(a => a.IsHighLight).ToList().Count() > 0)
                {
                    entry = entrys.Where(a => a.IsHighLight).ToList().First();
                }
            }
            else if (entrys != null)
            {
                if (entrys.Where(a => a.IsHighLight).ToList().Count() > 0)
                {

                    // When several entries are highlighted, only the first in list order sets the
                    // amount.
                    ItemSum = entrys.Where(a => a.IsHighLight).ToList().First().ItemPriceSum;
                    // Restarts the 20-tick countdown that clears the amount.
                    ClearSumTime = 0;
                }
                else
                {
                    ItemSum = 0;

                }
            }
            // Runs even when entrys is null, so every call overwrites the discount total with
            // SumAmt.
            SumPromotionPrice = SumAmt;
        }

        /// <summary>
        /// 显示总金额
        /// </summary>
        public double ItemSum
        {
            get
            {
                return Convert.ToDouble(labItemSum.Text);
            }
            set
            {
                // Rounds for display, so 3.456 is shown and later read back as 3.46.
                labItemSum.Text = value.ToString("0.00");
            }
        }

        /// <summary>
        /// 显示优惠金额
        /// </summary>
        private double sumPromotionPrice;
        public double SumPromotionPrice
        {
            get
            {
                return sumPromotionPrice;
            }
            set
            {
                // Rounds to two decimals through the string "f2", so the stored value matches the
                // label; for example, 12.345 becomes 12.35 under the usual rounding.
                var p = BaseUtil.VarToFloat(value.ToString("f2"));
                sumPromotionPrice = p;
                labSumPromotionPrice.Text = p.ToString("f2");
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear(Retail posRetail = null)
        {
            // Setting the amount to zero also halts the tick countdown, which only counts while
            // the amount is positive.
            labItemSum.Text = "0.00";
            SumPromotionPrice = 0;
            if (posRetail != null && posRetail.RetailPayList != null)
            {
                // The discount total is the sum of pay rows with SellWay "D" and PayWay "A"; the
                // zero set just before remains when posRetail or its list is null.
                SumPromotionPrice = posRetail.RetailPayList.Where(a => a.SellWay == "D" && a.PayWay == "A").Sum(a => a.PayAmt);
            }
            // In item-info mode the name and price labels are blanked as well.
            if (Itemele != null)
            {
                Itemele.labitemName.Text = string.Empty;
                Itemele.labitemPrice.Text = string.Empty;

            }
        }

        /// <summary>
        /// 判断是否稳定
        /// </summary>
        /// <returns></returns>
        public bool IsStable
        {
            get
            {
                // Stability is read back from the indicator colour set during polling, so it stays
                // false until the first successful stable reading.
                return plStable.BackColor == Color.LawnGreen;
            }
        }

        /// <summary>
        /// 加载电子称数据
        /// </summary>
        public void ScaleWeightLoad()
        {

            // IsEnabledTouch is computed but not used in this method.
            bool IsEnabledTouch = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            // Runs for every scale type, including the types that get the item-info panel.
            CalculateWeightScale.weightCalculateFactory.DefaultUIControl(new Dictionary<string, string> { });
            if (showType)
            {
                try
                {
                    // The designer leaves these labels and the indicator panel hidden, and they
                    // are only shown here.
                    labWeight.Visible = true;
                    labitemeSum.Visible = true;
                    lblNumScaleWeight.Visible = true;
                    labItemSum.Visible = true;
                    panel7.Visible = true;
                    ShowScaleWeight();

                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    CalculateWeightScale.weightCalculateFactory.UIControl("", dic);  //获取自定义的一些信息 轮询时间
                    // The polling interval comes from the scale library's UI settings; a missing
                    // "Interval" key throws, and the empty catch leaves the timer stopped.
                    WeightTimer.Interval = BaseUtil.VarToInt(dic["Interval"]);
                    // The first command goes to the scale before the timer starts, and the first
                    // tick comes one interval later.
                    CalculateWeightScale.weightCalculateFactory.SendFirstCommandToScale("");
                    WeightTimer.Start();
                }
                catch
                {
                }


            }
            else
            {
                // Scale types that are not polled get an item-info panel instead, and the weight
                // labels stay hidden.
                Itemele = new headerItemInfo();
                Itemele.labitemName.Text = string.Empty;
                Itemele.labitemPrice.Text = string.Empty;
                Itemele.Dock = DockStyle.Fill;
                // Added after panel6 and brought to front, so, docked to fill, it covers the
                // weight display.
                this.Controls.Add(Itemele);
                Itemele.BringToFront();


            }
        }
        /// <summary>
        /// 数字秤重量
        /// </summary>
        public double NumScaleWeight
        {
            // Mirrors the display rather than the raw reading: -1 and -2 read back as 0, and the
            // overload and underload glyphs are not numeric text.
            get { return BaseUtil.VarToFloat(lblNumScaleWeight.Text); }
        }



        /// <summary>
        /// 结束销毁 弹秤数据
        /// </summary>
        public void TimerClear()
        {
            try
            {
                // Disposing the timer ends polling for good; ScaleWeightLoad cannot restart it
                // after this call.
                if (WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// 显示电子种重量
        /// </summary>
        public void ShowScaleWeight()
        {
            string strUnitExplain = "";
            // A setting of "1" labels the unit as 斤; otherwise the label shows kg.
            strUnitExplain = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1" ? "(斤)" : "(kg)";
            // The 连称重量 caption needs both SuccessionWeight.WeighScale_Type and
            // BufferList.isPosWeights to be true; otherwise the caption reads 重量.
            labWeight.Text = ((BravoVo.RetailPos.SuccessionWeight.WeighScale_Type && BufferList.isPosWeights) ? "连称重量" : "重量") + strUnitExplain;
        }

        /// <summary>
        /// The tick replaces this through the out argument, so outside readers see the raw
        /// parameters from the latest read.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> DictSacleParams;
        /// <summary>
        /// Null unless ScaleWeightLoad took the item-info branch; showInfo and Clear test it to
        /// choose their behaviour.
        /// </summary>
        private headerItemInfo Itemele;
        /// <summary>
        /// Set by showInfo to the first highlighted entry, in item-info mode only.
        /// </summary>
        private ItemSellDetailEntry entry;


        /// <summary>
        /// 标签颜色
        /// </summary>
        public Color LabColor
        {
            get
            {
                // Reads from label6 alone; the setter gives all five caption labels the same
                // colour, so any of them would give the same result.
                return label6.ForeColor;
            }
            set
            {
                this.labWeight.ForeColor = this.labitemeSum.ForeColor = this.label8.ForeColor = this.label7.ForeColor = this.label6.ForeColor = value;
            }
        }

        /// <summary>
        /// 标签颜色
        /// </summary>
        public Color LabWeightColr
        {
            get
            {
                return lblNumScaleWeight.ForeColor;
            }
            set
            {
                this.lblNumScaleWeight.ForeColor = value;
            }
        }


        /// <summary>
        /// 标签颜色
        /// </summary>
        public Color LabItemAmtColor
        {
            get
            {
                return labItemSum.ForeColor;
            }
            set
            {
                this.labItemSum.ForeColor = value;
            }
        }

        private System.ComponentModel.IContainer components;
        private Panel panel6;
        private TableLayoutPanel tableLayoutPanel3;
        public Label labWeight;
        private Label labitemeSum;
        public Label lblNumScaleWeight;
        private Label labItemSum;
        private Panel panel7;
        private Label label8;
        private Panel plZero;
        private Label label7;
        private Panel plSuttle;
        private Label label6;
        private Panel plStable;
        private Label labSumPromotionPrice;

        /// <summary>
        /// Only the designer components are disposed here; WeightTimer is not in components, so
        /// TimerClear is what stops and releases it.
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
        /// Lays out the 68 px indicator panel on the left and a two-column table of captions over
        /// values on the right; the table's third row is 0 px high, and the discount label in it
        /// starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel6 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.labWeight = new System.Windows.Forms.Label();
            this.labitemeSum = new System.Windows.Forms.Label();
            this.lblNumScaleWeight = new System.Windows.Forms.Label();
            this.labItemSum = new System.Windows.Forms.Label();
            this.labSumPromotionPrice = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.plZero = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.plSuttle = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.plStable = new System.Windows.Forms.Panel();
            this.panel6.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.tableLayoutPanel3);
            this.panel6.Controls.Add(this.panel7);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(215, 56);
            this.panel6.TabIndex = 5;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.labWeight, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.labitemeSum, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblNumScaleWeight, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.labItemSum, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.labSumPromotionPrice, 0, 2);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(68, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(147, 54);
            this.tableLayoutPanel3.TabIndex = 7;
            // 
            // labWeight
            // 
            this.labWeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labWeight.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labWeight.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labWeight.Location = new System.Drawing.Point(0, 0);
            this.labWeight.Margin = new System.Windows.Forms.Padding(0);
            this.labWeight.Name = "labWeight";
            this.labWeight.Size = new System.Drawing.Size(80, 20);
            this.labWeight.TabIndex = 0;
            this.labWeight.Text = "重量(kg)";
            this.labWeight.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.labWeight.Visible = false;
            // 
            // labitemeSum
            // 
            this.labitemeSum.AutoSize = true;
            this.labitemeSum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labitemeSum.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labitemeSum.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labitemeSum.Location = new System.Drawing.Point(80, 0);
            this.labitemeSum.Margin = new System.Windows.Forms.Padding(0);
            this.labitemeSum.Name = "labitemeSum";
            this.labitemeSum.Size = new System.Drawing.Size(67, 20);
            this.labitemeSum.TabIndex = 1;
            this.labitemeSum.Text = "金额(元)";
            this.labitemeSum.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.labitemeSum.Visible = false;
            // 
            // lblNumScaleWeight
            // 
            this.lblNumScaleWeight.AutoSize = true;
            this.lblNumScaleWeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNumScaleWeight.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblNumScaleWeight.ForeColor = System.Drawing.Color.FromArgb(96, 138, 182);
            this.lblNumScaleWeight.Location = new System.Drawing.Point(0, 20);
            this.lblNumScaleWeight.Margin = new System.Windows.Forms.Padding(0);
            this.lblNumScaleWeight.Name = "lblNumScaleWeight";
            this.lblNumScaleWeight.Size = new System.Drawing.Size(80, 34);
            this.lblNumScaleWeight.TabIndex = 2;
            this.lblNumScaleWeight.Text = "0.000";
            this.lblNumScaleWeight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNumScaleWeight.Visible = false;
            // 
            // labItemSum
            // 
            this.labItemSum.AutoSize = true;
            this.labItemSum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labItemSum.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.labItemSum.ForeColor = System.Drawing.Color.FromArgb(96, 138, 182);
            this.labItemSum.Location = new System.Drawing.Point(80, 20);
            this.labItemSum.Margin = new System.Windows.Forms.Padding(0);
            this.labItemSum.Name = "labItemSum";
            this.labItemSum.Size = new System.Drawing.Size(67, 34);
            this.labItemSum.TabIndex = 3;
            this.labItemSum.Text = "0.00";
            this.labItemSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labItemSum.Visible = false;
            // 
            // labSumPromotionPrice
            // 
            this.labSumPromotionPrice.AutoSize = true;
            this.labSumPromotionPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labSumPromotionPrice.Font = new System.Drawing.Font("宋体", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labSumPromotionPrice.ForeColor = System.Drawing.Color.Red;
            this.labSumPromotionPrice.Location = new System.Drawing.Point(0, 54);
            this.labSumPromotionPrice.Margin = new System.Windows.Forms.Padding(0);
            this.labSumPromotionPrice.Name = "labSumPromotionPrice";
            this.labSumPromotionPrice.Size = new System.Drawing.Size(80, 1);
            this.labSumPromotionPrice.TabIndex = 4;
            this.labSumPromotionPrice.Text = "0.00";
            this.labSumPromotionPrice.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labSumPromotionPrice.Visible = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label8);
            this.panel7.Controls.Add(this.plZero);
            this.panel7.Controls.Add(this.label7);
            this.panel7.Controls.Add(this.plSuttle);
            this.panel7.Controls.Add(this.label6);
            this.panel7.Controls.Add(this.plStable);
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(68, 54);
            this.panel7.TabIndex = 6;
            this.panel7.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label8.Location = new System.Drawing.Point(30, 37);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(32, 17);
            this.label8.TabIndex = 5;
            this.label8.Text = "零位";
            // 
            // plZero
            // 
            this.plZero.BackColor = System.Drawing.Color.Red;
            this.plZero.Location = new System.Drawing.Point(14, 38);
            this.plZero.Margin = new System.Windows.Forms.Padding(0);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(12, 12);
            this.plZero.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label7.Location = new System.Drawing.Point(30, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 17);
            this.label7.TabIndex = 3;
            this.label7.Text = "净重";
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.FromArgb(84, 130, 179);
            this.plSuttle.Location = new System.Drawing.Point(14, 22);
            this.plSuttle.Margin = new System.Windows.Forms.Padding(0);
            this.plSuttle.Name = "plSuttle";
            this.plSuttle.Size = new System.Drawing.Size(12, 12);
            this.plSuttle.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label6.Location = new System.Drawing.Point(31, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 17);
            this.label6.TabIndex = 1;
            this.label6.Text = "稳定";
            // 
            // plStable
            // 
            this.plStable.BackColor = System.Drawing.Color.FromArgb(84, 130, 179);
            this.plStable.Location = new System.Drawing.Point(14, 5);
            this.plStable.Margin = new System.Windows.Forms.Padding(0);
            this.plStable.Name = "plStable";
            this.plStable.Size = new System.Drawing.Size(12, 12);
            this.plStable.TabIndex = 0;
            // 
            // HeaderBalance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel6);
            this.Name = "HeaderBalance";
            this.Size = new System.Drawing.Size(215, 56);
            this.panel6.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

/*
 * A retail scale readout panel. On load it reads the configured scale type and, if a scale is
 * enabled, asks weightCalculateFactory for UI parameters and starts a polling timer. Each tick
 * fetches a fresh parameter dictionary from the factory for that scale type. It publishes
 * stability and weight to SheetAgent's static fields, then updates the number label and the lamps.
 * Load must run before any tick, since it sets the scale type and creates the timer. Dispose
 * unhooks and releases that timer.
 */
using CalculateWeightScale;
using Quanerel.Core;
using PriroVex;
using BravoVo.SheetInfo;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using BravoVo.App_Code;

namespace BravoVo.UserControls.SheetInfo
{
    /// <summary>
    /// Weight readout for the scale, with three lamps that show green when stable, net or zero is
    /// reported, and red otherwise.
    /// </summary>
    public class BalanceUI : UserControl
    {
        /// <summary>
        /// 称重定时器
        /// </summary>
        public Timer WeightTimer = null;
        /// <summary>
        /// Replaced through the out parameter on every tick, so it holds the most recent read; null
        /// until the first tick.
        /// </summary>
        public Dictionary<string, string> DictSacleParams = null;
        /// <summary>
        /// Filled by UIControl during Load; only the "Interval" entry is read here.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
        /// <summary>
        /// Set once in Load and passed to both factory calls on every tick.
        /// </summary>
        private string _weighScaleType = "";

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanelweight;
        private Panel panel_WeightNum;
        private Label lblNumScaleWeight;
        private Label label5;
        private TableLayoutPanel tableLayoutPanelLightType;
        private Label label4;
        private Label label12;
        private Label label3;
        private Panel plZero;
        private Panel plSuttle;
        private Panel plStable;

        public BalanceUI()
        {
            InitializeComponent();
        }

        private void BalanceUI_Load(object sender, EventArgs e)
        {
            try
            {
                _weighScaleType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                // A setting of "0" or empty means no scale. The panel hides outside the designer
                // and returns before any timer is made, so WeightTimer stays null.
                if (_weighScaleType == "0" || string.IsNullOrEmpty(_weighScaleType))
                {
                    //如果没有开启称重，则控件也设置为不显示
                    if (!DesignMode)
                    {
                        this.Visible = false;
                    }
                    // If GetSysSettingById throws, neither assignment runs and isUseBalance keeps
                    // its previous value.
                    SheetAgent.isUseBalance = false;
                    return;
                }
                SheetAgent.isUseBalance = true;
                //0：表示按照公斤计算。 1 按照斤计算 
                if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                {
                    // Only the caption changes here; the number shown is whatever the scale
                    // reports.
                    label5.Text = "重量(斤)";
                }
                else
                {
                    label5.Text = "重量(kg)";
                }
                weightCalculateFactory.UIControl(_weighScaleType, controlParams);
                WeightTimer = new Timer();
                // UIControl must put "Interval" into controlParams. If it is missing, the
                // exception is logged and the timer never ticks.
                WeightTimer.Interval = controlParams["Interval"].VarToInt();
                // The Windows Forms timer raises Tick through the UI message loop, and Load also
                // runs on that thread. The handler attached on the next line is therefore in place
                // before any tick can be handled.
                WeightTimer.Enabled = true;
                WeightTimer.Tick += WeightTimer_Tick;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("BalanceUI", "BalanceUI_Load", "", ex.Message, ex, "");
            }
        }
        void WeightTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the interval count from the end of each read, so slow reads
            // never run back to back.
            WeightTimer.Stop();
            // These defaults are what the catch block publishes when the read fails.
            string tempweight = "0.000";
            string tempweight1 = "0.000";
            try
            {
                weightCalculateFactory.GetScaleReturnParams(_weighScaleType, out DictSacleParams);
                // Any key missing from the returned dictionary throws here, skipping all UI
                // updates and falling into the catch.
                var isStable = DictSacleParams["IsStable"].VarToBool();
                var isZero = DictSacleParams["IsZero"].VarToBool();
                var isSuttle = DictSacleParams["IsSuttle"].VarToBool();
                var isOverLoad = DictSacleParams["IsOverLoad"].VarToBool();
                var isBelowLoad = DictSacleParams["IsBelowLoad"].VarToBool();
                tempweight = DictSacleParams["Weight"].Trim().VarToStr();
                // Only an exact "0" is widened, so SheetAgent sees "0.000"; values like "0.0" pass
                // through unchanged.
                tempweight = tempweight == "0" ? "0.000" : tempweight;
                tempweight1 = DictSacleParams["TareWeight"].Trim().VarToStr();
                tempweight1 = tempweight1 == "0" ? "0.000" : tempweight1;
                SheetAgent._IsStable = isStable;
                // Other code gets the raw string, which may carry a " kg" suffix. The label strips
                // it and shows three decimals, so "1.5 kg" becomes 1.500.
                SheetAgent._weight = tempweight;
                lblNumScaleWeight.Text = tempweight.Replace(" kg", "").VarToFloat().ToString("f3");
                //重量图标
                plStable.BackColor = isStable ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
                plZero.BackColor = isZero ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
                plSuttle.BackColor = isSuttle ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex, "");
                WeightTimer.Stop();
                tempweight = "0.000";
                tempweight1 = "0.000";
                // The label keeps its last value on failure, but SheetAgent is reset to unstable
                // with a zero weight.
                SheetAgent._IsStable = false;
                SheetAgent._weight = tempweight;
            }
            // Runs after a failed read too, so polling keeps going. On failure the label and lamps
            // keep their last values.
            if (!IsDisposed && WeightTimer != null)
            {
                WeightTimer.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is created with new Timer() rather than through components, so it is
            // released separately here. Tick is detached before disposal.
            if (disposing && WeightTimer != null)
            {
                WeightTimer.Stop();
                WeightTimer.Tick -= WeightTimer_Tick;
                WeightTimer.Dispose();
                WeightTimer = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Four columns: a 10px gap, a 60px lamp table, a 120px weight panel and a filler column.
        /// The lamp table stacks stable, net and zero rows, and each lamp starts red until the
        /// first successful tick.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelweight = new TableLayoutPanel();
            this.panel_WeightNum = new Panel();
            this.lblNumScaleWeight = new Label();
            this.label5 = new Label();
            this.tableLayoutPanelLightType = new TableLayoutPanel();
            this.label4 = new Label();
            this.label12 = new Label();
            this.label3 = new Label();
            this.plZero = new Panel();
            this.plSuttle = new Panel();
            this.plStable = new Panel();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelweight
            // 
            this.tableLayoutPanelweight.AutoScroll = true;
            this.tableLayoutPanelweight.ColumnCount = 4;
            this.tableLayoutPanelweight.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Controls.Add(this.panel_WeightNum, 2, 0);
            this.tableLayoutPanelweight.Controls.Add(this.tableLayoutPanelLightType, 1, 0);
            this.tableLayoutPanelweight.Dock = DockStyle.Fill;
            this.tableLayoutPanelweight.Location = new Point(0, 0);
            this.tableLayoutPanelweight.Margin = new Padding(0);
            this.tableLayoutPanelweight.Name = "tableLayoutPanelweight";
            this.tableLayoutPanelweight.RowCount = 1;
            this.tableLayoutPanelweight.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Size = new Size(200, 70);
            this.tableLayoutPanelweight.TabIndex = 144;
            // 
            // panel_WeightNum
            // 
            this.panel_WeightNum.AutoSize = true;
            this.panel_WeightNum.Controls.Add(this.lblNumScaleWeight);
            this.panel_WeightNum.Controls.Add(this.label5);
            this.panel_WeightNum.Location = new Point(70, 0);
            this.panel_WeightNum.Margin = new Padding(0);
            this.panel_WeightNum.Name = "panel_WeightNum";
            this.panel_WeightNum.Size = new Size(110, 57);
            this.panel_WeightNum.TabIndex = 141;
            // 
            // lblNumScaleWeight
            // 
            this.lblNumScaleWeight.AutoSize = true;
            this.lblNumScaleWeight.Font = new Font("宋体", 26.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblNumScaleWeight.ForeColor = Color.FromArgb(0, 192, 0);
            this.lblNumScaleWeight.Location = new Point(0, 22);
            this.lblNumScaleWeight.Margin = new Padding(0);
            this.lblNumScaleWeight.Name = "lblNumScaleWeight";
            this.lblNumScaleWeight.Size = new Size(110, 35);
            this.lblNumScaleWeight.TabIndex = 1;
            this.lblNumScaleWeight.Text = "0.000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new Point(24, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(71, 21);
            this.label5.TabIndex = 0;
            this.label5.Text = "重量(kg)";
            // 
            // tableLayoutPanelLightType
            // 
            this.tableLayoutPanelLightType.AutoScroll = true;
            this.tableLayoutPanelLightType.ColumnCount = 2;
            this.tableLayoutPanelLightType.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanelLightType.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelLightType.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.label12, 1, 0);
            this.tableLayoutPanelLightType.Controls.Add(this.label3, 1, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plZero, 0, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plSuttle, 0, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.plStable, 0, 0);
            this.tableLayoutPanelLightType.Dock = DockStyle.Fill;
            this.tableLayoutPanelLightType.Location = new Point(10, 0);
            this.tableLayoutPanelLightType.Margin = new Padding(0);
            this.tableLayoutPanelLightType.Name = "tableLayoutPanelLightType";
            this.tableLayoutPanelLightType.RowCount = 3;
            this.tableLayoutPanelLightType.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.Size = new Size(60, 70);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(20, 23);
            this.label4.Margin = new Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 19);
            this.label4.TabIndex = 143;
            this.label4.Text = "净重";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = DockStyle.Fill;
            this.label12.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label12.ForeColor = Color.Black;
            this.label12.Location = new Point(20, 0);
            this.label12.Margin = new Padding(0);
            this.label12.Name = "label12";
            this.label12.Size = new Size(40, 23);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(20, 46);
            this.label3.Margin = new Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 20);
            this.label3.TabIndex = 142;
            this.label3.Text = "零位";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // plZero
            // 
            this.plZero.BackColor = Color.Red;
            this.plZero.Location = new Point(3, 49);
            this.plZero.Name = "plZero";
            this.plZero.Size = new Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = Color.Red;
            this.plSuttle.Location = new Point(3, 26);
            this.plSuttle.Name = "plSuttle";
            this.plSuttle.Size = new Size(14, 13);
            this.plSuttle.TabIndex = 142;
            // 
            // plStable
            // 
            this.plStable.BackColor = Color.Red;
            this.plStable.Location = new Point(3, 3);
            this.plStable.Name = "plStable";
            this.plStable.Size = new Size(14, 13);
            this.plStable.TabIndex = 141;
            // 
            // BalanceUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelweight);
            this.Margin = new Padding(0);
            this.Name = "BalanceUI";
            this.Size = new Size(200, 70);
            this.Load += new EventHandler(this.BalanceUI_Load);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

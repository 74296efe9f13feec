/*
 * A button-like control that shows centred text over a thin bottom bar and can clip itself to
 * rounded corners. Presses on the table, the label or the bar all go to one handler. If the
 * control's Name is non-empty, that handler flashes the skin colour, restores the background and
 * raises Click. Setting empty text clears Name, so the control then ignores presses. CircleLabel
 * is a Label that only creates a component container.
 */
namespace BravoVo.UserControls.Btn
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using BravoVo.App_Code;

    public class Btn_Cls : UserControl
    {
        private TableLayoutPanel tlpMain;
        private Label label1;
        private Label lblBottom;
        private IContainer components = null;

        private bool _isRegion = true;
        public bool IsClickHeight = false;
        /// <summary>
        /// Setting this recolours both the text and the bottom bar, so set labBottomBackColor
        /// afterwards if the bar should differ.
        /// </summary>
        public Color labForeColor
        {
            get { return label1.ForeColor; }
            set
            {
                label1.ForeColor = value;
                lblBottom.BackColor = value;
            }
        }
        /// <summary>
        /// 下面的线的颜色
        /// </summary>
        public Color labBottomBackColor
        {
            get { return lblBottom.BackColor; }
            set
            {
                lblBottom.BackColor = value;
            }
        }
        public Font labFont
        {
            get { return label1.Font; }
            set { label1.Font = value; }
        }
        /// <summary>
        /// Non-empty text restores defaultColor as the background. Empty text makes the control and
        /// bar transparent and clears Name, which label1_MouseDown checks before reacting.
        /// </summary>
        public string labText
        {
            get { return label1.Text; }
            set
            {
                label1.Text = value;
                if (!string.IsNullOrEmpty(value))
                {
                    BackColor = defaultColor;
                }
                else
                {
                    BackColor = Color.Transparent;
                    lblBottom.BackColor = Color.Transparent;
                    this.Name = "";
                }
            }
        }
        public Color defaultColor { get; set; }
        public bool IsRegion
        {
            get { return _isRegion; }
            set { _isRegion = value; }

        }
        /// <summary>
        /// When IsRegion is true, clips the control to a region built by SetRound.GetRound from the
        /// current width, height and 10.
        /// </summary>
        private void labButton_Resize(object sender, EventArgs e)
        {
            if (this.IsRegion)
            {
                this.Region = new Region(SetRound.GetRound(this.Width, this.Height, 10));

            }
        }
        public Btn_Cls()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 文本显示位置
        /// </summary>
        public ContentAlignment LblTextAlign
        {
            get { return label1.TextAlign; }
            set { label1.TextAlign = value; }
        }

        /// <summary>
        /// The skin colour from _SysSetting is shown for _SysSetting.sleepTime on the calling
        /// thread before Click is raised. Only the control's BackColor is put back; lblBottom keeps
        /// the skin colour.
        /// </summary>
        private void label1_MouseDown(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.Name))
            {
                Color backColor = this.BackColor;
                this.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);//适配皮肤
                lblBottom.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);//适配皮肤
                Thread.Sleep(_SysSetting.sleepTime);
                this.BackColor = backColor;
                OnClick(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The two 50% columns centre the auto-sized middle column holding the label. Row one fills
        /// the height, and row two is a fixed 5-pixel strip for lblBottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpMain = new TableLayoutPanel();
            this.label1 = new Label();
            this.lblBottom = new Label();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.BackColor = Color.Transparent;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpMain.Controls.Add(this.label1, 1, 0);
            this.tlpMain.Controls.Add(this.lblBottom, 1, 1);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Location = new Point(0, 0);
            this.tlpMain.Margin = new Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tlpMain.Size = new Size(185, 115);
            this.tlpMain.TabIndex = 0;
            this.tlpMain.MouseDown += new MouseEventHandler(this.label1_MouseDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Fill;
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(66, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 110);
            this.label1.TabIndex = 0;
            this.label1.Text = "大类名称";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.MouseDown += new MouseEventHandler(this.label1_MouseDown);
            // 
            // lblBottom
            // 
            this.lblBottom.AutoSize = true;
            this.lblBottom.BackColor = Color.Transparent;
            this.lblBottom.Dock = DockStyle.Fill;
            this.lblBottom.Location = new Point(64, 112);
            this.lblBottom.Margin = new Padding(1, 2, 1, 1);
            this.lblBottom.Name = "lblBottom";
            this.lblBottom.Size = new Size(57, 2);
            this.lblBottom.TabIndex = 1;
            this.lblBottom.MouseDown += new MouseEventHandler(this.label1_MouseDown);
            // 
            // Btn_Cls
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "Btn_Cls";
            this.Size = new Size(185, 115);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
    public class CircleLabel : Label
    {
        private IContainer components = null;

        public CircleLabel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adding to the container ties this label's disposal to that container's.
        /// </summary>
        public CircleLabel(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

/*
 * A borderless, draggable dialog that shows an amount and a prompt, collects one typed or scanned
 * text entry, and hands it back through Returns. The two-argument constructor fills the labels
 * through InitOpen and hooks the closing and drag handlers. Enter in the text box or FunOk stores
 * the typed text, while the close button or FunCan stores an empty string. When built with that
 * constructor, closing by any other route turns a still-null Returns into an empty string.
 */
namespace talmenex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class Km_UnionPaywayInfo2 : Km_UnionBaseForm
    {
        /// <summary>
        /// Cursor offset inside the form, recorded on mouse down so that dragging keeps the pointer
        /// at the same spot on the form.
        /// </summary>
        private Point mPoint;
        private IContainer components;
        private Label lb_info;
        private TextBox txt_info;
        private Label txtpayway;
        private Label txtAmount;
        private Button button1;
        private PictureBox pictureBox1;
        private Km_LoadingForm.RoundPanel roundPanel1;
        private Km_LoadingForm.RoundPanel roundPanel2;
        private Label label1;
        private Label label3;
        private Label label4;
        private Label txtTip;

        public Km_UnionPaywayInfo2()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Type is shown as the amount after "¥ ". A tip of "A" or "B" selects a refund prompt; any
        /// other value, including the default empty string, selects the payment-code prompt.
        /// </summary>
        public Km_UnionPaywayInfo2(string Type, string tip="")
        {
            this.InitializeComponent();
            // Reading Handle creates the window handle if it does not exist yet, before it is
            // passed to SetForeform.
            base.SetForeform(base.Handle);
            this.InitOpen(Type, tip);
            base.FormClosing += new FormClosingEventHandler(this.Km_UnionPaywayInfo_FormClosing);
            this.MouseMove += new MouseEventHandler(this.Km_UnionPaywayInfo2_MouseMove);
            this.MouseDown += new MouseEventHandler(this.Km_UnionPaywayInfo2_MouseDown);
        }

        private void Km_UnionPaywayInfo2_MouseDown(object sender, MouseEventArgs e)
        {
            mPoint.X = e.X;
            mPoint.Y = e.Y;
        }

        private void Km_UnionPaywayInfo2_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = Control.MousePosition;
                // Example: pressed at (30, 40) inside the form with the cursor at screen (500,
                // 300), the form moves to (470, 260).
                point.Offset(-mPoint.X, -mPoint.Y);
                base.Location = point;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // InitializeComponent makes the form borderless, so a one-pixel gray frame is drawn
            // here. Width - 1 and Height - 1 keep the right and bottom lines on the last visible
            // pixel.
            Pen pen = new Pen(ColorTranslator.FromHtml("#C0C0C0"), 1f);
            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(base.Width - 1, 0));
            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, base.Height - 1));
            e.Graphics.DrawLine(pen, new Point(base.Width - 1, 0), new Point(base.Width - 1, base.Height - 1));
            e.Graphics.DrawLine(pen, new Point(0, base.Height - 1), new Point(base.Width - 1, base.Height - 1));
            base.OnPaint(e);
        }

        private void Km_UnionPaywayInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Returns == null)
            {
                this.Returns = "";
            }
        }

        private void InitOpen(string Type, string tip)
        {
            this.txtAmount.Text = "¥ " + Type;
            if (tip == "A")
            {
                this.lb_info.Text = "请扫描或输入平台订单号";
                this.txtpayway.Text = "退款金额";
            }
            else if (tip == "B")
            {
                this.lb_info.Text = "请扫描或输入支付订单号";
                this.txtpayway.Text = "退款金额";
            }
            else
            {
                this.lb_info.Text = "请扫描消费者付款码";
                this.txtpayway.Text = "支付金额";
            }
            // txtTip starts hidden and is shown only when the configured MobilePay value parses to
            // 99.
            if (int.Parse(Km_UnionCommon.km_payfun.UnionParm.MobilePay) == 99)
            {
                this.txtTip.Visible = true;
            }
                
        }

        public string Returns { get; set; }

        public override void FunOk()
        {
            // The text is stored before the base call, so Returns is already set while base.FunOk
            // runs.
            this.Returns = this.txt_info.Text;
            base.FunOk();
        }

        public override void FunCan()
        {
            this.Returns = "";
            base.FunCan();
        }

        private void txt_info_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.FunOk();
            }
        }

        private void Km_UnionPaywayInfo_Shown(object sender, EventArgs e)
        {
            // Passes a point 10 pixels right and 20 pixels below the form's screen location to
            // SetMouseClick.
            base.SetMouseClick(base.Location.X + 10, base.Location.Y + 20);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.FunCan();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Km_UnionPaywayInfo2));
            this.lb_info = new Label();
            this.txt_info = new TextBox();
            this.txtpayway = new Label();
            this.txtAmount = new Label();
            this.button1 = new Button();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label1 = new Label();
            this.roundPanel2 = new Km_LoadingForm.RoundPanel();
            this.pictureBox1 = new PictureBox();
            this.roundPanel1 = new Km_LoadingForm.RoundPanel();
            this.txtTip = new Label();
            this.roundPanel2.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.roundPanel1.SuspendLayout();
            base.SuspendLayout();
            this.lb_info.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.lb_info.Font = new Font("微软雅黑", 15.75f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_info.ForeColor = Color.FromArgb(0x55, 0x55, 0x55);
            this.lb_info.Location = new Point(0x29, 0xda);
            this.lb_info.Name = "lb_info";
            this.lb_info.Size = new Size(0x19d, 0x24);
            this.lb_info.TabIndex = 1;
            this.lb_info.Text = "请扫描消费者付款码";
            this.lb_info.TextAlign = ContentAlignment.MiddleCenter;
            this.txt_info.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.txt_info.BorderStyle = BorderStyle.None;
            this.txt_info.Font = new Font("微软雅黑", 24f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.txt_info.ForeColor = Color.FromArgb(0x1a, 0x92, 0xfd);
            this.txt_info.Location = new Point(0x15, 11);
            this.txt_info.Name = "txt_info";
            this.txt_info.Size = new Size(0x16a, 0x2b);
            this.txt_info.TabIndex = 0;
            this.txt_info.KeyDown += new KeyEventHandler(this.txt_info_KeyDown);
            this.txtpayway.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.txtpayway.Font = new Font("微软雅黑", 18f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.txtpayway.Location = new Point(0xc2, 0x3e);
            this.txtpayway.Name = "txtpayway";
            this.txtpayway.Size = new Size(0x70, 0x1f);
            this.txtpayway.TabIndex = 3;
            this.txtpayway.Text = "支付金额";
            this.txtpayway.TextAlign = ContentAlignment.MiddleCenter;
            this.txtAmount.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.txtAmount.Font = new Font("微软雅黑", 48f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.txtAmount.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.txtAmount.Location = new Point(6, 0x67);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new Size(0x1eb, 0x4b);
            this.txtAmount.TabIndex = 4;
            this.txtAmount.Text = "¥ 1000.01";
            this.txtAmount.TextAlign = ContentAlignment.MiddleCenter;
            this.button1.Anchor = (AnchorStyles.Bottom | (AnchorStyles.Left | AnchorStyles.Right));
            this.button1.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("微软雅黑", 16f);
            this.button1.Location = new Point(0x2b, 5);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x13f, 0x2c);
            this.button1.TabIndex = 5;
            this.button1.Text = "关闭(ESC)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label4.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.label4.AutoSize = true;
            this.label4.Font = new Font("微软雅黑", 12f);
            this.label4.ForeColor = SystemColors.ControlDarkDark;
            this.label4.Location = new Point(0x18e, 0x1a);
            this.label4.Name = "label4";
            this.label4.Size = new Size(90, 0x15);
            this.label4.TabIndex = 11;
            this.label4.Text = "版本2.6.1.5";
            this.label3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.label3.AutoSize = true;
            this.label3.Font = new Font("微软雅黑", 9f);
            this.label3.ForeColor = SystemColors.ControlDarkDark;
            this.label3.Location = new Point(348, 0x236);
            this.label3.Name = "label3";
            this.label3.Size = new Size(140, 0x11);
            this.label3.TabIndex = 10;
            this.label3.Text = "客服电话 400-000-0000";
            this.label1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = SystemColors.ControlDarkDark;
            this.label1.Location = new Point(0x13, 0x236);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x10d, 0x11);
            this.label1.TabIndex = 9;
            this.label1.Text = "Copyright©2019  示例软件公司";
            this.roundPanel2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.roundPanel2.Back = Color.FromArgb(220, 222, 224);
            this.roundPanel2.Controls.Add(this.button1);
            this.roundPanel2.Location = new Point(0x2e, 0x1e6);
            this.roundPanel2.MatrixRound = 8;
            this.roundPanel2.Name = "roundPanel2";
            this.roundPanel2.Size = new Size(0x199, 0x35);
            this.roundPanel2.TabIndex = 8;
            this.pictureBox1.BackgroundImage = (Image)manager.GetObject("pictureBox1.BackgroundImage");
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new Point(0x13, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(100, 50);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.roundPanel1.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.roundPanel1.Back = Color.FromArgb(0x35, 160, 0xfe);
            this.roundPanel1.Controls.Add(this.txt_info);
            this.roundPanel1.Location = new Point(0x2e, 0x111);
            this.roundPanel1.MatrixRound = 8;
            this.roundPanel1.Name = "roundPanel1";
            this.roundPanel1.Size = new Size(0x199, 0x41);
            this.roundPanel1.TabIndex = 7;
            this.txtTip.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.txtTip.Font = new Font("微软雅黑", 25f);
            this.txtTip.ForeColor = Color.Red;
            this.txtTip.Location = new Point(0x11, 0x188);
            this.txtTip.Name = "txtTip";
            this.txtTip.Size = new Size(0x1dc, 0x34);
            this.txtTip.TabIndex = 0x19;
            this.txtTip.Text = "试用版，请尽快授权！！！";
            this.txtTip.TextAlign = ContentAlignment.TopCenter;
            this.txtTip.Visible = false;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(500, 600);
            base.Controls.Add(this.txtTip);
            base.Controls.Add(this.roundPanel1);
            base.Controls.Add(this.txtAmount);
            base.Controls.Add(this.txtpayway);
            base.Controls.Add(this.lb_info);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.roundPanel2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label4);
            base.FormBorderStyle = FormBorderStyle.None;
            this.MaximumSize = new Size(600, 720);
            this.MinimumSize = new Size(500, 600);
            base.Name = "Km_UnionPaywayInfo2";
            this.Text = "示例";
            base.Shown += new EventHandler(this.Km_UnionPaywayInfo_Shown);
            this.roundPanel2.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.roundPanel1.ResumeLayout(false);
            this.roundPanel1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

/*
 * Shows the sale amount with a prompt, takes a scanned or typed code in txt_info and hands it back
 * through Returns. The Type constructor runs InitOpen, which picks the captions from the trade
 * type and Type. The OK and cancel paths (FunOk, FunCan) set Returns before calling the base form.
 * If UnionParm.AuthCode is already set, Load hides the form and makes it transparent, and Shown
 * copies the code in and submits at once. The form has no border, so OnPaint draws its outline and
 * the mouse handlers let it be dragged; on tall screens it grows to 600x720 and Resize moves the
 * controls to match.
 */
using talmenex.Helper;
using System;
using System.Drawing;
using System.Windows.Forms;
using static talmenex.Km_LoadingForm;

namespace talmenex
{
    /// <summary>
    /// 扫码账号信息
    /// </summary>
    public partial class Km_UnionPaywayInfo : Km_UnionBaseForm
    {
        /// <summary>
        /// Where the cursor sat inside the form when the mouse went down; MouseMove subtracts it so
        /// the form keeps that same grab point under the cursor.
        /// </summary>
        Point mPoint;
        KeyBoardHook kbh = new KeyBoardHook();
        /// <summary>
        /// 扫码账号信息
        /// </summary>
        public Km_UnionPaywayInfo()
        {
            InitializeComponent();
            this.Load += new System.EventHandler(this.Km_UnionPaywayInfo_Load);
            this.Resize += new System.EventHandler(Km_UnionPaywayInfo_Resize);
            this.FormClosing += Km_UnionPaywayInfo_FormClosing;
            this.MouseMove += Km_UnionPaywayInfo_MouseMove;
            this.MouseDown += Km_UnionPaywayInfo_MouseDown;
            this.FormClosed += Km_UnionPaywayInfo_FormClosed;

            txt_info.LostFocus += Txt_info_LostFocus;
            txt_info.Leave += Txt_info_Leave;

            // Resize is already hooked, so setting Height to 720 here raises the handler that
            // moves the controls into the larger layout.
            if (Screen.PrimaryScreen.Bounds.Height > 768)
            {
                Width = 600; Height = 720;
            }


        }

        private void Km_UnionPaywayInfo_Load(object sender, System.EventArgs e)
        {
            // With a preset code the form is hidden and fully transparent, and the Shown handler
            // then fills in and submits that code.
            if (!string.IsNullOrWhiteSpace(Km_UnionCommon.km_payfun.UnionParm.AuthCode))
            {
                this.Hide();
                Opacity = 0;
            }
        }


        private void Km_UnionPaywayInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            
        }

        /// <summary>
        /// This handler and the LostFocus one put focus back in txt_info whenever it leaves, so
        /// typed or scanned input lands there.
        /// </summary>
        private void Txt_info_Leave(object sender, EventArgs e)
        {
            txt_info.Focus();
        }

        private void Txt_info_LostFocus(object sender, EventArgs e)
        {
            txt_info.Focus();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before InitOpen
        /// writes their text.
        /// </summary>
        public Km_UnionPaywayInfo(string Type)
                : this()
        {
            InitOpen(Type);
        }

        private void Km_UnionPaywayInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Guarantees Returns is "" rather than null after any close that did not go through
            // FunOk or FunCan.
            if (this.Returns == null)
            {
                this.Returns = "";
            }
        }

        private void InitOpen(string Type)
        {
            // F2 gives two decimals, e.g. 1000.5 becomes "1000.50", shown as "¥ 1000.50".
            string yuan = Km_UnionCommon.km_payfun.UnionParm.SaleMoney.ToString("F2");
            txtAmount.Text = "¥ " + yuan;

            // Trade type "A" or "B" sets the caption and a default prompt; other values keep the
            // designer text.
            switch (Km_UnionCommon.km_payfun.PayStrParm.TradeType)
            {
                case "A":  //正向交易   
                    txtpayway.Text = "支付金额";
                    lb_info.Text = "请扫描消费者付款码";
                    break;
                case "B":  //逆向交易
                    txtpayway.Text = "退款金额";
                    lb_info.Text = "请扫描或输入支付订单号";
                    break;
            }

            // A matching Type overrides the prompt from the trade-type switch; an unmatched Type
            // keeps it. The "A" case here is separate from trade type "A".
            switch (Type)
            {
                case "L":
                    lb_info.Text = "请扫描或输入龙支付账号";
                    break;
                case "L1":
                    lb_info.Text = "请扫描或输入龙支付订单号";
                    break;
                case "W":
                    lb_info.Text = "请扫描消费者付款码";
                    break;
                case "W1":
                    lb_info.Text = "请扫描或输入支付订单号";
                    break;
                case "N1":
                    lb_info.Text = "请扫描或输入二维码订单号";
                    break;
                case "N2":
                    // Only N2 also shows the red warning to check the customer's date, time and
                    // amount.
                    label1.Visible = true;
                    lb_info.Text = "请扫描或输入二维码订单号";
                    break;
                case "Y":
                    lb_info.Text = "请扫描或输入银行卡订单号";
                    break;
                case "S":
                    lb_info.Text = "请扫描或输入银商订单号";
                    break;
                case "E":
                    lb_info.Text = "请扫描或输入信e付订单号";
                    break;
                case "P":
                    lb_info.Text = "请扫描或输入原交易平台流水号";
                    break;
                case "A":
                    lb_info.Text = "请扫描或输入平台订单号";
                    break;
                case "H":
                    lb_info.Text = "请扫描或输入原支付商户交易编号";
                    break;
                case "M":
                    lb_info.Text = "请扫描或输入系统订单号";
                    break;
                case "D":
                    lb_info.Text = "请扫描或输入原始订单号";
                    break;
                case "R":
                    lb_info.Text = "请扫描或输入原商户订单号";
                    break;
                case "FS":
                    lb_info.Text = "请输入6位交易凭证号";
                    break;
            }
            // int.Parse throws if MobilePay is null or not an integer string; the value 99 shows
            // the red trial-version tip.
            if (int.Parse(Km_UnionCommon.km_payfun.UnionParm.MobilePay) == 99)
            {
                txtTip.Visible = true;
            }
            txt_info.Focus();
        }

        public string Returns { get; set; }

        #region 方法
        /// <summary>
        /// Only non-blank text is classified by GetAuthCodeType; blank input is still logged and
        /// passed to the base OK handling.
        /// </summary>
        public override void FunOk()
        {
            Returns = txt_info.Text;
            Km_Log.WriteLog("扫描信息:" + Returns);
            if (!string.IsNullOrWhiteSpace(Returns))
            {
                Km_UnionCommon.km_payfun.UnionParm.CodeType = CommonHelper.GetAuthCodeType(Returns);
            }
            base.FunOk();
        }
        public override void FunCan()
        {
            // Cancelling always leaves an empty Returns, which callers cannot tell apart from an
            // empty submission.
            Returns = "";
            Km_Log.WriteLog("取消扫描信息");
            base.FunCan();
        }
        #endregion

        private void txt_info_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Passes SetMouseClick a screen point 10 px right of and 20 px below the form's top-left
        /// corner. Then a preset AuthCode is submitted with no user input.
        /// </summary>
        private void Km_UnionPaywayInfo_Shown(object sender, EventArgs e)
        {
            txt_info.Focus();
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
            if (!string.IsNullOrWhiteSpace(Km_UnionCommon.km_payfun.UnionParm.AuthCode))
            {
                this.txt_info.Text = Km_UnionCommon.km_payfun.UnionParm.AuthCode;
                FunOk();
            }
        }

        private void btnEsc_Click(object sender, EventArgs e)
        {
            FunCan();
        }

        private void Km_UnionPaywayInfo_Resize(object sender, EventArgs e)
        {

            // The large layout applies only at exactly 720 high. picLogo's X changes from the
            // designer's 13 to 20, so the check on it stops the layout being applied twice.
            if (Height == 720)
            {
                if (picLogo.Location.X != 20)
                {
                    this.picLogo.Location = new Point(20, 14);
                    this.txtVersion.Font = new Font("微软雅黑", 13F);
                    this.txtVersion.Location = new Point(480, 32);
                    this.txtpayway.Font = new Font("微软雅黑", 20F);
                    this.txtpayway.Location = new Point(195, 75);
                    this.txtpayway.Size = new Size(212, 38);
                    this.txtAmount.Font = new Font("微软雅黑", 50F);
                    this.txtAmount.Size = new System.Drawing.Size(591, 82);
                    this.txtAmount.Location = new Point(5, 125);

                    this.lb_info.Font = new Font("微软雅黑", 20F);
                    this.lb_info.Size = new Size(513, 36);
                    this.lb_info.Location = new Point(43, 262);

                    pn1.Size = new Size(490, 80);
                    pn1.Location = new Point(54, 326);

                    this.txt_info.Font = new Font("微软雅黑", 28F);
                    this.txt_info.Size = new System.Drawing.Size(440, 50);
                    this.txt_info.Location = new Point(24, 15);
                    this.txt_info.BringToFront();

                    this.pn2.Size = new System.Drawing.Size(482, 65);
                    this.pn2.Location = new Point(59, 584);

                    this.btnEsc.Font = new Font("微软雅黑", 18);
                    this.btnEsc.Size = new Size(319, 44);
                    this.btnEsc.Location = new Point(82, 10);

                    this.txtRight.Font = new Font("微软雅黑", 10F);
                    this.txtRight.Location = new Point(23, 683);

                    this.txttel.Font = new Font("微软雅黑", 10F);
                    this.txttel.Location = new Point(419, 683);

                    this.label1.Font = new Font("微软雅黑", 9F);
                    this.label1.Size = new Size(478, 54);
                    this.label1.Location = new Point(63, 450);

                    
                }
            }

            
        }



        /// <summary>
        /// Draws a 1-pixel #C0C0C0 frame along the form's edges. Width-1 and Height-1 keep the
        /// right and bottom lines inside the drawable area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Pen mypen = new Pen(ColorTranslator.FromHtml("#C0C0C0"), 1);
            e.Graphics.DrawLine(mypen, new Point(0, 0), new Point(Width - 1, 0));
            e.Graphics.DrawLine(mypen, new Point(0, 0), new Point(0, Height - 1));
            e.Graphics.DrawLine(mypen, new Point(Width - 1, 0), new Point(Width - 1, Height - 1));
            e.Graphics.DrawLine(mypen, new Point(0, Height - 1), new Point(Width - 1, Height - 1));
            base.OnPaint(e);
        }
        private void Km_UnionPaywayInfo_MouseDown(object sender, MouseEventArgs e)
        {
            this.mPoint.X = e.X;
            this.mPoint.Y = e.Y;
        }

        private void Km_UnionPaywayInfo_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // MousePosition is in screen coordinates, e.g. a grab at (30,10) with the cursor
                // at (500,300) places the form at (470,290).
                Point mouseXY = MousePosition;
                mouseXY.Offset(-mPoint.X, -mPoint.Y);
                this.Location = mouseXY;
            }
        }
    }
}

/*
 * Lays out the payment header: the amount due centred in a white bottom panel, the member ID at
 * its left and the member phone at its right, with a merchant logo read from the startup folder
 * beside a built-in logo above. Each setter rewrites one auto-sized label and re-runs LayOutPanle,
 * since new text changes that label's width. Empty or null member values leave their label blank.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    public partial class PaymentTitleCtrl : UserControl
    {
        public double TotalPrice
        {
            set
            {
                // Always two decimals, e.g. 12.5 shows as "12.50".
                TalleNia_Controls.CtrlTool.SetLableText(lblMoney, string.Format("应付：￥{0}", value.ToString("f2")));
                LayOutPanle();
            }
        }

        public string VipId
        {
            set
            {
                string vip = string.IsNullOrEmpty(value) ? "" : string.Format("会员：{0}", value);
                TalleNia_Controls.CtrlTool.SetLableText(label_hy, vip);
                LayOutPanle();
            }
        }
        public string VipPhone
        {
            set
            {
                string phone = string.IsNullOrEmpty(value) ? "" : string.Format("电话：{0}", value);
                TalleNia_Controls.CtrlTool.SetLableText(label_dh, phone);
                LayOutPanle();
            }
        }

        public PaymentTitleCtrl()
        {
            InitializeComponent();
            // Runs each setter once, so the designer sample texts are replaced before display.
            TotalPrice = 0;
            VipId = string.Empty;
            VipPhone = string.Empty;
        }

        private void PaymentTitleCtrl_Load(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(Application.StartupPath + "\\DoubleScreen_Logo.png"))
            {
                this.MerchantLogoPanle.BackgroundImage = new Bitmap(Application.StartupPath + "\\DoubleScreen_Logo.png");
            }
            else
            {
                // Hiding the panel makes LayOutLogo centre the built-in logo alone.
                this.MerchantLogoPanle.Visible = false;
            }
        }

        private void PaymentTitleCtrl_Resize(object sender, EventArgs e)
        {
            this.LayoutCtrl();
        }

        private void LayoutCtrl()
        {
            this.LayOutPanle();
        }

        /// <summary>
        /// With the default sizes, width 377 fits both logos plus the gap (92 + 92 + 20 = 204), so
        /// left = 173, the merchant logo sits at 86 and the other at 86 + 92 + 20 = 198. Below 204,
        /// each logo gets half the width instead.
        /// </summary>
        private void LayOutLogo()
        {
            int width = this.Width;

            //LOGO之间间隔
            int space = 20;

            if (this.MerchantLogoPanle.Visible)
            {
                int allWidth = this.MerchantLogoPanle.Width + this.KMLogoPanle.Width;

                //如果不够宽,则平分
                if (width < allWidth + space)
                {
                    this.MerchantLogoPanle.Width = width / 2;
                    this.MerchantLogoPanle.Left = 0;
                    this.KMLogoPanle.Width = width / 2;
                    this.KMLogoPanle.Left = width / 2;
                }
                else
                {
                    //整体放到中间
                    int left = width - allWidth - space;

                    this.MerchantLogoPanle.Left = left / 2;
                    this.KMLogoPanle.Left = this.MerchantLogoPanle.Right + space;
                }

            }
            else
            {
                this.KMLogoPanle.Left = (width - this.KMLogoPanle.Width) / 2;
            }
        }

        private void LayOutPanle()
        {
            label_hy.Left = 5;

            // Keeps a 5-pixel margin on the right, mirroring label_hy on the left.
            label_dh.Left = panel1.Width - label_dh.Width - 5;

            lblMoney.Left = (panel1.Width - lblMoney.Width) / 2;

            // Centres the amount vertically in the space above the phone label: with Top 93 and
            // height 36 it goes to 28.
            lblMoney.Top = (label_dh.Top - lblMoney.Height) / 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

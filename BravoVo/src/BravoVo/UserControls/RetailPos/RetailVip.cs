using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos
{
    /// <summary>销售界面右侧的会员块：会员余额和积分，点击触发 VipClick。</summary>
    public class RetailVip : UserControl
    {
        private readonly PictureBox logo = new PictureBox();
        private readonly Label labBalance = new Label();
        private readonly Label labIntegral = new Label();
        private readonly Label labNoVip = new Label();

        public event EventHandler VipClick;

        public RetailVip()
        {
            this.logo.Dock = DockStyle.Left;
            this.logo.Width = 60;
            this.logo.SizeMode = PictureBoxSizeMode.CenterImage;
            this.labBalance.Dock = DockStyle.Top;
            this.labIntegral.Dock = DockStyle.Top;
            this.labNoVip.Dock = DockStyle.Fill;
            this.labNoVip.Text = "未登录会员";
            this.labNoVip.TextAlign = ContentAlignment.MiddleLeft;
            foreach (Control c in new Control[] { this.labNoVip, this.labIntegral, this.labBalance, this.logo })
            {
                c.Click += (s, e) => this.OnClick(e);
                this.Controls.Add(c);
            }
        }

        public string BalanceAmt { get { return this.labBalance.Text; } set { this.labBalance.Text = value; } }
        public string Integral { get { return this.labIntegral.Text; } set { this.labIntegral.Text = value; } }
        /// <summary>无会员时显示“未登录会员”，隐藏余额和积分。</summary>
        public bool ShowNoVipDesc
        {
            get { return this.labNoVip.Visible; }
            set { this.labNoVip.Visible = value; this.labBalance.Visible = !value; this.labIntegral.Visible = !value; }
        }
        public Image LogoBackImage
 { get { return this.logo.Image; } set { this.logo.Image = value; } }

        /// <summary>清空会员信息，显示“未登录会员”。</summary>
        public void Clear()
        {
            this.BalanceAmt = string.Empty;
            this.Integral = string.Empty;
            this.ShowNoVipDesc = true;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.VipClick != null) this.VipClick(this, e);
        }
    }
}

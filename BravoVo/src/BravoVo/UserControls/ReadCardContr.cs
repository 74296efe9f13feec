using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using BravoVo.VipForm;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 会员卡号输入加“读卡”按钮：读卡成功后把卡号填入 txtVipId，查出会员放到 mainVip，并触发 readIced。
    /// 点击输入框时执行 elick（弹出数字键盘）。
    /// </summary>
    public class ReadCardContr : UserControl
    {
        public System.Windows.Forms.TextBox txtVipId = new System.Windows.Forms.TextBox();
        public enterCon enterCon1 = new enterCon();

        /// <summary>
        /// 读卡得到的会员
        /// </summary>
        public JalnoVo.Vip mainVip;

        public event EventHandler readIced;

        public Action elick;

        public ReadCardContr()
        {
            this.enterCon1.Dock = DockStyle.Right;
            this.enterCon1.Width = 80;
            this.enterCon1.labStrText = "读卡";
            this.enterCon1.BackColor = Color.FromArgb(4, 146, 255);
            this.enterCon1.labColor = Color.White;
            this.enterCon1.Click += new EventHandler(this.enterCon1_Click);
            this.txtVipId.Dock = DockStyle.Fill;
            this.txtVipId.Font = new Font("微软雅黑", 14F);
            this.txtVipId.Click += (s, e) => { if (this.elick != null) this.elick(); };
            this.Controls.Add(this.txtVipId);
            this.Controls.Add(this.enterCon1);
        }

        private void enterCon1_Click(object sender, EventArgs e)
        {
            this.mainVip = null;
            ReturnICCard card = ICCardService.ReaderCard(true);
            if (card == null || string.IsNullOrEmpty(card.Id))
            {
                return;
            }
            this.txtVipId.Text = card.Id;
            Share.Log("读IC卡 卡号：" + card.Id, true);
            this.mainVip = MainMenuForm.isInternet
                ? VipHelper.GetVipByMobileOrId(card.Id, "", VelleVel.VipQueryEnum.Id)
                : VipHelper.GetLocalCardInfo(card.Id, true);
            if (this.readIced != null) this.readIced(this, EventArgs.Empty);
        }
    }
}

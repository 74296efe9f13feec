using System;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// 班中离机：锁住收银界面（全屏、置顶），当前收银员输入自己的密码后才能回到收银。离机与返回各记一条操作记录。
    /// </summary>
    public class LeaveSeatOnWork : Form
    {
        private readonly System.Windows.Forms.TextBox txtPwd = new System.Windows.Forms.TextBox();
        private bool unlocked = false;

        public LeaveSeatOnWork()
        {
            this.Text = "班中离机";
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.BackColor = Color.FromArgb(56, 137, 255);
            Label labTitle = new Label { Text = "收银员 " + User.userName + " 暂时离开", ForeColor = Color.White, AutoSize = true, Font = new Font("微软雅黑", 24F) };
            Label labPwd = new Label { Text = "请输入密码返回收银：", ForeColor = Color.White, AutoSize = true, Font = new Font("微软雅黑", 12F) };
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new Size(260, 30);
            this.txtPwd.Font = new Font("微软雅黑", 14F);
            this.txtPwd.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.Unlock(); } };
            this.Controls.AddRange(new Control[] { labTitle, labPwd, this.txtPwd });
            this.Layout += (s, e) =>
            {
                labTitle.Location = new Point((this.ClientSize.Width - labTitle.Width) / 2, this.ClientSize.Height / 3);
                labPwd.Location = new Point((this.ClientSize.Width - 260) / 2, labTitle.Bottom + 40);
                this.txtPwd.Location = new Point((this.ClientSize.Width - 260) / 2, labPwd.Bottom + 10);
            };
            this.Shown += (s, e) =>
            {
                this.txtPwd.Focus();
                WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.Out, "班中离机");
            };
            this.FormClosing += (s, e) => { if (!this.unlocked && e.CloseReason == CloseReason.UserClosing) e.Cancel = true; };
        }

        private void Unlock()
        {
            Operator oper = new OperatorBLL().Load(User.userId);
            if (oper == null || oper.Password == null || !oper.Password.Equals(this.txtPwd.Text.Trim()))
            {
                this.txtPwd.Text = "";
                MessageHelper.ShowInfo("密码不对！", this.txtPwd);
                return;
            }
            this.unlocked = true;
            Share.Log("班中离机返回", true);
            WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.Out, "班中离机返回");
            this.DialogResult = DialogResult.OK;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using CybeLix;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 修改当前收银员密码：原密码须正确，新密码两次输入一致且不为空。联网时先改总部，成功后改本地库并更新登录信息。
    /// </summary>
    public class OperChangePW : Form
    {
        private readonly System.Windows.Forms.TextBox txtOld = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtNew = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtConfirm = new System.Windows.Forms.TextBox();

        public OperChangePW()
        {
            this.Text = "修改密码";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(340, 200);
            string[] titles = { "原密码：", "新密码：", "确认密码：" };
            System.Windows.Forms.TextBox[] boxes = { this.txtOld, this.txtNew, this.txtConfirm };
            for (int i = 0; i < boxes.Length; i++)
            {
                this.Controls.Add(new Label { Text = titles[i], Location = new Point(20, 24 + i * 40), AutoSize = true });
                boxes[i].Location = new Point(110, 20 + i * 40);
                boxes[i].Size = new Size(210, 26);
                boxes[i].PasswordChar = '*';
                this.Controls.Add(boxes[i]);
            }
            Button btnOk = new Button { Text = "确定", Location = new Point(140, 150) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(235, 150), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Operator oper = new OperatorBLL().Load(User.userId);
            if (oper == null || oper.Password == null || !oper.Password.Equals(this.txtOld.Text.Trim()))
            {
                MessageHelper.ShowInfo("原密码不对！", this.txtOld);
                return;
            }
            string newPw = this.txtNew.Text.Trim();
            if (newPw.Length == 0)
            {
                MessageHelper.ShowInfo("新密码不能为空！", this.txtNew);
                return;
            }
            if (newPw != this.txtConfirm.Text.Trim())
            {
                MessageHelper.ShowInfo("两次输入的新密码不一致！", this.txtConfirm);
                return;
            }
            try
            {
                if (MainMenuForm.isInternet)
                {
                    new OperatorClient().ChangeOperPwd(new ChangeOperPwdRequest { OperId = User.userId, NewPW = newPw });
                }
                new OperatorBLL().ChangeOperPwd(User.userId, newPw);
                User.passWord = newPw;
                if (User.oper != null) User.oper.Password = newPw;
                Share.Log("收银员" + User.userId + "修改密码", true);
                MessageHelper.ShowInfo("密码修改成功！");
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("密码修改失败：" + ex.Message);
            }
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo
{
    /// <summary>当前收银员再次输入密码（如开钱箱前）；密码与操作员资料一致时返回 OK。</summary>
    public class FrmOperPwd : Form
    {
        private readonly System.Windows.Forms.TextBox txtPwd = new System.Windows.Forms.TextBox();

        public FrmOperPwd()
        {
            this.Text = "输入密码";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 140);
            Label lab = new Label { Text = "收银员 " + User.userId + " 密码：", Location = new Point(20, 20), AutoSize = true };
            this.txtPwd.Location = new Point(20, 48);
            this.txtPwd.Size = new Size(280, 26);
            this.txtPwd.PasswordChar = '*';
            Button btnOk = new Button { Text = "确定", Location = new Point(120, 95) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(210, 95), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab, this.txtPwd, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Operator oper = new OperatorBLL().Load(User.userId);
            if (oper == null || oper.Password == null || !oper.Password.Equals(this.txtPwd.Text.Trim()))
            {
                MessageHelper.ShowInfo("密码不对！", this.txtPwd);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}

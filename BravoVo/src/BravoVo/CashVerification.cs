using System;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using PelroTor;
using VelleVel;

namespace BravoVo
{
    /// <summary>
    /// 开钱箱授权：输入有“打开钱箱”权限的操作员及其密码；密码正确、操作员启用且 CashierGrant 中该权限位为 "1" 时返回 OK。
    /// </summary>
    public class CashVerification : Form
    {
        private readonly System.Windows.Forms.TextBox txtOperId = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtPwd = new System.Windows.Forms.TextBox();

        public string OperId { get; private set; }

        public CashVerification()
        {
            this.Text = "开钱箱授权";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(340, 160);
            Label lab1 = new Label { Text = "操作员：", Location = new Point(20, 24), AutoSize = true };
            this.txtOperId.Location = new Point(100, 20);
            this.txtOperId.Size = new Size(220, 26);
            Label lab2 = new Label { Text = "密  码：", Location = new Point(20, 64), AutoSize = true };
            this.txtPwd.Location = new Point(100, 60);
            this.txtPwd.Size = new Size(220, 26);
            this.txtPwd.PasswordChar = '*';
            Button btnOk = new Button { Text = "确定", Location = new Point(140, 110) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(235, 110), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab1, this.txtOperId, lab2, this.txtPwd, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Operator oper = new OperatorBLL().Load(this.txtOperId.Text.Trim());
            if (oper == null || string.IsNullOrEmpty(oper.Id))
            {
                MessageHelper.ShowInfo("用户不存在！", this.txtOperId);
                return;
            }
            if (oper.Password == null || !oper.Password.Equals(this.txtPwd.Text.Trim()))
            {
                MessageHelper.ShowInfo("密码不对！", this.txtPwd);
                return;
            }
            if (oper.Status != "1")
            {
                MessageHelper.ShowInfo("该用户已停用！", this.txtOperId);
                return;
            }
            int bit = (int)OperGrant.打开钱箱;
            if (oper.CashierGrant == null || oper.CashierGrant.Length <= bit || oper.CashierGrant.Substring(bit, 1) != "1")
            {
                MessageHelper.ShowInfo("该用户没有打开钱箱的权限！", this.txtOperId);
                return;
            }
            this.OperId = oper.Id;
            this.DialogResult = DialogResult.OK;
        }
    }
}

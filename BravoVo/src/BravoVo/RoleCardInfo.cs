using System;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 刷角色卡授权：刷卡（卡号为操作员编号）后读出该操作员。确定后 OperId、CashierGrant 为该操作员的编号和收银权限串；
    /// 操作员不存在或已停用时不返回。
    /// </summary>
    public class RoleCardInfo : Form
    {
        private readonly System.Windows.Forms.TextBox txtCard = new System.Windows.Forms.TextBox();

        public string OperId { get; private set; }
        public string CashierGrant { get; private set; }

        public RoleCardInfo(string grantName)
        {
            this.Text = grantName + "授权";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 140);
            Label lab = new Label { Text = "请刷角色卡（" + grantName + "）：", Location = new Point(20, 20), AutoSize = true };
            this.txtCard.Location = new Point(20, 48);
            this.txtCard.Size = new Size(280, 26);
            this.txtCard.PasswordChar = '*';
            Button btnOk = new Button { Text = "确定", Location = new Point(120, 95) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(210, 95), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab, this.txtCard, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Operator oper = new OperatorBLL().Load(this.txtCard.Text.Trim());
            if (oper == null || string.IsNullOrEmpty(oper.Id))
            {
                MessageHelper.ShowInfo("无效的角色卡！", this.txtCard);
                this.txtCard.Text = "";
                return;
            }
            if (oper.Status != "1")
            {
                MessageHelper.ShowInfo("该用户已停用！", this.txtCard);
                this.txtCard.Text = "";
                return;
            }
            this.OperId = oper.Id;
            this.CashierGrant = oper.CashierGrant ?? "";
            this.DialogResult = DialogResult.OK;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.OnlineOrder
{
    /// <summary>
    /// 提货码核销确认：预填订单号，店员核对或输入顾客出示的提货码后确定，ProofNoCode 为最终提交的码。
    /// </summary>
    public class DroofCode : Form
    {
        private readonly TextBox txtCode = new TextBox();

        public DroofCode()
        {
            this.Text = "提货码核销";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 120);
            Label lab = new Label { Text = "提货码：", Location = new Point(15, 25), AutoSize = true };
            this.txtCode.Location = new Point(80, 22);
            this.txtCode.Width = 260;
            Button btnOk = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(170, 70) };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(260, 70) };
            this.Controls.AddRange(new Control[] { lab, this.txtCode, btnOk, btnCancel });
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        public string ProofNoCode
        {
            get { return this.txtCode.Text.Trim(); }
            set { this.txtCode.Text = value; }
        }
    }
}

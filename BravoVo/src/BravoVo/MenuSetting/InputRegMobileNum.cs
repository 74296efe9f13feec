using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BravoVo.MenuSetting
{
    /// <summary>输入注册手机号：服务地址中没有平台客户编号时，以注册手机号作为客户编号（custId）。</summary>
    public class InputRegMobileNum : Form
    {
        private readonly System.Windows.Forms.TextBox txtMobile = new System.Windows.Forms.TextBox();

        public string custId { get; private set; }

        public InputRegMobileNum()
        {
            this.Text = "输入注册手机号";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 140);
            Label lab = new Label { Text = "注册手机号：", Location = new Point(20, 20), AutoSize = true };
            this.txtMobile.Location = new Point(20, 48);
            this.txtMobile.Size = new Size(280, 26);
            Button btnOk = new Button { Text = "确定", Location = new Point(120, 95) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(210, 95), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab, this.txtMobile, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string mobile = this.txtMobile.Text.Trim();
            if (!Regex.IsMatch(mobile, @"^1\d{10}$"))
            {
                MessageHelper.ShowInfo("请输入11位手机号！", this.txtMobile);
                return;
            }
            this.custId = mobile;
            this.DialogResult = DialogResult.OK;
        }
    }
}

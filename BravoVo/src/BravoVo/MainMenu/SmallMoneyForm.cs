using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.MainMenu
{
    /// <summary>
    /// 零钱存入会员卡：显示应找零 returnAmt 和建议存入的零钱 smallChange（可改，0 到找零金额之间）。确定后 SmallChange 为存入金额。
    /// </summary>
    public class SmallMoneyForm : Form
    {
        private readonly float returnAmt;
        private readonly System.Windows.Forms.TextBox txtSmall = new System.Windows.Forms.TextBox();

        public double SmallChange { get; private set; }

        public SmallMoneyForm(float returnAmt, double smallChange)
        {
            this.returnAmt = returnAmt;
            this.Text = "零钱存入会员卡";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 160);
            Label lab1 = new Label { Text = "应找零：" + returnAmt.ToString("f2"), Location = new Point(20, 20), AutoSize = true };
            Label lab2 = new Label { Text = "存入零钱：", Location = new Point(20, 58), AutoSize = true };
            this.txtSmall.Location = new Point(100, 54);
            this.txtSmall.Size = new Size(200, 26);
            this.txtSmall.Text = smallChange.ToString("f2");
            Button btnOk = new Button { Text = "确定", Location = new Point(120, 110) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "不存", Location = new Point(210, 110), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab1, lab2, this.txtSmall, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            double value;
            if (!double.TryParse(this.txtSmall.Text.Trim(), out value) || value <= 0 || Math.Round(value, 2) > Math.Round(this.returnAmt, 2))
            {
                MessageHelper.ShowInfo("存入零钱须大于0且不超过找零金额！", this.txtSmall);
                return;
            }
            this.SmallChange = Math.Round(value, 2);
            this.DialogResult = DialogResult.OK;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    /// <summary>
    /// 数字输入框。类型 "R" 整单折扣、"D" 单品折扣（百分数，0 到 100，85 表示八五折），"Q" 数量（大于 0）。
    /// 确定后 InputValue 为输入的文字；回车确定，Esc 取消。
    /// </summary>
    public class InputQuantity : Form
    {
        private readonly string inputType;
        private readonly Label labTitle = new Label();
        private readonly System.Windows.Forms.TextBox txtValue = new System.Windows.Forms.TextBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public string InputValue { get; private set; }

        public InputQuantity(string type)
        {
            this.inputType = type;
            this.InputValue = "";
            this.Text = type == "Q" ? "输入数量" : "输入折扣";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 150);

            this.labTitle.Text = type == "Q" ? "请输入数量：" : "请输入折扣（%）：";
            this.labTitle.Location = new Point(20, 20);
            this.labTitle.AutoSize = true;
            this.txtValue.Location = new Point(20, 50);
            this.txtValue.Size = new Size(280, 30);
            this.txtValue.Font = new Font(this.Font.FontFamily, 14F);
            this.btnOk.Text = "确定";
            this.btnOk.Location = new Point(120, 100);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Text = "取消";
            this.btnCancel.Location = new Point(210, 100);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Controls.AddRange(new Control[] { this.labTitle, this.txtValue, this.btnOk, this.btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string text = this.txtValue.Text.Trim();
            double value;
            if (!double.TryParse(text, out value))
            {
                MessageHelper.ShowInfo("请输入数字！", this.txtValue);
                return;
            }
            if (this.inputType == "Q" ? value <= 0 : (value <= 0 || value > 100))
            {
                MessageHelper.ShowInfo(this.inputType == "Q" ? "数量必须大于0！" : "折扣必须在0到100之间！", this.txtValue);
                return;
            }
            this.InputValue = text;
            this.DialogResult = DialogResult.OK;
        }
    }
}

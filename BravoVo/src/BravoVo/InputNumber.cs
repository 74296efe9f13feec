using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    /// <summary>
    /// 数量输入框（类型 "Q"）。InputDefault / InputValue 为初始值，确定后 InputValue 为输入的数量；
    /// valuationFlag 为 "1"（计重商品）时可输三位小数，否则只收整数。数量须大于 0。
    /// </summary>
    public class InputNumber : Form
    {
        private readonly string inputType;
        private readonly Label labTitle = new Label();
        private readonly System.Windows.Forms.TextBox txtValue = new System.Windows.Forms.TextBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public string valuationFlag { get; set; }

        public string InputDefault { get { return this.txtValue.Text; } set { this.txtValue.Text = value; } }

        public string InputValue { get { return this.txtValue.Text.Trim(); } set { this.txtValue.Text = value; } }

        public InputNumber(string type)
        {
            this.inputType = type;
            this.Text = "输入数量";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 150);
            this.labTitle.Text = "请输入数量：";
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
            this.Shown += (s, e) => { this.txtValue.Focus(); this.txtValue.SelectAll(); };
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            decimal value;
            if (!decimal.TryParse(this.InputValue, out value) || value <= 0)
            {
                MessageHelper.ShowInfo("数量必须大于0！", this.txtValue);
                return;
            }
            if (this.valuationFlag != "1" && value != decimal.Truncate(value))
            {
                MessageHelper.ShowInfo("非计重商品数量必须为整数！", this.txtValue);
                return;
            }
            if (this.valuationFlag == "1" && decimal.Round(value, 3) != value)
            {
                MessageHelper.ShowInfo("数量最多三位小数！", this.txtValue);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}

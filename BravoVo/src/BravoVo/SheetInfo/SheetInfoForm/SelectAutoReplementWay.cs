using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 智能要货方式：按期间销量（"1"）或按库存上下限（"2"）补货，以及参考的起止日期（默认最近 7 天）。
    /// 确定后 AutoReplementWay、BeginDate、EndDate（yyyy-MM-dd）交给 SheetClient.GetAutoReplementList。
    /// </summary>
    public class SelectAutoReplementWay : Form
    {
        public string AutoReplementWay = "1";
        public string BeginDate = "";
        public string EndDate = "";

        private readonly RadioButton rbSale = new RadioButton { Text = "按期间销量补货", Checked = true };
        private readonly RadioButton rbStock = new RadioButton { Text = "按库存上下限补货" };
        private readonly DateTimePicker dtpBegin = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Short };

        public SelectAutoReplementWay()
        {
            this.Text = "智能要货";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 220);
            this.rbSale.Location = new Point(30, 20);
            this.rbSale.Size = new Size(300, 25);
            this.rbStock.Location = new Point(30, 50);
            this.rbStock.Size = new Size(300, 25);
            this.dtpBegin.Value = DateTime.Today.AddDays(-7);
            this.dtpEnd.Value = DateTime.Today;
            this.dtpBegin.Location = new Point(110, 90);
            this.dtpEnd.Location = new Point(110, 125);
            this.rbSale.CheckedChanged += (s, e) => { this.dtpBegin.Enabled = this.dtpEnd.Enabled = this.rbSale.Checked; };
            Button btnOk = new Button { Text = "确定", Location = new Point(160, 175) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(260, 175), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] {
                this.rbSale, this.rbStock,
                new Label { Text = "开始日期：", Location = new Point(30, 93), AutoSize = true }, this.dtpBegin,
                new Label { Text = "结束日期：", Location = new Point(30, 128), AutoSize = true }, this.dtpEnd,
                btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.rbSale.Checked && this.dtpBegin.Value.Date > this.dtpEnd.Value.Date)
            {
                MessageHelper.ShowInfo("开始日期不能大于结束日期！");
                return;
            }
            this.AutoReplementWay = this.rbSale.Checked ? "1" : "2";
            this.BeginDate = this.dtpBegin.Value.ToString("yyyy-MM-dd");
            this.EndDate = this.dtpEnd.Value.ToString("yyyy-MM-dd");
            this.DialogResult = DialogResult.OK;
        }
    }
}

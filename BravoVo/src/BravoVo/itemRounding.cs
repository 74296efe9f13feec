using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 等待称重：显示商品名称和单价，秤上重量稳定且大于 0 时自动以 OK 关闭；“取消”返回 No（调用方据此放弃录入）。
    /// </summary>
    public class itemRounding : Form
    {
        private readonly RetailPageBase retailPageBase;
        private readonly Label labWeight = new Label();
        private readonly Timer timer = new Timer();

        public itemRounding(Item itemObj, RetailPageBase retailPageBase) : this(itemObj, retailPageBase, itemObj.RetailPrice.ToString("f2"))
        {
        }

        /// <summary>price 为显示的单价（如换货时的成交价）。</summary>
        public itemRounding(Item itemObj, RetailPageBase retailPageBase, string price)
        {
            this.retailPageBase = retailPageBase;
            this.Text = "请称重";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(340, 170);
            Label labItem = new Label { Text = itemObj.ItemName + "  单价：" + price, Location = new Point(20, 20), AutoSize = true };

            Label labTip = new Label { Text = "请将商品放到秤上…", Location = new Point(20, 50), AutoSize = true };
            this.labWeight.Location = new Point(20, 80);
            this.labWeight.AutoSize = true;
            this.labWeight.Font = new Font(this.Font.FontFamily, 14F);
            Button btnCancel = new Button { Text = "取消", Location = new Point(240, 125), DialogResult = DialogResult.No };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { labItem, labTip, this.labWeight, btnCancel });
            this.timer.Interval = 200;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.Shown += (s, e) => this.timer.Start();
            this.FormClosed += (s, e) => this.timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            double weight = this.retailPageBase.retailLogo1.headerBalance1.NumScaleWeight;
            this.labWeight.Text = "重量：" + weight.ToString("f3");
            if (weight > 0 && this.retailPageBase.retailLogo1.headerBalance1.IsStable)
            {
                this.timer.Stop();
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using BravoVo.UserControls.RetailPos;

namespace BravoVo
{
    /// <summary>
    /// 凑整：对选中的计重商品行输入整单凑整后的金额，按该行单价反算重量（三位小数），使整单金额凑到输入值。
    /// sumAmt 为当前整单金额，sumKg 为单据中计重商品的总重量（仅显示）。
    /// </summary>
    public class Item_CZ : Form
    {
        private readonly ItemSellDetailEntry entry;
        private readonly leftList leftList1;
        private readonly double sumAmt;
        private readonly System.Windows.Forms.TextBox txtAmt = new System.Windows.Forms.TextBox();

        public Item_CZ(ItemSellDetailEntry entry, string sumAmt, RetailPageBase retailPageBase, leftList leftList1, double sumKg)
        {
            this.entry = entry;
            this.leftList1 = leftList1;
            this.sumAmt = Quanerel.Core.BaseUtil.VarToFloat(sumAmt);
            this.Text = "凑整";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(340, 190);
            this.Controls.Add(new Label { Text = entry.ItemName + "  单价：" + entry.ItemSellprice.ToString("f2"), Location = new Point(20, 15), AutoSize = true });
            this.Controls.Add(new Label { Text = "整单金额：" + this.sumAmt.ToString("f2") + "  计重合计：" + sumKg.ToString("0.###"), Location = new Point(20, 45), AutoSize = true });
            this.Controls.Add(new Label { Text = "凑整金额：", Location = new Point(20, 84), AutoSize = true });
            this.txtAmt.Location = new Point(110, 80);
            this.txtAmt.Size = new Size(200, 26);
            this.txtAmt.Text = Math.Ceiling(this.sumAmt).ToString("f2");
            Button btnOk = new Button { Text = "确定", Location = new Point(140, 140) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(235, 140), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.txtAmt, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            double target;
            if (!double.TryParse(this.txtAmt.Text.Trim(), out target) || target <= 0 || this.entry.ItemSellprice <= 0)
            {
                MessageHelper.ShowInfo("请输入大于0的金额！", this.txtAmt);
                return;
            }
            double lineAmt = Math.Round(target - (this.sumAmt - this.entry.ItemPriceSum), 2);
            double qty = Math.Round(lineAmt / this.entry.ItemSellprice, 3);
            if (qty <= 0)
            {
                MessageHelper.ShowInfo("凑整金额过小！", this.txtAmt);
                return;
            }
            this.entry.ItemQuantity = qty;
            this.entry.ItemPriceSum = lineAmt;
            this.leftList1.SumItemListAmt();
            Share.Log(string.Format("凑整：{0} 重量 {1} 金额 {2}", this.entry.ItemName, qty, lineAmt), true);
            this.DialogResult = DialogResult.OK;
        }
    }
}

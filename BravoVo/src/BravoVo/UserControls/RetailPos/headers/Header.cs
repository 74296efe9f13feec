using System.Drawing;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo.UserControls.RetailPos.headers
{
    /// <summary>
    /// 收银台新布局的表头：左为称重和选中商品金额（HeaderBalance），右为本单合计（tlpSum）。
    /// </summary>
    public class Header : UserControl
    {
        public TableLayoutPanel tlpMain;
        public TableLayoutPanel tlpSum;
        public HeaderBalance headerBalance1;
        private Label labSumAmtDesc;
        private Label labSumAmt;
        private Label labSumQtyDesc;
        private Label labSumQty;

        public Header()
        {
            this.tlpMain = new TableLayoutPanel();
            this.tlpSum = new TableLayoutPanel();
            this.headerBalance1 = new HeaderBalance();
            this.labSumAmtDesc = new Label();
            this.labSumAmt = new Label();
            this.labSumQtyDesc = new Label();
            this.labSumQty = new Label();

            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Margin = new Padding(0);
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.RowCount = 1;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 215F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.headerBalance1.Dock = DockStyle.Fill;
            this.headerBalance1.Margin = new Padding(0);
            this.tlpMain.Controls.Add(this.headerBalance1, 0, 0);
            this.tlpMain.Controls.Add(this.tlpSum, 2, 0);

            this.tlpSum.Dock = DockStyle.Fill;
            this.tlpSum.Margin = new Padding(0);
            this.tlpSum.ColumnCount = 2;
            this.tlpSum.RowCount = 2;
            this.tlpSum.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            this.tlpSum.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpSum.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlpSum.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            SetLabel(this.labSumAmtDesc, "合计", new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134), ContentAlignment.MiddleLeft);
            SetLabel(this.labSumAmt, "0.00", new Font("Arial", 20F, FontStyle.Bold, GraphicsUnit.Pixel), ContentAlignment.MiddleRight);
            SetLabel(this.labSumQtyDesc, "件数", new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134), ContentAlignment.MiddleLeft);
            SetLabel(this.labSumQty, "0", new Font("Arial", 16F, FontStyle.Regular, GraphicsUnit.Pixel), ContentAlignment.MiddleRight);
            this.labSumAmt.ForeColor = Color.FromArgb(254, 46, 44);
            this.tlpSum.Controls.Add(this.labSumAmtDesc, 0, 0);
            this.tlpSum.Controls.Add(this.labSumAmt, 1, 0);
            this.tlpSum.Controls.Add(this.labSumQtyDesc, 0, 1);
            this.tlpSum.Controls.Add(this.labSumQty, 1, 1);

            this.Controls.Add(this.tlpMain);
            this.Margin = new Padding(0);
            this.Size = new Size(320, 65);
        }

        private static void SetLabel(Label lab, string text, Font font, ContentAlignment align)
        {
            lab.Dock = DockStyle.Fill;
            lab.Margin = new Padding(0);
            lab.Text = text;
            lab.Font = font;
            lab.TextAlign = align;
        }

        /// <summary>
        /// 清空：称重区金额归零（有单据时显示其优惠），本单合计和件数归零
        /// </summary>
        public void Clear(Retail posRetail = null)
        {
            this.headerBalance1.Clear(posRetail);
            this.labSumAmt.Text = "0.00";
            this.labSumQty.Text = "0";
        }
    }
}

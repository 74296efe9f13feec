using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    /// <summary>副屏付款明细中的一行：序号、名称、数量、成交价、金额；ClearCon 清空该行。</summary>
    public class ItemSellDetailEntryD : UserControl
    {
        private readonly Label labSeqNum = new Label();
        private readonly Label labItemName = new Label();
        private readonly Label labQuantity = new Label();
        private readonly Label labPrice = new Label();
        private readonly Label labPriceSum = new Label();
        private int seqNum;
        private double itemQuantity;
        private double itemPromotionPrice;
        private double itemPriceSum;

        public ItemSellDetailEntryD()
        {
            Label[] cols = { this.labSeqNum, this.labItemName, this.labQuantity, this.labPrice, this.labPriceSum };
            int[] widths = { 40, 0, 70, 80, 90 };
            for (int i = cols.Length - 1; i >= 0; i--)
            {
                cols[i].Dock = widths[i] == 0 ? DockStyle.Fill : (i == 0 ? DockStyle.Left : DockStyle.Right);
                if (widths[i] > 0) cols[i].Width = widths[i];
                cols[i].TextAlign = i == 1 ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight;
                cols[i].Font = new Font("微软雅黑", 11F);
                this.Controls.Add(cols[i]);
            }
        }

        public int SeqNum { get { return this.seqNum; } set { this.seqNum = value; this.labSeqNum.Text = value.ToString(); } }
        public string ItemName { get { return this.labItemName.Text; } set { this.labItemName.Text = value; } }
        public double ItemQuantity { get { return this.itemQuantity; } set { this.itemQuantity = value; this.labQuantity.Text = value.ToString("0.###"); } }
        public double ItemPromotionPrice { get { return this.itemPromotionPrice; } set { this.itemPromotionPrice = value; this.labPrice.Text = value.ToString("f2"); } }
        public double ItemPriceSum { get { return this.itemPriceSum; } set { this.itemPriceSum = value; this.labPriceSum.Text = value.ToString("f2"); } }

        public void ClearCon()
        {
            this.seqNum = 0;
            this.itemQuantity = 0;
            this.itemPromotionPrice = 0;
            this.itemPriceSum = 0;
            foreach (Control c in this.Controls)
            {
                c.Text = string.Empty;
            }
        }
    }
}

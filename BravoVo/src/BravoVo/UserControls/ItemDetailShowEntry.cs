/*
 * Shows one sale line as a row of six labels: sequence, name, original price, promotion price,
 * quantity and subtotal. Many other line attributes are carried as plain properties beside them.
 * Sequence number, name and quantity live only in the label text and are parsed back when read.
 * The three price properties keep a rounded copy in a field and show the same value as two-decimal
 * text. A static font shared by all instances is put onto the six labels on every layout of the
 * inner table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    public partial class ItemDetailShowEntry : UserControl
    {
        public ItemDetailShowEntry()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shared by all instances; tableLayoutPanel1_Layout copies it onto the labels, so changing
        /// it reaches a row only on that row's next layout pass.
        /// </summary>
        public static Font AllFont;
        /// <summary>
        /// Returned by PresentFlag until a caller assigns another value.
        /// </summary>
        private string _presentFlag = "1";
        /// <summary>
        /// Rows per page, used as the divisor in CurrentPageIndex, so it must be set to a nonzero
        /// value before that property is read.
        /// </summary>
        public double SaleItemNum { get; set; }
        [Category("自定义"), Description("序号")]
        public int SeqNum
        {
            // Reads the number back from the label text, so text that is not an integer (an empty
            // label, for example) yields 0 instead of throwing.
            get
            {
                int seqNum;
                if (int.TryParse(lblItemNum.Text, out seqNum))
                    return seqNum;
                return 0;
            }
            set { lblItemNum.Text = value.ToString(); }
        }
        [Category("自定义"), Description("商品名称")]
        public string ItemName
        {
            get { return lblItemName.Text; }
            set { lblItemName.Text = value; }
        }
        [Category("自定义"), Description("商品数量")]
        public double ItemQuantity
        {
            get
            {
                decimal qty = 0;
                // Text that is not a decimal gives 0. Otherwise the value is rounded to three
                // places and passed through its string form, so label text "2.12345" becomes 2.123
                // before VarToFloat.
                if (decimal.TryParse(lblItemQty.Text, out qty))
                {
                    qty = decimal.Round(qty, 3);
                    return Quanerel.Core.BaseUtil.VarToFloat(qty.ToString());
                }
                return 0;
            }
            // Uses default double formatting, so the label can show more than three decimals even
            // though the getter rounds them away.
            set { lblItemQty.Text = value.ToString(); }
        }
        private double itemPromotionPrice;
        [Category("自定义"), Description("售价")]
        public double ItemPromotionPrice
        {
            get { return itemPromotionPrice; }
            // The field is rebuilt from the two-decimal string, not stored raw, so the getter
            // matches the label: setting 3.456 writes "3.46" to the label and stores
            // VarToFloat("3.46").
            set
            {
                itemPromotionPrice = Quanerel.Core.BaseUtil.VarToFloat(value.ToString("f2"));
                lblItemitemPromPrice.Text = value.ToString("f2");
            }
        }
        private double itemPriceSum;
        [Category("自定义"), Description("小计")]
        public double ItemPriceSum
        {
            get { return itemPriceSum; }
            // Same rounding as ItemPromotionPrice: the field and the label both come from
            // value.ToString("f2").
            set
            {
                itemPriceSum = Quanerel.Core.BaseUtil.VarToFloat(value.ToString("f2"))
                    ;
                lblItemSum.Text = value.ToString("f2");
            }
        }

        [DefaultValue(false), Category("自定义"), Description("是否高亮显示")]
        public bool IsHighLight
        {
            // Highlight has no separate state. It is true only while BackColor equals
            // GlobalAsset.HighLightColor, so setting BackColor anywhere else changes this result.
            get { return this.BackColor == PriroVex.GlobalAsset.HighLightColor; }
            set { this.BackColor = value ? PriroVex.GlobalAsset.HighLightColor : Color.Transparent; }
        }
        private double itemRetailPrice;
        [DefaultValue(false), Category("自定义"), Description("原价")]
        public double RetailPrice
        {
            get { return itemRetailPrice; }
            set
            {
                itemRetailPrice = Quanerel.Core.BaseUtil.VarToFloat(value.ToString("f2"));
                lblItemOriPrice.Text = value.ToString("f2");
            }
        }
        [Category("自定义"), Description("商品条码")]
        public string ItemBarcode { get; set; }
        [Category("自定义"), Description("营业员")]
        public string ItemAssisent { get; set; }
        [Category("自定义"), Description("促销/赠送信息")]
        public string ItemPromotionName { get; set; }

        public string ItemGuid { get; set; }
        public string ItemId { get; set; }
        public double ItemPromotionPriceHidden { get; set; }
        public double PriceBeforeCheckOut { get; set; }
        public string ItemAssisentHidden { get; set; }
        public string PromotionHidden { get; set; }
        public string AllPromotionSheet { get; set; }
        public string PGFlag { get; set; }
        public string VipDiscountFlag { get; set; }
        public string POSDiscountFlag { get; set; }
        public string POSBargainingFlag { get; set; }
        public double MinRetailPrice { get; set; }
        public double PurchasePrice { get; set; }
        public string ValuationFlag { get; set; }
        public string ItemClsId { get; set; }
        public string ItemBrandId { get; set; }
        public string CommisionOper { get; set; }
        public string InvoiceFlag { get; set; }
        public string PresentFlag { get { return _presentFlag; } set { _presentFlag = value; } }
        public string ItemPriceStatus { get; set; }
        public string PromotionWay { get; set; }
        public string DoVipDiscountFlag { get; set; }
        public string SerialNo { get; set; }
        public string StringCodeFlag { get; set; }
        public string SerialStatus { get; set; }
        public double SubsAmt { get; set; }
        public double UseSubsAmt { get; set; }
        public double DifferenceAmt { get; set; }
        public double QuantityHidden { get; set; }
        public double TareWeight { get; set; }
        public string PickUpType { get; set; }
        public string UnitId { get; set; }
        public int CurrentPageIndex
        {
            // Rows are numbered from 1: SeqNum 11 with SaleItemNum 5 gives 11 / 5.0 = 2.2, rounded
            // up to page 3, while SeqNum 10 gives exactly page 2.
            get
            {
                return (int)Math.Ceiling(SeqNum / SaleItemNum);
            }
        }
        /// <summary>
        /// Runs on every Layout event of the table, which InitializeComponent wires up, so a font
        /// assigned to AllFont after construction still reaches the labels.
        /// </summary>
        private void tableLayoutPanel1_Layout(object sender, LayoutEventArgs e)
        {
            lblItemitemPromPrice.Font = AllFont;
            lblItemName.Font = AllFont;
            lblItemNum.Font = AllFont;
            lblItemOriPrice.Font = AllFont;
            lblItemQty.Font = AllFont;
            lblItemSum.Font = AllFont;
        }
    }
}

/*
 * Shows one product tile with the product name, the selling price and, when the product is on
 * promotion, a struck-through original price. The constructor stores the values, and Load writes
 * them into the labels. Every Resize centres the labels horizontally and places the prices near
 * the bottom edge.
 */
using TalleNia_Controls;
using System;
using System.Windows.Forms;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    /// <summary>
    /// 猜你喜欢商品子控件
    /// </summary>
    public partial class ProductChildCtrl : UserControl
    {
        private string fItemName=string.Empty;
        private double fPrice;
        private double fOriginalPrice;

        public ProductChildCtrl(string ItemName,double Price,double OriginalPrice,bool IsPromotion)
        { 
            InitializeComponent();
            this.fItemName = ItemName;
            this.fPrice = Price;
            this.fOriginalPrice = OriginalPrice;
            // Without a promotion the original-price label is hidden and the shown price becomes
            // OriginalPrice, so the Price argument is not used.
            if (IsPromotion == false)
            {
                OriginalPriceLabel.Visible = false;
                this.fPrice = OriginalPrice;
            }
        }

        private void ProductChildCtrl_Load(object sender, EventArgs e)
        {
            ItemNameLable.SetLableText(fItemName);
            PriceLabel.SetLableText(string.Format("¥ {0}",fPrice.ToString("f2")));
            OriginalPriceLabel.SetLableText(string.Format("¥ {0}", fOriginalPrice.ToString("f2")));
        }

        private void ProductChildCtrl_Resize(object sender, EventArgs e)
        {
            LayOutCtrl();
        }
        /// <summary>
        /// 控件布局
        /// </summary>
        private void LayOutCtrl()
        {
            ItemNameLable.Left = (this.Width - ItemNameLable.Width) / 2;
            ItemNameLable.Top = 10;

            this.PriceLabel.Top = this.Height - this.PriceLabel.Height - 10;
            this.OriginalPriceLabel.Top = this.Height - this.PriceLabel.Height - 10; 
            if (OriginalPriceLabel.Visible==true)
            {
                // Centres the two prices as one group with a 5-pixel gap. On a 290-wide tile with
                // labels 83 and 64 wide, Left = (290-83-64-5)/2 = 69, so the original price starts
                // at 69+83+5 = 157.
                PriceLabel.Left = (this.Width - PriceLabel.Width - OriginalPriceLabel.Width - 5) / 2;
                OriginalPriceLabel.Left = PriceLabel.Right + 5;
            }
            else
            {
                PriceLabel.Left = (this.Width - PriceLabel.Width) / 2;
            }
        }
    }
}

/*
 * Fills the item panel with recommended-product tiles, placed left to right and wrapped to a new
 * row when the next tile would not fit. Resizing the item panel recomputes the horizontal and
 * vertical gaps that the next InitItemList call uses; tiles already placed are not moved.
 * ClearItem disposes and removes every tile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    /// <summary>
    /// 猜你喜欢商品控件
    /// </summary>
    public partial class ProductsFeaturedCtrl : UserControl
    {
        private int Hw = 10;
        private int Vw = 10;
        private int HCount = 3;
        private int VCount = 3;

        public ProductsFeaturedCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Existing tiles are kept, so replacing the list needs ClearItem first. An item counts as
        /// promoted when PromotionFun is non-empty, and PromotionPrice is passed as the price to
        /// show.
        /// </summary>
        public void InitItemList(List<ItemRecommend> items)
        {
            int Left = Hw;
            int Top = Vw;
            for(int i=0;i<items.Count;i++)
            {
                ItemRecommend data = items[i];
                ProductChildCtrl childCtrl = Create(data.ItemName, data.PromotionPrice,data.RetailPrice,!string.IsNullOrEmpty(data.PromotionFun));
                childCtrl.Left = Left;
                childCtrl.Top = Top;
                this.ItemListPanel.Controls.Add(childCtrl);
                // Wraps when the space left after this tile and one gap is no wider than a tile;
                // the width used is this control's, not the item panel's. Placement stops once the
                // next row's top passes the control's height, and the remaining items are left
                // out.
                if (this.Width - (childCtrl.Right + Hw) <= childCtrl.Width)//换行
                {
                    Left = Hw;
                    Top = childCtrl.Bottom + Vw;
                    if (Top > this.Height)
                        return;
                }
                else
                {
                    Left = childCtrl.Right + Hw;   
                }
            }
        }
        /// <summary>
        /// 生成商品控件
        /// </summary>
        /// <param name="ItemName"></param>
        /// <param name="Price"></param>
        /// <param name="OriginalPrice"></param>
        /// <param name="IsPromotion"></param>
        /// <returns></returns>
        private ProductChildCtrl Create(string ItemName, double Price, double OriginalPrice, bool IsPromotion)
        {
            return new ProductChildCtrl(ItemName,Price,OriginalPrice,IsPromotion);
        }
        /// <summary>
        /// 清除所有list
        /// </summary>
        public void ClearItem()
        {
            for (int i = this.ItemListPanel.Controls.Count - 1; i >= 0; i--)
                this.ItemListPanel.Controls[i].Dispose();
            this.ItemListPanel.Controls.Clear();

        }

        private void ItemListPanel_Resize(object sender, EventArgs e)
        {
            LayOutCtrl();
        }

        /// <summary>
        /// 布局控件
        /// </summary>
        private void LayOutCtrl()
        {
            // At width 1097, HCount = 3 and Hspace = (1097-900)/7 = 28, so Hw = 38. A width under
            // 300 makes HCount 0 and the divisor 1.
            HCount = this.Width / 300;
            var Hspace = (this.Width - 300 * HCount)/ (HCount*2+1);
            
            Hw = Hspace + 10;

            VCount = this.Height / 110;
            var Vspace = (this.Height - 110 * VCount) / (VCount * 2 + 1);
            Vw = Vspace + 10;
        }
    }
}

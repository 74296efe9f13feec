/*
 * Shows the sale lines and totals on the customer-facing screen. At Load it fills ItemListPanel
 * with as many fixed-height empty rows as fit, and ShowDetails then copies the tail of the sale
 * list into those rows. Write-only properties push the count, discount and total into their labels
 * as two-decimal text. A one-second timer keeps the clock label current, and Resize recomputes the
 * list height and the QR position. ShowDetails does nothing until Load has created the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.RetailPos;
using BravoVo.UserControls;
using System.Threading;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    public partial class PaymentDetailsCtrl : UserControl
    {
        /// <summary>
        /// Number of row controls created in Load; it stays 0 before Load, and Resize does not
        /// change it.
        /// </summary>
        private int itemCount = 0;

        private System.Windows.Forms.Timer time;
        /// <summary>
        /// Each setter formats with "f2", so 3 shows as "3.00"; the constructor sets all three to
        /// 0.
        /// </summary>
        public double ItemsCount
        {
            set { TalleNia_Controls.CtrlTool.SetLableText(this.lblItemsCount, value.ToString("f2")); }
        }
        public double ItemsDiscount
        {
            set { TalleNia_Controls.CtrlTool.SetLableText(this.lblItemsDiscount, value.ToString("f2")); }
        }
        public double ItemsSum
        {
            set { TalleNia_Controls.CtrlTool.SetLableText(this.lblItemsSum, value.ToString("f2")); }
        }

        public PaymentDetailsCtrl()
        {
            InitializeComponent();

            //时间刷新
            this.time = new System.Windows.Forms.Timer();
            // Ticks once a second on the UI thread; it is stopped and disposed in Dispose.
            this.time.Interval = 1000;
            this.time.Tick += time_Tick;
            this.time.Start();

            ItemsCount = 0;
            ItemsDiscount = 0;
            ItemsSum = 0;
        }

        void time_Tick(object sender, EventArgs e)
        {
            TalleNia_Controls.CtrlTool.SetLableText(label_time, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private int itemHeight = 35; //单行商品高度
        public void ShowDetails(List<ItemSellDetailEntry> itemList)
        {
            // Shows only the last itemCount entries. With 7 rows and 10 entries, startIndex is 3,
            // so the rows show entries 3 to 9; with 4 entries, startIndex is 0 and rows 4 to 6 are
            // cleared.
            int startIndex = itemList.Count - itemCount < 0 ? 0 : itemList.Count - itemCount;
            // Relies on ItemListPanel holding only the rows added in Load, in that order, so row i
            // - startIndex matches entry i.
            List<ItemSellDetailEntryD> itemDList = ItemListPanel.Controls.Cast<ItemSellDetailEntryD>().ToList();
            for (int i = startIndex; i < (startIndex + itemCount); i++)
            {
                ItemSellDetailEntryD itemSellD = itemDList[i - startIndex];
                itemSellD.Width = EntryWidth;
                //装载数据
                if (itemList.Count > i)
                {
                    itemSellD.SeqNum = itemList[i].SeqNum;
                    itemSellD.ItemName = itemList[i].ItemName;
                    itemSellD.ItemQuantity = Math.Round(itemList[i].ItemQuantity, 3);
                    itemSellD.ItemPromotionPrice = itemList[i].ItemSellprice;
                    itemSellD.ItemPriceSum = itemList[i].ItemPriceSum;
                }
                else //清除余下条
                {
                    itemSellD.ClearCon();
                }
            }
        }

        private void LayoutCtrl()
        {
            // The extra 1 pixel is the panel3 divider; at the default height this gives 453 - 32 -
            // 150 - 1 = 270.
            ItemListPanel.Height = this.Height - TitleTableLayoutPanel.Height - panel2.Height - 1;

            picBoxQRCode.Left = panel2.Width - picBoxQRCode.Width - 50;

            label_shopName.Left = picBoxQRCode.Left - 8;
        }

        private void PaymentDetailsCtrl_Resize(object sender, EventArgs e)
        {
            this.LayoutCtrl();
        }

        private void PaymentDetailsCtrl_Load(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(Application.StartupPath + "\\DoubleScreen_QRCode.png"))
            {
                this.picBoxQRCode.BackgroundImage = new Bitmap(Application.StartupPath + "\\DoubleScreen_QRCode.png");
            }

            //初始化空商品条
            itemCount = ItemListPanel.Height / itemHeight;
            // Rows fit by integer division, e.g. 270 / 35 gives 7 rows stacked from y = 0 in
            // 35-pixel steps; the panel height is read only here.
            for (int i = 0; i < itemCount; i++)
            {
                ItemSellDetailEntryD itemSellD = new ItemSellDetailEntryD();
                itemSellD.Location = new Point(0, i * itemHeight);
                itemSellD.Width = EntryWidth;
                itemSellD.Height = itemHeight;

                ItemListPanel.Controls.Add(itemSellD);
            }
        }

        /// <summary>
        /// Row width is the list panel width less 2 pixels, never below 0.
        /// </summary>
        private int EntryWidth
        {
            get
            {
                int width = ItemListPanel.Width - 2;

                if (width < 0)
                {
                    width = 0;
                }

                return width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The timer is stopped and disposed whatever the disposing flag is.
            if (time != null)
            {
                this.time.Stop();
                this.time.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}

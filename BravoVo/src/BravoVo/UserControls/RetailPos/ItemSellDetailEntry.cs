using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using JalnoVo;

namespace BravoVo.UserControls.RetailPos
{
    /// <summary>
    /// 销售列表中的一行商品：序号、名称、条码、数量、售价、金额。行上保存该商品在本单中的
    /// 价格状态（ItemPriceStatus）、促销、会员价、导购员等，结算和打印读取这些值。
    /// 点击行或“…”触发 Click（选中行并打开管理面板），点击管理面板上的功能按钮触发 ItemManageClick（sender 为该按钮）。
    /// </summary>
    public class ItemSellDetailEntry : UserControl
    {
        public static Font AllFont = new Font("微软雅黑", 12F);

        public Label labSeqNum = new Label();
        public Label labItemName = new Label();
        public Label labItemBarcode = new Label();
        public Label labQuantity = new Label();
        public Label labSellprice = new Label();
        public Label labPriceSum = new Label();
        public Label labAssisent = new Label();
        public Label labManage = new Label();
        public FlowLayoutPanel panManage = new FlowLayoutPanel();

        public event EventHandler ItemManageClick;

        private int seqNum;
        private double itemQuantity;
        private double itemSellprice;
        private double itemPriceSum;
        private bool isHighLight;
        private bool isHasManage;
        private string itemName = "";

        public string ItemId { get; set; }
        public string PromotionFlag { get; set; }
        public string PickUpType { get; set; }
        public double RetailPrice { get; set; }
        public string AllPromotionSheet { get; set; }
        public string ValuationFlag { get; set; }
        public string ItemClsId { get; set; }
        public string ItemBrandId { get; set; }
        public double UnitFactor { get; set; }
        public string IsOnlineGiftItem { get; set; }
        public double SubAmt { get; set; }
        public string FreshFlag { get; set; }
        public string UnitName { get; set; }
        public double PromotionIntegral { get; set; }
        public string CommisionOper { get; set; }
        public string SellWay { get; set; }
        public double ItemBoxWeight { get; set; }
        public string DiscountCode { get; set; }
        public string SubName { get; set; }
        public bool IsItemBarcodeUnit { get; set; }
        public string Memo { get; set; }
        public double YsDiscountAmt { get; set; }
        public double YsDiscountReturnAmt { get; set; }
        public string SerialNumberFlag { get; set; }
        public string PromotionModel { get; set; }
        public string AssistantId { get; set; }
        public double ActualQty { get; set; }
        public double OriginalPrice { get; set; }
        public string VoucherSequence { get; set; }
        public bool IsPrefProduct { get; set; }
        public string UnitId { get; set; }
        public bool IsFreshDiscountCode { get; set; }
        public string DiscountItemId { get; set; }
        public string DiscountItemClsId { get; set; }
        public double ActualPrice { get; set; }
        public double CommissionAmt { get; set; }
        public string ItemSize { get; set; }
        public string PromotionSheet { get; set; }
        public double TaxRate { get; set; }
        public double PromotionPrice { get; set; }
        public string PromotionFun { get; set; }
        public string YsCashGiftNo { get; set; }
        public string AssistantName { get; set; }
        public string InvoiceFlag { get; set; }
        public double Integral { get; set; }
        public string ItemBarcode { get; set; }
        public string PromotionHidden { get; set; }
        public string ItemGuid { get; set; }
        public bool IsItemBarodeUnit { get; set; }
        public bool IsFresh { get; set; }
        public string ItemAssisentId { get; set; }
        public double PurchasePrice { get; set; }
        public bool ReturnByPrimary { get; set; }
        public string ReuseFlag { get; set; }
        public double DiscountValue { get; set; }
        public double MinRetailPrice { get; set; }
        public bool IsVipPrice { get; set; }
        public string GiftNo { get; set; }
        public bool ChangeItem { get; set; }
        public string DiscountFlag { get; set; }
        public string PresentFlag { get; set; }
        public string ParentId { get; set; }
        public double NoDealRetailPrice { get; set; }
        public string DeliveryBranchId { get; set; }
        public decimal PresentQty { get; set; }
        /// <summary>买赠分配赠品时的排序值：计重商品为行金额，其余为单价。</summary>
        public double PresentSort { get; set; }
        public string PosPrintFlag { get; set; }
        public string ShelfLife { get; set; }
        public string ItemBrandName { get; set; }
        public string ItemClsName { get; set; }
        /// <summary>品牌促销按此值（商品的品牌编号）匹配。</summary>
        public string BrandGuids { get; set; }
        /// <summary>类别促销按此值（商品的类别编号）匹配。</summary>
        public string ItemClsGuid { get; set; }
        /// <summary>价签条码（计重标签为重量码，否则为数量码）。</summary>
        public string ResultCode13 { get; set; }

        private Item sourceItem;

        /// <summary>建行时的商品资料（拆分行时据此再加一行）。</summary>
        public Item GetItemInfo()
        {
            return this.sourceItem;
        }

        /// <summary>行恢复到列表时（如取单）按当前字体重设各列。</summary>
        public void SetKeyAndTouchStyle()
        {
            foreach (Control c in this.Controls)
            {
                c.Font = AllFont;
            }
            this.labItemBarcode.Font = new Font(AllFont.FontFamily, 9F);
        }
        public string ItemInfo { get; set; }
        public bool IsHasManage
        {
            get { return this.isHasManage; }
            set
            {
                this.isHasManage = value;
                this.panManage.Bounds = new Rectangle(this.Width - this.panManage.Width, 0, this.panManage.Width, this.Height);
                this.panManage.Visible = value;
                this.panManage.BringToFront();
            }
        }
        public string PromotionAmtFlag { get; set; }
        public double ShresholdAmt { get; set; }
        public string AllowPromotionFlag { get; set; }
        public string ItemPromotionId { get; set; }

        public ItemElePriceStatus ItemPriceStatus { get; set; }

        public ItemSellDetailEntry()
        {
            this.ItemGuid = Guid.NewGuid().ToString();
            this.ItemPriceStatus = ItemElePriceStatus.N;
            this.PromotionFlag = "0";
            this.PresentFlag = "0";
            this.Height = 60;
            // Docking runs from the last added control to the first: the sequence number (left), then the right-hand
            // columns from the outside in, and the name fills what is left, so a row reads like the list's header
            // (name, quantity, price, subtotal).
            Label[] cols = { this.labSeqNum, this.labItemName, this.labQuantity, this.labSellprice, this.labPriceSum, this.labManage };
            int[] widths = { 30, 0, 55, 75, 75, 25 };
            foreach (int i in new[] { 1, 2, 3, 4, 5, 0 })
            {
                cols[i].Dock = widths[i] == 0 ? DockStyle.Fill : (i == 0 ? DockStyle.Left : DockStyle.Right);
                if (widths[i] > 0) cols[i].Width = widths[i];
                cols[i].TextAlign = i == 1 ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter;
                cols[i].Font = AllFont;
                cols[i].BackColor = Color.Transparent;
                if (cols[i] != this.labManage) cols[i].Click += (s, e) => this.OnClick(e);
                this.Controls.Add(cols[i]);
            }
            this.labManage.Text = "…";
            this.labManage.Click += (s, e) => this.OnClick(e);
            // 管理面板：本行的商品功能，按钮名为一个字母加功能编号（RetailFun），销售界面据此调用；选中行时（IsHasManage）显示
            this.panManage.Visible = false;
            this.panManage.Size = new Size(4 * 54, this.Height);
            foreach (string fun in new[] { "10001,数量", "10003,改价", "10002,折扣", "10005,删除" })
            {
                labButton btn = new labButton { Name = "m" + fun.Split(',')[0], labText = fun.Split(',')[1], labFont = AllFont, Size = new Size(48, this.Height - 6) };
                btn.BackColor = Color.FromArgb(100, 170, 255);
                btn.labForeColor = Color.White;
                btn.Click += (s, e) => { this.IsHasManage = false; if (this.ItemManageClick != null) this.ItemManageClick(s, e); };
                this.panManage.Controls.Add(btn);
            }
            this.Controls.Add(this.panManage);
            this.labItemBarcode.Dock = DockStyle.Bottom;
            this.labItemBarcode.Height = 18;
            this.labItemBarcode.ForeColor = Color.Gray;
            this.labAssisent.Dock = DockStyle.Bottom;
            this.labAssisent.Height = 0;
            this.labItemName.Controls.Add(this.labItemBarcode);
        }

        /// <summary>由商品建一行；index 为行在列表中的位置（序号为 index + 1）。</summary>
        public ItemSellDetailEntry(Item item, int index) : this()
        {
            this.SeqNum = index + 1;
            this.sourceItem = item;
            this.ItemId = item.Id;
            this.ItemClsId = item.ItemClsId;
            this.ItemClsName = item.ItemClsName;
            this.ItemClsGuid = item.ItemClsId;
            this.ItemBrandId = item.ItemBrandId;
            this.ItemBrandName = item.ItemBrandName;
            this.BrandGuids = item.ItemBrandId;
            this.ValuationFlag = item.ValuationFlag;
            this.UnitId = item.UnitId;
            this.UnitName = item.UnitName;
            this.SubName = item.SubName;
            this.ItemSize = item.ItemSize;
            this.PosPrintFlag = item.PosPrintFlag;
            this.ShelfLife = item.ShelfLife;
            this.Memo = item.Memo;

            this.ItemName = item.ItemName;
            this.ItemBarcode = item.BarCode;
            this.RetailPrice = item.RetailPrice;
            this.ItemQuantity = item.ItemQty;
            this.ItemSellprice = item.ItemSellprice != 0 ? item.ItemSellprice : item.RetailPrice;
            this.ItemPriceSum = Math.Round(this.ItemQuantity * this.ItemSellprice, 2);
            this.IsFresh = item.IsFresh;
            this.IsItemBarodeUnit = item.IsItemBarcodeUnit;
            this.MinRetailPrice = item.MinRetailPrice;
            this.AllPromotionSheet = item.AllPromotionSheet;
            this.UnitFactor = item.UnitFactor;
            this.SubAmt = item.SubAmt;
            this.FreshFlag = item.FreshFlag;
            this.PromotionIntegral = item.PromotionIntegral;
            this.ItemBoxWeight = item.ItemBoxWeight;
            this.IsItemBarcodeUnit = item.IsItemBarcodeUnit;
            this.SerialNumberFlag = item.SerialNumberFlag;
            this.OriginalPrice = item.OriginalPrice;
            this.VoucherSequence = item.VoucherSequence;
            this.PromotionPrice = item.PromotionPrice;
            this.PurchasePrice = item.PurchasePrice;
            this.ReturnByPrimary = item.ReturnByPrimary;
            // An 18-digit scale code priced by its code: the line is priced by the scale (status I) from the code's
            // price, which leftList.UpdateItemPrice keeps instead of the item record's price.
            if (item.Is_18_CodePrice)
            {
                this.ItemPriceStatus = ItemElePriceStatus.I;
                this.NoDealRetailPrice = item.RetailPrice;
            }
        }

        public int SeqNum { get { return this.seqNum; } set { this.seqNum = value; this.labSeqNum.Text = value.ToString(); } }
        public string ItemName { get { return this.itemName; } set { this.itemName = value ?? ""; this.labItemName.Text = this.itemName; } }
        public double ItemQuantity { get { return this.itemQuantity; } set { this.itemQuantity = value; this.labQuantity.Text = value.ToString("0.###"); } }
        public double ItemSellprice { get { return this.itemSellprice; } set { this.itemSellprice = value; this.labSellprice.Text = value.ToString("f2"); } }
        public double ItemPriceSum { get { return this.itemPriceSum; } set { this.itemPriceSum = value; this.labPriceSum.Text = value.ToString("f2"); } }

        public bool IsHighLight
        {
            get { return this.isHighLight; }
            set { this.isHighLight = value; this.BackColor = value ? Color.FromArgb(219, 238, 255) : Color.White; }
        }
    }
}

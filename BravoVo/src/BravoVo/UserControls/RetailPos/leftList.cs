/*
 * Keeps the current sale as a list of ItemSellDetailEntry rows inside ItemListPanel, and works out
 * the totals shown under it. Every lookup re-reads ItemListPanel.Controls; there is no separate
 * list of lines. AddItem merges a scanned item into a matching row or appends a new one.
 * UpdateItemPrice re-prices all rows of one item through several stages, merges duplicates, then
 * calls SumItemListAmt, which rounds each line total, rewrites the TempRetail store, refreshes the
 * labels and raises ItemSumEvent. DeleteItem, QuantityChange, InputPrice and DiscountByCode act on
 * the highlighted row and end in one of those two methods, while SaveItemList and
 * reductionItemList snapshot and restore rows by position.
 */
using DorraVik;
using MiraRen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using JalnoVo;
using System.Drawing;
using BravoVo.MenuSetting;
using BravoVo.FuctionForm;
using Quanerel.Core;
using CybeLix;
using BravoVo.RetailPos;
using PelroTor;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using RetailPosForm = BravoVo.RetailPos.RetailPosForm;

namespace BravoVo.UserControls.RetailPos
{
    public partial class leftList : UserControl
    {
        /// <summary>
        /// Raised at the end of every SumItemListAmt call with null sender and null arguments, so a
        /// handler has to read the new totals back from this control's public labels.
        /// </summary>
        public event EventHandler ItemSumEvent;
        /// <summary>
        /// Raised by ele_ItemManageClick whenever a row raises its own ItemManageClick; the row
        /// arrives as the sender.
        /// </summary>
        public event EventHandler ItemManagerEvent;
        /// <summary>
        /// Set by DeleteItem to the removed row's zero-based index, with 0 turned into 1.
        /// UpdateItemPrice reads it as a 1-based SeqNum to re-highlight. Example: deleting the
        /// third row stores 2, and SeqNum 2 is the row that stood just above it.
        /// </summary>
        private int _deletedIndex;
        /// <summary>
        /// Per-row snapshot of field values as strings. SaveItemList fills it, reductionItemList
        /// writes it back by position, and Clear empties it.
        /// </summary>
        List<Dictionary<string, string>> itemdicList = new List<Dictionary<string, string>>();
        /// <summary>
        /// Defaults to "-1". QuantityChange enforces the returnable-quantity limit when this is "1"
        /// and the setting Retail_ReturnItem_ByRetailId is "2".
        /// </summary>
        private string retailReturnFlag = "-1";

        /// <summary>
        /// Lets the owning form mark whether the current sale is a return against an earlier
        /// receipt; see QuantityChange.
        /// </summary>
        public string RetailReturnFlag
        {
            get { return retailReturnFlag; }
            set { this.retailReturnFlag = value; }
        }

        /// <summary>
        /// 列表下方的实收金额区
        /// </summary>
        public Panel panReceive
        {
            // panel7 is the cell that holds ucReceiveAmt in the receive row of the touch layout.
            get { return this.panel7; }
        }

        public leftList()
        {
            InitializeComponent();
            // Gives the four amount displays the hideamt resource as their background before any
            // value is written to them.
            this.ucLabSumPromotionPrice.BackgroundImage = Properties.Resources.hideamt;
            this.lKeyItemSumAmt.BackgroundImage = Properties.Resources.hideamt;
            this.lKeyDiscount.BackgroundImage = Properties.Resources.hideamt;
            this.ucReceiveAmt.BackgroundImage = Properties.Resources.hideamt;
            // The duty date is always filled in here; leftList_Load decides whether it is shown.
            lbDutyTime.Text = _SysSetting.DutyTime;
            this.lbDutyTimetitle.BackColor = Color.Transparent;

            // Supplies the window width and the header fonts and colours; the key-retail branch
            // below is the only place that reads them.
            RetailPosForm.SystemStyle systemStyle = new RetailPosForm.SystemStyle(); 
            // Key-retail layout: rows 4 and 5 (the receive row and the touch summary) collapse to
            // zero height and row 6 (keyTableLayoutPanel) gets 60 pixels. The constructor is the
            // only place these row heights are set.
            if (_SysSetting.RetailStyle.IsKeyRetail)
            {
                this.tableLayoutPanel1.RowStyles[4] = new RowStyle(SizeType.Absolute, 0);
                this.tableLayoutPanel1.RowStyles[5] = new RowStyle(SizeType.Absolute, 0);
                this.tableLayoutPanel1.RowStyles[6] = new RowStyle(SizeType.Absolute, 60);

                // On windows at least 1024 wide the header columns are widened: sequence 50,
                // barcode 200, name takes the remaining width, quantity, original price and price
                // 125 each, and subtotal 140.
                if (systemStyle.WindowFormWidth >= 1024)
                {
                    this.tableLayoutPanel5.ColumnStyles[0] = new ColumnStyle(SizeType.Absolute, 50);
                    this.tableLayoutPanel5.ColumnStyles[1] = new ColumnStyle(SizeType.Absolute, 200);
                    this.tableLayoutPanel5.ColumnStyles[2] = new ColumnStyle(SizeType.Percent, 100);
                    this.tableLayoutPanel5.ColumnStyles[3] = new ColumnStyle(SizeType.Absolute, 125);
                    this.tableLayoutPanel5.ColumnStyles[4] = new ColumnStyle(SizeType.Absolute, 125);
                    this.tableLayoutPanel5.ColumnStyles[5] = new ColumnStyle(SizeType.Absolute, 125);
                    this.tableLayoutPanel5.ColumnStyles[6] = new ColumnStyle(SizeType.Absolute, 140);
                }
                this.label1.Margin = new Padding(0, 0, 51, 0);
                // Chained assignment gives all seven header labels the same colour and, on the
                // next line, the same font from SystemStyle.
                label8.ForeColor = this.label9.ForeColor = this.label2.ForeColor = this.label1.ForeColor = this.label12.ForeColor = this.label14.ForeColor = this.label3.ForeColor = systemStyle.KeyItemListTitleFontColor;
                label8.Font = label9.Font = label3.Font = label14.Font = label12.Font = label1.Font = label2.Font = systemStyle.ItemListTitleChinaFont;
            }
            else
            {
                // Touch layout: the receive row (36) and the summary row (60) are shown and the
                // key summary row is hidden. In the header, the sequence, name and original-price
                // columns collapse to zero width. The barcode column takes the remaining width and
                // is relabelled below. Quantity, price and subtotal get 61, 65 and 80 pixels.
                this.tableLayoutPanel1.RowStyles[4] = new RowStyle(SizeType.Absolute, 36);
                this.tableLayoutPanel1.RowStyles[5] = new RowStyle(SizeType.Absolute, 60);
                this.tableLayoutPanel1.RowStyles[6] = new RowStyle(SizeType.Absolute, 0);
                this.tableLayoutPanel5.ColumnStyles[0] = new ColumnStyle(SizeType.Absolute, 0);
                this.tableLayoutPanel5.ColumnStyles[1] = new ColumnStyle(SizeType.Percent, 100);
                this.tableLayoutPanel5.ColumnStyles[2] = new ColumnStyle(SizeType.Absolute, 0);
                this.tableLayoutPanel5.ColumnStyles[3] = new ColumnStyle(SizeType.Absolute, 61);
                this.tableLayoutPanel5.ColumnStyles[4] = new ColumnStyle(SizeType.Absolute, 0);
                this.tableLayoutPanel5.ColumnStyles[5] = new ColumnStyle(SizeType.Absolute, 65);
                this.tableLayoutPanel5.ColumnStyles[6] = new ColumnStyle(SizeType.Absolute, 80);
                label1.Text = "商品";
            }
            // Practice mode shows background "2". Every other case uses "0", which clears the
            // background image.
            if (_SysSetting.IsPracticeModel)
            {
                SetRetailBackgroundImage("2");
            }
            else
            {
                SetRetailBackgroundImage("0");

            }
            // The up and down arrows start hidden. SetElementHeight shows them once the rows are
            // taller than panCon, but only outside key-retail mode.
            this.tableLayoutPanel2.Visible = false;
        }

        /// <summary>
        /// Adds up ItemQuantity over rows with the same item id and barcode whose quantity has the
        /// same sign as num and whose price status is N or B, the only statuses the promotion
        /// stages re-price. Example: rows +2 (N), +3 (B), +1 (C) and -1 (N) give 5 for a positive
        /// num and -1 for a negative one.
        /// </summary>
        public Double GetItemCXcount(string ItemId, string Barcode, Double num)
        {
            return (from a in ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                    where a.ItemId == ItemId && a.ItemBarcode == Barcode && (num > 0 ? a.ItemQuantity > 0 : a.ItemQuantity < 0)
                          && (a.ItemPriceStatus == ItemElePriceStatus.N || a.ItemPriceStatus == ItemElePriceStatus.B)
                    select a.ItemQuantity).Sum();

        }
        /// <summary>
        /// Total in base units across every barcode of the item for one pick-up type, counting only
        /// rows whose quantity has the same sign as itemNum. Example: two packs with factor 12 plus
        /// three singles give 27. QuantityChange passes this to the stock check.
        /// </summary>
        public Double GetItemAllCount(string ItemId, string PickUpType, Double itemNum)
        {
            return (from a in ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                    where a.ItemId == ItemId && a.PickUpType == PickUpType && (itemNum > 0 ? a.ItemQuantity > 0 : a.ItemQuantity < 0)
                    select a.ItemQuantity * a.UnitFactor).Sum();

        }
        public ItemSellDetailEntry AddItem(Item itemObj, string SellWay, bool isNoMerge = false)
        {

            // Adding an item does not price it. Callers such as UpdateItemPrice set or recompute
            // the price after this returns.
            Share.DebugLog("开始商品到列表", true);
            // When the setting SysNoMerge is "1", every add creates its own row; UpdateItemPrice
            // also skips its merge step.
            bool isItemBarodeNoMerge = BufferList.GetSysSettingById("SysNoMerge").Value == "1";
            // Merge candidates: the same item and barcode, a quantity of the same sign, not fresh,
            // the default pick-up type, and price status N or B. Rows that are manually priced,
            // scale-priced or returned therefore never absorb a new scan.
            List<ItemSellDetailEntry> itemSellDetailEntrys = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == itemObj.Id
                && ((itemObj.ItemQty > 0 ? a.ItemQuantity > 0 : a.ItemQuantity < 0) && a.IsFresh == false && a.PickUpType == RetailPageBase.ItemDefaultPickUpType
                && (a.ItemPriceStatus == ItemElePriceStatus.N || a.ItemPriceStatus == ItemElePriceStatus.B) && a.ItemBarcode == itemObj.BarCode)
            ).ToList();
            Share.DebugLog("开始创建控件", true);
            ItemSellDetailEntry itemEntry = null;
            // 生鲜从购物秤上过来的不组合
            if (itemObj.IsFresh || itemSellDetailEntrys.Count == 0 || (itemObj.ValuationFlag == "1" && !itemObj.IsItemBarcodeUnit) || itemObj.RetailSetPriceFlag == "1" || isNoMerge || isItemBarodeNoMerge)
            {
                // A new row is created for fresh items from the scale, when no candidate exists,
                // for weight-valued items that are not package barcodes, when RetailSetPriceFlag
                // is "1", and when merging is turned off by the caller or by the setting. The
                // current control count is passed in as the position argument.
                itemEntry = new ItemSellDetailEntry(itemObj, this.ItemListPanel.Controls.Count);

                itemEntry.Click += ele_RetailClick;
                itemEntry.ItemManageClick += ele_ItemManageClick;
                // Rows are sized to the list width so that each row fills one line of the top-down
                // flow panel.
                itemEntry.Width = ItemListPanel.Width;
                itemEntry.PickUpType = RetailPageBase.ItemDefaultPickUpType;

                // The row joins the panel before the assistant and promotion fields are set. Later
                // queries over Controls therefore see it straight away.
                this.ItemListPanel.Controls.Add(itemEntry);
                if (!string.IsNullOrEmpty(AssistantSets.AssistantId))
                {
                    itemEntry.ItemAssisentId = AssistantSets.AssistantId;
                }
                itemEntry.PromotionHidden = itemObj.promotionsheet;
                itemEntry.AllPromotionSheet = itemObj.AllPromotionSheet;
            }
            else
            {
                // Merging goes into the last matching row. Its quantity grows and its sum is
                // recomputed at the existing sell price, while the promotion sheet fields are
                // replaced with those of the incoming item.
                itemEntry = itemSellDetailEntrys.Last();
                itemEntry.ItemQuantity += itemObj.ItemQty;
                itemEntry.ItemPriceSum = itemEntry.ItemQuantity * itemEntry.ItemSellprice;
                itemEntry.PromotionHidden = itemObj.promotionsheet;
                itemEntry.AllPromotionSheet = itemObj.AllPromotionSheet;
            }
            // The flag is only ever raised here, never cleared, so a merged row keeps a "1" it
            // already had even if the new sheet is empty.
            if (!String.IsNullOrEmpty(itemEntry.PromotionHidden))
            {
                itemEntry.PromotionFlag = "1";
            }
            Share.DebugLog("开始创建控件", true);
            // Highlights the added or merged row and scrolls it into view.
            SetElementHeight(itemEntry);
            // Passes a '#'-separated record (name, barcode, quantity, price and sum) to
            // MainMenuForm.vsc with the tag "Item".
            MenuSetting.MainMenuForm.vsc.Show(itemEntry.ItemName + "#" + itemEntry.ItemBarcode + "#" + itemEntry.ItemQuantity.ToString() + "#" + itemEntry.ItemSellprice.ToString() +
            "#" + itemEntry.ItemPriceSum.ToString(), "Item");
            // The row is returned so that UpdateItemPrice can overwrite its quantity, price and
            // status after a multiple-special split.
            return itemEntry;

        }
        public void ele_ItemManageClick(object sender, EventArgs e)
        {
            // This is only a pass-through: the clicked row itself is forwarded as the sender.
            if (ItemManagerEvent != null)
            {
                ItemManagerEvent.Invoke(sender, e);
            }
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ele_RetailClick(object sender, EventArgs e)
        {
            // A click clears the first row that has IsHasManage before setting it on the clicked
            // row, so at most one row carries the flag. SetElementHeight then moves the highlight
            // to this row.
            ItemSellDetailEntry itemEntry = sender as ItemSellDetailEntry;
            List<ItemSellDetailEntry> selectedItemEntrys = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHasManage).ToList();
            if (selectedItemEntrys != null && selectedItemEntrys.Count() > 0)
            {
                selectedItemEntrys.First().IsHasManage = false;
            }
            itemEntry.IsHasManage = true;
            SetElementHeight(itemEntry);

            // The customer display shows the clicked row's unit price, to two decimals, only when
            // Pos_CustomerDisplay_ShowInfo is "PRICE".
            string strVal = App_Code.BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;
            if (!string.IsNullOrEmpty(strVal) && strVal == "PRICE")
            {
                MenuSetting.MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(itemEntry.ItemSellprice.ToString("f2"), strVal);

            }
        }

        /// <summary>
        /// 更改商品价格
        /// </summary>
        public void UpdateItemPrice(string itemId, string barcode, Double num, Vip vipMain, bool isItemBarcodeUnit, bool isPay = false, bool VipPriceFlag = true)
        {
            // Re-prices the rows of one item and barcode in stages. First the promotion tiers are
            // split. Then come the multiple-special price, the scale-priced rows and the discount
            // codes. Duplicates are merged and the rows renumbered, the highlight is restored, and
            // SumItemListAmt runs. The num argument only sets the direction (sale or return); the
            // quantity comes from the rows themselves.
            Share.DebugLog("取价函数开始", true);

            ItemBLL itemBll = new ItemBLL();
            Share.DebugLog("开始查询商品信息(读取本地库)", true);
            // The item is reloaded from the local store. First() throws InvalidOperationException
            // if the query returns nothing.
            Item itemObj = itemBll.SelectItem(User.posBranchId, itemId, "", true, "", "", false, false).First();
            Share.DebugLog("获取商品需要促销的数量", true);
            // The promotion engine prices the combined quantity rather than a single row. Example:
            // rows of +2 and +3 give ItemQty 5.
            itemObj.ItemQty = GetItemCXcount(itemObj.Id, barcode, num);

            ItemBarcodeUnit itemBarcodeUnit = null;
            // For a package barcode, the barcode, unit, factor and prices are replaced with the
            // package's, so the matching and pricing below work per package.
            if (isItemBarcodeUnit)
            {
                Share.DebugLog("获取读取商品大包装(读取本地库)", true);
                itemBarcodeUnit = itemBll.SelectItemBarcodeUnit(barcode, User.posBranchId);
                if (itemBarcodeUnit != null)
                {
                    itemObj.BarCode = itemBarcodeUnit.BarCode;
                    itemObj.IsItemBarcodeUnit = true;
                    itemObj.UnitId = itemBarcodeUnit.UnitId;
                    itemObj.UnitFactor = itemBarcodeUnit.UnitFactor;
                    itemObj.UnitName = itemBarcodeUnit.UnitName;
                    itemObj.BranchPrice = itemBarcodeUnit.BranchPrice;
                    itemObj.RetailPrice = itemBarcodeUnit.RetailPrice;
                    itemObj.ItemName = itemBarcodeUnit.BarCodeName;
                    if (String.IsNullOrEmpty(itemBarcodeUnit.BarCodeName))
                    {
                        itemObj.ItemName = itemObj.ItemName + "(" + itemObj.UnitName + ")";
                    }
                    else
                    {
                        itemObj.ItemName = itemBarcodeUnit.BarCodeName;
                    }
                }
            }
            // These are the rows that will be re-priced: the same id and barcode (the package
            // barcode when one was loaded), the same sign as num, status N or B. They are visited
            // in panel order.
            List<ItemSellDetailEntry> itemEntrys = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == itemObj.Id && a.ItemBarcode == itemObj.BarCode && (num > 0 ? a.ItemQuantity > 0 : a.ItemQuantity < 0)
                   && (a.ItemPriceStatus == ItemElePriceStatus.N || a.ItemPriceStatus == ItemElePriceStatus.B)).ToList();

            Share.DebugLog("获取促销数据", true);//有可能调取接口

            // The code reads First() as the promoted tier (price, quantity budget, sheet ids) and
            // Last() as the price for quantity beyond that budget. With a single record both are
            // the same record. An empty list makes First() throw.
            List<ItemrecordModel> itemrecordModels = new PromotionManage().GetItemPricebyPromotion(User.posBranchId, vipMain, itemObj, isPay, VipPriceFlag);

            Share.DebugLog("获取促销数据完成", true);
            // Remaining promoted quantity, used up row by row in panel order.
            Double itemQuantity = itemrecordModels.First().ItemQuantity;
            foreach (ItemSellDetailEntry sellEntry in itemEntrys)
            {
                // The whole row fits in the budget, so it takes the First price and sheet. Status
                // is B when the sheet id is non-empty and N otherwise. The budget then shrinks by
                // the row's absolute quantity.
                if (Math.Abs(sellEntry.ItemQuantity) <= itemQuantity)
                {
                    sellEntry.ItemSellprice = itemrecordModels.First().ItemPrice;
                    sellEntry.ItemPriceSum = sellEntry.ItemQuantity * sellEntry.ItemSellprice;
                    sellEntry.ItemPriceStatus = itemrecordModels.First().PromotionSheetId.Length > 0 ? ItemElePriceStatus.B : ItemElePriceStatus.N;
                    sellEntry.PromotionFlag = itemrecordModels.First().PromotionSheetId.Length > 0 ? "1" : "0";
                    sellEntry.PromotionHidden = itemrecordModels.First().PromotionSheetId;
                    sellEntry.AllPromotionSheet = itemrecordModels.First().AllPromotionSheetId;
                    itemQuantity -= Math.Abs(sellEntry.ItemQuantity);
                }
                else if (itemQuantity > 0)
                {
                    // The row straddles the budget, so it is split. Example: budget 3 on a row of
                    // 5. The row becomes 3 at the First price. The remaining 2 become a new row at
                    // the Last price, or are added to a matching existing row. The budget then
                    // drops to 0.
                    Double itemQuantity1 = Math.Abs(sellEntry.ItemQuantity);
                    sellEntry.ItemSellprice = itemrecordModels.First().ItemPrice;
                    // The sign comes from the summed quantity in itemObj.ItemQty, so a return row
                    // stays negative after the split.
                    sellEntry.ItemQuantity = itemQuantity * itemObj.ItemQty / Math.Abs(itemObj.ItemQty);
                    sellEntry.ItemPriceSum = sellEntry.ItemQuantity * sellEntry.ItemSellprice;
                    sellEntry.ItemPriceStatus = itemrecordModels.First().PromotionSheetId.Length > 0 ? ItemElePriceStatus.B : ItemElePriceStatus.N;
                    sellEntry.PromotionFlag = itemrecordModels.First().PromotionSheetId.Length > 0 ? "1" : "0";
                    sellEntry.PromotionHidden = itemrecordModels.First().PromotionSheetId;
                    sellEntry.AllPromotionSheet = itemrecordModels.First().AllPromotionSheetId;

                    // The remainder is formatted to four decimals before the zero test, so a
                    // floating residue such as 2.5 minus 2.4999999 does not create an almost empty
                    // row.
                    if (Quanerel.Core.BaseUtil.VarToFloat(((itemQuantity1 - itemQuantity) * itemObj.ItemQty / Math.Abs(itemObj.ItemQty)).ToString("f4")) != 0)
                    {

                        // The split-off part is built from a fresh copy of the item. It carries
                        // over the package unit fields and the original row's pick-up type and
                        // assistant.
                        Item item = new ItemBLL().SelectItem(User.posBranchId, itemObj.Id, "", true, "", "", false, false).First();
                        item.ItemQty = (itemQuantity1 - itemQuantity) * itemObj.ItemQty / Math.Abs(itemObj.ItemQty);
                        item.ItemSellprice = itemrecordModels.Last().ItemPrice;
                        item.UnitId = itemObj.UnitId;
                        item.UnitName = itemObj.UnitName;
                        item.PickUpType = sellEntry.PickUpType;
                        item.AssistantId = sellEntry.ItemAssisentId;
                        item.BarCode = itemObj.BarCode;
                        item.RetailPrice = itemObj.RetailPrice;
                        item.UnitFactor = itemObj.UnitFactor;
                        item.ItemName = itemObj.ItemName;
                        item.SubName = itemObj.SubName;
                        item.IsItemBarcodeUnit = itemObj.IsItemBarcodeUnit;
                        ItemSellDetailEntry itemEntry = new ItemSellDetailEntry(item, ItemListPanel.Controls.Count);
                        itemEntry.PromotionFlag = itemrecordModels.Last().PromotionSheetId.Length > 0 ? "1" : "0";
                        itemEntry.Width = sellEntry.Width;
                        itemEntry.Click += ele_RetailClick;
                        itemEntry.ItemManageClick += ele_ItemManageClick;
                        // The split-off part is not highlighted, so the selection stays where it
                        // was.
                        itemEntry.IsHighLight = false;
                        itemEntry.PromotionHidden = itemrecordModels.Last().PromotionSheetId;
                        itemEntry.AllPromotionSheet = itemrecordModels.Last().AllPromotionSheetId;
                        itemEntry.ItemPriceStatus = itemrecordModels.Last().PromotionSheetId.Length > 0 ? ItemElePriceStatus.B : ItemElePriceStatus.N;

                        // Only the rows gathered at the start of this call are searched. The match
                        // must agree on id, barcode, sheet, status, sell price, retail price and
                        // pick-up type; otherwise the new row is appended to the panel.
                        ItemSellDetailEntry sellEntry1 = itemEntrys.Find(o => o.ItemId == itemEntry.ItemId && o.ItemBarcode == itemEntry.ItemBarcode
                               && o.PromotionHidden == itemEntry.PromotionHidden && o.ItemPriceStatus == itemEntry.ItemPriceStatus
                               && o.ItemSellprice == itemEntry.ItemSellprice && o.RetailPrice == itemEntry.RetailPrice && o.PickUpType == itemEntry.PickUpType);
                        if (sellEntry1 != null)
                        {
                            sellEntry1.ItemQuantity += itemEntry.ItemQuantity;
                            sellEntry1.ItemPriceSum = sellEntry1.ItemSellprice * sellEntry1.ItemQuantity;
                        }
                        else
                        {
                            this.ItemListPanel.Controls.Add(itemEntry);
                        }
                    }
                    // With the budget used up, every later row in the loop takes the Last branch.
                    itemQuantity = 0;
                }
                else
                {
                    // The budget is gone, so the row gets the Last record's price and sheet. Its
                    // status follows whether that sheet id is empty.
                    sellEntry.ItemSellprice = itemrecordModels.Last().ItemPrice;
                    sellEntry.ItemPriceSum = sellEntry.ItemSellprice * sellEntry.ItemQuantity;
                    sellEntry.PromotionHidden = itemrecordModels.Last().PromotionSheetId;
                    sellEntry.AllPromotionSheet = itemrecordModels.Last().AllPromotionSheetId;
                    sellEntry.PromotionFlag = itemrecordModels.Last().PromotionSheetId.Length > 0 ? "1" : "0";
                    sellEntry.ItemPriceStatus = itemrecordModels.Last().PromotionSheetId.Length > 0 ? ItemElePriceStatus.B : ItemElePriceStatus.N;
                }
                // The promotion model, integral, preferred-product flag and VIP-price flag always
                // come from the First record, even for rows priced from Last.
                string sheetId = itemrecordModels.First().PromotionSheetId;
                if (sheetId != ("") && sheetId != null)
                {
                    PromotionBLL promotionBLL = new PromotionBLL();
                    sellEntry.PromotionModel = promotionBLL.GetPromotionModelById(sheetId);
                }
                sellEntry.PromotionIntegral = itemrecordModels.First().PromotionIntegral;
                sellEntry.IsPrefProduct = itemrecordModels.First().IsPrefProduct;
                sellEntry.IsVipPrice = itemrecordModels.First().IsVipPrice;

                // When the row's ValuationFlag is "0" and PriceJiaoRound is on, the unit price is
                // rounded to one decimal, halves away from zero, and the sum is recomputed.
                // Example: 3.46 becomes 3.5 and 3.44 becomes 3.4.
                if ((sellEntry.ValuationFlag == "0" && BufferList.PriceJiaoRound))
                {
                    double PriceSum = Math.Round(sellEntry.ItemSellprice, 1, MidpointRounding.AwayFromZero);
                    sellEntry.ItemSellprice = PriceSum;
                    sellEntry.ItemPriceSum = sellEntry.ItemQuantity * PriceSum;
                }

            }
            Share.DebugLog("商品计算促销数据完成，开始获取逢倍特价，会员限次", true);
            // Multiple-special rows from the promotion store. When a member is present,
            // FilterPromotionCanNotJoin first removes member-limited rows that this member has
            // used up for the day or month.
            PromotionBLL promotion = new PromotionBLL();
            DataTable dt = promotion.multipleSpecial(User.posBranchId, vipMain, itemObj);
            if (dt != null && dt.Rows.Count != 0 && vipMain != null)
            {
                FilterPromotionCanNotJoin(dt, vipMain.Id);
            }
            Share.DebugLog("逢倍数特价 会员促销限次完成", true);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first remaining row is used. It gives the multiple threshold, the
                // special price, the sheet id and the quantity cap.
                int ShresholdAmt = BaseUtil.VarToInt(dt.Rows[0]["ShresholdAmt"].ToString());
                double PromotionPrice = BaseUtil.VarToFloat(dt.Rows[0]["PromotionPrice"].ToString());
                string sheetId = dt.Rows[0]["Id"].ToString();
                double limitQuantity = BaseUtil.VarToFloat(dt.Rows[0]["limitQty"].ToString());

                // Candidates are positive rows priced above the special price with status N or B.
                // They are sorted by price, highest first, so the dearest units are converted
                // first.
                List<ItemSellDetailEntry> promotionItems = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == itemObj.Id && a.ItemBarcode == itemObj.BarCode && a.ItemQuantity > 0 && a.ItemSellprice > PromotionPrice && (a.ItemPriceStatus == ItemElePriceStatus.N || a.ItemPriceStatus == ItemElePriceStatus.B))
                    .OrderByDescending(a => a.ItemSellprice).ToList();
                double saleQuantity = promotionItems.Sum(a => a.ItemQuantity);
                // Number of units moved to the special price: floor(min(cap, sold) / threshold).
                // Example: 7 sold, cap 10, threshold 2 gives floor(3.5), so 3 units.
                double canJoinSaleQuantity = Math.Floor(Math.Min(limitQuantity, saleQuantity) / ShresholdAmt);
                double finalPromotionQuantity = canJoinSaleQuantity;
                if (canJoinSaleQuantity > 0)
                {
                    // Takes that many units off the candidates. A row holding more is reduced and
                    // the loop stops. A row holding exactly that many, or fewer, is disposed,
                    // which also removes it from ItemListPanel.
                    foreach (ItemSellDetailEntry deleteItem in promotionItems)
                    {
                        if (deleteItem.ItemQuantity > canJoinSaleQuantity)
                        {
                            deleteItem.ItemQuantity = deleteItem.ItemQuantity - canJoinSaleQuantity;
                            deleteItem.ItemPriceSum = deleteItem.ItemQuantity * deleteItem.ItemSellprice;
                            canJoinSaleQuantity = 0;
                            break;
                        }
                        else if (deleteItem.ItemQuantity == canJoinSaleQuantity)
                        {
                            deleteItem.Dispose();
                            break;
                        }
                        else
                        {
                            deleteItem.Dispose();
                            canJoinSaleQuantity = canJoinSaleQuantity - deleteItem.ItemQuantity;
                        }
                    }
                    // Every candidate, kept or disposed, is marked as promoted with status B.
                    foreach (ItemSellDetailEntry item in promotionItems)
                    {
                        item.PromotionFlag = "1";
                        item.ItemPriceStatus = ItemElePriceStatus.B;
                    }
                    // The special units go onto their own row through AddItem with isNoMerge set.
                    // Quantity, price and sum are then forced on that row, and its sheet id is
                    // appended to AllPromotionSheet.
                    itemObj.ItemQty = finalPromotionQuantity;
                    itemObj.ItemSellprice = PromotionPrice;
                    ItemSellDetailEntry itemEntry = AddItem(itemObj, "", true);
                    itemEntry.ItemQuantity = finalPromotionQuantity;
                    itemEntry.ItemSellprice = PromotionPrice;
                    itemEntry.ItemPriceSum = itemEntry.ItemQuantity * itemEntry.ItemSellprice;
                    itemEntry.PromotionFlag = "1";
                    itemEntry.ItemPriceStatus = ItemElePriceStatus.B;
                    itemEntry.PromotionHidden = sheetId;
                    itemEntry.AllPromotionSheet = itemEntry.AllPromotionSheet + "," + sheetId;
                }
            }
            Share.DebugLog("处理 18 位生鲜码，以称价格为准", true);
            // Rows with status I (price taken from the scale label) are only ever lowered by the
            // member discount or by a cheaper promotion price, and never below MinRetailPrice.
            List<ItemSellDetailEntry> scaleItemEntrys = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemPriceStatus == ItemElePriceStatus.I && a.ItemId == itemObj.Id && a.ItemBarcode == itemObj.BarCode).ToList();
            if (scaleItemEntrys.Count() > 0)
            {
                double vipDiscount = 1;
                // The member discount applies only when the member's class has PreferentialFlag
                // "1" and the item allows the POS member discount. A non-positive discount leaves
                // the factor at 1.
                if (vipMain != null && vipMain.VipClsMode.PreferentialFlag == "1" && itemObj.POSVipDiscountFlag)
                {
                    double VipDiscount = new PromotionDao().getNewDiscount(vipMain, itemObj);
                    if (VipDiscount > 0)
                    {
                        vipDiscount = VipDiscount;
                    }
                }
                // item and itemObj are the same object. ItemQty is set to the total scale quantity
                // before the promotion engine is called again.
                Item item = itemObj;
                itemObj.ItemQty = scaleItemEntrys.Sum(a => a.ItemQuantity);
                List<ItemrecordModel> itemrecordModels0 = new PromotionManage().GetItemPricebyPromotion(User.posBranchId, vipMain, item, isPay, VipPriceFlag);

                foreach (ItemSellDetailEntry scaleEntry in scaleItemEntrys)
                {
                    // A row whose scale price is already at or below the minimum price is left as
                    // it is.
                    if (scaleEntry.NoDealRetailPrice <= item.MinRetailPrice)
                    {
                        continue;
                    }
                    // If the discount would take the price below the minimum, the minimum is used.
                    // Example: scale price 10.00 with factor 0.8 gives 8.00; with a minimum of
                    // 9.00 the price becomes 9.00.
                    if (scaleEntry.NoDealRetailPrice * vipDiscount < item.MinRetailPrice)
                    {
                        scaleEntry.ItemSellprice = item.MinRetailPrice;
                        scaleEntry.ItemPriceSum = scaleEntry.ItemSellprice * scaleEntry.ItemQuantity;
                    }
                    else
                    {
                        // && binds tighter than ||. The member discount applies when the row has
                        // no discount value, or when the member factor is lower than the row's
                        // discount-code factor.
                        if (Math.Abs(scaleEntry.DiscountValue) == 0 || vipDiscount < scaleEntry.DiscountValue && !string.IsNullOrEmpty(scaleEntry.DiscountCode))
                        {
                            scaleEntry.ItemSellprice = scaleEntry.NoDealRetailPrice * vipDiscount;
                        }
                        if (itemrecordModels0.Count > 0)
                        {
                            ItemrecordModel temp = itemrecordModels0.First();
                            double tempPrice = temp.ItemPrice;
                            // A promotion price replaces the current price only if it is a member
                            // price or has a sheet, is positive, and is lower.
                            if ((temp.IsVipPrice || !string.IsNullOrEmpty(temp.PromotionSheetId)) && tempPrice > 0 && tempPrice < scaleEntry.ItemSellprice)
                            {
                                scaleEntry.ItemSellprice = tempPrice;
                                scaleEntry.IsVipPrice = temp.IsVipPrice;
                            }
                        }
                        scaleEntry.ItemPriceSum = scaleEntry.ItemSellprice * scaleEntry.ItemQuantity;
                        // Sheet details are attached only when the row had none.
                        if (string.IsNullOrEmpty(scaleEntry.PromotionHidden) && itemrecordModels0.Any())
                        {
                            scaleEntry.PromotionHidden = itemrecordModels0.Last().PromotionSheetId;
                            scaleEntry.AllPromotionSheet = itemrecordModels0.Last().AllPromotionSheetId;
                            scaleEntry.PromotionFlag = itemrecordModels0.Last().PromotionSheetId.Length > 0 ? "1" : "0";
                            scaleEntry.IsVipPrice = itemrecordModels0.Last().IsVipPrice;
                        }
                    }
                }
            }
            Share.DebugLog("处理 折扣码", true);
            // Rows carrying a discount code get the code applied again on top of the prices set
            // above. Manually priced rows (C, E) are included.
            List<ItemSellDetailEntry> discountCodeItemEntrys = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == itemObj.Id && a.ItemBarcode == itemObj.BarCode && a.DiscountValue != 0
                && !string.IsNullOrEmpty(a.DiscountCode)
                && (a.ItemPriceStatus == ItemElePriceStatus.N || a.ItemPriceStatus == ItemElePriceStatus.B || a.ItemPriceStatus == ItemElePriceStatus.C || a.ItemPriceStatus == ItemElePriceStatus.E)
            ).ToList();
            foreach (ItemSellDetailEntry rc in discountCodeItemEntrys)
            {
                // With DiscountFlag "0" the factor applies to the retail price and is capped at
                // the current sell price; otherwise it applies to the current sell price. A
                // positive MinRetailPrice is the floor. ItemPriceSum is left for SumItemListAmt to
                // recompute.
                double newPrice0 = rc.ItemSellprice * rc.DiscountValue;
                if (rc.DiscountFlag == "0")
                {
                    newPrice0 = rc.RetailPrice * rc.DiscountValue;
                    if (newPrice0 > rc.ItemSellprice)
                    {
                        newPrice0 = rc.ItemSellprice;
                    }
                }
                if (rc.MinRetailPrice > 0 && rc.MinRetailPrice > newPrice0)
                {
                    newPrice0 = rc.MinRetailPrice;
                }
                rc.ItemSellprice = newPrice0;
            }
            Share.DebugLog("合并相同记录", true);
            // Merging is skipped when SysNoMerge is "1"; in that case the rows are not renumbered
            // either.
            if (BufferList.GetSysSettingById("SysNoMerge").Value != "1")
            {
                // Groups this item's rows, excluding weight-valued, fresh and status-L rows. The
                // group key is id, barcode, status, sell price, retail price, pick-up type and
                // quantity sign, and only groups with more than one row are kept.
                var sameItems = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == itemId && a.ValuationFlag != "1" && a.IsFresh == false && a.ItemPriceStatus != ItemElePriceStatus.L)
                .GroupBy(t => new { t.ItemId, t.ItemBarcode, t.ItemPriceStatus, t.ItemSellprice, t.RetailPrice, t.PickUpType, Quantity = t.ItemQuantity / Math.Abs(t.ItemQuantity) })
                .Select(m => new { m.Key.ItemId, m.Key.ItemBarcode, m.Key.ItemPriceStatus, m.Key.ItemSellprice, m.Key.RetailPrice, m.Key.PickUpType, sumCount = m.Sum(d => d.ItemQuantity), Count1 = m.Count() })
                .Where(a => a.Count1 > 1).ToList();
                if (sameItems.Count() > 0)
                {
                    // Only the first duplicate group is collapsed on each call.
                    List<ItemSellDetailEntry> deleteList = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == sameItems.First().ItemId && a.ItemBarcode == sameItems.First().ItemBarcode && a.ItemPriceStatus == sameItems.First().ItemPriceStatus
                                    && a.ItemSellprice == sameItems.First().ItemSellprice && a.PickUpType == sameItems.First().PickUpType
                                    && (sameItems.First().sumCount > 0 ? a.ItemQuantity > 0 : a.ItemQuantity < 0)
                        && a.RetailPrice == sameItems.First().RetailPrice && a.ValuationFlag != "1" && a.IsFresh == false).ToList();
                    // Every matched row except the last is removed from the panel and from the
                    // temporary store. The surviving row takes the group's summed quantity.
                    while (deleteList.Count() > 1)
                    {
                        ItemListPanel.Controls.Remove(deleteList.First());
                        TempRetail.DeleteXmlRetailEntry(deleteList.First());
                        deleteList.Remove(deleteList.First());
                    }
                    if (deleteList.Count() > 0)
                    {
                        deleteList.First().ItemQuantity = sameItems.First().sumCount;
                        deleteList.First().ItemPriceSum = deleteList.First().ItemQuantity * deleteList.First().ItemSellprice;
                    }
                }
                // Renumbers SeqNum from 1 in panel order. The arrow handlers rely on SeqNum
                // equalling index plus one.
                for (int i = 0; i < ItemListPanel.Controls.Count; i++)
                {
                    (ItemListPanel.Controls[i] as ItemSellDetailEntry).SeqNum = i + 1;

                }
            }
            // An existing highlight is kept. If there is none, the row whose SeqNum equals
            // _deletedIndex is highlighted, if it exists.
            List<ItemSellDetailEntry> eles = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList();
            List<ItemSellDetailEntry> IsHighLightEleList = eles.Where(a => a.IsHighLight).ToList();
            if (IsHighLightEleList.Count() > 0)
            {
                SetElementHeight(IsHighLightEleList.First());
            }

            else if (eles.Any())
            {
                int index = _deletedIndex;
                if (ItemListPanel.Controls.Count > 0)
                {
                    ItemSellDetailEntry element = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.SeqNum == index).ToList().FirstOrDefault();
                    if (element != null)
                    {
                        SetElementHeight(element);
                    }
                }
            }
            // Every path through this method ends in a full recount.
            SumItemListAmt();

        }

        /// <summary>
        /// Rebuilds everything derived from the rows: rounded line totals, discount text, the
        /// temporary store, item counts, the amount labels and the face-device feed, then raises
        /// ItemSumEvent.
        /// </summary>
        public void SumItemListAmt()
        {
            Share.DebugLog("开始进行整单合计", true);
            List<DorraVik.FroeItem> itemList = new List<DorraVik.FroeItem>();
            // The temporary store is emptied first and each row is written back inside the loop,
            // so it mirrors the list after every recount.
            TempRetail.DeleteAllRetailEntry(false);

            // Rounding mode for line totals. Empty or "0" keeps cents. "1" truncates to tenths and
            // "2" truncates to whole units; "3" and "4" round to tenths or whole units, halves
            // away from zero. Example for 12.37: 12.3, 12, 12.4, 12. The truncating casts move
            // toward zero, so -12.37 becomes -12.3 under "1".
            var Retail_ReceivableAmt_ValueRoundP = BufferList.GetSysSettingById("Retail_ReceivableAmt_ValueRoundP").Value;
            foreach (ItemSellDetailEntry item in ItemListPanel.Controls)
            {
                string discount = "无";
                // By default the line total is rounded to two decimals. The rounding setting then
                // rounds this cent amount, so binary fractions do not leak into the truncating casts.
                item.ItemPriceSum = Quanerel.Core.BaseUtil.VarToFloat((item.ItemQuantity * item.ItemSellprice).ToString("f2"));
                if (!string.IsNullOrEmpty(Retail_ReceivableAmt_ValueRoundP))
                {
                    var sumObj = item.ItemPriceSum;
                    switch (Retail_ReceivableAmt_ValueRoundP)
                    {
                        case "0":
                            break;
                        case "1":
                            item.ItemPriceSum = (double)((Int32)(sumObj * 10)) / 10;
                            break;
                        case "2":
                            item.ItemPriceSum = (Int32)(sumObj);
                            break;
                        case "3":
                            item.ItemPriceSum = Math.Round(sumObj, 1, MidpointRounding.AwayFromZero);
                            break;
                        case "4":
                            item.ItemPriceSum = Math.Round(sumObj, 0, MidpointRounding.AwayFromZero);
                            break;
                    }
                }
                
                // In return mode, a row returned against the original receipt and not edited here
                // keeps its SubAmt instead of the computed total.
                if (TempRetail.Sellwaystr == "退货" && item.ReturnByPrimary && !item.ChangeItem)
                {
                    item.ItemPriceSum = item.SubAmt;
                }
                item.ItemInfo = string.Empty;
                // The discount text is the sell price as a whole-number percentage of retail.
                // Example: 8.50 against 10.00 gives "85". A result of "0" on a non-zero price
                // becomes "1", and a result that rounds to "100" (9.96 against 10.00) shows
                // nothing.
                if (item.RetailPrice > item.ItemSellprice)
                {
                    string disRate = (item.ItemSellprice / item.RetailPrice * 100).ToString("0");
                    // For manually priced rows (PromotionFlag "2", status C or E) that carry a
                    // discount value, that value times 100 is shown instead of the computed ratio.
                    if (item.DiscountValue != 0 && ("2".Equals(item.PromotionFlag)))
                    {
                        if (item.ItemPriceStatus == ItemElePriceStatus.C || item.ItemPriceStatus == ItemElePriceStatus.E)
                        {
                            disRate = Quanerel.Core.BaseUtil.VarToStr(item.DiscountValue * 100);
                        }
                    }
                    if (disRate == "0" && item.ItemSellprice != 0)
                    {
                        disRate = "1";
                    }
                    if (disRate != "100")
                    {
                        item.ItemInfo = disRate;
                        discount = "惠";
                    }
                }
                // A free row below its retail price is marked "0" with the benefit mark.
                if (item.ItemSellprice == 0 && item.RetailPrice > item.ItemSellprice)
                {
                    item.ItemInfo = "0";
                    discount = "惠";
                }
                TempRetail.RetailEntryToXml(item);
                // One summary per row is collected for KmQwCommBLL.ForeFaceItem; it is sent only
                // when the condition near the end holds.
                DorraVik.FroeItem itemShow = new DorraVik.FroeItem();
                itemShow.itemname = item.ItemName;
                itemShow.qnty = item.ItemQuantity;
                itemShow.unit = item.UnitName;
                itemShow.salemoney = Quanerel.Core.BaseUtil.VarToStr(item.ItemPriceSum);
                itemShow.benefit = discount;
                itemList.Add(itemShow);
            }
            Share.DebugLog("整单合计单个商品计算完成", true);

            // Hides the change panel that Clear shows after checkout, and puts back the key-layout
            // captions that Clear repurposed.
            this.panel9.Visible = false;
            this.ucReceiveAmt.SetText("0.00");
            this.lkeyreceiveAmtdes.Text = "件数";
            this.lKeyAmtDesc.Text = "合计";
            // Fresh or weight-valued rows that are not package barcodes count as 1 each, and other
            // rows count by absolute quantity. Example: 2 units, 1.35 kg weighed and a -1 return
            // give 4.
            this.itemQty.Text = Math.Abs(Quanerel.Core.BaseUtil.VarToInt(this.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => (a.IsFresh || a.ValuationFlag == "1") && !a.IsItemBarodeUnit ? 1 : Math.Abs(a.ItemQuantity)))).ToString();
            // Per row, (retail − sell) × quantity rounded to cents, summed over rows sold below
            // retail. Example: retail 10, sell 8, quantity 3 gives 6.00. Return rows add negative
            // amounts.
            Double discountSum = this.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.RetailPrice > a.ItemSellprice).Sum(a =>Math.Round( ( a.RetailPrice - a.ItemSellprice) * a.ItemQuantity,2));
            this.PromtionPricelabel.Text = discountSum.ToString("f2");
            // The grand total is the sum of the rounded line totals, not a rounding of the raw
            // product.
            Double sumAmt = this.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => a.ItemPriceSum);
            this.ucLabSumPromotionPrice.SetText(sumAmt.ToString("f2"));
            // Unlike itemQty, this count treats every fresh or weight-valued row as 1 whether or
            // not it is a package barcode.
            this.lKeyItemNum.Text =  Math.Abs(Quanerel.Core.BaseUtil.VarToInt(this.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => a.IsFresh || a.ValuationFlag == "1" ? 1 : Math.Abs(a.ItemQuantity)))).ToString();
            ucLKeyItemSumAmt.SetText(sumAmt.ToString("f2"));
            this.ucLKeyDiscount.SetText(discountSum.ToString("f2"));
            Share.DebugLog("开始委托商品整合事件", true);
            ItemSumEvent.Invoke(null, null);

            // The row summaries, discount and total are sent only when OpenFrogFaceCom is on and a
            // FroeVip is set on MainMenuForm.
            if (MainMenuForm.OpenFrogFaceCom && MainMenuForm.FroeVip != null)
            {
                DorraVik.FroeVip vip = MainMenuForm.FroeVip;
                KmQwCommBLL.ForeFaceItem(vip, itemList, discountSum.ToString("f2"), sumAmt.ToString("f2"));
            }
            Share.DebugLog("整单合计完成", true);
        }

        /// <summary>
        /// 品项背景图片变色
        /// </summary> 
        /// <param name="element">控件</param>
        /// <param name="IsTop">是否TOP</param>
        public void SetElementHeight(ItemSellDetailEntry element, bool IsTop = false)
        {
            // Makes element the only highlighted row, sizes the list and scrolls it inside panCon
            // by moving ItemListPanel to a negative Y. Example: panCon 329 high with 12 rows of 40
            // gives a list 480 high. Selecting row 10 (top 360, bottom 400) from offset 0 moves
            // the list to -71.
            Share.DebugLog("计算品项高度", true);
            List<ItemSellDetailEntry> items = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
            if (items.Count > 0)
            {
                foreach (ItemSellDetailEntry item in items)
                {
                    item.IsHighLight = false;
                }
            }
            element.IsHighLight = true;
            // The height assumes every row is as tall as element.
            ItemListPanel.Height = ItemListPanel.Controls.Count * element.Height;
            tableLayoutPanel2.Visible = ItemListPanel.Height > panCon.Height&&!_SysSetting.RetailStyle.IsKeyRetail;

            int panelLocation = ItemListPanel.Location.Y;
            int elementLocation = element.Location.Y;

            // The row's top is above the visible area, so its top is aligned with panCon's top.
            if (Math.Abs(elementLocation) - Math.Abs(panelLocation) < 0)
            {
                ItemListPanel.Location = new Point(0, -Math.Abs(elementLocation));
            }
            else if (Math.Abs(elementLocation) + element.Height - Math.Abs(panelLocation) > panCon.Height)
            {
                // The row's bottom is below the visible area, so its bottom is aligned with
                // panCon's bottom.
                int increment = (Math.Abs(elementLocation) + element.Height - panCon.Height) * (-1);
                ItemListPanel.Location = new Point(0, increment);
            }
            else if (ItemListPanel.Height - Math.Abs(ItemListPanel.Location.Y) < panCon.Height)
            {
                if (ItemListPanel.Location.Y < 0)
                {
                    // The list is scrolled but its end no longer reaches the bottom, for example
                    // after a deletion. It is pulled back so its end meets the bottom, and the
                    // offset never goes below 0.
                    int increment = ItemListPanel.Height - panCon.Height;
                    if (increment < 0)
                    {
                        increment = 0;
                    }
                    ItemListPanel.Location = new Point(0, increment * (-1));
                }
            }
            Share.DebugLog("计算品项高度完成", true);
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        public void DeleteItem(Vip vipMain, string saleType, bool IsReturnOrExchangeItemBySheetId)
        {
            List<ItemSellDetailEntry> deleteItems = new List<ItemSellDetailEntry>();
            try
            {
                // Acts only on the highlighted row; with no highlight it returns silently.
                deleteItems = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
                if (deleteItems.Count() == 0)
                {
                    return;
                }
                // Items redeemed from an online product voucher ask for confirmation first. The
                // prompt text depends on User.Retail_OpenYs, and answering No cancels the
                // deletion.
                if (!string.IsNullOrEmpty(deleteItems.First().GiftNo) && "1".Equals(deleteItems.First().IsOnlineGiftItem))
                {
                    if (User.Retail_OpenYs)
                    {
                        if (MessageHelper.ShowYesNo("是否删除有数商城商品券兑换的商品？") == System.Windows.Forms.DialogResult.No)
                        {
                            return;
                        }
                    }
                    else if (MessageHelper.ShowYesNo("是否删除微商城商品券兑换的商品？") == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }
                }

                // The deletion is written to the user log before the row is removed.
                new UserLogBll().InsertdeleteItem(deleteItems.First().ItemName, deleteItems.First().ItemSellprice, deleteItems.First().ItemQuantity, deleteItems.First().ItemPriceSum, RetailFun.DeleteItem.ToString(), User.oper.Id, _SysSetting.DutyTime, User.posId);
                //删除商品
                _deletedIndex = ItemListPanel.Controls.IndexOf(deleteItems.First());
                // After removal every remaining row gets SeqNum = index + 1. The removed row keeps
                // its old SeqNum, which is used below.
                this.ItemListPanel.Controls.RemoveAt(_deletedIndex);
                _deletedIndex = _deletedIndex == 0 ? _deletedIndex + 1 : _deletedIndex;
                //重置品项索序号。
                foreach (ItemSellDetailEntry t in ItemListPanel.Controls.Cast<ItemSellDetailEntry>())
                {
                    t.SeqNum = ItemListPanel.Controls.IndexOf(t) + 1;
                }
                // The row is also taken out of the temporary store; SumItemListAmt later rewrites
                // that store in full.
                TempRetail.DeleteXmlRetailEntry(deleteItems.First());

                // If N/B rows of the same item remain in the same direction, they are re-priced,
                // because the removal can drop them out of a promotion tier. Returns or exchanges
                // by receipt and sale type "ZS" only recount.
                Double itemNum = GetItemCXcount(deleteItems.First().ItemId, deleteItems.First().ItemBarcode, deleteItems.First().ItemQuantity);
                if (!IsReturnOrExchangeItemBySheetId && itemNum != 0 && saleType != "ZS")
                {
                    UpdateItemPrice(deleteItems.First().ItemId, deleteItems.First().ItemBarcode, deleteItems.First().ItemQuantity, vipMain, deleteItems.First().IsItemBarodeUnit, false, true);
                }
                else
                {
                    SumItemListAmt();
                }
                // If re-pricing left nothing highlighted, the row just above the deleted one is
                // selected, or the first row when the first was deleted.
                if (ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList().Count() == 0)
                {
                    int index = deleteItems.First().SeqNum == 1 ? 1 : deleteItems.First().SeqNum - 1;
                    if (ItemListPanel.Controls.Count > 0)
                    {
                        ItemSellDetailEntry element = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.SeqNum == index).ToList().First();
                        SetElementHeight(element);
                    }
                }
                // During continuous weighing, the weight of a deleted non-fresh weight-valued row
                // is taken off the running scale weight.
                if (!deleteItems.First().IsFresh && deleteItems.First().ValuationFlag == "1" && Quanerel.Core.BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) == "1" && BufferList.isPosWeights && SuccessionWeight.WeighScale_Type)
                {
                    SuccessionWeight.SuccessionScaleWeight = SuccessionWeight.SuccessionScaleWeight - deleteItems.First().ItemQuantity;
                }
                string strVal2 = App_Code.BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;
                if (!string.IsNullOrEmpty(strVal2) && strVal2 == "SUMTOTAL")
                {
                    MenuSetting.MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(ucLabSumPromotionPrice.GetText(), strVal2);

                }
                ShowItemCommendPicture2.Exec(this);
                ShowItemCommendPicture2.ExecTotalMoney(Quanerel.Core.BaseUtil.VarToFloat(ucLabSumPromotionPrice.GetText()));
                Share.Log("删除数量为" + deleteItems.First().ItemQuantity.ToString("f4") + "的商品：" + deleteItems.First().ItemId);
                MenuSetting.MainMenuForm.vsc.Show(deleteItems.First().ItemName + "#" + deleteItems.First().ItemBarcode + "#" + deleteItems.First().ItemQuantity.ToString(), "DelItem");
            }
            catch (ExceptionInfo ex)
            {
                if (deleteItems.Count() > 0)
                {
                    PriroVex.LogRecorder.AddExceptionRec("leftList", "DeleteItem", "", "删除当前商品："
                     + deleteItems.First().ItemId + "失败", ex, "");
                }
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }

        /// <summary>
        /// 修改数量
        /// </summary>
        public void QuantityChange(Vip vipMain)
        {
            List<ItemSellDetailEntry> updateItems = new List<ItemSellDetailEntry>();
            try
            {
                // Each refusal below throws ExceptionInfo, which the catch at the end shows: no
                // selection, a return row in exchange mode, a voucher item, or a weighed item
                // outside return mode while Fresh_QuantityChange_Flag is "0".
                updateItems = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
                if (updateItems.Count() == 0)
                {
                    throw new ExceptionInfo("请先选择商品。");
                }
                if (TempRetail.Sellwaystr == "换货" && updateItems.First().ItemQuantity < 0)
                {
                    throw new ExceptionInfo("换货模式下,退货商品不能修改数量。");
                }
                if (!string.IsNullOrEmpty(updateItems.First().GiftNo))
                {
                    throw new ExceptionInfo("商品券兑换的商品不能修改数量。");
                }

                ItemSellDetailEntry itemEntry = updateItems.First();
                if (itemEntry.IsFresh || itemEntry.ValuationFlag == "1")
                {
                    if (!itemEntry.IsItemBarodeUnit && BufferList.GetSysSettingById("Fresh_QuantityChange_Flag").Value == "0" && TempRetail.Sellwaystr != "退货")
                    {
                        throw new ExceptionInfo("此商品为生鲜称重商品,不可修改。");
                    }
                }
                // The dialog is opened in "Q" mode with the absolute quantity filled in, so the
                // cashier always types a positive number.
                InputNumber input = new InputNumber("Q");
                input.InputValue = Math.Abs(itemEntry.ItemQuantity).ToString();
                input.valuationFlag = itemEntry.ValuationFlag;
                if (input.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string inputValue = input.InputValue;
                    // An input that is zero or negative leaves the row unchanged.
                    if (Quanerel.Core.BaseUtil.VarToFloat(inputValue) <= 0)
                    {
                        return;
                    }
                    // The row keeps its sign. Example: entering 3 on a row of -2 gives -3.
                    Double iquantity = Quanerel.Core.BaseUtil.VarToFloat(inputValue) * itemEntry.ItemQuantity / Math.Abs(itemEntry.ItemQuantity);
                    
                    // Returnable limit: applies when Retail_ReturnItem_ByRetailId is "1", or when
                    // it is "2" and RetailReturnFlag is "1". The original row is found by ParentId
                    // and compared on ActualQty. Example: ActualQty 2 and an entry of 3 throws.
                    if ((BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "1")
                        || (BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "2" && retailReturnFlag == "1"))
                    {
                        if (ReturnRetail.retailEntrydt != null)
                        {
                            List<DataRow> rows = ReturnRetail.retailEntrydt.Rows.Cast<DataRow>().Where(a => a["FlowId"].ToString() == itemEntry.ParentId).ToList();
                            if (rows != null && rows.Count() > 0)
                            {
                                Double canReturnQuantity = Quanerel.Core.BaseUtil.VarToFloat(rows.First()["ActualQty"]);
                                if (Math.Abs(iquantity) > Math.Abs(canReturnQuantity))
                                {
                                    throw new ExceptionInfo(itemEntry.ItemName + "最大退货数量为" + canReturnQuantity.ToString() + "。");
                                }
                            }
                        }
                    }
                    Double itemQuantity = itemEntry.ItemQuantity;
                    // A return against a receipt is not re-priced. SubAmt follows the new sum, so
                    // SumItemListAmt's return branch uses it.
                    if (TempRetail.Sellwaystr == "退货" && ReturnRetail.sheetId != "")
                    {
                        itemEntry.ItemQuantity = iquantity;
                        itemEntry.ItemPriceSum = itemEntry.ItemQuantity * itemEntry.ItemSellprice;
                        itemEntry.SubAmt = itemEntry.ItemPriceSum;
                        this.SumItemListAmt();
                    }
                    else
                    {
                        //根据修改后的数量查询是否有符合的活动，重新取价。
                        ItemBLL item = new ItemBLL();
                        // This itemObj is not passed on, because UpdateItemPrice reloads the item
                        // itself. Here it only serves the stock check and the isPay decision.
                        Item itemObj= item.SelectItem(User.posBranchId, itemEntry.ItemId, "", true, "", "", false, false).First();
                        if (itemEntry.IsItemBarodeUnit)
                        {
                            ItemBarcodeUnit itemBarcodeUnit = item.SelectItemBarcodeUnit(itemEntry.ItemBarcode, User.posBranchId);
                            if (itemBarcodeUnit != null)
                            {
                                itemObj.BarCode = itemBarcodeUnit.BarCode;
                                itemObj.IsItemBarcodeUnit = true;
                                itemObj.UnitId = itemBarcodeUnit.UnitId;
                                itemObj.UnitFactor = itemBarcodeUnit.UnitFactor;
                                itemObj.UnitName = itemBarcodeUnit.UnitName;
                                itemObj.BranchPrice = itemBarcodeUnit.BranchPrice;
                                itemObj.RetailPrice = itemBarcodeUnit.RetailPrice;
                            }
                        }
                        itemObj.ItemQty = 0;
                        //检查有货
                        if (iquantity > 0 && itemEntry.PickUpType == "0")
                        {
                            // The stock check runs only for positive sale quantities with pick-up
                            // type "0". It receives the row's current base-unit quantity, the new
                            // quantity and the all-row total, all computed before the quantity is
                            // changed.
                            Double itemNum = GetItemAllCount(itemObj.Id, "0", iquantity);
                            BravoVo.Verification.SellVerification.CheckStock1(itemObj, itemEntry.ItemQuantity * itemEntry.UnitFactor, iquantity, itemNum, itemEntry.PickUpType, this);
                        }
                        itemEntry.ItemQuantity = iquantity;
                        itemObj.RetailPrice = itemEntry.RetailPrice;
                        // ChangeItem set to true makes SumItemListAmt use the computed total
                        // instead of SubAmt for this row.
                        itemEntry.ChangeItem = true;
                        itemEntry.ItemPriceSum = itemEntry.ItemQuantity * itemEntry.ItemSellprice;
                        int qtySign = 1;
                        if (itemEntry.ItemQuantity < 0)
                        {
                            qtySign = -1;
                        }
                        // The row's promotion points take the quantity's sign; any non-zero value
                        // makes the re-pricing below run with isPay true.
                        itemObj.PromotionIntegral = itemEntry.PromotionIntegral * qtySign;
                        // Gift mode only recounts; the rows keep their prices.
                        if (TempRetail.Sellwaystr == "赠送")
                        {
                            this.SumItemListAmt();
                        }
                        else
                        {
                            bool isPay = false;
                            if (itemObj.PromotionIntegral != 0)
                            {
                                isPay = true;
                            }
                            UpdateItemPrice(itemObj.Id, itemObj.BarCode, itemEntry.ItemQuantity, vipMain, itemObj.IsItemBarcodeUnit,isPay,true);
                        }

                    }
                    // The customer display shows the row total for "TOTAL" or the sale total for
                    // "SUMTOTAL"; other values show nothing here.
                    string strVal = App_Code.BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;
                    if (!string.IsNullOrEmpty(strVal))
                    {
                        if (strVal == "TOTAL")
                        {

                            MenuSetting.MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(itemEntry.ItemPriceSum.ToString("f2"), strVal);
                        }
                        else if (strVal == "SUMTOTAL")
                        {
                            MenuSetting.MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(ucLabSumPromotionPrice.GetText(), strVal);
                        }

                    }
                    ShowItemCommendPicture2.Exec(this);
                    ShowItemCommendPicture2.ExecTotalMoney(Quanerel.Core.BaseUtil.VarToFloat(ucLabSumPromotionPrice.GetText()));
                    // The old and new quantities are logged to four decimals.
                    new UserLogBll().InsertLog(RetailFun.UpdateItemNum.ToString(), User.oper.Id, User.posId, "更改当前商品：[" + updateItems.First().ItemName + "]原数量为" + itemQuantity.ToString("f4") + ",新数量为" + updateItems.First().ItemQuantity.ToString("f4"), _SysSetting.DutyTime);
                    Share.Log("更改当前商品：" + updateItems.First().ItemId + "数量为" + updateItems.First().ItemQuantity.ToString("f4"));
                    MenuSetting.MainMenuForm.vsc.Show(updateItems.First().ItemName + "#" + updateItems.First().ItemBarcode + "#" +
                        updateItems.First().ItemQuantity.ToString(), "UpdateQty");
                }
            }
            catch (ExceptionInfo ex)
            {
                if (updateItems.Count() > 0)
                {
                    PriroVex.LogRecorder.AddExceptionRec("leftList", "QuantityChange", "", "更改当前商品："
                   + updateItems.First().ItemId + "的数量失败", ex, "");
                }
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }

        /// <summary>
        /// 修改商品价格
        /// </summary>
        public void InputPrice(Vip vipMain, string funcGrantOper)
        {
            List<ItemSellDetailEntry> updateItems = new List<ItemSellDetailEntry>();
            try
            {
                // Each refusal below throws ExceptionInfo: gift mode, no selection, a scale-priced
                // row (I), a return row in exchange mode, or an item whose POSBargainingFlag is
                // "0".
                if (TempRetail.Sellwaystr.Equals("赠送"))
                {
                    throw new ExceptionInfo("赠送模式下,改价不能使用。");
                }
                updateItems = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
                if (updateItems.Count() == 0)
                {
                    throw new ExceptionInfo("请先选择商品。");
                }
                if (updateItems.First().ItemPriceStatus == ItemElePriceStatus.I)
                {
                    throw new ExceptionInfo("商品以秤价格为准，不允许改价。");
                }
                if (TempRetail.Sellwaystr == "换货" && updateItems.First().ItemQuantity < 0)
                {
                    throw new ExceptionInfo("换货模式下,退货商品不能修改价格。");
                }
                if (new ItemBLL().SelectItem(User.posBranchId, updateItems.First().ItemId, "", true, "", "", false, false).First().POSBargainingFlag == "0")
                {
                    throw new ExceptionInfo("此商品不允许议价。");
                }

                double SellPriceZy = updateItems.First().ItemSellprice;
                // The dialog gets the unit price rounded to cents and the absolute line total. The
                // original unit price is kept in SellPriceZy for the log.
                ChangePrice change = new ChangePrice(Math.Round(updateItems.First().ItemSellprice, 2), Math.Abs(updateItems.First().ItemPriceSum));
                if (change.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    double newPrice = 0;
                    //裸价优先，如果有改价裸价金额优化改价数量
                    if (Math.Abs(change.SumPriceValue) != Math.Abs(updateItems.First().ItemPriceSum) && Math.Abs(change.SumPriceValue) > 0)
                    {
                        // A changed non-zero total wins over a changed unit price, and the new
                        // unit price is |total| / |quantity|. Example: quantity 3, total 30
                        // changed to 27 gives 9.00. A row whose current total is 0 gets price 0,
                        // and if nothing changed the method returns.
                        if (updateItems.First().ItemPriceSum == 0)
                        {
                            newPrice = 0;
                        }
                        else
                        {
                            newPrice = Math.Abs(Math.Abs(change.SumPriceValue) * Math.Abs(updateItems.First().ItemPriceSum) / updateItems.First().ItemPriceSum / updateItems.First().ItemQuantity);
                        }

                    }
                    else if (change.PriceValue != updateItems.First().ItemSellprice)
                    {
                        newPrice = change.PriceValue;
                    }
                    else
                    {
                        return;
                    }
                    // In sale mode, pricing below the operator's DiscountRate needs another
                    // operator's authorisation with a rate at or below the new ratio. Example:
                    // retail 10, new price 7 gives 0.7. An operator rate of 0.8 triggers the
                    // prompt; an authoriser at 0.6 passes, one at 0.75 fails.
                    if (TempRetail.Sellwaystr.Equals("销售"))
                    {
                        double PriceZK = newPrice / updateItems.First().RetailPrice;
                        if (User.oper.DiscountRate > PriceZK && newPrice < updateItems.First().ItemSellprice)
                        {
                            string funcName = "折扣范围";
                            CommisionOper commis = new CommisionOper(funcName);
                            if (commis.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (commis.DiscountRate <= PriceZK)
                                {
                                    // The authoriser's id is stored on the row and in
                                    // funcGrantOper, which the row receives again when the price
                                    // is applied.
                                    updateItems.First().CommisionOper = funcGrantOper = commis.OperId;
                                    Share.Log(String.Format("[{0}]授权[{1}]成功。", commis.OperId, funcName));
                                }
                                else
                                {
                                    Share.Log(String.Format("[{0}]授权[{1}]失败。", commis.OperId, funcName));
                                    MessageHelper.ShowInfo(String.Format("[{0}]授权[{1}]失败。", commis.OperId, funcName));
                                    return;
                                }

                            }
                            else
                            {
                                return;
                            }


                        }

                    }
                    // MinRetailPrice is always a floor. PurchasePrice is a floor too when
                    // Retail_RetailItem_UnderPurchasePrice is "1". Either violation throws before
                    // the row is touched.
                    if (newPrice < updateItems.First().MinRetailPrice)
                    {
                        throw new ExceptionInfo(updateItems.First().ItemName + "\n[" + updateItems.First().ItemId + "]" + "\n\n不允许低于最低售价销售。");
                    }
                    if (BufferList.GetSysSettingById("Retail_RetailItem_UnderPurchasePrice").Value.Equals("1") && newPrice < updateItems.First().PurchasePrice)
                    {
                        throw new ExceptionInfo(updateItems.First().ItemName + "\n[" + updateItems.First().ItemId + "]" + "\n\n不允许低于进价销售。");
                    }
                    else
                    {
                        // A manual price clears any discount value and sets status C.
                        // PromotionFlag becomes "2" below retail and "0" otherwise.
                        updateItems.First().ItemSellprice = newPrice;
                        updateItems.First().DiscountValue = 0;
                        updateItems.First().ItemPriceSum = updateItems.First().ItemSellprice * (updateItems.First().ItemQuantity);
                        updateItems.First().ItemPriceStatus = ItemElePriceStatus.C;
                        if (newPrice / updateItems.First().RetailPrice < 1)
                        {
                            updateItems.First().PromotionFlag = "2";
                        }
                        else
                        {
                            updateItems.First().PromotionFlag = "0";
                        }
                        updateItems.First().ChangeItem = true;
                        updateItems.First().CommisionOper = funcGrantOper;
                    }

                    string displayValue1 = string.Empty;
                    // The default mode "PRICE" goes with an empty value. The configured mode
                    // replaces it, and only "TOTAL", "SUMTOTAL" and "PRICE" fill in a value.
                    string strVal = "PRICE";
                    // Status C rows are not counted by GetItemCXcount. So this re-prices only when
                    // other N/B rows of the item remain; those rows may change tier.
                    if (GetItemCXcount(updateItems.First().ItemId, updateItems.First().ItemBarcode, updateItems.First().ItemQuantity) != 0)
                    {
                        UpdateItemPrice(updateItems.First().ItemId, updateItems.First().ItemBarcode, updateItems.First().ItemQuantity, vipMain, updateItems.First().IsItemBarodeUnit, false, true);
                    }
                    else
                    {
                        SumItemListAmt();
                    }
                    string strVal1 = App_Code.BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;
                    if (!string.IsNullOrEmpty(strVal1))
                    {
                        strVal = strVal1;
                        if (strVal1 == "TOTAL")
                        {

                            displayValue1 = updateItems.First().ItemPriceSum.ToString("f2");

                        }
                        else if (strVal1 == "SUMTOTAL")
                        {
                            displayValue1 = ucLabSumPromotionPrice.GetText();
                        }
                        else if (strVal1 == "PRICE")
                        {
                            displayValue1 = updateItems.First().ItemSellprice.ToString("f2");
                        }
                    }
                    MenuSetting.MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(displayValue1, strVal);
                    ShowItemCommendPicture2.Exec(this);
                    ShowItemCommendPicture2.ExecTotalMoney(Quanerel.Core.BaseUtil.VarToFloat(ucLabSumPromotionPrice.GetText()));
                    new UserLogBll().InsertItemChangePrice(Math.Abs(updateItems.First().ItemPriceSum), RetailFun.UpdateItemPrice.ToString(), User.oper.Id, updateItems.First().ItemName, updateItems.First().ItemQuantity, SellPriceZy, updateItems.First().ItemSellprice, _SysSetting.DutyTime, User.posId);
                    Share.Log("更改当前商品：" + updateItems.First().ItemId + "的售价为" + Quanerel.Core.BaseUtil.VarToStr(updateItems.First().ItemSellprice.ToString("f2")) + " (InputPrice)", true);
                    MenuSetting.MainMenuForm.vsc.Show(updateItems.First().ItemName + "#" + updateItems.First().ItemBarcode + "#" +
                        updateItems.First().ItemSellprice.ToString("f2"), "UpdatePrice");
                }
            }
            catch (ExceptionInfo ex)
            {
                if (updateItems.Count() > 0)
                {
                    PriroVex.LogRecorder.AddExceptionRec("leftList", "InputPrice", "", "更改当前商品："
                        + updateItems.First().ItemId + "的售价失败", ex, "");
                }
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }

        /// <summary>
        /// 清楚列表数据
        /// </summary>
        public void Clear(Retail posRetail = null, bool IsGiveawayStock = false)
        {

            // Clearing also drops the snapshot, so a later reductionItemList restores nothing.
            itemdicList.Clear();
            this.ItemListPanel.Controls.Clear();
            this.ucLabSumPromotionPrice.SetText("0.00");
            this.ucReceiveAmt.SetText("0.00");
            lKeyItemNum.Text = "0";
            itemQty.Text = "0";
            PromtionPricelabel.Text = "0.00";

            // After a finished sale the change panel is shown in the middle of panCon; the
            // giveaway notice is visible only when IsGiveawayStock is false.
            if (posRetail != null)
            {
                giveawayLable.Visible = !IsGiveawayStock;
                panel9.Visible = true;
                int locationX = (this.panCon.Width + 20 - panel9.Width) / 2;
                int locationY = (this.panCon.Height + 40 - panel9.Height) / 2;
                panel9.Location = new System.Drawing.Point(locationX, locationY);

                if (posRetail.RetailPayList != null)
                {

                    desc.Text = "找零";
                    // Change is the sum of payments with SellWay "D" and PayWay "A". Received is
                    // SellWay "A" excluding PayWay "X", and the amount due is received minus
                    // change. Example: 100.00 received and 12.50 change give 87.50.
                    Double changeAmtValue = posRetail.RetailPayList.Where(a => a.SellWay == "D" && a.PayWay == "A").Sum(a => a.PayAmt);
                 
                    Double receiveAmtValue = posRetail.RetailPayList.Where(a => a.SellWay == "A" && a.PayWay != "X").Sum(a => a.PayAmt);
                    ucChangeAmt.SetText(changeAmtValue.ToString("f2"));
                    ucReceiveAmt.SetText(receiveAmtValue.ToString("f2"));
                    ucLabSumPromotionPrice.SetText((receiveAmtValue - changeAmtValue).ToString("f2"));
                    // The key-layout labels are reused for received and due amounts until
                    // SumItemListAmt puts "件数" and "合计" back.
                    lkeyreceiveAmtdes.Text = "实收";
                    lKeyItemNum.Text = receiveAmtValue.ToString("f2");
                    lKeyAmtDesc.Text = "应收";
                    ucLKeyItemSumAmt.SetText((receiveAmtValue - changeAmtValue).ToString("f2"));
                    MenuSetting.MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(changeAmtValue.ToString("f2"), "CHANGE");

                }
            }
        }

        /// <summary>
        /// 保存当前记录的值（idlist）
        /// </summary>
        public void SaveItemList()
        {
            // A new list is built on every call, one dictionary per row in panel order.
            // reductionItemList reads these keys back.
            itemdicList = new List<Dictionary<string, string>>();
            foreach (ItemSellDetailEntry item in ItemListPanel.Controls.Cast<ItemSellDetailEntry>())
            {
                Dictionary<string, string> ctrlList = new Dictionary<string, string>();
                ctrlList.Add("IsHighLight", item.IsHighLight.ToString());
                ctrlList.Add("ItemSellprice", item.ItemSellprice.ToString());
                ctrlList.Add("Visible", item.Visible.ToString());
                // The enum is stored as its integer so reductionItemList can cast it back.
                ctrlList.Add("ItemPriceStatus", ((int)item.ItemPriceStatus).ToString());
                ctrlList.Add("ItemGuid", item.ItemGuid);
                ctrlList.Add("ItemId", item.ItemId);
                ctrlList.Add("ItemName", item.ItemName);
                ctrlList.Add("RetailPrice", item.RetailPrice.ToString());
                ctrlList.Add("ItemBarcode", item.ItemBarcode);
                ctrlList.Add("ValuationFlag", item.ValuationFlag);
                ctrlList.Add("FreshFlag", Quanerel.Core.BaseUtil.VarToStr(item.FreshFlag));
                ctrlList.Add("DiscountValue", Quanerel.Core.BaseUtil.VarToStr(item.DiscountValue));
                ctrlList.Add("DiscountFlag", Quanerel.Core.BaseUtil.VarToStr(item.DiscountFlag));
                ctrlList.Add("ItemClsId", item.ItemClsId);
                ctrlList.Add("ItemBrandId", item.ItemBrandId);
                ctrlList.Add("PresentFlag", item.PresentFlag);
                ctrlList.Add("ItemQuantity", item.ItemQuantity.ToString());
                ctrlList.Add("ItemPriceSum", item.ItemPriceSum.ToString());
                ctrlList.Add("PromotionFlag", item.PromotionFlag);
                ctrlList.Add("PickUpType", item.PickUpType);
                // An empty gift marker is stored as "0".
                ctrlList.Add("IsOnlineGiftItem", string.IsNullOrEmpty(item.IsOnlineGiftItem) ? "0" : item.IsOnlineGiftItem);
                ctrlList.Add("GiftNo", item.GiftNo);
                ctrlList.Add("DeliveryBranchId", item.DeliveryBranchId);
                ctrlList.Add("ParentId", item.ParentId);
                ctrlList.Add("IsFresh", item.IsFresh.ToString());
                ctrlList.Add("ItemAssisentId", item.ItemAssisentId);
                ctrlList.Add("CommisionOper", item.CommisionOper);
                ctrlList.Add("PromotionHidden", item.PromotionHidden);
                ctrlList.Add("AllPromotionSheet", item.AllPromotionSheet);
                // The key is spelled IsItemBarcodeUnit but holds the IsItemBarodeUnit property;
                // reductionItemList reads the same key.
                ctrlList.Add("IsItemBarcodeUnit", item.IsItemBarodeUnit.ToString());
                ctrlList.Add("UnitFactor", item.UnitFactor.ToString());
                ctrlList.Add("IsVipPrice", item.IsVipPrice.ToString());
                ctrlList.Add("ChangeItem", item.ChangeItem.ToString());
                itemdicList.Add(ctrlList);
            }
        }
        /// <summary>
        ///  恢复值，添加新控件数量补足
        /// </summary>
        public void reductionItemList(bool clearItem = true)
        {


            // Undoes a cancelled checkout. Snapshot k is written into the k-th current row, and
            // rows beyond the snapshot count are removed from the end. The panel must hold at
            // least as many rows as the snapshot, in the same order.
            Share.Log("取消结算开始");
            MenuSetting.MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#" + "取消结算", "Func");

            var eles = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList();

            for (int k = 0; k < itemdicList.Count; k++)
            {
                var t = eles[k];
                t.ItemGuid = itemdicList[k]["ItemGuid"];
                t.ItemId = itemdicList[k]["ItemId"];
                t.ItemName = itemdicList[k]["ItemName"];
                t.RetailPrice = Quanerel.Core.BaseUtil.VarToFloat(itemdicList[k]["RetailPrice"]);
                t.ItemBarcode = itemdicList[k]["ItemBarcode"];
                t.ValuationFlag = itemdicList[k]["ValuationFlag"];
                t.FreshFlag = itemdicList[k]["FreshFlag"];
                t.DiscountValue = Quanerel.Core.BaseUtil.VarToFloat(itemdicList[k]["DiscountValue"]);
                t.DiscountFlag = itemdicList[k]["DiscountFlag"];
                t.ItemClsId = itemdicList[k]["ItemClsId"];
                t.ItemBrandId = itemdicList[k]["ItemBrandId"];
                t.PresentFlag = itemdicList[k]["PresentFlag"];
                t.IsFresh = Quanerel.Core.BaseUtil.VarToBool(itemdicList[k]["IsFresh"]);
                t.IsItemBarodeUnit = Quanerel.Core.BaseUtil.VarToBool(itemdicList[k]["IsItemBarcodeUnit"]);
                // Highlight and visibility come back from the snapshot; the highlighted row is
                // scrolled to below.
                t.IsHighLight = Quanerel.Core.BaseUtil.VarToBool(itemdicList[k]["IsHighLight"]);
                t.ItemQuantity = Quanerel.Core.BaseUtil.VarToFloat(itemdicList[k]["ItemQuantity"]);
                t.ItemSellprice = Quanerel.Core.BaseUtil.VarToFloat(itemdicList[k]["ItemSellprice"]);
                t.ItemPriceSum = Quanerel.Core.BaseUtil.VarToFloat(itemdicList[k]["ItemPriceSum"]);
                t.ItemPriceStatus = (ItemElePriceStatus)Quanerel.Core.BaseUtil.VarToInt(itemdicList[k]["ItemPriceStatus"]);

                t.Visible = Quanerel.Core.BaseUtil.VarToBool(itemdicList[k]["Visible"]);
                t.PromotionFlag = itemdicList[k]["PromotionFlag"];
                t.PickUpType = itemdicList[k]["PickUpType"];
                t.GiftNo = itemdicList[k]["GiftNo"];
                // A snapshot without the gift marker key falls back to "0".
                if (itemdicList[k].ContainsKey("IsOnlineGiftItem"))
                {
                    t.IsOnlineGiftItem = itemdicList[k]["IsOnlineGiftItem"];
                }
                else
                {
                    t.IsOnlineGiftItem = "0";
                }
                t.DeliveryBranchId = itemdicList[k]["DeliveryBranchId"];
                t.ParentId = itemdicList[k]["ParentId"];
                t.ItemAssisentId = itemdicList[k]["ItemAssisentId"];
                t.CommisionOper = itemdicList[k]["CommisionOper"];
                t.PromotionHidden = itemdicList[k]["PromotionHidden"];
                t.AllPromotionSheet = itemdicList[k]["AllPromotionSheet"];
                t.UnitFactor = Quanerel.Core.BaseUtil.VarToFloat(itemdicList[k]["UnitFactor"]);
                t.IsVipPrice = Quanerel.Core.BaseUtil.VarToBool(itemdicList[k]["IsVipPrice"]);
                t.ChangeItem = Quanerel.Core.BaseUtil.VarToBool(itemdicList[k]["ChangeItem"]);
            }

            // Each removal also empties the temporary store; the SumItemListAmt at the end writes
            // it back from the remaining rows.
            while (itemdicList.Count < ItemListPanel.Controls.Count)
            {
                ItemListPanel.Controls.RemoveAt(itemdicList.Count);
                TempRetail.DeleteAllRetailEntry(true);
            }
            // Passing false keeps the snapshot so the same state can be restored again.
            if (clearItem)
            {
                itemdicList.Clear();
            }
            List<ItemSellDetailEntry> temp = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
            if (temp.Any())
            {
                SetElementHeight(temp.First());
            }
            SumItemListAmt();
            
        }

        /// <summary>
        /// Sets panCon's background for a mode: "0" none, "1" return, "2" practice, "3" exchange,
        /// "4" gift. Modes "1" and "4" also hide the change panel, and other strings change
        /// nothing.
        /// </summary>
        public void SetRetailBackgroundImage(string mode)
        {
            switch (mode)
            {
                case "0":
                    this.panCon.BackgroundImage = null;
                    this.panCon.BackgroundImageLayout = ImageLayout.Center;
                    break;
                case "1":
                    this.panel9.Visible = false;
                    this.panCon.BackgroundImage = Properties.Resources.logo_RetailReturn;
                    this.panCon.BackgroundImageLayout = ImageLayout.Center;
                    break;
                case "2":
                    this.panCon.BackgroundImage = Properties.Resources.logo_Practice;
                    this.panCon.BackgroundImageLayout = ImageLayout.Center;
                    break;
                case "3":
                    this.panCon.BackgroundImage = Properties.Resources.logo_RetailChange;
                    this.panCon.BackgroundImageLayout = ImageLayout.Center;
                    break;
                case "4":
                    this.panel9.Visible = false;
                    this.panCon.BackgroundImage = Properties.Resources.logo_RetailPresent;
                    this.panCon.BackgroundImageLayout = ImageLayout.Center;
                    break;
            }

        }
        public bool IsShowFooter { set { } }

        private void itemQty_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Moves the highlight up one row. Because SeqNum equals index plus one, Controls[SeqNum -
        /// 2] is the row above; on the first row nothing happens.
        /// </summary>
        public void panTop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            List<ItemSellDetailEntry> items = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
            if (items.Count > 0)
            {
                if (items.First().SeqNum == 1)
                    return;
                ItemSellDetailEntry t = ItemListPanel.Controls[items.First().SeqNum - 2] as ItemSellDetailEntry;
                SetElementHeight(t, true);
            }
        }

        /// <summary>
        /// Moves the highlight down one row. Controls[SeqNum] is the row below; on the last row
        /// nothing happens.
        /// </summary>
        public void panDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            List<ItemSellDetailEntry> items = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
            if (items.Count > 0)
            {
                if (items.First().SeqNum == ItemListPanel.Controls.Count)
                    return;
                ItemSellDetailEntry t = ItemListPanel.Controls[items.First().SeqNum] as ItemSellDetailEntry;
                SetElementHeight(t);
            }
        }

        private void leftList_Load(object sender, EventArgs e)
        {
            // The list width is fixed to panCon's width when the control loads.
            ItemListPanel.Width = panCon.Width;
            // The duty date is shown only when DutyTimeFlag is "1", and then centred horizontally
            // on this control's width.
            if (_SysSetting.DutyTimeFlag != "1")
            {
                lbDutyTime.Visible = false;
                lbDutyTimetitle.Visible = false;
                return;
            }
            lbDutyTime.Location = new Point((this.Width - lbDutyTime.Width) / 2, lbDutyTime.Location.Y);
            lbDutyTimetitle.Location = new Point((this.Width - lbDutyTimetitle.Width) / 2, lbDutyTimetitle.Location.Y);
        }

        /// <summary>
        /// With both limits at 0 the member may always join. Offline, no server check is made and
        /// the answer is also true. Otherwise VipClient's answer decides.
        /// </summary>
        public bool VipCanJoinPromotion(string vipId, PromotionVipLimitEntity entity)
        {

            if (entity.MonthLimit == 0
                && entity.DayLimit == 0)
            {
                return true;
            }
            if (!MainMenuForm.isInternet)
            {
                return true;
            }
            VipClient client = new VipClient();
            return client.GetVipDayMonthRetailTimes(vipId, entity.PromotionId, User.posBranchId);
        }


        /// <summary>
        /// Only rows with PromotionFlag "1" are checked. Rejected rows are collected and removed
        /// after the loop, not while Rows is being enumerated.
        /// </summary>
        public void FilterPromotionCanNotJoin(DataTable promotionDt, string vipId)
        {
            List<DataRow> removeList = new List<DataRow>();
            foreach (DataRow dr in promotionDt.Rows)
            {
                if (BaseUtil.VarToStr(dr["PromotionFlag"]) != "1")
                {
                    continue;
                }
                string id = BaseUtil.VarToStr(dr["Id"]);
                int vipJoinTimesPerDay = BaseUtil.VarToInt(dr["VipJoinTimesPreDay"]);
                int vipJoinTimesPerMonth = BaseUtil.VarToInt(dr["VipJoinTimesPreMonth"]);
                if (!VipCanJoinPromotion(vipId, new PromotionVipLimitEntity()
                 {
                     PromotionId = id,
                     DayLimit = vipJoinTimesPerDay,
                     MonthLimit = vipJoinTimesPerMonth
                 }))
                {
                    removeList.Add(dr);
                }
            }
            removeList.ForEach(a =>
            {
                promotionDt.Rows.Remove(a);
            });
        }


        /// <summary>
        /// Builds the ticket line list from the rows in panel order.
        /// </summary>
        public List<TicketItemInfo> GetItemList()
        {
            var itemList = new List<TicketItemInfo>();

            foreach (ItemSellDetailEntry item in ItemListPanel.Controls.Cast<ItemSellDetailEntry>())
            {
                //线上领取的赠品以及以礼品码兑换的都没有传给督导系统
                if (item.IsOnlineGiftItem == "1" || !BaseUtil.IsEmpty(item.GiftNo))
                {
                    continue;
                }

                // The amount is the line total times 100, for example 12.34 gives 1234. IsDiscount
                // is 1 only for rows sold below retail whose PromotionFlag is "1" or "2".
                itemList.Add(new TicketItemInfo
                {
                    itemClsNo = item.ItemClsId,
                    itemNo = item.ItemId,
                    itemTotalAmount = item.ItemPriceSum * 100,
                    IsDiscount = item.RetailPrice > item.ItemSellprice ? (item.PromotionFlag == "1" || item.PromotionFlag == "2" ? 1 : 0) : 0
                });
            }

            return itemList;
        }


        public void DiscountByCode(string discountCode, out string message)
        {
            Share.DebugLog("开始处理生鲜折扣码", true);

            // An empty message means either success or a silent skip. Only the store restriction
            // and the reuse checks set a message.
            message = string.Empty;

            //以下 收集品项信息准备调用折扣码接口
            if (TempRetail.Sellwaystr != "销售")
            {
                // Discount codes are accepted only in sale mode.
                return;
            }

            // The target is the priceable row (N, B, C, E or I) with the highest SeqNum; rows with
            // a zero price are skipped.
            var item = ItemListPanel.Controls.Cast<ItemSellDetailEntry>().
                Where(a => a.ItemPriceStatus == ItemElePriceStatus.N || a.ItemPriceStatus == ItemElePriceStatus.B || a.ItemPriceStatus == ItemElePriceStatus.C || a.ItemPriceStatus == ItemElePriceStatus.E || a.ItemPriceStatus == ItemElePriceStatus.I).
                ToList().OrderByDescending(a => a.SeqNum).ToList().FirstOrDefault();

            if (item == null || item.ItemSellprice == 0)
            {
                return;
            }

            Share.DebugLog("开始查找生鲜折扣码", true);

            PromotionBLL bll = new PromotionBLL();
            var dt = bll.GetDiscountCode(discountCode, item.ItemId, item.ItemClsId, item.FreshFlag);
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }

            // The first column is scaled by 10/100 into a price multiplier. Example: 8 becomes
            // 0.8.
            var discount = Quanerel.Core.BaseUtil.VarToFloat(Quanerel.Core.BaseUtil.VarToFloat(dt.Rows[0][0]) * 10  / 100);
            // An existing discount that is equal or better (a lower multiplier) is kept. Example:
            // existing 0.7 and new 0.8 return without change.
            if (item.DiscountValue != 0 && discount >= item.DiscountValue)
            {
                return;
            }
            // branchid lists stores between semicolons. Empty means every store; otherwise
            // ";<current store>;" must appear in it.
            if (!string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["branchid"])) && !Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["branchid"]).Contains(";" + User.posBranchId + ";"))
            {
                message = string.Format("折扣码{0}在当前门店不可用！", discountCode);
                return;
            }

            // Online, a code whose ReuseFlag is not "1" is checked for earlier use through the
            // fresh or the standard client, chosen by FreshFlag. On success the code details are
            // stored on the row with status B. Exceptions are only logged, and the price is still
            // applied below.
            if (MainMenuForm.isInternet)
            {
                try
                {
                    Share.DebugLog("开始检查生鲜折扣码是否重复使用", true);
                    //检查折扣码是否已经使用过了
                    string itemId = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["ItemId"]);
                    string itemClsId = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["ItemClsId"]);
                    if (Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["ReuseFlag"]) != "1")
                    {
                        if (item.FreshFlag == "1")
                        {
                            if (new FreshDiscountCodeClient().CheckedFreshDiscountCodeUsed(User.posStorageId, discountCode, itemId, itemClsId))
                            {
                                message = "不能重复使用生鲜折扣码";
                                return;
                            }
                        }
                        else
                        {
                            if (new CommonDiscountCodeClient().CheckedCommonDiscountCodeUsed(User.posStorageId, discountCode, itemId, itemClsId))
                            {
                                message = "不能重复使用标品折扣码";
                                return;
                            }
                        }
                    }
                    item.IsFreshDiscountCode = item.FreshFlag == "1" ? true : false;
                    item.DiscountCode = discountCode;
                    item.ReuseFlag = dt.Rows[0]["ReuseFlag"].ToString();
                    item.DiscountItemId = itemId;
                    item.DiscountItemClsId = itemClsId;
                    item.PromotionFlag = "1";
                    item.ItemPriceStatus = ItemElePriceStatus.B;
                    Share.DebugLog("检查生鲜折扣码是否重复使用完成", true);
                }
                catch (Exception es)
                {
                    Share.Log(es.Message);
                }
            }

            // Same price rule as in UpdateItemPrice's discount stage. Example: retail 12, sell 10,
            // multiplier 0.8. DiscountFlag "0" gives 9.6 (below the cap of 10); any other flag
            // gives 8.0. A positive MinRetailPrice is the floor.
            item.DiscountFlag = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["DiscountFlag"]);
            double newPrice = item.ItemSellprice * discount;
            if (item.DiscountFlag == "0")
            {
                newPrice = item.RetailPrice * discount;
                if (newPrice > item.ItemSellprice)
                {
                    newPrice = item.ItemSellprice;
                }
            }
            if (item.MinRetailPrice > 0 && item.MinRetailPrice > newPrice)
            {
                newPrice = item.MinRetailPrice;
            }
            item.ItemSellprice = newPrice;
            item.ItemPriceSum = item.ItemSellprice * item.ItemQuantity;
            // The stored multiplier lets UpdateItemPrice apply the code again after re-pricing,
            // and lets the next code be compared against it.
            item.DiscountValue = discount;
            item.PromotionFlag = "1";
            SumItemListAmt();
            Share.DebugLog("处理生鲜折扣码完成", true);
        }

        /// <summary>
        /// Carries a promotion id with its per-member daily and monthly limits; VipCanJoinPromotion
        /// treats both being 0 as unlimited.
        /// </summary>
        public class PromotionVipLimitEntity
        {
            public string PromotionId { get; set; }
            public int DayLimit { get; set; }
            public int MonthLimit { get; set; }
        }
    }
}

/*
 * Runs four gift promotions against the current cart: item gifts, brand gifts, category gifts and
 * store-wide spend gifts. Each routine asks PromotionBLL for candidate sheets for the branch and
 * member and trims them with FilterPromotionCanNotJoin when a member is set. It then decides which
 * sheets the leftList1 cart qualifies for and how many gift sets each earns. The cashier picks
 * gifts in ShowPGPick, and each chosen gift is added at price zero with status G. Cart lines
 * already marked G, D or L never count toward qualifying, and a claim list keeps one cart line
 * from qualifying two sheets within the same call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using MiraRen;
using Quanerel.Core;
using BravoVo.UserControls.RetailPos;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using System.Data.SqlClient;
using TalleNia_Controls;
using System.Net.NetworkInformation;
using BravoVo.RetailPos.RetailPosForm;
using PelroTor;


/// <summary>
/// 零售页面和点击事件（服务器端）
/// </summary>
namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>
    /// 赠品
    /// </summary>
    public partial class RetailPageServer
    {
        /// <summary>
        /// 增加任意商品买赠方式
        /// </summary>
        public void DestineItemGift()
        {
            // Maps each qualifying promotion sheet Id to the number of gift sets it earns; the
            // second loop below offers gifts per entry.
            Dictionary<string, double> promotionsheetDic = new Dictionary<string, double>();
            PromotionBLL pbll = new PromotionBLL();
            // Rows come back one per sheet and listed item, so one sheet Id spans several rows.
            DataTable retdt = pbll.DestineItemGift(User.posBranchId, this.retailPageBase.vipMain);
            //增加自动匹配指定促销单
            if (retdt != null && retdt.Rows.Count > 0 && retailPageBase.vipMain!=null)
            {
                FilterPromotionCanNotJoin(retdt,retailPageBase.vipMain.Id);
            }

            // Distinct sheet Ids in row order; this order decides which sheet claims a shared cart
            // item first.
            List<string> heardIdList = new List<string>();
            foreach (DataRow dr in retdt.Rows)
            {
                if (heardIdList.Contains(dr["Id"]) == false)
                {
                    heardIdList.Add(dr["Id"].ToString());
                }
            }

            // Items already used to qualify an earlier sheet; later sheets skip them, so one item
            // never triggers two sheets.
            List<Item> isExistsItemList = new List<Item>();
            // Only the partial-match branch fills this list, and it is cleared after each sheet.
            IList<double> multiplesList = new List<double>();//A组商品多次数集合
            foreach (string heardId in heardIdList)
            {
                // cacheItemList holds every distinct item the sheet lists; cacheListItem holds
                // only those the cart actually meets.
                List<Item> cacheItemList = new List<Item>();

                List<Item> cacheListItem = new List<Item>();
                // The filter string is built from the sheet Id, so an Id containing a quote would
                // break the expression.
                DataRow[] drList = retdt.Select(" Id='" + heardId + "' ");
                foreach (DataRow dr in drList)
                {
                    string itemId = BaseUtil.VarToStr(dr["ItemId"]);
                    string barcode = BaseUtil.VarToStr(dr["Barcode"]);
                    double itemQty = BaseUtil.VarToFloat(dr["ThresholdQty"]);
                    // Keeps one entry per Id and barcode pair; the first row's ThresholdQty wins
                    // for a repeated pair.
                    if (cacheItemList.Exists(b => b.Id.Equals(itemId) && b.BarCode.Equals(barcode)) == false)
                    {
                        cacheItemList.Add(new Item() { Id = itemId, BarCode = barcode, ItemQty = itemQty });
                    }
                }


                // Both flags are read from the first row only, so they are taken as the same on
                // every row of a sheet.
                string BuyFullFlag = BaseUtil.VarToStr(drList[0]["BuyFullFlag"]);//是否全部满足 0 全部满足 1部分满足
                string MultiplicateFlag = BaseUtil.VarToStr(drList[0]["MultiplicateFlag"]);//是否多次赠送

                if (BuyFullFlag == "0")
                {
                    //循环一组促销满足多少次/如果是A组，则每个商品的数量都得满足要求
                    decimal BuyFullNum = BaseUtil.VarToDecimal(drList[0]["BuyFullNum"]);// 单前促销需要购买多少次
                    decimal userBuyFullNum = 0;//使用购买多少次
                    foreach (Item it in cacheItemList)
                    {
                        if (isExistsItemList.Exists(a => it.Id.Equals(a.Id) && it.BarCode.Equals(a.BarCode)) == false)
                        {
                            // Sums the quantity of every cart line with this Id and barcode,
                            // leaving out lines in status D, L or G, so earlier gifts never count.
                            // The sum is rounded to 3 decimals.
                            double qty = BaseUtil.VarToFloat(leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => it.Id.Equals(a.ItemId) && it.BarCode.Equals(a.ItemBarcode) && a.ItemPriceStatus != ItemElePriceStatus.D && a.ItemPriceStatus != ItemElePriceStatus.L && a.ItemPriceStatus != ItemElePriceStatus.G).ToList().Sum(a => a.ItemQuantity), 3);
                            //符合条件的数量
                            if (qty >= it.ItemQty)
                            {
                                // Each item adds its whole multiples of its own threshold; for
                                // example, A with threshold 2 and 5 in the cart adds 2, and B with
                                // threshold 3 and 3 in the cart adds 1, giving 3.
                                userBuyFullNum = userBuyFullNum + Convert.ToDecimal(Math.Floor(qty / it.ItemQty));
                                cacheListItem.Add(it);
                            }
                        }
                    }
                    // The combined count must reach the sheet's BuyFullNum; an item below its
                    // threshold adds nothing and is not claimed.
                    if (userBuyFullNum >= BuyFullNum)
                    {
                        decimal maxNum = 1;//默认购买一组
                        if (MultiplicateFlag == "1")//如果是多次赠送 赠送商品最大数量userBuyFullNum/BuyFullNum（取整）
                        {
                            // Continuing the example, a count of 3 with BuyFullNum 2 gives
                            // floor(1.5) = 1 set; a count of 4 would give 2.
                            maxNum = Math.Floor(userBuyFullNum / BuyFullNum);
                        }
                        // Claims the qualifying items only when the sheet matches, so items of a
                        // failed sheet stay free for later sheets.
                        isExistsItemList.AddRange(cacheListItem);
                        promotionsheetDic.Add(heardId, (double)maxNum);
                    }
                }
                else //部分满足（如果是B组购物商品只要满足其中的几个则赠送）
                {
                    foreach (Item it in cacheItemList)
                    {
                        if (isExistsItemList.Exists(a => it.Id.Equals(a.Id) && it.BarCode.Equals(a.BarCode)) == false)
                        {
                            // Same cart quantity rule as the all-items branch.
                            double qty = BaseUtil.VarToFloat(leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => it.Id.Equals(a.ItemId) && it.BarCode.Equals(a.ItemBarcode) && a.ItemPriceStatus != ItemElePriceStatus.D && a.ItemPriceStatus != ItemElePriceStatus.L && a.ItemPriceStatus != ItemElePriceStatus.G).ToList().Sum(a => a.ItemQuantity), 3);
                            //符合条件的数量
                            if (qty >= it.ItemQty)
                            {
                                double maxNum1 = 1;//默认购买一组
                                if (MultiplicateFlag == "1")//如果是多次赠送 赠送商品最大数量qty/ItemQty（取整）
                                {
                                    // Each item earns its own multiple; with 7 in the cart and
                                    // threshold 3 it is floor(7/3) = 2.
                                    maxNum1 = Math.Floor(qty / it.ItemQty);
                                }
                                multiplesList.Add(maxNum1);//A组商品多次数集合
                                cacheListItem.Add(it);
                            }
                        }
                    }
                    // With flag "1" the sheet matches when at least one listed item qualified; a
                    // sheet without the flag (stored before it existed) still needs every listed
                    // item. An item already claimed by an earlier sheet is skipped and does not count.
                    if (BuyFullFlag == "1" ? multiplesList.Count > 0 : multiplesList.Count == cacheItemList.Count)//购物车里商品组合促销标记
                    {
                        isExistsItemList.AddRange(cacheListItem);
                        // The sheet earns the smallest multiple among its qualifying items; for
                        // example, multiples 2 and 3 give 2 sets.
                        promotionsheetDic.Add(heardId, multiplesList.Min());
                    }
                    // Cleared here so the next sheet starts counting from empty.
                    multiplesList.Clear();
                }
            }

            // Gifts are offered sheet by sheet, and each sheet opens its own pick dialog.
            foreach (string key in promotionsheetDic.Keys)
            {
                // Passes the sheet Id and its set count; the rows returned drive the dialog, and
                // an empty table skips the sheet.
                DataTable dt = ValidatePGItemStock(key, promotionsheetDic[key]);

                if (dt.Rows.Count > 0)
                {
                    DataTable newDt = GetPGNewData(dt);//新表 包括SupplierIdKemai和SupplierNameQuanerel
                    if (newDt.Rows.Count > 0)
                    {
                        // The dialog is modal; nothing is added unless the cashier confirms with
                        // OK.
                        ShowPGPick f = new ShowPGPick(newDt);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            List<PosReturnTable> list = new List<PosReturnTable>();
                            list = f.PositemList;
                            ItemBLL itembll = new ItemBLL();
                            foreach (PosReturnTable item in list)
                            {
                                // First requires the lookup to return an item; an empty result
                                // throws InvalidOperationException.
                                Item giftItem = itembll.SelectItem(User.posBranchId, item.Id, "", true, "", "", false, false).First();
                                if (item.IsItemBarcodeUnit)
                                {
                                    // For a picked package barcode, the item is updated in place
                                    // through the ref argument for that barcode's unit.
                                    itembll.ItemPackage(ref giftItem, item.Barcode, User.posBranchId);
                                }
                                giftItem.ItemQty = item.ItemQty;
                                // Gifts carry a zero selling price and the sheet Id in both sheet
                                // fields, tying the line to the promotion that granted it.
                                giftItem.ItemSellprice = 0;
                                giftItem.promotionsheet = key;
                                giftItem.AllPromotionSheet = key;
                                // Marking the added line G keeps it out of every qualifying count
                                // in this class.
                                leftList1.AddItem(giftItem, TempRetail.Sellwaystr, true).ItemPriceStatus = ItemElePriceStatus.G;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 添加品牌赠
        /// </summary>
        public void BrandGift()
        {
            // Rows are one per brand-gift sheet, each with a brand list in PromotionWayStr.
            PromotionBLL pbll = new PromotionBLL();
            DataTable retdt = pbll.BrandGift(User.posBranchId, this.retailPageBase.vipMain);
            //增加自动匹配指定促销单
            if (retdt != null && retdt.Rows.Count > 0 && retailPageBase.vipMain != null)
            {
                FilterPromotionCanNotJoin(retdt,retailPageBase.vipMain.Id);
            }
            // Cart lines already used by an earlier brand sheet in this call, tracked by ItemGuid.
            List<ItemSellDetailEntry> cacheList = new List<ItemSellDetailEntry>();
            Dictionary<string, double> promotionsheetDic = new Dictionary<string, double>();
            foreach (DataRow dr in retdt.Rows)
            {
                string promotionsheet = dr["Id"].ToString();
                string WayStrList = dr["PromotionWayStr"].ToString();
                // The brand list must carry commas on both sides of each Id; for example,
                // ",12,34," matches brand 34 by ",34,", and brand 3 does not match because ",3,"
                // is not found.
                List<ItemSellDetailEntry> ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemPriceStatus != ItemElePriceStatus.G && a.ItemPriceStatus != ItemElePriceStatus.D && a.ItemPriceStatus != ItemElePriceStatus.L && WayStrList.Contains("," + a.ItemBrandId+ ",")).ToList();
                // Drops lines an earlier sheet has claimed; stepping i back after RemoveAt keeps
                // the next line from being skipped.
                for (int i = 0; i < ItemList.Count; i++)
                {
                    if (cacheList.Where(w => w.ItemGuid == ItemList[i].ItemGuid).Count() > 0)
                    {
                        ItemList.RemoveAt(i);
                        i--;
                    }
                }
                // Any positive remaining quantity qualifies; there is no threshold in this check.
                if (BaseUtil.VarToFloat(ItemList.Sum(a => a.ItemQuantity), 3) > 0)
                {
                    // Brand sheets always earn exactly one set, and Add throws if a later row with
                    // the same Id still finds unclaimed lines.
                    promotionsheetDic.Add(promotionsheet, 1);
                    cacheList.AddRange(ItemList);
                }
            }

            // Offers gifts per qualifying sheet in the same way as the item gift flow.
            foreach (string key in promotionsheetDic.Keys)
            {
                DataTable dt = ValidatePGItemStock(key, promotionsheetDic[key]);



                if (dt.Rows.Count > 0)
                {
                    DataTable newDt = GetPGNewData(dt);//新表 包括SupplierIdKemai和SupplierNameQuanerel
                    if (newDt.Rows.Count > 0)
                    {
                        ShowPGPick f = new ShowPGPick(newDt);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            List<PosReturnTable> list = new List<PosReturnTable>();
                            list = f.PositemList;
                            ItemBLL itembll = new ItemBLL();
                            foreach (PosReturnTable item in list)
                            {
                                Item giftItem = itembll.SelectItem(User.posBranchId, item.Id, "", true, "", "", false, false).First();
                                if (item.IsItemBarcodeUnit)
                                {
                                    itembll.ItemPackage(ref giftItem, item.Barcode, User.posBranchId);
                                }
                                giftItem.ItemQty = item.ItemQty;
                                giftItem.ItemSellprice = 0;
                                giftItem.promotionsheet = key;
                                giftItem.AllPromotionSheet = key;
                                leftList1.AddItem(giftItem, TempRetail.Sellwaystr, true).ItemPriceStatus = ItemElePriceStatus.G;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 增加品类赠和商品选择界面
        /// </summary>
        public void CategoryGift()
        {
            PromotionBLL pbll = new PromotionBLL();
            DataTable retdt = pbll.CategoryGift(User.posBranchId, this.retailPageBase.vipMain);
            //增加自动匹配指定促销单
            if (retdt != null && retdt.Rows.Count > 0 && retailPageBase.vipMain != null)
            {
                FilterPromotionCanNotJoin(retdt,retailPageBase.vipMain.Id);
            }
            List<ItemSellDetailEntry> cacheList = new List<ItemSellDetailEntry>();
            Dictionary<string, double> promotionsheetDic = new Dictionary<string, double>();
            foreach (DataRow dr in retdt.Rows)
            {
                string promotionsheet = dr["Id"].ToString();
                // Category codes are split on commas, and the empty pieces from leading or
                // trailing commas are ignored by the test below.
                string[] WayStrList = dr["PromotionWayStr"].ToString().Split(',');

                // Matching is by prefix when ItemClsId has no commas: code "01" matches class
                // "0103" because ",0103" contains ",01", but does not match "1001".
                List<ItemSellDetailEntry> ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemPriceStatus != ItemElePriceStatus.G && a.ItemPriceStatus != ItemElePriceStatus.D && a.ItemPriceStatus != ItemElePriceStatus.L && WayStrList.Where(x => ("," + a.ItemClsId).Contains("," + x) && x != "").Count() > 0).ToList();
                for (int i = 0; i < ItemList.Count; i++)
                {
                    if (cacheList.Where(w => w.ItemGuid == ItemList[i].ItemGuid).Count() > 0)
                    {
                        ItemList.RemoveAt(i);
                        i--;
                    }
                }
                // As with brands, any positive unclaimed quantity qualifies the sheet for one set.
                if (BaseUtil.VarToFloat(ItemList.Sum(a => a.ItemQuantity), 3) > 0)
                {
                    promotionsheetDic.Add(promotionsheet, 1);
                    cacheList.AddRange(ItemList);
                }
            }

            // Offers gifts per qualifying sheet in the same way as the item gift flow.
            foreach (string key in promotionsheetDic.Keys)
            {
                DataTable dt = ValidatePGItemStock(key, promotionsheetDic[key]);



                if (dt.Rows.Count > 0)
                {
                    DataTable newDt = GetPGNewData(dt);//新表 包括SupplierIdKemai和SupplierNameQuanerel
                    if (newDt.Rows.Count > 0)
                    {
                        ShowPGPick f = new ShowPGPick(newDt);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            List<PosReturnTable> list = new List<PosReturnTable>();
                            list = f.PositemList;
                            ItemBLL itembll = new ItemBLL();
                            foreach (PosReturnTable item in list)
                            {
                                Item giftItem = itembll.SelectItem(User.posBranchId, item.Id, "", true, "", "", false, false).First();
                                if (item.IsItemBarcodeUnit)
                                {
                                    itembll.ItemPackage(ref giftItem, item.Barcode, User.posBranchId);
                                }
                                giftItem.ItemQty = item.ItemQty;
                                giftItem.ItemSellprice = 0;
                                giftItem.promotionsheet = key;
                                giftItem.AllPromotionSheet = key;
                                leftList1.AddItem(giftItem, TempRetail.Sellwaystr, true).ItemPriceStatus = ItemElePriceStatus.G;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 全场买赠
        /// </summary>
        public void AllGift()//全场买赠
        {

            #region 全场买赠
            // Every line counts here except those in status D, L or G, so gifts added earlier are
            // left out.
            List<ItemSellDetailEntry> ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemPriceStatus != ItemElePriceStatus.G && a.ItemPriceStatus != ItemElePriceStatus.D && a.ItemPriceStatus != ItemElePriceStatus.L).ToList();

            // Despite its name, this is the total of ItemPriceSum over the qualifying lines,
            // rounded to 3 decimals.
            double PrintItemQuantitySum = BaseUtil.VarToFloat(ItemList.Sum(a => a.ItemPriceSum), 3);
            // The same total, limited to lines whose PromotionFlag is "0".
            double PrintItemQuantitySum1 = BaseUtil.VarToFloat(ItemList.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3);
            // Holds threshold amounts as 2-decimal strings; only the first row for each amount is
            // used, and later rows with the same amount are skipped even when their sheet differs.
            IList<string> PromotionSheetList = new List<string>();//重复商品满减列表

            PromotionBLL pbll = new PromotionBLL();
            // Both totals are passed in so the query can compare each sheet's threshold against
            // the right total.
            DataTable retdt = pbll.AllGift(User.posBranchId, this.retailPageBase.vipMain, PrintItemQuantitySum, PrintItemQuantitySum1);

            //增加自动匹配指定促销单
            if (retdt != null && retdt.Rows.Count > 0 && retailPageBase.vipMain != null)
            {
                FilterPromotionCanNotJoin(retdt,retailPageBase.vipMain.Id);
            }

            //创建新数据表
            DataTable newdt = new DataTable();
            newdt.Columns.Add("ItemId", typeof(string));
            newdt.Columns.Add("ThresholdQty", typeof(string));
            newdt.Columns.Add("ReferReatailPrice", typeof(string));
            newdt.Columns.Add("PromotionPrice", typeof(string));
            newdt.Columns.Add("Integral", typeof(string));
            newdt.Columns.Add("Barcode", typeof(string));
            newdt.Columns.Add("ItemName", typeof(string));
            newdt.Columns.Add("UnitName", typeof(string));
            newdt.Columns.Add("StockFlag", typeof(string));
            newdt.Columns.Add("PresentFlag", typeof(string));
            newdt.Columns.Add("PresentChooseNum", typeof(string));
            newdt.Columns.Add("UserQty", typeof(string));
            newdt.Columns.Add("IsItemBarcodeUnit", typeof(string));
            newdt.Columns.Add("MultiplicateFlag", typeof(string));//是否多次赠送
            newdt.Columns.Add("Promotionsheet", typeof(string));
            newdt.Columns.Add("PromotionName", typeof(string));
            newdt.Columns.Add("PresentType", typeof(string));//是否任选几种还是全部赠送（下拉选）
            foreach (DataRow dr in retdt.Rows)
            {
                // The threshold is formatted as "f2" so that 100 and 100.00 count as the same
                // amount.
                double PromotionAmt = BaseUtil.VarToFloat(dr["ShresholdAmt"].ToString());
                string PromotionAmtStr = PromotionAmt.ToString("f2");
                if (PromotionSheetList.Contains(PromotionAmtStr) == false)
                {
                    PromotionSheetList.Add(PromotionAmtStr);

                    string PromotionAmtFlag = BaseUtil.VarToStr(dr["PromotionAmtFlag"]);//促销类型   0：非会员价 1：会员价

                    string MultiplicateFlag = BaseUtil.VarToStr(dr["MultiplicateFlag"]);//是否多次赠送
                    double multiple = 1;//默认赠送第一组
                    if (MultiplicateFlag == "1")
                    {
                        // With multiple gifts on, the set count is the chosen total divided by the
                        // threshold, rounded down; for example, a total of 350 against a 100
                        // threshold gives 3. Flag "1" uses the all-lines total, and any other
                        // value uses the PromotionFlag "0" total.
                        multiple = Math.Floor(PromotionAmtFlag == "1" ? PrintItemQuantitySum / BaseUtil.VarToFloat(PromotionAmtStr) : PrintItemQuantitySum1 / BaseUtil.VarToFloat(PromotionAmtStr));
                    }

                    // Each returned row is one candidate gift item for this sheet and set count.
                    DataTable dtdd = ValidatePGItemStock(dr["Id"].ToString(), multiple);
                    foreach (DataRow dr1 in dtdd.Rows)
                    {
                        // Offline, the stock is assumed to be 1 and is not queried.
                        double itemstock1 = 1;
                        //检测是否有网络，并且不允许销售负库存商品
                        if (MainMenuForm.isInternet)
                        {
                            // Online, the stock is read live for the POS storage location.
                            itemstock1 = new CybeLix.ItemClient().GetBranchStockNum(dr1["ItemId"].ToString(), User.posStorageId,NoCombine);
                        }
                        // An item with no stock is still offered when AllowPresenter is set.
                        if (itemstock1 > 0 || AllowPresenter)
                        {
                            // Records on the page that at least one spend gift was offered.
                            IsHasPresentItemPromtion = true;
                            #region 挑选商品数量赠送

                            DataRow promotionsdr = newdt.NewRow();
                            promotionsdr["ItemId"] = dr1["ItemId"];
                            // Without AllowPresenter the offered quantity is capped at stock; for
                            // example, threshold 3 with stock 2 offers 2. Offline, where stock is
                            // taken as 1, the same rule offers 1.
                            if (itemstock1 < BaseUtil.VarToFloat(dr1["ThresholdQty"]))
                            {
                                promotionsdr["ThresholdQty"] = AllowPresenter ? dr1["ThresholdQty"] : itemstock1;
                            }
                            else
                            {
                                promotionsdr["ThresholdQty"] = dr1["ThresholdQty"];
                            }
                            promotionsdr["ReferReatailPrice"] = dr1["ReferReatailPrice"];
                            promotionsdr["PromotionPrice"] = dr1["PromotionPrice"];
                            promotionsdr["Integral"] = dr1["Integral"];
                            promotionsdr["Barcode"] = dr1["Barcode"];
                            promotionsdr["ItemName"] = dr1["ItemName"];
                            promotionsdr["UnitName"] = dr1["UnitName"];
                            promotionsdr["StockFlag"] = dr1["StockFlag"];
                            promotionsdr["PresentFlag"] = dr1["PresentFlag"];
                            promotionsdr["UserQty"] = dr1["UserQty"];
                            promotionsdr["IsItemBarcodeUnit"] = dr1["IsItemBarcodeUnit"];
                            promotionsdr["MultiplicateFlag"] = dr1["MultiplicateFlag"];
                            promotionsdr["Promotionsheet"] = dr1["Promotionsheet"];
                            // The display name is built from the sheet's spend threshold as
                            // "买满…元赠送".
                            promotionsdr["PromotionName"] = "买满" + dr1["ShresholdAmt"] + "元赠送";
                            // PresentFlag "0" means the cashier may pick some of the gifts; any
                            // other value shows "全部".
                            promotionsdr["PresentType"] = dr1["PresentFlag"].ToString() == "0" ? "任选几种" : "全部";
                            promotionsdr["PresentChooseNum"] = dr1["PresentChooseNum"];
                            newdt.Rows.Add(promotionsdr);
                            #endregion
                        }
                        else
                        {
                            // Records that a candidate gift was dropped because it had no stock.
                            IsGiveawayStock = false;
                        }
                    }
                }
            }
            // Unlike the other gift routines, all sheets share one dialog, so each picked row must
            // carry its own sheet Id.
            if (newdt.Rows.Count > 0)
            {
                ShowPGPick f = new ShowPGPick(newdt);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    List<PosReturnTable> list = new List<PosReturnTable>();
                    list = f.PositemList;
                    ItemBLL itembll = new ItemBLL();
                    foreach (PosReturnTable item in list)
                    {
                        // The sheet Id comes from the picked row, not from a loop key, because
                        // rows from several sheets are mixed.
                        string Promotionsheet = item.Promotionsheet;
                        Item giftItem = itembll.SelectItem(User.posBranchId, item.Id, "", true, "", "", false, false).First();
                        if (item.IsItemBarcodeUnit)
                        {
                            itembll.ItemPackage(ref giftItem, item.Barcode, User.posBranchId);
                        }
                        giftItem.ItemQty = item.ItemQty;
                        giftItem.ItemSellprice = 0;
                        giftItem.promotionsheet = Promotionsheet;
                        giftItem.AllPromotionSheet = Promotionsheet;
                        // Added with the literal sell way "销售" rather than TempRetail.Sellwaystr.
                        leftList1.AddItem(giftItem, "销售", true).ItemPriceStatus = ItemElePriceStatus.G;
                    }
                    // Totals are recalculated after the gifts are added, and only when the cashier
                    // confirmed.
                    leftList1.SumItemListAmt();
                }
            }
            #endregion
        }


    }
}

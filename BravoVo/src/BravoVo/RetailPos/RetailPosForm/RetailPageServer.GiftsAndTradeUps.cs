using Quanerel.Core;
using CybeLix;
using DorraVik;
using MiraRen;
using PelroTor;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls.RetailPos;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZXing.QrCode.Internal;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        /// <summary>
        /// Runs the category spend-threshold gifts. Each promotion row is handled in turn, and a
        /// receipt line that helps one promotion qualify is claimed, so no later row in the same
        /// run can count it. For each qualifying promotion the cashier may pick gifts, and these
        /// are added at zero price.
        /// </summary>
        public void ClsFullGift()
		{
            // The member object (vipMain) goes to the query and can be null. When it is null, no
            // member-based exclusion filter is run.
            System.Data.DataTable dtClsFullGift = new DorraVik.PromotionBLL().ClsFullGift(User.posBranchId, retailPageBase.vipMain);
            // FilterPromotionCanNotJoin runs only when there is a member and at least one row. It
            // is passed the table and the member Id.
            if (dtClsFullGift != null && dtClsFullGift.Rows.Count != 0 && retailPageBase.vipMain != null)
            {
                FilterPromotionCanNotJoin(dtClsFullGift, retailPageBase.vipMain.Id);
            }
            // Collects every line that has already counted toward an earlier qualifying promotion
            // in this loop.
            List<ItemSellDetailEntry> SumItemList = new List<ItemSellDetailEntry>();
            foreach (System.Data.DataRow dr in dtClsFullGift.Rows)
            {
                string promotionId = dr["Id"].ToString();
                // PromotionWayStr is a comma-separated list of category ids. Empty entries, for
                // example from a trailing comma, are ignored by the match below.
                var WayStrList = dr["PromotionWayStr"].ToString().Split(',');
                double rounds = 1;
                double thresholdAmt = BaseUtil.VarToFloat(dr["ShresholdAmt"]);  
                string strPromotionAmtFlag = BaseUtil.VarToStr(dr["PromotionAmtFlag"]);
                // Any value other than "1" leaves rounds at 1, giving one round of gifts no matter
                // how far the spend passes the threshold.
                string strMultiplicateFlag = BaseUtil.VarToStr(dr["MultiplicateFlag"]);//0=不循环
                // Finds the candidate lines. Lines in status G, D or L are left out.
                // PromotionAmtFlag "1" accepts any other status, and "0" accepts only status A;
                // any other flag value matches no line at all. The category test is a prefix
                // match, because ",0102" contains ",01": an item in class 0102 counts for a listed
                // id 01.
                List<ItemSellDetailEntry> li0 = (from ItemSellDetailEntry a in leftList1.ItemListPanel.Controls
                                                 where (a.ItemPriceStatus != ItemElePriceStatus.G 
                                                 && a.ItemPriceStatus != ItemElePriceStatus.D
                                                 && a.ItemPriceStatus != ItemElePriceStatus.L)
													 && (strPromotionAmtFlag == "1" 
                                                       || (strPromotionAmtFlag == "0"
                                                       && a.ItemPriceStatus == ItemElePriceStatus.A))
                                                 && (WayStrList.Where(
                                                            x => ("," + a.ItemClsId).Contains("," + x) 
                                                               && x != "").Count() > 0)
                                                 select a).ToList();

                // Takes the lines already claimed by earlier promotions out of the candidates, one
                // claimed line at a time, matching on ItemGuid.
                List<ItemSellDetailEntry> here;
                foreach (ItemSellDetailEntry item in SumItemList)
                {
                    here = li0;
                    li0 = (from ItemSellDetailEntry a in here
                           where a.ItemGuid != item.ItemGuid
                           select a).ToList();
                }
                // The spend is the sum of ItemPriceSum over the remaining candidates. Example: a
                // threshold of 100 with lines of 60 and 70 gives 130, so the promotion qualifies.
                double spendAmt = BaseUtil.VarToFloat(li0.Sum((ItemSellDetailEntry a) => a.ItemPriceSum), 3);
                if (spendAmt >= thresholdAmt)
                {
                    // Lines are claimed only when the promotion qualifies. Candidates of a
                    // promotion that fails stay free for later rows.
                    SumItemList.AddRange(li0);
                    if (strMultiplicateFlag == "1")
                    {
                        // With looping on, a spend of 250 against a threshold of 100 gives
                        // Math.Floor(2.5), which is 2 rounds.
                        rounds = Math.Floor(spendAmt / thresholdAmt);
                    }
                    // The round count goes to ValidatePGItemStock, and an empty result skips the
                    // promotion. GetPGNewData may then drop every row for lack of stock, and in
                    // that case no dialog is shown either.
                    System.Data.DataTable dt = ValidatePGItemStock(dr["Id"].ToString(), rounds);
                    if (dt.Rows.Count > 0)
                    {
                        System.Data.DataTable PGNewdata = GetPGNewData(dt);
                        if (PGNewdata.Rows.Count > 0)
                        {
                            ShowPGPick showPGPick = new ShowPGPick(PGNewdata);
                            // Any result other than OK adds nothing, and the claimed lines still
                            // stay claimed.
                            if (showPGPick.ShowDialog() == DialogResult.OK)
                            {
                                List<PosReturnTable> positemlist = showPGPick.PositemList;
                                ItemBLL itemBll = new ItemBLL();

                                foreach (PosReturnTable picked in positemlist)
                                {
                                    // Reloads the full item record for each pick, including child
                                    // items. First() expects at least one match.
                                    JalnoVo.Item giftItem = itemBll.SelectItem(User.posBranchId, picked.Id, "", ContainChildItem: true).First();
                                    if (picked.IsItemBarcodeUnit)
                                    {
                                        // When the pick was made on a package barcode, ItemPackage
                                        // updates the record in place for that barcode before
                                        // quantity and price are set.
                                        itemBll.ItemPackage(ref giftItem, picked.Barcode, User.posBranchId);
                                    }
                                    giftItem.ItemQty = picked.ItemQty;
                                    // A zero sell price, the promotion id and status G make this
                                    // line a gift. Because G lines are left out of every
                                    // qualifying filter, gifts never count as spend for the
                                    // promotions after this one.
                                    giftItem.ItemSellprice = 0.0;
                                    giftItem.promotionsheet = promotionId;
                                    giftItem.AllPromotionSheet = promotionId;
                                    leftList1.AddItem(giftItem, "销售", true).ItemPriceStatus=ItemElePriceStatus.G;
                                }
                                // Called once, after all picks for this promotion have been added.
                                leftList1.SumItemListAmt();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the item-set gifts. One promotion id can span several rows, one for each item and
        /// barcode pair, and it qualifies only when every listed item is on the receipt and their
        /// combined spend reaches the threshold. Promotions are evaluated first and gifts are
        /// picked afterwards, one promotion at a time.
        /// </summary>
        public void ItemGift()
        {
            Dictionary<string, double> dictionary = new Dictionary<string, double>();
            System.Data.DataTable dtItemGift = new DorraVik.PromotionBLL().ItemGift(User.posBranchId, retailPageBase.vipMain);

            // Same member-based exclusion step as in ClsFullGift, and it runs only under the same
            // conditions.
            if (dtItemGift != null && dtItemGift.Rows.Count != 0 && retailPageBase.vipMain != null)
            {
                FilterPromotionCanNotJoin(dtItemGift, retailPageBase.vipMain.Id);
            }

            // Distinct promotion ids, kept in the order they first appear, so each multi-row
            // promotion is evaluated once.
            List<string> promotionsheetlist = new List<string>();
            foreach (System.Data.DataRow dr11 in dtItemGift.Rows)
            {
                if (!promotionsheetlist.Contains(dr11["Id"].ToString()))
                {
                    promotionsheetlist.Add(dr11["Id"].ToString());
                }
            }
            List<ItemSellDetailEntry> SumItemList = new List<ItemSellDetailEntry>();
            double thresholdAmt = 0.0;
            double spendAmt = 0.0;
            // Holds one entry for each listed item of the current promotion that was found with a
            // positive quantity. It is cleared after each promotion.
            IList<double> conuntlist = new List<double>();

            foreach (string s in promotionsheetlist)
            {
                spendAmt = 0.0;
                List<ItemSellDetailEntry> parserlist = new List<ItemSellDetailEntry>();
                // Single quotes in the id are doubled so that DataTable.Select reads the id as one
                // string literal.
                System.Data.DataRow[] dtItemGiftpromotion = dtItemGift.Select(" Id='" + s.Replace("'", "''") + "' ");
                string pFlag = "0";
                string mayicheng = "";
                foreach (System.Data.DataRow dr in dtItemGiftpromotion)
                {
                    // A row whose item and barcode pair was already claimed by an earlier
                    // qualifying promotion is skipped and adds no entry to conuntlist. That
                    // promotion then cannot reach the full count and so cannot qualify.
                    if ((from a in SumItemList
                         where a.ItemId == dr["ItemId"].ToString() 
                            && a.ItemBarcode == dr["Barcode"].ToString()
                         select a).ToList().Count<=0)
                    {
                        // Threshold, looping flag and PromotionAmtFlag are read on each row. The
                        // values from the last processed row are the ones used in the test below.
                        thresholdAmt = BaseUtil.VarToFloat(dr["ShresholdAmt"]);
                        mayicheng = BaseUtil.VarToStr(dr["MultiplicateFlag"]);//0表示不循环
                        pFlag = BaseUtil.VarToStr(dr["PromotionAmtFlag"]);
                        // Matches receipt lines by item id and barcode, leaving out statuses D, L
                        // and G. Unlike ClsFullGift, any PromotionAmtFlag other than "1" behaves
                        // as "0" here and accepts only status A.
                        List<ItemSellDetailEntry> li0 = (from ItemSellDetailEntry a in leftList1.ItemListPanel.Controls
                                                         where a.ItemId == dr["ItemId"].ToString()
                                                         && a.ItemBarcode == dr["Barcode"].ToString()
                                                         && (a.ItemPriceStatus != ItemElePriceStatus.D
                                                         && a.ItemPriceStatus != ItemElePriceStatus.L
                                                         && a.ItemPriceStatus != ItemElePriceStatus.G)
                                                         && (pFlag == "1" || a.ItemPriceStatus == ItemElePriceStatus.A)
                                                         select a).ToList();
                        spendAmt += BaseUtil.VarToFloat(li0.Sum((ItemSellDetailEntry a) => a.ItemPriceSum), 3);
                        // A listed item counts as present only when its matching quantity is above
                        // zero. Its price still adds to spendAmt even when the quantity is not
                        // positive.
                        if (BaseUtil.VarToFloat(li0.Sum((ItemSellDetailEntry a) => a.ItemQuantity), 3) > 0.0)
                        {
                            parserlist.AddRange(li0);
                            conuntlist.Add(1.0);
                        }
                    }
                }
                // All three conditions must hold. Example: rows for items X and Y, a threshold of
                // 100, X at 60 and Y at 50. Both are present, the count is 2 and equals 2 rows,
                // and the spend of 110 is at least 100, so the promotion qualifies.
                if (conuntlist.Count == dtItemGiftpromotion.Count() && spendAmt >= thresholdAmt && spendAmt > 0)
                {
                    SumItemList.AddRange(parserlist);
                    double rounds = 1.0;
                    // The threshold > 0 guard keeps the division meaningful. A zero threshold with
                    // looping on stays at one round.
                    if (mayicheng == "1" && thresholdAmt > 0.0)
                    {
                        rounds = Math.Floor(spendAmt / thresholdAmt);
                    }
                    dictionary.Add(s, rounds);
                }
                conuntlist.Clear();
            }
            // Gift picking mirrors ClsFullGift, but lines are added with TempRetail.Sellwaystr
            // rather than the fixed string literal. No SumItemListAmt call follows here.
            foreach (string promotionId in dictionary.Keys)
            {
                System.Data.DataTable dt = ValidatePGItemStock(promotionId, dictionary[promotionId]);
                if (dt.Rows.Count > 0)
                {
                    System.Data.DataTable PGNewdata = GetPGNewData(dt);
                    if (PGNewdata.Rows.Count > 0)
                    {
                        ShowPGPick showPGPick = new ShowPGPick(PGNewdata);
                        if (showPGPick.ShowDialog() == DialogResult.OK)
                        {
                            List<PosReturnTable> positemlist = showPGPick.PositemList;
                            ItemBLL itemBll = new ItemBLL();
                            foreach (PosReturnTable picked in positemlist)
                            {
                                JalnoVo.Item giftItem = itemBll.SelectItem(User.posBranchId, picked.Id, "", ContainChildItem: true).First();
                                if (picked.IsItemBarcodeUnit)
                                {
                                    itemBll.ItemPackage(ref giftItem, picked.Barcode, User.posBranchId);
                                }
                                giftItem.ItemQty = picked.ItemQty;
                                giftItem.ItemSellprice = 0.0;
                                giftItem.promotionsheet = promotionId;
                                giftItem.AllPromotionSheet = promotionId;
                                leftList1.AddItem(giftItem, TempRetail.Sellwaystr, true).ItemPriceStatus=ItemElePriceStatus.G;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the ValidatePGItemStock table into a fixed set of columns for ShowPGPick,
        /// keeping only rows that have stock or that AllowPresenter lets through. Every column is a
        /// string except IsItemBarcodeUnit, which is an int.
        /// </summary>
        public System.Data.DataTable GetPGNewData(System.Data.DataTable PGdt)
        {
            System.Data.DataTable dataTable = new System.Data.DataTable();
            dataTable.Columns.Add("ItemId", typeof(string));
            dataTable.Columns.Add("ThresholdQty", typeof(string));
            dataTable.Columns.Add("ReferReatailPrice", typeof(string));
            dataTable.Columns.Add("PromotionPrice", typeof(string));
            dataTable.Columns.Add("Integral", typeof(string));
            dataTable.Columns.Add("Barcode", typeof(string));
            dataTable.Columns.Add("ItemName", typeof(string));
            dataTable.Columns.Add("UnitName", typeof(string));
            dataTable.Columns.Add("StockFlag", typeof(string));
            dataTable.Columns.Add("PresentFlag", typeof(string));
            dataTable.Columns.Add("UserQty", typeof(string));
            dataTable.Columns.Add("IsItemBarcodeUnit", typeof(int));
            dataTable.Columns.Add("MultiplicateFlag", typeof(string));
            dataTable.Columns.Add("Promotionsheet", typeof(string));
            dataTable.Columns.Add("ShresholdAmt", typeof(string));
            dataTable.Columns.Add("PresentChooseNum", typeof(string));
            dataTable.Columns.Add("PromotionFun", typeof(string));
            foreach (System.Data.DataRow dr in PGdt.Rows)
            {
                // When MainMenuForm.isInternet is false, the stock stays at 1, so every row passes
                // the stock test. Otherwise the branch stock for the storage comes from
                // ItemClient.
                double stockQty = 1.0;
                if (MainMenuForm.isInternet)
                {
                    stockQty =
                        new ItemClient().GetBranchStockNum(dr["ItemId"].ToString(), User.posStorageId, NoCombine);
                }
                // Rows with stock of zero or less are kept only when AllowPresenter is set. This
                // method only ever sets IsHasPresentItemPromtion to true; it never clears it.
                if (stockQty > 0.0 || AllowPresenter)
                {
                    IsHasPresentItemPromtion = true;
                    System.Data.DataRow dataRow = dataTable.NewRow();
                    // Caps the offered quantity at the stock on hand unless AllowPresenter is set.
                    // Example: ThresholdQty 5 with stock 3 gives 3, or 5 when AllowPresenter is
                    // true.
                    if (stockQty < BaseUtil.VarToFloat(dr["ThresholdQty"]))
                    {
                        dataRow["ThresholdQty"] = (AllowPresenter ? dr["ThresholdQty"] : stockQty);
                    }
                    else
                    {
                        dataRow["ThresholdQty"] = dr["ThresholdQty"];
                    }
                    dataRow["ItemId"] = dr["ItemId"];
                    dataRow["ReferReatailPrice"] = dr["ReferReatailPrice"];
                    dataRow["PromotionPrice"] = dr["PromotionPrice"];
                    dataRow["Integral"] = dr["Integral"];
                    dataRow["Barcode"] = dr["Barcode"];
                    dataRow["ItemName"] = dr["ItemName"];
                    dataRow["UnitName"] = dr["UnitName"];
                    dataRow["StockFlag"] = dr["StockFlag"];
                    dataRow["PresentFlag"] = dr["PresentFlag"];
                    dataRow["UserQty"] = dr["UserQty"];
                    dataRow["IsItemBarcodeUnit"] = dr["IsItemBarcodeUnit"];
                    dataRow["MultiplicateFlag"] = dr["MultiplicateFlag"];
                    dataRow["Promotionsheet"] = dr["Promotionsheet"];
                    dataRow["ShresholdAmt"] = dr["ShresholdAmt"];
                    dataRow["PresentChooseNum"] = dr["PresentChooseNum"];
                    dataRow["PromotionFun"] = dr["PromotionFun"];
                    dataTable.Rows.Add(dataRow);
                }
                else
                {
                    // This branch runs only when AllowPresenter is false, so it always stores
                    // false.
                    IsGiveawayStock = AllowPresenter;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Runs item-quantity trade-ups. Every row of a promotion names an item and barcode with a
        /// required quantity, and the number of rounds is the smallest whole multiple reached
        /// across all of them. Picked items are added at the promotion price as H lines.
        /// </summary>
        public void DestineItemtrade()
        {
            Dictionary<string, double> dictionary = new Dictionary<string, double>();
            System.Data.DataTable dtItemGift = new DorraVik.PromotionBLL().DestineItemtrade(User.posBranchId, retailPageBase.vipMain);
            List<string> promotionsheetlist = new List<string>();
            foreach (System.Data.DataRow dr11 in dtItemGift.Rows)
            {
                if (!promotionsheetlist.Contains(dr11["Id"].ToString()))
                {
                    promotionsheetlist.Add(dr11["Id"].ToString());
                }
            }
            IList<double> counlist = new List<double>();
            foreach (string promotionId in promotionsheetlist)
            {
                // Same quote doubling as in ItemGift, so DataTable.Select reads the id as one
                // literal.
                System.Data.DataRow[] dtItemGiftpromotion = dtItemGift.Select(" Id='" + promotionId.Replace("'", "''") + "' ");
                foreach (System.Data.DataRow row in dtItemGiftpromotion)
                {
                    double thresholdQty = BaseUtil.VarToFloat(row["ThresholdQty"]);
                    // Quantities are counted while leaving out statuses D, L, G and H. Earlier
                    // gifts and trade-ups therefore cannot raise the bought quantity.
                    double boughtQty = BaseUtil.VarToFloat((from ItemSellDetailEntry a in leftList1.ItemListPanel.Controls
                                                      where a.ItemId == row["ItemId"].ToString()
                                                             && a.ItemBarcode == row["Barcode"].ToString()
                                                            && (a.ItemPriceStatus != ItemElePriceStatus.D
                                                             && a.ItemPriceStatus != ItemElePriceStatus.L
                                                             && a.ItemPriceStatus != ItemElePriceStatus.G
                                                             && a.ItemPriceStatus != ItemElePriceStatus.H)
                                                      select a).Sum(a => a.ItemQuantity), 3);
                    if (boughtQty >= thresholdQty)
                    {
                        // Example: a required quantity of 2 with 5 bought gives Math.Floor(2.5),
                        // which is 2 rounds for this row.
                        counlist.Add(Math.Floor(boughtQty / thresholdQty));
                    }
                }
                // The promotion qualifies only when every row met its quantity, and its rounds are
                // the minimum. Example: rows giving 2 and 1 rounds result in 1 round.
                if (counlist.Count() == dtItemGiftpromotion.Count())
                {
                    dictionary.Add(promotionId, counlist.Min());
                }
                counlist.Clear();
            }
            foreach (string promotionId in dictionary.Keys)
            {
                System.Data.DataTable dt = ValidatePGItemStock(promotionId, dictionary[promotionId]);
                if (dt.Rows.Count <= 0)
                {
                    continue;
                }
                // The ValidatePGItemStock table goes straight to the dialog without the
                // GetPGNewData stock filter. PromotionNo and IsExchange are set so that the dialog
                // runs in trade-up mode for this promotion.
                ShowPGPick showPGPick = new ShowPGPick(dt);
                showPGPick.PromotionNo = promotionId;
                showPGPick.IsExchange = true;
                if (showPGPick.ShowDialog() == DialogResult.OK)
                {
                    List<PosReturnTable> positemlist = showPGPick.PositemList;
                    ItemBLL itemBll = new ItemBLL();
                    foreach (PosReturnTable picked in positemlist)
                    {
                        JalnoVo.Item tradeItem = itemBll.SelectItem(User.posBranchId, picked.Id, "", ContainChildItem: true).First();
                        if (picked.IsItemBarcodeUnit)
                        {
                            itemBll.ItemPackage(ref tradeItem, picked.Barcode, User.posBranchId);
                        }
                        // The promotion sheet fields take the promotion id carried on the picked
                        // row. PromotionHidden below holds the id of the promotion being
                        // processed.
                        tradeItem.promotionsheet = picked.ItemPromotionId;
                        tradeItem.AllPromotionSheet = picked.ItemPromotionId;
                        ItemSellDetailEntry itemSellDetailEntry = leftList1.AddItem(tradeItem, "销售", true);
                        // Status, quantity and price are set on the line after AddItem returns.
                        // ItemPriceSum is then recomputed from the picked quantity and promotion
                        // price; for example, 2 at 9.9 gives 19.8.
                        itemSellDetailEntry.ItemPriceStatus = ItemElePriceStatus.H;
                        itemSellDetailEntry.ItemQuantity = picked.ItemQty;
                        itemSellDetailEntry.ItemSellprice = picked.PromotionPrice;
                        itemSellDetailEntry.ItemPriceSum = itemSellDetailEntry.ItemQuantity * itemSellDetailEntry.ItemSellprice;
                        itemSellDetailEntry.PromotionFlag = "1";
                        itemSellDetailEntry.PromotionHidden = promotionId;
                    }
                    leftList1.SumItemListAmt();
                }
            }
        }

        /// <summary>
        /// Runs brand trade-ups. A promotion qualifies when any line of a listed brand, other than
        /// G, D, L or H, has a positive total quantity, and it always gets exactly one round.
        /// </summary>
        public void Brandtrade()
        {
            System.Data.DataTable dtItemGift = new DorraVik.PromotionBLL().Brandtrade(User.posBranchId, retailPageBase.vipMain);
            Dictionary<string, double> dictionary = new Dictionary<string, double>();
            foreach (System.Data.DataRow dr in dtItemGift.Rows)
            {
                string promotionId = dr["Id"].ToString();
                // The match below looks for ",brand," inside PromotionWayStr. Every brand id must
                // therefore have a comma on both sides: ",B1,B2," matches B1, but "B1,B2" matches
                // neither brand.
                string WayStrList =dr["PromotionWayStr"].ToString();
                if (BaseUtil.VarToFloat((from ItemSellDetailEntry a in leftList1.ItemListPanel.Controls
                                         where a.ItemPriceStatus != ItemElePriceStatus.G
                                         && a.ItemPriceStatus != ItemElePriceStatus.D
                                         && a.ItemPriceStatus != ItemElePriceStatus.L
                                         && a.ItemPriceStatus != ItemElePriceStatus.H
                                         && WayStrList.Contains("," + a.ItemBrandId + ",")
                                         select a).Sum(a => a.ItemQuantity), 3) > 0.0)
                {
                    // Each row adds its Id with Dictionary.Add, which throws if the same Id comes
                    // back in a second row.
                    dictionary.Add(promotionId, 1.0);
                }
            }
            foreach (string promotionId in dictionary.Keys)
            {
                System.Data.DataTable dt = ValidatePGItemStock(promotionId, dictionary[promotionId]);
                if (dt.Rows.Count <= 0)
                {
                    continue;
                }
                // The dialog and line-adding steps are the same as in DestineItemtrade. Each added
                // line is an H line at the picked promotion price, with PromotionHidden set to
                // this promotion's id.
                ShowPGPick showPGPick = new ShowPGPick(dt);
                showPGPick.PromotionNo = promotionId;
                showPGPick.IsExchange = true;
                if (showPGPick.ShowDialog() == DialogResult.OK)
                {
                    List<PosReturnTable> positemlist = showPGPick.PositemList;
                    ItemBLL itemBll = new ItemBLL();
                    foreach (PosReturnTable picked in positemlist)
                    {
                        JalnoVo.Item tradeItem = itemBll.SelectItem(User.posBranchId, picked.Id, "", ContainChildItem: true).First();
                        if (picked.IsItemBarcodeUnit)
                        {
                            itemBll.ItemPackage(ref tradeItem, picked.Barcode, User.posBranchId);
                        }
                        tradeItem.promotionsheet = picked.ItemPromotionId;
                        tradeItem.AllPromotionSheet = picked.ItemPromotionId;
                        ItemSellDetailEntry itemSellDetailEntry = leftList1.AddItem(tradeItem, "销售", true);
                        itemSellDetailEntry.ItemPriceStatus = ItemElePriceStatus.H;
                        itemSellDetailEntry.ItemQuantity = picked.ItemQty;
                        itemSellDetailEntry.ItemSellprice = picked.PromotionPrice;
                        itemSellDetailEntry.ItemPriceSum = itemSellDetailEntry.ItemQuantity * itemSellDetailEntry.ItemSellprice;
                        itemSellDetailEntry.PromotionFlag = "1";
                        itemSellDetailEntry.PromotionHidden = promotionId;
                    }
                    leftList1.SumItemListAmt();
                }
            }
        }

        /// <summary>
        /// Runs category trade-ups. A category qualifies when any line, other than G, D, L or H,
        /// whose class id starts with a listed id has a positive total quantity. Each qualifying
        /// promotion gets one round, and picks are added as H lines as in the other trade-ups.
        /// </summary>
        public void Categorytrade()
        {
            System.Data.DataTable dtItemGift = new DorraVik.PromotionBLL().Categorytrade(User.posBranchId, retailPageBase.vipMain);
            Dictionary<string, double> dictionary = new Dictionary<string, double>();
            foreach (System.Data.DataRow dr in dtItemGift.Rows)
            {
                string promotionId = dr["Id"].ToString();
                // Uses the same prefix match as ClsFullGift: ",0102" contains ",01". Empty entries
                // from stray commas are skipped.
                string[] WayStrList = dr["PromotionWayStr"].ToString().Split(new char[]{','});
                if (BaseUtil.VarToFloat((from ItemSellDetailEntry a in leftList1.ItemListPanel.Controls
                                         where a.ItemPriceStatus != ItemElePriceStatus.G
                                         && a.ItemPriceStatus != ItemElePriceStatus.D
                                         && a.ItemPriceStatus != ItemElePriceStatus.L
                                         && a.ItemPriceStatus != ItemElePriceStatus.H
                                         && (WayStrList.Where(x => ("," + a.ItemClsId).Contains("," + x)&&x!="").Count() > 0)
                                         select a).Sum(a => a.ItemQuantity), 3) > 0.0)
                {
                    // As in Brandtrade, a repeated Id in the result would make Dictionary.Add
                    // throw.
                    dictionary.Add(promotionId, 1.0);
                }
            }
            foreach (string promotionId in dictionary.Keys)
            {
                System.Data.DataTable dt = ValidatePGItemStock(promotionId, dictionary[promotionId]);
                if (dt.Rows.Count <= 0)
                {
                    continue;
                }
                // From here the flow is the same as in Brandtrade. The table goes to the dialog in
                // trade-up mode, and each pick becomes an H line at its promotion price.
                ShowPGPick showPGPick = new ShowPGPick(dt);
                showPGPick.PromotionNo = promotionId;
                showPGPick.IsExchange = true;
                if (showPGPick.ShowDialog() == DialogResult.OK)
                {
                    List<PosReturnTable> positemlist = showPGPick.PositemList;
                    ItemBLL itemBll = new ItemBLL();
                    foreach (PosReturnTable picked in positemlist)
                    {
                        JalnoVo.Item tradeItem = itemBll.SelectItem(User.posBranchId, picked.Id, "", ContainChildItem: true).First();
                        if (picked.IsItemBarcodeUnit)
                        {
                            itemBll.ItemPackage(ref tradeItem, picked.Barcode, User.posBranchId);
                        }
                        tradeItem.promotionsheet = picked.ItemPromotionId;
                        tradeItem.AllPromotionSheet = picked.ItemPromotionId;
                        ItemSellDetailEntry itemSellDetailEntry = leftList1.AddItem(tradeItem, "销售", true);
                        itemSellDetailEntry.ItemPriceStatus = ItemElePriceStatus.H;
                        itemSellDetailEntry.ItemQuantity = picked.ItemQty;
                        itemSellDetailEntry.ItemSellprice = picked.PromotionPrice;
                        itemSellDetailEntry.ItemPriceSum = itemSellDetailEntry.ItemQuantity * itemSellDetailEntry.ItemSellprice;
                        itemSellDetailEntry.PromotionFlag = "1";
                        itemSellDetailEntry.PromotionHidden = promotionId;
                    }
                    leftList1.SumItemListAmt();
                }
            }
        }
    }
}

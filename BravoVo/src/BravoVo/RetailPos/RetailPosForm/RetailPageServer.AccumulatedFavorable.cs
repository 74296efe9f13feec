/*
 * Applies spend-and-save discounts to the item entries in the sales list panel
 * (leftList1.ItemListPanel) by rewriting each qualifying entry's line total and unit price in
 * place. ClsCountFavorable and DestineItemFavorable get promotion rows from PromotionBLL and group
 * them into one rule per promotion Id, with its threshold, discount and multiply flag, and match
 * list entries against that rule's item rows. AllCountFavorable instead sends the list's
 * quantities to PromotionBLL and applies only the first returned rule. Each method spreads the
 * discount over the matched entries in proportion to their line totals, then moves any leftover
 * difference onto the entry with the largest total. Matched entries get a status, PromotionFlag
 * "1" and the promotion Id, and AllCountFavorable skips entries whose status is already X, D or L.
 */
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using Quanerel.Core;
using DorraVik;
using PelroTor;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        #region RetailPageServer
        




        #endregion


        /// <summary>
        /// 累積滿減
        /// </summary>
        public void ClsCountFavorable()
        {
            // The table holds one row per promotion item row for this branch and member, so
            // promotion columns repeat across the rows that share an Id.
            DataTable SellItemInfo = new PromotionBLL().ClsCountFavorable(User.posBranchId, retailPageBase.vipMain);

            //根據(id,MultiplicateFlag,隱藏門檻值,隱藏優惠值)分組
            var query = from t in SellItemInfo.AsEnumerable()
                        group t by new
                        {
                            // Grouping on all five promotion columns turns the repeated rows into
                            // one rule per promotion. If two rows share an Id but differ in
                            // threshold or discount, they form separate groups.
                            t1 = t.Field<string>("Id"),
                            t2 = t.Field<string>("MultiplicateFlag"),
                            t3 = BaseUtil.VarToFloat(t["ShresholdAmt"]),
                            t4 = BaseUtil.VarToFloat(t["ProfitAmt"]),
                            t5 = t["PromotionAmtFlag"]
                        } into m
                        select new
                        {
                            PromotonInfo = new
                            {
                                id = m.Key.t1,
                                MultiplicateFlag = m.Key.t2,
                                ShresholdAmt = m.Key.t3,
                                ProfitAmt = m.Key.t4,
                                PromotionAmtFlag = m.Key.t5
                            }
                        };
            // Rules are applied one after another against the same list entries, so an entry
            // matched by an earlier rule enters a later rule at its already discounted total.
            foreach (var PromotonInfo in query.ToList())
            {
                //在小票中獲取對應單品活動的參加品項
                var itemClsIds =
                    from t in SellItemInfo.Rows.Cast<DataRow>()
                    where t["Id"].ToString() == PromotonInfo.PromotonInfo.id
                    select new
                    {
                        // The ItemClsId values collected here are matched against each list
                        // entry's ItemGuid in the next query.
                        id = t["ItemClsId"].ToString()
                    };
                //請購小票獲取對應的品項
                var itemSell = from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()

                               where (itemClsIds.ToList()).Exists(a => a.id == t.ItemGuid)
                               select new
                               {
                                   itemGuid = t.ItemGuid,
                                   itemQuantity = t.ItemQuantity,
                                   itemAmt = t.ItemPriceSum
                               };
                //累積滿減中退貨品項不參與滿減金額的統計

                var itemElements = itemSell.ToList().FindAll(x => x.itemAmt > 0);


                // The threshold in this method is a quantity, so it is compared against the summed
                // quantity of entries with a positive line total.
                Double itemCount = BaseUtil.VarToFloat(itemElements.Sum(a => a.itemQuantity), 3);
                Double itemAmt = BaseUtil.VarToFloat(itemElements.Sum(a => a.itemAmt), 3);//總金額
                // When itemCount is below ShresholdAmt, this rule changes no entry.
                if (itemCount >= PromotonInfo.PromotonInfo.ShresholdAmt)//門檻數量大於條件
                {
                    //倍數判斷
                    double ProfitAmt = PromotonInfo.PromotonInfo.ProfitAmt;
                    if (PromotonInfo.PromotonInfo.MultiplicateFlag == "1")
                    {
                        // Example with the multiply flag: ShresholdAmt 3, ProfitAmt 10 and 7 units
                        // give 10 * floor(7/3) = 20.
                        ProfitAmt = PromotonInfo.PromotonInfo.ProfitAmt * Math.Floor(itemCount / PromotonInfo.PromotonInfo.ShresholdAmt);
                    }
                    // Despite its name, substractAmt collects the discounted line totals, not the
                    // amounts taken off.
                    double substractAmt = 0;
                    foreach (var itemElement in itemElements.ToList())
                    {
                        //重新按比例分配臨階價格計算
                        //分配邏輯 （本品項請購小計-本品項請購小計/小票總金額*後台設定的滿減金額）

                        //UI更新
                        var item = from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                   where t.ItemGuid == itemElement.itemGuid
                                   select t;
                        // Each First() re-runs the query over the panel controls and returns the
                        // control whose ItemGuid matches the snapshot element.
                        item.First().ItemPriceStatus = ItemElePriceStatus.X;
                        // Each entry's share of the discount is its total divided by itemAmt.
                        // Example: totals 60 and 40 with itemAmt 100 and a discount of 20 become
                        // 48 and 32.
                        item.First().ItemPriceSum = item.First().ItemPriceSum - item.First().ItemPriceSum / itemAmt * ProfitAmt;
                        // A share larger than the line total is clamped to zero here, so the sum
                        // no longer balances. The correction below then adjusts it.
                        item.First().ItemPriceSum = item.First().ItemPriceSum < 0 ? 0 : item.First().ItemPriceSum;//金額分配
                        // The unit price is derived from the new total, so a zero quantity would
                        // make this division by zero.
                        item.First().ItemSellprice = item.First().ItemPriceSum / item.First().ItemQuantity;
                        item.First().PromotionFlag = "1";
                        item.First().PromotionHidden = PromotonInfo.PromotonInfo.id;
                        substractAmt += item.First().ItemPriceSum;
                    }

                    ////解決四捨五入的誤差
                    if (substractAmt + ProfitAmt != itemAmt)
                    {
                        // Picks the element with the largest pre-discount total from the snapshot
                        // list, not from the updated controls.
                        var item = (itemElements.OrderBy(e => e.itemAmt)).Last();//金額過大的品項調整
                        var tempItem = from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                       where t.ItemGuid == item.itemGuid
                                       select t;
                        // Adds whatever is missing or surplus so that the totals plus the discount
                        // equal itemAmt. In the 48/32 example the difference is 0.
                        tempItem.First().ItemPriceSum = tempItem.First().ItemPriceSum + (itemAmt - ProfitAmt - substractAmt);
                        // The clamp here can leave the totals unbalanced again if the adjustment
                        // is larger than the entry's total.
                        tempItem.First().ItemPriceSum = tempItem.First().ItemPriceSum < 0 ? 0 : tempItem.First().ItemPriceSum;
                        tempItem.First().ItemSellprice = tempItem.First().ItemPriceSum / tempItem.First().ItemQuantity;
                    }

                }
            }
        }

        /// <summary>
        /// 全品滿減
        /// </summary>
        public void AllCountFavorable()
        {
            //請購小票獲取對應的品項
            List<ItemSellDetailEntry> itemSell = (from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                                                  where (t.ItemPriceStatus != ItemElePriceStatus.X
                                                            && t.ItemPriceStatus != ItemElePriceStatus.D
                                                            && t.ItemPriceStatus != ItemElePriceStatus.L)
                                                  select t).ToList();

            //累積滿減中退貨品項不參與滿減金額的統計
            itemSell = itemSell.Where(x => x.ItemQuantity > 0).ToList();
            // Only entries with positive quantity and a status other than X, D or L count. Entries
            // marked F by DestineItemFavorable still pass this filter.
            Double itemCount = BaseUtil.VarToFloat(itemSell.Sum(a => a.ItemQuantity), 3);//数量
            // Gives PromotionBLL the count of units not yet in any promotion, next to the total
            // count, so it can choose a rule.
            Double itemPromotionCount = BaseUtil.VarToFloat(itemSell.Where(a => a.PromotionFlag == "0")
                .Sum(a => a.ItemQuantity), 3);//請購數量
            DataTable Favorable = new PromotionBLL().AllCountFavorable(User.posBranchId, retailPageBase.vipMain, itemCount, itemPromotionCount);
            // When no rule applies, the method returns before changing any entry.
            if (Favorable == null || Favorable.Rows.Count == 0)
                return;
            // Only the first returned row is used, even if PromotionBLL returns several.
            string pkid = Favorable.Rows[0]["Id"].ToString();
            Double ProfitAmt = BaseUtil.VarToFloat(Favorable.Rows[0]["ProfitAmt"]);
            // PromotionAmtFlag "0" restricts both the totals and the discount to entries whose
            // PromotionFlag is "0".
            if (Favorable.Rows[0]["PromotionAmtFlag"].ToString() == "0")//只統計未參與活動的品項
            {
                itemSell = itemSell.Where(a => a.PromotionFlag == "0").ToList();
            }
            Double itemTotalCount = BaseUtil.VarToFloat(itemSell.Sum(a => a.ItemQuantity), 3);
            Double itemAmt = BaseUtil.VarToFloat(itemSell.Sum(a => a.ItemPriceSum), 3);
            if (Favorable.Rows[0]["MultiplicateFlag"].ToString() == "1")//倍數
            {
                // The multiplier uses the quantity of the possibly narrowed set. Example:
                // ShresholdAmt 5 and 12 units give ProfitAmt * 2.
                ProfitAmt = ProfitAmt * Math.Floor(itemTotalCount / BaseUtil.VarToFloat(Favorable.Rows[0]["ShresholdAmt"]));
            }

            // Unlike the other two methods, no threshold check happens here, because rule
            // selection is left to PromotionBLL.
            foreach (var item in itemSell)
            {
                item.ItemPriceStatus = ItemElePriceStatus.X;
                // The proportional split is the same as in ClsCountFavorable: each entry loses
                // ItemPriceSum / itemAmt of the discount.
                item.ItemPriceSum = item.ItemPriceSum - item.ItemPriceSum / itemAmt * ProfitAmt;
                item.ItemPriceSum = item.ItemPriceSum < 0 ? 0 : item.ItemPriceSum;
                item.ItemSellprice = item.ItemPriceSum / item.ItemQuantity;
                item.PromotionFlag = "1";
                item.PromotionHidden = pkid;
            }
            //解決四捨五入的誤差
            Double sumPriceSum = itemSell.Sum(s => s.ItemPriceSum);
            // sumPriceSum is recomputed from the updated entries, so any clamping to zero above is
            // included in the difference.
            if (sumPriceSum + ProfitAmt != itemAmt)
            {
                // Unlike the other two methods, this sorts by the already discounted totals and
                // adjusts the largest of them.
                ItemSellDetailEntry tempItem = (itemSell.OrderBy(e => e.ItemPriceSum)).Last();
                tempItem.ItemPriceSum = tempItem.ItemPriceSum + (itemAmt - ProfitAmt - sumPriceSum);
                tempItem.ItemPriceSum = tempItem.ItemPriceSum < 0 ? 0 : tempItem.ItemPriceSum;
                tempItem.ItemSellprice = tempItem.ItemPriceSum / tempItem.ItemQuantity;

            }



        }


        /// <summary>
        /// 指定品項活動
        /// </summary>
        public void DestineItemFavorable()
        {
            // Rows carry ItemId and Barcode pairs that name which list entries may take part in
            // each promotion.
            DataTable SellItemInfo = new PromotionBLL().DestineItemFavorable(User.posBranchId, retailPageBase.vipMain);

            //根據(id,MultiplicateFlag,隱藏門檻值,隱藏優惠值)分組
            var query = from t in SellItemInfo.AsEnumerable()
                        group t by new
                        {
                            t1 = t.Field<string>("Id"),
                            t2 = t.Field<string>("MultiplicateFlag"),
                            t3 = BaseUtil.VarToFloat(t["ShresholdAmt"]),
                            t4 = BaseUtil.VarToFloat(t["ProfitAmt"]),
                            t5 = t["PromotionAmtFlag"]
                        } into m
                        select new
                        {
                            // PromotionAmtFlag is turned into a string here, but nothing later in
                            // this method reads it.
                            PromotonInfo = new
                            {
                                id = m.Key.t1,
                                MultiplicateFlag = m.Key.t2,
                                ShresholdAmt = m.Key.t3,
                                ProfitAmt = m.Key.t4,
                                PromotionAmtFlag = m.Key.t5.ToString()
                            }
                        };
            // Every rule is tested against the current list state. Entries changed by an earlier
            // rule enter later rules at their discounted totals, and AllPromotionSheet records
            // each rule they join.
            foreach (var PromotonInfo in query.ToList())
            {
                //在小票中獲取對應活動的品項
                var itemClsIds =
                    (from t in SellItemInfo.Rows.Cast<DataRow>()
                     where t["Id"].ToString() == PromotonInfo.PromotonInfo.id
                     select new
                     {
                         itemid = t["ItemId"].ToString(),
                         itembarcode = t["Barcode"].ToString(),//barcode用于匹配允许参与的品项
                         PromotionInfoId = t["Id"].ToString()
                     }).ToList();
                // An entry matches only when both its ItemId and its ItemBarcode equal the same
                // row's pair, so the same item with another barcode is left out.
                var itemSell = from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                               where itemClsIds.Exists(w => w.itemid == t.ItemId && w.itembarcode == t.ItemBarcode)
                               select new
                               {
                                   itemGuid = t.ItemGuid,
                                   itemAmt = t.ItemPriceSum,
                                   itemId = t.ItemId,
                                   itembarcode = t.ItemBarcode
                               };
                //指定品項活動退貨品項不算入累積的金額中
                var itemElements = itemSell.ToList().FindAll(x => x.itemAmt > 0);
                //匹配活動允许参与的品项
                for (int i = 0; i < itemElements.Count; i++)
                {
                    string itemid = itemElements[i].itemId;
                    string itembarcode = itemElements[i].itembarcode;
                    // Keeps only elements whose ItemId and barcode pair appears among this
                    // promotion's rows.
                    if ((itemClsIds.Where(w => w.itemid == itemid && w.itembarcode == itembarcode).Count() <= 0))
                    {
                        itemElements.Remove(itemElements[i]);
                        // Stepping i back after Remove makes the element that moved into slot i
                        // get checked rather than skipped.
                        i--;
                    }
                }
                // In this method the threshold is an amount, compared against the summed positive
                // line totals.
                Double itemAmt = BaseUtil.VarToFloat(itemElements.Sum(a => a.itemAmt), 3);

                if (itemAmt >= PromotonInfo.PromotonInfo.ShresholdAmt)//小于门槛金额时不进行优惠处理
                {
                    //倍數判斷
                    decimal proftAmt = Convert.ToDecimal(PromotonInfo.PromotonInfo.ProfitAmt);
                    if (PromotonInfo.PromotonInfo.MultiplicateFlag == "1")
                    {
                        // The multiplier is computed in decimal from the summed totals. Example:
                        // threshold 100, discount 15 and totals 120 + 80 = 200 give 15 * floor(2)
                        // = 30.
                        proftAmt =
                            proftAmt *
                            Math.Floor(Convert.ToDecimal(itemElements.Sum(a => a.itemAmt)) /
                                       Convert.ToDecimal(PromotonInfo.PromotonInfo.ShresholdAmt)); //倍數++
                    }
                    // As in ClsCountFavorable, subStractAmt sums the discounted totals.
                    double subStractAmt = 0;
                    foreach (var itemElement in itemElements.ToList())
                    {
                        //實際計算邏輯（本品項請購小計-本品項請購小計/小票總金額*後台設置的折扣金額）

                        //UI變更
                        var item = from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                   where t.ItemGuid == itemElement.itemGuid
                                   select t;
                        // Status F marks the entry as used by this kind of promotion.
                        item.First().ItemPriceStatus = ItemElePriceStatus.F;//当匹配用为活动时该活动不再参与后续活动的匹配
                        // With the numbers above, 120 becomes 120 - 120/200*30 = 102 and 80
                        // becomes 68. Unlike the other methods, totals are not clamped at zero
                        // here.
                        item.First().ItemPriceSum = item.First().ItemPriceSum - item.First().ItemPriceSum / itemAmt * BaseUtil.VarToFloat(proftAmt, 3);
                        item.First().ItemSellprice = item.First().ItemPriceSum / item.First().ItemQuantity;
                        item.First().PromotionFlag = "1";
                        item.First().PromotionHidden = PromotonInfo.PromotonInfo.id;
                        // Appends ",Id" each time a rule hits the entry, so the field accumulates
                        // every promotion applied to it.
                        item.First().AllPromotionSheet = item.First().AllPromotionSheet + "," + PromotonInfo.PromotonInfo.id;
                        subStractAmt += item.First().ItemPriceSum;
                    }
                    //解決四捨五入的誤差
                    if (subStractAmt + BaseUtil.VarToFloat(proftAmt, 3) != itemAmt)
                    {
                        // The adjustment goes to the element with the largest pre-discount total
                        // from the snapshot list.
                        var item = (itemElements.OrderBy(e => e.itemAmt)).Last();
                        var tempItem =
                            (from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                             where t.ItemGuid == item.itemGuid
                             select t).First();
                        // Brings the totals plus the discount back to itemAmt. In the example, 102
                        // + 68 + 30 = 200 needs no change.
                        tempItem.ItemPriceSum = tempItem.ItemPriceSum + (itemAmt - BaseUtil.VarToFloat(proftAmt, 3) - subStractAmt);
                        tempItem.ItemSellprice = tempItem.ItemPriceSum / tempItem.ItemQuantity;
                    }
                }
            }
        }







    }
}

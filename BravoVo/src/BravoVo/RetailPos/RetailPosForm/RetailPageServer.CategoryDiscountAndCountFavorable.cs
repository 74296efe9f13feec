/*
 * Applies three kinds of promotion to the sale lines held in leftList1.ItemListPanel, each fetched
 * from PromotionBLL for the current branch and the member in retailPageBase.vipMain. Each method
 * groups the returned rows into distinct promotions, picks the eligible sale lines, tests a
 * threshold and then rewrites the lines' unit price, line amount, status, PromotionFlag and
 * PromotionHidden in place. CategoryFullDiscount multiplies unit prices by a rate, while
 * ItemCountFavorable and BrandCountFavorable subtract a fixed amount shared across the matched
 * lines. All three skip lines marked D, L or W, and the category discount marks its lines W, so
 * those lines are not picked up again by any of these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.RetailPos;
using DorraVik;
using System.Data;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>
    /// 满减
    /// </summary>
    public partial class RetailPageServer
    {
        //1.满金额打折 类别满折
        public void CategoryFullDiscount()
        {
            PromotionBLL bll = new PromotionBLL();
            // Rows come back one per promotion and class.
            DataTable vipRateData = bll.CategoryFullDiscount(User.posBranchId, retailPageBase.vipMain);
            if (vipRateData != null && vipRateData.Rows.Count > 0 && retailPageBase.vipMain != null)
            {
                // The member filter runs only when a member is attached and rows exist, so a sale
                // without a member keeps every returned row.
                FilterPromotionCanNotJoin(vipRateData, retailPageBase.vipMain.Id);
            }
            //返回类别集合
            if (vipRateData == null || vipRateData.Rows.Count == 0) return;
            // Collapses the per-class rows into one entry per distinct combination of id, flags,
            // threshold and rate.
            var promo = (
                    from t in vipRateData.AsEnumerable()
                    group t by new
                    {
                        t1 = t.Field<string>("Id"),//活动ID
                        t2 = t.Field<string>("FoldedFlag"),//是否重复
                        t3 = t.Field<string>("PromotionAmtFlag"),//満足活动条件的购买的值 sum=金额  count=数量
                        t4 = BaseUtil.VarToFloat(t["ShresholdAmt"]),//阈值，购买金额或数量到达阈值，执行活动
                        t5 = BaseUtil.VarToFloat(t["Discount"])//折扣率
                    }
                        into m
                        select new
                        {
                            Id = m.Key.t1,
                            FoldedFlag = m.Key.t2,
                            PromotionAmtFlag = m.Key.t3,
                            ShresholdAmt = m.Key.t4,
                            Discount = m.Key.t5
                        }
            ).ToList();

            // For each promotion, finds the sale lines in its classes, totals them and discounts
            // them when the threshold is reached.
            foreach (var p in promo)
            {
                // Class ids come from rows that match this promotion on id, amount flag, threshold
                // and rate. A sale line then qualifies when "," plus a promotion class appears
                // inside "," plus its ItemClsId, so promotion class 01 matches line classes 01,
                // 0102 and 05,01.
                var itemClsIds = (from t in vipRateData.Rows.Cast<DataRow>()
                                  where t["Id"].ToString() == p.Id && t["PromotionAmtFlag"].ToString() == p.PromotionAmtFlag && BaseUtil.VarToFloat(t["ShresholdAmt"]) == p.ShresholdAmt && BaseUtil.VarToFloat(t["Discount"]) == p.Discount
                                  select new { ItemClsId = t["ItemClsId"].ToString() }
                                                  ).ToList();

                //commodityAll:包含了满足阈值的商品种类
                List<ItemSellDetailEntry> commodityAll = (from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                                          where t.ItemPriceSum > 0 && t.ItemPriceStatus != ItemElePriceStatus.D && t.ItemPriceStatus != ItemElePriceStatus.L && t.ItemPriceStatus != ItemElePriceStatus.W
                                                          && itemClsIds.Where(a => ("," + t.ItemClsId).Contains("," + a.ItemClsId)).Count() > 0
                                                          select t
                      ).ToList();
                //canPromotion 满足阈值且可享受活动的商品
                List<ItemSellDetailEntry> canPromotion = (from t in commodityAll
                                                          where (p.PromotionAmtFlag == "sum" && t.ItemPriceSum > 0) || (p.PromotionAmtFlag == "count" && t.ItemQuantity > 0)
                                                          select t
                              ).ToList();
                //金额
                double totalPromotionAmt = BaseUtil.VarToFloat((from a in (from a in commodityAll where a.ItemPriceSum > 0 select a).ToList() select a.ItemPriceSum).Sum(), 3);//计算满足活动的金额 
                // The threshold is compared with the summed amount of the matching lines, or with
                // their summed quantity when the flag is count.
                double totalPromotionValue = p.PromotionAmtFlag == "count" ? BaseUtil.VarToFloat(canPromotion.Sum(a => a.ItemQuantity), 3) : totalPromotionAmt;
                // Example: sum flag with threshold 100 and matching lines of 60 and 50 gives 110,
                // so both lines are discounted.
                if (totalPromotionValue >= p.ShresholdAmt)//满足活动 阀值 打折                
                {
                    // The rate is a price multiplier: 0.8 turns a unit price of 10 into 8, and
                    // with quantity 3 the line amount becomes 24.
                    double disCount = p.Discount;
                    string id = p.Id;
                    foreach (ItemSellDetailEntry t in canPromotion)
                    {
                        t.ItemSellprice = t.ItemSellprice * disCount;       //单价打折
                        // Marking the line W removes it from commodityAll for later promotions in
                        // this loop, so a line gets at most one category discount per call.
                        t.ItemPriceStatus = ItemElePriceStatus.W;
                        t.ItemPriceSum = t.ItemSellprice * t.ItemQuantity;  //金额
                        t.PromotionFlag = "1";
                        t.PromotionHidden = id;
                    }
                }
            }
        }

        //2.指定商品促销(满减价)
        public void ItemCountFavorable()
        {
            PromotionBLL bll = new PromotionBLL();
            // Rows come back one per promotion and item.
            DataTable itemFavoData = bll.ItemCountFavorable(User.posBranchId, retailPageBase.vipMain);//返回商品集合
            // Groups rows into distinct promotions by id, recalculation flag, threshold, reduction
            // amount and amount flag.
            var promo = (
                   from t in itemFavoData.AsEnumerable()
                   group t by new
                   {
                       t1 = t.Field<string>("Id"),
                       t2 = t.Field<string>("MultiplicateFlag"),//是否当增加商品时重新计算
                       t3 = BaseUtil.VarToFloat(t["ShresholdAmt"]),//阈值
                       t4 = BaseUtil.VarToFloat(t["ProfitAmt"]),//优惠金额
                       t5 = t["PromotionAmtFlag"]//活动数量类型
                   }
                       into m
                       select new
                       {
                           id = m.Key.t1,
                           MultiplicateFlag = m.Key.t2,
                           ShresholdAmt = m.Key.t3,
                           ProfitAmt = m.Key.t4,
                           PromotionAmtFlag = m.Key.t5.ToString()
                       }
           ).ToList();

            // For each promotion, keeps the sale lines whose ItemId and Barcode pair is listed
            // under it and applies the reduction when their total quantity reaches the threshold.
            foreach (var p in promo)
            {
                //取出活动商品对应的条件商品
                var acc = (from t in itemFavoData.Rows.Cast<DataRow>()
                           where t["Id"].ToString() == p.id 
                           && t["PromotionAmtFlag"].ToString() == p.PromotionAmtFlag 
                           && BaseUtil.VarToFloat(t["ShresholdAmt"]) == p.ShresholdAmt 
                           && BaseUtil.VarToFloat(t["ProfitAmt"]) == p.ProfitAmt
                           
                           && t["MultiplicateFlag"].ToString() == p.MultiplicateFlag
                           select new
                           {
                               ItemId = t["ItemId"].ToString(),
                               Barcode = t["Barcode"].ToString()
                           }
                                                   ).ToList();
                //取出受该活动影响的商品
                var itemElement
                    = (from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                       where t.ItemPriceSum > 0 && t.ItemPriceStatus != ItemElePriceStatus.L
                       && t.ItemPriceStatus != ItemElePriceStatus.W && t.ItemPriceStatus != ItemElePriceStatus.D
                       select new
                       {
                           // Quantity and amount are copied before any change, so the totals below
                           // are the amounts before this promotion. Lines already marked X by an
                           // earlier reduction are not excluded by this filter.
                           ItemGuid = t.ItemGuid,
                           itemCount = t.ItemQuantity,
                           itemAmt = t.ItemPriceSum,
                           ItemId = t.ItemId,
                           ItemBarcode = t.ItemBarcode
                       }).ToList();//取出当前商品

                //筛选出商品集合中有参与此优惠活动的商品
                itemElement = itemElement.Where(x => x.itemAmt > 0).ToList();

                // Drops sale lines whose ItemId and Barcode are not found together on one
                // promotion row.
                for (int i = 0; i < itemElement.Count; i++)
                {
                    string ItemId = itemElement[i].ItemId;
                    string Barcode = itemElement[i].ItemBarcode;
                    int ItemIdExist = acc.Where(w => w.ItemId == ItemId && w.Barcode == Barcode).Count();
                    if (ItemIdExist <= 0)
                    {
                        itemElement.Remove(itemElement[i]);
                        // Stepping the index back after a removal keeps the next line, which has
                        // moved into slot i, from being skipped.
                        i--;
                    }
                }
                // The threshold is compared with total quantity whatever PromotionAmtFlag says;
                // the amount total is used only to share out the reduction.
                double totalPromotionCount = BaseUtil.VarToFloat(itemElement.Sum(a => a.itemCount), 3);
                double totalPromotionAmt = BaseUtil.VarToFloat(itemElement.Sum(a => a.itemAmt), 3);
                if (totalPromotionCount >= p.ShresholdAmt)//满足活动 阀值 满减
                {
                    double profit = p.ProfitAmt;
                    if (p.MultiplicateFlag == "1")//是否当增加商品时重新计算
                    {
                        // With flag 1 the reduction repeats for each full threshold reached:
                        // threshold 2, reduction 5 and quantity 5 give Floor(2.5) = 2, so 10 is
                        // taken off.
                        profit = p.ProfitAmt * Math.Floor(totalPromotionCount / p.ShresholdAmt);
                    }
                    //分摊 记录被优惠的金额
                    double TtotalPromotionAmt = 0;
                    // Each matched line gives up a share of the reduction in proportion to its
                    // amount: lines of 30 and 70 with a reduction of 10 become 27 and 63, which
                    // sum to 90.
                    foreach (var item in itemElement)
                    {
                        // The control is looked up again by ItemGuid because itemElement holds
                        // only copied values; each First() call re-runs the query and finds the
                        // same control.
                        var items = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(x => x.ItemGuid == item.ItemGuid);
                        items.First().ItemPriceStatus = ItemElePriceStatus.X;//最终价格
                        items.First().ItemPriceSum = items.First().ItemPriceSum - ((items.First().ItemPriceSum / totalPromotionAmt) * profit);
                        // A line amount is floored at zero, which happens when the reduction
                        // exceeds the matched total; the unit price is then derived back from
                        // amount and quantity.
                        items.First().ItemPriceSum = items.First().ItemPriceSum < 0 ? 0 : items.First().ItemPriceSum;
                        items.First().ItemSellprice = items.First().ItemPriceSum / items.First().ItemQuantity;
                        items.First().PromotionFlag = "1";
                        items.First().PromotionHidden = p.id;
                        TtotalPromotionAmt += items.First().ItemPriceSum;

                    }
                    //重新计算优惠后的商品总量
                    if (TtotalPromotionAmt + profit != totalPromotionAmt)
                    {
                        // When the kept amounts plus the reduction differ from the original total,
                        // through rounding or clamping, the line with the largest original amount
                        // absorbs the difference. Example: total 10 and reduction 15 clamp every
                        // line to 0, so the largest line gets 10 - 15 - 0 = -5, clamped back to 0.
                        var it = itemElement.OrderBy(e => e.itemAmt).Last();
                        ItemSellDetailEntry ite = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(w => w.ItemGuid == it.ItemGuid).First();
                        // Adding the difference to this line makes the matched lines sum to total
                        // minus reduction unless the zero floor cuts in.
                        ite.ItemPriceSum = ite.ItemPriceSum + (totalPromotionAmt - profit - TtotalPromotionAmt);
                        ite.ItemPriceSum = ite.ItemPriceSum < 0 ? 0 : ite.ItemPriceSum;
                        ite.ItemSellprice = ite.ItemPriceSum / ite.ItemQuantity;
                    }
                }

            }
        }
        //3品牌促销(品牌促销 满减价)
        public void BrandCountFavorable()
        {
            // Follows the same flow as ItemCountFavorable, but a sale line qualifies when its
            // ItemBrandId equals a BrandId listed under the promotion.
            PromotionBLL bll = new PromotionBLL();
            DataTable brnadFavoData = bll.BrandCountFavorable(User.posBranchId, retailPageBase.vipMain);
            // Groups rows into distinct promotions; PromotionAmtFlag stays an object here and is
            // compared through ToString below.
            var promo = (
                   from t in brnadFavoData.AsEnumerable()
                   group t by new
                   {
                       t1 = t.Field<string>("Id"),
                       t2 = t.Field<string>("MultiplicateFlag"),
                       t3 = BaseUtil.VarToFloat(t["ShresholdAmt"]),
                       t4 = BaseUtil.VarToFloat(t["ProfitAmt"]),
                       t5 = t["PromotionAmtFlag"]
                   }
                       into m
                       select new
                       {
                           id = m.Key.t1,
                           MultiplicateFlag = m.Key.t2,
                           ShresholdAmt = m.Key.t3,
                           ProfitAmt = m.Key.t4,
                           PromotionAmtFlag = m.Key.t5
                       }
           ).ToList();

            foreach (var p in promo)
            {
                // Brand ids are taken from rows that match this promotion on id, amount flag,
                // threshold and reduction amount.
                var itemBrandIds = (from t in brnadFavoData.Rows.Cast<DataRow>()
                                    where t["Id"].ToString() == p.id && t["PromotionAmtFlag"].ToString() == p.PromotionAmtFlag.ToString()
                        && BaseUtil.VarToFloat(t["ShresholdAmt"]) == p.ShresholdAmt && BaseUtil.VarToFloat(t["ProfitAmt"]) == p.ProfitAmt
                        select new
                        {
                            BrandId = t["BrandId"].ToString()
                        }).ToList();
                //取出参加活动的商品
                var itemElement
                    = (from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                       where t.ItemPriceSum > 0 && t.ItemPriceStatus != ItemElePriceStatus.L
                       && t.ItemPriceStatus != ItemElePriceStatus.W && t.ItemPriceStatus != ItemElePriceStatus.D
                       && itemBrandIds.Where(a => a.BrandId == t.ItemBrandId).Count() > 0
                       select new
                       {
                           // Quantity and amount are copied before any change, so both totals
                           // reflect the lines before this promotion.
                           ItemGuid = t.ItemGuid,
                           itemCount = t.ItemQuantity,
                           itemAmt = t.ItemPriceSum
                       }).ToList();
                //筛选出商品集合中有参与此优惠活动的商品
                itemElement = itemElement.Where(x => x.itemAmt > 0).ToList();
                double totalPromotionCount = BaseUtil.VarToFloat(itemElement.Sum(a => a.itemCount), 3);
                double totalPromotionAmt = BaseUtil.VarToFloat(itemElement.Sum(a => a.itemAmt), 3);
                // As with items, quantity is what must reach the threshold.
                if (totalPromotionCount >= p.ShresholdAmt)//满足活动 阀值 满减
                {
                    double profit = p.ProfitAmt;
                    if (p.MultiplicateFlag == "1")//是否当增加商品时重新计算
                    {
                        // Example: threshold 3, reduction 4 and quantity 7 give Floor(7 / 3) = 2,
                        // so 8 is taken off.
                        profit = p.ProfitAmt * Math.Floor(totalPromotionCount / p.ShresholdAmt);
                    }
                    //分摊 记录被优惠的金额
                    double TtotalPromotionAmt = 0;
                    foreach (var item in itemElement)
                    {
                        var items = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(x => x.ItemGuid == item.ItemGuid);
                        items.First().ItemPriceStatus = ItemElePriceStatus.X;//最终价格
                        // A line's share is its amount over the matched total times the reduction:
                        // 40 out of 200 with a reduction of 20 loses 4 and becomes 36.
                        items.First().ItemPriceSum = items.First().ItemPriceSum - (items.First().ItemPriceSum / totalPromotionAmt) * profit;
                        items.First().ItemPriceSum = items.First().ItemPriceSum < 0 ? 0 : items.First().ItemPriceSum;
                        // The unit price is derived back from the reduced amount, so amount over
                        // quantity stays consistent on the control.
                        items.First().ItemSellprice = items.First().ItemPriceSum / items.First().ItemQuantity;
                        items.First().PromotionFlag = "1";
                        items.First().PromotionHidden = p.id;
                        TtotalPromotionAmt += items.First().ItemPriceSum;
                    }
                    //重新计算优惠后的商品总量
                    if (TtotalPromotionAmt + profit != totalPromotionAmt)
                    {
                        // The largest original line takes up any gap left by rounding or the zero
                        // floor, in the same way as the item reduction.
                        var it = itemElement.OrderBy(e => e.itemAmt).Last();
                        ItemSellDetailEntry ite = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(w => w.ItemGuid == it.ItemGuid).First();
                        // Example: matched lines of 50 and 50 with a reduction of 30 each become
                        // 35; 70 plus 30 equals 100, so this branch is skipped.
                        ite.ItemPriceSum = ite.ItemPriceSum + (totalPromotionAmt - profit - TtotalPromotionAmt);
                        ite.ItemPriceSum = ite.ItemPriceSum < 0 ? 0 : ite.ItemPriceSum;
                        ite.ItemSellprice = ite.ItemPriceSum / ite.ItemQuantity;
                    }
                }
            }
        }
    }
}

/*
 * Applies three kinds of promotional discount to the sale lines shown in leftList1: by brand, by
 * category and on the whole order. Each method reads promotion rows from PromotionBLL for the
 * branch and member and picks eligible line controls by their ItemPriceStatus. It spreads the
 * profit amount over those lines in proportion to each line's ItemPriceSum and recomputes the unit
 * price from the new sum. Any rounding gap then goes onto the largest line, so the lines add up to
 * the pre-discount sum minus the discount. The line controls hold the shared state: all three
 * methods skip lines marked P, L or D, and P is set by the whole-order discount.
 */
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using Quanerel.Core;
using TalleNia_Controls;
using MiraRen;
using VelleVel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.RetailPos.RetailPosForm;
using WebSocketSharp;
using Factoty_PayUnionPay;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {

        #region 品牌折扣
        /// <summary>
        /// Brand discount: for each brand promotion, lines whose BrandGuids match one of its brands
        /// are pooled. If their pooled amount reaches the threshold, the discount is shared among
        /// them, and each line is marked N and tagged with the promotion id.
        /// </summary>
        public void BrandFavorable()
        {
            var dt = new PromotionBLL().BrandFavorable(User.posBranchId, retailPageBase.vipMain);

            // Grouping on all five promotion fields turns the one-row-per-brand result into one
            // entry per promotion; the brand ids are then gathered back from the table by Id.
            foreach (var PromotonInfo in dt.AsEnumerable().GroupBy(t => new
            {
                t1 = t.Field<string>("Id"),
                t2 = t.Field<string>("MultiplicateFlag"),
                t3 = Quanerel.Core.BaseUtil.VarToFloat(t["ShresholdAmt"]),
                t4 = Quanerel.Core.BaseUtil.VarToFloat(t["ProfitAmt"]),
                t5 = t["PromotionAmtFlag"]
            }).Select(m => new
            {
                m.Key.t1,
                m.Key.t2,
                m.Key.t3,
                m.Key.t4,
                m.Key.t5
            }).ToList())
            {
                var itemBrandIds = dt.Rows.Cast<DataRow>().Where(t => t["Id"].ToString() == PromotonInfo.t1)
                    .Select(t => new { itemGuid = t["BrandId"].ToString() }).ToList();

                // Lines already marked N or O are not excluded here, so a line touched by an
                // earlier promotion can still be picked up.
                var eles = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.P)
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.L) //上次的促销商品不参与
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.D) //跳过优惠卷
                    .Where(a => itemBrandIds.Any(t => t.itemGuid == a.BrandGuids))
                    .Select(t => new { itemGuid = t.ItemGuid, itemAmt = t.ItemPriceSum }).ToList();

                // Only lines with a positive amount take part, so zero or negative lines neither
                // count toward the threshold nor receive a share.
                eles = eles.Where(x => x.itemAmt > 0).ToList();

                var Goodsum = Quanerel.Core.BaseUtil.VarToFloat(eles.Sum(a => a.itemAmt), 3);

                // With a threshold of 100 and matching lines of 60 and 50, Goodsum is 110 and the
                // promotion applies. With no matching lines Goodsum is 0, so it applies only when
                // the threshold is 0 or less, and then the loop below has nothing to do.
                if (Goodsum >= PromotonInfo.t3) //3是正好买够了门槛
                {
                    var ProfitAmt = PromotonInfo.t4;
                    //优惠价格
                    if (PromotonInfo.t2 == "1") //如果是倍增
                    {
                        // Multiplying promotion: the fixed amount is scaled by BaseUtil.MathFloor
                        // of the sum against the threshold, so if that yields 2, a profit of 10
                        // becomes 20.
                        ProfitAmt = PromotonInfo.t4 * Quanerel.Core.BaseUtil.MathFloor(Goodsum, PromotonInfo.t3);
                    }

                    double totalPrice = 0;

                    foreach (var itemElement in eles)
                    {
                        // The control is looked up again by ItemGuid because eles holds only
                        // copies of the guid and amount; the first matching control is the one
                        // changed.
                        var ele = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(v => v.ItemGuid == itemElement.itemGuid);

                        ele.First().ItemPriceStatus = ItemElePriceStatus.N;
                        // Each line loses its proportional share: with lines of 60 and 40, Goodsum
                        // 100 and ProfitAmt 10, they become 54 and 36.
                        ele.First().ItemPriceSum = ele.First().ItemPriceSum - ele.First().ItemPriceSum / Goodsum * ProfitAmt;
                        ele.First().ItemSellprice = (ele.First().ItemPriceSum / ele.First().ItemQuantity); //减/x元
                        ele.First().PromotionFlag = "1";
                        ele.First().PromotionHidden = PromotonInfo.t1;
                        //这个地方不能覆盖
                        ele.First().AllPromotionSheet = ele.First().AllPromotionSheet + "," + PromotonInfo.t1;

                        // totalPrice collects the discounted sums so that the check below can
                        // compare them with Goodsum less ProfitAmt.
                        totalPrice += ele.First().ItemPriceSum;
                    }

                    //小于0.01的情况
                    if (eles.Count > 0 && totalPrice + ProfitAmt != Goodsum)
                    {
                        // The gap goes to the line with the largest pre-discount amount; the Count
                        // guard keeps Last from running on an empty list.
                        var item = eles.OrderBy(e => e.itemAmt).Last();
                        var ele = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                            .Where(v => v.ItemGuid == item.itemGuid).First();
                        ele.ItemPriceSum = ele.ItemPriceSum + (Goodsum - ProfitAmt - totalPrice);
                        ele.ItemSellprice = (ele.ItemPriceSum / ele.ItemQuantity); //减/x元
                    }
                }
            }
        }
        #endregion
        #region 分类折扣
        /// <summary>
        /// Category discount works like the brand discount but matches lines by ItemClsGuid against
        /// the promotion's ItemClsId rows, marks them O, and does not append to AllPromotionSheet.
        /// </summary>
        public void CategoryFavorable()
        {
            var dt = new PromotionBLL().CategoryFavorable(User.posBranchId, retailPageBase.vipMain);
            foreach (var PromotonInfo in dt.AsEnumerable().GroupBy(t => new
            {
                t1 = t.Field<string>("Id"),
                t2 = t.Field<string>("MultiplicateFlag"),
                t3 = Quanerel.Core.BaseUtil.VarToFloat(t["ShresholdAmt"]),
                t4 = Quanerel.Core.BaseUtil.VarToFloat(t["ProfitAmt"]),
                t5 = t["PromotionAmtFlag"]
            }).Select(m => new
            {
                m.Key.t1,
                m.Key.t2,
                m.Key.t3,
                m.Key.t4,
                m.Key.t5
            }).ToList())
            {
                var itemClsIds = dt.Rows.Cast<DataRow>().Where(t => t["Id"].ToString() == PromotonInfo.t1)
                    .Select(t => new { itemClsId = t["ItemClsId"].ToString() }).ToList();

                // Lines marked N by the brand discount still qualify here.
                var eles = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList()
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.P)
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.L) //上次的促销商品不参与
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.D) //跳过优惠卷
                    .Where(a => itemClsIds.Any(t => t.itemClsId == a.ItemClsGuid))
                    .Select(t => new { itemGuid = t.ItemGuid, itemAmt = t.ItemPriceSum }).ToList();

                eles = eles.Where(x => x.itemAmt > 0).ToList();

                var Goodsum = Quanerel.Core.BaseUtil.VarToFloat(eles.Sum(a => a.itemAmt), 3);

                if (Goodsum >= PromotonInfo.t3) //3是正好买够了门槛
                {
                    var ProfitAmt = PromotonInfo.t4;
                    //优惠价格
                    if (PromotonInfo.t2 == "1") //如果是倍增
                    {
                        ProfitAmt = PromotonInfo.t4 * Quanerel.Core.BaseUtil.MathFloor(Goodsum, PromotonInfo.t3);
                    }

                    double totalPrice = 0;

                    foreach (var itemElement in eles)
                    {
                        var ele = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(v => v.ItemGuid == itemElement.itemGuid);

                        ele.First().ItemPriceStatus = ItemElePriceStatus.O;
                        ele.First().ItemPriceSum = ele.First().ItemPriceSum - ele.First().ItemPriceSum / Goodsum * ProfitAmt;
                        ele.First().ItemSellprice = (ele.First().ItemPriceSum / ele.First().ItemQuantity); //减/x元
                        ele.First().PromotionFlag = "1";
                        ele.First().PromotionHidden = PromotonInfo.t1;
                        totalPrice += ele.First().ItemPriceSum;
                    }

                    //小于0.01的情况
                    if (eles.Count > 0 && totalPrice + ProfitAmt != Goodsum)
                    {
                        var item = eles.OrderBy(e => e.itemAmt).Last();
                        var ele = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                            .Where(v => v.ItemGuid == item.itemGuid).First();
                        ele.ItemPriceSum = ele.ItemPriceSum + (Goodsum - ProfitAmt - totalPrice);
                        ele.ItemSellprice = (ele.ItemPriceSum / ele.ItemQuantity); //减/x元
                    }
                }
            }
        }
        #endregion
        #region 整单折扣

        /// <summary>
        /// Whole-order discount: only the first row returned by PromotionBLL is applied, either to
        /// all remaining lines or only to unpromoted ones. Every line it changes is marked P, so
        /// later runs of all three methods skip it.
        /// </summary>
        public void AllFavorable()
        {
            var itemsAll = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemPriceStatus != ItemElePriceStatus.P && a.ItemPriceStatus != ItemElePriceStatus.D && a.ItemPriceStatus != ItemElePriceStatus.L).ToList();

            // Only lines with positive quantity are kept, which also keeps the unit-price division
            // below from dividing by zero.
            itemsAll = itemsAll.Where(x => x.ItemQuantity > 0).ToList();

            var allSheetAmt =
                Quanerel.Core.BaseUtil.VarToFloat(itemsAll.Sum(a => a.ItemPriceSum), 3);

            // Both totals are passed to PromotionBLL, which chooses the promotion; this method
            // makes no threshold test of its own.
            var allNoSheetsAmt = Quanerel.Core.BaseUtil.VarToFloat(itemsAll.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3);

            var itemPromotoin = new PromotionBLL().AllFavorable(User.posBranchId, retailPageBase.vipMain, allSheetAmt, allNoSheetsAmt);
            if (itemPromotoin == null || itemPromotoin.Rows.Count == 0)
            {
                return;
            }
            var id = itemPromotoin.Rows[0]["Id"].ToString();
            var vipPrice = Quanerel.Core.BaseUtil.VarToFloat(itemPromotoin.Rows[0]["ProfitAmt"]);
            // With PromotionAmtFlag "0", only lines whose PromotionFlag is still "0" share the
            // discount, and a1 becomes their sum.
            if (itemPromotoin.Rows[0]["PromotionAmtFlag"].ToString() == "0") //未参与促销的商品
            {
                itemsAll = itemsAll.Where(a => a.PromotionFlag == "0").ToList();
            }
            var a1 = Quanerel.Core.BaseUtil.VarToFloat(itemsAll.Sum(a => a.ItemPriceSum), 3);

            if (itemPromotoin.Rows[0]["MultiplicateFlag"].ToString() == "1") //如果是倍增
            {
                // The multiplier uses the chosen row's ShresholdAmt against a1, which may be the
                // unpromoted subtotal rather than the order total.
                vipPrice = vipPrice * Quanerel.Core.BaseUtil.MathFloor(a1, Quanerel.Core.BaseUtil.VarToFloat(itemPromotoin.Rows[0]["ShresholdAmt"]));
            }

            foreach (var item in itemsAll)
            {
                item.ItemPriceStatus = ItemElePriceStatus.P;
                // Shares are proportional to the current sum: lines of 30 and 70 with a1 100 and
                // vipPrice 5 become 28.5 and 66.5.
                item.ItemPriceSum = item.ItemPriceSum - item.ItemPriceSum / a1 * vipPrice;
                item.ItemSellprice = (item.ItemPriceSum / item.ItemQuantity); //减/x元
                item.PromotionFlag = "1";
                item.PromotionHidden = id;
                item.AllPromotionSheet = item.AllPromotionSheet + "," + id;
            }
            var totalSum = itemsAll.Sum(s => s.ItemPriceSum);
            //小于0.01的情况
            if (itemsAll.Count > 0 && totalSum + vipPrice != a1)
            {
                // Unlike the brand and category versions, the largest line is chosen by its
                // already-discounted sum.
                var item = itemsAll.OrderBy(e => e.ItemPriceSum).Last();
                item.ItemPriceSum = item.ItemPriceSum + (a1 - vipPrice - totalSum);
                item.ItemSellprice = (item.ItemPriceSum / item.ItemQuantity); //减/x元
            }
        }
        #endregion
    }
}

/*
 * Applies combination promotions, storewide full-amount discounts and brand full-amount discounts
 * to the sale lines, which are the ItemSellDetailEntry controls in leftList1.ItemListPanel. Each
 * method changes the prices, sums and status of those lines in place. GetCombinationSheet drops
 * combination sheets whose groups are not all met by the cart. It passes the rest to
 * CombinationTobase, which applies the sheet with the largest saving and merges lines through
 * MergeItemByPriceStatus, and then repeats on the sheets still left. FullDiscount and
 * BrandFullDiscount query PromotionBLL, drop rows the current member cannot join, multiply the
 * price of qualifying lines by the discount and mark them W.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorraVik;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.App_Code;
using BravoVo.Promotion;
using System.Data;
using Quanerel.Core;
using BravoVo.UserControls.RetailPos;
using JalnoVo;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        /// <summary>
        /// 获取当前优惠组合
        /// </summary>
        /// <param name="sheetObj">优惠组合对象</param>
        /// <param name="dt">优惠单数据</param>
        public void GetCombinationSheet(List<CombinationModel> sheetObj, DataTable dt)
        {
            // Walks the sheets backwards so that RemoveAt(i) does not shift sheets that have not
            // been checked yet.
            for (int i = sheetObj.Count - 1; i > -1; i--)
            {
                //获取要满足的所有组合
                DataRow[] dr = dt.Select(" Id='" + sheetObj[i].SheetId + "' ");
                // Distinct group numbers of the sheet; the sheet survives only if every one of
                // them ends up marked in groupNumsIsBase.
                List<object> groupNums = dr.Select(a => a["GroupNum"]).Distinct().ToList();//获取到 优惠单的所有组合组别
                // Only true entries are ever added, and a group is skipped once it has one, so Add
                // never meets a duplicate key.
                Dictionary<int, bool> groupNumsIsBase = new Dictionary<int, bool>();//组，组合后是否满足门槛
                foreach (DataRow row in dr)
                {
                    int GroupNum = Quanerel.Core.BaseUtil.VarToInt(row["GroupNum"].ToString());//获取优惠组别
                    //如果当前组合没有满足门槛
                    if (groupNumsIsBase.ToList().Where(a => a.Key == GroupNum && a.Value == true).Count() <= 0)
                    {

                        #region 满足组合
                        // A PromotionAmtFlag of "0" counts only lines still in status N; any other
                        // value counts lines of every status except those in ComPriceStatus.
                        string PromotionAmtFlag = row["PromotionAmtFlag"].ToString();

                        // Cart quantity per item and barcode, summed over all qualifying lines and
                        // rounded to three places, so two lines of 2 and 1.5 give 3.5.
                        List<ItemModel> stList = (from t in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                                  where PromotionAmtFlag != "0" || PromotionAmtFlag == "0" && t.ItemPriceStatus == ItemElePriceStatus.N
                                                  where !ComPriceStatus.Contains((t.ItemPriceStatus))//不取满折包含的状态item
                                                  group t by new { t.ItemId, t.ItemBarcode } into m
                                                  select new ItemModel()
                                                  {
                                                      id = m.Key.ItemId,
                                                      barcode = m.Key.ItemBarcode,
                                                      qty = Quanerel.Core.BaseUtil.VarToFloat(m.Sum(a => a.ItemQuantity), 3)
                                                  }).ToList();
                        string itemId = row["ItemId"].ToString();
                        string barcode = row["Barcode"].ToString();
                        double itemQty = Quanerel.Core.BaseUtil.VarToFloat(row["ThresholdQty"].ToString());

                        // A group is met as soon as any one of its rows finds its item and barcode
                        // at or above ThresholdQty; rows for A (threshold 2) and B (threshold 1)
                        // are met by 1 of A and 1 of B.
                        IEnumerable<ItemModel> m_stlist = stList.Where(a => a.id == itemId && a.barcode == barcode && a.qty >= itemQty);
                        if (m_stlist != null && m_stlist.Count() > 0)
                        {
                            groupNumsIsBase.Add(GroupNum, true);//如果改组商品满足组合，则标识为true
                        }

                        #endregion
                    }
                }

                //如果有组合没有满足门槛，则，删除
                if (groupNumsIsBase.Count <= 0 || groupNumsIsBase.Count != groupNums.Count)
                {
                    // Removed when no group is met or when fewer groups are met than the sheet
                    // has, e.g. groups 1 and 2 with only group 1 met gives 1 != 2.
                    sheetObj.RemoveAt(i);
                }
            }
            if (sheetObj.Count > 0)
            {
                // Applies the best remaining sheet, then checks the survivors again; each pass
                // runs against the cart as the previous pass left it.
                CombinationTobase(sheetObj, dt);
                GetCombinationSheet(sheetObj, dt);
            }
        }

        /// <summary>
        /// 优惠组合转基础优惠
        /// </summary>
        /// <param name="sheetObj">优惠组合单</param>
        /// <param name="dt">优惠单数据</param>
        public void CombinationTobase(List<CombinationModel> sheetObj, DataTable dt)
        {
            // Items of the best sheet so far; a sheet replaces it only when its rounded saving is
            // strictly larger, so on a tie the sheet checked first, later in the list, is kept.
            List<ItemModel> allModel = new List<ItemModel>();

            for (int c = sheetObj.Count - 1; c > -1; c--)
            {
                List<ItemModel> itemModel = new List<ItemModel>();

                string sheetId = sheetObj[c].SheetId;//获取组合中的 优惠单编号
                DataRow[] dr = dt.Select("Id='" + sheetId + "'");
                // Previous row's group number; a group is evaluated only when the number changes,
                // so consecutive rows of one group are handled in one pass.
                int index = -1;
                foreach (DataRow item in dr)
                {
                    int GroupNum = Quanerel.Core.BaseUtil.VarToInt(item["GroupNum"].ToString());//获取优惠组别
                    if (GroupNum != index)
                    {
                        // All rows of this group; each is tried as a candidate and the group keeps
                        // only the one with the largest saving.
                        DataRow[] discountDatarows = dt.Select("Id='" + sheetId + "' and GroupNum=" + GroupNum.ToString());
                        List<ItemModel> GroupItemModel = new List<ItemModel>();

                        foreach (var indexItem in discountDatarows)
                        {
                            string PromotionAmtFlag = indexItem["PromotionAmtFlag"].ToString();
                            string itemId = indexItem["ItemId"].ToString();
                            string barcode = indexItem["Barcode"].ToString();
                            double itemQty = Quanerel.Core.BaseUtil.VarToFloat(indexItem["ThresholdQty"].ToString());
                            double itemCombineprice = Quanerel.Core.BaseUtil.VarToFloat(indexItem["PromotionPrice"].ToString());

                            #region 组合
                            // Unlike GetCombinationSheet, this count does not exclude
                            // ComPriceStatus lines; it only applies the PromotionAmtFlag rule
                            // before testing the threshold.
                            IEnumerable<ItemModel> groupItemModel = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                                                  .Where(t => (PromotionAmtFlag != "0" || PromotionAmtFlag == "0" && t.ItemPriceStatus == ItemElePriceStatus.N))
                                                                  .GroupBy(t => new { t.ItemId, t.ItemBarcode }).Select(m => new ItemModel()
                                                                  {
                                                                      id = m.Key.ItemId,
                                                                      barcode = m.Key.ItemBarcode,
                                                                      qty = Quanerel.Core.BaseUtil.VarToFloat(m.Sum(a => a.ItemQuantity), 3)
                                                                  }).ToList().Where(a => a.id == itemId && a.barcode == barcode && a.qty >= itemQty);

                            if (groupItemModel != null && groupItemModel.Count() > 0)
                            {
                                // Lines the threshold quantity is taken from, dearest first; flag
                                // "0" uses only N lines, other flags use any line not in status R.
                                List<ItemSellDetailEntry> itemEleList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                    .Where(t => t.ItemId == itemId && t.ItemBarcode == barcode && (PromotionAmtFlag == "0" ? t.ItemPriceStatus == ItemElePriceStatus.N : t.ItemPriceStatus != ItemElePriceStatus.R))
                                    .OrderByDescending(t => t.ItemSellprice).ToList();//获取所有相关促销商品

                                // Saving over ThresholdQty units: with threshold 3, promotion
                                // price 8 and lines priced 10 (qty 2) and 9 (qty 5), the first
                                // gives (10-8)*2=4 leaving 1, the second (9-8)*1=1, total 5.
                                double offerMoney = 0;//组合价格与标准价格差
                                double qty = itemQty;
                                foreach (var eleCoutrol in itemEleList)
                                {
                                    if (eleCoutrol.ItemQuantity < qty)
                                    {
                                        offerMoney = offerMoney + ((eleCoutrol.ItemSellprice - itemCombineprice) * eleCoutrol.ItemQuantity);
                                        qty = qty - eleCoutrol.ItemQuantity;
                                    }
                                    else if (eleCoutrol.ItemQuantity >= qty)
                                    {
                                        offerMoney = offerMoney + ((eleCoutrol.ItemSellprice - itemCombineprice) * qty);

                                        // Added only once a line covers the rest of the quantity;
                                        // if the lines run out first, this row gives no candidate.
                                        // qty holds the full threshold, which the apply step
                                        // consumes.
                                        GroupItemModel.Add(new ItemModel()
                                        {
                                            id = itemId,
                                            barcode = barcode,
                                            OfferMoney = offerMoney,
                                            qty = itemQty,
                                            PromotionAmtFlag = PromotionAmtFlag,
                                            PromotionId = sheetId,
                                            PromotionPrice = itemCombineprice
                                        });//处理
                                        break;
                                    }
                                }
                            }

                            #endregion
                        }
                        if (GroupItemModel.Count > 0)
                        {
                            // One candidate per group, the one with the largest saving.
                            itemModel.Add(GroupItemModel.OrderByDescending(a => a.OfferMoney).First());
                        }
                        index = GroupNum;
                    }
                }

                #region 计算
                // Total saving of the sheet over its met groups, rounded to two places.
                double to_sum = Math.Round(itemModel.Sum(a => a.OfferMoney), 2);
                // A zero or negative total, e.g. when the promotion price is not below the line
                // prices, removes the sheet from the list.
                if (to_sum <= 0)//如果优惠单数据存在问题，则删除。
                {
                    sheetObj.RemoveAt(c);
                    continue;
                }
                else if (to_sum > allModel.Sum(a => a.OfferMoney))//如果单【组合单】的优惠 更多
                {
                    allModel = itemModel;
                }
                #endregion
            }

            #region  处理订单数据
            //处理订单信息列表，所有组合促销中 优惠最多的
            if (allModel.Count > 0)
            {
                // Only the winning sheet is applied here; the others stay in sheetObj for the next
                // pass of GetCombinationSheet.
                foreach (var item in allModel)
                {
                    ItemModel newItemModel = item;

                    // Dearest lines first, matching the saving calculation. Whole lines are converted while they fit in the
                    // remaining threshold quantity.
                    List<ItemSellDetailEntry> eleList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == item.id && a.ItemBarcode == item.barcode && (item.PromotionAmtFlag == "0" ? a.ItemPriceStatus == ItemElePriceStatus.N : a.ItemPriceStatus != ItemElePriceStatus.R)).OrderByDescending(a => a.ItemSellprice).ToList();//获取所有相关促销商品
                    foreach (var eleCoutrol in eleList)
                    {
                        // Stops once the whole threshold quantity has been placed at the promotion
                        // price.
                        if (newItemModel.qty <= 0)
                        {
                            break;
                        }
                        // The whole line fits, so it is repriced in place and marked U under this
                        // sheet.
                        if (eleCoutrol.ItemQuantity <= newItemModel.qty)
                        {
                            newItemModel.qty = newItemModel.qty - eleCoutrol.ItemQuantity;

                            eleCoutrol.ItemSellprice = newItemModel.PromotionPrice;
                            eleCoutrol.PromotionFlag = "1";
                            eleCoutrol.ItemPriceSum = eleCoutrol.ItemSellprice * eleCoutrol.ItemQuantity;
                            eleCoutrol.ItemPriceStatus = ItemElePriceStatus.U;
                            eleCoutrol.PromotionHidden = newItemModel.PromotionId;
                            eleCoutrol.AllPromotionSheet = newItemModel.PromotionId;
                            // Tries to merge the repriced line with equal lines;
                            // MergeItemByPriceStatus decides which statuses can merge.
                            MergeItemByPriceStatus(eleCoutrol);
                        }
                        else if (eleCoutrol.ItemQuantity > newItemModel.qty)
                        {
                            // The line is larger than what remains, so it keeps its price for the
                            // excess; e.g. 5 units with 1 remaining leaves 4 here, and a new line
                            // is added for the 1 unit.
                            eleCoutrol.ItemQuantity = eleCoutrol.ItemQuantity - newItemModel.qty;
                            eleCoutrol.ItemPriceSum = eleCoutrol.ItemQuantity * eleCoutrol.ItemSellprice;
                            //促销数量
                            ItemBLL Item1 = new ItemBLL();
                            // The item is reloaded for the branch to build the new line; the first
                            // result is taken, so an empty result throws.
                            JalnoVo.Item item2 = Item1.SelectItem(User.posBranchId, newItemModel.id, "", true, "", "", false, false).First();
                            ///单位条码则查询条码对应商品.不是单位条码则使用商品
                            if (eleCoutrol.IsItemBarodeUnit)
                            {
                                // For a unit-barcode line the item is replaced by the package for
                                // that barcode, so the new line carries the barcode being split.
                                Item1.ItemPackage(ref item2, newItemModel.barcode, User.posBranchId);
                            }
                            // The new line copies pickup type and assistant from the split line
                            // and takes the promotion price and U status.
                            ItemSellDetailEntry newEleCoutrol = leftList1.AddItem(item2, TempRetail.Sellwaystr, true);
                            newEleCoutrol.ItemQuantity = newItemModel.qty;
                            newEleCoutrol.ItemSellprice = newItemModel.PromotionPrice;
                            newEleCoutrol.ItemPriceSum = newEleCoutrol.ItemSellprice * newItemModel.qty;
                            newEleCoutrol.PromotionFlag = "1";
                            newEleCoutrol.PickUpType = eleCoutrol.PickUpType;
                            newEleCoutrol.ItemAssisentId = eleCoutrol.ItemAssisentId;
                            newEleCoutrol.ItemPriceStatus = ItemElePriceStatus.U;
                            newEleCoutrol.PromotionHidden = newItemModel.PromotionId;
                            newEleCoutrol.AllPromotionSheet = newItemModel.PromotionId;
                            MergeItemByPriceStatus(newEleCoutrol);

                            // Only one line is split, since it covers all that remained.
                            break;
                        }
                    }
                }
            }
            #endregion

        }

        /// <summary>
        /// 同商品，同价合并
        /// </summary>
        /// <param name="item"></param>
        public void MergeItemByPriceStatus(ItemSellDetailEntry item)
        {
            // Matches lines equal in item, barcode, status, price, retail price, pickup type and
            // promotion sheet, excluding fresh lines and status R, U and J; since the argument's
            // own status is part of the match, a line in R, U or J finds no partners.
            List<ItemSellDetailEntry> itemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == item.ItemId && a.ItemBarcode == item.ItemBarcode && a.ItemPriceStatus == item.ItemPriceStatus && a.ItemSellprice == item.ItemSellprice && a.RetailPrice == item.RetailPrice && a.PickUpType == item.PickUpType && a.PromotionHidden == item.PromotionHidden && a.ItemPriceStatus != ItemElePriceStatus.R && a.ItemPriceStatus != ItemElePriceStatus.U && a.ItemPriceStatus != ItemElePriceStatus.J && a.IsFresh == false).ToList();

            // Combined quantity of all matches, rounded to six places.
            double itemQuantity = Math.Round(itemList.Sum(e => e.ItemQuantity), 6);

            // Nothing changes when the line has no match; after a merge every panel line is
            // renumbered from 1 in panel order.
            if (itemList.Count > 1)
            {
                // Removes all but the last match from the panel and keeps the list in step, so the
                // surviving line is the last one in panel order.
                while (itemList.Count > 1)
                {
                    leftList1.ItemListPanel.Controls.Remove(itemList.First());
                    itemList.Remove(itemList.First());
                }

                if (itemList.Count > 0)
                {
                    itemList.First().ItemQuantity = itemQuantity;
                    // The survivor gets the total quantity and a sum rounded to two places, e.g. 2
                    // + 1.5 units at 4.00 gives 14.00.
                    itemList.First().ItemPriceSum = Math.Round(itemQuantity * itemList.First().ItemSellprice, 2);
                }

                //重新设置序号
                for (int t = 0; t < leftList1.ItemListPanel.Controls.Count; t++)
                {
                    (leftList1.ItemListPanel.Controls[t] as ItemSellDetailEntry).SeqNum = (t + 1);
                }
            }
        }

        /// <summary>
        /// 满折
        /// </summary>
        public void FullDiscount()
        {
            // Lines with a positive sum and not in status D, L or W; since this method marks lines
            // W, a line it has already discounted is not discounted again.
            List<ItemSellDetailEntry> eleList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(t => t.ItemPriceSum > 0 && t.ItemPriceStatus != ItemElePriceStatus.D && t.ItemPriceStatus != ItemElePriceStatus.L && t.ItemPriceStatus != ItemElePriceStatus.W).ToList();
            // turnOver counts all those lines, cashTurnOver only lines with PromotionFlag "0",
            // both rounded to three places, and both are passed to the query.
            double turnOver = Quanerel.Core.BaseUtil.VarToFloat(eleList.Sum(a => a.ItemPriceSum), 3);//满足优惠的商品总额
            double cashTurnOver = Quanerel.Core.BaseUtil.VarToFloat(eleList.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3);//可以参与满折的金额
            DataTable dt = new PromotionBLL().FullDiscount(User.posBranchId, retailPageBase.vipMain, turnOver, cashTurnOver);
            if (dt != null && dt.Rows.Count != 0)
            {
                if (this.retailPageBase.vipMain != null)
                {
                    // Rows the member cannot join are removed from dt before the first row is
                    // read.
                    FilterPromotionCanNotJoin(dt, this.retailPageBase.vipMain.Id);
                }

            }
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            // Only the first remaining row is used.
            string FoldedFlag = dt.Rows[0]["FoldedFlag"].ToString();
            string sheetId = dt.Rows[0]["Id"].ToString();

            // FoldedFlag "0" restricts the discount to lines not yet promoted; any other value
            // discounts promoted lines too.
            if (FoldedFlag == "0")
            {
                eleList = eleList.Where(a => a.PromotionFlag == "0").ToList();
            }
            double Discount = Quanerel.Core.BaseUtil.VarToFloat(dt.Rows[0]["Discount"].ToString());
            foreach (var item in eleList)
            {
                // Discount is a multiplier: price 20 at 0.9 becomes 18, and 2 units give a sum of
                // 36.
                item.ItemSellprice = item.ItemSellprice * Discount;
                item.ItemPriceStatus = ItemElePriceStatus.W;
                item.ItemPriceSum = item.ItemSellprice * item.ItemQuantity;
                item.PromotionFlag = "1";
                item.PromotionHidden = sheetId;
            }
        }

        /// <summary>
        /// 品牌满折
        /// </summary>
        public void BrandFullDiscount()
        {
            DataTable dataTable = new PromotionBLL().BrandFullDiscount(User.posBranchId, this.retailPageBase.vipMain);

            if (dataTable != null && dataTable.Rows.Count != 0)
            {
                if (this.retailPageBase.vipMain != null)
                {
                    FilterPromotionCanNotJoin(dataTable, this.retailPageBase.vipMain.Id);
                }
            }
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return;
            }
            // One entry per Id and set of terms; a sheet listing several brands yields one entry,
            // and its brands are collected below.
            var PromotonList = (from t in dataTable.AsEnumerable()
                                group t by new { Id = t.Field<string>("Id"), FoldedFlag = t.Field<string>("FoldedFlag"), PromotionAmtFlag = t.Field<string>("PromotionAmtFlag"), ShresholdAmt = BaseUtil.VarToFloat(t["ShresholdAmt"]), Discount = BaseUtil.VarToFloat(t["Discount"]) } into m
                                select new
                                {
                                    Id = m.Key.Id,
                                    FoldedFlag = m.Key.FoldedFlag,
                                    PromotionAmtFlag = m.Key.PromotionAmtFlag,
                                    ShresholdAmt = m.Key.ShresholdAmt,
                                    Discount = m.Key.Discount
                                }).ToList();

            // Promotions are applied in list order; lines a promotion discounts become W with flag
            // "1", so later promotions in the loop no longer take them.
            foreach (var item in PromotonList)
            {

                // Brands are picked by Id and the matching terms (FoldedFlag, PromotionAmtFlag, threshold
                // and discount). Threshold and discount are compared as converted numbers, like
                // the grouping key.
                List<string> itemBrandIds = dataTable.Rows.Cast<DataRow>().Where(t => t["Id"].ToString() == item.Id && t["FoldedFlag"].ToString() == item.FoldedFlag && t["PromotionAmtFlag"].ToString() == item.PromotionAmtFlag && BaseUtil.VarToFloat(t["ShresholdAmt"]) == item.ShresholdAmt && BaseUtil.VarToFloat(t["Discount"]) == item.Discount).Select(t => t["BrandId"].ToString()).ToList();
                // The brand test wraps both sides in commas, so a brand id matches only a
                // whole comma-separated segment of ItemBrandId.
                List<ItemSellDetailEntry> eleList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(t => (t.ItemPriceSum > 0 && t.ItemPriceStatus != ItemElePriceStatus.D && t.ItemPriceStatus != ItemElePriceStatus.L && t.ItemPriceStatus != ItemElePriceStatus.W && itemBrandIds.Where(a => ("," + t.ItemBrandId + ",").Contains("," + a + ",")).Count() > 0)).ToList();//满足优惠的商品总额

                // Only lines with PromotionFlag "0" count toward ShresholdAmt, and only they are
                // discounted.
                List<ItemSellDetailEntry> IsPromotionFlagList = eleList.Where(a => a.PromotionFlag == "0").ToList();
                // Example: a threshold of 100 with matching unpromoted lines summing 120 applies
                // the discount, while a sum of 99.999 does not.
                if (BaseUtil.VarToFloat(eleList.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3) >= item.ShresholdAmt)
                {
                    double Discount = item.Discount;
                    string sheetId = item.Id;
                    foreach (var elements in IsPromotionFlagList)
                    {
                        // Same repricing as FullDiscount: price times Discount, and the sum is
                        // recomputed from the new price.
                        elements.ItemSellprice = elements.ItemSellprice * Discount;
                        elements.ItemPriceStatus = ItemElePriceStatus.W;
                        elements.ItemPriceSum = elements.ItemSellprice * elements.ItemQuantity;
                        elements.PromotionFlag = "1";
                        elements.PromotionHidden = sheetId;
                    }
                }

            }



        }

    }
}

/*
 * Finds the one promotion that applies to a single sale line in the local SQLite Promotion and
 * PromotionEntry tables and turns it into a line price. GetItemPLsupplier handles supplier-wide
 * discounts (PromotionFun 51, which fun 52 replaces when the item's ValuationFlag is not "0").
 * GetItemPCOld and GetItemPC handle per-item promotions (fun 2 and fun 7), matched by item id and
 * barcode. Each method first checks the cached promotionWayDt and skips the database when no
 * promotion of its kind exists. It then filters by branch, VIP grade, date, the PromotionDayFliter
 * fragment and time of day, and finally applies a VIP discount on top when the promotion allows
 * it. The promotion id is returned, and prices and flags go out through ref parameters, which keep
 * their incoming values whenever no usable row is found.
 */
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    public partial class PromotionDao : SQLiteHelper
    {
        /// <summary>
        /// 获取供应商促销价格
        /// </summary>
        public string GetItemPLsupplier(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double plprice, ref bool isPXLimit, ref bool isVipDiscount)
        {
            // An empty return means no promotion. When a row matched but the item is excluded, the
            // method still returns empty, but only after isPXLimit has already been written.
            string pmtId = string.Empty;

            // With no PromotionFun 51 or 52 entry in promotionWayDt, both queries are skipped and
            // every ref argument is left unchanged.
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "51" || a["PromotionFun"].ToString() == "52").ToList().Count == 0)
            {
                return pmtId;
            }
            try
            {
                DateTime nowTime = DateTime.Now;
                // Stays empty for a walk-in sale or a VIP without a grade object. Flag-2
                // promotions then match only an empty VipClsId, and flag-1 promotions match only a
                // list containing ",,".
                string vipGradeID = string.Empty;
                if (mainVip != null && mainVip.VipClsMode != null)
                {
                    vipGradeID = mainVip.VipClsMode.Id;
                }

                // Returns at most one fun-51 row: the newest approval first, then the highest Id.
                // The branch pattern %,B01,% matches a stored list such as ",B01,B02,", and an
                // empty A.BranchId matches every branch. PromotionFlag 1 treats VipClsId as a
                // comma list that must contain the grade, flag 2 compares it directly with LIKE,
                // and any other flag requires an empty VipClsId. The {0} slot receives the
                // PromotionDayFliter text.
                string pmtSql = string.Format(@"SELECT  A.Id, B.Discount,A.VipDiscountFlag  
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                         FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                              WHERE  A.PromotionModel='1' AND PromotionFun='51'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND @ItemSupIds like '%,'||RTRIM(b.ItemSupId)||',%'
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY   A.ApproveDate DESC ,A.Id DESC  LIMIT 1   ", PromotionDayFliter);

                // Parameters are bound by name. @WeekDay and @Day appear nowhere in the literal
                // query text, so only the fragment spliced in at {0} can use them.
                List<SQLiteParameter> paramlist = new List<SQLiteParameter>();
                paramlist.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
                paramlist.Add(new SQLiteParameter("@VipClsId", vipGradeID ?? ""));
                // SQLite's datetime() turns this yyyy-MM-dd text into a midnight timestamp before
                // the comparison with BeginDate and EndDate. Both bounds receive the same value.
                paramlist.Add(new SQLiteParameter("@BeginDate", nowTime.ToString("yyyy-MM-dd")));
                paramlist.Add(new SQLiteParameter("@EndDate", nowTime.ToString("yyyy-MM-dd")));
                // The "d" enum format gives the numeric day of week, from "0" for Sunday to "6"
                // for Saturday.
                paramlist.Add(new SQLiteParameter("@WeekDay", nowTime.DayOfWeek.ToString("d")));
                // Wrapped in commas and wildcards, so the 5th of the month becomes %,5,% and
                // matches a comma list of month days.
                paramlist.Add(new SQLiteParameter("@Day", "%," + nowTime.Day.ToString() + ",%"));
                // HHmm gives zero-padded 24-hour text such as 0905 for 9:05. This keeps the text
                // comparison with BeginTime and EndTime in clock order within a day.
                paramlist.Add(new SQLiteParameter("@BeginTime", nowTime.ToString("HHmm")));
                paramlist.Add(new SQLiteParameter("@EndTime", nowTime.ToString("HHmm")));
                // The item's supplier is wrapped in commas, so ",S7," matches an entry whose
                // ItemSupId is S7 once RTRIM removes trailing spaces.
                paramlist.Add(new SQLiteParameter("@ItemSupIds", "," + itemObj.ItemSupId + ","));
                // Holds zero or one row because of LIMIT 1.
                DataTable getPromotionDt = SQLiteHelper.ExecuteDataTable_Base(pmtSql, paramlist.ToArray());

                //商品有提成分类则检测，商品分类 促销
                if (itemObj.ValuationFlag != "0")
                {
                    // This fun-52 query differs from the fun-51 one in two ways. First, the time
                    // window comes from each entry's StartTime and EndTime with colons removed, so
                    // 08:30 becomes 0830 for comparison with HHmm. Second, ties are broken by the
                    // longest ItemClsId, then by the newest approval.
                    string productPLSql = string.Format(@"SELECT  A.Id, B.Discount,A.VipDiscountFlag  
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                              WHERE  A.PromotionModel='1' AND PromotionFun='52'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
                                                            AND replace(B.StartTime,':','')<=@BeginTime
	                                                        AND replace(B.EndTime,':','')>=@EndTime      
	                                                        AND @ItemSupIds like '%,'||RTRIM(b.ItemSupId)||',%'
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY  length(B.ItemClsId) DESC,ApproveDate desc  LIMIT 1   ",
                    PromotionDayFliter);

                    // A new list carrying the same values as the fun-51 query.
                    paramlist = new List<SQLiteParameter>();
                    paramlist.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
                    paramlist.Add(new SQLiteParameter("@VipClsId", vipGradeID ?? ""));
                    paramlist.Add(new SQLiteParameter("@BeginDate", nowTime.ToString("yyyy-MM-dd")));
                    paramlist.Add(new SQLiteParameter("@EndDate", nowTime.ToString("yyyy-MM-dd")));
                    paramlist.Add(new SQLiteParameter("@WeekDay", nowTime.DayOfWeek.ToString("d")));
                    paramlist.Add(new SQLiteParameter("@Day", "%," + nowTime.Day.ToString() + ",%"));
                    paramlist.Add(new SQLiteParameter("@BeginTime", nowTime.ToString("HHmm")));
                    paramlist.Add(new SQLiteParameter("@EndTime", nowTime.ToString("HHmm")));
                    paramlist.Add(new SQLiteParameter("@ItemSupIds", "," + itemObj.ItemSupId + ","));
                    DataTable productPLDt = SQLiteHelper.ExecuteDataTable_Base(productPLSql, paramlist.ToArray());
                    if (productPLDt != null && productPLDt.Rows.Count > 0)
                    {
                        // A fun-52 match replaces any fun-51 result, so when both kinds apply, fun
                        // 52 wins. With no fun-52 row, the fun-51 result stands.
                        getPromotionDt = productPLDt;
                    }
                }

                if (getPromotionDt != null && getPromotionDt.Rows.Count > 0)
                {

                    pmtId = getPromotionDt.Rows[0]["Id"].ToString();
                    // isPXLimit is true only for a VIP sale whose promotion has PromotionDest "1"
                    // and at least one join limit other than "0". Per-day 2 with per-month 0 gives
                    // true; 0 and 0 gives false.
                    if (mainVip == null)
                    {
                        isPXLimit = false;
                    }
                    else
                    {
                        string promotionDest = getPromotionDt.Rows[0]["PromotionDest"].ToString().Trim();
                        string vipJoinTimesPreDay = getPromotionDt.Rows[0]["VipJoinTimesPreDay"].ToString().Trim();
                        string vipJoinTimesPreMonth = getPromotionDt.Rows[0]["VipJoinTimesPreMonth"].ToString().Trim();
                        if (promotionDest != "1")
                        {
                            isPXLimit = false;
                        }
                        else if (vipJoinTimesPreDay == "0" && vipJoinTimesPreMonth == "0")
                        {
                            isPXLimit = false;
                        }
                        else
                        {
                            isPXLimit = true;
                        }
                    }

                    //排除商品类型
                    if (IsInOutsideItems(pmtId, itemObj.Id.Trim(), itemObj.BarCode.Trim()))
                    {
                        // plprice keeps its incoming value on this early return.
                        return string.Empty;
                    }

                    // The base promotion price comes from RetailPrice, not itemSellPrice: 20 × 0.8
                    // = 16.
                    plprice = itemObj.RetailPrice * Convert.ToDouble(getPromotionDt.Rows[0]["Discount"].ToString());  //"Discount"  也是 零售价的折扣

                    // Only "1" lets a VIP discount be applied on top of the promotion price.
                    string vipDiscountFlag = getPromotionDt.Rows[0]["VipDiscountFlag"].ToString();

                    //会员折扣
                    if (mainVip != null && itemObj != null && !mainVip.Balance_Discount_Disabled && vipDiscountFlag == "1")
                    {
                        // For a non-IsYs sale, grades with PreferentialType 1, 2 or 3 stack the
                        // item-level VIP discount from getNewDiscount on the promotion price.
                        // Other grades fall back to the entry discount applied to itemSellPrice.
                        if (IsYs == false)
                        {
                            if (mainVip.VipClsMode?.PreferentialType == "1" ||
                                    mainVip.VipClsMode?.PreferentialType == "2" ||
                                        mainVip.VipClsMode?.PreferentialType == "3")
                            {
                                //会员折扣电子 = 等级折扣*商品电子折扣
                                double itemVipDiscount = this.getNewDiscount(mainVip, itemObj);
                                //获取最低零售价
                                if (vipGradeID.Length > 0 && itemVipDiscount > 0 && itemObj.POSDiscountFlag == "1" && plprice > itemObj.MinRetailPrice)
                                {
                                    //当会员价比最低价低，则按照会员价为促销价格
                                    if (itemObj.MinRetailPrice > (plprice * itemVipDiscount) && itemObj.MinRetailPrice > 0)
                                    {
                                        // The result is floored at MinRetailPrice. With plprice 16
                                        // and a VIP discount of 0.9 the result would be 14.4,
                                        // which is below a MinRetailPrice of 15, so the price
                                        // becomes 15 and isVipDiscount is not set.
                                        plprice = itemObj.MinRetailPrice;
                                    }
                                    else
                                    {
                                        // With MinRetailPrice 12, the price becomes 14.4 and the
                                        // line is flagged. The whole step is skipped when plprice
                                        // is already at or below MinRetailPrice, or when the
                                        // grade, discount or POSDiscountFlag conditions fail.
                                        plprice = plprice * itemVipDiscount;
                                        isVipDiscount = true;
                                    }
                                }
                            }
                            else if (Convert.ToDouble(getPromotionDt.Rows[0]["Discount"].ToString()) > 0)   //积分折扣
                            {
                                // This replaces the promotion price rather than stacking on it:
                                // itemSellPrice 18 with Discount 0.8 gives 14.4, whatever
                                // RetailPrice is. A zero Discount leaves the RetailPrice-based
                                // price.
                                plprice = itemSellPrice * Convert.ToDouble(getPromotionDt.Rows[0]["Discount"].ToString());
                                isVipDiscount = true;
                            }
                        }
                        else
                        {
                            if (Convert.ToDouble(getPromotionDt.Rows[0]["Discount"].ToString()) > 0)   //积分折扣
                            {
                                // IsYs sales never consult PreferentialType. A positive entry
                                // Discount always reprices from itemSellPrice.
                                plprice = itemSellPrice * Convert.ToDouble(getPromotionDt.Rows[0]["Discount"].ToString());
                                isVipDiscount = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the queries, IsInOutsideItems or the Convert calls reach the caller
                // instead of producing an empty id.
                throw ex;
            }
            return pmtId;
        }

        /// <summary>
        /// 按明细获取促销ID和价格（统一获取）
        /// </summary>
        public string GetItemPCOld(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double itemPrice, ref bool isLimitVipTimes)
        {
            // Returns the per-item promotion id, or empty when none applies. Unlike GetItemPC, it
            // has no isVipDiscount output.
            string pmtId = string.Empty;

            // No fun 2 or 7 in promotionWayDt means no query, and itemPrice and isLimitVipTimes
            // keep their incoming values.
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "2" || a["PromotionFun"].ToString() == "7").ToList().Count == 0)
            {
                return pmtId;
            }

            DateTime nowTime = DateTime.Now;
            string vipGradeID = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                vipGradeID = mainVip.VipClsMode.Id;
            }

            // One query covers fun 2 under model 1 and fun 7 under model 2. It requires an exact
            // item id and barcode and keeps only the most recently approved row. The quantity
            // threshold is not part of this SQL.
            string pmtSql = string.Format(@"SELECT  A.Id,B.PromotionFlag 
                                                        ,B.Discount
                                                        ,B.PromotionPrice
                                                        ,B.ThresholdQty
                                                        ,A.VipDiscountFlag   
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId AND B.EffectFlag='1'
                              WHERE  ((A.PromotionModel='1' AND PromotionFun='2') OR (A.PromotionModel='2' AND PromotionFun='7')	)	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND B.ItemId=@itemId and B.Barcode = @Barcode
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY  ApproveDate desc    LIMIT 1   ", PromotionDayFliter);

            List<SQLiteParameter> paramlist = new List<SQLiteParameter>();
            paramlist.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            paramlist.Add(new SQLiteParameter("@VipClsId", vipGradeID ?? ""));
            paramlist.Add(new SQLiteParameter("@BeginDate", nowTime.ToString("yyyy-MM-dd")));
            paramlist.Add(new SQLiteParameter("@EndDate", nowTime.ToString("yyyy-MM-dd")));
            paramlist.Add(new SQLiteParameter("@WeekDay", nowTime.DayOfWeek.ToString("d")));
            paramlist.Add(new SQLiteParameter("@Day", "%," + nowTime.Day.ToString() + ",%"));
            paramlist.Add(new SQLiteParameter("@BeginTime", nowTime.ToString("HHmm")));
            paramlist.Add(new SQLiteParameter("@EndTime", nowTime.ToString("HHmm")));
            // Both the item id and the barcode must match the entry, so an entry for the same item
            // under another barcode is not found.
            paramlist.Add(new SQLiteParameter("@itemId", itemObj.Id));
            paramlist.Add(new SQLiteParameter("@Barcode", itemObj.BarCode));
            DataTable getPromotionDt = SQLiteHelper.ExecuteDataTable_Base(pmtSql, paramlist.ToArray());

            // The threshold is compared with the absolute quantity, so a return line of -3 counts
            // as 3. The SQL has already kept only the newest row, so if that row's ThresholdQty
            // exceeds the quantity no promotion is returned, even when an older one would qualify.
            if (getPromotionDt != null && getPromotionDt.Rows.Count > 0 && Convert.ToDouble(getPromotionDt.Rows[0]["ThresholdQty"]) <= Math.Abs(itemObj.ItemQty))
                {
                    pmtId = getPromotionDt.Rows[0]["Id"].ToString();
                    string promotionFlag = getPromotionDt.Rows[0]["PromotionFlag"].ToString();
                    string discount = getPromotionDt.Rows[0]["Discount"].ToString();
                    string promotionPrice = getPromotionDt.Rows[0]["PromotionPrice"].ToString();
                    string vipDiscountFlag = getPromotionDt.Rows[0]["VipDiscountFlag"].ToString();
                    // Follows the same rule as isPXLimit in GetItemPLsupplier: true only for a VIP
                    // on a PromotionDest "1" promotion with a non-zero daily or monthly join
                    // limit.
                    if (mainVip == null)
                    {
                        isLimitVipTimes = false;
                    }
                    else
                    {
                        string promotionDest = getPromotionDt.Rows[0]["PromotionDest"].ToString().Trim();
                        string vipJoinTimesPreDay = getPromotionDt.Rows[0]["VipJoinTimesPreDay"].ToString().Trim();
                        string vipJoinTimesPreMonth = getPromotionDt.Rows[0]["VipJoinTimesPreMonth"].ToString().Trim();
                        if (promotionDest != "1")
                        {
                            isLimitVipTimes = false;
                        }
                        else if (vipJoinTimesPreDay == "0" && vipJoinTimesPreMonth == "0")
                        {
                            isLimitVipTimes = false;
                        }
                        else
                        {
                            isLimitVipTimes = true;
                        }
                    }

                    // PromotionPrice is always converted first. Entry PromotionFlag "1" then
                    // switches to a discount off RetailPrice (20 × 0.75 = 15); any other flag
                    // keeps the fixed PromotionPrice.
                    itemPrice = Convert.ToDouble(promotionPrice);
                    if (promotionFlag == "1")
                    {
                        itemPrice = itemObj.RetailPrice * Convert.ToDouble(discount);
                    }
                    //会员折扣
                    if (mainVip != null && itemObj != null && !mainVip.Balance_Discount_Disabled && vipDiscountFlag == "1")
                    {
                        if (IsYs == false)
                        {
                            if (mainVip.VipClsMode?.PreferentialType == "1" ||
                                    mainVip.VipClsMode?.PreferentialType == "2" ||
                                        mainVip.VipClsMode?.PreferentialType == "3")
                            {
                                //会员折扣电子 = 等级折扣*商品电子折扣
                                double itemVipDiscount = this.getNewDiscount(mainVip, itemObj);
                                //获取最低零售价
                                if (!IsYs && vipGradeID.Length > 0 && itemVipDiscount > 0 && itemObj.POSDiscountFlag == "1" && itemPrice > itemObj.MinRetailPrice)
                                {
                                    //当会员价比最低价低，则按照会员价为促销价格
                                    if (itemObj.MinRetailPrice > (itemPrice * itemVipDiscount) && itemObj.MinRetailPrice > 0)
                                    {
                                        // Uses the same floor as the supplier path: the VIP
                                        // discount is applied only when the result stays at or
                                        // above a positive MinRetailPrice, otherwise the price is
                                        // set to MinRetailPrice.
                                        itemPrice = itemObj.MinRetailPrice;
                                    }
                                    else
                                    {
                                        itemPrice = itemPrice * itemVipDiscount;
                                    }
                                }
                            }
                            else
                            {
                                if (Convert.ToDouble(discount) > 0)
                                {
                                    // Grades outside PreferentialType 1 to 3 reprice from
                                    // itemSellPrice with the entry Discount, which discards the
                                    // PromotionPrice or RetailPrice result.
                                    itemPrice = itemSellPrice * Convert.ToDouble(discount);
                                }
                            }
                        }
                        else
                        {
                            if (Convert.ToDouble(discount) > 0)
                            {
                                // IsYs sales take this path regardless of grade. A zero Discount
                                // leaves the promotion price in place.
                                itemPrice = itemSellPrice * Convert.ToDouble(discount);
                            }
                        }
                    }
                }
            
            // itemPrice is set only on this path, so callers must read it only when the id is
            // non-empty.
            return pmtId;
        }

        /// <summary>
        /// 按明细获取促销ID和价格（整合2、7）
        /// </summary>
        public string GetItemPC(string BranchId, JalnoVo.Vip mainVip, JalnoVo.Item itemObj, double itemSellPrice, bool IsYs, ref double itemPrice, ref bool isLimitVipTimes,ref bool isVipDiscount)
        {
            // The contract matches GetItemPCOld, with isVipDiscount added. It is set true whenever
            // the VIP step reprices the line and is never reset to false here.
            string pmtId = string.Empty;

            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "2" || a["PromotionFun"].ToString() == "7").ToList().Count == 0)
            {
                return pmtId;
            }

            DateTime nowTime = DateTime.Now;
            string vipGradeID = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                vipGradeID = mainVip.VipClsMode.Id;
            }

            // The fun-2 branch has no quantity filter, while the fun-7 branch keeps only entries
            // whose ThresholdQty is at most the absolute line quantity. In SQLite the ORDER BY and
            // LIMIT after the second SELECT apply to the whole compound, so the newest approval
            // wins across both branches, with the higher threshold breaking ties. Example: a fun-7
            // entry with threshold 5, approved after a fun-2 entry, is chosen for quantity 6. For
            // quantity 4 it is filtered out and the fun-2 row is used.
            string pmtSql = string.Format(@"select * from (
SELECT  A.Id,B.PromotionFlag 
                                                        ,B.Discount
                                                        ,B.PromotionPrice
                                                        ,B.ThresholdQty
                                                        ,A.VipDiscountFlag   
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth,A.ApproveDate
                                                        FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId AND B.EffectFlag='1'
                              WHERE  ((A.PromotionModel='1' AND PromotionFun='2'))	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND B.ItemId=@itemId and B.Barcode = @Barcode
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1

union all

SELECT  A.Id,B.PromotionFlag 
                                                        ,B.Discount
                                                        ,B.PromotionPrice
                                                        ,B.ThresholdQty
                                                        ,A.VipDiscountFlag   
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth,A.ApproveDate
                                                        FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId AND B.EffectFlag='1'
                              WHERE  ((A.PromotionModel='2' AND PromotionFun='7')	)	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND B.ItemId=@itemId and B.Barcode = @Barcode
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1 and B.ThresholdQty  <= @ItemQty
 ORDER BY  ApproveDate desc,b.ThresholdQty desc LIMIT 1
) tb00  ORDER BY  ApproveDate desc    LIMIT 1  ", PromotionDayFliter);

            List<SQLiteParameter> paramlist = new List<SQLiteParameter>();
            paramlist.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            paramlist.Add(new SQLiteParameter("@VipClsId", vipGradeID ?? ""));
            paramlist.Add(new SQLiteParameter("@BeginDate", nowTime.ToString("yyyy-MM-dd")));
            paramlist.Add(new SQLiteParameter("@EndDate", nowTime.ToString("yyyy-MM-dd")));
            paramlist.Add(new SQLiteParameter("@WeekDay", nowTime.DayOfWeek.ToString("d")));
            paramlist.Add(new SQLiteParameter("@Day", "%," + nowTime.Day.ToString() + ",%"));
            paramlist.Add(new SQLiteParameter("@BeginTime", nowTime.ToString("HHmm")));
            paramlist.Add(new SQLiteParameter("@EndTime", nowTime.ToString("HHmm")));
            paramlist.Add(new SQLiteParameter("@itemId", itemObj.Id));
            paramlist.Add(new SQLiteParameter("@Barcode", itemObj.BarCode));
            // This value is absolute, like the Math.Abs check below, so fun-7 rows on a
            // negative line are filtered by the size of the quantity.
            paramlist.Add(new SQLiteParameter("@ItemQty", Math.Abs(itemObj.ItemQty)));
            DataTable getPromotionDt = SQLiteHelper.ExecuteDataTable_Base(pmtSql, paramlist.ToArray());

            // The SQL never filters fun-2 rows by quantity, so this check still decides them. A
            // chosen fun-2 entry with ThresholdQty 5 on a line of quantity 4 returns no promotion.
            if (getPromotionDt != null && getPromotionDt.Rows.Count > 0 && Convert.ToDouble(getPromotionDt.Rows[0]["ThresholdQty"]) <= Math.Abs(itemObj.ItemQty))
            {
                pmtId = getPromotionDt.Rows[0]["Id"].ToString();
                string promotionFlag = getPromotionDt.Rows[0]["PromotionFlag"].ToString();
                string discount = getPromotionDt.Rows[0]["Discount"].ToString();
                string promotionPrice = getPromotionDt.Rows[0]["PromotionPrice"].ToString();
                string vipDiscountFlag = getPromotionDt.Rows[0]["VipDiscountFlag"].ToString();
                if (mainVip == null)
                {
                    isLimitVipTimes = false;
                }
                else
                {
                    // isLimitVipTimes is true only when PromotionDest is "1" and at least one of
                    // the daily and monthly join limits is not "0".
                    string promotionDest = getPromotionDt.Rows[0]["PromotionDest"].ToString().Trim();
                    string vipJoinTimesPreDay = getPromotionDt.Rows[0]["VipJoinTimesPreDay"].ToString().Trim();
                    string vipJoinTimesPreMonth = getPromotionDt.Rows[0]["VipJoinTimesPreMonth"].ToString().Trim();
                    if (promotionDest != "1")
                    {
                        isLimitVipTimes = false;
                    }
                    else if (vipJoinTimesPreDay == "0" && vipJoinTimesPreMonth == "0")
                    {
                        isLimitVipTimes = false;
                    }
                    else
                    {
                        isLimitVipTimes = true;
                    }
                }

                // Entry PromotionFlag "1" switches from the fixed PromotionPrice to RetailPrice
                // times Discount.
                itemPrice = Convert.ToDouble(promotionPrice);
                if (promotionFlag == "1")
                {
                    itemPrice = itemObj.RetailPrice * Convert.ToDouble(discount);
                }
                //会员折扣
                if (mainVip != null && itemObj != null && !mainVip.Balance_Discount_Disabled && vipDiscountFlag == "1")
                {
                    if (IsYs == false)
                    {
                        if (mainVip.VipClsMode?.PreferentialType == "1" ||
                                mainVip.VipClsMode?.PreferentialType == "2" ||
                                    mainVip.VipClsMode?.PreferentialType == "3")
                        {
                            //会员折扣电子 = 等级折扣*商品电子折扣
                            double itemVipDiscount = this.getNewDiscount(mainVip, itemObj);
                            //获取最低零售价
                            if (!IsYs && vipGradeID.Length > 0 && itemVipDiscount > 0 && itemObj.POSDiscountFlag == "1" && itemPrice > itemObj.MinRetailPrice)
                            {
                                //当会员价比最低价低，则按照会员价为促销价格
                                if (itemObj.MinRetailPrice > (itemPrice * itemVipDiscount) && itemObj.MinRetailPrice > 0)
                                {
                                    // The floor applies, so isVipDiscount stays as it was even
                                    // though a VIP sale is involved.
                                    itemPrice = itemObj.MinRetailPrice;
                                }
                                else
                                {
                                    itemPrice = itemPrice * itemVipDiscount;
                                    // This is the only stacking case that sets the flag: promotion
                                    // price 16 with VIP discount 0.9 and MinRetailPrice 12 gives
                                    // 14.4.
                                    isVipDiscount = true;
                                }
                            }
                        }
                        else
                        {
                            if (Convert.ToDouble(discount) > 0)
                            {
                                // The line is repriced from itemSellPrice, so the result no longer
                                // depends on PromotionPrice or RetailPrice.
                                itemPrice = itemSellPrice * Convert.ToDouble(discount);
                                isVipDiscount = true;
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(discount) > 0)
                        {
                            // IsYs sales skip the grade's PreferentialType. Any positive entry
                            // Discount reprices the line and flags it.
                            itemPrice = itemSellPrice * Convert.ToDouble(discount);
                            isVipDiscount = true;
                        }
                    }
                }
            }

            // The id is empty when promotionWayDt has no fun 2 or 7, when no row matches, or when
            // the chosen row fails the threshold check.
            return pmtId;
        }

    }
}

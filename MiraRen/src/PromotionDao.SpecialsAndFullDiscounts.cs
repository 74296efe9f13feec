/*
 * Reads promotion rules for the current branch, member class, date and time from the SQLite
 * Promotion, PromotionEntry and OverAlllimit tables, with one method per promotion kind keyed by
 * PromotionFun. Each method first checks the shared promotionWayDt table for its PromotionFun
 * values and returns empty without querying when none are present. Each query applies the same
 * branch, member-class, date, weekday/day and time-of-day filters, and builds its parameters from
 * a single DateTime.Now reading. GetItemPS goes further: it turns the chosen row into a price, a
 * quantity and limit flags through ref parameters. The other methods return raw DataTable rows for
 * the caller to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using JalnoVo;

namespace MiraRen
{
    public partial class PromotionDao : SQLiteHelper
    {
        /// <summary>
        /// 获取单品的促销价格
        /// </summary>
        /// <param name="mainVip">当前VIP，没有则为空</param>
        /// <returns></returns>
        public string GetItemPS(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double Ps_Count, ref double Ps_Price, ref double VipDayLimitNum, ref double VipMonthLimitNum, ref double PromotionIntegral, ref bool isLimitPS, ref bool isVipDiscount)
        {
            // The returned value is the matched promotion Id. It is the empty string when no
            // promotion kind 1, 6, 24 or 25 is configured or when no row matches, and in both
            // empty cases none of the ref outputs are written.
            string promotionId = string.Empty;
            // promotionWayDt serves as a pre-check: if none of the four PromotionFun values this
            // method queries appears there, both SQL queries are skipped.
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "1" || a["PromotionFun"].ToString() == "6" || a["PromotionFun"].ToString() == "24" || a["PromotionFun"].ToString() == "25").ToList().Count() == 0)
                return promotionId;

            //获取当前系统时间
            DateTime _dt = DateTime.Now;
            // Stays empty for a sale without a member or for a member without a class. The empty
            // value then feeds the VipClsId LIKE pattern and later blocks the class-discount
            // branch through VipClsId.Length.
            string VipClsId = string.Empty;//会员的分类ID
            if (mainVip != null && mainVip.VipClsMode != null)
                VipClsId = mainVip.VipClsMode.Id;

            #region 促销方案一、六
            // Picks the single most recently approved promotion of kind 1 (model 1) or kind 6
            // (model 2) for this item and barcode. The VipClsId CASE builds the pattern from
            // A.PromotionFlag: '2' compares A.VipClsId to the class id with no wildcards, and '1'
            // requires the id inside a comma-wrapped list, so class "7" matches ",3,7,9,". Any
            // other flag yields '', so only an empty A.VipClsId passes. ActualQty defaults to 0
            // when OverAlllimit has no row for this branch, item and barcode.
            string strSql = string.Format(@"SELECT  A.Id
                                                   ,A.PromotionFlag as PromotionDest
                                                   ,A.VipJoinTimesPreDay
                                                   ,A.VipJoinTimesPreMonth
                                                   ,B.limitQty
                                                   ,B.OverAlllimitQty
                                                   ,ifnull(C.ActualQty,0) as ActualQty
                                                   ,B.PromotionFlag
                                                   ,B.Discount
                                                   ,B.PromotionPrice
                                                   ,A.VipDiscountFlag
                                                   ,ThresholdQty
                                                   ,ApportionPrice
                                                   ,Integral
                                              FROM Promotion A
	                                     LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                         LEFT JOIN OverAlllimit C ON A.Id=C.SheetId  AND C.BranchId=@BranchId And C.ItemId=B.ItemId And C.Barcode=B.Barcode
                       WHERE ( (A.PromotionModel='1' AND PromotionFun='1') OR (A.PromotionModel='2' AND PromotionFun='6') )		
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {1}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND B.ItemId=@ItemId and B.Barcode = @Barcode     
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY ApproveDate DESC   LIMIT 1   ", BranchId, PromotionDayFliter);

            // @BrandId wraps the branch as "%,003,%" so it matches A.BranchId lists like
            // ",001,003,", while an empty A.BranchId applies to every branch. The literal SQL
            // never names @WeekDay or @Day, so those two matter only to the PromotionDayFliter
            // text spliced into the query.
            List<SQLiteParameter> listPara = new List<SQLiteParameter>();
            listPara.Add(new SQLiteParameter("@BranchId", BranchId));
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
            // Both date bounds use today's "yyyy-MM-dd" wrapped in datetime(), which is midnight
            // of today. The promotion must therefore begin no later than, and end no earlier than,
            // that moment.
            listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
            // @WeekDay is the DayOfWeek number, from 0 for Sunday through 6 for Saturday.
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
            // The time of day goes in as four digits, so 14:05 becomes "1405", and A.BeginTime and
            // A.EndTime are compared against it as text. They must be stored in the same
            // zero-padded HHmm form for the comparison to order correctly.
            listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@ItemId", itemObj.Id));
            listPara.Add(new SQLiteParameter("@Barcode", itemObj.BarCode));

            // An empty result here is not final, because for weighed items the query below can
            // still supply the row.
            DataTable _dtb_PM = SQLiteHelper.ExecuteDataTable_Base(strSql, listPara.ToArray());
            #endregion
            // Any ValuationFlag other than "0" runs the kind 24/25 query as well. When that query
            // returns a row, it replaces the kind 1/6 result, so the weighed promotion takes
            // priority.
            if (itemObj.ValuationFlag != "0")
            {
                #region 促销方案24、25
                //当为称重商品时
                string weighedSql = string.Format(@"SELECT  A.Id
                                                   ,A.PromotionFlag as PromotionDest
                                                   ,A.VipJoinTimesPreDay
                                                   ,A.VipJoinTimesPreMonth
                                                   ,B.limitQty
                                                   ,B.OverAlllimitQty
                                                   ,ifnull(C.ActualQty,0) as ActualQty
                                                   ,B.PromotionFlag
                                                   ,B.Discount
                                                   ,B.PromotionPrice
                                                   ,A.VipDiscountFlag
                                                   ,ThresholdQty
                                                   ,ApportionPrice
                                                   ,Integral
                                              FROM Promotion A
	                                     LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                         LEFT JOIN OverAlllimit C ON A.Id=C.SheetId  AND C.BranchId=@BranchId And C.ItemId=B.ItemId And C.Barcode=B.Barcode
                       WHERE ( (A.PromotionModel='1' AND PromotionFun='25') OR (A.PromotionModel='2' AND PromotionFun='24') )		
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {1}
	                                                        AND replace(B.StartTime,':','')<=@BeginTime
	                                                        AND replace(B.EndTime,':','')>=@EndTime    
	                                                        AND B.ItemId=@ItemId and B.Barcode = @Barcode     
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY ApproveDate DESC   LIMIT 1   ", BranchId, PromotionDayFliter);

                listPara = new List<SQLiteParameter>();
                listPara.Add(new SQLiteParameter("@BranchId", BranchId));
                listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
                listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
                listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
                listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
                listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
                // As in the other queries, @Day is wrapped as "%,day,%" so the shared day filter
                // matches the same way for this query.
                listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
                listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
                listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));
                listPara.Add(new SQLiteParameter("@ItemId", itemObj.Id));
                listPara.Add(new SQLiteParameter("@Barcode", itemObj.BarCode));

                DataTable weighedPromotionTable = SQLiteHelper.ExecuteDataTable_Base(weighedSql, listPara.ToArray());
                // A null or empty weighed result leaves the kind 1/6 table in place.
                if (weighedPromotionTable != null && weighedPromotionTable.Rows.Count > 0)
                    _dtb_PM = weighedPromotionTable;
                #endregion
            }
            if (_dtb_PM != null && _dtb_PM.Rows.Count > 0)
            {
                // Only the first row is read; ORDER BY ApproveDate DESC LIMIT 1 makes it the most
                // recently approved match.
                promotionId = _dtb_PM.Rows[0]["Id"].ToString();
                // PromotionFlag here is the entry's B.PromotionFlag, which chooses between the
                // fixed PromotionPrice and the Discount rate. The header's A.PromotionFlag arrives
                // under the alias PromotionDest.
                var PromotionFlag = _dtb_PM.Rows[0]["PromotionFlag"].ToString();
                var Discount = _dtb_PM.Rows[0]["Discount"].ToString();
                var PromotionPrice = _dtb_PM.Rows[0]["PromotionPrice"].ToString();
                var limitQty = Convert.ToDouble(_dtb_PM.Rows[0]["limitQty"].ToString());
                // A stored overall limit of zero or less is replaced by 1000000, so it cannot be
                // the smallest value in the minimum taken at the end for any realistic quantity.
                var OverAlllimitQty = Convert.ToDouble(_dtb_PM.Rows[0]["OverAlllimitQty"].ToString()) <= 0 ? 1000000 : Convert.ToDouble(_dtb_PM.Rows[0]["OverAlllimitQty"].ToString());
                // ActualQty is the quantity already recorded in OverAlllimit for this branch, item
                // and barcode.
                var ActualQty = Convert.ToDouble(_dtb_PM.Rows[0]["ActualQty"].ToString());
                // The remaining overall quantity, floored at zero. An overall limit of 100 with 97
                // already recorded gives 3, and with 105 recorded gives 0, which later forces
                // Ps_Count to 0.
                var _LimitQty = Convert.ToDouble(OverAlllimitQty - ActualQty) < 0 ? 0 : Convert.ToDouble(OverAlllimitQty - ActualQty);
                var VipDiscountFlag = _dtb_PM.Rows[0]["VipDiscountFlag"].ToString();
                // These three ref outputs are filled from the ThresholdQty, ApportionPrice and
                // Integral columns of the selected row, whether or not a member is present.
                VipDayLimitNum = BaseUtil.VarToFloat(_dtb_PM.Rows[0]["ThresholdQty"]);
                VipMonthLimitNum = BaseUtil.VarToFloat(_dtb_PM.Rows[0]["ApportionPrice"]);
                PromotionIntegral = BaseUtil.VarToFloat(_dtb_PM.Rows[0]["Integral"]);
                //会员限购数量
                if (mainVip != null)
                {
                    // PromotionDest is the header's A.PromotionFlag, and only the value "1" can
                    // mark the sale as member-limited.
                    string PromotionDest = _dtb_PM.Rows[0]["PromotionDest"].ToString().Trim();
                    string VipJoinTimesPreDay = _dtb_PM.Rows[0]["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = _dtb_PM.Rows[0]["VipJoinTimesPreMonth"].ToString().Trim();

                    // isLimitPS is true only for a member on a PromotionDest "1" promotion whose
                    // per-day or per-month join count is something other than "0". When both are
                    // "0", or when there is no member, it is false.
                    if (PromotionDest != "1")
                        isLimitPS = false;
                    else if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0")
                        isLimitPS = false;
                    else
                        isLimitPS = true;
                }
                else
                    isLimitPS = false;


                //假设这一次就把促销价算出来
                Ps_Price = Convert.ToDouble(PromotionPrice);
                // Ps_Price starts as the entry's fixed PromotionPrice; when the entry flag is "1"
                // it is replaced by RetailPrice times Discount, e.g. 20 × 0.8 = 16. PromotionPrice
                // is parsed as a number even when this discount path overwrites it.
                if (PromotionFlag == "1")
                {
                    // The rate applies to itemObj.RetailPrice, not to the itemSellPrice argument
                    // used by the member branches below.
                    Ps_Price = (itemObj.RetailPrice) * Convert.ToDouble(Discount);
                }

                // Member pricing stacks on the promotion only when a member is present, the
                // member's balance discount is not disabled and the header has VipDiscountFlag
                // "1". Otherwise Ps_Price keeps the value computed above.
                if (mainVip != null && itemObj != null && mainVip.Balance_Discount_Disabled == false && VipDiscountFlag == "1")
                {
                    //非验收模式
                    if (IsYs == false)
                    {
                        // A member without a class does not take the class preferential types.
                        if (mainVip.VipClsMode != null &&
                            (mainVip.VipClsMode.PreferentialType == "1" ||
                            mainVip.VipClsMode.PreferentialType == "2" ||
                            mainVip.VipClsMode.PreferentialType == "3"))
                        {
                            // Outside IsYs mode, a member whose class PreferentialType is "1", "2"
                            // or "3" gets the multiplier from getNewDiscount applied on top of the
                            // promotion price.
                            double newDiscount = getNewDiscount(mainVip, itemObj);
                            // The class multiplier applies only when the class id is non-empty,
                            // the multiplier is positive, the item has POSDiscountFlag "1" and the
                            // promotion price is still above MinRetailPrice. A price already at or
                            // below that floor is left untouched.
                            if (VipClsId.Length > 0 && newDiscount > 0 && itemObj.POSDiscountFlag == "1" && Ps_Price > itemObj.MinRetailPrice)
                            {
                                //如果计算出的会员折扣的价格 < 最低零售价 那就取最低零售价
                                if (itemObj.MinRetailPrice > Ps_Price * newDiscount && itemObj.MinRetailPrice > 0)
                                {
                                    // When the discounted price would fall below a positive
                                    // MinRetailPrice, the floor is used instead and isVipDiscount
                                    // is not set: 16 × 0.9 = 14.4 with a floor of 15 gives 15.
                                    Ps_Price = itemObj.MinRetailPrice;
                                }
                                else
                                {
                                    // Otherwise the multiplier applies, e.g. 16 × 0.9 = 14.4 with
                                    // a floor of 10. isVipDiscount is only ever set to true in
                                    // this method, so the caller's initial value stands when no
                                    // branch sets it.
                                    Ps_Price = Ps_Price * newDiscount;
                                    isVipDiscount = true;
                                }
                            }
                        }
                        else
                        {
                            // A member without a class, or with another PreferentialType, falls
                            // back to the promotion's own Discount rate. A rate of 0 or less keeps
                            // Ps_Price unchanged.
                            if (Convert.ToDouble(Discount) > 0)
                            {
                                // This discards the promotion price and reprices from
                                // itemSellPrice, so a fixed-price entry with a positive Discount
                                // gives 25 × 0.9 = 22.5 whatever its PromotionPrice was.
                                Ps_Price = (itemSellPrice) * Convert.ToDouble(Discount);
                                isVipDiscount = true;
                            }
                        }
                    }
                    else //验收模式,根据促销方式计算吧
                    {
                        // In IsYs mode the class preferential types are skipped, and only a
                        // positive Discount rate reprices from itemSellPrice.
                        if (Convert.ToDouble(Discount) > 0)
                        {
                            Ps_Price = (itemSellPrice) * Convert.ToDouble(Discount);
                            isVipDiscount = true;
                        }
                    }
                }

                // Ps_Count is the smallest of the line quantity, the per-sale limitQty and the
                // remaining overall quantity, and Math.Abs lets a negative quantity count by its
                // size. For example, ItemQty -3 with limitQty 5 gives 3, and 2 remaining then
                // gives 2.
                Ps_Count = limitQty > Math.Abs(itemObj.ItemQty) ? Math.Abs(itemObj.ItemQty) : limitQty;
                Ps_Count = _LimitQty > Ps_Count ? Ps_Count : _LimitQty;
            }
            return promotionId;
        }

        /// <summary>
        /// 多件特价 PromotionFun = 21
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable multipleSpecial(string BranchId, Vip mainVip, Item itemObj)
        {
            // Returned as a new table with no columns or rows when kind 21 is not configured, so
            // callers test Rows.Count in either case.
            DataTable _dtb_PM = new DataTable();

            //1.首先判断有没有这个促销方案
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "21").ToList().Count() == 0)
                return _dtb_PM;

            //获取当前系统时间
            DateTime _dt = DateTime.Now;
            string VipClsId = string.Empty;//会员的分类ID
            if (mainVip != null && mainVip.VipClsMode != null)
                VipClsId = mainVip.VipClsMode.Id;                       

            // Fetches at most one kind 21 (model 2) promotion row for this item and barcode, most
            // recently approved first, with its ShresholdAmt, PromotionPrice and limitQty. There
            // is no OverAlllimit join, so no remaining overall quantity is reported. The branch,
            // class, date and time filters are the same as in GetItemPS.
            string strSql = string.Format(@"SELECT  A.Id
                                                   ,A.ShresholdAmt
                                                   ,A.PromotionFlag
                                                   ,A.VipJoinTimesPreDay
                                                   ,A.VipJoinTimesPreMonth
                                                   ,B.PromotionPrice
                                                   ,B.limitQty  FROM Promotion A
	                                     LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                             WHERE ( A.PromotionModel='2' AND PromotionFun='21')		
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND B.ItemId=@ItemId and B.Barcode = @Barcode      
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY ApproveDate DESC   LIMIT 1 ", PromotionDayFliter);

            // No @BranchId parameter is added because this query has no OverAlllimit join; only
            // the wrapped @BrandId pattern filters branches.
            List<SQLiteParameter> listPara = new List<SQLiteParameter>();
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
            listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
            // Parameter values are built exactly as in GetItemPS from the single _dt reading, so
            // the date, weekday and time checks all see the same moment.
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@ItemId", itemObj.Id));
            listPara.Add(new SQLiteParameter("@Barcode", itemObj.BarCode));

            // The rows are returned unchanged, and the pricing and quantity rules are left to the
            // caller.
            _dtb_PM = SQLiteHelper.ExecuteDataTable_Base(strSql, listPara.ToArray());
            

            return _dtb_PM;
        }



        /// <summary>
        /// 组合买优惠
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="VipClsId"></param>
        /// <returns></returns>
        public DataTable CombinationFavorable(string BranchId, string VipClsId)
        {
            // Returns an empty table with no columns when kind 8 is not configured.
            DataTable _dtb_PM = new DataTable();
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "8").ToList().Count() == 0)
                return _dtb_PM;

            //获取当前系统时间
            DateTime _dt = DateTime.Now;
            // Returns every effective entry of every matching kind 8 (model 2) promotion with no
            // item filter, so each promotion yields one row per ItemId/Barcode pair, and a null
            // GroupNum is reported as Sequence+1. Rows are ordered by ascending approval date and
            // then by B.GroupNum. The qualified name B.GroupNum refers to the stored column, not
            // the alias, so a null stored value sorts first.
            string strSql = string.Format(@"SELECT  A.Id
                                                       ,A.PromotionAmtFlag
                                                       ,A.PromotionFlag
                                                       ,A.VipJoinTimesPreDay
                                                       ,A.VipJoinTimesPreMonth
                                                        ,B.ItemId
                                                        ,B.Barcode
                                                        ,B.ThresholdQty
                                                        ,B.PromotionPrice
                                                        ,ifnull(B.GroupNum,B.Sequence+1) GroupNum
                                                        FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='2' AND PromotionFun='8'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY A.ApproveDate asc, B.GroupNum ", PromotionDayFliter);

            // The caller supplies the class id directly, and a null id is sent as "". Only
            // promotions whose class pattern accepts an empty id can then match.
            List<SQLiteParameter> listPara = new List<SQLiteParameter>();
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
            listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));

            _dtb_PM = SQLiteHelper.ExecuteDataTable_Base(strSql, listPara.ToArray());

            return _dtb_PM;
        }



        #region 满额优惠-取最大的折扣 FullDiscount
        /// <summary>
        /// 满额优惠-取最大的折扣
        /// </summary>
        /// <returns></returns>
        public DataTable FullDiscount(string BranchId, Vip mainVip, double money, double _money)
        {
            // Returns an empty table with no columns when kind 5 is not configured.
            DataTable _dtb_PM = new DataTable();
            //如果没有这个方案则跳出去
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "5").ToList().Count() == 0)
                return _dtb_PM;

            //获取当前系统时间
            DateTime _dt = DateTime.Now;
            string VipClsId = string.Empty;//会员的分类ID
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                // VipClsMode is read whenever a member with a class is given.
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Returns at most one kind 5 (model 1) whole-order promotion: the one with the highest
            // ShresholdAmt reached by the amount its PromotionAmtFlag selects. Ties go to the
            // latest approval, then to the highest Id. With thresholds of 100 and 200 and an
            // amount of 150, the 100 row is returned.
            string strSql = string.Format(@"SELECT  A.Id
                                                        ,A.FoldedFlag
                                                        ,A.Discount
                                                        ,A.PromotionFlag
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='1' AND PromotionFun='5'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                 AND  ((ShresholdAmt<=@Money AND PromotionAmtFlag='1' ) OR ( ShresholdAmt<=@Money2 AND PromotionAmtFlag='0' ))  
	                                                         ORDER BY   A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC  LIMIT 1  ", PromotionDayFliter);

            List<SQLiteParameter> listPara = new List<SQLiteParameter>();
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
            listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));
            // money pairs with PromotionAmtFlag '1' and _money with '0'; a promotion with any
            // other flag never matches.
            listPara.Add(new SQLiteParameter("@Money", money));
            listPara.Add(new SQLiteParameter("@Money2", _money));

            _dtb_PM = SQLiteHelper.ExecuteDataTable_Base(strSql, listPara.ToArray());
            return _dtb_PM;
        }
        #endregion


        /// <summary>
        /// 品牌满额优惠
        /// </summary>
        /// <returns></returns>
        public DataTable BrandFullDiscount(string BranchId, Vip mainVip)
        {
            // Returns an empty table with no columns when kind 54 is not configured.
            DataTable _dtb_PM = new DataTable();
            //如果没有这个方案则跳出去
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "54").ToList().Count() == 0)
            {
                return _dtb_PM;
            }

            //获取当前系统时间
            DateTime _dt = DateTime.Now;
            // Left empty without a member or class, so only promotions whose class pattern accepts
            // an empty id can match.
            string VipClsId = string.Empty;//会员的分类ID
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Unlike FullDiscount there is no threshold test and no LIMIT. Every matching kind 54
            // promotion comes back with one row per brand entry, ordered by highest ShresholdAmt,
            // then latest approval, then highest Id. The threshold and PromotionAmtFlag checks are
            // left to the caller, and PromotionDayFliter is concatenated into the text here.
            string strSql = @"SELECT A.Id
                                    ,A.Discount
                                    ,A.FoldedFlag
                                    ,A.PromotionAmtFlag
                                    ,A.ShresholdAmt
                                    ,A.PromotionFlag
                                    ,A.VipJoinTimesPreDay
                                    ,A.VipJoinTimesPreMonth
                                    ,B.BrandId
                                FROM Promotion A
                                    LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID AND B.EffectFlag='1'
                                WHERE A.PromotionModel='1' AND PromotionFun='54'	
	                                AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                AND A.BeginDate<= datetime(@BeginDate)
	                                AND A.EndDate>=datetime(@EndDate)
	                                AND " + PromotionDayFliter + @"
	                                AND A.BeginTime<=@BeginTime
	                                AND A.EndTime>=@EndTime    
                                    AND A.EffectFlag=1 AND A.ApproveFlag=1 
	                                ORDER BY A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC ";

            // No money parameter is added because the amount test is not done in SQL.
            List<SQLiteParameter> listPara = new List<SQLiteParameter>();
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
            listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));

            // A promotion with no effective entries still returns one row with a null BrandId,
            // because the entry join is a LEFT JOIN with its EffectFlag test in the ON clause.
            _dtb_PM = SQLiteHelper.ExecuteDataTable_Base(strSql, listPara.ToArray());
            return _dtb_PM;
        }

        /// <summary>
        /// 商品优惠
        /// </summary>
        /// <returns></returns>
        public DataTable CategoryFullDiscount(string BranchId, Vip mainVip)
        {
            // Returns an empty table with no columns when kind 55 is not configured.
            DataTable _dtb_PM = new DataTable();
            //如果没有这个方案则跳出去
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "55").ToList().Count() == 0)
            {
                return _dtb_PM;
            }

            //获取当前系统时间
            DateTime _dt = DateTime.Now;
            string VipClsId = string.Empty;//会员的分类ID
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Mirrors BrandFullDiscount for kind 55, returning one row per item-class entry as
            // B.ItemClsId instead of a brand. It uses the same ordering and also leaves the
            // threshold and PromotionAmtFlag checks to the caller.
            string strSql = @"SELECT A.Id
                                    ,A.Discount
                                    ,A.FoldedFlag
                                    ,A.PromotionAmtFlag
                                    ,A.ShresholdAmt
                                    ,A.PromotionFlag
                                    ,A.VipJoinTimesPreDay
                                    ,A.VipJoinTimesPreMonth
                                    ,B.ItemClsId
                                FROM Promotion A
                                    LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID AND B.EffectFlag='1'
                                WHERE A.PromotionModel='1' AND PromotionFun='55'	
	                                AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                AND A.BeginDate<= datetime(@BeginDate)
	                                AND A.EndDate>=datetime(@EndDate)
	                                AND " + PromotionDayFliter + @"
	                                AND A.BeginTime<=@BeginTime
	                                AND A.EndTime>=@EndTime    
                                    AND A.EffectFlag=1 AND A.ApproveFlag=1 
	                                ORDER BY A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC ";

            List<SQLiteParameter> listPara = new List<SQLiteParameter>();
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            listPara.Add(new SQLiteParameter("@VipClsId", VipClsId ?? ""));
            listPara.Add(new SQLiteParameter("@BeginDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", _dt.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)_dt.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@Day", "%," + _dt.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@BeginTime", _dt.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", _dt.ToString("HHmm")));

            // As in the brand query, a promotion without effective entries yields one row with a
            // null ItemClsId.
            _dtb_PM = SQLiteHelper.ExecuteDataTable_Base(strSql, listPara.ToArray());
            return _dtb_PM;
        }

    }
}

/*
 * Looks up currently active promotion rules in the local SQLite promotion tables, one public
 * method per promotion kind: whole-store discount, item, brand, category, whole-store and
 * piece-count gifts, buy-full/present rules, and the outside gift items tied to rule sheets. Every
 * method first checks the shared promotionWayDt table for its PromotionFun code and returns an
 * empty, column-less DataTable when that code is absent, so no query runs. Otherwise it takes one
 * clock reading and filters Promotion rows by branch list, member class (except
 * GetBuyFullAndPresent), date range, the PromotionDayFliter condition, time-of-day window and the
 * effect/approve flags. Each table goes back to the caller through ExecuteDataTable_Base without
 * further processing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using JalnoVo;
using VelleVel;
using Quanerel.Core;

namespace MiraRen
{
    public partial class PromotionDao : SQLiteHelper
    {
        #region 获取全场满减数据
        /// <summary>
        /// 获取全场满减数据
        /// </summary>
        public DataTable AllCountFavorable(string BranchId, Vip vipMain, double money,double _money)
        {
            // Starts as a DataTable with no columns, so an early return gives callers zero rows
            // and no schema; only a real query result carries the selected columns.
            DataTable promotionTable = new DataTable();

            // Gate: without at least one promotionWayDt row whose PromotionFun is "39", no query
            // runs and the empty table is returned.
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "39").Count() == 0)
            {
                return promotionTable;
            }

            // The time is read once so the date, weekday, day-of-month and HHmm parameters all
            // describe the same instant; separate Now calls made across midnight could mix two
            // days.
            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // A member without a class is treated like no member, as in AllGift.
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }

            
            // Branch filter: a blank A.BranchId matches every branch, otherwise the stored
            // comma-wrapped list must contain ",<BranchId>,". Member filter: PromotionFlag '2'
            // compares A.VipClsId against the bare class id, '1' needs ",<id>," inside a comma
            // list, and any other flag gives the pattern '', which LIKE only matches when
            // A.VipClsId is itself empty. With no member and flag '1' the pattern becomes '%,,%'.
            // The threshold test and ORDER BY ... LIMIT 1 leave at most one rule: the highest
            // reachable ShresholdAmt, ties broken by newest ApproveDate, then highest Id.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='3' AND PromotionFun='39'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                 AND  ((ShresholdAmt<=@Money AND PromotionAmtFlag='1' ) OR ( ShresholdAmt<=@RestMoney AND PromotionAmtFlag='0' ))   
	                                                         ORDER BY  A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC  LIMIT 1 "
);

            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            // Wrapping the id in commas makes it match only a whole list entry: branch 12 gives
            // '%,12,%', which finds ",3,12," but not ",112,".
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // Maps a null class Id to "" so the CASE patterns are built from an empty string, not
            // from NULL.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId??""));
            // A "yyyy-MM-dd" string run through SQLite datetime() becomes midnight of today, so
            // BeginDate must be at or before today 00:00:00 and EndDate at or after it.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            // The "d" format on DayOfWeek yields its numeric value, 0 for Sunday through 6 for
            // Saturday; this and @Day are consumed by the PromotionDayFliter fragment spliced into
            // the SQL.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            // Day of month wrapped in commas, e.g. the 5th becomes '%,5,%', for matching against a
            // comma list of days.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            // Zero-padded 24-hour "HHmm" (09:30 gives "0930") keeps text order equal to clock
            // order, so a window "0900" to "1800" admits it.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));
            // PromotionAmtFlag '1' rules compare their threshold with money and '0' rules with
            // _money. Example: money 250, _money 80, flag '1' thresholds 100, 200, 300 and a flag
            // '0' threshold 50; 100, 200 and 50 pass, and the 200 rule is returned.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Money", money));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@RestMoney", _money));
            
            // The result holds Id, MultiplicateFlag, PromotionAmtFlag, ShresholdAmt and ProfitAmt
            // for the single chosen rule, or no rows when none qualifies.
            promotionTable = ExecuteDataTable_Base(sql,promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 获取全场满减数据

        #region 获取单品满赠

        /// <summary>
        /// 获取单品满赠
        /// </summary>
        public DataTable DestineItemGift(string BranchId,Vip vipMain)
        {
            DataTable promotionTable = new DataTable();
            // Gate on PromotionFun "16", same early exit with an empty, column-less table.
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "16").Count() == 0)
            {
                return promotionTable;
            }

            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // VipClsId stays empty for a missing member or a member without a class, so only rules
            // whose member filter accepts an empty id are found.
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }

            // PromotionEntry rows join only when their EffectFlag is '1', and the WHERE test
            // B.Flag='0' then drops any promotion without such an entry, because a missing join
            // leaves Flag NULL. Each remaining row pairs one promotion with one entry (ItemId,
            // Barcode, ThresholdQty) plus BuyFullFlag and BuyFullNum, so one promotion can span
            // several rows; rows are ordered newest approval first.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.BuyFullFlag
                                                        ,A.BuyFullNum
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                         ,A.PromotionFlag
                                                       ,A.VipJoinTimesPreDay
                                                      ,A.VipJoinTimesPreMonth
                                                        ,B.ItemId
                                                        ,B.Barcode
                                                        ,B.ThresholdQty
                                                       FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='4' AND PromotionFun='16'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                                            AND B.Flag='0'
	                                                         ORDER BY A.ApproveDate DESC  ,A.Id DESC  ");
            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            // Same comma-wrapped branch pattern as in the other lookups.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId ?? ""));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));

            // No threshold or LIMIT applies here; every qualifying promotion-entry pair is
            // returned.
            promotionTable = ExecuteDataTable_Base(sql, promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 获取单品满赠

        #region 品牌赠
        /// <summary>
        /// 品牌赠
        /// </summary>
        public DataTable BrandGift(string BranchId,Vip vipMain)
        {
            DataTable promotionTable = new DataTable();
            // Gate on PromotionFun "14".
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "14").Count() == 0)
            {
                return promotionTable;
            }

            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // Same member class extraction; a member with no class is searched as a non-member.
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }

            // One row per brand promotion with no entry join and no amount threshold;
            // PromotionWayStr, MultiplicateFlag and the per-day and per-month join limits are
            // returned for the caller to evaluate. Ordered by newest ApproveDate, then Id.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,A.PromotionAmtFlag
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionWayStr
                                                        ,A.PromotionFlag
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='4' AND PromotionFun='14'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ApproveDate DESC ,A.Id DESC   "
);

            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // The class id goes in as a parameter and is wrapped by the SQL CASE itself, not here.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId ?? ""));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));

            // Every matching rule comes back, possibly several.
            promotionTable = ExecuteDataTable_Base(sql, promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 品牌赠

        #region 商品类型赠
        /// <summary>
        /// 商品类型赠
        /// </summary>
        public DataTable CategoryGift(string BranchId,Vip vipMain)
        {
            DataTable promotionTable = new DataTable();
            // Gate on PromotionFun "15".
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "15").Count() == 0)
            {
                return promotionTable;
            }

            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // Empty VipClsId if there is no member or no class.
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }

            // Same shape as BrandGift but PromotionFun '15' and no PromotionAmtFlag column; every
            // active category rule for this branch, member class, day and time is returned, newest
            // approval first.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionWayStr
                                                      ,A.PromotionFlag
                                                    ,A.VipJoinTimesPreDay
                                                   ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='4' AND PromotionFun='15'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                           AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ApproveDate DESC  ,A.Id DESC  ");

            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // Null-safe class parameter, as in the other queries.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId ?? ""));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));

            // No row limit; the caller gets all qualifying category rules.
            promotionTable = ExecuteDataTable_Base(sql, promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 商品类型赠

        #region 获取全场满赠

        /// <summary>
        /// 获取全场满赠
        /// </summary>
        /// <param name="money">满多少钱</param>
        /// <param name="_money">剩余多少钱</param>
        public DataTable AllGift(string BranchId,Vip vipMain,double money,double _money)
        {
            DataTable promotionTable = new DataTable();
            // Gate on PromotionFun "13".
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "13").Count() == 0)
            {
                return promotionTable;
            }

            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // Nested form of the same member class check used by the other methods.
            if (vipMain != null)
            {
                if (vipMain.VipClsMode != null)
                {
                    VipClsId = vipMain.VipClsMode.Id;
                }
            }

            // Same threshold rule as AllCountFavorable (flag '1' against money, flag '0' against
            // _money) but PromotionModel '4' and no LIMIT, so every reachable rule returns,
            // highest ShresholdAmt first. Example: thresholds 100 and 200 with money 250 under
            // flag '1' give two rows, 200 first.
            string sql = string.Format(@"SELECT  A.Id
                                                   ,A.ShresholdAmt
                                                   ,A.MultiplicateFlag
                                                   ,A.PromotionAmtFlag
                                                   ,A.PromotionFlag
                                                   ,A.VipJoinTimesPreDay
                                                   ,A.VipJoinTimesPreMonth
                                              FROM Promotion A
                                             WHERE A.PromotionModel='4' AND PromotionFun='13'	
	                                               AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                               AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                               AND A.BeginDate<= datetime(@BeginDate)
	                                               AND A.EndDate>=datetime(@EndDate)
	                                               AND " + PromotionDayFliter + @"
	                                               AND A.BeginTime<=@BeginTime
	                                               AND A.EndTime>=@EndTime    
                                                   AND A.EffectFlag=1 
                                                   AND A.ApproveFlag=1
                                 AND ( (ShresholdAmt<=@Money AND PromotionAmtFlag='1' ) OR ( ShresholdAmt<=@RestMoney AND PromotionAmtFlag='0' )  ) 
	                                                         ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC   ");

            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // Empty string when no member class is known.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId ?? ""));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));
            // money and _money are bound as doubles, so the comparison with ShresholdAmt is
            // numeric and not text-wise.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Money", money));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@RestMoney", _money));

            // Rows carry Id, ShresholdAmt, MultiplicateFlag, PromotionAmtFlag, PromotionFlag and
            // the join limits for each qualifying rule.
            promotionTable = ExecuteDataTable_Base(sql, promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 获取全场满赠

        #region 满N件赠
        /// <summary>
        /// 满N件赠
        /// </summary>
        public DataTable ClsFullGift(string BranchId,Vip vipMain)
        {
            DataTable promotionTable = new DataTable();
            // Gate on PromotionFun "28".
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "28").Count() == 0)
            {
                return promotionTable;
            }

            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // VipClsId stays "" unless both the member and its class are present.
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }

            
            // No amount test is applied even though ShresholdAmt is selected and used for
            // ordering; rows come highest ShresholdAmt first, then newest approval, then Id,
            // leaving threshold checks to the caller.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.PromotionWayStr
                                                      ,A.PromotionFlag
                                                      ,A.VipJoinTimesPreDay
                                                      ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='4' AND PromotionFun='28'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)     
                                                          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
                                                            AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                           AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC  ");

            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // Class parameter, empty when the member has no class.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId ?? ""));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));

            // All active piece-count rules for this branch and member class are returned.
            promotionTable = ExecuteDataTable_Base(sql, promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 满N件赠

        #region 满赠 买赠

        /// <summary>
        /// 满赠 买赠
        /// </summary>
        public DataTable GetBuyFullAndPresent(string BranchId)
        {
            DataTable dt = new DataTable();
            // Passes the gate if any promotionWayDt row has one of the four codes 57, 58, 59 or
            // 60, read through BaseUtil.VarToStr.
            if (promotionWayDt.AsEnumerable().Where(a => new string[] { "57", "58", "59", "60" }.Contains(BaseUtil.VarToStr(a["PromotionFun"]))).Count() == 0)
            {
                return dt;
            }
            // One clock reading shared by all date and time parameters.
            DateTime dNow = System.DateTime.Now;
            // No member class filter and no B.Flag condition here: VipClsId and PromotionFlag are
            // returned for the caller, and the left join keeps promotions without an effective
            // entry, with NULL ItemId, Barcode, ItemClsId and BrandId. Promotions with several
            // entries give several rows. There is no ORDER BY, so row order is whatever SQLite
            // returns.
            string strSql = string.Format(@"
            SELECT  A.Id
                ,A.PromotionModel
                ,A.PromotionFun
                ,A.PromotionAmtFlag
                ,A.MultiplicateFlag
                ,A.VipClsId
                ,A.PromotionFlag
                ,A.BuyFullNum
                ,A.PresentChooseNum
                ,A.BeginDate
                ,A.EndDate
                ,A.BeginTime
                ,A.EndTime
                ,A.ApproveDate
                ,B.ItemId
                ,B.Barcode
                ,B.ItemClsId
                ,B.BrandId
            FROM Promotion A
                LEFT JOIN PromotionEntry B ON A.Id=B.SheetId AND B.EffectFlag='1'
            WHERE A.PromotionModel='4' AND A.PromotionFun in ('57','58','59','60')
                AND (A.BranchId ='' OR A.BranchId LIKE @BranchId)
	            AND A.BeginDate<=datetime(@BeginDate)
                AND A.EndDate>=datetime(@EndDate)
	            AND " + PromotionDayFliter + @"
	            AND A.BeginTime<=@BeginTime
                AND A.EndTime>=@EndTime
                AND A.EffectFlag='1' AND A.ApproveFlag='1'
	        ");
            List<System.Data.SQLite.SQLiteParameter> lstParameter = new List<System.Data.SQLite.SQLiteParameter>();
            // The parameter is named @BranchId here, matching this query's text.
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@BranchId", "%," + BranchId + ",%"));
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", dNow.ToString("yyyy-MM-dd")));
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", dNow.ToString("yyyy-MM-dd")));
            // Weekday and day-of-month parameters are supplied for the PromotionDayFliter fragment
            // even though the rest of this query does not reference them.
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", dNow.DayOfWeek.ToString("d")));
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + dNow.Day.ToString() + ",%"));
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", dNow.ToString("HHmm")));
            lstParameter.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", dNow.ToString("HHmm")));

            // Returns promotion columns and entry columns side by side, one row per
            // promotion-entry pair.
            dt = ExecuteDataTable_Base(strSql, lstParameter.ToArray());
            return dt;
        }
        #endregion 满赠 买赠

        #region 获取赠送货品列表

        /// <summary>
        /// 根据单据获取货品列表
        /// </summary>
        /// <param name="sheetIds">单据id</param>
        public DataTable GetOutsideItemList(string sheetIds)
        {
            DataTable dt = new DataTable();
            // When BaseUtil.IsEmpty reports sheetIds empty, an empty, column-less table is
            // returned and no query runs.
            if (BaseUtil.IsEmpty(sheetIds))
            {
                return dt;
            }
            // sheetIds is a comma-separated list; each piece becomes its own bound parameter, so
            // quoted and bare forms both work.
            string[] sheetIdList = sheetIds.Split(',');
            List<string> parameterNames = new List<string>();
            List<System.Data.SQLite.SQLiteParameter> lstParameter = new List<System.Data.SQLite.SQLiteParameter>();
            for (int i = 0; i < sheetIdList.Length; i++)
            {
                // Parameter names are numbered by position (@SheetId0, @SheetId1, ...) and joined
                // into the IN list, so the SQL grows with the number of ids.
                string parameterName = "@SheetId" + i.ToString();
                parameterNames.Add(parameterName);
                // Each piece is cleaned by UnquoteSheetId: "'A1', 'O''B'" yields the values A1 and
                // O'B.
                lstParameter.Add(new System.Data.SQLite.SQLiteParameter(parameterName, UnquoteSheetId(sheetIdList[i])));
            }
            // Only the returned SheetId column is trimmed; the IN comparison uses the stored
            // SheetId as is. Rows carry SheetId, ItemId and Barcode for the outside gift items.
            dt = ExecuteDataTable_Base(
                string.Format("select trim(SheetId) SheetId, ItemId, Barcode from PromotionOutsideItem where SheetId in ({0})", string.Join(",", parameterNames.ToArray()))
                , lstParameter.ToArray());

            return dt;
        }

        /// <summary>
        /// Trims whitespace, then removes one pair of surrounding single quotes and turns doubled
        /// quotes back into single ones; text that is not wrapped in quotes comes back only
        /// trimmed.
        /// </summary>
        private static string UnquoteSheetId(string value)
        {
            string text = value.Trim();
            // The length check keeps a lone "'" (which both starts and ends with a quote) from
            // reaching Substring with a length of -1, which would throw.
            if (text.Length >= 2 && text.StartsWith("'") && text.EndsWith("'"))
            {
                // Example: "'O''B'" has length 6; Substring(1, 4) gives "O''B", and the Replace
                // gives "O'B".
                text = text.Substring(1, text.Length - 2).Replace("''", "'");
            }
            return text;
        }
        #endregion 获取赠送货品列表

        #region 单品赠
        /// <summary>
        /// 单品赠
        /// </summary>
        public DataTable ItemGift(string BranchId, Vip vipMain)
        {
            DataTable promotionTable = new DataTable();
            // Gate on PromotionFun "56".
            if (promotionWayDt.AsEnumerable().ToList().Where(a => a["PromotionFun"].ToString() == "56").Count() == 0)
            {
                return promotionTable;
            }

            DateTime datetNow = System.DateTime.Now;

            string VipClsId = string.Empty;
            // No member or no class means an empty class id.
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }

            // Same join and B.Flag='0' filter as DestineItemGift, but without BuyFullFlag and
            // BuyFullNum; one row per promotion and effective entry, carrying ItemId, Barcode and
            // ThresholdQty, newest approval first.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                         ,A.PromotionFlag
                                                       ,A.VipJoinTimesPreDay
                                                      ,A.VipJoinTimesPreMonth
                                                        ,B.ItemId
                                                        ,B.Barcode
                                                        ,B.ThresholdQty
                                                       FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='4' AND PromotionFun='56'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                                            AND B.Flag='0'
	                                                         ORDER BY A.ApproveDate DESC  ,A.Id DESC  ");
            List<System.Data.SQLite.SQLiteParameter> promotionParameters = new List<System.Data.SQLite.SQLiteParameter>();
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // Empty class id when the member or its class is missing.
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", VipClsId ?? ""));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", datetNow.ToString("yyyy-MM-dd")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekDay", datetNow.DayOfWeek.ToString("d")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@Day", "%," + datetNow.Day.ToString() + ",%"));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", datetNow.ToString("HHmm")));
            promotionParameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", datetNow.ToString("HHmm")));

            // Every qualifying promotion-entry pair is returned, with no threshold test or row
            // limit.
            promotionTable = ExecuteDataTable_Base(sql, promotionParameters.ToArray());
            return promotionTable;
        }
        #endregion 单品赠
    }
}

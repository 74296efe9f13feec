/*
 * Looks up the promotions that apply right now for one store and, where given, one member, by
 * querying the local SQLite Promotion table and, for some kinds, its PromotionEntry rows. Most
 * methods first check the class-wide promotionWayDt for a row carrying their PromotionFun code. If
 * none is found they skip the database and return an empty table. Otherwise they read the clock
 * once, build parameters from the date, weekday, day of month and HHmm time, splice a shared
 * filter fragment (PromotionDayFliter or PublicFliter) into the SQL, and run it through
 * SQLiteHelper.ExecuteDataTable_Base. GetItemPS and IsExistItemPSDate skip that check and reduce
 * the first row to a price or a yes/no answer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using VelleVel;
using JalnoVo;

namespace MiraRen
{
    public partial class PromotionDao:SQLiteHelper
    {
        #region 取得促销活动

        /// <summary>
        /// 取得单品促销活动
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <returns>促销活动信息</returns>
        public DataTable DestineItemtrade(string BranchId, Vip vipMain)
        {
            // An empty table with no columns is the result when the gate below finds nothing, so
            // callers see zero rows rather than null.
            DataTable _dt = new DataTable();
            // This is a gate on the shared promotionWayDt: the query runs only when at least one
            // row there has PromotionFun "20". The comparison goes through ToString, so a numeric
            // 20 stored in that column also matches. Only the count of the array is used.
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "20").ToList().ToArray();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            // The clock is read once so that the date, weekday, day-of-month and time parameters
            // all describe the same instant. Separate reads near midnight could mix two different
            // days.
            DateTime nowDate = DateTime.Now;

            // This stays empty when there is no member or the member has no class. With an empty
            // @VipClsId, rows with PromotionFlag '2' match only an empty VipClsId, and rows with
            // flag '1' need ",," somewhere in the column.
            string vipClsId = string.Empty;

            if (vipMain != null && vipMain.VipClsMode != null)
            {
                vipClsId = vipMain.VipClsMode.Id;
            }

            // PromotionDayFliter is concatenated as raw SQL text, not bound. B.Flag='0' sits in
            // WHERE rather than in the join, so promotions without a matching effective entry drop
            // out. Each result row is one promotion paired with one entry, so three entries give
            // three rows. The most recently approved promotion comes first, with ties broken by
            // the highest Id.
            string sql = string.Format(
                                                    @"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        ,B.ItemId
                                                        ,B.Barcode
                                                        ,B.ThresholdQty
                                                       FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='5' AND PromotionFun='20'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                                            AND B.Flag='0'
	                                                         ORDER BY A.ApproveDate DESC  ,A.Id DESC  "
                                                             );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            // The branch id is wrapped in commas, so "B01" becomes "%,B01,%". It matches only when
            // A.BranchId lists the id between commas, as in ",A02,B01,". It will not match
            // ",B011,". An empty A.BranchId matches every store through the OR.
            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // vipClsId is never null at this point, because it starts empty and is only replaced
            // by VipClsMode.Id. The ?? guards against that Id itself being null.
            inputParam.Add(new SQLiteParameter("@VipClsId", vipClsId ?? ""));
            // Both date bounds use today's date only. SQLite's datetime() turns "yyyy-MM-dd" into
            // midnight of that day. As a result, EndDate values that compare at or after today's
            // midnight, including ones later today, still pass.
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            // The "d" format on DayOfWeek gives the enum's number as text, from "0" for Sunday to
            // "6" for Saturday. The literal SQL here never names @WeekDay or @Day, so any use of
            // them comes from the spliced fragment.
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            // HHmm is a zero-padded 24-hour time, for example 14:05 gives "1405" and 09:30 gives
            // "0930". Comparing it as text against A.BeginTime and A.EndTime follows clock order
            // when those columns hold the same four-digit form.
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));

            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }

        /// <summary>
        /// 取得品牌促销活动
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <returns>促销活动信息</returns>
        public DataTable Brandtrade(string BranchId, Vip vipMain)
        {
            DataTable _dt = new DataTable();
            // The same gate as the single-item lookup, but for PromotionFun "18".
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "18").ToList().ToArray();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            DateTime nowDate = DateTime.Now;

            string vipClsId = string.Empty;

            if (vipMain != null && vipMain.VipClsMode != null)
            {
                vipClsId = vipMain.VipClsMode.Id;
            }

            // There is no PromotionEntry join here, so each row is one promotion. PromotionWayStr
            // is returned unparsed for the caller to interpret. The remaining conditions and the
            // ordering match DestineItemtrade.
            string sql = string.Format(
                                                    @"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionWayStr
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='5' AND PromotionFun='18'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ApproveDate DESC  ,A.Id DESC  "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            // The parameter set is identical to DestineItemtrade, so the same comma-wrapping and
            // HHmm rules apply.
            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            inputParam.Add(new SQLiteParameter("@VipClsId", vipClsId ?? ""));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));

            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }

        /// <summary>
        /// 取得类别促销活动
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <returns>促销活动信息</returns>
        public DataTable Categorytrade(string BranchId, Vip vipMain)
        {
            DataTable _dt = new DataTable();
            // The gate is on PromotionFun "19". Apart from that code, this method and its query
            // are the same as Brandtrade.
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "19").ToList().ToArray();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            DateTime nowDate = DateTime.Now;

            string vipClsId = string.Empty;

            if (vipMain != null && vipMain.VipClsMode != null)
            {
                vipClsId = vipMain.VipClsMode.Id;
            }

            // Only the PromotionFun literal differs from the Brandtrade query. A change to one of
            // these filters usually has to be repeated in each of the sibling methods.
            string sql = string.Format(
                                                    @"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionWayStr
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='5' AND PromotionFun='19'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ApproveDate DESC  ,A.Id DESC  "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            inputParam.Add(new SQLiteParameter("@VipClsId", vipClsId ?? ""));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));

            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }

        /// <summary>
        /// 取得全场促销活动
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <param name="money">消费金额</param>
        /// <param name="_money">消费金额</param>
        /// <returns>促销活动信息</returns>
        public DataTable Alltrade(string BranchId, Vip vipMain, double money, double _money)
        {
            // The gate runs before the result table is created; the order makes no difference
            // because both exits return a fresh empty table.
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "17").ToList().ToArray();

            DataTable _dt = new DataTable();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            DateTime nowDate = DateTime.Now;

            string vipClsId = string.Empty;

            if (vipMain != null && vipMain.VipClsMode != null)
            {
                vipClsId = vipMain.VipClsMode.Id;
            }

            // Unlike the other lookups, the spending threshold is filtered in SQL. Rows with
            // PromotionAmtFlag '1' compare ShresholdAmt with @Money, and rows with flag '0'
            // compare it with @_Money. Results are ordered by highest threshold first. For
            // example, with money = 150 and flag-'1' promotions at thresholds 100 and 200, only
            // the 100 row comes back. If a 120 row were added, it would be listed ahead of the 100
            // row.
            string sql = string.Format(@"SELECT  A.Id
                                                    ,A.ShresholdAmt
                                                    ,A.MultiplicateFlag
                                                   ,A.PromotionAmtFlag
                                                  FROM Promotion A
                                                 WHERE A.PromotionModel='5' AND 
                                                       PromotionFun='17' AND 
                                                       (A.BranchId ='' OR A.BranchId LIKE @BrandId ) AND
                                                       A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId 
                                                                            WHEN A.PromotionFlag = '1' THEN '%,'|| @VipClsId || ',%' ELSE '' 
                                                                       END) AND 
                                                       A.BeginDate<= datetime(@BeginDate) AND 
                                                       A.EndDate>=datetime(@EndDate) AND 
                                                       " + PromotionDayFliter + @" AND
                                                       A.BeginTime<=@BeginTime AND 
                                                       A.EndTime>=@EndTime AND 
                                                       A.EffectFlag=1 AND 
                                                       A.ApproveFlag=1 AND  
                                                       ((ShresholdAmt<=@Money AND 
                                                         PromotionAmtFlag='1' ) OR 
                                                        (ShresholdAmt<=@_Money AND 
                                                         PromotionAmtFlag='0' ) )  
	                                          ORDER BY A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC   "
                                                         );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            inputParam.Add(new SQLiteParameter("@VipClsId", vipClsId ?? ""));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));
            // Both amounts are bound as doubles. Which one a row is tested against depends only on
            // that row's PromotionAmtFlag. Rows with any other flag value never match.
            inputParam.Add(new SQLiteParameter("@Money", money));
            inputParam.Add(new SQLiteParameter("@_Money", _money));

            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }

        /// <summary>
        /// 取得类别满促销活动
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <returns>促销活动信息</returns>
        public DataTable ClsFulltrade(string BranchId, Vip vipMain)
        {
            DataTable _dt = new DataTable();
            // The gate is on PromotionFun "29".
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "29").ToList().ToArray();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            DateTime nowDate = DateTime.Now;

            string vipClsId = string.Empty;

            if (vipMain != null && vipMain.VipClsMode != null)
            {
                vipClsId = vipMain.VipClsMode.Id;
            }

            // All qualifying promotions are returned regardless of the amount spent, because the
            // threshold is not filtered in SQL here, unlike Alltrade. Sorting by ShresholdAmt
            // descending puts the highest threshold first, so a caller comparing against the spend
            // should stop at the first row it reaches.
            string sql = string.Format(
                                                    @"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.PromotionWayStr
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='5' AND PromotionFun='29'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)        
                                                             
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
                                                            AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC  "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            inputParam.Add(new SQLiteParameter("@VipClsId", vipClsId ?? ""));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));

            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }
        /// <summary>
        /// 取得单品特价(营销)
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="itemID">商品</param>
        /// <param name="itemPrice">商品价格</param>
        /// <returns>促销特价</returns>
        public double GetItemPS(string BranchId, string itemID, double itemPrice)
        {
            // If no promotion matches, the result stays 0. Callers cannot tell a zero promotion
            // price apart from no promotion at all.
            double PSprice = 0;
            DateTime nowDate = DateTime.Now;

            // This query has no promotionWayDt gate, no PromotionModel condition and no
            // member-class condition. It only accepts PromotionFlag '0' or '2' (SQLite treats ==
            // as =). B.ItemId=@itemId in WHERE keeps only promotions that have an effective entry
            // for this item. LIMIT 1 with ApproveDate DESC picks the most recently approved one.
            string sql = string.Format(@"SELECT  A.Id
                                                   ,B.PromotionPrice
                                                  FROM Promotion A
	                                         LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                 WHERE PromotionFun='6'  AND 
                                                      (A.BranchId ='' OR A.BranchId LIKE @BrandId )	AND 
                                                      A.BeginDate<= datetime(@BeginDate) AND 
                                                      A.EndDate>=datetime(@EndDate) AND
                                                      (A.PromotionFlag=='0' OR A.PromotionFlag=='2' ) AND 
                                                      " + PromotionDayFliter + @" AND 
                                                      A.BeginTime<=@BeginTime  AND
                                                      A.EndTime>=@EndTime AND 
                                                      B.ItemId=@itemId AND 
                                                      A.EffectFlag=1 AND A.ApproveFlag=1
	                                          ORDER BY ApproveDate DESC   LIMIT 1   "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            // This @Day is wrapped in commas like the other methods, so PromotionDayFliter
            // matches it against the same comma-list pattern.
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));
            // The item id is compared for equality, so it must match the stored B.ItemId exactly.
            // The itemPrice argument is not used in the lookup.
            inputParam.Add(new SQLiteParameter("@itemId", itemID));

            // Only the first row matters, because the query already limits itself to the most
            // recently approved match.
            DataTable _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            if (_dt != null && _dt.Rows.Count > 0)
            {
                PSprice = Convert.ToDouble(_dt.Rows[0]["PromotionPrice"].ToString());
            }

            return PSprice;
        }


        /// <summary>
        /// 取得单品销售促销的节日促销
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="itemID">商品</param>
        /// <returns>是否存在促销</returns>
        public bool IsExistItemPSDate(string BranchId, string itemID)
        {
            // The result stays false unless the query returns at least one row.
            bool flag = false;
            DateTime nowDate = DateTime.Now;

            // This has the same shape as GetItemPS, but with PromotionFun '24' and a second time
            // window per entry. The colons are removed, so "09:30" becomes "0930" before it is
            // compared with the HHmm parameters. The current time must fall inside both the
            // promotion's window and the entry's window.
            string sql = string.Format(@"SELECT  A.Id
                                                   ,B.PromotionPrice
                                                  FROM Promotion A
	                                         LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                 WHERE PromotionFun='24'  AND 
                                                      (A.BranchId ='' OR A.BranchId LIKE @BrandId )	AND 
                                                      A.BeginDate<= datetime(@BeginDate) AND 
                                                      A.EndDate>=datetime(@EndDate) AND
                                                      (A.PromotionFlag=='0' OR A.PromotionFlag=='2' ) AND 
                                                      " + PromotionDayFliter + @" AND 
                                                      A.BeginTime<=@BeginTime  AND
                                                      A.EndTime>=@EndTime AND 
                                                      replace(B.StartTime,':','')<=@BeginTime AND
	                                                  replace(B.EndTime,':','')>=@EndTime AND
                                                      B.ItemId=@itemId AND 
                                                      A.EffectFlag=1 AND A.ApproveFlag=1
	                                          ORDER BY ApproveDate DESC   LIMIT 1   "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            // @BeginTime and @EndTime carry the same value and serve both the promotion-level and
            // the entry-level window checks.
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@itemId", itemID));

            DataTable _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            // Only the existence of a row decides the answer; the selected PromotionPrice does not
            // affect the returned flag.
            if (_dt != null && _dt.Rows.Count > 0)
            {
                _dt.Rows[0]["PromotionPrice"].ToString();
                flag = true;
            }

            return flag;
        }
        /// <summary>
        /// 件数优惠(针对单品)
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <returns>促销活动信息</returns>
        public DataTable CountItemCertificate(string BranchId, Vip vipMain)
        {
            DataTable _dt = new DataTable();
            // The gate is on PromotionFun "46".
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "46").ToList().ToArray();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            DateTime nowDate = DateTime.Now;

            string vipClsId = string.Empty;
            string birthday = string.Empty;
            string birthdayM = string.Empty;
            // vipId stays empty for non-members, and it is bound as @VipId below.
            string vipId = "";
            if (vipMain != null)
            {

                vipId = vipMain.Id;
                // Unlike the earlier lookups, a member with no class still sets vipId and the
                // birthday values. The null-conditional operator leaves vipClsId empty in that
                // case.
                vipClsId = vipMain.VipClsMode?.Id ?? string.Empty;

                // Two sentinel birthdays are skipped: DateTime.MinValue and 1900-01-01 both count
                // as unknown. A Birthday string that cannot be parsed throws here, before any
                // query runs.
                if (!string.IsNullOrEmpty(vipMain.Birthday)
                    && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("0001-1-1 0:00:00")) != 0
                    && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("1900-01-01 00:00:00")) != 0)
                {
                    // The birthday is reduced to month and day so that it can be compared
                    // regardless of year. For example, March 7th gives "03-07" and "03".
                    birthday = Convert.ToDateTime(vipMain.Birthday).ToString("MM-dd");
                    birthdayM = Convert.ToDateTime(vipMain.Birthday).ToString("MM");
                }

            }

            // The query uses PromotionModel '6' where the other lookups use '5'. All of the
            // branch, member, date, weekday and time conditions that the older methods write
            // inline come from PublicFliter(vipClsId) instead. Rows pair each promotion with its
            // effective entries and are ordered with the highest ShresholdAmt first.
            string sql = string.Format(
                                                    @"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        ,B.ItemId
                                                        ,B.Barcode
                                                        ,B.ThresholdQty
                                                       FROM Promotion A
                                                           LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                           WHERE A.PromotionModel='6' AND PromotionFun='46'	
	                                                        AND " + PublicFliter(vipClsId) + @"
	                                                         ORDER BY A.ShresholdAmt DESC,A.ApproveDate DESC  ,A.Id DESC  "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // Here the member class is wrapped in commas in C#, whereas the earlier methods add
            // them in the SQL CASE. An empty class gives "%,,%".
            inputParam.Add(new SQLiteParameter("@VipClsId", "%," + vipClsId + ",%"));
            // @VipId and the two birthday parameters are bound only by these count-based lookups.
            // The literal SQL does not name them, so only the PublicFliter text can reference
            // them.
            inputParam.Add(new SQLiteParameter("@VipId", vipId));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            // Both birthday parameters are empty strings when there is no member or no usable
            // birthday.
            inputParam.Add(new SQLiteParameter("@Birthday_Day", birthday));
            inputParam.Add(new SQLiteParameter("@Birthday_Month", birthdayM));

            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }

        /// <summary>
        /// 件数优惠(针对品牌下所有商品)
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="vipMain">会员等级</param>
        /// <returns>促销活动信息</returns>
        public DataTable CountBrandCertificate(string BranchId, Vip vipMain)
        {
            DataTable _dt = new DataTable();
            // The gate is on PromotionFun "44". The member and birthday preparation below repeats
            // CountItemCertificate step for step.
            DataRow[] _rows = promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "44").ToList().ToArray();

            if (_rows.Count() == 0)
            {
                return _dt;
            }

            DateTime nowDate = DateTime.Now;

            string vipClsId = string.Empty;
            string birthday = string.Empty;
            string birthdayM = string.Empty;
            string vipId = "";
            if (vipMain != null)
            {
                vipId = vipMain.Id;
                vipClsId = vipMain.VipClsMode?.Id ?? string.Empty;
                if (!string.IsNullOrEmpty(vipMain.Birthday)
                   && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("0001-1-1 0:00:00")) != 0
                   && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("1900-01-01 00:00:00")) != 0)
                {
                    birthday = Convert.ToDateTime(vipMain.Birthday).ToString("MM-dd");
                    birthdayM = Convert.ToDateTime(vipMain.Birthday).ToString("MM");
                }

            }

            // There is no PromotionEntry join, so each row is one promotion together with its
            // threshold, profit amount and unparsed PromotionWayStr. Filtering and ordering
            // otherwise follow CountItemCertificate.
            string sql = string.Format(
                                                    @"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        ,A.PromotionWayStr
                                                        FROM Promotion A
                                                            WHERE A.PromotionModel='6' AND PromotionFun='44'	
	                                                        AND " + PublicFliter(vipClsId) + @"
	                                                         ORDER BY A.ShresholdAmt DESC,A.ApproveDate DESC  ,A.Id DESC  "
                                                 );

            List<SQLiteParameter> inputParam = new List<SQLiteParameter>();

            inputParam.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // As in CountItemCertificate, the commas are added in C# here rather than in the SQL.
            inputParam.Add(new SQLiteParameter("@VipClsId", "%," + vipClsId + ",%"));
            inputParam.Add(new SQLiteParameter("@VipId", vipId));
            inputParam.Add(new SQLiteParameter("@BeginDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@EndDate", nowDate.ToString("yyyy-MM-dd")));
            inputParam.Add(new SQLiteParameter("@WeekDay", nowDate.DayOfWeek.ToString("d")));
            inputParam.Add(new SQLiteParameter("@BeginTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@EndTime", nowDate.ToString("HHmm")));
            inputParam.Add(new SQLiteParameter("@Day", "%," + nowDate.Day.ToString() + ",%"));
            inputParam.Add(new SQLiteParameter("@Birthday_Day", birthday));
            inputParam.Add(new SQLiteParameter("@Birthday_Month", birthdayM));

            // Parameters the spliced fragment does not reference are still bound, so the list can
            // stay identical across the count-based lookups.
            _dt = SQLiteHelper.ExecuteDataTable_Base(sql, inputParam.ToArray());

            return _dt;
        }

        #endregion
    }
}

using JalnoVo;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System;

namespace MiraRen
{
    public partial class PromotionDao : SQLiteHelper
    {
        /// <summary>
        /// 取减满足的最高优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable ClsFullCounDiscount(string BranchId, JalnoVo.Vip mainVip)
        {
            DataTable dt = null;
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "23").ToList().Count == 0) return dt;

            // Read the clock once so that the date, weekday, day of month and time parameters all
            // describe the same instant, even if the query is built across a minute or midnight
            // boundary.
            DateTime currentDateTime = DateTime.Now;
            //会员卡类别
            string VipClsId = string.Empty;
            // With no member, or a member without a card class, VipClsId stays empty. Only
            // promotions whose class condition accepts an empty class can then match.
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Rows come out with the highest threshold first, then the most recently approved,
            // then the highest Id, so the first row is the preferred promotion. The LEFT JOIN
            // keeps a promotion that has no effective entries as one row with a null ItemClsId. A
            // promotion with several entries appears once per entry.
            string sql = string.Format(@"SELECT a.Id,
                                                   a.ShresholdAmt,
                                                   a.Discount,
                                                   a.PromotionAmtFlag,
                                                   a.FoldedFlag,
                                                   b.ItemClsId,
                                                   A.VipDiscountFlag
                                                   ,A.PromotionFlag
                                                   ,A.VipJoinTimesPreDay
                                                   ,A.VipJoinTimesPreMonth
                                              FROM Promotion A
	                                     LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
	                                         WHERE A.PromotionModel='1' AND PromotionFun='23'	
                                                   AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
                                                   AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)           
                                                   AND A.BeginDate<=datetime(@BeginDate)
                                                   AND A.EndDate>=datetime(@EndDate)
                                                   AND {0}
                                                   AND A.BeginTime<=@BeginTime
                                                   AND A.EndTime>=@EndTime
                                                   AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                      ORDER BY A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC ",PromotionDayFliter);

            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            // Branch lists are stored wrapped in commas. For branch "B01" the pattern is
            // "%,B01,%", which matches ",B01,B02," but not ",B010,". A promotion with an empty
            // BranchId applies to every branch.
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            // In the SQL, PromotionFlag '2' compares the class exactly, and PromotionFlag '1'
            // looks for ",class," inside a comma-wrapped list. Any other flag matches only
            // promotions whose VipClsId is empty. An empty class under flag '1' gives the pattern
            // "%,,%".
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            // SQLite's datetime() turns "yyyy-MM-dd" into "yyyy-MM-dd 00:00:00". BeginDate and
            // EndDate are compared with that as text, so their stored format decides which
            // boundary days match.
            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so this is a single digit "0" to
            // "6". Neither @WeekDay nor @Day appears in the fixed SQL text. They only take effect
            // through the filter fragment placed at {0}.
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            // Commas on both sides keep day 5 from matching day 15 or 25 in a list such as
            // ",1,15,25,".
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            // The time is 24-hour and zero-padded, so 9:05 becomes "0905" and text comparison
            // orders correctly. BeginTime and EndTime must be stored in the same four-digit form.
            // A window that crosses midnight, such as 2200 to 0200, can never match.
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());

            return dt;
        }
        /// <summary>
        /// Lists the items excluded from one promotion, matched by its sheet Id. Unlike the lookups
        /// above, this applies no date, time, branch or approval filter.
        /// </summary>
        public DataTable OutSideItems(string PromotionId)
        {
            DataTable Dt = new DataTable();
            string sql = string.Format(@" SELECT ItemId,Barcode,SheetId FROM PromotionOutsideItem where SheetId = @Id");
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@Id", PromotionId));
            return ExecuteDataTable_Base(sql, parameterList.ToArray());
        }
  
        /// <summary>
        /// 取优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="mainVip">会员实体</param>
        /// <returns></returns>
        public DataTable DestineItemFavorable(string BranchId, JalnoVo.Vip mainVip)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "12").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类别
            string VipClsId = string.Empty;
            // A member without a VipClsMode is treated like no member.
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // There is one row per effective entry, giving ItemId and Barcode, and the highest
            // threshold comes first. A promotion with no effective entries still returns one row
            // with null item columns.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                       ,A.ShresholdAmt
                                                       ,A.ProfitAmt
                                                       ,B.ItemId
                                                       ,B.Barcode
                                                       FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='3' AND PromotionFun='12'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY  A.ShresholdAmt desc, A.ApproveDate DESC ,A.Id DESC ",PromotionDayFliter);

            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }

        /// <summary>
        /// 取优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="vipMain">会员实体</param>
        /// <returns></returns>
        public DataTable BrandFavorable(string BranchId, JalnoVo.Vip vipMain)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "10").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类
            string VipClsId = string.Empty;
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }
            // There is one row per effective brand entry. Ordering is by threshold descending,
            // then latest approval, then Id, so the first row for a brand is the preferred
            // promotion.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        ,B.BrandId
                                                        FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='3' AND PromotionFun='10'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC  ",PromotionDayFliter);

            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }

        /// <summary>
        /// 取优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="vipMain">会员实体</param>
        /// <returns></returns>
        public DataTable CategoryFavorable(string BranchId, JalnoVo.Vip vipMain)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "11").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类
            string VipClsId = string.Empty;
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }
            // There is one row per effective category entry (ItemClsId), in the same preference
            // order as the other lookups.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                       ,B.ItemClsId
                                                        FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='3' AND PromotionFun='11'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ShresholdAmt desc, A.ApproveDate DESC  ,A.Id DESC  ",PromotionDayFliter);
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }

        /// <summary>
        /// 取满金额优惠活动
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="vipMain">会员实体</param>
        /// <param name="money">满送金额</param>
        /// <param name="_money">满减金额</param>
        /// <returns></returns>
        public DataTable AllFavorable(string BranchId, JalnoVo.Vip vipMain, double money, double _money)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "9").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类
            string VipClsId = string.Empty;
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }
            // There is no join here, because this promotion applies to the whole sale rather than
            // to entries. LIMIT 1 keeps only the single best qualifying promotion.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='3' AND PromotionFun='9'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                 AND  ((ShresholdAmt<=@Money AND PromotionAmtFlag='1' ) OR ( ShresholdAmt<=@ReduceMoney AND PromotionAmtFlag='0' ))   
	                                                         ORDER BY  A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC  LIMIT 1 ",PromotionDayFliter);
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            // A promotion with PromotionAmtFlag '1' is tested against money, and one with flag '0'
            // is tested against _money. For example, with money 120 and _money 80, a flag-'1'
            // promotion at threshold 100 qualifies but a flag-'0' promotion at 90 does not, and
            // the highest qualifying threshold wins.
            parameterList.Add(new SQLiteParameter("@Money", money));
            parameterList.Add(new SQLiteParameter("@ReduceMoney", _money));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }

        /// <summary>
        /// 取满支付次数优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="mainVip">会员实体</param>
        /// <returns></returns>
        public DataTable ItemCountFavorable(string BranchId, JalnoVo.Vip mainVip)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "42").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类别
            string VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // There is one row per effective item entry (ItemId, Barcode), with the highest
            // threshold first.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                       ,A.ShresholdAmt
                                                       ,A.ProfitAmt
                                                       ,B.ItemId
                                                       ,B.Barcode
                                                       FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='3' AND PromotionFun='42'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY  A.ShresholdAmt desc, A.ApproveDate DESC ,A.Id DESC ",PromotionDayFliter);

            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }

        /// <summary>
        /// 取叠加品牌优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="vipMain">会员实体</param>
        /// <returns></returns>
        public DataTable BrandCountFavorable(string BranchId, JalnoVo.Vip vipMain)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "40").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类
            string VipClsId = string.Empty;
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }
            // There is one row per effective brand entry, with the highest threshold first, then
            // latest approval, then Id.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        ,B.BrandId
                                                        FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='3' AND PromotionFun='40'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC  ",PromotionDayFliter);

            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));
            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }

        /// <summary>
        /// 取叠加分类优惠
        /// </summary>
        /// <param name="BranchId">分店ID</param>
        /// <param name="vipMain">会员实体</param>
        /// <returns></returns>
        public DataTable ClsCountFavorable(string BranchId, JalnoVo.Vip vipMain)
        {
            DataTable dt = new DataTable();
            //取系统配置
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "41").ToList().Count == 0) return dt;

            DateTime currentDateTime = DateTime.Now;
            //会员卡类
            string VipClsId = string.Empty;
            if (vipMain != null && vipMain.VipClsMode != null)
            {
                VipClsId = vipMain.VipClsMode.Id;
            }
            // There is one row per effective category entry, with the highest threshold first,
            // then latest approval, then Id.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                       ,B.ItemClsId
                                                        FROM Promotion A
                                                              LEFT JOIN PromotionEntry B ON A.ID=B.SHEETID  AND B.EffectFlag='1'
                                                              WHERE A.PromotionModel='3' AND PromotionFun='41'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {0}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                         ORDER BY A.ShresholdAmt desc, A.ApproveDate DESC  ,A.Id DESC  ",PromotionDayFliter);

            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            parameterList.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            parameterList.Add(new SQLiteParameter("@VipClsId", (VipClsId ?? "").ToString()));

            parameterList.Add(new SQLiteParameter("@BeginDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@EndDate", currentDateTime.ToString("yyyy-MM-dd")));
            parameterList.Add(new SQLiteParameter("@WeekDay", ((int)currentDateTime.DayOfWeek).ToString("d")));
            parameterList.Add(new SQLiteParameter("@Day", "%," + currentDateTime.Day.ToString() + ",%"));
            parameterList.Add(new SQLiteParameter("@BeginTime", currentDateTime.ToString("HHmm")));
            parameterList.Add(new SQLiteParameter("@EndTime", currentDateTime.ToString("HHmm")));
            dt = ExecuteDataTable_Base(sql, parameterList.ToArray());
            return dt;
        }
    }
}

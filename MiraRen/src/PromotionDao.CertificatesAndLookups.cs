/*
 * Queries the local SQLite promotion tables and returns the matching rows as DataTables or single
 * values. Most promotion lookups first check the shared promotionWayDt table for a PromotionFun
 * code and return early when it is absent. They then derive the member's level and birthday,
 * append the common filter from PublicFliter or PromotionDayFliter, and bind one standard set of
 * date, time, weekday, branch and level parameters taken from DateTime.Now at call time. Other
 * helpers resolve discount codes by item or item class, work out a member's discount rate for an
 * item, read single promotion columns, and pass raw SQL through to the base or sale database.
 */
using System;
using System.Collections.Generic; 
using System.Linq;
using System.Data;
using System.Data.SQLite;  
using Quanerel.Core;
using JalnoVo;
using VelleVel;

namespace MiraRen
{
    public partial class PromotionDao : SQLiteHelper
    {
        #region 赠券

        /// <summary>
        /// 获取满赠配置表 赠券档次
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CountClsCertificate(string BranchId, Vip vipMain)
        {
            // Returns all qualifying PromotionFun 45 rows under PromotionModel 6, ordered from the
            // highest ShresholdAmt down, with ties broken by the latest ApproveDate and then the
            // highest Id, so the caller picks the tier. When promotionWayDt has no row for 45, an
            // empty table with no columns comes back, so callers cannot rely on its schema.
            DataTable dt = new DataTable();

            //判断是否有相关促销方式
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "45").ToList().Count() == 0)
            {
                return dt;
            }
            
            DateTime now = DateTime.Now;
            //会员等级
            string vipClsId = string.Empty;
            //生日,月
            string birthdayMd = string.Empty, birthdayM = string.Empty;
            string VipId = "";
            // With no member, VipId, level and birthday all stay empty, and PublicFliter then
            // restricts rows to PromotionFlag 0 or 2.
            if (vipMain != null)
            {
                VipId = vipMain.Id;
                //会员等级
                vipClsId = vipMain.VipClsMode?.Id ?? string.Empty;
                // A birthday equal to either of the two sentinel values tested here counts as
                // unset and leaves both birthday strings empty; otherwise they get the "MM-dd" and
                // "MM" forms. Convert.ToDateTime throws FormatException on an unparseable
                // Birthday, and that exception leaves this method.
                if (!string.IsNullOrEmpty(vipMain.Birthday)
                    && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("0001-1-1 0:00:00")) != 0
                    && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("1900-01-01 00:00:00")) != 0)
                {
                    //生日
                    birthdayMd = Convert.ToDateTime(vipMain.Birthday).ToString("MM-dd");
                    //月
                    birthdayM = Convert.ToDateTime(vipMain.Birthday).ToString("MM");
                }
            }

            // Only the WHERE fragment is formatted into the text and all values reach SQLite as
            // parameters, so the placeholder names in the fragment must match those added below.
            string sql = string.Format(@"SELECT  A.Id
                                                        ,A.MultiplicateFlag
                                                        ,A.PromotionAmtFlag
                                                        ,A.ShresholdAmt
                                                        ,A.ProfitAmt
                                                        ,A.PromotionWayStr
                                                        FROM Promotion A
                                                            WHERE A.PromotionModel='6' AND PromotionFun='45'	
	                                                        AND {0}
	                                                         ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC  "
                , PublicFliter(vipClsId));

            List<SQLiteParameter> listPara = new List<SQLiteParameter>();

            //分店
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            //会员等级
            listPara.Add(new SQLiteParameter("@VipClsId", "%," + vipClsId + ",%"));
            listPara.Add(new SQLiteParameter("@VipId", VipId));
            listPara.Add(new SQLiteParameter("@BeginDate", now.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", now.ToString("yyyy-MM-dd")));
            // DayOfWeek counts Sunday as 0 and the filter reads character WeekDay+1 of WeekdayStr,
            // so on a Wednesday (3) the fourth character of the seven-character mask must be '1'.
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)now.DayOfWeek).ToString("d")));
            // Times are four-digit, zero-padded HHmm strings, so text comparisons against
            // BeginTime and EndTime order correctly; 09:05 becomes "0905", which sorts before
            // "1730".
            listPara.Add(new SQLiteParameter("@BeginTime", now.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", now.ToString("HHmm")));
            // The day of month is matched against PromotionDayStr once commas are added around it,
            // so on the 5th a stored "1,5,20" becomes ",1,5,20," and matches, while a stored "15"
            // does not.
            listPara.Add(new SQLiteParameter("@Day", "%," + now.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@Birthday_Day", birthdayMd));
            listPara.Add(new SQLiteParameter("@Birthday_Month", birthdayM));
            dt = SQLiteHelper.ExecuteDataTable_Base(sql, listPara.ToArray());
            return dt;
        }
        #endregion 赠券
        /// <summary>
        /// 获取所有累计买券,vipMain非空累计会员等级赠券.
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CountAllCounttrade(string BranchId, Vip vipMain, double money, double _money,bool isOld =true)
        {
            // Returns at most one PromotionFun 43 row: the highest-threshold promotion that passes
            // PublicFliter, with the latest ApproveDate and then the highest Id breaking ties.
            // Like CountClsCertificate, it returns a column-less table when the code is missing
            // from promotionWayDt.
            DataTable dt = new DataTable();

            //判断是否有相关促销方式
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "43").ToList().Count() == 0)
            {
                return dt;
            }
            
            DateTime now = DateTime.Now;
            //会员等级
            string vipClsId = string.Empty;
            //生日,月
            string birthdayMd = string.Empty, birthdayM = string.Empty;
            string VipId = "";
            if (vipMain != null)
            {
                VipId = vipMain.Id;
                //会员等级
                vipClsId = vipMain.VipClsMode?.Id ?? string.Empty;
                if (!string.IsNullOrEmpty(vipMain.Birthday)
                    && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("0001-1-1 0:00:00")) != 0
                    && Convert.ToDateTime(vipMain.Birthday)!= DateTime.Parse("1900-01-01 00:00:00"))
                {
                    //生日
                    birthdayMd = Convert.ToDateTime(vipMain.Birthday).ToString("MM-dd");
                    //月
                    birthdayM = Convert.ToDateTime(vipMain.Birthday).ToString("MM");
                }
            }

            string sql = "";

            // With isOld set, thresholds are checked in SQL: rows with PromotionAmtFlag 1 compare
            // against money and rows with flag 0 against _money. For example, money 120 and _money
            // 80 admit a flag-1 row at 100 but not a flag-0 row at 100. Both amounts are written
            // into the SQL text through string.Format instead of being bound as parameters.
            if (isOld)
            {
                sql = string.Format(@"SELECT  A.Id
                                                   ,A.ShresholdAmt
                                                   ,A.ProfitAmt
                                                   ,A.MultiplicateFlag
                                                   ,A.PromotionAmtFlag
                                              FROM Promotion A
                                             WHERE A.PromotionModel='6' AND PromotionFun='43'	
	                                               AND {0}
                                                   AND ( (ShresholdAmt<={1} AND PromotionAmtFlag='1' ) OR ( ShresholdAmt<={2} AND PromotionAmtFlag='0' )  ) 
	                                               ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC   LIMIT 1 "
                    , PublicFliter(vipClsId),money,_money);
            }
            else
            {
                // Without isOld no amount condition applies, so the top-threshold qualifying
                // promotion is returned whatever the sale total, and the caller must compare
                // amounts itself.
                sql = string.Format(@"SELECT  A.Id
                                                   ,A.ShresholdAmt
                                                   ,A.ProfitAmt
                                                   ,A.MultiplicateFlag
                                                   ,A.PromotionAmtFlag
                                              FROM Promotion A
                                             WHERE A.PromotionModel='6' AND PromotionFun='43'	
	                                               AND {0}
	                                               ORDER BY A.ShresholdAmt DESC, A.ApproveDate DESC  ,A.Id DESC   LIMIT 1 "
                    , PublicFliter(vipClsId));
            }
            
            List<SQLiteParameter> listPara = new List<SQLiteParameter>();

            //分店
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            //会员等级
            listPara.Add(new SQLiteParameter("@VipClsId", "%," + vipClsId + ",%"));
            listPara.Add(new SQLiteParameter("@VipId", VipId));
            listPara.Add(new SQLiteParameter("@BeginDate", now.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", now.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)now.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@BeginTime", now.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", now.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@Day", "%," + now.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@Birthday_Day", birthdayMd));
            listPara.Add(new SQLiteParameter("@Birthday_Month", birthdayM));
            dt = SQLiteHelper.ExecuteDataTable_Base(sql, listPara.ToArray());
            return dt;
        }

        /// <summary>
        ///   获取优惠促销 不含会员等级
        /// </summary>
        /// <returns></returns>
        public DataTable GetAmtCertificate(string branchId, Vip vipMain)
        {
            // Returns every approved, effective promotion with PromotionFun 47 to 50 that is
            // active at this moment, in no fixed order and without a promotionWayDt check. Date,
            // time, weekday and day of month are formatted straight into the SQL text from
            // DateTime.Now; only the branch and level patterns are parameters. An empty BranchId
            // counts as applying to every branch.
            DateTime now = DateTime.Now;
            List<SQLiteParameter> param = new List<SQLiteParameter>();
            string sql = string.Format(@"SELECT *
                              FROM Promotion a
                              WHERE A.EffectFlag=1
                              AND A.ApproveFlag=1 
                              
                              AND A.PromotionFun in ('47','48','49','50')
                              AND (A.BranchId like @BranchId or A.BranchId ='')
                              AND A.BeginTime<='{2}'
	                          AND A.EndTime>='{2}'   
                              AND ((A.PromotionDayType='0' AND substr(A.WeekdayStr, {3}+1 ,1)='1') OR (A.PromotionDayType='1' AND ',' || A.PromotionDayStr || ',' like '%,{4},%'))
                              AND A.EndDate >= datetime('{1}') AND A.BeginDate <=datetime('{1}') ", branchId, System.DateTime.Now.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("HHmm"), ((int)System.DateTime.Now.DayOfWeek).ToString("d"), now.Day.ToString());
            param.Add(new SQLiteParameter("@BranchId", "%," + branchId + ",%"));
            // A level-specific promotion is included only when the member has a level and its
            // VipClsMode is loaded.
            if (vipMain != null && !string.IsNullOrEmpty(vipMain.VipClsId) && vipMain.VipClsMode != null)
            { //下游如果存在会员则 优惠促销类型为指定等级的赠券同时查出
                sql = sql + @" AND (A.PromotionFlag='0' OR A.PromotionFlag='3' OR (A.PromotionFlag='1' AND A.VipClsId like @VipClsId))";
                param.Add(new SQLiteParameter("@VipClsId", "%," + vipMain.VipClsMode.Id + ",%"));
            }
            else
            { //下游如果不存在会员则 优惠促销类型为全部会员
                // Without a qualifying member only PromotionFlag 0 and 2 rows are returned, the
                // same split PublicFliter applies.
                sql = sql + @" AND (A.PromotionFlag='0' OR A.PromotionFlag='2')";
            }
            return SQLiteHelper.ExecuteDataTable_Base(sql, param.ToArray());
        }

        /// <summary>
        /// 获取优惠促销单 明细
        /// </summary>
        /// <param name="sheetId">单号</param>
        /// <returns></returns>
        public DataTable GetAmtCertificateEntry(string sheetId)
        {
            string sql = @"SELECT *
                              FROM PromotionEntry
                              WHERE EffectFlag=1 AND SheetId=@SheetId";
            // A null sheetId is bound as an empty string, so it matches only entries whose SheetId
            // is empty; only rows with EffectFlag 1 come back, in no fixed order.
            return SQLiteHelper.ExecuteDataTable_Base(sql, new SQLiteParameter[] { new SQLiteParameter("@SheetId", sheetId ?? "") });
        }

        /// <summary>
        /// 获取礼品促销 通过会员和整单的金额
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <param name="money"></param>
        /// <param name="_money"></param>
        /// <returns></returns>
        public DataTable GetGiftCertificate(string BranchId, Vip mainVip, double money, double _money)
        {
   
            // Returns at most one gift promotion (PromotionFun 22): the one with the highest
            // ShresholdAmt that the sale amounts reach, using money for PromotionAmtFlag 1 and
            // _money for flag 0 as in CountAllCounttrade. The result is an empty table without
            // columns when promotionWayDt lacks code 22.
            DataTable dt = new DataTable();
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "22").ToList().Count() == 0)
            {
                return dt;
            }
            DateTime now = DateTime.Now;
            string vipClsId = string.Empty;
            // A member without a loaded VipClsMode is handled like no member at all and leaves
            // vipClsId empty.
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                vipClsId = mainVip.VipClsMode.Id;
            }


            // The CASE picks the level pattern per row. PromotionFlag 2 requires VipClsId to equal
            // @VipClsId, which is empty for non-members. Flag 1 wraps the id as "%,id,%" to search
            // the comma-delimited list. Any other flag demands an empty VipClsId, because LIKE ''
            // matches only an empty string. {0} and {2} are the amounts written as text, and {1}
            // is the weekday and day fragment.
            string sql = string.Format(@"SELECT  A.Id,A.ProfitAmt,A.PromotionAmtFlag,A.ShresholdAmt
                                                        FROM Promotion A
                                                              WHERE A.PromotionModel='6' AND PromotionFun='22'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND {1}
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
                                 AND  ((ShresholdAmt<={0} AND PromotionAmtFlag='1' ) OR ( ShresholdAmt<={2} AND PromotionAmtFlag='0' ))  
	                                                         ORDER BY   A.ShresholdAmt DESC,A.ApproveDate DESC ,A.Id DESC  LIMIT 1  ", money ,PromotionDayFliter,_money);


            List<SQLiteParameter> param = new List<SQLiteParameter>();
            //所属门店
            param.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            //vip等级
            param.Add(new SQLiteParameter("@VipClsId", vipClsId + ""));
            //当天日期
            param.Add(new SQLiteParameter("@BeginDate", now.ToString("yyyy-MM-dd")));
            param.Add(new SQLiteParameter("@EndDate", now.ToString("yyyy-MM-dd")));
            param.Add(new SQLiteParameter("@WeekDay", ((int)now.DayOfWeek).ToString("d")));
            param.Add(new SQLiteParameter("@Day", "%," + now.Day.ToString() + ",%"));
            param.Add(new SQLiteParameter("@BeginTime", now.ToString("HHmm")));
            param.Add(new SQLiteParameter("@EndTime", now.ToString("HHmm")));
            dt = SQLiteHelper.ExecuteDataTable_Base(sql, param.ToArray());

            return dt;
        }

        #region 盈利率
        /// <summary>
        /// 获取盈利率
        /// </summary>
        /// <returns></returns>
        public double getNewDiscount(Vip mainVip, Item itemObj)
        {
            // Returns 0 when the member or item is missing. Otherwise it starts from the level's
            // Discount and replaces it with a per-class or per-brand rate from VipClsDiscount when
            // one applies. VipClsMode must be set, because it is read without a null check.
            if (mainVip == null || itemObj == null)
            {
                return 0;
            }
            //原价 即会员等级的折扣比
            double discount = mainVip.VipClsMode.Discount;
            string PreferentialType = string.Empty;
            //PreferentialFlag
            PreferentialType = mainVip.VipClsMode.PreferentialType;
            //参加优惠
            if (mainVip.VipClsMode.PreferentialFlag == "1")
            {
                if (PreferentialType == "2" || PreferentialType == "3")
                {
                    //按商品类别优惠                                     //按商品优惠
                    if (PreferentialType == "2")
                    {
                        ItemClsDAO itemClsDao = new ItemClsDAO();
                        // Each class in the list returned for the item's class is checked against
                        // VipClsDiscount; an empty list skips the query and keeps the level
                        // discount.
                        List<ItemCls> cfList = itemClsDao.GetClsListByChild(itemObj.ItemClsId);

                        List<SQLiteParameter> clsParams = new List<SQLiteParameter>();
                        clsParams.Add(new SQLiteParameter("@VipClsId", mainVip.VipClsMode.Id));
                        string cfIds = "";
                        foreach (ItemCls itemClsModel in cfList)
                        {
                            // Parameter names are numbered from the list's current count, and
                            // @VipClsId already takes slot 0, so three classes give
                            // "@ClsId1,@ClsId2,@ClsId3," before the trailing comma is trimmed.
                            string paramName = "@ClsId" + clsParams.Count;
                            cfIds += paramName + ",";
                            clsParams.Add(new SQLiteParameter(paramName, itemClsModel.Id));
                        }
                        if (cfIds.Length > 0)
                        {
                            cfIds = cfIds.Substring(0, cfIds.Length - 1);

                            // When several classes have a rate, only the first row is read, so the
                            // one with the highest ClsOrBranId in text order wins.
                            DataTable dtClsDiscount = SQLiteHelper.ExecuteDataTable_Base("select Discount from VipClsDiscount where VipClsId=@VipClsId and ClsOrBranId in (" + cfIds + ")  order by ClsOrBranId desc", clsParams.ToArray());
                            if (dtClsDiscount != null && dtClsDiscount.Rows.Count > 0)
                            {
                                discount = System.Convert.ToDouble(dtClsDiscount.Rows[0]["Discount"].ToString());
                            }
                        }
                    }
                    else if (PreferentialType == "3")
                    {
                        SQLiteParameter[] brandParams = new SQLiteParameter[]
                        {
                            new SQLiteParameter("@VipClsId", mainVip.VipClsMode.Id),
                            new SQLiteParameter("@ItemBrandId", itemObj.ItemBrandId)
                        };
                        // Brand rates share the ClsOrBranId column with class rates; the brand id
                        // is matched exactly and the first returned row is used.
                        DataTable dtClsDiscount = SQLiteHelper.ExecuteDataTable_Base("select Discount from VipClsDiscount where VipClsId=@VipClsId and ClsOrBranId=@ItemBrandId", brandParams);
                        if (dtClsDiscount != null && dtClsDiscount.Rows.Count > 0)
                        {
                            discount = System.Convert.ToDouble(dtClsDiscount.Rows[0]["Discount"].ToString());
                        }
                    }
                }
            }

            return discount;
        }

        #endregion 盈利率

        /// <summary>
        /// 获取OverAlllimitEntity对应的最后上传时间
        /// </summary>
        /// <returns></returns>
        public string GetOverAlllimitLastDate()
        {
            // Reads the lastdate column of the ts_t_transtype_info row whose funname is
            // OverAlllimitEntity.
            string lastDate = Quanerel.Core.BaseUtil.VarToStr(SQLiteHelper.ExecuteScalar_Base(string.Format("select lastdate  from  ts_t_transtype_info  where funname='OverAlllimitEntity'"), null));
            // A missing or empty value falls back to a fixed timestamp, so callers always get a
            // non-empty string.
            lastDate = (lastDate == null || lastDate.Length == 0) ? "2018-05-30 00:00:00" : lastDate;
            return lastDate;
        }

        /// <summary>
        /// 使用活动分析里的设置进行过滤促销.公共sql
        /// </summary>
        public string PublicFliter(string VipClsId)
        {
            // Builds the shared WHERE fragment for table alias A from five conditions: current
            // weekday or day of month, branch (an empty BranchId means every branch), date window,
            // HHmm time window, and EffectFlag and ApproveFlag both 1. Callers must bind @WeekDay,
            // @Day, @BrandId, @BeginDate, @EndDate, @BeginTime and @EndTime. They must also bind
            // @VipClsId as a "%,id,%" pattern when VipClsId is non-empty.
            string sql = "";
            sql += @"  ((A.PromotionDayType='0' AND substr(A.WeekdayStr, @WeekDay+1 ,1)='1') OR (A.PromotionDayType='1' AND ',' || A.PromotionDayStr || ',' like @Day)) ";
            sql += @" AND (A.BranchId ='' OR A.BranchId LIKE @BrandId ) 
                            AND A.BeginDate<= datetime(@BeginDate)
	                        AND A.EndDate>=datetime(@EndDate)
                            AND A.BeginTime<=@BeginTime
	                        AND A.EndTime>=@EndTime    
                            AND A.EffectFlag=1 AND A.ApproveFlag=1";
            // The VipClsId argument only chooses which clause is appended and its value is never
            // written into the text, so the caller's @VipClsId parameter carries the actual level.
            if (!string.IsNullOrEmpty(VipClsId))
            {
                //(促销在会员等级:A.PromotionFlag='1'  A.VipClsId like '%,VIP001,%') 或者
                //(促销生日:A.PromotionFlag='3')或者
                //(全部会员：A.PromotionFlag='0')
                sql = sql + " AND (A.PromotionFlag='0' OR A.PromotionFlag='3' OR (A.PromotionFlag='1' AND A.VipClsId like  @VipClsId))";
            }
            else
            {
                // Without a level only rows flagged 0 or 2 qualify, so level-specific (flag 1) and
                // flag-3 promotions are never returned for non-members or for members whose level
                // is not loaded.
                sql = sql + " AND (A.PromotionFlag='0' OR A.PromotionFlag='2')";
            }
            return sql;
        }

        /// <summary>
        ///  获取优惠码列表
        /// </summary>
        /// <param name="discountCode">优惠码</param>
        /// <param name="itemid">商品编号</param>
        /// <param name="itemclsid">商品类别</param>
        /// <returns></returns>
        public DataTable GetDiscountCodeList(string discountCode, string itemid, string itemclsid,string FreshFlag= "1")
        {
            // Returns the discount-code rules matching a code for one item. It reads the Fresh
            // tables when FreshFlag is "1" and the Common tables otherwise; both queries have the
            // same shape and parameters. UNION removes duplicate rows across the two halves of
            // each query.
            DataTable dt = new DataTable();
            if (FreshFlag == "1")
            {
                // The first half covers codes stored on the sheet header, where an entry matches
                // by exact ItemId or when its ItemClsId is a prefix of the item's class. For
                // example, entry class "01" matches item class "0102" through substr("0102", 1,
                // 2). Entries with an empty ItemClsId are kept out of prefix matching, since an
                // empty prefix would match every class. The second half covers sheets with no
                // header code, where codes come per entry from DiscountCodeByItem and only an
                // exact ItemId counts.
                string sql = @"SELECT DISTINCT
                                                    fd.discountValue ,
                                                    fd.ReuseFlag ,
                                                    fde.ItemId ,
                                                    ItemClsId ,
                                                    fd.DiscountFlag
                                            FROM    FreshDiscountCodeEntry fde
                                                    LEFT JOIN FreshDiscountCode fd ON fde.SheetId = fd.Id
                                            WHERE   discountcode = @Id
                                                    AND ( fde.ItemId = @ItemId
                                                          OR ( ifnull(fde.ItemClsId, '') <> ''
                                                               AND substr(@ItemClsId, 1, LENGTH(fde.ItemClsId)) = fde.ItemClsId
                                                             )
                                                        )
                                                    AND datetime(@Now) > fd.DBeginDate
                                                    AND datetime(@Now) <= fd.DEndDate
                                                    AND ifnull(fd.discountcode, '') <> ''
                                            UNION
                                            SELECT DISTINCT
                                                    fd.discountValue ,
                                                    fd.ReuseFlag ,
                                                    fde.ItemId ,
                                                    ItemClsId ,
                                                    fd.DiscountFlag
                                            FROM    FreshDiscountCodeEntry fde
                                                    LEFT JOIN FreshDiscountCode fd ON fde.SheetId = fd.Id
                                                    LEFT JOIN dbo.DiscountCodeByItem dc ON fde.FlowId = dc.EntryId
                                            WHERE   dc.DiscountCode = @Id
                                                    AND fde.ItemId = @ItemId
                                                    AND datetime(@Now) > fd.DBeginDate
                                                    AND datetime(@Now) <= fd.DEndDate
                                                    AND ifnull(fd.discountcode, '') = ''";
                List<SQLiteParameter> param = new List<SQLiteParameter>();
                //优惠码
                param.Add(new SQLiteParameter("@Id", discountCode));
                //商品编号
                param.Add(new SQLiteParameter("@ItemId", itemid));
                //商品类别
                param.Add(new SQLiteParameter("@ItemClsId", itemclsid ?? ""));
                //当前日期
                param.Add(new SQLiteParameter("@Now", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                dt = SQLiteHelper.ExecuteDataTable_Base(sql, param.ToArray());
            }
            else
            {
                // Uses the same two-part match as the Fresh branch, against CommonDiscountCode and
                // CommonDiscountCodeEntry.
                string sql = @"        SELECT DISTINCT
                                                            DiscountValue ,
                                                            fd.ReuseFlag ,
                                                            fde.ItemId ,
                                                            ItemClsId ,
                                                            fd.DiscountFlag
                                                    FROM    CommonDiscountCodeEntry fde
                                                            LEFT JOIN CommonDiscountCode fd ON fde.SheetId = fd.Id
                                                    WHERE   Discountcode = @Id
                                                            AND ( fde.ItemId = @ItemId
                                                                  OR ( ifnull(fde.ItemClsId, '') <> ''
                                                                       AND substr(@ItemClsId, 1, LENGTH(fde.ItemClsId)) = fde.ItemClsId
                                                                     )
                                                                )
                                                            AND datetime(@Now) > fd.DBeginDate
                                                            AND datetime(@Now) <= fd.DEndDate
                                                            AND ifnull(fd.discountcode, '') <> ''
                                                    UNION
                                                    SELECT DISTINCT
                                                            DiscountValue ,
                                                            fd.ReuseFlag ,
                                                            fde.ItemId ,
                                                            ItemClsId ,
                                                            fd.DiscountFlag
                                                    FROM    CommonDiscountCodeEntry fde
                                                            LEFT JOIN CommonDiscountCode fd ON fde.SheetId = fd.Id
                                                            LEFT JOIN dbo.DiscountCodeByItem dc ON fde.FlowId = dc.EntryId
                                                    WHERE   dc.DiscountCode = @Id
                                                            AND fde.ItemId = @ItemId
                                                            AND datetime(@Now) > fd.DBeginDate
                                                            AND datetime(@Now) <= fd.DEndDate
                                                            AND ifnull(fd.discountcode, '') = ''";
                List<SQLiteParameter> param = new List<SQLiteParameter>();
                //优惠码
                param.Add(new SQLiteParameter("@Id", discountCode));
                //商品编号
                param.Add(new SQLiteParameter("@ItemId", itemid));
                //商品类别
                param.Add(new SQLiteParameter("@ItemClsId", itemclsid ?? ""));
                //当前日期
                param.Add(new SQLiteParameter("@Now", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                dt = SQLiteHelper.ExecuteDataTable_Base(sql, param.ToArray());
            }
            return dt;
        }

        /// <summary>
        /// 根据促销ID 获取促销类型
        /// </summary>
        /// <param name="PromotionId"></param>
        /// <returns></returns>
        public string GetPromotionModelById(string PromotionId)
        {
            // Returns an empty string when no promotion has the given id; a null id is bound as an
            // empty string.
            string PromotionModel = "";
            DataTable dt = SQLiteHelper.ExecuteDataTable_Base("SELECT PromotionModel  FROM Promotion  where Id=@Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", PromotionId ?? "") });

            if (dt != null && dt.Rows.Count > 0)
            {
                PromotionModel = dt.Rows[0]["PromotionModel"].ToString();
            }
            return PromotionModel;
        }
        /// <summary>
        /// 礼品券促销活动   同一商品，合并数量，取出优惠金额大的
        /// </summary>
        /// <returns></returns>
        public DataTable ItemByGroup(string BranchId, Vip vipMain)
        {
            // Returns null, not an empty table, when promotionWayDt has no PromotionFun 53 row, so
            // callers must check for null before reading rows.
            DataTable dt = null;
            if (promotionWayDt.AsEnumerable().FirstOrDefault(x => x["PromotionFun"].ToString() == "53") == null)
            {
                return dt;
            }
            DateTime now = DateTime.Now;
            //会员等级
            string vipClsId = string.Empty;
            //生日,月
            string birthdayMd = string.Empty, birthdayM = string.Empty;
            string VipId = "";
            if (vipMain != null)
            {
                VipId = vipMain.Id;
                //会员等级
                vipClsId = vipMain.VipClsMode?.Id ?? string.Empty;
                if (!string.IsNullOrEmpty(vipMain.Birthday)
                    && Convert.ToDateTime(vipMain.Birthday).CompareTo(DateTime.Parse("0001-1-1 0:00:00")) != 0
                    && Convert.ToDateTime(vipMain.Birthday) != DateTime.Parse("1900-01-01 00:00:00"))
                {
                    //生日
                    birthdayMd = Convert.ToDateTime(vipMain.Birthday).ToString("MM-dd");
                    //月
                    birthdayM = Convert.ToDateTime(vipMain.Birthday).ToString("MM");
                }
            }

            // Each PromotionEntry item row is paired with every PromotionRulesEntry row of the
            // same promotion, and the Id column joins the promotion Id with the rule Sequence so
            // each pairing has its own key. Because of the left join, a promotion without rules
            // still yields rows, but with NULL ItemCount and Amt, and a NULL Id since || with NULL
            // gives NULL. Rows come out ordered by ItemCount descending.
            string sql = string.Format(@"SELECT  a.Id||C.Sequence AS Id,
                                                    a.Id as VoucherId, 
                                                    b.ItemId,
                                                    b.Barcode,
                                                    C.ItemCount,
                                                    C.Amt
                                              ,A.ActivityName FROM Promotion A
	                                     INNER JOIN PromotionEntry B ON A.Id=B.SheetId 
                                         left join PromotionRulesEntry C ON A.Id=C.SheetId 
	                                         WHERE A.PromotionModel='7' AND PromotionFun='53'	
                                                   AND {0}
                                                  ORDER BY C.ItemCount DESC,A.ApproveDate DESC ,A.Id DESC ", PublicFliter(vipClsId));

            List<SQLiteParameter> listPara = new List<SQLiteParameter>();

            //分店
            listPara.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            //会员等级
            listPara.Add(new SQLiteParameter("@VipClsId", "%," + vipClsId + ",%"));
            listPara.Add(new SQLiteParameter("@VipId", VipId));
            listPara.Add(new SQLiteParameter("@BeginDate", now.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@EndDate", now.ToString("yyyy-MM-dd")));
            listPara.Add(new SQLiteParameter("@WeekDay", ((int)now.DayOfWeek).ToString("d")));
            listPara.Add(new SQLiteParameter("@BeginTime", now.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@EndTime", now.ToString("HHmm")));
            listPara.Add(new SQLiteParameter("@Day", "%," + now.Day.ToString() + ",%"));
            listPara.Add(new SQLiteParameter("@Birthday_Day", birthdayMd));
            listPara.Add(new SQLiteParameter("@Birthday_Month", birthdayM));
            dt = SQLiteHelper.ExecuteDataTable_Base(sql, listPara.ToArray());
            return dt;
        }

        /// <summary>
        /// 获取指定促销单的使用门店购物劵标志，1使用，0或null，不使用
        /// </summary>
        /// <param name="promotionId"></param>
        /// <returns></returns>
        public string GetPromotionUseTicketFlag(string promotionId)
        {
            // Returns the raw UseTicketFlag text; Convert.ToString turns a null or DBNull result
            // into an empty string.
            return Convert.ToString(SQLiteHelper.ExecuteScalar_Base("select UseTicketFlag from Promotion where Id=@Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", promotionId ?? "") }));
        }

        /// <summary>
        /// 门店 活动日期条件过滤的公共sql
        /// </summary>
        private string PromotionDayFliter
        {
            get
            {
                // The same weekday and day-of-month clause that opens PublicFliter; callers must
                // bind @WeekDay and @Day.
                return @" ((A.PromotionDayType='0' AND substr(A.WeekdayStr, @WeekDay+1 ,1)='1') OR (A.PromotionDayType='1' AND ',' || A.PromotionDayStr || ',' like @Day)) ";
            }
        }

        /// <summary>
        /// Runs caller-built SQL with no parameters through the base-database helper; ExecuteSale
        /// does the same through ExecuteDataTable_Sale.
        /// </summary>
        public DataTable ExecuteBase(string sql)
        {
            return SQLiteHelper.ExecuteDataTable_Base(sql);
        }

        public DataTable ExecuteSale(string sql)
        {
            return SQLiteHelper.ExecuteDataTable_Sale(sql);
        }
    }
}

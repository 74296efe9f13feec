/*
 * Looks up member promotions in the local SQLite store and works out discounted prices for a
 * point-of-sale item. A static table of the PromotionFun codes active today is shared by every
 * instance and serves as a cheap gate: the brand and category lookups return an empty Id at once
 * when no promotion of their kind is live. Otherwise each lookup queries the newest matching
 * promotion sheet and checks the sheet's exclusion list. It then writes the promotion price, the
 * per-member limit flag and the member-discount flag back through ref parameters. GetList
 * separately returns the item lines of one promotion sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using VelleVel;
using Quanerel.Core;
using JalnoVo;

namespace MiraRen
{
    public partial class PromotionDao : SQLiteHelper
    {
        #region 会员促销
        /// <summary>
        /// Each new instance runs the base constructor and then sets up the base helper's
        /// connection string; every query below goes through the static SQLiteHelper *_Base calls.
        /// </summary>
        public PromotionDao()
            : base()
        {
            CreateConnectionString_Base();
        }
        /// <summary>
        /// Static, so one cached table is shared by all PromotionDao instances until something sets
        /// it back to null or empty.
        /// </summary>
        public static DataTable PromotionWayDt;
        public DataTable promotionWayDt
        {
            get
            {
                // The table is refilled only when it is null or has no rows, so a day with no live
                // promotions repeats this query on every access. A filled table is never refreshed
                // here, even after the date changes.
                if (PromotionWayDt == null || PromotionWayDt.Rows.Count == 0)
                {
                    DateTime newDate = DateTime.Now;
                    // Keeps only sheets that are effective, approved and whose BeginDate/EndDate
                    // range covers today; only the PromotionFun code of each sheet is kept.
                    string SQL = @"SELECT PromotionFun 
                                        FROM Promotion a
                                       WHERE A.EffectFlag=1 AND
                                             A.ApproveFlag=1 AND
                                             A.EndDate >= datetime(@newDate) AND A.BeginDate <=datetime(@newDate) ";
                    var param = new List<SQLiteParameter>();
                    // The date has no time part, so datetime(@newDate) is midnight today. A sheet
                    // ending today at any time still passes EndDate >= midnight, and a sheet that
                    // begins later today fails BeginDate <= midnight.
                    param.Add(new SQLiteParameter("@newDate", newDate.ToString("yyyy-MM-dd")));
                    PromotionWayDt = SQLiteHelper.ExecuteDataTable_Base(SQL, param.ToArray());
                }
                return PromotionWayDt.Copy();//加 .Copy()避免被误删，保证PromotionWayDt是初始数据
            }
        }
        /// <summary>
        /// 取出指定的促销单的商品清单
        /// </summary>
        /// <param name="PromotionId"></param>
        /// <param name="BranchId"></param>
        /// <param name="onlySaleReserveItem">true:只取预售商品</param>
        /// <returns></returns>
        public DataTable GetList(string PromotionId, string BranchId, bool onlySaleReserveItem)
        {
            // Lists the effective, flagged lines of one sheet with item, unit and branch prices.
            // Branch RetailPrice wins over the item RetailPrice when present. UserQty starts equal
            // to ThresholdQty, and ActualQty defaults to 0 when no OverAlllimit row exists for
            // this branch, item and barcode. Because Item and Unit are inner joins, a line whose
            // item or unit is missing is dropped.
            string SQL = string.Format(@"select PromotionEntry.ItemId
                                                , (cast(PromotionEntry.ThresholdQty as text)  ) as  ThresholdQty                      
                                                , ifnull(ItemBranch.RetailPrice ,Item.RetailPrice )  as  ReferReatailPrice
                                                , PromotionEntry.PromotionPrice
                                                , PromotionEntry.Integral
                                                ,PromotionEntry.Barcode as Barcode
                                                ,Item.Name as ItemName
                                                ,Unit.Name as UnitName
                                                ,Item.StockFlag
                                                ,Promotion.PresentFlag
                                                ,ifnull(Promotion.PresentChooseNum,1) as PresentChooseNum
                                                ,(PromotionEntry.ThresholdQty) as  UserQty
                                                ,0 as IsItemBarcodeUnit
                                                ,MultiplicateFlag   
                                                ,PromotionEntry.SheetId Promotionsheet
                                                ,Promotion.ShresholdAmt,PromotionEntry.OverAlllimitQty,ifnull(C.ActualQty,0) as ActualQty
                                                ,Promotion.PromotionFun,Promotion.BuyFullFlag,Promotion.BuyFullNum
                                           from PromotionEntry 
                                     inner join Promotion on Promotion.Id =PromotionEntry.SheetId
                                     inner join Item on PromotionEntry.ItemId=Item.Id 
                                     inner join Unit on Item.UnitId=Unit.id        
                                      left join ItemBranch on PromotionEntry.ItemId=itembranch.itemid
                                      left join OverAlllimit C ON Promotion.Id=C.SheetId  AND C.BranchId=@BranchId And C.ItemId=PromotionEntry.ItemId And C.Barcode=PromotionEntry.Barcode
                                          where PromotionEntry.SheetId =@PromotionId and 
                                                 PromotionEntry.Flag = '1' and 
                                                 PromotionEntry.EffectFlag = '1'");
            // Reserve-sale mode adds a filter that keeps only items with a ReserveItemSetting row
            // for this branch. Both @BranchId uses then share the same value.
            if (onlySaleReserveItem)
            {
                SQL += " and exists(select 1 from ReserveItemSetting E where ITEM.Id = E.ItemId and E.BranchId=@BranchId) ";
            }
            // A null BranchId becomes "". The OverAlllimit join and the reserve filter then match
            // only rows whose BranchId is empty.
            var param = new List<SQLiteParameter>()
            {
                   new SQLiteParameter("@PromotionId",PromotionId),
                   new SQLiteParameter("@BranchId",BranchId ?? ""),
            };
            return SQLiteHelper.ExecuteDataTable_Base(SQL, param.ToArray());
        }
        #region 品牌-会员折扣
        /// <summary>
        /// 核对该会员折扣
        /// </summary>
        /// <param name="mainVip"></param>
        /// <returns>返回匹配的折扣促销单ID，未找到返回Empty</returns>
        public string GetItemPLbrandPrice(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double Plprice, ref bool isPlLimit, ref bool isVipDiscount)
        {
            string returnPLId = string.Empty;
            // Uses the cached codes as a gate: when neither code 3 nor code 27 is active today, no
            // SQL runs and the ref parameters are left untouched.
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "3" || a["PromotionFun"].ToString() == "27").ToList().Count() == 0)
                return returnPLId;
            DateTime newDate = DateTime.Now;


            // A non-member or a member without a class keeps viewClsId empty. With PromotionFlag
            // 2, or any flag other than 1, the VipClsId LIKE then matches only sheets whose
            // VipClsId is empty.
            string viewClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                viewClsId = mainVip.VipClsMode.Id;
            }

            // Finds the single newest code-3 brand sheet for this branch, member class, date, day
            // filter and clock time. Branch "05" matches BranchId ",03,05,", and an empty BranchId
            // means all branches. Because the WHERE tests B.BrandId, the LEFT JOIN acts as an
            // inner join, so Discount always comes from a real entry row. Ties on ApproveDate fall
            // to the larger Id.
            string SQL = string.Format(@"SELECT  A.Id,B.Discount,A.VipDiscountFlag 
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
	                                                        LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
	                                                        WHERE  A.PromotionModel='1' AND PromotionFun='3'	
                                                                AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		    
                                                                AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)           
                                                                AND A.BeginDate<=datetime(@BeginDate)
                                                                AND A.EndDate>=datetime(@EndDate)
                                                                AND " + PromotionDayFliter + @"
                                                                AND A.BeginTime<=@BeginTime
                                                                AND A.EndTime>=@EndTime
                                                                AND B.BrandId=@ItemBrandId
                                                                AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                            ORDER BY A.ApproveDate DESC ,A.Id DESC LIMIT 1 ", itemObj.ItemBrandId);

            // @WeekDay and @Day appear in no other part of this SQL text, so only the spliced
            // PromotionDayFliter fragment can consume them.
            List<SQLiteParameter> Param = new List<SQLiteParameter>();
            Param.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
            Param.Add(new SQLiteParameter("@VipClsId", viewClsId ?? ""));
            Param.Add(new SQLiteParameter("@BeginDate", newDate.ToString("yyyy-MM-dd")));
            Param.Add(new SQLiteParameter("@EndDate", newDate.ToString("yyyy-MM-dd")));
            // The "d" format gives the numeric DayOfWeek, 0 for Sunday through 6 for Saturday.
            // @Day wraps the day of the month in commas, e.g. "%,7,%".
            Param.Add(new SQLiteParameter("@WeekDay", newDate.DayOfWeek.ToString("d")));
            Param.Add(new SQLiteParameter("@Day", "%," + newDate.Day.ToString() + ",%"));
            // HHmm gives four digits, e.g. 14:05 becomes "1405", so the BeginTime/EndTime tests
            // are plain string comparisons against the sheet's stored time text.
            Param.Add(new SQLiteParameter("@BeginTime", newDate.ToString("HHmm")));
            Param.Add(new SQLiteParameter("@EndTime", newDate.ToString("HHmm")));
            Param.Add(new SQLiteParameter("@ItemBrandId", itemObj.ItemBrandId ?? ""));
            var PLDT = SQLiteHelper.ExecuteDataTable_Base(SQL, Param.ToArray());

            // Items whose ValuationFlag is not "0" also try code 27. That code takes its time
            // window from each entry rather than from the sheet. A code-27 match replaces the
            // code-3 result; an empty code-27 result keeps it.
            if (itemObj.ValuationFlag != "0")//称重商品需取消时间判断
            {//以商品资料原价计算满足品牌的优惠
                string SQL2 = string.Format(@"SELECT  A.Id,B.Discount,A.VipDiscountFlag
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
	                                                        LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
	                                                        WHERE  A.PromotionModel='1' AND PromotionFun='27'	
                                                                AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		    
                                                                AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)           
                                                                AND A.BeginDate<=datetime(@BeginDate)
                                                                AND A.EndDate>=datetime(@EndDate)
                                                                AND " + PromotionDayFliter + @"
                                                                AND replace(B.StartTime,':','')<=@BeginTime
	                                                            AND replace(B.EndTime,':','')>=@EndTime    
                                                                AND B.BrandId=@ItemBrandId
                                                                AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                            ORDER BY A.ApproveDate DESC ,A.Id DESC LIMIT 1 ", itemObj.ItemBrandId);

                // The list is rebuilt with the same values, since one SQLiteParameter instance is
                // not shared between commands here.
                Param = new List<SQLiteParameter>();
                Param.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
                Param.Add(new SQLiteParameter("@VipClsId", viewClsId ?? ""));
                Param.Add(new SQLiteParameter("@BeginDate", newDate.ToString("yyyy-MM-dd")));
                Param.Add(new SQLiteParameter("@EndDate", newDate.ToString("yyyy-MM-dd")));
                Param.Add(new SQLiteParameter("@WeekDay", newDate.DayOfWeek.ToString("d")));
                Param.Add(new SQLiteParameter("@Day", "%," + newDate.Day.ToString() + ",%"));
                Param.Add(new SQLiteParameter("@BeginTime", newDate.ToString("HHmm")));
                Param.Add(new SQLiteParameter("@EndTime", newDate.ToString("HHmm")));
                Param.Add(new SQLiteParameter("@ItemBrandId", itemObj.ItemBrandId ?? ""));
                DataTable PLDT2 = SQLiteHelper.ExecuteDataTable_Base(SQL2, Param.ToArray());

                // A code-27 match always wins, even if a code-3 sheet is newer.
                if (PLDT2 != null && PLDT2.Rows.Count > 0)
                    PLDT = PLDT2;
            }

            // With no matching sheet, the method returns an empty Id and leaves Plprice, isPlLimit
            // and isVipDiscount as the caller passed them.
            if (PLDT != null && PLDT.Rows.Count > 0)
            {
                returnPLId = PLDT.Rows[0]["Id"].ToString();
                if (mainVip != null)
                {
                    string PromotionDest = PLDT.Rows[0]["PromotionDest"].ToString().Trim();
                    string VipJoinTimesPreDay = PLDT.Rows[0]["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = PLDT.Rows[0]["VipJoinTimesPreMonth"].ToString().Trim();
                    // The limit flag is set only for a member on a sheet with PromotionFlag "1"
                    // and a non-zero daily or monthly join count. For example, PreDay "2" with
                    // PreMonth "0" gives true, while "0" and "0" gives false.
                    if (PromotionDest != "1")
                        isPlLimit = false;
                    else
                    {
                        if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0")
                            isPlLimit = false;
                        else
                            isPlLimit = true;
                    }
                }
                else
                    isPlLimit = false;
                // An excluded item returns no promotion Id, and Plprice is left exactly as the
                // caller passed it.
                if (IsInOutsideItems(returnPLId, itemObj.Id.Trim(), itemObj.BarCode.Trim()))//是否在排除清单中
                {
                    return string.Empty;
                }
                // Discount is a multiplier on the item's retail price, e.g. RetailPrice 20 and
                // Discount 0.8 give Plprice 16.
                Plprice = itemObj.RetailPrice * Convert.ToDouble(PLDT.Rows[0]["Discount"].ToString());

                //只有打勾的单才能再打品牌会员折扣
                string VipDiscountFlag = PLDT.Rows[0]["VipDiscountFlag"].ToString();
                // A second member discount is considered only when there is a member,
                // Balance_Discount_Disabled is off and the sheet's VipDiscountFlag is "1".
                // Otherwise Plprice stays at retail times Discount.
                if (mainVip != null && itemObj != null && !mainVip.Balance_Discount_Disabled && VipDiscountFlag == "1")
                {//非禁止称重抹零时进行会员折扣计算
                    // When IsYs is false and the member class has PreferentialType 1, 2 or 3, the
                    // class discount is stacked on the promotion price and the method returns from
                    // inside this block. Every other case falls through to the sell-price
                    // calculation below.
                    if (!IsYs)
                    {
                        if (mainVip.VipClsMode?.PreferentialType == "1"
                             || mainVip.VipClsMode?.PreferentialType == "2"
                             || mainVip.VipClsMode?.PreferentialType == "3")
                        {
                            double vdiscount = getNewDiscount(mainVip, itemObj);
                            // Stacking also needs a class Id, a positive class discount,
                            // POSDiscountFlag "1" and a promotion price still above
                            // MinRetailPrice. If any test fails, Plprice stays at retail times
                            // Discount.
                            if (viewClsId.Length > 0 && vdiscount > 0 && itemObj.POSDiscountFlag == "1" && Plprice > itemObj.MinRetailPrice)
                            {
                                // MinRetailPrice acts as a floor. For example, Plprice 16 and
                                // vdiscount 0.9 give 14.4; if MinRetailPrice is 15, Plprice
                                // becomes 15 and isVipDiscount stays unchanged.
                                if (itemObj.MinRetailPrice > Plprice * vdiscount && (itemObj.MinRetailPrice) > 0)
                                    Plprice = itemObj.MinRetailPrice;
                                else
                                {
                                    Plprice = Plprice * vdiscount;
                                    isVipDiscount = true;
                                }
                            }
                            // This return happens whether or not the class discount was applied,
                            // so the sell-price calculation below never runs for these
                            // preferential types.
                            return returnPLId;
                        }
                    }
                    // Reached with IsYs true or with another PreferentialType. The promotion price
                    // is recomputed from the caller's sell price, e.g. 18 × 0.8 = 14.4, and
                    // replaces the retail-based value. A Discount of 0 or less leaves the
                    // retail-based price.
                    if (Convert.ToDouble(PLDT.Rows[0]["Discount"].ToString()) > 0)
                    {
                        Plprice = itemSellPrice * Convert.ToDouble(PLDT.Rows[0]["Discount"].ToString());
                        isVipDiscount = true;
                    }
                }
            }
            // Returns the matched sheet Id, or an empty string when no sheet matched.
            return returnPLId;
        }
        #endregion
        #region 品牌-排除清单
        /// <summary>
        /// 核对排除清单
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="itemId"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public bool IsInOutsideItems(string sheetId, string itemId, string barcode)
        {
            // Any failure returns false, including a null sheetId, whose Trim throws inside the
            // try, and any database error. An excluded item is found only by an exact item Id and
            // barcode pair.
            try
            {
                var param = new SQLiteParameter[]
                {
                    new SQLiteParameter("@SheetId", sheetId.Trim()),
                    new SQLiteParameter("@ItemId", itemId ?? ""),
                    new SQLiteParameter("@Barcode", barcode ?? ""),
                };
                // The stored SheetId is trimmed in SQL and the parameter in C#, so padding on
                // either side does not break the match. Any count above 0 means excluded.
                return BaseUtil.VarToInt(SQLiteHelper.ExecuteScalar_Base(@"select count(1)  from PromotionOutsideItem where trim(SheetId)=@SheetId and ItemId = @ItemId and Barcode = @Barcode", param), 0) > 0;
            }
            catch
            { }
            return false;
        }
        /// <summary>
        /// 某门店是否允许某商品条码享受某促销单的优惠（即检测 门店“品牌-排除清单” 有没有该商品)
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="itemId"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public bool IsInOutsideItemsByBranch(string branchId, string itemId, string barcode)
        {
            // Answers per branch rather than per sheet: the item counts as excluded when any
            // promotion listing this branch excludes it. A null branchId throws inside the try and
            // gives false.
            try
            {
                var param = new SQLiteParameter[]
                {
                    new SQLiteParameter("@BranchId", "%," + branchId.Trim() + ",%"),
                    new SQLiteParameter("@ItemId", itemId ?? ""),
                    new SQLiteParameter("@Barcode", barcode ?? ""),
                };
                // Branch "05" matches b.BranchId ",03,05,", but not an empty BranchId. The WHERE
                // test on b.BranchId also drops exclusion rows whose sheet no longer exists.
                return BaseUtil.VarToInt(SQLiteHelper.ExecuteScalar_Base(@"SELECT count(1) FROM PromotionOutsideItem a LEFT JOIN Promotion b ON a.SheetId = b.id 
                                                    WHERE b.BranchId like @BranchId AND a.ItemId= @ItemId AND a.Barcode = @Barcode", param), 0) > 0;
            }
            catch
            { }
            return false;
        }
        #endregion
        #region 品类-会员折扣
        /// <summary>
        /// 核对该品类折扣
        /// </summary>
        /// <param name="mainVip"></param>
        /// <returns>返回匹配的折扣促销单ID，未找到返回Empty</returns>
        public string GetItemPLcategory(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double plprice, ref bool isPXLimit, ref bool isVipDiscount)
        {
            string returnPLId = string.Empty;
            // Same gate as the brand lookup, here for category codes 4 and 26.
            if (promotionWayDt.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "4" || a["PromotionFun"].ToString() == "26").ToList().Count() == 0)
                return returnPLId;
            try
            {
                DateTime newDate = DateTime.Now;


                string viewClsId = string.Empty;
                if (mainVip != null && mainVip.VipClsMode != null)
                {
                    viewClsId = mainVip.VipClsMode.Id;
                }

                // The item class is prefixed with a comma, e.g. ",010203". An entry class "0102"
                // builds the pattern '%,0102%' and matches, while "02" builds '%,02%' and does
                // not. So an entry applies when its class is a leading part of the item's class.
                // Ordering by length(B.ItemClsId) DESC picks the most specific class first, then
                // the newest approval.
                string SQL2 = string.Format(@"SELECT  A.Id, B.Discount,A.VipDiscountFlag  
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                         FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                              WHERE  A.PromotionModel='1' AND PromotionFun='4'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
	                                                        AND A.BeginTime<=@BeginTime
	                                                        AND A.EndTime>=@EndTime    
	                                                        AND @ItemClsId like '%,'||RTRIM(b.ItemClsId)||'%'
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY  length(B.ItemClsId) DESC,ApproveDate desc  LIMIT 1   ", "," + itemObj.ItemClsId);


                List<SQLiteParameter> Param = new List<SQLiteParameter>();
                Param.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
                Param.Add(new SQLiteParameter("@VipClsId", viewClsId ?? ""));
                Param.Add(new SQLiteParameter("@BeginDate", newDate.ToString("yyyy-MM-dd")));
                Param.Add(new SQLiteParameter("@EndDate", newDate.ToString("yyyy-MM-dd")));
                Param.Add(new SQLiteParameter("@WeekDay", newDate.DayOfWeek.ToString("d")));
                Param.Add(new SQLiteParameter("@Day", "%," + newDate.Day.ToString() + ",%"));
                Param.Add(new SQLiteParameter("@BeginTime", newDate.ToString("HHmm")));
                Param.Add(new SQLiteParameter("@EndTime", newDate.ToString("HHmm")));
                // A null ItemClsId becomes just ",". Only entries with an empty ItemClsId then
                // match ('%,%').
                Param.Add(new SQLiteParameter("@ItemClsId", "," + itemObj.ItemClsId));
                var PLDT = SQLiteHelper.ExecuteDataTable_Base(SQL2, Param.ToArray());

                // Items whose ValuationFlag is not "0" also try code 26, with per-entry
                // StartTime/EndTime whose colons are removed, so "08:30" compares as "0830". A
                // code-26 match replaces the code-4 result.
                if (itemObj.ValuationFlag != "0") //称重商品需取消时间判断
                {//以商品资料原价计算满足品牌的优惠
                    string SQL = string.Format(@"SELECT  A.Id, B.Discount,A.VipDiscountFlag  
                                                        ,A.PromotionFlag as PromotionDest
                                                        ,A.VipJoinTimesPreDay
                                                        ,A.VipJoinTimesPreMonth
                                                        FROM Promotion A
	                                                      LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                              WHERE  A.PromotionModel='1' AND PromotionFun='26'	
	                                                        AND (A.BranchId ='' OR A.BranchId LIKE @BrandId )		
	                                                        AND A.VipClsId LIKE (CASE WHEN A.PromotionFlag = '2' THEN @VipClsId WHEN A.PromotionFlag = '1' THEN '%,' || @VipClsId || ',%' ELSE '' END)          
	                                                        AND A.BeginDate<= datetime(@BeginDate)
	                                                        AND A.EndDate>=datetime(@EndDate)
	                                                        AND " + PromotionDayFliter + @"
                                                            AND replace(B.StartTime,':','')<=@BeginTime
	                                                        AND replace(B.EndTime,':','')>=@EndTime      
	                                                        AND @ItemClsId like '%,'||RTRIM(b.ItemClsId)||'%'
                                                            AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                                        ORDER BY  length(B.ItemClsId) DESC,ApproveDate desc  LIMIT 1   ", "," + itemObj.ItemClsId);

                    Param = new List<SQLiteParameter>();
                    Param.Add(new SQLiteParameter("@BrandId", "%," + BranchId + ",%"));
                    Param.Add(new SQLiteParameter("@VipClsId", viewClsId ?? ""));
                    Param.Add(new SQLiteParameter("@BeginDate", newDate.ToString("yyyy-MM-dd")));
                    Param.Add(new SQLiteParameter("@EndDate", newDate.ToString("yyyy-MM-dd")));
                    Param.Add(new SQLiteParameter("@WeekDay", newDate.DayOfWeek.ToString("d")));
                    Param.Add(new SQLiteParameter("@Day", "%," + newDate.Day.ToString() + ",%"));
                    Param.Add(new SQLiteParameter("@BeginTime", newDate.ToString("HHmm")));
                    Param.Add(new SQLiteParameter("@EndTime", newDate.ToString("HHmm")));
                    Param.Add(new SQLiteParameter("@ItemClsId", "," + itemObj.ItemClsId));
                    DataTable PLDT2 = SQLiteHelper.ExecuteDataTable_Base(SQL, Param.ToArray());

                    if (PLDT2 != null && PLDT2.Rows.Count > 0)
                        PLDT = PLDT2;
                }

                // With no matching sheet, the empty Id is returned and plprice, isPXLimit and
                // isVipDiscount keep their incoming values.
                if (PLDT != null && PLDT.Rows.Count > 0)
                {
                    returnPLId = PLDT.Rows[0]["Id"].ToString();
                    if (mainVip != null)
                    {
                        string PromotionDest = PLDT.Rows[0]["PromotionDest"].ToString().Trim();
                        string VipJoinTimesPreDay = PLDT.Rows[0]["VipJoinTimesPreDay"].ToString().Trim();
                        string VipJoinTimesPreMonth = PLDT.Rows[0]["VipJoinTimesPreMonth"].ToString().Trim();

                        // Same limit rule as the brand lookup: true only for a member on a
                        // PromotionFlag "1" sheet with a non-zero daily or monthly join count.
                        if (PromotionDest != "1")
                            isPXLimit = false;
                        else
                        {
                            if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0")
                                isPXLimit = false;
                            else
                                isPXLimit = true;
                        }
                    }
                    else
                        isPXLimit = false;

                    // An excluded item returns no Id and leaves plprice unchanged.
                    if (IsInOutsideItems(returnPLId, itemObj.Id.Trim(), itemObj.BarCode.Trim()))//是否在排除清单中
                    {
                        return string.Empty;
                    }

                    // As with brands, the category price is retail times the entry Discount, e.g.
                    // 50 × 0.9 = 45.
                    plprice = itemObj.RetailPrice * Convert.ToDouble(PLDT.Rows[0]["Discount"].ToString());

                    //只有打勾的单才能再打品类会员折扣
                    string VipDiscountFlag = PLDT.Rows[0]["VipDiscountFlag"].ToString();
                    // The category member discount follows the brand rules. With IsYs false and
                    // PreferentialType 1 to 3, the class discount is stacked with MinRetailPrice
                    // as a floor and the method returns inside. Otherwise the price is recomputed
                    // from itemSellPrice when Discount is positive.
                    if (mainVip != null && itemObj != null && !mainVip.Balance_Discount_Disabled && VipDiscountFlag == "1")
                    {//非禁止称重抹零时进行会员折扣计算
                        if (!IsYs)
                        {
                            if (mainVip.VipClsMode?.PreferentialType == "1"
                            || mainVip.VipClsMode?.PreferentialType == "2"
                            || mainVip.VipClsMode?.PreferentialType == "3")
                            {
                                double vdiscount = getNewDiscount(mainVip, itemObj);
                                if (viewClsId.Length > 0 && vdiscount > 0 && itemObj.POSDiscountFlag == "1" && plprice > itemObj.MinRetailPrice)
                                {
                                    // For example, plprice 45 and vdiscount 0.8 give 36; a
                                    // MinRetailPrice of 40 lifts it to 40 without setting
                                    // isVipDiscount.
                                    if (itemObj.MinRetailPrice > plprice * vdiscount && (itemObj.MinRetailPrice) > 0)
                                        plprice = itemObj.MinRetailPrice;
                                    else
                                    {
                                        plprice = plprice * vdiscount;
                                        isVipDiscount = true;
                                    }
                                }
                                return returnPLId;
                            }
                        }
                        // Overwrites the retail-based price with the caller's sell price times
                        // Discount, e.g. 42 × 0.9 = 37.8, and marks the member discount as used.
                        if (Convert.ToDouble(PLDT.Rows[0]["Discount"].ToString()) > 0)
                        {
                            plprice = itemSellPrice * Convert.ToDouble(PLDT.Rows[0]["Discount"].ToString());
                            isVipDiscount = true;
                        }

                    }
                }

            }
            catch (Exception er)
            {
                throw er;
            }
            // Returns the matched category sheet Id, or an empty string when nothing matched.
            return returnPLId;

        }

        #endregion
        #endregion
    }
}

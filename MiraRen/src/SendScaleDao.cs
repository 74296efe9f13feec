/*
 * Builds the item list for scales at one branch: items whose ValuationFlag is 1 or 2, optionally
 * narrowed by class prefix or barcode, limited to the branch's manage scope, each with
 * branch-level prices and the current promotion price. GetItemPlu composes the SQL from a
 * correlated promotion subquery and a scope table name taken from CommonDao. It binds parameters
 * derived from the current local time, reads from the base database, then caps PromotionPrice in
 * the returned rows.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 秤单 dao
    /// </summary>
    public class SendScaleDao : SQLiteHelper
    {
        public SendScaleDao()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 单品
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="ItemClsId"></param>
        /// <param name="BarCode"></param>
        /// <returns></returns>
        public DataTable GetItemPlu(string BranchId, string ItemClsId, string BarCode)
        {
            // The returned name is spliced into the SQL by string.Format as table c, which
            // supplies the scope's ItemId values.
            string BranchManageScopeEntry = CommonDao.GetBranchManageScopeEntryStr(BranchId);

            // Correlated per item through B.ItemId=item.Id: picks the most recent promotion by
            // OperDate that is effective and approved, has one of the listed PromotionFun values,
            // covers this branch and matches today's date, weekday and time; with no match it
            // yields NULL, which the outer ifnull turns into '0'.
            string SubSql = "(SELECT   cast( B.PromotionPrice as text)  FROM Promotion A\r\n                                                LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'\r\n                                               WHERE  (PromotionFun='24' or PromotionFun='6' or PromotionFun='25' or PromotionFun='26' or PromotionFun='27' or PromotionFun='52')\t\t\r\n                                                   AND (A.BranchId ='' OR A.BranchId LIKE @_BrandId )\t\r\n                                                   AND (A.PromotionFlag=='0' OR A.PromotionFlag=='2' )  \r\n\t                                               AND A.BeginDate<= datetime(@BeginDate)\r\n\t                                               AND A.EndDate>=datetime(@EndDate)\r\n\t                                               AND substr(A.WeekdayStr, @WeekDay+1 ,1)='1'\r\n                                                   AND (ifnull(A.BeginTime,'0000')<=@BeginTime)\r\n\t                                               AND (ifnull(A.EndTime,'2359')>=@EndTime)   \r\n                                                   AND (ifnull(B.StartTime,'')<='' or ifnull(B.StartTime,'00:00')<=@StartTime)\r\n\t                                               AND (ifnull(B.EndTime,'')<='' or ifnull(B.EndTime,'23:59')>=@StopTime)  \r\n\t                                               AND B.ItemId=item.Id      \r\n                                                       AND A.EffectFlag=1 AND A.ApproveFlag=1\r\n\t                                               ORDER BY OperDate DESC  LIMIT 1  )";

            // Retail price falls back to Item when ItemBranch has no row or a NULL price; VIP
            // price also falls back when the branch value is 0. An empty Branch.ManageScope lets
            // every item through; otherwise the item Id or its ParentId must appear in the scope
            // table.
            string sql = string.Format(@"SELECT ValuationFlag
                                   ,ifnull({0},'0')  as PromotionPrice 
	                               ,item.Barcode as ItemScaleCode
	                               ,item.Id as itemid
                                   ,item.Barcode as barcode
                                   ,item.Name as name
                                   ,item.SubName as SubName 
                                   , CAST(case when ItemBranch.retailprice IS NOT NULL then ItemBranch.retailprice else item.RetailPrice end AS TEXT ) as retailprice 
                                   , CAST(case when ItemBranch.vipprice IS NOT NULL and ItemBranch.vipprice <> 0 then ItemBranch.vipprice else item.VipPrice end AS TEXT ) as vipprice
                                   ,item.ItemClsId,itemcls.Name as itemclsname 
                                   ,item.ItemStatus as ItemStatus 
                                   ,item.ShelfLife as ShelfLife 
			                       ,Unit.Name as UnitName
			                        FROM Item   left join Unit on Item.UnitId = Unit.Id
                                      LEFT JOIN ItemBranch ON item.Id= ItemBranch.ItemId and ItemBranch.branchid=@BranchId
			                          INNER JOIN ItemCls ON ItemCls.Id=Item.ItemClsId
		                            WHERE ( item.ValuationFlag='1' OR Item.ValuationFlag='2')
		                               AND Item.ItemStatus not in ('2','4')
		                               and ((SELECT ManageScope FROM Branch WHERE Id=@BranchId )=''
				                            OR 
				                            ( Item.Id IN( SELECT ItemId FROM Branch a
							                                            LEFT join BranchManageScope b ON a.ManageScope=b.Id
							                                            LEFT JOIN {1} c ON b.Id=c.ScopeId
																		    WHERE a.Id=@BranchId  ) )
                                            or 
                                            (Item.ParentId IN( SELECT ItemId FROM Branch a
							                                            LEFT join BranchManageScope b ON a.ManageScope=b.Id
							                                            LEFT JOIN {1} c ON b.Id=c.ScopeId
																		    WHERE a.Id=@BranchId ))
                                            ) ", SubSql, BranchManageScopeEntry);
            if (!string.IsNullOrEmpty(ItemClsId))
            {
                // Prefix match: '01' is bound below as '01%', so every class Id starting with 01
                // matches.
                sql += " and item.ItemClsId like @ItemClsId";
            }
            if (!string.IsNullOrEmpty(BarCode))
            {
                sql += " and item.Barcode=@BarCode";
            }


            // One timestamp feeds every time parameter so the date, weekday and time checks agree
            // with each other.
            DateTime date = DateTime.Now;

            List<SQLiteParameter> paramList = new List<SQLiteParameter>();
            // Both bounds are today's date; datetime() turns it into midnight, so a promotion must
            // begin by today's midnight and end no earlier than it.
            paramList.Add(new SQLiteParameter("@BeginDate", date.ToString("yyyy-MM-dd")));
            paramList.Add(new SQLiteParameter("@EndDate", date.ToString("yyyy-MM-dd")));
            // Formatting DayOfWeek with 'd' gives 0 for Sunday through 6 for Saturday; the SQL
            // adds 1 because substr is 1-based, so Wednesday (3) reads the 4th character of
            // WeekdayStr.
            paramList.Add(new SQLiteParameter("@WeekDay", date.DayOfWeek.ToString("d")));
            // Header times compare as four-digit text, so 14:05 gives '1405', while entry times
            // use '14:05'; text comparison holds because hours and minutes are zero-padded.
            paramList.Add(new SQLiteParameter("@BeginTime", date.ToString("HHmm")));
            paramList.Add(new SQLiteParameter("@EndTime", date.ToString("HHmm")));
            paramList.Add(new SQLiteParameter("@StartTime", date.ToString("HH:mm")));
            paramList.Add(new SQLiteParameter("@StopTime", date.ToString("HH:mm")));
            paramList.Add(new SQLiteParameter("@BranchId", BranchId));
            // Matches a header whose BranchId contains this Id between commas, so branch 12 gives
            // '%,12,%'; a header with an empty BranchId applies to every branch.
            paramList.Add(new SQLiteParameter("@_BrandId", "%," + BranchId + ",%"));
            if (!string.IsNullOrEmpty(ItemClsId))
            {
                paramList.Add(new SQLiteParameter("@ItemClsId", ItemClsId + "%"));
            }
            if (!string.IsNullOrEmpty(BarCode))
            {
                paramList.Add(new SQLiteParameter("@BarCode", BarCode));
            }

            DataTable tTable = ExecuteDataTable_Base(sql, paramList.ToArray());

            foreach (DataRow row in tTable.Rows) {
                // PromotionPrice is '0' when no promotion matched.
                var _PromotionPrice = Convert.ToDecimal(row["PromotionPrice"]);
                var _retailprice = Convert.ToDecimal(row["retailprice"]);
                // Caps the promotion price so it never exceeds retail: with retail 12.50, a
                // promotion of 0 or 15 becomes 12.50 while 9.90 stays.
                if(_PromotionPrice == 0 || _PromotionPrice > _retailprice)
                    row["PromotionPrice"] = _retailprice.ToString();
            }
             
            return tTable;
        }
  
    }
}

/*
 * Reads recharge schemes and reserved-item lists from SQLite. It builds SQL that filters on
 * branch, date and flags, binds the caller's values as parameters, and hands the SQL to
 * SQLiteHelper's base execute methods. GetList returns a DataTable with one row per scheme for
 * display. GetRechargeSchemeEntryList maps every stored row of one scheme into
 * RechargeSchemeManage objects. ValidateUnDepositItem reads only the distinct item and use-count
 * pairs of a scheme. Each DAO constructor sets the base connection string first, so the query
 * methods on that instance run after it.
 */
using Quanerel.Core;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace MiraRen
{
    public class RechargeSchemeManageDao : SQLiteHelper
    {
        public RechargeSchemeManageDao()
        {
            // Runs once per instance, before any of the query methods below can be called on it.
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 获取充值方案列表信息
        /// </summary>
        /// <param name="branchId">门店ID</param>
        /// <returns></returns>
        public DataTable GetList(string vipClsId,string VipClsCardFlag,string branchId)
        {
            // PresentAmt is a text column whose meaning depends on PresentType. For '0' it is the
            // money amount. For '2' it is the points, so a type-2 row with PresentIntegral 50
            // shows "50". For '1' it is the comma-joined names of every GiftTicketCls whose Id
            // occurs in the concatenated giftticketclsId values of all rows sharing this SchemeId.
            // IsOnline is always the literal '0'.
            string sql = @" select rtrim(a.SchemeId) as Id,
                                     rtrim(a.SchemeName) as Name,
                                     b.Name as VipCls,
                                     a.RechargeAmt,
                                     a.PresentType as PresentTypeId,
                                     (case a.PresentType 
                                      when '0' then '金额'
                                      when '1' then '券'
                                      when '2' then '积分' 
                                      else '无' end) as PresentTypeName, 
                                     (case a.PresentType 
                                      when '0' then cast(a.PresentAmt as text) 
                                      when '1' then (select GROUP_CONCAT(Name) as Name  
                                                       from GiftTicketCls 
                                                      where charindex(Id,
                                         ( select GROUP_CONCAT(giftticketclsId) as Name 
                                             from RechargeSchemeManage 
                                            where SchemeId = a.SchemeId )) >0)
                                      when '2' then cast(a.PresentIntegral as text) 
                                      else cast(a.PresentAmt as text) end) as PresentAmt,
                                      a.VipClsCardFlag,
                                      '0' as IsOnline    
                                from RechargeSchemeManage a
                           left join vipcls  b 
                                  on b.Id=a.vipclsid 
                          where datetime(a.BeginDate) <= datetime('{0}')
                            and datetime(a.EndDate) >= datetime('{1}') 
                            and a.EffectFlag='1' 
                            and (rtrim(a.BranchId)=@branchId or rtrim(a.BranchId)='*') ";

            // The date has no time part, so datetime() turns it into midnight of today. A scheme
            // ending later today still passes, while one whose BeginDate holds a time later today
            // does not.
            string date = DateTime.Now.ToString("yyyy-MM-dd");

            // Both placeholders get the same day string. The branch and filter values below go in
            // as parameters instead.
            sql = string.Format(sql, date, date);

            List<SQLiteParameter> paramList = new List<SQLiteParameter>();
            // Rows whose trimmed BranchId is '*' apply to every branch and are returned alongside
            // the caller's own branch rows.
            paramList.Add(new SQLiteParameter("@branchId", branchId));

            // Only an empty string skips the class filter. A null vipClsId still adds it, and the
            // null parameter makes the LIKE test null, so then only schemes with an empty or null
            // class list remain.
            if (vipClsId != "")
            {
                // A scheme with no class list applies to all classes. Otherwise the id must appear
                // between commas, a leading comma being added to the list, so "12" matches "3,12,"
                // but not "112,". The list must end with a comma for its last id to match.
                sql += " and (length(a.VipClsIdStr)=0 or a.VipClsIdStr is null or (',' || a.VipClsIdStr) like ('%,' || @vipClsId || ',%'))";
                paramList.Add(new SQLiteParameter("@vipClsId", vipClsId));
            }

            if (VipClsCardFlag != "")
            {
                // Same rule as the class filter: an empty string leaves schemes of every card flag
                // in the result.
                sql += " and a.VipClsCardFlag=@VipClsCardFlag";
                paramList.Add(new SQLiteParameter("@VipClsCardFlag", VipClsCardFlag));
            }
            // A scheme may be stored as several rows, so grouping returns one line per SchemeId.
            // SQLite takes the ungrouped columns from one row of each group.
            sql += " group by a.SchemeId";
            return ExecuteDataTable_Base(sql, paramList.ToArray());
        }


        /// <summary>
        /// 根据SchemeId 获取列表信息
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<RechargeSchemeManage> GetRechargeSchemeEntryList(string Id,string branchId)
        {
            List<RechargeSchemeManage> VipUnDepItemList = new List<RechargeSchemeManage>();
            // One object per stored row of the scheme, filtered on EffectFlag and branch like
            // GetList. The left join leaves ItemName empty when the row has no matching item. A
            // null GiftBeginValidDays becomes 1. The '*' test here compares BranchId untrimmed,
            // unlike the rtrim used for @branchId.
            string sql = @" select BranchId,
                                     SchemeId,
                                     SchemeName,
                                     VipClsId,
                                     RechargeAmt,
                                     PresentAmt,
                                     Validate,
                                     BeginDate,
                                     EndDate,
                                     ItemId,
                                     item.[Name] as ItemName,  
                                     UseCounter,
                                     RechargeSchemeManage.Memo,
                                     VipClsCardFlag,
                                     PresentType,
                                     PresentIntegral,
                                     GiftTicketClsId,
                                     GiftNumber,
                                     GiftValidPeriodFlag,
                                     GiftBeginDate,
                                     GiftEndDate,
                                     ifnull(GiftBeginValidDays,1) as GiftBeginValidDays,
                                     GiftValidDays,
                                     MessageTemplate
                                from RechargeSchemeManage
                          left join item on item.id = RechargeSchemeManage.ItemId
                               where SchemeId = @schemeId and EffectFlag='1' and (rtrim(RechargeSchemeManage.BranchId)=@branchId or RechargeSchemeManage.BranchId='*')";
            SQLiteParameter[] parameters = new SQLiteParameter[]
            {
                new SQLiteParameter("@schemeId", Id),
                new SQLiteParameter("@branchId", branchId)
            };
            // The using block disposes the reader even if mapping a row throws part way through
            // the loop.
            using (IDataReader dataReader = SQLiteHelper.ExecuteReader_Base(sql, parameters))
            {
                while (dataReader.Read())
                {
                    RechargeSchemeManage rechargeEntry = new RechargeSchemeManage();

                    rechargeEntry.BranchId = GetString(dataReader["BranchId"]);
                    rechargeEntry.SchemeId = GetString(dataReader["SchemeId"]);
                    rechargeEntry.SchemeName = GetString(dataReader["SchemeName"]);
                    rechargeEntry.VipClsId = GetString(dataReader["VipClsId"]);
                    rechargeEntry.RechargeAmt = GetString(dataReader["RechargeAmt"]);
                    rechargeEntry.PresentAmt = GetString(dataReader["PresentAmt"]);
                    rechargeEntry.Validate = GetString(dataReader["Validate"]);
                    rechargeEntry.BeginDate = GetString(dataReader["BeginDate"]);
                    rechargeEntry.EndDate = GetString(dataReader["EndDate"]);
                    rechargeEntry.ItemId = GetString(dataReader["ItemId"]);
                    rechargeEntry.ItemName = GetString(dataReader["ItemName"]);
                    // UseCounter, GiftNumber and GiftBeginValidDays are read as integers. The
                    // other fields, amounts and dates included, stay strings.
                    rechargeEntry.UseCounter = GetInt32(dataReader["UseCounter"]);
                    rechargeEntry.Memo = GetString(dataReader["Memo"]);
                    rechargeEntry.VipClsCardFlag = GetString(dataReader["VipClsCardFlag"]);
                    rechargeEntry.PresentType = GetString(dataReader["PresentType"]);
                    rechargeEntry.PresentIntegral = GetString(dataReader["PresentIntegral"]);
                    rechargeEntry.GiftTicketClsId = GetString(dataReader["GiftTicketClsId"]);
                    rechargeEntry.GiftNumber = GetInt32(dataReader["GiftNumber"]);
                    rechargeEntry.GiftValidPeriodFlag = GetString(dataReader["GiftValidPeriodFlag"]);
                    rechargeEntry.GiftBeginDate = GetString(dataReader["GiftBeginDate"]);
                    rechargeEntry.GiftEndDate = GetString(dataReader["GiftEndDate"]);
                    rechargeEntry.GiftBeginValidDays = GetInt32(dataReader["GiftBeginValidDays"]);
                    rechargeEntry.GiftValidDays = GetString(dataReader["GiftValidDays"]);
                    rechargeEntry.MessageTemplate = GetString(dataReader["MessageTemplate"]);
           

                    VipUnDepItemList.Add(rechargeEntry);
                }
            }
            return VipUnDepItemList;
        }
        /// <summary>
        /// 根据条件验证非储值项目
        /// </summary>
        /// <param name="SchemeId"></param>
        /// <returns></returns>
        public List<RechargeSchemeManage> ValidateUnDepositItem(string SchemeId)
        {
            // Unlike the methods above, there is no EffectFlag, date or branch filter here.
            // DISTINCT folds identical (SchemeId, ItemId, UseCounter) triples, so a scheme whose
            // two branch rows both give item X with count 5 yields one entry.
            string sql = "select distinct SchemeId,Itemid,UseCounter from Rechargeschememanage where SchemeId=@schemeId";
            SQLiteParameter[] parameters = new SQLiteParameter[] { new SQLiteParameter("@schemeId", SchemeId) };
            
            List<RechargeSchemeManage> VipItemList = new List<RechargeSchemeManage>();
            using (IDataReader dataReader = SQLiteHelper.ExecuteReader_Base(sql, parameters))
            {
                while (dataReader.Read())
                {
                    RechargeSchemeManage rechargeMg = new RechargeSchemeManage();

                    rechargeMg.SchemeId = SQLiteHelper.GetString(dataReader["Schemeid"]);
                    rechargeMg.ItemId = SQLiteHelper.GetString(dataReader["Itemid"]);
                    rechargeMg.UseCounter = SQLiteHelper.GetInt32(dataReader["UseCounter"]);
           
                   
                    VipItemList.Add(rechargeMg);
                }
            }
            return VipItemList;
        }
    }
}

/*
 * Wraps database reads and writes for a shop back end: operator logs, member and customer checks,
 * gift ticket registration and redemption, credit and allied shop debt, delivery cost, stock
 * checks, and retail deposit queries. Every method is static and goes through the shared CityDb()
 * helper. Ad hoc SQL is built by string concatenation with values passed through SqlText, while
 * some writes use named parameters and a few calls go to stored procedures through a Hashtable.
 * Methods that add parameters clear them before and after use, because the parameter list lives on
 * the shared helper between calls. The gift ticket writers wrap their loops in one transaction
 * each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Quanerel.Core;
using ElleRio;
using Sheet = ElleRio.Sheet;
namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal; for example
        /// a'b becomes a''b. A null input is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes one operator log row built from the data dictionary and returns true on success.
        /// A null dictionary writes nothing and still returns true.
        /// </summary>
        public static bool InsertUserLog(Dictionary<string, string> data, string BranchId)
        {
            bool flag = false;
            try
            {
                if (data != null)
                {
                    // The indexer throws when a key is missing, so every one of these seven keys
                    // must be present; the exception lands in the catch and the method returns
                    // false.
                    string funId = BaseUtil.VarToStr(data["funid"]);
                    string operId = BaseUtil.VarToStr(data["operid"]);
                    string OperDate = BaseUtil.VarToStr(data["operdate"]);
                    string Sole = BaseUtil.VarToStr(data["Sole"]);
                    double sum = BaseUtil.VarToFloat(data["sum"]);
                    string logInfo = BaseUtil.VarToStr(data["loginfo"]);
                    string DutyTime = BaseUtil.VarToStr(data["DutyTime"]);

                    // A FunId containing "ItemHold" is an upsert keyed on Sole plus OperDate, and
                    // a repeat call for the same pair only replaces LogInfo. Any other FunId
                    // always inserts a new row.
                    if (funId.Contains("ItemHold"))
                    {
                        string strSql = string.Format(@"
                        IF EXISTS (SELECT 1 FROM UserLog WHERE Sole = @Sole and OperDate=@OperDate) 
                            update UserLog set LogInfo=@LogInfo where Sole=@Sole and OperDate=@OperDate
                        else
                            INSERT INTO UserLog (FunId,operId,BranchId,OperDate,Sum,LogInfo,Sole,DutyTime) VALUES(@FunId,@operId,@BranchId,@OperDate,@Sum,@LogInfo,@Sole,@DutyTime)");
                        // Parameters are cleared first so values left on the shared helper by an
                        // earlier caller do not leak into this statement.
                        CityDb().ClearParameters();
                        CityDb().AddStrP("@FunId", funId);
                        CityDb().AddStrP("@BranchId", BranchId);
                        CityDb().AddStrP("@operId", operId);
                        CityDb().AddDateP("@OperDate", BaseUtil.VarToDate(OperDate));
                        // Sum is bound as the string form of the double, not as a numeric
                        // parameter.
                        CityDb().AddStrP("@Sum", sum.ToString());
                        CityDb().AddStrP("@LogInfo", logInfo);
                        CityDb().AddStrP("@Sole", Sole);
                        CityDb().AddStrP("@DutyTime", DutyTime);
                        CityDb().Exec(strSql);
                        CityDb().ClearParameters();
                    }
                    else
                    {
                        string strSql = string.Format(@"INSERT INTO UserLog (FunId,operId,BranchId,OperDate,Sum,LogInfo,Sole,DutyTime) VALUES(@FunId,@operId,@BranchId,@OperDate,@Sum,@LogInfo,@Sole,@DutyTime)");
                        CityDb().ClearParameters();
                        CityDb().AddStrP("@FunId", funId);
                        CityDb().AddStrP("@BranchId", BranchId);
                        CityDb().AddStrP("@operId", operId);
                        CityDb().AddDateP("@OperDate", BaseUtil.VarToDate(OperDate));
                        CityDb().AddStrP("@Sum", sum.ToString());
                        CityDb().AddStrP("@LogInfo", logInfo);
                        CityDb().AddStrP("@Sole", Sole);
                        CityDb().AddStrP("@DutyTime", DutyTime);
                        CityDb().Exec(strSql);
                        CityDb().ClearParameters();
                    }
                }
                flag = true;
            }
            catch
            {
                // Any failure, including a missing dictionary key or a date that cannot be
                // converted, rolls back on the shared helper and reports false instead of
                // throwing.
                CityDb().RollBackTrans();
                flag = false;
            }
            return flag;
        }


        /// <summary>
        ///  是否存在会员手机号
        /// </summary>
        /// <param name="VipId">会员id</param>
        /// <param name="Mobile">手机号</param>
        /// <returns>是否存在true存在，false不存在</returns>
        public static bool IsExistMobile(string vipId, string mobile)
        {
            // Counts members other than vipId that carry the same mobile, so a member's own number
            // does not count against them. For example, if only vipId itself holds the number, the
            // count is 0 and the result is false.
            string sqlstr = "select  count(Id) from dbo.Vip where Mobile='" + SqlText(mobile) + "' and Id!='" + SqlText(vipId) + "'";
            int count = BaseUtil.VarToInt(CityDb().GetScalar(sqlstr));
            return count > 0 ? true : false;
        }

        /// <summary>
        /// 根据选项编号取得选项名称
        /// </summary>
        /// <param name="vipClsCardFlag">选项编号</param>
        /// <returns>选项名称</returns>
        public static string GetVipClsCardFlagName(string vipClsCardFlag)
        {
            // Looks the code up in the shared dictionary table under the VipClsCardFlag type and
            // returns its OptionName as a string.
            string sqlstr = "select OptionName from dbo.DictTable where DictType ='VipClsCardFlag' and OptionId='" + SqlText(vipClsCardFlag) + "'";
            return BaseUtil.VarToStr(CityDb().GetScalar(sqlstr));
        }

        /// <summary>
        ///  退货时查询零售单
        /// </summary>
        /// <param name="RetailId">零售单</param>
        /// <param name="StorageId">小票编号</param>
        /// <returns></returns>
        public static DataSet SearchReturnRetail(string RetailId, string StorageId)
        {
            DataSet da = null;
            try
            {
                // The stored procedure receives both values as named parameters through the
                // Hashtable; the result is returned as the procedure's DataSet.
                Hashtable hsParam = new Hashtable();
                hsParam["RetailId"] = RetailId;
                hsParam["StorageId"] = StorageId;
                da = CityDb().GetDataSet(hsParam, "Pr_Search_ReturnRetail");
            }
            catch (Exception e)
            {
                throw e;
            }
            return da;
        }

        public static bool IsExistCustId(string custId)
        {
            string strSql = "select 1 from CustomerDb where CustId='" + SqlText(custId) + "'";
            // This lookup goes through CityDb("default") rather than CityDb(), so it reads
            // CustomerDb over that named connection.
            int count = BaseUtil.VarToInt(CityDb("default").GetScalar(strSql));
            return count > 0;
        }

        /// <summary>
        /// Returns a status string: "0" when the retail sheet exists and Amount and VipId both
        /// match, "1" when the sheet exists but either value differs, and "2" when no sheet has
        /// that id. For example, a known sheet checked with a wrong amount yields "1".
        /// </summary>
        public static string IsExistRetailId(string sheetId, double Amount, string VipId)
        {
            string strO = "2";
            bool ido = false;
            bool Amounto = false;

            string strSql = "select 1 from Retail where Id='" + SqlText(sheetId) + "' ";
            ido = BaseUtil.VarToInt(CityDb().GetScalar(strSql)) > 0;
            // Amount is inserted by the double's default string form, so the match depends on the
            // stored value being equal to that text once SQL Server converts it.
            strSql = "select 1 from Retail where Id='" + SqlText(sheetId) + "' and Amount = " + Amount + " and Vipid = '" + SqlText(VipId) + "' ";
            Amounto = BaseUtil.VarToInt(CityDb().GetScalar(strSql)) > 0;
            if (ido && Amounto)
            {
                strO = "0";
            }
            if (ido && !Amounto)
            {
                strO = "1";
            }
            return strO;
        }
        public static void UpLoadPosVersion(string branchId, string posId, string currentVersion)
        {
            // Stores the reported version on the POS row that matches both branch and POS id; if
            // no row matches, nothing changes and no error is raised.
            string sqlstr = "update POS set PosVersion='" + SqlText(currentVersion) + "' where BranchId='" + SqlText(branchId) + "' and POSId='" + SqlText(posId) + "'";
            CityDb().Exec(sqlstr);
        }

        /// <summary>
        /// 掌通会是否有赊销权限
        /// </summary>
        /// <param name="vipId">会员Id</param>
        /// <param name="operId">操作员Id</param>
        /// <returns>true有权限  false 没权限</returns>
        public static bool IsCredit(string vipId, string operId)
        {
            // Returns true when the member has any credit sheet with PayStatus '0' or '1' in the
            // branches the operator can see. The branch scope depends on a system setting and on
            // the operator's SuperGrantFlag.
            bool returnValue = false;
            try
            {
                string sqlstr = " select Value from SysSetting where Id='System_Business_Instead' ";
                // A setting value of 0 selects the first query, which scopes by Bi_Fn_Get_Branch
                // with 'Local'. Any other value, such as a missing setting that converts to 0 is
                // not, defers to the operator's grant flag.
                int System_Business_Instead = BaseUtil.VarToInt(CityDb().GetScalar(sqlstr));
                CityDb().ClearParameters();
                sqlstr = " select SuperGrantFlag from Operator where Id='" + SqlText(operId) + "' ";
                int SuperGrantFlag = BaseUtil.VarToInt(CityDb().GetScalar(sqlstr));
                CityDb().ClearParameters();
                string sSql = string.Empty;
                if (System_Business_Instead == 0)
                {
                    sSql = " select 'RT' as Sheet_Type , 	\r\n" +
                                 "\t                            a.* \r\n" +
                                 "                               from VipCreditStatus a,\r\n" +
                                 "                                    Bi_Fn_Get_Branch('Local', '" + SqlText(operId) + "') as OperatorBranch \r\n" +
                                 "                              where a.BranchId=OperatorBranch.Branchid\r\n" +
                                 "                                and a.VipId=" + SqlUtil.GetSQLValue(vipId) + "\r\n" +
                                 "                                and a.PayStatus in('0','1') \r\n" +
                                 "                              order by Sheet_Type ,a.OperDate ";
                }
                else
                {
                    // An operator with SuperGrantFlag 1 sees the member's open credit in every
                    // branch. Any other flag limits the rows to Sys_Fn_Select_OperatorBranch for
                    // that operator.
                    if (SuperGrantFlag == 1)
                    {
                        sSql = " select 'RT' as Sheet_Type , 	\r\n" +
                              "\t                                a.*  \r\n" +
                              "                               from VipCreditStatus a\r\n" +
                              "                              where a.VipId=" + SqlUtil.GetSQLValue(vipId) + "\r\n" +
                              "                                and a.PayStatus in('0','1') \r\n" +
                              "                              order by Sheet_Type ,a.OperDate ";
                    }
                    else
                    {
                        sSql = " select 'RT' as Sheet_Type , 		\r\n" +
                                 "\t                                a.* \r\n" +
                                 "                               from VipCreditStatus a,\r\n" +
                                 "                                    Sys_Fn_Select_OperatorBranch(" + SqlUtil.GetSQLValue(operId) + ") as OperatorBranch\r\n" +
                                 "                              where a.BranchId=OperatorBranch.Branchid\r\n" +
                                 "                                and a.VipId=" + SqlUtil.GetSQLValue(vipId) + "\r\n" +
                                 "                                and a.PayStatus in('0','1') \r\n" +
                                 "                              order by Sheet_Type ,a.OperDate ";
                    }
                }
                DataSet ds = new DataSet();
                // dt starts as an empty table, so if no DataSet comes back the row count below is
                // 0 and the method returns false instead of failing.
                DataTable dt = new DataTable();
                ds = CityDb().GetDateSetByText(sSql);
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
                if (dt.Rows.Count > 0)
                {
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the member and operator ids and reported as "no credit"
                // rather than rethrown.
                MireLio.Common.LogProvider.WriterLog(typeof(BaseInfoServ), "IsCredit", vipId + ";" + operId, ex.Message, ex.StackTrace);
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// 保存赠券活动登记表
        /// </summary>
        /// <param name="pGiftEntityList"></param>
        /// <returns></returns>
        public static bool saveGiftTicketActivityEntry(List<PromotionGiftEntity> pGiftEntityList)
        {
            // Registers every gift ticket id of every entity inside one transaction. An exception
            // rolls back all inserts from this call and is rethrown, so the method either returns
            // true or throws.
            bool bl = false;
            CityDb().BeginTrans();
            try
            {
                foreach (PromotionGiftEntity entity in pGiftEntityList)
                {
                    for (int i = 0; i < entity.GiftIdList.Count(); i++)
                    {
                        string strSql = string.Format(" select COUNT(*) from GiftTicketActivityEntry where GiftTicketId='{0}' ", SqlText(entity.GiftIdList[i]));
                        // An id already in the table is skipped silently, so repeating a call does
                        // not duplicate tickets or change the existing row.
                        if (BaseUtil.VarToInt(CityDb().GetScalar(strSql)) > 0)
                        {
                        }
                        else
                        {
                            // New tickets start with Status '1', which is the only status
                            // GiftUseById accepts for redemption.
                            strSql = string.Format("Insert into GiftTicketActivityEntry\r\n" +
                                                               "(SheetId,GiftTicketId,GiftTicketClsId,Status,SendDate,GiftBeginDate,GiftEndDate,VipId,VipRechargeId) \r\n" +
                                                               "values\r\n" +
                                                               "(@SheetId,@GiftTicketId,@GiftTicketClsId,'1',@SendDate,@GiftBeginDate,@GiftEndDate,@VipId,@VipRechargeId)");
                            CityDb().ClearParameters();
                            CityDb().AddStrP("SheetId", entity.SheetId);
                            CityDb().AddStrP("GiftTicketId", entity.GiftIdList[i]);
                            CityDb().AddStrP("GiftTicketClsId", entity.GiftTicketClsId);
                            // The three dates are parsed with DateTime.Parse and rewritten as
                            // yyyy-MM-dd strings. A value that cannot be parsed throws and rolls
                            // back the whole batch.
                            CityDb().AddStrP("SendDate", DateTime.Parse(entity.SendDate).ToString("yyyy-MM-dd"));
                            CityDb().AddStrP("GiftBeginDate", DateTime.Parse(entity.GiftBeginDate).ToString("yyyy-MM-dd"));
                            CityDb().AddStrP("GiftEndDate", DateTime.Parse(entity.GiftEndDate).ToString("yyyy-MM-dd"));
                            CityDb().AddStrP("VipId", entity.VipId);
                            CityDb().AddStrP("VipRechargeId", entity.VipRechargeId);
                            CityDb().Exec(strSql);
                            CityDb().ClearParameters();
                        }
                    }
                }
                CityDb().CommitTrans();
                bl = true;
            }
            catch (Exception ex)
            {
                CityDb().RollBackTrans();
                throw ex;
            }
            return bl;
        }

        /// <summary>
        /// 券赠使用
        /// </summary>
        /// <param name="GiftList">赠券ID集合</param>
        /// <param name="VipId">会员Id</param>
        /// <returns></returns>
        public static string GiftUseById(List<string> GiftList, string VipId)
        {
            // Return codes: "2" means every ticket was redeemed. "0" means a ticket id is not
            // registered. "1" means a ticket's status is not '1'. "3" means the update touched no
            // row. The loop stops at the first problem, and then no ticket is redeemed.
            string returnValue = "2";
            CityDb().BeginTrans();
            try
            {
                // An empty list skips the loop, keeps "2" and commits an empty transaction.
                foreach (string giftId in GiftList)
                {
                    string strSql = string.Format(" select status \r\n" +
                                                  "                                                       from GiftTicketActivityEntry \r\n" +
                                                  "                                                      where GiftTicketId='{0}'", SqlText(giftId));
                    DataTable dt = CityDb().GetTable(strSql);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        returnValue = "0";
                        break;
                    }
                    // Only the first row's status is checked; when an id appears on several rows,
                    // the update below still changes all of them.
                    string status = BaseUtil.VarToStr(dt.Rows[0]["status"]);
                    if (status != "1")
                    {
                        returnValue = "1";
                        break;
                    }
                    // Redemption sets status '2' and records the redeeming member on the ticket. A
                    // ticket cannot pass the status check a second time after this.
                    strSql = string.Format("update GiftTicketActivityEntry\r\n" +
                                                    "                                                    set status='2',VipId = '{1}'\r\n" +
                                                    "                                                  where GiftTicketId = '{0}' ", SqlText(giftId), SqlText(VipId));
                    int count = CityDb().Exec(strSql);
                    if (count == 0)
                    {
                        returnValue = "3";
                        break;
                    }
                }
                // Commit happens only when every ticket passed. Any early break rolls back tickets
                // already updated in this call.
                if (returnValue == "2")
                    CityDb().CommitTrans();
                else
                    CityDb().RollBackTrans();
            }
            catch
            {
                // A database exception also rolls back and is rethrown as is.
                CityDb().RollBackTrans();
                throw;
            }
            return returnValue;
        }

        /// <summary>
        /// 获取赠劵Id
        /// </summary>
        /// <param name="sysId"></param>
        /// <param name="posId"></param>
        /// <param name="nowDate"></param>
        /// <returns></returns>
        public static string NowMaxGiftId(string sysId, string posId, string nowDate)
        {
            // Returns the largest existing ticket id that starts with '0' followed by sysId,
            // nowDate and posId. Ids compare as text, so this is the greatest string rather than
            // the greatest number.
            string returnValue = string.Empty;
            try
            {
                // The three parts are joined before quoting, so the prefix is exactly "0" + sysId
                // + nowDate + posId; for example the parts "A", "B" and "C" give the pattern
                // 0ABC%.
                string strSql = string.Format(@"SELECT max(GiftTicketId) 
                                                  FROM GiftTicketActivityEntry 
                                                 WHERE giftticketid like '0{0}%' ", SqlText(sysId + nowDate + posId));
                // The length filter keeps ids of the expected total size: 16 characters with a
                // one-character posId and 17 with a two-character one. Other posId lengths add no
                // length filter.
                if (posId.Length == 1)
                {
                    strSql += " and len(GiftTicketId)=16  ";
                }
                if (posId.Length == 2)
                {
                    strSql += " and len(GiftTicketId)=17 ";
                }
                returnValue = BaseUtil.VarToStr(CityDb().GetScalar(strSql));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }

        public static DataTable GetRetailBranch(string custId = "")
        {
            DataTable dt = new DataTable();
            try
            {
                // Lists branches where POSFlag is not '0' and UseFlag is '1', ordered by id, with
                // Name shown as "[id]name" and the id trimmed.
                string sSql = string.Format(@"select rtrim(a.Id) Id,
		                                               '['+rtrim(a.id)+']'+a.Name Name,
		                                               a.property,
		                                               a.parentid
		                                         from branch a
		                                        where a.POSFlag<>'0'  
			                                          and a.UseFlag='1' 
                                             order by a.Id  ");
                DataSet ds = CityDb().GetDateSetByText(sSql);
                // When no table comes back, the empty DataTable created above is returned instead
                // of null.
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public static bool WcfIsExistsNoUseSheet(string BranchId)
        {
            DataTable dataTable = null;
            // Counts approved transfer-out sheets sent into the branch's AllChildOrgan set from a
            // branch outside that set, where no approved transfer-in names the sheet as its
            // voucher. The result is true when at least one such sheet exists.
            string strSql = string.Format(@" select count(*) from TransferOut 
                                                  where not exists
                                                           (select * from TransferIn 
                                                                    where TransferOut.Id = TransferIn.VoucherId 
                                                                      and TransferIn.ApproveFlag = '1'
                                                            )
                                                    and TransferOut.ApproveFlag = '1' 
                                                    and TransferOut.DestBranchId in (select * from Bi_Fn_Get_Branch('AllChildOrgan','{0}'))
                                                    and TransferOut.BranchId not in (select * from Bi_Fn_Get_Branch('AllChildOrgan','{0}')) ", SqlText(BranchId));
            dataTable = CityDb().GetTable(strSql);
            // The count query always returns one row, so reading row 0, column 0 gives the count.
            return BaseUtil.VarToInt(dataTable.Rows[0][0]) > 0;
        }

        /// <summary>
        /// Returns the unpaid total for an allied shop: the sum of SheetAmt minus the sum of
        /// PaidAmt over its sheets with PayStatus '0' or '1'. Any failure returns 0. The branch
        /// scope follows the same setting and grant-flag rules as IsCredit.
        /// </summary>
        public static double GetAlliedShopSheetNeedPayAmt(string banchId, string operId)
        {
            DataTable dataTable = new DataTable();
            try
            {
                string sqlstr = " select Value from SysSetting where Id='System_Business_Instead' ";
                int System_Business_Instead = BaseUtil.VarToInt(CityDb().GetScalar(sqlstr));
                sqlstr = " select SuperGrantFlag from Operator where Id='" + SqlText(operId) + "' ";
                int SuperGrantFlag = BaseUtil.VarToInt(CityDb().GetScalar(sqlstr));
                string sSql = string.Empty;
                if (System_Business_Instead == 0)
                {
                    // Sheet_Type orders the rows by the first two characters of SheetId: AY is 1,
                    // RO is 2, AF is 3, and PI and any other prefix are 4. Only the ordering
                    // changes; the summed total does not.
                    sSql = " select (case LEFT(a.SheetId,2) when 'AY' then 1 when 'RO' then 2 when 'AF' then 3 when 'PI' then 4 else 4 end) as Sheet_Type , \r\n" +
                                 "                                a.* \r\n" +
                                 "                               from AlliedShopSheetStatus a,\r\n" +
                                 "                            Sys_Fn_Select_OperatorBranch(" + SqlUtil.GetSQLValue(operId) + ") as OperatorBranch\r\n" +
                                 "                              where a.BranchId=OperatorBranch.Branchid\r\n" +
                                 "                                and a.AlliedShopId=" + SqlUtil.GetSQLValue(banchId) + "\r\n" +
                                 "                                and a.PayStatus in('0','1') \r\n" +
                                 "                              order by Sheet_Type ,a.OperDate ";
                }
                else
                {
                    if (SuperGrantFlag == 1)
                    {
                        // For a super-grant operator the shop is matched through Branch.Relation
                        // containing the id wrapped in backslashes, so for id 12 the search text
                        // is \12\. This stops it matching inside a longer id such as 123.
                        sSql = " select (case LEFT(a.SheetId,2) when 'AY' then 1 when 'RO' then 2 when 'AF' then 3 when 'PI' then 4 else 4 end) as Sheet_Type , \r\n" +
                                     "                                    a.* from AlliedShopSheetStatus a\r\n" +
                                     "                               left join Branch b on a.AlliedShopId=b.Id\r\n" +
                                     "                              where charindex('\\" + SqlText(BaseUtil.VarToStr(banchId)) + "\\',b.Relation) > 0   \r\n" +
                                     "                                and a.PayStatus in('0','1') \r\n" +
                                     "                              order by Sheet_Type ,a.OperDate ";
                    }
                    else
                    {
                        sSql = " select (case LEFT(a.SheetId,2) when 'AY' then 1 when 'RO' then 2 when 'AF' then 3 when 'PI' then 4 else 4 end) as Sheet_Type , \r\n" +
                                 "                                    a.* \r\n" +
                                 "                               from AlliedShopSheetStatus a,\r\n" +
                                 "                                    Sys_Fn_Select_OperatorBranch(" + SqlUtil.GetSQLValue(operId) + ") as OperatorBranch,\r\n" +
                                 "                                    Branch b\r\n" +
                                 "                              where a.BranchId=OperatorBranch.Branchid\r\n" +
                                 "                                and a.AlliedShopId=b.Id\r\n" +
                                 "                                and charindex('" + SqlText(BaseUtil.VarToStr(banchId)) + "',b.Relation) > 0\r\n" +
                                 "                                and a.PayStatus in('0','1') \r\n" +
                                 "                              order by Sheet_Type ,a.OperDate ";
                    }
                }
                double needPayAmt = 0;
                dataTable = CityDb().GetTable(sSql);
                // For example, SheetAmt values 100 and 50 with PaidAmt values 30 and 0 give 150 -
                // 30 = 120.
                needPayAmt = DbUtil.SumTable(dataTable, "{0}", "SheetAmt") - DbUtil.SumTable(dataTable, "{0}", "PaidAmt");
                return needPayAmt;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 计算配送费用
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="DestBranchId"></param>
        /// <param name="sheetDetailList"></param>
        /// <param name="SheetType"></param>
        /// <returns></returns>
        public static double GetDeliveryAmtByList(string BranchId, string DestBranchId, List<Sheet.SheetDetail> sheetDetailList, string SheetType)
        {
            // Builds one T-SQL batch that runs the delivery price procedure once per detail line
            // and adds up round(DeliveryUnitFactor * qty * price, 2) in @Amounts. One round trip
            // returns the total, and any error returns 0.
            try
            {
                DataSet dataSet = new DataSet();
                DataTable logicdt = new DataTable();
                StringBuilder sb = new StringBuilder();
                int index = 0;
                foreach (var detail in sheetDetailList)
                {
                    // The format slots do not follow the parameter order: {4} is SheetType and is
                    // passed first to the procedure, followed by BranchId, DestBranchId and
                    // ItemId. For example, factor 6, quantity 2 and price 1.5 add 18.00 to the
                    // total.
                    sb.AppendFormat(@" exec dbo.Dm_Pr_Get_Item_DeliveryPrice '{4}','{0}','{1}','{2}',@DeliveryPrice out 
                                                  select @Amount = round((item.DeliveryUnitFactor*{3}*@DeliveryPrice),2) 
                                                    from dbo.Item  
                                                   where item.Id='{2}'
                                                     set @Amounts = @Amounts + @Amount 
                                                      ", SqlText(BranchId), SqlText(DestBranchId), SqlText(detail.ItemId), detail.ItemQty, SqlText(SheetType));
                    sb.AppendLine(" ");
                    index++;
                    // The closing select is added only after the last detail, so the total is read
                    // once at the end. An empty list adds no select at all.
                    if (index == sheetDetailList.Count) sb.AppendLine(" select @Amounts as 'Amounts' ");
                }
                // The declarations come ahead of the per-item statements because those statements
                // write @Amount and @DeliveryPrice and add to @Amounts.
                string strSql = @" declare @Amounts numeric(14,4),
                                        @Amount numeric(14,4),
                                        @DeliveryPrice numeric(12,4) 
                                    set @Amounts = 0 
                              " + sb.ToString() + @" ";
                dataSet = CityDb().GetDateSetByText(strSql);
                if (dataSet != null && dataSet.Tables != null)
                {
                    //取最后一张表数据
                    logicdt = dataSet.Tables[dataSet.Tables.Count - 1];
                }
                // The last table holds the final select, because that select is the last statement
                // in the batch.
                return BaseUtil.VarToFloat(logicdt.Rows[0]["Amounts"]);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        ///验证门店配送时，库存是否大于0
        /// </summary>
        /// <param name="BranchId">门店编号</param>
        /// <param name="ItemId">商品编号</param>
        /// <param name="ActualQty">现在使用量</param>
        /// <returns></returns>
        public static bool GetNoStockFlag(string BranchId, string ItemId, double ActualQty)
        {
            // A graded item whose ParentId is longer than one character is checked against its
            // parent's stock instead of its own.
            string sqlstr = " select ParentId from Item where Id='" + SqlText(ItemId) + "' and len(Item.ParentId)>1 and Item.GradeItemFlag='1' ";
            string pItemId = BaseUtil.VarToStr(CityDb().GetScalar(sqlstr));
            if (!string.IsNullOrEmpty(pItemId))
            {
                ItemId = pItemId;
            }
            StringBuilder strSql = new StringBuilder();
            // Asks for stock left after taking ActualQty. For example, a stock of 5 and a quantity
            // of 3 gives 2, and the method returns false; a quantity of 8 gives -3, and it returns
            // true.
            strSql.Append(string.Format(" select StockQty - {0} from Stock where BranchId = '{1}' and ItemId = '{2}' ", ActualQty, SqlText(BranchId), SqlText(ItemId)));
            object obj = CityDb().GetScalar(strSql.ToString());
            // No stock row for the branch and item also counts as "no stock" and returns true.
            if (obj == null)
            {
                return true;
            }
            else if (Convert.ToDecimal(obj) >= 0)
            {
                return false;
            }
            else
                return true;   
        }

        /// <summary>
        /// 会员零售预定查询
        /// </summary>
        /// <param name="str">会员ID/预约单ID</param>
        /// <param name="VipId">会员Id</param>
        /// <returns></returns>
        public static DataTable GetVipRetailIndentByStr(string str, out string VipId)
        {
            // Returns the open reservation lines whose remaining quantity, ActualQty minus
            // FinishQty, is above zero. str matches either a member id or a retail sheet id. The
            // member id from the first row is returned through VipId and that column is removed;
            // with no rows, the table is null and VipId is empty.
            VipId = string.Empty;
            DataTable returnTable = null;
            string strSql = string.Format(@" select Retail.Id as retailId,
                                                    RetailIndent.Id as RetailIndentId,
	                                                RTRIM(Item.Id) as itemId,
	                                                Item.Name as itemName,
	                                                Unit.Name as UnitName,
		                                            RetailIndentEntry.ActualQty - ISNULL(RetailIndentEntry.FinishQty,0) as RetailQty,
                                                    RetailIndentEntry.Flowid,
                                                    item.ValuationFlag,
                                                    RTRIM(retail.VipId) as VipId
		                                       from Retail
                                         inner join RetailIndent on Retail.Id = RetailIndent.VoucherId
                                         inner join RetailIndentEntry on RetailIndent.Id = RetailIndentEntry.SheetId
                                         inner join Item on Item.Id = RetailIndentEntry.ItemId
                                         inner join Unit on Item.UnitId = Unit.Id
                                              where (Retail.VipId = '{0}' or retail.Id ='{0}' ) and 
                                                    ISNULL(RetailIndentEntry.FinishQty ,0) < RetailIndentEntry.ActualQty  ", SqlText(str));
            DataSet data = CityDb().GetDateSetByText(strSql);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                returnTable = data.Tables[0];
                VipId = returnTable.Rows[0]["VipId"].ToString();
                // The VipId column is removed so the returned table holds only line data; the
                // member comes back through the out parameter.
                returnTable.Columns.Remove("VipId");
            }
            return returnTable;
        }

        /// <summary>
        /// 零售寄存查询
        /// </summary>
        /// <param name="SheetId">零售单Id</param>
        public static DataTable GetRetailByDeposit(string SheetId)
        {
            // Returns the items of a retail sheet that can still be deposited: quantities are
            // summed per item and barcode, the amounts already deposited against the sheet are
            // subtracted, and only positive balances are kept. The result is null when nothing
            // remains.
            DataTable returnTable = null;
            string strSql = string.Format(@" select *, 
                                                    isnull(t1.ActualQty,0)-(isnull(t2.DActualQty,0)) as BalanceQty 
                                                    from (
                                                    select Retail.Id,
                                                    rtrim(Retail.BranchId) as BranchId,
                                                    rtrim(Retail.VipId) as VipId,
                                                    rtrim(RetailEntry.ItemId) as ItemId,
                                                    rtrim(RetailEntry.Barcode) as Barcode,
                                                    rtrim(Item.Name) as ItemName,
                                                    rtrim(Unit.Name) as UnitName,
                                                    sum(RetailEntry.ActualQty) as ActualQty,                                                    
                                                   isnull(ServesItemFlag,'0') as ServesItemFlag,
                                                   RetailEntry.UnitFactor as UnitFactor,
                                                   Item.CSItemFlag
		                                       from Retail
                                          left join RetailEntry on Id=SheetId
                                          left join Item on Item.Id=RetailEntry.ItemId
                                          left join Unit  on Item.UnitId = Unit.Id
                                              where RetailEntry.PickUpType='0' and Retail.Id='{0}'  and ServesItemFlag <> 1
                                              group by Retail.Id,
                                                    rtrim(Retail.BranchId),
                                                    rtrim(Retail.VipId),
                                                    rtrim(RetailEntry.ItemId),
                                                    rtrim(RetailEntry.Barcode),
                                                    rtrim(Item.Name),
                                                    rtrim(Unit.Name),
                                                    isnull(ServesItemFlag,'0'),
                                                    RetailEntry.UnitFactor,
                                                    Item.CSItemFlag
                                              ) t1 left join (
                                              select Deposit.VoucherId,DepositEntry.ItemId,DepositEntry.Barcode,SUM(DepositEntry.ActualQty) as DActualQty from Deposit
                                              left join DepositEntry on Deposit.UniquenessStr =DepositUniquenessStr  group by Deposit.VoucherId,DepositEntry.ItemId,DepositEntry.Barcode
                                              ) t2 on t2.VoucherId=t1.Id and t2.ItemId=t1.ItemId and  t2.Barcode=t1.Barcode 
                                              where isnull(t1.ActualQty,0)-(isnull(t2.DActualQty,0))>0 ", SqlText(SheetId));
            DataSet data = CityDb().GetDateSetByText(strSql);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                returnTable = data.Tables[0];
            }
            return returnTable;
        }

        /// <summary>
        /// 会员寄存领取流水
        /// </summary>
        /// <param name="str">会员ID/寄存单ID</param>
        /// <param name="BranchId">门店Id</param>
        /// <param name="dtStart">开始日期</param>
        /// <param name="dtEnd">结束日期</param>
        public static DataTable GetVipDepositFlow(string BranchId, string str, string dtStart, string dtEnd)
        {
            // Merges reservation rows, labelled 寄存, with pick-up rows, labelled 领取, taken from
            // StockFlow entries of SheetType 'RA', for one branch. str matches either a member id
            // or a retail sheet id.
            DataTable returnTable = null;
            string strSql = string.Format(@"select * from (
	                                         select retail.Id as retailId,
		                                            '寄存' as typeName,
		                                            RTRIM(Item.Id) as itemId,
		                                            item.Name as itemName,
		                                            Unit.Name as unitName,
		                                            RetailIndentEntry.ActualQty as ActualQty,
		                                            RetailIndent.OperDate as OperDate,
		                                            ('['+RTRIM(Operator.Id)+']' + RTRIM(Operator.Name)) as operId
		                                      from RetailIndent
	                                    inner join RetailIndentEntry on RetailIndent.Id = RetailIndentEntry.SheetId
	                                    inner join Retail on RetailIndent.VoucherId = Retail.Id
	                                    inner join Item on RetailIndentEntry.ItemId = Item.Id
	                                    inner join Unit on item.UnitId = Unit.Id
	                                    inner join Operator on RetailIndent.OperId = Operator.Id
		                                     where (retail.VipId='{0}' or Retail.Id='{0}')
				                                    and retail.BranchId='{1}'
	                                    union
		                                     select retail.Id as retailId,
		                                            '领取' as  typeName,
		                                            RTRIM(Item.Id) as itemId,
		                                            item.Name as itemName,
		                                            Unit.Name as unitName,
		                                            StockFlow.AcqtualQty as ActualQty,
		                                            stockflow.OperDate as OperDate,
		                                            ('['+RTRIM(Operator.Id)+']' + RTRIM(Operator.Name)) as operId
		                                      from StockFlow 
	                                    inner join Item on StockFlow.ItemId = item.Id
	                                    inner join RetailIndent on StockFlow.SheetId = RetailIndent.Id
	                                    inner join Retail on RetailIndent.VoucherId = Retail.Id
	                                    inner join Unit on Unit.Id = item.UnitId
	                                    inner join Operator on StockFlow.OperId = Operator.Id
		                                     where StockFlow.SheetType='RA' and
			                                       ( Retail.Id ='{0}' or retail.VipId ='{0}' )
			                                       and retail.BranchId = '{1}'
	                                    ) as t
                                     where OperDate>'{2}' and OperDate<'{3}' ", SqlText(str), SqlText(BranchId), SqlText(dtStart), SqlText(dtEnd));
            DataSet data = CityDb().GetDateSetByText(strSql);
            if (data != null && data.Tables.Count > 0)
            {
                returnTable = data.Tables[0];
            }
            return returnTable;
        }

        /// <summary>
        /// 判断商品是否有剩余量
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public static bool CheckHasDepositBySheetId(string SheetId)
        {
            // The where clause on b.VoucherId drops entries with no matching Deposit row. The
            // result is true when any entry of the sheet still has ActualQty above FinishQty.
            string strSql = "select a.* from DepositEntry a left join Deposit b on a.DepositUniquenessStr=b.UniquenessStr where b.VoucherId='{0}' and a.ActualQty>a.FinishQty";
            strSql = string.Format(strSql, SqlText(SheetId));
            DataSet data = CityDb().GetDateSetByText(strSql);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取POS交班信息
        /// </summary>
        /// <returns></returns>
        public static DataSet GetUserClassInfo(string BranchId, string StorageId, string DutyTime, string OperId)
        {
            DataSet da = null;
            try
            {
                // The stored procedure takes these values through the Hashtable's keys as named
                // parameters; the shift report comes back as the procedure's DataSet.
                Hashtable hsParam = new Hashtable();
                hsParam["posBranchId"] = BranchId;
                hsParam["posStorageId"] = StorageId;
                hsParam["DutyTime"] = DutyTime;
                hsParam["OperId"] = OperId;
                da = CityDb().GetDataSet(hsParam, "Rpt_Pr_Query_Class");
            }
            catch (Exception e)
            {
                throw e;
            }
            return da;
        }
    }
}

/*
 * Reads and writes shop back-office data through CityDb: approved deliveries still waiting to be
 * received, building a delivery-receiving sheet from them, multi-stage approval thresholds,
 * batches of log and refund rows, checks on sheet references and red reversal, retail payment and
 * gift ticket lookups, software licence checks, and Evtatix branch settings and stock flags. Most
 * queries are SQL text with caller values passed through EscapeSqlText. The rest use named
 * parameters added with AddStrP and run with Exec. Parameters and transactions are set up through
 * separate CityDb("") calls and then used by the next Exec, CommitTrans or RollBackTrans, so the
 * order of those calls matters. The Evtatix stock flow is: ExecEvtatixItemStock refreshes the
 * stock cache, GetEvtatixFullOrSoldOutByBranchId reads the branch's flags with Func '1', and
 * UpdateEvtatixItemStockFlag moves each handled flag to '2'.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quanerel.Core;
using System.Data;
using ElleRio;
using ElleRio.Sheet;
using ElleRio.BaseInfo;
using BelneFen;
using System.Data.SqlClient;
using System.Configuration;


namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {

        /// <summary>
        /// 获取配送单列表
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static DataTable GetDelivery(string OperId, string Id = "")
        {
            DataTable dt = null;
            // Lists approved deliveries (ApproveFlag '1') for branches the operator can see
            // through the Sys_Fn_Select_OperatorBranch join. A delivery is left out once any
            // DeliveryReceiving row names it as VoucherId, and also when its own VoucherId starts
            // with 'RT'. An empty Id becomes LIKE '%%', which matches every delivery. For
            // ApproveDate, style 120 gives 'yyyy-mm-dd hh:mi:ss', varchar(16) cuts this to
            // minutes, and RIGHT(...,11) keeps only 'mm-dd hh:mi'.
            string sql = string.Format(@"select Delivery.Id as Id,DCBranch.Name as DCBranchName, Branch.Name as BranchName, Delivery.Amount as Amount,RIGHT(CONVERT(varchar(16),ApproveDate,120),11) as ApproveDate 
                                        from Delivery  
                                        left join Branch on Branch.Id = Delivery.BranchId  
                                        left join Branch as DCBranch on DCBranch.Id = Delivery.DCBranchId  
                                        inner join Sys_Fn_Select_OperatorBranch('{0}') as OperatorBranch on OperatorBranch.BranchId = Delivery.BranchId
                                        where Delivery.ApproveFlag = '1' and Delivery.Id like '%{1}%'
                                        and Delivery.Id not in ( select VoucherId from DeliveryReceiving where 1=1 )  
                                        and Delivery.VoucherId  not like 'RT%' ", EscapeSqlText(OperId), EscapeSqlText(Id));

            // The first result table is returned as is, so an empty table means nothing is waiting
            // to be received.
            DataSet dsDelivery = CityDb("").GetDateSetByText(sql);
            dt = dsDelivery.Tables[0];


            return dt;
        }

        /// <summary>
        /// 配送单数据
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static DataTable GetDeliveryEntry(string OperId,string Id)
        {
            DataTable dt = null;

            // The branch comes from the operator, not from the caller. Its property code decides
            // which price column the lines show.
            string branchId = GetBranchId(OperId);
            string branchProperty = GetBranchProperty(branchId);
            string retailPrice = "isnull(b.RetailPrice,a.RetailPrice)";
            // For branch property '6' or '8' the price stored on the delivery line (T.ActualPrice)
            // is shown. For any other property the branch price is shown, falling back to the
            // item's base price when the branch has none.
            if (branchProperty == "6" || branchProperty == "8")
            {
                 retailPrice = "T.ActualPrice";
            }

            // {2} is the price expression chosen above, and {0} is used both for the branch price
            // join and for the stock join. StockQty is 0 when the branch has no Stock row for the
            // item.
            string sql = string.Format(@"select a.Id,a.Name,a.Size,c.Name as Unit,
                                        {2} as RetailPrice,
                                        isnull(d.StockQty,0) as StockQty,DeliveryQty  
                                        from DeliveryEntry T
                                        inner join Item a on T.ItemId = a.Id
                                        left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{0}'
                                        left join Unit c on a.UnitId = c.Id
                                        left join Stock d on a.Id = d.ItemId and d.BranchId = '{0}'
                                        where T.SheetId = '{1}'
                                        ",branchId, EscapeSqlText(Id), retailPrice);

            DataSet dsDelivery = CityDb("").GetDateSetByText(sql);
            dt = dsDelivery.Tables[0];

            return dt;
        }

        /// <summary>
        /// 保存配送收货单
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="OperId"></param>
        /// <param name="VoucherId"></param>
        /// <returns></returns>
        public static bool SaveDeliveryReceiving(List<string> ItemList, string OperId, string VoucherId)
        {
            try
            {
                // The receiving sheet belongs to the operator's branch. The distribution branch is
                // that branch's DeliveryBranchId.
                string branchId = GetBranchId(OperId);
                

                // The IN list starts with an empty literal so it is never empty, and each item
                // adds ",'id'". For example, items A and B give "'','A','B'".
                string itemids = "''";
                string sql = " select DeliveryBranchId from Branch where Id = '" + branchId + "' ";
                string dcbranchId = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
                //产生配送收货单
                DeliveryReceiving item = new DeliveryReceiving();
                string Id = "";
                // Takes the next sheet number with prefix DI for this branch. The result comes
                // back through the out parameter.
                GetSheetNo("DI", branchId, out Id);

                item.Id = Id;
                item.Type = "DI";
                item.IOFlag = "1";
                item.BranchId = branchId;
                item.DCBranchId = dcbranchId;
                item.VoucherId = VoucherId;
                // Amount starts at 0. The sheet is built as already approved (ApproveFlag '1',
                // approved by the same operator) with an empty StageId.
                item.Amount = 0;
                item.OperId = OperId;
                item.OperBranchId = branchId;
                item.ApproveOper = OperId;
                item.ApproveFlag = "1";
                item.StageId = "";
                item.Memo = "[" + branchId + "]手机生成配送收货单";

                List<SheetDetail> lst = new List<SheetDetail>();
                //生成
                foreach (string dItem in ItemList)
                {
                    // Each entry must look like "ItemId;Qty", and blank entries are skipped. An
                    // entry with no ';' makes arrItem[1] throw, and the outer catch then turns
                    // that into false.
                    if (dItem.Trim() != "")
                    {
                        string[] arrItem = dItem.Split(';');
                        SheetDetail settle = new SheetDetail();
                        settle.ItemId = arrItem[0];
                        settle.ItemQty = BaseUtil.VarToFloat(arrItem[1]);//配送单数量
                        itemids = itemids + ",'" + EscapeSqlText(arrItem[0]) + "'";
                        lst.Add(settle);
                    }
                }
                // Looks up a price for each listed item: the branch price first, then the item's
                // base price.
                sql = string.Format(@"select a.Id,ISNULL(b.RetailPrice,a.RetailPrice) as RetailPrice
                                          from Item a left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{0}'  
                                          where a.Id in ({1}) ", branchId, itemids);

                DataSet dataset = CityDb("").GetDateSetByText(sql);
                DataTable tbitem = dataset.Tables[0];
                foreach (DataRow dr in tbitem.Rows)
                {
                    // Each returned row sets the price on the first list entry with the same
                    // trimmed Id. If the same item appears twice in ItemList, only its first entry
                    // gets a price here. If a returned Id matches no entry, First throws and the
                    // method returns false.
                    lst.Where(t => t.ItemId == dr["Id"].ToString().Trim()).First().RetailPrice = BaseUtil.VarToFloat(dr["RetailPrice"]);
                }

                // Saving and approving are both done by SaveAndApproveDeliveryReceiving. Any
                // exception raised up to this point is reported only as false.
                return SaveAndApproveDeliveryReceiving(item, lst);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 多阶审批
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="BranchId"></param>
        /// <param name="sheetId"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static bool MultipleApproveIn(string sheetType, string BranchId, string sheetId, string OperId)
        {
            // For the active template bound to this sheet type and branch, a flow with at most one
            // step gives -1. A longer flow gives the threshold of step SeqNum 1, or 0 when that
            // step has no threshold.
            string sql = string.Format(@" select (case when (select COUNT(*) from MultipleApproveFlow where TemplateId = a.ID) <= 1 
                                                       then -1 
                                                       else isnull((select ThreasholdAmt from MultipleApproveFlow where TemplateId = a.ID and SeqNum = 1),0) 
                                                       end) as Amount
                                         from MultipleApproveTemplate a
                                         inner join MultipleApproveBranch b on a.ID = b.TemplateId
                                         where a.SheetType='{0}'  and a.StatusFlag=1 and b.BranchId='{1}'", EscapeSqlText(sheetType), EscapeSqlText(BranchId));
            string str = BaseUtil.VarToStr(CityDb("").GetScalar(sql));
            // No template row (empty scalar) or a value of -1 means no multi-stage approval is
            // needed, so the sheet passes at once.
            if (string.IsNullOrWhiteSpace(str) || BaseUtil.VarToFloat(str) < 0)
                return true;

            bool returnValue;
            double amount = 0;
            // SysSheetTemplate holds "MasterTableName;SumSql" joined by ';'. SumSql is a format
            // string whose {0} receives the quoted sheet id, and it yields the sheet amount.
            string tableSet = BaseUtil.VarToStr(CityDb("").GetScalar(string.Format("select MasterTableName + ';' + SumSql from SysSheetTemplate where SheetType={0}", SqlUtil.GetSQLValue(sheetType))));
            if (tableSet != "" && tableSet != "null")
            {
                string sumSql = tableSet.Split(';')[1];
                sumSql = string.Format(sumSql, SqlUtil.GetSQLValue(sheetId));
                amount = BaseUtil.VarToFloat(CityDb("").GetScalar(sumSql));

                // The master row moves to stage 1, and a stage-1 approval record is written for
                // this operator with the current server time. Both statements run as one Exec
                // batch.
                sql = " update " + tableSet.Split(';')[0] + " set StageId=1 where Id=" + SqlUtil.GetSQLValue(sheetId);
                sql += string.Format(@";insert into MultiStageApproveFlow(SheetId,BranchId,StageId,ApproveOper,ApproveDate,ApproveFunc,ApproveMemo)
                                       values('{0}','{1}','1','{2}',GETDATE(),'1','同意');", EscapeSqlText(sheetId), EscapeSqlText(BranchId), EscapeSqlText(OperId));
                CityDb("").Exec(sql);
            }
            // The sheet passes only when its amount is within the first-step threshold. With a
            // threshold of 500, an amount of 300 gives true and 800 gives false. With no
            // SysSheetTemplate row, amount stays 0, so any threshold of 0 or more gives true and
            // no stage row is written.
            if (returnValue = amount <= BaseUtil.VarToFloat(str))
                return returnValue;
            else
                return false;
        }

        public static List<SysLogEntity> InsertSysLogEntity(List<SysLogEntity> list)
        {
            List<SysLogEntity> fail = new List<SysLogEntity>();
            // LoginIp is always stored as null. Every other value is bound as a string parameter.
            string AddSqlSS = @"insert into SysLog(BranchId,LogType,OperId,OperName,OperDate,LoginIp,FuncName,Description)
                                 VALUES(@BranchId,@LogType,@OperId,@OperName,@OperDate,null,@FuncName,@Description)";
            // Each entry is written and committed in its own transaction, so entries committed
            // earlier stay even if a later one fails.
            foreach (SysLogEntity item in list)
            {
                try
                {
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(item.BranchId));
                    CityDb("").AddStrP("LogType", BaseUtil.VarToStr(item.LogType));
                    CityDb("").AddStrP("OperId", BaseUtil.VarToStr(item.OperId));
                    CityDb("").AddStrP("OperName", BaseUtil.VarToStr(item.OperName));
                    // OperDate is converted with DateTime.Now as the fallback value, then
                    // formatted as 'yyyy-MM-dd HH:mm:ss' text.
                    CityDb("").AddStrP("OperDate", BaseUtil.VarToDate(item.OperDate, DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss"));
                    CityDb("").AddStrP("FuncName", BaseUtil.VarToStr(item.FuncName));
                    CityDb("").AddStrP("Description", BaseUtil.VarToStr(item.Description));

                    CityDb("").Exec(AddSqlSS);
                    CityDb("").CommitTrans();
                }
                catch (Exception ex)
                {
                    // The helper rethrows, so the first failing entry ends the method with an
                    // exception. Later entries are never tried, and the fail list is never
                    // returned to the caller.
                    ThrowSysLogException(fail, item, ex);
                }
            }
            return fail;
        }
        /// <summary>
        /// Adds the entity to the fail list, rolls back the open transaction on CityDb(""), then
        /// rethrows the original exception.
        /// </summary>
        private static void ThrowSysLogException(List<SysLogEntity> fail, SysLogEntity entity, Exception ex)
        {
            fail.Add(entity);
            CityDb("").RollBackTrans();
            throw ex;
        }

        /// <summary>
        /// 获得时间间隔内的操作日期范围
        /// </summary>
        /// <param name="BeginDutyTime"></param>
        /// <param name="EndDutyTime"></param>
        /// <param name="OperId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static DataTable GetDutyTimeBeginEndDate(string BeginDutyTime, string EndDutyTime, string OperId, string BranchId)
        {
            DataTable dt = null;
            try
            {
                // The four string parameters are added to CityDb("") for stored procedure
                // WCF_Pr_Get_BeginDateEndDate. No ClearParameters call comes first here.
                CityDb("").AddStrP("BeginDutyTime", BeginDutyTime);
                CityDb("").AddStrP("EndDutyTime", EndDutyTime);
                CityDb("").AddStrP("OperId", OperId);
                CityDb("").AddStrP("BranchId", BranchId);
                DataSet ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_BeginDateEndDate");
                // The result is null when the procedure returns no result set.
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

        #region 审核单据是否被引用
        /// <summary>
        /// 审核单据是否被引用
        /// </summary>
        /// <param name="voucherId">单据编号</param>
        /// <param name="msg">返回的消息</param>
        /// <returns></returns>
        public static bool IsPosVoucherHasQuote(string sheetType, string voucherId, ref string msg)
        {
            string sql = string.Empty;
            string masterTableName = string.Empty;
            string sheetName = string.Empty;
            // CG is checked as PI and CT as RO, ignoring case, before the template lookup.
            if (sheetType.Equals("CG", StringComparison.CurrentCultureIgnoreCase))
            {
                sheetType = "PI";
            }
            if (sheetType.Equals("CT", StringComparison.CurrentCultureIgnoreCase))
            {
                sheetType = "RO";
            }


            // An empty voucher id returns false, and msg keeps whatever value it had.
            if (string.IsNullOrEmpty(voucherId)) return false;

            // Every sheet template is loaded and then filtered in memory. The DataTable.Select
            // filter also uses quoted literals, so EscapeSqlText's quote doubling keeps the filter
            // well-formed.
            sql = "select * from SysSheetTemplate";
            DataTable dt = CityDb("").GetTable(sql);
            if (dt == null || dt.Rows.Count < 1)
            {
                return false;
            }

            DataRow[] drs = dt.Select(string.Format(" SheetType='{0}'", EscapeSqlText(sheetType)));

            if (drs == null || drs.Length < 1)
            {
                return false;
            }
            masterTableName = BaseUtil.VarToStr(drs[0]["MasterTableName"]);
            sheetName = BaseUtil.VarToStr(drs[0]["SheetName"]);
            // msg is set as soon as a template is found, so the caller gets it even when the
            // result is false.
            msg = "原始单号：" + sheetName + "已经被引用";
            if (string.IsNullOrEmpty(masterTableName))
            {
                return false;
            }
            // Counts as referenced when any approved row of the template's master table has this
            // VoucherId.
            sql = string.Format("select 1 from {0} where VoucherId='{1}' and ApproveFlag='1'", masterTableName, EscapeSqlText(voucherId));
            int count = BaseUtil.VarToInt(CityDb("").GetScalar(sql), 0);
            return count > 0;
        }
        #endregion

        /// <summary>
        /// 判断是否被红冲
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool GetRedStateFlag(string sheetId, ref string msg)
        {
            // The sheet type is the id's first two characters in upper case. A null id, or one
            // shorter than two characters, throws from Substring.
            string sheetType = sheetId.Substring(0, 2).ToUpper();
            int count = 0;
            // Only these 13 types are checked for red reversal. Any other prefix returns false and
            // leaves msg unchanged.
            string[] matchList = new string[] { "PI", "GI", "RO", "SI", "RI", "DS", "TB", "DR", "SS", "PS", "CS", "AS", "GZ" };
            string masterTableName = string.Empty;
            if (matchList.Contains(sheetType))
            {
                masterTableName = CityDb("").GetScalar("select MasterTableName from SysSheetTemplate where SheetType = '" + sheetType + "'").ToString();
                if (string.IsNullOrEmpty(masterTableName)) return false;

                // A RedState other than '0' counts as reversed, and only then is msg filled.
                string sql = string.Format("select 1 from {0} where Id='{1}' and RedState<>'0'", masterTableName, EscapeSqlText(sheetId));
                count = BaseUtil.VarToInt(CityDb("").GetScalar(sql), 0);
                if (count > 0) msg = "原始单号[" + sheetId + "]已被红冲";
            }
            return count > 0;
        }

        public static DataSet GetZFBRetailEntry(string SheetId, string PayType)
        {
            DataSet ds = new DataSet();
            try
            {
                // Returns every ZFBRetailEntry row for the sheet with the given pay type, in the
                // first table of the DataSet.
                String sSql = " select * from ZFBRetailEntry where sheetId='" + EscapeSqlText(SheetId) + "' and PayType = '" + EscapeSqlText(PayType) + "' ";
                ds = CityDb("").GetDateSetByText(sSql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        ///  直接根据销售单ID 获取 销售支付
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataSet GetTkRetailPayListById(string id)
        {
            DataSet ds = new DataSet();
            try
            {

                // Matches payments on retail sheets whose VoucherId is the given id, not payments
                // on that id itself; compare GetRetailPayListById. PayWayName is added as an empty
                // column.
                string sql = @" select RetailPay.*,'' as PayWayName
                              from RetailPay 
                              where SheetId in (select id from retail where VoucherId = '" + EscapeSqlText(id) + "')";

                ds = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }


        /// <summary>
        /// 直接根据销售单ID 获取 销售支付
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataSet GetRetailPayListById(string id)
        {
            DataSet ds = new DataSet();
            try
            {

                // Payments booked on this retail sheet itself. PayWayName is added empty, so the
                // caller has to fill it in.
                string sql = @" select RetailPay.*,'' as PayWayName
                              from RetailPay 
                              where SheetId = '" + EscapeSqlText(id) + "'";

                ds = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 获取礼券
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static List<GiftTicketClsEntity> GetGiftTicket(string VipId, string BranchId)
        {
            List<GiftTicketClsEntity> list = new List<GiftTicketClsEntity>();
            try
            {
                // Type '0' shows the par value and type '1' shows the present item's name. The end
                // date comes from the activity when ActivityType is '1', and from the entry
                // otherwise. Rows are kept when the activity status is '0', the entry has Status
                // '1' and has not expired, and the ticket class is either open to all branches
                // (BranchFlag '0') or lists this branch. That branch check is a CHARINDEX
                // substring test on BranchIds. Rows come out by end date, earliest first.
                string sql = string.Format(@" select (CASE c.GiftTicketType WHEN '0' THEN '现金券'
								                                          WHEN '1' THEN '商品券' end) as GiftTicketTypeName 
			                                         ,(CASE c.GiftTicketType WHEN '0' THEN convert(varchar(50),c.ParValue)
								                                          WHEN '1' THEN d.Name end) as GiftTicketItem
			                                         ,CONVERT(varchar(10),(CASE A.ActivityType WHEN '1' THEN a.GiftEndDate 
			                                                          ELSE b.GiftEndDate END), 120) as GiftEndDate
                                                     ,c.GiftTicketType
                                                     ,b.GiftTicketId
                                                     ,c.Name
                                                from GiftTicketActivity a 
                                           left join GiftTicketActivityEntry b on a.Id = b.SheetId
                                           left join GiftTicketCls c on isnull(b.GiftTicketClsId,a.GiftTicketClsId) = c.Id
                                           left join Item d on c.PresentItem = d.Id
                                               where a.ActivityStatus = '0'
                                                 and b.GiftEndDate>=CONVERT(varchar(100), GETDATE(), 23)
		                                         and b.Status = '1' 
                                                 and b.VipId = '{0}' 
                                                 and (c.BranchFlag='0' or CHARINDEX('{1}',c.BranchIds)>0) 
                                            order by GiftEndDate asc ", EscapeSqlText(VipId), EscapeSqlText(BranchId));
                DataTable dt = CityDb("").GetTable(sql);
                // No matching rows gives an empty list, never null.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        GiftTicketClsEntity item = new GiftTicketClsEntity();
                        item.GiftTicketType = BaseUtil.VarToStr(dr["GiftTicketTypeName"]);
                        item.PresentItem = BaseUtil.VarToStr(dr["GiftTicketItem"]);
                        item.GiftEndDate = BaseUtil.VarToStr(dr["GiftEndDate"]);
                        item.TicketType = BaseUtil.VarToStr(dr["GiftTicketType"]).Trim();
                        item.TicketId = BaseUtil.VarToStr(dr["GiftTicketId"]).Trim();
                        item.Name = BaseUtil.VarToStr(dr["Name"]).Trim();
                        // Every ticket read here is marked as not online and gets an empty tip.
                        item.IsOnline = false;
                        item.OnlineTip = string.Empty;
                        list.Add(item);
                    }
                }
                return list;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取SysSoftWare的授权信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="expireData"></param>
        /// <returns></returns>
        public static bool GetSysSoftWareAuthInfo(ref string message, ref string expireData)
        {
            try
            {
                //内部运行，不用验证
                string runningOnQuanerel = ConfigurationManager.AppSettings["running_on_quanerel"];
                if (runningOnQuanerel == "true")
                {
                    expireData = DateTime.MaxValue.ToString("yyyy-MM-dd");
                    return true;
                }
                //如果配置的数据库名称包含 _test,则不检查服务端授权
                string connStr = ConfigurationManager.AppSettings["ConnectionString"];
                if (!string.IsNullOrEmpty(connStr))
                {
                    // The search for "_test" starts at "initial catalog", or at "database" when
                    // that is absent. For example, "...;Initial Catalog=Shop_Test;..." is found at
                    // that key and skips the checks. "_test" appearing only before the key is not
                    // found.
                    int i = connStr.ToLower().IndexOf("initial catalog");
                    int j = connStr.ToLower().IndexOf("database");
                    int k = i >= 0 ? i : j >= 0 ? j : -1;
                    if (k >= 0)
                    {
                        int s = connStr.ToLower().IndexOf("_test", k, StringComparison.CurrentCultureIgnoreCase);
                        if (s > 0)
                        {
                            expireData = DateTime.MaxValue.ToString("yyyy-MM-dd");
                            return true;
                        }
                    }
                }
                    
                DataSet ds = new DataSet();
                // Columns are renamed: Name becomes Id, EncryKey becomes Name, and EncryIndex
                // becomes Description. So below, "Name" holds the key and "Description" holds the
                // key flag.
                string sql = string.Format(@"select Name as Id,EncryKey as Name,Value,'1' as ModifiableFlag,convert(varchar,EncryIndex) as Description from SysSoftWareAuth where Name in ('CustStatus','ExpireDate') ");
                ds = CityDb("").GetDateSetByText(sql);

                if (ds != null && ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    // With fewer than two rows, the status and expiry checks are skipped and only
                    // the machine count check below runs.
                    if (dt != null && dt.Rows.Count >= 2)
                    {
                        string key = string.Empty;
                        string flag = string.Empty;
                        string value = string.Empty;
                        DataRow dr = dt.Select("Id='CustStatus'").SingleOrDefault();
                        key = BaseUtil.VarToStr(dr["Name"]).Trim();
                        flag = BaseUtil.VarToStr(dr["Description"]).Trim();
                        value = BaseUtil.VarToStr(dr["Value"]).Trim();
                        // Flag "1" means the stored key is used reversed, so "abc" becomes "cba"
                        // before it is passed to Decrypt.
                        if (flag.Equals("1"))
                        {
                            char[] arr = key.ToCharArray();
                            key = new string(arr.Reverse().ToArray());
                        }
                        string decode = StreamUtil.Decrypt(value, key);
                        // A decrypted status of "3" stops the check with the stopped message.
                        if (decode.Equals("3"))
                        {
                            message = "系统被停用，请与软件服务商或示远软件取得联系。";
                            return false;
                        }
                        dr = dt.Select("Id='ExpireDate'").SingleOrDefault();
                        key = BaseUtil.VarToStr(dr["Name"]).Trim();
                        flag = BaseUtil.VarToStr(dr["Description"]).Trim();
                        value = BaseUtil.VarToStr(dr["Value"]).Trim();
                        if (flag.Equals("1"))
                        {
                            char[] arr = key.ToCharArray();
                            key = new string(arr.Reverse().ToArray());
                        }
                        expireData = StreamUtil.Decrypt(value, key);
                        // Up to five days past expiry is allowed. TimeSpan.Days truncates toward
                        // zero, so 5 days 20 hours past gives -5 and passes, while 6 days past
                        // gives -6 and fails.
                        if (BaseUtil.VarToDate(expireData).Subtract(DateTime.Now).Days < -5)
                        {
                            message = "授权已过期，请与软件服务商或示远软件取得联系。";
                            return false;
                        }
                    }
                }
                // Last, the licensed machine count is compared with actual use on the same
                // connection. When it is invalid, the message reports both numbers.
                string connectionString = CityDb("").ConnStr;
                DbSrvSpy dbSrvSpy = new DbSrvSpy(connectionString);
                Dictionary<string, string> authDict = dbSrvSpy.GetAuthListOnClientDb();
                AuthListAnalysis analysis = new AuthListAnalysis(connectionString, authDict);
                var clientmachinecount = analysis.ValidateAuthCount();
                if (!clientmachinecount.IsValid)
                {
                    message = string.Format("授权无效，可用：{0}，使用：{1}，请与软件服务商或示远软件取得联系。",
                                                clientmachinecount.AuthValue,
                                                clientmachinecount.RealValue);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据客户号查找线上客户号
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        public static string GetOnlineCustIdByCustId(string custId)
        {
            // This lookup uses CityDb("default"), not CityDb(""). It returns "" when the customer
            // has no row.
            string sql = string.Format(@"select top 1 OnlineCustId from CustomerDb where CustId='{0}'", EscapeSqlText(custId));
            return BaseUtil.VarToStr(CityDb("default").GetScalar(sql), "");
        }

        /// <summary>
        /// 门店销售凭条设定
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static DataTable GetEvtatixBranchSet(string BranchId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns the branch's own rows together with the shared '*' rows. UNION removes
                // exact duplicates, and choosing between the two kinds is left to the caller.
                string sql=" select * from EvtatixBranchSet where BranchId='"+EscapeSqlText(BranchId)+"' union select *  from EvtatixBranchSet where BranchId='*'";
                dt = CityDb("").GetTable(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }


        /// <summary>
        /// 小店云门店注册信息
        /// </summary>
        /// <param name="evtatixBranchSet"></param>
        /// <returns></returns>
        public static bool UpLoadEvtatixBranchSet(EvtatixBranchSetEntity evtatixBranchSet)
        {
            bool returnBool = false;
            // The branch's settings are replaced by a delete followed by an insert, run as one
            // batch. No transaction is begun in this method.
            string AddSqlSS = @"Delete from EvtatixBranchSet where BranchId= @BranchId;
                        INSERT INTO EvtatixBranchSet
                                   (BranchId
                                   ,EvtatixCustID
                                   ,EvtatixCustKey
                                   ,EvtatixReturnKey
                                   ,EvtatixBranchId
                                   ,EvtatixProxyIP
                                   ,EvtatixProxyPort
                                   ,EvtatixDefaultType
                                   ,EvtatixShowUnCheap)
                             VALUES
                                   (@BranchId
                                   ,@EvtatixCustID
                                   ,@EvtatixCustKey
                                   ,@EvtatixReturnKey
                                   ,@EvtatixBranchId
                                   ,@EvtatixProxyIP
                                   ,@EvtatixProxyPort
                                   ,@EvtatixDefaultType
                                   ,@EvtatixShowUnCheap)";
            // Parameters are cleared before and after the call so they do not carry over into
            // other statements on CityDb("").
            CityDb("").ClearParameters();

            CityDb("").AddStrP("@BranchId", evtatixBranchSet.BranchId);
            CityDb("").AddStrP("@EvtatixCustID", evtatixBranchSet.EvtatixCustID);
            CityDb("").AddStrP("@EvtatixCustKey", evtatixBranchSet.EvtatixCustKey);
            CityDb("").AddStrP("@EvtatixReturnKey", evtatixBranchSet.EvtatixReturnKey);
            CityDb("").AddStrP("@EvtatixBranchId", evtatixBranchSet.EvtatixBranchId);
            CityDb("").AddStrP("@EvtatixProxyIP", evtatixBranchSet.EvtatixProxyIP);
            CityDb("").AddStrP("@EvtatixProxyPort", evtatixBranchSet.EvtatixProxyPort);
            CityDb("").AddStrP("@EvtatixDefaultType", evtatixBranchSet.EvtatixDefaultType);
            CityDb("").AddStrP("@EvtatixShowUnCheap", evtatixBranchSet.EvtatixShowUnCheap);
            CityDb("").Exec(AddSqlSS);
            CityDb("").ClearParameters();
            // true is reached only when Exec returns without throwing. The number of rows affected
            // is not checked.
            returnBool = true;

            return returnBool;
        }

        /// <summary>
        /// Each refund row gets its own transaction. A failing row is rolled back and added to the
        /// returned list, and the loop moves on.
        /// </summary>
        public static List<EvtatixRefundQuestionEntity> InsertEvtatixRefundQuestionEntity(List<EvtatixRefundQuestionEntity> list)
        {
            List<EvtatixRefundQuestionEntity> fail = new List<EvtatixRefundQuestionEntity>();
            string AddSqlSS = @"insert into EvtatixRefundQuestion(OnlineTradeNo,PayTime,FundBills,PayAmt)
                                 VALUES(@OnlineTradeNo,@PayTime,@FundBills,@PayAmt)";
            foreach (EvtatixRefundQuestionEntity item in list)
            {
                try
                {
                    // Every value, including PayTime and PayAmt, is bound as a string through
                    // VarToStr.
                    CityDb("").BeginTrans();
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("OnlineTradeNo", BaseUtil.VarToStr(item.OnlineTradeNo));
                    CityDb("").AddStrP("PayTime", BaseUtil.VarToStr(item.PayTime));
                    CityDb("").AddStrP("FundBills", BaseUtil.VarToStr(item.FundBills));
                    CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(item.PayAmt));
                   
                    CityDb("").Exec(AddSqlSS);
                    CityDb("").CommitTrans();
                }
                catch (Exception)
                {
                    // Unlike InsertSysLogEntity, the exception is not rethrown, so the remaining
                    // rows are still tried.
                    fail.Add(item);
                    CityDb("").RollBackTrans();
                }
            }
            return fail;
        }

        /// <summary>
        /// 获取全满减单据库存map
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public static DataTable GetEvtatixFullOrSoldOutByBranchId(string branchId)
        {
            DataTable returnDt = null;
            // The stock cache is rebuilt before the flags are read. If that fails, the exception
            // propagates and no query runs.
            ExecEvtatixItemStock();//执行更新库存任务

            // Func '1' marks flags still to be processed, and UpdateEvtatixItemStockFlag moves them to
            // '2'.
            string sql = string.Format("select * from EvtatixItemStockFlag where BranchId='{0}' and Func='1'",EscapeSqlText(branchId));
            DataSet dt = CityDb("").GetDateSetByText(sql);
            returnDt = dt.Tables[0];
            return returnDt;
        }

        /// <summary>
        /// 计次商品退货
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static DataTable GetVipCostUserCount(string sheetNo,ref string errorStr)
        {
            // A retail sheet with this sheet as VoucherId means the sheet already has a return.
            // errorStr is then set and null is returned.
            string sql = string.Format("select COUNT(1) from retail where voucherid='{0}'", EscapeSqlText(sheetNo));
            var o = CityDb("").GetScalar(sql);
            if (BaseUtil.VarToInt(o, 0) > 0)
            {
                errorStr = "当前单据已经存在退货信息，不允许计次商品退货";
                return null;
            }
            else
            {
                errorStr = "";
                DataTable returnDt = null;
                // Selects VIP count-item consumption rows with UseCounter above 0 and a non-empty
                // VipId, matched by the memo text. Price and tax come from a distinct RetailEntry
                // subset of the same sheet. ReturnQty starts as the string '0' for the caller to
                // fill in.
                string returnSql = string.Format(@"select a.VipId,a.FlowId,a.PayAmt,a.UseCounter, '0' as ReturnQty,a.SheetId,a.BranchId,a.ItemId,c.Barcode,c.Name as ItemName,b.ActualPrice,b.OriginalPrice,a.PayFlag,b.TaxRate,b.UnitFactor
                        from VipCashFlow a
                        left join (select distinct SheetId, ItemId,ActualPrice,OriginalPrice,TaxRate,UnitFactor from RetailEntry where SheetId='{0}') b on a.SheetId=b.SheetId and a.ItemId=b.ItemId
                        left join item c on a.ItemId=c.Id
                        where a.SheetId='{0}' and a.UseCounter>0 and a.Memo='计次项目消费' and isnull(a.VipId,'')<> ''", EscapeSqlText(sheetNo));
                DataSet dt = CityDb("").GetDateSetByText(returnSql);
                returnDt = dt.Tables[0];
                return returnDt;
            }
        }
        /// <summary>
        /// 同步库存缓存
        /// </summary>
        /// <returns></returns>
        public static bool ExecEvtatixItemStock()
        {
            bool result = false;;
            try
            {
                // result is set before the procedure call. A failure is rethrown, so true is
                // returned only after Bi_Pr_Insert_EvtatixItemStock completes.
                result = true;
                CityDb("").ExecByOracle("Bi_Pr_Insert_EvtatixItemStock");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// 全满减单据缓存完毕修改
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public static bool UpdateEvtatixItemStockFlag(string branchId,string itemId)
        {
            bool result = false;
            // Marks the branch's flag for this item as handled (Func '2'), which removes it from
            // GetEvtatixFullOrSoldOutByBranchId's Func '1' result.
            string sql = "update EvtatixItemStockFlag set Func='2' where branchId=@branchId  and itemId=@itemId";
            CityDb("").ClearParameters();
            CityDb("").AddStrP("@branchId", branchId);
            CityDb("").AddStrP("@itemId", itemId);
            CityDb("").Exec(sql);
            CityDb("").ClearParameters();
            // Returns true whenever Exec does not throw, even if no row matched.
            result = true;
            return result;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted literal, for example O'Neil
        /// becomes O''Neil. Null becomes "", so a filter on null matches empty values.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}

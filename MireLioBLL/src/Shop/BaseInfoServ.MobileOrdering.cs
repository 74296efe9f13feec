/*
 * Backs the mobile ordering and receiving client with methods that all run SQL through the shared
 * CityDb() helper. The write paths are: UploadDeposit, which saves a returned-goods deposit and
 * updates stock inside one transaction; ItemReceive and updatePayment, which hand their work to
 * stored procedures; and SaveEnquiryRequest, which builds an approved request sheet. The login
 * helpers create and read an encrypted token row in OnMobileLogin, and that row also holds the
 * operator's pending item list. The item-list queries share one pattern: load the operator with
 * GetOperatorOnMobile, build a where-clause with SqlFilter, choose a price expression from
 * GetBranchProperty, and page 20 rows with ROW_NUMBER. Most other statements are SQL text whose
 * string values are escaped with SqlStr.
 */
namespace MireLio.BLL.Shop {
    using System;
    using System.Data;
    using Quanerel.Core;
    using ElleRio.BaseInfo;
    using ElleRio.Sheet;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Linq;
    using System.Data.SqlClient;
    using System.Web;


    public partial class BaseInfoServ : BaseServ {

        /// <summary>
        /// 还货入库保存
        /// </summary>
        /// <param name="DepositObj"></param>
        /// <returns></returns>
        public static bool UploadDeposit(DepositEntity DepositObj) {
            // Returns true or throws; it never returns false. When a deposit with the same
            // UniquenessStr already exists it returns true without writing anything, so a device
            // can resend the same upload safely.
            bool result = false;
            try {
                // This duplicate check runs before BeginTrans, so it is not part of the
                // transaction that follows.
                string SQL = string.Format(@"select count(*)
                                                  from Deposit 
                                                 where UniquenessStr = '{0}'", SqlStr(DepositObj.UniquenessStr));
                int ExistsFlag = BaseUtil.VarToInt(CityDb().GetScalar(SQL));
                if (ExistsFlag > 0) {
                    result = true;
                    return result;
                }

                // Everything from here to CommitTrans belongs to one transaction: the sheet
                // number, the header, every entry and flow row, and every stock update. The catch
                // block rolls all of them back together.
                CityDb().BeginTrans();

                // Clears parameters left over from earlier calls on the shared helper, because the
                // procedure call reads the parameter collection as it stands.
                CityDb().ClearParameters();
                CityDb().AddStrP("SheetType", DepositObj.Type);
                CityDb().AddStrP("OperBranchId", DepositObj.BranchId);
                CityDb().AddStrPOut("SheetNo");
                // Calls the sys_pr_get_sheetno procedure with the sheet type and branch. The new
                // sheet number comes back through the SheetNo output parameter and becomes the
                // deposit's Id.
                CityDb().GetDateSetBySql("sys_pr_get_sheetno");
                string SheetNo = BaseUtil.VarToStr(CityDb().GetOutPValue("SheetNo"));

                // The header row stores the generated SheetNo as Id, next to the client's
                // UniquenessStr. The later checks and the entry rows use UniquenessStr.
                string insertSql = @" insert into Deposit(Id,UniquenessStr,Type,
                                                        BranchId,VipId,Amount,
                                                        OperId,Operdate,VoucherId) 
                                                values(@Id,@UniquenessStr,@Type,
                                                       @BranchId,@VipId,@Amount,
                                                       @OperId,@Operdate,@VoucherId) ";
                CityDb().ClearParameters();
                CityDb().AddStrP("Id", SheetNo);
                CityDb().AddStrP("UniquenessStr", DepositObj.UniquenessStr);
                CityDb().AddStrP("Type", DepositObj.Type);
                CityDb().AddStrP("BranchId", DepositObj.BranchId);
                CityDb().AddStrP("VipId", DepositObj.VipId);
                CityDb().AddFloatP("Amount", DepositObj.Amount);
                CityDb().AddStrP("OperId", DepositObj.OperId);
                CityDb().AddStrP("Operdate", DepositObj.Operdate);
                CityDb().AddStrP("VoucherId", DepositObj.VoucherId);
                CityDb().Exec(insertSql);


                // One batch inserts two rows for each entry: a DepositEntry line and a DepositFlow
                // row with IOFlag 1. The flow row's BalanceQty starts equal to ActualQty. Both
                // statements read the same parameter set, so it must also carry Id, OperId,
                // Operdate, BranchId and VipId, which only the flow insert uses.
                string entryInsertSql = @" insert into DepositEntry(DepositUniquenessStr,Sequence,ItemId,Barcode,
                                                             ActualQty,ActualPrice,SubAmt,
                                                             FinishQty,lastFinishQty,UnitFactor)
                                                      values(@DepositUniquenessStr,@Sequence,@ItemId,@Barcode,
                                                             @ActualQty,@ActualPrice,@SubAmt,
                                                             @FinishQty,@lastFinishQty,@UnitFactor); 
                                    insert into [dbo].[DepositFlow](
	                                    [SheetId],[DepositUniquenessStr],[OperId],[OperDate],[IOFlag],[Sequence],[ItemId],[Barcode],[BranchId],[VipId],
                                        [AcqtualQty],[AcqtualPrice],[SubAmt],[BalanceQty],[UnitFactor]) 
                                    values(@Id,@DepositUniquenessStr,@OperId,@Operdate,1,@Sequence,@ItemId,@Barcode, @BranchId,@VipId,
                                        @ActualQty,@ActualPrice,@SubAmt,@ActualQty,@UnitFactor)";


                //库存处理更新
                for (int i = 0; i < DepositObj.DepositEntryList.Count(); i++) {
                    // Parameters are cleared and rebuilt for every entry, so no value leaks from
                    // one line into the next.
                    CityDb().ClearParameters();
                    CityDb().AddStrP("Id", SheetNo);
                    CityDb().AddStrP("DepositUniquenessStr", DepositObj.UniquenessStr);
                    CityDb().AddIntP("Sequence", DepositObj.DepositEntryList[i].Sequence);
                    CityDb().AddStrP("ItemId", DepositObj.DepositEntryList[i].ItemId);
                    CityDb().AddStrP("Barcode", DepositObj.DepositEntryList[i].Barcode);
                    CityDb().AddStrP("OperId", DepositObj.OperId);
                    CityDb().AddStrP("Operdate", DepositObj.Operdate);
                    CityDb().AddStrP("BranchId", DepositObj.BranchId);
                    CityDb().AddStrP("VipId", DepositObj.VipId);
                    CityDb().AddFloatP("ActualQty", DepositObj.DepositEntryList[i].ActualQty);
                    CityDb().AddFloatP("ActualPrice", DepositObj.DepositEntryList[i].ActualPrice);
                    CityDb().AddFloatP("SubAmt", DepositObj.DepositEntryList[i].SubAmt);
                    // Every new entry starts with FinishQty and lastFinishQty set to zero.
                    CityDb().AddFloatP("FinishQty", 0);
                    CityDb().AddFloatP("lastFinishQty", 0);
                    CityDb().AddFloatP("UnitFactor", DepositObj.DepositEntryList[i].UnitFactor);
                    CityDb().Exec(entryInsertSql);

                    // Rm_Pr_updateStock gets its arguments as a Hashtable instead of the Add*P
                    // collection. IOFlag "1" matches the flow row written above.
                    Hashtable param = new Hashtable();
                    param["SheetId"] = SheetNo;
                    param["SheetType"] = DepositObj.Type;
                    param["OperId"] = DepositObj.OperId;
                    param["OperDate"] = DepositObj.Operdate;
                    param["BranchId"] = DepositObj.BranchId;
                    param["ItemId"] = DepositObj.DepositEntryList[i].ItemId;
                    param["ActualPrice"] = DepositObj.DepositEntryList[i].ActualPrice;
                    param["ActualQty"] = DepositObj.DepositEntryList[i].ActualQty;
                    param["SubAmt"] = DepositObj.DepositEntryList[i].SubAmt;
                    param["IOFlag"] = "1";
                    param["UnitFactor"] = DepositObj.DepositEntryList[i].UnitFactor;
                    CityDb().GetDataSet(param, "Rm_Pr_updateStock"); //库存处理更新
                }

                // Commits only after every entry has been processed. With an empty
                // DepositEntryList, only the header row is committed.
                CityDb().CommitTrans();
                result = true;
            }
            catch (Exception ex) {
                // Rolls back the whole deposit and rethrows, so the caller sees the exception
                // instead of a false result.
                CityDb().RollBackTrans();
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 商品收货
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="POSStorageId"></param>
        /// <param name="OperId"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static bool ItemReceive(string BranchId, string POSStorageId, string OperId, Dictionary<string, double> dic) {
            // Turns the dictionary into two parallel comma lists in key enumeration order, each
            // ending with a comma. For example, {F1: 2, F2: 3.5} gives "F1,F2," and "2,3.5,". An
            // empty dictionary gives "," for both.
            try {
                string flowIdStr = "";
                string actualQtyStr = "";
                foreach (string key in dic.Keys) {
                    flowIdStr = flowIdStr == "" ? key : flowIdStr + "," + key;
                    actualQtyStr = actualQtyStr == "" ? dic[key].ToString() : actualQtyStr + "," + dic[key];
                }
                flowIdStr += ",";
                actualQtyStr += ",";
                bool flag = false;
                CityDb().AddStrP("@BranchId", BranchId);
                CityDb().AddStrP("@FlowIdStr", flowIdStr);
                CityDb().AddStrP("@ActualQtyStr", actualQtyStr);
                CityDb().AddStrP("@PosStorageId ", POSStorageId);
                CityDb().AddStrP("@OperId", OperId);
                // WCF_Pr_DrawItem receives the flow-id list and the quantity list as two strings.
                // It must pair them by position.
                DataSet dateSetBySql = CityDb().GetDateSetBySql("WCF_Pr_DrawItem");
                // Success is reported only when the first cell of the first returned row reads
                // "1". No table, no rows, or any other value gives false.
                if (dateSetBySql.Tables.Count > 0 && dateSetBySql.Tables[0].Rows.Count > 0) {
                    string firstCell = dateSetBySql.Tables[0].Rows[0][0].ToString();
                    flag = (firstCell == "1" ? 1 : 0) != 0;
                }
                return flag;
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// 检查送货单是否已收货
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public static bool ExistsApproveReceiving(string deliveryId) {
            // True only when the DeliveryReceiving row for this voucher has ApproveFlag "1". Any
            // other value converts to something else and gives false.
            string sql = @"select ApproveFlag from dbo.DeliveryReceiving where VoucherId='" + SqlStr(deliveryId) + "'";
            string result = BaseUtil.VarToStr(CityDb().GetScalar(sql));
            return result == "1";
        }

        /// <summary>
        /// 更新下游单位收款
        /// </summary>
        /// <param name="Ids"></param>
        /// <returns></returns>
        public static bool updatePayment(string Ids) {
            try {
                // Passes the whole Ids string as one quoted argument to WCF_Pr_InsertPayment.
                // Returns true once the call completes; exceptions propagate to the caller.
                CityDb().Exec(" exec WCF_Pr_InsertPayment '" + SqlStr(Ids) + "'");
                return true;
            }
            catch (Exception ex) {
                throw ex;
            }

        }

        /// <summary>
        /// 获取Mobile所需操作员信息
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static OperatorOnMobile GetOperatorOnMobile(string OperId) {
            // Always returns an object. When no operator row matches, its fields keep their
            // defaults, and GetBranchId relies on this by checking OperatorId.
            DataTable dt = new DataTable();
            OperatorOnMobile op = new OperatorOnMobile();

            string sql = @" select Id as OperatorId ,BranchId ,GrantItemClsFlag ,GrantSupplierFlag  
                            from Operator 
                            where Id = '" + SqlStr(OperId) + @"'";
            dt = CityDb().GetTable(sql);
            if (dt.Rows.Count > 0) {
                op.OperatorId = dt.Rows[0]["OperatorId"].ToString();
                // BranchId is trimmed because the item queries embed it directly in join
                // conditions.
                op.BranchId = dt.Rows[0]["BranchId"].ToString().Trim();
                op.GrantItemClsFlag = dt.Rows[0]["GrantItemClsFlag"].ToString();
                op.GrantSupplierFlag = dt.Rows[0]["GrantSupplierFlag"].ToString();
            }

            return op;
        }

        /// <summary>
        /// 获取当前登录账号的Mobile密码
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static string GetPwdStr(string OperId){
            try {
                // Reads the token that UpdateLoginStr last stored for this operator.
                string sql = " select PwdStr from OnMobileLogin where OperId ='" + SqlStr(OperId) + "'";
                return BaseUtil.VarToStr(CityDb().GetScalar(sql));
            }
            catch (Exception ex) {
                throw ex;
            }

        }

        /// <summary>
        /// 更新登录缓存
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static string UpdateLoginStr(string OperId) {
            try {
                // The token encrypts "OperId;login time", with the time formatted as yyyy-MM-dd
                // HH:mm:ss, under a fixed key, so each login produces a new token.
                string loginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string pwdStr = StreamUtil.Encrypt(OperId + ";" + loginTime, "CHANGEME");
                // Inserts or updates the operator's single OnMobileLogin row. SetSaveItemList and
                // DelSaveItemList only update, so this row must exist before the pending item list
                // can change.
                string sql = string.Format(@"If not exists(select * from OnMobileLogin where OperId='{0}')
                                    begin
	                                    insert into OnMobileLogin(OperId,OnTime,PwdStr)
	                                    values('{0}','{1}','{2}')
                                    end
                                    else
                                    begin
	                                    update OnMobileLogin
	                                    set OnTime='{1}',PwdStr='{2}'
	                                    where OperId = '{0}'
                                    end", SqlStr(OperId), loginTime, SqlStr(pwdStr));
                CityDb().Exec(sql);
                // The same token is stored and returned, so a later GetPwdStr call gives the value
                // the client received here.
                return pwdStr;
            }
            catch (Exception ex) {

                throw ex;
            }
        }

        /// <summary>
        /// 获取动态设置，返回配送中心动态设置的枚举量
        /// </summary>
        /// <returns></returns>
        public static string GetDeliverySetting() {

            string DeliverFlag = "0"; //0都实收，1验货一半及以上的按配尽收，2少货单
            // FOR XML PATH('') joins the two setting values into one string with a trailing comma
            // after each, for example "1,0,". The branches below compare that string exactly.
            string sql = @" select Value + ',' 
                            from SysSetting 
                            where Id in ('Delivery_DeliveryReceiving_CheckOrderQty','Delivery_Delivery_CheckAmountOrderQty')
                            for xml path('')";
            string strSet = BaseUtil.VarToStr(CityDb().GetScalar(sql));
            // "1,0," or "1,1," gives "2"; "0,1," gives "1". Any other string, including "0,0," or
            // a result with only one setting present, leaves "0".
            if (strSet == "1,0," || strSet == "1,1,") {
                DeliverFlag = "2";
            } else if (strSet == "0,1,") {
                DeliverFlag = "1"; //按两条设置取权限交集
            }
            return DeliverFlag;

        }

        /// <summary>
        /// 该账号的要货收货权限
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static string GetIsHasGrant(string OperId, out string msg) {
            int isHasGrant = -1; //-1无权限   0无收货权限  1无要货权限  2有要货、收货权限
            int nCounts = 0;
            msg = "";

            // An OperatorFlag of "0" stops here with "-1" and a message, before any role grants
            // are read.
            string sql = " select OperatorFlag from Operator where Id = '" + SqlStr(OperId) + "'";
            string OperatorFlag = BaseUtil.VarToStr(CityDb().GetScalar(sql));
            if (OperatorFlag == "0") {
                msg = "该用户没有操作员权限，不能登录。";
                return isHasGrant.ToString();
            }

            // Collects the distinct function ids 0701 and 0703 that any of the operator's roles
            // grants with a '1' in the fifth character of FuncGrant.
            sql = @"select distinct FuncId 
                    from RoleFuncGrant a
                    left join RoleOperRelation b on a.RoleId = b.RoleId  
                    where b.OperId = '" + SqlStr(OperId) + @"' 
                    and FuncId in ('0701','0703') 
                    and SUBSTRING(FuncGrant,5,1) = '1'";
            DataTable dt = CityDb().GetTable(sql);
            nCounts = dt.Rows.Count;

            // No rows gives "-1" with a message. Both ids give "2". A single row is mapped by
            // which id it is.
            if (nCounts == 0) {
                msg = "该用户没有要货收货权限，不允许登录。";
            } else if (nCounts == 2) {
                isHasGrant = 2;
            } else if (nCounts == 1) {
                // Only 0701 present returns "0"; only 0703 present returns "1". This follows the
                // code legend on isHasGrant.
                if (dt.Rows[0]["FuncId"].ToString() == "0701") { //要货权限
                    isHasGrant = 0; //无收货权限
                } else { //收货权限
                    isHasGrant = 1; //无要货权限
                }
            } else {
                msg = "权限设置错误。";
            }
            return isHasGrant.ToString();

        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="OldPwd"></param>
        /// <param name="NewPwd"></param>
        /// <returns></returns>
        public static int UpdatePwd(string OperId, string OldPwd, string NewPwd) {
            // Both passwords are encrypted with the same fixed key as the login token, so the
            // stored Password column is compared in encrypted form.
            string oldPwdStr = StreamUtil.Encrypt(OldPwd, "CHANGEME");
            string newPwdStr = StreamUtil.Encrypt(NewPwd, "CHANGEME");
            // The update matches only when the stored password equals the encrypted old password.
            // A wrong old password leaves the row unchanged, and the caller gets whatever Exec
            // returns.
            string sql = string.Format(@" update Operator
                                            set Password='{2}'
                                            where Id = '{0}' and Password = '{1}'", SqlStr(OperId), SqlStr(oldPwdStr), SqlStr(newPwdStr));
            return CityDb().Exec(sql);
        }

        /// <summary>
        /// 获取现有的商品类别级数
        /// </summary>
        /// <returns></returns>
        public static string GetItemClsLevels() {
            // Reads the general class-level setting. GetItemClsLevelsSet below reads the separate
            // mobile-only setting.
            string sql = " select value from SysSetting where Id = 'Base_ItemCls_Levels'";
            return BaseUtil.VarToStr(CityDb().GetScalar(sql));
        }

        /// <summary>
        /// 获取手机调用的商品类别级数
        /// </summary>
        /// <returns></returns>
        public static string GetItemClsLevelsSet() {
            string sql = " select value from SysSetting where Id = 'Base_ItemCls_Levels_OnMobile'";
            return BaseUtil.VarToStr(CityDb().GetScalar(sql));
        }

        /// <summary>
        /// 设置手机调用的商品类别级数
        /// </summary>
        /// <returns></returns>
        public static int SetItemClsLevels(string level) {
            // Inserts or updates the Base_ItemCls_Levels_OnMobile setting, which
            // GetItemClsLevelsSet reads. A newly inserted setting is marked ModifiableFlag '1'.
            string sql = string.Format(@"if not exists(select * from SysSetting where Id = 'Base_ItemCls_Levels_OnMobile')
                                    begin
	                                    insert into SysSetting(Id,Name,Value,ModifiableFlag,Description)
	                                    values('Base_ItemCls_Levels_OnMobile','手机收货调用的商品类别级数','{0}','1','')
                                    end
                                    else
                                    begin
	                                    update SysSetting
	                                    set Value = '{0}'
	                                    where Id = 'Base_ItemCls_Levels_OnMobile'
                                    end", SqlStr(level));
            return CityDb().Exec(sql);
        }

        /// <summary>
        /// 获取店铺编号
        /// </summary>
        /// <returns></returns>
        public static string GetBranchId(string OperId) {
            // Returns "" when no operator row is found, because OperatorId then stays empty.
            OperatorOnMobile op = BaseInfoServ.GetOperatorOnMobile(OperId);
            string BranchId = "";
            if (!String.IsNullOrWhiteSpace(op.OperatorId)) { //不为空
                BranchId = op.BranchId;
            }
                       
            return BranchId;
        }

        /// <summary>
        /// 获取店铺属性
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static string GetBranchProperty(string BranchId) {
            // The item-list methods treat Property "6" or "8" as a signal to price items through
            // dbo.Dm_Pr_Get_Item_LeaguePrice1 instead of the branch or item retail price.
            string sql = " select Property from Branch where Id = '" + SqlStr(BranchId) + "' ";
            return BaseUtil.VarToStr(CityDb().GetScalar(sql));
        }

        /// <summary>
        /// 最近七天审核的日期
        /// </summary>
        /// <returns></returns>
        public static DataTable GetLatelyDate(string OperId) {
            DataTable dt = null;
            string BranchId = GetBranchId(OperId);

            // Returns up to seven distinct approval days for approved requests of the operator's
            // branch, newest first. Style 120 cut to 10 characters gives yyyy-mm-dd text, the
            // format GetLatelyItemList compares Date against.
            string sql = string.Format(@"select distinct top 7 CONVERT(varchar(10),ApproveDate,120) as ApproveDate 
                                        from EnquiryRequest
                                        where ApproveFlag = '1' and BranchId = '{0}'
                                        order by CONVERT(varchar(10),ApproveDate,120) desc", BranchId);
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 根据日期得到当天的要货商品清单
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static DataTable GetLatelyItemList(string Date, string OperId) {
            DataTable dt = null;
            OperatorOnMobile op = BaseInfoServ.GetOperatorOnMobile(OperId);
            string filter = SqlFilter(op);
            string BranchProperty = GetBranchProperty(op.BranchId);

            // The default price is the branch override from ItemBranch, falling back to the item's
            // own RetailPrice.
            string price = "isnull(b.RetailPrice,a.RetailPrice)";
            if (BranchProperty == "6" || BranchProperty == "8") {
                price = "dbo.Dm_Pr_Get_Item_LeaguePrice1('" + op.BranchId + "',a.Id)";
            }
            // Quantities are summed per item over approved requests whose approval day equals
            // Date. The operator's branch enters only through the price, ItemBranch and Stock
            // joins, and missing stock shows as 0.
            string sql = string.Format(@"select a.Id,a.Name,a.Size,c.Name as Unit,
                                        {3} as RetailPrice,
                                        isnull(d.StockQty,0) as StockQty,EnquiryQty  
                                        from (select e.ItemId,SUM(e.EnquiryQty) as EnquiryQty
                                              from EnquiryRequest m
                                              inner join EnquiryRequestEntry e on m.Id = e.SheetId 
                                              where ApproveFlag = '1' and CONVERT(varchar(10),ApproveDate,120) = '{1}'
                                              group by e.ItemId ) n
                                        inner join Item a on n.ItemId = a.Id
                                        left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{0}'
                                        left join Unit c on a.UnitId = c.Id
                                        left join Stock d on a.Id = d.ItemId and d.BranchId = '{0}'
                                        where 1=1 {2}
                                        ", op.BranchId, SqlStr(Date), filter, price);
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }


        /// <summary>
        /// 获取热卖商品
        /// </summary>
        /// <param name="Page"></param>
        /// <returns></returns>
        public static DataTable GetHotItemList(string Page, string OperId) {
            DataTable dt = null;
            OperatorOnMobile op = BaseInfoServ.GetOperatorOnMobile(OperId);
            string filter = SqlFilter(op);
            string BranchProperty = GetBranchProperty(op.BranchId);

            string price = "isnull(b.RetailPrice,a.RetailPrice)";
            if (BranchProperty == "6" || BranchProperty == "8") {
                price = "dbo.Dm_Pr_Get_Item_LeaguePrice1('" + op.BranchId + "',a.Id)";
            }
            // Ranks items by total quantity sold in Retail sheets from the last 30 days, applying
            // the operator filter inside the ranking. The outer query then returns one page of 20
            // rows.
            string sql = string.Format(@" with T 
                                        as 
                                        ( select ROW_NUMBER() over (order by SUM(n.ActualQty) desc) as RowId, n.ItemId
                                          from  Retail m
                                          inner join RetailEntry n on m.Id = n.SheetId 
                                          inner join Item a on n.ItemId = a.Id
                                          where m.OperDate > DATEADD(d,-30,getdate())
                                          {2}
                                          group by ItemId
                                          ) 
                                        select a.Id,a.Name,a.Size,c.Name as Unit,
                                        {3} as RetailPrice,
                                        isnull(d.StockQty,0) as StockQty 
                                        from T
                                        inner join Item a on T.ItemId = a.Id
                                        left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{0}'
                                        left join Unit c on a.UnitId = c.Id
                                        left join Stock d on a.Id = d.ItemId and d.BranchId = '{0}'
                                        where RowId between 1 + 20 * ({1} - 1) and 20 + 20 * ({1} - 1) ", op.BranchId, BaseUtil.VarToInt(Page), filter, price);
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 添加待要货商品清单
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="Items"></param>
        /// <returns></returns>
        public static int SetSaveItemList(string OperId, string Items) {

            // The pending list is one comma-terminated string of item ids in the operator's
            // OnMobileLogin row.
            string sql = string.Format(@"select ItemList from OnMobileLogin where OperId='{0}'", SqlStr(OperId));
            string ItemList = BaseUtil.VarToStr(CityDb().GetScalar(sql));
            // Items plus a trailing comma is appended only when the current list text does not
            // already contain Items.
            if (!ItemList.Contains(Items)) {
                ItemList += Items + ",";
            }
            // This is an update only, so it changes nothing if UpdateLoginStr has not yet created
            // the operator's row.
            sql = string.Format(@" Update OnMobileLogin set ItemList = '{1}' where OperId='{0}'", SqlStr(OperId), SqlStr(ItemList));

            return CityDb().Exec(sql);
        }

        /// <summary>
        /// 获取待要货商品
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static DataTable GetSaveItemList(string OperId) {
            DataTable dt = null;
            string BranchId = GetBranchId(OperId);
            string BranchProperty = GetBranchProperty(BranchId);
            string price = "isnull(b.RetailPrice,a.RetailPrice)";
            if (BranchProperty == "6" || BranchProperty == "8") {
                price = "dbo.Dm_Pr_Get_Item_LeaguePrice1('" + BranchId + "',a.Id)";
            }
            // Splits the stored list on commas with dbo.Sys_Fn_Split_By_Char and joins each piece
            // to Item. SqlFilter is not applied here, unlike the other item lists.
            string sql = string.Format(@"select a.Id,a.Name,a.Size,c.Name as Unit,
                                        {2} as RetailPrice,
                                        isnull(d.StockQty,0) as StockQty  
                                        from dbo.Sys_Fn_Split_By_Char((select top 1 ItemList from OnMobileLogin where OperId='{1}'),',') T
                                        inner join Item a on T.SplitContent = a.Id
                                        left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{0}'
                                        left join Unit c on a.UnitId = c.Id
                                        left join Stock d on a.Id = d.ItemId and d.BranchId = '{0}'
                                        ", BranchId, SqlStr(OperId), price);
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 删除待要货商品
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="Items"></param>
        /// <returns></returns>
        public static int DelSaveItemList(string OperId, string Items) {

            string sql = string.Format(@"select ItemList from OnMobileLogin where OperId='{0}'", SqlStr(OperId));
            string ItemList = BaseUtil.VarToStr(CityDb().GetScalar(sql));
            // Removes every occurrence of Items followed by a comma, which undoes an append made
            // by SetSaveItemList.
            ItemList = ItemList.Replace(Items + ",", "");
            sql = string.Format(@" Update OnMobileLogin set ItemList = '{1}' where OperId='{0}'", SqlStr(OperId), SqlStr(ItemList));

            return CityDb().Exec(sql);
        }

        /// <summary>
        /// 按分级商品类别获取分类
        /// </summary>
        /// <returns></returns>
        public static DataTable GetItemClsList(string Level = "1") {
            DataTable dt = null;

            // Level defaults to "1", which returns the top-level classes.
            string sql = string.Format(@"select Id,Name from ItemCls where Level = '{0}'", SqlStr(Level));
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 按商品类别获取商品清单
        /// </summary>
        /// <param name="ClsId"></param>
        /// <param name="Page"></param>
        /// <returns></returns>
        public static DataTable GetClsToItemList(string ClsId, string OperId, string Page = "1") {
            DataTable dt = null;
            OperatorOnMobile op = BaseInfoServ.GetOperatorOnMobile(OperId);
            string filter = SqlFilter(op);
            string BranchProperty = GetBranchProperty(op.BranchId);

            string price = "isnull(b.RetailPrice,a.RetailPrice)";
            if (BranchProperty == "6" || BranchProperty == "8") {
                price = "dbo.Dm_Pr_Get_Item_LeaguePrice1('" + op.BranchId + "',a.Id)";
            }
            // ItemClsId is matched by prefix, so a class id also returns items in every class
            // whose id begins with it. Rows are numbered by item Id before the page of 20 is cut.
            string sql = string.Format(@"with c
                                        as
                                        (
                                        select ROW_NUMBER() over (order by a.Id) as RowId,a.Id,a.Name,a.Size,c.Name as Unit,
                                        {4} as RetailPrice,
                                        isnull(d.StockQty,0) as StockQty  
                                        from Item a 
                                        left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{2}'
                                        left join Unit c on a.UnitId = c.Id
                                        left join Stock d on a.Id = d.ItemId and d.BranchId = '{2}'
                                        where a.ItemClsId like '{0}%' 
                                        {3}
                                        )
                                        select * from c
                                        where RowId between 1 + 20 * ({1} - 1) and 20 + 20 * ({1} - 1)",
                SqlStr(ClsId), BaseUtil.VarToInt(Page), op.BranchId, filter, price);
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 按商品名称或条码获取要货商品
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="Page"></param>
        /// <returns></returns>
        public static DataTable GetRequestItemList(string ItemId, string Page, string OperId) {
            DataTable dt = null;
            OperatorOnMobile op = BaseInfoServ.GetOperatorOnMobile(OperId);
            string filter = SqlFilter(op);
            string BranchProperty = GetBranchProperty(op.BranchId);

            string price = "isnull(b.RetailPrice,a.RetailPrice)";
            if (BranchProperty == "6" || BranchProperty == "8") {
                price = "dbo.Dm_Pr_Get_Item_LeaguePrice1('" + op.BranchId + "',a.Id)";
            }
            // The keyword matches the item Id, Barcode or any ItemBarcode entry by prefix, and the
            // Name or MnemonicCode anywhere in the text. Results are paged 20 at a time by item
            // Id.
            string sql = string.Format(@"with c
                                        as
                                        (
                                        select ROW_NUMBER() over (order by a.Id) as RowId,a.Id,a.Name,a.Size,c.Name as Unit,
                                        {4} as RetailPrice,
                                        isnull(d.StockQty,0) as StockQty  
                                        from Item a 
                                        left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{2}'
                                        left join Unit c on a.UnitId = c.Id
                                        left join Stock d on a.Id = d.ItemId and d.BranchId = '{2}'
                                        where (a.Id like '{0}%' or a.Name like '%{0}%' or Barcode like '{0}%' or MnemonicCode like '%{0}%' or a.Id in (SELECT ItemId FROM dbo.ItemBarcode WHERE Barcode LIKE '{0}%'))
                                        {3}                                       
                                        )
                                        select * from c
                                        where RowId between 1 + 20 * ({1} - 1) and 20 + 20 * ({1} - 1)",
                SqlStr(ItemId), BaseUtil.VarToInt(Page), op.BranchId, filter, price);
            DataSet ds = CityDb().GetDateSetByText(sql);
            dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 根据操作员的权限过滤商品清单
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public static string SqlFilter(OperatorOnMobile op) {
            // Returns a fragment that begins with "and", meant to follow an existing where
            // condition. Every column refers to the alias a, so each caller must alias Item as a.
            string filter = @"and a.ItemStatus <> '2' 
                                 and a.ServesItemFlag <> '1' 
                                 and a.SellWay = 'A'  
                                 and a.ParentId is null ";
            if (op.GrantItemClsFlag != "1") {
                // Flag "1" means no restriction by class. Otherwise the item's class must start
                // with one of the operator's granted class ids. OperatorId is embedded as a quoted
                // literal here.
                filter += string.Format(@" and a.ItemClsId IN (SELECT DISTINCT ItemCls.Id FROM dbo.OperatorItemClsGrant 
										LEFT JOIN dbo.ItemCls ON RTRIM(ItemCls.Id) LIKE RTRIM(OperatorItemClsGrant.ItemClsId) + '%'
										WHERE OperatorItemClsGrant.OperId='{0}') ", SqlStr(op.OperatorId));
            }
            // Unless GrantSupplierFlag is "1", an item passes when its main supplier or any
            // supplier listed in ItemSup is granted to the operator.
            if (op.GrantSupplierFlag != "1") {
                filter += string.Format(@" and (a.SupplierId IN (SELECT SupplierId FROM dbo.OperatorSupplierGrant WHERE OperId = '{0}') or exists(select 1 from ItemSup where ItemId=a.Id and ItemSup.SupplierId IN (SELECT SupplierId FROM dbo.OperatorSupplierGrant WHERE OperId = '{0}'))) ", SqlStr(op.OperatorId));
            }
            // Limits items to the branch's manage scope. When that scope has no entries, the
            // second condition is true and no item is excluded.
            filter += string.Format(@" and (a.Id  in (select ItemId from BranchManageScopeEntry 
                                where ScopeId=(select ManageScope from Branch where Branch.Id ='{0}')) OR (SELECT COUNT(1) from BranchManageScopeEntry where ScopeId=(select ManageScope from Branch where  Branch.Id ='{0}')) =0) ", op.BranchId);
            return filter;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlStr(string value) {
            // Doubles each single quote so a value can sit inside a quoted SQL literal; for
            // example, ab'c becomes ab''c. A null value becomes "".
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存待要货商品清单
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="OperId"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool SaveEnquiryRequest(List<string> ItemList,string OperId, out string msg) {
            // Reports failures through msg and false instead of throwing. Any exception, including
            // a malformed item entry, ends up in the catch below.
            msg = "";
            try {
                string BranchId = GetBranchId(OperId);
                string itemIds = "''";
                string strSql = " select Value from SysSetting where Id='Delivery_EnquiryRequest_ValidDays' ";
                // The validity date is today plus the Delivery_EnquiryRequest_ValidDays setting.
                int ValidDays = BaseUtil.VarToInt(CityDb().GetScalar(strSql));

                strSql = " select DeliveryBranchId from Branch where Id = '" + BranchId + "' ";
                string DeliveryBranchId = BaseUtil.VarToStr(CityDb().GetScalar(strSql));
                // A branch without a delivery center cannot place a request, so the method stops
                // here before any sheet number is taken.
                if (DeliveryBranchId == "") {
                    msg = "配送中心为空。";
                    return false;
                }

                EnquiryRequest eq = new EnquiryRequest();
                string SheetNo = "";
                // Takes a new sheet number of type "YH" for the operator's branch. The sheet is
                // created already approved and effective, with ApproveOper set to the requesting
                // operator.
                GetSheetNo("YH", BranchId, out SheetNo);
                eq.Id = SheetNo;
                eq.Type = "YH";
                eq.BranchId = BranchId;
                eq.DCBranchId = DeliveryBranchId;
                eq.ValidityDate = DateTime.Now.AddDays(ValidDays).ToString("yyyy-MM-dd");
                eq.SalesMan = "";
                eq.Amount = 0;
                eq.ReceiveStatus = "0";
                eq.OperId = OperId;
                eq.OperBranchId = BranchId;
                eq.ApproveOper = OperId;
                eq.ApproveFlag = "1";
                eq.EffectFlag = "1";
                eq.StageId = "";
                eq.Memo = "[" + BranchId + "]手机要货单";


                //检查ItemList中的商品编码是否都满足要求
                List<SheetDetail> dt = new List<SheetDetail>();
                // Each entry has the form "ItemId;Qty", for example "I1;3". Blank entries and
                // quantities of zero or less are skipped, and an entry without ';' throws when its
                // quantity is read.
                foreach (string item in ItemList) {
                    if (item.Trim() != "") {
                        string[] itemObj = item.Split(';');
                        SheetDetail sdt = new SheetDetail();
                        sdt.ItemId = itemObj[0];
                        sdt.ItemQty = BaseUtil.VarToFloat(itemObj[1]);
                        if (sdt.ItemQty > 0) {
                            dt.Add(sdt);
                            // The id list starts as '' so the IN clause is never empty. For
                            // example, with one kept item I1 it becomes '','I1'.
                            itemIds = itemIds + ",'" + SqlStr(itemObj[0]) + "'";
                        }
                    }
                }

                bool result = false;
                if (dt.Count > 0) { //有可用的商品
                    //更新商品单价信息
                    strSql = string.Format(@"select a.Id,ISNULL(b.RetailPrice,a.RetailPrice) as RetailPrice
                                          from Item a left join ItemBranch b on a.Id = b.ItemId and b.BranchId = '{0}'  
                                          where a.Id in ({1}) ", BranchId, itemIds);
                    DataSet dsItems = CityDb().GetDateSetByText(strSql);
                    DataTable dtItems = dsItems.Tables[0];

                    // Copies each item's branch-or-default retail price onto the matching detail
                    // line. Item ids from the table are trimmed before they are compared.
                    foreach (DataRow dr in dtItems.Rows) {
                        dt.Where(t => t.ItemId == dr["Id"].ToString().Trim()).First().RetailPrice = BaseUtil.VarToFloat(dr["RetailPrice"]);
                    }

                    // The result depends entirely on SaveAndApproveEnquiryRequest, which receives
                    // the header and the priced detail lines.
                    result = SaveAndApproveEnquiryRequest(eq, dt);
                } else {
                    msg = "要货保存审核错误,没有可用的商品";
                }

                return result;
            }
            catch (Exception ex) {
                // Exceptions are turned into a message and a false result, unlike the other
                // methods in this class, which rethrow.
                msg = ex.Message;
                return false;
            }
        }

    }
}

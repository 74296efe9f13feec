/*
 * Static service methods for member cards, member and item photos, passwords, recharge and
 * consumption checks, and cashier, sales and member-flow reports, all reaching the database
 * through CityDb(""). Many calls push parameters one at a time with AddStrP, AddFloatP, AddPBlob
 * or AddIntPOut and then run a statement or procedure with no parameter argument, so the pushed
 * values must still be held by CityDb("") when that run happens. Report methods instead hand a
 * Hashtable of named values and a procedure name to GetDataSet and return one table of the result.
 * Other queries splice values into SQL text through SqlUtil.GetSQLValue.
 */
using System;
using System.Data;
using ElleRio.BaseInfo;
using Quanerel.Core;

using System.Collections;

namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        /// <summary>
        /// 开卡操作
        /// </summary>
        /// <param name="vip"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public static bool OpenVipCard(VipMEntity vip, string operId)
        {
            // Exceptions from any step, the procedure call included, are rethrown to the caller
            // rather than turned into a false result.
            try
            {
                // Stays false unless the procedure's first result cell is exactly "1".
                bool resutl = false;
                //非空字段数据验证
                CityDb("").AddStrP("@VipId", vip.Id);
                CityDb("").AddStrP("@VipClsId", vip.VipClsId);
                CityDb("").AddStrP("@SalesMan", vip.SalesMan);
                CityDb("").AddStrP("@CardFlag", vip.CardFlag);
                // Deposit is the only value pushed through AddFloatP; every other field, the dates
                // included, goes in as a string.
                CityDb("").AddFloatP("@Deposit",vip.Deposit);
                CityDb("").AddStrP("@IntroduceCard", vip.IntroduceCard);
                CityDb("").AddStrP("@Password", vip.Password);
                CityDb("").AddStrP("@OperDate", vip.OperDate);
                CityDb("").AddStrP("@BeginDate", vip.BeginDate);
                CityDb("").AddStrP("@EndDate", vip.EndDate);
                CityDb("").AddStrP("@Name", vip.Name);
                CityDb("").AddStrP("@BranchId", vip.BranchId);
                CityDb("").AddStrP("@Sex", vip.Sex);
                CityDb("").AddStrP("@IdentityCardId", vip.IdentityCardId);
                CityDb("").AddStrP("@Mobile", vip.Mobile);
                CityDb("").AddStrP("@Birthday", vip.Birthday);
                CityDb("").AddStrP("@OperId", operId);
                // Stays empty when the member has no payment list or an empty one, so the
                // procedure then receives an empty @paydetail.
                string paydetail = string.Empty;
                if (vip.VipCardPayEntityList != null && vip.VipCardPayEntityList.Count > 0)
                {
                    foreach (ElleRio.Sheet.VipCardPayEntity payEntity in vip.VipCardPayEntityList)
                    {
                        // Each payment becomes nine comma-separated fields in this fixed order
                        // followed by '|'; two payments give text shaped like
                        // "S1,1,A,P1,C1,K1,1,30,m|S1,2,A,P2,C2,K1,1,20,m|".
                        paydetail += payEntity.SheetId + "," + payEntity.Sequence + "," + payEntity.SellWay + "," + payEntity.PayWay + "," + payEntity.CardId + "," + payEntity.CoinId + "," + payEntity.ExchangeRate + "," + payEntity.PayAmt + "," + payEntity.Memo + "|";
                    }
                }
                // Drops only the trailing '|', so records are separated but not terminated, e.g.
                // "...,30,m|...,20,m|" becomes "...,30,m|...,20,m"; empty text is left as it is.
                paydetail = paydetail.TrimEnd('|');
                CityDb("").AddStrP("@paydetail", paydetail);
                // Only the date part of DutyTime is sent, formatted as yyyy-MM-dd, so any time of
                // day is dropped.
                CityDb("").AddStrP("@DutyTime", vip.DutyTime.ToString("yyyy-MM-dd"));
                // Executes Vip_Pr_OpenCard with every parameter pushed above and takes back its
                // result set.
                DataSet ds = CityDb("").GetDateSetBySql("Vip_Pr_OpenCard");
                
             
                 // No tables, or a first table with no rows, leaves the result false instead of
                 // throwing.
                 if (ds.Tables.Count > 0 )
                {
                    //获取结果集中，结果为0，则存储过程执行失败
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        string dh = ds.Tables[0].Rows[0][0].ToString();
                        // Only the exact text "1" counts as success; "0", any other code or an
                        // empty cell gives false.
                        resutl = dh=="1" ? true : false;
                    }
                }
                return resutl;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 开无事由卡操作
        /// </summary>
        /// <param name="vip"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public static VipMEntity OpenNoneMatterCard(VipMEntity vip, string operId)
        {
            try
            {
                // Returned with no fields set when the procedure does not give back exactly one
                // row.
                VipMEntity oVipMEntity = new VipMEntity();

                // Keys are the procedure's parameter names without '@'; GetDataSet receives them
                // all in this table, unlike the push-then-run style of OpenVipCard.
                Hashtable htparam = new Hashtable();
                htparam["VipId"] = vip.Id;
                htparam["VipClsId"] = vip.VipClsId;
                htparam["SalesMan"] = vip.SalesMan;
                htparam["CardFlag"] = vip.CardFlag;
                htparam["Deposit"] = vip.Deposit;
                htparam["IntroduceCard"] = vip.IntroduceCard;
                // A null or empty password is sent as an empty string; the other fields are stored
                // as they are, nulls included.
                htparam["Password"] = string.IsNullOrEmpty(vip.Password)?"":vip.Password;
                htparam["BeginDate"] = vip.BeginDate;
                htparam["EndDate"] = vip.EndDate;
                htparam["Name"] = vip.Name;
                htparam["BranchId"] = vip.BranchId;
                htparam["Sex"] =vip.Sex;
                htparam["IdentityCardId"] = vip.IdentityCardId;
                htparam["Mobile"] = vip.Mobile;
                htparam["Birthday"] = vip.Birthday;
                htparam["OperId"] = operId;
                // As in OpenVipCard, only the date part of DutyTime is sent, as yyyy-MM-dd.
                htparam["DutyTime"] = vip.DutyTime.ToString("yyyy-MM-dd");

              
                // Tables[0] is read below without a count check, so the procedure is expected to
                // return at least one table.
                DataSet ds =CityDb("").GetDataSet(htparam, "Vip_Pr_OpenNoneMatterCard");
                // Zero rows or several rows skip the copy, and the caller gets the empty entity.
                if (ds.Tables[0].Rows.Count==1)
                {
                    // A single row with fewer than two columns is read as a message from the
                    // procedure: non-empty text is thrown as an Exception carrying that text, so
                    // the caller sees the procedure's own wording.
                    if (ds.Tables[0].Columns.Count<2)
                    {
                        string mes = ds.Tables[0].Rows[0][0].ToString();
                        if (!string.IsNullOrEmpty(mes))throw new Exception(mes);
                    }

                    // Fills the returned entity from the stored row through BaseUtil converters
                    // rather than from the caller's input object.
                    DataRow drVip = ds.Tables[0].Rows[0];
                    oVipMEntity.Id = BaseUtil.VarToStr(drVip["Id"]);
                    oVipMEntity.VipClsId = BaseUtil.VarToStr(drVip["VipClsId"]);
                    oVipMEntity.CardFlag = BaseUtil.VarToStr(drVip["CardFlag"]);
                    oVipMEntity.SalesMan = BaseUtil.VarToStr(drVip["SalesMan"]);
                    oVipMEntity.Deposit = BaseUtil.VarToFloat(drVip["Deposit"]);
                    oVipMEntity.IntroduceCard = BaseUtil.VarToStr(drVip["IntroduceCard"]);
                    oVipMEntity.Password = BaseUtil.VarToStr(drVip["Password"]);
                    oVipMEntity.BeginDate = BaseUtil.VarToStr(drVip["BeginDate"]);
                    oVipMEntity.EndDate = BaseUtil.VarToStr(drVip["EndDate"]);
                    oVipMEntity.Name = BaseUtil.VarToStr(drVip["Name"]);
                    oVipMEntity.BranchId = BaseUtil.VarToStr(drVip["BranchId"]);
                    oVipMEntity.Sex = BaseUtil.VarToStr(drVip["Sex"]);
                    oVipMEntity.IdentityCardId = BaseUtil.VarToStr(drVip["IdentityCardId"]);
                    oVipMEntity.Mobile = BaseUtil.VarToStr(drVip["Mobile"]);
                    oVipMEntity.Birthday = BaseUtil.VarToStr(drVip["Birthday"]);
                    oVipMEntity.OperId = BaseUtil.VarToStr(drVip["OperId"]);
                }
                return oVipMEntity;

      
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
     

        /// <summary>
        /// 退卡操作
        /// </summary>
        /// <param name="vipId">会员卡ID</param>
        /// <param name="deposit">押金</param>
        /// <param name="balanceAmt">赠送余额</param>
        /// <param name="returnPayAmt">退卡退费</param>
        /// <param name="integral">积分</param>
        /// <param name="totalConsAmt">累计消费金额</param>
        /// <param name="operId">操作员ID</param>
        /// <param name="operBranchId">操作员机构</param>
        /// <param name="DutyTime">业务发生时间</param>
        /// <returns></returns>
        public static bool ReturnCard(string vipId, double deposit, double balanceAmt, double returnPayAmt, double integral, double totalConsAmt, string operId, string operBranchId, string DutyTime)
        {
            // Parameters are pushed without an '@' prefix and all go together to
            // Vip_Pr_VipCashFlowUpLoad below.
            CityDb("").AddStrP("VipId", vipId);
            CityDb("").AddFloatP("Deposit", deposit);
            CityDb("").AddFloatP("BalanceAmt", balanceAmt);
            CityDb("").AddFloatP("ReturnPayAmt", returnPayAmt);            
            CityDb("").AddStrP("OperId", operId);
            CityDb("").AddStrP("OperBranchId", operBranchId);
            // OperDate is taken from the local clock of the machine running this code, to the
            // second, while DutyTime is passed through as the caller's string.
            CityDb("").AddStrP("OperDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Type and OperType are fixed for this method, so every return-card call sends the
            // same pair of codes.
            CityDb("").AddStrP("Type", "6");
            CityDb("").AddStrP("OperType", "0");
            CityDb("").AddStrP("DutyTime", DutyTime);             
            // True only for a positive value from ExecByOracle; zero or a negative value gives
            // false.
            int resutl = CityDb("").ExecByOracle("Vip_Pr_VipCashFlowUpLoad");
            return resutl > 0 ? true : false;
        }

        #region
        /// <summary>
        /// 获取已保存的会员照片信息
        /// </summary>
        /// <param name="vipId">会员Id</param>
        /// <returns>会员照片信息</returns>
        public static DataTable GetVipPhotoInfo(string vipId) 
        {
            DataTable dt = new DataTable();
            try 
            {
                // Selects every column of the photo rows for this member; the id is spliced into
                // the text through SqlUtil.GetSQLValue rather than bound as a parameter.
                string sql = " select * from VipPhoto where VipId=" + SqlUtil.GetSQLValue(vipId);
                dt = CityDb("").GetTable(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// 根据会员ID删除会员照片信息
        /// </summary>
        /// <param name="VipId">会员ID</param>
        /// <returns>删除状态</returns>
        public static bool DeleteVipPhotoInfo(string VipId)
        {
            bool flag = false;

            string sql = "delete from VipPhoto where VipId=" + SqlUtil.GetSQLValue(VipId);
            // Removes every photo row for the member; the count of affected rows is not read.
            CityDb("").Exec(sql);

            // So the result is true whenever Exec returns, even if the member had no photo; a
            // failure comes out as an exception, not as false.
            flag = true;

            return flag;
        }

        /// <summary>
        /// 向 VipPhotoTracing 插入数据
        /// </summary>
        /// <param name="VipId">会员 ID</param>        
        /// <returns>返回成功</returns>
        public static bool InsertVipPhotoInfo(VipPhotoEntity VipId)
        {
            bool flag = false;          
            // The parameter named VipId is the photo entity itself; its VipId and VipPhoto members
            // fill the two placeholders.
            string sql = "insert into VipPhoto (VipId,VipPhoto) values(@VipId,@VipPhoto)";
            // Clearing before and after keeps parameters left by an earlier call out of this
            // insert, and this insert's parameters out of the next call.
            BaseServ.CityDb("").ClearParameters();
            CityDb("").AddStrP("@VipId", VipId.VipId);
            // The photo is turned into text with BaseUtil.VarToStr and bound as a string, whereas
            // UpdateVipPhotoInfo binds raw bytes through AddPBlob.
            CityDb("").AddStrP("@VipPhoto", BaseUtil.VarToStr(VipId.VipPhoto));
            CityDb("").Exec(sql);
            BaseServ.CityDb("").ClearParameters();
            // True once Exec returns; failures surface as exceptions.
            flag = true;

            return flag;
        }

        /// <summary>
        /// 修改会员照片信息
        /// </summary>
        /// <param name="vipPhoto"></param>
        /// <returns>修改状态</returns>
        public static bool UpdateVipPhotoInfo(VipPhotoEntity vipPhoto,byte[] str)
        {
            bool flag = false;
            // One batch chooses update or insert on the database side: an existing photo row for
            // the member is overwritten, otherwise a new row is added.
            string sql = @"
IF EXISTS (SELECT 1 FROM VipPhoto WHERE VipId=@Id)
BEGIN
    update VipPhoto set VipPhoto=@VipPhoto where VipId=@Id
END
ELSE
BEGIN
	insert into VipPhoto(VipId,VipPhoto) values(@Id,@VipPhoto)
END
";
            BaseServ.CityDb("").ClearParameters();
            // Only VipId is read from the entity; the picture comes from the separate byte array,
            // bound once as @VipPhoto and used by whichever branch runs.
            CityDb("").AddStrP("@Id", vipPhoto.VipId);
            CityDb("").AddPBlob("@VipPhoto", str);
            CityDb("").Exec(sql);
            BaseServ.CityDb("").ClearParameters();
            // True once Exec returns, whichever branch ran; failures surface as exceptions.
            flag = true;
            return flag;
        }
        #endregion

        /// <summary>
        /// 在ItemPic表内新建drStr，保存商品图片信息
        /// </summary>
        /// <param name="itemId">商品ID</param>
        /// <param name="str">商品图片信封</param>
        /// <returns>返回成功，修改的行数</returns>
        public static bool InsertItemPicInfo(string itemId,byte[] str) 
        {
            bool flag = false;
            // Plain insert with no existence check, so each call tries to add a new picture row
            // for the item.
            string sql = "insert into ItemPic(ItemId,ItemPicture) values(@ItemId,@ItemPicture)";
            BaseServ.CityDb("").ClearParameters();
            CityDb("").AddStrP("@ItemId", itemId);
            // The picture bytes are bound as a blob, the same way UpdateVipPhotoInfo binds member
            // photos.
            CityDb("").AddPBlob("@ItemPicture", str);
            int num=BaseServ.CityDb("").Exec(sql);
            BaseServ.CityDb("").ClearParameters();
            // Success means Exec reported at least one affected row; 0 gives false.
            flag = num > 0 ? true : false;
            return flag;
        }

        /// <summary>
        /// 修改会员密码
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="newPW">新密码</param>
        /// <returns>更改状态</returns>
        public static bool ChangeVipPwd(string vipId,string newPW) 
        {
            bool flag = false;
            // Sets the Password column of the Vip row whose Id matches, to the new value exactly
            // as given.
            string sql = "update Vip set Password=@Password " +          
                             " where Id=@vipId";

            // Bracketing with ClearParameters keeps this statement's two parameters separate from
            // any other call's.
            BaseServ.CityDb("").ClearParameters();
            CityDb("").AddStrP("@vipId", vipId); 
            CityDb("").AddStrP("@Password", newPW);
            CityDb("").Exec(sql);
            BaseServ.CityDb("").ClearParameters();
            // Exec's count is not read, so true means the statement ran without throwing, even
            // when no Vip row has that id.
            flag = true;

            return flag;
        }

        /// <summary>
        /// 修改操作员密码
        /// </summary>
        /// <param name="OperId">操作员ID</param>
        /// <param name="newPW">新密码</param>
        /// <returns>更改状态</returns>
        public static bool ChangeOperPwd(string OperId, string newPW)
        {
            bool flag = false;
            // Same pattern as ChangeVipPwd, applied to the Operator table.
            string sql = "update Operator set Password=@Password "
                             + " where Id=@OperId";

            BaseServ.CityDb("").ClearParameters();
            CityDb("").AddStrP("@OperId", OperId);
            CityDb("").AddStrP("@Password", newPW);
            CityDb("").Exec(sql);
            BaseServ.CityDb("").ClearParameters();
            // As in ChangeVipPwd, true means only that Exec did not throw; a missing operator id
            // still returns true.
            flag = true;

            return flag;
        }

        /// <summary>
        /// 检查弱口令
        /// </summary>
        /// <returns></returns>
        public static bool IsWeakPwd()
        {
            bool flag = false;
            // Reads one SysSetting row by its fixed id.
            string sql = "SELECT value FROM dbo.SysSetting WHERE id= 'System_Oper_WeakPwdCheck'";
            
            object resultObj = BaseServ.CityDb("").GetScalar(sql);
            // A missing row gives null and leaves the result false, so the check is off unless the
            // setting exists.
            if(resultObj != null)
            {
                // Only the text "1" turns the check on; "0", other text or an empty value leave it
                // off.
                if (resultObj.ToString() == "1")
                {
                    flag = true;
                }
            }

            return flag;
        }
               
        /// <summary>
        /// 维护结案时,将未积分商品保存到SchemeUnDepositItem
        /// </summary>
        /// <param name="SchemeId">方案ID</param>
        /// <param name="BranchId">机构ID</param>
        /// <param name="VipId">会员ID</param>
        /// <returns>保存结果</returns>
        public static bool ValidateUnDepositItem(string SchemeId, string BranchId, string VipId)
        {

            // Names go without '@', and Result is declared as an integer output parameter before
            // the procedure runs.
            CityDb("").AddStrP("SchemeId", SchemeId);
            CityDb("").AddStrP("BranchId", BranchId);
            CityDb("").AddStrP("VipId", VipId);
            CityDb("").AddIntPOut("Result");

            // The returned DataSet is discarded; the outcome comes only through the Result output
            // parameter read next.
            CityDb("").GetDateSetBySql("Vip_Pr_ValidateUnDepositItem");
            // The output value is read after the run and converted with BaseUtil.VarToInt.
            int result = BaseUtil.VarToInt(CityDb("").GetOutPValue("Result"));

            // True only when the procedure sets Result to 1; 0 or any other value gives false.
            return result == 1 ? true : false;
        }
              
        /// <summary>
        /// 查询会员已消费商品
        /// </summary>
        /// <param name="VipId">会员ID</param>     
        /// <returns></returns>
        public static DataTable GetVipConsumeItem(string VipId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Joins consumption items to Item for their names and keeps rows with a remaining
                // count above zero or with no TotalCounter; a null RemainCounter counts as 0, so
                // TotalCounter 10 with RemainCounter null is dropped. A null endDate counts as
                // today, and comparing with today's date as style-23 text keeps an item ending
                // today. EndDate is returned as yyyy-mm-dd text.
                string sql = @"
                      select a.FlowId,a.VipId,a.ItemId,b.name as ItemName,a.TotalCounter,a.UsedCounter,a.RemainCounter,a.BeginDate,CONVERT(varchar(100), a.EndDate, 23) as EndDate,ActualPrice from VipConsumeItem a,Item b 
                        where  a.ItemId=b.Id 
                            and (isnull(a.RemainCounter,0)>0 or a.TotalCounter is null)
                            and isnull(endDate,getdate())>=convert(varchar(10),getdate(),23)
                            and VipId=" + SqlUtil.GetSQLValue(VipId);
                // Any failure in the query is rethrown; on success the returned table replaces the
                // empty one created above.
                dt = CityDb("").GetTable(sql);        
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Checks that a recharge scheme's amount equals the sum of its entry amounts: RechargeAmt
        /// 100 with SubAmt 60 and 40 sums to 100 and returns true, while 60 and 30 sum to 90 and
        /// return false.
        /// </summary>
        public static bool ValidateRechargeScheme(string RechargeSchemeId) 
        {
            try
            {
                // Two SELECTs in one batch give two tables, the first holding the scheme row and
                // the second the sum of SubAmt for the same id.
                string sql = string.Format(@"select RechargeAmt,VipClsCardFlag from RechargeScheme where ID={0};
                             select sum(SubAmt) from RechargeSchemeEntry where Id={0}", SqlUtil.GetSQLValue(RechargeSchemeId));
                DataSet dt = BaseServ.CityDb("").GetDateSetByText(sql);

                // Compares the first cell of each table as floating values with ==, so the amounts
                // must be equal after conversion.
                if (BaseUtil.VarToFloat(dt.Tables[0].Rows[0][0]) == BaseUtil.VarToFloat(dt.Tables[1].Rows[0][0]))
                {
                    return true;
                }

                return false;
            }
            catch
            {
                // Any failure, such as an unknown scheme id whose first table has no row, yields
                // false instead of an exception.
                return false;
            }
        }

        /// <summary>
        /// 修改会员金额
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="Balance"></param>
        /// <param name="Ebalance"></param>
        public static void UpdateVipBalanceByIC(string vipId, double Balance, string Ebalance)
        {
            string spsql = " select PresentBalance from Vip where Id=" + SqlUtil.GetSQLValue(vipId);
            // Runs the select twice, once for the null test and once for the value; a null cell
            // counts as 0.
            double PresentBalance = BaseServ.CityDb("").GetRow(spsql)[0] == null ? 0 : BaseUtil.VarToFloat(BaseServ.CityDb("").GetRow(spsql)[0]);
            // Caps the present balance to the new total: Balance 50 with PresentBalance 80 gives
            // 50, while Balance 120 keeps 80; equal values take this branch with no change.
            if (Balance <= PresentBalance)
            {
                PresentBalance = Balance;
            }

            // Writes all three columns in one update; EncryptBalance is stored as the caller's
            // string, and nothing here derives it from Balance.
            string sql = "update vip set Balance='" + SqlUtil.GetSQLValue(Balance) + "',EncryptBalance=" + SqlUtil.GetSQLValue(Ebalance) + ",PresentBalance='" + SqlUtil.GetSQLValue(PresentBalance) + "' where Id=" + SqlUtil.GetSQLValue(vipId);
            BaseServ.CityDb("").Exec(sql);
        }

        /// <summary>
        /// 现金统计
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static DataTable GetCashStatistics(String OperId, string BeginDate, string EndDate, string BranchId)
        {
            DataSet dt = new DataSet();
            DataTable dt1 = new DataTable();
            Hashtable htparam = new Hashtable();
            htparam["OperId"] = OperId;
            // The grant flag and cashier id are sent as empty strings, so only operator, date
            // range and branch vary per call.
            htparam["Oper_Super_Grant_Flag"] = "";
            htparam["CashierId"] = "";

            htparam["BeginDate"] = BeginDate;
            htparam["EndDate"] = EndDate;
            htparam["BranchId"] = BranchId;

            // Page 0 with page size 1000.
            htparam["Current_Page"] = 0;
            htparam["Page_Size"] = 1000;

            dt = CityDb("").GetDataSet(htparam, "Rpt_Pr_POSQuery_Cash");
            // A null result returns the empty table created above.
            if (dt != null && dt.Tables != null)
            {
                // Takes the second table of the result, so the procedure must return at least two;
                // the first table is not used.
                dt1 = dt.Tables[1];
            }
            return dt1;
        }

        /// <summary>
        /// 销售统计
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCashierDaysum(String OperId, string BeginDate, string EndDate, string BranchId)
        {
            // Deletes the stored setup rows for this report and then runs Sys_Pr_Report_Init for
            // the same report id, so the setup is rebuilt on every call before the report query.
            string sql = @" delete SysReportSetup where SysReportId='Rm_Query_CashierDaysum' ";
            CityDb("").Exec(sql);
            Hashtable htReportInit = new Hashtable();
            htReportInit["ReportId"] = "Rm_Query_CashierDaysum";
            htReportInit["OperId"] = "";
            htReportInit["BeginDate"] = "";
            htReportInit["EndDate"] = "";
            CityDb("").GetDataSet(htReportInit, "Sys_Pr_Report_Init");



            DataSet dt = new DataSet();
            DataTable dt1 = new DataTable();
            Hashtable htparam = new Hashtable();
            htparam["RptId"] = "Rm_Query_CashierDaysum";
            htparam["OperId"] = OperId;
            htparam["CashierId"] = "";
            htparam["BeginDate"] = BeginDate;
            htparam["EndDate"] = EndDate;
            htparam["BranchId"] = BranchId;
            htparam["OperBranchId"] = BranchId;
            // The grant flag and ItemId are "1" on every call, and BranchId fills both the branch
            // filter and the operator branch.
            htparam["OperSuperGrantFlag"] =  "1" ;
            htparam["ServesItemFlag"] = "";
            htparam["SheetId"] = "";
            htparam["BranchRegionId"] = "";
            htparam["BranchClsId"] = "";
            htparam["ItemClsId"] = "";
            htparam["ItemBrandId"] = "";
            htparam["ItemId"] = "1";
            htparam["ItemBarcode"] = "";
            htparam["ItemName"] = "";
            htparam["AssistantId"] = "";
            htparam["CardId"] = "";
            htparam["VoucherId"] = "";
            htparam["PickUpState"] = "";
            htparam["PayFlag"] = "";
            htparam["SellWay"] = "";
            htparam["VipId"] = "";
            htparam["SupplierId"] = "";
            htparam["Memo"] = "";
            htparam["RetailSalesDeductionFlag"] = 0;
            htparam["LogInfo"] = "";
            // First page of 100 rows.
            htparam["CurrentPage"] = 1;
            htparam["PageSize"] = 100;
            htparam["TotalSize"] = 10000;

            dt = CityDb("").GetDataSet(htparam, "Rpt_Pr_Query_Retail");

            DataTable wmPayDT = new DataTable();
            // Sums shopReceiptAmount into four columns by groups of wmCode values, over
            // EvtatixRetail rows with payType 2 joined to Retail through UniquenessStr, leaving
            // out a retail row when another Retail row with SellWay 'F' names it in VoucherId.
            // Only BeginDate is used, as DutyTime, so the sums cover that one duty day for the
            // branch.
            string wmPaySql = @"
                    select SUM(Case when wmCode ='MEITUAN_PAY' or wmCode ='MEITUAN_ERP' then shopReceiptAmount else 0 end) RetailMEITUAN_PAY,
                           SUM(Case when wmCode ='E_PAY' or wmCode ='E_AUTH_PAY'  then shopReceiptAmount else 0 end) RetailE_PAY,
                           SUM(Case when wmCode ='BAIDU_PAY' or wmCode ='BAIDU_AUTH' or wmCode ='BAIDU_ERP'  then shopReceiptAmount else 0 end) RetailBAIDU_PAY,
                           SUM(Case when wmCode ='JDDJ_AUTH' then shopReceiptAmount else 0 end) RetailJDDJ_AUTH
                    FROM EvtatixRetail
                    left join Retail R1 on EvtatixRetail.id=R1.UniquenessStr
                    WHERE 1=1 and not exists(select 1 from Retail R2 where R2.VoucherId=R1.Id and R2.SellWay='F' ) and EvtatixRetail.payType = 2
                          and R1.DutyTime =" + SqlUtil.GetSQLValue(BeginDate) + " and R1.BranchId =" + SqlUtil.GetSQLValue(BranchId);
            wmPayDT = CityDb("").GetTable(wmPaySql);

            if (dt != null && dt.Tables != null)
            {
                dt1 = dt.Tables[0];
                // An aggregate without GROUP BY returns one row even when nothing matches, with
                // null sums; ToString turns those into empty strings.
                if (wmPayDT != null && wmPayDT.Rows.Count > 0)
                {
                    // Adds a blank row when the report came back empty, so the appended columns
                    // have a row to hold their values.
                    if (dt1.Rows.Count == 0) dt1.Rows.Add(dt1.NewRow());

                    // The four columns are added by name only, so they are string columns,
                    // matching the ToString values written below.
                    dt1.Columns.Add(wmPayDT.Columns[0].ColumnName);
                    dt1.Columns.Add(wmPayDT.Columns[1].ColumnName);
                    dt1.Columns.Add(wmPayDT.Columns[2].ColumnName);
                    dt1.Columns.Add(wmPayDT.Columns[3].ColumnName);

                    // Values are written into the first report row only.
                    dt1.Rows[0][wmPayDT.Columns[0].ColumnName] = wmPayDT.Rows[0][0].ToString();
                    dt1.Rows[0][wmPayDT.Columns[1].ColumnName] = wmPayDT.Rows[0][1].ToString();
                    dt1.Rows[0][wmPayDT.Columns[2].ColumnName] = wmPayDT.Rows[0][2].ToString();
                    dt1.Rows[0][wmPayDT.Columns[3].ColumnName] = wmPayDT.Rows[0][3].ToString();

                }
            }

            DataTable retailCountDT = new DataTable();
            // Counts all retail sheets and those with SellWay 'B' for the same single duty day and
            // branch.
            string retailCountSql = @"
                      select count(Id) as RetailRetailCount,SUM(case when SellWay ='B' then 1 else 0 end) as RetailReturnCount
                        from Retail where DutyTime =" + SqlUtil.GetSQLValue(BeginDate) + " and Retail.BranchId =" + SqlUtil.GetSQLValue(BranchId);
            retailCountDT = CityDb("").GetTable(retailCountSql);

            if (dt != null && dt.Tables != null)
            {
                // Same table object as above, so the payment columns already appended stay on it.
                dt1 = dt.Tables[0];
                if (retailCountDT != null && retailCountDT.Rows.Count > 0)
                {
                    // The two count columns are appended only when at least one retail sheet
                    // exists; otherwise the returned table has no count columns.
                    if (int.Parse(retailCountDT.Rows[0]["RetailRetailCount"].ToString()) > 0)
                    {
                        dt1.Columns.Add(retailCountDT.Columns[0].ColumnName);
                        dt1.Columns.Add(retailCountDT.Columns[1].ColumnName);
                        // Written to the first row, which exists here whenever the payment step
                        // either found report rows or added a blank one.
                        dt1.Rows[0][retailCountDT.Columns[0].ColumnName] = retailCountDT.Rows[0][0].ToString();
                        dt1.Rows[0][retailCountDT.Columns[1].ColumnName] = retailCountDT.Rows[0][1].ToString();
                    }
                }
            }
            return dt1;
        }

        /// <summary>
        /// 会员流水报表
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public static DataTable GetVipChangeFlow(string VipId, string BeginDate, string EndDate, string BranchId, string OperId)
        {
            DataSet dt = new DataSet();
            DataTable dt1 = new DataTable();
            Hashtable htparam = new Hashtable();
            // The report id picks the change-flow variant of Rpt_Pr_Query_Vip; every filter other
            // than member, operator, dates and branch is sent empty.
            htparam["RptId"] = "Vip_Query_ChangeFlow";
            htparam["TempTable"] = "";
            htparam["OperId"] = OperId;
            htparam["CashierId"] = "";
            htparam["SalesMan"] = "";
            htparam["BeginDate"] = BeginDate;
            htparam["EndDate"] = EndDate;
            // The BranchId argument goes to OperBranchId, while the BranchId filter itself is sent
            // empty.
            htparam["BranchId"] = "";
            htparam["InitialBranchId"] = "";
            htparam["OperBranchId"] = BranchId;
            htparam["OperSuperGrantFlag"] = "";
            htparam["SheetId"] = "";
            htparam["BranchRegionId"] = "";
            htparam["BranchClsId"] = "";
            htparam["VipId"] = VipId;
            htparam["OldVipClsId"] = "";
            htparam["VipClsId"] = "";
            htparam["CardType"] = "";
            htparam["GiftId"] = "";
            htparam["GiftName"] = "";
            htparam["Days"] = 0;
            htparam["ItemBrandId"] = "";
            htparam["Birthday"] = "";
            htparam["endBirthday"] = "";
            htparam["SchemeId"] = "";
            htparam["EffectFlag"] = "";
            htparam["PresentTypeFlag"] = "";
            htparam["DepositTypeFlag"] = "";
            htparam["CashFlag"] = "";
            htparam["OperType"] = "";
            htparam["ItemId"] = "";
            htparam["ItemBarcode"] = "";
            htparam["ItemName"] = "";
            htparam["VipClsCardFlag"] = "";
            htparam["VipStatic"] = "";
            htparam["VipChangeFlowType"] = "";
            htparam["Memo"] = "";
            htparam["PayFlag"] = "";
            htparam["GTIntegral"] = "";
            htparam["LTIntegral"] = "";
            htparam["Conditions"] = "";
            htparam["Integral"] = "";
            htparam["VisitThemeId"] = "";
            htparam["VisitType"] = "";
            htparam["VisitStatus"] = "";
            htparam["VipRegionId"] = "";
            htparam["SQL"] = "";
            htparam["BirthdayType"] = "";
            htparam["FieldFilters"] = "";


            // Page 1 with 100 rows, so only the first 100 flow rows come back.
            htparam["CurrentPage"] = 1;
            htparam["PageSize"] = 100;
            htparam["TotalSize"] = 10000;

            dt = CityDb("").GetDataSet(htparam, "Rpt_Pr_Query_Vip");
            if (dt != null && dt.Tables != null)
            {
                // The first table is returned; a null result gives the empty table created above.
                dt1 = dt.Tables[0];
            }
            return dt1;
        }


        /// <summary>
        /// 销售统计明细表
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="CashierId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <param name="ItemId"></param>
        /// <param name="AssistantId"></param>
        /// <param name="ItemClsId"></param>
        /// <returns></returns>
        public static DataTable GetSaleDetail(String OperId, string CashierId, string BeginDate, string EndDate, string BranchId, string ItemId, string AssistantId, string ItemClsId)
        {
            DataSet dt = new DataSet();
            DataTable dt1 = new DataTable();
            Hashtable htparam = new Hashtable();
            // Runs the same retail procedure as GetCashierDaysum and GetSaleSum, with this report
            // id choosing the sale-flow layout.
            htparam["RptId"] = "Rm_Query_SaleFlow";
            htparam["OperId"] = OperId;
            htparam["CashierId"] = CashierId;
            htparam["BeginDate"] = BeginDate;
            htparam["EndDate"] = EndDate;
            htparam["BranchId"] = BranchId;
            htparam["OperBranchId"] = "";
            htparam["OperSuperGrantFlag"] = "";
            htparam["SheetId"] = "";
            htparam["BranchRegionId"] = "";
            htparam["ServesItemFlag"] = "";
            htparam["BranchClsId"] = "";
            htparam["ItemClsId"] = ItemClsId;
            htparam["ItemBrandId"] = "";
            htparam["ItemId"] = ItemId;
            htparam["ItemBarcode"] = "";
            htparam["ItemName"] = "";
            htparam["AssistantId"] = AssistantId;
            htparam["CardId"] = "";
            htparam["VoucherId"] = "";
            htparam["PickUpState"] = "";
            htparam["PayFlag"] = "";
            htparam["SellWay"] = "";
            htparam["VipId"] = "";
            htparam["SupplierId"] = "";
            htparam["Memo"] = "";
            htparam["RetailSalesDeductionFlag"] = 0;
            htparam["LogInfo"] = "";

            htparam["CurrentPage"] = 1;
            // A page size and total of 100000 let a whole date range come back as a single page.
            htparam["PageSize"] = 100000;
            htparam["TotalSize"] = 100000;

            dt = CityDb("").GetDataSet(htparam, "Rpt_Pr_Query_Retail");
            if (dt != null && dt.Tables != null)
            {
                // Only the first table is returned; a null result gives the empty table.
                dt1 = dt.Tables[0];
            }
            return dt1;
        }

        /// <summary>
        /// 销售统计汇总表
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="CashierId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static DataTable GetSaleSum(String OperId, string CashierId, string BeginDate, string EndDate, string BranchId)
        {
            DataSet dt = new DataSet();
            DataTable dt1 = new DataTable();
            Hashtable htparam = new Hashtable();
            // The cashier-summary report id; only operator, cashier, date range and branch are
            // filled, and every other filter is empty.
            htparam["RptId"] = "Rm_Query_CashierSummary";
            htparam["OperId"] = OperId;
            htparam["CashierId"] = CashierId;
            htparam["BeginDate"] = BeginDate;
            htparam["EndDate"] = EndDate;
            htparam["BranchId"] = BranchId;
            htparam["OperBranchId"] = "";
            htparam["OperSuperGrantFlag"] = "";
            htparam["SheetId"] = "";
            htparam["ServesItemFlag"] = "";
            htparam["BranchRegionId"] = "";
            htparam["BranchClsId"] = "";
            htparam["ItemClsId"] = "";
            htparam["ItemBrandId"] = "";
            htparam["ItemId"] = "";
            htparam["ItemBarcode"] = "";
            htparam["ItemName"] = "";
            htparam["AssistantId"] = "";
            htparam["CardId"] = "";
            htparam["VoucherId"] = "";
            htparam["PickUpState"] = "";
            htparam["PayFlag"] = "";
            htparam["SellWay"] = "";
            htparam["VipId"] = "";
            htparam["SupplierId"] = "";
            htparam["Memo"] = "";
            htparam["RetailSalesDeductionFlag"] = 0;
            htparam["LogInfo"] = "";

            htparam["CurrentPage"] = 1;
            // Same single large page as GetSaleDetail.
            htparam["PageSize"] = 100000;
            htparam["TotalSize"] = 100000;

            dt = CityDb("").GetDataSet(htparam, "Rpt_Pr_Query_Retail");
            if (dt != null && dt.Tables != null)
            {
                dt1 = dt.Tables[0];
            }
            return dt1;
        }


        /// <summary>
        /// 会员营销-验证会员消费商品是否配置了:会员只能消费指定商品
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public static int ValidateVipRetailByItem(string VipId, string ItemId)
        {
            try
            {
                // Reads a comma-separated item list from SysSetting.
                string strsql = " select Value from SysSetting where Id='System_Retail_VipControlItem'";
                // Takes the first cell of the setting row as text with BaseUtil.VarToStr.
                string str = BaseUtil.VarToStr(BaseServ.CityDb("").GetRow(strsql)[0]);
                // Counts today's sale lines for this member and item, but only when the item id
                // wrapped in commas appears in the setting: with setting ",A01,B02," item A01
                // matches ",A01,", while with "A01,B02" nothing precedes A01 and the count is 0.
                // BusinessDate is compared with today's date as yyyy-mm-dd, style 120.
                string sql = "select COUNT(1) from Retail,RetailEntry where Retail.Id=RetailEntry.SheetId and Retail.VipId=" + SqlUtil.GetSQLValue(VipId) + " and RetailEntry.ItemId=" + SqlUtil.GetSQLValue(ItemId) + " and BusinessDate= convert(char(10), getdate(), 120) and charindex(','+rtrim(ltrim(" + SqlUtil.GetSQLValue(ItemId) + "))+','," + SqlUtil.GetSQLValue(str) + ") > 0 ";
                // Returns the count as an int; it is 0 whenever the item is not in the setting
                // list or has no sale today.
                return BaseUtil.VarToInt(BaseServ.CityDb("").GetScalar(sql));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

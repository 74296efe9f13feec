/*
 * Reads and writes member card records in SQLite through the query, non-query and transaction
 * helpers inherited from SQLiteHelper. Lookups build Vip objects column by column and decrypt the
 * stored password and encrypted balance with StreamUtil. Recharge, class-change and card-return
 * writes open a transaction from the helper and commit it only after their statements have run, so
 * those multi-table changes land together. GetVipByIdOrMobile sends long input to a serial-number
 * lookup and otherwise matches id, mobile or name among members whose Status is '2'.
 * GetAllIntroducers follows the IntroduceCard chain by joining Vip to itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using JalnoVo;
using VelleVel.Vip;
using Quanerel.Core;

namespace MiraRen
{
    /// <summary>
    /// Data access for the Vip table. Every value reaches SQL as a SQLiteParameter. The only text
    /// spliced into SQL is the alias text that GetAllIntroducers builds from a loop counter.
    /// </summary>
    public class VipDao : SQLiteHelper
    {
        public VipDao()
        {
            // Sets up the base helper's connection string once per instance, before any method
            // below issues a query.
            CreateConnectionString_Base();
        }

        /// <summary>
        /// Joins Vip to VipCls on the class id, so VipClsCardFlag arrives with the member row. If
        /// no row matches, the method returns an empty Vip with default fields, not null. If
        /// several rows matched, each pass overwrites the same object, so the last row's values
        /// would win.
        /// </summary>
        public Vip Load(string VipId)
        {
            var vip = new Vip();
            string commodityId;
            using (IDataReader reader = ExecuteReader_Base("select Vip.*,VipCls.VipClsCardFlag from Vip,VipCls where Vip.VipClsId = VipCls.Id and Vip.Id=@VipId", new SQLiteParameter[] { new SQLiteParameter("@VipId", VipId) }))
            {
                while (reader.Read())
                {
                    vip.Id = GetString(reader["Id"]);
                    vip.VipName = GetString(reader["Name"]);
                    vip.BeginDate = reader["BeginDate"].ToString();
                    vip.BranchId = GetString(reader["BranchId"]);
                    vip.CardFlag = GetString(reader["CardFlag"]);
                    vip.Sex = GetString(reader["Sex"]);
                    vip.EndDate = reader["EndDate"].ToString();
                    vip.Integral =  BaseUtil.VarToFloat(reader["Integral"].ToString());
                    vip.Mobile = GetString(reader["Mobile"]);
                    vip.Status = GetString(reader["Status"]);
                    // Enum.Parse accepts either a member name or numeric text, so "2" maps to the
                    // member whose value is 2. Empty text, or text that is neither a name nor a
                    // number, throws.
                    vip.VipCardStatus = (VipCardStatus)Enum.Parse(typeof(VipCardStatus), vip.Status);
                    vip.TotalConsAmt =  BaseUtil.VarToFloat(reader["TotalConsAmt"].ToString());
                    vip.TotalIntegral =  BaseUtil.VarToFloat(reader["TotalIntegral"].ToString());
                    commodityId = GetString(reader["VipClsId"]);
                    vip.VipClsId = commodityId;
                    // The class name comes from a second query through a new VipClsDao, keyed by
                    // the same VipClsId, rather than from the join already made above.
                    vip.VipClsName = new VipClsDao().Load(commodityId).Name;
                    vip.Sn = GetString(reader["Sn"]);
                    vip.Deposit = GetString(reader["Deposit"].ToString());
                   
                    vip.IntroduceCard = reader["IntroduceCard"].ToString();
                    vip.Birthday = reader["Birthday"].ToString();
                    vip.TradeId = reader["TradeId"].ToString();
                    vip.TradeId2 = reader["TradeId2"].ToString();
                    vip.TradeId3 = reader["TradeId3"].ToString();
                    vip.VipClsCardFlag = reader["VipClsCardFlag"].ToString();
                    // The Password column holds encrypted text, and the object receives the
                    // decrypted form.
                    vip.Password = StreamUtil.Decrypt(reader["Password"].ToString(), "CHANGEME");
                    vip.CashPledge = GetString(reader["CashPledge"].ToString());
                    // Decrypts the stored balance text before it is parsed.
                    string s = StreamUtil.Decrypt(GetString(reader["EncryptBalance"]), "CHANGEME");
                    // Blank decrypted text gives 0. Otherwise the text is parsed, formatted to two
                    // decimals and parsed again, which rounds to cents: "12.3456" becomes "12.35"
                    // and then 12.35.
                    vip.EncryptBalance = s.Trim() == "" ? 0 : BaseUtil.VarToFloat(BaseUtil.VarToFloat(s).ToString("f2"));
                    // Balance is copied from the decrypted value, so the plain Balance column is
                    // never read by this method.
                    vip.Balance = vip.EncryptBalance; 
                }
            }
            return vip;
        }

        /// <summary>
        /// Looks up a member by Sn without the VipCls join. VipClsName, VipClsCardFlag, the
        /// balances and VipCardStatus therefore keep their defaults. An unmatched Sn returns an
        /// empty Vip.
        /// </summary>
        public Vip LoadBySn(string sn)
        {
            var vip = new Vip();
            using (IDataReader reader = ExecuteReader_Base("select * from Vip where Sn=@Sn", new SQLiteParameter[] { new SQLiteParameter("@Sn", sn) }))
            {
                while (reader.Read())
                {
                    vip.Id = GetString(reader["Id"]);
                    vip.VipName = GetString(reader["Name"]);
                    vip.BeginDate = reader["BeginDate"].ToString();
                    vip.BranchId = GetString(reader["BranchId"]);
                    vip.CardFlag = GetString(reader["CardFlag"]);
                    vip.Sex = GetString(reader["Sex"]);
                    vip.EndDate = reader["EndDate"].ToString();
                    vip.Integral =  BaseUtil.VarToFloat(reader["Integral"].ToString());
                    vip.Mobile = GetString(reader["Mobile"]);
                    vip.Status = GetString(reader["Status"]);
                    vip.TotalConsAmt =  BaseUtil.VarToFloat(reader["TotalConsAmt"].ToString());
                    vip.TotalIntegral =  BaseUtil.VarToFloat(reader["TotalIntegral"].ToString());
                    vip.VipClsId = GetString(reader["VipClsId"]);
                    vip.Password = StreamUtil.Decrypt(reader["Password"].ToString(), "CHANGEME");
                    vip.Sn = GetString(reader["Sn"]);
                }
            }
            return vip;
        }

        /// <summary>
        /// A null strWhere throws at the Length check. Input of 28 characters or more is treated as
        /// a card serial number. For example, an 11-digit mobile number goes to the search below,
        /// while a 28-character string goes to LoadBySn.
        /// </summary>
        public List<Vip> GetVipByIdOrMobile(string strWhere)
        {
            var vips = new List<Vip>();
            if (strWhere.Length >= 28)
            {
                // Always returns a one-element list, even when no row matched: that element is
                // then the blank Vip from LoadBySn.
                vips.Add(LoadBySn(strWhere));
                return vips;
            }
            // Inner joins to VipCls and to the CardFlag entries of DictTable drop any member whose
            // class or card flag has no matching row. Only Status '2' rows pass. The CASE
            // expression turns status codes '0' to '5' into display names.
            string sqlStr = @"Select Vip.id as Id,
                                                Vip.name as VipName,
                                                Vip.VipClsId as VipClsId,
                                                vip.BranchId as BranchId,
                                                VipCls.Name as VipClsName,
                                                Vip.CardFlag as CardFlag, 
                                                CardTable.OptionName as CardFlagName,
                                                Vip.Status as Status,
                                                case  Vip.Status when '0' then '未制卡' 
                                                when '1' then '未发卡'                                                   
                                                when '2' then '正常'                                                    
                                                when '3' then '无效'                                                     
                                                when '4' then '挂失'                                                      
                                                when '5' then '回收' 
                                                 end  as StatusName,  
                                                Vip.Mobile as Mobile, 
                                                Vip.Addr as Addr, 
                                                Vip.Balance as Balance, 
                                                Vip.EncryptBalance as EncryptBalance,  
                                                Vip.BeginDate as BeginDate, 
                                                Vip.EndDate as EndDate, 
                                                Vip.Sex as Sex, 
                                                Vip.Integral as Integral, 
                                                Vip.TotalConsAmt as TotalConsAmt, 
                                                Vip.TotalIntegral as TotalIntegral, 
                                                Vip.Sn as Sn, 
                                                Vip.Deposit as Deposit, 
                                                Vip.IntroduceCard as IntroduceCard, 
                                                Vip.Birthday as Birthday,
                                                Vip.Password as Password,
                                                Vip.TradeId as TradeId,
                                                Vip.TradeId2 as TradeId2,
                                                Vip.TradeId3 as TradeId3,
                                                VipCls.VipClsCardFlag as VipClsCardFlag,
                                                Vip.Memo as Memo,
                                                Vip.PresentBalance as PresentBalance,
                                                Vip.CashPledge as CashPledge,
                                                Vip.CreditAmt as CreditAmt,
                                                Vip.ValidCreditAmt as ValidCreditAmt
                                          From Vip,
                                               VipCls,
                                               (select * from DictTable where DictType='CardFlag') as CardTable
                                         where Vip.VipClsId = VipCls.Id  
                                           and Vip.CardFlag =CardTable.OptionId  and Vip.Status='2'";
            var whereParam = new List<SQLiteParameter>();
            // Blank or whitespace-only input adds no filter, so every status '2' member is
            // returned.
            if (!string.IsNullOrEmpty(strWhere.Trim()))
            {
                // One trimmed parameter is compared for exact equality with Id, Mobile and Name,
                // so a row matching any one of the three is returned.
                sqlStr += " and ( Vip.Id = @Where  or Vip.Mobile = @Where or Vip.Name = @Where ) ";
                whereParam.Add(new SQLiteParameter("@Where", strWhere.Trim()));
            }
            using (IDataReader reader = ExecuteReader_Base(sqlStr, whereParam.ToArray()))
            {
                while (reader.Read())
                {
                    var vip = new Vip();
                    // Id, name, class id and class name are trimmed, so padded values in the table
                    // come back without spaces.
                    vip.Id = GetString(reader["Id"]).Trim();
                    vip.VipName = GetString(reader["VipName"]).Trim();
                    vip.VipClsId = GetString(reader["VipClsId"]).Trim();
                    vip.VipClsName = GetString(reader["VipClsName"]).Trim();
                    vip.BranchId = GetString(reader["BranchId"]);
                    vip.Status = GetString(reader["Status"]);
                    vip.StatusName = GetString(reader["StatusName"]);
                    vip.CardFlag = GetString(reader["CardFlag"]);
                    vip.CardFlagName = GetString(reader["CardFlagName"]);
                    vip.Mobile = GetString(reader["Mobile"]);
                    vip.Addr = GetString(reader["Addr"]);
                    vip.BeginDate = reader["BeginDate"].ToString();
                    vip.EndDate = reader["EndDate"].ToString();
                    vip.Sex = GetString(reader["Sex"]);
                    vip.Integral =  BaseUtil.VarToFloat(reader["Integral"].ToString());
                    vip.TotalConsAmt = BaseUtil.VarToFloat(reader["TotalConsAmt"].ToString());
                    vip.TotalIntegral = BaseUtil.VarToFloat(reader["TotalIntegral"].ToString());
                    // Unlike Load, Balance here comes from the plain Balance column.
                    // EncryptBalance is decrypted separately, so the two fields can hold different
                    // figures.
                    vip.Balance =GetDouble(reader["Balance"].ToString()); 
                    string s = StreamUtil.Decrypt(GetString(reader["EncryptBalance"]), "CHANGEME");
                    // Same blank-to-zero and two-decimal rounding as in Load.
                    vip.EncryptBalance = s.Trim() == "" ? 0 : BaseUtil.VarToFloat(BaseUtil.VarToFloat(s).ToString("f2"));
                    vip.Sn = GetString(reader["Sn"]);
                    vip.Deposit = GetString(reader["Deposit"].ToString());
                    vip.IntroduceCard = reader["IntroduceCard"].ToString();
                    vip.Birthday = reader["Birthday"].ToString();
                    vip.TradeId = reader["TradeId"].ToString();
                    vip.TradeId2 = reader["TradeId2"].ToString();
                    vip.TradeId3 = reader["TradeId3"].ToString();
                    vip.VipClsCardFlag =reader["VipClsCardFlag"].ToString();
                    vip.Password = StreamUtil.Decrypt(reader["Password"].ToString(), "CHANGEME");
                    // These three amounts are read straight from the raw column objects, not from
                    // their ToString text.
                    vip.PresentBalance = BaseUtil.VarToFloat(reader["PresentBalance"]);
                    vip.CashPledge = reader["CashPledge"].ToString();
                    vip.CreditAmt = BaseUtil.VarToFloat(reader["CreditAmt"]);
                    vip.ValidCreditAmt = BaseUtil.VarToFloat(reader["ValidCreditAmt"]);
                    vips.Add(vip);
                }
            }
            return vips;
        }

        /// <summary>
        /// Changes a member's class inside a transaction. Any failure rolls back and rethrows to
        /// the caller.
        /// </summary>
        public void UpdateVipCls(string VipId, string VipClsId)
        {
            SQLiteTransaction trans = GetTransaction_Base();
            try
            {
                string strSql = "update Vip set VipClsId=@VipClsId where Id=@Id";
                var param = new List<SQLiteParameter>();
                param.Add(new SQLiteParameter("@Id", VipId));
                param.Add(new SQLiteParameter("@VipClsId", VipClsId));
                ExecuteNonQuery_Base(strSql, trans, param.ToArray());
                // The commit and rollback calls take no transaction argument. They pair with the
                // GetTransaction_Base call that opened this transaction.
                CommitTransaction_Base();
            }
            catch (Exception ex)
            {            
                RollbackTransaction_Base();
                throw ex;
            }
        }

        /// <summary>
        /// 会员卡充值
        /// </summary>
        /// <param name="vipRecharge">充值单</param>
        /// <param name="vipDeposit">会员充值信息对象</param>
        /// <param name="rechargeSchemeList">充值方案</param>
        public bool VipCardDepositAndCreateData(VipRecharge vipRecharge, VipDepositInfo vipDeposit, List<RechargeSchemeManage> rechargeSchemeList)
        {
            // Writes one recharge as a single transaction: Vip balances and class, the SysSetting
            // sheet counter, a VipCashFlow row, the VipRecharge header, and one VipRechargeEntry
            // row per entry. The method returns true after the commit.
            string Vipupdatesql = @"update Vip set Balance=@Balance,EncryptBalance=@EncryptBalance,PresentBalance=@PresentBalance,VipClsId=@VipClsId where Id=@Id";
            SQLiteTransaction trans = GetTransaction_Base();
            if (rechargeSchemeList != null && rechargeSchemeList.Count > 0)
            {
                // When schemes are supplied, the first scheme's VipClsId replaces the deposit's
                // class, so the recharge also moves the member to that class. With a null or empty
                // list, the caller's class stays.
                vipDeposit.VipClsId = rechargeSchemeList[0].VipClsId;
            }

            List<SQLiteParameter> sqlParam = new List<SQLiteParameter>();
            sqlParam.Add(new SQLiteParameter("@Id", vipDeposit.VipId));
            // Balance gets SubAmt alone, while EncryptBalance gets SubAmt plus PresentAmt. For
            // SubAmt 100 and PresentAmt 20, Balance is 100, PresentBalance is 20, and
            // EncryptBalance is the encrypted "120.00", which Load later reads back as the balance
            // 120.00.
            sqlParam.Add(new SQLiteParameter("@Balance", vipDeposit.SubAmt));
            sqlParam.Add(new SQLiteParameter("@EncryptBalance", StreamUtil.Encrypt((vipDeposit.SubAmt + vipDeposit.PresentAmt).ToString("f2"),"CHANGEME")));
            sqlParam.Add(new SQLiteParameter("@PresentBalance", vipDeposit.PresentAmt));
            sqlParam.Add(new SQLiteParameter("@VipClsId", vipDeposit.VipClsId));
            ExecuteNonQuery_Base(Vipupdatesql, trans, sqlParam.ToArray());
            // The SysSetting row with this id takes the caller's Sysstr as its Value. Because the
            // update runs in the same transaction, the counter advances only together with the
            // recharge rows.
            string updatesql = @"update SysSetting 
                                                                set Value=@Value,ModifiableFlag=@ModifiableFlag
                                                                where id='Pos_VipRechargeSheetID_Count'";
            List<SQLiteParameter> parametersupdate = new List<SQLiteParameter>();
            parametersupdate.Add(new SQLiteParameter("@Value", vipDeposit.Sysstr));
            // Today's date is stored as a short date string, whose format follows the current
            // culture.
            parametersupdate.Add(new SQLiteParameter("@ModifiableFlag", DateTime.Now.ToShortDateString()));
            ExecuteNonQuery_Base(updatesql, trans, parametersupdate.ToArray());


            // The cash flow row records Type '0' and TransFlag '1', with OperDate set to now.
            // BalanceAmt is SubAmt. The AcqtualAmt column name is spelled to match the table.
            string cashflowSql = @"insert into VipCashFlow (VipId,AcqtualAmt,PresentAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,RechargeSchemeId,TransFlag,SalesMan,DutyTime) values(@VipId,@AcqtualAmt,@PresentAmt,@PayAmt,@BalanceAmt,@Type,@OperId,@OperDate,@BranchId,@Memo,@RechargeSchemeId,@TransFlag,@SalesMan,@DutyTime)";
            List<SQLiteParameter> parametersIn = new List<SQLiteParameter>();
            parametersIn.Add(new SQLiteParameter("@VipId", vipDeposit.VipId));
            parametersIn.Add(new SQLiteParameter("@AcqtualAmt", vipDeposit.ActualAmt));
            parametersIn.Add(new SQLiteParameter("@PayAmt", vipDeposit.PayAmt));
            parametersIn.Add(new SQLiteParameter("@BalanceAmt", vipDeposit.SubAmt));
            parametersIn.Add(new SQLiteParameter("@PresentAmt", vipDeposit.PresentAmt));
            parametersIn.Add(new SQLiteParameter("@Type", "0"));
            parametersIn.Add(new SQLiteParameter("@OperId", vipDeposit.OperId));
            parametersIn.Add(new SQLiteParameter("@OperDate", DateTime.Now));
            parametersIn.Add(new SQLiteParameter("@BranchId", vipDeposit.PosBranchId));
            parametersIn.Add(new SQLiteParameter("@Memo", "POS系统充值流水"));
            parametersIn.Add(new SQLiteParameter("@RechargeSchemeId", vipDeposit.RechargeSchemeId));
            parametersIn.Add(new SQLiteParameter("@TransFlag", "1")); 
            parametersIn.Add(new SQLiteParameter("@SalesMan", vipDeposit.SalesMan));
            // DutyTime is stored as yyyy-MM-dd text, with no time part.
            parametersIn.Add(new SQLiteParameter("@DutyTime", vipDeposit.DutyTime.ToString("yyyy-MM-dd")));
            ExecuteNonQuery_Base(cashflowSql, trans, parametersIn.ToArray()); 
            
            VipRechargeDAO dao = new VipRechargeDAO();
            //保存VipRecharge充值单
            string VipRechargeSql = @"Insert Into VipRecharge
                           ([Id],[Type],[BranchId],[VipId],[Amount],[BusinessDate],[OperId],[OperDate]
                                ,[OperBranchId],[Memo],[TransFlag],RechargeSchemeId,PayAmt,PresentAmt,ReturnDeposit,SalesMan,DutyTime)
                             values             (@Id,@Type,@BranchId,@VipId,@Amount,@BusinessDate,@OperId,@OperDate,@OperBranchId,@Memo,@TransFlag,@RechargeSchemeId,@PayAmt,@PresentAmt,@ReturnDeposit,@SalesMan,@DutyTime)";

            string vipRechargeEntrySql = @"insert into VipRechargeEntry (SheetId,Sequence,PayWay,CardId,CoinId,ExchangeRate,PayAmt,Memo,SellWay) values(@SheetId,@Sequence,@PayWay,@CardId,@CoinId,@ExchangeRate,@PayAmt,@Memo,@SellWay)";


            // Despite its name, this list carries the VipRecharge header parameters.
            List<SQLiteParameter> vipRechargeEntryParameters = new List<SQLiteParameter>();
            #region vip 插入

            vipRechargeEntryParameters.Add(new SQLiteParameter("@Id", vipRecharge.Id));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@Type", vipRecharge.Type));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@BranchId", vipRecharge.BranchId));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@VipId", vipRecharge.VipId));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@BusinessDate", vipRecharge.BusinessDate));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@Amount", vipRecharge.Amount));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@PresentAmt", vipRecharge.PresentAmt));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@OperId", vipRecharge.OperId));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@OperDate", vipRecharge.OperDate));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@OperBranchId", vipRecharge.OperBranchId));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@Memo", vipRecharge.Memo));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@RechargeSchemeId", vipRecharge.RechargeSchemeId));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@PayAmt", vipRecharge.PayAmt));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@TransFlag", vipRecharge.TransFlag));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@ReturnDeposit", vipRecharge.ReturnDeposit));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@SalesMan", vipRecharge.SalesMan));
            vipRechargeEntryParameters.Add(new SQLiteParameter("@DutyTime", vipRecharge.DutyTime));
           
            ExecuteNonQuery_Base(VipRechargeSql, trans, vipRechargeEntryParameters.ToArray());

            #endregion

            #region vipentry 插入

            List<SQLiteParameter> vipRechargeEntryParameters2 = new List<SQLiteParameter>();

            // Inserts one entry row per payment line, clearing and refilling the same parameter
            // list each time. Each entry's SheetId is taken from the entry itself, not from
            // vipRecharge.Id, so the caller must set it to match the header. A null entry list
            // throws.
            foreach (VipRechargeEntry vipRechargeEntryModel in vipRecharge.VipRechargeEntryList)
            {
                vipRechargeEntryParameters2.Clear();
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@SheetId", vipRechargeEntryModel.SheetId));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@Sequence", vipRechargeEntryModel.Sequence));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@PayWay", vipRechargeEntryModel.PayWay));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@SellWay", vipRechargeEntryModel.SellWay));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@CardId", vipRechargeEntryModel.CardId));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@CoinId", vipRechargeEntryModel.CoinId));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@ExchangeRate", vipRechargeEntryModel.ExchangeRate));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@PayAmt", vipRechargeEntryModel.PayAmt));
                vipRechargeEntryParameters2.Add(new SQLiteParameter("@Memo", vipRechargeEntryModel.Memo));

                ExecuteNonQuery_Base(vipRechargeEntrySql, trans, vipRechargeEntryParameters2.ToArray());

            }

            #endregion

            // The method reaches this commit only if no statement threw. Failures surface as
            // exceptions, never as a false return.
            CommitTransaction_Base();
            return true;
        }
        /// <summary>
        /// 更新会员同步标识
        /// </summary>
        public int UpdateTransFlag(string vipId)
        {
            // Sets TransFlag to '1' on one member and returns the affected row count, which is 0
            // for an unknown id.
            return ExecuteNonQuery_Base(" update Vip set TransFlag='1' where Id=@Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", vipId) });
        }

        public bool MakeLost(string vipId)
        {
            // Status '4' is the lost state in the status-name mapping. The method returns false
            // when no row has this id.
            var rows = ExecuteNonQuery_Base("update Vip set Status='4' where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", vipId) });
            if (rows <= 0)
            {
                return false;
            }
            return true;
        }

        public bool Delost(string vipId)
        {
            // Restores Status '2', the only status GetVipByIdOrMobile searches, so the member
            // becomes findable there again.
            var rows = ExecuteNonQuery_Base("update Vip set Status='2' where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", vipId) });
            if (rows <= 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sets the card to Status '5' and zeroes Balance, then passes the refund figures to
        /// VipCashFlowDao.ReturnCard. Any exception rolls back and returns false instead of
        /// throwing.
        /// </summary>
        public bool ReturnCard(string vipId,double returnPayAmt,double balanceAmt,double deposit,double integral,double totalConsAmt, string operBranchId,
            string operId,string transFlag,string DutyTime,double returnSmallChange)
        {
            bool flag = false;
            SQLiteTransaction tran = GetTransaction_Base();
            try
            {
                ExecuteNonQuery_Base("update Vip set Status='5',Balance=0.00 where Id=@Id", tran, new SQLiteParameter[] { new SQLiteParameter("@Id", vipId) });
                VipCashFlowDao vipCashFlowDao = new VipCashFlowDao();
                // This call is not given tran. The Vip update above is committed or rolled back
                // through the helper.
                vipCashFlowDao.ReturnCard(vipId,returnPayAmt, balanceAmt, deposit,integral, totalConsAmt, operBranchId, operId, transFlag, DutyTime,returnSmallChange);

                flag = true;
                CommitTransaction_Base();
            }
            catch (Exception)
            {
                flag = false;
                RollbackTransaction_Base();
            }
            return flag;
        }

        /// <summary>
        /// Reads UseCounter for the scheme and branch, then counts the member's wxsales.VipCashFlow
        /// rows whose SheetId equals the scheme id. It returns true only when the count exceeds the
        /// counter: with UseCounter 3, a count of 4 gives true and a count of 3 gives false.
        /// </summary>
        public bool CompareCount(string SchemeId, string vipId,string vipClsId, string branchId)
        {
            string sql = "select  UseCounter from RechargeSchemeManage where SchemeId =@SchemeId and BranchId=@BranchId limit 1";
            string sql1 = "select count(*) from wxsales.VipCashFlow where VipId=@VipId and SheetId=@SchemeId";
            // Called through the class name, not the instance. int.Parse below throws if either
            // result is not integer text.
            string useCounter = SQLiteHelper.ExecuteScalar_Base(sql, new SQLiteParameter[] { new SQLiteParameter("@SchemeId", SchemeId), new SQLiteParameter("@BranchId", branchId) }).ToString();
            string rechCount = SQLiteHelper.ExecuteScalar_Base(sql1, new SQLiteParameter[] { new SQLiteParameter("@VipId", vipId), new SQLiteParameter("@SchemeId", SchemeId) }).ToString();
            if (int.Parse(useCounter) < int.Parse(rechCount))
            {
                return true;  //使用次数达到指定次数
            }
            return false;
        }

        /// <summary>
        /// 更新会员密码
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="newPW">新密码</param>
        public bool ChangeVipPwd(string vipId, string newPW)
        {
            // Writes newPW as given. Load and LoadBySn pass this column through
            // StreamUtil.Decrypt, so whatever is stored here is read back decrypted.
            var rows = ExecuteNonQuery_Base("update Vip set Password=@Password where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Password", newPW), new SQLiteParameter("@Id", vipId) });
            if (rows <= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取所有会员的介绍人的ID
        /// </summary>
        public List<Vip> GetAllIntroducers(double maxReferSeries, string introducerId)
        {
            // Builds one query that joins Vip to itself up to maxReferSeries times along
            // IntroduceCard. For 3 it selects [1]_Id, [1]_Status through [3]_Id, [3]_Status from
            // Vip As [1] LEFT JOIN Vip AS [2] ON [1].IntroduceCard=[2].Id LEFT JOIN Vip AS [3] ON
            // [2].IntroduceCard=[3].Id, filtered on [1].Id. Level 1 is the given member itself.
            string sqlstr = string.Empty;
            string otherTable = string.Empty;
            List<Vip> vipList = new List<Vip>();
            string id = introducerId.Trim();
            // A fractional limit such as 2.5 yields levels 1 and 2. A limit below 1 leaves sqlstr
            // empty, and the Substring call below then throws ArgumentOutOfRangeException.
            for (int i = 1; i <= maxReferSeries; i++)
            {
                sqlstr = sqlstr + "[" + i.ToString() + "].Id AS [" + i.ToString() + "_Id],";
                sqlstr = sqlstr + "[" + i.ToString() + "].Status AS [" + i.ToString() + "_Status],";
                if (i == 1)
                {
                    otherTable = otherTable + "Vip As [" + i.ToString() + "]";
                }
                else
                {
                    otherTable = otherTable + " LEFT JOIN Vip AS [" + i.ToString() + "] ON [" + (i - 1).ToString() + "].IntroduceCard=[" + i.ToString() + "].Id";
                }
            }
            // Removes the trailing comma left by the last column pair.
            sqlstr = sqlstr.Substring(0, sqlstr.Length - 1);
            using (IDataReader reader = ExecuteReader_Base(string.Format("Select {0} From {1} WHERE [1].Id = @Id ", sqlstr, otherTable), new SQLiteParameter[] { new SQLiteParameter("@Id", id) }))
            {
                while (reader.Read())
                {
                    for (int i = 1; i <= maxReferSeries; i++)
                    {
                        // Levels past the end of the chain come back from the left joins as empty
                        // ids and are skipped, so the list holds only members that were found, in
                        // chain order.
                        if (GetString(reader[i.ToString() + "_Id"]) != "")
                        {
                            Vip ve = new Vip();
                            ve.Id = GetString(reader[i.ToString() + "_Id"]);
                            ve.Status = GetString(reader[i.ToString() + "_Status"]);
                            vipList.Add(ve);
                        }
                    }
                }
            }
            return vipList;
        }
        /// <summary>
        /// Inserts a new member with its id trimmed and returns true when a row was added.
        /// </summary>
        public bool InsertVip(Vip vip)
        {
            string strSql = @"insert into vip('Id','VipClsId','CardFlag','Status','BeginDate','Enddate','BranchId','Name','Mobile',
                'TotalConsAmt','Totalintegral','Integral','Sex','Balance','EncryptBalance',
                'Password','Sn','TradeId','Addr','Deposit','IntroduceCard','Birthday','Memo',
                'TradeId2','TradeId3','CreditAmt','ValidCreditAmt','SendDate','CashPledge')
         values(@VipId,@VipClsId,@CardFlag,@Status,@BeginDate,@Enddate,@BranchId,@Name,@Mobile,
                @TotalConsAmt,@Totalintegral,@Integral,@Sex,@Balance,@EncryptBalance,
                @Password,@Sn,@TradeId,@Addr,@Deposit,@IntroduceCard,@Birthday,@Memo,
                @TradeId2,@TradeId3,@CreditAmt,@ValidCreditAmt,@SendDate,@CashPledge)";
             var param = new List<SQLiteParameter>();
            param.Add(new SQLiteParameter("@VipId", vip.Id.Trim()));
            param.Add(new SQLiteParameter("@VipClsId", vip.VipClsId));
            param.Add(new SQLiteParameter("@CardFlag", vip.CardFlag));
            param.Add(new SQLiteParameter("@Status", vip.Status));
            param.Add(new SQLiteParameter("@BeginDate", vip.BeginDate));
            param.Add(new SQLiteParameter("@Enddate", vip.EndDate));
            param.Add(new SQLiteParameter("@BranchId", vip.BranchId));
            param.Add(new SQLiteParameter("@Name", vip.VipName));
            param.Add(new SQLiteParameter("@Mobile", vip.Mobile));
            // These overloads set only a DbType, not a value. The consumption, integral and
            // balance figures on the Vip object are therefore not written.
            param.Add(new SQLiteParameter("@TotalConsAmt", DbType.AnsiString)); 
            param.Add(new SQLiteParameter("@Totalintegral", DbType.AnsiString)); 
            param.Add(new SQLiteParameter("@Integral", DbType.AnsiString)); 
            
            param.Add(new SQLiteParameter("@Sex", vip.Sex));
            param.Add(new SQLiteParameter("@Balance", DbType.AnsiString));
            // EncryptBalance starts as an empty string, not as an encrypted zero.
            param.Add(new SQLiteParameter("@EncryptBalance", "")); 
            param.Add(new SQLiteParameter("@Password", vip.Password));
            param.Add(new SQLiteParameter("@Sn", vip.Sn));
            param.Add(new SQLiteParameter("@TradeId", vip.TradeId));
            param.Add(new SQLiteParameter("@Addr", vip.Addr));
            param.Add(new SQLiteParameter("@Deposit", vip.Deposit));
            param.Add(new SQLiteParameter("@IntroduceCard", vip.IntroduceCard));
            param.Add(new SQLiteParameter("@Birthday", vip.Birthday));
            param.Add(new SQLiteParameter("@Memo", vip.Memo));
            param.Add(new SQLiteParameter("@TradeId2", vip.TradeId2));
            param.Add(new SQLiteParameter("@TradeId3", vip.TradeId3));
            param.Add(new SQLiteParameter("@CreditAmt", vip.CreditAmt));
            param.Add(new SQLiteParameter("@ValidCreditAmt", vip.ValidCreditAmt));
            param.Add(new SQLiteParameter("@SendDate", vip.SendDate));
            param.Add(new SQLiteParameter("@CashPledge", vip.CashPledge));

            return ExecuteNonQuery_Base(strSql, param.ToArray()) > 0;
        }

        public void UpdateStatus(string vipId, string status)
        {
            // Writes any status text given, without checking the affected row count. An unknown id
            // changes nothing and reports nothing.
            string strSql = "update vip set status=@Status where id=@Id";
            var param = new List<SQLiteParameter>();
            param.Add(new SQLiteParameter("@Status", status));
            param.Add(new SQLiteParameter("@Id", vipId));
            ExecuteNonQuery_Base(strSql, param.ToArray());
        }
    }
}

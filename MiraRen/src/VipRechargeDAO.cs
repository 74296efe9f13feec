/*
 * Stores and reads member recharge records in the sale database. VipCardDepositAndCreateData
 * writes under one transaction: an optional VipCashFlow row, then a VipRecharge header, then one
 * VipRechargeEntry row per entry. It commits at the end and rolls back on any exception. The query
 * methods fetch the latest recharge for a transfer flag, the entries of a sheet, a member's
 * recharges joined to the wxbase Vip table, and the member's latest ReturnDeposit '1' recharge
 * with its linked row. UpdateTranFlag sets one recharge's transflag to '1'.
 */
using Quanerel.Core;
using VelleVel;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;

namespace MiraRen
{
  public  class VipRechargeDAO:SQLiteHelper
    {
        /// <summary>
        /// Sets up the sale connection; every query and insert in this class goes through the _Sale
        /// helpers.
        /// </summary>
        public VipRechargeDAO()
        {
            CreateConnectionString_Sale();
        }

        /// <summary>
        /// Returns at most one row: the latest by operdate among recharges whose transflag equals
        /// the argument ('0' by default). Returns an empty table when none match.
        /// </summary>
        public DataTable GetRechargeByFlag(string transflag= "0")
        {
            DataTable dt = new DataTable();
            dt = ExecuteDataTable_Sale(@"SELECT  * FROM viprecharge A
                                                       WHERE A.transflag=@transflag ORDER BY operdate desc  limit 1 ", new SQLiteParameter[] { new SQLiteParameter("@transflag", transflag) });
            return dt;
        }

        /// <summary>
        /// Returns every VipRechargeEntry row whose sheetid equals Id, in no set order.
        /// </summary>
        public DataTable SearchRechargeEntryById(string Id)
        {
            DataTable dt = new DataTable();
            dt = ExecuteDataTable_Sale(@"SELECT * FROM VipRechargeEntry 
                                                               where sheetid=@Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", Id) });
            return dt;
        }

        /// <summary>
        /// 写入会员充值流水
        /// </summary>
        public bool VipCardDepositAndCreateData(VipRecharge vipRecharge, VipDepositInfo vipDeposit,List<RechargeSchemeManage> rechargeSchemeList,bool isYs=false)
        {
            // result stays false unless the commit runs; it then takes CommitTransaction_Sale's
            // return value.
            bool result = false;
            SQLiteTransaction trans = GetTransaction_Sale();
            try
            {
              
                // When isYs is true, no VipCashFlow row is written; only the recharge header and
                // its entries are saved.
                if (!isYs)
                {
                    //会员流水表
                    string vipCfsql = @"insert into VipCashFlow (VipId,AcqtualAmt,PresentAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,RechargeSchemeId,TransFlag,SalesMan,DutyTime,PosId) values(@VipId,@AcqtualAmt,@PresentAmt,@PayAmt,@BalanceAmt,@Type,@OperId,@OperDate,@BranchId,@Memo,@RechargeSchemeId,@TransFlag,@SalesMan,@DutyTime,@PosId)";
                    // In the cash-flow row, Type is fixed at '0' and TransFlag at '1'. OperDate is
                    // the current clock time rather than a model value, and BalanceAmt is taken
                    // from SubAmt.
                    List<SQLiteParameter> listVipCfs = new List<SQLiteParameter>();
                    listVipCfs.Add(new SQLiteParameter("@VipId", vipDeposit.VipId));
                    listVipCfs.Add(new SQLiteParameter("@AcqtualAmt", vipDeposit.ActualAmt));
                    listVipCfs.Add(new SQLiteParameter("@PayAmt", vipDeposit.PayAmt));
                    listVipCfs.Add(new SQLiteParameter("@BalanceAmt", vipDeposit.SubAmt));
                    listVipCfs.Add(new SQLiteParameter("@PresentAmt", vipDeposit.PresentAmt));
                    listVipCfs.Add(new SQLiteParameter("@Type", "0"));
                    listVipCfs.Add(new SQLiteParameter("@OperId", vipDeposit.OperId));
                    listVipCfs.Add(new SQLiteParameter("@OperDate", DateTime.Now));
                    listVipCfs.Add(new SQLiteParameter("@BranchId", vipDeposit.PosBranchId));
                    listVipCfs.Add(new SQLiteParameter("@Memo", "POS系统充值流水"));
                    listVipCfs.Add(new SQLiteParameter("@RechargeSchemeId", vipDeposit.RechargeSchemeId));
                    listVipCfs.Add(new SQLiteParameter("@OnlineSheetId", vipDeposit.OnlineRechargeSchemeId));
                    listVipCfs.Add(new SQLiteParameter("@TransFlag", "1"));
                    listVipCfs.Add(new SQLiteParameter("@SalesMan", vipDeposit.SalesMan));
                    // DutyTime is stored as a yyyy-MM-dd string, so the time of day is dropped.
                    listVipCfs.Add(new SQLiteParameter("@DutyTime", vipDeposit.DutyTime.ToString("yyyy-MM-dd")));
                    listVipCfs.Add(new SQLiteParameter("@PosId", vipDeposit.PosId));
                    ExecuteNonQuery_Sale(vipCfsql, trans, listVipCfs.ToArray());
                }
                //会员储值表

                string vrsql = @"Insert Into VipRecharge
                   ([Id],[Type],[BranchId],[VipId],[Amount],[BusinessDate],[OperId],[OperDate]
                        ,[OperBranchId],[Memo],[TransFlag],RechargeSchemeId,OnlineRechargeSchemeId,PayAmt,PresentAmt,ReturnDeposit,SalesMan,DutyTime,PosId,VoucherId)
                     values             (@Id,@Type,@BranchId,@VipId,@Amount,@BusinessDate,@OperId,@OperDate,@OperBranchId,@Memo,@TransFlag,@RechargeSchemeId,@OnlineRechargeSchemeId,@PayAmt,@PresentAmt,@ReturnDeposit,@SalesMan,@DutyTime,@PosId,@VoucherId)";

                //会员储值明细表
                string vresql = @"insert into VipRechargeEntry (SheetId,Sequence,PayWay,CardId,CoinId,ExchangeRate,PayAmt,Memo,SellWay) values(@SheetId,@Sequence,@PayWay,@CardId,@CoinId,@ExchangeRate,@PayAmt,@Memo,@SellWay)";


                List<SQLiteParameter> vrListSQLiteParameter = new List<SQLiteParameter>();

                // The header parameters mirror the placeholders in vrsql and are bound by name, so
                // a renamed placeholder must be renamed here too.
                vrListSQLiteParameter.Add(new SQLiteParameter("@Id", vipRecharge.Id));
                vrListSQLiteParameter.Add(new SQLiteParameter("@Type", vipRecharge.Type));
                vrListSQLiteParameter.Add(new SQLiteParameter("@BranchId", vipRecharge.BranchId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@VipId", vipRecharge.VipId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@BusinessDate", vipRecharge.BusinessDate));
                vrListSQLiteParameter.Add(new SQLiteParameter("@Amount", vipRecharge.Amount));
                vrListSQLiteParameter.Add(new SQLiteParameter("@PresentAmt", vipRecharge.PresentAmt));
                vrListSQLiteParameter.Add(new SQLiteParameter("@OperId", vipRecharge.OperId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@OperDate", vipRecharge.OperDate));
                vrListSQLiteParameter.Add(new SQLiteParameter("@OperBranchId", vipRecharge.OperBranchId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@Memo", vipRecharge.Memo));
                vrListSQLiteParameter.Add(new SQLiteParameter("@RechargeSchemeId", vipRecharge.RechargeSchemeId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@OnlineRechargeSchemeId", vipRecharge.OnlineRechargeSchemeId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@PayAmt", vipRecharge.PayAmt));
                vrListSQLiteParameter.Add(new SQLiteParameter("@TransFlag", vipRecharge.TransFlag));
                vrListSQLiteParameter.Add(new SQLiteParameter("@ReturnDeposit", vipRecharge.ReturnDeposit));
                vrListSQLiteParameter.Add(new SQLiteParameter("@SalesMan", vipRecharge.SalesMan));
                // DutyTime passes through Convert.ToDateTime before formatting. A value that
                // cannot be converted throws here, which rolls back the cash-flow row already
                // written.
                vrListSQLiteParameter.Add(new SQLiteParameter("@DutyTime", Convert.ToDateTime(vipRecharge.DutyTime).ToString("yyyy-MM-dd")));
                vrListSQLiteParameter.Add(new SQLiteParameter("@PosId", vipRecharge.PosId));
                vrListSQLiteParameter.Add(new SQLiteParameter("@VoucherId", vipRecharge.VoucherId));
                ExecuteNonQuery_Sale(vrsql, trans, vrListSQLiteParameter.ToArray());

                #region 生成一条储值明细
                // This list is created once outside the loop and cleared on every pass, so the
                // statement for each entry runs with that entry's nine parameters only.
                List<SQLiteParameter> vrdListSQLiteParameter = new List<SQLiteParameter>();

                // Each entry binds its own SheetId rather than vipRecharge.Id, so callers must set
                // it to tie the entry to this header. An empty entry list writes only the header.
                foreach (var vipRechargeEntry in vipRecharge.VipRechargeEntryList)
                {
                    vrdListSQLiteParameter.Clear();
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@SheetId", vipRechargeEntry.SheetId));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@Sequence", vipRechargeEntry.Sequence));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@PayWay", vipRechargeEntry.PayWay));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@SellWay", vipRechargeEntry.SellWay));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@CardId", vipRechargeEntry.CardId));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@CoinId", vipRechargeEntry.CoinId));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@ExchangeRate", vipRechargeEntry.ExchangeRate));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@PayAmt", vipRechargeEntry.PayAmt));
                    vrdListSQLiteParameter.Add(new SQLiteParameter("@Memo", vipRechargeEntry.Memo));
                    ExecuteNonQuery_Sale(vresql, trans, vrdListSQLiteParameter.ToArray());
                }
                #endregion

                result = CommitTransaction_Sale();
            }
            catch (Exception ex)
            {
                // Rolls back every row written so far, including the cash-flow row and the header,
                // then rethrows so callers see the exception.
                RollbackTransaction_Sale();
                throw ex;
            }
            return result;
        }

        //修改流水记录为未上传
        public int UpdateTranFlag(string Id)
        {
            // Sets transflag to '1' on the recharge with this Id. Returns ExecuteNonQuery_Sale's
            // count, which is 0 when no Id matches.
            string sql = @"UPDATE viprecharge
                                                            SET transflag='1'        
                                                            WHERE Id=@Id ";
            return ExecuteNonQuery_Sale(sql, new SQLiteParameter[] { new SQLiteParameter("@Id", Id) });
        }

        public DataTable SearchRechargeById(string Id)
        {
            DataTable dt = new DataTable();
            // Filters on VipId, not the recharge Id, so it returns all recharges of one member.
            // Each row carries the name from Vip in the wxbase database; the left join leaves
            // VipName null when no Vip row matches.
            dt = ExecuteDataTable_Sale(@"SELECT VipRecharge.Id,VipRecharge.Amount,VipRecharge.VipId,Vip.Name AS VipName FROM VipRecharge
                                            left join  wxbase.Vip on VipRecharge.VipId = Vip.Id
                                             where VipId =@Id ", new SQLiteParameter[] { new SQLiteParameter("@Id", Id) });
            return dt;
        }

        /// <summary>
        /// 取该会员最后一笔充值金额
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public DataTable GetLastRecharg(string vipId)
        {
            DataTable dt = new DataTable();
            // Picks the member's latest recharge with ReturnDeposit '1'. The subquery adds the Id
            // of a ReturnDeposit '0' recharge whose VoucherId points at it, or null when there is
            // none. Example: row A with ReturnDeposit '1', plus row B with ReturnDeposit '0' and
            // VoucherId A, gives Id A and VoucherId B.
            dt = ExecuteDataTable_Sale(@"select Id,(select id from VipRecharge where VoucherId=b.Id and  ReturnDeposit='0' ) as VoucherId From  VipRecharge b  where b.ReturnDeposit='1' and b.VipId=@VipId order by OperDate desc limit 1", new SQLiteParameter[] { new SQLiteParameter("@VipId", vipId) });
            return dt;
        }
    }
}

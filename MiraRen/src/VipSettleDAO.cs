/*
 * Writes one member settlement to the sale database as a single transaction: a VipSettle header
 * row, then one VipCreditPay row per pay detail. The header and all its details share the model's
 * UniquenessStr. If either insert fails, both are rolled back and the exception is rethrown;
 * otherwise the method commits and returns true.
 */
using Quanerel.Core;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;

namespace MiraRen
{
    public class VipSettleDAO : SQLiteHelper
    {
        public VipSettleDAO()
        {
            CreateConnectionString_Sale();
        }
        /// <summary>
        /// 会员结算模块
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool InsertVipSettle(VipSettleModel model)
        {
            SQLiteTransaction trans = SQLiteHelper.GetTransaction_Sale();
            try
            {
                //会员结算表
                List<SQLiteParameter> Vslist = new List<SQLiteParameter>();
                string strVs = @"insert into VipSettle (UniquenessStr,vipId,SettleAmt,
                                                  OperId,OperDate,PayWay,
                                                  BranchId,DutyTime) 
                                           values(@UniquenessStr,@vipId,@SettleAmt,
                                                  @OperId,@OperDate,@PayWay,
                                                  @BranchId,@DutyTime)";
                // UniquenessStr links the header to its detail rows; it is bound here and again
                // for every detail.
                Vslist.Add(new SQLiteParameter("@UniquenessStr", model.UniquenessStr));
                Vslist.Add(new SQLiteParameter("@vipId", model.vipId));
                Vslist.Add(new SQLiteParameter("@SettleAmt", model.SettleAmt));
                Vslist.Add(new SQLiteParameter("@OperId", model.OperId));
                Vslist.Add(new SQLiteParameter("@OperDate", model.OperDate));
                Vslist.Add(new SQLiteParameter("@PayWay", model.PayWay));
                Vslist.Add(new SQLiteParameter("@BranchId", model.BranchId));
                Vslist.Add(new SQLiteParameter("@DutyTime", model.DutyTime));

                SQLiteHelper.ExecuteNonQuery_Sale(strVs,trans, Vslist.ToArray());
                //会员结算详细表
                List<SQLiteParameter> VScpisList = new List<SQLiteParameter>();
                // Details are batched into one command string, and each INSERT uses parameters
                // suffixed with its index. Example: two details bind @PayAmt0 and @PayAmt1, so a
                // single parameter array covers both.
                string strVCP = "";

                for(int i=0;i<model.payDetails.Count;i++)
                {
                    strVCP += string.Format(@"insert into VipCreditPay (UniquenessStr,Sequence,PayWay,VipId,CoinId,
                                                                               ExchangeRate,PayAmt,SellWay,Memo) 
                                                              values(@UniquenessStr{0},@Sequence{0},@PayWay{0},@VipId{0},@CoinId{0}
                                                                    ,@ExchangeRate{0},@PayAmt{0},@SellWay{0},@Memo{0}
                                                                     );",i);
                    VScpisList.Add(new SQLiteParameter(string.Format("@UniquenessStr{0}",i), model.UniquenessStr));
                    VScpisList.Add(new SQLiteParameter(string.Format("@Sequence{0}",i), model.payDetails[i].Sequence));
                    VScpisList.Add(new SQLiteParameter(string.Format("@PayWay{0}", i), model.payDetails[i].PayWay));
                    // Each detail's VipId comes from the detail itself, not from model.vipId, so
                    // the caller decides what goes there.
                    VScpisList.Add(new SQLiteParameter(string.Format("@VipId{0}", i), model.payDetails[i].VipId));
                    VScpisList.Add(new SQLiteParameter(string.Format("@CoinId{0}", i), model.payDetails[i].CoinId));
                    VScpisList.Add(new SQLiteParameter(string.Format("@ExchangeRate{0}", i),model.payDetails[i].ExchangeRate));
                    VScpisList.Add(new SQLiteParameter(string.Format("@PayAmt{0}", i), model.payDetails[i].PayAmt));
                    VScpisList.Add(new SQLiteParameter(string.Format("@SellWay{0}", i), model.payDetails[i].SellWay));
                    VScpisList.Add(new SQLiteParameter(string.Format("@Memo{0}", i), model.payDetails[i].Memo));

                }
                // Runs all detail inserts under the same transaction, after the header insert.
                SQLiteHelper.ExecuteNonQuery_Sale(strVCP, trans, VScpisList.ToArray());
                SQLiteHelper.CommitTransaction_Sale();
             
            }
            catch(Exception ex)
            {
                // Also undoes the header insert when the details fail, then rethrows, so callers
                // get an exception rather than false.
                SQLiteHelper.RollbackTransaction_Sale();
                throw ex;
 
            }
            return true;
        }

        

    }
}

/*
 * Works against the Sale database for an operator's hand-in of takings. AddPayAndCheckAccountFlow
 * replaces that operator's hand-in records for one day within a single transaction, deleting first
 * and then inserting each entry. payWay lists the payment methods flagged for POS and fills each
 * with the amount the operator took through it during one duty. Those amounts are summed from
 * retail sales, VIP settlements, VIP recharges and convenienceservices sheets.
 */
using Quanerel.Core;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    public class HandInMoneyDao : SQLiteHelper
    {
        /// <summary>
        /// Uses the Sale connection string, unlike the Base-database DAOs.
        /// </summary>
        public HandInMoneyDao()
        {
            SQLiteHelper.CreateConnectionString_Sale();
        }

        /// <summary>
        /// 添加交款记录
        /// </summary>
        /// <param name="payFlowList"></param>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <param name="Date"></param>
        /// <param name="message"></param>
        /// <param name="transFlag"></param>
        public bool AddPayAndCheckAccountFlow(List<PayAndCheckAccountFlow> payFlowList, string BranchId, string OperId, string Date, string transFlag, out string message)
        {
            message = "";
            bool flag = false;
            string InsertSql = @" Insert into PayAndCheckAccountFlow(BranchId,PayOperId,PayOperDate,PayWay,CoinId,PayAmt,CardCount,FactAmt,CheckAccountFlag,DutyTime,Transflag) 
                                  values(@BranchId,@OperId ,@Date,@PayWay,@CoinId,@HandInAmt,@CardNumber,0,0,@DutyTime,@Transflag)";

            // The delete and all inserts share this transaction, so a failure anywhere leaves the
            // day's earlier records in place.
            SQLiteTransaction cmdTran = SQLiteHelper.GetTransaction_Sale();
            try
            {
                // datetime() normalizes the stored PayOperDate to yyyy-MM-dd HH:mm:ss so that the
                // text BETWEEN matches. The delete uses the BranchId and OperId arguments, while
                // inserted rows take theirs from each list entry.
                string DeleteSql = @" delete from PayAndCheckAccountFlow 
                                                    where BranchId=@DelBranchId 
                                                      and PayOperId=@DelOperId 
                                                      and datetime(PayOperDate)  between  @DelBeginTime  and @DelEndTime ";
                // Date must begin with a yyyy-MM-dd day; for that day followed by any time, the
                // window runs from 00:00:00 to 23:59:59 of that day. A Date shorter than ten
                // characters throws inside the try and is reported through message.
                string DelDate = Date.Substring(0, 10);
                List<SQLiteParameter> DelParams = new List<SQLiteParameter>();
                DelParams.Add(new SQLiteParameter("@DelBranchId", BranchId));
                DelParams.Add(new SQLiteParameter("@DelOperId", OperId));
                DelParams.Add(new SQLiteParameter("@DelBeginTime", DelDate + " 00:00:00"));
                DelParams.Add(new SQLiteParameter("@DelEndTime", DelDate + " 23:59:59"));
                List<SQLiteParameter> InParams = new List<SQLiteParameter>();
                SQLiteHelper.ExecuteNonQuery_Sale(DeleteSql, cmdTran, DelParams.ToArray());
                foreach (var obj in payFlowList)
                {
                    InParams.Add(new SQLiteParameter("@BranchId", obj.BranchId));
                    InParams.Add(new SQLiteParameter("@OperId", obj.OperId));
                    InParams.Add(new SQLiteParameter("@Date", obj.Datetime));
                    InParams.Add(new SQLiteParameter("@PayWay", obj.PayWay));
                    InParams.Add(new SQLiteParameter("@CoinId", obj.CoinId));
                    InParams.Add(new SQLiteParameter("@HandInAmt", obj.HandInAmt));
                    InParams.Add(new SQLiteParameter("@CardNumber", obj.CardNumber));
                    InParams.Add(new SQLiteParameter("@DutyTime", obj.DutyTime));
                    InParams.Add(new SQLiteParameter("@Transflag", transFlag));
                    SQLiteHelper.ExecuteNonQuery_Sale(InsertSql, cmdTran, InParams.ToArray());
                    // flag becomes true only once an insert has run, so an empty list still
                    // commits the delete but returns false.
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure also rolls back the delete, and the exception text is returned
                // through message.
                message = ex.Message;
                flag = false;
                RollbackTransaction_Sale();
                return false;
            }
            // The commit sits outside the try, so an exception from the commit itself propagates
            // to the caller.
            CommitTransaction_Sale();
            return flag;
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <param name="Date"></param>
        /// <returns></returns>
        public DataTable payWay(string BranchId, string OperId, string Date)
        {
            #region 支付方式
            // Builds one row per payment method, with empty BranchId, BranchName, PayAmt and
            // CardCount columns; PayAmt is filled from the totals query below. The CASE gives
            // PayWayId 'A' to rows that matched a non-RMB Currency and otherwise keeps the Payment
            // Id, and CoinId falls back to 'RMB'. Payment 'G' sorts as if its orderNum were 1, and
            // the rest sort by orderNum.
            string strSql = @"select  '' AS BranchId,
                                                    '' AS BranchName,
                                                   (case IfNULL(b.Id,'-1') when '-1' then A.Id ELSE 'A' end) as PayWayId,
			                                       IfNULL(b.Name,a.Name) as PayWay,
                                                   IfNULL(b.Id,'RMB') as CoinId,
                                                   '' AS PayAmt,
                                                   '' AS CardCount
	                                          from wxbase.Payment a
                                         left join wxbase.Currency b on a.Id='G' and b.Id!='RMB' 
                                             where PosFlag='1'  
                                              AND  a.name != '享钱支付'  and a.name != '团购券' and a.Id <> 'T' and a.Id<> 'G'
                                              or  a.Id like 'X_%'
                                              or a.Id like 'T_%'
                                          order by (case a.id when 'G' then 1 else a.orderNum end)  asc  ";

            #endregion

            DataTable dt = SQLiteHelper.ExecuteDataTable_Sale(strSql);

            #region 交款信息
            // Sums each pay way across four sources for the same branch, operator and duty:
            // RetailPay, VipSettle, VipRechargeEntry and convenienceservicesEntry. Entries with
            // SellWay 'D' count negatively, pay ways 'A' and 'G' are left out, and the outer query
            // adds the partial sums and rounds them to text. For example, a sale of 100, a 'D'
            // entry of 30 and a recharge of 0.5 through one pay way give 70.5.
            string strQuerySql = @"SELECT payway, cast(round(SUM(PayAmt),2) as text) as PayAmt  from (      
                                         SELECT PayWay, SUM(case B.SellWay when 'D' then PayAmt*-1 else PayAmt end) PayAmt
	                                     FROM Retail A  inner join RetailPay B on A.Id = B.SheetId
	                                     WHERE BranchId=@BranchId AND  OperId=@OperId AND    DutyTime =@DutyTime and payway not in ( 'A','G') 
	                                     GROUP BY PayWay
                                    UNION ALL
                                         SELECT A.PayWay,  SUM(settleAmt) PayAmt
	                                     FROM VipSettle A	                               
	                                     WHERE BranchId=@BranchId AND   OperId=@OperId AND   DutyTime =@DutyTime  and A.PayWay not in ( 'A','G') 
	                                     GROUP BY A.PayWay 
                                   UNION ALL
	                                    --会员充值
	                                   SELECT payway, SUM(case B.SellWay when 'D' then b.PayAmt*-1 else b.PayAmt end) PayAmt
	                                        from    VipRecharge a inner join VipRechargeEntry b on a.id=b.SheetId
	                                        WHERE operbranchid=@BranchId AND  OperId=@OperId AND  DutyTime =@DutyTime and payway not in ( 'A','G') 
	                                        GROUP BY PayWay
	                         
                                  UNION ALL
	                                    --门店收支
	                               SELECT PayWay, SUM(case A.SellWay when 'D' then b.PayAmt*-1 else b.PayAmt end) PayAmt
	                                     FROM convenienceservices A  inner join convenienceservicesEntry B on A.Id = B.SheetId	                                   
	                                     WHERE A.BranchId=@BranchId AND  A.OperId=@OperId AND  a.DutyTime =@DutyTime  and B.payway not in ( 'A','G') 
	                                    GROUP BY PayWay )   
                             a group by  PayWay ";
            #endregion

            List<SQLiteParameter> QueryParams = new List<SQLiteParameter>();
            QueryParams.Add(new SQLiteParameter("@BranchId", BranchId));
            QueryParams.Add(new SQLiteParameter("@OperId", OperId));
            // @DutyTime is bound to Date and compared with =, so Date must equal the stored
            // DutyTime exactly.
            QueryParams.Add(new SQLiteParameter("@DutyTime", Date));
            DataTable dtNew = SQLiteHelper.ExecuteDataTable_Sale(strQuerySql, QueryParams.ToArray());
            // Copies each total onto the payment row whose PayWayId equals the total's PayWay.
            // Rows without a match keep the empty PayAmt, including every 'A' row, since the
            // totals exclude 'A' and 'G'. Totals are grouped by PayWay, so the first match is the
            // only one.
            foreach (DataRow row in dt.Rows)
            {
                List<DataRow> myRow = dtNew.AsEnumerable().Where(a => a["PayWay"].ToString() == row["PayWayId"].ToString()).ToList();
                if (myRow.Count() > 0)
                {
                    row["PayAmt"] = myRow.First()["PayAmt"].ToString();
                }
            }
            return dt;
        }
    }
}

/*
 * Records and reads member card cash movements in the VipCashFlow table through the static
 * sale-database helpers. ReturnCard and OpenCardDepositVipCashFlow both insert rows with the same
 * column list. Each row they write is tagged with a fixed Type code and a Chinese memo.
 * IsCanUnDeposit and GetVipCashFlow read back only rows whose Type is '0'. The constructor runs
 * the sale connection-string setup, so it has run before any instance method issues SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;

namespace MiraRen
{
    public class VipCashFlowDao: SQLiteHelper
    {
        /// <summary>
        /// 初始化链接字符串
        /// </summary>
        public VipCashFlowDao()
        {
            SQLiteHelper.CreateConnectionString_Sale();
        }

        /// <summary>
        /// Writes a card-return as up to three separate inserts: the refunded payment, the refunded
        /// deposit, and the refunded small change when there is any. balanceAmt, integral and
        /// totalConsAmt are accepted but not written to any row.
        /// </summary>
        public void ReturnCard(string vipId, double returnPayAmt, double balanceAmt, double deposit, double integral, double totalConsAmt,
                                string operBranchId, string operId, string transFlag, string DutyTime, double returnSmallChange)
        {
            //会员退卡======退返金额
            try
            {
                // One statement text serves all three inserts. Only the parameter lists differ, so
                // any column change here must be matched in every list below.
                string strSql = "insert into VipCashFlow(VipId,AcqtualAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,TransFlag,DutyTime)" +
                    "values (@VipId,@AcqtualAmt,@PayAmt,@BalanceAmt,@Type,@OperId,@OperDate,@BranchId,@Memo,@TransFlag,@DutyTime) ";

                List<SQLiteParameter> parms = new List<SQLiteParameter>();

                parms.Add(new SQLiteParameter("@VipId", vipId));
                // Refunds are stored as negative amounts. For example, returnPayAmt 50 becomes
                // AcqtualAmt -50 and PayAmt -50, so summing a member's rows nets out the refund.
                parms.Add(new SQLiteParameter("@AcqtualAmt", -returnPayAmt));
                parms.Add(new SQLiteParameter("@PayAmt", -returnPayAmt));
                parms.Add(new SQLiteParameter("@BalanceAmt", DbType.AnsiString));
                parms.Add(new SQLiteParameter("@BranchId", operBranchId));
                parms.Add(new SQLiteParameter("@OperId", operId));
                parms.Add(new SQLiteParameter("@OperDate", DateTime.Now));
                parms.Add(new SQLiteParameter("@Type", "6"));
                parms.Add(new SQLiteParameter("@Memo", "退卡"));
                parms.Add(new SQLiteParameter("@TransFlag", transFlag));
                parms.Add(new SQLiteParameter("@DutyTime", DutyTime));

                // Each insert runs as its own call. Rows written before an exception stay written,
                // and the catch below rethrows to the caller.
                SQLiteHelper.ExecuteNonQuery_Sale(strSql, parms.ToArray());

                //会员退卡==:退回押金金额
                List<SQLiteParameter> parm1 = new List<SQLiteParameter>();

                // The deposit row repeats the payment row's fields, changing only the amount, the
                // Type code and the memo. The memo means "return card deposit".
                parm1.Add(new SQLiteParameter("@VipId", vipId));
                // The deposit row is written even when deposit is 0, which gives a row with zero
                // amounts.
                parm1.Add(new SQLiteParameter("@AcqtualAmt", -deposit));
                parm1.Add(new SQLiteParameter("@PayAmt", -deposit));
                parm1.Add(new SQLiteParameter("@BalanceAmt", DbType.AnsiString));
                parm1.Add(new SQLiteParameter("@BranchId", operBranchId));
                parm1.Add(new SQLiteParameter("@OperId", operId));
                parm1.Add(new SQLiteParameter("@OperDate", DateTime.Now));
                parm1.Add(new SQLiteParameter("@Type", "3"));
                parm1.Add(new SQLiteParameter("@Memo", "退卡押金"));
                parm1.Add(new SQLiteParameter("@TransFlag", transFlag));
                parm1.Add(new SQLiteParameter("@DutyTime", DutyTime));

                SQLiteHelper.ExecuteNonQuery_Sale(strSql, parm1.ToArray());

                //退卡电子零钱记录
                if (returnSmallChange > 0)
                {
                    // The first parameter list has already been sent, so it is cleared and
                    // refilled for the small-change row. That row is written only when
                    // returnSmallChange is above 0.
                    parms.Clear();
                    parms.Add(new SQLiteParameter("@VipId", vipId));
                    parms.Add(new SQLiteParameter("@AcqtualAmt", -returnSmallChange));
                    parms.Add(new SQLiteParameter("@PayAmt", -returnSmallChange));
                    parms.Add(new SQLiteParameter("@BalanceAmt", DbType.AnsiString));
                    parms.Add(new SQLiteParameter("@BranchId", operBranchId));
                    parms.Add(new SQLiteParameter("@OperId", operId));
                    parms.Add(new SQLiteParameter("@OperDate", DateTime.Now));
                    parms.Add(new SQLiteParameter("@Type", "7"));
                    parms.Add(new SQLiteParameter("@Memo", "退卡-电子零钱"));
                    parms.Add(new SQLiteParameter("@TransFlag", transFlag));
                    parms.Add(new SQLiteParameter("@DutyTime", DutyTime));

                    SQLiteHelper.ExecuteNonQuery_Sale(strSql, parms.ToArray());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns true only when the member's newest Type '0' row, ordered by OperDate, has the
        /// given scheme id and a non-negative AcqtualAmt. For example, a latest row with scheme "A"
        /// and 100 gives true for "A", while -20 or scheme "B" gives false. It returns false when
        /// the member has no such row.
        /// </summary>
        public bool IsCanUnDeposit(string vipId, string rechargeSchemeId)
        {
            string strSql = "select RechargeschemeId,AcqtualAmt from vipcashflow where Type='0' " +
                             "  and VipId=@VipId  order by operdate desc limit 1 ";

            DataTable dt = new DataTable();

            dt = SQLiteHelper.ExecuteDataTable_Sale(strSql, new SQLiteParameter[] { new SQLiteParameter("@VipId", vipId) });

            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }

            // The scheme id comparison is exact string equality on the stored value's text. A NULL
            // scheme column becomes an empty string and matches only an empty rechargeSchemeId.
            if (dt.Rows[0][0].ToString() == rechargeSchemeId && BaseUtil.VarToFloat(dt.Rows[0][1].ToString()) >= 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Lists a member's Type '0' rows joined to wxbase.Vip, with optional member and date
        /// filters. vipId and BeginDate must not be null, because Trim is called on them. EndDate
        /// is trimmed only when BeginDate is non-empty.
        /// </summary>
        public DataTable GetVipCashFlow(string BeginDate, string EndDate, string vipId)
        {

            #region sql语句
            string sqlText = @"select rtrim(a.VipId) as VipId,
                             datetime(a.OperDate) as OperDate,
                             rtrim(a.OperId) as OperId,
							 a.AcqtualAmt,
							 a.PayAmt,
							 a.BalanceAmt,
							 rtrim(a.Memo) as Memo
					       from VipCashFlow a,wxbase.Vip b
                             where a.Type='0'  and a.VipId = b.Id ";
            #endregion

            List<SQLiteParameter> parms = new List<SQLiteParameter>();

            // A blank or whitespace-only vipId adds no member filter, so rows for every member are
            // returned.
            if (!string.IsNullOrEmpty(vipId.Trim()))
            {
                sqlText += " and  ltrim(rtrim(a.vipId)) = @VipId ";
                parms.Add(new SQLiteParameter("@VipId", vipId.Trim()));
            }
            if (!string.IsNullOrEmpty(BeginDate.Trim()))
            {
                // BETWEEN includes both ends. The date filter is added only when BeginDate has
                // text, and EndDate is then used as given.
                sqlText += " and a.OperDate between @BeginDate and @EndDate";
                parms.Add(new SQLiteParameter("@BeginDate", BeginDate.Trim()));
                parms.Add(new SQLiteParameter("@EndDate", EndDate.Trim()));
            }

            // Keeps only rows dated on or after the member's SendDate in the joined Vip table.
            sqlText += " and a.OperDate >= b.SendDate ";
            // Returns the first table of the result set.
            return SQLiteHelper.ExecuteDataSet_Sale(sqlText, parms.ToArray()).Tables[0];
        }


        ///<summary>
        ///开卡会费插入VipCashFlow开卡会费记录
        /// </summary>
        public bool OpenCardDepositVipCashFlow(string VipId, string Deposit, string OperId, string BranchId,string DutyTime)
        {
            // Records the opening-card fee as one positive row with Type code "10" and a TransFlag
            // fixed at "1". Returns true when the insert reports at least one affected row.
            string strSql = @"insert into VipCashFlow(VipId,AcqtualAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,TransFlag,DutyTime) 
                                               values (@VipId,@AcqtualAmt,@PayAmt,@BalanceAmt,@Type,@OperId,@OperDate,@BranchId,@Memo,@TransFlag,@DutyTime) ";

            List<SQLiteParameter> parms = new List<SQLiteParameter>();

            parms.Add(new SQLiteParameter("@VipId", VipId));
            parms.Add(new SQLiteParameter("@AcqtualAmt", Deposit));//应收金额
            parms.Add(new SQLiteParameter("@PayAmt", Deposit));//实收金额并入PayAmt，以便统计
            parms.Add(new SQLiteParameter("@BalanceAmt", "0"));
            // Only parameters named in the statement above are bound by name, so @PresentAmt and
            // @RechargeSchemeId do not appear as columns of the inserted row.
            parms.Add(new SQLiteParameter("@PresentAmt", "0"));
            parms.Add(new SQLiteParameter("@Type", "10"));
            parms.Add(new SQLiteParameter("@OperId", OperId));
            parms.Add(new SQLiteParameter("@OperDate", DateTime.Now));
            parms.Add(new SQLiteParameter("@BranchId", BranchId));
            parms.Add(new SQLiteParameter("@Memo", "开卡会费"));
            parms.Add(new SQLiteParameter("@RechargeSchemeId", "")); //充值方案Id
            parms.Add(new SQLiteParameter("@TransFlag", "1"));
            parms.Add(new SQLiteParameter("@DutyTime", DutyTime));
            return SQLiteHelper.ExecuteNonQuery_Sale(strSql, parms.ToArray()) > 0;

        }
    }
}

using JalnoVo;
using System.Data.SQLite;

namespace MiraRen
{
    /// <summary>
    /// 非营业收支流水
    /// </summary>
    public class NonBusinessDao : SQLiteHelper
    {
        /// <summary>
        /// The flow is written to the sale database, where the upload agent reads the unsent rows.
        /// </summary>
        public NonBusinessDao() { CreateConnectionString_Sale(); }

        /// <summary>
        /// 新增一笔非营业收支流水（未上传）
        /// </summary>
        public bool InsertNonBusiness(NonBusinessFlow model)
        {
            string sql = @"insert into NonBusinessFlow(BranchId,BusinessItemId,IOFlag,Amount,OperId,OperDate,DutyTime,Memo,TransFlag)
                           values(@BranchId,@BusinessItemId,@IOFlag,@Amount,@OperId,@OperDate,@DutyTime,@Memo,'0')";
            SQLiteParameter[] parameters = new SQLiteParameter[]
            {
                new SQLiteParameter("@BranchId", model.BranchId),
                new SQLiteParameter("@BusinessItemId", model.BusinessItemId),
                new SQLiteParameter("@IOFlag", model.IOFlag.ToString()),
                new SQLiteParameter("@Amount", model.Amount),
                new SQLiteParameter("@OperId", model.OperId),
                new SQLiteParameter("@OperDate", model.OperDate),
                new SQLiteParameter("@DutyTime", model.DutyTime),
                new SQLiteParameter("@Memo", model.Memo)
            };
            return ExecuteNonQuery_Sale(sql, parameters) > 0;
        }
    }
}

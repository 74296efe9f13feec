/*
 * Runs caller-supplied SQL over the SQLiteHelper base. Search returns a DataTable and RunSql
 * reports whether any row changed, both without parameters. The static SubmitTran and RollTran
 * pass an empty transaction array to the base commit and rollback helpers.
 */
using System.Data;
using System.Data.SQLite;

namespace MiraRen
{
    public class SQLDAO : SQLiteHelper
    {
        public SQLDAO()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 提交事物
        /// </summary>
        public static void SubmitTran()
        {
            CommitTransaction_Base(new SQLiteTransaction[]{});
        }

        //回滚事务
        public static void RollTran()
        {
            RollbackTransaction_Base(new SQLiteTransaction[] { });
        }
        /// <summary>
        /// 执行查询的SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable Search(string sql)
        {
            return ExecuteDataTable_Base(sql, null);
        }
        /// <summary>
        /// 执行更新SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public bool RunSql(string sql)
        {
            // A statement that changes no rows returns false, just as a failed match would.
            return ExecuteNonQuery_Base(sql, (SQLiteParameter[])null) > 0;
        }
    }
}

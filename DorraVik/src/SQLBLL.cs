/*
 * Forwards SQL queries, statement execution and transaction commit or rollback to SQLDAO.
 */
using System.Data;
using MiraRen;

namespace DorraVik
{
    public class SQLBLL
    {
        #region 数据库 查询 修改
        /// <summary>
        /// 提交事务
        /// </summary>
        public static void SubmitTran()
        {
            SQLDAO.SubmitTran();
        }
        /// <summary>
        /// 回滚事务
        /// </summary>
        /// <returns></returns>
        public static void RollTran()
        {
            SQLDAO.RollTran();
        }

        public DataTable Search(string sql)
        {
            return new SQLDAO().Search(sql);
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public bool RunSql(string sql)
        {
            return new SQLDAO().RunSql(sql);
        }

        #endregion
    }
}

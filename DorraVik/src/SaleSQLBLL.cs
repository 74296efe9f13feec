using MiraRen;
using System.Data;
using JalnoVo;
using Quanerel.Core;
namespace DorraVik
{
    /// <summary>
    /// The transaction calls are static and run on SaleSQLDAO's shared state; Search and RunSql run
    /// the SQL text exactly as given.
    /// </summary>
    public class SaleSQLBLL
    {
        /// <summary>
        /// 提交事务
        /// </summary>
        public static void SubmitTran()
        {
            SaleSQLDAO.SubmitTran();
        }
        /// <summary>
        /// 回滚事务
        /// </summary>
        public static void RollTran()
        {
            SaleSQLDAO.RollTran();
        }

        /// <summary>
        /// 查询语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable Search(string sql)
        {
            return new SaleSQLDAO().Search(sql);
        }
        /// <summary>
        /// 执行无返回查询语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public bool RunSql(string sql)
        {
            return new SaleSQLDAO().RunSql(sql);
        }
        /// <summary>
        /// 删除历史数据
        /// </summary>
        /// <returns></returns>
        public bool DeleteHistoryData()
        {
            return new SaleSQLDAO().DeleteHistoryData();
        }
    }
}

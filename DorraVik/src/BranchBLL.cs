/*
 * Forwards branch lookups to a new BranchDao created for each call, so the class holds no state
 * and its methods can be called in any order.
 */
using System.Data;
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    /// <summary>
    /// 部门管理逻辑层
    /// </summary>
    public class BranchBLL
    {
        /// <summary>
        /// 查询单个实体信息。
        /// </summary>
        /// <param name="Id">主键。</param>
        /// <returns>单个实体集合。</returns>
        public JalnoVo.Branch Load(string Id)
        {
            return new BranchDao().Load(Id);
        }

        /// <summary>
        /// The where text is passed to the DAO unchanged, with no checking here.
        /// </summary>
        public DataTable GetList(string where)
        {
            return new BranchDao().GetList(where);
        }
    }
}

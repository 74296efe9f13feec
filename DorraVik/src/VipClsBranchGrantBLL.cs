/*
 * Answers two terminal-side grant checks through VipClsBranchGrantDao: whether a member class has
 * a grant for a branch, and whether a member has a credit grant for a branch. Each call uses a new
 * DAO and returns its result unchanged.
 */
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    public class VipClsBranchGrantBLL
    {
        /// <summary>
        /// 判断会员类型授权是否存在（终端使用）
        /// </summary>
        /// <param name="vipClsId">会员类型ID</param>
        /// <param name="branchId">门店编号</param>
        /// <returns>正确与否的布尔值</returns>
        public bool IsExistsVipClsBranchGrant(string vipClsId, string branchId)
        {
            return new VipClsBranchGrantDao().IsExistsVipClsBranchGrant(vipClsId, branchId);
        }

        /// <summary>
        /// 判断会员门店授权是否存在（终端使用）
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="branchId">门店编号</param>
        /// <returns>正确与否的布尔值</returns>
        public bool IsExistsVipCreditBranchGrant(string vipId, string branchId)
        {
            return new VipClsBranchGrantDao().IsExistsVipCreditBranchGrant(vipId, branchId);
        }
    }
}

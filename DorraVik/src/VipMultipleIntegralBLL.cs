/*
 * Returns the points multiplier for an operation date, branch, member birthday and member class by
 * delegating to VipMultipleIntegralDao. The result is a single double, not a list.
 */
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    public class VipMultipleIntegralBLL
    {
        /// <summary>
        /// 获取最大积分倍数
        /// </summary>
        /// <param name="OperDate"></param>
        /// <param name="branchId"></param>
        /// <param name="vipBirthday"></param>
        /// <returns></returns>
        public double GetMultipleIntegralList(string OperDate, string branchId, string vipBirthday, string vipClsId)
        {
            return new VipMultipleIntegralDao().GetMultipleIntegralList(OperDate, branchId, vipBirthday, vipClsId);
        }
    }
}

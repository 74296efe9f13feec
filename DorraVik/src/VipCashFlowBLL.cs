using MiraRen;
using System.Data;

namespace DorraVik
{
    /// <summary>
    /// Member cash-flow checks and entries; each call goes straight to VipCashFlowDao.
    /// </summary>
    public class VipCashFlowBLL
    {
        /// <summary>
        /// 判断会员的充值能否撤销
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="rechargeSchemeId">充值方案ID</param>
        /// <returns></returns>
        public bool IsCanUnDeposit(string vipId, string rechargeSchemeId)
        {
            return new VipCashFlowDao().IsCanUnDeposit(vipId, rechargeSchemeId);
        }
        
        /// <summary>
        /// 获取某会员的消费充值撤销流水
        /// </summary>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <returns>当月消费充值撤销流水列表</returns>
        public DataTable GetVipCashFlow(string BeginDate, string EndDate, string vipId)
        {
            return new VipCashFlowDao().GetVipCashFlow(BeginDate, EndDate, vipId);
        }

        /// <summary>
        /// 建卡预存款流水
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="Deposit"></param>
        /// <param name="OperId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public bool OpenCardDepositVipCashFlow(string VipId, string Deposit, string OperId, string BranchId, string DutyTime)
        {
            return new VipCashFlowDao().OpenCardDepositVipCashFlow(VipId, Deposit, OperId, BranchId,DutyTime);
        }
    }
}

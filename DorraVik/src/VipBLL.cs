/*
 * Member-card operations for the till: loading members by id or by id-or-mobile text, deposits
 * with their flow records, reporting and reversing a lost card, card return, password change,
 * referral-chain lookup, insertion, and status and class updates. Every method creates a new
 * VipDao and forwards its arguments unchanged. The try/catch blocks rethrow whatever the DAO
 * throws.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class VipBLL
    {
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="VipId">会员ID</param>
        /// <returns>该ID对应的会员信实体</returns>
        public Vip Load(string VipId)
        {
            return new VipDao().Load(VipId);
        }

        public List<Vip> GetVipByIdOrMobile(string strWhere)
        {
            return new VipDao().GetVipByIdOrMobile(strWhere);
        }

        /// <summary>
        /// 充值&amp;增加流水
        /// </summary>
        /// <returns>充值成功与失败的布尔值</returns>
        public bool VipCardDepositAndCreateData(VipRecharge vipRecharge, VipDepositInfo vipDeposit, List<RechargeSchemeManage> rechargeSchemeList)
        {
            // The result stays false only if the DAO returns false. An exception leaves through
            // the catch instead of producing false.
            bool IsSuccessful = false;
            try
            {
                IsSuccessful = new VipDao().VipCardDepositAndCreateData(vipRecharge, vipDeposit, rechargeSchemeList);
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object, so callers see the DAO's exception type and
                // message.
                throw ex;
            }
            return IsSuccessful;
        }

        /// <summary>
        /// 挂失
        /// </summary>
        /// <param name="vipId">会员卡ID</param>
        /// <returns>挂失成功与失败的布尔值</returns>
        public bool MakeLost(string vipId)
        {
            return new VipDao().MakeLost(vipId);
        }
        /// <summary>
        /// 解挂
        /// </summary>
        /// <param name="vipId">会员卡ID</param>
        /// <returns>解挂成功与失败的布尔值</returns>
        public bool Delost(string vipId)
        {
            return new VipDao().Delost(vipId);
        }

        /// <summary>
        /// 退卡
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="returnPayAmt"></param>
        /// <param name="balanceAmt"></param>
        /// <param name="deposit"></param>
        /// <param name="integral"></param>
        /// <param name="totalConsAmt"></param>
        /// <param name="operBranchId"></param>
        /// <param name="operId"></param>
        /// <param name="transFlag"></param>
        /// <param name="returnSmallChange"></param>
        /// <returns></returns>
        public bool ReturnCard(string vipId, double returnPayAmt, double balanceAmt, double deposit, double integral, double totalConsAmt, string operBranchId, string operId, string transFlag,string DutyTime,double returnSmallChange)
        {
            // Arguments pass through in declaration order. returnPayAmt, balanceAmt, deposit,
            // integral, totalConsAmt and returnSmallChange are all double, so swapping two of them
            // would still compile and mix up the amounts.
            return new VipDao().ReturnCard(vipId, returnPayAmt, balanceAmt, deposit, integral, totalConsAmt, operBranchId, operId, transFlag, DutyTime, returnSmallChange);
        }

        /// <summary>
        /// 修改会员卡密码
        /// </summary>
        /// <param name="vipId">会员卡ID</param>
        /// <param name="newPW">新密码</param>
        /// <returns></returns>
        public bool ChangeVipPwd(string vipId, string newPW)
        {
            return new VipDao().ChangeVipPwd(vipId, newPW);
        }

        /// <summary>
        /// 递归查找会员的推荐人列表
        /// </summary>
        /// <param name="maxReferSeries">最大会员推荐网络</param>
        /// <param name="introducerId">会员ID</param>
        /// <returns>会员的推荐人列表</returns>
        public List<Vip> GetAllIntroducers(double maxReferSeries,string introducerId)
        {
            // VipReferComSettingBLL.IntroducerIntegreal calls this with the largest configured
            // referral level. It then reads the returned list by position against its commission
            // settings.
            return new VipDao().GetAllIntroducers(maxReferSeries, introducerId);
        }

        public bool InsertVip(Vip vip)
        {
            return new VipDao().InsertVip(vip);
        }

        public void UpdateStatus(string vipId, string status)
        {
            new VipDao().UpdateStatus(vipId, status);
        }

        /// <summary>
        /// 更新会员类型
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="VipClsId"></param>
        public void UpdateVipCls(string VipId, string VipClsId)
        {
            try
            {
                new VipDao().UpdateVipCls(VipId, VipClsId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }


}

/*
 * Computes referral points for a member's introducers from the referral commission settings. The
 * calculation is enabled or disabled by the Vip_Integral_Divide_Calc system setting.
 */
using MiraRen;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraVik
{
    public class VipReferComSettingBLL
    {
        /// <summary>
        /// 获取会员推荐佣金设置列表
        /// </summary>
        /// <returns></returns>
        public List<VipReferComSetting> List()
        {
            return new VipReferComSettingDao().List();
        }

        /// <summary>
        /// 计算推荐人积分
        /// </summary>
        /// <param name="introducerId">推荐人</param>
        /// <param name="integral">会员积分</param>
        /// <returns>推荐人积分</returns>
        public double IntroducerIntegreal(string introducerId, double integral)
        {
            // Any setting value other than "1" turns the calculation off and the method returns 0.
            // It also returns 0 when no commission settings exist.
            if (new SysSettingBLL().Load("Vip_Integral_Divide_Calc").Value == "1")
            {
                double dOutnum = 0;//存储推荐人的积分
                List<VipReferComSetting> vipReferComSetting = List();
                if (vipReferComSetting.Count() > 0)
                {
                    double maxSeries = vipReferComSetting.Max(x =>x.ReferSeries);  //获取后台设置的最大推荐级数
                    List<Vip> introducerList = new VipBLL().GetAllIntroducers(maxSeries, introducerId);  //获取推荐人列表  
                    // Level i pairs the i-th introducer with the i-th setting in list order. The
                    // loop stops early when introducers run out and counts only those with Status
                    // "2" or "4". Example: integral 100, rates 10 and 5, two qualifying
                    // introducers gives 100×0.10 + 100×0.05 = 15.
                    for (int i = 0; i < maxSeries; i++)
                    {
                        if (i >= introducerList.Count())
                        {
                            break;
                        }
                        if (introducerList[i].Status == "2" || introducerList[i].Status == "4")
                        {
                            dOutnum += integral * (vipReferComSetting[i].IntegralComRate / 100d);
                        }
                    }
                    return dOutnum;
                }
            }
            return 0;
        }
    }
}

/*
 * Returns member-class data. It loads the class from VipClsDao, or in the Retail_OpenYs mode
 * builds it from a Vip passed in. Class-list and full-settle present queries go to the DAO.
 */
using System;
using System.Data;
using MiraRen;
using JalnoVo;
using DorraVik;

namespace DorraVik
{
    public class VipClsBLL
    {
        /// <summary>
        /// 获取会员类型信息
        /// </summary>
        /// <param name="clsId">类型ID</param>
        /// <returns>对应会员类型信息实体</returns>
        public VipCls Load(string clsId, bool Retail_OpenYs = false, Vip ysVip = null)
        {
            // Default path: the stored class is loaded by id, and ysVip is ignored.
            if (!Retail_OpenYs)
            {
                return new VipClsDao().Load(clsId);
            }
            VipCls vipCls = null;
            // With Retail_OpenYs set and no ysVip, the result is null. clsId is not used on this
            // path at all.
            if (ysVip != null)
            {

                vipCls = new VipCls();
                vipCls.Id = ysVip.VipClsId;
                vipCls.Name = ysVip.VipClsName;

                // Apart from Id and Name, every field gets a fixed value. Integral and saving
                // flags are "1", card and preferential flags "0", Discount 1, Deposit and
                // Integralcondition 0, and Validity 10000. The enum fields are parsed from the
                // same "0" and "1" strings as their string counterparts.
                vipCls.IntegralFlag = "1";
                vipCls.VipClsCardFlag = "0";
                vipCls.VipClsCardFlags = (VelleVel.Vip.VipClsCardFlag)Enum.Parse(typeof(VelleVel.Vip.VipClsCardFlag), "0");
                vipCls.Deposit = 0;
                vipCls.SavingFlag = "1";
                vipCls.VipClsCardSavingFlag = (VelleVel.Vip.VipClsCardSavingFlag)Enum.Parse(typeof(VelleVel.Vip.VipClsCardSavingFlag), "1");
                vipCls.PreferentialFlag = "0";
                vipCls.PreferentialType = "";
                vipCls.Discount = 1;
                vipCls.PriceType = "";
                vipCls.SuperBranchGrantFlag = "1";
                vipCls.Integralcondition = 0;
                vipCls.ReturnCardFlag = "0";
                vipCls.Validity = 10000;
            }
            return vipCls;
        }

        public DataTable VipClsList(string posBranchId, string VipTypeFlag)
        {
            return new VipClsDao().GetVipClsList(posBranchId, VipTypeFlag);
        }

        public DataTable GetVipFullSettlePresentAmtByVipClsId(string VipClsId)
        {
            return new VipClsDao().GetVipFullSettlePresentAmtByVipClsId(VipClsId);
        }
    }


}

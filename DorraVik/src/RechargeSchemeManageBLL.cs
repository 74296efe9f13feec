/*
 * Builds the table of recharge schemes for a membership class, card flag and branch. Local schemes
 * come from RechargeSchemeManageDao. When online deposit is enabled and the machine is online,
 * schemes fetched through WXPayBLL are appended as extra rows marked IsOnline "1". Each online
 * scheme is mapped onto the same columns as the local rows, and its gift type decides how the
 * recharge and present amounts are filled. A second method passes a scheme id straight to the DAO
 * to check the scheme's gift items.
 */
using System;
using System.Collections.Generic;
using MiraRen;
using VelleVel;
using System.Data;
using JalnoVo;
using Newtonsoft.Json;
using Quanerel.Core;
namespace DorraVik
{
    public class RechargeSchemeManageBLL :SQLiteHelper
    {
        /// <summary>
        /// 获取充值方案相关的数据
        /// </summary>
        /// <param name="vipClsId"></param>
        /// <param name="VipClsCardFlag"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public DataTable GetList(string vipClsId, string VipClsCardFlag, string branchId, bool Vip_OnlineDepositEnable, bool isInternet)
        {
            RechargeSchemeManageDao dao = new RechargeSchemeManageDao();
            DataTable dt = dao.GetList(vipClsId, VipClsCardFlag, branchId);
            // All three conditions must hold. A null table from the DAO is returned as null
            // without asking for online schemes, since there would be no schema to add rows to.
            if (Vip_OnlineDepositEnable && dt != null && isInternet)
            {
                WXOnLineDeposit list = WXPayBLL.GetOnLineDeposit(branchId, vipClsId);

                // A null response, null data or an empty list leaves the local rows unchanged.
                if (list != null && list.data != null && list.data.Count > 0)
                {
                    foreach (var item in list.data)
                    {
                        // NewRow uses the DAO table's schema, so that table must already have the
                        // Id, Name, VipCls, VipClsCardFlag, IsOnline, RechargeAmt, PresentTypeId,
                        // PresentTypeName and PresentAmt columns, or the assignments below throw.
                        DataRow dr = dt.NewRow();
                        dr["Id"] = BaseUtil.VarToStr(item.ID);
                        dr["Name"] = BaseUtil.VarToStr(item.Name);
                        dr["VipCls"] = "";
                        dr["VipClsCardFlag"] = VipClsCardFlag;
                        dr["IsOnline"] = "1";//线上充值方案
                        // For gift type "1" the gift is taken out of the recharge amount.
                        // RechargeAmount 100 with GiftAmount 20 or -20 gives RechargeAmt 80 and
                        // PresentAmt 20, because Math.Abs makes the sign of the gift irrelevant.
                        if("1".Equals(item.GiftType))//1 金额
                        {
                            dr["RechargeAmt"] = item.RechargeAmount - Math.Abs(item.GiftAmount);
                            dr["PresentTypeId"] = "0";
                            dr["PresentTypeName"] = "金额";
                            dr["PresentAmt"] = Math.Abs(item.GiftAmount);
                        }
                        else if(string.IsNullOrEmpty(item.GiftType) || "0".Equals(item.GiftType) || "2".Equals(item.GiftType))//0 无赠送
                        {
                            dr["RechargeAmt"] = item.RechargeAmount;
                            dr["PresentTypeId"] = "0";
                            dr["PresentTypeName"] = "金额";
                            dr["PresentAmt"] = Math.Abs(item.GiftAmount);
                        }
                        else if("3".Equals(item.GiftType))//3 券
                        {
                            dr["RechargeAmt"] = item.RechargeAmount;
                            dr["PresentTypeId"] = "1";
                            dr["PresentTypeName"] = "券";
                            if(item.GiftNoList != null && item.GiftNoList.Count > 0)
                            {
                                string giftName = string.Empty;
                                // With several coupons each name is followed by ";", so coupons A
                                // and B give "A;B;". A single coupon gives its bare name.
                                if(item.GiftNoList.Count > 1)
                                {
                                    foreach(WxOnlineGiftInfo model in item.GiftNoList)
                                    {
                                        giftName += model.TicketClsName + ";";
                                    }
                                }
                                else
                                {
                                    giftName = item.GiftNoList[0].TicketClsName;
                                }
                                dr["PresentAmt"] = giftName;
                            }
                            else
                            {
                                // Without a coupon list the scheme's own GiftName is shown.
                                dr["PresentAmt"] = item.GiftName;
                            }
                        }
                        else
                        {
                            dr["RechargeAmt"] = item.RechargeAmount;
                            dr["PresentTypeId"] = "0";
                            dr["PresentTypeName"] = "金额";
                            dr["PresentAmt"] = Math.Abs(item.GiftAmount);
                        }
                        dt.Rows.Add(dr);
                    }
                }
                
            }

            return dt;
        }
        /// <summary>
        /// 验证充值方案赠送项目，是否为可销售
        /// </summary>
        /// <param name="schemeId"></param>
        /// <returns></returns>
        public List<RechargeSchemeManage> ValidateUnDepositItem(string schemeId)
        {
            return new RechargeSchemeManageDao().ValidateUnDepositItem(schemeId);
        }
    }
}

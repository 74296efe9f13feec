using System;
using System.Collections.Generic;
using System.Data;
using DorraVik;
using JalnoVo;
using PelroTor;
using Quanerel.Core;

namespace BravoVo
{
    /// <summary>
    /// 礼券发放：按促销（或充值方案）的赠券设置生成礼券号，写入 GiftTicketActivityEntry，
    /// 返回小票上打印的礼券信息。礼券号为 "0" + 系统号 + 日期(yyMMdd) + 机号 + 流水号，
    /// 总长 16 位（一位机号）或 17 位（两位机号）。
    /// </summary>
    public class GiftInfo
    {
        private static string maxGiftId = string.Empty;
        private static string maxGiftDate = string.Empty;

        private static string Prefix(string nowDate)
        {
            return "0" + User.SystemId + nowDate + User.posId;
        }

        /// <summary>读取本机当天已发的最大礼券号。</summary>
        public void loadId()
        {
            string nowDate = DateTime.Now.ToString("yyMMdd");
            maxGiftId = new GiftTicketActivityEntryBLL().NowMaxGiftId(User.SystemId, User.posId, nowDate);
            maxGiftDate = nowDate;
        }

        private string NewGiftId()
        {
            string nowDate = DateTime.Now.ToString("yyMMdd");
            if (maxGiftDate != nowDate)
            {
                this.loadId();
            }
            string prefix = Prefix(nowDate);
            int width = (User.posId != null && User.posId.Length == 2 ? 17 : 16) - prefix.Length;
            long seq = 0;
            if (!string.IsNullOrEmpty(maxGiftId) && maxGiftId.StartsWith(prefix))
            {
                long.TryParse(maxGiftId.Substring(prefix.Length), out seq);
            }
            seq++;
            maxGiftId = prefix + seq.ToString().PadLeft(width, '0');
            return maxGiftId;
        }

        /// <summary>
        /// 按单据带出的赠券（每项为一个促销或充值方案及份数）生成礼券并保存；sheetId 为充值单号（零售时为空）。
        /// </summary>
        public List<PrintGiftInfo> CreateGiftTicketActivityEntry(List<PromotionCertificate> certificateList, string vipId, string sheetId)
        {
            List<PrintGiftInfo> printList = new List<PrintGiftInfo>();
            List<PromotionGift> giftList = new List<PromotionGift>();
            if (certificateList == null)
            {
                return printList;
            }
            GiftTicketActivityEntryBLL bll = new GiftTicketActivityEntryBLL();
            DateTime now = DateTime.Now;
            foreach (PromotionCertificate certificate in certificateList)
            {
                DataTable dt = bll.SearchActivityInfo(certificate.GiftCertificateSheetId);
                if (dt == null)
                {
                    continue;
                }
                foreach (DataRow dr in dt.Rows)
                {
                    int count = BaseUtil.VarToInt(dr["GiftNumber"]) * Math.Max(certificate.GiftCertificateCount, 1);
                    if (count <= 0)
                    {
                        continue;
                    }
                    string beginDate;
                    string endDate;
                    // "1": fixed dates; otherwise the ticket starts after GiftBeginValidDays and lasts GiftValidDays.
                    if (BaseUtil.VarToStr(dr["GiftValidPeriodFlag"]) == "1")
                    {
                        beginDate = BaseUtil.VarToStr(dr["GiftBeginDate"]);
                        endDate = BaseUtil.VarToStr(dr["GiftEndDate"]);
                    }
                    else
                    {
                        DateTime begin = now.Date.AddDays(BaseUtil.VarToInt(dr["GiftBeginValidDays"]));
                        beginDate = begin.ToString("yyyy-MM-dd");
                        endDate = begin.AddDays(Math.Max(BaseUtil.VarToInt(dr["GiftValidDays"]) - 1, 0)).ToString("yyyy-MM-dd 23:59:59");
                    }
                    PromotionGift gift = new PromotionGift();
                    gift.SheetId = certificate.GiftCertificateSheetId;
                    gift.GiftIdList = new List<string>();
                    gift.GiftTicketClsId = BaseUtil.VarToStr(dr["giftticketclsid"]);
                    gift.SendDate = now.ToString("yyyy-MM-dd HH:mm:ss");
                    gift.GiftBeginDate = beginDate;
                    gift.GiftEndDate = endDate;
                    gift.VipId = vipId;
                    gift.VipRechargeId = sheetId;
                    for (int i = 0; i < count; i++)
                    {
                        string giftId = this.NewGiftId();
                        gift.GiftIdList.Add(giftId);
                        PrintGiftInfo info = new PrintGiftInfo();
                        info.GiftTicketId = giftId;
                        info.Memo = BaseUtil.VarToStr(dr["memo"]);
                        info.ActivityName = BaseUtil.VarToStr(dr["ActivityName"]);
                        info.ItemName = BaseUtil.VarToStr(dr["ItemName"]);
                        info.ValidDays = beginDate + "~" + endDate;
                        double shreshold = BaseUtil.VarToFloat(dr["ShresholdAmt"]);
                        info.Conditions = shreshold > 0 ? string.Format("满{0}元可用，面值{1}元", shreshold, BaseUtil.VarToFloat(dr["ParValue"])) : string.Format("面值{0}元", BaseUtil.VarToFloat(dr["ParValue"]));
                        printList.Add(info);
                    }
                    giftList.Add(gift);
                }
            }
            if (giftList.Count > 0 && !bll.Insert(giftList))
            {
                throw new Exception("礼券保存失败。");
            }
            return printList;
        }
    }
}

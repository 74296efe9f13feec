/*
 * Builds the payment section of a printed sale receipt by reading template nodes, each giving a
 * row, font, label, alignment, value key and width. CreatePay turns every node into formatted text
 * from the sale (entries and payments), the member record and the promotional points, using
 * FormatStr for alignment and lang.GetData for localized labels. Text is collected per row in a
 * dictionary, so nodes that share a row are joined in template order. Rows are then emitted in
 * ascending row order through MultilineXml into newXml, followed by a closing dashed separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Media;
using System.Xml.Linq;
using Quanerel.Core;
using JalnoVo;
using MiraRen;
using DorraVik;
using VelleVel;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using CybeLix;
namespace VELTELIX.print
{
    public partial class PosPrintNew
    {

        #region 组装消费支付信息

        /// <summary>
        /// Reads every node in topList and appends its text to newList[row]. A node whose value key
        /// matches no case adds an empty entry for its row and nothing else. Member cases skip
        /// themselves when vip is null. With an empty topList, only the closing separator is added
        /// to newXml.
        /// </summary>
        private void CreatePay(XmlNodeList topList,Retail PosRetail,Vip vip,double promIntegral,XElement newXml)
        {
            // Tracks the widest node width seen. Nothing else in this method reads it.
            int maxLen = 0;
            Dictionary<int, string> newList = new Dictionary<int, string>();
            // wlen is the full paper width in characters, used for lines that span the whole
            // receipt rather than the node's own width.
            int wlen = charWidth;
            // Overwritten by every node, so the font of the last node is applied to every emitted
            // row and to the closing separator.
            string fontSize = "8";
            foreach (XmlNode n in topList)
            {
                int line = int.Parse(n.SelectSingleNode("row").InnerText);
                fontSize = n.SelectSingleNode("font").InnerText;
                string name = n.SelectSingleNode("name").InnerText;
                string align = n.SelectSingleNode("valign").InnerText;
                string value = n.SelectSingleNode("value").InnerText;
                int width = Convert.ToInt32(n.SelectSingleNode("width").InnerText);
                if (maxLen < width)
                {
                    maxLen = width;
                }
                // Space left for the value after the label, as measured by PosBaseUnit.StrLen. For
                // example, a width of 32 and a label measuring 10 left-pad the value to 22
                // characters. A label longer than the width clamps this to 0, so PadLeft adds
                // nothing.
                int valueLen = width - PosBaseUnit.StrLen(name);
                if (valueLen < 0)
                {
                    valueLen = 0;
                }       
                // Several nodes may share one row. Seeding an empty string lets each case append
                // with += without a missing-key exception.
                if (!newList.ContainsKey(line))
                {
                    newList.Add(line, "");
                }
                switch (value)
                {
                    case "SplitLine":
                        // The separator always spans the full paper width, whatever width the node
                        // declares.
                        newList[line] += new string('-', charWidth);
                        break;
                    case "OriginalAmt":
                        // Sums over all sale entries, formatted with two decimals and
                        // right-aligned after the label.
                        double OriginalAmt = PosRetail.RetailEntryList.Sum(p => p.OriginalAmt);
                        newList[line] += FormatStr(name + OriginalAmt.ToString("f2").PadLeft(valueLen), align, width);
                        break;
                    case "PreTaxAmt":
                        double PreTaxAmt = PosRetail.RetailEntryList.Sum(p => p.PreTaxAmt);
                        newList[line] += FormatStr(name + PreTaxAmt.ToString("f2").PadLeft(valueLen), align, width);
                        break;
                    case "TaxAmt":
                        double TaxAmt = PosRetail.RetailEntryList.Sum(p => p.TaxAmt);
                        newList[line] += FormatStr(name + TaxAmt.ToString("f2").PadLeft(valueLen), align, width);
                        break;
                    case "SumAmt":
                        // Only entries with QtyType "00" count, plus payments whose PayWay starts
                        // with "T". The sign is then flipped for printing. For example, a sum of
                        // -30 prints as 30.00.
                        double amt = PosRetail.RetailEntryList.Where(p => p.QtyType == "00").Sum(p => p.SumAmt);
                        if (PosRetail.RetailPayList != null)
                        {
                            amt += PosRetail.RetailPayList.Where(p => p.PayWay.StartsWith("T")).Sum(p => p.PayAmt);
                        }
                        // A zero total leaves the row empty, because continue moves straight to
                        // the next template node.
                        if (amt == 0)
                        {
                            continue;
                        }
                        amt = amt * -1;
                        newList[line] += FormatStr(name + amt.ToString("f2").PadLeft(valueLen), align, width);
                        break;
                    case "ActualQty":
                        int totalQty = Math.Abs(Quanerel.Core.BaseUtil.VarToInt(PosRetail.RetailEntryList.Sum(p => p.QtyActual)));
                        newList[line] += FormatStr(name + totalQty.ToString().PadLeft(valueLen), align, width);
                        break;
                    case "SubAmt":
                        // The itemized fee lines and the adjusted total are printed only when at
                        // least one fee or discount is positive. Otherwise the plain sale amount
                        // is printed.
                        if (PosRetail.actPlatformFee > 0 || PosRetail.actShopFee > 0 || PosRetail.platformServiceFee > 0 || PosRetail.packingFee > 0 || PosRetail.shippingFee > 0)
                        {
                            // Starts from the sale amount, subtracts the platform and shop
                            // discounts, and adds the service, packing and shipping fees. For
                            // example, an Amount of 100, platform 5, shop 3 and packing 2 gives
                            // 94.00. Each fee line is right-aligned regardless of the node's
                            // alignment.
                            double totalAmt = PosRetail.Amount;
                            if (PosRetail.actPlatformFee > 0)
                            {
                                newList[line] += FormatStr(lang.GetData("pingtaiyouhui", "") + "平台优惠金额：" + PosRetail.actPlatformFee.ToString("f2").PadLeft(valueLen), "right", width);
                                totalAmt = totalAmt - PosRetail.actPlatformFee;
                            }
                            if (PosRetail.actShopFee > 0)
                            {
                                newList[line] += FormatStr(lang.GetData("shangjiayouhui", "") + "商家优惠金额：" + PosRetail.actShopFee.ToString("f2").PadLeft(valueLen), "right", width);
                                totalAmt = totalAmt - PosRetail.actShopFee;
                            }
                            //新增外卖支付信息
                            if (PosRetail.platformServiceFee > 0)
                            {
                                newList[line] += FormatStr(lang.GetData("pingtaifuwufei", "") + "平台服务费：" + PosRetail.platformServiceFee.ToString("f2").PadLeft(valueLen), "right", width);
                                totalAmt = totalAmt + PosRetail.platformServiceFee;
                            }
                            if (PosRetail.packingFee > 0)
                            {
                                newList[line] += FormatStr(lang.GetData("canhefei", "") + "餐盒费：" + PosRetail.packingFee.ToString("f2").PadLeft(valueLen), "right", width);
                                totalAmt = totalAmt + PosRetail.packingFee;
                            }
                            if (PosRetail.shippingFee > 0)
                            {
                                newList[line] += FormatStr(lang.GetData("peisongfei", "") + "配送费：" + PosRetail.shippingFee.ToString("f2").PadLeft(valueLen), "right", width);
                                totalAmt = totalAmt + PosRetail.shippingFee;
                            }
                            newList[line] += FormatStr(name + totalAmt.ToString("f2").PadLeft(valueLen), align, width);
                        }
                        else
                        {
                            newList[line] += FormatStr(name + PosRetail.Amount.ToString("f2").PadLeft(valueLen), align, width);
                        }
                        break;
                    case "Receipts":
                        // When any stored-value payment (PayWay "S") exists, the printed amount is
                        // what remains after deducting every payment that is neither "S" nor "V".
                        // For example, an Amount of 100 with S 60 and A 40 prints 60.00.
                        if (PosRetail.RetailPayList != null && PosRetail.RetailPayList.Where(p => p.PayWay == "S").Count() > 0)
                        {
                            double shouldAmt = PosRetail.Amount - PosRetail.RetailPayList.Where(p => p.PayWay != "S" && p.PayWay != "V").Sum(p => p.PayAmt);
                            newList[line] += FormatStr(name + shouldAmt.ToString("f2").PadLeft(valueLen), align, width);
                            // Skips the plain-amount line below so only the adjusted figure is
                            // printed for this node.
                            continue;
                        }
                        newList[line] += FormatStr(name + PosRetail.Amount.ToString("f2").PadLeft(valueLen), align, width);
                        break;
                    case "nameDesc":
                        if (PosRetail.RetailPayList == null)
                        {
                            continue;
                        }
                        // Lists each payment except those with PayWayType "H". Each line uses a
                        // three-quarter-width name column and a one-quarter-width amount column; a
                        // width of 32 gives 24 and 8.
                        foreach (RetailPay retailpay in PosRetail.RetailPayList.Where(p => p.PayWayType != "H"))
                        {
                            // For sales whose SellWay is "F" (compared case-insensitively),
                            // stored-value "S" payments are left out of this list.
                            if (PosRetail.SellWay.ToUpper() == "F" && retailpay.PayWay == "S")
                            {
                                continue;
                            }
                            string tel = "";          
                            // The localized pay-way label, looked up by the trimmed PayWay code,
                            // is put in front of the name when one exists.
                            string cardName = retailpay.PayWayName.Replace("享钱-", "");
                            string local = lang.GetData(retailpay.PayWay.Trim(), "");
                            if (!string.IsNullOrEmpty(local))
                            {
                                cardName = local + " " + cardName;
                            }
                            string sp12 = new string(' ', width / 4);
                            if (retailpay.PayWay == "A")
                            {
                                sp12 = "";
                            }
                            double payAmt = retailpay.PayAmt;
                            string PrintPayAmt = payAmt.ToString("f2").PadLeft(width / 4);
                            // For pay ways containing "X" (but not exactly "X") that carry a
                            // positive AfterBalanceAmt, the amount line shows PayAmt minus
                            // AfterBalanceAmt and a separate discount line shows the remainder.
                            // For example, PayAmt 50 and AfterBalanceAmt 10 print 40.00 and then
                            // 10.00.
                            if (retailpay.PayWay.Contains("X") && retailpay.PayWay != "X" && retailpay.AfterBalanceAmt > 0)
                            {
                                payAmt = retailpay.PayAmt - retailpay.AfterBalanceAmt;
                                PrintPayAmt = payAmt.ToString("f2").PadLeft(width / 4);
                            }
                            string PayDesc = FormatStr(tel + cardName, "left", width / 4 * 3) + FormatStr(PrintPayAmt, "right", width / 4);
                            newList[line] += PayDesc;
                            if (retailpay.PayWay.Contains("X") && retailpay.PayWay != "X" && retailpay.AfterBalanceAmt > 0)
                            {
                                sp12 = new string(' ', width / 4);
                                payAmt = retailpay.AfterBalanceAmt;
                                PrintPayAmt = payAmt.ToString("f2").PadLeft(width / 4);
                                newList[line] += FormatStr("优惠金额", "left", width / 4 * 3) + FormatStr(sp12+PrintPayAmt, "right", width / 4);
                                newList[line] += FormatStr(lang.GetData("youhuijine", "优惠金额"), "left", width / 4 * 3) + FormatStr(sp12 + PrintPayAmt, "right", width / 4);
                            }
                            // Card payments with a card id get an extra full-width line carrying
                            // the id.
                            if (retailpay.PayWay == "C" && !string.IsNullOrEmpty(retailpay.CardId))
                            {
                                tel = "卡号:" + retailpay.CardId;
                                newList[line] += FormatStr(tel, "left", width);
                                tel = lang.GetData("kahao", "卡号") + ":" + retailpay.CardId;
                                newList[line] += FormatStr(tel, "left", width);
                            }
                            // Payments with PayWay "F" print their memo across the whole paper
                            // width.
                            if (retailpay.PayWay == "F")
                            {
                                newList[line] += FormatStr(retailpay.Memo, "left", wlen);
                            }
                        }
                        // Consumption points are shown only when promIntegral is nonzero and the
                        // Retail_OpenYs user setting is off.
                        if (promIntegral != 0 && !PelroTor.User.Retail_OpenYs)
                        {
                            newList[line] += FormatStr("消费积分:", "left", width / 4 * 3) + FormatStr(promIntegral.ToString("f2"), "right", width / 4);
                            newList[line] += FormatStr(lang.GetData("xiaofeijifen", "消费积分") + ":", "left", width / 4 * 3) + FormatStr(promIntegral.ToString("f2"), "right", width / 4);
                        }
                        break;
                    case "zhaolin":
                        if (PosRetail.RetailPayList == null)
                        {
                            continue;
                        }
                        // Payments with PayWay "A" are labelled with the template's own name.
                        // Every other payment uses its pay-way name, with the localized label put
                        // in front when one exists.
                        string payWayName_temp = name;
                        foreach (RetailPay retailpay in PosRetail.RetailPayList.Where(p => p.PayWayType != "H"))
                        {
                            // Skips payments whose PayWay starts with "T" and whose name starts
                            // with "享钱".
                            if (retailpay.PayWay.StartsWith("T") && retailpay.PayWayName.StartsWith("享钱"))
                            {
                                continue;
                            }
                            string PayDesc_temp = payWayName_temp;
                            string sp12 = "";
                            if (retailpay.PayWay != "A")
                            {
                                PayDesc_temp = retailpay.PayWayName;
                                string local = lang.GetData(retailpay.PayWay.Trim(), "");
                                if (!string.IsNullOrEmpty(local))
                                {
                                    PayDesc_temp = local + " " + PayDesc_temp;
                                }
                            }
                            string PrintPayAmt = retailpay.PayAmt.ToString("f2").PadLeft(width / 4);
                            PayDesc_temp = FormatStr(PayDesc_temp + sp12, "left", width / 4 * 3) + FormatStr(PrintPayAmt, "right", width / 4);
                            newList[line] += PayDesc_temp;
                        }
                        break;
                    case "ChuZhiCard":
                        if (PosRetail.RetailPayList == null)
                        {
                            continue;
                        }
                        // Stored-value payments are grouped by card id, so a card used more than
                        // once prints a single block with the AfterBalanceAmt values summed. The
                        // card id is passed through VagueVipId before printing.
                        foreach (var item in PosRetail.RetailPayList.Where(p => p.PayWay == "S").GroupBy(p => p.CardId).Select(p => new { CardId = p.Key, AfterBalanceAmt = p.Sum(x => x.AfterBalanceAmt) }).ToList())
                        {
                            newList[line] += FormatStr(lang.GetData("chuzhika", "") + "会员储值卡：" + VagueVipId(item.CardId), align, wlen);
                            // When MainMenuForm.isInternet is false, the summed AfterBalanceAmt is
                            // printed as the principal balance. Otherwise the balance is fetched
                            // per card from VipClient, and nothing is printed for a card whose
                            // lookup returns null.
                            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
                            {
                                newList[line] += FormatStr(lang.GetData("kayue", "") + "卡余额(本金)：" + Quanerel.Core.BaseUtil.VarToFloat(item.AfterBalanceAmt).ToString("f2"), align, wlen);
                            }
                            else
                            {
                                var VipCard = new VipClient().GetVipAssetsById(item.CardId, PelroTor.User.loginKey);
                                if (VipCard != null)
                                {
                                    newList[line] += FormatStr(lang.GetData("kayue", "") + "卡余额：" + Quanerel.Core.BaseUtil.VarToFloat(VipCard.Balance).ToString("f2"), align, wlen);
                                }
                            }
                        }
                        break;
                    case "VipCard":
                        // Requires a member with a non-empty Id. The id is passed through
                        // VagueVipId before printing.
                        if (vip == null || vip.Id == "")
                        {
                            continue;
                        }
                        string No = VagueVipId(vip.Id);
                        newList[line] += FormatStr(name + "：" + No, align, wlen);
                        // The electronic change line appears only when the
                        // Retail_Vip_SmallChangeAmt system setting is positive and the computed
                        // amount is also positive.
                        if(Quanerel.Core.BaseUtil.VarToFloat(BufferList.GetSysSettingById("Retail_Vip_SmallChangeAmt").Value) > 0)
                        {
                            double SmallChangeAmt = 0;
                            //vip member paid electronic change
                            if (PosRetail.RetailPayList != null)
                                SmallChangeAmt = (vip.SmallChange - PosRetail.RetailPayList.Where(p => p.PayWay == "I").Sum(p => p.PayAmt)) +
                                    PosRetail.RetailPayList.Where(p => p.PayWayType == "I").Sum(p => p.PayAmt);

                            // remaining after Gain Small Change
                            if (SmallChangeAmt > 0)
                            {
                                newList[line] += FormatStr(lang.GetData("dianzilingqian", "") + "电子零钱：" + SmallChangeAmt.ToString("f2"), align, wlen);
                            }
                        }
                        if(!PelroTor.User.Retail_OpenYs)
                        {
                            // Gift balance used in this sale is the sum of PresentBalance over all
                            // payments, or 0 with no payment list. The remaining balance subtracts
                            // it from the member's stored PresentBalance; for example, 50 − 10
                            // prints 40.00.
                            double PresentBalance = PosRetail.RetailPayList == null ? 0 : PosRetail.RetailPayList.Sum(p => p.PresentBalance);
                            if (PresentBalance > 0 || vip.PresentBalance >= 0)
                            {
                                newList[line] += FormatStr(lang.GetData("zengsongjinexiaofei", "") +
                                                           "赠送金额消费：" + PresentBalance.ToString("f2"), align, wlen);
                                newList[line] += FormatStr(lang.GetData("zengsongjineyue", "") + "赠送金额余额：" +
                                                           (vip.PresentBalance - PresentBalance).ToString("f2"), align,
                                                           wlen);
                            }
                        }                      
                        break;
                    case "VipMobile":
                        if (vip == null || vip.Mobile == null)
                        {
                            continue;
                        }
                        string Mobile;
                        StringBuilder asdss = new StringBuilder(vip.Mobile);
                        // Numbers of up to six characters print unchanged. Longer ones have the
                        // four characters from index 3 replaced, so "12345678901" prints as
                        // "123****8901".
                        if (vip.Mobile.Length <= 6)
                        {
                            Mobile = vip.Mobile;
                        }
                        else
                        {
                            Mobile = asdss.Replace(vip.Mobile.Substring(3, 4), "****", 3, 4).ToString();
                        }
                        newList[line] += FormatStr(name + "：" + Mobile, align, wlen);
                        break;
                    case "VipName":
                        if (vip == null || vip.VipName == null)
                        {
                            continue;
                        }
                        // A non-blank name is passed through HideVipName. A blank name prints the
                        // label followed by the trimmed, empty name.
                        if (!string.IsNullOrEmpty(vip.VipName.Trim()))
                        {
                            newList[line] += FormatStr(name + "：" + HideVipName(vip.VipName.Trim()), align, wlen);
                        }
                        else
                        {
                            newList[line] += FormatStr(name + "：" + vip.VipName.Trim(), align, wlen);
                        }
                        break;
                    case "VipIntegral":
                        if (vip == null)
                        {
                            continue;
                        }
                        BravoVo.Share.Log("打印积分判断是否是有数版本", true);
                        // When Retail_OpenYs is set, the effective points are printed as the
                        // member's Integral directly. Otherwise the member class must have
                        // IntegralFlag "1", and the effective points print as Integral minus
                        // promIntegral.
                        if (PelroTor.User.Retail_OpenYs)
                        {
                            BravoVo.Share.Log("生成积分打印文件", true);
                            newList[line] += FormatStr(lang.GetData("bencijifen", "") + "本次积分：" + PosRetail.printIntegral.ToString("f2"), align, wlen);
                            newList[line] += FormatStr(lang.GetData("youxiaojifen", "") + "有效积分：" + (vip.Integral).ToString("f2"), align, wlen);
                        }
                        else
                        {
                            if (vip.VipClsMode == null || vip.VipClsMode.IntegralFlag != "1")
                            {
                                continue;
                            }
                            newList[line] += FormatStr(lang.GetData("bencijifen", "") + "本次积分：" + PosRetail.printIntegral.ToString("f2"), align, wlen);
                            newList[line] += FormatStr(lang.GetData("youxiaojifen", "") + "有效积分：" + (vip.Integral - promIntegral).ToString("f2"), align, wlen);
                        }
                        break;
                    case "VipMonthAmount":
                        if (vip == null)
                        {
                            continue;
                        }
                        // Adds this sale's DiscountAmount to the member's stored monthly discount
                        // total. The yearly case below does the same with YearDiscountAmount.
                        double MonthAmount = vip.MonthDiscountAmount + PosRetail.DiscountAmount;
                        newList[line] += FormatStr(name + "：" + MonthAmount.ToString("f2"), align, wlen);
                        break;
                    case "VipYearAmount":
                        if (vip == null)
                        {
                            continue;
                        }
                        double YearAmount = vip.YearDiscountAmount + PosRetail.DiscountAmount;
                        newList[line] += FormatStr(name + "：" + YearAmount.ToString("f2"), align, wlen);
                        break;
                    case "TotalAmt":
                        double TotalAmt = PosRetail.RetailEntryList.Sum(p => p.SaleTotalValue);
                        // Unlike the other amount keys, the value is padded to a fixed 8
                        // characters rather than to the space left after the label.
                        newList[line] += FormatStr(name + TotalAmt.ToString("f2").PadLeft(8), align, width);
                        break;
                }
            }
            Dictionary<int, string> ss = newList;
            // Emits the rows in ascending row number, whatever order the template nodes arrived
            // in. Each row's accumulated text goes to MultilineXml with the last node's font.
            foreach (string tt in ss.OrderBy(p=>p.Key).Select(p=>p.Value).ToList())
            {
                MultilineXml(tt, fontSize, newXml);
            }
            // Closes the section with a full-width dashed line, which is added even when the
            // template has no nodes.
            newXml.Add(CreatNewNode(new string('-', charWidth), fontSize));
        }
        #endregion

    }
}

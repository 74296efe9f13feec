/*
 * Builds the payment panel for a pay type code. CreatePayControl upper-cases the code and maps
 * each listed code to its PayBase subclass. It passes IsShowNo or IsMainScreen only to the panels
 * whose constructors take them. Any other code goes to CreatePayControlByName, which looks the
 * code up in BufferList's payment cache and chooses a panel by the configured name.
 */
using System;
using BravoVo.App_Code;

namespace BravoVo.UserControls.UserControlPay
{
    internal class PayMentFactory
    {
        /// <summary>
        /// 创建付款方式控件
        /// </summary>
        public static PayBase CreatePayControl(string PayTypeId, string IsShowNo, PayMentForm payMentForm,bool Retail_OpenYs, bool IsMainScreen)
        {
            Share.DebugLog("创建付款方式控件：" + PayTypeId, true);
            PayBase control;
            // Upper-casing lets "l" and "L" reach the same points panel.
            switch (PayTypeId.ToUpper())
            {
                case "A":
                    control = new PayRmb(payMentForm);
                    break;
                case "C":
                    control = new PayUnionPay(payMentForm, IsShowNo);
                    break;
                case "E":
                    control = new PayVip(payMentForm, IsMainScreen);
                    break;
                case "F":
                    control = new PayBusinessUnion(payMentForm);
                    break;
                case "V":
                    control = new PaySmallChange(payMentForm);
                    break;
                case "L":
                    control = new PayIntegral(payMentForm);
                    break;
                case "N":
                    control = new PayGiftCertificate(payMentForm, IsShowNo);
                    break;
                case "KQ":
                    control = new PayCoupon(payMentForm, IsShowNo);
                    break;
                case "G":
                    control = new PayNonStandardCurrency(payMentForm);
                    break;
                case "Z":
                    control = new PayWX(payMentForm);
                    break;
                case "P":
                    control = new PayZFB(payMentForm);
                    break;
                case "T":
                    control = new PayCredit(payMentForm);// <send type="5" TS="T" name="信用卡收款" />
                    break;         
                case "Y":
                    control = new PayOrderLessMoney(payMentForm);  //<send type="5" TS="Y" name="找零支付" />
                    break;
               case "S":
                   control = new PayCashOnDelivery(payMentForm);  //<send type="5" TS="S" name="货到付款" />
                    break;
                case "SB":
                    control = new PayOtherScanCode(payMentForm);  //<send type="5" TS="SB" name="第三方手机支付" />
                    break;
                // Three codes share PayUnion_SM, which receives the upper-cased code.
                case "YS":
                case "YL":
                case "SM":
                    control = new PayUnion_SM(payMentForm, PayTypeId.ToUpper());
                    break;
                case "WS":
                    // WS gets the same panel class as the name-based entries, created with false
                    // plus the upper-cased code and the screen flag.
                    control = new PayEvtatix(payMentForm, false, PayTypeId.ToUpper(),IsMainScreen);
                    break;
                default:
                    // The default passes the code as given, not upper-cased, so the cache lookup
                    // sees its original casing.
                    control = PayMentFactory.CreatePayControlByName(PayTypeId, IsShowNo, payMentForm); ;
                    break;
            }

            return control;
        }
        /// <summary>
        /// 依据付款配置名称，获得付款方式控件
        /// </summary>
        public static PayBase CreatePayControlByName(string PayTypeId, string IsShowNo, PayMentForm payMentForm)
        {
            PayBase control;
            switch (BufferList.GetCachedPaymentById(PayTypeId).Name)
            {
                case "享钱支付":
                    control = new PayEvtatix(payMentForm, false);
                    break;
                // This entry and the one above share PayEvtatix; only the boolean argument
                // differs.
                case "团购券":
                    control = new PayEvtatix(payMentForm, true);
                    break;
                case "微信现金券":
                    control = new PayWXCard(payMentForm);
                    break;
                default:
                    // Names without their own panel fall back on IsShowNo: "1" gives PayOther, any
                    // other value the bare PayBase.
                    if (IsShowNo == "1")
                    {
                        control = new PayOther(payMentForm);
                    }
                    else
                    {
                        control = new PayBase(payMentForm);
                    }
                    break;
            }
            return control;
        }


    }
}

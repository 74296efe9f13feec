/*
 * Lets a member pay from a stored small-change balance. The constructor fetches the member record
 * and sets theVip.SmallChange, either as a plain number or by decrypting the stored value and
 * rounding it to two decimals, then shows the card id and the balance. Control_Load proposes a
 * deduction no larger than that balance. Before_Save validates it and, when Retail_OpenYs is on,
 * either calls the prepayment API for a sale or fills YsReturnCardResult for a return.
 */
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.YSOrderYsApiHelper;
using CybeLix;
using JalnoVo;
using Quanerel.Core;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelroTor;
namespace BravoVo.UserControls.UserControlPay
{
    public partial class PaySmallChange : PayBase
    {
        public PaySmallChange(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
            VipClient vipClient = new VipClient();
            VipMEntity info = vipClient.GetVipBaseInfo(thePaymentForm.theVip.Id, User.loginKey);
            if (User.Retail_OpenYs)
            {
                thePaymentForm.theVip.SmallChange = BaseUtil.VarToFloat(info.SmallChange);
            }
            else
            {
                string str = StreamUtil.Decrypt(info.SmallChange, "YOUR_KEY");
                // A blank decrypted string yields 0; otherwise the value is formatted with two
                // decimals and parsed back, so "3.456" becomes 3.46.
                thePaymentForm.theVip.SmallChange = str.Trim() == "" ? 0 : BaseUtil.VarToFloat(BaseUtil.VarToFloat(str).ToString("f2"));
            }
            txtNum.ReadOnly = true;
            txtNum.Text = thePaymentForm.theVip.Id;
            lblBalance.Text = thePaymentForm.theVip.SmallChange.ToString("f2");
        }
        public override string GetCardId()
        {
            return thePaymentForm.theVip.Id;
        }

        public override void Control_Load()
        {
            if (BufferList.ErpSwitchTdo.lookRealAmount != 1)
            {
                double vipPoints = thePaymentForm.theVip.SmallChange;//会员拥有的积分
                double maxMoney = Math.Abs(BaseUtil.VarToFloat(thePaymentForm.TheOweAmt));
                // m keeps only the fractional digits of the owed amount as text: 35.6 gives "0.6",
                // while a whole amount like 35 has no '.' and gives "0".
                string m = maxMoney.ToString().Split('.').Length >= 2 ? "0." + maxMoney.ToString().Split('.')[1] : "0";
                double xsPoints = BaseUtil.VarToFloat(m);
                // With 35.60 owed, a balance of 50 proposes 35.60, a balance of 10 proposes only
                // the fraction 0.60, and a balance of 0.30 proposes 0.30.
                if (vipPoints > maxMoney)//会员拥有的积分大于最大积分
                {
                    Money = maxMoney.ToString("f2");
                }
                else if (vipPoints > xsPoints)//会员拥有的积分大于应付金额的小数
                {
                    Money = xsPoints.ToString("f2");
                }
                else
                {
                    Money = vipPoints.ToString("f2");
                }
            }
            else
            {
                Money = "";
            }
        }
        public override bool Before_Save()
        {
            if (BaseUtil.VarToStr(Money).Trim().Length >= 16)
            {
                return posPayEvtatix();
            }
            // Only one payment line with PayWay "V" may exist in the payment list.
            if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "V").Count() > 0)
            {
                thePaymentForm.ShowMessage("电子零钱已经存在于付款信息列表中...");
                return false;
            }
            bool isYE = true;
            // isYE is false for batch sales or a negative total; those skip the balance check and
            // the prepayment call and fill YsReturnCardResult below instead.
            if (thePaymentForm.theSellway == eSellway.Batch || BaseUtil.VarToFloat(thePaymentForm.TotalMoney) < 0)
            {
                isYE = false;
            }
            double deductAmt = BaseUtil.VarToFloat(Money);//本次抵扣的金额
            double fEnableY = thePaymentForm.theVip.SmallChange;
            // With a balance of 15 and a deduction of 20 the entry is rejected, and Money is reset
            // to 15.00 so the next attempt fits.
            if (isYE && deductAmt > fEnableY)
            {
                thePaymentForm.ShowMessage("电子零钱不足...");
                Money = fEnableY.ToString("f2");
                return false;
            }
            string strError = "";
            if (User.Retail_OpenYs && isYE)//零售 or 批发
            {
                YsVipPayResult resultModel = new YsVipPayResult();
                string card = txtNum.Text.Trim();
                bool avoidPayPwd = false;
                YsCardExVoByCardId obj = null;
                Share.Log("获取有数设置，看是否需要免密等相关设置", true);
                if (YsApiHelper.GetCardExVoByCardId(ref obj, ref strError))
                {
                    // Password-free payment is allowed when deductAmt in cents, e.g. 12.34 becomes 1234,
                    // is below maxMoney. It is also allowed when the store enables it and the card
                    // was swiped.
                    if (obj.avoidPayPwd == 1 && BaseUtil.VarToInt(Math.Round(deductAmt * 100, 0)) < obj.maxMoney)
                    {
                        avoidPayPwd = true;
                    }
                    if (obj.storeCashierAvoidPayPwd == 1 && thePaymentForm.theVip.IsSwipe)
                    {
                        avoidPayPwd = true;
                    }
                }
                bool rs = false;
                // The password dialog is skipped when password-free payment applies or the member
                // has no password; that call passes 2 for a swiped card and 1 otherwise, while the
                // password path always passes 1.
                if (avoidPayPwd || string.IsNullOrEmpty(thePaymentForm.theVip.Password))
                {
                    Share.Log("开始调用有数预付款接口", true);
                    rs = YsApiHelper.MemberNewRePay(thePaymentForm.SaveRetail.UniquenessStr, card, thePaymentForm.theVip.userId, 3, thePaymentForm.theVip.CardId,
                        thePaymentForm.SaveRetail.Amount, deductAmt, 0, "", 0, thePaymentForm.theVip.IsSwipe ? 2 : 1, ref resultModel, ref strError);
                    Share.Log("预付款调用完成", true);
                }
                else
                {
                    YSPassword frmPwd = new YSPassword();
                    if (frmPwd.ShowDialog() == DialogResult.OK)
                    {
                        Share.Log("开始调用有数预付款接口", true);
                        rs = YsApiHelper.MemberNewRePay(thePaymentForm.SaveRetail.UniquenessStr, card, thePaymentForm.theVip.userId, 3, thePaymentForm.theVip.CardId,
                           thePaymentForm.SaveRetail.Amount, deductAmt, 0, frmPwd.PassWord, 0, 1, ref resultModel, ref strError);
                        Share.Log("预付款调用完成", true);
                    }
                    else
                    {
                        YsPayCardResult = null;
                        thePaymentForm.ShowMessage("有数会员付款失败:未输入密码！");
                        return false;
                    }
                }
                // On success the API result replaces the local amount: payMoney is divided by 100
                // back to the currency scale used in the cents check, Money and deductAmt are
                // reset from it, and the label shows the balance minus that amount.
                if (rs)
                {
                    YsPayCardResult = resultModel;
                    YsPayCardResult.CardType = thePaymentForm.theVip.CardType;
                    Money = BaseUtil.VarToStr(resultModel.payMoney / 100);
                    deductAmt = BaseUtil.VarToFloat(Money);
                    lblBalance.Text = BaseUtil.VarToStr(thePaymentForm.theVip.SmallChange - BaseUtil.VarToFloat(resultModel.payMoney / 100, 2));
                }
                else
                {
                    thePaymentForm.ShowMessage("有数电子零钱付款失败" + ((string.IsNullOrEmpty(strError)) ? "" : (":" + strError)));
                    return false;
                }
            }
            // For a return no API is called here; the amount, card text, user id and card type are
            // only stored on YsReturnCardResult.
            if (User.Retail_OpenYs && !isYE)
            {
                YsReturnCardResult = new YsVipReturnResult();
                YsReturnCardResult.edMoney = deductAmt;
                YsReturnCardResult.entityCardNo = txtNum.Text.Trim();
                YsReturnCardResult.userId = thePaymentForm.theVip.userId;
                YsReturnCardResult.CardType = thePaymentForm.theVip.CardType;
            }
            return true;
        }
    }
}

/*
 * Payment panel that lets a member pay part of a sale with loyalty points turned into cash. The
 * constructor works out the points-per-yuan rate, the payable percentage and the largest amount
 * the points can cover. It shows these in labels and puts the proposal in Money, and
 * labIntegralAmt then doubles as the cap that Before_Save checks against. User.Retail_OpenYs picks
 * one of two modes throughout: one takes its rules from thePaymentForm.YsCarPro and charges
 * through YSOrderYsApiHelper, the other uses system settings and the member's assets from
 * VipForm.VipHelper. Control_Load sets Money from the amount still owed, and Before_Save validates
 * and, for Ys sales, performs the charge.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CybeLix;
using JalnoVo;
using Quanerel.Core;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayIntegral : PayBase
    {
        /// <summary>
        /// Cleared only when the Ys minimum spend is not met in the constructor; while false,
        /// Before_Save refuses every save.
        /// </summary>
        bool IsBefore = true;

        public PayIntegral(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
            // Read-only card field holding the member Id; Before_Save reads it back as the card id
            // for the Ys charge and compares it with theVip.Id before updating the member's
            // figures.
            txtNum.ReadOnly = true;
            txtNum.Text = this.thePaymentForm.theVip.Id;
            string Retail_IntegralChangeCash_Modulus = "0";//1元=xx积分
            double integralRatio = 0; //折现比例

            if (User.Retail_OpenYs)
            {
                integralRatio = thePaymentForm.YsCarPro.integralRuleVo.integralPayPercent.Value;
                // Points per yuan is payIntegral scaled by 100 over payIntegralMoney, e.g.
                // payIntegral 10 and payIntegralMoney 100 give 1000/100 = "10"; the "0.#" format
                // keeps at most one decimal.
                Retail_IntegralChangeCash_Modulus = ((thePaymentForm.YsCarPro.integralRuleVo.payIntegral.Value*100d)/thePaymentForm.YsCarPro.integralRuleVo.payIntegralMoney.Value).ToString("0.#");// 1元=xx积分
                lblBalance.Text = "1元=" + Retail_IntegralChangeCash_Modulus + "积分";
                labRatioName.Text = "比例:" + thePaymentForm.YsCarPro.integralRuleVo.integralPayPercent.Value.ToString() + "%";
                double YsConsumMin = thePaymentForm.YsCarPro.integralRuleVo.consumMin.Value / 100.00;
                double Retail_IntegralChangeCash_Limit = BaseUtil.VarToFloat(Retail_IntegralChangeCash_Modulus);  //当前積分最低折现数
                this.IsMoneyReadOnly = false;
            }
            else
            {
                Retail_IntegralChangeCash_Modulus = (BufferList.GetSysSettingById("Retail_IntegralChangeCash_Modulus")).Value;// 1元=xx积分
                lblBalance.Text = "1元=" + Retail_IntegralChangeCash_Modulus + "积分";
                // Placeholder text; for sales it is replaced further down by the member's
                // DiscountRatio.
                labRatioName.Text = "比例:100%";
                double Retail_IntegralChangeCash_Limit = BaseUtil.VarToFloat((BufferList.GetSysSettingById("Retail_IntegralChangeCash_Limit")).Value);  //当前積分最低折现数
            }

            // Returns skip the cap calculation, so labIntegralAmt keeps its designer value "0.00".
            if (thePaymentForm.theSellway != eSellway.Returned)
            {
                #region
                VipAssetsEntity model = VipForm.VipHelper.GetVipAssetsById(this.thePaymentForm.theVip.Id);    //从DB查询当前会员的最新积分
                // With no asset record the constructor stops here, leaving the cap label at
                // "0.00", so the cap check in Before_Save rejects a positive points amount.
                if (model == null)
                {
                    return;
                }
                double iBalance = model.Integral;//会员当前本店积分
                labIntegral.Text = Quanerel.Core.BaseUtil.VarToStr(iBalance);              //会员总积分
                double Retail_IntegralChangeCash_Limit = Quanerel.Core.BaseUtil.VarToFloat(Retail_IntegralChangeCash_Modulus);  //当前積分最低折现数
                // Read before Money is overwritten below, so the proposal never exceeds the amount
                // Money held on entry.
                double Retail_IntegralChangeCash_Mon = BaseUtil.VarToFloat(Money); //当前金额
                if (User.Retail_OpenYs)
                {
                    // The sale total is turned into cents to match consumMin, e.g. 12.34 becomes
                    // 1234; below the minimum, Money is cleared and IsBefore blocks saving.
                    int YsTotalMoney = (int)Math.Round(Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TotalMoney) * 100, 0);
                    if (YsTotalMoney < thePaymentForm.YsCarPro.integralRuleVo.consumMin.Value)
                    {
                        thePaymentForm.ShowMessage("付款金额不足，需" + (thePaymentForm.YsCarPro.integralRuleVo.consumMin.Value / 100.00).ToString("0.##") + "元起才可以使用...");
                        Money = "";
                        this.IsBefore = false;
                        return;
                    }
                }

                // Cash value of all points is the balance divided by points per yuan, e.g. 250
                // points at "100" give 2.5, floored to 2 outside Ys mode so only whole yuan are
                // offered.
                double m = iBalance / Retail_IntegralChangeCash_Limit;  //总计可折现金额
                if (!User.Retail_OpenYs)   //不开启有数
                {
                    m = Math.Floor(m);
                }

                if (!User.Retail_OpenYs)
                {
                     // Outside Ys mode the ratio comes from the member's asset record rather than
                     // the rule set.
                     integralRatio = model.DiscountRatio;
                }
                labRatioName.Text = "比例:" + BaseUtil.VarToStr(integralRatio) + "%";

                // The proposal is the smallest of three limits: the ratio share of the total, the
                // amount already in Money, and the points value m. E.g. a total of 80 at 50% gives
                // 40; with Money at 30 it drops to 30; with m at 2 the result is "2".
                var aamm = Math.Round(Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TotalMoney) * integralRatio / 100, 2);
                if (Retail_IntegralChangeCash_Mon <= aamm)
                {
                    aamm = Retail_IntegralChangeCash_Mon;
                }
                if (aamm > m)
                {
                    Money = m.ToString();
                }
                else
                {
                    Money = aamm.ToString();
                }

                // This label is the cap read back by both amount checks in Before_Save.
                labIntegralAmt.Text = Quanerel.Core.BaseUtil.VarToStr(Money);
                if (User.Retail_OpenYs)
                {
                    // Only Ys mode also pushes the proposal into the amount text box.
                    this.txtpayAmt.SetText(Money);
                }
                #endregion
            }
            // For Ys returns, an already listed payment of way "E" rules out points; here it only
            // warns, and Before_Save repeats the check and returns false.
            if (User.Retail_OpenYs && thePaymentForm.theSellway == eSellway.Returned) //退货单，且有数
            {
                var retailPays = thePaymentForm.RetailPayList.Where(t => t.PayWay == "E");
                if (retailPays.Count() > 0) //有储值卡
                {
                    thePaymentForm.ShowMessage("已进行退储值卡，不允许退积分折现");
                    return;
                }
            }

        }

        /// <summary>
        /// 获得卡号
        /// </summary>
        public override string GetCardId()
        {
            return this.thePaymentForm.theVip.Id;
        }

        /// <summary>
        /// 付款验证
        /// </summary>
        public override bool Before_Save()
        {
            if (!IsBefore)
            {
                return false;
            }
            bool IsPayMothed = false;
            // An amount of 16 or more characters is taken as a scanned code and routed to
            // posPayEvtatix instead of a points payment.
            if (Quanerel.Core.BaseUtil.VarToStr(Money).Trim().Length >= 16)   // 扫码
            {
                return IsPayMothed = posPayEvtatix();
            }
            // Only one points line ("L") may exist in RetailPayList, so adding it a second time is
            // rejected.
            if (this.thePaymentForm.RetailPayList.Where(t => t.PayWay == "L").Count() > 0)
            {
                thePaymentForm.ShowMessage("积分折现已经存在于付款信息列表中...");
                return false;
            }

            double amtMoney;
            amtMoney = BaseUtil.VarToFloat(Money);

            // A zero amount is refused without a message.
            if (amtMoney == 0)
            {
                return false;
            }
            string remark = "";
            if (User.Retail_OpenYs && thePaymentForm.theSellway == eSellway.Returned) //退货单，且有数
            {
                var retailPays = thePaymentForm.RetailPayList.Where(t => t.PayWay == "E");
                if (retailPays.Count() > 0) //有储值卡
                {
                    thePaymentForm.ShowMessage("已进行退储值卡，不允许退积分折现");
                    return false;
                }
            }

            VipAssetsEntity model;
            if (this.thePaymentForm.theSellway != eSellway.Returned)
            {
                #region
                // The cap comes from the label filled by the constructor; an excess resets Money
                // to the cap so the user can confirm again.
                double Realmaxou = BaseUtil.VarToFloat(this.labIntegralAmt.Text);//折现金额
                if (amtMoney > Realmaxou)
                {
                    thePaymentForm.ShowMessage("当前折现金额最多只能支付" + Realmaxou.ToString() + "元，" + Realmaxou.ToString() + "是最大折现金额");
                    Money = Realmaxou.ToString();
                    return false;
                }
                if (User.Retail_OpenYs)
                {
                    YsVipPayResult ysVipPayCardResult = new YsVipPayResult();
                    string cardId = txtNum.Text.Trim();
                    bool IsExem = false;
                    YsCardExVoByCardId ysCardExVoByCardId = null;
                    // The password is skipped when the card allows it and the charge in cents is
                    // below maxMoney (e.g. 12.50 gives 1250), or when the store allows it for a
                    // swiped card; if the lookup fails, neither rule applies.
                    if (YSOrderYsApiHelper.YsApiHelper.GetCardExVoByCardId(ref ysCardExVoByCardId,ref remark))
                    {
                        if (ysCardExVoByCardId.avoidPayPwd == 1
                            && (int)(Math.Round(amtMoney * 100, 0)) < ysCardExVoByCardId.maxMoney)
                        {
                            IsExem = true;
                        }
                        if (ysCardExVoByCardId.storeCashierAvoidPayPwd == 1 && thePaymentForm.theVip.IsSwipe == true)
                        {
                            IsExem = true;
                        }
                    }
                    // Card type "2", an exemption or a member without a password pays directly,
                    // flagging a swipe with 2; otherwise a YSPassword dialog collects the
                    // password, and cancelling it aborts the payment.
                    if (thePaymentForm.theVip.CardType == "2" || IsExem || String.IsNullOrEmpty(thePaymentForm.theVip.Password))
                    {
                        IsPayMothed = YSOrderYsApiHelper.YsApiHelper.MemberNewRePay(thePaymentForm.SaveRetail.UniquenessStr, cardId, thePaymentForm.theVip.userId, (int)4, thePaymentForm.theVip.CardId, thePaymentForm.SaveRetail.Amount, amtMoney, 0, "", 1, thePaymentForm.theVip.IsSwipe ? 2 : 1, ref ysVipPayCardResult, ref remark);
                    }
                    else
                    {
                        var ypw = new YSPassword();
                        if (ypw.ShowDialog() == DialogResult.OK)
                        {
                            IsPayMothed = YSOrderYsApiHelper.YsApiHelper.MemberNewRePay(thePaymentForm.SaveRetail.UniquenessStr, cardId, thePaymentForm.theVip.userId, (int)4, thePaymentForm.theVip.CardId, thePaymentForm.SaveRetail.Amount, amtMoney, 0, ypw.PassWord, 1, 1, ref ysVipPayCardResult, ref remark);
                        }
                        else
                        {
                            YsPayCardResult = null;
                            thePaymentForm.ShowMessage("有数会员积分付款失败:未输入密码！");
                            return false;
                        }
                    }
                    if (IsPayMothed)
                    {
                        YsPayCardResult = ysVipPayCardResult;
                        // Money is replaced by the amount the service actually charged, converted
                        // from cents, and the balance label now shows the remaining stored balance
                        // instead of the rate text.
                        Money = BaseUtil.VarToStr(YsPayCardResult.payMoney / 100.00);
                        amtMoney = BaseUtil.VarToFloat(Money);
                        lblBalance.Text = Quanerel.Core.BaseUtil.VarToStr(BaseUtil.VarToFloat(YsPayCardResult.currentMoney / 100.00, 2));
                        if (thePaymentForm.theVip != null && cardId == BaseUtil.VarToStr(thePaymentForm.theVip.Id, "").Trim())
                        {
                            thePaymentForm.theVip.Balance = BaseUtil.VarToFloat(YsPayCardResult.currentMoney / 100.00, 2);
                            // Member points become currentintegrationB minus useIntegration, and
                            // the cap label drops to 0, so this control rejects a further positive
                            // amount.
                            thePaymentForm.theVip.Integral = BaseUtil.VarToFloat(YsPayCardResult.currentintegrationB - BaseUtil.VarToFloat(YsPayCardResult.useIntegration, 2), 2);
                            labIntegral.Text = Quanerel.Core.BaseUtil.VarToStr(thePaymentForm.theVip.Integral);
                            labIntegralAmt.Text = Quanerel.Core.BaseUtil.VarToStr(0);
                        }

                        return true;
                    }
                    else
                    {
                        YsPayCardResult = null;
                        thePaymentForm.ShowMessage("有数会员积分付款失败" + (String.IsNullOrEmpty(remark)? "" : ":"+remark));
                        return false;
                    }
                }
                // Reached only outside Ys mode, since the Ys branch always returns; the balance is
                // read again here.
                model = VipForm.VipHelper.GetVipAssetsById(this.thePaymentForm.theVip.Id);    //从DB查询当前会员的最新积分
                if (model == null)
                {
                    return false;
                }
                double iBalance = model.Integral;//会员当前积分
                double Retail_IntegralChangeCash_Limit = Quanerel.Core.BaseUtil.VarToFloat((BufferList.GetSysSettingById("Retail_IntegralChangeCash_Limit")).Value);  //当前積分最低折现数
                // Members below the minimum points setting cannot pay with points at all, and
                // Money is cleared.
                if (iBalance < Retail_IntegralChangeCash_Limit)
                {
                    thePaymentForm.ShowMessage("积分不足，需" + Retail_IntegralChangeCash_Limit.ToString() + "积分起才可以使用...");
                    Money = "";
                    return false;
                }
                double maxou = Quanerel.Core.BaseUtil.VarToFloat(this.labIntegralAmt.Text);
                if (amtMoney > maxou)
                {
                    thePaymentForm.ShowMessage("当前会员积分最多只能支付" + maxou.ToString() + "元...");
                    Money = maxou.ToString();
                    return false;
                }
                #endregion
            }
            if (User.Retail_OpenYs && thePaymentForm.theSellway == eSellway.Returned) //退货单，且有数
            {
                if ((!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))) //有储值卡
                {
                    // For Ys returns with a voucher, the refund cap is what the member paid minus
                    // what was already returned, e.g. 100 - 30 = 70.
                    var maxxao = Math.Round(this.thePaymentForm.VipOrderMoney - this.thePaymentForm.VipReturnMoney,2);
                    if (amtMoney > maxxao)
                    {
                        thePaymentForm.ShowMessage("当前折现金额最多只能折现" + maxxao.ToString() + "元，" + maxxao.ToString() + "是最大折现金额");
                        Money = maxxao.ToString();
                        return false;
                    }
                }
            }



            int YsPay = 1;//正单传1，反单传-1;
            // A return or a negative total marks a reverse transaction; in Ys mode the refund is
            // only recorded in YsReturnIntegral with the member and amount, and saving goes ahead.
            if (thePaymentForm.theSellway == eSellway.Returned || BaseUtil.VarToFloat(this.thePaymentForm.TotalMoney) < 0)
            {
                YsPay = -1;
            }
            if (User.Retail_OpenYs && YsPay == -1)
            {
                YsReturnIntegral = new YsVipReturnResult()
                {
                    userId = this.thePaymentForm.theVip.userId,
                    currentMoney = amtMoney
                };
            }
            return true;
        }

        /// <summary>
        /// Clears the amount when lookRealAmount is 1, the same check Control_Load makes first.
        /// </summary>
        private void PayIntegral_Load(object sender, EventArgs e)
        {
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
                return;
            }
        }

        public override void Control_Load()
        {
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
                return;
            }
            if (User.Retail_OpenYs && thePaymentForm.theSellway == eSellway.Returned) //退货单，且有数
            {
                if ((!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))) //有储值卡
                {
                    var paylist_count = thePaymentForm.RetailPayList.Count;
                    // The first load proposes the absolute sale amount capped at VipOrderMoney,
                    // e.g. an amount of -120 with VipOrderMoney 80 gives "80"; later loads cap the
                    // remaining owed amount the same way.
                    if (paylist_count == 0)//付款信息   首次加载
                    {
                        Money = Math.Abs(thePaymentForm.SaveRetail.Amount) > thePaymentForm.VipOrderMoney ?
                            thePaymentForm.VipOrderMoney.ToString() : Math.Abs(thePaymentForm.SaveRetail.Amount).ToString();
                        return;
                    }
                    if (paylist_count > 0)//付款信息   非首次加载
                    {
                        var thisMaout = Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TheOweAmt.Replace("-", ""));
                        Money = Math.Abs(thisMaout) > thePaymentForm.VipOrderMoney ? thePaymentForm.VipOrderMoney.ToString() : Math.Abs(thisMaout).ToString();
                        return;
                    }
                }
            }
            // Otherwise the owed amount is used with its minus sign stripped, e.g. "-25.5" becomes
            // "25.5".
            Money = thePaymentForm.TheOweAmt.Replace("-", "");
        }
    }
}

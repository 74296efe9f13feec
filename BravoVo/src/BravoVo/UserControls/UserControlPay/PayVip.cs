/*
 * Runs the stored-value card payment panel of the payment form: it finds a member card, works out
 * how much of the card's principal and gift balance may go toward the amount owed, and checks and
 * commits the payment when the form saves. A card is looked up by UseSnCard at construction, which
 * reuses the member already on the form, or by ReadVipCard from the F10 button, Enter or KeyAdd.
 * Both fill txtNum, the balance labels, Money, PayPresentAmt and PayCard, and Before_Save later
 * reads them. Most methods split on User.Retail_OpenYs: when set, payment goes through
 * YSOrderYsApiHelper and fills YsPayCardResult, and refunds fill YsReturnCardResult; otherwise the
 * balance is checked against server data, or read from and written to an IC card through
 * ICCardService. Amounts already paid by the card are recomputed each time from
 * thePaymentForm.RetailPayList lines with PayWay "E" and the same card id.
 */
using JalnoVo;
using DorraVik;
using CybeLix;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.Common;
using VelleVel;
using BravoVo.MenuSetting;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayVip : PayBase
    {
        /// <summary>
        /// System settings read once in the constructor, and only when Retail_OpenYs is off. In
        /// that mode they stay empty, so every comparison against "0" or "1" below is false.
        /// Vip_ICBalance_Flag and VipUseICCardMustSwingCard decide whether an IC card (CardFlag
        /// "2") is re-read and rewritten at save, and whether its earlier pay lines count against
        /// the balance.
        /// </summary>
        string RetailPay_Vip_ReaderCardFlag = "";
        string Vip_ICBalance_Flag = "";
        string VipUseICCardMustSwingCard = "";
        /// <summary>
        /// 储值卡
        /// </summary>
        JalnoVo.Vip PayCard = new JalnoVo.Vip();
        /// <summary>
        /// When false, the member password dialog (ValidateSnPwd) is skipped in both UseSnCard and
        /// ReadVipCard.
        /// </summary>
        bool _isMainScreen = true;
        /// <summary>
        /// 卡号分类(1、添加会员||2、IC卡||3、身份证||4、其他)
        /// </summary>
        public string UserCardIdFlag = "";
        /// <summary>
        /// Order matters here. State is cleared, settings are read and the read-only rule is
        /// applied. Then UseSnCard runs, and it can open the card dialog or the password dialog
        /// before the constructor returns; BtnIC is wired only after that. In Retail_OpenYs mode a
        /// refund or negative total then caps Money at VipOrderMoney: Money 80.00 with
        /// VipOrderMoney 50 becomes "50.00".
        /// </summary>
        public PayVip(PayMentForm payMentForm, bool IsMainScreen = true)
            : base(payMentForm)
        {
            InitializeComponent();

            YsPayCardResult = null;
            PayCard = null;
            // Stores the payment form in a static field of RetailPages, so code reading
            // RetailPages.retailPayMentForm gets the form that created this panel.
            BravoVo.RetailPos.RetailPages.retailPayMentForm = payMentForm;
            this._isMainScreen = IsMainScreen;
            // PayPresentAmt is the part of the payment taken from the gift balance. It starts at
            // zero, is filled by the lookup methods and is recomputed in Before_Save.
            PayPresentAmt = 0;

            if (!User.Retail_OpenYs)
            {
                //获取系列都是启动加载
                RetailPay_Vip_ReaderCardFlag = BufferList.GetSysSettingById("RetailPay_Vip_ReaderCardFlag").Value;
                Vip_ICBalance_Flag = BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value;
                VipUseICCardMustSwingCard = BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value;
            }
            else
            {
                YsPayCardResult = null;
                YsReturnCardResult = null;
            }

            // Applied before UseSnCard fills Money. It only ever sets IsMoneyReadOnly and never
            // clears it.
            this.SetMoneyReadOnly();

            // Either uses the member already attached to the payment form or opens the card input
            // dialog. It fills the Money value that the return cap below compares against.
            UseSnCard();
            BtnIC.KeyClick = new Action(this.ReadVipCard);
            if (User.Retail_OpenYs && payMentForm != null)
            {
                if (thePaymentForm.theSellway == eSellway.零售退货 || thePaymentForm.TotalMoney.VarToFloat() < 0)
                {
                    double VipOrderMoney = 0; //获取当前储值卡支付的小票金额最大值
                    VipOrderMoney = thePaymentForm.VipOrderMoney;
                    // Money is a string, so VarToFloat converts it for the comparison, and the cap
                    // is written back with two decimals.
                    if (VipOrderMoney < this.Money.VarToFloat())
                    {
                        Money = VipOrderMoney.ToString("f2");
                    }
                }
            }

            if (User.Retail_OpenYs)
            {
                //因为储值卡是先清算赠送金再清算本金的。所以退款时，不允许做退积分折现的业务，否则本金退款可能会导致部分积分折现退款不成功，数据无法对齐
                if (thePaymentForm.theSellway == eSellway.零售退货)
                {
                    // Returning here only ends the constructor, and the panel is still built and
                    // shown. Before_Save repeats the same check and returns false, and that return
                    // is what blocks the refund.
                    var PointDiscountCount = base.thePaymentForm.RetailPayList.Where(t => t.PayWay == "L").Count();
                    if (PointDiscountCount > 0)
                    {
                        base.thePaymentForm.ShowMessage("已进行退积分折现，不允许退储值卡");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The spendable balance as shown in lblBalance. Before_Save overwrites it with the balance
        /// left after the payment, and the non-Ys path reads it back through this property.
        /// </summary>
        public string Ye
        {
            get { return lblBalance.Text; }
        }
        /// <summary>
        /// Formats with two decimals: 12.5 shows as "12.50".
        /// </summary>
        public void SetBalance(double Balance)
        {
            lblBalance.Text = Balance.ToString("f2");
        }

        /// <summary>
        /// The card id used for the pay line is whatever txtNum holds. The lookup methods set it to
        /// the member Id, and IsCanUseCard and CheckReturnToPayVip clear it on most rejections.
        /// </summary>
        public override string GetCardId()
        {
            return txtNum.Text;
        }

        /// <summary>
        /// In non-Ys sale mode with no balance, the focus goes to the read-card button so another
        /// card can be read. Otherwise the amount box is selected for editing.
        /// </summary>
        public override void DefaultFocus()
        {
            if (!User.Retail_OpenYs && lblBalance.Text.VarToFloat() <= 0 && thePaymentForm.theSellway == eSellway.零售)
            {
                BtnIC.Focus();
            }
            else
            {
                SelectTxt();
            }
        }


        /// <summary>
        /// Enter re-reads a card; it does not confirm the amount.
        /// </summary>
        public override void OnEnterKeyAction()
        {
            ReadVipCard();
        }

        /// <summary>
        /// Checks run in a fixed order: amount, card number and balance text, refund bans and
        /// limits, the gift-amount cap, then the mode-specific payment or refund. A false return
        /// leaves the pay line unsaved. In Retail_OpenYs sale mode a true return means
        /// MemberNewRePay succeeded and YsPayCardResult holds its result. Every exception is
        /// logged, shown and turned into false.
        /// </summary>
        public override bool Before_Save()
        {
            try
            {
                // A value of 16 or more characters is handed to posPayEvtatix instead of going through
                // the card checks below.
                if (Quanerel.Core.BaseUtil.VarToStr(Money).Trim().Length >= 16)
                {
                    return posPayEvtatix();
                }

                // Zero and negative amounts are refused, so refunds also enter a positive Money.
                // The direction comes from isValue below.
                if (Money.VarToFloat() <= 0)
                {
                    thePaymentForm.ShowMessage("请正确输入付款金额...");
                    return false;
                }
                if (txtNum.Text == "")
                {
                    thePaymentForm.ShowMessage("请输入卡号...");
                    return false;
                }
                // Only an empty text is refused. A shown balance of "0" does not fail this test.
                if (lblBalance.Text == "")
                {
                    thePaymentForm.ShowMessage("余额为空，不能付款...");
                    return false;
                }

                if (User.Retail_OpenYs)
                {
                    //因为储值卡是先清算赠送金再清算本金的。所以退款时，不允许做退积分折现的业务，否则本金退款可能会导致部分积分折现退款不成功，数据无法对齐
                    if (thePaymentForm.theSellway == eSellway.零售退货)
                    {
                        var PointDiscountCount = base.thePaymentForm.RetailPayList.Where(t => t.PayWay == "L").Count();
                        if (PointDiscountCount > 0)
                        {
                            base.thePaymentForm.ShowMessage("已进行退积分折现，不允许退储值卡");
                            return false;
                        }
                    }
                }

                //计算储值卡赠送限额
                if (User.Retail_OpenYs)
                {
                    // In Retail_OpenYs mode the usable gift amount is recomputed from the current
                    // RetailPayList. In the other mode the value set at lookup or by
                    // After_InsertPayWay is kept.
                    PayPresentAmt = GetUsableVipAmtYs(PayCard);
                }

                // The gift portion can never exceed the payment: PayPresentAmt 30 with Money 20
                // gives PayPresentAmt 20.
                if (Money.VarToFloat() < PayPresentAmt)
                {
                    PayPresentAmt = Money.VarToFloat();
                }

                // This applies to sales only, not returns or stored-value refunds. The balance
                // test fires only while TheOweAmt is above zero, so a payment made when nothing or
                // less than nothing is owed is not stopped here.
                if (!User.Retail_OpenYs && thePaymentForm.theSellway != eSellway.零售退货 && thePaymentForm.theSellway != eSellway.储值退款)
                {
                    decimal currOwe = Convert.ToDecimal(thePaymentForm.TheOweAmt);
                    if (Money.VarToFloat() > lblBalance.Text.VarToFloat() && currOwe > 0)
                    {
                        thePaymentForm.ShowMessage("付款金额不能大于储值卡余额...");
                        return false;
                    }
                }

                if (thePaymentForm.theSellway == eSellway.零售退货)
                {
                    // The voucher of the original receipt. With no voucher, neither refund cap
                    // below is applied.
                    string VoucherId = thePaymentForm.SaveRetail.VoucherId;
                    if (User.Retail_OpenYs && !string.IsNullOrEmpty(VoucherId))
                    {
                        // The Ys refund cap is what was paid by card on the original order minus
                        // what has already been refunded: 200 paid and 50 returned allows at most
                        // 150. When Money is over the cap it is reset to the cap, so the next save
                        // can go through at that value.
                        double maxRefund = Math.Round(base.thePaymentForm.VipOrderMoney - base.thePaymentForm.VipReturnMoney, 2);
                        if (Money.VarToFloat() > maxRefund)
                        {
                            thePaymentForm.ShowMessage("超过储值卡可退限额，当前储值卡最多可退金额为" + maxRefund.ToString() + "元，" + maxRefund.ToString() + "是最大可退金额");
                            Money = maxRefund.ToString();
                            return false;
                        }
                    }
                    if (!User.Retail_OpenYs && !string.IsNullOrEmpty(VoucherId))
                    {
                        // Non-Ys cap: the card ("E") amounts of the original voucher come from the
                        // local database first. When the voucher is not stored locally they come
                        // from the server, which needs a network connection.
                        RetailBLL BLLRetail = new RetailBLL();
                        double VipOrderMoney = 0;
                        double VipReturnMoney = 0;
                        List<RetailPay> listPay = BLLRetail.GetRetailPayById(VoucherId);
                        if (listPay != null && listPay.Any())
                        {
                            VipOrderMoney = BLLRetail.GetRetailPay(VoucherId, new List<string>{ "E" });
                            VipReturnMoney = BLLRetail.GetRetailPayReturn(VoucherId, new List<string> { "E" });
                        }
                        else
                        {
                            if (!MainMenuForm.isInternet)
                            {
                                thePaymentForm.ShowMessage("断网状态不可以跨机器退款...");
                                return false;
                            }

                            RetailClient clientRetail = new RetailClient();
                            VipOrderMoney = clientRetail.GetRetailPayById(VoucherId).Where(s => s.PayWay.Trim() == "E").ToList().Sum(s => Convert.ToDouble(s.PayAmt));
                            VipReturnMoney = clientRetail.GetReturnPayListById(VoucherId).Where(s => s.PayWay.Trim() == "E").ToList().Sum(s => Convert.ToDouble(s.PayAmt));
                        }

                        // Card lines already on this refund. Math.Abs in the check below counts
                        // them the same whether they are stored with a positive or a negative
                        // sign.
                        double currentPayAmount = 0;
                        if (thePaymentForm.RetailPayList != null && thePaymentForm.RetailPayList.Any())
                        {
                            currentPayAmount = Math.Round(thePaymentForm.RetailPayList.Where(s => s.PayWay.Trim() == "E").Sum(s => s.PayAmt), 2);
                        }

                        // Example: original card payments 200, already returned 50, and a line of
                        // 30 already on this refund. Entering 130 gives 130 + 30 = 160 > 150 and
                        // is refused, while 120 passes.
                        if (Math.Round(Money.VarToFloat() + Math.Abs(currentPayAmount), 2) > Math.Round(VipOrderMoney - Math.Abs(VipReturnMoney), 2))
                        {
                            thePaymentForm.ShowMessage("超过储值卡可退限额，本单最大储值卡可退金额为" + Math.Round(VipOrderMoney - Math.Abs(VipReturnMoney), 2).ToString() + "...");
                            return false;
                        }
                    }
                }



                // Direction of the payment: -1 for returns and negative totals, 1 otherwise. It
                // chooses the prepay or refund branch in Retail_OpenYs mode and signs the amount
                // passed to GetVipLimitAmt, which skips the limit for negative values.
                int isValue = 1;
                if (thePaymentForm.theSellway == eSellway.零售退货 || thePaymentForm.TotalMoney.VarToFloat() < 0)
                {
                    isValue = -1;
                }

                #region 支付

                if (User.Retail_OpenYs && isValue == 1)
                {
                    //预付款请求返回
                    JalnoVo.YsVipPayResult vipPayResult = new JalnoVo.YsVipPayResult();
                    string msg = "";
                    // The number in txtNum is sent as the member id. It also decides below whether
                    // the form's current member gets its balance and points updated.
                    string ysvipId = this.txtNum.Text.Trim();
                    bool avoidPayPwd = false;
                    YsCardExVoByCardId cardExVo = null;
                    Share.Log("获取有数设置，看是否需要免密等相关设置", true);
                    // Card settings fetched here can waive the password in two ways: a
                    // small-amount waiver, or a waiver for a swiped card at the cashier.
                    if (YSOrderYsApiHelper.YsApiHelper.GetCardExVoByCardId(ref cardExVo, ref msg))
                    {
                        // maxMoney is compared in hundredths: Money 12.34 becomes 1234, and the
                        // waiver holds when 1234 < maxMoney.
                        if (cardExVo.avoidPayPwd == 1 && Math.Round(Money.VarToFloat() * 100, 0) < cardExVo.maxMoney)
                        {
                            avoidPayPwd = true;
                        }
                        if (cardExVo.storeCashierAvoidPayPwd == 1 && PayCard.IsSwipe)
                        {
                            avoidPayPwd = true;
                        }
                    }
                    #region 请求预付款
                    bool bolRes = false;
                    // CardType "2" is sent as source type 2 and every other type as 1. For type
                    // "2" both waivers are cancelled, and only its own isPwd flag decides whether
                    // a password is asked. Other types skip the password when a waiver holds or
                    // their Password is empty.
                    int sourceType = PayCard.CardType == "2" ? 2 : 1;
                    if (PayCard.CardType == "2")
                    {
                        avoidPayPwd = false;
                    }
                    //会员为IC卡直接过000
                    if ((PayCard.CardType == "2" && !PayCard.isPwd) || avoidPayPwd || PayCard.CardType != "2" && string.IsNullOrEmpty(PayCard.Password))
                    {
                        Share.Log("开始调用有数预付款接口", true);
                        // Sends the receipt's unique string, the member and card ids, the order
                        // amount, this payment and its gift part. Without a password the last
                        // argument is 2 for a swiped card and 1 otherwise; the password path below
                        // always sends 1.
                        bolRes = YSOrderYsApiHelper.YsApiHelper.MemberNewRePay(thePaymentForm.SaveRetail.UniquenessStr, ysvipId, PayCard.userId, sourceType, PayCard.CardId, thePaymentForm.SaveRetail.Amount, this.Money.VarToFloat(), this.PayPresentAmt, "", 0, (PayCard.IsSwipe ? 2 : 1), ref vipPayResult, ref msg);
                        Share.Log("预付款调用完成", true);
                    }
                    else
                    {
                        // The entered password is passed to MemberNewRePay. Cancelling the dialog
                        // clears YsPayCardResult and refuses the save.
                        YSPassword passWordForm = new YSPassword();
                        if (passWordForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Share.Log("开始调用有数预付款接口", true);
                            bolRes = YSOrderYsApiHelper.YsApiHelper.MemberNewRePay(thePaymentForm.SaveRetail.UniquenessStr, ysvipId, PayCard.userId, sourceType, PayCard.CardId, thePaymentForm.SaveRetail.Amount, this.Money.VarToFloat(), this.PayPresentAmt, passWordForm.PassWord, 0, 1, ref vipPayResult, ref msg);
                            Share.Log("预付款调用完成", true);
                        }
                        else
                        {
                            YsPayCardResult = null;
                            thePaymentForm.ShowMessage("有数会员付款失败:未输入密码！");
                            return false;
                        }
                    } 
                    #endregion

                    if (bolRes)
                    {
                        // The API works in hundredths, so giveMoney and currentMoney are divided
                        // by 100: a currentMoney of 15050 means a balance of 150.5. The form's
                        // member object is updated only when it is the same card that paid.
                        YsPayCardResult = vipPayResult;
                        YsPayCardResult.CardType = PayCard.CardType;
                        this.PayPresentAmt = vipPayResult.giveMoney / 100d;

                        this.lblBalance.Text = (vipPayResult.currentMoney / 100d).VarToFloat(2).VarToStr();
                        if (base.thePaymentForm.theVip != null && ysvipId == base.thePaymentForm.theVip.Id.VarToStr("").Trim())
                        {
                            base.thePaymentForm.theVip.Balance = (vipPayResult.currentMoney / 100d).VarToFloat(2);
                            // The member's points become the returned currentintegrationB plus
                            // useIntegration, rounded to two decimals.
                            base.thePaymentForm.theVip.Integral = (vipPayResult.currentintegrationB + vipPayResult.useIntegration.VarToFloat(2)).VarToFloat(2);
                        }

                    }
                    else
                    {
                        // A failed prepay clears any earlier result so it is not kept, and shows
                        // the returned message, or an empty one if there is none.
                        YsPayCardResult = null;
                        thePaymentForm.ShowMessage(string.IsNullOrEmpty(msg) ? "" : msg);
                        return false;
                    }
                }

                //退款请求
                if (User.Retail_OpenYs && isValue == -1 )
                {
                    // Refunds in Retail_OpenYs mode need the network because the original pay
                    // records are fetched from the server.
                    if (!MainMenuForm.isInternet)
                    {
                        thePaymentForm.ShowMessage("断网不允许会员退款");
                        return false;
                    }
                    string ysvipId = this.txtNum.Text.Trim();
                    PaymentClient payClient = new PaymentClient();
                    List<RetailPayEntity> entityList = payClient.GetRetailPayListById(thePaymentForm.SaveRetail.VoucherId);
                    if (entityList == null || entityList.Count < 1)
                    {
                        thePaymentForm.ShowMessage("未获取到当前会员的付款记录");
                        return false;
                    }

                    // Only lines from the original sale (SellWay "A") paid with E, V or L by this
                    // same card allow the card to be refunded.
                    List<RetailPayEntity> entityYsList = entityList.Where(x => (x.PayWay.VarToStr("").Trim() == "E" || x.PayWay.VarToStr("").Trim() == "V" || x.PayWay.VarToStr("").Trim() == "L") && x.CardId.VarToStr("").Trim() == ysvipId && x.SellWay == "A").ToList();
                    if (entityYsList == null || entityYsList.Count < 1)
                    {
                        thePaymentForm.ShowMessage("未获取到当前会员的付款记录");
                        return false;
                    }

                    // No remote call happens here. The refund is only described in
                    // YsReturnCardResult, with Money and PayPresentAmt in currency units rather
                    // than hundredths.
                    this.YsReturnCardResult = new YsVipReturnResult();
                    this.YsReturnCardResult.currentMoney = this.Money.VarToFloat();
                    this.YsReturnCardResult.entityCardNo = this.txtNum.Text.Trim();
                    this.YsReturnCardResult.userId = this.PayCard.userId;
                    this.YsReturnCardResult.giveMoney = PayPresentAmt;
                    this.YsReturnCardResult.CardType = PayCard.CardType;

                }

                // Non-Ys mode has two paths. An IC card whose balance is kept on the card (flag
                // "2", swipe required, Vip_ICBalance_Flag "0") is read, checked and rewritten
                // here. Every other card is checked against the balance from the server.
                if (!User.Retail_OpenYs)
                {
                    if (UserCardIdFlag == "2" && VipUseICCardMustSwingCard != "0" && Vip_ICBalance_Flag == "0")
                    {
                        ReturnICCard d = new ReturnICCard();
                        // ReaderCard(false) reads the card now. It must be the card whose number
                        // is shown, so a different card placed between lookup and save is refused.
                        d = ICCardService.ReaderCard(false);
                        if (d == null)
                        {
                            thePaymentForm.ShowMessage("会员卡不存在...");
                            return false;
                        }
                        if (d.Id != txtNum.Text)
                        {
                            thePaymentForm.ShowMessage("会员卡与显示卡号不同,请重新刷卡...");
                            return false;
                        }
                        // GetVipLimitAmt returns -1 when the payment fits the card's spending
                        // limit. Any value of 0 or more is the remaining allowance and means this
                        // payment goes over it.
                        double RemingAmt = GetVipLimitAmt(d.Id, UserCardIdFlag, Money.VarToFloat() * isValue);
                        if (RemingAmt >= 0)
                        {
                            thePaymentForm.ShowMessage("超过储值卡使用限额，本单最大可用金额为" + RemingAmt + "...");
                            return false;
                        }
                        // The amount is subtracted for sales and added for 零售退货 and 盘盈盘亏. A card
                        // balance of 100 with Money 30 gives 70 on a sale and 130 on a return.
                        // IsCanExit is set false once the new balance has been written to the
                        // card.
                        d.Balance = d.Balance - ((thePaymentForm.theSellway == eSellway.零售退货 || thePaymentForm.theSellway == eSellway.盘盈盘亏) ? -1 : 1) * Money.VarToFloat();
                        ICCardService.WriteCard(d);
                        thePaymentForm.IsCanExit = false;
                        lblBalance.Text = d.Balance.ToString("f2");
                        // For 账户往来 and 盘盈盘亏 the log uses a fixed label in place of SaveRetail.Id.
                        Share.Log((((thePaymentForm.theSellway == eSellway.账户往来 || thePaymentForm.theSellway == eSellway.盘盈盘亏) ? "门店收支" : thePaymentForm.SaveRetail.Id) + "--IC卡付款:" + Money.VarToFloat() + ";余额:" + d.Balance));
                    }
                    else
                    {
                        Vip vipM = new Vip();

                        string vipId = txtNum.Text.Trim();

                        if (MainMenuForm.isInternet)
                        {
                            // Offline the lookup is skipped and vipM stays a new empty Vip, so the
                            // labels keep their values. Online, a member that isn't found ends the
                            // save without a message.
                            vipM = BravoVo.VipForm.VipHelper.GetVipByMobileOrId(vipId, "", VipQueryEnum.ById);
                            if (vipM == null)
                            {
                                return false;
                            }
                        }
                        if (vipM != null && !string.IsNullOrEmpty(vipM.Id))
                        {
                            double PresentAmt = GetUsableVipAmt(vipM);
                            // The spendable balance is the principal (Balance minus
                            // PresentBalance) plus the gift amount usable on this order.
                            lblBalance.Text = (vipM.Balance - vipM.PresentBalance + PresentAmt).ToString("f2");
                            lblBalanceShow.Text = PresentAmt.ToString("f2");
                            txtVipBalance.Text = vipM.Balance.ToString("f2");
                        }
                        double RemingAmt = GetVipLimitAmt(vipM.Id, vipM.CardFlag, Money.VarToFloat() * isValue);
                        if (RemingAmt >= 0)
                        {
                            thePaymentForm.ShowMessage("超过储值卡使用限额，本单最大可用金额为" + RemingAmt + "...");
                            return false;
                        }

                        // Principal already spent by this card on earlier pay lines of the
                        // receipt. Together with this payment it is taken off the balance just
                        // shown.
                        double currentPayAmount = GetVipPayAmt(vipM.Id, vipM.CardFlag);

                        // Example: Balance 300, PresentBalance 50 and usable gift 20 show 270.
                        // With 100 already paid and Money 100 on a sale, 270 - (100 + 100) = 70
                        // remains. On a return the payment is added back: 270 - (-100 + 100) =
                        // 270.
                        string strYe = (Ye.VarToFloat() - (((thePaymentForm.theSellway == eSellway.零售退货 || thePaymentForm.theSellway == eSellway.盘盈盘亏) ? -1 : 1) * Money.VarToFloat() + currentPayAmount)).ToString("f2");
                        if (strYe.VarToFloat() < 0)
                        {
                            thePaymentForm.ShowMessage("付款金额不能大于储值卡余额...");
                            return false;
                        }
                        else
                        {
                            lblBalance.Text = strYe;
                        }
                    } 
                }

                #endregion


            }
            catch (Exception e)
            {
                Share.Log(e.Message);
                MessageHelper.ShowInfo(e.Message);
                return false;
            }

            // Reached only when every check above passed.
            return true;
        }

        /// <summary>
        /// Called after a pay line is added. Recomputing from the updated RetailPayList keeps the
        /// gift amount in step with what the card has already used.
        /// </summary>
        public override void After_InsertPayWay()
        {
            if (PayCard != null)
            {
                PayPresentAmt = User.Retail_OpenYs ? GetUsableVipAmtYs(PayCard) : GetUsableVipAmt(PayCard);
            }
        }

        /// <summary>
        /// The add key also re-reads a card.
        /// </summary>
        public override void KeyAdd()
        {
            ReadVipCard();
        }

        // 熟悉单位会员卡
        private void UseSnCard()
        {
            // Runs from the constructor. With no member on the form, or when
            // Retail_PayVip_ReaderCard_Again is "1", it falls back to ReadVipCard. Otherwise it
            // reuses thePaymentForm.theVip, but only when online or for an IC card, and returns
            // silently in any other case. Every rejection returns before txtNum, PayCard and Money
            // are set, and exceptions are logged and shown rather than thrown.
            try
            {
                bool isAgainRead = BufferList.GetSysSettingById("Retail_PayVip_ReaderCard_Again").Value == "1";
                if (thePaymentForm.theVip == null || isAgainRead)
                {
                    ReadVipCard();
                }
                else if (BravoVo.MenuSetting.MainMenuForm.isInternet || thePaymentForm.theVip.CardFlag == "2")
                {
                    Vip vipM = thePaymentForm.theVip;
                    // During a return, the member must have paid by card on the original receipt.
                    if (!CheckReturnToPayVip(vipM.Id)) return;
                    if (!User.Retail_OpenYs && thePaymentForm.theVip.CardFlag == "2")
                    {
                        // When IC balances are kept off the card and swiping is not required, the
                        // member data already on the form is used. Otherwise the card is read,
                        // must be the same card, and its on-card balance replaces vipM.Balance.
                        if (Vip_ICBalance_Flag == "1" && VipUseICCardMustSwingCard == "0")
                        {
                            vipM = thePaymentForm.theVip;
                            vipM.IsSwipe = thePaymentForm.theVip.IsSwipe;
                        }
                        else
                        {
                            ReturnICCard d = new ReturnICCard();
                            d = ICCardService.ReaderCard(true);
                            if (d == null)
                            {
                                thePaymentForm.ShowMessage("会员卡不存在...");
                                return;
                            }
                            if (d.Id != vipM.Id)
                            {
                                thePaymentForm.ShowMessage("会员卡非默认卡,请重新刷卡...");
                                return;
                            }
                            if (!BravoVo.MenuSetting.MainMenuForm.isInternet && Vip_ICBalance_Flag == "1")
                            {
                                if (d != null && !BravoVo.MenuSetting.MainMenuForm.isInternet)
                                {
                                    MessageHelper.ShowInfo("门店pos断网，不允许刷卡消费");
                                    return;
                                }
                            }
                            vipM.Balance = d.Balance;
                            thePaymentForm.theVip = vipM;
                        }

                    }
                    // Runs the status, class, balance floor, expiry and branch checks. On failure
                    // txtNum may be cleared and nothing else is filled.
                    if (!IsCanUseCard(vipM))
                        return;
                    //如果需要核对会员密码
                    SysSetting passwordUsing = BufferList.GetSysSettingById("VipPayPassWord");

                    // A password is asked only outside Retail_OpenYs mode, when the member has
                    // one, VipPayPassWord is empty or "0", and this is the main screen. Cancelling
                    // ends the lookup.
                    if (!User.Retail_OpenYs)
                    {
                        if (vipM.Password.Length > 0)
                            if (string.IsNullOrEmpty(passwordUsing.Value) || passwordUsing.Value == "0")
                            {
                                if (this._isMainScreen)
                                {
                                    ValidateSnPwd frm = new ValidateSnPwd(vipM.Password);
                                    if (frm.ShowDialog() != DialogResult.OK)
                                    {
                                        return;
                                    }
                                }
                            }
                    }

                    // The amount still owed, made positive so returns and sales are handled alike.
                    double payAmt = Math.Abs(Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TheOweAmt));
                    //****计算赠送金限制抵扣的金额
                    double PresentAmt = GetUsableVipAmt(vipM);
                    PayPresentAmt = PresentAmt;

                    double presentPayAmt = PresentAmt;
                    // ye is what the card can still pay: principal plus usable gift, minus
                    // principal already used on this receipt. Balance 300, PresentBalance 50,
                    // usable gift 20 and 100 already paid give 170. With 200 owed Money becomes
                    // 170; with 150 owed it becomes 150.
                    double ye = vipM.Balance - vipM.PresentBalance + PresentAmt - GetVipPayAmt(vipM.Id, vipM.CardFlag);
                    #region 设置余额
                    if (thePaymentForm.theSellway != eSellway.零售退货)
                    {
                        if (!User.Retail_OpenYs && ye <= 0)
                        {
                            thePaymentForm.ShowMessage("储值卡余额为0,请读卡...");
                        }
                        if ("1".Equals(BufferList.GetSysSettingById("Retail_RetailByVipCostRemind").Value) && ye < payAmt)
                        {
                            thePaymentForm.ShowMessage("储值卡余额不足,请前往会员充值界面充值。");
                        }
                        decimal currOwe = Convert.ToDecimal(thePaymentForm.TheOweAmt);
                        Retail SaveRetail = thePaymentForm.SaveRetail;
                        // When the balance covers the debt, or the owed amount is negative, Money
                        // is the full owed amount; otherwise it is limited to ye. The WS prompt
                        // receives "0" for a full payment and "1" for a partial one.
                        if (ye >= payAmt || currOwe < 0)
                        {
                            Money = payAmt.ToString("f2");
                            if (User.posEvtatixWSPay)
                            {
                                WSPayCommon.VipPayPrompt(SaveRetail, "0");
                            }
                        }
                        else
                        {
                            Money = (ye).ToString("f2");
                            if (User.posEvtatixWSPay)
                            {
                                WSPayCommon.VipPayPrompt(SaveRetail, "1");
                            }
                        }
                        lblYeName.Visible = true;
                        lblBalance.Visible = false;
                        lblBalanceShow.Visible = true;
                        // A zero or negative balance forces Money and both labels to "0",
                        // overriding the value just set.
                        if (ye <= 0)
                        {
                            lblBalance.Text = "0";
                            lblBalanceShow.Text = "0";
                            Money = "0";
                        }
                        else
                        {
                            lblBalance.Text = ye.ToString("f2");
                            lblBalanceShow.Text = presentPayAmt.ToString("f2");
                        }
                    }
                    else
                    {
                        // Returns take the full owed amount and hide the balance labels.
                        Money = payAmt.ToString("f2");
                        lblYeName.Visible = false;
                        lblBalance.Visible = false;
                        lblBalanceShow.Visible = false;
                    }
                    #endregion

                    txtNum.Text = vipM.Id;


                    UserCardIdFlag = vipM.CardFlag;
                    // Retail_OpenYs mode redoes the numbers with the ratio-based gift amount, also
                    // subtracts SmallChange, and caps Money at that balance. Balance 300,
                    // PresentBalance 50, SmallChange 5 and usable gift 20 give 265. This overrides
                    // what the block above set, on returns as well.
                    if (User.Retail_OpenYs)
                    {
                        PayPresentAmt = GetUsableVipAmtYs(vipM);
                        double Balance = vipM.Balance - vipM.PresentBalance - vipM.SmallChange + PayPresentAmt;
                        if (Balance < payAmt)
                        {
                            payAmt = Balance;
                        }
                        Money = payAmt.ToString("f2");
                        SelectTxt();
                        lblBalance.Text = Balance.ToString("f2");
                        lblBalanceShow.Text = PayPresentAmt.ToString("f2");
                        txtVipBalance.Text = vipM.Balance.ToString("f2");
                        txtPresentAmt.Text = vipM.PresentBalance.ToString("f2");
                    }
                    else
                    {
                        txtVipBalance.Text = vipM.Balance.ToString("f2");
                        txtPresentAmt.Text = vipM.PresentBalance.ToString("f2");
                    }

                    // Shows the card's full balance on the customer display.
                    MainMenuForm.customerDisplayInstance.CustomerDisplayShowData("&会员卡余额：" + vipM.Balance.ToString("f2") + "&key_wantClearG", "PD500_FALSE");
                    // PayCard is set only at the end, so Before_Save and After_InsertPayWay see a
                    // card only after every check here passed.
                    PayCard = vipM;
                    SelectTxt();
                }
                else
                {
                    return;
                }

                // With lookRealAmount set, the amount is reset to "0.00" after lookup so the
                // cashier types it. PayVip_Load does the same on load.
                if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
                {
                    Money = "0.00";
                }
            }
            catch (Exception ex)
            {
                Share.Log(ex.Message);
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        /// <summary>
        /// 会员卡刷卡
        /// </summary>
        void ReadVipCard()
        {
            // Unlike UseSnCard, this never runs offline. The InputVip dialog returns the member
            // and, when a physical card was read, a ReturnCard. The panel's state changes only
            // when the class checks and the password step pass.
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                thePaymentForm.ShowMessage("断网不能使用储值卡支付");
                return;
            }

            thePaymentForm.ShowMessage("付款中...");
            bool isHv = false;
            bool isVipRead = false;
            Vip vipM = null;
            ReturnICCard card = null;
            InputVip frmVip = new InputVip(true);
            // Balance checking in the dialog is turned off for returns.
            frmVip.IsCheckingmoney = !(thePaymentForm.theSellway == eSellway.零售退货);
            if (frmVip.ShowDialog() == DialogResult.OK)
            {
                // On a return, a card not used on the original receipt ends the lookup here.
                if (!CheckReturnToPayVip(frmVip.Vip.Id)) return;
                isVipRead = true;
                vipM = frmVip.Vip;
                card = frmVip.ReturnCard;
            }
            if (isVipRead)
            {
                Vip vip = vipM;
                // The class decides whether the card stores value and what its minimum balance is.
                // Both checks apply only outside Retail_OpenYs mode, and the balance floor is
                // skipped on returns and stored-value refunds.
                VipCls vipCls = new DorraVik.VipClsBLL().Load(vip.VipClsId, User.Retail_OpenYs , vip);
                if (vipCls.SavingFlag != "1" && !User.Retail_OpenYs)
                {
                    thePaymentForm.ShowMessage("此卡不具备储值功能...");
                    return;
                }
                if (vipCls.LimitBalance > 0 && vip.Balance < vipCls.LimitBalance && thePaymentForm.theSellway != eSellway.零售退货
                        && thePaymentForm.theSellway != eSellway.储值退款
                    && !User.Retail_OpenYs)
                {
                    thePaymentForm.ShowMessage("此储值卡的余额低于最低消费余额，不能使用，请充值。");
                    return;
                }
                if (!BravoVo.MenuSetting.MainMenuForm.isInternet && card != null && Vip_ICBalance_Flag == "1")
                {
                    if (card != null && !BravoVo.MenuSetting.MainMenuForm.isInternet)
                    {
                        MessageHelper.ShowInfo("门店pos断网，不允许刷卡消费");
                        return;
                    }
                }
                // Going on needs either a network connection or a physically read card; a read
                // card also sets isHv.
                if (BravoVo.MenuSetting.MainMenuForm.isInternet || card != null)
                {
                    if (card != null)
                    {
                        isHv = true;
                    }
                    //如果需要核对会员密码
                    SysSetting passwordUsing = BufferList.GetSysSettingById("VipPayPassWord");

                    // When the password dialog is cancelled, isHv is false, and then nothing is
                    // filled in.
                    if (!User.Retail_OpenYs && vip.Password.Length>0 && (string.IsNullOrEmpty(passwordUsing.Value) || passwordUsing.Value == "0") && this._isMainScreen)
                    {
                        ValidateSnPwd frm = new ValidateSnPwd(vip.Password);
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            isHv = true;
                        }
                        else
                        {
                            isHv = false;
                        }
                    }
                    else
                    {
                        isHv = true;
                    }
                }
                else
                {
                    thePaymentForm.ShowMessage("断网情况下只能使用IC卡付款...");
                }

                if (isHv)
                {

                    // The member is attached to the payment form only when none is there yet. An
                    // existing one is kept even if a different card was read.
                    if (thePaymentForm.theVip == null)
                        thePaymentForm.theVip = vip;

                    double payAmt = Math.Abs(Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TheOweAmt));
                    //****计算赠送金限制抵扣的金额
                    double PresentAmt = GetUsableVipAmt(vip);
                    PayPresentAmt = PresentAmt;
                    double PresentPayAmt = PresentAmt;
                    // Same balance formula as in UseSnCard: principal plus usable gift, minus
                    // principal already paid by this card on the receipt.
                    double ye = vip.Balance - vip.PresentBalance + PresentAmt - GetVipPayAmt(vip.Id , vip.CardFlag);
                    UserCardIdFlag = vip.CardFlag;
                    if (thePaymentForm.theSellway != eSellway.零售退货)
                    {
                        if (!User.Retail_OpenYs && ye <= 0)
                        {
                            thePaymentForm.ShowMessage("储值卡余额为0,请读卡...");
                        }

                        if ("1".Equals(BufferList.GetSysSettingById("Retail_RetailByVipCostRemind").Value) && ye < payAmt)
                        {
                            thePaymentForm.ShowMessage("储值卡余额不足,请前往会员充值界面充值。");
                        }
                        decimal currOwe = Convert.ToDecimal(thePaymentForm.TheOweAmt);
                        // The amount is the whole owed sum when it fits or when the owed amount is
                        // negative; otherwise it is the balance ye.
                        if (ye >= payAmt || currOwe < 0)
                        {
                            Money = payAmt.ToString("f2");
                        }
                        else
                        {
                            Money = (ye).ToString("f2");
                        }
                        // With nothing left on a non-Ys card, the focus goes to the card number
                        // rather than the amount box.
                        if (!User.Retail_OpenYs && ye <= 0)
                        {
                            txtNum.Focus();
                        }
                        else
                        {
                            SelectTxt();
                        }
                        lblYeName.Visible = true;
                        lblBalance.Visible = false;
                        lblBalanceShow.Visible = true;
                        if (ye <= 0)
                        {
                            lblBalance.Text = "0";
                            lblBalanceShow.Text = "0";
                            Money = "0";
                        }
                        else
                        {
                            lblBalance.Text = ye.ToString("f2");
                            lblBalanceShow.Text = PresentAmt.ToString("f2");
                        }
                    }
                    else
                    {
                        Money = payAmt.ToString("f2");
                        SelectTxt();
                        lblYeName.Visible = false;
                        lblBalance.Visible = false;
                        lblBalanceShow.Visible = false;
                    }

                    txtNum.Text = vip.Id;

                    // Unlike in UseSnCard, PayCard is set here before the Retail_OpenYs
                    // recalculation.
                    PayCard = vip;
                    if (User.Retail_OpenYs)
                    {
                        PayPresentAmt = GetUsableVipAmtYs(vip);
                        // As in UseSnCard, SmallChange is taken off and Money is capped at the
                        // result.
                        double Balance = vip.Balance - vip.PresentBalance - vip.SmallChange + PayPresentAmt;
                        if (Balance < payAmt)
                        {
                            payAmt = Balance;
                        }
                        Money = payAmt.ToString("f2");
                        SelectTxt();
                        lblBalance.Text = Balance.ToString("f2");
                        lblBalanceShow.Text = PayPresentAmt.ToString("f2");
                        txtVipBalance.Text = vip.Balance.ToString("f2");
                        txtPresentAmt.Text = vip.PresentBalance.ToString("f2");
                    }
                    else
                    {
                        txtVipBalance.Text = vip.Balance.ToString("f2");
                        txtPresentAmt.Text = vip.PresentBalance.ToString("f2");
                    }
                    MainMenuForm.customerDisplayInstance.CustomerDisplayShowData("&会员卡余额：" + vip.Balance.ToString("f2") + "&key_wantClearG", "PD500_FALSE");
                }
            }
        }

        /// <summary>
        /// Returns false at the first rule that fails. Class storage, status ("1", "3", "4" and "5"
        /// are refused), balance floor and branch grant apply only outside Retail_OpenYs mode.
        /// Expiry applies in both modes when Vip_VipCard_ValidDate is "1". Most refusals clear
        /// txtNum; the branch refusal keeps it.
        /// </summary>
        bool IsCanUseCard(Vip vipm)
        {
            VipCls vipCls = new DorraVik.VipClsBLL().Load(vipm.VipClsId, User.Retail_OpenYs, vipm);
            if (vipCls.SavingFlag != "1" && !User.Retail_OpenYs)
            {
                thePaymentForm.ShowMessage("此卡不具备储值功能，不能付款。");
                txtNum.Text = "";
                return false;
            }
            if (vipm.Status == "1" && !User.Retail_OpenYs)
            {
                thePaymentForm.ShowMessage("此储值卡未发卡，不能使用。");
                this.txtNum.Text = "";
                return false;
            }
            else if (vipm.Status == "3" && !User.Retail_OpenYs)
            {
                thePaymentForm.ShowMessage("此储值卡已补卡/换卡，不能使用。");
                txtNum.Text = "";
                return false;
            }
            else if (vipm.Status == "4" && !User.Retail_OpenYs)
            {
                thePaymentForm.ShowMessage("此储值卡已挂失，不能使用。");
                txtNum.Text = "";
                return false;
            }
            else if (vipm.Status == "5" && !User.Retail_OpenYs)
            {
                thePaymentForm.ShowMessage("此储值卡已收回，不能使用。");
                txtNum.Text = "";
                return false;
            }
            if (vipCls.LimitBalance > 0 && vipm.Balance < vipCls.LimitBalance && thePaymentForm.theSellway != eSellway.零售退货
                && thePaymentForm.theSellway != eSellway.储值退款
                && !User.Retail_OpenYs)
            {
                thePaymentForm.ShowMessage("此储值卡的余额低于保底金额，不能使用，请充值。");
                txtNum.Text = "";
                return false;
            }
            else if (vipm.EndDate != null && vipm.EndDate != "" && DateTime.Parse(vipm.EndDate) != DateTime.Parse("1900-1-1 0:00:00")
                 && BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value.Equals("1"))
            {
                // Only dates are compared, so a card ending today still works today and is refused
                // from tomorrow. An empty EndDate or 1900-1-1 means no expiry.
                if (DateTime.Parse(DateTime.Parse(vipm.EndDate).ToShortDateString()) < DateTime.Parse(DateTime.Now.ToShortDateString()))
                {
                    thePaymentForm.ShowMessage("此储值卡已经超出有效期。");
                    txtNum.Text = "";
                    return false;
                }
            }

            if (!User.Retail_OpenYs)
            {
                DorraVik.VipClsBranchGrantBLL clsBranchGrantBLL = new DorraVik.VipClsBranchGrantBLL();
                // A class with SuperBranchGrantFlag "0" is usable at any branch. Any other value
                // needs a grant for User.posBranchId.
                if (vipCls.SuperBranchGrantFlag != "0" && !clsBranchGrantBLL.IsExistsVipClsBranchGrant(vipCls.Id, User.posBranchId))
                {
                    thePaymentForm.ShowMessage("此储值卡[" + vipm.Id + "]不能在当前机构使用，请重新输入。");
                    return false;
                }
            }
            return true;
        }




        /// <summary>
        /// 获取储值卡已经完成的支付方式的金额
        /// </summary>
        /// <param name="vipId"></param>
        double GetVipPayAmtYs(string vipId)
        {
            // Sums the principal part (PayAmt minus PayPresentAmt) of this receipt's card lines
            // for the given card, with no card-type condition.
            double allpayamtE = 0;
            thePaymentForm.RetailPayList.ForEach(x =>
            {
                if (x.PayWay == "E" && x.CardId == vipId)
                {
                    allpayamtE += x.PayAmt - x.PayPresentAmt;
                }
            });
            return allpayamtE;
        }

        /// <summary>
        /// 获取储值卡已经完成的支付方式的赠送金金额
        /// </summary>
        /// <param name="vipId"></param>
        double GetVipPayPresentAmtYs(string vipId)
        {
            // Gift part already taken by this card on earlier lines. GetUsableVipAmtYs subtracts
            // it from the allowance.
            double allpayamtE = 0;
            thePaymentForm.RetailPayList.ForEach(x =>
            {
                if (x.PayWay == "E" && x.CardId == vipId)
                {
                    allpayamtE += x.PayPresentAmt;
                }
            });
            return allpayamtE;
        }

        double GetVipPayAmt(string vipId,string CardFlag)
        {
            double allpayamtE = 0;
            // && binds tighter than ||, so the sum is taken for non-IC cards, and for IC cards
            // (CardFlag "2") only when Vip_ICBalance_Flag is "1"; otherwise 0 is returned. Lines
            // of 100 (gift 20) and 50 (gift 0) give a principal of 130.
            if (CardFlag == "2" && Vip_ICBalance_Flag == "1" || CardFlag != "2")
            {
                thePaymentForm.RetailPayList.ForEach(x =>
                {
                    if (x.PayWay == "E" && x.CardId == vipId)
                    {
                        allpayamtE += (x.PayAmt - x.PayPresentAmt);
                    }
                });
            }
            return allpayamtE;
        }
        double GetVipPayPresentAmt(string vipId, string CardFlag)
        {
            double allpayamtE = 0;
            // Same card-type rule as GetVipPayAmt, summing only the gift parts.
            if (CardFlag == "2" && Vip_ICBalance_Flag == "1" || CardFlag != "2")
            {
                thePaymentForm.RetailPayList.ForEach(x =>
                {
                    if (x.PayWay == "E" && x.CardId == vipId)
                    {
                        allpayamtE += x.PayPresentAmt;
                    }
                });
            }
            return allpayamtE;
        }

        bool CheckReturnToPayVip(string vipId)
        {
            // Applies only to returns against a known original receipt, and only when
            // Retail_Return_To_PayVip is "1" or Retail_OpenYs is set. In every other case the card
            // is allowed.
            if (!Quanerel.Core.BaseUtil.IsEmpty(ReturnRetail.sheetId) && thePaymentForm.theSellway == eSellway.零售退货)
            {
                if ("1".Equals(BufferList.GetSysSettingById("Retail_Return_To_PayVip").Value) || User.Retail_OpenYs)
                {
                    //判断该卡号是否在原单中出现过
                    if (ReturnRetail.dtPay.Rows.Cast<DataRow>().Any(a => vipId.Equals(
                        Quanerel.Core.BaseUtil.VarToStr(a["cardid"]), StringComparison.CurrentCultureIgnoreCase)
                        && "E".Equals(
                        Quanerel.Core.BaseUtil.VarToStr(a["payWay"]), StringComparison.CurrentCultureIgnoreCase)))
                    {
                        // A pay row with the same card id (case-insensitive) and payWay "E" allows
                        // the card.
                        return true;
                    }
                    thePaymentForm.ShowMessage("储值卡[" + vipId + "]未在原单中使用过，请重新输入。");
                    txtNum.Text = "";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 有数计算储值卡赠送额度
        /// </summary>
        /// <param name="vipM"></param>
        /// <returns></returns>
        private double GetUsableVipAmtYs(Vip vipM)
        {
            // With no receipt, the whole gift balance is offered.
            if (thePaymentForm.SaveRetail == null)
                return vipM.PresentBalance;

            // Vip_Giveaway_Payment_Ratio is the percentage of the order total that may be paid
            // from gift money. Empty means 100, and 100 or more offers the whole gift balance.
            float PaymentPercentage = 100f;
            string sysRate = BufferList.GetSysSettingById("Vip_Giveaway_Payment_Ratio").Value;
            if (!string.IsNullOrEmpty(sysRate))
            {
                PaymentPercentage = float.Parse(sysRate);
            }
            double PresentPayAmt = 0;
            if (PaymentPercentage < 100)
            {
                double totalAmt = thePaymentForm.TotalMoney.VarToFloat();
                double VipBalance = vipM.Balance - vipM.PresentBalance - GetVipPayAmtYs(vipM.Id);
                double PresentAmt = GetVipPayPresentAmtYs(vipM.Id); //已经使用的赠送金
                double TotalPresentAmt = vipM.PresentBalance - PresentAmt;
                VipBalance = VipBalance > 0 ? VipBalance : 0;
                // Example: total 100, ratio 50, 10 gift already used, PresentBalance 30. 100 × 0.5
                // − 10 = 40, but only 30 − 10 = 20 gift is left, so 20 is returned. A negative
                // result becomes 0.
                PresentPayAmt = (Math.Round(totalAmt * (PaymentPercentage / 100f) - PresentAmt, 2));
                if (PresentPayAmt < 0) PresentPayAmt = 0;
                PresentPayAmt = PresentPayAmt > TotalPresentAmt ? TotalPresentAmt : PresentPayAmt;
            }
            else
            {
                PresentPayAmt = vipM.PresentBalance;
            }
            return PresentPayAmt;
        }

        /// <summary>
        /// 计算储值卡赠送额度
        /// </summary>
        /// <param name="vipM"></param>
        /// <returns></returns>
        private double GetUsableVipAmt(Vip vipM)
        {
            // Non-Ys counterpart, driven by the card class. PresentBalanceRule "0" or an unknown
            // value allows all remaining gift, "1" uses spend tiers, and "2" takes a percentage of
            // the total. Classes without storage, or with VipTypeFlag other than "0" or "1", get
            // the whole PresentBalance, not reduced by what is already used.
            if (thePaymentForm.SaveRetail == null)
                return vipM.PresentBalance;

            double PresentPayAmt = 0;
            VipCls vipCls = new DorraVik.VipClsBLL().Load(vipM.VipClsId, false, null);
            if (vipCls.Id != null && vipCls.SavingFlag == "1")
            {
                if (vipCls.VipTypeFlag == "0" || vipCls.VipTypeFlag == "1")
                {
                    ///***计算储值卡可用金额界限
                    double totalAmt = Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TotalMoney);
                    double VipBalance = vipM.Balance - vipM.PresentBalance - GetVipPayAmt(vipM.Id, vipM.CardFlag);
                    double PresentAmt = GetVipPayPresentAmt(vipM.Id , vipM.CardFlag); //已经使用的赠送金
                    double TotalPresentAmt = vipM.PresentBalance-PresentAmt;
                    VipBalance = VipBalance > 0 ? VipBalance : 0;
                    //无限额，按赠送金全部可用
                    if (vipCls.PresentBalanceRule == "0")
                    {
                        PresentPayAmt = TotalPresentAmt;
                    }
                    else if (vipCls.PresentBalanceRule == "1")//有限制额，按本次消费金额
                    {
                        DataTable dt = new DorraVik.VipClsBLL().GetVipFullSettlePresentAmtByVipClsId(vipCls.Id);
                        if (dt.Rows.Count > 0)
                        {
                            // Tiers are tried from the highest FullSettleAmt down. The first tier
                            // the total reaches whose gift amount still exceeds what has been used
                            // wins. With tiers 300→40 and 100→10, total 250 and nothing used, 300
                            // is skipped and 100 gives 10, capped by the remaining gift. If no
                            // tier fits, the result stays 0.
                            foreach (DataRow dr in dt.AsEnumerable().OrderByDescending(a => Quanerel.Core.BaseUtil.VarToFloat(a["FullSettleAmt"])).ToList())
                            {
                                double presentAmt = Quanerel.Core.BaseUtil.VarToFloat(dr["PresentAmt"]) - PresentAmt;
                                if (totalAmt >= Quanerel.Core.BaseUtil.VarToFloat(dr["FullSettleAmt"]) && presentAmt > 0)
                                {
                                    PresentPayAmt = TotalPresentAmt > presentAmt ? presentAmt : TotalPresentAmt;
                                    break;
                                }
                            }
                        }
                    }
                    else if (vipCls.PresentBalanceRule == "2")//按百分比
                    {
                        // Example: total 200, PayPresentBalanceRate 30 and 10 already used give 60
                        // − 10 = 50, limited to PresentBalance minus 10.
                        PresentPayAmt = (Math.Round(totalAmt * (vipCls.PayPresentBalanceRate / 100d) - PresentAmt, 2));
                        if (PresentPayAmt < 0) PresentPayAmt = 0;
                        PresentPayAmt = PresentPayAmt > TotalPresentAmt ? TotalPresentAmt : PresentPayAmt;
                    }
                    else
                    {
                        PresentPayAmt = TotalPresentAmt;
                    }
                }
                else
                {
                    PresentPayAmt = vipM.PresentBalance;
                }

            }
            else
            {
                PresentPayAmt = vipM.PresentBalance;
            }
            return PresentPayAmt;
        }

        /// <summary>
        /// Unlike GetVipPayAmt, this counts the whole PayAmt including the gift part, and it feeds
        /// the spending limit.
        /// </summary>
        double GetVipAllPayAmt(string vipId,string CardFlag)
        {
            double allpayamtE = 0;
            if (CardFlag == "2" && Vip_ICBalance_Flag == "1" || CardFlag != "2")
            {
                thePaymentForm.RetailPayList.ForEach(x =>
                {
                    if (x.PayWay == "E" && x.CardId == vipId)
                    {
                        allpayamtE += x.PayAmt;
                    }
                });
            }
            return allpayamtE;
        }

        double GetVipLimitAmt(string VipId,string CardFlag,double PayAmt)
        {
            // Returns -1 when the payment is allowed, and otherwise the amount still allowed.
            // Negative amounts and offline use always give -1. With a limit of 500, 450 already
            // paid and PayAmt 80: 500 − 450 − 80 = −30, so 50 is returned and the caller refuses.
            // A limit of exactly 0 returns 0, which callers also treat as over the limit.
            double RemingAmt = -1;

            if (PayAmt < 0)
                return RemingAmt;

            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                VipClient vipClient = new VipClient();
                double VipLimitAmt = vipClient.GetVipLimitAmt(VipId);
                if (VipLimitAmt > 0)
                {
                    double VipPayAmt = GetVipAllPayAmt(VipId, CardFlag);
                    if ((VipLimitAmt - VipPayAmt - PayAmt) < 0)
                    {
                        RemingAmt = VipLimitAmt - VipPayAmt;
                    }
                }
                if (VipLimitAmt == 0)
                {
                    RemingAmt = 0;
                }
            }
            return RemingAmt;
        }

        private void PayVip_Load(object sender, EventArgs e)
        {
            // Blanks the amount when lookRealAmount is 1, so the cashier enters it.
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = string.Empty;
            }
        }

        #region 设置金额焦点

        private void SetMoneyReadOnly()
        {
            // IsMoneyReadOnly is turned on when Retail_Must_Balance_Full_Payment is set and is
            // never turned off here.
            if (BufferList.Retail_Must_Balance_Full_Payment)
            {
                IsMoneyReadOnly = true;
            }
        }
        #endregion

    }
}

/*
 * Handles the member and coupon steps of a retail sale screen: picking, locking, confirming or
 * releasing order coupons; consuming one online gift ticket; deciding whether to open the cash
 * drawer; building an order cipher; checking card balance and recharging; recommending tickets at
 * checkout; and entering or clearing the member. YsCoupon locks a chosen coupon, adds it to the
 * sale as a "YY" payment and returns the lock result, which is the object YsWriteOffCoupon
 * confirms and YsUnlockCoupon releases. Most methods read the current member from
 * retailPageBase.vipMain. SetVip and the deposit handler replace that member through SetVipMain.
 */
using Quanerel.Core;
using CybeLix;
using DorraVik;
using TalleNia_Controls;
using MiraRen;
using VelleVel;
using PelroTor;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.UserControls.RetailPos;
using BravoVo.VipForm;
using BravoVo.VipManage;
using BravoVo.YSOrder;
using BravoVo.YSOrder.YsCoupon;
using BravoVo.YSOrderYsApiHelper;
using BelleLin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;


namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        #region  有数订单优惠券
        
        /// <summary>
        /// Returns the lock result of the coupon the cashier picks, or null when nothing was
        /// locked. Along the way it appends a coupon payment to PosRetail and writes per-line
        /// discounts onto the matching entries. The error argument is set only when the lock call
        /// fails or an exception is caught, so a cancelled dialog or an empty coupon list returns
        /// null with error unchanged.
        /// </summary>
        private YsCalcCouponDeductionMoney YsCoupon(ref Retail PosRetail, ref string error)
        {
            YsCalcCouponDeductionMoney lockedCoupon = null;
            try
            {
                List<YsCanUseCoupon> cards = new List<YsCanUseCoupon>();
                string msg = string.Empty;
                // Members whose CardType is "2" never reach the coupon query. If ListCanUseCoupon
                // returns false, the method falls through to return null without setting error.
                if (retailPageBase.vipMain.CardType != "2" && YsApiHelper.ListCanUseCoupon(PosRetail, retailPageBase.vipMain.userId, ref cards, ref msg))
                {
                    // Only coupons with couponType 0 or 1 are offered. If the filter leaves none,
                    // the dialog is skipped.
                    cards = cards.Where(s => s.couponType == 0 || s.couponType == 1).ToList();
                    if (cards.Count <= 0)
                    {
                        return null;
                    }
                    var coupon = new YsCouponUserForm(cards);
                    // Any result other than OK, or an empty selection below, returns before a lock
                    // is taken, so nothing has to be released.
                    if (coupon.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                    YsCanUseCoupon usecoupon = coupon.GetSelectData();
                    if (usecoupon == null)
                    {
                        return null;
                    }
                    //锁定优惠券，并计算订单优惠金额
                    YsCalcCouponDeductionMoney result = null;
                    // A coupon without an id is sent to the lock call as 0. The lock call fills
                    // result with the per-goods deduction amounts used below.
                    if(YsApiHelper.LockCoupon(PosRetail, retailPageBase.vipMain.userId, (usecoupon.couponId.HasValue ? usecoupon.couponId.Value : 0), ref result, ref msg))
                    {
                        // Recorded right after a successful lock so that the catch block can
                        // release it if any later step throws.
                        lockedCoupon = result;
                        var total = PosRetail.RetailEntryList.Sum(s => s.SubAmt);
                        // Deductions arrive in hundredths and are summed over all goods, so
                        // deductions of 1500 and 250 give 17.5.
                        double discount = (double)result.goodsDetails.Sum(s => s.couponDeductionMoney.Value) / 100.0d;
                        // The coupon payment never exceeds the sale lines' subtotal. With a
                        // subtotal of 80 and a summed deduction of 100, the payment becomes 80.
                        if (discount >= total)
                        {
                            discount = total;
                        }
                        var pay = BufferList.GetCachedPaymentById("YY");
                        RetailPay YsCoupon = GetYsYYPayWay(PosRetail.Id, PosRetail.SellWay, usecoupon.couponId.Value.ToString(), discount);
                        if (PosRetail.RetailPayList == null)
                        {
                            PosRetail.RetailPayList = new List<RetailPay>();
                        }
                        // The coupon payment is appended after any existing payments. A null
                        // payment list is created first so that Add cannot fail.
                        PosRetail.RetailPayList.Add(YsCoupon);
                        if (result.goodsDetails != null)
                        {
                            foreach (RetailEntry entity in PosRetail.RetailEntryList)
                            {
                                // Entries are matched to goods details by trimmed barcode against
                                // trimmed upc. Entries with no match keep their existing
                                // YsDiscountAmt and YsCashGiftNo.
                                var goodsDetail = result.goodsDetails.Where(s => s.upc.Trim() == entity.BarCode.Trim());
                                if (goodsDetail != null && goodsDetail.Count() > 0)
                                {
                                    // Each matched line takes the first matching detail's
                                    // deduction, converted from hundredths. This per-line value is
                                    // taken before the total cap above, so it is not reduced by
                                    // that cap.
                                    entity.YsDiscountAmt = goodsDetail.First().couponDeductionMoney.Value / 100.0d;
                                    entity.YsCashGiftNo = goodsDetail.First().couponId.HasValue ? goodsDetail.First().couponId.Value.ToString() : "";
                                }
                            }
                        }
                        return result;
                    }
                    else
                    {
                        error = msg;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception after the lock has succeeded still returns null, so the lock is
                // released here.
                error = ex.Message;
                Share.Log("有数订单优惠券预付款失败" + (string.IsNullOrEmpty(ex.Message) ? "" : ":" + ex.Message), true);
                if (lockedCoupon != null)
                {
                    YsUnlockCoupon(PosRetail, retailPageBase.vipMain.userId, lockedCoupon);
                }
            }
            // Reached when the member type is excluded, the query fails, the lock fails, or an
            // exception is caught.
            return null;
        }

        /// <summary>
        /// Builds the coupon payment row: pay way "YY", with its display name from the cached
        /// payment list, sequence 1, and the coupon id as CardId. The currency comes from the
        /// cached "RMB" rate. PayDate is the local time formatted as text, and the amount is used
        /// as given.
        /// </summary>
        private RetailPay GetYsYYPayWay(string SheetID, string SellWay, string cardId, double payamt)
        {
            //用优惠券支付
            Payment pay = BufferList.GetCachedPaymentById("YY");//优惠券
            RetailPay YsCoupon = new RetailPay
            {
                PayWay = "YY",
                PayWayName = pay.Name,
                SheetId = SheetID,
                Sequence = 1,
                SellWay = SellWay,
                CardId = cardId,
            };
            Currency coinM = BufferList.GetCachedExchangeRateById("RMB");
            YsCoupon.CoinId = coinM.Id;
            YsCoupon.CoinName = coinM.Name;
            YsCoupon.ExchangeRate = coinM.ExchangeRate;
            YsCoupon.PayDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            YsCoupon.PayAmt = payamt;
            return YsCoupon;
        }

        /// <summary>
        /// 核销优惠券
        /// </summary>
        private bool YsWriteOffCoupon(Retail PosRetail, string userid, YsCalcCouponDeductionMoney yh)
        {
            try
            {
                // A sale without a locked coupon counts as successfully written off, so callers
                // can invoke this unconditionally.
                if (yh == null)
                {
                    return true;
                }
                YSConsumeCouponResult confirm = null;
                string msg = string.Empty;
                // Every coupon in the lock result is confirmed at once. A coupon without an id
                // throws here and fails the write-off.
                var cards = yh.coupon.Select(s => s.couponId.Value).ToList();
                // Mode 1 confirms consumption. A rejected or failed confirmation returns false,
                // so the caller does not complete the sale on an unconsumed coupon.
                return YsApiHelper.AfterConsumeCoupon(PosRetail, userid, cards, 1, ref confirm, ref msg);
            }
            catch (Exception ex)
            {
                Share.Log("有数订单优惠券解锁失败" + (string.IsNullOrEmpty(ex.Message) ? "" : ":" + ex.Message), true);
                return false;
            }
        }

        /// <summary>
        /// 优惠券解锁
        /// </summary>
        private void YsUnlockCoupon(Retail PosRetail, string userid, YsCalcCouponDeductionMoney yh)
        {
            // Releases the lock by calling AfterConsumeCoupon in mode 0, the counterpart of the
            // mode 1 confirmation in YsWriteOffCoupon. The call's result is ignored, and
            // exceptions are only logged, so a failed release never interrupts the caller.
            try
            {
                if (yh == null)
                {
                    return;
                }
                YSConsumeCouponResult confirm = null;
                string msg = string.Empty;
                var cards = yh.coupon.Select(s => s.couponId.Value).ToList();
                YsApiHelper.AfterConsumeCoupon(PosRetail, userid, cards, 0, ref confirm, ref msg);
            }
            catch (Exception ex)
            {
                Share.Log("有数订单优惠券解锁失败" + (string.IsNullOrEmpty(ex.Message) ? "" : ":" + ex.Message), true);
            }
        }
        #endregion
        /// <summary>
        /// 有数软核销商品券
        /// </summary>
        private YsConsume YsConsumeTicket()
        {
            Share.DebugLog("有数核销商品券", true);
            YsConsume result = null;
            // Returns null without calling the service when Retail_OpenYs is off.
            if (!User.Retail_OpenYs)
            {
                return result;
            }
            // Selects item lines that carry a gift number and are flagged "1" as online gift
            // items. Only the first such line is sent to the ticket service, together with the
            // value 1 and the login key, and the service's reply becomes the result.
            var items = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => !string.IsNullOrEmpty(a.GiftNo) && a.IsOnlineGiftItem == "1");
            if (items != null && items.Any())
            {
                var item = items.FirstOrDefault();
                var payService = new CybeLix.GiftTicketClient();
                result = payService.YsConsumeTicket(item.GiftNo, 1, User.loginKey);
            }
            Share.DebugLog("有数核销商品券完成", true);
            return result;
        }
        /// <summary>
        /// 是否需要打开钱箱
        /// </summary>
        private bool IsOpenMoneyBox(Retail PosRetail)
        {
            bool result = false;
            // A sale with no payments never opens the drawer.
            if (PosRetail.RetailPayList != null && PosRetail.RetailPayList.Count > 0)
            {
                // The payment named 享钱支付 is looked up once, before the loop. Its own OpenMoneyBox
                // setting then applies to any payment whose name contains 享钱.
                List<Payment> sys = new PaymentBLL().LoadPosPayMent().Where(t => t.Name == "享钱支付").ToList();

                //遍历全部支付方式
                foreach (RetailPay pay in PosRetail.RetailPayList)
                {
                    // Each payment row is resolved to its payment definition. The loop returns
                    // true at the first payment that qualifies, so a sale paid with cash plus a
                    // non-drawer payment still opens the drawer if either payment qualifies.
                    Payment Payment = new PaymentBLL().Select(pay.PayWay);
                    //开启了享钱支付，并且用的是享钱支付，优先
                    if (sys.Count > 0 && sys[0].OpenMoneyBox == "1" && Payment.Name.Contains("享钱"))
                    {
                        return true;
                    }
                    //如果用的支付方式中，有一种支付方式是需要打开钱箱的，那么返回true
                    if (Payment.OpenMoneyBox == "1")
                    {
                        return true;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// 新订单服务平台订单密文:用于账队打印
        /// </summary>
        private void EvtatixOrderCipher(Retail PosRetail)
        {
            try
            {
                SysSoftWareAuth auth = BufferList.SysSoftWareAuths.Find(x => x.Id == "SoftCustId");
                // A missing SoftCustId setting sends an empty customer id rather than stopping the
                // request.
                string SoftCustId = (auth == null ? "" : BaseUtil.VarToStr(auth.Value));
                EvtatixGetPaymentInfo model = new EvtatixGetPaymentInfo();
                model.oCustID = SoftCustId;
                // Amounts are sent with two decimals, so 12.5 becomes "12.50". The order price and
                // the goods price are both the sale total.
                model.oOrderPrice = PosRetail.Amount.ToString("f2");
                // The branch id is trimmed and then right-padded with spaces to 20 characters, so
                // "B01" is sent as "B01" followed by 17 spaces.
                model.oMerchantID = PosRetail.BranchId.Trim().PadRight(20, ' ');
                model.oOrderID = PosRetail.Id;
                // This is the number of sale lines, not the summed item quantity. Three lines of 2
                // units each are sent as "3".
                model.oGoodsQuantity = PosRetail.RetailEntryList.Count.ToString();
                model.oGoodsPrice = PosRetail.Amount.ToString("f2");
                // OperDate must be parseable by DateTime.Parse under the current culture. Any
                // failure is recorded and leaves EvtatixOrderCipher unchanged.
                model.oTime = System.DateTime.Parse(PosRetail.OperDate).ToString("yyyy-MM-dd HH:mm:ss.fff");
                PosRetail.EvtatixOrderCipher = EvtatixPayBLL.GetOrderStatus(model);
            }
            catch (Exception ex) { PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "EvtatixOrderCipher", "", ex.Message, ex, ""); }
        }

        /// <summary>
        /// 检测会员卡余额
        /// </summary>
        public bool CheckVipBalance(Retail PosRetail)
        {
            // Always returns true; the only effect is the optional recharge prompt. Because &&
            // evaluates left to right, the yes/no dialog appears only after every other condition
            // holds.
            if (!User.Retail_OpenYs)
            {
                // Without Retail_OpenYs, the prompt also requires a loaded card class with
                // SavingFlag "1" and a VipTypeFlag other than "2". With Retail_OpenYs, only the
                // amount and balance are compared. For a total of 120 against a balance of 100,
                // both branches prompt.
                if (PosRetail.Amount > 0 &&
                    retailPageBase.vipMain != null &&
                    !string.IsNullOrEmpty(retailPageBase.vipMain.Id) &&
                    retailPageBase.vipMain.VipClsMode != null &&
                    retailPageBase.vipMain.VipClsMode.SavingFlag.Equals("1") &&
                    retailPageBase.vipMain.VipClsMode.VipTypeFlag != "2" &&
                    PosRetail.Amount > retailPageBase.vipMain.Balance &&
                    MessageHelper.ShowYesNo("储值卡余额不足，是否充值？") == DialogResult.Yes)
                {
                    // The balance is not checked again after recharging. Any new balance reaches
                    // vipMain only through the deposit event handler.
                    RechargeVip();
                }
            }
            else
            {
                if (PosRetail.Amount > 0 &&
                    retailPageBase.vipMain != null &&
                    !string.IsNullOrEmpty(retailPageBase.vipMain.Id) &&
                    PosRetail.Amount > retailPageBase.vipMain.Balance &&
                    MessageHelper.ShowYesNo("储值卡余额不足，是否充值？") == DialogResult.Yes)
                {
                    RechargeVip();
                }
            }
            return true;
        }

        public void RechargeVip()
        {
            var op = new OperatorBLL().Load(User.userId);
            // Recharge permission is the character at index 17, the eighteenth character, of the
            // operator's CashierGrant string. Any value other than "1" refuses the recharge.
            if (op.CashierGrant.Substring(17,1) != "1")
            {
                MessageHelper.ShowInfo("您没有充值权限。");
                return;
            }
            VipManageMain vipManageMain = new VipManageMain("");
            // The handler is attached before the modal dialog opens, so a deposit made inside the
            // dialog updates the current member before ShowDialog returns.
            vipManageMain.VipManageEvent += new VipManageMain.VipManageDelegate(VipPage_VipManageEvent);
            vipManageMain.RetailVipId = "";
            vipManageMain.RetailVipId = retailPageBase.vipMain.Id;
            // Opens the member management dialog for the current member only, in deposit-only
            // mode.
            vipManageMain.IsJustDeposit = true;
            vipManageMain.ShowDialog();
        }

        private void VipPage_VipManageEvent(string msgType, object data)
        {
            // Only a successful deposit is handled. The update is dropped when no member is
            // loaded, when data is not exactly a Vip (subclasses fail the GetType comparison), or
            // when the deposit belongs to a different member.
            if (msgType == "VipDepositOK")
            {
                if (retailPageBase.vipMain == null)
                {
                    return; 
                }

                if (data == null || typeof(Vip) != data.GetType())
                {
                    return;
                }
                Vip newVip = (Vip)data;

                if (retailPageBase.vipMain.Id != newVip.Id)
                {
                    return;
                }

                // The member is reloaded by id so the refreshed balance replaces the one in
                // memory.
                Vip v = VipHelper.GetVipById(newVip.Id);
                // For members with CardFlag "2", the balance is taken from the physical card
                // unless Vip_ICBalance_Flag is "1". If the card read returns null, the reloaded
                // balance is kept.
                if (retailPageBase.vipMain.CardFlag == "2")
                {
                    var config = BufferList.GetSysSettingById("Vip_ICBalance_Flag");
                    if (config.Value != "1")
                    {
                        ReturnICCard r = new ReturnICCard();
                        r = ICCardService.ReaderCard(false);
                        if (r != null)
                        {
                            v.Balance = r.Balance;
                        }
                    }
                }

                retailPageBase.SetVipMain(v);
            }

        }
        /// <summary>
        /// 会员前台结算时显示卡券
        /// </summary>
        private bool ShowVipTicketList(Retail retail, Vip vip, string payId, out string selectPayId)
        {
            Share.DebugLog("会员前台结算时显示卡券", true);
            // Both settlement buffers are cleared before any early return, so a settlement that
            // shows no tickets still starts with no online return info and no offline gift number.
            selectPayId = "";
            //每次结算的时候设置为空
            BufferList.OnLineReturnInfo = null;
            BufferList.OfflineGiftNo = null;
            //前台微信会员卡券是否启动防呆机制
            bool Retail_Show_WeChat_Vip_TicketList = BufferList.GetSysSettingById("Retail_Show_WeChat_Vip_TicketList").Value == "1";
            if (!MainMenuForm.isInternet)
            {
                return false;
            }
            // Nothing is shown when payment "N" was chosen, when payment "2" was chosen with
            // Retail_OpenYs on, or when the sale has no positive amount or no lines. It also
            // returns early when the sale or member is missing.
            if ((User.Retail_OpenYs && payId == "2") || payId == "N" || vip == null || retail == null || retail.Amount <= 0 || retail.RetailEntryList == null || !retail.RetailEntryList.Any())
            {
                return false;
            }
            try
            {
                if (!Retail_Show_WeChat_Vip_TicketList)
                {
                    return false;
                }
                //微信卡券始终要展示出来的补偿机制
                List<TicketInfo> allTicketList = new List<TicketInfo>();
                //查询微信使用的条件
                List<TicketItemInfo> Lstitems = new List<TicketItemInfo>();
                var pays = new PaymentBLL().LoadPosPayMent();
                // WeChat tickets are queried only when payment "2" is enabled for the POS and the
                // member has a value in Other3, which is passed as the user id. Otherwise Lstitems
                // stays empty but is still handed to the dialog.
                if (pays.Any(p => p.Id == "2" && p.PosFlag == "1")
                    && !string.IsNullOrEmpty(vip.Other3))
                {
                    string userId = BaseUtil.VarToStr(vip.Other3);
                    foreach (RetailEntry item in retail.RetailEntryList)
                    {
                        // Line amounts are sent in hundredths, so a subtotal of 12.34 becomes
                        // 1234. IsDiscount is 1 only when the original price is above the actual
                        // price and PromotionFlag is "1" or "2".
                        Lstitems.Add(new TicketItemInfo()
                        {
                            itemClsNo = item.ItemClsId,
                            itemNo = item.ItemId,
                            itemTotalAmount = item.SubAmt * 100,//单位分
                            IsDiscount = item.OriginalPrice > item.ActualPrice && (item.PromotionFlag == "1" || item.PromotionFlag == "2") ? 1 : 0,
                        });
                    }
                    List<TicketInfo> L = WXPayBLL.GetUsableTicketByItem(userId, User.posBranchId, Lstitems);
                    if (L != null && L.Any())
                    {
                        // Tickets from this query are marked online. The dialog's IsOnline result
                        // later decides which payment id is returned.
                        L.ForEach(o => o.IsOnline = true);
                        allTicketList.AddRange(L);
                    }
                }
                //从有数取现金购物卡券
                Payment cashSupermarket = pays.Find(p => p.Id == "N" && p.PosFlag == "1");
                // Cash shopping tickets are added only when payment "N" is enabled for the POS. A
                // PayMentForm carrying the sale and the member is passed to the ticket query, and
                // the payment's IsshowNo flag is passed as a boolean.
                if (cashSupermarket != null)
                {
                    PayMentForm p = new PayMentForm();
                    p.SaveRetail = retail;
                    p.theVip = vip;
                    List<TicketInfo> L = GiftTicketCommon.GetGiftTicketList(vip.Id, p, cashSupermarket.IsshowNo == "1");
                    if (L != null && L.Any())
                    {
                        allTicketList.AddRange(L);
                    }
                }
                if (allTicketList.Any())
                {
                    // Tickets are sorted by CostAmount, highest first, then numbered from 1. Costs
                    // of 5, 20 and 10 end up in the order 20, 10, 5 with FlowTicketId 1, 2, 3.
                    allTicketList = allTicketList.OrderByDescending(o => o.CostAmount).ToList();
                    int index = 1;
                    allTicketList.ForEach(o => o.FlowTicketId = index++);
                    FrmRecommendWxGiftList rwg = new FrmRecommendWxGiftList(allTicketList, Lstitems, retail.Amount);
                    // Confirming the dialog returns true and sets selectPayId to "2" for an online
                    // ticket or "N" otherwise. Cancelling falls through to false with selectPayId
                    // left empty.
                    if (rwg.ShowDialog() == DialogResult.OK)
                    {
                        //微信券
                        if (rwg.IsOnline)
                        {
                            selectPayId = "2";
                        }
                        else//微信券变成有数现金卡券
                        {
                            selectPayId = "N";
                        }
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Share.Log(e.Message);
            }
            return false;
        }

        public void SetVip()
        {
            if (BravoVo.App_Code._SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用会员。");
                return;
            }
            Share.Log("录入会员 (SetVip)", true);
            // FreeTimes is reset on every entry or clearing attempt except in practice mode.
            BufferList.FreeTimes = 0;
            if (User.Retail_OpenYs && !MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网下不允许使用会员。");
                return;
            }
            if (retailPageBase.vipMain == null)
            {
                InputVip ivip = new InputVip(false);
                Vip v = null;
                if (!User.Retail_OpenYs)
                {
                    //如果是按销售，并且是在输入会员
                    ivip.IsCheckingmoney = TempRetail.Sellwaystr != "退货";
                    if (ivip.ShowDialog() == DialogResult.OK)
                    {
                        Share.DebugLog("会员查询完成，开始显示会员详细信息", true);
                        v = ivip.Vip;
                        ReturnICCard returnIcCard = ivip.ReturnCard;
                        SearchVipInfoNew searchVip = new SearchVipInfoNew(v, returnIcCard);
                        //是否允许录入会员多次
                        if (searchVip.ShowDialog() == DialogResult.OK)
                        {
                            Share.DebugLog("会员详细信息关闭", true);
                            MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(" &会员卡余额：" + v.Balance.ToString("f2"), "PD500_FALSE");
                            JalnoVo.SysSetting PassWord = BufferList.GetSysSettingById("VipPayPassWord");
                            VipCls vipClsMode = new VipClsBLL().Load(v.VipClsId, User.Retail_OpenYs, v);
                            // A password is required only online, for a card class whose
                            // VipClsCardFlag is not "0", for a member that has a password, and
                            // when VipPayPassWord is empty or "0". A failed check returns before
                            // SetVipMain, so the member is not applied.
                            if (MainMenuForm.isInternet && vipClsMode != null && vipClsMode.VipClsCardFlag != "0" && v.Password.Length > 0)
                            {
                                //设置为每次录入都验证密码，则不需要查询设置，并且判断卡类是刷卡密码
                                if (string.IsNullOrEmpty(PassWord.Value) || PassWord.Value=="0")
                                {
                                    ValidateSnPwd vsp = new ValidateSnPwd(v.Password);
                                    if (vsp.ShowDialog() != DialogResult.OK)
                                    {
                                        MessageHelper.ShowInfo("密码校验失败，不能刷卡使用。");
                                        return;
                                    }
                                }
                            }
                            v.VipClsMode = vipClsMode;
                            // The member is applied, the card read is kept for later steps, and
                            // the member is written to the temporary sale.
                            retailPageBase.SetVipMain(v);
                            retailPageBase.returnIcCard = returnIcCard;
                            TempRetail.VipToXml(v);
                            if (searchVip.VipConsumeItemEntityList != null &&
                                searchVip.VipConsumeItemEntityList.Count > 0)
                            {
                                // The item is added when the first consume entry has a
                                // TotalCounter, or when its EndDate is today or later. EndDate is
                                // parsed in either case, so it must be parseable.
                                // SearchVipInfoNew.TempItemId is a static value read after the
                                // dialog closes.
                                if ((DateTime.Parse(searchVip.VipConsumeItemEntityList[0].EndDate).Date >= System.DateTime.Now.Date &&
                                    string.IsNullOrEmpty(searchVip.VipConsumeItemEntityList[0].TotalCounter)) ||
                                    !string.IsNullOrEmpty(searchVip.VipConsumeItemEntityList[0].TotalCounter))
                                {
                                    AddItemToList(SearchVipInfoNew.TempItemId);
                                }
                            }
                            else
                            {
                                // Without consume entries, a card read with a class card flag
                                // other than "0" adds the card's own item to the sale.
                                if (retailPageBase.returnIcCard != null && retailPageBase.vipMain.VipClsMode.VipClsCardFlag != "0")
                                {
                                    AddItemToList(retailPageBase.returnIcCard.ItemId);
                                }

                            }
                            JalnoVo.SysSetting Balance_NoDiscount = BufferList.GetSysSettingById("Retail_Balance_NoDiscount");
                            v.Balance_Discount_Disabled = false;
                            if (!User.Retail_OpenYs)
                            {
                                // The class is reloaded here with the other Load overload. Its
                                // SavingFlag and LimitBalance decide whether member pricing is
                                // withheld.
                                VipCls mode = new VipClsBLL().Load(v.VipClsId, false);
                                if (Balance_NoDiscount != null && Balance_NoDiscount.Value == "1" && mode.SavingFlag == "1" && BufferList.GetSysSettingById("Retail_Balance_Type").Value == "0")
                                {
                                    JalnoVo.SysSetting Balance_Min = BufferList.GetSysSettingById("Retail_Balance_Min");
                                    double Retail_Balance_Min = Balance_Min == null ? 0 : Convert.ToDouble(Balance_Min.Value);
                                    // The reserved balance is subtracted before the comparison.
                                    // With a balance of 150, LimitBalance 50 and a minimum of 200,
                                    // 100 is below 200, so pricing is disabled. A minimum of 0
                                    // with a balance of 0 also disables it.
                                    if (Retail_Balance_Min > v.Balance - mode.LimitBalance || (Retail_Balance_Min == v.Balance && v.Balance == 0)) //卡金额为0不让On
                                    {
                                        v.Balance_Discount_Disabled = true;
                                        MessageHelper.ShowInfo("会员卡余额" + v.Balance.ToString() + "除去保底" + mode.LimitBalance.ToString()
                                            + "不足" + Retail_Balance_Min.ToString() + "时,不享受会员价以及折扣（会员卡支付可以享受积分）。");
                                    }
                                }
                            }
                            else
                            {
                                // With Retail_OpenYs, the same rule applies without the
                                // saving-card check and without subtracting LimitBalance.
                                if (Balance_NoDiscount != null && Balance_NoDiscount.Value == "1" && BufferList.GetSysSettingById("Retail_Balance_Type").Value == "0")
                                {
                                    JalnoVo.SysSetting Balance_Min = BufferList.GetSysSettingById("Retail_Balance_Min");
                                    double Retail_Balance_Min = Balance_Min == null ? 0 : Convert.ToDouble(Balance_Min.Value);
                                    if (Retail_Balance_Min > v.Balance || (Retail_Balance_Min == v.Balance && v.Balance == 0)) //卡金额为0不让On
                                    {
                                        v.Balance_Discount_Disabled = true;
                                        MessageHelper.ShowInfo("会员卡余额" + v.Balance.ToString() + "不足" + Retail_Balance_Min.ToString() + "时,不享受会员价以及折扣（会员卡支付可以享受积分）。");
                                    }
                                }
                            }

                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // With Retail_OpenYs, the member is applied after the two dialogs with no
                    // password check, no class load and no balance rule. The card flag is then
                    // read from vipMain itself.
                    if (ivip.ShowDialog() == DialogResult.OK)
                    {
                        v = ivip.Vip;
                        ReturnICCard returnIcCard = ivip.ReturnCard;
                        SearchVipInfoNew searchVip = new SearchVipInfoNew(v, returnIcCard);

                        if (searchVip.ShowDialog() == DialogResult.OK)
                        {
                            MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(" &会员卡余额：" + v.Balance.ToString("f2"), "PD500_FALSE");
                            retailPageBase.SetVipMain(v);
                            retailPageBase.returnIcCard = returnIcCard;
                            TempRetail.VipToXml(v);
                            if (searchVip.VipConsumeItemEntityList != null && searchVip.VipConsumeItemEntityList.Count > 0)
                            {
                                if ((DateTime.Parse(searchVip.VipConsumeItemEntityList[0].EndDate).Date >= System.DateTime.Now.Date &&
                                    string.IsNullOrEmpty(searchVip.VipConsumeItemEntityList[0].TotalCounter)) ||
                                    !string.IsNullOrEmpty(searchVip.VipConsumeItemEntityList[0].TotalCounter))
                                {
                                    AddItemToList(SearchVipInfoNew.TempItemId);
                                }
                            }
                            else
                            {
                                if (retailPageBase.returnIcCard != null && retailPageBase.vipMain.VipClsCardFlag != "0")
                                {
                                    AddItemToList(retailPageBase.returnIcCard.ItemId);
                                }

                            }

                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }

                }
            }
            else
            {
                // Clearing needs confirmation. The member is deleted from the temporary sale and
                // vipMain becomes null, so the price refresh below reprices lines without a
                // member.
                if (MessageHelper.ShowYesNo("是否清除会员信息？") == DialogResult.Yes)
                {
                    TempRetail.DeleteVip();
                    retailPageBase.SetVipMain(null);
                    //会员前台录入后，会员取消有数第60条短信,保证流程：验证密码，录入会员并展示60记录，用60记录取消会员，取消后60记录清空
                    ClearFroeFoceVip();
                    MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(null, "PD500_FALSE");
                }
                else
                {
                    return;
                }
            }
            // Sales with the 赠送 sale way skip the price refresh.
            if (TempRetail.Sellwaystr == "赠送")
            {
                return;
            }

            //刷新已经存在的明细的会员专享价格
            var itemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemPriceStatus == ItemElePriceStatus.A || a.ItemPriceStatus == ItemElePriceStatus.N ||
            a.ItemPriceStatus == ItemElePriceStatus.B || a.ItemPriceStatus == ItemElePriceStatus.I)
            .GroupBy(t =>
                        new
                        {
                            t.ItemId,
                            Barcode = t.ItemBarcode,
                            IsItemBarcodeUnit = t.IsItemBarodeUnit,
                            t.RetailPrice,
                        }).Select(m => new
                        {
                            m.Key.ItemId,
                            m.Key.Barcode,
                            m.Key.RetailPrice,
                            m.Key.IsItemBarcodeUnit,
                            ItemQuantity = m.Sum(k => k.ItemQuantity),
                        }).ToList();

            for (int i = 0; i < itemList.Count; i++)
            {
                leftList1.UpdateItemPrice(itemList[i].ItemId, itemList[i].Barcode, itemList[i].ItemQuantity, retailPageBase.vipMain, itemList[i].IsItemBarcodeUnit, false, true);
            }
            // When no line qualifies for repricing, the totals are still recomputed so the
            // displayed amount follows the member change.
            if (itemList.Count() ==0) { leftList1.SumItemListAmt(); }//如果没审单，也刷新金额
            ShowItemCommendPicture2.Exec(leftList1);//显示商品推荐信息2


        }
    }
}

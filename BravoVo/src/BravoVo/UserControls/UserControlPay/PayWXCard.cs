/*
 * Payment panel that applies WeChat cash or discount coupons to a retail sale. The constructor
 * takes a snapshot of the sale lines in hundredths, and every remote coupon lookup receives it. On
 * load the panel either consumes a pre-checked coupon buffered in BufferList or opens the
 * recommendation dialog. A recommended or typed coupon number goes through OnEnterKeyAction to a
 * remote check and then to showLetterBoard. There the amount is capped to the amount still owed,
 * written to Money, and the payment form's pay action is fired. In exchange sales the coupon field
 * is hidden, Money becomes editable, and Before_Save caps the refund by what this pay method
 * originally took.
 */
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayWXCard : PayBase
    {
        public PayMentForm payMentForm;
        public JalnoVo.GiftModel gfitModel;
        /// <summary>
        /// Read once per instance. Unless the setting is "1", UsedTicketOnly blocks a second coupon
        /// payment.
        /// </summary>
        private bool useMultiple = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_Use_WeChat_Ticket_Multiple").Value == "1";
        /// <summary>
        /// This stays null when the sale has no lines, and btnRecommend_Click then refuses to
        /// continue.
        /// </summary>
        private List<JalnoVo.TicketItemInfo> _list;
        public PayWXCard(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
            this.payMentForm = payMentForm;
            Money = "0.00";
            // Money is normally filled only from a checked coupon. PayWXCard_Load reopens it for
            // exchange sales.
            this.IsMoneyReadOnly = true;
            //整理本次销售商品的金额快照，用于验券
            if (payMentForm != null
                && payMentForm.SaveRetail != null
                && payMentForm.SaveRetail.RetailEntryList != null
                && payMentForm.SaveRetail.RetailEntryList.Count > 0)
            {
                this._list = new List<JalnoVo.TicketItemInfo>();
                foreach (var item in payMentForm.SaveRetail.RetailEntryList)
                {
                    // Amounts are scaled by 100, so a SubAmt of 12.5 becomes 1250. IsDiscount is 0
                    // whenever the line sells below its original price. Otherwise it is 1 only for
                    // PromotionFlag "1" or "2": price 10 sold at 8 gives 0 whatever the flag,
                    // while equal prices with flag "2" give 1.
                    this._list.Add(new JalnoVo.TicketItemInfo()
                    {
                        itemClsNo = item.ItemClsId,
                        itemNo = item.ItemId,
                        itemTotalAmount = item.SubAmt * 100,
                        IsDiscount = item.OriginalPrice > item.ActualPrice ? 0 :
                                        (item.PromotionFlag == "1" || item.PromotionFlag == "2") ? 1 : 0
                    });
                }
            }
        }

        public override string GetCardId()
        {
            return this.txtNum.Text;
        }
        //设置光标的焦点
        public override void DefaultFocus()
        {
            this.txtNum.Focus();
        }

        //默认加载
        public override void Control_Load()
        {

            Money = "0.00";

        }

        public override bool Before_Save()
        {
            // Only exchange sales that carry a source voucher are limited. Every other case
            // passes.
            if (thePaymentForm.theSellway == JalnoVo.eSellway.ExchangeSell)
            {
                var voucher = thePaymentForm.SaveRetail.VoucherId;
                if (!string.IsNullOrEmpty(voucher))
                {
                    DorraVik.RetailBLL rbll = new DorraVik.RetailBLL();
                    var allPayAmt = rbll.GetRetailPay(voucher, new List<string>() { this.PayId });
                    var alreadyPayAmt = rbll.GetRetailPayReturn(voucher, new List<string>() { this.PayId });
                    var inPutAlreadyPayAmt = 0d;
                    double input = Quanerel.Core.BaseUtil.VarToFloat(this.Money);
                    if (thePaymentForm.RetailPayList != null
                        && thePaymentForm.RetailPayList.Any())
                    {
                        inPutAlreadyPayAmt = Math.Round(thePaymentForm.RetailPayList.Where(s => s.PayWay == this.PayId).Sum(s => s.PayAmt),2);
                    }
                    // Math.Abs lets returns be counted by size whatever their sign. Example: 50
                    // paid originally, 20 already returned, 10 already entered in this session,
                    // input 25. The left side is 35 and the limit is 30, so the save is refused.
                    if (Math.Round(input + Math.Abs(inPutAlreadyPayAmt),2) > Math.Round(allPayAmt - Math.Abs(alreadyPayAmt),2))
                    {
                        var payName = "微信现金券";
                        thePaymentForm.ShowMessage(string.Format("超过{0}可退限额，本单最大{1}可退金额为{2}...", payName, payName, Math.Round(allPayAmt - Math.Abs(alreadyPayAmt), 2)));
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Clears the coupon number so the next entry starts fresh. Failure paths call this.
        /// </summary>
        public bool After_Pay()
        {
            this.txtNum.Text = "";
            this.txtNum.Focus();
            return true;
        }
        //绑定回车事件
        public override void OnEnterKeyAction()
        {
            // Exchange sales skip coupon checking entirely and only select the amount text.
            if (thePaymentForm.theSellway == JalnoVo.eSellway.ExchangeSell)
            {
                SelectTxt();
                return;
            }
            // The single-coupon rule is checked before any remote call is made.
            if (UsedTicketOnly()) return;
            if (this.txtNum.Text.Equals(""))
            {
                thePaymentForm.ShowMessage("请输入现金券号...");
                this.txtNum.Focus();
                return;
            }
            JalnoVo.WXOnLineReturnInfo info = new JalnoVo.WXOnLineReturnInfo();
            // The sale snapshot goes with the check, so eligibility can depend on the lines.
            // Success reports whether the call worked, and ErrorCode "0000" marks a usable coupon.
            info = DorraVik.WXPayBLL.RestrictedCheckTicket(this.txtNum.Text, User.posBranchId, _list);
            if (info.Success)
            {
                if (info.ErrorCode != "0000")
                {
                    string error = "该券不能使用...";
                    if (info != null && !string.IsNullOrEmpty(info.ErrorCode))
                    {
                        // The code is translated with the generic text as the fallback argument,
                        // and the coupon number is kept so it can be corrected.
                        error = WxCommon.GetWxReturnMsg(info.ErrorCode.Trim(), error);
                    }
                    thePaymentForm.ShowMessage(error);
                    this.txtNum.Focus();
                    return;
                }
                else
                {
                    // Any ticket type other than CASH and DISCOUNT is rejected.
                    if (info.ticketInfo.TicketClsType != "CASH" && info.ticketInfo.TicketClsType != "DISCOUNT")
                    {
                        thePaymentForm.ShowMessage("非现金券或折扣券不能使用...");
                        this.txtNum.Focus();
                        return;
                    }
                    // The minimum spend is compared with TotalMoney in online mode and with
                    // SaveRetail.Amount otherwise.
                    if (payMentForm._isWxOnLine)
                    {
                        var total = Quanerel.Core.BaseUtil.VarToFloat(payMentForm.TotalMoney);
                        if (Quanerel.Core.BaseUtil.VarToFloat(info.ticketInfo.Least_cost) > total)
                        {
                            thePaymentForm.ShowMessage("该券需买满" + info.ticketInfo.Least_cost + "才能使用...");
                            this.txtNum.Focus();
                            return;
                        }
                    }
                    else
                    {
                        if (Quanerel.Core.BaseUtil.VarToFloat(info.ticketInfo.Least_cost) > payMentForm.SaveRetail.Amount)
                        {
                            thePaymentForm.ShowMessage("该券需买满" + info.ticketInfo.Least_cost + "才能使用...");
                            this.txtNum.Focus();
                            return;
                        }
                    }
                    showLetterBoard(info);
                }
            }
            else
            {
                string error = "调用微信出错，请检查网络...";
                if (info != null && !string.IsNullOrEmpty(info.ErrorCode))
                {
                    error = WxCommon.GetWxReturnMsg(info.ErrorCode.Trim(), error);
                }
                thePaymentForm.ShowMessage(error);
                // A failed call clears the field, whereas a rejected coupon keeps its number.
                this.After_Pay();
            }


        }

        public void showLetterBoard(JalnoVo.WXOnLineReturnInfo info)
        {
            //判断当前券号是否已经在付款列表中被使用过，如果已经使用过，则不再添加到付款列表中
            if (thePaymentForm.RetailPayList.Where(a => a.PayWay == "2" && a.CardId == info.ticketInfo.TicketNo).ToList().Count > 0)
            {
                thePaymentForm.ShowMessage("礼券不能重复使用");
                this.After_Pay();
                return;
            }
            //最大可用金额
            var OweAmt = Convert.ToDouble(thePaymentForm.TheOweAmt) * 100;

            if (info.CostAmount > OweAmt)
                info.CostAmount = OweAmt;
            // The capped info object is passed in, so the dialog receives the reduced CostAmount.
            WXCardInfo wxCardInfo = new WXCardInfo(info, _list, null);
            if (payMentForm != null)
            {
                // The dialog's left edge sits at the payment form's horizontal centre, 50 pixels
                // below its top.
                int x = payMentForm.Location.X + payMentForm.Width / 2;
                int y = payMentForm.Location.Y + 50;
                wxCardInfo.StartPosition = FormStartPosition.Manual;
                wxCardInfo.Location = new System.Drawing.Point(x, y);
            }
            else
            {
                wxCardInfo.StartPosition = FormStartPosition.CenterScreen;
            }
            wxCardInfo.Height = 420;
            if (wxCardInfo.ShowDialog() == DialogResult.OK)
            {
                payMentForm.TicketItemList = _list;
                // Scales back down, so 3000 becomes "30.00". OnEnterPayKeyAction then submits this
                // amount as a payment.
                Money = (info.CostAmount / 100).ToString("0.00");
                SelectTxt();
                thePaymentForm.OnEnterPayKeyAction();
            }
            else
            {
                this.txtNum.Focus();
            }
        }


        //推荐礼券
        private void btnRecommend_Click(object sender, EventArgs e)
        {
            if (thePaymentForm.theSellway == JalnoVo.eSellway.ExchangeSell)
            {
                SelectTxt();
                return;
            }
            if (UsedTicketOnly()) return;
            // Recommendation needs the online flag from MainMenuForm.
            if (!MainMenuForm.isInternet)
            {
                thePaymentForm.ShowMessage("断网状态下，不能使用此支付方式");
                this.After_Pay();
                return;
            }
            if (Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) < 0)
            {
                thePaymentForm.ShowMessage("付款金额小于0，不能使用此支付方式");
                this.After_Pay();
                return;
            }
            // Without a member, InputVip is shown and cancelling aborts. The chosen member is
            // stored on the form only if it had none.
            JalnoVo.Vip vip = payMentForm.theVip;
            if (vip == null
                || string.IsNullOrEmpty(vip.Id))
            {
                InputVip inputVip = new InputVip(true);
                inputVip.IsCheckingmoney = !(thePaymentForm.theSellway == JalnoVo.eSellway.ExchangeSell);
                if (inputVip.ShowDialog() == DialogResult.OK)
                {
                    vip = inputVip.Vip;
                    if (thePaymentForm.theVip == null)
                    {
                        thePaymentForm.theVip = vip;
                    }
                }
                else
                {
                    return;
                }
            }
            // Other3 is the key passed to GetUsableTicketByItem, and an empty value stops here
            // with a message.
            if (string.IsNullOrEmpty(vip.Other3))
            {
                MessageHelper.ShowInfo("当前会员未关注微商城公众号");
                return;
            }
            if (this._list == null || this._list.Count < 1)
            {
                MessageHelper.ShowInfo("未获取到购买的商品信息");
                return;
            }
            List<JalnoVo.TicketInfo> ticketInfosList = DorraVik.WXPayBLL.GetUsableTicketByItem(vip.Other3, User.posBranchId, _list);
            // When called from PayWXCard_Load (sender null) with no tickets, it returns silently.
            // A button press or F1 still opens the dialog with an empty list.
            if (ticketInfosList == null || (sender == null && !ticketInfosList.Any()))
            {
                return;
            }
            var listOnlineTicket = payMentForm.RetailPayList.Where(a => a.PayWay == "2").ToList();
            // Tickets already in the payment list are removed and the rest are numbered from 1.
            // Three tickets with one already used leave two, numbered 1 and 2.
            ticketInfosList.RemoveAll(o => listOnlineTicket.Any(t => t.CardId == o.TicketNo));
            if (ticketInfosList.Any())
            {
                int index = 1;
                ticketInfosList.ForEach(o => o.FlowTicketId = index++);
            }
            FrmRecommendWxGift gift = new FrmRecommendWxGift(ticketInfosList);
            if (payMentForm != null)
            {
                int x = payMentForm.Location.X + payMentForm.Width / 2;
                int y = payMentForm.Location.Y + 50;
                gift.StartPosition = FormStartPosition.Manual;
                gift.Location = new System.Drawing.Point(x, y);
            }
            else
            {
                gift.StartPosition = FormStartPosition.CenterScreen;
            }
            gift.Height = 420;
            gift.ShowDialog();
            if (gift.selectTicket != null)
            {
                this.txtNum.Text = gift.selectTicket.TicketNo;
                // The chosen ticket goes through the same remote check as a typed number.
                this.OnEnterKeyAction();
            }
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // F1 acts like clicking the recommend button, and returning true marks the key as
                // handled.
                this.btnRecommend_Click(this.btnRecommend, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void PayWXCard_Load(object sender, EventArgs e)
        {
            // Exchange sales hide the coupon number and allow the amount to be typed.
            if (thePaymentForm.theSellway == JalnoVo.eSellway.ExchangeSell)
            {
                txtNum.Visible = false;
                IsMoneyReadOnly = false;
            }
            else
            {
                txtNum.Visible = true;
            }
            JalnoVo.WXOnLineReturnInfo info = App_Code.BufferList.OnLineReturnInfo;
            // A coupon checked before this panel opened is applied directly.
            if (BravoVo.App_Code.BufferList.OnLineReturnInfo != null && info.ticketInfo != null)
            {
                this.txtNum.Text = info.ticketInfo.TicketNo;
                payMentForm.TicketItemList = _list;
                Money = (info.CostAmount / 100).ToString("0.00");
                SelectTxt();
                // The buffer is cleared before paying, so a later load cannot apply the same
                // coupon twice.
                BravoVo.App_Code.BufferList.OnLineReturnInfo = null;
                thePaymentForm.OnEnterPayKeyAction();
            }
            else
            {
                // When lookRealAmount is 1, Money is blanked before recommending.
                if (App_Code.BufferList.ErpSwitchTdo.lookRealAmount == 1)
                    Money = "";
                btnRecommend_Click(null, null);
            }
        }

        /// <summary>
        /// 只能选择一张礼券
        /// </summary>
        /// <returns></returns>
        private bool UsedTicketOnly()
        {
            if (!useMultiple)
            {
                // With multiple coupons disabled, any existing coupon payment row blocks another
                // one.
                if (thePaymentForm.RetailPayList.Any(a => a.PayWay == "2"))
                {
                    MessageHelper.ShowInfo("只能使用一张微信现金券");
                    return true;
                }
            }
            return false;
        }
    }
}

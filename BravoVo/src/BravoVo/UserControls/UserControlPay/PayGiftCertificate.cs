/*
 * Gift voucher payment panel for the payment form. It runs in one of two modes set by the IsShowNo
 * flag: in "1" the amount is read-only and filled from a looked-up voucher, and in "0" the cashier
 * types an amount capped by the eligible items. Load, the Enter and Add keys, F1 and a pick from
 * the voucher list all end in showLetterBoard, which calls the form's OnEnterPayKeyAction only
 * after ValidateInfo passes. Before_Save repeats the limit checks when the payment is committed.
 * In exchange sales the number box is hidden and the amount is checked against what the original
 * sale paid this way.
 */
using CybeLix;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.RetailPos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayGiftCertificate : PayBase
    {
        /// <summary>
        /// Kept alongside the base's form reference and used for SaveRetail, RetailPayList, theVip
        /// and placing the voucher dialog.
        /// </summary>
        public PayMentForm payMentForm;
        /// <summary>
        /// Set only by ValidateInfo in mode "1", from the voucher handler's searchGift result.
        /// </summary>
        public GiftModel gfitModel;
        /// <summary>
        /// Mode flag: "1" requires a voucher number and takes the amount from it, while "0", the
        /// default, takes a typed amount with an optional number.
        /// </summary>
        private string IsShowNo = "0";
        public PayGiftCertificate(PayMentForm payMentForm, string IsShowNo)
            : base(payMentForm)
        {
            InitializeComponent();
            this.payMentForm = payMentForm;
            this.IsShowNo = IsShowNo;
            // In mode "1" the amount starts at zero and is locked, because ValidateInfo later
            // writes the voucher's value into Money.
            if (IsShowNo == "1")
            {
                Money = "0.00";
                IsMoneyReadOnly = true;
            }
        }

        /// <summary>
        /// Returns the number box as typed, so it can be empty in mode "0" or in exchange sales.
        /// </summary>
        public override string GetCardId()
        {
            return txtNum.Text;
        }

        public override void DefaultFocus()
        {
            // With no number yet the cursor goes to the number box; otherwise the amount is
            // selected.
            if (BaseUtil.IsEmpty(txtNum.Text))
            {
                txtNum.Focus();
            }
            else
            {
                SelectTxt();
            }
        }
        public override void Control_Load()
        {
            Money = "0.00";
        }
        public override bool Before_Save()
        {
            // An amount of 16 or more characters is taken as a scanned payment code rather than a
            // money value and goes straight to posPayEvtatix, skipping every voucher check below.
            if (BaseUtil.VarToStr(Money).Trim().Length >= 16)
            {
                return posPayEvtatix();
            }
            // In an exchange the amount may not exceed what the original sale paid by this pay
            // way, less earlier returns and amounts already in the current return list.
            if(thePaymentForm.theSellway == eSellway.exchange)
            {
                string voucherId = thePaymentForm.SaveRetail.VoucherId;
                if(!string.IsNullOrEmpty(voucherId))
                {
                    RetailBLL retailbll = new RetailBLL();
                    double PayAmount = retailbll.GetRetailPay(voucherId,new List<string> { this.PayId });//销售对应的支付方式付款金额
                    double ReturnPayAmount = retailbll.GetRetailPayReturn(voucherId, new List<string> { this.PayId });//退货对应的支付方式付款金额（都是负数）
                    double CanReturn = 0d;
                    double ThisPayAmount = BaseUtil.VarToFloat(Money);//该支付方式本次退货金额
                    //获取本次退货里该方式已存在的金额
                    if(thePaymentForm.RetailPayList!=null && thePaymentForm.RetailPayList.Any())
                    {
                        // Sums what this pay way already holds in the current list; Math.Abs below
                        // treats the sum as a magnitude whether it is stored positive or negative.
                        CanReturn =Math.Round( thePaymentForm.RetailPayList.Where(s => s.PayWay == this.PayId).Sum(s => s.PayAmt),2);
                    }
                    // Example: sold 100 this way, earlier returns of -30, the list already holds
                    // 20, and 60 is entered; 60+20=80 exceeds 100-30=70, so the payment is refused
                    // and 70 is shown as the maximum.
                    if(Math.Round(ThisPayAmount +Math.Abs(CanReturn),2)>Math.Round(PayAmount-Math.Abs(ReturnPayAmount),2))
                    {
                        string info = "礼券";
                        thePaymentForm.ShowMessage(string.Format("超过{0}可退限额，本单最大{1}可退金额为{2}...", info, info, Math.Round(PayAmount - Math.Abs(ReturnPayAmount), 2)));
                        return false;
                    }
                }
            }
            #region 礼券必须填写券号
            // In a normal sale, mode "1" needs a number that is not already on an entry with pay
            // way "N", so one voucher cannot be paid twice.
            if (thePaymentForm.theSellway != eSellway.exchange && IsShowNo == "1")
            {
                if (txtNum.Text.Equals(""))
                {
                    thePaymentForm.ShowMessage("请输入礼券号...");
                    txtNum.Focus();
                    return false;
                }
                if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "N" && t.CardId == txtNum.Text).Count() > 0)
                {
                    thePaymentForm.ShowMessage("该礼券已经存在于付款信息列表中...");
                    txtNum.Focus();
                    return false;
                }
            }
            #endregion

            // A zero or negative amount is refused in every path that reaches here, exchange
            // included.
            if (Quanerel.Core.BaseUtil.VarToFloat(Money) <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                SelectTxt();
                return false;
            }

            //验证用券金额 是否超额用券
            if (thePaymentForm.theSellway != eSellway.exchange && IsShowNo == "0")
            {
                //获取可用券的商品
                var SaleItemList = new List<JalnoVo.Item>();
                JalnoVo.Item SaleItem = null;
                // An item counts as voucher-eligible when its promotion sheet's flag is anything
                // but "0"; only id, barcode and subtotal are copied, and only SubAmt is used
                // below.
                foreach (var a in payMentForm.SaveRetail.RetailEntryList)
                {
                    string PromotionSheet = a.PromotionSheet;

                    string FlagStr = new PromotionBLL().GetPromotionUseTicketFlag(PromotionSheet);

                    if (FlagStr != "0")
                    {
                        SaleItem = new JalnoVo.Item();
                        SaleItem.Id = a.ItemId;
                        SaleItem.BarCode = a.BarCode;
                        SaleItem.SubAmt = a.SubAmt;
                        SaleItemList.Add(SaleItem);
                    }
                }

                //不存在则不可用券
                if (SaleItemList.Count == 0)
                {
                    thePaymentForm.ShowMessage("没有可使用礼券的商品...");
                    return false;
                }
                double GiftPayAmount = SaleItemList.Sum(a => a.SubAmt);
                double PayGiftAmount = payMentForm.RetailPayList.Where(a => a.PayWay == "N").Sum(a => a.PayAmt);
                // The allowance left is the eligible subtotal minus every pay way "N" amount in
                // the list; 200 eligible with 150 already paid leaves 50, so entering 60 is
                // refused.
                double IrrigationAmount = GiftPayAmount - PayGiftAmount;
                if (Quanerel.Core.BaseUtil.VarToFloat(Money) > IrrigationAmount)
                {
                    thePaymentForm.ShowMessage("超过剩余用券金额" + IrrigationAmount + "元...");
                    return false;
                }
            }
            return true;
        }
        public override void OnEnterKeyAction()
        {
            showLetterBoard();
        }
        public override void KeyAdd()
        {
            showLetterBoard();
        }
        /// <summary>
        /// The form advances to its next payment step only when ValidateInfo passes, and in mode
        /// "1" ValidateInfo has already written the voucher's amount into Money.
        /// </summary>
        public void showLetterBoard()
        {
            if (ValidateInfo())
            {
                thePaymentForm.OnEnterPayKeyAction();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the voucher list with a non-null sender, so the dialog appears even when
            // the member has no vouchers, unlike the automatic call from Load.
            if (keyData == Keys.F1)
            {
                btnRecommend_Click(btnRecommend, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void PayGiftCertificate_Load(object sender, EventArgs e)
        {
            // Exchange sales hide the number box and unlock the amount, which overrides the lock
            // set in mode "1".
            if (thePaymentForm.theSellway == eSellway.exchange)
            {
                txtNum.Visible = false;
                IsMoneyReadOnly = false;
            }
            else
            {
                txtNum.Visible = true;
            }
            // A buffered offline voucher number is used once: it is copied into the box, cleared
            // from the buffer so a later load does not reuse it, and validated at once.
            if(!BaseUtil.IsEmpty(BufferList.OfflineGiftNo))
            {
                txtNum.Text = BufferList.OfflineGiftNo;
                 BufferList.OfflineGiftNo = "";
                 showLetterBoard();
            }
            else if (thePaymentForm.theVip != null)
            {
                // With a member already on the sale the voucher list opens automatically; the null
                // sender makes it return quietly when the list is empty.
                btnRecommend_Click(null, null);
            } 
            else
            {
                // When lookRealAmount is 1 the amount box is emptied instead of showing zero.
                if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
                {
                    Money = "";
                }
                SelectTxt();
            }
        }

        private void btnRecommend_Click(object sender, EventArgs e)
        {
            // Exchange sales do not pick from a list; the cashier types the amount.
            if (thePaymentForm.theSellway == eSellway.exchange)
            {
                SelectTxt();
                return;
            }
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                thePaymentForm.ShowMessage("断网状态下，不能使用此支付方式");
                SelectTxt();
                return;
            }
            if (BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) < 0)
            {
                thePaymentForm.ShowMessage("付款金额小于0，不能使用此支付方式");
                SelectTxt();
                return;
            }
            var theVip = payMentForm.theVip;
            // Without a member one is asked for, and cancelling aborts. The chosen member goes
            // onto the form only if the form had none.
            if (theVip == null || string.IsNullOrEmpty(theVip.Id))
            {
                InputVip vip = new InputVip(true);
                // Exchange sales returned earlier, so this is always true here.
                vip.IsCheckingmoney = thePaymentForm.theSellway == eSellway.exchange ? false : true;
                if (vip.ShowDialog() == DialogResult.OK)
                {
                    theVip = vip.Vip; 
                    if (thePaymentForm.theVip == null) //退回的时候，不需要清空会员
                    { 
                        thePaymentForm.theVip = theVip;
                    }
                }
                else
                {
                    return;
                }
            }
            // The third argument tells the lookup whether mode "1" is active.
            var giftTicketList = GiftTicketCommon.GetGiftTicketList(theVip.Id, thePaymentForm, IsShowNo == "1");

            if(sender == null && !giftTicketList.Any())
            {
                return;
            }
            //如果是非标券 需要剔除之前添加的信息
            if (IsShowNo == "1")
            {
               // In mode "1", vouchers whose number already sits on an entry with pay way "N" are
               // dropped so they cannot be chosen twice.
               var listOnlineTicket = payMentForm.RetailPayList.Where(a => a.PayWay == "N").ToList();
               giftTicketList.RemoveAll(o => listOnlineTicket.Any(t=>t.CardId==o.TicketNo));
            }
            if (giftTicketList.Any())
            {
                // Vouchers are sorted by CostAmount, highest first, and numbered from 1; costs 50,
                // 20 and 30 become 50→1, 30→2 and 20→3.
                giftTicketList = giftTicketList.OrderByDescending(o => o.CostAmount).ToList();
                int index = 1;
                giftTicketList.ForEach(o => o.FlowTicketId = index++);
            }

            FrmRecommendWxGift form = new FrmRecommendWxGift(giftTicketList);
            if (payMentForm != null)
            {
                // The dialog's left edge sits at the payment form's horizontal middle, 50 pixels
                // below the form's top.
                int x = payMentForm.Location.X + payMentForm.Width / 2;
                int y = payMentForm.Location.Y+50;
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new System.Drawing.Point(x, y);
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
            }
            form.Height = 420;
            form.ShowDialog();
            if (form.selectTicket != null)
            {
                // A picked voucher's number goes into the box and follows the same path as
                // pressing Enter.
                txtNum.Text = form.selectTicket.TicketNo;
                OnEnterKeyAction();
            }
        }
        private bool ValidateInfo()
        {
            try
            {
                // Exchange skips all voucher checks and moves to the amount.
                if(thePaymentForm.theSellway == eSellway.exchange)
                {
                    SelectTxt();//退货情况下可直接填写金额
                    return true;
                }
                // The number is rewritten through ReplaceChar before any check, so the lookups and
                // Before_Save see the same text.
                txtNum.Text = PosBaseUnit.ReplaceChar(txtNum.Text);
                if (IsShowNo == "1")
                {
                    if (txtNum.Text.Equals(""))
                    {
                        throw new ExceptionInfo("请输入礼券号...");
                    }
                    if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "N" && t.CardId == txtNum.Text).Count() > 0)
                    {
                        throw new ExceptionInfo("该礼券已经存在于付款信息列表中...");
                    }
                    if (!MenuSetting.MainMenuForm.isInternet)
						{
							throw new ExceptionInfo("断网状态下，不能使用此支付方式");
						}
						DataTable Dt = new GiftTicketClient().GetGiftCertificateEntity(txtNum.Text.Trim());
                    if (Dt == null || Dt.Rows.Count == 0)
                    {
                        throw new ExceptionInfo("未找到礼券。");
                    }
                    // A voucher with status "2" is refused; other statuses pass this check.
                    if (Dt.Rows[0]["Status"].ToString() == "2")
                    {
                        throw new ExceptionInfo("此礼券已回收不能核销。");
                    }
                    //如果礼券指定会员的话，需要判断当前会员是否为指定会员
                    string ticketVipId = BaseUtil.VarToStr(Dt.Rows[0]["VipId"]);
                    var theVip = payMentForm.theVip;
                    //校验券的指定会员
                    if (!string.IsNullOrEmpty(ticketVipId) )
                    {
                        if (theVip == null || theVip.Id != ticketVipId)
                        {
                            InputVip vip = new InputVip(true);
                            vip.IsCheckingmoney = thePaymentForm.theSellway == eSellway.exchange ? false : true;
                            if (vip.ShowDialog() == DialogResult.OK)
                            {
                                var oldTheVio = vip.Vip;
                                if (oldTheVio.Id != ticketVipId)
                                {
                                    throw new ExceptionInfo("非指定会员，不能使用礼券。");
                                }
                                if (thePaymentForm.theVip == null) //退回的时候，不需要清空会员
                                {
                                    thePaymentForm.theVip = oldTheVio;//赋值给退货
                                }
                            }
                            else
                            {
                                throw new ExceptionInfo("非指定会员，不能使用礼券。");
                            }
                        }
                    }
                        
                    GiftBase gb = new GiftBase();
                    // GiftTicketType "0" goes to MoneyGift, and "1" goes to ItemGiftPay unless the
                    // full-payment switch is on. Any other type keeps a plain GiftBase, whose
                    // searchGift result and Money still become this panel's model and amount.
                    if (BaseUtil.VarToStr(Dt.Rows[0]["GiftTicketType"]) == "0")
                    {
                        gb = new MoneyGift(payMentForm, Dt);
                    }
                    else if (BaseUtil.VarToStr(Dt.Rows[0]["GiftTicketType"]) == "1")
                    {
                        if (BufferList.Retail_Must_Balance_Full_Payment)
                        {
                            throw new ExceptionInfo("开启\"会员卡付款(全额支付)才享受会员折扣/会员价\"，请使用商品券兑换功能。");
                        }

                        gb = new ItemGiftPay(payMentForm, Dt);
                    }
                    gfitModel = gb.searchGift(txtNum.Text.Trim());
                    Money = gb.Money;
                }
                else
                {
                    // In mode "0" the number is optional and limited to 20 characters. If it
                    // matches a voucher on record, the amount is selected and false is returned,
                    // so the form does not advance.
                    if (txtNum.Text.Trim().Length>20)
                    {
                        throw new BravoVo.App_Code.ExceptionInfo("卡号不允许超过20位。");
                    } 
                    DataTable Dt = new GiftTicketClient().GetGiftCertificateEntity(txtNum.Text.Trim());
                    if (Dt != null && Dt.Rows.Count > 0)
                    {
                        SelectTxt();
                        return false;
                    }
                }
            }
            catch (App_Code.ExceptionInfo exp)
            {
                // Each ExceptionInfo raised above is shown and the number box is reselected for
                // correction; other exception types are not caught here.
                thePaymentForm.ShowMessage(exp.Info);
                txtNum.SelectAll();
                txtNum.Focus();
                return false;
            }
            return true;
        }
    }
}

/*
 * Runs the modal payment dialog of the point-of-sale screen: it collects one or more tender lines
 * for a document (SaveRetail) until nothing is owed, then hands the lines back on the document.
 * Load builds the allowed tender list from theSellway and settings, merges lines saved earlier or
 * restored after a power loss, and fills the receivable, paid and owed labels. A tender opens by
 * click, hotkey or default choice through BeforeUpdateRealPay and UpdateRealPay, which swap the
 * tender control in panelPay and reapply rounding through CheckOutRoundByPayId. Enter goes through
 * OnEnterKeyAction and OnEnterPayKeyAction, which book lines into RetailPayList with
 * InsertPayWayDs and recompute the three amounts. Those labels hold the running state and are read
 * back as text, and OnCloseWindow checks vouchers and clears the power-loss data on every close.
 */
using System;
using System.Windows.Forms;
using JalnoVo;
using DorraVik;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quanerel.Core;
using BravoVo.UserControls.UserControlPay;
using BravoVo.UserControls.EncryptiControl;
using CybeLix;
using BravoVo.YSOrderYsApiHelper;
using BravoVo.MenuSetting;
using BravoVo.VipForm;
using BravoVo.RetailPos;
using RetailPosForm = BravoVo.RetailPos.RetailPosForm;
using Newtonsoft.Json;
using System.Drawing;
using BravoVo.UserControls;
using BravoVo.App_Code;
using TalleNia_Controls.Win32;
using System.Runtime.InteropServices;
using PriroVex;
using System.Threading;
using System.IO;
using System.Text;
using BravoVo.EvtatixOrder;
using BravoVo.Common;
using BravoVo.Setting;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// Callers fill public fields such as SaveRetail, theVip, theSellway, TotalMoney and FirstPayId
    /// before showing the form. Load and Shown read them. When the form ends with OK through the
    /// booking paths, SaveRetail.RetailPayList holds the tender lines built here.
    /// </summary>
    public class PayMentForm : Form
    {
        /// <summary>
        /// Tenders offered on this form, rebuilt in InitPayMent from the cached list for the
        /// current sell way and settings. Its order gives the button order and the default tender,
        /// which is always its first entry. UpdateRealPay refuses any id that is not in it.
        /// </summary>
        public List<Payment> Paylist;
        /// <summary>
        /// Tender to open when the form is shown. Load may replace it, with "V" when the cashier
        /// accepts paying with small change or with the tender named 享钱支付 when the bank device
        /// check fails, and Shown clears it after opening it.
        /// </summary>
        public string FirstPayId;
        /// <summary>
        /// Read only after a "2" or "N" voucher payment leaves money owed. OnEnterPayKeyAction then
        /// opens this tender, provided BeforeUpdateRealPay allows it.
        /// </summary>
        public string SecondPayId;
        /// <summary>
        /// Tender control currently hosted in panelPay. Enter handling, booking and paging read
        /// PayId, PayName, Money and service results from it, so UpdateRealPay must have run before
        /// those paths are used.
        /// </summary>
        UserControls.UserControlPay.PayBase theRealPayControl;
        /// <summary>
        /// Document being paid. When set, its Amount resets TotalMoney before every rounding pass,
        /// and its VoucherId links a return to the original sale.
        /// </summary>
        public Retail SaveRetail;
        /// <summary>
        /// Member for this payment. EnableIntegralPay and EnableChangePay fill it from the member
        /// prompt when it is null, and Load replaces it for member sell ways or when the original
        /// sale used credit "T".
        /// </summary>
        public Vip theVip;
        /// <summary>
        /// Only its Balance is filled. OnCloseWindow and the failed member settlement copy it back
        /// into theVip.
        /// </summary>
        public Vip theBaseVip;
        /// <summary>
        /// Amount due as text with two decimals. CheckOutRound and DealPayBackRound lower it by the
        /// rounding cut, so it can differ from SaveRetail.Amount until CheckOutRoundByPayId resets
        /// it.
        /// </summary>
        public string TotalMoney = "0";
        /// <summary>
        /// While true, tender button clicks and hotkeys are ignored. Refund holds it for its whole
        /// run, and SetPayLock lets other code set it.
        /// </summary>
        private bool _PayLock = false;
        /// <summary>
        /// Only compared with the first tender in Paylist during Load.
        /// </summary>
        private string[] TicketPayList = new string[] { "2", "N" };
        /// <summary>
        /// Every booked line, including rounding "X", change lines and small-change deposits "W".
        /// Sequence values stay unique because each new line takes the current maximum plus one.
        /// </summary>
        public List<RetailPay> RetailPayList = new List<RetailPay>();
        /// <summary>
        /// Currency the typed amount is converted from. UpdateRealPay resets it to RMB for every
        /// tender except "G", and InsertPayWayDs does the same for 享钱支付.
        /// </summary>
        public Currency theCurrency = BufferList.GetCachedExchangeRateById("RMB");
        public bool _isWxOnLine = false;
        /// <summary>
        /// Kind of document. It picks the tender list in InitPayMent, the return limit and rounding
        /// paths, and the sell-way code stored on each line. OnEnterPayKeyAction sets it to Change
        /// only while it books a change line.
        /// </summary>
        public eSellway theSellway = eSellway.零售;
        /// <summary>
        /// Only read by GetSellWayName, and only for eSellway.公司内购.
        /// </summary>
        public ePrizeType thePrizeType = ePrizeType.零售;
        /// <summary>
        /// Document number matched against the saved online order in EvtatixXmlLoad. Load fills it
        /// from SaveRetail.Id for eSellway.零售 and from VoucherId otherwise, and only when a caller
        /// left it empty.
        /// </summary>
        public string theMainId = "";
        public string theNoVipRechargeId = "";
        /// <summary>
        /// Card settings read in the constructor. InitPayMent keeps points tender "L" in
        /// User.Retail_OpenYs mode only when its integralRuleVo has isOpenIntegralPay set to 1.
        /// </summary>
        public YsCardPropertiesResult YsCarPro;
        /// <summary>
        /// When true, BeforeUpdateRealPay refuses to leave the "E" tender while its control still
        /// shows a balance above 0.
        /// </summary>
        public bool VipBalanceClearMode = false;
        public bool ShowTicketPay { get; set; }
        /// <summary>
        /// Attached to each "2" line by InsertPayWayDs, after the power-loss copy is written.
        /// OnCloseWindow sends it with each ticket check.
        /// </summary>
        public List<TicketItemInfo> TicketItemList { get; set; }
        /// <summary>
        /// Text view of the owed label. Load compares it with the member balance to pick the prompt
        /// mode.
        /// </summary>
        public string TheOweAmt
        {
            get { return oweAmtTxt.GetText(); }
            set { oweAmtTxt.SetText(value); }
        }
        /// <summary>
        /// Open credit debt. Load sets it from the member's credit limit minus the credit left when
        /// the original sale had a "T" line, and it also forces "T" as the first tender.
        /// </summary>
        public double GzOweMoney { get; set; }
        /// <summary>
        /// Copied into Memo on "F" lines.
        /// </summary>
        public string UnionMemo { get; set; }
        /// <summary>
        /// Rounding amount used on returns. DealPayBackRound books it as an "X" line when it is not
        /// zero.
        /// </summary>
        private double _roundMoney = 0;
        public double RoundMoney
        {
            get { return _roundMoney; }
            set { _roundMoney = value; }
        }
        /// <summary>
        /// Sum of the "L", "E" and "V" lines of the original sale, set in Load.
        /// </summary>
        public double VipOrderMoney { get; set; }
        /// <summary>
        /// Set in OnEnterKeyAction to the absolute sum of "E", "L" and "V" refunds already made for
        /// the original sale.
        /// </summary>
        public double VipReturnMoney { get; set; }
        /// <summary>
        /// Coupons to write off in YsPayment. A null value means there is nothing to write off, and
        /// the write-off step passes.
        /// </summary>
        public YsCalcCouponDeductionMoney Couponresult { get; set; }
        /// <summary>
        /// Points-refund result taken from the "L" control on a return. It is settled once nothing
        /// is owed and cleared when that fails.
        /// </summary>
        public YsVipReturnResult YsReturnIntegral { set; get; }
        /// <summary>
        /// Item list of the sale screen. CheckVipBalanceFullPayment reprices its rows and does
        /// nothing when it is null.
        /// </summary>
        public UserControls.RetailPos.leftList leftList1 { get; set; }

        public Vip RetailVip;

        /// <summary>
        /// Field initializers run before the constructor body, so these settings are read once per
        /// form instance. "0" enables the small-change offers in Load and SaveSmallMoney, and "1"
        /// drops tender "V" in the default branch of InitPayMent.
        /// </summary>
        public string SmallChangeFlag = BufferList.GetSysSettingById("Retail_Vip_SmallChangeFlag").Value;
        /// <summary>
        /// Unit for the small-change offer in SaveSmallMoney. An empty value or 0 turns the offer
        /// off.
        /// </summary>
        public string SmallChangeAmtStr = BufferList.GetSysSettingById("Retail_Vip_SmallChangeAmt").Value;
        /// <summary>
        /// Set to false once a restored or recovered line has already charged an outside party.
        /// OnCloseWindow then refuses to close, and only the successful paths set it back to true.
        /// </summary>
        public bool IsCanExit = true;
        /// <summary>
        /// Voucher models taken from "N" payments. OnCloseWindow clears it when offline vouchers
        /// are dropped.
        /// </summary>
        public List<GiftModel> GiftList = new List<GiftModel>();
        public double E_MaxMoney = 0;
        public ZFBRetailEntryEntity EvtatixHqPayInfo = new ZFBRetailEntryEntity();
        /// <summary>
        /// For eSellway.会员消费, Load reloads theVip from this id.
        /// </summary>
        public string sVipId = "";
        public string RechargeType = "0";
        public string VipRechargeVoucherId = "";
        public string RetailId = "";
        public string Retail_Vip_ReaderCardFlag = BufferList.GetSysSettingById("Retail_Vip_ReaderCardFlag").Value;
        public ZFBRetailEntryEntity EvtatixBranchPayInfo = new ZFBRetailEntryEntity();
        public string E_Memo = "";
        /// <summary>
        /// Time of the last Enter, starting at the end of Load. OnEnterKeyAction compares each
        /// Enter with it for the 50 ms check.
        /// </summary>
        private DateTime _loadTime;
        /// <summary>
        /// Keeps its last value whenever the interval check is skipped, so an earlier fast Enter
        /// still blocks payment.
        /// </summary>
        private bool _errorPayCode;
        /// <summary>
        /// Once set, CheckOutRoundByPayId stops working out rounding again and only rebuilds the
        /// totals.
        /// </summary>
        private RetailPay RoundPay;
        /// <summary>
        /// Cleared after the first price reset, so CheckVipBalanceFullPayment prompts at most once
        /// per form.
        /// </summary>
        private bool OnlyVipPay = true;
        /// <summary>
        /// Tender highlighted last. The paging handlers reapply the highlight with it after they
        /// refill the buttons.
        /// </summary>
        private string PayListSelectedPayId = "";
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_COMPOSITED cuts flicker. WS_EX_LAYERED is only added on the systems the
                // setting names.
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true") cp.ExStyle |= 0x00080000;
                return cp;
            }
        }
        /// <summary>
        /// Stored-value refund results gathered on a return, at most one per card number.
        /// YsReturnPay posts them once nothing is owed.
        /// </summary>
        List<YsVipReturnResult> YSReturnResult = new List<YsVipReturnResult>();
        /// <summary>
        /// Gives both amount labels the same random bold size from 22 to 29 points, and shifts the
        /// amount block by one shared random offset of -7 to 7 pixels on each axis. The caption
        /// labels and the detail list move only vertically, so they stay level with the amounts. It
        /// also wires the keypad, clears the shared bank print file name and reads the card
        /// settings.
        /// </summary>
        public PayMentForm()
        {
            InitializeComponent();
            RetailPosForm.RetailPageServer.UnionPayPrintFilename = "";
            panel5.BackgroundImage = panel4.BackgroundImage = Properties.Resources.hideamt;
            Random r = new Random();
            var fontSize = r.Next(22, 30);
            receivableAmtTxt.Font = oweAmtTxt.Font = new Font("微软雅黑", fontSize, FontStyle.Bold, GraphicsUnit.Point, 134);
            Random r1 = new Random();
            int x = r1.Next(-7, 8);
            int y = r1.Next(-7, 8);
            receivableAmtTxt.Location = new Point(receivableAmtTxt.Location.X + x, receivableAmtTxt.Location.Y + y);
            oweAmtTxt.Location = new Point(oweAmtTxt.Location.X + x, oweAmtTxt.Location.Y + y);
            lblVipPayAmt.Location = new Point(lblVipPayAmt.Location.X + x, lblVipPayAmt.Location.Y + y);
            lblReceivableAmtDesc.Location = new Point(lblReceivableAmtDesc.Location.X, lblReceivableAmtDesc.Location.Y + y);
            lblOweAmtDesc.Location = new Point(lblOweAmtDesc.Location.X, lblOweAmtDesc.Location.Y + y);
            lblVipPayDesc.Location = new Point(lblVipPayDesc.Location.X, lblVipPayDesc.Location.Y + y);
            listDetail1.Location = new Point(listDetail1.Location.X, listDetail1.Location.Y + y);
            InitUserControl();
            YsCarPro = YsApiHelper.YsCardData;
            topMostTool = new FormTopMostTool();
        }

        /// <summary>
        /// Body of the background thread started in Load. It only forwards to
        /// MainMenuForm.DeleteThread(false).
        /// </summary>
        public void DeleteThread()
        {
            MainMenuForm.DeleteThread(false);
        }

        /// <summary>
        /// Load order matters. The tender list must exist before the first tender is chosen. The
        /// saved lines are merged before the totals are shown. Lines restored after power loss are
        /// added after that, and the form closes at once if nothing is owed.
        /// </summary>
        private void PayMentForm_Load(object sender, EventArgs e)
        {
            // Filled by the environment check with the reason text that the message shows.
            string msg = string.Empty;
            // If the environment check fails, the process ends here, before any payment state is
            // created.
            if (!EvtatixAntiPlugTool.AntiPlug(ref msg))
            {
                MessageHelper.ShowInfo(string.Format("环境异常,无法正常使用享钱,原因：{0}.请联系软件服务商解决此问题", msg));
                Environment.Exit(0);
            }

            // The bounds of the screen holding the form decide whether the random shift below is
            // applied.
            Rectangle r = Screen.GetBounds(this);
            // One random value from -50 to 49 shifts both X and Y, so the move is diagonal.
            int x = new Random().Next(-50, 50);
            int Windows_X = Location.X;
            int Windows_Y = Location.Y;
            // The window is only moved on screens larger than 800x600. Otherwise it is pinned at
            // 0,0 so the 800x600 form stays fully visible.
            int newX = r.Width > 800 ? Windows_X + x : 0;
            int newY = r.Height > 600 ? Windows_Y + x : 0;
            this.Location = new Point(newX, newY);

            // Marked as a background thread, so it does not keep the process running after the
            // main thread ends.
            Thread DeleteTh = new Thread(DeleteThread);
            DeleteTh.IsBackground = true;
            DeleteTh.Start();

            // With a document, TotalMoney comes from its Amount and the order total and member
            // balance go to the customer display. Without one, the caller's TotalMoney is shown as
            // both receivable and owed.
            if (SaveRetail != null)
            {
                // SellWay is parsed by enum member name. A text that names no member makes
                // Enum.Parse throw.
                theSellway = (eSellway)Enum.Parse(typeof(eSellway), SaveRetail.SellWay);
                TotalMoney = SaveRetail.Amount.ToString("f2");
                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData("订单金额：" + TotalMoney + (theVip != null ? "&会员卡余额：" + theVip.Balance.ToString("f2") : " "), "PD500_FALSE");
            }
            else
            {
                receivableAmtTxt.SetText(TotalMoney);
                oweAmtTxt.SetText(TotalMoney);
            }
            receivableAmtTxtShow.Text = TotalMoney;

            // Must run before the steps below, which look tenders up in Paylist and open the first
            // one.
            InitPayMent(); //初始化：付款方式 品项
            if (SaveRetail != null && SaveRetail.RetailPayList != null)
            {
                // Union keeps lines from the saved document together with lines added before Load.
                // For reference types it removes the same instance only, not equal values.
                RetailPayList = SaveRetail.RetailPayList.Union(RetailPayList).ToList();
            }
            //初步设置银联页面
            if (UnionPayAgent.UnionPayIsOpen == "1" && FirstPayId == "C")
            {
                // The bank device is on and "C" was asked for. A UseUnionPay result of -1 then
                // replaces the first tender with the one named 享钱支付 and opens it.
                string unionType = BufferList.GetSysSettingById("Pay_UnionPay_Type").Value;//设置银联类型
                if (!string.IsNullOrEmpty(unionType) && unionType != "0")
                {
                    if (BufferList.UseUnionPay() == -1)
                    {
                        Payment em5 = this.Paylist.Find(a => a.Name.Trim() == "享钱支付");
                        if (em5 != null)
                        {
                            FirstPayId = em5.Id;
                            UpdateRealPay(FirstPayId, true);
                        }
                    }
                }
            }
            // Only filled when the caller left theMainId empty.
            if (SaveRetail != null && theMainId == "")
            {
                if (theSellway == eSellway.零售) theMainId = SaveRetail.Id;
                else theMainId = SaveRetail.VoucherId;
            }
            // An open credit debt forces the credit tender before anything else.
            if (GzOweMoney > 0)
            {
                UpdateRealPay("T");
            }
            else if (string.IsNullOrEmpty(FirstPayId) == true)
            {
                Payment em = Paylist.First();
                if (em != null)
                {
                    // Vouchers ("2", "N") as the first tender are only remembered here. They get
                    // opened in Shown.
                    if (!TicketPayList.Contains(em.Id)) 
                    {
                        // When the first tender is "WS" and IsWSVipPay holds, stored value "E"
                        // opens without main-screen focus. Otherwise the first tender opens
                        // through the usual checks.
                        if (IsWSVipPay())
                        {
                            UpdateRealPay("E", false);
                        }
                        else
                        {
                            ChkClickPayMentElement();
                        }
                    }
                    else
                    {
                        FirstPayId = em.Id;
                    }
                }
            }
            else
            {
                // A tender the caller chose only gets its rounding here. Shown opens the tender
                // itself.
                CheckOutRoundByPayId(FirstPayId);
            }

            // Voucher, coupon and ticket sums of the original sale, used by the return pre-credit
            // further down.
            double tokenPayMoney = 0;
            double giftPayMoney = 0;
            double ticketPayMoney = 0;
            string customid = string.Empty;
            if (SaveRetail != null)
            {
                // A VoucherId means the document refers to an earlier sale, as on a return.
                if (!string.IsNullOrEmpty(SaveRetail.VoucherId))
                {
                    List<RetailPay> returnSaveRetailList = new RetailBLL().GetRetailPayListById(SaveRetail.VoucherId);
                    // If the original sale is not stored locally, its tender lines are fetched
                    // from the server. This happens only when online.
                    if (MainMenuForm.isInternet && returnSaveRetailList.Count == 0)
                    {
                        RetailClient api = new RetailClient();
                        // Each server row is converted field by field. Sequence goes through
                        // int.Parse, while the other fields use the BaseUtil converters.
                        foreach (DataRow dr in api.GetRetailPayListById(SaveRetail.VoucherId, User.posBranchId).Rows)
                        {
                            RetailPay theRetailPay = new RetailPay();
                            theRetailPay.CardId = BaseUtil.VarToStr(dr["CardId"]);
                            theRetailPay.CoinId = BaseUtil.VarToStr(dr["CoinId"]);
                            theRetailPay.ExchangeRate = BaseUtil.VarToFloat(dr["ExchangeRate"]);
                            theRetailPay.FlowId = BaseUtil.VarToFloat(dr["FlowId"]);
                            theRetailPay.PayAmt = BaseUtil.VarToFloat(dr["PayAmt"]);
                            theRetailPay.PayWay = BaseUtil.VarToStr(dr["PayWay"]);
                            theRetailPay.SellWay = dr["SellWay"].ToString();
                            theRetailPay.Sequence = int.Parse(dr["Sequence"].ToString());
                            theRetailPay.SheetId = dr["SheetId"].ToString();
                            theRetailPay.PayPresentAmt = BaseUtil.VarToFloat(dr["PayPresentAmt"]);
                            theRetailPay.ReturnPresentAmt = BaseUtil.VarToFloat(dr["ReturnPresentAmt"]);
                            theRetailPay.PayWayName = BaseUtil.VarToStr(dr["PayWayName"]);
                            returnSaveRetailList.Add(theRetailPay);
                        }
                    }

                    // Credit "T" lines of the original sale name the member in CardId, which is
                    // used to reload theVip and its open debt.
                    var nvpList = returnSaveRetailList.Where(t => t.PayWay == "T").ToList();

                    if (nvpList.Any())
                    {
                        customid = nvpList.First().CardId;
                        theVip = VipHelper.GetVipById(customid);
                        if (theVip != null) 
                        {
                            // The credit still unpaid is the credit limit minus the credit left.
                            GzOweMoney = theVip.CreditAmt - theVip.ValidCreditAmt;
                        }
                    }

                    // Each sum covers every line of that tender in the original sale: vouchers
                    // "N", coupons "KQ", member tenders and tickets "2".
                    tokenPayMoney = returnSaveRetailList.Where(t => t.PayWay == "N").Sum(s => s.PayAmt);
                    giftPayMoney = returnSaveRetailList.Where(t => t.PayWay == "KQ").Sum(s => s.PayAmt);
                    VipOrderMoney = returnSaveRetailList.Where(t => t.PayWay == "L" || t.PayWay == "E" || t.PayWay == "V").Sum(s => s.PayAmt);
                    ticketPayMoney = returnSaveRetailList.Where(t => t.PayWay == "2").Sum(s => s.PayAmt);
                }

                //尾零钱收款
                if (SaveRetail.RetailPayList != null && SaveRetail.RetailPayList.Count > 0)
                {
                    // "YY" and voucher lines are left out of what is shown as paid here. Their sum
                    // is handled apart in otherPayMoney.
                    var payMoney = SaveRetail.RetailPayList.Where(s => s.PayWay != "YY" && s.PayWay != "N").Sum(a => a.PayAmt);
                    foreach (RetailPay rp in SaveRetail.RetailPayList.Where(s => s.PayWay != "YY" && s.PayWay != "N"))
                    {
                        listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
                    }

                    // The saved sum is added to the receivable, while only "YY" and "N" lines are
                    // taken off owed. For example, TotalMoney 80 with saved lines of 20 and a "YY"
                    // line of 5 shows receivable 100, paid 25 and owed 75.
                    var oweMoney = BaseUtil.VarToFloat(TotalMoney) + payMoney;
                    var otherPayMoney = SaveRetail.RetailPayList.Where(s => s.PayWay == "YY" || s.PayWay == "N").Sum(a => a.PayAmt);
                    receivableAmtTxt.SetText(oweMoney.ToString("f2"));
                    factAmtTxt.Text = (payMoney + otherPayMoney).ToString("f2");
                    oweAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) - otherPayMoney).ToString("f2"));
                }
                else
                {
                    // Without saved lines, both amounts start at TotalMoney.
                    receivableAmtTxt.SetText(TotalMoney);
                    oweAmtTxt.SetText(TotalMoney);
                }

                receivableAmtTxtShow.Text = TotalMoney;

                //断电恢复
                var lst = TempRetail.XmlToRetailPay();
                // Lines saved before a power loss are restored. Any online charge or card type "2"
                // among them blocks leaving the form, because the money has already been taken.
                if (lst.Count > 0)
                {
                    // The restored sum is added to the paid figure and taken off TotalMoney for
                    // owed.
                    var factorialPayMoney = lst.Sum(a => a.PayAmt);
                    RetailPayList.AddRange(lst);
                    foreach (RetailPay rp in lst)
                    {
                        listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));

                        // Outside User.Retail_OpenYs mode, names containing 微信现金券 also block
                        // leaving, and an "E" line blocks when its card's CardFlag is "2".
                        if (!User.Retail_OpenYs)
                        {
                            if (rp.PayWay == "P" || rp.PayWay == "Z" || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("团购券") || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("微信现金券") || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("享钱"))
                            {
                                IsCanExit = false;
                            }
                            if (rp.PayWay == "E" && rp.CardId != "")
                            {
                                JalnoVo.Vip l = VipHelper.GetLocalCardInfo(rp.CardId, true);
                                if (l.CardFlag == "2") IsCanExit = false;
                            }
                        }
                        else
                        {
                            if (rp.PayWay == "P" || rp.PayWay == "Z" || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("团购券") || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("享钱"))
                            {
                                IsCanExit = false;
                            }
                        }
                    }
                    factAmtTxt.Text = (BaseUtil.VarToFloat(factAmtTxt.Text) + factorialPayMoney).ToString("f2");
                    oweAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) - factorialPayMoney).ToString("f2"));
                }
                else
                {
                    // The small-change offer needs a member, SmallChangeFlag "0", a positive
                    // amount, no pending barcode payment and a connection. It only runs when
                    // nothing was restored after a power loss.
                    if (theVip != null && SmallChangeFlag == "0" && SaveRetail.Amount > 0 && !BufferList.IsPayEvtatixBarcode && MainMenuForm.isInternet)
                    {
                        // The member's small-change balance is fetched from the server for
                        // theVip.Id.
                        VipMEntity vMEntity = new VipClient().GetVipBaseInfo(theVip.Id, User.loginKey);
                        double SmallChange = 0;
                        if (vMEntity != null)
                        {
                            // In User.Retail_OpenYs mode SmallChange arrives as plain text.
                            // Otherwise it is decrypted first.
                            if (User.Retail_OpenYs)
                            {
                                SmallChange = BaseUtil.VarToFloat(vMEntity.SmallChange);
                            }
                            else
                            {
                                string tml = StreamUtil.Decrypt(vMEntity.SmallChange, "<SMALL_CHANGE_KEY>");
                                // The value is truncated to cents through a round-trip to "f2". An
                                // empty result counts as 0.
                                SmallChange = tml.Trim() == "" ? 0 : BaseUtil.VarToFloat(BaseUtil.VarToFloat(tml).ToString("f2"));
                            }
                            if (SmallChange > 0)
                            {
                                theVip.SmallChange = SmallChange;
                                // A is the fractional part of the amount, rounded to cents. For
                                // example, 25.60 gives 0.60. Paying with small change is only
                                // offered when the balance covers it.
                                double A = BaseUtil.VarToFloat(SaveRetail.Amount % 1, 2);
                                if (SmallChange >= A && A != 0)
                                {
                                    var payList = (from c in BufferList.GetPaymentByList() where "'V'".Contains(c.Id) select c).ToList();
                                    Payment BaseEm = BufferList.GetCachedPaymentById("V");

                                    // Tender "V" must exist with PosFlag "1" and the cashier must
                                    // agree before FirstPayId becomes "V" for Shown to open.
                                    if (BaseEm != null && BaseEm.PosFlag == "1" && MessageHelper.ShowYesNo("是否使用零钱付款") == DialogResult.Yes)
                                    {
                                        FirstPayId = "V";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                receivableAmtTxt.SetText(TotalMoney);
                oweAmtTxt.SetText(TotalMoney);
            }

            //获取显示数据
            receivableAmtTxtShow.Text = TotalMoney;

            //会员消费开启会员特价促销
            if (theSellway == eSellway.会员消费 && !string.IsNullOrEmpty(sVipId))
            {
                // For member consumption with sVipId set, theVip is reloaded.
                theVip = VipHelper.GetVipById(sVipId);
            }
            // The auth panel gets the receivable as shown after all the adjustments above.
            authShowMoney1.AuthReckonAmt(BaseUtil.VarToDecimal(receivableAmtTxt.GetText()));

            // Voucher, ticket and coupon amounts from the original sale. On a return they may be
            // credited back first.
            double allReturnTokenPayment = Math.Round(tokenPayMoney + ticketPayMoney + giftPayMoney, 2);
            if (allReturnTokenPayment > 0)
            {
                // With Return_GiftTicket_First at "1", voucher "N" and ticket "2" lines are booked
                // as negatives and the whole voucher total goes back onto owed. With any other
                // value only coupon "KQ" lines are handled.
                if (BufferList.GetSysSettingById("Return_GiftTicket_First").Value == "1")
                {
                    // This pre-crediting is skipped for retail sales, and when the amount owed is
                    // smaller than the voucher total.
                    if (Math.Abs(BaseUtil.VarToFloat(oweAmtTxt.GetText())) < allReturnTokenPayment || theSellway == eSellway.零售)
                    {
                        Share.Log("付款界面加载完毕,进行付款");
                        return;
                    }
                    if (tokenPayMoney > 0)
                    {
                        double ReturnTokenPayment = new RetailBLL().GetRetailPayReturn(SaveRetail.VoucherId, new List<string> { "N" });
                        // Only the part of the voucher not yet returned on earlier returns is
                        // credited back.
                        double retPay = Math.Round(tokenPayMoney - Math.Abs(ReturnTokenPayment), 2);
                        // Booked as a negative line, so it offsets the refund.
                        if (retPay > 0) InsertPayWayDs("N", -retPay);
                    }

                    if (ticketPayMoney > 0)
                        InsertPayWayDs("2", -ticketPayMoney);

                    // Owed moves toward zero, because on a return it is negative and the voucher
                    // total is positive. For example, owed -100 with 30 in vouchers becomes -70.
                    oweAmtTxt.SetText((BaseUtil.VarToFloat(oweAmtTxt.GetText()) + allReturnTokenPayment).ToString("f2"));
                    // A tender control is needed before its Money can be set, so the default
                    // tender is opened first.
                    if (theRealPayControl == null)
                    {
                        ChkClickPayMentElement();
                    }
                    // The control is preset with the absolute total less vouchers. For example, a
                    // total of -100 with 30 in vouchers gives 70.00.
                    theRealPayControl.Money = (Math.Abs(Convert.ToDouble(TotalMoney)) - allReturnTokenPayment).ToString("f2");
                    // The paid figure starts at the negative voucher total.
                    factAmtTxt.Text = (-allReturnTokenPayment).ToString("f2");
                }
                else
                {
                    // && binds tighter than ||, so a retail sale returns here whatever the coupon
                    // amount. Otherwise it returns when coupons exist and exceed the absolute
                    // amount owed.
                    if (giftPayMoney > 0 && Math.Abs(BaseUtil.VarToFloat(oweAmtTxt.GetText())) < giftPayMoney || theSellway == eSellway.零售)
                    {
                        Share.Log("付款界面加载完毕,进行付款");
                        return;
                    }
                    if (giftPayMoney > 0)
                        InsertPayWayDs("KQ", -giftPayMoney);
                    oweAmtTxt.SetText((BaseUtil.VarToFloat(oweAmtTxt.GetText()) + giftPayMoney).ToString("f2"));
                    if (theRealPayControl == null)
                    {
                        ChkClickPayMentElement();
                    }
                    theRealPayControl.Money = (Math.Abs(Convert.ToDouble(TotalMoney)) - giftPayMoney).ToString("f2");
                    factAmtTxt.Text = (-giftPayMoney).ToString("f2");
                }
            }
            Share.Log("付款界面加载完毕,进行付款");
            // If nothing is left to pay after loading (for example, everything was recovered), the
            // form closes as paid.
            if (BaseUtil.VarToDecimal(oweAmtTxt.GetText()) == 0)
            {
                this.DialogResult = DialogResult.OK;
                IsCanExit = true;
                if (SaveRetail != null)
                {
                    SaveRetail.RetailPayList = RetailPayList;
                }
                OnCloseWindow();
            }

            if (User.posEvtatixWSPay && SaveRetail != null)
            {
                if (IsWSVipPay())
                {
                    // The member prompt mode is "0" when theVip's balance covers the amount owed
                    // and "1" when it does not. Without IsWSVipPay the WS payment starts with this
                    // window's handle.
                    if (theVip.Balance >= BaseUtil.VarToFloat(TheOweAmt))
                    {
                        WSPayCommon.VipPayPrompt(SaveRetail,"0");
                    }
                    else
                    {
                        WSPayCommon.VipPayPrompt(SaveRetail, "1");
                    }
                    
                }
                else
                {
                    WSPayCommon.WXPayment(SaveRetail, this.Handle);
                }
            }

            // An Enter within 50 ms of this moment counts as too fast in OnEnterKeyAction.
            _loadTime = DateTime.Now;
            if(theVip != null)
            {
                // The member balance is stored so it can be restored if the form is cancelled.
                theBaseVip = new Vip();
                theBaseVip.Balance = theVip.Balance;
            }
            
        }

        /// <summary>
        /// App支付初始化
        /// </summary>

        private void EvtatixXmlLoad()
        {
            // Restores lines saved before a power loss, as Load does, and then recovers one
            // pending online order. The order is only looked at when no line's name starts with 享钱
            // and the saved pay number equals theMainId. A complete query result, or a confirmed
            // manual check in PayEnter, books it through SetEvtatixOutTageForQuerry, and a
            // cancelled check deletes the saved record. Errors in the recovery part are only
            // logged.
            List<RetailPay> lst = TempRetail.XmlToRetailPay();
            if (lst.Count > 0)
            {
                var payMoney = lst.Sum(a => a.PayAmt);
                // The XML is parsed a second time here, so the added lines are new instances,
                // separate from those in lst.
                RetailPayList.AddRange(TempRetail.XmlToRetailPay());
                foreach (RetailPay rp in lst)
                {
                    listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));

                    if (!User.Retail_OpenYs)
                    {
                        if (rp.PayWay == "P" || rp.PayWay == "Z" || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("团购券") || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("微信现金券") || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("享钱"))
                        {
                            IsCanExit = false;
                        }
                        if (rp.PayWay == "E" && rp.CardId != "")
                        {
                            JalnoVo.Vip l = VipHelper.GetLocalCardInfo(rp.CardId, true);
                            if (l.CardFlag == "2") IsCanExit = false;
                        }
                    }
                    else
                    {
                        if (rp.PayWay == "P" || rp.PayWay == "Z" || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("团购券") || BufferList.GetCachedPaymentById(rp.PayWay).Name.Contains("享钱"))
                        {
                            IsCanExit = false;
                        }
                    }
                }
                receivableAmtTxt.SetText(TotalMoney);
                factAmtTxt.Text = (BaseUtil.VarToFloat(factAmtTxt.Text) + payMoney).ToString("f2");
                // Owed is TotalMoney less the restored sum, and the receivable shows TotalMoney.
                oweAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) - payMoney).ToString("f2"));

            }
            // App支付处理
            try
            {
                // If any line already starts with 享钱, the saved order is taken as booked and the
                // query is skipped.
                List<RetailPay> payList = RetailPayList == null ? null : RetailPayList.Where(x => x.PayWayName.StartsWith("享钱")).ToList();
                if (payList == null || payList.Count < 1)
                {

                    TempRetail.EvtatixInfo evtatixInfo = TempRetail.XmlToEvtatixPayId();
                    // Recovery only applies when the saved pay number matches this document.
                    if (evtatixInfo != null && !string.IsNullOrEmpty(evtatixInfo.PayNo) && !string.IsNullOrEmpty(evtatixInfo.OffLineTradeNo) && !string.IsNullOrEmpty(theMainId) && evtatixInfo.PayNo.Trim().Equals(theMainId.Trim()))
                    {
                        // 1 means not confirmed, and 0 means the query returned a complete result.
                        int xddqueryResult = 1;
                        string evtatixOrderId = "";
                        string evtatixWay = "";
                        double yhAmount = 0;
                        if (!User.Retail_OpenYs)
                        {
                            EvtatixQuerryResultReturnInfo evtatixReturn = new EvtatixQuerryResultReturnInfo();
                            EvtatixPayBLL.query(evtatixInfo.OffLineTradeNo, "", ref evtatixReturn);
                            if (evtatixReturn == null || evtatixReturn.code != 0)
                            {
                                xddqueryResult = 1;
                            }
                            else if (evtatixReturn.data == null || string.IsNullOrEmpty(evtatixReturn.data.payment_method_name) || string.IsNullOrEmpty(evtatixReturn.data.sn))
                            {
                                xddqueryResult = 1;
                                this.ShowMessage("支付异常:未获取到完整的支付信息");

                            }
                            else
                            {
                                xddqueryResult = 0;
                                evtatixOrderId = BaseUtil.VarToStr(evtatixReturn.data.sn, "").Trim();
                                evtatixWay = BaseUtil.VarToStr(evtatixReturn.data.payment_method_name).Trim();
                                // The discount is the sum of the two coupon amounts, each read to
                                // two places.
                                yhAmount = BaseUtil.VarToFloat(evtatixReturn.data.coupon_amount, 2) + BaseUtil.VarToFloat(evtatixReturn.data.shop_coupon_amount, 2);
                            }
                        }
                        else
                        {
                            // In User.Retail_OpenYs mode the query returns the status and fills
                            // the order id, way and discount through ref parameters.
                            xddqueryResult = DorraVik.EvtatixPayBLL_YS.query(evtatixInfo.OffLineTradeNo, "", ref evtatixOrderId, ref evtatixWay, ref yhAmount);
                        }
                        if (xddqueryResult == 0)
                        {
                            SetEvtatixOutTageForQuerry(evtatixInfo, true, "", evtatixOrderId, evtatixWay, yhAmount);
                        }
                        else
                        {
                            // When the query cannot confirm payment, the cashier checks by hand in
                            // PayEnter.
                            PayEnter payenter = new PayEnter(evtatixInfo.OffLineTradeNo);
                            DialogResult result = payenter.ShowDialog(this);
                            if (result == DialogResult.OK)
                            {
                                if (payenter.QuerryPayStatus)
                                {
                                    SetEvtatixOutTageForQuerry(evtatixInfo, true, "", payenter._evtatixId, payenter._evtatixRetailPayName, payenter._payYhAmt);
                                }
                                else
                                {
                                    SetEvtatixOutTageForQuerry(evtatixInfo, false, payenter.ReturnStr, "", "");
                                }
                            }
                            else
                            {
                                // Cancelling the manual check deletes the saved record, so the
                                // order is not offered again.
                                TempRetail.DelectRetailEvtatix();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Share.Log("享钱断电数据恢复失败" + ex.Message);
            }
        }

        /// <summary>
        /// 恢复扫码或享钱付款界面
        /// </summary>
        public void SetEvtatixOutTageForQuerry(TempRetail.EvtatixInfo evtatixInfo, bool isQuerryTrue = true, string returnStr = "", string evtatixOrderId = "", string evtatixRetailPayName = "", double yhAmt = 0)
        {
            string evtatixWay = "";
            string evtatixId = "";
            double useCanUse = 0;
            double yhAmount = 0;
            // A confirmed query supplies the names directly. Otherwise returnStr is split on
            // commas: its first part picks the tender by id and its second part is the order id.
            if (isQuerryTrue)
            {
                yhAmount = yhAmt;
                evtatixWay = evtatixRetailPayName;
                evtatixId = evtatixOrderId;
                Share.Log("享钱断电数据-通过动态库查询结果：付款方式：" + evtatixWay + "，Xdd编号：" + evtatixId);
            }
            else
            {
                // returnStr needs at least two comma parts. With fewer, reading index 1 throws.
                string[] ReturnStrArr = returnStr.Split(',');
                if (BufferList.EvtatixPaymentList == null || BufferList.EvtatixPaymentList.Count < 1)
                {
                    evtatixWay = "享钱支付";
                }
                else
                {
                    List<Payment> evtatixPayment = BufferList.EvtatixPaymentList.Where(t => t.Id == ReturnStrArr[0]).ToList();
                    if (evtatixPayment == null || evtatixPayment.Count < 1)
                    {
                        evtatixWay = "享钱支付";
                    }
                    else
                    {
                        evtatixWay = evtatixPayment.First().Name;
                    }
                }
                evtatixId = ReturnStrArr[1];
               
                Share.Log("享钱断电数据-人工确认查询结果：付款方式：" + evtatixWay + "，Xdd编号：" + evtatixId);
            }
            // The booked amount is the order amount saved before the power loss, not a value from
            // the query.
            useCanUse = BaseUtil.VarToFloat(evtatixInfo.OrderAmt);
            // A zero or negative order amount books nothing.
            if (useCanUse <= 0)
            {
                return;
            }
            // The order is written through EvtatixOutTageHandle before the line joins the list.
            EvtatixOutTageHandle.InsertAndPay(evtatixInfo.PayNo, useCanUse.ToString(), evtatixInfo.OffLineTradeNo, evtatixId, "享钱-" + evtatixWay, "", "");
            // The charge has already happened, so the form can no longer be left without
            // finishing.
            IsCanExit = false;
            // Stored as BusinessOrderNo, which the failed member settlement in OnEnterPayKeyAction
            // uses to refund.
            SaveRetail.BusinessOrderNo = evtatixId;
            SaveRetail.Memo = "享钱：断电保护  " + (string.IsNullOrWhiteSpace(SaveRetail.Memo) ? "" : SaveRetail.Memo);
            RetailPay rp = new RetailPay();
            rp.SheetId = evtatixInfo.PayNo;
            // Continues after the largest Sequence in the list, or starts at 1.
            rp.Sequence = RetailPayList == null || RetailPayList.Count < 1 ? 1: RetailPayList.Max(x => x.Sequence) + 1;
            rp.SellWay = "A";

            // Confirmed queries look the tender up with the 享钱- prefix, and manual results use the
            // name as given.
            Payment byName = BufferList.GetEvtatixPaymentByName(isQuerryTrue ? "享钱-" + evtatixWay : evtatixWay);
            if (byName == null || string.IsNullOrEmpty(byName.Id))
            {
                // Tenders whose name does not match any configured tender fall back to the id
                // "X2".
                rp.PayWay = "X2";
                rp.PayWayName = isQuerryTrue ? "享钱-" + evtatixWay : evtatixWay;
            }
            else
            {
                rp.PayWay = byName.Id;
                rp.PayWayName = isQuerryTrue ? "享钱-" + evtatixWay : evtatixWay;
            }
            rp.CoinId = "RMB";
            rp.ExchangeRate = 1;
            rp.PayAmt = useCanUse;
            // Both balance fields carry the discount amount.
            rp.AfterBalanceAmt = yhAmount;
            rp.CardBalance = yhAmount;

            rp.ShopCouponAmt = evtatixInfo.ShopCouponAmt;
            rp.ShopCouponAmtMemo = evtatixInfo.ShopCouponAmtMemo;
            RetailPayList.Add(rp);
            listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
            if (SaveRetail != null)
            {
                SaveRetail.RetailPayList = RetailPayList;

            }
            // Paid grows by this amount from its current value, and owed is set to TotalMoney
            // minus this amount.
            receivableAmtTxt.SetText(TotalMoney);
            factAmtTxt.Text = (BaseUtil.VarToFloat(factAmtTxt.Text) + useCanUse).ToString("f2");
            oweAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) - useCanUse).ToString("f2"));
        }
        /// <summary>
        /// 是否满足微生活会员接口付款的条件
        /// </summary>
        /// <returns></returns>
        public bool IsWSVipPay()
        {
            // Holds only when the first tender in Paylist is "WS", a member is set, its class has
            // SavingFlag "1", the form is online and the server reports a stored balance above 0.
            // Load uses it to open "E" and to pick the member prompt.
            var returnResult = false;
            Payment em = Paylist.First();
            if (em != null && em.Id == "WS" && theVip != null)
            {
                if (theVip.VipClsMode != null && theVip.VipClsMode.SavingFlag == "1" && MainMenuForm.isInternet)
                {
                    if (VipHelper.GetVipAssetsById(theVip.Id).Balance > 0)
                    {
                        returnResult = true;
                    }
                    
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Called once from the constructor. It connects the keypad's Clear and Enter keys and the
        /// auth panel's click to this form.
        /// </summary>
        private void InitUserControl()
        {
            payBoard.setClearAction(OnClearKeyAction);
            payBoard.setEnterAction(OnEnterKeyAction);
            authShowMoney1.ele_ClickAfter += SelectText;
        }

        //初始化付款方式
        private void InitPayMent()
        {
            // Each sell way starts from the cached tender list and drops ids. The tests are plain
            // substring checks against a text such as "'L','E',...", so any id found inside that
            // text is removed. For member recharge and member consumption with an amount of 0 or
            // less, the list is not rebuilt, and only 微信现金券 is dropped from what Paylist already
            // holds.
            if (theSellway == eSellway.会员充值)
            {
                if (BaseUtil.VarToFloat(TotalMoney) > 0)
                {
                    Paylist = BufferList.GetPaymentByList().Where(c => "'L','E','S','T','V','N','Y','F'".Contains(c.Id) == false).ToList();
                    Paylist = Paylist.Where(x => "团购券".Equals(x.Name) == false).ToList();
                }
                Paylist = Paylist.Where(t => t.Name != "微信现金券").ToList();
            }
            else if (theSellway == eSellway.会员消费)
            {
                if (BaseUtil.VarToFloat(TotalMoney) > 0)
                {
                    Paylist =  BufferList.GetPaymentByList().Where(c => "'E','S','T','V','N','Y','F','L'".Contains(c.Id) == false).ToList();
                    Paylist = Paylist.Where(x => "团购券".Equals(x.Name) == false).ToList();
                }
                Paylist = Paylist.Where(t => t.Name != "微信现金券").ToList();
            }
            else if (theSellway == eSellway.充值退货)
            {
                Paylist = BufferList.GetPaymentByList().Where(c => "'L','E','S','T','V','N','Y','P','Z','F'".Contains(c.Id) == false).ToList();
                Paylist = Paylist.Where(t => "团购券".Equals(t.Name) == false).ToList();
                Paylist = Paylist.Where(t => t.Name != "微信现金券").ToList();
            }
            else if (theSellway == eSellway.采购退货)
            {
                Paylist = BufferList.GetPaymentByList().Where(c => "'S'".Contains(c.Id) == false).ToList();
                Paylist = Paylist.Where(t => t.Name != "团购券").ToList();
            }
            else if (theSellway == eSellway.积分换卡)
            {
                Paylist = BufferList.GetPaymentByList().Where(c => "'S','G','E','T','N','U','V','W'".Contains(c.Id) == false).ToList();
                Paylist = Paylist.Where(t => t.Name != "微信现金券" && "团购券".Equals(t.Name) == false).ToList();
            }
            else if (theSellway == eSellway.收银确认 || theSellway == eSellway.任意确认)
            {
                // Ids 1, A, C and E are always allowed, together with every tender not marked as a
                // system default.
                Paylist = BufferList.GetPaymentByList().Where(c => "'1','A','C','E'".Contains(c.Id) || c.Memo.Contains("系统默认，不能删除") == false).ToList();
                if (BaseUtil.VarToFloat(TotalMoney) < 0) 
                {
                    // On a negative amount tender "1" is dropped, and in User.Retail_OpenYs mode
                    // "E" is dropped as well.
                    Paylist.RemoveAll(x => x.Id == "1");
                }
                if (User.Retail_OpenYs)
                {
                    Paylist.RemoveAll(x => x.Id == "E");
                }
            }
            else if (theSellway == eSellway.退货单确认)
            {
                // A return confirmation offers only the tender named 享钱支付.
                Paylist = BufferList.GetPaymentByList().Where(c => "享钱支付".Equals(c.Name)).ToList();
            }
            else if (theSellway == eSellway.公司内购)
            {
                Paylist = BufferList.GetPaymentByList().Where(c => "'1','A','C','E'".Contains(c.Id) || c.Memo.Contains("系统默认，不能删除") == false).ToList();
                if (BaseUtil.VarToFloat(TotalMoney) < 0)
                {
                    Paylist.RemoveAll(x => x.Id == "1");
                }
                if (User.Retail_OpenYs)
                {
                    Paylist.RemoveAll(x => x.Id == "E");
                }
            }
            else if (SmallChangeFlag == "1")
            {
                Paylist = BufferList.GetPaymentByList().Where(c => "'V'".Contains(c.Id) == false).ToList();
            }
            else
            {
                Paylist = BufferList.GetPaymentByList();
            }

            
            // In User.Retail_OpenYs mode credit "T" is removed, and an exchange
            // (TempRetail.Sellwaystr 换货) also loses "V", "L" and "E".
            if (User.Retail_OpenYs && Paylist != null)
            {
                Paylist = Paylist.Where(x => x.Id != "T").ToList();
            }
            if (User.Retail_OpenYs && Paylist != null && TempRetail.Sellwaystr == "换货")
            {
                Paylist = Paylist.Where(x => x.Id != "V" && x.Id != "L" && x.Id != "E").ToList();
            }
            //scm对应银行卡支付
            if (User.Retail_OpenYs)
            {
                // Points "L" stay in this mode only when the card settings enable points payment.
                if(YsCarPro == null || YsCarPro.integralRuleVo == null || YsCarPro.integralRuleVo.isOpenIntegralPay != 1)
                {
                    Paylist = Paylist.Where(x => x.Id != "L").ToList();
                }
            }

            // Tender "WS" needs posEvtatixWSPay.
            if (!User.posEvtatixWSPay)
            {
                Paylist = Paylist.Where(x => x.Id != "WS").ToList();
            }
            string unionType = MainMenuForm.System_UnionPayType;
            // Scan and bank tenders only stay in automatic mode ("2" with UnionPayFlag "0").
            if (unionType != "2" || MainMenuForm.UnionPayFlag != "0")
            {
                string[] yls = { "YL", "YS", "SM" };
                Paylist = Paylist.Where(p => !yls.Contains(p.Id)).ToList();
            }
            // Tender "SB" stays only when OtherPay_CustNameAndPayId is set, the bank mode is "2"
            // with UnionPayFlag "0", and the sell way is 零售 or 退货.
            string isOpenCustNameAndPayWay = BufferList.GetSysSettingById("OtherPay_CustNameAndPayId").Value;
            if (isOpenCustNameAndPayWay == "" || unionType != "2" || MainMenuForm.UnionPayFlag != "0" || (theSellway != eSellway.零售 && theSellway != eSellway.退货))
            {
                Paylist = Paylist.Where(p => p.Id != "SB").ToList();
            }

            //移除卡卷核销
            string unionCardPayCount = "0";
            // A missing UnionCardPayCount entry counts as "0", which removes 卡券核销.
            SysSoftWareAuth authEntity = BufferList.SysSoftWareAuths.Find(x => x.Id == "UnionCardPayCount");
            if (authEntity != null)
            {
                unionCardPayCount = authEntity.Value;
            }
            // Coupon write-off is also removed in practice mode and for recharge, points exchange
            // and member consumption.
            if (unionCardPayCount != "1" || _SysSetting.IsPracticeModel || theSellway == eSellway.会员充值 || theSellway == eSellway.积分换卡 || theSellway == eSellway.会员消费)
            {
                Paylist = Paylist.Where(p => p.Name != "卡券核销").ToList();
            }

            //非零售、退货不能云闪付扫码
            if (theSellway != eSellway.零售 && theSellway != eSellway.退货)
            {
                Paylist = Paylist.Where(p => p.Id != "SM").ToList();
                // Documents other than sales and returns also lose "C" when an external bank
                // device type other than "0" is set.
                if (MainMenuForm.ppc.UnionPay_Type != null && MainMenuForm.ppc.UnionPay_Type != "0")
                {
                    Paylist = Paylist.Where(p => p.Id != "C").ToList();
                }
            }

            //扫码不能手动输入
            if (isOpenCustNameAndPayWay == "WXGC_SaoMa" && theSellway == eSellway.退货)
            {
                Paylist = Paylist.Where(p => p.Id != "SB").ToList();
            }
            //显示行数
            int GPanelRows = Paylist.Count > 6 ? 6 : Paylist.Count;
            // With six tenders or fewer the panel is cleared, which removes panel2 and its paging
            // buttons. With more, panel2 stays and the buttons are added next to it.
            if (Paylist.Count <= 6) flowPanelPayMentList.Controls.Clear();
            RetailPages.retailPayMentForm = this;
            PayMentTitle[] ep = new PayMentTitle[GPanelRows];
            // Button i shows Paylist[i], and its Id is that list index, which the paging handlers
            // shift by six.
            for (int i = 0; i < GPanelRows; i++)
            {
                ep[i] = AddPayMentPanelItem(Paylist[i], i);
            }
            flowPanelPayMentList.Controls.AddRange(ep);
            // These handlers are added on each call, and InitPayMent runs once, from Load.
            PriorButton.KeyClick += PriorButton_Click;
            NextButton.KeyClick += NextButton_Click;
            baseBtnClose.KeyClick += OnCloseWindow;
        }

        /// <summary>
        /// Opens the first tender through ChkClickPayMentElement.
        /// </summary>
        private void InitDefaultRealPay()
        {
            ChkClickPayMentElement();
        }

        /// <summary>
        /// Switches the active tender control. Rounding is worked out again each time. An id that
        /// is not in Paylist cancels and closes the form.
        /// </summary>
        public void UpdateRealPay(string Id, bool IsMainScreen = true)
        {
            // The card tender may be sent to id "1" by the probability strategy when it is turned
            // on.
            if (Id.Equals("C", StringComparison.CurrentCultureIgnoreCase) &&
                BufferList.EvtatixPalyAisle != null && BufferList.EvtatixPalyAisle.strategySwitch == 1)
            {
                if (RetailPosForm.EvtatixProbability.Instance().IsEvtatixPaly())
                {
                    Id = "1";
                }
            }

            // Rounding runs before the new control exists, and it can close the form when rounding
            // alone settles the bill.
            CheckOutRoundByPayId(Id);
            // The auth panel only shows for cash "A": on sales, or on recharge, member consumption
            // and cashier confirmation with a positive amount.
            authShowMoney1.Visible = Id == "A" && (theSellway == eSellway.零售
                || theSellway == eSellway.会员充值 && BaseUtil.VarToFloat(TotalMoney) > 0
                || theSellway == eSellway.会员消费 && BaseUtil.VarToFloat(TotalMoney) > 0
                || theSellway == eSellway.收银确认 && BaseUtil.VarToFloat(TotalMoney) > 0);
            // The old control is dropped from panelPay before the new one is created.
            panelPay.Controls.Clear();
            ShowMessage("付款中...");
            ShowItemCommendPicture2.ExecTotalMoney(BaseUtil.VarToFloat(TotalMoney));
            string displayArg = BufferList.GetSysSettingById(SysSettingEnum.Pos_CustomerDisplay_ShowInfo.ToString()).Value; // 客显显示参数
            if (!string.IsNullOrEmpty(displayArg) && displayArg == "SUMTOTAL")
            { //客显参数 应付:200
                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(TotalMoney, displayArg);
            }
            // Ids that are unknown or were filtered out of Paylist reach the else branch, which
            // cancels and closes the form.
            if (Paylist.Where(a => a.Id == Id).Count() > 0)
            {
                Payment em = Paylist.Where(a => a.Id == Id).First();
                // The factory picks the control from the id and gets em.IsshowNo, this form, the
                // Ys mode flag and IsMainScreen.
                theRealPayControl = PayMentFactory.CreatePayControl(Id, em.IsshowNo, this, User.Retail_OpenYs, IsMainScreen);

                // For "E" the amount box is hidden and the title reads 储值卡结算. Every other tender
                // sets it back to 结 算.
                if (Id == "E")
                {
                    theRealPayControl.txtPayMent.Visible = false;
                    label6.Text = "储值卡结算";
                }
                else
                {
                    label6.Text = "结 算";
                }
                theRealPayControl.PayName = em.Name;
                theRealPayControl.PayId = Id;
                theRealPayControl.DefaultFocus();

                if (Id != "G")
                {
                    theCurrency = BufferList.GetCachedExchangeRateById("RMB");
                }

                this.panelPay.Controls.Add(theRealPayControl);
                // Focus is set again once the control sits in panelPay, because the first call
                // happens before it has a parent.
                theRealPayControl.DefaultFocus();
                // These tenders start their device or scan flow as soon as they are selected.
                if (Id == "SB" || Id == "SM" || Id == "YS" || Id == "YL" || Id == "F")
                {
                    // With "SM" and no device type, the message is only a warning and After_Save
                    // still runs.
                    if (Id == "SM" && MainMenuForm.ppc.UnionPay_Type == null)
                    {
                        ShowMessage("请在外接设备设置中启用银联...");
                    }
                    theRealPayControl.After_Save();
                }
                //新银联支付
                if (Id == "C")
                {
                    // For "C" with both bank settings non-zero and UnionPayFlag "0" (automatic),
                    // the device flow starts at once.
                    string unionType = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pay_UnionPay_Type").Value); //类型
                    string unionMetod = new SysSettingBLL().Load("OpenUnionPayFlag").Value;
                    bool isconfig = MainMenuForm.UnionPayFlag == "0" ? true : false; // 0自动模式 
                    if (unionType != "0" && !string.IsNullOrEmpty(unionType) && !string.IsNullOrEmpty(unionMetod) && unionMetod != "0")
                    {
                        if (isconfig)
                        {
                            theRealPayControl.After_Save();
                            return;
                        }
                    }
                }
            }
            else
            {
                // Any id not in Paylist ends the dialog with Cancel.
                ShowMessage("此付款方式不存在或未启用...");
                MessageHelper.ShowInfo("此付款方式不存在或未启用");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Creates one tender button. The shown name is the tender name, a space and its hotkey. Id
        /// is the index into Paylist, and a click goes to ClickPayMentElement.
        /// </summary>
        private PayMentTitle AddPayMentPanelItem(Payment em, int Id)
        {
            PayMentTitle paymentTitleItem = new PayMentTitle();
            paymentTitleItem.ShowName = em.Name + " " + em.keyName;
            paymentTitleItem.Id = Id;
            paymentTitleItem.PayName = em.Name;
            paymentTitleItem.PayId = em.Id;
            paymentTitleItem.KeyClick += ClickPayMentElement;
            return paymentTitleItem;
        }

        /// <summary>
        /// Refills a button when paging, and a null tender hides it. Id is always set, even on
        /// hidden slots, so later paging can shift from it. Here the name and hotkey are joined
        /// without a space, and Name is set instead of PayName.
        /// </summary>
        private void UpdatePayMentPanelItem(Payment em, PayMentTitle payMentControl, int Id)
        {
            if (em != null)
            {
                payMentControl.ShowName = em.Name + em.keyName;
                payMentControl.Visible = true;
                payMentControl.Name = em.Name;
                payMentControl.PayId = em.Id;
            }
            else
            {
                payMentControl.ShowName = "";
                payMentControl.Visible = false;
            }
            payMentControl.Id = Id;
        }


        /// <summary>
        /// Sets receivable and owed to the same text.
        /// </summary>
        private void InitMoney(string TotalMoney)
        {
            receivableAmtTxt.SetText(TotalMoney);
            oweAmtTxt.SetText(TotalMoney);
        }

        /// <summary>
        /// Reads the receivable back from its label text.
        /// </summary>
        public double GetReceivableAmt()
        {
            return BaseUtil.VarToFloat(receivableAmtTxt.GetText());
        }

        /// <summary>
        /// Appends one tender line to RetailPayList. The amount is rounded to cents, and a zero
        /// amount only shows a prompt, so nothing is added. Sequence is one more than the current
        /// maximum, which keeps the numbers unique after removals. It may throw for stored-value
        /// cards when the floor balance would be broken, so callers wrap it in try/catch.
        /// </summary>
        private void InsertPayWayDs(string PayId, double insertMoney, string vipID = "")
        {
            // Rounded before the zero test, so an amount below half a cent also counts as 0 and
            // adds no line.
            insertMoney = Math.Round(insertMoney, 2);
            if (insertMoney == 0)
            {
                ShowMessage("请输入付款金额...");
                return;
            }
            // the pay line keeps the way's letter code; the screens' names share those codes
            var sellWayStr = Enum.GetNames(typeof(eSellway)).FirstOrDefault(n => n.Length == 1 && Enum.Parse(typeof(eSellway), n).Equals(theSellway)) ?? Enum.GetName(typeof(eSellway), theSellway);
            // pm's fields are read right away, so PayId must be a cached tender id.
            Payment pm = BufferList.GetCachedPaymentById(PayId);
            RetailPay newRetailPay = new RetailPay();

            // This tender is always booked in RMB at the cached rate, whatever currency was chosen
            // before.
            if (pm.Name == "享钱支付")
            {
                theCurrency = BufferList.GetCachedExchangeRateById("RMB");
            }

            newRetailPay.OpenMoneyBox = pm.OpenMoneyBox;
            if (RetailPayList.Count == 0)
            {
                newRetailPay.Sequence = 1;
            }
            else
            {
                newRetailPay.Sequence = RetailPayList.Max(x => x.Sequence) + 1;
            }

            newRetailPay.PayWayName = pm.Name;
            newRetailPay.PayAmt = insertMoney;
            // The line keeps theCurrency's rate and id next to PayAmt.
            newRetailPay.ExchangeRate = theCurrency.ExchangeRate;

            // The card id is vipID when given. Otherwise it is the current control's card id, or
            // the member id for "W".
            string customerId = "";
            if (theRealPayControl != null)
            {
                customerId = theRealPayControl.GetCardId();
            }

            // Small-change deposits ("W") are booked against the member, not against the card read
            // by the control.
            if (PayId == "W" && theVip != null)
            {
                customerId = theVip.Id;
            }

            if (string.IsNullOrEmpty(vipID) && !string.IsNullOrEmpty(customerId))
            {
                vipID = customerId;
            }

            newRetailPay.CardId = vipID;
            newRetailPay.SellWay = sellWayStr;
            newRetailPay.PayWay = PayId;
            newRetailPay.CoinId = theCurrency.Id;

            // A voucher payment also records the control's voucher model in GiftList, except on
            // change lines.
            if (PayId == "N" && theSellway != eSellway.Change)
            {
                PayGiftCertificate nc = theRealPayControl as PayGiftCertificate;
                if (nc != null && nc.gfitModel != null)
                {
                    GiftList.Add(nc.gfitModel);
                }
            }
            // For a coupon refund, the card id of the original coupon line is carried over so the
            // refund matches the original sale.
            if (PayId == "KQ" && theSellway != eSellway.Change && SaveRetail.VoucherId != null)
            {
                List<RetailPay> returnSaveRetailList = new RetailBLL().GetRetailPayListById(SaveRetail.VoucherId);
                if (returnSaveRetailList.Where(t => t.PayWay == "KQ").Count() > 0)
                {
                    newRetailPay.CardId = returnSaveRetailList.Where(t => t.PayWay == "KQ").FirstOrDefault().CardId;
                }
            }

            if (PayId == "E")
            {
                if ((theRealPayControl is PayVip))
                {
                    newRetailPay.AfterBalanceAmt = BaseUtil.VarToFloat(((PayVip)theRealPayControl).Ye);
                }
                // The balance before payment is rebuilt as the balance after plus this payment.
                // For example, 80 after plus 20 paid gives 100 before.
                newRetailPay.BeforeBalanceAmt = newRetailPay.AfterBalanceAmt + newRetailPay.PayAmt;
                if (User.Retail_OpenYs)
                {
                    newRetailPay.PayPresentAmt = theRealPayControl.PayPresentAmt;
                }
                else
                {
                    // Outside User.Retail_OpenYs mode, the card's assets and class are loaded to
                    // check the floor balance and to split the payment into a cash share and a
                    // bonus share. Only earlier lines of the same card, with a lower Sequence,
                    // count as already spent.
                    VipAssetsEntity am = VipHelper.GetVipAssetsById(newRetailPay.CardId);
                    VipCls c = new VipClsBLL().Load(am.VipClsId);
                    // 本次结算分摊的赠送余额
                    double exitPayPresentAmt = RetailPayList.Where(x => x.CardId.Trim() == am.Id.Trim() && x.Sequence < newRetailPay.Sequence).Sum(a => a.PayPresentAmt);
                    // 已支付的余额类金额（赠送与储值）
                    double exitPayAmt = RetailPayList.Where(x => x.CardId.Trim() == am.Id.Trim() && x.Sequence < newRetailPay.Sequence && x.PayWay != "V" && x.PayWay != "L").Sum(a => a.PayAmt);

                    //保底
                    if (am.Balance - c.LimitBalance < newRetailPay.PayAmt + exitPayAmt)
                    {
                        if ((theRealPayControl is PayVip))
                        {
                            ((PayVip)theRealPayControl).SetBalance(newRetailPay.BeforeBalanceAmt);
                        }
                        // For example, balance 100, floor 20 and 70 already paid from this card: a
                        // new 20 fails, because 80 is below 90. The shown balance is reset before
                        // the throw.
                        throw new Exception("储值卡金额" + am.Balance.ToString() + "除去保底" + c.LimitBalance.ToString() + "低于储值卡累计付款金额" + (newRetailPay.PayAmt + exitPayAmt).ToString());
                    }
                    //余额赠送规则
                    double StillPayPresentAmt = am.PresentBalance - exitPayPresentAmt;
                    // Bonus left is the card's bonus balance minus the bonus earlier lines took.
                    // Cash left is the balance minus earlier payments minus that bonus left.
                    double StillPayAmt = am.Balance - exitPayAmt - StillPayPresentAmt;
                    if (c.PresentBalanceRule == "0") // 零售消费、采购退货，优先使用赠送余额
                    {
                        // Rule 0 spends the cash part first, and only the overflow comes from
                        // bonus, capped by what bonus is left. For example, with cash left 30,
                        // bonus left 50 and a payment of 40, the bonus share is 10.
                        if (newRetailPay.PayAmt - StillPayAmt > 0)
                        {
                            newRetailPay.PayPresentAmt = StillPayPresentAmt > (newRetailPay.PayAmt - StillPayAmt) ? (newRetailPay.PayAmt - StillPayAmt) : StillPayPresentAmt;
                        }
                    }
                    else if (c.PresentBalanceRule == "1") // 赠送余额单独支付，享受折扣
                    {
                        newRetailPay.PayPresentAmt = theRealPayControl.PayPresentAmt;
                    }
                    else if (c.PresentBalanceRule == "2") // 赠送余额单独支付，不享受折扣
                    {
                        newRetailPay.PayPresentAmt = theRealPayControl.PayPresentAmt;
                    }
                }

                
            }

            //有数结算：记录有数订单号

            if (User.Retail_OpenYs)
            {
                // In User.Retail_OpenYs mode member lines keep the service order id, from the pay
                // result on a sale and from the return result on a return.
                if (PayId == "E" || PayId == "L" || PayId == "V")
                {
                    //储值卡结算
                    if (theSellway == eSellway.零售)
                    {
                        YsVipPayResult ysCardResult = theRealPayControl.YsPayCardResult;
                        if (ysCardResult != null)
                        {
                            newRetailPay.OrderId = BaseUtil.VarToStr(ysCardResult.orderId, "").Trim();
                        }
                    }
                    //储值卡退货
                    if (theSellway == eSellway.退货)
                    {
                        YsVipReturnResult ysCardResult = theRealPayControl.YsReturnCardResult;
                        if (ysCardResult != null)
                        {
                            newRetailPay.OrderId = BaseUtil.VarToStr(ysCardResult.orderId, "").Trim();
                        }
                    }

                }
            }
            if (pm.Name == "享钱支付")
            {
                // This tender's control is always PayEvtatix. The real sub-channel id and name
                // reported by the control replace the generic ones.
                PayEvtatix payxdd = (PayEvtatix)theRealPayControl;
                // 重新定义payId
                var tmpPayment = BufferList.GetEvtatixPaymentByName(payxdd.theRealPayWay);
                if (tmpPayment != null)
                {
                    newRetailPay.PayWay = tmpPayment.Id;
                    newRetailPay.PayWayName = tmpPayment.Name;
                }
                newRetailPay.AfterBalanceAmt = payxdd.YhAmount;
                newRetailPay.ShopCouponAmt = payxdd.ShopCouponAmt;
                newRetailPay.ShopCouponAmtMemo = payxdd.ShopCouponAmtMemo;
            }
            else if (pm != null && pm.Name == "团购券")
            {
                // Handled like the tender above, but the line's CardId becomes the coupon number
                // from the control.
                PayEvtatix payxdd = (PayEvtatix)theRealPayControl;
                // 重新定义payId
                var tmpPayment = BufferList.GetEvtatixPaymentByName(payxdd.theRealPayWay);
                if (tmpPayment != null)
                {
                    newRetailPay.PayWay = tmpPayment.Id;
                    newRetailPay.PayWayName = tmpPayment.Name;
                }
                newRetailPay.AfterBalanceAmt = payxdd.YhAmount;
                newRetailPay.CardId = payxdd.TgqNo;
            }

            // The line is shown and stored first. The power-loss copy is written afterwards, so
            // only lines that are in the list get persisted.
            listDetail1.InsertDetail(newRetailPay.PayWayName, newRetailPay.PayAmt.ToString("f2"));
            RetailPayList.Add(newRetailPay);

            // 断点保护程序
            if (!User.Retail_OpenYs)
            {
                // Only tenders that charge an outside party are persisted. After power loss they
                // are restored and block closing the form (IsCanExit false). The set differs by
                // mode: the first mode includes "E", the other includes "N".
                if (PayId == "E" || PayId == "Z" || PayId == "P" || newRetailPay.PayWayName.Contains("享钱") || newRetailPay.PayWayName.Contains("团购券"))
                {
                    TempRetail.RetailPayToXml(newRetailPay);
                }
            }
            else
            {
                if (PayId == "Z" || PayId == "P" || PayId == "N" || newRetailPay.PayWayName.Contains("享钱") || newRetailPay.PayWayName.Contains("团购券"))
                {
                    TempRetail.RetailPayToXml(newRetailPay);
                }
            }

            // Memo and TicketItemList are set after the XML copy was written, so a restored line
            // does not carry them.
            if (PayId == "F") //类型为F-银联支付使用:摘要
            {
                newRetailPay.Memo = UnionMemo;
            }
            if (PayId == "2")
            {
                newRetailPay.TicketItemList = TicketItemList;
            }
            BufferList.FreeTimes = 0;
            Share.Log("插入付款：" + newRetailPay.PayWay + "," + newRetailPay.PayWayName + ",金额：" + newRetailPay.PayAmt.ToString());
            if (theSellway != eSellway.Change)
            {
                // Change lines are posted with theSellway set to Change, so they skip the second
                // screen.
                MainMenuForm.vsc.Show(newRetailPay.PayWayName + "#" + newRetailPay.PayAmt.ToString(), "Pay");
            }
        }

        /// <summary>
        /// Shows the text in the status bar and also as its tooltip.
        /// </summary>
        public void ShowMessage(string Info)
        {
            MessageLabel.Text = Info;
            this.toolTip1.SetToolTip(this.MessageLabel, Info);
        }
        /// <summary>
        /// Gatekeeper run before a tender switch. In clear-balance mode the stored-value balance
        /// has to be used up first. The outside-service member purchase does not allow mixed
        /// tenders.
        /// </summary>
        public bool BeforeUpdateRealPay(string PayId)
        {
            if (theRealPayControl != null && VipBalanceClearMode)
            {
                // Ye is the balance the "E" control shows. Any value above 0 blocks the switch in
                // clear-balance mode.
                if (theRealPayControl.PayId == "E" && BaseUtil.VarToDecimal(((PayVip)theRealPayControl).Ye) > 0)
                {
                    ShowMessage("储值卡内尚有余额,请扣除所有储值余额!");
                    return false;
                }
            }
            if (PayId == "KQ")
            {
                if (!MainMenuForm.isInternet)
                {
                    ShowMessage("断网状态无法使用卡券核销付款方式!");
                    return false;
                }
                if (!YCCommon.CheckCouponConfigInfoIsEmpty())
                {
                    ShowMessage("缺少必填的卡券核销配置信息,请在基础设置中完善配置!");
                    return false;
                }
            }
            // In this case the switch is blocked as soon as any line is booked, before the
            // per-tender checks.
            if(theSellway == eSellway.会员消费 && User.Retail_OpenYs && RetailPayList.Count > 0)
            {
                ShowMessage("购买有数付费会员暂不支持混合支付，只能使用同用一种付款方式");
                return false;
            }
            // Each listed tender has its own check, and tenders not listed pass.
            switch (PayId)
            {
                case "C"://银联
                    return EnablePayUnionPay();
                case "N"://礼卷
                    return EnableGiftCertificatePay();
                case "L"://积分
                    return EnableIntegralPay();
                case "V"://零钱
                    return EnableChangePay();
                case "Z"://微信
                    return EnableWXPay();
                case "P"://支付宝
                    return EnableZFBPay();
                case "Y"://整单
                    return EnableOrderLessM();
                case "T"://挂账
                    return EnableCredit();
                case "SB"://收呗
                    return EnableShoubeiPay();
                case "YS"://扫码付
                case "YL"://银盛扫码付
                case "SM"://银盛扫码付
                    return EnableUnionPay();
                case "KQ"://卡券核销
                    return EnableCouponPay();
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only blocks offline use, and only when a bank device type other than "0" is set.
        /// </summary>
        public bool EnablePayUnionPay() //外接设备银联支付
        {
            string unionType = BufferList.GetSysSettingById("Pay_UnionPay_Type").Value; //类型
            if (!string.IsNullOrEmpty(unionType) && unionType != "0")
            {
                if (!MainMenuForm.isInternet)
                {
                    ShowMessage("断网状态下不能使用银行卡付款...");
                    return false;
                }
            }

            return true;
        }
        public bool EnableGiftCertificatePay()//赠送券
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用礼券付款...");
                return false;
            }
            return true;
        }
        public bool EnableCouponPay()//优惠券核销
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用卡券核销付款...");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks run in order: online, a positive points rate outside User.Retail_OpenYs mode, no
        /// earlier "L" line, then a member. Without theVip the member prompt runs. The password
        /// dialog appears only outside that mode, when VipPayPassWord is empty or "0" and the card
        /// has a password.
        /// </summary>
        public bool EnableIntegralPay()//积分支付
        {
            double TransRate = BaseUtil.VarToFloat(BufferList.GetSysSettingById("Retail_IntegralChangeCash_Modulus").Value);//积分折现率
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用积分折现...");
                return false;
            }
            if (User.Retail_OpenYs == false && TransRate <= 0)
            {
                ShowMessage("积分折现率设置不正确，请在零售设置中定义...");
                return false;
            }
            if (RetailPayList.Where(t => t.PayWay == "L").Count() > 0)
            {
                ShowMessage("不能多次使用积分折现...");
                return false;
            }
            string vipPayPassWord = BufferList.GetSysSettingById(SysSettingEnum.VipPayPassWord.ToString()).Value;//会员密码验证开关
            if (theVip == null)
            {
                //积分验证后验证密码
                InputVip Ivip = new InputVip(false);
                if (Ivip.ShowDialog() == DialogResult.OK)
                {
                    if (User.Retail_OpenYs == false && Ivip.Vip.Password.Length > 0)
                    {
                        if (string.IsNullOrEmpty(vipPayPassWord) || vipPayPassWord == "0")
                        {
                            ValidateSnPwd wVSP = new ValidateSnPwd(Ivip.Vip.Password);
                            if (wVSP.ShowDialog() != DialogResult.OK)
                            {
                                return false;
                            }
                        }

                    }
                    // theVip is only set after any required password check has passed.
                    theVip = Ivip.Vip;
                }
                else
                {
                    ShowMessage("非会员消费不能使用积分折现...");
                    return false;
                }
            }
            else
            {
                if (User.Retail_OpenYs == false && theVip.Password.Length > 0)
                {
                    if (string.IsNullOrEmpty(vipPayPassWord) || vipPayPassWord == "0")
                    {
                        ValidateSnPwd wVSP = new ValidateSnPwd(theVip.Password);
                        if (wVSP.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Allows only one "V" line, asks for a member when none is set, and needs a connection.
        /// </summary>
        public bool EnableChangePay()//电子零钱
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用电子零钱付款...");
                return false;
            }
            if (RetailPayList.Where(t => t.PayWay == "V").Count() > 0)
            {
                ShowMessage("不能多次使用电子零钱付款...");
                return false;
            }
            if (theVip == null)
            {
                InputVip Ivip = new InputVip(false);
                if (Ivip.ShowDialog() == DialogResult.OK)
                {
                    theVip = Ivip.Vip;
                }
                else
                {
                    ShowMessage("非会员消费不能使用电子零钱...");
                    return false;
                }
            }
            // A zero balance only shows a message; the method still returns true.
            if (theVip.SmallChange <= 0)
            {
                ShowMessage("没有可用的电子零钱...");
            }
            return true;
        }
        /// <summary>
        /// Tender "Z" has no checks here.
        /// </summary>
        public bool EnableWXPay()//微信
        {
            return true;
        }
        public bool EnableShoubeiPay()//收呗
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用收呗付款...");
                return false;
            }
            return true;
        }
        public bool EnableUnionPay()//银联扫码付
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用扫码付款...");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Tender "P" is blocked offline. Unless ZFBVersion is "V1", the merchant status is also
        /// checked, but every outcome of that check returns true.
        /// </summary>
        public bool EnableZFBPay()//支付宝
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用支付宝付款...");
                return false;
            }
            // The state checks only show messages and always return true, so they never block the
            // tender.
            if (BufferList.GetSysSettingById("ZFBVersion").Value != "V1")
            {
                if (!NetworkSpy.CanConnToZFBUrl(ConfigUtil.RetrieveZfbAddress(false), 500))
                {
                    MessageHelper.ShowError("网络不畅通，请检查服务网络。");
                    return true;
                }
                ZFBInterFaceReturnInfo.returnCustStatus rc = new ZFBInterFaceReturnInfo.returnCustStatus();
                // Six random digits go along with the status request.
                string Myzrlrc = getStrlrc(6);
                rc = ZFBPayBLL.CustStatus(BufferList.GetSysSettingById("ZFBCustID").Value, Myzrlrc);
                if (rc.Code != "0000")
                {
                    ShowMessage(rc.Message);
                    return true;
                }
                if (rc.ResultCode == "0001")
                {
                    ShowMessage("该商户未激活...");
                    return true;
                }
                if (rc.ResultCode == "0002")
                {
                    ShowMessage("该商户已关闭...");
                    return true;
                }
            }
            return true;
        }
        /// <summary>
        /// The whole-order discount "Y" needs the operator's DiscountAmtFlag to be "1".
        /// </summary>
        public bool EnableOrderLessM()//零头
        {
            if (User.oper.DiscountAmtFlag != "1")
            {
                ShowMessage("当前收银员不能整单让价...");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Credit "T" is refused offline.
        /// </summary>
        public bool EnableCredit()//挂账
        {
            if (!MainMenuForm.isInternet)
            {
                ShowMessage("断网状态下不能使用挂账...");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a random digit string. Next(0, 9) gives 0 to 8, never 9. Each loop makes a new
        /// Random, so the digits may repeat when the calls come close together.
        /// </summary>
        public string getStrlrc(int count = 3)
        {
            string zrlrc = string.Empty;
            for (int i = 0; i < count; i++)
            {
                int zjs = new Random().Next(0, 9);
                zrlrc += zjs.ToString();
            }
            return zrlrc;
        }

        /// <summary>
        /// Moves each button six places back. The first button decides: if it would go below 0,
        /// nothing changes.
        /// </summary>
        public void PriorButton_Click()
        {
            bool overflow = true;
            int ListSize = Paylist.Count;
            int temp = 0;
            foreach (Control control in flowPanelPayMentList.Controls)
            {
                // The paging panel is skipped, and every other control here is cast to
                // PayMentTitle.
                if (!(control is Panel))
                {
                    PayMentTitle EPayment = (PayMentTitle)control;
                    temp = EPayment.Id - 6;
                    if (overflow && temp < 0)
                    {
                        return;
                    }
                    overflow = false;
                    if (temp < 0)
                    {
                        // Slots that would go below index 0 are hidden.
                        UpdatePayMentPanelItem(null, EPayment, temp);
                    }
                    else
                    {
                        UpdatePayMentPanelItem(Paylist[temp], EPayment, temp);
                    }
                }
            }
            // The buttons were refilled, so the highlight is applied again.
            SetPayListSelectedColor(PayListSelectedPayId);
        }
        /// <summary>
        /// Moves each button six places forward. Slots past the end of the list are hidden.
        /// </summary>
        public void NextButton_Click()
        {
            bool overflow = true;
            int ListSize = Paylist.Count;
            int temp = 0;
            foreach (Control control in flowPanelPayMentList.Controls)
            {
                if (!(control is Panel))
                {
                    PayMentTitle EPayment = (PayMentTitle)control;
                    temp = EPayment.Id + 6;
                    // Only the first button's target decides whether to move. For example, with 8
                    // tenders and buttons on 0 to 5, the move shows 6 and 7 and hides 8 to 11; a
                    // second press stops, because 12 is past the end.
                    if (overflow && temp >= ListSize)
                    {
                        return;
                    }
                    overflow = false;
                    if (temp >= ListSize)
                    {
                        UpdatePayMentPanelItem(null, EPayment, temp);
                    }
                    else
                    {
                        UpdatePayMentPanelItem(Paylist[temp], EPayment, temp);
                    }
                }
            }

            SetPayListSelectedColor(PayListSelectedPayId);
        }

        /// <summary>
        /// Clicking the tender already open does nothing. Otherwise the switch needs
        /// BeforeUpdateRealPay's approval, and the button is highlighted after the switch.
        /// </summary>
        public void ClickPayMentElement(object sender, EventArgs e)
        {
            if (!_PayLock)
            {
                PayMentTitle ElePayment = (PayMentTitle)sender;
                if (theRealPayControl == null || theRealPayControl.PayId != ElePayment.PayId)
                {
                    if (BeforeUpdateRealPay(ElePayment.PayId))
                    {
                        UpdateRealPay(ElePayment.PayId);
                        SetPayListSelectedColor(ElePayment.PayId);
                    }
                }
            }
        }

        /// <summary>
        /// keyName is the KeyCode text from KeyDown. It is matched to the first tender whose
        /// keyName equals it without regard to case.
        /// </summary>
        public void KeyClickPayMentElement(string keyName)
        {
            if (!_PayLock)
            {
                List<Payment> vlist = Paylist.Where(a => a.keyName.ToUpper() == keyName.ToUpper()).ToList();
                if (vlist.Count > 0)
                {
                    if (theRealPayControl == null || theRealPayControl.PayId != vlist.First().Id)
                    {
                        if (BeforeUpdateRealPay(vlist.First().Id))
                        {
                            UpdateRealPay(vlist.First().Id);
                            SetPayListSelectedColor(vlist.First().Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the first tender in Paylist unless the open control already has that tender's
        /// name. It compares names, not ids.
        /// </summary>
        public void ChkClickPayMentElement()
        {
            if (Paylist.Count == 0)
            {
                ShowMessage("无前台使用的付款方式...");
                return;
            }
            Payment em = Paylist.First();
            string PayName = "";
            if (theRealPayControl != null)
            {
                PayName = theRealPayControl.PayName;
            }
            if (PayName != em.Name)
            {
                if (BeforeUpdateRealPay(em.Id))
                {
                    UpdateRealPay(em.Id);
                    SetPayListSelectedColor(em.Id);
                }
            }
        }

        /// <summary>
        /// Closes the form. It is blocked while IsCanExit is false, meaning a charge is already
        /// booked. A paid close first re-checks online vouchers. A failure removes those lines,
        /// restores the amount owed and keeps the form open.
        /// </summary>
        public void OnCloseWindow()
        {
            if (IsCanExit)
            {
                if (DialogResult == DialogResult.OK)
                {
                    if (RetailPayList != null)
                    {
                        decimal oweMoney = BaseUtil.VarToDecimal(oweAmtTxt.GetText());
                        // The checks only run on a paid close of a document whose SellWay is not
                        // "B", with owed at exactly 0.
                        if (oweMoney == 0 && SaveRetail != null && SaveRetail.SellWay != "B")
                        {
                            try
                            {
                                if (!User.Retail_OpenYs)
                                {
                                    // Online gift vouchers are only checked when there is exactly
                                    // one such line.
                                    var wxlist = RetailPayList.Where(a => a.PayWay == "N" && "1".Equals(a.IsOnlineGiftItem)).ToList();
                                    //若为线上客服赠送礼券
                                    if (wxlist.Count == 1)
                                    { 
                                        var tempTicketPay = wxlist[0];
                                        WXOnLineReturnInfo giftResult = WXPayBLL.RestrictedCheckTicket(tempTicketPay.CardId, User.posBranchId, tempTicketPay.TicketItemList);
                                        if (!giftResult.Success || giftResult.ErrorCode != "0000")
                                        {
                                            var msg = "调用接口出错,请检查网络";
                                            if (!string.IsNullOrEmpty(giftResult.ErrorCode))
                                            {
                                                msg = WxCommon.GetWxReturnMsg(giftResult.ErrorCode, msg);
                                            }
                                            // The amount owed becomes the amount of the rejected
                                            // voucher lines, and those lines are then removed.
                                            oweMoney = BaseUtil.VarToDecimal(wxlist.Sum(s => s.PayAmt));
                                            RetailPayList.RemoveAll(a => a.PayWay == "N" && "1".Equals(a.IsOnlineGiftItem));

                                            throw new Exception(msg);
                                        }
                                    }
                                    // Each ticket is checked in turn. The first rejection sets
                                    // owed to its amount, removes its lines and throws; a failed
                                    // call with no error code drops every "2" line.
                                    var ticketPayList = RetailPayList.Where(a => a.PayWay == "2").ToList();
                                    foreach (var ticket in ticketPayList)
                                    {
                                        WXOnLineReturnInfo result = WXPayBLL.RestrictedCheckTicket(ticket.CardId, User.posBranchId, ticket.TicketItemList);
                                        if (result.Success)
                                        {
                                            if (result.ErrorCode != "0000")
                                            {
                                                var newT = "该券不能使用...";
                                                oweMoney = BaseUtil.VarToDecimal(ticket.PayAmt);
                                                RetailPayList.RemoveAll(o => o.CardId == ticket.CardId && o.PayWay == ticket.PayWay);
                                                throw new Exception(WxCommon.GetWxReturnMsg(result.ErrorCode.Trim(), newT));
                                            }
                                        }
                                        else
                                        {
                                            var ticketMsg = "调用微信出错，请检查网络...";
                                            if (!string.IsNullOrEmpty(result.ErrorCode))
                                            {
                                                oweMoney = BaseUtil.VarToDecimal(ticket.PayAmt);
                                                RetailPayList.RemoveAll(o => o.CardId == ticket.CardId && o.PayWay == ticket.PayWay);
                                                throw new Exception(WxCommon.GetWxReturnMsg(result.ErrorCode.Trim(), ticketMsg));
                                            }
                                            else
                                            {
                                                oweMoney = BaseUtil.VarToDecimal(ticketPayList.Sum(s => s.PayAmt));
                                                RetailPayList.RemoveAll(a => a.PayWay == "2");
                                                throw new Exception(ticketMsg);
                                            }
                                        }
                                    }
                                }
                                // Offline, vouchers cannot be confirmed, so the lines are removed
                                // and the gift list is cleared.
                                var tempEntryList = RetailPayList.Where(a => (a.PayWay == "N" || a.PayWay == "05") && !("1".Equals(a.IsOnlineGiftItem)) && a.SellWay != "D").ToList();
                                if (tempEntryList.Any() && MainMenuForm.isInternet == false)
                                {
                                    oweMoney = BaseUtil.VarToDecimal(tempEntryList.Sum(s => s.PayAmt));
                                    RetailPayList.RemoveAll(a => (a.PayWay == "N" || a.PayWay == "05") && !("1".Equals(a.IsOnlineGiftItem)));
                                    GiftList.Clear();
                                    throw new Exception("断网不能使用礼券。");
                                }


                            }
                            catch (Exception ex)
                            {
                                // DialogResult None keeps the form open, and the detail list and
                                // amounts are rebuilt from the lines that are left.
                                this.DialogResult = DialogResult.None;
                                listDetail1.Clear();

                                SaveRetail.RetailPayList = RetailPayList;
                                foreach (RetailPay rp in RetailPayList)
                                {
                                    listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
                                }

                                decimal changeAmount = BaseUtil.VarToDecimal(RetailPayList.Where(s => s.SellWay == "D").Sum(s => s.PayAmt));
                                oweAmtTxt.SetText(oweMoney.ToString("f2"));
                                // The rejected amount and any change lines are taken off the paid
                                // total.
                                factAmtTxt.Text = (BaseUtil.VarToDecimal(factAmtTxt.Text) - oweMoney - changeAmount).ToString("f2");

                                Share.Log(ex.Message, false);
                                ShowMessage(ex.Message);
                                return;
                            }
                        }
                    }
                }

                // On a cancel the member balance shown is restored from the value stored at load.
                if (this.DialogResult != DialogResult.OK)
                {
                    if(theVip != null && theBaseVip != null)
                    {
                        theVip.Balance = theBaseVip.Balance;
                    }
                    
                    MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(null, "PD500_FALSE");
                }

                Share.Log("关闭付款页面");
                // The pending barcode state is reset on every close.
                BufferList.PayEvtatixBarcode = string.Empty;
                BufferList.IsPayEvtatixBarcode = false;
                // Pending power-loss data is deleted on every close, paid or cancelled.
                TempRetail.DeleteAllRetailPay();
                TempRetail.SetIsInPayMent(false);
                TempRetail.DeleteRetailCustomer(); 
                Share.Log("DeleteRetailCustomer执行完毕");
                InterfaceLog.ClearEVTATIXLog();
                // Top-most mode is turned off before the form closes.
                WindowAllTopMost(false);
                Share.Log("ClearEVTATIXLog执行完毕");
                this.Close();
                Share.Log("Close执行完毕");
            }
            else
            {
                ShowMessage("已存在扣款,不能退出...");
            }
        }

        /// <summary>
        /// Removes the letter board by its control key when present.
        /// </summary>
        public void OnCloseLetterBoard()
        {
            if (this.Controls.ContainsKey("letterBoard1"))
                this.Controls.RemoveByKey("letterBoard1");
        }

        /// <summary>
        /// Clear key of the keypad: it empties the focused control's text.
        /// </summary>
        public void OnClearKeyAction()
        {
            ControlExt.GetFocusedControl(this).Text = "";
        }

        /// <summary>
        /// Enter handler. Two Enters within 50 ms mark input as bad and block payment until a
        /// slower press. For online-charge tenders the time check is skipped.
        /// </summary>
        public void OnEnterKeyAction()
        {
            DateTime nowTime = DateTime.Now;

            if (theRealPayControl != null && !"享钱支付".Contains(theRealPayControl.PayName))
            {
                Share.Log("nowTime：" + nowTime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                // 避免键盘快速重复输入导致输入数据错误
                if (((TimeSpan)nowTime.Subtract(_loadTime)).TotalMilliseconds < 50)
                {
                    Share.Log("距离上次按键小于50ms，不能付款");
                    _errorPayCode = true;
                }
                else
                {
                    Share.Log("距离上次按键大于50ms，可以付款");
                    _errorPayCode = false;
                }
                _loadTime = nowTime;
                Share.Log("if_loadTime：" + _loadTime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            }
            // The flag keeps its value while the check is skipped, so a flag set earlier still
            // blocks Enter on those tenders.
            if (_errorPayCode == true)
            {
                ShowMessage("付款码存在异常，请确认后，继续支付。");
                return;
            }

            if (this.theSellway == eSellway.会员充值 || this.theSellway == eSellway.充值退货)
            {
                if (!MainMenuForm.isInternet)
                {
                    ShowMessage("当前为断网状态，会员卡不能充值。");
                    return;
                }
            }
            // On a sale, each voucher line is looked up online. Any voucher with Status "9" stops
            // the payment, and its id is named in the message.
            if (this.theSellway == eSellway.零售)
            {
                List<RetailPay> nvpList = RetailPayList.Where(s => s.PayWay == "N").ToList();
                if (nvpList.Any())
                {
                    if (!MainMenuForm.isInternet)
                    {
                        ShowMessage("断网状态不可以使用礼券...");
                        return;
                    }
                    GiftTicketClient gClient = new GiftTicketClient();
                    DataTable gdt = gClient.GetGiftCertificateEntitys(nvpList.Select(s => s.CardId).ToList());
                    if (gdt != null && gdt.Rows.Count > 0)
                    {
                        if (gdt.AsEnumerable().ToList().Where(s => s["Status"].ToString().Trim() == "9").ToList() is var tempgdt && tempgdt != null && tempgdt.Any())
                        {
                            ShowMessage("礼券[" + string.Join(",", tempgdt.Select(s => s["GiftTicketId"].ToString()).ToList()) + "]已作废...");
                            return;
                        }
                    }
                }
            }
            if (this.theSellway == eSellway.退货)
            {
                // Return limit check. Refunds already made plus this one plus those in the list
                // may not go beyond the original non-voucher payment. For example, 100 paid with
                // 60 already refunded leaves at most 40.
                string returnRetailId = SaveRetail.VoucherId;
                if (!string.IsNullOrEmpty(returnRetailId))
                {
                    double returnMoney = 0;
                    // The control's Money must parse as a number, and it is then converted with
                    // the current rate.
                    if (!double.TryParse(theRealPayControl.Money, out returnMoney))
                    {
                        ShowMessage("输入金额格式错误...");
                        return;
                    }
                    returnMoney = Math.Round(returnMoney * theCurrency.ExchangeRate, 2);
                    RetailBLL r = new RetailBLL();
                    if (r.GetRetail(returnRetailId) != null)
                    {
                        List<string> giftLi = new List<string> { "N", "2", "KQ" };
                        List<RetailPay> returnSaveRetailList = r.GetTkRetailPayListById(SaveRetail.VoucherId);
                        List<RetailPay> saveRetailList = r.GetRetailPayById(SaveRetail.VoucherId);
                        // maxAllowReturnMoney is what earlier returns already refunded.
                        // allowReturnTokenPayment is what the original sale paid without vouchers,
                        // "X" or "W".
                        double maxAllowReturnMoney = Math.Abs(returnSaveRetailList.Where(s => !giftLi.Contains(s.PayWay)).Sum(s => s.PayAmt));
                        double allowReturnTokenPayment = Math.Abs(saveRetailList.Where(s => !giftLi.Contains(s.PayWay) && s.PayWay != "X" && s.PayWay != "W").Sum(s => s.PayAmt));
                        double wPayAmt = Math.Abs(saveRetailList.Where(s => s.PayWay == "W").Sum(s => s.PayAmt));
                        // Small change kept at the sale ("W") is not refundable and is taken off
                        // the limit.
                        allowReturnTokenPayment -= wPayAmt;

                        VipReturnMoney = Math.Abs(returnSaveRetailList.Where(s => s.PayWay.Equals("E") || s.PayWay.Equals("L") || s.PayWay.Equals("V")).Sum(s => s.PayAmt));
                        // When the original lines are not stored on this machine, both figures
                        // come from the server, which needs a connection.
                        if (saveRetailList == null || !saveRetailList.Any())
                        { //零售单行为信息不再本地记录
                            if (!MainMenuForm.isInternet)
                            {
                                ShowMessage("断网状态不可以跨机器退款...");
                                return;
                            }
                            RetailClient api = new RetailClient();
                            maxAllowReturnMoney = Math.Abs(api.GetReturnPayListById(SaveRetail.VoucherId).Where(s => !giftLi.Contains(s.PayWay)).ToList().Sum(s => Convert.ToDouble(s.PayAmt)));
                            var retailPayEntity = api.GetRetailPayById(SaveRetail.VoucherId);
                            allowReturnTokenPayment = Math.Abs(retailPayEntity.Where(s => !giftLi.Contains(s.PayWay) && s.PayWay != "W").ToList().Sum(s => Convert.ToDouble(s.PayAmt)));
                            wPayAmt = Math.Abs(retailPayEntity.Where(s => s.PayWay == "W").ToList().Sum(s => Convert.ToDouble(s.PayAmt)));
                            allowReturnTokenPayment -= wPayAmt;
                        }

                        double hasReturnTokenPayment = 0; //已退付款物 = 储值、积分、电子零钱
                        if (RetailPayList != null && RetailPayList.Any())
                        { //已退付款物 = 储值、积分、电子零钱
                            // Non-voucher lines already booked in this form, other than rounding,
                            // count against the limit too.
                            hasReturnTokenPayment = Math.Round(RetailPayList.Where(s => !giftLi.Contains(s.PayWay) && s.PayWay != "X").Sum(s => s.PayAmt), 2);
                        }

                        // A voucher tender's own amount does not count toward the limit.
                        if (Math.Round(Math.Abs(maxAllowReturnMoney) + (giftLi.Contains(theRealPayControl.PayId) ? 0 : Math.Abs(returnMoney)) + Math.Abs(hasReturnTokenPayment), 2) > Math.Round(allowReturnTokenPayment, 2))
                        {
                            ShowMessage("超过可退限额，本单最大可退金额为" + Math.Round(allowReturnTokenPayment - Math.Abs(maxAllowReturnMoney), 2).ToString() + "...");
                            return;
                        }
                    }
                }
            }
            Control control = ControlExt.GetFocusedControl(this);
            // These ids, together with the names and ids below, finish through the control's
            // After_Save.
            string[] paylist = new string[] { "P", "Z", "C","SL" };
            //满足条件，只需要回车确认，完成付款即可
            var isComPayFlag = false;
            if (theRealPayControl != null)
            {
                // These tenders finish on Enter through their own After_Save, not through the
                // amount field.
                if (paylist.Contains(theRealPayControl.PayId) || "享钱支付".Contains(theRealPayControl.PayName) || "团购券".Contains(theRealPayControl.PayName)
                    || theRealPayControl.PayId == "WS" || theRealPayControl.PayId == "SB" || theRealPayControl.PayId == "YS"
                    || theRealPayControl.PayId == "SM" || theRealPayControl.PayId == "YL" || theRealPayControl.PayId == "F")
                {
                    theRealPayControl.After_Save();
                    isComPayFlag = true;
                }
            }

            if (control != null)
            {
                // When an amount box has focus, Enter books the amount unless After_Save already
                // ran, and returns either way.
                if (control.Name == "txtpayAmt" || control.Name == "textBoxEx1" || control.Name == "textBoxEx2" || control.Name == "textBoxEx3" || control.Name == "textBoxEx4" || control.Name == "textBoxEx5")
                {
                    if (theRealPayControl != null && isComPayFlag == false)
                        OnEnterPayKeyAction();
                    return;
                }
            }
            // Otherwise the open control handles Enter itself.
            if (theRealPayControl != null && isComPayFlag == false)
                theRealPayControl.OnEnterKeyAction();
        }

        /// <summary>
        /// Books the amount typed for the current tender and updates paid, owed and change. It
        /// closes the form when nothing is owed. On a return (negative receivable) every figure is
        /// flipped to positive for the arithmetic and flipped back afterwards.
        /// </summary>
        public void OnEnterPayKeyAction()
        {
            Share.Log("确定开始付款");
            // Money is the typed text, in the chosen currency.
            string PayMoney = theRealPayControl.Money;
            bool IsLosePay = false;
            double iMoney = 0;
            string theRealPayId = theRealPayControl.PayId;
            // "G" is booked as cash ("A").
            if (theRealPayId == "G") theRealPayId = "A";
            // While any credit ("T") debt is open, only the credit tender may be used, so the debt
            // is settled first.
            if (theRealPayId != "T")
            {
                if (this.GzOweMoney > 0)
                {
                    ShowMessage("本卡尚有挂账金额" + GzOweMoney.ToString("f2") + "未结清...");
                    return;
                }
            }
            if (!double.TryParse(PayMoney, out iMoney))
            {
                ShowMessage("输入金额格式错误...");
                return;
            }

            // This check can reprice items and change receivable and owed, so it must run before
            // those labels are read below.
            if (!CheckVipBalanceFullPayment(theRealPayId))
            {
                return;
            }

            // The amount entered is in the chosen currency. It is converted to RMB and rounded to
            // cents.
            iMoney = Math.Round(iMoney * theCurrency.ExchangeRate, 2);
            // The three amounts are read back from the labels. They are the state this method
            // updates.
            double hadPayed = BaseUtil.VarToFloat(factAmtTxt.Text);
            double receivableAmt = BaseUtil.VarToFloat(receivableAmtTxt.GetText());
            double oweAmt = BaseUtil.VarToFloat(oweAmtTxt.GetText());//需收取最终金额
            double returnMoney = 0.00;
            //如果为退货
            if (receivableAmt < 0)
            {
                IsLosePay = true;
            }
            if (IsLosePay)
            {
                hadPayed = -hadPayed;
                receivableAmt = -receivableAmt;
            }
            // Only cash and gift vouchers (and the two coupon names) may exceed the amount due and
            // produce change. On returns no tender may go beyond it.
            if (((theRealPayId != "A" && theRealPayId != "N") && theRealPayControl.PayName != "微信现金券" && theRealPayControl.PayName != "团购券") || IsLosePay)
            {
                // For example, with 50 due and 30 paid, a card payment of 25 is refused, because
                // only 20 is left.
                if (Math.Round(receivableAmt - hadPayed, 2) < iMoney)
                {
                    string sellWayName = GetSellWayName();
                    if (!string.IsNullOrEmpty(sellWayName))
                    {
                        sellWayName += "中,";
                    }
                    ShowMessage(sellWayName + theRealPayControl.PayName + "不允许多付款...");
                    theRealPayControl.SelectTxt();
                    return;
                }
            }
            
                // Before_Save is where the control does its own charge or validation. A false
                // result stops the booking here.
                if (!theRealPayControl.Before_Save()) return;
                Share.Log("确定付款完成，开始计算本地金额变化");
                if (User.Retail_OpenYs)
                {
                    if (theRealPayId == "E" || theRealPayId == "L" || theRealPayId == "V")
                    {
                        //储值卡因为大小类之分必须单独处理，所有E包含了E和V,会出现混为一谈情况
                        if (theSellway == eSellway.零售)
                        {

                            Share.Log("获取结果："+ JsonConvert.SerializeObject(theRealPayControl.YsPayCardResult));
                            YsVipPayResult ysCardResult = theRealPayControl.YsPayCardResult;
                            // The service reports amounts in cents. For example, payMoney 1250
                            // books 12.50. It is not rounded, so an odd cent count keeps its
                            // fraction.
                            iMoney = theRealPayControl.YsPayCardResult.payMoney / 100;
                            var tempiMoney = iMoney;
                            string PayId = "E";
                            // A card of type "2" books its whole payMoney as "E". Other cards book
                            // "E", "L" or "V" from the matching field of the result, each only
                            // when that tender was chosen.
                            if (ysCardResult.CardType == "2" &&  Math.Abs(ysCardResult.payMoney)>0 && theRealPayId== "E")
                            {
                                var busPay = ysCardResult.payMoney / 100;
                                PayId = "E";
                                // Amounts are booked by absolute value and made negative on
                                // returns.
                                InsertPayWayDs(PayId, BaseUtil.VarToFloat(Math.Abs(busPay)) * (IsLosePay == true ? -1 : 1), "");
                            }
                            else
                            {
                                if (Math.Abs(ysCardResult.payMoney) > 0 && theRealPayId == "E")
                                {
                                    var busPay = ysCardResult.payMoney / 100;
                                    PayId = "E";
                                    InsertPayWayDs(PayId, BaseUtil.VarToFloat(Math.Abs(busPay)) * (IsLosePay == true ? -1 : 1), "");
                                }
                                if (Math.Abs(ysCardResult.integrationMoney) > 0 && theRealPayId == "L")
                                {
                                    PayId = "L";
                                    var busPay = ysCardResult.integrationMoney / 100;
                                    InsertPayWayDs(PayId, BaseUtil.VarToFloat(Math.Abs(busPay)) * (IsLosePay == true ? -1 : 1), "");
                                }
                                if (Math.Abs(ysCardResult.edMoney) > 0 && theRealPayId == "V") //因储值卡大类之分PayType大类在这里不做细分
                                {
                                    PayId = "V";
                                    var busPay = ysCardResult.edMoney / 100;
                                    InsertPayWayDs(PayId, BaseUtil.VarToFloat(Math.Abs(busPay)) * (IsLosePay == true ? -1 : 1), "");
                                }
                            }
                        }
                        if (theSellway == eSellway.退货 && theRealPayControl.YsReturnCardResult != null)
                        {
                            // Each stored-value card may refund only once per return.
                            // YSReturnResult collects the cards already used.
                            if(YSReturnResult.Where(s=>s.entityCardNo== theRealPayControl.YsReturnCardResult.entityCardNo).Count()>0)
                            {
                                ShowMessage("不允许多次使用同一张储值卡退款");
                                return;
                            }    

                            // A result with small change (edMoney above 0) books "V", and any
                            // other books "E". Both book the typed PayMoney, while iMoney takes
                            // its value from the result.
                            if (theRealPayControl.YsReturnCardResult.edMoney > 0)
                            {
                                iMoney = theRealPayControl.YsReturnCardResult.edMoney;
                                InsertPayWayDs("V", BaseUtil.VarToFloat(PayMoney) * (IsLosePay == true ? -1 : 1), theRealPayControl.YsReturnCardResult.entityCardNo);
                            }
                            else {
                                iMoney = theRealPayControl.YsReturnCardResult.currentMoney;
                                InsertPayWayDs("E", BaseUtil.VarToFloat(PayMoney) * (IsLosePay == true ? -1 : 1), theRealPayControl.YsReturnCardResult.entityCardNo);
                            }
                            YSReturnResult.Add(theRealPayControl.YsReturnCardResult);
                        }

                        // A points return books "L" against theVip.Id, so a member must be set.
                        if (theSellway == eSellway.退货 && theRealPayId == "L")
                        {
                            if (theRealPayId == "L")
                            {
                                InsertPayWayDs("L", BaseUtil.VarToFloat(PayMoney) * (IsLosePay == true ? -1 : 1), theVip.Id);
                            }
                            YsReturnIntegral = theRealPayControl.YsReturnIntegral;
                        }
                    }
                    else
                    {
                        // Other tenders in this mode book the typed amount. Any exception while
                        // booking shows its message and stops before the amounts change.
                        try
                        {
                            if (User.posEvtatixWSPay && theRealPayId=="E")
                            {
                                WSPayCommon.VipPaying();
                            }
                            InsertPayWayDs(theRealPayId, BaseUtil.VarToFloat(PayMoney) * (IsLosePay == true ? -1 : 1));
                        }
                        catch (Exception ex)
                        {
                            MessageHelper.ShowInfo(ex.Message);
                            return;
                        }
                        
                    }
                }
                else
                {
                    // Outside User.Retail_OpenYs mode every tender books here. The floor-balance
                    // exception from InsertPayWayDs lands in the catch, so the amounts stay as
                    // they were.
                    try
                    {
                        if (User.posEvtatixWSPay && theRealPayId == "E")
                        {
                            WSPayCommon.VipPaying();
                        }
                        InsertPayWayDs(theRealPayId, BaseUtil.VarToFloat(PayMoney) * (IsLosePay == true ? -1 : 1));
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.ShowInfo(ex.Message);
                        return;
                    }
                }

            // The first rounding line is remembered in RoundPay, so later tender changes keep it
            // instead of working it out again.
            if (RetailPayList.Where(x => x.PayWay == "X").Count() > 0)
            {
                RoundPay = RetailPayList.Where(x => x.PayWay == "X").First();
            }

            // iMoney is the converted typed amount, or in the stored-value branches the amount the
            // service reported.
            hadPayed += iMoney;
            // Any overpay becomes change. For example, 100 received on 87.50 due gives 12.50 back
            // and nothing owed.
            if (hadPayed >= receivableAmt)
            {
                oweAmt = 0;
                returnMoney = hadPayed - receivableAmt;
            }
            else
            {
                oweAmt = receivableAmt - hadPayed;
                returnMoney = 0;
            }
            // The figures were made positive for the arithmetic and are turned negative again for
            // display.
            if (IsLosePay)
            {
                hadPayed = -hadPayed;
                receivableAmt = -receivableAmt;
                oweAmt = -oweAmt;
                if (theRealPayId == "T")
                {
                    // On a credit return the refunded amount reduces the open credit debt.
                    GzOweMoney -= iMoney;
                }
            }

            hadPayed = Math.Round(hadPayed, 2);
            factAmtTxt.Text = hadPayed.ToString("f2");
            oweAmt = Math.Round(oweAmt, 2);
            oweAmtTxt.SetText(oweAmt.ToString("f2"));
            returnMoney = Math.Round(returnMoney, 2);
            // The control is reset to 0.00 and its text is selected for the next entry.
            theRealPayControl.Money = "0.00";
            theRealPayControl.SelectTxt();

            if (oweAmt != 0)
            {
                ShowMessage("金额交易数目不足,请继续操作...");
                // Order-discount ("Y") leaves an amount still due, so the screen switches to cash
                // to take the rest.
                if (theRealPayControl.PayId == "Y")
                {
                    UpdateRealPay("A");
                }
                else if (theRealPayControl.PayId == "2" || theRealPayControl.PayId == "N")
                {
                    // After a voucher, the flow continues with SecondPayId (used once), then the
                    // stored-value card if the member has a balance, then the first tender in the
                    // list.
                    if (!string.IsNullOrEmpty(SecondPayId))
                    {
                        if (BeforeUpdateRealPay(SecondPayId))
                        {
                            UpdateRealPay(SecondPayId);
                            SecondPayId = "";
                        }
                    }
                    else if (theVip != null && theVip.Balance > 0 && Paylist != null && theVip.VipClsMode != null && theVip.VipClsMode.SavingFlag == "1" && Paylist.Any(a => a.Id == "E"))
                    {
                        UpdateRealPay("E");
                    }
                    else
                    {
                        ChkClickPayMentElement();
                    }
                }
                // After a partial "E" payment outside User.Retail_OpenYs mode, the control gets
                // After_InsertPayWay, except on documents with SellWay "B".
                if (!User.Retail_OpenYs && theRealPayControl.PayId == "E" && SaveRetail != null && SaveRetail.SellWay != "B")
                {
                    theRealPayControl.After_InsertPayWay();
                }
                return;
            }

            Share.Log("付款界面开始关闭");
            // Refunds with the outside member service run only once the whole amount is settled. A
            // failure leaves the form open with the lines already booked.
            if (User.Retail_OpenYs && YSReturnResult.Count > 0 && theSellway == eSellway.退货)
            {
                if (!YsReturnPay(SaveRetail, theVip, YSReturnResult, IsLosePay))
                {
                    return;
                }
            }
            if (User.Retail_OpenYs && YsReturnIntegral != null && theSellway == eSellway.退货)
            {
                // A failed points refund drops the "L" lines and the stored result, so the cashier
                // can try again.
                if (!YsOrderPreReturnIntegral(SaveRetail, theVip, YsReturnIntegral))
                {
                    RetailPayList.RemoveAll(s => s.PayWay == "L");
                    YsReturnIntegral = null;
                    return;
                }
            }

            //找零
            if (returnMoney > 0)
            {
                // Change from a gift voucher is never offered as stored small change.
                if (theRealPayControl.PayId != "N" && SaveRetail != null)
                {
                    SaveSmallMoney(ref returnMoney);
                }
                // What is left after the small-change offer is booked as a change line of the same
                // tender.
                if (returnMoney > 0)
                {
                    // theSellway is switched to Change so that the change line is marked and skips
                    // the second screen. Afterwards the earlier value is restored.
                    eSellway prevSellway = theSellway;
                    theSellway = eSellway.Change;
                    InsertPayWayDs(theRealPayId, returnMoney);
                    theSellway = prevSellway;
                }
            }

            if (SaveRetail != null)
            {
                SaveRetail.RetailPayList = RetailPayList;
                // The customer display gets the total paid by "E" and the lowest after-balance
                // among those lines.
                List<RetailPay> vipPayList = RetailPayList.Where(o => o.PayWay.Equals("E")).ToList();
                if (vipPayList != null && vipPayList.Count() != 0)
                {
                    var vipPaySum = vipPayList.GroupBy(o => new { o.PayWay })
                        .Select(o => new { PayAmt = o.Sum(a => a.PayAmt), AfterBalanceAmt = o.Min(a => a.AfterBalanceAmt) })
                        .ToList();
                    MainMenuForm.customerDisplayInstance.CustomerDisplayShowData("会员支付金额：" + vipPaySum[0].PayAmt.ToString("f2") + "&会员卡余额：" + vipPaySum[0].AfterBalanceAmt.ToString("f2"), "PD500_TRUE");
                }
            }

            // The second screen gets paid and change joined by "#".
            MainMenuForm.vsc.Show(hadPayed.ToString() + "#" + returnMoney.ToString(), "PayEnd");
            if (this.SaveRetail != null)
            {
                if (theSellway == eSellway.零售)
                {
                    // The document amount is reset from the line subtotals before settlement,
                    // which drops the rounding cut made to it earlier.
                    this.SaveRetail.Amount = SaveRetail.RetailEntryList.Sum(a => a.SubAmt);
                }
                if (User.Retail_OpenYs&& theVip!=null && theSellway == eSellway.零售 && !string.IsNullOrEmpty(User.loginKey))
                {
                    Share.Log("开始结算有数单据" + SaveRetail.Id);
                    // If member settlement fails after any online charge ("BusinessOrderNo"), that
                    // charge is refunded, the balance is restored and the form is cancelled.
                    if (!YsPayment(SaveRetail, theVip, Couponresult))
                    {
                        if (!string.IsNullOrEmpty(SaveRetail.BusinessOrderNo) && !string.IsNullOrEmpty(SaveRetail.BusinessOrderAmt))
                        {
                            // The refund uses the document's UniquenessStr as its merchant order
                            // number.
                            if (Refund(SaveRetail.UniquenessStr, SaveRetail.BusinessOrderNo, SaveRetail.BusinessOrderAmt))
                            {
                                MessageHelper.ShowInfo("会员卡支付失败，享钱支付已退款，请重新结算");
                            }
                            else
                            {
                                MessageHelper.ShowInfo("会员卡支付失败，享钱支付退款失败，请人工处理退款");
                            }
                        }
                        else
                        {
                            MessageHelper.ShowInfo("会员卡支付失败，请重新结算");
                        }
                        if(theVip != null && theBaseVip != null)
                        {
                            theVip.Balance = theBaseVip.Balance;
                        }
                        DialogResult = DialogResult.Cancel;
                        IsCanExit = true;
                        OnCloseWindow();
                        return;
                    }
                    Share.Log("开始结算有数单据完成" + SaveRetail.Id);
                }
            }
            DialogResult = DialogResult.OK;
            IsCanExit = true;
            OnCloseWindow();
        }

        /// <summary>
        /// Refunds an online charge. If the first call does not return 0, the refund status is
        /// polled up to 5 times, 200 ms apart. The pay lock blocks switching tenders for the whole
        /// time. Returns whether the refund went through.
        /// </summary>
        bool Refund(string UniquenessStr, string OnlineTradeNo, string Money)
        {
            try
            {
                SetPayLock(true);
                // Refunding needs the EvtatixKey setting; an empty or blank value stops here with
                // false.
                string strKey = BufferList.GetSysSettingById("EvtatixKey").Value;
                if (string.IsNullOrWhiteSpace(strKey))
                {
                    this.ShowMessage("没有配置退款密码,不能退款...");
                    return false;
                }
                if (EvtatixPayBLL.is_Internet())
                {
                    string newStrMchntOrderNo = UniquenessStr;
                    int evtatixResult = 1;
                    // A 0 from refund2 means done at once. Any other result is polled through
                    // refund_query.
                    evtatixResult = EvtatixPayBLL.refund2(Money, OnlineTradeNo, newStrMchntOrderNo, strKey);
                    if (evtatixResult != 0)
                    {
                        int i = 1;
                        while (true)
                        {
                            evtatixResult = EvtatixPayBLL.refund_query(newStrMchntOrderNo);
                            if (evtatixResult == 0 || i == 5)
                            {
                                break;
                            }
                            i++;
                            Thread.Sleep(200);
                        }
                        if (evtatixResult != 0)
                        {
                            // Known codes are shown from ErrorInfos, and others use the library's
                            // own text.
                            List<EvtatixPayBLL.ErrorInfo> xdderror = EvtatixPayBLL.ErrorInfos.Where(t => t.Id == evtatixResult).ToList();
                            if (xdderror.Count > 0)
                            {
                                this.ShowMessage(xdderror.First().Info);
                            }
                            else
                            {
                                // The library writes its last error into a 512-byte buffer, read
                                // with the system default code page.
                                byte[] buffer = new byte[512];
                                int length = 512;
                                LibEvtatixAPI.GetErrorMessage_s(buffer, length);
                                string returnMessage = Encoding.Default.GetString(buffer);
                                returnMessage = string.IsNullOrEmpty(returnMessage) ? "退款异常。" : "退款异常：" + returnMessage;
                                this.ShowMessage(returnMessage);
                            }
                        }
                        return evtatixResult == 0;
                    }
                    // A direct 0 from refund2 counts as success.
                    return true;
                }
                else
                {
                    this.ShowMessage("支付异常:请检查网络或者享钱支付设置");
                }
            }
            catch (Exception ex)
            {
                this.ShowMessage("支付异常:" + ex.Message + "请检查网络");
            }
            finally
            {
                // Runs on every exit, so the lock is always released.
                SetPayLock(false);
            }
            return false;
        }

        //有数退款
        bool YsReturnPay(Retail PosRetail, Vip vip, List<YsVipReturnResult> payAmt, bool IsUseNegative)
        {
            // Posts each stored-value refund gathered on a return and stops at the first failure
            // with its message. A result with small change only (edMoney above 0, currentMoney 0)
            // is recharged to the member's small change. Others go through OrderPreReturnMoney,
            // whose result list is shared across the loop, so its empty test looks at all entries
            // so far.
            List<YSOrderPreReturnMoney> result = new List<YSOrderPreReturnMoney>();
            string merror = "";
            foreach (YsVipReturnResult vipreturnresult in payAmt)
            {
                if(vipreturnresult.edMoney > 0 && vipreturnresult.currentMoney==0)
                {
                    if (YsApiHelper.IeRecharge(vipreturnresult.edMoney, vip.userId, ref merror))
                    {
                        continue;
                    }
                    else
                    {
                        this.ShowMessage("有数电子零钱退货失败" + (string.IsNullOrEmpty(merror) ? "" : ":" + merror));
                        return false;
                    }
                }
                else if (!YsApiHelper.OrderPreReturnMoney(PosRetail, vipreturnresult, ref result, ref merror) || result.Count == 0)
                {
                    this.ShowMessage("有数会员退款失败" + (string.IsNullOrEmpty(merror) ? "" : ":" + merror));
                    return false;
                }

            }

            return true;
        }

        //有数退积分
        bool YsOrderPreReturnIntegral(Retail PosRetail, Vip vip, YsVipReturnResult integral)
        {
            // Refunds points with the ticket call when SaveRetail.VoucherId is set and with the
            // plain call otherwise. A failure shows the service message and returns false.
            List<YSOrderPreReturnMoney> result = new List<YSOrderPreReturnMoney>();
            string merror = "";
            string tradeNo = SaveRetail.VoucherId;
            bool success = false;
            Share.Log("开始调用有数会员预支付订单退积分接口");
            if (!string.IsNullOrEmpty(tradeNo))
            {
                success = YsApiHelper.OrderPreReturnIntegralByTicket(SaveRetail, integral, ref merror);
            }
            else
            {
                success = YsApiHelper.OrderPreReturnIntegral(SaveRetail, integral, ref merror);
            }
            Share.Log("预支付订单退积分完成");
            if (!success)
            {
                this.ShowMessage("有数会员退积分失败" + (string.IsNullOrEmpty(merror) ? "" : ":" + merror));
                return false;
            }

            return true;
        }

        /// <summary>
        ///  有数结算
        /// </summary>
        /// <returns></returns>
        bool YsPayment(Retail PosRetail, Vip vip, YsCalcCouponDeductionMoney result)
        {
            string merror = "";
            Share.Log("开始核销优惠券");
            // Coupons are written off first; a failure stops before any card settlement.
            if (!YsWriteOffCoupon(PosRetail, vip.userId, result, ref merror))
            {
                ShowMessage("有数优惠券核销失败" + (string.IsNullOrEmpty(merror) ? "" : ":" + merror));
                return false;
            }
            Share.Log("结束核销优惠券");
            if (PosRetail.RetailPayList != null)
            {
                // Card settlement only runs when the document has an "E", "L" or "V" line.
                if (PosRetail.RetailPayList.Where(s => s.PayWay.Equals("E") || s.PayWay.Equals("L") || s.PayWay.Equals("V")).Count() > 0)
                {
                    Share.Log("开始有数结算");
                    YsVipPaymentResult YsResult = null;
                    int success = YsApiHelper.MemberNewPayment(PosRetail, ref YsResult, ref merror);
                    // MemberNewPayment returns 1 for success and 2 for failure. Any other value
                    // opens YsRetailUploadErr, and only OK from that dialog counts as success.
                    if (success == 1)
                    {
                        Share.Log("有数结算完成");
                        return true;
                    }
                    else if (success == 2)
                    {
                        Share.Log("零售单：" + PosRetail.Id + "异常处理失败");
                        ShowMessage("有数结算失败：" + merror.Replace("有数提示：", ""));
                        return false;
                    }
                    else
                    {
                        var returnYSRM = new YsRetailUploadErr(PosRetail.UniquenessStr);

                        if (returnYSRM.ShowDialog() != DialogResult.OK)
                        {
                            Share.Log("零售单：" + PosRetail.Id + "异常处理失败");
                            ShowMessage("零售单：" + PosRetail.Id + "异常处理失败");
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A null coupon result passes. Otherwise every couponId is cast to int and all are written
        /// off in one call. An exception becomes merror, is logged and returns false.
        /// </summary>
        bool YsWriteOffCoupon(Retail PosRetail, string userid, YsCalcCouponDeductionMoney yh, ref string merror)
        {
            try
            {
                if (yh == null) return true;
                YSConsumeCouponResult CouponResult = null;
                List<int> couponids = yh.coupon.Select(s => (int)s.couponId).ToList();
                return YsApiHelper.AfterConsumeCoupon(PosRetail, userid, couponids, 1, ref CouponResult, ref merror);
            }
            catch (Exception ex)
            {
                merror = ex.Message;
                Share.Log("有数订单优惠券解锁失败" + (string.IsNullOrEmpty(ex.Message) ? "" : ":" + ex.Message));
                return false;
            }
        }
        //存入小额整数
        public void SaveSmallMoney(ref double returnAmt)
        {
            // Offers to keep part of the change as member small change. This needs a member whose
            // CardType is not "2", an online state and a SmallChangeFlag of "0". The amount
            // offered is the change modulo the configured unit. For example, change 13.40 with a
            // unit of 1 offers 0.40, and any change below the unit is offered whole.
            if (theVip != null && theVip.CardType != "2" && returnAmt > 0 && MainMenuForm.isInternet && SmallChangeFlag == "0")
            {
                // savesmallchange is the part offered for storage: the whole change when it is
                // below the unit, else the change modulo the unit.
                double savesmallchange = 0;
                double smallamt = string.IsNullOrEmpty(SmallChangeAmtStr) ? 0 : BaseUtil.VarToFloat(SmallChangeAmtStr);
                if (smallamt > 0)
                {
                    if (returnAmt < smallamt)
                        savesmallchange = returnAmt;
                    else
                    {
                        savesmallchange = BaseUtil.VarToFloat(returnAmt % smallamt, 2);
                    }
                    if (savesmallchange > 0)
                    {
                        // The dialog gets the full change and the offered part. What it returns in
                        // SmallChange is booked and taken off returnAmt.
                        MainMenu.SmallMoneyForm sf = new MainMenu.SmallMoneyForm(Convert.ToSingle(returnAmt), savesmallchange);
                        if (sf.ShowDialog() == DialogResult.OK)
                        {
                            if (!User.Retail_OpenYs)
                            {
                                InsertPayWayDs("W", sf.SmallChange);
                                // returnAmt is passed by reference, so the caller only pays out
                                // what is left in cash.
                                returnAmt = BaseUtil.VarToFloat((returnAmt - sf.SmallChange).ToString("f2"));//重新获取剩余金额，用于存入
                            }
                            else
                            {
                                string merror = "";
                                // In the outside-service mode the deposit line is only booked
                                // after the remote recharge succeeds. On failure all of the change
                                // stays in cash.
                                if (YsApiHelper.IeRecharge(sf.SmallChange, theVip.userId, ref merror))
                                {
                                    InsertPayWayDs("W", sf.SmallChange);
                                    returnAmt = BaseUtil.VarToFloat((returnAmt - sf.SmallChange).ToString("f2"));//重新获取剩余金额，用于存入
                                }
                                else
                                {
                                    MessageHelper.ShowInfo("存入有数电子零钱失败，需进行人工找零");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies rounding whenever the selected tender changes. Only tenders whose RoundFlag
        /// is "1" get an "X" line. For any other tender the "X" line is removed and the totals are
        /// shown unrounded.
        /// </summary>
        public void CheckOutRoundByPayId(string PayId)//计算商品的抹零功能
        {
            // Without a document nothing is rounded, and the highlight is not changed either.
            if (this.SaveRetail == null) return;
            SetPayListSelectedColor(PayId);
            // Reset from the document amount each time, because CheckOutRound lowers TotalMoney
            // relative to its current value.
            TotalMoney = SaveRetail.Amount.ToString("f2");
            // Returns reuse the fixed _roundMoney through DealPayBackRound instead of working the
            // rounding out again.
            if (theSellway == eSellway.退货)
            {
                DealPayBackRound();
                listDetail1.Clear();
                AddItemPayList();
                return;
            }
            // em is read further down, so PayId must be a cached tender id.
            Payment em = BufferList.GetCachedPaymentById(PayId);
            //已经查询出零头
            if (RoundPay != null)
            {
                // Once a rounding line is remembered, only the detail list and totals are rebuilt.
                listDetail1.Clear();
                AddItemPayList();
                return;
            }
            RetailPayList.RemoveAll(s => s.PayWay == "X");
            // This is always empty because of the RemoveAll just above, so the rounding below is
            // always worked out again.
            List<RetailPay> roundPayList = RetailPayList.Where(t => t.PayWay == "X").ToList();
            var otherPays = RetailPayList.Where(t => t.PayWay != "U" && t.PayWay != "X").ToList();
            if (em.RoundFlag == "1")
            {
                if (roundPayList.Count == 0)
                {
                    // The base for rounding is the document amount less what has already been
                    // tendered. That way only the part still due is rounded.
                    double hadPay = RetailPayList.Sum(s => s.PayAmt);
                    CheckOutRound(SaveRetail.Amount - hadPay);
                    listDetail1.Clear();
                    AddItemPayList();
                    // If rounding alone settles the bill, for example when 0.30 is left and
                    // rounded away, the form closes as paid.
                    if (BaseUtil.VarToFloat(BaseUtil.VarToFloat(oweAmtTxt.GetText()).ToString("f2")) == 0)
                    {
                        if (SaveRetail != null)
                        {
                            SaveRetail.RetailPayList = RetailPayList;
                        }
                        this.DialogResult = DialogResult.OK;
                        IsCanExit = true;
                        OnCloseWindow();
                        return;
                    }
                }
            }
            else
            {
                // Tenders without rounding show TotalMoney unrounded on the customer display.
                listDetail1.Clear();
                RetailPayList.RemoveAll(s => s.PayWay == "X");
                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(TotalMoney, "TOTAL");
                AddItemPayList();
            }
        }
        /// <summary>
        /// Return path: posts the preset rounding amount as an "X" line, then rebuilds the totals.
        /// Nothing happens when _roundMoney is zero.
        /// </summary>
        private void DealPayBackRound()
        {
            if (BaseUtil.Dequal(_roundMoney, 0) == true)
            {
            }
            else
            {
                RetailPayList.RemoveAll(s => s.PayWay == "X");
                InsertPayWayDs("X", Math.Round(_roundMoney, 2));
                // The rounding is taken out of TotalMoney so that the amount owed reflects it.
                TotalMoney = (BaseUtil.VarToFloat(TotalMoney) - _roundMoney).ToString("f2");
                //客显显示
                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(TotalMoney, "TOTAL");//告诉客显
                listDetail1.Clear();
                double a = 0;
                // a is the sum of "U" lines, which is added to the receivable below.
                if (RetailPayList != null && RetailPayList.Count > 0)
                {

                    IEnumerable<RetailPay> retail = RetailPayList.Where(t => t.PayWay == "U");
                    if (retail.Any())
                    {
                        a = retail.Sum(a2 => a2.PayAmt);
                        foreach (RetailPay rp in RetailPayList)
                        {
                            listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
                        }
                    }

                    retail = RetailPayList.Where(t => t.PayWay != "U");
                    if (retail.Any())
                    {
                        foreach (RetailPay rp in RetailPayList)
                        {
                            listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
                        }
                    }
                }
                double hadPay = 0;
                if (RetailPayList != null)
                {
                    // Paid leaves out the "X" line, and owed is the lowered TotalMoney minus paid.
                    hadPay = RetailPayList.Where(s => s.PayWay != "X").Sum(s => s.PayAmt);
                }
                factAmtTxt.Text = hadPay.ToString("f2");

                double vipPayAmt = RoundPay != null ? RoundPay.PayAmt : 0;
                receivableAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) + a).ToString("f2"));
                oweAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) - hadPay).ToString("f2"));
                if (BaseUtil.Dequal(BaseUtil.VarToFloat(oweAmtTxt.GetText()), 0) == true)
                {
                    if (SaveRetail != null)
                    {
                        SaveRetail.RetailPayList = RetailPayList;
                    }
                    this.DialogResult = DialogResult.OK;
                    IsCanExit = true;
                    OnCloseWindow();
                }
            }

        }

        /// <summary>
        /// 加载付款方式
        /// </summary>
        private void AddItemPayList()
        {

            // Rebuilds the detail list and the three amounts from RetailPayList and TotalMoney.
            // "U" lines are added to the receivable, and "X" lines are left out of paid, since
            // TotalMoney already has the rounding taken off.
            double a = 0;
            if (RetailPayList != null && RetailPayList.Count > 0)
            {
                IEnumerable<RetailPay> retail = RetailPayList.Where(t => t.PayWay == "U");
                if (retail.Count() > 0)
                {
                    a = retail.Sum(a2 => a2.PayAmt);
                    foreach (RetailPay rp in RetailPayList)
                    {
                        listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
                    }
                }

                retail = RetailPayList.Where(t => t.PayWay != "U");
                if (retail.Count() > 0)
                {
                    double b = retail.Sum(a2 => a2.PayAmt);
                    foreach (RetailPay rp in RetailPayList)
                    {
                        listDetail1.InsertDetail(rp.PayWayName, rp.PayAmt.ToString("f2"));
                    }
                }
            }
            double hadPay = 0;
            if (RetailPayList != null)
            {
                hadPay = RetailPayList.Where(s => s.PayWay != "X").Sum(s => s.PayAmt);
            }
            factAmtTxt.Text = hadPay.ToString("f2");

            double vipPayAmt = RoundPay != null ? RoundPay.PayAmt : 0;
            // The amount held in RoundPay is taken off both receivable and owed. After a finished
            // payment step this is the frozen rounding line.
            receivableAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) + a - vipPayAmt).ToString("f2"));
            // For example, TotalMoney 12.00 after a 0.37 cut, with 5.00 paid and no RoundPay,
            // shows owed 7.00.
            oweAmtTxt.SetText((BaseUtil.VarToFloat(TotalMoney) - hadPay - vipPayAmt).ToString("f2"));
        }

        /// <summary>
        /// Works out the rounding ("X" payment) for the amount still due. It returns the rounded
        /// amount and lowers TotalMoney by the amount cut off. The Retail_ReceivableAmt_ValueRound
        /// setting picks the mode. For example, with 12.37 due, mode 1 gives 12.3, mode 2 gives 12,
        /// mode 3 gives 12.4 and mode 4 gives 12.
        /// </summary>
        public string CheckOutRound(double RetailMoney)
        {
            // Round to cents first, so that binary fractions do not leak into the truncating casts
            // below.
            RetailMoney = Math.Round(RetailMoney, 2);
            double endMoney = RetailMoney;
            string round_Type = BufferList.GetSysSettingById(SysSettingEnum.Retail_ReceivableAmt_ValueRound.ToString()).Value;
            switch (round_Type)
            {
                case "1":
                    // The cast truncates toward zero, so a negative amount is cut upward. For
                    // example, -12.37 gives -12.3.
                    endMoney = (int)(endMoney * 10.0) / 10.0;
                    break;
                case "2":
                    // The cast truncates toward zero, so -12.37 gives -12.
                    endMoney = (int)endMoney;
                    break;
                case "3":
                    endMoney = Math.Round(endMoney, 1, MidpointRounding.AwayFromZero);
                    break;
                case "4":
                    endMoney = Math.Round(endMoney, 0, MidpointRounding.AwayFromZero);
                    break;
                case "5":
                    // Mode 5 snaps down to the whole or half unit. For example, 12.37 gives 12.00
                    // because it is below 12.50, and 12.80 gives 12.50.
                    double wholeNumber = Math.Floor(endMoney);
                    // Floor goes down, so for -12.37 the whole part is -13, the half step is
                    // -12.5, and the result is -12.5.
                    double wholeSemi = Math.Round(wholeNumber + 0.5, 1, MidpointRounding.AwayFromZero);
                    if (RetailMoney < wholeSemi) { endMoney = wholeNumber; }
                    else { endMoney = wholeSemi; }
                    break;
            }
            string roundValue = BufferList.GetSysSettingById("Retail_ReceivableAmt_JiaoRound").Value;
            if (!string.IsNullOrEmpty(roundValue))
            {
                // The setting is read in tenths, so a setting of 3 gives a limit of 0.30.
                var round = BaseUtil.VarToFloat((BaseUtil.VarToFloat(roundValue) / 10).ToString("f2"));  // 两位小数的值
                // Any remaining fraction at or below that limit is dropped too. For example, with
                // the limit at 0.30, 12.30 becomes 12.
                var yj = BaseUtil.VarToFloat(Math.Abs(endMoney - (int)endMoney).ToString("f2"));
                if (yj <= round)
                {
                    endMoney = (int)endMoney;
                }
            }
            // cutValue is always worked out, but an "X" line is only written when the amount
            // actually changed. A zero line would be rejected anyway, because InsertPayWayDs
            // refuses 0.
            double cutValue = Math.Round(RetailMoney - endMoney, 2);
            if (endMoney != RetailMoney)
            {
                InsertPayWayDs("X", Math.Round(RetailMoney - endMoney, 2));
            }
            // TotalMoney is lowered by the cut even when it is zero, so the caller must set
            // TotalMoney from SaveRetail.Amount before each call, as CheckOutRoundByPayId does.
            TotalMoney = (BaseUtil.VarToFloat(TotalMoney) - cutValue).ToString("f2");
            //客显显示
            MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(TotalMoney, "TOTAL");//告诉客显

            return endMoney.ToString("f2");
        }

        /// <summary>
        /// Removing and adding the handler again keeps a single KeyDown subscription, however many
        /// KeyUp events arrive.
        /// </summary>
        private void PayMentForm_KeyUp(object sender, KeyEventArgs e)
        {
            this.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.PayMentForm_KeyDown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PayMentForm_KeyDown);
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. The handler
        /// is attached in Shown.
        /// </summary>
        private void PayMentForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 is swallowed, so the form can only close through OnCloseWindow and its
            // checks.
            if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Modifiers == System.Windows.Forms.Keys.Alt)
            {
                e.Handled = true;
                return;
            }
            // PageUp and PageDown page the buttons, Escape tries to close and Enter pays. Any
            // other key is tried as a tender hotkey by its KeyCode name.
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.PageUp: PriorButton_Click(); break;
                case System.Windows.Forms.Keys.PageDown: NextButton_Click(); break;
                // Tab and F10 go to the open tender control.
                case System.Windows.Forms.Keys.Tab: theRealPayControl.DefaultFocus(); break;
                case System.Windows.Forms.Keys.Escape: OnCloseWindow(); break;
                case System.Windows.Forms.Keys.Enter: OnEnterKeyAction(); break;
                case System.Windows.Forms.Keys.F10: theRealPayControl.KeyAdd(); break;
                default: KeyClickPayMentElement(e.KeyCode.ToString()); break;
            }
        }

        /// <summary>
        /// Does what Load leaves undone. It attaches KeyDown, opens FirstPayId through the checks,
        /// or else may open stored value "E" by default. Then it activates the window and turns on
        /// top-most mode.
        /// </summary>
        private void PayMentForm_Shown(object sender, EventArgs e)
        {
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PayMentForm_KeyDown);
            if (string.IsNullOrEmpty(FirstPayId) == false)
            {
                if (BeforeUpdateRealPay(FirstPayId))
                {
                    UpdateRealPay(FirstPayId);
                    // FirstPayId is always non-empty here, so it is cleared and the close branch
                    // is never taken.
                    if (FirstPayId != "")
                    {
                        FirstPayId = "";
                    }
                    else
                    {
                        OnCloseWindow();
                    }
                }
            }
            else
            {
                
                // Retail_Default_VipPayFlag "1" opens "E" by default. Outside User.Retail_OpenYs
                // mode the member's class needs SavingFlag "1"; in that mode member sell ways and
                // exchanges are excluded. If "E" is not in Paylist, a message shows and the form
                // tries to close.
                string _Retail_Default_VipPayFlag = BufferList.GetSysSettingById("Retail_Default_VipPayFlag").Value;
                if (User.Retail_OpenYs == false)
                {
                    if (_Retail_Default_VipPayFlag == "1" && theVip != null && theVip.VipClsMode != null && theVip.VipClsMode.SavingFlag == "1")
                    {
                        if (Paylist.Where(a => a.Id == "E").Count() > 0)
                        {
                            UpdateRealPay("E");

                        }
                        else
                        {
                            MessageHelper.ShowInfo("储值卡消费时默认储值卡付款，请在后台付款方式中启用储值卡");
                            OnCloseWindow();
                        }
                    }
                }
                else
                {
                    if (_Retail_Default_VipPayFlag == "1" && theVip != null && theSellway != eSellway.会员充值 && theSellway != eSellway.充值退货
                        && theSellway != eSellway.积分换卡 && theSellway != eSellway.会员消费 && TempRetail.Sellwaystr != "换货")
                    {
                        if (Paylist.Where(a => a.Id == "E").Count() > 0)
                        {
                            UpdateRealPay("E");
                        }
                        else
                        {
                            MessageHelper.ShowInfo("储值卡消费时默认储值卡付款，请在后台付款方式中启用储值卡");
                            OnCloseWindow();
                        }
                    }
                }
            }

            this.Activate();
            this.Focus();
            WindowAllTopMost(true);
        }

        /// <summary>
        /// Created in the constructor. WindowAllTopMost starts and stops it.
        /// </summary>
        FormTopMostTool topMostTool;
        /// <summary>
        /// 将收银相关界面均设置为置顶，方式遮挡界面
        /// </summary>
        /// <param name="isTop"></param>
        public void WindowAllTopMost(bool isTop)
        {
            // Nothing happens unless ErpSwitchTdo.stickFocus is 1.
            if (BufferList.ErpSwitchTdo.stickFocus == 1)
            {
                if (isTop)
                    topMostTool.FormTopMost();
                else
                    topMostTool.StopFormTopMost();
            }
        }


        /// <summary>
        /// Message 4890 carries a JSON pointer from the second screen, which is freed after use.
        /// Message 2000 reads the first field of qrcode.txt and shows it as a QR code.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            // wParam is only read as a string pointer for message 4890.
            IntPtr wParam = m.WParam;
            switch (m.Msg)
            {
                // Only tag facezf switches tender. The message is consumed either way and does not
                // reach the base class.
                case 4890:
                    {
                        string wParamStr = Marshal.PtrToStringAnsi(wParam);
                        var sourceInfo = JsonConvert.DeserializeObject<FaceInfo>(wParamStr);
                        InterfaceLog.AddEventRec("操作享钱副屏[SubMonitorControl]结算", "wParamStr:" + wParamStr, false, "享钱支付");
                        if (sourceInfo.tag == "facezf")
                        {
                            EvtatixPayBLL.FreeString(wParam);
                            // Same test as IsWSVipPay without the first-tender condition: a member
                            // with a positive stored balance gets "E", and everyone else gets
                            // "WS".
                            if (theVip != null && theVip.VipClsMode != null && theVip.VipClsMode.SavingFlag == "1" && MainMenuForm.isInternet)
                            {
                                if (VipHelper.GetVipAssetsById(theVip.Id).Balance > 0)
                                {
                                    UpdateRealPay("E", false);
                                }
                                else
                                {
                                    UpdateRealPay("WS", false);
                                }
                            }
                            else
                            {
                                UpdateRealPay("WS", false);
                            }

                        }
                    }
                    return;
                case 2000:
                    {
                        Share.Log("享多多得到付款二维码");
                        string path = Application.StartupPath + "\\evtatix_data\\qrcode.txt";
                        if (File.Exists(path))
                        {
                            using (FileStream fs = new FileStream(path, FileMode.Open))
                            {
                                using (StreamReader sr = new StreamReader(fs))
                                {
                                    // Only the first line of the file is read.
                                    string retail = sr.ReadLine();
                                    Share.Log("付款二维码:" + retail);
                                    // The line is "code|...". Only the part before the first '|'
                                    // is used.
                                    string qrcode = retail.Split('|')[0];
                                    if (!String.IsNullOrWhiteSpace(qrcode))
                                    {
                                        Share.Log("生成二维码:" + qrcode);
                                        ShowItemCommendPicture2.OpenQrCode(qrcode);
                                    }
                                }
                            }
                        }
                    }
                    return;
            }
            // Messages other than 4890 and 2000 go on to the base class.
            base.DefWndProc(ref m);
        }

        /// <summary>
        /// Sets the flag that ClickPayMentElement and KeyClickPayMentElement check before switching
        /// tender.
        /// </summary>
        public void SetPayLock(bool Flag)
        {
            _PayLock = Flag;
        }
        /// <summary>
        /// Auth panel click: when the focused control is txtpayAmt, its text is selected and it
        /// takes focus.
        /// </summary>
        private void SelectText(object sender, EventArgs e)
        {
            Control control = ControlExt.GetFocusedControl(this);
            if (control != null)
            {
                if (control.Name == "txtpayAmt")
                {
                    TextBox txtbox = (TextBox)control;
                    txtbox.SelectAll();
                    txtbox.Focus();
                }
            }
        }
        /// <summary>
        /// Paints the button for PayId white on blue and the others grey, and remembers PayId for
        /// paging. When no button has that id, PayListSelectedPayId keeps its old value.
        /// </summary>
        public void SetPayListSelectedColor(string PayId)
        {
            TableLayoutControlCollection panelControls = flowPanelPayMentList.Controls;
            for (int cnt = 0; cnt < panelControls.Count; cnt++)
            {
                if (panelControls[cnt] is PayMentTitle)
                {
                    PayMentTitle titleObj = (PayMentTitle)panelControls[cnt];
                    if (titleObj.PayId == PayId)
                    {
                        titleObj.lblName.ForeColor = Color.White;
                        titleObj.lblName.BackColor = Color.Blue;
                        PayListSelectedPayId = titleObj.PayId;
                    }
                    else
                    {
                        titleObj.lblName.ForeColor = Color.FromArgb(51, 51, 51);
                        titleObj.lblName.BackColor = Color.FromArgb(235, 235, 235);
                    }
                }
            }
        }
        /// <summary>
        /// The member total is only shown in User.Retail_OpenYs mode. Otherwise it is hidden and
        /// reset to 0.00, whatever isVisable says.
        /// </summary>
        public void SetVipPay(bool isVisable,double vipPayAmt)
        {
            //scm单据信息，付款方式有储值卡的时候才显示出来
            if (User.Retail_OpenYs)
            {
                this.lblVipPayDesc.Visible = isVisable;
                this.lblVipPayAmt.Visible = isVisable;
                this.lblVipPayAmt.SetText(BaseUtil.VarToFloat(vipPayAmt,2).ToString("0.00"));
            }
            else
            {
                this.lblVipPayDesc.Visible = false;
                this.lblVipPayAmt.Visible = false;
                this.lblVipPayAmt.SetText("0.00");
            }
        }
        /// <summary>
        /// Reads the member total back from its label.
        /// </summary>
        public double GetVipPay()
        {
            return BaseUtil.VarToFloat(lblVipPayAmt.GetText());
        }

        /// <summary>
        /// Prefix for the overpay message: thePrizeType's description for 公司内购, empty for 会员消费, and
        /// the sell way's description otherwise.
        /// </summary>
        public string GetSellWayName()
        {
            if(theSellway == eSellway.公司内购)
            {
                return thePrizeType.description();
            }
            else if (theSellway == eSellway.会员消费)
            {
                return "";
            }
            return theSellway.description();
        }
        /// <summary>
        /// 会员消费开启强制全额支付功能,计算非储值卡部分支付方式，询问处理是否能强制全额支付
        /// </summary>
        /// <param name="payId">本次付款选中付款方式</param>
        private bool CheckVipBalanceFullPayment(string payId)
        {
            try
            {
                // Only runs on sales with the full-payment setting on, once per form, with an item
                // list and a member.
                if (theSellway == eSellway.零售 && BufferList.Retail_Must_Balance_Full_Payment
                && OnlyVipPay && leftList1 != null && theVip != null)
                {
                    // Stored value and voucher tenders ("E", "2", "N", "YY") pass without a
                    // prompt.
                    if (!new List<string> { "E", "2", "N", "YY" }.Contains(payId.Trim()))
                    {
                        Share.DebugLog("计算是否会员卡付款（非全额支付） - 开始");
                        // The prompt only appears when some row has a member price. Answering No
                        // stops the payment with false.
                        if (leftList1.ItemListPanel.Controls.Cast<UserControls.RetailPos.ItemSellDetailEntry>().ToList().Any(o => o.IsVipPrice))
                        {
                            if (MessageHelper.ShowYesNo("未使用储值卡全额支付，将取消商品会员价/会员折扣，是否继续？") == DialogResult.Yes)
                            {
                                ItemElePriceStatus[] PriceStatus = new ItemElePriceStatus[2] { ItemElePriceStatus.L, ItemElePriceStatus.C };
                                
                                Share.DebugLog("还原为结算前的商品数据，且缓存的商品数据不删除，然后重新取价");
                                
                                // After reductionItemList(false), promotion rows are reset and
                                // every row whose status is not L or C is priced again through
                                // UpdateItemPrice.
                                leftList1.reductionItemList(false);
                                List<UserControls.RetailPos.ItemSellDetailEntry> leftPanlItemList = leftList1.ItemListPanel.Controls.Cast<UserControls.RetailPos.ItemSellDetailEntry>().ToList();
                                foreach (UserControls.RetailPos.ItemSellDetailEntry item in leftPanlItemList)
                                {
                                    // A promotion row goes back to C with flag "2" when it is a
                                    // trade-in row, and to A with flag "0" otherwise; its
                                    // promotion sheets are cleared.
                                    if (item.PromotionFlag == "1")
                                    {
                                        if (item.ChangeItem)//如果是换购就还原为换购标识
                                        {
                                            item.ItemPriceStatus = ItemElePriceStatus.C;
                                            item.PromotionFlag = "2";
                                        }
                                        else
                                        {
                                            item.ItemPriceStatus = ItemElePriceStatus.A;
                                            item.PromotionFlag = "0";
                                        }
                                        item.PromotionHidden = item.AllPromotionSheet = "";
                                    }
                                    if (!PriceStatus.Contains(item.ItemPriceStatus)) //换购、赠送除外，其它重新计算价格
                                    {
                                        leftList1.UpdateItemPrice(item.ItemId, item.ItemBarcode, item.ItemQuantity, null, item.IsItemBarodeUnit,false,false);
                                    }
                                }

                                Share.DebugLog("重新获取改价后的结果集，设置零售单明细价格、金额、序号，并删除掉赠送、换购商品");
                                leftPanlItemList = leftList1.ItemListPanel.Controls.Cast<UserControls.RetailPos.ItemSellDetailEntry>().ToList();
                                // Goes backwards so that removing lines with no matching item
                                // keeps the indexes right.
                                for (int i = SaveRetail.RetailEntryList.Count - 1; i >= 0; i--)
                                {
                                    RetailEntry retailEntry = SaveRetail.RetailEntryList[i];

                                    // Document lines are matched to rows by ItemGuid. Those with
                                    // no row are removed, and the others take quantity, price,
                                    // subtotal and promotion fields from the row.
                                    var uscItem = leftPanlItemList.FirstOrDefault(o => o.ItemGuid == retailEntry.ItemGuid);
                                    if (uscItem == null)
                                    {
                                        SaveRetail.RetailEntryList.RemoveAt(i);
                                        continue;
                                    }

                                    retailEntry.ActualQty = uscItem.ItemQuantity;
                                    retailEntry.PrintActualQty = uscItem.ItemQuantity.ToString();
                                    retailEntry.ActualPrice = uscItem.ItemSellprice;
                                    retailEntry.SubAmt = uscItem.ItemPriceSum;
                                    retailEntry.Integral = uscItem.PromotionIntegral;
                                    retailEntry.PromotionFlag = uscItem.PromotionFlag;
                                    retailEntry.PromotionSheet = uscItem.PromotionHidden;
                                    retailEntry.AllPromotionSheet = uscItem.AllPromotionSheet;
                                    retailEntry.PromotionModel = uscItem.PromotionModel;
                                    retailEntry.Integral = uscItem.PromotionIntegral;
                                    retailEntry.GiftNo = uscItem.GiftNo;

                                }

                                // Sequences are renumbered from 1 after the removals.
                                for (int i = 0; i < SaveRetail.RetailEntryList.Count; ++i)
                                {
                                    SaveRetail.RetailEntryList[i].Sequence = i + 1;
                                }

                                //重新计算单据总额，金额
                                double newAmount = Math.Round(leftPanlItemList.Sum(a => a.ItemPriceSum), 2);
                                // The price change is applied to receivable and owed, with both
                                // floored at 0.
                                double oddMoney = Math.Round(newAmount - SaveRetail.Amount, 2);
                                //单据总借金额
                                SaveRetail.Amount = newAmount;
                                TotalMoney = SaveRetail.Amount.ToString("f2");
                                
                                Share.DebugLog("重新计算应收和应付");
                                // For example, if repricing raises the amount from 90 to 100,
                                // oddMoney is 10 and both receivable and owed rise by 10.
                                double onReceivableAmt = Math.Round(BaseUtil.VarToFloat(receivableAmtTxt.GetText()) + oddMoney, 2);
                                double onOweAmt = Math.Round(BaseUtil.VarToFloat(oweAmtTxt.GetText()) + oddMoney, 2);

                                if (onReceivableAmt < 0)
                                { onReceivableAmt = 0; }                                
                                if (onOweAmt < 0)
                                { onOweAmt = 0; }

                                receivableAmtTxt.SetText(onReceivableAmt.ToString("f2"));
                                oweAmtTxt.SetText(onOweAmt.ToString("f2"));                                

                                // Runs once per form. Later tenders skip the price reset.
                                OnlyVipPay = false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        Share.DebugLog("计算是否会员卡付款（非全额支付） - 结束");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, and the method still returns true, so payment goes
                // on.
                Share.Log("计算是否会员卡付款（非全额支付） - 失败：" + ex.Message, false);
            }
            return true;
        }

        /// <summary>
        /// Designer container that owns toolTip1. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of the 800x600 borderless form, which is kept out of the taskbar.
        /// KeyPreview is on, and the Load and Shown handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.factAmtTxt = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblOweAmtDesc = new System.Windows.Forms.Label();
            this.lblReceivableAmtDesc = new System.Windows.Forms.Label();
            this.receivableAmtTxtShow = new System.Windows.Forms.Label();
            this.panelKeyBoard = new System.Windows.Forms.Panel();
            this.payBoard = new BravoVo.UserControls.UserControlPay.NumBoard();
            this.panelPay = new System.Windows.Forms.Panel();
            this.flowPanelPayMentList = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.NextButton = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.PriorButton = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.oweAmtTxt = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.panel4 = new System.Windows.Forms.Panel();
            this.receivableAmtTxt = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.panel3 = new System.Windows.Forms.Panel();
            this.listDetail1 = new BravoVo.UserControls.UserControlPay.ListDetail();
            this.panelAll = new System.Windows.Forms.Panel();
            this.lblVipPayAmt = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.lblVipPayDesc = new System.Windows.Forms.Label();
            this.authShowMoney1 = new BravoVo.UserControls.UserControlPay.AuthShowMoney();
            this.baseBtnClose = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelKeyBoard.SuspendLayout();
            this.flowPanelPayMentList.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))));
            this.MessageLabel.Font = new System.Drawing.Font("微软雅黑", 16.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MessageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.MessageLabel.Location = new System.Drawing.Point(1, 523);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(793, 33);
            this.MessageLabel.TabIndex = 1;
            this.MessageLabel.Text = "付款中...";
            // 
            // factAmtTxt
            // 
            this.factAmtTxt.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.factAmtTxt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(19)))), ((int)(((byte)(19)))));
            this.factAmtTxt.Location = new System.Drawing.Point(600, 7);
            this.factAmtTxt.Name = "factAmtTxt";
            this.factAmtTxt.Size = new System.Drawing.Size(159, 23);
            this.factAmtTxt.TabIndex = 5;
            this.factAmtTxt.Text = "0.00";
            this.factAmtTxt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.factAmtTxt.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(15, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 25);
            this.label6.TabIndex = 4;
            this.label6.Text = "结 算";
            // 
            // lblOweAmtDesc
            // 
            this.lblOweAmtDesc.AutoSize = true;
            this.lblOweAmtDesc.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.lblOweAmtDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblOweAmtDesc.Location = new System.Drawing.Point(4, 230);
            this.lblOweAmtDesc.Name = "lblOweAmtDesc";
            this.lblOweAmtDesc.Size = new System.Drawing.Size(64, 24);
            this.lblOweAmtDesc.TabIndex = 2;
            this.lblOweAmtDesc.Text = "尚欠：";
            // 
            // lblReceivableAmtDesc
            // 
            this.lblReceivableAmtDesc.AutoSize = true;
            this.lblReceivableAmtDesc.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.lblReceivableAmtDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblReceivableAmtDesc.Location = new System.Drawing.Point(3, 5);
            this.lblReceivableAmtDesc.Name = "lblReceivableAmtDesc";
            this.lblReceivableAmtDesc.Size = new System.Drawing.Size(64, 24);
            this.lblReceivableAmtDesc.TabIndex = 2;
            this.lblReceivableAmtDesc.Text = "应收：";
            // 
            // receivableAmtTxtShow
            // 
            this.receivableAmtTxtShow.BackColor = System.Drawing.Color.Transparent;
            this.receivableAmtTxtShow.Font = new System.Drawing.Font("微软雅黑", 23F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.receivableAmtTxtShow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(56)))), ((int)(((byte)(0)))));
            this.receivableAmtTxtShow.Location = new System.Drawing.Point(69, 0);
            this.receivableAmtTxtShow.Margin = new System.Windows.Forms.Padding(0);
            this.receivableAmtTxtShow.Name = "receivableAmtTxtShow";
            this.receivableAmtTxtShow.Size = new System.Drawing.Size(66, 43);
            this.receivableAmtTxtShow.TabIndex = 1;
            this.receivableAmtTxtShow.Text = "0.00";
            this.receivableAmtTxtShow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.receivableAmtTxtShow.Visible = false;
            // 
            // panelKeyBoard
            // 
            this.panelKeyBoard.Controls.Add(this.payBoard);
            this.panelKeyBoard.Location = new System.Drawing.Point(449, 95);
            this.panelKeyBoard.Name = "panelKeyBoard";
            this.panelKeyBoard.Size = new System.Drawing.Size(310, 300);
            this.panelKeyBoard.TabIndex = 1;
            // 
            // payBoard
            // 
            this.payBoard.BackColor = System.Drawing.Color.Transparent;
            this.payBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.payBoard.Location = new System.Drawing.Point(0, 0);
            this.payBoard.Name = "payBoard";
            this.payBoard.Size = new System.Drawing.Size(310, 300);
            this.payBoard.TabIndex = 8;
            this.payBoard.TabStop = false;
            // 
            // panelPay
            // 
            this.panelPay.AutoSize = true;
            this.panelPay.Location = new System.Drawing.Point(35, 10);
            this.panelPay.Name = "panelPay";
            this.panelPay.Size = new System.Drawing.Size(348, 160);
            this.panelPay.TabIndex = 0;
            // 
            // flowPanelPayMentList
            // 
            this.flowPanelPayMentList.ColumnCount = 7;
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this.flowPanelPayMentList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16F));
            this.flowPanelPayMentList.Controls.Add(this.panel2, 6, 0);
            this.flowPanelPayMentList.Location = new System.Drawing.Point(9, 445);
            this.flowPanelPayMentList.Name = "flowPanelPayMentList";
            this.flowPanelPayMentList.RowCount = 1;
            this.flowPanelPayMentList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.flowPanelPayMentList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.flowPanelPayMentList.Size = new System.Drawing.Size(780, 66);
            this.flowPanelPayMentList.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.NextButton);
            this.panel2.Controls.Add(this.PriorButton);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(654, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(126, 66);
            this.panel2.TabIndex = 0;
            // 
            // NextButton
            // 
            this.NextButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.NextButton.Key = "";
            this.NextButton.KeyName = ">";
            this.NextButton.Location = new System.Drawing.Point(66, 3);
            this.NextButton.Name = "NextButton";
            this.NextButton.NewBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.NextButton.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.NextButton.Size = new System.Drawing.Size(60, 60);
            this.NextButton.TabIndex = 5;
            this.NextButton.TabStop = false;
            // 
            // PriorButton
            // 
            this.PriorButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.PriorButton.Key = "";
            this.PriorButton.KeyName = "<";
            this.PriorButton.Location = new System.Drawing.Point(2, 3);
            this.PriorButton.Name = "PriorButton";
            this.PriorButton.NewBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.PriorButton.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PriorButton.Size = new System.Drawing.Size(60, 60);
            this.PriorButton.TabIndex = 4;
            this.PriorButton.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.receivableAmtTxtShow);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.lblReceivableAmtDesc);
            this.panel1.Controls.Add(this.lblOweAmtDesc);
            this.panel1.Location = new System.Drawing.Point(35, 171);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(345, 268);
            this.panel1.TabIndex = 7;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Transparent;
            this.panel5.Controls.Add(this.oweAmtTxt);
            this.panel5.Location = new System.Drawing.Point(147, 222);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(201, 44);
            this.panel5.TabIndex = 6;
            // 
            // oweAmtTxt
            // 
            this.oweAmtTxt.BackColor = System.Drawing.Color.White;
            this.oweAmtTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oweAmtTxt.Location = new System.Drawing.Point(0, 0);
            this.oweAmtTxt.Margin = new System.Windows.Forms.Padding(0);
            this.oweAmtTxt.Name = "oweAmtTxt";
            this.oweAmtTxt.Size = new System.Drawing.Size(201, 44);
            this.oweAmtTxt.TabIndex = 0;
            this.oweAmtTxt.UFont = new System.Drawing.Font("微软雅黑", 20F);
            this.oweAmtTxt.UForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(56)))), ((int)(((byte)(0)))));
            this.oweAmtTxt.UTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.receivableAmtTxt);
            this.panel4.Location = new System.Drawing.Point(135, 3);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(210, 43);
            this.panel4.TabIndex = 5;
            // 
            // receivableAmtTxt
            // 
            this.receivableAmtTxt.BackColor = System.Drawing.Color.White;
            this.receivableAmtTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.receivableAmtTxt.Location = new System.Drawing.Point(0, 0);
            this.receivableAmtTxt.Margin = new System.Windows.Forms.Padding(0);
            this.receivableAmtTxt.Name = "receivableAmtTxt";
            this.receivableAmtTxt.Size = new System.Drawing.Size(210, 43);
            this.receivableAmtTxt.TabIndex = 0;
            this.receivableAmtTxt.UFont = new System.Drawing.Font("微软雅黑", 20F);
            this.receivableAmtTxt.UForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(56)))), ((int)(((byte)(0)))));
            this.receivableAmtTxt.UTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.listDetail1);
            this.panel3.Location = new System.Drawing.Point(69, 46);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(280, 175);
            this.panel3.TabIndex = 4;
            // 
            // listDetail1
            // 
            this.listDetail1.Enabled = false;
            this.listDetail1.Location = new System.Drawing.Point(2, 3);
            this.listDetail1.Name = "listDetail1";
            this.listDetail1.Size = new System.Drawing.Size(275, 171);
            this.listDetail1.TabIndex = 0;
            // 
            // panelAll
            // 
            this.panelAll.BackColor = System.Drawing.Color.White;
            this.panelAll.Controls.Add(this.lblVipPayAmt);
            this.panelAll.Controls.Add(this.lblVipPayDesc);
            this.panelAll.Controls.Add(this.authShowMoney1);
            this.panelAll.Controls.Add(this.MessageLabel);
            this.panelAll.Controls.Add(this.panel1);
            this.panelAll.Controls.Add(this.flowPanelPayMentList);
            this.panelAll.Controls.Add(this.panelKeyBoard);
            this.panelAll.Controls.Add(this.panelPay);
            this.panelAll.Controls.Add(this.factAmtTxt);
            this.panelAll.Location = new System.Drawing.Point(3, 40);
            this.panelAll.Margin = new System.Windows.Forms.Padding(0);
            this.panelAll.Name = "panelAll";
            this.panelAll.Size = new System.Drawing.Size(794, 557);
            this.panelAll.TabIndex = 9;
            // 
            // lblVipPayAmt
            // 
            this.lblVipPayAmt.BackColor = System.Drawing.Color.Transparent;
            this.lblVipPayAmt.Location = new System.Drawing.Point(593, 395);
            this.lblVipPayAmt.Margin = new System.Windows.Forms.Padding(0);
            this.lblVipPayAmt.Name = "lblVipPayAmt";
            this.lblVipPayAmt.Size = new System.Drawing.Size(166, 44);
            this.lblVipPayAmt.TabIndex = 4;
            this.lblVipPayAmt.TabStop = false;
            this.lblVipPayAmt.UFont = new System.Drawing.Font("微软雅黑", 20F);
            this.lblVipPayAmt.UForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(56)))), ((int)(((byte)(0)))));
            this.lblVipPayAmt.UTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblVipPayAmt.Visible = false;
            // 
            // lblVipPayDesc
            // 
            this.lblVipPayDesc.AutoSize = true;
            this.lblVipPayDesc.Font = new System.Drawing.Font("微软雅黑", 16.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblVipPayDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.lblVipPayDesc.Location = new System.Drawing.Point(444, 401);
            this.lblVipPayDesc.Name = "lblVipPayDesc";
            this.lblVipPayDesc.Size = new System.Drawing.Size(167, 30);
            this.lblVipPayDesc.TabIndex = 9;
            this.lblVipPayDesc.Text = "会员合计支付：";
            this.lblVipPayDesc.Visible = false;
            // 
            // authShowMoney1
            // 
            this.authShowMoney1.BackColor = System.Drawing.Color.Transparent;
            this.authShowMoney1.Location = new System.Drawing.Point(449, 31);
            this.authShowMoney1.Name = "authShowMoney1";
            this.authShowMoney1.receivableAmt = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.authShowMoney1.Size = new System.Drawing.Size(310, 67);
            this.authShowMoney1.TabIndex = 8;
            // 
            // baseBtnClose
            // 
            this.baseBtnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.baseBtnClose.BackgroundImage = global::BravoVo.Properties.Resources.close;
            this.baseBtnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.baseBtnClose.Key = "";
            this.baseBtnClose.KeyName = "";
            this.baseBtnClose.Location = new System.Drawing.Point(746, 4);
            this.baseBtnClose.Name = "baseBtnClose";
            this.baseBtnClose.NewBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.baseBtnClose.NewFont = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.baseBtnClose.Size = new System.Drawing.Size(42, 33);
            this.baseBtnClose.TabIndex = 10;
            this.baseBtnClose.TabStop = false;
            // 
            // PayMentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.baseBtnClose);
            this.Controls.Add(this.panelAll);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "PayMentForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "付款页面";
            this.Load += new System.EventHandler(this.PayMentForm_Load);
            this.Shown += new System.EventHandler(this.PayMentForm_Shown);
            this.panelKeyBoard.ResumeLayout(false);
            this.flowPanelPayMentList.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panelAll.ResumeLayout(false);
            this.panelAll.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panelKeyBoard;
        private System.Windows.Forms.Panel panelPay;
        /// <summary>
        /// Paid total. It is hidden, but the code reads and writes it as running state.
        /// </summary>
        private System.Windows.Forms.Label factAmtTxt;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Hidden copy of TotalMoney that Load sets.
        /// </summary>
        private System.Windows.Forms.Label receivableAmtTxtShow;
        private BravoVo.UserControls.UserControlPay.BaseBtn PriorButton;
        private BravoVo.UserControls.UserControlPay.BaseBtn NextButton;
        private BravoVo.UserControls.UserControlPay.NumBoard payBoard;
        private System.Windows.Forms.Label MessageLabel;
        /// <summary>
        /// Seven-column TableLayoutPanel. Columns 0 to 5 take tender buttons, and column 6 holds
        /// panel2 with the paging buttons.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel flowPanelPayMentList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelAll;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private BravoVo.UserControls.UserControlPay.ListDetail listDetail1;
        private BravoVo.UserControls.UserControlPay.BaseBtn baseBtnClose;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private BravoVo.UserControls.UserControlPay.AuthShowMoney authShowMoney1;
        private System.Windows.Forms.Label lblVipPayDesc;
        private System.Windows.Forms.Label lblOweAmtDesc;
        private System.Windows.Forms.Label lblReceivableAmtDesc;
        /// <summary>
        /// Receivable, read with GetText and set with SetText.
        /// </summary>
        private BravoVo.UserControls.EncryptiControl.UCLabelPay receivableAmtTxt;
        /// <summary>
        /// Amount owed. A value of 0 read from it drives the close-as-paid checks.
        /// </summary>
        private BravoVo.UserControls.EncryptiControl.UCLabelPay oweAmtTxt;
        private BravoVo.UserControls.EncryptiControl.UCLabelPay lblVipPayAmt;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}

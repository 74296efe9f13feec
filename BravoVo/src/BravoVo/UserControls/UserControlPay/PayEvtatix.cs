/*
 * Runs an external payment SDK from a payment panel for three jobs: charging a sale, redeeming a
 * group-buy coupon, and refunding an earlier payment (a recharge reversal or a return). The
 * constructor decides whether the non-discount amount box is visible. On Load the panel either
 * submits at once or unlocks the amount box for editing. After_Save checks the amount, the
 * configuration and the form's sell way, then sends control to Pay, PayTgq or Refund. Those
 * methods hold the form's pay lock while the SDK runs and record a successful result through
 * InsertAndPay or InsertAndPayTgq, which call the form's OnEnterPayKeyAction. Results are left in
 * public fields such as theRealPayWay, YhAmount and ShopCouponAmt.
 */
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.MainMenu;
using BravoVo.MenuSetting;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ZXing;
using ZXing.Common;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// Payment panel built on PayBase. Money, PayName, thePaymentForm, txtpayAmt and DefaultFocus
    /// come from the base class. The panel adds the non-discount box and the SDK calls.
    /// </summary>
    public class PayEvtatix : PayBase
    {
        /// <summary>
        /// When true the panel redeems a group-buy coupon through PayTgq instead of calling Pay. It
        /// also hides the non-discount box and skips its validation in After_Save.
        /// </summary>
        private bool _isPayTGQ;
        /// <summary>
        /// Same form that is passed to the base constructor. EvtatixFroeFacePay, Refund and the
        /// OpenId assignment in Pay read SaveRetail and theVip through this field.
        /// </summary>
        private PayMentForm _payment;
        //优惠金额
        public double YhAmount = 0;


        //商家券
        public double ShopCouponAmt = 0;

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Non-discount amount. After_Save checks it against the entered amount, and Pay sends it
        /// to the SDK as the no_discount parameter.
        /// </summary>
        private System.Windows.Forms.TextBox txtNum;
        private System.Windows.Forms.Label lblNumName;
        private BaseText baseText2;

        /// <summary>
        /// Encodes the text with the named encoding, then reads it back through XmlSerializer for
        /// T. DTDs are ignored and no XmlResolver is set, so the reader loads no external entities.
        /// An unknown encoding name makes Encoding.GetEncoding throw. Malformed XML makes
        /// Deserialize throw, and neither exception is caught here. The T created by new T() is
        /// discarded once deserialization succeeds.
        /// </summary>
        public static T DeserializeXML<T>(string xml, string encoding = "utf-8") where T : new()
        {
            T result = new T();
            using (Stream stream = new MemoryStream(Encoding.GetEncoding(encoding).GetBytes(xml)))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    result = (T)serializer.Deserialize(reader);
                }
            }
            return result;
        }

        /// <summary>
        /// The value "WS" sends Pay through the WxFacePayLoading dialog. On the main screen it also
        /// lets the Load handler unlock the amount box.
        /// </summary>
        private string _payTypeId = "";
        private bool _isMainScreen = true;
        /// <summary>
        /// Set by PayTgq to the coupon's payment name, by InsertAndPay to the real pay name, and by
        /// Refund to the original FundBills.
        /// </summary>
        public string theRealPayWay = "";
        public string theRealPayer = "";
        /// <summary>
        /// Online trade number of the last successful payment, set in InsertAndPay.
        /// </summary>
        public string theRealPayOnlineSheetNo = "";

        //商家券备注
        public string ShopCouponAmtMemo = "";

        /// <summary>
        /// Coupon code taken from the redeemed group-buy ticket in PayTgq.
        /// </summary>
        public string TgqNo = string.Empty;

        public static string Sellwaystr = "销售";


        /// <summary>
        /// Defaults give a normal main-screen payment with no fixed pay type.
        /// </summary>
        public PayEvtatix(PayMentForm paymentForm, bool isPayTGQ = false, string payTypeId = "", bool IsMainScreen = true)
            : base(paymentForm)
        {
            // Must run first, because the visibility changes below act on txtNum, lblNumName and
            // baseText2, which are created there.
            InitializeComponent();

            _isPayTGQ = isPayTGQ;
            _payment = paymentForm;
            _payTypeId = payTypeId;
            _isMainScreen = IsMainScreen;
            Share.Log("初始化享钱", true);
            // 隐藏不优惠金额项
            if (_isPayTGQ || EvtatixCommon.IsUseHQEvtatix)
            {
                // Group-buy coupon payment and head-office accounts never show the non-discount
                // box. Otherwise it shows only when EvtatixShowUnCheap is 1.
                this.lblNumName.Visible = this.txtNum.Visible = this.baseText2.Visible = false;
            }
            else
            {
                if (BufferList.GetSysSettingById("EvtatixShowUnCheap").Value != "1")
                {
                    this.lblNumName.Visible = this.txtNum.Visible = this.baseText2.Visible = false;
                }
            }

            // The amount starts read-only. PayEvtatix_Load is the only place shown that makes it
            // editable again.
            this.txtpayAmt.ReadOnly = true;
            // Wired here rather than in InitializeComponent, so the handler runs whenever the
            // panel is first shown.
            this.Load += new EventHandler(this.PayEvtatix_Load);
        }

        /// <summary>
        /// Copies the owed amount with every minus sign removed. For example, "-12.50" becomes
        /// "12.50", so refunds and payments both start from a positive Money.
        /// </summary>
        public override void Control_Load()
        {
            this.Money = this.thePaymentForm.TheOweAmt.Replace("-", "");
        }

        /// <summary>
        /// Decides between submitting at once and letting the cashier edit the amount. 销售嗨付 always
        /// submits. Under the change-amount setting, or a WS payment on the main screen, the amount
        /// is unlocked unless barcode mode is set, in which case it submits. Every other case
        /// submits.
        /// </summary>
        private void PayEvtatix_Load(object sender, EventArgs e)
        {
            // For this sell way After_Save runs straight from Load, with no cashier input.
            if (this.thePaymentForm.theSellway == eSellway.销售嗨付)
            {
                this.After_Save();
            }
            else if ((BufferList.GetSysSettingById("Retail_EVTATIXChangeAmt_Flag").Value == "1" || (_payTypeId == "WS") && _isMainScreen))//调用享钱无感
            {
                //如果是享钱无感调支付的时候，不允许进行修改支付金额
                if (!BufferList.IsPayEvtatixBarcode)
                {
                    // The amount can be edited only here, so the cashier confirms it with a later
                    // Enter that reaches After_Save.
                    this.txtpayAmt.ReadOnly = false;
                }
                else
                {
                    this.After_Save();
                }
            }
            else
            {
                this.After_Save();
            }
        }

        /// <summary>
        /// Checks the input, then charges, redeems or refunds according to theSellway. It returns
        /// false when it rejects input or moves focus for more input. It returns true only after
        /// handing off to Pay, PayTgq or Refund. Those methods report their own SDK errors, so true
        /// does not mean the payment succeeded.
        /// </summary>
        public override bool After_Save()
        {
            // Called first on every submit, before any check.
            EvtatixCommon.EvtatixControlHandle();
            if (!_isPayTGQ && BufferList.GetSysSettingById("EvtatixShowUnCheap").Value == "1")
            {

                // When the non-discount box is shown, the first Enter from the amount box or from
                // textBoxEx1 to textBoxEx5 moves focus to txtNum and stops. The next Enter comes
                // from txtNum, which is not in the list, so the payment proceeds.
                Control cob = ControlExt.GetFocusedControl(this);
                //如果是在金额框 或者 在优惠框 就保留在当前框
                if (cob.Name == "txtpayAmt" || cob.Name == "textBoxEx1" || cob.Name == "textBoxEx2" || cob.Name == "textBoxEx3" || cob.Name == "textBoxEx4" || cob.Name == "textBoxEx5")
                {
                    this.txtNum.Focus();
                    return false;
                }
            }
            double enteredAmt = 0;
            // Money is the amount to charge or refund. Text that does not parse, such as "abc", is
            // rejected here.
            if (!double.TryParse(this.Money, out enteredAmt))
            {
                thePaymentForm.ShowMessage("输入金额格式不正确...");
                return false;
            }
            // Zero and negative amounts are rejected. For example, "0" shows the prompt and
            // returns false.
            if (enteredAmt <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }

            if (!_isPayTGQ)
            {

                // An empty box is allowed and means no non-discount amount. Otherwise the value
                // must parse and lie between 0 and enteredAmt inclusive. With 100 entered, 120 is
                // rejected and 100 is accepted.
                double Numamt = 0;
                if (!string.IsNullOrWhiteSpace(txtNum.Text))
                {
                    if (double.TryParse(txtNum.Text, out Numamt))
                    {
                        if (Numamt < 0 || Numamt > enteredAmt)
                        {
                            thePaymentForm.ShowMessage("输入不优惠金额金额需大于0 小于总金额...");
                            return false;
                        }
                    }
                    else
                    {
                        thePaymentForm.ShowMessage("输入不优惠金额金额格式不正确...");
                        return false;
                    }
                }
            }

            // Any unsettled credit balance on the card blocks this payment, with the balance shown
            // to two decimals.
            if (thePaymentForm.GzOweMoney > 0)
            {
                thePaymentForm.ShowMessage("本卡尚有挂账金额" + thePaymentForm.GzOweMoney.ToString("f2") + "未结清...");
                return false;
            }
            // Store credentials are read first and replaced by head-office ones when
            // IsUseHQEvtatix is set. Only CustID is checked for emptiness, and the message names
            // the system the cashier must configure.
            string CustID = BufferList.GetSysSettingById("EvtatixCustID").Value;
            string CustKey = BufferList.GetSysSettingById("EvtatixCustKey").Value;

            //总部的情况下
            if (EvtatixCommon.IsUseHQEvtatix)
            {
                CustID = BufferList.GetSysSettingById("Account_Evtatix_CustId").Value;
                CustKey = BufferList.GetSysSettingById("Account_Evtatix_CustKey").Value;
            }
            if (string.IsNullOrWhiteSpace(CustID))
            {
                if (EvtatixCommon.IsUseHQEvtatix)
                {
                    thePaymentForm.ShowMessage("请在总部系统中配置享钱支付设置项。");
                }
                else
                {
                    thePaymentForm.ShowMessage("请配置享钱支付设置项。");
                }
                return false;
            }
            // Blocks use when the SDK is logged in but its signature check has not passed.
            if (!EvtatixCommon.IsCheckSignValid && EvtatixCommon.IsLoginEvtatix)
            {
                thePaymentForm.ShowMessage("享钱支付控件不合法，不允许使用享钱。");
                return false;
            }

            // Loads the payment-way list when it is not already present. PayTgq and the
            // manual-confirmation paths in Pay match ids against BufferList.EvtatixPaymentList.
            if (!BufferList.IsHaveEvtatixPaymentList())
            {
                EvtatixCommon.EvtatixTransferInfo();
            }

            // Initialised with the form's window handle before any SDK call below.
            EvtatixPayBLL.Init(thePaymentForm.Handle);

            Share.Log("cs2", true);

            // Every sell way except 混合付款 and 充值 takes this charge path. 充值 takes the reversal
            // branch, so the last else is reached only for 混合付款, where the amount is refunded
            // against the original sheet.
            if (thePaymentForm.theSellway != eSellway.混合付款 && thePaymentForm.theSellway != eSellway.充值)
            {
                // No overpayment. With 50.00 owed and 60.00 entered, the message is built from the
                // sell-way name (when there is one), ", " and PayName, and the text is reselected.
                if (Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) < enteredAmt)
                {
                    string t = thePaymentForm.GetSellWayName();
                    if (!string.IsNullOrEmpty(t))
                        t += "中,";
                    t += this.PayName + "不允许多付款...";
                    thePaymentForm.ShowMessage(t);
                    this.SelectTxt();
                    return false;

                }
                // Manual repayment write-off needs an exact match. Owed 50 with 49.99 entered is
                // rejected.
                if (thePaymentForm.theSellway == eSellway.手工回款核销)
                {
                    if (Quanerel.Core.BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) != enteredAmt)
                    {
                        MessageHelper.ShowInfo("付款金额必须等于回款金额");
                        return false;
                    }
                }
                // The pay lock is taken just before the SDK work. PayTgq, Pay and Refund each
                // release it in their finally block, whatever the outcome.
                if (_isPayTGQ)
                {
                    this.thePaymentForm.SetPayLock(true);
                    PayTgq();
                }
                else
                {
                    //不允许两次使用享钱付款    
                    if (thePaymentForm.RetailPayList.Where(t => t.PayWayName.Contains("享钱") && t.PayWay.StartsWith("X")).Count() > 0)
                    {
                        thePaymentForm.ShowMessage("不能多次使用享钱支付付款...");
                        return false;
                    }
                    //不允许存在待收时使用享钱支付
                    if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "S").Count() > 0)
                    {
                        thePaymentForm.ShowMessage("已经存在待收,不允许使用享钱支付...");
                        return false;
                    }
                    this.thePaymentForm.SetPayLock(true);
                    Pay();
                }
            }
            else if (thePaymentForm.theSellway == eSellway.充值)//充值反冲
            {
                // A recharge reversal needs a member card on the form.
                if (this.thePaymentForm.theVip == null)
                {
                    this.thePaymentForm.ShowMessage("会员卡不存在");
                    return false;
                }
                // Only the member's most recent recharge can be reversed. A non-empty VoucherId on
                // it means it was already reversed, so a second reversal is refused.
                DataTable dt = new VipRechargeBLL().GetLastRecharg(this.thePaymentForm.theVip.Id);//获取该会员最后一次充值的信息
                if (dt != null && dt.Rows.Count > 0)//如果原充值单存在
                {
                    if (!string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["VoucherId"])))
                    {
                        this.thePaymentForm.ShowMessage("享钱支付只能进行一次反冲");
                        return false;
                    }
                    thePaymentForm.theNoVipRechargeId = Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["Id"]);//获取充值单据编号
                    if (!string.IsNullOrEmpty(thePaymentForm.theNoVipRechargeId))//充值单存在
                    {
                        List<ZFBRetailEntry> returnRetailPayList = null;
                        string key;
                        // Online mode reads the original payment records from the server with pay
                        // type "3". Offline mode reads them from the local database.
                        if (MainMenuForm.isInternet)//联网
                        {
                            List<ZFBRetailEntryEntity> returnList = new RetailClient().GetZFBRetailEntry(thePaymentForm.theNoVipRechargeId, "3");
                            if (returnList != null && returnList.Count > 0)
                            {
                                // The cap is the first record's PayAmt plus the sum of this form's
                                // lines whose names contain 享钱, rounded to 2 places. For example,
                                // 100.00 with lines summing to -30.00 gives a cap of 70.00, so
                                // entering 80 is refused.
                                double payAmt = returnList.First().PayAmt;
                                double otherPayAmt = thePaymentForm.RetailPayList.Where(t => t.PayWayName.Contains("享钱")).Sum(t => t.PayAmt);//已经退过的金额
                                double dqPayammount = Math.Round(payAmt + otherPayAmt, 2);
                                if (enteredAmt > dqPayammount)
                                {
                                    thePaymentForm.ShowMessage("退款金额最多为" + dqPayammount.ToString() + "...");
                                    return false;
                                }
                                // Server entities are copied field by field into ZFBRetailEntry,
                                // the type Refund takes. Refund reads only the first entry's
                                // OnlineTradeNo and FundBills.
                                returnRetailPayList = new List<ZFBRetailEntry>();
                                foreach (ZFBRetailEntryEntity e in returnList)
                                {
                                    returnRetailPayList.Add(new ZFBRetailEntry
                                    {
                                        SheetId = e.SheetId,
                                        OfflineTradeNo = e.OfflineTradeNo,
                                        OnlineTradeNo = e.OnlineTradeNo,
                                        TradeNo = e.TradeNo,
                                        BuyerLogonID = e.BuyerLogonID,
                                        PayTime = e.PayTime,
                                        FundBills = e.FundBills,
                                        PayType = e.PayType,
                                        PayAmt = e.PayAmt,
                                        PayCompletedType = e.PayCompletedType
                                    });
                                }
                            }
                            else
                            {
                                thePaymentForm.ShowMessage("联网：未找到享钱支付记录，请确认数据是否已经上传");
                                return false;
                            }
                        }
                        else//断网
                        {
                            // Offline records are already ZFBRetailEntry, so the list goes to
                            // Refund as it is.
                            returnRetailPayList = new RetailBLL().GetZFBRetailEntry(thePaymentForm.theNoVipRechargeId, "3").ToList();
                            if (returnRetailPayList.Count > 0)
                            {
                                double payAmt = returnRetailPayList.First().PayAmt;
                                double otherPayAmt = thePaymentForm.RetailPayList.Where(t => t.PayWayName.Contains("享钱")).Sum(t => t.PayAmt);
                                double dqPayammount = Math.Round(payAmt + otherPayAmt, 2);
                                if (enteredAmt > dqPayammount)
                                {
                                    thePaymentForm.ShowMessage("退款金额最多为" + dqPayammount.ToString() + "...");
                                    return false;
                                }
                            }
                            else
                            {
                                thePaymentForm.ShowMessage("断网：原单中没有享钱支付,不能退款...");
                                return false;

                            }
                        }
                        // The EvtatixKey setting must be set. It is sent to the SDK with every
                        // refund.
                        key = BufferList.GetSysSettingById("EvtatixKey").Value;
                        if (string.IsNullOrWhiteSpace(key))
                        {
                            thePaymentForm.ShowMessage("没有配置退款密码,不能退款...");
                            return false;
                        }
                        thePaymentForm.SetPayLock(true);
                        // Reached only after a non-empty record list was found, so Refund's
                        // First() calls have an entry to read.
                        Refund(returnRetailPayList, key, thePaymentForm.theMainId);//退款,thePaymentForm.theMainId
                    }
                    else
                    {
                        thePaymentForm.ShowMessage("没有找到原单,不能退款...");
                        return false;
                    }
                }
                else
                {
                    thePaymentForm.ShowMessage("没有找到原单,不能退款...");
                    return false;
                }
            }
            else//退款
            {
                // The original sheet is taken from SaveRetail.VoucherId. Without one, nothing can
                // be refunded.
                if (!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))//原单存在
                {
                    List<ZFBRetailEntry> returnRetailPayList = null;
                    string key;
                    if (MainMenuForm.isInternet)//联网
                    {
                        RetailClient rc = new RetailClient();
                        List<ZFBRetailEntryEntity> returnList = rc.GetZFBRetailEntry(thePaymentForm.SaveRetail.VoucherId, "3");
                        if (returnList != null && returnList.Count > 0)
                        {
                            double payAmt = returnList.First().PayAmt;
                            //退款金额列表
                            double otherPayAmt = thePaymentForm.RetailPayList.Where(t => t.PayWayName.Contains("享钱")).Sum(t => t.PayAmt);//已经退过的金额 已退未上传服务器，还没来得及刷新，这时已经退过的金额
                            // The cap here has three parts: the original PayAmt, refund lines
                            // still on this form, and refund lines already stored on the server.
                            double oldPayAmt = 0;//已经退过的金额 已上传并且已退
                            List<RetailPayEntity> tkDbRetailPayList = rc.GetTkRetailPayListById(thePaymentForm.SaveRetail.VoucherId);
                            if (tkDbRetailPayList != null && tkDbRetailPayList.Count > 0)
                            {
                                oldPayAmt = tkDbRetailPayList.Where(t => t.PayWayName.Contains("享钱")).Sum(t => Quanerel.Core.BaseUtil.VarToFloat(t.PayAmt));
                            }
                            // For example, 100.00 paid, -20.00 on the form and -30.00 already on
                            // the server give 50.00. Any entered amount above that is refused.
                            double dqPayammount = Math.Round(payAmt + otherPayAmt + oldPayAmt, 2);
                            if (enteredAmt > dqPayammount)
                            {
                                thePaymentForm.ShowMessage("退款金额最多为" + dqPayammount.ToString() + "...");
                                return false;
                            }
                            returnRetailPayList = new List<ZFBRetailEntry>();
                            foreach (ZFBRetailEntryEntity e in returnList)
                            {
                                returnRetailPayList.Add(new ZFBRetailEntry
                                {
                                    SheetId = e.SheetId,
                                    OfflineTradeNo = e.OfflineTradeNo,
                                    OnlineTradeNo = e.OnlineTradeNo,
                                    TradeNo = e.TradeNo,
                                    BuyerLogonID = e.BuyerLogonID,
                                    PayTime = e.PayTime,
                                    FundBills = e.FundBills,
                                    PayType = e.PayType,
                                    PayAmt = e.PayAmt,
                                    PayCompletedType = e.PayCompletedType
                                });
                            }
                        }
                        else
                        {
                            thePaymentForm.ShowMessage("联网：未找到享钱支付记录，请确认数据是否已经上传");
                            return false;
                        }
                    }
                    else//断网
                    {
                        returnRetailPayList = new RetailBLL().GetZFBRetailEntry(thePaymentForm.SaveRetail.VoucherId, "3").ToList();
                        if (returnRetailPayList.Count > 0)
                        {
                            double payAmt = returnRetailPayList.First().PayAmt;
                            //退款金额列表
                            double otherPayAmt = thePaymentForm.RetailPayList.Where(t => t.PayWayName.Contains("享钱")).Sum(t => t.PayAmt);
                            // The offline cap adds the locally stored refund lines for the same
                            // voucher, in the same way as the online branch.
                            double oldPayAmt = new RetailBLL().GetTkRetailPayListById(thePaymentForm.SaveRetail.VoucherId).Where(t => t.PayWayName.Contains("享钱")).Sum(t => t.PayAmt);
                            double dqPayammount = Math.Round(payAmt + otherPayAmt + oldPayAmt, 2);
                            if (enteredAmt > dqPayammount)
                            {
                                thePaymentForm.ShowMessage("退款金额最多为" + dqPayammount.ToString() + "...");
                                return false;
                            }
                        }
                        else
                        {
                            thePaymentForm.ShowMessage("断网：原单中没有享钱支付,不能退款...");
                            return false;
                        }
                    }
                    // Same refund key requirement as the recharge reversal branch.
                    key = BufferList.GetSysSettingById("EvtatixKey").Value;
                    if (string.IsNullOrWhiteSpace(key))
                    {
                        thePaymentForm.ShowMessage("没有配置退款密码,不能退款...");
                        return false;
                    }
                    this.thePaymentForm.SetPayLock(true);
                    Refund(returnRetailPayList, key, thePaymentForm.theMainId);//退款
                }
                else
                {
                    thePaymentForm.ShowMessage("没有找到原单,不能退款...");
                    return false;
                }
            }


            // Reached only after Pay, PayTgq or Refund has been called. Their success or failure
            // is reported inside them.
            return true;
        }

        //日期转换
        private string ConvertJsonDateToDateString(Match m)
        {
            string result = string.Empty;
            DateTime dt = new DateTime(1970, 1, 1);
            dt = dt.AddMilliseconds(long.Parse(m.Groups[1].Value));
            dt = dt.ToLocalTime();
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Redeems a group-buy coupon. Ticket_s yields a handle in param, and GetLastTicketResult
        /// uses that handle to fetch the ticket as JSON. The JSON is mapped to a payment name, its
        /// dates are converted, and its amounts are recorded through InsertAndPayTgq. A non-zero
        /// code at either step is looked up in ErrorInfos, with a generic message as fallback. The
        /// pay lock taken in After_Save is released in finally.
        /// </summary>
        private void PayTgq()
        {
            try
            {
                // Overwritten by Ticket_s before it is read.
                int evtatixResult = 1;

                int param = 0;

                EvtatixTgqReault ticketResult = new EvtatixTgqReault();

                string ticketresult = string.Empty;

                // param is filled by this call and must be passed to GetLastTicketResult to fetch
                // the matching ticket.
                evtatixResult = DorraVik.EvtatixPayBLL.Ticket_s(ref param);

                if (evtatixResult == 0)
                {
                    evtatixResult = DorraVik.EvtatixPayBLL.GetLastTicketResult(ref ticketresult, param);

                    if (evtatixResult == 0)
                    {

                        // A zero result with an empty JSON string still fails, with its own
                        // message.
                        if (!string.IsNullOrEmpty(ticketresult))
                        {
                            ticketResult = Newtonsoft.Json.JsonConvert.DeserializeObject<EvtatixTgqReault>(ticketresult.ToString());

                            if (!string.IsNullOrEmpty(ticketResult.couponType))
                            {
                                // The coupon type gets a T prefix so it matches the Ids in
                                // EvtatixPaymentList. If nothing matches, the line is named 团购券.
                                ticketResult.couponType = "T" + ticketResult.couponType.Trim();

                                // Matches the prefixed type against trimmed ids, case-sensitively.
                                // For example, couponType " 01 " becomes "T01" and matches an id
                                // of "T01 ".
                                List<Payment> list = BufferList.EvtatixPaymentList.Where(x => ticketResult.couponType.Equals(x.Id.Trim())).ToList();
                                if (list != null && list.Count > 0)
                                {
                                    theRealPayWay = list[0].Name;
                                }
                                else
                                {
                                    theRealPayWay = "团购券";
                                }
                            }
                            else
                            {
                                theRealPayWay = "团购券";
                            }

                            // Buying and business dates take the local clock at redemption.
                            ticketResult.buyingDate1 = System.DateTime.Now;

                            string ticketResultExpireDate = ticketResult.expireDate;

                            DateTime startTimeExpireDate = new DateTime(1970, 1, 1);


                            // expireDate holds milliseconds counted from 1970-01-01, added without
                            // a time-zone conversion. For example, "86400000" gives 1970-01-02
                            // 00:00:00.
                            startTimeExpireDate = startTimeExpireDate.AddMilliseconds(Quanerel.Core.BaseUtil.VarToFloat(ticketResultExpireDate));
                            ticketResult.expireDate1 = startTimeExpireDate;


                            string ticketResultUsingDate = ticketResult.usingDate;

                            DateTime startTimeUsingDate = new DateTime(1970, 1, 1);

                            // usingDate is converted the same way as expireDate.
                            startTimeUsingDate = startTimeUsingDate.AddMilliseconds(Quanerel.Core.BaseUtil.VarToFloat(ticketResultUsingDate));

                            ticketResult.usingDate1 = startTimeUsingDate;
                            ticketResult.dbusiness = System.DateTime.Now;


                            // Ties the redemption record to the current sale.
                            ticketResult.cBill_C = thePaymentForm.theMainId;

                            // Paid amount and discount come from per-coupon prices times the
                            // count. With price 80, discount price 100 and 2 coupons: amt 160,
                            // yhAmt 200, YhAmount 40 and Money "160.00".
                            decimal amt = ticketResult.couponPrice * ticketResult.couponNum;
                            decimal yhAmt = ticketResult.couponDiscountPrice * ticketResult.couponNum;
                            YhAmount = Quanerel.Core.BaseUtil.VarToFloat(yhAmt - amt);
                            // Replaces the cashier's amount with the coupon total, so the recorded
                            // payment is the coupon's value.
                            Money = amt.ToString("0.00");
                            TgqNo = ticketResult.couponCode;
                            ticketResult.operid = User.oper.Id;

                            // Runs only after all fields above are set, because the record is
                            // written from ticketResult as it stands.
                            InsertAndPayTgq(ticketResult);
                        }
                        else
                        {
                            thePaymentForm.ShowMessage("团购券核销失败:未获取到对应的团购券信息。");

                            DefaultFocus();
                        }
                    }
                    else
                    {
                        // Error codes from GetLastTicketResult are translated through the SDK's
                        // error table.
                        List<EvtatixPayBLL.ErrorInfo> errorInfos = EvtatixPayBLL.ErrorInfos.Where(t => t.Id == evtatixResult).ToList();
                        if (errorInfos.Count > 0)
                        {
                            this.thePaymentForm.ShowMessage(errorInfos.First().Info);
                        }
                        else
                        {
                            this.thePaymentForm.ShowMessage("团购券核销失败。");
                        }
                        DefaultFocus();
                    }
                }
                else
                {
                    // Same translation for a failure of the first call, Ticket_s.
                    List<EvtatixPayBLL.ErrorInfo> errorInfos = EvtatixPayBLL.ErrorInfos.Where(t => t.Id == evtatixResult).ToList();
                    if (errorInfos.Count > 0)
                    {
                        this.thePaymentForm.ShowMessage(errorInfos.First().Info);
                    }
                    else
                    {
                        this.thePaymentForm.ShowMessage("团购券核销失败。");
                    }
                    DefaultFocus();
                }
            }
            catch (Exception err)
            {
                // Any exception, including a JSON parse error, is logged, shown with a network
                // hint, and focus is reset.
                Share.Log(err.Message, false);
                thePaymentForm.ShowMessage("支付异常:" + err.Message + "请检查网络");
                DefaultFocus();
            }
            finally
            {
                // Releases the lock taken in After_Save, on every path out of the method.
                this.thePaymentForm.SetPayLock(false);
            }
        }

        /// <summary>
        /// Charges Money through the SDK. It writes a power-loss record first, then sends optional
        /// goods and non-discount parameters, picks store or head-office credentials, and pays by
        /// face-pay dialog or PaymentByShop_s. A success with complete data is recorded through
        /// InsertAndPay. An interrupted call opens the PayEnter dialog. Other failures query the
        /// server up to 5 times. Paths that end without a payment delete the power-loss record. The
        /// finally block releases the lock and clears barcode mode.
        /// </summary>
        private void Pay()
        {
            try
            {
                //订单号
                string offLineTradeNo = Guid.NewGuid().ToString().Replace("-", "");
                //保存断电保护
                TempRetail.EvtatixPayIdToXml(new TempRetail.EvtatixInfo() { OffLineTradeNo = offLineTradeNo, PayNo = thePaymentForm.theMainId, OrderAmt = Money });

                //线下订单号
                string evtatixId = "";
                //支付方式名称
                string RealPayName = "";

                string realyPayer = "";
                int evtatixResult = 0;

                //传参
                string param = "";

                //哦那个支持拼接商品列表json
                if (thePaymentForm.SaveRetail != null && thePaymentForm.SaveRetail.RetailEntryList != null)
                {
                    // Goods are sent only when the sale and its entry list exist. An empty list
                    // still serialises to "[]", which is not blank, so the parameter is still
                    // sent.
                    param = goodsToJson(this.thePaymentForm.SaveRetail.RetailEntryList);
                }

                if (!string.IsNullOrWhiteSpace(param))
                {
                    evtatixResult = EvtatixPayBLL.payment_param("goods_detail", param);
                    DorraVik.InterfaceLog.AddEventRec("参数传递", "商品列表:" + param, true, "享钱支付");
                }

                //不不参与优惠金额 2022/7/11
                double Numamt = 0;
                // Sent as the raw box text, and only when it parses to more than 0. Its range was
                // already checked in After_Save.
                if (!string.IsNullOrWhiteSpace(txtNum.Text))
                {
                    if (double.TryParse(txtNum.Text, out Numamt))
                    {
                        if (Numamt > 0)
                        {
                            evtatixResult = EvtatixPayBLL.payment_param("no_discount", txtNum.Text);
                            DorraVik.InterfaceLog.AddEventRec("参数传递", "不参与优惠金额:" + txtNum.Text, true, "享钱支付");
                        }


                    }

                }





                // Head-office mode swaps all three credentials and forces product type "0".
                string CustID = BufferList.GetSysSettingById("EvtatixCustID").Value;
                string EvtatixBranchId = BufferList.GetSysSettingById("EvtatixBranchId").Value;
                string evtatixProductType = BufferList.GetSysSettingById("EvtatixDefaultType").Value;
                string CustKey = BufferList.GetSysSettingById("EvtatixCustKey").Value;

                //总部的情况下
                if (EvtatixCommon.IsUseHQEvtatix)
                {
                    CustID = BufferList.GetSysSettingById("Account_Evtatix_CustId").Value;
                    EvtatixBranchId = BufferList.GetSysSettingById("Account_Evtatix_BranchId").Value;
                    evtatixProductType = "0";
                    CustKey = BufferList.GetSysSettingById("Account_Evtatix_CustKey").Value;
                }

                //输入的条码
                string BarCode = string.Empty;

                //是否调用享钱无感支付，如果是的话使用DorraVik.EvtatixPayBLL.payment_s接口
                if (BufferList.IsPayEvtatixBarcode && !string.IsNullOrEmpty(BufferList.PayEvtatixBarcode))
                {
                    BarCode = BufferList.PayEvtatixBarcode;
                }

                // Prepares the front-screen display before paying. The finally block resets it
                // with EvtatixFroeFacePay(false).
                EvtatixFroeFacePay(true);


                EvtatixLastPayResult evtatixPayResult = new EvtatixLastPayResult();

                string ErrorMsg = "";
                // The WS dialog takes its inputs from static fields set before it opens. Its code,
                // result and error text are read back from static fields after ShowDialog returns.
                if (this._payTypeId == "WS")
                {
                    WxFacePayLoading.CustId = CustID;
                    WxFacePayLoading.EvtatixBranchId = EvtatixBranchId;
                    WxFacePayLoading.Money = Money;
                    WxFacePayLoading.offLineTradeNo = offLineTradeNo;
                    WxFacePayLoading.EvtatixCustKey = CustKey;
                    WxFacePayLoading loading = new WxFacePayLoading();
                    loading.ShowDialog();

                    evtatixResult = WxFacePayLoading.evtatixResult;
                    evtatixPayResult = WxFacePayLoading.evtatixPayResult;
                    ErrorMsg = WxFacePayLoading.ErrorMsg;

                }
                else
                {
                    evtatixResult = EvtatixPayBLL.PaymentByShop_s(CustID, EvtatixBranchId, User.posBranchName, "", User.userName, "", User.userId, User.userName,
                    "", User.posId, "0", Convert.ToDouble(Money), offLineTradeNo, CustKey, evtatixProductType, BarCode, _SysSetting.EvtatixProductType, "V20.29.15.20220930", ref evtatixPayResult);
                }


                DorraVik.InterfaceLog.AddEventRec("付款[验证支付的情况]:evtatixResult:", evtatixResult.ToString(), false, "享钱支付");
                // A non-zero code means the payment call did not report success, though the charge
                // may still have gone through on the server side.
                if (evtatixResult != 0)
                {
                    #region 异常
                    // The SDK writes its last error into a 512-byte buffer, decoded with the
                    // system default encoding. In WS mode the dialog's own ErrorMsg replaces it.
                    byte[] msg = new byte[512];

                    int msgLen = 512;

                    LibEvtatixAPI.GetErrorMessage_s(msg, msgLen);

                    string ret = System.Text.Encoding.Default.GetString(msg);
                    if (this._payTypeId == "WS")
                    {
                        ret = ErrorMsg;
                    }
                    ret = string.IsNullOrEmpty(ret) ? "支付异常。" : "支付异常：" + ret;
                    Share.Log(string.Format("evtatixResult:{0}, msg:{1}", evtatixResult, ret), true);

                    thePaymentForm.ShowMessage(ret);
                    // These codes are handled as an interrupted payment. The cashier checks the
                    // server result in PayEnter for this trade number. Any other code falls
                    // through to the automatic query loop below.
                    if (evtatixResult == 1012 || evtatixResult == 1013 || evtatixResult == 1022 || evtatixResult == -1 || evtatixResult == 10000 || evtatixResult == -10038 || evtatixResult == -10041 || evtatixResult == 1013 || evtatixResult == 10000)//支付中断，添加重试结果查询功能
                    {

                        //查询服务端付款结果，显示查询付款结果界面
                        PayEnter pe = new PayEnter(offLineTradeNo);
                        // OK with QuerryPayStatus set means the dialog found the payment, so its
                        // discount, name and online number are used. OK without it means a manual
                        // confirmation.
                        if (pe.ShowDialog() == DialogResult.OK)
                        {
                            if (pe.QuerryPayStatus)
                            {
                                YhAmount = pe._payYhAmt;


                                RealPayName = pe._evtatixRetailPayName;

                                ShopCouponAmt = pe.ShopCouponAmt;
                                ShopCouponAmtMemo = pe.ShopCouponAmtMemo;


                                evtatixId = pe._evtatixId;

                                InsertAndPay(offLineTradeNo, evtatixId, "享钱-" + RealPayName, Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount), evtatixPayResult.shop_coupon_memo, "", "", evtatixPayResult.scene_name);
                            }
                            else//走手工确认
                            {
                                // The manual confirmation text is split on commas, with the
                                // pay-way id first and the online number second. For example,
                                // "X01,123456" gives id X01 and number 123456. The id is looked up
                                // in EvtatixPaymentList, and the name falls back to 享钱支付.
                                string[] ReturnStr = pe.ReturnStr.Split(new char[] { ',' });
                                //判断是否配置了支付方式
                                string _RealPayName = string.Empty;
                                if (BufferList.EvtatixPaymentList == null || BufferList.EvtatixPaymentList.Count < 1)
                                {
                                    _RealPayName = "享钱支付";
                                }
                                else
                                {
                                    //查找真实支付明细
                                    List<Payment> ListPayment = BufferList.EvtatixPaymentList.Where(t => t.Id == ReturnStr[0]).ToList();
                                    //如果没有
                                    if (ListPayment == null || ListPayment.Count < 1)
                                    {
                                        _RealPayName = "享钱支付";
                                    }
                                    else
                                    {
                                        _RealPayName = ListPayment.First().Name;
                                    }
                                }
                                // The "(人工确认)" suffix makes InsertAndPay store completion type "2"
                                // and adds the suffix to the sale memo.
                                InsertAndPay(offLineTradeNo, ReturnStr[1], _RealPayName, Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount), evtatixPayResult.shop_coupon_memo, "(人工确认)", "", evtatixPayResult.scene_name);
                            }
                        }
                        else
                        {
                            // A cancelled dialog leaves no payment, so the power-loss record is
                            // removed.
                            TempRetail.DelectRetailEvtatix();
                        }




                    }
                    else
                    {
                        #region 享钱查询
                        EvtatixQuerryResultReturnInfo evtatixQuerryResult = new EvtatixQuerryResultReturnInfo();

                        // Up to 5 queries, 200 ms apart. The loop stops on a zero code or after
                        // the fifth try, which skips the sleep, so at most 4 sleeps of 800 ms in
                        // total.
                        int iLoopCount = 1;
                        do
                        {
                            evtatixResult = EvtatixPayBLL.query(offLineTradeNo, "", ref evtatixQuerryResult);

                            if (evtatixResult == 0 || iLoopCount == 5)
                            {
                                break;
                            }

                            iLoopCount++;

                            Thread.Sleep(200);

                        }
                        while (true);

                        // Success needs code 0 plus both a payment method name and a serial
                        // number. Anything less forces evtatixResult to 1 and leaves no payment.
                        if (evtatixQuerryResult != null && evtatixQuerryResult.code == 0)
                        {
                            if (evtatixQuerryResult.data != null && !string.IsNullOrEmpty(evtatixQuerryResult.data.payment_method_name) && !string.IsNullOrEmpty(evtatixQuerryResult.data.sn))
                            {
                                evtatixResult = 0;

                                evtatixId = Quanerel.Core.BaseUtil.VarToStr(evtatixQuerryResult.data.sn, "").Trim();

                                RealPayName = Quanerel.Core.BaseUtil.VarToStr(evtatixQuerryResult.data.payment_method_name).Trim();

                                // The discount is the coupon amount plus the shop coupon amount
                                // from the query. For example, 3.00 and 2.00 give a YhAmount of
                                // 5.00.
                                YhAmount = Quanerel.Core.BaseUtil.VarToFloat(evtatixQuerryResult.data.coupon_amount, 2) + Quanerel.Core.BaseUtil.VarToFloat(evtatixQuerryResult.data.shop_coupon_amount, 2);

                                // The shop coupon fields come from the payment call's result, not
                                // from the query.
                                ShopCouponAmt = Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount);
                                ShopCouponAmtMemo = evtatixPayResult.shop_coupon_memo;
                            }
                            else
                            {
                                evtatixResult = 1;
                                thePaymentForm.ShowMessage("支付异常:未获取到完整的支付信息");
                                Share.Log("异常：支付失败，查询成功，获取查询结果信息不完整", true);
                            }
                        }
                        else
                        {
                            evtatixResult = 1;
                        }
                        #endregion
                        if (evtatixResult == 0)
                        {
                            InsertAndPay(offLineTradeNo, evtatixId, "享钱-" + RealPayName, Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount), evtatixPayResult.shop_coupon_memo, "", "", evtatixPayResult.scene_name);
                        }
                        else
                        {
                            // A failed query ends with no payment, so the record is deleted and
                            // focus is reset.
                            TempRetail.DelectRetailEvtatix();
                            DefaultFocus();
                        }
                    }
                    #endregion
                }
                else
                {
                    #region 查询支付结果
                    int evtatixQuerryResult = 0;
                    // A zero code still needs order_no and pay_name. Without them,
                    // evtatixQuerryResult is set to 1 and the PayEnter fallback below runs.
                    if (evtatixPayResult == null || string.IsNullOrEmpty(evtatixPayResult.order_no) || string.IsNullOrEmpty(evtatixPayResult.pay_name))
                    {
                        evtatixQuerryResult = 1;
                        thePaymentForm.ShowMessage("系统异常：获取支付信息不完整！");
                        Share.Log("异常：支付成功，获取支付结果信息不完整", true);
                    }
                    else
                    {
                        evtatixId = evtatixPayResult.order_no;
                        RealPayName = evtatixPayResult.pay_name;

                        YhAmount = Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.coupon_amount);

                        ShopCouponAmt = Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount);
                        ShopCouponAmtMemo = evtatixPayResult.shop_coupon_memo;
                        // Stores the payer returned by the SDK as the sale's OpenId.
                        if ((_payment != null) && (_payment.SaveRetail != null))
                            _payment.SaveRetail.OpenId = evtatixPayResult.payer;
                    }
                    #endregion
                    DorraVik.InterfaceLog.AddEventRec("付款[验证支付的情况]:evtatixQuerryResult:", evtatixQuerryResult.ToString(), false, "享钱支付");
                    if (evtatixQuerryResult == 0)
                    {
                        // realyPayer is never assigned in this method, so theRealPayer ends up
                        // empty.
                        InsertAndPay(offLineTradeNo, evtatixId, "享钱-" + RealPayName, Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount), evtatixPayResult.shop_coupon_memo, "", realyPayer, evtatixPayResult.scene_name);
                    }
                    else
                    {
                        Share.Log("异常：PaymentByShop_s成功,GetLastPayResult_s失败直接进行人工支付", true);
                        //查询服务端付款结果，显示查询付款结果界面
                        PayEnter pe = new PayEnter(offLineTradeNo);
                        if (pe.ShowDialog() == DialogResult.OK)
                        {
                            if (pe.QuerryPayStatus)
                            {
                                YhAmount = pe._payYhAmt;
                                ShopCouponAmt = pe.ShopCouponAmt;
                                ShopCouponAmtMemo = pe.ShopCouponAmtMemo;
                                RealPayName = pe._evtatixRetailPayName;

                                evtatixId = pe._evtatixId;
                                // The dialog path is recorded only when it returns both a name and
                                // an online number. Otherwise the power-loss record is deleted.
                                if (!string.IsNullOrEmpty(RealPayName) && !string.IsNullOrEmpty(evtatixId))
                                {
                                    InsertAndPay(offLineTradeNo, evtatixId, "享钱-" + RealPayName, Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount), evtatixPayResult.shop_coupon_memo, "", "", evtatixPayResult.scene_name);
                                }
                                else
                                {
                                    TempRetail.DelectRetailEvtatix();
                                }
                            }
                            else//走手工确认
                            {
                                // Same id-and-number split and name lookup as the manual path for
                                // interrupted codes, but with no scene name.
                                string[] ReturnStr = pe.ReturnStr.Split(new char[] { ',' });
                                //判断是否配置了支付方式
                                string _RealPayName = string.Empty;
                                if (BufferList.EvtatixPaymentList == null || BufferList.EvtatixPaymentList.Count < 1)
                                {
                                    _RealPayName = "享钱支付";
                                }
                                else
                                {
                                    //查找真实支付明细
                                    List<Payment> ListPayment = BufferList.EvtatixPaymentList.Where(t => t.Id == ReturnStr[0]).ToList();
                                    //如果没有
                                    if (ListPayment == null || ListPayment.Count < 1)
                                    {
                                        _RealPayName = "享钱支付";
                                    }
                                    else
                                    {
                                        _RealPayName = ListPayment.First().Name;
                                    }
                                }
                                InsertAndPay(offLineTradeNo, ReturnStr[1], _RealPayName, Quanerel.Core.BaseUtil.VarToFloat(evtatixPayResult.shop_coupon_amount), evtatixPayResult.shop_coupon_memo, "(人工确认)", "", "");
                            }
                        }
                        else
                        {
                            TempRetail.DelectRetailEvtatix();
                        }
                    }
                }
            }
            catch (Exception ce)
            {
                // Exceptions from any step, including the dialogs, are logged and shown with a
                // network hint.
                Share.Log(ce.Message, true);
                thePaymentForm.ShowMessage("支付异常:" + ce.Message + "请检查网络");
                DefaultFocus();
            }
            finally
            {
                // Runs on every path. It releases the lock, closes the main-screen QR code, turns
                // off barcode mode so the next payment does not reuse the code, and resets the
                // front-screen display.
                this.thePaymentForm.SetPayLock(false);
                //关闭主屏支付二维码
                ShowItemCommendPicture2.CloseQrCode();
                //设置是否调用享钱无感支付为false
                BufferList.IsPayEvtatixBarcode = false;
                BufferList.PayEvtatixBarcode = string.Empty;
                EvtatixFroeFacePay(false);
            }
        }

        /// <summary>
        /// Acts only when the front-screen member card equals the form's member Id, SaveRetail
        /// exists and PayName is exactly "享钱支付". true sends the items and the absolute Money, for
        /// example "-12.5" giving 12.5. false resets the display.
        /// </summary>
        public void EvtatixFroeFacePay(bool ShowFaceBtn)
        {
            if (MainMenuForm.FroeVip != null && !string.IsNullOrEmpty(MainMenuForm.FroeVip.vipcardno) && this._payment != null && this._payment.theVip != null && this._payment.SaveRetail != null && this.PayName == "享钱支付" && MainMenuForm.FroeVip.vipcardno == this._payment.theVip.Id)
            {
                if (ShowFaceBtn)
                {
                    //物料压暗
                    KmQwCommBLL.ForeFaceItemPayment(this._payment.theVip, this._payment.SaveRetail.RetailEntryList, Math.Abs(Quanerel.Core.BaseUtil.VarToFloat(this.Money)));
                }
                else
                {
                    KmQwCommBLL.ForeFaceReset();

                }

            }
        }

        /// <summary>
        /// Refunds Money against the first original record's online trade number. It needs the SDK
        /// to report an internet connection. A non-zero refund2 result is rechecked with
        /// refund_query up to 5 times, 200 ms apart, using the same request id. Success records the
        /// original FundBills and calls the form's pay-key action. The lock is released in finally,
        /// including after the early return.
        /// </summary>
        private void Refund(List<ZFBRetailEntry> returnRetailPayList, string key, string sheetNo)
        {
            try
            {
                if (EvtatixPayBLL.is_Internet())
                {
                    // The request id is the sale's UniquenessStr when a sale exists, otherwise a
                    // fresh 32-character GUID. refund_query must receive the same id.
                    string key2 = Guid.NewGuid().ToString().Replace("-", "");
                    if (_payment.SaveRetail != null)
                    {
                        key2 = _payment.SaveRetail.UniquenessStr;
                    }
                    int evtatixRefundResult = 1;
                    evtatixRefundResult = EvtatixPayBLL.refund2(this.Money, returnRetailPayList.First().OnlineTradeNo, key2, key);
                    if (evtatixRefundResult != 0)
                    { 
                        int iLoopCount = 1;
                        do
                        {
                            evtatixRefundResult =  EvtatixPayBLL.refund_query(key2);

                            if (evtatixRefundResult == 0 || iLoopCount == 5)
                            {
                                break;
                            }

                            iLoopCount++;

                            Thread.Sleep(200);

                        }
                        while (true);

                        // Still failing after the retries: the code is translated through
                        // ErrorInfos, or the SDK's error buffer is shown. The method then returns
                        // without recording anything.
                        if (evtatixRefundResult != 0)
                        {
                            List<EvtatixPayBLL.ErrorInfo> errorInfos = EvtatixPayBLL.ErrorInfos.Where(t => t.Id == evtatixRefundResult).ToList();
                            if (errorInfos.Count > 0)
                            {
                                this.thePaymentForm.ShowMessage(errorInfos.First().Info);
                            }
                            else
                            {
                                byte[] msg = new byte[512];

                                int msgLen = 512;

                                LibEvtatixAPI.GetErrorMessage_s(msg, msgLen);

                                string ret = System.Text.Encoding.Default.GetString(msg);

                                ret = string.IsNullOrEmpty(ret) ? "退款异常。" : "退款异常：" + ret;
                                this.thePaymentForm.ShowMessage(ret);
                            }
                            return;
                        }
                    }
                    // Reached when either refund2 or a later query returned 0. The refund is
                    // labelled with the original payment's FundBills.
                    this.theRealPayWay = returnRetailPayList.First().FundBills;
                    thePaymentForm.OnEnterPayKeyAction();
                    thePaymentForm.IsCanExit = false;
                }
                else
                {
                    // Without a connection no refund is attempted, and the lock is still released
                    // in finally.
                    thePaymentForm.ShowMessage("支付异常:请检查网络或者享钱支付设置");
                }
            }
            catch (Exception ce)
            {
                thePaymentForm.ShowMessage("支付异常:" + ce.Message + "请检查网络");
                DefaultFocus();
            }
            finally
            {
                this.thePaymentForm.SetPayLock(false);
            }
        }

        /// <summary>
        /// 将原单的商品信息转化为json
        /// </summary>
        /// <param name="reList"></param>
        /// <returns></returns>
        private string goodsToJson(List<RetailEntry> reList)
        {
            // Builds one entry per sale line, using BarCode as the goods id and falling back to
            // ItemId when the name is empty. Price and quantity are formatted with two decimals,
            // so 3.5 becomes "3.50". The list is serialised as a JSON array.
            List<GoodsDetail> goods = new List<GoodsDetail>();

            foreach (var item in reList)
            {
                GoodsDetail tempGoods = new GoodsDetail();

                tempGoods.goods_id = item.BarCode;

                tempGoods.goods_name = string.IsNullOrEmpty(item.ItemName) ? item.ItemId : item.ItemName;

                tempGoods.price = item.ActualPrice.ToString("f2");

                tempGoods.quantity = item.ActualQty.ToString("f2");

                goods.Add(tempGoods);
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(goods);
        }

        /// <summary>
        /// 插入并支付团购券
        /// </summary>
        /// <param name="result"></param>
        private void InsertAndPayTgq(EvtatixTgqReault result)
        {
            //获取主销售单ID
            Share.Log("插入前台团购券支付", true);


            // Stores the coupon redemption under the current sale id. It must come before the
            // pay-key action below.
            new RetailBLL().insertEVTATIXTgq(thePaymentForm.theMainId, result);

            // Set to false once a paid coupon is recorded, before the form's payment step runs.
            this.thePaymentForm.IsCanExit = false;

            Share.Log("团购券计算付款", true);
            // Hands control to the form only after the redemption record exists.
            this.thePaymentForm.OnEnterPayKeyAction();
            Share.Log("团购券计算付款end", true);



        }

        /// <summary>
        /// 插入并支付
        /// </summary>
        /// <param name="offLineTradeNo">线下订单</param>
        /// <param name="OnLineTradeNo">线上订单</param>
        /// <param name="RealPayName">真实支付方式名称</param>
        /// <param name="ShopCouponAmt"></param>
        private void InsertAndPay(string offLineTradeNo, string OnLineTradeNo, string RealPayName, double ShopCouponAmt = 0, string ShopCouponAmtMemo = "", string AddStr = "", string realyPayer = "", string pay_scence = "")
        {
            //获取主销售单ID
            Share.Log("插入前台享钱支付", true);

            //机构编号
            string channelId = BufferList.GetSysSettingById("EvtatixCustID").Value;
            //店铺编号
            string customId = BufferList.GetSysSettingById("EvtatixBranchId").Value;
            //添加付款记录

            new RetailBLL().insertZFBRetailEntry(thePaymentForm.theMainId, offLineTradeNo, Money, "1", "3", OnLineTradeNo, RealPayName, channelId, customId, pay_scence, AddStr == "(人工确认)" ? "2" : "1");



            // Set as soon as the payment row has been inserted, before the form's summary fields
            // are filled.
            this.thePaymentForm.IsCanExit = false;

            //享钱集团管控优化
            if (EvtatixCommon.IsUseHQEvtatix)
            {
                // Head-office and store payments go to separate holders on the form, and only the
                // one matching IsUseHQEvtatix is set. PayTime uses the yyyyMMddHHmmss format, for
                // example 20240102030405.
                this.thePaymentForm.EvtatixHqPayInfo = new ZFBRetailEntryEntity();
                // The sale id and both trade numbers are kept so the payment can later be matched
                // to this sale.
                this.thePaymentForm.EvtatixHqPayInfo.SheetId = thePaymentForm.theMainId;
                this.thePaymentForm.EvtatixHqPayInfo.OfflineTradeNo = offLineTradeNo;
                this.thePaymentForm.EvtatixHqPayInfo.OnlineTradeNo = OnLineTradeNo;
                this.thePaymentForm.EvtatixHqPayInfo.PayTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                this.thePaymentForm.EvtatixHqPayInfo.FundBills = RealPayName;
                this.thePaymentForm.EvtatixHqPayInfo.PayType = "3";
                thePaymentForm.EvtatixHqPayInfo.PayAmt = Quanerel.Core.BaseUtil.VarToFloat(this.Money);
                this.thePaymentForm.EvtatixHqPayInfo.PayCompletedType = "1";
            }
            else
            {
                // Store-mode payments fill EvtatixBranchPayInfo with the same fields.
                thePaymentForm.EvtatixBranchPayInfo = new ZFBRetailEntryEntity();
                this.thePaymentForm.EvtatixBranchPayInfo.SheetId = thePaymentForm.theMainId;
                this.thePaymentForm.EvtatixBranchPayInfo.OfflineTradeNo = offLineTradeNo;
                this.thePaymentForm.EvtatixBranchPayInfo.OnlineTradeNo = OnLineTradeNo;
                this.thePaymentForm.EvtatixBranchPayInfo.PayTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                this.thePaymentForm.EvtatixBranchPayInfo.FundBills = RealPayName;
                this.thePaymentForm.EvtatixBranchPayInfo.PayType = "3";
                thePaymentForm.EvtatixBranchPayInfo.PayAmt = Quanerel.Core.BaseUtil.VarToFloat(this.Money);
                this.thePaymentForm.EvtatixBranchPayInfo.PayCompletedType = "1";
            }
            // Public fields the form can read once OnEnterPayKeyAction runs below.
            theRealPayWay = RealPayName;
            this.theRealPayer = realyPayer;
            this.theRealPayOnlineSheetNo = OnLineTradeNo;
            if (this.thePaymentForm.SaveRetail != null)
            {
                this.thePaymentForm.SaveRetail.BusinessOrderNo = OnLineTradeNo;
                this.thePaymentForm.SaveRetail.BusinessOrderAmt = Money;
                // Prefixes the merchant order number and any suffix to the existing memo. For
                // example, online "ABC" with a manual confirmation gives "商户单号：ABC(人工确认)" followed
                // by two spaces and the old memo.
                this.thePaymentForm.SaveRetail.Memo = "商户单号：" + OnLineTradeNo + AddStr + "  " + Quanerel.Core.BaseUtil.VarToStr(thePaymentForm.SaveRetail.Memo);
            }
            //保存断电保护信息
            Share.Log("断电保护：保存享钱支付信息", true);
            // Replaces the earlier power-loss record with one that also holds the paid amount, pay
            // way and shop coupon details.
            TempRetail.EvtatixPayIdToXml(new TempRetail.EvtatixInfo() { OffLineTradeNo = offLineTradeNo, PayNo = thePaymentForm.theMainId, OrderAmt = Money, PayRealyAmount = Money, PayWay = RealPayName, ShopCouponAmt = ShopCouponAmt, ShopCouponAmtMemo = ShopCouponAmtMemo });
            //清除缓存文件夹享钱记录
            Share.Log("享钱付款成功后清除本地享钱记录", true);
            // Clears the stored SDK log once the payment is recorded.
            DorraVik.InterfaceLog.ClearEVTATIXLog();
            //计算支付
            Share.Log("计算付款", true);
            // Runs last, after the sale and power-loss data are updated.
            this.thePaymentForm.OnEnterPayKeyAction();
            Share.Log("计算付款end", true);
        }

        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
        }

        public class Evtatix
        {
            public string pay_type { get; set; }
            public string channels { get; set; }
            public string switch_flag { get; set; }
            public string chann_desc { get; set; }
        }

        public static void test11(EvtatixLastPayResult evtatixLastPay)
        {
            evtatixLastPay.amount = "100";
        }

        /// <summary>
        /// Disposes the designer container when it exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. baseText1, txtpayAmt and txtPayMent come from PayBase. Each
        /// SetChildIndex(…, 0) moves a control to the front, so txtNum ends on top, then
        /// lblNumName, then the baseText2 background. This keeps the box and its label drawn over
        /// the panel behind them.
        /// </summary>
        private void InitializeComponent()
        {
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.lblNumName = new System.Windows.Forms.Label();
            this.baseText2 = new BaseText();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 55);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 60);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(149, 118);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(188, 37);
            this.txtNum.TabIndex = 12;
            // 
            // lblNumName
            // 
            this.lblNumName.AutoSize = true;
            this.lblNumName.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.lblNumName.Location = new System.Drawing.Point(5, 124);
            this.lblNumName.Name = "lblNumName";
            this.lblNumName.Size = new System.Drawing.Size(112, 27);
            this.lblNumName.TabIndex = 11;
            this.lblNumName.Text = "不参与优惠";
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 115);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 13;
            // 
            // PayEvtatix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lblNumName);
            this.Controls.Add(this.baseText2);
            this.Name = "PayEvtatix";
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.lblNumName, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

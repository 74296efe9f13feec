/*
 * Runs a scan-code payment dialog. The operator scans the customer's payment code, Pay sends it
 * through OtherPayGant, and the returned status decides whether a one-second countdown starts.
 * While the countdown runs, timer1_Tick polls the payment status on every third second; on success
 * it stores the result through RetailBLL and closes with OK. A failed cancel, a status of "2" or
 * the countdown reaching zero lead to ManualConfirmation, which can record the payment under an
 * order number typed into OtherScanCodeConfirmation. The static fields payResult,
 * confirmationModel and isNoPasswordSuccess carry the pending request between Pay, the timer,
 * CancelOrder and ManualConfirmation, and they outlive each form instance.
 */
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.UserControlPay;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BravoVo.UserControls.UserControlPay.OtherPay;

namespace BravoVo
{
    /// <summary>
    /// 第三方扫码支付控件
    /// </summary>
    public partial class OtherScanCodePay : Form
    {
        /// <summary>
        /// 是否支付成功
        /// </summary>
        public bool isPaySuccess = false;
        /// <summary>
        /// 人工确认模型
        /// </summary>
        public static object confirmationModel = null;
        /// <summary>
        /// Holds what the pending payment is tracked by: a ShoubeiQuery or ShoubeiPayInfo in the
        /// shoubei branches, otherwise the raw data returned by Pay. GetOtherPayStatus and
        /// Cancelorder receive it as is. Because it is static, every instance shares it, so
        /// OnEnterKeyAction clears it before each new attempt.
        /// </summary>
        public static object payResult = null;
        /// <summary>
        /// 不需要密码时场合使用
        /// </summary>
        public static bool isNoPasswordSuccess = false;
        /// <summary>
        /// 订单支付时间
        /// </summary>
        public int Time = 0;
        /// <summary>
        /// The constructor replaces this with the caller's PayMentForm. Its SaveRetail.Id and
        /// TheOweAmt feed the stored payment records.
        /// </summary>
        PayMentForm paymentFormInfo = new PayMentForm();
        /// <summary>
        /// Read once when the form is created. Every branch compares its lower-cased value with
        /// shoubei, so a change to the setting only affects forms opened afterwards.
        /// </summary>
        private string className = BufferList.GetSysSettingById("OtherPay_CustNameAndPayId").Value;

        #region 使用函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public OtherScanCodePay(PayMentForm paymentForm)
        {
            InitializeComponent();
            //订单超时
            this.label3.Visible = false;
            this.label4.Visible = false;
            // The countdown labels stay hidden until Pay gets status 0 (shoubei) or status 1 back
            // and sets Time to 75.
            this.lblTime.Visible = false;
            this.paymentFormInfo = paymentForm;
            // Shows the amount due as given; for example, a TheOweAmt of 33 displays as ￥33元.
            this.label2.Text = "￥" + paymentForm.TheOweAmt + "元";
            this.txtPayCode.Focus();
        }
        #endregion
        #region 取消确认方法
        /// <summary>
        /// 取消关闭方法
        /// </summary>
        public void OnCloseKeyAction()
        {
            // Only the shoubei branch sends a real cancel request. Any other setting just stops
            // the timer and closes with Cancel.
            if (className.ToLower() == "shoubei")
            {
                // Pay sets Time to 75 and each tick lowers it by one, so values from 75 down to 60
                // block cancelling for roughly the first 15 seconds. Before any payment has
                // started, Time is 0 and cancelling goes ahead.
                if (Time >= 60)
                {
                    this.lbMsg.Text = "支付中，15s内不允许人工取消";
                    return;
                }
                // Stopping the countdown first keeps ticks from polling or starting manual
                // confirmation while CancelOrder shows its dialogs.
                this.timer1.Stop();
                try
                {
                    // CancelOrder closes the form itself for statuses 0, 1 and 2. Any other status
                    // leaves the form open with the countdown stopped.
                    CancelOrder();
                }
                catch (Exception ex)
                {
                    // If the cancel request throws, the operator chooses: No leads to manual
                    // confirmation, and Yes closes the dialog with Cancel.
                    Share.Log("第三方扫码支付撤销异常：" + ex.Message, false);
                    if (MessageHelper.ShowOKReturn("第三方扫码支付撤销异常,是否直接取消？") == DialogResult.No)
                    {
                        ManualConfirmation("撤销异常,是否进入人工确认？", OtherScanCodePay.confirmationModel);
                    }
                    else
                    {
                        Share.Log("第三方扫码支付撤销异常,直接取消", true);
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                    }
                }
            }
            else
            {
                // No cancel request is sent in this branch, and the dialog closes with Cancel
                // whatever state a running payment is in.
                this.timer1.Stop();
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }
        #endregion

        #region 捕获按键
        /// <summary>
        /// 监听键盘事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //当键盘按下时发生
            const int WM_KEYDOWN = 0x100;
            //当系统键按下时发生
            const int WM_SYSKEYDOWN = 0x104;

            // Only WM_KEYDOWN and WM_SYSKEYDOWN messages trigger the actions. keyData carries
            // modifier bits, so Escape and Enter match only when pressed without modifiers.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.OnCloseKeyAction();//取消
                        break;
                    case Keys.Enter:
                        this.OnEnterKeyAction();//确定
                        break;
                    default:
                        break;
                }

            }
            // The key still goes to base processing after this method's own action has run.
            return base.ProcessCmdKey(ref msg, keyData);//调用系统按键处理
        } 
        #endregion

        #region 扫描方法
        /// <summary>
        /// 扫描方法
        /// </summary>
        public void OnEnterKeyAction()
        {
            // txtPayCode stays disabled until a payment fails, manual confirmation is declined, or
            // the dialog closes. While a payment is pending, a second Enter is therefore ignored
            // and does not send another request.
            if (!this.txtPayCode.Enabled)
            {
                return;
            }
            //不可以操作
            this.txtPayCode.Enabled = false;
            // Clears the previous attempt's tracking object, so a failed Pay cannot leave an older
            // one behind for cancelling or polling.
            payResult = null;
            Pay();
        }

        #endregion
        #region 支付方法
        /// <summary>
        /// 输入密码支付
        /// </summary>
        public void Pay()
        {
            // Reset here so that the timer only builds a local success for a result returned by
            // this attempt.
            isNoPasswordSuccess = false;
            string payCode = this.txtPayCode.Text.Trim();
            //拼装请求参数
            OtherPayResult rst = OtherPayGant.OtherPayInstance.Pay(paymentFormInfo, payCode);
            // For shoubei, status "0" and "1" both start the countdown. Any other status is
            // treated as a failure and resets the input.
            this.lbMsg.Text = rst.Msg;
            if (rst.Status == "0")
            {
                if (className.ToLower() == "shoubei")
                {
                    //扫客户付款码,需要密码方式
                    JalnoVo.Shoubei shoubeiinfo = (JalnoVo.Shoubei)rst.Data;
                    //订单超时
                    this.label3.Visible = true;
                    // Time starts at 75, so the label shows 74 after the first one-second tick and
                    // the first poll happens at 72.
                    this.label4.Visible = true;
                    this.lblTime.Visible = true;
                    this.lbMsg.Visible = true;
                    this.Time = 75;
                    //变更查询状态
                    ShoubeiQuery queryModel = new ShoubeiQuery();
                    // The query model copies the connection and merchant fields from the returned
                    // data. It tracks the payment by pay_trace_no, which is used as both the query
                    // and the pay trace number.
                    queryModel.inst_no = shoubeiinfo.inst_no;
                    queryModel.appsecreate = shoubeiinfo.appsecreate;
                    queryModel.mch_no = shoubeiinfo.mch_no;
                    queryModel.url = shoubeiinfo.url;
                    //需要输入支付密码(收银端需查询交易结果) 
                    queryModel.query_trace_no = shoubeiinfo.pay_trace_no;
                    queryModel.pay_trace_no = shoubeiinfo.pay_trace_no;
                    queryModel.pay_time = shoubeiinfo.pay_time;
                    payResult = queryModel;
                    //开始倒数支付时间
                    this.timer1.Interval = 1000;
                    this.timer1.Start();
                }
                else
                {
                    // With other settings, status 0 only shows the message. No countdown starts
                    // and txtPayCode stays disabled.
                    this.lbMsg.Text = rst.Msg;
                    return;
                }
            }
            else if (rst.Status == "1")
            {
                //订单超时
                this.label3.Visible = true;
                this.label4.Visible = true;
                this.lblTime.Visible = true;
                // With status 1, every setting gets the 75-second countdown and polling.
                this.Time = 75;
                //不需要输入支付密码
                if (className.ToLower() == "shoubei")
                {
                    // rst.Data must be a ShoubeiPayInfo here; any other type makes the cast throw
                    // InvalidCastException.
                    ShoubeiPayInfo shoubeiPayInfo = (ShoubeiPayInfo)rst.Data;
                    //如果支付成功的 添加入库信息
                    if (shoubeiPayInfo.result_code.ToUpper() == "PAY_SUCCESS")
                    {
                        // A result code of PAY_SUCCESS (compared upper-cased) is kept whole. The
                        // first polling tick then builds the success record from it instead of
                        // querying the provider.
                        isNoPasswordSuccess = true;
                        payResult = shoubeiPayInfo;
                    }
                    else
                    {
                        // Any other result code is followed up by queries that use its
                        // pay_trace_no and trade_no.
                        ShoubeiQuery queryModel = new ShoubeiQuery();
                        queryModel.inst_no = shoubeiPayInfo.inst_no;
                        queryModel.appsecreate = shoubeiPayInfo.appsecreate;
                        queryModel.mch_no = shoubeiPayInfo.mch_no;
                        queryModel.url = shoubeiPayInfo.url;
                        //无密码支付方式：支付结果有明显的交易参考号,此时支付结果可同时作为查询交易的结果,查询时查询交易参考号一致即可
                        //意味着支付结果是交易结果
                        queryModel.query_trace_no = shoubeiPayInfo.pay_trace_no;
                        queryModel.trade_no = shoubeiPayInfo.trade_no;
                        payResult = queryModel;
                    } 
                }
                else
                {
                    // Other settings keep rst.Data exactly as returned and pass it to
                    // GetOtherPayStatus on each poll.
                    payResult = rst.Data;
                }
                //无密码方式 开始倒数支付时间
                this.timer1.Interval = 1000;
                this.timer1.Start();
            }
            else
            {
                // Any status other than 0 or 1 shows the message, then clears and re-enables
                // txtPayCode so the next scan starts a fresh attempt.
                MessageHelper.ShowInfo(rst.Msg);
                this.txtPayCode.Text = "";
                this.txtPayCode.Enabled = true;
                this.txtPayCode.Focus();
                return;
            }
        }
        /// <summary>
        /// 撤销订单
        /// </summary>
        public void CancelOrder()
        {
            //拼装请求参数
            OtherPayResult rst = OtherPayGant.OtherPayInstance.Cancelorder(paymentFormInfo, OtherScanCodePay.payResult);
            // The cancel request gets payResult as the last Pay left it, which is null after a
            // failed attempt.
            this.lbMsg.Text = rst.Msg;
            // Status 1 closes with OK and status 0 with Cancel. Status 2 asks the operator, and
            // any other status leaves the form open.
            if (rst.Status == "1")
            {
                this.timer1.Stop();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (rst.Status == "0")
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else if (rst.Status == "2")//人工确认提示
            {
                // With status 2, the operator can close directly (Yes) or go on to manual
                // confirmation (No).
                Share.Log("第三方扫码支付撤销异常", true);
                //人工确认提示
                if (MessageHelper.ShowOKReturn("第三方扫码支付撤销异常,是否直接取消？") == DialogResult.No)
                {
                    //提示进行人工确认
                    if (ManualConfirmation("撤销异常,是否进入人工确认？", OtherScanCodePay.confirmationModel))
                    {
                        // ManualConfirmation returns true only after it has set isPaySuccess and
                        // closed with OK, so this branch sets OK again.
                        if (isPaySuccess == true)
                        {
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        else
                        {
                            this.DialogResult = DialogResult.Cancel;
                            this.Close();
                        }


                    }
                    else
                    {
                        // A declined or abandoned manual confirmation ends the dialog with Cancel.
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                    }
                }
                else
                {
                    Share.Log("第三方扫码支付撤销异常,直接取消", true);
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }
        #endregion

        #region 计时器倒数支付时间事件
        /// <summary>
        /// 计时器倒数支付时间事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs once per second while a payment is pending. Time counts down from 75 and
            // lblTime shows the new value.
            Time--;
            this.lblTime.Text = Time.ToString();
            // At zero, polling stops and control passes to manual confirmation. This check comes
            // before the modulo test, so no status query is made at 0.
            if (Time == 0)
            {
                string rstMsg = "用户支付超时,是否进入人工确认？";
                ManualConfirmation(rstMsg, OtherScanCodePay.confirmationModel);
                return;
            }
            // Polls on every value divisible by 3: 72, 69 and so on down to 3, which is 24 polls
            // over the full 75 seconds.
            if (Time % 3 == 0)//3之倍数 查询支付信息
            {
                //订单支付状态查询
                //从第三方主动获取交易正确的参考号，交易的操作时间，交易完成的时间。
                OtherPayResult rst = new OtherPayResult();
                //不需要密码支付
                if (isNoPasswordSuccess == true && className.ToLower() == "shoubei")
                {
                    // A PAY_SUCCESS returned directly by Pay needs no query. A status 1 result is
                    // built locally from the stored ShoubeiPayInfo, in the one-element list shape
                    // that the shoubei insert expects.
                    rst.Status = "1";
                    rst.Msg = "支付成功";
                    ShoubeiPayInfo shoubeiPayInfo = (ShoubeiPayInfo)OtherScanCodePay.payResult;
                    ShoubeiQueryInfo shoubeiPayModel = new ShoubeiQueryInfo();
                    // The record is keyed by the sale's id taken from the PayMentForm.
                    shoubeiPayModel.SheetId = paymentFormInfo.SaveRetail.Id;
                    shoubeiPayModel.pay_type = shoubeiPayInfo.pay_type;
                    shoubeiPayModel.mch_name = shoubeiPayInfo.mch_name;
                    shoubeiPayModel.shop_name = shoubeiPayInfo.shop_name;
                    shoubeiPayModel.shop_no = shoubeiPayInfo.shop_no;
                    shoubeiPayModel.mch_no = shoubeiPayInfo.mch_no;
                    shoubeiPayModel.pay_trace_no = shoubeiPayInfo.pay_trace_no;
                    shoubeiPayModel.pay_time = shoubeiPayInfo.pay_time;
                    shoubeiPayModel.total_amount = shoubeiPayInfo.total_amount;
                    shoubeiPayModel.end_time = shoubeiPayInfo.end_time;
                    shoubeiPayModel.td_trade_no = shoubeiPayInfo.td_trade_no;
                    shoubeiPayModel.trade_no = shoubeiPayInfo.trade_no;
                    shoubeiPayModel.qd_trade_no = shoubeiPayInfo.qd_trade_no;
                    shoubeiPayModel.attach = shoubeiPayInfo.attach;
                    shoubeiPayModel.receipt_amount = shoubeiPayInfo.receipt_amount;
                    shoubeiPayModel.sign = shoubeiPayInfo.sign;
                    shoubeiPayModel.user_id = "";
                    shoubeiPayModel.trade_state = shoubeiPayInfo.trade_no;
                    shoubeiPayModel.refund_trace_no = shoubeiPayInfo.refund_trace_no;
                    shoubeiPayModel.refund_no = "";
                    shoubeiPayModel.qd_refund_no = "";
                    shoubeiPayModel.type = "A";
                    List<ShoubeiQueryInfo> shoubeiPayModelList = new List<ShoubeiQueryInfo>();
                    shoubeiPayModelList.Add(shoubeiPayModel);
                    rst.Data = shoubeiPayModelList;
                }
                else
                {
                    // Every other case asks the provider for the status of payResult.
                    rst = OtherPayGant.OtherPayInstance.GetOtherPayStatus(paymentFormInfo, OtherScanCodePay.payResult);
                }
                this.lbMsg.Text = rst.Msg;
                // Lets the form repaint lbMsg and handle queued input before the result is acted
                // on.
                Application.DoEvents();
                // Status 1 stops polling, marks success, stores the result and closes with OK.
                // Status 2 offers manual confirmation. Any other status just waits for the next
                // poll.
                if (rst.Status == "1")
                {
                    this.timer1.Stop();
                    isPaySuccess = true;
                    if (className.ToLower() == "shoubei")
                    {
                        // The shoubei status result carries a list of ShoubeiQueryInfo and other
                        // settings carry one UnionPayRetailEntry; both casts rely on that.
                        List<ShoubeiQueryInfo> ShoubeiQueryInfoList = (List<ShoubeiQueryInfo>)rst.Data;
                        RetailBLL retailBLL = new RetailBLL();
                        retailBLL.InsertShoubeiPayStr(ShoubeiQueryInfoList);
                    }
                    else {
                        UnionPayRetailEntry unionPayRetailEntryModel = (UnionPayRetailEntry)rst.Data;
                        //插入结果
                        this.InsertUnionPayRetailEntry(unionPayRetailEntryModel);
                    }
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else if(rst.Status == "2")
                {
                    ManualConfirmation("支付出现异常,是否进入人工确认？", OtherScanCodePay.confirmationModel);
                }
            }
            

        }

        /// <summary>
        /// Stops polling and asks the operator whether to confirm by hand. Declining, or closing
        /// OtherScanCodeConfirmation without OK, re-enables txtPayCode for a new scan, sets Time to
        /// 0 and returns false. Confirming writes a payment record with the entered order number,
        /// sets isPaySuccess, closes this form with OK and returns true.
        /// </summary>
        public bool ManualConfirmation(string rstMsg, object confirmationModelInfo)
        {
            this.timer1.Stop();
            //提示进行人工确认
            Share.Log("第三方扫码人工确认提示：" + rstMsg, true);
            if (MessageHelper.ShowOKReturn(rstMsg) == DialogResult.No)
            {
                Share.Log("第三方扫码不进行人工确认", true);
                this.txtPayCode.Text = "";
                this.txtPayCode.Enabled = true;
                this.txtPayCode.Focus();
                // With Time at 0, the 15-second cancel block in OnCloseKeyAction no longer
                // applies.
                Time = 0;
                return false;
            }
            else
            {
                // That dialog closes with OK only after accepting an order number of at least ten
                // characters, which it leaves in its static confirmationOrderId.
                OtherScanCodeConfirmation exchangeForm = new OtherScanCodeConfirmation();
                if (exchangeForm.ShowDialog() == DialogResult.OK)
                {
                    //订单需要人工确认
                    Share.Log("第三方扫码进行人工确认:" + OtherScanCodeConfirmation.confirmationOrderId, true);
                    RetailBLL rb = new RetailBLL();
                    if (className.ToLower() == "shoubei")
                    {
                        /**
                         * 人工确认失败,须操作员明确知道消费者是否已经支付成功，
                         * 若不确定，不建议操作此流程，可通过查询、手机收款记录等方式确认订单支付结果，
                         * 存在将已支付订单重复发起支付情况
                        */

                        List<ShoubeiQueryInfo> list = new List<ShoubeiQueryInfo>();
                        ShoubeiQueryInfo shoubeiPayModel = new ShoubeiQueryInfo();
                        JalnoVo.Shoubei shoubeiModel = (JalnoVo.Shoubei)confirmationModelInfo;
                        // SheetId is pay_trace_no without its last seven characters; for example,
                        // a 20-character trace keeps its first 13. A trace shorter than 7
                        // characters makes Substring throw.
                        shoubeiPayModel.SheetId = shoubeiModel.pay_trace_no.Substring(0, shoubeiModel.pay_trace_no.Length - 7);
                        shoubeiPayModel.pay_type = shoubeiModel.pay_type;
                        shoubeiPayModel.mch_name = "";
                        shoubeiPayModel.shop_name = "";
                        shoubeiPayModel.shop_no = shoubeiModel.shop_no;
                        shoubeiPayModel.mch_no = shoubeiModel.mch_no;
                        shoubeiPayModel.pay_trace_no = shoubeiModel.pay_trace_no;
                        shoubeiPayModel.pay_time = shoubeiModel.pay_time;
                        shoubeiPayModel.total_amount = shoubeiModel.total_amount;
                        shoubeiPayModel.end_time = "";
                        shoubeiPayModel.td_trade_no = "";
                        // The order number typed by the operator becomes trade_no. Fields that
                        // only a provider response could fill are stored as empty strings.
                        shoubeiPayModel.trade_no = OtherScanCodeConfirmation.confirmationOrderId;
                        shoubeiPayModel.qd_trade_no = "";
                        shoubeiPayModel.attach = shoubeiModel.attach;
                        shoubeiPayModel.receipt_amount = "";
                        shoubeiPayModel.sign = "";
                        shoubeiPayModel.user_id = "";
                        shoubeiPayModel.trade_state = "";
                        shoubeiPayModel.refund_trace_no = "";
                        shoubeiPayModel.refund_no = "";
                        shoubeiPayModel.qd_refund_no = "";
                        shoubeiPayModel.type = "A";
                        list.Add(shoubeiPayModel);
                        rb.InsertShoubeiPayStr(list);
                    }
                    else
                    {
                        /**
                         * 人工确认失败,须操作员明确知道消费者是否已经支付成功，
                         * 若不确定，不建议操作此流程，可通过查询、手机收款记录等方式确认订单支付结果，
                         * 存在将已支付订单重复发起支付情况
                        */

                        List<UnionPayRetailEntry> list = new List<UnionPayRetailEntry>();
                        UnionPayRetailEntry unionPayRetailEntry = new UnionPayRetailEntry();
                        // Other settings record the sale id, with the typed order number as
                        // OutTradeNo.
                        unionPayRetailEntry.SheetId = paymentFormInfo.SaveRetail.Id;
                        unionPayRetailEntry.OutTradeNo = OtherScanCodeConfirmation.confirmationOrderId;
                        // The amount is stored in hundredths: a TheOweAmt of 12.34 gives "1234".
                        // Convert.ToInt32 rounds half to even, so 12.345 becomes 1234.5 and then
                        // 1234.
                        unionPayRetailEntry.PayAmt = (Convert.ToInt32(Convert.ToDecimal(paymentFormInfo.TheOweAmt) * 100)).ToString();
                        unionPayRetailEntry.BusinessId = "";
                        unionPayRetailEntry.ThirdPartyId = PayOtherScanCode.payType.ToString();
                        list.Add(unionPayRetailEntry);
                        rb.InsertUnionPayRetailStr(list);
                    }
                    // isPaySuccess is set only after the record is written, so if the insert
                    // throws, the form never reports OK.
                    isPaySuccess = true;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return true;
                }
                else
                {
                    // Closing the confirmation dialog without OK counts as declining: the input is
                    // reset and the method returns false.
                    Share.Log("第三方扫码关闭取消人工确认", true);
                    this.txtPayCode.Text = "";
                    this.txtPayCode.Enabled = true;
                    this.txtPayCode.Focus();
                    Time = 0;
                    return false;
                }
            }
        }
        #endregion

        #region 确定取消按钮点击事件
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EscBtn_Click(object sender, EventArgs e)
        {
            // Wired up by the designer. The Escape key reaches the same OnCloseKeyAction through
            // ProcessCmdKey.
            OnCloseKeyAction();
        }
  
        #endregion

        #region 插入unionPayRetailEntry
        /// <summary>
        /// 插入unionPayRetailEntry
        /// </summary>
        /// <param name="unionPayRetailEntry"></param>
        public void InsertUnionPayRetailEntry(UnionPayRetailEntry unionPayRetailEntry)
        {
            // Wraps the single entry in a one-element list for InsertUnionPayRetailStr.
            RetailBLL rb = new RetailBLL();
            List<UnionPayRetailEntry> list = new List<UnionPayRetailEntry>();
            list.Add(unionPayRetailEntry);
            rb.InsertUnionPayRetailStr(list);
        }
        #endregion
    }
}

/*
 * Drives a scan-code payment dialog. Pay sends the scanned payment code through OtherPayGant, and
 * the returned status decides whether a 75-second countdown starts. During the countdown,
 * timer1_Tick polls the payment status every third second and, on success, writes the result
 * through RetailBLL before closing with OK. A failed cancel, a status of "2" or the countdown
 * running out route to ManualConfirmation, which can record the payment under an order number
 * entered in OtherScanCodeConfirmation. The static fields payResult, confirmationModel and
 * isNoPasswordSuccess link Pay, the timer, CancelOrder and ManualConfirmation, and they persist
 * across form instances.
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
        /// The object the pending payment is tracked by: a ShoubeiQuery or ShoubeiPayInfo when the
        /// setting is shoubei, otherwise the raw data returned by Pay. It is passed unchanged to
        /// GetOtherPayStatus and Cancelorder. As a static field it is shared by all instances, so
        /// OnEnterKeyAction clears it before each attempt.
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
        /// The constructor swaps this for the caller's PayMentForm. Its SaveRetail.Id and TheOweAmt
        /// end up in the stored payment records.
        /// </summary>
        PayMentForm paymentFormInfo = new PayMentForm();
        /// <summary>
        /// Read once per form instance. Branches compare its lower-cased value with shoubei, so a
        /// changed setting only applies to forms created later.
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
            // These labels stay hidden until Pay receives status 0 (shoubei) or status 1 and sets
            // Time to 75.
            this.lblTime.Visible = false;
            this.paymentFormInfo = paymentForm;
            // Displays the amount due as given; a TheOweAmt of 33 shows as ￥33元.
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
            // Only the shoubei setting sends a cancel request to the provider. Other settings stop
            // the timer and close with Cancel.
            if (className.ToLower() == "shoubei")
            {
                // Time starts at 75 and drops by one per tick, so 75 through 60 block cancelling
                // for about the first 15 seconds. With no payment started, Time is 0 and the
                // cancel proceeds.
                if (Time >= 60)
                {
                    this.lbMsg.Text = "支付中，15s内不允许人工取消";
                    return;
                }
                // The countdown is stopped first so that ticks cannot poll or open manual
                // confirmation while CancelOrder's dialogs are showing.
                this.timer1.Stop();
                try
                {
                    // CancelOrder closes the form on statuses 0, 1 and 2. Any other status keeps
                    // the form open with the countdown stopped.
                    CancelOrder();
                }
                catch (Exception ex)
                {
                    // If the cancel request throws, the operator decides: No goes to manual
                    // confirmation, and Yes closes with Cancel.
                    Share.Log("第三方扫码支付撤销异常：" + ex.Message,false);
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
                // This branch sends no cancel request and closes with Cancel regardless of any
                // running payment.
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

            // Only WM_KEYDOWN and WM_SYSKEYDOWN trigger the actions. keyData includes modifier
            // bits, so only unmodified Escape and Enter match.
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
            // After this method's own action, the key is still processed by the base class.
            return base.ProcessCmdKey(ref msg, keyData);//调用系统按键处理
        } 
        #endregion

        #region 扫描方法
        /// <summary>
        /// 扫描方法
        /// </summary>
        public void OnEnterKeyAction()
        {
            // txtPayCode remains disabled until a payment fails, manual confirmation is declined,
            // or the dialog closes. While a payment is pending, a further Enter therefore does
            // nothing instead of sending a second request.
            if (!this.txtPayCode.Enabled)
            {
                return;
            }
            //不可以操作
            this.txtPayCode.Enabled = false;
           
            // Drops the previous attempt's tracking object, so a failed Pay leaves nothing stale
            // for cancelling or polling.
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
            // Cleared at the start of each attempt so the timer only builds a local success for
            // this attempt's result.
            isNoPasswordSuccess = false;
            string payCode = this.txtPayCode.Text.Trim();
            //拼装请求参数
            OtherPayResult rst = OtherPayGant.OtherPayInstance.Pay(paymentFormInfo, payCode);
            // For shoubei, status "0" and "1" both start the countdown. Every other status counts
            // as a failure and resets the input.
            this.lbMsg.Text = rst.Msg;
            if (rst.Status == "0")
            {
                if (className.ToLower() == "shoubei")
                {
                    //扫客户付款码,需要密码方式
                    JalnoVo.Shoubei shoubeiinfo = (JalnoVo.Shoubei)rst.Data;
                    //订单超时
                    this.label3.Visible = true;
                    // Time starts at 75, so after the first one-second tick the label reads 74 and
                    // the first poll comes at 72.
                    this.label4.Visible = true;
                    this.lblTime.Visible = true;
                    this.lbMsg.Visible = true;
                    this.Time = 75;
                    //变更查询状态
                    ShoubeiQuery queryModel = new ShoubeiQuery();
                    // The query model takes the connection and merchant fields from the returned
                    // data and follows the payment by pay_trace_no, set as both the query and the
                    // pay trace number.
                    queryModel.inst_no = shoubeiinfo.inst_no;
                    queryModel.appsecreate = shoubeiinfo.appsecreate;
                    queryModel.mch_no = shoubeiinfo.mch_no;
                    queryModel.url = shoubeiinfo.url;
                    //需要输入支付密码(收银端需查询交易结果) 
                    //pay_trace_no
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
                    // With non-shoubei settings, status 0 only shows the message. The countdown
                    // does not start and txtPayCode stays disabled.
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
                // Status 1 starts the 75-second countdown and polling for every setting.
                this.Time = 75;
                //不需要输入支付密码
                if (className.ToLower() == "shoubei")
                {
                    // rst.Data has to be a ShoubeiPayInfo here; otherwise the cast throws
                    // InvalidCastException.
                    ShoubeiPayInfo shoubeiPayInfo = (ShoubeiPayInfo)rst.Data;
                    //如果支付成功的 添加入库信息
                    if (shoubeiPayInfo.result_code.ToUpper() == "PAY_SUCCESS")
                    {
                        // An upper-cased result code of PAY_SUCCESS is stored whole. The first
                        // polling tick then builds the success record from it without querying.
                        isNoPasswordSuccess = true;
                        payResult = shoubeiPayInfo;
                    }
                    else
                    {
                        // Other result codes are followed up by queries that use the returned
                        // pay_trace_no and trade_no.
                        ShoubeiQuery queryModel = new ShoubeiQuery();
                        queryModel.inst_no = shoubeiPayInfo.inst_no;
                        queryModel.appsecreate = shoubeiPayInfo.appsecreate;
                        queryModel.mch_no = shoubeiPayInfo.mch_no;
                        queryModel.url = shoubeiPayInfo.url;
                        //无密码支付方式：支付结果有明显的交易参考号,此时支付结果可同时作为查询交易的结果,查询时查询交易参考号一致即可
                        //意味着支付结果是交易结果
                        queryModel.query_trace_no = shoubeiPayInfo.pay_trace_no;
                        //扫收银台码时，此项为空
                        queryModel.trade_no = shoubeiPayInfo.trade_no;
                        payResult = queryModel;
                    } 
                }
                else
                {
                    // Non-shoubei settings keep rst.Data as returned and hand it to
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
                // txtPayCode so a new scan starts a fresh attempt.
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
            // Cancelorder receives payResult as the last Pay left it, which is null after a failed
            // attempt.
            this.lbMsg.Text = rst.Msg;
            // Status 1 closes with OK and status 0 with Cancel. Status 2 asks the operator, and
            // other statuses leave the form open.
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
                // With status 2, Yes closes at once and No continues to manual confirmation.
                Share.Log("第三方扫码支付撤销异常", true);
                //人工确认提示
                if (MessageHelper.ShowOKReturn("第三方扫码支付撤销异常,是否直接取消？") == DialogResult.No)
                {
                    //提示进行人工确认
                    if (ManualConfirmation("撤销异常,是否进入人工确认？", OtherScanCodePay.confirmationModel))
                    {
                        // A true return from ManualConfirmation comes only after it has set
                        // isPaySuccess and closed with OK, so this branch sets OK again.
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
                        // Declining or abandoning manual confirmation closes the dialog with
                        // Cancel.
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
            // Fires each second while a payment is pending, counting Time down from 75 and showing
            // the new value in lblTime.
            Time--;
            this.lblTime.Text = Time.ToString();
            // Hitting zero stops polling and opens manual confirmation. This is checked before the
            // modulo test, so there is no query at 0.
            if (Time == 0)
            {
                string rstMsg = "用户支付超时,是否进入人工确认？";
                ManualConfirmation(rstMsg, OtherScanCodePay.confirmationModel);
                return;
            }
            // Queries whenever Time is a multiple of 3 (72, 69 and so on down to 3), which gives
            // 24 queries over the full 75 seconds.
            if (Time % 3 == 0)//3之倍数 查询支付信息
            {
                //订单支付状态查询
                //从第三方主动获取交易正确的参考号，交易的操作时间，交易完成的时间。
                OtherPayResult rst = new OtherPayResult();
                //不需要密码支付
                if (isNoPasswordSuccess == true && className.ToLower() == "shoubei")
                {
                    // A PAY_SUCCESS returned directly by Pay skips the query. A status 1 result is
                    // assembled locally from the stored ShoubeiPayInfo as the one-element list the
                    // shoubei insert expects.
                    rst.Status = "1";
                    rst.Msg = "支付成功";
                    ShoubeiPayInfo shoubeiPayInfo = (ShoubeiPayInfo)OtherScanCodePay.payResult;
                    ShoubeiQueryInfo shoubeiPayModel = new ShoubeiQueryInfo();
                    // The record is keyed by the sale's id from the PayMentForm.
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
                    // All other cases ask the provider for the status of payResult.
                    rst = OtherPayGant.OtherPayInstance.GetOtherPayStatus(paymentFormInfo, OtherScanCodePay.payResult);
                }
                this.lbMsg.Text = rst.Msg;
                // Lets the form repaint lbMsg and process queued input before the result is
                // handled.
                Application.DoEvents();
                // Status 1 stops polling, marks success, stores the result and closes with OK.
                // Status 2 offers manual confirmation. Any other status waits for the next poll.
                if (rst.Status == "1")
                {
                    this.timer1.Stop();

                    isPaySuccess = true;
                    if (className.ToLower() == "shoubei")
                    {
                        // The shoubei status result is a list of ShoubeiQueryInfo and other
                        // settings return one UnionPayRetailEntry; the casts depend on this.
                        List<ShoubeiQueryInfo> ShoubeiQueryInfoList = (List<ShoubeiQueryInfo>)rst.Data;
                        RetailBLL retailBLL = new RetailBLL();
                        retailBLL.InsertShoubeiPayStr(ShoubeiQueryInfoList);
                    } else {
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
        /// Stops polling and asks whether to confirm by hand. Declining, or closing
        /// OtherScanCodeConfirmation without OK, re-enables txtPayCode, sets Time to 0 and returns
        /// false. Confirming stores a payment record with the entered order number, sets
        /// isPaySuccess, closes this form with OK and returns true.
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
                // Time at 0 lifts the 15-second cancel block in OnCloseKeyAction.
                Time = 0;
                return false;
            }
            else
            {
                // That dialog returns OK only after accepting an order number of ten or more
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
                        JalnoVo.Shoubei shoubeiQueryModel = (JalnoVo.Shoubei)confirmationModelInfo;
                        // SheetId drops the last seven characters of pay_trace_no, so a
                        // 20-character trace keeps its first 13. A trace shorter than 7 characters
                        // makes Substring throw.
                        shoubeiPayModel.SheetId = shoubeiQueryModel.pay_trace_no.Substring(0, shoubeiQueryModel.pay_trace_no.Length - 7);
                        shoubeiPayModel.pay_type = shoubeiQueryModel.pay_type;
                        shoubeiPayModel.mch_name = "";
                        shoubeiPayModel.shop_name = "";
                        shoubeiPayModel.shop_no = shoubeiQueryModel.shop_no;
                        shoubeiPayModel.mch_no = shoubeiQueryModel.mch_no;
                        shoubeiPayModel.pay_trace_no = shoubeiQueryModel.pay_trace_no;
                        shoubeiPayModel.pay_time = shoubeiQueryModel.pay_time;
                        shoubeiPayModel.total_amount = shoubeiQueryModel.total_amount;
                        shoubeiPayModel.end_time = "";
                        shoubeiPayModel.td_trade_no = "";
                        // The operator's order number is stored as trade_no. Fields that only a
                        // provider response could supply are left as empty strings.
                        shoubeiPayModel.trade_no = OtherScanCodeConfirmation.confirmationOrderId;
                        shoubeiPayModel.qd_trade_no = "";
                        shoubeiPayModel.attach = shoubeiQueryModel.attach;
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
                        // Non-shoubei settings store the sale id, with the typed order number as
                        // OutTradeNo.
                        unionPayRetailEntry.SheetId = paymentFormInfo.SaveRetail.Id;
                        unionPayRetailEntry.OutTradeNo = OtherScanCodeConfirmation.confirmationOrderId;
                        // The amount is kept in hundredths, so 12.34 gives "1234". Convert.ToInt32
                        // rounds half to even, so 12.345 becomes 1234.5 and then 1234.
                        unionPayRetailEntry.PayAmt = (Convert.ToInt32(Convert.ToDecimal(paymentFormInfo.TheOweAmt) * 100)).ToString();
                        unionPayRetailEntry.BusinessId = "";
                        unionPayRetailEntry.ThirdPartyId = PayOtherScanCode.payType.ToString();
                        list.Add(unionPayRetailEntry);
                        rb.InsertUnionPayRetailStr(list);
                    }
                    // Success is marked only after the insert, so a throwing insert never lets the
                    // form report OK.
                    isPaySuccess = true;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return true;
                }
                else
                {
                    // Closing the confirmation dialog without OK is handled like declining: the
                    // input is reset and false is returned.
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
            // Wired up by the designer. The Escape key reaches OnCloseKeyAction through
            // ProcessCmdKey as well.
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
            // Puts the single entry into a one-element list for InsertUnionPayRetailStr.
            RetailBLL rb = new RetailBLL();
            List<UnionPayRetailEntry> list = new List<UnionPayRetailEntry>();
            list.Add(unionPayRetailEntry);
            rb.InsertUnionPayRetailStr(list);
        }
        #endregion
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations for this terminal. Callers read the int result (1
    /// or -1) and then the msg field of the parameter object they passed in.
    /// </summary>
    public class Km_UnionPayxdls : Km_UnionPayClass
    {
        public static string UnionType = "XDLS:新大陆API统一接入V1.8.3*Km_UnionPayxdls";


        /// <summary>
        /// Holds the endpoint of the request being built. Every operation, including each polling
        /// call in SearchPayState, overwrites it before use, so its value only matters inside a
        /// single call.
        /// </summary>
        string url = "";
        /// <summary>
        /// 系统全局设置
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Set at the top of every operation and of SearchPayState. CheckOrder has no parameter
        /// object of its own and writes its result here, so it depends on the sale having set this
        /// field first.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        //socket接口参数
        [DllImport("PortComm.dll", EntryPoint = "SetCommParam", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetCommParam(int nCommPort, int nBps, int nTimeout);
        /// <summary>
        /// Both StringBuilders are marshalled as ANSI character buffers. The native side writes its
        /// reply into the response buffer, which is limited by the capacity its caller gives it:
        /// 5000 in every method here. A negative return value is treated as a transport failure
        /// before the reply is read.
        /// </summary>
        [DllImport("PortComm.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTrans(StringBuilder request, StringBuilder response);
        /// <summary>
        /// Runs a sale. It picks the card ("acquire") or scan channel, sends the amount and a fresh
        /// order number, and treats "00" as approved. "CL" starts polling by the same order number,
        /// and any other code is a failure. Exceptions from the native call, JSON parsing or
        /// missing keys inside the try are turned into -1 with the message in msg.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string line = "";
            string Parms = "";
            string scanCode = "";
            _auo_param = auo_param;
            #region 1.测试PortComm.dll是否存在
            string PortCommPath = System.Environment.CurrentDirectory + "\\PortComm.dll";
            // The library is looked for in the current directory. Returning early here keeps a
            // missing library from surfacing only as a load exception at the first BankTrans call.
            if (!File.Exists(PortCommPath))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            #endregion

            #region 2.是否使用微信，支付宝支付
            // MobilePay is parsed as an integer. Values below 2 skip the payment-way dialog and
            // leave line empty, so the card channel is used. A non-numeric value makes int.Parse
            // throw here, outside the try block, so the exception reaches the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway KmPayway = new Km_UnionPayway(_auo_param);
                KmPayway.ShowDialog();
                line = KmPayway.Returns;
            }
            #endregion

            string MachineNo = _auo_param.CashNo.Trim();
            string OperNo = _auo_param.OperNo.Trim();
            // Merchant order number: cash register number, operator number, the 14-digit
            // yyyyMMddHHmmss time, then FlowNo padded or cut to six digits. For example, FlowNo
            // "37" gives "00000037", length 8, Substring(2, 6) = "000037". FlowNo "1234567" gives
            // a 13-character string, and Substring(7, 6) = "234567" keeps the last six.
            string outOrderNo = MachineNo + OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // The amount is sent in minor units: 12.34 becomes 1234. It is rounded to a whole
            // number, so a binary rounding error cannot leave a fraction.
            double M = Math.Round(_auo_param.SaleMoney * 100);
            string amount = M.ToString();//金额， 唯一参数
            // Only the exact caption returned by the payment-way dialog selects the scan channel.
            // Any other return, including an empty one, falls through to the card channel.
            if (line == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo queryCode = new Km_UnionPaywayInfo("W");
                queryCode.ShowDialog();
                // An empty return from the code dialog is taken as a cancel and ends the sale with
                // -1 before anything is sent.
                scanCode = queryCode.Returns;
                if (scanCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
                // The scan request also carries a fixed body text and the scanned code as payCode.
                // The card request below sends only operator, order number and amount.
                Parms = "channelId=scan&operatorNo=" + _auo_param.OperNo.Trim() + "&outOrderNo=" + outOrderNo + "&amount=" + amount + "&body=扫码支付&payCode=" + scanCode;
            }
            else
            {
                Parms = "channelId=acquire&operatorNo=" + _auo_param.OperNo.Trim() + "&outOrderNo=" + outOrderNo + "&amount=" + amount;
            }

            url = "payment://com.newland.pospp/payment";
            string request = url + "?" + Parms;
            StringBuilder Request, Response;
            Request = new StringBuilder(request);
            Response = new StringBuilder(5000);
            long b = 0;
            try
            {

                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Sale 传入参数：" + request.ToString(), null);
                // The call is synchronous: this thread waits until the native function returns
                // with the reply in Response.
                b = BankTrans(Request, Response);
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Sale 返回值：" + Response.ToString(), null);             
                if(b < 0)
                {
                    _auo_param.msg = "银联交易失败！返回值："+b.ToString();
                    Km_Log.WriteLog("银联交易失败！返回值：" + b.ToString(), "", null);
                    return -1;
                }
                //得到上次有个})截取一下
                string jsonData = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                // The raw reply is passed through UnionPay_Xsubs with '}' and 1, and a closing
                // brace is appended before parsing. The JObject indexer returns null for an absent
                // key, so a reply without responseCode or message throws on ToString and ends in
                // the catch block.
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonData);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("消费 响应码：" + responseCode + ";描述：" + message, "", null);
                // Only "00" and "CL" continue. Every other code fails immediately with the code
                // and message copied into msg.
                if (responseCode != "00" && responseCode != "CL")
                {
                    _auo_param.msg = "消费失败！响应码:" + responseCode + ";错误描述：" + message;
                    return -1;
                }
                if (responseCode == "CL")
                {
                    //如果是超时，立即查询，查十二次，每次间隔2秒
                    for (var i = 1; i < 13; i++)
                    {
                        // The two-second wait comes before each query, so the first query is sent
                        // two seconds after the "CL" reply. Twelve rounds wait at least 24 seconds
                        // in total.
                        System.Threading.Thread.Sleep(1000 * 2);
                        // The loop counter is passed as text only to label log lines and messages.
                        // The query uses this sale's own outOrderNo, so it asks about the same
                        // transaction. A result of 0 means still pending and continues the loop.
                        b = SearchPayState(i + "", _auo_param, outOrderNo);
                        if (b == 1)
                        {
                            return 1;
                        }
                        else if (b == -1)
                        {
                            return -1;
                        }
                    }
                    //其它就是还是没查实成功，走人工确认
                    Km_Log.WriteLog("消费查询超时，走人工确认！", "", null);
                    // Reached only after twelve pending answers. The cashier's decision in the
                    // dialog becomes the sale result.
                    return CheckOrder(outOrderNo, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");

                }

                //如果是00的情强
                string referenceNo = jsonObj["referenceNo"].ToString();
                // Both numbers are read only to be logged. If either key is missing, the null
                // indexer result throws on ToString and the catch returns -1.
                string voucherNo = jsonObj["voucherNo"].ToString();

                _auo_param.msg = "消费成功！";
                Km_Log.WriteLog("消费成功 平台流水号：" + referenceNo + ";交易流水号：" + voucherNo, "", null);
                return 1;
            }
            catch (Exception ext)
            {
                // One handler covers the native call, the parsing, the polling loop and the
                // manual-confirmation dialog. Every exception among them becomes -1 with the
                // exception text in msg.
                string errMsg = "UnionPay_sale 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }

        

        /// <summary>
        /// The void goes through BankTrans like the other terminal requests. Only the
        /// original voucher number entered by the cashier identifies the transaction to be voided.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // The void has no payment-way selection. Only the library check and the voucher dialog
            // come before the request.
            _auo_param = auo_param;
            #region 1.测试PortComm.dll是否存在//微信，支付宝都不需特殊处理
            string PortCommPath = System.Environment.CurrentDirectory + "\\PortComm.dll";
            if (!File.Exists(PortCommPath))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            #endregion

            _auo_param.RetType = "撤销交易";
            // RetType is set before the dialog is built, and the dialog receives a field-spec
            // string. After it closes, OrgSerialNo holds the voucher number the cashier entered.
            // The void sends no amount.
            Km_UnionRetMemoBankForm_new retBank = new Km_UnionRetMemoBankForm_new(_auo_param,"原交易流水号_30/");
            retBank.ShowDialog();
            // An empty OrgSerialNo is taken as the cashier cancelling, and nothing is sent.
            if (retBank.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联撤销操作";
                return -1;
            }           
            // The void gets its own new order number, built the same way as in the sale. The
            // original transaction is identified only by oriVoucherNo.
            string outOrderNo = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            double M = _auo_param.SaleMoney * 100;
            string parms = "operatorNo=" + _auo_param.OperNo.Trim() + "&outOrderNo=" + outOrderNo + "&oriVoucherNo=" + (retBank.OrgSerialNo ?? "");
            url = "payment://com.newland.pospp/paymentVoid";
            string request = url + "?" + parms;
            
            Km_Log.WriteLog("撤销 请求地址：" + request, "", null);
            try
            {
                StringBuilder Response = new StringBuilder(5000);
                // The native return value is not stored here, so the outcome rests only on the
                // parsed reply's responseCode.
                BankTrans(new StringBuilder(request), Response);
                string respnse = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                Km_Log.WriteLog("撤销 银行返回=====>：" + respnse, "", null);
                var jsonObj = JsonConvert.DeserializeObject<JObject>(respnse);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("撤销 响应码：" + responseCode + ";描述：" + message, "", null);

                // Only "00" counts as success. A "CL" reply is reported as a failure like any
                // other code, with no polling.
                if (responseCode != "00")
                {
                    _auo_param.msg = "撤销失败！响应码:" + responseCode + ";错误描述：" + message;
                    return -1;
                }
                _auo_param.msg = "撤销成功！";
                Km_Log.WriteLog("撤销成功!", "", null);
                return 1;
            }
            catch(Exception ext)
            {
                string errMsg = "UnionPay_Recall 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
            
        }

        /// <summary>
        /// Runs a refund. Scan refunds name the original order number; card refunds name the
        /// original reference number and transaction time. Both send the amount in minor units and
        /// a new order number, and only "00" counts as success.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string line = "";
            string Parms = "";
            string scanCode = "";
            string ChannelId = "";
            #region 1.测试PortComm.dll是否存在
            string PortCommPath = System.Environment.CurrentDirectory + "\\PortComm.dll";
            if (!File.Exists(PortCommPath))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            #endregion

            #region 2.是否使用微信，支付宝支付
            // Same payment-way selection as the sale. A MobilePay value below 2 always leads to
            // the card refund branch.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway KmPayway = new Km_UnionPayway(_auo_param);
                KmPayway.ShowDialog();
                line = KmPayway.Returns;
            }
            #endregion

            string outOrderNo = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // Rounded like the sale amount, so 12.34 becomes "1234" without a stray fraction.
            string amount = Math.Round(_auo_param.SaleMoney * 100).ToString();
            if (line == "微信支付宝(F2)")
            {
                ChannelId = "scan";
                // The code dialog is built with "D" rather than the "W" the sale uses. Its return
                // is sent as oriOutOrderNo, the order number of the original scan payment.
                Km_UnionPaywayInfo queryCode = new Km_UnionPaywayInfo("D");
                queryCode.ShowDialog();
                scanCode = queryCode.Returns;
                if (scanCode == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作！";
                    return -1;
                }
                Parms = "channelId=" + ChannelId + "&operatorNo=" + _auo_param.OperNo.Trim() + "&outOrderNo=" + outOrderNo + "&amount=" + amount + "&oriOutOrderNo=" + scanCode;
            }
            else
            {
                //银行卡退货需要输入原参考号和原交易时间
                ChannelId = "acquire";
                // RetType is set only while the dialog is open and cleared right after it closes,
                // so later dialogs do not see the refund type.
                _auo_param.RetType = "退货"; 
                Km_UnionRetMemoBankForm_new retBank = new Km_UnionRetMemoBankForm_new(_auo_param,"原系统参考号_12/原交易日期_14");
                retBank.ShowDialog();
                _auo_param.RetType = "";
                // Cancellation is detected through Returns here, whereas the void and reprint
                // check OrgSerialNo.
                if (retBank.Returns == "")
                {
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }
                // The dialog reuses its fields: OrgSerialNo carries the original reference number,
                // and OrgAuthId carries the original transaction time sent as oriTransTime.
                Parms = "channelId=" + ChannelId + "&operatorNo=" + _auo_param.OperNo.Trim() + "&outOrderNo=" + outOrderNo + "&amount=" + amount + "&oriReferenceNo=" + retBank.OrgSerialNo + "&oriTransTime=" + retBank.OrgAuthId;
            }

            url = "payment://com.newland.pospp/refund";
            string request = url + "?" + Parms;
            StringBuilder Request, Response;
            Request = new StringBuilder(request);
            Response = new StringBuilder(5000);
            long b = 0;
            try
            {
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Return 传入参数：" + request.ToString(), null);
                b = BankTrans(Request, Response);
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Return 返回值：" + Response.ToString(), null);
                if (b < 0)
                {
                    _auo_param.msg = "银联交易失败！返回值：" + b.ToString();
                    Km_Log.WriteLog("银联交易失败！返回值：" + b.ToString(), "", null);
                    return -1;
                }
                //得到上次有个})截取一下 20170421
                string jsonData = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonData);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("退货 响应码：" + responseCode + ";描述：" + message, "", null);
                // A refund succeeds only on "00". There is no "CL" polling.
                if (responseCode != "00")
                {
                    _auo_param.msg = "退货失败！响应码:" + responseCode + ";错误描述：" + message;
                    return -1;
                }
                _auo_param.msg = "退货成功！";
                return 1;
            }
            catch (Exception ext)
            {
                string errMsg = "UnionPay_Return 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        /// <summary>
        /// Requests settlement for the chosen channel. The request carries nothing but channelId,
        /// so the amount and order number built below are not sent.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ChannelId = "";
            string line = "";
            #region 1.测试PortComm.dll是否存在
            string PortCommPath = System.Environment.CurrentDirectory + "\\PortComm.dll";
            if (!File.Exists(PortCommPath))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            #endregion

            #region 2.是否使用微信，支付宝支付
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway KmPayway = new Km_UnionPayway(_auo_param);
                KmPayway.ShowDialog();
                line = KmPayway.Returns;
            }

            // Settlement and reprint test for the same F2 caption that sale and refund use to
            // choose the scan channel.
            if (line == "微信支付宝(F2)")
            {
                ChannelId = "scan";
            }
            else
            {
                ChannelId = "acquire";
            }
            #endregion
            string Parms = "";
            string MachineNo = _auo_param.CashNo.Trim();
            string OperNo = _auo_param.OperNo.Trim();
            string outOrderNo = MachineNo + OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            double M = _auo_param.SaleMoney * 100;
            string amount = M.ToString();//金额， 唯一参数
            url = "payment://com.newland.pospp/settle";
            // The settle endpoint gets the channel alone: "channelId=scan" or "channelId=acquire".
            Parms = "channelId=" + ChannelId;
            string request = url + "?" + Parms;
            StringBuilder Request, Response;
            Request = new StringBuilder(request);
            Response = new StringBuilder(5000);
            long b = 0;
            try
            {
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Settle 传入参数：" + request.ToString(), null);
                b = BankTrans(Request, Response);
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Settle 返回值：" + Response.ToString(), null);
                if (b < 0)
                {
                    _auo_param.msg = "银联交易失败！返回值：" + b.ToString();
                    Km_Log.WriteLog("银联交易失败！返回值：" + b.ToString(), "", null);
                    return -1;
                }
                //得到上次有个})截取一下
                string jsonData = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonData);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("结算 响应码：" + responseCode + ";描述：" + message, "", null);
                // Only "00" is accepted. On success the reply must also contain referenceNo and
                // voucherNo, or the reads below throw into the catch.
                if (responseCode != "00")
                {
                    _auo_param.msg = "结算失败！响应码:" + responseCode + ";错误描述：" + message;
                    return -1;
                }

                //如果是00的情强
                string referenceNo = jsonObj["referenceNo"].ToString();
                string voucherNo = jsonObj["voucherNo"].ToString();

                _auo_param.msg = "结算成功！";
                Km_Log.WriteLog("结算成功 平台流水号：" + referenceNo + ";交易流水号：" + voucherNo, "", null);
                return 1;
            }
            catch (Exception ext)
            {
                string errMsg = "UnionPay_Settle 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        /// <summary>
        /// Reprints a receipt. The cashier chooses the channel and enters the original voucher
        /// number; the request sends only those two values.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ChannelId = "";
            string line = "";
            #region 1.测试PortComm.dll是否存在
            string PortCommPath = System.Environment.CurrentDirectory + "\\PortComm.dll";
            if (!File.Exists(PortCommPath))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            #endregion

            #region 2.是否使用微信，支付宝支付
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway KmPayway = new Km_UnionPayway(_auo_param);
                KmPayway.ShowDialog();
                line = KmPayway.Returns;
            }

            // Same channel choice as settlement. Without the exact F2 caption the card channel is
            // used.
            if (line == "微信支付宝(F2)")
            {
                ChannelId = "scan";
            }
            else
            {
                ChannelId = "acquire";
            }
            #endregion
            
            //输入原交易流水号，对应原交易中的交易流水号
            _auo_param.RetType = "重打印";
            // Uses the same field-spec string as the void. OrgSerialNo becomes oriVoucherNo, and
            // an empty value means the cashier cancelled.
            Km_UnionRetMemoBankForm_new retBank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_30/");
            retBank.ShowDialog();
            if (retBank.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }
        
            string MachineNo = _auo_param.CashNo.Trim();
            string OperNo = _auo_param.OperNo.Trim();
            string outOrderNo = MachineNo + OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            double M = _auo_param.SaleMoney * 100;
            string amount = M.ToString();//金额， 唯一参数
            url = "payment://com.newland.pospp/reprint";
            // Only channelId and oriVoucherNo are sent. The order number and amount built above do
            // not reach the request.
            string Parms = "channelId=" + ChannelId+"&oriVoucherNo="+retBank.OrgSerialNo;
            string request = url + "?" + Parms;
            StringBuilder Request, Response;
            Request = new StringBuilder(request);
            Response = new StringBuilder(5000);
            long b = 0;
            try
            {
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Reprint 传入参数：" + request.ToString(), null);
                b = BankTrans(Request, Response);
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Reprint 返回值：" + Response.ToString(), null);
                if (b < 0)
                {
                    _auo_param.msg = "银联交易失败！返回值：" + b.ToString();
                    Km_Log.WriteLog("银联交易失败！返回值：" + b.ToString(), "", null);
                    return -1;
                }
                //得到上次有个})截取一下 20170421
                string jsonData = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonData);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("重打印响应码：" + responseCode + ";描述：" + message, "", null);
                // Only "00" is accepted. As in the other success paths, referenceNo and voucherNo
                // must be present in the reply.
                if (responseCode != "00")
                {
                    _auo_param.msg = "重打印失败！响应码:" + responseCode + ";错误描述：" + message;
                    return -1;
                }

                //如果是00的情强
                string referenceNo = jsonObj["referenceNo"].ToString();
                string voucherNo = jsonObj["voucherNo"].ToString();

                _auo_param.msg = "重打印成功！";
                Km_Log.WriteLog("重打印成功 平台流水号：" + referenceNo + ";交易流水号：" + voucherNo, "", null);
                return 1;

            }
            catch (Exception ext)
            {
                string errMsg = "UnionPay_Reprint 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        /// <summary>
        /// Looks up one scan-channel order by the order number the cashier enters. It is refused
        /// outright when MobilePay is below 2, and success only reports the result in msg and the
        /// log.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;           
            string scanCode = "";
            #region 1.测试PortComm.dll是否存在
            string PortCommPath = System.Environment.CurrentDirectory + "\\PortComm.dll";
            if (!File.Exists(PortCommPath))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }
            #endregion
            #region 2.仅支持微信支付宝流水查询
            // Values 0 and 1 end here with a message. A non-numeric value throws from int.Parse
            // outside the try block.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请联系商务授权开通移动支付！";
                return -1;
            }
            // The dialog's return is used as the original merchant order number. An empty return
            // cancels before any request is sent.
            Km_UnionPaywayInfo queryCode = new Km_UnionPaywayInfo("D");
            queryCode.ShowDialog();
            scanCode = queryCode.Returns;
            if (scanCode == "")
            {
                _auo_param.msg = "取消微信支付宝查询流水操作！";
                return -1;
            }
            #endregion

            string Parms = "";
            string MachineNo = _auo_param.CashNo.Trim();
            string OperNo = _auo_param.OperNo.Trim();
            string outOrderNo = MachineNo + OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            double M = _auo_param.SaleMoney * 100;
            string amount = M.ToString();//金额， 唯一参数
            url = "payment://com.newland.pospp/queryOrder";
            // The query takes only oriOutOrderNo. The outOrderNo and amount built above are not
            // part of it.
            Parms = "oriOutOrderNo=" + scanCode;
            string request = url + "?" + Parms;
             StringBuilder Request, Response;
            Request = new StringBuilder(request);
            Response = new StringBuilder(5000);
            long b = 0;
            try
            {
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Search_Sale 传入参数：" + request.ToString(), null);
                b = BankTrans(Request, Response);
                Km_Log.WriteLog("UnionPay", "XDLS.UnionPay_Search_Sale 返回值：" + Response.ToString(), null);
                if (b < 0)
                {
                    _auo_param.msg = "银联交易失败！返回值：" + b.ToString();
                    Km_Log.WriteLog("银联交易失败！返回值：" + b.ToString(), "", null);
                    return -1;
                }
                //得到上次有个})截取一下
                string jsonData = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonData);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("查询流水响应码：" + responseCode + ";描述：" + message, "", null);
                // Any code other than "00", including "CL", is reported as a query failure.
                if (responseCode != "00")                
                {
                    _auo_param.msg = "查询流水失败！响应码:" + responseCode + ";错误描述：" + message;
                    return -1;
                }

                //如果是00的情强
                string referenceNo = jsonObj["referenceNo"].ToString();
                string voucherNo = jsonObj["voucherNo"].ToString();

                _auo_param.msg = "查询流水成功！";
                Km_Log.WriteLog("查询流水成功 平台流水号：" + referenceNo + ";交易流水号：" + voucherNo, "", null);
                return 1;

            }
            catch (Exception ext)
            {
                string errMsg = "UnionPay_Search_Sale 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        /// <summary>
        /// 对超时交易查询
        /// </summary>
        /// <param name="i"></param>
        /// <param name="auo_param"></param>
        /// <param name="oriOutOrderNo">原交易商户订单号</param>
        /// <returns>-1时退出，0为失败不退出，1则成功退出</returns>
        private int SearchPayState(string i,Km_UnionPayParm auo_param, string oriOutOrderNo)
        {
            // Overwrites the shared field with the same object the sale passed in, so messages set
            // here are what the sale's caller sees.
            _auo_param = auo_param;

            string MachineNo = _auo_param.CashNo.Trim();
            string OperNo = _auo_param.OperNo.Trim();
            string outOrderNo = MachineNo + OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            double M = _auo_param.SaleMoney * 100;
            string amount = M.ToString();//金额， 唯一参数
            url = "payment://com.newland.pospp/queryOrder";
            // Queries by the original sale's order number passed in, not by the number generated
            // above, so every polling round asks about the same transaction.
            string Parms = "oriOutOrderNo=" + oriOutOrderNo;
            string request = url + "?" + Parms;
            StringBuilder Request, Response;
            Request = new StringBuilder(request);
            Response = new StringBuilder(5000);
            long b = 0;
            try
            {
                Km_Log.WriteLog("UnionPay", "XDLS.第"+i+"次调用查询接口 传入参数：" + request.ToString(), null);
                b = BankTrans(Request, Response);
                Km_Log.WriteLog("UnionPay", "XDLS.第"+i+"次调用查询接口 返回值：" + Response.ToString(), null);
                // A negative native return ends the polling loop at once with -1 instead of
                // counting as one more pending round.
                if (b < 0)
                {
                    _auo_param.msg = "第"+i+"次银联交易失败！返回值：" + b.ToString();
                    Km_Log.WriteLog("第"+i+"次银联交易失败！返回值：" + b.ToString(), "", null);
                    return -1;
                }
                //得到上次有个})截取一下
                string jsonData = UnionPay_Xsubs(Response.ToString(), '}', 1) + "}";
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(jsonData);
                string responseCode = jsonObj["responseCode"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("第"+i+"次查询流水响应码：" + responseCode + ";描述：" + message, "", null);
                // "CL" means the result is still unknown. Returning 0 without setting msg lets the
                // sale's loop wait and ask again.
                if (responseCode == "CL")
                {                  
                    return 0;
                }
                // Any other non-"00" code is final. It returns -1 with the round number in msg,
                // and the sale returns that -1 at once.
                if (responseCode != "00")
                {
                    _auo_param.msg = "第"+i+"次查询流水失败！响应码:" + responseCode + ";错误描述：" + message;
                    Km_Log.WriteLog("第"+i+"次查询流水失败！响应码:" + responseCode + ";错误描述：" + message, "", null);
                    return -1;
                }
                //如果是00的情强
                string referenceNo = jsonObj["referenceNo"].ToString();
                string voucherNo = jsonObj["voucherNo"].ToString();
                
                Km_Log.WriteLog("第"+i+"次查询流水成功 平台流水号：" + referenceNo + ";交易流水号：" + voucherNo, "", null);
                // Returns 1 without changing msg, so the sale's caller receives 1 with whatever
                // msg already held.
                return 1;

            }
            catch (Exception ext)
            {
                string errMsg = "第"+i+"次SearchPayState 返回数据：异常:" + ext.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }
        /// <summary>
        /// Shows a dialog with ErrMsg and lets the cashier decide the outcome of an unresolved
        /// transaction. Union_Result true gives 1 and records the order number from the dialog;
        /// anything else gives -1. Only ErrMsg is used: order_no and trade_type do not affect the
        /// result.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher fm = new FrmEndOrderByCasher(ErrMsg);
            fm.ShowDialog();
            // Only an explicit true counts as confirmed. Closing the dialog any other way leads to
            // the failure branch.
            if (fm.Union_Result == true)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                string RunFile = Km_Log.AppDir + "\\ kmprintfile.txt";

                // CardNo receives a fixed manual-confirmation prefix followed by the order number
                // typed in the dialog, so the caller can tell this result from a terminal-approved
                // sale.
                _auo_param.CardNo = "人工确认" + fm.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
    }
}

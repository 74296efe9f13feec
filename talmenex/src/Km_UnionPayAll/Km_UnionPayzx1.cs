/*
 * Drives a POS terminal connected over a serial link through a native library, offering sale,
 * void, refund, settlement and transaction-query operations as overrides of Km_UnionPayClass. Each
 * method stores the passed parameter object and checks that the library file exists in the working
 * directory. It gathers any extra input through modal dialogs, builds a JSON request by string
 * concatenation or a dictionary, then calls DLLInitPos, DLLIsPosReady and DLLDoTrade in that
 * order. The terminal's reply is flattened into plain JSON, parsed with Newtonsoft and judged by
 * its resultCode. Handled outcomes are reported as 1 for success or -1 for failure, with the
 * reason left in the parameter's msg.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override repeats the same three native steps and the same reply handling, so a change
    /// to initialisation, the ready check or reply parsing has to be made in every method.
    /// </summary>
    public class Km_UnionPayzx1 : Km_UnionPayClass
    {
        //{"transName":"SIGN_IN","orderNo":"070118165419","isSpecialMerch":"0",
        //"ver":"1.0.0.0","resultData":"{\"settle_date\":\"0128\",\"settle_time\":\"155033\"}","resultMsg":"交易成功","resultCode":"AAAAAAA"}
        //{"transName":"SALE","orderNo":"070119232350","isSpecialMerch":"0","track2Data":"",
        //"ver":"1.0.0.0","resultData":"{\"amount\":\"1\",\"cardSeqNo\":\"1\",\"expDate\":\"3012\",\"cardNo\":\"4954********7022\",\"refNo\":\"606277773926\",\"centerTraceNo\":\"830840\",\"authId\":\"263S52\",\"traceNo\":\"000090\"}","resultMsg":"交易成功","resultCode":"AAAAAAA"}
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Opens the terminal link; a false result stops the operation before any request is sent,
        /// with a message pointing at the serial connection or the receiving app on the terminal.
        /// </summary>
        [DllImport("CiticComPosDll.dll",
                        EntryPoint = "DLLInitPos",
                        CharSet = CharSet.Ansi,
                        CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLLInitPos();

        /// <summary>
        /// Asked right after DLLInitPos; false means the terminal is not ready, and the operation
        /// ends with -1.
        /// </summary>
        [DllImport("CiticComPosDll.dll",
                        EntryPoint = "DLLIsPosReady",
                        CharSet = CharSet.Ansi,
                        CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLLIsPosReady();

        /// <summary>
        /// Sends the JSON request in inputData and has the native side write its JSON reply into
        /// outputData, whose capacity is set by the caller beforehand; the methods below judge the
        /// outcome from the reply text, not from the returned bool.
        /// </summary>
        [DllImport("CiticComPosDll.dll",
                        EntryPoint = "DLLDoTrade",
                        CharSet = CharSet.Ansi,
                        CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLLDoTrade(StringBuilder inputData, StringBuilder outputData);

        /// <summary>
        /// Runs a purchase for SaleMoney. When MobilePay parses to 5 or more, the payment-way
        /// dialog chooses between card and scan; otherwise the sale is always a card swipe.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //支付交易
            string strOp = "";
            string strTran = "";
            // Stored on the instance so every failure branch below can write its text into msg on
            // the very object the caller passed in.
            _auo_param = auo_param;
            // The check uses Environment.CurrentDirectory, so the library has to be in the
            // process's working directory for the method to go on, even if it sits beside the
            // executable.
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\CiticComPosDll.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + @"目录下未找到动态库文件CiticComPosDll.dll!";
                return -1;
            }
            //是否移动支付
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {

                // The MobilePay parse above runs outside the try block, so a null or non-numeric
                // MobilePay throws to the caller instead of producing -1.
                Km_UnionPayway zx = new Km_UnionPayway(_auo_param);
                zx.ShowDialog();
                strOp = zx.Returns;
            }

            strTran = "刷卡消费";
            // Only the exact text 微信支付宝(F2) switches to a scan payment; any other dialog result,
            // including an empty one, keeps the card swipe.
            if (strOp == "微信支付宝(F2)")
            {
                strTran = "扫码支付";
            }

            // Builds a 14-digit yyyyMMddHHmmss stamp plus the last six characters of FlowNo,
            // left-padded with zeros: FlowNo "123" gives "000000123", and Substring(3, 6) yields
            // "000123"; FlowNo "12345678" gives "00000012345678", and Substring(8, 6) yields
            // "345678".
            string merchantTxnNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // sessionId comes from a separate DateTime.Now call, so near a second boundary it can
            // differ from the time inside merchantTxnNo. Amount is formatted with two decimals,
            // e.g. 12.5 becomes "12.50". Values are pasted in as they are, so a quote character
            // inside any of them would break the JSON.
            string strJson = "{\"sessionId\":\"" + DateTime.Now.ToString("HHmmss") + "\",\"transData\":[{\"isSpecialMerch\":\"0\",\"merchantTxnNo\":\"" +
                merchantTxnNo + "\",\"amount\":\"" + _auo_param.SaleMoney.ToString("0.00") + "\"}],\"transName\":\"" + strTran + "\"}";

            StringBuilder inputData = new StringBuilder(strJson);
            // Reply buffer for DLLDoTrade; its capacity, not its current length, bounds how much
            // the native side can write.
            StringBuilder outputData = new StringBuilder(2024);

            try
            {
                //第1步：流水初始化
                if (DLLInitPos() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！", null);
                    _auo_param.msg = "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！";
                    return -1;
                }

                //第2步：POS状态检查
                if (DLLIsPosReady() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLIsPosReady 检查POS状态失败：未就绪！", null);
                    _auo_param.msg = "调用 DLLIsPosReady 检查POS状态失败：未就绪！";
                    return -1;
                }

                //第3步：消费交易
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Sale 传入参数：" + inputData.ToString(), null);
                // Logging before and after the call keeps the raw exchange on record even when the
                // parsing below fails.
                DLLDoTrade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Sale 传出参数：" + outputData.ToString(), null);

                // An empty or all-whitespace reply counts as a failure and is not parsed.
                if (outputData.ToString().Trim().Length <= 0)
                {
                    _auo_param.msg = "消费交易失败：银联无返回参数信息！";
                    return -1;
                }

                // The reply nests resultData as a quoted JSON string. Removing newlines and
                // spaces, cutting after the last '}', unquoting the braces and dropping
                // backslashes turns "resultData":"{\"amount\":\"1\"}" into
                // "resultData":{"amount":"1"} so that it parses as an object. Spaces inside text
                // values such as resultMsg are removed as well.
                string strJson1 = outputData.ToString().Replace("\n", "");
                strJson1 = strJson1.Replace(" ", "");
                // Drops anything after the last closing brace. If the reply has no '}' at all, the
                // string becomes empty, and the resultCode lookup that follows ends in the catch
                // block.
                strJson1 = strJson1.Substring(0, strJson1.LastIndexOf("}") + 1);
                strJson1 = strJson1.Replace("\"{", "{");
                strJson1 = strJson1.Replace("}\"", "}");
                strJson1 = strJson1.Replace("\\", "");

                Km_Log.WriteLog("UnionPay", "转化格式后的串：" + strJson1, null);
                // A parse error, or a reply without resultCode or resultMsg, throws here or just
                // below and is turned into -1 by the catch.
                JObject o = JsonConvert.DeserializeObject<JObject>(strJson1);

                string ret1 = o["resultCode"].ToString();
                // Any code other than AAAAAAA is treated as a refusal, and the code and resultMsg
                // are both reported.
                if (ret1 != "AAAAAAA")
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString(), null);
                    _auo_param.msg = "消费交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString();
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "消费成功", null);
                return 1;
            }
            catch (Exception err)
            {
                // Catches failures from the native calls and from malformed replies; the message
                // is logged and prefixed for msg, and the caller still gets -1.
                string str = "UnionPay_Sale 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// Voids an earlier card transaction, identified by the original trace number the operator
        /// enters in the memo dialog; no amount goes into this request.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //撤销交易
            string strOp = "";
            string strTran = "";
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\CiticComPosDll.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + @"目录下未找到动态库文件CiticComPosDll.dll!";
                return -1;
            }
            strTran = "刷卡撤销";

            // RetType tells the memo form which operation it is serving while it is shown; it is
            // cleared straight after, so the shared parameter object does not carry the mode into
            // later calls.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new fb = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            fb.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator cancelled, so nothing is sent to the terminal.
            if (fb.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            // The number read by the form is sent as oldTrace in the request.
            strOp = fb.OrgSerialNo;

            // Same merchantTxnNo scheme as in UnionPay_Sale: a timestamp plus the last six
            // zero-padded characters of FlowNo.
            string merchantTxnNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string strJson = "{\"sessionId\":\"" + DateTime.Now.ToString("HHmmss") +
                             "\",\"transData\":[{\"isSpecialMerch\":\"0\",\"merchantTxnNo\":\"" + merchantTxnNo + "\",\"oldTrace\":\"" + strOp + "\"}],\"transName\":\"" + strTran + "\"}";

            StringBuilder inputData = new StringBuilder(strJson);
            StringBuilder outputData = new StringBuilder(2024);

            try
            {
                //第1步：流水初始化
                if (DLLInitPos() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！", null);
                    _auo_param.msg = "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！";
                    return -1;
                }

                //第2步：POS状态检查
                if (DLLIsPosReady() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLIsPosReady 检查POS状态失败：未就绪！", null);
                    _auo_param.msg = "调用 DLLIsPosReady 检查POS状态失败：未就绪！";
                    return -1;
                }

                //第3步：撤销交易
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Recall 传入参数：" + inputData.ToString(), null);
                DLLDoTrade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Recall 传出参数：" + outputData.ToString(), null);

                if (outputData.ToString().Trim().Length <= 0)
                {
                    _auo_param.msg = "撤销交易失败：银联无返回参数信息！";
                    return -1;
                }

                // Same flattening as in UnionPay_Sale, so the nested resultData parses as an
                // object.
                string strJson1 = outputData.ToString().Replace("\n", "");
                strJson1 = strJson1.Replace(" ", "");
                strJson1 = strJson1.Substring(0, strJson1.LastIndexOf("}") + 1);
                strJson1 = strJson1.Replace("\"{", "{");
                strJson1 = strJson1.Replace("}\"", "}");
                strJson1 = strJson1.Replace("\\", "");
                Km_Log.WriteLog("UnionPay", "转化格式后的串：" + strJson1, null);

                JObject o = JsonConvert.DeserializeObject<JObject>(strJson1);

                // Only AAAAAAA counts as a completed void.
                string ret1 = o["resultCode"].ToString();
                if (ret1 != "AAAAAAA")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString(), null);
                    _auo_param.msg = "撤销交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString();
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "撤销成功", null);
                return 1;
            }
            catch (Exception err)
            {
                string str = "UnionPay_Recall 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// First asks whether to void or refund. Choosing a void hands the whole call to
        /// UnionPay_Recall with the same parameter object, so the library check and RetType
        /// handling run again there. Any other choice goes on to a refund, by scan or by card.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string strOp = "";
            string strTran = "";
            string strWxAlZfb = "";
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\CiticComPosDll.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + @"目录下未找到动态库文件CiticComPosDll.dll!";
                return -1;
            }

            Km_UnionRetTypeSelect rts = new Km_UnionRetTypeSelect();
            rts.ShowDialog();
            Km_Log.WriteLog("UnionPay", "交易选择：" + rts.Returns, null);
            // An empty choice means the selection dialog was cancelled.
            if (rts.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (rts.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            //是否移动支付
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {

                // The payment-way dialog appears only when MobilePay is 5 or more; otherwise strOp
                // stays empty and the refund takes the card branch.
                Km_UnionPayway zx = new Km_UnionPayway(_auo_param);
                zx.ShowDialog();
                strOp = zx.Returns;
            }

            //退货交易
            string merchantTxnNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string strJson = "";

            // A scan refund identifies the original payment by order number and sends the current
            // SaleMoney as the refund amount.
            if (strOp == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo wanf = new Km_UnionPaywayInfo("W1");
                wanf.ShowDialog();
                // The text returned by this dialog is used as orderNo as it stands.
                strWxAlZfb = wanf.Returns;

                strTran = "扫码退款";
                strJson = "{\"sessionId\":\"" + DateTime.Now.ToString("HHmmss") +
                    "\",\"transData\":[{\"isSpecialMerch\":\"0\",\"merchantTxnNo\":\"" + merchantTxnNo + "\",\"orderNo\":\"" + strWxAlZfb + "\",\"amount\":\"" + _auo_param.SaleMoney.ToString("0.00") + "\"}],\"transName\":\"" + strTran + "\"}";
            }
            else
            {
                strTran = "刷卡退款";
                _auo_param.RetType = "退货";
                // The second argument is the prompt spec for the memo form: here the original
                // reference number and the original date.
                Km_UnionRetMemoBankForm_new fb = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_4/");
                fb.ShowDialog();
                _auo_param.RetType = "";
                if (fb.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                // OrgSerialNo is sent as referenceNo and OrgAuthId as txnDate, together with the
                // two-decimal SaleMoney.
                strJson = "{\"sessionId\":\"" + DateTime.Now.ToString("HHmmss") + "\",\"transData\":[{\"isSpecialMerch\":\"0\",\"merchantTxnNo\":\"" + merchantTxnNo + "\"" +
                         ",\"referenceNo\":\"" + fb.OrgSerialNo + "\",\"txnDate\":\"" + fb.OrgAuthId + "\",\"amount\":\"" + _auo_param.SaleMoney.ToString("0.00") + "\"}],\"transName\":\"" + strTran + "\"}";
            }

            // From here on the flow matches the other operations: init, ready check, trade, then
            // flattening and checking of the reply.
            StringBuilder inputData = new StringBuilder(strJson);
            StringBuilder outputData = new StringBuilder(2024);

            try
            {
                //第1步：流水初始化
                if (DLLInitPos() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！", null);
                    _auo_param.msg = "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！";
                    return -1;
                }

                //第2步：POS状态检查
                if (DLLIsPosReady() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLIsPosReady 检查POS状态失败：未就绪！", null);
                    _auo_param.msg = "调用 DLLIsPosReady 检查POS状态失败：未就绪！";
                    return -1;
                }

                //第3步：退货交易
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Return 传入参数：" + inputData.ToString(), null);
                DLLDoTrade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Return 传出参数：" + outputData.ToString(), null);

                if (outputData.ToString().Trim().Length <= 0)
                {
                    _auo_param.msg = "退货交易失败：银联无返回参数信息！";
                    return -1;
                }

                // Same flattening as in UnionPay_Sale, so the nested resultData parses as an
                // object.
                string strJson1 = outputData.ToString().Replace("\n", "");
                strJson1 = strJson1.Replace(" ", "");
                strJson1 = strJson1.Substring(0, strJson1.LastIndexOf("}") + 1);
                strJson1 = strJson1.Replace("\"{", "{");
                strJson1 = strJson1.Replace("}\"", "}");
                strJson1 = strJson1.Replace("\\", "");
                Km_Log.WriteLog("UnionPay", "转化格式后的串：" + strJson1, null);

                JObject o = JsonConvert.DeserializeObject<JObject>(strJson1);

                string ret1 = o["resultCode"].ToString();
                if (ret1 != "AAAAAAA")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString(), null);
                    _auo_param.msg = "退货交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString();
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "退货成功", null);
                return 1;
            }
            catch (Exception err)
            {
                string str = "UnionPay_Return 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// Asks the terminal to settle. No dialog is shown and no transaction data is sent, only
        /// sessionId and transName.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string strTran = "";
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\CiticComPosDll.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + @"目录下未找到动态库文件CiticComPosDll.dll!";
                return -1;
            }
            //POS结算
            strTran = "结算";

            Dictionary<string, Object> jsonMap = new Dictionary<string, Object>();
            jsonMap.Add("sessionId", DateTime.Now.ToString("HHmmss"));
            jsonMap.Add("transName", strTran);

            // The request here is serialised by Json.ToJson from the dictionary rather than
            // concatenated by hand as in the other operations.
            StringBuilder inputData = new StringBuilder(Json.ToJson(jsonMap));
            StringBuilder outputData = new StringBuilder(2024);
            try
            {
                //第1步：流水初始化
                if (DLLInitPos() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！", null);
                    _auo_param.msg = "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！";
                    return -1;
                }

                //第2步：POS状态检查
                if (DLLIsPosReady() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLIsPosReady 检查POS状态失败：未就绪！", null);
                    _auo_param.msg = "调用 DLLIsPosReady 检查POS状态失败：未就绪！";
                    return -1;
                }

                //第3步：结算交易
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Settle 传入参数：" + inputData.ToString(), null);
                DLLDoTrade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Settle 传出参数：" + outputData.ToString(), null);

                if (outputData.ToString().Trim().Length <= 0)
                {
                    _auo_param.msg = "结算交易失败：银联无返回参数信息！";
                    return -1;
                }

                // Same reply flattening as the other operations before the resultCode check.
                string strJson1 = outputData.ToString().Replace("\n", "");
                strJson1 = strJson1.Replace(" ", "");
                strJson1 = strJson1.Substring(0, strJson1.LastIndexOf("}") + 1);
                strJson1 = strJson1.Replace("\"{", "{");
                strJson1 = strJson1.Replace("}\"", "}");
                strJson1 = strJson1.Replace("\\", "");
                Km_Log.WriteLog("UnionPay", "转化格式后的串：" + strJson1, null);
                JObject o = JsonConvert.DeserializeObject<JObject>(strJson1);

                string ret1 = o["resultCode"].ToString();
                if (ret1 != "AAAAAAA")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString(), null);
                    _auo_param.msg = "结算交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString();
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "结算成功", null);
                return 1;
            }
            catch (Exception err)
            {
                string str = "UnionPay_Settle 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// Queries a previous transaction through the terminal, as a scan or a card query depending
        /// on the payment-way dialog. The operator must enter a value in the memo form before
        /// anything is sent.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // 查账交易
            string strMerchantTxnNo = "";
            string strOp = "";
            string strTran = "";
            _auo_param = auo_param;
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\CiticComPosDll.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + @"目录下未找到动态库文件CiticComPosDll.dll!";
                return -1;
            }

            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway zx = new Km_UnionPayway(_auo_param);
                zx.ShowDialog();
                strOp = zx.Returns;
            }

            // Same scheme as the other operations: a yyyyMMddHHmmss stamp plus the last six
            // zero-padded characters of FlowNo.
            strMerchantTxnNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            Dictionary<string, Object> jsonMap = new Dictionary<string, Object>();
            jsonMap.Add("isSpecialMerch", "0");
            jsonMap.Add("merchantTxnNo", strMerchantTxnNo);
            //增加送消费金额，否则查询扣钱拒付会查出来为两条相同的流水，因为这个金额是8位长度，ZX有数字在金额左边，解析后变成错误的金额
            //所以这里送了金额，如传送不成功再修改解析金额位置
            jsonMap.Add("amount", _auo_param.SaleMoney.ToString("0.00"));

            if (strOp == "微信支付宝(F2)")
            {
                strTran = "扫码流水查询";
            }
            else
            {
                strTran = "刷卡流水查询";
            }

            // Set only while the memo form is open, then cleared again, as in the other
            // operations.
            _auo_param.RetType = "查流水";
            Km_UnionRetMemoBankForm_new fb = new Km_UnionRetMemoBankForm_new(_auo_param, "三方流水号_12/");
            fb.ShowDialog();
            _auo_param.RetType = "";

            // Cancelling the memo form ends the query with -1 before the terminal is touched.
            if (fb.Returns == "")
            {
                _auo_param.msg = "取消银联刷卡流水查询操作";
                return -1;
            }
            jsonMap.Add("merchantTxnNo ", strMerchantTxnNo);

            Dictionary<string, Object> tempMap = new Dictionary<string, Object>();
            tempMap.Add("sessionId", DateTime.Now.ToString("HHmmss"));
            tempMap.Add("transData ", jsonMap);
            tempMap.Add("transName ", strTran);

            // The request sent to the terminal carries sessionId, a single merchantTxnNo inside
            // transData, and transName.
            string strMerchantTxnNo1 = "{\"sessionId\":\"" + DateTime.Now.ToString("HHmmss")+ "\",\"transData\":[{\"merchantTxnNo\":\"" +
                strMerchantTxnNo + "\"}],\"transName\":\"" + strTran + "\"}";

            StringBuilder inputData = new StringBuilder(strMerchantTxnNo1);
            StringBuilder outputData = new StringBuilder(2024);

            try
            {
                //第1步：流水初始化
                if (DLLInitPos() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！", null);
                    _auo_param.msg = "调用 DLLInitPos 初始化失败：应检查串口连接或终端串口接收APP是否运行！";
                    return -1;
                }

                //第2步：POS状态检查
                if (DLLIsPosReady() == false)
                {
                    Km_Log.WriteLog("UnionPay", "调用 DLLIsPosReady 检查POS状态失败：未就绪！", null);
                    _auo_param.msg = "调用 DLLIsPosReady 检查POS状态失败：未就绪！";
                    return -1;
                }

                //第3步：消费查询
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Search_Sale 传入参数：" + inputData.ToString(), null);
                DLLDoTrade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "ZX1.UnionPay_Search_Sale 传出参数：" + outputData.ToString(), null);

                if (outputData.ToString().Trim().Length <= 0)
                {
                    _auo_param.msg = "查询交易失败：银联无返回参数信息！";
                    return -1;
                }

                string strJson1 = outputData.ToString().Replace("\n", "");
                strJson1 = strJson1.Replace(" ", "");
                strJson1 = strJson1.Substring(0, strJson1.LastIndexOf("}") + 1);
                strJson1 = strJson1.Replace("\"{", "{");
                strJson1 = strJson1.Replace("}\"", "}");
                Km_Log.WriteLog("UnionPay", "转化格式后的串：" + strJson1, null);
                JObject o = JsonConvert.DeserializeObject<JObject>(strJson1);

                // A query counts as successful only when resultCode is AAAAAAA; the returned
                // result data is not read further here.
                string ret1 = o["resultCode"].ToString();
                if (ret1 != "AAAAAAA")
                {
                    Km_Log.WriteLog("UnionPay", "流水查询交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString(), null);
                    _auo_param.msg = "流水查询交易失败：" + ret1 + ",描述:" + o["resultMsg"].ToString();
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "流水查询成功", null);
                return 1;
            }
            catch (Exception err)
            {
                string str = "UnionPay_Search_Sale 异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// The text after '*' matches this class's name, and the part before ':' is its short code.
        /// </summary>
        public static string UnionType = "ZX1:中信银行MIS-POS_V2.0*Km_UnionPayzx1";
    }

}

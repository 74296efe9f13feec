/*
 * Connects the till to a QR-code payment gateway through signed JSON POST requests for terminal
 * activation, daily check-in, scan-to-pay sale, refund and order queries. Every request method
 * follows the same path: it reads credentials from the UNIONPAY section of kmjxc.ini, builds a
 * Dictionary, serializes it with Json.ToJson, signs the JSON text plus a key with CreateMd5Sign,
 * and sends it through httpPost with a serial number and the signature in the Authorization
 * header. It then reads result_code, biz_response and data from the reply. Activation has to run
 * first, because it stores terminal_sn, terminal_key and device_id, which check-in and the
 * terminal requests read; check-in can then replace terminal_sn and terminal_key. A sale or refund
 * that comes back CREATED is settled by polling SearchPayState or SearchRefundState, and outcomes
 * reach the caller through the return code and the msg and PrintFile members of the parameter
 * object kept in a shared field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using talmenex.Km_UnionPayAll;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway-specific implementation of the Km_UnionPayClass operations. UnionPay_Sale,
    /// UnionPay_Return, UnionPay_DownKey and UnionPay_Signin override the base, while the two query
    /// methods and DaySignin are helpers that these overrides call.
    /// </summary>
    public class Km_UnionPayjhdz : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the current call. Each request method assigns it first, and results
        /// go back through its msg and PrintFile members, so its value only means something during
        /// the call that set it.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Endpoint of the request being built. Every request method reassigns it at the start, so
        /// after a polled sale it holds the query endpoint rather than the pay endpoint.
        /// </summary>
        public string postUrl;
        /// <summary>
        /// Receipt file path, set on each successful sale, refund or query result. PrintFile gets
        /// this path only when the file exists.
        /// </summary>
        public string path;
        /// <summary>
        /// Zero-padded six-digit form of FlowNo, set on success. FlowNo "42" gives "000042", and a
        /// longer value such as "1234567" keeps only its last six digits, "234567".
        /// </summary>
        public string flowno;
        /// <summary>
        /// Built from the working directory when the object is constructed, so a later change of
        /// directory does not move it. This path is handed to the settings dialog, while this class
        /// reads and writes through Ini, which is opened on the same file.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Source of every credential. All keys are read from and written to the UNIONPAY section.
        /// </summary>
        private Km_IniFile Ini;

        public Km_UnionPayjhdz()
        {
            // Opened once per instance, but each request method reads its values again on every
            // call. Values written by activation or check-in are therefore seen by the next
            // request.
            Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
            // The labels and the ini keys are given in the same order, five entries each. Both
            // arrays are passed together to the settings dialog in UnionPay_Return and
            // UnionPay_DownKey.
            str_name = new string[] { "服务商appid", "激活码", "服务商序列号", "服务商密钥", "门店操作员" };
            str_ini = new string[] { "app_id", "code", "vendor_sn", "vendor_key", "operator" };
        }

        /// <summary>
        /// Returns 1 when the payment is confirmed PAID, either at once or through polling, and -1
        /// in every other case, with msg describing the outcome. It shows a modal scan dialog, so
        /// it blocks until the operator responds.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Starts at 0, the same value the polling loop uses for an order still open. Every
            // path through the method replaces it with 1 or -1 before returning.
            int ret = 0;
            string dynamic_id = "";
            _auo_param = auo_param;

            // MobilePay must parse as an integer; a non-numeric value throws here before any
            // request is made, since this check is outside the try block.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // Pay endpoint. SearchPayState overwrites this field with the query endpoint while
            // polling.
            postUrl = "https://vsi-api.shouqianba.com/upay/v2/pay";

            string vendor_key;

            // terminal_sn and terminal_key are written by activation and check-in, while operno
            // has no writer in this class. The local named vendor_key holds the terminal key here,
            // since it is read from terminal_key.
            string terminal_sn = Ini.ReadString("UNIONPAY", "terminal_sn", "");
            string operator_str = Ini.ReadString("UNIONPAY", "operno", "");
            vendor_key = Ini.ReadString("UNIONPAY", "terminal_key", "");
            string terminalold_day = Ini.ReadString("UNIONPAY", "terminalold_day", "");
            string client_sn;
            string body;
            string waitSignStr;
            string productSign;

            string s_ReceiptNo = _auo_param.CashNo;
            // client_sn is CashNo + 14-digit timestamp + last six digits of FlowNo, left-padded
            // with zeros; e.g. CashNo "01", FlowNo "42" at 2024-01-02 03:04:05 gives
            // "0120240102030405000042". Two sales from the same till in the same second with the
            // same FlowNo would collide.
            client_sn = s_ReceiptNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // Only when a terminal credential is missing does the sale trigger DaySignin; if all
            // three are present the daily check-in is not attempted here, and the sale proceeds on
            // the stored key.
            if (terminal_sn == "" || operator_str == "" || vendor_key == "")
            {
                // DaySignin returns -1 and sets msg when activation has not been done or the
                // check-in request fails, so the sale aborts with that message.
                if (DaySignin(_auo_param) != 1)
                {
                    return -1;
                }
            }
            // "W" selects the payment mode of the scan dialog; an empty Returns means the operator
            // cancelled, which is treated as failure.
            Km_UnionPaywayInfo msgfrom = new Km_UnionPaywayInfo("W");
            // ShowDialog is modal, so the sale waits here until the operator scans a code or
            // closes the dialog. Returns then carries the scanned code, which is sent below as
            // dynamic_id.
            msgfrom.ShowDialog();
            dynamic_id = msgfrom.Returns;
            if (dynamic_id == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            // terminal_sn identifies the till to the gateway. client_sn is the merchant order
            // number built above.
            Dictionary<string, object> d = new Dictionary<string, object> { { "terminal_sn", terminal_sn },
                                                                            { "client_sn", client_sn}, };
            // Amount is sent in cents as a string; Convert.ToInt32 rounds half to even, so a value
            // such as 12.345 becomes 1234 or 1235 depending on the digit before the half.
            d.Add("total_amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
            d.Add("dynamic_id", dynamic_id);
            // The subject is a fixed text, the same for every sale.
            d.Add("subject", "扫码支付");
            // operator_str is not read again after DaySignin. If operno was empty and the check-in
            // returned 1, the request is sent with an empty operator.
            d.Add("operator", operator_str);

            body = Json.ToJson(d);

            // The signature is MD5 over the exact JSON text sent as the body with the key
            // appended, so body and signed text must come from the same serialization; reordering
            // or adding keys in d after this point would make the signature no longer match the
            // posted body.
            waitSignStr = Json.ToJson(d) + vendor_key;
            Km_Log.WriteLog("消费 待签名串 ==> " + body, "", null);
            // Produces the 32-character lowercase hex digest that httpPost places after
            // terminal_sn in the Authorization header.
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("消费 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("消费 传入body参数 ：" + body, "", null);

            try
            {
                // httpPost runs inside the try block. Connection failures and HTTP error statuses
                // therefore end in the catch below with ret -1.
                String respStr = httpPost(postUrl, body, productSign, terminal_sn);
                Km_Log.WriteLog("消费 银行返回=====>：" + respStr, "", null);
                // A reply that is not a JSON object makes this cast throw, and the catch handles
                // that as well.
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                // Two levels of result codes: the outer result_code "200" only means the call was
                // accepted, the business outcome is in biz_response.result_code and then in
                // data.order_status.
                if (resultData["result_code"].ToString() == "200")
                {
                    // biz_response is turned back into text and parsed as its own object. If
                    // biz_response is missing, the indexer gives null, and the ToString call
                    // throws into the catch.
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());
                    if (responseJson["result_code"].ToString() == "PAY_FAIL")
                    {
                        string error_code = responseJson["error_code"].ToString();
                        string error_message = responseJson["error_message"].ToString();
                        Km_Log.WriteLog("消费失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                        _auo_param.msg = "消费失败！返回值：" + error_code + " 描述:" + error_message;
                        ret = -1;
                    }
                    else
                    {
                        // data is parsed the same way. order_status and sn must both be present,
                        // or the lookup throws and the sale is reported as an exception.
                        JObject datajson = (JObject)JsonConvert.DeserializeObject(responseJson["data"].ToString());
                        string order_status = datajson["order_status"].ToString();
                        string sn = datajson["sn"].ToString();
                        Km_Log.WriteLog("收钱吧平台订单号:" + sn, "", null);
                        // Only PAID counts as success; CREATED means the customer has not yet
                        // confirmed and needs polling, and any other status is treated as failure.
                        if (order_status == "PAID")
                        {
                            _auo_param.msg = " 消费成功！";
                            // The receipt file is attached only if it already exists in the
                            // application folder; this code never writes it.
                            path = Km_Log.AppDir + "\\" + "kmprintfile.txt";
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            Km_Log.WriteLog("消费成功!", "", null);
                            ret = 1;
                        }
                        else if (order_status == "CREATED")
                        {
                            // Polls up to 20 times with a 3-second sleep before each query, so
                            // about 60 seconds in all; the loop stops early on 1 (paid) or -1
                            // (failed), and a final 0 means the order was still CREATED and is
                            // reported as a timeout.
                            for (int i = 1; i < 21; i++)
                            {
                                // Thread.Sleep blocks the calling thread. A caller running on the
                                // UI thread stays unresponsive for the whole polling period.
                                System.Threading.Thread.Sleep(3000);
                                // The query is keyed by the platform sn returned in the pay
                                // response, not by the merchant-side client_sn generated above.
                                ret = SearchPayState(i.ToString(), _auo_param, sn);
                                if (ret == 1)
                                {
                                    break;
                                }
                                else if (ret == -1)
                                {
                                    break;
                                }
                            }
                            // SearchPayState sets msg when it returns 1 or -1, so only the 0 case
                            // needs a message here. When -1 ends the loop, the query's own failure
                            // text is kept.
                            if (ret == 0)
                            {
                                _auo_param.msg = "消费超时60S，消费失败！";
                                ret = -1;
                            }

                        }
                        else
                        {
                            // Any order_status other than PAID or CREATED lands here. error_code
                            // and error_message are read from biz_response, and if they are absent
                            // the lookup throws, so msg carries the exception text instead.
                            string error_code = responseJson["error_code"].ToString();
                            string error_message = responseJson["error_message"].ToString();
                            Km_Log.WriteLog("消费失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                            _auo_param.msg = "消费失败！返回值：" + error_code + " 描述:" + error_message;
                            ret = -1;
                        }
                    }
                }
                else
                {
                    // A non-200 outer result_code carries its error_code and error_message at the
                    // top level, not inside biz_response.
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("消费失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "消费失败！返回值：" + error_code + " 描述:" + error_message;
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                // Catches everything raised by the request, the JSON parsing or a missing field.
                // ex.Message goes into msg so the operator sees the reason.
                string _hint_msg = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Refund counterpart of UnionPay_Sale. It returns 1 only when the refund reaches REFUNDED,
        /// either at once or through polling, and -1 otherwise, with msg set.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int ret = 0;
            string dynamic_id = "";
            _auo_param = auo_param;

            // Same gate as the sale: MobilePay must parse as an integer of at least 5. A
            // non-numeric value throws out of the method, because this check sits outside the try
            // block.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // Refund endpoint. SearchRefundState replaces it with the query endpoint while
            // polling.
            postUrl = "https://vsi-api.shouqianba.com/upay/v2/refund";
            string vendor_key;
            // Credentials are read once here. If the settings dialog below changes the ini file,
            // these locals are not read again before the request is sent.
            string terminal_sn = Ini.ReadString("UNIONPAY", "terminal_sn", "");
            string operator_str = Ini.ReadString("UNIONPAY", "operno", "");
            vendor_key = Ini.ReadString("UNIONPAY", "terminal_key", "");
            string s_ReceiptNo = _auo_param.CashNo;
            string refund_request_no;
            string body;
            string waitSignStr;
            string productSign;

            // refund_request_no uses the same CashNo + timestamp + six-digit FlowNo pattern as
            // client_sn, so it differs per second and repeats are not deduplicated by the server
            // key.
            refund_request_no = s_ReceiptNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // Unlike the sale path, missing credentials on refund open the settings dialog instead
            // of checking in; a non-empty ReTurn from the dialog is an error message and stops the
            // refund.
            if (terminal_sn == "" || operator_str == "" || vendor_key == "")
            {
                Km_UnionPayMsgInfo msgfrom = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, str_name, str_ini, "");
                msgfrom.ShowDialog();
                if (msgfrom.ReTurn != "")
                {
                    _auo_param.msg = msgfrom.ReTurn;
                    return -1;
                }
            }

            // "P" selects the refund mode of the scan dialog; its value is sent as the platform
            // order sn to refund.
            Km_UnionPaywayInfo msgfrom1 = new Km_UnionPaywayInfo("P");
            // Modal, like the sale's scan dialog. The value it returns is the order number to
            // refund, which is sent as sn and reused by the polling queries.
            msgfrom1.ShowDialog();
            dynamic_id = msgfrom1.Returns;
            if (dynamic_id == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            // refund_request_no is the merchant number of this refund. It is needed again by
            // SearchRefundState to name the same refund.
            Dictionary<string, object> d = new Dictionary<string, object> { { "terminal_sn", terminal_sn },{ "refund_request_no", refund_request_no}, };
            // The full SaleMoney is sent as the refund amount, in cents, with the same
            // Convert.ToInt32 rounding as the sale; for example, 15.5 becomes "1550".
            d.Add("refund_amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
            d.Add("sn", dynamic_id);
            d.Add("operator", operator_str);
            body = Json.ToJson(d);
            waitSignStr = Json.ToJson(d) + vendor_key;
            Km_Log.WriteLog("退货 待签名串 ==> " + body, "", null);
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("退货 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("退货 传入body参数 ：" + body, "", null);

            try
            {
                String respStr = httpPost(postUrl, body, productSign, terminal_sn);
                Km_Log.WriteLog("退货 银行返回=====>：" + respStr, "", null);
                // Parsed with the same two-level result structure as the sale reply.
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                if (resultData["result_code"].ToString() == "200")
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());
                    // The refund path checks for "FAIL", while the pay path checks for "PAY_FAIL";
                    // each query method mirrors its own path.
                    if (responseJson["result_code"].ToString() == "FAIL")
                    {
                        string error_code = responseJson["error_code"].ToString();
                        string error_message = responseJson["error_message"].ToString();
                        Km_Log.WriteLog("退货失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                        _auo_param.msg = "退货失败！返回值：" + error_code + " 描述:" + error_message;
                        ret = -1;
                    }
                    else
                    {
                        // Reaching here means biz_response.result_code was something other than
                        // FAIL, so the order_status in data decides the result.
                        JObject datajson = (JObject)JsonConvert.DeserializeObject(responseJson["data"].ToString());
                        string order_status = datajson["order_status"].ToString();
                        // Only REFUNDED counts as success. CREATED is polled below, and any other
                        // status counts as failure.
                        if (order_status == "REFUNDED")
                        {
                            _auo_param.msg = " 退货成功！";
                            path = Km_Log.AppDir + "\\" + "kmprintfile.txt";
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            Km_Log.WriteLog("退货成功!", "", null);
                            ret = 1;
                        }
                        else if (order_status == "CREATED")
                        {
                            // Same 20 x 3 s polling as the sale; the query is made by the platform
                            // sn plus refund_request_no.
                            for (int i = 1; i < 21; i++)
                            {
                                System.Threading.Thread.Sleep(3000);
                                // Passes dynamic_id, the original order sn, together with this
                                // refund's refund_request_no. The loop counter only numbers the
                                // attempt in the log text.
                                ret = SearchRefundState(i.ToString(), _auo_param, dynamic_id, refund_request_no);
                                if (ret == 1)
                                {
                                    break;
                                }
                                else if (ret == -1)
                                {
                                    break;
                                }
                            }
                            // SearchRefundState leaves msg unchanged when it returns 0, so the
                            // timeout text is set here.
                            if (ret == 0)
                            {
                                _auo_param.msg = "退货超时60S，消费失败！";
                                ret = -1;
                            }

                        }
                        else
                        {
                            string error_code = responseJson["error_code"].ToString();
                            string error_message = responseJson["error_message"].ToString();
                            Km_Log.WriteLog("退货失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                            _auo_param.msg = "退货失败！返回值：" + error_code + " 描述:" + error_message;
                            ret = -1;
                        }
                    }
                }
                else
                {
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("退货失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "退货失败！返回值：" + error_code + " 描述:" + error_message;
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                // As in the sale, any exception turns into ret -1, with its message shown in msg.
                string _hint_msg = "退货 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Queries one pay order by platform sn. Returns 1 when PAID, 0 while still CREATED, and -1
        /// on any failure or exception, with msg set for -1 and 1.
        /// </summary>
        public int SearchPayState(string i, Km_UnionPayParm auo_param, string sn)
        {
            // Rebinds the shared field to the object passed in. UnionPay_Sale passes its own
            // parameter object, so changes to msg and PrintFile land on the caller's object.
            _auo_param = auo_param;
            postUrl = "https://vsi-api.shouqianba.com/upay/v2/query";
            // Both terminal values are read again on every poll, so a key replaced in the ini file
            // between polls is used for the next query.
            string terminal_sn = Ini.ReadString("UNIONPAY", "terminal_sn", "");
            string productSign;
            string body;
            string waitSignStr;
            string vendor_key;
            vendor_key = Ini.ReadString("UNIONPAY", "terminal_key", "");
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            // Only terminal_sn and the platform sn are sent. The query carries no amount and no
            // merchant order number.
            Dictionary<string, object> d = new Dictionary<string, object> { { "terminal_sn", terminal_sn },
                                                                            { "sn", sn }, };
            body = Json.ToJson(d);
            // Signed with the terminal key, as the pay request was. body is reused directly here
            // instead of being serialized a second time.
            waitSignStr = body + vendor_key;
            Km_Log.WriteLog("第" + i + "次查询 待签名串 ==> " + body, "", null);
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("第" + i + "次查询 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("第" + i + "次查询 传入body参数 ：" + body, "", null);
            try
            {
                // Network and HTTP status errors reach the catch and give -1, as in the sale.
                String respStr = httpPost(postUrl, body, productSign, terminal_sn);
                Km_Log.WriteLog("第" + i + "次查询 银行返回=====>：" + respStr, "", null);
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                if (resultData["result_code"].ToString() == "200")
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());
                    // PAY_FAIL at the business level ends the caller's polling at once with -1.
                    if (responseJson["result_code"].ToString() == "PAY_FAIL")
                    {
                        string error_code = responseJson["error_code"].ToString();
                        string error_message = responseJson["error_message"].ToString();
                        Km_Log.WriteLog("消费失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                        _auo_param.msg = "消费失败！返回值：" + error_code + " 描述:" + error_message;
                        return -1;
                    }
                    else
                    {

                        JObject datajson = (JObject)JsonConvert.DeserializeObject(responseJson["data"].ToString());
                        string order_status = datajson["order_status"].ToString();
                        // PAID ends the caller's loop. msg and PrintFile are set exactly as for an
                        // immediate sale success.
                        if (order_status == "PAID")
                        {
                            _auo_param.msg = " 消费成功！";
                            path = Km_Log.AppDir + "\\" + "kmprintfile.txt";
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            if (File.Exists(path))
                            {

                                _auo_param.PrintFile = path;

                            }
                            Km_Log.WriteLog("消费成功!", "", null);
                            return 1;
                        }
                        else if (order_status == "CREATED")
                        {
                            // Returns without touching msg. The caller keeps polling and sets the
                            // timeout message itself if 0 is still the result after the last
                            // attempt.
                            return 0;
                        }
                        else
                        {

                            // Any other status counts as failure. Missing error fields throw into
                            // the catch, which then supplies msg.
                            string error_code = responseJson["error_code"].ToString();
                            string error_message = responseJson["error_message"].ToString();
                            Km_Log.WriteLog("消费失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                            _auo_param.msg = "消费失败！返回值：" + error_code + " 描述:" + error_message;
                            return -1;
                        }
                    }
                }
                else
                {
                    // Outer errors are read from the top level of the reply, as in the sale.
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("消费失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "消费失败！返回值：" + error_code + " 描述:" + error_message;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // i appears only in the log and message text, where it numbers the attempt.
                string _hint_msg = "第" + i + "次查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                return -1;
            }
        }

        /// <summary>
        /// Queries one refund by platform sn and refund_request_no. Returns 1 when REFUNDED, 0
        /// while CREATED, -1 otherwise.
        /// </summary>
        public int SearchRefundState(string i, Km_UnionPayParm auo_param, string sn, string refund_request_no)
        {
            // Same shape as SearchPayState, but for a refund: the refund result codes FAIL and
            // REFUNDED take the place of PAY_FAIL and PAID.
            _auo_param = auo_param;
            postUrl = "https://vsi-api.shouqianba.com/upay/v2/query";
            string terminal_sn = Ini.ReadString("UNIONPAY", "terminal_sn", "");
            string productSign;
            string body;
            string waitSignStr;
            string vendor_key;
            vendor_key = Ini.ReadString("UNIONPAY", "terminal_key", "");
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            // Unlike the pay query, this body also carries refund_request_no, and all three fields
            // are part of the signed text.
            Dictionary<string, object> d = new Dictionary<string, object> {    { "terminal_sn", terminal_sn },
                                                                                { "sn", sn },
                                                                                { "refund_request_no", refund_request_no },};

            body = Json.ToJson(d);
            waitSignStr = body + vendor_key;
            Km_Log.WriteLog("第" + i + "次查询 待签名串 ==> " + body, "", null);
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("第" + i + "次查询 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("第" + i + "次查询 传入body参数 ：" + body, "", null);
            try
            {
                String respStr = httpPost(postUrl, body, productSign, terminal_sn);
                Km_Log.WriteLog("第" + i + "次查询 银行返回=====>：" + respStr, "", null);
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                if (resultData["result_code"].ToString() == "200")
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());
                    // FAIL at the business level ends the refund polling with -1.
                    if (responseJson["result_code"].ToString() == "FAIL")
                    {
                        string error_code = responseJson["error_code"].ToString();
                        string error_message = responseJson["error_message"].ToString();
                        Km_Log.WriteLog("退货失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                        _auo_param.msg = "退货失败！返回值：" + error_code + " 描述:" + error_message;
                        return -1;
                    }
                    else
                    {

                        JObject datajson = (JObject)JsonConvert.DeserializeObject(responseJson["data"].ToString());
                        string order_status = datajson["order_status"].ToString();
                        // REFUNDED sets msg and PrintFile just as an immediate refund success
                        // does.
                        if (order_status == "REFUNDED")
                        {
                            _auo_param.msg = " 退货成功！";
                            path = Km_Log.AppDir + "\\" + "kmprintfile.txt";
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            if (File.Exists(path))
                            {

                                _auo_param.PrintFile = path;

                            }
                            Km_Log.WriteLog("退货成功!", "", null);
                            return 1;
                        }
                        else if (order_status == "CREATED")
                        {
                            // 0 means the refund is still CREATED, and msg is left for the
                            // caller's timeout handling.
                            return 0;
                        }
                        else
                        {

                            string error_code = responseJson["error_code"].ToString();
                            string error_message = responseJson["error_message"].ToString();
                            Km_Log.WriteLog("退货失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                            _auo_param.msg = "退货失败！返回值：" + error_code + " 描述:" + error_message;
                            return -1;
                        }
                    }
                }
                else
                {
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("退货失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "退货失败！返回值：" + error_code + " 描述:" + error_message;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception during this poll stops the caller's loop with -1.
                string _hint_msg = "第" + i + "次查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                return -1;
            }
        }

        /// <summary>
        /// Activates the terminal with the vendor credentials and stores the returned terminal_sn,
        /// terminal_key and device_id in the ini file. Returns -1 even on success, with msg
        /// "激活成功！".
        /// </summary>
        public override int UnionPay_DownKey(Km_UnionPayParm auo_param)
        {
            // Activation flow. It checks the licence gate and reads the vendor credentials and
            // activation code, asking for them through the settings dialog when app_id or code is
            // missing. It then posts the activation and saves the terminal credentials that come
            // back.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // Activation endpoint. It is the only request in this class signed with vendor
            // credentials instead of terminal ones.
            postUrl = "https://vsi-api.shouqianba.com/terminal/activate";
            // app_id and code are looked up under the same keys that str_ini lists for the
            // settings dialog.
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            string code = Ini.ReadString("UNIONPAY", "code", "");
            // device_id is CashNo and OperNo joined by a full-width dash; it is saved so later
            // check-ins send the same value.
            string shopcode = _auo_param.CashNo + "—" + _auo_param.OperNo;
            // For activation, client_sn is just CashNo, which also forms the terminal name sent
            // below; for example, CashNo "01" gives the name "01款台".
            string client_sn = _auo_param.CashNo;
            string vendor_key;
            // vendor_sn, held in app_id1, is the identifier placed in the Authorization header of
            // the activation request.
            string app_id1 = Ini.ReadString("UNIONPAY", "vendor_sn", "");
            vendor_key = Ini.ReadString("UNIONPAY", "vendor_key", "");
            string body;
            string waitSignStr;
            string productSign;

            // shopcode always contains the dash, so it is never empty and this condition depends
            // only on app_id and code.
            if (app_id == "" || code == "" || shopcode == "")
            {
                // The locals read above are not read again after this dialog closes, so this
                // request still uses the values read before it opened.
                Km_UnionPayMsgInfo msgfrom = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, str_name, str_ini, "");
                msgfrom.ShowDialog();
                if (msgfrom.ReTurn != "")
                {
                    _auo_param.msg = msgfrom.ReTurn;
                    return -1;
                }
            }
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            // device_id is the CashNo–OperNo string, while client_sn and name both come from
            // CashNo.
            Dictionary<string, object> d = new Dictionary<string, object> {  { "app_id", app_id },
                                                                                 { "code", code },
                                                                                 { "device_id", shopcode },
                                                                                 { "client_sn", client_sn}, 
                                                                                 { "name", client_sn + "款台" }, };

            body = Json.ToJson(d);

            // Activation is signed with vendor_key, not a terminal key, since no terminal key
            // exists yet.
            waitSignStr = Json.ToJson(d) + vendor_key;
            Km_Log.WriteLog("激活 待签名串 ==> " + body, "", null);
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("激活 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("激活 传入body参数 ：" + body, "", null);
            string terminal_sn, terminal_key;
            try
            {
                // Authorization carries vendor_sn plus a signature made with vendor_key. Terminal
                // requests use terminal_sn and the terminal key instead.
                String respStr = httpPost(postUrl, body, productSign, app_id1);
                Km_Log.WriteLog("激活 银行返回=====>：" + respStr, "", null);
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                if (resultData["result_code"].ToString() == "200")
                {
                    // On success, the terminal credentials sit inside biz_response. If either
                    // field is missing, the code throws into the catch before anything is written.
                    JObject datajson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());

                    terminal_sn = datajson["terminal_sn"].ToString();
                    terminal_key = datajson["terminal_key"].ToString();
                    // Overwrites any terminal_sn and terminal_key from an earlier activation.
                    // terminalold_day is left as it is, so DaySignin still skips a check-in
                    // already recorded for today.
                    Ini.IniWriteValue("UNIONPAY", "terminal_sn", terminal_sn);
                    Ini.IniWriteValue("UNIONPAY", "terminal_key", terminal_key);
                    Ini.IniWriteValue("UNIONPAY", "device_id", shopcode);
                    _auo_param.msg = "激活成功！";
                    return -1;

                }
                else
                {
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("激活失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "激活失败！返回值：" + error_code + " 描述:" + error_message;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string _hint_msg = "UnionPay_DownKey 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                return -1;
            }
        }

        /// <summary>
        /// Manual check-in. Returns 1 without a request when today's date is already recorded;
        /// after a request it returns -1 with msg set, even on success, and it does not record the
        /// date, so the next call checks in again.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Manual check-in. It needs a prior activation and uses the same request and reply
            // handling as DaySignin.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = "https://vsi-api.shouqianba.com/terminal/checkin";
            // device_id, terminal_sn and terminal_key all come from activation. If any of them is
            // empty, the method stops below without sending a request.
            string device_id = Ini.ReadString("UNIONPAY", "device_id", "");
            string terminal_sn = Ini.ReadString("UNIONPAY", "terminal_sn", ""); ;
            string terminal_key = Ini.ReadString("UNIONPAY", "terminal_key", "");
            string terminalold_day = Ini.ReadString("UNIONPAY", "terminalold_day", "");
            string productSign;
            string body;
            string waitSignStr;

            if (terminal_sn == "" || terminal_key == "" || device_id == "")
            {
                _auo_param.msg = "未获取到终端号，请先执行[下载密钥]功能激活终端再签到！";
                return -1;
            }

            // terminalold_day holds yyyyMMdd of the last automatic check-in; a match skips the
            // network call.
            if (terminalold_day == DateTime.Now.ToString("yyyyMMdd"))
            {
                Km_Log.WriteLog("检测签到成功！", "", null);
                return 1;
            }

            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            // The check-in body holds only terminal_sn and device_id, the latter as saved at
            // activation.
            Dictionary<string, object> d = new Dictionary<string, object> { { "terminal_sn", terminal_sn },
                                                                            { "device_id", device_id }, };
            body = Json.ToJson(d);

            // Check-in is signed with the current terminal_key; the response may return a new
            // terminal_key which replaces it, and later requests must use the new one.
            waitSignStr = Json.ToJson(d) + terminal_key;
            Km_Log.WriteLog("签到 待签名串 ==> " + body, "", null);
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("签到 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("签到 传入body参数 ：" + body, "", null);

            try
            {
                // The Authorization header uses terminal_sn and the signature made with the
                // current terminal_key.
                String respStr = httpPost(postUrl, body, productSign, terminal_sn);
                Km_Log.WriteLog("签到 银行返回=====>：" + respStr, "", null);
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                if (resultData["result_code"].ToString() == "200")
                {
                    JObject datajson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());

                    // The returned pair replaces the one read above, so the next sale or query
                    // signs with the returned key.
                    terminal_sn = datajson["terminal_sn"].ToString();
                    terminal_key = datajson["terminal_key"].ToString();
                    Ini.IniWriteValue("UNIONPAY", "terminal_sn", terminal_sn);
                    Ini.IniWriteValue("UNIONPAY", "terminal_key", terminal_key);
                    _auo_param.msg = "签到成功！";
                    return -1;

                }
                else
                {
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("签到失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "签到失败！返回值：" + error_code + " 描述:" + error_message;
                    // A non-200 reply keeps the stored credentials unchanged.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string _hint_msg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                return -1;
            }

        }
        /**
         * 自动签到签到
         * @return
         */
        public int DaySignin(Km_UnionPayParm auo_param)
        {
            // Automatic daily check-in, called from UnionPay_Sale. It returns 1 when today's
            // check-in is already recorded or succeeds now, and -1 with msg set when activation
            // data is missing or the request fails.
            _auo_param = auo_param;
            postUrl = "https://vsi-api.shouqianba.com/terminal/checkin";
            string device_id = Ini.ReadString("UNIONPAY", "device_id", "");
            string terminal_sn = Ini.ReadString("UNIONPAY", "terminal_sn", ""); ;
            string terminal_key = Ini.ReadString("UNIONPAY", "terminal_key", "");
            string terminalold_day = Ini.ReadString("UNIONPAY", "terminalold_day", "");
            string productSign;
            string body;
            string waitSignStr;

            // Needs all three activation values, since this method creates none of them.
            if (terminal_sn == "" || terminal_key == "" || device_id == "")
            {
                _auo_param.msg = "未获取到终端号，请先执行[下载密钥]功能激活终端再签到！";
                return -1;
            }

            // Compares against yyyyMMdd text such as "20240102". An empty value or any other
            // stored text does not match and leads to a new check-in.
            if (terminalold_day == DateTime.Now.ToString("yyyyMMdd"))
            {
                Km_Log.WriteLog("检测自动签到成功！", "", null);
                return 1;
            }

            Km_Log.WriteLog("自动签到 地址 ==> " + postUrl, "", null);

            Dictionary<string, object> d = new Dictionary<string, object> { { "terminal_sn", terminal_sn },
                                                                            { "device_id", device_id }, };
            body = Json.ToJson(d);

            // Signed with the current terminal key, the same as the manual check-in.
            waitSignStr = Json.ToJson(d) + terminal_key;
            Km_Log.WriteLog("自动签到 待签名串 ==> " + body, "", null);
            productSign = CreateMd5Sign(waitSignStr);
            Km_Log.WriteLog("自动签到 取得签名串 ==> " + productSign, "", null);
            Km_Log.WriteLog("自动签到 传入body参数 ：" + body, "", null);
            try
            {
                // Sent with terminal_sn in the Authorization header. Errors reach the catch below.
                String respStr = httpPost(postUrl, body, productSign, terminal_sn);
                Km_Log.WriteLog("自动签到 银行返回=====>：" + respStr, "", null);
                JObject resultData = (JObject)JsonConvert.DeserializeObject(respStr);
                if (resultData["result_code"].ToString() == "200")
                {
                    // The reply must carry both terminal fields, or the lookup throws before any
                    // value is written.
                    JObject datajson = (JObject)JsonConvert.DeserializeObject(resultData["biz_response"].ToString());

                    terminal_sn = datajson["terminal_sn"].ToString();
                    terminal_key = datajson["terminal_key"].ToString();
                    Ini.IniWriteValue("UNIONPAY", "terminal_sn", terminal_sn);
                    Ini.IniWriteValue("UNIONPAY", "terminal_key", terminal_key);
                    // Writing the date after the credentials means a failed write of the key still
                    // leaves the date unset, so the next call retries.
                    Ini.IniWriteValue("UNIONPAY", "terminalold_day", DateTime.Now.ToString("yyyyMMdd"));
                    Km_Log.WriteLog("自动签到成功！", "", null);
                    // 1 lets UnionPay_Sale continue with the payment.
                    return 1;
                }
                else
                {
                    string error_code = resultData["error_code"].ToString();
                    string error_message = resultData["error_message"].ToString();
                    Km_Log.WriteLog("自动签到失败！返回值：" + error_code + " 描述:" + error_message, "", null);
                    _auo_param.msg = "自动签到失败！返回值：" + error_code + " 描述:" + error_message;
                    // A non-200 reply leaves terminalold_day unchanged, so the next sale tries
                    // again.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string _hint_msg = "自动签到 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(_hint_msg, "", null);
                _auo_param.msg = "提示:" + _hint_msg;
                return -1;
            }

        }
        /// <summary>
        /// MD5签名
        /// </summary>
        /// <param name="signStr"></param>
        /// <returns></returns>
        private string CreateMd5Sign(string signStr)
        {
            // Hashes the UTF-8 bytes of signStr with MD5 and returns them as lowercase hex, so 16
            // bytes give 32 characters; a byte of 10 becomes "0a".
            StringBuilder sb = new StringBuilder("");
            string OriBuff = signStr;
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] buffer = md5.ComputeHash(Encoding.GetEncoding("UTF-8").GetBytes(OriBuff));
            for (int i = 0; i < buffer.Length; i++)
            {
                //格式化字符             
                sb.AppendFormat("{0:x2}", buffer[i]);
            }

            // The result goes straight into the Authorization header built by httpPost.
            return sb.ToString();
        }

        /// <summary>
        /// 请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <param name="sign"></param>
        /// <param name="vendor_sn"></param>
        /// <returns></returns>
        public static string httpPost(string url, string body, string sign, string vendor_sn)
        {
            // Sends body as UTF-8 JSON with an Authorization header made of the serial number, a
            // space and the signature. It returns the whole reply as a UTF-8 string.
            HttpWebRequest request = null;
            byte[] bytes = new UTF8Encoding().GetBytes(body);
            Stream stream;
            // Both branches create the request the same way, so http and https addresses are
            // handled alike.
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            else

            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }

            // POST with a JSON content type, matching the Json.ToJson text built by the callers.
            request.Method = "POST";
            request.ContentType = "application/json";
            //添加签名到头部
            request.Headers.Add(HttpRequestHeader.Authorization, vendor_sn + " " + sign);
            // ContentLength must be the byte count of the UTF-8 body, not the string length,
            // because Chinese text such as the subject uses several bytes per character.
            request.ContentLength = bytes.Length;
            // The body has to be written and the stream closed before GetResponse, which sends the
            // request and waits for the reply.
            stream = request.GetRequestStream();

            stream.Write(bytes, 0, bytes.Length);

            stream.Close();
            // GetResponse throws WebException for HTTP error statuses, so such a reply reaches the
            // caller as an exception rather than as JSON text.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            string respStr = string.Empty;
            Encoding encoding = Encoding.GetEncoding("UTF-8");

            // The reply is decoded as UTF-8, which keeps the Chinese error messages readable in
            // msg and in the log.
            StreamReader srd = new StreamReader(response.GetResponseStream(), encoding);
            respStr = srd.ReadToEnd();

            // Returns the raw text, and each caller does its own parsing.
            return respStr;
        }
    }
}

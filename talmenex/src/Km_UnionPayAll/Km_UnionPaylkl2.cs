/*
 * Runs sale and refund transactions against an HTTP payment gateway for the Km_UnionPayClass
 * framework. UnionPay_Sale and UnionPay_Return store the parameter object and hand off to the base
 * class's Pay_Main and Return_Main, while the four overrides Pay_Detail, Return_Detail, Pay_Search
 * and Return_Search each make one gateway call. Each of those calls reads its settings from the
 * UNIONPAY section of kmjxc.ini and builds a two-level JSON body. It then signs the body with
 * CreateSign, using the key file whose path it has just loaded into prikeypath, and posts it
 * through DoPost with the signature in the Authorization header. Results are 1 for success, 0 for
 * a pending trade whose type and order number are left in the PayParameter, and -1 for failure,
 * with user-facing text in msg.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;


namespace talmenex.Km_UnionPayAll {
    /// <summary>
    /// Per-transaction state lives in fields: _auo_param, prikeypath and postUrl are written by the
    /// entry, detail and search methods and read later by CreateSign, CheckOrder and DoPost's
    /// caller, so two transactions running on one instance would share them.
    /// </summary>
    public class Km_UnionPaylkl2 : Km_UnionPayClass {
        public Km_UnionPaylkl2() {
            // str_name holds on-screen labels and str_ini the matching ini keys, paired by index,
            // so position 2 labels serialNo; both arrays go to Km_UnionPayMsgInfo when required
            // settings are missing.
            str_name = new string[]
            {
                    "请求地址",
                    "appId",
                    "证书序列号",
                    "商户号",
                    "终端号",
                    "终端IP",
                    "证书路径"
            };
            str_ini = new string[]
            {
                    "url",
                    "appId",
                    "serialNo",
                    "merchant_no",
                    "term_no",
                    "request_ip",
                    "prikeypath"
            };
            funType = "5";
        }

        /// <summary>
        /// Stores the parameter under both UnionPayParm and _auo_param so messages written through
        /// either name land on the same object, then returns whatever Pay_Main returns.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param) {
            UnionPayParm = auo_param;
            _auo_param = auo_param;
            return Pay_Main(auo_param);
        }

        /// <summary>
        /// Same pairing of UnionPayParm and _auo_param as the sale entry, then hands off to
        /// Return_Main.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param) {
            UnionPayParm = auo_param;
            _auo_param = auo_param;
            return Return_Main(auo_param);
        }

        /// <summary>
        /// One sale: load settings, take the customer's payment code from a dialog, post it to the
        /// micropay endpoint, then map the reply to 1 (paid, gateway trade_no copied to CardNo), 0
        /// (code BBS10000, outcome pending) or -1.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm) {
            string authCode = "";
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string merchantNo = Ini.ReadString("UNIONPAY", "merchant_no", "");
            string termNo = Ini.ReadString("UNIONPAY", "term_no", "");
            string requestIp = Ini.ReadString("UNIONPAY", "request_ip", "");
            string outTradeNo = NewPayOrderNo(0);
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            // timestamp and nonce are taken here, before the settings and code dialogs, so they
            // record when the method started rather than when the request leaves. The nonce format
            // MMddHHmmssff gives twelve digits: month 03, day 03, 14:25:30.07 yields 030314253007,
            // and two calls within the same hundredth of a second get the same nonce.
            string timestamp = GetTimeStamp();
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", "");
            string nonce = DateTime.Now.ToString("MMddHHmmssff");
            // appId and serialNo are not part of this check, so they can still be empty at
            // signing. When any checked value is empty the settings dialog opens; a non-empty
            // ReTurn is taken as the error text and ends the sale, otherwise every value is read
            // again from the ini file the dialog was given through IniFileStr and str_ini.
            if (postUrl == "" || merchantNo == "" || termNo == "" || prikeypath == "" || requestIp == "") {
                Km_UnionPayMsgInfo msgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                msgInfo.ShowDialog();
                if (msgInfo.ReTurn != "") {
                    UnionPayParm.msg = msgInfo.ReTurn;
                    return -1;
                }
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                merchantNo = Ini.ReadString("UNIONPAY", "merchant_no", "");
                termNo = Ini.ReadString("UNIONPAY", "term_no", "");
                requestIp = Ini.ReadString("UNIONPAY", "request_ip", "");
                prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
                appId = Ini.ReadString("UNIONPAY", "appId", "");
                serialNo = Ini.ReadString("UNIONPAY", "serialNo", "");
            }
            // The dialog's Returns string is sent as auth_code; an empty string ends the sale with
            // -1 before anything is posted.
            Km_UnionPaywayInfo wayInfo = new Km_UnionPaywayInfo("W");
            wayInfo.ShowDialog();
            authCode = wayInfo.Returns;
            if (authCode == "") {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            // The endpoint path is appended to the configured base url, so a base url ending in a
            // slash yields a double slash.
            postUrl += "/api/v3/labs/trans/micropay";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            Dictionary<string, object> reqData = new Dictionary<string, object>();
            reqData.Add("merchant_no", merchantNo);
            reqData.Add("term_no", termNo);
            reqData.Add("auth_code", authCode);
            reqData.Add("out_trade_no", outTradeNo);
            // Amount is sent in hundredths as an integer string: SaleMoney 12.5 becomes "1250".
            // Math.Round rounds half to even, so an exact midpoint such as 0.125 × 100 = 12.5
            // gives 12, not 13.
            reqData.Add("total_amount", Convert.ToInt64(Math.Round(UnionPayParm.SaleMoney * 100d)).ToString());
            // location_info is built as JSON text rather than as a nested dictionary; the
            // replacements below turn it from a quoted string into a real object.
            reqData.Add("location_info", "{\"request_ip\":\"" + requestIp + "\"}");
            Dictionary<string, object> request = new Dictionary<string, object>() { { "version", "3.0" } };
            request.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("out_org_code", appId);
            string reqDataJson = Json.ToJson(reqData).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
            request.Add("req_data", reqDataJson);
            string body = Json.ToJson(request).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
            // The string signed here is exactly the one DoPost sends, both encoded as UTF-8;
            // editing body after this line would make it differ from what the signature covers.
            string signature = CreateSign(body, appId, serialNo, timestamp, nonce);
            Km_Log.WriteLog("消费 加签 ==> " + signature, "", null);
            string schema = "LKLAPI-SHA256withRSA-AES128";
            // Header layout is the schema, one space, then comma-separated key="value" pairs;
            // timestamp and nonce must be the same values passed to CreateSign because they are
            // part of the signed text.
            string credentials = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + signature + "\"";
            string authorization = schema + " " + credentials;
            Km_Log.WriteLog("消费 传入认证：" + authorization, "", null);
            Km_Log.WriteLog("消费 传入参数：" + body, "", null);
            try {
                string response = DoPost(postUrl, body, "application/json", "application/json", authorization);
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + response, "", null);
                JObject result = JsonConvert.DeserializeObject<JObject>(response);
                // A reply that is not JSON or lacks code or msg throws here and goes to the catch,
                // which ends in manual confirmation.
                string code = result["code"].ToString();
                string msg = result["msg"].ToString();
                Km_Log.WriteLog("UnionPay_sale 返回码:" + code + ";结果描述：" + msg + ";", "", null);
                // Only BBS00000 and BBS10000 go on; any other code fails the sale with the
                // gateway's code and msg shown to the user.
                if (code != "BBS00000" && code != "BBS10000") {
                    UnionPayParm.msg = "消费失败：返回码:" + code + ";结果描述：" + msg;
                    return -1;
                }
                if (code == "BBS00000") {
                    UnionPayParm.msg = "消费成功";
                    // resp_data is reparsed from its string form before trade_no is read; if
                    // either is missing the exception also lands in the catch and the cashier is
                    // asked to confirm.
                    string tradeNo = JsonConvert.DeserializeObject<JObject>(result["resp_data"].ToString())["trade_no"].ToString();
                    Km_Log.WriteLog("消费 拉卡拉商户订单号：" + tradeNo, "", null);
                    UnionPayParm.CardNo = tradeNo;
                    return 1;
                }
                // Reached only for BBS10000: payparm keeps the type Pay and the out_trade_no that
                // Pay_Search sends to query this trade.
                payparm.PayType = NumPayType.Pay;
                payparm.OrderNo = outTradeNo;
                return 0;
            }
            catch (Exception ex) {
                string errMsg = "UnionPay_sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                // A TLS negotiation error, matched by its English or Chinese message text, writes
                // security=1 so later DoPost calls offer only TLS 1.0; the current sale is still
                // reported as failed and has to be started again.
                if (ex.Message.Contains("The requested security protocol is not supported") || ex.Message.Contains("不支持请求的安全协议")) {
                    Ini.IniWriteValue("UNIONPAY", "security", "1");
                    errMsg += " 请重新发起交易！";
                    _auo_param.msg = errMsg;
                    return -1;
                }
                // For any other exception the gateway-side outcome is unknown, so the cashier
                // decides it through CheckOrder.
                string confirmMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + outTradeNo;
                // Pads and keeps the last six characters: FlowNo 42 gives "00000042" and then
                // "000042"; FlowNo 1234567 gives "234567".
                string paddedFlowNo = "000000" + _auo_param.FlowNo;
                string orderNo = paddedFlowNo.Substring(paddedFlowNo.Length - 6, 6);
                return CheckOrder(orderNo, "消费/SALE", outTradeNo, confirmMsg);
            }
        }

        /// <summary>
        /// Mirrors Pay_Detail for a refund: the dialog built with "W1" supplies origin_trade_no,
        /// the refund endpoint receives refund_amount instead of total_amount and auth_code, and
        /// BBS10000 leaves payparm as a pending Return keyed by the new out_trade_no.
        /// </summary>
        public override int Return_Detail(PayParameter payparm) {
            string originTradeNo = "";
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string merchantNo = Ini.ReadString("UNIONPAY", "merchant_no", "");
            string termNo = Ini.ReadString("UNIONPAY", "term_no", "");
            string requestIp = Ini.ReadString("UNIONPAY", "request_ip", "");
            string outTradeNo = NewPayOrderNo(0);
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            string timestamp = GetTimeStamp();
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", "");
            string nonce = DateTime.Now.ToString("MMddHHmmssff");
            if (postUrl == "" || merchantNo == "" || termNo == "" || prikeypath == "" || requestIp == "") {
                Km_UnionPayMsgInfo msgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                msgInfo.ShowDialog();
                if (msgInfo.ReTurn != "") {
                    UnionPayParm.msg = msgInfo.ReTurn;
                    return -1;
                }
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                merchantNo = Ini.ReadString("UNIONPAY", "merchant_no", "");
                termNo = Ini.ReadString("UNIONPAY", "term_no", "");
                requestIp = Ini.ReadString("UNIONPAY", "request_ip", "");
                prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
                appId = Ini.ReadString("UNIONPAY", "appId", "");
                serialNo = Ini.ReadString("UNIONPAY", "serialNo", "");
            }
            Km_UnionPaywayInfo wayInfo = new Km_UnionPaywayInfo("W1");
            wayInfo.ShowDialog();
            originTradeNo = wayInfo.Returns;
            if (originTradeNo == "") {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            postUrl += "/api/v3/labs/relation/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            Dictionary<string, object> reqData = new Dictionary<string, object>();
            reqData.Add("merchant_no", merchantNo);
            reqData.Add("term_no", termNo);
            reqData.Add("out_trade_no", outTradeNo);
            // Computed like the sale amount from the same SaleMoney; 8.2 × 100 is slightly below
            // 820 in floating point, and rounding brings it back to "820".
            reqData.Add("refund_amount", Convert.ToInt64(Math.Round(UnionPayParm.SaleMoney * 100d)).ToString());
            reqData.Add("origin_trade_no", originTradeNo);
            reqData.Add("location_info", "{\"request_ip\":\"" + requestIp + "\"}");
            Dictionary<string, object> request = new Dictionary<string, object>() { { "version", "3.0" } };
            request.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("out_org_code", appId);
            string reqDataJson = Json.ToJson(reqData).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
            request.Add("req_data", reqDataJson);
            string body = Json.ToJson(request).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
            string signature = CreateSign(body, appId, serialNo, timestamp, nonce);
            Km_Log.WriteLog("退货 加签 ==> " + signature, "", null);
            string schema = "LKLAPI-SHA256withRSA-AES128";
            string credentials = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + signature + "\"";
            string authorization = schema + " " + credentials;
            Km_Log.WriteLog("退货 传入认证：" + authorization, "", null);
            Km_Log.WriteLog("退货 传入参数：" + body, "", null);
            try {
                string response = DoPost(postUrl, body, "application/json", "application/json", authorization);
                Km_Log.WriteLog("退货 银行返回=====>：" + response, "", null);
                JObject result = JsonConvert.DeserializeObject<JObject>(response);
                string code = result["code"].ToString();
                string msg = result["msg"].ToString();
                Km_Log.WriteLog("UnionPay_sale 返回码:" + code + ";结果描述：" + msg + ";", "", null);
                if (code != "BBS00000" && code != "BBS10000") {
                    UnionPayParm.msg = "退货失败：返回码:" + code + ";结果描述：" + msg;
                    return -1;
                }
                if (code == "BBS00000") {
                    UnionPayParm.msg = "退款成功";
                    string tradeNo = JsonConvert.DeserializeObject<JObject>(result["resp_data"].ToString())["trade_no"].ToString();
                    Km_Log.WriteLog("退货 拉卡拉退款单号：" + tradeNo, "", null);
                    UnionPayParm.CardNo = tradeNo;
                    return 1;
                }
                // Pending refund: payparm holds out_trade_no, which Return_Search sends as
                // out_refund_order_no.
                payparm.PayType = NumPayType.Return;
                payparm.OrderNo = outTradeNo;
                return 0;
            }
            catch (Exception ex) {
                string errMsg = "退货 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                if (ex.Message.Contains("The requested security protocol is not supported") || ex.Message.Contains("不支持请求的安全协议")) {
                    Ini.IniWriteValue("UNIONPAY", "security", "1");
                    errMsg += " 请重新发起交易！";
                    _auo_param.msg = errMsg;
                    return -1;
                }
                string confirmMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + outTradeNo;
                string paddedFlowNo = "000000" + _auo_param.FlowNo;
                string orderNo = paddedFlowNo.Substring(paddedFlowNo.Length - 6, 6);
                // Same six-digit flow number rule and the same manual confirmation as a failed
                // sale post.
                return CheckOrder(orderNo, "退货/REFUND", outTradeNo, confirmMsg);
            }
        }

        /// <summary>
        /// Queries the trade-query endpoint for payparm.OrderNo, such as the out_trade_no a pending
        /// Pay_Detail leaves there. It shows no dialogs and sends no location_info. Any exception,
        /// including a missing field in the reply, returns -1 with the error in msg rather than
        /// going to manual confirmation.
        /// </summary>
        public override int Pay_Search(PayParameter payparm) {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string merchantNo = Ini.ReadString("UNIONPAY", "merchant_no", "");
            string termNo = Ini.ReadString("UNIONPAY", "term_no", "");
            Ini.ReadString("UNIONPAY", "request_ip", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            string timestamp = GetTimeStamp();
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", "");
            string nonce = DateTime.Now.ToString("MMddHHmmssff");
            postUrl += "/api/v3/labs/query/tradequery";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            try {
                Dictionary<string, object> reqData = new Dictionary<string, object>();
                reqData.Add("merchant_no", merchantNo);
                reqData.Add("term_no", termNo);
                reqData.Add("out_trade_no", payparm.OrderNo);
                Dictionary<string, object> request = new Dictionary<string, object>() { { "version", "3.0" } };
                request.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                request.Add("out_org_code", appId);
                string reqDataJson = Json.ToJson(reqData).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
                request.Add("req_data", reqDataJson);
                string body = Json.ToJson(request).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
                string signature = CreateSign(body, appId, serialNo, timestamp, nonce);
                // TryCount appears only in these log lines, so successive queries of one trade can
                // be told apart in the log.
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "查询 加签 ==> " + signature, "", null);
                string schema = "LKLAPI-SHA256withRSA-AES128";
                string credentials = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + signature + "\"";
                string authorization = schema + " " + credentials;
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "查询 传入认证：" + authorization, "", null);
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "查询 传入参数：" + body, "", null);
                string response = DoPost(postUrl, body, "application/json", "application/json", authorization);
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "查询 银行返回=====>：" + response, "", null);
                JObject result = JsonConvert.DeserializeObject<JObject>(response);
                string code = result["code"].ToString();
                string msg = result["msg"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "查询 返回码:" + code + ";结果描述：" + msg + ";", "", null);
                // An accepted code only means the query itself went through; the trade's own
                // result is read from resp_data.trade_state below.
                if (code != "BBS00000" && code != "BBS10000") {
                    UnionPayParm.msg = "消费失败：返回码:" + code + ";结果描述：" + msg;
                    return -1;
                }
                JObject respData = JsonConvert.DeserializeObject<JObject>(result["resp_data"].ToString());
                string tradeState = respData["trade_state"].ToString();
                string tradeNo = respData["trade_no"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "查询交易状态:" + tradeState + ";拉卡拉商户订单号：" + tradeNo, "", null);
                // SUCCESS gives 1 with trade_no in CardNo; DEAL or UNKNOWN gives 0 with PayType
                // set to Pay so the trade stays pending; any other state gives -1 with the state
                // in msg.
                if (tradeState == "SUCCESS") {
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("消费成功！", "", null);
                    UnionPayParm.CardNo = tradeNo;
                    return 1;
                }
                if (tradeState == "DEAL" || tradeState == "UNKNOWN") {
                    payparm.PayType = NumPayType.Pay;
                    return 0;
                }
                _auo_param.msg = "消费失败：响应码:" + code + ";响应描述：" + msg + ";交易状态失败：" + tradeState;
                return -1;
            }
            catch (Exception ex) {
                string errMsg = "查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }

        /// <summary>
        /// Same flow and endpoint as Pay_Search, but the order number goes out as
        /// out_refund_order_no and a DEAL or UNKNOWN state keeps PayType Return.
        /// </summary>
        public override int Return_Search(PayParameter payparm) {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string merchantNo = Ini.ReadString("UNIONPAY", "merchant_no", "");
            string termNo = Ini.ReadString("UNIONPAY", "term_no", "");
            Ini.ReadString("UNIONPAY", "request_ip", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            string timestamp = GetTimeStamp();
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", "");
            string nonce = DateTime.Now.ToString("MMddHHmmssff");
            postUrl += "/api/v3/labs/query/tradequery";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            try {
                Dictionary<string, object> reqData = new Dictionary<string, object>();
                reqData.Add("merchant_no", merchantNo);
                reqData.Add("term_no", termNo);
                reqData.Add("out_refund_order_no", payparm.OrderNo);
                Dictionary<string, object> request = new Dictionary<string, object>() { { "version", "3.0" } };
                request.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                request.Add("out_org_code", appId);
                string reqDataJson = Json.ToJson(reqData).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
                request.Add("req_data", reqDataJson);
                string body = Json.ToJson(request).Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
                string signature = CreateSign(body, appId, serialNo, timestamp, nonce);
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "退款查询 加签 ==> " + signature, "", null);
                string schema = "LKLAPI-SHA256withRSA-AES128";
                string credentials = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + signature + "\"";
                string authorization = schema + " " + credentials;
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "退款查询 传入认证：" + authorization, "", null);
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "退款查询 传入参数：" + body, "", null);
                string response = DoPost(postUrl, body, "application/json", "application/json", authorization);
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "退款查询 银行返回=====>：" + response, "", null);
                JObject result = JsonConvert.DeserializeObject<JObject>(response);
                string code = result["code"].ToString();
                string msg = result["msg"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "退款查询 返回码:" + code + ";结果描述：" + msg + ";", "", null);
                if (code != "BBS00000" && code != "BBS10000") {
                    UnionPayParm.msg = "退款失败：返回码:" + code + ";结果描述：" + msg;
                    return -1;
                }
                JObject respData = JsonConvert.DeserializeObject<JObject>(result["resp_data"].ToString());
                string tradeState = respData["trade_state"].ToString();
                string tradeNo = respData["trade_no"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "退款查询交易状态:" + tradeState + ";拉卡拉商户订单号：" + tradeNo, "", null);
                if (tradeState == "SUCCESS") {
                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("退款成功！", "", null);
                    UnionPayParm.CardNo = tradeNo;
                    return 1;
                }
                if (tradeState == "DEAL" || tradeState == "UNKNOWN") {
                    payparm.PayType = NumPayType.Return;
                    return 0;
                }
                _auo_param.msg = "退款失败：响应码:" + code + ";响应描述：" + msg + ";交易状态失败：" + tradeState;
                return -1;
            }
            catch (Exception ex) {
                string errMsg = "退款查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errMsg, "", null);
                _auo_param.msg = "提示:" + errMsg;
                return -1;
            }
        }

        /// <summary>
        /// Builds the signed text from five fields, each followed by a newline: appId "A1", serial
        /// "S9", timestamp "T", nonce "N" and body "B" give "A1\nS9\nT\nN\nB\n". It signs the UTF-8
        /// bytes with SHA256withRSA using the key file at prikeypath and returns Base64; on any
        /// failure it logs, writes the error to _auo_param.msg and returns an empty string.
        /// </summary>
        public string CreateSign(string strsign, string appId, string serialNo, string timestamp, string nonce) {
            string streamstr = appId + "\n" + serialNo + "\n" + timestamp + "\n" + nonce + "\n" + strsign + "\n";
            try {
                Km_Log.WriteLog("待签名字符串：" + streamstr, "", null);
                string privateKeyText = GetPrivateKey();
                AsymmetricKeyParameter privateKey = null;
                // Key text containing "RSA PRIVATE", the PEM label PKCS#1 keys carry, goes to
                // loadPrivateKeyPk1; any other text, such as a "PRIVATE KEY" file, goes to
                // loadPrivateKeyPk8.
                if (privateKeyText.Contains("RSA PRIVATE")) {
                    privateKey = RsaKeyHelper.loadPrivateKeyPk1(privateKeyText);
                } else {
                    privateKey = RsaKeyHelper.loadPrivateKeyPk8(privateKeyText);
                }
                ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");
                signer.Init(true, privateKey);
                byte[] bytes = Encoding.UTF8.GetBytes(streamstr);
                signer.BlockUpdate(bytes, 0, bytes.Length);
                return Convert.ToBase64String(signer.GenerateSignature());
            }
            catch (Exception ex) {
                string errorMsg = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errorMsg, "", null);
                _auo_param.msg = "提示:" + errorMsg;
                return "";
            }
        }

        /// <summary>
        /// Reads the whole file on every call, so prikeypath must already hold the path loaded by
        /// the calling detail or search method.
        /// </summary>
        private string GetPrivateKey() {
            return File.ReadAllText(prikeypath);
        }

        private string GetPublickKey() {
            return File.ReadAllText(prikeypath);
        }

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC; Convert.ToInt64 on a double rounds to the
        /// nearest integer, so 12.6 elapsed seconds would give 13, not 12.
        /// </summary>
        public string GetTimeStamp() {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }

        /// <summary>
        /// Joins key=value pairs in ordinal key order with &amp;: {b:"2", a:"1"} gives
        /// "a=1&amp;b=2". Ordinal order puts uppercase before lowercase, so "Z" sorts ahead of "a".
        /// </summary>
        private string datasort(Dictionary<string, object> strsign) {
            StringBuilder stringBuilder = new StringBuilder();
            string[] array = strsign.Keys.ToArray<string>();
            Array.Sort(array, new Comparison<string>(string.CompareOrdinal));
            foreach (string text in array) {
                // The cast means a non-string value throws InvalidCastException, and a null value
                // is appended as nothing.
                string value = (string)strsign[text];
                stringBuilder.Append(text + "=" + value + "&");
            }
            return stringBuilder.ToString().TrimEnd('&');
        }

        /// <summary>
        /// Posts postData as UTF-8 with the given Authorization header and returns the full body
        /// decoded as UTF-8. ServicePointManager settings changed here are process-wide and affect
        /// every other HTTP call in the application. Any exception, including the WebException for
        /// a non-success status, is logged and rethrown for the caller's catch.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType, string authorization) {
            try {
                HttpWebRequest httpWebRequest = null;
                ServicePointManager.Expect100Continue = true;
                // security defaults to "0", allowing TLS 1.0 to 1.2; once a detail method has
                // written "1", only TLS 1.0 is offered until the ini value is changed back.
                if (Ini.ReadString("UNIONPAY", "security", "0") == "0") {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
                } else {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                }
                // For https urls (matched ignoring case) revocation-list checking is switched on
                // and Expect100Continue is set back to false, overriding the value set above.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    httpWebRequest = (WebRequest.Create(url) as HttpWebRequest);
                    httpWebRequest.KeepAlive = false;
                    ServicePointManager.CheckCertificateRevocationList = true;
                    ServicePointManager.DefaultConnectionLimit = 100;
                    ServicePointManager.Expect100Continue = false;
                } else {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                }
                httpWebRequest.ContentType = contentType;
                httpWebRequest.Accept = acceptType;
                httpWebRequest.Method = "POST";
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Referer = null;
                httpWebRequest.AllowAutoRedirect = true;
                httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                httpWebRequest.Accept = "*/*";
                httpWebRequest.Proxy = null;
                httpWebRequest.UseDefaultCredentials = true;
                httpWebRequest.PreAuthenticate = true;
                httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, authorization);
                byte[] bytes = Encoding.UTF8.GetBytes(postData);
                using (Stream requestStream = httpWebRequest.GetRequestStream()) {
                    requestStream.Write(bytes, 0, bytes.Length);
                    requestStream.Close();
                }
                string result = "";
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse()) {
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8)) {
                        result = streamReader.ReadToEnd();
                    }
                }
                httpWebRequest.Abort();
                return result;
            }
            catch (Exception ex) {
                Km_Log.WriteLog("lkl.DoPost:" + ex.Message, "", null);
                throw ex;
            }
        }

        /// <summary>
        /// Accepts a server certificate only when SslPolicyErrors is None; its signature matches
        /// RemoteCertificateValidationCallback.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Writes a plain-text receipt to path, replacing any existing file. Each order-number
        /// block is written only when its value differs from the empty string; a null value still
        /// counts as present and prints its heading over an empty line. Encoding.Default is the
        /// system ANSI code page, so the Chinese headings survive only where that page can
        /// represent them.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string pay_order_id, string out_trade_no, string out_refund_no) {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("           POS签购单           \r\n");
            stringBuilder.Append("-------------------------------\r\n");
            stringBuilder.Append(string.Concat(new string[]
            {
                    "流水号: ",
                    flowno,
                    "  操作员号: ",
                    operno,
                    "\r\n"
            }));
            stringBuilder.Append("日期时间: " + datetime + "\r\n");
            stringBuilder.Append("金额: RMB " + money + "\r\n");
            stringBuilder.Append("交易类型: " + trade_type + "\r\n");
            if (pay_order_id != "") {
                stringBuilder.Append("平台订单号：\r\n");
                stringBuilder.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "") {
                stringBuilder.Append("商户订单号：\r\n");
                stringBuilder.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "") {
                stringBuilder.Append("退款订单号：\r\n");
                stringBuilder.Append(out_refund_no + "\r\n");
            }
            stringBuilder.Append("-------------------------------\r\n");
            stringBuilder.Append("            仅供参考             \r\n");
            byte[] bytes = Encoding.Default.GetBytes(stringBuilder.ToString());
            FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Close();
        }

        /// <summary>
        /// Shows the cashier ErrMsg and takes the dialog's Union_Result as the outcome. On
        /// confirmation the trade counts as successful: CardNo becomes "人工确认" followed by the
        /// dialog's Union_OrderNo, and kmprintfile.txt in the log directory is attached as
        /// PrintFile only if it exists; otherwise msg reports failed manual confirmation and -1 is
        /// returned.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg) {
            FrmEndOrderByCasher frmEndOrderByCasher = new FrmEndOrderByCasher(ErrMsg);
            frmEndOrderByCasher.ShowDialog();
            if (frmEndOrderByCasher.Union_Result) {
                string text = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                if (File.Exists(text)) {
                    _auo_param.PrintFile = text;
                }
                _auo_param.CardNo = "人工确认" + frmEndOrderByCasher.Union_OrderNo;
                return 1;
            }
            _auo_param.msg = "交易失败:人工确认交易结果失败！";
            return -1;
        }

        /// <summary>
        /// The text after the asterisk is this class's name.
        /// </summary>
        public static string UnionType = "LKL2:拉卡拉支付5_V3.0*Km_UnionPaylkl2";

        /// <summary>
        /// Set by UnionPay_Sale and UnionPay_Return; the detail and search methods, CreateSign and
        /// CheckOrder write messages through it, so it must be set before they run.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// IniFileStr and Ini both point to kmjxc.ini in the process's current directory as it
        /// stands when the object is created, which need not be the executable's folder; IniFileStr
        /// is what the settings dialog receives.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";

        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        private string privatekey;

        /// <summary>
        /// Written by each detail and search method just before signing and read by GetPrivateKey.
        /// </summary>
        private string prikeypath;

        /// <summary>
        /// Base url plus the endpoint path of the call in progress; each detail and search method
        /// reloads the base from the ini before appending, so paths never pile up across calls.
        /// </summary>
        private string postUrl;
    }
}

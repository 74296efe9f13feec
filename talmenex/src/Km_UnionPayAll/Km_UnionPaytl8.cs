/*
 * Sends scan-code sale and refund requests from a POS to a payment gateway as signed JSON over
 * HTTP and turns each reply into 1 for success or -1 for failure, leaving the result text and
 * receipt path on the caller's parameter object. Each operation reads url, merId and privatekey
 * from the UNIONPAY section of kmjxc.ini, builds a field dictionary, adds an MD5 sign from
 * GetRequesPram, posts it through DoPost and checks code and tradeStatus in the reply. A WAITING
 * status is polled through SearchPayState. An order still pending after polling, or a request that
 * timed out, is handed to a cashier dialog in CheckOrder. Every successful path writes a
 * plain-text receipt with WritePrintFile.
 */
using System;
using static talmenex.Km_UnionCommon;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Web;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Windows.Forms;
using System.Threading;
using System.Management;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaytl8 : Km_UnionPayClass
    {
        /// <summary>
        /// Static description of this implementation; the text after the asterisk matches the class
        /// name.
        /// </summary>
        public static string UnionType = "TL8:河北通联支付5*Km_UnionPaytl8";
        /// <summary>
        /// Parameter object of the call in progress: each public entry point stores its argument
        /// here, and the result text, receipt path and CardNo are written back through it, also
        /// from CheckOrder.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Endpoint of the current request, rebuilt on each call from the ini base URL plus a path;
        /// SearchPayState overwrites it with the query path while a sale or refund is polling.
        /// </summary>
        private string postUrl;
        /// <summary>
        /// Signing key, read again from the ini on each call and passed to GetRequesPram, which
        /// writes only a masked form to the log.
        /// </summary>
        private string privatekey;


        /// <summary>
        /// Same file as Ini, passed to the settings dialog so that values saved there are the ones
        /// Ini later reads. Both paths are fixed from the working directory at the moment the
        /// object is built.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");


        public Km_UnionPaytl8()
        {
            // str_name and str_ini are parallel arrays: the label at each index in the settings
            // dialog pairs with the ini key at the same index.
            str_name = new string[] { "请求地址", "商户号", "MD5密钥" };
            str_ini = new string[] { "url", "merId", "privatekey" };
            funType = "5";
        }


        /// <summary>
        /// 银联消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int Temp = 0;
            string AuthCode = "";
            _auo_param = auo_param;

            // int.Parse throws on a non-numeric MobilePay, and this check sits outside the try, so
            // that exception reaches the caller.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            // For a base value X the sale endpoint becomes X/v1/pos/order.
            postUrl = postUrl + "/v1/pos/order";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            string merId = Ini.ReadString("UNIONPAY", "merId", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // The merchant order number is generated once, before any dialog, so the same value is
            // sent, polled and shown for manual confirmation.
            string outTradeNo = NewPayOrderNo(0);

            // If a required setting reads blank, the settings dialog opens; a non-empty ReTurn
            // aborts with that text, otherwise all three values are read again so the edits take
            // effect in this call.
            if (merId == "" || postUrl == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo Uip = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                Uip.ShowDialog();
                if (Uip.ReTurn != "")
                {
                    _auo_param.msg = Uip.ReTurn;
                    return -1;
                }
                postUrl = Ini.ReadString("UNIONPAY", "url", "") + "/v1/pos/order";
                merId = Ini.ReadString("UNIONPAY", "merId", "");
                privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            }

            // The dialog's Returns is sent as authCode; an empty value counts as cancellation, and
            // nothing is posted.
            Km_UnionPaywayInfo Ufrm = new Km_UnionPaywayInfo("W");
            Ufrm.ShowDialog();
            AuthCode = Ufrm.Returns;
            if (AuthCode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }


            Dictionary<string, object> Prams = new Dictionary<string, object>();
            Prams.Add("merId", merId);
            Prams.Add("version", "1.0");
            Prams.Add("amount", _auo_param.SaleMoney.ToString());
            // The T in the pattern is not a format specifier, so it appears literally between the
            // date and the time.
            Prams.Add("timestamp", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            Prams.Add("productCode", "SCAN");
            Prams.Add("outTradeNo", outTradeNo);
            Prams.Add("authCode", AuthCode.Trim());
            Prams.Add("subject", "扫码支付");

            // The sign covers only the fields added so far and is then added itself, so the JSON
            // body carries every field plus its sign.
            string sign = GetRequesPram(Prams, privatekey);
            Km_Log.WriteLog("消费 获得签名: " + sign, "", null);

            Prams.Add("sign", sign);

            string sendData = Json.ToJson(Prams);
            Km_Log.WriteLog("消费 传入参数:" + sendData, "", null);

            try
            {
                // DoPost logs and rethrows every transport error, so timeouts and broken
                // connections land in the catch below.
                string rec_msg = DoPost(postUrl, sendData, "application/json", "application/json");

                Km_Log.WriteLog("消费 银行返回:" + rec_msg, "", null);

                // Invalid JSON, or a reply without code or msg, throws here; the null from a
                // missing key fails on ToString, and the catch reports the exception text as a
                // plain failure.
                Newtonsoft.Json.Linq.JObject ItemJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rec_msg);
                string code = ItemJson["code"].ToString();
                string msg = ItemJson["msg"].ToString();

                Km_Log.WriteLog("消费 返回码:" + code + ";结果描述：" + msg + ";", "", null);

                // Only code 0000 leads on to tradeStatus; any other code fails at once with the
                // code and description in msg.
                if (code == "0000")
                {
                    string tradeStatus = ItemJson["tradeStatus"].ToString();
                    Km_Log.WriteLog("消费 交易状态:" + tradeStatus, "", null);
                    if (tradeStatus.Trim() == "SUCCESS")
                    {
                        string channelTradeNo = ItemJson["channelTradeNo"].ToString();
                        Km_Log.WriteLog("消费 平台交易号:" + channelTradeNo, "", null);
                        _auo_param.msg = "消费成功！";

                        string str_path = Km_Log.AppDir + "\\kmprintfile.txt";
                        // Left-pads FlowNo to six digits and keeps the last six: "123" becomes
                        // "000000123", then "000123"; "12345678" becomes "345678".
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(str_path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", channelTradeNo);

                        if (System.IO.File.Exists(str_path)) { _auo_param.PrintFile = str_path; }

                        // On return msg holds channelTradeNo, which hands the platform trade
                        // number to the caller.
                        _auo_param.msg = channelTradeNo;
                        Km_Log.WriteLog("消费成功!", "", null);
                        Km_PayLoading.EndLoading();
                        return 1;
                    }
                    else if (tradeStatus.Trim() == "WAITING")
                    {
                        // Polls up to 20 times (i = 1 to 20), 3 seconds apart, so at least 60
                        // seconds of waiting plus up to 20 seconds per query. A 1 or -1 from
                        // SearchPayState ends the loop at once, and 0 keeps it waiting.
                        Km_PayLoading.StartLoading(); Km_PayLoading.Sleep(2);
                        for (int i = 1; i < 21; i++)
                        {
                            Thread.Sleep(3000);
                            Temp = SearchPayState(i.ToString(), _auo_param, outTradeNo);
                            if (Temp == 1) { Km_PayLoading.EndLoading(); return 1; }
                            else if (Temp == -1) { Km_PayLoading.EndLoading(); return -1; }
                        }
                        Km_PayLoading.EndLoading();
                        // After 20 pending answers the outcome is still unknown, so the cashier
                        // decides in CheckOrder with outTradeNo shown as the reference.
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "", null);
                        string err_msg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + outTradeNo;
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(order_no, "消费 / SALE", outTradeNo, err_msg);
                    }
                    else
                    {
                        _auo_param.msg = "消费失败！响应码：" + code + " 描述:" + msg;
                        Km_Log.WriteLog("消费失败！响应码：" + code + " 描述:" + msg, "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "消费失败！响应码：" + code + " 描述:" + msg;
                    Km_Log.WriteLog("消费失败！响应码：" + code + " 描述:" + msg, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                string t_err_msg = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(t_err_msg, "", null);
                // The exception text is matched in both Chinese and English because the framework
                // message follows the system language. A broken connection fails at once, with the
                // configured base URL in msg.
                if (t_err_msg.Contains("基础连接已经关闭: 发送时发生错误") || t_err_msg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string kkurl = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + kkurl + "]连接异常!";
                    return -1;
                }
                else if (t_err_msg.Contains("操作已经超时") || t_err_msg.Contains("The operation has timed out"))
                {
                    // On a timeout the gateway may still have processed the order, so the result
                    // goes to manual confirmation, as an unresolved WAITING does.
                    Km_Log.WriteLog("UnionPay_sale 消费返回异常超时！即将走人工确认", "", null);

                    string err_msg = "银联交易结果异常超时，请人工确认交易结果!\n银联交易凭证号：" + outTradeNo;
                    string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(order_no, "消费 / SALE", outTradeNo, err_msg);
                }
                else
                {
                    // Any other error, including a malformed reply, fails with the exception text
                    // as msg.
                    _auo_param.msg = t_err_msg;
                    return -1;
                }
            }

        }


        /// <summary>
        /// 银联退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int Temp = 0;
            string AuthCode = "";
            _auo_param = auo_param;

            // Same MobilePay threshold as the sale, also outside the try.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            // For a base value X the refund endpoint becomes X/v1/pay/refund.
            postUrl = postUrl + "/v1/pay/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            string merId = Ini.ReadString("UNIONPAY", "merId", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // Here the generated number is sent as outRefundNo, and polling and manual
            // confirmation use it as the reference.
            string outTradeNo = NewPayOrderNo(0);

            if (merId == "" || postUrl == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo Uip = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                Uip.ShowDialog();
                // A non-empty ReTurn from the settings dialog aborts the refund with that text.
                if (Uip.ReTurn != "")
                {
                    _auo_param.msg = Uip.ReTurn;
                    return -1;
                }
            }


            // The value entered in this dialog is sent as tradeNo, the trade to refund, rather
            // than as an authCode.
            Km_UnionPaywayInfo Ufrm = new Km_UnionPaywayInfo("A");
            Ufrm.ShowDialog();
            AuthCode = Ufrm.Returns;
            if (AuthCode == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }



            Dictionary<string, object> Prams = new Dictionary<string, object>();
            Prams.Add("merId", merId);
            Prams.Add("version", "1.0");
            Prams.Add("amount", _auo_param.SaleMoney.ToString());
            Prams.Add("timestamp", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            Prams.Add("outRefundNo", outTradeNo);
            Prams.Add("tradeNo", AuthCode.Trim());
            Prams.Add("reason", "扫码退货");

            // With sorted keys the signed text runs amount, merId, outRefundNo, reason, timestamp,
            // tradeNo, version, then key.
            string sign = GetRequesPram(Prams, privatekey);
            Km_Log.WriteLog("退货 获得签名: " + sign, "", null);

            Prams.Add("sign", sign);

            string sendData = Json.ToJson(Prams);
            Km_Log.WriteLog("退货 传入参数:" + sendData, "", null);

            try
            {
                string rec_msg = DoPost(postUrl, sendData, "application/json", "application/json");

                Km_Log.WriteLog("退货 银行返回:" + rec_msg, "", null);

                Newtonsoft.Json.Linq.JObject ItemJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rec_msg);
                string code = ItemJson["code"].ToString();
                string msg = ItemJson["msg"].ToString();

                Km_Log.WriteLog("退货 返回码:" + code + ";结果描述：" + msg + ";", "", null);

                if (code == "0000")
                {
                    string tradeStatus = ItemJson["tradeStatus"].ToString();
                    Km_Log.WriteLog("退货 交易状态:" + tradeStatus, "", null);
                    if (tradeStatus.Trim() == "SUCCESS")
                    {
                        _auo_param.msg = "退货成功！";
                        string str_path = Km_Log.AppDir + "\\kmprintfile.txt";
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(str_path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / REFUND", outTradeNo);

                        if (System.IO.File.Exists(str_path)) { _auo_param.PrintFile = str_path; }


                        Km_Log.WriteLog("退货成功!", "", null);
                        // On return msg holds the generated refund number for the caller.
                        _auo_param.msg = outTradeNo;
                        Km_PayLoading.EndLoading();
                        return 1;
                    }
                    else if (tradeStatus.Trim() == "WAITING")
                    {
                        Km_PayLoading.StartLoading(); Km_PayLoading.Sleep(2);
                        for (int i = 1; i < 21; i++)
                        {
                            Thread.Sleep(3000);
                            // The status query sends the refund number in its outTradeNo field.
                            Temp = SearchPayState(i.ToString(), _auo_param, outTradeNo);
                            if (Temp == 1) { Km_PayLoading.EndLoading(); return 1; }
                            else if (Temp == -1) { Km_PayLoading.EndLoading(); return -1; }
                        }
                        Km_PayLoading.EndLoading();
                        Km_Log.WriteLog("退货返回状态异常！即将走人工确认", "", null);
                        string err_msg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + outTradeNo;
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(order_no, "退货 / REFUND", outTradeNo, err_msg);
                    }
                    else
                    {
                        _auo_param.msg = "退货失败！响应码：" + code + " 描述:" + msg;
                        Km_Log.WriteLog("退货失败！响应码：" + code + " 描述:" + msg, "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "退货失败！响应码：" + code + " 描述:" + msg;
                    Km_Log.WriteLog("退货失败！响应码：" + code + " 描述:" + msg, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The exception text is sorted into the same three cases as in the sale: broken
                // connection, timeout sent to manual confirmation, or plain failure.
                string t_err_msg = "退货 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(t_err_msg, "", null);
                if (t_err_msg.Contains("基础连接已经关闭: 发送时发生错误") || t_err_msg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string kkurl = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + kkurl + "]连接异常!";
                    return -1;
                }
                else if (t_err_msg.Contains("操作已经超时") || t_err_msg.Contains("The operation has timed out"))
                {
                    Km_Log.WriteLog("退货返回异常超时！即将走人工确认", "", null);

                    string err_msg = "银联交易结果异常超时，请人工确认交易结果!\n银联交易凭证号：" + outTradeNo;
                    string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(order_no, "退货 / REFUND", outTradeNo, err_msg);
                }
                else
                {
                    _auo_param.msg = t_err_msg;
                    return -1;
                }
            }

        }





        /// <summary>
        /// 查询交易状态
        /// </summary>
        /// <param name="i">查询次数</param>
        /// <param name="auo_param"></param>
        /// <param name="outTradeNo">商户订单号</param>
        /// <returns></returns>
        public int SearchPayState(string i, Km_UnionPayParm auo_param, string outTradeNo)
        {
            // Overwrites the shared _auo_param, postUrl and privatekey, so calls on the same
            // object must not overlap.
            _auo_param = auo_param;

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            postUrl = postUrl + "/v1/pay/query";
            Km_Log.WriteLog("第" + i + "次查询 地址 ==> " + postUrl, "", null);

            string merId = Ini.ReadString("UNIONPAY", "merId", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            // After sorting, the signed text runs merId, outTradeNo, timestamp, version, then key;
            // there is no amount field.
            Dictionary<string, object> Prams = new Dictionary<string, object>();
            Prams.Add("merId", merId);
            Prams.Add("version", "1.0");
            Prams.Add("timestamp", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            Prams.Add("outTradeNo", outTradeNo);

            string sign = GetRequesPram(Prams, privatekey);
            Km_Log.WriteLog("第" + i + "次查询 获得签名: " + sign, "", null);

            Prams.Add("sign", sign);

            string sendData = Json.ToJson(Prams);
            Km_Log.WriteLog("第" + i + "次查询 传入参数:" + sendData, "", null);

            try
            {
                string rec_msg = DoPost(postUrl, sendData, "application/json", "application/json");

                Km_Log.WriteLog("第" + i + "次查询 银行返回:" + rec_msg, "", null);

                Newtonsoft.Json.Linq.JObject ItemJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rec_msg);
                string code = ItemJson["code"].ToString();
                string msg = ItemJson["msg"].ToString();

                Km_Log.WriteLog("第" + i + "次查询 返回码:" + code + ";结果描述：" + msg + ";", "", null);

                if (code == "0000")
                {
                    string tradeStatus = ItemJson["tradeStatus"].ToString();
                    Km_Log.WriteLog("第" + i + "次查询 交易状态:" + tradeStatus, "", null);
                    // SUCCESS writes the receipt and sets msg here, so the calling loop only has
                    // to return 1.
                    if (tradeStatus.Trim() == "SUCCESS")
                    {
                        string channelTradeNo = ItemJson["channelTradeNo"].ToString();
                        Km_Log.WriteLog("第" + i + "次查询 平台交易号:" + channelTradeNo, "", null);
                        _auo_param.msg = channelTradeNo;
                        _auo_param.msg = "消费成功！";

                        string str_path = Km_Log.AppDir + "\\kmprintfile.txt";
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(str_path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", channelTradeNo);

                        if (System.IO.File.Exists(str_path)) { _auo_param.PrintFile = str_path; }

                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    else if (tradeStatus.Trim() == "WAITING")
                    {
                        // 0 tells the caller's loop to keep polling; msg is left as it was.
                        return 0;
                    }
                    else
                    {
                        // -1 stops the caller's loop, with this query's failure text in msg.
                        _auo_param.msg = "第" + i + "次查询失败！响应码：" + code + " 描述:" + msg;
                        Km_Log.WriteLog("第" + i + "次查询失败！响应码：" + code + " 描述:" + msg, "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "第" + i + "次查询失败！响应码：" + code + " 描述:" + msg;
                    Km_Log.WriteLog("第" + i + "次查询失败！响应码：" + code + " 描述:" + msg, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // An exception during a query leaves the outcome unknown (0), so polling continues
                // and ends in manual confirmation if no definite result arrives.
                string str_rtn = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str_rtn, "", null);
                _auo_param.msg = str_rtn;
                return 0;
            }
        }







        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="prikey"></param>
        /// <returns></returns>
        private string GetRequesPram(IDictionary parameter, string prikey)
        {
            // Joins k=v& for each key in sorted order, skipping null or empty values and the sign
            // key, then appends key= and the private key and returns the lowercase MD5 hex.
            // Example: merId=M1, amount=10, version=1.0 give
            // "amount=10&merId=M1&version=1.0&key=K".
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // ArrayList.Sort uses the default comparer, so key order follows the comparer's rules
            // for the current culture.
            akeys.Sort();
            foreach (string k in akeys)
            {
                // The cast requires each value to be a string or null; a value of any other type
                // throws InvalidCastException.
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            string PostData = sb.ToString() + "key=" + prikey;
            // Only the masked form of the key reaches the log.
            Km_Log.WriteLog("签名前字符串:" + sb.ToString() + "key=***", "", null);
            return MD5Util.GetMD5(PostData, "utf-8").ToLower();
        }




        /// <summary>
        /// 写打印数据文件
        /// </summary>
        /// <param name="path"></param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string outTradeNo)
        {
            // Builds a fixed text slip from the given values; trade_type supplies the label, and
            // the order-number line appears only when outTradeNo is not empty.
            StringBuilder builderOut = new StringBuilder();
            builderOut.Append("           POS签购单           \r\n");
            builderOut.Append("-------------------------------\r\n");
            builderOut.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            builderOut.Append("日期时间: " + datetime + "\r\n");
            builderOut.Append("金额: RMB " + money + "\r\n");
            builderOut.Append("交易类型: " + trade_type + "\r\n");
            if (outTradeNo != "")
            {
                builderOut.Append("商户订单号：" + outTradeNo + "\r\n");
            }
            builderOut.Append("-------------------------------\r\n");
            builderOut.Append("            仅供参考             \r\n");
            // On .NET Framework, Encoding.Default is the system ANSI code page, so the Chinese
            // labels are stored in that encoding, not UTF-8.
            byte[] buff = Encoding.Default.GetBytes(builderOut.ToString());
            // FileMode.Create truncates any earlier slip, so kmprintfile.txt holds only the latest
            // trade.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(buff, 0, buff.Length);
            fs.Close();
        }


        /// <summary>
        ///  发送http数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="contentType"></param>
        /// <param name="acceptType"></param>
        /// <returns></returns>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // The callback is set on the static ServicePointManager, so it applies to every
                // HTTPS request in the process, not only this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;//启用或者禁用与 Internet 资源的持久连接。
                // When this 20-second limit expires, the request fails with the timed-out message
                // that callers send to manual confirmation.
                request.Timeout = 20 * 1000;
                // Also a process-wide setting, applied again on every post.
                ServicePointManager.DefaultConnectionLimit = 200;//设置最大并发连接数, 从而提高Web请求的吞吐能力。

                byte[] req_bytes = Encoding.UTF8.GetBytes(postData);
                using (Stream reqStream = request.GetRequestStream())
                {
                    reqStream.Write(req_bytes, 0, req_bytes.Length);
                    reqStream.Close();
                }
                Km_Log.WriteLog("TL8.DoPost即将读取请求返回数据！", "", null);

                string result = "";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                // The response has been read in full before Abort, so the result is already in
                // hand when the connection is released.
                request.Abort();
                return result;
            }
            catch (Exception ee) { Km_Log.WriteLog("TLS4.DoPost:" + ee.Message, "", null); throw ee; }

        }

        /// <summary>
        ///  验证返回证书
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when no SSL policy error was reported.
            return sslPolicyErrors == SslPolicyErrors.None;
        }






        /// <summary>
        /// Shows ErrMsg to the cashier. If the cashier confirms, it writes the receipt, sets the
        /// confirmed-success msg and CardNo, and returns 1; otherwise it sets a failure msg and
        /// returns -1.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            FrmEndOrderByCasher _FrmEndOrderByCasher = new FrmEndOrderByCasher(ErrMsg);
            _FrmEndOrderByCasher.ShowDialog();
            if (_FrmEndOrderByCasher.Union_Result)
            {
                string str_path = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);

                WritePrintFile(str_path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no);
                if (System.IO.File.Exists(str_path)) { _auo_param.PrintFile = str_path; }

                // CardNo gets a fixed prefix followed by the order number the cashier entered in
                // the dialog.
                _auo_param.CardNo = "人工确认" + _FrmEndOrderByCasher.Union_OrderNo;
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

/*
 * Runs barcode payments and refunds against a remote JSON payment API on top of Km_UnionPayClass,
 * using settings kept in the UNIONPAY section of kmjxc.ini. Each operation builds a body
 * dictionary and signs it with GetMD5Sign from the merchant key and a timestamp. It then wraps the
 * body with an authorization block and a common block and posts it through PostUrl. The settings
 * sit in instance fields shared by every call, and CheckSetting or UnionPay_ParmSet fills them
 * before the first request. Every operation returns 1 on success, 0 when the result is pending and
 * must be queried later with the order number left in payparm, and -1 on failure with the reason
 * in UnionPayParm.msg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Printing;
using System.Management;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using talmenex.Helper;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayfd : Km_UnionPayClass
    {
        public static string UnionType = "FD:富滇平台支付API5*Km_UnionPayfd";
        /// <summary>
        /// Cached settings start empty so that CheckSetting loads each one from the ini file on
        /// first use; LoadSettings overwrites all five at once.
        /// </summary>
        private string merchantId = "";
        private string ip = "";
        private string address = "";
        private string location = "";
        private string key = "";
        /// <summary>
        /// Base address that every endpoint path is appended to; CheckSetting may switch it to the
        /// test address.
        /// </summary>
        private string url = "https://travel.payapi.example:20094/travelApi/";
        private string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reads and writes the same kmjxc.ini file whose path IniFileStr hands to the settings
        /// dialog, so values the dialog saves are seen here on the next read.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        public Km_UnionPayfd()
            :base()
        {
            // Parallel arrays: label i is shown for ini key i, so both must keep the same order
            // and length (five) when a setting is added.
            this.str_name = new string[] { "商户号", "密钥", "支付IP", "地址", "经纬度" };
            this.str_ini = new string[] { "fd_merchantId", "fd_key", "fd_ip", "fd_address", "fd_location" };
        }

        /// <summary>
        /// Each field is read from the ini file only while it is empty, so values loaded once stay
        /// cached until UnionPay_ParmSet reloads them. IP, address and location are filled in
        /// automatically and written back. Merchant id and key can only come from the operator
        /// dialog. Returns false only if something is still empty after that dialog.
        /// </summary>
        private bool CheckSetting()
        {
            if (string.IsNullOrEmpty(merchantId))
            {
                merchantId = Ini.ReadString("UNIONPAY", "fd_merchantId", "");
            }

            if (string.IsNullOrEmpty(key))
            {
                key = Ini.ReadString("UNIONPAY", "fd_key", "");
            }

            if (string.IsNullOrEmpty(ip))
            {
                ip = Ini.ReadString("UNIONPAY", "fd_ip", "");
                if (string.IsNullOrEmpty(ip))
                {
                    ip = CommonHelper.GetIPAddress();
                    Ini.WriteString("UNIONPAY", "fd_ip", ip);
                }
            }
            if (string.IsNullOrEmpty(address))
            {
                address = Ini.ReadString("UNIONPAY", "fd_address", "");
                if (string.IsNullOrEmpty(address))
                {
                    address = CommonHelper.GetLocation(ip);
                    Ini.WriteString("UNIONPAY", "fd_address", address);
                }
            }
            if (string.IsNullOrEmpty(location))
            {
                location = Ini.ReadString("UNIONPAY", "fd_location", "");
                if (string.IsNullOrEmpty(location))
                {
                    location = "102.832033,24.951908";                    
                    Ini.WriteString("UNIONPAY", "fd_location", location);
                }
            }

            // fd_debug is read on every check, but nothing assigns the production address back, so
            // once the flag has been seen as "1" this instance keeps using the test address.
            if (Ini.ReadString("UNIONPAY", "fd_debug", "0") == "1")
            {
                url = "https://test.payapi.example:20094/travelApi/";                
            }


            // Merchant id and key have no automatic fallback, so on a fresh install this branch
            // opens the dialog for them. The other three normally arrive here already filled.
            if (string.IsNullOrEmpty(merchantId) || string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(address) || string.IsNullOrEmpty(location) || string.IsNullOrEmpty(key))
            {
                string[] names = str_name;
                string[] iniKeys = str_ini;

                Km_UnionPayMsgInfo frm_msg = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, names, iniKeys, "");
                frm_msg.ShowDialog();

                // Reloads every field from the ini file, so values typed into the dialog replace
                // the cached ones, including any field the operator cleared.
                LoadSettings();
                if (string.IsNullOrEmpty(merchantId) || string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(address) || string.IsNullOrEmpty(location) || string.IsNullOrEmpty(key))
                {
                    UnionPayParm.msg = frm_msg.ReTurn;
                    return false;
                }
            }
           
            return true;
        }

        public override int Pay_Detail(PayParameter payparm)
        {
            // Settings are checked before the scanner dialog opens, so a missing merchant id or
            // key stops the sale before a code is read.
            if (!CheckSetting())
                return (-1);

            Km_UnionPaywayInfo pInfo = new Km_UnionPaywayInfo("N");
            pInfo.ShowDialog();

            // The scan dialog returns an empty string when the operator cancels, and that counts
            // as a cancelled sale.
            string auth_code = pInfo.Returns.Trim();
            if (auth_code == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return (-1);
            }

            // The new order number becomes businessOrderId. It is also what Pay_Search later sends
            // when this sale ends up pending.
            string orderNo = NewPayOrderNo(1);

            // Falls back to the fixed operator code "9001" when no operator number is set, for
            // both createUser and createUserName.
            string yycode = string.IsNullOrEmpty(UnionPayParm.OperNo) ? "9001" : UnionPayParm.OperNo;
            // Amount is sent as text with exactly two decimals, e.g. 12.5 becomes "12.50" and 0.5
            // becomes "0.50".
            string money = UnionPayParm.SaleMoney.ToString("#0.00");

            var parameter = new Dictionary<string, object>();
            parameter.Add("merchantId", merchantId);
            parameter.Add("businessOrderId", orderNo);
            parameter.Add("totalAmount", money);
            parameter.Add("payType", 1);
            parameter.Add("notifyUrl", "http://notify.payapi.example:20093/travelApi/notifyTest");
            parameter.Add("barCode", auth_code);
            parameter.Add("createUser", yycode);
            parameter.Add("createUserName", yycode);
            parameter.Add("orderDesc", "订单号:" + orderNo);
            parameter.Add("orderSource", "F01");

            // The item line repeats the order id and amount for a single item (num 1), so price
            // and totalAmount are equal.
            var subGeneralList = new Dictionary<string, object>();
            subGeneralList.Add("businessOrderId", orderNo);
            subGeneralList.Add("merchantId", merchantId);
            subGeneralList.Add("price", money);
            subGeneralList.Add("num", 1);
            subGeneralList.Add("totalAmount", money);
            parameter.Add("subGeneralList", subGeneralList);

            Dictionary<string, object> dp_author = new Dictionary<string, object>();

            string tm = CommonHelper.ConvertDateTimeInt(DateTime.Now, false);
            // The signature is computed while subGeneralList is still a Dictionary, because
            // GetMD5Sign casts that key's value to Dictionary<string, object>. Signing after the
            // swap below would throw an invalid cast.
            string sn = GetMD5Sign(parameter, tm);

            dp_author.Add("sign", sn);
            dp_author.Add("timeStamp", tm);

            //构造common
            var common = new Dictionary<string, object>();
            common.Add("ip", ip);
            common.Add("address", address);
            common.Add("location", location);

            //构造总报文
            parameter["subGeneralList"] = new List<Dictionary<string, object>>() { subGeneralList };
            var data = new Dictionary<string, object>()
            {
                { "authorization", dp_author },
                { "common", common },
                { "body", parameter }
            };

            string postData = Json.ToJson(data);

            string responseData = PostUrl(url + "order/createGeneralOrder", postData, "application/json", "application/json");
            // PostUrl returns this marker when a request failed after more than 3 seconds. The
            // sale is treated as pending, and payparm keeps the order number and Pay type so the
            // caller can query it.
            if (responseData == "AuthByOper")
            {
                payparm.OrderNo = orderNo;
                payparm.PayType = NumPayType.Pay;
                return (0);
            }

            //解析报文
            var parameters = JsonConvert.DeserializeObject<JObject>(responseData);
            try
            {
                if (parameters["status"].ToString() == "0")
                {
                    // The data node is serialised back to text and parsed again as its own JObject
                    // before payStatus is read.
                    var dataItem = JsonConvert.DeserializeObject<JObject>(parameters["data"].ToString());
                    if (dataItem["payStatus"].ToString() == "1")//付款成功
                    {
                        UnionPayParm.msg = "消费成功";
                        // On success CardNo holds the businessOrderId echoed by the server, not a
                        // card number.
                        UnionPayParm.CardNo = dataItem["businessOrderId"].ToString();
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "");
                        return (1);
                    }
                    else if (dataItem["payStatus"].ToString() == "0")//未付款
                    {
                        payparm.OrderNo = orderNo;
                        payparm.PayType = NumPayType.Pay;
                        return (0);
                    }
                    // Any other payStatus is a failure. Unlike Pay_Search, "-1" here is not
                    // treated as pending.
                    UnionPayParm.msg = "交易失败!" + parameters["msg"].ToString();
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
                else
                {
                    UnionPayParm.msg = "交易失败" + parameters["msg"].ToString();
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ee)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ee.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return (-1);
            }
        }

        /// <summary>
        /// Queries a sale by the businessOrderId that Pay_Detail left in payparm.OrderNo. It relies
        /// on the cached settings and does not call CheckSetting itself.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            var parameter = new Dictionary<string, object>();
            parameter.Add("merchantId", merchantId);
            parameter.Add("businessOrderId", payparm.OrderNo);

            Dictionary<string, object> dp_author = new Dictionary<string, object>();

            string tm = CommonHelper.ConvertDateTimeInt(DateTime.Now, false);
            // The body has no subGeneralList, so signing uses only the flat path. Keys sort to
            // businessOrderId then merchantId.
            string sn = GetMD5Sign(parameter, tm);

            dp_author.Add("sign", sn);
            dp_author.Add("timeStamp", tm);

            //构造common
            var common = new Dictionary<string, object>();
            common.Add("ip", ip);
            common.Add("address", address);
            common.Add("location", location);

            //构造总报文
            var data = new Dictionary<string, object>()
            {
                { "authorization", dp_author },
                { "common", common },
                { "body", parameter }
            };

            string postData = Json.ToJson(data);

            string responseData = PostUrl(url + "order/queryPayStatus", postData, "application/json", "application/json");

            // If the query itself times out after more than 3 seconds, the sale stays pending (0)
            // and can be queried again.
            if (responseData == "AuthByOper")
            {
                return (0);
            }
            //解析报文
            var parameters = JsonConvert.DeserializeObject<JObject>(responseData);
            try
            {
                if (parameters["status"].ToString() == "0")
                {
                    var dataItem = JsonConvert.DeserializeObject<JObject>(parameters["data"].ToString());
                    if (dataItem["payStatus"].ToString() == "1")//付款成功
                    {
                        UnionPayParm.msg = "消费成功";
                        UnionPayParm.CardNo = dataItem["businessOrderId"].ToString();
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "");
                        return (1);
                    }
                    else if (dataItem["payStatus"].ToString() == "0" || dataItem["payStatus"].ToString() == "-1")//未付款
                    {
                        return (0);
                    }
                    UnionPayParm.msg = "交易失败!";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
                else
                {
                    UnionPayParm.msg = "交易失败" + parameters["msg"].ToString();
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ee)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ee.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return (-1);
            }
        }

        /// <summary>
        /// Refunds an earlier sale: the operator enters the original order id in a dialog, and a
        /// new order number is made for the refund.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            if (!CheckSetting())
                return (-1);

            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm swipeRetForm = new Km_UnionRetMemoBankForm(UnionPayParm);
            swipeRetForm.ShowDialog();
            // An empty Returns from the refund dialog means the operator cancelled, and the refund
            // is abandoned before any request is sent.
            if (swipeRetForm.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return (-1);
            }

            // The original order id is used both as businessOrderId and as businessOrderSubId,
            // which matches the single item line that Pay_Detail sends.
            string businessOrderId = swipeRetForm.OrgSerialNo;
            // The new number identifies the refund itself (businessRefundId). It is what
            // Return_Search later queries by.
            string orderNo = NewPayOrderNo(1);
            // The refund amount comes from the current SaleMoney, not from the original order,
            // formatted with two decimals.
            string money = UnionPayParm.SaleMoney.ToString("#0.00");

            var parameter = new Dictionary<string, object>();
            parameter.Add("merchantId", merchantId);
            parameter.Add("businessOrderId", businessOrderId);
            parameter.Add("businessOrderSubId", businessOrderId);
            parameter.Add("businessRefundId", orderNo);
            parameter.Add("refundNum", 1);
            parameter.Add("refundAmount", money);
            parameter.Add("type", 0);
            parameter.Add("refundFee", "0");

            Dictionary<string, object> dp_author = new Dictionary<string, object>();

            string tm = CommonHelper.ConvertDateTimeInt(DateTime.Now, false);
            string sn = GetMD5Sign(parameter, tm);

            dp_author.Add("sign", sn);
            dp_author.Add("timeStamp", tm);

            //构造common
            var common = new Dictionary<string, object>();
            common.Add("ip", ip);
            common.Add("address", address);
            common.Add("location", location);

            //构造总报文
            var data = new Dictionary<string, object>()
            {
                { "authorization", dp_author },
                { "common", common },
                { "body", parameter }
            };

            string postData = Json.ToJson(data);

            string responseData = PostUrl(url + "refund/refund", postData, "application/json", "application/json");
            // On a slow failure the refund is left pending with type Return and its refund id in
            // payparm, for Return_Search to resolve.
            if (responseData == "AuthByOper")
            {
                Km_Log.WriteLog("异常交易，查询交易结果");
                payparm.OrderNo = orderNo;
                payparm.PayType = NumPayType.Return;
                return (0);
            }
            //解析报文
            var parameters = JsonConvert.DeserializeObject<JObject>(responseData);
            try
            {
                if (parameters["status"].ToString() == "0")
                {
                    var dataItem = JsonConvert.DeserializeObject<JObject>(parameters["data"].ToString());
                    // A refundStatus of "1" means the refund is done, and refundId from the reply
                    // is stored in CardNo.
                    if (dataItem["refundStatus"].ToString() == "1" )//退款
                    {
                        UnionPayParm.msg = "退款成功";
                        UnionPayParm.CardNo = dataItem["refundId"].ToString();
                        Km_Log.WriteLog("Return_Detail 退款成功！", "");
                        return (1);
                    }
                    else if (dataItem["refundStatus"].ToString() == "0" || dataItem["refundStatus"].ToString() == "5" || dataItem["refundStatus"].ToString() == "6")
                    {
                        payparm.OrderNo = orderNo;
                        payparm.PayType = NumPayType.Return;
                        return (0);
                    }
                    UnionPayParm.msg = "退款失败!";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
                else
                {
                    UnionPayParm.msg = "退款失败" + parameters["msg"].ToString();
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ee)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ee.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return (-1);
            }
        }

        /// <summary>
        /// Queries a refund by the businessRefundId that Return_Detail left in payparm.OrderNo,
        /// using the same status mapping as Return_Detail.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            var parameter = new Dictionary<string, object>();
            parameter.Add("merchantId", merchantId);
            parameter.Add("businessRefundId", payparm.OrderNo);

            Dictionary<string, object> dp_author = new Dictionary<string, object>();

            string tm = CommonHelper.ConvertDateTimeInt(DateTime.Now, false);
            string sn = GetMD5Sign(parameter, tm);

            dp_author.Add("sign", sn);
            dp_author.Add("timeStamp", tm);

            //构造common
            var common = new Dictionary<string, object>();
            common.Add("ip", ip);
            common.Add("address", address);
            common.Add("location", location);

            //构造总报文
            var data = new Dictionary<string, object>()
            {
                { "authorization", dp_author },
                { "common", common },
                { "body", parameter }
            };

            string postData = Json.ToJson(data);

            string responseData = PostUrl(url + "refund/refundQuery", postData, "application/json", "application/json");

            // A timed-out query keeps the refund pending so it can be polled again.
            if (responseData == "AuthByOper")
            {
                return (0);
            }
            //解析报文
            var parameters = JsonConvert.DeserializeObject<JObject>(responseData);
            try
            {
                if (parameters["status"].ToString() == "0")
                {
                    var dataItem = JsonConvert.DeserializeObject<JObject>(parameters["data"].ToString());
                    if (dataItem["refundStatus"].ToString() == "1")//退款成功
                    {
                        UnionPayParm.msg = "退款成功";
                        UnionPayParm.CardNo = dataItem["refundId"].ToString();
                        Km_Log.WriteLog("Return_Detail 退款成功！", "");
                        return (1);
                    }
                    else if (dataItem["refundStatus"].ToString() == "0" || dataItem["refundStatus"].ToString() == "5" || dataItem["refundStatus"].ToString() == "6")
                    {
                        return (0);
                    }
                    UnionPayParm.msg = "退款失败!" + parameters["msg"].ToString();
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
                else
                {
                    UnionPayParm.msg = "交易失败" + parameters["msg"].ToString();
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ee)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ee.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return (-1);
            }
        }

        /// <summary>
        /// Builds the signature text as key=value pairs sorted by ordinal key, skipping empty
        /// values, then appends key=&lt;merchant key&gt;. For the query body {merchantId=M,
        /// businessOrderId=B} and key K the text is "businessOrderId=B&amp;merchantId=M&amp;key=K".
        /// The result is md5(lowercase md5(text) + tm), in lowercase hex.
        /// </summary>
        private String GetMD5Sign(IDictionary parameter, string tm)
        {
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Ordinal order compares raw character codes. So "createUser" comes before
            // "createUserName" and any uppercase-initial key would sort before lowercase ones.
            akeys.Sort(StringComparer.Ordinal);
            foreach (string k in akeys)
            {
                // The value is converted to text only to test for emptiness. For subGeneralList
                // this is the dictionary's type name, which is never empty, so the nested branch
                // always runs.
                var v = parameter[k].ToString();

                if (!string.IsNullOrEmpty(v))
                {
                    // The nested item dictionary is flattened with its own sorted keys into
                    // "subGeneralList=[{businessOrderId=..&merchantId=..&num=1&price=..&totalAmount=..}]&".
                    // Nested values are not skipped when empty.
                    if (k == "subGeneralList")
                    {
                        var pp = (Dictionary<string, Object>)parameter[k];

                        ArrayList akeys2 = new ArrayList(pp.Keys);
                        akeys2.Sort(StringComparer.Ordinal);
                        string s1 = "";
                        foreach (string k2 in akeys2)
                        {
                            var v2 = pp[k2].ToString();

                            s1 += k2 + "=" + v2 + "&";
                        }
                        sb.Append(k + "=" + "[{" + s1.TrimEnd('&') + "}]" + "&");
                    }
                    else
                    {
                        sb.Append(k + "=" + v + "&");
                    }
                }
            }
            // The key is always appended last, without a trailing separator, after all body
            // fields.
            sb.Append("key=" + key);

            string sss = sb.ToString();

            // The log line masks the key by replacing the "key=..." segment with asterisks.
            Km_Log.WriteLog("签名原文:" + sss.Replace("key=" + key, "key=***") + "时间戳:" + tm);
            // The timestamp is not part of the sorted text. It is appended to the first hash
            // before the second hash, so a request sent with a different timeStamp gives a
            // different signature.
            return MD5Util.GetMD5(MD5Util.GetMD5(sss, "utf-8").ToLower() + tm, "utf-8").ToLower();
        }

        /// <summary>
        /// Posts the UTF-8 body and returns the raw response text. A failure after more than 3
        /// seconds becomes the marker "AuthByOper", and a quicker failure is rethrown, so callers
        /// must handle both.
        /// </summary>
        private string PostUrl(string _url, string postData, string contentType, string acceptType)
        {

            DateTime fsTime = DateTime.Now;
            Km_Log.WriteLog("请求地址:" + _url);
            Km_Log.WriteLog("请求内容:" + postData);
            try
            {
                // This sets a process-wide callback that accepts a server certificate only when
                // there are no SSL policy errors. It also applies to other HTTPS requests made
                // through ServicePointManager.
                System.Net.ServicePointManager.ServerCertificateValidationCallback =
                       delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
                       {
                           return errors == System.Net.Security.SslPolicyErrors.None;
                       };

                //HTTPS
                //创建request
                HttpWebRequest webReq = (HttpWebRequest)System.Net.WebRequest.Create(_url);
                // The 10-second timeout is longer than the 3-second threshold below, so a request
                // that times out always produces the pending marker rather than an exception.
                webReq.Timeout = 10000;
                webReq.ContentType = contentType;
                webReq.Accept = acceptType;
                webReq.Method = "POST";
                webReq.KeepAlive = false;
                //发出Post请求
                System.IO.Stream rs = webReq.GetRequestStream();
                byte[] sendBytes = Encoding.UTF8.GetBytes(postData);
                rs.Write(sendBytes, 0, sendBytes.Length);
                rs.Close();
                //获得返回的信息
                StreamReader sr = new StreamReader(webReq.GetResponse().GetResponseStream(), Encoding.UTF8);
                string postResult = sr.ReadToEnd();
                Km_Log.WriteLog("返回内容:" + postResult);
                return postResult;

            }
            catch (Exception eee)
            {
                Km_Log.WriteLog("调用异常:" + eee.Message);
                TimeSpan tt = DateTime.Now - fsTime;
                // A failure that took longer than 3 seconds may have reached the server, e.g. a
                // timeout after the payment was sent. It is reported as pending so the order can
                // be checked by query instead of being assumed failed.
                if (tt.TotalSeconds > 3)
                {
                    Km_Log.WriteLog("进行人工确认流程");
                    return ("AuthByOper");
                }
                else
                    throw eee;
            }
        }

        /// <summary>
        /// Opens the settings dialog on demand. IP, address and location are first filled and
        /// written to the ini file so the dialog's file already holds them, and then the cache is
        /// reloaded. It returns 1 whatever the operator does.
        /// </summary>
        public override int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            ip = Ini.ReadString("UNIONPAY", "fd_ip", "");
            if (string.IsNullOrEmpty(ip))
            {
                ip = CommonHelper.GetIPAddress();
                Ini.WriteString("UNIONPAY", "fd_ip", ip);
            }
            address = Ini.ReadString("UNIONPAY", "fd_address", "");
            if (string.IsNullOrEmpty(address))
            {
                address = CommonHelper.GetLocation(ip);
                Ini.WriteString("UNIONPAY", "fd_address", address);
            }
            location = Ini.ReadString("UNIONPAY", "fd_location", "");
            if (string.IsNullOrEmpty(location))
            {
                location = "102.832033,24.951908";
                Ini.WriteString("UNIONPAY", "fd_location", location);
            }

            // This local value equals the IniFileStr field, so the dialog edits the same file that
            // Ini reads.
            string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
            Km_UnionPayMsgInfo frm_msg = new Km_UnionPayMsgInfo(auo_param, IniFileStr, str_name, str_ini, "");
            frm_msg.ShowDialog();

            LoadSettings();
            return 1;
        }

        /// <summary>
        /// Reads the five settings again from the ini file, which the settings dialog writes.
        /// </summary>
        private void LoadSettings()
        {
            // Unlike CheckSetting, there is no fallback here: a field that is empty in the file
            // stays empty in the cache until the next CheckSetting fills or rejects it.
            merchantId = Ini.ReadString("UNIONPAY", "fd_merchantId", "");
            ip = Ini.ReadString("UNIONPAY", "fd_ip", "");
            address = Ini.ReadString("UNIONPAY", "fd_address", "");
            location = Ini.ReadString("UNIONPAY", "fd_location", "");
            key = Ini.ReadString("UNIONPAY", "fd_key", "");
        }
    }
}

/*
 * Implements a scan-code payment channel on the Km_UnionPayClass base. It reads the merchant
 * number and MD5 key from the UNIONPAY section of kmjxc.ini, and uses dialogs to ask the cashier
 * for missing settings, the customer's payment code or the original sale to refund. It then sends
 * signed GET requests to the gateway's pay, query and refund endpoints. Each request is a string
 * dictionary signed by GetMd5Sign and sent by post. Each JSON reply is signature-checked by
 * VerifySign and mapped to 1 (success), -1 (failure) or 0 (unknown result, left for a later
 * query). CheckSetting must run first, because it loads the key and merchant number that every
 * request signs with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Web.Script.Serialization;
using System.Text;
using System.Security.Cryptography.X509Certificates;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayxy: Km_UnionPayClass
    {
        /// <summary>
        /// Base address only; each call appends an endpoint path such as "/scanUserQrcodePay".
        /// CheckSetting may replace it with the test address, and it stays replaced for the life of
        /// this instance.
        /// </summary>
        private string url_pay = "https://interface.allinpaygx.com/api/access/payInterface";
        private string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reads the same file whose path IniFileStr hands to the settings dialog, so values saved
        /// in the dialog are visible to the re-read in CheckSetting.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        public static string UnionType = "XY:兴业银行接口5*Km_UnionPayxy";
        /// <summary>
        /// Start time of the latest post call; the catch in post measures elapsed time from this
        /// stamp to tell a timeout from a quick failure.
        /// </summary>
        private DateTime dt_request = DateTime.Now;

        /// <summary>
        /// Empty until CheckSetting loads it. Pay_Search does not call CheckSetting, so it relies
        /// on a prior Pay_Detail or Return_Detail on this instance having filled these two fields.
        /// </summary>
        private string merchantNo = "";
        private string md5key = "";


        public Km_UnionPayxy()
        {
            // Dialog labels and ini keys are paired by index: label 0 edits xy_mchnt and label 1
            // edits xy_key, the keys CheckSetting reads back.
            this.str_name = new string[2] { "商户号", "MD5密钥" };
            this.str_ini = new string[2] { "xy_mchnt", "xy_key" };
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }

        /// <summary>
        /// Loads settings lazily and only reads fields that are still empty, so values cached by an
        /// earlier call are kept. Returns false, with UnionPayParm.msg set from the dialog, when
        /// either value is still blank after the cashier has had a chance to enter it.
        /// </summary>
        private Boolean CheckSetting()
        {
            if (string.IsNullOrEmpty(merchantNo))
            {
                merchantNo = Ini.ReadString("UNIONPAY", "xy_mchnt", "");
            }
            if (string.IsNullOrEmpty(md5key))
            {
                md5key = Ini.ReadString("UNIONPAY", "xy_key", "");
            }

            // The debug switch only ever moves url_pay to the test host; setting xy_debug back to
            // 0 has no effect until a new instance is created.
            if (Ini.ReadString("UNIONPAY", "xy_debug", "0") == "1")
            {
                url_pay = "https://interfacetest.allinpaygx.com/api/access/payInterface";
            }


            if (string.IsNullOrEmpty(merchantNo) || string.IsNullOrEmpty(md5key))
            {
                string[] lab_name = this.str_name;
                string[] lab_ini = this.str_ini;
                // Opens a modal dialog, and the code re-reads the ini file afterwards, so anything
                // the cashier saved there is picked up at once.
                Km_UnionPayMsgInfo udbform = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, lab_name, lab_ini, "");
                udbform.ShowDialog();
                merchantNo = Ini.ReadString("UNIONPAY", "xy_mchnt", "");
                md5key = Ini.ReadString("UNIONPAY", "xy_key", "");
                if (string.IsNullOrEmpty(merchantNo) || string.IsNullOrEmpty(md5key))
                {
                    UnionPayParm.msg = udbform.ReTurn;
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Sale by customer payment code. A blank code from the scan dialog counts as a cancel and
        /// returns -1 before anything is sent. Results: 1 = paid and signature verified, -1 =
        /// declined or unparsable, 0 = unknown, with payparm filled so the order can be queried.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {

            if (!CheckSetting()) { return -1; }

            Km_UnionPaywayInfo mcw = new Km_UnionPaywayInfo("N");
            mcw.ShowDialog();
            string authCode = mcw.Returns.Trim();
            if (authCode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            string orderNo = GetUnionOrderNo();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("version", "1.0");
            dic.Add("merchantNo", this.merchantNo);
            dic.Add("authcode", authCode);
            dic.Add("merchantOrderNo", orderNo);
            // The amount is sent in cents, e.g. a SaleMoney of 12.34 becomes "1234".
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even value.
            dic.Add("amount", (Convert.ToInt32(UnionPayParm.SaleMoney * 100)).ToString());
            dic.Add("terminalNo",UnionPayParm.CashNo);
            dic.Add("remark", "订单号" + orderNo);
            
            // The signature is computed before "sign" is added, and GetMd5Sign skips a "sign" key
            // anyway, so the order of these two lines does not affect the value.
            string sign = this.GetMd5Sign(dic);
            dic.Add("sign", sign);

            Km_Log.WriteLog("发送报文:" + Json.ToJson(dic), "");

            // post is outside the try block, so a quick network failure it rethrows leaves this
            // method as an exception instead of returning -1.
            string ret = this.post(this.url_pay + "/scanUserQrcodePay", dic);

            Km_Log.WriteLog("返回报文:" + ret, "");

            // "AuthByOper" is post's marker for a request that failed after more than three
            // seconds. The outcome is unknown, so the decision is handed to CheckOrderOverTime
            // with the new order number.
            if (ret == "AuthByOper")
            {
                return this.CheckOrderOverTime(orderNo, "消费/SALE", "交易发生错误，请手工确认交易结果！");
            }

            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                // A reply that is not a JSON object, or that lacks "status", throws here or on the
                // next line and ends in the catch with -1.
                Dictionary<string, object> ret_js = (Dictionary<string, object>)js.DeserializeObject(ret);
                string status = ret_js["status"]?.ToString();
                string trxstatus = "";
                if (ret_js.Keys.Contains("trxstatus"))
                {
                    trxstatus = ret_js["trxstatus"]?.ToString();
                }

                status = status == null ? "" : status;
                trxstatus = trxstatus == null ? "" : trxstatus;

                // Success needs both the gateway status "0000" and trxstatus "2". The signature is
                // checked only on this path, and a mismatch is reported as a failure even though
                // the gateway reported success.
                if (status == "0000" && trxstatus == "2")
                {
                    if (!VerifySign(ret_js, ret_js["sign"].ToString()))
                    {
                        UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    // The gateway's own order number is stored in CardNo. Return_Detail can later
                    // send such a number as "orderNo" to refund this sale.
                    UnionPayParm.CardNo = ret_js["orderNo"].ToString();
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }

                // trxstatus "1" is a definite failure. The detail text prefers errorMessage over
                // msg, and the message is just the prefix when neither key is present.
                if (trxstatus == "1")
                {
                    string msg = "";
                    if (ret_js.Keys.Contains("errorMessage"))
                    {
                        msg = ret_js["errorMessage"].ToString();
                    }
                    else if (ret_js.Keys.Contains("msg"))
                    {
                        msg  = ret_js["msg"].ToString();
                    }
                    UnionPayParm.msg = "交易失败！"+msg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }

                //如果未通知成功,需要查单
                payparm.OrderNo = orderNo;
                payparm.PayType = NumPayType.Pay;
                return 0;

            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析失败！" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// Queries by merchantOrderNo, the number this program generated, so it serves both sales
        /// and refunds. An "AuthByOper" timeout returns 0 (still unknown) rather than failing.
        /// Otherwise it uses the same 1/-1/0 mapping as the detail methods but leaves payparm
        /// unchanged.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("version", "1.0");
            dic.Add("merchantNo", this.merchantNo);
            dic.Add("merchantOrderNo", payparm.OrderNo);
            string sign = this.GetMd5Sign(dic);
            dic.Add("sign", sign);

            Km_Log.WriteLog("发送报文:" + Json.ToJson(dic), "");

            string ret = this.post(this.url_pay + "/findOrderInfo", dic);

            Km_Log.WriteLog("返回报文:" + ret, "");

            if (ret == "AuthByOper")
            {
                return 0;
            }

            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                Dictionary<string, object> ret_js = (Dictionary<string, object>)js.DeserializeObject(ret);
                string status = ret_js["status"]?.ToString();
                string trxstatus = "";
                if (ret_js.Keys.Contains("trxstatus"))
                {
                    trxstatus = ret_js["trxstatus"]?.ToString();
                }

                status = status == null ? "" : status;
                trxstatus = trxstatus == null ? "" : trxstatus;


                if (status == "0000" && trxstatus == "2")
                {
                    if (!VerifySign(ret_js, ret_js["sign"].ToString()))
                    {
                        UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    UnionPayParm.CardNo = ret_js["orderNo"].ToString();
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }

                if (trxstatus == "1")
                {
                    string msg = "";
                    if (ret_js.Keys.Contains("errorMessage"))
                    {
                        msg = ret_js["errorMessage"].ToString();
                    }
                    else if (ret_js.Keys.Contains("msg"))
                    {
                        msg = ret_js["msg"].ToString();
                    }
                    UnionPayParm.msg = "交易失败！" + msg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }

                return 0;

            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析失败！" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// Refund flow. A blank return from the refund dialog counts as a cancel. The refund gets
        /// its own new merchant order number, which is what payparm carries when the result is
        /// unknown.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            if (!CheckSetting()) { return -1; }

            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm rb = new Km_UnionRetMemoBankForm(UnionPayParm);
            rb.ShowDialog();

            if (rb.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            string OrgSerialNo = rb.OrgSerialNo;
            string OrgAuthId = rb.OrgAuthId;

            string orderNo = GetUnionOrderNo();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("version", "1.0");
            dic.Add("merchantNo", this.merchantNo);
            dic.Add("amount", (Convert.ToInt32(UnionPayParm.SaleMoney * 100)).ToString());
            // Prefers the gateway order number from the original sale. If the cashier gave none,
            // it falls back to the original merchant order number from OrgAuthId. Only one of the
            // two keys is ever sent.
            if (!string.IsNullOrEmpty(OrgSerialNo))
            {
                dic.Add("orderNo", OrgSerialNo);
            }
            else
            {
                dic.Add("oriMerchantOrderNo",  OrgAuthId);
            }
            dic.Add("merchantOrderNo", orderNo);
            
            string sign = this.GetMd5Sign(dic);
            dic.Add("sign", sign);

            Km_Log.WriteLog("发送报文:" + Json.ToJson(dic), "");

            string ret = this.post(this.url_pay + "/refund", dic);

            Km_Log.WriteLog("返回报文:" + ret, "");

            if (ret == "AuthByOper")
            {
                return this.CheckOrderOverTime(orderNo, "退货/RETURN", "交易发生错误，请手工确认交易结果！");
            }

            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                Dictionary<string, object> ret_js = (Dictionary<string, object>)js.DeserializeObject(ret);
                string status = ret_js["status"]?.ToString();
                string trxstatus = "";
                if (ret_js.Keys.Contains("trxstatus"))
                {
                    trxstatus = ret_js["trxstatus"]?.ToString();
                }

                status = status == null ? "" : status;
                trxstatus = trxstatus == null ? "" : trxstatus;

                if (status == "0000" && trxstatus == "2")
                {
                    if (!VerifySign(ret_js, ret_js["sign"].ToString()))
                    {
                        UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    UnionPayParm.CardNo = ret_js["orderNo"].ToString();
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }

                if (trxstatus == "1")
                {
                    string msg = "";
                    if (ret_js.Keys.Contains("errorMessage"))
                    {
                        msg = ret_js["errorMessage"].ToString();
                    }
                    else if (ret_js.Keys.Contains("msg"))
                    {
                        msg = ret_js["msg"].ToString();
                    }
                    UnionPayParm.msg = "交易失败！" + msg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }

                //如果未通知成功,需要查单
                payparm.OrderNo = orderNo;
                payparm.PayType = NumPayType.Return;
                return 0;

            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析失败！" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// Refunds are queried exactly like sales, by the refund's own merchant order number, which
        /// Return_Detail stored in payparm.OrderNo.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            return Pay_Search(payparm);
        }

        //生成签名
        private string GetMd5Sign(System.Collections.IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();

            ArrayList akeys = new ArrayList(parameter.Keys);
            // Ordinal order compares raw character codes, so uppercase letters sort before
            // lowercase ones and the result does not depend on the machine's culture.
            akeys.Sort(StringComparer.Ordinal);

            foreach (string k in akeys)
            {
                // VerifySign passes the parsed response, so numeric and boolean JSON values are
                // written in their JSON text form before being signed.
                object o = parameter[k];
                string v = o is bool ? ((bool)o ? "true" : "false") : Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0)
                {
                    sb.Append(k + v);
                }
            }

            string unsignedString = sb.ToString();

            sb.Append(this.md5key);

            string sbString = sb.ToString();

            // Only the text before the key is logged, so the log shows what was signed without the
            // appended md5key.
            Km_Log.WriteLog("待签名字符串" + unsignedString);

            string md5 = MD5Util.GetMD5(sbString, "utf-8").ToUpper();

            Km_Log.WriteLog("签名后" + md5);

            return md5;
        }

        /// <summary>
        /// Recomputes the signature over every field of the parsed reply except "sign", and
        /// compares it with the received value uppercased, so a lowercase hex signature from the
        /// gateway still matches.
        /// </summary>
        private bool VerifySign(Dictionary<string, object> ret, string sign)
        {
            string md5 = this.GetMd5Sign(ret);
            if (md5 == sign.ToUpper())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the parameters as a query string on a GET request, in the dictionary's enumeration
        /// order, e.g. "...?version=1.0&amp;merchantNo=M1". The trailing "&amp;" is trimmed.
        /// Returns the raw body, the "AuthByOper" marker, or throws.
        /// </summary>
        private string post(string url, Dictionary<string, string> dic)
        {
            url += "?";
            foreach (KeyValuePair<string, string> kv in dic)
            {
                url = url + string.Format("{0}={1}&", kv.Key, kv.Value);
            }
            url = url.TrimEnd('&');
            Km_Log.WriteLog("请求：" + url);
            this.dt_request = DateTime.Now;

            try
            {
                string result = "";
                //初始化服务器远程验证回调函数
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => { return errors == SslPolicyErrors.None; });
                //安全证书支持
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | (SecurityProtocolType)768 | (SecurityProtocolType)3072;
                ServicePointManager.DefaultConnectionLimit = 50;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.Method = "GET";
                request.KeepAlive = false;
                request.ProtocolVersion = HttpVersion.Version10;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                result = reader.ReadToEnd();
                if (response != null) response.Close();
                if (reader != null) reader.Close();

                Km_Log.WriteLog("返回报文："+result);
                return result;
            }
            catch (Exception ec)
            {
                // Failures more than three seconds after the request began become "AuthByOper", so
                // the caller treats the result as unknown. For example, a read timeout after 5
                // seconds gives the marker, while a refused connection after 0.2 seconds is
                // rethrown to the caller.
                if ((DateTime.Now - this.dt_request).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("内部超时定义：" + ec.Message);
                    return "AuthByOper";
                }
                else
                {
                    Km_Log.WriteLog("错误：" + ec.Message);
                    throw ec;
                }
            }
        }
    }
}

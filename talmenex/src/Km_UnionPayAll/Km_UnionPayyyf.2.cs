/*
 * Runs a scan-code sale against a payment gateway, with merchant settings read from the UNIONPAY
 * section of kmjxc.ini in the current working directory. UnionPay_Sale asks the cashier to scan
 * the customer's payment code, posts a JSON order to the gateway and, if the reply code is not
 * "000000", calls SearchPayState up to 12 times, 5 seconds apart. Both methods send through DoPost
 * and write into the shared _auo_param and postUrl fields, so SearchPayState must be given the
 * same order number the sale used. The outcome goes back as 1 or -1, with text in auo_param.msg
 * and an optional receipt path in PrintFile.
 */
using System;
using System.Collections.Generic;
using System.Net;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway-specific implementation of the Km_UnionPayClass sale entry point; holds per-call
    /// state in instance fields, so one instance should not run two sales at once.
    /// </summary>
    public class Km_UnionPayyyf : Km_UnionPayClass
    {
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reads the same file that IniFileStr names; every setting below comes from its UNIONPAY
        /// section.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        static public string UnionType = "YYF:邮驿付前置API*Km_UnionPayyyf";//支付类型
        private Km_UnionPayParm _auo_param;  //全局变量
        /// <summary>
        /// Index-aligned with str2: each display label here pairs with the INI key at the same
        /// position, and both are handed to the settings dialog.
        /// </summary>
        private string[] str1 = new string[] { "正式地址", "商户号", "终端号" };
        private string[] str2 = new string[] { "url", "mcht_cd", "term_id"};
        /// <summary>
        /// Reassigned on every call: the sale sets the scan endpoint and each query replaces it
        /// with the query endpoint.
        /// </summary>
        private string postUrl;
        private string privatekey;
        /// <summary>
        /// Returns 1 when the gateway or a later query confirms payment, and -1 on refusal,
        /// cancellation, an error or 12 polls with no final answer.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param = auo_param;
            // Only requests with MobilePay "5" may use this gateway; anything else is rejected
            // before any setting is read.
            if (_auo_param.MobilePay != "5")
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = Ini.ReadString("UNIONPAY", "url", "").Trim().TrimEnd('/') + "/yyf/order/scanByMerchant";
            string OKPay = "";
            string orderNo = "";
            string paymentChannel = "";
            string agetId = Ini.ReadString("UNIONPAY", "agetId", "");
            string custId = Ini.ReadString("UNIONPAY", "custId", "");
            string driveNo = Ini.ReadString("UNIONPAY", "driveNo", "");
            string tradingIp = Ini.ReadString("UNIONPAY", "tradingIp", "127.0.0.1");
            string custLogin = Ini.ReadString("UNIONPAY", "custLogin", "");

            // Order number is a 17-digit local timestamp plus the last three characters of FlowNo
            // padded with zeros, e.g. FlowNo "42" gives "00042" and then "042", while "12345"
            // keeps only "345".
            orderNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + ("000" + _auo_param.FlowNo).Substring(("000" + _auo_param.FlowNo).Length - 3, 3);
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            string timeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // If any of the five required settings is blank, the settings dialog opens; a
            // non-empty ReTurn from it aborts the sale with that text.
            if (agetId == "" || custId == "" || driveNo == "" || tradingIp == "" || custLogin == "" )
            {
                Km_UnionPayAll.Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(IniFileStr, str1, str2, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }

            // The scan dialog returns the scanned payment code, or an empty string when the
            // cashier cancels.
            Km_UnionPaywayInfo frmWXZFBSaleInfo = new Km_UnionPaywayInfo("W"); //刷二维码
            frmWXZFBSaleInfo.ShowDialog();
            OKPay = frmWXZFBSaleInfo.Returns;
            if (OKPay == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }

            // The channel is chosen from the first two characters of the code, e.g. "28…" maps to
            // 1 and "13…" to 2; every other prefix falls to 3.
            if (OKPay.Substring(0, 2) == "28")
            {
                paymentChannel = "1"; //支付宝扫码
            }
            else if (OKPay.Substring(0, 2) == "13")
            { paymentChannel = "2"; } //微信扫码
            else
            { paymentChannel = "3"; } //银联扫码

            Dictionary<string, object> vt = new Dictionary<string, object>();


            // Keys and values form the request body for the scan endpoint; the amount and the
            // order number are the only per-sale values besides the scanned code.
            vt.Add("access", "2");
            vt.Add("agetId", agetId);
            vt.Add("custId", custId);
            vt.Add("driveNo", driveNo);
            vt.Add("tradingIp", tradingIp);
            vt.Add("custLogin", custLogin);
            // Amount is sent in hundredths, e.g. a sale of 12.34 is multiplied to 1234 before
            // being formatted as text.
            vt.Add("txamt", (_auo_param.SaleMoney * 100).ToString());
            vt.Add("txamtOrder", (_auo_param.SaleMoney * 100).ToString());
            vt.Add("code", OKPay.Trim());
            vt.Add("paymentChannel", paymentChannel);
            vt.Add("orderNo", orderNo);
            vt.Add("timeStamp",timeStamp);
            vt.Add("version", "1.0.0");
            string signdata = "";
            Km_Log.WriteLog("消费 得到签名数据："+ signdata,"",null);
            vt.Add("sign", signdata);
            
            System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string tstr = jsonSerializer.Serialize(vt).ToString();
            Km_Log.WriteLog("消费 业务数据json串：" + tstr, "", null);
            Km_Log.WriteLog("消费 请求地址：" + postUrl, "", null);
            try
            {
                string returnTxt = DoPost(postUrl, tstr, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回=====>：" + returnTxt.ToString(), "", null);
                Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(returnTxt);
                // A reply without a "code" or "msg" field makes ToString throw on null, which the
                // catch below turns into -1.
                string resultCode = obj["code"].ToString();
                string resultMsg = obj["msg"].ToString();
                Km_Log.WriteLog("消费 返回响应码:" + resultCode + ";应答信息：" + resultMsg, "", null);
                if (resultCode == "000000")
                {
                    _auo_param.msg = " 消费成功！";
                    // The receipt path is only reported when the file already exists in the
                    // application directory.
                    string File = Km_Log.AppDir + "\\ kmprintfile.txt";
                    if (System.IO.File.Exists(File))
                    {
                        _auo_param.PrintFile = File;
                    }
                    Km_Log.WriteLog("消费成功!", "", null);
                    return 1;
                }
                else
                {
                    int retcode = 0;
                    // Runs for i = 1 through 12, sleeping 5 seconds before each query, so about 60
                    // seconds of waiting; a query result of 0 means keep polling.
                    for (int i=1; i<13; i++)
                    {
                        System.Threading.Thread.Sleep(5000);
                        retcode = SearchPayState(i.ToString(), _auo_param, orderNo);
                        if (retcode == 1)
                        {
                            return 1;
                        } else if (retcode == -1)
                        {
                            return -1;
                        }


                    }
                    // Reached only when all 12 queries returned 0.
                    _auo_param.msg = "消费超时60S，消费失败！";
                    _auo_param.msg = "消费失败：" + "消费超时60S，消费失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Network failures, HTTP error statuses and unparsable replies all end the sale
                // here with -1.
                string errmsg = "UnionPay_sale 返回数据：" + "异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errmsg, "", null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
         
        /// <summary>
        /// Queries the order by orderNo; the string i is only used to number log lines. Returns 1
        /// on "000000", 0 on any other code, and -1 on an exception, which stops the caller's
        /// polling.
        /// </summary>
        private int SearchPayState(string i, Km_UnionPayParm auo_param, string orderNo)
        {
            _auo_param = auo_param;
            _auo_param = auo_param;
            // Switches the shared postUrl to the query endpoint, built from the same base URL as
            // the sale.
            postUrl = Ini.ReadString("UNIONPAY", "url", "").Trim().TrimEnd('/') + "/yyf/order/tradeQuery";
            string agetId = Ini.ReadString("UNIONPAY", "agetId", "");
            string custId = Ini.ReadString("UNIONPAY", "custId", "");
            string driveNo = Ini.ReadString("UNIONPAY", "driveNo", "");
            string tradingIp = Ini.ReadString("UNIONPAY", "tradingIp", "127.0.0.1");
            string custLogin = Ini.ReadString("UNIONPAY", "custLogin", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            string timeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            Dictionary<string, object> vt = new Dictionary<string, object>();
            vt.Add("orderNo", orderNo);
            vt.Add("agetId", agetId);
            vt.Add("custId", custId);
            vt.Add("driveNo", driveNo);
            vt.Add("tradingIp", tradingIp);
            vt.Add("custLogin", custLogin);
            vt.Add("timeStamp", timeStamp);
            vt.Add("version", "1.0.0");
            string signdata = "";
            Km_Log.WriteLog("第"+ i + "次查询 得到签名数据：" + signdata, "", null);
            vt.Add("sign", signdata);

            System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string tstr = jsonSerializer.Serialize(vt).ToString();
            Km_Log.WriteLog("第" + i + "次查询 业务数据json串：" + tstr, "", null);
            Km_Log.WriteLog("第" + i + "次查询 请求地址：" + postUrl, "", null);
            try
            {
                string returnTxt = DoPost(postUrl, tstr, "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次查询 银行返回=====>：" + returnTxt.ToString(), "", null);
                Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(returnTxt);
                string resultCode = obj["code"].ToString();
                string resultMsg = obj["msg"].ToString();
                Km_Log.WriteLog("第" + i + "次查询 返回响应码:" + resultCode + ";应答信息：" + resultMsg, "", null);
                // On success it sets the same message and receipt path as an immediate sale
                // success, so the caller can return 1 directly.
                if (resultCode == "000000")
                {
                    _auo_param.msg = " 消费成功！";
                    string File = Km_Log.AppDir + "\\ kmprintfile.txt";
                    if (System.IO.File.Exists(File))
                    {
                        _auo_param.PrintFile = File;
                    }
                    Km_Log.WriteLog("消费成功!", "", null);
                    return 1;
                }
                // Any other code, including a declined payment, is treated as still pending.
                return 0;
            }
            catch (Exception ex)
            {
                // Exceptions do not count as pending: returning -1 makes the caller give up at
                // once.
                string errmsg = "第" + i + "次查询 返回数据：" + "异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errmsg, "", null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
       
       

        /// <summary>
        /// 验证SSL证书
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // This assigns a process-wide callback on ServicePointManager, so it applies to
                // every HTTPS request in the application, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create(url);
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;

                request.GetRequestStream();
                // The body is sent as UTF-8 bytes, and the response below is decoded as UTF-8 as
                // well.
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postData);

                using (System.IO.Stream myStream = request.GetRequestStream())
                {
                    myStream.Write(byteArray, 0, byteArray.Length);
                    myStream.Close();
                }


                // GetResponse throws a WebException for HTTP error statuses, which reaches the
                // caller's catch rather than being returned as text.
                System.IO.StreamReader reader = new System.IO.StreamReader(request.GetResponse().GetResponseStream(), System.Text.Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Accepts the server certificate only when no SSL policy error is reported for it.
        /// </summary>
        private bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}

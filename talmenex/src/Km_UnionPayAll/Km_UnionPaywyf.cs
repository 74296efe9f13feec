/*
 * Runs sales and refunds through a remote payment gateway by overriding the base payment class,
 * reporting results through the return value (1 success, -1 failure, or whatever
 * CheckOrderOverTime returns) and through msg and CardNo on the shared UnionPayParm. Each public
 * call first requires MobilePay to be at least 5. It then runs checksetting, which loads merchant
 * id, password and machine code from the ini file, prompts for them when missing, and makes sure a
 * public key is loaded from disk or downloaded. Each request is a JSON string built with
 * string.Format, encrypted by rsaEncode, prefixed with "s=" and posted by SendDataByPost. The
 * reply is parsed by JsonToDictionary, where field "f" decides the outcome, and unresolved sales
 * fall back to polling in queryorder. Credentials and key stay cached on the instance between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Threading;
using System.Collections;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaywyf : Km_UnionPayClass
    {

        string url_pay = "https://payapi.498.net/api3.0/api.php";

        /// <summary>
        /// Cached per instance; checksetting only re-reads a field from the ini file's UNIONPAY
        /// section while it is empty, and wyf_key is passed by rsaEncode to RSA.FromXmlString.
        /// </summary>
        string wyf_merId="";
        string wyf_pw = "";
        string wyf_sn = "";
        string wyf_key = "";

        public static string UnionType = "WYF:微邮付5*Km_UnionPaywyf";

        /// <summary>
        /// Both resolve kmjxc.ini against the current working directory. IniFileStr is handed to
        /// the settings form, and Ini reads back what that form wrote.
        /// </summary>
        public string IniFileStr = System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini");
        Km_IniFile Ini = new Km_IniFile( System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini"));

        public Km_UnionPaywyf()
        {
            // Parallel arrays: the label at each index is the prompt for the ini key at the same
            // index when checksetting opens Km_UnionPayMsgInfo.
            str_name = new string[] { "商户号", "商户密码", "机器码" };
            str_ini = new string[] { "wyf_merId", "wyf_pw", "wyf_sn" };
        }

        /// <summary>
        /// 销售交易
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Stored on the instance so queryorder, which takes only the order number, can write
            // msg and CardNo to the same object.
            UnionPayParm = auo_param;
            // Values below 5 stop the sale before any setting or network work; a non-numeric
            // MobilePay makes int.Parse throw FormatException.
            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string setttingerr;
            if (!checksetting(auo_param, out setttingerr))
            {
                UnionPayParm.msg = setttingerr;
                return -1;
            }


            Km_UnionPaywayInfo fbu_pay = new Km_UnionPaywayInfo("N");
            fbu_pay.ShowDialog();
            // The trimmed dialog result is sent as the "c" field; an empty value is taken as a
            // cancel.
            string payway = fbu_pay.Returns.Trim();
            if (payway == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            // The same number is sent as "oo" here and as "o" in queryorder, so it must be reused
            // unchanged for polling.
            string unionOrderNo = GetUnionOrderNo();

            // The outer braces are added outside string.Format because braces inside the format
            // string would have to be escaped.
            string txnString = "{";
            string txnFormat = "\"a\":\"payScan\",\"i\":\"0\", \"j\":\"{0}\", \"c\":\"{1}\", \"q\":\"0\", \"t\":\"1\", \"tn\":\"0001\", \"z\":\"2\", \"oo\":\"{2}\", \"notify_url\":\"\"";
            string strreqjosn = ""; //　发送给第3方的JSON数据
            string retjosn;

            // SaleMoney is written as a JSON string, e.g. 12.5 gives "j":"12.5".
            txnString = txnString + string.Format(txnFormat, UnionPayParm.SaleMoney.ToString(), payway, unionOrderNo) + "}";
            Km_Log.WriteLog("原文:" + txnString);

            // The merchant id is appended to the ciphertext inside rsaEncode before URL encoding;
            // "s=" names the form field.
            strreqjosn = "s=" + rsaEncode(wyf_key,  txnString, wyf_merId);

            Km_Log.WriteLog("密文:" + strreqjosn);

            retjosn = SendDataByPost(url_pay, strreqjosn, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
            // SendDataByPost returns an empty string on any exception, including a timeout after
            // the server may already have taken the order, so the outcome is polled rather than
            // failed.
            if (string.IsNullOrEmpty(retjosn))
            {
                return queryorder(unionOrderNo);
            }

            IDictionary<string, object> strResult = JsonToDictionary(retjosn);
            // Reading "f" throws KeyNotFoundException if the reply lacks it; any value other than
            // "1" or "0" is treated as still pending.
            if (strResult["f"].ToString() == "1") // 成功
            {
                IDictionary<string, object> respData = (IDictionary<string, object>)strResult["d"];
                UnionPayParm.msg = "消费成功";
                Km_Log.WriteLog("UnionPay_sale 消费成功！");
                WritePosPrintFile(unionOrderNo, "消费/SALE", respData["go"].ToString());
                string payway_type = respData["q"].ToString();
                // Maps "2", "1" and "9" to a label and appends the "go" value, e.g. q "2" and go
                // "ABC" gives "微信ABC"; an unknown code leaves only the "go" value.
                UnionPayParm.CardNo = (payway_type == "2" ? "微信" : (payway_type == "1" ? "支付宝" : (payway_type == "9" ? "银联" : ""))) + respData["go"].ToString();
                return 1;
            }
            else if (strResult["f"].ToString() == "0") // 失败
            {
                UnionPayParm.msg = "消费失败:" + strResult["m"].ToString();
                Km_Log.WriteLog("UnionPay_sale 消费失败！" + UnionPayParm.msg);
                return -1;
            }
            else
            {
                return queryorder(unionOrderNo);
            }
        }

        /// <summary>
        ///  查询交易
        /// </summary>
        /// <param name="unionOrderNo"></param>
        /// <returns></returns>
        int queryorder(string unionOrderNo)
        {

            string txnString = "{";
            string txnFormat = "\"a\":\"payChk\", \"tn\":\"0001\",\"o\":\"{0}\"";
            string strreqjosn = ""; //　发送给第3方的JSON数据
            string retjosn;

            txnString = txnString + string.Format(txnFormat, unionOrderNo) + "}";
            Km_Log.WriteLog("原文:" + txnString);

            strreqjosn = "s=" + rsaEncode(wyf_key,  txnString, wyf_merId);

            Km_Log.WriteLog("密文:" + strreqjosn);

            // Start of the 60 second cap checked at the top of each attempt.
            DateTime StarTime = DateTime.Now;

            try
            {
                Km_PayLoading.StartLoading();

                // Stops after 15 attempts or once more than 60 seconds have passed, whichever
                // comes first. Each attempt first waits via Km_PayLoading.Sleep(3), and the
                // request's own 10 second timeout adds to the elapsed time.
                for (int i = 0; i < 15; i++)
                {
                    if ((DateTime.Now - StarTime).TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(3);

                    retjosn = SendDataByPost(url_pay, strreqjosn, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
                    // An empty reply only means this attempt failed, so polling continues.
                    if (string.IsNullOrEmpty(retjosn))
                    {
                        continue;
                    }

                    IDictionary<string, object> strResult = JsonToDictionary(retjosn);
                    if (strResult["f"].ToString() == "1") // 成功
                    {
                        Km_PayLoading.EndLoading();
                        IDictionary<string, object> respData = (IDictionary<string, object>)strResult["d"];
                        UnionPayParm.msg = "消费成功";
                        Km_Log.WriteLog("queryorder 消费成功！");
                        WritePosPrintFile(unionOrderNo, "消费/SALE", respData["go"].ToString());
                        // The query reply's payment type is read from "qt", not "q".
                        string payway_type = respData["qt"].ToString();
                        UnionPayParm.CardNo = (payway_type == "2" ? "微信" : (payway_type == "1" ? "支付宝" : (payway_type == "9" ? "银联" : ""))) + respData["go"].ToString();
                        return 1;
                    }
                    else if (strResult["f"].ToString() == "0") // 失败
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "消费失败:" + strResult["m"].ToString();
                        Km_Log.WriteLog("UnionPay_sale 消费失败！" + UnionPayParm.msg);
                        return -1;
                    }
                }
                Km_PayLoading.EndLoading();
                // When neither success nor failure was seen in time, CheckOrderOverTime gets the
                // order number and a message asking for manual confirmation, and its return value
                // becomes the result.
                return CheckOrderOverTime(unionOrderNo, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！", "");
            }
            catch (Exception ex)
            {
                // Closes the loading indicator before the exception reaches the caller; a parse
                // error from JsonToDictionary ends up here.
                Km_PayLoading.EndLoading();
                throw ex;
            }
        }


        /// <summary>
        /// 退货交易
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string setttingerr;
            if (!checksetting(auo_param, out setttingerr))
            {
                UnionPayParm.msg = setttingerr;
                return -1;
            }

            // Set before the form is built, because the form receives this same parameter object.
            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm fbu_memobank = new Km_UnionRetMemoBankForm(UnionPayParm);
            fbu_memobank.ShowDialog();
            if (fbu_memobank.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }

            // OrgAuthId, when present, is used as the original order reference "o"; otherwise
            // OrgSerialNo is used. Both branches share the same format, and "tj" carries
            // SaleMoney.
            string OrgSerialNo = fbu_memobank.OrgSerialNo;
            string OrgAuthId = fbu_memobank.OrgAuthId;
            // This new number is not sent in the refund request; it is used only for the print
            // file and CheckOrderOverTime.
            string unionOrderNo = GetUnionOrderNo();
            string txnString = "";
            if (!string.IsNullOrEmpty(OrgAuthId))
            {
                string txnFormat = "\"a\":\"tuikuan\", \"i\":\"0\", \"tj\":\"{0}\", \"o\":\"{1}\", \"tn\":\"0001\"";
                txnString = "{" + string.Format(txnFormat, UnionPayParm.SaleMoney.ToString(), OrgAuthId) + "}";
            }
            else
            {
                string txnFormat = "\"a\":\"tuikuan\", \"i\":\"0\", \"tj\":\"{0}\", \"o\":\"{1}\", \"tn\":\"0001\"";
                txnString = "{" + string.Format(txnFormat, UnionPayParm.SaleMoney.ToString(), OrgSerialNo) + "}";
            }
            Km_Log.WriteLog("原文:" + txnString);

            txnString = "s=" + rsaEncode(wyf_key,  txnString, wyf_merId);

            Km_Log.WriteLog("密文:" + txnString);

            string retjosn = SendDataByPost(url_pay, txnString, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
            if (string.IsNullOrEmpty(retjosn))
            {
                // No refund reply was read, so the cashier is asked to confirm the refund outcome
                // by hand.
                return CheckOrderOverTime(unionOrderNo, "退货/RETURN", "未收到退款结果，请手工确认退款结果！", "");
            }

            IDictionary<string, object> strResult = JsonToDictionary(retjosn);
            // Unlike a sale, any "f" other than "1" is a final failure here, with no polling; a
            // missing "m" would throw.
            if (strResult["f"].ToString() == "1") // 成功
            {
                IDictionary<string, object> respData = (IDictionary<string, object>)strResult["d"];
                UnionPayParm.msg = "退款成功";
                Km_Log.WriteLog("UnionPay_Return 退款成功！");
                WritePosPrintFile(unionOrderNo, "退货/RETURN", respData["go"].ToString());
                string payway_type = respData["q"].ToString();
                UnionPayParm.CardNo = (payway_type == "2" ? "微信" : (payway_type == "1" ? "支付宝" : (payway_type == "9" ? "银联" : ""))) + respData["go"].ToString();
                return 1;
            }
            else
            {
                UnionPayParm.msg = "退款失败:" + strResult["m"].ToString();
                Km_Log.WriteLog("UnionPay_Return 退款失败！" + UnionPayParm.msg);
                return -1;
            }
        }




        /// <summary>
        /// Returns true only when all three credentials are non-empty and a key is loaded;
        /// otherwise errmsg carries the reason. auo_param is used only to build the settings form.
        /// </summary>
        bool checksetting(Km_UnionPayParm auo_param, out string errmsg)
        {
            errmsg = "";
            if (string.IsNullOrEmpty(wyf_merId))
            {
                wyf_merId = Ini.ReadString("UNIONPAY", "wyf_merId", "");
            }
            if (string.IsNullOrEmpty(wyf_pw))
            {
                wyf_pw = Ini.ReadString("UNIONPAY", "wyf_pw", "");
            }
            if (string.IsNullOrEmpty(wyf_sn))
            {
                wyf_sn = Ini.ReadString("UNIONPAY", "wyf_sn", "");
            }

            // If any credential is still empty, the form writes to the ini file and all three are
            // re-read, replacing any cached values.
            if (string.IsNullOrEmpty(wyf_merId) || string.IsNullOrEmpty(wyf_pw) || string.IsNullOrEmpty(wyf_sn))
            {
                string[] info_name = str_name;
                string[] info_ini = str_ini;
                Km_UnionPayMsgInfo fbu_info = new Km_UnionPayMsgInfo(auo_param, IniFileStr, info_name, info_ini, "");
                fbu_info.ShowDialog();

                wyf_merId = Ini.ReadString("UNIONPAY", "wyf_merId", "");
                wyf_pw = Ini.ReadString("UNIONPAY", "wyf_pw", "");
                wyf_sn = Ini.ReadString("UNIONPAY", "wyf_sn", "");

                if (string.IsNullOrEmpty(wyf_merId)  || string.IsNullOrEmpty(wyf_pw) || string.IsNullOrEmpty(wyf_sn))
                {
                    // The form's ReTurn text becomes the error shown to the caller.
                    errmsg = fbu_info.ReTurn;
                    return false;
                }
                // New credentials trigger a key download right away, which also rewrites the key
                // file read just below.
                GetMchKey();
            }

            // Runs on every call, so a key file on disk replaces whatever key is cached. The
            // newline after the END line is removed before decoding.
            if (System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, "pay498_key.pem")))
            {
                string getk = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.StartupPath, "pay498_key.pem"), Encoding.UTF8);
                wyf_key = opensslkey.DecodePEMKey(getk.Replace("-----END PUBLIC KEY-----\n", "-----END PUBLIC KEY-----"));
            }
            // A missing file or an empty decode result triggers a download; a download that is
            // still empty fails the check.
            if(string.IsNullOrEmpty(wyf_key))
            {
                GetMchKey();

                if (string.IsNullOrEmpty(wyf_key))
                {
                    errmsg = "密钥下载失败，请检查！";
                    return false;
                }
            }
            return true;
        }

        void GetMchKey()
        {

            // Cleared first so a failed or rejected download leaves it empty, which checksetting
            // treats as an error.
            wyf_key = "";
            // Sent unencrypted as a "json=" field; SendDataByPost masks payloads starting with
            // "json=" in the log because this one contains the password.
            string json = "json={" + string.Format("\"a\":\"getMchKey\",\"e\":\"{0}\",\"p\":\"{1}\",\"sn\":\"{2}\"", wyf_merId, wyf_pw, wyf_sn ) + "}";
            string retjosn = SendDataByPost(url_pay, json, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
            if (string.IsNullOrEmpty(retjosn))
            {
                return ;
            }

            IDictionary<string, object> strResult = JsonToDictionary(retjosn);
            if (strResult["f"].ToString() == "1") // 成功
            {
                string key = ((IDictionary<string, object>)strResult["d"])["k"].ToString() ;

                // Overwrites the key file (append false) with the raw key text, so later calls can
                // load it from disk without the network.
                StreamWriter sw = new StreamWriter( System.IO.Path.Combine(Application.StartupPath, "pay498_key.pem"), false, Encoding.UTF8);
                sw.Write(key);
                sw.Flush();
                sw.Close();
                wyf_key = opensslkey.DecodePEMKey(key.Replace("-----END PUBLIC KEY-----\n", "-----END PUBLIC KEY-----"));
                return ;
            }

        }



        #region 请求通讯
        public string SendDataByPost(string url, string postData, string contentType, string acceptType)
        {

            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
            // The timeout is in milliseconds. ContentType is fixed here, whatever contentType and
            // acceptType hold.
            httpRequest.Timeout = 10000;    // 10秒超时
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            Km_Log.WriteLog("发送:" + (postData != null && postData.StartsWith("json=") ? "json=******" : postData));
            try
            {
                byte[] sarr = Encoding.UTF8.GetBytes(postData);
                httpRequest.GetRequestStream().Write(sarr, 0, sarr.Length);
                Stream str = (httpRequest.GetResponse()).GetResponseStream();
                StreamReader sr = new StreamReader(str, System.Text.Encoding.GetEncoding("utf-8"));
                string reStr = sr.ReadToEnd();
                sr.Close();
                str.Close();
                str.Dispose();
                httpRequest.Abort();
                Km_Log.WriteLog("返回:" + reStr);
                return reStr;
            }
            catch (System.Exception ex)
            {
                Km_Log.WriteLog("请求错误:" + ex.Message);
                httpRequest.Abort();
                httpRequest = null;
                return "";
            }
        }
        #endregion


        #region MD5-RSA+base加签名
        /// <summary>
        /// md5加签
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncryptionMD5(string str)
        {
            // The input is trimmed and read in the system default encoding; the result is 32
            // uppercase hex characters with the dashes removed.
            byte[] result = System.Text.Encoding.Default.GetBytes(str.Trim());
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            return System.BitConverter.ToString(md5.ComputeHash(result)).Replace("-", "");
        }

        public static string rsaEncode(string publickey, string str, string business_no)
        {
            //读取出原密钥对
            string pubKey = publickey; //对应JAVA中服务器提供的RSA公钥
            System.Security.Cryptography.RSACryptoServiceProvider RSA = new System.Security.Cryptography.RSACryptoServiceProvider();
            string re = "";
            //加密
            int l = str.Length;

            // Number of chunks is ceil(l / 117), e.g. l = 250 gives 250 % 117 = 16, so (250 - 16)
            // / 117 + 1 = 3 chunks of 117, 117 and 16. An empty string gives 0 chunks, leaving
            // only business_no.
            int ls = l % 117 > 0 ? (l - l % 117) / 117 + 1 : l / 117;
            for (int i = 0; i < ls; i++)
            {
                // Chunks are cut by character count; the last one takes the remainder.
                string mw = str.Substring(i * 117, l - 117 * i < 117 ? l - 117 * i : 117);
                RSA.FromXmlString(pubKey);
                // fOAEP false selects PKCS#1 v1.5 padding. Each chunk is Base64-encoded separately
                // and joined with no separator.
                string res = System.Convert.ToBase64String(RSA.Encrypt(System.Text.Encoding.UTF8.GetBytes(mw), false));
                re += res;
            }
            re = UrlEncode(re + business_no);

            return re;
        }


        public static string UrlEncode(string str)
        {
            StringBuilder builder = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++)
            {
                int val = System.Convert.ToInt32(bytes[i]);
                // Bytes 65–122 (letters and [ \ ] ^ _ `) are copied as they are; every other byte
                // becomes % plus lowercase hex, e.g. '+' (43) gives "%2b", '=' (61) gives "%3d"
                // and '5' (53) gives "%35".
                if (val > 64 && val < 123)
                    builder.Append(System.Convert.ToString((char)bytes[i]));
                else
                    builder.Append("%" + System.Convert.ToString(bytes[i], 16));
            }
            return builder.ToString();
        }
        #endregion


        #region json处理

        /// <summary>  
        /// json字符串转dictionary  
        /// </summary>  
        /// <param name="jsonData">json字符串</param>  
        /// <returns></returns>  
        public static Dictionary<string, object> JsonToDictionary(string jsonData)
        {
            //返回的数值类型类为int或decimal  
            JavaScriptSerializer jss = new JavaScriptSerializer();
            try
            {
                // Nested objects come back as Dictionary<string, object>, which is why callers can
                // cast "d" to IDictionary. Numbers arrive boxed, so callers compare their
                // ToString() text.
                return jss.Deserialize<Dictionary<string, object>>(jsonData);
            }
            catch (Exception ex)
            {
                // A malformed reply becomes a plain Exception with the same message, which
                // propagates out of the payment call.
                throw new Exception(ex.Message);
            }
        }

        #endregion


    }
}

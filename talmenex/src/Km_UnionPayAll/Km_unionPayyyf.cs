/*
 * Runs scan-to-pay sales and refunds for the checkout, plus a status query for each, as JSON HTTP
 * POSTs to a payment service. Sale and refund first call checksetting. It loads the credentials
 * from the ini file's UNIONPAY section on first use and makes sure an RSA public key is cached.
 * Each sale, refund or query builds a dictionary of fields, signs it with Encrypt and posts it
 * with SendDataByPost, then reads the reply as YYF_Root. The detail methods return 1 on success
 * and -1 on failure or cancel. They return 0 when the result is still open, leaving the order
 * number in the PayParameter for the matching search method.
 */
using Newtonsoft.Json;
using System;
using talmenex.Helper;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Credentials, the public key and the endpoint live in instance fields, so one instance keeps
    /// them across calls until UnionPay_ParmSet clears them.
    /// </summary>
    public class Km_unionPayyyf : Km_UnionPayClass
    {
        /// <summary>
        /// Every endpoint path is appended to this base. When yyf_debug is "1", checksetting
        /// replaces it with a test endpoint for the rest of this instance's life.
        /// </summary>
        private string url_pay = "https://yyfsvxm.postar.cn/yyfsevr";
        /// <summary>
        /// The credential fields start empty, and empty means "not loaded yet". checksetting fills
        /// them from the ini keys yyf_agetId, yyf_custId and yyf_custLogin.
        /// </summary>
        private string agetId = "";
        private string custId = "";
        private string custLogin = "";
        /// <summary>
        /// Comes from the ini cache or from DownPublicKey. Encrypt converts it with
        /// PayUtils.RSAPublicKeyJava2DotNet before use, and if it is still empty checksetting
        /// returns false.
        /// </summary>
        private string publickey = "";
        /// <summary>
        /// Sent as tradingIp on sales. If the ini has no value, it falls back to
        /// GetClientLocalIPv4Address and that result is written back to the ini.
        /// </summary>
        private string yyf_ip = "";//交易IP
        public static string UnionType = "YYF:邮驿付5*Km_unionPayyyf";
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Points at the same kmjxc.ini in the current working directory that IniFileStr names, so
        /// changing the working directory changes which file is read and written.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        private string path = Environment.CurrentDirectory + "\\kmprintfile.txt";
        /// <summary>
        /// SendDataByPost sets this at the start of each call so its catch block can measure how
        /// long a failed call took. All calls on the instance share it.
        /// </summary>
        private DateTime dt_request = DateTime.Now;//请求时间
        public Km_unionPayyyf()
        {
            // str_name labels and str_ini keys are parallel arrays: the label at index i is shown
            // for the ini key at index i in the settings dialog.
            str_name = new string[] { "机构ID", "商户ID", "商户手机号","客户机IP" };
            str_ini = new string[] { "yyf_agetId", "yyf_custId", "yyf_custLogin", "yyf_ip" };
        }
        #region 消费/预授权/预授权完成/离线交易/生成二维码
        /// <summary>
        /// Passes the caller's parameter unchanged to the base Pay_Main.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Returns 1 when the service confirms the sale and 0 when it reports the sale as still
            // open. It returns -1 when settings are missing, the scan is cancelled, the service
            // refuses the sale or an exception occurs; UnionPayParm.msg holds the reason.
            string errmsg;
            Dictionary<string, string> reqData = new Dictionary<string, string>();
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg;
                return -1;
            }

            // The dialog supplies the customer's payment code. A blank value after trimming means
            // the cashier cancelled, and nothing is sent.
            Km_UnionPaywayInfo PayForm = new Km_UnionPaywayInfo("N");
            PayForm.ShowDialog();
            string orderId = PayForm.Returns.Trim();
            if (orderId == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }
            string postURL = url_pay + "/order/scanByMerchant";
            String opera = UnionPayParm.CashNo;
            // The register number defaults to "999". That keeps driveNo non-empty, and Encrypt
            // leaves empty values out of the signed text.
            if (String.IsNullOrEmpty(opera))
            {
                opera = "999";
            }

            // The order number is kept in a local so that a sale that is still open, or that timed
            // out, can later be looked up by it.
            string orderNo = NewPayOrderNo(2);//超市单号

            long timeStamp;
            timeStamp = DateTimeToLongTimeStamp(System.DateTime.Now);
            String str_timeStamp = timeStamp.ToString();

            reqData.Add("access", "3");
            reqData.Add("agetId", agetId);
            reqData.Add("custId", custId);

            reqData.Add("driveNo", opera);

            reqData.Add("tradingIp", yyf_ip);

            reqData.Add("custLogin", custLogin);

            reqData.Add("type", "P");//线上扫码消费（商家扫描消费者）：P；线上消费（消费者扫描商家）：S；

            // The amount is multiplied by 100 and rounded by Convert.ToInt32, so 12.34 becomes
            // "1234". txamt and txamtOrder always carry the same figure.
            reqData.Add("txamt", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
            reqData.Add("txamtOrder", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());

            reqData.Add("code", orderId);
            reqData.Add("paymentChannel", "1");//微信支付渠道：1；支付宝支付渠道：2
            reqData.Add("orderNo", orderNo);
            reqData.Add("timeStamp", str_timeStamp);
            reqData.Add("version", "1.0.0");
            var reqData_json = Json.ToJson(reqData);
            // The signature must be computed after every field is added and before "sign" is
            // added. A field added after this line would be sent but not signed.
            String sign = Encrypt(reqData);

            reqData.Add("sign", sign);
            var postData = Json.ToJson(reqData);
            Km_Log.WriteLog("发送报文:" + postData, "", null);
            try
            {
                String ret_str = SendDataByPost(postURL, postData, "application/json", "application/json");
                Km_Log.WriteLog("返回报文:" + ret_str, "", null);
                // This value means the POST failed after more than 3 seconds, so whether the sale
                // went through is unknown. CheckOrderOverTime gets this sale's order number to
                // settle it by hand.
                if (ret_str == "AuthByOper")
                {
                    return CheckOrderOverTime(orderNo, "消费/SALE", "交易发生错误，请手工确认交易结果！", "");
                }

                YYF_Root result = Newtonsoft.Json.JsonConvert.DeserializeObject<YYF_Root>(ret_str);
                // "000000" is treated as success and "222222" as still open. Any other code is a
                // failure, and the service's msg is added to the message.
                if (result.code == "000000")
                {
                    UnionPayParm.msg = "消费成功";
                    UnionPayParm.CardNo = result.data.orderNo;
                    Km_Log.WriteLog($"UnionPay_sale 消费成功！", "", null);
                    return 1;
                }
                else if (result.code == "222222")
                {
                    // Stores the order number and the Pay type in the shared parameter so
                    // Pay_Search can query this order by it.
                    payparm.OrderNo = orderNo;
                    payparm.PayType = NumPayType.Pay;
                    return 0;
                }
                UnionPayParm.msg = "消费失败" + result.msg;
                Km_Log.WriteLog($"UnionPay_sale 消费失败！" + result.msg, "", null);
                return -1;
            }
            catch (Exception ex)
            {
                string str = "Pay_Detail 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                UnionPayParm.msg = "提示:" + str;
            }
            // Reached only after an exception, whose text is already in UnionPayParm.msg.
            return -1;
        }
        /// <summary>
        /// Does not call checksetting. It signs with the credential and key fields as an earlier
        /// checksetting left them and queries by payparm.OrderNo. Results are 1 paid, 0 still open,
        /// -1 failed.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            string postURL = url_pay + "/order/tradeQuery";
            Dictionary<string, string> reqData = new Dictionary<string, string>();

            String str_timeStamp = DateTimeToLongTimeStamp(System.DateTime.Now).ToString();
            reqData.Add("orderNo", payparm.OrderNo);
            reqData.Add("agetId", agetId);
            reqData.Add("custId", custId);
            reqData.Add("custLogin", custLogin);
            reqData.Add("timeStamp", str_timeStamp);
            reqData.Add("version", "1.0.0");
            String sign = Encrypt(reqData);
            reqData.Add("sign", sign);
            var postData = Json.ToJson(reqData);
            Km_Log.WriteLog("发送报文:" + postData, "", null);
            try
            {
                String ret_str = SendDataByPost(postURL, postData, "application/json", "application/json");
                Km_Log.WriteLog("返回报文:" + ret_str, "", null);
                // When the query's own outcome is unknown, it reports the sale as still open (0)
                // rather than failed.
                if (ret_str == "AuthByOper")
                {
                    return 0;
                }

                YYF_Root result = Newtonsoft.Json.JsonConvert.DeserializeObject<YYF_Root>(ret_str);
                if (result.code == "000000")
                {
                    UnionPayParm.msg = "消费成功";
                    UnionPayParm.CardNo = result.data.orderNo;
                    return 1;
                    
                }
                else if (result.code == "222222") 
                {
                    return 0;
                }
                else
                {
                    // Only this failure branch closes the loading indicator. The success and
                    // still-open branches return without touching it.
                    Km_PayLoading.EndLoading();
                    UnionPayParm.msg = "消费失败" + result.msg;
                    Km_Log.WriteLog($"sale_search 消费失败！" + result.msg, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string str = "Pay_Search 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                UnionPayParm.msg = "提示:" + str;
                return -1;
            }
        }
        #endregion

        #region 退货交易
        /// <summary>
        /// Passes the caller's parameter unchanged to the base Return_Main.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }
        /// <summary>
        /// 退货交易
        /// </summary>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            string errmsg;
            Dictionary<string, string> reqData = new Dictionary<string, string>();
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg;
                return -1;
            }

            // RetType is set before the dialog is built, because the dialog receives UnionPayParm.
            UnionPayParm.RetType = "退货交易";
            // The dialog supplies the original sale's serial number, authorization id and
            // reference number. An empty Returns means the cashier cancelled.
            Km_UnionRetMemoBankFormYYF inform = new Km_UnionRetMemoBankFormYYF(UnionPayParm);
            inform.ShowDialog();
            if (inform.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            string postURL = url_pay + "/order/refund";
            string orgoutorderid = inform.OrgSerialNo;//交易流水号
            string orgorderid = inform.OrgAuthId;
            string orgreferid = inform.OrgReferNo;

            string orderNo = NewPayOrderNo(2);//超市单号
            long timeStamp;
            timeStamp = DateTimeToLongTimeStamp(System.DateTime.Now);
            String str_timeStamp = timeStamp.ToString();
            reqData.Add("orderNo", orderNo);

            // Exactly one of reOrderNo or tOrderNo identifies the original sale. The serial number
            // wins whenever it is non-empty, so only that key is sent and signed.
            if (!String.IsNullOrEmpty(orgoutorderid))
            {
                reqData.Add("reOrderNo", orgoutorderid);
            }
            else
            {
                reqData.Add("tOrderNo", orgorderid);
            }
            reqData.Add("agetId", agetId);
            reqData.Add("custId", custId);
            // The refund amount follows the same ×100 rounding as the sale, for example 5.50
            // becomes "550".
            reqData.Add("refundAmount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
            reqData.Add("custLogin", custLogin);
            reqData.Add("tag", orgreferid);
            reqData.Add("timeStamp", str_timeStamp);
            reqData.Add("version", "1.0.0");
            string sign = Encrypt(reqData);
            reqData.Add("sign", sign);
            var postData = Json.ToJson(reqData);
            Km_Log.WriteLog("发送报文:" + postData, "", null);
            try
            {
                String ret_str = SendDataByPost(postURL, postData, "application/json", "application/json");

                Km_Log.WriteLog("返回报文:" + ret_str, "", null);
                if (ret_str == "AuthByOper")
                {
                    return CheckOrderOverTime(orderNo, "退货/RETURN", "交易发生错误，请手工确认交易结果！", "");
                }

                YYF_Root result = Newtonsoft.Json.JsonConvert.DeserializeObject<YYF_Root>(ret_str);
                // The ?. guards against a reply without data. A null status, like any status other
                // than 3 or 4, ends in the still-open branch when the code is "000000".
                string strorderStatus = result.data?.orderStatus;
                if (result.code == "000000")
                {
                    // Under a success code, status "4" is treated as refunded and "3" as failed.
                    // Any other status means the refund is still being processed.
                    if (!string.IsNullOrEmpty(strorderStatus) && strorderStatus == "4")
                    {
                        UnionPayParm.msg = "退货成功";
                        // Only a refund confirmed in this first call writes the print file, using
                        // the new order number and the current UnionPayParm.CardNo.
                        WritePosPrintFile(orderNo, "退货/RETURN", UnionPayParm.CardNo);
                        Km_Log.WriteLog("UnionPay_Return 退货成功！", "", null);
                        return 1;
                    }
                    else if (!string.IsNullOrEmpty(strorderStatus) && strorderStatus == "3")
                    {
                        UnionPayParm.msg = "退货失败" ;
                        Km_Log.WriteLog("UnionPay_Return 退货失败！", "", null);
                        return -1;
                    }
                    // Hands the new order number and the Return type to the caller so
                    // Return_Search can poll this refund.
                    payparm.OrderNo = orderNo;
                    payparm.PayType = NumPayType.Return;
                    return 0;

                }
                // A code other than "000000" logs the service's message and then falls through to
                // the -1 below.
                UnionPayParm.msg = "退货失败" + result.msg;
                Km_Log.WriteLog("UnionPay_Return 退货失败！" + result.msg, "", null);
            }
            catch (Exception ex)
            {
                string str = "Return_Detail 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                UnionPayParm.msg = "提示:" + str;
            }
            return -1;
        }
        /// <summary>
        /// Queries a refund by payparm.OrderNo and returns 1 refunded, -1 failed, 0 still open. It
        /// maps statuses the same way as Return_Detail.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            string postURL = url_pay + "/order/refundQuery";
            Dictionary<string, string> reqData = new Dictionary<string, string>();

            string str_timeStamp = DateTimeToLongTimeStamp(System.DateTime.Now).ToString();

            reqData.Add("orderNo", payparm.OrderNo);
            reqData.Add("agetId", agetId);
            reqData.Add("custId", custId);
            reqData.Add("timeStamp", str_timeStamp);
            reqData.Add("version", "1.0.0");
            String sign = Encrypt(reqData);
            reqData.Add("sign", sign);
            var postData = Json.ToJson(reqData);
            Km_Log.WriteLog("发送报文:" + postData, "", null);
            try
            {
                String ret_str = SendDataByPost(postURL, postData, "application/json", "application/json");
                Km_Log.WriteLog("返回报文:" + ret_str, "", null);
                if (ret_str == "AuthByOper")
                {
                    // An unknown query outcome is reported as still open (0), not as a failed
                    // refund.
                    return 0;
                }
                YYF_Root result = Newtonsoft.Json.JsonConvert.DeserializeObject<YYF_Root>(ret_str);
                string strorderStatus = result.data?.orderStatus;
                if (result.code == "000000")
                {
                    if (!string.IsNullOrEmpty(strorderStatus) && strorderStatus == "4")
                    {
                        UnionPayParm.msg = "退货成功";
                        
                        Km_Log.WriteLog("return_rearch 退货成功！", "", null);
                        // CardNo takes the order number from the reply only when the refund is
                        // confirmed.
                        UnionPayParm.CardNo = result.data.orderNo;
                        return 1;
                    }
                    else if (!string.IsNullOrEmpty(strorderStatus) && strorderStatus == "3")
                    {
                        UnionPayParm.msg = "退货失败";
                        Km_Log.WriteLog("UnionPay_Return 退货失败！", "", null);
                        return -1;
                    }
                }
                else
                {
                    UnionPayParm.msg = "退货失败" + result.msg;
                    Km_Log.WriteLog("UnionPay_Return 退货失败！" + result.msg , "",null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string str = "Return_Search 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                UnionPayParm.msg = "提示:" + str;
                return -1;
            }
            // Reached when the code is "000000" but the status is neither 3 nor 4, so the refund
            // counts as still open.
            return 0;
        }
        #endregion
        #region 系统参数设置
        /// <summary>
        /// 系统参数设置
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            // Writes a detected address to the ini before the dialog opens, so the dialog's IP
            // field starts filled.
            string tempip = Ini.ReadString("UNIONPAY", "yyf_ip", "");
            if (string.IsNullOrEmpty(tempip))
            {
                tempip = GetClientLocalIPv4Address();
                Ini.WriteString("UNIONPAY", "yyf_ip", tempip);
            }

            string iniFile = Environment.CurrentDirectory + "\\kmjxc.ini";
            // The dialog edits the ini keys listed in str_ini, under the labels in str_name.
            Km_UnionPayMsgInfo inform = new Km_UnionPayMsgInfo(auo_param, iniFile, str_name, str_ini, "");
            inform.ShowDialog();
            // Clears the stored key and every cached field. The next checksetting then rereads all
            // settings and downloads a new key instead of reusing values loaded under the old
            // settings.
            Ini.WriteString("UNIONPAY", "yyf_publickey", "");
            publickey = "";
            agetId = "";
            custId = "";
            custLogin = "";
            yyf_ip = "";
            // Returns 1 whether or not the dialog saved anything.
            return 1;
        }
        #endregion
        #region 下载公钥
        /// <summary>
        /// Sends an unsigned request carrying only agetId. On success it replaces publickey. On an
        /// error code it only logs, leaving publickey unchanged, and callers detect failure by an
        /// empty key. Exceptions are not caught here.
        /// </summary>
        private void DownPublicKey()
        {
            string postURL = url_pay + "/rsakey/getKey";
            Dictionary<string, string> reqData = new Dictionary<string, string>();

            String str_timeStamp = DateTimeToLongTimeStamp(System.DateTime.Now).ToString();
            reqData.Add("agetId", agetId);
            reqData.Add("timeStamp", str_timeStamp);
            reqData.Add("version", "1.0.0");
            var postData = Json.ToJson(reqData);
            String ret_str = SendDataByPost(postURL, postData, "application/json", "application/json");
            if (ret_str == "AuthByOper")
            {
                publickey = "";
                Km_Log.WriteLog($"下载公钥失败，未返回信息。", "", null);
                return;
            }
            YYF_Root result = Newtonsoft.Json.JsonConvert.DeserializeObject<YYF_Root>(ret_str);
            // Only a "000000" reply sets the key. The caller then writes whatever publickey holds
            // to the ini.
            if (result.code == "000000")
            {
                publickey = result.data.pubKey;
                return;
            }
            Km_Log.WriteLog($"下载公钥失败" + result.msg, "", null);

        }
        #endregion
        #region 签名
        /// <summary>
        /// Builds the signature as follows. Non-empty fields other than "sign" are sorted by key
        /// and joined as key=value&amp;…. The text is hashed with SHA-256, lowercased and
        /// RSA-encrypted with the service's public key, and the result is Base64-encoded. For
        /// example, {access:"3", code:"", agetId:"7"} gives "access=3&amp;agetId=7" before hashing.
        /// </summary>
        private string Encrypt(IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Ordinal order compares character codes, so "access" comes before "agetId" ('c' <
            // 'g') and any uppercase key would sort before every lowercase one.
            akeys.Sort(StringComparer.Ordinal);
            foreach (string key in akeys)
            {
                string value = (string)parameter[key];
                // Null values, empty values and the "sign" key are left out of the signed text,
                // even if present in the dictionary.
                if (value != null && "".CompareTo(value) != 0 && "sign".CompareTo(key) != 0)
                {
                     sb.Append(key + "=" + value + "&");
                }
            }
            // Removes the trailing separator left by the last appended pair; an empty dictionary
            // gives an empty string.
            string signText = sb.ToString().TrimEnd('&');
            Km_Log.WriteLog("签名原文:" + signText, "", null);
            // sha256 returns 64 uppercase hex characters; the text is lowercased before
            // encryption.
            signText = sha256(signText).ToLower();
            // Passing false selects PKCS#1 v1.5 padding rather than OAEP.
            string signResult = RSAHelper.Encrypt(PayUtils.RSAPublicKeyJava2DotNet(publickey), signText, false);
            Km_Log.WriteLog("签名结果:" + signResult, "", null);
            return signResult;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the text. Each of the 32 hash bytes becomes two uppercase hex
        /// digits, so the result is always 64 characters.
        /// </summary>
        private string sha256(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            byte[] result = SHA256.Create().ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++) //逐字节变为16进制字符
            {
                sb.Append(result[i].ToString("X2"));
            }
            return sb.ToString();
        }
        public class AsymmetricAlgorithmHelper<T> where T : AsymmetricAlgorithm, new()
        {
            /// <summary>
            /// Creates a fresh algorithm instance per call and loads the key with FromXmlString, so
            /// the key text must be in .NET XML key format. The instance is disposed once func
            /// returns.
            /// </summary>
            protected static TResult Execute<TResult>(string key, Func<T, TResult> func)
            {
                using (T Algorithm = new T())
                {
                    Algorithm.FromXmlString(key);
                    return func(Algorithm);
                }
            }
        }

        /// <summary>
        /// RSA加密/解密/签名/验签 帮助类
        /// </summary>
        public class RSAHelper : Km_unionPayyyf.AsymmetricAlgorithmHelper<RSACryptoServiceProvider>
        {
            /// <summary>
            /// 加密
            /// </summary>
            /// <param name="publickey">公钥</param>
            /// <param name="content">源文</param>
            /// <param name="fOAEP">PKCS#1 v1.5(fOAEP=false)/PKCS#1 v2.0(fOAEP=true)</param>
            /// <returns>密文</returns>
            public static string Encrypt(string publickey, string content, bool fOAEP = false)
            {
                // The UTF-8 bytes of content are encrypted and returned as Base64. PKCS#1 v1.5
                // accepts at most the key size in bytes minus 11, so the 64-character hash fits a
                // key of 1024 bits or more.
                return Execute(publickey, algorithm =>
                    Convert.ToBase64String(algorithm.Encrypt(Encoding.UTF8.GetBytes(content), fOAEP))
                );
            }
            /// <summary>
            /// 解密
            /// </summary>
            /// <param name="privatekey">私钥</param>
            /// <param name="content">密文</param>
            /// <param name="fOAEP">PKCS#1 v1.5(fOAEP=false)/PKCS#1 v2.0(fOAEP=true)</param>
            /// <returns>源文</returns>
            public static string Decrypt(string privatekey, string content, bool fOAEP = false)
            {
                // Reverses Encrypt: the Base64 text is decoded, decrypted with the XML private key
                // and read back as UTF-8.
                return Execute(privatekey, algorithm =>
                    Encoding.UTF8.GetString(algorithm.Decrypt(Convert.FromBase64String(content), fOAEP))
                );
            }
            /// <summary>
            /// 签名
            /// </summary>
            /// <param name="privatekey">私钥</param>
            /// <param name="content">源文</param>
            /// <param name="halg">HashAlgorithmName</param>
            /// <returns>签名</returns>
            public static string SignData(string privatekey, string content, Object halg = null)
            {
                // The hash algorithm is passed to RSACryptoServiceProvider.SignData as an object,
                // here a name string chosen by GetHalg, and the signature is returned as Base64.
                return Execute(privatekey, algorithm =>
                    Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content), GetHalg(halg)))
                );
            }
            /// <summary>
            /// 验签
            /// </summary>
            /// <param name="publicKey">公钥</param>
            /// <param name="content">源文</param>
            /// <param name="signature">签名</param>
            /// <param name="halg">HashAlgorithmName</param>
            /// <returns></returns>
            public static bool VerifyData(string publicKey, string content, string signature, Object halg = null)
            {
                // Checks a Base64 signature over the UTF-8 bytes of content, using the same hash
                // choice as SignData.
                return Execute(publicKey, algorithm =>
                    algorithm.VerifyData(Encoding.UTF8.GetBytes(content), GetHalg(halg), Convert.FromBase64String(signature))
                );
            }
            /// <summary>
            /// A null hash choice becomes the string "MD5"; any other value is returned unchanged.
            /// </summary>
            private static Object GetHalg(Object halg)
            {
                if (halg == null)
                {
                    halg = "MD5";
                }
                return halg;
            }
        }
        #endregion
        #region 数据校验
        /// <summary>
        /// Loads each empty setting from the ini and falls back to a detected IP. If credentials
        /// are incomplete it opens the settings dialog once and rereads them. It then downloads and
        /// stores the key when needed, and returns false with errmsg set if credentials or key are
        /// still missing.
        /// </summary>
        private bool checksetting(out String errmsg)
        {
            errmsg = "";
            if (String.IsNullOrEmpty(agetId))
            {
                agetId = Ini.ReadString("UNIONPAY", "yyf_agetId", "");
            }
            if (String.IsNullOrEmpty(custId))
            {
                custId = Ini.ReadString("UNIONPAY", "yyf_custId", "");
            }
            if (String.IsNullOrEmpty(custLogin))
            {
                custLogin = Ini.ReadString("UNIONPAY", "yyf_custLogin", "");
            }
            if (String.IsNullOrEmpty(publickey))
            {
                publickey = Ini.ReadString("UNIONPAY", "yyf_publickey", "");
            }
            if (String.IsNullOrEmpty(yyf_ip))
            {
                yyf_ip = Ini.ReadString("UNIONPAY", "yyf_ip", "");
                if (String.IsNullOrEmpty(yyf_ip))
                {
                    yyf_ip = GetClientLocalIPv4Address();
                    Ini.WriteString("UNIONPAY", "yyf_ip", yyf_ip);
                }
            }
            // This check runs on every call. With yyf_debug "1" it clears the key each time, so a
            // key is downloaded and written to the ini on every sale or refund.
            if (Ini.ReadString("UNIONPAY", "yyf_debug", "0") == "1")
            {
                publickey = "";
                url_pay = "http://testterpay.postar.cn/yyfsevr";
            }
            //判断参数是否配置完整
            if (String.IsNullOrEmpty(agetId) || String.IsNullOrEmpty(custId) || String.IsNullOrEmpty(custLogin) || String.IsNullOrEmpty(yyf_ip))
            {
                // The same labels and ini keys the constructor sets, built locally for this
                // dialog.
                string[] str_name = new string[] { "机构ID", "商户ID", "商户手机号", "客户机IP" };
                string[] str_ini = new string[] { "yyf_agetId", "yyf_custId", "yyf_custLogin", "yyf_ip" };
                Km_UnionPayMsgInfo inform = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr , str_name, str_ini, "");
                inform.ShowDialog();

                // All four values are reread after the dialog, even those that were set before. If
                // one is still empty, the dialog's ReTurn text becomes the error.
                agetId = Ini.ReadString("UNIONPAY", "yyf_agetId", "");
                custId = Ini.ReadString("UNIONPAY", "yyf_custId", "");
                custLogin = Ini.ReadString("UNIONPAY", "yyf_custLogin", "");
                yyf_ip = Ini.ReadString("UNIONPAY", "yyf_ip", "");
                if (String.IsNullOrEmpty(agetId) || String.IsNullOrEmpty(custId) || String.IsNullOrEmpty(custLogin) || String.IsNullOrEmpty(yyf_ip))
                {
                    errmsg = inform.ReTurn;
                    return false;
                }
                // A fresh key is fetched after settings are completed, because the download sends
                // the agetId just entered.
                DownPublicKey();
                Ini.WriteString("UNIONPAY", "yyf_publickey", publickey);
            }
            else if (string.IsNullOrEmpty(publickey))
            {
                // Settings were complete but no key was cached or the debug flag cleared it, so
                // one is downloaded and persisted.
                DownPublicKey();
                Ini.WriteString("UNIONPAY", "yyf_publickey", publickey);
            }
            // Covers a failed download on either branch: neither sale nor refund proceeds without
            // a key.
            if (string.IsNullOrEmpty(publickey))
            {
                errmsg = "公钥获取失败！";
                return false;
            }
            return true;
        }
        #endregion
        #region 工具方法
        /// <summary>
        /// Random.Next's upper bound is exclusive, so the result is a three-digit number from 100
        /// to 998.
        /// </summary>
        private string getrandom()
        {
            Random ran = new Random();
            int RandKey = ran.Next(100, 999);
            return RandKey.ToString();
        }

        /// <summary>
        /// The Unix epoch in UTC, the reference point for the millisecond timestamps.
        /// </summary>
        private static DateTime timeStampStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 将时间类型转化为13位毫秒时间戳
        /// </summary>
        /// <returns></returns>
        public long DateTimeToLongTimeStamp(System.DateTime dateTime)
        {
            // Local or unspecified times are first converted to UTC. One second after the epoch
            // gives 1000, and current dates give 13 digits.
            return (long)(dateTime.ToUniversalTime() - timeStampStartTime).TotalMilliseconds;
        }
        /// <summary>
        /// Posts postData as UTF-8 and returns the response body. A failure within 3 seconds
        /// rethrows; a slower failure returns the "AuthByOper" string so callers can treat the
        /// outcome as unknown.
        /// </summary>
        public string SendDataByPost(string url, string postData, string contentType, string acceptType)
        {
            dt_request = DateTime.Now;
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                // Twenty seconds in milliseconds, so a timed-out call always falls in the
                // slow-failure branch below.
                webRequest.Timeout = 20000;
                webRequest.ContentType = contentType;
                webRequest.Accept = acceptType;
                webRequest.Method = "POST";
                webRequest.KeepAlive = false;

                Stream sw = webRequest.GetRequestStream();

                byte[] data = Encoding.UTF8.GetBytes(postData);
                sw.Write(data, 0, data.Length);
                sw.Close();

                Stream s = webRequest.GetResponse().GetResponseStream();
                StreamReader sr = new StreamReader(s, Encoding.UTF8);
                string sReadResult = sr.ReadToEnd();
                s.Close();
                sr.Close();
                return sReadResult;
            }
            catch (Exception ex) 
            {
                Km_Log.WriteLog("调用异常:" + ex.Message, "", null);
                // Example: a refused connection after 0.5 s is rethrown, while a read that fails
                // after 4 s returns "AuthByOper" because the request may already have reached the
                // service.
                if (((TimeSpan)(DateTime.Now - dt_request)).TotalSeconds > 3)
                {
                    Km_Log.WriteLog($"进行人工确认流程", "", null);
                    return "AuthByOper";
                }
                else
                {
                    // Quick failures go back to the caller's catch block, which reports them as an
                    // ordinary failure.
                    throw ex;
                }
            }

        }
        /// <summary>
        /// 获取本地IPV4地址
        /// </summary>
        /// <returns></returns>
        public string GetClientLocalIPv4Address()
        {
            string ip = string.Empty;
            try
            {
                // Every IPv4 address of the host overwrites the previous one, so the last one
                // listed is kept.
                foreach (IPAddress item in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    // 判断是否是IPV4
                    if (item.AddressFamily == AddressFamily.InterNetwork) ip = item.ToString();
                }
                // No address found, or an address containing ":" or starting with "172." or "25.",
                // is replaced by 127.0.0.1.
                if (string.IsNullOrEmpty(ip) || ip.Contains(":") || ip.StartsWith("172.") || ip.StartsWith("25."))
                {
                    ip = "127.0.0.1";
                }
                return ip;
            }
            catch(Exception ex)
            {
                Km_Log.WriteLog($"IP获取错误:" + ex.Message , "", null);
                return "127.0.0.1";
            }
        }

        /// <summary>
        /// Holds the data fields the replies can carry. The code reads pubKey, orderNo and
        /// orderStatus; other fields stay null when a reply omits them.
        /// </summary>
        public class YYF_Data
        {
            public string pubKey { get; set; } //公钥
            public string netrAmt { get; set; } //商户实付金额
            public string custAmt { get; set; } //支付金额
            public string custFee { get; set; } //手续费
            public string discountFlag { get; set; } //优惠
            public string orderNo { get; set; } //订单
            public string agetId { get; set; } //交易机构ID
            public string threeOrderNo { get; set; } //三方订单号
            public string openId { get; set; }  //客户 OPENID
            public string tradingIp { get; set; } //交易发起机器IP地址
            public string torderNo { get; set; }  //转换后订单号
            public string custId { get; set; } //商户ID
            public string orderFlowNo { get; set; } //商户订单号
            public string refundAmt { get; set; }  //退货金额
            public string orderStatus { get; set; }  //订单状态
            public string orderTime { get; set; }  //订单交易时间

        }

        /// <summary>
        /// Every reply is read into this shape. The code compares code with "000000" (success) and,
        /// for sales, "222222" (still open), and adds msg to failure messages.
        /// </summary>
        public class YYF_Root
        {
            public string code { get; set; } //结果码
            public string msg { get; set; } //描述

            public YYF_Data data { get; set; }
        }
        #endregion

    }
}

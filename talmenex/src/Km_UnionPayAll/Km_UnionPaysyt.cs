/*
 * Runs barcode-scan sales and refunds against a remote payment gateway, then polls that gateway
 * until each order reaches a final state. UnionPay_Sale and UnionPay_Return first call
 * checksetting, which loads the merchant, channel and key settings from the INI file or asks for
 * them in a dialog. They then build a parameter dictionary, sign it (MD5 for sales and queries,
 * RSA-SHA256 for refunds), Base64-encode it as JSON and send it with HttpPost. A slow network
 * failure becomes the "AuthByOper" sentinel. That sentinel, like a response that is neither
 * success nor failure, hands control to queryOrder or queryReturn, which poll for the result. The
 * outcome is written back into the shared UnionPayParm object, and the method returns 1 for
 * success or -1 for failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 功能描述：收银通接口
    /// </summary>
    public class Km_UnionPaysyt : Km_UnionPayClass
    {
        /// <summary>
		/// 接口类型
		/// </summary>
		public static string UnionType = "SYT:收银通支付接口5*Km_UnionPaysyt";

        /// <summary>
        /// 请求URL
        /// </summary>
        private string url_pay = "https://pay.jnbank.cn/PayWeb/pay/unified/unifiedMicrosPay.do";
        private string url_query= "https://pay.jnbank.cn/PayWeb/query/queryOrder.do";
        private string url_return = "https://pay.jnbank.cn/PayWeb/refund/refundBack.do";
 
		/// <summary>
		/// Credentials stay empty until checksetting fills them from the [UNIONPAY] section. Once a
		/// value is set, later calls do not read the INI again unless the value is empty.
		/// </summary>
		private string syt_md5 = "";
        private string syt_merId = "";
        private string syt_channel = "";
        private string syt_rsapri ="";
        /// <summary>
        /// Int文件路径
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reads the same file that IniFileStr names. The settings dialog gets IniFileStr, so
        /// whatever it saves is read back through this object.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Start time of the latest HttpPost call. Its catch block uses it to tell a slow failure
        /// (more than 3 seconds, which becomes "AuthByOper") from a fast one (which is rethrown).
        /// </summary>
        private DateTime dt_request = DateTime.Now;
        /// <summary>
        /// 参数名称及节点信息
        /// </summary>
        public Km_UnionPaysyt()
        {
            // Parallel arrays: entry i of str_name is the label the settings dialog shows for INI
            // key i of str_ini. Both arrays must keep the same order and length.
            this.str_name = new string[] { "商户编号", "渠道编号", "MD5密钥", "RSA私钥" };
            this.str_ini = new string[] { "syt_merId", "syt_channel", "syt_md5", "syt_rsapri" };
        }

        private static DateTime timeStampStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); //UTC时间
       /// <summary>
		/// 消费交易
		/// </summary>
		/// <param name="auo_param"></param>
		/// <returns></returns>  
		public override int UnionPay_Sale(Km_UnionPayParm auo_param)
		{
			// Callers read the outcome from the shared parameter object: msg is set on every
			// return path and CardNo only on success.
			UnionPayParm = auo_param;
			Dictionary<string, string> RequestParams = new Dictionary<string, string>();
			// MobilePay must parse as an integer of at least 5. A non-numeric value makes
			// int.Parse throw before anything else runs.
			if (int.Parse(UnionPayParm.MobilePay) < 5)
			{
				UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
				return -1;
			}
			string ls_err;
			// Requires all four settings, including the RSA key, even though a sale signs only
			// with MD5.
			if (checksetting(auo_param, out ls_err) == false)
			{
				UnionPayParm.msg = ls_err;
				return -1;
			}

			//扫码付款
			Km_UnionPaywayInfo Km_UnionPaywayInfo1 = new Km_UnionPaywayInfo("N");
			// The scan dialog supplies the customer's payment code. If it comes back blank after
			// trimming, the sale is treated as cancelled and nothing is sent.
			Km_UnionPaywayInfo1.ShowDialog();
			string authCode = Km_UnionPaywayInfo1.Returns.Trim();
			if (authCode == "")
			{
				UnionPayParm.msg = "取消扫码消费操作！";
				return -1;
			}

			// The same order number is sent in the request and reused by queryOrder, so the poll
			// finds this exact sale.
			string UnionOrderNo = GetUnionOrderNo();
			//预下单
			RequestParams.Add("channel", syt_channel);
			RequestParams.Add("outerNumber", UnionOrderNo);//"outerNumber": "2108200028760",//外部订单号
			RequestParams.Add("outerDtTm", System.DateTime.Now.ToString("yyyyMMddHHmmss"));//"outerDtTm": "20191219111431",
			RequestParams.Add("merId", syt_merId);
			RequestParams.Add("transType", "01");//		"transType": "01",//交易类型
            // Amount in minor units, zero-padded to 12 digits. For example, 12.34 becomes 1234 and
            // then "000000001234". Convert.ToInt32 rounds to the nearest integer, so the amount
            // must fit in an Int32.
            RequestParams.Add("orderAmount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString("000000000000"));//"orderAmount": "000000000100",//交易金额

			RequestParams.Add("authCode", authCode);//		"authCode": "901274",
			RequestParams.Add("payType", "15");//		"payType": "15",
			RequestParams.Add("currencyCode", "156");//"currencyCode": "156"
			
			// Signing adds a "sign" entry to RequestParams and returns the Base64 JSON payload
			// sent as the params query value.
			string mysign = GetMd5Sign(RequestParams);
			// Base64 can contain '+', '/' and '=', so the payload is escaped before it goes into
			// the query string.
			string json = HttpPost(this.url_pay + "?params=" + Uri.EscapeDataString(mysign));
			// The sentinel means the request may or may not have reached the gateway, so the
			// result is settled by polling instead of being treated as a failure.
			if (json == "AuthByOper")
			{
				return queryOrder(UnionOrderNo);
			}
			syt_payret retData = Newtonsoft.Json.JsonConvert.DeserializeObject<syt_payret>(json);

            // Success needs both respCode "0000" and txnSta "02". A missing respCode deserializes
            // to null and falls into the failure branch.
            if (retData.respCode == "0000" && retData.txnSta=="02") //交易成功
			{
				UnionPayParm.msg = "消费成功";
				Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                WritePosPrintFile(UnionOrderNo, "消费/SALE", retData.txnSeqId);
                // CardNo becomes a channel label chosen from payType 15, 20 or 28, followed by the
                // gateway serial. Any other payType gives just the serial.
                UnionPayParm.CardNo =(retData.payType=="15"?"微信":(retData.payType == "20" ? "支付宝" : (retData.payType == "28" ? "银联" : "")))+retData.txnSeqId;
				return 1;
			}
            else if(retData.respCode != "0000" || retData.txnSta == "03")//交易失败
			{
                // Reached when respCode is anything other than "0000", or when it is "0000" and
                // txnSta is "03".
                UnionPayParm.msg = "消费失败:" + retData.respMsg;
                Km_Log.WriteLog("UnionPay_sale 消费失败！" + UnionPayParm.msg, "", null);
                return -1;
            }
            else
            {
                // respCode "0000" with any txnSta other than "02" or "03" means the payment is
                // still pending, so the code polls.
                return queryOrder(UnionOrderNo);
            }
        }
        /// <summary>
        /// Polls the order query until the sale reaches a final state, stopping after 15 attempts
        /// or once 60 seconds have passed since the start. After that, CheckOrderOverTime decides
        /// the result. The loading indicator is ended on every exit path, including exceptions.
        /// </summary>
        private int queryOrder(string unionOrderNo)
        {
            Dictionary<string, string> RequestParams = new Dictionary<string, string>();
            //订单查询
            RequestParams.Add("channel", syt_channel);
            RequestParams.Add("orderNumber", unionOrderNo);//		"orderNumber": "2103170000031",
            RequestParams.Add("currencyType", "156");//"currencyType": "156"
            RequestParams.Add("merId", syt_merId);
            
            // Signed once outside the loop, and the same payload is resent on every attempt.
            string mysign = GetMd5Sign(RequestParams);

            DateTime dt = DateTime.Now;
            try
            {
                Km_PayLoading.StartLoading();
                //开启循环查询
                string json;
                syt_payret retData;
                // Each attempt first pauses with Sleep(3) and then queries. The 60-second check
                // runs before the pause, so it can end the loop early.
                for (int i = 0; i < 15; i++)
                {
                    if (DateTime.Now.Subtract(dt).TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(3);

                    json = HttpPost(this.url_query + "?params=" + Uri.EscapeDataString(mysign));
                    // A slow network failure skips this attempt but still uses up one of the 15
                    // iterations.
                    if (json == "AuthByOper")
                    {
                        continue;
                    }
                    retData = Newtonsoft.Json.JsonConvert.DeserializeObject<syt_payret>(json);
                    // Uses the same success and failure rules as the initial sale response. Any
                    // other combination keeps the loop going.
                    if (retData.respCode == "0000" && retData.txnSta == "02") //交易成功
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "消费成功";
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                        WritePosPrintFile(unionOrderNo, "消费/SALE", retData.txnSeqId);
                        UnionPayParm.CardNo = (retData.payType == "15" ? "微信" : (retData.payType == "20" ? "支付宝" : (retData.payType == "28" ? "银联" : ""))) + retData.txnSeqId;
                        return 1;
                    }
                    else if (retData.respCode != "0000" || retData.txnSta == "03")//交易失败
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "消费失败:" + retData.respMsg;
                        Km_Log.WriteLog("UnionPay_sale 消费失败！" + UnionPayParm.msg, "", null);
                        return -1;
                    }
                }
                Km_PayLoading.EndLoading();
                // Reached when no attempt returned a final state, so the operator is asked to
                // confirm the result by hand.
                return CheckOrderOverTime(unionOrderNo, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！", "");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                throw ex;
            }


        }
        /// <summary>
        /// 退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Runs the same authorization and settings checks as a sale, then asks the operator
            // for the original transaction before sending an RSA-signed refund.
            UnionPayParm = auo_param;
            string ls_err;
 
            Dictionary<string, string> RequestParams = new Dictionary<string, string>();
            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            if (checksetting(auo_param, out ls_err) == false)
            {
                UnionPayParm.msg = ls_err;
                return -1;
            }
            // RetType is set before the dialog opens because the dialog receives UnionPayParm and
            // can use it.
            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankForm1 = new Km_UnionRetMemoBankForm(UnionPayParm);//退货备注,原始银联交易二维码,原始流水号
            Km_UnionRetMemoBankForm1.ShowDialog();
            // A blank dialog result cancels the refund before any request is made.
            if (Km_UnionRetMemoBankForm1.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }


            // The original serial and auth id from the dialog are sent as initOrderNumber and
            // initOrderTime.
            string OrgSerialNo = Km_UnionRetMemoBankForm1.OrgSerialNo;//原流水号
            string OrgAuthId = Km_UnionRetMemoBankForm1.OrgAuthId;//原授权码
            string UnionOrderNo = GetUnionOrderNo();
            //退款
            RequestParams.Add("channel", syt_channel);
            RequestParams.Add("outerNumber", UnionOrderNo);//"outerNumber": "2108200028760",//外部订单号
            RequestParams.Add("outerDtTm", System.DateTime.Now.ToString("yyyyMMddHHmmss"));//"outerDtTm": "20191219111431",
            RequestParams.Add("orderAmount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString("000000000000"));//"orderAmount": "000000000100",//交易金额
            RequestParams.Add("merId", syt_merId);
            // The refund gets its own new order number; the original sale is referred to only
            // through these two fields.
            RequestParams.Add("initOrderNumber", OrgSerialNo);//"initOrderNumber": "20210735384",//原商户订单号
            RequestParams.Add("initOrderTime", OrgAuthId);//"initOrderTime": "20210309105455",
            RequestParams.Add("currencyCode", "156");//"currencyCode": "156"
            // Refunds are the only requests signed with the RSA private key. The status queries
            // that follow are still MD5-signed.
            string mysign = GetRSASign(RequestParams);
            string json = HttpPost(this.url_return + "?params=" + Uri.EscapeDataString(mysign));
            if (json == "AuthByOper")
            {
                return queryReturn(UnionOrderNo);
            }
            syt_payret retData = Newtonsoft.Json.JsonConvert.DeserializeObject<syt_payret>(json);

            // Only a non-"0000" respCode fails at once. Even an immediate "0000" is confirmed
            // through queryReturn before success is reported.
            if (retData.respCode != "0000") //交易失败
            {
                UnionPayParm.msg = "退款失败:"+retData.respMsg;
                Km_Log.WriteLog("UnionPay_Return 退款失败！" + UnionPayParm.msg, "", null);
                return -1;
            }
            else
                return queryReturn(UnionOrderNo);

        }
        /// <summary>
        /// Same polling scheme as queryOrder (15 attempts, 60-second cap, same success and failure
        /// rules) for the refund's own order number. It reports refund messages, and on success
        /// CardNo is set to the bare gateway serial without a channel label.
        /// </summary>
        private int queryReturn(string unionOrderNo)
        {
            Dictionary<string, string> RequestParams = new Dictionary<string, string>();
            //订单查询 
            RequestParams.Add("channel", syt_channel);
            RequestParams.Add("orderNumber", unionOrderNo);//		"orderNumber": "2103170000031",
            RequestParams.Add("currencyType", "156");//"currencyType": "156"
            RequestParams.Add("merId", syt_merId);
            string mysign = GetMd5Sign(RequestParams);

            DateTime dt = System.DateTime.Now;
            try
            {
                Km_PayLoading.StartLoading();
                //开启循环查询
                string json;
                syt_payret retData;
                for (int i = 0; i < 15; i++)
                {
                    if (DateTime.Now.Subtract(dt).TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(3);

                    json = HttpPost(this.url_query + "?params=" + Uri.EscapeDataString(mysign));
                    if (json == "AuthByOper")
                    {
                        continue;
                    }
                    retData = Newtonsoft.Json.JsonConvert.DeserializeObject<syt_payret>(json);
                    if (retData.respCode == "0000" && retData.txnSta == "02") //交易成功
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "退款成功";
                        Km_Log.WriteLog("queryReturn 退款成功！", "", null);
                        WritePosPrintFile(unionOrderNo, "退货/RETURN", retData.txnSeqId);
                        UnionPayParm.CardNo = retData.txnSeqId;
                        return 1;
                    }
                    else if (retData.respCode != "0000" || retData.txnSta == "03")//交易失败
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "退款失败:" + retData.respMsg;
                        Km_Log.WriteLog("queryReturn 退款失败！" + UnionPayParm.msg, "", null);
                        return -1;
                    }
                }
                Km_PayLoading.EndLoading();
                return CheckOrderOverTime(unionOrderNo, "退货/RETURN", "超时未查询到交易结果，请手工确认交易结果！", "");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                throw ex;
            }

        }
        /// <summary>
        /// MD5签名
        /// </summary>
        /// <param name="parameter">请求参数</param>
        /// <returns></returns>
        private string GetMd5Sign(IDictionary parameter)
        {
            // Builds the canonical string from keys in ordinal order. Null or empty values and any
            // existing "sign" key are left out. For example, {merId=M1, channel=C1} becomes
            // "channel=C1&merId=M1&key=" followed by the secret.
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Ordinal sorting compares raw character codes, so uppercase keys come before
            // lowercase ones no matter the culture.
            akeys.Sort(StringComparer.Ordinal);
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            // The MD5 secret is appended last. It goes into the hash but is never added to the
            // dictionary or the JSON payload.
            sb.Append("key=" + this.syt_md5);
            //生成签名字符串
            string signStr = sb.ToString();
            // The logged copy has the secret replaced with asterisks.
            Km_Log.WriteLog("待签名字符串" + signStr.Replace("key=" + this.syt_md5, "key=***"), "", null);
            string sign = MD5Util.GetMD5(signStr, "utf-8").ToUpper();
            Km_Log.WriteLog("签名后" + sign, "", null);
            // Adding to the caller's dictionary throws if "sign" is already there, so each request
            // needs a freshly built dictionary.
            parameter.Add("sign", sign);
            // The payload is the JSON of all parameters plus the sign, UTF-8 encoded and then
            // Base64 encoded.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Json.ToJson(parameter)));
        }
        /// <summary>
        /// Uses the same ordering and filtering as GetMd5Sign, but with no key suffix and the
        /// trailing '&amp;' removed. It signs the UTF-8 bytes with RSA over SHA-256 and adds the
        /// Base64 signature as "sign".
        /// </summary>
        private string GetRSASign(IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort(StringComparer.Ordinal);
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            //生成签名字符串
            string signStr = sb.ToString().TrimEnd('&');
            Km_Log.WriteLog("签名原文:" + signStr, "", null);

            // The stored key is Base64 DER that BouncyCastle can parse. It is turned into the XML
            // form that RSACryptoServiceProvider.FromXmlString accepts.
            string privateKeyXmlString = RSAPrivateKeyJava2DotNet(this.syt_rsapri);
            System.Security.Cryptography.RSACryptoServiceProvider RSA = new System.Security.Cryptography.RSACryptoServiceProvider();
            RSA.FromXmlString(privateKeyXmlString);

            string rsaContent;
            using (var sha256 = new System.Security.Cryptography.SHA256CryptoServiceProvider())
            {
                rsaContent = Convert.ToBase64String(RSA.SignData(Encoding.UTF8.GetBytes(signStr), sha256));
            }
            Km_Log.WriteLog("签名结果:" + rsaContent, "", null);
            parameter.Add("sign", rsaContent);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Json.ToJson(parameter)));
        }
        /// <summary>
        /// Decodes the Base64 key with PrivateKeyFactory and writes each CRT component as unsigned
        /// big-endian Base64 in an RSAKeyValue XML element.
        /// </summary>
        static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            // The cast needs a key that includes CRT parameters; any other key type throws
            // InvalidCastException.
            RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));

            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>",
                Convert.ToBase64String(privateKeyParam.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.PublicExponent.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.P.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.Q.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.DP.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.DQ.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.QInv.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.Exponent.ToByteArrayUnsigned()));
        }
        /// <summary>
        /// Gateway response fields used by the sale, refund and query paths. Any field missing from
        /// the JSON stays null after Newtonsoft deserialization.
        /// </summary>
        public class syt_payret
        {
            public string respCode { get; set; }
            public string respMsg { get; set; }
            public string txnSeqId { get; set; }
            public string txnDate { get; set; }
            public string txnTime { get; set; }
            public string payType { get; set; }
            public string txnSta { get; set; }

        }
        /// <summary>
        /// Fills any empty credential from the INI file. If one is still missing, it shows the
        /// settings dialog and re-reads all four. It returns false with the dialog's ReTurn text
        /// when a value is still empty. It also checks the syt_debug flag to switch endpoints.
        /// </summary>
        private bool checksetting(Km_UnionPayParm auo_param, out string errmsg)
        {
            errmsg = "";
           
            if (string.IsNullOrEmpty(this.syt_merId))
            {
                this.syt_merId = Ini.ReadString("UNIONPAY", "syt_merId", "");
            }
            if (string.IsNullOrEmpty(this.syt_channel))
            {
                this.syt_channel = Ini.ReadString("UNIONPAY", "syt_channel", "");
            }
            if (string.IsNullOrEmpty(this.syt_md5))
            {
                this.syt_md5 = Ini.ReadString("UNIONPAY", "syt_md5", "");
            }
            if (string.IsNullOrEmpty(this.syt_rsapri))
            {
                this.syt_rsapri= Ini.ReadString("UNIONPAY", "syt_rsapri", "");
            }
            // All four values are required. For example, a configured MD5 key with no RSA key
            // still opens the dialog.
            if (string.IsNullOrEmpty(this.syt_merId) || string.IsNullOrEmpty(this.syt_channel) || string.IsNullOrEmpty(this.syt_md5) || string.IsNullOrEmpty(this.syt_rsapri))
            {
                string[] name;
                string[] ini;
                name = this.str_name;
                ini = this.str_ini;

                Km_UnionPayMsgInfo upm = new Km_UnionPayMsgInfo(auo_param, this.IniFileStr, name, ini, "");
                upm.ShowDialog();
                this.syt_merId = Ini.ReadString("UNIONPAY", "syt_merId", "");
                this.syt_channel = Ini.ReadString("UNIONPAY", "syt_channel", "");
                this.syt_md5 = Ini.ReadString("UNIONPAY", "syt_md5", "");
                this.syt_rsapri = Ini.ReadString("UNIONPAY", "syt_rsapri", "");
                // Fails when the operator closes the dialog without saving every value.
                if (string.IsNullOrEmpty(this.syt_merId) || string.IsNullOrEmpty(this.syt_channel) || string.IsNullOrEmpty(this.syt_md5) || string.IsNullOrEmpty(this.syt_rsapri))
                {
                    errmsg = upm.ReTurn;
                    return false;
                }
            }
            
            // Runs on every successful check, after the credentials are in place.
            if (Ini.ReadString("UNIONPAY", "syt_debug", "0") == "1")
            {
                this.url_pay = "http://csmbk.jnbank.cn:8110/PayWeb/pay/unified/unifiedMicrosPay.do";
                this.url_query = "http://csmbk.jnbank.cn:8110/PayWeb/query/queryOrder.do";
                this.url_return = "http://csmbk.jnbank.cn:8110/PayWeb/refund/refundBack.do";
            }
            return true;
        }
        /// <summary>
        /// Despite its name, sends an HTTP GET with all data in the URL. It returns the body
        /// decoded as UTF-8, or "AuthByOper" when a failure comes more than 3 seconds after the
        /// request started.
        /// </summary>
        public string HttpPost(string url)
        {
            Km_Log.WriteLog("请求：" + url, "", null);

            dt_request = DateTime.Now;
            try
            {
                string responseString = "";
                // Sets process-wide settings that affect every later request made through
                // ServicePointManager.
                System.Net.ServicePointManager.SecurityProtocol = (System.Net.SecurityProtocolType)3072 | (System.Net.SecurityProtocolType)768 | System.Net.SecurityProtocolType.Tls;
                System.Net.ServicePointManager.DefaultConnectionLimit = 50;

                System.Net.HttpWebRequest wr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                wr.Method = "GET";
                wr.KeepAlive = false;
                wr.ProtocolVersion = System.Net.HttpVersion.Version10;

                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)wr.GetResponse();

                System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8);//解决乱码问题
                responseString = sr.ReadToEnd();

                if (response != null)
                {
                    response.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }

                Km_Log.WriteLog("返回报文：" + responseString, "", null);
                return responseString;
            }
            catch (Exception ex)
            {
                // A failure within 3 seconds is treated as definite and rethrown to the caller. A
                // slower one is reported as the sentinel, so the callers poll instead.
                if (DateTime.Now.Subtract(dt_request).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("内部超时定义：" + ex.Message, "", null);
                    return "AuthByOper";
                }
                else
                {
                    Km_Log.WriteLog("错误：" + ex.Message, "", null);
                    throw ex;
                }

            }


        }
 
    }
}

/*
 * Carries out scanned-code sales, refunds and status queries against a payment gateway, signing
 * each request and checking the signature on successful replies. CheckSetting first loads the
 * merchant id, key store path, key store password and bank certificate path from the kmjxc.ini
 * file, and prompts when any is missing. Each operation sets the shared transId field, builds a
 * Message XML string, signs it with createCertSign, and form-posts Plain, Signature and TransId to
 * url_pay through post. The returned Plain text is split by openret. Results map to 1 for success,
 * -1 for failure and 0 when the outcome is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO;
using System.Net.Sockets;
using System.Web;
using talmenex;
using System.Xml;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaygsnx : talmenex.Km_UnionPayAll.Km_UnionPayClass
    {
        #region 初始化参数

        /// <summary>
        /// Transaction code of the current operation. Pay_Detail, Pay_Search and Return_Detail set
        /// it before posting, and url_pay reads it, so it must be assigned before url_pay is used.
        /// </summary>
        private string transId = "";
        /// <summary>
        /// Endpoint template whose {0} receives transId. CheckSetting switches it to the test host
        /// when gsnx_debug is 1, and nothing here sets it back for the life of this instance.
        /// </summary>
        private string _pay = "https://unionpay.gsrcu.com/QRC/{0}.do";
        public string url_pay
        {
            // Example: with transId "TYCX", the {0} placeholder becomes TYCX, giving the path
            // segment TYCX.do.
            get { return string.Format(_pay, transId); }
        }


        /// <summary>
        /// Merchant id, key store path, key store password and bank certificate path. Each stays
        /// empty until CheckSetting fills it from the ini file, and once set it is not re-read by
        /// later calls.
        /// </summary>
        private string MerchantId = "";
        private string pfxPwd = "";
        private string pfxPath = "";
        private string cerPath = "";

        
        private string _localip;
        /// <summary>
        /// 本地IP
        /// </summary>
        public string LocalIP
        {
            get
            {
                return _localip;
            }
            set { this._localip = value; }
        }

        /// <summary>
        /// Both this path and Ini use CurrentDirectory as it is when the instance is created, so a
        /// later change of working directory does not move the settings file.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public Km_UnionPaygsnx()
        {
            // Parallel arrays handed to the settings dialog. Label i describes ini key i in
            // str_ini, so the two arrays must keep the same order and length.
            str_name = new string[]{ "商户号", "商户证书路径", "商户证书密码", "银行证书路径" };
            str_ini = new string[]{ "gsnx_mchnt", "gsnx_pfx", "gsnx_pfxpw", "gsnx_cert"};

            // Resolved once here. The address is then sent as MerchantIP in every sale request.
            LocalIP = GetClientLocalIPv4Address();
        }

        #region 银联支付

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }

        /// <summary>
        /// 校验配置
        /// </summary>
        private bool CheckSetting()
        {
            // Each setting is read only while it is still empty, so after the first successful
            // check the ini file is not consulted again for that value.
            if (string.IsNullOrEmpty(MerchantId))
            {
                MerchantId = Ini.ReadString("UNIONPAY", "gsnx_mchnt", "");
            }
            if (string.IsNullOrEmpty(pfxPath))
            {
                pfxPath = Ini.ReadString("UNIONPAY", "gsnx_pfx", "");
                // When the ini file returns an empty key store path, password or certificate path,
                // a built-in default is used and written back to the file. In that case those
                // three can no longer trigger the prompt below.
                if (pfxPath == "")
                {
                    Ini.WriteString("UNIONPAY", "gsnx_pfx", @"C:\ddbank_test.pfx");
                    pfxPath = @"C:\ddbank_test.pfx";
                }
            }
            if (string.IsNullOrEmpty(pfxPwd))
            {
                pfxPwd = Ini.ReadString("UNIONPAY", "gsnx_pfxpw", "");
                if (pfxPwd == "")
                {
                    Ini.WriteString("UNIONPAY", "gsnx_pfxpw", "123456");
                    pfxPwd = "123456";
                }
            }

            if (string.IsNullOrEmpty(cerPath))
            {
                cerPath = Ini.ReadString("UNIONPAY", "gsnx_cert", "");
                if (cerPath == "")
                {
                    Ini.WriteString("UNIONPAY", "gsnx_cert", @"C:\ddbank_test.cer");
                    cerPath = @"C:\ddbank_test.cer";
                }
            }


            // Checked on every call. When gsnx_debug is 1, the endpoint template is switched to
            // the test host.
            if (Ini.ReadString("UNIONPAY", "gsnx_debug", "0") == "1")
            {
                _pay = "http://test.unionpay.gsrcu.com:9080/QRC/{0}.do";
            }


            // Prompts through Km_UnionPayMsgInfo with the label and key arrays, then re-reads all
            // four keys from the ini file, so values present there after the dialog closes take
            // effect. If any is still empty, the dialog's ReTurn text becomes the message and the
            // check fails.
            if (string.IsNullOrEmpty(MerchantId) || string.IsNullOrEmpty(pfxPath) || string.IsNullOrEmpty(pfxPwd) || string.IsNullOrEmpty(cerPath))
            {
                string[] str_name = this.str_name;
                string[] str_ini = this.str_ini;
                Km_UnionPayMsgInfo mi = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                mi.ShowDialog();
                MerchantId = Ini.ReadString("UNIONPAY", "gsnx_mchnt", "");
                pfxPath = Ini.ReadString("UNIONPAY", "gsnx_pfx", "");
                pfxPwd = Ini.ReadString("UNIONPAY", "gsnx_pfxpw", "");
                cerPath = Ini.ReadString("UNIONPAY", "gsnx_cert", "");
                if (string.IsNullOrEmpty(MerchantId) || string.IsNullOrEmpty(pfxPath) || string.IsNullOrEmpty(pfxPwd) || string.IsNullOrEmpty(cerPath))
                {
                    UnionPayParm.msg = mi.ReTurn;
                    return false;
                }
            }
            return true;
        }

        #region 支付逻辑

        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Returns -1 before any dialog or request when the settings cannot be completed;
            // CheckSetting has already set the message in that case.
            if (!CheckSetting())
            {
                return -1;
            }

            //读取支付条码
            Km_UnionPaywayInfo payway = new Km_UnionPaywayInfo("N");
            // The dialog's Returns text, trimmed, becomes the payment code. An empty value ends
            // the sale with -1.
            payway.ShowDialog();
            string qrcode = payway.Returns.Trim();
            if (qrcode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            // 新订单
            string orderId = NewPayOrderNo(3);
            // TJSK selects the sale endpoint through url_pay and is also written into the message
            // and the form field.
            transId = "TJSK";
            //拼凑请求报文
            StringBuilder sb = new StringBuilder();
            // The exact string built here is what gets signed, so it must not be altered between
            // createCertSign and sending.
            sb.Append("<Message>");
            sb.Append(string.Format("<TransId>{0}</TransId>", transId));
            sb.Append(string.Format("<qrCode>{0}</qrCode>", qrcode));
            sb.Append(string.Format("<OrderId>{0}</OrderId>", orderId));
            sb.Append(string.Format("<MerchantId>{0}</MerchantId>", MerchantId));
            sb.Append(string.Format("<Subject>{0}</Subject>", "订单号:" + orderId));
            // Each date field calls DateTime.Now separately, using compact forms without
            // separators, unlike the refund message.
            sb.Append(string.Format("<MerTransDateTime>{0}</MerTransDateTime>", DateTime.Now.ToString("yyyyMMddHHmmss")));
            sb.Append(string.Format("<MerTransDate>{0}</MerTransDate>", DateTime.Now.ToString("yyyyMMdd")));
            // TransAmount is SaleMoney's default ToString output, with no formatting applied.
            sb.Append(string.Format("<TransAmount>{0}</TransAmount>", UnionPayParm.SaleMoney.ToString())); 
            sb.Append(string.Format("<termId>{0}</termId>", "88888888"));
            sb.Append(string.Format("<MerchantIP>{0}</MerchantIP>", LocalIP));
            sb.Append(string.Format("<MerchantUrl>{0}</MerchantUrl>", "http://localhost:8080/merchant"));
            sb.Append(string.Format("<areaInfo>{0}</areaInfo>", "1568200"));
            sb.Append(string.Format("<consignee>{0}</consignee>", "CDS"));
            sb.Append(string.Format("<SignType>{0}</SignType>", "RSA"));
            sb.Append("</Message>");
            string message = sb.ToString();

            //对报文签名
            string signMsg = createCertSign(message);
            // An empty signature here means signing failed; it is still logged and sent.
            Km_Log.WriteLog("签名数据:" + signMsg);

            //拼凑请求URL
            string requestMsg = string.Format(@"Plain={0}&Signature={1}&TransId={2}",
                   HttpUtility.UrlEncode(message), HttpUtility.UrlEncode(signMsg), HttpUtility.UrlEncode(transId));
            // Message, signature and transaction code are each URL-encoded because the body is
            // posted as form data.
            Km_Log.WriteLog("发送报文:" + requestMsg);

            //send message
            string result = post(url_pay, requestMsg);
            // post rethrows failures that occur within three seconds. This call sits outside the
            // try below, so such an exception leaves Pay_Detail and reaches its caller.
            Km_Log.WriteLog("返回报文:" + result);

            // AuthByOper is the value post returns when a failure took longer than three seconds.
            // The new order id is then passed to CheckOrderOverTime with the sale label.
            if (result == "AuthByOper")
            {
                return CheckOrderOverTime(orderId, "消费/SALE", "交易发生错误，请手工确认交易结果！");
            }

            try
            {
                // The reply must be a packet element with Plain and Signature children. A missing
                // node or unparsable reply ends in the catch below with -1.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);

                string plain = xmlDoc.SelectSingleNode("/packet/Plain").InnerText;

                Dictionary<string, string> dic = openret(plain);
                // RespCode must be present, or the lookup throws and the catch returns -1.
                // TransStatus is optional and left empty when absent.
                string code = dic["RespCode"];
                string status = "";
                if (dic.Keys.Contains("TransStatus"))
                {
                    status = dic["TransStatus"];
                }
                // Outcome table: RespCode 000000 with status S is verified and succeeds; an empty
                // or R status fails. Anything else returns 0 with the order handed back in
                // payparm, including status S with any other RespCode.
                if (code == "000000" && status == "S")//交易成功
                {
                    //验签
                    string signMsg1 = xmlDoc.SelectSingleNode("/packet/Signature").InnerText;

                    // Only the success branch checks the reply signature, which covers the Plain
                    // text exactly as received.
                    if (!VerifySign(plain, signMsg1))
                    {
                        UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    // On success, the new order id is stored in CardNo.
                    UnionPayParm.CardNo = orderId;
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }
                else if(status == "" || status == "R")
                {
                    // RespMsg is read without a key check. If it is absent, the exception is
                    // caught and the result is still -1, but with the parse-error message.
                    UnionPayParm.msg = "交易失败！" + dic["RespMsg"];
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    // Pending result: the new order number and NumPayType.Return are stored in
                    // payparm for the caller.
                    payparm.OrderNo = orderId;
                    payparm.PayType = NumPayType.Return;
                    return 0;
                }                
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "结果解析异常！" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Search(PayParameter payparm)
        {
            // The query uses MerchantId without calling CheckSetting, so it depends on an earlier
            // sale or refund on this instance having loaded the settings.
            transId = "TYCX";
            //拼凑请求报文
            StringBuilder sb = new StringBuilder();
            sb.Append("<Message>");
            sb.Append(string.Format("<TransId>{0}</TransId>", transId));
            sb.Append(string.Format("<MerchantId>{0}</MerchantId>", MerchantId));
            sb.Append(string.Format("<OrderId>{0}</OrderId>", payparm.OrderNo));
            // OrderDate is today's date in yyyy-MM-dd form, not a date stored with the order.
            sb.Append(string.Format("<OrderDate>{0}</OrderDate>", DateTime.Now.ToString("yyyy-MM-dd")));
            sb.Append(string.Format("<SignType>{0}</SignType>", "RSA"));
            sb.Append("</Message>");
            string message = sb.ToString();
            //对报文签名
            string signMsg = createCertSign(message);
            Km_Log.WriteLog("签名数据:" + signMsg);

            //拼凑请求URL
            string requestMsg = string.Format(@"Plain={0}&Signature={1}&TransId={2}",
                   HttpUtility.UrlEncode(message), HttpUtility.UrlEncode(signMsg), HttpUtility.UrlEncode(transId));
            Km_Log.WriteLog("发送报文:" + requestMsg);

            //send message
            string result = post(url_pay, requestMsg);
            Km_Log.WriteLog("返回报文:" + result);
            // Unlike sale and refund, an unknown result here simply returns 0, leaving the order
            // pending.
            if (result == "AuthByOper")
            {
                return 0;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);

                string plain = xmlDoc.SelectSingleNode("/packet/Plain").InnerText;

                Dictionary<string, string> dic = openret(plain);
                string code = dic["RespCode"];
                string status = "";
                if (dic.Keys.Contains("TransStatus"))
                {
                    status = dic["TransStatus"];
                }
                if (code == "000000" && status == "S")//交易成功
                {
                    //验签
                    string signMsg1 = xmlDoc.SelectSingleNode("/packet/Signature").InnerText;

                    if (!VerifySign(plain, signMsg1))
                    {
                        UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    UnionPayParm.CardNo = payparm.OrderNo;
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }
                else if (status == "R")
                {
                    UnionPayParm.msg = "交易失败！" + dic["TransResult"];
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "结果解析异常！" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }

        #endregion

        #region 退货逻辑

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            //验证商户各项信息
            if (!CheckSetting())
            {
                return -1;
            }

            // Set on the shared UnionPayParm before that object is passed to the refund dialog.
            UnionPayParm.RetType = "退货交易";

            // 弹出输入原订单号对话框
            Km_UnionRetMemoBankForm m = new Km_UnionRetMemoBankForm(UnionPayParm);
            m.ShowDialog();

            // An empty Returns value cancels with -1 before any request is built. Otherwise
            // OrgSerialNo supplies the original order id and OrgAuthId its date.
            if (m.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }

            // 原订单号
            string oldtransid = m.OrgSerialNo;
            // 原订单日期
            string olddate = m.OrgAuthId;

            // 事务代码
            transId = "QRSR";

            // 新订单
            string orderId = NewPayOrderNo(3);

            //拼凑请求报文
            StringBuilder sb = new StringBuilder();
            // The refund gets its own new order id and also carries the original one. Its
            // MerTransDateTime uses dashes and colons, while the sale message uses the compact
            // yyyyMMddHHmmss form.
            sb.Append("<Message>");
            sb.Append(string.Format("<TransId>{0}</TransId>", transId));
            sb.Append(string.Format("<MerchantId>{0}</MerchantId>", MerchantId));
            sb.Append(string.Format("<MerTransDateTime>{0}</MerTransDateTime>", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(string.Format("<OrderId>{0}</OrderId>", orderId));
            sb.Append(string.Format("<OrigOrderId>{0}</OrigOrderId>", oldtransid));
            sb.Append(string.Format("<OrigOrderDate>{0}</OrigOrderDate>", olddate));
            // The refund amount is the current SaleMoney, not a value read back from the original
            // order.
            sb.Append(string.Format("<TransAmount>{0}</TransAmount>", UnionPayParm.SaleMoney.ToString()));
            sb.Append(string.Format("<TerminalID>{0}</TerminalID>", "88888888"));
            sb.Append(string.Format("<consignee>{0}</consignee>", "CDS"));
            sb.Append(string.Format("<SignType>{0}</SignType>", "RSA"));
            sb.Append("</Message>");
            string message = sb.ToString();

            //对报文签名
            string signMsg = createCertSign(message);
            Km_Log.WriteLog("签名数据:" + signMsg);

            //拼凑请求URL
            string requestMsg = string.Format(@"Plain={0}&Signature={1}&TransId={2}",
                   HttpUtility.UrlEncode(message), HttpUtility.UrlEncode(signMsg), HttpUtility.UrlEncode(transId));
            Km_Log.WriteLog("发送报文:" + requestMsg);

            //send message
            string result = post(url_pay, requestMsg);
            Km_Log.WriteLog("返回报文:" + result);
            // A slow failure goes to CheckOrderOverTime with the refund label; a fast one
            // propagates out of post, as in Pay_Detail.
            if (result == "AuthByOper")
            {
                return CheckOrderOverTime(orderId, "退货/RETURN", "交易发生错误，请手工确认交易结果！");               
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);

                string plain = xmlDoc.SelectSingleNode("/packet/Plain").InnerText;

                Dictionary<string, string> dic = openret(plain);

                string code = dic["RespCode"];
                string status = "";
                if (dic.Keys.Contains("TransStatus"))
                {
                    status = dic["TransStatus"];
                }
                // Same outcome table as Pay_Detail: verified success returns 1, an empty or R
                // status fails, and any other status hands the refund's order id back as pending.
                if (code == "000000" && status == "S")
                {
                    //验签
                    string signMsg1 = xmlDoc.SelectSingleNode("/packet/Signature").InnerText;

                    if (!VerifySign(plain, signMsg1))
                    {
                        UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    UnionPayParm.CardNo = orderId;
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }
                else if (status == "" || status == "R")
                {
                    UnionPayParm.msg = "交易失败！" + dic["RespMsg"];
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    payparm.OrderNo = orderId;
                    payparm.PayType = NumPayType.Return;
                    return 0;
                }    
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常！" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// 退货查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Search(PayParameter payparm)
        {
            // Refund status uses the same TYCX query as sales, keyed by payparm.OrderNo.
            return Pay_Search(payparm);
        }

        #endregion

        #endregion

        #region 公共方法

        /// <summary>
        /// 取本机IPv4地址
        /// </summary>
        /// <returns></returns>
        private string GetClientLocalIPv4Address()
        {
            string localIP = string.Empty;
            try
            {
                // Every IPv4 address of the host is visited and the last one wins. IPv6 addresses
                // are skipped.
                foreach (IPAddress addr in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (addr.AddressFamily == AddressFamily.InterNetwork)
                        localIP = addr.ToString();
                }

                if (string.IsNullOrEmpty(localIP) || localIP.Contains(":") || localIP.StartsWith("172.") || localIP.StartsWith("25."))
                {
                    localIP = "127.0.0.1";
                }
                return localIP;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("IP获取错误:" + ex.Message);
                // Lookup errors are logged and the loopback address is used, so this lookup cannot
                // make construction fail.
                return "127.0.0.1";
            }
        }

        #region 签名、验证逻辑
        /// <summary>
        /// 对交易信息进行签名
        /// </summary>
        /// <param name="str">需要签名的原文</param>
        /// <returns>返回签名后的十六进制字符串</returns>
        private String createCertSign(String str)
        {
            byte[] signatureMsg = Encoding.UTF8.GetBytes(str);
            FileStream fs = null;
            String signmsg = string.Empty;
            try

            {
                // The key store is read with BouncyCastle's Pkcs12Store using pfxPwd. The stream
                // is closed in finally on every path.
                fs = new FileStream(pfxPath, FileMode.Open, FileAccess.Read);

                Org.BouncyCastle.Pkcs.Pkcs12Store p12 = new Org.BouncyCastle.Pkcs.Pkcs12Store(fs, pfxPwd.ToCharArray());

                String alias = null;

                // When several entries hold keys, the last one enumerated is used.
                foreach (String temp in p12.Aliases)
                {
                    if (p12.IsKeyEntry(temp))
                        alias = temp;
                }


                Org.BouncyCastle.Crypto.AsymmetricKeyParameter privateKey = p12.GetKey(alias).Key;
                // Signs the UTF-8 bytes of the message with MD5withRSA; VerifySign applies the
                // matching MD5 RSA check to replies.
                Org.BouncyCastle.Crypto.ISigner signe = Org.BouncyCastle.Security.SignerUtilities.GetSigner("MD5withRSA");
                signe.Init(true, privateKey);
                signe.BlockUpdate(signatureMsg, 0, signatureMsg.Length);

                byte[] bts = signe.GenerateSignature();

                signmsg = byteToHexStr(bts);
            }
            catch (Exception ex1)
            {
                ex1.Message.ToString();
                // Any failure is logged and leaves signmsg empty, and the callers send that empty
                // string unchanged.
                Km_Log.WriteLog("签名异常:" + ex1.Message.ToString());
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            return signmsg;
        }

        //字节数组转十六进制字符串
        private string byteToHexStr(byte[] bytes)
        {
            // Each byte becomes two uppercase hex digits, e.g. {0x0A, 0xFF} gives "0AFF". Null
            // input gives an empty string.
            string str = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    str += bytes[i].ToString("X2");
                }
            }
            return str;
        }

        /// <summary>
        /// 验证签名数据
        /// </summary>
        /// <param name="content"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        private bool VerifySign(string content, string sign)
        {
            // The public key is taken from the certificate at cerPath, which is loaded on every
            // call, and moved into a fresh RSACryptoServiceProvider through its XML form.
            X509Certificate2 x509 = new X509Certificate2(cerPath); //获取证书
            String pubkey = x509.PublicKey.Key.ToXmlString(false);   // 获取证书中的公钥
            RSACryptoServiceProvider Rsa1 = new RSACryptoServiceProvider();
            Rsa1.FromXmlString(pubkey);
            byte[] data = Encoding.UTF8.GetBytes(content);
            // The signature arrives as hex. An odd length or a non-hex character throws, which the
            // calling try turns into -1.
            byte[] signValueArray = StrToHexByte(sign);

            // Returns false rather than throwing when the signature does not match the UTF-8 bytes
            // of content.
            bool signData1 = Rsa1.VerifyData(data, "MD5", signValueArray);//验签返回结果，true表示验签通过 
            return signData1;
        }

        /// <summary>
        /// 十六进制字符串转换为字节数组
        /// </summary>
        /// <param name="hexString">字符串</param>
        /// <returns>返回字节数组</returns>
        public static byte[] StrToHexByte(string hexString)
        {
            // The length must be even, since each byte takes two characters. For example, "0AFF"
            // yields {0x0A, 0xFF}; base-16 parsing accepts either letter case.
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException("text 长度为奇数。");
            }
            List<byte> data = new List<byte>();
            for (int index = 0; index < hexString.Length; index += 2)
            {
                data.Add(Convert.ToByte(hexString.Substring(index, 2), 16));
            }
            return data.ToArray();
        }

        /// <summary>
        /// 解出返回数据
        /// </summary>
        /// <param name="plain"></param>
        /// <returns></returns>
        private Dictionary<string, string> openret(string plain)
        {
            // Plain is a list of key=value pairs separated by '|'. For example,
            // "RespCode=000000|TransStatus=S" gives two entries.
            string[] temps = plain.Split('|');

            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string temp in temps)
            {
                if (!string.IsNullOrEmpty(temp))
                {
                    string[] tem = temp.Split('=');
                    // Pieces without exactly one '=' are dropped, so a value that itself contains
                    // '=' is lost. A repeated key makes Add throw, which callers catch as a parse
                    // error.
                    if (tem.Length == 2)
                    {
                        dic.Add(tem[0], tem[1]);
                    }
                }
            }
            return dic;
        }
        #endregion

        #region HTTP传输

        /// <summary>
        /// HTTPs 请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        private string post(string url, string postData)
        {
            // The start time decides below whether a failure becomes the AuthByOper result or is
            // rethrown.
            DateTime startTime = DateTime.Now;//获取开始时间  
            string result = "";
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // The body is sent as UTF-8 form data without keep-alive. An HTTP error status
                // surfaces from GetResponse as a WebException and lands in the catch.
                httpWebRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                httpWebRequest.Method = "POST";
                httpWebRequest.KeepAlive = false;

                using (Stream myRequestStream = httpWebRequest.GetRequestStream())
                {
                    byte[] bs = System.Text.Encoding.UTF8.GetBytes(postData);
                    myRequestStream.Write(bs, 0, bs.Length);
                }
                using (Stream myResponseStream = httpWebRequest.GetResponse().GetResponseStream())
                {
                    // The whole reply is read as UTF-8 text.
                    StreamReader reader = new StreamReader(myResponseStream, System.Text.Encoding.UTF8);
                    result = reader.ReadToEnd();
                }

                return result;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("请求异常:" + ex.Message);
                // Failures after more than three seconds return the AuthByOper value that callers
                // test for; quicker failures are rethrown to the caller.
                if ((DateTime.Now - startTime).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("进行人工确认流程");
                    return "AuthByOper";
                }
                throw ex;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Static descriptor string; the part after '*' is this class's name.
        /// </summary>
        public static string UnionType = "GSNX:甘肃农信二维码收单5*Km_UnionPaygsnx";
    }
}

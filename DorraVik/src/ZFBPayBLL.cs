/*
 * Builds, signs and sends payment requests for a store checkout, then turns each reply into a
 * return model whose Code, ResultCode and Message the caller reads. CustActive and CustStatus
 * always send XML through the SolreRenServiceClient proxy. Pay, PreCreate, Query, Cancel and
 * Refund first check the static isVersion value: "V2" sends escaped XML to the same proxy and
 * deserializes its reply as is, while "V1" builds an alphabetically ordered query string, calls
 * the HTTP gateway through GetUrl, and translates the gateway's own codes into the model. In both
 * modes the signature is an MD5 hex digest over the request text with a key appended. The key
 * comes from getKeyString, except in CustActive, which takes it as a parameter. Each trade method
 * wraps its work in a try block whose catch sets a network hint message, and each records its
 * steps through InterfaceLog.
 */
using System;
using System.Linq;
using System.Text;
using DorraVik.ZFBService;
using System.Net;
using System.IO;
using static JalnoVo.ZFBInterFaceReturnInfo;
using Quanerel.Core;
using System.Security;
using System.Security.Cryptography;
using MiraRen;
using System.Xml.Serialization;
using CybeLix;


namespace DorraVik
{
    /// <summary>
    /// 支付宝支付业务逻辑。
    /// </summary>
    public class ZFBPayBLL
    {
        /// <summary>
        /// The gateway version is read once per process from the "ZFBVersion" setting, so a change
        /// to that setting takes effect only after a restart. Every trade method branches on it
        /// being exactly "V2" or "V1".
        /// </summary>
        private static string isVersion = (new SysSettingBLL()).Load("ZFBVersion").Value;

        /// <summary>
        /// Escapes &amp;, &lt;, &gt;, quotes and apostrophes so that a caller's value cannot break
        /// the element it sits in. The signature is computed over this escaped text.
        /// </summary>
        private static string XmlText(string value)
        {
            // SecurityElement.Escape returns null for a null input, and AppendFormat writes a null
            // argument as nothing, so a null field becomes an empty element. For example, "A&B" is
            // written as "A&amp;B" in the request.
            return SecurityElement.Escape(value);
        }
        /// <summary>
        /// 反序列化xml数据。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static T DeserializeXML<T>(string xml, string encoding = "utf-8") where T : new()
        {
            // The result is always replaced by the deserialized object, so this instance is only a
            // default. A malformed document throws instead of returning it.
            T model = new T();
            // The text is encoded with the named encoding before parsing. If the declared encoding
            // in the XML differs, the serializer may misread non-ASCII characters.
            using (var stream = new MemoryStream(Encoding.GetEncoding(encoding).GetBytes(xml)))
            {
                // A new serializer is built on each call. The root element of the incoming XML
                // must match the one the serializer expects for T; otherwise Deserialize throws
                // InvalidOperationException.
                XmlSerializer formatter = new XmlSerializer(typeof(T));
                // Deserialize returns object, so the cast is needed. Any exception here is not
                // caught in this method, and the trade methods rely on it reaching their own catch
                // blocks.
                model = (T)formatter.Deserialize(stream);
            }
            return model;
        }

        /// <summary>
        /// 发送支付宝中介付款需要的请求。
        /// </summary>
        /// <param name="url">请求的url。</param>
        /// <returns>string</returns>
        public static string GetUrl(string url)
        {
            // Every outcome is returned as a string, including an exception. Callers therefore
            // cannot tell a gateway reply from an error text by its type. A non-XML result makes
            // their later DeserializeXML call throw, and their catch turns that into the network
            // hint.
            try
            {
                // WebRequest.Create chooses the HTTP handler from the URL scheme, so the cast to
                // HttpWebRequest holds for the https gateway address the trade methods pass in.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                // The 15-second timeout bounds how long a till can wait on the gateway.
                req.Timeout = 15000;
                // Clearing the proxy skips automatic proxy detection, which can stall the first
                // request.
                req.Proxy = null;
                // GetResponse throws a WebException for HTTP error statuses and for timeouts.
                // Those cases reach the catch block below rather than the else branch.
                using (HttpWebResponse rsp = (HttpWebResponse)req.GetResponse())
                {
                    string res = string.Empty;
                    // Only a 200 status has its body read. A success status other than 200 that
                    // does not throw returns the empty string, which the caller's deserialization
                    // then rejects.
                    if (rsp.StatusCode == HttpStatusCode.OK)
                    {
                        // The body is decoded as UTF-8, whatever charset the response headers
                        // declare.
                        res = new StreamReader(rsp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                        // The raw reply is logged before it is returned, so the log keeps what the
                        // gateway sent even if parsing fails later.
                        InterfaceLog.AddEventRec("GetUrl ", res, false, "支付宝支付");
                        return res;
                    }
                    else
                    {
                        return res;
                    }
                }
             
            }
            catch (Exception e)
            {
                // The full exception text, stack trace included, is returned in place of a reply.
                // It is not XML, so the caller's DeserializeXML throws and the caller reports its
                // network hint.
                return e.ToString();
            }
        }
        /// <summary>
        /// 获取加密Key。
        /// </summary>
        /// <returns></returns>
        private static string getKeyString()
        {
            // An empty result is returned when the setting is missing, empty or cannot be
            // decrypted. In that case every signature is computed with no key appended.
            string result = "";
            // Every trade method except CustActive calls this at its start, so the setting is
            // loaded and decrypted again for each request rather than cached.
            try
            {
                string value = (new SysSettingBLL()).Load("ZFBKey").Value;
                // Both null and the empty string count as missing, and the key then stays empty.
                if (value != "" && value != null)
                {
                    // The stored setting is decrypted by StreamUtil.Decrypt with a fixed second
                    // argument. The plain key is only appended to the text being hashed. It is
                    // never placed in a request or written to the log here.
                    result = StreamUtil.Decrypt(value, "YOUR_KEY");

                }
                return result;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, never the stored value or the decrypted
                // key.
                InterfaceLog.AddEventRec("支付宝加密获取Key异常", ex.Message, false, "支付宝支付");
                // The still-empty result is returned, so a decryption failure shows up only in
                // this log entry and in signatures the gateway rejects.
                return result;
            }
        }
        /// <summary>
        /// 计算字符串的MD5校验值
        /// </summary>
        /// <param name="str">源string</param>
        /// <returns>MD5校验值</returns>
        public static string MD5(string str, bool isV2 = true)
        {
            //md5加密串
            byte[] b = Encoding.UTF8.GetBytes(str);
            // V2-mode signatures hash the GB2312 bytes of the text, and V1 signatures hash its
            // UTF-8 bytes. For ASCII-only text both encodings give the same bytes and thus the
            // same digest. For a Chinese Subject the digests differ, so the mode must match the
            // receiving side.
            if (isV2)
            {
                // Characters that GB2312 cannot represent are replaced by the encoding's fallback
                // character during conversion, so such text is signed with substitute bytes.
                b = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding("gb2312"), b, 0, b.Length);//UTF8=》gb2312  用于java平台 
            }
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // ComputeHash yields 16 bytes, so the hex string below always has 32 lowercase
            // characters.
            byte[] output = md5.ComputeHash(b);
            string hex = "";
            for (int n = 0; n < output.Length; n++)
            {
                // PadLeft turns a byte such as 0x0A into "0a" rather than "a". Without it the
                // digest length would vary and the signature would not match.
                hex += output[n].ToString("x").PadLeft(2, '0');
            }
            // Worked example: the text "abc" gives "900150983cd24fb0d6963f7d28e17f72" in either
            // mode, because its UTF-8 and GB2312 bytes are the same.
            return hex;
        }
        /// <summary>
        /// 服务商凭证签发。
        /// </summary>
        /// <returns></returns>
        /// <param name="CustID">总店支付宝保持分配的ID</param>
        /// <param name="CustKey">总店支付宝保持分配的KEY</param>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="BranchName">门店名称</param>
        /// <param name="BranchType">子账户类型</param>
        /// <param name="CVersion">母账户版本号</param>
        /// <param name="Branchs">子账户版本号</param>
        public static returnCustActive CustActive(string CustID, string CustKey, string BranchNo, string BranchName, string BranchType, string CVersion, string Branchs)
        {
            // The model is created before the try block so that the catch can still set a message
            // on it and return it. Every trade method here follows this pattern, so the caller
            // always receives a non-null model.
            returnCustActive model = new returnCustActive();
            try
            {
                // The declaration says utf-8, but CustActive and CustStatus call MD5 with its
                // default V2 mode whatever the version setting is. Their signed bytes are
                // therefore GB2312.
                var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                str.Append("<CustActive>");
                str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                str.AppendFormat("<BranchNo>{0}</BranchNo>", XmlText(BranchNo));
                str.AppendFormat("<BranchName>{0}</BranchName>", XmlText(BranchName));
                str.AppendFormat("<BranchType>{0}</BranchType>", XmlText(BranchType));
                str.AppendFormat("<CVersion>{0}</CVersion>", XmlText(CVersion));
                str.AppendFormat("<Branchs>{0}</Branchs>", XmlText(Branchs));
                // The element order here is part of the signed text. Inserting a field anywhere
                // changes the digest the relay has to reproduce.
                str.Append("</CustActive>");
                // The signature is MD5 over the exact XML text followed by the key. Any change in
                // element order, whitespace or escaping between signing and sending invalidates
                // it.
                string Sign = MD5(str + CustKey);
                // The log records the unsigned XML only, without the key or the computed
                // signature.
                InterfaceLog.AddEventRec("支付宝支付CustActive加密", str.ToString(), true, "支付宝支付");
                // A new proxy is created for each request. The XML and its signature are passed as
                // two separate arguments.
                var KMPS = new SolreRenServiceClient();
                // The proxy returns its reply as XML text, which is parsed straight into
                // returnCustActive. A reply with a different root element makes DeserializeXML
                // throw, and the catch below handles it.
                model = DeserializeXML<returnCustActive>(KMPS.CustActive(str.ToString(), Sign));
                // A missing Code means the reply carried no result, so the caller is shown a
                // network hint instead of an empty message.
                if (model.Code == null)
                {                     
                    model.Message = "请确认网络畅通";
                }
                // Whatever Message holds at this point is logged as the result, whether it is the
                // relay's own text or the network hint set just above.
                InterfaceLog.AddEventRec("支付宝支付CustActive获取结果", model.Message, false, "支付宝支付");
            }
            catch (Exception ex)
            {
                // Any failure while building, sending or parsing ends here. Only Message is
                // overwritten, so if deserialization threw, the caller gets the fresh model with
                // just this hint set.
                model.Message = "请确认网络畅通";
                InterfaceLog.AddEventRec("支付宝支付CustActive获取结果异常", ex.Message, false, "支付宝支付");
            }
            return model;
        }
        /// <summary>
        /// 服务商总店门店网关状态查询。
        /// </summary>
        /// <param name="CustID">总店支付宝分配的ID</param>
        /// <param name="RandNum">随机号</param>
        /// <returns></returns>
        public static returnCustStatus CustStatus(string CustID, string RandNum)
        {
            // The key is loaded before the try block. getKeyString catches its own errors, so this
            // call cannot bypass the catch below.
            string CustKey = getKeyString();
            returnCustStatus model = new returnCustStatus();
            try
            {
                var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                str.Append("<CustStatus>");
                str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                // RandNum is passed on as given. Nothing in this method generates or checks it,
                // but it is part of the signed text.
                str.AppendFormat("<RandNum>{0}</RandNum>", XmlText(RandNum));
                str.Append("</CustStatus>");
                string Sign = MD5(str + CustKey);
                InterfaceLog.AddEventRec("支付宝支付CustStatus加密", str.ToString(), true,"支付宝支付");
                var KMPS = new SolreRenServiceClient();
                // As in CustActive, a reply parsed without a Code is treated like no reply at all
                // in the check below.
                model = DeserializeXML<returnCustStatus>(KMPS.CustStatus(str.ToString(), Sign));
                if (model.Code == null)
                {
                    model.Message = "请确认网络畅通";
                }
                InterfaceLog.AddEventRec("支付宝支付CustStatus获取结果", model.Message, false, "支付宝支付");
            }
            catch (Exception ex)
            {
                model.Message = "请确认网络畅通";
                InterfaceLog.AddEventRec("支付宝支付CustStatus获取结果异常", ex.Message, false, "支付宝支付");
            }
            return model;
        }
        /// <summary>
        /// 买家主扫交易请求。
        /// </summary>
        /// <param name="CustID">总店支付宝分配的ID</param>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="OfflineTradeNo">门店网关唯一订单号</param>
        /// <param name="Subject">交易主题,显示在买家付款界面</param>
        /// <param name="Amount">交易金额，单位元</param>
        /// <param name="PayType">付款方式:CARD=卡支付，CASH=现金支付 OTHER=其它支付</param>
        /// <param name="DynamicID">买家支付宝钱包动态码</param>
        /// <param name="GoodsDetail">商品明细列表XML格式</param>
        /// <param name="Cashier">收银员账号</param>
        /// <param name="TerminalID">终端号</param>
        /// <returns></returns>
        public static returnPay Pay(string CustID, string BranchNo, string OfflineTradeNo, string Subject, string Amount, string PayType, string DynamicID, string GoodsDetail, string Cashier, string TerminalID)
        {
            // All five trade methods load the key even on paths that end up sending nothing, such
            // as a version setting that matches neither branch.
            string CustKey = getKeyString();
            returnPay model = new returnPay();
            // gatewayReply has the V1 gateway's reply shape, which differs from returnPay, so only
            // the V1 branch fills it.
            returnPay1 gatewayReply = new returnPay1();
            try
            {
                // isVersion is compared case-sensitively. Any other value, such as "v2" or an
                // empty setting, skips both branches and leaves Code null, so the check after the
                // branches gives the caller the network hint.
                if (isVersion == "V2")
                {
                    var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    str.Append("<Pay>");
                    str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                    str.AppendFormat("<BranchNo>{0}</BranchNo>", XmlText(BranchNo));
                    str.AppendFormat("<OfflineTradeNo>{0}</OfflineTradeNo>", XmlText(OfflineTradeNo));
                    str.AppendFormat("<Subject>{0}</Subject>", XmlText(Subject));
                    // Amount is sent as the caller's text in yuan, with no formatting or range
                    // check here. "12.5" and "12.50" therefore produce different signed text.
                    str.AppendFormat("<Amount>{0}</Amount>", XmlText(Amount));
                    str.AppendFormat("<PayType>{0}</PayType>", XmlText(PayType));
                    str.AppendFormat("<DynamicID>{0}</DynamicID>", XmlText(DynamicID));
                    // GoodsDetail is inserted unescaped because it is already an XML fragment.
                    // Escaping it would turn the goods list into text.
                    str.AppendFormat("<GoodsDetail>{0}</GoodsDetail>", GoodsDetail);
                    str.AppendFormat("<Cashier>{0}</Cashier>", XmlText(Cashier));
                    str.AppendFormat("<TerminalID>{0}</TerminalID>", XmlText(TerminalID));
                    str.Append("</Pay>");
                    string Sign = MD5(str + CustKey);
                    InterfaceLog.AddEventRec("支付宝支付Pay加密", str.ToString(), true,"支付宝支付");
                    var KMPS = new SolreRenServiceClient();
                    // The V2 reply is taken as is. Code, ResultCode and Message come straight from
                    // the relay's XML, with none of the mapping done in the V1 branch below.
                    model = DeserializeXML<returnPay>(KMPS.Pay(str.ToString(), Sign));
                }
                else if (isVersion == "V1")
                {
                    // For V1, the query string parameters are listed in alphabetical order. The
                    // gateway's MD5 signature is computed over the sorted pairs, so any new
                    // parameter must keep that order. The values are not URL-encoded in the signed
                    // text; they are encoded only in the query that is sent.
                    string format = "_input_charset=utf-8&dynamic_id={0}&dynamic_id_type=bar_code&out_trade_no={1}&partner={2}&product_code=BARCODE_PAY_OFFLINE&service=alipay.acquire.createandpay&subject={3}&total_fee={4}";
                    // para carries the raw values for signing. For example, a Subject of "A B" is
                    // signed as "A B" but sent as "A%20B" in query.
                    string para = string.Format(format, DynamicID, OfflineTradeNo, CustID, Subject, Amount);
                    // The ?? "" guards are needed because Uri.EscapeDataString throws on null.
                    // string.Format writes a null value as empty in para, so both strings agree
                    // when a value is null.
                    string query = string.Format(format, Uri.EscapeDataString(DynamicID ?? ""), Uri.EscapeDataString(OfflineTradeNo ?? ""), Uri.EscapeDataString(CustID ?? ""), Uri.EscapeDataString(Subject ?? ""), Uri.EscapeDataString(Amount ?? ""));
                    // false selects UTF-8 bytes for the digest, which matches the
                    // _input_charset=utf-8 pair in the request.
                    string Sign = MD5(para + CustKey, false);
                    InterfaceLog.AddEventRec("支付宝1.0支付Pay加密", para, true, "支付宝支付");
                    // sign_type and sign sit outside the signed string and are prepended to the
                    // encoded query for the request.
                    gatewayReply = DeserializeXML<returnPay1>(GetUrl(string.Format("https://mapi.alipay.com/gateway.do?{0}", "sign_type=" + "MD5" + "&sign=" + Sign + "&" + query)).ToString());
                    if (gatewayReply != null)
                    {
                        // is_success "T" only means the gateway accepted the request. The trade
                        // outcome itself is read from Response.Alipay below.
                        if (gatewayReply.is_success == "T")
                        {
                            // Code "0000" says only that the gateway answered. Whether the buyer
                            // paid is in ResultCode: "0000" paid, "0001" still in process, "0002"
                            // failed.
                            model.Code = "0000";
                            // A non-empty detail_error_code always wins over result_code and is
                            // reported as failure "0002".
                            if (!string.IsNullOrEmpty(gatewayReply.Response.Alipay.detail_error_code))
                            {
                                model.ResultCode = "0002";
                                model.Message = gatewayReply.Response.Alipay.detail_error_des;
                            }
                            else
                            {
                                // Any other result_code leaves ResultCode and Message unset. The
                                // message logged below then comes out empty.
                                switch (gatewayReply.Response.Alipay.result_code)
                                {
                                    // Only this case and the in-process case copy the gateway's
                                    // trade number, payment time and buyer login into the model.
                                    case "ORDER_SUCCESS_PAY_SUCCESS":
                                        model.ResultCode = "0000";
                                        model.TradeNo = gatewayReply.Response.Alipay.trade_no;
                                        model.PayTime = gatewayReply.Response.Alipay.gmt_payment;
                                        model.BuyerLogonID = gatewayReply.Response.Alipay.buyer_logon_id;
                                        model.Message = "下单成功。";
                                        break;
                                    case "ORDER_SUCCESS_PAY_FAIL":
                                        model.ResultCode = "0002";
                                        model.Message = gatewayReply.Response.Alipay.detail_error_des;
                                        break;
                                    case "ORDER_SUCCESS_PAY_INPROCESS":
                                        // ResultCode "0001" with a trade number means the order
                                        // exists but payment has not finished. Query with the same
                                        // OfflineTradeNo reports its later state.
                                        model.ResultCode = "0001";
                                        model.TradeNo = gatewayReply.Response.Alipay.trade_no;
                                        model.PayTime = gatewayReply.Response.Alipay.gmt_payment;
                                        model.BuyerLogonID = gatewayReply.Response.Alipay.buyer_logon_id;
                                        model.Message = "等待支付。";
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Code "0001" marks a signature rejection and "0002" any other gateway
                            // error. Both show the same signature message to the user.
                            model.Code = gatewayReply.error == "ILLEGAL_SIGN" ? "0001" : "0002";
                            model.Message = "签名错误。";
                            InterfaceLog.AddEventRec("支付宝1.0请求代码", gatewayReply.error, true, "支付宝支付");
                        }
                    }
                }
                // Code is still null here when neither version branch ran or when gatewayReply was
                // null. In both cases the caller sees the network hint.
                if (model.Code == null)
                {                    
                    model.Message = "请确认网络畅通";
                }
                // On the V1 path Message can still be null at this point, for example after an
                // unlisted result_code, and then an empty result is logged.
                InterfaceLog.AddEventRec("支付宝支付Pay获取结果", model.Message, false, "支付宝支付");
            }
            catch (Exception ex)
            {
                // Only Message is replaced here. Code, ResultCode or trade fields already set
                // before the exception stay in the returned model.
                model.Message = "请确认网络畅通";
                InterfaceLog.AddEventRec("支付宝支付Pay获取结果异常", ex.Message, false, "支付宝支付");
            }
            return model;
        }
        /// <summary>
        /// 商户扫码交易请求。
        /// </summary>
        /// <param name="CustID">总店支付宝分配的ID</param>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="OfflineTradeNo">门店网关唯一订单</param>
        /// <param name="Subject">交易主题,显示在买家付款界面</param>
        /// <param name="Amount">交易金额，单位元</param>
        /// <param name="PayType">付款方式:CARD=卡支付CASH=现金支付OTHER=其它支付</param>
        /// <param name="GoodsDetail">商品明细列表XML格式</param>
        /// <param name="Cashier">收银员账号</param>
        /// <param name="TerminalID">终端号</param>
        /// <returns></returns>
        public static returnPreCreate PreCreate(string CustID, string BranchNo, string OfflineTradeNo, string Subject, string Amount, string PayType, string GoodsDetail, string Cashier, string TerminalID)
        {
            string CustKey = getKeyString();
            returnPreCreate model = new returnPreCreate();
            returnPreCreate1 gatewayReply = new returnPreCreate1();
            try
            {
                // Like Pay, this branch relies on isVersion being exactly "V2". An unmatched
                // setting skips both branches.
                if (isVersion == "V2")
                {
                    var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    str.Append("<PreCreate>");
                    str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                    str.AppendFormat("<BranchNo>{0}</BranchNo>", XmlText(BranchNo));
                    str.AppendFormat("<OfflineTradeNo>{0}</OfflineTradeNo>", XmlText(OfflineTradeNo));
                    str.AppendFormat("<Subject>{0}</Subject>", XmlText(Subject));
                    str.AppendFormat("<Amount>{0}</Amount>", XmlText(Amount));
                    str.AppendFormat("<PayType>{0}</PayType>", XmlText(PayType));
                    // GoodsDetail is inserted raw here too, so it has to be well-formed XML on its
                    // own or the relay receives a broken request.
                    str.AppendFormat("<GoodsDetail>{0}</GoodsDetail>", GoodsDetail);
                    str.AppendFormat("<Cashier>{0}</Cashier>", XmlText(Cashier));
                    str.AppendFormat("<TerminalID>{0}</TerminalID>", XmlText(TerminalID));
                    str.Append("</PreCreate>");
                    string Sign = MD5(str + CustKey);
                    InterfaceLog.AddEventRec("支付宝支付PreCreate加密", str.ToString(), true,"支付宝支付");
                    var KMPS = new SolreRenServiceClient();
                    // The relay's reply is returned unchanged on this path, including its own
                    // QRCode and codes.
                    model = DeserializeXML<returnPreCreate>(KMPS.PreCreate(str.ToString(), Sign));
                }
                else if (isVersion == "V1")
                {
                    // The total_fee value is placeholder {0}, which is why the format arguments
                    // are not in query order. The pairs themselves stay alphabetical for the
                    // signature.
                    string format = "_input_charset=utf-8&out_trade_no={1}&partner={2}&product_code=QR_CODE_OFFLINE&service=alipay.acquire.precreate&subject={3}&total_fee={0}";
                    // Worked example: with Amount "10.00", para ends with "&total_fee=10.00" even
                    // though Amount is the first format argument.
                    string para = string.Format(format, Amount, OfflineTradeNo, CustID, Subject);
                    string query = string.Format(format, Uri.EscapeDataString(Amount ?? ""), Uri.EscapeDataString(OfflineTradeNo ?? ""), Uri.EscapeDataString(CustID ?? ""), Uri.EscapeDataString(Subject ?? ""));
                    string Sign = MD5(para + CustKey, false);
                    InterfaceLog.AddEventRec("支付宝1.0支付Pay加密", para, true, "支付宝支付");
                    // As in Pay, the gateway is called with the sign type and signature in front
                    // of the encoded query, and its reply is parsed as returnPreCreate1.
                    gatewayReply = DeserializeXML<returnPreCreate1>(GetUrl(string.Format("https://mapi.alipay.com/gateway.do?{0}", "sign_type=" + "MD5" + "&sign=" + Sign + "&" + query)).ToString());
                    if (gatewayReply != null)
                    {
                        if (gatewayReply.is_success == "T")
                        {
                            // Unlike Pay, a detail error here maps to ResultCode "0001". "FAIL"
                            // and "UNKNOWN" both map to "0001" as well.
                            model.Code = "0000";
                            if (!string.IsNullOrEmpty(gatewayReply.Response.Alipay.detail_error_code))
                            {
                                model.ResultCode = "0001";
                                model.Message = gatewayReply.Response.Alipay.detail_error_des;
                            }
                            else
                            {
                                switch (gatewayReply.Response.Alipay.result_code)
                                {
                                    // On this path, only SUCCESS fills QRCode, so a non-empty
                                    // QRCode implies ResultCode "0000".
                                    case "SUCCESS":
                                        model.ResultCode = "0000";
                                        model.QRCode = gatewayReply.Response.Alipay.qr_code;
                                        model.Message = "下单成功。";
                                        break;
                                    case "FAIL":
                                        model.ResultCode = "0001";
                                        model.Message = gatewayReply.Response.Alipay.detail_error_des;
                                        break;
                                    case "UNKNOWN":
                                        model.ResultCode = "0001";
                                        model.Message = gatewayReply.Response.Alipay.detail_error_des;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // This method has no null-Code fallback message and no final success
                            // log, unlike the other trade methods.
                            model.Code = "0001";
                            model.Message = "请求失败";
                            InterfaceLog.AddEventRec("支付宝1.0请求代码", gatewayReply.error, true, "支付宝支付");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // With no null-Code check in this method, a version setting other than V1 or V2
                // returns a model whose Code and Message are both unset.
                model.Message = "请确认网络畅通";
                InterfaceLog.AddEventRec("支付宝支付PreCreate获取结果异常", ex.Message, false, "支付宝支付");
            }
            return model;
        }
        /// <summary>
        /// 查询交易状态。
        /// </summary>
        /// <param name="CustID">总店支付宝分配的ID</param>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="OnlineTradeNo">交易网关的唯一订单号，和OfflineTradeNo二选一使用</param>
        /// <param name="OfflineTradeNo">门店网关唯一订单号，和OnlineTradeNo二选一使用</param>
        /// <returns></returns>
        public static returnQuery Query(string CustID, string BranchNo, string OnlineTradeNo, string OfflineTradeNo)
        {
            string CustKey = getKeyString();
            returnQuery model = new returnQuery();
            try
            {
                // The V2 branch sends both trade numbers. The relay chooses which one to use, as
                // the parameter notes describe.
                if (isVersion == "V2")
                {
                    var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    str.Append("<Query>");
                    str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                    str.AppendFormat("<BranchNo>{0}</BranchNo>", XmlText(BranchNo));
                    str.AppendFormat("<OnlineTradeNo>{0}</OnlineTradeNo>", XmlText(OnlineTradeNo));
                    str.AppendFormat("<OfflineTradeNo>{0}</OfflineTradeNo>", XmlText(OfflineTradeNo));
                    str.Append("</Query>");
                    string Sign = MD5(str + CustKey);
                    InterfaceLog.AddEventRec("支付宝查询Pay加密", str.ToString(), true,"支付宝支付");
                    var KMPS = new SolreRenServiceClient();
                    model = DeserializeXML<returnQuery>(KMPS.Query(str.ToString(), Sign));
                }
                else if (isVersion == "V1")
                {
                    // gatewayReply is scoped to this branch because only the V1 path needs the
                    // gateway's reply shape.
                    returnQuery1 gatewayReply = new returnQuery1();
                    // V1 queries only by out_trade_no, so OnlineTradeNo is ignored on this path.
                    string format = "_input_charset=utf-8&out_trade_no={0}&partner={1}&service=alipay.acquire.query";
                    // Worked example: OfflineTradeNo "T100" and CustID "P1" give para
                    // "_input_charset=utf-8&out_trade_no=T100&partner=P1&service=alipay.acquire.query",
                    // which is hashed with the key appended.
                    string para = string.Format(format, OfflineTradeNo, CustID);
                    string query = string.Format(format, Uri.EscapeDataString(OfflineTradeNo ?? ""), Uri.EscapeDataString(CustID ?? ""));
                    string Sign = MD5(para + CustKey, false);
                    InterfaceLog.AddEventRec("支付宝1.0查询Pay加密", para, true,"支付宝支付");
                    var result = GetUrl(string.Format("https://mapi.alipay.com/gateway.do?{0}", "sign_type=" + "MD5" + "&sign=" + Sign + "&" + query));
                    // GetUrl has already logged this reply once. This entry repeats it under the
                    // same label as the request above.
                    InterfaceLog.AddEventRec("支付宝1.0查询Pay加密", result.ToString(), false,"支付宝支付");
                    gatewayReply = DeserializeXML<returnQuery1>(result.ToString());
                    if (gatewayReply != null)
                    {
                        if (gatewayReply.is_success == "T")
                        {
                            model.Code = "0000";
                            // ResultCodes on this path are "0000" for awaiting payment, "0001" for
                            // closed, "0002" for paid, "0003" for finished and "0004" for not
                            // found. Callers must treat "0002", not "0000", as paid.
                            if (gatewayReply.Response.Alipay.result_code == "SUCCESS")
                            {
                                // A trade_status outside the four listed cases leaves ResultCode
                                // and Message unset, even though the gateway answered.
                                switch (gatewayReply.Response.Alipay.trade_status)
                                {
                                    case "WAIT_BUYER_PAY":
                                        model.ResultCode = "0000";
                                        model.Message = "等待交易付款";
                                        break;
                                    case "TRADE_CLOSED":
                                        model.ResultCode = "0001";
                                        model.Message = "交易关闭";
                                        break;
                                    case "TRADE_SUCCESS":
                                        model.ResultCode = "0002";
                                        model.Message = "交易成功";
                                        model.BuyerLogonID = gatewayReply.Response.Alipay.buyer_logon_id;
                                        model.TradeNo = gatewayReply.Response.Alipay.trade_no;
                                        // The V1 reply is not read for a payment time here, so the
                                        // local query time is recorded instead.
                                        model.PayTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                                        // On this path FundBills holds a fixed label rather than
                                        // funding details taken from the reply.
                                        model.FundBills = "支付宝1.0查询";
                                        break;
                                    case "TRADE_FINISHED":
                                        model.ResultCode = "0003";
                                        model.Message = "交易结束";
                                        break;
                                }
                            }
                            else
                            {
                                if (gatewayReply.Response.Alipay.detail_error_code == "TRADE_NOT_EXIST")
                                {
                                    model.ResultCode = "0004";
                                    model.Message = "交易不存在";
                                }
                            }
                        }
                        else
                        {
                            model.Code = gatewayReply.error == "ILLEGAL_SIGN" ? "0001" : "0002";
                            model.Message = "签名错误。";
                            InterfaceLog.AddEventRec("支付宝1.0查询请求代码", gatewayReply.error, true, "支付宝支付");
                        }
                    }
                }
                if (model.Code == null)
                {                                     
                    model.Message = "请确认网络畅通";
                }
                InterfaceLog.AddEventRec("支付宝支付Query获取结果", model.Message, false, "支付宝支付");
            }
            catch (Exception ex)
            {
                model.Message = "请确认网络畅通";
                InterfaceLog.AddEventRec("支付宝支付Query获取结果异常", ex.Message, false, "支付宝支付");
            }
            return model;
        }
        /// <summary>
        /// 撤销交易。
        /// </summary>
        /// <param name="CustID">总店支付宝分配的ID</param>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="OnlineTradeNo">交易网关的唯一订单号，和OfflineTradeNo二选一使用</param>
        /// <param name="OfflineTradeNo">门店网关唯一订单号，和OnlineTradeNo二选一使用</param>
        /// <param name="Cashier">收银员账号</param>
        /// <returns></returns>
        public static returnCancel Cancel(string CustID, string BranchNo, string OnlineTradeNo, string OfflineTradeNo, string Cashier)
        {
            string CustKey = getKeyString();
            returnCancel model = new returnCancel();
            try
            {
                // Both trade numbers and the cashier go into the signed V2 XML, in this element
                // order.
                if (isVersion == "V2")
                {
                    var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    str.Append("<Cancel>");
                    str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                    str.AppendFormat("<BranchNo>{0}</BranchNo>", XmlText(BranchNo));
                    str.AppendFormat("<OnlineTradeNo>{0}</OnlineTradeNo>", XmlText(OnlineTradeNo));
                    str.AppendFormat("<OfflineTradeNo>{0}</OfflineTradeNo>", XmlText(OfflineTradeNo));
                    str.AppendFormat("<Cashier>{0}</Cashier>", XmlText(Cashier));
                    str.Append("</Cancel>");
                    string Sign = MD5(str + CustKey);
                    InterfaceLog.AddEventRec("支付宝撤销Cancel加密", str.ToString(), true,"支付宝支付");
                    var KMPS = new SolreRenServiceClient();
                    // As with the other V2 calls, the relay's codes are returned without
                    // translation.
                    model = DeserializeXML<returnCancel>(KMPS.Cancel(str.ToString(), Sign));
                }
                else if (isVersion == "V1")
                {
                    returnCancel1 gatewayReply = new returnCancel1();
                    // As in Query, V1 cancellation uses only OfflineTradeNo and does not send
                    // Cashier.
                    string format = "_input_charset=utf-8&out_trade_no={0}&partner={1}&service=alipay.acquire.cancel";
                    string para = string.Format(format, OfflineTradeNo, CustID);
                    string query = string.Format(format, Uri.EscapeDataString(OfflineTradeNo ?? ""), Uri.EscapeDataString(CustID ?? ""));
                    string Sign = MD5(para + CustKey, false);
                    InterfaceLog.AddEventRec("支付宝1.0撤销Cancel加密", para, true,"支付宝支付");
                    gatewayReply = DeserializeXML<returnCancel1>(GetUrl(string.Format("https://mapi.alipay.com/gateway.do?{0}", "sign_type=" + "MD5" + "&sign=" + Sign + "&" + query)).ToString());
                    if (gatewayReply != null)
                    {
                        if (gatewayReply.is_success == "T")
                        {
                            model.Code = "0000";
                            // Cancel does not check detail_error_code. The outcome comes from
                            // result_code alone, and a value outside the three cases leaves
                            // ResultCode unset while Code is "0000".
                            switch (gatewayReply.Response.Alipay.result_code)
                            {
                                case "SUCCESS":
                                    model.ResultCode = "0000";
                                    model.Message = "撤销成功";
                                    break;
                                case "FAIL":
                                    model.ResultCode = "0001";
                                    model.Message = "撤销失败";
                                    break;
                                case "UNKNOWN":
                                    // UNKNOWN gets its own ResultCode, so callers can tell an
                                    // unknown outcome from a definite failure.
                                    model.ResultCode = "0002";
                                    model.Message = "结果未知";
                                    break;
                            }
                        }
                        else
                        {
                            model.Code = gatewayReply.error == "ILLEGAL_SIGN" ? "0001" : "0002";
                            model.Message = "签名错误。";
                            InterfaceLog.AddEventRec("支付宝1.0查询请求代码", gatewayReply.error, true, "支付宝支付");
                        }
                    }
                }
                if (model.Code == null)
                {                                        
                    model.Message = "请确认网络畅通";
                }
                InterfaceLog.AddEventRec("支付宝撤销Cancel获取结果", model.Message, false, "支付宝支付");
            }
            catch (Exception ex)
            {
                model.Message = "请确认网络畅通";
                InterfaceLog.AddEventRec("支付宝撤销Cancel获取结果异常", ex.Message, false, "支付宝支付");
            }
            return model;
        }
        /// <summary>
        /// 返回交易退款。
        /// </summary>
        /// <param name="CustID">总店支付宝分配的ID</param>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="OnlineTradeNo">交易网关的唯一订单号，和OfflineTradeNo二选一使用</param>
        /// <param name="OfflineTradeNo">门店网关唯一订单号，和OnlineTradeNo二选一使用</param>
        /// <param name="RefundAmount">退款金额，单位元,全额退款时，金额需等于原交易金额</param>
        /// <param name="OfflineRefundNo">门店网关退款唯一订单号</param>
        /// <param name="Cashier">收银员账号</param>
        /// <param name="TerminalID">终端号</param>
        /// <returns></returns>
        public static returnRefund Refund(string CustID, string BranchNo, string OnlineTradeNo, string OfflineTradeNo, string RefundAmount, string OfflineRefundNo, string Cashier, string TerminalID)
        {
            string CustKey = getKeyString();
            returnRefund model = new returnRefund();
            try
            {
                // The V2 Refund XML carries the refund amount and refund number alongside both
                // trade numbers, cashier and terminal.
                if (isVersion == "V2")
                {
                    var str = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    str.Append("<Refund>");
                    str.AppendFormat("<CustID>{0}</CustID>", XmlText(CustID));
                    str.AppendFormat("<BranchNo>{0}</BranchNo>", XmlText(BranchNo));
                    str.AppendFormat("<OnlineTradeNo>{0}</OnlineTradeNo>", XmlText(OnlineTradeNo));
                    str.AppendFormat("<OfflineTradeNo>{0}</OfflineTradeNo>", XmlText(OfflineTradeNo));
                    str.AppendFormat("<RefundAmount>{0}</RefundAmount>", XmlText(RefundAmount));
                    // The element name includes a space before ">" and in the closing tag.
                    // Renaming it changes both the signed text and what the relay parses.
                    str.AppendFormat("<OfflineRefundNo >{0}</OfflineRefundNo >", XmlText(OfflineRefundNo));
                    str.AppendFormat("<Cashier>{0}</Cashier>", XmlText(Cashier));
                    str.AppendFormat("<TerminalID>{0}</TerminalID>", XmlText(TerminalID));
                    str.Append("</Refund>");
                    string Sign = MD5(str + CustKey);
                    InterfaceLog.AddEventRec("支付宝退款Refund加密", str.ToString(), true,"支付宝支付");
                    var KMPS = new SolreRenServiceClient();
                    model = DeserializeXML<returnRefund>(KMPS.Refund(str.ToString(), Sign));
                }
                else if (isVersion == "V1")
                {
                    returnRefund1 gatewayReply = new returnRefund1();
                    // out_request_no identifies this refund. Reusing an OfflineRefundNo makes it a
                    // repeat of the same refund request rather than a new one.
                    string format = "_input_charset=utf-8&out_request_no={0}&out_trade_no={1}&partner={2}&refund_amount={3}&service=alipay.acquire.refund";
                    // Worked example: OfflineRefundNo "R1", OfflineTradeNo "T100", CustID "P1" and
                    // RefundAmount "5.00" produce
                    // "_input_charset=utf-8&out_request_no=R1&out_trade_no=T100&partner=P1&refund_amount=5.00&service=alipay.acquire.refund"
                    // as the text hashed before the key.
                    string para = string.Format(format, OfflineRefundNo, OfflineTradeNo, CustID, RefundAmount);
                    string query = string.Format(format, Uri.EscapeDataString(OfflineRefundNo ?? ""), Uri.EscapeDataString(OfflineTradeNo ?? ""), Uri.EscapeDataString(CustID ?? ""), Uri.EscapeDataString(RefundAmount ?? ""));
                    string Sign = MD5(para + CustKey, false);
                    InterfaceLog.AddEventRec("支付宝1.0退款Refund加密", para, true, "支付宝支付");
                    gatewayReply = DeserializeXML<returnRefund1>(GetUrl(string.Format("https://mapi.alipay.com/gateway.do?{0}", "sign_type=" + "MD5" + "&sign=" + Sign + "&" + query)).ToString());
                    if (gatewayReply != null)
                    {
                        if (gatewayReply.is_success == "T")
                        {
                            model.Code = "0000";
                            // Refund also reads only result_code. An unlisted value leaves
                            // ResultCode unset while Code is "0000".
                            switch (gatewayReply.Response.Alipay.result_code)
                            {
                                case "SUCCESS":
                                    model.ResultCode = "0000";
                                    model.Message = "退款成功";
                                    break;
                                case "FAIL":
                                    model.ResultCode = "0001";
                                    model.Message = "退款失败";
                                    break;
                                case "UNKNOWN":
                                    // UNKNOWN means the refund may or may not have gone through,
                                    // and ResultCode "0002" keeps that apart from the definite
                                    // failure "0001".
                                    model.ResultCode = "0002";
                                    model.Message = "结果未知";
                                    break;
                            }
                        }
                        else
                        {
                            model.Code = gatewayReply.error == "ILLEGAL_SIGN" ? "0001" : "0002";
                            model.Message = "签名错误。";
                            InterfaceLog.AddEventRec("支付宝1.0退款", gatewayReply.error, true, "支付宝支付");
                        }
                    }
                }
                if (model.Code == null)
                {                     
                    model.Message = "请确认网络畅通";
                }
                InterfaceLog.AddEventRec("支付宝退款Refund获取结果", model.Message, false, "支付宝支付");
            }
            catch (Exception ex)
            {
                model.Message = "请确认网络畅通";
                // The exception path logs under the same label as the normal result, so only the
                // message text tells the two entries apart.
                InterfaceLog.AddEventRec("支付宝退款Refund获取结果", ex.Message, false, "支付宝支付");
            }
            return model;
        }
    }
}

/*
 * Runs barcode payments and refunds against a bank gateway, and queries their status afterwards. A
 * scanned code or a refund form decides which branch of fields goes into a request XML, which
 * GetReqXML builds from the shared tradeno, channelseq and chkdate fields. The "paymode" setting
 * picks the transport. A value of "0" sends an RSA/AES-wrapped HTTP request through DoRequest. Any
 * other value builds a NetSign envelope (GetSign), sends it over TCP with an 8-digit length prefix
 * (Send) and unwraps the reply (GetOrigin). Every flow returns 1 for success, -1 for failure and 0
 * when the outcome is unknown, and the 0 case leaves payparm holding the keys that Pay_Search and
 * Return_Search need to query the order later.
 */
using System;
using talmenex.Helper;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Utilities.IO.Pem;
using Org.BouncyCastle.OpenSsl;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Settings are loaded into instance fields by CheckSetting, which the Detail methods call
    /// first. The Search methods do not call it, so they rely on a CheckSetting that already ran on
    /// this same instance; on a fresh instance, the merchant fields they send would still be empty.
    /// </summary>
    public class Km_UnionPayJSNSH : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the crypto helpers DoRequest uses: RSA for the host and port, and AES-ECB for the
        /// Base64 request body.
        /// </summary>
        class RSAHelpers
        {
            public static string EncryptKey(string content, string publicKey)
            {
                // The returned key text is passed to FromXmlString, so the conversion must yield
                // the .NET XML key format; a bad key makes FromXmlString throw, and EncryptKey
                // does not catch it.
                string privateKeyFormat = PayUtils.RSAPublicKeyJava2DotNet(publicKey);
                var rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(privateKeyFormat);

                // Passing false selects PKCS#1 v1.5 padding, and the ciphertext is returned as
                // Base64. With the default RSA key size this limits how long content may be, which
                // holds for the short host and port strings DoRequest passes.
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(content), false));
            }


            public static string AesEncrypt(string str, string key)
            {
                // Pads the key on the right with '0' characters to 16 chars, for example an
                // 11-char channelseq "11214050937" becomes "1121405093700000". A key longer than
                // 16 chars makes the count negative, and the string constructor then throws
                // ArgumentOutOfRangeException before the try is entered.
                key += new string('0', 16 - key.Length);
                try
                {
                    // Null or empty input yields null rather than ciphertext, and any encryption
                    // failure below also yields null, so callers cannot tell the two cases apart.
                    if (string.IsNullOrEmpty(str)) return null;
                    Byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);
                    //使用RijndaelManaged加密
                    RijndaelManaged rm = new RijndaelManaged
                    {
                        Key = Encoding.UTF8.GetBytes(key),
                        Mode = CipherMode.ECB,
                        Padding = PaddingMode.PKCS7
                    };

                    ICryptoTransform cTransform = rm.CreateEncryptor();
                    // Uses ECB with PKCS7 and no IV. The 16 UTF-8 bytes of an ASCII key give
                    // AES-128, and the output length is the input rounded up to the next 16-byte
                    // block.
                    Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                    return Convert.ToBase64String(resultArray);
                }
                catch (Exception)
                {
                    return null;
                }
            }


            /// <summary> 
            /// byte数组转16进制字符串 
            /// </summary> 
            /// <param name="bytes"></param> 
            /// <returns></returns> 
            public static string byteToHexStr(byte[] bytes)
            {
                // A null array gives an empty string instead of throwing.
                string returnStr = "";
                if (bytes != null)
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // Each byte becomes two uppercase hex digits, so { 0x0A, 0xFF } gives
                        // "0AFF".
                        returnStr += bytes[i].ToString("X2");
                    }
                }
                return returnStr;
            }

        }

        /// <summary>
        /// This static text is kept as it stands; nothing shown here parses it.
        /// </summary>
        public static string UnionType = "JSNSH:江苏农商行mis接口5*Km_UnionPayJSNSH";
        string NxIP = "";//农信IP
        string NxPORT = "";//农信端口
        string signip = "";//签名服务器IP
        string signport = "";//签名服务器端口
        /// <summary>
        /// 签名证书
        /// </summary>
        string strSignCertDN = "";
        /// <summary>
        /// 加密证书
        /// </summary>
        string strEnvCertDN = "";
        //机构号 
        string zoneno = "";
        //网点号 
        string brno = "";
        //柜员号 
        string tellerno = "";
        //终端编号 
        string terminalno = "";
        //代理机构编号 
        string areacode = "";
        //项目编号 
        string itemno = "";
        //课目号
        string subitemno = "";
        //微信APPID（条码） 
        string appid_wx = "";
        //微信商户号（条码） 
        string chanmchid_wx = "";
        //微信通道号（条码 
        string appchannel_id_wx = "";
        //微信子商户号（条码）
        string sub_mch_id_wx = "";
        //微信子渠道号（条码）
        string channel_mchild_wx = "";
        //支付宝APPID（条码）
        string appid_zfb = "";
        //支付宝商户号（条码）
        string chanmchid_zfb = "";
        //支付宝通道号（条码）
        string appchannel_id_zfb = "";
        //支付宝子商户号（条码）
        string sub_mch_id_zfb = "";
        //支付宝子渠道号（条码）
        string channel_mchild_zfb = "";
        //店铺编号
        string shopseq = "";
        //店铺操作员
        string tellerid = "";
        //店铺名称
        string shopname = "";
        //mac地址
        string mac = "";

        /// <summary>
        /// Both lists are matched against the first two characters of the scanned code in
        /// Pay_Detail. A code found in neither list is rejected.
        /// </summary>
        static List<string> codeAlipay = new List<string> { "25", "26", "27", "28", "29", "30" };
        static List<string> codeWechat = new List<string> { "10", "11", "12", "13", "14", "15", "16", "17", "18", "19" };
        /// <summary>
        /// tradeno, chkdate and channelseq are set by each public flow before GetReqXML runs, and
        /// GetReqXML reads them from these fields. Calls on one instance must therefore not
        /// interleave.
        /// </summary>
        string tradeno = "";//交易码
        string chkdate = "";//交易时间
        string channelseq = "";//渠道流水号
        string LocalIP = "127.0.0.1";
        /// <summary>
        /// Send sets this once the request bytes are written, so callers can tell a failure before
        /// sending (safe to report) from a failure after sending (outcome unknown).
        /// </summary>
        bool dataSent = false;//请求是否已发出

        /// <summary>
        /// Static, so the first CheckSetting in the process fixes the signing server address. Later
        /// changes to signip or signport in the ini file are not picked up until restart.
        /// </summary>
        static Infosec.NetSign.Agent.ConnectionParameter pConnParm = null;//签名服务器链接配置
        const string strDigestAlg = "SM3";//摘要算法
        const string strSymAlg = "SM4";//加密算法

        //农信数据
        string postUrl = "";
        string privatekey = "";
        string pubkey = "";


        /// <summary>
        /// The public IniFileStr and the private _set both point at km_unionpay.ini in the current
        /// working directory, not the executable folder. Changing the working directory moves both.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\km_unionpay.ini";
        Km_IniFile _set = new Km_IniFile(System.Environment.CurrentDirectory + "\\km_unionpay.ini");

        /// <summary>
        /// funType is an inherited field, and this class sets it to "5".
        /// </summary>
        public Km_UnionPayJSNSH()
        {
            this.funType = "5";
        }


        /// <summary>
        /// UnionPay_Sale and UnionPay_Return only delegate to the inherited Pay_Main and
        /// Return_Main.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }
        /// <summary>
        /// Reads every required [Union_Pay] key in a fixed order and stops at the first empty one,
        /// leaving its name in UnionPayParm.msg and returning false. Only when all keys are present
        /// does it create the static NetSign connection, once per process.
        /// Convert.ToInt32(signport) throws FormatException on a non-numeric port, and this method
        /// does not catch it.
        /// </summary>
        private bool CheckSetting()
        {

            NxIP = _set.ReadString("Union_Pay", "socketip", "");
            if (string.IsNullOrEmpty(NxIP))
            {
                UnionPayParm.msg = "未配置socketip" + _set.ReadString("Union_Pay", "socketip", "");
                return false;
            }
            NxPORT = _set.ReadString("Union_Pay", "socketport", "");
            if (string.IsNullOrEmpty(NxPORT))
            {
                UnionPayParm.msg = "未配置socketport";
                return false;
            }
            signip = _set.ReadString("Union_Pay", "signip", "");
            if (string.IsNullOrEmpty(signip))
            {
                UnionPayParm.msg = "未配置signip";
                return false;
            }
            signport = _set.ReadString("Union_Pay", "signport", "");
            if (string.IsNullOrEmpty(signport))
            {
                UnionPayParm.msg = "未配置signport";
                return false;
            }
            strSignCertDN = _set.ReadString("Union_Pay", "signcertdn", "");
            if (string.IsNullOrEmpty(strSignCertDN))
            {
                UnionPayParm.msg = "未配置signcertdn";
                return false;
            }
            strEnvCertDN = _set.ReadString("Union_Pay", "envcertdn", "");
            if (string.IsNullOrEmpty(strEnvCertDN))
            {
                UnionPayParm.msg = "未配置envcertdn";
                return false;
            }
            zoneno = _set.ReadString("Union_Pay", "zoneno", "");
            if (string.IsNullOrEmpty(zoneno))
            {
                UnionPayParm.msg = "未配置zoneno";
                return false;
            }
            brno = _set.ReadString("Union_Pay", "brno", "");
            if (string.IsNullOrEmpty(brno))
            {
                UnionPayParm.msg = "未配置brno";
                return false;
            }
            tellerno = _set.ReadString("Union_Pay", "tellerno", "");
            if (string.IsNullOrEmpty(tellerno))
            {
                UnionPayParm.msg = "未配置tellerno";
                return false;
            }
            terminalno = _set.ReadString("Union_Pay", "terminalno", "");
            if (string.IsNullOrEmpty(terminalno))
            {
                UnionPayParm.msg = "未配置terminalno";
                return false;
            }
            areacode = _set.ReadString("Union_Pay", "areacode", "");
            if (string.IsNullOrEmpty(areacode))
            {
                UnionPayParm.msg = "未配置areacode";
                return false;
            }
            itemno = _set.ReadString("Union_Pay", "itemno", "");
            if (string.IsNullOrEmpty(itemno))
            {
                UnionPayParm.msg = "未配置itemno";
                return false;
            }
            subitemno = _set.ReadString("Union_Pay", "subitemno", "");
            if (string.IsNullOrEmpty(subitemno))
            {
                UnionPayParm.msg = "未配置subitemno";
                return false;
            }
            appid_wx = _set.ReadString("Union_Pay", "appid_wx", "");
            if (string.IsNullOrEmpty(appid_wx))
            {
                UnionPayParm.msg = "未配置appid_wx";
                return false;
            }
            chanmchid_wx = _set.ReadString("Union_Pay", "chanmchid_wx", "");
            if (string.IsNullOrEmpty(chanmchid_wx))
            {
                UnionPayParm.msg = "未配置chanmchid_wx";
                return false;
            }
            appchannel_id_wx = _set.ReadString("Union_Pay", "appchannel_id_wx", "");
            if (string.IsNullOrEmpty(appchannel_id_wx))
            {
                UnionPayParm.msg = "未配置appchannel_id_wx";
                return false;
            }
            sub_mch_id_wx = _set.ReadString("Union_Pay", "sub_mch_id_wx", "");
            if (string.IsNullOrEmpty(sub_mch_id_wx))
            {
                UnionPayParm.msg = "未配置sub_mch_id_wx";
                return false;
            }
            channel_mchild_wx = _set.ReadString("Union_Pay", "channel_mchild_wx", "");
            if (string.IsNullOrEmpty(channel_mchild_wx))
            {
                UnionPayParm.msg = "未配置channel_mchild_wx";
                return false;
            }
            appid_zfb = _set.ReadString("Union_Pay", "appid_zfb", "");
            if (string.IsNullOrEmpty(appid_zfb))
            {
                UnionPayParm.msg = "未配置appid_zfb";
                return false;
            }
            chanmchid_zfb = _set.ReadString("Union_Pay", "chanmchid_zfb", "");
            if (string.IsNullOrEmpty(chanmchid_zfb))
            {
                UnionPayParm.msg = "未配置chanmchid_zfb";
                return false;
            }
            sub_mch_id_zfb = _set.ReadString("Union_Pay", "sub_mch_id_zfb", "");
            if (string.IsNullOrEmpty(sub_mch_id_zfb))
            {
                UnionPayParm.msg = "未配置sub_mch_id_zfb";
                return false;
            }
            appchannel_id_zfb = _set.ReadString("Union_Pay", "appchannel_id_zfb", "");
            if (string.IsNullOrEmpty(appchannel_id_zfb))
            {
                UnionPayParm.msg = "未配置appchannel_id_zfb";
                return false;
            }
            channel_mchild_zfb = _set.ReadString("Union_Pay", "channel_mchild_zfb", "");
            if (string.IsNullOrEmpty(channel_mchild_zfb))
            {
                UnionPayParm.msg = "未配置channel_mchild_zfb";
                return false;
            }
            shopseq = _set.ReadString("Union_Pay", "shopseq", "");
            if (string.IsNullOrEmpty(shopseq))
            {
                UnionPayParm.msg = "未配置shopseq";
                return false;
            }
            tellerid = _set.ReadString("Union_Pay", "tellerid", "");
            if (string.IsNullOrEmpty(tellerid))
            {
                UnionPayParm.msg = "未配置tellerid";
                return false;
            }
            shopname = _set.ReadString("Union_Pay", "shopname", "");
            if (string.IsNullOrEmpty(shopname))
            {
                UnionPayParm.msg = "未配置shopname";
                return false;
            }
            mac = _set.ReadString("Union_Pay", "mac", "");
            if (string.IsNullOrEmpty(mac))
            {
                UnionPayParm.msg = "未配置mac";
                return false;
            }
            //初始化
            if (pConnParm == null)
            {
                // The agent is initialized only alongside the first connection parameter, so
                // GetSign and GetOrigin depend on at least one successful CheckSetting having run
                // in this process.
                pConnParm = Infosec.NetSign.Agent.ConnectionParameter.GetInstance(signip, Convert.ToInt32(signport));
                Infosec.NetSign.Agent.NetSignAgent.Initialize(pConnParm);
            }
            return true;
        }

        /// <summary>
        /// 扫码消费调用接口
        /// </summary>
        /// <param name="payparm">订单参数</param>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Settings must load before anything else, because GetReqXML and the branches below
            // read the fields CheckSetting fills.
            if (!CheckSetting())
            {
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }

            // The dialog is modal, and its Returns value is the scanned code. A blank result is
            // treated as the cashier cancelling.
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("N");
            km_UnionPaywayInfo.ShowDialog();
            // The code must have at least two characters, because Substring(0, 2) below throws on
            // a one-character code.
            string code = km_UnionPaywayInfo.Returns.Trim();
            if (code == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            // GetCashNo turns the cash register number into a 3-char device id, for example "0012"
            // gives "112".
            string device_info = GetCashNo(UnionPayParm.CashNo);
            // channelseq is the device id plus HHmmssff, for example "112" at 14:05:09.37 gives
            // "11214050937". Two requests from one register within the same hundredth of a second
            // would get the same sequence.
            channelseq = device_info + DateTime.Now.ToString("HHmmssff");
            chkdate = DateTime.Now.ToString("yyyyMMddHHmmss");

            //组织信息
            Dictionary<string, string> dicparam = new Dictionary<string, string>();
            // Codes whose first two digits are in codeAlipay take the zfb fields and tradeno
            // 000439. Codes in codeWechat take the wx fields and tradeno 000438, and Pay_Search
            // later branches on that stored tradeno.
            if (codeAlipay.Contains(code.Substring(0, 2)))
            {
                tradeno = "000439";
                dicparam.Add("appid", appid_zfb);
                dicparam.Add("chanmchid", chanmchid_zfb);
                dicparam.Add("sub_mch_id", sub_mch_id_zfb);
                dicparam.Add("appchannel_id", appchannel_id_zfb);
                dicparam.Add("device_info", device_info);
                dicparam.Add("auth_code", code);
                dicparam.Add("subject", "订单流水号:" + channelseq);
                // Amounts go out in hundredths as whole integers, and Convert.ToInt32 rounds to
                // the nearest value, so SaleMoney 12.34 is sent as "1234".
                dicparam.Add("total_amount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dicparam.Add("discountable_amount", "0");
                dicparam.Add("undiscountable_amount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dicparam.Add("goods_id", "99999");
                dicparam.Add("goods_name", "99999");
                dicparam.Add("quantity", "1");
                dicparam.Add("price", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
            }
            else if (codeWechat.Contains(code.Substring(0, 2)))
            {
                // Pay_Search recognises this branch only by the exact value "000438" stored into
                // payparm.CodeType, so this literal and the one in Pay_Search must stay the same.
                tradeno = "000438";

                dicparam.Add("appid", appid_wx);
                dicparam.Add("chanmchid", chanmchid_wx);
                dicparam.Add("sub_mch_id", sub_mch_id_wx);
                dicparam.Add("appchannel_id", appchannel_id_wx);
                dicparam.Add("device_info", device_info);
                // Takes the first 18 hex characters of a dash-free GUID as a random nonce.
                dicparam.Add("nonce_str", System.Guid.NewGuid().ToString("N").Substring(0, 18));
                dicparam.Add("describe", "订单流水号:" + channelseq);
                dicparam.Add("total_fee", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dicparam.Add("spbill_create_ip", LocalIP);
                dicparam.Add("auth_code", code);
                dicparam.Add("goods_id", "99999");
                dicparam.Add("wxpay_goods_id", "99999");
                dicparam.Add("quantity", "1");
                dicparam.Add("price", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dicparam.Add("shopseq", shopseq);
                dicparam.Add("tellerid", tellerid);
                dicparam.Add("shopname", shopname);
                dicparam.Add("mac", mac);
            }
            else
            {
                UnionPayParm.msg = "仅支持微信、支付宝付款码！";
                return -1;
            }

            // The XML is built after all the branch fields are added, and it is also the plaintext
            // that either transport wraps.
            string req = GetReqXML(dicparam);
            string resultXml = "";

            //获得签名
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                // On the HTTP path the reply is either response XML or an error string from
                // DoRequest, and these two Contains checks tell them apart. Any failure here
                // returns -1, and this path never produces the unknown-state 0.
                resultXml = DoRequest(UnionPayParm, "消费", tradeno, channelseq, chkdate, req);
                if (!resultXml.Contains("<?xml") && !resultXml.Contains("<Service>"))
                {
                    UnionPayParm.msg = resultXml;
                    return -1;
                }
            }
            else
            {
                string ErrMsg = "";
                // GetSign returns null only for the two NetSign exception types it catches, and
                // then ErrMsg holds the reason.
                string tmpStr = GetSign(req, out ErrMsg);
                if (tmpStr == null)
                {
                    UnionPayParm.msg = ErrMsg;
                    return -1;
                }
                // Prefixes the envelope with its length as 8 zero-padded digits, for example 1234
                // chars gives "00001234". Base64 text is ASCII, so this char count equals the byte
                // count Send writes.
                tmpStr = tmpStr.Length.ToString("00000000") + tmpStr;
                //发送/接收
                bool received = Send(tmpStr, out string Msg);
                // Failing before the bytes went out means the bank never saw the request, so it is
                // safe to report a plain failure.
                if (!received && !dataSent)
                {
                    UnionPayParm.msg = Msg;
                    return -1;
                }
                //获得原文（已发出未收到应答，同超时）
                resultXml = received ? GetOrigin(Msg.Substring(8), out ErrMsg) : null;
                // Either nothing came back after sending, or the reply could not be decrypted. The
                // order is then recorded in payparm with the fields Pay_Search reads (OrderNo,
                // CodeType, OrderDate) and 0 is returned so it can be queried.
                if (resultXml == null)//超时视为订单存在问题
                {
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = tradeno;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Pay;
                    return 0;
                }
            }

            // LoadXml throws XmlException on malformed text, and nothing in this method catches
            // it.
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(resultXml);
            // The header code is checked first. Only "0000" or "000000" lets the body return_code
            // decide the result, and a missing node counts as "".
            string code1 = xd.SelectSingleNode("/Service/Service_Header/service_response/code")?.InnerText;
            code1 = code1 ?? "";
            //成功
            if (code1 == "0000" || code1 == "000000")
            {
                // return_code "00" is success. An empty or "07" code is treated as unknown and
                // stored for a later query, and any other code is a failure that reports the code
                // followed by return_msg.
                string code2 = xd.SelectSingleNode("/Service/Service_Body/response/return_code")?.InnerText;
                code2 = code2 ?? "";
                if (code2 == "00")//交易成功
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = channelseq;
                    return 1;
                }
                else if (code2 == "" || code2 == "07")//异常
                {
                    // Same bookkeeping as the timeout case, so Pay_Search can resolve this order
                    // later.
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = tradeno;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Pay;
                    return 0;
                }
                else
                {
                    string msg = "";
                    // The message is the raw code joined to return_msg, for example code "05" and
                    // message "X" gives "05X".
                    msg = code2 + xd.SelectSingleNode("/Service/Service_Body/response/return_msg")?.InnerText;
                    UnionPayParm.msg = msg;
                    Km_Log.WriteLog(msg, "");
                    return -1;
                }
            }
            else
            {
                string msg = "";
                // A non-success header falls back to a generic message when desc is missing or
                // empty.
                msg = xd.SelectSingleNode("/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "请求失败";
                }
                
                UnionPayParm.msg = "交易失败:" + msg;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
        }

        //销售结果查询
        public override int Pay_Search(PayParameter payparm)
        {
            // A query gets its own new channelseq and chkdate. The original order is identified
            // only by the payparm values below.
            string device_info = GetCashNo(UnionPayParm.CashNo);
            channelseq = device_info + DateTime.Now.ToString("HHmmssff");
            chkdate = DateTime.Now.ToString("yyyyMMddHHmmss");

            //组织信息
            Dictionary<string, string> dicparam = new Dictionary<string, string>();
            // Any CodeType other than "000438" falls into the zfb branch, so a sale stored with
            // 000439 is queried with 000432.
            if (payparm.CodeType == "000438")
            {
                this.tradeno = "000430";
                dicparam.Add("device_info", device_info);
                dicparam.Add("chanmchid", chanmchid_wx);
                dicparam.Add("sub_mch_id", sub_mch_id_wx);
                // OrderDate is the 14-char chkdate of the original sale. Substring(0, 8) gives its
                // yyyyMMdd part and Substring(8) its HHmmss part, and a shorter value makes these
                // Substring calls throw.
                dicparam.Add("oldmerchantdatetime", payparm.OrderDate.Substring(8));
                dicparam.Add("oldmerchantorigseqno", payparm.OrderNo);
                dicparam.Add("oldmerchantorigdate", payparm.OrderDate.Substring(0, 8));
                dicparam.Add("channel_mchild", channel_mchild_wx);
            }
            else
            {
                // The zfb query sends the same three original-order keys as the wx branch, plus
                // the zfb app and channel ids.
                tradeno = "000432";
                dicparam.Add("appid", appid_zfb);
                dicparam.Add("chanmchid", chanmchid_zfb);
                dicparam.Add("sub_mch_id", sub_mch_id_zfb);
                dicparam.Add("appchannel_id", appchannel_id_zfb);
                dicparam.Add("device_info", device_info);
                dicparam.Add("oldmerchantorigdate", payparm.OrderDate.Substring(0, 8));
                dicparam.Add("oldmerchantorigseqno", payparm.OrderNo);
                dicparam.Add("oldmerchantdatetime", payparm.OrderDate.Substring(8));
                dicparam.Add("channel_mchild", channel_mchild_zfb);
            }


            // GetReqXML reads the new tradeno, channelseq and chkdate just set in this method, not
            // the original order's values.
            string req = GetReqXML(dicparam);
            string resultXml = "";

            //获得签名
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                // The HTTP path treats a non-XML reply as failure (-1). The TCP path below returns
                // 0 on send or decrypt failure, so the query can simply be repeated.
                resultXml = DoRequest(UnionPayParm, "结果查询", tradeno, channelseq, chkdate, req);
                if (!resultXml.Contains("<?xml") && !resultXml.Contains("<Service>"))
                {
                    UnionPayParm.msg = resultXml;
                    return -1;
                }
            }
            else
            {
                string ErrMsg = "";
                string tmpStr = GetSign(req, out ErrMsg);
                if (tmpStr == null)
                {
                    UnionPayParm.msg = ErrMsg;
                    return -1;
                }
                // Same 8-digit length framing as in Pay_Detail.
                tmpStr = tmpStr.Length.ToString("00000000") + tmpStr;
                //发送/接收
                if (!Send(tmpStr, out string Msg))
                {
                    return 0;
                }
                // Strips the reply's length header; the remainder is the Base64 envelope GetOrigin
                // expects.
                Msg = Msg.Substring(8);
                //获得原文
                resultXml = GetOrigin(Msg, out ErrMsg);
                if (resultXml == null)
                {
                    return 0;
                }
            }

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(resultXml);
            string code1 = xd.SelectSingleNode("/Service/Service_Header/service_response/code")?.InnerText;
            code1 = code1 ?? "";
            //成功
            if (code1 == "0000" || code1 == "000000")
            {
                // A query reads transstatus instead of return_code. "00" means paid, while "",
                // "07" and "16" leave the order pending.
                string code2 = xd.SelectSingleNode("/Service/Service_Body/response/transstatus")?.InnerText;
                code2 = code2 ?? "";
                if (code2 == "00")//交易成功
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = payparm.OrderNo;
                    return 1;
                }
                else if (code2 == "" || code2 == "07" || code2 == "16")//待支付
                {
                    // Pending returns 0 without changing payparm, so the same stored keys can be
                    // queried again.
                    return 0;
                }
                else
                {
                    // A failed status reports only its code, not any message from the response.
                    string msg = "";
                    msg = "交易失败，状态码:" + code2;
                    UnionPayParm.msg = msg;
                    Km_Log.WriteLog(msg, "");
                    return -1;
                }
            }
            else
            {
                string msg = "";
                msg = xd.SelectSingleNode("/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + msg;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// 农商退货
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            // On a settings failure UnionPayParm.msg is set by CheckSetting, but unlike Pay_Detail
            // nothing is written to the log.
            if (!CheckSetting())
            {
                return -1;
            }
            // RetType is set before the form is built, and the form receives UnionPayParm.
            UnionPayParm.RetType = "退货交易";
            // The modal refund form supplies the original transaction. An empty Returns means the
            // cashier cancelled, and in that case no request is sent.
            Km_UnionRetMemoBankFormJSNX km_UnionRetMemoBankForm = new Km_UnionRetMemoBankFormJSNX(UnionPayParm);
            km_UnionRetMemoBankForm.ShowDialog();
            if (km_UnionRetMemoBankForm.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            // Param1 is the original order's sequence number, Param3 its date, Param4 its time and
            // Param5 the "wx"/other wallet switch. out_trade_date reuses the same date.
            string bankpaycode = km_UnionRetMemoBankForm.Param1;
            string trans_date = km_UnionRetMemoBankForm.Param3;//交易日期
            string merchantdatetime = km_UnionRetMemoBankForm.Param4;//交易时间
            string out_trade_date = trans_date;//原交易日期
            string codeType = km_UnionRetMemoBankForm.Param5;

            // The refund gets its own channelseq, and that value (not bankpaycode) is what gets
            // stored in payparm.OrderNo when the outcome is unknown.
            string device_info = GetCashNo(UnionPayParm.CashNo);
            channelseq = device_info + DateTime.Now.ToString("HHmmssff");
            chkdate = DateTime.Now.ToString("yyyyMMddHHmmss");

            //组织信息
            Dictionary<string, string> dicparam = new Dictionary<string, string>();
            // Only the exact value "wx" selects the wx refund with tradeno 000442. Anything else
            // is sent as a zfb refund with 000443.
            if (codeType == "wx")
            {
                tradeno = "000442";

                dicparam.Add("sub_mch_id", sub_mch_id_wx);
                dicparam.Add("chanmchid", chanmchid_wx);
                dicparam.Add("terminalId", device_info);
                dicparam.Add("oldmerchantorigseqno", bankpaycode);
                dicparam.Add("oldmerchantdatetime", merchantdatetime);
                dicparam.Add("oldmerchantorigdate", trans_date);
                dicparam.Add("out_trade_date", out_trade_date);
                // The refund amount is the current SaleMoney in hundredths, for example 5.00 gives
                // "500". It is not read from the original order, so it can be a partial refund.
                dicparam.Add("transamount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dicparam.Add("shopseq", shopseq);
                dicparam.Add("tellerid", tellerid);
                dicparam.Add("shopname", shopname);
                dicparam.Add("channel_mchild", channel_mchild_wx);
            }
            else
            {
                tradeno = "000443";

                dicparam.Add("appid", appid_zfb);
                dicparam.Add("chanmchid", chanmchid_zfb);
                dicparam.Add("sub_mch_id", sub_mch_id_zfb);
                dicparam.Add("appchannel_id", appchannel_id_zfb);
                dicparam.Add("device_info", device_info);
                dicparam.Add("oldmerchantorigseqno", bankpaycode);
                dicparam.Add("oldmerchantorigdate", trans_date);
                dicparam.Add("refund_amount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                // out_request_no is fixed at "1" for every refund request built here.
                dicparam.Add("out_request_no", "1");
                dicparam.Add("goods_id", "99999");
                dicparam.Add("goods_name", "99999");
                dicparam.Add("quantity", "1");
                dicparam.Add("price", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dicparam.Add("shopseq", shopseq);
                dicparam.Add("tellerid", tellerid);
                dicparam.Add("shopname", shopname);
                dicparam.Add("channel_mchild", channel_mchild_zfb);
            }

            // The request is built and sent exactly as in Pay_Detail, apart from the trade code
            // and fields.
            string req = GetReqXML(dicparam);
            string resultXml = "";

            //获得签名
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                // A non-XML reply on the HTTP path is a plain failure, returning -1 with the error
                // text.
                resultXml = DoRequest(UnionPayParm, "退货", tradeno, channelseq, chkdate, req);
                if (!resultXml.Contains("<?xml") && !resultXml.Contains("<Service>"))
                {
                    UnionPayParm.msg = resultXml;
                    return -1;
                }
            }
            else
            {
                string ErrMsg = "";
                string tmpStr = GetSign(req, out ErrMsg);
                if (tmpStr == null)
                {
                    UnionPayParm.msg = ErrMsg;
                    return -1;
                }
                // Same length-prefix framing as the sale path.
                tmpStr = tmpStr.Length.ToString("00000000") + tmpStr;
                //发送/接收
                bool received = Send(tmpStr, out string Msg);
                if (!received && !dataSent)
                {
                    UnionPayParm.msg = Msg;
                    return -1;
                }
                //获得原文（已发出未收到应答，同超时）
                resultXml = received ? GetOrigin(Msg.Substring(8), out ErrMsg) : null;
                // If the reply is lost after sending or cannot be decrypted, the refund is
                // recorded for Return_Search. ext1, ext3, ext4 and ext5 keep the original order's
                // sequence, date, time and amount.
                if (resultXml == null)//超时视为订单存在问题
                {
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = codeType;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Return;
                    // Return_Search reads ext3, ext4 and ext5 back. ext1 and ext2 are not read by
                    // anything shown here.
                    payparm.ext1 = bankpaycode;
                    payparm.ext3 = trans_date;
                    payparm.ext4 = merchantdatetime;
                    payparm.ext5 = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
                    return 0;
                }
            }

            // From here on the parsing matches Pay_Detail, except that a successful refund reports
            // the bank's transseqno.
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(resultXml);
            string code1 = xd.SelectSingleNode("/Service/Service_Header/service_response/code")?.InnerText;
            code1 = code1 ?? "";
            //成功
            if (code1 == "0000" || code1 == "000000")
            {
                // return_code "00" is success, "" or "07" is unknown and stored, and any other
                // code is a failure.
                string code2 = xd.SelectSingleNode("/Service/Service_Body/response/return_code")?.InnerText;
                code2 = code2 ?? "";
                if (code2 == "00")//交易成功
                {
                    UnionPayParm.msg = "交易成功";
                    // CardNo takes the bank's own refund sequence number from the response and is
                    // null if the node is absent.
                    UnionPayParm.CardNo = xd.SelectSingleNode("/Service/Service_Body/response/transseqno")?.InnerText;
                    return 1;
                }
                else if (code2 == "" || code2 == "07")//异常
                {
                    // Same fields as in the timeout branch, so Return_Search can follow up the
                    // same way.
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = codeType;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Return;
                    payparm.ext1 = bankpaycode;
                    payparm.ext3 = trans_date;
                    payparm.ext4 = merchantdatetime;
                    payparm.ext5 = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
                    return 0;
                }
                else
                {
                    string msg = "";
                    msg = code2 + xd.SelectSingleNode("/Service/Service_Body/response/return_msg")?.InnerText;
                    UnionPayParm.msg = msg;
                    Km_Log.WriteLog(msg, "");
                    return -1;
                }
            }
            else
            {
                string msg = "";
                msg = xd.SelectSingleNode("/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + msg;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }

        }
        /// <summary>
        /// Queries a refund that Return_Detail left unknown, using the keys it stored in payparm.
        /// CodeType here holds the form's "wx"/other value, not a trade code.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            // The query gets a fresh channelseq and chkdate of its own.
            string device_info = GetCashNo(UnionPayParm.CashNo);
            channelseq = device_info + DateTime.Now.ToString("HHmmssff");
            chkdate = DateTime.Now.ToString("yyyyMMddHHmmss");

            //组织信息
            Dictionary<string, string> dicparam = new Dictionary<string, string>();

            // OrderNo holds the refund request's own channelseq from Return_Detail, and that is
            // what goes into oldmerchantorigseqno.
            if (payparm.CodeType == "wx")
            {
                tradeno = "000433";
                dicparam.Add("sub_mch_id", sub_mch_id_wx);
                dicparam.Add("terminalId", device_info);
                dicparam.Add("oldmerchantorigseqno", payparm.OrderNo);//原系统流水号
                dicparam.Add("oldmerchantdatetime", payparm.ext4);
                dicparam.Add("oldmerchantorigdate", payparm.ext3);
                // ext3 serves as both oldmerchantorigdate and out_trade_date, as Return_Detail
                // stored the original date once.
                dicparam.Add("out_trade_date", payparm.ext3);
                dicparam.Add("transamount", payparm.ext5);
                dicparam.Add("channel_mchild", channel_mchild_wx);
            }
            else
            {
                // The zfb refund query sends the app and channel ids plus the stored sequence and
                // date, but no amount or time.
                tradeno = "000434";
                dicparam.Add("appid", appid_zfb);
                dicparam.Add("chanmchid", chanmchid_zfb);
                dicparam.Add("sub_mch_id", sub_mch_id_zfb);
                dicparam.Add("appchannel_id", appchannel_id_zfb);
                dicparam.Add("device_info", device_info);
                dicparam.Add("oldmerchantorigseqno", payparm.OrderNo);
                dicparam.Add("oldmerchantorigdate", payparm.ext3);
                dicparam.Add("channel_mchild", channel_mchild_zfb);
            }


            // As in Pay_Search, the TCP path below turns send or decrypt failures into 0 so the
            // query can be retried.
            string req = GetReqXML(dicparam);
            string resultXml = "";

            //获得签名
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                resultXml = DoRequest(UnionPayParm, "退款查询", tradeno, channelseq, chkdate, req);
                if (!resultXml.Contains("<?xml") && !resultXml.Contains("<Service>"))
                {
                    UnionPayParm.msg = resultXml;
                    return -1;
                }
            }
            else
            {
                string ErrMsg = "";
                string tmpStr = GetSign(req, out ErrMsg);
                if (tmpStr == null)
                {
                    UnionPayParm.msg = ErrMsg;
                    return -1;
                }
                // Same 8-digit length framing as the other flows.
                tmpStr = tmpStr.Length.ToString("00000000") + tmpStr;
                //发送/接收
                if (!Send(tmpStr, out string Msg))
                {
                    return 0;
                }
                // Drops the 8-digit header before decryption.
                Msg = Msg.Substring(8);
                //获得原文
                resultXml = GetOrigin(Msg, out ErrMsg);
                if (resultXml == null)
                {
                    return 0;
                }
            }

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(resultXml);
            string code1 = xd.SelectSingleNode("/Service/Service_Header/service_response/code")?.InnerText;
            code1 = code1 ?? "";
            //成功
            if (code1 == "0000" || code1 == "000000")
            {
                // Refund status uses the same transstatus codes as Pay_Search: "00" done, and "",
                // "07" or "16" still pending.
                string code2 = xd.SelectSingleNode("/Service/Service_Body/response/transstatus")?.InnerText;
                code2 = code2 ?? "";
                if (code2 == "00")//交易成功
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = xd.SelectSingleNode("/Service/Service_Body/response/transseqno")?.InnerText;
                    return 1;
                }
                else if (code2 == "" || code2 == "07" || code2 == "16")//待支付
                {
                    // Pending leaves payparm unchanged for another query.
                    return 0;
                }
                else
                {
                    string msg = "";
                    // Prefers the bank's return_msg and falls back to the status code when it is
                    // missing.
                    msg = xd.SelectSingleNode("/Service/Service_Body/response/return_msg")?.InnerText;
                    if (string.IsNullOrEmpty(msg))
                    {
                        msg = "交易失败，状态码:" + code2;
                    }
                    UnionPayParm.msg = msg;
                    Km_Log.WriteLog(msg, "");
                    return -1;
                }
            }
            else
            {
                string msg = "";
                msg = xd.SelectSingleNode("/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + msg;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
        }



        //拼接签名数据
        private string GetReqXML(Dictionary<string, string> dic)
        {
            // Builds one request document with a fixed ext_attributes block followed by one
            // element per dictionary entry. Values are inserted unescaped, so they must not
            // contain XML markup characters such as '<' or '&'.
            StringBuilder sb = new StringBuilder();
            // channelcode is optional in the ini file and falls back to "088".
            string channelcode = _set.ReadString("Union_Pay", "channelcode", "088");
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The request header is left empty; responses are read from a filled
            // Service_Header/service_response.
            sb.Append("<Service><Service_Header/><Service_Body>");
            sb.Append("<ext_attributes>");
            sb.Append("<templatecode>000129</templatecode>");
            sb.Append("<transcode>PUBINC</transcode>");
            sb.Append("<channelcode>" + channelcode + "</channelcode>");
            // chkdate must be the 14-char yyyyMMddHHmmss value set by the caller. The first 8
            // chars go to channeldate and chkdate, and the last 6 go to channeltime.
            sb.Append(string.Format("<{0}>{1}</{0}>", "channeldate", chkdate.Substring(0, 8)));
            sb.Append(string.Format("<{0}>{1}</{0}>", "channeltime", chkdate.Substring(8)));
            sb.Append(string.Format("<{0}>{1}</{0}>", "channelseq", channelseq));
            sb.Append(string.Format("<{0}>{1}</{0}>", "zoneno", zoneno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "brno", brno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "tellerno", tellerno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "terminalno", terminalno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "areacode", areacode));
            sb.Append(string.Format("<{0}>{1}</{0}>", "itemno", itemno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "subitemno", subitemno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "tradeno", tradeno));
            sb.Append(string.Format("<{0}>{1}</{0}>", "chkdate", chkdate.Substring(0, 8)));
            sb.Append("</ext_attributes>");
            sb.Append("<request>");
            // Elements are emitted in the order the dictionary enumerates its entries, one element
            // per key.
            foreach (KeyValuePair<string, string> kv in dic)
            {
                sb.Append(string.Format("<{0}>{1}</{0}>", kv.Key, kv.Value));
            }
            sb.Append("</request>");
            sb.Append("</Service_Body>");
            sb.Append("</Service>");
            // The plaintext request is logged in full before it is signed or encrypted.
            string strlog = "获得交易报文:" + sb.ToString();
            Km_Log.WriteLog(strlog, "");
            return sb.ToString();
        }

        /// <summary>
        /// Signs and envelopes the request through the NetSign agent, using the configured signing
        /// and encryption certificate DNs with SM3 and SM4. The crypto text comes back as Base64,
        /// ready for Send's length prefix.
        /// </summary>
        private string GetSign(string Content, out string ErrMsg)
        {
            ErrMsg = "";
            try
            {
                // This needs the agent that CheckSetting initialized; the DN fields are also
                // filled there.
                Infosec.NetSign.Agent.NSMessageOpt tmpNSMOpt = Infosec.NetSign.Agent.NetSignAgent.MakeMSEnvelope(System.Text.Encoding.UTF8.GetBytes(Content), strSignCertDN, strEnvCertDN, strDigestAlg, strSymAlg);

                int resCode = Convert.ToInt32(tmpNSMOpt.GetResult());

                // The Base64 text is ASCII, which keeps the length prefix equal to the byte count
                // on the wire.
                string BASE64EdData = Convert.ToBase64String(tmpNSMOpt.GetCryptoText());

                Km_Log.WriteLog("签名:" + BASE64EdData, "");

                return BASE64EdData;
            }
            catch (Infosec.NetSign.Agent.NetSignAgentException ex)
            {
                // Only these two agent exception types are turned into a null result, and any
                // other exception reaches the caller.
                ErrMsg = "签名错误:" + ex.Message;
                Km_Log.WriteLog(ErrMsg, "");
                return null;
            }
            catch (Infosec.NetSign.Agent.ServerProcessException ex)
            {
                ErrMsg = "签名错误:" + ex.Message;
                Km_Log.WriteLog(ErrMsg, "");
                return null;
            }
        }

        /// <summary>
        /// Reverses GetSign on a reply: it opens the Base64 envelope with the encryption
        /// certificate DN and returns the UTF-8 plaintext XML, or null with ErrMsg set.
        /// </summary>
        private string GetOrigin(string Content, out string ErrMsg)
        {
            ErrMsg = "";
            try
            {
                // Content must be the reply with its 8-digit header already removed, which every
                // caller does with Substring(8).
                Infosec.NetSign.Agent.NSMessageOpt tmpNSMOpt = Infosec.NetSign.Agent.NetSignAgent.DecryptMSEnvelope(Content, strEnvCertDN);

                int resCode = Convert.ToInt32(tmpNSMOpt.GetResult());

                byte[] plainText = tmpNSMOpt.GetPlainText();

                // The reply plaintext is assumed to be UTF-8, and it is logged in full.
                string str = System.Text.Encoding.UTF8.GetString(plainText);
                Km_Log.WriteLog("解密:" + str, "");

                return str;

            }
            catch (Infosec.NetSign.Agent.NetSignAgentException ex)
            {
                ErrMsg = "解密错误:" + ex.Message;
                return null;
            }
            catch (Infosec.NetSign.Agent.ServerProcessException ex)
            {
                ErrMsg = "解密错误:" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Opens a new TCP connection for each call, writes the framed request, reads until the
        /// length header is satisfied or the peer closes, and returns the whole reply with its
        /// header still in place. Every exception becomes false with the message in Msg.
        /// </summary>
        private bool Send(string data, out string Msg)
        {
            Msg = "";
            // Reset first, so a value left over from a previous call cannot make a new failure
            // look like an already-sent request.
            dataSent = false;
            try
            {
                // NxIP must be a literal IPv4 address. IPAddress.Parse throws on a host name, and
                // that lands in the catch with dataSent still false.
                IPEndPoint ip = new IPEndPoint(IPAddress.Parse(NxIP), int.Parse(NxPORT));
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Connect blocks until it connects or throws, and a connect failure becomes false
                // with nothing sent.
                socket.Connect(ip);
                if (!socket.Connected)
                {
                    Msg = string.Format("SOCKET连接失败:IP[{0}]端口[{1}]", NxIP, NxPORT);
                    Km_Log.WriteLog(Msg, "");
                    return false;
                }

                //发送 
                byte[] data1 = System.Text.Encoding.UTF8.GetBytes(data);
                // The string is ASCII digits plus Base64, so its UTF-8 bytes match the length
                // written in the prefix.
                socket.Send(data1, data1.Length, SocketFlags.None);
                // Set right after writing; any failure from here on leaves dataSent true, which
                // Pay_Detail and Return_Detail treat as an unknown outcome.
                dataSent = true;

                //接收 
                byte[] data2 = new byte[655350];
                // The fixed buffer holds at most 655350 bytes. Once it is full the requested size
                // becomes 0, Receive returns 0, and the loop ends with whatever arrived.
                int res = 0;
                int n;
                // Receive returns 0 when the peer closes, which ends the loop with the bytes read
                // so far.
                while ((n = socket.Receive(data2, res, data2.Length - res, SocketFlags.None)) > 0)
                {
                    res += n;
                    // After 8 bytes, the header gives the body length. Reading stops once header
                    // plus body are in, for example "00000500" stops at 508 bytes, and it also
                    // stops as soon as the header is not a number.
                    if (res >= 8 && (!int.TryParse(System.Text.Encoding.ASCII.GetString(data2, 0, 8), out int total) || res >= total + 8))
                    {
                        break;
                    }
                }
                // The reply is decoded as UTF-8 and still begins with its 8-digit header, which
                // callers strip.
                Msg = System.Text.Encoding.UTF8.GetString(data2, 0, res);
                socket.Close();

                Km_Log.WriteLog("数据接收:" + Msg, "");
            }
            catch (Exception ex)
            {
                Msg = "请求异常:" + ex.Message;
                Km_Log.WriteLog(Msg, "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获得设备字段
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        private string GetCashNo(string no)
        {
            // Null, one-char or non-numeric register numbers all map to the fallback "199".
            if (string.IsNullOrEmpty(no) || no.Length < 2)
            {
                return "199";
            }
            int res;
            if (!int.TryParse(no, out res))
            {
                return "199";
            }
            // Otherwise "1" plus the last two digits, for example "0007" gives "107" and "123"
            // gives "123", so registers that share their last two digits get the same id.
            return "1" + no.Substring(no.Length - 2);
        }

        /// <summary>
        /// 农信交易请求
        /// </summary>
        /// <param name="auo_param">交易参数</param>
        /// <param name="payway">支付方式</param>
        /// <param name="tradeno">交易码</param>
        /// <param name="channelseq">渠道流水号</param>
        /// <param name="chkdate">交易时间</param>
        /// <param name="reqxml">报文数据</param>
        /// <returns></returns>
        public string DoRequest(Km_UnionPayParm auo_param, string payway, string tradeno, string channelseq, string chkdate, string reqxml)
        {
            // Host and port are read again from the ini file and are sent, RSA-encrypted, as query
            // parameters to the HTTP gateway rather than used for a direct connection.
            string host = _set.ReadString("Union_Pay", "socketip", "");
            string port = _set.ReadString("Union_Pay", "socketport", "");
            string requrl = _set.ReadString("Union_Pay", "url", "http://203.0.113.10:32000/encryption-route/netloanNew.do");
            this.pubkey = _set.ReadString("Union_Pay", "pubkey", "");
            this.privatekey = _set.ReadString("Union_Pay", "privatekey", "");
            string channelCode = _set.ReadString("Union_Pay", "channelcode1", "SLM");

            Km_Log.WriteLog(payway + " host:" + host + "  port:" + port, "");

            //报文数据
            string base64_request = this.encryptBASE64(reqxml);
            // The Base64 of the request XML becomes the plaintext that AesEncrypt encrypts below.
            Km_Log.WriteLog(payway + " 得到BASE64数据：" + base64_request, "");

            // Both values are encrypted with the configured pubkey. An empty or invalid key makes
            // this throw before the try below, and the exception reaches the calling flow.
            string host1 = RSAHelpers.EncryptKey(host, pubkey);
            string port1 = RSAHelpers.EncryptKey(port, pubkey);
            // The AES key is the channelseq passed in, padded with '0' to 16 chars by AesEncrypt.
            // Empty input makes xml1 null, which concatenates as an empty value.
            string xml1 = RSAHelpers.AesEncrypt(base64_request, channelseq);

            // Everything travels in the query string, while the POST body stays empty. The
            // tradeno, channelseq and chkdate parameters shadow the fields, and callers pass those
            // same fields.
            this.postUrl = requrl + "?host=" + host1 + "&port=" + port1 + "&xml=" + xml1 + "&tradeno=" + tradeno + "&channelSeq=" + channelseq + "&channelTime=" + chkdate + "&channelCode=" + channelCode;

            // Only '+' is escaped; in a query string it would otherwise be read as a space. '/'
            // and '=' from Base64 are left as they are.
            postUrl = postUrl.Replace("+", "%2B");


            Km_Log.WriteLog(payway + " 交易请求：" + postUrl, "");


            try
            {
                string result_json = "";
                RequestHelper requestHelpers = new RequestHelper();
                // The reply is either plain text or JSON. When it contains "xml", the JSON
                // object's "xml" property is taken as the response document.
                result_json = requestHelpers.SendDataByPost(this.postUrl, "", "application/json", "application/json");

                Km_Log.WriteLog(payway + " 银行返回=====>：" + result_json, "");

                // A JSON reply without an "xml" property makes the indexer return null, and the
                // ToString call then throws into the catch below.
                if (result_json.Contains("xml"))
                {
                    result_json = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result_json)["xml"].ToString();
                }
                return result_json;
            }
            catch (Exception ex)
            {
                // On any exception the return value is this message instead of XML. Callers
                // recognise it because it lacks "<?xml" and "<Service>", and show it as the error.
                string s = "JSNSH:" + payway + " 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(s, "");
                return s;
            }
        }
        /// <summary>
        /// string parameter
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private string encryptBASE64(string parameter)
        {
            // Null input makes GetBytes throw ArgumentNullException, which is caught, so the
            // result is "" instead of an exception.
            try
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(parameter));
            }
            catch (Exception)
            {

                return "";
            }
        }
        /// <summary>
        /// URL-encodes one character at a time and uppercases only the escaped ones, so "a b/"
        /// gives "a+b%2F". Null input throws NullReferenceException on str.Length.
        /// </summary>
        public string UrlEncode(string str)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                string t = str[i].ToString();
                // Encoding a character alone means a surrogate pair is split across two calls and
                // is not encoded as one code point.
                string k = HttpUtility.UrlEncode(t, Encoding.UTF8);
                if (t == k)
                {
                    builder.Append(t);
                }
                else
                {
                    // ToUpper turns escapes such as %2f into %2F; unchanged characters keep their
                    // case.
                    builder.Append(k.ToUpper());
                }
            }
            return builder.ToString();
        }



        /// <summary>
        /// 写签购单（DLL自动打印）
        /// </summary>
        /// <param name="flowno">流水号</param>
        /// <param name="trade_type">交易类型</param>
        /// <param name="OrderNo">银行交易凭证号</param>
        public override void WritePosPrintFile(string flowno, string trade_type, string OrderNo)
        {
            // The receipt shows the current time, not the bank's transaction time, and the amount
            // is SaleMoney's default ToString form.
            string date_str = DateTime.Now.ToString("yyyyMMddHHmmss");
            string user_id = UnionPayParm.OperNo;
            string money_str = UnionPayParm.SaleMoney.ToString();
            StringBuilder builder = new StringBuilder();
            builder.Append("           POS签购单           \r\n");
            builder.Append("-------------------------------\r\n");
            builder.Append("流水号: " + flowno + "  操作员号: " + user_id + "\r\n");
            builder.Append("日期时间: " + date_str + "\r\n");
            builder.Append("金额: RMB " + money_str + "\r\n");
            builder.Append("交易类型: " + trade_type + "\r\n");
            // Only an empty string hides the bank sequence lines, so a null OrderNo still prints
            // the labels with no value.
            if (OrderNo != "")
            {
                builder.Append("银联交易流水号：" + OrderNo + "\r\n");
                builder.Append("银联交易日期：" + DateTime.Now.ToString("yyyyMMdd") + "\r\n");
            }
            builder.Append("-------------------------------\r\n");
            builder.Append("            仅供参考             \r\n");
            // Encoding.Default is the system's ANSI code page on .NET Framework, so the Chinese
            // labels are written in that code page instead of UTF-8.
            byte[] buff = Encoding.Default.GetBytes(builder.ToString());
            // FileMode.Create replaces any previous receipt at PosFilePath, and PrintFile is then
            // pointed at it.
            FileStream aFile = new FileStream(PosFilePath, FileMode.Create, FileAccess.Write);
            aFile.Write(buff, 0, buff.Length);
            aFile.Close();
            UnionPayParm.PrintFile = PosFilePath;
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="text"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string AESDecrypt(string text, string password)
        {
            // Uses CBC with an all-zero IV and a zero-byte padded key. AesEncrypt uses ECB with
            // '0'-char padding, so the two are not inverses of each other.
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;

            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            byte[] encryptedData = Convert.FromBase64String(text);
            byte[] pwdBytes = Encoding.UTF8.GetBytes(password);
            // Copies at most 16 UTF-8 bytes of the password and zero-fills the rest, for example
            // "abc" gives 3 key bytes followed by 13 zero bytes; longer passwords are cut to 16
            // bytes.
            byte[] keyBytes = new byte[16];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length)
            {
                len = keyBytes.Length;
            }
            // Invalid Base64 or a wrong key surfaces as FormatException or CryptographicException,
            // as nothing here catches them.
            Array.Copy(pwdBytes, keyBytes, len);
            rijndaelCipher.Key = keyBytes;

            // A new array of 16 zero bytes, so every message shares the same IV.
            byte[] ivBytes = new byte[16];

            rijndaelCipher.IV = ivBytes;

            ICryptoTransform transform = rijndaelCipher.CreateDecryptor();
            byte[] plainText = transform.TransformFinalBlock(encryptedData, 0, encryptedData.Length);

            return Encoding.UTF8.GetString(plainText);
        }

        public string GetClientLocalIPv4Address()
        {
            string localIP = string.Empty;
            try
            {
                IPAddress[] addressList = Dns.GetHostAddresses(Dns.GetHostName());
                // Each IPv4 match overwrites the previous one, so the order of the DNS results
                // decides which address wins.
                foreach (IPAddress ip in addressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        localIP = ip.ToString();
                    }
                }
                // The address is replaced only when it is empty, contains a colon, or starts with
                // one of the two listed prefixes.
                if (string.IsNullOrEmpty(localIP) || localIP.Contains(":") || localIP.StartsWith("172.") || localIP.StartsWith("25."))
                {
                    localIP = "127.0.0.1";
                }
                return localIP;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("IP获取错误:" + ex.Message, "");
                return "127.0.0.1";
            }
        }
    }
}

/*
 * Runs scan-code sale, refund and status lookups against a bank payment channel, in one of two
 * transport modes chosen by the ini key paymode. Each operation loads settings, builds a request
 * XML envelope in GetReqXML, then either posts it over HTTP through DoRequest (paymode "0"), or
 * signs and encrypts it with GetSign, sends it over a raw TCP socket with an 8-digit length header
 * through Send, and decrypts the reply with GetOrigin. The shared reply parser maps header and
 * body codes to 1 for success, -1 for failure and 0 for an unknown outcome. On 0 it saves the keys
 * the matching Search method needs into a PayParameter. Instance fields such as channelseq,
 * chkdate and tradeno carry state between these steps, so they must be set before GetReqXML runs.
 */
using System;
using talmenex.Helper;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Infosec.NetSign.Agent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Math;

using System.Net;
using System.Net.Sockets;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Holds the settings in instance fields that CheckSetting fills, so Pay_Search and
    /// Return_Search, which do not call CheckSetting, depend on an earlier Pay_Detail or
    /// Return_Detail having loaded them on the same instance.
    /// </summary>
    public class Km_UnionPayjsnx : Km_UnionPayClass
    {
        public static string UnionType = "JSNX:江苏农信支付接口5*Km_UnionPayjsnx";
        private string NxIP = "";
        private string NxPORT = "";
        private string signip = "";
        private string signport = "";
        private string strSignCertDN = "";
        private string strEnvCertDN = "";
        private string zoneno = "";
        private string brno = "";
        private string tellerno = "";
        private string terminalno = "";
        private string areacode = "";
        private string itemno = "";
        private string subitemno = "";
        private string appid_wx = "";
        private string chanmchid_wx = "";
        private string appchannel_id_wx = "";
        private string sub_mch_id_wx = "";
        private string channel_mchild_wx = "";
        private string appid_zfb = "";
        private string chanmchid_zfb = "";
        private string appchannel_id_zfb = "";
        private string sub_mch_id_zfb = "";
        private string channel_mchild_zfb = "";
        private string shopseq = "";
        private string tellerid = "";
        private string shopname = "";
        private string mac = "";
        private string tradeno = "";
        private string chkdate = "";
        private string channelseq = "";
        /// <summary>
        /// Sent unchanged as spbill_create_ip in the wx sale request; nothing in this class
        /// reassigns it.
        /// </summary>
        private string LocalIP = "127.0.0.1";
        /// <summary>
        /// Send clears this before connecting and sets it once the bytes are written. The detail
        /// methods use it to tell a failure before sending (safe to report -1) from a lost reply
        /// after sending (outcome unknown, returns 0).
        /// </summary>
        private bool dataSent = false;//请求是否已发出
        /// <summary>
        /// Both algorithm names are passed straight to NetSignAgent.MakeMSEnvelope in GetSign as
        /// the digest and symmetric cipher for the envelope.
        /// </summary>
        private string strDigestAlg = "SM3";
        private string strSymAlg = "SM4";
        private string postUrl = "";
        private string privatekey = "";
        private string pubkey = "";
        /// <summary>
        /// Both paths are built from Environment.CurrentDirectory, the process working directory,
        /// so the ini file is looked up wherever the host program was started from.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + @"\km_unionpay.ini";
        Km_IniFile _set = new Km_IniFile(Environment.CurrentDirectory + @"\km_unionpay.ini");

        /// <summary>
        /// GetSign-independent routing table: Pay_Detail compares the first two characters of the
        /// scanned code against these lists, e.g. a code starting "28" takes the zfb branch and one
        /// starting "13" the wx branch.
        /// </summary>
        static List<string> codeAlipay = new List<string>() { "25", "26", "27", "28", "29", "30" };
        static List<string> codeWechat = new List<string>() { "10", "11", "12", "13", "14", "15", "16", "17", "18", "19" };
        /// <summary>
        /// Static, so NetSignAgent is initialized once per process by the first successful
        /// CheckSetting; later changes to signip or signport in the ini take effect only after a
        /// restart.
        /// </summary>
        private static ConnectionParameter pConnParm = null;
        #region 付款码支付
        /// <summary>
        /// Both entry points hand off to Pay_Main and Return_Main from the base class, which are
        /// outside this file.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }
        #endregion
        #region 校验参数

        /// <summary>
        /// Reads each required key from the Union_Pay section in a fixed order and stops at the
        /// first empty one, putting its name in UnionPayParm.msg and returning false. Keys after
        /// that one are not read, so fields keep values from any earlier call.
        /// </summary>
        private bool CheckSetting()
        {
            #region 商户参数
            NxIP = _set.ReadString("Union_Pay", "socketip", "");
            // The message for this key also appends the value just read, which is empty in this
            // branch.
            if (string.IsNullOrEmpty(NxIP))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置socketip" + _set.ReadString("Union_Pay", "socketip", "");
                return false;
            }
            NxPORT = _set.ReadString("Union_Pay", "socketport", "");
            if (string.IsNullOrEmpty(NxPORT))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置socketport";
                return false;
            }
            signip = _set.ReadString("Union_Pay", "signip", "");
            if (string.IsNullOrEmpty(signip))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置signip";
                return false;
            }
            signport = _set.ReadString("Union_Pay", "signport", "");
            if (string.IsNullOrEmpty(signport))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置signport";
                return false;
            }
            strSignCertDN = _set.ReadString("Union_Pay", "signcertdn", "");
            if (string.IsNullOrEmpty(strSignCertDN))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置signcertdn";
                return false;
            }
            strEnvCertDN = _set.ReadString("Union_Pay", "envcertdn", "");
            if (string.IsNullOrEmpty(strEnvCertDN))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置envcertdn";
                return false;
            }
            zoneno = _set.ReadString("Union_Pay", "zoneno", "");
            if (string.IsNullOrEmpty(zoneno))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置zoneno";
                return false;
            }
            brno = _set.ReadString("Union_Pay", "brno", "");
            if (string.IsNullOrEmpty(brno))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置brno";
                return false;
            }
            tellerno = _set.ReadString("Union_Pay", "tellerno", "");
            if (string.IsNullOrEmpty(tellerno))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置tellerno";
                return false;
            }
            terminalno = _set.ReadString("Union_Pay", "terminalno", "");
            if (string.IsNullOrEmpty(terminalno))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置terminalno";
                return false;
            }
            areacode = _set.ReadString("Union_Pay", "areacode", "");
            if (string.IsNullOrEmpty(areacode))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置areacode";
                return false;
            }
            itemno = _set.ReadString("Union_Pay", "itemno", "");
            if (string.IsNullOrEmpty(itemno))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置itemno";
                return false;
            }
            subitemno = _set.ReadString("Union_Pay", "subitemno", "");
            if (string.IsNullOrEmpty(subitemno))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置subitemno";
                return false;
            }
            appid_wx = _set.ReadString("Union_Pay", "appid_wx", "");
            if (string.IsNullOrEmpty(appid_wx))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置appid_wx";
                return false;
            }
            chanmchid_wx = _set.ReadString("Union_Pay", "chanmchid_wx", "");
            if (string.IsNullOrEmpty(chanmchid_wx))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置chanmchid_wx";
                return false;
            }
            appchannel_id_wx = _set.ReadString("Union_Pay", "appchannel_id_wx", "");
            if (string.IsNullOrEmpty(appchannel_id_wx))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置appchannel_id_wx";
                return false;
            }
            sub_mch_id_wx = _set.ReadString("Union_Pay", "sub_mch_id_wx", "");
            if (string.IsNullOrEmpty(sub_mch_id_wx))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置sub_mch_id_wx";
                return false;
            }
            channel_mchild_wx = _set.ReadString("Union_Pay", "channel_mchild_wx", "");
            if (string.IsNullOrEmpty(channel_mchild_wx))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置channel_mchild_wx";
                return false;
            }
            appid_zfb = _set.ReadString("Union_Pay", "appid_zfb", "");
            if (string.IsNullOrEmpty(appid_zfb))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置appid_zfb";
                return false;
            }
            chanmchid_zfb = _set.ReadString("Union_Pay", "chanmchid_zfb", "");
            if (string.IsNullOrEmpty(chanmchid_zfb))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置chanmchid_zfb";
                return false;
            }
            sub_mch_id_zfb = _set.ReadString("Union_Pay", "sub_mch_id_zfb", "");
            if (string.IsNullOrEmpty(sub_mch_id_zfb))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置sub_mch_id_zfb";
                return false;
            }
            appchannel_id_zfb = _set.ReadString("Union_Pay", "appchannel_id_zfb", "");
            if (string.IsNullOrEmpty(appchannel_id_zfb))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置appchannel_id_zfb";
                return false;
            }
            channel_mchild_zfb = _set.ReadString("Union_Pay", "channel_mchild_zfb", "");
            if (string.IsNullOrEmpty(channel_mchild_zfb))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置channel_mchild_zfb";
                return false;
            }
            shopseq = _set.ReadString("Union_Pay", "shopseq", "");
            if (string.IsNullOrEmpty(shopseq))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置shopseq";
                return false;
            }
            tellerid = _set.ReadString("Union_Pay", "tellerid", "");
            if (string.IsNullOrEmpty(tellerid))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置tellerid";
                return false;
            }
            shopname = _set.ReadString("Union_Pay", "shopname", "");
            if (string.IsNullOrEmpty(shopname))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置shopname";
                return false;
            }
            mac = _set.ReadString("Union_Pay", "mac", "");
            if (string.IsNullOrEmpty(mac))
            {
                //处理发送信息
                UnionPayParm.msg = "未配置mac";
                return false;
            }
            #endregion

            //加载配置
            if (pConnParm == null)
            {
                // Convert.ToInt32 throws on a non-numeric signport; that exception is not caught
                // here and goes back to the caller.
                pConnParm = ConnectionParameter.GetInstance(signip, Convert.ToInt32(signport));
                NetSignAgent.Initialize(pConnParm);
            }
            return true;
        }
        #endregion
        #region 消费支付
        /// <summary>
        /// Sale flow: validate settings, take the scanned code from a dialog, pick the wx or zfb
        /// request by its prefix, send, then classify the reply. Returns 1 on success with
        /// UnionPayParm.CardNo set to channelseq, -1 on failure with the reason in
        /// UnionPayParm.msg, and 0 when the result is unknown, after storing OrderNo, CodeType (the
        /// tradeno), OrderDate and PayType in payparm for Pay_Search.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            #region 窗体显示
            if (!CheckSetting())
            {
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            // The dialog's Returns text is the scanned payment code; an empty value after trimming
            // means the operator cancelled.
            Km_UnionPaywayInfo payway = new Km_UnionPaywayInfo("N");
            payway.ShowDialog();
            string key = payway.Returns.Trim();

            if (key == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            // GetCashNo turns the cashier number into a three-digit terminal id, e.g. "0012"
            // becomes "112".
            string area_no = GetCashNo(UnionPayParm.CashNo);

            // channelseq is area_no plus HHmmssff, e.g. "112" + "14302567" = "11214302567";
            // chkdate is the 14-digit local timestamp that GetReqXML later splits into date and
            // time.
            channelseq = area_no + System.DateTime.Now.ToString("HHmmssff");
            chkdate = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The tradeno chosen here is also saved as payparm.CodeType, and Pay_Search checks it
            // against "000438" to decide which lookup request to build.
            if (codeAlipay.Contains(key.Substring(0, 2)))
            {
                tradeno = "000439";
                #region
                dic.Add("appid", appid_zfb);
                dic.Add("chanmchid", chanmchid_zfb);
                dic.Add("sub_mch_id", sub_mch_id_zfb);
                dic.Add("appchannel_id", appchannel_id_zfb);
                dic.Add("device_info", area_no);
                dic.Add("auth_code", key);
                dic.Add("subject", "订单流水号:" + channelseq);
                // Amounts go out in hundredths of the sale unit, rounded by Convert.ToInt32: a
                // SaleMoney of 12.34 is sent as "1234". The same value fills total_amount,
                // undiscountable_amount and price.
                dic.Add("total_amount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dic.Add("discountable_amount", "0");
                dic.Add("undiscountable_amount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dic.Add("goods_id", "99999");
                dic.Add("goods_name", "99999");
                dic.Add("quantity", "1");
                dic.Add("price", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                #endregion
            }
            else if (codeWechat.Contains(key.Substring(0, 2)))
            {
                tradeno = "000438";
                #region
                dic.Add("appid", appid_wx);
                dic.Add("chanmchid", chanmchid_wx);
                dic.Add("sub_mch_id", sub_mch_id_wx);
                dic.Add("appchannel_id", appchannel_id_wx);
                dic.Add("device_info", area_no);
                // An 18-character random hex string taken from a GUID formatted without dashes.
                dic.Add("nonce_str", System.Guid.NewGuid().ToString("N").Substring(0, 18));
                dic.Add("describe", "订单流水号:" + channelseq);
                dic.Add("total_fee", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dic.Add("spbill_create_ip", LocalIP);
                dic.Add("auth_code", key);
                dic.Add("goods_id", "99999");
                dic.Add("wxpay_goods_id", "99999");
                dic.Add("quantity", "1");
                dic.Add("price", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dic.Add("shopseq", shopseq);
                dic.Add("tellerid", tellerid);
                dic.Add("shopname", shopname);
                dic.Add("mac", mac);
                #endregion
            }
            else
            {
                // Codes whose prefix is in neither list are rejected here, before anything is
                // sent, and this path writes no log entry.
                UnionPayParm.msg = "仅支持微信、支付宝付款码！";
                return -1;
            }
            string xml = GetReqXML(dic);
            string strRetXml = "";
            string error;

            // paymode defaults to "1", so the signed socket path is used unless the ini sets it to
            // "0".
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {//直联
                strRetXml = DoRequest(UnionPayParm, "消费", tradeno, channelseq, chkdate, xml);
                // DoRequest returns either reply XML or an error text, so a reply with neither an
                // XML declaration nor a Service tag is treated as a plain failure message.
                if (!(strRetXml.Contains(@"<?xml") || strRetXml.Contains(@"<Service>")))
                {
                    UnionPayParm.msg = strRetXml;
                    return -1;
                }
            }
            else
            {//自联
                // GetSign returns null with the reason in error when the signing server rejects
                // the request; no network call has been made yet, so -1 is reported.
                string reqCrypto = GetSign(xml, out error);
                if (reqCrypto == null)
                {
                    //处理发送信息
                    UnionPayParm.msg = error;
                    return -1;
                }
                // Prefixes the Base64 envelope with its length as eight zero-padded digits, e.g.
                // 1500 characters gives "00001500". Base64 is ASCII, so the character count equals
                // the byte count Send writes.
                reqCrypto = reqCrypto.Length.ToString("00000000") + reqCrypto;
                bool received = Send(reqCrypto, out error);
                // -1 is returned only if the request never left; once dataSent is true a missing
                // reply falls through to the unknown-outcome handling below.
                if (!received && !dataSent)
                {
                    //处理发送信息
                    UnionPayParm.msg = error;
                    return -1;
                }
                //获得原文（已发出未收到应答，同超时）
                strRetXml = received ? GetOrigin(error.Substring(8), out error) : null;
                // A null here means either no reply after sending or a reply that could not be
                // decrypted; both leave the payment state unknown, so the lookup keys are saved
                // and 0 returned.
                if (strRetXml == null)
                {
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = tradeno;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Pay;

                    return 0;
                }
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(strRetXml);
            // Header codes "0000" and "000000" both count as accepted; a missing node reads as ""
            // and falls to the response-error branch.
            string code = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/code")?.InnerText ?? "";
            // Inside an accepted header, return_code decides the result: "00" is success, "" or
            // "07" is unknown and left for Pay_Search, anything else is a failure.
            if (code == "0000" || code == "000000")
            {
                string retcode = xdoc.SelectSingleNode(@"/Service/Service_Body/response/return_code")?.InnerText ?? "";
                if (retcode == "00")//交易成功
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = channelseq;
                    return 1;
                }
                else if (retcode == "" || retcode == "07")
                {
                    // These four values are what Pay_Search reads back: OrderNo becomes
                    // oldmerchantorigseqno and OrderDate is split at character 8 into date and
                    // time.
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = tradeno;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Pay;

                    return 0;
                }
                else//交易异常(返回对应异常信息)
                {
                    error = "";
                    // The failure message is the return code followed directly by return_msg, e.g.
                    // "05" and "余额不足" give "05余额不足".
                    error = retcode + xdoc.SelectSingleNode(@"/Service/Service_Body/response/return_msg")?.InnerText;
                    UnionPayParm.msg = error;
                    Km_Log.WriteLog(error, "");
                    return -1;
                }
            }
            else//响应异常
            {
                error = "";
                // Falls back to a generic text when the header carries no desc, so
                // UnionPayParm.msg is never just the prefix.
                error = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(error))
                {
                    error = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + error;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// Looks up the outcome of a sale that Pay_Detail left at 0, using the OrderNo, OrderDate
        /// and CodeType it stored. Returns 1 when transstatus is "00", 0 while still pending ("",
        /// "07" or "16", or any transport or decrypt failure on the socket path), and -1 otherwise.
        /// It generates a fresh channelseq and chkdate for the lookup request itself.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            #region 
            string area_no = GetCashNo(UnionPayParm.CashNo);

            channelseq = area_no + System.DateTime.Now.ToString("HHmmssff");
            chkdate = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Only "000438" selects the wx lookup; every other CodeType, including an empty one,
            // builds the zfb lookup.
            if (payparm.CodeType == "000438")
            {
                tradeno = "000430";
                #region
                dic.Add("device_info", area_no);
                dic.Add("chanmchid", chanmchid_wx);
                dic.Add("sub_mch_id", sub_mch_id_wx);
                // OrderDate is the 14-digit chkdate of the original sale: characters 0 to 7 are
                // its date and the rest its time, e.g. "20240105143025" gives "20240105" and
                // "143025".
                dic.Add("oldmerchantdatetime", payparm.OrderDate.Substring(8));
                dic.Add("oldmerchantorigseqno", payparm.OrderNo);
                dic.Add("oldmerchantorigdate", payparm.OrderDate.Substring(0, 8));
                dic.Add("channel_mchild", channel_mchild_wx);
                #endregion
            }
            else
            {
                tradeno = "000432";
                #region
                dic.Add("appid", appid_zfb);
                dic.Add("chanmchid", chanmchid_zfb);
                dic.Add("sub_mch_id", sub_mch_id_zfb);
                dic.Add("appchannel_id", appchannel_id_zfb);
                dic.Add("device_info", area_no);
                dic.Add("oldmerchantorigdate", payparm.OrderDate.Substring(0, 8));
                dic.Add("oldmerchantorigseqno", payparm.OrderNo);
                dic.Add("oldmerchantdatetime", payparm.OrderDate.Substring(8));
                dic.Add("channel_mchild", channel_mchild_zfb);
                #endregion
            }
            string xml = GetReqXML(dic);
            string strRetXml = "";
            string error;

            // In direct mode a transport error returns -1, unlike the socket path below, where a
            // send failure returns 0 so the caller can query again.
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                strRetXml = DoRequest(UnionPayParm, "结果查询", tradeno, channelseq, chkdate, xml);
                if (!(strRetXml.Contains(@"<?xml") || strRetXml.Contains(@"<Service>")))
                {
                    UnionPayParm.msg = strRetXml;
                    return -1;
                }
            }
            else
            {
                string reqCrypto = GetSign(xml, out error);
                if (reqCrypto == null)
                {
                    //处理发送信息
                    UnionPayParm.msg = error;
                    return -1;
                }
                reqCrypto = reqCrypto.Length.ToString("00000000") + reqCrypto;
                // Any Send failure is reported as pending; the reason in error is not copied to
                // UnionPayParm.msg.
                if (!Send(reqCrypto, out error))
                {
                    return 0;
                }
                // Drops the reply's own 8-digit length header before decrypting the Base64
                // envelope.
                error = error.Substring(8);
                strRetXml = GetOrigin(error, out error);
                if (strRetXml == null)
                {
                    return 0;
                }
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(strRetXml);
            string code = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/code")?.InnerText ?? "";
            if (code == "0000" || code == "000000")
            {
                string str_classicortransaction = xdoc.SelectSingleNode(@"/Service/Service_Body/response/transstatus")?.InnerText ?? "";
                // Lookups read transstatus, not return_code as the sale and refund replies do.
                if (str_classicortransaction == "00")
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = payparm.OrderNo;
                    return 1;
                }
                else if (str_classicortransaction == "" || str_classicortransaction == "07" || str_classicortransaction == "16")
                {
                    // "16" counts as pending only in the lookup methods; the detail methods do not
                    // check it.
                    return 0;
                }
                else
                {
                    error = "交易失败，状态码:" + str_classicortransaction;
                    UnionPayParm.msg = error;
                    Km_Log.WriteLog(error, "");
                    return -1;
                }
            }
            else//响应异常
            {
                error = "";
                error = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(error))
                {
                    error = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + error;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            #endregion
        }
        #endregion
        #region 退货交易
        /// <summary>
        /// Refund flow: validate settings, collect the original transaction from a dialog, build
        /// the wx or zfb refund request, send and classify the reply as Pay_Detail does. On an
        /// unknown outcome it stores the original sequence, date, time and amount in payparm.ext1,
        /// ext3, ext4 and ext5 with CodeType set to the channel code, which Return_Search reads
        /// back. A settings failure returns -1 without logging.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            #region
            if (!CheckSetting())
            {
                return -1;
            }

            //获取原交易信息
            UnionPayParm.RetType = "退货交易";
            // The form receives UnionPayParm and hands back the original transaction fields in
            // Param1, Param3, Param4 and Param5; an empty Returns means cancel.
            Km_UnionRetMemoBankFormJSNX retmemoform = new Km_UnionRetMemoBankFormJSNX(UnionPayParm);
            retmemoform.ShowDialog();
            if (retmemoform.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            // Param1 is the original sequence number, Param3 its date, Param4 its time and Param5
            // the channel code; smalldate simply repeats the date for out_trade_date.
            string queryid = retmemoform.Param1;
            string bigdate = retmemoform.Param3;
            string trantime = retmemoform.Param4;
            string smalldate = bigdate;
            string channelcode = retmemoform.Param5;
            string area_no = GetCashNo(UnionPayParm.CashNo);

            channelseq = area_no + System.DateTime.Now.ToString("HHmmssff");
            chkdate = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Only the exact value "wx" selects the wx refund; any other channel code, including
            // an empty one, builds the zfb refund.
            if (channelcode == "wx")
            {
                tradeno = "000442";
                #region
                dic.Add("sub_mch_id", sub_mch_id_wx);
                dic.Add("chanmchid", chanmchid_wx);
                dic.Add("terminalId", area_no);
                dic.Add("oldmerchantorigseqno", queryid);
                dic.Add("oldmerchantdatetime", trantime);
                dic.Add("oldmerchantorigdate", bigdate);
                dic.Add("out_trade_date", smalldate);
                // The refund amount is the current SaleMoney in hundredths, so the caller must set
                // it to the amount being refunded, e.g. 5.00 is sent as "500".
                dic.Add("transamount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dic.Add("shopseq", shopseq);
                dic.Add("tellerid", tellerid);
                dic.Add("shopname", shopname);
                dic.Add("channel_mchild", channel_mchild_wx);
                #endregion
            }
            else
            {
                tradeno = "000443";
                #region
                dic.Add("appid", appid_zfb);
                dic.Add("chanmchid", chanmchid_zfb);
                dic.Add("sub_mch_id", sub_mch_id_zfb);
                dic.Add("appchannel_id", appchannel_id_zfb);
                dic.Add("device_info", area_no);
                dic.Add("oldmerchantorigseqno", queryid);
                dic.Add("oldmerchantorigdate", bigdate);
                dic.Add("refund_amount", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                // out_request_no is always "1" in this request.
                dic.Add("out_request_no", "1");
                dic.Add("goods_id", "99999");
                dic.Add("goods_name", "99999");
                dic.Add("quantity", "1");
                dic.Add("price", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());
                dic.Add("shopseq", shopseq);
                dic.Add("tellerid", tellerid);
                dic.Add("shopname", shopname);
                dic.Add("channel_mchild", channel_mchild_zfb);
                #endregion
            }
            string xml = GetReqXML(dic);
            string strRetXml = "";
            string error;

            // Same two transport modes as Pay_Detail, with the same result checks.
            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                strRetXml = DoRequest(UnionPayParm, "退货", tradeno, channelseq, chkdate, xml);
                if (!(strRetXml.Contains(@"<?xml") || strRetXml.Contains(@"<Service>")))
                {
                    UnionPayParm.msg = strRetXml;
                    return -1;
                }
            }
            else
            {
                string reqCrypto = GetSign(xml, out error);
                if (reqCrypto == null)
                {
                    //处理发送信息
                    UnionPayParm.msg = error;
                    return -1;
                }
                reqCrypto = reqCrypto.Length.ToString("00000000") + reqCrypto;
                bool received = Send(reqCrypto, out error);
                // As in Pay_Detail, -1 is returned only when the request was never written to the
                // socket.
                if (!received && !dataSent)
                {
                    //处理发送信息
                    UnionPayParm.msg = error;
                    return -1;
                }
                //获得原文（已发出未收到应答，同超时）
                strRetXml = received ? GetOrigin(error.Substring(8), out error) : null;
                if (strRetXml == null)
                {
                    // CodeType holds the channel code ("wx" or other) rather than a tradeno,
                    // because Return_Search branches on that value; ext5 repeats the amount in
                    // hundredths for its transamount field.
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = channelcode;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Return;

                    payparm.ext1 = queryid;
                    payparm.ext3 = bigdate;
                    payparm.ext4 = trantime;
                    payparm.ext5 = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
                    return 0;
                }
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(strRetXml);
            string code = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/code")?.InnerText ?? "";

            if (code == "0000" || code == "000000")
            {
                string retcode = xdoc.SelectSingleNode(@"/Service/Service_Body/response/return_code")?.InnerText ?? "";
                if (retcode == "00")//交易成功
                {
                    UnionPayParm.msg = "交易成功";
                    // CardNo takes the bank's transseqno from the reply, which is null if the node
                    // is absent, unlike a sale, where it is the local channelseq.
                    UnionPayParm.CardNo = xdoc.SelectSingleNode(@"/Service/Service_Body/response/transseqno")?.InnerText;
                    return 1;
                }
                else if (retcode == "" || retcode == "07")
                {
                    payparm.OrderNo = channelseq;
                    payparm.CodeType = channelcode;
                    payparm.OrderDate = chkdate;
                    payparm.PayType = NumPayType.Return;

                    payparm.ext1 = queryid;
                    payparm.ext3 = bigdate;
                    payparm.ext4 = trantime;
                    payparm.ext5 = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
                    return 0;
                }
                else//交易异常(返回对应异常信息)
                {
                    error = "";
                    error = retcode + xdoc.SelectSingleNode(@"/Service/Service_Body/response/return_msg")?.InnerText;
                    UnionPayParm.msg = error;
                    Km_Log.WriteLog(error, "");
                    return -1;
                }
            }
            else//响应异常
            {
                error = "";
                error = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(error))
                {
                    error = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + error;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// Queries the outcome of a refund that Return_Detail left at 0, reading the channel code
        /// from CodeType and the original transaction data from OrderNo and ext3 to ext5. The
        /// result codes and the pending handling follow Pay_Search; on failure return_msg is
        /// preferred over the bare status code.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            #region 
            string area_no = GetCashNo(UnionPayParm.CashNo);

            channelseq = area_no + System.DateTime.Now.ToString("HHmmssff");
            chkdate = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            Dictionary<string, string> dic = new Dictionary<string, string>();

            // The wx lookup needs the original time (ext4) and amount (ext5), while the zfb lookup
            // sends only the original sequence and date.
            if (payparm.CodeType == "wx")
            {
                tradeno = "000433";
                #region 
                dic.Add("sub_mch_id", sub_mch_id_wx);
                dic.Add("terminalId", area_no);
                dic.Add("oldmerchantorigseqno", payparm.OrderNo);
                // OrderNo here is the refund's own channelseq stored by Return_Detail, not the
                // sale's sequence number.
                dic.Add("oldmerchantdatetime", payparm.ext4);
                dic.Add("oldmerchantorigdate", payparm.ext3);
                dic.Add("out_trade_date", payparm.ext3);
                dic.Add("transamount", payparm.ext5);
                dic.Add("channel_mchild", channel_mchild_wx);
                #endregion
            }
            else
            {
                tradeno = "000434";
                #region 
                dic.Add("appid", appid_zfb);
                dic.Add("chanmchid", chanmchid_zfb);
                dic.Add("sub_mch_id", sub_mch_id_zfb);
                dic.Add("appchannel_id", appchannel_id_zfb);
                dic.Add("device_info", area_no);
                dic.Add("oldmerchantorigseqno", payparm.OrderNo);
                dic.Add("oldmerchantorigdate", payparm.ext3);
                dic.Add("channel_mchild", channel_mchild_zfb);
                #endregion
            }
            string xml = GetReqXML(dic);
            string strRetXml = "";
            string error;

            if (_set.ReadString("Union_Pay", "paymode", "1") == "0")
            {
                strRetXml = DoRequest(UnionPayParm, "退款查询", tradeno, channelseq, chkdate, xml);
                if (!(strRetXml.Contains(@"<?xml") || strRetXml.Contains(@"<Service>")))
                {
                    UnionPayParm.msg = strRetXml;
                    return -1;
                }
            }
            else
            {
                string reqCrypto = GetSign(xml, out error);
                if (reqCrypto == null)
                {
                    //处理发送信息
                    UnionPayParm.msg = error;
                    return -1;
                }
                reqCrypto = reqCrypto.Length.ToString("00000000") + reqCrypto;
                // As in Pay_Search, transport and decrypt failures are reported as pending so the
                // lookup can be repeated.
                if (!Send(reqCrypto, out error))
                {
                    return 0;
                }
                error = error.Substring(8);
                strRetXml = GetOrigin(error, out error);
                if (strRetXml == null)
                {
                    return 0;
                }
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(strRetXml);
            string code = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/code")?.InnerText ?? "";
            if (code == "0000" || code == "000000")
            {
                string str_classicortransaction = xdoc.SelectSingleNode(@"/Service/Service_Body/response/transstatus")?.InnerText ?? "";
                if (str_classicortransaction == "00")
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = xdoc.SelectSingleNode(@"/Service/Service_Body/response/transseqno")?.InnerText;
                    return 1;
                }
                else if (str_classicortransaction == "" || str_classicortransaction == "07" || str_classicortransaction == "16")
                {
                    // Pending statuses match Pay_Search: "", "07" and "16".
                    return 0;
                }
                else
                {
                    // Uses the bank's return_msg when present, else a message built from the
                    // status code, e.g. "交易失败，状态码:09".
                    error = "";
                    error = xdoc.SelectSingleNode(@"/Service/Service_Body/response/return_msg")?.InnerText;
                    if(string.IsNullOrEmpty(error))
                    {
                        error = "交易失败，状态码:" + str_classicortransaction;
                    }
                    UnionPayParm.msg = error;
                    Km_Log.WriteLog(error, "");
                    return -1;
                }
            }
            else//响应异常
            {
                error = "";
                error = xdoc.SelectSingleNode(@"/Service/Service_Header/service_response/desc")?.InnerText;
                if (string.IsNullOrEmpty(error))
                {
                    error = "请求失败";
                }
                UnionPayParm.msg = "交易失败:" + error;
                Km_Log.WriteLog(UnionPayParm.msg, "");
                return -1;
            }
            #endregion

        }
        #endregion

        #region 通用函数       
        /// <summary>
        /// Wraps the request fields in the Service envelope: fixed header attributes from settings
        /// and from the current tradeno, chkdate and channelseq fields, then one element per
        /// dictionary entry in enumeration order. Keys become element names and values are appended
        /// as given. chkdate must be at least 8 characters, so callers set it before calling.
        /// </summary>
        private string GetReqXML(Dictionary<string, string> dic)
        {
            #region 
            StringBuilder sb = new StringBuilder();
            // This reads the key channelcode with default "088", separate from channelcode1, which
            // DoRequest uses for its URL.
            string channelcode = _set.ReadString("Union_Pay", "channelcode", "088");
            sb.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            sb.Append(@"<Service>");
            sb.Append(@"<Service_Header/>");
            sb.Append(@"<Service_Body>");
            sb.Append(@"<ext_attributes>");
            #region
            sb.Append(@"<templatecode>000129</templatecode>");
            sb.Append(@"<transcode>PUBINC</transcode>");
            sb.Append(@"<channelcode>" + channelcode + "</channelcode>");
            // Splits the 14-digit chkdate: "20240105143025" gives channeldate "20240105" and
            // channeltime "143025"; chkdate is sent as the date part only.
            sb.Append(string.Format("<{0}>{1}</{0}>", "channeldate", chkdate.Substring(0,8)));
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
            #endregion
            sb.Append(@"</ext_attributes>");
            sb.Append(@"<request>");
            // Entries are written in dictionary order, which for these add-only dictionaries
            // matches the order of the Add calls.
            foreach (var dickey in dic)
            {
                sb.Append(string.Format("<{0}>{1}</{0}>", dickey.Key, dickey.Value));
            }
            sb.Append(@"</request>");
            sb.Append(@"</Service_Body>");
            sb.Append(@"</Service>");
            string context = sb.ToString();
            Km_Log.WriteLog("获得交易报文:" + context, "");
            return sb.ToString();
            #endregion
        }
        /// <summary>
        /// Builds a signed and encrypted envelope of the UTF-8 request through the NetSign server
        /// set up in CheckSetting, using the sign and envelope certificate DNs and the SM3/SM4
        /// algorithm names, and returns it as Base64. The two NetSign exception types become a null
        /// result with the reason in ErrMsg; other exceptions propagate.
        /// </summary>
        private string GetSign(string Content, out string ErrMsg)
        {
            #region 
            ErrMsg = "";
            try
            {
                // NetSignAgent must already be initialized, which CheckSetting does on its first
                // successful run.
                NSMessageOpt operation = NetSignAgent.MakeMSEnvelope(Encoding.UTF8.GetBytes(Content), strSignCertDN, strEnvCertDN, strDigestAlg, strSymAlg);
                int result = Convert.ToInt32(operation.GetResult());
                string signedMsg = Convert.ToBase64String(operation.GetCryptoText());
                Km_Log.WriteLog("签名:" + signedMsg, "");
                return signedMsg;
            }
            catch (NetSignAgentException e)
            {
                ErrMsg = "签名错误:" + e.Message;
                Km_Log.WriteLog(ErrMsg, "");
                return null;
            }
            catch (ServerProcessException e)
            {
                ErrMsg = "签名错误:" + e.Message;
                Km_Log.WriteLog(ErrMsg, "");
                return null;
            }
            #endregion
        }
        /// <summary>
        /// Reverses GetSign on a reply: decrypts the Base64 envelope with the envelope certificate
        /// and decodes the plain text as UTF-8. NetSign errors give null with the reason in ErrMsg;
        /// callers treat null as an unknown result rather than a failure.
        /// </summary>
        private string GetOrigin(string Content, out string ErrMsg)
        {
            #region
            ErrMsg = "";
            try
            {
                NSMessageOpt operation = NetSignAgent.DecryptMSEnvelope(Content, strEnvCertDN);
                int result = Convert.ToInt32(operation.GetResult());
                byte[] PlainText = operation.GetPlainText();
                string ContentStr = Encoding.UTF8.GetString(PlainText);
                Km_Log.WriteLog("解密:" + ContentStr, "");
                return ContentStr;
            }
            catch (NetSignAgentException e)
            {
                ErrMsg = "解密错误:" + e.Message;
                return null;
            }
            catch (ServerProcessException e)
            {
                ErrMsg = "解密错误:" + e.Message;
                return null;
            }
            #endregion
        }
        //发送请求
        private bool Send(string data, out string Msg)
        {
            // Opens a new TCP connection to socketip:socketport, writes the UTF-8 request and
            // reads one framed reply. Returns true with the raw reply, length header included, in
            // Msg; on any exception returns false with the message in Msg, and dataSent shows
            // whether the write had happened.
            Msg = "";
            // Cleared first so a failure before the write leaves it false even after an earlier
            // successful call.
            dataSent = false;
            try
            {
                IPEndPoint ie = new IPEndPoint(IPAddress.Parse(NxIP), int.Parse(NxPORT));
                Socket socketrequest = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socketrequest.Connect(ie);
                if (!socketrequest.Connected)
                {
                    Msg = string.Format("SOCKET连接失败:IP[{0}]端口[{1}]", NxIP, NxPORT);
                    Km_Log.WriteLog(Msg, "");
                    return false;
                }
                // Encoded as UTF-8; the data is an ASCII length header plus Base64, so one byte
                // per character.
                byte[] writer = Encoding.UTF8.GetBytes(data);
                socketrequest.Send(writer, writer.Length, SocketFlags.None);
                dataSent = true;
                // Fixed 655350-byte buffer; the reply is assembled in place across as many Receive
                // calls as it takes.
                byte[] RevByte = new byte[655350];
                int rcvLen = 0;
                int n;
                // Receive returns 0 when the peer closes the connection, which also ends the loop
                // with whatever has arrived.
                while ((n = socketrequest.Receive(RevByte, rcvLen, RevByte.Length - rcvLen, SocketFlags.None)) > 0)
                {
                    rcvLen += n;
                    // Stops once the first 8 bytes are read: if they parse as a number, when the
                    // whole body has arrived, e.g. header "00000120" stops at 128 bytes; if they
                    // are not numeric, at once.
                    if (rcvLen >= 8 && (!int.TryParse(Encoding.ASCII.GetString(RevByte, 0, 8), out int total) || rcvLen >= total + 8))
                    {
                        break;
                    }
                }
                // The reply is decoded as UTF-8 including its 8-digit header, which callers strip
                // with Substring(8).
                Msg = System.Text.Encoding.UTF8.GetString(RevByte, 0, rcvLen);
                socketrequest.Close();
                Km_Log.WriteLog("数据接收:" + Msg, "");
                return true;
            }
            catch (Exception ee)
            {
                Msg = "请求异常:" + ee.Message;
                Km_Log.WriteLog(Msg, "");
                return false;
            }
        }

        /// <summary>
        /// RSA helpers for DoRequest; EncryptKey encrypts with a public key, DecryptKey applies the
        /// private exponent directly.
        /// </summary>
        private class RSAHelpers
        {
            public static string EncryptKey(string content, string publicKey)
            {

                // The public key is converted by PayUtils.RSAPublicKeyJava2DotNet into the XML
                // form that FromXmlString loads; Encrypt with false selects PKCS#1 v1.5 padding,
                // so output differs on each call for the same input.
                string publicKeyStr = PayUtils.RSAPublicKeyJava2DotNet(publicKey);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(publicKeyStr);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(content), false));
            }
            /// <summary>
            /// 私钥解密
            /// </summary>
            /// <param name="content"> 16进制 hexString string转byte[]  (转换方法见 PayUtils.hexString2ByteArray 例如:由java后台返回的加密数据等)</param>
            /// <param name="privateKey">私钥</param>
            /// <returns></returns>
            public static string DecryptKey(string content, string privateKey)
            {
                byte[] sourceBytes = PayUtils.hexString2ByteArray(content);

                RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
                // Computes plain c^d mod n on the bytes read as a signed big-endian number; no
                // padding is removed, so the returned text is whatever bytes that value holds.
                BigInteger bi = new BigInteger(sourceBytes).ModPow(privateKeyParam.Exponent, privateKeyParam.Modulus);
                return Encoding.UTF8.GetString(bi.ToByteArray());
            }
        }

        /// <summary>
        /// Derives the three-character terminal id used in device_info, terminalId and as the head
        /// of channelseq. Null, one-character or non-numeric input gives "199"; otherwise "1" plus
        /// the last two characters, e.g. "0012" gives "112" and "7" gives "199".
        /// </summary>
        private string GetCashNo(string no)
        {
            if (string.IsNullOrEmpty(no) || no.Length < 2)
            {
                return "199";
            }
            int rc;
            if (!int.TryParse(no, out rc))
            {
                return "199";
            }

            // Only the last two digits are kept, so cashier numbers "05" and "105" share the id
            // "105".
            return "1" + no.Substring(no.Length - 2);

        }
        #endregion


        #region 直连
        /// <summary>
        /// Direct mode: Base64-encodes the request XML and sends it, with the RSA-encrypted socket
        /// host and port, as query parameters of an HTTP POST with an empty body. Returns the reply
        /// XML, taken from the "xml" property when the reply is JSON containing that text, the raw
        /// reply otherwise, or an error text starting "JSNX:" when anything throws; callers tell
        /// these apart by looking for XML markers.
        /// </summary>
        public string DoRequest(Km_UnionPayParm auo_param, string payway, string tradeno, string channelseq, string chkdate, string reqxml)
        {
            string host = _set.ReadString("Union_Pay", "socketip", "");
            string port = _set.ReadString("Union_Pay", "socketport", "");
            string url = _set.ReadString("Union_Pay", "url", @"http://203.0.113.10:32000/channel-route/jsnx/netloanNew.do");
            string signip = _set.ReadString("Union_Pay", "signip", "");
            string signport = _set.ReadString("Union_Pay", "signport", "");
            pubkey = _set.ReadString("Union_Pay", "pubkey", "");
            privatekey = _set.ReadString("Union_Pay", "privatekey", "");
            // channelcode1 is read only here and decides how host and port are sent below.
            string channelCode = _set.ReadString("Union_Pay", "channelcode1", "");
            Km_Log.WriteLog($"{payway} host:{host}  port:{port}", "");
            // The XML is Base64-encoded first and then URL-encoded, because Base64 contains '+',
            // '/' and '=' that would otherwise break the query string.
            string xml = encryptBASE64(reqxml);
            Km_Log.WriteLog($"{payway} 得到BASE64数据：{xml}", "");
            // Host and port are encrypted with pubkey read just above; an empty or unreadable key
            // makes EncryptKey throw before the try block, so that exception reaches the caller.
            string encrypHost = RSAHelpers.EncryptKey(host, pubkey);
            string encrypPort = RSAHelpers.EncryptKey(port, pubkey);
            postUrl = url + "?host=" + UrlEncode(encrypHost)
                + "&port=" + UrlEncode(encrypPort)//RSA加密后的端口
                + "&xml=" + UrlEncode(xml)            //请求报文先转化成BASE64后再进行URL编码
                + "&tradeno=" + tradeno
                + "&channelseq=" + channelseq
                + "&channelTime=" + chkdate
                + "&channelCode=" + channelCode ?? "";

            // With channelCode "SLM" the URL is rebuilt with host and port in plain text instead
            // of the encrypted values.
            if (channelCode == "SLM")
            {
                postUrl = url + "?host=" + host
                + "&port=" + port
                + "&xml=" + UrlEncode(xml)            //请求报文先转化成BASE64后再进行URL编码
                + "&tradeno=" + tradeno
                + "&channelseq=" + channelseq
                + "&channelTime=" + chkdate
                + "&channelCode=" + channelCode ?? "";

            }
            Km_Log.WriteLog($"{payway} 交易请求：{postUrl}", "");
            try
            {
                string RetStr = "";
                RequestHelper sendPost = new RequestHelper();
                // The request is sent with an empty body and JSON content type; everything the
                // bank needs is in the query string.
                string rs = sendPost.SendDataByPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog($"{payway} 银行返回=====>：" + rs, "");
                // Any reply containing "xml" is parsed as JSON; if parsing fails the catch below
                // returns an error text instead.
                if (rs.Contains("xml"))
                {
                    JObject jobj = null;
                    jobj = (JObject)JsonConvert.DeserializeObject(rs);
                    RetStr = jobj["xml"].ToString();
                }
                else
                {
                    RetStr = rs;
                }

                return RetStr;
            }
            catch (Exception ee)
            {
                // The returned text starts with "JSNX:" and has no XML markers, so the calling
                // method reports it as the failure message.
                string strRetXml = "JSNX:" + payway + " 返回数据：异常:" + ee.Message.ToString();
                Km_Log.WriteLog(strRetXml, "");
                return strRetXml;
            }
        }
        /// <summary>
        /// Base64 of the UTF-8 bytes; returns an empty string if encoding throws.
        /// </summary>
        private string encryptBASE64(string parameter)
        {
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
        /// Percent-encodes one character at a time with HttpUtility.UrlEncode and uppercases only
        /// the changed characters, e.g. "ab+/=" becomes "ab%2B%2F%3D". Unreserved characters pass
        /// through unchanged.
        /// </summary>
        public string UrlEncode(string str)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                string t = str[i].ToString();
                string k = System.Web.HttpUtility.UrlEncode(t, Encoding.UTF8);
                if (t == k)
                {
                    builder.Append(t);
                }
                else
                {
                    builder.Append(k.ToUpper());
                }
            }
            return builder.ToString();
        }
        #endregion
        #region 小票打印生成
        /// <summary>
        /// Writes a plain-text receipt with the flow number, operator, current time, sale amount
        /// and trade type to PosFilePath, then records that path in UnionPayParm.PrintFile. The
        /// file is created or overwritten each time and written in Encoding.Default.
        /// </summary>
        public override void WritePosPrintFile(string flowno, string trade_type,string OrderNo)
        {
            //小票打印
            string pdatetime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string poper = UnionPayParm.OperNo;
            string psale = UnionPayParm.SaleMoney.ToString();

            System.Text.StringBuilder SbPosPrinterMemo = new System.Text.StringBuilder();
            SbPosPrinterMemo.Append("           POS签购单           \r\n");
            SbPosPrinterMemo.Append("-------------------------------\r\n");

            SbPosPrinterMemo.Append("流水号: " + flowno + "  操作员号: " + poper + "\r\n");
            SbPosPrinterMemo.Append("日期时间: " + pdatetime + "\r\n");
            SbPosPrinterMemo.Append("金额: RMB " + psale + "\r\n");
            SbPosPrinterMemo.Append("交易类型: " + trade_type + "\r\n");
            // The two extra lines appear when OrderNo is anything but the empty string; the date
            // printed is today's date from the clock, not one taken from the bank reply.
            if (OrderNo != "")
            {
                SbPosPrinterMemo.Append("银联交易流水号：" + OrderNo + "\r\n");
                SbPosPrinterMemo.Append("银联交易日期：" + System.DateTime.Now.ToString("yyyyMMdd") + "\r\n");
            }
            SbPosPrinterMemo.Append("-------------------------------\r\n");
            SbPosPrinterMemo.Append("            仅供参考             \r\n");

            //写入文件
            byte[] BoutputString = Encoding.Default.GetBytes(SbPosPrinterMemo.ToString());
            // FileMode.Create truncates an existing file, so each receipt replaces the previous
            // one at the same path.
            FileStream posStream = new FileStream(PosFilePath, FileMode.Create, FileAccess.Write);
            posStream.Write(BoutputString, 0, BoutputString.Length);
            posStream.Close();
            UnionPayParm.PrintFile = PosFilePath;
        }
        #endregion
    }
}

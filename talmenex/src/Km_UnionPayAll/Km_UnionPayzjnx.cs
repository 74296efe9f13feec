/*
 * Runs barcode payments and refunds through a bank open-API gateway for a point-of-sale client.
 * Seven settings are read from an ini file, and a settings dialog is shown when any of them is
 * missing. Each of the four operations (pay, pay query, refund, refund query) builds the same
 * parameter envelope plus an operation-specific bizContent JSON. CreateSign signs that envelope
 * with the merchant RSA private key, the request is posted, and the reply is accepted only after
 * VerifySignature checks it with the gateway public key. Results come back as 1 for success, -1
 * for failure and 0 for still pending, and a pending pay or refund records its order number and
 * date in the PayParameter so that the matching query method can follow it up.
 */
using System;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using System.Collections.Generic;
using Org.BouncyCastle.Utilities.Encoders;
using System.Security.Cryptography;
using System.Linq;
using System.Web;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;
using Newtonsoft.Json.Linq;
using talmenex.Helper;

namespace talmenex.Km_UnionPayAll
{
    //浙江农信
    public class Km_UnionPayzjnx : Km_UnionPayClass
    {

        /// <summary>
        /// IniFileStr is handed to the settings dialog and Ini reads from the same path, so values
        /// the dialog saves are the ones read back. The path is built from the current working
        /// directory, so it moves if the process starts somewhere else.
        /// </summary>
        private string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";//配置文件
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// These seven settings start empty and are filled lazily by CheckSetting. Pay_Search and
        /// Return_Search use them without loading them, so on a fresh instance they hold whatever
        /// an earlier CheckSetting call left behind.
        /// </summary>
        private string urlpay = "";
        private string dlpId = "";
        private string appId = "";
        private string prodId = "";
        /// <summary>
        /// The converters below parse rsakey_pri as Base64 of a PKCS#8 DER private key and
        /// rsakey_pub as Base64 of a DER SubjectPublicKeyInfo.
        /// </summary>
        private string rsakey_pri = "";//RSA私钥
        private string rsakey_pub = "";//RSA公钥
        string mchSeq = "";//商户号

        public Km_UnionPayzjnx()
        {
            // str_name and str_ini are parallel arrays: label i is shown for ini key i, so "商户号"
            // edits zjnx_mchSeq. Both must keep the same length and order.
            str_name = new string[] { "开发者ID", "应用ID", "产品ID", "商户号", "RSA私钥", "RSA公钥", "接口地址" };
            str_ini = new string[] { "zjnx_dlpId", "zjnx_appId", "zjnx_prodId", "zjnx_mchSeq", "zjnx_rsakey_pri", "zjnx_rsakey_pub", "zjnx_url" };
            funType = "5";
        }

        /// <summary>
        /// Returns true only when all seven settings are non-empty. If any are missing it shows the
        /// dialog once, and on a second failure it returns false with the dialog's message in
        /// UnionPayParm.msg.
        /// </summary>
        bool CheckSetting()
        {
            // A field is read from the ini only while it is empty, so once loaded the later calls
            // skip the file.
            if (string.IsNullOrEmpty(dlpId))
            {
                dlpId = Ini.ReadString("UNIONPAY", "zjnx_dlpId", "");
            }
            if (string.IsNullOrEmpty(appId))
            {
                appId = Ini.ReadString("UNIONPAY", "zjnx_appId", "");
            }
            if (string.IsNullOrEmpty(prodId))
            {
                prodId = Ini.ReadString("UNIONPAY", "zjnx_prodId", "");
            }
            if (string.IsNullOrEmpty(mchSeq))
            {
                mchSeq = Ini.ReadString("UNIONPAY", "zjnx_mchSeq", "");
            }
            if (string.IsNullOrEmpty(rsakey_pri))
            {
                rsakey_pri = Ini.ReadString("UNIONPAY", "zjnx_rsakey_pri", "");
            }
            if (string.IsNullOrEmpty(rsakey_pub))
            {
                rsakey_pub = Ini.ReadString("UNIONPAY", "zjnx_rsakey_pub", "");
            }
            if (string.IsNullOrEmpty(urlpay))
            {
                urlpay = Ini.ReadString("UNIONPAY", "zjnx_url", "");
            }
            if (string.IsNullOrEmpty(dlpId) || string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(prodId) || string.IsNullOrEmpty(rsakey_pri)
                || string.IsNullOrEmpty(rsakey_pub) || string.IsNullOrEmpty(urlpay) || string.IsNullOrEmpty(mchSeq))//设置信息为空，那么弹出录入
            {
                // The dialog gets the ini path and both key arrays, so it edits exactly the seven
                // zjnx_* keys read here.
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, this.IniFileStr, this.str_name, this.str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                // All seven are re-read, not just the missing ones, so edits made in the dialog
                // replace values that were already cached.
                dlpId = Ini.ReadString("UNIONPAY", "zjnx_dlpId", "");
                appId = Ini.ReadString("UNIONPAY", "zjnx_appId", "");
                prodId = Ini.ReadString("UNIONPAY", "zjnx_prodId", "");
                rsakey_pri = Ini.ReadString("UNIONPAY", "zjnx_rsakey_pri", "");
                rsakey_pub = Ini.ReadString("UNIONPAY", "zjnx_rsakey_pub", "");
                urlpay = Ini.ReadString("UNIONPAY", "zjnx_url", "");
                mchSeq= Ini.ReadString("UNIONPAY", "zjnx_mchSeq", "");
                if (string.IsNullOrEmpty(dlpId) || string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(prodId) || string.IsNullOrEmpty(rsakey_pri)
                || string.IsNullOrEmpty(rsakey_pub) || string.IsNullOrEmpty(urlpay) || string.IsNullOrEmpty(mchSeq))//设置信息为空，那么赋值
                {
                    // The settings are still incomplete after the dialog, so the caller gets the
                    // dialog's own return text as the error message.
                    UnionPayParm.msg = km_UnionPayMsgInfo.ReTurn;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 扫码消费
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Settings are loaded here, and this load is also what later Pay_Search calls on this
            // instance rely on.
            if (!CheckSetting())
            {
                return -1;
            }
            // Mode "N" asks the dialog for the buyer's payment code. Returns is trimmed, so input
            // made only of spaces counts as a cancel.
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("N");
            km_UnionPaywayInfo.ShowDialog();
            string CardNo = km_UnionPaywayInfo.Returns.Trim();//买家付款码
            if (CardNo == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
            // An empty till number defaults to "99" before the order number is generated.
            if (string.IsNullOrEmpty(UnionPayParm.CashNo))
            {
                UnionPayParm.CashNo = "99";
            }
            // The same vorderid is sent as txId and subject, and in the pending branch it is
            // stored as payparm.OrderNo for Pay_Search.
            string vorderid = NewPayOrderNo(0);
            // This common envelope is identical across the four operations except for method.
            // CreateSign later drops any entry whose value is empty.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("dlpId", dlpId);//开发者ID
            dic.Add("appId", appId);//应用 ID
            dic.Add("prodId", prodId);//产品ID
            dic.Add("method", "zjrcuoip.pay.uas.code.pay");//接口名
            dic.Add("format", "JSON");//响应格式
            dic.Add("charset", "utf-8");//编码
            dic.Add("signType", "RSA2");//签名方式
            // The envelope timestamp uses "yyyy-MM-dd HH:mm:ss" (19 characters), while txDtTm
            // below uses the 14-digit "yyyyMMddHHmmss".
            dic.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//型：Date长 度：19位
            dic.Add("version", "1.0.0");//API协议版本号
            dic.Add("nonce", CommonHelper.GenRandomNumber(8));//随机数
            // txDtTm is captured once so that the value sent in bizContent is the same value saved
            // to payparm.OrderDate. The query then sends back exactly what the bank received.
            string txDtTm = DateTime.Now.ToString("yyyyMMddHHmmss");
            Dictionary<string, string> bizContentDic = new Dictionary<string, string>();
            bizContentDic.Add("mchSeq", mchSeq);
            bizContentDic.Add("txId", vorderid);
            bizContentDic.Add("purpPrtry", "A001007");
            bizContentDic.Add("txDtTm", txDtTm);
            // The amount is formatted with two decimals, so a SaleMoney of 12.5 is sent as
            // "12.50".
            bizContentDic.Add("amt", UnionPayParm.SaleMoney.ToString("0.00"));
            bizContentDic.Add("subject", vorderid);
            bizContentDic.Add("authCode", CardNo);
            bizContentDic.Add("termId", "00000000");
            string bizContent = Json.ToJson(bizContentDic);
            Km_Log.WriteLog("请求报文:" + bizContent);
            // bizContent is URL-encoded before signing, so the signature covers the encoded form
            // and not the raw JSON.
            dic.Add("bizContent", HttpUtility.UrlEncode(bizContent));
            Km_Log.WriteLog("原始报文:" + Json.ToJson(dic));
            try
            {
                // CreateSign changes dic in place: it removes empty entries, adds "sign", and
                // returns the whole URL-encoded body.
                string RequestJson = this.CreateSign(dic);
                Km_Log.WriteLog("签名后:" + RequestJson);
                string rm = "";
                // Pay passes 20 * 1000 = 20000 as the timeout argument, while the other three
                // operations pass 10000.
                if (!CommonHelper.HttpByC("POST", urlpay, "application/x-www-form-urlencoded", 20 * 1000, RequestJson, out rm))
                {
                    UnionPayParm.msg = "请求异常，请联系管理员!";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                // The top level of the reply is read as a string map. A reply without "code"
                // throws KeyNotFoundException, which the catch turns into -1.
                Dictionary<string, string> d = JsonConvert.DeserializeObject<Dictionary<string, string>>(rm);
                if (d["code"] == "00000000")
                {
                    // The presence of "sign" is checked first because VerifySignature indexes
                    // d["sign"] directly.
                    if (!d.Keys.Contains("sign"))
                    {
                        UnionPayParm.msg = "返回结果异常，交易失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    // The signature is checked over the whole raw reply before any business field
                    // is trusted.
                    if (!VerifySignature(rm, rsakey_pub))
                    {
                        UnionPayParm.msg = "签名验证失败，交易失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    // bizContent arrives as a JSON string inside the reply, so it is parsed a
                    // second time into its own map.
                    Dictionary<string, object> bizContentDic1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(d["bizContent"]);
                    string bizSts = bizContentDic1["bizSts"].ToString();
                    // "02" means paid and "03" means rejected. Any other status is treated as
                    // still in progress and left for Pay_Search.
                    if (bizSts == "02")
                    {
                        UnionPayParm.msg = "交易成功";
                        // On success CardNo holds the reply's txId, and Return_Detail later asks
                        // for this value as the original order number.
                        UnionPayParm.CardNo = bizContentDic1["txId"].ToString();
                        return 1;
                    }
                    else if (bizSts == "03")
                    {
                        UnionPayParm.msg = bizContentDic1["bizStsDesp"].ToString();
                        // rjctRsn is appended straight after bizStsDesp with no separator. If both
                        // are empty, the generic text below is used.
                        if (bizContentDic1.Keys.Contains("rjctRsn") && !string.IsNullOrEmpty(bizContentDic1["rjctRsn"].ToString()))
                        {
                            UnionPayParm.msg += bizContentDic1["rjctRsn"].ToString();
                        }
                        if (string.IsNullOrEmpty(UnionPayParm.msg))
                        {
                            UnionPayParm.msg = "交易失败";
                        }
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    else//银行处理中，需查询
                    {
                        // The order is recorded so that the caller can poll Pay_Search, which
                        // sends these two values back as orglTxId and txDtTm.
                        payparm.OrderNo = vorderid;
                        payparm.OrderDate = txDtTm;
                        payparm.PayType = NumPayType.Pay;
                        return 0;
                    }
                }
                else
                {
                    // A non-success code means the gateway rejected the call itself. msg is
                    // required here, and bizMsg is added only when present.
                    UnionPayParm.msg = d["msg"].ToString();
                    if (d.Keys.Contains("bizMsg"))
                    {
                        UnionPayParm.msg += " " + d["bizMsg"];
                    }
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception E)
            {
                // Any exception, whether from signing, the network, JSON parsing or a missing key,
                // is reported as a failed payment.
                UnionPayParm.msg = "交易异常:" + E.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }
        /// <summary>
        /// 消费查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Search(PayParameter payparm)
        {
            // Returns -1 only for a final failure status. Transport errors, gateway errors and
            // exceptions all return 0, so the payment stays open for another query instead of
            // being marked failed.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("dlpId", dlpId);//开发者ID
            dic.Add("appId", appId);//应用 ID
            dic.Add("prodId", prodId);//产品ID
            dic.Add("method", "zjrcuoip.pay.uas.ordqry");//接口名
            dic.Add("format", "JSON");//响应格式
            dic.Add("charset", "utf-8");//编码
            dic.Add("signType", "RSA2");//签名方式
            dic.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//型：Date长 度：19位
            dic.Add("version", "1.0.0");//API协议版本号
            dic.Add("nonce", CommonHelper.GenRandomNumber(8));//随机数
            Dictionary<string, string> bizContentDic = new Dictionary<string, string>();
            bizContentDic.Add("mchSeq", mchSeq);
            // OrderDate and OrderNo are the txDtTm and vorderid that Pay_Detail stored in its
            // pending branch.
            bizContentDic.Add("txDtTm", payparm.OrderDate);
            bizContentDic.Add("orglTxId", payparm.OrderNo);
            string bizContent = Json.ToJson(bizContentDic);
            Km_Log.WriteLog("请求报文:" + bizContent);
            dic.Add("bizContent", HttpUtility.UrlEncode(bizContent));
            Km_Log.WriteLog("原始报文:" + Json.ToJson(dic));
            try
            {
                string RequestJson = this.CreateSign(dic);
                Km_Log.WriteLog("签名后:" + RequestJson);
                string rm = "";
                if (!CommonHelper.HttpByC("POST", urlpay, "application/x-www-form-urlencoded", 10 * 1000, RequestJson, out rm))
                {
                    UnionPayParm.msg = "请求异常，请联系管理员!";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    // Returning 0 here tells the caller the outcome is unknown, not that it
                    // failed.
                    return 0;
                }
                Dictionary<string, string> d = JsonConvert.DeserializeObject<Dictionary<string, string>>(rm);
                if (d["code"] == "00000000")
                {
                    if (!d.Keys.Contains("sign"))
                    {
                        UnionPayParm.msg = "返回结果异常，交易失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return 0;
                    }
                    if (!VerifySignature(rm, rsakey_pub))
                    {
                        UnionPayParm.msg = "签名验证失败，交易失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return 0;
                    }
                    Dictionary<string, object> bizContentDic1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(d["bizContent"]);
                    string bizSts = bizContentDic1["bizSts"].ToString();
                    if (bizSts == "02")
                    {
                        UnionPayParm.msg = "交易成功";
                        UnionPayParm.CardNo = bizContentDic1["txId"].ToString();
                        return 1;
                    }
                    else if (bizSts == "03" || bizSts == "04" || bizSts == "05")
                    {
                        UnionPayParm.msg = bizContentDic1["bizStsDesp"].ToString();
                        if (bizContentDic1.Keys.Contains("rjctRsn") && !string.IsNullOrEmpty(bizContentDic1["rjctRsn"].ToString()))
                        {
                            UnionPayParm.msg += bizContentDic1["rjctRsn"].ToString();
                        }
                        if (string.IsNullOrEmpty(UnionPayParm.msg))
                        {
                            UnionPayParm.msg = "交易失败";
                        }
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    else//银行处理中
                    {
                        return 0;
                    }
                }
                else
                {
                    UnionPayParm.msg = d["msg"].ToString();
                    if (d.Keys.Contains("bizMsg"))
                    {
                        UnionPayParm.msg += " " + d["bizMsg"];
                    }
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 0;
                }
            }
            catch (Exception E)
            {
                UnionPayParm.msg = "交易查询异常:" + E.Message;
                Km_Log.WriteLog(UnionPayParm.msg);
                return 0;
            }
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            // The flow matches Pay_Detail, except that the dialog supplies the original order
            // number and the request asks for a refund of SaleMoney.
            if (!CheckSetting())
            {
                return -1;
            }
            // Mode "R" asks for the original transaction id. This value is not trimmed, unlike the
            // payment code.
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("R");
            km_UnionPaywayInfo.ShowDialog();
            string OrderNo = km_UnionPaywayInfo.Returns;
            if (OrderNo == "")
            {
                UnionPayParm.msg = "取消退货操作！";
                return -1;
            }
            // The refund gets its own new txId, and orglTxId links it to the payment being
            // refunded.
            string vorderid = NewPayOrderNo(0);
            string txDtTm = DateTime.Now.ToString("yyyyMMddHHmmss");
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("dlpId", dlpId);//开发者ID
            dic.Add("appId", appId);//应用 ID
            dic.Add("prodId", prodId);//产品ID
            dic.Add("method", "zjrcuoip.pay.uas.refund");//接口名
            dic.Add("format", "JSON");//响应格式
            dic.Add("charset", "utf-8");//编码
            dic.Add("signType", "RSA2");//签名方式
            dic.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//型：Date长 度：19位
            dic.Add("version", "1.0.0");//API协议版本号
            dic.Add("nonce", CommonHelper.GenRandomNumber(8));//随机数
            Dictionary<string, string> bizContentDic = new Dictionary<string, string>();
            bizContentDic.Add("mchSeq", mchSeq);
            bizContentDic.Add("txId", vorderid);
            bizContentDic.Add("orglTxId", OrderNo);
            bizContentDic.Add("txDtTm", txDtTm);
            // The refund uses the key txAmt, while the payment request uses amt. The amount is
            // formatted the same way, so 8 becomes "8.00".
            bizContentDic.Add("txAmt", UnionPayParm.SaleMoney.ToString("0.00"));
            string bizContent = Json.ToJson(bizContentDic);
            Km_Log.WriteLog("请求报文:" + bizContent);
            dic.Add("bizContent", HttpUtility.UrlEncode(bizContent));
            Km_Log.WriteLog("原始报文:" + Json.ToJson(dic));
            try
            {
                string RequestJson = this.CreateSign(dic);
                Km_Log.WriteLog("签名后:" + RequestJson);
                string rm = "";
                if (!CommonHelper.HttpByC("POST", urlpay, "application/x-www-form-urlencoded", 10 * 1000, RequestJson, out rm))
                {
                    UnionPayParm.msg = "请求异常，请联系管理员!";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                Dictionary<string, string> d = JsonConvert.DeserializeObject<Dictionary<string, string>>(rm);
                if (d["code"] == "00000000")
                {
                    if (!d.Keys.Contains("sign"))
                    {
                        UnionPayParm.msg = "返回结果异常，退款失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    if (!VerifySignature(rm, rsakey_pub))
                    {
                        UnionPayParm.msg = "签名验证失败，退款失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    Dictionary<string, object> bizContentDic1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(d["bizContent"]);
                    string bizSts = bizContentDic1["bizSts"].ToString();
                    if (bizSts == "02")
                    {
                        UnionPayParm.msg = "退款成功";
                        // On a successful refund CardNo holds the refund's own txId from the
                        // reply.
                        UnionPayParm.CardNo = bizContentDic1["txId"].ToString();
                        return 1;
                    }
                    else if (bizSts == "03")
                    {
                        UnionPayParm.msg = bizContentDic1["bizStsDesp"].ToString();
                        if (bizContentDic1.Keys.Contains("rjctRsn") && !string.IsNullOrEmpty(bizContentDic1["rjctRsn"].ToString()))
                        {
                            UnionPayParm.msg += bizContentDic1["rjctRsn"].ToString();
                        }
                        if (string.IsNullOrEmpty(UnionPayParm.msg))
                        {
                            UnionPayParm.msg = "退款失败";
                        }
                        return -1;
                    }
                    else//银行处理中，需查询
                    {
                        // The refund txId and date are stored with PayType Return so that the
                        // caller polls Return_Search rather than Pay_Search.
                        payparm.OrderNo = vorderid;
                        payparm.OrderDate = txDtTm;
                        payparm.PayType = NumPayType.Return;
                        return 0;
                    }
                }
                else
                {
                    UnionPayParm.msg = d["msg"].ToString();
                    if (d.Keys.Contains("bizMsg"))
                    {
                        UnionPayParm.msg += " " + d["bizMsg"];
                    }
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception E)
            {
                UnionPayParm.msg = "交易异常:" + E.Message;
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
            // Like Pay_Search this does not load settings. Only "03" counts as a final failure,
            // and every error path returns 0, often without updating msg.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("dlpId", dlpId);//开发者ID
            dic.Add("appId", appId);//应用 ID
            dic.Add("prodId", prodId);//产品ID
            dic.Add("method", "zjrcuoip.pay.uas.refund.query");//接口名
            dic.Add("format", "JSON");//响应格式
            dic.Add("charset", "utf-8");//编码
            dic.Add("signType", "RSA2");//签名方式
            dic.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//型：Date长 度：19位
            dic.Add("version", "1.0.0");//API协议版本号
            dic.Add("nonce", CommonHelper.GenRandomNumber(8));//随机数
            Dictionary<string, string> bizContentDic = new Dictionary<string, string>();
            bizContentDic.Add("mchSeq", mchSeq);
            bizContentDic.Add("txDtTm", payparm.OrderDate);
            bizContentDic.Add("orglTxId", payparm.OrderNo);
            string bizContent = Json.ToJson(bizContentDic);
            Km_Log.WriteLog("请求报文:" + bizContent);
            dic.Add("bizContent", HttpUtility.UrlEncode(bizContent));
            Km_Log.WriteLog("原始报文:" + Json.ToJson(dic));
            try
            {
                string RequestJson = this.CreateSign(dic);
                Km_Log.WriteLog("签名后:" + RequestJson);
                string rm = "";
                if (!CommonHelper.HttpByC("POST", urlpay, "application/x-www-form-urlencoded", 10 * 1000, RequestJson, out rm))
                {
                    // msg is left unchanged here, so the caller sees whatever message it already
                    // held.
                    return 0;
                }
                Dictionary<string, string> d = JsonConvert.DeserializeObject<Dictionary<string, string>>(rm);
                if (d["code"] == "00000000")
                {
                    if (!d.Keys.Contains("sign"))
                    {
                        UnionPayParm.msg = "返回结果异常，交易失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return 0;
                    }
                    if (!VerifySignature(rm, rsakey_pub))
                    {
                        UnionPayParm.msg = "签名验证失败，交易失败!";
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return 0;
                    }
                    Dictionary<string, object> bizContentDic1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(d["bizContent"]);
                    string bizSts = bizContentDic1["bizSts"].ToString();
                    if (bizSts == "02")
                    {
                        UnionPayParm.msg = "退款成功";
                        // The successful refund query stores the reply's msgId in CardNo, where
                        // the other methods store txId.
                        UnionPayParm.CardNo = bizContentDic1["msgId"].ToString();
                        return 1;
                    }
                    else if (bizSts == "03")
                    {
                        UnionPayParm.msg = bizContentDic1["bizStsDesp"].ToString();
                        if (bizContentDic1.Keys.Contains("rjctRsn") && !string.IsNullOrEmpty(bizContentDic1["rjctRsn"].ToString()))
                        {
                            UnionPayParm.msg += bizContentDic1["rjctRsn"].ToString();
                        }
                        if (string.IsNullOrEmpty(UnionPayParm.msg))
                        {
                            UnionPayParm.msg = "退款失败";
                        }
                        return -1;
                    }
                    else//银行处理中
                    {
                        return 0;
                    }
                }
                else
                {
                    // A gateway-level error code is treated as pending, with no logging and no
                    // message.
                    return 0;
                }
            }
            catch (Exception E)
            {
                Km_Log.WriteLog("退款查询发生异常:" + E.Message);
                return 0;
            }
        }

        #region 工具
        /// <summary>
        /// 生成签名后的请求串
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private string CreateSign(Dictionary<string, string> dic)
        {
            //判断是否有字段值为空，为空去除掉
            List<string> nullKey = new List<string>();
            // Empty keys are collected first and removed afterwards, because removing from a
            // Dictionary while a foreach runs over it throws InvalidOperationException.
            foreach (KeyValuePair<string, string> keyValuePair in dic)
            {
                if (string.IsNullOrEmpty(keyValuePair.Value))
                {
                    nullKey.Add(keyValuePair.Key);
                }
            }
            for (int i = 0; i < nullKey.Count; i++)
            {
                dic.Remove(nullKey[i]);
            }
            //排序
            dic = AsciiDtionary(dic);
            //生成stringA
            System.Text.StringBuilder sbecrystr = new System.Text.StringBuilder();
            foreach (KeyValuePair<string, string> keyValuePair in dic)
            {
                sbecrystr.Append(keyValuePair.Key).Append("=").Append(keyValuePair.Value).Append("&");
            }
            string unsignstr = sbecrystr.ToString().Remove(sbecrystr.ToString().Length - 1, 1);
            // The joined string is replaced by its lowercase hex SHA-256. SignData then signs the
            // UTF-8 bytes of that 64-character hex text, which means it hashes once more.
            unsignstr = SHA256EncryptString(unsignstr);//对StringA进行摘要算法makeSign
            // The Base64 PKCS#8 key is converted to RSA XML on every call. A malformed key throws
            // here, and each caller's catch handles it.
            string RSAPriKeyString = RSAPrivateKeyJava2DotNet(rsakey_pri);//由java的rsa密钥 转换成 .net的密钥
            RSACryptoServiceProvider rsaPri = new RSACryptoServiceProvider();
            rsaPri.FromXmlString(RSAPriKeyString);
            RSACryptoServiceProvider RSAcsp = new RSACryptoServiceProvider();
            RSAParameters parameters = rsaPri.ExportParameters(true);
            RSAcsp.ImportParameters(parameters);
            string EnSign = "";
            using (SHA256 sha256 = new SHA256CryptoServiceProvider())
            {
                // SignData on RSACryptoServiceProvider uses PKCS#1 v1.5 padding with the given
                // SHA-256 object, and the result is sent as Base64.
                EnSign = Convert.ToBase64String(rsaPri.SignData(Encoding.UTF8.GetBytes(unsignstr), sha256));//对摘要结果进行签名md->sign
            }
            // sign is added after signing and the map is sorted again. Ordinal order places "sign"
            // just before "signType" because it is a prefix of it.
            dic.Add("sign", EnSign);//将签名添加到param条件里面，此时条件为明文
            dic = AsciiDtionary(dic);//排序
            //生成stringSign
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (KeyValuePair<string, string> keyValuePair in dic)
            {
                sb.Append(keyValuePair.Key).Append("=").Append(keyValuePair.Value).Append("&");
            }
            EnSign = sb.ToString().Remove(sb.ToString().Length - 1, 1);
            // The whole joined string is URL-encoded, including its '=' and '&' separators and the
            // '+', '/' and '=' of the Base64 signature. The already-encoded bizContent is
            // therefore encoded a second time.
            return HttpUtility.UrlEncode(EnSign);//url编码
        }

        /// <summary>
        /// 将Java的rsa私钥 转换成 .net的密钥
        /// </summary>
        /// <param name="privateKey"></param>
        /// <returns></returns>
        private static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            // PrivateKeyFactory parses PKCS#8 DER. The cast throws InvalidCastException if the key
            // is not an RSA key with CRT components.
            RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
            // Modulus and the public exponent go into Modulus and Exponent, the private exponent
            // goes into D, and QInv goes into InverseQ. ToByteArrayUnsigned gives the big-endian
            // bytes without a sign byte, which is the form the XML import expects.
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
        /// 验签
        /// </summary>
        /// <param name="jsonData">支持各种编码格式的请求JSON数据string</param>
        /// <param name="publicKey">RSA公钥string</param>
        /// <returns></returns>
        private static bool VerifySignature(string jsonData, string publicKey)
        {
            // The reply is rebuilt the same way CreateSign builds a request: drop sign and empty
            // values, sort by ordinal key, join as key=value&, then hex SHA-256. The signature is
            // checked against that hex text.
            string publicKeyCSharp = RSAPublicKeyJavaConvertToCsharp(publicKey);//公钥（java格式的）
            Dictionary<string, string> d = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonData);
            // sign is taken out before the string is rebuilt, mirroring CreateSign, where it is
            // added only after signing.
            string sign= d["sign"].ToString();
            d.Remove("sign");
            //判断是否有字段值为空，为空去除掉
            List<string> nullKey = new List<string>();
            foreach (KeyValuePair<string, string> keyValuePair in d)
            {
                if (string.IsNullOrEmpty(keyValuePair.Value))
                {
                    nullKey.Add(keyValuePair.Key);
                }
            }
            for (int i = 0; i < nullKey.Count; i++)
            {
                d.Remove(nullKey[i]);
            }
            //排序
            d = AsciiDtionary(d);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (KeyValuePair<string, string> keyValuePair in d)
            {
                sb.Append(keyValuePair.Key).Append("=").Append(keyValuePair.Value).Append("&");
            }
            // The reply's bizContent is used as it appears in the JSON. Unlike the request, it is
            // not URL-encoded before hashing.
            string unsignstr = sb.ToString().Remove(sb.ToString().Length - 1, 1);
            return VerifyCSharp(SHA256EncryptString(unsignstr), publicKeyCSharp, sign);
        }

        /// <summary>
        /// java公钥格式 转 .net的公钥格式 (不包含私的东东)
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static string RSAPublicKeyJavaConvertToCsharp(string publicKey)
        {
            // PublicKeyFactory parses a DER SubjectPublicKeyInfo, and only Modulus and Exponent
            // are written to the XML, so the result can verify but cannot sign.
            RsaKeyParameters publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>", Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()), Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
        }

        /// <summary>
        /// 数组排序
        /// </summary>

        public static Dictionary<string, string> AsciiDtionary(Dictionary<string, string> dict)
        {
            // A new dictionary is filled in sorted key order. With no removals after filling,
            // enumerating it yields that order, which is what CreateSign and VerifySignature
            // iterate on.
            Dictionary<string, string> tempdict = new Dictionary<string, string>();
            string[] tempArr = dict.Keys.ToArray();
            // string.CompareOrdinal compares char codes, so digits sort before uppercase and
            // uppercase before lowercase. "dlpId" comes after "charset", and "sign" comes before
            // "signType".
            Array.Sort(tempArr, string.CompareOrdinal);//自然排序A-Z
            foreach (string key in tempArr)
            {
                string value = dict[key];
                tempdict.Add(key, value);
            }
            return tempdict;
        }
        /// <summary>
        /// SHA256摘要算法
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string SHA256EncryptString(string data)
        {
            // BitConverter produces text like "AB-CD-..." for the 32-byte hash. Removing the
            // dashes and lowercasing gives 64 lowercase hex characters.
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            SHA256Managed sha256 = new SHA256Managed();
            return BitConverter.ToString(sha256.ComputeHash(bytes)).Replace("-", "").ToLower();
        }
        public static bool VerifyCSharp(string data, string publicKeyCSharp, string signature, string hashAlgorithm = "SHA256", string encoding = "UTF-8")
        {
            // Checks a Base64 PKCS#1 v1.5 signature over data encoded with the given encoding. A
            // signature that is not valid Base64 throws FormatException, which the calling
            // method's catch handles.
            RSACryptoServiceProvider rsacsp = new RSACryptoServiceProvider();
            rsacsp.FromXmlString(publicKeyCSharp);
            byte[] dataBytes = Encoding.GetEncoding(encoding).GetBytes(data);//获得数组
            byte[] signBytes = Convert.FromBase64String(signature);//将验签的字符串转换为数组
            return rsacsp.VerifyData(dataBytes, hashAlgorithm, signBytes);//PKCS1验证
        }


        #endregion
        #region 公共方法
        /// <summary>
        /// 发送请求--公用
        /// </summary>
        /// <param name="Method"></param>
        /// <param name="url"></param>
        /// <param name="contentType"></param>
        /// <param name="timeout"></param>
        /// <param name="postData"></param>
        /// <param name="Outstr"></param>
        /// <returns></returns>
        public bool SendDataByPost(string Method, string url, string contentType, int timeout, string postData, out string Outstr)
        {
            // Outstr is set to "" first so that it is defined on the failure path. Any exception
            // is logged and reported as false.
            Outstr = "";
            try
            {
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                myRequest.ContentType = contentType;
                myRequest.Method = Method;
                Stream requestStream = myRequest.GetRequestStream();
                byte[] bs = Encoding.UTF8.GetBytes(postData);
                requestStream.Write(bs, 0, bs.Length);
                requestStream.Close();
                // GetResponse throws WebException for error HTTP statuses, so those also end in
                // the catch and return false.
                Stream receiveStream = myRequest.GetResponse().GetResponseStream();
                StreamReader readStream = new StreamReader(receiveStream, Encoding.UTF8);
                string tempOutstr = readStream.ReadToEnd();
                receiveStream.Close();
                readStream.Close();
                Outstr = tempOutstr;
                return true;
            }
            catch (Exception eee)
            {
                Km_Log.WriteLog("调用异常:" + eee.Message);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// The part after '*' matches this class's name.
        /// </summary>
        public static string UnionType = "ZJNX:浙江农信OPENAPI5*Km_UnionPayzjnx";
    }
}

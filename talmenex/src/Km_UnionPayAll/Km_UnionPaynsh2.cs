/*
 * Sends barcode sale, refund and status-query requests to a bank payment gateway as signed JSON,
 * and checks the signature on the gateway's replies. Settings are loaded lazily from kmjxc.ini by
 * CheckSetting. A sale or refund must pass CheckSetting first, because it fills the merchant id,
 * key paths and certificate id that every request carries; Pay_Search relies on those fields
 * already being set on the same instance. Each request is built as a string dictionary, signed by
 * CreateSign with the private-key certificate, serialised and posted. The reply is deserialised
 * into NSH2_JS and, only when its code is zero, verified by VerifySign against the public
 * certificate. Callers get 1 for success, 0 for pending (the order number is kept on PayParameter
 * for a later query) or -1 for failure, with the text in UnionPayParm.msg.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Net.Security;
using System.Reflection;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 无锡农商行支付接口
    /// </summary>
    public class Km_UnionPaynsh2 : Km_UnionPayClass
    {
        /// <summary>
        /// 无锡农商行支付接口
        /// </summary>
        public static string UnionType = "NSH2:无锡农商行支付接口5*Km_UnionPaynsh2";
        /// <summary>
        /// 私钥证书Id
        /// </summary>
        private string nsh2_certid = "";
        /// <summary>
        /// 商户编号
        /// </summary>
        private string nsh2_merid = "";
        /// <summary>
        /// 私钥证书密码
        /// </summary>
        private string pfxPwd = "";
        /// <summary>
        /// 私钥证书路径
        /// </summary>
        private string pfxPath = "";
        /// <summary>
        /// 公钥证书路径
        /// </summary>
        private string cerPath = "";
        /// <summary>
        /// 下载目录
        /// </summary>
        private string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// ini类
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// 交易地址
        /// </summary>
        private string urlpay = "https://ipp.wrcb.com.cn/ifsp-payweb/SOA/txnAccept";
        /// <summary>
        /// 支付宝付款码支持开头
        /// </summary>
        private List<string> codeAlipay = new List<string> { "25", "26", "27", "28", "29", "30" };
        /// <summary>
        /// 微信付款码支持开头
        /// </summary>
        private List<string> codeWechat = new List<string> { "10", "11", "12", "13", "14", "15", "16", "17", "18", "19" };
        /// <summary>
        ///无锡农商行支付接口
        /// </summary>
        public Km_UnionPaynsh2()
        {
            // The two arrays are index-aligned: label i describes ini key i in the UNIONPAY
            // section. CheckSetting passes both to the settings dialog when a value is missing, so
            // they must keep the same length and order.
            str_name = new string[] { "商户编号", "私钥证书密码", "私钥证书路径", "公钥证书路径" };
            str_ini = new string[] { "nsh2_merid", "nsh2_rsa", "nsh2_pfx", "nsh2_cert" };
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <returns>消费</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <returns>退货</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }
        /// <summary>
        /// 检查并初始化
        /// </summary>
        /// <returns>检查并初始化</returns>
        private bool CheckSetting()
        {
            // Each setting is read from the ini only while its field is still empty, so after a
            // first successful call later calls skip these file reads.
            if (string.IsNullOrEmpty(nsh2_merid)) {
                nsh2_merid = Ini.ReadString("UNIONPAY", "nsh2_merid", "");
            }
            if (string.IsNullOrEmpty(pfxPwd))
            {
                pfxPwd = Ini.ReadString("UNIONPAY", "nsh2_rsa", "");
                // When no password is stored, a default is written back to the ini and used, so a
                // missing password alone never opens the settings dialog.
                if (string.IsNullOrEmpty(pfxPwd))
                {
                    Ini.WriteString("UNIONPAY", "nsh2_rsa", "111111");
                    pfxPwd = "111111";
                }
            }
            if (string.IsNullOrEmpty(pfxPath))
            {
                pfxPath = Ini.ReadString("UNIONPAY", "nsh2_pfx", "");
                // The same default-and-write-back rule applies to both certificate paths; whether
                // the private-key path really exists is checked further down.
                if (string.IsNullOrEmpty(pfxPath))
                {
                    Ini.WriteString("UNIONPAY", "nsh2_pfx", @"C:\shanghu.pfx");
                    pfxPath = @"C:\shanghu.pfx";
                }
            }
            if (string.IsNullOrEmpty(cerPath))
            {
                cerPath = Ini.ReadString("UNIONPAY", "nsh2_cert", "");
                if (string.IsNullOrEmpty(cerPath))
                {
                    Ini.WriteString("UNIONPAY", "nsh2_cert", @"C:\pingtai.cer");
                    cerPath = @"C:\pingtai.cer";
                }
            }
            // The debug flag is read on every call. "1" points urlpay at the test gateway, and
            // nothing here switches it back, so the instance stays on the test address once set.
            if (Ini.ReadString("UNIONPAY", "nsh2_debug", "0") == "1")
            {
                urlpay = "https://intpay.wrcbtest.com/ifsp-payweb/SOA/txnAccept";
            }
            // Given the defaults above, only a missing merchant id can still be empty here; the
            // dialog then lets the user fill in all four values.
            if (string.IsNullOrEmpty(nsh2_merid) || string.IsNullOrEmpty(pfxPwd) || string.IsNullOrEmpty(pfxPath) || string.IsNullOrEmpty(cerPath))
            {
                string[] str_name = this.str_name;
                string[] str_ini = this.str_ini;
                Km_UnionPayMsgInfo frmInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frmInfo.ShowDialog();
                // All four values are reread from the ini, overwriting the in-memory ones, so
                // whatever was saved to the file while the dialog was open takes effect. If any is
                // still empty, the dialog's ReTurn text becomes the error message.
                nsh2_merid = Ini.ReadString("UNIONPAY", "nsh2_merid", "");
                pfxPwd = Ini.ReadString("UNIONPAY", "nsh2_rsa", "");
                pfxPath = Ini.ReadString("UNIONPAY", "nsh2_pfx", "");
                cerPath = Ini.ReadString("UNIONPAY", "nsh2_cert", "");
                if (string.IsNullOrEmpty(nsh2_merid) || string.IsNullOrEmpty(pfxPwd) || string.IsNullOrEmpty(pfxPath) || string.IsNullOrEmpty(cerPath))
                {
                    UnionPayParm.msg = frmInfo.ReTurn;
                    return false;
                }
            }
            // Only the private-key file is checked here; the public certificate is first loaded in
            // VerifySign, when a reply arrives.
            if (!File.Exists(pfxPath))
            {
                UnionPayParm.msg = string.Format("私钥证书文件路径{0}不存在！", pfxPath);
                return false;
            }
            try
            {
                // certId is the private certificate's serial number in decimal, sent as certId in
                // every request. A wrong password or unreadable file is reported through msg
                // instead of being thrown.
                var cert = CertHelper.getCertInfo(pfxPath, pfxPwd);
                nsh2_certid = cert.certId;
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = string.Format("获取证书ID错误{0}！", ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 消费交易  1007支付宝 1006微信
        /// </summary>
        /// <returns>消费交易</returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            // CheckSetting must run first: it fills nsh2_merid, nsh2_certid and the key paths that
            // CreateSign and the request below depend on.
            if (!CheckSetting())
            {
                return -1;
            }
            // 支付方式 扫码
            var frmPayway = new Km_UnionPaywayInfo("N");
            frmPayway.ShowDialog();
            // An empty code after Trim means the scan dialog was cancelled.
            string paycode = frmPayway.Returns.Trim();
            if(paycode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }
            // The wallet is chosen from the first two characters. For example, "28…" is in
            // codeAlipay and gives 1007/100701/"03", while "13…" is in codeWechat and gives
            // 1006/100601/"02"; any other prefix is rejected before anything is sent.
            string codePrefix = paycode.Length >= 2 ? paycode.Substring(0, 2) : paycode;
            string csTxnType = "", subTxnType = "", acctype = "";
            if(codeAlipay.Contains(codePrefix))
            {
                csTxnType = "1007";
                subTxnType = "100701";
                acctype = "03"; //1微信/2银联卡/3支付宝
            }
            else if(codeWechat.Contains(codePrefix))
            {
                csTxnType = "1006";
                subTxnType = "100601";
                acctype = "02";
            }
            else
            {
                UnionPayParm.msg = "付款码错误，仅支持微信、支付宝付款码支付！";
                return -1;
            }
            // The new order number is used both as txnOrderId and in the order body. On a pending
            // reply it is saved to payparm.OrderNo so that Pay_Search queries exactly this order.
            var js_orderid = GetUnionOrderNo();
            var termId = UnionPayParm.CashNo;
            if (string.IsNullOrEmpty(termId))
            {
                // A terminal id is always sent; without a cash register number, "99" is used.
                termId = "99";   //默认
            }
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("aesWay", "02");
            dict.Add("backEndUrl", "http://www.baidu.com");
            dict.Add("certId", nsh2_certid);
            dict.Add("encoding", "UTF-8");
            dict.Add("merId", nsh2_merid);
            dict.Add("sdkAppId", "1.0.1");
            dict.Add("signMethod", "01");
            dict.Add("txnAccType", acctype);
            // The amount is sent in hundredths as a whole number. Convert.ToInt32 rounds rather
            // than truncates, so 12.34 becomes 1234 even if the product is 1233.9999….
            dict.Add("txnAmt", Convert.ToInt32(UnionPayParm.SaleMoney * 100.0).ToString());
            dict.Add("txnAuthCode", paycode);
            dict.Add("txnCcyType", "156");
            dict.Add("txnOrderBody", "订单号:" + js_orderid);
            dict.Add("txnOrderId", js_orderid);
            // Local machine time in yyyyMMddHHmmss form, e.g. 20240105093007.
            dict.Add("txnOrderTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            dict.Add("txnSubType", subTxnType);
            dict.Add("txnType", csTxnType);
            dict.Add("version", "1.0.5");
            dict.Add("termId", termId);
            // The signature covers every entry added so far. signAture is added only after
            // signing, and CreateSign skips that key in any case.
            var sign = CreateSign(dict);
            dict.Add("signAture", sign);                //签名域
            var datastr = Json.ToJson(dict);
            Km_Log.WriteLog(datastr);
            // post returns "AuthByOper" only when the call failed after more than three seconds;
            // quicker failures throw out of this method.
            var respstr = post(urlpay, datastr);
            if(respstr == "AuthByOper")
            {
                return CheckOrderOverTime(js_orderid, "消费/SALE", "交易发生错误，请手工确认交易结果！");
            }
            // A missing or non-numeric respCode becomes 9999, which falls into the failure branch.
            var respns = Newtonsoft.Json.JsonConvert.DeserializeObject<NSH2_JS>(respstr);
            if(!int.TryParse(respns.respCode, out int iresp))
            {
                iresp = 9999;
            }
            // Code 0 counts as success only after the reply's signature checks out; CardNo then
            // receives the gateway's serial number.
            if (iresp == 0)
            {
                //验证签名、
                if (!VerifySign(respns))
                {
                    UnionPayParm.msg = "签名验证失败！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    UnionPayParm.CardNo = respns.respTxnSsn;
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }
            }
            else if (iresp > 0 && iresp <= 17)
            {
                // Codes 1 through 17 are treated as still in progress. The order number, type and
                // transaction codes are stored on payparm and 0 is returned, for a later
                // Pay_Search.
                payparm.OrderNo = js_orderid;
                payparm.PayType = NumPayType.Pay; //消费
                payparm.CodeType = csTxnType;
                payparm.ext1 = subTxnType;
                return 0;
            }
            else
            {
                // Every other code, including the 9999 fallback, is a final failure, and the
                // gateway's message is shown.
                UnionPayParm.msg = "交易失败！" + respns.respMsg;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="payparm">支付记录</param>
        /// <returns>查询</returns>
        public override int Pay_Search(PayParameter payparm)
        {
            // No CheckSetting call here, so nsh2_certid, nsh2_merid and pfxPath must come from an
            // earlier Pay_Detail or Return_Detail on this instance.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("encoding", "UTF-8");
            dict.Add("signMethod", "01");
            dict.Add("sdkAppId", "1.0.1");
            dict.Add("certId", nsh2_certid);
            dict.Add("txnType", "1009");            //查询交易
            dict.Add("txnSubType", "100900");
            dict.Add("merId", nsh2_merid);
            // The query is by this side's own order number, as stored on payparm when the earlier
            // request came back pending.
            dict.Add("origTxnOrderId", payparm.OrderNo);
            var sign = CreateSign(dict);
            dict.Add("signAture", sign);                //签名域
            var datastr = Json.ToJson(dict);
            var respstr = post(urlpay, datastr);
            // A slow failure of the query itself is reported as still pending (0) rather than as
            // an error.
            if(respstr == "AuthByOper")
            {
                return 0; //超时查询错误当作支付中            
            }
            var respns = Newtonsoft.Json.JsonConvert.DeserializeObject<NSH2_JS>(respstr);
            // The outcome comes from origRespCode, the original transaction's code, not from the
            // query's own respCode. It uses the same 0 / 1–17 / other split as Pay_Detail.
            if (!int.TryParse(respns.origRespCode, out int iresp))
            {
                iresp = 9999;
            }
            if (iresp == 0)
            {
                //验证签名、
                if (!VerifySign(respns))
                {
                    UnionPayParm.msg = "签名验证失败！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    // For a query, the serial number of the original transaction is taken from
                    // origRespTxnSsn.
                    UnionPayParm.CardNo = respns.origRespTxnSsn;
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }
            }
            else if (iresp > 0 && iresp <= 17)
            {
                return 0;
            }
            else
            {
                UnionPayParm.msg = "交易失败！" + respns.origRespMsg;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }
        /// <summary>
        /// 退货交易
        /// </summary>
        /// <returns>退货交易</returns>
        public override int Return_Detail(PayParameter payparm)
        {
            // Same precondition as a sale: the settings and certificate id must be loaded before
            // the request is built.
            if (!CheckSetting())
            {
                return -1;
            }
            UnionPayParm.RetType = "退货交易";
            //退货方式选择
            Km_UnionRetMemoBankForm RetMemoBankForm = new Km_UnionRetMemoBankForm(UnionPayParm);
            RetMemoBankForm.ShowDialog();
            // An empty Returns value means the refund dialog was cancelled.
            if (RetMemoBankForm.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            var orgTraceNo = RetMemoBankForm.OrgSerialNo;
            var orgauthid = RetMemoBankForm.OrgAuthId;
            var refNo = RetMemoBankForm.OrgReferNo;
            var js_orderid = GetUnionOrderNo();            
            var termId = UnionPayParm.CashNo;
            if (string.IsNullOrEmpty(termId))
                termId = "99";   //默认
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("encoding", "UTF-8");
            dict.Add("signMethod", "01");
            dict.Add("sdkAppId", "1.0.1");
            dict.Add("certId", nsh2_certid);
            dict.Add("txnType", "1008");            //退货
            dict.Add("txnSubType", "100800");
            dict.Add("aesWay", "02");
            dict.Add("merId", nsh2_merid);
            dict.Add("backEndUrl", "http://www.baidu.com");
            dict.Add("txnOrderId", js_orderid);
            dict.Add("txnOrderTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            // Only one original reference is sent, in this priority: serial number as
            // origRespTxnSsn, else auth id as origTxnOrderId, else the reference number as
            // origVoucherId, which is added even when empty.
            if (!string.IsNullOrEmpty(orgTraceNo))
            {
                dict.Add("origRespTxnSsn", orgTraceNo);
            }
            else if (!string.IsNullOrEmpty(orgauthid))
            {
                dict.Add("origTxnOrderId", orgauthid);
            }
            else
            {
                dict.Add("origVoucherId", refNo);
            }
            // The refund amount comes from UnionPayParm.SaleMoney and is converted exactly as in a
            // sale.
            dict.Add("txnAmt", Convert.ToInt32(UnionPayParm.SaleMoney * 100.0).ToString());
            dict.Add("txnOrderBody", "订单号:" + js_orderid);
            dict.Add("txnCcyType", "156");       //交易币种
            dict.Add("termId", termId);
            var sign = CreateSign(dict);
            dict.Add("signAture", sign);                //签名域
            var datastr = Json.ToJson(dict);
            var respstr = post(urlpay, datastr);
            if(respstr == "AuthByOper")
            {
                // A slow failure sends the new refund order number to the overtime handling, just
                // as a sale does.
                return CheckOrderOverTime(js_orderid, "退货/RETURN", "交易发生错误，请手工确认交易结果！");
            }
            var respns = Newtonsoft.Json.JsonConvert.DeserializeObject<NSH2_JS>(respstr);
            if (!int.TryParse(respns.respCode, out int iresp))
            {
                iresp = 9999;
            }
            if (iresp == 0)
            {
                //验证签名、
                if (!VerifySign(respns))
                {
                    UnionPayParm.msg = "签名验证失败！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    UnionPayParm.CardNo = respns.respTxnSsn;
                    UnionPayParm.msg = "交易成功！";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return 1;
                }
            }
            else if (iresp > 0 && iresp <= 17)
            {
                // A pending refund keeps its own new order number, so Return_Search later queries
                // the refund and not the original sale.
                payparm.OrderNo = js_orderid;
                payparm.PayType = NumPayType.Return;
                return 0;
            }
            else
            {
                UnionPayParm.msg = "交易失败！" + respns.respMsg;
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
        }
        /// <summary>
        /// 退货交易查询
        /// </summary>
        /// <returns>退货交易查询</returns>
        public override int Return_Search(PayParameter payparm)
        {
            // A refund query uses the same message and result decoding as a sale query;
            // payparm.OrderNo decides which order is checked.
            return Pay_Search(payparm);
        }
        /// <summary>
        /// Json签名
        /// </summary>
        /// <param name="dic">原数据集</param>
        /// <returns></returns>
        private string CreateSign(Dictionary<string, string> dic)
        {
            // Builds key=value pairs joined by '&' in key order; e.g. {b:"2", a:"1"} yields
            // "a=1&b=2".
            StringBuilder str = new StringBuilder();
            ArrayList akeys = new ArrayList(dic.Keys);
            // Ordinal comparison gives a byte-wise order that does not depend on the machine's
            // locale, e.g. "txnAccType" sorts before "txnAmt".
            akeys.Sort(StringComparer.Ordinal);
            foreach (string k in akeys)
            {
                string v = (string)dic[k];
                // A null value still yields its key, e.g. "a=&b=2".
                if (v == null) v = "";
                // signAture is left out, so a dictionary that already holds a signature produces
                // the same text as before signing.
                if ("signAture".CompareTo(k) != 0)
                {
                    str.Append(k + "=" + v + "&");
                }
            }
            string sign = str.ToString().TrimEnd('&');
            // The pfx file is reloaded on every call. pfxPwd is non-empty after CheckSetting, so
            // getCertInfo takes the private-key branch.
            var cert = CertHelper.getCertInfo(pfxPath, pfxPwd);
            return SecureHelper.Sign(cert, sign);
        }
        /// <summary>
        /// 验签
        /// </summary>
        /// <param name="resp">应答数据</param>
        /// <returns>true验签通过，false验签失败</returns>
        private bool VerifySign(NSH2_JS resp)
        {
            // A null password makes getCertInfo load the file as a public certificate.
            var cert = CertHelper.getCertInfo(cerPath, null);
            //检查证书编码是否一致
            if(cert.cert == null || resp.certId != cert.certId)
            {
                Km_Log.WriteLog("证书编码不一致，验签失败！");
                return false;
            }
            var signature = resp.signAture.Trim();
            // getdic includes only NSH2_JS properties with non-null values. A field missing from
            // the reply, or with no property on NSH2_JS, is not in the text, which is then built
            // exactly as CreateSign builds it.
            var dic = getdic(resp);
            ArrayList akeys = new ArrayList(dic.Keys);
            akeys.Sort(StringComparer.Ordinal);
            StringBuilder str = new StringBuilder();
			foreach (string k in akeys)
			{
				string v = (string)dic[k];
				if (v == null) v = "";
				if ("signAture".CompareTo(k) != 0)
				{
					str.Append(k + "=" + v + "&");
				}
			}
			string plaintext = str.ToString().TrimEnd('&');
            // A malformed base64 signature makes Validate throw, so this method can throw instead
            // of returning false.
            return SecureHelper.Validate(cert, plaintext, signature);
        }
        /// <summary>
        /// Https POST方法
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        private string post(string url, string postData)
        {
            // The start time drives the rule in the catch block that tells a slow failure from a
            // fast one.
            var dt1 = DateTime.Now;
            string result = "";
            Km_Log.WriteLog(string.Format("请求地址{0}\n发送报文{1}", urlpay, postData));
            try
            {
                // The protocol setting is process-wide and is set again before every request.
                ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var request = (System.Net.HttpWebRequest)WebRequest.Create(url);
                // Timeout is 10000 ms, which is well past the three-second mark used in the catch
                // block.
                request.Timeout = 10000;
                request.ContentType = "application/json";
                request.Accept = "application/json";
                request.Method = "POST";
                request.KeepAlive = false;
                var stream = request.GetRequestStream();
                var postBytes = Encoding.UTF8.GetBytes(postData);
                stream.Write(postBytes, 0, postBytes.Length);
                stream.Close();
                // The reply body is read as UTF-8. A non-success HTTP status makes GetResponse
                // throw a WebException, which is handled like any other failure.
                result = new StreamReader((request.GetResponse().GetResponseStream()), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception ee)
            {
                Km_Log.WriteLog("调用异常:" + ee.Message);
                // E.g. a timeout after 10 s yields "AuthByOper" for manual or query follow-up,
                // while a connection refused after 0.2 s is rethrown to the caller.
                if((DateTime.Now- dt1).TotalSeconds > 3)
                {
                    result = "AuthByOper";
                }
                else
                    throw ee;
            }
            Km_Log.WriteLog("返回内容:" + result);
            return result;
        }
        private Dictionary<string, string> getdic(object obj)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Public instance properties of the reply object are collected by name; every NSH2_JS
            // property is a string.
            var properties = (obj.GetType()).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var prop in properties)
            {
                var m = prop.GetGetMethod();
                if (m != null)
                {
                    if (m.IsPublic)
                    {
                        object value = m.Invoke(obj, new object[0]);
                        if (value != null)
                        {
                            // The property name becomes the key, so it must match the reply's
                            // field name exactly, letter case included, to rebuild the signed
                            // text.
                            dic.Add(prop.Name, value.ToString());
                        }
                    }
                }
            }
            return dic;
        }
        /// <summary>
        /// 证书加密及签名处理类
        /// </summary>
        internal static class SecureHelper
        {
            ///   <summary>
            ///   计算hash值再转成16进制小写
            ///   </summary>
            ///   <param name="signData"></param>
            ///   <returns></returns>
            static public string Sha1X16(string signData)
            {
                // Returns the SHA1 digest as 40 lowercase hex characters.
                string result = string.Empty;
                try
                {
                    SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                    byte[] signBytes = Encoding.UTF8.GetBytes(signData);
                    result = StringUtil.Byte2HexString(sha1.ComputeHash(signBytes));
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }
            /// <summary>
            /// 私钥证书签名
            /// </summary>
            /// <param name="certInfo"></param>
            /// <param name="signData"></param>
            /// <returns></returns>
            static public string Sign(Cert certInfo, string signData)
            {
                string result;
                try
                {
                    // The signature is not over the plain text itself. The plain text is hashed to
                    // lowercase hex, that hex text is hashed again, and this second digest is
                    // signed with PKCS#1 and SHA1.
                    string sha1str = Sha1X16(signData);
                    RSAPKCS1SignatureFormatter RSAFormatter = new RSAPKCS1SignatureFormatter();
                    SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                    byte[] signBytes = Encoding.UTF8.GetBytes(sha1str);
                    byte[] sha1Bytes = sha1.ComputeHash(signBytes);
                    // Needs a certificate loaded with its private key, i.e. through the pfx branch
                    // of getCertInfo.
                    RSAFormatter.SetKey(certInfo.cert.PrivateKey);
                    RSAFormatter.SetHashAlgorithm("SHA1");
                    byte[] resultBytes = RSAFormatter.CreateSignature(sha1Bytes);
                    result = Convert.ToBase64String(resultBytes);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }

            /// <summary>
            /// 公钥证书验签
            /// </summary>
            /// <param name="certInfo"></param>
            /// <param name="signData"></param>
            /// <param name="signAture"></param>
            /// <returns></returns>
            static public bool Validate(Cert certInfo, string signData, string signAture)
            {
                bool result = false;
                try
                {
                    // This mirrors Sign: VerifyData hashes signBytes with SHA1 itself, so passing
                    // the hex text, not a digest, reproduces the digest that Sign created.
                    string sha1str = Sha1X16(signData);
                    byte[] signBytes = Encoding.UTF8.GetBytes(sha1str);
                    byte[] byteSign = Convert.FromBase64String(signAture);
                    RSACryptoServiceProvider RSAProvider = new RSACryptoServiceProvider();
                    // The public key is copied through its XML form into a new provider used only
                    // for this check.
                    RSAProvider.FromXmlString(certInfo.cert.PublicKey.Key.ToXmlString(false));
                    HashAlgorithm halg = new SHA1CryptoServiceProvider();
                    result = RSAProvider.VerifyData(signBytes, halg, byteSign);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }

            /// <summary>
            /// 公钥加密
            /// </summary>
            /// <param name="certInfo"></param>
            /// <param name="dataString"></param>
            /// <returns></returns>
            static public string Encrypt(Cert certInfo, string dataString)
            {
                try
                {
                    byte[] DataToEncrypt = Encoding.UTF8.GetBytes(dataString);
                    // false selects PKCS#1 v1.5 padding instead of OAEP; any failure returns null
                    // instead of throwing.
                    return Convert.ToBase64String(certInfo.key.Encrypt(DataToEncrypt, false));
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            ///  私钥解密
            /// </summary>
            /// <param name="certInfo"></param>
            /// <param name="dataString"></param>
            /// <returns></returns>
            static public string Decrypt(Cert certInfo, string dataString)
            {
                try
                {
                    byte[] DataToEncrypt = Convert.FromBase64String(dataString);
                    // Needs the private key in certInfo.key; a wrong key or bad base64 returns
                    // null.
                    byte[] dataByte = (certInfo.key).Decrypt(DataToEncrypt, false);
                    return Encoding.UTF8.GetString(dataByte);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 通用转换方法类
        /// </summary>
        class StringUtil
        {
            /// <summary>
            /// byte[]转换成字符串
            /// </summary>
            /// <param name="byteArray"></param>
            /// <returns></returns>
            public static String Byte2String(byte[] byteArray)
            {
                String strOut = String.Empty;
                // A null array gives an empty string.
                if (null != byteArray)
                    strOut = Encoding.UTF8.GetString(byteArray);
                return strOut;
            }

            /// <summary>
            /// byte[]转换成十六进制小写字符串
            /// </summary>
            /// <param name="byteArray"></param>
            /// <returns></returns>
            public static String Byte2HexString(byte[] byteArray)
            {
                String strOut = String.Empty;
                if (null != byteArray)
                    strOut = BitConverter.ToString(byteArray).Replace("-", "");
                return strOut.ToLowerInvariant();
            }

            /// <summary>
            /// 字符串转换成byte[]
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static byte[] String2Byte(String str)
            {
                byte[] bytOut = null;
                if (null != str)
                    bytOut = Encoding.UTF8.GetBytes(str);
                return bytOut;
            }

            /// <summary>
            /// 十六进制小写字符串换成byte[]
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static byte[] HexString2Byte(String str)
            {
                // Two characters make one byte, so odd lengths are rejected; e.g. "0a1F" gives
                // {0x0A, 0x1F}.
                if (0 != str.Length % 2)
                    throw new ArgumentException("无效的16进制字符参数:" + str);
                byte[] data = new byte[str.Length / 2];
                for (int index = 0; index < data.Length; ++index)
                {
                    String sub = str.Substring(index * 2, 2);
                    // A pair that is not hex makes Byte.Parse throw a FormatException.
                    data[index] = Byte.Parse(sub, NumberStyles.HexNumber,
                            CultureInfo.InvariantCulture);
                }
                return data;
            }

            /// <summary>
            /// Httpreq转换为map
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            public static Dictionary<String, String> HttpString2Map(String str)
            {
                return parseQString(str, Encoding.UTF8);
            }

            /// <summary>
            /// 解析http请求元素
            /// </summary>
            /// <param name="str"></param>
            /// <param name="encoding"></param>
            /// <returns></returns>
            public static Dictionary<String, String> parseQString(String str, Encoding encoding)
            {
                // Splits "k=v&k=v" text into a dictionary, keeping {…} and […] spans whole. E.g.
                // "a=1&b={x=1&y=2}&c" gives a:"1", b:"{x=1&y=2}", c:"".
                Dictionary<String, String> sray = new Dictionary<string, string>();
                int len = str.Length;
                StringBuilder temp = new StringBuilder();
                char ch;
                String key = null;
                bool isKey = true;
                bool isOpen = false;
                char openName = '\u0000';

                for (int i = 0; i < len; i++)
                {
                    ch = str[i];
                    // Inside a span, every character is copied verbatim. Braces are not counted,
                    // so the first matching closer ends the span.
                    if (isOpen)
                    {
                        if (ch == openName)
                        {
                            isOpen = false;
                        }
                        temp.Append(ch); continue;
                    }
                    if (ch == '{')
                    {
                        isOpen = true;
                        openName = '}';
                        temp.Append(ch);
                    }
                    else if (ch == '[')
                    {
                        isOpen = true;
                        openName = ']';
                        temp.Append(ch);
                    }
                    else if (isKey && ch == '=')
                    {
                        key = temp.ToString();
                        temp = new StringBuilder();
                        isKey = false;
                    }
                    else if (ch == '&' && !isOpen)
                    {
                        putKeyValueToDictionary(temp, isKey, key, sray, encoding);
                        temp = new StringBuilder();
                        isKey = true;
                    }
                    else
                    {
                        temp.Append(ch);
                    }

                }
                // Flushes the last pair, since no '&' follows it.
                if (key != null)
                {
                    putKeyValueToDictionary(temp, isKey, key, sray, encoding);
                }
                return sray;

            }

            private static void putKeyValueToDictionary(StringBuilder temp,
               bool isKey, string key, Dictionary<string, string> Dictionary,
               Encoding encoding)
            {
                // isKey still true means no '=' was seen, so the text is a bare key with an empty
                // value; an empty key throws.
                if (isKey)
                {
                    key = temp.ToString();
                    if (key.Length == 0)
                    {
                        throw new Exception("QString format illegal");
                    }
                    Dictionary[key] = "";
                }
                else
                {
                    if (key.Length == 0)
                    {
                        throw new Exception("QString format illegal");
                    }
                    // Repeated keys overwrite earlier ones, so the last value wins.
                    Dictionary[key] = temp.ToString();
                }
            }
        }
        internal class Cert
        {
            /// <summary>
            /// Filled only by CertHelper.getCertInfo. key is the private key for a pfx file and the
            /// public key for a cer file, and certId is the decimal serial number.
            /// </summary>
            public X509Certificate2 cert;
            public string certId;
            public RSACryptoServiceProvider key;
        }
        /**
        * System.Security.Cryptography.X509Certificates.X509Certificate2
        */
        internal static class CertHelper
        {
            /// <summary>
            /// 获取证书
            /// </summary>
            /// <param name="certPath"></param>
            /// <param name="certPwd"></param>
            /// <returns></returns>
            static public Cert getCertInfo(string certPath,string certPwd)
            {

                Cert cert = new Cert();
                try
                {

                    // The password decides the branch: non-empty loads a pfx with its private key,
                    // while null or empty loads a public-only certificate.
                    if (certPwd != null && certPwd.Length > 0)
                    {
                        //私钥证书
                        cert.cert = new X509Certificate2(certPath, certPwd, X509KeyStorageFlags.Exportable);
                        cert.key = (RSACryptoServiceProvider)cert.cert.PrivateKey;
                        // The hex serial number becomes a decimal string, e.g. serial "3B9ACA01"
                        // gives certId "1000000001".
                        cert.certId = BigNum.ToDecimalStr(BigNum.ConvertFromHex(cert.cert.SerialNumber));
                    }
                    else
                    {
                        //公钥证书
                        cert.cert = new X509Certificate2(certPath);
                        cert.key = (RSACryptoServiceProvider)cert.cert.PublicKey.Key;
                        cert.certId = BigNum.ToDecimalStr(BigNum.ConvertFromHex(cert.cert.SerialNumber));
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return cert;
            }
        }
        /// <summary>
        /// 大数进制转换
        /// </summary>
        class BigNum
        {
            /// <summary>
            /// Mod multiplies by these entries; with only 16 of them, a number may have at most 16
            /// words, i.e. 128 hex digits.
            /// </summary>
            private static readonly UInt64[] baseMod = new ulong[16] { 1, 294967296, 709551616, 543950336, 768211456, 932542976, 34512896, 610249216, 129639936, 375533056, 86936576, 746218496, 990306816, 725889536, 628614656, 306290176 };
            private static readonly Char[] trimZero = new Char[] { '0' };
            /// <summary>
            /// base32 is 2^32, the value of one word; base32_10 is 10^9, the size of one decimal
            /// output group.
            /// </summary>
            private const UInt64 base32 = 4294967296;
            private const UInt64 base32_10 = 1000000000;
            /// <summary>
            /// Eight hex digits fill one 32-bit word.
            /// </summary>
            private const int wLen = 8;

            /// <summary>
            /// 16进制字符串-->大数
            /// </summary>
            /// <param name="s">16进制字符串</param>
            /// <returns>大数</returns>
            public static UInt64[] ConvertFromHex(String s)
            {
                // Cuts 8-digit words from the right, putting the most significant at index 0. E.g.
                // "1234567890" gives [0x12, 0x34567890], and an empty string gives [0].
                int len = s.Length;
                int start = len - wLen;
                int arrayLen = (len - 1) / wLen + 1;
                UInt64[] lArry = new UInt64[arrayLen]; int i = arrayLen - 1;
                for (; start >= 0; start = start - wLen)
                {
                    String sub = s.Substring(start, wLen);
                    lArry[i] = Convert.ToUInt64(sub, 16);
                    i--;
                }
                // Any leftover of fewer than 8 digits at the front becomes word 0.
                if (start > -wLen)
                {
                    lArry[0] = Convert.ToUInt64(s.Substring(0, start + wLen), 16);
                }
                return lArry;
            }

            /// <summary>
            /// 大数-->10进制字符串
            /// </summary>
            /// <param name="ll">大数</param>
            /// <returns>10进制字符串</returns>
            public static String ToDecimalStr(UInt64[] ll)
            {
                StringBuilder sb = new StringBuilder();
                List<string> lst = new List<string>();

                // Repeatedly takes the remainder mod 10^9 and divides by 10^9, collecting
                // nine-digit groups from least to most significant. Div drops leading zero words,
                // so the loop ends once the number reaches zero.
                while (ll.Length != 0 && ll[0] != 0)
                {
                    ulong r = Mod(ll);
                    ll = Div(ll);

                    // D9 keeps the zeros inside a group. For 1000000001, both groups are
                    // "000000001", which join to "000000001000000001" and trim to "1000000001".
                    lst.Add(r.ToString("D9"));
                }

                for (int i = lst.Count - 1; i >= 0; i--)
                {
                    sb.Append(lst[i]);
                }
                // A zero value never enters the loop and returns "0".
                return sb.Length == 0 ? "0" : sb.ToString().TrimStart(trimZero);
            }

            /// <summary>
            /// Long division by 10^9 from the most significant word down, with each remainder
            /// carried into the next word.
            /// </summary>
            private static UInt64[] Div(UInt64[] ll)
            {
                List<UInt64> ret = new List<UInt64>();
                int Ub = ll.GetUpperBound(0);
                int i = 0;
                UInt64 a = 0, r = 0;
                bool isFirst = true;
                for (; i <= Ub; ++i)
                {
                    UInt64 l = ll[i] + a;

                    a = l % BigNum.base32_10;
                    r = l / BigNum.base32_10;
                    // Leading zero quotients are skipped, so the result starts with a non-zero
                    // word or is empty.
                    if (!isFirst || r != 0)
                    {
                        ret.Add(r);
                        isFirst = false;
                    }

                    // The carry is below 10^9 before being multiplied by 2^32, so the sum with the
                    // next word stays within UInt64.
                    a *= BigNum.base32;
                }
                return ret.ToArray();
            }

            private static UInt64 Mod(UInt64[] ll)
            {
                int Ub = ll.GetUpperBound(0);
                int i = 0;
                // Computes the number mod 10^9: the last word contributes its remainder directly.
                UInt64 res = 0, bitMod = ll[Ub] % BigNum.base32_10;
                for (; i < Ub; ++i)
                {
                    res = ll[i] % BigNum.base32_10;
                    // Every higher word's remainder is multiplied by the table entry for its
                    // distance from the end, reduced mod 10^9 and added.
                    res *= BigNum.GetBaseMod(Ub - i); res %= BigNum.base32_10; bitMod += res;
                }
                return bitMod % BigNum.base32_10;
            }

            /// <summary>
            /// 取10^n%base_10
            /// </summary>
            /// <param name="pow"></param>
            /// <returns></returns>
            private static UInt64 GetBaseMod(int pow)
            {
                // pow runs from 1 up to the last index, so it must stay within the table's 16
                // entries.
                return baseMod[pow];
            }

        }
        /// <summary>
        /// 返回Json转换类
        /// </summary>
        public class NSH2_JS
        {
            /// <summary>
            /// 应答码
            /// </summary>
            public string respCode { get; set; }
            /// <summary>
            /// 应答码描述信息
            /// </summary>
            public string respMsg { get; set; }
            /// <summary>
            /// 签名算法
            /// </summary>
            public string signMethod { get; set; }
            /// <summary>
            /// 签名证书序列号
            /// </summary>
            public string certId { get; set; }
            /// <summary>
            /// 签名域
            /// </summary>
            public string signAture { get; set; }
            /// <summary>
            /// 平台发出的交易流水号
            /// </summary>
            public string txnOrderId { get; set; }
            /// <summary>
            /// 平台交易流水时间
            /// </summary>
            public string txnOrderTime { get; set; }
            /// <summary>
            /// 网联交易流水号
            /// </summary>
            public string respTxnSsn { get; set; }
            /// <summary>
            /// 网联交易时间
            /// </summary>
            public string respTxnTime { get; set; }
            /// <summary>
            /// 支付凭证号
            /// </summary>
            public string voucherId { get; set; }
            /// <summary>
            /// 指令附加第三方支付暗文数据
            /// </summary>
            public string txnTokenPayData { get; set; }
            /// <summary>
            /// 预支付订单号
            /// </summary>
            public string prepayId { get; set; }
            /// <summary>
            /// 微信/支付宝二维码地址
            /// </summary>
            public string codeUrl { get; set; }
            /// <summary>
            /// 交易绑定码
            /// </summary>
            public string txnBindCode { get; set; }
            /// <summary>
            /// 清算金额
            /// </summary>
            public string settleAmt { get; set; }
            /// <summary>
            /// 清算币种
            /// </summary>
            public string settleCcyType { get; set; }
            /// <summary>
            /// 清算日期
            /// </summary>
            public string settleDate { get; set; }
            /// <summary>
            /// 绑定关系ID
            /// </summary>
            public string tokenBindId { get; set; }
            /// <summary>
            /// 绑定状态
            /// </summary>
            public string bindStatus { get; set; }
            /// <summary>
            /// 用户信息串
            /// </summary>
            public string listCustomerInfo { get; set; }
            /// <summary>
            /// 原交易应答码
            /// </summary>
            public string origRespCode { get; set; }
            /// <summary>
            /// 原交易应答码描述
            /// </summary>
            public string origRespMsg { get; set; }
            /// <summary>
            /// 原交易平台订单号
            /// </summary>
            public string origTxnOrderId { get; set; }
            /// <summary>
            /// 原订单发生时间
            /// </summary>
            public string origTxnOrderTime { get; set; }
            /// <summary>
            /// 原交易的网联流水号
            /// </summary>
            public string origRespTxnSsn { get; set; }
            /// <summary>
            /// 原交易的网联交易时间
            /// </summary>
            public string origRespTxnTime { get; set; }
            /// <summary>
            /// 原交易支付凭证号
            /// </summary>
            public string origVoucherId { get; set; }
            /// <summary>
            /// 原清算金额
            /// </summary>
            public string origSettleAmt { get; set; }
            /// <summary>
            /// 原清算币种
            /// </summary>
            public string origSettleCcyType { get; set; }
            /// <summary>
            /// 原清算日期
            /// </summary>
            public string origSettleDate { get; set; }
            /// <summary>
            /// 账单信息
            /// </summary>
            public string listBillInfo { get; set; }
            /// <summary>
            /// 处理结果信息
            /// </summary>
            public string respData { get; set; }
        }
    }
}

/*
 * Implements one payment-provider plugin on top of Km_UnionPayClass that runs barcode sales and
 * refunds against a bank aggregate-payment JSON API over HTTPS. UnionPay_Sale and UnionPay_Return
 * check the licence level, load credentials through checksetting, ask the cashier for input in a
 * dialog, and build a biz_content JSON. That JSON is RSA-SHA256 signed by Encrypt and posted by
 * SendDataByPost, which adds an MD5 header signature. A clear answer is handled at once. An
 * unclear answer or a late network failure goes to a polling query and then to manual cashier
 * confirmation in CheckOrder. Results reach the caller through the shared UnionPayParm object
 * (msg, PrintFile, CardNo) and an int code of 1 or -1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the sale and return entry points of Km_UnionPayClass and fills the inherited
    /// UnionPayParm, str_name and str_ini members. The credential fields are empty until
    /// checksetting runs, so Encrypt, VerifyData and SendDataByPost are only meaningful after it.
    /// </summary>
    public class Km_UnionPaypol:Km_UnionPayClass
    {
        public static string UnionType = "POL:招商银行聚合支付接口5*Km_UnionPaypol";
        /// <summary>
        /// IniFileStr is handed to the settings dialog and Ini reads the same file. Both paths are
        /// fixed from the working directory at construction, so a later directory change does not
        /// move them.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Slip file written by WritePrintFile with FileMode.Create, so each successful or manually
        /// confirmed transaction overwrites the previous slip.
        /// </summary>
        private string path = Environment.CurrentDirectory + "\\kmprintfile.txt";

        /// <summary>
        /// Reset at the start of every SendDataByPost call and read only in its catch block, to
        /// measure how long the failed request ran.
        /// </summary>
        DateTime dt_request = System.DateTime.Now;//调用接口验证授权的时间
        /// <summary>
        /// The six credential fields below stay empty until checksetting reads them from the
        /// UNIONPAY section. An empty string means "not loaded yet", and checksetting refills only
        /// the empty ones.
        /// </summary>
        private string _appid = "";
        private string _appsecret = "";
        private string _sm2pri = "";
        private string _merid = "";
        private string _sm2pub = "";
        private string pol_userid = "";
        /// <summary>
        /// 生产
        /// </summary>
        private string _urlpay = "https://api.cmbchina.com/polypay/v1.0/mchorders/pay";
        /// <summary>
        /// These three endpoints, together with _urlpay above, are replaced by checksetting with
        /// test-host addresses when pol_debug is "1". Nothing switches them back for the lifetime
        /// of the instance.
        /// </summary>
        private string _urlpayquery = "https://api.cmbchina.com/polypay/v1.0/mchorders/orderquery";
        private string _urlreturn = "https://api.cmbchina.com/polypay/v1.0/mchorders/refund";
        private string _urlreturnquery = "https://api.cmbchina.com/polypay/v1.0/mchorders/refundquery";

        /// <summary>
        /// str_name and str_ini are parallel arrays: the label at index i describes the ini key at
        /// index i in the settings dialog. A new setting must be added at the same position in
        /// both, and the key must match what checksetting reads.
        /// </summary>
        public Km_UnionPaypol()
        {
            str_name = new string[] { "APP ID", "APP SECRET", "商户号", "商户RSA私钥", "银行RSA公钥", "收银员编码" };
            str_ini = new string[] { "pol_appid", "pol_appsecret", "pol_merid", "pol_rsasecret", "pol_rsapub", "pol_userid" };
        }
        /// <summary>
        /// Sale flow: gate, settings, scan dialog, signed pay request, then direct decision,
        /// polling via payquery, or manual confirmation via CheckOrder. Returns 1 on success and -1
        /// on failure or cancel, with the reason in UnionPayParm.msg.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            // Int32.Parse throws on a null or non-numeric MobilePay. Any value below 5 is rejected
            // before a dialog is shown or a request is sent.
            if (Int32.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string errmsg;
            // Must run before Encrypt and SendDataByPost, because those read _sm2pri, _appid and
            // _appsecret, which are empty until loaded here.
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg; return -1;
            }
            Km_UnionPaywayInfo quitYNForm1 = new Km_UnionPaywayInfo("N");
            quitYNForm1.ShowDialog();
            // The dialog's trimmed Returns text is used as the buyer's authCode. An empty result
            // is treated as cancellation and nothing is sent.
            string pol_barcode = quitYNForm1.Returns.Trim();
            if (pol_barcode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！"; return -1;
            }
            // The same orderno is later passed to payquery, so any follow-up query asks about
            // exactly this order.
            string orderno = GetUnionOrderNo();
           string deviceid = UnionPayParm.PosNo;
            // Falls back to the fixed terminal id "9999" when the POS number is null or empty.
            if (string.IsNullOrEmpty(deviceid))
                deviceid = "9999";
            pol_Root root = new pol_Root();
            pol_Biz_contentpay pol_cpay = new pol_Biz_contentpay();
            root.encoding = "UTF-8";
            root.version = "0.0.1";
            root.signMethod = "01";
            pol_cpay.merId = _merid;
            pol_cpay.orderId = orderno;
            pol_cpay.authCode = pol_barcode;
            pol_cpay.userId = pol_userid;
            pol_cpay.termId = deviceid;
            pol_cpay.notifyUrl = "http://wlhost1.paas.cmbchina.cn/mch_notify/api/notify";
            // The amount is sent as a whole number of minor units. For example, SaleMoney 12.34
            // becomes "1234". A fractional product is rounded by Convert.ToInt32, not truncated.
            pol_cpay.txnAmt = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
            pol_cpay.currencyCode = "156";//156：CNY
            pol_cpay.tradeScene = "OFFLINE";
            // ConvertJson drops null properties, so the refund-only fields origOrderId,
            // origCmbOrderId and refundAmt are absent from a pay request.
            string biz_content = ConvertJson(pol_cpay);
            // The signature covers exactly these four envelope values. The server-side check only
            // matches if the posted root carries the same strings, which is why root.biz_content
            // is set to the identical biz_content string.
            Dictionary<string, string> dic_parm = new Dictionary<string, string>();
            dic_parm.Add("version", root.version);
            dic_parm.Add("encoding", root.encoding);
            dic_parm.Add("signMethod", root.signMethod);
            dic_parm.Add("biz_content", biz_content);
            root.sign = Encrypt(dic_parm);
            root.biz_content = biz_content;
            string s_param = ConvertJson(root);
            // The "AuthByOper" sentinel means the request failed after more than 3 seconds, so the
            // outcome is unknown and is resolved by polling. A failure within 3 seconds is
            // rethrown by SendDataByPost and leaves this method as an exception.
            string result = SendDataByPost(_urlpay, s_param, root.sign);
            if (result == "AuthByOper")
            {
                return payquery(orderno, pol_userid);
            }
            // The envelope's biz_content is itself a JSON string, so it is deserialized a second
            // time. When it is missing, the empty default object leaves tradeState null and
            // neither the "S" nor the "F" case can match.
            pol_Root_ret root_ret = JsonConvert.DeserializeObject<pol_Root_ret>(result);
            pol_Biz_contentret pol_cpayret = new pol_Biz_contentret();
            if (!string.IsNullOrEmpty(root_ret.biz_content))
            {
                pol_cpayret = JsonConvert.DeserializeObject<pol_Biz_contentret>(root_ret.biz_content);
            }
            //判断支付状态
            if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "SUCCESS"
                && pol_cpayret.tradeState == "S")
            {
                // The response signature is checked only once the state reads S. A verification
                // failure turns an apparently paid order into a -1 result.
                if (!VerifyData(result))
                {
                    UnionPayParm.msg = "消费失败：签名验证不通过，请检查！";
                    Km_Log.WriteLog("消费失败：签名验证不通过，请检查！");

                    return -1;
                }
                UnionPayParm.msg = "消费成功"; Km_Log.WriteLog("UnionPay_sale 消费成功！");
                // Writes the slip with the local order number and the bank's cmbOrderId, then
                // exposes the file path only if the file exists.
                WritePrintFile(orderno, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "消费/SALE", pol_cpayret.cmbOrderId);
                if (File.Exists(path))
                    UnionPayParm.PrintFile = path;
                // CardNo carries the bank-side order id so the caller can store it, for example
                // for a later refund by origCmbOrderId.
                UnionPayParm.CardNo = pol_cpayret.cmbOrderId;
                return 1;
            }
            else if (root_ret.returnCode != "SUCCESS" || (root_ret.returnCode ==
                "SUCCESS" && root_ret.respCode == "SUCCESS" && pol_cpayret.tradeState == "F"))
            {
                // Any envelope returnCode other than SUCCESS fails at once, as does an explicit
                // tradeState F. The message is built from errCode and respMsg.
                UnionPayParm.msg = "消费失败:" + root_ret.errCode + " " + root_ret.respMsg;
                Km_Log.WriteLog("UnionPay_sale 消费失败！" + UnionPayParm.msg);
                return -1;
            }
            // Everything else falls through to polling: for example, returnCode SUCCESS with a
            // respCode other than SUCCESS, or a tradeState that is neither S nor F.
            return payquery(orderno, pol_userid);
        }
        /// <summary>
        /// Polls the order-query endpoint for orderno until a final S or F state, a 15-attempt
        /// limit or a 60-second limit. When it runs out, it hands the decision to the cashier
        /// through CheckOrder.
        /// </summary>
        private int payquery(string orderno, string userid)
        {
            pol_Root root = new pol_Root();
            pol_Biz_contentpay pol_cpay = new pol_Biz_contentpay();
            // Only userId, merId and orderId are set. Every other property is null and is
            // therefore left out of the JSON by ConvertJson.
            pol_cpay.userId = userid;
            pol_cpay.merId = _merid;
            pol_cpay.orderId = orderno;
            root.version = "0.0.1";
            root.encoding = "UTF-8";
            root.signMethod = "01";
            string biz_content = ConvertJson(pol_cpay);
            Dictionary<string, string> dic_parm = new Dictionary<string, string>();
            dic_parm.Add("version", root.version);
            dic_parm.Add("encoding", root.encoding);
            dic_parm.Add("signMethod", root.signMethod);
            dic_parm.Add("biz_content", biz_content);
            // The signature and body do not change between attempts, so they are computed once.
            // Each SendDataByPost call still recomputes the timestamp and apisign headers.
            root.sign = Encrypt(dic_parm);
            root.biz_content = biz_content;
            DateTime dt1 = System.DateTime.Now;
            try
            {
                Km_PayLoading.StartLoading();
                // Two limits apply and the first one reached wins: 15 iterations, or more than 60
                // seconds since dt1, checked at the top of each iteration. Each iteration waits
                // Km_PayLoading.Sleep(2) before querying.
                for (int i = 0; i < 15; i++)
                {
                    TimeSpan s = DateTime.Now - dt1;
                    if (s.TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(2);
                    string s_queryparm = ConvertJson(root);
                    string sr_queryparm;
                    try
                    {
                        // A failed query is logged and the loop moves on, using up one of the 15
                        // attempts instead of aborting the poll.
                        sr_queryparm = SendDataByPost(_urlpayquery, s_queryparm, root.sign);
                    }
                    catch (Exception qex)
                    {
                        Km_Log.WriteLog("payquery 查询异常：" + qex.Message);
                        continue;
                    }
                    // A slow failure inside SendDataByPost also returns the sentinel, which here
                    // only means "try again".
                    if (sr_queryparm == "AuthByOper")
                        continue;
                    pol_Root_ret root_ret = JsonConvert.DeserializeObject<pol_Root_ret>(sr_queryparm);
                    pol_Biz_contentret pol_cpayret = new pol_Biz_contentret();
                    if (!string.IsNullOrEmpty(root_ret.biz_content))
                    {
                        pol_cpayret = JsonConvert.DeserializeObject<pol_Biz_contentret>(root_ret.biz_content);
                    }
                    //判断支付状态
                    if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "SUCCESS"
                        && pol_cpayret.tradeState == "S")
                    {
                        // The loading indicator is closed before verification, so a verification
                        // failure message is not shown behind it.
                        Km_PayLoading.EndLoading();
                        if (!VerifyData(sr_queryparm))
                        {
                            UnionPayParm.msg = "消费失败：报文验签失败，请检查！";
                            Km_Log.WriteLog("payquery 报文验签失败！");
                            return -1;
                        }
                        UnionPayParm.msg = "消费成功"; Km_Log.WriteLog("payquery 消费成功！");
                        WritePrintFile(orderno, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "消费/SALE", pol_cpayret.cmbOrderId);
                        if (File.Exists(path))
                            UnionPayParm.PrintFile = path;
                        UnionPayParm.CardNo = pol_cpayret.cmbOrderId;
                        return 1;
                    }
                    else if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "SUCCESS"
                    && pol_cpayret.tradeState == "F")
                    {
                        // Unlike UnionPay_Sale, a response whose returnCode is not SUCCESS does
                        // not end the poll here. Only an explicit tradeState F fails; every other
                        // answer keeps polling.
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "消费失败:" + root_ret.errCode + " " + root_ret.respMsg;
                        Km_Log.WriteLog("payquery 消费失败！" + UnionPayParm.msg);
                        return -1;
                    }

                }
                Km_PayLoading.EndLoading();
                // Reached when either limit ran out without a final state. The cashier's
                // confirmation decides between 1 and -1.
                return CheckOrder(orderno, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                throw ex;
            }
        }
        /// <summary>
        /// Refund flow, parallel to UnionPay_Sale: gate, settings, original-order dialog, signed
        /// refund request, then direct decision, returnquery polling, or manual confirmation.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            if (Int32.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string errmsg;
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg; return -1;
            }
            // RetType is set before the dialog is created, because the dialog receives
            // UnionPayParm. An empty Returns from the dialog means the cashier cancelled.
            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm forms = new Km_UnionRetMemoBankForm(UnionPayParm);
            forms.ShowDialog();
            if (forms.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            string org_orderno = forms.OrgSerialNo;
            string org_authid = forms.OrgAuthId;

            // A fresh order number identifies the refund itself. The original sale is referenced
            // separately through origOrderId or origCmbOrderId.
            string orderno = GetUnionOrderNo();//产生订单编号

            pol_Root root = new pol_Root();
            pol_Biz_contentpay pol_cpay = new pol_Biz_contentpay();
            Dictionary<string, string> dic_parm = new Dictionary<string, string>();

            root.encoding = "UTF-8";
            root.version = "0.0.1";
            root.signMethod = "01";
            pol_cpay.merId= _merid;
           pol_cpay.orderId= orderno;
            pol_cpay.userId = pol_userid;
            // The merchant's original order number takes precedence. The bank-side id is sent only
            // when OrgSerialNo is null or empty, so exactly one of the two references is present
            // in the JSON.
            if (!string.IsNullOrEmpty(org_orderno))
            {
                pol_cpay.origOrderId= org_orderno;
            }
            else
            {
                pol_cpay.origCmbOrderId = org_authid;
            }
            // txnAmt and refundAmt are both derived from the same SaleMoney, using the same
            // minor-unit conversion as the sale (12.34 becomes "1234").
            pol_cpay.txnAmt = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
            pol_cpay.refundAmt = Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString();
            string biz_content = ConvertJson(pol_cpay);
            dic_parm.Add("version", root.version);
            dic_parm.Add("encoding", root.encoding);
            dic_parm.Add("signMethod", root.signMethod);
            dic_parm.Add("biz_content", biz_content);
            root.sign = Encrypt(dic_parm);
            root.biz_content = biz_content;
            string s_param = ConvertJson(root);
            string result = SendDataByPost(_urlreturn, s_param, root.sign);
            if (result == "AuthByOper")
            {
                return returnquery(orderno, pol_userid);
            }

            pol_Root_ret root_ret = JsonConvert.DeserializeObject<pol_Root_ret>(result);
            pol_Biz_contentret pol_cpayret = new pol_Biz_contentret();
            if (!string.IsNullOrEmpty(root_ret.biz_content))
            {
                pol_cpayret = JsonConvert.DeserializeObject<pol_Biz_contentret>(root_ret.biz_content);
            }
            //判断支付状态
            if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "SUCCESS"
                && pol_cpayret.tradeState == "S")
            {
                // As in the sale, the response signature is verified only after the state reads S.
                if (!VerifyData(result))
                {
                    UnionPayParm.msg = "退货失败：签名验证不通过，请检查！";
                    Km_Log.WriteLog("退货失败：签名验证不通过，请检查！");
                    return -1;
                }
                UnionPayParm.msg = "退货成功"; Km_Log.WriteLog("UnionPay_Return 退货成功！");
                WritePrintFile(orderno, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "退货/RETURN", pol_cpayret.cmbOrderId);
                if (File.Exists(path))
                    UnionPayParm.PrintFile = path;
                UnionPayParm.CardNo = pol_cpayret.cmbOrderId;
                return 1;
            }
            else if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "FAIL"
               && (root_ret.errCode == "MCH_EXSRFN_AMOUNT_LESS" || root_ret.errCode == "MCH_FORWARD_AMOUNT_LESS"
               || root_ret.errCode == "SUBMCH_FORWARD_AMOUNT_LESS" || root_ret.errCode == "SERVMCH_FORWARD_AMOUNT_LESS"
               || root_ret.errCode == "SERVMCH_FORWARD_AMOUNT_LESS"))
            {
                // Envelope SUCCESS with respCode FAIL and one of these amount-related errCodes
                // ends the refund at once. A FAIL with any other errCode goes on to returnquery
                // polling.
                UnionPayParm.msg = "退货失败" + root_ret.errCode + root_ret.respMsg;
                Km_Log.WriteLog("UnionPay_Return 退货失败！" + UnionPayParm.msg);
                return -1;
            }
            else if (root_ret.returnCode != "SUCCESS" || (root_ret.returnCode ==
                "SUCCESS" && root_ret.respCode == "SUCCESS" && pol_cpayret.tradeState == "F"))
            {
                // returnCode other than SUCCESS, or an explicit tradeState F, is a direct refund
                // failure.
                UnionPayParm.msg = "退货失败" + root_ret.errCode + root_ret.respMsg;
                Km_Log.WriteLog("UnionPay_Return 退货失败！" + UnionPayParm.msg);
                return -1;
            }
            return returnquery(orderno, pol_userid);
        }
        /// <summary>
        /// Same polling scheme as payquery (15 attempts, 60 seconds, retry on exceptions and the
        /// sentinel) but against the refund-query endpoint, ending in CheckOrder on timeout.
        /// </summary>
        private int returnquery(string orderno, string userid)
        {

            pol_Root root = new pol_Root();
            pol_Biz_contentpay pol_cpay = new pol_Biz_contentpay();
            Dictionary<string, string> dic_parm = new Dictionary<string, string>();
            pol_cpay.userId = userid;
            pol_cpay.merId =_merid;
            pol_cpay.orderId= orderno;
            root.version = "0.0.1";
            root.encoding = "UTF-8";
            root.signMethod = "01";
            string biz_content = ConvertJson(pol_cpay);
            dic_parm.Add("version", root.version);
            dic_parm.Add("encoding", root.encoding);
            dic_parm.Add("signMethod", root.signMethod);
            dic_parm.Add("biz_content", biz_content);
            root.sign = Encrypt(dic_parm);
            root.biz_content = biz_content;
            DateTime dt1 = System.DateTime.Now;
            try
            {
                Km_PayLoading.StartLoading();
                for (int i = 0; i < 15; i++)
                {
                    TimeSpan s = DateTime.Now - dt1;
                    if (s.TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(2);
                    string s_queryparm = ConvertJson(root);
                    string sr_queryparm;
                    try
                    {
                        sr_queryparm = SendDataByPost(_urlreturnquery, s_queryparm, root.sign);
                    }
                    catch (Exception qex)
                    {
                        Km_Log.WriteLog("returnquery 查询异常：" + qex.Message);
                        continue;
                    }
                    if (sr_queryparm == "AuthByOper")
                        continue;
                    pol_Root_ret root_ret = JsonConvert.DeserializeObject<pol_Root_ret>(sr_queryparm);
                    pol_Biz_contentret pol_cpayret = new pol_Biz_contentret();
                    if (!string.IsNullOrEmpty(root_ret.biz_content))
                    {
                        pol_cpayret = JsonConvert.DeserializeObject<pol_Biz_contentret>(root_ret.biz_content);
                    }
                    //判断支付状态
                    if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "SUCCESS"
                        && pol_cpayret.tradeState == "S")
                    {
                        Km_PayLoading.EndLoading();
                        if (!VerifyData(sr_queryparm))
                        {
                            UnionPayParm.msg = "退款失败：报文验签失败，请检查！";
                            Km_Log.WriteLog("returnquery 报文验签失败！");
                            return -1;
                        }
                        UnionPayParm.msg = "退款成功"; Km_Log.WriteLog("returnquery 消费成功！");
                        WritePrintFile(orderno, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "退货/RETURN", pol_cpayret.cmbOrderId);
                        if (File.Exists(path))
                            UnionPayParm.PrintFile = path;
                        UnionPayParm.CardNo = pol_cpayret.cmbOrderId;
                        return 1;
                    }
                    else if (root_ret.returnCode == "SUCCESS" && root_ret.respCode == "SUCCESS"
                    && pol_cpayret.tradeState == "F")
                    {
                        // As in payquery, only SUCCESS/SUCCESS with tradeState F stops the poll as
                        // a failure. Other non-final answers keep it going.
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "退款失败:" + root_ret.errCode + " " + root_ret.respMsg;
                        Km_Log.WriteLog("returnquery 消费失败！" + UnionPayParm.msg);
                        return -1;
                    }

                }
                Km_PayLoading.EndLoading();
                // The manual-confirmation slip is labelled "退款/RETURN", while a refund confirmed
                // by the bank is labelled "退货/RETURN".
                return CheckOrder(orderno, "退款/RETURN", "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                throw ex;
            }
        }
        /// <summary>
        /// Loads the six credentials from the UNIONPAY ini section into fields, prompting once
        /// through a settings dialog if any is missing. Returns false with the dialog's ReTurn text
        /// when they are still incomplete. Also applies the pol_debug endpoint switch.
        /// </summary>
        private bool checksetting(out string errmsg)
        {
            errmsg = "";
            // Only empty fields are read, so values loaded once are kept for the life of this
            // instance even if the ini file changes later.
            if (string.IsNullOrEmpty(_appid))
                _appid = Ini.ReadString("UNIONPAY", "pol_appid", "");
            if (string.IsNullOrEmpty(_appsecret))
                _appsecret = Ini.ReadString("UNIONPAY", "pol_appsecret", "");
            if (string.IsNullOrEmpty(_sm2pri))
                _sm2pri = Ini.ReadString("UNIONPAY", "pol_rsasecret", "");
            if (string.IsNullOrEmpty(_merid))
                _merid = Ini.ReadString("UNIONPAY", "pol_merid", "");
            if (string.IsNullOrEmpty(_sm2pub))
                _sm2pub = Ini.ReadString("UNIONPAY", "pol_rsapub", "");
            if (string.IsNullOrEmpty(pol_userid))
                pol_userid = Ini.ReadString("UNIONPAY", "pol_userid", "");
            if (string.IsNullOrEmpty(_appid) || string.IsNullOrEmpty(_appsecret) || string.IsNullOrEmpty(_sm2pri)
                || string.IsNullOrEmpty(_merid) || string.IsNullOrEmpty(_sm2pub) || string.IsNullOrEmpty(pol_userid))
            {
                // The dialog gets the label and key arrays and the ini path, so it can edit the
                // same keys that are read back just below.
                Km_UnionPayMsgInfo msg = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                msg.ShowDialog();
                // After the dialog all six values are re-read unconditionally, so edits made in
                // the dialog replace anything loaded earlier.
                _appid = Ini.ReadString("UNIONPAY", "pol_appid", "");
                _appsecret = Ini.ReadString("UNIONPAY", "pol_appsecret", "");
                _sm2pri = Ini.ReadString("UNIONPAY", "pol_rsasecret", "");
                _merid = Ini.ReadString("UNIONPAY", "pol_merid", "");
                _sm2pub = Ini.ReadString("UNIONPAY", "pol_rsapub", "");
                pol_userid = Ini.ReadString("UNIONPAY", "pol_userid", "");
                if (string.IsNullOrEmpty(_appid) || string.IsNullOrEmpty(_appsecret) || string.IsNullOrEmpty(_sm2pri)
                || string.IsNullOrEmpty(_merid) || string.IsNullOrEmpty(_sm2pub) || string.IsNullOrEmpty(pol_userid))
                {
                    errmsg = msg.ReTurn;
                    return false;
                }

            }
            // Any pol_debug value other than "1", or a missing key (default "0"), keeps the
            // production endpoints.
            if(Ini.ReadString("UNIONPAY", "pol_debug","0")=="1")
            {
                _urlpay = "https://api.cmburl.cn:8065/polypay/v1.0/mchorders/pay";
                _urlpayquery = "https://api.cmburl.cn:8065/polypay/v1.0/mchorders/orderquery";
                _urlreturn = "https://api.cmburl.cn:8065/polypay/v1.0/mchorders/refund";
                _urlreturnquery = "https://api.cmburl.cn:8065/polypay/v1.0/mchorders/refundquery";
            }
            return true;
        }
        /// <summary>
        /// Random.Next excludes its upper bound, so the result is a three-digit string from "100"
        /// to "998".
        /// </summary>
        private string getrandom()
        {
            Random rd = new Random();
            int temp = rd.Next(100, 999);
            return temp.ToString();
        }

        #region 加密传输
        /// <summary>
        /// Builds the canonical string from the sorted, non-empty, non-"sign" parameters and signs
        /// it with the merchant private key from _sm2pri. Returns the Base64 signature.
        /// </summary>
        private string Encrypt(IDictionary parameter)
        {
            StringBuilder signatureString = new StringBuilder();
            ArrayList sortKeys = new ArrayList(parameter.Keys);
            // Ordinal sorting is case-sensitive and byte-wise. For the four envelope keys it gives
            // "biz_content=…&encoding=UTF-8&signMethod=01&version=0.0.1". VerifyData must build
            // its string the same way.
            sortKeys.Sort(StringComparer.Ordinal);
            foreach (string key in sortKeys)
            {
                string value = (string)parameter[key];
                // Null and empty values and the "sign" key are skipped, so an empty field does not
                // appear as "key=" in the signed text.
                if (value != null && "".CompareTo(value) != 0 && "sign".CompareTo(key) != 0)
                {
                    signatureString.Append(key + "=" + value + "&");
                }
            }
            string waitStr = signatureString.ToString().TrimEnd(new char[] { '&' });
            Km_Log.WriteLog("签名原文:" + waitStr);

            // _sm2pri is expected to hold a Base64 DER RSA private key. It is converted to .NET
            // XML form because RSACryptoServiceProvider cannot load the DER directly.
            string  privateKeyJava = RSAPrivateKeyJava2DotNet(_sm2pri);
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            provider.FromXmlString(privateKeyJava);

            RSACryptoServiceProvider privatersa = new RSACryptoServiceProvider();
            RSAParameters parameterss = provider.ExportParameters(true);
            privatersa.ImportParameters(parameterss);
            string signature = "";
            using (SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider())
            {
                // SignData with a SHA-256 object produces an RSA PKCS#1 v1.5 signature over the
                // UTF-8 bytes of the canonical string.
                signature = Convert.ToBase64String(provider.SignData(Encoding.UTF8.GetBytes(waitStr), sha256));           
            
            }
           
            Km_Log.WriteLog("签名结果:" + signature);
            return signature;
        }
        /// <summary>
        /// 将私钥转换为C#格式的 XML字符串
        /// </summary>
        /// <param name="privateKey"></param>
        /// <returns></returns>

        public static string RSAPrivateKeyJava2DotNet(string privateKey)
        {

            // PrivateKeyFactory parses the DER key. The cast requires an RSA key with CRT
            // parameters and throws for any other key type.
            RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));

            // Maps the BouncyCastle fields into .NET's RSAKeyValue XML: PublicExponent goes to
            // Exponent, Exponent (the private exponent) goes to D, and QInv goes to InverseQ.
            // ToByteArrayUnsigned avoids the extra sign byte a signed big-integer encoding could
            // add.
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
        /// Produces two uppercase hex digits per byte, for example {0x0A, 0xFF} gives "0AFF". A
        /// null array gives an empty string.
        /// </summary>
        public static string byteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }
        /// <summary>
        /// Checks a response's top-level sign field against the bank public key in _sm2pub. Every
        /// other top-level property goes into the canonical string with the same rules as Encrypt.
        /// </summary>
        private bool VerifyData(string data)
        {

            Dictionary<string, string> dic_result = new Dictionary<string, string>();
            JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(data);
            string sign = "";
            // Each top-level property's value is taken as text. For biz_content, which the API
            // sends as a JSON string, that is the inner JSON exactly as received, without extra
            // quoting.
            foreach (JToken jt in jsonObj.Children())
            {
                JProperty jproperty = jt as JProperty;
                if (jproperty.Name == "sign")
                    sign = jproperty.Value.ToString();
                else
                    dic_result.Add(jproperty.Name, jproperty.Value.ToString());
            }
            ArrayList sortKeys = new ArrayList(dic_result.Keys);
            //重新Key排序
            StringBuilder signatureString = new StringBuilder();
            // The same ordinal ordering as Encrypt applies. Uppercase sorts before lowercase, so
            // "respCode" comes before "respMsg" because 'C' precedes 'M'.
            sortKeys.Sort(StringComparer.Ordinal);
            foreach (string key in sortKeys)
            {
                string value = dic_result[key];
                if (value != null && "".CompareTo(value) != 0 && "sign".CompareTo(key) != 0)
                {
                    signatureString.Append(key + "=" + value + "&");
                }
            }
            string waitStr = signatureString.ToString().TrimEnd(new char[] { '&' });
            Km_Log.WriteLog("验签原文:" + waitStr);
            // _sm2pub is expected to hold a Base64 DER public key. It is converted to XML with
            // RSAPublicKeyJava2DotNet before loading.
            string publicKeyJava = RSAPublicKeyJava2DotNet(_sm2pub);
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            provider.FromXmlString(publicKeyJava);
            RSACryptoServiceProvider publicrsa = new RSACryptoServiceProvider();
            using (SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider())
            {
                // sign must be Base64. VerifyData returns false on a mismatch, and
                // Convert.FromBase64String throws for malformed text, which the pollers' outer
                // catch rethrows.
                byte[] rgbHash = Convert.FromBase64String(sign);
                return provider.VerifyData(Encoding.UTF8.GetBytes(waitStr), sha256, rgbHash);
            }
        }
        /// <summary>
        /// Parses a Base64 DER public key with PublicKeyFactory and writes its modulus and exponent
        /// as unsigned Base64 into .NET's RSAKeyValue XML.
        /// </summary>
        private string RSAPublicKeyJava2DotNet(string publikKey)
        {
            var publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publikKey));

            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
              Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()),
               Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
        }
        /// <summary>
        /// Builds the apisign header as the lowercased result of MD5Util.GetMD5 over
        /// "appid=…&amp;secret=…&amp;sign=…&amp;timestamp=…". It binds the body signature to the
        /// request timestamp and app credentials.
        /// </summary>
        private string Md5Sign(String rsa_sign, String timestamp)
        {
            String a = MD5Util.GetMD5(String.Format("appid={0}&secret={1}&sign={2}&timestamp={3}",
                    _appid, _appsecret, rsa_sign, timestamp), "utf-8").ToLower();
            Km_Log.WriteLog("API进行MD5签名结果:" + a);
            return a;
        }
        /// <summary>
        /// Gives whole seconds since the Unix epoch. The epoch is converted to local time first so
        /// that subtracting it from local DateTime.Now cancels the zone offset; in a UTC+8 zone the
        /// start point is 08:00 local on the epoch day.
        /// </summary>
        private string ConvertDateTimeInt()
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            long t = (long)(DateTime.Now - startTime).TotalSeconds;
            return t.ToString();
        }
        #endregion

        /// <summary>
        /// Asks the cashier to confirm the outcome by hand. On confirmation it writes the slip with
        /// the order number the cashier entered and prefixes CardNo with "人工确认" so
        /// confirmed-by-hand results can be told apart.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();
            if (frm.Union_Result)
            {
                UnionPayParm.msg = "交易成功（人工确认）"; Km_Log.WriteLog("交易成功（人工确认）！");
                WritePrintFile(order_no, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), trade_type, frm.Union_OrderNo);
                if (File.Exists(path))
                    UnionPayParm.PrintFile = path;
                UnionPayParm.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            else
            {
                UnionPayParm.msg = "交易失败:人工确认交易结果失败！"; return -1;
            }
        }
        /// <summary>
        /// 打印文件
        /// </summary>
        public void WritePrintFile(string flowno, string operno, string datetime, string money, string trade_type, string OrderNo)
        {
            // Builds a fixed-layout text slip and writes it to path, replacing any earlier slip.
            StringBuilder Prt = new StringBuilder();
            Prt.Append("           POS签购单           \r\n");
            Prt.Append("-------------------------------\r\n");
            Prt.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            Prt.Append("日期时间: " + datetime + "\r\n");
            Prt.Append("金额: RMB " + money + "\r\n");
            Prt.Append("交易类型: " + trade_type + "\r\n");
            // Only an empty string omits the order line. A null OrderNo still prints the label
            // with no value.
            if (OrderNo != "")
            {
                Prt.Append("银联交易订单号：" + OrderNo + "\r\n");
            }
            Prt.Append("-------------------------------\r\n");
            Prt.Append("            仅供参考             \r\n");
            // Encoding.Default uses the system's default encoding, not UTF-8, so the Chinese
            // labels are written in that encoding.
            byte[] sendData = Encoding.Default.GetBytes(Prt.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(sendData, 0, sendData.Length);
            fs.Close();
        }
        #region HTTP加签验签
        /// <summary>
        /// Posts the signed JSON with the appid, timestamp and apisign headers and returns the
        /// response body. A failure after more than 3 seconds returns "AuthByOper" instead of
        /// throwing, so callers switch to polling for an unknown outcome.
        /// </summary>
        public string SendDataByPost(string url, string postData, string signdata)
        {

            // The timestamp is taken once and used both in the MD5 header signature and in the
            // timestamp header, so the two stay consistent.
            string timestamp = ConvertDateTimeInt();
            string app_sign = Md5Sign(signdata, timestamp);

            Km_Log.WriteLog(string.Format("请求地址：{0}\n请求json：{1}\n 头部参数:{2}", url, postData, _appid + " " + timestamp + " " + app_sign));
            // The elapsed-time clock starts after signing and logging, so only the network part of
            // the call counts toward the 3-second threshold.
            dt_request = System.DateTime.Now;
            try
            {
                string _contentType = "application/json";
                string _accept = "application/json";
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webrequest.ContentType = _contentType;
                webrequest.Accept = _accept;
                webrequest.Method = "POST";
                webrequest.KeepAlive = false;
                webrequest.Headers.Add("appid", _appid);
                webrequest.Headers.Add("timestamp", timestamp);
                webrequest.Headers.Add("apisign", app_sign);
                //添加头部
                System.IO.Stream requestStream = webrequest.GetRequestStream();
                //转化为UTF-8格式
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(postData);
                //请求写入流
                requestStream.Write(buffer, 0, buffer.Length);
                requestStream.Close();
              // GetResponse throws for HTTP error statuses too, so an error reply is handled by
              // the catch block below like a network failure.
              string response = new System.IO.StreamReader(webrequest.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
              Km_Log.WriteLog("返回报文：" + response);
                return response;
            }
            catch (Exception wr)
            {
                // The choice depends only on elapsed time. For example, a refused connection after
                // 1 second is rethrown, while a read timeout after 30 seconds becomes
                // "AuthByOper".
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("内部超时定义：" + wr.Message);
                    return "AuthByOper";
                }
                else
                {
                    throw wr;
                }
            }
        }
        /// <summary>
        /// Serializes without null properties and then strips every whitespace character, including
        /// any inside string values. The result is compact JSON, which is the exact text that gets
        /// signed and sent.
        /// </summary>
        private string ConvertJson(object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore };
            return Regex.Replace(JsonConvert.SerializeObject(obj, Formatting.Indented, settings), "\\s", "");
        }
        #endregion
        /// <summary>
        /// Request body shared by pay, pay query, refund and refund query. Each caller sets only
        /// the properties it needs, and ConvertJson drops the rest. JSON property order follows
        /// declaration order.
        /// </summary>
        public class pol_Biz_contentpay
        {
            public string orderId
            {
                set;
                get;
            }
            public string merId
            {
                set;
                get;
            }
            public string authCode
            {
                set;
                get;
            }
            public string tradeScene
            {
                set;
                get;
            }
            public string termId
            {
                set;
                get;
            }
            public string currencyCode
            {
                set;
                get;
            }
            public string userId
            {
                set;
                get;
            }
            /// <summary>
            /// The amount as a string of whole minor units, filled from SaleMoney times 100.
            /// </summary>
            public string txnAmt
            {
                set;
                get;
            }
            public string notifyUrl
            {
                set;
                get;
            }
            public string origOrderId
            {
                set;
                get;
            }
            public string origCmbOrderId
            {
                set;
                get;
            }
            public string refundAmt
            {
                set;
                get;
            }
        }
        /// <summary>
        /// Outer request envelope. biz_content holds the inner JSON as a string, and sign is the
        /// Base64 signature computed by Encrypt over the other four values.
        /// </summary>
        public class pol_Root
        {
            public string biz_content
            {
                set;
                get;
            }
            public string encoding
            {
                set;
                get;
            }
            public string sign
            {
                set;
                get;
            }
            public string signMethod
            {
                set;
                get;
            }
            public string version
            {
                set;
                get;
            }
        }
        /// <summary>
        /// Outer response envelope. returnCode and respCode both have to equal "SUCCESS" before
        /// tradeState in biz_content is considered. errCode and respMsg feed the failure messages.
        /// </summary>
        public class pol_Root_ret
        {
            public string returnCode
            {
                set;
                get;
            }
            public string biz_content
            {
                set;
                get;
            }
            public string sign
            {
                set;
                get;
            }
            public string encoding
            {
                set;
                get;
            }
            public string version
            {
                set;
                get;
            }
            public string signMethod
            {
                set;
                get;
            }
            public string respCode
            {
                set;
                get;
            }
            public string errCode
            {
                set;
                get;
            }
            public string respMsg
            {
                set;
                get;
            }
        }
        /// <summary>
        /// Inner response payload parsed from pol_Root_ret.biz_content. cmbOrderId becomes
        /// UnionPayParm.CardNo and the slip's order number on success.
        /// </summary>
        public class pol_Biz_contentret
        {
            public string cmbOrderId
            {
                set;
                get;
            }
            public string payType
            {
                set;
                get;
            }
            public string dscAmt
            {
                set;
                get;
            }
            public string orderId
            {
                set;
                get;
            }
            public string txnTime
            {
                set;
                get;
            }
            public string merId
            {
                set;
                get;
            }
            /// <summary>
            /// Only "S" (success) and "F" (failure) are treated as final. Any other value,
            /// including null, leads to polling or continued polling.
            /// </summary>
            public string tradeState
            {
                set;
                get;
            }
            public string txnAmt
            {
                set;
                get;
            }
        }
    }
}

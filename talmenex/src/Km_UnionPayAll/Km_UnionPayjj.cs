/*
 * Runs scan-code sale and refund transactions against a bank payment gateway by posting signed
 * JSON. Each public entry point returns 1 for success or -1 for failure and leaves its message in
 * the shared parameter object. The flow is: check the authorization level and settings, read input
 * from a dialog, build a parameter dictionary, turn it into a signed body with createSign, and
 * send it with DoPost. An unclear outcome (empty reply, code A2, or an exception more than three
 * seconds after the request) is first resolved by polling a query request, then by asking the
 * cashier in CheckOrder. Successful paths write a text slip to one shared file and pass back its
 * path and the returned payNumber.
 */
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Settings, the current parameter object and the request timestamp are instance fields that
    /// every call overwrites, so one instance holds the state of one transaction at a time.
    /// </summary>
    public class Km_UnionPayjj:Km_UnionPayClass
    {
        public static string UnionType = "JJ:九江银联互联网支付*Km_UnionPayjj";

        /// <summary>
        /// Set at the start of each sale or refund so the query helpers, CheckOrder and the slip
        /// writer can read the amount and operator and write back msg, PrintFile and CardNo.
        /// </summary>
        Km_UnionPayParm _auo_param = null;
       
        /// <summary>
        /// Filled lazily by checksetting from the UNIONPAY section of the INI file; secMchtNo is
        /// set equal to mchtNo every time checksetting runs.
        /// </summary>
        string mchtNo;
        string termNo;
        string secMchtNo;
        /// <summary>
        /// Base64 private key text that SignHelper.Sign decodes and parses with PrivateKeyFactory,
        /// so it must be DER key data encoded in Base64.
        /// </summary>
        string secret;
       
        /// <summary>
        /// Default gateway address; checksetting replaces it whenever jj_payurl in the INI file is
        /// non-empty, and all requests, queries included, post to this one address.
        /// </summary>
        string url_pay = "https://pay.jjccb.com/JyPay/pospJson/";

        /// <summary>
        /// The labels and INI keys are paired by index and passed to the settings dialog in
        /// checksetting, so both arrays must keep the same order and length.
        /// </summary>
        public Km_UnionPayjj()
        {
            str_name = new string[] { "商户号", "终端号", "商户私钥" };
            str_ini = new string[] { "jj_mchtNo", "jj_termNo", "jj_secret" };
        }

        /// <summary>
        /// INI file in the application directory that holds the jj_ settings, the optional URL
        /// override and jj_signWay.
        /// </summary>
        static string IniFileStr = Km_Log.AppDir + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// One slip file that every successful or cashier-confirmed transaction overwrites; its
        /// path goes into PrintFile only after File.Exists finds it.
        /// </summary>
        string path = Km_Log.AppDir + "\\ kmprintfile.txt";
        /// <summary>
        /// Reset just before each gateway request; the catch blocks compare it with the current
        /// time to judge whether a failure came late enough that the bank may already have
        /// processed the request.
        /// </summary>
        DateTime dt_request = DateTime.Now;
        #region 消费
        /// <summary>
        /// Sale: returns 1 when the gateway, a later query or the cashier confirms payment,
        /// otherwise -1 with the reason in msg.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string errmsg;
            _auo_param = auo_param;
            // MobilePay holds the authorization level as text; int.Parse throws on non-numeric
            // text, and any level below 5 is rejected before any dialog or network call.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！当前授权:" + _auo_param.MobilePay;
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            // The dialog returns the customer's scanned payment code; an empty or whitespace-only
            // result counts as a cancel by the cashier.
            Km_UnionPaywayInfo unionform = new Km_UnionPaywayInfo("N");
            unionform.ShowDialog();
            string authCode = unionform.Returns.Trim();
            if (authCode == "")
            {
                _auo_param.msg = "取消银联消费操作！";
                return -1;
            }
            string outorderno = "";
            // The same order number goes into the request, the result query, the manual-check slip
            // and the printed slip, so it must stay unchanged for the whole transaction.
            outorderno = NewPayOrderNo(0);
            // Only month-day and time are sent here; saleresult_search later puts the current year
            // in front of orderDate to make the eight-digit original transaction date.
            string orderDate = DateTime.Now.ToString("MMdd");
            string orderTime = DateTime.Now.ToString("HHmmss");
            dic.Add("requestBranchCode", "0200000000032");
            dic.Add("mchtNo", mchtNo);
            dic.Add("termNo", termNo);
            dic.Add("secMchtNo", secMchtNo);
            dic.Add("outOrderNo", outorderno);
            dic.Add("orderName", "小票号" + outorderno);
            dic.Add("orderTime", orderTime);
            dic.Add("orderDate", orderDate);
            // The amount is sent in cents as 12 zero-padded digits, e.g. SaleMoney 12.34 becomes
            // 1234 and then "000000001234"; Convert.ToInt32 rounds any fraction of a cent.
            dic.Add("txnAmt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            // The code is framed as A3, its length in three digits, then the code, e.g. an
            // 18-character code gives "A3018" followed by the code.
            dic.Add("codeNo", string.Format("A3{0}{1}", authCode.Length.ToString("000"), authCode));
            string requestcontent = "";
            // createSign turns the dictionary into the JSON body, with the sign and signType
            // fields appended.
            createSign(dic, out requestcontent);
            Km_Log.WriteLog("扫码消费访问地址：" + url_pay);
            Km_Log.WriteLog("扫码消费报文：" + requestcontent);

            try
            {
                RequestHelper requestor = new RequestHelper();
                // Taken right before the post so that the elapsed-time test in the catch block
                // measures from the start of this request.
                dt_request = DateTime.Now;
                string responseStr = DoPost(url_pay, requestcontent, "application/json", "application/json");
                // An empty reply leaves the outcome unknown, so the order is polled instead of
                // being failed.
                if (string.IsNullOrEmpty(responseStr))
                {
                    Km_Log.WriteLog("没有收到消费请求回应，发起补单=====>");
                    return saleresult_search(outorderno, orderDate);
                }
                Km_Log.WriteLog("扫码消费银行返回=====>：" + responseStr);
                jj_Root resultRoot = JsonConvert.DeserializeObject<jj_Root>(responseStr);
                // Code 00 is final success, A2 is resolved by polling, and any other code is a
                // final failure that shows the code and message.
                if (resultRoot.code == "00")
                {
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！");
                    // The slip uses the local time, and payNumber may be null if the reply has no
                    // data section.
                    WritePrintFile(path, outorderno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", resultRoot.data?.payNumber);
                    if (File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    _auo_param.CardNo = resultRoot.data?.payNumber;
                    return 1;
                }
                else if (resultRoot.code == "A2")
                {
                    // A2 is handled like an empty reply: the result is fetched by polling
                    // saleresult_search.
                    return saleresult_search(outorderno, orderDate);
                }
                else
                {
                    _auo_param.msg = "消费失败:返回码:" + resultRoot.code + " " + resultRoot.msg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                // A failure more than three seconds after the last request (a timeout, or an error
                // thrown while polling) may have left a real payment behind, so the cashier
                // decides; quicker failures count as not sent.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + e.Message;
                    return CheckOrder(outorderno, "消费/SALE", errmsg);
                }
                _auo_param.msg = "消费异常:" + e.Message;
                Km_Log.WriteLog("UnionPay_sale 消费失败！" + _auo_param.msg);
                return -1;
            }
        }
        #endregion
        #region 退货

        /// 退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string errmsg;
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            // RetType is set before the dialog opens, because the dialog receives the same
            // parameter object.
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm retunionform = new Km_UnionRetMemoBankForm(_auo_param);
            retunionform.ShowDialog();
            if (retunionform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易";
                return -1;
            }
            // The three dialog fields select the refund form: the first two together make one
            // form, the third alone makes the other.
            string OrgSerialNo = retunionform.OrgSerialNo;   //原小票号
            string OrgAuthId = retunionform.OrgAuthId;       //原凭证号
            string omid = retunionform.OrgReferNo;           //微信原商单流水号

            string outorderno = "";
            outorderno = NewPayOrderNo(0);
            string orderDate = DateTime.Now.ToString("MMdd");
            string orderTime = DateTime.Now.ToString("HHmmss");

            // If there is no merchant order number, both the slip number and the voucher number
            // are required; otherwise the request is rejected before anything is sent.
            if (string.IsNullOrEmpty(omid) )
            {
                if (string.IsNullOrEmpty(OrgSerialNo) || string.IsNullOrEmpty(OrgAuthId))
                {
                    _auo_param.msg = "退货参数填写错误，两种退款方式选择其一填写即可！";
                    return -1;
                }
            }
            // When both original numbers are filled in, this form is used even if a merchant order
            // number was also entered.
            if (!string.IsNullOrEmpty(OrgSerialNo) && !string.IsNullOrEmpty(OrgAuthId))
            {
                dic.Add("requestBranchCode", "0220200000032");
                dic.Add("mchtNo", mchtNo);
                dic.Add("termNo", termNo);
                dic.Add("secMchtNo", secMchtNo);
                dic.Add("outOrderNo", outorderno);
                dic.Add("orderName", "订单" + outorderno);
                dic.Add("orderTime", orderTime);
                dic.Add("orderDate", orderDate);
                dic.Add("txnAmt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
                // The first eight characters of the voucher number are sent as the original
                // transaction date, so shorter values are rejected here before Substring could
                // throw.
                if (OrgAuthId.Length < 8)
                {
                    _auo_param.msg = "退货参数填写错误，原凭证号不足8位！";
                    return -1;
                }
                dic.Add("oriTxnDate", OrgAuthId.Substring(0, 8));
                // The original slip number is framed like the sale code, e.g. a 12-character
                // number gives "A4012" followed by the number.
                dic.Add("codeNo", "A4" + OrgSerialNo.Length.ToString("000") + OrgSerialNo);
                dic.Add("oriOrderNo", OrgAuthId);
            }
            else
            {
                // Reached only when a merchant order number was entered and at least one of the
                // other two fields is empty.
                dic.Add("requestBranchCode", "0220200000033");
                dic.Add("mchtNo", mchtNo);
                dic.Add("termNo", termNo);
                dic.Add("secMchtNo", secMchtNo);
                dic.Add("outOrderNo", outorderno);
                dic.Add("orderName", "订单" + outorderno);
                dic.Add("orderTime", orderTime);
                dic.Add("orderDate", orderDate);
                dic.Add("txnAmt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
                dic.Add("mchtOrderNo", omid);
            }
            string requestcontent = "";
            createSign(dic, out requestcontent);
            Km_Log.WriteLog("退货访问地址：" + url_pay);
            Km_Log.WriteLog("退货报文：" + requestcontent);

            try
            {
                dt_request = DateTime.Now;
                string result = DoPost(url_pay, requestcontent, "application/json", "application/json");
                Km_Log.WriteLog("退货返回=====>：" + result);
                jj_Root resultRoot = JsonConvert.DeserializeObject<jj_Root>(result);
                // JsonConvert returns null for an empty reply, so the null-conditional test sends
                // that case into the polling branch instead of throwing.
                if (resultRoot?.code == "00")
                {
                    _auo_param.msg = "退货成功";
                    Km_Log.WriteLog("UnionPay_Return 退货成功！");
                    WritePrintFile(path, outorderno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", resultRoot.data?.payNumber);
                    if (File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    _auo_param.CardNo = resultRoot.data?.payNumber;
                    return 1;
                }
                else if (resultRoot != null && resultRoot.code != "A2")
                {
                    // Any other non-null code is a final failure; a null result or code A2 falls
                    // through to returnresult_search.
                    _auo_param.msg = "退货失败";
                    Km_Log.WriteLog("UnionPay_Return 退货失败！");
                    return -1;
                }
                //退货结果查询
                return returnresult_search(outorderno);
            }
            catch (Exception e)
            {
                // Same rule as for a sale: a failure more than three seconds after the last
                // request is handed to the cashier to confirm.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!" + e.Message;
                    return CheckOrder(outorderno, "退货/RETURN", errmsg);
                }

                _auo_param.msg = "退货发生异常:" + e.Message;
                Km_Log.WriteLog("UnionPay_Return 退货失败！" + _auo_param.msg);
                return -1;
            }
        }
        #endregion
        #region 消费结果查询
        /// <summary>
        /// Polls the sale result up to 20 times, waiting 2 seconds before each try, so about 40
        /// seconds of waiting before the cashier is asked; exceptions from DoPost are not caught
        /// here and reach the caller's catch block.
        /// </summary>
        int saleresult_search(string orderno, string orderDate)
        {
            Dictionary<string, string> sdic = new Dictionary<string, string>();
            sdic.Add("requestBranchCode","0200410000032");
            sdic.Add("mchtNo", mchtNo);
            sdic.Add("termNo", termNo);
            sdic.Add("secMchtNo", secMchtNo);
            // Builds yyyyMMdd from the current year and the sent MMdd, so a query made in a new
            // year uses the new year.
            sdic.Add("oriTxnDate", DateTime.Now.ToString("yyyy")+orderDate);
            sdic.Add("txnAmt",Convert.ToInt32(_auo_param.SaleMoney*100).ToString("000000000000"));
            sdic.Add("outOrderNo", orderno);
            string sreqcontent = "";
            createSign(sdic, out sreqcontent);
            Km_Log.WriteLog("扫码消费结果查询访问地址：" + url_pay);
            Km_Log.WriteLog("扫码消费结果查询报文：" + sreqcontent);
            // Each pass rebuilds no data: the same signed body is posted every time, and an empty
            // reply just goes on to the next try.
            for (int i = 0; i < 20; i++)
            {
                Thread.Sleep(2000);
                RequestHelper requestor = new RequestHelper();
                dt_request = DateTime.Now;
                string resstr = DoPost(url_pay, sreqcontent, "application/json", "application/json");
                if (!string.IsNullOrEmpty(resstr))
                {
                    Km_Log.WriteLog("扫码消费结果查询银行返回=====>：" + resstr);
                    jj_Root resultRoot = JsonConvert.DeserializeObject<jj_Root>(resstr);
                    // A response code other than 00 ends polling as a failure; with 00, tradeState
                    // decides between success, keep waiting and final failure.
                    if (resultRoot.code == "00")
                    {
                        if (resultRoot.data.tradeState == "00")
                        {
                            _auo_param.msg = "消费成功";
                            Km_Log.WriteLog("UnionPay_sale 消费成功！");
                            WritePrintFile(path, orderno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", resultRoot.data?.payNumber);
                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            _auo_param.CardNo = resultRoot.data?.payNumber;
                            return 1;
                        }
                        else if (resultRoot.data.tradeState == "04")
                        {
                            // State 04 means the result is still pending, so polling goes on.
                            continue;
                        }
                        else if (resultRoot.data.tradeState == "14")
                        {
                            _auo_param.msg = "消费失败，交易已撤销或已关闭！";
                            return -1;
                        }
                        else
                        {
                            _auo_param.msg = "消费失败，返回码:" + resultRoot.data.tradeState;
                            return -1;
                        }
                    }
                    else
                    {
                        _auo_param.msg = "消费失败:返回码:" + resultRoot.code + " " + resultRoot.msg;
                        return -1;
                    }
                }
            }
            // After 20 tries with no final state, the cashier must confirm the outcome by hand.
            return CheckOrder(orderno, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
        }
        #endregion
        #region 退款结果查询
        /// <summary>
        /// Polls the refund result up to 8 times, 2 seconds apart; only tradeState 00 and 01 end
        /// the loop early, and any other code or state keeps it polling.
        /// </summary>
        int returnresult_search(string orderno)
        {
            Dictionary<string, string> retdic = new Dictionary<string, string>();
            retdic.Add("requestBranchCode","0200410000933");
            retdic.Add("mchtNo", mchtNo);
            retdic.Add("termNo", termNo);
            retdic.Add("secMchtNo", secMchtNo);
            // The original date is taken from the first eight characters of the new order number,
            // so that number must have at least eight characters or Substring throws.
            retdic.Add("oriTxnDate", orderno.Substring(0,8));
            retdic.Add("txnAmt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            retdic.Add("outOrderNo", orderno);
            string rreqcontent = "";
            createSign(retdic, out rreqcontent);
            Km_Log.WriteLog("退货结果查询访问地址：" + url_pay);
            Km_Log.WriteLog("退货结果查询报文：" + rreqcontent);
            for (int i = 0; i < 8; i++)
            {
                Thread.Sleep(2000);
                RequestHelper requestor = new RequestHelper();
                dt_request = DateTime.Now;
                string result = DoPost(url_pay, rreqcontent, "application/json", "application/json");
                if (!string.IsNullOrEmpty(result))
                {
                    Km_Log.WriteLog("退货结果查询返回=====>：" + result);
                    jj_Root resultRoot = JsonConvert.DeserializeObject<jj_Root>(result);
                    // Unlike the sale query, a response code other than 00 does not end polling
                    // here; it only moves on to the next try.
                    if (resultRoot?.code == "00")
                    {
                        if (resultRoot?.data?.tradeState == "00")
                        {
                            _auo_param.msg = "退货成功";
                            Km_Log.WriteLog("returnresult_search 退货成功！");
                            WritePrintFile(path, orderno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", resultRoot.data?.payNumber);
                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            _auo_param.CardNo = resultRoot.data?.payNumber;
                            return 1;
                        }
                        else if (resultRoot?.data?.tradeState == "01")
                        {
                            _auo_param.msg = "退货失败";
                            return -1;
                        }
                    }
                }
            }
            // Reached after 8 tries with no final state, and the cashier then confirms the refund
            // by hand.
            return CheckOrder(orderno, "退货/RETURN", "超时未查询到交易结果，请手工确认交易结果！");
        }

        #endregion
        
        /// <summary>
        /// Returns 1 without sending any request.
        /// </summary>
        int ReLoadOrder()
        {
            return 1;
        }

        

        #region 签名与验证
        /// <summary>
        /// Builds both the string to sign and the JSON body from the same sorted keys, so the field
        /// order in the body matches the signed text.
        /// </summary>
        private void createSign(IDictionary parameter, out string requestcontent)
        {
            StringBuilder sb = new StringBuilder();
            requestcontent = "";
            // ArrayList.Sort uses the default comparer, e.g. keys termNo, mchtNo and txnAmt end up
            // as mchtNo, termNo, txnAmt.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            requestcontent = "{";
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                // Null or empty values and any existing sign or signType entries are left out of
                // both the signed text and the body; values are written between quotes exactly as
                // given.
                if ((v != null) && ("".CompareTo(v) != 0)
                    && !"sign".Equals(k) && !"signType".Equals(k))
                {
                    sb.Append(k + "=" + v + "&");
                    requestcontent = requestcontent + string.Format("\"{0}\":\"{1}\",", k, v);
                }
            }
            // signWay is read only for the log line; signing always goes through Sign3.
            string signWay = Ini.ReadString("UNIONPAY", "jj_signWay", "3");
            string content = sb.ToString().TrimEnd(new char[] { '&' });
            Km_Log.WriteLog("加密方式" + signWay + "字符串" + content);
            string sign = "";
            sign = Sign3(content);
            Km_Log.WriteLog("加密后" + sign);
           
            // The trailing comma left by the last field is followed by sign and signType, e.g.
            // {"mchtNo":"M1","sign":"...","signType":"RSA"}.
            requestcontent = requestcontent + string.Format("\"sign\":\"{0}\",\"signType\":\"RSA\"", sign);
            requestcontent = requestcontent + "}";
        }
        /// <summary>
        /// Any exception while signing is logged and turned into an empty signature, so the request
        /// is still built and sent with an empty sign field.
        /// </summary>
        private string Sign3(string content)
        {
            try
            {
                PayUtils.RSAPrivateKeyJava2DotNet(secret);
                return SignHelper.Sign(content, secret);
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("加密错误" + e.Message);
                return "";
            }
        }
        #endregion
        /// <summary>
        /// Returns true when merchant number, terminal number and key are all set; otherwise it
        /// opens the settings dialog, rereads the INI file and returns false with the dialog's text
        /// if something is still empty.
        /// </summary>
        bool checksetting(out string errmsg)
        {
            errmsg = "";
            if (string.IsNullOrEmpty(mchtNo)) mchtNo = Ini.ReadString("UNIONPAY", "jj_mchtNo", "");
            if (string.IsNullOrEmpty(termNo)) termNo = Ini.ReadString("UNIONPAY", "jj_termNo", "");
            // The sub-merchant number is always copied from the merchant number, so it is empty
            // exactly when mchtNo is.
            secMchtNo = mchtNo;
            if (string.IsNullOrEmpty(secret)) secret = Ini.ReadString("UNIONPAY", "jj_secret", "");
            // The URL override is read on every call, so changing the INI file takes effect
            // without a new instance.
            string payurl = Ini.ReadString("UNIONPAY", "jj_payurl", "");
            if (!string.IsNullOrEmpty(payurl)) url_pay = payurl;
            if (string.IsNullOrEmpty(mchtNo) || string.IsNullOrEmpty(termNo) || string.IsNullOrEmpty(secMchtNo) || string.IsNullOrEmpty(secret))
            {
                // The dialog gets the INI path and the label and key arrays from the constructor,
                // and writes the values it collects to the INI file read below.
                Km_UnionPayMsgInfo msgform = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                msgform.ShowDialog();
                mchtNo = Ini.ReadString("UNIONPAY", "jj_mchtNo", "");
                termNo = Ini.ReadString("UNIONPAY", "jj_termNo", "");
                secMchtNo = mchtNo;
                secret = Ini.ReadString("UNIONPAY", "jj_secret", "");
                // secMchtNo needs no separate check here because it was just copied from mchtNo.
                if (string.IsNullOrEmpty(mchtNo) || string.IsNullOrEmpty(termNo)  || string.IsNullOrEmpty(secret))
                {
                    errmsg = msgform.ReTurn;
                    return false;
                }
            }
            return true;
        }
                /// <summary>
                /// Random.Next has an exclusive upper bound, so the result is a three-digit number
                /// from 100 to 998.
                /// </summary>
                string getrandom()
        {
            Random rds = new Random();
            return rds.Next(100, 999).ToString();
        }
       
        /// <summary>
        /// Writes a fixed-layout text slip; OrderNo is printed as the voucher line whenever it is
        /// not the empty string.
        /// </summary>
        public void WritePrintFile(string path,  string flowno,string operno,string datetime, string money, string trade_type,string OrderNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if (OrderNo != "")
                sb.Append("银联交易凭证号：" + OrderNo + "\r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");

            //写入到文件
            byte[] buffer = Encoding.Default.GetBytes(sb.ToString());//直接编码成byte
            // Encoding.Default is the system code page, so the Chinese text is written in the
            // local ANSI encoding; FileMode.Create replaces the previous slip.
            FileStream fsWrite = new FileStream(path, FileMode.Create, FileAccess.Write);
            fsWrite.Write(buffer, 0, buffer.Length);//写入到文件
            fsWrite.Close();
        }

        /// <summary>
        /// Posts the body as UTF-8 and returns the whole response read as UTF-8; any error,
        /// including a non-success HTTP status raised by GetResponse, is thrown to the caller.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, String acceptType)
        {
            try
            {
                HttpWebRequest res = (HttpWebRequest)WebRequest.Create(url);
                res.ContentType = contentType;
                res.Accept = acceptType;
                res.Method = "POST";
                // No Timeout is set, so HttpWebRequest's default timeout applies to each call.
                res.KeepAlive = false;
                //发送数据  
                res.GetRequestStream();
                byte[] postDataArr = System.Text.Encoding.UTF8.GetBytes(postData);
                using (Stream reqStream = res.GetRequestStream())
                {
                    reqStream.Write(postDataArr, 0, postDataArr.Length);
                    reqStream.Close();
                }
                //接收响应结果
                String responseStr = null;
                using (StreamReader reader = new StreamReader(res.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    responseStr = reader.ReadToEnd();
                }
                return responseStr;
            }
            catch (Exception e)
            {
                // The exception is rethrown so the caller's catch block can apply the three-second
                // rule to it.
                throw e;
            }
        }
        /// <summary>
        /// Shows a dialog where the cashier confirms or rejects the transaction; on confirmation
        /// the slip and CardNo use the order number the cashier entered.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher cashform = new FrmEndOrderByCasher(ErrMsg);
            cashform.ShowDialog();
            if (cashform.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // trade_type comes from the caller, so the slip says sale or refund according to
                // the original request.
                WritePrintFile(path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), trade_type, cashform.Union_OrderNo);
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                // The fixed prefix marks CardNo as a cashier-confirmed result and not a number
                // from the bank.
                _auo_param.CardNo = "人工确认" + cashform.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        /// <summary>
        /// Signs with BouncyCastle using shared static settings: Sign uses SignerSymbol, Sign2
        /// always uses SHA1withRSA, and both return the signature in Base64.
        /// </summary>
        public class SignHelper
        {
            /// <summary>
            /// The encoding and algorithm are static, so whatever MD5withRSASigning sets applies to
            /// every later Sign and Verify call in the process.
            /// </summary>
            public static System.Text.Encoding encoding = Encoding.UTF8;
            public static string SignerSymbol = "MD5withRSA";

            public void MD5withRSASigning()
            {
            }
            /// <summary>
            /// Although it is an instance method, it changes the static encoding and algorithm name
            /// used by all callers.
            /// </summary>
            public void MD5withRSASigning(Encoding e, string s)
            {
                encoding = e;
                SignerSymbol = s;
            }
            #region 私钥匙和公钥匙
            /// <summary>
            /// Decodes the Base64 key and lets BouncyCastle parse it: private keys as PKCS#8 key
            /// info, public keys as subject public key info; invalid Base64 throws FormatException.
            /// </summary>
            private static AsymmetricKeyParameter CreateKEY(bool isPrivate, string key)
            {
                byte[] KeyByteArray = Convert.FromBase64String(key);
                if (isPrivate)
                {
                    return PrivateKeyFactory.CreateKey(KeyByteArray);
                }
                else
                {
                    return PublicKeyFactory.CreateKey(KeyByteArray);
                }
            }
            #endregion

            #region 签名验证

            /// <summary>
            /// Signs the content's bytes in the shared encoding with the algorithm named by
            /// SignerSymbol (MD5withRSA unless changed) and returns the Base64 signature.
            /// </summary>
            public static string Sign(String content, string privatekey)
            {
                ISigner sig = SignerUtilities.GetSigner(SignerSymbol);
                sig.Init(true, CreateKEY(true, privatekey));
                byte[] bt = encoding.GetBytes(content);
                sig.BlockUpdate(bt, 0, bt.Length);
                byte[] signature = sig.GenerateSignature();
                return Convert.ToBase64String(signature);
            }
            /// <summary>
            /// Same steps as Sign, but the algorithm is fixed to SHA1withRSA and does not depend on
            /// SignerSymbol.
            /// </summary>
            public static string Sign2(String content, string privatekey)
            {
                ISigner sig = SignerUtilities.GetSigner("SHA1WithRSA");
                sig.Init(true, CreateKEY(true, privatekey));
                byte[] bt = encoding.GetBytes(content);
                sig.BlockUpdate(bt, 0, bt.Length);
                byte[] signature = sig.GenerateSignature();
                return Convert.ToBase64String(signature);
            }
            /// <summary>
            /// Checks a Base64 signature against the content using a public key and the shared
            /// algorithm and encoding, so they must match the ones used to sign.
            /// </summary>
            public static bool Verify(String content, string signData, string publickey)
            {
                ISigner sig = SignerUtilities.GetSigner(SignerSymbol);
                sig.Init(false, CreateKEY(false, publickey));
                byte[] data = Convert.FromBase64String(signData);
                byte[] bt = encoding.GetBytes(content);
                sig.BlockUpdate(bt, 0, bt.Length);
                return sig.VerifySignature(data);
            }
            #endregion
        }
    }
}

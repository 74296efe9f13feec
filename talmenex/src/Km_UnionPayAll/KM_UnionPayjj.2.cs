/*
 * Runs scanned-code sales and refunds against a JSON payment host and records the outcome on the
 * shared Km_UnionPayParm. Each entry point first checks the authorization flag and the merchant
 * settings from the ini file, then asks the operator for the scan code or the refund references.
 * It then builds a field dictionary, which createSign sorts, signs with the RSA private key
 * through SignHelper and turns into the JSON body that DoPost sends. A reply of code 00 writes a
 * receipt file and returns 1. A pending or missing reply hands over to a polling query, and when
 * polling or the connection gives no answer the cashier confirms the result by hand through
 * CheckOrder, with every outcome left in _auo_param.msg and a return of 1 or -1.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Security;
using System.IO;
using System.Net;
using System.Collections;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Utilities.Encoders;
using System.IO.Compression;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// The two overrides are the public entry points. Every other member serves them and shares
    /// _auo_param, the merchant settings and dt_request, and each call to an entry point replaces
    /// _auo_param.
    /// </summary>
    public class KM_UnionPayjj : Km_UnionPayClass
    {
        /// <summary>
        /// Signs and verifies strings with RSA keys given as Base64 DER text. The algorithm name
        /// and the text encoding are static fields, so they apply to every caller in the process.
        /// </summary>
        public class SignHelper
        {
            public static Encoding encoding = Encoding.UTF8;
            /// <summary>
            /// Signer name passed to BouncyCastle SignerUtilities by Sign and Verify. Sign2 does
            /// not read it and always uses SHA1WithRSA.
            /// </summary>
            public static string SignerSymbol = "MD5withRSA"; //签名算法类型   

            public void MD5withRSASigning()
            {

            }

            /// <summary>
            /// Though it is an instance method, it overwrites the static encoding and algorithm,
            /// which changes every later Sign and Verify call.
            /// </summary>
            public void MD5withRSASigning(Encoding encoding, string SignerSymbol)
            {
                SignHelper.encoding = encoding;
                SignHelper.SignerSymbol = SignerSymbol;
            }

            /// <summary>
            /// Decodes the Base64 text and parses it as a PKCS#8 private key or an X.509
            /// SubjectPublicKeyInfo public key. Bad Base64 throws FormatException, and malformed
            /// key bytes throw from the factory.
            /// </summary>
            private static AsymmetricKeyParameter CreateKEY(bool isPrivate, string key)
            {
                byte[] bytes = Convert.FromBase64String(key);
                //通过私钥  
                if (isPrivate)
                {
                    return PrivateKeyFactory.CreateKey(bytes);
                }


                return PublicKeyFactory.CreateKey(bytes);
            }



            /// <summary>
            /// Feeds the content bytes, in the static encoding, to the configured signer and signs
            /// them with the private key, returning Base64. A 1024-bit key gives a 128-byte
            /// signature, which is 172 Base64 characters.
            /// </summary>
            public static string Sign(string content, string privatekey)
            {
                ISigner signer = SignerUtilities.GetSigner(SignerSymbol);
                //通过私钥加密  
                signer.Init(true, CreateKEY(true, privatekey));

                byte[] message = encoding.GetBytes(content);
                signer.BlockUpdate(message, 0, message.Length);

                return Convert.ToBase64String(signer.GenerateSignature());
            }

            public static string Sign2(string content, string privatekey)
            {
                ISigner signer = SignerUtilities.GetSigner("SHA1WithRSA");
                //通过私钥加密  
                signer.Init(true, CreateKEY(true, privatekey));

                byte[] message = encoding.GetBytes(content);
                signer.BlockUpdate(message, 0, message.Length);

                return Convert.ToBase64String(signer.GenerateSignature());
            }

            /// <summary>
            /// A signature that does not match returns false rather than throwing. A signData that
            /// is not Base64 throws before any check is made.
            /// </summary>
            public static bool Verify(string content, string signData, string publickey)
            {
                ISigner signer = SignerUtilities.GetSigner(SignerSymbol);
                //通过公key匙验证  
                signer.Init(false, CreateKEY(false, publickey));

                byte[] signDataArray = Convert.FromBase64String(signData);
                byte[] message = encoding.GetBytes(content);
                signer.BlockUpdate(message, 0, message.Length);

                return signer.VerifySignature(signDataArray);
            }
        }

        /// <summary>
        /// Set at the start of each sale or refund. The query, receipt and manual-confirmation
        /// helpers read and write it, so they work only after one of those entry points has
        /// assigned it.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;//引用存储交易数据的实例

        public static string UnionType = "JJ:九江银联互联网支付*KM_UnionPayjj";
        /// <summary>
        /// Merchant settings that checksetting fills lazily from the ini file. secMchtNo is always
        /// copied from mchtNo there, and secret holds the Base64 private key used for signing.
        /// </summary>
        string mchtNo = "";
        string termNo = "";
        string secMchtNo = "";
        string secret = "";
        /// <summary>
        /// Default endpoint. checksetting replaces it whenever the ini key jj_payurl is non-empty.
        /// </summary>
        string url_pay = "https://pay.jjccb.com/JyPay/pospJson/";
        Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// Receipt file that WritePrintFile overwrites on every successful or hand-confirmed
        /// transaction.
        /// </summary>
        string path = Km_Log.AppDir + "\\ kmprintfile.txt";
        /// <summary>
        /// Stamped just before each POST. The catch blocks compare it with the current time to
        /// decide whether a failed call may still have reached the host.
        /// </summary>
        DateTime dt_request = DateTime.Now;

        /// <summary>
        /// Being static, it is initialized before the instance field Ini that is built from it.
        /// </summary>
        static string IniFileStr = Km_Log.AppDir + "\\kmjxc.ini";

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string errmsg = "";
            Dictionary<string, string> postdata = new Dictionary<string, string>();

            _auo_param = auo_param;

            // Only authorization value 5 may use this interface. Any other value ends the sale
            // before any setting is read or any dialog is shown.
            if (_auo_param.MobilePay != "5")
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！当前授权:" + _auo_param.MobilePay;
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            //获取扫码内容
            Km_UnionPaywayInfo KM_ScanCode = new Km_UnionPaywayInfo("N");
            KM_ScanCode.ShowDialog();
            // The scanned text is trimmed, and an empty result counts as the operator cancelling.
            string ScanCode = KM_ScanCode.Returns.Trim();
            if (ScanCode == "")
            {
                _auo_param.msg = "取消银联消费操作！";
                return -1;
            }
            //开始扫码交易
           

            string OrderNo = "";
            // The random digits are copied literally by the date format, so the order number is 14
            // timestamp digits plus three digits from 100 to 998, 17 characters in all.
            OrderNo = DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());

            // Only month-day and time are sent. saleresult_search rebuilds the full original date
            // by prefixing the current year.
            string orderDate = DateTime.Now.ToString("MMdd");
            string orderTime = DateTime.Now.ToString("HHmmss");

            postdata.Add("requestBranchCode", "0200000000032");    //和网点端交易码有关系
            postdata.Add("mchtNo", mchtNo);
            postdata.Add("termNo", termNo);
            postdata.Add("secMchtNo", secMchtNo);
            postdata.Add("outOrderNo", OrderNo);
            postdata.Add("orderName", "小票号" + OrderNo);
            postdata.Add("orderTime", orderTime);
            postdata.Add("orderDate", orderDate);
            // Amount in minor units, rounded by Convert.ToInt32 and zero-padded to 12 digits:
            // 12.34 becomes 1234 and then 000000001234.
            postdata.Add("txnAmt", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000"));
            //扫码消费报文中，终端付款码参数在A3参数中，退货报文里的付款码在A4参数中
            postdata.Add("codeNo", string.Format("A3{0}{1}", ScanCode.Length.ToString("000"), ScanCode));
            string requestcontent = "";
            // createSign adds the sign and signType fields and produces the final JSON body.
            this.createSign(postdata, out requestcontent);
            Km_Log.WriteLog("扫码消费访问地址：" + url_pay, "", null);
            Km_Log.WriteLog("扫码消费报文：" + requestcontent, "", null);
            try
            {
                RequestHelper helper = new RequestHelper();
                dt_request = DateTime.Now;
                // DoPost throws on network failures and non-success HTTP statuses, and the catch
                // below handles both.
                string httpRest = DoPost(url_pay, requestcontent, "application/json", "application/json");
                // An empty reply falls back to a result query for the order.
                if (string.IsNullOrEmpty(httpRest))
                {
                    Km_Log.WriteLog("没有收到消费请求回应，发起补单=====>", "", null);
                    // The sale result is then whatever the polling query decides, including its
                    // manual fallback.
                    return saleresult_search(OrderNo, orderDate);
                }

                Km_Log.WriteLog("扫码消费银行返回=====>：" + httpRest, "", null);

                // A body that is not valid JSON throws here and goes to the catch.
                jj_Root ret = JsonConvert.DeserializeObject<jj_Root>(httpRest);

                if (ret.code == "00")
                {
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                    // The payer number from the reply is printed as the voucher line and is also
                    // stored as CardNo.
                    WritePrintFile(path, OrderNo, auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), auo_param.SaleMoney.ToString(), "消费/ SALE", ret.data?.payNumber);
                    // PrintFile is set only if the receipt file exists after writing.
                    if (File.Exists(path)) _auo_param.PrintFile = path;
                    _auo_param.CardNo = ret.data?.payNumber;
                    return 1;
                }
                else if (ret.code == "A2") //做交易结果查询
                {
                    // A2 means the result is not yet known, so the same order number and date are
                    // polled.
                    return saleresult_search(OrderNo, orderDate);
                }
                else
                {
                    _auo_param.msg = "消费失败:返回码:" + ret.code + " " + ret.msg;
                    return -1;                    
                }                  
            }
            catch (Exception ex)
            {
                // A failure more than 3 seconds after the request started may mean the host still
                // received the sale, so the cashier decides. A quicker failure is reported as a
                // plain error.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message;
                    return CheckOrder(OrderNo, "消费/SALE", errmsg);
                }
                _auo_param.msg = "消费异常:" + ex.Message;
                Km_Log.WriteLog("UnionPay_sale 消费失败！" + _auo_param.msg, "", null);
                return -1;

            }

        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string errmsg = "";

            Dictionary<string, string> postdata = new Dictionary<string, string>();
            _auo_param = auo_param;

            if (_auo_param.MobilePay != "5")
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            _auo_param.RetType = "退货交易";

            // The dialog collects the original trace, the authorization reference and the
            // reference number. An empty Returns means it was cancelled.
            Km_UnionRetMemoBankForm unionp = new Km_UnionRetMemoBankForm(_auo_param);
            unionp.ShowDialog();
            if (unionp.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易";
                return -1;
            }

            //开始扫码交易
            string tradeTrace = unionp.OrgSerialNo;//原交易流水号
            string authId = unionp.OrgAuthId;//平台退货序列号
            string refer = unionp.OrgReferNo;//系统参考号
            string OrderNo = "";
            OrderNo = DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());

            string orderDate = DateTime.Now.ToString("MMdd");
            string orderTime = DateTime.Now.ToString("HHmmss");

            // Either the reference number alone or both trace and authId must be filled. With a
            // reference number and only one of the other two, the merchant-order refund below is
            // used.
            if (string.IsNullOrEmpty(refer))
            {
                if (string.IsNullOrEmpty(tradeTrace) || string.IsNullOrEmpty(authId))
                {
                    _auo_param.msg = "退货参数填写错误，两种退款方式选择其一填写即可！";
                    return -1;
                }
            }

            //退货的银联报文和扫码消费的银联报文格式
            if (!string.IsNullOrEmpty(tradeTrace) && !string.IsNullOrEmpty(authId))
            {
                // Trace-based refund, chosen whenever trace and authId are both filled, even if a
                // reference number is also given.
                postdata.Add("requestBranchCode", "0220200000032");    //和网点端交易码有关系
                postdata.Add("mchtNo", mchtNo);
                postdata.Add("termNo", termNo);
                postdata.Add("secMchtNo", secMchtNo);
                postdata.Add("outOrderNo", OrderNo);
                postdata.Add("orderName", "订单" + OrderNo);
                postdata.Add("orderTime", orderTime);
                postdata.Add("orderDate", orderDate);
                postdata.Add("txnAmt", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000"));
                // authId must be at least 8 characters. Its first 8 are sent as the original
                // transaction date, and a shorter value is refused.
                if (authId.Length < 8)
                {
                    _auo_param.msg = "退货参数填写错误，原凭证号不足8位！";
                    return -1;
                }
                postdata.Add("oriTxnDate", authId.Substring(0, 8));
                //扫码消费报文中，终端付款码参数在A3参数中，退货报文里的付款码在A4参数中
                postdata.Add("codeNo", "A4" + tradeTrace.Length.ToString("000") + tradeTrace);// A4参数
                postdata.Add("oriOrderNo", authId);// B0参数       
            }
            else   //退货交易-按商户订单号退
            {
                // Refund by merchant order number, sending the reference as mchtOrderNo under
                // request code 0220200000033.
                postdata.Add("requestBranchCode", "0220200000033");    //和网点端交易码有关系
                postdata.Add("mchtNo", mchtNo);
                postdata.Add("termNo", termNo);
                postdata.Add("secMchtNo", secMchtNo);
                postdata.Add("outOrderNo", OrderNo);
                postdata.Add("orderName", "订单" + OrderNo);
                postdata.Add("orderTime", orderTime);
                postdata.Add("orderDate", orderDate);
                postdata.Add("txnAmt", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000"));
                postdata.Add("mchtOrderNo", refer);// B1参数
            }
            string requestcontent = "";
            this.createSign(postdata, out requestcontent);
            Km_Log.WriteLog("退货访问地址：" + url_pay, "", null);
            Km_Log.WriteLog("退货报文：" + requestcontent, "", null);
            try
            {
                dt_request = DateTime.Now;
                string httpRest = DoPost(url_pay, requestcontent, "application/json", "application/json");
                Km_Log.WriteLog("退货返回=====>：" + httpRest, "", null);
                jj_Root ret = JsonConvert.DeserializeObject<jj_Root>(httpRest);

                // ret is null when the body is empty; like a pending code A2, that goes to the
                // refund result query.
                if (ret?.code == "00")
                {
                    _auo_param.msg = "退货成功";
                    Km_Log.WriteLog("UnionPay_Return 退货成功！", "", null);
                    WritePrintFile(path, OrderNo, auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), auo_param.SaleMoney.ToString(), "退货/ RETURN", ret.data?.payNumber);
                    if (File.Exists(path)) _auo_param.PrintFile = path;
                    _auo_param.CardNo = ret.data?.payNumber;
                    return 1;
                }
                else if (ret != null && ret.code != "A2")
                {
                    // Any code other than 00 or A2 is a definite failure.
                    _auo_param.msg = "退货失败";
                    Km_Log.WriteLog("UnionPay_Return 退货失败！", "", null);
                    return -1;
                }
                else
                {
                    // Reached for a null reply or code A2, both of which leave the result unknown.
                    return returnresult_search(OrderNo);
                }

            }
            catch (Exception ex)
            {
                // The same 3-second rule as in the sale separates an uncertain outcome from a
                // plain error.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    return CheckOrder(OrderNo, "退货/RETURN", "银联交易结果获取异常，请人工确认交易结果!" + ex.Message);
                }
                _auo_param.msg = "退货发生异常:" + ex.Message;
                Km_Log.WriteLog("UnionPay_Return 退货失败！" + _auo_param.msg, "", null);
                return -1;
            }
        }

        /// <summary>
        /// Polls the sale result up to 20 times, sleeping 2 seconds before each attempt, so at
        /// least 40 seconds pass before the CheckOrder fallback. The signed body is built once and
        /// resent unchanged, empty replies are retried, and exceptions from DoPost are not caught
        /// here but reach the caller's catch.
        /// </summary>
        private int saleresult_search(string orderno, string orderDate)
        {
            Dictionary<string, string> postdata = new Dictionary<string, string>();
            postdata.Add("requestBranchCode", "0200410000032");    //和网点端交易码有关系
            postdata.Add("mchtNo", mchtNo);
            postdata.Add("termNo", termNo);
            postdata.Add("secMchtNo", secMchtNo);
            // Current year plus the sale's MMdd, giving the eight-digit yyyyMMdd date the query
            // expects.
            postdata.Add("oriTxnDate", DateTime.Now.ToString("yyyy") + orderDate);
            postdata.Add("txnAmt", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000"));
            postdata.Add("outOrderNo", orderno);

            string requestcontent = "";
            this.createSign(postdata, out requestcontent);
            Km_Log.WriteLog("扫码消费结果查询访问地址：" + url_pay, "", null);
            Km_Log.WriteLog("扫码消费结果查询报文：" + requestcontent, "", null);
            for (int k = 0; k < 20; k++)
            {
                System.Threading.Thread.Sleep(2000);
                RequestHelper helper = new RequestHelper();
                dt_request = DateTime.Now;
                string ret = DoPost(url_pay, requestcontent, "application/json", "application/json");

                if (!string.IsNullOrEmpty(ret))
                {
                    Km_Log.WriteLog("扫码消费结果查询银行返回=====>：" + ret, "", null);
                    jj_Root jsonobj = JsonConvert.DeserializeObject<jj_Root>(ret);
                    // A non-00 outer code ends polling as a failure. Only the inner tradeState
                    // separates success, pending and closed.
                    if (jsonobj.code == "00")
                    {
                        // 00 is success, 04 still in progress, 14 revoked or closed, and any other
                        // state fails.
                        if (jsonobj.data.tradeState == "00")
                        {
                            _auo_param.msg = "消费成功";
                            Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                            WritePrintFile(path, orderno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", jsonobj.data?.payNumber);
                            if (File.Exists(path)) _auo_param.PrintFile = path;
                            _auo_param.CardNo = jsonobj.data?.payNumber;
                            return 1;
                        }
                        else if (jsonobj.data.tradeState == "04")
                        {
                            // Keeps polling. If the state never leaves 04, the loop ends in
                            // CheckOrder.
                            continue;
                        }
                        else if (jsonobj.data.tradeState == "14")
                        {
                            _auo_param.msg = "消费失败，交易已撤销或已关闭！";
                            return -1;
                        }
                        else
                        {
                            _auo_param.msg = "消费失败，返回码:" + jsonobj.data.tradeState;
                            return -1;

                        }
                    }
                    else
                    {
                        _auo_param.msg = "消费失败:返回码:" + jsonobj.code + " " + jsonobj.msg;
                        return -1;
                    }
                }
            }
            return CheckOrder(orderno, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
        }

        /// <summary>
        /// Polls the refund result up to 8 times at 2-second intervals, at least 16 seconds. Only
        /// tradeState 00 or 01 stops it early; any other state, a non-00 code or an empty reply
        /// keeps the loop going until CheckOrder.
        /// </summary>
        private int returnresult_search(string orderno)
        {
            Dictionary<string, string> postdata = new Dictionary<string, string>();

            postdata.Add("requestBranchCode", "0200410000933");    //和网点端交易码有关系
            postdata.Add("mchtNo", mchtNo);
            postdata.Add("termNo", termNo);
            postdata.Add("secMchtNo", secMchtNo);
            // The first eight characters of the refund's order number are its yyyyMMdd timestamp,
            // the date of the refund itself.
            postdata.Add("oriTxnDate", orderno.Substring(0, 8));
            postdata.Add("txnAmt", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000"));
            postdata.Add("outOrderNo", orderno);

            string requestcontent = "";
            this.createSign(postdata, out requestcontent);
            Km_Log.WriteLog("退货结果查询访问地址：" + url_pay, "", null);
            Km_Log.WriteLog("退货结果查询报文：" + requestcontent, "", null);
            for (int k = 0; k < 8; k++)
            {
                System.Threading.Thread.Sleep(2000);
                RequestHelper helper = new RequestHelper();
                dt_request = DateTime.Now;
                string returnrest = DoPost(url_pay, requestcontent, "application/json", "application/json");

                if (!string.IsNullOrEmpty(returnrest))
                {
                    Km_Log.WriteLog("退货结果查询返回=====>：" + returnrest, "", null);
                    jj_Root jsonobj = JsonConvert.DeserializeObject<jj_Root>(returnrest);

                    // The null-conditional checks let a null result or missing data fall through
                    // to the next attempt.
                    if (jsonobj?.code == "00")
                    {
                        if (jsonobj?.data?.tradeState == "00")
                        {
                            _auo_param.msg = "退货成功";
                            Km_Log.WriteLog("returnresult_search 退货成功！", "", null);
                            WritePrintFile(path, orderno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", jsonobj.data?.payNumber);
                            if (File.Exists(path)) _auo_param.PrintFile = path;
                            _auo_param.CardNo = jsonobj.data?.payNumber;
                            return 1;
                        }
                        else if (jsonobj?.data?.tradeState == "01")
                        {
                            _auo_param.msg = "退货失败";
                            return -1;
                        }
                    }
                }
            }
            return CheckOrder(orderno, "退货/RETURN", "超时未查询到交易结果，请手工确认交易结果！");
        }

        private int ReLoadOrder()
        {
            return 1;
        }

        /// <summary>
        /// Sorts the keys, drops null or empty values and any sign or signType key, then builds two
        /// views of the same pairs: k=v joined by &amp; for signing, and a JSON object for the
        /// body. For example, termNo=T1 and mchtNo=M1 sign "mchtNo=M1&amp;termNo=T1" and give
        /// {"mchtNo":"M1","termNo":"T1","sign":"...","signType":"RSA"}.
        /// </summary>
        private void createSign(IDictionary parameter, out string requestcontent)
        {
            StringBuilder sb = new StringBuilder();
            requestcontent = "";
            // Sorting makes the signed text independent of the order in which fields were added.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            requestcontent = "{";

            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0
                      && "sign".CompareTo(k) != 0 && "signType".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                    requestcontent += string.Format("\"{0}\":\"{1}\",", k, v);
                }
            }
            string signWay = Ini.ReadString("UNIONPAY", "jj_signWay", "3");

            string buf = sb.ToString().TrimEnd('&');
            Km_Log.WriteLog("加密方式" + signWay + "字符串" + buf, "", null);
            string sign = "";
            // If signing throws, Sign3 returns an empty string and the request still goes out with
            // an empty sign.
            sign = Sign3(buf);
            Km_Log.WriteLog("加密后" + sign, "", null);
            // sign and a fixed signType of RSA are appended after the sorted fields, so they are
            // never part of the signed text.
            requestcontent += string.Format("\"sign\":\"{0}\",\"signType\":\"RSA\"", sign);
            requestcontent += "}";
        }

        /// <summary>
        /// Signs with secret as a Base64 PKCS#8 private key through SignHelper.Sign, which uses
        /// MD5withRSA unless the static settings were changed. Any exception is logged and becomes
        /// an empty string.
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
                Km_Log.WriteLog("加密错误" + e.Message, "", null);
                return "";
            }

        }

        /// <summary>
        /// Fills each empty merchant setting from the UNIONPAY section of the ini file, keeps
        /// values already loaded, and always rereads the payment URL. If a setting is still empty,
        /// it shows the settings dialog for merchant number, terminal number and private key,
        /// rereads all three, and fails with the dialog's ReTurn text when one is still missing.
        /// </summary>
        private bool checksetting(out string errmsg)
        {
            errmsg = "";
            if (string.IsNullOrEmpty(this.mchtNo))
                mchtNo = Ini.ReadString("UNIONPAY", "jj_mchtNo", "");
            if (string.IsNullOrEmpty(this.termNo))
                termNo = Ini.ReadString("UNIONPAY", "jj_termNo", "");
            // The secondary merchant number always mirrors mchtNo, so it is empty only when mchtNo
            // is.
            secMchtNo = mchtNo;
            if (string.IsNullOrEmpty(this.secret))
                secret = Ini.ReadString("UNIONPAY", "jj_secret", "");

            string intpayurl = Ini.ReadString("UNIONPAY", "jj_payurl", "");
            if (!string.IsNullOrEmpty(intpayurl))
                url_pay = intpayurl;

            if (string.IsNullOrEmpty(mchtNo) || string.IsNullOrEmpty(termNo)
                || string.IsNullOrEmpty(secMchtNo) || string.IsNullOrEmpty(secret))
            {
                string[] Msg = { "商户号", "终端号", "商户私钥" };
                string[] key = { "jj_mchtNo", "jj_termNo", "jj_secret" };
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, Msg, key, "");
                frm.ShowDialog();

                mchtNo = Ini.ReadString("UNIONPAY", "jj_mchtNo", "");
                termNo = Ini.ReadString("UNIONPAY", "jj_termNo", "");
                secMchtNo = mchtNo;
                secret = Ini.ReadString("UNIONPAY", "jj_secret", "");

                if (string.IsNullOrEmpty(mchtNo) || string.IsNullOrEmpty(termNo)
                    || string.IsNullOrEmpty(secret))
                {
                    errmsg = frm.ReTurn;
                    return false;
                }
            }
            return true;
        }

        private string getrandom()
        {
            Random rd1 = new Random();
            // Next excludes its upper bound, so the result runs from 100 to 998 and always has
            // three digits.
            return rd1.Next(100, 999).ToString();
        }

        /// <summary>
        /// Overwrites the file with a fixed-layout receipt in the system default encoding. The last
        /// parameter is printed as the voucher line and is left out only when it equals the empty
        /// string.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string OrderNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if (OrderNo != "") sb.Append("银联交易凭证号：" + OrderNo + "\r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");
            byte[] szConSend = System.Text.Encoding.Default.GetBytes(sb.ToString());
            FileStream fWrite = new FileStream(path, FileMode.Create, FileAccess.Write);
            fWrite.Write(szConSend, 0, szConSend.Length);
            fWrite.Close();
        }

        /// <summary>
        /// Posts the body as UTF-8 with KeepAlive off and returns the whole response read as UTF-8.
        /// GetResponse throws WebException for network failures and non-success statuses, so a
        /// returned string always comes from a successful reply, though it may be empty.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            HttpWebRequest request;
            request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = contentType;
            request.Accept = acceptType;
            request.Method = "POST";
            request.KeepAlive = false;
            Stream outputstream = null;
            try
            {
                outputstream = request.GetRequestStream();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            byte[] senddata = Encoding.UTF8.GetBytes(postData);
            using (System.IO.Stream stream = request.GetRequestStream())
            {
                stream.Write(senddata, 0, senddata.Length);
                stream.Close();
            }

            HttpWebResponse response;
            response = (HttpWebResponse)request.GetResponse();
            Stream instream = response.GetResponseStream();
            StreamReader sr = new StreamReader(instream, Encoding.UTF8);
            //返回结果网页（html）代码
            return sr.ReadToEnd();
        }

        /// <summary>
        /// Shows the message and lets the cashier confirm the outcome. On confirmation it writes a
        /// receipt with the bank order number the cashier entered, sets CardNo to 人工确认 plus that
        /// number and returns 1; otherwise it returns -1.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();
            if (frm.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                WritePrintFile(path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), trade_type, frm.Union_OrderNo);
                if (File.Exists(path)) _auo_param.PrintFile = path;
                _auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            _auo_param.msg = "交易失败:人工确认交易结果失败！";
            return -1;
        }
    }

}

/*
 * Runs sale and refund transactions against an HTTP JSON trade service. It reads the endpoint,
 * merchant number, terminal number, app id and RSA private key from the UNIONPAY section of
 * kmjxc.ini. The Detail methods post a new trade to /open/v1/trade/push, and the Search methods
 * query /open/v1/trade/find using the order number that a pending Detail call left in
 * PayParameter. Every request puts its fields into a header dictionary and a body dictionary,
 * signs the merged, sorted key=value string through CreateSign and datasort, then sends both as
 * nested JSON objects beside the signature. Results follow one convention: 1 means settled, 0
 * means still pending, and -1 means failed with the reason in UnionPayParm.msg; any other trade
 * status is handed to CheckOrderOverTime.
 */
#region
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

#endregion

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaylkl1 : Km_UnionPayClass
    {
        #region
        public static string UnionType = "LKL1:拉卡拉云MIS前置系统API5*Km_UnionPaylkl1";
        private Km_UnionPayParm _auo_param;

        private string privatekey;
        /// <summary>
        /// Holds the PEM key text itself, not a path. Every Detail and Search method reloads it
        /// from the ini before signing, so a value only serves one request.
        /// </summary>
        private string prikey; //商户私钥
        /// <summary>
        /// Base URL from the ini, with an endpoint path appended inside each method. Each method
        /// first reassigns it from the ini, so the path is never appended twice.
        /// </summary>
        private string postUrl;
        /// <summary>
        /// This field and Ini resolve the same file against Environment.CurrentDirectory, so which
        /// file is used depends on the process working directory.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        #endregion
        /// <summary>
        /// str_name and str_ini are parallel arrays: index i pairs a label shown by the config
        /// dialog with the UNIONPAY ini key it edits, e.g. 秘钥 with prikey. Both must keep the same
        /// length and order, and the keys must match the ones read by the transaction methods.
        /// </summary>
        public Km_UnionPaylkl1()
        {
            str_name = new string[5] { "请求地址", "appId", "商户号", "终端号", "秘钥" };
            str_ini = new string[5] { "url", "appId", "mercId", "term_seq", "prikey" };
            // Sets the inherited funType field. The Detail methods declare their own local funType
            // for trade_type and leave this value unchanged.
            funType = "5";
        }

        /// <summary>
        ///  消费 交易流程
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // The Detail and Search methods read and write this.UnionPayParm, so it is assigned
            // here before Pay_Main runs.
            this.UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }

        /// <summary>
        ///  退款 交易流程
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Same ordering as the sale flow: UnionPayParm must be set before Return_Main runs.
            this.UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        /// <summary>
        ///  消费
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Posts one sale. It reads the config, asks for the payment method, then signs and
            // sends the trade and maps trans_status to 1, 0, -1 or CheckOrderOverTime. This local
            // funType becomes trade_type and is separate from the instance field of the same name.
            string funType = "";
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string mercId = Ini.ReadString("UNIONPAY", "mercId", "");       //商户号
            // The sale's order number is generated before any dialog opens. On success it becomes
            // UnionPayParm.CardNo; when pending it goes into payparm.OrderNo.
            string out_trade_no = NewPayOrderNo(0);
            string termNo = Ini.ReadString("UNIONPAY", "term_seq", "");

            prikey = Ini.ReadString("UNIONPAY", "prikey", "");
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string ts = GetTimeStamp();
            // The nonce is the current time of day to hundredths of a second, always eight digits.
            // For example, 14:05:09.37 gives "14050937", within the 32-character limit noted
            // below.
            string nonce = DateTime.Now.ToString("HHmmssff");

            // The check covers url, mercId, term_seq and prikey but not appId. If any is empty,
            // the config dialog opens. A non-empty ReTurn from it aborts with -1; otherwise all
            // five values are read again, because the dialog may have written them to the ini.
            if (postUrl == "" || mercId == "" || termNo == "" || prikey == "")
            {
                //请先配置交易参数
                Km_UnionPayMsgInfo taskForm1 = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                taskForm1.ShowDialog();
                if (taskForm1.ReTurn != "")
                {
                    this.UnionPayParm.msg = taskForm1.ReTurn;
                    return -1;
                }
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                mercId = Ini.ReadString("UNIONPAY", "mercId", "");
                termNo = Ini.ReadString("UNIONPAY", "term_seq", "");
                prikey = Ini.ReadString("UNIONPAY", "prikey", "");
                appId = Ini.ReadString("UNIONPAY", "appId", "");
            }
            // The choice is matched against the dialog's exact button text. Any other text,
            // including an empty Returns, falls to trade type "1".
            Km_UnionPayway taskForm2 = new Km_UnionPayway(UnionPayParm);
            taskForm2.ShowDialog();
            string Stylee = taskForm2.Returns;
            if (Stylee == "微信支付宝(F2)")
            {
                //聚合被扫
                funType = "6";
            }
            else if (Stylee == "商户主扫(F3)")
            {
                funType = "3";
            }
            else
            {
                //默认银联被扫
                funType = "1";
            }

            postUrl = postUrl + "/open/v1/trade/push";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            Dictionary<string, object> strreq = new Dictionary<string, object>();
            strreq.Add("trade_type", funType);     //交易类型
            strreq.Add("mch_id", mercId);       //商户号
            strreq.Add("term_seq", termNo);
            strreq.Add("out_trade_no", out_trade_no);
            // Converted to a string here because datasort casts every header and body value to
            // string.
            strreq.Add("amount", UnionPayParm.SaleMoney.ToString());   //订单金额  

            Dictionary<string, object> strhead = new Dictionary<string, object>();
            strhead.Add("app_id", appId);   //开放平台分配给商户的credential, 即为创建开放平台应用时生成的APP ID
            strhead.Add("version", "01");
            strhead.Add("ts", ts);     //时间戳，为Unix时间戳（从1970年1月1日（UTC/GMT的午夜）开始所经过的秒数，不考虑闰秒）
            strhead.Add("nonce", nonce);  //随机字符串，必填，不长于 32 位

            // The signature covers the header and body fields as they stand at this point.
            // Anything added to either dictionary afterwards would be sent but not signed.
            string signature = CreateSign(strhead, strreq, prikey);
            Km_Log.WriteLog("消费 加签 ==> " + signature);
            // Header and body are serialized to JSON strings first, so the outer serializer emits
            // them as quoted, escaped strings, e.g. "header":"{\"app_id\":\"x\"}".
            string temp = Json.ToJson(new Dictionary<string, object>
                {
                    {"header",Json.ToJson(strhead)},
                      {"body", Json.ToJson(strreq)},
                     {"sign", signature}
                });
            Km_Log.WriteLog("消费 传入参数：" + temp);
            // These three replacements turn those strings back into nested objects. Dropping the
            // quote before { and after }, then every backslash, yields "header":{"app_id":"x"}.
            // The same rewriting hits any field value, so values must not contain a backslash, "{
            // or }".
            temp = temp.Replace("\"{", "{");
            temp = temp.Replace("}\"", "}");
            temp = temp.Replace("\\", "");
            Km_Log.WriteLog("消费 格式化传入参数：" + temp);

            try
            {
                string soap = ClassDoPost(postUrl, temp, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回:" + soap.ToString());
                // The header and body are each re-parsed from their ToString text. A missing
                // header, code, msg, body, trans_status or mis_order_no throws, lands in the
                // catch, and returns -1.
                JObject jo = JsonConvert.DeserializeObject<JObject>(soap);
                var Header = JsonConvert.DeserializeObject<JObject>(jo["header"].ToString());
                string HeaderResult = Header["code"].ToString();
                string HeaderResultMsg = Header["msg"].ToString();

                Km_Log.WriteLog("消费 业务返回码:" + HeaderResult + ";业务返回码描述：" + HeaderResultMsg);
                // Only header code "00000" counts as accepted. Any other code returns -1 with the
                // code and message in UnionPayParm.msg, and the body is not read.
                if (HeaderResult != "00000")
                {
                    this.UnionPayParm.msg = "消费失败！返应码:" + HeaderResult + ";返回码描述:" + HeaderResultMsg;
                    return -1;
                }

                var body = JsonConvert.DeserializeObject<JObject>(jo["body"].ToString());
                string trans_status = body["trans_status"].ToString();
                string mis_order_no = body["mis_order_no"].ToString();
                Km_Log.WriteLog("消费 商户订单号:" + out_trade_no + ";交易状态:" + trans_status.ToString());

                // Status "2" settles the sale, with the generated order number as CardNo. Status
                // "1" or "4" returns 0 with PayType and OrderNo set on payparm, the order number
                // Pay_Search queries. Any other value closes the loading indicator and passes the
                // order to CheckOrderOverTime.
                if (trans_status == "2")
                {
                    this.UnionPayParm.msg = "消费成功！";
                    this.UnionPayParm.CardNo = out_trade_no;
                    return 1;
                }
                else if (trans_status == "1" || trans_status == "4")
                {
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = out_trade_no;
                    return 0;
                }
                else
                {
                    Km_PayLoading.EndLoading();
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = out_trade_no;
                    return CheckOrderOverTime(out_trade_no, payparm, "超时未查询到交易结果，请手工确认交易结果！");
                }
            }
            catch (Exception err)
            {
                // Post failures from ClassDoPost and parse failures both end here and return -1
                // with the exception text. payparm.OrderNo is not set on this path.
                string tishi = "消费 返回数据：异常:" + err.Message;
                Km_Log.WriteLog(tishi);
                this.UnionPayParm.msg = tishi;
                return -1;
            }

        }
        /// <summary>
        /// Queries the find endpoint by payparm.OrderNo, the number Pay_Detail stored when the sale
        /// was pending. Return codes match Pay_Detail, except that a pending status returns 0
        /// without touching payparm. TryCount only appears in log text.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string mercId = Ini.ReadString("UNIONPAY", "mercId", "");       //商户号
            string termNo = Ini.ReadString("UNIONPAY", "term_seq", "");
            string out_trade_no1 = NewPayOrderNo(0);
            prikey = Ini.ReadString("UNIONPAY", "prikey", "");
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string ts = GetTimeStamp();
            string nonce = DateTime.Now.ToString("HHmmssff");
            postUrl = postUrl + "/open/v1/trade/find";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            Dictionary<string, object> strreq = new Dictionary<string, object>();
            strreq.Add("mch_id", mercId);       //商户号
            strreq.Add("term_seq", termNo);
            strreq.Add("out_trade_no", payparm.OrderNo);

            Dictionary<string, object> strhead = new Dictionary<string, object>();
            strhead.Add("app_id", appId);   //开放平台分配给商户的credential, 即为创建开放平台应用时生成的APP ID
            strhead.Add("version", "01");
            strhead.Add("ts", ts);     //时间戳，为Unix时间戳（从1970年1月1日（UTC/GMT的午夜）开始所经过的秒数，不考虑闰秒）
            strhead.Add("nonce", nonce);  //随机字符串，必填，不长于 32 位

            string signature = CreateSign(strhead, strreq, prikey);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 加签 ==> " + signature);
            string temp = Json.ToJson(new Dictionary<string, object>
                {
                    {"header",Json.ToJson(strhead)},
                      {"body", Json.ToJson(strreq)},
                     {"sign", signature}
                });
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 传入参数：" + temp);
            temp = temp.Replace("\"{", "{");
            temp = temp.Replace("}\"", "}");
            temp = temp.Replace("\\", "");
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 格式化传入参数：" + temp);

            try
            {
                string soap = ClassDoPost(postUrl, temp, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 银行返回:" + soap.ToString());
                JObject jo = JsonConvert.DeserializeObject<JObject>(soap);
                var Header = JsonConvert.DeserializeObject<JObject>(jo["header"].ToString());
                string HeaderResult = Header["code"].ToString();
                string HeaderResultMsg = Header["msg"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 业务返回码:" + HeaderResult.ToString() + ";业务返回码描述：" + HeaderResultMsg.ToString());
                // Same acceptance rule as Pay_Detail: only "00000" goes on to read the body.
                if (HeaderResult != "00000")
                {
                    this.UnionPayParm.msg = "消费失败！返应码:" + HeaderResult + ";返回码描述:" + HeaderResultMsg;
                    return -1;
                }
                var body = JsonConvert.DeserializeObject<JObject>(jo["body"].ToString());
                string trans_status = body["trans_status"].ToString();
                string mis_order_no = body["mis_order_no"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 商户订单号:" + payparm.OrderNo + ";交易状态:" + trans_status.ToString());
                // On "2", CardNo becomes the queried order number, matching what Pay_Detail stores
                // for an immediate success.
                if (trans_status == "2")
                {
                    this.UnionPayParm.msg = "消费成功！";
                    this.UnionPayParm.CardNo = payparm.OrderNo;
                    return 1;
                }
                else if (trans_status == "1" || trans_status == "4")
                {
                    return 0;
                }
                else
                {
                    Km_PayLoading.EndLoading();
                    return CheckOrderOverTime(payparm.OrderNo, payparm, "超时未查询到交易结果，请手工确认交易结果！");
                }


            }
            catch (Exception err)
            {
                string tishi = "第" + payparm.TryCount + "查询 返回数据：异常:" + err.Message;
                Km_Log.WriteLog(tishi);
                this.UnionPayParm.msg = tishi;
                return -1;
            }
        }
        /// <summary>
        ///  退款
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            // Posts one refund to the same push endpoint as a sale. Refunds differ only by
            // trade_type and the extra out_refund_no field, and a new out_trade_no is generated
            // for the refund itself.
            string OutTradeNo = "";
            string funType = "";

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string mercId = Ini.ReadString("UNIONPAY", "mercId", "");       //商户号
            string out_trade_no = "";
            string termNo = Ini.ReadString("UNIONPAY", "term_seq", "");

            out_trade_no = NewPayOrderNo(0);

            prikey = Ini.ReadString("UNIONPAY", "prikey", "");
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string ts = GetTimeStamp();
            string nonce = DateTime.Now.ToString("HHmmssff");

            if (postUrl == "" || mercId == "" || termNo == "" || prikey == "")
            {
                //请先配置交易参数
                Km_UnionPayMsgInfo taskForm1 = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                taskForm1.ShowDialog();
                if (taskForm1.ReTurn != "")
                {
                    this.UnionPayParm.msg = taskForm1.ReTurn;
                    return -1;
                }
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                mercId = Ini.ReadString("UNIONPAY", "mercId", "");
                termNo = Ini.ReadString("UNIONPAY", "term_seq", "");
                prikey = Ini.ReadString("UNIONPAY", "prikey", "");
                appId = Ini.ReadString("UNIONPAY", "appId", "");
            }

            // Uses the same payment-method dialog as the sale, but maps the F2 choice to "15", F3
            // to "14" and anything else to "16".
            Km_UnionPayway taskForm = new Km_UnionPayway(UnionPayParm);
            taskForm.ShowDialog();
            string Stylee = taskForm.Returns;
            if (Stylee == "微信支付宝(F2)")
            {
                funType = "15";
            }
            else if (Stylee == "商户主扫(F3)")
            {
                funType = "14";
            }
            else
            {
                //默认银联被扫
                funType = "16";
            }

            // A second dialog collects the number of the trade being refunded, which is sent as
            // out_refund_no. An empty answer returns -1 before any request is built.
            Km_UnionPaywayInfo taskForm2 = new Km_UnionPaywayInfo("A");
            taskForm2.ShowDialog();
            OutTradeNo = taskForm2.Returns;
            if (OutTradeNo == "")
            {
                this.UnionPayParm.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            postUrl = postUrl + "/open/v1/trade/push";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            Dictionary<string, object> strreq = new Dictionary<string, object>();
            strreq.Add("trade_type", funType);     //交易类型
            strreq.Add("mch_id", mercId);       //商户号
            strreq.Add("term_seq", termNo);
            strreq.Add("out_trade_no", out_trade_no);
            strreq.Add("out_refund_no", OutTradeNo);  //退货单号
            // The refund amount is the current SaleMoney, not a figure read from the original
            // trade.
            strreq.Add("amount", UnionPayParm.SaleMoney.ToString());   //订单金额  

            Dictionary<string, object> strhead = new Dictionary<string, object>();
            strhead.Add("app_id", appId);   //开放平台分配给商户的credential, 即为创建开放平台应用时生成的APP ID
            strhead.Add("version", "01");
            strhead.Add("ts", ts);     //时间戳，为Unix时间戳（从1970年1月1日（UTC/GMT的午夜）开始所经过的秒数，不考虑闰秒）
            strhead.Add("nonce", nonce);  //随机字符串，必填，不长于 32 位

            string signature = CreateSign(strhead, strreq, prikey);
            Km_Log.WriteLog("退款 加签 ==> " + signature);
            string temp = Json.ToJson(new Dictionary<string, object>
                {
                    {"header",Json.ToJson(strhead)},
                    {"body", Json.ToJson(strreq)},
                    {"sign", signature}
                });
            Km_Log.WriteLog("退款 传入参数：" + temp);
            temp = temp.Replace("\"{", "{");
            temp = temp.Replace("}\"", "}");
            temp = temp.Replace("\\", "");
            Km_Log.WriteLog("退款 格式化传入参数：" + temp);

            try
            {
                string soap = ClassDoPost(postUrl, temp, "application/json", "application/json");
                Km_Log.WriteLog("退款 银行返回:" + soap.ToString());
                JObject jo = JsonConvert.DeserializeObject<JObject>(soap);
                var Header = JsonConvert.DeserializeObject<JObject>(jo["header"].ToString());
                string HeaderResult = Header["code"].ToString();
                string HeaderResultMsg = Header["msg"].ToString();
                Km_Log.WriteLog("退款 业务返回码:" + HeaderResult.ToString() + ";业务返回码描述：" + HeaderResultMsg.ToString());
                if (HeaderResult != "00000")
                {
                    this.UnionPayParm.msg = "退款失败！返应码:" + HeaderResult + ";返回码描述:" + HeaderResultMsg;
                    return -1;
                }
                var body = JsonConvert.DeserializeObject<JObject>(jo["body"].ToString());
                string trans_status = body["trans_status"].ToString();
                string mis_order_no = body["mis_order_no"].ToString();
                Km_Log.WriteLog("退款 商户订单号:" + out_trade_no + ";交易状态:" + trans_status.ToString());

                // A settled refund stores mis_order_no from the response as CardNo, whereas a sale
                // stores its own generated order number. When pending, PayType is set to Return
                // and OrderNo to the refund's out_trade_no for Return_Search.
                if (trans_status == "2")
                {
                    this.UnionPayParm.msg = "退款成功！";
                    this.UnionPayParm.CardNo = mis_order_no;
                    return 1;
                }
                else if (trans_status == "1" || trans_status == "4")
                {
                    payparm.PayType = NumPayType.Return;
                    payparm.OrderNo = out_trade_no;
                    return 0;
                }
                else
                {
                    // This branch sets OrderNo but leaves payparm.PayType as it was before
                    // CheckOrderOverTime runs.
                    Km_PayLoading.EndLoading();
                    payparm.OrderNo = out_trade_no;
                    return CheckOrderOverTime(out_trade_no, payparm, "超时未查询到交易结果，请手工确认交易结果！");
                }


            }
            catch (Exception err)
            {
                string tishi = "退款 返回数据：异常:" + err.Message;
                Km_Log.WriteLog(tishi);
                this.UnionPayParm.msg = tishi;
                return -1;
            }
        }
        /// <summary>
        /// Queries the find endpoint with payparm.OrderNo, the refund's own out_trade_no saved by
        /// Return_Detail when it was pending. Return codes follow the same 1, 0, -1 convention.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string mercId = Ini.ReadString("UNIONPAY", "mercId", "");       //商户号
            string out_trade_no1 = "";
            string termNo = Ini.ReadString("UNIONPAY", "term_seq", "");
            out_trade_no1 = NewPayOrderNo(0);
            prikey = Ini.ReadString("UNIONPAY", "prikey", "");
            string appId = Ini.ReadString("UNIONPAY", "appId", "");
            string ts = GetTimeStamp();
            string nonce = DateTime.Now.ToString("HHmmssff");
            postUrl = postUrl + "/open/v1/trade/find";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            Dictionary<string, object> strreq = new Dictionary<string, object>();
            strreq.Add("mch_id", mercId);       //商户号
            strreq.Add("term_seq", termNo);
            strreq.Add("out_trade_no", payparm.OrderNo);

            Dictionary<string, object> strhead = new Dictionary<string, object>();
            strhead.Add("app_id", appId);   //开放平台分配给商户的credential, 即为创建开放平台应用时生成的APP ID
            strhead.Add("version", "01");
            strhead.Add("ts", ts);     //时间戳，为Unix时间戳（从1970年1月1日（UTC/GMT的午夜）开始所经过的秒数，不考虑闰秒）
            strhead.Add("nonce", nonce);  //随机字符串，必填，不长于 32 位

            string signature = CreateSign(strhead, strreq, prikey);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 加签 ==> " + signature);
            string temp = Json.ToJson(new Dictionary<string, object>
                {
                    {"header",Json.ToJson(strhead)},
                    {"body", Json.ToJson(strreq)},
                    {"sign", signature}
                });
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 传入参数：" + temp);
            temp = temp.Replace("\"{", "{");
            temp = temp.Replace("}\"", "}");
            temp = temp.Replace("\\", "");
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 格式化传入参数：" + temp);

            try
            {
                string soap = ClassDoPost(postUrl, temp, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 银行返回:" + soap.ToString());
                JObject jo = JsonConvert.DeserializeObject<JObject>(soap);
                var Header = JsonConvert.DeserializeObject<JObject>(jo["header"].ToString());
                string HeaderResult = Header["code"].ToString();
                string HeaderResultMsg = Header["msg"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 业务返回码:" + HeaderResult.ToString() + ";业务返回码描述：" + HeaderResultMsg.ToString());
                if (HeaderResult != "00000")
                {
                    this.UnionPayParm.msg = "退款失败！返应码:" + HeaderResult + ";返回码描述:" + HeaderResultMsg;
                    return -1;
                }
                var body = JsonConvert.DeserializeObject<JObject>(jo["body"].ToString());
                string trans_status = body["trans_status"].ToString();
                string mis_order_no = body["mis_order_no"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 商户订单号:" + out_trade_no1 + ";交易状态:" + trans_status.ToString());
                // On "2", CardNo takes mis_order_no, as in Return_Detail.
                if (trans_status == "2")
                {
                    this.UnionPayParm.msg = "退款成功！";
                    this.UnionPayParm.CardNo = mis_order_no;
                    return 1;
                }
                else if (trans_status == "1" || trans_status == "4")
                {
                    return 0;
                }
                else
                {
                    Km_PayLoading.EndLoading();
                    return CheckOrderOverTime(payparm.OrderNo, payparm, "超时未查询到交易结果，请手工确认交易结果！");
                }

            }
            catch (Exception err)
            {
                string tishi = "第" + payparm.TryCount + "查询 返回数据：异常:" + err.Message;
                Km_Log.WriteLog(tishi);
                this.UnionPayParm.msg = tishi;
                return -1;
            }
        }


        //签名
        public string CreateSign(Dictionary<string, object> strhead, Dictionary<string, object> strreq, string privatekey)
        {
            // Signs the datasort string with SHA256withRSA over its UTF-8 bytes and returns the
            // signature as Base64. On any failure, including an unreadable key, it logs the error,
            // stores it in UnionPayParm.msg, and returns an empty string instead of throwing.
            string tempdata = datasort(strhead, strreq);
            try
            {
                Km_Log.WriteLog("待签名字符串：" + tempdata);
                string privateKeyPem = privatekey;
                //读取私钥

                AsymmetricKeyParameter pair = null;
                // PEM text containing "RSA PRIVATE", the PKCS#1 header, goes to the Pk1 loader.
                // Anything else is read as PKCS#8 by the Pk8 loader.
                if (privateKeyPem.Contains("RSA PRIVATE"))
                {
                    pair = RsaKeyHelper.loadPrivateKeyPk1(privateKeyPem);
                }
                else
                {
                    pair = RsaKeyHelper.loadPrivateKeyPk8(privateKeyPem);
                }

                ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");

                signer.Init(true, pair);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(tempdata);
                signer.BlockUpdate(bytes, 0, bytes.Length);
                return Convert.ToBase64String(signer.GenerateSignature());
            }
            catch (Exception err)
            {
                string tishi = "签名数据异常:" + err.Message;
                Km_Log.WriteLog(tishi);
                this.UnionPayParm.msg = "提示:" + tishi;
                return "";
            }

        }
        /// <summary>
        /// Builds the string to sign: it merges the keys of both dictionaries, sorts them
        /// ordinally, and joins them as key=value with &amp;, trimming the final &amp;. For a sale
        /// the order is amount, app_id, mch_id, nonce, out_trade_no, term_seq, trade_type, ts,
        /// version.
        /// </summary>
        private string datasort(Dictionary<string, object> strhead, Dictionary<string, object> strreq)
        {
            string strValue = "";

            var headkeys = strhead.Keys.ToArray();
            var reqkeys = strreq.Keys.ToArray();

            var mergekeys = headkeys.Concat(reqkeys).ToArray();

            // Ordinal comparison goes by character code, so uppercase sorts before lowercase, and
            // "a_b" precedes "ab" because '_' (95) is below 'b' (98).
            Array.Sort<string>(mergekeys, string.CompareOrdinal);

            StringBuilder builder = new StringBuilder();

            foreach (string key in mergekeys)
            {
                strValue = "";
                // A key found in both dictionaries appears twice in the merged array and takes the
                // header's value both times. A non-string value throws on the cast, and a null
                // value leaves nothing after the =.
                if (headkeys.Contains(key))
                {
                    strValue = (string)strhead[key];
                }
                else if (reqkeys.Contains(key))
                {
                    strValue = (string)strreq[key];
                }
                builder.Append(key + "=" + strValue + "&");
            }
            return builder.ToString().TrimEnd('&');
        }


        #region  获取时间戳的饿方法
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public string GetTimeStamp()
        {
            // Returns whole seconds since the Unix epoch as a decimal string. 621355968000000000
            // is the DateTime tick count of 1970-01-01 UTC, and there are 10,000,000 ticks per
            // second. A time 1.5 s after the epoch gives (621355968015000000 − 621355968000000000)
            // / 10000000 = 1, with the fraction truncated.
            DateTime now = DateTime.Now;
            // Local time is converted to UTC first because the epoch offset subtracted below is a
            // UTC instant.
            now = now.ToUniversalTime();
            long t = (now.Ticks - 621355968000000000) / 10000000;//精确到秒
            return t.ToString();
        }
        #endregion
    }
}

/*
 * Sends scan-code sales, refunds and their status queries for a point-of-sale payment step to a
 * bank payment gateway as signed JSON over HTTP POST. UnionPay_Sale and UnionPay_Return store the
 * caller's parameter object in UnionPayParm and pass it to the inherited Pay_Main and Return_Main.
 * Pay_Detail, Pay_Search, Return_Detail and Return_Search each do the same steps. They read the
 * UNIONPAY section of kmjxc.ini, nest a biz_content dictionary inside an envelope dictionary, sign
 * it with CreateSign, post it with DoPost, and check the top-level code/msg, then
 * response.sub_code, then a state field. Each returns 1 on success, 0 while the order is still
 * pending, and -1 on failure with the reason in UnionPayParm.msg. UnionPayParm must be assigned
 * before any of these run.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using talmenex;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaygdzf : Km_UnionPayClass
    {
        public static string UnionType = "GDZF:广东银联综合支付5_V1.0.1*Km_UnionPaygdzf";
        /// <summary>
        /// Holds the parameter object given to UnionPay_Sale or UnionPay_Return. Every request
        /// method and CreateSign reads or writes it, and results such as msg and CardNo go back to
        /// the caller through it.
        /// </summary>
        private Km_UnionPayParm UnionPayParm;
        /// <summary>
        /// The same path is passed to the settings dialog and used to build Ini, so values saved in
        /// the dialog are the ones read back here. The path depends on the current directory when
        /// the object is constructed.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// md5key, postUrl and url are shared fields, but every request method overwrites them from
        /// the ini file before use, so no value carries over from one call to the next.
        /// </summary>
        private String md5key = "";
        private String postUrl = "";
        private string url = "";
        public Km_UnionPaygdzf()
        {
            // Both arrays are handed to the settings dialog together, so a new setting must be
            // added to both at the same index.
            str_name = new string[] { "请求地址", "商户号", "终端号", "MD5密钥" }; //对外显示的字符
            str_ini = new string[] { "url", "mer_no", "terminal_no", "md5key" };   //对应ini里字段,和str_name按顺序一一对应
        }
        /// <summary>
        /// The parameter object is stored before Pay_Main runs because the overrides below read the
        /// field, not a method argument.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }
        /// <summary>
        /// As with sales, the field must be set first; Return_Detail and Return_Search dereference
        /// UnionPayParm directly.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        /*****************************************************
         * 消费
         * *****************************************************/
        public override int Pay_Detail(PayParameter payparm)
        {
            // Receives the payment code entered in the code dialog; an empty value means the user
            // cancelled.
            string check_no = "";
            url = Ini.ReadString("UNIONPAY", "url", "");//获取请求地址
            postUrl = url + "/pay/unifiedorder";
            String mer_no = Ini.ReadString("UNIONPAY", "mer_no", "");//获取商户号
            String terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");//获取终端号
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");//获取secretkey
            // Merchant order number is CashNo + OperNo + current time to the second + the last six
            // characters of "000000" + FlowNo. Example: FlowNo 42 gives "00000042", whose length
            // is 8, so Substring(2, 6) yields "000042". A FlowNo longer than six characters keeps
            // only its last six.
            String orderNo = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
            // The settings dialog opens only when a setting is blank. A non-empty ReTurn means the
            // user gave up, and the sale stops. When ReTurn is empty, the settings are read again
            // so that the values entered in the dialog are used.
            if (("" == postUrl || "" == mer_no || "" == terminal_no || "" == md5key))
            {
                // The dialog gets the ini path and the name/key arrays so that it can write the
                // missing settings into the same file.
                Km_UnionPayMsgInfo info = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                info.ShowDialog();
                if (info.ReTurn != "")
                {
                    UnionPayParm.msg = info.ReTurn;
                    return -1;
                }
                url = Ini.ReadString("UNIONPAY", "url", "");
                postUrl = url + "/pay/unifiedorder";
                mer_no = Ini.ReadString("UNIONPAY", "mer_no", "");
                terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");
                md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            }
            // ShowDialog blocks until the dialog closes; its Returns property then holds the code
            // that becomes auth_code.
            Km_UnionPaywayInfo auth = new Km_UnionPaywayInfo("W");
            auth.ShowDialog();
            check_no = auth.Returns;
            if (check_no == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            // extend is serialized to a JSON string and stored as a string value in biz_content,
            // and biz_content is in turn serialized into the envelope. This keeps every envelope
            // value a string, which datasort requires because it casts each value to string.
            Dictionary<string, object> extend = new Dictionary<string, object>();
            extend.Add("auth_code", check_no);//付款码
            extend.Add("terminal_no", terminal_no);
            Dictionary<string, object> biz_content = new Dictionary<string, object>();
            biz_content.Add("trans_type", "bsc");//bsc-条形码支付, wsc-声波支付
            biz_content.Add("out_trade_no", orderNo);
            // Amount is sent in cents as a whole-number string. Example: SaleMoney 12.34 times 100
            // may come out as 1233.9999…, Math.Round brings it to 1234, and ToString("0") gives
            // "1234".
            biz_content.Add("total_amount", Math.Round(UnionPayParm.SaleMoney * 100).ToString("0"));
            biz_content.Add("body", "扫码支付");
            biz_content.Add("attach", "");
            biz_content.Add("currency", "156");//156-人民币
            // Each DateTime.Now call reads the clock separately, so time_start, timestamp and
            // nonce_str can differ by a tick. nonce_str adds milliseconds to vary between
            // requests.
            biz_content.Add("time_start", DateTime.Now.ToString("yyyyMMddHHmmss"));
            biz_content.Add("extend", Json.ToJson(extend));//可将int等非string类型转成对应Json格式
            // Envelope fields. All values here are strings, and together with biz_content they
            // form the signed set.
            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("version", "1.0");
            strsign.Add("chnl_code", "000001");
            strsign.Add("mer_no", mer_no);
            strsign.Add("format", "json");
            strsign.Add("charset", "UTF-8");
            strsign.Add("encrypt_type", "aes");
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            strsign.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            strsign.Add("sign_type", "MD5");
            strsign.Add("biz_content", Json.ToJson(biz_content));
            string strData = Json.ToJson(strsign);
            // The signature is computed before "sign" is added, so it covers every other envelope
            // field but not itself. The envelope is then serialized again with the signature
            // included.
            string sign = CreateSign(strsign, md5key);//签名
            // The full signature is logged here; CreateSign logs the pre-signature text with the
            // key masked.
            Km_Log.WriteLog("消费 返回加签字符串:" + sign);
            strsign.Add("sign", sign);
            string strDatas = Json.ToJson(strsign);   //可将int等非string类型转成对应Json格式
            Km_Log.WriteLog("消费 请求地址：" + postUrl + " ;传入参数:" + strDatas);
       
            try
            {
                // DoPost throws on connection failures and on non-success HTTP statuses; the catch
                // below turns these into -1.
                string result = DoPost(postUrl, strDatas, "application/json", "application/json");//请求后台数据
                Km_Log.WriteLog("消费 银行返回:" + result.ToString());
                // The reply has a top-level code/msg pair. If either key is absent, the indexer
                // yields null and ToString throws, which also ends in the catch with -1.
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result);
                String code = jObject["code"].ToString();//返回码
                String message = jObject["msg"].ToString();//返回码描述
                // This is a substring test on the raw reply text, not a key lookup, so it passes
                // whenever "response" appears anywhere in the body.
                if (!result.Contains("response"))
                {
                    UnionPayParm.msg = "消费网关请求失败！返应码:" + code + ";返回码描述:" + message;
                    return -1;
                }
                // response is parsed from its ToString text. This works whether the gateway sends
                // it as a nested object or as a JSON string.
                var jObject2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jObject["response"].ToString());
                String return_code = jObject2["sub_code"].ToString();//业务返回码
                String return_msg = jObject2["sub_msg"].ToString();//业务返回码描述
                Km_Log.WriteLog("消费 业务返回码:" + return_code + ";业务返回码描述：" + return_msg);
                // sub_code only says the gateway accepted the business request; trade_state below
                // decides whether the money was taken.
                if (return_code == "ACQ.SUCCESS")
                {
                    String tradeState = jObject2["trade_state"].ToString();
                    String trade_no = jObject2["trade_no"].ToString();
                    Km_Log.WriteLog("消费 平台订单号:" + trade_no + ";交易状态:" + tradeState);
                    if (tradeState == "SUCCESS")
                    {
                        // On success the platform trade number goes back in CardNo, and OrderNo
                        // becomes the six-character flow suffix built as in the order number
                        // above.
                        UnionPayParm.CardNo = trade_no;
                        payparm.OrderNo = ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
                        UnionPayParm.msg = "消费成功！";
                        return 1;
                    }
                    else if (tradeState == "USERPAYING" || tradeState == "PAYERROR" || tradeState == "NOTPAY")
                    {
                        // Pending states, including PAYERROR, return 0. The type is recorded as
                        // Pay, and the platform trade number is stored in OrderNo, which is
                        // exactly what Pay_Search sends as trade_no on the next query.
                        payparm.PayType = NumPayType.Pay;
                        payparm.OrderNo = trade_no;
                        return 0;
                    }
                    else
                    {
                        // Any other trade_state, such as a closed or revoked order, is a hard
                        // failure that includes the state in the message.
                        UnionPayParm.msg = "消费失败！响应码:" + return_code + "描述:" + return_msg + "订单状态是:" + tradeState;
                        return -1;
                    }
                }
                else
                {
                    UnionPayParm.msg = "消费失败：响应码:" + return_code + "描述:" + return_msg;
                    return -1;
                }
            }
            catch (Exception e)
            {  
                // The exception text becomes the user-facing message, so network and parsing
                // errors are shown as they are.
                string str = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str);
                UnionPayParm.msg = str;
                return -1;
            }
        }

        /// <summary>
        /// Queries the status of a pending sale, using payparm.OrderNo as set by Pay_Detail's 0
        /// branch. It does not open the settings dialog, and TryCount only labels log lines and
        /// messages. The return codes mean the same as in Pay_Detail.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            url = Ini.ReadString("UNIONPAY", "url", "");//获取请求地址
            postUrl = url + "/pay/orderquery";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            String mer_no = Ini.ReadString("UNIONPAY", "mer_no", "");//获取商户号
            String terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");//获取终端号
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");//获取secretkey
            String orderNo = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
            Dictionary<string, object> biz_content = new Dictionary<string, object>();
            // The only business field of a query is the platform trade number stored earlier in
            // OrderNo.
            biz_content.Add("trade_no", payparm.OrderNo);
            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("version", "1.0");
            strsign.Add("chnl_code", "000001");
            strsign.Add("mer_no", mer_no);
            strsign.Add("format", "json");
            strsign.Add("charset", "UTF-8");
            strsign.Add("encrypt_type", "aes");
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            strsign.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            strsign.Add("sign_type", "MD5");
            strsign.Add("biz_content", Json.ToJson(biz_content));//可将int等非string类型转成对应Json格式
            string strData = Json.ToJson(strsign);
            String sign = CreateSign(strsign, md5key);//签名
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 返回加签字符串:" + sign);
            strsign.Add("sign", sign);
            string strDatas = Json.ToJson(strsign);   //可将int等非string类型转成对应Json格式
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询  请求地址：" + postUrl + " ;传入参数:" + strDatas);
         
            try
            {
                string result = DoPost(postUrl, strDatas, "application/json", "application/json");//请求后台数据
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 银行返回:" + result.ToString());
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result);
                var code = jObject["code"].ToString();//返回码
                var message = jObject["msg"].ToString();//返回码描述
                if (!result.Contains("response"))
                {
                    UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询 网关请求失败！返应码:" + code + ";返回码描述:" + message; ;
                    return -1;
                }
                var jObject2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jObject["response"].ToString());
                String return_code = jObject2["sub_code"].ToString();//业务返回码
                String return_msg = jObject2["sub_msg"].ToString();//业务返回码描述
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 业务返回码:" + return_code + ";业务返回码描述：" + return_msg);
                if (return_code == "ACQ.SUCCESS")
                {
                    String tradeState = jObject2["trade_state"].ToString();
                    String trade_no = jObject2["trade_no"].ToString();
                    Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 平台订单号:" + trade_no + ";交易状态:" + tradeState);
                    if (tradeState == "SUCCESS")
                    {
                        // On success, as in Pay_Detail, the trade number moves to CardNo and
                        // OrderNo is replaced by the flow suffix, so later queries no longer see
                        // the trade number.
                        UnionPayParm.CardNo = trade_no;
                        payparm.OrderNo = ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
                        UnionPayParm.msg = "消费成功！";
                        return 1;
                    }
                    else if (tradeState == "USERPAYING" || tradeState == "PAYERROR" || tradeState == "NOTPAY")
                    {
                        // Pending returns 0 without touching payparm, so the next query reuses the
                        // same trade_no.
                        return 0;
                    }
                    else
                    {
                        UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询 失败！响应码:" + return_code + "描述:" + return_msg + "订单状态是:" + tradeState;
                        return -1;
                    }
                }
                else
                {
                    UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询 失败：响应码:" + return_code + "描述:" + return_msg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                string str = "第" + payparm.TryCount.ToString() + "次查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str);
                UnionPayParm.msg = str;
                return -1;
            }
        }
        /*****************************************************
* 退货
* *****************************************************/
        public override int Return_Detail(PayParameter payparm)
        {
            // Refund flow with the same settings check as Pay_Detail. The value from the code
            // dialog is used as the platform trade number of the sale being refunded, and the full
            // SaleMoney is refunded.
            string check_no = "";
            url = Ini.ReadString("UNIONPAY", "url", "");//获取请求地址
            postUrl = url + "/pay/refund";
            String mer_no = Ini.ReadString("UNIONPAY", "mer_no", "");//获取商户号
            String terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");//获取终端号
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");//获取secretkey
            String orderNo = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
            if (("" == postUrl || "" == mer_no || "" == terminal_no || "" == md5key))
            {
                Km_UnionPayMsgInfo info = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                info.ShowDialog();
                if (info.ReTurn != "")
                {
                    UnionPayParm.msg = info.ReTurn;
                    return -1;
                }
                url = Ini.ReadString("UNIONPAY", "url", "");
                postUrl = url + "/pay/refund";
                mer_no = Ini.ReadString("UNIONPAY", "mer_no", "");
                terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");
                md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            }
            // The dialog is opened with "A" here rather than "W", and its Returns value is the
            // sale's trade number, not a payment code.
            Km_UnionPaywayInfo auth = new Km_UnionPaywayInfo("A");
            auth.ShowDialog();
            check_no = auth.Returns;
            if (check_no == "")
            {
                UnionPayParm.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            Dictionary<string, object> biz_content = new Dictionary<string, object>();
            // Trim removes whitespace around the entered trade number, which would otherwise
            // change both the request and its signature.
            biz_content.Add("trade_no", check_no.Trim());
            // The refund request number reuses the order-number layout with the current time, so
            // two refunds sent in different seconds get different numbers.
            biz_content.Add("out_refund_no", orderNo);
            // Cents conversion as in the sale, e.g. SaleMoney 5 becomes "500".
            biz_content.Add("refund_amount", Math.Round(UnionPayParm.SaleMoney * 100).ToString("0"));
            biz_content.Add("refund_reason", "正常退款");
            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("version", "1.0");
            strsign.Add("chnl_code", "000001");
            strsign.Add("mer_no", mer_no);
            strsign.Add("format", "json");
            strsign.Add("charset", "UTF-8");
            strsign.Add("encrypt_type", "aes");
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            strsign.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            strsign.Add("sign_type", "MD5");
            strsign.Add("biz_content", Json.ToJson(biz_content));
            string strData = Json.ToJson(strsign);
            string sign = CreateSign(strsign, md5key);//签名
            Km_Log.WriteLog("退款 返回加签字符串:" + sign);
            strsign.Add("sign", sign);
            string strDatas = Json.ToJson(strsign);   //可将int等非string类型转成对应Json格式
            Km_Log.WriteLog("退款 请求地址：" + postUrl + " ;传入参数:" + strDatas);
      
            try
            {
                string result = DoPost(postUrl, strDatas, "application/json", "application/json");
                Km_Log.WriteLog("退款 银行返回:" + result.ToString());
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result);
                var code = jObject["code"].ToString();//返回码
                var message = jObject["msg"].ToString();//返回码描述
                if (!result.Contains("response"))
                {
                    UnionPayParm.msg = "退款网关请求失败！返应码:" + code + ";返回码描述:" + message; ;
                    return -1;
                }
                var jObject2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jObject["response"].ToString());
                String return_code = jObject2["sub_code"].ToString();//业务返回码
                String return_msg = jObject2["sub_msg"].ToString();//业务返回码描述
                Km_Log.WriteLog("退款 业务返回码:" + return_code + ";业务返回码描述：" + return_msg);
                if (return_code == "ACQ.SUCCESS")
                {
                    // Refund replies carry refund_state and refund_no instead of trade_state and
                    // trade_no.
                    String refundState = jObject2["refund_state"].ToString();
                    String refund_no = jObject2["refund_no"].ToString();
                    Km_Log.WriteLog("退款 平台退款单号:" + refund_no + ";交易状态:" + refundState);
                    if (refundState == "SUCCESS")
                    {
                        UnionPayParm.CardNo = refund_no;
                        payparm.OrderNo = ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
                        UnionPayParm.msg = "退款成功！";
                        return 1;
                    }
                    else if (refundState == "PROCESSING" || refundState == "CHANGE")
                    {
                        // PROCESSING and CHANGE count as pending. refund_no is kept in OrderNo
                        // because Return_Search sends that value as refund_no.
                        payparm.PayType = NumPayType.Return;
                        payparm.OrderNo = refund_no;
                        return 0;
                    }
                    else
                    {
                        UnionPayParm.msg = "退款失败！响应码:" + return_code + "描述:" + return_msg + "订单状态是:" + refundState;
                        return -1;
                    }
                }
                else
                {
                    UnionPayParm.msg = "退款失败：响应码:" + return_code + "描述:" + return_msg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                string str = "退款 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str);
                UnionPayParm.msg = str;
                return -1;
            }

        }

        /// <summary>
        /// Queries a pending refund by the refund number stored in OrderNo. As with Pay_Search, it
        /// does not open the settings dialog, and TryCount only labels messages.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            url = Ini.ReadString("UNIONPAY", "url", "");//获取请求地址
            postUrl = url + "/pay/refundquery";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            String mer_no = Ini.ReadString("UNIONPAY", "mer_no", "");//获取商户号
            String terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");//获取终端号
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");//获取secretkey
            Dictionary<string, object> biz_content = new Dictionary<string, object>();
            // The lookup key is the platform refund number, not the merchant's out_refund_no.
            biz_content.Add("refund_no", payparm.OrderNo);
            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("version", "1.0");
            strsign.Add("chnl_code", "000001");
            strsign.Add("mer_no", mer_no);
            strsign.Add("format", "json");
            strsign.Add("charset", "UTF-8");
            strsign.Add("encrypt_type", "aes");
            strsign.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            strsign.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            strsign.Add("sign_type", "MD5");
            strsign.Add("biz_content", Json.ToJson(biz_content));//可将int等非string类型转成对应Json格式
            string strData = Json.ToJson(strsign);
            String sign = CreateSign(strsign, md5key);//签名
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 返回加签字符串:" + sign);
            strsign.Add("sign", sign);
            string strDatas = Json.ToJson(strsign);   //可将int等非string类型转成对应Json格式
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询  请求地址：" + postUrl + " ;传入参数:" + strDatas);
     
            try
            {
                string result = DoPost(postUrl, strDatas, "application/json", "application/json");//请求后台数据
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 银行返回:" + result.ToString());
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result);
                var code = jObject["code"].ToString();//返回码
                var message = jObject["msg"].ToString();//返回码描述
                if (!result.Contains("response"))
                {
                    UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次退款查询 网关请求失败！返应码:" + code + ";返回码描述:" + message; ;
                    return -1;
                }
                var jObject2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jObject["response"].ToString());
                String return_code = jObject2["sub_code"].ToString();//业务返回码
                String return_msg = jObject2["sub_msg"].ToString();//业务返回码描述
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 业务返回码:" + return_code + ";业务返回码描述：" + return_msg);
                if (return_code == "ACQ.SUCCESS")
                {
                    String refundState = jObject2["refund_state"].ToString();
                    String refund_no = jObject2["refund_no"].ToString();
                    Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 平台退款单号:" + refund_no + ";交易状态:" + refundState);
                    if (refundState == "SUCCESS")
                    {
                        // On success the refund number moves to CardNo and OrderNo becomes the
                        // six-character flow suffix.
                        UnionPayParm.CardNo = refund_no;
                        payparm.OrderNo = ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
                        UnionPayParm.msg = "退款成功！";
                        return 1;
                    }
                    else if (refundState == "PROCESSING" || refundState == "CHANGE")
                    {
                        // Pending sets the same PayType and OrderNo again, so the following query
                        // still has the refund number to send.
                        payparm.PayType = NumPayType.Return;
                        payparm.OrderNo = refund_no;
                        return 0;
                    }
                    else
                    {
                        UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次退款查询 失败！响应码:" + return_code + "描述:" + return_msg + "订单状态是:" + refundState;
                        return -1;
                    }
                }
                else
                {
                    UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次退款查询 失败：响应码:" + return_code + "描述:" + return_msg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                string str = "第" + payparm.TryCount.ToString() + "次退款查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str);
                UnionPayParm.msg = str;
                return -1;
            }
        }

        /// <summary>
        /// 签名
        /// </summary>
        public string CreateSign(Dictionary<string, object> strsign, String md5key)
        {
            // datasort runs outside the try, so a non-string value in the dictionary throws out of
            // CreateSign instead of reaching the catch below.
            String sortdata = datasort(strsign);//签名前排序
            try
            {
                Km_Log.WriteLog("排序后字符串：" + sortdata);
                // The secret is appended as a final "&key=" pair after the sorted fields, so it
                // never appears in the request body.
                string strBeforeMd5 = sortdata + "&key=" + md5key;
                Km_Log.WriteLog("签名前字符串：" + sortdata + "&key=******");
                // The text is hashed as UTF-8 and the resulting string is upper-cased before it is
                // sent as sign.
                return MD5Util.GetMD5(strBeforeMd5, "utf-8").ToUpper();
            }
            catch (Exception e)
            {
                String errmsg = "签名数据异常:" + e.Message.ToString();
                Km_Log.WriteLog(errmsg);
                // On failure, the reason is saved in msg and an empty string is returned. The
                // callers still add it as sign and send the request.
                UnionPayParm.msg = "提示:" + errmsg;
                return "";
            }
        }

        /// <summary>
        /// Builds the text to sign as key=value pairs joined by '&amp;', with keys in ordinal order
        /// and values not escaped. Example for the envelope: biz_content, charset, chnl_code,
        /// encrypt_type, format, mer_no, nonce_str, sign_type, timestamp, version. "charset" comes
        /// before "chnl_code" because 'a' is less than 'h'.
        /// </summary>
        private string datasort(Dictionary<string, object> strsign)
        {
            String[] sign = strsign.Keys.ToArray();
            // Ordinal comparison sorts by character code, so uppercase letters come before
            // lowercase ones and a key sorts before any longer key that starts with it.
            Array.Sort(sign, string.CompareOrdinal);
            StringBuilder sb = new StringBuilder();
            foreach (string s in sign)
            {
                // Each value must be a string; any other type throws InvalidCastException here. A
                // null value is appended as empty text.
                string v = (string)strsign[s];
                sb.Append(s + "=" + v + "&");
            }
            // TrimEnd removes every trailing '&', including any '&' characters at the end of the
            // last value.
            return sb.ToString().TrimEnd('&');
        }

        /// <summary>
        /// Sends postData as a UTF-8 body and returns the whole response body as text. Errors are
        /// not handled here; they propagate to the calling request method.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // ServicePointManager is process-wide, so this callback is set again on each call
                // and applies to every HttpWebRequest in the process.
                ServicePointManager.ServerCertificateValidationCallback =
                 new RemoteCertificateValidationCallback
                    (ValidateServerCertificate);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.ContentType = contentType;
                req.Accept = acceptType;
                req.Method = "POST";
                // KeepAlive false closes the connection after each request, so each call opens a
                // new connection.
                req.KeepAlive = false;
                req.GetRequestStream();
                byte[] requestBytes = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(requestBytes, 0, requestBytes.Length);
                    stream.Close();
                }
                // GetResponse throws WebException for HTTP error statuses, so an error body never
                // reaches the JSON parsing in the callers.
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();
                Encoding encoding = Encoding.UTF8;
                // The body is decoded as UTF-8 whatever charset the response header declares.
                StreamReader reader = new StreamReader(rsp.GetResponseStream(), encoding);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Accepts the server certificate only when the platform reports no SSL policy errors, the
        /// same result as the default check.
        /// </summary>
        private bool ValidateServerCertificate(Object sender, X509Certificate certificate,
         X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}

/*
 * Connects the sale screen to a remote barcode-payment API over JSON. It reads six connection
 * settings from the UNIONPAY section of kmjxc.ini and builds signed requests for payment, payment
 * query, refund and refund query. Replies are turned into the base class's 1 (done), 0 (pending)
 * and -1 (failed) results. Pay_Detail and Return_Detail load settings through UnionPay_ParmGet,
 * collect input from a dialog and send the request. A pending answer leaves the merchant number in
 * the PayParameter so Pay_Search or Return_Search can poll it, reusing the fields already loaded.
 * Confirmed payments and refunds are passed to SaveUnionPayInfo for recording.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using talmenex.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayhkzf : Km_UnionPayClass
    {
        public static string UnionType = "HKZF:嗨客支付平台*Km_UnionPayhkzf";
        /// <summary>
        /// Built from the process working directory when the type is first initialised, so the ini
        /// file is looked up wherever the program was started from.
        /// </summary>
        public static string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";

        /// <summary>
        /// Each instance opens its own reader on the shared ini path; the string fields below stay
        /// empty until UnionPay_ParmGet or UnionPay_ParmSet fills them.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);
        private string url = string.Empty;
        private string appid = string.Empty;
        private string merchant_num = string.Empty;
        private string key = string.Empty;
        private string store_num = string.Empty;
        private string staff_num = string.Empty;

        /// <summary>
        /// 初始化参数
        /// </summary>
        public Km_UnionPayhkzf()
        {
            this.funType = "5";
            // The display labels here and the ini keys in str_ini are parallel arrays: entry i of
            // one describes entry i of the other, so the settings dialog relies on both having the
            // same order and length.
            str_name = new string[] { "URL地址", "APPID", "商户编号", "密钥key", "门店编号", "员工编号" };
            str_ini = new string[] { "hkzf_url", "hkzf_appid", "hkzf_merchant_num", "hkzf_key", "hkzf_store_num", "hkzf_staff_num" };
            str_memo = "";

            // Turns on recording in SaveUnionPayInfo; with this false, successful payments and
            // refunds would not be recorded.
            recordUnionPayInfo = true;
        }

        #region 方法
        /// <summary>
        /// Charges the customer's payment barcode for UnionPayParm.SaleMoney. Returns 1 when the
        /// API reports payment done, -1 on any failure or cancel, and 0 when payment is pending. In
        /// the pending case payparm carries the merchant order number and PayType.Pay so the caller
        /// can poll through Pay_Search.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            int ll_ret;

            // Settings must be loaded before anything else, because the request fields and the
            // signing key come from the instance fields this call fills.
            if (UnionPay_ParmGet() != 1)
                return -1;

            string authCode = string.Empty;
            // 获取支付条码
            if (!string.IsNullOrWhiteSpace(UnionPayParm.AuthCode))
                authCode = UnionPayParm.AuthCode.Trim();
            else
            {
                // No barcode was supplied by the caller, so the scan dialog asks for one; an empty
                // entry is taken as the operator cancelling.
                Km_UnionPaywayInfo o_paywayinfo = new Km_UnionPaywayInfo("N");
                o_paywayinfo.ShowDialog();
                authCode = o_paywayinfo.Returns.Trim();
                if (authCode == "")
                {
                    UnionPayParm.msg = "取消扫码支付操作！";
                    return -1;
                }
            }

            // A fresh merchant order number per attempt; it is the key Pay_Search and
            // CheckOrderOverTime later use to find this payment.
            string order_no = NewPayOrderNo(1);
            Dictionary<object, object> param = new Dictionary<object, object>();

            //公共请求部分
            param.Add("store_num", store_num);              // 门店号 【必传】
            param.Add("staff_num", staff_num);              // 员工号
            param.Add("merchant_order_no", order_no);       // 商户订单号
            param.Add("auth_code", authCode);               // 用户支付码 【必传】
            param.Add("amount", UnionPayParm.SaleMoney.ToString());                     // 订单总金额，单位为元，二位小数。如果需要传入{0.01} 表示1分
            string timestamp = CommonHelper.ConvertDateTimeInt(DateTime.Now, true);
            param.Add("appid", appid);                      // 接入Appid  【必传】
            param.Add("timestamp", timestamp);              // 请求时间戳 【必传】
            param.Add("merchant_num", merchant_num);        // 商户号    【必传】

            // The signature covers every parameter added so far. The sign entry is added only
            // afterwards, and createSign also skips a key named sign, so the signature never signs
            // itself.
            string sign = createSign(key, param);
            Km_Log.WriteLog("加签 ==> " + sign);

            param.Add("sign", sign);                        // 签名结果 【必传】  

            string orderJson = Json.ToJson(param);

            // Only the payment call goes through HttpPost, which lets the hkzf_postusec setting
            // choose the transport; the query and refund calls always use Post.
            string result = HttpPost(url + "/v2/pay/barcode", orderJson);
            // AuthByOper means no usable answer arrived, so the outcome is unknown. The order
            // number is handed to CheckOrderOverTime instead of reporting failure outright.
            if (result == "AuthByOper")
                return CheckOrderOverTime(order_no, "消费/SALE", "交易发生错误，请手工确认交易结果！", "");
            // RequestError comes only from createRequest when the connection closed during send;
            // the message was already set there.
            if (result == "RequestError")
                return -1;

            // Any missing field (code, data, pay_status, order_number, c_channel) makes the
            // indexer return null and the following ToString throw. That lands in the catch below
            // and becomes -1.
            try
            {
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(result);
                string code = jsonObj["code"].ToString();
                // A code other than 000000 means the API rejected the call; its message is shown
                // with the text from getResCodeMsg.
                if (code == "000000")    // 返回成功 
                {
                    JObject data = JsonConvert.DeserializeObject<JObject>(jsonObj["data"].ToString());
                    //pay_status 支付结果 0:待支付，将会进行轮询查询  1:支付成功  4:支付异常 其他均为失败
                    string pay_status = data["pay_status"].ToString();
                    if (pay_status == "1")         // 支付成功
                    {
                        UnionPayParm.msg = "消费成功";
                        UnionPayParm.CardNo = data["order_number"].ToString();   // 平台订单号

                        Km_Log.WriteLog("HKZF.Pay_Detail 消费成功！ 交易单号:" + UnionPayParm.CardNo);

                        string as_c_channel = data["c_channel"].ToString();
                        SaveUnionPayInfo(as_sellway: "1", as_c_channel: as_c_channel, as_order_no: UnionPayParm.CardNo, as_origi_order_no: "");

                        ll_ret = 1;
                    }
                    else if (pay_status == "0")
                    {
                        // Pending: the merchant order number and type are stored so the polling
                        // caller can pass payparm back to Pay_Search.
                        payparm.OrderNo = order_no;
                        payparm.PayType = NumPayType.Pay;
                        ll_ret = 0;
                    }
                    else
                    {
                        UnionPayParm.msg = "交易失败! 接口返回支付状态：" + pay_status;
                        Km_Log.WriteLog("HKZF.Pay_Detail " + UnionPayParm.msg);
                        ll_ret = -1;
                    }
                }
                else
                {
                    string message = jsonObj["message"].ToString();

                    #region 处理返回结果10
                    UnionPayParm.msg = "交易失败! 返回状态信息：[" + getResCodeMsg(code) + "]" + message;
                    Km_Log.WriteLog("HKZF.Pay_Detail " + UnionPayParm.msg);

                    ll_ret = -1;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog("HKZF.Pay_Detail " + UnionPayParm.msg);
                ll_ret = -1;
            }
            return ll_ret;
        }

        /// <summary>
        /// Polls a pending payment by the merchant order number stored in payparm by Pay_Detail. It
        /// uses url, appid, merchant_num and key as left by the earlier UnionPay_ParmGet call on
        /// this instance; this method does not reload them. Returns 1 paid, 0 still pending or no
        /// answer, -1 failed.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            Dictionary<object, object> param = new Dictionary<object, object>();
            param.Add("merchant_order_no", payparm.OrderNo);   // 商户订单号

            string timestamp = CommonHelper.ConvertDateTimeInt(DateTime.Now, true);
            param.Add("appid", appid);
            param.Add("timestamp", timestamp);
            param.Add("merchant_num", merchant_num);

            string sign = createSign(key, param);
            Km_Log.WriteLog("加签 ==> " + sign);
            param.Add("sign", sign);

            string orderJson = Json.ToJson(param);

            string result = Post(url + "/v2/order/query", orderJson);
            // Unlike Pay_Detail, a lost answer here is treated as still pending, so polling simply
            // continues.
            if (result == "AuthByOper")
                return 0;

            try
            {
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(result);
                string code = jsonObj["code"].ToString();

                if (code == "000000")    // 返回成功
                {
                    JObject data = JsonConvert.DeserializeObject<JObject>(jsonObj["data"].ToString());
                    string pay_status = data["pay_status"].ToString();    // pay_status 支付结果 0:待支付  1:支付成功  4:支付异常 其他均为失败
                    if (pay_status == "1")         // 支付成功
                    {
                        UnionPayParm.msg = "消费成功";
                        UnionPayParm.CardNo = data["order_number"].ToString();   // 平台订单号

                        Km_Log.WriteLog("HKZF.Pay_Search 消费成功！ 交易单号:" + UnionPayParm.CardNo);

                        string as_c_channel = data["c_channel"].ToString();
                        SaveUnionPayInfo(as_sellway: "1", as_c_channel: as_c_channel, as_order_no: UnionPayParm.CardNo, as_origi_order_no: "");
                        return 1;
                    }
                    else if (pay_status == "0")
                    {
                        return 0;
                    }
                    else
                    {
                        UnionPayParm.msg = "交易失败! 接口返回支付状态：" + pay_status;
                        Km_Log.WriteLog("HKZF.Pay_Search " + UnionPayParm.msg);
                        return -1;
                    }
                }
                else
                {
                    string message = jsonObj["message"].ToString();

                    #region 处理返回结果10
                    UnionPayParm.msg = "交易失败! 返回状态信息：[" + getResCodeMsg(code) + "]" + message;
                    Km_Log.WriteLog("HKZF.Pay_Search " + UnionPayParm.msg);

                    return -1;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog("HKZF.Pay_Search " + UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// Refunds a previous payment identified by its platform order number, which the operator
        /// types into a dialog. Returns 1 on refund done, -1 on failure or cancel, and 0 when
        /// pending. In the pending case payparm holds the new merchant refund number,
        /// PayType.Return and the original order number for Return_Search.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            if (UnionPay_ParmGet() != 1)
                return -1;

            string org_order_no = string.Empty;
            string org_orderno = string.Empty;

            UnionPayParm.RetType = "退货";
            // The dialog collects the original platform order number and confirms the refund; a
            // Returns value other than 1 is treated as cancel.
            Km_UnionRetMemoBankForm_new o_retform = new Km_UnionRetMemoBankForm_new(UnionPayParm, "平台订单号_32");
            o_retform.ShowDialog();
            org_orderno = o_retform.OrgSerialNo;

            if (o_retform.Returns != "1")
            {
                UnionPayParm.msg = "取消退货操作";
                return -1;
            }

            org_order_no = org_orderno;

            // Each refund attempt gets its own merchant refund number, separate from the number of
            // the payment being refunded.
            string order_no = NewPayOrderNo(1);
            Dictionary<object, object> param = new Dictionary<object, object>();

            param.Add("store_num", store_num);        // 门店号 【必传】
            param.Add("staff_num", staff_num);        // 员工号
            param.Add("merchant_refund_no", order_no);   // 商户退单号
            param.Add("order_number", org_order_no);  // 平台订单号  必传
            // The refunded amount is the current sale amount, not an amount read back from the
            // original order.
            param.Add("amount", UnionPayParm.SaleMoney.ToString());           // 订单总金额，单位为元，二位小数。如果需要传入{0.01} 表示1分

            string timestamp = CommonHelper.ConvertDateTimeInt(DateTime.Now, true);
            param.Add("appid", appid);                // 接入Appid  【必传】
            param.Add("timestamp", timestamp);        // 请求时间戳 【必传】
            param.Add("merchant_num", merchant_num);  // 商户号    【必传】

            string sign = createSign(key, param);
            Km_Log.WriteLog("加签 ==> " + sign);

            param.Add("sign", sign);                  // 签名结果  【必传】

            string orderJson = Json.ToJson(param);

            // The refund goes through Post directly, so the hkzf_postusec switch and
            // createRequest's RequestError path do not apply here.
            string result = Post(url + "/v2/order/refund", orderJson);    // 请求api

            // As with payment, an unknown outcome is handed to CheckOrderOverTime, here together
            // with the original order number.
            if (result == "AuthByOper")
                return CheckOrderOverTime(order_no, "退货/RETURN", "交易发生错误，请手工确认交易结果！", org_order_no);

            try
            {
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(result);
                string code = jsonObj["code"].ToString();

                if (code == "000000")
                {
                    JObject data = JsonConvert.DeserializeObject<JObject>(jsonObj["data"].ToString());
                    string refund_status = data["refund_status"].ToString();    // 退款结果 0:待退款，将进行轮询查询  1:退款成功  7:退款异常 其他退款失败
                    if (refund_status == "1")
                    {
                        UnionPayParm.msg = "退款成功";

                        Km_Log.WriteLog("HKZF.Return_Detail 退款成功！");

                        string as_c_channel = "";
                        string as_order_no = data["refund_no"].ToString();     //  退单号
                        string as_origi_order_no = org_order_no;               //  平台订单号
                        // Refunds pass an empty channel code, so SaveUnionPayInfo records them
                        // with an empty sell-way flag and channel name.
                        SaveUnionPayInfo(as_sellway: "2", as_c_channel: as_c_channel, as_order_no: as_order_no, as_origi_order_no: as_origi_order_no);

                        return 1;
                    }
                    else if (refund_status == "0")
                    {
                        // All three values are needed later: OrderNo for the refund query and
                        // origi_order_no for the record Return_Search writes on success.
                        payparm.OrderNo = order_no;
                        payparm.PayType = NumPayType.Return;
                        payparm.origi_order_no = org_order_no;
                        return 0;
                    }
                    else
                    {
                        // If the reply has no fail_reason field, this line throws and the catch
                        // reports a parse error instead of the refund status.
                        string fail_reason = data["fail_reason"].ToString();        // 失败原因
                        UnionPayParm.msg = "退款失败! 接口返回退款状态:" + refund_status + " " + fail_reason;
                        Km_Log.WriteLog("HKZF.Return_Detail " + UnionPayParm.msg);

                        return -1;
                    }
                }
                else
                {
                    string message = jsonObj["message"].ToString();

                    #region 处理返回结果10
                    UnionPayParm.msg = "退款失败! 返回状态信息：[" + getResCodeMsg(code) + "]" + message;
                    Km_Log.WriteLog("HKZF.Return_Detail " + UnionPayParm.msg);

                    return -1;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "退款结果解析异常:" + ex.Message;
                Km_Log.WriteLog("HKZF.Return_Detail " + UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// Queries a pending refund by merchant refund number. Returns 1 when refunded, 0 while
        /// pending or when no answer is received, and -1 on failure.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            Dictionary<object, object> param = new Dictionary<object, object>();
            param.Add("merchant_refund_no", payparm.OrderNo);   // 商户退单号 

            string timestamp = CommonHelper.ConvertDateTimeInt(DateTime.Now, true);
            param.Add("appid", appid);
            param.Add("timestamp", timestamp);
            param.Add("merchant_num", merchant_num);

            string sign = createSign(key, param);
            Km_Log.WriteLog("加签 ==> " + sign);
            param.Add("sign", sign);

            string orderJson = Json.ToJson(param);

            // Like Pay_Search, it relies on connection fields loaded earlier on this instance.
            string result = Post(url + "/v2/order/refundquery", orderJson);    // 请求api
            if (result == "AuthByOper")
                return 0;

            try
            {
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(result);
                string code = jsonObj["code"].ToString();

                if (code == "000000")
                {
                    JObject data = JsonConvert.DeserializeObject<JObject>(jsonObj["data"].ToString());         // 返回内容
                    string refund_status = data["refund_status"].ToString();    // 退款结果 0:待退款，将进行轮询查询  1:退款成功  7:退款异常 其他退款失败
                    if (refund_status == "1")
                    {
                        UnionPayParm.msg = "退款成功";

                        Km_Log.WriteLog("HKZF.Return_Search 退款成功！");

                        string as_c_channel = "";    
                        string as_order_no = data["refund_no"].ToString();     //  退单号
                        // The original order number comes from payparm, set by Return_Detail when
                        // the refund went pending, because this method has no dialog to ask for
                        // it.
                        string as_origi_order_no = payparm.origi_order_no;               //  平台订单号
                        SaveUnionPayInfo(as_sellway: "2", as_c_channel: as_c_channel, as_order_no: as_order_no, as_origi_order_no: as_origi_order_no);
                        return 1;
                    }
                    else if (refund_status == "0")
                    {
                        return 0;
                    }
                    else
                    {
                        string fail_reason = data["fail_reason"].ToString();        // 失败原因
                        UnionPayParm.msg = "退款失败! 接口返回退款状态:" + refund_status + " " + fail_reason;
                        Km_Log.WriteLog("HKZF.Return_Search " + UnionPayParm.msg);

                        return -1;
                    }
                }
                else
                {
                    string message = jsonObj["message"].ToString();

                    #region 处理返回结果10
                    UnionPayParm.msg = "退款失败! 返回状态信息：[" + getResCodeMsg(code) + "]" + message;
                    Km_Log.WriteLog("HKZF.Return_Search " + UnionPayParm.msg);

                    return -1;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "退款结果解析异常:" + ex.Message;
                Km_Log.WriteLog("HKZF.Return_Search " + UnionPayParm.msg);
                return -1;
            }
        }

        /// <summary>
        /// Loads the six settings. If any is empty it opens the settings dialog once and reads them
        /// again. Returns 1 when all six are non-empty and -1 otherwise, with the reason in
        /// UnionPayParm.msg.
        /// </summary>
        public int UnionPay_ParmGet()
        {
            string key_str = string.Empty;

            url = Ini.ReadString("UNIONPAY", "hkzf_url", "");
            appid = Ini.ReadString("UNIONPAY", "hkzf_appid", "");
            merchant_num = Ini.ReadString("UNIONPAY", "hkzf_merchant_num", "");
            key = Ini.ReadString("UNIONPAY", "hkzf_key", "");
            store_num = Ini.ReadString("UNIONPAY", "hkzf_store_num", "");
            staff_num = Ini.ReadString("UNIONPAY", "hkzf_staff_num", "");

            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(appid) || string.IsNullOrEmpty(merchant_num) || string.IsNullOrEmpty(key)
                || string.IsNullOrEmpty(store_num) || string.IsNullOrEmpty(staff_num))
            {
                // The dialog writes the ini file itself, which is why every value is read again
                // right after it closes.
                Km_UnionPayMsgInfo o_msginfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                o_msginfo.ShowDialog();
                url = Ini.ReadString("UNIONPAY", "hkzf_url", "");
                appid = Ini.ReadString("UNIONPAY", "hkzf_appid", "");
                merchant_num = Ini.ReadString("UNIONPAY", "hkzf_merchant_num", "");
                key = Ini.ReadString("UNIONPAY", "hkzf_key", "");
                store_num = Ini.ReadString("UNIONPAY", "hkzf_store_num", "");
                staff_num = Ini.ReadString("UNIONPAY", "hkzf_staff_num", "");
                if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(appid) || string.IsNullOrEmpty(merchant_num) || string.IsNullOrEmpty(key)
                || string.IsNullOrEmpty(store_num) || string.IsNullOrEmpty(staff_num))
                {
                    UnionPayParm.msg = "取参数异常：参数不能为空！";
                    return -1;
                }
            }

            if (url.Length > 0 && url.Substring(url.Length - 1, 1) == "/")
                url = url.Substring(0, url.Length - 1);
            return 1;
        }

        /// <summary>
        /// Always opens the settings dialog, then reloads the six fields. Returns -1 if any is
        /// still empty, leaving the message on UnionPayParm rather than on auo_param.
        /// </summary>
        public override int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            string key_str = string.Empty;
            Km_UnionPayMsgInfo o_msginfo = new Km_UnionPayMsgInfo(auo_param, IniFileStr, str_name, str_ini, "");
            o_msginfo.ShowDialog();
            url = Ini.ReadString("UNIONPAY", "hkzf_url", "");
            appid = Ini.ReadString("UNIONPAY", "hkzf_appid", "");
            merchant_num = Ini.ReadString("UNIONPAY", "hkzf_merchant_num", "");
            key = Ini.ReadString("UNIONPAY", "hkzf_key", "");
            store_num = Ini.ReadString("UNIONPAY", "hkzf_store_num", "");
            staff_num = Ini.ReadString("UNIONPAY", "hkzf_staff_num", "");
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(appid) || string.IsNullOrEmpty(merchant_num) || string.IsNullOrEmpty(key)
                || string.IsNullOrEmpty(store_num) || string.IsNullOrEmpty(staff_num))
            {
                UnionPayParm.msg = "参数不能为空！";
                return -1;
            }
            return 1;
        }
        #endregion

        #region 常用类
        /// <summary>
        /// 创建sign
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private string createSign(string key, IDictionary parameter)
        {
            // Builds "k1=v1&k2=v2&...&key=<key>" from the parameters in sorted key order and
            // returns its lower-case UTF-8 MD5. For example, amount=1.00 and appid=A with key K
            // give "amount=1.00&appid=A&key=K".
            StringBuilder postSb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Sorting uses the default string comparer; the server is expected to join the
            // parameters in the same order, otherwise the signature will not match.
            akeys.Sort();
            foreach (string k in akeys)
            {
                // Every value is cast to string, so all parameters passed in must be strings; the
                // callers convert amounts with ToString for this reason.
                string v = (string)parameter[k];
                // Empty or null values are left out of the signed string, so an empty staff_num is
                // sent but not signed. Any parameter named sign or key is also left out so the
                // secret appears only once, at the end.
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0 && "key".CompareTo(k) != 0)
                {
                    postSb.Append(k + "=" + v + "&");
                }
            }
            postSb.Append("key=" + key);
            return MD5Util.GetMD5(postSb.ToString(), "utf-8").ToLower();
        }

        /// <summary>
        /// 发送请求数据
        /// </summary>
        /// <param name="_url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string createRequest(string _url, string data)
        {
            // Sends data as a UTF-8 JSON POST with HttpWebRequest and returns the raw response
            // body. On failure it returns one of two marker strings instead: RequestError for a
            // connection closed during send, and AuthByOper for any other WebException or
            // IOException. Other exception types are not caught and reach the caller.
            Km_Log.WriteLog(String.Format("请求发起 Url:{0}   \n Indata-->{1}", _url, data));
            string resData = "";

            try
            {
                #region  // //////////////////////////// 请求地址发现“基础连接已经关闭: 发送时发生错误” 设置临时方案
                // ServicePointManager is process-wide, so this TLS choice also applies to every
                // later HttpWebRequest in the program.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                #endregion

                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_url);
                request.Method = "POST";
                request.ContentType = "application/json;charset=utf-8";

                // The length must be the UTF-8 byte count, not the character count, because
                // Chinese text takes several bytes per character.
                request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(data);

                //将请求数据提交
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(data);
                request.GetRequestStream().Write(byteArray, 0, byteArray.Length);

                //把响应对象中的流数据读取出来
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                // Reads the reply as UTF-8, letting a byte-order mark override that encoding if
                // one is present.
                System.IO.StreamReader read = new System.IO.StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8, true, 1024);
                resData = read.ReadToEnd();

                read.Close();
                response.Close();
                request.Abort();
            }
            catch (System.Net.WebException e)
            {
                // The message is matched in both the Chinese and the English wording, since the
                // framework's text depends on the system language.
                if (e.Message.ToString().Contains("基础连接已经关闭: 发送时发生错误")
                    || e.Message.ToString().Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    UnionPayParm.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + _url + "]连接异常!";
                    Km_Log.WriteLog("WebException:" + UnionPayParm.msg + "\n" + e.ToString());
                    return "RequestError";
                }
                else
                {
                    UnionPayParm.msg = "请求异常";
                    Km_Log.WriteLog("WebException:" + UnionPayParm.msg + "\n" + e.ToString());
                    // Other web errors include non-success HTTP statuses, which GetResponse raises
                    // as WebException. The request may still have reached the server, so the
                    // outcome is left to the operator.
                    return "AuthByOper";
                }
            }
            catch (System.IO.IOException e)
            {
                UnionPayParm.msg = "请求异常";
                Km_Log.WriteLog("IOException:" + UnionPayParm.msg + "\n" + e.ToString());
                return "AuthByOper";
            }

            Km_Log.WriteLog("请求结果:" + resData);
            return resData;
        }

        /// <summary>
        /// Accepts a server certificate only when the TLS checks reported no errors.
        /// </summary>
        private bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Maps a reply code to a readable text and prefixes the code. For example, "100005" gives
        /// "(100005)签名不正确", and an unlisted code gives "(code)未知的交易结果". A null code would throw at
        /// the prefix step.
        /// </summary>
        public string getResCodeMsg(string code)
        {
            string codeStr = string.Empty;
            switch (code)
            {
                case "000000":
                    codeStr = "业务处理成功";
                    break;
                case "100000":
                    codeStr = "不支持的HTTP请求方法";
                    break;
                case "100001":
                    codeStr = "请求参数验证不通过";
                    break;
                case "100002":
                    codeStr = "缺少 APPID 传参或应用不存在";
                    break;
                case "100003":
                    codeStr = "请求频率限制";
                    break;
                case "100004":
                    codeStr = "签名不存在";
                    break;
                case "100005":
                    codeStr = "签名不正确";
                    break;
                case "200000":
                    codeStr = "没有操作权限";
                    break;
                case "300000":
                    codeStr = "系统错误";
                    break;
                case "300001":
                    codeStr = "内部其他平台错误";
                    break;
                case "400000":
                    codeStr = "数据不存在，如会员不存在、订单不存在";
                    break;
                case "400001":
                    codeStr = "业务条件不满足，业务不执行";
                    break;
                default:
                    codeStr = "未知的交易结果";
                    break;
            }
            codeStr= "(" + code.ToString() + ")" + codeStr;
            return codeStr;
        }

        private string Post(string _url,string postData)
        {
            string ret;
            // Uses CommonHelper.HttpByC with a 30000 timeout argument; any failure it reports is
            // mapped to AuthByOper, so callers cannot tell a connection error from an unknown
            // outcome.
            bool bol = CommonHelper.HttpByC("POST", _url, "application/json", 30000, postData, out ret);
            if (!bol)
            {
                return "AuthByOper";
            }
            return ret;
        }

        private string HttpPost(string _url, string postData)
        {
            string resData;
            // A hkzf_postusec value of exactly "1" selects the CommonHelper transport; anything
            // else, including a missing key, uses createRequest.
            if (Ini.ReadString("UNIONPAY", "hkzf_postusec", "") == "1")
            {
                resData = Post(_url, postData);
            }
            else
            {
                resData = createRequest(_url, postData);
            }
            return resData;
        }

        // 记录银联支付信息
        public void SaveUnionPayInfo(string as_sellway, string as_c_channel, string as_order_no, string as_origi_order_no)
        {
            // Does nothing unless recording was turned on in the constructor.
            if (!recordUnionPayInfo)
                return;

            string sellwayFlag = "";     // (0、银联卡 1、微信 2、支付宝 3、云闪付 4、其他方式)
            string cchannel = "";
            // Maps the API channel code to a sell-way flag and a channel name. For example, "4"
            // gives flag "3", and codes "5" to "8" all share flag "4". An unlisted or empty code,
            // as passed for refunds, leaves both strings empty.
            if (as_c_channel == "1")
            {
                sellwayFlag = "1"; cchannel = "微信";
            }
            else if (as_c_channel == "2")
            {
                sellwayFlag = "2"; cchannel = "支付宝";
            }
            else if (as_c_channel == "3")
            {
                sellwayFlag = "0"; cchannel = "银联卡";
            }
            else if (as_c_channel == "4")
            {
                sellwayFlag = "3"; cchannel = "云闪付";
            }
            else if (as_c_channel == "5")
            {
                sellwayFlag = "4"; cchannel = "银联二维码";
            }
            else if (as_c_channel == "6")
            {
                sellwayFlag = "4"; cchannel = "三峡付";
            }
            else if (as_c_channel == "7")
            {
                sellwayFlag = "4"; cchannel = "花呗分期";
            }
            else if (as_c_channel == "8")
            {
                sellwayFlag = "4"; cchannel = "京东支付";
            }
            // Records the current sale amount with the sale (1) or refund (2) type and the order
            // numbers supplied by the caller.
            UnionPayInfoAdd(as_sellway, UnionPayParm.SaleMoney.ToString(), sellwayFlag, cchannel, as_order_no, as_origi_order_no);
        }
        #endregion
    }
}

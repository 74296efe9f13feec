/*
 * Sends sale and refund requests to a payment provider's JSON HTTP API, then polls its order-query
 * endpoint until the order reaches a final state. When the result stays unknown, it falls back to
 * a cashier confirmation dialog. Each public operation reads its settings from the UNIONPAY
 * section of kmjxc.ini and builds a body whose reqData is a JSON string. It signs the request
 * through CreateSign and posts it with DoPost. Results go back through the shared _auo_param,
 * where msg, PrintFile and CardNo are filled by the query methods or by CheckOrder. The return
 * value is 1 for success and -1 otherwise.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using System.IO;
using System.Net.Security;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using System.Linq;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;


namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaylkl : Km_UnionPayClass
    {
        public static string UnionType = "LKL:拉卡拉统一支付5*Km_UnionPaylkl";

        /// <summary>
        /// Parameters of the current call. Every public and query method overwrites it first, and
        /// the result text, receipt path and order number are written back into it for the caller.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        private string privatekey; //商户私钥内容
        /// <summary>
        /// Path of the PEM file read by GetPrivateKey. Only UnionPay_Sale and UnionPay_Return set
        /// it, so the query methods sign with the path left by the operation that called them.
        /// </summary>
        private string prikeypath; 

        /// <summary>
        /// Both IniFileStr and Ini point at kmjxc.ini in the process working directory, which need
        /// not be the program folder. IniFileStr is handed to the settings dialog, while Ini is
        /// used for reads and for the security flag.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Each method reloads the base url from the ini before appending its endpoint path, so the
        /// path never stacks across calls.
        /// </summary>
        private string postUrl;

        public Km_UnionPaylkl()
        {
            // Labels and ini keys are index-aligned: entry n of str_name captions key n of str_ini
            // in the settings dialog, seven pairs in all.
            this.str_name = new string[] { "请求地址", "appId", "证书序列号", "商户号", "终端号", "终端IP", "证书路径" };
            this.str_ini = new string[] { "url", "appId", "serialNo", "mercId", "termNo", "termIp", "prikeypath" };
        }

        /// <summary>
        /// Collects an authorization code from the cashier and posts a micropay request. It then
        /// passes the order id to SearchPayReslut, whose result decides the return value; the
        /// micropay retCode and retMsg are only logged.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            string AuthCode = "";//授权码  

            // int.Parse throws on a non-numeric MobilePay before any try block is entered. Values
            // below 5 stop the sale with a message.
            if (int.Parse(this._auo_param.MobilePay) < 5)
            {
                this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", ""); //url地址            
            string mercId = Ini.ReadString("UNIONPAY", "mercId", ""); //商户号
            string termNo = Ini.ReadString("UNIONPAY", "termNo", ""); //终端号
            string termIp = Ini.ReadString("UNIONPAY", "termIp", ""); //设备ip
            // The order id joins the cash register no, the operator no, the current time to the
            // second and the last six digits of FlowNo padded with zeros. For example, FlowNo "42"
            // becomes "00000042" and then "000042", and "1234567" gives "234567". Two calls in the
            // same second with the same inputs yield the same id.
            string orderId = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                 
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", ""); // 商户私钥
            string appId = Ini.ReadString("UNIONPAY", "appId", ""); //应用ID
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", ""); //证书序列号     
            // Whole seconds since the Unix epoch, used in the Authorization header and the signed
            // text. The body's own timestamp field is a separate local-time value with
            // milliseconds.
            string timestamp = GetTimeStamp();           
            // Twelve-digit nonce running from month through hundredths of a second. It goes into
            // both the header nonce_str and the body rnd field.
            string nonce = DateTime.Now.ToString("MMddHHmmssff");

            // Any empty setting opens the settings dialog. A non-empty ReTurn aborts with that
            // text as msg, while an empty one lets the sale go on.
            if (postUrl == "" || mercId == "" || termNo == "" || prikeypath == "" || appId=="" || serialNo=="" || termIp=="")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(this._auo_param, this.IniFileStr, this.str_name, this.str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    this._auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }

            // The dialog's Returns value is sent as authCode; an empty value means the cashier
            // cancelled.
            Km_UnionPaywayInfo km1 = new Km_UnionPaywayInfo("W");
            km1.ShowDialog();
            AuthCode = km1.Returns;
            if (AuthCode == "")
            {
                this._auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            
            postUrl = postUrl + "/labs/txn/labs_order_micropay";
            Km_Log.WriteLog("地址 ==> " + postUrl);

            // The amount is sent in cents as a whole-number string. For example, SaleMoney 12.5
            // becomes 1250.0, then is rounded and converted to 1250 and sent as "1250".
            Dictionary<string, object> reqDatadata = new Dictionary<string, object>() { { "mercId", mercId }, { "termNo", termNo }, { "authCode", AuthCode }, { "orderId", orderId }, { "amount", Convert.ToInt64(Math.Round(this._auo_param.SaleMoney * 100)).ToString() } };
            // reqData is serialized to a JSON string first, so the posted body carries it as an
            // escaped string rather than a nested object. termExtInfo is hand-built JSON text in
            // the same way.
            Dictionary<string, object> strsign = new Dictionary<string, object>() { { "ver", "1.0.0" }, { "timestamp", DateTime.Now.ToString("yyyyMMddHHmmssfff") }, { "rnd", nonce }, { "reqId", orderId }, { "termExtInfo", "{\"termIp\":\"" + termIp + "\"}" }, { "reqData", Json.ToJson(reqDatadata) } };
            // If signing fails, CreateSign returns an empty string and puts the reason in msg.
            string sign = CreateSign(strsign, privatekey, appId, serialNo, timestamp, nonce);
            Km_Log.WriteLog("消费 加签 ==> " + sign);
            string signType = "LKLAPI-SHA256withRSA-AES128";
            // The header value is the scheme name, a space, then appid, serial_no, timestamp,
            // nonce_str and signature as quoted pairs joined by commas. The timestamp and nonce
            // must be the same ones passed to CreateSign.
            string authorization = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + sign + "\"";
            string Authorization = signType + " " + authorization;
            Km_Log.WriteLog("消费 传入认证：" + Authorization);
            string Json_data = Json.ToJson(strsign);
            Km_Log.WriteLog("消费 传入参数：" + Json_data);

            try
            {
                string unionresult = DoPost(postUrl, Json_data, "application/json", "application/json", Authorization);
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + unionresult);
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(unionresult);
                string retCode = jsonObj["retCode"].ToString();
                string retMsg = jsonObj["retMsg"].ToString();
                Km_Log.WriteLog("UnionPay_sale 返回码:" + retCode + ";结果描述：" + retMsg + ";");

                // The final answer comes from polling, which can run 120 rounds of at least a
                // second each. SearchPayReslut catches its own errors and may open the manual
                // confirmation dialog itself.
                if (SearchPayReslut(this._auo_param, orderId) == 1)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "UnionPay_sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg);
                // A TLS negotiation failure, matched by its English or Chinese message text, sets
                // security=1 so later DoPost calls restrict themselves to TLS 1.0. The cashier is
                // then asked to start the transaction again.
                if (ex.Message.Contains("The requested security protocol is not supported") || ex.Message.Contains("不支持请求的安全协议"))
                {
                    Ini.IniWriteValue("UNIONPAY", "security", "1");
                    ErrMsg = ErrMsg + " 请重新发起交易！";
                    this._auo_param.msg = ErrMsg;
                    return -1;
                }
                else
                {
                    // Any other failure, such as a missing retCode or retMsg in the response,
                    // leaves the outcome unknown, so the cashier confirms it by hand through
                    // CheckOrder.
                    ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + orderId;
                    string flowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(flowno, "消费/SALE", orderId, ErrMsg);
                }
            }
        }

        /// <summary>
        /// Mirrors UnionPay_Sale for refunds. The dialog supplies the provider order number of the
        /// original sale, a new refund order id is built, and SearchReFundReslut polls that refund
        /// id.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string AuthCode = ""; //订单编号

            if (int.Parse(this._auo_param.MobilePay) < 5)
            {
                this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", ""); //url地址            
            string mercId = Ini.ReadString("UNIONPAY", "mercId", ""); //商户号
            string termNo = Ini.ReadString("UNIONPAY", "termNo", ""); //终端号
            string termIp = Ini.ReadString("UNIONPAY", "termIp", ""); //设备ip
            string orderId = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
            
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", ""); // 商户私钥
            string appId = Ini.ReadString("UNIONPAY", "appId", ""); //应用ID
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", ""); //证书序列号     
            string timestamp = GetTimeStamp();
            
            string nonce = DateTime.Now.ToString("MMddHHmmssff");

            // Same settings test as the sale, but without termIp.
            if (postUrl == "" || mercId == "" || termNo == "" || prikeypath == "" || appId == "" || serialNo == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(this._auo_param, this.IniFileStr, this.str_name, this.str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    this._auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }

            // Here the dialog's Returns value is sent as lklOrderNo, not as an authorization code.
            Km_UnionPaywayInfo km1 = new Km_UnionPaywayInfo("A");
            km1.ShowDialog();
            AuthCode = km1.Returns;
            if (AuthCode == "")
            {
                this._auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }

            postUrl = postUrl + "/labs/txn/labs_order_refund";
            Km_Log.WriteLog("地址 ==> " + postUrl);

            // refundOrderId is the freshly built orderId. The amount uses the same cents
            // conversion, so 8.5 gives "850".
            Dictionary<string, object> reqDatadata = new Dictionary<string, object>() { { "mercId", mercId }, { "termNo", termNo }, { "refundOrderId", orderId }, { "lklOrderNo", AuthCode }, { "amount", Convert.ToInt64(Math.Round(this._auo_param.SaleMoney * 100)).ToString() } };
            Dictionary<string, object> strsign = new Dictionary<string, object>() { { "ver", "1.0.0" }, { "timestamp", DateTime.Now.ToString("yyyyMMddHHmmssfff") }, { "rnd", nonce }, { "reqId", orderId }, { "termExtInfo", "{\"termIp\":\"" + termIp + "\"}" }, { "reqData", Json.ToJson(reqDatadata) } };
            string sign = CreateSign(strsign, privatekey, appId, serialNo, timestamp, nonce);
            Km_Log.WriteLog("退货 加签 ==> " + sign);
            string signType = "LKLAPI-SHA256withRSA-AES128";
            string authorization = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + sign + "\"";
            string Authorization = signType + " " + authorization;
            Km_Log.WriteLog("退货 传入认证：" + Authorization);
            string Json_data = Json.ToJson(strsign);
            Km_Log.WriteLog("退货 传入参数：" + Json_data);
            try
            {
                string unionresult = DoPost(postUrl, Json_data, "application/json", "application/json", Authorization);
                Km_Log.WriteLog("退货 银行返回=====>：" + unionresult);
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(unionresult);
                string retCode = jsonObj["retCode"].ToString();
                string retMsg = jsonObj["retMsg"].ToString();
                Km_Log.WriteLog("退货 返回码:" + retCode + ";结果描述：" + retMsg + ";");

                // Any result other than 1, whether a timeout, a failed state or a query error,
                // goes to CheckOrder for manual confirmation.
                if (SearchReFundReslut(this._auo_param, orderId) == 1)
                {
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("退货 失败！即将走人工确认");
                    string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + orderId;
                    string flowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(flowno, "消费/SALE", orderId, ErrMsg);
                }                    
            }            
            catch (Exception ex)
            {
                string ErrMsg = "退货 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg);

                if (ex.Message.Contains("The requested security protocol is not supported") || ex.Message.Contains("不支持请求的安全协议"))
                {
                    Ini.IniWriteValue("UNIONPAY", "security", "1");
                    ErrMsg = ErrMsg + " 请重新发起交易！";
                    this._auo_param.msg = ErrMsg;
                    return -1;
                }
                else
                {
                    ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + orderId;
                    string flowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(flowno, "退货/REFUND", orderId, ErrMsg);
                }
            }
        }

        /// <summary>
        /// Polls the order-query endpoint for ornOrderId once per second, up to 120 times, and
        /// decides the sale result from tradeState.
        /// </summary>
        private int SearchPayReslut(Km_UnionPayParm auo_param, string ornOrderId)
        {
            this._auo_param = auo_param;
            postUrl = Ini.ReadString("UNIONPAY", "url", ""); //url地址            
            string mercId = Ini.ReadString("UNIONPAY", "mercId", ""); //商户号
            string termNo = Ini.ReadString("UNIONPAY", "termNo", ""); //终端号
            string termIp = Ini.ReadString("UNIONPAY", "termIp", ""); //设备ip
            // The query's reqId gets its own id built the same way. It is computed once, so every
            // round reuses it together with the same header timestamp and nonce.
            string orderId = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", ""); // 商户私钥
            string appId = Ini.ReadString("UNIONPAY", "appId", ""); //应用ID
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", ""); //证书序列号     
            string timestamp = GetTimeStamp();
            string nonce = DateTime.Now.ToString("MMddHHmmssff");

            postUrl = postUrl + "/labs/txn/labs_order_query";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            try
            {
                // i runs from 1 to 120, and the one-second sleep comes before each request, so the
                // first query goes out after a second.
                for (int i = 1; i < 121; i++)
                {
                    System.Threading.Thread.Sleep(1000);
                    Dictionary<string, object> reqDatadata = new Dictionary<string, object>() { { "mercId", mercId }, { "termNo", termNo }, { "ornOrderId", ornOrderId } };
                    // Only the body timestamp changes between rounds.
                    Dictionary<string, object> strsign = new Dictionary<string, object>() { { "ver", "1.0.0" }, { "timestamp", DateTime.Now.ToString("yyyyMMddHHmmssfff") }, { "rnd", nonce }, { "reqId", orderId }, { "termExtInfo", "{\"termIp\":\"" + termIp + "\"}" }, { "reqData", Json.ToJson(reqDatadata) } };
                    string sign = CreateSign(strsign, privatekey, appId, serialNo, timestamp, nonce);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 加签 ==> " + sign);
                    string signType = "LKLAPI-SHA256withRSA-AES128";
                    string authorization = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + sign + "\"";
                    string Authorization = signType + " " + authorization;
                    Km_Log.WriteLog("第" + i.ToString() + "查询 传入认证：" + Authorization);
                    string Json_data = Json.ToJson(strsign);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 传入参数：" + Json_data);

                    string unionresult = DoPost(postUrl, Json_data, "application/json", "application/json", Authorization);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 银行返回=====>：" + unionresult);

                    JObject jsonObj = JsonConvert.DeserializeObject<JObject>(unionresult);
                    string retCode = jsonObj["retCode"].ToString();
                    string retMsg = jsonObj["retMsg"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询 返回码:" + retCode + ";结果描述：" + retMsg + ";");

                    // "000000" means the query itself succeeded. respData is then parsed a second
                    // time because it arrives as a JSON string inside the response.
                    if (retCode == "000000")
                    {
                        //查询成功
                        jsonObj = JsonConvert.DeserializeObject<JObject>(jsonObj["respData"].ToString());
                        string tradeState = jsonObj["tradeState"].ToString();
                        string lklOrderNo = jsonObj["lklOrderNo"].ToString();
                        Km_Log.WriteLog("第" + i.ToString() + "查询交易状态:" + tradeState + ";拉卡拉商户订单号：" + lklOrderNo);

                        // On SUCCESS the receipt is written and PrintFile is set when the file
                        // exists. ornOrderId is stored in CardNo and the method returns 1.
                        if (tradeState == "SUCCESS")
                        {
                            this._auo_param.msg = "消费成功";
                            Km_Log.WriteLog("消费成功！");
                            //写小票打印文件
                            string fileph = Km_Log.AppDir + "\\kmprintfile.txt";
                            string flowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                            // For a sale, the provider number fills the platform-order line and
                            // ornOrderId fills the merchant-order line; the refund line is left
                            // out.
                            WritePrintFile(fileph, flowno, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), "消费/ SALE", lklOrderNo, ornOrderId, "");
                            if (File.Exists(fileph))
                            {
                                this._auo_param.PrintFile = fileph;
                            }
                            this._auo_param.CardNo = ornOrderId;
                            return 1;
                        }
                        else if (tradeState == "DEAL" || tradeState == "UNKNOWN")
                        {
                            // DEAL and UNKNOWN count as still in progress and lead to another
                            // round. Any other state is a final failure with msg set.
                            continue;
                        }
                        else
                        {
                            this._auo_param.msg = "消费失败：响应码:" + retCode + ";响应描述：" + retMsg + ";交易状态失败：" + tradeState;
                            return -1;
                        }
                    }
                    else
                    {
                        // A non-success retCode on the query ends polling at once with -1 rather
                        // than retrying.
                        this._auo_param.msg = "消费失败：返回码:" + retCode + ";结果描述：" + retMsg + ";";
                        return -1;
                    }
                }
                // All 120 rounds passed without a final state, so the cashier decides.
                Km_Log.WriteLog("消费超时失败！即将走人工确认");
                string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + ornOrderId;
                string flowno1 = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flowno1, "消费/SALE", ornOrderId, ErrMsg);
            }            
            catch (Exception ex)
            {
                // Exceptions from posting or parsing, such as a missing respData field, go to
                // manual confirmation here instead of reaching the caller.
                string ErrMsg = "查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg);
                string flowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flowno, "消费/SALE", ornOrderId, "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + ornOrderId);
            } 
        }

        /// <summary>
        /// Same polling as SearchPayReslut, applied to the refund id. Only SUCCESS returns 1;
        /// failed states, a bad retCode and the timeout all return -1 without setting msg, and
        /// UnionPay_Return then opens CheckOrder.
        /// </summary>
        private int SearchReFundReslut(Km_UnionPayParm auo_param, string ornOrderId)
        {
            this._auo_param = auo_param;
            postUrl = Ini.ReadString("UNIONPAY", "url", ""); //url地址            
            string mercId = Ini.ReadString("UNIONPAY", "mercId", ""); //商户号
            string termNo = Ini.ReadString("UNIONPAY", "termNo", ""); //终端号
            string termIp = Ini.ReadString("UNIONPAY", "termIp", ""); //设备ip
            string orderId = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", ""); // 商户私钥
            string appId = Ini.ReadString("UNIONPAY", "appId", ""); //应用ID
            string serialNo = Ini.ReadString("UNIONPAY", "serialNo", ""); //证书序列号     
            string timestamp = GetTimeStamp();
            string nonce = DateTime.Now.ToString("MMddHHmmssff");           

            postUrl = postUrl + "/labs/txn/labs_order_query";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            try
            {
                for (int i = 1; i < 121; i++)
                { 
                    System.Threading.Thread.Sleep(1000);
                    Dictionary<string, object> reqDatadata = new Dictionary<string, object>() { { "mercId", mercId }, { "termNo", termNo }, { "ornOrderId", ornOrderId } };
                    Dictionary<string, object> strsign = new Dictionary<string, object>() { { "ver", "1.0.0" }, { "timestamp", DateTime.Now.ToString("yyyyMMddHHmmssfff") }, { "rnd", nonce }, { "reqId", orderId }, { "termExtInfo", "{\"termIp\":\"" + termIp + "\"}" }, { "reqData", Json.ToJson(reqDatadata) } };
                    string sign = CreateSign(strsign, privatekey, appId, serialNo, timestamp, nonce);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 加签 ==> " + sign);
                    string signType = "LKLAPI-SHA256withRSA-AES128";
                    string authorization = "appid=\"" + appId + "\",serial_no=\"" + serialNo + "\",timestamp=\"" + timestamp + "\",nonce_str=\"" + nonce + "\",signature=\"" + sign + "\"";
                    string Authorization = signType + " " + authorization;
                    Km_Log.WriteLog("第" + i.ToString() + "查询 传入认证：" + Authorization);
                    string Json_data = Json.ToJson(strsign);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 传入参数：" + Json_data);

                    string unionresult = DoPost(postUrl, Json_data, "application/json", "application/json", Authorization);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 银行返回=====>：" + unionresult);

                    JObject jsonObj = JsonConvert.DeserializeObject<JObject>(unionresult);
                    string retCode = jsonObj["retCode"].ToString();
                    string retMsg = jsonObj["retMsg"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询 返回码:" + retCode + ";结果描述：" + retMsg + ";");

                    if (retCode == "000000")
                    {
                        //查询成功
                        jsonObj = JsonConvert.DeserializeObject<JObject>(jsonObj["respData"].ToString());
                        string tradeState = jsonObj["tradeState"].ToString();
                        string lklOrderNo = jsonObj["lklOrderNo"].ToString();                        
                        Km_Log.WriteLog("第" + i.ToString() + "查询交易状态:" + tradeState + ";拉卡拉商户订单号：" + lklOrderNo);
                        if (tradeState == "SUCCESS")
                        {
                            this._auo_param.msg = "退货成功";
                            Km_Log.WriteLog("退货成功！");
                            //写小票打印文件
                            string fileph = Km_Log.AppDir + "\\kmprintfile.txt";
                            string flowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                            // For a refund, the order id fills the refund-order line and the
                            // merchant-order line is omitted.
                            WritePrintFile(fileph, flowno, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), "退货/ REFUND", lklOrderNo, "", ornOrderId);

                            if (File.Exists(fileph))
                            {
                                this._auo_param.PrintFile = fileph;
                            }
                            this._auo_param.CardNo = ornOrderId;
                            return 1; 
                        }
                        else if (tradeState == "DEAL" || tradeState == "UNKNOWN")
                        {
                            continue;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {                        
                        return -1;
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                // The exception text goes into msg and the method returns -1, after which
                // UnionPay_Return falls through to CheckOrder.
                string ErrMsg = "查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg);
                this._auo_param.msg = "提示:" + ErrMsg;
                return -1;
            }
        }

        /// <summary>
        /// The signed text is appId, serialNo, timestamp, nonce and the JSON of strsign, each
        /// followed by a newline. Its UTF-8 bytes are signed with SHA256withRSA using the key read
        /// by GetPrivateKey, and the signature is returned as Base64. Any failure returns an empty
        /// string and sets msg.
        /// </summary>
        public string CreateSign(Dictionary<string, object> strsign, string privatekey, string appId, string serialNo, string timestamp, string nonce)
        {
            // The sorted key=value string is written to the log only; the text that is signed is
            // built on the next line.
            string signStr = datasort(strsign);
            Km_Log.WriteLog("排序后的字符串：" + signStr);
            string data = appId + "\n" + serialNo + "\n" + timestamp + "\n" + nonce + "\n" + Json.ToJson(strsign) + "\n";
            try
            {
                Km_Log.WriteLog("待签名字符串：" + data);

                string Key = GetPrivateKey();
                AsymmetricKeyParameter privateKey = null;

                // A PEM carrying the "RSA PRIVATE" label is loaded as PKCS#1, and anything else as
                // PKCS#8.
                if (Key.Contains("RSA PRIVATE"))
                {
                    privateKey = RsaKeyHelper.loadPrivateKeyPk1(Key);
                }
                else
                {
                    privateKey = RsaKeyHelper.loadPrivateKeyPk8(Key);
                }
                
                ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");

                signer.Init(true, privateKey);

                byte[] dataBytes = Encoding.UTF8.GetBytes(data);

                signer.BlockUpdate(dataBytes, 0, dataBytes.Length);

                return Convert.ToBase64String(signer.GenerateSignature());
            }
            catch (Exception ex)
            {
                string ErrMsg = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg);
                this._auo_param.msg = "提示:" + ErrMsg;
                return "";
            }
        }
        private string GetPrivateKey()
        {
            // Throws when prikeypath is empty or the file is missing; CreateSign catches this.
            return File.ReadAllText(prikeypath);
        }
        private string GetPublickKey()
        {
            return File.ReadAllText(prikeypath);
        }

        public string GetTimeStamp()
        {
            // Convert.ToInt64 on the double rounds the fractional seconds to the nearest integer
            // instead of truncating them.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }
        private string datasort(Dictionary<string, object> strsign)
        {
            string[] sortedKeys = strsign.Keys.ToArray();
            Array.Sort(sortedKeys, string.CompareOrdinal);
            var builder = new StringBuilder();
            foreach (var key in sortedKeys)
            {
                // The cast assumes every value is a string; a value of any other type throws
                // InvalidCastException.
                var value = (string)strsign[key];
                builder.Append(key + "=" + value + "&");
            }
            return builder.ToString().TrimEnd('&');
        }

        /// <summary>
        /// Posts the UTF-8 body with the given Authorization header and returns the UTF-8 response
        /// text. A non-success HTTP status surfaces as a WebException from GetResponse, and every
        /// error is logged and rethrown to the caller.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType, string authorization)
        {
            try
            {
                HttpWebRequest httpWebRequest = null;

                ServicePointManager.Expect100Continue = true;

                // A security value of "0", or no value at all, allows TLS 1.2, 1.1 and 1.0. Any
                // other value restricts to TLS 1.0. These ServicePointManager settings apply to
                // the whole process, not just this request.
                if (Ini.ReadString("UNIONPAY", "security", "0") == "0")
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                }
                else
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls; //.net 3.5 兼容做法
                }

                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    httpWebRequest.KeepAlive = false;

                    // These process-wide settings are applied only when the url is https.
                    ServicePointManager.CheckCertificateRevocationList = true;
                    ServicePointManager.DefaultConnectionLimit = 100;
                    ServicePointManager.Expect100Continue = false;
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                }

                httpWebRequest.ContentType = contentType;
                httpWebRequest.Accept = acceptType;
                httpWebRequest.Method = "POST";

                httpWebRequest.KeepAlive = false;
                httpWebRequest.Referer = null;
                httpWebRequest.AllowAutoRedirect = true;
                httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                httpWebRequest.Accept = "*/*";

                httpWebRequest.Proxy = null;

                httpWebRequest.UseDefaultCredentials = true;
                httpWebRequest.PreAuthenticate = true;
                httpWebRequest.Credentials = CredentialCache.DefaultCredentials;

                // The header carries the signature scheme string built by the caller, unchanged.
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, authorization);

                byte[] bs = System.Text.Encoding.UTF8.GetBytes(postData);
                using (Stream reqStream = httpWebRequest.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                    reqStream.Close();
                }

                string resultStr = "";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        resultStr = sr.ReadToEnd();
                    }
                }

                httpWebRequest.Abort();
                return resultStr;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("lkl.DoPost:" + ex.Message);
                throw ex;
            }
        }
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
        //生成小票文件KM_UNIONPAY
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string pay_order_id, string out_trade_no, string out_refund_no)
        {
            // Builds a plain-text receipt; each order-number block appears only when its argument
            // is non-empty. The text is encoded with Encoding.Default, the system ANSI code page,
            // and FileMode.Create overwrites any earlier receipt at the path.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("           POS签购单           \r\n");
            stringBuilder.Append("-------------------------------\r\n");
            stringBuilder.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            stringBuilder.Append("日期时间: " + datetime + "\r\n");
            stringBuilder.Append("金额: RMB " + money + "\r\n");
            stringBuilder.Append("交易类型: " + trade_type + "\r\n");
            if (pay_order_id != "")
            {
                stringBuilder.Append("平台订单号：\r\n");
                stringBuilder.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                stringBuilder.Append("商户订单号：\r\n");
                stringBuilder.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                stringBuilder.Append("退款订单号：\r\n");
                stringBuilder.Append(out_refund_no + "\r\n");
            }
            stringBuilder.Append("-------------------------------\r\n");
            stringBuilder.Append("            仅供参考             \r\n");

            byte[] data = System.Text.Encoding.Default.GetBytes(stringBuilder.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }
        /// <summary>
        /// Shows the cashier a dialog with ErrMsg. If confirmed, it reports success, attaches the
        /// receipt file when one exists at the usual path, and stores the typed order number in
        /// CardNo behind a fixed prefix. If rejected, it returns -1 with a failure message.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            FrmEndOrderByCasher frmEndOrderByCasher = new FrmEndOrderByCasher(ErrMsg);
            frmEndOrderByCasher.ShowDialog();
            if (frmEndOrderByCasher.Union_Result)
            {  
                string fileph = Km_Log.AppDir + "\\kmprintfile.txt";
               
                this._auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                if (File.Exists(fileph))
                {
                    this._auo_param.PrintFile = fileph;
                }
                this._auo_param.CardNo = "人工确认" + frmEndOrderByCasher.Union_OrderNo;

                return 1;
            }
            else
            {
                this._auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            } 

        }
    }
}

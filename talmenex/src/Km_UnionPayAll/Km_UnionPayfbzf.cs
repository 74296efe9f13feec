/*
 * Charges and refunds scanned WeChat/Alipay-style payments through a JSON gateway for the
 * point-of-sale payment framework, signing each request with an MD5 key read from the UNIONPAY
 * section of kmjxc.ini. UnionPay_Sale and UnionPay_Return each build a business payload, wrap it
 * in a signed envelope via CreateSign and datasort, and send it with DoPost. When the gateway
 * reports the order as not yet final, they poll SearchPayReslut or SearchReFundReslut. When
 * polling gives up or the call throws, they hand off to CheckOrder for cashier confirmation. A
 * success writes a receipt with WritePrintFile and records its path in the shared _auo_param.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway-specific implementation of Km_UnionPayClass; the public entry points return 1 on
    /// success and -1 on failure or cancel, with the reason left in the parameter object's msg.
    /// </summary>
    public  class Km_UnionPayfbzf : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the transaction in progress; each entry point assigns it first, and
        /// CreateSign, CheckOrder and the query helpers read and write its msg, PrintFile and
        /// CardNo, so they must run after that assignment.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        string prikeypath;
        string pubkeypath;
        string postUrl;

        /// <summary>
        /// Path of the configuration file handed to the settings dialog; it and the Ini reader
        /// below are built from the working directory at construction time, so a later directory
        /// change does not move them.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + @"\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + @"\kmjxc.ini");

        /// <summary>
        /// Registration string composed of a code prefix, a display name, the "5" level and, after
        /// the asterisk, the class name.
        /// </summary>
        public static string UnionType = "FBZF:" + "付呗支付开放平台" + "5" + "*" + "Km_UnionPayfbzf";

        /// <summary>
        /// Parallel arrays for the settings dialog: the label at index i describes the INI key at
        /// the same index, so both must keep four entries in the same order.
        /// </summary>
        public Km_UnionPayfbzf()
        {
            str_name = new string[4] { "服务商开放平台id", "付呗商户号", "商户门店号", "MD5密钥" };
            str_ini = new string[4] { "vendor_sn", "merchant_id", "store_id", "md5key" };
        }

        /// <summary>
        /// Runs one payment: checks the licence level, loads merchant settings, reads the
        /// customer's code from a scan dialog, sends the pay request and resolves the outcome,
        /// either directly, by polling, or by cashier confirmation.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            // MobilePay is parsed as an integer, and any level below 5 is refused before any
            // settings or network work; a non-numeric value throws here, outside the try block.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }


            postUrl = "https://shq-api.51fubei.com/gateway/agent";
            
            string auth_code, store_id, vendor_sn, merchant_id;

            // Merchant identity, store and key all come from the UNIONPAY section, with "" as the
            // default when a key is absent.
            store_id = Ini.ReadString("UNIONPAY", "store_id", "");
            vendor_sn = Ini.ReadString("UNIONPAY", "vendor_sn", "");
            merchant_id = Ini.ReadString("UNIONPAY", "merchant_id", "");

            // The merchant order number is built from CashNo, then OperNo, each trimmed.
            string OperNo = _auo_param.CashNo.Trim();
            string CashNo = _auo_param.OperNo.Trim();

            string order_sn, md5key, post_data;
            // The order number is the two identifiers, a 14-digit yyyyMMddHHmmss timestamp and the
            // last six characters of "000000" + FlowNo; with CashNo "01", OperNo "1001" and FlowNo
            // 42 it is "011001" + timestamp + "000042", and a FlowNo of 1234567 keeps only
            // "234567".
            order_sn = OperNo + CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");

            // If any of the four settings is blank, the settings dialog is shown; a non-empty
            // ReTurn from it aborts the sale with that text as the message.
            if (vendor_sn == "" || merchant_id == "" || md5key == "" || store_id == "")
            {
                Km_UnionPayMsgInfo UnionWin = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                UnionWin.ShowDialog();
                if (UnionWin.ReTurn != "")
                {
                    _auo_param.msg = UnionWin.ReTurn;
                    return -1;
                }
            }

            Km_Log.WriteLog("地址 ==> " + postUrl);

            // The "W" dialog collects the scanned payment code; an empty result means the cashier
            // cancelled, and the sale stops with -1 before any request is sent.
            Km_UnionPaywayInfo km_unionpaywayinfo = new Km_UnionPaywayInfo("W");
            km_unionpaywayinfo.ShowDialog();
            auth_code = km_unionpaywayinfo.Returns;
            Km_Log.WriteLog("扫描条码信息: " + auth_code);
            if (auth_code == "")
            {
                Km_Log.WriteLog("取消微信支付宝消费操作！");
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            // 组参数
            Dictionary<string, object> biz_content = new Dictionary<string, object>();
            // Business fields for the pay call; the amount is sent as SaleMoney.ToString(), so its
            // text form is whatever that type produces for the current culture.
            biz_content.Add("merchant_order_sn", order_sn);
            biz_content.Add("merchant_id", merchant_id);
            biz_content.Add("store_id", store_id);
            biz_content.Add("auth_code", auth_code);
            biz_content.Add("total_amount", _auo_param.SaleMoney.ToString());

            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("version", "1.0");
            // The nonce is the current time as MMddHHmmssff, a 12-digit string that changes every
            // hundredth of a second.
            strsign.Add("nonce", DateTime.Now.ToString("MMddHHmmssff"));
            //  使用MD5加密 
            strsign.Add("sign_method", "md5");
            strsign.Add("format", "json");
            strsign.Add("vendor_sn", vendor_sn);
            strsign.Add("method", "fbpay.order.pay");
            // The business fields travel as a JSON string inside the envelope, so this string
            // value, not an object, is what datasort puts into the signed text.
            strsign.Add("biz_content", Json.ToJson(biz_content));


            //加签
            string signStr = CreateSign(strsign, md5key);
            Km_Log.WriteLog("消费 加签结果 ==> " + signStr);
            // The sign field is added only after signing, so it never takes part in its own
            // signature.
            strsign.Add("sign", signStr);

            post_data = Json.ToJson(strsign);
            Km_Log.WriteLog("消费 传入参数 ==> " + post_data);

            JObject joResult;
            string resultContext;
            try
            {
                // DoPost rethrows network failures, so they land in the catch below rather than in
                // the result-code check.
                resultContext = DoPost(postUrl, post_data, "application/json", "application/json");

                Km_Log.WriteLog("消费 银行返回=====>：" + resultContext);
                // A response without result_code, result_message or data throws a
                // NullReferenceException at the indexer, which also routes to the catch and thus
                // to cashier confirmation.
                joResult = JsonConvert.DeserializeObject<JObject>(resultContext);
                string return_code = joResult["result_code"].ToString();
                string return_msg = joResult["result_message"].ToString();
                Km_Log.WriteLog("消费 返回码:" + return_code + "结果描述：" + return_msg + ";");

                // Only result_code "200" means the request was accepted; any other code skips to
                // the failure message after this block and returns -1 with no polling.
                if (return_code == "200")
                {
                    // The data field is re-parsed from its text form, which works whether the
                    // gateway sends it as a nested object or as a JSON string.
                    JObject joData = JsonConvert.DeserializeObject<JObject>(joResult["data"].ToString());
                    string order_status = joData["order_status"].ToString();
                    string order_sn1 = joData["order_sn"].ToString();
                    string ins_order_sn = joData["ins_order_sn"].ToString();
 
                    Km_Log.WriteLog("消费 付呗订单号:" + order_sn1 + ";支付订单号:" + ins_order_sn + "; 订单状态:" + order_status);
                    // SUCCESS is final, so the receipt is written at once; the receipt lists the
                    // gateway's ins_order_sn as payment order and the locally built order_sn as
                    // merchant order.
                    if (order_status == "SUCCESS") //订单状态 
                    {
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("消费成功!");
                        string nullPrintFile, FlowNo;
                        nullPrintFile = Km_Log.AppDir + @"\kmprintfile.txt";
                        // Same six-digit padding of FlowNo as in the order number, used here as
                        // the receipt's serial number.
                        FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(nullPrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", ins_order_sn, order_sn, "");
                        if (File.Exists(nullPrintFile))
                        {
                            _auo_param.PrintFile = nullPrintFile;
                        }

                        return 1;
                    }
                    else
                    {
                        // Any other status, for example a payment still awaiting the customer's
                        // password, is polled using the gateway's order_sn from the response, not
                        // the local merchant order number.
                        int result=  SearchPayReslut(_auo_param, order_sn1);
                        if (result == 1)
                        {
                            _auo_param.msg = "消费成功";
                            Km_Log.WriteLog("消费成功!");
                            string nullPrintFile, FlowNo;
                            nullPrintFile = Km_Log.AppDir + @"\kmprintfile.txt";
                            FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(nullPrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", ins_order_sn, order_sn, "");
                            if (File.Exists(nullPrintFile))
                            {
                                _auo_param.PrintFile = nullPrintFile;
                            }
                            return 1;

                        }
                        else
                        {  //循环次数达满或者失败，需要走人工确认
                            Km_Log.WriteLog("消费失败！即将走人工确认");
                            // Reaching this branch means polling ended without success; the text
                            // shows the gateway order number so the cashier can check it by hand,
                            // and CheckOrder's answer becomes the sale's result.
                            string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + "银联交易凭证号：" + order_sn1;
                            string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            return CheckOrder(FlowNo, "消费/ SALE", order_sn1, ErrMsg);
                        }
                    }
                }
                //显示错误提示//
                _auo_param.msg = "消费失败！" + return_code + "错误描述：" + return_msg;
                return -1;
            }
            catch (Exception err)
            {
                string errmsg = "UnionPay_sale 返回数据异常:" + err.Message.ToString() + ";走人工确认";
                Km_Log.WriteLog(errmsg);
                // A closed-connection error, matched on either its Chinese or English message,
                // means the request most likely never reached the gateway, so the sale fails
                // outright instead of asking for manual confirmation.
                if (errmsg.Contains("基础连接已经关闭: 发送时发生错误") || errmsg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl + "]连接异常!";
                    return -1;
                }
                else
                {
                    // Every other exception leaves the payment state unknown, so the cashier
                    // decides; here the local merchant order number is shown because no gateway
                    // number was obtained.
                    string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + err.Message + "\n银联交易凭证号：" + order_sn;
                    string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(FlowNo, "消费/ SALE", order_sn, ErrMsg);
                }
            }

        }

        /// <summary>
        /// Runs one refund with the same licence and settings checks as the sale; the scan dialog
        /// collects the original payment's order number rather than a customer code.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            // Same licence gate as the sale: levels below 5 are refused, and non-numeric input
            // throws.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = "https://shq-api.51fubei.com/gateway/agent";

            string auth_code;
            string store_id, vendor_sn, merchant_id;

            store_id = Ini.ReadString("UNIONPAY", "store_id", "");
            vendor_sn = Ini.ReadString("UNIONPAY", "vendor_sn", "");
            merchant_id = Ini.ReadString("UNIONPAY", "merchant_id", "");

            string OperNo = _auo_param.CashNo.Trim();
            string CashNo = _auo_param.OperNo.Trim();

            string order_sn ,md5key , post_data;
            // A fresh merchant number built like the sale's identifies this refund request and is
            // later used to query its status.
            order_sn = OperNo + CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");

            if (vendor_sn == "" || merchant_id == "" || md5key == "" || store_id == "")
            {
                Km_UnionPayMsgInfo UnionWin = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                UnionWin.ShowDialog();
                if (UnionWin.ReTurn != "")
                {
                    _auo_param.msg = UnionWin.ReTurn;
                    return -1;
                }
            }

            Km_Log.WriteLog("地址 ==> " + postUrl);

            // The "W1" mode of the dialog returns the original ins_order_sn; an empty string
            // cancels the refund.
            Km_UnionPaywayInfo km_unionpaywayinfo = new Km_UnionPaywayInfo("W1");
            km_unionpaywayinfo.ShowDialog();
            auth_code = km_unionpaywayinfo.Returns;
            Km_Log.WriteLog("扫描订单号: " + auth_code);
            if (auth_code == "")
            {
                Km_Log.WriteLog("取消微信支付宝退货操作！");
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            // 组参数 
            Dictionary<string, object> biz_content = new Dictionary<string, object>();
            // The refund is keyed by the new merchant refund number and points at the original
            // payment through ins_order_sn; the full SaleMoney is requested as the refund amount.
            biz_content.Add("merchant_refund_sn", order_sn);
            biz_content.Add("merchant_id", merchant_id);
            biz_content.Add("store_id", store_id);
            biz_content.Add("ins_order_sn", auth_code);
            biz_content.Add("refund_amount", _auo_param.SaleMoney.ToString());

            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("version", "1.0");
            strsign.Add("nonce", DateTime.Now.ToString("MMddHHmmssff"));
            //  使用MD5加密 
            strsign.Add("sign_method", "md5");
            strsign.Add("format", "json");
            strsign.Add("vendor_sn", vendor_sn);
            // Same envelope and signing as the sale, differing only in the method name and
            // business fields.
            strsign.Add("method", "fbpay.order.refund");
            strsign.Add("biz_content", Json.ToJson(biz_content));

            //加签
            string signStr = CreateSign(strsign, md5key);
            Km_Log.WriteLog("退货 加签结果 ==> " + signStr);
            strsign.Add("sign", signStr);

            post_data = Json.ToJson(strsign);
            Km_Log.WriteLog("退货 传入参数 ==> " + post_data);

            JObject joResult;
            string resultContext;
            try
            {
                resultContext = DoPost(postUrl, post_data, "application/json", "application/json");

                Km_Log.WriteLog("退货 银行返回=====>：" + resultContext);

                joResult = JsonConvert.DeserializeObject<JObject>(resultContext);
                string return_code = joResult["result_code"].ToString();
                string return_msg = joResult["result_message"].ToString();
                Km_Log.WriteLog("退货 返回码:" + return_code + "结果描述：" + return_msg + ";");

                // As with the sale, only code "200" proceeds to read the status; any other code
                // returns -1 with the gateway's message.
                if (return_code == "200")
                {
                    JObject joData = JsonConvert.DeserializeObject<JObject>(joResult["data"].ToString());
                    string refund_status = joData["refund_status"].ToString();
                    Km_Log.WriteLog("退货 退款状态:" + refund_status);
                    // REFUND_SUCCESS is final; the receipt shows the original order as payment
                    // order and the new refund number as refund order, leaving the merchant order
                    // line out.
                    if (refund_status == "REFUND_SUCCESS")
                    {
                        _auo_param.msg = "退货成功";
                        Km_Log.WriteLog("退货成功!");
                        string nullPrintFile, FlowNo;
                        nullPrintFile = Km_Log.AppDir + @"\kmprintfile.txt";
                        FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(nullPrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ REFUND", auth_code, "", order_sn);
                        if (File.Exists(nullPrintFile))
                        {
                            _auo_param.PrintFile = nullPrintFile;
                        }
                        return 1;
                    }
                    else
                    {
                        // Non-final refund statuses are polled by the merchant refund number
                        // generated above, not by the original order number.
                        int result = SearchReFundReslut(_auo_param, order_sn);
                        if (result == 1)
                        {
                            _auo_param.msg = "退货成功";
                            Km_Log.WriteLog("退货成功!");
                            string nullPrintFile, FlowNo;
                            nullPrintFile = Km_Log.AppDir + @"\kmprintfile.txt";
                            FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(nullPrintFile, FlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ REFUND", auth_code, "", order_sn);
                            if (File.Exists(nullPrintFile))
                            {
                                _auo_param.PrintFile = nullPrintFile;
                            }

                            return 1;
                        }
                        else
                        {
                            // Polling did not confirm the refund, so the cashier decides through
                            // CheckOrder, which returns 1 or -1.
                            Km_Log.WriteLog("退货失败！即将走人工确认");
                            string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + "银联交易凭证号：" + order_sn;
                            string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            return CheckOrder(FlowNo, "退货/ REFUND", order_sn, ErrMsg);
                        }
                    }
                }


                //显示错误提示//
                _auo_param.msg = "退货失败！" + return_code + "错误描述：" + return_msg;
                return -1;
            }
            catch (Exception err)
            {
                string errmsg = "退货 返回数据异常:" + err.Message.ToString() + ";走人工确认";
                Km_Log.WriteLog(errmsg);
                // Closed-connection errors fail the refund outright; any other exception goes to
                // manual confirmation with the refund number shown.
                if (errmsg.Contains("基础连接已经关闭: 发送时发生错误") || errmsg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl + "]连接异常!";
                    return -1;
                }
                else
                {
                    string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n" + err.Message + "\n银联交易凭证号：" + order_sn;
                    string FlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(FlowNo, "退货/ REFUND", order_sn, ErrMsg);
                }
            }
        }

        /// <summary>
        /// Polls the order query up to 40 times, pausing through Km_PayLoading.Sleep(1) before each
        /// attempt, and returns 1 only on a SUCCESS status; every other end returns -1.
        /// </summary>
        private int SearchPayReslut(Km_UnionPayParm auo_param, string order_sn)
        {
            this._auo_param = auo_param;

            postUrl = "https://shq-api.51fubei.com/gateway/agent";

            string  store_id, vendor_sn, merchant_id;

            // Settings are re-read on each call, so an edit made in the settings dialog during the
            // sale is picked up here.
            store_id = Ini.ReadString("UNIONPAY", "store_id", "");
            vendor_sn = Ini.ReadString("UNIONPAY", "vendor_sn", "");
            merchant_id = Ini.ReadString("UNIONPAY", "merchant_id", "");
            string md5key = Ini.ReadString("UNIONPAY", "md5key", "");

            try
            {
                // A loading indicator is shown for the whole poll; each return path, including the
                // catch, calls EndLoading so it is always closed.
                Km_PayLoading.StartLoading();
                // i runs from 1 to 40, so at most 40 queries; i also numbers the log lines and the
                // failure message.
                for (int i = 1; i < 41; i++)
                {
                    Km_PayLoading.Sleep(1);

                    Km_Log.WriteLog("第" + i.ToString() + "查询 地址 ==> " + postUrl);

                    // 组参数 
                    Dictionary<string, object> biz_content = new Dictionary<string, object>();
                  
                    biz_content.Add("merchant_id", merchant_id);
                    biz_content.Add("store_id", store_id);
                    // The query identifies the order by the gateway order number passed in by
                    // UnionPay_Sale.
                    biz_content.Add("order_sn", order_sn);
                  
                    Dictionary<string, object> strsign = new Dictionary<string, object>();
                    strsign.Add("version", "1.0");
                    strsign.Add("nonce", DateTime.Now.ToString("MMddHHmmssff"));
                    //  使用MD5加密 
                    strsign.Add("sign_method", "md5");
                    strsign.Add("format", "json");
                    strsign.Add("vendor_sn", vendor_sn);
                    strsign.Add("method", "fbpay.order.query");
                    strsign.Add("biz_content", Json.ToJson(biz_content));

                    //加签
                    string signStr = CreateSign(strsign, md5key);
                    Km_Log.WriteLog("第" + i.ToString()  + "查询 加签结果 ==> " + signStr);
                    strsign.Add("sign", signStr);

                   string post_data = Json.ToJson(strsign);
                   Km_Log.WriteLog("第" + i.ToString() + "查询 传入参数 ==> " + post_data);

                   string resultContext = DoPost(postUrl, post_data, "application/json", "application/json");

                    Km_Log.WriteLog("第" + i.ToString() + "查询 返回 =====>：" + resultContext);
                    JObject joResult = JsonConvert.DeserializeObject<JObject>(resultContext);
                    string return_code = joResult["result_code"].ToString();
                    string return_msg = joResult["result_message"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询 返回码:" + return_code + "结果描述：" + return_msg + ";");

                    // A non-200 code stops polling at once and stores the attempt number and
                    // gateway message in msg.
                    if (return_code == "200")
                    {
                        JObject joData = JsonConvert.DeserializeObject<JObject>(joResult["data"].ToString());
                        string order_status = joData["order_status"].ToString();
                        Km_Log.WriteLog("第" + i.ToString() + "查询 付呗订单号:" + order_sn + "; 订单状态:" + order_status);
                        // SUCCESS ends with 1, USERPAYING or REVOKING mean still in progress and
                        // go to the next attempt, and any other status is taken as a definite
                        // failure.
                        if (order_status == "SUCCESS")                    //微信支付宝订单状态 
                        {
                            Km_PayLoading.EndLoading();
                            return 1;
                        }
                        else if (order_status == "USERPAYING" || order_status =="REVOKING")       //银行处理中……
                        {
                            // Still pending: no message is set, and if all 40 attempts end here
                            // the method falls through to the final -1 with msg untouched.
                            continue;
                        }
                        else
                        {
                            Km_PayLoading.EndLoading();
                            return -1;
                        }
                    }
                    else
                    {
                        Km_PayLoading.EndLoading();
                        _auo_param.msg = "第" + i.ToString() + "查询失败！" + return_code + "错误描述：" + return_msg;
                        return -1;
                    }
                }
                // All attempts were used without a final status.
                Km_PayLoading.EndLoading();
                return -1;
            }
            catch (Exception err)
            {
                // Any exception, whether network, parse or a missing field, ends polling with -1
                // and the exception text in msg; the caller then moves to manual confirmation.
                Km_PayLoading.EndLoading();
                string errmsg = "查询 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Refund counterpart of SearchPayReslut with the same 40-attempt loop and return values,
        /// keyed by the merchant refund number.
        /// </summary>
        private int SearchReFundReslut(Km_UnionPayParm auo_param, string merchant_refund_sn)
        {
            this._auo_param = auo_param;

            postUrl = "https://shq-api.51fubei.com/gateway/agent";

            string store_id, vendor_sn, merchant_id;

            store_id = Ini.ReadString("UNIONPAY", "store_id", "");
            vendor_sn = Ini.ReadString("UNIONPAY", "vendor_sn", "");
            merchant_id = Ini.ReadString("UNIONPAY", "merchant_id", "");
            string md5key = Ini.ReadString("UNIONPAY", "md5key", "");

            try
            {
                Km_PayLoading.StartLoading();
                for (int i = 1; i < 41; i++)
                {
                    Km_PayLoading.Sleep(1);

                    Km_Log.WriteLog("第" + i.ToString() + "查询 地址 ==> " + postUrl);

                    // 组参数 
                    Dictionary<string, object> biz_content = new Dictionary<string, object>();
   
                    biz_content.Add("merchant_id", merchant_id);
                    biz_content.Add("store_id", store_id);

                   // The refund is looked up by merchant_refund_sn, the number this program
                   // generated, not by the original payment's order number.
                   biz_content.Add("merchant_refund_sn", merchant_refund_sn);
                  

                    Dictionary<string, object> strsign = new Dictionary<string, object>();
                    strsign.Add("version", "1.0");
                    strsign.Add("nonce", DateTime.Now.ToString("MMddHHmmssff"));
                    //  使用MD5加密 
                    strsign.Add("sign_method", "md5");
                    strsign.Add("format", "json");
                    strsign.Add("vendor_sn", vendor_sn);
                    // The refund query method replaces the order query method; the rest of the
                    // envelope is identical.
                    strsign.Add("method", "fbpay.order.refund.query");
                    strsign.Add("biz_content", Json.ToJson(biz_content));

                    //加签
                    string signStr = CreateSign(strsign, md5key);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 加签结果 ==> " + signStr);
                    strsign.Add("sign", signStr);

                   string post_data = Json.ToJson(strsign);
                   Km_Log.WriteLog("第" + i.ToString() + "查询 传入参数 ==> " + post_data);

                   string resultContext = DoPost(postUrl, post_data, "application/json", "application/json");

                    Km_Log.WriteLog("第" + i.ToString() + "查询 返回 =====>：" + resultContext);
                    JObject joResult = JsonConvert.DeserializeObject<JObject>(resultContext);
                    string return_code = joResult["result_code"].ToString();
                    string return_msg = joResult["result_message"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询 返回码:" + return_code + "结果描述：" + return_msg + ";");

                    if (return_code == "200")
                    {
                        JObject joData = JsonConvert.DeserializeObject<JObject>(joResult["data"].ToString());
                        // Only REFUND_SUCCESS returns 1 and REFUND_PROCESSING keeps polling; any
                        // other refund status returns -1 at once.
                        string order_status = joData["refund_status"].ToString();
                        Km_Log.WriteLog("第" + i.ToString() + "查询 退款状态:" + order_status);
                        if (order_status == "REFUND_SUCCESS")                    //微信支付宝订单状态 
                        {
                            Km_PayLoading.EndLoading();
                            return 1;
                        }
                        else if (order_status == "REFUND_PROCESSING")  //银行处理中……
                        {
                            // Pending refund: wait and query again until the 40 attempts run out.
                            continue;
                        }
                        else
                        {
                            Km_PayLoading.EndLoading();
                            return -1;
                        }
                    }
                    else
                    {
                        Km_PayLoading.EndLoading();
                        _auo_param.msg = "第" + i.ToString() + "查询 失败！" + return_code + "错误描述：" + return_msg;
                        return -1;
                    }
                }
                // Attempts exhausted without a final refund status; msg is not changed here.
                Km_PayLoading.EndLoading();
                return -1;
            }
            catch (Exception err)
            {
                Km_PayLoading.EndLoading();
                string errmsg = "查询 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }

        }




        /// <summary>
        /// Computes the request signature: the sorted key=value string from datasort with the MD5
        /// key appended directly, no separator, hashed as UTF-8 and upper-cased.
        /// </summary>
        public string CreateSign(Dictionary<string, object> strsign, string md5key)
        {

            //排序 
            string datasortstr = datasort(strsign);
            // Sorting runs outside the try, so a non-string value in the dictionary throws from
            // datasort straight to the caller instead of being caught here.
            try
            {
                Km_Log.WriteLog("排序后字符串：" + datasortstr);
                // For example "biz_content=...&format=json&...&version=1.0" followed immediately
                // by the key text is what gets hashed.
                string stringSignTemp = datasortstr + md5key;
                // The log line masks the key with asterisks and shows only the sorted part.
                Km_Log.WriteLog("签名前字符串：" + datasortstr + "******");
                // The hex digest is upper-cased.
                return MD5Util.GetMD5(stringSignTemp, "utf-8").ToUpper();
            }

            catch (Exception err)
            {
                string errmsg = "签名数据异常:" + err.Message.ToString();
                Km_Log.WriteLog(errmsg);
                // On a hashing error the caller receives "" as the signature and the error text is
                // left in msg; the request is still sent.
                _auo_param.msg = "提示:" + errmsg;
                return "";
            }

        }

        #region 排序

        /// <summary>
        /// Builds the text to sign by joining key=value pairs in ordinal key order with '&amp;',
        /// without URL-encoding.
        /// </summary>
        private string datasort(Dictionary<string, object> strsign)
        {
            string[] keys = strsign.Keys.ToArray();

            // Ordinal comparison orders the envelope keys as biz_content, format, method, nonce,
            // sign_method, vendor_sn, version; vendor_sn comes before version because 'n' sorts
            // before 'r'.
            Array.Sort(keys, string.CompareOrdinal);

            StringBuilder sb = new StringBuilder();
            foreach (var key in keys)
            {
                // The cast requires every value to be a string, which holds for all the envelopes
                // built here because biz_content is added already serialized.
                var value = (string)strsign[key];

                sb.Append(key + "=" + value + "&");

            }
            // Only the trailing '&' is removed; an empty dictionary yields "".
            return sb.ToString().TrimEnd('&');
        }
        #endregion

        /// <summary>
        /// Sends postData as a UTF-8 body with the given content and accept types and returns the
        /// whole response body read as UTF-8; failures are logged and rethrown to the caller.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // This sets a process-wide callback on ServicePointManager, so it affects every
                // HTTPS request in the application, not only this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpRequest.ContentType = contentType;
                httpRequest.Accept = acceptType;
                httpRequest.Method = "POST";
                // KeepAlive false closes the connection after each call, so every poll attempt
                // opens a new connection.
                httpRequest.KeepAlive = false;
                httpRequest.GetRequestStream();

                // The body is encoded as UTF-8 to match the encoding declared for the signature.
                byte[] procDataBytes = Encoding.UTF8.GetBytes(postData);

                using (Stream stream = httpRequest.GetRequestStream())
                {
                    stream.Write(procDataBytes, 0, procDataBytes.Length);
                    stream.Close();
                }
                // 取得相应信息
                return new StreamReader(httpRequest.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (System.Exception ex)
            {
                // Logging here keeps the underlying cause in the log even when the caller reports
                // only a connection message.
                Km_Log.WriteLog("DoPost请求异常：" + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Accepts the server certificate only when the SSL policy check reports no errors of any
        /// kind.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Writes a plain-text receipt to path, overwriting any existing file; any of the three
        /// order-number sections is left out when its argument is "".
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string pay_order_id, string out_trade_no, string out_refund_no)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            // Each order-number heading and its value are written on separate lines, so long
            // numbers are not cut on narrow printers.
            if (pay_order_id != "")
            {
                sb.Append("支付订单号：\r\n");
                sb.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                sb.Append("商户订单号：\r\n");
                sb.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                sb.Append("退款订单号：\r\n");
                sb.Append(out_refund_no + "\r\n");
            }
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");
            // Encoding.Default is the system ANSI code page, so the Chinese labels are stored in
            // the local legacy encoding rather than UTF-8.
            byte[] bytes = Encoding.Default.GetBytes(sb.ToString());
            // FileMode.Create truncates an existing receipt, so each transaction replaces the
            // previous file.
            FileStream printStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            printStream.Write(bytes, 0, bytes.Length);
            printStream.Close();
        }

        /// <summary>
        /// Shows the manual-confirmation form with ErrMsg and returns 1 or -1 from the cashier's
        /// choice; order_no receives the padded FlowNo and becomes the receipt's serial number.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();
            // When the cashier confirms, the transaction counts as successful even though the
            // gateway never confirmed it.
            if (frm.Union_Result)
            {
                //交易成功，重新打印签购单
                string nullPrintFile = Km_Log.AppDir + @"\ kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // The receipt has no payment order number, since none was confirmed, and lists
                // out_trade_no as the merchant order.
                WritePrintFile(nullPrintFile, order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, "", out_trade_no, "");
                if (File.Exists(nullPrintFile))
                {
                    _auo_param.PrintFile = nullPrintFile;
                }

                // CardNo stores the manual-confirmation marker followed by the number the cashier
                // entered in the form.
                _auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            else
            {
                // Declining the confirmation reports failure; this message replaces any earlier
                // msg from polling.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }



    }
}

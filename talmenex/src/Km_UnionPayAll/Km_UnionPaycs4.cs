/*
 * Runs sale and refund requests against a payment platform. Each request is a signed JSON HTTP
 * POST, and success produces a receipt text file for the caller. UnionPay_Sale and UnionPay_Return
 * read the base URL, merchant id and private key from kmjxc.ini, take a code from a dialog, and
 * sign the parameters through CreateSign and datasort. They then post the request through DoPost.
 * A response code of 200 counts as success. Code 201 or the message 无回应 starts polling through
 * SearchPayReslut or SearchReFundReslut. If polling does not succeed, or any exception is caught,
 * CheckOrder asks the cashier to confirm the result by hand. Every path reports through the shared
 * _auo_param: it sets msg and PrintFile and returns 1 or -1.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Payment driver plugged in through the Km_UnionPayClass overrides. A single instance keeps
    /// the current request's parameter object, key, URL and platform order id in fields between its
    /// private steps.
    /// </summary>
    public class Km_UnionPaycs4 : Km_UnionPayClass
    {
        /// <summary>
        /// Path of the configuration file, resolved against the current directory at the time the
        /// object is constructed. It is also handed to the settings dialog and reopened by the
        /// query methods.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reader for the same kmjxc.ini file, used by the sale and refund entry points; every
        /// setting this class reads lives in the UNIONPAY section.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Static descriptor string for this payment type; its last asterisk-separated part is the
        /// class name.
        /// </summary>
        public static String UnionType = "CS4:上海创识云支付平台5*Km_UnionPaycs4";
        /// <summary>
        /// Parameter object of the call in progress, set first by every entry point. CreateSign,
        /// the query methods and CheckOrder write their msg, PrintFile and CardNo results into it,
        /// so it must be assigned before any of them runs.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Private key text read from the ini file; each request method reloads it before signing.
        /// </summary>
        private string privatekey;
        /// <summary>
        /// Full endpoint of the last request; each method overwrites it by appending its own path
        /// to the configured base URL.
        /// </summary>
        private string postUrl;
        /// <summary>
        /// Platform order id of the last sale. UnionPay_Sale clears it before reading a response,
        /// and it is filled either from a 200 response or by SearchPayReslut, then printed on the
        /// receipt.
        /// </summary>
        private string pay_order_id = "";

        /// <summary>
        /// The two arrays are parallel: each label in str_name is shown by the settings dialog for
        /// the ini key at the same index in str_ini.
        /// </summary>
        public Km_UnionPaycs4()
        {
            str_name = new String[] { "请求地址", "商户号", "私钥" };
            str_ini = new String[] { "url", "merchant_id", "privatekey" };
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            // MobilePay must parse as an integer; values below 5 stop the sale with a message. A
            // non-numeric value makes int.Parse throw before any try block is entered.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // The base URL comes from the ini file, and the create path is appended to it; an
            // empty setting leaves only the relative path.
            postUrl = this.Ini.ReadString("UNIONPAY", "url", "");
            postUrl += "/api/chase/pay/create";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            //商户号 
            string strmerchantid;
            
            //收银员号
            string cashno = _auo_param.CashNo.Trim();
            //操作员号
            string operno = _auo_param.OperNo.Trim();
            // 商户订单号
            string out_trade_no;
            string merchantIp = this.Ini.ReadString("UNIONPAY", "MERCHANTID", "127.0.0.1");
            strmerchantid = this.Ini.ReadString("UNIONPAY", "merchant_id", "");

            string printfile,nowflow;
            string auth_code, sign;
            // The merchant order number is cashier number, operator number, the current time to
            // the second, and the flow number as six digits. The flow number is left-padded with
            // zeros and its last six characters are kept: "42" becomes "000042", while "1234567"
            // becomes "234567".
            out_trade_no =cashno + operno + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            // With no merchant id or key configured, the settings dialog is shown. A non-empty
            // ReTurn from it aborts the sale with that text as the message.
            if (strmerchantid == "" || privatekey == "" )
            {
                using (Km_UnionPayMsgInfo frmUnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, ""))
                {
                    frmUnionPayMsgInfo.ShowDialog();
                    if (frmUnionPayMsgInfo.ReTurn != "")
                    {
                        _auo_param.msg = frmUnionPayMsgInfo.ReTurn;
                        return -1;
                    }
                }
            }
            // The dialog's Returns value is used as the auth_code of the payment; an empty value
            // means the cashier cancelled.
            using (Km_UnionPaywayInfo frmUnionPaywayInfo = new Km_UnionPaywayInfo("W"))
            {
                frmUnionPaywayInfo.ShowDialog();
                auth_code = frmUnionPaywayInfo.Returns;
            }
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            // Every value is added as a string, because datasort casts each value to string when
            // building the signing text.
            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("merchant_id", strmerchantid);
            strsign.Add("cashier_id", _auo_param.CashNo);
            strsign.Add("oper_no", _auo_param.OperNo);
            strsign.Add("out_trade_no", out_trade_no);////这里设置订单号trade_no
            strsign.Add("total_amount", _auo_param.SaleMoney.ToString());
            // The expiry is set one day after the current local time, formatted like the
            // timestamp.
            strsign.Add("expire_time", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
            strsign.Add("channel_type", "abc");
            strsign.Add("pay_type","micro");
            strsign.Add("auth_code", auth_code);
            strsign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            strsign.Add("version", "1.0");
            // The signature covers only the keys added so far; "sign" is added afterwards, so it
            // is not part of its own signed text. If signing fails, CreateSign returns an empty
            // string, and that value is still added.
            sign = CreateSign(strsign, privatekey);//加签
            Km_Log.WriteLog("加签 ==> " + sign);
            strsign.Add("sign", sign);

            string strJson = talmenex.Km_UnionPayAll.Json.ToJson(strsign);
            Km_Log.WriteLog("消费传入参数：" + strJson);

            try
            {
                // DoPost lets every network or HTTP error escape. Such an error, like a response
                // missing "code" or "message", lands in the catch below and leads to manual
                // confirmation.
                string strf = DoPost(postUrl, strJson, "application/json", "application/json");

                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + strf);
                JObject joa = JsonConvert.DeserializeObject<JObject>(strf);
                string code = joa["code"].ToString();
                string message = joa["message"].ToString();

                // Cleared so a value from an earlier sale is never printed for this one.
                pay_order_id = "";
                Km_Log.WriteLog("UnionPay_sale 返回码:" + code + "结果描述：" + message+";");
                // Only the string "200" counts as success; the receipt then carries both the
                // platform and merchant order numbers.
                if (code == "200") {
                    pay_order_id = joa["pay_order_id"].ToString(); ;
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + pay_order_id);
                    //打印成功

                    printfile = Km_Log.AppDir + "\\kmprintfile.txt";
                    // Same six-digit flow number as the tail of out_trade_no.
                    nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                    this.WritePrintFile(printfile, nowflow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"),
                       _auo_param.SaleMoney.ToString(), "消费/ SALE", pay_order_id,out_trade_no, "");

                    // PrintFile is set only when the receipt file actually exists after writing.
                    if (System.IO.File.Exists(printfile))
                    {
                        _auo_param.PrintFile = printfile;
                    }

                    return 1;
                }
                else
                {
                    // Code 201 or the message 无回应 leaves the result open. The sale is then polled
                    // by its merchant order number, and SearchPayReslut fills pay_order_id on
                    // success.
                    if ( code == "201" || message.Trim() == "无回应")
                    {
                        if(SearchPayReslut(_auo_param, out_trade_no) == 1)
                        {
                            _auo_param.msg = "消费成功";
                            Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + pay_order_id);

                            printfile = Km_Log.AppDir + "\\ kmprintfile.txt";
                            nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                            this.WritePrintFile(printfile, nowflow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"),
                              _auo_param.SaleMoney.ToString(), "消费/ SALE", pay_order_id, out_trade_no, "");

                            if (System.IO.File.Exists(printfile))
                            {
                                _auo_param.PrintFile = printfile;
                            }

                            return 1;
                        }
                        else
                        {
                            // Polling ended without success, so the cashier decides. The merchant
                            // order number is shown in the dialog text so it can be looked up.
                            Km_Log.WriteLog("UnionPay_Return 消费失败！即将走人工确认");
                            string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!"
                           + "\n银联交易凭证号：" + out_trade_no;

                            //打印签购单
                            nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            // CheckOrder's 1 or -1 becomes the result of the sale.
                            return CheckOrder(nowflow, "消费/SALE", out_trade_no, ErrMsg);
                        }

                    }
                    else {
                        _auo_param.msg = "消费失败！" + code + "错误描述：" + message;
                        return -1;
                    }
                }
            }catch (Exception ex)
            {
                // Any exception, including failures while parsing the response, ends in manual
                // confirmation rather than a plain failure, because the payment may already have
                // gone through.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message.ToString() + ";走人工确认");
                string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!"
                          + "\n" + ex.Message;
                ErrMsg = ErrMsg + "\n银联交易凭证号：" + out_trade_no;
               

                //打印签购单
                nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(nowflow, "消费/SALE", out_trade_no, ErrMsg);
            }
        }


        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            // The same MobilePay threshold as the sale applies before any refund work is done.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = this.Ini.ReadString("UNIONPAY", "url", "");

                // Refunds use the refund path on the same configured base URL.
                postUrl += "/api/chase/pay/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string strmerchantid, out_refund_no;


            //收银员号
            string cashno = _auo_param.CashNo.Trim();
            //操作员号
            string operno = _auo_param.OperNo.Trim();
            // The refund number is built exactly like the sale's merchant order number: cashier,
            // operator, current time and six-digit flow number.
            out_refund_no = cashno + operno + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            strmerchantid = this.Ini.ReadString("UNIONPAY", "merchant_id", "");

            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            string printfile, nowflow;
            string auth_code, sign;

            if (strmerchantid == "" || privatekey == "")
            {
                using (Km_UnionPayMsgInfo frmUnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, ""))
                {
                    frmUnionPayMsgInfo.ShowDialog();
                    if (frmUnionPayMsgInfo.ReTurn != "")
                    {
                        _auo_param.msg = frmUnionPayMsgInfo.ReTurn;
                        return -1;
                    }
                }
            }
            // In this flow the dialog's returned text is sent as pay_order_id, identifying the
            // original sale to refund, so an empty value cancels the refund.
            using (Km_UnionPaywayInfo frmUnionPaywayInfo = new Km_UnionPaywayInfo("A"))
            {
                frmUnionPaywayInfo.ShowDialog();
                auth_code = frmUnionPaywayInfo.Returns;
            }
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }

            Dictionary<string, object> strsign = new Dictionary<string, object>();
            strsign.Add("merchant_id", strmerchantid);
            strsign.Add("cashier_id", _auo_param.CashNo);
            strsign.Add("oper_no", _auo_param.OperNo);
            strsign.Add("out_refund_no", out_refund_no);////退款的外部交易订单号
            // The original order is identified only by this value; no merchant order number of the
            // sale is sent.
            strsign.Add("pay_order_id", auth_code);//原消费订单
            strsign.Add("refund_amount", _auo_param.SaleMoney.ToString());
            strsign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // The refund signs merchant_id, cashier_id, oper_no, out_refund_no, pay_order_id,
            // refund_amount and timestamp, sorted by datasort.
            sign = CreateSign(strsign, privatekey);//加签
            Km_Log.WriteLog("加签 ==> " + sign);
            strsign.Add("sign", sign);

            string strJson = talmenex.Km_UnionPayAll.Json.ToJson(strsign);
            Km_Log.WriteLog("退货传入参数：" + strJson);

            try
            {
                // Errors from DoPost or from reading "code" and "message" go to the catch below,
                // which asks for manual confirmation.
                string strf = DoPost(postUrl, strJson, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + strf);
                JObject joa = JsonConvert.DeserializeObject<JObject>(strf);
                string code = joa["code"].ToString();
                string message = joa["message"].ToString();
                Km_Log.WriteLog("UnionPay_Return 返回码:" + code + "结果描述：" + message);
                 // On "200" the receipt shows only the refund number; the platform and merchant
                 // order lines are left out by passing empty strings.
                 if (code == "200")
                 {
                     _auo_param.msg = "退货成功";
                     Km_Log.WriteLog("UnionPay_Return 退货成功！");
                    //打印成功

                    printfile = Km_Log.AppDir + "\\ kmprintfile.txt";
                    nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    this.WritePrintFile(printfile, nowflow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"),
                       _auo_param.SaleMoney.ToString(), "退货/ RETURN", "", "", out_refund_no);

                    if (System.IO.File.Exists(printfile))
                     {
                         _auo_param.PrintFile = printfile;
                     }
                     return 1;
                 }
                 else
                 {

                      // The open-result rule matches the sale. Polling here goes by out_refund_no
                      // through the refund query endpoint.
                      if (code == "201" ||  message.Trim() == "无回应")
                     {
                        // SearchReFundReslut returns 1 only on a 200 query response; any other end
                        // leads to manual confirmation.
                        if (SearchReFundReslut(_auo_param, out_refund_no) == 1)
                        {
                            _auo_param.msg = "退货成功";
                            Km_Log.WriteLog("UnionPay_Return 消费成功！");

                            printfile = Km_Log.AppDir + "\\ kmprintfile.txt";
                            nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            this.WritePrintFile(printfile, nowflow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"),
                                _auo_param.SaleMoney.ToString(), "退货/ RETURN", "", "", out_refund_no);

                            if (System.IO.File.Exists(printfile))
                            {
                                _auo_param.PrintFile = printfile;
                            }

                            return 1;
                        }
                        else
                        {
                            Km_Log.WriteLog("UnionPay_Return 退货失败！即将走人工确认");
                            string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!"
                               + "\n银联交易凭证号：" + out_refund_no;

                            //打印签购单
                            nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            // The refund number is passed in the merchant-order slot of
                            // CheckOrder, so it is printed under that label on the receipt.
                            return CheckOrder(nowflow, "退货/RETURN", out_refund_no, ErrMsg);
                        }
                     }
                     else
                     {
                         _auo_param.msg = "退货失败！" + code + "错误描述：" + message;
                         return -1;
                     }

                 }
            }
            catch (Exception ex)
            {
                // Exceptions in the refund flow also end in manual confirmation, showing the
                // exception message and the refund number.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message.ToString() + ";走人工确认");
                string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!"
                                           + "\n" + ex.Message;
                ErrMsg = ErrMsg + "\n银联交易凭证号：" + out_refund_no;

                //打印签购单
                nowflow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(nowflow, "退货/RETURN", out_refund_no, ErrMsg);
            }
        }



        /// <summary>
        /// 消費查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int SearchPayReslut(Km_UnionPayParm auo_param, string out_trade_no)
        {

            // Polls the payment query endpoint for a sale whose result is open and returns 1 or
            // -1. It overwrites the shared postUrl and privatekey fields and opens its own reader
            // on IniFileStr.
            _auo_param = auo_param;
            Km_IniFile Ini1 = new Km_IniFile(IniFileStr);

            postUrl = Ini1.ReadString("UNIONPAY", "url", "");
            postUrl += "/api/chase/pay/query";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string strmerchantid;
            strmerchantid =  Ini1.ReadString("UNIONPAY", "merchant_id", "");

            privatekey = Ini1.ReadString("UNIONPAY", "privatekey", "");
            
            try
            {
                // The loop makes at most 30 attempts, each preceded by a 2-second pause, so
                // polling can block the calling thread for about a minute plus request time.
                for (int i = 1; i < 31; i++)
                {
                    System.Threading.Thread.Sleep(2000);
                    Dictionary<string, object> strsign = new Dictionary<string, object>();
                    strsign.Add("merchant_id", strmerchantid);
                    // Each attempt signs a fresh dictionary with a new timestamp, so no signature
                    // is reused between attempts.
                    strsign.Add("out_trade_no", out_trade_no);
                    strsign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    string sign = CreateSign(strsign, privatekey);//加签
                    Km_Log.WriteLog("第"+i.ToString()+"查询加签 ==> " + sign);
                    strsign.Add("sign", sign);

                    string strJson = talmenex.Km_UnionPayAll.Json.ToJson(strsign);
                    Km_Log.WriteLog("第" + i.ToString() + "查询传入参数：" + strJson);

                    string strf = DoPost(postUrl, strJson, "application/json", "application/json");

                    Km_Log.WriteLog("第" + i.ToString() + "查询返回 =====>：" + strf);
                    JObject joa = JsonConvert.DeserializeObject<JObject>(strf);
                    string code = joa["code"].ToString();
                    string message = joa["message"].ToString();

                    Km_Log.WriteLog("第" + i.ToString() + "查询返回码:" + code + "结果描述：" + message);
                    // A 200 answer copies the platform order id into the field that UnionPay_Sale
                    // prints on the receipt.
                    if (code == "200")
                    {
                        pay_order_id = joa["pay_order_id"].ToString();

                        return 1;
                    }
                    else
                    {
                        // Code 201 or 无回应 means the result is still open, so the next attempt is
                        // tried.
                        if (code == "201" || message.Trim() == "无回应")
                        {
                            continue;
                        }
                        else
                        {
                            // Any other code ends polling at once as a failure, without setting
                            // msg.
                            return -1;
                        }
                       
                    }

                }
                // All 30 attempts ended with the result still open.
                return -1;
            }
            catch (Exception ex)
            {
                // An exception in any attempt stops polling. The error text goes into msg, but
                // UnionPay_Sale replaces msg if manual confirmation follows.
                string Errstr = "查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(Errstr);
                _auo_param.msg = "提示:" + Errstr;
                return -1;
            }
        }

        /// <summary>
        /// 退款交易查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int SearchReFundReslut(Km_UnionPayParm auo_param, string out_refund_no)
        {

            // Refund counterpart of SearchPayReslut, querying by out_refund_no on the refund query
            // endpoint. It uses the same shared fields and its own ini reader.
            _auo_param = auo_param;
            Km_IniFile Ini1 = new Km_IniFile(IniFileStr);

            postUrl = Ini1.ReadString("UNIONPAY", "url", "");
            postUrl += "/api/chase/pay/refund/query";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string strmerchantid;
            strmerchantid =  Ini1.ReadString("UNIONPAY", "merchant_id", "");

            privatekey = Ini1.ReadString("UNIONPAY", "privatekey", "");
           
            try
            {
                // Same limits as the payment query: up to 30 attempts, each after a 2-second
                // pause.
                for (int i = 1; i < 31; i++)
                {
                    System.Threading.Thread.Sleep(2000);
                    Dictionary<string, object> strsign = new Dictionary<string, object>();
                    strsign.Add("merchant_id", strmerchantid);
                    strsign.Add("out_refund_no", out_refund_no);
                    strsign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    string sign = CreateSign(strsign, privatekey);//加签
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询加签 ==> " + sign);
                    strsign.Add("sign", sign);

                    string strJson = talmenex.Km_UnionPayAll.Json.ToJson(strsign);
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询传入参数：" + strJson);

                    string strf = DoPost(postUrl, strJson, "application/json", "application/json");

                    Km_Log.WriteLog("第" + i.ToString() + "退货查询返回 =====>：" + strf);
                    JObject joa = JsonConvert.DeserializeObject<JObject>(strf);
                    string code = joa["code"].ToString();
                    string message = joa["message"].ToString();

                    Km_Log.WriteLog("第" + i.ToString() + "退货查询返回码:" + code + "结果描述：" + message);
                    // No field is updated on success, since the refund receipt prints only the
                    // refund number.
                    if (code == "200")
                    {
                        return 1;
                    }
                    else
                    {
                        if (code == "201" || message.Trim() == "无回应")
                        {
                            continue;
                        }
                        else
                        {
                            return -1;
                        }
                    }

                }
                // Polling ran out with the refund still open; the caller then asks for manual
                // confirmation.
                return -1;
            }
            catch (Exception ex)
            {
                string Errstr = "退货查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(Errstr);
                _auo_param.msg = "提示:" + Errstr;
                return -1;
            }
        }


        //生成请求签名,返回sign
        public string CreateSign(Dictionary<string, object> strsign, string privatekey)
        {

            // Builds the sorted key=value text with datasort, signs its UTF-8 bytes with
            // SHA256withRSA using the key loaded by RsaKeyHelper, and returns the signature as
            // Base64. Any failure returns an empty string and writes the error into
            // _auo_param.msg, so _auo_param must already be set.
            string Strparam = datasort(strsign);
            try
            {
                Km_Log.WriteLog("排序后的字符串：" + Strparam);
                AsymmetricKeyParameter privateKeyParam = RsaKeyHelper.loadPrivateKeyPk8(privatekey);
                // Signer name as understood by BouncyCastle's SignerUtilities; Init(true, …) below
                // puts it in signing mode with the private key.
                ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");

                signer.Init(true, privateKeyParam);

                var msg = Encoding.UTF8.GetBytes(Strparam);
                signer.BlockUpdate(msg, 0, msg.Length);

                return Convert.ToBase64String(signer.GenerateSignature());

            }
            catch (Exception ex)
            {
                string Errstr = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(Errstr);
                _auo_param.msg = "提示:" + Errstr;
                return "";
            }

        }

        //排序
        private string datasort(Dictionary<string, object> strsign)
        {
            // The keys are first ordered by LINQ's default string comparison and then re-sorted
            // with ordinal comparison, so ordinal order is what counts. Values are appended as
            // they stand, without URL encoding; for keys "timestamp" and "merchant_id" the text is
            // "merchant_id=…&timestamp=…". Any value that is not a string makes the cast below
            // throw.
            string[] arrayOfSrc = (from kvp in strsign orderby kvp.Key select kvp.Key).ToArray();
            Array.Sort(arrayOfSrc, string.CompareOrdinal);

            StringBuilder queryString = new StringBuilder();
            foreach (string key in arrayOfSrc)
            {
                string value = (string)strsign[key];
                queryString.Append(key + "=" + value+"&");
            }
            return queryString.ToString().TrimEnd('&');

        }



        /// <summary>
        /// Sends postData as UTF-8 in a POST request and returns the whole response body decoded as
        /// UTF-8. Exceptions are rethrown to the caller, which turns them into manual confirmation.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                //证书校验
                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url); // 创建http请求对象
                request.ContentType = contentType;    // 设置请求内容类型
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;              // http链接结束后即断开，防止有人恶意攻击服务器
                request.GetRequestStream();
                byte[] buf = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(buf, 0, buf.Length);
                    stream.Close();
                }
                // 读取响应
                WebResponse response = request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes a fixed-layout receipt with CRLF line endings, encoded in the system default code
        /// page. FileMode.Create replaces an earlier file at the same path. Each of the platform
        /// order, merchant order and refund number lines is printed only when its argument is
        /// non-empty.
        /// </summary>
        public void WritePrintFile(string path,string flowno,string operno ,string datetime,string money,
          string trade_type,string pay_order_id,string out_trade_no, string out_refund_no)
        {

            StringBuilder Str = new StringBuilder();
            Str.Append("           POS签购单           \r\n");
            Str.Append("-------------------------------\r\n");
            Str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            Str.Append("日期时间: " + datetime + "\r\n");
            Str.Append("金额: RMB " + money + "\r\n");
            Str.Append("交易类型: " + trade_type + "\r\n");
            if (pay_order_id != "")
            {
                Str.Append("平台订单号：" + pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                Str.Append("商户订单号：" + out_trade_no + "\r\n");
            }

            if (out_refund_no != "")
            {
                Str.Append("退款订单号：" + out_refund_no + "\r\n");
            }
            Str.Append("-------------------------------\r\n");
            Str.Append("            仅供参考             \r\n");



            byte[] bytess = System.Text.Encoding.Default.GetBytes(Str.ToString());

            FileStream strem = new FileStream(path, FileMode.Create, FileAccess.Write);
            strem.Write(bytess, 0, bytess.Length);
            strem.Close();
        }
        //微信支付人工确认
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            // Shows ErrMsg to the cashier. If the dialog reports success, a receipt is written,
            // msg and PrintFile are set, and CardNo becomes the prefix 人工确认 plus the order number
            // entered in the dialog; otherwise the call fails with -1.
            using (FrmEndOrderByCasher fi = new FrmEndOrderByCasher(ErrMsg))
            {
                fi.ShowDialog();
                if (fi.Union_Result)
                {
                    //打印签购单
                    string PrintFlie = Km_Log.AppDir + "\\ kmprintfile.txt";//获取工作目录
                    _auo_param.msg = "交易成功（人工确认）";
                    Km_Log.WriteLog("交易成功（人工确认）！");

                    // The receipt shows order_no as the flow number and out_trade_no under the
                    // merchant-order label, with no platform order id.
                    this.WritePrintFile(PrintFlie, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"),
                       _auo_param.SaleMoney.ToString(), trade_type, "", out_trade_no, ""); ;

                    if (System.IO.File.Exists(PrintFlie))
                        _auo_param.PrintFile = PrintFlie;
                    _auo_param.CardNo = "人工确认" + fi.Union_OrderNo;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "交易失败:人工确认交易结果失败！";
                    return -1;
                }

            }

        }
        /// <summary>
        /// Server certificate check installed by DoPost for all requests in the process: a
        /// connection is accepted only when the SSL policy reported no errors.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

    }  
    

}

/*
 * Runs bank-card QR micropay sales and refunds against a signed XML gateway for a host that passes
 * a Km_UnionPayParm and reads back msg, PrintFile and sometimes an adjusted SaleMoney. A sale
 * reads the merchant settings from the ini file and asks for the customer's payment code. It then
 * posts a signed micropay request and, if the result is unsettled, polls the query service, may
 * offer a reversal through OrderCancel, and finally falls back to CheckOrder so the cashier can
 * confirm by hand. A refund posts one signed refund request keyed on the platform order number
 * entered in a dialog. Every request is built as a dictionary, signed by createSign and serialised
 * by Utils.toXml, and every reply field is read with XMLDeserialize. The instance keeps the
 * current parameter object, key, URL and request start time in fields, so CheckOrder and
 * OrderCancel depend on a sale or refund having set _auo_param and postUrl first.
 */
using System;
using talmenex.Helper;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Sale and refund plugin for the bank card QR gateway. Both entry points return 1 on success
    /// and -1 on failure, and put the cashier-facing text in msg.
    /// </summary>
    public class Km_UnionPayzts : Km_UnionPayClass
    {
        public static string UnionType = "ZTS:中国银联被扫支付5*Km_UnionPayzts";

        /// <summary>
        /// Holds the parameter object of the current sale or refund. CheckOrder reads OperNo and
        /// SaleMoney through it and writes msg, PrintFile and CardNo, so it must be assigned before
        /// CheckOrder runs.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Path handed to the settings dialog. It names the same file that the Ini reader below
        /// opens. Both are built from the current directory when the instance is created, so a
        /// later change of working directory does not move them.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        
        /// <summary>
        /// Reread from the ini file at the start of every sale, refund and cancel. It is used only
        /// as the signing secret in createSign.
        /// </summary>
        private string PRIVATE_KEY;   // 应用私钥
        /// <summary>
        /// Assigned by UnionPay_Sale and UnionPay_Return. OrderCancel only reads it, so it has a
        /// value only after one of those two has run on this instance.
        /// </summary>
        private string postUrl;

        /// <summary>
        /// Text passed to CheckOrder when a request throws after more than 3 s. Each such failure
        /// overwrites it.
        /// </summary>
        private string errmsg;

        // 定义上次请求开始数据
        private DateTime dt_request = System.DateTime.Now;
        /// <summary>
        /// Only fills the two arrays that the settings dialog uses. All ini reading happens later,
        /// once per call.
        /// </summary>
        public Km_UnionPayzts()
        {
            // Labels pair by index with the ini keys in str_ini for the settings dialog.
            str_name = new string[] { "商户号", "私钥" };

            str_ini = new string[] { "mch_id", "PRIVATE_KEY" };
        }
        /// <summary>
        /// Returns 1 when the gateway, a later query, or the cashier in CheckOrder confirms the
        /// payment. Returns -1 on refusal, cancellation or failure. On success msg and PrintFile
        /// are set, and SaleMoney may be replaced by the amount the gateway reports.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // 终端权限
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                // Reached when MobilePay parses to a number below 5, before any setting is read.
                // int.Parse sits outside the try block, so text that is not a number throws out of
                // this method instead of producing a message.
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string Path;
            // An empty default lets the check below detect a missing merchant id and open the
            // settings dialog.
            string MCH_ID = Ini.ReadString("UNIONPAY", "mch_id", "");
            string FlowReflect = "";
            string MERCHANTID;  // 终端IP
            // Sent as mch_create_ip. Without an ini entry the loopback address is used.
            MERCHANTID = Ini.ReadString("UNIONPAY", "MERCHANTID", "127.0.0.1");
            // The merchant order number is the 14-digit local timestamp followed by the last 6
            // digits of FlowNo, left-padded with zeros. For example, FlowNo "123" at 2024-01-02
            // 03:04:05 gives "20240102030405000123", 20 characters. The sale request and every
            // poll query must send this same value.
            FlowReflect = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);   // 商户订单号
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");   // 应用私钥

            // Missing settings open the settings dialog. A non-empty ReTurn aborts; otherwise the
            // sale continues with the values read above.
            if (MCH_ID == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo Km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                Km_UnionPayMsgInfo.ShowDialog();
                if (Km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = Km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }

            // The scan dialog is modal. Its Returns text becomes auth_code, which is trimmed only
            // when it is added to the request.
            Km_UnionPaywayInfo Km_unionpaycard = new Km_UnionPaywayInfo("W");
            Km_unionpaycard.ShowDialog();
            string auth_code = Km_unionpaycard.Returns;  // 付款码
            // An empty code means the scan dialog was cancelled.
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }          
            //网关地址
            postUrl = "https://qra.95516.com/pay/gateway";

            Km_Log.WriteLog("地址 ==> " + postUrl);
            //创建请求内容
            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            // The order in which fields are added does not affect the signature, because
            // createSign sorts the keys before hashing.
            parameters.Add("service", "unified.trade.micropay");
            parameters.Add("version", "2.0");
            parameters.Add("mch_id", MCH_ID);
            parameters.Add("out_trade_no", FlowReflect);
            parameters.Add("body", "商品描述");
            // The amount is sent in fen as the decimal text of SaleMoney*100, e.g. 12.5 becomes
            // "1250".
            parameters.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            parameters.Add("mch_create_ip", MERCHANTID);
            parameters.Add("auth_code", auth_code.Trim());
            // A fresh random nonce per request makes every signed request different, even for the
            // same order.
            parameters.Add("nonce_str", Utils.random());
            // createSign adds the "sign" entry to this dictionary. It must therefore run after
            // every other field is added, and only once, because Dictionary.Add throws on a
            // duplicate key.
            createSign(PRIVATE_KEY, parameters);


            Km_Log.WriteLog("加签 ==> " + parameters["sign"]);
            //提交API，获取提交结果
            string xml = Utils.toXml(parameters);

            Km_Log.WriteLog("消费 传入xml：" + xml);
            // Start of the 3 s window checked in the catch block.
            dt_request = System.DateTime.Now;
            try
            {
                // Stays 0 unless the reply asks for polling. Polling then sets it to 1 and counts
                // the queries from there.
                int Re_Int = 0;

                RequestHelper rh = new RequestHelper();
                // An exception from the post, or from parsing the reply, leaves this block and
                // goes to the catch below, which decides between manual confirmation and plain
                // failure.
                string responseContent = rh.SendDataByPost(postUrl, xml, "application/xml","application/xml");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + responseContent);

                //解析返回数据
                string status = XMLDeserialize(responseContent, "/xml/status");
                string message = XMLDeserialize(responseContent, "/xml/message");
                string result_code = XMLDeserialize(responseContent, "/xml/result_code");
                string err_code = XMLDeserialize(responseContent, "/xml/err_code");        // 业务错误码
                string err_msg = XMLDeserialize(responseContent, "/xml/err_msg");        // 业务错误描述
                string need_query = XMLDeserialize(responseContent, "/xml/need_query");        // 是否需要查询
                string total_fee = XMLDeserialize(responseContent, "/xml/total_fee");        // 支付金额
                string trade_type = XMLDeserialize(responseContent, "/xml/trade_type");        // 支付类型
                string transaction_id = XMLDeserialize(responseContent, "/xml/transaction_id");        // 平台订单号

                // status is the transport-level result and result_code the business result. The
                // branches below test them in that order.
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + result_code);

                // A status other than "0" fails at once with the gateway message. status "0" with
                // a result_code other than "0" leads into the need_query handling and polling
                // below.
                if (status == "0")
                {
                    //消费成功
                    Path = Km_Log.AppDir + "\\kmprintfile.txt";
                    // The slip shows only the 6-digit flow suffix, not the full order number.
                    string PrintFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    if (status =="0" && result_code =="0")
                    {
                        _auo_param.msg = "消费成功！";
                        if (total_fee != "")
                        {
                            // The gateway amount is in fen, so 1250 becomes 12.5. It replaces the
                            // local amount so the slip shows what was actually charged.
                            _auo_param.SaleMoney = Convert.ToDouble(total_fee) /100;
                        }
                        // The slip's date is the local time of success, not a time from the
                        // gateway. transaction_id comes from the sale reply and is printed as the
                        // platform order number.
                        WritePrintFile(Path, PrintFlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                        // PrintFile is set only when the slip file exists, so the host can use a
                        // non-empty PrintFile as a sign that there is something to print.
                        if (File.Exists(Path))
                        {
                            _auo_param.PrintFile = Path;
                        }

                        Km_Log.WriteLog("消费成功!");
                        return 1;
                    }
                    else
                    {
                        /*  消费返回结果
                         * 当API返回curl出错返回异常 , 可能的原因不限于 :
                         * 1. 商户的参数设置不正确 ,
                         * 2. 商户的网络故障 ,
                         * 3. 银联的网络故障 ,
                         * 4. 银联的后台服务故障，
                           此种情况下 , 会出现交易状态不确定的情况，
                           商户可以通过后续的【查询】接口来最终确定交易的结果，
                           或是通过调用【撤销】接口来最终确定交易，不放心的方式可以都加上。 如果业务一定要成功的话 ，
                           建议调用【撤销】接口来使交易失败，

                         * */
                        if (need_query =="N")
                        {
                            // Only an explicit "N" ends the sale here. An empty need_query, or any
                            // other value, falls through to polling.
                            _auo_param.msg = "消费失败！" + err_code + "错误描述:" + err_msg;
                            Km_Log.WriteLog("消费失败！" + err_code + "错误描述:" + err_msg);
                            return -1;
                        }

                        //需要间隔查询
                        string status1=""; // 间隔查询状态
                        string message1 ="";
                        string result_code1;
                        string err_code1;        // 业务错误码
                        string err_msg1;        // 业务错误描述
                        string trade_state ="";        // 查询状态
                        string trade_state_desc;        // 查询状态说明

                        // Starting at 1 makes the first wait 1 s and allows exactly 20 queries,
                        // numbered 1 to 20.
                        Re_Int = 1;
                        int sleepSeconds = 1000;
                        // Poll up to 20 times. The waits are 1 s for tries 1-3, 2 s for 4-9, 3 s
                        // for 10-14, 4 s for 15-17 and 2 s for 18-20. That is 3+12+15+12+6 = 48 s
                        // of sleep, plus request time, before falling through to manual
                        // confirmation. The UI thread is blocked throughout.
                        while (Re_Int <= 20)
                        {
                            // 间隔查询时间
                            if (Re_Int>0 && Re_Int <4)
                            {
                                sleepSeconds = 1000;
                            } else if (Re_Int >= 4 && Re_Int < 10) {
                                sleepSeconds = 2000;
                            }
                            else if (Re_Int >= 10 && Re_Int < 15)
                            {
                                sleepSeconds = 3000;
                            }
                            else if (Re_Int >= 15 && Re_Int < 18)
                            {
                                sleepSeconds = 4000;
                            }
                            else if (Re_Int >= 18 && Re_Int < 21)
                            {
                                sleepSeconds = 2000;
                            }
                            // The wait comes before each query, so the first query is sent 1 s
                            // after the sale reply arrives.
                            System.Threading.Thread.Sleep(sleepSeconds);
                            //创建请求内容
                            Dictionary<string, object> parameters1 = new System.Collections.Generic.Dictionary<string, object>();
                            // The query uses the same merchant id and out_trade_no as the sale,
                            // which is why FlowReflect is built only once per sale.
                            parameters1.Add("service", "unified.trade.query");
                            parameters1.Add("version", "2.0");
                            parameters1.Add("mch_id", MCH_ID);
                            parameters1.Add("out_trade_no", FlowReflect);
                            // transaction_id comes from the first response and may be empty.
                            // out_trade_no alone still identifies the order.
                            parameters1.Add("transaction_id", transaction_id);
                            parameters1.Add("nonce_str", Utils.random());
                            Km_Log.WriteLog("地址 ==> " + postUrl);
                            // Each query gets its own nonce and signature, so parameters1 is
                            // rebuilt on every pass instead of being reused.
                            createSign(PRIVATE_KEY, parameters1);
                            Km_Log.WriteLog("加签 ==> " + parameters1["sign"]);
                            //提交API，获取提交结果
                            string requestData1 = Utils.toXml(parameters1);
                            Km_Log.WriteLog("第"+ Re_Int.ToString()+"次间隔"+ sleepSeconds.ToString()+"查询传入xml参数：" + requestData1);                            
                            RequestHelper rh1 = new RequestHelper();
                            // An exception here also goes to the outer catch. Its 3 s test counts
                            // from the sale request, and by the third query at least 1+1+1 = 3 s
                            // of sleep have passed, so a failure from then on goes to CheckOrder
                            // rather than to a plain -1.
                            string responseContent1 = rh1.SendDataByPost(postUrl, requestData1, "application/xml", "application/xml");
                            Km_Log.WriteLog("第" + Re_Int.ToString() + "次间隔" + sleepSeconds.ToString() + "查询返回信息 =====>：" + responseContent1);
                            //解析返回数据
                             status1 = XMLDeserialize(responseContent1, "/xml/status");
                             message1 = XMLDeserialize(responseContent1, "/xml/message");
                             result_code1 = XMLDeserialize(responseContent1, "/xml/result_code");
                             err_code1 = XMLDeserialize(responseContent1, "/xml/err_code");        // 业务错误码
                             err_msg1 = XMLDeserialize(responseContent1, "/xml/err_msg");        // 业务错误描述
                             trade_state = XMLDeserialize(responseContent1, "/xml/trade_state");        // 支付平状态信息
                             trade_state_desc = XMLDeserialize(responseContent1, "/xml/trade_state_desc");        // 支付状态描息

                            // Overwrites the amount from the sale reply. If the query reply has no
                            // total_fee, it becomes "" and the local SaleMoney is kept.
                            total_fee = XMLDeserialize(responseContent1, "/xml/total_fee");        // 支付金额

                            Km_Log.WriteLog("第" + Re_Int.ToString() + "次间隔" + sleepSeconds.ToString() +"返回码解析结果：status=" + status1 + ";result_code=" + result_code1 + ";trade_state=" + trade_state);

                            // A query status other than "0" stops polling at once and hands the
                            // result to the cashier, without trying the remaining queries.
                            if (status1 =="0")
                            {
                                // Success needs all three: transport status 0, business result 0
                                // and trade_state SUCCESS.
                                if (status1 == "0" && result_code1 == "0" && trade_state == "SUCCESS")
                                {
                                    //消费成功
                                    _auo_param.msg = "消费成功！";
                                    if (total_fee != "")
                                    {
                                        _auo_param.SaleMoney = Convert.ToDouble(total_fee) /100;
                                    }
                                    WritePrintFile(Path, PrintFlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                                    if (File.Exists(Path))
                                    {
                                        _auo_param.PrintFile = Path;
                                    }

                                    Km_Log.WriteLog("消费成功!");
                                    return 1;
                                }
                                else
                                {
                                    // A business failure in the query is final only when err_code1
                                    // is not one of "04", "06" or "00". Those three codes keep the
                                    // loop polling.
                                    if (status1 == "0" && result_code1 != "0")
                                    {
                                        /*
                                     查询没有成功取返回结果：
                                     * 当API返回curl出错返回异常 , 可能的原因不限于 :
                                     * 1. 商户的参数设置不正确 ,
                                     * 2. 商户的网络故障 ,
                                     * 3. 银联的网络故障 ,
                                     * 4. 银联的后台服务故障，
                         此种情况下 , 会出现交易状态不确定的情况，商户可以通过间隔查询来最终确定交易的结果，

                                    或是通过调用【撤销】接口来最终确定交易。
                         如果交易是支付平台未返回交易结果，且支付订单状态不是成功 ，
                         商户可以通过成功调用【撤销】接口来使交易撤销，
                         如果调用【撤销】接口下面3中错误代码，交易状态待收银员确认。
                         */

                                        if ((err_code1 != "04" && err_code1 != "06" && err_code1 != "00"))
                                        {
                                            // A definite query failure returns -1 without
                                            // reversing the order or asking the cashier.
                                            _auo_param.msg = "消费失败！" + err_code1 + "错误描述:" + err_msg1;
                                            Km_Log.WriteLog("消费失败！" + err_code1 + "错误描述:" + err_msg1);
                                            return -1;
                                        }
                                        else
                                        {
                                            // 第16次查询仍未成功时询问是否撤销订单
                                            if (Re_Int == 16 && trade_state != "SUCCESS")
                                            {
                                                // 显示继续查询消息框
                                                Km_UnionPayInfo Km_shuachiinfo = new Km_UnionPayInfo("消费失败或超时，是否取消支付订单？");
                                                // The question appears only on query 16, and only in
                                                // this error-code branch. An answer of "确定" reverses
                                                // the order. Any other answer continues polling
                                                // through queries 17 to 20.
                                                Km_shuachiinfo.ShowDialog();
                                                if (Km_shuachiinfo.Returns == "确定")
                                                {
                                                    // 调用撤销订单
                                                    Km_Log.WriteLog("撤销订单:" + FlowReflect);
                                                    // The reversal outcome only changes msg. Both
                                                    // outcomes return -1, so the sale counts as failed
                                                    // either way.
                                                    if (OrderCancel(FlowReflect) == 1)
                                                    {
                                                        // 取消订单
                                                        _auo_param.msg = "支付订单取消成功，本笔消费交易失败！";
                                                        return -1;
                                                    }
                                                    else
                                                    {
                                                        // 取消订单
                                                        _auo_param.msg = "支付订单取消失败！本笔消费交易失败！";
                                                        return -1;
                                                    }
                                                }
                                            }

                                        }

                                        // Re_Int is advanced only on these continue paths. Every
                                        // other branch inside the loop returns.
                                        Re_Int++;
                                        continue;
                                    }
                                    else
                                    {
                                        // status1 and result_code1 are "0", but trade_state is not
                                        // "SUCCESS". The loop waits and queries again.
                                        Re_Int++;
                                        continue;
                                    }

                                }
                            }
                            else
                            {
                                // msg is set here but CheckOrder overwrites it. The log keeps the
                                // query status and message.
                                _auo_param.msg = "消费查询失败！返回状态" + status1 + "错误描述:" + message1;
                                Km_Log.WriteLog("消费查询失败！返回状态" + status1 + "错误描述:" + message1);
                                //返回人工确认界面
                                return CheckOrder(FlowReflect, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
                            }
                        }

                        // 超时处理,超过20次没有返回结果

                        // 1. 这里需要判断调用【查询】接口是响应的超时还是明确交易失败，
                        //    如果是响应超时或支付平台未返回结果，需要调用【撤销】接口使订单交易作废。
                        // 2. 如果是应答明确, 交易失败, 这里可推出一个收银员界面来确认交易最终的结果。 或是直接在后台查问题。

                        //返回人工确认界面
                        return CheckOrder(FlowReflect, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
                    }
                }
                else
                {
                    // A transport failure on the sale request itself is final. No query or
                    // reversal is attempted.
                    _auo_param.msg = "消费失败！返回状态" + status + "错误描述:" + message;
                    Km_Log.WriteLog("消费失败！返回状态" + status + "错误描述:" + message);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // 超时机制以开始请求时间超过3秒没有得到响应则判断为交易超时
                if ((System.DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    // When more than 3 s have passed, the exception counts as an unknown outcome.
                    // CheckOrder receives the 20-character FlowReflect, which the cashier's slip
                    // then shows as its flow number.
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message;
                    return CheckOrder(FlowReflect, "消费/SALE", errmsg);
                }
                else
                {
                    // A failure within 3 s of sending is reported straight back as -1 without
                    // asking the cashier.
                    string responseContents = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog(responseContents);
                    _auo_param.msg = "提示:" + responseContents;
                    return -1;
                }


            }
        }
        /// <summary>
        /// Reverses a sale by merchant order number. It reuses postUrl, which is set by the sale or
        /// refund call, and rereads the key and merchant id from the ini file. Returns 1 only when
        /// both status and result_code are 0.
        /// </summary>
        public int OrderCancel(string out_trade_no)
        {
            // The key and merchant id are reread here because this method is public and may be
            // called without a preceding sale in the same flow.
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");   // 应用私钥
            string MCH_ID = Ini.ReadString("UNIONPAY", "mch_id", "");
            Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            // The reversal identifies the order only by out_trade_no, so the caller must pass the
            // same merchant order number that the sale sent.
            parameters.Add("service", "unified.micropay.reverse");
            parameters.Add("version", "2.0");
            parameters.Add("mch_id", MCH_ID);
            parameters.Add("out_trade_no", out_trade_no);
            parameters.Add("nonce_str", Utils.random());
            Km_Log.WriteLog("地址 ==> " + postUrl);
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["sign"]);
            string requestData = Utils.toXml(parameters);
            Km_Log.WriteLog("取消订单 传入kml：" + requestData);
            try
            {

                RequestHelper rh = new RequestHelper();
                // The reply is parsed with the same XPath reads as the sale and query replies.
                string responseContent = rh.SendDataByPost(postUrl, requestData, "application/json", "application/json");
                Km_Log.WriteLog("取消订单 银行返回=====>：" + responseContent);
                //解析返回数据
                string status = XMLDeserialize(responseContent, "/xml/status");
                string result_code = XMLDeserialize(responseContent, "/xml/result_code");
                string err_code = XMLDeserialize(responseContent, "/xml/err_code");        // 业务错误码
                string err_msg = XMLDeserialize(responseContent, "/xml/err_msg");        // 业务错误描述

                // Only a reply with both status and result_code equal to "0" counts as a reversal.
                // Anything else, including empty fields, returns -1.
                if (status == "0" && result_code == "0")
                {
                    Km_Log.WriteLog("消费失败后自动取消订单成功!");
                    return 1;
                }
                else
                {
                    // The error code and text go only to the log. The caller sees nothing but the
                    // -1.
                    Km_Log.WriteLog("消费失败后自动取消订单失败！" + err_code + "错误描述:" + err_msg);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                // Unlike sale and refund, an exception here has no timeout rule and always returns
                // -1.
                string responseContents = "取消订单返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(responseContents);
                return -1;
            }
        }
        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            // Refund flow: check authorisation, make sure settings exist, ask for the original
            // platform order number, then post one refund request. Returns 1 on status and
            // result_code "0", or when the cashier confirms by hand.
            _auo_param = auo_param;
            // 终端权限
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //网关地址
            postUrl = "https://qra.95516.com/pay/gateway";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string MCH_ID = Ini.ReadString("UNIONPAY", "mch_id", "");
            // Used as out_refund_no. It has the same 20-character format as the sale's order
            // number and is rebuilt on every call, so each attempt sends a new refund number.
            string FlowReflect = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);   // 商户退款单号
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");   // 应用私钥
            string transaction_id;
            // As in the sale, the values read above are kept unless the dialog returns text that
            // aborts the call.
            if (MCH_ID == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo Km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                Km_UnionPayMsgInfo.ShowDialog();
                if (Km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = Km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            // RetType is set only while the refund dialog is open, then cleared.
            _auo_param.RetType = "退货";
            // The dialog receives the parameter object with RetType set. It returns the original
            // platform order number in OrgSerialNo.
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "平台订单号_32/");
            Km_UnionRetMemoBank.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled.
            if (Km_UnionRetMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            else
            {
                // This is the only link to the original sale that is sent. No out_trade_no is
                // included in the refund request.
                transaction_id = Km_UnionRetMemoBank.OrgSerialNo;     // 原始平台订单号
            }
            //创建请求内容
            Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("service", "unified.trade.refund");
            parameters.Add("version", "2.0");
            parameters.Add("mch_id", MCH_ID);
            // The gateway identifies the order to refund by this platform order number.
            parameters.Add("transaction_id", transaction_id);
            parameters.Add("out_refund_no", FlowReflect);
            // total_fee and refund_fee are both the entered amount, so only full refunds of that
            // amount are requested.
            parameters.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            parameters.Add("refund_fee", (_auo_param.SaleMoney * 100).ToString());
            // The merchant id doubles as the operator id, so no cashier identity is sent.
            parameters.Add("op_user_id", MCH_ID);
            parameters.Add("nonce_str", Utils.random());
            // Signing comes last, after every refund field is in the dictionary.
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["sign"]);
            //提交API，获取提交结果
            string xml = Utils.toXml(parameters);
            Km_Log.WriteLog("退货 传入xml：" + xml);
            try
            {
                // Reset here so the 3 s rule in the catch block measures only this refund request.
                dt_request = DateTime.Now;
                // Any exception from here on, including XML parse errors in the reply, goes to the
                // catch below.
                RequestHelper rh = new RequestHelper();
                string responseContent = rh.SendDataByPost(postUrl, xml, "application/xml", "application/xml");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + responseContent);
                //解析返回数据
                string status = XMLDeserialize(responseContent, "/xml/status");
                string message = XMLDeserialize(responseContent, "/xml/message");
                string result_code = XMLDeserialize(responseContent, "/xml/result_code");
                string err_code = XMLDeserialize(responseContent, "/xml/err_code");        // 业务错误码
                string need_query = XMLDeserialize(responseContent, "/xml/need_query");        // 是否需要查询
                string refundfee = XMLDeserialize(responseContent, "/xml/refund_fee");        // 退款金额
                string trade_type = XMLDeserialize(responseContent, "/xml/trade_type");        // 支付类型
                // Replaced by the gateway's value. This later value is the one passed to
                // CheckOrder.
                transaction_id = XMLDeserialize(responseContent, "/xml/transaction_id");        // 平台订单号

                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + result_code);
                
                // A status other than "0" is a definite failure and returns -1 without asking the
                // cashier.
                if (status == "0")
                {

                    // Only result_code "0" is taken as a completed refund. The refund_fee in the
                    // reply is not compared with the amount requested.
                    if (result_code == "0")
                    {
                        //退货成功
                        string Path = Km_Log.AppDir + "\\ kmprintfile.txt";
                     
                        // Same 6-digit flow suffix as on the sale slip.
                        string FlowReflect1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // transaction_id is passed as "", so the refund slip has no platform order
                        // line. The amount printed is the entered SaleMoney, not a value from the
                        // reply.
                        WritePrintFile(Path, FlowReflect1, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "", "", "");

                        if (File.Exists(Path))
                        {
                            _auo_param.PrintFile = Path;
                        }
                        _auo_param.msg = "退款成功！";

                        Km_Log.WriteLog("退款成功");
                        return 1;
                    }
                    else
                    {
                        // Unlike a sale, a business failure on a refund is not final. The cashier
                        // decides in CheckOrder, and its result replaces this msg.
                        _auo_param.msg = "退货失败！业务结果:" + result_code + ";错误码：" + err_code;
                        Km_Log.WriteLog("退货失败！业务结果:" + result_code + ";错误码：" + err_code);
                        //返回人工确认界面
                        return CheckOrder(transaction_id, "退货/RETURN", "退货状态失败交易结果，请手工确认交易结果！");
                    }
                }
                else
                {
                    // Transport failures on the refund end at once with the gateway's message.
                    _auo_param.msg = "退货失败！交易状态：" + status + "; 描述：" + message;
                    Km_Log.WriteLog("退货失败！交易状态：" + status + "; 描述：" + message);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                //超过三秒未获取返回数据时由人工确认交易结果

                if ((System.DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    // If the post itself throws, transaction_id still holds the number entered in
                    // the dialog. CheckOrder prints that number as the flow number on the slip.
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message;
                    return CheckOrder(transaction_id, "退货/RETURN", errmsg);
                }
                else
                {
                    // Quick failures within 3 s of sending return -1 with the exception text in
                    // msg.
                    string responseContents = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog(responseContents);
                    _auo_param.msg = "提示:" + responseContents;
                    return -1;
                }
            }
        }
        /// <summary>
        /// Writes the slip, overwriting any earlier file at path. It is encoded in the system's
        /// default ANSI code page for the printer.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id, string OrderNo,string bankOrderNo)
        {
            // Builds the slip as CRLF-separated lines. Empty strings for transaction_id, OrderNo
            // or bankOrderNo leave out the matching line.
            StringBuilder content = new StringBuilder();
            content.Append("           POS签购单           \r\n");
            content.Append("-------------------------------\r\n");
            content.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            content.Append("日期时间: " + datetime + "\r\n");
            content.Append("金额: RMB " + money + "\r\n");
            content.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id !="")
            {
                // Long platform order numbers are split over two lines: the first 15 characters,
                // then up to 17 more. At most 32 characters are printed.
                if (transaction_id.Length > 15)
                {
                    content.Append("平台订单号：" + transaction_id.Substring(0,15) + "\r\n");
                    // For example, a 32-character id prints 15 characters and then 17. A
                    // 20-character id prints 15 and then 5. A 40-character id loses its last 8
                    // characters.
                    content.Append(transaction_id.Substring(15, Math.Min(17, transaction_id.Length - 15)) + "\r\n");
                }
                else
                {
                    content.Append("平台订单号：" + transaction_id + "\r\n");
                }
            }
            if (OrderNo !="")
            {
                content.Append("聚合订单号：" + OrderNo + "\r\n");
            }

            if (bankOrderNo != "")
            {
                content.Append("银行订单号：" + bankOrderNo + "\r\n");
            }

            content.Append("-------------------------------\r\n");
            content.Append("            仅供参考             \r\n");
            byte[] bs = System.Text.Encoding.Default.GetBytes(content.ToString());


            // FileMode.Create truncates an existing slip, so only the latest transaction's slip
            // stays on disk.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);


            fs.Write(bs, 0, bs.Length);
            fs.Close();
        }
      
        //解析XML
        public string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            // Stays empty when the field is absent, which callers compare against "".
            string retuStr = "";
            XmlDocument xdoc = new XmlDocument();
            // A null resolver stops LoadXml from fetching external entities or DTDs named in the
            // gateway response.
            xdoc.XmlResolver = null;
            // Input that is not XML throws here. The exception lands in the caller's catch block,
            // which applies the 3 s timeout rule.
            xdoc.LoadXml(xml);
            // rootstr is derived from the XPath with '/' and 3. Only whether it appears in the raw
            // reply text matters below.
            string rootstr = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            // An empty string is returned unless this check passes. Callers treat "" as "field
            // absent", e.g. total_fee "" keeps the local amount.
            if (xml.IndexOf(rootstr) > 0)
            {
                // InnerText gives the element's text, for example "0" for <status>0</status>. Text
                // inside a CDATA section is included.
                retuStr = xdoc.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            return retuStr;
        }
        //生成签名
        private static void createSign(String privatekey, IDictionary parameter)
        {
            // Builds the text to hash as key=value pairs joined by '&', in sorted key order, with
            // the key pair last.
            StringBuilder sb = new StringBuilder();
            // ArrayList.Sort uses the default comparer, which compares strings with the current
            // culture.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            foreach (string k in akeys)
            {
                // Every value put into the dictionaries in this class is a string, so the cast
                // holds for them.
                string v = (string)parameter[k];
                // Null or empty values, plus any existing "sign" or "key" entry, are left out. For
                // example, {version "2.0", mch_id "100", transaction_id ""} with key K hashes
                // "mch_id=100&version=2.0&key=K".
                if (null != v && "".CompareTo(v) != 0
                        && "sign".CompareTo(k) != 0
                        && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            // The private key is always appended last, even when empty.
            sb.Append("key=" + privatekey);
            // The text is hashed as UTF-8 and the result is uppercased before it is stored.
            String sign = MD5Util.GetMD5(sb.ToString(), "utf-8").ToUpper();
            // Adding the signature to the same dictionary means toXml sends it along with the
            // other fields.
            parameter.Add("sign", sign);
        }

        // 错误订单人工确认
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            // 超时获取不确认返回机制
            FrmEndOrderByCasher frmenderror = new FrmEndOrderByCasher(ErrMsg);
            // Manual confirmation: a modal form shows ErrMsg, and the cashier decides whether the
            // transaction went through. Returns 1 when confirmed and -1 otherwise.
            frmenderror.ShowDialog();
            // Union_Result true means the cashier confirms success.
            if (frmenderror.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                string Path;

                Path = Km_Log.AppDir + "\\kmprintfile.txt";

                // order_no is printed as the flow number, and the order number the cashier enters
                // (Union_OrderNo) is printed as the platform order number. For a sale order_no is
                // the 20-character FlowReflect; for a refund it is the platform order number.
                WritePrintFile(Path, order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, frmenderror.Union_OrderNo, "", "");

                if (File.Exists(Path))
                {
                    _auo_param.PrintFile = Path;
                }
                // The prefix marks CardNo as a hand-confirmed result followed by the number the
                // cashier entered.
                _auo_param.CardNo = "人工确认" + frmenderror.Union_OrderNo;
                return 1;
            }
            else
            {
                // A refusal in the form overwrites any earlier msg, so the host sees only this
                // text.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }

    }
}

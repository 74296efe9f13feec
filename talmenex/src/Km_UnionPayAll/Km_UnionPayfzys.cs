/*
 * Implements a scan-to-pay channel on top of Km_UnionPayClass. Sale, refund and reversal requests
 * are built as string dictionaries, signed with an MD5 digest over the sorted parameters plus a
 * key read from kmjxc.ini, turned into XML and posted to a gateway URL. UnionPay_Sale and
 * UnionPay_Return keep the caller's Km_UnionPayParm in _auo_param, report through its msg field
 * and return 1 for success or -1 for failure. Responses are read field by field with XPath under
 * /xml. A sale that is not final is polled with query requests and may be reversed through
 * OrderCancel. When the outcome stays unknown, CheckOrder lets the cashier confirm it by hand, and
 * each success writes a receipt text file whose path is handed back in PrintFile.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using talmenex.Helper;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayfzys : Km_UnionPayClass
    {
        //参数自动读取和写入的参数
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reads the same kmjxc.ini path that IniFileStr names, so values saved by the
        /// configuration dialog (which is given IniFileStr) are what later ReadString calls see;
        /// all settings live in the UNIONPAY section.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        //银商类对象参数变量
        private Km_UnionPayParm _auo_param;

        //公共参数
        private String url = "https://payway.dwf-pay.com/pay/gateway";       //接口地址
        /// <summary>
        /// Re-read from the INI file by every request method before signing, so changes to the file
        /// take effect on the next call.
        /// </summary>
        string PRIVATE_KEY = "";
        public static String UnionType = "FZYS:福州云支付接口5*Km_UnionPayfzys";

        public Km_UnionPayfzys()
        {
            // Parallel arrays for the configuration dialog: entry i of str_name is the label shown
            // for the INI key at entry i of str_ini, so both must keep the same length and order.
            // mch_create_ip is not listed and falls back to its default when absent.
            str_name = new String[] { "请求地址", "商户号", "私钥" };
            str_ini = new String[] { "url", "mch_id", "PRIVATE_KEY" };
        }

        /// <summary>
        /// 银商的消费接口,代码只是参考，根据自己的情况实现
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Stored first because CheckOrder and the failure paths below write back into this
            // object.
            _auo_param = auo_param;
            // Authorization gate: the sale is refused unless MobilePay parses to 5 or more.
            // int.Parse runs outside the try block, so a non-numeric value throws to the caller
            // instead of returning -1.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "https://payway.dwf-pay.com/pay/gateway");
            String bank_msg = "";
            string auth_code = "";//微信支付宝授权码
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");  //渠道商户id
            string mch_create_ip = Ini.ReadString("UNIONPAY", "mch_create_ip", "127.0.0.1");  //创建ip
            // Merchant order number = cash register number + operator number + 14-digit local
            // timestamp + last six characters of the zero-padded flow number; for FlowNo "42" the
            // padded text is "00000042" and the suffix is "000042". The same value is reused by
            // the query, the reversal and CheckOrder.
            string out_trade_no = this._auo_param.CashNo + this._auo_param.OperNo + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);

            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");

            // Any missing required setting opens the configuration dialog; a non-empty ReTurn from
            // it aborts the sale with that text as the message.
            if (url == "" || mch_id == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo Km_UnionPayforminfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini,"");
                Km_UnionPayforminfo.ShowDialog();
                if (Km_UnionPayforminfo.ReTurn != "")
                {
                    _auo_param.msg = Km_UnionPayforminfo.ReTurn;
                    return -1;
                }
            }

            // The "W" dialog collects the customer's payment code; an empty result is treated as
            // the cashier cancelling.
            Km_UnionPaywayInfo Km_UnionPaywayforminfo = new Km_UnionPaywayInfo("W");
            Km_UnionPaywayforminfo.ShowDialog();
            auth_code = Km_UnionPaywayforminfo.Returns;
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            Km_Log.WriteLog("地址 ==> " + url, bank_msg, null);
            Dictionary<string, object> Params = new Dictionary<string, object>();
            Params.Add("service", "unified.trade.micropay");
            Params.Add("sign_type", "MD5");
            Params.Add("charset", "UTF-8");
            Params.Add("channel_name", "swiftpay");
            Params.Add("mch_id", mch_id);
            Params.Add("out_trade_no", out_trade_no);
            Params.Add("body", "Sale");
            // The sale amount is multiplied by 100 and sent as text; the refund request scales its
            // amounts the same way.
            Params.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            Params.Add("mch_create_ip", mch_create_ip);
            Params.Add("auth_code", auth_code.Trim());
            // A fresh nonce_str is generated for each request, including each poll below.
            Params.Add("nonce_str", Utils.random());
            Params.Add("version", "2.0");
            
            // The signature is computed over the parameters gathered so far and only then added as
            // "sign"; CreateSign also skips a "sign" key, so the order of these two lines does not
            // change the digest.
            string FzKeyvalue = CreateSign(PRIVATE_KEY, Params);
            Params.Add("sign", FzKeyvalue);
            Km_Log.WriteLog("消费 加签 ==> " + FzKeyvalue, bank_msg, null);
            string Fzxml = Utils.toXml(Params);
            Km_Log.WriteLog("消费 传入xml：" + Fzxml, bank_msg, null);
            try
            {
                int interv = 0;
                // GetPageRequest returns the error text instead of the body when the HTTP helper
                // reports one, so the checks below tell an empty reply, a reply containing the
                // marker text and an XML body apart by content alone.
                string result = GetPageRequest(url, Fzxml);
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + result, bank_msg, null);
                // An empty reply is treated as a connection failure and ends the sale at -1
                // without asking the cashier to confirm.
                if (result.ToString().Trim() == "")
                {
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + url + "]连接异常!";
                    Km_Log.WriteLog(_auo_param.msg, bank_msg, null);
                    return -1;
                }
                // A reply containing this marker leaves the payment state unknown, so the decision
                // is handed to the cashier through CheckOrder instead of failing outright.
                if (result.ToString().Trim().Contains("返回码"))
                {
                    _auo_param.msg = "消费失败！网络请求返回异常：" + result.ToString().Trim();
                    Km_Log.WriteLog("消费失败！网络请求返回异常：" + result.ToString().Trim(), bank_msg, null);
                    return CheckOrder(out_trade_no, "消费/SALE", "网络请求返回异常结果，请手工确认交易结果！");
                }

                // status reports whether the request was accepted; result_code below reports the
                // business outcome. Both must be "0" for the payment to count. A body that is not
                // XML makes LoadXml throw, which lands in the catch block and from there in
                // CheckOrder.
                string status = XMLDeserialize(result, "/xml/status");
                string message = XMLDeserialize(result, "/xml/message");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";message=" + message, bank_msg, null);
                if (status == "0")
                {
                    string result_code = XMLDeserialize(result, "/xml/result_code");
                    String err_code = XMLDeserialize(result, "/xml/err_code");
                    String err_msg = XMLDeserialize(result, "/xml/err_msg");
                    String need_query = XMLDeserialize(result, "/xml/need_query");
                    String total_fee = XMLDeserialize(result, "/xml/total_fee");
                    String trade_type = XMLDeserialize(result, "/xml/trade_type");
                    String transaction_id = XMLDeserialize(result, "/xml/transaction_id");
                    string printFile = Km_Log.AppDir + "\\kmprintfile.txt";
                    // Six-digit flow number printed on the receipt, built the same way as the tail
                    // of out_trade_no.
                    string out_trade_no_L = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    if (result_code == "0")
                    {
                        // need_query "N" means the gateway reports the payment as final, so the
                        // receipt is written at once; any other value starts the polling loop.
                        if (need_query == "N")
                        {
                            _auo_param.msg = "消费成功！";
                            WritePrintFile(printFile, out_trade_no_L, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                                _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                            if (System.IO.File.Exists(printFile))
                            {
                                _auo_param.PrintFile = printFile;
                            }
                            Km_Log.WriteLog("消费成功!", bank_msg, null);
                            return 1;
                        }
                        else
                        {
                            string trade_state = "";
                            interv = 1;
                            int sleeptime = 1000;
                            // Polls up to 16 times. The sleep before each query follows the
                            // branches below: 1000 ms for attempts 1 to 4, 2000 ms for 5 to 7,
                            // 3000 ms for 8 to 11, 4000 ms for 12 to 14 and 2000 ms for 15 and 16,
                            // about 38 seconds in total before the last query, not counting
                            // request time.
                            for (; interv < 17; interv++)
                            {
                                //查询
                                if (interv > 0 && interv < 4) { sleeptime = 1000; }
                                // Attempts 4, 7, 11 and 14 match no branch and keep the value set
                                // on the previous attempt.
                                if (interv > 4 && interv < 7) { sleeptime = 2000; }
                                if (interv > 7 && interv < 11) { sleeptime = 3000; }
                                if (interv > 11 && interv < 14) { sleeptime = 4000; }
                                if (interv > 14 && interv < 18) { sleeptime = 2000; }
                                System.Threading.Thread.Sleep(sleeptime);

                                Dictionary<string, object> Params2 = new Dictionary<string, object>();
                                // The query identifies the order by both out_trade_no and the
                                // transaction_id from the sale reply, and is signed the same way
                                // as the sale.
                                Params2.Add("service", "unified.trade.query");
                                Params2.Add("sign_type", "MD5");
                                Params2.Add("charset", "UTF-8");
                                Params2.Add("mch_id", mch_id);
                                Params2.Add("version", "2.0");
                                Params2.Add("out_trade_no", out_trade_no);
                                Params2.Add("transaction_id", transaction_id);
                                Params2.Add("nonce_str", Utils.random());

                                Km_Log.WriteLog("地址 ==> " + url, bank_msg, null);
                                string FzKeyvalue2 = CreateSign(PRIVATE_KEY, Params2);
                                Params2.Add("sign", FzKeyvalue2);
                                Km_Log.WriteLog("第" + interv.ToString() + "次间隔" + sleeptime.ToString() + "查询 加签 ==> " + FzKeyvalue2, bank_msg, null);
                                string Fzxml2 = Utils.toXml(Params2);
                                Km_Log.WriteLog("第" + interv.ToString() + "次间隔" + sleeptime.ToString() + "查询传入xml参数：" + Fzxml2, bank_msg, null);
                                string result2 = GetPageRequest(url, Fzxml2);
                                Km_Log.WriteLog("第" + interv.ToString() + "次间隔" + sleeptime.ToString() + "查询返回信息 =====>：" + result2, bank_msg, null);
                                // A marker reply during polling leaves the state unknown, so it
                                // goes to manual confirmation just like the first reply.
                                if (result2.ToString().Trim().Contains("返回码"))
                                {
                                    _auo_param.msg = "消费失败！网络请求返回异常：" + result2.ToString().Trim();
                                    Km_Log.WriteLog("消费失败！网络请求返回异常：" + result2.ToString().Trim(), bank_msg, null);
                                    return CheckOrder(out_trade_no, "消费/SALE", "网络请求返回异常结果，请手工确认交易结果！");
                                }

                                string status2 = XMLDeserialize(result2, "/xml/status");
                                Km_Log.WriteLog("第" + interv.ToString() + "次间隔" + sleeptime.ToString() + "返回码解析结果：status=" + status2, bank_msg, null);
                                if (status2 == "0")
                                {
                                    string result_code2 = XMLDeserialize(result2, "/xml/result_code");
                                    String err_code2 = XMLDeserialize(result2, "/xml/err_code");
                                    String err_msg2 = XMLDeserialize(result2, "/xml/err_msg");
                                    trade_state = XMLDeserialize(result2, "/xml/trade_state");
                                    String trade_state_desc = XMLDeserialize(result2, "/xml/trade_state_desc");
                                    String total_fee2 = XMLDeserialize(result2, "/xml/total_fee");
                                    // result_code2 "0" with a trade_state other than SUCCESS means
                                    // the payment is still pending, so control falls through to
                                    // the next attempt; a non-zero result_code2 ends the sale at
                                    // once.
                                    if (result_code2 == "0")
                                    {
                                        if (trade_state == "SUCCESS")
                                        {
                                            _auo_param.msg = "消费成功！";
                                            WritePrintFile(printFile, out_trade_no_L, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                                        _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                                            if (System.IO.File.Exists(printFile))
                                            {
                                                _auo_param.PrintFile = printFile;
                                            }
                                            Km_Log.WriteLog("消费成功!", bank_msg, null);
                                            return 1;
                                        }
                                    }
                                    else
                                    {
                                        _auo_param.msg = "第" + interv.ToString() + "次间隔" + sleeptime.ToString() + "查询失败！业务结果：" + result_code2 + "错误描述:" + err_msg2;
                                        Km_Log.WriteLog("第" + interv.ToString() + "次间隔" + sleeptime.ToString() + "查询失败！业务结果：" + result_code2 + "错误描述:" + err_msg2, bank_msg, null);
                                        return -1;
                                    }
                                }
                                else
                                {
                                    _auo_param.msg = "消费失败！返回状态：" + status + "错误描述:" + message;
                                    Km_Log.WriteLog("消费失败！返回状态：" + status + "错误描述:" + message, bank_msg, null);
                                    return -1;
                                }
                                // After the sixteenth query without SUCCESS, the cashier is asked
                                // whether to reverse the order; both choices return -1, so the
                                // sale never leaves this loop without returning.
                                if (interv == 16 && trade_state != "SUCCESS")
                                {
                                    Km_UnionPayInfo Km_UnionPayforminfo2 = new Km_UnionPayInfo("消费失败或超时，是否取消支付订单？");
                                    Km_UnionPayforminfo2.ShowDialog();
                                    if (Km_UnionPayforminfo2.Returns == "确定")
                                    {
                                        //退出取消订单
                                        Km_Log.WriteLog("撤销订单:" + out_trade_no, bank_msg, null);
                                        // Sends the reversal request through OrderCancel; its 1 or
                                        // -1 only changes the message, and the sale itself is
                                        // reported as failed either way.
                                        if (OrderCancel(out_trade_no) == 1)
                                        {
                                            _auo_param.msg = "支付订单取消成功，本笔消费交易失败！";
                                            return -1;
                                        }
                                        else
                                        {
                                            _auo_param.msg = "支付订单取消失败！本笔消费交易失败！";
                                            return -1;
                                        }
                                    }
                                    else
                                    {
                                        _auo_param.msg = "消费失败或超时，本笔消费失败！";
                                        return -1;
                                    }
                                }
                            }
                            _auo_param.msg = "消费失败！订单查询都返回失败：" + status + "错误描述:" + message;
                            Km_Log.WriteLog("消费失败！订单查询都返回状态：" + status + "错误描述:" + message, bank_msg, null);
                            return CheckOrder(out_trade_no, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
                        }
                    }
                    else
                    {
                        // Request accepted but business result non-zero: a definite failure, so no
                        // manual confirmation is offered.
                        _auo_param.msg = "消费失败！业务结果：" + result_code + "错误描述:" + err_msg;
                        Km_Log.WriteLog("消费失败！业务结果：" + result_code + "错误描述:" + err_msg, bank_msg, null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "消费失败！返回状态：" + status + "错误描述:" + message;
                    Km_Log.WriteLog("消费失败！返回状态：" + status + "错误描述:" + message, bank_msg, null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Any exception inside the request and parsing steps, including unparsable XML,
                // leaves the outcome unknown and is passed to CheckOrder.
                string msg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(msg, bank_msg, null);
                _auo_param.msg = "提示:" + msg;
                return CheckOrder(out_trade_no, "消费/SALE", "网络请求返回异常结果，请手工确认交易结果！");
            }
        }
        /// <summary>
        /// 银商的消费撤销接口,代码只是参考，根据自己的情况实现
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Same MobilePay gate as the sale, also outside the try block.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "https://payway.dwf-pay.com/pay/gateway");
            Km_Log.WriteLog("地址 ==> " + url, "", null);
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");  //渠道商户id
            // Refund number built exactly like the sale's out_trade_no: register + operator +
            // timestamp + six-digit flow number.
            string out_refund_no = this._auo_param.CashNo + this._auo_param.OperNo + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);

            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            if (url == "" || mch_id == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo Km_UnionPayforminfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                Km_UnionPayforminfo.ShowDialog();
                if (Km_UnionPayforminfo.ReTurn != "")
                {
                    _auo_param.msg = Km_UnionPayforminfo.ReTurn;
                    return -1;
                }
            }
            // The "A" dialog supplies the gateway transaction_id of the original payment; an empty
            // result cancels the refund.
            Km_UnionPaywayInfo Km_UnionPaywayforminfo = new Km_UnionPaywayInfo("A");
            Km_UnionPaywayforminfo.ShowDialog();
            string transaction_id = Km_UnionPaywayforminfo.Returns;
            if (transaction_id == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }

            Dictionary<string, object> Params = new Dictionary<string, object>();
            Params.Add("service", "unified.trade.refund");
            Params.Add("charset", "UTF-8");
            Params.Add("sign_type", "MD5");
            Params.Add("mch_id", mch_id);
            Params.Add("transaction_id", transaction_id);
            Params.Add("out_refund_no", out_refund_no);
            Params.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            // refund_fee equals total_fee, so each request refunds the full SaleMoney of the
            // current parameter object.
            Params.Add("refund_fee", (_auo_param.SaleMoney * 100).ToString());
            Params.Add("nonce_str", Utils.random());
            Params.Add("version", "2.0");
            
            string FzKeyvalue = CreateSign(PRIVATE_KEY, Params);
            Params.Add("sign", FzKeyvalue);
            Km_Log.WriteLog("退款 加签 ==> " + FzKeyvalue, "", null);
            string Fzxml = Utils.toXml(Params);
            Km_Log.WriteLog("退货 传入xml：" + Fzxml, "", null);
            try
            {
                string result = GetPageRequest(url, Fzxml);
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + result, "", null);
                if (result.ToString().Trim() == "")
                {
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + url + "]连接异常!";
                    Km_Log.WriteLog(_auo_param.msg, "", null);
                    return -1;
                }
                if (result.ToString().Trim().Contains("返回码"))
                {
                    _auo_param.msg = "退款失败！网络请求返回异常：" + result.ToString().Trim();
                    Km_Log.WriteLog("退款失败！网络请求返回异常：" + result.ToString().Trim(), "", null);
                    // Unknown outcome after a marker reply goes to manual confirmation, labelled
                    // with the transaction_id the cashier entered.
                    return CheckOrder(transaction_id, "退款/REFUND", "网络请求返回异常结果，请手工确认交易结果！");
                }

                string status = XMLDeserialize(result, "/xml/status");
                string result_code = XMLDeserialize(result, "/xml/status");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";message=" + result_code, "", null);
                if (status == "0")
                {
                     result_code = XMLDeserialize(result, "/xml/result_code");
                    string err_code = XMLDeserialize(result, "/xml/err_code");
                    String need_query = XMLDeserialize(result, "/xml/need_query");
                    String refund_fee = XMLDeserialize(result, "/xml/refund_fee");
                    String trade_type = XMLDeserialize(result, "/xml/trade_type");
                    // transaction_id is replaced with the value from the reply, so a later
                    // CheckOrder call for a business failure receives the gateway's id rather than
                    // the one typed in.
                    transaction_id = XMLDeserialize(result, "/xml/transaction_id");
                    // result_code "0" is accepted as a completed refund with no follow-up query,
                    // unlike the sale path.
                    if (result_code == "0")
                    {
                        string printFile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string out_trade_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The refund receipt carries no platform order number, so WritePrintFile
                        // omits that line.
                        WritePrintFile(printFile, out_trade_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), 
                            _auo_param.SaleMoney.ToString(), "退货 / RETURN","","" ,"");
                        if (System.IO.File.Exists(printFile))
                        {
                            _auo_param.PrintFile = printFile;
                        }
                        _auo_param.msg = "退款成功！";
                        Km_Log.WriteLog("退款成功", "", null);
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "退货失败！业务结果:" + result_code + ";错误码：" + err_code;
                        Km_Log.WriteLog("退货失败！业务结果:" + result_code + ";错误码：" + err_code, "", null);
                        // A business failure on refund is still sent to manual confirmation, so
                        // the cashier can record it as a success.
                        return CheckOrder(transaction_id, "退货/RETURN", "退货状态失败交易结果，请手工确认交易结果！");
                    }
                }
                else
                {
                    _auo_param.msg = "退货失败！交易状态：" + status;
                    Km_Log.WriteLog("退货失败！交易状态：" + status, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                // Unlike the sale, an exception during a refund returns -1 directly without
                // offering manual confirmation.
                return -1;
            }
        }
        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="out_trade_no"></param>
        /// <returns></returns>
        public int OrderCancel(string out_trade_no)
        {
            #region
            // Re-reads the key and merchant id, but posts to the url field as last set by
            // UnionPay_Sale or UnionPay_Return (or its initializer if neither has run).
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");  //渠道商户id
            Dictionary<string, object> Params = new Dictionary<string, object>();
            // The reversal carries only the merchant order number and is signed like the other
            // requests; unlike them it includes no version field.
            Params.Add("service", "unified.micropay.reverse");
            Params.Add("sign_type", "MD5");
            Params.Add("charset", "UTF-8");
            Params.Add("mch_id", mch_id);
            Params.Add("out_trade_no", out_trade_no);

            Params.Add("nonce_str", Utils.random());
            Km_Log.WriteLog("取消订单 地址 ==> " + url, "", null);
            string sign = CreateSign(PRIVATE_KEY, Params);
            Params.Add("sign", sign);
            Km_Log.WriteLog("取消订单 加签 ==> " + sign, "", null);
            string xml = Utils.toXml(Params);
            Km_Log.WriteLog("取消订单 传入kml：" + xml, "", null);

            try
            {
                string result = GetPageRequest(url, xml);
                Km_Log.WriteLog("取消订单 银行返回=====>：" + result, "", null);
                string status = XMLDeserialize(result, "/xml/status");
                string result_code = XMLDeserialize(result, "/xml/result_code");
                string err_code = XMLDeserialize(result, "/xml/err_code");
                String err_msg = XMLDeserialize(result, "/xml/err_msg");
                // Both the request status and the business result must be "0" for the reversal to
                // count; any other combination, or any exception, returns -1.
                if (status == "0" && result_code == "0")
                {
                    Km_Log.WriteLog("消费失败后自动取消订单成功!", "", null);
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("消费失败后自动取消订单失败！" + err_code + "错误描述:" + err_msg, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("取消订单返回数据：异常:" + e.Message.ToString(), "", null);
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type"></param>
        /// <param name="transaction_id"></param>
        /// <param name="OrderNo"></param>
        /// <param name="bankOrderNo"></param>
        private void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,  string transaction_id, string OrderNo, string bankOrderNo)
        {
            //自己定义的打印文件的格式。
            StringBuilder strPrint = new StringBuilder();
            #region
            // Receipt layout: fixed header and footer, mandatory flow number, operator, date,
            // amount and type lines, and each of the three order-number lines only when its
            // argument is non-empty.
            strPrint.Append("           POS签购单           \r\n");
            strPrint.Append("-------------------------------\r\n");
            strPrint.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            strPrint.Append("日期时间: " + datetime + "\r\n");
            strPrint.Append("金额: RMB " + money + "\r\n");
            strPrint.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id != "")
            {
                strPrint.Append("平台订单号：" + transaction_id + "\r\n");
            }
            if (OrderNo != "")
            {
                strPrint.Append("聚合订单号：" + OrderNo + "\r\n");
            }
            if (bankOrderNo != "")
            {
                strPrint.Append("银行订单号：" + bankOrderNo + "\r\n");
            }
            strPrint.Append("-------------------------------\r\n");
            strPrint.Append("            仅供参考             \r\n");
            // Encoded with Encoding.Default, the system's default code page, and written with
            // FileMode.Create, so each receipt replaces the previous content of the same file.
            byte[] buffer = Encoding.Default.GetBytes(strPrint.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(buffer, 0, buffer.Length);
            fs.Close();
            #endregion
        }

        /// <summary>
        /// Builds the MD5 signature: keys are sorted, each non-null, non-empty value except those
        /// of "sign" and "key" is appended as k=v&amp;, then key=&lt;private key&gt; is added and
        /// the UTF-8 MD5 digest is upper-cased. For {a:"1", b:"", c:"3"} and key K the signed text
        /// is "a=1&amp;c=3&amp;key=K".
        /// </summary>
        private string CreateSign(string privatekey, IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();
            #region
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Sorting fixes the field order so the same parameters always produce the same signed
            // text regardless of insertion order.
            akeys.Sort();
            foreach (string k in akeys)
            {
                // Every value must be a string; a value of another type would make this cast
                // throw.
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0
                        && "sign".CompareTo(k) != 0 && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            string signSrc = sb.ToString();
            signSrc += "key=" + privatekey;
            return MD5Util.GetMD5(signSrc, "utf-8").ToUpper();
            #endregion
        }
        //解析xml，这个不需要修改
        private string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            #region
            // Returns "" when the field is absent, so callers compare against "0", "N" or
            // "SUCCESS" without null checks.
            string Return = ""; //云闪付返回结果0 成功
            XmlDocument doc = new XmlDocument();
            // Parses the whole reply before the lookup, so a non-XML reply throws here rather than
            // yielding "".
            doc.LoadXml(xml);
            string reg = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            // The node is read only when the text produced by UnionPay_Xsubs occurs in the raw XML
            // past position 0; otherwise the method returns "".
            if (xml.IndexOf(reg) > 0)
            {
                Return = doc.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            return Return;
            #endregion
        } //end XMLDeserialize
        /// <summary>
        /// Percent-encodes one character at a time and upper-cases only the characters that
        /// changed, so "/" becomes "%2F" while letters and digits pass through as they are.
        /// </summary>
        public static string UrlEncode(string temp, Encoding encoding)
        {
            StringBuilder builder = new StringBuilder();
            #region
            for (int i = 0; i < temp.Length; i++)
            {
                string t = temp[i].ToString();
                string k = System.Web.HttpUtility.UrlEncode(t, encoding);

                if (t == k)
                {
                    builder.Append(t);
                }
                else
                {
                    builder.Append(k.ToUpper());
                }
            }
            return builder.ToString();
            #endregion
        } //End UrlEncode
        public static string GetPageRequest(string posturl, String postData)
        {
            string result = "";
            string errinfo = "";
            #region
            // Posts the XML body with content type application/xml and passes 20000 as the
            // helper's timeout argument.
            result = Km_HttpHelper.HttpByC("POST", posturl, "application/xml", 20000, postData, ref errinfo);
            // A non-empty errinfo is returned in place of the body, so callers receive the error
            // text as if it were the reply.
            if (errinfo != "")
            {
                return errinfo;
            }
            return result;
            #endregion
        }
        /// <summary>
        /// 开启FrmEndOrderByCasher画面确认交易状态。
        /// 目的：假设某请求X发出后银行连程序成功保存，但因某缘故超时未收到返回。此时程序应弹出强制交易窗口让用户手动输入查询到的交易状态。
        /// 强制交易状态：成功返回打印文件 or 返回错误信息。
        /// </summary>
        /// <param name="order_no"></param>
        /// <param name="trade_type"></param>
        /// <param name="ErrMsg"></param>
        /// <returns></returns>
        private int CheckOrder(string order_no, string trade_type , string ErrMsg)
        {
            #region
            // The cashier's choice in FrmEndOrderByCasher decides the result; no request is sent
            // to the gateway here.
            FrmEndOrderByCasher order = new FrmEndOrderByCasher(ErrMsg);
            order.ShowDialog();
            if (order.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                string printFile = Km_Log.AppDir + "\\kmprintfile.txt";
                // On manual success the order number passed in goes into the receipt's flow-number
                // line and the number the cashier entered goes into the platform order line.
                WritePrintFile(printFile, order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                           _auo_param.SaleMoney.ToString(), trade_type, order.Union_OrderNo, "", "");
                if (System.IO.File.Exists(printFile))
                {
                    _auo_param.PrintFile = printFile;
                }
                // CardNo receives a fixed prefix plus the cashier-entered order number, marking
                // the transaction as confirmed by hand.
                _auo_param.CardNo = "人工确认" + order.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
            #endregion
        } //end CheckOrder
    }//end of class
}

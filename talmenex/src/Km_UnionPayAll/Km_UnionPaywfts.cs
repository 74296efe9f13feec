/*
 * Takes mobile scan-code payments and refunds through an XML gateway over HTTP POST, with the
 * gateway address, merchant number and RSA private key read from an INI file. UnionPay_Sale and
 * UnionPay_Return each store the caller's parameter object in _auo_param and reload url and
 * PRIVATE_KEY before each request. They build a request dictionary, sign it with createSign, turn
 * it into XML and post it. XMLDeserialize then pulls status fields out of the reply. A sale with
 * an unknown result is polled with signed query requests. If it is still unresolved, CheckOrder
 * asks the cashier to confirm it by hand. A successful result writes a receipt text file through
 * WritePrintFile and records its path and the trade number back on the parameter object.
 */
using System;
using talmenex.Helper;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Instance state is shared between calls: each entry point overwrites _auo_param, url and
    /// PRIVATE_KEY, and CheckOrder reads _auo_param, so it only works after UnionPay_Sale has set
    /// it.
    /// </summary>
    public class Km_UnionPaywfts : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the current call; results go back to the caller through its msg,
        /// SaleMoney, PrintFile and CardNo fields.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Same path as the one Ini reads. It is handed to the settings dialog so that values
        /// entered there can be read back through Ini.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        public static string UnionType = "WFTS:威富通移动支付5*Km_UnionPaywfts";
        /// <summary>
        /// Resolved against the process's current directory, so the file found depends on where the
        /// program was started from.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        string url = "https://pay.hstypay.com/v2/pay/gateway";

        private string PRIVATE_KEY = "";
        /// <summary>
        /// Parallel to iniKeys: label i is shown in the settings dialog for INI key i.
        /// </summary>
        string[] iniLabels = new string[] { "正式地址", "商户号", "1024格式RSA私钥" };
        string[] iniKeys = new string[] { "url", "mch_id", "PRIVATE_KEY" };
        # region 消费
        /// <summary>
        /// 扫码消费，结果未定时轮询查询交易状态
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Stored first so that CheckOrder and the later result fields work on this call's
            // parameters.
            _auo_param = auo_param;
            // MobilePay must parse as an integer. A non-numeric value throws here, outside the try
            // block, and reaches the caller.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // Reread on every sale, so an edited INI file takes effect without a restart.
            // OrderCancel later uses whatever value this leaves in the field.
            url = Ini.ReadString("UNIONPAY", "url", "https://pay.hstypay.com/v2/pay/gateway");
            Km_Log.WriteLog("地址 ==> " + url);     
            string auth_code;
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            // The merchant order number is CashNo + OperNo + a yyyyMMddHHmmss timestamp + the last
            // six characters of FlowNo, left-padded with zeros. For example, FlowNo "42" becomes
            // "00000042" and then "000042". FlowNo "1234567" gives "234567".
            string outtradeno = _auo_param.CashNo+ _auo_param.OperNo+DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // The client IP sent to the gateway comes from the MERCHANTID key and falls back to
            // 127.0.0.1.
            string mch_create_ip = Ini.ReadString("UNIONPAY", "MERCHANTID", "127.0.0.1");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // If the merchant number or key is missing, the settings dialog is shown. A non-empty
            // ReTurn aborts the sale; an empty one continues with the values reread after the
            // dialog.
            if (mch_id == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
                mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
                PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            }
            // A code already scanned by the caller is used directly. Otherwise a dialog collects
            // one, and an empty reply cancels the sale.
            if (!string.IsNullOrWhiteSpace(_auo_param.AuthCode))
            {
                auth_code = _auo_param.AuthCode.Trim();
            }
            else
            {
                Km_UnionPaywayInfo Km_Union = new Km_UnionPaywayInfo("W");
                Km_Union.ShowDialog();
                auth_code = Km_Union.Returns;
                if (auth_code == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
            }
            // Amounts go to the gateway in hundredths: SaleMoney 12.5 is sent as "1250". attach is
            // empty and is left out of the signature string by createSign.
            Dictionary<string, object> ddd = new Dictionary<string, object>
            {
                {"service", "unified.trade.micropay"},
                {"sign_type", "RSA_1_1"},
                {"mch_id", mch_id},
                {"out_trade_no", outtradeno},
                {"body", "商品描述"},
                {"total_fee", (_auo_param.SaleMoney * 100).ToString()},
                {"mch_create_ip", mch_create_ip},
                {"auth_code", auth_code.Trim()},
                {"nonce_str", Utils.random()},
                {"attach", ""},
                {"version", "2.0"}
            };
            // Must run after every other field is in place, because the signature covers only the
            // entries present at this point. It adds the "sign" key to the dictionary.
            createSign(PRIVATE_KEY, ddd);
            Km_Log.WriteLog("加签 ==> " + ddd["sign"]);
            string xmlReq = Utils.toXml(ddd);
            Km_Log.WriteLog("消费 传入xml：" + xmlReq);
            try
            {               
                // GetPageRequest returns an empty string instead of throwing on a network failure,
                // which is why the empty-reply check below is the connection-error path.
                string resp = GetPageRequest(url, xmlReq);
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + resp);
                if (resp.ToString().Trim() == "")
                { 
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + url + "]连接异常!";
                    Km_Log.WriteLog(_auo_param.msg);
                    return -1;
                }
                // LoadXml inside XMLDeserialize throws on a reply that is not XML, and the outer
                // catch turns that into a -1 result.
                string result_status = XMLDeserialize(resp, "/xml/status");
                string result_code = XMLDeserialize(resp, "/xml/result_code");
                string err_code = XMLDeserialize(resp, "/xml/err_code");
                string err_msg = XMLDeserialize(resp, "/xml/err_msg");
                // Despite its name, this variable holds the need_query field. "N" means the
                // failure is final, and any other value, including a missing one, starts polling.
                string out_trade_no = XMLDeserialize(resp, "/xml/need_query");
                string total_fee = XMLDeserialize(resp, "/xml/total_fee");
                string trade_type = XMLDeserialize(resp, "/xml/trade_type");
                string transaction_id = XMLDeserialize(resp, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：" + "status=" + result_status + ";" + "result_code=" + result_code);
                // The receipt is written to one fixed file in the application directory, so each
                // transaction overwrites the previous receipt.
                string source = Km_Log.AppDir + "\\kmprintfile.txt";
                string str = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                // Both the protocol status and the business result code must be "0" for an
                // immediate success.
                if (result_status == "0" && result_code == "0")
                {
                    _auo_param.msg = "消费成功！";
                    if (total_fee != "")
                    {
                        // The amount confirmed by the gateway replaces the requested one. For
                        // example, total_fee "1250" sets SaleMoney to 12.5.
                        _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100;
                    }
                    WritePrintFile(source, str, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                                "消费 / SALE", transaction_id, "", "");
                    if (File.Exists(source))
                    {
                        _auo_param.PrintFile = source;
                    }
                    _auo_param.CardNo = transaction_id;
                    Km_Log.WriteLog("消费成功!");
                    return 1;
                }
                else
                {
                    if (out_trade_no == "N")
                    {
                        _auo_param.msg = "消费失败！" + err_code + "错误描述:" + err_msg;
                        Km_Log.WriteLog("消费失败！" + err_code + "错误描述:" + err_msg);
                        return -1;
                    }
                    else
                    {
                        // The polling waits 1000 ms for rounds 1–4, 2000 for 5–7, 3000 for 8–11,
                        // 4000 for 12–14 and 2000 for 15–25. Rounds 4, 7, 11 and 14 match no
                        // branch and keep the previous wait. That adds up to 56 seconds of
                        // sleeping over 25 queries.
                        string trade_state = "";
                        int secondtime = 1000;
                        for (int i = 1; i < 26; i++)
                        {
                            if (i > 0 && i < 4)
                            {
                                secondtime = 1000;
                            }
                            else if (i > 4 && i < 7)
                            {
                                secondtime = 2000;
                            }
                            else if (i > 7 && i < 11)
                            {
                                secondtime = 3000;
                            }
                            else if (i > 11 && i < 14)
                            {
                                secondtime = 4000;
                            }
                            else if (i > 14 && i < 26)
                            {
                                secondtime = 2000;
                            }
                            
                            // Blocks the calling thread, and with it any UI on that thread, for
                            // the whole polling period.
                            System.Threading.Thread.Sleep(secondtime);
                            // Each query reuses the order number of the original sale and the
                            // transaction_id from the last reply, which can be empty. Each one
                            // gets a fresh nonce and its own signature.
                            Dictionary<string, object> dd = new Dictionary<string, object>
                            {
                            {"service", "unified.trade.query"},
                            {"sign_type", "RSA_1_1"},
                            {"mch_id", mch_id},
                            {"attach", ""},
                            {"version", "2.0"},
                            {"out_trade_no", outtradeno},
                            {"transaction_id", transaction_id},
                            {"nonce_str", Utils.random()}
                            };
                            Km_Log.WriteLog("地址 ==> " + url);
                            createSign(PRIVATE_KEY, dd);
                            Km_Log.WriteLog("加签 ==> " + dd["sign"]);
                            string xmlReqs = Utils.toXml(dd);                           
                            Km_Log.WriteLog("第" + i.ToString() + "次间隔" + secondtime.ToString() + "查询传入xml参数：" + xmlReqs);
                            // DoPost throws on network errors, unlike GetPageRequest. A failed
                            // query is logged and polling goes on, so the cashier is asked at the
                            // end if the state stays unknown.
                            string resps;
                            try
                            {
                                resps = DoPost(url, xmlReqs, "application/xml", "application/xml");
                            }
                            catch (Exception qex)
                            {
                                Km_Log.WriteLog("第" + i.ToString() + "次查询异常:" + qex.Message);
                                continue;
                            }
                            Km_Log.WriteLog("第" + i.ToString() + "次间隔" + secondtime.ToString()+ "查询返回信息 =====>：" + resps);
                            result_status = XMLDeserialize(resps, "/xml/status");
                            result_code = XMLDeserialize(resps, "/xml/result_code");
                            err_code = XMLDeserialize(resps, "/xml/err_code");
                            err_msg = XMLDeserialize(resps, "/xml/err_msg");
                            trade_state = XMLDeserialize(resps, "/xml/trade_state");
                            string trade_state_desc = XMLDeserialize(resps, "/xml/trade_state_desc");
                            total_fee = XMLDeserialize(resps, "/xml/total_fee");
                            transaction_id = XMLDeserialize(resps, "/xml/transaction_id");
                            Km_Log.WriteLog("第" + i.ToString() + "次间隔" + secondtime.ToString() + "返回码解析结果：" + "status=" + result_status + ";" + "result_code=" + result_code + ";trade_state=" + trade_state);
                            // Only a SUCCESS trade state ends the polling with a sale. The receipt
                            // and result fields are filled the same way as for an immediate
                            // success.
                            if (result_status == "0" && result_code == "0" && trade_state == "SUCCESS")
                            {
                                _auo_param.msg = "消费成功！";
                                if (total_fee != "")
                                {
                                    _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100;
                                }
                                WritePrintFile(source, str, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                                    "消费 / SALE", transaction_id, "", "");
                                if (File.Exists(source))
                                {
                                    _auo_param.PrintFile = source;
                                }
                                _auo_param.CardNo = transaction_id;
                                Km_Log.WriteLog("消费成功!");
                                return 1;
                            }
                            else if (result_status == "0"&& result_code == "0")
                            {
                                // These three states end the polling as a failure. Any other state
                                // with a good status keeps polling.
                                if (trade_state == "PAYERROR" || trade_state == "CLOSED" || trade_state == "REVERSE")
                                {
                                    _auo_param.msg = "消费失败！返回状态" + trade_state + "错误描述:" + trade_state_desc;
                                    Km_Log.WriteLog("消费失败！返回状态" + trade_state + "错误描述:" + trade_state_desc);
                                    return -1;
                                }  
                            }
                            // On the last round the cashier is asked to confirm the result by
                            // hand, instead of the sale failing automatically.
                            if(i==25 && trade_state != "SUCCESS")
                            {
                                Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认");
                                string ErrMsgA = "银联交易结果状态异常，请人工确认交易结果!" + "\n" + "银联交易凭证号：" + transaction_id;
                                string  Aa = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                return CheckOrder(Aa, "消费 / SALE", transaction_id, ErrMsgA);
                            }
                        }
                        // Reached only when the 25th query threw and the continue above skipped
                        // the last-round check.
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认");
                        string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!" + "\n" + "银联交易凭证号：" + transaction_id;
                        string orderNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(orderNo, "消费 / SALE", transaction_id, ErrMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the request, parsing or polling ends here. msg carries the
                // exception text back to the caller.
                string Result = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
           
        }
        # endregion
        # region 退货
        /// <summary>
        /// Refunds a paid order chosen in a search dialog. The refund is sent once with no polling:
        /// status and result code "0" mean success, and anything else fails at once.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Same licence gate as the sale. A non-numeric MobilePay throws to the caller.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "https://pay.hstypay.com/v2/pay/gateway");
            Km_Log.WriteLog("地址 ==> " + url);
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string outtradeno = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            if (mch_id == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            // The dialog supplies the platform order number and the original amount. An empty
            // Returns value means the cashier cancelled.
            Km_UnionSearchFlow Km_Flow = new Km_UnionSearchFlow();
            Km_Flow.ShowDialog();
            if (Km_Flow.Returns == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            string transaction_id = Km_Flow.OrderNo;
            double total_fee = Convert.ToDouble(Km_Flow.Amt);
            // total_fee is the original order amount and refund_fee is the requested refund from
            // SaleMoney, both in hundredths. For example, 30 and 10 are sent as "3000" and "1000".
            Dictionary<string, object> ddd = new Dictionary<string, object>
                {
                    {"service", "unified.trade.refund"},
                    {"sign_type", "RSA_1_1"},
                    {"mch_id", mch_id},               
                    {"transaction_id", transaction_id},
                    {"out_refund_no", outtradeno},
                    {"total_fee", (total_fee * 100).ToString()},
                    {"refund_fee", (_auo_param.SaleMoney * 100).ToString()},
                    {"op_user_id", mch_id},
                    {"nonce_str", Utils.random()},
                    {"attach", ""},
                    {"version", "2.0"}
                };
            createSign(PRIVATE_KEY, ddd);
            Km_Log.WriteLog("加签 ==> " + ddd["sign"]);
            string xmlReq = Utils.toXml(ddd);
            Km_Log.WriteLog("退货 传入xml：" + xmlReq);
            try
            {            
                // DoPost throws on network errors, so they land in the catch below. The empty
                // check handles only an empty reply body.
                string resp = DoPost(url, xmlReq, "application/xml", "application/xml");      
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + resp);
                if (resp.ToString().Trim() == "")
                {
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + url + "]连接异常!";
                    Km_Log.WriteLog(_auo_param.msg);
                    return -1;
                }
                string result_status = XMLDeserialize(resp, "/xml/status");
                string result_code = XMLDeserialize(resp, "/xml/result_code");
                string err_code = XMLDeserialize(resp, "/xml/err_code");
                string out_trade_no = XMLDeserialize(resp, "/xml/need_query");
                string refund_fee = XMLDeserialize(resp, "/xml/refund_fee");
                string trade_type = XMLDeserialize(resp, "/xml/trade_type");
                transaction_id = XMLDeserialize(resp, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：" + "status=" + result_status + ";" + "result_code=" + result_code);
                if (result_status == "0")
                {
                    if (result_code == "0")
                    {
                        string source = Km_Log.AppDir + "\\kmprintfile.txt";
                        string str = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The receipt for a refund carries no order number, unlike the sale
                        // receipt.
                        WritePrintFile(source, str, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                                "退货 / RETURN", "", "", "");
                        if (File.Exists(source))
                        {
                            _auo_param.PrintFile = source;
                        }
                        _auo_param.msg = "退款成功！";
                        Km_Log.WriteLog("退款成功");
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "退货失败！业务结果:" + result_code + ";错误码：" + err_code;
                        Km_Log.WriteLog("退货失败！业务结果:" + result_code + ";错误码：" + err_code);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "退货失败！交易状态：" + result_status;
                    Km_Log.WriteLog("退货失败！交易状态：" + result_status);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The message names UnionPay_Sale even though it comes from the refund path.
                string Result = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
        }
        # endregion


        /// <summary>
        /// Sends a reverse request for the given merchant order number and returns 1 when status
        /// and result code are both "0", or -1 otherwise. It uses the url field's current value, so
        /// that is either the last one read by a sale or refund or the initializer default.
        /// </summary>
        public int OrderCancel(string out_trade_no)
        {
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            // The reverse request has no version or attach field. The signature is computed over
            // exactly the entries listed here.
            Dictionary<string, object> ddd = new Dictionary<string, object>
                {
                    {"service", "unified.micropay.reverse"},
                    {"sign_type", "RSA_1_1"},
                    {"mch_id", mch_id},
                    {"out_trade_no", out_trade_no},
                    {"nonce_str", Utils.random() }
                };
            Km_Log.WriteLog("地址 ==> " + url);
            createSign(PRIVATE_KEY, ddd);
            Km_Log.WriteLog("加签 ==> " + ddd["sign"]);
            string xmlReq = Utils.toXml(ddd);
            Km_Log.WriteLog("取消订单 传入kml：" + xmlReq);
            try
            {
               string resp = DoPost(url, xmlReq, "application/xml", "application/xml");
                Km_Log.WriteLog("取消订单 银行返回=====>：" + resp);
                string result_status = XMLDeserialize(resp, "/xml/status");
                string result_code = XMLDeserialize(resp, "/xml/result_code");
                string err_code = XMLDeserialize(resp, "/xml/err_code");
                string err_msg = XMLDeserialize(resp, "/xml/err_msg");
                if (result_status == "0" && result_code == "0")
                {
                    Km_Log.WriteLog("消费失败后自动取消订单成功!");
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("消费失败后自动取消订单失败！" + err_code + "错误描述:" + err_msg);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("取消订单返回数据：异常:" + ex.Message.ToString());
                return -1;
            }
        }

      
        /// <summary>
        /// Builds a plain-text receipt. Order-number lines are added only when the value is
        /// non-empty. The text is encoded with Encoding.Default, the system's ANSI code page, so
        /// Chinese labels depend on the machine's locale.
        /// </summary>
        private void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id, string OrderNo,string bankOrderNo)
        {
            StringBuilder SB = new StringBuilder();
            SB.Append("           POS签购单           " + "\r\n");
            SB.Append("-------------------------------" + "\r\n");
            SB.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            SB.Append("日期时间: " + datetime + "\r\n");
            SB.Append("金额: RMB " + money + "\r\n");
            SB.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id != "")
                {
                    SB.Append("平台订单号：" + transaction_id + "\r\n");
                }
                if (OrderNo != "")
                {
                    SB.Append("聚合订单号：" + OrderNo + "\r\n");
                }
                if (bankOrderNo != "")
                {
                    SB.Append("银行订单号：" + bankOrderNo + "\r\n");
                }
                SB.Append("-------------------------------" + "\r\n");
            SB.Append("            仅供参考             " + "\r\n");
            byte[] WriteByte = Encoding.Default.GetBytes(SB.ToString());
            // FileMode.Create replaces any existing file at the path.
            FileStream wf = new FileStream(path, FileMode.Create, FileAccess.Write);
            wf.Write(WriteByte, 0, WriteByte.Length);
            wf.Close();
        }
        //威富通
        # region RSA签名类

        public class AsymmetricAlgorithmHelper<T> where T : AsymmetricAlgorithm, new()
        {
           /// <summary>
           /// Creates a new algorithm object for each call, loads the key from its XML form, runs
           /// func on it and disposes it in finally, even when the key is invalid or func throws.
           /// </summary>
           protected static TResult Execute<TResult>(string key, Func<T, TResult> func)
            {
                var algorithm = new T();
                try
                {
                    // FromXmlString throws a CryptographicException on a key that is not valid XML
                    // key data.
                    algorithm.FromXmlString(key);
                    return func(algorithm);
                }
                finally
                {
                    algorithm?.Dispose();
                }
            }
        }
        /// <summary>
        /// RSA/RSA2算法加密/签名/验签辅助类
        /// </summary>
        public class RSAHelper : AsymmetricAlgorithmHelper<RSACryptoServiceProvider>
        {
            /// <summary>
            /// RSA公钥加密
            /// </summary>
            /// <param name="publickey">XML格式公钥</param>
            /// <param name="content">明文</param>
            /// <param name="fOAEP">可选填充模式（OAEP或PKCS1比填充），
            /// <para>OAEP：性能比PKCS1稍低，安全行比PKCS1高，但他只能用在RSA/ECB/OAEPWithSHA-1AndMGF1Padding或
            /// RSA/ECB/OAEPWITHSHA-256ANDMGF1PADDING上</para>
            /// <para>PKCS1：传统的填充模式，各种框架都支持(默认)</para></param>
            public static string Encrypt(string publickey, string content, bool fOAEP = false)
            {
                // The text is encoded as UTF-8, encrypted with the public key and returned as
                // Base64.
                return Execute(publickey, algorithm => Convert.ToBase64String(algorithm.Encrypt(Encoding.UTF8.GetBytes(content), fOAEP)));
            }
            /// <summary>
            /// RSA私钥解密
            /// </summary>
            /// <param name="privatekey">XML格式私钥</param>
            /// <param name="content">密文</param>
            /// <param name="fOAEP">可选填充模式（OAEP或PKCS1比填充），
            /// <para>OAEP：性能比PKCS1稍低，安全行比PKCS1高，但他只能用在RSA/ECB/OAEPWithSHA-1AndMGF1Padding或
            /// RSA/ECB/OAEPWITHSHA-256ANDMGF1PADDING上</para>
            /// <para>PKCS1：传统的填充模式，各种框架都支持(默认)</para></param>
            public static string Decrypt(string privatekey, string content, bool fOAEP = false)
            {
                // Reverses Encrypt: it decodes the Base64, decrypts with the private key and reads
                // the bytes as UTF-8. The padding mode must match the one used to encrypt.
                return Execute(privatekey, algorithm => Encoding.UTF8.GetString(algorithm.Decrypt(Convert.FromBase64String(content), fOAEP)));
            }

            /// <summary>
            /// RSA私钥签名
            /// </summary>
            /// <param name="halg">哈希算法名字符串或实现对象("MD5(默认)"/"SHA1"/"SHA256"/"SHA512"/"SHA384"/"RIPEMD160")，如:new SHA1CryptoServiceProvider()</param>
            public static string SignData(string privatekey, string content, object halg = null)
            {
                // Signs the UTF-8 bytes of content and returns the signature as Base64. halg may
                // be a hash name or a hash object. null becomes MD5, but any other value,
                // including an empty string, is passed on unchanged.
                return Execute(privatekey, algorithm => Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content), GetHalg(halg))));
            }

            /// <summary>
            /// RSA公钥验签
            /// </summary>
            /// <param name="halg">哈希算法名字符串或实现对象("MD5(默认)"/"SHA1"/"SHA256"/"SHA512"/"SHA384"/"RIPEMD160")，如:new SHA1CryptoServiceProvider()</param>
            public static bool VerifyData(string publicKey, string content, string signature, object halg = null)
            {
                return Execute(publicKey, algorithm => algorithm.VerifyData(Encoding.UTF8.GetBytes(content), GetHalg(halg), Convert.FromBase64String(signature)));
            }

            #region 辅助方法
            /// <summary>
            /// Only null is replaced with "MD5". The value is otherwise passed straight to
            /// RSACryptoServiceProvider.SignData and VerifyData.
            /// </summary>
            static object GetHalg(object halg)
            {
                if (halg == null)
                    halg = "MD5";
                return halg;
            }

            #endregion
        }
        #endregion
        #region DSA签名类
       
        /// <summary>
        /// DSA签名/验签辅助类
        /// </summary>
        public class DSAHelper : AsymmetricAlgorithmHelper<DSACryptoServiceProvider>
        {
            /// <summary>
            /// DSA私钥签名
            /// </summary>
            public static string SignData(string privatekey, string content)
            {
                // DSA signing with the provider's default hash. The result is Base64, like the RSA
                // helper's.
                return Execute(privatekey, algorithm => Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content))));
            }

            /// <summary>
            /// DSA公钥验签
            /// </summary>
            public static bool VerifyData(string publicKey, string content, string signature)
            {
                return Execute(publicKey, algorithm => algorithm.VerifyData(Encoding.UTF8.GetBytes(content), Convert.FromBase64String(signature)));
            }

        }
        #endregion
        #region 
        /// <summary>
        /// Builds the string to sign from the keys sorted in ascending order as name=value pairs
        /// joined by '&amp;'. It leaves out "sign" and any empty or null value. For example,
        /// {service:"x", attach:"", mch_id:"1"} gives "mch_id=1&amp;service=x". The result is
        /// signed with the private key and added under "sign".
        /// </summary>
        public void createSign(string privatekey, IDictionary parameter)
        {
           
            StringBuilder sb = new StringBuilder();
            Dictionary<string, string> dic = new Dictionary<string, string>(1);
            string line = string.Empty;
            string sign_type = string.Empty;
            string privatekey1 = string.Empty;
            // Sorting the keys gives the string a fixed order, independent of how the dictionary
            // was filled.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            string sortType = string.Empty;
            // The first pass only finds sign_type, which chooses the hash below. Every value is
            // cast to string, so a non-string value throws InvalidCastException.
            foreach (string k in akeys)
            {

                string v = (string)parameter[k];
                if (k == "sign_type") { sortType = v; }
              
            }

            int ikey = akeys.Count;
            int i = 0;
            foreach (string k in akeys)
            {

                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0
                            && "sign".CompareTo(k) != 0 )
                {

                    // The separator is left off only when the pair's position in the sorted list
                    // is the last one.
                    if (i == ikey - 1)
                    {
                        sb.Append(k + "=" + v);
                    }
                    else
                    {
                        sb.Append(k + "=" + v + "&");
                    }
                }
                i = i + 1;
            }
            // RSA_1_1 signs with SHA1 and RSA_1_256 with SHA256.
            if (sortType == "RSA_1_1")
            {
                sign_type = "SHA1";
            }
            if (sortType == "RSA_1_256")
            {
                sign_type = "SHA256";
            }
            // The key is converted from the INI format into the XML form that FromXmlString in the
            // helper loads.
            line =  RSAHelper.SignData(PayUtils.RSAPrivateKeyJava2DotNet(privatekey), sb.ToString(), sign_type);
            // Add throws if "sign" is already present, so each dictionary can be signed only once.
            // Every caller builds a new one.
            parameter.Add("sign", line);
        }

        /// <summary>
        /// Returns the inner text of the node at the XPath, or "" when the marker that
        /// UnionPay_Xsubs gives for the path (separator '/', index 3) does not occur in the raw XML
        /// after its first character. Missing fields therefore read as empty instead of throwing.
        /// </summary>
        private string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            string Value = "";
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities
            // referenced in the reply.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            string thevalue1 = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            if (xml.IndexOf(thevalue1) > 0)
            {
                Value = doc.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            return Value;
        }
        /// <summary>
        /// POSTs the data as UTF-8 with content type text/xml and returns the reply body read as
        /// UTF-8.
        /// </summary>
        public static string GetPageRequest(string posturl, string postData)
        {
            Encoding myEncoding = Encoding.UTF8;
            byte[] bs = myEncoding.GetBytes(postData);
            string result = string.Empty;
            try
            {
                HttpWebRequest myReq = WebRequest.Create(posturl) as HttpWebRequest;
                System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();
                myReq.CookieContainer = cookieContainer;
                myReq.AllowAutoRedirect = true;
                myReq.Method = "POST";
                myReq.ContentType = "text/xml";
                myReq.ContentLength = bs.Length;
                System.IO.Stream reqStream = myReq.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                HttpWebResponse HttpWResp = (myReq.GetResponse() as HttpWebResponse);
                StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), myEncoding);
                result = sr.ReadToEnd();
                return result;
            }
            catch (Exception ex)
            {
                // Every failure, including HTTP error statuses, is turned into an empty string,
                // which callers treat as a connection error.
                string str = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// POSTs UTF-8 data and returns the reply body. Unlike GetPageRequest, failures propagate
        /// to the caller as exceptions. acceptType is not used in the body.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                string result = "";
                HttpWebRequest req = null;
                // ServicePointManager is process-wide, so this callback applies to every HTTPS
                // request the process makes after this call.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                    req = WebRequest.Create(url) as HttpWebRequest;
                    // HTTPS requests are sent as HTTP/1.0.
                    req.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    req = WebRequest.Create(url) as HttpWebRequest;
                }
                req.Method = "POST";
                req.ContentType = contentType;
                byte[] data = Encoding.UTF8.GetBytes(postData);
                req.ContentLength = data.Length;
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length); //发送请求
                    stream.Close();
                }

                using (StreamReader reader = new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
                return result;
            }
            catch (Exception ex)
            {

                // Rethrows, so callers handle network and HTTP errors. With throw ex the stack
                // trace starts at this line.
                throw ex;
            }
        }
        /// <summary>
        /// A certificate is accepted only when there are no policy errors at all.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion
        /// <summary>
        /// Settles a transaction whose state is unknown by asking the cashier. A confirmed result
        /// writes a receipt and returns 1, and a rejected one returns -1. It writes into
        /// _auo_param, so it depends on an earlier entry point having set it.
        /// </summary>
        private int CheckOrder(string order_no,string trade_type, string out_trade_no, string ErrMsg)
        {
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();
            if (frm.Union_Result)
            {
                string source = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                WritePrintFile(source, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                            trade_type, out_trade_no, "", "");
                if (File.Exists(source))
                {
                    _auo_param.PrintFile = source;
                }
                // CardNo records that the result was confirmed by hand, followed by the order
                // number the cashier entered, instead of the platform transaction number.
                _auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        } 
    }

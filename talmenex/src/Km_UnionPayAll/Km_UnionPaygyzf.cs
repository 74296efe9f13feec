/*
 * Sends sale, refund and reversal requests to an HTTP JSON payment gateway for a point-of-sale
 * client. It reads merchant settings from kmjxc.ini and takes the cashier's choices through modal
 * dialogs. Each operation builds a string dictionary, signs it with CreateSign (ordinal-sorted
 * key=value pairs signed SHA256withRSA), posts it as JSON with DoPost, and reads code, msg or
 * message and trade_state from the reply. Outcomes that are pending or unreadable are polled
 * through SearchPayReslut or SearchReFundReslut, and anything still unsettled goes to CheckOrder
 * for the cashier to confirm. Results reach the caller through the shared Km_UnionPayParm (msg,
 * PrintFile, CardNo) and a return of 1 or -1, while instance fields carry transaction details into
 * BankPayLogFlow.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway handler reached through the Km_UnionPayClass overrides. Its per-call state lives in
    /// fields that every call overwrites, so overlapping calls on one instance would share those
    /// values.
    /// </summary>
    public class Km_UnionPaygyzf : Km_UnionPayClass
    {
        /// <summary>
        /// Reassigned at the start of every public operation and query helper. CheckOrder and
        /// CreateSign write their messages into whichever parameter object was assigned last.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Read from the ini file by each operation, and again by each query helper, before
        /// signing. The text is passed unchanged to RsaKeyHelper.loadPrivateKeyPk8.
        /// </summary>
        String privatekey;
        /// <summary>
        /// Base URL from the ini file with an endpoint suffix appended: /pay, /refund, /revoke,
        /// /tradeQuery or /refundQuery. The query helpers overwrite it, so it only holds the
        /// intended endpoint right after it is built.
        /// </summary>
        String postUrl;

        public static string UnionType = "GYZF:广州赛粤统一支付5*Km_UnionPaygyzf";

        /// <summary>
        /// Path handed to the configuration dialog and to the query helpers' own Km_IniFile.
        /// Environment.CurrentDirectory is read once when the instance is created, so a later
        /// change of directory does not move it.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + @"\kmjxc.ini";

        /// <summary>
        /// Reader used by the three public operations. It points at the same file as IniFileStr,
        /// and every key is read from section UNIONPAY.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + @"\kmjxc.ini");

        //插入收款流水表 1-插入，其他-不插入  
        string insertflow = "1";

        /// <summary>
        /// transaction_id, memo, trade_type and trade_state keep their values between calls on this
        /// instance. Each operation overwrites only some of them before BankPayLogFlow reads all
        /// four, so a logged value can come from an earlier step of the same call (such as
        /// trade_state set by SearchReFundReslut) or from a previous call.
        /// </summary>
        string transaction_id = "";
        string memo = "";
        string trade_type = "";
        string trade_state = "";

        public Km_UnionPaygyzf()
        {
            // str_name holds the dialog labels and str_ini the matching ini keys at the same
            // index. Km_UnionPayMsgInfo receives both arrays, so a new setting must be added to
            // both at the same position.
            str_name = new string[] { "请求地址", "商户号", "商户项目编号", "终端号", "操作员", "私钥" };
            str_ini = new string[] { "url", "mch_id", "mch_project_no", "device_info", "operators", "privatekey" };
        }

        /// <summary>
        /// 消费支付交易
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale path: check the authorisation level, load settings, ask whether this is a card
            // or scan payment, post to /pay, then map the reply to 1 (paid) or -1. Polling or
            // cashier confirmation decides the outcome when it is uncertain.
            _auo_param = auo_param;
            string auth_code = "";
            // MobilePay must parse as an integer of at least 5. int.Parse runs outside the try, so
            // a non-numeric value throws to the caller instead of producing -1.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // A key missing from the ini file reads as an empty string, which the check below
            // catches for the required settings.
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            String mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            String mch_project_no = Ini.ReadString("UNIONPAY", "mch_project_no", "");
            String mch_store_no = Ini.ReadString("UNIONPAY", "mch_store_no", "");
            String device_info = Ini.ReadString("UNIONPAY", "device_info", "");
            String operators = Ini.ReadString("UNIONPAY", "operators", "");

            // Merchant order number: trimmed CashNo, then trimmed OperNo, then the 14-digit local
            // time, then the last six characters of FlowNo left-padded with zeros. FlowNo 42 gives
            // "000042". FlowNo 1234567 gives "234567", because only the tail is kept.
            string out_trade_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            // If any required setting is empty, the configuration dialog opens. A non-empty ReTurn
            // from it ends the sale with that text as the message; an empty ReTurn lets the sale
            // continue.
            if (postUrl == "" || mch_id == "" || device_info == "" || operators == "" || privatekey == "" || mch_project_no == "")
            {
                Km_UnionPayMsgInfo pgs = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                pgs.ShowDialog();
                if (pgs.ReTurn != "")
                {
                    _auo_param.msg = pgs.ReTurn;

                    return -1;
                }
            }
            /*参数都已配好*/
            Km_UnionPayway paywayfrm = new Km_UnionPayway(_auo_param);
            // The payment-way dialog chooses the channel. Its "(F2)" scan option leads to the BMP
            // channel with a scanned auth code. Every other result, including simply closing the
            // dialog, is handled as a POS card payment.
            paywayfrm.ShowDialog();
            string channelno = "";
            string transtype = "";
            if (paywayfrm.Returns == "微信支付宝(F2)")
            {
                // Km_UnionPaywayInfo("W") collects the customer's payment code. An empty result is
                // taken as cancellation and ends the sale with -1.
                Km_UnionPaywayInfo grs = new Km_UnionPaywayInfo("W");
                grs.ShowDialog();
                auth_code = grs.Returns;
                if (auth_code == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
                // BMP marks scan payments and POS marks card payments. WritePrintFile and both
                // query helpers branch on this value.
                channelno = "BMP";
                transtype = "收款扫码";
            }
            else
            {
                channelno = "POS";
                transtype = "消费";
            }
            postUrl += "/pay";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            //Dictionary适用于查询次数比较多的情况,因为数据结构为Hash
            Dictionary<String, Object> strs = new Dictionary<String, Object>();
            // Every value must be a string, because datasort casts each value to string when it
            // builds the signed text. total_fee is SaleMoney multiplied by 100, so a sale of 12.5
            // is sent as 1250 hundredths.
            strs.Add("mch_id", mch_id);
            strs.Add("channel_no", channelno);
            strs.Add("mch_project_no", mch_project_no);
            strs.Add("out_trade_no", out_trade_no);
            strs.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            strs.Add("trans_id", transtype);
            // A scan payment sends the auth code and a goods name. A card payment instead sends
            // the terminal number and operator from the ini file.
            if (auth_code != "")
            {
                strs.Add("auth_code", auth_code);
                strs.Add("good_name", "扫码支付");
            }
            else
            {
                strs.Add("device_info", device_info);
                strs.Add("operator", operators);
            }
            // The millisecond timestamp is added before signing, so the signature covers it. sign
            // is added only after CreateSign has run, so it is never part of the signed text.
            strs.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            String sign = CreateSign(strs, privatekey);
            Km_Log.WriteLog("加签 ==> " + sign, "", null);
            strs.Add("sign", sign);
            String data = Json.ToJson(strs);

            Km_Log.WriteLog("消费传入参数：" + data, "", null);

            try
            {
                // DoPost rethrows every failure, including HTTP error statuses raised by
                // GetResponse. A timeout or non-2xx reply therefore lands in the catch below and
                // goes to cashier confirmation rather than being treated as a decline.
                String result = DoPost(postUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + result, "", null);
                // A raw reply that contains 返回码 is treated as transport-level error text rather
                // than gateway JSON, and the sale is settled by the cashier through CheckOrder.
                if (result.ToString().Trim().Contains("返回码"))
                {
                    _auo_param.msg = "消费失败！网络请求返回异常：" + result.ToString().Trim();
                    Km_Log.WriteLog("消费失败！网络请求返回异常：" + result.ToString().Trim(), "", null);
                    Km_Log.WriteLog("UnionPay_sale 消费失败！即将走人工确认", "", null);
                    string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + out_trade_no;
                    //订单号处理
                    string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                    // order_no is the six-character FlowNo tail, and it is printed as the flow
                    // number if the cashier confirms the sale.
                    return CheckOrder(channelno, order_no, "消费/SALE", out_trade_no, errmsg);
                }

                JObject json = JsonConvert.DeserializeObject<JObject>(result);
                // If the reply has no code key, the lookup returns null and ToString throws, so
                // the catch below takes over.
                string code = json["code"].ToString();
                string msg = "";
                // The description can arrive as msg or as message, and the raw-text check picks
                // which key to read. If neither exists, ToString on the null lookup throws, and
                // the catch sends the sale to cashier confirmation.
                if (result.Contains("\"msg\""))
                {
                    msg = json["msg"].ToString();
                }
                else
                {
                    msg = json["message"].ToString();
                }
                Km_Log.WriteLog("UnionPay_sale 返回码:" + code + ";结果描述：" + msg + ";", "", null);
                // code says whether the request was processed, and trade_state then gives the
                // payment outcome. Only a trade_state of SUCCESS counts as paid straight away.
                if (code == "SUCCESS")
                {

                    trade_type = json["trade_type"].ToString();
                    // Maps the gateway's short payment-type code to the Chinese label recorded by
                    // BankPayLogFlow. Any code outside the seven listed becomes an empty string.
                    trade_type = trade_type == "wx" ? "微信" : trade_type == "ali" ? "支付宝" : trade_type == "mb_bdt" ? "云闪付" : trade_type == "bank" ? "银行卡" : trade_type == "mb_bdb" ? "农行掌银" : trade_type == "union" ? "银联云闪付" : trade_type == "qq" ? "QQ钱包" : "";
                    transaction_id = json["transaction_id"].ToString();
                    trade_state = json["trade_state"].ToString();
                    Km_Log.WriteLog("消费交易状态:" + trade_state + ";结果描述：" + msg + ";", "", null);
                    if (trade_state == "SUCCESS")
                    {
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("消费成功！商户订单号：" + out_trade_no, "", null);

                        string prtfile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string flow = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
                        // PrintFile is set only when the file exists after this call, and
                        // WritePrintFile writes nothing for the POS channel.
                        WritePrintFile(channelno, prtfile, flow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", "", out_trade_no, "");
                        if (File.Exists(prtfile))
                        {
                            _auo_param.PrintFile = prtfile;
                        }

                        // CardNo carries the merchant order number back to the caller.
                        _auo_param.CardNo = out_trade_no;
                        // insertflow is "1" in this class, so these guarded BankPayLogFlow calls
                        // always run.
                        if (insertflow == "1")
                        {
                            BankPayLogFlow("消费/SALE", trade_type, transaction_id, "成功", trade_state, "", _auo_param);
                        }
                        return 1;
                    }
                    else if (trade_state == "PROCESSING" || trade_state == "NOPAY")
                    {
                        //查询订单
                        if (SearchPayReslut(_auo_param, channelno, device_info, operators, out_trade_no) == 1)
                        {
                            // Reached only after SearchPayReslut saw SUCCESS. The field
                            // trade_state still holds PROCESSING or NOPAY here, because the poll
                            // keeps its state in a local variable; that is why the literal
                            // "SUCCESS" is passed to BankPayLogFlow below.
                            _auo_param.msg = "消费成功";
                            Km_Log.WriteLog("消费成功！平台订单号：" + out_trade_no, "", null);
                            string prtfile = Km_Log.AppDir + "\\kmprintfile.txt";
                            string flow = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
                            WritePrintFile(channelno, prtfile, flow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", "", out_trade_no, "");
                            if (File.Exists(prtfile))
                            {
                                _auo_param.PrintFile = prtfile;
                            }

                            _auo_param.CardNo = out_trade_no;
                            if (insertflow == "1")
                            {
                                BankPayLogFlow("消费/SALE", trade_type, transaction_id, "成功", "SUCCESS", "", _auo_param);
                            }
                            return 1;
                        }
                        else
                        {
                            Km_Log.WriteLog("UnionPay_sale 消费失败！即将走人工确认", "", null);
                            string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + out_trade_no;

                            //订单号处理
                            string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                            // Polling ended without SUCCESS: a final state, an error code, marker
                            // text, an exception or all 120 tries. The cashier decides the
                            // outcome.
                            return CheckOrder(channelno, order_no, "消费/SALE", out_trade_no, errmsg);
                        }
                    }
                    else
                    {
                        // Any other trade_state is a definite failure. The memo field is passed as
                        // it currently stands.
                        _auo_param.msg = "消费失败！" + trade_state + ";错误描述：" + msg;
                        if (insertflow == "1")
                        {
                            BankPayLogFlow("消费/SALE", trade_type, transaction_id, "失败", trade_state, memo, _auo_param);
                        }
                        return -1;
                    }

                }
                else
                {
                    // A code other than SUCCESS is returned as a plain failure, with no polling,
                    // no cashier confirmation and no BankPayLogFlow record.
                    _auo_param.msg = "消费失败！" + code + ";错误描述：" + msg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Exceptions from posting, parsing or reading reply fields all end here. The
                // outcome is left to the cashier, and the message carries the merchant order
                // number for checking.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + e.Message.ToString() + ";走人工确认", "", null);
                string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + e.Message + "\n银联交易凭证号：" + out_trade_no;
                //订单号处理
                string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                return CheckOrder(channelno, order_no, "消费/SALE", out_trade_no, errmsg);
            }
        }
        /// <summary>
        /// 退货交易
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund path: a scan-payment refund is posted to /refund and then confirmed through
            // SearchReFundReslut. Choosing anything other than the scan option hands the whole
            // operation to UnionPay_Recall.
            _auo_param = auo_param;

            string auth_code = ""; string channelno = ""; string transactionid = "";//原微信支付宝流水号

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            String mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            String mch_project_no = Ini.ReadString("UNIONPAY", "mch_project_no", "");
            String device_info = Ini.ReadString("UNIONPAY", "device_info", "");
            String operators = Ini.ReadString("UNIONPAY", "operators", "");

            // Built like the sale's order number: desk, operator, 14-digit time and the
            // six-character FlowNo tail.
            string out_refund_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            if (postUrl == "" || mch_id == "" || device_info == "" || operators == "" || privatekey == "" || mch_project_no == "")
            {
                Km_UnionPayMsgInfo pgs = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                pgs.ShowDialog();
                if (pgs.ReTurn != "")
                {
                    _auo_param.msg = pgs.ReTurn;

                    return -1;
                }
            }

            /*参数都已配好*/
            Km_UnionPayway paywayfrm = new Km_UnionPayway(_auo_param);
            paywayfrm.ShowDialog();

            if (paywayfrm.Returns == "微信支付宝(F2)")
            {
                // Km_UnionPaywayInfo("R") asks for the original order reference, which is sent as
                // out_trade_no. An empty answer cancels the refund.
                Km_UnionPaywayInfo grs = new Km_UnionPaywayInfo("R");
                grs.ShowDialog();
                transactionid = grs.Returns;
                if (transactionid == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作！";
                    return -1;
                }
                channelno = "BMP";
            }
            else
            {
                // Returns whatever UnionPay_Recall returns. The authorisation and settings checks
                // above run again inside it, and it shows its own dialogs.
                return UnionPay_Recall(_auo_param);
            }
            postUrl += "/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            System.Collections.Generic.Dictionary<String, Object> strs = new System.Collections.Generic.Dictionary<String, Object>();
            strs.Add("mch_id", mch_id);
            strs.Add("channel_no", channelno);
            strs.Add("mch_project_no", mch_project_no);
            strs.Add("out_refund_no", out_refund_no);   //退货单号
            strs.Add("out_trade_no", transactionid);    //原微信支付宝流水号
            // refund_fee is the current SaleMoney times 100. The refunded amount therefore comes
            // from the parameter object passed in, not from the original sale.
            strs.Add("refund_fee", (_auo_param.SaleMoney * 100).ToString());
            if (channelno == "POS")
            {
                strs.Add("org_rrn", auth_code);						//退款凭证（仅包含数字、大写字母和“-”）
                strs.Add("device_info", device_info);
                strs.Add("operator", operators);
            }
            strs.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            String sign = CreateSign(strs, privatekey);
            Km_Log.WriteLog("加签 ==> " + sign, "", null);
            strs.Add("sign", sign);
            String data = Json.ToJson(strs);
            Km_Log.WriteLog("退货传入参数：" + data, "", null);
            try
            {
                String result = DoPost(postUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + result, "", null);

                // Same marker-text rule as the sale: the cashier settles the refund, keyed on the
                // refund number.
                if (result.ToString().Trim().Contains("返回码"))
                {
                    _auo_param.msg = "退货失败！网络请求返回异常：" + result.ToString().Trim();
                    Km_Log.WriteLog("退货失败！网络请求返回异常：" + result.ToString().Trim(), "", null);
                    Km_Log.WriteLog("退货失败！即将走人工确认", "", null);
                    string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + transactionid;
                    //订单号处理
                    string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                    return CheckOrder(channelno, order_no, "退货/RETURN", out_refund_no, errmsg);
                }

                JObject json = JsonConvert.DeserializeObject<JObject>(result);
                string code = json["code"].ToString();
                string msg = "";
                if (result.Contains("\"msg\""))
                {
                    msg = json["msg"].ToString();
                }
                else
                {
                    msg = json["message"].ToString();
                }
                Km_Log.WriteLog("UnionPay_Return 返回码:" + code + ";结果描述：" + msg, "", null);
                if (code == "SUCCESS")
                {
                    // refund_id from the reply is kept in transaction_id and later recorded by
                    // BankPayLogFlow.
                    transaction_id = json["refund_id"].ToString();

                    trade_type = json["trade_type"].ToString();
                    trade_type = trade_type == "wx" ? "微信" : trade_type == "ali" ? "支付宝" : trade_type == "mb_bdt" ? "云闪付" : trade_type == "bank" ? "银行卡" : trade_type == "mb_bdb" ? "农行掌银" : trade_type == "union" ? "银联云闪付" : trade_type == "qq" ? "QQ钱包" : "";

                    // Even a SUCCESS reply is confirmed by polling /refundQuery with
                    // out_refund_no. SearchReFundReslut also stores the final state in the field
                    // trade_state, which is then recorded.
                    if (SearchReFundReslut(_auo_param, channelno, device_info, out_refund_no) == 1)
                    {
                        _auo_param.msg = "退货成功";
                        string prtfile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string flow = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
                        // The slip puts the refund number in the refund slot and leaves the
                        // merchant order slot empty.
                        WritePrintFile(channelno, prtfile, flow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", "", "", out_refund_no);
                        if (File.Exists(prtfile))
                        {
                            _auo_param.PrintFile = prtfile;
                        }

                        // CardNo returns the refund number, not the original order reference.
                        _auo_param.CardNo = out_refund_no;
                        if (insertflow == "1")
                        {
                            BankPayLogFlow("退货/RETURN", trade_type, transaction_id, "成功", trade_state, memo, _auo_param);
                        }
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay_Return 退货失败！即将走人工确认", "", null);
                        string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + out_refund_no;
                        //订单号处理
                        string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                        // Polling gave no success, so the cashier decides. CheckOrder sets CardNo
                        // to the refund number whether the cashier confirms or rejects.
                        return CheckOrder(channelno, order_no, "退货/RETURN", out_refund_no, errmsg);
                    }

                }
                else
                {
                    _auo_param.msg = "退货失败！" + code + ";错误描述：" + msg;
                    return -1;
                }

            }
            catch (Exception e)
            {
                // Any exception, including a missing code or description key, ends in cashier
                // confirmation keyed on the refund number.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + e.Message.ToString() + ";走人工确认", "", null);
                string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + e.Message + "\n银联交易凭证号：" + out_refund_no;
                //订单号处理
                string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                return CheckOrder(channelno, order_no, "退货/RETURN", out_refund_no, errmsg);
            }

        }
        /// <summary>
        /// 撤销交易
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Reversal over the POS channel. It asks the cashier for the original merchant order
            // number and/or system reference number, posts to /revoke, and confirms the result
            // with SearchReFundReslut against /refundQuery.
            _auo_param = auo_param;

            string authid = "";//原商户订单号或交易系统参考号（26或20）
            string channelno = "";

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            String mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            String device_info = Ini.ReadString("UNIONPAY", "device_info", "");
            String mch_project_no = Ini.ReadString("UNIONPAY", "mch_project_no", "");
            String operators = Ini.ReadString("UNIONPAY", "operators", "");

            string cashno = _auo_param.CashNo.Trim();
            string operno = _auo_param.OperNo.Trim();
            DateTime times = DateTime.Now;
            string date = times.ToString("yyyyMMddHHmmss");

            // Uses one captured DateTime and is built like the sale's order number from desk,
            // operator, 14-digit time and the FlowNo tail.
            string out_reverse_no = cashno + operno + date + (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            // Unlike sale and refund, an empty mch_project_no does not open the configuration
            // dialog here.
            if (postUrl == "" || mch_id == "" || device_info == "" || operators == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo pgs = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                pgs.ShowDialog();
                if (pgs.ReTurn != "")
                {
                    _auo_param.msg = pgs.ReTurn;
                    return -1;
                }
            }

            /*参数都已配好*/
            channelno = "POS";
            // RetType holds 撤销交易 only while the reference dialog is open and is cleared as soon as
            // the dialog closes.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankFormhp frm_chrdinfo = new Km_UnionRetMemoBankFormhp(_auo_param, "商户订单号_26/交易系统参考号_20/");
            frm_chrdinfo.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled. After that, at least one of
            // OrgSerialNo and OrgAuthId must be filled, or the reversal stops with -1.
            if (frm_chrdinfo.Returns == "")
            {
                _auo_param.msg = "取消撤销操作";
                return -1;
            }
            string OrgSerialNo = frm_chrdinfo.OrgSerialNo;
            authid = frm_chrdinfo.OrgAuthId;
            if (string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(authid))
            {
                _auo_param.msg = "撤销参数未填写，撤销失败！";
                return -1;
            }
            postUrl += "/revoke";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            System.Collections.Generic.Dictionary<String, Object> strs = new System.Collections.Generic.Dictionary<String, Object>();
            strs.Add("mch_id", mch_id);
            strs.Add("channel_no", channelno);
            strs.Add("mch_project_no", mch_project_no);
            strs.Add("out_reverse_no", out_reverse_no);
            // OrgSerialNo is sent as out_trade_no and the reference number as org_rrn. Either may
            // be empty as long as the other is set.
            strs.Add("out_trade_no", OrgSerialNo);
            if (channelno == "POS")
            {
                strs.Add("org_rrn", authid);
                strs.Add("device_info", device_info);
                strs.Add("operator", operators);
            }
            else
            {
                strs.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            }
            String sign = CreateSign(strs, privatekey);
            Km_Log.WriteLog("加签 ==> " + sign, "", null);
            strs.Add("sign", sign);
            String data = Json.ToJson(strs);
            Km_Log.WriteLog("撤销 传入参数：" + data, "", null);
            try
            {
                // Unlike sale and refund, there is no 返回码 text check here. A reply that is not
                // JSON makes DeserializeObject throw, and the catch takes over.
                String result = DoPost(postUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("撤销 银行返回=====>：" + result, "", null);
                JObject json = JsonConvert.DeserializeObject<JObject>(result);
                string code = json["code"].ToString();
                string msg = "";
                if (result.Contains("\"msg\""))
                {
                    msg = json["msg"].ToString();
                }
                else
                {
                    msg = json["message"].ToString();
                }
                Km_Log.WriteLog("撤销 返回码:" + code + "结果描述：" + msg, "", null);
                if (code == "SUCCESS")
                {
                    trade_type = json["trade_type"].ToString();
                    trade_type = trade_type == "wx" ? "微信" : trade_type == "ali" ? "支付宝" : trade_type == "mb_bdt" ? "云闪付" : trade_type == "bank" ? "银行卡" : trade_type == "mb_bdb" ? "农行掌银" : trade_type == "union" ? "银联云闪付" : trade_type == "qq" ? "QQ钱包" : "";

                    // out_reverse_no is polled through the refund query, so SearchReFundReslut
                    // sends it under the out_refund_no key.
                    if (SearchReFundReslut(_auo_param, channelno, device_info, out_reverse_no) == 1)
                    {
                        _auo_param.msg = "撤销成功";
                        string prtfile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string flow = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);
                        // The slip reuses the refund layout and label, with the reversal number in
                        // the refund slot.
                        WritePrintFile(channelno, prtfile, flow, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", "", "", out_reverse_no);
                        if (File.Exists(prtfile))
                        {
                            _auo_param.PrintFile = prtfile;
                        }

                        _auo_param.CardNo = out_reverse_no;
                        if (insertflow == "1")
                        {
                            BankPayLogFlow("撤销/RECALL", trade_type, transaction_id, "成功", trade_state, memo, _auo_param);
                        }
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay_Recall 撤销失败！即将走人工确认", "", null);
                        string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + out_reverse_no;
                        //订单号处理
                        string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                        // Cashier confirmation here is recorded under the refund label, with the
                        // reversal number as CardNo.
                        return CheckOrder(channelno, order_no, "退货/RETURN", out_reverse_no, errmsg);
                    }

                }
                else
                {
                    _auo_param.msg = "撤销失败！" + code + ";错误描述：" + msg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("撤销 返回数据异常:" + e.Message.ToString() + ";走人工确认", "", null);
                // In this path the message and CheckOrder use the original order number
                // OrgSerialNo instead of out_reverse_no, and the record is labelled as a reversal.
                string errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + e.Message + "\n银联交易凭证号：" + OrgSerialNo;
                //订单号处理
                string order_no = (@"000000" + (_auo_param.FlowNo)).Substring((@"000000" + (_auo_param.FlowNo)).Length - 6, 6);

                return CheckOrder(channelno, order_no, "撤销/RECALL", OrgSerialNo, errmsg);

            }
        }
        /// <summary>
        /// 查询交易流水
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            try
            {
                // Shows the flow-record dialog with RetType set to 查流水 while it is open. The
                // method returns 1 once the dialog closes, whatever the user did; only an
                // exception gives -1.
                _auo_param.RetType = "查流水";

                Km_UnionPayERPLogFlowSelect Km_UnionPayERPLogFlow = new Km_UnionPayERPLogFlowSelect(_auo_param);
                Km_UnionPayERPLogFlow.ShowDialog();
                _auo_param.RetType = "";

                return 1;
            }
            catch (Exception e)
            {
                String errmsg = "UnionPay_Search_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// 查询订单结果交易
        /// </summary>
        private int SearchPayReslut(Km_UnionPayParm auo_param, string channel_no, string device_info, string operators, string out_trade_no)
        {
            // Polls /tradeQuery up to 120 times on the calling thread. It returns 1 only when
            // trade_state becomes SUCCESS. It returns -1 on any other final state, an error code,
            // marker text, an exception, or after the last try. Settings are re-read from the ini
            // file on every call.
            _auo_param = auo_param;
            String mch_id;
            String mch_project_no;

            Km_IniFile Km_JXCINI = new Km_IniFile(IniFileStr);

            postUrl = Km_JXCINI.ReadString("UNIONPAY", "url", "");
            postUrl += "/tradeQuery";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            mch_id = Km_JXCINI.ReadString("UNIONPAY", "mch_id", "");
            privatekey = Km_JXCINI.ReadString("UNIONPAY", "privatekey", "");
            mch_project_no = Km_JXCINI.ReadString("UNIONPAY", "mch_project_no", "");

            try
            {
                // i runs from 1 to 120 and the sleep comes before each request. The first query
                // therefore goes out one second after the sale reply, and the loop can block for
                // about two minutes plus request time.
                for (int i = 1; i < 121; i++)
                {
                    Thread.Sleep(1000); //多线程:1秒=1000;

                    System.Collections.Generic.Dictionary<String, Object> strs = new System.Collections.Generic.Dictionary<String, Object>();
                    strs.Add("mch_id", mch_id);
                    strs.Add("channel_no", channel_no);
                    strs.Add("mch_project_no", mch_project_no);
                    strs.Add("out_trade_no", out_trade_no);
                    // pay_amount repeats the sale amount times 100. No nonce is added, so the
                    // signed text is identical on every try.
                    strs.Add("pay_amount", (_auo_param.SaleMoney * 100).ToString());
                    if (channel_no == "POS")
                    {
                        strs.Add("device_info", device_info);
                        strs.Add("operator", operators);
                    }
                    String sign = CreateSign(strs, privatekey);
                    Km_Log.WriteLog("第" + i.ToString() + "查询加签 ==> " + sign, "", null);
                    strs.Add("sign", sign);
                    String data = Json.ToJson(strs);

                    Km_Log.WriteLog("第" + i.ToString() + "查询传入参数：" + data, "", null);
                    String result = DoPost(postUrl, data, "application/json", "application/json");
                    Km_Log.WriteLog("第" + i.ToString() + "查询返回 =====>：" + result, "", null);

                    // Marker text ends the poll with -1 at once, with the attempt number in msg.
                    // The caller then hands over to the cashier.
                    if (result.ToString().Trim().Contains("返回码"))
                    {
                        _auo_param.msg = "第" + i.ToString() + "查询返回失败！网络请求返回异常：" + result.ToString().Trim();
                        Km_Log.WriteLog("第" + i.ToString() + "查询返回失败！网络请求返回异常：" + result.ToString().Trim(), "", null);

                        return -1;
                    }

                    JObject json = JsonConvert.DeserializeObject<JObject>(result);

                    string code = json["code"].ToString();

                    string msg = "";
                    if (result.Contains("\"msg\""))
                    {
                        msg = json["msg"].ToString();
                    }
                    else
                    {
                        msg = json["message"].ToString();
                    }
                    Km_Log.WriteLog("第" + i.ToString() + "查询返回码:" + code + "结果描述：" + msg, "", null);
                    // A code other than SUCCESS stops polling at once and puts the code and
                    // description in memo. Whether to keep waiting depends only on trade_state.
                    if (code == "SUCCESS")
                    {
                        string trade_state1 = json["trade_state"].ToString();
                        Km_Log.WriteLog("第" + i.ToString() + "查询交易状态:" + trade_state1 + "结果描述：" + msg + ";", "", null);
                        if (trade_state1 == "SUCCESS")
                        {
                            memo = "第" + i.ToString() + "查询订单交易状态成功";
                            return 1;
                        }
                        else if (trade_state1 == "PROCESSING" || trade_state1 == "NOPAY" || trade_state1 == "FN" || trade_state1 == "EX")
                        {
                            // PROCESSING, NOPAY, FN and EX are treated as still pending, and the
                            // next try runs after the sleep.
                            continue;
                        }
                        else
                        {
                            // Any other state is final. memo records the attempt number and that
                            // state for BankPayLogFlow.
                            memo = "第" + i.ToString() + "查询订单交易状态：" + trade_state1;
                            return -1;
                        }
                    }
                    else
                    {
                        memo = "第" + i.ToString() + "查询订单返回码：" + code + ";错误描述：" + msg;
                        return -1;
                    }
                }
                // All 120 tries stayed pending, so memo keeps whatever it held before.
                return -1;
            }
            catch (Exception e)
            {
                string errmsg = "查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(errmsg, "", null);
                _auo_param.msg = "提示:" + errmsg;

                return -1;
            }
        }

        /// <summary>
        /// 查询退货结果交易
        /// </summary>
        private int SearchReFundReslut(Km_UnionPayParm auo_param, string channel_no, string device_info, string out_refund_no)
        {
            // Polls /refundQuery up to 120 times, one second apart, with the given refund or
            // reversal number. Each state returned is written into the shared trade_state field,
            // so the field holds the last state seen when polling ends.
            _auo_param = auo_param;
            String mch_id;
            String mch_project_no;

            Km_IniFile Km_JXCINI = new Km_IniFile(IniFileStr);

            postUrl = Km_JXCINI.ReadString("UNIONPAY", "url", "");
            postUrl += "/refundQuery";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            mch_id = Km_JXCINI.ReadString("UNIONPAY", "mch_id", "");
            privatekey = Km_JXCINI.ReadString("UNIONPAY", "privatekey", "");
            mch_project_no = Km_JXCINI.ReadString("UNIONPAY", "mch_project_no", "");

            try
            {
                for (int i = 1; i < 121; i++)
                {
                    Thread.Sleep(1000); //多线程:1秒=1000;

                    System.Collections.Generic.Dictionary<String, Object> strs = new System.Collections.Generic.Dictionary<String, Object>();
                    strs.Add("mch_id", mch_id);
                    strs.Add("channel_no", channel_no);
                    strs.Add("mch_project_no", mch_project_no);
                    strs.Add("out_refund_no", out_refund_no);
                    // refund_fee is the current SaleMoney times 100, the same amount the refund
                    // request sent.
                    strs.Add("refund_fee", (_auo_param.SaleMoney * 100).ToString());
                    if (channel_no == "POS")
                    {
                        strs.Add("device_info", device_info);
                    }
                    // Unlike the trade query, each request here signs a fresh nonce.
                    strs.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                    String sign = CreateSign(strs, privatekey);
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询加签 ==> " + sign, "", null);
                    strs.Add("sign", sign);
                    String data = Json.ToJson(strs);

                    Km_Log.WriteLog("第" + i.ToString() + "退货查询传入参数：" + data, "", null);
                    String result = DoPost(postUrl, data, "application/json", "application/json");
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询返回 =====>：" + result, "", null);

                    // There is no marker-text check in this loop. Text that is not JSON throws,
                    // and the catch returns -1.
                    JObject json = JsonConvert.DeserializeObject<JObject>(result);

                    string code = json["code"].ToString();

                    string msg = "";
                    if (result.Contains("\"msg\""))
                    {
                        msg = json["msg"].ToString();
                    }
                    else
                    {
                        msg = json["message"].ToString();
                    }
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询返回码:" + code + "结果描述：" + msg, "", null);
                    // A code of SUCCESS lets trade_state decide. A code of FAIL stops polling with
                    // -1. Any other code matches neither branch, so the next try runs.
                    if (code == "SUCCESS")
                    {
                        //退款订单交易状态（SUCCESS—退款成功， ERROR-退款失败，PROCESSTING-处理中，FAIL-失败，FN--失败，EX-异常）
                        trade_state = json["trade_state"].ToString();
                        Km_Log.WriteLog("第" + i.ToString() + "退货查询交易状态:" + trade_state + "结果描述：" + msg + ";", "", null);
                        // SUCCESS returns 1, and FAIL, FN and EX return -1. Every other state
                        // keeps polling.
                        if (trade_state == "SUCCESS")
                        {
                            memo = "第" + i.ToString() + "退货订单查询交易成功";
                            return 1;
                        }
                        else if (trade_state == "FAIL" || trade_state == "FN" || trade_state == "EX")
                        {
                            memo = "第" + i.ToString() + "退货订单查询交易失败，状态:" + trade_state;
                            return -1;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (code == "FAIL")
                    {
                        memo = "第" + i.ToString() + "退货订单查询交易失败";
                        return -1;
                    }
                }
                // Pending through all 120 tries.
                return -1;
            }
            catch (Exception e)
            {
                string errmsg = "退货查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(errmsg, "", null);
                _auo_param.msg = "提示:" + errmsg;

                return -1;
            }
        }
        /// <summary>
        /// Posts postData as UTF-8 with the given content type and accept type, and returns the
        /// whole response body read as UTF-8. Every exception is rethrown, so each caller's catch
        /// decides what a failure means.
        /// </summary>
        private string DoPost(String url, String postData, String contentType, String acceptType)
        {
            HttpWebRequest request = null;
            try
            {
                // For https URLs, the ServicePointManager settings below are process-wide and stay
                // in force for every later request in the application.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                    // The callback accepts a certificate only when there are no SSL policy errors.
                    ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
                    // HTTP/1.0 with keep-alive off, so each call opens a new connection.
                    request.ProtocolVersion = HttpVersion.Version10;
                    // Because the value is assigned rather than OR-ed in, the whole process is
                    // limited to TLS 1.2.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    request.KeepAlive = false;
                    // Server certificates are checked against revocation lists, which can add a
                    // network fetch before the handshake completes.
                    ServicePointManager.CheckCertificateRevocationList = true;
                    ServicePointManager.DefaultConnectionLimit = 100;
                    // With 100-continue off, the body is sent straight away instead of waiting for
                    // an interim response from the server.
                    ServicePointManager.Expect100Continue = false;
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(url);
                }
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;
                request.GetRequestStream();
                // The body is encoded as UTF-8, the same encoding CreateSign uses for the signed
                // text.
                byte[] data = Encoding.UTF8.GetBytes(postData);

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }

                // GetResponse throws a WebException for non-success HTTP statuses, so only
                // successful replies reach the reader.
                var response = request.GetResponse();
                var stream1 = response.GetResponseStream();
                var encode = Encoding.GetEncoding("UTF-8");
                var reader = new StreamReader(stream1, encode);
                var result = reader.ReadToEnd();

                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Gives the same result as default validation: true only when sslPolicyErrors is None.
        /// </summary>
        private bool ValidateServerCertificate(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// Signs the ordinal-sorted key=value text of strsign with SHA256withRSA through
        /// BouncyCastle and returns the Base64 signature. On any failure, including a key
        /// RsaKeyHelper cannot load, it logs the error, sets _auo_param.msg and returns an empty
        /// string, which the callers still add as sign.
        /// </summary>
        public String CreateSign(System.Collections.Generic.Dictionary<String, Object> strsign, String privatekey)
        {
            // datasort runs outside the try, so a value that is not a string throws to the caller
            // instead of producing an empty signature.
            String signtr = datasort(strsign);

            try
            {
                Km_Log.WriteLog("排序后的字符串：" + signtr, "", null);
                Org.BouncyCastle.Crypto.AsymmetricKeyParameter pk = RsaKeyHelper.loadPrivateKeyPk8(privatekey);

                //1.初始化Signer

                Org.BouncyCastle.Crypto.ISigner signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA256WithRSA");
                // true puts the signer in signing mode with the private key.
                signer.Init(true, pk);

                //2.处理源文本，使用 GB18030 处理会变成乱码，必须用 UTF-8 格式。
                byte[] data = System.Text.Encoding.UTF8.GetBytes(signtr);
                signer.BlockUpdate(data, 0, data.Length);

                //3.计算摘要，从输入数据中计算出签名并将其作为字符数组返回

                //RSA 签名
                return Convert.ToBase64String(signer.GenerateSignature());
            }
            catch (Exception e)
            {

                string errmsg = "签名数据异常:" + e.Message.ToString();
                Km_Log.WriteLog(errmsg, "", null);
                _auo_param.msg = "提示:" + errmsg;
                return "";
            }
        }
        /// <summary>
        /// Builds the text to sign: keys in ordinal order, each written as key=value and joined by
        /// &amp;. Keys nonce_str, channel_no and mch_id with values n, BMP and m give
        /// "channel_no=BMP&amp;mch_id=m&amp;nonce_str=n". An empty dictionary gives an empty
        /// string.
        /// </summary>
        private string datasort(Dictionary<String, Object> strsign)
        {
            string[] sortedKeys = strsign.Keys.ToArray();
            // Ordinal order compares character codes, so uppercase letters sort before underscore
            // and underscore before lowercase, independent of culture.
            Array.Sort(sortedKeys, string.CompareOrdinal);
            StringBuilder newString = new StringBuilder();
            foreach (string param in sortedKeys)
            {
                // Each value is cast to string, so every entry must be a string or null. A null
                // value appends as an empty value.
                string value = (string)strsign[param];
                newString.Append(param + "=" + value + "&");
            }
            // Only trailing & characters are removed; an empty value still appears as "key=".
            return newString.ToString().TrimEnd('&');

        }
        /// <summary>
        /// Writes a plain-text slip to path for channels other than POS, replacing any existing
        /// file. The platform order, merchant order and refund order lines each appear only when
        /// their argument is non-empty.
        /// </summary>
        public void WritePrintFile(string channel_no, string path, string flowno, string operno, string datetime, string money, string trade_type, string pay_order_id, string out_trade_no, string out_refund_no)
        {
            //POS终端下模式下打印客户存根
            if (channel_no == "POS")
            {
                // The POS channel returns without writing anything.
                return;
            }
            StringBuilder prints = new StringBuilder();

            prints.Append("           POS签购单           \r\n");
            prints.Append("-------------------------------\r\n");
            prints.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            prints.Append("日期时间: " + datetime + "\r\n");
            prints.Append("金额: RMB " + money + "\r\n");
            prints.Append("交易类型: " + trade_type + "\r\n");
            if (pay_order_id != "")
            {
                prints.Append("平台订单号：\r\n");
                prints.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                prints.Append("商户订单号：\r\n");
                prints.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                prints.Append("退款订单号：\r\n");
                prints.Append(out_refund_no + "\r\n");
            }
            prints.Append("-------------------------------\r\n");
            prints.Append("            仅供参考             \r\n");

            // Encoding.Default is the system ANSI code page on .NET Framework, so the Chinese
            // labels are written in that code page, not UTF-8.
            byte[] printss = System.Text.Encoding.Default.GetBytes(prints.ToString());

            // FileMode.Create truncates an existing slip before the new text is written.
            FileStream fsc = new FileStream(path, FileMode.Create, FileAccess.Write);

            fsc.Write(printss, 0, printss.Length);

            fsc.Close();
        }
        /// <summary>
        /// Shows the cashier confirmation dialog with ErrMsg. Union_Result true records success and
        /// writes a slip; false records failure. Both paths set CardNo to out_trade_no and log
        /// through BankPayLogFlow, using trade_types as the operation label and the field
        /// trade_type as the payment label.
        /// </summary>
        private int CheckOrder(string channel_no, string order_no, string trade_types, string out_trade_no, string ErrMsg)
        {
            //人工确认订单
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();

            // Union_Result is read only after ShowDialog returns, so the cashier's choice is final
            // for this call.
            if (frm.Union_Result)
            {
                string prtfile = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                // The slip's type line uses the payment label currently held in the trade_type
                // field, while trade_types labels the log record. order_no is the six-character
                // FlowNo tail.
                WritePrintFile(channel_no, prtfile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, "", out_trade_no, "");

                if (File.Exists(prtfile))
                {
                    _auo_param.PrintFile = prtfile;
                }
                // memo includes the order number the cashier entered in the dialog, and
                // BankPayLogFlow records it.
                memo = "人工确认:" + frm.Union_OrderNo + "交易成功";
                _auo_param.CardNo = out_trade_no;
                if (insertflow == "1")
                {
                    BankPayLogFlow(trade_types, trade_type, transaction_id, "成功", "SUCCESS", memo, _auo_param);
                }
                return 1;
            }
            else
            {
                // On rejection, no slip is written and PrintFile keeps its previous value. The
                // record is logged with state FAIL.
                memo = "人工确认:" + frm.Union_OrderNo + "交易失败";
                _auo_param.CardNo = out_trade_no;
                if (insertflow == "1")
                {
                    BankPayLogFlow(trade_types, trade_type, transaction_id, "失败", "FAIL", memo, _auo_param);
                }
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
    }
    
}

/*
 * Runs sale and refund transactions against an HTTP JSON payment gateway. The gateway's base
 * address, partner IDs and MD5 key come from the UNIONPAY section of kmjxc.ini. UnionPay_Sale and
 * UnionPay_Return each read those settings, ask the cashier for a scanned code or an order number
 * through a dialog, build a parameter dictionary, sign it with CreateSign, post it with DoPost and
 * branch on retCode and then on the state field. A pending answer makes them poll SearchPayState
 * once a second, up to 180 times. After that, or after certain errors, CheckOrder lets the cashier
 * settle the outcome by hand. Results go back to the caller as 1 or -1 plus fields written on the
 * shared Km_UnionPayParm held in _auo_param.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Provider subclass of Km_UnionPayClass; str_name and str_ini are not declared here, so they
    /// are inherited fields filled by the constructor.
    /// </summary>
    public class Km_UnionPaytfyh : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the '*' repeats this class's name; the rest of the literal is kept as it
        /// stands.
        /// </summary>
        public static string UnionType = "TFYH:天府银行收单支付5*Km_UnionPaytfyh";
        /// <summary>
        /// Built from Environment.CurrentDirectory when the type is initialised, so the ini
        /// location follows the process working directory rather than the executable's folder.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Set at the start of each public operation and again by SearchPayState; CheckOrder reads
        /// it without receiving it as a parameter, so it must already point at the current request.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        //输入框信息
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);

        /// <summary>
        /// 默认存储多个ini参数格式
        /// </summary>
        public Km_UnionPaytfyh()
        {
            // Settings dialog labels; entry i pairs with str_ini[i].
            str_name = new string[] { "请求地址", "服务商号", "特约商户号", "MD5密钥" };
            // Ini keys paired with the labels above; they must stay identical to the keys read
            // with Ini.ReadString in the sale, query and refund methods.
            str_ini = new string[] { "url", "partner", "subpartner", "privatekey" };
        }

        /// <summary>
        /// Sale: returns 1 on success (msg, CardNo and possibly PrintFile set), -1 on failure or
        /// cancel, or whatever CheckOrder returns when the result is unknown.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            #region MyRegion

            // int.Parse sits outside the try block, so a non-numeric MobilePay throws to the
            // caller instead of returning -1.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            #endregion MyRegion
            #region 读取设置

            string result, pay_fee, out_trade_no,moblie_msg,divfee;
            // Every setting defaults to an empty string, so a missing key never yields null.
            string url = Ini.ReadString("UNIONPAY", "url","");
            string partner = Ini.ReadString("UNIONPAY", "partner", "");
            string subpartner = Ini.ReadString("UNIONPAY", "subpartner", "");
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // The endpoint is appended with no separator, so the configured url must end with a
            // slash: a base ending in "/" becomes ".../tianfupay/pay/frontPayV2".
            url += "tianfupay/pay/frontPayV2";
            Km_Log.WriteLog("地址 ==> " + url, "");
            // Trade number = trimmed CashNo + 14-digit timestamp + last six digits of FlowNo
            // padded with zeros. FlowNo "42" gives "00000042", whose length 8 minus 6 starts the
            // substring at 2, yielding "000042". FlowNo "1234567" yields "234567".
            out_trade_no = _auo_param.CashNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") +
                  ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            //write config
            
            if(url == "" || partner =="")
            {
                // Shown only when url or partner is blank. A non-empty ReTurn aborts. Otherwise
                // the method continues with the values read before the dialog opened.
                Km_UnionPayMsgInfo msginfo = new Km_UnionPayMsgInfo(_auo_param,IniFileStr,str_name,str_ini,"");
                msginfo.ShowDialog();

                if (msginfo.ReTurn != "")
                {
                    _auo_param.msg = msginfo.ReTurn;
                    
                    return -1;
                }
            }
            #endregion
            #region 扫描条码
            //扫描条码支付宝25~30，微信10~19
            Km_UnionPaywayInfo msg1 = new Km_UnionPaywayInfo("W"); //W:主扫
            // Mode "W" asks for a payment code; the trimmed text decides the channel below.
            msg1.ShowDialog();

            result = msg1.Returns.Trim();
            if (result == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                

                return -1;
            }
            string type,map;
            // Guarantees two characters so the Substring(0, 2) prefix tests cannot throw.
            if (result.Length < 2)
            {
                _auo_param.msg = "付款码无效！";
                return -1;
            }
            // Prefixes 25–30 select alipay_qr_a. For example, "28..." sends the code plus store_id
            // = CashNo untrimmed.
            if (result.Substring(0, 2) == "25" || result.Substring(0, 2) == "26" || result.Substring(0, 2) == "27" ||
            result.Substring(0, 2) == "28" || result.Substring(0, 2) == "29" || result.Substring(0, 2) == "30")
            {
                type = "alipay_qr_a";
                // The code is spliced into the JSON text without escaping, and the whole map
                // string is both signed and sent as one string value.
                map = "{\"auth_code\":\"" + result + "\",\"store_id\":\"" + _auo_param.CashNo + "\"}";
            }
            else if (result.Substring(0, 2) == "10" || result.Substring(0, 2) == "11" || result.Substring(0, 2) == "12" ||
                 result.Substring(0, 2) == "13" || result.Substring(0, 2) == "14" || result.Substring(0, 2) == "15" ||
                 result.Substring(0, 2) == "16" || result.Substring(0, 2) == "17" || result.Substring(0, 2) == "18" ||
                 result.Substring(0, 2) == "19")
            {
                // Prefixes 10–19, e.g. "134...", select wx_qr_a with empty version, goods_tag and
                // details fields.
                type = "wx_qr_a";
                map = "{\"auth_code\":\"" + result + "\",\"version\":\"\",\"goods_tag\":\"\",\"details\":\"\"}";
            }
            else
            {
                // Any other prefix falls back to the b2c channel with a fixed bank_code and does
                // not send the scanned code at all.
                type = "b2c";
                map = "{\"bank_code\":\"496\"}";
            }

            // All values are strings, which CreateSign relies on because it casts each value to
            // string.
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("service", "pay_service");
            parameter.Add("partner", partner);
            parameter.Add("subpartner", subpartner);
            parameter.Add("out_trade_no", out_trade_no);
            parameter.Add("subject", "扫码支付");
            parameter.Add("show_url", "http://www.tf.cn/");
            parameter.Add("body", "商品描述");
            // The amount is sent as SaleMoney's default ToString text; no formatting or unit
            // conversion happens here.
            parameter.Add("total_fee", _auo_param.SaleMoney.ToString());
            parameter.Add("fee_type", "1");
            parameter.Add("spbill_create_ip", "127.0.0.1");
            parameter.Add("remark", _auo_param.CashNo + "--" + _auo_param.OperNo);//备注信息
            //////失败通知返回
            parameter.Add("notify_url", "http://203.0.113.32:8080/epaygate/OwnNotifyUrlServlet.htm");
            //前台通知地址
            parameter.Add("return_url", "http://localhost:7002/");
            parameter.Add("trans_channel", type);
            ////微信支付宝，系统自动选择支付方式-----主扫
            parameter.Add("map", map);
            // Signed before "sign" is added; CreateSign would skip a "sign" key anyway.
            string sign = CreateSign(privatekey, parameter);
            parameter.Add("sign", sign);
            Km_Log.WriteLog("消费 签名:" + sign, "");
            // Serialised after the signature is added, so the body carries sign alongside the
            // signed fields.
            string Settle = Json.ToJson(parameter);
            Km_Log.WriteLog("消费 传入参数 ==> " + Settle, "");
           
            #region 执行查询
            try
            {
                // DoPost throws on connection or HTTP errors; the catch below turns that into
                // manual confirmation.
                string postResult = DoPost(url, Settle, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("消费 银行返回:" + postResult, "");
                JObject parseObject = JsonConvert.DeserializeObject<JObject>(postResult);
                // A reply without retCode or retMsg makes the indexer return null and ToString
                // throw, which also ends in the catch block.
                string retCode = parseObject["retCode"].ToString();
                string resultMessage = parseObject["retMsg"].ToString();
                Km_Log.WriteLog("消费 返回响应码:" + retCode + ";应答信息：" + resultMessage, "");

                #region 成功
                // "0000" only means the gateway accepted the request; trade_state then decides the
                // sale.
                if (retCode == "0000")
                {
                    // trade_state "0" is treated as paid at once, with no polling.
                    if (parseObject["trade_state"].ToString() == "0")
                    {
                        //交易成功
                        _auo_param.msg = "消费成功！";

                        #region 小票打印文件
                        var path = Km_Log.AppDir + "\\kmprintfile.txt";
                        // Same six-digit padding as the trade number, printed as the receipt's
                        // flow number.
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        // pay_order_id and out_refund_no are empty, so only the merchant order
                        // block appears on the receipt.
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "",
                                       out_trade_no, "");

                        // PrintFile is set only when the file now exists; otherwise the caller
                        // gets no receipt path.
                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        #endregion

                        // CardNo returns the generated trade number to the caller as the
                        // transaction reference.
                        _auo_param.CardNo = out_trade_no;
                        Km_Log.WriteLog("消费成功!", "");
                        return 1;
                    }
                    else if (parseObject["trade_state"].ToString() == "3" || parseObject["trade_state"].ToString() == "4")//失败或处理中
                    {
                        #region 反复查询
                        // Up to 180 queries one second apart, about three minutes blocking the
                        // calling thread. A 0 keeps looping, 1 is success, and -1 ends with the
                        // msg SearchPayState set.
                        for (int i = 1; i < 181; i++)
                        {
                            Thread.Sleep(1000);
                            // The loop counter is passed only so the query's log lines show the
                            // attempt number.
                            int Query = SearchPayState(i.ToString(), _auo_param, out_trade_no);
                            if (Query == 1)
                            {
                                _auo_param.msg = "消费成功！";

                                #region 小票打印文件
                                var path = Km_Log.AppDir + "\\kmprintfile.txt";
                                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                                WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "",
                                               out_trade_no, "");

                                if (File.Exists(path))
                                {
                                    _auo_param.PrintFile = path;
                                }
                                #endregion

                                _auo_param.CardNo = out_trade_no;
                                Km_Log.WriteLog("消费成功!", "");
                                return 1;
                            }

                            if (Query == -1)
                            {
                                // msg here is the one SearchPayState wrote.
                                return -1;
                            }
                        }

                        #endregion
                        // Reached only when all 180 queries answered 0, so the final state is
                        // still unknown.
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "");
                        string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + out_trade_no;
                        string flowno1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // CheckOrder overwrites msg in both of its branches.
                        return CheckOrder(flowno1, "消费 / SALE", out_trade_no, ErrMsg);
                    }
                    else
                    {
                        // A trade_state other than 0, 3 or 4 is a definite failure and does not
                        // poll.
                        _auo_param.msg = "消费失败：响应码:" + retCode + "描述:" + resultMessage;
                        Km_Log.WriteLog("消费失败：响应码:" + retCode + "描述:" + resultMessage, "");
                        return -1;//退出
                    }
                }
                #endregion
                else
                {
                    // A non-"0000" retCode is a definite failure and does not reach manual
                    // confirmation.
                    _auo_param.msg = "消费失败：响应码:" + retCode + "描述:" + resultMessage;
                    Km_Log.WriteLog("消费失败：响应码:" + retCode + "描述:" + resultMessage, "");
                    return -1;//退出
                }
            }
            catch (Exception ex)
            {
                // Any exception here, including parse errors, leaves the sale's outcome unknown,
                // so it goes to CheckOrder like exhausted polling. The msg set below is then
                // replaced by CheckOrder's own.
                string ErrMsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg, "");
                _auo_param.msg = "提示:" + ErrMsg;
                string flowno2 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flowno2, "消费 / SALE", out_trade_no, "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + out_trade_no);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Returns 1 when the order's trade_state is 0, 0 for 3 or 4 (keep polling), and -1 with
        /// msg set for anything else. Settings are re-read from the ini on every call.
        /// </summary>
        private int SearchPayState(string step, Km_UnionPayParm auo_param, string out_trade_no)
        {
            // Callers pass the same object already held, so this reassignment keeps _auo_param
            // unchanged.
            _auo_param = auo_param;
            #region 执行查询
            #region 读取设置

            //读取设置
            string url = Ini.ReadString("UNIONPAY", "url", "");
            string partner = Ini.ReadString("UNIONPAY", "partner", "");
            string subpartner = Ini.ReadString("UNIONPAY", "subpartner", "");
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // Same base-url rule as the sale: the base must end with a slash.
            url += "tianfupay/query/queryOrder";
            Km_Log.WriteLog("地址 ==> " + url, "");
            #endregion
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            // Only these four fields are signed and sent; the order is identified solely by
            // out_trade_no.
            parameter.Add("service", "query_order_service");
            parameter.Add("partner", partner);
            parameter.Add("subpartner", subpartner);
            parameter.Add("out_trade_no", out_trade_no);
            string sign = CreateSign(privatekey, parameter);

            parameter.Add("sign", sign);
            Km_Log.WriteLog("第" + step + "次查询 签名:" + sign, "");
            string Settle = Json.ToJson(parameter);
            Km_Log.WriteLog("第" + step + "次查询 传入参数 ==> " + Settle, "");





            #region 执行查询
            try
            {
                string postResult = DoPost(url, Settle, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("第" + step + "次查询 银行返回:" + postResult, "");
                JObject parseObject = JsonConvert.DeserializeObject<JObject>(postResult);
                string retCode = parseObject["retCode"].ToString();
                string resultMessage = parseObject["retMsg"].ToString();
                Km_Log.WriteLog("第" + step + "次查询 返回响应码:" + retCode + ";应答信息：" + resultMessage, "");

                #region 成功
                if (retCode == "0000")
                {
                    if (parseObject["trade_state"].ToString() == "0")
                    {//存在交易信息
                        return 1;
                    }
                    else if (parseObject["trade_state"].ToString() == "3" || parseObject["trade_state"].ToString() == "4")//失败或处理中
                    {
                        // 0 tells the caller's loop to wait and query again.
                        return 0;
                    }
                    else
                    {
                        // An unexpected trade_state stops polling at once.
                        _auo_param.msg = "第" + step + "次查询：响应码:" + retCode + "描述:" + resultMessage;
                        Km_Log.WriteLog("第" + step + "次查询：响应码:" + retCode + "描述:" + resultMessage, "");
                        return -1;//退出
                    }
                }
                #endregion
                else
                {
                    _auo_param.msg = "第" + step + "次查询：响应码:" + retCode + "描述:" + resultMessage;
                    Km_Log.WriteLog("第" + step + "次查询：响应码:" + retCode + "描述:" + resultMessage, "");
                    return -1;//退出
                }
            }
            catch (Exception ex)
            {
                // Unlike the sale's own catch, an exception during a query returns -1. A single
                // failed poll therefore ends the loop with failure rather than manual
                // confirmation.
                string ErrMsg = "第" + step + "次查询返回 数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg,"");
                _auo_param.msg = "提示:" + ErrMsg;
                return -1;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Refund: the cashier enters the original sale's trade number, and a freshly generated
        /// number becomes the refund reference.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            #region MyRegion

            // Same licence gate as the sale, also outside any try block.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            #endregion MyRegion
            #region 读取设置
                string orderno, pay_fee, out_trade_no, moblie_msg, divfee;
            string url = Ini.ReadString("UNIONPAY", "url", "");
            string partner = Ini.ReadString("UNIONPAY", "partner", "");
            string subpartner = Ini.ReadString("UNIONPAY", "subpartner", "");
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            url += "tianfupay/pay/frontRefund";
            Km_Log.WriteLog("地址 ==> " + url, "");
            // Generated like the sale's trade number, but here it is sent as out_refund_no.
            out_trade_no = _auo_param.CashNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") +
                  ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            //write config

            if (url == "" || partner == "")
            {
               // Same settings prompt as the sale; values read before the dialog stay in use.
               Km_UnionPayMsgInfo msg = new Km_UnionPayMsgInfo(_auo_param,IniFileStr,str_name,str_ini,"");
                msg.ShowDialog();

                if (msg.ReTurn != "")
                {
                    _auo_param.msg = msg.ReTurn;
                    return -1;
                }
            }
            #endregion


            #region 退货输入框
            // Mode "R" asks for the trade number of the sale being refunded.
            Km_UnionPaywayInfo msg1 = new Km_UnionPaywayInfo("R"); //R:退货
            msg1.ShowDialog();
            orderno = msg1.Returns.Trim();
            if (orderno == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";

                return -1;
            }


            #endregion

            #region 执行退货
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("service", "refund_service");
            parameter.Add("partner", partner);
            parameter.Add("subpartner", subpartner);
            // The entered number identifies the original order; the new number identifies this
            // refund.
            parameter.Add("out_trade_no", orderno);
            parameter.Add("out_refund_no", out_trade_no);
            parameter.Add("show_url", "http://www.tf.cn/");
            // total_fee and refund_fee are both SaleMoney, so each request asks for the full
            // amount passed in.
            parameter.Add("total_fee", _auo_param.SaleMoney.ToString());
            parameter.Add("refund_fee", _auo_param.SaleMoney.ToString());
            parameter.Add("refund_reason", "就想退货");
            string sign = CreateSign(privatekey, parameter);
            
            parameter.Add("sign", sign);
            Km_Log.WriteLog("退货 签名:" + sign, "");
            string Settle = Json.ToJson(parameter);
            Km_Log.WriteLog("退货 传入参数 ==> " + Settle, "");

            #region 授权
            try
            {
                string postResult = DoPost(url, Settle, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("退货 银行返回:" + postResult, "");
                JObject parseObject = JsonConvert.DeserializeObject<JObject>(postResult);
                string retCode = parseObject["retCode"].ToString();
                string resultMessage = parseObject["retMsg"].ToString();
                Km_Log.WriteLog("退货 返回响应码:" + retCode + ";应答信息：" + resultMessage, "");

                #region 成功
                if (retCode == "0000")
                {
                    // refund_status "0" is success.
                    if (parseObject["refund_status"].ToString() == "0")
                    {
                        //交易成功
                        _auo_param.msg = "退货成功！";

                        #region 小票打印文件
                        var path = Km_Log.AppDir + "\\kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        // Only the refund number is printed; the merchant order block is left out.
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                                       "退货 / REFUND", "", "", out_trade_no);

                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        #endregion

                        // On refund, CardNo carries the refund number, not the original order
                        // number.
                        _auo_param.CardNo = out_trade_no;
                        Km_Log.WriteLog("退货成功!", "");
                        return 1;
                    }
                    else if (parseObject["refund_status"].ToString() == "3")//失败或处理中
                    {
                        #region 反复查询
                        for (int i = 1; i < 181; i++)
                        {
                            Thread.Sleep(1000);
                            // Polls the original order through the same query the sale uses. The
                            // order's trade_state of 0 is read as refund success.
                            int Query = SearchPayState(i.ToString(), _auo_param, orderno);
                            if (Query == 1)
                            {
                                _auo_param.msg = "退货成功！";

                                #region 小票打印文件
                                var path = Km_Log.AppDir + "\\kmprintfile.txt";
                                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                                WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                                               "退货 / REFUND", "", "",out_trade_no);

                                if (File.Exists(path))
                                {
                                    _auo_param.PrintFile = path;
                                }
                                #endregion

                                _auo_param.CardNo = out_trade_no;
                                Km_Log.WriteLog("退货成功!", "");
                                return 1;
                            }

                            if (Query == -1)
                            {
                                return -1;
                            }
                        }

                        #endregion
                        // Reached after 180 zero answers; the cashier decides.
                        Km_Log.WriteLog("UnionPay_Return 退货返回状态异常！即将走人工确认", "");
                        string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + out_trade_no;
                        string flowno1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(flowno1, "退货 / REFUND", out_trade_no, ErrMsg);
                    }
                    else
                    {
                        _auo_param.msg = "退货失败：响应码:" + retCode + "描述:" + resultMessage;
                        Km_Log.WriteLog("退货失败：响应码:" + retCode + "描述:" + resultMessage, "");
                        return -1;//退出
                    }
                }
                #endregion
                else
                {
                    _auo_param.msg = "退货失败：响应码:" + retCode + "描述:" + resultMessage;
                    Km_Log.WriteLog("退货失败：响应码:" + retCode + "描述:" + resultMessage, "");
                    return -1;//退出
                }
            }
            catch (Exception ex)
            {
                // Unlike the sale, an exception during the refund returns -1 directly without
                // manual confirmation.
                string ErrMsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(ErrMsg, "");
                _auo_param.msg = "提示:" + ErrMsg;
                return -1;
            }
            #endregion

            #endregion
        }



        #region 签名
        /// <summary>
        /// Builds the MD5 signature. ArrayList.Sort uses the default culture comparer. The query's
        /// keys sort to out_trade_no, partner, service, subpartner, giving
        /// "out_trade_no=X&amp;partner=P&amp;service=query_order_service&amp;subpartner=S",
        /// followed directly by the key, then hashed and upper-cased.
        /// </summary>
        private string CreateSign(string privatekey, IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();

            //所有参数按照字母先后顺序排序
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();

            //遍历parameter并以键值对的形式进行字符串拼接
            foreach (string k in akeys)
            {
                // The cast throws InvalidCastException for a non-string value, which is why
                // callers add only strings.
                string v = (string)parameter[k];
                // Empty values and any "sign" or "key" entries are left out of the signed string.
                if (v != null && "".CompareTo(v) != 0
                    && "sign".CompareTo(k) != 0 && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }

            //拼接好字符串后再拼接密钥
            string params_str = sb.ToString().TrimEnd(new char[] { '&' }) + privatekey;

            // Only the string without the key is logged.
            Km_Log.WriteLog("签名前字符串：" + sb.ToString().TrimEnd(new char[] { '&' }), "");
            //MD5加密并转为大写
            return MD5Util.GetMD5(params_str, "utf-8").ToUpper();
        }
        #endregion

        #region 发送HTTP请求
        /// <summary>
        /// Posts postData as UTF-8 and returns the whole response body as text. ServicePointManager
        /// settings changed here apply to the whole process, not just this request.
        /// </summary>
        public string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                HttpWebRequest httpWebRequest = null;

                ServicePointManager.Expect100Continue = true;
                // Limits the process to TLS 1.0, 1.1 and 1.2 for later requests as well.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    httpWebRequest.ProtocolVersion = HttpVersion.Version11;
                    httpWebRequest.KeepAlive = false;
                    // For https only: turns on revocation checking, raises the connection limit to
                    // 100 and turns off Expect: 100-continue, overriding the true set above.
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

                // The body is always UTF-8 regardless of the charset in contentType.
                byte[] queryChargeStringData = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(queryChargeStringData, 0, queryChargeStringData.Length);
                    stream.Close();
                }
                string res = "";
                // GetResponse throws WebException for error statuses, so error bodies are not
                // returned; the exception goes to the catch below.
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        res = sr.ReadToEnd();
                    }
                }
                httpWebRequest.Abort();
                return res;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("TFYH.DoPost:" + ex.Message);
                // Rethrown after logging so each caller's catch decides between -1 and manual
                // confirmation.
                throw ex;
            }
        }
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
        #endregion


        #region 生成小票打印文件
        /// <summary>
        /// Overwrites the receipt at path with fixed lines plus each optional order block whose
        /// argument is not "".
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,
                                   string pay_order_id, string out_trade_no, string out_refund_no)
        {
            StringBuilder printmsg = new StringBuilder();
            printmsg.Append("           POS签购单           \r\n");
            printmsg.Append("-------------------------------\r\n");
            printmsg.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            printmsg.Append("日期时间: " + datetime + "\r\n");
            printmsg.Append("金额: RMB " + money + "\r\n");
            printmsg.Append("交易类型: " + trade_type + "\r\n");
            if (pay_order_id != "")
            {
                printmsg.Append("平台订单号：\r\n");
                printmsg.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                printmsg.Append("商户订单号：\r\n");
                printmsg.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                printmsg.Append("退款订单号：\r\n");
                printmsg.Append(out_refund_no + "\r\n");
            }
            printmsg.Append("-------------------------------\r\n");
            printmsg.Append("            仅供参考             \r\n");

            // Encoded with Encoding.Default, unlike the UTF-8 used for the gateway, so the file
            // follows the system default encoding.
            byte[] data = Encoding.Default.GetBytes(printmsg.ToString());
            // FileMode.Create truncates any receipt left by an earlier transaction.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }
        #endregion

        #region 检查交易状态
        /// <summary>
        /// Asks the cashier to confirm an unknown result. Returns 1 with a receipt when confirmed,
        /// otherwise -1, and sets msg either way.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            FrmEndOrderByCasher ftm_checkorder = new FrmEndOrderByCasher(ErrMsg);
            ftm_checkorder.ShowDialog();
            if (ftm_checkorder.Union_Result)
            {
                //判断交易成功
                string path = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                // order_no prints as the flow number. out_trade_no always goes under the merchant
                // order heading, even when a refund's number is passed.
                WritePrintFile(path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(),
                               trade_type, "", out_trade_no, "");
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                // CardNo gets a fixed prefix plus the order number typed in the dialog, not the
                // gateway's trade number.
                _auo_param.CardNo = "人工确认" + ftm_checkorder.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        #endregion

    }
}

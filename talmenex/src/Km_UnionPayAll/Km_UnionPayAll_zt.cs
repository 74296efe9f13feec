/*
 * Runs scanned-code sales and refunds against a payment gateway that takes XML posts, each signed
 * with an MD5 digest of its sorted parameters plus a private key read from kmjxc.ini.
 * UnionPay_Sale checks the merchant settings, opening a settings dialog when they are blank, and
 * asks the cashier for a scanned authorisation code. It posts a micropay request and, when the
 * answer is neither success nor a final failure, polls the query service up to 20 times before
 * reversing the order through OrderCancel. UnionPay_Return asks for the original platform order
 * number and posts a full refund. Both report through the msg field of the caller's parameter
 * object, return 1 or -1, and on success write a receipt text file with WritePrintFile whose path
 * goes back in PrintFile. OrderCancel reads postUrl, so it relies on an earlier UnionPay_Sale or
 * UnionPay_Return call on the same instance having set it.
 */
using System;
using talmenex.Helper;
using System.Text;
using System.IO;
using System.Xml;            
using System.Data;
using System.Windows.Forms;
using talmenex.Km_UnionPayAll;
using Microsoft.Win32;
using Newtonsoft.Json.Utilities;
using System.Collections;
using System.Collections.Generic;

  
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Keeps per-transaction state in instance fields (_auo_param, PRIVATE_KEY, postUrl), so one
    /// instance should carry one transaction at a time.
    /// </summary>
    public class Km_UnionPayzt : Km_UnionPayClass
    {
        /// <summary>
        /// Each public entry point overwrites this with the parameter object it was given, and
        /// results are written back into that same object.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Handed to the settings dialog, so the dialog works on the same file that Ini reads. Both
        /// paths are fixed from the working directory at construction time.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Read again from the ini file at the start of every sale, refund and cancel, so a key
        /// edited in the file takes effect on the next call.
        /// </summary>
        string PRIVATE_KEY;
        /// <summary>
        /// Set by UnionPay_Sale and UnionPay_Return before any request is made; OrderCancel and the
        /// polling loop reuse it.
        /// </summary>
        string postUrl;

        public Km_UnionPayzt()
        {
            // These are parallel arrays of display labels and ini keys, matched by index. They are
            // passed to Km_UnionPayMsgInfo so it can prompt for mch_id and PRIVATE_KEY.
            str_name = new string[] { "商户号", "私钥"};
            str_ini = new string[] { "mch_id", "PRIVATE_KEY" };
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // MobilePay is parsed before the try block, so a non-numeric value throws to the
            // caller rather than producing a message. Values below 2 refuse the sale.
            if (Int32.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }

            postUrl = "https://qra.95516.com/pay/gateway";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            string auth_code, body, cashier;//分别为授权码，商品描述,为请求方标识
            cashier = Ini.ReadString("UNIONPAY", "mch_id", "");//讯联商户号
            // The terminal IP is taken from the MERCHANTID key and falls back to the loopback
            // address when that key is missing.
            string mch_create_ip = Ini.ReadString("UNIONPAY", "MERCHANTID", "127.0.0.1"); //终端IP
            // The merchant order number is generated once, before any request. The same value is
            // sent with the sale, every status query and the reversal, so all of them refer to one
            // order.
            string out_trade_no = NewPayOrderNo(0);

            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // When either setting is blank, the settings dialog is shown. A non-empty ReTurn means
            // the cashier backed out, and its text becomes the message. Otherwise both values are
            // read again from the ini file.
            if (cashier == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo km_unionpayform = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");

                km_unionpayform.ShowDialog();

                if (km_unionpayform.ReTurn != "")
                {
                    _auo_param.msg = km_unionpayform.ReTurn;
                    return -1;
                }
                cashier = Ini.ReadString("UNIONPAY", "mch_id", "");
                PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            }

            // This dialog collects the scanned authorisation code. An empty Returns is treated as
            // a cancelled sale.
            Km_UnionPaywayInfo km_unionpayform2 = new Km_UnionPaywayInfo("W");

            km_unionpayform2.ShowDialog();
            auth_code = km_unionpayform2.Returns;
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            // Every value here must be a string, because createSign casts each value to string
            // when it builds the signature.
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("service", "unified.trade.micropay");
            parms.Add("version", "2.0");
            parms.Add("mch_id", cashier);
            parms.Add("out_trade_no", out_trade_no);
            parms.Add("body", "商品描述");
            // The amount is sent in cents: a SaleMoney of 25.5 becomes "2550".
            parms.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            parms.Add("mch_create_ip", mch_create_ip);
            parms.Add("auth_code", auth_code.Trim());
            parms.Add("nonce_str", Utils.random());
            // createSign adds a "sign" entry to parms, so it has to run after every other key is
            // added and before the dictionary is serialised to XML.
            createSign(PRIVATE_KEY, parms);
            Km_Log.WriteLog("加签 ==> " + parms["sign"], "", null);
            String xmlString = Utils.toXml(parms);
            Km_Log.WriteLog("消费 传入xml：" + xmlString, "", null);

            String filepath = Km_Log.AppDir + "\\ kmprintfile.txt";
            // Keeps the last six characters of FlowNo, left-padded with zeros: "42" becomes
            // "000042" and "1234567" becomes "234567".
            string strflowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            try
            {
                int i = 0;
                RequestHelper reqHelper = new RequestHelper();
                String res = reqHelper.SendDataByPost(postUrl, xmlString, "application/xml", "application/xml");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + res, "", null);

                // XMLDeserialize returns "" for a missing tag, so an absent status or result_code
                // never equals "0" and falls through to the later branches.
                String status = XMLDeserialize(res, "/xml/status");
                String result_code = XMLDeserialize(res, "/xml/result_code");
                String err_code = XMLDeserialize(res, "/xml/err_code");
                String err_msg = XMLDeserialize(res, "/xml/err_msg");
                String need_query = XMLDeserialize(res, "/xml/need_query");
                string total_fee = XMLDeserialize(res, "/xml/total_fee");
                string trade_type = XMLDeserialize(res, "/xml/trade_type");
                string transaction_id = XMLDeserialize(res, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + result_code, "", null);

                // Success needs both status and result_code to be "0". The gateway's total_fee, in
                // cents, then replaces SaleMoney: "2550" gives 25.5.
                if (status == "0" && result_code == "0")
                {
                    _auo_param.msg = "消费成功！";
                    if (total_fee != "")
                    {
                        _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100.0;
                    }

                    WritePrintFile(filepath, strflowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                    if (File.Exists(filepath))
                    {
                        _auo_param.PrintFile = filepath;
                    }
                    Km_Log.WriteLog("消费成功!", "", null);
                    return 1;
                }
                else if (need_query == "N")
                {
                    _auo_param.msg = "消费失败！" + err_code + "错误描述:" + err_msg;
                    Km_Log.WriteLog("消费失败！" + err_code + "错误描述:" + err_msg, "", null);
                    return -1;
                }
                else
                {
                    // This branch is reached for any other need_query value, including an empty
                    // one. The outcome is unknown, so the order is polled.
                    string status_paychk = "", result_code_paychk = "", err_code_paychk = "", err_msg_paychk = "", trade_state = "";
                    Km_Log.WriteLog(status + ";result_code=" + result_code+";need_query=" + need_query, "", null);

                    i = 1;
                    int Sleep_time = 1000;
                    // The sleep before each query grows with the pass number: passes 1–3 wait 1 s,
                    // 4–9 wait 2 s, 10–14 wait 3 s, 15–17 wait 4 s and 18–20 wait 2 s. That is 48
                    // s of sleeping across 20 queries, during which the calling thread is blocked.
                    for (; i < 21; i++)
                    {

                        if (i >0 && i < 4)

                        {
                            Sleep_time = 1000;
                        }
                        else if (i >=4 && i < 10)
                        {
                            Sleep_time = 2000;
                        }
                        else if (i >= 10 && i < 15)
                        {
                            Sleep_time = 3000;
                        }
                        else if (i >= 15 && i < 18)
                        {
                            Sleep_time = 4000;
                        }
                        else if (i >= 18 && i < 21)
                        {
                            Sleep_time = 2000;
                        }

                        System.Threading.Thread.Sleep(Sleep_time);//停留时间

                        // A fresh dictionary is built on every pass, so each query gets its own
                        // nonce and a sign computed once. transaction_id comes from the first
                        // reply and may be "". createSign leaves empty values out of the
                        // signature.
                        Dictionary<string, object> parmsChk = new Dictionary<string, object>();
                        parmsChk.Add("service", "unified.trade.query");
                        parmsChk.Add("version", "2.0");
                        parmsChk.Add("mch_id", cashier);
                        parmsChk.Add("out_trade_no", out_trade_no);
                        parmsChk.Add("transaction_id", transaction_id);
                        parmsChk.Add("nonce_str", Utils.random());

                        Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
                        createSign(PRIVATE_KEY, parmsChk);
                        Km_Log.WriteLog("加签 ==> " + parmsChk["sign"], "", null);
                        String xmlStringChk = Utils.toXml(parmsChk);
                        Km_Log.WriteLog("第" + i.ToString() + "次间隔" + Sleep_time.ToString() + "查询传入xml参数：" + xmlStringChk, "", null);

                        RequestHelper reqHelperchk = new RequestHelper();
                        String reschk = reqHelperchk.SendDataByPost(postUrl, xmlStringChk, "application/xml", "application/xml");
                        Km_Log.WriteLog("第" + i.ToString() + "次间隔" + Sleep_time.ToString() + "查询返回信息 =====>：" + reschk, "", null);

                        status_paychk = XMLDeserialize(reschk, "/xml/status");
                        result_code_paychk = XMLDeserialize(reschk, "/xml/result_code");
                        err_code_paychk = XMLDeserialize(reschk, "/xml/err_code");
                        err_msg_paychk = XMLDeserialize(reschk, "/xml/err_msg");
                        trade_state = XMLDeserialize(reschk, "/xml/trade_state");
                        string trade_state_desc = XMLDeserialize(reschk, "/xml/trade_state_desc");
                        total_fee = XMLDeserialize(reschk, "/xml/total_fee");

                        Km_Log.WriteLog("第" + i.ToString() + "次间隔" + Sleep_time.ToString() + "返回码解析结果：status=" + status_paychk + ";result_code=" + result_code_paychk + ";trade_state=" + trade_state, "", null);

                        // A query counts as success only when trade_state is also SUCCESS. status
                        // and result_code both being "0" is not enough.
                        if (status_paychk == "0" && result_code_paychk == "0" && trade_state == "SUCCESS")
                        {
                            _auo_param.msg = "消费成功！";
                            if (total_fee != "")
                            {
                                _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100.0;
                            }
                            WritePrintFile(filepath, strflowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                            if (File.Exists(filepath))
                            {
                                _auo_param.PrintFile = filepath;
                            }
                            Km_Log.WriteLog("消费成功!", "", null);
                            return 1;
                        }
                        else if (status_paychk == "0" && result_code_paychk != "0")
                        {
                            if (err_code_paychk != "04" && err_code_paychk != "06" && err_code_paychk != "00")
                            {
                                _auo_param.msg = "消费失败！" + err_code_paychk + "错误描述:" + err_msg_paychk;
                                Km_Log.WriteLog("消费失败！" + err_code_paychk + "错误描述:" + err_msg_paychk, "", null);
                                return -1;
                            }
                            else if (i == 16 && trade_state != "SUCCESS")
                            {
                                Km_UnionPayInfo km_unionpayChkFrom = new Km_UnionPayInfo("消费失败或超时，是否取消支付订单？");
                                km_unionpayChkFrom.ShowDialog();
                                if (km_unionpayChkFrom.Returns == "确定")
                                {
                                    Km_Log.WriteLog("撤销订单:" + out_trade_no, "", null);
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
                            }
                        }                        
                    }

                    // After 20 passes without a decision, the order is reversed and the sale
                    // fails. The message uses the fields of the last query, and the result of
                    // OrderCancel is not checked.
                    Km_Log.WriteLog("撤销订单:" + out_trade_no, "", null);
                    OrderCancel(out_trade_no);
                    _auo_param.msg = "消费查询后失败！" + err_code_paychk + "错误描述:" + err_msg_paychk + ";交易状态:" + trade_state;                    
                    Km_Log.WriteLog("消费查询后失败！" + err_code_paychk + "错误描述:" + err_msg_paychk + ";交易状态:" + trade_state, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
         
        }

        /// <summary>
        /// 自动取消订单
        /// </summary>
        /// <param name="out_trade_no"></param>
        /// <returns></returns>
        public int OrderCancel(string out_trade_no)
        {
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string cashier;//为请求方标识
            cashier = Ini.ReadString("UNIONPAY", "mch_id", "");//讯联商户号

            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("service", "unified.micropay.reverse");
            parms.Add("version", "2.0");
            parms.Add("mch_id", cashier);
            parms.Add("out_trade_no", out_trade_no);
            parms.Add("nonce_str", Utils.random());

            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            createSign(PRIVATE_KEY, parms);
            Km_Log.WriteLog("加签 ==> " + parms["sign"], "", null);
            String xmlString = Utils.toXml(parms);
            Km_Log.WriteLog("取消订单 传入kml：" + xmlString, "", null);

            try
            {
                RequestHelper reqHelper = new RequestHelper();
                String res = reqHelper.SendDataByPost(postUrl, xmlString, "application/json", "application/json");
                Km_Log.WriteLog("取消订单 银行返回=====>：" + res, "", null);

                string status = XMLDeserialize(res, "/xml/status");
                String result_code = XMLDeserialize(res, "/xml/result_code");
                String err_code = XMLDeserialize(res, "/xml/err_code");
                String err_msg = XMLDeserialize(res, "/xml/err_msg");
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
            catch (Exception ex)
            {
                string str = "取消订单返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                return -1;
            }
        }

        /// <summary>
        /// Refunds the full SaleMoney of an earlier sale, found by its platform order number. It
        /// uses one request and no status polling, and returns 1 on success and -1 otherwise.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (Int32.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }

            postUrl = "https://qra.95516.com/pay/gateway";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            string cashier = Ini.ReadString("UNIONPAY", "mch_id", "");//讯联商户号
            string out_refund_no = NewPayOrderNo(0);

            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // A non-empty ReTurn from the settings dialog aborts the refund with that text as the
            // message.
            if (cashier == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo km_unionpayform = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");

                km_unionpayform.ShowDialog();

                if (km_unionpayform.ReTurn != "")
                {
                    _auo_param.msg = km_unionpayform.ReTurn;
                    return -1;
                }
            }

            // RetType is "退货" only while the order-number dialog is open and is cleared right
            // after, so later code does not see it. An empty Returns means the cashier cancelled.
            _auo_param.RetType = "退货";
            string OrgSerialNo;
            Km_UnionRetMemoBankForm_new km_unionretmemobankform = new Km_UnionRetMemoBankForm_new(_auo_param, "平台订单号_32/");
            km_unionretmemobankform.ShowDialog();
            _auo_param.RetType = "";
            if (km_unionretmemobankform.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            OrgSerialNo = km_unionretmemobankform.OrgSerialNo;

            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("service", "unified.trade.refund");
            parms.Add("version", "2.0");
            parms.Add("mch_id", cashier);
            parms.Add("transaction_id", OrgSerialNo);
            parms.Add("out_refund_no", out_refund_no);
            // total_fee and refund_fee are the same value, so the whole amount is refunded: 25.5
            // sends "2550" for both.
            parms.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            parms.Add("refund_fee", (_auo_param.SaleMoney * 100).ToString());
            // The merchant number is also sent as the operator id.
            parms.Add("op_user_id", cashier);
            parms.Add("nonce_str", Utils.random());
            createSign(PRIVATE_KEY, parms);
            Km_Log.WriteLog("加签 ==> " + parms["sign"], "", null);
            String xmlString = Utils.toXml(parms);
            Km_Log.WriteLog("退货 传入xml：" + xmlString, "", null);
            try
            {
                RequestHelper reqHelper = new RequestHelper();
                String res = reqHelper.SendDataByPost(postUrl, xmlString, "application/xml", "application/xml");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + res, "", null);
                String status = XMLDeserialize(res, "/xml/status");
                String result_code = XMLDeserialize(res, "/xml/result_code");
                String err_code = XMLDeserialize(res, "/xml/err_code");
                String need_query = XMLDeserialize(res, "/xml/need_query");
                String refund_fee = XMLDeserialize(res, "/xml/refund_fee");
                String trade_type = XMLDeserialize(res, "/xml/trade_type");
                string transaction_id = XMLDeserialize(res, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + result_code, "", null);

                // A non-"0" status is reported with the status value. A "0" status with a non-"0"
                // result_code is reported as a business failure with result_code and err_code.
                if (status == "0")
                {
                    if (result_code == "0")
                    {
                        string filepath = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string strflowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The refund receipt passes no transaction id, so it has no platform order
                        // lines.
                        WritePrintFile(filepath, strflowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN",  "", "", "");
                        if (File.Exists(filepath))
                        {
                            _auo_param.PrintFile = filepath;
                        }
                        _auo_param.msg = "退款成功！" ;
                        Km_Log.WriteLog("退款成功", "", null);
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "退货失败！业务结果:" + result_code + ";错误码：" + err_code;
                        Km_Log.WriteLog("退货失败！业务结果:" + result_code + ";错误码：" + err_code, "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "退货失败！交易状态：" + status;
                    Km_Log.WriteLog("退货失败！交易状态："+status, "", null);
                    return -1;
                }
                
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 生成打印小票文件txt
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
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id,string OrderNo,string bankOrderNo)      
        {
            StringBuilder info = new StringBuilder();
            info.Append("           POS签购单           \r\n");
            info.Append("-------------------------------\r\n");
            info.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            info.Append("日期时间: " + datetime + "\r\n");
            info.Append("金额: RMB " + money + "\r\n");
            info.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id != "")
            {
                info.Append("平台订单号："+transaction_id.Substring(0, 15) + "\r\n");
                info.Append(transaction_id.Substring(15, 17) + "\r\n");
            }
            if (OrderNo != "")
            {
                info.Append("聚合订单号："+OrderNo + "\r\n");
            }
            if (bankOrderNo != "")
            {
                info.Append("银行订单号："+bankOrderNo + "\r\n");
            }
            info.Append("-------------------------------\r\n");
            info.Append("            仅供参考             \r\n");

            //将文本内容放到字节数组中  
            byte[] buffer = System.Text.Encoding.Default.GetBytes(info.ToString());  
            // FileMode.Create truncates any existing file, so only the latest receipt remains at
            // this path.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);  
            fs.Write(buffer, 0, buffer.Length);   
            fs.Close();  
        }

        //解析报文
        public string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            string XMLSchemaInfo = "";
            XmlDocument xmlParam = new XmlDocument();
            // With no resolver, external entities and DTDs in the reply are not fetched.
            xmlParam.XmlResolver = null;
            xmlParam.LoadXml(xml);
            string chiefComplaintTag = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);

            // A value is taken only when the text from UnionPay_Xsubs occurs in the raw reply
            // after its first character and the XPath selects a node.
            if (xml.IndexOf(chiefComplaintTag) > 0 && xmlParam.SelectSingleNode(xpathChiefComplaint) != null)
            {
                XMLSchemaInfo = xmlParam.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            return XMLSchemaInfo;
        }

        /// <summary>
        /// Builds "k1=v1&amp;k2=v2&amp;...&amp;key=privatekey" from the keys in sorted order and
        /// stores the uppercase MD5 hex as "sign". For example, keys mch_id, nonce_str,
        /// out_trade_no, service and version are appended in that order, followed by key.
        /// </summary>
        private static void createSign(String privatekey, IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();

            // The keys are copied into a list so they can be sorted while the dictionary itself
            // stays unchanged until the final Add.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();

            foreach (string k in akeys)
            {
                // The cast throws InvalidCastException on a non-string value. Null and empty
                // values, and any existing "sign" or "key" entries, are left out of the string.
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0
                        && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }

            sb.Append("key=" + privatekey);
            string sign = MD5Util.GetMD5(sb.ToString(), "utf-8").ToUpper();
            // Add throws ArgumentException if "sign" is already present, so each dictionary can be
            // signed only once.
            parameter.Add("sign", sign);
        }
    }

    public class MD5Util
    {
        public MD5Util()
        {
        }
        /// <summary>
        /// Returns the MD5 of the string as 32 uppercase hex characters. If GetEncoding rejects the
        /// charset name, the string is encoded as GB2312 instead and the exception is written to
        /// the console.
        /// </summary>
        public static string GetMD5(string encypStr, string charset)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider m5 = new
            System.Security.Cryptography.MD5CryptoServiceProvider();

            //创建md5对象
            byte[] inputBye;
            byte[] outputBye;

            try
            {
                inputBye = System.Text.Encoding.GetEncoding(charset).GetBytes(encypStr);
            }
            catch (System.Exception ex)
            {
                inputBye = System.Text.Encoding.GetEncoding("GB2312").GetBytes(encypStr);
                Console.WriteLine(ex);
            }
            outputBye = m5.ComputeHash(inputBye);

            // BitConverter gives pairs like "AB-CD", and removing the dashes leaves one unbroken
            // hex string.
            return System.BitConverter.ToString(outputBye).Replace("-", "").ToUpper();
        }
    }
}

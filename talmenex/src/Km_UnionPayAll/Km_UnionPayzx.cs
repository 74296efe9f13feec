/*
 * Implements sale, refund and order reversal against a payment gateway that exchanges XML over
 * HTTP POST, reading its URL, merchant number and key from the UNIONPAY section of an INI file. A
 * sale asks the cashier for a scanned payment code, signs the request with a certificate file, and
 * posts it. If the gateway asks for a status check, it polls a query service up to 16 times and
 * can then offer to reverse the order. Refund, query and reversal are signed instead with the INI
 * private key through createSign. Every outcome is written back into the shared parameter object:
 * its msg, SaleMoney and PrintFile, plus a return code of 1 for success and -1 otherwise.
 */
using System;
using talmenex.Helper;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using talmenex;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the sale and refund entry points of Km_UnionPayClass. The fields hold per-call
    /// state, so one instance should serve one transaction at a time.
    /// </summary>
    class Km_UnionPayzx : Km_UnionPayClass
    {
        /// <summary>
        /// Resolved against the process's current directory rather than the executable's folder, so
        /// the INI that is found depends on the working directory at startup.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private  Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// Set at the start of each public transaction. Results reach the caller only through this
        /// object, not through the return value alone.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Parallel to iniKeys by index, and both are handed to the settings dialog. The keys match
        /// the names read below from the UNIONPAY section.
        /// </summary>
        string[] iniLabels = { "请求地址", "商户号", "私钥" };
        string[] iniKeys = { "url", "mch_id", "PRIVATE_KEY" };

        /// <summary>
        /// The certificate and its password file are used only by the sale request's CreateSign.
        /// The query, refund and reversal requests sign with PRIVATE_KEY instead.
        /// </summary>
        string privateKeyPath = @"C:/023200010000001.pfx";
        string privatePwdFile = @"C:/023200010000001.pwd";
        /// <summary>
        /// Reloaded from the INI at the start of each public operation, so a value left from an
        /// earlier call is not relied on.
        /// </summary>
        string PRIVATE_KEY;
        string postUrl;
        string privateKeyPassword = "";
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // The MobilePay check runs outside the try block, so a non-numeric value makes
            // int.Parse throw to the caller instead of returning -1.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string authNo;
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string out_trade_no;
            string mch_create_ip = Ini.ReadString("UNIONPAY", "MERCHANTID", "127.0.0.1");

            DateTime dt = System.DateTime.Now;
            // Builds a 20-character order number: a 14-digit timestamp plus the last six
            // characters of the zero-padded FlowNo. For example, FlowNo "42" becomes "00000042",
            // giving "000042", and "1234567" gives "234567".
            out_trade_no = dt.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");

            // If the dialog closes with an empty ReTurn, the sale goes on with the mch_id and
            // PRIVATE_KEY values read above. They are not read again after the dialog.
            if (mch_id == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo settingForm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                settingForm.ShowDialog();
                if (settingForm.ReTurn != "")
                {
                    _auo_param.msg = settingForm.ReTurn;
                    return -1;
                }
            }

            Km_UnionPaywayInfo wayInfo = new Km_UnionPaywayInfo("W");
            wayInfo.ShowDialog();

            // An empty Returns value from the code-entry dialog is treated as a cashier cancel.
            authNo = wayInfo.Returns;
            if (authNo == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("service", "unified.trade.micropay");
            dic.Add("mch_id", mch_id);
            dic.Add("out_trade_no", out_trade_no);
            dic.Add("body", "item");
            // The amount is sent in the smallest currency unit. For example, SaleMoney 12.5 is
            // sent as "1250".
            dic.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            dic.Add("mch_create_ip", mch_create_ip);
            dic.Add("auth_code", authNo.Trim());
            // The password file's text is used exactly as read, including any trailing whitespace
            // it contains.
            privateKeyPassword = GetFiledata(privatePwdFile);
            // Adds "sign" to dic, so it must run after every other field has been added and before
            // ToXml. Calling it a second time would make Dictionary.Add throw on the duplicate
            // key.
            CreateSign(privateKeyPath, privateKeyPassword, dic);
            Km_Log.WriteLog("加签 ==> " + dic["sign"]);


            string xml = ToXml(dic);
            // Only this sale request is wrapped in a stream root with a GBK declaration. The
            // query, refund and reversal requests use Utils.toXml as is.
            string xml_ = "<?xml version=\"1.0\" encoding=\"GBK\"?><stream>" + xml + "</stream>";
            Km_Log.WriteLog("消费 传入xml：" + xml_);

            int i;
            string return_code, result_code, err_code, err_msg, need_query, total_fee, trade_state;
            string msg = "", kmPrintFile = "", Sqluno = "";

            try
            {
                //发送数据
                i = 0;

                RequestHelper wr = new RequestHelper();

                string resultData = wr.SendDataByPost(postUrl, xml_, @"application/xml", @"application/xml");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + resultData);

                // The first response must parse as XML. Otherwise LoadXml throws and the outer
                // catch returns -1 with the exception text.
                return_code = XMLDeserialize(resultData, "/xml/return_code");
                result_code = XMLDeserialize(resultData, "/xml/result_code");
                err_code = XMLDeserialize(resultData, "/xml/err_code");
                err_msg = XMLDeserialize(resultData, "/xml/err_msg");
                need_query = XMLDeserialize(resultData, "/xml/need_query");
                total_fee = XMLDeserialize(resultData, "/xml/total_fee");
                XMLDeserialize(resultData, "/xml/trade_type");
                // trade_state actually holds the gateway's transaction_id. It is printed on the
                // receipt as the platform order number and is sent in each follow-up query.
                trade_state = XMLDeserialize(resultData, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：return_code=" + return_code + ";result_code=" + result_code);
                kmPrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                Sqluno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                // The immediate sale response succeeds on the strings "SUCCESS". The query
                // responses below succeed instead on status and result_code "0".
                if (return_code == "SUCCESS" && result_code == "SUCCESS")
                {
                    _auo_param.msg = "消费成功！";
                    if (total_fee != "")
                    {
                        // When the gateway reports total_fee, that value replaces the requested
                        // amount, converting units back. For example, "1250" becomes 12.5.
                        _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100;
                    }
                    WritePrintFile(kmPrintFile, Sqluno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", trade_state, "", "");
                    if (File.Exists(kmPrintFile))
                    {
                        _auo_param.PrintFile = kmPrintFile;
                    }

                    Km_Log.WriteLog("消费成功!");
                    return 1;
                }
                // need_query "N" is a final decline. Any other value, including an empty one,
                // falls through to the polling loop.
                if (need_query == "N")
                {
                    _auo_param.msg = "消费失败！" + err_code + "错误描述:" + err_msg;
                    Km_Log.WriteLog("消费失败！" + err_code + "错误描述:" + err_msg);
                    return -1;
                }

                string status, result_codes, err_codes = "", err_msgs = "";
                string tradeState = "";

                // Wait schedule before each query. Iterations 4, 7, 11 and 14 match no branch and
                // keep the previous delay. The result is 4×1000, 3×2000, 4×3000, 3×4000 and 2×2000
                // ms, about 38 seconds over 16 queries.
                int t = 1000;
                for (i=1;i<17;i++)
                {
                    if (i>0 &&i<4)
                    {
                        t = 1000;
                    }
                    else if (i > 4 && i < 7)
                    {
                        t = 2000;
                    }
                    else if (i > 7 && i < 11)
                    {
                        t = 3000;
                    }
                    else if (i > 11 && i < 14)
                    {
                        t = 4000;
                    }
                    else if (i > 14 && i < 18)
                    {
                        t = 2000;
                    }

                    Thread.Sleep(t);
                    Dictionary<string, object> dicSign = new Dictionary<string, object>();
                    dicSign.Add("service", "unified.trade.query");
                    dicSign.Add("version", "2.0");
                    dicSign.Add("mch_id", mch_id);
                    dicSign.Add("out_trade_no", out_trade_no);
                    dicSign.Add("transaction_id", trade_state);
                    // Each query gets a fresh nonce and a fresh signature, because the sign field
                    // covers every non-empty field.
                    dicSign.Add("nonce_str", Utils.random());
                    Km_Log.WriteLog("地址 ==> " + postUrl);
                    dicSign.Add("sign", createSign(PRIVATE_KEY, dicSign));
                    Km_Log.WriteLog("加签 ==> " + dicSign["sign"]);
                    string signxml = Utils.toXml(dicSign);
                    Km_Log.WriteLog("第" + i.ToString() + "次间隔" + t.ToString() + "查询传入xml参数：" + signxml);

                    try
                    {
                        RequestHelper wr1 = new RequestHelper();
                        string resultData1 = wr1.SendDataByPost(postUrl, signxml, @"application/xml", @"application/xml");

                        Km_Log.WriteLog("第" + i.ToString() + "次间隔" + t.ToString() + "查询返回信息 =====>：" + resultData1);
                        status = XMLDeserialize(resultData1, "/xml/status");
                        result_codes = XMLDeserialize(resultData1, "/xml/result_code");
                        err_codes = XMLDeserialize(resultData1, "/xml/err_code");
                        err_msgs = XMLDeserialize(resultData1, "/xml/err_msg");
                        tradeState = XMLDeserialize(resultData1, "/xml/trade_state");
                        XMLDeserialize(resultData1, "/xml/trade_state_desc");
                        total_fee = XMLDeserialize(resultData1, "/xml/total_fee");
                    }
                    catch (Exception ex)
                    {
                        Km_Log.WriteLog("第" + i.ToString() + "次间隔" + t.ToString() + "查询异常:" + ex.Message.ToString());
                        status = "";
                        result_codes = "";
                        tradeState = "";
                    }
                    Km_Log.WriteLog("第" + i.ToString() + "次间隔" + t.ToString() + "返回码解析结果：status=" + status + ";result_code=" + result_codes + ";trade_state=" + tradeState);

                    if (status == "0" && result_codes == "0" && tradeState == "SUCCESS")
                    {
                        _auo_param.msg = "消费成功！";
                        if (total_fee != "")
                        {
                            _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100;
                        }
                        // The receipt uses the transaction_id from the original sale response, not
                        // a value from the query.
                        WritePrintFile(kmPrintFile, Sqluno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", trade_state, "", "");
                        if (File.Exists(kmPrintFile))
                        {
                            _auo_param.PrintFile = kmPrintFile;
                        }

                        Km_Log.WriteLog("消费成功!");
                        return 1;
                    }
                    else
                    {
                        // Reached only on the last iteration. When tradeState is not SUCCESS,
                        // every branch returns here, so the message after the loop appears only if
                        // tradeState was SUCCESS while status or result_code was not "0".
                        if (i == 16 && tradeState != "SUCCESS" )
                        {
                            Km_UnionPayInfo cancelAsk = new Km_UnionPayInfo("消费失败或超时，是否取消支付订单？");
                            cancelAsk.ShowDialog();
                            if (cancelAsk.Returns == "确定")
                            {
                                Km_Log.WriteLog("撤销订单:" + out_trade_no);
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
                }
                // Reports the error fields and trade state from the last query that parsed.
                _auo_param.msg = "消费查询后失败！" + err_codes + "错误描述:" + err_msgs + ";交易状态:" + tradeState;
                Km_Log.WriteLog("消费查询后失败！" + err_codes + "错误描述:" + err_msgs + ";交易状态:" + tradeState);
                return -1;
            }
            catch (Exception e)
            {
                msg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Requests a reversal of an unpaid or pending order by its merchant order number. It
        /// rereads URL, key and merchant number from the INI, so it can be called on its own. It
        /// returns 1 only when status and result_code are both "0", and -1 on any other reply or on
        /// an exception.
        /// </summary>
        public int OrderCancel(string out_trade_no)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("service", "unified.micropay.reverse");
            dic.Add("version", "2.0");
            dic.Add("mch_id", mch_id);
            dic.Add("out_trade_no", out_trade_no);
            dic.Add("nonce_str", Utils.random());
            Km_Log.WriteLog("地址 ==> " + postUrl);
            dic.Add("sign", createSign(PRIVATE_KEY, dic));
            Km_Log.WriteLog("加签 ==> " + dic["sign"]);
            string xml = Utils.toXml(dic);


            Km_Log.WriteLog("取消订单 传入kml：" + xml);
            try
            {
                RequestHelper wr = new RequestHelper();
                
                // The XML body is sent with the application/json content-type arguments.
                string resultData = wr.SendDataByPost(postUrl, xml, @"application/json", @"application/json");

                Km_Log.WriteLog("取消订单 银行返回=====>：" + resultData);

                string status = XMLDeserialize(resultData, "/xml/status");
                string result_code = XMLDeserialize(resultData, "/xml/result_code");
                string err_code = XMLDeserialize(resultData, "/xml/err_code");
                string err_msg = XMLDeserialize(resultData, "/xml/err_msg");
                if (status == "0" && result_code == "0")
                {
                    Km_Log.WriteLog("消费失败后自动取消订单成功!");
                    return 1;
                }
                Km_Log.WriteLog("消费失败后自动取消订单失败！" + err_code + "错误描述:" + err_msg);
                return -1;

            }
            catch (Exception e)
            {
                Km_Log.WriteLog("取消订单返回数据：异常:" + e.Message.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Performs a refund. After the same license and settings checks as a sale, it asks for the
        /// original platform order number, posts a signed refund, and writes a RETURN receipt when
        /// status and result_code are both "0".
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string out_trade_no, org_trade_no;
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");

            // The refund number uses the same timestamp-plus-six-character FlowNo format as a
            // sale's out_trade_no.
            out_trade_no = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");



            if (mch_id == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo settingForm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                settingForm.ShowDialog();
                if (settingForm.ReTurn != "")
                {
                    _auo_param.msg = settingForm.ReTurn;
                    return -1;
                }
            }

            // RetType is set only while the refund dialog is open and is cleared right after, so
            // later code sees it empty.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(_auo_param, "平台订单号_28/");
            retForm.ShowDialog();
            _auo_param.RetType = "";
            if (retForm.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }

            // OrgSerialNo from the dialog is sent as transaction_id, identifying the original sale
            // by the gateway's order number.
            org_trade_no = retForm.OrgSerialNo;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("service", "unified.trade.refund");
            dic.Add("version", "2.0");
            dic.Add("mch_id", mch_id);
            dic.Add("transaction_id", org_trade_no);
            dic.Add("out_refund_no", out_trade_no);
            // total_fee and refund_fee are both derived from the entered SaleMoney, so the request
            // always asks to refund the full amount entered.
            dic.Add("total_fee", (_auo_param.SaleMoney * 100).ToString());
            dic.Add("refund_fee", (_auo_param.SaleMoney * 100).ToString());
            dic.Add("op_user_id", mch_id);
            dic.Add("nonce_str", Utils.random());
            dic.Add("sign", createSign(PRIVATE_KEY, dic));
            Km_Log.WriteLog("加签 ==> " + dic["sign"]);
            string xml = Utils.toXml(dic);
            Km_Log.WriteLog("退货 传入xml：" + xml);

            try
            {
                RequestHelper wr = new RequestHelper();
                
                string resultData = wr.SendDataByPost(postUrl, xml, @"application/xml", @"application/xml");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + resultData);

                string status = XMLDeserialize(resultData, "/xml/status");
                string result_code = XMLDeserialize(resultData, "/xml/result_code");
                string err_code = XMLDeserialize(resultData, "/xml/err_code");
                XMLDeserialize(resultData, "/xml/need_query");
                XMLDeserialize(resultData, "/xml/refund_fee");
                XMLDeserialize(resultData, "/xml/trade_type");
                org_trade_no = XMLDeserialize(resultData, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + result_code);

                // A non-"0" status is reported as a transport-level failure. Only after status "0"
                // is result_code checked for the business result.
                if (status == "0")
                {
                    if (result_code == "0")
                    {
                        string kmPrintFile;
                        string Sqluno;
                        kmPrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                        Sqluno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(kmPrintFile, Sqluno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "", "", "");
                        if (File.Exists(kmPrintFile))
                        {
                            _auo_param.PrintFile = kmPrintFile;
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
                    _auo_param.msg = "退货失败！交易状态：" + status;
                    Km_Log.WriteLog("退货失败！交易状态：" + status);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Builds a plain-text receipt and writes it to path. FileMode.Create replaces any earlier
        /// receipt. The platform, aggregate and bank order lines are included only when their
        /// arguments are non-empty. The text is encoded with Encoding.Default, the system's ANSI
        /// code page, not UTF-8.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id, string OrderNo, string bankOrderNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id != "")
            {
                sb.Append("平台订单号：" + transaction_id + "\r\n");
            }
            if (OrderNo != "")
            {
                sb.Append("聚合订单号：" + OrderNo + "\r\n");
            }
            if (bankOrderNo != "")
            {
                sb.Append("银行订单号：" + bankOrderNo + "\r\n");
            }
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");
            byte[] sbBytes = System.Text.Encoding.Default.GetBytes(sb.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(sbBytes, 0, sbBytes.Length);
            fs.Close();
        }

        #region 解析XML
        /// <summary>
        /// Returns the inner text of the node at the XPath, or "" when the value derived from the
        /// path by UnionPay_Xsubs does not occur in the raw XML after position 0. Input that is not
        /// well-formed makes LoadXml throw to the caller.
        /// </summary>
        public string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            string title = "";
            XmlDocument xml_sale = new XmlDocument();
            // With XmlResolver set to null, external entities and DTDs referenced by the response
            // are not fetched while loading.
            xml_sale.XmlResolver = null;
            xml_sale.LoadXml(xml);
            string value = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            if (xml.IndexOf(value) > 0)
            {
                title = xml_sale.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            return title;
        }
        #endregion

        #region 签名
        /// <summary>
        /// Signature used for query, refund and reversal. Keys are sorted with ArrayList's default
        /// comparer. Null or empty values and the sign and key fields are dropped, and the rest are
        /// joined as k=v with "&amp;". For example, {service=a, mch_id=1, nonce_str=x} becomes
        /// "mch_id=1&amp;nonce_str=x&amp;service=a", which is signed as UTF-8 with SHA1.
        /// </summary>
        private static string createSign(string privatekey, IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();

            foreach (string k in akeys)
            {
                // The cast requires every value to be a string; any other type throws
                // InvalidCastException. All callers here add strings.
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0 && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }

            string temp = sb.ToString().TrimEnd(new char[] { '&' });

            // RSAHelper loads keys with FromXmlString, so the INI key text has to go through
            // PayUtils.RSAPrivateKeyJava2DotNet first.
            return RSAHelper.SignData(PayUtils.RSAPrivateKeyJava2DotNet(privatekey), temp.ToString(), "SHA1");
        }

        private static string GetFiledata(string file)
        {
            return File.ReadAllText(file);
        }

        /// <summary>
        /// Signature used for the sale request. It signs the values concatenated by datasort, with
        /// no key names or separators, as GBK bytes with SHA1, and stores the Base64 result under
        /// "sign".
        /// </summary>
        public void CreateSign(string pfxFilePath, string pfxPassword, Dictionary<string, object> parameter)
        {
            string originStr = datasort(parameter);
            Km_Log.WriteLog("待签名串：" + originStr);
            // The Exportable flag is required for ExportParameters(true) below to return the
            // private key parameters.
            X509Certificate2 cer = new X509Certificate2(pfxFilePath, pfxPassword, X509KeyStorageFlags.Exportable);

            RSACryptoServiceProvider priKey = (RSACryptoServiceProvider)cer.PrivateKey;
            RSACryptoServiceProvider rsaCSP = new RSACryptoServiceProvider();
            rsaCSP.ImportParameters(priKey.ExportParameters(true));

            byte[] rgbHash = System.Text.Encoding.GetEncoding("GBK").GetBytes(originStr);
           
            string Signature = Convert.ToBase64String(rsaCSP.SignData(rgbHash, "SHA1"));

            parameter.Add("sign", Signature);
        }

        // 数据排序
        private string datasort(Dictionary<string, object> strsign)
        {
            var arrKeys = strsign.Keys.ToArray();
            Array.Sort(arrKeys, string.CompareOrdinal);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string s in arrKeys)
            {
                string value = (string)strsign[s];
                stringBuilder.Append(value);
            }
            return stringBuilder.ToString();
        }

        // 对象转XML
        private string ToXml(Dictionary<string, object> _params)
        {
            StringBuilder strXML = new StringBuilder("");
            foreach (KeyValuePair<string, object> k in _params)
            {
                string key = k.Key.ToString();
                strXML.Append("<").Append(key).Append(">").Append("<![CDATA[").Append(k.Value.ToString()).Append("]]>").Append("</").Append(key).Append(">");
            }
            return strXML.ToString();
        }
        #endregion
        /// <summary>
        /// Runs one operation on a new algorithm instance loaded from an XML key string. The
        /// finally block disposes the instance even when FromXmlString or the operation throws.
        /// </summary>
        public class AsymmetricAlgorithmHelper<T> where T : AsymmetricAlgorithm, new()
        {
            protected static TResult Execute<TResult>(string key, Func<T, TResult> func)
            {
                T algorithm = new T();
                try
                {
                    algorithm.FromXmlString(key);
                    return func(algorithm);
                }
                finally
                {
                    if (algorithm != null)
                    {
                        algorithm.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Every method treats content as UTF-8 and exchanges binary data as Base64. Keys must be
        /// in the XML format accepted by FromXmlString.
        /// </summary>
        public class RSAHelper : AsymmetricAlgorithmHelper<RSACryptoServiceProvider>
        {
            public static string Encrypt(string publickey, string content, bool fOAEP = false)
            {
                return RSAHelper.Execute<string>(publickey, delegate(RSACryptoServiceProvider algorithm)
                {
                    return Convert.ToBase64String(algorithm.Encrypt(Encoding.UTF8.GetBytes(content), fOAEP));
                });
            }

            public static string Decrypt(string privatekey, string content, bool fOAEP = false)
            {
                return RSAHelper.Execute<string>(privatekey, delegate(RSACryptoServiceProvider algorithm)
                {
                    return Encoding.UTF8.GetString(algorithm.Decrypt(Convert.FromBase64String(content), fOAEP));
                });
            }

            /// <summary>
            /// With no halg argument the hash defaults to MD5 through GetHalg. createSign passes
            /// "SHA1" explicitly.
            /// </summary>
            public static string SignData(string privatekey, string content, object halg = null)
            {
                return RSAHelper.Execute<string>(privatekey, delegate(RSACryptoServiceProvider algorithm)
                {
                    return Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content), GetHalg(halg)));
                });
            }

            /// <summary>
            /// Must be given the same hash name that was used for SignData; otherwise verification
            /// returns false. A malformed Base64 signature throws.
            /// </summary>
            public static bool VerifyData(string publicKey, string content, string signature, object halg = null)
            {
                return RSAHelper.Execute<bool>(publicKey, delegate(RSACryptoServiceProvider algorithm)
                {
                    return algorithm.VerifyData(Encoding.UTF8.GetBytes(content), GetHalg(halg), Convert.FromBase64String(signature));
                });
            }

            /// <summary>
            /// The hash name is passed on as an object, so RSACryptoServiceProvider resolves it by
            /// name, as with "SHA1" above.
            /// </summary>
            private static object GetHalg(object halg)
            {
                if (halg == null)
                {
                    halg = "MD5";
                }
                return halg;
            }
        }

    }

}

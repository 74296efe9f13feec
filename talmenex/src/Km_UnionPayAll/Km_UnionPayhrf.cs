/*
 * Takes scanned-QR sales and refunds through the native icbcapiqrpaydll.dll and reports each
 * outcome through a Km_UnionPayParm (1 for success, -1 for failure, with the text in its msg
 * field). UnionPay_Sale checks the required files, loads the gateway settings from the UNIONPAY
 * section of cydaren.ini, and hands the PEM private key to the DLL. It then reads the scanned
 * code, posts a JSON request and, while the reply says paying, polls SearchPayState.
 * UnionPay_Return runs the same checks and delegates to ReturnPay, which asks for the original
 * order numbers, posts the refund and polls SearchRetState. The query methods reuse the
 * apiversion, appid, mid, eid and msg_id fields set by the entry call, so they only work after it
 * on the same instance. A success writes a slip through WritePrintFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using talmenex;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Management;


namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayhrf : Km_UnionPayClass
    {
        /// <summary>
        /// Static identifier string for this payment type; the text after the '*' is this class's
        /// name.
        /// </summary>
        public static string UnionType = "HRF:惠尔丰工商银行*Km_UnionPayhrf";
        #region 变量
        /// <summary>
        /// The parameter object of the call in progress: each entry point and query method stores
        /// its argument here, and all result messages, order numbers and slip paths are written
        /// back through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Passed to the settings dialog as the INI path to write; it names the same file that Ini
        /// reads.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\cydaren.ini";
        /// <summary>
        /// Bound once at construction to cydaren.ini in the current directory at that moment;
        /// UnionPay_Return and WritePrintFile read through it, while UnionPay_Sale opens its own
        /// reader on each call.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\cydaren.ini");
        /// <summary>
        /// The gateway settings below are reloaded from the UNIONPAY section on every sale or
        /// refund, and the query methods read them afterwards.
        /// </summary>
        public string apiversion = "";
        public string appid = "";
        public string mid = "";
        public string eid = "";
        /// <summary>
        /// Set by each sale or refund to mid plus a 14-digit timestamp and sent again as msg_id by
        /// every follow-up query of that transaction.
        /// </summary>
        public string msg_id = "";
        /// <summary>
        /// Holds the whole text of rsa_private_key_pkcs1.pem, which is passed to setCustomPriKey
        /// before any DLL request.
        /// </summary>
        public string priKey = "";
        public string aesKey = "";
        #endregion

        #region 结构体
        /// <summary>
        /// Envelope reply shape: a top-level code, message and id, with the detailed fields nested
        /// under data as a Re_respose.
        /// </summary>
        public class HRF_Root
        {
            public string return_code { get; set; }

            public string return_msg { get; set; }

            public string msg_id { get; set; }

            public Re_respose data { get; set; }
        }
        /// <summary>
        /// Flat reply model that every DLL reply string is deserialized into directly; all fields
        /// are strings, so codes and statuses are compared as trimmed text such as "0" or "1", and
        /// a field absent from the JSON stays null.
        /// </summary>
        public class Re_respose
        {
            [JsonProperty("return_code")]
            public string return_code { get; set; }
            [JsonProperty("return_msg")]
            public string return_msg { get; set; }
            [JsonProperty("msg_id")]
            public string msg_id { get; set; }
            [JsonProperty("pay_status")]
            public string pay_status { get; set; }
            [JsonProperty("status")]
            public string status { get; set; }
            /// <summary>
            /// Has no JsonProperty attribute but still binds, because Newtonsoft matches the
            /// property name.
            /// </summary>
            public string total_disc_amt { get; set; }
            [JsonProperty("out_trade_no")]
            public string out_trade_no { get; set; }
            [JsonProperty("order_id")]
            public string order_id { get; set; }
            [JsonProperty("reject_amt")]
            public string reject_amt { get; set; }
            [JsonProperty("real_reject_amt")]
            public string real_reject_amt { get; set; }
        }
        #endregion

        #region dll
        /// <summary>
        /// Each request call takes the JSON request in one StringBuilder and gets the reply JSON
        /// back in the other, with ANSI marshaling, and returns an int that is logged and shown
        /// only when no reply text arrives.
        /// </summary>
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int qrScannedPay(StringBuilder request, StringBuilder response);
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int quGenerator(StringBuilder request, StringBuilder response);
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int qrScannedPayQuery(StringBuilder request, StringBuilder response);
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int qrScannedRefund(StringBuilder request, StringBuilder response);
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int qrScannedRefundQuery(StringBuilder request, StringBuilder response);
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void setCustomPriKey(string priKey);
        [DllImport("icbcapiqrpaydll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void setAESKey(string aesKey);

        #endregion

        /// <summary>
        /// str_name and str_ini are parallel arrays given to the settings dialog: each label is
        /// shown for the INI key at the same index, so their order must stay paired.
        /// </summary>
        public Km_UnionPayhrf()
        {
            str_name = new string[] { "API网关版本号", "APPID", "商户号", "E档案编号" };
            str_ini = new string[] { "apiversion", "appid", "mid", "eid" };
        }
        #region 消费
        /// <summary>
        /// Validates the environment, loads settings, scans the customer's code, sends the payment
        /// and resolves a "paying" status by polling; returns 1 on success and -1 on any failure,
        /// cancel or timeout.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            #region 判断
            // MobilePay must hold a numeric string; any value below 2 rejects the sale before any
            // file or DLL work.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }
            // These two libraries are looked for only at that fixed absolute folder, while the
            // files checked below are resolved against the current directory.
            if (!File.Exists(@"C:\vfimisreg\securityDll.dll") || !File.Exists(@"C:\vfimisreg\vfimisregister.dll"))
            {
                _auo_param.msg = @"目录 C:\vfimisreg 下未找到动态库文件securityDll.dll, vfimisregister.dll !";
                return -1;
            }
            if (!File.Exists("icbcapiqrpaydll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件icbcapiqrpaydll.dll!";
                return -1;
            }
            if (!File.Exists("rsa_private_key_pkcs1.pem"))
            {
                _auo_param.msg = "请将私钥文件(rsa_private_key_pkcs1.pem)放到此目录下 :" + Environment.CurrentDirectory + "!";
                return -1;
            }
            // A fresh reader on each call, so edits made to cydaren.ini since construction are
            // picked up.
            Km_IniFile iniFile = new Km_IniFile(Environment.CurrentDirectory + "\\cydaren.ini");
            apiversion = iniFile.ReadString("UNIONPAY", "apiversion", "");
            appid = iniFile.ReadString("UNIONPAY", "appid", "");
            mid = iniFile.ReadString("UNIONPAY", "mid", "");
            eid = iniFile.ReadString("UNIONPAY", "eid", "");
            // The key is read before the settings dialog can appear, but its emptiness is checked
            // only after the settings are complete.
            priKey = File.ReadAllText(Environment.CurrentDirectory + "\\rsa_private_key_pkcs1.pem");     
            // If any of the four settings is empty, the settings dialog writes them to
            // cydaren.ini. They are re-read only when the dialog reports the exact success text.
            if (apiversion == "" || appid == "" || mid == "" || eid == "")
            {
                Km_UnionPayMsgInfo msg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                msg.ShowDialog();
                if (msg.ReTurn != "参数保存成功，请继续交易！")
                {
                    _auo_param.msg = msg.ReTurn;
                    return -1;
                }
                else
                {
                    apiversion = iniFile.ReadString("UNIONPAY", "apiversion", "");
                    appid = iniFile.ReadString("UNIONPAY", "appid", "");
                    mid = iniFile.ReadString("UNIONPAY", "mid", "");
                    eid = iniFile.ReadString("UNIONPAY", "eid", "");
                }
            }
            if (priKey == "")
            {
                _auo_param.msg = "请检查私钥文件" + Environment.CurrentDirectory + "\\rsa_private_key_pkcs1.pem  是否有内容!";
                return -1;
            }
            // The key must reach the DLL before qrScannedPay is called below.
            setCustomPriKey(priKey);
            #endregion
            string qrcode = "";
            msg_id = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // The message id becomes mid followed by the time to the second; it also serves as
            // out_trade_no, so two sales started in the same second by the same merchant share a
            // number.
            this.msg_id = this.mid + System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string out_trade_no = _auo_param.CashNo;
            string oper_id = _auo_param.OperNo;
            // Yuan to fen as an integer: 12.30 becomes 1230. Convert.ToInt32 rounds to the nearest
            // whole fen rather than cutting off the fraction.
            int total_amt = Convert.ToInt32((auo_param.SaleMoney) * 100);
            string total_amt_string = total_amt.ToString();
            Dictionary<string, string> RUI_CREATE = new Dictionary<string, string>();
            // Receives the DLL's reply text; its initial capacity is 5000 characters.
            StringBuilder response = new StringBuilder(5000);
            int _result = 0;
            //扫描付款码
            Km_UnionPaywayInfo Km_UnionPaywayInfo = new Km_UnionPaywayInfo("");
            // The dialog returns the scanned payment code in Returns; an empty value means the
            // cashier closed it without scanning.
            Km_UnionPaywayInfo.ShowDialog();
            qrcode = Km_UnionPaywayInfo.Returns;
            if (Km_UnionPaywayInfo.Returns == "")
            {
                _auo_param.msg = "取消微信支付宝消费交易操作";
                return -1;
            }

            RUI_CREATE.Add("apiversion", apiversion);
            RUI_CREATE.Add("msg_id", msg_id);
            RUI_CREATE.Add("out_trade_no", msg_id);  //每次消费都需要一个唯一的支付单号，不能重复，否则工行工返回重复错误
            RUI_CREATE.Add("appid", appid);
            RUI_CREATE.Add("mid", mid);
            RUI_CREATE.Add("eid", eid);
            // Surrounding whitespace from the scanner input is trimmed before sending.
            RUI_CREATE.Add("qrcode", qrcode.Trim());
            RUI_CREATE.Add("total_amt", total_amt_string);
            string _string_input = Json.ToJson(RUI_CREATE);
            // Shows the busy indicator; the reply-handling branches below close it with EndLoading
            // before returning.
            Km_PayLoading.StartLoading();
            try
            {
                //调用刷卡支付接口
                StringBuilder request = new StringBuilder(_string_input);
                // The full request JSON is logged before the call.
                Km_Log.WriteLog("HRF工行支付 被扫传入参数:" + _string_input, "", null);
                _result = qrScannedPay(request, response);
            }
            catch (Exception e)
            {
                string _msgss = "UnionPay_Balance 返回被扫消费数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", _msgss);
                _auo_param.msg = "提示:" + _msgss;
                // The amount variable is reused to carry the -1 failure result.
                total_amt = -1;
                return total_amt;
            }
            if (!string.IsNullOrEmpty(response.ToString()))
            {
                string return_code = "";
                string return_msg = "";
                string out_trade_no_retrun = "";
                string pay_status = "";
                string order_id = "";
                // DeserializeObject returns null on a JSON "null" body and throws on malformed
                // JSON. An unreadable reply is treated as still paying, so the order is queried.
                Re_respose Data = null;
                try
                {
                    Data = JsonConvert.DeserializeObject<Re_respose>(response.ToString());
                }
                catch (Exception e)
                {
                    Km_Log.WriteLog("UnionPay", "被扫消费返回数据解析异常:" + e.Message.ToString());
                }
                // A reply with no return_code, or with code "0" but no pay_status, is replaced by
                // a synthetic "paying" reply whose out_trade_no is this sale's msg_id, so the loop
                // below asks the gateway for the real status.
                if (Data == null || Data.return_code == null || (Data.return_code.Trim() == "0" && Data.pay_status == null))
                {
                    Data = new Re_respose { return_code = "0", pay_status = "0", out_trade_no = msg_id };
                }
                return_code = Data.return_code;
                return_msg = Data.return_msg;
                out_trade_no_retrun = Data.out_trade_no;
                pay_status = Data.pay_status;
                order_id = Data.order_id;
                // Only the trimmed code "0" counts as an accepted request; any other code fails
                // the sale with the gateway's message.
                if (return_code.Trim() == "0")
                {
                    Km_PayLoading.EndLoading();
                    // The log line carries the gateway's status legend next to the raw status
                    // value.
                    Km_Log.WriteLog("工行系统订单号:" + order_id + "   交易标号" + out_trade_no_retrun + "  消费返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(0:支付中，1:支付成功，2:支付失败,3:已撤销,4:撤销中,5:已全额退款,6:已部分退款,7:退款中)");
                    if (pay_status.Trim() == "1")
                    {
                        _auo_param.msg = " 消费成功！";
                        // Sales and refunds write to this same path, and WritePrintFile opens it
                        // with FileMode.Create, so each slip replaces the previous one.
                        String _filepath = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        // Left-pads the flow number to six digits and keeps the last six: "42"
                        // becomes "00000042" and then "000042"; "1234567" becomes "234567".
                        String _flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(_filepath, _flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", order_id);
                        if (File.Exists(_filepath))
                        {
                            _auo_param.PrintFile = _filepath;
                        }
                        // The gateway order id is stored in CardNo so the caller can record it;
                        // ReturnPay can later use it to find the sale.
                        _auo_param.CardNo = order_id;
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // Up to 19 queries, each after a 2-second sleep, which is about 38 seconds
                        // of waiting plus call time; a query result of 0 (still paying) keeps the
                        // loop going.
                        for (int i = 1; i < 20; i++)
                        {
                            System.Threading.Thread.Sleep(2000);
                            // The query looks the sale up by msg_id, because msg_id was sent as
                            // this sale's out_trade_no.
                            int ret = SearchPayState(i.ToString(), _auo_param, msg_id);
                            if (ret == 1)
                            {
                                return 1;
                            }
                            else if (ret == -1)
                            {
                                return -1;
                            }
                        }
                        _auo_param.msg = "消费超时40S，消费失败！";
                        _auo_param.msg = "消费失败：消费超时40S，消费失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_PayLoading.EndLoading();
                    _auo_param.msg = "消费失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("消费失败！返回码:" + return_code + ";返回码说明:" + return_msg);
                    return -1;
                }
            }
            // Reached when the DLL gave no reply text, or when an accepted reply had a status
            // other than "1" or "0"; the message then shows the DLL's int result.
            Km_PayLoading.EndLoading();
            _auo_param.msg = "支付失败！失败原因:" + _result.ToString();
            Km_Log.WriteLog("支付失败！返回码:" + _result.ToString());
            return -1;
        }
        #endregion



        #region 退货
        /// <summary>
        /// Same permission, file and settings checks as the sale, then ReturnPay does the refund
        /// itself; any exception thrown inside ReturnPay is turned into a -1 result with the
        /// exception text in msg.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // int.Parse requires MobilePay to be numeric; values below 2 stop the refund.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }
            // Unlike the sale, this check builds an explicit path under the current directory.
            if (!File.Exists(Environment.CurrentDirectory + "\\icbcapiqrpaydll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcapiqrpaydll.dll!";
                return -1;
            }
            if (!File.Exists(@"C:\vfimisreg\securityDll.dll") || !File.Exists(@"C:\vfimisreg\vfimisregister.dll"))
            {
                _auo_param.msg = @"目录 C:\vfimisreg 下未找到动态库文件securityDll.dll, vfimisregister.dll !";
                return -1;
            }
            if (!File.Exists("rsa_private_key_pkcs1.pem"))
            {
                _auo_param.msg = "请将私钥文件(rsa_private_key_pkcs1.pem)放到此目录下 :" + Environment.CurrentDirectory + "!";
                return -1;
            }

            // Reads through the instance Ini object, which is bound to cydaren.ini at
            // construction.
            apiversion = Ini.ReadString("UNIONPAY", "apiversion", "");
            appid = Ini.ReadString("UNIONPAY", "appid", "");
            mid = Ini.ReadString("UNIONPAY", "mid", "");
            eid = Ini.ReadString("UNIONPAY", "eid", "");
            priKey = File.ReadAllText(Environment.CurrentDirectory + "\\rsa_private_key_pkcs1.pem");
            if (apiversion == "" || appid == "" || mid == "" || eid == "")
            {
                Km_UnionPayMsgInfo msg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                msg.ShowDialog();
                if (msg.ReTurn != "参数保存成功，请继续交易！")
                {
                    _auo_param.msg = msg.ReTurn;
                    return -1;
                }
                else
                {
                    apiversion = Ini.ReadString("UNIONPAY", "apiversion", "");
                    appid = Ini.ReadString("UNIONPAY", "appid", "");
                    mid = Ini.ReadString("UNIONPAY", "mid", "");
                    eid = Ini.ReadString("UNIONPAY", "eid", "");
                }
            }
            if (priKey == "")
            {
                _auo_param.msg = "请检查私钥文件" + Environment.CurrentDirectory + "\\rsa_private_key_pkcs1.pem  是否有内容!";
                return -1;
            }
            // The key must reach the DLL before ReturnPay calls qrScannedRefund.
            setCustomPriKey(priKey);
           

            try
            {
                if (ReturnPay(_auo_param) == 1)
                {
                    return 1;

                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                string _msgss = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(_msgss);
                _auo_param.msg = "提示:" + _msgss;
                return -1;
            }
        }
        /// <summary>
        /// Asks for the original transaction, builds one of two refund request shapes, calls
        /// qrScannedRefund, and polls SearchRetState while the refund is in progress; reads the
        /// gateway settings already loaded by UnionPay_Return, so it relies on being called after
        /// that method.
        /// </summary>
        public int ReturnPay(Km_UnionPayParm auo_param)
        {
            // Refund number made of cash number, operator number, a 14-digit timestamp and the
            // last six digits of the flow number; it is sent only in the request shape that uses
            // the gateway order id.
            string reject_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // Fresh message id for this refund, again mid plus the time to the second;
            // SearchRetState sends it too.
            msg_id = mid + System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string oper_id = _auo_param.OperNo;
            //数据库数据为0-空时，工商的DLL就无法调用，所以给了默认9001数据
            if (string.IsNullOrEmpty(oper_id))
            {
                oper_id = "9001";
            }
            string org_serial_no = "";
            string org_refer_no = "";
            // RetType is set only while the dialog is open and cleared right after, so later calls
            // see it empty.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            Km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the cashier cancelled the dialog.
            if (Km_UnionRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            org_serial_no = Km_UnionRetMemoBankForm.OrgSerialNo;//系统订单号如果不为空优先使用系统订单号
            org_refer_no = Km_UnionRetMemoBankForm.OrgAuthId;
            // These turn a null from the form into an empty string, so the branch test and the
            // query call below see "" rather than null.
            if (string.IsNullOrEmpty(org_serial_no))
            {
                org_serial_no = "";
            }
            if (string.IsNullOrEmpty(org_refer_no))
            {
                org_refer_no = "";
            }
            Dictionary<string, string> dict = new Dictionary<string, string>();
            StringBuilder response = new StringBuilder(5000);

            //如果商户系统订单号不为空
            if (!string.IsNullOrEmpty(org_serial_no) && org_serial_no != "")
            {
                dict.Add("apiversion", apiversion);//api网关版本
                dict.Add("msg_id", msg_id);//消息唯一标识，管理平台统一生成[开发者勿用]
                dict.Add("out_trade_no", org_serial_no);//商户系统订单号
                dict.Add("appid", appid);
                dict.Add("mid", mid);
                dict.Add("eid", eid);
                // The refund amount in fen is sent as an integer string, as for the sale, so 12.30
                // becomes "1230".
                dict.Add("reject_amt", Convert.ToInt32((_auo_param.SaleMoney) * 100).ToString());
                dict.Add("oper_id", oper_id);//管理平台统一生成[开发者勿用]
                dict.Add("reject_no", msg_id); //商户系统订单号msg_id 每次退货需保持一致
            }
            else
            {
                dict.Add("apiversion", apiversion);//api网关版本
                dict.Add("msg_id", msg_id);//消息唯一标识，管理平台统一生成[开发者勿用]
                dict.Add("appid", appid);
                dict.Add("mid", mid);
                dict.Add("eid", eid);
                dict.Add("reject_amt", Convert.ToInt32((_auo_param.SaleMoney) * 100).ToString());
                dict.Add("order_id", org_refer_no);//工行系统单号
                dict.Add("oper_id", oper_id);
                dict.Add("reject_no", reject_no); //商户系统订单号与msg_id 每次退货需保持一致
            }
            // The dictionary is kept after serializing because the polling loop reads its
            // reject_no entry.
            string _string_input = Json.ToJson(dict);
            Km_PayLoading.StartLoading();
            int _result;
            try
            {
                StringBuilder request = new StringBuilder(_string_input);
                //调用退款接口
                Km_Log.WriteLog("HRF工行支付 退货传入参数:" + _string_input, "", null);
                // The int result is only shown if the reply text comes back empty.
                _result = qrScannedRefund(request, response);
            }
            catch (Exception e)
            {
                Km_PayLoading.EndLoading();
                string _msgss = "e10.UnionPay_Sale  返回退款数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", _msgss);
                _auo_param.msg = "提示:" + _msgss;
                return -1;
            }
            ///返回数据
            if (!string.IsNullOrEmpty(response.ToString()))
            {
                // No local try here: malformed JSON, or a missing return_code or status, throws
                // out of ReturnPay into the catch in UnionPay_Return, which returns -1.
                Re_respose Data = JsonConvert.DeserializeObject<Re_respose>(response.ToString());
                string return_code = Data.return_code;
                string return_msg = Data.return_msg;
                string real_reject_amt = Data.real_reject_amt;
                string reject_amt = Data.reject_amt;
                string out_trade_no_retrun = Data.out_trade_no;
                if (return_code.Trim() == "0")
                {
                    // The refund reply reports progress in status, not pay_status; "1" is success
                    // and "0" starts polling.
                    string pay_status = Data.status;
                    string order_id = Data.order_id;
                    Km_Log.WriteLog("系统订单号:" + order_id + "  商户系统订单号:" + out_trade_no_retrun + "  退款总金额 :" + reject_amt + "实退金额:" + real_reject_amt + "退款返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                    if (pay_status.Trim() == "1")
                    {
                        Km_PayLoading.EndLoading();
                        _auo_param.msg = " 退款成功！";
                        //***************打印所需参数--starts
                        String _filepath = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        String _flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(_filepath, _flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / Return", order_id);
                        if (File.Exists(_filepath))
                        {
                            _auo_param.PrintFile = _filepath;
                        }
                        _auo_param.CardNo = order_id;
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // Same schedule as the sale: at most 19 queries, each 2 seconds after the
                        // last, while the query keeps returning 0.
                        for (int i = 1; i < 20; i++)
                        {
                            System.Threading.Thread.Sleep(2000);
                            // The arguments are positional: org_serial_no lands in
                            // SearchRetState's org_refer_no parameter, which it sends as
                            // out_trade_no, and org_refer_no is sent as order_id, matching the
                            // keys of the refund request.
                            int ret = SearchRetState(i.ToString(), _auo_param, dict["reject_no"], org_serial_no, org_refer_no);
                            if (ret == 1)
                            {
                                return 1;
                            }
                            else if (ret == -1)
                            {
                                return -1;
                            }
                        }
                        _auo_param.msg = "退款超时40S，退款失败！";
                        _auo_param.msg = "退款失败：退款超时40S，退款失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_PayLoading.EndLoading();
                    _auo_param.msg = "退款失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("退款失败！返回码:" + return_code + ";返回码说明:" + return_msg);
                    return -1;
                }
            }
            // Reached when the DLL returned no reply text, or when an accepted reply had a status
            // other than "1" or "0".
            Km_PayLoading.EndLoading();
            _auo_param.msg = "退货失败！失败原因:" + _result.ToString();
            Km_Log.WriteLog("退款失败！返回码:" + _result.ToString());
            return -1;
        }
        #endregion

        #region 支付查询
        /// <summary>
        /// One pay-status query: returns 1 when paid (and stores the gateway order id in CardNo), 0
        /// while still paying, and -1 for any other code or status, an empty reply or an exception.
        /// </summary>
        private int SearchPayState(String i, Km_UnionPayParm auo_param, String out_trade_no)
        {
            this._auo_param = auo_param;
            int ret = 0;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            StringBuilder response = new StringBuilder(5000);
            dict.Add("apiversion", apiversion);//api网关版本
            // Reuses the sale's msg_id field, so every poll of one sale sends the same message id.
            dict.Add("msg_id", msg_id);//消息唯一标识，管理平台统一生成[开发者勿用]
            dict.Add("appid", appid);
            dict.Add("mid", mid);
            dict.Add("eid", eid);
            dict.Add("out_trade_no", out_trade_no);//商户系统订单号
            string _string_input = Json.ToJson(dict);
            StringBuilder request = new StringBuilder(_string_input);
            try
            {
                Km_Log.WriteLog("第" + i + "次支付查询 业务数据json串：" + _string_input, "", null);
                // The reply is read from this second buffer; the response buffer above is not
                // passed to the DLL.
                StringBuilder response2 = new StringBuilder(5000);
                ret = qrScannedPayQuery(request, response2);
                Km_Log.WriteLog("第" + i + "次支付查询 银行返回=====>：" + ret, "", null);
                if (!string.IsNullOrEmpty(response2.ToString()))
                {
                    string return_code = "";
                    string return_msg = "";
                    string pay_status = "";
                    ///返回数据
                    Re_respose Data = JsonConvert.DeserializeObject<Re_respose>(response2.ToString());
                    return_code = Data.return_code;
                    return_msg = Data.return_msg;
                    pay_status = Data.pay_status;
                    if (return_code.Trim() == "0")
                    {
                        // The busy indicator is closed on each accepted reply, including the
                        // "still paying" case, so it is not shown while the caller sleeps between
                        // polls.
                        Km_PayLoading.EndLoading();
                        string order_id = Data.order_id;
                        Km_Log.WriteLog("第" + i + "次支付查询   工行系统订单号:" + order_id + "  返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                        if (pay_status.Trim() == "1")
                        {
                            _auo_param.msg = " 消费成功！";
                            _auo_param.CardNo = order_id;
                            return 1;
                        }
                        else if (pay_status.Trim() == "0")
                        {

                            return 0;
                        }
                        else
                        {
                            _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)";
                            Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                            return -1;
                        }
                    }
                    else
                    {
                        Km_PayLoading.EndLoading();
                        _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)";
                        Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                        return -1;
                    }
                }
            }
            catch (Exception e)
            {
                Km_PayLoading.EndLoading();
                string _msgss = "第" + i + "次支付查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(_msgss);
                _auo_param.msg = "提示:" + _msgss;
                return -1;
            }
            Km_PayLoading.EndLoading();
            _auo_param.msg = "支付失败！失败原因:" + ret.ToString();
            Km_Log.WriteLog("支付失败！返回码:" + ret.ToString());
            return -1;
        }
        #endregion

        #region 退款查询
        /// <summary>
        /// One refund-status query with the same 1 / 0 / -1 convention as SearchPayState; the
        /// values of its last two parameters are swapped relative to their names, as the call in
        /// ReturnPay shows.
        /// </summary>
        private int SearchRetState(String i, Km_UnionPayParm auo_param, String reject_no, String org_refer_no, String org_serial_no)
        {
            this._auo_param = auo_param;
            int ret = 0;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            StringBuilder response = new StringBuilder(5000);
            dict.Add("apiversion", apiversion);//api网关版本
            dict.Add("msg_id", msg_id);//消息唯一标识，管理平台统一生成[开发者勿用]
            dict.Add("appid", appid);
            dict.Add("mid", mid);
            dict.Add("eid", eid);
            dict.Add("out_trade_no", org_refer_no);//商户系统订单号
            dict.Add("order_id", org_serial_no);//工行系统订单号
            dict.Add("reject_no", reject_no);
            string _string_input = Json.ToJson(dict);
            StringBuilder request = new StringBuilder(_string_input);
            // Unlike the pay query, each refund query reopens the busy indicator, and the
            // accepted-reply and failure paths below close it again.
            Km_PayLoading.StartLoading();
            try
            {
                Km_Log.WriteLog("第" + i + "次退款查询 业务数据json串：" + _string_input, "", null);
                StringBuilder response2 = new StringBuilder(5000);
                ret = qrScannedRefundQuery(request, response2);
                Km_Log.WriteLog("第" + i + "次退款查询 银行返回=====>：" + ret, "", null);
                if (!string.IsNullOrEmpty(response2.ToString()))
                {
                    ///返回数据
                    Re_respose Data = JsonConvert.DeserializeObject<Re_respose>(response2.ToString());
                    string return_code = Data.return_code;
                    string return_msg = Data.return_msg;
                    // The query reply is read through pay_status, whereas the refund reply itself
                    // used status.
                    string pay_status = Data.pay_status;
                    string real_reject_amt = Data.real_reject_amt;
                    string reject_amt = Data.reject_amt;
                    string out_trade_no_retrun = Data.out_trade_no;
                    if (return_code.Trim() == "0")
                    {
                        Km_PayLoading.EndLoading();
                        string order_id = Data.order_id;
                        Km_Log.WriteLog("第" + i + "次退款查询  商户系统订单号:" + out_trade_no_retrun + "  退款总金额 :" + reject_amt + "实退金额:" + real_reject_amt + "  返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                        if (pay_status.Trim() == "1")
                        {
                            _auo_param.msg = " 退款成功！";
                            // On success the gateway order id from the query reply replaces
                            // CardNo.
                            _auo_param.CardNo = order_id;
                            return 1;
                        }
                        else if (pay_status.Trim() == "0")
                        {
                            return 0;
                        }
                        else
                        {
                            _auo_param.msg = "第" + i + "次退款查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)";
                            Km_Log.WriteLog("第" + i + "次退款查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                            return -1;
                        }
                    }
                    else
                    {
                        Km_PayLoading.EndLoading();
                        _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)";
                        Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(-1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                        return -1;
                    }
                }
            }
            catch (Exception e)
            {
                Km_PayLoading.EndLoading();
                string _msgss = "第" + i + "次退款查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(_msgss);
                _auo_param.msg = "提示:" + _msgss;
                return -1;
            }
            // Reached when qrScannedRefundQuery returns no reply text; its int result goes into
            // the message.
            Km_PayLoading.EndLoading();
            _auo_param.msg = "退货失败！失败原因:" + ret.ToString();
            Km_Log.WriteLog("退款失败！返回码:" + ret.ToString());
            return -1;
        }
        #endregion


        #region 签购单
        /// <summary>
        /// Builds the receipt text, repeats it unionprint_num times (default 1), and overwrites the
        /// file at path with it. A count of 0 or less writes an empty file, and a non-numeric
        /// setting makes Convert.ToInt32 throw.
        /// </summary>
        public void WritePrintFile(String path, String flowno, String operno, String datetime, String money, String trade_type, String order_id)
        {
            int numb = 1;
            StringBuilder content = new StringBuilder();
            numb = Convert.ToInt32(Ini.ReadString("UNIONPAY", "unionprint_num", "1"));
            for (int i = 1; i <= numb; i++)
            {
                content.Append("           POS签购单           " + "\r\n");
                content.Append("-------------------------------" + "\r\n");
                content.Append("流水号: " + flowno + "  操作员号: " + operno + "" + "\r\n");
                content.Append("日期时间: " + datetime + "" + "\r\n");
                content.Append("金额: RMB " + money + "" + "\r\n");
                content.Append("交易类型: " + trade_type + "" + "\r\n");
                // The order line appears only when an order id is given; an empty string leaves it
                // out.
                if (order_id != "")
                {
                    content.Append("系统订单号：" + order_id + "" + "\r\n");
                }
                content.Append("-------------------------------" + "\r\n");
                content.Append("            仅供参考             " + "\r\n");
                // When several copies are printed, six blank lines follow each copy as a gap
                // between them.
                if (numb > 1)
                {
                    for (int j = 1; j < 7; j++)
                    {
                        content.Append("                              " + "\r\n");
                    }
                }
            }
            // Encoded with Encoding.Default, so the slip uses the process's default encoding
            // rather than a fixed one.
            byte[] content1 = System.Text.Encoding.Default.GetBytes(content.ToString());
            // FileMode.Create truncates an existing file, so only the latest slip remains on disk.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(content1, 0, content1.Length);
            fs.Close();
        }
        #endregion
    }
}

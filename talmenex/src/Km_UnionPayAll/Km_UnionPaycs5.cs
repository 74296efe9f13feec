/*
 * Implements one payment provider behind Km_UnionPayClass with two channels. Bank-card operations
 * go through the native CARDPAY function in sPosdll.dll as fixed-width text requests. Scanned-code
 * sale and refund go over HTTPS as JSON envelopes whose business fields are signed with the
 * merchant private key and RSA-encrypted with the bank public key. The overridden operations store
 * their Km_UnionPayParm in _auo_param and report back through the return value (1 or -1), msg and,
 * when a receipt file exists, PrintFile. Scanned replies with code 01 or 05 are polled every 4
 * seconds for up to 30 tries, and outcomes still unknown go to CheckOrder for a cashier to
 * confirm.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

//基于wf统一扫码接口产品集成 v20170501
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Provider whose operations are driven by the base class's Km_UnionPayParm contract; settings
    /// live in the UNIONPAY section of kmjxc.ini, and the constructor supplies the labels and keys
    /// the settings dialog edits.
    /// </summary>
    public class Km_UnionPaycs5 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the operation in progress; CreateSign and CheckOrder write into it,
        /// so a public operation must assign it before they run.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Passed to Km_UnionPayMsgInfo so the settings dialog edits the same file that Ini reads;
        /// both paths use the current directory at construction time.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Platform order number shared between UnionPay_Sale and SearchPayReslut: the sale clears
        /// it before checking the reply, and the poller fills it when a queued payment reports
        /// success, so the receipt can show it.
        /// </summary>
        private string pay_order_id = "";
        /// <summary>
        /// These three are reloaded from the INI file at the start of every scanned sale, refund
        /// and poll, so edits take effect on the next call.
        /// </summary>
        private string prikeypath;
        private string pubkeypath;
        private string postUrl;

        /// <summary>
        /// Sets up the settings dialog: str_name holds the on-screen labels and str_ini the
        /// matching INI keys, paired by index.
        /// </summary>
        public Km_UnionPaycs5()
        {
            // Both arrays must keep the same length and order, because entry n of one is the label
            // for entry n of the other.
            str_name = new string[6] {"请求地址", "app_id", "商户号", "终端号", "私钥路径", "行方公钥路径"};
            str_ini = new string[6] {"url",  "app_id", "mer_id", "term_id", "prikeypath", "pubkeypath"};
        }

        /// <summary>
        /// Native card-terminal entry point: takes the fixed-width request as an ANSI string and
        /// writes the reply into the caller's StringBuilder; the reply's first two characters are
        /// the result code.
        /// </summary>
        [DllImport("sPosdll.dll", EntryPoint = "CARDPAY", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CARDPAY(string request, StringBuilder response);

        //余额查询
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Storing the parameter first lets later steps and helpers report through
            // _auo_param.msg.
            _auo_param = auo_param;
            StringBuilder sOut;
            string sTmp;
            // Capacity 1024 is the reply buffer offered to the native call.
            sOut = new StringBuilder(1024);
            sTmp = Environment.CurrentDirectory + "\\sPosdll.dll";
            // Checked before any call so a missing library gives a readable message instead of a
            // DllNotFoundException from the P/Invoke.
            if (!File.Exists(sTmp))
            {
                _auo_param.msg = "接口文件" + sTmp + "不存在";
                return -1;
            }
            // Request layout shared by the card operations: 3-character code, 12-digit amount in
            // cents, 18-character reference, CardNo padded or cut to 10, OperNo padded or cut to
            // 6, then 60 spaces, 109 characters in all. A null CardNo concatenates as empty and
            // becomes 10 spaces.
            sTmp = "B01" + "000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("CS5.UnionPay_Reprint 传入参数：" + sTmp);
                CARDPAY(sTmp, sOut);
                Km_Log.WriteLog("CS5.UnionPay_Reprint 返回参数：" + sOut);
                // Only a reply starting with "00" counts as success; anything else, including an
                // empty reply, takes the failure branch or throws into the catch.
                if (sOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                else
                {
                    // Substring(0, 42) throws on a reply shorter than 42 characters, and the catch
                    // below then reports the exception text instead.
                    _auo_param.msg = "查余额成功" + sOut.ToString().Substring(0, 42);
                    return -1;
                }
            }


            catch (Exception ex)
            {
                sTmp = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }
        //撤销处理
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Card-only void: asks the cashier for the original reference number, then sends a V01
            // request for the current SaleMoney.
            _auo_param = auo_param;
            string sTmp;
            string sFileName;
            string sOrgRefNo;
            var sOut = new StringBuilder(1024);
            sFileName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sFileName))
            {
                _auo_param.msg = "接口文件" + sFileName + "不存在";
                return -1;
            }
            // RetType and CardType tell the reference dialog which transaction it serves; RetType
            // is cleared right after so later dialogs do not see it.
            _auo_param.RetType = "撤消交易";
            _auo_param.CardType = "CS";
            var frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the cashier closed the dialog without confirming.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            else
            {
                sOrgRefNo = frm.OrgReferNo;
            }
            // Amount example: SaleMoney 12.34 gives 1234 cents, written as "000000001234". The
            // original reference is padded to 18 characters; a reference longer than 18 makes the
            // space count negative and the string constructor throws outside the try.
            sTmp = "V01" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + sOrgRefNo + new string(' ', 18 - sOrgRefNo.Length) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("CS5.UnionPay_Reprint 传入参数：" + sTmp);
                CARDPAY(sTmp, sOut);
                Km_Log.WriteLog("CS5.UnionPay_Reprint 返回参数：" + sOut);
                if (sOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    // toprint.txt is read only as a path; PrintFile is set only when the file
                    // exists after the native call.
                    sTmp = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sTmp))
                        _auo_param.PrintFile = sTmp;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤消失败！返回信息：" + sOut.ToString().Substring(0, 42);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sTmp = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }
        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder sOut;
            string sTmp;
            sOut = new StringBuilder(1024);
            sTmp = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sTmp))
            {
                _auo_param.msg = "接口文件" + sTmp + "不存在";
                return -1;
            }
            // Settlement sends a zero amount and an empty reference; on success any toprint.txt
            // becomes the print file.
            sTmp = "ST1" + "000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("CS5.UnionPay_Reprint 传入参数：=" + sTmp);
                CARDPAY(sTmp, sOut);
                Km_Log.WriteLog("CS5.UnionPay_Reprint 返回参数：=" + sOut);
                if (sOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "结算成功";
                    sTmp = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sTmp))
                        _auo_param.PrintFile = sTmp;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败！返回信息：" + sOut.ToString().Substring(0, 42);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sTmp = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }

        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder sOut;
            string sTmp;
            sOut = new StringBuilder(1024);
            sTmp = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sTmp))
            {
                _auo_param.msg = "接口文件" + sTmp + "不存在";
                return -1;
            }
            // Sign-in uses the same zero-amount, blank-reference layout; a successful sign-in
            // produces no print file.
            sTmp = "C02" + "000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("CS5.UnionPay_Signin 传入参数：=" + sTmp);
                CARDPAY(sTmp, sOut);
                Km_Log.WriteLog("CS5.UnionPay_Signin 返回参数：=" + sOut);
                if (sOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "签到成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "签到失败！返回信息：" + sOut.ToString().Substring(0, 42);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sTmp = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }

        //重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder sOut;
            string sTmp;
            sOut = new StringBuilder(1024);
            sTmp = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sTmp))
            {
                _auo_param.msg = "接口文件" + sTmp + "不存在";
                return -1;
            }
            // Reprint sends the same zero-amount layout; success hands toprint.txt, if present, to
            // the caller for printing.
            sTmp = "P01" + "000000000000" + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
            try
            {
                Km_Log.WriteLog("CS5.UnionPay_Reprint 传入参数：=" + sTmp);
                CARDPAY(sTmp, sOut);
                Km_Log.WriteLog("CS5.UnionPay_Reprint 返回参数：=" + sOut);
                if (sOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    sTmp = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sTmp))
                        _auo_param.PrintFile = sTmp;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败！返回信息：" + sOut.ToString().Substring(0, 42);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sTmp = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }

        // 交易
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale entry: checks the licence level, lets the cashier choose card or scanned
            // payment, and for scanned payment runs the sign, encrypt, post, decrypt and poll
            // sequence, ending in a receipt or manual confirmation.
            _auo_param = auo_param;

            // int.Parse throws on a non-numeric MobilePay, and that exception leaves this method,
            // because it is not inside a try.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // Only the exact text "银行卡(F1)" selects the card path; any other result, including a
            // cancelled dialog, falls through to the scanned-code path.
            var frmWayChoose = new Km_UnionPayway(_auo_param); ;
            frmWayChoose.ShowDialog();

            //走刷卡交易
            if (frmWayChoose.Returns == "银行卡(F1)")
            {
                var sOut = new StringBuilder(1024);
                // Amounts are rounded to whole cents by Convert.ToInt32, e.g. 99.9 becomes 9990;
                // the reference field stays blank for a sale.
                var sTmp = "S01" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 18) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
                try
                {
                    Km_Log.WriteLog("cs5.uf_sale 传入参数：" + sTmp);
                    CARDPAY(sTmp, sOut);
                    Km_Log.WriteLog("cs5.uf_sale 返回参数：" + sOut);
                    if (sOut.ToString().Substring(0, 2) == "00")
                    {
                        _auo_param.msg = "消费成功";
                        sTmp = Environment.CurrentDirectory + "\\toprint.txt";
                        if (File.Exists(sTmp))
                            _auo_param.PrintFile = sTmp;
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "消费失败！返回信息:" + sOut.ToString().Substring(0, 42);
                        return -1;
                    }

                }
                catch (Exception ex)
                {
                    sTmp = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sTmp);
                    _auo_param.msg = "提示:" + sTmp;
                    return -1;
                }
            }
            else //---------------+扫码消费处理
            {

                //*******读取配置参数*************
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                Km_Log.WriteLog("地址 ==> " + postUrl);

                // term_id may be empty; only app_id, mer_id and the two key paths trigger the
                // settings dialog below.
                string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
                string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
                string term_id = Ini.ReadString("UNIONPAY", "term_id", "");

                // Merchant order number: trimmed CashNo + trimmed OperNo + yyyyMMddHHmmss + the
                // last six characters of "000000"+FlowNo. Example: "01", "1001", FlowNo "25" at
                // 2020-01-02 03:04:05 gives "01100120200102030405000025".
                string out_trade_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);// 消费交易
                prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
                pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
                // Kept in locals because SearchPayReslut must query with the same date and time
                // that were sent with the sale.
                string trade_date = DateTime.Now.ToString("yyyyMMdd");
                string trade_time = DateTime.Now.ToString("HHmmss");

                //如果参数没有走参数维护
                if (app_id == "" || mer_id == "" || prikeypath == "" || pubkeypath == "")
                {
                    // A non-empty ReTurn from the settings dialog aborts the sale and becomes the
                    // message shown to the cashier.
                    Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, str_name, str_ini);
                    frm.ShowDialog();
                    if (frm.ReTurn != "")
                    {
                        _auo_param.msg = frm.ReTurn;
                        return -1;
                    }
                }

                // The dialog returns the scanned payment code; an empty result is treated as a
                // cancel.
                var frmWay = new Km_UnionPaywayInfo("W");
                frmWay.ShowDialog();
                string qr_code = frmWay.Returns;
                if (qr_code == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }

                //----------调用扫码接口------------
                Dictionary<string, object> strSigndic = new Dictionary<string, object>();
                // These fields are both signed and encrypted, so the signature covers exactly the
                // JSON that the bank decrypts; the amount is sent as whole cents with no padding.
                strSigndic.Add("qr_code", qr_code);
                strSigndic.Add("mer_id", mer_id);
                strSigndic.Add("term_id", term_id);
                strSigndic.Add("out_trade_no", out_trade_no);
                strSigndic.Add("order_amt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
                strSigndic.Add("trade_date", trade_date);
                strSigndic.Add("trade_time", trade_time);

                    //* 消费交易加签 */
                string sign = CreateSign(strSigndic, prikeypath);
                // CreateSign returns "" on failure, and the request is still built and sent with
                // that empty sign.
                Km_Log.WriteLog("消费 加签结果 ==> " + sign);

                // 消费交易发起交易请求
                /* 加密 */
                string adss = RSAEncrypt(strSigndic, pubkeypath);
                Km_Log.WriteLog("消费 加密结果 ==> " + adss);

                // Envelope fields are plain text; only biz_content is encrypted. trans_type "01"
                // is used here for the sale, while the poller uses "02" with the same envelope
                // shape.
                var jdata = new Dictionary<string, object> {
                    { "trans_type", "01"},
                    { "app_id", app_id},
                    { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "format", "json" },
                    { "charset", "UTF-8" },
                    { "encrypt_type", "RSA" },
                    { "sign_type", "RSA2-RSAWithSha256" },
                    { "sign", sign },
                    { "biz_content", adss}
                };

                // Json处理
                string abc = Json.ToJson(jdata);
                Km_Log.WriteLog("消费 传入参数：" + abc);

                // Exceptions from this point (network, missing fields, decrypt errors) fall to the
                // catch, which sends the sale to manual confirmation instead of failing it.
                try
                {

                    string sResult = DoPost(postUrl, abc, "application/json", "application/json");

                    Km_Log.WriteLog("消费 银行返回=====>：" + sResult);

                    JObject sjo = JsonConvert.DeserializeObject<JObject>(sResult);
                    // A reply without response_biz_content makes the indexer return null, and
                    // ToString then throws into the catch.
                    string sbizcont = sjo["response_biz_content"].ToString();

                    Km_Log.WriteLog("消费 response_biz_content获取:" + sbizcont);

                    // The reply is decrypted with the merchant private key, the counterpart of the
                    // bank public key used for the request.
                    string aaa = RSADecrypt(sbizcont, prikeypath);
                    Km_Log.WriteLog("消费 response_biz_content解密:" + aaa);
                    JObject jo = JsonConvert.DeserializeObject<JObject>(aaa);

                    string return_code = jo["return_code"].ToString();
                    string return_msg = jo["return_msg"].ToString();
                    // Cleared so a value left over from an earlier sale cannot appear on this
                    // receipt.
                    pay_order_id = "";
                    Km_Log.WriteLog("消费 返回码:" + return_code + "结果描述：" + return_msg + ";");
                    if (return_code == "00")
                    {
                        // On immediate success the platform order id comes straight from the
                        // decrypted reply.
                        pay_order_id = jo["order_id"].ToString();
                        _auo_param.msg = "消费成功";

                        Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + pay_order_id);

                        //增加交易小票
                        var printfile = Km_Log.AppDir + "\\kmprintfile.txt";
                        // Same six-character flow number as used inside out_trade_no, e.g. FlowNo
                        // "1234567" gives "234567".
                        var sMyFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // WritePrintFile overwrites kmprintfile.txt each time, so the file holds
                        // only the latest receipt.
                        WritePrintFile(printfile, sMyFlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", pay_order_id, out_trade_no, "");
                        if (File.Exists(printfile))
                            _auo_param.PrintFile = printfile;

                        return 1;
                    }
                    else if (return_code == "01" || return_code == "05")
                    {
                        //查询结果
                        int iResult = SearchPayReslut(_auo_param, out_trade_no, trade_date, trade_time);
                        // SearchPayReslut returns 1 only after a "00" reply, having already stored
                        // the order id in pay_order_id for the receipt below.
                        if (iResult == 1)
                        {
                            _auo_param.msg = "消费成功";

                            Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + pay_order_id);

                            //增加交易小票
                            var printfile = Km_Log.AppDir + "\\kmprintfile.txt";
                            var sMyFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(printfile, sMyFlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", pay_order_id, out_trade_no, "");
                            if (File.Exists(printfile))
                                _auo_param.PrintFile = printfile;

                            return 1;
                        }
                        else //交易失败
                        {
                            Km_Log.WriteLog("UnionPay_Return 消费失败！即将走人工确认");
                            // Polling ended without success, so the result is unknown; the
                            // merchant order number is shown so the cashier can look it up.
                            string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + "银联交易凭证号：" + out_trade_no;
                            string orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            // The return value comes from the cashier's decision in CheckOrder: 1
                            // if they confirm payment, -1 otherwise.
                            return this.CheckOrder(orderno, "消费/SALE", out_trade_no, msg);
                        }
                    }
                    else
                    {
                        // Codes other than 00, 01 and 05 fail at once without polling or manual
                        // confirmation.
                        _auo_param.msg = "消费失败！" + return_code + "错误描述：" + return_msg;
                        return -1;
                    }

                }
                catch (Exception ex)
                {
                    // Reached only after the request started, so the charge may exist; the cashier
                    // decides instead of the sale being marked failed.
                    Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message.ToString() + ";走人工确认");
                    string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + out_trade_no;
                    string orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return this.CheckOrder(orderno, "消费/SALE", out_trade_no, msg);
                }

            }
        }

        // 退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            // Refund entry: the cashier first picks void or refund; a void goes to
            // UnionPay_Recall, otherwise this follows the same card or scanned split as the sale.
            _auo_param = auo_param;

            //退条选择

            var frmRetType = new Km_UnionRetTypeSelect();
            // An empty Returns means the selection dialog was cancelled.
            frmRetType.ShowDialog();
            if (frmRetType.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else
            {
                //撤消交易

                if (frmRetType.Returns == "撤消交易")
                {
                    // Voids are delegated before the MobilePay licence check below, so they run at
                    // any licence level.
                    return this.UnionPay_Recall(_auo_param);
                }
            }

            // Same licence gate as the sale; int.Parse throws on a non-numeric value.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            //选择支付方式
            var frmWayChoose = new Km_UnionPayway(_auo_param); ;
            frmWayChoose.ShowDialog();

            //走刷卡交易
            if (frmWayChoose.Returns == "银行卡(F1)")
            {
                var sOut = new StringBuilder(1024);
                // RetType tells the reference dialog this is a refund; it is cleared once the
                // dialog closes.
                _auo_param.RetType = "退货";
                // The prompt asks for the original reference and date; both values are joined into
                // the 18-character reference field below.
                var frmRet = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/交易日期_4");
                frmRet.ShowDialog();
                _auo_param.RetType = "";
                if (frmRet.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }
                else
                {
                    // OrgSerialNo comes first, then OrgReferNo; together they must not exceed 18
                    // characters or the padding below throws.
                    var sOrgRefNo = frmRet.OrgSerialNo + frmRet.OrgReferNo;
                    // R01 request: same layout as the sale, with the joined original reference
                    // filling the reference field.
                    var sTmp = "R01" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + sOrgRefNo + new string(' ', 18 - sOrgRefNo.Length) + (_auo_param.CardNo + new string(' ', 10)).Substring(0, 10) + (_auo_param.OperNo + new string(' ', 6)).Substring(0, 6) + new string(' ', 60);
                    try
                    {
                        Km_Log.WriteLog("cs5.uf_return 传入参数：" + sTmp);
                        CARDPAY(sTmp, sOut);
                        Km_Log.WriteLog("cs5.uf_return 返回参数：" + sOut);
                        if (sOut.ToString().Substring(0, 2) == "00")
                        {
                            _auo_param.msg = "退货成功";
                            sTmp = Environment.CurrentDirectory + "\\toprint.txt";
                            if (File.Exists(sTmp))
                                _auo_param.PrintFile = sTmp;
                            return 1;
                        }
                        else
                        {
                            _auo_param.msg = "退货交易失败！返回信息：" + sOut.ToString().Substring(0, 42);
                            return -1;
                        }
                    }
                    catch (Exception ex)
                    {
                        sTmp = "UnionPay_Return 返回消费数据异常:" + ex.Message.ToString();
                        Km_Log.WriteLog("UnionPay", sTmp);
                        _auo_param.msg = "提示:" + sTmp;
                        return -1;
                    }
                }

            }
            else //---------------+扫码退货处理
            {
                //*******读取配置参数*************
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                Km_Log.WriteLog("地址 ==> " + postUrl);

                // Same settings as the scanned sale, read fresh from the INI file.
                string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
                string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
                string term_id = Ini.ReadString("UNIONPAY", "term_id", "");

                // Refund number built the same way as out_trade_no in the sale, so two refunds in
                // the same second on one till and flow number get identical numbers.
                string reject_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
                pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
                string trade_date = DateTime.Now.ToString("yyyyMMdd");
                string trade_time = DateTime.Now.ToString("HHmmss");

                //如果参数没有走参数维护
                if (app_id == "" || mer_id == "" || prikeypath == "" || pubkeypath == "")
                {
                    Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, str_name, str_ini);
                    frm.ShowDialog();
                    if (frm.ReTurn != "")
                    {
                        _auo_param.msg = frm.ReTurn;
                        return -1;
                    }
                }

                // This dialog returns the original platform order id to refund; empty means the
                // cashier cancelled.
                var frmWay = new Km_UnionPaywayInfo("A");
                frmWay.ShowDialog();
                string order_id = frmWay.Returns;
                if (order_id == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作！";
                    return -1;
                }

                //----------调用扫码接口------------
                Dictionary<string, object> strSigndic = new Dictionary<string, object>();
                // The refund body carries the amount in cents, the original order id and the new
                // refund number; signed and encrypted exactly as for the sale.
                strSigndic.Add("mer_id", mer_id);
                strSigndic.Add("term_id", term_id);
                strSigndic.Add("reject_amt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
                strSigndic.Add("order_id", order_id);
                strSigndic.Add("reject_no", reject_no);

                //* 退货加签 */
                string sign = CreateSign(strSigndic, prikeypath);
                Km_Log.WriteLog("退货 加签结果 ==> " + sign);

                // 退货交易发起交易请求
                /* 加密 */
                string adss = RSAEncrypt(strSigndic, pubkeypath);
                Km_Log.WriteLog("退货 加密结果 ==> " + adss);

                // trans_type "04" is used for the refund; SearchReFundReslut uses "05" with the
                // same envelope.
                var jdata = new Dictionary<string, object> {
                    { "trans_type", "04"},
                    { "app_id", app_id},
                    { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "format", "json" },
                    { "charset", "UTF-8" },
                    { "encrypt_type", "RSA" },
                    { "sign_type", "RSA2-RSAWithSha256" },
                    { "sign", sign },
                    { "biz_content", adss}
                };

                string abc = Json.ToJson(jdata);
                Km_Log.WriteLog("退货 传入参数：" + abc);

                try
                {

                    // Everything from this call on falls to the catch and manual confirmation on
                    // failure.
                    string sResult = DoPost(postUrl, abc, "application/json", "application/json");

                    Km_Log.WriteLog("退货 银行返回=====>：" + sResult);

                    JObject sjo = JsonConvert.DeserializeObject<JObject>(sResult);
                    string sbizcont = sjo["response_biz_content"].ToString();

                    Km_Log.WriteLog("退货 response_biz_content获取:" + sbizcont);

                    string aaa = RSADecrypt(sbizcont, prikeypath);
                    Km_Log.WriteLog("退货 response_biz_content解密:" + aaa);
                    JObject jo = JsonConvert.DeserializeObject<JObject>(aaa);

                    string return_code = jo["return_code"].ToString();
                    string return_msg = jo["return_msg"].ToString();
                    Km_Log.WriteLog("退货 返回码:" + return_code + "结果描述：" + return_msg + ";");
                    // On "00" the receipt shows the original order id and the refund number, with
                    // no merchant trade number.
                    if (return_code == "00")
                    {
                        _auo_param.msg = "退货成功";
                        Km_Log.WriteLog("退货成功！");

                        var printfile = Km_Log.AppDir + "\\kmprintfile.txt";
                        var sMyFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(printfile, sMyFlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ REFUND", order_id, "", reject_no);
                        if (File.Exists(printfile))
                            _auo_param.PrintFile = printfile;

                        return 1;
                    }
                    else if (return_code == "01" || return_code == "05")
                    {
                        //查询结果
                        int iResult = SearchReFundReslut(_auo_param, reject_no);
                        // SearchReFundReslut returns 1 only after a "00" reply for this reject_no.
                        if (iResult == 1)
                        {
                            _auo_param.msg = "退货成功";

                            var printfile = Km_Log.AppDir + "\\kmprintfile.txt";
                            var sMyFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(printfile, sMyFlowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ REFUND", order_id, "", reject_no);
                            if (File.Exists(printfile))
                                _auo_param.PrintFile = printfile;

                            return 1;
                        }
                        else //交易失败
                        {
                            Km_Log.WriteLog("退货失败！即将走人工确认");
                            string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + "银联交易凭证号：" + reject_no;
                            string orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            // The refund number, not the original order id, is what the cashier
                            // sees for lookup.
                            return this.CheckOrder(orderno, "退货/ REFUND", reject_no, msg);
                        }
                    }
                    else
                    {
                        _auo_param.msg = "消费失败！" + return_code + "错误描述：" + return_msg;
                        return -1;
                    }

                }
                catch (Exception ex)
                {
                    // As in the sale, a failure after sending cannot prove the refund did not
                    // happen, so the cashier confirms it.
                    Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message.ToString() + ";走人工确认");
                    string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + reject_no;
                    string orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return this.CheckOrder(orderno, "退货/ REFUND", reject_no, msg);
                }
            }
        }



        //轮询查询
        private int SearchPayReslut(Km_UnionPayParm auo_param, string out_trade_no, string trade_date, string trade_time)
        {
            // Repeats the sale query until a final answer: 1 on "00" (with pay_order_id set), -1
            // on any other final code, on 30 unanswered tries, or on an exception, which also
            // writes msg.
            _auo_param = auo_param;
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl);

            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            string term_id = Ini.ReadString("UNIONPAY", "term_id", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");

            try
            {
                // i runs 1 to 30, so at most 30 queries, each preceded by a 4-second wait: up to
                // about 120 seconds during which the calling thread is blocked.
                for (int i = 1; i < 31; i++)
                { //等正在处理

                    // Waiting before the first query gives the platform time after the 01/05 reply
                    // that led here.
                    System.Threading.Thread.Sleep(4000);

                    // The query is identified by out_trade_no plus the original trade date and
                    // time; no amount is sent.
                    Dictionary<string, object> strSigndic = new Dictionary<string, object>();
                    strSigndic.Add("mer_id", mer_id);
                    strSigndic.Add("term_id", term_id);
                    strSigndic.Add("out_trade_no", out_trade_no);
                    strSigndic.Add("trade_date", trade_date);
                    strSigndic.Add("trade_time", trade_time);

                    //* 查询加签 */
                    string sign = CreateSign(strSigndic, prikeypath);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 加签结果 ==> " + sign);

                    // 查询发起交易请求
                    /* 加密 */
                    string adss = RSAEncrypt(strSigndic, pubkeypath);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 加密结果 ==> " + adss);

                    // trans_type "02" is the query; everything else in the envelope matches the
                    // sale.
                    var jdata = new Dictionary<string, object> {
                    { "trans_type", "02"},//交易类型
                    { "app_id", app_id}, //公共参数：接入平台为应用分配的应用编号，接入平台唯一标识
                    { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "sign", sign },
                    { "format", "json" },
                    { "charset", "UTF-8" },
                    { "encrypt_type", "RSA" },
                    { "sign_type", "RSA2-RSAWithSha256" },
                    { "biz_content", adss}
                    };

                    // Json处理
                    string abc = Json.ToJson(jdata);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 传入参数：" + abc);

                    string sResult = DoPost(postUrl, abc, "application/json", "application/json");
                    Km_Log.WriteLog("第" + i.ToString() + "查询返回 =====>：" + sResult);

                    JObject sjo = JsonConvert.DeserializeObject<JObject>(sResult);
                    string sbizcont = sjo["response_biz_content"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询 response_biz_content获取:" + sbizcont);

                    string aaa = RSADecrypt(sbizcont, prikeypath);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 response_biz_content解密:" + aaa);

                    JObject jo = JsonConvert.DeserializeObject<JObject>(aaa);


                    string return_code = jo["return_code"].ToString();
                    string return_msg = jo["return_msg"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询返回码:" + return_code + "结果描述：" + return_msg);
                    // Only here is the platform order id taken from a query reply, for the sale
                    // receipt.
                    if (return_code == "00")
                    {
                        pay_order_id = jo["order_id"].ToString();
                        return 1;
                    }
                    else if (return_code == "01" || return_code == "05")
                    {

                    }
                    else
                    {
                        // Any code other than 00, 01 or 05 stops polling at once.
                        return -1;
                    }
                }
                // All 30 tries returned 01 or 05.
                return -1;
            }
            catch (Exception ex)
            {
                // Errors inside the loop end polling; the caller then overwrites msg when it opens
                // manual confirmation.
                string sTmp = "查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }

        /// <summary>
        /// Refund counterpart of SearchPayReslut: same 30 tries, 4-second wait and code handling,
        /// but the query carries only mer_id, term_id and reject_no, and success stores no order
        /// id.
        /// </summary>
        private int SearchReFundReslut(Km_UnionPayParm auo_param, string reject_no)
        {
            _auo_param = auo_param;
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl);

            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            string term_id = Ini.ReadString("UNIONPAY", "term_id", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");

            try
            {
                for (int i = 1; i < 31; i++)
                { //等正在处理

                    System.Threading.Thread.Sleep(4000);

                    Dictionary<string, object> strSigndic = new Dictionary<string, object>();
                    strSigndic.Add("mer_id", mer_id);
                    strSigndic.Add("term_id", term_id);
                    // The refund number alone identifies the refund being queried.
                    strSigndic.Add("reject_no", reject_no);

                    //* 退货查询加签 */
                    string sign = CreateSign(strSigndic, prikeypath);
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询 加签结果 ==> " + sign);

                    // 退货查询发起交易请求
                    /* 加密 */
                    string adss = RSAEncrypt(strSigndic, pubkeypath);
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询 加密结果 ==> " + adss);

                    // trans_type "05" is the refund query.
                    var jdata = new Dictionary<string, object> {
                    { "trans_type", "05"},//交易类型
                    { "app_id", app_id}, //公共参数：接入平台为应用分配的应用编号，接入平台唯一标识
                    { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "format", "json" },
                    { "charset", "UTF-8" },
                    { "encrypt_type", "RSA" },
                    { "sign_type", "RSA2-RSAWithSha256" },
                    { "sign", sign },
                    { "biz_content", adss}
                    };

                    // Json处理
                    string abc = Json.ToJson(jdata);
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询 传入参数：" + abc);

                    string sResult = DoPost(postUrl, abc, "application/json", "application/json");
                    Km_Log.WriteLog("第" + i.ToString() + "退货查询返回 =====>：" + sResult);

                    JObject sjo = JsonConvert.DeserializeObject<JObject>(sResult);
                    string sbizcont = sjo["response_biz_content"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询 response_biz_contentwf_unionpay:" + sbizcont);

                    string aaa = RSADecrypt(sbizcont, prikeypath);
                    Km_Log.WriteLog("第" + i.ToString() + "查询 response_biz_content解密:" + aaa);

                    JObject jo = JsonConvert.DeserializeObject<JObject>(aaa);


                    string return_code = jo["return_code"].ToString();
                    string return_msg = jo["return_msg"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "查询返回码:" + return_code + "结果描述：" + return_msg);
                    if (return_code == "00")
                    {
                        // Success here yields only the status; the refund receipt uses order_id
                        // and reject_no from the caller.
                        return 1;
                    }
                    else if (return_code == "01" || return_code == "05")
                    {

                    }
                    else
                    {
                        return -1;
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                string sTmp = "退货查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return -1;
            }
        }



        /// <summary>
        /// 发起post请求，获取银行应答报文
        /// </summary>
        /// <param name="url">请求url</param>
        /// <param name="postData">请求数据</param>
        /// <param name="contentType">请求头数据类型</param>
        /// <param name="acceptType">接收类型</param>
        /// <returns>应答报文</returns>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            // Sends postData as UTF-8 in a single POST and returns the whole response body read as
            // UTF-8; any error is rethrown to the caller's catch.
            try
            {

                // ServerCertificateValidationCallback is process-wide, so assigning it here
                // affects every later HTTPS request made through ServicePointManager in this
                // process.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url);
                webrequest.ContentType = contentType;
                webrequest.Accept = acceptType;
                webrequest.Method = "POST";
                //关闭长连接会修复PSBC_4 (未能建立安全的SSL/TLS连接: 未能安全的连接到 URL。: WebExceptionStatus ConnectionClosed)
                webrequest.KeepAlive = false;
                webrequest.GetRequestStream();

                // The body is UTF-8 to match the "charset" value sent in the envelope.
                byte[] bytes = Encoding.UTF8.GetBytes(postData);
                using (var sw = webrequest.GetRequestStream())
                {
                    sw.Write(bytes, 0, bytes.Length);
                    sw.Close();
                }

                // GetResponse throws a WebException for HTTP error statuses, so only successful
                // responses reach ReadToEnd.
                WebResponse response = webrequest.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader sreader = new StreamReader(stream, System.Text.Encoding.UTF8);
                return sreader.ReadToEnd();
            }
            catch (Exception e)
            {
                // Rethrowing lets UnionPay_Sale and UnionPay_Return treat network failures as
                // unknown outcomes.
                throw e;
            }
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reports no name, chain or
        /// availability errors.
        /// </summary>
        private bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        // 调用加签
        public string CreateSign(Dictionary<string, object> strsign, string prikeypath)
        {

            // The JSON text of the business fields is what gets signed, so it must be built from
            // the same dictionary that RSAEncrypt serialises.
            string signString = Json.ToJson(strsign);
            try
            {
                Km_Log.WriteLog("待加签字符串：" + signString);

                // The private key file is read as text on every call and parsed by
                // RsaKeyHelper.loadPrivateKeyPk8.
                Org.BouncyCastle.Crypto.AsymmetricKeyParameter privateKey = RsaKeyHelper.loadPrivateKeyPk8(GetFiledata(prikeypath));
                // SHA-256 with RSA, matching the "RSA2-RSAWithSha256" sign_type sent in the
                // envelope.
                Org.BouncyCastle.Crypto.ISigner signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA256WithRSA");
                signer.Init(true, privateKey);
                byte[] buff = Encoding.UTF8.GetBytes(signString);
                signer.BlockUpdate(buff, 0, buff.Length);
                // The signature bytes are Base64-encoded for the JSON "sign" field.
                return Convert.ToBase64String(signer.GenerateSignature());
            }
            catch (Exception ex)
            {
                // Failure is reported through _auo_param.msg and an empty string, so _auo_param
                // must already be set when this is called.
                string sTmp = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(sTmp);
                _auo_param.msg = "提示:" + sTmp;
                return "";
            }
        }

        // 读取文件
        private static string GetFiledata(string file)
        {

            // File.ReadAllText throws if the path is empty or the file is missing; the caller's
            // handling decides what happens next.
            return System.IO.File.ReadAllText(file);
        }

        //调用加密
        private string RSAEncrypt(Dictionary<string, object> strsign, string pubkeypath)
        {
            // Encrypts the JSON of the business fields with the bank public key in blocks and
            // returns one Base64 string of all cipher blocks.
            string signString = Json.ToJson(strsign);
            Km_Log.WriteLog("待加密字符串：" + signString);

            // The key file text is cleaned with KeyClear, then turned into the XML form that
            // RSACryptoServiceProvider.FromXmlString needs.
            string pk = PayUtils.RSAPublicKeyJava2DotNet(RsaKeyHelper.KeyClear(GetFiledata(pubkeypath)));
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                byte[] cleartext = Encoding.UTF8.GetBytes(signString);

                rsa.FromXmlString(pk);
                // PKCS#1 v1.5 padding takes 11 bytes per block: a 2048-bit key gives 256 - 11 =
                // 245 plaintext bytes per block, so 600 bytes split into 245, 245 and 110.
                int bufferSize = (rsa.KeySize / 8 - 11);
                byte[] buffer = new byte[bufferSize];


                using (MemoryStream inputStream = new MemoryStream(cleartext), outputStream = new MemoryStream())
                {
                    while (true)
                    {
                        //读取明文并分段加密
                        int readSize = inputStream.Read(buffer, 0, bufferSize);
                        if (readSize <= 0)
                        {
                            break;
                        }
                        byte[] temp = new byte[readSize];
                        Array.Copy(buffer, 0, temp, 0, readSize);
                        // false selects PKCS#1 v1.5 padding; each block encrypts to KeySize/8
                        // bytes, so the 600-byte example yields 3 × 256 = 768 bytes.
                        byte[] encryptedBytes = rsa.Encrypt(temp, false);
                        //将密文写入输出流
                        outputStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                    }
                    // Cipher blocks are concatenated before Base64, so the receiver must split on
                    // the key size, as RSADecrypt does.
                    return Convert.ToBase64String(outputStream.ToArray());
                }
            }

        }
        /// <summary>
        /// 解密银行返回的业务数据
        /// </summary>
        /// <param name="content">银行返回密文</param>
        /// <returns></returns>
        private string RSADecrypt(string content, string prikeypath)
        {

            // Decrypts the Base64 biz content with the merchant private key, block by block, and
            // returns the text.
            string pk = GetFiledata(prikeypath);
            pk = RsaKeyHelper.KeyClear(pk);
            pk = PayUtils.RSAPrivateKeyJava2DotNet(pk);

            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                byte[] encryptedBytes = Convert.FromBase64String(content);

                rsa.FromXmlString(pk);
                // Cipher blocks are exactly KeySize/8 bytes, e.g. 256 for a 2048-bit key; a length
                // that is not a multiple leaves a short final block, which Decrypt rejects.
                int bufferSize = (rsa.KeySize / 8);
                byte[] buffer = new byte[bufferSize];
                using (MemoryStream inputStream = new MemoryStream(encryptedBytes), outputStream = new MemoryStream())
                {
                    while (true)
                    {
                        //读取密文并分段解密
                        int readSize = inputStream.Read(buffer, 0, bufferSize);
                        if (readSize <= 0)
                        {
                            break;
                        }
                        byte[] temp = new byte[readSize];
                        Array.Copy(buffer, 0, temp, 0, readSize);
                        // false selects PKCS#1 v1.5 padding, matching RSAEncrypt.
                        byte[] rawBytes = rsa.Decrypt(temp, false);
                        //将明文写入输出流
                        outputStream.Write(rawBytes, 0, rawBytes.Length);
                    }
                    // The decrypted reply is read as GBK, while requests are encoded as UTF-8.
                    return Encoding.GetEncoding("GBK").GetString(outputStream.ToArray());
                }
            }
        }

        //打印
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string pay_order_id, string out_trade_no, string out_refund_no)
        {
            // Builds a plain-text receipt; the order, merchant and refund number sections appear
            // only when their argument is not an empty string.
            StringBuilder pitem = new StringBuilder();
            pitem.Append("           POS签购单           \r\n");
            pitem.Append("-------------------------------\r\n");
            pitem.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            pitem.Append("日期时间: " + datetime + "\r\n");
            pitem.Append("金额: RMB " + money + "\r\n");
            pitem.Append("交易类型: " + trade_type + "\r\n");
            // Callers pass "" for numbers that do not apply, e.g. the refund receipt omits the
            // merchant order number.
            if (pay_order_id != "")
            {
                pitem.Append("平台订单号：\r\n");
                pitem.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                pitem.Append("商户订单号：\r\n");
                pitem.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                pitem.Append("退款订单号：\r\n");
                pitem.Append(out_refund_no + "\r\n");
            }
            pitem.Append("-------------------------------\r\n");
            pitem.Append("            仅供参考             \r\n");
            // Encoding.Default is the system ANSI code page, so the receipt's Chinese text depends
            // on the machine's locale settings.
            Byte[] bytes = System.Text.Encoding.Default.GetBytes(pitem.ToString());
            // FileMode.Create replaces an existing file, so each receipt overwrites the previous
            // one.
            FileStream fsUploadFile = new FileStream(path, FileMode.Create, FileAccess.Write);
            fsUploadFile.Write(bytes, 0, bytes.Length);
            fsUploadFile.Close();
        }


        //关单处理
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            // Shows ErrMsg to the cashier, who decides the outcome; a confirmation writes a
            // receipt and returns 1, a rejection returns -1.
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();
            // Union_Result is true only when the cashier confirms the transaction succeeded.
            if (frm.Union_Result == true)
            {

                var printfile = Km_Log.AppDir + "\\ kmprintfile.txt";

                this._auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // No platform order number is known here, so the receipt lists only the merchant
                // or refund number passed in.
                WritePrintFile(printfile, order_no, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), trade_type, "", out_trade_no, "");
                if (File.Exists(printfile))
                    _auo_param.PrintFile = printfile;

                // CardNo records that the result was confirmed by hand, followed by the number the
                // cashier entered in the dialog.
                this._auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            else
            {
                // The cashier's rejection is final; no further query is made.
                this._auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;

            }
        }
        /// <summary>
        /// Provider descriptor in three parts: code before ':', display name before '*', and the
        /// class name after it.
        /// </summary>
        public static string UnionType = "CS5" + ":" + "创识扫码平台(V2.0)5" + "*" + "Km_UnionPaycs5"; //五方融合要增加的参数变动 供开发选择
    }

}

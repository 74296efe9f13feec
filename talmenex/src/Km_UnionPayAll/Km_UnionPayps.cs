/*
 * Drives the native library PSMIS.dll through its single PosTransCmd entry point to run balance,
 * sale, void, refund, sign-in, settlement and reprint requests. Each operation stores the caller's
 * parameter object and first checks that the DLL file is in the current directory. It then gathers
 * any extra input through modal dialogs, builds a flat JSON request keyed by pstransid, and passes
 * it to the native call together with a response buffer. A call succeeds only if the native return
 * is 0 and the parsed response has rspCode "00". Results go back as an int (1 for success, -1 for
 * failure or cancel) and as a readable text in the parameter object's msg.
 */
namespace talmenex.Km_UnionPayAll
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Each override follows one request and response pattern and differs only in the pstransid
    /// code, the extra JSON fields and the dialogs shown before the native call.
    /// </summary>
    public class Km_UnionPayps : Km_UnionPayClass
    {
        /// <summary>
        /// Overwritten at the start of every public call and used for both input and output, so the
        /// caller reads msg from the same object it passed in. Because this is instance state,
        /// overlapping calls on one instance would replace each other's reference.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Public descriptor made of a display label and this class's name, with '*' between them.
        /// </summary>
        public static string UnionType = "PS:广西建设银行浦思 MIS 接口*Km_UnionPayps";

        /// <summary>
        /// With Ansi StringBuilder marshaling the request goes out as narrow characters, and the
        /// DLL writes the response into a buffer sized from rspmsg's capacity. Callers treat any
        /// nonzero return as failure and do not read the buffer in that case.
        /// </summary>
        [DllImport("PSMIS.dll", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Ansi, EntryPoint="PosTransCmd")]
        private static extern int PosTransCmd(StringBuilder reqmsg, StringBuilder rspmsg);
        /// <summary>
        /// Sends a request whose only field is pstransid "04". It returns 1 when the native call
        /// and the response both report success, and -1 otherwise, with the reason in msg.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            // A missing file turns into a message and -1 here, instead of a DllNotFoundException
            // at the first native call. The check looks only in the current working directory,
            // which is not always the folder the executable is in.
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            Dictionary<string, object> dictionary = new Dictionary<string, object>
            {
                { 
                    "pstransid",
                    "04"
                }
            };
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("查余 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            // Capacity 0x2710 is 10000 characters, the largest response the native side can write
            // back.
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Balance 传入参数:" + reqmsg.ToString(), null);
                // The return code is checked before the buffer is parsed, because on a nonzero
                // result the buffer contents are not used.
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Balance 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                // Malformed JSON makes Parse throw, and a missing rspCode or rspMsg key gives
                // null, so ToString throws NullReferenceException. Both land in the catch below
                // and return -1.
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                // Any response code other than the exact string "00" counts as a failure, and
                // rspMsg is copied into msg so the caller can show the device's own description.
                if (rspCode != "00")
                {
                    this._auo_param.msg = "查余失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Balance 查余失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "查询余额成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Balance 查询余额成功!", null);
            }
            catch (Exception exception)
            {
                // Every exception inside the try, whether from the native call, JSON parsing or a
                // missing key, becomes msg text and -1, so nothing escapes to the caller from this
                // block.
                string errorMsg = "PS.UnionPay_Balance 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Asks the user for the original voucher number, then sends pstransid "02" with that
        /// number as orgVoucherNo. UnionPay_Return also calls this method when the user picks the
        /// void option there.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            // The form is built with the parameter object, so it sees this RetType while shown.
            // RetType is cleared right after so later operations don't inherit the label.
            this._auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易凭证号_6/");
            retForm.ShowDialog();
            this._auo_param.RetType = "";
            // An empty Returns from the form means the user cancelled, and no request reaches the
            // device.
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "取消银联撤销操作";
                return -1;
            }
            int result = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            string cashNo = this._auo_param.CashNo + new string(' ', 10 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 10 - this._auo_param.OperNo.Length);
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("pstransid", "02");
            // OrgSerialNo is the value the form collected for the field named in its spec string,
            // passed through unchanged.
            dictionary.Add("orgVoucherNo", retForm.OrgSerialNo);
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("撤销 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Recall 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Recall 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "撤销失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Recall 撤销失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "撤销成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Recall 撤销成功!", null);
                // result held the amount in cents until here, but the request above never uses it.
                // From this point it only carries the result, so this method returns only 1 or -1.
                result = 1;
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Recall 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                result = -1;
            }
            // Holds 1 if the success branch ran or -1 if the catch ran, because the early returns
            // inside the try leave before this line.
            return result;
        }

        /// <summary>
        /// Builds either a card sale (pstransid "01") or, when the payment-way dialog returns its
        /// QR option, a scan sale (pstransid "92") with the scanned code. Both carry the amount and
        /// a generated order number.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            string pstransid = "";
            string authCode = "";
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            // The amount goes from yuan to whole cents. Convert.ToInt32 rounds to the nearest
            // integer (ties to even), so a product like 1998.9999… for 19.99 still becomes 1999.
            // An amount above int.MaxValue cents throws OverflowException; this happens outside
            // the try, so it reaches the caller.
            int result = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            // The value is zero-padded to 12 digits, so 1999 becomes "000000001999". A negative
            // value would carry a leading minus sign before the digits.
            string amt = result.ToString("000000000000");
            string cashNo = this._auo_param.CashNo + new string(' ', 10 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 10 - this._auo_param.OperNo.Length);
            // The order number is 14 digits of local time followed by the last six characters of
            // FlowNo, left-padded with zeros. FlowNo "42" gives "000042", and "1234567" gives
            // "234567", so the result is always 20 characters.
            string orderNo = DateTime.Now.ToString("yyyyMMddHHmmss") + (("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6));
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // int.Parse throws on a null or non-numeric MobilePay outside the try. Values below 2
            // skip the dialog, leave pstransid empty and fall through to the card request.
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway way = new Km_UnionPayway(this._auo_param);
                way.ShowDialog();
                pstransid = way.Returns;
            }
            // Matches the dialog's exact returned label. Any other return, including an empty one
            // when the dialog is closed, selects the card path rather than cancelling.
            if (pstransid == "微信支付宝(F2)")
            {
                // The "W" argument is the one this sale path passes; the refund path passes "W1"
                // to the same dialog class. An empty result cancels the sale before any request is
                // sent.
                Km_UnionPaywayInfo info = new Km_UnionPaywayInfo("W");
                info.ShowDialog();
                authCode = info.Returns;
                if (authCode == "")
                {
                    this._auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
                // The dialog returns a text value here, which is sent as qrCode, the field that
                // separates this request from the card request below.
                dictionary.Add("pstransid", "92");
                dictionary.Add("amt", amt);
                dictionary.Add("qrCode", authCode);
                dictionary.Add("orderNo", orderNo);
            }
            else
            {
                // The card path sends only the transaction code, the amount and the order number.
                dictionary.Add("pstransid", "01");
                dictionary.Add("amt", amt);
                dictionary.Add("orderNo", orderNo);
            }
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("消费 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Sale 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Sale 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "消费失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Sale消费失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "消费成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Sale 消费成功!", null);
                // result held the amount in cents up to this point. Reusing it as the status means
                // the method returns only 1 or -1.
                result = 1;
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Sale 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// First asks whether to void or refund. A void is handed to UnionPay_Recall, which repeats
        /// the DLL check and stores the parameter again. Otherwise it collects the original
        /// reference number and date, then sends a card refund ("03") or a QR refund ("94").
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            string payway = "";
            string payurl = "";
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            Km_UnionRetTypeSelect select = new Km_UnionRetTypeSelect();
            select.ShowDialog();
            // Only this exact label leads to a void. Any other result, including closing the
            // selector, continues as a refund.
            if (select.Returns == "撤消交易")
            {
                return this.UnionPay_Recall(this._auo_param);
            }
            this._auo_param.RetType = "退货";
            // The spec string names two fields, and the form hands them back through OrgSerialNo
            // and OrgAuthId, which are read just below.
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原参考号_12/原交易日期_4/");
            retForm.ShowDialog();
            this._auo_param.RetType = "";
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "取消银联退货操作";
                return -1;
            }
            // OrgSerialNo is sent as orgRefNo and OrgAuthId as orgTransDate. The names come from
            // the form, while the JSON keys come from the fields it asked for.
            string orgSerialNo = retForm.OrgSerialNo;
            string orgAuthId = retForm.OrgAuthId;
            int result = Convert.ToInt32(this._auo_param.SaleMoney * 100.0);
            string amt = result.ToString("000000000000");
            string cashNo = this._auo_param.CashNo + new string(' ', 10 - this._auo_param.CashNo.Length);
            string operNo = this._auo_param.OperNo + new string(' ', 10 - this._auo_param.OperNo.Length);
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // Same rule as in the sale: the payment-way dialog appears only when MobilePay parses
            // to 2 or more, and a parse failure escapes to the caller.
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway way = new Km_UnionPayway(this._auo_param);
                way.ShowDialog();
                payway = way.Returns;
            }
            if (payway == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo info = new Km_UnionPaywayInfo("W1");
                info.ShowDialog();
                // The text entered in this dialog becomes orgOrderNo. It is the only field the QR
                // refund has that the card refund lacks.
                payurl = info.Returns;
                if (payurl == "")
                {
                    this._auo_param.msg = "取消微信支付宝退货操作！";
                    return -1;
                }
                dictionary.Add("pstransid", "94");
                dictionary.Add("amt", amt);
                dictionary.Add("orgRefNo", orgSerialNo);
                dictionary.Add("orgTransDate", orgAuthId);
                dictionary.Add("orgOrderNo", payurl);
            }
            else
            {
                // The card refund carries the amount and the two original-transaction fields but
                // no order number.
                dictionary.Add("pstransid", "03");
                dictionary.Add("amt", amt);
                dictionary.Add("orgRefNo", orgSerialNo);
                dictionary.Add("orgTransDate", orgAuthId);
            }
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("退货 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Return 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Return 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "退货失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Return 退货失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "退货成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Return 退货成功!", null);
                result = 1;
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Return 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Sends only pstransid "51" and reports success in the same way as the balance query. No
        /// dialog or parameter fields go into the request.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            Dictionary<string, object> dictionary = new Dictionary<string, object>
            {
                { 
                    "pstransid",
                    "51"
                }
            };
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("签到 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Signin 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Signin 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "签到失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Signin 签到失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "签到成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Signin 签到成功!", null);
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Signin 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sends only pstransid "52", with the same checks and result handling as sign-in.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            Dictionary<string, object> dictionary = new Dictionary<string, object>
            {
                { 
                    "pstransid",
                    "52"
                }
            };
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("结算 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Settle 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Settle 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "结算失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Settle 结算失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "结算成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Settle 结算成功!", null);
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Settle 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Sends pstransid "61" with a fixed orgVoucherNo of "000000" and printFlag "2", so no user
        /// input is needed. UnionPay_Reprint_Anyone sends the same request with a voucher number
        /// the user enters.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            Dictionary<string, object> dictionary = new Dictionary<string, object>
            {
                {
                    "pstransid",
                    "61"
                },
                {
                    "orgVoucherNo",
                    "000000"
                },
                {
                    "printFlag",
                    "2"
                }
            };
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("重打印 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "重打印失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint 重打印失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "重打印成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint 重打印成功!", null);
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Reprint 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// The same reprint request as UnionPay_Reprint, except that orgVoucherNo comes from the
        /// return form. Cancelling that form returns -1 before any device call.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            int num;
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\PSMIS.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PSMIS.dll!";
                return -1;
            }
            // RetType tells the shared return form which operation it is serving. It is reset
            // right after the dialog closes, just as in the void and refund flows.
            this._auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易凭证号_6/");
            retForm.ShowDialog();
            this._auo_param.RetType = "";
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "取消银联重打印操作";
                return -1;
            }
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("pstransid", "61");
            // The voucher number the user typed replaces the fixed "000000" that UnionPay_Reprint
            // sends, while printFlag stays "2".
            dictionary.Add("orgVoucherNo", retForm.OrgSerialNo);
            dictionary.Add("printFlag", "2");
            string text = Json.ToJson(dictionary);
            Km_Log.WriteLog("重打印 传入json：" + text, "", null);
            StringBuilder reqmsg = new StringBuilder(text);
            StringBuilder rspmsg = new StringBuilder(0x2710);
            try
            {
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint_Anyone 传入参数:" + reqmsg.ToString(), null);
                num = PosTransCmd(reqmsg, rspmsg);
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint_Anyone 传出参数:" + rspmsg.ToString(), null);
                if (num != 0)
                {
                    this._auo_param.msg = "刷卡交易失败！返回值：" + num.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + num.ToString(), null);
                    return -1;
                }
                JObject rsp = JObject.Parse(rspmsg.ToString());
                string rspCode = rsp["rspCode"].ToString();
                string rspMsg = rsp["rspMsg"].ToString();
                if (rspCode != "00")
                {
                    this._auo_param.msg = "重打印失败！响应码：" + rspCode + "描述：" + rspMsg;
                    Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint_Anyone 重打印失败! 响应码：" + rspCode + "描述：" + rspMsg, null);
                    return -1;
                }
                this._auo_param.msg = "重打印成功!";
                Km_Log.WriteLog("UnionPay", "PS.UnionPay_Reprint_Anyone 重打印成功!", null);
            }
            catch (Exception exception)
            {
                string errorMsg = "PS.UnionPay_Reprint_Anyone 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg, null);
                this._auo_param.msg = "提示:" + errorMsg;
                return -1;
            }
            return 1;
        }
    }
}

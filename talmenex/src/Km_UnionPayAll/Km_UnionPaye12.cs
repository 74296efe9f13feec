/*
 * Drives a card and mobile-payment terminal through the native BankTrans entry point in
 * MisPos.dll. Each public method follows the same path: store the parameter object, check that the
 * DLL file exists, and build a fixed-width ANSI request. Some methods first ask the cashier for
 * extra data in a dialog. The method then calls BankTrans once, judges the result only by the
 * first two characters of the response, and writes status text, card number and print-file path
 * back onto the shared parameter object. It returns 1 on success and -1 on failure. The wallet
 * sale and return paths add a delayed follow-up query when the first call fails.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations for this terminal. Each override rebuilds its
    /// request from CashNo, OperNo and SaleMoney on the parameter object and reports back through
    /// that same object, so callers read msg, CardNo and PrintFile after the call rather than
    /// getting data from the return value.
    /// </summary>
    public class Km_UnionPaye12 : Km_UnionPayClass
    {
        /// <summary>
        /// Static identifier string for this payment type. It is read only through the public field
        /// and is not used inside this class.
        /// </summary>
        public static string UnionType = "E12:福建联迪MIS支付接口_v2.1*Km_UnionPaye12";
        /// <summary>
        /// Computed once, when the type is first used, from the process's current directory at that
        /// moment. A later change of working directory does not move the ini file this class reads.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// The parameter object passed to the call now running. Every public method overwrites it
        /// on entry, and every later step reads and writes through it, so two calls overlapping on
        /// one instance would share this state.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Gives access to the ini file above. Only the "paycode" key in the "UNIONPAY" section is
        /// read, with "0" as the default, to decide whether wallet sales and returns first open the
        /// payment-code dialog.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);

        //交易输出数据
        public struct E12OutPutData
        {
            /// <summary>
            /// Fixed-width ANSI fields laid out in declaration order. The offsets add up: resp_code
            /// (2) plus bank_code (4) plus bank_name (40) puts card_no at offset 46, which is the
            /// offset the methods below use when they cut the card number out of the raw response
            /// string. The methods slice the response string directly and never marshal into this
            /// struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string bank_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string bank_name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string voucher;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string payamount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string disamount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string time;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string custno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string terminalno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string batch;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szoldvoucher;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string oldrefno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string olddate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string issuname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string resp_chin;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string channel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string merorder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string refundorder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string szserial;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string oldtrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szauth;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szoldauth;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szTransactionId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szOutTransactionId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szMerRefundId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string out_extend;
            /// <summary>
            /// The last field, three characters wide. It ends the struct at 567 characters in
            /// total, which fits inside the 576-character response buffers used below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        };

        /// <summary>
        /// Switch checked after each successful sale, cancellation and return. UfBankPayflow is
        /// called only when this equals "1", and with the default "0" no flow record is written.
        /// </summary>
        public static string writeflow = "0";

        /// <summary>
        /// StdCall with CharSet.Ansi, so each StringBuilder is marshalled as an ANSI character
        /// buffer. The native side writes into the response builder up to its capacity. The int
        /// result is ignored by every caller, which checks only the response code in the first two
        /// characters.
        /// </summary>
        [DllImport("MisPos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static int BankTrans(StringBuilder request, StringBuilder response);

        //查余
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Must be assigned before anything else, because the failure paths report through
            // _auo_param.msg.
            _auo_param = auo_param;

            // Relative path, so it is resolved against the current working directory. This check
            // runs before any padding or parsing, so a missing DLL returns -1 with a message and
            // no exception.
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // Right-pads each number to 8 characters. For example, CashNo "01" becomes "01"
            // followed by 6 spaces. A value longer than 8 gives a negative count, and the string
            // constructor then throws. That throw happens outside the try block, so it reaches the
            // caller.
            string sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string sz_amount;
            int li_List;
            // Money goes to whole cents, zero-padded to 12 digits. For example, 12.34 becomes 1234
            // and then "000000001234". The amount is sent even for operations that do not charge
            // anything.
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The request is 8 + 8 + 2 + 12 + 233 + 12 + 749 = 1024 characters. The two-character
            // field after the operator number is "03" here, and each method sends its own value in
            // that position. The 233 spaces cover the area that the sale and return requests fill
            // with card, reference and memo data.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "03" + sz_amount + new string(' ', 233) + new string('0', 12) + new string(' ', 749));
            // The 576 here is a capacity, not content. It sizes the buffer the native call writes
            // the response into.
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Balance 传入参数：=" + req.ToString(), "", null);
                // Both the request and the response are logged in full before the response is
                // checked.
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Balance 传出参数：=" + res.ToString(), "", null);

                // Only the response code at offset 0 decides the outcome. "00" is success and any
                // other value is failure.
                if (res.ToString().Substring(0, 2) != "00")
                {
                    // The 40 characters at offset 223 of the response are shown as the description
                    // text. If the response is shorter than 263 characters, Substring throws and
                    // the catch below turns the exception into the message.
                    _auo_param.msg = "查余额失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "查余额成功";
                    Km_Log.WriteLog("查余成功", "", null);
                }
            }
            catch (Exception e1)
            {
                // Any exception inside the try, including a call into the DLL failing or a
                // response too short to slice, ends up here and returns -1. The message text is
                // shared with the other methods apart from the method name.
                string mlog = "UnionPay_Banlance 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            // Reached only after a "00" response. msg has already been set to the success text.
            return 1;
        }

        //撤销
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string sz_amount, SerialNo;
            int li_List;

            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // RetType is set before the dialog is built, and the dialog is given the parameter
            // object, so it can show which operation is being entered.
            _auo_param.RetType = "撤消交易";
            // Asks for the original voucher number. The second argument is the prompt label with
            // its expected length, 6.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6");
            frm.ShowDialog();

            // An empty Returns means the dialog was closed without confirming. The method stops
            // with -1 before anything is sent to the terminal.
            if (frm.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            // Left-pads the voucher number with zeros to 6 digits, for example "123" becomes
            // "000123". This runs outside the try block, so an entry longer than 6 characters
            // throws to the caller.
            SerialNo = new string('0', 6 - frm.OrgSerialNo.Length) + frm.OrgSerialNo;
            // The voucher number sits after 30 header characters plus 26 spaces, at offset 56. The
            // remaining lengths keep the request at 1024 characters: 30 + 26 + 6 + 201 + 12 + 749.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "01" + sz_amount + new string(' ', 26) + SerialNo + new string(' ', 201) + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Recall 传入参数：=" + req.ToString(), "", null);

                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Recall 传出参数：=" + res.ToString(), "", null);
                if (res.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "撤销成功";
                    Km_Log.WriteLog("撤销成功", "", null);
                    // The cancellation is reported to UfBankPayflow with "2" as its first
                    // argument. The sale path passes "1".
                    string SerialNo1 = "2";
                    string paytype;
                    // Takes the two characters at offset 263 of the response as the payment type.
                    // They are passed on to UfBankPayflow unchanged.
                    paytype = res.ToString().Substring(263, 2);
                    Km_Log.WriteLog("撤销返回付款方式：" + paytype, "", null);
                    // The 20-character card_no field at offset 46 is copied as is, including any
                    // padding.
                    _auo_param.CardNo = res.ToString().Substring(46, 20);           //卡号
                    Km_Log.WriteLog("撤销返回卡号：" + _auo_param.CardNo, "", null);
                    // Checked here, after the response fields have been read, so the flow record
                    // gets the returned payment type and card number.
                    if (writeflow == "1")
                    {
                        UfBankPayflow(SerialNo1, paytype, _auo_param);
                    }
                    // The slip file is looked for in AppDir. PrintFile is set only if the file
                    // exists, so otherwise it keeps whatever value it had before.
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Recall 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            return 1;
        }

        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sz_cashno, sz_operno, sz_amount;
            string sstype = "";
            string sz_loopno = "";
            string requestmemo = "";

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            string SerialNo, AuthorizeNo;
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // MobilePay must be a whole number. int.Parse throws outside the try block on anything
            // else. Only values of 2 or more show the payment-method dialog, and below 2 sstype
            // stays empty, which falls to the bank card branch.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                sstype = frm.Returns;
            }

            // The wallet branch is chosen only when the dialog returns exactly this label text.
            // Any other non-empty choice, or an empty one, goes to the bank card branch.
            if (sstype == "微信支付宝(F2)")
            {
                sz_loopno = "32";
                // When paycode is "1" the cashier must enter the wallet data. Cancelling that
                // dialog aborts the return before anything is sent.
                if (Ini.ReadString("UNIONPAY", "paycode", "0") == "1")
                {
                    // The dialog is opened with the mode string "N1". The sale path uses "N" and
                    // the order query uses "N2".
                    Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("N1");
                    frm.ShowDialog();
                    requestmemo = frm.Returns;
                    if (requestmemo == "")
                    {
                        _auo_param.msg = "取消微信支付宝退货操作";
                        return -1;
                    }
                }
                // Fillers for the wallet return: 12 zeros and 8 spaces. They match the widths of
                // the reference and authorisation fields used by the card return, so the request
                // length stays the same.
                SerialNo = new string('0', 12);
                AuthorizeNo = new string(' ', 8);
            }
            else
            {
                //选择撤消还是退货交易类型
                Km_UnionRetTypeSelect frmRetTypeSelect = new Km_UnionRetTypeSelect();
                // This selector is shown even when the payment-method dialog was skipped or
                // cancelled.
                frmRetTypeSelect.ShowDialog();
                if (frmRetTypeSelect.Returns == "")
                {
                    _auo_param.msg = "取消交易选择";
                    return -1;
                }
                else if (frmRetTypeSelect.Returns == "撤消交易")
                {
                    // Cancellation is handed off entirely to UnionPay_Recall, with the same
                    // parameter object. Its return value and messages become this method's result.
                    return UnionPay_Recall(auo_param);
                }
                // Only the card return path reaches this point. RetType is set after the recall
                // hand-off, so a cancellation sees the RetType that UnionPay_Recall assigns.
                sz_loopno = "02";
                _auo_param.RetType = "退货";
                // The dialog asks for the original reference number (12) and the original date
                // (8). This code reads OrgSerialNo and OrgAuthId from it.
                Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                frm.ShowDialog();

                if (frm.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                // Both values are used as the dialog returns them, without padding. The request
                // keeps its 1024-character layout only if OrgAuthId is 8 characters and
                // OrgSerialNo is 12, the same widths as the wallet fillers.
                SerialNo = frm.OrgSerialNo;
                AuthorizeNo = frm.OrgAuthId;
            }

            // Pads the memo to exactly 60 characters. An empty memo becomes 60 spaces. A memo
            // longer than 60 gives a negative count and throws before the try block.
            requestmemo = requestmemo + new string(' ', 60 - requestmemo.Length);
            // Layout: 30 header characters, then authorisation (8), 6 spaces, reference (12), 6
            // spaces, 141 spaces, memo (60), 12 zeros and 749 spaces, which is 1024. The memo
            // starts at offset 203.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + sz_loopno + sz_amount + AuthorizeNo + new string(' ', 6) + SerialNo
                                                  + new string(' ', 6) + new string(' ', 141) + requestmemo + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Return 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Return 传出参数：=" + res.ToString(), "", null);

                if (res.ToString().Substring(0, 2) != "00")
                {
                    // Only a failed wallet return ("32") gets a follow-up. A failed card return
                    // just reports the code and description.
                    if (sz_loopno == "32")
                    {
                        string requestmemo1 = "";
                        requestmemo1 = requestmemo1 + new string(' ', 60 - requestmemo1.Length);
                        // Blocks the calling thread for 3 seconds before the follow-up query,
                        // which also freezes a UI thread if that is the caller.
                        System.Threading.Thread.Sleep(3000);
                        sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
                        sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
                        sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                        // The follow-up sends "36" with 173 spaces and a blank 60-character memo,
                        // which is also 1024 characters. It carries none of the data the cashier
                        // entered for the return, only the header and amount.
                        StringBuilder req1 = new StringBuilder(sz_cashno + sz_operno + "36" + sz_amount + new string(' ', 173)
                                                                 + requestmemo1 + new string('0', 12) + new string(' ', 749));
                        StringBuilder res1 = new StringBuilder(576);
                        Km_Log.WriteLog("e12.末笔退款查询 传入参数：=" + req1.ToString(), "", null);
                        BankTrans(req1, res1);
                        Km_Log.WriteLog("e12.末笔退款查询 返回响应码：=" + res1.ToString(), "", null);
                        // If the follow-up query also fails, its own code and description are
                        // reported and the method returns -1.
                        if (res1.ToString().Substring(0, 2) != "00")
                        {
                            _auo_param.msg = "末笔退款查询失败:" + res1.ToString().Substring(0, 2) + "描述：" + res1.ToString().Substring(223, 40);
                            Km_Log.WriteLog("末笔退款查询失败: " + res1.ToString().Substring(0, 2) + "描述：" + res1.ToString().Substring(223, 40), "", null);
                            return -1;
                        }
                        else
                        {
                            Km_Log.WriteLog("退货时末笔退款查询成功", "", null);
                            // A successful follow-up turns the whole return into a success, but
                            // msg is not updated. CardNo and PrintFile are not set, and
                            // UfBankPayflow is not called on this path.
                            li_List = 1;
                        }
                    }
                    else
                    {
                        // A failed card return is reported with the text "消费失败" (sale failed), the
                        // same text the sale path uses.
                        _auo_param.msg = "消费失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                        return -1;
                    }
                }
                else
                {
                    // Success handling matches the cancellation path: record "2", read the payment
                    // type at 263 and the card number at 46, optionally write the flow record, and
                    // pick up the slip file.
                    _auo_param.msg = "退货成功";

                    Km_Log.WriteLog("退货成功", "", null);
                    string SerialNo1 = "2";
                    string paytype;
                    paytype = res.ToString().Substring(263, 2);
                    Km_Log.WriteLog("退货返回付款方式：" + paytype, "", null);
                    _auo_param.CardNo = res.ToString().Substring(46, 20);           //卡号
                    Km_Log.WriteLog("退货返回卡号：" + _auo_param.CardNo, "", null);
                    if (writeflow == "1")
                    {
                        UfBankPayflow(SerialNo1, paytype, _auo_param);
                    }
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                    li_List = 1;
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Return 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
            }

            // li_List is assigned on every path that reaches this line: 1 after a direct or
            // follow-up success, -1 from the catch.
            return li_List;
        }

        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sz_cashno, sz_operno, sz_amount;
            string sstype = ""; //支付方式
            string sz_loopno = "";
            string requestmemo = "";

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // Same MobilePay rule as the return path. Non-numeric text throws here, outside the
            // try block.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                sstype = frm.Returns;
            }

            // The wallet sale sends "31". The optional payment-code dialog uses mode "N", and
            // cancelling it aborts before anything is sent.
            if (sstype == "微信支付宝(F2)")
            {
                sz_loopno = "31";
                if (Ini.ReadString("UNIONPAY", "paycode", "0") == "1")
                {
                    Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("N");
                    frm.ShowDialog();
                    requestmemo = frm.Returns;
                    if (requestmemo == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                }
            }
            else
            {
                // An empty choice from the payment-method dialog means it was cancelled. When
                // MobilePay is below 2 the dialog is skipped, sstype stays empty, and the sale
                // goes on as a bank card sale.
                if (sstype == "" && int.Parse(_auo_param.MobilePay) >= 2)
                {
                    _auo_param.msg = "取消银联支付!";
                    return -1;
                }
                sz_loopno = "00";
            }
            // Same 60-character memo padding as the return path. For card sales the memo is empty
            // and becomes 60 spaces.
            requestmemo = requestmemo + new string(' ', 60 - requestmemo.Length);

            // Layout: 30 header characters, 32 spaces, 141 spaces, memo (60), 12 zeros and 749
            // spaces, which is 1024. The memo lands at offset 203, the same position as in the
            // return request.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + sz_loopno + sz_amount + new string(' ', 32) + new string(' ', 141) + requestmemo + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Sale 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Sale 传出参数：=" + res.ToString(), "", null);

                // The success test is written here as == "00", the reverse of the other methods,
                // so the failure handling is in the else branch.
                if (res.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("消费成功", "", null);
                    // The sale passes "1" as the first argument to UfBankPayflow. Cancellation and
                    // return pass "2".
                    string SerialNo = "1";
                    string paytype;
                    paytype = res.ToString().Substring(263, 2);
                    Km_Log.WriteLog("消费返回付款方式：" + paytype, "", null);
                    _auo_param.CardNo = res.ToString().Substring(46, 20);           //卡号
                    Km_Log.WriteLog("消费返回卡号：" + _auo_param.CardNo, "", null);
                    if (writeflow == "1")
                    {
                        UfBankPayflow(SerialNo, paytype, _auo_param);
                    }
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                    li_List = 1;
                }
                else
                {
                    // A failed wallet sale ("31") triggers a follow-up query after 3 seconds. A
                    // failed card sale returns -1 at once with the code and description.
                    if (sz_loopno == "31")
                    {
                        string requestmemo1 = "";
                        requestmemo1 = requestmemo1 + new string(' ', 60 - requestmemo1.Length);
                        System.Threading.Thread.Sleep(3000);
                        sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
                        sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
                        sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                        // The follow-up sends "34" with the same blank-memo layout used by the
                        // return follow-up ("36"). It is 1024 characters long.
                        StringBuilder req1 = new StringBuilder(sz_cashno + sz_operno + "34" + sz_amount + new string(' ', 173)
                                                                 + requestmemo1 + new string('0', 12) + new string(' ', 749));
                        StringBuilder res1 = new StringBuilder(576);
                        Km_Log.WriteLog("e12.消费时订单查询 传入参数：=" + req1.ToString(), "", null);
                        BankTrans(req1, res1);
                        Km_Log.WriteLog("e12.消费时订单查询 返回响应码：=" + res1.ToString(), "", null);
                        if (res1.ToString().Substring(0, 2) != "00")
                        {
                            _auo_param.msg = "消费时订单查询失败:" + res1.ToString().Substring(0, 2) + "描述：" + res1.ToString().Substring(223, 40);
                            Km_Log.WriteLog("消费时订单查询失败: " + res1.ToString().Substring(0, 2) + "描述：" + res1.ToString().Substring(223, 40), "", null);
                            return -1;
                        }
                        else
                        {
                            Km_Log.WriteLog("消费时订单查询成功", "", null);
                            // As in the return path, a successful follow-up returns 1 without
                            // changing msg, CardNo or PrintFile and without writing a flow record.
                            li_List = 1;
                        }
                    }
                    else
                    {
                        _auo_param.msg = "消费失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                        return -1;
                    }
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Sale 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
            }

            // 1 comes from a direct success or a successful follow-up, and -1 from the catch. The
            // other failures have already returned.
            return li_List;
        }

        //重打
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string sz_amount, SerialNo;
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // No voucher is entered here. Six zeros fill the voucher field at offset 56.
            SerialNo = new string('0', 6);
            // Same layout as the cancellation request, with "04" in the operation field instead of
            // "01".
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "04" + sz_amount + new string(' ', 26) + SerialNo + new string(' ', 201) + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Reprint 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Reprint 传出参数：=" + res.ToString(), "", null);

                if (res.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "重打印成功";
                    Km_Log.WriteLog("重打印成功", "", null);
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Reprint 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            return 1;
        }

        //重复打印2
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string sz_amount, SerialNo;
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // Unlike UnionPay_Reprint, this version asks the cashier for a voucher number and
            // sends it in the same "04" request.
            _auo_param.RetType = "重打印交易";
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6");
            frm.ShowDialog();

            if (frm.Returns == "")
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }

            // Zero-pads the entered voucher to 6 digits, for example "45" becomes "000045".
            // Entries longer than 6 characters throw here, before the try block.
            SerialNo = new string('0', 6 - frm.OrgSerialNo.Length) + frm.OrgSerialNo;
            // The same 1024-character layout as the plain reprint, so only the voucher field at
            // offset 56 differs between the two reprint methods.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "04" + sz_amount + new string(' ', 26) + SerialNo + new string(' ', 201) + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Reprint 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Reprint 传出参数：=" + res.ToString(), "", null);

                if (res.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "重打印成功";
                    Km_Log.WriteLog("重打印成功", "", null);
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Reprint 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            return 1;
        }

        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string sz_amount;
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Same shape as the balance request, with "06" in the operation field and 233 spaces
            // filling the data area.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "06" + sz_amount + new string(' ', 233) + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Settle 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Settle 传出参数：=" + res.ToString(), "", null);

                if (res.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "结算成功";
                    Km_Log.WriteLog("结算成功", "", null);
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Settle 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            return 1;
        }

        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string sz_amount;
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Same shape as the balance and settlement requests, with "05" in the operation field.
            // A successful response sets only msg, and no print file is picked up.
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "05" + sz_amount + new string(' ', 233) + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Signin 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Signin 返回响应码：=" + res.ToString(), "", null);

                if (res.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "签到成功";
                    Km_Log.WriteLog("签到成功", "", null);
                }

            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Signin 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            return 1;
        }

        //订单查询
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sz_cashno, sz_operno, sz_amount;
            string requestmemo = "";

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            // The order query is refused for MobilePay below 2 before any dialog opens. As
            // elsewhere, a non-numeric value makes int.Parse throw.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "银行卡不支持订单查询!";
                return -1;
            }
            // The query data must come from this dialog in mode "N2". Unlike the sale and return
            // paths, the paycode ini key is not checked here.
            Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("N2");
            frm.ShowDialog();
            requestmemo = frm.Returns;
            if (requestmemo == "")
            {
                _auo_param.msg = "取消微信支付宝订单查询操作";
                return -1;
            }
            // The memo is padded to 60 characters, and one longer than 60 throws before the try
            // block. It is placed at offset 203 behind 173 spaces, so the request is 30 + 173 + 60
            // + 12 + 749 = 1024 characters.
            requestmemo = requestmemo + new string(' ', 60 - requestmemo.Length);
            sz_cashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            sz_operno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            int li_List;
            sz_amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            StringBuilder req = new StringBuilder(sz_cashno + sz_operno + "33" + sz_amount + new string(' ', 173)
                                                                + requestmemo + new string('0', 12) + new string(' ', 749));
            StringBuilder res = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e12.UnionPay_Search_Sale 传入参数：=" + req.ToString(), "", null);
                BankTrans(req, res);
                Km_Log.WriteLog("e12.UnionPay_Search_Sale 返回响应码：=" + res.ToString(), "", null);

                // Only the response code is checked. Apart from the optional slip file, no field
                // of a successful query response is copied onto the parameter object.
                if (res.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "订单查询失败:" + res.ToString().Substring(0, 2) + "描述：" + res.ToString().Substring(223, 40);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "订单查询成功";
                    Km_Log.WriteLog("订单查询成功", "", null);
                    string Path = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(Path))
                    {
                        _auo_param.PrintFile = Path;
                    }
                }
            }
            catch (Exception e1)
            {
                string mlog;
                mlog = "UnionPay_Search_Sale 返回查余数据异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", mlog, null);
                _auo_param.msg = "提示:" + mlog;
                li_List = -1;
                return li_List;
            }
            return 1;
        }
    }
}

/*
 * Drives a card payment terminal through one native function, misposTrans in KeeperClient.dll, for
 * balance inquiry, sale, void, refund, settlement, sign-in, receipt reprint and transaction query.
 * Each operation stores its parameter object in _auo_param and fills a fresh InputStruct with a
 * two-digit transaction type and the till and operator numbers padded to 20 characters. Operations
 * that move money also send a 12-digit amount in cents, and void and refund add
 * original-transaction values typed into a modal dialog. The native call fills an OutputStruct,
 * and success is judged only by rspcode being "00"; the call's own return value is only logged.
 * Each method returns 1 or -1 with text in msg, and those that produce a slip also point PrintFile
 * at a fixed receipt file under AppDir.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override builds its own request and response and is independent of the others, except
    /// Return, which can hand the whole call to Recall.
    /// </summary>
    public class Km_UnionPayh : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "H:北京捷文(河南工行)*Km_UnionPayh";
        #region 结构体
        /// <summary>
        /// 准备输入域
        /// </summary>
        public struct InputStruct
        {
            /// <summary>
            /// The field order and the SizeConst widths make up the fixed layout that misposTrans
            /// reads, so reordering or resizing a field shifts every field after it. The native
            /// fields hold no terminator, while a ByValTStr keeps its last slot for one, so the
            /// fields the requests fill to their full width are fixed char arrays behind a string
            /// property.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            private char[] _transtype;
            /// <summary>
            /// The getter turns the stored char array back into text through FixedChars, and the
            /// setter passes width 2; every code assigned in this class is exactly two digits, for
            /// example "05".
            /// </summary>
            public string transtype { get { return FixedChars.Text(_transtype); } set { _transtype = FixedChars.Chars(value, 2); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string funcid;
            /// <summary>
            /// Twelve characters hold the amount in cents as zero-padded digits, the form the money
            /// operations produce with the "000000000000" format.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] _transamount;
            public string transamount { get { return FixedChars.Text(_transamount); } set { _transamount = FixedChars.Chars(value, 12); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _transdate;
            /// <summary>
            /// Recall and the refund path of Return put the dialog's OrgAuthId here, zero-padded on
            /// the left to eight characters.
            /// </summary>
            public string transdate { get { return FixedChars.Text(_transdate); } set { _transdate = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string mistraceno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _referno;
            /// <summary>
            /// Recall and Return fill this from OrgSerialNo and Reprint_Anyone from the dialog's
            /// Returns, each zero-padded on the left to eight characters; Reprint assigns an empty
            /// string.
            /// </summary>
            public string referno { get { return FixedChars.Text(_referno); } set { _referno = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
            private char[] _terminalid;
            /// <summary>
            /// Recall and Return fill this with OrgReferNo zero-padded to 15 characters; their log
            /// line labels the value cashierNum.
            /// </summary>
            public string terminalid { get { return FixedChars.Text(_terminalid); } set { _terminalid = FixedChars.Chars(value, 15); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string preinput;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string adddatas;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            private char[] _platid;
            /// <summary>
            /// Holds CashNo padded with spaces to 20 characters. Balance, Settle, Signin, Reprint,
            /// Reprint_Anyone and Search_Sale put the spaces after the number, while Sale, Recall
            /// and Return put them before it.
            /// </summary>
            public string platid { get { return FixedChars.Text(_platid); } set { _platid = FixedChars.Chars(value, 20); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            private char[] _operid;
            /// <summary>
            /// Padded from OperNo the same way as platid, with the spaces on the same side in each
            /// method.
            /// </summary>
            public string operid { get { return FixedChars.Text(_operid); } set { _operid = FixedChars.Chars(value, 20); } }
        }
        /// <summary>
        /// 反馈输出域
        /// </summary>
        public struct OutputStruct
        {
            /// <summary>
            /// Every field here is a ByValTStr, so after the call the marshaller turns each fixed
            /// native slot into a managed string. This class reads only rspcode, rspmessage and
            /// cardno.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;
            /// <summary>
            /// Copied to CardNo after a successful Sale, Recall or refund.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string tipamount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtimes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expdate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string track2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string track3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string referno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;
            /// <summary>
            /// Every method treats exactly "00" as success; any other value counts as a failure,
            /// and the text in rspmessage is appended to msg.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string rspcode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string terminalid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string merchantid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string lymerchantid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string installmenttimes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string tcdata;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string merchantnameeng;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantnamechs;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminaltraceno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string terminalbatchno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string iccardid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bankname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string cardtype;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
            public string totalinfo;
            /// <summary>
            /// Appended after the fixed failure text in both msg and the failure log.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string rspmessage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
            public string remark;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string wtrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string aiddat;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string applbl;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string appnam;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string electotal;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string platid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid;
        }
        #endregion

        /// <summary>
        /// StdCall with ANSI strings. The request is passed by value, so the native side gets a
        /// copy for the duration of the call. The response is passed by reference, so what the
        /// native side writes comes back into the managed struct. Callers store the int result in
        /// an Int64 and only log it.
        /// </summary>
        [DllImport("KeeperClient.dll", EntryPoint = "misposTrans", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int misposTrans(InputStruct request, ref OutputStruct response);

        /// <summary>
        /// Each public method overwrites this with its argument on entry and then reads and writes
        /// msg and the other values through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        #region  查询余额
        /// <summary>
        /// Sends transtype "10" with left-justified till and operator numbers and no amount. Only
        /// rspcode and rspmessage are read back, and no print file is set.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            // The new struct starts with null strings; the by-ref marshalling replaces them with
            // the native contents after the call.
            OutputStruct response = new OutputStruct();//反馈数据结构体 
            request.transtype = "10";
            // CashNo must be at most 20 characters. A longer value makes the space count negative,
            // and the string constructor throws ArgumentOutOfRangeException. This line runs before
            // the try, so that exception reaches the caller instead of msg. For example, "007"
            // becomes "007" followed by 17 spaces.
            request.platid = _auo_param.CashNo + (new string(' ', 20 - _auo_param.CashNo.Length));
            request.operid = _auo_param.OperNo + (new string(' ', 20 - _auo_param.OperNo.Length));

            try
            {
                // Here the call comes before the parameter log, so if misposTrans throws, the
                // inputs are never logged; the other methods log first.
                ok = misposTrans(request, ref response);
                Km_Log.WriteLog("UnionPay", "g.uf_balance传入参数：transtype=" + request.transtype + ",platid=" + request.platid 
                    + ",operid=" + request.operid , null);
                // 检查返回值
                if (response.rspcode != "00")
                {
                    // The log carries rspcode, rspmessage and the native return value in brackets,
                    // while msg gets only the message text.
                    Km_Log.WriteLog("查余额失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "查余额失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("查余额成功!---[" + ok + "]", "", null);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the native call or its marshalling, for example a
                // DllNotFoundException when KeeperClient.dll cannot be loaded, end up here. msg
                // gets the "提示:" prefix and -1 is returned, the same code as a declined response.
                string sp = "UnionPay_Balance 返回查询余额数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sp, null);
                _auo_param.msg = "提示:" + sp;
                return -1;
            }
            // Reached only when rspcode was "00".
            _auo_param.msg = "查询余额成功!";
            return 1;
        }
        #endregion

        #region sale()
        /// <summary>
        /// Sends transtype "05" with the amount and the right-justified till and operator numbers.
        /// On success it copies the returned card number and then points PrintFile at the receipt
        /// file.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 
            request.transtype = "05";
            //金额
            int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100d);
            // SaleMoney times 100 is rounded to whole cents by Convert.ToInt32, which rounds to
            // even on an exact half, and then printed as 12 zero-padded digits. For example, 12.34
            // gives 1234 and then "000000001234". An amount beyond Int32.MaxValue cents throws
            // OverflowException before the try.
            request.transamount = i_money.ToString("000000000000");
            // Here the spaces go before the number, so "007" becomes 17 spaces followed by "007".
            // The 20-character limit still applies.
            request.platid = (new string(' ', 20 - _auo_param.CashNo.Length)) + _auo_param.CashNo;
            request.operid = (new string(' ', 20 - _auo_param.OperNo.Length)) + _auo_param.OperNo;
            try
            {
                // Logged before the call, so the request is recorded even if misposTrans throws.
                Km_Log.WriteLog("UnionPay", "g.uf_sale传入参数：transtype=" + request.transtype + ",transamount="
                        + request.transamount, null);
                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "消费失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("消费成功!---[" + ok + "]", "", null);
                    // Only the card number is kept from a successful response.
                    _auo_param.CardNo = response.cardno;
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Sale 返回消费数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            // The receipt file name is fixed under AppDir. If the file is missing, that is only
            // logged; PrintFile is still set and 1 is still returned.
            string s_dayinonghang = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(s_dayinonghang) == false)
            {
                Km_Log.WriteLog("打印文件" + s_dayinonghang + "不存在!", "", null);
            }
            auo_param.PrintFile = s_dayinonghang;
            _auo_param.msg = "消费成功!";
            return 1;
        }
        #endregion

        #region uf_recall()
        /// <summary>
        /// Asks the operator for the original transaction's details in a modal dialog. It then
        /// sends transtype "04" with the current SaleMoney, the right-justified till and operator
        /// numbers and the three zero-padded original values.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            string s_netssn, s_orderid, s_refno;
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 

            // RetType is set before the dialog is built, because the dialog receives the whole
            // parameter object.
            _auo_param.RetType = "撤消";
            Km_UnionRetMemoBankForm_new umbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
            // The three properties are read after the modal dialog closes, whatever its
            // DialogResult. If any of them is null, its .Length below throws before the try.
            umbf.ShowDialog();
            s_netssn = umbf.OrgSerialNo;
            s_orderid = umbf.OrgAuthId;
            s_refno = umbf.OrgReferNo;
            request.transtype = "04";
            int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100d);
            request.transamount = i_money.ToString("000000000000");
            request.platid = (new string(' ', 20 - _auo_param.CashNo.Length)) + _auo_param.CashNo;
            request.operid = (new string(' ', 20 - _auo_param.OperNo.Length)) + _auo_param.OperNo;
            // Each value is left-padded with '0' to its field width, so serial "1234" becomes
            // "00001234". A value longer than 8 characters, or 15 for terminalid, gives a negative
            // count and throws before the try.
            request.referno = new string('0', 8 - s_netssn.Length) + s_netssn;
            // The dialog's OrgAuthId goes into the eight-character transdate field.
            request.transdate = new string('0', 8 - s_orderid.Length) + s_orderid;
            // OrgReferNo fills the 15-character terminalid, which is logged below as cashierNum.
            request.terminalid = new string('0', 15 - s_refno.Length) + s_refno;
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + request.transtype + ",transamount="
                        + request.transamount + ",referno=" + request.referno + ",transdate=" + request.transdate + ",cashierNum=" + request.terminalid, null);

                // The amount, the three original values and the padded till and operator numbers
                // all travel in this single call.
                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "撤消失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("撤消成功!---[" + ok + "]", "", null);
                    // As in Sale, only the card number is kept from a successful response.
                    _auo_param.CardNo = response.cardno;
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Recall 返回撤消数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            // Same fixed receipt file as Sale; if it is missing, that is only logged.
            string s_dayinonghang = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(s_dayinonghang) == false)
            {
                Km_Log.WriteLog("打印文件" + s_dayinonghang + "不存在!", "", null);
            }
            auo_param.PrintFile = s_dayinonghang;
            _auo_param.msg = "撤消成功!";
            return 1;
        }
        #endregion

        #region 退货
        /// <summary>
        /// A modal choice decides the path. If Returns is "撤消交易", the whole call is handed to
        /// UnionPay_Recall and its result is returned. Any other value of Returns runs the refund
        /// path.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            string s_netssn, s_orderid, s_refno;
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 

            //退货（撤消交易或按指定交易）
            Km_UnionRetTypeSelect taf = new Km_UnionRetTypeSelect();
            taf.ShowDialog();
            if (taf.Returns == "撤消交易")
            {
                // Recall overwrites RetType with "撤消", shows its own dialog and sets msg and
                // PrintFile itself.
                return UnionPay_Recall(_auo_param);
            }
            else
            {
                _auo_param.RetType = "退货";
                // The dialog gets the same label string as Recall and is read through the same
                // three properties.
                Km_UnionRetMemoBankForm_new umbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
                umbf.ShowDialog();
                s_netssn = umbf.OrgSerialNo;
                s_orderid = umbf.OrgAuthId;
                s_refno = umbf.OrgReferNo;
                // The refund path sends the same transtype "04", fields and padding as Recall;
                // only RetType and the log and message texts differ.
                request.transtype = "04";
                int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100d);
                request.transamount = i_money.ToString("000000000000");
                request.platid = (new string(' ', 20 - _auo_param.CashNo.Length)) + _auo_param.CashNo;
                request.operid = (new string(' ', 20 - _auo_param.OperNo.Length)) + _auo_param.OperNo;
                // Same zero-padding and width limits as in Recall: "42" becomes "00000042", and an
                // over-long value throws before the try.
                request.referno = new string('0', 8 - s_netssn.Length) + s_netssn;
                request.transdate = new string('0', 8 - s_orderid.Length) + s_orderid;
                request.terminalid = new string('0', 15 - s_refno.Length) + s_refno;
                try
                {

                    Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + request.transtype + ",transamount="
                            + request.transamount + ",referno=" + request.referno + ",transdate=" + request.transdate + ",cashierNum=" + request.terminalid, null);

                    ok = misposTrans(request, ref response);

                    // 检查返回值
                    if (response.rspcode != "00")
                    {
                        Km_Log.WriteLog("退货失败：[" + response.rspcode
                                + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                        _auo_param.msg = "退货失败" + response.rspmessage;
                        return -1;
                    }
                    else
                    {
                        // 打印输出反馈数据
                        Km_Log.WriteLog("退货成功!---[" + ok + "]", "", null);
                        _auo_param.CardNo = response.cardno;
                    }
                }
                catch (Exception me)
                {
                    string set = "UnionPay_Return 返回退货数据异常:" + me.Message.ToString();
                    Km_Log.WriteLog("UnionPay", set, null);
                    _auo_param.msg = "提示:" + set;
                    return -1;
                }
                // The refund path shares the fixed receipt file with Sale and Recall.
                string s_dayinonghang = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (System.IO.File.Exists(s_dayinonghang) == false)
                {
                    Km_Log.WriteLog("打印文件" + s_dayinonghang + "不存在!", "", null);
                }
                auo_param.PrintFile = s_dayinonghang;
                _auo_param.msg = "退货成功!";
            }
            // Only a successful refund path gets here; its failures and exceptions return -1
            // inside the else branch.
            return 1;
        }
        #endregion

        #region 结算
        /// <summary>
        /// Sends transtype "15" with left-justified till and operator numbers and no amount. On
        /// success it sets PrintFile to the same receipt file as a sale.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 
            request.transtype = "15";
            // The spaces come after the number here, as in Balance, and the same 20-character
            // limit applies.
            request.platid = _auo_param.CashNo + (new string(' ', 20 - _auo_param.CashNo.Length));
            request.operid = _auo_param.OperNo + (new string(' ', 20 - _auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_settle传入参数：transtype=" + request.transtype + ",platid=" + request.platid
                        + ",operid=" + request.operid, null);

                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "结算失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("结算成功!---[" + ok + "]", "", null);
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Settle 返回结算数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            // A missing receipt file is only logged, and success is still reported.
            string s_dayinonghang = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(s_dayinonghang) == false)
            {
                Km_Log.WriteLog("打印文件" + s_dayinonghang + "不存在!", "", null);
            }
            auo_param.PrintFile = s_dayinonghang;
            _auo_param.msg = "结算成功!";
            return 1;
        }
        #endregion

        #region 签到
        /// <summary>
        /// Sends transtype "09" with left-justified till and operator numbers. Only rspcode and
        /// rspmessage are read back, and no print file is set.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 
            request.transtype = "09";
            request.platid = _auo_param.CashNo + (new string(' ', 20 - _auo_param.CashNo.Length));
            request.operid = _auo_param.OperNo + (new string(' ', 20 - _auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype=" + request.transtype + ",platid=" + request.platid
                        + ",operid=" + request.operid, null);

                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "签到失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("签到成功!---[" + ok + "]", "", null);
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Signin 返回签到数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            _auo_param.msg = "签到成功!";
            return 1;
        }
        #endregion

        #region uf_reprint()
        /// <summary>
        /// Shows the dialog with RetType "重打印" and then sends transtype "13" with referno assigned
        /// an empty string and left-justified till and operator numbers. On success it sets
        /// PrintFile.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new umbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_8");
            umbf.ShowDialog();
            request.referno = "";
            request.transtype = "13";
            request.platid = _auo_param.CashNo + (new string(' ', 20 - _auo_param.CashNo.Length));
            request.operid = _auo_param.OperNo + (new string(' ', 20 - _auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype=" + request.transtype + ",platid=" + request.platid
                        + ",operid=" + request.operid, null);

                // The request carries no amount and no original-transaction values besides the
                // empty referno.
                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "重打印失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("重打印成功!---[" + ok + "]", "", null);
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Reprint 返回重打印数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            // As in the other slip-producing operations, PrintFile is set whether or not the file
            // exists.
            string s_dayinonghang = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(s_dayinonghang) == false)
            {
                Km_Log.WriteLog("打印文件" + s_dayinonghang + "不存在!", "", null);
            }
            auo_param.PrintFile = s_dayinonghang;
            _auo_param.msg = "重打印成功!";
            return 1;
        }
        #endregion

        #region uf_reprint_anyone()
        /// <summary>
        /// Builds the same request as Reprint, except that referno comes from the dialog's Returns,
        /// zero-padded to eight characters.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new umbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
            umbf.ShowDialog();
            // Returns is zero-padded on the left to eight characters, so "5678" becomes
            // "00005678". A null value, or one longer than eight characters, throws before the
            // try.
            request.referno = new string('0', 8 - umbf.Returns.Length) + umbf.Returns;
            request.transtype = "13";
            request.platid = _auo_param.CashNo + (new string(' ', 20 - _auo_param.CashNo.Length));
            request.operid = _auo_param.OperNo + (new string(' ', 20 - _auo_param.OperNo.Length));
            try
            {
                // Unlike Reprint, this log line includes referno.
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype=" + request.transtype + ",platid=" + request.platid
                        + ",operid=" + request.operid + ",referno=" + request.referno, null);

                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "重打印失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("重打印成功!---[" + ok + "]", "", null);
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Reprint 返回重打印数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            string s_dayinonghang = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
            if (System.IO.File.Exists(s_dayinonghang) == false)
            {
                Km_Log.WriteLog("打印文件" + s_dayinonghang + "不存在!", "", null);
            }
            auo_param.PrintFile = s_dayinonghang;
            _auo_param.msg = "重打印成功!";
            return 1;
        }
        #endregion

        #region uf_search_sale()
        /// <summary>
        /// Sends transtype "33" with left-justified till and operator numbers. Only rspcode and
        /// rspmessage are read back, and no print file is set.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            Int64 ok; //检查结果
            InputStruct request = new InputStruct();//请求数据结构体
            OutputStruct response = new OutputStruct();//反馈数据结构体 

            request.transtype = "33";
            request.platid = _auo_param.CashNo + (new string(' ', 20 - _auo_param.CashNo.Length));
            request.operid = _auo_param.OperNo + (new string(' ', 20 - _auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_sign传入参数：transtype=" + request.transtype + ",platid=" + request.platid
                        + ",operid=" + request.operid, null);

                // A successful query changes nothing on the parameter object except msg.
                ok = misposTrans(request, ref response);

                // 检查返回值
                if (response.rspcode != "00")
                {
                    Km_Log.WriteLog("交易查询失败：[" + response.rspcode
                            + "],描述" + response.rspmessage + "!---[" + ok + "]", "", null);
                    _auo_param.msg = "交易查询失败" + response.rspmessage;
                    return -1;
                }
                else
                {
                    // 打印输出反馈数据
                    Km_Log.WriteLog("交易查询成功!---[" + ok + "]", "", null);
                }
            }
            catch (Exception me)
            {
                string set = "UnionPay_Search_Sale 返回查询交易数据异常:" + me.Message.ToString();
                Km_Log.WriteLog("UnionPay", set, null);
                _auo_param.msg = "提示:" + set;
                return -1;
            }
            _auo_param.msg = "交易查询成功!";
            return 1;
        }
        #endregion
    }
}

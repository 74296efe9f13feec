/*
 * Drives a payment terminal through the native MisPosInterface call. Every operation that reaches
 * the terminal builds one fixed-width, space-padded request string, logs it, and passes it to the
 * DLL with an empty OutputStruct; it counts as success only when rspCode comes back as "00". Each
 * entry point stores its Km_UnionPayParm in _auo_param and reports back through it: msg always,
 * and for most operations PrintFile points at xyprint.txt in AppDir when that file exists. The
 * return value is 1 for success and -1 for failure or cancel. Dialog forms collect original trace
 * or reference numbers and scanned codes before the request is built, and an uncertain sale falls
 * back to cashier confirmation in CheckOrder.
 */
using talmenex.Helper;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayg4 : Km_UnionPayClass
    {
        /// <summary>
        /// Path of kmjxc.ini, resolved against the process's current directory when the instance is
        /// constructed, so a later change of directory does not move it.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reader over the same ini file; GetOrderId and UnionPay_Return read keys from its
        /// UNIONPAY section.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Parameter object of the operation in progress. Every entry point overwrites it first,
        /// and CheckOrder writes its outcome back into it, so two operations running at once on one
        /// instance would write into each other's parameters.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Descriptor string for this terminal type; the part after '*' is this class's name.
        /// </summary>
        public static string UnionType = "G4:北京捷文科技Ver01.10*Km_UnionPayg4";

        /// <summary>
        /// The request buffer is marshalled as ANSI characters and the DLL fills response in place.
        /// The int it returns is only written to the log. A missing DLL raises DllNotFoundException
        /// at the first call, which happens inside each operation's try block and is handled by its
        /// catch.
        /// </summary>
        [DllImport(@"KeeperClient.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MisPosInterface(StringBuilder request, ref OutputStruct response);

        /// <summary>
        /// Laid out sequentially in declaration order to match the DLL's record. Each ByValTStr
        /// field is an inline ANSI buffer of SizeConst bytes whose last byte holds the terminating
        /// null, so the 3-byte rspCode carries two characters such as "00". Reordering fields or
        /// changing a size shifts every later field and corrupts everything read after it.
        /// </summary>
        public struct OutputStruct
        {
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;
            /// <summary>
            /// The only response field the operations inspect; anything other than exactly "00" is
            /// treated as failure.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string rspCode;
            /// <summary>
            /// Appended to the failure text placed in msg.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string RspMessage;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 26)]
            public string merchantNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string terminalNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameCH;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameEN;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string AcquirerCode;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string Issuer;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string PosCenter;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CardNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string OperID;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string OldTranType;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string expDate;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string batchNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string posTraceNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TransDateTime;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string AuthorNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string HostTrace;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TransAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TipsAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string SumAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TotalAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string ForeignCardCPCode;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string CardHoldAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string OfflineFlag;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashPcNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashierNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CashTraceNum;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string TransName;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string OriginalAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string DiscountAmount;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string PublicQRCode;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string OrderCode;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string Sigfre;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 1000)]
            public string ESignData;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 1000)]
            public string Remark;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string QrType;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string BuDaTransType;
            [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string JFTransType;
        }

        /// <summary>
        /// Queries the card balance with code "04 ". The request carries only the code and the
        /// cashier and operator numbers, no dialog is shown, and PrintFile is left untouched.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            // Each code is two characters plus a space, filling the 3-character first slot.
            string transType = "04 ";
            // Left-pads with '0' to 16 characters, e.g. "12" becomes "0000000000000012". A value
            // longer than 16 makes the count negative, so new string throws
            // ArgumentOutOfRangeException before the try block and the exception reaches the
            // caller.
            string CashNo = new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            // This request is 558 characters: the 3-character code, then slots of 13, 3, 7, 13, 5,
            // 7, 13, 3, 9, 7, 38, 105, 26, 9, 61, 61 and 31, the two 16-character numbers, and
            // slots of 38, 38, 5 and 31. Here everything except the code and the two numbers is
            // spaces.
            StringBuilder Request = new StringBuilder(transType + new string(' ', 13) + new string(' ', 3) + new string(' ', 7) + new string(' ', 13) + new string(' ', 5) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + new string(' ', 31) + CashNo + OperNo + new string(' ', 38) + new string(' ', 38) + new string(' ', 5) + new string(' ', 31));
            // Starts with null strings; the DLL fills it through the ref parameter.
            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.uf_balance传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                // An empty code left by the DLL also fails this test, so only an explicit "00" is
                // success.
                if (Response.rspCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "查余额失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!---[" + ret + "]", "");
                }
            }
            catch (Exception ex)
            {
                string retInfo = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Voids an earlier transaction with code "02 ". It asks the cashier for the original trace
        /// number, sends it with the current sale amount, and on success selects xyprint.txt for
        /// printing. UnionPay_Return also calls it when the cashier picks the void option.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;

            // Non-modal status window that stays open through the dialog and the DLL call; every
            // exit path after this point closes it.
            Km_UnionPayMessage StatusF = new Km_UnionPayMessage("正在进行银联撤销...");
            StatusF.Show();
            Km_UnionRetMemoBankForm_new ret_bank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            // ShowDialog blocks until the cashier closes the prompt, while the status window stays
            // visible behind it.
            ret_bank.ShowDialog();
            string OrgSerialNo = ret_bank.OrgSerialNo;

            // An empty number means the prompt was cancelled: the window is closed and nothing is
            // sent.
            if (OrgSerialNo == "")
            {
                StatusF.Close();
                _auo_param.msg = "取消银联卡撤销操作";
                return -1;
            }


            string transType = "02 ";
            // The original serial number is padded on the left with '0' to 6 characters and a '0'
            // fills the 7th, for example "123" becomes "0001230". Input longer than 6 throws, as
            // with the other padding.
            string TransFeiJin = new string('0', 6 - OrgSerialNo.Length) + OrgSerialNo + "0";


            // SaleMoney is scaled to cents and rounded by Convert.ToInt32, e.g. 12.34 gives
            // "000000001234"; the request then adds one space to fill the 13-character slot.
            // Amounts above int.MaxValue cents throw OverflowException outside the try block.
            string TotalMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//-----------根据接口-------消费总金额，长度为12字节，右对齐左补0 ---
            string CashNo = new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            // Zero-padded to 6 and followed by 25 spaces to fill a 31-character slot, e.g. "88"
            // becomes "000088" plus spaces; a value longer than 6 throws.
            string FlowNo = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo + new string(' ', 25);

            // Same 558-character layout as the balance request. The amount fills the first slot
            // after the code, the padded original trace number fills the 7-character slot, and the
            // flow, cashier and operator numbers follow the two 61-character slots.
            StringBuilder Request = new StringBuilder(transType + TotalMoney + new string(' ', 13 - TotalMoney.Length) + new string(' ', 3) + TransFeiJin + new string(' ', 13) + new string(' ', 5) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + FlowNo + CashNo + OperNo + new string(' ', 38) + new string(' ', 38) + new string(' ', 5) + new string(' ', 31));
            OutputStruct Response = new OutputStruct();
            try
            {
                // Logged before the call, so the exact request is recorded even if the DLL throws.
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Recall传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                if (Response.rspCode != "00")
                {
                    StatusF.Close();
                    Km_Log.WriteLog("撤消失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "撤消失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("撤消成功!---[" + ret + "]", "");

                }
            }
            catch (Exception ex)
            {
                StatusF.Close();
                string retInfo = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }

            //增加取xyprint.txt里的打印格式------------
            StatusF.Close();

            // Only on success is the format file in AppDir, when present, handed back through
            // PrintFile; otherwise PrintFile keeps whatever the caller set.
            string xyprintfile = _auo_param.AppDir + "\\xyprint.txt";
            if (File.Exists(xyprintfile))
            {
                _auo_param.PrintFile = xyprintfile;
            }

            _auo_param.msg = "撤消成功!";

            return 1;

        }

        /// <summary>
        /// Reprints an earlier receipt with code "61 ". It asks for the original trace number and
        /// pads it as the void does; unlike the void, no status window is shown.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Set before the prompt dialog is constructed with the same parameter object.
            _auo_param.RetType = "重打印";
            long ret;
            // Reprint asks for the original serial number and pads it as the void does, so "45"
            // becomes "0000450".
            Km_UnionRetMemoBankForm_new ret_bank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            ret_bank.ShowDialog();
            if (ret_bank.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡重打印操作";
                return -1;
            }


            string OrgSN = new string('0', 6 - ret_bank.OrgSerialNo.Length) + ret_bank.OrgSerialNo + "0";



            string transType = "61 ";
            string TotalMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//-----------根据接口-------消费总金额，长度为12字节 ---

            string CashNo = new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            string FlowNo = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo + new string(' ', 25);

            // Same 558-character layout, with the padded trace number in the 7-character slot
            // after the 3-character one.
            StringBuilder Request = new StringBuilder(transType + TotalMoney + new string(' ', 13 - TotalMoney.Length) + new string(' ', 3) + OrgSN + new string(' ', 13) + new string(' ', 7) + new string(' ', 5) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + FlowNo + CashNo + OperNo + new string(' ', 38) + new string(' ', 38) + new string(' ', 5) + new string(' ', 31));
            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Reprint 传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                if (Response.rspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "重打印失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + ret + "]", "");
                }
            }
            catch (Exception ex)
            {
                string retInfo = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }

            string xyprintfile = _auo_param.AppDir + "\\xyprint.txt";
            if (File.Exists(xyprintfile))
            {
                _auo_param.PrintFile = xyprintfile;
            }

            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Refunds a sale. A selection dialog first chooses between void and refund, and a void is
        /// delegated to UnionPay_Recall. When mobile payment is enabled, a second dialog chooses a
        /// QR wallet refund ("94 "); any other choice gives a bank-card refund ("03 ").
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;

            // These slots stay empty unless the chosen path fills them, and an empty value pads to
            // all spaces.
            string OrgPayTime = "";
            string OrgAuthoCode = "";
            string OrgTradeDate = "";

            string OrgTranType_Z = "";

            Km_UnionRetTypeSelect ret_type = new Km_UnionRetTypeSelect();
            ret_type.ShowDialog();
            if (ret_type.Returns == "撤消交易")
            {
                // Returns the void's result directly; the refund status window has not been opened
                // yet.
                return UnionPay_Recall(_auo_param);
            }

            // MobilePay must be numeric text, since int.Parse throws FormatException outside any
            // try. Values of 2 or more offer the payment-way choice; below that OrgTranType_Z
            // stays empty and the card path is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm2 = new Km_UnionPayway(this._auo_param);
                frm2.ShowDialog();
                // Returns holds the chosen label; only the exact text "微信支付宝(F2)" selects the
                // wallet refund.
                OrgTranType_Z = frm2.Returns;
            }

            Km_UnionPayMessage StatusF = new Km_UnionPayMessage("正在进行银联退货...");
            // Opened after the choice dialogs so it stays up during the DLL call; each later exit
            // closes it.
            StatusF.Show();

            string NewRef = "";

            string transType = "";
            if (OrgTranType_Z == "微信支付宝(F2)")
            {
                // A code is asked for only when paycode is "1". Otherwise NewRef stays empty and
                // the "94 " request goes out with both wallet slots blank.
                if (Ini.ReadString("UNIONPAY", "paycode", "0") == "1")
                {
                    Km_UnionPaywayInfo frm3 = new Km_UnionPaywayInfo("W1");
                    frm3.ShowDialog();
                    NewRef = frm3.Returns;
                    if (NewRef == "")
                    {
                        StatusF.Close();
                        _auo_param.msg = "取消微信支付宝退货操作";
                        return -1;
                    }
                }

                transType = "94 ";
            }
            else
            {
                _auo_param.RetType = "退货";
                // The dialog returns two values, which go into the 13- and 5-character slots;
                // values longer than those widths throw when the padding is computed.
                Km_UnionRetMemoBankForm_new ret_bank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_4/");
                ret_bank.ShowDialog();
                string OrgSerialNo = ret_bank.OrgSerialNo;
                string OrgAuthId = ret_bank.OrgAuthId;

                // Only the first value is checked for cancel.
                if (OrgSerialNo == "")
                {
                    StatusF.Close();
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }

                transType = "03 ";
                OrgPayTime = OrgSerialNo;
                OrgAuthoCode = OrgAuthId;
            }



            string TotalMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//-----------根据接口-------消费总金额，长度为12字节 ---

            string CashNo = new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            string FlowNo = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo + new string(' ', 25);

            // NewRef appears twice: padded to 38 in the slot after the operator number, and padded
            // to 30 plus one space as the final 31-character slot. For example, a 20-character
            // code gets 18 trailing spaces in the first slot and 11 in the second; a code over 30
            // characters throws.
            OrgTradeDate = NewRef + new string(' ', 30 - NewRef.Length) + " ";
            // For a card refund the wallet slots are blank; for a wallet refund the two
            // original-transaction slots are blank.
            StringBuilder Request = new StringBuilder(transType + TotalMoney + new string(' ', 13 - TotalMoney.Length) + new string(' ', 3) + new string(' ', 7) + OrgPayTime + new string(' ', 13 - OrgPayTime.Length) + OrgAuthoCode + new string(' ', 5 - OrgAuthoCode.Length) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + FlowNo + CashNo + OperNo + NewRef + new string(' ', 38 - NewRef.Length) + new string(' ', 38) + new string(' ', 5) + OrgTradeDate);
            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Return 传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                if (Response.rspCode != "00")
                {
                    StatusF.Close();
                    Km_Log.WriteLog("退货失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "退货失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("退货成功!---[" + ret + "]", "");

                }
            }
            catch (Exception ex)
            {
                StatusF.Close();
                string retInfo = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }
            StatusF.Close();


            string xyprintfile = _auo_param.AppDir + "\\xyprint.txt";
            if (File.Exists(xyprintfile))
            {
                _auo_param.PrintFile = xyprintfile;
            }

            _auo_param.msg = "退货成功!";

            return 1;
        }

        /// <summary>
        /// Takes a payment. When MobilePay is 2 or more, the payment-way dialog picks a QR wallet
        /// sale ("92 "), the F3 scan sale ("05 ") that also needs coupon data from Km_YhqInfo, or
        /// by default a card sale ("01 "). Unlike the other operations, a failed response or an
        /// exception does not end in -1 directly: the cashier confirms the outcome in CheckOrder,
        /// which can still return 1.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;//

            string nameup = "";
            string AuthCode = "";//微信付款码
            string YhqInfo = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm2 = new Km_UnionPayway(_auo_param);
                frm2.ShowDialog();
                nameup = frm2.Returns;
                // Clears any RetType left on the same parameter object by an earlier refund or
                // reprint.
                _auo_param.RetType = "";
            }

            Km_UnionPayMessage StatusF = new Km_UnionPayMessage("正在进行银联支付...");
            StatusF.Show();

            long ret;
            int return_int;
            string transType = "";

            if (nameup == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo frm3 = new Km_UnionPaywayInfo("W");
                frm3.ShowDialog();
                AuthCode = frm3.Returns;
                // An empty scanned code cancels before any request is built.
                if (AuthCode == "")
                {
                    StatusF.Close();
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                transType = "92 ";
            }
            else if (nameup == "惠兜圈优惠立减广开聚合支付被扫(F3)")
            {
                Km_UnionPaywayInfo frm3 = new Km_UnionPaywayInfo("W");
                frm3.ShowDialog();
                AuthCode = frm3.Returns;
                if (AuthCode == "")
                {
                    StatusF.Close();
                    _auo_param.msg = "取消惠兜圈优惠立减广开聚合支付被扫操作";
                    return -1;
                }

                transType = "05 ";

                // Coupon data is asked for after the code; cancelling either dialog closes the
                // status window and returns -1.
                Km_YhqInfo yhq = new Km_YhqInfo();
                yhq.ShowDialog();
                if (yhq.Returns == "")
                {
                    StatusF.Close();
                    _auo_param.msg = "取消惠兜圈优惠立减广开聚合支付被扫操作";
                    return -1;
                }
                else
                {
                    YhqInfo = yhq.Returns;
                }
            }
            else
            {
                transType = "01 ";
            }

            string TotalMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//-----------根据接口-------消费总金额，长度为12字节 ---

            string CashNo = new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            string FlowNo = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo + new string(' ', 25);

            // A new order number is generated for each sale, plus one space. It goes into the
            // final slot and is also shown to the cashier if the result has to be confirmed by
            // hand.
            string OrderCode = GetOrderId() + " ";
            // AuthCode and YhqInfo each take a 38-character slot, and values longer than 38 throw
            // when the padding goes negative. For a card sale both are empty, so the slots are
            // spaces.
            StringBuilder Request = new StringBuilder(transType + TotalMoney + new string(' ', 13 - TotalMoney.Length) + new string(' ', 3) + new string(' ', 7) + new string(' ', 13) + new string(' ', 5) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + FlowNo + CashNo + OperNo + AuthCode + new string(' ', 38 - AuthCode.Length) + YhqInfo + new string(' ', 38 - YhqInfo.Length) + new string(' ', 5) + OrderCode);

            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Sale传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                // A non-"00" code leads to manual confirmation instead of a direct -1; CheckOrder
                // sets msg and the return value.
                if (Response.rspCode != "00")
                {
                    StatusF.Close();
                    Km_Log.WriteLog("消费失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    Km_Log.WriteLog("消费异常返回失败！即将走人工确认", "");
                    string MsgError = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + OrderCode;
                    // The cashier's decision becomes this operation's return value.
                    return_int = CheckOrder(OrderCode, "消费/ SALE", MsgError);
                    return return_int;
                }
                else
                {
                    StatusF.Close();
                    Km_Log.WriteLog("消费成功!---[" + ret + "]", "");
                }
            }
            catch (Exception ex)
            {
                StatusF.Close();
                string retInfo = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                Km_Log.WriteLog("消费异常返回失败！即将走人工确认", "");
                string MsgError = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + OrderCode;
                return_int = CheckOrder(OrderCode, "消费/ SALE", MsgError);
                return return_int;
            }

            // Reached only after a "00" response; the manual-confirmation paths return before
            // PrintFile is touched.
            string xyprintfile = _auo_param.AppDir + "\\xyprint.txt";
            if (File.Exists(xyprintfile))
            {
                _auo_param.PrintFile = xyprintfile;
            }

            _auo_param.msg = "消费成功!";

            return 1;
        }

        /// <summary>
        /// Runs terminal settlement with code "52 ". It sends the sale amount and identifiers, and
        /// on success selects xyprint.txt for printing.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;

            string transType = "52 ";
            string TotalMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//-----------根据接口-------消费总金额，长度为12字节 ---

            // Here cashier and operator numbers are zero-padded to 15 characters, and a value
            // longer than 15 throws.
            string CashNo = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            string FlowNo = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo + new string(' ', 25);


            // Empty, so the second 38-character slot is all spaces.
            string OrderCode = "";

            StringBuilder Request = new StringBuilder(transType + TotalMoney + new string(' ', 13 - TotalMoney.Length) + new string(' ', 3) + new string(' ', 7) + new string(' ', 13) + new string(' ', 5) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + FlowNo + CashNo + OperNo + new string(' ', 38) + OrderCode + new string(' ', 38 - OrderCode.Length) + new string(' ', 5) + new string(' ', 31));
            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Settle传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                if (Response.rspCode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "结算失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!---[" + ret + "]", "");
                }
            }
            catch (Exception ex)
            {
                string retInfo = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }

            string xyprintfile = _auo_param.AppDir + "\\xyprint.txt";
            if (File.Exists(xyprintfile))
            {
                _auo_param.PrintFile = xyprintfile;
            }

            _auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// Signs the terminal in with code "51 ". The request carries only the code and the cashier
        /// and operator numbers, and no print file is chosen.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;

            string transType = "51 ";
            string CashNo = new string('0', 16 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 16 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            // Empty, so the second 38-character slot is all spaces.
            string FlowNo = "";
            StringBuilder Request = new StringBuilder(transType + new string(' ', 13) + new string(' ', 3) + new string(' ', 7) + new string(' ', 13) + new string(' ', 5) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + new string(' ', 31) + CashNo + OperNo + new string(' ', 38) + FlowNo + new string(' ', 38 - FlowNo.Length) + new string(' ', 5) + new string(' ', 31));
            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Signin传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                if (Response.rspCode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "签到失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!---[" + ret + "]", "");
                }
            }
            catch (Exception ex)
            {
                string retInfo = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }
            _auo_param.msg = "签到成功!";
            return 1;
        }

        /// <summary>
        /// Follow-up for aggregate payments. With MobilePay 2 or more, the cashier picks a
        /// single-order query ("95 "), which needs an order number, or a scan-receipt reprint ("09
        /// "). Any other outcome, including MobilePay below 2, returns 1 with an explanatory msg
        /// and sends nothing.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;//

            string nameup = "";
            string YhqInfo = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frm2 = new Km_UnionPayway(_auo_param);
                frm2.ShowDialog();
                nameup = frm2.Returns;
                _auo_param.RetType = "";
            }

            string OrderNo = "";
            long ret;
            string transType = "";
            if (nameup == "广开聚合支付单笔异常查询(F2)")
            {
                Km_UnionPaywayInfo frm3 = new Km_UnionPaywayInfo("W");
                frm3.ShowDialog();
                OrderNo = frm3.Returns;
                if (OrderNo == "")
                {
                    _auo_param.msg = "取消广开聚合支付单笔异常查询操作";
                    return -1;
                }

                transType = "95 ";
            }
            else if (nameup == "广开聚合支付扫码补打单(F3)")
            {
                transType = "09 ";
            }
            else
            {
                _auo_param.msg = "尚未开通聚合支付，无法执行单笔聚合支付异常订单查询操作";
                // Returns 1 even though no request is made; the caller sees success with this text
                // in msg.
                return 1;
            }

            // Padded to 15, as in settlement.
            string CashNo = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            string OperNo = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            string FlowNo = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo + new string(' ', 25);

            // FlowNo is already 31 characters, so its extra padding adds nothing. OrderNo fills
            // the first 38-character slot and is empty for the "09 " request; YhqInfo is always
            // empty here.
            StringBuilder Request = new StringBuilder(transType + new string(' ', 13) + new string(' ', 3) + new string(' ', 7) + new string(' ', 13) + new string(' ', 5) + new string(' ', 7) + new string(' ', 13) + new string(' ', 3) + new string(' ', 9) + new string(' ', 7) + new string(' ', 38) + new string(' ', 105) + new string(' ', 26) + new string(' ', 9) + new string(' ', 61) + new string(' ', 61) + FlowNo + new string(' ', 31 - FlowNo.Length) + CashNo + OperNo + OrderNo + new string(' ', 38 - OrderNo.Length) + YhqInfo + new string(' ', 38 - YhqInfo.Length) + new string(' ', 5) + new string(' ', 31));

            OutputStruct Response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "g4.UnionPay_Search_Sale传入参数：" + Request.ToString());
                ret = MisPosInterface(Request, ref Response);
                if (Response.rspCode != "00")
                {
                    Km_Log.WriteLog("查询失败：[" + Response.rspCode + "],描述" + Response.RspMessage + "!---[" + ret + "]", "");
                    _auo_param.msg = "查询失败" + Response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("查询成功!---[" + ret + "]", "");
                }
            }
            catch (Exception ex)
            {
                string retInfo = "UnionPay_Search_Sale 返回查询数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", retInfo);
                _auo_param.msg = "提示:" + retInfo;
                return -1;
            }

            string xyprintfile = _auo_param.AppDir + "\\xyprint.txt";
            if (File.Exists(xyprintfile))
            {
                _auo_param.PrintFile = xyprintfile;
            }

            _auo_param.msg = "查询成功!";
            return 1;
        }

        /// <summary>
        /// Builds the order number for a sale. If merno is set, the result is its last 12
        /// characters, then the text from CommonHelper.ConvertDateTimeInt for the current time,
        /// then RandomStr(5). A merno shorter than 12 makes Substring throw
        /// ArgumentOutOfRangeException, and this runs before the sale's try block. Without merno,
        /// NewPayOrderNo(0) supplies the number.
        /// </summary>
        public string GetOrderId()
        {
            string CardNo = "";

            // The empty default sends a missing key down the NewPayOrderNo path.
            string merno = Ini.ReadString("UNIONPAY", "merno", "");
            string time = CommonHelper.ConvertDateTimeInt(DateTime.Now, false);
            if (merno != "")
            {
                CardNo = merno.Substring(merno.Length - 12, 12) + time + RandomStr(5);
            }
            else
            {
                CardNo = NewPayOrderNo(0);
            }

            return CardNo;

        }

        /// <summary>
        /// Shows the cashier-confirmation dialog with ErrMsg. If the cashier confirms, msg notes
        /// manual confirmation, CardNo gets a fixed marker followed by the order number typed into
        /// the dialog, and 1 is returned; otherwise msg reports failure and -1 is returned. It
        /// writes into _auo_param, so the calling operation must have set that field first.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher t = new FrmEndOrderByCasher(ErrMsg);
            t.ShowDialog();
            if (t.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                _auo_param.CardNo = "人工确认" + t.Union_OrderNo;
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

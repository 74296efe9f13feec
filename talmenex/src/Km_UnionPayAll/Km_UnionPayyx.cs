/*
 * Wraps one native card-terminal entry point, Bank_Pos_Exch in MisPosClient.dll, behind the
 * overridable operations of Km_UnionPayClass: sign-in, settlement, sale, return, balance query,
 * void and two reprints. Every operation follows the same path. It stores the caller's
 * Km_UnionPayParm in _auo_param, checks that the DLL file exists, fills a fixed-layout posin
 * record with a one-character trade type and any operator input, calls the DLL, and reads
 * szRetCode from posout, where "00" means success. The result goes back as 1 or -1, with a message
 * in msg and, for operations that print, the receipt path in PrintFile.
 */
namespace talmenex.Km_UnionPayAll
{
    using System;
    using System.Runtime.InteropServices;
    using System.IO;

    /// <summary>
    /// Each public method returns 1 on success and -1 on any failure, and always explains the
    /// outcome through the msg field of the parameter object rather than by throwing.
    /// </summary>
    public class Km_UnionPayyx : Km_UnionPayClass
    {
        /// <summary>
        /// Public descriptor string for this provider; nothing inside this class reads it.
        /// </summary>
        public static string UnionType = "YX:银信博荣银企MISPOS_V1.3.2.1*Km_UnionPayyx";
        #region MisPosClient.dll 接口说明
        /// <summary>
        /// The single native call behind every operation: posin.szTradeType selects what the
        /// terminal does, and the result comes back by filling posout. Its int return value is
        /// discarded by every caller here, which judge success only by posout.szRetCode. A missing
        /// or mismatched DLL raises an exception at the call, which each method's catch turns into
        /// -1.
        /// </summary>
        [DllImport("MisPosClient.dll", CharSet = CharSet.Ansi)]
        private static extern int Bank_Pos_Exch(ref posin inparm, ref posout outparm);

        /// <summary>
        /// 出参
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct posout
        {////出参
            /// <summary>
            /// Sequential layout with Pack = 1 and fixed ByValTStr buffers makes this struct a
            /// byte-for-byte image of the native output record, so field order and SizeConst values
            /// must match the DLL exactly. Each string holds at most SizeConst - 1 characters
            /// because the last byte is the terminator, so the 3-byte szRetCode yields two
            /// characters such as "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTradeType;			/*[M] char(2)    交易类型 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeAmt;			/*[M] char(13)    金额 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szRetCode;			/*[M] char(3)    应答码 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 120)]
            public string szRetInfo;			/*[M] char(120)  信息描述 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szPan;			/*[O] char(20)   交易卡号 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTradeDate;			/*[O] char(9)   交易日期 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTradeTime;			/*[O] char(7)   交易时间 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szClearDate;			/*[O] char(5)   银行清算日期 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTermNo;				/*[O] char(9)   银行终端号 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szCardBankCode;		/*[O] char(20)  发卡行代码  */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szTradeBankCode;		/*[O] char(20)  收单行代码 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string szBankName;			/*[O] char(60)  发卡行名称 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szBatchNo;			/*[O] char(7)  批次号 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;			/*[M] char(7)  系统跟踪号 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo;				/*[M] char(13)  检索参考号 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string szReference;			/*[O] char(60)  系统参考号 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string szPrintInfoLen;		/*[C] char(24)  打印字段长度 */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string szPrintInfo;			/*[C] char(2048)  打印字段 */
            /// <summary>
            /// Read after every successful operation that prints. The path is passed on to
            /// PrintFile even when no file exists there.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szPrintFilePath;		/*[C] char(256)  打印文件名全路径 */
        }
        /// <summary>
        /// 入参
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct posin
        {////入参
            /// <summary>
            /// Same fixed-layout rule as posout: order and sizes must match the native input
            /// record, and the marshaler truncates longer strings to SizeConst - 1 characters, so
            /// an 11-byte field carries at most 10.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTradeType;			/*[M] 交易类型 char(2)*/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeAmt;			/*[O] 交易金额 char(13)*/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szClientNo;			/*[C] 终端号 char(11)*/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szOperNo;				/*[C] 操作员号 char(11)*/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szMisTradeNo;			/*[M] 商行交易流水 char(16)*/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szTradeDate;			/*[O] 交易日期 char(5)*/
            /// <summary>
            /// Seven bytes hold six characters, which matches the six-digit length enforced in
            /// UnionPay_Recall.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;			/*[C] POS交易流水 char(7)*/
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo;				/*[O] 原POS/ATM交易检索参考号 char(13)*/
        }
        #endregion

        /// <summary>
        /// Overwritten with the argument at the start of every public method, so it always refers
        /// to the parameter object of the most recent call. Results are written back through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 银联签到
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Must be stored before the DLL check, because even that early failure reports its
            // message through _auo_param.
            _auo_param = auo_param;
            // The relative name resolves against the process's current directory, so this check
            // can fail even when the loader would find the DLL on another search path.
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            // Sign-in sends only the trade type; the terminal and operator fields are left unset.
            inp.szTradeType = "1";

            Km_Log.WriteLog("UnionPay", "yx.UnionPay_Signin传入参数：txn_type=" + inp.szTradeType, null);
            try
            {
                // The return code is ignored; only szRetCode decides the outcome below.
                Bank_Pos_Exch(ref inp, ref outp);
                Km_Log.WriteLog("UnionPay", "yx.UnionPay_Signin返回参数：retcode=" + outp.szRetCode + "retinfo=" + outp.szRetInfo, null);

                // Any code other than exactly "00", including an empty one, counts as failure, and
                // szRetInfo is appended to the message.
                if (outp.szRetCode == "00")
                {
                    _auo_param.msg = "签到操作完成!";
                    Km_Log.WriteLog("UnionPay", "签到操作完成!", null);
                }
                else
                {
                    _auo_param.msg = "签到操作失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "签到操作失败!" + outp.szRetInfo, null);
                    return -1;
                }
                // Sign-in produces no receipt, so PrintFile is left untouched.
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Signin 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// 银联签退结算
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            // Trade type 6 carries the cashier and operator numbers from the parameter object but
            // no amount.
            inp.szTradeType = "6";
            inp.szClientNo = auo_param.CashNo;
            inp.szOperNo = auo_param.OperNo;
            try
            {
                Bank_Pos_Exch(ref inp, ref outp);
                if (outp.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "签退结算成功!", null);
                    _auo_param.msg = "签退结算成功!";
                }
                else
                {
                    _auo_param.msg = "签退结算失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "签退结算失败!" + outp.szRetInfo, null);
                    return -1;
                }

                // A missing receipt file is only logged. The operation still returns 1, because
                // the terminal has already reported success.
                string printfile = outp.szPrintFilePath;
                if (File.Exists(printfile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printfile + "不存在!", null);
                }
                // An empty or missing path is passed on as is; File.Exists returns false for it,
                // so a log line precedes this assignment.
                _auo_param.PrintFile = printfile;
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Settle 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// 银联消费
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            inp.szTradeType = "2";
            // The amount is converted to whole minor units and rounded by Convert.ToInt32. For
            // example, 12.34 becomes 1234, then "000000001234" below. This runs before the try
            // block, so an overflow here propagates to the caller instead of returning -1.
            int dd = Convert.ToInt32((auo_param.SaleMoney*100));
            // Zero-padded to 12 digits to fill the 13-byte field minus its terminator. A negative
            // amount would gain a leading minus sign and be cut to 12 characters by the marshaler.
            inp.szTradeAmt = dd.ToString("000000000000");
            inp.szClientNo = _auo_param.CashNo;
            inp.szOperNo = _auo_param.OperNo;
            // The log entry is written before the DLL is called, so a crash inside the call still
            // leaves the request visible in the log.
            Km_Log.WriteLog("UnionPay", "yx.UnionPay_Sale传入参数：txn_type=" + inp.szTradeType + ",pos_client_no=" + inp.szClientNo + ",oper_no=" + inp.szOperNo + ",tr_amount=" + inp.szTradeAmt, null);
            try
            {
                // The sale runs with the cashier, operator and amount only; card details are
                // handled by the DLL and terminal.
                Bank_Pos_Exch(ref inp, ref outp);
                Km_Log.WriteLog("UnionPay", "yx.UnionPay_Sale返回参数：retcode=" + outp.szRetCode + ",retinfo=" + outp.szRetInfo, null);

                if (outp.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!", null);
                    _auo_param.msg = "消费成功！";
                }
                else
                {
                    _auo_param.msg = "消费失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "消费失败!" + outp.szRetInfo, null);
                    return -1;
                }

                // Same receipt handling as settlement: success stands even if the file is absent.
                string printfile = outp.szPrintFilePath;
                if (File.Exists(printfile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printfile + "不存在!", null);
                }
                _auo_param.PrintFile = printfile;
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// 银联退货
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            // RetType is set only while the dialog is open, which lets the shared form know which
            // operation it serves. It is cleared straight after so later calls don't inherit it.
            _auo_param.RetType = "退货";
            // The prompt specification asks for a 12-character reference number and a 4-character
            // date. These fit szRefNo (13 bytes) and szTradeDate (5 bytes) once their terminators
            // are counted.
            Km_UnionRetMemoBankForm_new uform1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_12/原交易日期_4/");
            uform1.ShowDialog();
            _auo_param.RetType = "";
            // As with the void, an empty Returns means the operator cancelled.
            if (uform1.Returns == "")
            {
                _auo_param.msg = "取消银联退货操作";
                return -1;
            }
            // The original date is read from the form's OrgAuthId property and sent as
            // szTradeDate.
            string OrgSerialNo_no = uform1.OrgSerialNo;
            string OrgValueDate = uform1.OrgAuthId;

            posin inp = new posin();
            posout outp = new posout();
            inp.szTradeType = "4";
            inp.szClientNo = _auo_param.CashNo;
            inp.szOperNo = _auo_param.OperNo;
            inp.szTradeDate = OrgValueDate;
            inp.szRefNo = OrgSerialNo_no;
            // The refund amount is the current SaleMoney rather than anything entered in the
            // dialog, converted exactly as in a sale: 5.00 gives "000000000500".
            int dd = Convert.ToInt32(_auo_param.SaleMoney * 100);
            inp.szTradeAmt = dd.ToString("000000000000");
            Km_Log.WriteLog("UnionPay", "yx.UnionPay_return传入参数：txn_type=" + inp.szTradeType + ",pos_client_no=" + inp.szClientNo + ",oper_no=" + inp.szOperNo + ",tr_amount=" + inp.szTradeAmt + ",txn_date=" + inp.szTradeDate + ",ref_no=" + inp.szRefNo, null);
            try
            {
                Bank_Pos_Exch(ref inp, ref outp);
                Km_Log.WriteLog("UnionPay", "yx.UnionPay_return返回参数：retcode=" + outp.szRetCode + ",retinfo=" + outp.szRetInfo, null);

                if (outp.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!", null);
                    _auo_param.msg = "退货成功！";
                }
                else
                {
                    _auo_param.msg = "退货失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "退货失败!" + outp.szRetInfo, null);
                    return -1;
                }

                string printfile = outp.szPrintFilePath;
                if (File.Exists(printfile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printfile + "不存在!", null);
                }
                _auo_param.PrintFile = printfile;
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Return 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// 银联余额查询
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            // Trade type 5 sends nothing else. Only the return code and message are read back, so
            // no balance value is copied into the parameter object.
            inp.szTradeType = "5";

            try
            {
                Km_Log.WriteLog("UnionPay", "yx.UnionPay_Balance传入参数：txn_type=" + inp.szTradeType, null);
                Bank_Pos_Exch(ref inp, ref outp);
                Km_Log.WriteLog("UnionPay", "yx.UnionPay_Balance返回参数：retcode=" + outp.szRetCode + "retinfo=" + outp.szRetInfo, null);

                // Logged under a lowercase "unionpay" category, unlike the other operations.
                if (outp.szRetCode == "00")
                {
                    _auo_param.msg = "查询余额完成!";
                    Km_Log.WriteLog("unionpay", "查询余额完成", null);
                }
                else
                {
                    Km_Log.WriteLog("unionpay", "查询失败" + outp.szRetInfo, null);
                    _auo_param.msg = "查询失败!" + outp.szRetInfo;
                    return -1;
                }
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Balance 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// 银联撤消交易
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            // Same RetType bracketing as the return: set for the dialog and cleared right after.
            _auo_param.RetType = "撤消交易";
            // The prompt asks for a single six-character original trace number.
            Km_UnionRetMemoBankForm_new uform1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            uform1.ShowDialog();
            _auo_param.RetType = "";
            if (uform1.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            decimal dMoney;
            // The money form receives this instance, and the amount is read from is_money only
            // after the dialog closes. Both dialogs therefore finish before any validation below.
            Km_UnionMoneyForm uform2 = new Km_UnionMoneyForm(this);
            uform2.ShowDialog();
            // This conversion sits outside the try block, so a value that is not numeric
            // propagates to the caller.
            dMoney = Convert.ToDecimal(this.is_money);
            string OrgSerialNo_no = uform1.OrgSerialNo;
            // Exactly six characters are required because szTraceNo holds at most six. For
            // example, "12345" is rejected here, whereas "1234567" would otherwise be silently
            // truncated by the marshaler.
            if (OrgSerialNo_no.Length != 6)
            {
                _auo_param.msg = "请输入定长为6位原交易流水号。\r撤销失败!";
                return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            // Trade type 3 sends the original trace number together with the amount entered in the
            // money dialog, converted to 12 zero-padded digits.
            inp.szTradeType = "3";
            int dd = Convert.ToInt32(dMoney * 100);
            inp.szTradeAmt = dd.ToString("000000000000");
            inp.szClientNo = _auo_param.CashNo;
            inp.szOperNo = _auo_param.OperNo;
            inp.szTraceNo = OrgSerialNo_no;
            Km_Log.WriteLog("UnionPay", "yx.UnionPay_recall传入参数：txn_type=" + inp.szTradeType + ",pos_client_no=" + inp.szClientNo + ",oper_no=" + inp.szOperNo + ",tr_amount=" + inp.szTradeAmt + ",systrace=" + inp.szTraceNo, null);
            try
            {
                Bank_Pos_Exch(ref inp, ref outp);
                Km_Log.WriteLog("UnionPay", "yx.UnionPay_recall返回参数：retcode=" + outp.szRetCode + ",retinfo=" + outp.szRetInfo, null);

                if (outp.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!", null);
                    _auo_param.msg = "撤销成功！";
                }
                else
                {
                    _auo_param.msg = "撤销失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "撤销失败!" + outp.szRetInfo, null);
                    return -1;
                }

                string printfile = outp.szPrintFilePath;
                if (File.Exists(printfile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printfile + "不存在!", null);
                }
                _auo_param.PrintFile = printfile;
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Recall 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            // Uses the same trade type 7 as UnionPay_Reprint_Anyone. The two differ only in the
            // trace number supplied.
            inp.szTradeType = "7";
            inp.szClientNo = _auo_param.CashNo;
            inp.szOperNo = _auo_param.OperNo;
            // A fixed six-zero trace number is sent instead of an operator entry.
            inp.szTraceNo = "000000";
            try
            {
                Bank_Pos_Exch(ref inp, ref outp);
                if (outp.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                    _auo_param.msg = "重打印成功！";
                }
                else
                {
                    _auo_param.msg = "重打印失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + outp.szRetInfo, null);
                    return -1;
                }
                string printfile = outp.szPrintFilePath;
                if (File.Exists(printfile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printfile + "不存在!", null);
                }
                _auo_param.PrintFile = printfile;
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <param name="auo_param">参数结构</param>
        /// <returns>int</returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; return -1;
            }
            posin inp = new posin();
            posout outp = new posout();
            // Trade type and cashier fields are filled before the dialog opens, so they are
            // already set when the trace number is added.
            inp.szTradeType = "7";
            inp.szClientNo = _auo_param.CashNo;
            inp.szOperNo = _auo_param.OperNo;
            //----------------弹出界面输入原交易流水号----------------------------------
            _auo_param.RetType = "重打印";
            // Same dialog specification as the void, asking for a six-character original trace
            // number.
            Km_UnionRetMemoBankForm_new uform1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            uform1.ShowDialog();
            _auo_param.RetType = "";
            // Whatever the dialog returns goes straight into szTraceNo. Unlike the void, there is
            // no cancel or length check here, and the marshaler keeps at most six characters.
            string OrgSerialNo_no = uform1.OrgSerialNo;
            inp.szTraceNo = OrgSerialNo_no; ;
            try
            {
                Bank_Pos_Exch(ref inp, ref outp);
                if (outp.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                    _auo_param.msg = "重打印成功！";

                }
                else
                {
                    _auo_param.msg = "重打印失败!" + outp.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + outp.szRetInfo, null);
                    return -1;
                }
                // As in the other printing operations, PrintFile receives the path the terminal
                // returned whether or not the file exists.
                string printfile = outp.szPrintFilePath;
                if (File.Exists(printfile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printfile + "不存在!", null);
                }
                _auo_param.PrintFile = printfile;
                return 1;
            }
            catch (Exception e)
            {
                string msg = "UnionPay_Reprint_Anyone 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

    }

}

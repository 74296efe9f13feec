/*
 * Drives a card payment terminal through a single native export. Every public method follows the
 * same sequence. It stores the caller's parameter set and fills a fixed-layout request:
 * InitEmptyFields blanks the unused fields, and the register and operator numbers are padded to 8
 * characters. It then calls DoTrans once, waits, and reads the call result and the two-character
 * response code. The methods that need an original transaction first ask for it, and sometimes an
 * amount, through modal dialogs, and cancelling any of these returns -1 before the library is
 * reached. Amounts travel as 12-digit cent strings. The _auo_param field and the inherited
 * is_money field are the only state shared between steps.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Adapter for the terminal library's single DoTrans entry point. Each public method builds one
    /// request, calls DoTrans once, and returns 1 on success or -1 on failure. On failure it puts
    /// the text for the cashier in _auo_param.msg.
    /// </summary>
    public class Km_UnionPays2 : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter set of the call in progress. Every public method overwrites it on
        /// entry, so only one call at a time can use this instance.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// The text after the '*' matches this class name.
        /// </summary>
        public static string UnionType = "S2:瑞柏MISPOS_V2.4.2.14*Km_UnionPays2";

        /// <summary>
        /// Request layout passed to the native library. The field order and SizeConst values make
        /// up the binary layout, so none may be reordered, resized or removed without the library
        /// changing too.
        /// </summary>
        public struct req_msg
        {
            /// <summary>
            /// With ByValTStr the SizeConst includes the terminating NUL, so each field holds at
            /// most SizeConst-1 characters. Longer values are cut off when marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string szTransType;
            /// <summary>
            /// This field and the three after it through szMerchEnName are always sent empty,
            /// because InitEmptyFields clears them and no method assigns them later.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szMerchId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] public string szTermId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string szMerchCHName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)] public string szMerchEnName;

            /// <summary>
            /// szStageNo, szOrgAmount, szOrgTermId, szStagePiece, szRightScPeopleNo, szOrgAuthCode
            /// and szBatchNo are likewise only ever set to empty strings by InitEmptyFields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szStageNo;
            /// <summary>
            /// Holds 12 characters, which is exactly the width of the "000000000000" amount format
            /// used below. The value is in cents, so "000000001234" is 12.34.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szOrgAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] public string szOrgTermId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string szStagePiece;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string szRightScPeopleNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szOrgAuthCode;
            /// <summary>
            /// Holds at most 6 characters. The void and the reprint by voucher put the dialog's
            /// 6-character voucher number here, and every other method sends it empty.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szOrgTrace;
            /// <summary>
            /// Holds at most 12 characters, which matches the 12-character reference number the
            /// refund dialog asks for. Only UnionPay_Return fills it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szOrgRrn;
            /// <summary>
            /// Holds at most 4 characters, which matches the 4-character date the refund dialog
            /// asks for. Only UnionPay_Return puts a value here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string szOrgDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szBatchNo;
            /// <summary>
            /// Both stripe fields are always sent as empty strings, because InitEmptyFields clears
            /// them and nothing sets them afterwards.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 38)] public string SECOND_STRIPE;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 105)] public string THIRD_STRIPE;
            /// <summary>
            /// Filled with the cash register number, space-padded to 8 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szEcrTid;
            /// <summary>
            /// Filled with the operator number, space-padded to 8 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szEcrUid;
            /// <summary>
            /// Always sent empty; InitEmptyFields is the only place it is assigned.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string szEcrTraceNo;

            /// <summary>
            /// szBarCode and szOrderCode are cleared by InitEmptyFields. szTransMemo is not, so
            /// each method sets it to an empty string itself.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 351)] public string szBarCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)] public string szOrderCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)] public string szTransMemo;

        };
        /// <summary>
        /// 应答报文格式
        /// </summary>
        public struct rsp_msg
        {
            /// <summary>
            /// Only the first two characters are compared against "00" to decide success.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] public string szrspcode;
            /// <summary>
            /// Holds at most 100 characters. When the code is not "00" it is written to the log and
            /// copied into msg after a fixed prefix.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)] public string szrspmsg;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)] public string szAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] public string szMerchName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szMerchId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] public string szTermId;
            /// <summary>
            /// Holds at most 19 characters. The sale and the void copy it into CardNo on success,
            /// and the sale also writes it to the log.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string szCardNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string szExpDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szBatchNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szTraceNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szOrgTraceNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] public string szTransDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szTransTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szAuthCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szRRN;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string szIssurId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string szCardName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] public string szCrdIdx;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] public string szSubMerchId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szDisAmt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] public string szOrderAmt;

        };
        #region SDK

        /// <summary>
        /// Every operation goes through this one export. The kind of operation is chosen by
        /// req_msg.szTransType. A return value of 0 means the call itself succeeded; the response
        /// code then decides the outcome of the transaction.
        /// </summary>
        [DllImport("POSMIS.dll", EntryPoint = "DoTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DoTrans(ref req_msg requestMsg, ref rsp_msg responseMsg, StringBuilder strParamFileName);

        #endregion

        /// <summary>
        /// Sets the request fields that the methods below do not assign to empty strings.
        /// </summary>
        private static void InitEmptyFields(ref req_msg msg)
        {
            // Clears 16 of the 24 request fields. The other eight are szTransType, szAmount,
            // szOrgDate, szOrgTrace, szOrgRrn, szEcrTid, szEcrUid and szTransMemo, and each method
            // must assign them itself. Because the two sets do not overlap, it does not matter
            // whether this runs before or after those assignments; UnionPay_Reprint_Anyone calls
            // it after setting szOrgTrace and the value survives.
            msg.szMerchId = "";
            msg.szTermId = "";
            msg.szMerchCHName = "";
            msg.szMerchEnName = "";
            msg.szStageNo = "";
            msg.szOrgAmount = "";
            msg.szOrgTermId = "";
            msg.szStagePiece = "";
            msg.szRightScPeopleNo = "";
            msg.szOrgAuthCode = "";
            msg.szBatchNo = "";
            msg.SECOND_STRIPE = "";
            msg.THIRD_STRIPE = "";
            msg.szEcrTraceNo = "";
            msg.szBarCode = "";
            msg.szOrderCode = "";
        }
        /// <summary>
        /// 余额查询设置
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The field is replaced before anything else, so all later reads and the msg written
            // on failure go through this stored reference rather than through the parameter.
            this._auo_param = auo_param;
            StringBuilder _int;
            req_msg request_msg;
            rsp_msg response_msg;
            request_msg = new req_msg();
            // A new rsp_msg starts with every string null. After the call, each field holds what
            // the library wrote, read back through the same fixed-size layout.
            response_msg = new rsp_msg();

            // This buffer with capacity 128 becomes the third DoTrans argument. Its only content
            // is the text appended a few lines below.
            _int = new StringBuilder(128);
            // The two-character code fits szTransType, which holds at most 2 characters. Each
            // public method sends its own fixed code, and UnionPay_Reprint and
            // UnionPay_Reprint_Anyone share one.
            request_msg.szTransType = "04";
            // After this call and the assignments that follow, all 24 request fields are non-null.
            // The statements just before the try read every one of them, so a field left null
            // would throw NullReferenceException there, outside the catch.
            InitEmptyFields(ref request_msg);
            // Sends a zero amount as twelve zeros, filling the whole 12-character amount field.
            // UnionPay_Signin does the same.
            request_msg.szAmount = "000000000000";
            request_msg.szOrgDate = "";
            request_msg.szOrgTrace = "";
            request_msg.szOrgRrn = "";				                        //原交易参考号
            // If CashNo is longer than 8 characters the pad count goes negative and new String
            // throws ArgumentOutOfRangeException. If CashNo is null a NullReferenceException is
            // thrown. Either way this happens before the try block, so the exception reaches the
            // caller. The same applies to every method.
            request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            // OperNo is padded in the same way, so "007" becomes "007" followed by five spaces.
            // Both fields hold up to 15 characters, so the 8-character width comes from this
            // padding and not from the field size.
            request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            request_msg.szTransMemo = "";

            // After this line the buffer holds the four characters "0x00", and it is passed to
            // DoTrans in that form.
            _int.Append("0x00");

            request_msg.szTransType.EndsWith("0x00");
            request_msg.szMerchId.EndsWith("0x00");
            request_msg.szTermId.EndsWith("0x00");
            request_msg.szMerchCHName.EndsWith("0x00");
            request_msg.szMerchEnName.EndsWith("0x00");

            request_msg.szStageNo.EndsWith("0x00");
            request_msg.szAmount.EndsWith("0x00");
            request_msg.szOrgAmount.EndsWith("0x00");
            request_msg.szOrgTermId.EndsWith("0x00");
            request_msg.szStagePiece.EndsWith("0x00");
            request_msg.szRightScPeopleNo.EndsWith("0x00");
            request_msg.szOrgAuthCode.EndsWith("0x00");
            request_msg.szOrgTrace.EndsWith("0x00");
            request_msg.szOrgRrn.EndsWith("0x00");
            request_msg.szOrgDate.EndsWith("0x00");
            request_msg.szBatchNo.EndsWith("0x00");
            request_msg.SECOND_STRIPE.EndsWith("0x00");
            request_msg.THIRD_STRIPE.EndsWith("0x00");
            request_msg.szEcrTid.EndsWith("0x00");
            request_msg.szEcrUid.EndsWith("0x00");
            request_msg.szEcrTraceNo.EndsWith("0x00");

            request_msg.szBarCode.EndsWith("0x00");
            request_msg.szOrderCode.EndsWith("0x00");
            request_msg.szTransMemo.EndsWith("0x00");

            // Only the native call and the response handling are guarded. Anything thrown while
            // the request is being built reaches the caller instead of turning into -1.
            try
            {
                // A nonzero result is reported as a library call failure, and the response is not
                // examined.
                long filehd = DoTrans(ref request_msg, ref response_msg, _int);
                // Waits one second after every call, whether it succeeded or failed, before the
                // response is read.
                UnionPay_Delay(1000);
                // The native int result is widened into the long filehd. Any nonzero value,
                // negative or positive, takes the else branch without the response being looked
                // at.
                if (filehd == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
                    // A response code shorter than two characters makes Substring throw. The catch
                    // below turns that into -1 with the exception text in msg.
                    if (response_msg.szrspcode.Substring(0, 2) == "00")
                    {
                        // A successful balance query writes nothing back to the parameter set.
                        // Control falls out of the try and returns 1.
                        Km_Log.WriteLog("UnionPay", "查余额操作完成!", null);
                    }
                    else
                    {
                        // On a rejected transaction the code is logged three ways: bracketed, then
                        // with the code, then with the message. Only the message text goes into
                        // msg for the cashier.
                        Km_Log.WriteLog("UnionPay", "[" + response_msg.szrspcode + "]", null);
                        Km_Log.WriteLog("UnionPay", "查余额操作失败!失败code：" + response_msg.szrspcode, null);
                        Km_Log.WriteLog("UnionPay", "查余额操作失败!失败原因：" + response_msg.szrspmsg, null);
                        _auo_param.msg = "查余额操作失败!失败原因：" + response_msg.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ee)
            {
                // The text combines a method label with the exception message. It is logged and
                // copied into msg behind a short prefix, so the cashier sees the same wording.
                string msgs = "UnionPay_balance 返回查询余额数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgs, null);
                _auo_param.msg = "提示:" + msgs;
                return -1;
            }
            // Reached only when DoTrans returned 0 and the response code began with "00". Every
            // other path has already returned -1.
            return 1;
        }

        /// <summary>
        /// 撤消交易
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            StringBuilder _int = new StringBuilder(128);
            string orgserialNo, retMoney;
            req_msg request_msg;
            rsp_msg response_msg;
            request_msg = new req_msg();
            response_msg = new rsp_msg();

            // The buffer created with the declaration is replaced here by a new empty one with the
            // same capacity before anything is appended.
            _int = new StringBuilder(128);

            //取消交易类型
            _auo_param.RetType = "撤销交易";
            // RetType is set only while the dialog is open and is cleared straight after it,
            // whatever the cashier chose, so the next method starts with it empty. The field spec
            // asks for a single 6-character original voucher number, which fits szOrgTrace
            // exactly.
            Km_UnionRetMemoBankForm_new RetMemoBankForm = new Km_UnionRetMemoBankForm_new(auo_param, "原交易凭证号_6/");
            RetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns value means the cashier cancelled the voucher form.
            if (RetMemoBankForm.Returns == "") { _auo_param.msg = "提示:取消银联撤消交易操作"; return -1; }
            // Only OrgSerialNo is taken from the form. That value becomes the request's
            // szOrgTrace.
            orgserialNo = RetMemoBankForm.OrgSerialNo;

            //录入金额
            Km_UnionMoneyForm moneyfrom = new Km_UnionMoneyForm(this);
            moneyfrom.ShowDialog();
            // is_money is set by Km_UnionMoneyForm, which receives this instance. An empty value
            // means the cashier cancelled.
            retMoney = is_money;
            if (retMoney == "") { _auo_param.msg = "取消银联卡撤消操作!"; return -1; }
            // Converts yuan to cents, for example "12.34" gives 1234, which is then formatted as
            // "000000001234". Convert.ToInt32 rounds half to even. A non-numeric entry throws
            // FormatException, and an amount above 21474836.47 throws OverflowException. Both
            // happen outside the try block.
            int total = Convert.ToInt32((Convert.ToDouble(retMoney) * 100));
            // The pattern of twelve zeros pads to 12 digits, so 1234 becomes "000000001234".
            // Multiplying in double can land just off a whole number: 0.29 * 100 gives
            // 28.999999999999996, and the rounding in Convert.ToInt32 turns that into 29 instead
            // of cutting it to 28.
            retMoney = total.ToString("000000000000");

            request_msg.szTransType = "02";
            InitEmptyFields(ref request_msg);
            // The cashier's entry, converted to cents above, is the amount sent. The void does not
            // read SaleMoney.
            request_msg.szAmount = retMoney;//金额
            request_msg.szOrgDate = "";
            // The void is identified by the original voucher number only. The reference number and
            // date are left empty.
            request_msg.szOrgTrace = orgserialNo;
            request_msg.szOrgRrn = "";				                        //原交易参考号
            request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            request_msg.szTransMemo = "";

            _int.Append("0x00"); ;

            request_msg.szTransType.EndsWith("0x00");
            request_msg.szMerchId.EndsWith("0x00");
            request_msg.szTermId.EndsWith("0x00");
            request_msg.szMerchCHName.EndsWith("0x00");
            request_msg.szMerchEnName.EndsWith("0x00");

            request_msg.szStageNo.EndsWith("0x00");
            request_msg.szAmount.EndsWith("0x00");
            request_msg.szOrgAmount.EndsWith("0x00");
            request_msg.szOrgTermId.EndsWith("0x00");
            request_msg.szStagePiece.EndsWith("0x00");
            request_msg.szRightScPeopleNo.EndsWith("0x00");
            request_msg.szOrgAuthCode.EndsWith("0x00");
            request_msg.szOrgTrace.EndsWith("0x00");
            request_msg.szOrgRrn.EndsWith("0x00");
            request_msg.szOrgDate.EndsWith("0x00");
            request_msg.szBatchNo.EndsWith("0x00");
            request_msg.SECOND_STRIPE.EndsWith("0x00");
            request_msg.THIRD_STRIPE.EndsWith("0x00");
            request_msg.szEcrTid.EndsWith("0x00");
            request_msg.szEcrUid.EndsWith("0x00");
            request_msg.szEcrTraceNo.EndsWith("0x00");

            request_msg.szBarCode.EndsWith("0x00");
            request_msg.szOrderCode.EndsWith("0x00");
            request_msg.szTransMemo.EndsWith("0x00");

            try
            {
                // The call-and-check sequence is the same as in UnionPay_Balance. Only the log
                // texts, the msg texts and the write-back on success differ.
                long filehd = DoTrans(ref request_msg, ref response_msg, _int);
                UnionPay_Delay(1000);
                if (filehd == 0)
                {

                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
                    if (response_msg.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费撤销操作完成!", null);
                        // On success the card number and the amount actually sent, converted back
                        // to yuan, are written back to the caller's parameter set.
                        _auo_param.CardNo = response_msg.szCardNo;
                        // The value is parsed from the request's szAmount, so "000000001234"
                        // becomes 1234 and then 1234 / 100 = 12.34. The response is read only for
                        // the card number.
                        _auo_param.SaleMoney = Convert.ToDouble(request_msg.szAmount) / 100;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "[" + response_msg.szrspcode + "]", null);
                        Km_Log.WriteLog("UnionPay", "消费撤销失败!失败code：" + response_msg.szrspcode, null);
                        Km_Log.WriteLog("UnionPay", "消费撤销失败!失败原因：" + response_msg.szrspmsg, null);
                        // A rejected void leaves CardNo and SaleMoney as they were and puts only
                        // the message into msg.
                        _auo_param.msg = "消费撤销失败!失败原因：" + response_msg.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ee)
            {
                string msgs="UnionPay_Recall 返回撤消数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgs, null);
                _auo_param.msg = "提示:"+msgs;
                return -1;
            }
            // This line runs only on the success path, because every failure returned earlier with
            // -1.
            Km_Log.WriteLog("UnionPay", "撤销成功!", null);
            return 1;

        }
        /// <summary>
        /// 补印
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            StringBuilder _int = new StringBuilder(128);

            req_msg request_msg;
            rsp_msg response_msg;
            request_msg = new req_msg();
            response_msg = new rsp_msg();

            // Every request field other than the ones set here is left empty.
            _int = new StringBuilder(128);
            InitEmptyFields(ref request_msg);
            // Sends the same code as UnionPay_Reprint_Anyone, but with szOrgTrace empty and
            // szAmount empty rather than twelve zeros.
            request_msg.szTransType = "62";
            request_msg.szAmount = "";
            request_msg.szOrgDate = "";
            request_msg.szOrgTrace = "";
            request_msg.szOrgRrn = "";				                        //原交易参考号
            request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            request_msg.szTransMemo = "";

            _int.Append("0x00"); ;

            request_msg.szTransType.EndsWith("0x00");
            request_msg.szMerchId.EndsWith("0x00");
            request_msg.szTermId.EndsWith("0x00");
            request_msg.szMerchCHName.EndsWith("0x00");
            request_msg.szMerchEnName.EndsWith("0x00");

            request_msg.szStageNo.EndsWith("0x00");
            request_msg.szAmount.EndsWith("0x00");
            request_msg.szOrgAmount.EndsWith("0x00");
            request_msg.szOrgTermId.EndsWith("0x00");
            request_msg.szStagePiece.EndsWith("0x00");
            request_msg.szRightScPeopleNo.EndsWith("0x00");
            request_msg.szOrgAuthCode.EndsWith("0x00");
            request_msg.szOrgTrace.EndsWith("0x00");
            request_msg.szOrgRrn.EndsWith("0x00");
            request_msg.szOrgDate.EndsWith("0x00");
            request_msg.szBatchNo.EndsWith("0x00");
            request_msg.SECOND_STRIPE.EndsWith("0x00");
            request_msg.THIRD_STRIPE.EndsWith("0x00");
            request_msg.szEcrTid.EndsWith("0x00");
            request_msg.szEcrUid.EndsWith("0x00");
            request_msg.szEcrTraceNo.EndsWith("0x00");

            request_msg.szBarCode.EndsWith("0x00");
            request_msg.szOrderCode.EndsWith("0x00");
            request_msg.szTransMemo.EndsWith("0x00");

            try
            {

                // No dialog comes before this call, so the library is reached with only the
                // register and operator numbers from the parameter set.
                long filehd = DoTrans(ref request_msg, ref response_msg, _int);
                UnionPay_Delay(1000);
                if (filehd == 0)
                {

                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
                    if (response_msg.szrspcode.Substring(0, 2) == "00")
                    {
                        // A successful reprint writes nothing back to the parameter set, and the
                        // method returns 1.
                        Km_Log.WriteLog("UnionPay", "重打印操作完成!", null);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "[" + response_msg.szrspcode + "]", null);
                        Km_Log.WriteLog("UnionPay", "重打印操作失败!失败code：" + response_msg.szrspcode, null);
                        Km_Log.WriteLog("UnionPay", "重打印操作失败!失败原因：" + response_msg.szrspmsg, null);
                        _auo_param.msg = "重打印操作失败!失败原因：" + response_msg.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ee)
            {
                string msgs= "UnionPayReprint 返回重打印数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgs, null);
                _auo_param.msg = "提示:"+msgs;
                return -1;
            }
            // Logged only after the response code was accepted.
            Km_Log.WriteLog("UnionPay", "重打印操作成功!", null);
            return 1;
        }
        /// <summary>
        /// 任意重印
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            StringBuilder _int = new StringBuilder(128);
            string result;
            req_msg request_msg;
            rsp_msg response_msg;
            request_msg = new req_msg();
            response_msg = new rsp_msg();


            _int = new StringBuilder(128);

            //录入任意重清对象
            _auo_param.RetType = "重打印";
            // Shows the same voucher-number dialog as the void, but with a different RetType value
            // set around it. RetType is cleared again straight afterwards.
            Km_UnionRetMemoBankForm_new RetMemoBankForm = new Km_UnionRetMemoBankForm_new(auo_param, "原交易凭证号_6/");
            RetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            // If the cashier cancels, msg is set and the method returns before any request field
            // is assigned or the library is called.
            if (RetMemoBankForm.Returns == "") { _auo_param.msg = "提示:取消银联重打印交易操作"; return -1; }
            result = RetMemoBankForm.OrgSerialNo;


            request_msg.szTransType = "62";
            request_msg.szAmount = "";
            request_msg.szOrgDate = "";
            // The voucher number is set before InitEmptyFields runs. That call leaves szOrgTrace
            // alone, so the value still reaches DoTrans.
            request_msg.szOrgTrace = result;
            InitEmptyFields(ref request_msg);
            request_msg.szOrgRrn = "";				                        //原交易参考号
            request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            request_msg.szTransMemo = "";

            _int.Append("0x00"); ;

            request_msg.szTransType.EndsWith("0x00");
            request_msg.szMerchId.EndsWith("0x00");
            request_msg.szTermId.EndsWith("0x00");
            request_msg.szMerchCHName.EndsWith("0x00");
            request_msg.szMerchEnName.EndsWith("0x00");

            request_msg.szStageNo.EndsWith("0x00");
            request_msg.szAmount.EndsWith("0x00");
            request_msg.szOrgAmount.EndsWith("0x00");
            request_msg.szOrgTermId.EndsWith("0x00");
            request_msg.szStagePiece.EndsWith("0x00");
            request_msg.szRightScPeopleNo.EndsWith("0x00");
            request_msg.szOrgAuthCode.EndsWith("0x00");
            request_msg.szOrgTrace.EndsWith("0x00");
            request_msg.szOrgRrn.EndsWith("0x00");
            request_msg.szOrgDate.EndsWith("0x00");
            request_msg.szBatchNo.EndsWith("0x00");
            request_msg.SECOND_STRIPE.EndsWith("0x00");
            request_msg.THIRD_STRIPE.EndsWith("0x00");
            request_msg.szEcrTid.EndsWith("0x00");
            request_msg.szEcrUid.EndsWith("0x00");
            request_msg.szEcrTraceNo.EndsWith("0x00");

            request_msg.szBarCode.EndsWith("0x00");
            request_msg.szOrderCode.EndsWith("0x00");
            request_msg.szTransMemo.EndsWith("0x00");

            try
            {

                // The call, delay and response check are the same as in UnionPay_Reprint. The only
                // difference in the request is the voucher number.
                long filehd = DoTrans(ref request_msg, ref response_msg, _int);
                UnionPay_Delay(1000);
                if (filehd == 0)
                {

                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
                    if (response_msg.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印操作完成!", null);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "[" + response_msg.szrspcode + "]", null);
                        Km_Log.WriteLog("UnionPay", "重打印操作失败!失败code：" + response_msg.szrspcode, null);
                        Km_Log.WriteLog("UnionPay", "重打印操作失败!失败原因：" + response_msg.szrspmsg, null);
                        _auo_param.msg = "重打印操作失败!失败原因：" + response_msg.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ee)
            {
                string msgs="UnionPay_Reprint_Anyone 返回重打印数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgs, null);
                _auo_param.msg ="提示:"+ msgs;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "重打印操作成功!", null);
            return 1;

        }

        /// <summary>
        /// 消费退货交易
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
	        this._auo_param = auo_param;
	        StringBuilder _int = new StringBuilder(128);
	        string orgserialNo,auth;
	        string retMoney;
	        req_msg request_msg;
	        rsp_msg response_msg;
	        request_msg = new req_msg();
	        response_msg = new rsp_msg();

	        // A modal choice between refund and void. The text in Returns decides which path
	        // follows.
	        Km_UnionRetTypeSelect selectRetTypeForm = new Km_UnionRetTypeSelect();
	        selectRetTypeForm.ShowDialog();
	        // An empty choice means the selection was cancelled.
	        if (selectRetTypeForm.Returns == "") { _auo_param.msg = "取消交易选择";return -1; }
	        // Choosing a void hands the whole call to UnionPay_Recall, including its own dialogs
	        // and its return value.
	        if (selectRetTypeForm.Returns == "撤消交易") { return UnionPay_Recall(auo_param); }

	        _int = new StringBuilder(128);
	        //录入原交易信息
	        _auo_param.RetType = "退货";
	        // Asks for the original system reference number (12 characters) and the original
	        // transaction date (4 characters).
	        Km_UnionRetMemoBankForm_new RetMemoBankForm = new Km_UnionRetMemoBankForm_new(auo_param, "原系统参考号_12/原交易日期_4/");
	        RetMemoBankForm.ShowDialog();
	        _auo_param.RetType = "";
	        // Cancelling this dialog returns -1 before the amount dialog is shown.
	        if (RetMemoBankForm.Returns == "") { _auo_param.msg = "提示:取消银联退货交易操作"; return -1; }
	        // Here OrgSerialNo holds the 12-character reference number and not a voucher number.
	        // It is sent in szOrgRrn, which holds at most 12 characters.
	        orgserialNo = RetMemoBankForm.OrgSerialNo;
	        // The form's second value is the date entry. It is sent in szOrgDate below, not in
	        // szOrgAuthCode.
	        auth = RetMemoBankForm.OrgAuthId;

	        //录入金额
	        Km_UnionMoneyForm moneyfrom = new Km_UnionMoneyForm(this);
	        moneyfrom.ShowDialog();
	        // As in the void, the amount comes from the inherited is_money field that the money
	        // dialog fills. An empty value means the cashier cancelled.
	        retMoney = is_money;
	        if (retMoney == "") { _auo_param.msg = "取消银联卡撤消操作!";return -1;	 }
	        // Same yuan-to-cents conversion and limits as in UnionPay_Recall. For example, "100"
	        // gives "000000010000".
	        int total = Convert.ToInt32((Convert.ToDouble(retMoney) * 100));
	        // Pads the cent total to 12 digits, matching the width of szAmount.
	        retMoney = total.ToString("000000000000");

	        request_msg.szTransType = "03";
	        InitEmptyFields(ref request_msg);
	        request_msg.szAmount = retMoney;//金额
	        // szOrgDate holds at most 4 characters, which is the length the dialog asks for.
	        request_msg.szOrgDate = auth;
	        request_msg.szOrgTrace = "";
	        // The refund is identified by reference number and date. The voucher number is left
	        // empty.
	        request_msg.szOrgRrn = orgserialNo;				                                    //原交易参考号
	        request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
	        request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
	        request_msg.szTransMemo = "";

	        _int.Append("0x00");

	        request_msg.szTransType.EndsWith("0x00");
	        request_msg.szMerchId.EndsWith("0x00");
	        request_msg.szTermId.EndsWith("0x00");
	        request_msg.szMerchCHName.EndsWith("0x00");
	        request_msg.szMerchEnName.EndsWith("0x00");

	        request_msg.szStageNo.EndsWith("0x00");
	        request_msg.szAmount.EndsWith("0x00");
	        request_msg.szOrgAmount.EndsWith("0x00");
	        request_msg.szOrgTermId.EndsWith("0x00");
	        request_msg.szStagePiece.EndsWith("0x00");
	        request_msg.szRightScPeopleNo.EndsWith("0x00");
	        request_msg.szOrgAuthCode.EndsWith("0x00");
	        request_msg.szOrgTrace.EndsWith("0x00");
	        request_msg.szOrgRrn.EndsWith("0x00");
	        request_msg.szOrgDate.EndsWith("0x00");
	        request_msg.szBatchNo.EndsWith("0x00");
	        request_msg.SECOND_STRIPE.EndsWith("0x00");
	        request_msg.THIRD_STRIPE.EndsWith("0x00");
	        request_msg.szEcrTid.EndsWith("0x00");
	        request_msg.szEcrUid.EndsWith("0x00");
	        request_msg.szEcrTraceNo.EndsWith("0x00");

	        request_msg.szBarCode.EndsWith("0x00");
	        request_msg.szOrderCode.EndsWith("0x00");
	        request_msg.szTransMemo.EndsWith("0x00");

	        try
	        {
		        // The call, delay and response check follow the same pattern as the other methods.
		        long filehd = DoTrans(ref request_msg, ref response_msg, _int);
		        UnionPay_Delay(1000);

		        if (filehd == 0)
		        {
			        Km_Log.WriteLog("UnionPay", "银联函数执行成功!",null);
			        if (response_msg.szrspcode.Substring(0, 2) == "00")
			        {
				        // Unlike the void, a successful refund writes back neither CardNo nor
				        // SaleMoney.
				        Km_Log.WriteLog("UnionPay", "退货操作完成!", null);

			        }
			        else
			        {
				        Km_Log.WriteLog("UnionPay","[" + response_msg.szrspcode + "]", null);
				        Km_Log.WriteLog("UnionPay", "退货操作失败!失败code："+response_msg.szrspcode, null);
				        Km_Log.WriteLog("UnionPay", "退货操作失败!失败原因："+response_msg.szrspmsg, null);
				        _auo_param.msg = "退货操作失败!失败原因：" + response_msg.szrspmsg;
				        return -1;
			        }
		        }
		        else
		        {
			        Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
			        _auo_param.msg = "DLL调用失败！";
					return -1;
		        }

	        }
	        catch (Exception ee)
	        {
			    	string msgs = "UnionPay_Return 返回退货数据异常:" + ee.Message.ToString();
			    	Km_Log.WriteLog("UnionPay", msgs, null);
					_auo_param.msg = "提示:" + msgs;
					return -1;
	        }
	        // Reached only when the response code began with "00".
	        Km_Log.WriteLog("UnionPay", "退货操作成功!", null);
	        return 1;
        }

        /// <summary>
        /// 消费交易
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
	        // No dialog is shown. The amount comes only from SaleMoney, so the caller must set it
	        // before calling.
	        this._auo_param = auo_param;
	        StringBuilder _int = new StringBuilder(128);
	        req_msg request_msg;
	        rsp_msg response_msg;
	        request_msg = new req_msg();
	        response_msg = new rsp_msg();

	        _int = new StringBuilder(128);

	        request_msg.szTransType = "01";
	        InitEmptyFields(ref request_msg);
	        // Converts SaleMoney from yuan to cents, for example 56.7 gives 5670, formatted as
	        // "000000005670". An amount above 21474836.47 throws OverflowException before the try
	        // block.
	        int total = Convert.ToInt32((Convert.ToDouble(_auo_param.SaleMoney) * 100));
	        // The 12-digit string exactly fills szAmount, which holds 12 characters, so no digit
	        // is cut when it is marshalled.
	        request_msg.szAmount = total.ToString("000000000000");
	        request_msg.szOrgDate = "";
	        request_msg.szOrgTrace = "";
	        request_msg.szOrgRrn = "";				                        //原交易参考号
	        request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
	        request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
	        request_msg.szTransMemo = "";

	        _int.Append("0x00"); 

	        request_msg.szTransType.EndsWith("0x00");
	        request_msg.szMerchId.EndsWith("0x00");
	        request_msg.szTermId.EndsWith("0x00");
	        request_msg.szMerchCHName.EndsWith("0x00");
	        request_msg.szMerchEnName.EndsWith("0x00");

	        request_msg.szStageNo.EndsWith("0x00");
	        request_msg.szAmount.EndsWith("0x00");
	        request_msg.szOrgAmount.EndsWith("0x00");
	        request_msg.szOrgTermId.EndsWith("0x00");
	        request_msg.szStagePiece.EndsWith("0x00");
	        request_msg.szRightScPeopleNo.EndsWith("0x00");
	        request_msg.szOrgAuthCode.EndsWith("0x00");
	        request_msg.szOrgTrace.EndsWith("0x00");
	        request_msg.szOrgRrn.EndsWith("0x00");
	        request_msg.szOrgDate.EndsWith("0x00");
	        request_msg.szBatchNo.EndsWith("0x00");
	        request_msg.SECOND_STRIPE.EndsWith("0x00");
	        request_msg.THIRD_STRIPE.EndsWith("0x00");
	        request_msg.szEcrTid.EndsWith("0x00");
	        request_msg.szEcrUid.EndsWith("0x00");
	        request_msg.szEcrTraceNo.EndsWith("0x00");

	        request_msg.szBarCode.EndsWith("0x00");
	        request_msg.szOrderCode.EndsWith("0x00");
	        request_msg.szTransMemo.EndsWith("0x00");

	        try
	        {
		        long filehd = DoTrans(ref request_msg, ref response_msg, _int);
		        UnionPay_Delay(1000);
		        if (filehd == 0)
		        {
			        Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
			        if (response_msg.szrspcode.Substring(0, 2) == "00")
			        {
				        // The log entry records the 12-digit amount that was sent and the card
				        // number from the response.
				        Km_Log.WriteLog("UnionPay", "消费操作完成!"+request_msg.szAmount.ToString()+"===="+response_msg.szCardNo.ToString(), null);
				        // On success, SaleMoney is replaced with the amount actually sent in cents
				        // divided by 100. Any sub-cent part of the original value is lost.
				        _auo_param.CardNo = response_msg.szCardNo;
				        // For example, a sent amount of "000000005670" sets SaleMoney to 56.7, and
				        // szCardNo replaces CardNo.
				        _auo_param.SaleMoney = Convert.ToDouble(request_msg.szAmount ) /100;
			        }
			        else
			        {
				        Km_Log.WriteLog("UnionPay","[" + response_msg.szrspcode + "]", null);
				        Km_Log.WriteLog("UnionPay", "消费操作失败!失败code："+response_msg.szrspcode, null);
				        Km_Log.WriteLog("UnionPay", "消费操作失败!失败原因："+response_msg.szrspmsg, null);
				        // On a rejected sale CardNo and SaleMoney are left as they were, and only
				        // msg changes.
				        _auo_param.msg = "消费操作失败!失败原因：" + response_msg.szrspmsg;
				        return -1;
			        }
		        }
		        else
		        {
			        Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！",null);
			        _auo_param.msg = "DLL调用失败！";
			        return -1;
		        }
	        }
	        catch (Exception ee)
	        {
			string msgs="UnionPay_Sale 返回消费数据异常:"+ee.Message.ToString();
			Km_Log.WriteLog("UnionPay",msgs,null);
			_auo_param.msg ="提示:"+ msgs;
			return -1;
	        }
	        Km_Log.WriteLog("UnionPay","消费操作成功!",null);
	        return 1;

        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
	        this._auo_param = auo_param;
	        StringBuilder _int = new StringBuilder(128);
	        req_msg request_msg;
	        rsp_msg response_msg;
	        request_msg = new req_msg();
	        response_msg = new rsp_msg();

	        _int = new StringBuilder(128);
	        // Settlement also sends SaleMoney as the amount, converted in the same way as in
	        // UnionPay_Sale. A value above 21474836.47 therefore throws before the try here as
	        // well.
	        request_msg.szTransType = "52";
	        InitEmptyFields(ref request_msg);
	        int total = Convert.ToInt32((Convert.ToDouble(_auo_param.SaleMoney) * 100));
	        request_msg.szAmount = total.ToString("000000000000");
	        request_msg.szOrgDate = "";
	        request_msg.szOrgTrace = "";
	        request_msg.szOrgRrn = "";				                        //原交易参考号
	        request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
	        request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
	        request_msg.szTransMemo = "";

	        _int.Append("0x00"); ;

	        request_msg.szTransType.EndsWith("0x00");
	        request_msg.szMerchId.EndsWith("0x00");
	        request_msg.szTermId.EndsWith("0x00");
	        request_msg.szMerchCHName.EndsWith("0x00");
	        request_msg.szMerchEnName.EndsWith("0x00");

	        request_msg.szStageNo.EndsWith("0x00");
	        request_msg.szAmount.EndsWith("0x00");
	        request_msg.szOrgAmount.EndsWith("0x00");
	        request_msg.szOrgTermId.EndsWith("0x00");
	        request_msg.szStagePiece.EndsWith("0x00");
	        request_msg.szRightScPeopleNo.EndsWith("0x00");
	        request_msg.szOrgAuthCode.EndsWith("0x00");
	        request_msg.szOrgTrace.EndsWith("0x00");
	        request_msg.szOrgRrn.EndsWith("0x00");
	        request_msg.szOrgDate.EndsWith("0x00");
	        request_msg.szBatchNo.EndsWith("0x00");
	        request_msg.SECOND_STRIPE.EndsWith("0x00");
	        request_msg.THIRD_STRIPE.EndsWith("0x00");
	        request_msg.szEcrTid.EndsWith("0x00");
	        request_msg.szEcrUid.EndsWith("0x00");
	        request_msg.szEcrTraceNo.EndsWith("0x00");

	        request_msg.szBarCode.EndsWith("0x00");
	        request_msg.szOrderCode.EndsWith("0x00");
	        request_msg.szTransMemo.EndsWith("0x00");

	        try
	        {

		        long filehd = DoTrans(ref request_msg, ref response_msg, _int);
		        UnionPay_Delay(1000);
		        if (filehd == 0)
		        {

			        Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
			        if (response_msg.szrspcode.Substring(0, 2) == "00")
			        {
				        // A successful settlement writes nothing back to the parameter set.
				        Km_Log.WriteLog("UnionPay", "结算操作完成!", null);

			        }
			        else
			        {
				        Km_Log.WriteLog("UnionPay", "[" + response_msg.szrspcode + "]", null);
				        Km_Log.WriteLog("UnionPay", "结算操作败!失败code："+response_msg.szrspcode, null);
				        Km_Log.WriteLog("UnionPay", "结算操作失败!失败原因："+response_msg.szrspmsg, null);
				        _auo_param.msg = "结算操作失败!失败原因：" + response_msg.szrspmsg;
				        return -1;
			        }
		        }
		        else
		        {
			        Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
			        _auo_param.msg = "DLL调用失败！";
			        return -1;
		        }
	        }
	        catch (Exception ee)
	        {
			    string msgs = "UnionPay_Settle 返回结算数据异常:" + ee.Message.ToString();
			    Km_Log.WriteLog("UnionPay", msgs, null);
				_auo_param.msg ="提示:"+ msgs;
				return -1;
	        }
	        Km_Log.WriteLog("UnionPay", "结算操作成功!", null);
	        return 1;
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param">传入参数集</param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
	        this._auo_param = auo_param;
	        StringBuilder _int = new StringBuilder(128);
	        req_msg request_msg;
	        rsp_msg response_msg;
	        request_msg = new req_msg();
	        response_msg = new rsp_msg();

	        _int = new StringBuilder(128);
	        // No dialog and no money conversion come before this request, so only CashNo and
	        // OperNo can make building it throw.
	        request_msg.szTransType = "51";
	        InitEmptyFields(ref request_msg);
	        // A zero amount in twelve digits, the same as in UnionPay_Balance.
	        request_msg.szAmount = "000000000000";
	        request_msg.szOrgDate = "";
	        request_msg.szOrgTrace = "";
	        request_msg.szOrgRrn = "";				                        //原交易参考号
	        request_msg.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
	        request_msg.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
	        request_msg.szTransMemo = "";

	        _int.Append("0x00");

	        request_msg.szTransType.EndsWith("0x00");
	        request_msg.szMerchId.EndsWith("0x00");
	        request_msg.szTermId.EndsWith("0x00");
	        request_msg.szMerchCHName.EndsWith("0x00");
	        request_msg.szMerchEnName.EndsWith("0x00");

	        request_msg.szStageNo.EndsWith("0x00");
	        request_msg.szAmount.EndsWith("0x00");
	        request_msg.szOrgAmount.EndsWith("0x00");
	        request_msg.szOrgTermId.EndsWith("0x00");
	        request_msg.szStagePiece.EndsWith("0x00");
	        request_msg.szRightScPeopleNo.EndsWith("0x00");
	        request_msg.szOrgAuthCode.EndsWith("0x00");
	        request_msg.szOrgTrace.EndsWith("0x00");
	        request_msg.szOrgRrn.EndsWith("0x00");
	        request_msg.szOrgDate.EndsWith("0x00");
	        request_msg.szBatchNo.EndsWith("0x00");
	        request_msg.SECOND_STRIPE.EndsWith("0x00");
	        request_msg.THIRD_STRIPE.EndsWith("0x00");
	        request_msg.szEcrTid.EndsWith("0x00");
	        request_msg.szEcrUid.EndsWith("0x00");
	        request_msg.szEcrTraceNo.EndsWith("0x00");

	        request_msg.szBarCode.EndsWith("0x00");
	        request_msg.szOrderCode.EndsWith("0x00");
	        request_msg.szTransMemo.EndsWith("0x00");

	        try
	        {

		        // The call, delay and response check are the same as in UnionPay_Balance.
		        long filehd = DoTrans(ref request_msg, ref response_msg, _int);
		        UnionPay_Delay(1000);
		        if (filehd == 0)
		        {

			        Km_Log.WriteLog("UnionPay", "银联函数执行成功!", null);
			        if (response_msg.szrspcode.Substring(0, 2) == "00")
			        {
				        // A successful sign-in writes nothing back to the parameter set, and the
				        // method returns 1.
				        Km_Log.WriteLog("UnionPay", "签到操作完成!", null);
			        }
			        else
			        {
				        Km_Log.WriteLog("UnionPay", "[" + response_msg.szrspcode + "]", null);
				        Km_Log.WriteLog("UnionPay", "签到操作失败!失败code："+response_msg.szrspcode, null);
				        Km_Log.WriteLog("UnionPay", "签到操作失败!失败原因："+response_msg.szrspmsg, null);
				        _auo_param.msg = "签到操作失败!失败原因：" + response_msg.szrspmsg;
				        return -1;
			        }
		        }
		        else
		        {
			        Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！", null);
			        _auo_param.msg = "DLL调用失败！";
			        return -1;
		        }
	        }
	        catch (Exception ee)
	        {
			    string msgs="UnionPay_Sign 返回签到数据异常:"+ee.Message.ToString();
			    Km_Log.WriteLog("UnionPay",msgs,null);
			    _auo_param.msg = "提示:"+msgs;
			    return -1;
	        }
	        Km_Log.WriteLog("UnionPay", "签到操作成功!", null);
	        // Reached only after DoTrans returned 0 and the response code began with "00".
	        return 1;
        }
    }
}

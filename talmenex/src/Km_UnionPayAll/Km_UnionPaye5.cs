/*
 * Drives a payment terminal through the native MisPos.dll BankTrans entry point. Each override
 * follows the same flow: store the parameter object, check that the DLL file exists, and for most
 * operations collect input through modal forms. It then builds a fixed-width 606-character
 * request, calls BankTrans and judges the result by the first two characters of the reply. Every
 * result goes back to the caller through the shared Km_UnionPayParm, whose msg, CardNo, PrintFile
 * and SaleMoney fields are written here. Each method returns 1 on success or -1 on failure, on
 * cancellation, or when a caught exception occurs.
 */
using System;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using Newtonsoft.Json;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Terminal-specific implementation of the Km_UnionPayClass operations. Every public method
    /// replaces _auo_param on entry, so calls on one instance must not overlap.
    /// </summary>
    public class Km_UnionPaye5 : Km_UnionPayClass
    {
        #region 类私有属性变量
        /// <summary>
        /// Parameter object of the current call, assigned first in every override. UnionPay_Return
        /// hands the same object on to UnionPay_Recall, which assigns it again.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        #endregion

        #region 类属性定义
        /// <summary>
        /// Public static descriptor string for this implementation; the text after '*' is this
        /// class's name.
        /// </summary>
        public static string UnionType = "E5:联迪MisPos_V1.0.5*Km_UnionPaye5";
        #endregion

        /// <summary>
        /// Native entry point, called with ANSI marshalling and the stdcall convention. The reply
        /// is written into the StringBuilder, so its capacity (1024 in every caller) is the room
        /// available for the reply. The int result is only written to the log; success is decided
        /// from the reply text.
        /// </summary>
        [DllImport("MisPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int BankTrans(string inputData, StringBuilder outputData);

        /// <summary>
        /// 银联_余额查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Must come before anything else, because the early-exit paths below write their
            // message through _auo_param.
            _auo_param = auo_param;

            #region 判断DLL是否存在
            // The path is relative, so the check looks in the process's current working directory.
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联接口处理
            int okCode;
            string posid, operid, strInputData;
            StringBuilder outputData = new StringBuilder(1024);
            // Pads the cash-register number with spaces to 8 characters, for example "12" becomes
            // "12" plus six spaces. A value longer than 8 gives a negative count, and new string
            // then throws ArgumentOutOfRangeException. This line is outside the try, so that
            // exception reaches the caller.
            posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Request layout: 8-character register field, 8-character operator field, 2-character
            // operation code, then spaces filling the rest. 8+8+2 = 18, so 588 spaces are added
            // and the total is 606 characters, the same length every request in this class is
            // built to.
            strInputData = posid + operid + "03" + new string(' ', 606 - posid.Length - operid.Length - "03".Length);

            try
            {
                // Blocks the UI thread until the native call returns.
                okCode = BankTrans(strInputData, outputData);
                // Success means the reply starts with "00". A reply shorter than two characters
                // makes Substring throw ArgumentOutOfRangeException, which the catch below turns
                // into a -1 result.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    // The full reply text is logged along with the padded register and operator
                    // fields so the failure can be traced.
                    Km_Log.WriteLog("UnionPay", "查余失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---;" + "//[" + okCode.ToString() + "]传入参数: trans = 03,posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "查余失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "查余失败!" + outputData.ToString();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions from the native call and from reading the reply; msg gets a
                // prefixed copy of the same text that is logged.
                string ErrString = "UnionPay_Balance 返回查询余额数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            // okCode is definitely assigned here, because the catch block always returns.
            Km_Log.WriteLog("UnionPay", "查余成功!---;" + "//[" + okCode.ToString() + "]", null);	// 日志记录
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "查余成功";
            }
            _auo_param.msg = "查余成功";
            #endregion

            return 1;
        }
        /// <summary>
        /// 银联_撤销交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Same DLL presence check as the other operations; nothing is shown to the user when
            // it fails.
            _auo_param = auo_param;

            #region 判断DLL是否存在
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联支付 接口处理
            #region 参数初始化
            int okCode;
            string orgNo, posid, operid, TransAmt, strTransAmt, issInfoAddData;
            string chechi = "";
            string ryrtrans = "";
            string issInfoAdd = "";
            StringBuilder outputData = new StringBuilder(1024);
            // RetType is set before the dialogs open so they can see which operation is running,
            // and it is cleared again once the serial-number dialog closes.
            _auo_param.RetType = "撤消交易";
            // int.Parse throws FormatException if MobilePay is not numeric; this is outside the
            // try. The payment-way dialog is offered only when the value is 2 or more. Otherwise
            // chechi stays "" and the bank-card code "01" is used.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway of = new Km_UnionPayway(_auo_param);
                of.ShowDialog();
                chechi = of.Returns;
            }
            #endregion
            // The QR-payment reversal uses operation code "82" plus extra data taken from the "W1"
            // info dialog. That data goes into the 300-character tail of the request.
            if (chechi == "微信支付宝(F2)")
            {
                ryrtrans = "82";
                Km_UnionPaywayInfo fu = new Km_UnionPaywayInfo("W1");
                fu.ShowDialog();
                issInfoAdd = fu.Returns;
            }
            else
            {
                ryrtrans = "01";
            }
            // Asks for the original transaction's serial number. An empty Returns value means the
            // operator cancelled.
            Km_UnionRetMemoBankForm_new retMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            retMemo.ShowDialog();
            _auo_param.RetType = "";
            if (retMemo.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                }
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            // The money form receives this instance. Its entered amount is then read from the
            // inherited is_money field, and an empty string is treated as cancellation.
            Km_UnionMoneyForm form1 = new Km_UnionMoneyForm(this);
            form1.ShowDialog();
            TransAmt = is_money;
            if (TransAmt == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "取消银联卡撤销操作!";
                }
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            auo_param.SaleMoney = Convert.ToDouble(TransAmt);
            posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Converts the amount to cents as a 12-digit zero-padded field.
            // Convert.ToInt32(double) rounds to the nearest integer rather than truncating. So
            // 12.34, which is about 1233.9999999999998 after multiplying by 100, becomes 1234 and
            // the field reads "000000001234".
            strTransAmt = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000"); //交易金额 
            // Left-pads the original serial number with zeros to 6 digits, for example "123"
            // becomes "000123". A value longer than 6 makes new string throw, outside the try.
            orgNo = new string('0', 6 - retMemo.OrgSerialNo.Length) + retMemo.OrgSerialNo;
            // First block: register 8, operator 8, code 2, serial 6, 20 spaces, amount 12 = 56
            // characters, followed by 250 spaces to reach 306. The extra data is then appended and
            // space-padded to 300, giving 606 in total. Extra data longer than 300 characters
            // makes new string throw.
            issInfoAddData = posid + operid + ryrtrans + orgNo + new string(' ', 20) + strTransAmt + new string(' ', 306 - posid.Length - operid.Length - ryrtrans.Length - strTransAmt.Length - orgNo.Length - 20) + issInfoAdd + new string(' ', 300 - issInfoAdd.Length);
            try
            {
                // The reversal request goes to the terminal; from here to the catch, failures
                // return -1.
                okCode = BankTrans(issInfoAddData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 01,amount = " + strTransAmt + ",posid = " + posid + ",operid = " + operid + ",param = " + orgNo, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "撤销交易失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + okCode.ToString() + "]", null);	// 日志记录
                // The reply's characters 6 through 41 are copied to CardNo. A successful reply
                // shorter than 42 characters throws, and the catch then returns -1 even though the
                // terminal reported "00".
                _auo_param.CardNo = outputData.ToString().Substring(6, 36);

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            // The receipt file is expected in the application directory. When it is missing the
            // fact is only logged: PrintFile is still set and the method still returns 1.
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            _auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "撤销交易完成!";
            }
            _auo_param.msg = "撤销交易完成!";

            return 1;
            #endregion
        }
        /// <summary>
        /// 最近交易重印
        /// </summary>
        /// <param name="auo_param">传出参数</param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            #region 判断DLL是否存在
            // The DLL check and the assignment to _auo_param come in this order here, unlike the
            // other methods, but the effect is the same.
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 银联重打印接口处理
            int okCode;
            string posid, operid, strInputData, param;
            StringBuilder outputData = new StringBuilder(1024);
            posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Six zeros in the serial field select the most recent transaction, unlike
            // UnionPay_Reprint_Anyone, which sends a serial number entered by the operator.
            param = "000000";
            // Code "04" is followed by 32 spaces, so the serial field starts at offset 50
            // (8+8+2+32). The remaining 550 spaces bring the request to 606 characters.
            strInputData = posid + operid + "04" + new string(' ', 32) + param + new string(' ', 606 - posid.Length - operid.Length - "04".Length - 32 - param.Length);
            try
            {
                okCode = BankTrans(strInputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 04,param = " + param + ",posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "重打印失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "重打印失败!" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + okCode.ToString() + "]", null);	// 日志记录

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            _auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "重打印完成!";
            }
            _auo_param.msg = "重打印完成!";
            return 1;
            #endregion
        }
        /// <summary>
        /// 历史重印(根据流水号重印)
        /// </summary>
        /// <param name="auo_param">传出参数</param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            #region 判断DLL是否存在
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 银联历史重打印接口处理
            int okCode;
            string posid, endNo, operid, strInputData;
            StringBuilder outputData = new StringBuilder(1024);

            _auo_param = auo_param;
            // Marks the dialog as a reprint so the shared serial-number form can tell it apart
            // from a reversal.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new retMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            retMemo.ShowDialog();
            _auo_param.RetType = "";
            if (retMemo.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "提示:取消银联重打印交易操作";
                }
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }
            // The entered serial number is used as typed, with no zero padding, unlike the
            // reversal path. A value longer than 556 characters would make the padding count
            // negative.
            endNo = retMemo.OrgSerialNo;
            posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Same layout as the last-transaction reprint; only the serial field differs.
            strInputData = posid + operid + "04" + new string(' ', 32) + endNo + new string(' ', 606 - posid.Length - operid.Length - "04".Length - 32 - endNo.Length);
            try
            {
                okCode = BankTrans(strInputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 04,param = " + endNo + ",posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "重打印失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "重打印失败!" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + okCode.ToString() + "]", null);	// 日志记录

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            _auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "重打印完成!";
            }
            _auo_param.msg = "重打印完成!";
            return 1;
            #endregion
        }
        /// <summary>
        /// 银联_退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            #region 判断DLL是否存在
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联支付 接口处理
            #region 参数初始化
            int okCode;
            string orgTradeDate = "";
            string auth = "";
            string posid, operid, TransAmt, strTransAmt, issInfoAddData;
            StringBuilder outputData = new StringBuilder(1024);
            string chechi = "";
            string ryrtrans = "";
            string issInfoAdd = "";
            // First asks whether this is a return or a reversal; an empty choice cancels the whole
            // operation.
            Km_UnionRetTypeSelect retType = new Km_UnionRetTypeSelect();
            retType.ShowDialog();
            if (retType.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "取消交易选择";
                }
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // Choosing reversal hands the same parameter object to UnionPay_Recall and returns its
            // result. None of the return-specific dialogs below are shown in that case.
            if (retType.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            // Set only after the reversal branch, so UnionPay_Recall sets its own RetType instead.
            _auo_param.RetType = "退货";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway of = new Km_UnionPayway(_auo_param);
                of.ShowDialog();
                chechi = of.Returns;
            }
            #endregion
            // The code differs per branch: "84" for the QR branch, "72" for the F3 branch and "02"
            // for bank cards. Only the F3 branch fills the 300-character extra-data tail.
            if (chechi == "微信支付宝(F2)")
            {
                ryrtrans = "84";
                Km_UnionRetMemoBankForm_new retMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                retMemo.ShowDialog();
                _auo_param.RetType = "";
                if (retMemo.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                // The serial-number field goes into orgTradeDate and the authorisation field into
                // auth. In the request, auth is written before orgTradeDate.
                orgTradeDate = retMemo.OrgSerialNo;
                auth = retMemo.OrgAuthId;
            }
            else if (chechi == "龙支付(F3)")
            {
                // This branch asks for no original-transaction data, so the fields are filled with
                // blanks instead.
                ryrtrans = "72";
                Km_UnionPaywayInfo fu = new Km_UnionPaywayInfo("W1");
                fu.ShowDialog();
                issInfoAdd = fu.Returns;
                // 12 and 8 spaces reserve the same 20 characters the other branches fill, so the
                // fields that follow keep their offsets.
                orgTradeDate = new string(' ', 12);
                auth = new string(' ', 8);
            }
            else
            {
                // Bank-card return. It asks for the same two original-transaction fields as the QR
                // branch; only the operation code differs.
                ryrtrans = "02";
                Km_UnionRetMemoBankForm_new retMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                retMemo.ShowDialog();
                _auo_param.RetType = "";
                if (retMemo.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                orgTradeDate = retMemo.OrgSerialNo;
                auth = retMemo.OrgAuthId;
            }
            // The refund amount is entered separately here. Unlike the reversal, it is not written
            // back to SaleMoney.
            Km_UnionMoneyForm form1 = new Km_UnionMoneyForm(this);
            form1.ShowDialog();
            TransAmt = is_money;
            if (TransAmt == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "取消银联卡撤销操作!";
                }
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }
            posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            strTransAmt = (Convert.ToInt32(Convert.ToDouble(TransAmt) * 100)).ToString("000000000000"); //交易金额

            // 306-character block: register, operator, 2-character code, 12-character amount,
            // auth, orgTradeDate, then space padding. The padding subtracts 2 for the code field,
            // which matches every code used here. The 300-character extra-data tail completes the
            // 606 characters. If auth and orgTradeDate together exceed 276 characters, the padding
            // count turns negative and new string throws.
            issInfoAddData = posid + operid + ryrtrans + strTransAmt + auth + orgTradeDate + new string(' ', 306 - posid.Length - operid.Length - "02".Length - strTransAmt.Length - auth.Length - orgTradeDate.Length) + issInfoAdd + new string(' ', 300 - issInfoAdd.Length);
            try
            {
                okCode = BankTrans(issInfoAddData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 02,amount = " + strTransAmt + ",posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "退货失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "退货失败!" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!---[" + okCode.ToString() + "]", null);	// 日志记录
                // Same card-number extraction from reply characters 6 to 41 as the other
                // transaction methods.
                _auo_param.CardNo = outputData.ToString().Substring(6, 36);

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            _auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "退货完成!";
            }
            _auo_param.msg = "退货完成!";
            return 1;
            #endregion
        }
        /// <summary>
        /// 银联_消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            #region 判断DLL是否存在
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联支付 接口处理
            #region 参数初始化
            int okCode;
            string amount, posid, operid, strInputData;
            string chechi = "";
            string YhqInfo = "";
            string issInfoAdd = "";
            // "00" is the code for a plain card sale; each payment-way branch below replaces it
            // with its own two-character code.
            string PayFlag="00";
            StringBuilder outputData = new StringBuilder(1024);
            _auo_param.RetType = "消费";
            // Like the other operations, the payment-way dialog appears only when MobilePay parses
            // to 2 or more. Otherwise every branch is skipped and a plain card sale is sent.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway of = new Km_UnionPayway(_auo_param);
                of.ShowDialog();
                chechi = of.Returns;
            }
            #endregion
            // In each branch, empty text from a dialog counts as cancellation and returns -1
            // before any request is built.
            if (chechi == "聚合支付(F2)")
            {
                PayFlag = "81";
                Km_UnionPaywayInfo of = new Km_UnionPaywayInfo("");
                of.ShowDialog();
                issInfoAdd = of.Returns;
                if (of.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
            }
            else if (chechi == "龙支付(F3)")
            {
                // The F3 sale passes "L" to the info form, while the return path passes "W1" for
                // its F3 branch.
                PayFlag = "70";
                Km_UnionPaywayInfo of = new Km_UnionPaywayInfo("L");
                of.ShowDialog();
                issInfoAdd = of.Returns;
                if (of.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
            }
            else if (chechi == "惠兜圈银行卡(F4)")
            {
                // The F4, F5, F6 and F7 branches all first collect data from Km_YhqInfo, which
                // goes into the 50-character field of the request.
                PayFlag = "90";
                Km_YhqInfo to = new Km_YhqInfo();
                to.ShowDialog();
                YhqInfo = to.Returns;
                if (to.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
            }
            else if (chechi == "惠兜圈微信支付宝(F5)")
            {
                // Needs two dialogs, Km_YhqInfo and then the info form with "W1". Cancelling
                // either one aborts the sale.
                PayFlag = "91";
                Km_YhqInfo to = new Km_YhqInfo();
                to.ShowDialog();
                YhqInfo = to.Returns;
                if (to.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                // Only reached after the first dialog returned text.
                Km_UnionPaywayInfo of = new Km_UnionPaywayInfo("W1");
                of.ShowDialog();
                issInfoAdd = of.Returns;
                if (of.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
            }
            else if (chechi == "惠兜圈银行二维码(F6)")
            {
                // Two dialogs again, this time with "N1" for the info form.
                PayFlag = "94";
                Km_YhqInfo yq = new Km_YhqInfo();
                yq.ShowDialog();
                YhqInfo = yq.Returns;
                if (yq.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                Km_UnionPaywayInfo fu = new Km_UnionPaywayInfo("N1");
                fu.ShowDialog();
                issInfoAdd = fu.Returns;
                if (fu.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
            }
            else if (chechi == "云闪付优惠立减(F7)")
            {
                // Only the Km_YhqInfo data is collected here; issInfoAdd stays empty, so the
                // 300-character tail is all spaces.
                PayFlag = "95";
                Km_YhqInfo yq = new Km_YhqInfo();
                yq.ShowDialog();
                YhqInfo = yq.Returns;
                if (yq.Returns == "")
                {
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "提示:取消银联退货交易操作";
                    }
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
            }
            // The sale amount comes from the caller's SaleMoney; there is no amount dialog on this
            // path.
            posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // For example, SaleMoney 99.9 becomes 9990 cents. Convert.ToInt32 throws
            // OverflowException if the cents value exceeds int.MaxValue, and this happens outside
            // the try.
            int to_amt = Convert.ToInt32(auo_param.SaleMoney * 100);
            amount = to_amt.ToString("000000000000"); //交易金额 
            // Layout: register 8 + operator 8 + code 2 + amount 12, padded to 256. Then YhqInfo
            // padded to 50 and issInfoAdd padded to 300, giving 606. Values longer than 50 or 300
            // characters make the padding count negative and new string throws.
            strInputData = posid + operid + PayFlag + amount + new string(' ', 256 - posid.Length - operid.Length - "00".Length - amount.Length) + YhqInfo + new string(' ', 50 - YhqInfo.Length) + issInfoAdd + new string(' ', 300 - issInfoAdd.Length); 
            try
            {
                okCode = BankTrans(strInputData, outputData);
                // The same "00" prefix check applies to every payment way. The log records the
                // amount field but not which code was sent.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 00,money = " + amount + ",posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "消费失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "消费失败!" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "消费成功!---[" + okCode.ToString() + "]", null);	// 日志记录
                // CardNo is taken from the same reply offset as in the return and reversal paths.
                _auo_param.CardNo = outputData.ToString().Substring(6, 36);

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            _auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "消费完成!";
            }
            _auo_param.msg = "消费完成!";
            return 1;
            #endregion
        }
        /// <summary>
        /// 银联_批结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            #region 判断DLL是否存在
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联支付 接口处理
            #region 参数初始化
            int okCode;
            string posid, operid, strInputData;
            StringBuilder outputData = new StringBuilder(1024);
            posid = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length);
            operid = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length);
            // Settlement sends only the register, the operator and code "06", padded to 606
            // characters.
            strInputData = posid + operid + "06" + new string(' ', 606 - posid.Length - operid.Length - "06".Length);
            #endregion
            try
            {
                okCode = BankTrans(strInputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 06,posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "结算交易失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "结算交易失败!\r" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算交易成功!---[" + okCode.ToString() + "]", null);	// 日志记录
                // Unlike most other methods, this one writes through the auo_param argument rather
                // than _auo_param. Both refer to the same object, assigned on entry.
                auo_param.CardNo = outputData.ToString().Substring(6, 36);

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            // The missing-file check only logs; settlement still reports success.
            auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "结算交易完成!";
            }
            _auo_param.msg = "结算交易完成!";
            return 1;
            #endregion
        }
        /// <summary>
        /// 银联_POS签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            #region 判断DLL是否存在
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联接口处理
            int okCode;
            string posid, operid, strInputData;
            StringBuilder outputData = new StringBuilder(1024);
            posid = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length);
            operid = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length);
            // Sign-in uses code "05" and the same all-space tail as the balance query and
            // settlement.
            strInputData = posid + operid + "05" + new string(' ', 606 - posid.Length - operid.Length - "05".Length);
            try
            {
                okCode = BankTrans(strInputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 05,posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "签到失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "签到失败!" + outputData.ToString(); 
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到交易成功!---[" + okCode.ToString() + "]", null);	// 日志记录
            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            // Sign-in and the balance query set no PrintFile, since neither produces a receipt
            // path.
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "签到成功！";
            }
            _auo_param.msg = "签到成功！";
            #endregion

            return 1;
        }
        /// <summary>
        /// 银联_查询交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>1=成功,-1=失败</returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            #region 判断DLL是否存在
            if (!File.Exists("MisPos.dll"))
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                }
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            #endregion

            #region 联迪银联支付 接口处理
            #region 参数初始化
            int okCode;
            string posid, operid, strInputData, Transamt, orderNo, amount;
            StringBuilder outputData = new StringBuilder(1024);
            // The search dialog supplies an order number and an amount; an empty Returns value
            // cancels.
            Km_UnionSearchFlow search = new Km_UnionSearchFlow();
            search.ShowDialog();
            if (search.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "提示:取消银联交易查询操作";
                }
                _auo_param.msg = "取消银联交易查询操作";
                return -1;
            }
            // The order number is sent in the 300-character tail. One longer than 300 characters
            // makes the padding count negative.
            orderNo = search.OrderNo;
            amount = search.Amt;
            _auo_param.SaleMoney = Convert.ToDouble(amount);
            #endregion
            // Same cents rounding as the sale, for example 20.05 becomes 2005.
            int to_amt = Convert.ToInt32(auo_param.SaleMoney * 100);
            Transamt = to_amt.ToString("000000000000"); //交易金额 
            posid = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length);
            operid = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length);
            // 20 spaces follow the amount, then 286 - 8 - 8 - 2 - 12 = 256 more, so the first
            // block is 306 characters. The order-number tail brings the total to 606.
            strInputData = posid + operid + "89" + Transamt + new string(' ', 20) + new string(' ', 286 - posid.Length - operid.Length - "89".Length - Transamt.Length)  + orderNo + new string(' ', 300 - orderNo.Length);
            try
            {
                okCode = BankTrans(strInputData, outputData);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString() + "!---[" + okCode.ToString() + "]传入参数: trans = 06,posid = " + posid + ",operid = " + operid, null);	// 日志记录
                    if (_auo_param.Debug == "YES")
                    {
                        _auo_param.msg = "查询交易失败!\r" + outputData.ToString();
                    }
                    _auo_param.msg = "查询交易失败!" + outputData.ToString();
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查询交易成功!---[" + okCode.ToString() + "]", null);	// 日志记录
                // The card number is read from the search reply at the same offset used for the
                // sale.
                auo_param.CardNo = outputData.ToString().Substring(6, 36);

            }
            catch (Exception ex)
            {
                string ErrString = "UnionPay_Search_sale 返回查询交易数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ErrString, null);	// 日志记录
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            // The search sets PrintFile even when the file is missing, just as the transaction
            // methods do.
            string dl_path = auo_param.AppDir + "\\P_TackSingle.txt"; // 打印路径
            if (!File.Exists(dl_path))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dl_path + "不存在!", null);	// 日志记录
            }
            auo_param.PrintFile = dl_path;
            if (_auo_param.Debug == "YES")
            {
                _auo_param.msg = "查询流水交易完成!";
            }
            _auo_param.msg = "查询流水交易完成!";
            return 1;
            #endregion

        }
    }
}

/*
 * Drives bank-card operations through the native IstSoftPos.dll. Each override first checks that
 * the library file exists, then fills a fixed-width input_struct (or, for reprint, two string
 * arrays) and calls BankTrans or RePrintReport. It returns 1 for success or -1 for failure or
 * cancel, and on failure or cancel most paths leave a message in the caller's parameter. Recall,
 * reprint and return first show Km_UnionRetMemoBankForm to collect the original transaction's
 * references, then Km_UnionMoneyForm for an amount read back from is_money. Balance, sale, settle
 * and sign-in take their inputs straight from the parameter. The parameter is held in _auo_param
 * during a call, so all operations on one instance share that field.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayk : Km_UnionPayClass
    {
        public static string UnionType = "K:河南交行*Km_UnionPayk";

        /// <summary>
        /// Set from the caller's parameter by every operation. The form and the
        /// error messages read and write it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        // 1、声明调用结构体
        public struct input_struct
        {

            /// <summary>
            /// Every field is an inline ANSI character array whose SizeConst counts the terminating
            /// null, so each field carries one character less than its size: this 13-char amount
            /// holds 12 digits, the 9-char cashier field 8 characters and the 10-char operator
            /// field 9. Field order and sizes must match the native structure byte for byte,
            /// because BankTrans reads it by position.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)] // 交易类型
            public string szPackType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)] // 密码传递方式 0:口令 1:密文
            public string szPin;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 38)] // 二磁道
            public string szTrack2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 105)] // 三磁道
            public string szTrack3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] // 金额
            public string szAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] // 凭证号(撤消，重打印)
            public string szTraceNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] // 授权号(退货)
            public string szAuthId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] // 参考号(退货)
            public string szRefNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] // 交易系统日期时间(退货)
            public string szDateTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] // 收银机号
            public string szDesktopNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)] // 操作员号
            public string szOperator;
        }

        // 2、声明返回结构体
        public struct output_struct
        {

            /// <summary>
            /// BankTrans fills this through the ref parameter. The methods treat only a szResult of
            /// "00" as success and append szCHNResult to the failure message. The settlement fields
            /// szAppend1 and szAppend2 are not read here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)] // 交易类代码
            public string szPackType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] // 交易结果(00为成功)
            public string szResult;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)] // 交易结果中文描述
            public string szCHNResult;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] // 卡号
            public string szCardNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] // 有效期
            public string szExpr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] // 商户号
            public string szMerchant;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] // 终端号
            public string szTermId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] // 银行名称
            public string szBankName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)] // 入账日期时间
            public string szChargeDateTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] // 系统参考号
            public string szRefNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] // 授权号
            public string szAuthId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] // 凭证号
            public string szTraceNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] // 序列号
            public string szSeqNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)] // 批次号
            public string szBatchNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)] // 金额
            public string szAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] // 自由文本区，结算时用作交易总数
            public string szAppend1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] // 自由文本区，结算时用作交易总金额
            public string szAppend2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] // 自由文本区
            public string szAppend3;
        }

        // 3、声明调用外部DLL方法
        [DllImport("IstSoftPos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static private extern int BankTrans(input_struct inputData, ref output_struct outputData);
        /// <summary>
        /// Takes parallel arrays of trace numbers and 12-digit amounts as ANSI strings.
        /// UnionPay_Reprint passes one element in each and uses only the int return code, since no
        /// result structure comes back.
        /// </summary>
        [DllImport("IstSoftPos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static private extern int RePrintReport(string[] stans, string[] amt);

        #region 银联通方法（传入 余额查询到重打印）

        /// <summary>
        /// 1、余额查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Stored before the library check so that the missing-library message below lands on
            // the caller's object.
            _auo_param = auo_param;
            // A relative name, so File.Exists looks in the process's current working directory. A
            // missing file returns -1 before any native call is attempted.
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            // The type code sent for this query. Every operation in this file sends "1" in szPin.
            input.szPackType = "3";
            input.szPin = "1";
            // Right-pads to exactly 8 characters: CashNo "12" becomes "12" followed by six spaces.
            // A CashNo longer than 8 (or an OperNo longer than 9) gives a negative count, so the
            // String constructor throws ArgumentOutOfRangeException before the try block, and the
            // exception reaches the caller.
            input.szDesktopNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            input.szOperator = auo_param.OperNo + new String(' ', 9 - auo_param.OperNo.Length);
            // A query carries no money, so twelve zeros fill the field.
            input.szAmount = "000000000000";
            // Logged before the call so the request is on record even when the native call throws.
            Km_Log.WriteLog("UnionPay", "k.UnionPay_Balance传入参数：szPackType=" + input.szPackType + ",szPin=" + input.szPin + ",szDesktopNo=" + input.szDesktopNo + ",szOperator=" + input.szOperator + ",szAmount=" + input.szAmount, null);
            try
            {
                // Failure has two levels: a nonzero return from BankTrans, or a zero return with
                // szResult other than "00". Only a zero return with "00" falls through to success.
                int ret = BankTrans(input, ref output);
                if (ret == 0)
                {
                    if (output.szResult != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查询余额失败!", null);
                        _auo_param.msg = "查询余额失败!" + output.szCHNResult;
                        return -1;
                    }
                }
                else
                {
                    // On a nonzero return the output fields may never have been filled. Null
                    // strings concatenate as empty, so the message can end with a bare colon.
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult, null);
                    _auo_param.msg = "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查询余额完成!", null); // 交易完成
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Balance 返回查询余额数据：异常:" + e.Message.ToString();
                // Exceptions from the call, such as a DllNotFoundException or a marshalling error,
                // are only logged. msg is not set here, so it keeps whatever the parameter already
                // held.
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        /// <summary>
        /// 2、撤消交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            String OrgReferNo;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            _auo_param = auo_param;
            // RetType tells the shared dialog which operation it serves. It is cleared right after
            // the dialog closes so that later code does not see a stale mode.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm bancloserForm = new Km_UnionRetMemoBankForm(_auo_param);
            bancloserForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator closed the dialog without confirming.
            if (bancloserForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            OrgReferNo = bancloserForm.OrgReferNo;

            String money;
            // The form receives this instance. After the modal dialog closes, the amount is read
            // from the inherited is_money field, and an empty value is treated as cancel.
            Km_UnionMoneyForm pci = new Km_UnionMoneyForm(this);
            pci.ShowDialog();
            money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            input.szPackType = "2";
            input.szPin = "1";
            // Only the first six characters of the original reference are sent, matching the
            // 7-char trace field. A reference shorter than 6 throws ArgumentOutOfRangeException
            // before the try block.
            input.szTraceNo = OrgReferNo.Substring(0, 6);
            input.szDesktopNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            input.szOperator = auo_param.OperNo + new String(' ', 9 - auo_param.OperNo.Length);
            int moneyInt = Convert.ToInt32(Convert.ToDouble(money) * 100);
            input.szAmount = moneyInt.ToString("000000000000");
            Km_Log.WriteLog("UnionPay", "k.UnionPay_Recall传入参数：szPackType=" + input.szPackType + ",szTraceNo = " + input.szTraceNo + ",szPin=" + input.szPin + ",szDesktopNo=" + input.szDesktopNo + ",szOperator=" + input.szOperator + ",szAmount=" + input.szAmount, null);
            try
            {
                int ret = BankTrans(input, ref output);
                if (ret == 0)
                {
                    if (output.szResult != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤消失败!", null);
                        _auo_param.msg = "撤消失败!" + output.szCHNResult;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult, null);
                    _auo_param.msg = "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤消完成!", null); // 交易完成
                // Fixed receipt path shared by every printing operation in this file.
                string PrintFile = "C:\\bankpos\\tran\\print.txt";
                // 检查file是否存在
                if (!File.Exists(PrintFile))
                {
                    // A missing receipt file is only logged. The operation still counts as
                    // successful and the path is still handed back, so callers must check that the
                    // file exists before printing.
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                // Assigned through auo_param, which is the same object as _auo_param, so the
                // caller sees the path on its own parameter.
                auo_param.PrintFile = PrintFile;
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        /// <summary>
        /// 3、重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            _auo_param = auo_param;
            // Same dialog protocol as in recall: RetType is set only while the dialog is open.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm bancloserForm = new Km_UnionRetMemoBankForm(_auo_param);
            bancloserForm.ShowDialog();
            _auo_param.RetType = "";
            if (bancloserForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            string sOrgReferNo = bancloserForm.OrgReferNo;

            //按指定要求输入金额程序。
            string money;
            Km_UnionMoneyForm pci = new Km_UnionMoneyForm(this);
            pci.ShowDialog();
            // As in recall, an empty is_money after the money dialog means the operator cancelled.
            money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡重打印操作!";
                return -1;
            }

            // Both arrays hold a single element, so exactly one past transaction is reprinted. The
            // same Substring(0, 6) precondition as in recall applies.
            string[] Sstans = new string[] { sOrgReferNo.Substring(0, 6) };
            int moneyInt = Convert.ToInt32(Convert.ToDouble(money) * 100);
            // The amount is encoded the same way as for BankTrans: "8.5" → 850 → "000000000850".
            string Sbankmoney = moneyInt.ToString("000000000000");

            string[] SbankmoneyS = new string[] { Sbankmoney };
            try
            {
                int ret = RePrintReport(Sstans, SbankmoneyS);
                // RePrintReport has no result code of its own, so any nonzero return is failure.
                // The message echoes the trace number and amount that were sent.
                if (ret != 0)
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!流水号:" + Sstans[0] + "金额:" + SbankmoneyS[0], null);
                    _auo_param.msg = "重打印失败!流水号:" + Sstans[0] + "金额:" + SbankmoneyS[0];
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印完成!", null); // 交易完成
                string PrintFile = "C:\\bankpos\\tran\\print.txt";
                // 检查file是否存在
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                // Like the other printing operations, reprint hands back the fixed receipt path
                // even when the file was not found.
                auo_param.PrintFile = PrintFile;
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        /// <summary>
        /// 4、退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            String OrgReferNo;
            String OrgSerialNo;
            String OrgAuthId;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            _auo_param = auo_param;
            // The dialog in return mode also supplies OrgSerialNo and OrgAuthId, which are read
            // below along with OrgReferNo.
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm bancloserForm = new Km_UnionRetMemoBankForm(_auo_param);
            bancloserForm.ShowDialog();
            _auo_param.RetType = "";
            if (bancloserForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            OrgReferNo = bancloserForm.OrgReferNo;
            OrgSerialNo = bancloserForm.OrgSerialNo;
            OrgAuthId = bancloserForm.OrgAuthId;

            String sale_money;
            //按指定要求输入金额程序。
            Km_UnionMoneyForm pci = new Km_UnionMoneyForm(this);
            pci.ShowDialog();
            sale_money = is_money;
            // Cancel from the money dialog is signalled by an empty is_money, as in recall.
            if (sale_money == "")
            {
                _auo_param.msg = "取消银联卡退货交易操作!";
                return -1;
            }

            input.szPackType = "5";
            input.szPin = "1";
            // Each value is right-padded to its field width minus the terminator: the reference to
            // 12, OrgSerialNo into szDateTime to 4, and the authorization id to 6. For example,
            // OrgAuthId "123" becomes "123" plus three spaces. A value longer than its width
            // throws ArgumentOutOfRangeException before the try block. Unlike recall, the whole
            // reference is sent rather than its first six characters.
            input.szRefNo = OrgReferNo + new String(' ', 12 - OrgReferNo.Length);
            input.szDateTime = OrgSerialNo + new String(' ', 4 - OrgSerialNo.Length);
            input.szAuthId = OrgAuthId + new String(' ', 6 - OrgAuthId.Length);
            input.szDesktopNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            input.szOperator = auo_param.OperNo + new String(' ', 9 - auo_param.OperNo.Length);
            // Same cents conversion as in recall: "100" → 10000 → "000000010000".
            int moneyInt = Convert.ToInt32(Convert.ToDouble(sale_money) * 100);
            input.szAmount = moneyInt.ToString("000000000000");
            Km_Log.WriteLog("UnionPay", "k.UnionPay_Reprint传入参数：szPackType=" + input.szPackType + ",szTraceNo = " + input.szTraceNo + ",szPin=" + input.szPin + ",szDesktopNo=" + input.szDesktopNo + ",szRefNo=" + input.szRefNo + ",szDateTime=" + input.szDateTime + ",szAuthId=" + input.szAuthId + ",szOperator=" + input.szOperator + ",szAmount=" + input.szAmount, null);
            try
            {
                int ret = BankTrans(input, ref output);
                if (ret == 0)
                {
                    // The success test is the same as for every BankTrans call: a zero return and
                    // szResult "00".
                    if (output.szResult != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败!", null);
                        _auo_param.msg = "退货失败!" + output.szCHNResult;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult, null);
                    _auo_param.msg = "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货完成!", null); // 交易完成
                string PrintFile = "C:\\bankpos\\tran\\print.txt";
                // 检查file是否存在
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                // On success the fixed receipt path is handed back even if only a log entry noted
                // it missing.
                auo_param.PrintFile = PrintFile;
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        /// <summary>
        /// 5、消费交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            input.szPackType = "1";
            input.szPin = "1";
            input.szDesktopNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            input.szOperator = auo_param.OperNo + new String(' ', 9 - auo_param.OperNo.Length);
            // The amount comes straight from the parameter's SaleMoney with no dialog: 25.5 → 2550
            // → "000000002550". Convert.ToInt32 throws OverflowException for amounts beyond int
            // range, before the try block.
            int moneyInt = Convert.ToInt32(auo_param.SaleMoney * 100);
            input.szAmount = moneyInt.ToString("000000000000");
            Km_Log.WriteLog("UnionPay", "k.UnionPay_Sale传入参数：szPackType=" + input.szPackType + ",szPin=" + input.szPin + ",szDesktopNo=" + input.szDesktopNo + ",szOperator=" + input.szOperator + ",szAmount=" + input.szAmount, null);
            try
            {
                int ret = BankTrans(input, ref output);
                if (ret == 0)
                {
                    // Only "00" counts as a successful sale, and any other code returns -1 with
                    // szCHNResult in the message.
                    if (output.szResult != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败!", null);
                        _auo_param.msg = "消费失败!" + output.szCHNResult;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult, null);
                    _auo_param.msg = "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "消费完成!", null); // 交易完成
                string PrintFile = "C:\\bankpos\\tran\\print.txt";
                // 检查file是否存在
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                // Hands the receipt path back to the caller, as the other printing operations do.
                auo_param.PrintFile = PrintFile;
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }
        /// <summary>
        /// 6、结算交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            // Settlement sends no amount. szAmount stays null, so the log line shows it empty.
            input.szPackType = "4";
            input.szPin = "1";
            input.szDesktopNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            input.szOperator = auo_param.OperNo + new String(' ', 9 - auo_param.OperNo.Length);
            Km_Log.WriteLog("UnionPay", "k.UnionPay_Settle传入参数：szPackType=" + input.szPackType + ",szPin=" + input.szPin + ",szDesktopNo=" + input.szDesktopNo + ",szOperator=" + input.szOperator + ",szAmount=" + input.szAmount, null);
            try
            {
                int ret = BankTrans(input, ref output);
                if (ret == 0)
                {
                    // Success needs a zero return and szResult "00". The totals in szAppend1 and
                    // szAppend2 are not copied anywhere.
                    if (output.szResult != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败!", null);
                        _auo_param.msg = "结算失败!" + output.szCHNResult;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult, null);
                    _auo_param.msg = "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算完成!", null); // 交易完成
                string PrintFile = "C:\\bankpos\\tran\\print.txt";
                // 检查file是否存在
                if (!File.Exists(PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!", null);
                }
                // Settlement also returns the receipt path, so the caller can print the settlement
                // slip.
                auo_param.PrintFile = PrintFile;
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }

        /// <summary>
        /// 7、签到交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("IstSoftPos.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：IstSoftPos.dll";
                return -1;
            }
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            // Sign-in sends only the type code, PIN mode, cashier and operator.
            input.szPackType = "0";
            input.szPin = "1";
            input.szDesktopNo = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            input.szOperator = auo_param.OperNo + new String(' ', 9 - auo_param.OperNo.Length);
            Km_Log.WriteLog("UnionPay", "k.UnionPay_Signin传入参数：szPackType=" + input.szPackType + ",szPin=" + input.szPin + ",szDesktopNo=" + input.szDesktopNo + ",szOperator=" + input.szOperator + ",szAmount=" + input.szAmount, null);
            try
            {
                int ret = BankTrans(input, ref output);
                if (ret == 0)
                {
                    if (output.szResult != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到失败!", null);
                        _auo_param.msg = "签到失败!" + output.szCHNResult;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult, null);
                    _auo_param.msg = "刷卡交易失败!" + output.szResult + ":" + output.szCHNResult;
                    return -1;
                }
                // Unlike the other card operations, sign-in sets no PrintFile on success.
                Km_Log.WriteLog("UnionPay", "签到完成!", null); // 交易完成
                return 1; // 成功
            }
            catch (Exception e)
            {
                // 记录日志
                string strLog = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strLog, null);
                return -1;
            }
        }
        #endregion
    }
}

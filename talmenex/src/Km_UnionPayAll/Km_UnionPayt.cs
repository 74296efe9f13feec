/*
 * Runs card payments through the native BankTrans entry point of MISPOS.dll, with one override per
 * operation: sale, void, refund, balance query, reprint of the last or a chosen receipt,
 * settlement and sign-in. Each method stores the caller's Km_UnionPayParm in _auo_param and checks
 * that the DLL file exists. It then fills a fixed-width inputdata record with the register number,
 * the operator number and a two-digit transaction code, and passes it to BankTrans together with
 * an outputdata record for the DLL to fill. Void, refund and chosen-receipt reprint first collect
 * the original transaction details through modal dialogs, and void and refund also collect an
 * amount. Results go back only through the parameter object: the method returns 1 or -1, msg
 * carries the text to show, and every operation except the balance query points PrintFile at
 * P_TackSingle.txt under AppDir.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override follows the same sequence: check the DLL, build the input record, call
    /// BankTrans, then map the outcome to msg and a 1 or -1 return. Apart from _auo_param, the
    /// overrides share no state.
    /// </summary>
    public class Km_UnionPayt : Km_UnionPayClass
    {
        //定义类型静态部分
        public static string UnionType = "T:吉林银行*Km_UnionPayt";
        /// <summary>
        /// Each public method overwrites this first, so it always refers to the parameters of the
        /// most recent call; every message and print path is written into that object.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        // 定义传递给动态链接库的结构类型
        struct inputdata
        {
            /// <summary>
            /// Each field is marshalled as an inline character buffer of SizeConst characters,
            /// placed in declaration order because structs default to sequential layout. The order
            /// and sizes together form the record BankTrans reads, so reordering or resizing one
            /// field shifts all the fields after it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String posid;    // 机具流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String operid;	// 操作员号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String trans;	// 交易类型 00（消费）01（撤消）02（退货）03（余额查询）04（重打印）05（签到）06(结算)
            /// <summary>
            /// Holds the amount in cents, zero-padded to twelve digits; only sale, void and refund
            /// set it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String amount;	// 消费金额 12位 整数12位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String old_date;	// 原始交易日期
            /// <summary>
            /// Only the refund path sets this, using the serial number from the dialog left-padded
            /// with zeros to twelve digits.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String old_reference;	// 参考号 （退货交易）
            /// <summary>
            /// Void and chosen-receipt reprint fill this with the dialog's serial number padded to
            /// six digits; plain reprint uses all zeros.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String old_trace;	// 原始流水 (撤消/退货) 重打印(传'000000')打印最后一笔交易
            /// <summary>
            /// Neither track field nor lrc is assigned anywhere in this class, so they stay null
            /// when BankTrans is called.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public String trk2;	// 第二磁道信息 ISO2
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public String trk3;	// 第三磁道信息 ISO3
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String lrc;		// 校验值 赋空格
        };

        // 定义返回结构类型
        struct outputdata
        {
            /// <summary>
            /// Same layout rule as inputdata, filled by BankTrans. The methods read only resp_code
            /// and resp_chin; they never copy the other fields out.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String resp_code;	// 回应码：交易结果
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public String bank_code;	// 银行号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public String card_no;		// 卡号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public String expr;		// 有效期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String trace;		// 流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String amount;		// 余额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public String merchant_no;	// 商户号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String terminal_no;	// 终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String data;		// 日期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String time;		// 时间
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String batch_num;	// 批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String reference_num;	// 参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String auth_id;		// 授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public String resp_chin;	// 中文响应码描述
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String lrc;		// 校验值 赋空格
        };

        /// <summary>
        /// The library is resolved by the normal DLL search rules on the first call. A missing
        /// library or entry point throws at that call, which sits inside each method's try, so the
        /// catch reports it in msg. Both records are passed by ref so the native side can write
        /// into outputData.
        /// </summary>
        [DllImport("MISPOS.dll")]
        private static extern int BankTrans(ref inputdata inputData, ref outputdata outputData);

        /// <summary>
        /// Sends transaction code 03 and reports only success or failure; the balance returned in
        /// outputData.amount is not passed back, and no print file is set.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The relative name is resolved against the current working directory, and a missing
            // file stops the method before any record is built.
            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }

            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            // Both records start with every string null, and only the fields assigned below are
            // sent. The next lines right-pad the register and operator numbers with spaces to
            // eight characters, so "12" gains six spaces. A value longer than eight gives a
            // negative count, and new string then throws ArgumentOutOfRangeException outside the
            // try, so the exception reaches the caller.
            outputdata outputData = new outputdata();

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "03";
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Balance传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans + ",lrc=" + inputData.lrc, null);

            try
            {
                // A zero return means the call itself completed; whether the bank approved is
                // decided separately by resp_code.
                int ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查询余额失败!", null);
                        _auo_param.msg = "查询余额失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    // A nonzero return from BankTrans produces this fixed text with no detail,
                    // because outputData is not consulted in this branch.
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                // This also catches DllNotFoundException and EntryPointNotFoundException from the
                // first call, turning them into msg text and a -1 return.
                String ReMsg = "UnionPay_Balance 返回查询余额数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }

            _auo_param.msg = "查询余额完成!";
            return 1;
        }

        /// <summary>
        /// Void: asks for the original serial number and then the amount through two dialogs, and
        /// sends code 01. Cancelling either dialog returns -1 before BankTrans is called.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            int ReturnValue;
            String OrgTraceNo;
            String rebrushAmount;

            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }

            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // RetType is set only while the dialog is open and is cleared straight after, so later
            // calls never see a stale value; the dialog receives the same parameter object.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm retmemo = new Km_UnionRetMemoBankForm(auo_param);
            retmemo.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns counts as cancellation.
            if (retmemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            OrgTraceNo = retmemo.OrgSerialNo;
            // The money form receives this instance, and the amount is read from is_money after it
            // closes; an empty string counts as cancellation.
            Km_UnionMoneyForm ufs = new Km_UnionMoneyForm(this);
            ufs.ShowDialog();
            rebrushAmount = is_money;
            if (rebrushAmount == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "01";
            // Convert.ToInt32 rounds to the nearest cent, which absorbs floating error: "0.29"
            // becomes 28.999999999999996 after multiplying and rounds to 29, sent as
            // "000000000029".
            int M_COUNT = Convert.ToInt32(Convert.ToDouble(rebrushAmount) * 100);
            // Two lines on, the serial number is trimmed and left-padded with zeros to six digits,
            // so "123" becomes "000123". More than six characters makes new string throw outside
            // the try.
            inputData.amount = M_COUNT.ToString("000000000000");
            //原交易凭证号
            inputData.old_trace = new string('0', 6 - OrgTraceNo.Trim().Length) + OrgTraceNo.Trim();
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Recall传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans + ",amount=" + inputData.amount, null);

            try
            {
                ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤销失败!", null);
                        _auo_param.msg = "撤销失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                String ReMsg = "UnionPay_Recall 返回撤消数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }

            // The path is built from AppDir no matter what BankTrans printed.
            String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
            // A missing file is only logged; PrintFile is still set and the method still returns
            // 1.
            if (File.Exists(tempFile) == false)
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
            }
            _auo_param.PrintFile = tempFile;
            _auo_param.msg = "撤销完成!";
            
            return 1;
        }

        /// <summary>
        /// Reprints the last transaction: code 04 with an all-zero trace, without any dialog.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }

            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

                // 收银机号
                inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
                // 操作员收银员号
                inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
                inputData.trans = "04";
                inputData.old_trace = "000000"; 
                Km_Log.WriteLog("UnionPay", "t.UnionPay_Reprint传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans + ",old_trace=" + inputData.old_trace, null);
                try
                {
                    int ReturnValue = BankTrans(ref inputData, ref outputData);
                    if (ReturnValue == 0)
                    {
                        if (outputData.resp_code != "00")
                        {
                            Km_Log.WriteLog("UnionPay", "重打印失败!", null);
                            _auo_param.msg = "重打印失败!" + outputData.resp_chin;
                            return -1;
                        }
                    }
                    else
                    {
                        _auo_param.msg = "刷卡交易失败!";
                        return -1;
                    }
                }
                catch (Exception Ex)//参数类型错误时捕获
                {
                    String ReMsg = "UnionPay_Reprint 返回重打印数据异常:" + Ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", ReMsg, null);
                    _auo_param.msg = "提示:" + ReMsg;
                    return -1;
                }
                // This follows the same print-file handling as void, where a missing file is only
                // logged.
                String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
                if (File.Exists(tempFile) == false)
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
                }
                _auo_param.PrintFile = tempFile;
                _auo_param.msg = "重打印完成!";
                return 1;
        }

        /// <summary>
        /// Reprints a chosen transaction: one dialog supplies the serial number, then code 04 is
        /// sent with that trace.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            String OrgTraceNo;

            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }
            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // The flag is set only for the dialog's lifetime; an empty Returns below means the
            // operator cancelled.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm retmemo = new Km_UnionRetMemoBankForm(auo_param);
            retmemo.ShowDialog();
            _auo_param.RetType = "";
            if (retmemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            OrgTraceNo = retmemo.OrgSerialNo;

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "04";
            // Zero-padded to six digits, so "45" becomes "000045". A trimmed value longer than six
            // characters throws ArgumentOutOfRangeException, which is not caught here.
            inputData.old_trace = new string('0', 6 - OrgTraceNo.Trim().Length) + OrgTraceNo.Trim();
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Reprint_Anyone传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans + ",old_trace=" + inputData.old_trace, null);
            try
            {
                int ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败!", null);
                        _auo_param.msg = "重打印失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                String ReMsg = "UnionPay_Reprint_Anyone 返回重打印数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }
            String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
            if (File.Exists(tempFile) == false)
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
            }
            _auo_param.PrintFile = tempFile;
            _auo_param.msg = "重打印完成!";
            return 1;
        }

        /// <summary>
        /// Refund, code 02: unlike void, it sends the original reference and date instead of the
        /// trace, both taken from the dialog.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int ReturnValue;
            String OrgTraceNo;
            String OrgTime;
            String rebrushAmount;

            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }
            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm retmemo = new Km_UnionRetMemoBankForm(auo_param);
            retmemo.ShowDialog();
            _auo_param.RetType = "";
            if (retmemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }

            // The amount dialog runs before the dialog's values are read, so cancelling it
            // discards them.
            Km_UnionMoneyForm ufs = new Km_UnionMoneyForm(this);
            ufs.ShowDialog();
            rebrushAmount = is_money;
            if (rebrushAmount == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            OrgTraceNo = retmemo.OrgSerialNo;
            // OrgAuthId is copied into old_date unchanged, with no padding or validation; the
            // marshaller fits it into the 8-character field.
            OrgTime = retmemo.OrgAuthId;

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "02";
            int M_COUNT = Convert.ToInt32(Convert.ToDouble(rebrushAmount) * 100);
            // The amount is converted to cents the same way as in void. Two lines on, the serial
            // number is trimmed and zero-padded to twelve digits for old_reference, so "987654"
            // becomes "000000987654".
            inputData.amount = M_COUNT.ToString("000000000000");
            //原交易日期
            inputData.old_date = OrgTime;
            //原交易系统参考号
            inputData.old_reference = new string('0', 12 - OrgTraceNo.Trim().Length) + OrgTraceNo.Trim();
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Return传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans + ",old_date=" + inputData.old_date + ",old_reference=" + inputData.old_reference + ",amount=" + inputData.amount, null);
            try
            {
                ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败!", null);
                        _auo_param.msg = "退货失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                String ReMsg = "UnionPay_Return 返回退货数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }

            String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
            if (File.Exists(tempFile) == false)
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
            }
            _auo_param.PrintFile = tempFile;
            _auo_param.msg = "退货完成!";
            return 1;
        }

        /// <summary>
        /// Sale, code 00: the amount comes straight from SaleMoney with no dialog.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }


            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "00";

            // 交易金额 分为单位
            int _m_count = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // _m_count is SaleMoney times 100, rounded by Convert.ToInt32 to the nearest cent, so
            // 12.34 becomes 1234 and is sent as "000000001234".
            inputData.amount = _m_count.ToString("000000000000");
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Sale传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans + ",amount=" + inputData.amount, null);

            try
            {
                // The DLL itself handles the card interaction; this method only sees the return
                // code and the filled record.
                int ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败!", null);
                        _auo_param.msg = "消费失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                String ReMsg = "UnionPay_Sale 返回消费数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }

            // Print-file handling is the same as in every other operation that prints.
            String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
            if (File.Exists(tempFile) == false)
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
            }
            _auo_param.PrintFile = tempFile;
            Km_Log.WriteLog("UnionPay", "消费完成!", null);
            _auo_param.msg = "消费完成!";
            return 1;
        }

        /// <summary>
        /// Settlement, code 06: sends only the register and operator numbers and reports the
        /// outcome through msg and PrintFile.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }

            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // No amount or original-transaction fields are set for settlement, so they are sent
            // null.
            inputData.trans = "06";
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Settle传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans, null);
            try
            {
                int ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败!", null);
                        _auo_param.msg = "结算失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                String ReMsg = "UnionPay_Settle 返回结算数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }

            // As in the other methods, a missing file is only logged and PrintFile is still set.
            String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
            if (File.Exists(tempFile) == false)
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
            }
            _auo_param.PrintFile = tempFile;
            Km_Log.WriteLog("UnionPay", "结算完成!", null);
            _auo_param.msg = "结算完成!";
            return 1;
        }

        /// <summary>
        /// Sign-in, code 05: uses the same flow as settlement and differs only in the code and the
        /// message text.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (File.Exists("MISPOS.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MISPOS.dll";
                return -1;
            }

            // 定义传递给动态链接的变量
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // 收银机号
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            // 操作员收银员号
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // As with settlement, only the register number, operator number and code are filled
            // in.
            inputData.trans = "05";
            Km_Log.WriteLog("UnionPay", "t.UnionPay_Settle传入参数：posid=" + inputData.posid + ",operid=" + inputData.operid + ",trans=" + inputData.trans, null);
            try
            {
                int ReturnValue = BankTrans(ref inputData, ref outputData);
                if (ReturnValue == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到失败!", null);
                        _auo_param.msg = "签到失败!" + outputData.resp_chin;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception Ex)//参数类型错误时捕获
            {
                String ReMsg = "UnionPay_Signin 返回签到数据异常:" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ReMsg, null);
                _auo_param.msg = "提示:" + ReMsg;
                return -1;
            }

            // The print path is set even after sign-in, and a missing file is only logged.
            String tempFile = _auo_param.AppDir + "\\" + "P_TackSingle.txt";
            if (File.Exists(tempFile) == false)
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + tempFile + "不存在!", null);
            }
            _auo_param.PrintFile = tempFile;
            Km_Log.WriteLog("UnionPay", "签到完成!", null);
            _auo_param.msg = "签到完成!";
            return 1;
        }
    }
}

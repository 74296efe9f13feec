/*
 * Drives card transactions through the bankall export of posinf.dll: balance, void, reprint,
 * reprint of a chosen transaction, refund, sale, settlement and sign-in. Each public override
 * follows the same path. It stores the parameter object, checks that the DLL file exists, and
 * fills an inputdata record with fixed-width fields and a two-character trans code. It then calls
 * bankall once and reads resp_code from the outputdata record. Void, refund and the chosen reprint
 * first collect the original transaction details through modal forms, and void and refund also ask
 * for an amount. Every method returns 1 on success or -1 on failure, and puts its user-facing text
 * in msg.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 伊通农信银联处理类【联迪】
    /// </summary>
    public class Km_UnionPayt2 : Km_UnionPayClass
    {
        public static string UnionType = "T2:伊通农信1.2(联迪)*Km_UnionPayt2";

        /// <summary>
        /// bankall is called once per transaction with both records passed by reference, and it
        /// writes its reply into outputData. A return value of 0 only means the call itself
        /// completed; each method then treats resp_code "00" as approval and any other code as a
        /// decline.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int bankall(ref inputdata inputData, ref outputdata outputData);

        /// <summary>
        /// The field order and the SizeConst values set the ANSI record layout that posinf.dll
        /// reads, so fields must not be reordered or resized. Fields a method leaves unassigned
        /// keep their default null.
        /// </summary>
        private struct inputdata
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]//8
            public string posid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]//8
            public string operid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]//2
            public string trans;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]//8
            public string old_date;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]//12
            public string old_reference;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string old_trace;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]//3
            public string lrc;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string hyxx;
        }
        /// <summary>
        /// This is read only after bankall returns 0. resp_code decides success, resp_chin is
        /// appended to msg on a decline, and card_no is copied into CardNo by sale, void and
        /// refund.
        /// </summary>
        private struct outputdata
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]//2
            public string resp_code;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]//4
            public string bank_code;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]//6
            public string trace;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]//12
            public string amount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]//40
            public string resp_chin;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]//15
            public string merchant_no;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]//8
            public string terminal_no;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]//6
            public string batch_num;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]//4
            public string data;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]//6
            public string time;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]//12
            public string reference_num;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]//6
            public string auth_id;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]//3
            public string lrc;
        }

        /// <summary>
        /// Every public method overwrites this field with its argument on entry, and all later
        /// reads in that method go through it. After any call it still refers to the last parameter
        /// object handled.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// 银联卡查余额交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The path is relative, so this checks the process's current directory. If the file is
            // missing, the method returns -1 before any dialog or native call.
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // bankall returns an int, which is widened into this long.
            long res;
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // This left-aligns the value in 8 characters: CashNo "12" becomes "12" followed by six
            // spaces. A value longer than 8 makes the count negative, so new string throws
            // ArgumentOutOfRangeException here, outside the try, and the exception reaches the
            // caller. The same padding is used for operid and in every other method.
            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // The trans codes used by this class are "00" sale, "01" void, "02" refund, "03"
            // balance, "04" reprint, "05" sign-in and "06" settle.
            inputData.trans = "03";

            try
            {
                res = bankall(ref inputData, ref outputData);
                Km_Log.WriteLog("UnionPay", "查余交易：" + "传入参数: trans = " + inputData.trans
                    + ",posid = " + inputData.posid
                    + ",operid = " + inputData.operid, null);

                // A nonzero return from the DLL gets a generic message and returns -1, whatever
                // outputData holds.
                if (res == 0)
                {
                    // outputData is compared to "00" as marshalled back from the 2-character
                    // field.
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "查余失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查余成功!", null);
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the native call or the logging is turned into a -1 result,
                // with the message logged and also placed in msg.
                string errdesc = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            // The balance query sets neither PrintFile nor CardNo; success only changes msg.
            _auo_param.msg = "查余成功!";
            return 1;
        }

        /// <summary>
        /// 银联卡撤消交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long res;
            String retDesc = "";
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // RetType is set before the form opens, so the form can read it through the parameter
            // object it receives. It is cleared as soon as the dialog closes, so later calls do
            // not see a stale value. The second constructor argument is the prompt specification
            // passed to the form.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6/");
            form.ShowDialog();
            _auo_param.RetType = "";
            retDesc = form.Returns;
            // An empty Returns from the form is taken as the operator cancelling, and the method
            // stops before anything is sent.
            if (retDesc == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // OrgSerialNo from the form becomes the original trace number sent with the void.
            String OldSerialNo = form.OrgSerialNo;

            Km_UnionMoneyForm Money = new Km_UnionMoneyForm(this);
            Money.ShowDialog();
            // is_money is an inherited field read after the money dialog, which was given this
            // instance, has closed. Empty means cancelled; otherwise it must parse as a number in
            // the step below.
            retDesc = is_money;
            if (retDesc == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "01";
            // The amount is converted to cents: "12.34" gives 1234 and formats as "000000001234".
            // Convert.ToInt32 rounds the double, so 19.99 * 100 = 1998.9999… still gives 1999. A
            // non-numeric string throws FormatException here, outside the try, so it reaches the
            // caller.
            int temp = Convert.ToInt32(Convert.ToDouble(retDesc) * 100);
            inputData.amount = temp.ToString("000000000000");
            // The trimmed trace is left-padded with zeros to 6 digits: "123" becomes "000123". A
            // trimmed value longer than 6 throws ArgumentOutOfRangeException before the native
            // call.
            inputData.old_trace = new string('0', 6 - OldSerialNo.Trim().Length) + OldSerialNo.Trim();

            try
            {
                res = bankall(ref inputData, ref outputData);
                Km_Log.WriteLog("UnionPay", "撤销交易:" + "传入参数: trans = " + inputData.trans
                    + ",amount = " + inputData.amount
                    + ",posid = " + inputData.posid
                    + ",old_trace=" + inputData.old_trace
                    + ",operid = " + inputData.operid, null);

                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "撤销交易失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        // res is always 0 on this branch, so the logged suffix is always [0].
                        Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + res.ToString() + "]", null);
                        // Void, refund and sale all copy card_no into CardNo.
                        _auo_param.CardNo = outputData.card_no;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            // The receipt file is expected under AppDir. A missing file is only logged: PrintFile
            // is still set and the method still returns 1.
            string filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(filename))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
            }
            _auo_param.PrintFile = filename;

            _auo_param.msg = "撤销交易完成!";
            return 1;
        }

        /// <summary>
        /// 银联卡重打印交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long res;
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // A plain reprint sends only posid, operid and trans, with no original trace, so the
            // DLL chooses what to reprint.
            inputData.trans = "04";
            // This log line is written before bankall runs, so it records the inputs whatever the
            // outcome.
            Km_Log.WriteLog("UnionPay", "重打印失败:" + "传入参数: trans = " + inputData.trans + ",posid = " + inputData.posid + ",operid = " + inputData.operid, null);


            try
            {
                res = bankall(ref inputData, ref outputData);
                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "重打印失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!---[" + res.ToString() + "]", null);
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            string filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(filename))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
            }
            _auo_param.PrintFile = filename;

            _auo_param.msg = "重打印完成!";
            return 1;
        }

        /// <summary>
        /// 银联卡重打印交易[指定原交易流水号]
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long res;
            String retDesc = "";
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6/");
            form.ShowDialog();
            _auo_param.RetType = "";
            retDesc = form.Returns;
            if (retDesc == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            String OldSerialNo = form.OrgSerialNo;//输入参数 

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "04";
            // For a chosen reprint, amount is all zeros and the date and reference fields are sent
            // as spaces of their full widths, 8 and 12, so only old_trace identifies the
            // transaction.
            inputData.amount = "000000000000";
            inputData.old_date = "        ";
            inputData.old_reference = "            ";
            // Unlike the void path, the serial number is not trimmed before padding, so any spaces
            // it holds count toward the 6 characters.
            inputData.old_trace = new string('0', 6 - OldSerialNo.Length) + OldSerialNo;

            Km_Log.WriteLog("UnionPay", "重打印失败：" + "传入参数: trans = " + inputData.trans
                + ",old_trace = " + inputData.old_trace
                + ",posid = " + inputData.posid
                + ",operid = " + inputData.operid, null);

            try
            {
                res = bankall(ref inputData, ref outputData);
                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "重打印失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!---[" + res.ToString() + "]", null);
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Reprint_Anyone 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            string filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(filename))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
            }
            _auo_param.PrintFile = filename;

            _auo_param.msg = "重打印完成!";
            return 1;
        }

        /// <summary>
        /// 退货交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long res;
            String retDesc = "";
            String OldDate = "";
            String OldSeriesNo = "";
            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            // The operator first picks the kind of return. An empty choice cancels, and the choice
            // "撤消交易" hands the same parameter object to UnionPay_Recall, which then runs its own
            // checks and dialogs.
            Km_UnionRetTypeSelect returnType = new Km_UnionRetTypeSelect();
            returnType.ShowDialog();
            if (returnType.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (returnType.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            
            _auo_param.RetType = "退货";
            // The prompt specification asks for two values. Their results come back in the form's
            // OrgSerialNo and OrgAuthId properties.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param,"原交易参考号_12/原交易日期_8/");
            form.ShowDialog();
            _auo_param.RetType = "";
            retDesc = form.Returns;
            if (retDesc == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            // old_date is filled from OrgSerialNo and old_reference from OrgAuthId, as assigned
            // below.
            OldDate = form.OrgSerialNo;
            OldSeriesNo = form.OrgAuthId;//输入参数


            Km_UnionMoneyForm Money = new Km_UnionMoneyForm(this);
            Money.ShowDialog();
            // The refund amount comes from the same inherited is_money field as in the void path,
            // converted to cents the same way.
            retDesc = is_money;
            if (retDesc == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "02";
            int temp = Convert.ToInt32(Convert.ToDouble(retDesc) * 100);
            inputData.amount = temp.ToString("000000000000");
            // OldDate is passed unchanged; the marshaller fits it into the 8-character field.
            inputData.old_date = OldDate;
            // The reference is left-padded with zeros to 12 characters: "4567" becomes
            // "000000004567". A value longer than 12 throws ArgumentOutOfRangeException outside
            // the try.
            inputData.old_reference = new string('0', 12 - OldSeriesNo.Length) + OldSeriesNo;
            Km_Log.WriteLog("UnionPay", "退货失败：" + "传入参数:" 
                + " trans = " + inputData.trans
                + ",old_reference = " + inputData.old_reference
                + ",posid = " + inputData.posid
                + ",amount=" + inputData.amount
                + ",old_date=" + inputData.old_date
                + ",operid = " + inputData.operid, null);
            try
            {
                res = bankall(ref inputData, ref outputData);
                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "退货失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货成功!---[" + res.ToString() + "]", null);
                        _auo_param.CardNo = outputData.card_no;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            string filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(filename))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
            }
            _auo_param.PrintFile = filename;

            _auo_param.msg = "退货完成!";
            return 1;
        }

        /// <summary>
        /// 银联卡消费交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            inputData.trans = "00";
            // Sale takes its amount from SaleMoney rather than a dialog: 25.5 becomes 2550, then
            // "000000002550". A value over int.MaxValue / 100 overflows in Convert.ToInt32,
            // outside the try.
            int temp = Convert.ToInt32(_auo_param.SaleMoney * 100d);
            inputData.amount = temp.ToString("000000000000");

            try
            {
                long res = bankall(ref inputData, ref outputData);
                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        // Sale logs its inputs only when the bank declines. A successful or
                        // failing native call leaves no input log.
                        Km_Log.WriteLog("UnionPay", "消费失败：" + "传入参数: trans = " + inputData.trans + ",posid = " + inputData.posid + ",amount = " + inputData.amount + ",operid = " + inputData.operid, null);
                        _auo_param.msg = "消费失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费成功!", null);
                        _auo_param.CardNo = outputData.card_no;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            string filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(filename))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
            }
            _auo_param.PrintFile = filename;

            _auo_param.msg = "消费完成!";
            return 1;
        }

        /// <summary>
        /// 银联卡结算交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Settlement sends only the terminal and operator with trans "06". On success it
            // points PrintFile at the same receipt file as the other printing transactions.
            inputData.trans = "06";
            Km_Log.WriteLog("UnionPay", "结算失败：" + "传入参数: trans = " + inputData.trans + ",posid = " + inputData.posid + ",operid = " + inputData.operid, null);

            try
            {
                long res = bankall(ref inputData, ref outputData);
                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "结算失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算成功!", null);
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            string filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(filename))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
            }
            _auo_param.PrintFile = filename;

            _auo_param.msg = "结算完成!";
            return 1;
        }

        /// <summary>
        /// 银联卡签到交易
        /// </summary>
        /// <param name="auo_param">自定义参数类</param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            inputdata inputData = new inputdata();
            outputdata outputData = new outputdata();

            inputData.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            inputData.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Sign-in sends only the terminal and operator, and on success sets no PrintFile, like
            // the balance query.
            inputData.trans = "05";
            Km_Log.WriteLog("UnionPay", "签到失败：" + "传入参数: trans = " + inputData.trans + ",posid = " + inputData.posid + ",operid = " + inputData.operid, null);
            try
            {
                long res = bankall(ref inputData, ref outputData);
                if (res == 0)
                {
                    if (outputData.resp_code != "00")
                    {
                        _auo_param.msg = "签到失败!" + outputData.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "签到成功!", null);
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errdesc = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                return -1;
            }

            _auo_param.msg = "签到完成!";
            return 1;
        }
    }
}

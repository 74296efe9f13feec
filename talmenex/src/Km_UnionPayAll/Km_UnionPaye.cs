/*
 * Drives a card terminal through the native BankTrans function of MisPos.dll, with one override
 * per operation: balance, sale, void, refund, settlement, sign-in and two kinds of reprint. Each
 * operation stores the caller's parameter object in _auo_param and checks that MisPos.dll exists
 * in the current directory. It then builds a fixed-width request from the register number,
 * operator number, a two-digit transaction code and the amount in cents, and calls BankTrans once.
 * A response code of "00" is success; the method returns 1 then and -1 on any failure, and each
 * return path writes a message into msg. Refund and reprint-by-number first show dialogs that
 * collect the original transaction's references, and the refund dialog can hand off to the void
 * path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    ///另售E终端接口
    /// </summary>
    public class Km_UnionPaye : Km_UnionPayClass
    {
        /// <summary>
        /// Static label string whose text after the asterisk is this class's name.
        /// </summary>
        public static string UnionType = "E:山西联迪*Km_UnionPaye";

        /// <summary>
        /// The request StringBuilder is marshaled as an ANSI buffer, and the response struct is
        /// passed by reference so the DLL fills its fixed-size fields in place. Callers only log
        /// the int result; they judge success from resp_code alone.
        /// </summary>
        [DllImport("MisPos.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTrans(StringBuilder request, ref OutputStruct response);

        /// <summary>
        /// Parameter object of the operation in progress. Each public method overwrites it on entry
        /// and writes CardNo, PrintFile, RetType and msg back through it, so the caller reads
        /// results from the same object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Field widths add to 200 (8+8+2+12+8+12+6+37+104+3), the length of the requests built
        /// here when every inserted value has its full width. The first four fields form the
        /// 30-character head that every request shares, and old_date, old_reference and old_trace
        /// mark where the void, refund and reprint paths place original-transaction data.
        /// </summary>
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String posid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String operid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String trans;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public String old_date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public String old_reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public String old_trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public String trk2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public String trk3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String lrc;
        }

        /// <summary>
        /// With ByValTStr each field is a fixed, null-terminated character array, so a field holds
        /// at most SizeConst minus one characters. For example, resp_code holds the two characters
        /// compared against "00", card_no up to 20 and resp_chin up to 40.
        /// </summary>
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String resp_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public String bank_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public String card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public String expr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public String trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public String amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public String resp_chin;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public String lrc;
        }

        /// <summary>
        /// Balance inquiry with code "03". On success only msg is set; no card number or print file
        /// is taken from the response.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // The check uses Environment.CurrentDirectory, the process working directory. If
            // MisPos.dll is not there, the method returns -1 without calling BankTrans.
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            long k = 0;
            // Right-pads CashNo with spaces to exactly 8 characters, so "12" becomes "12" plus six
            // spaces. A value longer than 8 gives a negative count, and new string rejects that
            // with ArgumentOutOfRangeException before the try block, so the exception reaches the
            // caller. The same rule holds for OperNo.
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Amount in cents as 12 zero-padded digits: 12.34 becomes 1234 and then
            // "000000001234". Convert.ToInt32 rounds fractional cents instead of truncating them,
            // and a value outside Int32 range throws here, outside the try.
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The 8 + 8 + 2 + 12 = 30-character head is followed by 170 spaces covering the
            // original-transaction, track and lrc positions, giving 200 characters; "03" sits at
            // the trans offset.
            StringBuilder req = new StringBuilder(posid + operid + "03" + amt + new string(' ', 170));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Balance 传入参数：" + req.ToString(), null);
                // Exceptions raised while loading or calling the native function land in the catch
                // below and become a -1 result with the exception text in msg.
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Balance 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                // Exact string comparison: any code other than "00", including an empty field, is
                // a failure, and resp_chin is appended to msg.
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "查余额失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!---[" + k + "]", "", null);
            }
            catch (Exception ex)
            {
                string erstr = "UnionPay_Banlance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Purchase with code "00", using the same 200-character layout as the balance request. On
        /// success it copies the response card number to CardNo and hands over the slip path only
        /// if that file exists.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            long k = 0;
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            StringBuilder req = new StringBuilder(posid + operid + "00" + amt + new string(' ', 170));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Sale 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Sale 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "消费失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("消费成功!---[" + k + "]", "", null);
                // Overwrites any CardNo the caller set with up to 20 characters from the response.
                _auo_param.CardNo = ret.card_no;
                // The slip file is looked up in AppDir, which is not the directory checked for the
                // DLL. If the file is absent, PrintFile keeps whatever value the caller set.
                String prtf = _auo_param.AppDir + @"\P_TackSingle.txt";
                if (File.Exists(prtf))
                {
                    _auo_param.PrintFile = prtf;
                }
                _auo_param.msg = "消费成功!";               
                return 1;
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }

        }

        /// <summary>
        /// Void of an earlier transaction with code "01", keyed by a 6-character trace number
        /// entered in a dialog. UnionPay_Return also calls it when the user picks that option.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param= auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            long k = 0;
            // The dialog is modal; once it closes, the entered trace number is read from
            // OrgSerialNo.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");//流水号为6位
            form.ShowDialog();
            // An empty OrgSerialNo means the user cancelled, so nothing is sent to the terminal.
            if (form.OrgSerialNo == "")
            {
                _auo_param.msg = "取消退货交易操作"; 
                return -1;
            }
            String OrgSerialNo = form.OrgSerialNo;
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // After the 30-character head, 20 spaces blank old_date and old_reference, the trace
            // number fills old_trace, and 144 spaces cover trk2, trk3 and lrc. The total is 200
            // only when OrgSerialNo is exactly 6 characters, because it is not padded here.
            StringBuilder req = new StringBuilder(posid + operid + "01" + amt + new string(' ', 20) + OrgSerialNo + new string(' ', 144));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Recall 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Recall 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "撤消失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + k + "]", "", null);
                _auo_param.CardNo = ret.card_no;
                String prtf = _auo_param.AppDir + @"\P_TackSingle.txt";
                if (File.Exists(prtf))
                {
                    _auo_param.PrintFile = prtf;
                }
                _auo_param.msg = "消费成功!";              
                return 1;
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }

        }

        /// <summary>
        /// Refund with code "02". A type-selection dialog comes first, and its Returns text decides
        /// between delegating to UnionPay_Recall, cancelling, or continuing with a refund keyed by
        /// the original reference and date.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            //选择退款交易类型
            Km_UnionRetTypeSelect frm_rts = new Km_UnionRetTypeSelect();
            frm_rts.ShowDialog();
            long k = 0;
            String rt = frm_rts.Returns;
            // Exact match on the dialog text; any other non-empty value falls through to the
            // refund path.
            if (rt == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            else if (rt == "")
            {
                _auo_param.msg = "取消退货交易选择"; 
                return -1;
            }
            // RetType is set before the details dialog is built, and that dialog receives
            // _auo_param, so it can see the value.
            _auo_param.RetType = "退货";
            // The prompt lists a 12-character reference and an 8-character date; afterwards the
            // method reads OrgSerialNo and OrgAuthId from the form.
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            form.ShowDialog();
            if (form.OrgSerialNo == "")
            {
                _auo_param.msg = "取消退货交易操作";
                return -1;
            }
            String OrgSerialNo = form.OrgSerialNo;
            String OrgAuthId = form.OrgAuthId;
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // OrgAuthId goes first and OrgSerialNo second, so they land in the old_date and
            // old_reference slots only when they are exactly 8 and 12 characters. The 150 spaces
            // then cover old_trace (6) and the 144 positions of trk2, trk3 and lrc.
            StringBuilder req = new StringBuilder(posid + operid + "02" + amt + OrgAuthId + OrgSerialNo + new string(' ', 150));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Return 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Return 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "退货失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + k + "]", "", null);
                _auo_param.CardNo = ret.card_no;
                String prtf = _auo_param.AppDir + @"\P_TackSingle.txt";
                if (File.Exists(prtf))
                {
                    _auo_param.PrintFile = prtf;
                }
                _auo_param.msg = "退货成功!"; 
                return 1;
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }

        }

        /// <summary>
        /// Settlement with code "06", using the sale layout; the amount field is still filled from
        /// SaleMoney. On success it can set PrintFile but leaves CardNo untouched.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            long k = 0;
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            StringBuilder req = new StringBuilder(posid + operid + "06" + amt + new string(' ', 170));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Settle 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Settle 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "结算失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("结算成功!---[" + k + "]", "", null);
                String prtf = _auo_param.AppDir + @"\P_TackSingle.txt";
                if (File.Exists(prtf))
                {
                    _auo_param.PrintFile = prtf;
                }
                _auo_param.msg = "结算成功!"; 
                return 1;
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }
        }

        /// <summary>
        /// Sign-in with code "05". On success no card number or print file is read.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            long k = 0;
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            StringBuilder req = new StringBuilder(posid + operid + "05" + amt + new string(' ', 170));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Signin 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Signin 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "签到失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + k + "]", "", null);
                _auo_param.msg = "签到成功!"; 
                return 1;
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Sign 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }
        }

        /// <summary>
        /// Reprint with code "04", sent without any dialog.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            long k = 0;
            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Puts 20 spaces in old_date and old_reference, six '0' characters in old_trace, then
            // 144 spaces, for 200 characters in total.
            StringBuilder req = new StringBuilder(posid + operid + "04" + amt + new string(' ', 20) + new string('0', 6) + new string(' ', 144));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Reprint 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Reprint 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "重打印失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + k + "]", "", null);
                String prtf = _auo_param.AppDir + @"\P_TackSingle.txt";
                if (File.Exists(prtf))
                {
                    _auo_param.PrintFile = prtf;
                }
                _auo_param.msg = "重打印成功!"; 
                return 1;
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }
        }

        /// <summary>
        /// Reprint of a chosen transaction with code "04", using a trace number typed into a
        /// dialog. Unlike UnionPay_Reprint, success sets PrintFile even when the file is missing
        /// and only logs that case.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + @"\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // RetType is set before the dialog is built, and the dialog receives _auo_param.
            _auo_param.RetType = "重打印";
            long k = 0;
            Km_UnionRetMemoBankForm_new frm_rm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            // The padding below turns "123" into "000123", and an empty entry into "000000", the
            // same trace UnionPay_Reprint sends. An entry longer than 6 characters gives a
            // negative count, so new string throws before the try block.
            frm_rm.ShowDialog();
            //自动补足前面的零至6位
            String orgSerialNo = new string('0', 6-frm_rm.OrgSerialNo.Length) + frm_rm.OrgSerialNo;

            String posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            String operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            String amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Same 200-character layout as UnionPay_Reprint, with the padded trace in old_trace.
            StringBuilder req = new StringBuilder(posid + operid + "04" + amt + new string(' ', 20) + orgSerialNo + new string(' ', 144));

            OutputStruct ret = new OutputStruct();
            try
            {
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Reprint_Anyone 传入参数：" + req.ToString(), null);
                k = BankTrans(req, ref ret);
                Km_Log.WriteLog("UnionPay", "E.UnionPay_Reprint_Anyone 传出参数：" + ret.resp_code + "描述：" + ret.resp_chin, null);
                if (ret.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + ret.resp_code + "],描述" + ret.resp_chin + "!---[" + k + "]", "", null);
                    _auo_param.msg = "重打印失败" + ret.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + k + "]", "", null);
            }
            catch (Exception ex)
            {
                String erstr = "UnionPay_Reprint_Anyone 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", erstr, null);
                _auo_param.msg = "提示:" + erstr;
                return -1;
            }
            // Reached only after a "00" response, because every failure path inside the try
            // returns first.
            String prtf = _auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(prtf))
            {
                Km_Log.WriteLog("打印文件" + prtf + "不存在!", "", null);
            }
            // Assigned whether or not the file exists, so the caller may receive a path to a file
            // that is not there.
            _auo_param.PrintFile = prtf;
            _auo_param.msg = "重打印成功!"; 
            return 1;
        }
    }
}

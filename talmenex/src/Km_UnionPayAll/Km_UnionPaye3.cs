/*
 * Drives a card terminal through the native BankTrans entry point of MisPos.dll, one public
 * override per operation: balance inquiry, sale, void, refund, settlement, sign-in and two reprint
 * variants. Each method stores the caller's Km_UnionPayParm, fills a fixed-width ANSI InputStruct
 * with a two-character transaction code and padded cashier and operator numbers, and calls
 * BankTrans. It then judges the outcome only by the returned resp_code. Results flow back through
 * the same parameter object: msg in all cases, and also CardNo, SaleMoney and PrintFile where the
 * operation yields them. Void, refund and the selectable reprint first show a modal form to
 * collect the original transaction's identifiers.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaye3 : Km_UnionPayClass
    {
        public static string UnionType = "E3:联迪MisPos - V1.0.1(兰州)*Km_UnionPaye3";
        /// <summary>
        /// Request record passed by value to the DLL; every field marshals as an inline ANSI string
        /// of SizeConst characters, so field order and widths together make up the native layout
        /// and must not be reordered.
        /// </summary>
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string posid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string operid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string trans;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string old_date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string old_time;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string old_authno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string old_reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string old_trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string trk2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string trk3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        }
        /// <summary>
        /// Response record the DLL fills in through the ref parameter; fields are read back as
        /// fixed-width ANSI text, so amount arrives as a digit string in cents, not as a number.
        /// </summary>
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bank_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string time;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string authno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string resp_chin;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        }

        /// <summary>
        /// The int result is only written into log lines; every caller decides success or failure
        /// from response.resp_code, never from this value.
        /// </summary>
        [DllImport("MisPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTrans(InputStruct request, ref OutputStruct response);

        /// <summary>
        /// Holds the parameter object of the most recent call; every public method overwrites it
        /// first, so results written here land in the object the caller passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Sends transaction code "03" with no amount and returns 1 when resp_code is "00",
        /// otherwise -1 with the terminal's Chinese description appended to msg; nothing besides
        /// msg is copied back from the response.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();
            input.trans = "03";
            // Right-pads the cashier number with spaces to eight characters; a CashNo longer than
            // eight gives a negative count, so new string throws here, before the try block, and
            // the exception reaches the caller.
            input.posid = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);
            input.lrc = "000";
            try
            {
                Km_Log.WriteLog("e3.uf_balance传入参数：posid="+input.posid+",operid="+input.operid+",trans="+input.trans+",lrc="+input.lrc, "");
                iret = BankTrans(input, ref output);
                // Any code other than "00", including an empty or unfilled field, counts as
                // failure regardless of iret.
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "查余额失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!---[" + iret + "]");
                }
            }
            catch (System.Exception ex)
            {
                // A marshalling or DLL-load failure surfaces here as an exception; the message is
                // logged and placed in msg with a prefix, and the method returns -1 like a
                // declined transaction.
                string szMsg;
                szMsg = "UnionPay_Banlance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            this._auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Sale uses code "00"; on success it overwrites CardNo and SaleMoney with what the
        /// terminal reports and points PrintFile at the receipt file.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();
            input.trans = "00";
            // Converts yuan to a twelve-digit cent string: SaleMoney 12.34 times 100 gives
            // 1233.999…, which Convert.ToInt32 rounds to 1234, formatted as "000000001234".
            input.amount = Convert.ToInt32(this._auo_param.SaleMoney * 100).ToString("000000000000");
            input.posid = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);
            input.lrc = "000";
            // Logged before the try block, so the request is recorded even when the call that
            // follows throws.
            Km_Log.WriteLog("e3.uf_balance传入参数：posid=" + input.posid + ",operid=" + input.operid+",trans="+input.trans + ",amount=" + input.amount + ",lrc=" + input.lrc);
            try
            {
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "消费失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("消费成功!---[" + iret + "]");
                    this._auo_param.CardNo = output.card_no;
                    // Reverses the input scaling: "000000001234" parses to 1234 and divides to
                    // 12.34, so the caller sees the amount the terminal actually processed; a
                    // blank or non-numeric amount throws and lands in the catch below.
                    this._auo_param.SaleMoney = Convert.ToDouble(output.amount) / 100;
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }
            // The receipt file is expected under the application directory; a missing file is only
            // logged, PrintFile is still set and the method still returns 1.
            string s1 = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(s1))
            {
                Km_Log.WriteLog("打印文件" + s1 + "不存在!");
            }
            auo_param.PrintFile = s1;
            this._auo_param.msg = "消费成功!";
            return 1;
        }

        /// <summary>
        /// Void uses code "01" with the original trace number entered by the operator, plus the
        /// current SaleMoney as amount.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            string memo1;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();

            // Modal dialog prompting for a six-character original trace number; execution waits
            // here until it closes, and whatever OrgSerialNo then holds is sent unchecked.
            Km_UnionRetMemoBankForm_new bankForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6/");
            bankForm.ShowDialog();
            memo1 = bankForm.OrgSerialNo;

            input.trans = "01";
            input.amount = Convert.ToInt32(this._auo_param.SaleMoney * 100).ToString("000000000000");
            input.posid = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);
            input.old_trace = memo1;
            input.lrc = "000";
            try
            {
                Km_Log.WriteLog("e3.uf_balance传入参数：posid=" + input.posid + ",operid=" + input.operid + ",trans=" + input.trans + ",old_trace=" + input.old_trace + ",amount=" + input.amount + ",lrc=" + input.lrc);
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "撤消失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("撤消成功!---[" + iret + "]");
                    this._auo_param.CardNo = output.card_no;
                    this._auo_param.SaleMoney = Convert.ToDouble(output.amount) / 100;
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            string s1 = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(s1))
            {
                Km_Log.WriteLog("打印文件" + s1 + "不存在!");
            }
            auo_param.PrintFile = s1;
            this._auo_param.msg = "撤消成功!";
            return 1;
        }

        /// <summary>
        /// Refund first asks the operator which kind of return is wanted, so one entry point serves
        /// both voids and refunds.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            string memo1;
            string memo2;
            string memo3;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();

            Km_UnionRetTypeSelect retForm = new Km_UnionRetTypeSelect();
            retForm.ShowDialog();
            // Choosing the void option delegates completely to UnionPay_Recall, which shows its
            // own trace-number dialog and returns its result unchanged; RetType is not set on that
            // path.
            if (retForm.Returns == "撤消交易")
            {
                return UnionPay_Recall(this._auo_param);
            }

            // Marks the parameter object before the dialog is built from it, so the form receives
            // the refund type along with the other parameters.
            this._auo_param.RetType = "退货";

            // The prompt asks for reference number (12), date (4) and authorization number (6), in
            // that order, and the three form properties are read back in that order below.
            Km_UnionRetMemoBankForm_new bankForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易参考号_12/原交易日期_4/原交易授权号_6/");
            bankForm.ShowDialog();
            memo1 = bankForm.OrgSerialNo;
            memo2 = bankForm.OrgAuthId;
            memo3 = bankForm.OrgReferNo;


            input.trans = "02";
            input.amount = Convert.ToInt32(this._auo_param.SaleMoney * 100).ToString("000000000000");
            input.posid = this._auo_param.CashNo + new string(' ', 8 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 8 - this._auo_param.OperNo.Length);
            // Fields are filled by position: OrgSerialNo goes to old_reference, OrgAuthId to
            // old_date and OrgReferNo to old_authno.
            input.old_reference = memo1;
            input.old_date = memo2;
            input.old_authno = memo3;
            input.lrc = "000";
            try
            {
                Km_Log.WriteLog("e3.uf_balance传入参数：posid=" + input.posid + ",operid=" + input.operid + ",trans=" + input.trans + ",old_reference=" + input.old_reference + ",old_date=" + input.old_date + ",amount=" + input.amount + ",lrc=" + input.lrc);
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "退货失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("退货成功!---[" + iret + "]");
                    this._auo_param.CardNo = output.card_no;
                    this._auo_param.SaleMoney = Convert.ToDouble(output.amount) / 100;
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            string s1 = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(s1))
            {
                Km_Log.WriteLog("打印文件" + s1 + "不存在!");
            }
            auo_param.PrintFile = s1;
            this._auo_param.msg = "退货成功!";
            return 1;
        }

        /// <summary>
        /// Settlement uses code "06" with no amount; like the other print-producing operations it
        /// sets PrintFile after success.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();
            input.trans = "06";
            // Here the padding target is fifteen characters, unlike the eight used by balance,
            // sale, void and refund; a CashNo over fifteen characters throws outside the try
            // block.
            input.posid = this._auo_param.CashNo + new string(' ', 15 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 15 - this._auo_param.OperNo.Length);
            input.lrc = "000";
            try
            {
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "结算失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("结算成功!---[" + iret + "]");
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            string s1 = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(s1))
            {
                Km_Log.WriteLog("打印文件" + s1 + "不存在!");
            }

            auo_param.PrintFile = s1;
            this._auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// Sign-in uses code "05"; success sets only msg and produces no print file.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();
            input.trans = "05";
            input.posid = this._auo_param.CashNo + new string(' ', 15 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 15 - this._auo_param.OperNo.Length);
            input.lrc = "000";
            try
            {
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "签到失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("签到成功!---[" + iret + "]");
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            this._auo_param.msg = "签到成功!";
            return 1;
        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();
            // Reprint uses code "04" with a trace of six zeros instead of an operator-supplied
            // number, and returns the receipt file path on success.
            input.trans = "04";
            input.old_trace = new string('0', 6);
            input.posid = this._auo_param.CashNo + new string(' ', 15 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 15 - this._auo_param.OperNo.Length);
            input.lrc = "000";
            try
            {
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "重打印失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + iret + "]");
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            string s1 = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(s1))
            {
                Km_Log.WriteLog("打印文件" + s1 + "不存在!");
            }
            auo_param.PrintFile = s1;
            this._auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Selectable reprint also uses code "04", but takes the trace number from a dialog and
        /// copies bank_code into CardNo afterwards.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            int iret;
            InputStruct input = new InputStruct();
            OutputStruct output = new OutputStruct();

            // Set before the form is constructed so the dialog sees the reprint type through the
            // shared parameter object.
            this._auo_param.RetType = "重打印";

            // Unlike the void prompt, this prompt text has no trailing slash.
            Km_UnionRetMemoBankForm_new bankForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6");
            bankForm.ShowDialog();

            input.old_trace = bankForm.OrgSerialNo;
            input.trans = "04";
            input.posid = this._auo_param.CashNo + new string(' ', 15 - this._auo_param.CashNo.Length);
            input.operid = this._auo_param.OperNo + new string(' ', 15 - this._auo_param.OperNo.Length);
            input.lrc = "000";
            try
            {
                iret = BankTrans(input, ref output);
                if (output.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + iret + "]");
                    this._auo_param.msg = "重打印失败!~r~n" + output.resp_chin;
                    return (-1);
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + iret + "]");
                    this._auo_param.CardNo = output.bank_code;//重打印以bank_code替代
                }
            }
            catch (System.Exception ex)
            {
                string szMsg;
                szMsg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", szMsg);
                this._auo_param.msg = "提示:" + szMsg;
                return (-1);
            }

            // Same receipt-file handling as the other print-producing methods: a missing file is
            // logged but does not change the return value of 1.
            string s1 = this._auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(s1))
            {
                Km_Log.WriteLog("打印文件" + s1 + "不存在!");
            }
            this._auo_param.PrintFile = s1;
            this._auo_param.msg = "重打印成功!";
            return 1;
        }
    }
}

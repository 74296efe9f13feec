/*
 * Drives a card-payment terminal through a native MenuApp entry point, using fixed-width request
 * strings and fixed-layout replies. Each public operation first stores the caller's parameter
 * object in _auo_param. It then writes a two-character operation code, the amount in cents as
 * twelve zero-padded digits and padded cashier, operator and tail fields, and hands the result to
 * wf_execute. The trimmed reply is checked for a leading "00". On success CardNo gets a
 * 19-character slice of the reply, and on failure msg gets the 32 characters at offset 119. Sale
 * and return may first show dialogs whose choice picks which of the two trans.dll copies is
 * called.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each UnionPay_ override returns 1 or -1 and reports its outcome through the msg, CardNo,
    /// PrintFile and PayWay members of the parameter object passed in.
    /// </summary>
    public class Km_UnionPayz1 : Km_UnionPayClass
    {
        /// <summary>
        /// The text after '*' is this class's own name, and the text before it is a label.
        /// </summary>
        public static string UnionType = "Z1:南京瑞康(新版)*Km_UnionPayz1";
        /// <summary>
        /// Set at the start of every operation, before wf_execute runs, because wf_execute writes
        /// its missing-library message into this object's msg.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// ANSI strings and stdcall; the native side fills strout, so every caller passes a
        /// StringBuilder created with capacity 200.
        /// </summary>
        [DllImport("C:\\ricom\\trans.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MenuApp")]
        public static extern long MenuApp(string strin, System.Text.StringBuilder strout);

        /// <summary>
        /// Same entry point loaded from a second directory; wf_execute calls it only for the wallet
        /// payment choice.
        /// </summary>
        [DllImport("C:\\ricom_icbc\\trans.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MenuApp")]
        public static extern long MenuApp2(string strin, System.Text.StringBuilder strout);

        /// <summary>
        /// Sends request code "06", a 165-character request (2 + 12 + 32 blanks + 49 zeros + 70
        /// blanks), and on success points PrintFile at toprint.txt.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string s_money = null;
            string s_temp = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_ret = 0;
            // Amount in cents, for example 12.34 gives 1234, which the next line formats as
            // "000000001234". This runs before the try block, so an amount beyond int range throws
            // OverflowException to the caller instead of producing -1.
            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            s_data = "06" + s_money + new String(' ', 32) + new String('0', 49) + new String(' ', 70);
            try
            {

                // The long return value is not examined; success or failure is read only from the
                // text left in strOut.
                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Balance传入参数:" + s_data + " ****传出参数:" + strOut, "");
                // If the trimmed reply is shorter than two characters, Substring throws
                // ArgumentOutOfRangeException, which the catch below turns into -1 with the
                // exception text in msg.
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    // Offsets here apply to the trimmed reply and need at least 33 characters; a
                    // shorter "00" reply throws and ends in the catch, returning -1.
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "查询余额成功");
                }
                else
                {
                    // This slice is taken from the untrimmed reply, so it needs at least 151
                    // characters; a shorter reply throws and the catch replaces this message with
                    // the exception text.
                    Km_Log.WriteLog("UnionPay", "查询余额失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "查询余额失败:" + strOut.ToString().Substring(119, 32);
                    i_ret = -1;
                    return i_ret;
                }
                // Only the path is recorded; no file is read or written here.
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "查询余额成功!";
                i_ret = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Balance 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_ret = -1;
            }
            return i_ret;
        }

        /// <summary>
        /// Sends code "ff" with the amount, cashier and operator fields, 46 characters in all (2 +
        /// 12 + 8 + 8 + 16), with no zero or tail blocks. It sets no PrintFile, and reuses i_temp
        /// as the return value.
        /// </summary>
        public override int UnionPay_Config(Km_UnionPayParm auo_param)
        {
            string s_data = null;
            string s_money = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            // Appending eight spaces and cutting to eight pads short values and truncates long
            // ones, so "12" becomes "12" followed by six spaces. A null CashNo or OperNo
            // concatenates as empty.
            s_data = "ff" + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16);
            try
            {
                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Config传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "参数设置成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "参数设置失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "参数设置失败!" + strOut.ToString().Substring(119, 32);
                    i_temp = -1;
                    return i_temp;
                }
                _auo_param.msg = "参数设置成功!";
                i_temp = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Config 配置异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_temp = -1;
            }
            return i_temp;

        }

        /// <summary>
        /// Sends code "07" in the full 165-character layout, with cashier and operator filling the
        /// first 16 of the 32 characters that follow the amount.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string s_money = null;
            string s_temp = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_ret = 0;
            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            s_data = "07" + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16)
            + new String('0', 49) + new String(' ', 70);
            try
            {
                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Recall传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "撤销操作成功:");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销操作失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "撤销操作失败!" + strOut.ToString().Substring(119, 32);
                    i_ret = -1;
                    return i_ret;
                }
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "撤销操作成功!";
                i_ret = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Recall 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_ret = -1;
            }
            return i_ret;
        }

        /// <summary>
        /// Sends code "ff" in the same layout as the balance request, with 32 blanks where other
        /// requests carry cashier and operator.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string s_money = null;
            string s_temp = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_ret = 0;
            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            s_data = "ff" + s_money + new String(' ', 32) + new String('0', 49) + new String(' ', 70);
            try
            {
                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Reprint传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "重打印成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "重打印失败!" + strOut.ToString().Substring(119, 32);
                    i_ret = -1;
                    return i_ret;
                }
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "重打印成功!";
                i_ret = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Reprint 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_ret = -1;
            }
            return i_ret;
        }

        /// <summary>
        /// Shows a dialog to choose between refund and void. A void is handed to UnionPay_Recall. A
        /// refund may show a second dialog for the payment path and a third for extra wallet data,
        /// and then sends code "26" or "08".
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string ptype = "";
            string s_money = null;
            string s_temp = null;
            string s_ext = "";
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;
            Km_UnionRetTypeSelect unionpaySearch = new Km_UnionRetTypeSelect();
            unionpaySearch.ShowDialog();
            // An empty dialog result is treated as cancellation and returns -1 before anything is
            // sent.
            if (unionpaySearch.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            // A void choice is handled entirely by UnionPay_Recall, and its 1 or -1 is returned
            // unchanged.
            if (unionpaySearch.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            // MobilePay is parsed outside the try block, so a non-numeric or null value throws to
            // the caller. Values below 2 skip the path dialog, leaving ptype empty and forcing the
            // "08" branch.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unionpaySearch1 = new Km_UnionPayway(_auo_param);
                unionpaySearch1.ShowDialog();
                ptype = unionpaySearch1.Returns;
            }

            if (ptype == "微信支付宝(F2)")
            {
                s_data = "26";
                // The "W1" argument is passed only on the refund path; the sale path passes an
                // empty string.
                Km_UnionPaywayInfo unionpaySearch2 = new Km_UnionPaywayInfo("W1");
                unionpaySearch2.ShowDialog();
                s_ext = unionpaySearch2.Returns;
                if (s_ext == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }
            }
            else
            {
                s_data = "08";
                // Clearing ptype makes wf_execute use MenuApp from the first directory for this
                // request.
                ptype = "";
            }

            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            // The tail is 35 blanks, then s_ext, then blanks up to 35 more, keeping 165 characters
            // while s_ext is at most 35 long. A longer s_ext makes the count negative, and new
            // String throws outside the try block.
            s_data = s_data + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) +
                new String(' ', 16) + new String('0', 49) + new String(' ', 35) + s_ext + new String(' ', 35 - s_ext.Length);
            try
            {
                wf_execute(ptype, s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Return传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "退货操作成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货操作失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "退货操作失败!" + strOut.ToString().Substring(119, 32);
                    i_temp = -1;
                    return i_temp;
                }
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "退货操作成功!";
                i_temp = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Return 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_temp = -1;
            }
            return i_temp;
        }

        /// <summary>
        /// Optionally asks for a payment path and wallet data, then sends code "25" or "05". On
        /// success it also copies a two-character payment-way tag from the reply into PayWay.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string s_money = null;
            string pytype = "";
            string s_temp = null;
            string s_ext = "";
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            // Same rule as in UnionPay_Return: only MobilePay values of 2 or more show the path
            // dialog, and a non-numeric value throws before the try block.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unionpaySearch = new Km_UnionPayway(_auo_param);
                unionpaySearch.ShowDialog();
                pytype = unionpaySearch.Returns;
            }
            if (pytype == "微信支付宝(F2)")
            {
                s_data = "25";
                Km_UnionPaywayInfo unionpaySearch1 = new Km_UnionPaywayInfo("");
                unionpaySearch1.ShowDialog();
                s_ext = unionpaySearch1.Returns;
                // Cancelling the extra-data dialog returns -1 with nothing sent to the terminal.
                if (s_ext == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
            }
            else
            {
                s_data = "05";
                // Resetting pytype keeps wf_execute on MenuApp even if the dialog returned some
                // other non-wallet choice.
                pytype = "";
            }
            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            // s_ext fills the start of the 70-character tail, and blanks fill the rest. For
            // example, a 20-character s_ext gets 50 blanks, giving 165 characters in all; more
            // than 70 characters throws before the try block.
            s_data = s_data + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) +
                new String(' ', 16) + new String('0', 49) + s_ext + new String(' ', 70 - s_ext.Length);
            try
            {
                wf_execute(pytype, s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Sale传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    // The tag at offset 45 of the trimmed reply decides which label the log uses:
                    // "R1" and "R0" each get their own label, and any other value falls to the
                    // third.
                    _auo_param.PayWay = strOut.ToString().Trim().Substring(45, 2);
                    if (_auo_param.PayWay == "R1")
                    {
                        // The logged 19 characters start at offset 2, which differs from the
                        // offset 14 slice stored in CardNo.
                        Km_Log.WriteLog("返回值[" + strOut.ToString().Trim().Substring(0, 2) + "],刷支付宝：" + strOut.ToString().Trim().Substring(2, 19), "");
                    }
                    else
                        if (_auo_param.PayWay == "R0")
                        {
                            Km_Log.WriteLog("返回值[" + strOut.ToString().Trim().Substring(0, 2) + "],刷微信：" + strOut.ToString().Trim().Substring(2, 19), "");
                        }
                        else
                        {
                            Km_Log.WriteLog("返回值[" + strOut.ToString().Trim().Substring(0, 2) + "],刷银联卡：" + strOut.ToString().Trim().Substring(2, 19), "");
                        }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联消费失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "银联消费失败!" + strOut.ToString().Substring(119, 32);
                    i_temp = -1;
                    return i_temp;
                }
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "银联消费成功!";
                i_temp = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Sale 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_temp = -1;
            }
            return i_temp;
        }

        /// <summary>
        /// Sends code "ff" in the full cashier/operator layout. Unlike the other operations, a
        /// reply without "00" is only logged; PrintFile and the success message are still set and 1
        /// is returned.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string s_money = null;
            string s_temp = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_ret = 0;
            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            s_data = "ff" + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16)
            + new String('0', 49) + new String(' ', 70);
            try
            {

                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Search_Sale传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale成功:" + strOut.ToString());
                }
                else
                {
                    // No return here, so control continues below; this line still throws, and ends
                    // in the catch, if the reply is under 151 characters.
                    Km_Log.WriteLog("UnionPay", "UnionPay_Search_Sale失败:" + strOut.ToString().Substring(119, 32));
                }
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "查流水成功!";
                i_ret = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_ret = -1;
            }
            return i_ret;
        }

        /// <summary>
        /// Sends code "ff" in the full cashier/operator layout. On success it records the print
        /// file path and returns 1; on failure it returns -1 with the reply's message slice.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string printfilepath = @"c:\ricom\";
            string s_data = null;
            string s_money = null;
            string s_temp = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_ret = 0;
            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            s_data = "ff" + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16)
            + new String('0', 49) + new String(' ', 70);
            try
            {

                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Settle传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "结算操作成功:" + strOut.ToString());
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算操作失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "结算操作失败!" + strOut.ToString().Substring(119, 32);
                    i_ret = -1;
                    return i_ret;
                }
                s_temp = printfilepath + "toprint.txt";
                _auo_param.PrintFile = s_temp;
                _auo_param.msg = "结算操作成功!";
                i_ret = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Settle 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_ret = -1;
            }
            return i_ret;
        }

        /// <summary>
        /// Sends code "ff" in the full 165-character layout. Like UnionPay_Config, it sets no
        /// PrintFile on success.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string s_data = null;
            string s_money = null;
            System.Text.StringBuilder strOut = new System.Text.StringBuilder(200);

            _auo_param = auo_param;

            int i_temp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            s_money = i_temp.ToString("000000000000");
            s_data = "ff" + s_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16)
             + new String('0', 49) + new String(' ', 70);
            try
            {
                wf_execute("", s_data, strOut);
                Km_Log.WriteLog("z1.UnionPay_Signin传入参数:" + s_data + " ****传出参数:" + strOut, "");
                if (strOut.ToString().Trim().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strOut.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "签到操作成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到操作失败:" + strOut.ToString().Substring(119, 32));
                    _auo_param.msg = "签到操作失败!" + strOut.ToString().Substring(119, 32);
                    i_temp = -1;
                    return i_temp;
                }
                _auo_param.msg = "签到操作成功!";
                i_temp = 1;
            }
            catch (Exception ex)
            {
                string error = "UnionPay_Signin 异常：" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", error);
                _auo_param.msg = "提示:" + error;
                i_temp = -1;
            }
            return i_temp;
        }

        #region 执行银联动态库
        /// <summary>
        /// Requires both library files to exist even though each call uses only one of them. If
        /// either is missing it records a message in _auo_param.msg and returns -1 without calling
        /// native code, so _auo_param must already be set.
        /// </summary>
        public long wf_execute(string parm, string as_in, System.Text.StringBuilder as_out)
        {
            if (!System.IO.File.Exists("C:\\ricom\\trans.dll") || !System.IO.File.Exists("C:\\ricom_icbc\\trans.dll"))
            {
                _auo_param.msg = "目录缺少银联支持动态库文件：C:\\ricom\\trans.dll 和 C:\\ricom_icbc\\trans.dll";
                return -1;
            }

            long i_ret = 0;
            // Only this exact dialog text routes to the second library; the empty string and any
            // other text go to the first.
            if (parm == "微信支付宝(F2)")
                i_ret = MenuApp2(as_in, as_out);
            else
                i_ret = MenuApp(as_in, as_out);
            return i_ret;
        }
        #endregion
    }
}

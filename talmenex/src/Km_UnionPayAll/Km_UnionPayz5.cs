/*
 * Drives a card-payment terminal through one native entry point, MenuApp, loaded from trans.dll in
 * a fixed directory. It handles sale, refund, void, balance inquiry, reprint, journal query,
 * settlement and sign-in. Each method first confirms the DLL file exists and, in some flows, asks
 * the cashier through modal dialogs which refund or payment kind to use. It then builds a
 * fixed-width 251-character request whose first two characters select the transaction, calls
 * MenuApp, and reads fixed offsets from the reply. Results go back through the caller's parameter
 * object, which every method first stores in _auo_param, and each method returns 1 on success and
 * -1 on failure or cancel.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayz5 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static descriptor for this terminal type; the segment after the '*' is this
        /// class's name.
        /// </summary>
        public static string UnionType = "Z5:南京瑞康MIS-POS_V1.0.7*Km_UnionPayz5";
        /// <summary>
        /// Parameter object of the latest call. Every public method overwrites it before doing
        /// anything else, and msg, CardNo and PrintFile are written into it, so results land in the
        /// object passed to the current call.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// The absolute path means the loader takes the library only from that directory. Ansi
        /// marshalling passes strin as single-byte text and strout as a caller-sized buffer that
        /// the native code fills. The Int64 result is not read anywhere in this class.
        /// </summary>
        [DllImport(@"c:\ricom\trans.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int64 MenuApp(string strin, StringBuilder strout);

        /// <summary>
        /// Balance inquiry with transaction code "06". Returns 1 and fills CardNo and msg, plus
        /// PrintFile when a receipt file exists. Returns -1 with msg set when the DLL file is
        /// absent, the reply code is not "00", or a step inside the try throws.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            _auo_param = auo_param;
            // Runs before any request is built, so a missing library is reported with a plain
            // message rather than an exception from the native call.
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            string aus_payment;
            string aus_money;
            string aus_printfile;
            // The capacity of 300 sets the size of the reply buffer handed to MenuApp; the offsets
            // read below reach index 150 of it.
            StringBuilder strout = new StringBuilder(300);
            Int32 li_ret = 0;
            // Converts the amount to cents, for example SaleMoney 12.50 gives 1250 and then
            // "000000001250" on the next line. Convert.ToInt32 rounds half to even, so 12.345
            // gives 1234. A value beyond the Int32 range throws OverflowException here, outside
            // the try, so that exception reaches the caller.
            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            // Builds a 251-character request: a 2-character code, a 12-digit amount, and CashNo
            // and OperNo each space-padded or cut to 8 characters ("A1" becomes "A1" plus six
            // spaces, and null becomes eight spaces because concatenation treats null as empty).
            // Filler blocks of 16, 12, 8, 15, 6, 6, 2, 32, 20, 20, 20 and 64 characters follow.
            // Every method here builds this layout; only the code and, in sale, one 20-character
            // field differ.
            aus_payment = "06" + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + new String(' ', 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Balance 传入参数:" + aus_payment, "", null);
                // MenuApp writes its reply into strout, and the outcome is judged only from that
                // reply text.
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Balance 传出参数:" + strout.ToString(), "", null);
                // The reply code is the first two characters, and only "00" counts as success. A
                // reply shorter than two characters makes Substring throw, and the catch turns
                // that into -1.
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // The card number is 19 characters starting at index 14 of the reply after
                    // Trim strips padding from both ends.
                    _auo_param.CardNo = strout.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "查询余额成功", null);
                }
                else
                {
                    // Logs the code and the 32-character text at index 119 of the untrimmed reply.
                    // If the reply is shorter than 151 characters, Substring throws here instead,
                    // and msg then carries the exception text from the catch rather than the
                    // failure text.
                    Km_Log.WriteLog("UnionPay", "查询余额失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "查询余额失败!";
                    li_ret = -1;
                    return li_ret;
                }
                // The receipt file is passed on only if it exists after the call; otherwise
                // PrintFile keeps whatever value the caller supplied.
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "查询余额成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                // Any exception inside the try, such as a library load failure or a Substring
                // range error on a short reply, becomes -1 with its message shown to the user.
                String errdesc = "UnionPay_Balance 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Void of an earlier transaction with code "07". Its steps and results match
        /// UnionPay_Balance. UnionPay_Return also ends up here when the cashier picks the void
        /// option.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            string aus_payment;
            string aus_money;
            string aus_printfile;
            StringBuilder strout = new StringBuilder(300);
            Int32 li_ret = 0;
            // Uses the same cents conversion as UnionPay_Balance: rounding half to even, and an
            // overflow thrown before the try.
            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            aus_payment = "07" + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + new String(' ', 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Recall 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Recall 传出参数:" + strout.ToString(), "", null);
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // The card number is read at the same offset as in the other operations: 19
                    // characters from index 14 of the trimmed reply.
                    _auo_param.CardNo = strout.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "撤销成功", null);
                }
                else
                {
                    // A reply shorter than 151 characters throws here, so the caller sees the
                    // exception text instead of the void failure text.
                    Km_Log.WriteLog("UnionPay", "撤销失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "撤销失败!";
                    li_ret = -1;
                    return li_ret;
                }
                // PrintFile is replaced only when the terminal left a receipt file.
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "撤销成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                String errdesc = "UnionPay_Recall 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Reprint request with code "ff" in the shared layout. The reply check, the CardNo copy
        /// and the receipt pickup work as in UnionPay_Balance.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            string aus_payment;
            string aus_money;
            string aus_printfile;
            StringBuilder strout = new StringBuilder(300);
            Int32 li_ret = 0;
            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            // UnionPay_Settle, UnionPay_Signin and the card branch of UnionPay_Search_Sale send
            // code "ff" as well, with identical remaining fields. These request strings are
            // therefore equal whenever SaleMoney, CashNo and OperNo match.
            aus_payment = "ff" + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + new String(' ', 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Reprint 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Reprint 传出参数:" + strout.ToString(), "", null);
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = strout.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "重打印成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "重打印失败!";
                    li_ret = -1;
                    return li_ret;
                }
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "重打印成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                string errdesc = "UnionPay_Reprint 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Refund flow. Before any request is built, the cashier picks a refund kind in one dialog
        /// and, if mobile payment is enabled, a payment kind in a second dialog.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            string aus_payment;
            string aus_money;
            string aus_printfile;
            String aus_zhifu = "";
            string aus_payintype = "";
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            StringBuilder strout = new StringBuilder(300);
            // Modal dialog; an empty Returns means the cashier backed out, and the method stops
            // with -1 before any request is built.
            Km_UnionRetTypeSelect rt = new Km_UnionRetTypeSelect();
            rt.ShowDialog();
            if (rt.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else
            {
                // The void choice hands the same parameter object to UnionPay_Recall, so its code
                // "07", its messages and its result apply instead of a refund. Any other non-empty
                // choice continues as a refund.
                if (rt.Returns == "撤消交易")
                {
                    return UnionPay_Recall(_auo_param);
                }
            }
            Int32 li_ret = 0;
            // MobilePay must parse as an integer, and 2 or more opens the payment-kind dialog. A
            // null or non-numeric value makes int.Parse throw outside the try, so the exception
            // reaches the caller. With a value below 2, aus_zhifu stays empty.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway dlgpayway = new Km_UnionPayway(_auo_param);
                dlgpayway.ShowDialog();
                aus_zhifu = dlgpayway.Returns;
            }
            // Only the exact text of the wallet option selects refund code "28". Any other text,
            // including an empty result, gives card refund "08".
            if (aus_zhifu == "微信支付宝(F2)")
            {
                aus_payintype = "28";
            }
            else
            {
                aus_payintype = "08";
            }

            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            aus_payment = aus_payintype + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + new String(' ', 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Return 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Return 传出参数:" + strout.ToString(), "", null);
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // On success, CardNo is filled from the same reply offset as in the other
                    // operations.
                    _auo_param.CardNo = strout.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "退货成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "退货失败!";
                    li_ret = -1;
                    return li_ret;
                }
                // The refund receipt is picked up only if the file exists.
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "退货成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                // An exception in the try becomes -1 with the method name and the exception
                // message in msg.
                string errdesc = "UnionPay_Return 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Purchase. The card path sends code "05". The wallet path sends "27" and first collects a
        /// payment code that goes into the request.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            string aus_payment;
            string aus_money;
            string aus_printfile;
            String aus_zhifu = "";
            string aus_payintype = "";
            string aus_carno = "";
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            Int32 li_ret = 0;
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway dlgpayway = new Km_UnionPayway(_auo_param);
                dlgpayway.ShowDialog();
                aus_zhifu = dlgpayway.Returns;
            }
            if (aus_zhifu == "微信支付宝(F2)")
            {
                aus_payintype = "27";
                // The second dialog receives "W". The text it returns becomes aus_carno, and an
                // empty string cancels with -1 before anything is sent to the terminal.
                Km_UnionPaywayInfo dlg = new Km_UnionPaywayInfo("W");
                dlg.ShowDialog();
                aus_carno = dlg.Returns;
                if (aus_carno == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
            }
            else
            {
                aus_payintype = "05";
            }

            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            // Unlike the other layouts, the 20-character field at offset 127, right after the
            // 32-space block, carries aus_carno padded with spaces or cut to 20 characters. On the
            // card path aus_carno is empty, so the field is all spaces and the request keeps 251
            // characters.
            aus_payment = aus_payintype + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + (aus_carno + new String(' ', 20)).Substring(0, 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            StringBuilder strout = new StringBuilder(300);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Sale 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Sale 传出参数:" + strout.ToString(), "", null);
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // The card number from the reply overwrites CardNo only after a "00" reply.
                    _auo_param.CardNo = strout.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "消费成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "消费失败!";
                    li_ret = -1;
                    return li_ret;
                }
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    // The sale receipt is exposed through PrintFile only if the terminal wrote it.
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "消费成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                string errdesc = "UnionPay_Sale 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Journal query with code "29" for the wallet choice and "ff" otherwise. On success it
        /// fills CardNo and msg; unlike the other operations, it never sets PrintFile.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            string aus_payment;
            string aus_money;
            String aus_zhifu = "";
            string aus_payintype = "";
            string aus_carno = "";
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway dlgpayway = new Km_UnionPayway(_auo_param);
                dlgpayway.ShowDialog();
                aus_zhifu = dlgpayway.Returns;
            }
            if (aus_zhifu == "微信支付宝(F2)")
            {
                aus_payintype = "29";
            }
            else
            {
                aus_payintype = "ff";
            }

            StringBuilder strout = new StringBuilder(300);
            Int32 li_ret = 0;
            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            // aus_carno stays empty in this method, so the request has the same 251-character
            // shape as in UnionPay_Balance, apart from the code.
            aus_payment = aus_payintype + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + aus_carno + new String(' ', 20).Substring(0, 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Search_Sale 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Search_Sale 传出参数:" + strout.ToString(), "", null);
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // CardNo is taken from the reply even for this query, at the same offset as in
                    // the other operations.
                    _auo_param.CardNo = strout.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "查流水成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查流水失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "查流水失败!";
                    li_ret = -1;
                    return li_ret;
                }
                _auo_param.msg = "查流水成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                string errdesc = "UnionPay_Search_Sale 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Settlement with code "ff". A "00" reply sets msg and, when the file exists, PrintFile;
        /// CardNo is left unchanged.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            string aus_payment;
            string aus_money;
            string aus_printfile;
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            StringBuilder strout = new StringBuilder(300);
            Int32 li_ret = 0;
            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            aus_payment = "ff" + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + new String(' ', 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Settle 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Settle 传出参数:" + strout.ToString(), "", null);
                // Settlement checks only the reply code and reads no card field.
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算成功", null);
                }
                else
                {
                    // A reply shorter than 151 characters throws while this text is built, and
                    // ends in the catch.
                    Km_Log.WriteLog("UnionPay", "结算失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "结算失败!";
                    li_ret = -1;
                    return li_ret;
                }
                // The settlement receipt file is handed to the caller when present.
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "结算成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                string errdesc = "UnionPay_Settle 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }

        /// <summary>
        /// Sign-in with code "ff". It handles the reply like UnionPay_Settle and also leaves CardNo
        /// unchanged.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string aus_path = @"c:\ricom\";
            string aus_payment;
            string aus_money;
            string aus_printfile;
            _auo_param = auo_param;
            if (System.IO.File.Exists(aus_path + @"\trans.dll") == false)
            {
                _auo_param.msg = "目录" + aus_path + "下不存在trans.dll文件！";
                return -1;
            }
            StringBuilder strout = new StringBuilder(300);
            Int32 li_ret = 0;
            decimal ld_smoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            aus_money = ld_smoney.ToString("000000000000");
            aus_payment = "ff" + aus_money + (_auo_param.CashNo + new String(' ', 8)).Substring(0, 8) + (_auo_param.OperNo + new String(' ', 8)).Substring(0, 8) + new String(' ', 16) + new String('0', 12) + new String('0', 8) + new String('0', 15) + new String(' ', 6) + new String('0', 6) + new String('0', 2) + new String(' ', 32) + new String(' ', 20) + new String(' ', 20) + new String(' ', 20) + new String(' ', 64);
            try
            {
                Km_Log.WriteLog("z5.UnionPay_Signin 传入参数:" + aus_payment, "", null);
                MenuApp(aus_payment, strout);
                Km_Log.WriteLog("z5.UnionPay_Signin 传出参数:" + strout.ToString(), "", null);
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // Only the "00" code is checked; nothing else in the reply is read on success.
                    Km_Log.WriteLog("UnionPay", "签到成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + strout.ToString().Substring(0, 2) + " 描述:" + strout.ToString().Substring(119, 32), null);
                    _auo_param.msg = "签到失败!";
                    li_ret = -1;
                    return li_ret;
                }
                aus_printfile = aus_path + @"\toprint.txt";
                if (System.IO.File.Exists(aus_printfile))
                {
                    // PrintFile is set only when the terminal has written the receipt file.
                    _auo_param.PrintFile = aus_printfile;
                }
                _auo_param.msg = "签到成功!";
                li_ret = 1;
            }
            catch (Exception Exception)
            {
                // Exceptions from the native call or from reply parsing are reported as -1 with
                // the message prefixed in msg.
                string errdesc = "UnionPay_Signin 异常：" + Exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errdesc, null);
                _auo_param.msg = "提示:" + errdesc;
                li_ret = -1;
            }
            return li_ret;
        }
    }
}

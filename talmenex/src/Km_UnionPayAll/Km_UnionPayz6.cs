/*
 * Runs payment-terminal operations through one exported text call in a native library. Each
 * override builds a fixed 512-character request, passes it to MenuApp with an 800-character reply
 * buffer, and reads the reply back into the shared parameter object. Every method first checks
 * that the library file exists, then pads the register and operator numbers to 8 characters and
 * the amount to 12 digits of hundredths. A reply starting with "00" counts as success: most
 * methods copy out the card number, attach a receipt file if present, set msg and return 1. Any
 * failure or exception sets msg and returns -1. Sale and Return can first show dialogs that choose
 * the payment way and collect an extra 35-character field, and Return can hand the work to Recall
 * instead.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override runs one terminal operation. Results reach the caller through the parameter
    /// object's msg, CardNo and PrintFile as well as through the return value, which is 1 on
    /// success and -1 on any failure.
    /// </summary>
    public class Km_UnionPayz6 : Km_UnionPayClass
    {
        //南京瑞康 类
        private Km_UnionPayParm _auo_param;
        public static string UnionType = "Z6:南京瑞康_V1.0.9*Km_UnionPayz6";
        //南京瑞康 类
        public Km_UnionPayz6()
        {
            funType = "1,2"; //金融主控类型   1：POS银联   2：微信支付宝
        }
        /// <summary>
        /// Takes the request string and fills strout with the reply text. No caller in this class
        /// reads the return value; success is judged only from the first two reply characters.
        /// </summary>
        [DllImport(@"c:\ricom\trans.dll", CharSet = CharSet.Ansi, EntryPoint = "MenuApp", CallingConvention = CallingConvention.StdCall)]
        //回传:返回上送处理的结果，   strin ：输入字符串  -1：上送有误。  strout 输出字符串
        public static extern long MenuApp(string strin, StringBuilder strout); //传入参数

        //查询余额
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            _auo_param = auo_param;
            // Checking the file first gives the cashier a readable message instead of a load
            // failure from the native call. The check and the import both use the same folder.
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            int returnState;
            string strp = ""; //传入参数
            string printfile = ""; //打印文件
            // Appending 8 spaces and then taking 8 characters both pads and truncates. "12"
            // becomes "12" plus six spaces, "123456789" becomes "12345678", and a null CashNo
            // becomes eight spaces because null concatenates as empty.
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8); //收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8); //收银员号
            StringBuilder sb;
            // The amount is sent as a whole count of hundredths, zero-padded to 12 digits. For
            // example, 12.34 gives 1234, which is sent as "000000001234".
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string sMoney = s_SaleMoney.ToString("000000000000");

            // The field widths add up to 2+12+8+8+16+49+417 = 512 characters. The terminal reads
            // fields by position, so changing any width shifts every later field.
            strp = "06" + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 417);
            // The capacity of 800 is the size of the reply buffer handed to the native call, so
            // the reply must fit within it.
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Balance 传入参数:" + strp);
                MenuApp(strp, sb);

                Km_Log.WriteLog("Z6.UnionPay_Balance 传出参数:" + sb.ToString());
                // Only "00" in the first two reply characters means success. Any other code goes
                // to the failure branch and returns -1 before the receipt file is looked at.
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    // Takes 19 characters starting at offset 14 of the reply. The reply starts
                    // with "00", so Trim only strips trailing blanks and does not move this
                    // offset.
                    _auo_param.CardNo = sb.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "查询余额成功");
                }
                else
                {
                    // Logs the two-character code and the 32-character text at offset 119. If the
                    // reply is shorter than 151 characters, Substring throws, and the catch below
                    // reports that exception as msg instead.
                    Km_Log.WriteLog("UnionPay", "查询余额失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "查询余额失败!";
                    returnState = -1;
                    return (returnState);
                }
                // The receipt path is set only when the file exists. Otherwise PrintFile keeps
                // whatever value it already had on the parameter object.
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "查询余额成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                // Any exception, including one from the native call or from slicing the reply,
                // becomes msg prefixed with a prompt label, and the method returns -1.
                string s = "UnionPay_Balance 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //撤销交易
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            int returnState;
            string strp = ""; //传入参数
            string printfile = ""; //打印文件
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8); //收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8); //收银员号
            StringBuilder sb;
            // The amount is encoded exactly as in UnionPay_Balance: a whole number of hundredths
            // padded to 12 digits.
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string sMoney = s_SaleMoney.ToString("000000000000");

            // Same 512-character layout as the balance request. Only the leading two-character
            // code differs ("07" here), and it selects the terminal operation.
            strp = "07" + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 417);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Recall 传入参数:" + strp);
                MenuApp(strp, sb);
                Km_Log.WriteLog("Z6.UnionPay_Recall 传出参数:" + sb.ToString());
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    // On a successful recall, the card number comes from the same reply offsets
                    // used by every other method that reads one.
                    _auo_param.CardNo = sb.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "撤销成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "撤销失败!";
                    returnState = -1;
                    return (returnState);
                }
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "撤销成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                string s = "UnionPay_Recall 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //重复打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            int returnState;
            string strp = ""; //传入参数
            string printfile = ""; //打印文件
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8); //收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8); //收银员号
            StringBuilder sb;
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string sMoney = s_SaleMoney.ToString("000000000000");

            // The request is built with the leading code "ff" and otherwise has the same blank and
            // zero padding as the balance and recall requests.
            strp = "ff" + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 417);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Reprint 传入参数:" + strp);
                MenuApp(strp, sb);
                Km_Log.WriteLog("Z6.UnionPay_Reprint 传出参数:" + sb.ToString());
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    // As in the other methods, reply offset 14 holds the 19-character card number
                    // that is copied into CardNo.
                    _auo_param.CardNo = sb.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "重打印成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "重打印失败!";
                    returnState = -1;
                    return (returnState);
                }
                // The receipt file sits in the same library folder as in the other methods. It is
                // attached only when present.
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "重打印成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                string s = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //退货接口
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            string strp;
            string format1 = "";
            string format2 = "";
            string format3 = "";
            int returnState;
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }

            string printfile;//打印文件

            // The first dialog picks the kind of return. An empty Returns means the cashier
            // cancelled, and nothing is sent to the terminal.
            Km_UnionRetTypeSelect ruvRetTypeSelect = new Km_UnionRetTypeSelect();
            ruvRetTypeSelect.ShowDialog();
            if (ruvRetTypeSelect.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return (-1);
            }
            //撤销退货
            if (ruvRetTypeSelect.Returns == "撤消交易")
            {
                // The whole recall flow, including its own file check, runs on the same parameter
                // object, and its result is returned unchanged.
                return this.UnionPay_Recall(_auo_param);
            }
            // Int32.Parse runs outside the try block, so a non-numeric MobilePay throws to the
            // caller. Values below 2 skip the payway dialog, leaving format1 empty and selecting
            // the card code.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unionPayway = new Km_UnionPayway(_auo_param);
                unionPayway.ShowDialog();
                format1 = unionPayway.Returns;
            }
            // Only this exact dialog answer picks code "26" and opens the info dialog with "W1".
            // Any other answer, including an empty one, falls through to code "08".
            if (format1 == "微信支付宝(F2)") //微信
            {
                format2 = "26";
                Km_UnionPaywayInfo unionPaywayWso = new Km_UnionPaywayInfo("W1");
                unionPaywayWso.ShowDialog();
                format3 = unionPaywayWso.Returns;
                // An empty value from the info dialog means the cashier cancelled, and the method
                // returns before building a request.
                if (format3 == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return (-1);
                }
            }
            else
            {
                format2 = "08"; //退货
            }
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8);//收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8);//收银员号
            // Pads the extra field to exactly 35 characters; for the card path it becomes 35
            // blanks. A value longer than 35 makes the count negative, and the string constructor
            // then throws outside the try block.
            format3 = format3 + new string(' ', 35 - format3.Length);
            StringBuilder sb;
            string sMoney;
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sMoney = s_SaleMoney.ToString("000000000000");

            // Here the extra field sits at offset 130, after 35 blanks at offset 95:
            // 2+12+8+8+16+49+35+35+347 = 512. This keeps the total length equal to the other
            // requests.
            strp = format2 + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 35) + format3 + new string(' ', 347);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Return 传入参数:" + strp);
                MenuApp(strp, sb);
                Km_Log.WriteLog("Z6.UnionPay_Return 传出参数:" + sb.ToString());
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    // A successful return copies the card number from the reply, just as a sale
                    // does.
                    _auo_param.CardNo = sb.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "退货成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "退货失败!";
                    returnState = -1;
                    return (returnState);
                }
                // A missing receipt file does not fail the return; it only leaves PrintFile
                // untouched.
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "退货成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                string s = "UnionPay_Return 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //消费接口
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            string strp;
            string format1 = "";
            string format2 = "";
            string format3 = "";
            int returnState;
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            // Uses the same MobilePay gate as UnionPay_Return: values below 2 never show the
            // payway dialog and always send code "05".
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unionPayway = new Km_UnionPayway(_auo_param);
                unionPayway.ShowDialog();
                format1 = unionPayway.Returns;
            }
            // The mobile branch sends code "25" and asks the info dialog, created with "W", for
            // the 35-character extra field. A cancel there stops the sale before the terminal is
            // called.
            if (format1 == "微信支付宝(F2)") //微信
            {
                format2 = "25";
                Km_UnionPaywayInfo unionPaywayWso = new Km_UnionPaywayInfo("W");
                unionPaywayWso.ShowDialog();
                format3 = unionPaywayWso.Returns;
                if (format3 == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return (-1);
                }
            }
            else
            {
                format2 = "05"; //消费
            }
            string printfile;//打印文件
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8);//收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8);//收银员号
            // Same 35-character padding rule as in UnionPay_Return. On the card path, format3 is
            // empty, so the field is all blanks.
            format3 = format3 + new string(' ', 35 - format3.Length);
            StringBuilder sb;
            string sMoney;
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sMoney = s_SaleMoney.ToString("000000000000");

            // In a sale, the extra field directly follows the 49 zeros at offset 95:
            // 2+12+8+8+16+49+35+382 = 512 characters in total.
            strp = format2 + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + format3 + new string(' ', 382);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Sale 传入参数:" + strp);
                MenuApp(strp, sb);
                Km_Log.WriteLog("Z6.UnionPay_Sale 传出参数:" + sb.ToString());

                // The success test and the CardNo extraction match the other methods, so a reply
                // layout change must be made in all of them.
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = sb.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "消费成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "消费失败!";
                    returnState = -1;
                    return (returnState);
                }
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "消费成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                string s = "UnionPay_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //查询流水接口--微信支付宝
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            string strp;
            string format1 = "";
            string format2 = "";
            int returnState;
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway unionPayway = new Km_UnionPayway(_auo_param);
                unionPayway.ShowDialog();
                format1 = unionPayway.Returns;
            }
            // The mobile choice sends "27"; anything else, including skipping the dialog when
            // MobilePay is below 2, sends "ff".
            if (format1 == "微信支付宝(F2)") //微信
            {
                format2 = "27";
            }
            else
            {
                format2 = "ff";
            }
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8);//收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8);//收银员号
            StringBuilder sb;
            string sMoney;
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sMoney = s_SaleMoney.ToString("000000000000");

            strp = format2 + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 417);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Search_Sale 传入参数:" + strp);
                MenuApp(strp, sb);
                Km_Log.WriteLog("Z6.UnionPay_Search_Sale 传出参数:" + sb.ToString());
                // As elsewhere, "00" means success. On success the card number is read from offset
                // 14, and no extra input field is sent.
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = sb.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "查流水成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查流水失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "查流水失败!";
                    returnState = -1;
                    return (returnState);
                }
                // Unlike the other operations, this method never looks for the receipt file, so
                // PrintFile is not changed.
                _auo_param.msg = "查流水成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                string s = "UnionPay_Search_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //银联结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            int returnState;
            string strp = ""; //传入参数
            string printfile = ""; //打印文件
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8); //收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8); //收银员号
            StringBuilder sb;
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string sMoney = s_SaleMoney.ToString("000000000000");

            // Uses the fixed "ff" code with the same padding. The amount field is still filled
            // from SaleMoney.
            strp = "ff" + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 417);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Settle 传入参数:" + strp);
                MenuApp(strp, sb);

                Km_Log.WriteLog("Z6.UnionPay_Settle 传出参数:" + sb.ToString());
                // A successful settle does not touch CardNo. Only msg and, when the file exists,
                // PrintFile are updated.
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "结算失败!";
                    returnState = -1;
                    return (returnState);
                }
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "结算成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                string s = "UnionPay_Settle 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
        //银联签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string unionPath = @"c:\ricom\";
            _auo_param = auo_param;
            if (File.Exists(unionPath + "\\trans.dll") == false)
            {
                _auo_param.msg = "目录" + unionPath + "下不存在trans.dll文件！";
                return (-1);
            }
            int returnState;
            string strp = ""; //传入参数
            string printfile = ""; //打印文件
            string cashno = (_auo_param.CashNo + new string(' ', 8)).Substring(0, 8); //收银机号
            string operno = (_auo_param.OperNo + new string(' ', 8)).Substring(0, 8); //收银员号
            StringBuilder sb;
            int s_SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string sMoney = s_SaleMoney.ToString("000000000000");

            // Same request as in UnionPay_Settle, with the "ff" code and the same field widths, so
            // it is also 512 characters long.
            strp = "ff" + sMoney + cashno + operno + new string(' ', 16) + new string('0', 49) + new string(' ', 417);
            sb = new StringBuilder(800);
            try
            {
                Km_Log.WriteLog("Z6.UnionPay_Signin 传入参数:" + strp);
                MenuApp(strp, sb);

                Km_Log.WriteLog("Z6.UnionPay_Signin 传出参数:" + sb.ToString());
                // Signing in, like settling, leaves CardNo unchanged on success.
                if (sb.ToString().Substring(0, 2) == "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到成功");
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + sb.ToString().Substring(0, 2) + " 描述:" + sb.ToString().Substring(119, 32));
                    _auo_param.msg = "签到失败!";
                    returnState = -1;
                    return (returnState);
                }
                // A receipt printed by the terminal for the sign-in is passed on through PrintFile
                // only when the file is present.
                printfile = unionPath + "\\toprint.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
                _auo_param.msg = "签到成功!";
                returnState = 1;
            }
            catch (Exception e)
            {
                // Exceptions from the native call or from reading the reply end here with msg set
                // and -1 returned. The earlier file check returns -1 without throwing.
                string s = "UnionPay_Signin 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                returnState = -1;
            }
            return (returnState);
        }
    }
}

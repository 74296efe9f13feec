/*
 * Drives a payment terminal through two native entry points. Each operation packs its inputs into
 * a fixed-width text request and passes it, with an output buffer, to MenuApp, or to
 * MenuApp_RicomIcbcQr on the QR branch of sale and return. It then reads the reply text: a reply
 * whose trimmed text starts with "00" counts as success, and otherwise a 32-character slice of the
 * reply becomes the error message. Results go back through the caller's Km_UnionPayParm: msg
 * always, and PrintFile and CardNo on some successes. Each method returns 1 on success and -1 on
 * failure, cancellation or a caught exception.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// The overrides are independent and need no call order; the only shared state is _auo_param,
    /// which each method reassigns on entry.
    /// </summary>
    public class Km_UnionPayz4 : Km_UnionPayClass
    {
        /// <summary>
        /// Public descriptor string for this implementation; the part after the asterisk equals the
        /// class name.
        /// </summary>
        public static string UnionType = "Z4:瑞康银商通(安徽联社农信银平台)V1.0.3*Km_UnionPayz4";
        /// <summary>
        /// Holds the parameter object of the current call, so every output written through it lands
        /// on the object the caller passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Both imports take the request as an ANSI string and fill the StringBuilder with the
        /// reply; the QR entry point is in a separate library. The long return value is never read,
        /// so success is judged only from the reply text.
        /// </summary>
        [DllImport("trans.dll", EntryPoint = "MenuApp", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long MenuApp(string strin, StringBuilder strout);
        //微信支付宝
        [DllImport("transicbcqr.dll", EntryPoint = "MenuApp_RicomIcbcQr", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long MenuApp_RicomIcbcQr(string strin, StringBuilder strout);

         /// <summary>
        /// Pos查询余额方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Fixed folder where the reply ticket is looked for first; see the fallback further
            // down.
            string exepath = "c:\\ricom\\";
            string chdj, str_je, printpath;
            // The capacity sets the buffer handed to the native call. Failure parsing reads up to
            // character 151 (offset 119 plus 32), so a shorter reply makes Substring throw inside
            // the try and the method return -1.
            StringBuilder rechdj = new StringBuilder(200);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            // Amount in cents: a SaleMoney of 12.34 becomes 1234, which the twelve-digit format
            // turns into "000000001234". This runs before the try, so an overflow from
            // Convert.ToInt32 reaches the caller instead of becoming -1.
            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");

            // Bank-card request layout, 165 characters: code "06" (2), amount (12), cashier and
            // operator numbers each right-padded with spaces to 8, 16 spaces, zero-filled fields
            // of 12, 8, 15, 6, 6 and 2, then two 35-space fields. A CashNo or OperNo longer than 8
            // makes the padding count negative and throws before the try.
            chdj = "06" + str_je +
                 _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + 
                 _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                        new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                        new string('0', 15) + new string('0', 6) + new string('0', 6) +
                        new string('0', 2) + new string(' ', 35) + new string(' ', 35);
            try
            {
                // The full request is logged before the native call and the raw reply right after
                // it, so the log shows both sides of every exchange.
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Balance 传入参数:" + chdj, null);

                MenuApp(chdj, rechdj);

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Balance 传出参数:" + rechdj, null);
                // Trim removes leading spaces before the two-character status check; a reply
                // shorter than two characters throws and is caught below.
                if (rechdj.ToString().Trim().Substring(0, 2) == "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询余额成功!", null);
                }
                else
                {
                    // The error text is the 32 characters starting at offset 119 of the untrimmed
                    // reply, while the status check used the trimmed one.
                    _auo_param.msg = "查询余额失败:" + rechdj.ToString().Substring(119, 32);
                    Km_Log.WriteLog("UnionPay", "查询余额失败:" + rechdj.ToString().Substring(119, 32), null);
                    retn_int = -1;
                    return retn_int;
                }

                // c:\ricom\toprint.txt is preferred when it exists; otherwise the path in the
                // current working directory is used without checking that it exists. PrintFile
                // only records the path, and nothing in this class reads the file.
                if (File.Exists(exepath + "toprint.txt"))
                {
                    printpath = exepath + "toprint.txt";
                }
                else
                {
                    printpath = Environment.CurrentDirectory + "\\toprint.txt";
                }

                _auo_param.PrintFile = printpath;

                _auo_param.msg = "查询余额成功!";

                retn_int = 1;
            }
            catch (Exception es)
            {
                // Any exception inside the try ends here with -1 and a message prefixed "提示:",
                // including a reply too short for Substring.
                string eMsg = "UnionPay_Balance 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }

         /// <summary>
        /// Pos重打印方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string exepath = "c:\\ricom\\";
            string chdj, str_je, printpath;
            StringBuilder rechdj = new StringBuilder(200);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");
           
             // Same 165-character layout as the balance request, but with code "ff".
             // UnionPay_Search_Sale, UnionPay_Settle and UnionPay_Signin send this identical
             // string, so these four methods differ only in log text, messages and whether
             // PrintFile is set.
             chdj = "ff" + str_je +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + 
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                       new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                       new string('0', 15) + new string('0', 6) + new string('0', 6) +
                       new string('0', 2) + new string(' ', 35) + new string(' ', 35);
            try
            {
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Reprint 传入参数:" + chdj, null);

                MenuApp(chdj, rechdj);

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Reprint 传出参数:" + rechdj, null);
                if (rechdj.ToString().Trim().Substring(0, 2) == "00")
                {
                    // On success the slice at offset 119 is logged, but it is not placed in msg.
                    Km_Log.WriteLog("UnionPay", "重打印成功:" + rechdj.ToString().Substring(119, 32), null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + rechdj.ToString().Substring(119, 32), null);
                    _auo_param.msg = "重打印失败!" + rechdj.ToString().Substring(119, 32);
                    retn_int = -1;
                    return retn_int;
                }

                if (File.Exists(exepath + "toprint.txt"))
                {
                    printpath = exepath + "toprint.txt";
                }
                else
                {
                    printpath = Environment.CurrentDirectory + "\\toprint.txt";
                }

                _auo_param.PrintFile = printpath;

                _auo_param.msg = "重打印成功!";

                retn_int = 1;
            }
            catch (Exception es)
            {
                string eMsg = "UnionPay_Reprint 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }

        /// <summary>
        /// Pos退货方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string exepath = "c:\\ricom\\";
            string chdj;
            string wxtplx = "";
            string jylx;
            string refnum = "";
            string str_je, printpath;
            StringBuilder rechdj = new StringBuilder(200);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            //手机pos启用微信支付判断
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway x1 = new Km_UnionPayway(_auo_param);
                x1.ShowDialog();
                wxtplx = x1.Returns;
            }

            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");

            // Only the exact text "微信支付宝(F2)" returned by the dialog selects the QR route. Any
            // other value, including the initial empty string, falls through to the bank-card
            // return.
            if (wxtplx == "微信支付宝(F2)")
            {
                jylx = "29";//微信退货
                // The dialog is opened with "W1" here and with an empty string in UnionPay_Sale;
                // its Returns text becomes the reference written into the request.
                Km_UnionPaywayInfo x2 = new Km_UnionPaywayInfo("W1");
                x2.ShowDialog();
                refnum = x2.Returns;

                // An empty reference stops the method with -1 before any native call is made.
                if (refnum == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }
                // QR return layout, 194 characters: code "29", amount, the reference padded to 32,
                // 32 more spaces, cashier and operator padded to 8, then 16, 20 and 64 spaces. A
                // reference longer than 32 characters throws before the try.
                chdj = jylx + str_je + refnum + new string(' ', 32 - refnum.Length) +
                    new string(' ', 32) +
                     _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                     _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                    new string(' ', 16) + new string(' ', 20) + new string(' ', 64);
            }
            else
            {
                jylx = "07";//银行卡退货

                // refnum is still "" on this branch, so its slot in the last 35-character field is
                // all spaces, and the request equals the balance layout apart from code "07".
                chdj = jylx + str_je +
                     _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                     _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                    new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                    new string('0', 15) + new string('0', 6) + new string('0', 6) +
                    new string('0', 2) + new string(' ', 35) + refnum + new string(' ', 35 - refnum.Length);
            }

            try
            {
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Return 传入参数:" + chdj, null);
                // Request format and library must match: card requests go to MenuApp, QR requests
                // to MenuApp_RicomIcbcQr.
                if (wxtplx != "微信支付宝(F2)")
                {
                    MenuApp(chdj, rechdj);
                }
                else
                {
                    MenuApp_RicomIcbcQr(chdj, rechdj);
                }

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Return 传出参数:" + rechdj, null);
                if (rechdj.ToString().Trim().Substring(0, 2) == "00")
                {
                    // The card number is 19 characters taken from offset 14 of the trimmed reply.
                    // A reply shorter than 33 characters throws here, so the method returns -1
                    // even though the status was "00".
                    _auo_param.CardNo = rechdj.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "退货成功:" + rechdj.ToString(), null);
                }
                else
                {
                    // The error slice depends on the route: card replies carry it at offset 173
                    // and QR replies at offset 119, each 32 characters long.
                    if (wxtplx != "微信支付宝(F2)")
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败:" + rechdj.ToString().Substring(173, 32), null);
                        _auo_param.msg = "退货失败!" + rechdj.ToString().Substring(173, 32);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败:" + rechdj.ToString().Substring(119, 32), null);
                        _auo_param.msg = "退货失败!" + rechdj.ToString().Substring(119, 32);
                    }
                    retn_int = -1;
                    return retn_int;
                }

                if (File.Exists(exepath + "toprint.txt"))
                {
                    printpath = exepath + "toprint.txt";
                }
                else
                {
                    printpath = Environment.CurrentDirectory + "\\toprint.txt";
                }

                _auo_param.PrintFile = printpath;

                _auo_param.msg = "退货成功!";

                retn_int = 1;
            }
            catch (Exception es)
            {
                string eMsg = "UnionPay_Return 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }

         /// <summary>
        /// Pos消费方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string exepath = "c:\\ricom\\";
            string chdj;
            string wxtplx = "";
            string jylx;
            string refnum = "";
            string str_je, printpath;
            // This buffer is larger than in most methods here, because a card failure reads up to
            // character 205 of the reply (offset 173 plus 32).
            StringBuilder rechdj = new StringBuilder(300);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");
            
             //手机pos启用微信支付判断
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway x1 = new Km_UnionPayway(_auo_param);
                x1.ShowDialog();
                wxtplx = x1.Returns;
            }

            if (wxtplx == "微信支付宝(F2)")
            {
                jylx = "27";//微信消费
                Km_UnionPaywayInfo x2 = new Km_UnionPaywayInfo("");
                x2.ShowDialog();
                refnum = x2.Returns;

                // Leaving the reference dialog empty cancels the sale with -1, and the native
                // library is never called.
                if (refnum == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
                // QR sale layout, also 194 characters: code "27", amount, two 32-space fields,
                // cashier and operator padded to 8, 16 spaces, the reference padded to 20, then 64
                // spaces. Unlike the QR return, the reference sits in the 20-character field, so
                // anything over 20 characters throws before the try.
                chdj = jylx + str_je + new string(' ', 32) + new string(' ', 32) 
                        + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) 
                        + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) 
                        + new string(' ', 16) + refnum + new string(' ', 20 - refnum.Length) + new string(' ', 64);
            }
            else
            {
                jylx = "05";//银行卡消费

                // Card sale uses code "05". refnum is empty on this branch, so both 35-character
                // fields at the end are blank, and the request is the balance layout with a
                // different code.
                chdj = jylx + str_je + 
                    _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                     _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                    new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                    new string('0', 15) + new string('0', 6) + new string('0', 6) +
                    new string('0', 2) + refnum + new string(' ', 35 - refnum.Length) + new string(' ', 35);
            }

            try
            {
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Sale 传入参数:" + chdj, null);
                if (wxtplx != "微信支付宝(F2)")
                {
                    MenuApp(chdj, rechdj);
                }
                else
                {
                    MenuApp_RicomIcbcQr(chdj, rechdj);
                }

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Sale 传出参数:" + rechdj, null);
                if (rechdj.ToString().Trim().Substring(0, 2) == "00")
                {  
                    // Same extraction as in the return: 19 characters from offset 14 of the
                    // trimmed reply, for card and QR replies alike.
                    _auo_param.CardNo = rechdj.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "银联消费成功", null);
                }
                else
                {
                    if (wxtplx != "微信支付宝(F2)")
                    {
                        // Card failures take the message from offset 173 and QR failures from
                        // offset 119, matching the return method.
                        Km_Log.WriteLog("UnionPay", "银联消费失败:" + rechdj.ToString().Substring(173, 32), null);
                        _auo_param.msg = "银联消费失败!" + rechdj.ToString().Substring(173, 32);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "银联消费失败:" + rechdj.ToString().Substring(119, 32), null);
                        _auo_param.msg = "银联消费失败!" + rechdj.ToString().Substring(119, 32);
                    }
                    retn_int = -1;
                    return retn_int;
                }

                if (File.Exists(exepath + "toprint.txt"))
                {
                    printpath = exepath + "toprint.txt";
                }
                else
                {
                    printpath = Environment.CurrentDirectory + "\\toprint.txt";
                }

                _auo_param.PrintFile = printpath;

                _auo_param.msg = "银联消费成功!";

                retn_int = 1;
            }
            catch (Exception es)
            {
                string eMsg = "UnionPay_Sale 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }

         /// <summary>
        /// Pos查流水方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string exepath = "c:\\ricom\\";
            string chdj, str_je, printpath;
            StringBuilder rechdj = new StringBuilder(300);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");

            chdj = "ff" + str_je +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                      new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                      new string('0', 15) + new string('0', 6) + new string('0', 6) +
                      new string('0', 2) + new string(' ', 35) + new string(' ', 35);
            try
            {
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Search_Sale 传入参数:" + chdj, null);

                MenuApp(chdj, rechdj);

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Search_Sale 传出参数:" + rechdj, null);
                // Failure is tested first here and returns early; the success path simply falls
                // through.
                if (rechdj.ToString().Trim().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "Search_Sale失败:" + rechdj.ToString().Substring(119, 32), null);
                    // The 32-character message slice at offset 119 is appended to msg as well as
                    // logged.
                    _auo_param.msg = "查流水失败!" + rechdj.ToString().Substring(119, 32);
                    retn_int = -1;
                    return retn_int;
                }

                if (File.Exists(exepath + "toprint.txt"))
                {
                    printpath = exepath + "toprint.txt";
                }
                else
                {
                    printpath = Environment.CurrentDirectory + "\\toprint.txt";
                }

                _auo_param.PrintFile = printpath;

                _auo_param.msg = "查流水成功!";

                retn_int = 1;
            }
            catch (Exception es)
            {
                string eMsg = "UnionPay_Search_Sale 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }

        /// <summary>
        /// Pos结算方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string exepath = "c:\\ricom\\";
            string chdj, str_je, printpath;
            StringBuilder rechdj = new StringBuilder(200);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");

            chdj = "ff" + str_je +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                       new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                       new string('0', 15) + new string('0', 6) + new string('0', 6) +
                       new string('0', 2) + new string(' ', 35) + new string(' ', 35);
            try
            {
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Settle 传入参数:" + chdj, null);

                MenuApp(chdj, rechdj);

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Settle 传出参数:" + rechdj, null);
                // Same request and failure handling as the search method; on success the ticket
                // path is recorded just as after a sale.
                if (rechdj.ToString().Trim().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "UnionPay_Settle失败:" + rechdj.ToString().Substring(119, 32), null);
                    _auo_param.msg = "结算失败!" + rechdj.ToString().Substring(119, 32);
                    retn_int = -1;
                    return retn_int;
                }

                if (File.Exists(exepath + "toprint.txt"))
                {
                    printpath = exepath + "toprint.txt";
                }
                else
                {
                    printpath = Environment.CurrentDirectory + "\\toprint.txt";
                }

                _auo_param.PrintFile = printpath;

                _auo_param.msg = "结算成功!";
                retn_int = 1;
            }
            catch (Exception es)
            {
                string eMsg = "UnionPay_Settle 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }

        /// <summary>
        /// Pos签到方法
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in sets no print path, so PrintFile keeps whatever value the caller's object
            // already had.
            string chdj, str_je;
            StringBuilder rechdj = new StringBuilder(200);
            _auo_param = auo_param;
            int retn_int;
            int je1;

            je1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            str_je = je1.ToString("000000000000");

            // The amount is formatted into this request even though sign-in has no sale value; a
            // zero SaleMoney gives twelve zeros.
            chdj = "ff" + str_je +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) +
                       new string(' ', 16) + new string('0', 12) + new string('0', 8) +
                       new string('0', 15) + new string('0', 6) + new string('0', 6) +
                       new string('0', 2) + new string(' ', 35) + new string(' ', 35);
            try
            {
                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Signin 传入参数:" + chdj, null);

                MenuApp(chdj, rechdj);

                Km_Log.WriteLog("UnionPay", "z4.UnionPay_Signin 传出参数:" + rechdj, null);
                // A non-"00" reply sets the message from offset 119 and returns -1; otherwise only
                // the success message is set.
                if (rechdj.ToString().Trim().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + rechdj.ToString().Substring(119, 32), null);
                    _auo_param.msg = "签到失败!" + rechdj.ToString().Substring(119, 32);
                    retn_int = -1;
                    return retn_int;
                }
                _auo_param.msg = "签到成功!";

                retn_int = 1;
            }
            catch (Exception es)
            {
                string eMsg = "UnionPay_Signin 异常：" + es.Message.ToString();
                Km_Log.WriteLog("UnionPay", eMsg, null);
                _auo_param.msg = "提示:" + eMsg;
                retn_int = -1;
            }
            return retn_int;
        }
    }
}

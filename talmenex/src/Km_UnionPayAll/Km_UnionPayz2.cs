/*
 * Drives a card payment terminal through the native MenuApp entry point in trans.dll for balance
 * query, reprint, refund, sale, transaction lookup, settlement and sign-in. Each operation stores
 * its parameter object in _auo_param and converts the amount to cents. It builds a fixed-width
 * 165-character request whose first two characters select the operation, passes it to MenuApp, and
 * reads the reply written into a 200-character StringBuilder. A reply whose trimmed text starts
 * with "00" counts as success; otherwise the 32 characters at offset 119 become the error text.
 * Results go back through the parameter object's msg, PrintFile and CardNo, and each method
 * returns 1 on success or -1 on failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override here shares one request layout and one reply check; _auo_param is overwritten
    /// at the start of each call, so it only ever refers to the parameter object of the most recent
    /// operation.
    /// </summary>
    public class Km_UnionPayz2 : Km_UnionPayClass
    {
        /// <summary>
        /// MenuApp方法
        /// </summary>
        /// <param name="strin"></param>
        /// <param name="strout"></param>
        /// <returns></returns>
        [DllImport("trans.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "MenuApp")]
        public extern static long MenuApp(string strin, StringBuilder strout);

        //定义成员变量
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 初始化信息
        /// </summary>
        public static string UnionType = "Z2:瑞康银商通(安徽联社农信银平台)*Km_UnionPayz2";

        /// <summary>
        /// 银联查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Preferred location of the receipt file; on success the method checks here first and
            // otherwise falls back to the working directory.
            string Ldir = "c:\\ricom\\";
            string sendchar, temp, printfile;
            // The 200-character capacity sizes the buffer the native call writes its reply into;
            // the offsets read below reach up to character 151, so they fit inside it.
            StringBuilder returnstring = new StringBuilder(200);

            // Everything after this line reads and writes through the shared field, so the results
            // land in whichever parameter object was passed to this call.
            _auo_param = auo_param;

            int iTemp = 0;
            // Amount in cents: a SaleMoney of 12.34 gives 1234, and the format below zero-pads it
            // to twelve digits, 000000001234. A value too large for Int32 throws here, outside the
            // try. iTemp is later reused as the return status.
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // After the two-character code the request is twelve amount digits, then CashNo and
            // OperNo each space-padded to 8, then 16 spaces, then zero runs of 12, 8, 15, 6, 6 and
            // 2, then two 35-space fields: 2+12+8+8+16+12+8+15+6+6+2+35+35 = 165 characters.
            temp = iTemp.ToString("000000000000"); //消费金额
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = "06" + temp + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + new string(' ', 35) + new string(' ', 35);
            // Only the native call and reply parsing are guarded. The request above is built
            // before the try, so a null CashNo or OperNo, or one longer than 8 characters (a
            // negative count for new string), throws straight to the caller.
            try
            {
                //说明
                //传入sendchar
                //strout返回
                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.uf_balance传入参数:" + sendchar + "****传出参数:" + returnstring, null);
                // The reply is trimmed before its first two characters are compared. A reply
                // shorter than two characters after trimming makes Substring throw, and the catch
                // turns that into -1.
                if (returnstring.ToString().Trim().Substring(0, 2) == "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询余额成功!", null);
                }
                else
                {
                    // The failure text comes from the untrimmed reply, which must therefore be at
                    // least 151 characters long. A shorter reply throws here, and the catch
                    // message replaces this one.
                    _auo_param.msg = "查询余额失败:" + returnstring.ToString().Substring(119, 32);
                    Km_Log.WriteLog("UnionPay", "查询余额失败:" + returnstring.ToString().Substring(119, 32), null);
                    iTemp = -1;
                    return iTemp;
                }
                // Only the c:\ricom\ location is tested; the working-directory path is recorded
                // without checking that the file exists there.
                if (File.Exists(Ldir + "toprint.txt") == true)
                {
                    printfile = Ldir + "toprint.txt";
                }
                else
                {
                    printfile = Environment.CurrentDirectory + "\\toprint.txt";
                }
                // PrintFile and msg are set only on this success path; after a failure PrintFile
                // keeps whatever value it already had.
                _auo_param.PrintFile = printfile;
                _auo_param.msg = "查询余额成功!";
                iTemp = 1;
            }
            catch (Exception e)
            {
                // Exceptions from MenuApp, from logging or from slicing the reply all end here.
                // The method name prefixes the logged text, and 提示: prefixes msg.
                string returnMessage = "UnionPay_Balance 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            return iTemp;
        }

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            string Ldir = "c:\\ricom\\";
            string sendchar, temp, printfile;
            StringBuilder returnstring = new StringBuilder(200);

            _auo_param = auo_param;

            int iTemp = 0;
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The request matches the one built by UnionPay_Balance except for the leading code.
            temp = iTemp.ToString("000000000000"); //消费金额
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = "ff" + temp + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + new string(' ', 35) + new string(' ', 35);
            try
            {
                //说明
                //传入sendchar
                //strout返回
                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.UnionPay_Reprint传入参数:" + sendchar + "****传出参数:" + returnstring, null);

                // Unlike UnionPay_Balance, the success log also slices offset 119. A successful
                // but shorter reply therefore still ends in the catch and returns -1, even though
                // MenuApp has already run.
                if (returnstring.ToString().Trim().Substring(0, 2) == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功:" + returnstring.ToString().Substring(119, 32), null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + returnstring.ToString().Substring(119, 32), null);
                    _auo_param.msg = "重打印失败!" + returnstring.ToString().Substring(119, 32);
                    iTemp = -1;
                    return iTemp;
                }
                // Same receipt lookup as the other printing operations.
                if (File.Exists(Ldir + "toprint.txt") == true)
                {
                    printfile = Ldir + "toprint.txt";
                }
                else
                {
                    printfile = Environment.CurrentDirectory + "\\toprint.txt";
                }
                _auo_param.PrintFile = printfile;
                _auo_param.msg = "重打印成功!";
                iTemp = 1;
            }
            catch (Exception e)
            {
                string returnMessage = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            return iTemp;

        }

        /// <summary>
        /// 银联退货功能
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string Ldir = "c:\\ricom\\";
            string sendchar;
            string temp = "";
            string touse = "";
            string payway = "";
            string money;
            string printfile;
            StringBuilder returnstring = new StringBuilder(200);

            // MobilePay is parsed with int.Parse outside the try, so a null or non-numeric value
            // throws to the caller. Only a value of 2 or more shows the Km_UnionPayway dialog;
            // otherwise payway stays empty and the card request code is used.
            _auo_param = auo_param;
            //前台选择微信支付宝
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // The dialog receives the same parameter object, and its Returns text decides the
                // request code below.
                Km_UnionPayway frm_uon = new Km_UnionPayway(_auo_param);
                frm_uon.ShowDialog();
                payway = frm_uon.Returns;
            }
            // Only the exact text 微信支付宝(F2) selects code 26 and the extra entry dialog; any other
            // choice, including an empty one, falls through to code 07.
            if (payway == "微信支付宝(F2)")
            {
                touse = "26";
                // The entry dialog is created with W1 here and with W in UnionPay_Sale. Its
                // Returns text is placed into the second 35-character field of the request.
                Km_UnionPaywayInfo frm_info = new Km_UnionPaywayInfo("W1");
                frm_info.ShowDialog();
                temp = frm_info.Returns; //短信或二维码支付

                // An empty entry ends the operation before MenuApp is called and returns -1 with a
                // cancel message. An entry longer than 35 characters makes the padding below throw
                // outside the try.
                if (temp == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }
            }
            else
            {
                touse = "07";
            }

            int iTemp = 0;
            // The amount is computed only after the dialogs, so cancelling never reaches this
            // conversion.
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            money = iTemp.ToString("000000000000"); //消费金额
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = touse + money + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + new string(' ', 35) + temp + new string(' ', 35 - temp.Length);
            // Unlike the sale request, the entry text fills the last 35-character field, while the
            // first stays all spaces.
            try
            {
                //说明
                //传入sendchar
                //strout返回
                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.UnionPay_Return传入参数:" + sendchar + "****传出参数:" + returnstring, null);
                if (returnstring.ToString().Trim().Substring(0, 2) == "00")
                {
                    // CardNo is the 19 characters at offset 14 of the trimmed reply, while the
                    // failure text uses offset 119 of the untrimmed reply. Leading spaces in a
                    // reply would shift one relative to the other.
                    _auo_param.CardNo = returnstring.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "退货成功:" + returnstring.ToString(), null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + returnstring.ToString().Substring(119, 32), null);
                    _auo_param.msg = "退货失败!" + returnstring.ToString().Substring(119, 32);
                    iTemp = -1;
                    return iTemp;
                }
                // Receipt lookup runs only after a successful refund.
                if (File.Exists(Ldir + "toprint.txt") == true)
                {
                    printfile = Ldir + "toprint.txt";
                }
                else
                {
                    printfile = Environment.CurrentDirectory + "\\toprint.txt";
                }
                _auo_param.PrintFile = printfile;
                _auo_param.msg = "退货成功!";
                // Status 1 is set last, so any exception thrown above leaves the catch's -1.
                iTemp = 1;
            }
            catch (Exception e)
            {
                string returnMessage = "UnionPay_Return 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            return iTemp;
        }

        /// <summary>
        /// 银联销售功能
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string Ldir = "c:\\ricom\\";
            string sendchar;
            string temp = "";
            string touse = "";
            string payway = "";
            string money;
            string printfile;
            StringBuilder returnstring = new StringBuilder(200);

            _auo_param = auo_param;

            int iTemp = 0;
            // Here the amount is converted before the payway dialogs, so a SaleMoney too large for
            // Int32 throws before any dialog appears.
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            money = iTemp.ToString("000000000000"); //消费金额

            //前台选择微信支付宝
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // Same dialog flow as UnionPay_Return, except that the F2 choice selects code 25
                // and the entry dialog is created with W; the fallback code is 05.
                Km_UnionPayway frm_uon = new Km_UnionPayway(_auo_param);
                frm_uon.ShowDialog();
                payway = frm_uon.Returns;
            }
            if (payway == "微信支付宝(F2)")
            {
                touse = "25";
                Km_UnionPaywayInfo frm_info = new Km_UnionPaywayInfo("W");
                frm_info.ShowDialog();
                temp = frm_info.Returns; //短信或二维码支付

                // Cancelling returns -1 without calling MenuApp; the message set here is the same
                // text UnionPay_Return uses.
                if (temp == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }
            }
            else
            {
                touse = "05";
            }
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = touse + money + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + temp + new string(' ', 35 - temp.Length) + new string(' ', 35);
            // In the sale request the entry text fills the first 35-character field, and the
            // second is all spaces.
            try
            {
                //说明
                //传入sendchar
                //strout返回

                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.UnionPay_Sale 传入参数:" + sendchar + "****传出参数:" + returnstring, null);
                if (returnstring.ToString().Trim().Substring(0, 2) == "00")
                {
                    // Same CardNo slice as in UnionPay_Return, taken from the trimmed reply.
                    _auo_param.CardNo = returnstring.ToString().Trim().Substring(14, 19);
                    Km_Log.WriteLog("UnionPay", "银联消费成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联消费失败:" + returnstring.ToString().Substring(119, 32), null);
                    _auo_param.msg = "银联消费失败!" + returnstring.ToString().Substring(119, 32);
                    iTemp = -1;
                    return iTemp;
                }

                // Receipt lookup runs only after a successful sale.
                if (File.Exists(Ldir + "toprint.txt") == true)
                {
                    printfile = Ldir + "toprint.txt";
                }
                else
                {
                    printfile = Environment.CurrentDirectory + "\\toprint.txt";
                }
                _auo_param.PrintFile = printfile;
                _auo_param.msg = "银联消费成功!";
                iTemp = 1;
            }
            catch (Exception e)
            {
                string returnMessage = "UnionPay_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            // Returns 1 on success and -1 on a declined reply, an exception, or a cancelled entry
            // dialog.
            return iTemp;
        }

        /// <summary>
        /// 银联自动查流水
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {

            string Ldir = "c:\\ricom\\";
            string sendchar, temp, printfile;
            StringBuilder returnstring = new StringBuilder(200);

            _auo_param = auo_param;

            int iTemp = 0;
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The request built below is identical, character for character, to the ones from
            // UnionPay_Reprint, UnionPay_Settle and UnionPay_Signin for the same amount, CashNo
            // and OperNo; only the log labels and messages differ.
            temp = iTemp.ToString("000000000000"); //消费金额
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = "ff" + temp + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + new string(' ', 35) + new string(' ', 35);
            try
            {
                //说明
                //传入sendchar
                //strout返回
                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.UnionPay_Search_Sale 传入参数:" + sendchar + "****传出参数:" + returnstring, null);

                // Success is detected only by the absence of failure. Unlike reprint, a successful
                // reply here is not sliced, so it needs only two characters.
                if (returnstring.ToString().Trim().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "Search_Sale失败:" + returnstring.ToString().Substring(119, 32), null);
                    _auo_param.msg = "查流水失败!" + returnstring.ToString().Substring(119, 32);
                    iTemp = -1;
                    return iTemp;
                }
                // Same receipt lookup as the other printing operations.
                if (File.Exists(Ldir + "toprint.txt") == true)
                {
                    printfile = Ldir + "toprint.txt";
                }
                else
                {
                    printfile = Environment.CurrentDirectory + "\\toprint.txt";
                }
                _auo_param.PrintFile = printfile;
                _auo_param.msg = "查流水成功!";
                iTemp = 1;
            }
            catch (Exception e)
            {
                string returnMessage = "UnionPay_Search_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            return iTemp;
        }

        /// <summary>
        /// 银联结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string Ldir = "c:\\ricom\\";
            string sendchar, temp, printfile;
            StringBuilder returnstring = new StringBuilder(200);
            // The parameter object is captured before the amount conversion, so a conversion error
            // still leaves _auo_param pointing at this call's object.
            _auo_param = auo_param;

            int iTemp = 0;
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            temp = iTemp.ToString("000000000000"); //消费金额
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = "ff" + temp + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + new string(' ', 35) + new string(' ', 35);
            try
            {
                //说明
                //传入sendchar
                //strout返回
                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.UnionPay_Settle 传入参数:" + sendchar + "****传出参数:" + returnstring, null);

                // A failure reply must be at least 151 characters long, or the slice throws and
                // the catch sets the msg instead.
                if (returnstring.ToString().Trim().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "UnionPay_Settle失败:" + returnstring.ToString().Substring(119, 32), null);
                    _auo_param.msg = "结算失败!" + returnstring.ToString().Substring(119, 32);
                    iTemp = -1;
                    return iTemp;
                }
                if (File.Exists(Ldir + "toprint.txt") == true)
                {
                    printfile = Ldir + "toprint.txt";
                }
                else
                {
                    printfile = Environment.CurrentDirectory + "\\toprint.txt";
                }
                // The receipt path is returned for settlement in the same way as for a sale.
                _auo_param.PrintFile = printfile;
                _auo_param.msg = "结算成功!";
                iTemp = 1;
            }
            catch (Exception e)
            {
                string returnMessage = "UnionPay_Settle 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            return iTemp;

        }

        /// <summary>
        /// 银联签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in uses no receipt path; on success only msg and the return status change.
            string sendchar, temp;
            StringBuilder returnstring = new StringBuilder(200);

            _auo_param = auo_param;

            int iTemp = 0;
            iTemp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            temp = iTemp.ToString("000000000000"); //消费金额
            // 状态 + 电脑号 + 操作员号 + 保留域 + 金额 + 商户编号 + 终端号 + 柜台号 + 备用域 + 备用域
            sendchar = "ff" + temp + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + new string(' ', 16) + new string('0', 12)
                + new string('0', 8) + new string('0', 15) + new string('0', 6) + new string('0', 6) + new string('0', 2)
                + new string(' ', 35) + new string(' ', 35);
            try
            {
                //说明
                //传入sendchar
                //strout返回
                MenuApp(sendchar, returnstring);

                //记录日志
                Km_Log.WriteLog("UnionPay", "z2.UnionPay_Signin 传入参数:" + sendchar + "****传出参数:" + returnstring, null);
                // Same check as settlement: only the two-character status is compared, and the
                // 32-character text is read only on failure.
                if (returnstring.ToString().Trim().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + returnstring.ToString().Substring(119, 32), null);
                    _auo_param.msg = "签到失败!" + returnstring.ToString().Substring(119, 32);
                    iTemp = -1;
                    return iTemp;
                }
                // Unlike the other operations, success does not touch PrintFile, so any earlier
                // value remains in the parameter object.
                _auo_param.msg = "签到成功!";
                iTemp = 1;
            }
            catch (Exception e)
            {
                string returnMessage = "UnionPay_Signin 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnMessage, null);
                _auo_param.msg = "提示:" + returnMessage;
                iTemp = -1;
            }
            // Returns 1 after a reply starting with "00", and -1 otherwise or after any exception
            // inside the try.
            return iTemp;
        }
    }
}

/*
 * Drives a card-payment terminal through the CARDPAY export of sPosdll.dll, with one
 * Km_UnionPayClass override per transaction type: balance query, void, reprint of the last or a
 * chosen receipt, refund, sale, settlement and sign-in. Each operation stores the caller's
 * Km_UnionPayParm in _auo_param and builds a fixed-width request. The request starts with a
 * three-character command and ends with the zero-padded cashier and operator numbers. It is passed
 * to CARDPAY with a StringBuilder of capacity 1024. A reply starting with "00" counts as success;
 * otherwise characters 2 to 41 become msg. Every operation returns 1 or -1, and callers read msg,
 * CardNo and PrintFile back from the same parameter object.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 杭州创识农行银联
    /// </summary>
    public class Km_UnionPayr : Km_UnionPayClass
    {
        //杭州创识农行银联
        public static string UnionType = "R:杭州创识农行*Km_UnionPayr";

        //定义全局变量
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// ANSI strings with StdCall; the DLL writes its reply into strout, and the StringBuilder's
        /// 1024 capacity sets the buffer it is given. If the DLL cannot be loaded the call throws,
        /// and each method's catch turns that into -1.
        /// </summary>
        [DllImport("sPosdll.dll", EntryPoint = "CARDPAY", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CARDPAY(string strin, StringBuilder strout);

        /// <summary>
        /// Sends B01 with 30 spaces as an empty data field, so the request is 3 + 30 + 10 + 6 = 49
        /// characters. Success is judged only by the reply code, and nothing else from the reply is
        /// copied back.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            str_in = "B01" + new string(' ', 30);
            // Left-pads CashNo with zeros to 10 characters, e.g. "12" becomes "0000000012"; OperNo
            // is padded the same way to 6. A CashNo longer than 10 gives a negative count, so new
            // string throws before the try block and the exception reaches the caller.
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Balance传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Balance返回参数：" + str_out, null);
                // A reply shorter than 2 characters makes Substring throw, which the catch below
                // reports as -1.
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    // Needs at least 42 reply characters; with a shorter failure reply this
                    // throws, and the exception text replaces the terminal's message.
                    strMsg = "查询余额失败:" + str_out.ToString().Substring(2,40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
            }
            catch (Exception exp)
            {
                // Covers the DLL call and every Substring on the reply, so any of them failing
                // ends as -1 with msg prefixed by "提示:".
                strMsg = "UnionPay_Balance 返回查询余额数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "查询余额成功!", null);
            return 1;
        }

        /// <summary>
        /// Two modal dialogs collect the original serial number and then the amount before anything
        /// is sent. Leaving either one empty returns -1 without calling the terminal.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            string id;
            string money;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            // RetType is set only while the serial-number dialog is open and is cleared as soon as
            // it closes, whether or not the user cancelled.
            _auo_param.RetType = "撤消交易";

            Km_UnionRetMemoBankForm auo_form = new Km_UnionRetMemoBankForm(_auo_param);

            auo_form.ShowDialog();
            _auo_param.RetType = "";
            if (auo_form.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            id = auo_form.OrgSerialNo;
            // The form is given this instance, and the amount is then read from the inherited
            // is_money; an empty value is treated as cancellation.
            Km_UnionMoneyForm mymoneyBox = new Km_UnionMoneyForm(this);
            mymoneyBox.ShowDialog();
            money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            //撤销
            str_in = "V01";//交易命令
            str_in += Convert.ToInt32(Convert.ToDouble(money) * 100).ToString("000000000000");
            // The serial number is inserted exactly as the dialog returned it, with no padding, so
            // the request length follows its length.
            str_in += id + new string(' ', 12);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Recall传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Recall返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "撤销失败:" + str_out.ToString().Substring(2, 40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
                else
                {
                    // Takes the card number as the 19 characters from position 57, so a success
                    // reply must be at least 76 characters long. A shorter one throws, and the
                    // method returns -1 despite the "00" code.
                    _auo_param.CardNo = str_out.ToString().Substring(57, 19);
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Recall 返回撤消数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "撤销成功!", null);
            
            //处理回执文件
            string strFile = _auo_param.AppDir + @"\toprint.txt";
            if (File.Exists(strFile)==false)
            {Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在!", null);}
            _auo_param.PrintFile = strFile;
            return 1;
        }

        /// <summary>
        /// Reprints without asking for a serial number. It uses P01 with the same 49-character
        /// blank layout as the balance query and, on success, hands back the same toprint.txt path.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            str_in = "P01" + new string(' ', 30);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Reprint传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Reprint返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "重打印失败:" + str_out.ToString().Substring(2,40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Reprint 返回重打印数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "重打印成功!", null);

            //处理回执文件
            string strFile = _auo_param.AppDir + @"\toprint.txt";
            if (File.Exists(strFile) == false)
            { Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在!", null); }
            _auo_param.PrintFile = strFile;
            return 1;
        }

        /// <summary>
        /// Reprints a chosen receipt: the dialog's serial number follows P02 and 12 spaces, then 12
        /// more spaces. With a 6-character serial the request is 49 characters like the others.
        /// Cancelling the dialog sets the same msg text as the void flow.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            string id;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm auo_form = new Km_UnionRetMemoBankForm(_auo_param);

            auo_form.ShowDialog();
            _auo_param.RetType = "";
            if (auo_form.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            id = auo_form.OrgSerialNo;

            str_in = "P02" + new string(' ', 12);
            str_in += id + new string(' ', 12);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Reprint_Anyone传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Reprint_Anyone返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "重打印失败:" + str_out.ToString().Substring(2, 40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Reprint 返回重打印数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "重打印成功!", null);

            //处理回执文件
            string strFile = _auo_param.AppDir + @"\toprint.txt";
            if (File.Exists(strFile) == false)
            { Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在!", null); }
            _auo_param.PrintFile = strFile;
            return 1;
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            string r_orgdate = "";
            string r_orgtrace = "";
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            str_in = "R01";//交易命令
            str_in += Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
            // r_orgdate and r_orgtrace are both empty here, so this segment is 12 + 4 + 2 = 18
            // spaces, the same filler width that follows the sale amount.
            str_in += r_orgdate + new string(' ', 12 - r_orgdate.Length) + r_orgtrace + new string(' ', 4 - r_orgdate.Length) + new string(' ', 2);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Return传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Return返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "退货失败:" + str_out.ToString().Substring(2, 40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
                else
                {
                    // Reads the same 19-character card number at position 57 as the sale and void
                    // replies.
                    _auo_param.CardNo = str_out.ToString().Substring(57, 19);
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Return 返回退货数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "退货成功!", null);

            //处理回执文件
            string strFile = _auo_param.AppDir + @"\toprint.txt";
            if (File.Exists(strFile) == false)
            { Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在!", null); }
            _auo_param.PrintFile = strFile;

            return 1;
        }

        /// <summary>
        /// Builds S01, a 12-digit cents amount and 18 blanks, then the cashier and operator fields,
        /// 49 characters in all; e.g. 25.5 gives "000000002550". Convert.ToInt32 rounds rather than
        /// truncates, so a product such as 28.9999 still becomes 29.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            str_in = "S01";
            str_in += Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 18);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Sale传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Sale返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "消费失败:" + str_out.ToString().Substring(2,40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    // Only the sale failure path shows a message box, and only when Debug is
                    // exactly "YES".
                    if (_auo_param.Debug == "YES")
                    {
                        MessageBox.Show(strMsg, "提示");
                    }
                    _auo_param.msg = strMsg;
                    return -1;
                }
                else
                {
                    _auo_param.CardNo = str_out.ToString().Substring(57, 19);
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Sale 返回消费数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "消费成功!", null);

            //处理回执文件
            string strFile = _auo_param.AppDir + @"\toprint.txt";
            if (File.Exists(strFile) == false)
            { Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在!", null); }
            _auo_param.PrintFile = strFile;
            // Only the sale calls the inherited UnionPay_Delay, with 2000, after PrintFile is set
            // and before returning success.
            UnionPay_Delay(2000);
            
            return 1;
        }

        /// <summary>
        /// Settles with ST1 and the blank 30-character data field. On success it hands back the
        /// toprint.txt path, like the reprint.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            str_in = "ST1" + new string(' ', 30);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Settle传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Settle返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "结算失败:" + str_out.ToString().Substring(2, 40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Settle 返回结算数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "结算成功!", null);

            //处理回执文件
            string strFile = _auo_param.AppDir + @"\toprint.txt";
            if (File.Exists(strFile) == false)
            { Km_Log.WriteLog("UnionPay", "打印文件" + strFile + "不存在!", null); }
            _auo_param.PrintFile = strFile;
            return 1;
        }

        /// <summary>
        /// Signs in with X01 and the same blank layout. Like the balance query, it reads only the
        /// reply code and sets no print file.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string str_in;
            string strMsg;
            StringBuilder str_out = new StringBuilder(1024);
            _auo_param = auo_param;
            str_in = "X01" + new string(' ', 30);
            str_in += new string('0', 10 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            str_in += new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            Km_Log.WriteLog("UnionPay", "r.UnionPay_Signin传入参数：" + str_in, null);
            try
            {
                CARDPAY(str_in, str_out);
                Km_Log.WriteLog("UnionPay", "r.UnionPay_Signin返回参数：" + str_out, null);
                if (str_out.ToString().Substring(0, 2) != "00")
                {
                    strMsg = "签到失败:" + str_out.ToString().Substring(2, 40).Trim();
                    Km_Log.WriteLog("UnionPay", strMsg, null);
                    _auo_param.msg = strMsg;
                    return -1;
                }
            }
            catch (Exception exp)
            {
                strMsg = "UnionPay_Signin 返回签到数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg, null);
                _auo_param.msg = "提示:" + strMsg;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "签到成功!", null);
            return 1;
        }
    }
}

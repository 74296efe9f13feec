/*
 * Drives a native card-payment library for the POS. Each public override checks that C:\gmc and
 * its posinf.dll exist, builds one fixed-width request string, passes it to the native bankall
 * entry point, and reads fixed offsets out of the reply. Every method first stores its argument in
 * _auo_param and reports through it. It sets msg whenever it returns, and on success it sets
 * CardNo, SaleMoney and PrintFile as the operation allows. It returns 1 for success and -1 for
 * failure or cancel. The void, return and reprint flows first show dialogs to collect the original
 * transaction's details, and stop when those come back empty.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;	
namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaym : Km_UnionPayClass
    {
        public static string UnionType = "M:银联商务(哈尔滨)*Km_UnionPayzm";
        //创建动态库的接口实例
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// The library is bound by absolute path with ANSI strings, so both StringBuilders are
        /// marshalled as char buffers that the native code can write into. The library is loaded on
        /// the first call, which is why each method checks that the file exists beforehand.
        /// </summary>
        [DllImport("C:\\gmc\\posinf.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "bankall")]
        static extern int bankall(StringBuilder inputData, StringBuilder outputData);
        /// <summary>
        /// Balance inquiry. It sends transaction code "03" with a zero amount and all three
        /// trailing fields blank, then reads back the card number and balance.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            // Without the directory or the DLL, the method returns -1 with an install hint in msg
            // instead of reaching bankall.
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            // This check gives a specific message rather than the load failure that the first
            // bankall call would otherwise raise.
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            string amount = "000000000000";
            // The request layout is: CashNo padded to 8, OperNo padded to 8, a 2-char code, a
            // 12-digit amount, fields of 8, 12 and 6 chars, then "000", for 59 chars in all. A
            // CashNo or OperNo longer than 8 makes the space count negative, and the String
            // constructor throws. That happens outside the try, so the exception reaches the
            // caller and msg is not set.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "03" + amount + new String(' ', 8) + new String(' ', 12) + new String(' ', 6) + "000");
            // Capacity 124 sets the size of the buffer the native code writes the reply into.
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                // The int result of bankall is ignored. Success is judged only from the first two
                // characters of the reply.
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回：" + outputData.ToString(), null);
                // Any status other than "00" is a failure. If the reply is shorter than the
                // offsets read below, Substring throws, and the catch turns that into msg and -1.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    // Characters 48 to 87 of the reply carry the text appended to the failure
                    // message. They are read only on this failure path.
                    _auo_param.msg = "查余失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // The reply amount is 12 digits in cents: "000000012345" parses to 12345, which
                // becomes 123.45. A non-numeric field throws FormatException, which the catch
                // handles.
                _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(36, 12)) / 100;
                Km_Log.WriteLog("UnionPay", "查余成功!", null);
                _auo_param.msg = "查余成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str, null);
                // Only this method shows a message box, and only when the shared payment settings
                // have Debug set to "YES".
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + str, "提示");
                }
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// Void of an earlier sale, sent as transaction code "01". The original serial number comes
        /// from Km_UnionRetMemoBankForm and the amount from Km_UnionMoneyForm, in that order.
        /// Cancelling either dialog returns -1 before anything is sent.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set only while the dialog is open and is cleared right after it closes,
            // so it is empty again whether or not the user cancels.
            _auo_param.RetType = "撤消交易";
            String OrgSerialNo;
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form is treated as cancel.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            OrgSerialNo = frm.OrgSerialNo;

            String is_money;
            Km_UnionMoneyForm frm2 = new Km_UnionMoneyForm(this);
        
            frm2.ShowDialog();
            // The amount form passes its result back through this provider's is_money, not through the
            // form itself. An empty string means the cashier cancelled.
            is_money = this.is_money;
            if ( is_money == "" )
            {
                _auo_param.msg = "取消银联卡撤消交易操作!";
                return -1;
            }

            // Convert.ToInt32 rounds to the nearest integer rather than truncating. For 0.29, the
            // product 0.29 * 100 is 28.999999999999996, which rounds to 29 and formats as
            // "000000000029". A non-numeric is_money throws here, outside the try, so it reaches
            // the caller.
            int is_amount = Convert.ToInt32(Convert.ToDouble(is_money) * 100);
            String  amount = is_amount.ToString("000000000000");
            // The original serial goes into the 6-char slot, padded with spaces. The 8- and
            // 12-char slots stay blank. A serial longer than 6 characters throws before the try.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "01" + amount + new String(' ', 8) + new String(' ', 12) + OrgSerialNo + new String(' ', 6 - OrgSerialNo.Length) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数:" + outputData.ToString(), null);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易成功!", null);
                // These offsets are the same card number and amount positions as in the sale
                // reply, and here they are written to CardNo.
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // The amount is read back into SaleMoney, so it holds the amount the terminal
                // reports, not the one typed into the dialog.
                _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(36, 12)) / 100;
                _auo_param.msg = "撤销交易成功!";
                //打印消息
                string str;
                str = Unionpaydll + "\\receipt.txt";
                // A missing receipt file replaces the success text in msg, but the method still
                // sets PrintFile to the path and returns 1.
                if (!File.Exists(str))
                {
                    _auo_param.msg = "打印文件" + str + "不存在!";
                }
                _auo_param.PrintFile = str;
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// Receipt reprint, sent as transaction code "04" with a zero amount. Only the original
        /// serial is asked for. On success CardNo and PrintFile are set, and SaleMoney is left
        /// unchanged.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            _auo_param.RetType = "重打印";
            String OrgSerialNo;
            String amount;
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            OrgSerialNo = frm.OrgSerialNo;

            amount = "000000000000";
            // Unlike the void request, the serial here is right-padded with '0' characters, not
            // spaces. For example, "123" is sent as "123000".
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "04" + amount + new String(' ', 8) + new String(' ', 12) + OrgSerialNo + new String('0', 6 - OrgSerialNo.Length) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString(), null);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                _auo_param.msg = "重打印成功！";
                string str;
                str = Unionpaydll + "\\receipt.txt";
                // As in the other flows, a missing receipt.txt changes only msg, and the result
                // stays 1.
                if (!File.Exists(str))
                {
                    _auo_param.msg = "打印文件" + str + "不存在!";
                }
                _auo_param.PrintFile = str;
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// Refund, sent as transaction code "02". The dialog supplies both the original serial and
        /// the authorisation id, and the amount form supplies the refund amount.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            _auo_param.RetType = "退货交易";
            String OrgSerialNo, OrgAuthId, is_money;
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            // OrgSerialNo and OrgAuthId are both used as padding lengths below, so a null value or
            // an over-long value throws before the try.
            OrgSerialNo = frm.OrgSerialNo;
            OrgAuthId = frm.OrgAuthId;
            Km_UnionMoneyForm frm2 = new Km_UnionMoneyForm(this);
            frm2.ShowDialog();
            is_money = this.is_money;
            if (is_money == "" )
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            int is_amount = Convert.ToInt32(Convert.ToDouble(is_money) * 100);
            String amount = is_amount.ToString("000000000000");
            // The field order differs from the void request. OrgAuthId fills the 8-char slot right
            // after the amount, OrgSerialNo fills the 12-char slot, and the 6-char slot is left
            // blank.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "02" + amount + OrgAuthId + new String(' ', 8 - OrgAuthId.Length) + OrgSerialNo + new String(' ', 12 - OrgSerialNo.Length) + new String(' ', 6) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString(), null);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!", null);
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(36, 12)) / 100;
                _auo_param.msg = "退货成功！";
                //打印消息
                string str;
                str = Unionpaydll + "\\receipt.txt";
                if (!File.Exists(str))
                {
                    _auo_param.msg = "打印文件" + str + "不存在!";
                }
                _auo_param.PrintFile = str;
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// Card sale, sent as transaction code "00". The amount comes from the SaleMoney already on
        /// the argument, and no dialog is shown.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Same rounding as in the void flow: a SaleMoney of 12.34 becomes 1234 and is sent as
            // "000000001234".
            string amount = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The 26 spaces fill the 8-, 12- and 6-char slots in one run, which keeps the request
            // at 59 characters.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "00" + amount + new String(' ', 26) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString(), null);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "消费成功!", null);
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // On success, SaleMoney is overwritten with the amount in the reply.
                _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(36, 12)) / 100;
                _auo_param.msg = "消费成功!";
                //打印消息
                string str;
                str = Unionpaydll + "\\receipt.txt";
                if (!File.Exists(str))
                {
                    _auo_param.msg = "打印文件" + str + "不存在!";
                }
                _auo_param.PrintFile = str;
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// Settlement, sent as transaction code "06". The code and a zero amount are written as one
        /// literal of 14 characters, followed by the 26 blank characters and "000".
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "06000000000000" + new String(' ', 26) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString(), null);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算成功!", null);
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // Card number and amount are read from the same reply offsets as a sale and copied
                // onto the argument.
                _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(36, 12)) / 100;
                _auo_param.msg = "结算成功!";
                //打印消息
                string str;
                str = Unionpaydll + "\\receipt.txt";
                if (!File.Exists(str))
                {
                    _auo_param.msg = "打印文件" + str + "不存在!";
                }
                // PrintFile is set even when the existence check above failed.
                _auo_param.PrintFile = str;
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// Sign-in, sent as transaction code "05". It builds the amount from SaleMoney like a sale
        /// and reads only the status from the reply, leaving CardNo, SaleMoney and PrintFile
        /// unchanged.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            string Unionpaydll = "c:\\gmc";
            misc_param = auo_param;
            _auo_param = misc_param;
            if (!Directory.Exists(Unionpaydll))
            {
                _auo_param.msg = "请先在" + Unionpaydll + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Unionpaydll + "\\posinf.dll"))
            {
                _auo_param.msg = Unionpaydll + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // A SaleMoney beyond the int range makes Convert.ToInt32 throw OverflowException here,
            // before the try.
            string amount = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "05" + amount + new String(' ', 26) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString(), null);
                // Failure handling matches the other methods: a status other than "00" returns -1,
                // with characters 48 to 87 of the reply appended to msg.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到成功!", null);
                _auo_param.msg = "签到成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
    }
}

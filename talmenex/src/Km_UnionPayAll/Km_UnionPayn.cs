/*
 * Drives a card terminal through the CreditTransABC entry point of softpos.dll for balance, void,
 * reprint, sale, settlement and sign-in. Each override stores the caller's parameter object in
 * _auo_param and builds a fixed-width request that starts with the space-padded till and operator
 * numbers. It then calls the library, waits, and judges the outcome only from the first two reply
 * characters, where "00" means success. Results go back by changing that same object: msg holds
 * the cashier text, CardNo and SaleMoney are parsed from the reply where an operation reads them,
 * and PrintFile names the receipt file. Every method returns 1 or -1. Only the void path prompts
 * the cashier, through two modal forms: the original transaction first, then the amount.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Adapter for the provider whose library is softpos.dll. It uses a shorter layout: a 5-char
    /// till, a 6-char operator, and an 86-char reply buffer. There is no pre-check of the install.
    /// </summary>
    public class Km_UnionPayn : Km_UnionPayClass
    {
        /// <summary>
        /// This uses the same layout as the other providers' UnionType strings, and here the part
        /// after the asterisk is this class's own name.
        /// </summary>
        public static string UnionType = "N:杭州百富银联*Km_UnionPayn";
        //创建动态库的接口实例
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// There is no directory here, so the library is resolved through the normal Windows DLL
        /// search order.
        /// </summary>
        [DllImport("softpos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreditTransABC")]
        static extern int CreditTransABC(StringBuilder strin, StringBuilder strout);
        /// <summary>
        /// On success this only writes a log line and returns 1, so msg, CardNo and SaleMoney stay
        /// as the caller set them.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            misc_param = auo_param;
            _auo_param = misc_param;
            // Balance, reprint, settle and sign-in all send this same zero-filled tail after the
            // till and operator. Only the reply distinguishes them.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 5 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "0000000000000000000              ");
            // 86 is the capacity given to the native side to write the reply into. Every offset
            // read later in this class must fall inside what it writes.
            StringBuilder outputData = new StringBuilder(86);
            try
            {
                // The int returned here is not read, so the outcome comes only from the reply
                // text. A reply shorter than two characters makes Substring throw, and the catch
                // turns that into -1.
                CreditTransABC(inputData, outputData);
                // Every call here waits 200 before the reply is read.
                UnionPay_Delay(200);
                // Only the two-character response code is checked and reported. No provider
                // message text is extracted.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余额失败:" + outputData.ToString().Substring(0, 2), null);
                    _auo_param.msg = "查余额失败!" + outputData.ToString().Substring(0, 2);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string str = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "查余额成功:" + outputData.ToString().Substring(0, 2), null);
            return 1;
        }
        /// <summary>
        /// The void flow runs the original-transaction form, then the amount form, then one native
        /// call. Cancelling either form returns -1 before anything is sent.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            Km_UnionPayParm misc_param;
            misc_param = auo_param;
            _auo_param = misc_param;
            _auo_param.RetType = "撤消交易";
            String OrgSerialNo, is_money;
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(_auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // An OrgSerialNo longer than 6, a CashNo longer than 5 or an OperNo longer than 6
            // gives a negative padding count when the request is built below. That throws outside
            // the try, so it reaches the caller instead of becoming -1.
            OrgSerialNo = frm.OrgSerialNo;
            Km_UnionMoneyForm frm2 = new Km_UnionMoneyForm(this);
            
            frm2.ShowDialog();
            is_money = this.is_money;
            if ( is_money == "" )
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            // Convert.ToInt32 rounds to the nearest value instead of truncating, which matters
            // because yuan times 100 is inexact in double. For example, 0.29 * 100 is just under
            // 29, yet it still becomes 29 and then "000000000029". Text that is not a number
            // throws here, outside the try.
            int is_amount = Convert.ToInt32(Convert.ToDouble(is_money) * 100);
            String amount = is_amount.ToString("000000000000");
            // Void is marked by "D" before the 12-digit cent amount. The original serial is
            // left-padded with '0' to 6 characters, so "123" becomes "000123".
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 5 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length)
                                                + "D" + amount + new String('0', 6 - OrgSerialNo.Length) + OrgSerialNo);
            StringBuilder outputData = new StringBuilder(86);
            // The request is logged before the call, as in sale, settle and sign-in. Balance and
            // reprint do not log it.
            Km_Log.WriteLog("UnionPay", "传入参数：" + inputData.ToString(), null);
            try
            {
                CreditTransABC(inputData, outputData);
                UnionPay_Delay(200);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败:" + outputData.ToString().Substring(0, 2), null);
                    _auo_param.msg = "撤销失败!" + outputData.ToString().Substring(0, 2);
                    return -1;
                }
                else
                {
                    // Substring(22, 12) needs at least 34 characters in the reply. A shorter reply
                    // throws and is reported through the catch as an error.
                    _auo_param.CardNo = outputData.ToString().Substring(2,21);
                    // The 12 digits from offset 22 are cents, so "000000001250" gives 12.5.
                    _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(22, 12)) / 100;
                    Km_Log.WriteLog("UnionPay", "撤销卡号：" + _auo_param.CardNo + "--撤销金额：" + _auo_param.SaleMoney.ToString(), null);
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            //处理打印
            string toprintpath;
            // The receipt is read from a fixed path on drive D. A missing file only sets msg, and
            // the call still returns 1.
            toprintpath = "D:\\gmc\\toprint.txt";
            // The receipt check and the PrintFile assignment run only after the try has completed,
            // because every failure path above has already returned.
            if (!File.Exists(toprintpath))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + toprintpath + "不存在!", null);
                _auo_param.msg = "打印文件" + toprintpath + "不存在!";
            }
            _auo_param.PrintFile = toprintpath;
            Km_Log.WriteLog("UnionPay", "撤销成功:" + outputData.ToString().Substring(0, 2), null);
            return 1;
        }

        /// <summary>
        /// No dialog asks which transaction to reprint. The request carries only the till, the
        /// operator and the common tail, and on success nothing beyond the response code is read
        /// from the reply.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 5 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + "0000000000000000000              ");
            StringBuilder outputData = new StringBuilder(86);
            try
            {
                CreditTransABC(inputData, outputData);
                UnionPay_Delay(200);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + outputData.ToString().Substring(0, 2), null);
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(0, 2);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string str = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            //处理打印
            string toprintpath;
            toprintpath = "D:\\gmc\\toprint.txt";
            if (!File.Exists(toprintpath))
            {
                Km_Log.WriteLog("UnionPay","打印文件" + toprintpath + "不存在!", null);
                _auo_param.msg = "打印文件" + toprintpath + "不存在!";
            }
            // PrintFile is set whether or not the file exists. A missing file is reported only
            // through msg, and the call still returns 1.
            _auo_param.PrintFile = toprintpath;
            Km_Log.WriteLog("UnionPay", "重打印成功:" + outputData.ToString().Substring(0, 2), null);
            return 1;
        }

        /// <summary>
        /// The amount comes from SaleMoney in yuan, not from a form. On success, CardNo and
        /// SaleMoney are overwritten with the values in the terminal's reply.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string inputstr_1 = _auo_param.CashNo + new String(' ', 5 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length);
            // An amount above int.MaxValue cents, which is 21474836.47 yuan, makes Convert.ToInt32
            // throw OverflowException here, outside the try.
            int i_amount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The sale request is the till and operator, then the 12-digit cent amount, then six
            // zeros and 14 spaces. For example, 8.50 is sent as "000000000850".
            StringBuilder inputData = new StringBuilder(inputstr_1 +  i_amount.ToString("000000000000") + "000000              ");
            StringBuilder outputData = new StringBuilder(86);
            Km_Log.WriteLog("UnionPay", "传入参数：" + inputData.ToString(), null);
            try
            {
                CreditTransABC(inputData, outputData);
                UnionPay_Delay(200);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + outputData.ToString().Substring(0, 2), null);
                    _auo_param.msg = "消费失败!" + outputData.ToString().Substring(0, 2);
                    return -1;
                }
                else
                {
                    // CardNo takes the 21 characters from offset 2. SaleMoney is replaced just
                    // after, so the caller sees the amount the reply carries rather than the
                    // amount that was sent.
                    _auo_param.CardNo = outputData.ToString().Substring(2, 21);
                    _auo_param.SaleMoney = System.Convert.ToDouble(outputData.ToString().Substring(22, 12)) / 100;
                    Km_Log.WriteLog("UnionPay", "消费卡号：" + _auo_param.CardNo + "--消费金额：" + _auo_param.SaleMoney.ToString(), null);
                }
                
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            //处理打印
            string toprintpath;
            toprintpath = "D:\\gmc\\toprint.txt";
            if (!File.Exists(toprintpath))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + toprintpath + "不存在!", null);
                _auo_param.msg = "打印文件" + toprintpath + "不存在!";
            }
            _auo_param.PrintFile = toprintpath;
            Km_Log.WriteLog("UnionPay", "消费成功:" + outputData.ToString().Substring(0, 2), null);
            return 1;
        }
        /// <summary>
        /// Settlement reads nothing from the reply except the response code. On success msg stays
        /// unchanged unless the receipt file is missing.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 5 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + "0000000000000000000              ");
            StringBuilder outputData = new StringBuilder(86);
            Km_Log.WriteLog("UnionPay", "传入参数：" + inputData.ToString(), null);
            try
            {
                CreditTransABC(inputData, outputData);
                UnionPay_Delay(200);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + outputData.ToString().Substring(0, 2), null);
                    _auo_param.msg = "结算失败!" + outputData.ToString().Substring(0, 2);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                string str = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            //处理打印
            string toprintpath;
            toprintpath = "D:\\gmc\\toprint.txt";
            if (!File.Exists(toprintpath))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + toprintpath + "不存在!", null);
                _auo_param.msg = "打印文件" + toprintpath + "不存在!";
            }
            _auo_param.PrintFile = toprintpath;
            Km_Log.WriteLog("UnionPay", "结算成功:" + outputData.ToString().Substring(0, 2), null);
            return 1;
        }
        /// <summary>
        /// Sign-in stores the 21 reply characters from offset 2 in CardNo. It sets no PrintFile,
        /// and on success it sets no msg.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new String(' ', 5 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + "0000000000000000000              ");
            StringBuilder outputData = new StringBuilder(86);
            Km_Log.WriteLog("UnionPay", "传入参数：" + inputData.ToString(), null);
            try
            {
                CreditTransABC(inputData, outputData);
                UnionPay_Delay(200);
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + outputData.ToString().Substring(0, 2), null);
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(0, 2);
                    return -1;
                }
                else
                {
                    _auo_param.CardNo = outputData.ToString().Substring(2, 21);
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "结算成功:" + outputData.ToString().Substring(0, 2), null);
            return 1;
        }
    }
}

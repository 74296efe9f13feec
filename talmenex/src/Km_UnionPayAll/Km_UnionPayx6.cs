/*
 * Drives a card terminal through the native CardTrans entry point of sldll.dll. Each override of
 * Km_UnionPayClass builds one fixed-width, space-padded text command, passes it with a
 * 369-character output buffer, logs the return code, command and reply, and treats a reply that
 * begins with "000000" as success. Every method first stores the caller's Km_UnionPayParm in
 * _auo_param and reports through that object's msg field, returning 1 on success and -1 otherwise.
 * Recall, return, sale and query may first open dialog forms, using RetType to tell each form
 * which operation it serves. Successful sale, recall, return, settlement and sign-in also require
 * bank\receipt.txt under the current directory and pass its path back in PrintFile.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{   
    /// <summary>
    /// 中国银联X6终端类
    /// </summary>
    public class Km_UnionPayx6:Km_UnionPayClass  
    {
        /// <summary>
        /// The text after the '*' is this class's own name.
        /// </summary>
        public static string UnionType = "X6:新利MISPOS接口_v2.33*Km_UnionPayx6";
        /// <summary>
        /// Parameter object of the call in progress; every public method assigns it on entry, so
        /// msg, PrintFile and RetType changes land on the object the caller passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 银联刷卡器动态库函数定义
        /// </summary>
        /// <param name="instr">输入</param>
        /// <param name="outstr">输出</param>
        /// <returns></returns>
        [DllImport("sldll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CardTrans(string instr, StringBuilder outstr);

        /// <summary>
        /// 查余
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The library check uses a relative path, so File.Exists resolves it against the
            // process's current directory; failing it returns before any dialog opens or the
            // terminal is called.
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sUnionCmd;
            // NewPayOrderNo(0) comes from the base class; 46 spaces are appended to it and the
            // block goes right after the one-character type flag, so the total command length
            // depends on what it returns.
            string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            // Balance query: function code "03" and a twelve-digit zero amount, then blanks for
            // the 6-character trace slot and the two 10-character cashier and operator slots.
            sUnionCmd = "03" + "000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            // Every command here shares this tail: 15, 6 and 8 blank characters, the type flag,
            // the order number block, then 37 and 104 blanks and the later fixed blanks. Leaving
            // out the order number block, a command is always 326 characters (2 + 12 + 6 + 10 + 10
            // + 15 + 6 + 8 + 1 + 37 + 104 + 2 + 15 + 6 + 3 + 20 + 30 + 15 + 6 + 6 + 12).
            sUnionCmd += new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
            sUnionCmd += new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            sUnionCmd += new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            int rt;
            // 9 * 41 = 369 characters of capacity for the reply that CardTrans writes. Each method
            // reads only the first six reply characters and logs the rest.
            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                 // rt is only written to the log; success is judged from the reply text alone.
                 rt = CardTrans(sUnionCmd, sOut);
                 Km_Log.WriteLog("UnionPay", rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                // A reply that is non-empty but shorter than six characters makes Substring throw
                // ArgumentOutOfRangeException, which the catch turns into -1 with the exception
                // text in msg. No balance figure is read back; only the status prefix matters.
                if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                {
                    
                    _auo_param.msg = "查余成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the native call or from reading the reply ends here. It is
                // logged, and its message is returned in msg behind the "提示:" prefix.
                string str = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",  str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sCashNo,sSaleMoney,sOperNo,sTraceNo;
            string sUnionCmd;
            int rt;
            // RetType is set only while the dialog is open and cleared right after, so the form
            // can tell which operation it serves without the value staying on the parameter
            // object.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm ret = new Km_UnionRetMemoBankForm(_auo_param);
            ret.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns is how the form signals cancellation; the terminal is not called.
            if (ret.Returns == ""){
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // The amount to reverse comes from a second dialog that is given this instance.
            // Afterwards the amount is read from the inherited is_money field, and an empty value
            // counts as cancellation.
            Km_UnionMoneyForm moneyForm = new Km_UnionMoneyForm(this);
            moneyForm.ShowDialog();
            sSaleMoney = is_money;
            if(sSaleMoney==""){
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            // The original trace number goes into the command right-aligned in the 6-character
            // slot.
            sTraceNo = (new string(' ', 6) + ret.OrgSerialNo).Substring((new string(' ', 6) + ret.OrgSerialNo).Length - 6, 6);

            // Turns the decimal amount text into hundredths. For "12.34" the product is 1234.0 or
            // within rounding error of it, Convert.ToInt32 rounds to 1234, and the next line
            // formats "000000001234". Non-numeric text throws here, before the try block, so the
            // exception leaves the method instead of becoming -1.
            int i_money = Convert.ToInt32(Convert.ToDouble(sSaleMoney) * 100);
            sSaleMoney = i_money.ToString("000000000000");
            string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            // Right-aligns into 10 characters by putting 10 spaces in front and keeping the last
            // 10. "12" becomes eight spaces then "12", a null value becomes all spaces, and
            // "ABCDEFGHIJKL" keeps only its rightmost "CDEFGHIJKL".
            sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // Recall uses function code "02" and carries the original trace number in the
            // 6-character slot that the other commands leave blank.
            sUnionCmd = "02" + sSaleMoney + sTraceNo + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
            sUnionCmd += new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            sUnionCmd += new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                rt = CardTrans(sUnionCmd, sOut);
                Km_Log.WriteLog("UnionPay", rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                // The receipt file is checked only after the terminal has reported success, so a
                // missing file returns -1 even though the terminal has already accepted the
                // reversal.
                if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                {
                    // Built from Environment.CurrentDirectory, so the path follows the working
                    // directory at the time of the call.
                    string unionFile = Environment.CurrentDirectory + @"\bank\receipt.txt";
                    if (!File.Exists(unionFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + unionFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + unionFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = unionFile;
                    _auo_param.msg = "撤销成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤消交易失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sSaleMoney;
            string sCashNo;
            string sOperNo;
            string sUnionCmd;
            string sOrgSerialNo = new string(' ', 15);
            string sOrgAuthId = new string(' ', 8);
            int rt;
            string sTransFlag = "";
            string sOrgTxnDate, sOrgTxnTime, sOrgTransFlag;
            string select = "";
            string sTransType = "H";
            sTransFlag = "09";
            // int.Parse throws on non-numeric MobilePay text; this happens before the try block,
            // so the exception reaches the caller. A value of 2 or more opens the channel dialog.
            if (int.Parse(_auo_param.MobilePay) >= 2) //收到微信支付宝消费
            {
                _auo_param.RetType = "退货";
                Km_UnionPayway myway = new Km_UnionPayway(_auo_param);
                myway.ShowDialog();
                select = myway.Returns;
                _auo_param.RetType = "";
            }

            // The mobile option sets function code "43" and skips the original-transaction form,
            // so the 15- and 8-character fields keep the blanks set above. Every other result,
            // including an empty one, goes through the bank-card form.
            if (select == "微信支付宝(F2)")
            {
                sTransFlag = "43";
            }
            else
            {
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_15/原交易日期_8/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                // Cancelling this form returns -1 before the amount or command is built.
                if (ret.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }
                // The reference is right-aligned into 15 characters and OrgAuthId into 8 with the
                // same pad-and-keep-last method; longer input loses its leftmost characters.
                sOrgSerialNo = (new string(' ', 15) + ret.OrgSerialNo).Substring((new string(' ', 15) + ret.OrgSerialNo).Length - 15, 15);
                sOrgAuthId = (new string(' ', 8) + ret.OrgAuthId).Substring((new string(' ', 8) + ret.OrgAuthId).Length - 8, 8);
            }
            sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // The refund amount comes from SaleMoney on the parameter object, not from a dialog.
            // Bad amount text throws before the try block, as it does in the other methods.
            int i_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            sSaleMoney = i_money.ToString("000000000000");
                string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
                // These three fields are emptied and then padded, so they always go into the
                // command as 6, 15 and 6 spaces.
                sOrgTxnDate = "";
                sOrgTxnTime = "";
                sOrgTransFlag = "";

                sOrgTxnDate = (new string(' ', 6) + sOrgTxnDate).Substring((new string(' ', 6) + sOrgTxnDate).Length - 6, 6);
                sOrgTxnTime = (new string(' ', 15) + sOrgTxnTime).Substring((new string(' ', 15) + sOrgTxnTime).Length - 15, 15);
                sOrgTransFlag = (new string(' ', 6) + sOrgTransFlag).Substring((new string(' ', 6) + sOrgTransFlag).Length - 6, 6);
                // Return layout: the blank date fills the 6-character slot after the amount, the
                // original reference fills the 15-character slot, and OrgAuthId fills the
                // 8-character slot. The blank time and flag fields take the 15- and 6-character
                // positions in the next two lines.
                sUnionCmd = sTransFlag + sSaleMoney + sOrgTxnDate + sCashNo + sOperNo + sOrgSerialNo + new string(' ', 6) + sOrgAuthId + sTransType + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
                sUnionCmd += new string(' ', 2) + sOrgTxnTime + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
                sUnionCmd += sOrgTransFlag + new string(' ', 6) + new string(' ', 12);

            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                rt = CardTrans(sUnionCmd, sOut);
                Km_Log.WriteLog("UnionPay",  rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                {
                    string unionFile = Environment.CurrentDirectory + @"\bank\receipt.txt";
                    if (!File.Exists(unionFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + unionFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + unionFile + "不存在!";
                        return -1;
                    }
                    // auo_param and _auo_param are the same object here, because the field was
                    // assigned from the argument on entry.
                    auo_param.PrintFile = unionFile;
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",  str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sSaleMoney;
            string sCashNo;
            string sOperNo;
            string sUnionCmd;
            int  rt;
            string select = "";
            string sTransFlag = "01";
            string sTranstype = "H";
            sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            int i_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            sSaleMoney = i_money.ToString("000000000000");
            string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            // The channel dialog's caption picks the function code and switches the type flag to
            // "U". Any other result, including an empty one from a cancelled dialog, leaves a
            // bank-card sale with "01" and "H".
            if (int.Parse(_auo_param.MobilePay) >= 2) //收到微信支付宝消费
            {
                _auo_param.RetType = "消费";
                Km_UnionPayway myway = new Km_UnionPayway(_auo_param);
                myway.ShowDialog();
                select = myway.Returns;
                _auo_param.RetType = "";
            }

            if (select == "微信(F2)")
            {
                 sTransFlag = "42";
                 sTranstype = "U";
                
            }
            else if (select == "银联二维码(F3)")
            {
                sTransFlag = "46";
                sTranstype = "U";
            }
            else if (select == "支付宝(F4)")
            {
                sTransFlag = "41";
                sTranstype = "U";
            }
            // Sale layout: function code, twelve-digit amount, a blank 6-character slot, then the
            // right-aligned cashier and operator numbers. The type flag chosen above sits just
            // before the order number block.
            sUnionCmd = sTransFlag + sSaleMoney + new string(' ', 6) + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + sTranstype + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
            sUnionCmd += new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            sUnionCmd += new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                rt = CardTrans(sUnionCmd,sOut);
                Km_Log.WriteLog("UnionPay", rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                {
                    string unionFile = Environment.CurrentDirectory + @"\bank\receipt.txt";
                    if (!File.Exists(unionFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + unionFile + "不存在!", null);
                        _auo_param.msg = "打印文件" + unionFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = unionFile;
                    _auo_param.msg = "消费成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",  str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 查询中国银联交易流水
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
             string sUnionCmd="";
             int rt;
             string select="";
            // With no channel choice the query uses function code "15"; the two scan options
            // replace it with "48" or "63". The amount is twelve zeros and the cashier and
            // operator slots stay blank.
            string sTransFlag = "15";
            string sSaleMoney = "000000000000";
            string sTranstype = "H";
            if (int.Parse(_auo_param.MobilePay) >= 2) //收到微信支付宝消费
            {
                _auo_param.RetType = "查询流水";
                Km_UnionPayway myway = new Km_UnionPayway(_auo_param);
                myway.ShowDialog();
                select = myway.Returns;
                _auo_param.RetType = "";
            }
            if (select == "末笔扫码支付查询(F1)")
            {
                sTransFlag = "48";
            }
            else if (select == "末笔扫码退货查询(F2)")
            {
                sTransFlag = "63";
            }
            string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            sUnionCmd = sTransFlag + sSaleMoney + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            sUnionCmd += new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + sTranstype + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
            sUnionCmd += new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            sUnionCmd += new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                    rt = CardTrans(sUnionCmd,sOut);
                    Km_Log.WriteLog("UnionPay", rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                    // As with the balance query, success only sets a message: no receipt file is
                    // required and nothing from the reply is copied back.
                    if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                    {
                        _auo_param.msg = "查询交易成功!";
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "查询交易失败!";
                        return -1;
                    }
            }
            catch (Exception  ex)
            {
                
                string str = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",  str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sSaleMoney,sCashNo,sOperNo;
            sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string sUnionCmd;
            int rt;
            // Settlement sends the SaleMoney amount with function code "14". The conversion sits
            // before the try block, so unparsable amount text escapes as an exception.
            int i_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            sSaleMoney = i_money.ToString("000000000000");
            string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);

            sUnionCmd = "14" + sSaleMoney + new string(' ', 6) + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
            sUnionCmd += new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            sUnionCmd += new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                    rt = CardTrans(sUnionCmd,sOut);
                    Km_Log.WriteLog("UnionPay", rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                    if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                    {
                        string unionFile = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        if (!File.Exists(unionFile))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + unionFile + "不存在!", null);
                            _auo_param.msg = "打印文件" + unionFile + "不存在!";
                            return -1;
                        }
                        _auo_param.PrintFile = unionFile;
                        _auo_param.msg = "结算成功!";
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "结算失败!";
                        return -1;
                    }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",  str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string sUnionCmd;
            int rt;
            string sCashNo, sOperNo;
            sCashNo = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            sOperNo = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string sPayOrderNo = NewPayOrderNo(0) + new string(' ', 46);
            // Sign-in joins the function code "35" and a twelve-digit zero amount into one
            // literal; the cashier and operator numbers are still sent right-aligned.
            sUnionCmd = "35000000000000" + new string(' ', 6) + sCashNo + sOperNo + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + sPayOrderNo + new string(' ', 37) + new string(' ', 104);
            sUnionCmd += new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            sUnionCmd += new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            StringBuilder sOut = new StringBuilder(9 * 41);
            try
            {
                    rt = CardTrans(sUnionCmd,sOut);

                    Km_Log.WriteLog("UnionPay", rt.ToString() + "**" + sUnionCmd + "**" + sOut, null);
                    if (sOut.ToString() != string.Empty && sOut.ToString().Substring(0, 6) == "000000")
                    {
                        string unionFile = Environment.CurrentDirectory + @"\bank\receipt.txt";
                        if (!File.Exists(unionFile))
                        {
                            Km_Log.WriteLog("UnionPay", "打印文件" + unionFile + "不存在!", null);
                            _auo_param.msg = "打印文件" + unionFile + "不存在!";
                            return -1;
                        }
                        _auo_param.PrintFile = unionFile;
                        _auo_param.msg = "手工签到成功!";
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "手工签到失败!";
                        return -1;
                    }
            }
            catch (Exception ex)
            {
                string str = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay",  str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
    }
}

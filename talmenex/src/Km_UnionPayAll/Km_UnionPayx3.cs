/*
 * Drives a card payment terminal through the native CardTransForPB entry point of EtonePay.dll for
 * balance inquiry, sale, void, refund, reprint and settlement. Each public override first stores
 * its Km_UnionPayParm in _auo_param and checks that the DLL file exists, and some collect
 * original-transaction data through modal forms. Each then builds one fixed-width request of 287
 * characters for non-negative amounts: a two-character code, a 12-digit amount in hundredths,
 * padded serial, cashier, operator and reference fields, and a trailing block of spaces. A zero
 * return plus a leading "000000" in the reply counts as success. Results come back as 1 or -1 with
 * text in msg, and every operation except balance inquiry also sets PrintFile to bank\receipt.txt.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override returns 1 on success and -1 on a missing DLL, user cancellation, terminal
    /// rejection, missing receipt file or caught exception.
    /// </summary>
    public class Km_UnionPayx3 : Km_UnionPayClass
    {
        public Km_UnionPayx3()
        {

        }

        /// <summary>
        /// The part after the '*' is this class's own name.
        /// </summary>
        public static  string  UnionType = "X3:新利集团MISPOS*Km_UnionPayx3";

        /// <summary>
        /// Overwritten at the start of every public method, so it always refers to the parameter
        /// object of the most recent call; results are reported by writing into it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region 动态函数

        /// <summary>
        /// Strings are marshalled as ANSI with stdcall. The caller passes a StringBuilder whose
        /// capacity sets the buffer the native side writes its reply into.
        /// </summary>
        [DllImport("EtonePay.dll", EntryPoint = "CardTransForPB", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CardTransForPB(string InStr, StringBuilder OutStr);

        #endregion

        /// <summary>
        /// Balance inquiry: it takes no amount or operator data and produces no receipt path.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The relative name resolves against the process's current directory, not the
            // executable's folder, so a changed working directory makes this check fail.
            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            string inPutStr;
            StringBuilder outPutStr = new StringBuilder(512);

            #region 查余交易

            // Layout: code "03", a zero 12-digit amount, then 6+10+10 blank characters for
            // original serial, cashier and operator. The next line adds 15+6+8 blank reference
            // fields, the "H" marker and 76+37+104 spaces, giving 287 characters in all.
            inPutStr = "03" + "000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            inPutStr = inPutStr + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);

            try
            {
                // A nonzero native return means the call itself failed. The reply buffer is only
                // inspected when the return is zero.
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    // The first six reply characters are the result code. A reply shorter than six
                    // characters, or shorter than 46 for the message below, makes Substring throw,
                    // and the catch block turns that into -1.
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "查余交易失败!";
                        // Characters 6 to 45 (40 characters) of the reply hold the terminal's
                        // failure text.
                        Km_Log.WriteLog("UnionPay", "查余交易失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }

                    Km_Log.WriteLog("UnionPay", "查余交易成功", null);
                    _auo_param.msg = "查余交易成功!";
                    // Unlike the other operations, no receipt file is checked and PrintFile is
                    // left unchanged.
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                // Any exception in the native call or reply parsing ends here. The message text is
                // placed both in the log and in msg.
                string strRet = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// Void of an earlier transaction. It first asks for the original transaction through
        /// Km_UnionRetMemoBankForm, then for the amount through Km_UnionMoneyForm, and only then
        /// calls the terminal. Sale and Return also route here.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            // RetType is set only while the form is open and is reset to empty right after it
            // closes, whatever the user chose.
            _auo_param.RetType = "撤销交易";

            string inPutStr;
            string intext;
            string orgSerialNo;
            string rf_cashierno;
            string rf_operatorno;

            string strRet = "";

            Km_UnionRetMemoBankForm retFrm = new Km_UnionRetMemoBankForm(_auo_param);

            retFrm.ShowDialog();

            _auo_param.RetType = "";

            // An empty Returns string from the form is treated as cancellation; no terminal call
            // is made.
            if (retFrm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // The money form receives this instance, and the amount is read afterwards from the
            // inherited is_money field. An empty value means the user cancelled.
            Km_UnionMoneyForm myFrm = new Km_UnionMoneyForm(this);
            myFrm.ShowDialog();
            intext = is_money;
            if (intext == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            // 原交易流水
            orgSerialNo = (new string(' ', 6) + retFrm.OrgSerialNo).Substring((new string(' ', 6) + retFrm.OrgSerialNo).Length - 6, 6);

            // "12.34" becomes 1234 and then "000000001234". Parsing uses the current culture and
            // runs outside the try block, so a non-numeric or out-of-range amount throws to the
            // caller instead of returning -1.
            int  ifen = Convert.ToInt32(Convert.ToDouble(intext) * 100);
            inPutStr = ifen.ToString("000000000000");
            // Left-pads with spaces and keeps the last 10 characters. "123" becomes seven spaces
            // plus "123", a 12-character value loses its first two characters, and a null value
            // becomes 10 spaces.
            rf_cashierno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            rf_operatorno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);

            // Code "02" carries the entered amount and the last 6 characters of the original
            // serial, right-aligned in the 6-character field. The 15-character serial and other
            // reference fields stay blank.
            inPutStr = "02" + inPutStr + orgSerialNo + rf_cashierno + rf_operatorno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);
            StringBuilder outPutStr = new StringBuilder(512);

            #region 撤销交易

            try
            {
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "撤销交易失败:" + outPutStr.ToString().Substring(6, 40);
                        Km_Log.WriteLog("UnionPay", "撤销交易失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }

                    // The receipt path is built from the current directory, like the DLL check.
                    // The caller gets this path through PrintFile.
                    string FilterFile_Path = Environment.CurrentDirectory + "\\bank\\receipt.txt";

                    // The transaction has already succeeded on the terminal at this point. Even
                    // so, a missing receipt file returns -1 and leaves msg as it was before.
                    if (!File.Exists(FilterFile_Path))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + FilterFile_Path + "不存在!", null);
                        return -1;
                    }

                    Km_Log.WriteLog("UnionPay", "撤销交易成功", null);
                    _auo_param.msg = "撤销交易成功";
                    _auo_param.PrintFile = FilterFile_Path;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                strRet = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// Reprint without any dialog. It sends code "12" with the sale amount, "000000" in the
        /// 6-character field and a blank 15-character serial.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            string inPutStr;

            string rf_cashmoney;
            string rf_cashierno;
            string rf_operatorno;
            string rf_orgserialno;
            string rf_orgauthid;
            string rf_orgdate;

            string strRet = "";

            // SaleMoney is scaled by 100 and rounded to the nearest integer, so 12.34 becomes
            // 1234. A value beyond the int range throws before the try block.
            int  ifen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            rf_cashmoney = ifen.ToString("000000000000");
            rf_cashierno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            rf_operatorno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            rf_orgserialno = new string(' ', 15);
            rf_orgauthid = new string(' ', 6);
            rf_orgdate = new string(' ', 8);

            // Same 287-character layout as the other requests. Here the 6-character field holds
            // "000000" instead of spaces.
            inPutStr = "12" + rf_cashmoney + "000000" + rf_cashierno + rf_operatorno + rf_orgserialno + rf_orgauthid + rf_orgdate + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);
            StringBuilder outPutStr = new StringBuilder(512);

            #region 重打印交易

            try
            {
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "重打印失败:" + outPutStr.ToString().Substring(6, 40);
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }
                    string FilterFile_Path = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(FilterFile_Path))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + FilterFile_Path + "不存在!", null);
                        return -1;
                    }

                    Km_Log.WriteLog("UnionPay", "重打印成功", null);
                    _auo_param.msg = "重打印成功";
                    _auo_param.PrintFile = FilterFile_Path;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                strRet = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// Reprint of a chosen transaction. The same code "12" request as UnionPay_Reprint is sent,
        /// but with the serial entered in Km_UnionRetMemoBankForm.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            _auo_param.RetType = "重打印";


            string inPutStr;
            string rf_cashmoney;
            string rf_cashierno;
            string rf_operatorno;
            string rf_orgserialno;
            string rf_orgauthid;
            string rf_orgdate;


            string strRet = "";

            Km_UnionRetMemoBankForm retFrm = new Km_UnionRetMemoBankForm(_auo_param);

            retFrm.ShowDialog();
            // auo_param and _auo_param are the same object here, so this resets the RetType set
            // above.
            auo_param.RetType = "";

            if (retFrm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            int  ifen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            rf_cashmoney = ifen.ToString("000000000000");
            rf_cashierno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            rf_operatorno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            rf_orgserialno = retFrm.OrgSerialNo;
            // Right-aligns the entered serial in 15 characters, keeping its last 15. For example,
            // "1234" becomes 11 spaces plus "1234".
            rf_orgserialno = (new string(' ', 15) + rf_orgserialno).Substring((new string(' ', 15) + rf_orgserialno).Length - 15, 15);
            rf_orgauthid = new string(' ', 6);
            rf_orgdate = new string(' ', 8);

            inPutStr = "12" + rf_cashmoney + "000000" + rf_cashierno + rf_operatorno + rf_orgserialno + rf_orgauthid + rf_orgdate + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);
            StringBuilder outPutStr = new StringBuilder(512);

            #region 重打印交易

            try
            {
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "重打印失败:" + outPutStr.ToString().Substring(6, 40);
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }
                    string FilterFile_Path = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(FilterFile_Path))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + FilterFile_Path + "不存在!", null);
                        return -1;
                    }

                    Km_Log.WriteLog("UnionPay", "重打印成功", null);
                    _auo_param.msg = "重打印成功";
                    _auo_param.PrintFile = FilterFile_Path;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                strRet = "UnionPay_Reprint_Anyone 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// Asks whether to void or refund. A void hands the whole call to UnionPay_Recall; a refund
        /// collects the original serial and authorization id, then sends code "09" with SaleMoney
        /// as the amount.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            string inPutStr;
            string rf_cashmoney;
            string rf_cashierno;
            string rf_operatorno;
            string rf_orgserialno;
            string rf_orgauthid;
            string rf_orgdate;

            string strRet = "";

            Km_UnionRetTypeSelect retype = new Km_UnionRetTypeSelect();
            retype.ShowDialog();

            // An empty choice cancels before any terminal call or RetType change.
            if (retype.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (retype.Returns == "撤消交易")
            {
                // UnionPay_Recall repeats the DLL check and shows its own dialogs, and its return
                // value is passed straight back.
                return UnionPay_Recall(_auo_param);
            }

            _auo_param.RetType = "退货交易";

            /// * 退货 *///
            /// 
            Km_UnionRetMemoBankForm retFrm = new Km_UnionRetMemoBankForm(_auo_param);

            retFrm.ShowDialog();

            _auo_param.RetType ="";

            if (retFrm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
 
            // 原交易流水号
            rf_orgserialno = retFrm.OrgSerialNo;

            // The authorization id from the form goes into the 6-character field of the request.
            rf_orgauthid = retFrm.OrgAuthId;


            int  ifen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            rf_cashmoney = ifen.ToString("000000000000");
            rf_cashierno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            rf_operatorno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // Serial and authorization id are right-aligned with the same padding rule: the serial
            // keeps its last 15 characters and the id its last 6.
            rf_orgserialno = (new string(' ', 15) + rf_orgserialno).Substring((new string(' ', 15) + rf_orgserialno).Length - 15, 15);
            rf_orgauthid = (new string(' ', 6) + rf_orgauthid).Substring((new string(' ', 6) + rf_orgauthid).Length - 6, 6);
            rf_orgdate = new string(' ', 8);

            // The 6-character slot after the amount stays blank. The original data travels in the
            // 15-character serial and 6-character authorization fields, with the 8-character field
            // left empty.
            inPutStr = "09" + rf_cashmoney + new string(' ', 6) + rf_cashierno + rf_operatorno + rf_orgserialno + rf_orgauthid + rf_orgdate + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);
            StringBuilder outPutStr = new StringBuilder(512);

            #region 退货交易

            try
            {
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "重打印失败:" + outPutStr.ToString().Substring(6, 40);
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }
                    string FilterFile_Path = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(FilterFile_Path))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + FilterFile_Path + "不存在!", null);
                        return -1;
                    }                
                    Km_Log.WriteLog("UnionPay", "重打印成功", null);
                    _auo_param.msg = "重打印成功";
                    // This is the same object as _auo_param, so the receipt path reaches the
                    // caller exactly as in the other operations.
                    auo_param.PrintFile = FilterFile_Path;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                strRet = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// Card sale for SaleMoney. When SellWay is "B", the call is redirected to UnionPay_Recall,
        /// after the DLL check has already passed.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            if (auo_param.SellWay == "B")
            {
                return UnionPay_Recall(_auo_param);
            }

            string inPutStr;
            string rf_cashmoney;
            string rf_cashierno;
            string rf_operatorno;
            
            string strRet = "";
            /// * 消费 *///
            /// 
            int  ifen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Amount in hundredths as twelve zero-padded digits. A SaleMoney of 5 gives 500, which
            // becomes "000000000500".
            rf_cashmoney = ifen.ToString("000000000000");
            rf_cashierno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            rf_operatorno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);

            // Code "01" with amount, cashier and operator. All original-transaction fields are
            // blank.
            inPutStr = "01" + rf_cashmoney + new string(' ', 6) + rf_cashierno + rf_operatorno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);
            StringBuilder outPutStr = new StringBuilder(512);

            #region 消费交易
            try
            {
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "消费失败:" + outPutStr.ToString().Substring(6, 40);
                        Km_Log.WriteLog("UnionPay", "消费失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }
                    string FilterFile_Path = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(FilterFile_Path))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + FilterFile_Path + "不存在!", null);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "消费成功", null);
                    _auo_param.msg = "消费成功";
                    _auo_param.PrintFile = FilterFile_Path;
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }

            }
            catch (Exception e)
            {
                strRet = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// Settlement. It sends no amount or operator data, but like the transaction operations it
        /// expects a receipt file afterwards.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("EtonePay.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件EtonePay.dll!";
                return -1;
            }

            string inPutStr;
            StringBuilder outPutStr = new StringBuilder(512);





            #region 结算交易

            // Code "14" with a zero amount and blank serial, cashier and operator fields. The next
            // line completes the same trailing layout as the other requests.
            inPutStr = "14" + "000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            inPutStr = inPutStr + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + new string(' ', 76) + new string(' ', 37) + new string(' ', 104);

            try
            {
                if (CardTransForPB(inPutStr, outPutStr) == 0)
                {
                    if (outPutStr.ToString().Substring(0, 6) != "000000")
                    {
                        _auo_param.msg = "结算交易失败:" + outPutStr.ToString().Substring(6, 40);
                        Km_Log.WriteLog("UnionPay", "结算交易失败:" + outPutStr.ToString().Substring(6, 40), null);
                        return -1;
                    }

                    string FilterFile_Path = Environment.CurrentDirectory + "\\bank\\receipt.txt";

                    if (!File.Exists(FilterFile_Path))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + FilterFile_Path + "不存在!", null);
                        return -1;
                    }

                    Km_Log.WriteLog("UnionPay", "结算交易成功", null);
                    _auo_param.msg = "结算交易成功";
                    _auo_param.PrintFile = FilterFile_Path;
                    // Success leaves PrintFile pointing at the receipt written for the settlement.
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string strRet = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", strRet, null);
                _auo_param.msg = "提示:" + strRet;
                return -1;
            }
            #endregion
        }
    }
}

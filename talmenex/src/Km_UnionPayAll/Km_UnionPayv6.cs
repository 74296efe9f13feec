/*
 * Drives a payment terminal through one native entry point, CreditTrans in C:\gmc\softpos.dll,
 * which takes a request buffer and fills a reply buffer. Each override builds a fixed-width
 * 124-character request from the shared parameter object, sometimes after modal dialogs for pay
 * way, amount and original-transaction details. It calls the library and, in all operations but
 * sign-in, treats a reply starting with "00" as success. Every method first stores the parameter
 * object in _auo_param and writes its outcome back there: always msg, and on success fields such
 * as CardNo, PayWay and PrintFile. Results are 1 for success and -1 for cancel, missing library,
 * failed reply or exception.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Request layout shared by every operation: 10-char till number, 10-char operator number,
    /// 1-char operation code, 12-digit amount in cents, 3-char pay way, then 88 characters of
    /// filler or original-transaction data. The reply code sits in the first two characters; on
    /// success the card number follows in characters 2 to 20.
    /// </summary>
    public class Km_UnionPayv6 : Km_UnionPayClass
    {
        /// <summary>
        /// Descriptor string: a version tag, display text, and after the '*' this class's own name.
        /// </summary>
        public static string UnionType = "V6:南京银石SOFTPOS_1.05*Km_UnionPayv6";
        /// <summary>
        /// Parameter object of the call in progress; each public method assigns it before doing
        /// anything else. Messages and results are written back through it to the caller.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        //调用CrediTrans函数
        [DllImport("C:\\gmc\\softpos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern Int32 CreditTrans(StringBuilder strin, StringBuilder strout);
        #region "查询余额" 
        /// <summary>
        /// Balance query using operation code "I", a zero amount and pay way "001". No dialog is
        /// shown, and success only sets a message; no reply fields are copied back.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The library file is checked before any dialog or native call, so a missing file ends
            // the method with -1 and the terminal is never touched.
            if (! File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strMoney;

            string strPos;
            string strOperNo;
            string strOper;
            string strPayWay = "001";

            // Pads with spaces, then cuts to exactly 10 characters: CashNo "01" becomes "01" plus
            // 8 spaces, and a longer value keeps only its first 10 characters.
            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "I";
            strMoney = new string('0', 12);
            // 10 + 10 + 1 + 12 + 3 + 88 spaces = 124 characters, the same length every request in
            // this class has.
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + strPayWay + new string(' ', 88));
            // The capacity of 255 sets how large a reply buffer is handed to the native function.
            StringBuilder strout = new StringBuilder(255);

            try
            {
                //调用动态库函数
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v6.UnionPay_Balance：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                UnionPay_Delay(1000);
                //消费失败
                if (strout.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询余额失败!");
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception, from marshalling or from parsing the reply, is logged and copied
                // into msg instead of reaching the caller.
                string return_str = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion
        #region "撤消交易" 
        /// <summary>
        /// Reverses an earlier transaction with operation code "D". The user enters the amount and
        /// the original-transaction reference through dialogs, and cancelling either dialog returns
        /// -1 before the library is called. UnionPay_Return also calls this when the user picks the
        /// recall option there.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            long ItemMoney;
            string strMoney;
            string strOrgSerialNo;

            string strPos;
            string strOperNo;
            string strOper;
            string strPayWay = "";
            string strRet;

            strRet = "";
            // MobilePay is parsed as an integer, and only a value of 2 or more offers the pay-way
            // dialog. Otherwise strRet stays empty and the pay way falls back to "001".
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPaywayform = new talmenex.Km_UnionPayway(_auo_param);
                Km_UnionPaywayform.ShowDialog();
                strRet = Km_UnionPaywayform.Returns;
            }


            // Maps the dialog's returned caption to a pay-way code; any caption other than the two
            // tested keeps "001".
            strPayWay = "001";
            if (strRet == "支付宝(F2)")
            {
                strPayWay = "003";
            }
            else if (strRet == "微信(F3)")
            {
                strPayWay = "004";
            }

            //输入交易金额
            talmenex.Km_UnionMoneyForm KmsForm = new talmenex.Km_UnionMoneyForm(this);
            KmsForm.ShowDialog();
            string strIsMoney = is_money;
            if (strIsMoney == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            //输入参考号
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankFormform = new talmenex.Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_64/");
            Km_UnionRetMemoBankFormform.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankFormform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // Trimmed, then space-padded and cut to exactly 64 characters for the
            // original-transaction field.
            strOrgSerialNo = (Km_UnionRetMemoBankFormform.OrgSerialNo.Trim() + new string(' ', 64)).Substring(0, 64);

            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "D";
            // The decimal amount becomes whole cents and is zero-padded to 12 digits: "12.34"
            // gives 1234, which becomes "000000001234".
            ItemMoney = Convert.ToInt64((Convert.ToDecimal(strIsMoney)) * 100);
            strMoney = new string('0', 12 - ItemMoney.ToString().Length) + ItemMoney.ToString();
            // 10 + 10 + 1 + 12 + 3 + 24 spaces + 64 = 124 characters; the 64-character reference
            // takes the place of the filler's tail.
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + strPayWay + new string(' ', 24) + strOrgSerialNo);
            StringBuilder strout = new StringBuilder(255);
            try
            {
                //调用动态库函数
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v6.UnionPay_Recall：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                UnionPay_Delay(1000);

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // Card number comes from reply characters 2 to 20 (19 characters).
                    auo_param.CardNo = strout.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "撤销交易成功");
                }
                //消费失败
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!");
                    _auo_param.msg = "撤销交易失败!";
                    return -1;
                }
                // The print file path is set even when the file is absent; a missing file is only
                // logged, and the result stays 1.
                UnionPay_Delay(1000);

                //打印
                string printpath = "C:\\gmc\\toprint.txt";
                if (!File.Exists(printpath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printpath + "不存在!");
                }
                _auo_param.PrintFile = printpath;
                _auo_param.msg = "撤销交易完成!";
                return 1;

            }
            catch (Exception ex)
            {
                string return_str = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion
        #region "重打印" 
        /// <summary>
        /// Reprints a receipt for an earlier transaction, chosen through the reference dialog,
        /// using operation code "0", a zero amount and pay way "001". Success hands the receipt
        /// file path back through PrintFile.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string strMoney;
            string strPayWay;
            string strOrgSerialNo;

            string strPos;
            string strOperNo;
            string strOper;

            strPayWay = "001";
            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "0";
            strMoney = new string('0', 12);

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankFormform = new talmenex.Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_32/");
            Km_UnionRetMemoBankFormform.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankFormform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            // Pads the trimmed reference with spaces up to exactly 64 characters by computing the
            // shortfall, for example 20 characters plus 44 spaces.
            strOrgSerialNo = Km_UnionRetMemoBankFormform.OrgSerialNo.Trim() + new string(' ', 64 - Km_UnionRetMemoBankFormform.OrgSerialNo.Trim().Length);

            // 124 characters, with the same layout as a recall request.
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + strPayWay + new string(' ', 24) + strOrgSerialNo);
            StringBuilder strout = new StringBuilder(255);

            try
            {
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v5.UnionPay_Reprint：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                if (strout.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }

                // The two waits run only after a "00" reply, before the receipt file is looked
                // for.
                UnionPay_Delay(1000);
                UnionPay_Delay(1000);
                string printpath = "C:\\gmc\\toprint.txt";
                if (!File.Exists(printpath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printpath + "不存在!");
                }

                _auo_param.PrintFile = printpath;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string return_str = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion
        #region "退货交易" 
        /// <summary>
        /// Refund entry point that first asks which kind of reversal to perform. Choosing the
        /// recall option hands the whole call to UnionPay_Recall. Otherwise it runs its own flow
        /// with operation code "R": pay way, amount, then original reference.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            long ItemMoney;
            string strMoney;
            string strPayWay;
            string strOrgSerialNo;
            string strRet;
            //退货交易选择
            Km_UnionRetTypeSelect Km_UnionRetTypeSelectform = new talmenex.Km_UnionRetTypeSelect();
            Km_UnionRetTypeSelectform.ShowDialog();
            // An empty selection means the dialog was cancelled.
            if (Km_UnionRetTypeSelectform.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (Km_UnionRetTypeSelectform.Returns == "撤消交易")
            {
                // The same parameter object is passed on, so the recall flow sets msg, CardNo and
                // PrintFile for the caller.
                return UnionPay_Recall(auo_param);
            }

            string strPos;
            string strOperNo;
            string strOper;

            strRet = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPaywayform = new talmenex.Km_UnionPayway(_auo_param);
                Km_UnionPaywayform.ShowDialog();
                strRet = Km_UnionPaywayform.Returns;
            }
            strPayWay = "001";
            if (strRet == "支付宝(F2)")
            {
                strPayWay = "003";
            }
            else if (strRet == "微信(F3)")
            {
                strPayWay = "004";
            }

            //输入交易金额
            talmenex.Km_UnionMoneyForm KmsForm = new talmenex.Km_UnionMoneyForm(this);
            KmsForm.ShowDialog();
            string strIsMoney = is_money;
            if (strIsMoney == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankFormform = new talmenex.Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_1/");
            Km_UnionRetMemoBankFormform.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankFormform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            // The reference is trimmed and then padded to 64 characters, so the request stays 124
            // characters long.
            strOrgSerialNo = Km_UnionRetMemoBankFormform.OrgSerialNo.Trim() + new string(' ', 64 - Km_UnionRetMemoBankFormform.OrgSerialNo.Trim().Length);
            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "R";
            // Same cents conversion as in recall: "5" gives 500, which becomes "000000000500".
            ItemMoney = Convert.ToInt64((Convert.ToDecimal(strIsMoney)) * 100);
            strMoney = new string('0', 12 - ItemMoney.ToString().Length) + ItemMoney.ToString();
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + strPayWay + new string(' ', 24) + strOrgSerialNo);
            StringBuilder strout = new StringBuilder(255);

            try
            {
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v6.UnionPay_Return：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                UnionPay_Delay(1000);

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    auo_param.CardNo = strout.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "退货交易成功!");
                }
                else
                {
                    // The two-character reply code is added to the log so a failed refund can be
                    // traced.
                    Km_Log.WriteLog("UnionPay", "退货交易失败!" + strout.ToString().Substring(0, 2));
                    _auo_param.msg = "退货交易失败!";
                    return -1;                    
                }

                UnionPay_Delay(1000);

                //打印
                string printpath = "C:\\gmc\\toprint.txt";
                if (!File.Exists(printpath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printpath + "不存在!");
                }
                _auo_param.PrintFile = printpath;
                _auo_param.msg = "退货交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string return_str = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion

        #region "消费交易" 
        /// <summary>
        /// Sale using operation code "C". Unlike recall and refund, the amount comes from SaleMoney
        /// on the parameter object rather than a dialog. Only the pay-way dialog can appear, and
        /// cancelling it just leaves the default pay way.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            long ItemMoney;
            decimal DecItemMoney;
            decimal DecItemMoney_1;
            decimal DecItemMoney_2;
            string strMoney;
            string strPayWay;
            string strRet;

            string strPos;
            string strOperNo;
            string strOper;

            strRet = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPaywayform = new talmenex.Km_UnionPayway(_auo_param);
                Km_UnionPaywayform.ShowDialog();
                strRet = Km_UnionPaywayform.Returns;
            }
            strPayWay = "001";
            if (strRet == "支付宝(F2)")
            {
                strPayWay = "003";
            }
            else if (strRet == "微信(F3)")
            {
                strPayWay = "004";
            }


            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "C";
            // Convert.ToInt64 rounds the cents value to the nearest integer, for example 25.5
            // gives 2550, which becomes "000000002550".
            ItemMoney = Convert.ToInt64(_auo_param.SaleMoney * 100);
            strMoney = new string('0', 12 - ItemMoney.ToString().Length) + ItemMoney.ToString();
            // Same 124-character shape as the balance request, with 88 trailing spaces.
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + strPayWay + new string(' ', 88));
            StringBuilder strout = new StringBuilder(255);

            try
            {
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v6.UnionPay_Sale：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                UnionPay_Delay(1000);
                //消费成功  const
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // On success, CardNo and PayWay are copied back to the caller. The three
                    // amounts are decoded only for logging.
                    _auo_param.CardNo = strout.ToString().Substring(2, 19);
                    // Reads reply characters 199 to 201; a reply shorter than 202 characters
                    // throws here, and the catch turns that into -1.
                    _auo_param.PayWay = strout.ToString().Substring(199, 3); //支付方式
                    // Each amount field is 12 digits in cents, so "000000001000" decodes to 10.
                    DecItemMoney = Convert.ToDecimal(strout.ToString().Substring(22, 12)) / 100;      //交易金额：return 22 ~ 33
                    DecItemMoney_1 = Convert.ToDecimal(strout.ToString().Substring(34, 12)) / 100;      //实际消费金额：return 34~45
                    DecItemMoney_2 = Convert.ToDecimal(strout.ToString().Substring(46, 12)) / 100;      //优惠金额：return 46 ~ 57

                    Km_Log.WriteLog("UnionPay", "刷卡前交易金额：" + strMoney.ToString());
                    // The "906" and "907" branches differ only in their log text; the result is
                    // the same.
                    if (auo_param.PayWay == "906")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + strout.ToString().Substring(0, 2) + "],刷支付宝：" + strout.ToString().Substring(2, 19));
                        Km_Log.WriteLog("UnionPay", "刷卡成功支付宝返回交易总金额：" + DecItemMoney.ToString("##########0.00") + " 实际消费金额：" + DecItemMoney_1.ToString("##########0.00") + " 优惠金额：" + DecItemMoney_2.ToString("##########0.00"));
                    }
                    else if (auo_param.PayWay == "907")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + strout.ToString().Substring(0, 2) + "],刷微信：" + strout.ToString().Substring(2, 19));
                        Km_Log.WriteLog("UnionPay", "刷卡成功微信返回交易总金额：" + DecItemMoney.ToString("##########0.00") + " 实际消费金额：" + DecItemMoney_1.ToString("##########0.00") + " 优惠金额：" + DecItemMoney_2.ToString("##########0.00"));
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + strout.ToString().Substring(0, 2) + "],刷银联卡号：" + strout.ToString().Substring(2, 19));
                        Km_Log.WriteLog("UnionPay", "刷卡成功银联返回交易总金额：" + DecItemMoney.ToString("##########0.00") + " 实际消费金额：" + DecItemMoney_1.ToString("##########0.00") + " 优惠金额：" + DecItemMoney_2.ToString("##########0.00"));
                    }
                }
                //消费失败
                else
                {
                    // On failure the log shows the code and the 19 characters where a card number
                    // would be, and msg gets a fixed failure text.
                    Km_Log.WriteLog("UnionPay", "返回值[" + strout.ToString().Substring(0, 2) + "],刷卡交易失败：" + strout.ToString().Substring(2, 19));
                    _auo_param.msg = "消费交易失败！";
                    return -1;
                }
                UnionPay_Delay(1000);
                //打印
                string printpath = "C:\\gmc\\toprint.txt";
                if (!File.Exists(printpath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printpath + "不存在!");
                }
                _auo_param.PrintFile = printpath;
                _auo_param.msg = "消费交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string return_str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion
        #region "结算交易" 
        /// <summary>
        /// Settlement request with operation code "0", a zero amount and pay way "001". No dialog
        /// is shown, and on success the receipt file path is returned through PrintFile.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strMoney;
            string strPayWay;
            string strPos;
            string strOperNo;
            string strOper;
            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "0";
            strMoney = new string('0', 12);
            strPayWay = "001";
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + strPayWay + new string(' ', 88));
            StringBuilder strout = new StringBuilder(255);
            try
            {
                //调用动态库函数
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v6.UnionPay_Settle：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                UnionPay_Delay(1000);
                //消费失败
                if (strout.ToString().Substring(0, 2) != "00")
                {
                    // The whole reply is logged, not just its code, so the terminal's answer can
                    // be inspected.
                    Km_Log.WriteLog("UnionPay", "结算交易失败!" + strout);
                    _auo_param.msg = "结算交易失败!";
                    return -1;
                }

                UnionPay_Delay(1000);
                //打印
                string printpath = "C:\\gmc\\toprint.txt";
                if (!File.Exists(printpath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printpath + "不存在!");
                }
                _auo_param.PrintFile = printpath;
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string return_str = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion
        #region "签到交易" 
        /// <summary>
        /// Sign-in request with operation code "0" and a zero amount.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("C:\\gmc\\softpos.dll"))
            {
                _auo_param.msg = "C:\\\\gmc\\\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string strMoney;
            string strPos;
            string strOperNo;
            string strOper;
            strPos = (_auo_param.CashNo + new string(' ', 10)).Substring(0, 10);
            strOperNo = (_auo_param.OperNo + new string(' ', 10)).Substring(0, 10);
            strOper = "0";
            strMoney = new string('0', 12);

            // Here the 88 trailing characters are '0' rather than spaces, so the request is still
            // 124 characters long.
            StringBuilder strin = new StringBuilder(strPos + strOperNo + strOper + strMoney + "001" + new string('0', 88));
            StringBuilder strout = new StringBuilder(255);

            try
            {
                // The reply is only logged, and success is reported whenever the call returns
                // without an exception.
                CreditTrans(strin, strout);
                Km_Log.WriteLog("UnionPay", "v5.UnionPay_Signin：**** vsStrIn=" + strin + "**** vsStrOut = " + strout);
                UnionPay_Delay(1000);

                _auo_param.msg = "签到交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string return_str = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", return_str);
                _auo_param.msg = "提示:" + return_str;
                return -1;
            }
        }
        #endregion
    }
}

/*
 * Drives a payment terminal through the native CreditTrans export of softpos.dll. Each public
 * override builds one fixed-width request string, calls CreditTrans with an output buffer, and
 * treats the first two characters of the response as the result code, where "00" means success.
 * The caller's Km_UnionPayParm is held in _auo_param and carries every result back: msg, CardNo,
 * PayWay and PrintFile, with 1 returned on success and -1 on failure. Cancel, refund and reprint
 * first show modal forms to collect the original transaction's details. UnionPay_Return can hand
 * the whole operation over to UnionPay_Recall.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms ;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayv5 : Km_UnionPayClass 
    { 
        /// <summary>
        /// Used as the category argument of every Km_Log.WriteLog call in this class, so all log
        /// lines from this terminal type are grouped under it.
        /// </summary>
        public static string UnionType = "V5:南京银石SOFTPOS_新增微信支付宝龙支付*Km_UnionPayv5";

        /// <summary>
        /// Each public method assigns its argument here before doing anything else, and all outcome
        /// fields are written through it. When UnionPay_Return delegates to UnionPay_Recall, the
        /// same object is simply reassigned.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// CharSet.Ansi marshals both StringBuilders as ANSI character buffers, and the 255
        /// capacity given to strout is the space the native side can fill. The int result is never
        /// read by the callers below, which judge success only from the text placed in strout.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"C:\gmc\softpos.dll", EntryPoint = "CreditTrans", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int CreditTrans(StringBuilder strin, StringBuilder strout);
        /// <summary>
        /// Sends transaction flag "0" with a zero amount and a blank serial field. The request is
        /// character-for-character the same as the one UnionPay_Settle builds, so only the response
        /// handling and the messages differ.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Checked before any form is shown or request built, so a missing library ends the
            // operation with msg set and -1 returned.
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string vsTmp;
            // Appending ten spaces and keeping the first ten pads short values and cuts long ones
            // to exactly 10 characters, e.g. "12" becomes "12" plus 8 spaces. A null CashNo
            // concatenates as empty and yields 10 spaces.
            string vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vsTransType = "0";
            vsTmp = new string('0', 12);
            // The request totals 100 characters: 10 + 10 + 1 + 12 + 64 + 3.
            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + new string(' ', 64) + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);
            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Balance：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                UnionPay_Delay(1000);
                // A response shorter than two characters makes Substring throw
                // ArgumentOutOfRangeException, which the catch below turns into -1 with the
                // exception text in msg.
                if (vsStrOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog(UnionType, "查询余额失败!", null);
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }

        /// <summary>
        /// Cancel path, sent with transaction flag "D". It needs an original serial number from the
        /// user and the amount from SaleMoney.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // The form receives this instance. Nothing about how it closes is checked here, and
            // the flow always continues to the original-transaction form.
            Km_UnionMoneyForm vsUkey_money_frm = new Km_UnionMoneyForm(this);
            vsUkey_money_frm.ShowDialog();
            // RetType carries the mode label only while the dialog is open and is reset to empty
            // right after it closes.
            _auo_param.RetType = "撤消交易";
            Int64 vsTmp1;
            string vsTmp, vsCashNo, vsOperNo, vsTransType, vsRrn, vsPrintFile;
            Km_UnionRetMemoBankForm_new Km_UnionRet = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_64/");
            Km_UnionRet.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form is taken as the user cancelling, so no request
            // reaches the terminal.
            if (Km_UnionRet.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // Pads with spaces and then truncates, so the field is always 64 characters. For
            // example, "123456" becomes 6 digits followed by 58 spaces.
            vsRrn = (Km_UnionRet.OrgSerialNo.Trim() + new string(' ', 64)).Substring(0, 64);
            vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            vsTransType = "D";
            // The amount is converted to cents. Convert.ToInt64 on a decimal rounds to the nearest
            // integer with ties to even, so 12.34 gives 1234 and 12.345 gives 1234.
            vsTmp1 = Convert.ToInt64(Convert.ToDecimal(_auo_param.SaleMoney) * 100);
            // Left-pads with zeros to 12 digits, so 1234 becomes "000000001234". A value of more
            // than 12 digits makes the zero count negative, and new string throws outside the try,
            // so the exception reaches the caller.
            vsTmp = new string('0', 12 - vsTmp1.ToString().Length) + vsTmp1.ToString();
            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + vsRrn + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);
            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Recall：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                UnionPay_Delay(1000);
                if (vsStrOut.ToString().Substring(0, 2) == "00")
                {
                    // Characters 2 to 20 of the response, the 19 after the result code, are stored
                    // as the card number. auo_param is the same object as _auo_param.
                    auo_param.CardNo = vsStrOut.ToString().Substring(2, 19);
                    Km_Log.WriteLog(UnionType, "撤销交易成功", null);
                }
                else
                {
                    Km_Log.WriteLog(UnionType, "撤销交易失败!", null);
                    _auo_param.msg = "撤销交易失败!";
                    return -1;
                }
                UnionPay_Delay(1000);
                // The receipt path is fixed. A missing file is only logged: PrintFile is still set
                // and the method still reports success.
                vsPrintFile = @"c:\gmc\toprint.txt";
                if (!File.Exists(vsPrintFile))
                {
                    Km_Log.WriteLog(UnionType, "打印文件" + vsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = vsPrintFile;
                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }

        /// <summary>
        /// Reprint sends flag "0" with a zero amount but fills the serial field from the form,
        /// which is what separates this request from the balance and settle requests.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string vsTmp, vsPrintFile;
            string vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vsTransType = "0";
            vsTmp = new string('0', 12);
            string vsRrn;
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new Km_UnionRet = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_32/");
            Km_UnionRet.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRet.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            // Unlike UnionPay_Recall, this pads without truncating. A trimmed serial longer than
            // 64 characters makes the space count negative, and new string throws
            // ArgumentOutOfRangeException before the try, so the exception reaches the caller.
            vsRrn = Km_UnionRet.OrgSerialNo.Trim() + new string(' ', 64 - Km_UnionRet.OrgSerialNo.Trim().Length);
            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + vsRrn + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);
            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Reprint：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                UnionPay_Delay(1000);
                // Only the result code is read on this path. Unlike cancel, refund and sale, it
                // sets no card number.
                if (vsStrOut.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
                UnionPay_Delay(1000);
                vsPrintFile = @"c:\gmc\toprint.txt";
                if (!File.Exists(vsPrintFile))
                {
                    Km_Log.WriteLog(UnionType, "打印文件" + vsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = vsPrintFile;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }

        /// <summary>
        /// Refund path, sent with transaction flag "R". It first asks the user to choose between
        /// refund and cancel.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;            
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            Int64 vsTmp1;
            string vsTmp, vsCashNo, vsOperNo, vsTransType, vsRrn, vsPrintFile;
            Km_UnionRetTypeSelect vsfrm = new Km_UnionRetTypeSelect();
            vsfrm.ShowDialog();
            // An empty choice ends the operation before any request is built.
            if (vsfrm.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // The choice is compared with the exact literal. On a match the whole operation goes
            // to UnionPay_Recall, which repeats the library check, shows its own forms and returns
            // its own result.
            if (vsfrm.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            // The same label-for-the-dialog pattern as in UnionPay_Recall, with its own tag string
            // passed to the form.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new Km_UnionRet = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易要素_1/");
            Km_UnionRet.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRet.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            // The same non-truncating padding as in UnionPay_Reprint, so serials longer than 64
            // characters throw outside the try.
            vsRrn = Km_UnionRet.OrgSerialNo.Trim() + new string(' ', 64 - Km_UnionRet.OrgSerialNo.Trim().Length);

            vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            vsTransType = "R";
            // The amount gets the same cent conversion and 12-digit padding as in UnionPay_Recall,
            // including the throw when the amount has more than 12 digits.
            vsTmp1 = Convert.ToInt64(Convert.ToDecimal(_auo_param.SaleMoney) * 100);
            vsTmp = new string('0', 12 - vsTmp1.ToString().Length) + vsTmp1.ToString();
            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + vsRrn + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);
            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Return：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                UnionPay_Delay(1000);
                if (vsStrOut.ToString().Substring(0, 2) == "00")
                {
                    auo_param.CardNo = vsStrOut.ToString().Substring(2, 19);
                    Km_Log.WriteLog(UnionType, "退货交易成功!", null);
                }
                else
                {
                    // The failure log includes the two-character result code, which the message
                    // shown to the user leaves out.
                    Km_Log.WriteLog(UnionType, "退货交易失败!" + vsStrOut.ToString().Substring(0, 2) + "", null);
                    _auo_param.msg = "退货交易失败!";
                    return -1;
                }
                UnionPay_Delay(1000);

                vsPrintFile = @"c:\gmc\toprint.txt";
                if (!File.Exists(vsPrintFile))
                {
                    Km_Log.WriteLog(UnionType, "打印文件" + vsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = vsPrintFile;
                _auo_param.msg = "退货交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }

        /// <summary>
        /// Purchase path, sent with flag "C" and the sale amount. It is the only method that reads
        /// the payment method code and the amount fields from the response.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            Int64 vsTmp1;
            decimal xi_cashpay, xi_discount, xi_allpay;
            string vsTmp, vsCashNo, vsOperNo, vsTransType, vsPrintFile;
            vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            vsTransType = "C";
            // SaleMoney is multiplied by 100 directly, without the Convert.ToDecimal wrapping that
            // UnionPay_Recall and UnionPay_Return use. The rounding to cents is the same.
            vsTmp1 = Convert.ToInt64(_auo_param.SaleMoney * 100);
            vsTmp = new string('0', 12 - vsTmp1.ToString().Length) + vsTmp1.ToString();
            // A sale has no original transaction, so the serial field is 64 spaces.
            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + new string(' ', 64) + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);
            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Sale：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                UnionPay_Delay(1000);
                if (vsStrOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = vsStrOut.ToString().Substring(2, 19);
                    // PayWay comes from characters 199 to 201. A successful response shorter than
                    // 202 characters makes Substring throw, and the catch returns -1 even though
                    // the terminal sent "00".
                    _auo_param.PayWay = vsStrOut.ToString().Substring(199, 3);
                    // Three 12-digit cent fields sit at offsets 22, 34 and 46, and each is divided
                    // by 100, e.g. "000000001234" becomes 12.34. A non-numeric field makes
                    // Convert.ToDecimal throw FormatException, which ends in the catch.
                    xi_cashpay = Convert.ToDecimal(vsStrOut.ToString().Substring(22, 12)) / 100;
                    xi_discount = Convert.ToDecimal(vsStrOut.ToString().Substring(34, 12)) / 100;
                    xi_allpay = Convert.ToDecimal(vsStrOut.ToString().Substring(46, 12)) / 100;

                    // Logs the 12-digit amount string that was sent, so it can be compared with
                    // the three amounts the terminal returned.
                    Km_Log.WriteLog(UnionType, "刷卡前交易金额：" + vsTmp.ToString(), null);
                    // PayWay "906" and "907" change only the wording of the two log lines. Any
                    // other code is logged as a bank card, and every branch continues the same
                    // way.
                    if (auo_param.PayWay == "906")
                    {
                        Km_Log.WriteLog(UnionType, "返回值[" + vsStrOut.ToString().Substring(0, 2) + "],刷支付宝：" + vsStrOut.ToString().Substring(2, 19), null);
                        Km_Log.WriteLog(UnionType, "刷卡成功支付宝返回交易总金额：" + xi_cashpay.ToString("##########0.00") + " 实际消费金额：" + xi_discount.ToString("##########0.00") + " 优惠金额：" + xi_allpay.ToString("##########0.00"), null);
                    }
                    else if (auo_param.PayWay == "907")
                    {
                        Km_Log.WriteLog(UnionType, "返回值[" + vsStrOut.ToString().Substring(0, 2) + "],刷微信：" + vsStrOut.ToString().Substring(2, 19), null);
                        Km_Log.WriteLog(UnionType, "刷卡成功微信返回交易总金额：" + xi_cashpay.ToString("##########0.00") + " 实际消费金额：" + xi_discount.ToString("##########0.00") + " 优惠金额：" + xi_allpay.ToString("##########0.00"), null);

                    }
                    else
                    {
                        Km_Log.WriteLog(UnionType, "返回值[" + vsStrOut.ToString().Substring(0, 2) + "],刷银联卡号：" + vsStrOut.ToString().Substring(2, 19), null);
                        Km_Log.WriteLog(UnionType, "刷卡成功银联返回交易总金额：" + xi_cashpay.ToString("##########0.00") + " 实际消费金额：" + xi_discount.ToString("##########0.00") + " 优惠金额：" + xi_allpay.ToString("##########0.00"), null);
                    }
                }
                else
                {
                    // This failure log also reads characters 2 to 20. A response shorter than 21
                    // characters therefore throws here, and msg gets the exception text instead of
                    // the purchase-failure message.
                    Km_Log.WriteLog(UnionType, "返回值[" + vsStrOut.ToString().Substring(0, 2) + "],刷卡交易失败：" + vsStrOut.ToString().Substring(2, 19), null);
                    _auo_param.msg = "消费交易失败！";
                    return -1;
                }
                UnionPay_Delay(1000);

                vsPrintFile = @"c:\gmc\toprint.txt";
                if (!File.Exists(vsPrintFile))
                {
                    Km_Log.WriteLog(UnionType, "打印文件" + vsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = vsPrintFile;
                _auo_param.msg = "消费交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }

        /// <summary>
        /// Settlement sends the same zero-amount request as UnionPay_Balance. On success it also
        /// hands back the receipt file.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string vsTmp, vsPrintFile;
            string vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vsTransType = "0";
            vsTmp = new string('0', 12);

            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + new string(' ', 64) + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);

            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Settle：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                UnionPay_Delay(1000);
                if (vsStrOut.ToString().Substring(0, 2) != "00")
                {
                    // On failure the whole response is logged, not just the result code.
                    Km_Log.WriteLog(UnionType, "结算交易失败!" + vsStrOut + "", null);
                    _auo_param.msg = "结算交易失败!";
                    return -1;
                }
                UnionPay_Delay(1000);
                vsPrintFile = @"c:\gmc\toprint.txt";
                if (!File.Exists(vsPrintFile))
                {
                    Km_Log.WriteLog(UnionType, "打印文件" + vsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = vsPrintFile;
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }

        /// <summary>
        /// Sign-in fills the serial field with 64 '0' characters instead of spaces.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                _auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string vsTmp;
            string vsCashNo = (_auo_param.CashNo + "          ").Substring(0, 10);
            string vsOperNo = (_auo_param.OperNo + "          ").Substring(0, 10);
            string vsTransType = "0";
            vsTmp = new string('0', 12);

            StringBuilder vsStrIn = new StringBuilder(vsCashNo + vsOperNo + vsTransType + vsTmp + new string('0', 64) + "001");  //收银员号 + 操作员号 + 交易标识 + 金额 + 原交易序列号 + 保留区
            StringBuilder vsStrOut = new StringBuilder(255);
            try
            {
                CreditTrans(vsStrIn, vsStrOut);
                Km_Log.WriteLog(UnionType, "v5.UnionPay_Signin：**** vsStrIn=" + vsStrIn + "**** vsStrOut = " + vsStrOut + "", null);
                // The response is logged but its result code is never checked, so any call that
                // does not throw returns 1 with the completion message.
                UnionPay_Delay(1000);
                _auo_param.msg = "签到交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string vexs_sMsg = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(UnionType, vexs_sMsg, null);
                _auo_param.msg = "提示:" + vexs_sMsg;
                return -1;
            }
        }
    }
}

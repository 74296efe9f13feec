/*
 * Drives one bank-card payment terminal by passing fixed-width text requests to the native
 * Yada_Mpos routine in libmpos.dll and reading its fixed-width reply. Every public operation
 * follows the same path: check that the DLL exists in the current directory, collect extra input
 * through dialogs where needed, build a 189-character request, call the DLL, then read a
 * two-character status code and a 40-character description from the reply. The results go back to
 * the caller through the shared parameter object: msg gets a readable outcome, and PrintFile is
 * set when a print.txt receipt exists. Each method returns 1 on success and -1 on failure or
 * cancellation.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Printing;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations for this terminal. All of them share the single
    /// _auo_param field, so one instance should run only one operation at a time.
    /// </summary>
    public class Km_UnionPayyd2 : Km_UnionPayClass
    {
        /// <summary>
        /// Static label string whose parts are separated by '*'; nothing in this class reads it.
        /// </summary>
        public static string UnionType = "YD2:农商银行mis收银(亚大)*Km_UnionPayyd2";
        /// <summary>
        /// Holds the caller's parameter object for the operation in progress. Every public method
        /// reassigns it first, and UnionPay_Return passes it on unchanged when it delegates to
        /// UnionPay_Recall.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Native entry point. The first argument carries the request text and the second is a
        /// buffer the DLL fills with the reply; a return value of 0 means the call itself went
        /// through, and the reply then holds the business status.
        /// </summary>
        [DllImport("libmpos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int Yada_Mpos(StringBuilder inputData, StringBuilder outputData);


        public Km_UnionPayyd2()
        {
            funType = "1,2";
        }

        /// <summary>
        /// Queries the card balance with transaction code "02". It sends a zero amount, needs no
        /// dialog and does not set PrintFile, so on success the caller only gets a completion
        /// message.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The DLL is looked up in Environment.CurrentDirectory, not in the executable's
            // folder, so a change of working directory makes this check fail and the method
            // returns -1 without calling the terminal.
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            // Request layout: "02" plus twelve zeros for the amount (14 chars), 61 spaces, CashNo
            // padded to 8, OperNo padded to 9, and 97 spaces, which makes 189 in total. A CashNo
            // longer than 8 or an OperNo longer than 9 gives a negative count to the string
            // constructor, and the exception is thrown here, outside the try block, so it reaches
            // the caller.
            StringBuilder inputData = new StringBuilder("02000000000000" + new string(' ', 61) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 97));
            // The capacity of 2024 sets how much room the native call has for its reply text.
            StringBuilder outputData = new StringBuilder(2024);
            try
            {
                // This is the only method that logs the whole reply; the others log just the
                // status code.
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Balance 传入参数：" + inputData.ToString());
                int ret = Yada_Mpos(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Balance 传出参数：" + outputData.ToString());
                if (ret == 0)
                {
                    // The reply carries a status code at offsets 2–3, where "00" means approved,
                    // and a 40-character description at offsets 4–43. A reply shorter than 44
                    // characters makes Substring throw, and the catch below turns that into a -1
                    // result.
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "查询余额失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "查询余额失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        return -1;
                    }
                }
                else
                {
                    // A non-zero return from the DLL is still reported with the reply's code and
                    // description, so an empty or short reply lands in the catch block instead.
                    Km_Log.WriteLog("UnionPay", "查询余额失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                    _auo_param.msg = "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    return -1;
                }

                _auo_param.msg = "查询余额完成!" ;
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception raised inside the try block, including a failed DLL load or a
                // short reply, ends as -1 with the exception text in msg.
                string s = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                return -1;
            }
        }

        /// <summary>
        /// Voids an earlier transaction with code "01". Before anything is sent to the terminal,
        /// the cashier must enter the original voucher number in a dialog.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            // RetType is set only while the dialog is open and is cleared right after it closes,
            // so the dialog can read the mode but later code sees an empty value.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new f = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            f.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the dialog means the cashier cancelled, and nothing is sent to
            // the terminal.
            if (f.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string OrgSerialNo;
            StringBuilder inputData;
            StringBuilder outputData;
            // The amount is converted to whole cents and then zero-padded to 12 digits. For
            // example, "12.5" becomes 1250.0 and then "000000001250". Convert.ToInt32 rounds to
            // the nearest value, so 0.29 * 100 = 28.999999999999996 still becomes 29.
            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string cashMoney = intCashMoney.ToString("000000000000");
            // The voucher number must be at most 6 characters. A longer value makes the padding
            // count negative and throws before the try block.
            OrgSerialNo = f.OrgSerialNo + new string(' ', 6 - f.OrgSerialNo.Length);
            // Layout: "01", the 12-digit amount, 23 spaces, the 6-character voucher, 32 spaces,
            // CashNo (8), OperNo (9) and 97 spaces, which totals 189 characters, the same length
            // as every other request here.
            inputData = new StringBuilder("01" + cashMoney + new string(' ', 23) + OrgSerialNo + new string(' ', 32) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 97));
            outputData = new StringBuilder(2024);

            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Recall 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                // UnionPay_Delay(500) runs after the terminal returns and before the reply is
                // read; the balance and query operations skip it.
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Recall 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        {
                            // print.txt is looked for in the current directory only after an
                            // approved reply. If it is missing, PrintFile keeps whatever value the
                            // caller left in it.
                            string PrintPath = Environment.CurrentDirectory + "\\print.txt";
                            if (File.Exists(PrintPath))
                            {
                                _auo_param.PrintFile = PrintPath;
                            }
                        }
                        Km_Log.WriteLog("UnionPay", "撤销成功!");
                        _auo_param.msg = "撤消交易完成!" ;
                        ret = 1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }


        /// <summary>
        /// Reprints the last receipt with code "15". It uses the same layout as a void, but with a
        /// fixed voucher field of "000000", and it shows no dialog.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            string cashMoney;
            string RefeNo;
            StringBuilder inputData;
            StringBuilder outputData;

            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            cashMoney = intCashMoney.ToString("000000000000");
            // A voucher of all zeros is what separates this request from UnionPay_Reprint_Anyone,
            // which sends a number the cashier enters.
            RefeNo = "000000";
            // This totals 189 characters: "15", the 12-digit amount, 23 spaces, 6-character
            // voucher, 32 spaces, CashNo (8), OperNo (9) and 97 spaces.
            inputData = new StringBuilder("15" + cashMoney + new string(' ', 23) + RefeNo + new string(' ', 32) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 97));
            outputData = new StringBuilder(2024);


            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Reprint 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Reprint 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        {
                            string PrintPath = Environment.CurrentDirectory + "\\print.txt";
                            if (File.Exists(PrintPath))
                            {
                                _auo_param.PrintFile = PrintPath;
                            }
                        }
                        Km_Log.WriteLog("UnionPay", "重打印成功!");
                        _auo_param.msg = "重打印操作完成!" ;
                        ret = 1;
                    }
                }
                else
                {

                    // On this path msg is set but no log line is written, so the only log for a
                    // failed reprint is the status code logged above.
                    _auo_param.msg = "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Reprints a chosen receipt with code "15", using the voucher number the cashier enters in
        /// the same dialog the void uses. Cancelling returns -1 with nothing sent.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new f = new Km_UnionRetMemoBankForm_new(_auo_param, "原票据号_6/");
            f.ShowDialog();
            _auo_param.RetType = "";
            if (f.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }
            string cashMoney, RefeNo;
            StringBuilder inputData;
            StringBuilder outputData;

            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            cashMoney = intCashMoney.ToString("000000000000");
            // The voucher number the cashier entered is padded to 6 characters; more than 6 throws
            // before the try block.
            RefeNo = f.OrgSerialNo + new string(' ', 6 - f.OrgSerialNo.Length);
            inputData = new StringBuilder("15" + cashMoney + new string(' ', 23) + RefeNo + new string(' ', 32) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 97));
            outputData = new StringBuilder(2024);


            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Reprint_Anyone 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Reprint_Anyone 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        {
                            string PrintPath = Environment.CurrentDirectory + "\\print.txt";
                            if (File.Exists(PrintPath))
                            {
                                _auo_param.PrintFile = PrintPath;
                            }
                        }
                        Km_Log.WriteLog("UnionPay", "重打印成功!");
                        _auo_param.msg = "重打印操作完成!" ;
                        ret = 1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Reprint_Anyone 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Handles refunds with code "05". First a dialog chooses between voiding and refunding; a
        /// void is handed to UnionPay_Recall, and a refund then follows either a QR-code path or a
        /// bank-card path.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            string payway = "", memostr = "";
            string cashMoney;
            string OrgSerialNo, OrgReferNo, OrgAuthId, OrgTerminalId, OrgMerchantId;
            StringBuilder inputData;
            StringBuilder outputData;
            OrgSerialNo = "";
            OrgReferNo = "";
            OrgTerminalId = "";
            OrgMerchantId = "";
            OrgAuthId = "";

            Km_UnionRetTypeSelect rts = new Km_UnionRetTypeSelect();
            rts.ShowDialog();
            // An empty choice cancels the whole operation. The exact string "撤消交易" delegates to
            // UnionPay_Recall, which shows its own voucher dialog and returns its own result.
            if (rts.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (rts.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            // MobilePay must parse as an integer, or Int32.Parse throws outside any try block.
            // Only at 2 or above is the payment-way chooser shown; below that, payway stays empty
            // and the card path is taken.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f = new Km_UnionPayway(_auo_param);
                f.ShowDialog();
                payway = f.Returns;
            }
            // The QR paths fill only memostr with the dialog's result. The original serial, auth,
            // terminal and merchant fields stay empty and are sent as spaces.
            if (payway == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo qr = new Km_UnionPaywayInfo("W1");
                qr.ShowDialog();
                memostr = qr.Returns;
            }
            else if (payway == "银联二维码(F3)")
            {
                Km_UnionPaywayInfo qr = new Km_UnionPaywayInfo("N1");
                qr.ShowDialog();
                memostr = qr.Returns;
            }
            else
            {
                // Any other payway, including an empty one, takes the bank-card path. That path
                // asks for the original serial number, authorization number and a 14-character
                // reference value.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new f = new Km_UnionRetMemoBankForm_new(_auo_param, "原流水号_6/原授权号_6/原交易日期_14/");
                f.ShowDialog();
                _auo_param.RetType = "";
                if (f.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                OrgSerialNo = f.OrgSerialNo;
                OrgAuthId = f.OrgAuthId;
                // The reference value is split by position: the first 8 characters go to the
                // terminal-id field and the next 6 to the merchant-id field. A value shorter than
                // 14 characters makes Substring throw outside the try block.
                OrgTerminalId = f.OrgReferNo.Substring(0, 8);
                OrgMerchantId = f.OrgReferNo.Substring(8, 6);
            }
            // Each original-transaction field is space-padded to its fixed width (6, 6, 8 and 6).
            // Any value longer than its width throws when the padding is built.
            OrgSerialNo = OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length);
            OrgAuthId = OrgAuthId + new string(' ', 6 - OrgAuthId.Length);
            OrgTerminalId = OrgTerminalId + new string(' ', 8 - OrgTerminalId.Length);
            OrgMerchantId = OrgMerchantId + new string(' ', 6 - OrgMerchantId.Length);
            // The QR-path text gets a 33-character slot in the refund request, while UnionPay_Sale
            // allows 64 for the same kind of text.
            memostr = memostr + new string(' ', 33 - memostr.Length);
            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            cashMoney = intCashMoney.ToString("000000000000");
            // Layout: "05", amount (12), 23 spaces, serial (6), auth (6), 12 spaces, terminal (8),
            // merchant (6), CashNo (8), OperNo (9), memo (33) and 64 spaces, which comes to 189
            // characters.
            inputData = new StringBuilder("05" + cashMoney + new string(' ', 23) + OrgSerialNo + OrgAuthId + new string(' ', 12) + OrgTerminalId + OrgMerchantId
                + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + memostr + new string(' ', 64));
            outputData = new StringBuilder(2024);

            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Return 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Return 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败：" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "退货失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        {
                            string PrintPath = Environment.CurrentDirectory + "\\print.txt";
                            if (File.Exists(PrintPath))
                            {
                                _auo_param.PrintFile = PrintPath;
                            }
                        }
                        Km_Log.WriteLog("UnionPay", "退货成功!");
                        _auo_param.msg = "退货操作完成!";
                        ret = 1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败：" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                    _auo_param.msg = "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }


        /// <summary>
        /// Starts a sale with code "00". When MobilePay is 2 or more, the cashier can pick a QR
        /// payment way and supply its text; otherwise a plain card sale is sent.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            string payway = "", memostr = "";
            // If the chooser returns anything other than the two QR labels, memostr stays empty
            // and the request is a card sale with a blank memo area.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f = new Km_UnionPayway(_auo_param);
                f.ShowDialog();
                payway = f.Returns;
                if (payway == "微信支付宝(F2)")
                {
                    // The sale passes "W" and "N" to the info dialog, while the refund passes "W1"
                    // and "N1". The dialog's Returns becomes the memo text either way.
                    Km_UnionPaywayInfo qr = new Km_UnionPaywayInfo("W");
                    qr.ShowDialog();
                    memostr = qr.Returns;
                }
                else if (payway == "银联二维码(F3)")
                {
                    Km_UnionPaywayInfo qr = new Km_UnionPaywayInfo("N");
                    qr.ShowDialog();
                    memostr = qr.Returns;
                }
            }
            // The memo is padded to 64 characters. Longer text throws outside the try block.
            memostr = memostr + new string(' ', 64 - memostr.Length);
            string cashMoney;
            StringBuilder inputData;
            StringBuilder outputData;

            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            cashMoney = intCashMoney.ToString("000000000000");
            // Layout: "00", amount (12), 61 spaces, CashNo (8), OperNo (9), 33 spaces and memo
            // (64), which totals 189 characters. The memo takes the last 64 positions, where a
            // refund puts its 33-character memo before 64 spaces.
            inputData = new StringBuilder("00" + cashMoney + new string(' ', 61) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 33) + memostr);
            outputData = new StringBuilder(2024);

            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Sale 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Sale 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败：" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "消费失败：" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        {
                            string PrintPath = Environment.CurrentDirectory + "\\print.txt";
                            if (File.Exists(PrintPath))
                            {
                                _auo_param.PrintFile = PrintPath;
                            }
                        }
                        Km_Log.WriteLog("UnionPay", "消费成功!");
                        _auo_param.msg = "刷卡消费完成!" ;
                        ret = 1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败：" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                    _auo_param.msg = "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sends a transaction query with code "17", carrying the current amount. On success it
        /// only sets msg: it does not set PrintFile and does not call UnionPay_Delay.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            string cashMoney;
            StringBuilder inputData;
            StringBuilder outputData;
            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            cashMoney = intCashMoney.ToString("000000000000");
            // This has the same 189-character layout as the balance request, but with the real
            // amount in place of zeros.
            inputData = new StringBuilder("17" + cashMoney + new string(' ', 61) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 97));
            outputData = new StringBuilder(2024);

            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Search_Sale 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Search_Sale 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "交易查询失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "交易查询失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "交易查询成功!");
                        _auo_param.msg = "查询操作完成!" ;
                        ret = 1;
                    }
                }
                else
                {
                    // The failure message reuses the card-transaction wording and writes no log
                    // line; the status code logged above is the only trace.
                    _auo_param.msg = "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Runs settlement with code "18" and the current amount. On approval it offers print.txt
        /// as the receipt like the sale and refund operations do, but it writes no success log
        /// line.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\libmpos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "缺少银联支持动态库文件：libmpos.dll";
                return -1;
            }
            string cashMoney;
            StringBuilder inputData;
            StringBuilder outputData;

            int intCashMoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            cashMoney = intCashMoney.ToString("000000000000");
            // This has the same 189-character layout as the query request, with "18" as the
            // transaction code.
            inputData = new StringBuilder("18" + cashMoney + new string(' ', 61) + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 9 - _auo_param.OperNo.Length) + new string(' ', 97));
            outputData = new StringBuilder(2024);

            int ret;
            try
            {
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Settle 传入参数：" + inputData.ToString());
                ret = Yada_Mpos(inputData, outputData);
                UnionPay_Delay(500);
                Km_Log.WriteLog("UnionPay", "yd2.UnionPay_Settle 传出参数：" + outputData.ToString().Substring(2, 2));
                if (ret == 0)
                {
                    if ((outputData.ToString().Substring(2, 2) != "00"))
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                        _auo_param.msg = "结算失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40);
                        ret = -1;
                    }
                    else
                    {
                        {
                            string PrintPath = Environment.CurrentDirectory + "\\print.txt";
                            if (File.Exists(PrintPath))
                            {
                                _auo_param.PrintFile = PrintPath;
                            }
                        }
                        _auo_param.msg = "结算完成!";
                        ret = 1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + outputData.ToString().Substring(2, 2) + ";描述：" + outputData.ToString().Substring(4, 40));
                    // Unlike the other methods, this failure message leaves out the reply's code
                    // and description; they appear only in the log line above.
                    _auo_param.msg = "刷卡交易失败!";
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                string s = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", s);
                _auo_param.msg = "提示:" + s;
                ret = -1;
            }
            return ret;
        }

    }
}

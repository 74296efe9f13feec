/*
 * Runs bank-card and WeChat/Alipay payments through two native DLLs under c:\AllPaySoftpos,
 * overriding the Km_UnionPayClass operations: sale, recall, return, reprint, balance, sign-in and
 * settlement. Each operation checks that its DLL file exists, may ask the cashier to choose the
 * card or scan channel when MobilePay is 2 or more, and collects original-transaction data through
 * modal dialogs. It then builds a space-padded fixed-width request, calls ScanPayMain or
 * AllPaySoftposMain, and reads results from fixed character positions in the reply. Results are
 * written into the shared _auo_param (msg, CardNo, SaleMoney, PrintFile). Every operation returns
 * 1 on success and -1 on failure or cancellation.
 */
using System;
using System.Text;
using System.IO;

namespace talmenex.Km_UnionPayAll
{ //合肥商通软POS银联支付方式
    public class Km_UnionPayht : Km_UnionPayClass
    {
        /// <summary>
        /// Each public method assigns its argument here before doing anything else. All later reads
        /// and writes in that call go through this field, including the dialogs that receive it.
        /// When UnionPay_Return hands off to UnionPay_Recall, the same object is assigned again.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Card-channel entry point. The request string goes in, and the DLL writes its reply into
        /// the response StringBuilder, whose capacity sizes that buffer. No method reads the int
        /// result; success is judged only by the reply's first two characters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("c:\\AllPaySoftpos\\SoftPosAllPay.dll", EntryPoint = "AllPaySoftposMain", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int AllPaySoftposMain(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Scan-channel entry point, with the same signature and marshalling as AllPaySoftposMain.
        /// It is used only when the cashier picked the WeChat/Alipay option in Km_UnionPayway.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("c:\\AllPaySoftpos\\ScanPaySoftPos.dll", EntryPoint = "ScanPayMain", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int ScanPayMain(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Static descriptor holding the tag HT, a display label and, after the asterisk, this
        /// class's name. Nothing in this class reads it.
        /// </summary>
        public static string UnionType = "HT:合肥商通软POS*Km_UnionPayht";
        /// <summary>
        /// Static, so every instance shares it. It starts at "0", and UfBankPayflow is called after
        /// a successful sale, recall or return only while it is "1".
        /// </summary>
        public static string writeflow = "0";


        /// <summary>
        /// Balance query: sends transaction code 03 with an all-zero amount. On status 00 it reads
        /// the card number and the balance from the reply. The reply buffer here has capacity 750,
        /// while the other operations use 609.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string CTransRqst;
            string Qrcodepay="";
            string FileCmb = DllName + "\\ScanPaySoftPos.dll";

            _auo_param = auo_param;
            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }

            // MobilePay is parsed with int.Parse, so it must be numeric text; anything else throws
            // FormatException outside the try block, and the exception reaches the caller. At 2 or
            // above, the scan DLL must exist and the cashier chooses the channel; below 2 the card
            // channel is used with no dialog.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                string FileCmb2 = DllName + "\\ScanPaySoftPos.dll";
                _auo_param = auo_param;
                if (!File.Exists(FileCmb2))
                {
                    _auo_param.msg = DllName + "目录下未找到动态库文件ScanPaySoftPos.dll!";
                    return -1;
                }
                Km_UnionPayway Km_UnionPaywayfrm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayfrm.ShowDialog();
                // Only the exact button text 微信支付宝(F2) switches to the scan channel. Any other
                // result, including closing the dialog, keeps the card channel.
                if (Km_UnionPaywayfrm.Returns == "微信支付宝(F2)")
                {
                    Qrcodepay = "1";
                }

            }


            string AppendDateMoney = "000000000000";
            if (Qrcodepay=="1"){
             // Request layout, shared by every operation: fields separated by single spaces are
             // CashNo left-justified in 8, OperNo in 6, a two-character transaction code, a
             // 12-digit amount in cents, an 8-wide field, a 6-wide field, a 12-wide field, a
             // channel flag, "000", and 300 blanks with a trailing space. Example: CashNo "01"
             // becomes "01" plus 6 pad spaces plus the separator. A CashNo longer than 8 or an
             // OperNo longer than 6 makes the pad count negative, so new string throws
             // ArgumentOutOfRangeException before the try block.
             CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                   + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                   + "03" + new string(' ', 1)
                   + AppendDateMoney + new string(' ', 1)
                   + new string(' ', 8) + new string(' ', 1)
                   + new string(' ', 6) + new string(' ', 1)
                   + new string(' ', 12) + new string(' ', 1)
                   + "1" + new string(' ', 30) + new string(' ', 1)
                   + "000"+ new string(' ', 1)
                   + new string(' ', 300) + new string(' ', 1);
            }else{
                 // Card-channel balance request: the same layout with flag "1" and no 30-character
                 // field after it.
                 CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                   + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                   + "03" + new string(' ', 1)
                   + AppendDateMoney + new string(' ', 1)
                   + new string(' ', 8) + new string(' ', 1)
                   + new string(' ', 6) + new string(' ', 1)
                   + new string(' ', 12) + new string(' ', 1)
                   + "1" + new string(' ', 1)
                   + "000"+ new string(' ', 1)
                   + new string(' ', 300) + new string(' ', 1);
            }
            StringBuilder strB = new StringBuilder(CTransRqst);
            // The native call fills this buffer, and the reply's fixed positions are read from its
            // string form below.
            StringBuilder CTransRspse = new StringBuilder(750);

            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                if (Qrcodepay == "1")
                {
                    ScanPayMain(strB, CTransRspse);
                }
                else
                {
                    AllPaySoftposMain(strB, CTransRspse);
                }
                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                // The first two reply characters are the status, and only "00" counts as success.
                // A reply shorter than 2 characters makes Substring throw, which the catch turns
                // into -1.
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    // Characters 47 to 86 (40 characters) carry the failure text. If the reply is
                    // shorter than 87 characters, Substring throws, and msg then carries the
                    // exception message instead.
                    _auo_param.msg = "查余失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }
                // Characters 7 to 26 hold the card number, which is stored untrimmed and 20 wide.
                _auo_param.CardNo = CTransRspse.ToString().Substring(7, 20);
                // Characters 34 to 45 hold the balance in cents. For example, "000000012345"
                // parses to 12345 and is divided by 100.0 to give 123.45, which overwrites
                // SaleMoney.
                _auo_param.SaleMoney = Convert.ToDouble(CTransRspse.ToString().Substring(34, 12)) / 100.0;

                Km_Log.WriteLog("UnionPay", "查询余额完成!", null);
                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception from the native call or the reply parsing ends here: it is logged,
                // msg is set with a prompt prefix, and -1 is returned.
                string EMsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }
        }
        /// <summary>
        /// Recall: asks for the original voucher number, then sends transaction code 01 with
        /// SaleMoney as the amount. The scan flag is "2" and the card flag is "1". On success it
        /// may record a flow entry and sets the receipt file path.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string TransType, _SalesReferNo, Qrcode, PrintFile;
            string Qrcodepay = "0";
            string FileCmb = DllName + "\\SoftPosAllPay.dll";

            _auo_param = auo_param;
            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                string FileCmb2 = DllName + "\\ScanPaySoftPos.dll";
                _auo_param = auo_param;
                if (!File.Exists(FileCmb2))
                {
                    _auo_param.msg = DllName + "目录下未找到动态库文件ScanPaySoftPos.dll!";
                    return -1;
                }
                Km_UnionPayway Km_UnionPaywayfrm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayfrm.ShowDialog();
                if (Km_UnionPaywayfrm.Returns == "微信支付宝(F2)")
                {
                    Qrcodepay = "1";
                }

            }
            // RetType is set only while the voucher dialog, which receives _auo_param, is open,
            // and is cleared right after so later calls start blank.
            _auo_param.RetType = "撤消交易";
            // The field spec asks for the original voucher number with length 6, which is the
            // width of the request field it fills.
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            Km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the cashier cancelled, so the method stops with -1 before any
            // DLL call.
            if (Km_UnionRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            _SalesReferNo = Km_UnionRetMemoBankForm.OrgReferNo;


            string AppendDateMoney;
            // SaleMoney in yuan becomes whole cents. For example, 12.34 * 100 is
            // 1233.9999999999998, Convert.ToInt32 rounds it to 1234, and the result formats as
            // "000000001234". Amounts above int.MaxValue cents throw OverflowException outside the
            // try block.
            int _SaleMoney2 = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            AppendDateMoney = _SaleMoney2.ToString("000000000000");
            string CTransRqst;
            if (Qrcodepay == "1")
            {
                // The voucher number fills the 6-wide field; a longer value makes the pad count
                // negative and throws before the try block. The flag "2" is followed by a blank
                // 30-character field.
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "01" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + new string(' ', 8) + new string(' ', 1)
                      + _SalesReferNo + new string(' ', 6 - _SalesReferNo.Length) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                      + "2" + new string(' ', 1) + new string(' ', 30) + new string(' ', 1)
                      + "000" + new string(' ', 1)
                      + new string(' ', 300) + new string(' ', 1);
            }
            else
            {
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "01" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + new string(' ', 8) + new string(' ', 1)
                      + _SalesReferNo + new string(' ', 6 - _SalesReferNo.Length) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                      + "1" + new string(' ', 1)
                      + "000" + new string(' ', 1)
                      + new string(' ', 300) + new string(' ', 1);
            }

            StringBuilder strB = new StringBuilder(CTransRqst);
            StringBuilder CTransRspse = new StringBuilder(609);
            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                if (Qrcodepay == "1")
                {
                    ScanPayMain(strB, CTransRspse);
                }
                else
                {
                    AllPaySoftposMain(strB, CTransRspse);
                }

                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                // Same status rule as the other operations: anything but "00" in the first two
                // characters fails, with the text taken from characters 47 to 86.
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤消失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }
                _auo_param.CardNo = CTransRspse.ToString().Substring(7, 20);

                // The transaction-type code passed to UfBankPayflow, following the legend in the
                // trailing comment.
                TransType = "2";//交易类型 1—消费;2—撤销;3—退货
                string Qrcodetype;
                // Characters 121 to 130, trimmed, name the wallet. A reply shorter than 131
                // characters throws here and the method returns -1 even though the status was 00.
                Qrcodetype = CTransRspse.ToString().Substring(121, 10).Trim();
                // Wallet mapping: text containing 支付宝 gives "2", text containing 微信 gives "1", and
                // anything else gives "3". The card channel always gives "3".
                if (Qrcodepay == "1")
                {
                    if (Qrcodetype.IndexOf("支付宝") >= 0)
                    {
                        Qrcode = "2";
                    }
                    else if (Qrcodetype.IndexOf("微信") >= 0)
                    {
                        Qrcode = "1";
                    }
                    else
                    {
                        Qrcode = "3";
                    }
                }
                else
                {
                    Qrcode = "3";
                }
                if (writeflow == "1")
                {
                    UfBankPayflow(TransType, Qrcode, _auo_param);
                }

                // Each channel leaves its receipt in a different file under the DLL folder.
                if (Qrcodepay == "1")
                {
                    PrintFile = DllName + "\\Scanreceipt.txt";
                }
                else
                {
                    PrintFile = DllName + "\\receipt.txt";
                }
                // PrintFile is set only when the receipt exists; otherwise _auo_param.PrintFile
                // keeps whatever value it had before.
                if (File.Exists(PrintFile) == true)
                {
                    _auo_param.PrintFile = PrintFile;
                }
                Km_Log.WriteLog("UnionPay", "撤消完成!", null);
                _auo_param.msg = "撤消完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string EMsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }

        }
        /// <summary>
        /// Reprint: asks for the original voucher number and sends transaction code 04 with a zero
        /// amount. On success it sets CardNo and the receipt path. It writes no flow record.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string CTransRqst;
            string PrintFile;
            string Qrcodepay = "0";
            string FileCmb = DllName + "\\SoftPosAllPay.dll";
            _auo_param = auo_param;
            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                string FileCmb2 = DllName + "\\ScanPaySoftPos.dll";
                _auo_param = auo_param;
                if (!File.Exists(FileCmb2))
                {
                    _auo_param.msg = DllName + "目录下未找到动态库文件ScanPaySoftPos.dll!";
                    return -1;
                }
                Km_UnionPayway Km_UnionPaywayfrm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayfrm.ShowDialog();
                if (Km_UnionPaywayfrm.Returns == "微信支付宝(F2)")
                {
                    Qrcodepay = "1";
                }

            }

            // The same RetType set-and-clear pattern as in recall, but with the reprint label.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            Km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }
            string AppendDateMoney;
            string SalesReferNo = Km_UnionRetMemoBankForm.OrgReferNo;
            AppendDateMoney = "000000000000";
            if (Qrcodepay == "1")
            {
                // Same layout as the recall request, except for the 04 code and the zero amount.
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                  + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                  + "04" + new string(' ', 1)
                  + AppendDateMoney + new string(' ', 1)
                  + new string(' ', 8) + new string(' ', 1)
                  + SalesReferNo + new string(' ', 6 - SalesReferNo.Length) + new string(' ', 1)
                  + new string(' ', 12) + new string(' ', 1)
                  + "2" + new string(' ', 1) + new string(' ', 30) + new string(' ', 1)
                  + "000" + new string(' ', 1) + new string(' ', 1)
                  + new string(' ', 300) + new string(' ', 1);
            }
            else
            {
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                  + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                  + "04" + new string(' ', 1)
                  + AppendDateMoney + new string(' ', 1)
                  + new string(' ', 8) + new string(' ', 1)
                  + SalesReferNo + new string(' ', 6 - SalesReferNo.Length) + new string(' ', 1)
                  + new string(' ', 12) + new string(' ', 1)
                  + "1" + new string(' ', 1)
                  + "000" + new string(' ', 1)
                  + new string(' ', 300) + new string(' ', 1);
            }
            StringBuilder strB = new StringBuilder(CTransRqst);
            StringBuilder CTransRspse = new StringBuilder(609);
            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                if (Qrcodepay == "1")
                {
                    ScanPayMain(strB, CTransRspse);
                }
                else
                {
                    AllPaySoftposMain(strB, CTransRspse);
                }
                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                // A non-00 status returns -1 with the reply's failure text. This happens before
                // CardNo or the receipt path is touched.
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }
                _auo_param.CardNo = CTransRspse.ToString().Substring(7, 20);
                // The scan receipt is looked up as scanreceipt.txt and the card receipt as
                // receipt.txt.
                if (Qrcodepay == "1")
                {
                    PrintFile = DllName + "\\scanreceipt.txt";
                }
                else
                {
                    PrintFile = DllName + "\\receipt.txt";
                }

                if (File.Exists(PrintFile) == true)
                {
                    _auo_param.PrintFile = PrintFile;
                }
                Km_Log.WriteLog("UnionPay", "重打印完成!", null);
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string EMsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }

        }
        /// <summary>
        /// Return: first asks whether this is a recall or a return. For a return it collects the
        /// original reference number and date, and sends transaction code 02 with SaleMoney as the
        /// amount.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string _SalesReferNo, PrintFile;
            string Qrcodepay = "0";
            string FileCmb = DllName + "\\SoftPosAllPay.dll";

            _auo_param = auo_param;
            // This dialog runs before any DLL check. Choosing 撤消交易 hands the whole operation to
            // UnionPay_Recall, which runs its own checks and dialogs and returns its result
            // unchanged.
            Km_UnionRetTypeSelect Km_UnionRetTypeSelectfrm = new Km_UnionRetTypeSelect();
            Km_UnionRetTypeSelectfrm.ShowDialog();
            if (Km_UnionRetTypeSelectfrm.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }

            // MobilePay gates the channel choice here as in the other methods. FileCmb is reused
            // for the scan DLL path.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                FileCmb = DllName + "\\ScanPaySoftPos.dll";
                if (!File.Exists(FileCmb))
                {
                    _auo_param.msg = DllName + "目录下未找到动态库文件ScanPaySoftPos.dll!";
                    return -1;
                }
                Km_UnionPayway Km_UnionPaywayfrm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayfrm.ShowDialog();
                if (Km_UnionPaywayfrm.Returns == "微信支付宝(F2)")
                {
                    Qrcodepay = "1";
                }

            }

            _auo_param.RetType = "退货";
            // The spec asks for two values: the original reference number, width 12, and the
            // original transaction date, width 8. They are read back from OrgReferNo and
            // OrgAuthId.
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            Km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联退货操作";
                return -1;
            }
            _SalesReferNo = Km_UnionRetMemoBankForm.OrgReferNo;
            string ReBillDate = Km_UnionRetMemoBankForm.OrgAuthId;
            string AppendDateMoney;
            // Amount conversion with the same rounding and overflow behaviour as in recall. For
            // example, 5.5 becomes 550, which formats as "000000000550".
            int _SaleMoney2 = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            AppendDateMoney = _SaleMoney2.ToString("000000000000");
            string CTransRqst;
            if (Qrcodepay == "1")
            {
                // The date fills the 8-wide field and the reference number fills a 12-wide field,
                // where the other operations use 6. This request is therefore 6 characters longer
                // than theirs. A date over 8 characters or a reference over 12 throws before the
                // try block.
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "02" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + ReBillDate + new string(' ', 8 - ReBillDate.Length) + new string(' ', 1)
                      + _SalesReferNo + new string(' ', 12 - _SalesReferNo.Length) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                      + "2" + new string(' ', 1) + new string(' ', 30) + new string(' ', 1)
                      + "000" + new string(' ', 1)
                      + new string(' ', 300) + new string(' ', 1);
            }
            else
            {
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "02" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + ReBillDate + new string(' ', 8 - ReBillDate.Length) + new string(' ', 1)
                      + _SalesReferNo + new string(' ', 12 - _SalesReferNo.Length) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                      + "1" + new string(' ', 1)
                      + "000" + new string(' ', 1)
                      + new string(' ', 300) + new string(' ', 1);
            }
            StringBuilder strB = new StringBuilder(CTransRqst);
            StringBuilder CTransRspse = new StringBuilder(609);
            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                if (Qrcodepay == "1")
                {
                    ScanPayMain(strB, CTransRspse);
                }
                else
                {
                    AllPaySoftposMain(strB, CTransRspse);
                }

                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }
                _auo_param.CardNo = CTransRspse.ToString().Substring(7, 20);

                string TransType2 = "2";//交易类型 1—消费;2—撤销;3—退货
                string Qrcodetype;
                string Qrcode2;
                // Characters 121 to 130 are read as in recall; a reply shorter than 131 characters
                // throws and returns -1.
                Qrcodetype = CTransRspse.ToString().Substring(121, 10).Trim();
                // The same wallet mapping as in recall: 支付宝 gives "2", 微信 gives "1", and any other
                // text or the card channel gives "3".
                if (Qrcodepay == "1")
                {
                    if (Qrcodetype.IndexOf("支付宝") >= 0)
                    {
                        Qrcode2 = "2";
                    }
                    else if (Qrcodetype.IndexOf("微信") >= 0)
                    {
                        Qrcode2 = "1";
                    }
                    else
                    {
                        Qrcode2 = "3";
                    }
                }
                else
                {
                    Qrcode2 = "3";
                }
                // The flow record is written only when the static writeflow is "1".
                if (writeflow == "1")
                {
                    UfBankPayflow(TransType2, Qrcode2, _auo_param);
                }

                if (Qrcodepay == "1")
                {
                    PrintFile = DllName + "\\scanreceipt.txt";
                }
                else
                {
                    PrintFile = DllName + "\\receipt.txt";
                }

                if (File.Exists(PrintFile) == true)
                {
                    _auo_param.PrintFile = PrintFile;
                }
                Km_Log.WriteLog("UnionPay", "退货完成!", null);
                _auo_param.msg = "退货完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string EMsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }
        }
        /// <summary>
        /// Sale: sends transaction code 00 with SaleMoney in cents. On the scan channel it first
        /// collects a payment code that goes into the request. On success it sets CardNo, may
        /// record a flow entry with type "1", and sets the receipt path.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string CTransRqst, AppendDateMoney, qrstr = "";
            string Qrcodepay = "0";
            string FileCmb = DllName + "\\SoftPosAllPay.dll";

            _auo_param = auo_param;

            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                FileCmb = DllName + "\\ScanPaySoftPos.dll";
                if (!File.Exists(FileCmb))
                {
                    _auo_param.msg = DllName + "目录下未找到动态库文件ScanPaySoftPos.dll!";
                    return -1;
                }
                Km_UnionPayway Km_UnionPaywayfrm = new Km_UnionPayway(_auo_param);
                Km_UnionPaywayfrm.ShowDialog();
                if (Km_UnionPaywayfrm.Returns == "微信支付宝(F2)")
                {
                    Qrcodepay = "1";
                    // The "W" dialog returns the payment code typed or scanned by the cashier. A
                    // blank or whitespace-only result cancels the sale with -1.
                    Km_UnionPaywayInfo Km_UnionPaywayInfofrm = new Km_UnionPaywayInfo("W");
                    Km_UnionPaywayInfofrm.ShowDialog();
                    qrstr = Km_UnionPaywayInfofrm.Returns;
                    if (qrstr.Trim() == "")
                    {
                        _auo_param.msg = "取消银联消费交易操作";
                        return -1;
                    }
                }

            }
            //将小数转整数*100
            int SaleMoney2 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Twelve-digit zero-padded cents. For example, 100.00 yuan gives 10000, which formats
            // as "000000010000".
            AppendDateMoney = SaleMoney2.ToString("000000000000");
            if (Qrcodepay == "1")
            {
                // The payment code is left-justified in a 30-wide field after flag "2". A code
                // longer than 30 characters makes the pad count negative and throws before the try
                // block.
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                       + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                       + "00" + new string(' ', 1)
                       + AppendDateMoney + new string(' ', 1)
                       + new string(' ', 8) + new string(' ', 1)
                       + new string(' ', 6) + new string(' ', 1)
                       + new string(' ', 12) + new string(' ', 1)
                       + "2" + new string(' ', 1) + qrstr + new string(' ', 30 - qrstr.Length) + new string(' ', 1)
                       + "000" + new string(' ', 1)
                       + new string(' ', 300) + new string(' ', 1);
            }
            else
            {
                CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "00" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + new string(' ', 8) + new string(' ', 1)
                      + new string(' ', 6) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                      + "1" + new string(' ', 1)
                      + "000" + new string(' ', 1)
                      + new string(' ', 300) + new string(' ', 1);
            }
            StringBuilder strB = new StringBuilder(CTransRqst);
            StringBuilder CTransRspse = new StringBuilder(609);
            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                if (Qrcodepay == "1")
                {
                    ScanPayMain(strB, CTransRspse);
                }
                else
                {
                    AllPaySoftposMain(strB, CTransRspse);
                }

                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                // The status check comes first; a failed sale leaves CardNo and PrintFile
                // untouched.
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "消费失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }
                _auo_param.CardNo = CTransRspse.ToString().Substring(7, 20);
                string Qrcode;
                string TransType = "1";//交易类型 1—消费;2—撤销;3—退货
                string Qrcodetype;
                // Characters 121 to 130, trimmed, give the wallet name used for the mapping below.
                // A reply shorter than 131 characters throws here and returns -1.
                Qrcodetype = CTransRspse.ToString().Substring(121, 10).Trim();
                if (Qrcodepay == "1")
                {
                    if (Qrcodetype.IndexOf("支付宝") >= 0)
                    {
                        Qrcode = "2";
                    }
                    else if (Qrcodetype.IndexOf("微信") >= 0)
                    {
                        Qrcode = "1";
                    }
                    else
                    {
                        Qrcode = "3";
                    }
                }
                else
                {
                    Qrcode = "3";
                }
                // The flow record is passed the transaction type "1", the wallet code and
                // _auo_param.
                if (writeflow == "1")
                {
                    UfBankPayflow(TransType, Qrcode, _auo_param);
                }
                string PrintFile;
                if (Qrcodepay == "1")
                {
                    PrintFile = DllName + "\\scanreceipt.txt";
                }
                else
                {
                    PrintFile = DllName + "\\receipt.txt";
                }

                // A missing receipt file leaves PrintFile as it was.
                if (File.Exists(PrintFile) == true)
                {
                    _auo_param.PrintFile = PrintFile;
                }
                Km_Log.WriteLog("UnionPay", "消费完成!", null);
                _auo_param.msg = "消费完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string EMsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }
        }
        /// <summary>
        /// Settlement: always uses the card DLL with transaction code 06 and a zero amount, with no
        /// MobilePay check and no dialogs. On success it sets CardNo and the receipt path.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string CTransRqst;
            string FileCmb = DllName + "\\SoftPosAllPay.dll";

            _auo_param = auo_param;

            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }
            string AppendDateMoney = "000000000000";
            // Fixed request with code 06 and blank 8-, 6- and 12-wide fields. Only the CashNo and
            // OperNo widths can make it throw.
            CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "06" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + new string(' ', 8) + new string(' ', 1)
                      + new string(' ', 6) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                       + "1" + new string(' ', 1)
                      + "000" + new string(' ', 1)
                            + new string(' ', 300) + new string(' ', 1);

            StringBuilder strB = new StringBuilder(CTransRqst);
            StringBuilder CTransRspse = new StringBuilder(609);
            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                AllPaySoftposMain(strB, CTransRspse);
                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }
                // The 20-character field at position 7 is copied into CardNo even for settlement.
                _auo_param.CardNo = CTransRspse.ToString().Substring(7, 20);
                string PrintFile = DllName + "\\receipt.txt";
                if (File.Exists(PrintFile) == true)
                {
                    _auo_param.PrintFile = PrintFile;
                }
                Km_Log.WriteLog("UnionPay", "结算完成!", null);
                _auo_param.msg = "结算完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string EMsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }
        }
        /// <summary>
        /// Sign-in: sends transaction code 05 through the card DLL with a zero amount. Only the
        /// reply status is checked, so no card number or receipt path is set.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string DllName = "c:\\AllPaySoftpos";
            string CTransRqst;
            string FileCmb = DllName + "\\SoftPosAllPay.dll";

            _auo_param = auo_param;

            if (!File.Exists(FileCmb))
            {
                _auo_param.msg = DllName + "目录下未找到动态库文件SoftPosAllPay.dll!";
                return -1;
            }
            string AppendDateMoney = "000000000000";
            // Same fixed layout as settlement, but with code 05.
            CTransRqst = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + new string(' ', 1)
                      + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + new string(' ', 1)
                      + "05" + new string(' ', 1)
                      + AppendDateMoney + new string(' ', 1)
                      + new string(' ', 8) + new string(' ', 1)
                      + new string(' ', 6) + new string(' ', 1)
                      + new string(' ', 12) + new string(' ', 1)
                      + "1" + new string(' ', 1)
                      + "000" + new string(' ', 1)
                            + new string(' ', 300) + new string(' ', 1);

            StringBuilder strB = new StringBuilder(CTransRqst);
            StringBuilder CTransRspse = new StringBuilder(609);
            Km_Log.WriteLog("UnionPay", "传入：" + strB.ToString(), null);
            try
            {
                AllPaySoftposMain(strB, CTransRspse);
                Km_Log.WriteLog("UnionPay", "返回：" + CTransRspse.ToString(), null);
                // Any status other than "00" returns -1 with the failure text from characters 47
                // to 86. A reply shorter than 87 characters sends the method to the catch block
                // instead.
                if (CTransRspse.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败:" + CTransRspse.ToString().Substring(47, 40);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "签到完成!", null);
                _auo_param.msg = "签到完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string EMsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", EMsg, null);
                _auo_param.msg = "提示:" + EMsg;
                return -1;
            }
        }
    }
}

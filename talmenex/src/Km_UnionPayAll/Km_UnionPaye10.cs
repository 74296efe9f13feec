/*
 * Drives a payment terminal through one native entry point, BankTrans in MisPos.dll, with one
 * override per operation of the Km_UnionPayClass contract. Each method stores the caller's
 * Km_UnionPayParm in _auo_param, checks that MisPos.dll exists, and builds a fixed-width text
 * request from the cashier number, the operator number, a two-character transaction code and a
 * twelve-digit amount in cents. It sends the request and judges the reply by its first two
 * characters: "00" means success, and anything else copies the reply text at offset 127 into msg.
 * Each method returns 1 on success and -1 on failure or cancellation, and most also report the
 * P_TackSingle.txt path through PrintFile. Some operations first show modal forms to pick a
 * payment way, scan a code or enter original transaction data.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Data.Odbc;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override keeps the same order: assign _auo_param, check the DLL, build and log the
    /// request, call BankTrans, log the reply, test its code, then set msg and, for seven of the
    /// nine operations, PrintFile.
    /// </summary>
    public class Km_UnionPaye10 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the current call. Every public method overwrites it on entry and
        /// keeps the reference after returning. The payment-way and memo forms are constructed with
        /// it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Descriptor string; the text after the asterisk is this class's own name.
        /// </summary>
        public static string UnionType = "E10:联迪MisPos_V1.0.10接口*Km_UnionPaye10";

        /// <summary>
        /// Single native call for every operation: an ANSI request string goes in and the reply is
        /// written into the StringBuilder, whose capacity is 1024 in every caller. The int result
        /// is only logged; success is always decided from the reply text.
        /// </summary>
        [DllImport("MisPos.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int BankTrans(string inputData, StringBuilder outputData);

        /// <summary>
        ///  消费函数
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale sends code 00 for a card sale, or 60 when the QR option is picked in the
            // payment-way form. On success it copies the card number out of the reply.
            _auo_param = auo_param;

            // File.Exists with a bare file name resolves against the process's current directory,
            // not AppDir, so the result depends on where the application was started.
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iprint,
                iret;

            string
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s,
                s_data_qrcode = "",
                ls_Return = "",
                s_trans_type = "00";

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            // Cashier and operator numbers are left-aligned and space-padded to 8 characters; for
            // example, CashNo "12" becomes "12" plus six spaces. A value longer than 8 gives a
            // negative count, and new String throws before the try block is reached.
            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            // Amount in cents as 12 zero-padded digits: SaleMoney 12.34 becomes 1234 and then
            // "000000001234". The same conversion appears in every method, even those whose
            // request has no use for an amount.
            j = Convert.ToInt32(auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");

            // MobilePay must parse as an integer, and this parse sits outside the try. At 2 or
            // above the payment-way form is shown; otherwise ls_Return stays empty and the card
            // branch is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)  //聚合支付选择界面
            {
                // 聚合支付方式选择
                _auo_param.RetType = "消费";
                Km_UnionPayway wform = new Km_UnionPayway(_auo_param);
                wform.ShowDialog();
                _auo_param.RetType = "";
                ls_Return = wform.Returns;
            }

            // Only this exact returned caption selects the QR path. Any other text, including an
            // empty one, falls through to the card sale with code 00.
            if (ls_Return == "微信支付宝(F2)")
            {
                s_trans_type = "60";
                //扫描微信or支付宝付款吗
                Km_UnionPaywayInfo qrform = new Km_UnionPaywayInfo("");
                qrform.ShowDialog();
                s_data_qrcode = qrform.Returns;

                // An empty result from the scan form is treated as a cancel, and the method
                // returns -1 without calling the terminal.
                if (qrform.Returns=="")
                {
                    _auo_param.msg = "取消微信支付宝消费交易操作"; return -1;
                }
                // Layout: 8 cashier + 8 operator + 2 code + 12 amount, then blanks of 8, 12, 6, 6,
                // 6, 8, 2, 2, 12, 37 and 104, the literal "000", blanks of 20 and 50, the scanned
                // code padded to 300, and 30 blanks. The total is 636 characters. The scanned code
                // must not exceed 300 characters, or the padding count goes negative.
                sv_InData = s_PosId + s_OperId + s_trans_type + sv_mny_s +
                 new String(' ', 8) +
                 new String(' ', 12) +
                 new String(' ', 6) +
                 new String(' ', 6) +
                 new String(' ', 6) +
                 new String(' ', 8) +
                 new String(' ', 2) +
                 new String(' ', 2) +
                 new String(' ', 12) +
                 new String(' ', 37) +
                 new String(' ', 104) +
                 "000" +
                 new string(' ', 20) +
                 new String(' ', 50) +
                 s_data_qrcode + new String(' ', 300 - s_data_qrcode.Length) +
                 new String(' ', 30);

                Km_Log.WriteLog("UnionPay", " e10.UnionPay_Sale 传入参数:" + sv_InData);
            }else
            {
                s_trans_type = "00";
                // Same layout with code 00. Because s_data_qrcode is still empty here, the
                // 300-character field is all spaces.
                sv_InData = s_PosId + s_OperId + s_trans_type + sv_mny_s +
                    new String(' ', 8) +
                    new String(' ', 12) +
                    new String(' ', 6) +
                    new String(' ', 6) +
                    new String(' ', 6) +
                    new String(' ', 8) +
                    new String(' ', 2) +
                    new String(' ', 2) +
                    new String(' ', 12) +
                    new String(' ', 37) +
                    new String(' ', 104) +
                    "000" +
                    new string(' ', 20) +
                    new String(' ', 50) +
                    s_data_qrcode + new String(' ', 300 - s_data_qrcode.Length) +
                    new String(' ', 30);

                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Sale  传入参数:" + sv_InData);
            }

            try
            {
                // The reply must be long enough for the reads below. A failure reads 50 characters
                // from offset 127, so it needs at least 177; a success reads Substring(6, 36), so
                // it needs at least 42. A shorter reply throws and lands in the catch.
                iprint = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Sale  传出参数:" + sb_OutData.ToString());

                // Only the first two characters decide the outcome; iprint is never compared with
                // anything.
                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Sale  消费失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iprint.ToString() + "]传入参数: trans = 00,money = " + sv_mny_s + ",posid = " + s_PosId + ",operid = " + s_OperId);

                    // The 50 characters at offset 127 are appended to msg untrimmed, so any
                    // trailing padding in the reply stays in the message.
                    _auo_param.msg = "消费失败!" + sb_OutData.ToString().Substring(127, 50);

                    // Every jump to END_L sets j to -1 first, so the label returns -1 on all
                    // failure paths, even though j held the amount in cents until now.
                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!---[" + iprint.ToString() + "]");

                    // The outer call takes 36 characters from offset 6 and the inner one keeps the
                    // first 20, so CardNo is reply characters 6 through 25. No trimming is
                    // applied.
                    _auo_param.CardNo = sb_OutData.ToString().Substring(6, 36).Substring(0, 20); //交易卡号

                }
            }
            catch (Exception err)
            {
                // Any exception from the native call or from slicing the reply ends here. The
                // message goes back through msg with the "提示:" prefix, and the method returns -1.
                string ls_err = "e10.UnionPay_Sale  返回消费数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            // 写打印文件

            #region 写打印文件

            string ls_printfile;

            // The print-file path is built from AppDir, while the DLL check above used the current
            // directory.
            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            // A missing print file is only logged. PrintFile is still set and the method still
            // returns 1, so the caller has to check the file before printing. This method itself
            // writes nothing to it.
            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            _auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "消费完成!";


            #endregion


            // Success returns here, so END_L below is reached only through goto.
            return 1;



        END_L:

            return j;

        }



        /// <summary>
        ///  签到函数
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in sends code 05 in the shared 636-character layout with every optional field
            // blank. It sets only msg and leaves PrintFile as it was.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j = 0,
                iret;

            string
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s;

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            s_PosId = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            s_OperId = auo_param.OperNo + new String(' ', 8 - auo_param.OperNo.Length);
            // The amount field is filled from SaleMoney here too, although sign-in has no sale
            // amount of its own.
            j = Convert.ToInt32(auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");

            sv_InData = s_PosId + s_OperId + "05" + sv_mny_s +
                new String(' ', 8) +
                new String(' ', 12) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new string(' ', 300) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Signin  传入参数:" + sv_InData);
                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Signin  传出参数:" + sb_OutData.ToString());

                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Settle  签到失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 05,posid = " + s_PosId + ",operid = " + s_OperId);

                    // On failure, msg carries the reply's 50-character text from offset 127, in
                    // the same way as every other operation.
                    _auo_param.msg = "签到失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到交易成功!---[" + iret + "]");
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Signin   返回签到数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            // No print-file step follows sign-in; msg alone reports success.
            _auo_param.msg = "签到成功！";

            return 1;

        END_L:

            return j;

        }

        /// <summary>
        /// 聚合支付异常订单查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // Queries an aggregate-payment order with code 72. It runs only when MobilePay is 2 or
            // above; otherwise it returns -1 before reaching the terminal.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                s_PosId,
                s_OperId,
                sv_InData = "",
                s_data_qrcode = "",
                sv_mny_s,
                sv_trans_type = "";

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            j = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");

            // No form is shown here: the MobilePay value alone gates the call, and the request
            // carries only cashier, operator and amount, with every other field blank.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                sv_trans_type = "72";
                sv_InData = s_PosId + s_OperId + sv_trans_type + sv_mny_s +
                 new String(' ', 8) +
                 new String(' ', 12) +
                 new String(' ', 6) +
                 new String(' ', 6) +
                 new String(' ', 6) +
                 new String(' ', 8) +
                 new String(' ', 2) +
                 new String(' ', 2) +
                 new String(' ', 12) +
                 new String(' ', 37) +
                 new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new String(' ', 300) +
                new String(' ', 30);
            }else
            {
                _auo_param.msg = "尚未开通聚合支付，无法执行单笔聚合支付异常订单查询操作";
                return -1;
            }

            
            // By this point sv_InData holds the code-72 request, because the else branch above has
            // already returned.
            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Search_sale 传入参数:" + sv_InData);

                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Search_sale 传出参数:" + sb_OutData.ToString());

                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Search_sale 聚合支付异常订单查询失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 72,posid = " + s_PosId + ",operid = " + s_OperId);

                    _auo_param.msg = "聚合支付异常订单查询失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "聚合支付异常订单查询成功!---[" + iret.ToString() + "]");
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Search_sale  返回查询交易数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            #region 写打印文件

            string ls_printfile;

            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            // As with the sale, the print-file path is recorded even when the file is absent.
            _auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "聚合支付异常订单查询完成!";
            #endregion


            return 1;



        END_L:

            return j;

        }

        /// <summary>
        /// 银联结算接口
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement sends code 06 with every optional field blank. On success it reports the
            // print-file path like the sale.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s;

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            s_PosId = auo_param.CashNo + new String(' ', 8 - auo_param.CashNo.Length);
            s_OperId = auo_param.OperNo + new String(' ', 8 - auo_param.OperNo.Length);
            j = Convert.ToInt32(auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");

            sv_InData = s_PosId + s_OperId + "06" + sv_mny_s +
                new String(' ', 8) +
                new String(' ', 12) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new string(' ', 300) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Settle  传入参数:"+sv_InData);
                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Settle  传出参数:"+sb_OutData.ToString());
                    
                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Settle  结算交易失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 06,posid = " + s_PosId + ",operid = " + s_OperId);


                    // A carriage return separates the prefix from the reply text in msg, which no
                    // other operation does.
                    _auo_param.msg = "结算交易失败!\r" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay","e10.UnionPay_Settle 结算交易成功!---[" + iret.ToString() + "]");
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Settle   返回结算数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            #region 写打印文件

            string ls_printfile;

            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            // auo_param and _auo_param refer to the same object at this point, so either name sets
            // the caller's PrintFile.
            auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "结算交易完成!";

            #endregion

            return 1;

        END_L:

            return j;

        }

        /// <summary>
        /// 撤销函数
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Recall sends code 01 together with an original transaction serial number that the
            // cashier types into the memo form.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                s_mny,
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s,
                s_serial_no,
                s_trans_type = "01";

            // The form is built with a one-field prompt string whose field is read back as
            // OrgSerialNo. An empty Returns is treated as a cancel.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new itbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            itbf.ShowDialog();
            _auo_param.RetType = "";

            if (itbf.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            j = Convert.ToInt32(auo_param.SaleMoney * 100);
            s_mny = j.ToString("000000000000");
            // Left-pads the entered serial with zeros to 6 characters; for example, "123" becomes
            // "000123". An entry longer than 6 makes the count negative, and new string throws
            // outside the try.
            s_serial_no = new string('0', 6 - itbf.OrgSerialNo.Length) + itbf.OrgSerialNo;

            // The serial takes the first 6-character slot after the 8 and 12 blanks, so the
            // request stays at 636 characters.
            sv_InData = s_PosId + s_OperId + s_trans_type + s_mny +
                new String(' ', 8) +
                new String(' ', 12) +
                s_serial_no +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new string(' ', 300) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay","e10.UnionPay_Recall 传入参数:" + sv_InData);

                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Recall 传出参数:" + sb_OutData.ToString());
                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    // The failure log records the amount and the padded serial, so a rejected
                    // recall can be matched against its original sale.
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Recall 撤销交易失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 01,amount = " + s_mny + ",posid = " + s_PosId + ",operid = " + s_OperId + ",param = " + s_serial_no);
                    
                    _auo_param.msg = "撤销交易失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + iret.ToString() + "]");
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Recall  返回撤消数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay",ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            #region 写打印文件

            string ls_printfile;

            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            _auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "撤销交易完成!";

            #endregion

            return 1;



        END_L:

            return j;

        }

        /// <summary>
        /// 退货函数
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Return first asks which kind of reversal to perform. The recall choice hands off to
            // UnionPay_Recall; otherwise it sends code 02 for cards or 62 for the QR path.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                ls_refno = "",
                ls_autoid = "",
                s_mny,
                s_PosId,
                s_OperId,
                sv_mny_s,
                s_ReturnFlag = "",
                sv_InData,
                s_data_qrcode = "",
                s_trans_type = "02";

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            // 选择交易接口界面
            Km_UnionRetTypeSelect sType = new Km_UnionRetTypeSelect();
            sType.ShowDialog();

            // An empty choice cancels. The exact recall caption delegates with the same parameter
            // object, and Recall then repeats the DLL check and shows its own serial form.
            if (sType.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (sType.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            // Same payment-way gate as the sale, with RetType set to the return caption only while
            // the form is open.
            if (int.Parse(_auo_param.MobilePay) >= 2)  //聚合支付方式选择界面
            {
                _auo_param.RetType = "退货";
                Km_UnionPayway wform = new Km_UnionPayway(_auo_param);
                wform.ShowDialog();
                _auo_param.RetType = "";
                s_ReturnFlag = wform.Returns;
            }

            if (s_ReturnFlag == "微信支付宝(F2)")
            {
                // The QR path builds the scan form with "W1" instead of the empty string the sale
                // uses. Both original-transaction fields become blanks: 12 spaces for ls_refno and
                // 8 for ls_autoid.
                s_trans_type = "62";  //聚合支付 退货
                //扫描微信or支付宝付款吗
                Km_UnionPaywayInfo qrform = new Km_UnionPaywayInfo("W1");
                qrform.ShowDialog();
                // The scanned text goes into the 300-character field as returned, padded with
                // spaces.
                s_data_qrcode = qrform.Returns;

                ls_refno= new string(' ',12);
                ls_autoid = new string(' ', 8);
            }
            else
            {
                s_trans_type = "02"; //退货
                //输入退货的卡号和交易日期
                _auo_param.RetType = "退货";
                // The card path asks for two values: OrgSerialNo fills ls_refno and OrgAuthId
                // fills ls_autoid. An empty Returns cancels with -1.
                Km_UnionRetMemoBankForm_new itbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                itbf.ShowDialog();
                _auo_param.RetType = "";
                if (itbf.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作"; return -1;
                }

                ls_refno = itbf.OrgSerialNo;
                ls_autoid = itbf.OrgAuthId;
            }

            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            j = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            s_mny = j.ToString("000000000000");
            // ls_autoid and ls_refno fill the 8- and 12-character slots that other requests leave
            // blank. They are concatenated without padding, so the record keeps its 636-character
            // layout only when those values are exactly 8 and 12 characters long.
            sv_InData = s_PosId + s_OperId + s_trans_type + s_mny +
                ls_autoid +
                ls_refno +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                s_data_qrcode + new String(' ', 300 - s_data_qrcode.Length) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Return 传入参数:" + sv_InData);
                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Return 传出参数:" + sb_OutData.ToString());

                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Return 退货交易失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" +
                        sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 02,amount = " + s_mny + ",posid = " +
                        s_PosId + ",operid = " + s_OperId);

                    _auo_param.msg = "退货失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!---[" + iret.ToString() + "]");
                    // Same card-number slice as the sale: reply characters 6 through 25,
                    // untrimmed.
                    _auo_param.CardNo = sb_OutData.ToString().Substring(6, 36).Substring(0, 20); //交易卡号
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Return 返回退货数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            #region 写打印文件

            string ls_printfile;

            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            _auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "退货完成!";

            #endregion

            return 1;



        END_L:

            return j;

        }
        /// <summary>
        /// 重打印函数
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprints with code 04 and a fixed serial of six zeros, so no form is shown.
            // ls_serial holds the same six zeros only for the failure log.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                ls_serial,
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s;

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            j = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");
            ls_serial = "000000";

            // The literal "000000" sits in the slot where Recall places its serial, which keeps
            // the length at 636.
            sv_InData = s_PosId + s_OperId + "04" + sv_mny_s +
                new String(' ', 8) +
                new String(' ', 12) +
                "000000" +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new string(' ', 300) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Reprint 传入参数:" + sv_InData);
                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Reprint 传出参数:" + sb_OutData.ToString());

                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Reprint 重打印失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 04,param = " + ls_serial + ",posid = " + s_PosId + ",operid = " + s_OperId);

                    _auo_param.msg = "重打印失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!---[" + iret.ToString() + "]");
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Reprint  返回重打印数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            #region 写打印文件

            string ls_printfile;

            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            _auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "重打印完成!";

            #endregion

            return 1;



        END_L:

            return j;

        }

        /// <summary>
        /// 按原交易流水号重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            // Reprints a chosen transaction with the same code 04 as UnionPay_Reprint, but the
            // serial comes from the memo form instead of a fixed value.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                s_serial,
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s;

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            _auo_param = auo_param;
            // RetType marks the form's purpose only for the life of the dialog and is cleared once
            // it closes.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new itbf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            itbf.ShowDialog();
            _auo_param.RetType = "";

            if (itbf.Returns == "")
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }

            // Unlike Recall, the entered serial is used without zero-padding. The request keeps
            // its 636-character layout only if exactly 6 characters are entered.
            s_serial = itbf.OrgSerialNo;
            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            j = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");

            sv_InData = s_PosId + s_OperId + "04" + sv_mny_s +
                new String(' ', 8) +
                new String(' ', 12) +
                s_serial +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new string(' ', 300) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Reprint_Anyone 传入参数:" + sv_InData);
                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Reprint_Anyone 传出参数:" + sb_OutData.ToString());

                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Reprint_Anyone 重打印失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---[" + iret.ToString() + "]传入参数: trans = 04,param = " + s_serial + ",posid = " + s_PosId + ",operid = " + s_OperId);

                    _auo_param.msg = "重打印失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!---[" + iret.ToString() + "]");
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Reprint_Anyone 返回重打印数据异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }

            #region 写打印文件

            string ls_printfile;

            ls_printfile = auo_param.AppDir + "\\P_TackSingle.txt";

            if (!File.Exists(ls_printfile))  //判断是否已经存在打印文件
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + ls_printfile + "不存在!");
            }

            _auo_param.PrintFile = ls_printfile;

            _auo_param.msg = "重打印完成!";

            #endregion

            return 1;



        END_L:

            return j;

        }

        /// <summary>
        /// 双联机余额查询函数
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Balance query sends code 03. Success and failure set only msg; no print-file path is
            // reported.
            _auo_param = auo_param;

            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int
                j,
                iret;

            string
                s_PosId,
                s_OperId,
                sv_InData,
                sv_mny_s;

            StringBuilder
                sb_InData = new StringBuilder(1024),
                sb_OutData = new StringBuilder(1024);

            s_PosId = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            s_OperId = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            j = Convert.ToInt32(_auo_param.SaleMoney * 100);
            sv_mny_s = j.ToString("000000000000");

            sv_InData = s_PosId + s_OperId + "03" + sv_mny_s +
                new String(' ', 8) +
                new String(' ', 12) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 6) +
                new String(' ', 8) +
                new String(' ', 2) +
                new String(' ', 2) +
                new String(' ', 12) +
                new String(' ', 37) +
                new String(' ', 104) +
                "000" +
                new string(' ', 20) +
                new String(' ', 50) +
                new string(' ', 300) +
                new String(' ', 30);

            try
            {
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Balance 传入参数:" + sv_InData);
                iret = BankTrans(sv_InData, sb_OutData);
                Km_Log.WriteLog("UnionPay", "e10.UnionPay_Balance 传出参数:" + sb_OutData.ToString());

                // This check has no else branch. The success log after the try runs only when
                // neither the failure jump nor the catch was taken.
                if (sb_OutData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e10.UnionPay_Balance 查余失败：[" + sb_OutData.ToString().Substring(0, 2) + "],描述" + sb_OutData.ToString().Substring(127, 50) + "!---;//[" + iret.ToString() + "]传入参数: trans = 03,posid = " + s_PosId + ",operid = " + s_OperId);

                    _auo_param.msg = "查余失败!" + sb_OutData.ToString().Substring(127, 50);

                    j = -1;
                    goto END_L;
                }
            }
            catch (Exception err)
            {
                string ls_err = "e10.UnionPay_Balance 返回查询余额数据：异常:" + err.Message.ToString();

                Km_Log.WriteLog("UnionPay", ls_err);

                _auo_param.msg = "提示:" + ls_err;

                j = -1;

                goto END_L;
            }
            // iret is certainly assigned here, because every path that skips BankTrans leaves
            // through goto.
            Km_Log.WriteLog("UnionPay", "查余成功!---;//[" + iret.ToString() + "]");

            _auo_param.msg = "查余成功";

            return 1;

        END_L:

            return j;

        }
    }
}

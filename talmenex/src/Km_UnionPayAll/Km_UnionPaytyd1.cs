/*
 * Drives a bank card terminal through one native entry point, Mis_Jhzf_Trade, for sign-in, sale,
 * cancel (撤销), return (退货), balance query, settlement and receipt reprint. Every operation follows
 * the same path. It first checks that the library file exists, then collects any extra values
 * through modal forms. It then packs a fixed-width, space-padded request whose first character is
 * the transaction code, calls the library, and slices the reply at fixed offsets. Characters
 * 166–167 of the reply hold the response code, and only "00" counts as success. Results go back
 * through the passed parameter object (msg, CardNo, PrintFile), and each method returns 1 on
 * success or -1 otherwise.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations; every override shares the library check, the
    /// reply-code test at offset 166 and the catch that turns any exception into -1 with text in
    /// msg.
    /// </summary>
    public class Km_UnionPaytyd1 : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object of the current call. Each public method overwrites it on
        /// entry, so it reflects only the latest operation, and writes to msg, CardNo or PrintFile
        /// land on the caller's object.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Pairs the "TYD1" code and a display label with the class name after the '*'.
        /// </summary>
        public static string UnionType = "TYD1:通银达建行（MISPOS）*Km_UnionPaytyd1";

        /// <summary>
        /// Binds the library at an absolute path with ANSI marshalling and stdcall. Both arguments
        /// are StringBuilders passed as character buffers, so the reply is written into outputData
        /// up to the capacity it was created with.
        /// </summary>
        [DllImport(@"C:\TYD_MIS_POS\TydMisJhzf.dll", EntryPoint = "Mis_Jhzf_Trade", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int Mis_Jhzf_Trade(StringBuilder inputData, StringBuilder outputData);
        /// <summary>
        /// Balance query, transaction code "5". It sends only the till and operator numbers, and on
        /// success writes nothing to the parameter object, so msg keeps whatever the caller had in
        /// it.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)//查余额
        {
            _auo_param = auo_param;
            // Int64 receives the widened int result; it is only used in log text, never to decide
            // success.
            Int64 ret;

            // The file check runs before anything else, so a missing library gives a readable msg
            // and -1 without opening any form. The folder here and the DllImport path must name
            // the same place.
            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // Request layout: code at offset 0, 25 reserved spaces, till number padded to 30 from
            // offset 26, operator number padded to 30 from offset 56, then 703 spaces, for 789
            // characters in all. CashNo and OperNo must be 30 characters or shorter. A longer
            // value makes the pad count negative, and new string throws
            // ArgumentOutOfRangeException here, before the try block, so it reaches the caller.
            StringBuilder inputData = new StringBuilder(
                                          "5" +                      //交易代码 
                                          new string(' ', 25) +      //保留
                                          _auo_param.CashNo +    //收银机号  30
                                          new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                          _auo_param.OperNo +    //操作员号  30
                                          new string(' ', 30 - _auo_param.OperNo.Length) +      //填充位
                                          new string(' ', 703));     //填充位
            // The 789 capacity sets how many characters the library can write back. If the reply
            // is shorter than offset 288, the slices below throw inside the try and are reported
            // through the catch.
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Balance 传入参数:" + inputData.ToString());
                // Success is decided by the reply text, not by ret.
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Balance 传出参数:" + outputData.ToString());

                // The response code is two characters at offset 166, and any value other than "00"
                // is failure. The 120 characters from offset 168 are the text logged and appended
                // to msg.
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "查余额失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "查余失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "查余成功!---[" + ret.ToString() + "]");
                return 1;
            }
            catch (Exception err)
            {
                // Any exception in the call or in the slicing, including a reply too short for
                // Substring, ends here with -1 and the exception message in msg.
                string strErr = "UnionPay_Balance 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }

        /// <summary>
        /// Cancel (撤销), transaction code "3". It asks for the original serial number, then an
        /// amount, and sends both.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)//撤销交易
        {
            _auo_param = auo_param;
            Int64 ret;
            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            string org_serial_no;
            string is_money;

            // RetType holds a value only while the dialog is open and is reset to empty right
            // after.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            RetMemo.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form means the user backed out; nothing is sent to the
            // library.
            if (RetMemo.Returns == "") { _auo_param.msg = "提示:取消银联撤消交易操作"; return -1; }

            org_serial_no = RetMemo.OrgSerialNo;

            // The money form is given this instance, and the entered amount is read back from
            // this.is_money once the dialog closes. An empty string there means it was cancelled.
            Km_UnionMoneyForm MoneyForm = new Km_UnionMoneyForm(this);
            MoneyForm.ShowDialog();
            is_money = this.is_money;
            if (is_money == "") { _auo_param.msg = "取消银联卡撤消操作!"; return -1; }

            // Converts the decimal amount to hundredths padded to 12 digits, so "12.34" becomes
            // 1234 and then "000000001234". Convert.ToInt32 rounds the double to the nearest
            // integer, which absorbs float error such as 1233.9999. Text that is not a number
            // throws FormatException, and amounts above 21474836.47 overflow Int32; both happen
            // before the try block.
            int i_moey = Convert.ToInt32(Convert.ToDouble(is_money) * 100);
            is_money = i_moey.ToString("000000000000");

            // Layout: code, one reserved space, 12-digit amount at offset 2, 12 spaces, then till
            // and operator numbers in 30-wide fields from offsets 26 and 56. After 348 spaces the
            // serial number starts at offset 434, followed by 335 spaces. The serial is appended
            // without padding, so its length shifts nothing before it but sets the total length.
            StringBuilder inputData = new StringBuilder(
                                           "3" +        //交易代码 
                                           new string(' ', 1) +   //保留
                                           is_money + //授权金额    12
                                           new string(' ', 12) +  //填充位
                                           _auo_param.CashNo +    //收银机号  30
                                           new string(' ', 30 - _auo_param.CashNo.Length) +     //填充位
                                           _auo_param.OperNo +    //操作员号  30
                                           new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                           new string(' ', 348) +    //填充位
                                           org_serial_no +         //原交易流水号 6
                                           new string(' ', 335));    //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Recall 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Recall 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + ret.ToString() + "]");

                // Card number is taken from offset 422 (20 characters) and the print file path
                // from offset 302 (120 characters), both without trimming.
                _auo_param.CardNo = outputData.ToString().Substring(422, 20);
                string PrintFileName1 = outputData.ToString().Substring(302, 120);

                // A missing receipt file is only logged. PrintFile is still set and the method
                // still returns 1.
                if (!System.IO.File.Exists(PrintFileName1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFileName1 + "不存在!");
                }
                _auo_param.PrintFile = PrintFileName1;

                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Recall 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }

        /// <summary>
        /// Reprint, transaction code "7". It prompts for a serial number and sends it; on success
        /// it fills CardNo and PrintFile from the same offsets as a sale.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)//重打印上笔交易
        {
            _auo_param = auo_param;
            Int64 ret;
            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            string org_serial_no;

            _auo_param.RetType = "重打印";
            // The form is opened with the serial-number prompt, and the number typed there is read
            // back through OrgSerialNo.
            Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            RetMemo.ShowDialog();
            _auo_param.RetType = "";
            if (RetMemo.Returns == "") { _auo_param.msg = "提示:取消银联重打印操作"; return -1; }
            org_serial_no = RetMemo.OrgSerialNo;

            // Same head as the balance request, then 362 spaces so the serial number starts at
            // offset 448, followed by 335 spaces. With a 6-character serial the request is 789
            // characters.
            StringBuilder inputData = new StringBuilder(
                                           "7" +        //交易代码 
                                           new string(' ', 25) +    //保留
                                           _auo_param.CashNo +    //收银机号  30
                                           new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                           _auo_param.OperNo +    //操作员号  30
                                           new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                           new string(' ', 362) +      //填充位
                                           org_serial_no +
                                           new string(' ', 335));    //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Reprint 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Reprint 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + ret.ToString() + "]");

                _auo_param.CardNo = outputData.ToString().Substring(422, 20);
                string PrintFileName1 = outputData.ToString().Substring(302, 120);

                if (!System.IO.File.Exists(PrintFileName1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFileName1 + "不存在!");
                }
                _auo_param.PrintFile = PrintFileName1;

                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Reprint 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }

        /// <summary>
        /// Receipt reprint with code "7", like UnionPay_Reprint, but it reads the serial straight
        /// from the form and pads after it by 335 minus its length. The dialog is opened with
        /// RetType "撤销交易", and on cancel msg has no "提示:" prefix.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)//任意单据重打印
        {
            _auo_param = auo_param;
            Int64 ret;
            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            RetMemo.ShowDialog();
            _auo_param.RetType = "";
            if (RetMemo.Returns == "") { _auo_param.msg = "取消银联撤消交易操作"; return -1; }

            // The serial starts at offset 448 here as well. For a serial of length n, the trailing
            // pad is 335 − n, so a 6-character serial gives 329 spaces.
            StringBuilder inputData = new StringBuilder(
                                          "7" +        //交易代码 
                                          new string(' ', 25) +    //保留
                                          _auo_param.CashNo +    //收银机号  30
                                          new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                          _auo_param.OperNo +    //操作员号  30
                                          new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                          new string(' ', 362) +      //填充位
                                          RetMemo.OrgSerialNo +
                                          new string(' ', 335 - RetMemo.OrgSerialNo.Length));    //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Reprint_Anyone 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Reprint_Anyone 传出参数:" + outputData.ToString());

                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + ret.ToString() + "]");

                // Same reply offsets as the other receipt-producing operations: card number at
                // 422, print path at 302.
                _auo_param.CardNo = outputData.ToString().Substring(422, 20);
                string PrintFileName1 = outputData.ToString().Substring(302, 120);

                if (!System.IO.File.Exists(PrintFileName1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFileName1 + "不存在!");
                }
                _auo_param.PrintFile = PrintFileName1;

                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Reprint_Anyone 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }
        /// <summary>
        /// Return (退货), transaction code "4". It prompts for the original reference number and
        /// date, then for an amount, and sends the amount, reference number and serial number.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)//退货交易
        {
            _auo_param = auo_param;
            Int64 ret;

            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            _auo_param.RetType = "退货";
            string is_money, org_serial_no, org_refer_no;

            Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            RetMemo.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the first form stops the operation before the amount is asked for.
            if (RetMemo.Returns == "") { _auo_param.msg = "提示:取消银联撤消交易操作"; return -1; }

            Km_UnionMoneyForm MoneyForm = new Km_UnionMoneyForm(this);
            MoneyForm.ShowDialog();
            is_money = this.is_money;
            if (is_money == "") { _auo_param.msg = "取消银联卡撤消操作!"; return -1; }

            org_serial_no = RetMemo.OrgSerialNo;
            org_refer_no = RetMemo.OrgReferNo;

            // Same conversion as for a cancel: "99.9" becomes 9990 and then "000000009990".
            int i_moey = Convert.ToInt32(Convert.ToDouble(is_money) * 100);
            is_money = i_moey.ToString("000000000000");

            // Offsets: amount at 2, till at 26, operator at 56, then the reference number at 288
            // after 202 spaces, and the serial number at 458 after 158 more spaces. Both values
            // are appended unpadded.
            StringBuilder inputData = new StringBuilder(
                                          "4" +           //交易代码 
                                          new string(' ', 1) +    //保留
                                          is_money +        //交易金额     12
                                          new string(' ', 12) +   //填充位
                                          _auo_param.CashNo +    //收银机号  30
                                          new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                          _auo_param.OperNo +    //操作员号  30
                                          new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                          new string(' ', 202) +      //填充位
                                          org_refer_no +        //原交易参考号 12
                                          new string(' ', 158) +      //填充位
                                          org_serial_no +       //原交易流水号 6
                                          new string(' ', 323));      //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Return 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Return 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "退货失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "退货成功!---[" + ret.ToString() + "]");

                _auo_param.CardNo = outputData.ToString().Substring(422, 20);
                string PrintFileName1 = outputData.ToString().Substring(302, 120);

                if (!System.IO.File.Exists(PrintFileName1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFileName1 + "不存在!");
                }
                _auo_param.PrintFile = PrintFileName1;

                _auo_param.msg = "退货完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Return 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }
        /// <summary>
        /// Sale, transaction code "2". Only the amount prompt is shown; no original transaction
        /// data is needed.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)//消费交易
        {
            _auo_param = auo_param;
            Int64 ret;

            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // An empty amount from the form cancels the sale before any request is built.
            Km_UnionMoneyForm MoneyForm = new Km_UnionMoneyForm(this);
            MoneyForm.ShowDialog();
            string is_money = this.is_money;
            if (is_money == "") { _auo_param.msg = "取消银联卡消费操作!"; return -1; }

            // For example, "0.5" becomes 50, which pads to "000000000050".
            int i_moey = Convert.ToInt32(Convert.ToDouble(is_money) * 100);
            is_money = i_moey.ToString("000000000000");

            // Same amount layout as the cancel request, but ending in 703 spaces with no serial,
            // for 789 characters in all.
            StringBuilder inputData = new StringBuilder(
                                          "2" +        //交易代码 
                                          new string(' ', 1) +    //保留
                                          is_money +        //交易金额     12
                                          new string(' ', 12) +   //填充位
                                          _auo_param.CashNo +    //收银机号  30
                                          new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                          _auo_param.OperNo +    //操作员号  30
                                          new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                          new string(' ', 703));      //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Sale 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Sale 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "消费交易失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "消费成功!---[" + ret.ToString() + "]");

                _auo_param.CardNo = outputData.ToString().Substring(422, 20);
                string PrintFileName1 = outputData.ToString().Substring(302, 120);

                if (!System.IO.File.Exists(PrintFileName1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + PrintFileName1 + "不存在!");
                }
                _auo_param.PrintFile = PrintFileName1;

                _auo_param.msg = "消费交易完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Sale 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }
        /// <summary>
        /// Settlement, transaction code "6". It uses the same request shape as the balance query,
        /// and on success only msg is set.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)//结算
        {
            _auo_param = auo_param;
            Int64 ret;

            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // Only the code differs from the balance request; till and operator fields keep the
            // same 30-character limit.
            StringBuilder inputData = new StringBuilder(
                                          "6" +      //交易代码 
                                          new string(' ', 25) +    //保留
                                          _auo_param.CashNo +    //收银机号  30
                                          new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                          _auo_param.OperNo +    //操作员号  30
                                          new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                          new string(' ', 703));    //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Settle 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Settle 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "结算交易失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "结算交易成功!---[" + ret.ToString() + "]");
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Settle 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }

        /// <summary>
        /// Sign-in, transaction code "1". It uses the same request shape as the balance and
        /// settlement requests, and on success only msg is set.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)//签到
        {
            _auo_param = auo_param;
            Int64 ret;

            string UNIONPAY_DLL = "C:\\TYD_MIS_POS";
            if (!System.IO.File.Exists(UNIONPAY_DLL + "\\TydMisJhzf.dll"))
            {
                _auo_param.msg = UNIONPAY_DLL + "目录下未找到动态库文件TydMisJhzf.dll!";
                return -1;
            }

            // Code "1" at offset 0, then the same reserved, till, operator and padding fields as
            // the balance request.
            StringBuilder inputData = new StringBuilder(
                                           "1" +        //交易代码 
                                           new string(' ', 25) +    //保留
                                           _auo_param.CashNo +    //收银机号  30
                                          new string(' ', 30 - _auo_param.CashNo.Length) +      //填充位
                                          _auo_param.OperNo +    //操作员号  30
                                          new string(' ', 30 - _auo_param.OperNo.Length) +     //填充位
                                          new string(' ', 703));    //填充位
            StringBuilder outputData = new StringBuilder(789);

            try
            {
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Signin 传入参数:" + inputData.ToString());
                ret = Mis_Jhzf_Trade(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "TYD1.UnionPay_Signin 传出参数:" + outputData.ToString());
                // Only the response code and message are read from the reply here; no card number
                // or print file is taken.
                if (outputData.ToString().Substring(166, 2) != "00")//接收码错误
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：" + "[" + outputData.ToString().Substring(166, 2) + "],描述" + outputData.ToString().Substring(168, 120) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(168, 120);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "签到成功!---[" + ret.ToString() + "]");
                _auo_param.msg = "签到完成!";
                return 1;
            }
            catch (Exception err)
            {
                string strErr = "UnionPay_Signin 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr);
                _auo_param.msg = "提示:" + strErr;
                return -1;
            }
        }
    }
}

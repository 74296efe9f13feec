/*
 * Drives a card payment terminal through one native entry point, CreditTrans in softpos.dll, for
 * balance query, void, reprint, refund, sale, settlement and sign-in. Each public method first
 * stores the caller's parameter object in _auo_param and checks that the DLL file exists. It then
 * builds a fixed-width request from the cashier number, the operator number, a one-letter
 * transaction type and a 12-digit amount in hundredths, calls CreditTrans, and reads the first two
 * characters of the reply as the result code. Results go back only through fields of that
 * parameter object and the return value: 1 for success, -1 for failure. Void and refund take their
 * amount from a dialog, while sale uses SaleMoney.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override follows the same sequence: DLL check, request build, native call, log, a
    /// one-second delay, a result-code test, and then a second delay before the receipt file is
    /// handed back.
    /// </summary>
    public class Km_UnionPayv3 : Km_UnionPayClass
    {
        /// <summary>
        /// Static label whose text after the '*' matches this class name.
        /// </summary>
        public static string UnionType = "V3:南京银石SOFTPOS*Km_UnionPayv3";
        /// <summary>
        /// Holds the parameter object of the call in progress. Each public method reassigns it on
        /// entry, so msg, CardNo and PrintFile are written straight into the caller's object.
        /// </summary>
        Km_UnionPayParm _auo_param = null;
        /// <summary>
        /// With CharSet.Ansi, both StringBuilders are marshalled as ANSI character buffers. The
        /// native side reads strin and fills strout.
        /// </summary>
        [DllImport(@"C:\gmc\softpos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "CreditTrans")]
        static extern int CreditTrans(StringBuilder strin, StringBuilder strout);

        /// <summary>
        /// Keeps the first six and last four characters of the trimmed number, and keeps any
        /// trailing padding so the field width stays the same. Example: "1234567890123456" plus 3
        /// spaces becomes "123456******3456" plus 3 spaces.
        /// </summary>
        private static string MaskCardNo(string cardNo)
        {
            string t = cardNo.TrimEnd();
            // Ten characters or fewer would leave nothing hidden between the 6 and 4 kept
            // characters, so the whole value is starred. Example: "12345" becomes "*****".
            if (t.Length <= 10)
                return new string('*', t.Length) + cardNo.Substring(t.Length);
            return t.Substring(0, 6) + new string('*', t.Length - 10) + t.Substring(t.Length - 4) + cardNo.Substring(t.Length);
        }

        /// <summary>
        /// Masks only the 19-character card field that follows the 2-character result code, so the
        /// rest of the reply can be logged unchanged. Replies of 2 characters or fewer are returned
        /// as they are.
        /// </summary>
        private static string MaskResponse(StringBuilder strOUT)
        {
            string s = strOUT.ToString();
            if (s.Length <= 2)
                return s;
            // Clamps the card field to whatever is present. Example: a 10-character reply gives
            // len = 8, so only characters 2 to 9 are masked.
            int len = Math.Min(19, s.Length - 2);
            return s.Substring(0, 2) + MaskCardNo(s.Substring(2, len)) + s.Substring(2 + len);
        }
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Every later read and write goes through this field, so it must be set before
            // anything else in the method.
            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                // Without this check, a missing DLL would show up only at the CreditTrans call, as
                // an exception caught below.
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
               
                return -1;
            }
            // Pads to exactly 10 characters and truncates longer values. Example: "12" becomes
            // "12" followed by 8 spaces. A null CashNo concatenates as empty and yields 10 spaces.
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            // Type "0" with a zero amount is sent unchanged by Balance, Reprint, Settle and
            // Sign-in. In this class the four requests are identical.
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            // Request layout: 10 cashier + 10 operator + 1 type + 12 amount = 33 characters.
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money);//输入字符串
            // The capacity of 255 sets the size of the buffer handed to the native call for its
            // reply.
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                // The int result of CreditTrans is not read. Success is judged only from the reply
                // text.
                CreditTrans(strIN, strOUT);
                // The request holds no card data, so only the reply is masked.
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Balance：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);
                // A reply shorter than 2 characters makes Substring throw, and the catch below
                // turns that into a -1 result.
                if (strOUT.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询余额失败!", null);
                    this._auo_param.msg = "查询余额失败!";
                    return -1;
                }
                this._auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception, from the native call or from slicing the reply, ends as -1, with
                // the exception text in msg.
                string returnmsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }

        }
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";

                return -1;
            }

            // The dialog receives this instance. After it closes, the amount is read from
            // is_money.
            Km_UnionMoneyForm um = new Km_UnionMoneyForm(this);
            um.ShowDialog();
            // An empty is_money is treated as the cashier cancelling, and no request is sent.
            if (is_money == "")
            {
                this._auo_param.msg = "取消银联卡撤销操作!";
                
                return -1;
            }

            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "D";
            string ls_Money;
            Int64 ln_Money;
            // Converts the entered yuan amount to an integer number of hundredths. Example:
            // "12.34" becomes 1234. This runs before the try, so a non-numeric entry throws out of
            // the method instead of setting msg.
            ln_Money = Convert.ToInt64(Convert.ToDecimal(is_money) * 100);
            // Left-pads with zeros to 12 digits. Example: 1234 becomes "000000001234". More than
            // 12 digits gives a negative count and throws, also outside the try.
            ls_Money = new string('0', 12 - ln_Money.ToString().Length) + ln_Money.ToString();
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money);//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Recall：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                // The card field is read only after "00", and reading it needs a reply of at least
                // 21 characters.
                if (strOUT.ToString().Substring(0, 2) == "00")
                {
                    // Characters 2 to 20 of the reply, passed back unmasked to the caller.
                    this._auo_param.CardNo = strOUT.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "撤销交易成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查撤销交易失败!", null);
                    this._auo_param.msg = "撤销交易失败!";
                    return -1;
                }

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分

                UnionPay_Delay(1000);
                // Fixed path that receives the receipt text.
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (!File.Exists(ls_PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + ls_PrintFile + "不存在!", null);
                }
                // Set even when the file is missing; the only sign of that is the log entry above.
                this._auo_param.PrintFile = ls_PrintFile;
                this._auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }
        }
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";

                return -1;
            }
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money);//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                // Sends the same request as Balance and does not test the result code. It returns
                // 1 whenever the call completes without an exception.
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Reprint：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分

                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (!File.Exists(ls_PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + ls_PrintFile + "不存在!", null);
                }
                this._auo_param.PrintFile = ls_PrintFile;
                this._auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }
        }
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";

                return -1;
            }

            // Same amount dialog and cancel rule as the void path.
            Km_UnionMoneyForm um = new Km_UnionMoneyForm(this);
            um.ShowDialog();
            if (is_money == "")
            {
                this._auo_param.msg = "取消银联卡退货操作!";
                
                return -1;
            }

            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            // "R" selects refund; the amount is taken from is_money.
            string ls_tranType = "R";
            string ls_Money;
            Int64 ln_Money;
            // Same hundredths conversion as in the void path, for example "5" becomes 500 and then
            // "000000000500". Failures here also happen before the try.
            ln_Money = Convert.ToInt64(Convert.ToDecimal(is_money) * 100);
            ls_Money = new string('0', 12 - ln_Money.ToString().Length) + ln_Money.ToString();
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money);//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Return：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                if (strOUT.ToString().Substring(0, 2) == "00")
                {
                    this._auo_param.CardNo = strOUT.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "退货交易成功!", null);
                    // The logged amount comes from SaleMoney, not from the is_money value that was
                    // sent.
                    Km_Log.WriteLog("UnionPay", "退货交易成功,退货金额" + auo_param.SaleMoney.ToString(), null);
                }
                else
                {
                    // Logs only the 2-character result code, so no card data is written.
                    Km_Log.WriteLog("UnionPay", "退货交易失败!" + strOUT.ToString().Substring(0, 2), null);

                    this._auo_param.msg = "退货交易失败!";
                    return -1;
                }

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分

                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (!File.Exists(ls_PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + ls_PrintFile + "不存在!", null);
                }
                this._auo_param.PrintFile = ls_PrintFile;
                this._auo_param.msg = "退货交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }
        }
        /// <summary>
        /// Unlike void and refund, the amount comes straight from SaleMoney with no dialog.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";

                return -1;
            }

            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            // "C" selects a sale.
            string ls_tranType = "C";
            string ls_StrTransMoneyInput; //交易金额
            Int64 ln_StrTransMoneyInput;
            decimal ln_totalMoneyInput;
            // Example: SaleMoney 12.34 gives 1234, then "000000001234".
            ln_StrTransMoneyInput = Convert.ToInt64(this._auo_param.SaleMoney * 100);
            ls_StrTransMoneyInput = new string('0', 12 - ln_StrTransMoneyInput.ToString().Length) + ln_StrTransMoneyInput.ToString();
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_StrTransMoneyInput);//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Sale：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                if (strOUT.ToString().Substring(0, 2) == "00")
                {
                    this._auo_param.CardNo = strOUT.ToString().Substring(2, 19);
                    // A single flag character taken from offset 98 of the reply.
                    this._auo_param.DisFlag=strOUT.ToString().Substring(98,1);
                    // Fen back to yuan. Example: "000000001234" gives 12.34.
                    // The amount is only logged; a non-numeric field logs as 0.
                    decimal.TryParse(strOUT.ToString().Substring(96, 12), out ln_totalMoneyInput);
                    ln_totalMoneyInput = ln_totalMoneyInput / 100;
                    // The 12 characters at offset 108 are read as hundredths, so "000000000500"
                    // gives 5.00. A non-numeric or missing field throws into the catch, and the
                    // method returns -1 even after a "00" code.
                    this._auo_param.DisAmt= Convert.ToDecimal(strOUT.ToString().Substring(108, 12)) / 100;//银联优惠2
                    
                    Km_Log.WriteLog("UnionPay", "刷卡前交易金额：" + ls_StrTransMoneyInput.ToString(), null);
                    // The card field is masked here, unlike the unmasked value stored in CardNo.
                    Km_Log.WriteLog("UnionPay", "返回值[" + strOUT.ToString().Substring(0, 2) + "],刷银联卡号：" + MaskCardNo(strOUT.ToString().Substring(2, 19)), null);
                    Km_Log.WriteLog("UnionPay", "刷卡成功银联返回交易金额：" + ln_totalMoneyInput.ToString("##########0.00"), null);
                }
                else
                {
                    // Reading the card field in the failure branch also needs 21 characters. A
                    // shorter reply throws into the catch, which replaces this message.
                    Km_Log.WriteLog("UnionPay", "返回值[" + strOUT.ToString().Substring(0, 2) + "],刷卡交易失败：" + MaskCardNo(strOUT.ToString().Substring(2, 19)), null);
                    this._auo_param.msg = "消费交易失败！";
                    return -1;
                }

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分

                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (!File.Exists(ls_PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + ls_PrintFile + "不存在!", null);
                }
                this._auo_param.PrintFile = ls_PrintFile;
                this._auo_param.msg = "消费交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }
        }
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";

                return -1;
            }
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            // Settlement sends the type "0", zero-amount request, so the reply alone separates it
            // from Balance.
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money);//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Settle：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);
                if (strOUT.ToString().Substring(0, 2) != "00")
                {
                    // The whole reply is logged through MaskResponse, so the card field stays
                    // masked.
                    Km_Log.WriteLog("UnionPay", "结算交易失败!" + MaskResponse(strOUT), null);
                    this._auo_param.msg = "结算交易失败!";
                    return -1;
                }

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分

                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (!File.Exists(ls_PrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + ls_PrintFile + "不存在!", null);
                }
                this._auo_param.PrintFile = ls_PrintFile;
                this._auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }
        }
        /// <summary>
        /// Sign-in sends the same type "0" request as the other non-payment calls.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //刷之前检查通讯动态库
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";

                return -1;
            }

            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money);//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay", "v3.UnionPay_Signin：**** vsStrIn=" + strIN + "**** vsStrOut = " + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                // The result code is not tested, so any reply that returns without an exception
                // counts as success.
                this._auo_param.msg = "签到交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }
        }
    }
}

/*
 * Drives the same native CreditTrans call in softpos.dll as the V3 class, with a 100-character
 * request. It is the earlier 33-character header followed by a 64-character field and the fixed
 * suffix "001". Each public method stores the caller's parameter object in _auo_param, checks for
 * the DLL, logs the request, calls the DLL, logs the reply with the card field masked, and reads
 * the first two reply characters as the result code. Refund first asks the cashier to choose
 * between refund and void, and hands the void case to UnionPay_Recall with the same parameter
 * object. Methods return 1 or -1, and details are written to fields of the parameter object.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Void and refund take their amount from SaleMoney, not from a dialog. PrintFile is assigned
    /// only when the receipt file exists.
    /// </summary>
    public class Km_UnionPayv4 : Km_UnionPayClass
    {
        /// <summary>
        /// Static label whose text after the '*' matches this class name.
        /// </summary>
        public static string UnionType = "V4:南京银石SOFTPOS_v1.08*Km_UnionPayv4";
        /// <summary>
        /// Reassigned on entry to each public method. UnionPay_Return passes the same object on to
        /// UnionPay_Recall, so both write into one parameter object.
        /// </summary>
        Km_UnionPayParm _auo_param = null;
        /// <summary>
        /// Same ANSI string marshalling as the V3 import. The reply buffer size comes from strout's
        /// capacity.
        /// </summary>
        [DllImport(@"C:\gmc\softpos.dll",CallingConvention= CallingConvention.StdCall, CharSet=CharSet.Ansi, EntryPoint = "CreditTrans")]
        static extern int CreditTrans(StringBuilder strin,StringBuilder strout);

        /// <summary>
        /// Keeps the first 6 and last 4 characters plus any trailing padding. Example: a 16-digit
        /// number becomes its first six digits, six stars and its last four.
        /// </summary>
        private static string MaskCardNo(string cardNo)
        {
            string t = cardNo.TrimEnd();
            if (t.Length <= 10)
                return new string('*', t.Length) + cardNo.Substring(t.Length);
            return t.Substring(0, 6) + new string('*', t.Length - 10) + t.Substring(t.Length - 4) + cardNo.Substring(t.Length);
        }

        /// <summary>
        /// Masks only reply characters 2 to 20. Shorter replies mask whatever part of that field
        /// exists, and replies of 2 characters or fewer are returned as they are.
        /// </summary>
        private static string MaskResponse(StringBuilder strOUT)
        {
            string s = strOUT.ToString();
            if (s.Length <= 2)
                return s;
            int len = Math.Min(19, s.Length - 2);
            return s.Substring(0, 2) + MaskCardNo(s.Substring(2, len)) + s.Substring(2 + len);
        }
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // A missing DLL is reported here instead of surfacing as an exception at the first
            // native call.
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "0";
            string ls_Money =new string('0',12);
            // Layout: 10 cashier + 10 operator + 1 type + 12 amount + 64 spaces + "001" = 100
            // characters.
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money +new string(' ',64)+"001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                // The request is logged before the call, so the log shows what was sent even if
                // the call throws.
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Balance：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Balance：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);
                // A reply shorter than 2 characters throws on Substring and is handled by the
                // catch, giving -1.
                if (strOUT.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay","查询余额失败!", null);
                    this._auo_param.msg = "查询余额失败!";
                    return -1;
                }
                
                this._auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string returnmsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", returnmsg, null);
                this._auo_param.msg = "提示:" + returnmsg;
                return -1;
            }

        }
        /// <summary>
        /// No amount dialog here. The void amount is SaleMoney, whether the call comes from the
        /// caller directly or from UnionPay_Return.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // The 64-character field between the amount and the "001" suffix, filled with spaces.
            string ls_tc = new string(' ', 64);
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "D";
            string ls_Money;
            Int64 ln_Money;
            // Example: SaleMoney 12.34 gives 1234. More than 12 digits makes the padding count
            // negative and throws before the try.
            ln_Money = Convert.ToInt64(this._auo_param.SaleMoney * 100);
            ls_Money = new string('0', 12 - ln_Money.ToString().Length) + ln_Money.ToString();
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money + ls_tc + "001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Recall：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Recall：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                // Only a "00" reply is treated as success and has its card field read; that read
                // needs at least 21 characters.
                if (strOUT.ToString().Substring(0, 2) == "00")
                {
                    this._auo_param.CardNo = strOUT.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay","撤销交易成功", null);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay","撤销交易失败!", null);
                    this._auo_param.msg = "撤销交易失败!";
                    return -1;
                }

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分
                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                // When the receipt file is missing, PrintFile is left as it was on the parameter
                // object, and the method still returns 1.
                if (File.Exists(ls_PrintFile))
                {
                    this._auo_param.PrintFile = ls_PrintFile;
                }
               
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
        /// <summary>
        /// The result code is not tested. The method returns 1 whenever the native call and delays
        /// finish without an exception.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            string ls_tc =new string(' ',64);
            // Same 100-character request as Balance: type "0", zero amount, 64 spaces, "001".
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money + ls_tc + "001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Reprint：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Reprint：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分
                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (File.Exists(ls_PrintFile))
                {
                    this._auo_param.PrintFile = ls_PrintFile;
                }
              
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
        /// <summary>
        /// The cashier's choice is made before any request is built. A void choice never reaches
        /// the "R" path below.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // The selection is read from ksm.Returns after the dialog closes.
            Km_UnionRetTypeSelect ksm = new Km_UnionRetTypeSelect();
            ksm.ShowDialog();
            // An empty selection is treated as cancel, and nothing is sent.
            if (ksm.Returns == "")
            {
                this._auo_param.msg="取消交易选择";
                return -1;
            }
            if (ksm.Returns == "撤消交易")
            {
                // Returns the void result unchanged. UnionPay_Recall repeats the DLL check and
                // uses SaleMoney as the amount.
                return this.UnionPay_Recall(auo_param);
            }
            string ls_tc =new string(' ',64);
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "R";
            string ls_Money;
            Int64 ln_Money;
            // Example: SaleMoney 8 gives 800, then "000000000800". The conversion runs before the
            // try.
            ln_Money = Convert.ToInt64(this._auo_param.SaleMoney * 100);
            ls_Money = new string('0', 12 - ln_Money.ToString().Length) + ln_Money.ToString();
            // Same 100-character layout as the other calls, with type "R".
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money + ls_tc + "001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Return：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Return：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                if (strOUT.ToString().Substring(0, 2) == "00")
                {
                    this._auo_param.CardNo = strOUT.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay","退货交易成功!", null);
                }
                else
                {
                    // Only the 2-character code is appended, so no card data is logged.
                    Km_Log.WriteLog("UnionPay","退货交易失败!" + strOUT.ToString().Substring(0, 2), null);
                    this._auo_param.msg = "退货交易失败!";
                    return -1;
                }

                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分
                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                // PrintFile is assigned only when the file exists, as in the other print paths of
                // this class.
                if (File.Exists(ls_PrintFile))
                {
                    this._auo_param.PrintFile =ls_PrintFile;
                }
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
        /// Sale sends type "C" with SaleMoney as the amount and reads only the card field back.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "C";
            string ls_StrTransMoneyInput; //交易金额
            Int64 ln_StrTransMoneyInput;
            // Example: SaleMoney 0.5 gives 50, then "000000000050".
            ln_StrTransMoneyInput = Convert.ToInt64(this._auo_param.SaleMoney * 100);
            ls_StrTransMoneyInput = new string('0', 12 - ln_StrTransMoneyInput.ToString().Length) + ln_StrTransMoneyInput.ToString();
            // The 64-space field and "001" suffix follow the amount, as in every request of this
            // class except sign-in.
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_StrTransMoneyInput + new string(' ', 64) + "001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Sale：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Sale：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);

                // The card field is read only after "00". A reply shorter than 21 characters
                // throws into the catch.
                if (strOUT.ToString().Substring(0, 2) == "00")
                {
                    // auo_param and _auo_param refer to the same object here, so writing through
                    // either updates the caller.
                    auo_param.CardNo = strOUT.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay","刷卡前交易金额：" + ls_StrTransMoneyInput.ToString(), null);
                    Km_Log.WriteLog("UnionPay", "返回值[" + strOUT.ToString().Substring(0, 2) + "],刷微信：" + MaskCardNo(strOUT.ToString().Substring(2, 19)), null);
                }
                else
                {
                    // The failure log also slices the card field, so a short failure reply ends in
                    // the catch with the exception message.
                    Km_Log.WriteLog("UnionPay","返回值[" + strOUT.ToString().Substring(0, 2) + "],刷卡交易失败：" + MaskCardNo(strOUT.ToString().Substring(2, 19)), null);
                    this._auo_param.msg = "消费交易失败！";
                    return -1;
                }
                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分
                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                // A missing receipt file leaves PrintFile unchanged, and the sale still reports
                // success.
                if (File.Exists(ls_PrintFile))
                {
                    this._auo_param.PrintFile = ls_PrintFile;
                }
               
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
        /// <summary>
        /// Settlement sends the same type "0", zero-amount request as Balance and Reprint. Only the
        /// result code decides the outcome.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money + new string(' ', 64) + "001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Settle：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Settle：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second

                UnionPay_Delay(1000);
                // On failure, the full reply is logged through MaskResponse so the card field
                // stays hidden.
                if (strOUT.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay","结算交易失败!" + MaskResponse(strOUT), null);
                    this._auo_param.msg = "结算交易失败!";
                    return -1;
                }
                //传入打印信息
                //打印判断文档是否存在
                //刷卡小票的题头、券、末端、商户打印文字部分
                UnionPay_Delay(1000);
                string ls_PrintFile = "c:\\gmc\\toprint.txt";
                if (File.Exists(ls_PrintFile))
                {
                    this._auo_param.PrintFile = ls_PrintFile;
                }
                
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
        /// Unlike the V3 class, sign-in here tests the result code.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"C:\gmc\softpos.dll"))
            {
                this._auo_param.msg = @"C:\gmc\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            
            string ls_CashID = (this._auo_param.CashNo + "          ").Substring(0, 10);
            string ls_Assistant = (this._auo_param.OperNo + "          ").Substring(0, 10);//操作员编号
            string ls_tranType = "0";
            string ls_Money = new string('0', 12); ;
            // This 64-character field is filled with '0' characters, while the other requests fill
            // it with spaces. The total length is still 100.
            StringBuilder strIN = new StringBuilder(ls_CashID + ls_Assistant + ls_tranType + ls_Money + new string('0', 64) + "001");//输入字符串
            StringBuilder strOUT = new StringBuilder(255);//返回字符串
            try
            {
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Signin：传入参数：" + strIN, null);
                CreditTrans(strIN, strOUT);
                Km_Log.WriteLog("UnionPay","v4.UnionPay_Signin：传出参数" + MaskResponse(strOUT), null);
                //Delay 1 Second
                UnionPay_Delay(1000);
                // Any code other than "00" is a failure, with the masked reply logged and -1
                // returned.
                if (strOUT.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay","签到交易失败!" + MaskResponse(strOUT), null);
                    this._auo_param.msg = "签到交易失败!";
                    return -1;
                }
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

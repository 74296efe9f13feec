/*
 * Drives card transactions through the CreditTrans export of C:\gmc\softpos.dll, one public
 * override per operation, each returning 1 on success and -1 on failure with a text left in msg.
 * Every method first stores its parameter object in _auo_param and confirms the DLL file exists.
 * It then builds a fixed-width request of a 10-character cashier id, a 10-character operator id, a
 * one-letter type and a 12-digit amount, and passes it with a 255-capacity output buffer. Sale,
 * return, recall, balance and settle judge the outcome by a "00" prefix in the output, and sale,
 * return and recall copy fields out of fixed offsets. Return and recall first show
 * Km_UnionMoneyForm modally and take the amount from is_money, and the printing operations point
 * PrintFile at c:\gmc\toprint.txt.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 此类 用于执行银联交易 功能 此类是南京银石刷卡程序 新版
    /// </summary>
    public class Km_UnionPayv : Km_UnionPayClass
    {

        //测试版本 格式
        //    | 版本号|信息
        //定义类型的时候必须使用此格式
        public static String UnionType = "V:南京银石农行(新版)*Km_UnionPayv";
        /// <summary>
        /// Holds the parameter object of the latest call; every public method assigns it first and
        /// then reads and writes through it, so the caller sees the results on its own object and
        /// the field keeps referring to it after return.
        /// </summary>
        Km_UnionPayParm _auo_param = null;  //原始参数

        /// <summary>
        /// Bound to a fixed absolute path, which the methods test with File.Exists before any
        /// request is built. The int this returns is ignored by every method here; only what the
        /// DLL writes into strout decides the outcome.
        /// </summary>
        [DllImport("C:\\gmc\\softpos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CreditTrans(StringBuilder strin, StringBuilder strout);


        /// <summary>
        /// 此方法用于 实行银联消费 
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 消费 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            // On a missing file the method stops here with -1, before any padding or conversion,
            // so msg is the only field changed on the parameter object.
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            String cashierNo;                           //收银号
            long a;                                     //交易金额元转分元
            decimal outMoeny;
            String gmcMoney;                            //银联  a 交易金额元转分元
            String TopontingFileName;                    //打印文件地址

            // Appending ten spaces and then cutting to ten gives exactly ten characters: "A01"
            // becomes "A01" plus seven spaces, and a longer id is cut to its first ten characters.
            // A null CashNo concatenates as empty and gives ten spaces.
            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            strType = "C";
            // SaleMoney is scaled by 100 and converted to Int64 with Convert rounding, so 12.34
            // gives 1234, and the zero fill makes "000000001234". An amount of more than 12 digits
            // makes the fill count negative and the String constructor throws; this runs before
            // the try block, so that exception leaves the method.
            a = Convert.ToInt64(_auo_param.SaleMoney * 100);
            gmcMoney = new String('0', 12 - a.ToString().Length) + a.ToString();


            StringBuilder StrIn;
            StringBuilder StrOut; ;
            // The request is 10+10+1+12 = 33 characters. Type C is used here, return uses R,
            // recall uses D, and the four remaining operations use 0 with twelve zero digits.
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            // Capacity 255 is the room offered to the DLL for its reply; the sale branch reads up
            // to offset 120 of it.
            StrOut = new StringBuilder(255);
            try
            {
                CreditTrans(StrIn, StrOut);
                // Both buffers are logged before the reply is examined, so the raw reply is kept
                // in the log even when a later Substring throws.
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Sale：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);
                UnionPay_Delay(1000);
                // Only the two-character prefix "00" counts as success. A reply shorter than two
                // characters makes Substring throw, and the catch turns that into -1 with the
                // exception text in msg.
                if (StrOut.ToString().Substring(0, 2) == "00")
                {
                    // Fixed reply layout read on success: card number at offsets 2 to 20, DisFlag
                    // at offset 98, an amount read from offset 96 for 12 characters that is only
                    // logged, and DisAmt from offset 108 for 12 characters. Both amounts are
                    // divided by 100, so "000000000500" gives 5.00. A reply shorter than 120
                    // characters throws inside the try and ends in -1.
                    _auo_param.CardNo = StrOut.ToString().Substring(2, 19);
                    _auo_param.DisFlag = StrOut.ToString().Substring(98, 1);
                    // TryParse leaves outMoeny at 0 when the field is not numeric, which only
                    // affects the log line. DisAmt below uses Convert instead and throws on such
                    // input, ending the call with -1.
                    decimal.TryParse(StrOut.ToString().Substring(96, 12), out outMoeny);
                    outMoeny = outMoeny / 100;
                    _auo_param.DisAmt = Convert.ToDecimal(StrOut.ToString().Substring(108, 12)) / 100;
                    Km_Log.WriteLog("UnionPay", "刷卡前交易金额：" + gmcMoney.ToString());

                    Km_Log.WriteLog("UnionPay", "返回值[" + StrOut.ToString().Substring(0, 2) + "],刷银联卡号：" + StrOut.ToString().Substring(2, 19));
                    Km_Log.WriteLog("UnionPay", "刷卡成功银联返回交易金额：" + outMoeny.ToString("##########0.00"));
                }
                else
                {
                    // The failure log also reads characters 2 to 20, so a reply shorter than 21
                    // characters throws here and msg gets the exception text instead of the
                    // failure text.
                    Km_Log.WriteLog("UnionPay", "返回值[" + StrOut.ToString().Substring(0, 2) + "],刷卡交易失败：" + StrOut.ToString().Substring(2, 19));
                    _auo_param.msg = "消费交易失败！";
                    return -1;
                }

                UnionPay_Delay(1000);
                // A missing print file is only logged: PrintFile is still set and the method still
                // returns 1, so a caller that prints has to check for the file itself.
                TopontingFileName = "c:\\gmc\\toprint.txt";
                if (!System.IO.File.Exists(TopontingFileName))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + TopontingFileName + "不存在!");
                }
                _auo_param.PrintFile = TopontingFileName;
                _auo_param.msg = "消费交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string lsStr = "UnionPay_Sale 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }

        }









        /// <summary>
        /// 此方法用于 实行银联退货
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 退货 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }


            // The amount for a return does not come from the parameter object. A modal
            // Km_UnionMoneyForm is shown with this instance, and after it closes the amount is
            // read from is_money.
            Km_UnionMoneyForm frm;
            frm = new Km_UnionMoneyForm(this);
            frm.ShowDialog();


            String cashierNo;                           //收银号
            long a;                                     //交易金额元转分元
            String gmcMoney;                            //银联  a 交易金额元转分元
            String TopontingFileName;                    //打印文件地址
            String tmpsalemoney;

            tmpsalemoney = is_money;
            // An empty is_money counts as the user cancelling: -1 is returned and no request is
            // sent. Any other text goes to Convert.ToDecimal below, which throws on non-numeric
            // text before the try block, while a null value converts to 0.
            if (tmpsalemoney == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            strType = "R";
            // For example, is_money "8.5" gives 850 and the amount field "000000000850"; type R
            // marks the request as a return.
            a = Convert.ToInt64(Convert.ToDecimal(tmpsalemoney) * 100);
            gmcMoney = new String('0', 12 - a.ToString().Length) + a.ToString();


            StringBuilder StrIn;
            StringBuilder StrOut; ;
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            StrOut = new StringBuilder(255);


            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Return：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);
  
                UnionPay_Delay(1000);

                // Only the card number is copied on success; DisFlag and DisAmt keep whatever
                // values the parameter object already had.
                if (StrOut.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.CardNo = StrOut.ToString().Substring(2, 19);

                    Km_Log.WriteLog("UnionPay", "退货交易成功,退货金额" + auo_param.SaleMoney.ToString());


                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败!" + StrOut.ToString().Substring(0, 2));
                    _auo_param.msg = "退货交易失败!";
                    return -1;
                }
                // PrintFile is set only after a "00" reply, because the failure path returns
                // before reaching this point.
                UnionPay_Delay(1000);
                TopontingFileName = "c:\\gmc\\toprint.txt";
                if (!System.IO.File.Exists(TopontingFileName))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + TopontingFileName + "不存在!");
                }
                _auo_param.PrintFile = TopontingFileName;
                _auo_param.msg = "退货交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string lsStr = "UnionPay_Return 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }
        }






 



        /// <summary>
        /// 此方法用于 实行银联撤销交易
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 撤销 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // As with the return, the amount comes from the modal form through is_money rather
            // than SaleMoney, and type D below marks the request as a recall.
            Km_UnionMoneyForm frm;
            frm = new Km_UnionMoneyForm(this);
            frm.ShowDialog();

            String cashierNo;                           //收银号
            long a;                                     //交易金额元转分元
            String gmcMoney;                            //银联  a 交易金额元转分元
            String TopontingFileName;                    //打印文件地址
            String tmpsalemoney;

            tmpsalemoney = is_money;
            // Cancellation is detected the same way: an empty is_money stops with -1 before any
            // DLL call.
            if (tmpsalemoney == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            strType = "D";
            a = Convert.ToInt64(Convert.ToDecimal(tmpsalemoney) * 100);
            gmcMoney = new String('0', 12 - a.ToString().Length) + a.ToString();


            StringBuilder StrIn;
            StringBuilder StrOut; ;
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            StrOut = new StringBuilder(255);

            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Recall：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);
                UnionPay_Delay(1000);

                // On "00" only the card number at offsets 2 to 20 is copied back. On any other
                // prefix nothing beyond the first two characters of the reply is read.
                if (StrOut.ToString().Substring(0, 2) == "00")
                {

                    _auo_param.CardNo = StrOut.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "撤销交易成功");

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查撤销交易失败!");
                    _auo_param.msg = "撤销交易失败!";
                    return -1;
                }


                UnionPay_Delay(1000);
                TopontingFileName = "c:\\gmc\\toprint.txt";
                if (!System.IO.File.Exists(TopontingFileName))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + TopontingFileName + "不存在!");
                }
                // auo_param and _auo_param refer to the same object here, so this sets the
                // caller's PrintFile just as the other methods do.
                auo_param.PrintFile = TopontingFileName;
                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string lsStr = "UnionPay_Recall 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }

        }



        /// <summary>
        /// 此方法用于 实行银联余额查询
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 余额查询 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            String cashierNo;                           //收银号
            String gmcMoney;                            //银联  a 交易金额元转分元


            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            // Balance sends type 0 with an all-zero amount, the same 33-character request that
            // sign-in, reprint and settle build from the same ids.
            strType = "0";
            gmcMoney = new String('0', 12);


            StringBuilder StrIn;
            StringBuilder StrOut; ;
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            StrOut = new StringBuilder(255);

            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Balance：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);
          
                UnionPay_Delay(1000);

                // Success still depends on the "00" prefix, but no balance value is read from the
                // reply; msg is the only field changed on the parameter object.
                if (StrOut.ToString().Substring(0, 2) != "00")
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
                string lsStr = "UnionPay_Balance 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }

        }







        /// <summary>
        /// 此方法用于 实行银联签到
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 签到 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            String cashierNo;                           //收银号
            String gmcMoney;                            //银联  a 交易金额元转分元


            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            strType = "0";
            gmcMoney = new String('0', 12);


            StringBuilder StrIn;
            StringBuilder StrOut; ;
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            StrOut = new StringBuilder(255);

            try
            {
                // The reply is logged but never inspected, so 1 is returned whatever code the DLL
                // wrote, as long as the call does not throw.
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Signin：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);
                UnionPay_Delay(1000);
                _auo_param.msg = "签到交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string lsStr = "UnionPay_Signin 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }



        }








        /// <summary>
        /// 此方法用于 实行银联重印交易
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 重印交易 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            String cashierNo;                           //收银号

            String gmcMoney;                            //银联 交易金额元转分元


            String TopontingFileName;                    //打印文件地址

            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            strType = "0";
            gmcMoney = new String('0', 12);

            StringBuilder StrIn;
            StringBuilder StrOut; ;
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            StrOut = new StringBuilder(255);
            try
            {
                // As with sign-in, the reply code is not checked: after two delay calls the method
                // points PrintFile at the print file and returns 1 whenever the DLL call does not
                // throw.
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Reprint：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);

                UnionPay_Delay(1000);
                UnionPay_Delay(1000);
                TopontingFileName = "c:\\gmc\\toprint.txt";
                if (!System.IO.File.Exists(TopontingFileName))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + TopontingFileName + "不存在!");
                }
                _auo_param.PrintFile = TopontingFileName;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string lsStr = "UnionPay_Reprint 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }
        }




        /// <summary>
        /// 此方法用于 实行银联终极交易
        /// <para>
        /// 程序处理 成功则返回1 
        /// </para>
        /// <para>
        /// 处理失败返回-1
        /// </para>
        /// </summary>
        /// <param name="auo_param">
        /// 银联交易 终极交易 参数 
        /// 根据此参数执行
        /// </param>
        /// <returns>
        /// 返回的处理结果 具体使用参照返回值
        /// </returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            //检查动态库文件是否存在
            String fileStr;
            fileStr = "C:\\gmc\\softpos.dll";
            if (!System.IO.File.Exists(fileStr))
            {
                _auo_param.msg = "C:\\gmc\\目录下未找到动态库文件sldll.dll!";
                return -1;
            }


            String cashierNo;                           //收银号
 
            String gmcMoney;                            //银联 交易金额元转分元


            String TopontingFileName;                    //打印文件地址

            cashierNo = _auo_param.CashNo + new String(' ', 10);
            cashierNo = cashierNo.Substring(0, 10);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10);
            strOperNo = strOperNo.Substring(0, 10);

            String strType;
            strType = "0";
            gmcMoney = new String('0', 12);

            StringBuilder StrIn;
            StringBuilder StrOut; ;
            StrIn = new StringBuilder(cashierNo + strOperNo + strType + gmcMoney);
            StrOut = new StringBuilder(255);

            try
            {
                CreditTrans(StrIn, StrOut);
                Km_Log.WriteLog("UnionPay", "v.UnionPay_Settle：**** vsStrIn=" + StrIn + "**** vsStrOut = " + StrOut);

                UnionPay_Delay(1000);
                // Settle checks the "00" prefix the same way balance does and logs the whole reply
                // on failure. On success it sets PrintFile the same way the sale does.
                if (StrOut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败!" + StrOut);
                    _auo_param.msg = "结算交易失败!";
                    return -1;
                }
                UnionPay_Delay(1000);
                TopontingFileName = "c:\\gmc\\toprint.txt";
                if (!System.IO.File.Exists(TopontingFileName))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + TopontingFileName + "不存在!");
                }
                _auo_param.PrintFile = TopontingFileName;
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string lsStr = "UnionPay_Settle 返回数据：异常:" +
                               ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", lsStr);
                _auo_param.msg = "提示:" + lsStr;
                return -1;
            }
        }
    }
}

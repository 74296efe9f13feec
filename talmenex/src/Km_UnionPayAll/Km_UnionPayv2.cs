/*
 * Drives card transactions through the CreditTransABC export of softpos0.dll, one public override
 * per operation, returning 1 on success and -1 on failure. Each method stores its parameter in
 * _auo_param and checks for the DLL in Environment.CurrentDirectory. It then builds a 33-character
 * request of cashier id, operator id, one-letter type and 12-digit amount, and passes it with a
 * 44-capacity reply buffer. The int returned by the DLL is checked first, and any non-zero value
 * means failure. Sale, return and recall also require a "00" reply prefix and copy the card number
 * and the returned amount back; balance, sign-in, reprint and settle look only at the return value
 * and set no print file.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 此类 用于执行银联交易 功能 此类是南京银石刷卡程序 旧版
    /// </summary>
    public class Km_UnionPayv2 : Km_UnionPayClass
    {

        //测试版本 格式
        //    | 版本号|信息
        //定义类型的时候必须使用此格式
        public static String UnionType = "V2:南京银石(旧版)*Km_UnionPayv2";
        /// <summary>
        /// Holds the parameter object of the latest call; each method assigns it before anything
        /// else, and msg, CardNo and SaleMoney are written through it.
        /// </summary>
        Km_UnionPayParm _auo_param = null;  //原始参数

        /// <summary>
        /// The library name carries no path, so the loader's search decides which file is loaded,
        /// while the existence checks below look only in the current directory. Unlike CreditTrans,
        /// the int returned here is used, and 0 means the call itself succeeded.
        /// </summary>
        [DllImport("softpos0.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CreditTransABC(StringBuilder strin, StringBuilder strout);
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                // The message includes the current directory, so the operator can see where the
                // file was expected.
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹"+Environment.CurrentDirectory;
                return -1;
            }
            String cashierNo;                           //收银号
            int result;
            String money;
            // Each id is trimmed and padded to 10 characters. An id longer than 10 is rejected.
            cashierNo = _auo_param.CashNo.Trim().PadRight(10);
            String strOperNo;
            strOperNo = _auo_param.OperNo.Trim().PadRight(10);
            // PadRight never shortens, so a trimmed id of 11 characters stays 11 long and is
            // caught here, while ids of 10 or fewer become exactly 10. CashNo and OperNo must be
            // non-null, since Trim runs outside the try block.
            if (cashierNo.Length > 10 || strOperNo.Length > 10)
            {
                _auo_param.msg = "收银号或操作员号超过10位";
                return -1;
            }
            // Convert.ToInt32 rounds the scaled value and the custom format pads it to twelve
            // digits, so SaleMoney 12.34 gives 1234 and "000000001234". A scaled value above
            // Int32.MaxValue, about 21.47 million in SaleMoney, overflows and throws before the
            // try block.
            int tempMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            money = tempMoney.ToString("000000000000");
            StringBuilder StrIn = new StringBuilder(cashierNo + strOperNo + "C" + money);
            // Capacity 44 matches the failure message below, which reads exactly 44 characters;
            // the success path reads up to offset 34.
            StringBuilder result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Sale：**** param=" + StrIn + "**** result = " + result + " " + (result1.Length >= 2 ? result1.ToString(0, 2) : result1.ToString()));
                // Two checks run in order. The DLL's return value must be 0, and only then is the
                // reply prefix examined; a non-zero return ends with a generic message without
                // looking at the reply.
                if (result == 0)
                {
                    if (result1.ToString().Substring(0, 2) != "00")
                    {
                        // Substring(0, 44) needs a reply of at least 44 characters. A shorter
                        // reply throws here, and the catch replaces the failure text with the
                        // exception text.
                        _auo_param.msg = "消费失败:" + result1.ToString().Substring(0, 44);
                        return -1;
                    }
                  else
                    {
                        // On success the card number at offsets 2 to 20 is copied, and SaleMoney
                        // is overwritten with the amount at offsets 22 to 33 divided by 100, so
                        // "000000001234" becomes 12.34. The caller then sees the amount the DLL
                        // reports rather than the one it sent.
                        _auo_param.CardNo = result1.ToString().Substring(2, 19);
                        _auo_param.SaleMoney = Convert.ToDouble(result1.ToString().Substring(22, 12)) / 100;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "银联 消费成功!");
                // The delay call runs only after success, because every failure path returns
                // before it.
                UnionPay_Delay(100);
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }
            int result;
            String cashierNo;
            String strOperNo;
            String money;
            // The amount comes straight from SaleMoney, with the same scaling and 12-digit format
            // as the sale; type R follows the two ids.
            int tempMoney = Convert.ToInt32(auo_param.SaleMoney * 100);
            money = tempMoney.ToString("000000000000");
            // Padding adds 10 minus the trimmed length to the untrimmed value, so "123" becomes
            // "123" plus seven spaces. Surrounding spaces in the id make the field longer than 10,
            // and a trimmed length above 10 makes the count negative, so the String constructor
            // throws before the try block.
            cashierNo = _auo_param.CashNo + new String(' ', 10 - _auo_param.CashNo.Trim().Length);
            strOperNo = _auo_param.OperNo + new String(' ', 10 - _auo_param.OperNo.Trim().Length);
            StringBuilder StrIn = new StringBuilder(cashierNo + strOperNo + "R" + money);
            StringBuilder result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Return：**** param=" + StrIn + "**** result = " + result + " " + (result1.Length >= 2 ? result1.ToString(0, 2) : result1.ToString()));
                if (result == 0)
                {
                    if (result1.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "退货失败:" + result1.ToString().Substring(0, 44);
                        return -1;
                    }
                    else
                    {
                        // On success the card number and the DLL's amount replace the values on
                        // the parameter object, as in the sale.
                        _auo_param.CardNo = result1.ToString().Substring(2, 19);
                        _auo_param.SaleMoney = Convert.ToDouble(result1.ToString().Substring(22, 12)) / 100;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "银联 退货成功!");
                UnionPay_Delay(100);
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }
            String cashierNo;
            // Ids are padded the same way as in the return, and type D with the 12-digit amount
            // from SaleMoney follows them.
            cashierNo = _auo_param.CashNo + new String(' ', 10 - _auo_param.CashNo.Trim().Length);
            int result;
            String strOperNo;
            int tempMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            String money;
            money = tempMoney.ToString("000000000000");
            strOperNo = _auo_param.OperNo + new String(' ', 10 - _auo_param.OperNo.Trim().Length);


            StringBuilder StrIn;
            StringBuilder result1;
            StrIn = new StringBuilder(cashierNo + strOperNo + "D" + money);
            result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Recall：**** param=" + StrIn + "**** result = " + result + " " + (result1.Length >= 2 ? result1.ToString(0, 2) : result1.ToString()));
                // On a non-zero return, recall logs the return value itself before failing. On
                // success it returns 1 without calling the delay.
                if (result == 0)
                {
                    if (result1.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "撤销失败:" + result1.ToString().Substring(0, 44);
                        return -1;
                    }
                    else
                    {
                        _auo_param.CardNo = result1.ToString().Substring(2, 19);
                        _auo_param.SaleMoney = Convert.ToDouble(result1.ToString().Substring(22, 12)) / 100;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!" + result.ToString());
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "银联 撤销成功!");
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            int result;
            String money;
            String cashierNo;                           //收银号
            cashierNo = _auo_param.CashNo + new String(' ', 10 - _auo_param.CashNo.Trim().Length);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10 - _auo_param.OperNo.Trim().Length);
           // Balance, sign-in, reprint and settle all send type 0 with twelve zero digits, so
           // their requests are identical for the same ids.
           money = new String('0', 12);
            StringBuilder StrIn = new StringBuilder(cashierNo + strOperNo + "0" + money);
            StringBuilder result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Balance：**** param=" + StrIn + "**** result = " + result + " " + (result1.Length >= 2 ? result1.ToString(0, 2) : result1.ToString()));
                // Only the DLL's return value is checked. The reply's first two characters are
                // logged but not compared with "00", and no balance is copied out.
                if (result != 0)
                {
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
                _auo_param.msg = "查询余额成功!";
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }
            int result;
            String money;
            String cashierNo;                           //收银号
            cashierNo = _auo_param.CashNo + new String(' ', 10 - _auo_param.CashNo.Trim().Length);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10 - _auo_param.OperNo.Trim().Length);
            money = new String('0', 12);
            StringBuilder StrIn = new StringBuilder(cashierNo + strOperNo + "0" + money);
            StringBuilder result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Signin：**** param=" + StrIn + "**** result = " + result1);
                // On success msg is left untouched, and only a non-zero return sets a message. The
                // log line above writes the whole reply buffer rather than its first two
                // characters.
                if (result != 0)
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!");
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            int result;
            String money;
            String cashierNo;                           //收银号
            cashierNo = _auo_param.CashNo + new String(' ', 10 - _auo_param.CashNo.Trim().Length);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10 - _auo_param.OperNo.Trim().Length);
            money = new String('0', 12);
            StringBuilder StrIn = new StringBuilder(cashierNo + strOperNo + "0" + money);
            StringBuilder result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Reprint：**** param=" + StrIn + "**** result = " + result1);
                // Reprint sets no PrintFile on the parameter object, and a zero return alone
                // yields 1.
                if (result != 0)
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!");
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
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
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\softpos0.dll"))
            {
                _auo_param.msg = "softpos0.dll不存在，请把softpos0.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }


            int result;
            String money;
            String cashierNo;                           //收银号
            cashierNo = _auo_param.CashNo + new String(' ', 10 - _auo_param.CashNo.Trim().Length);
            String strOperNo;
            strOperNo = _auo_param.OperNo + new String(' ', 10 - _auo_param.OperNo.Trim().Length);
           money = new String('0', 12);
            StringBuilder StrIn = new StringBuilder(cashierNo + strOperNo + "0" + money);
            StringBuilder result1 = new StringBuilder(44);
            try
            {
                result = CreditTransABC(StrIn, result1);
                //接口调用成功的条件有两个：一是返回值为SUCCESS（0）；其次是返回这笔交易的合法性检验结果，00-交易可进行，其他值交易不能进行
                Km_Log.WriteLog("UnionPay", "v2.UnionPay_Settle：**** param=" + StrIn + "**** result = " + result1);
                // Settle reports failure with the same generic text as sign-in and, like sign-in,
                // leaves msg unchanged on success.
                if (result != 0)
                {
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败!");
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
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

/*
 * Drives a card-payment terminal through the native CreditTrans entry point of bankpos.dll, with
 * one overridden method per transaction kind. Each method stores the caller's parameter object and
 * checks that bankpos.dll is in the current directory. It then builds a fixed 39-character request
 * from cashier number, operator number, a one-letter transaction type, a 12-digit amount in cents,
 * copy count "001" and three spaces, logs it, calls the DLL and logs the reply. Sale, recall and
 * return also parse the reply for result code, card number and amount. Every method except the
 * balance query then points PrintFile at toprint.txt in the current directory, and all results
 * reach the caller only through the mutated parameter object and the 1 / -1 return value.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 长春银联 
    /// </summary>
    public class Km_UnionPayjl : Km_UnionPayClass
    {     

        /// <summary>
        /// 类型名称
        /// </summary>
        public static string UnionType = "JL:BANKPOS（长春）*Km_UnionPayjl";


        /// <summary>
        /// 对象参数
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region  bankpos接口
        /// <summary>
        /// 调用bankpos交易
        /// </summary>
        /// <param name="strin">输入参数串</param>
        /// <param name="strout">输出参数串</param>
        /// <returns>0成功 其他失败</returns>
        [DllImport("bankpos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int CreditTrans(StringBuilder strin, StringBuilder strout);
        #endregion      

        #region 银联接口
        /// <summary>
        /// 银联查余
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The field is overwritten on every call, so it always refers to the most recent
            // caller's object. Messages, card number, amount and print file are written back into
            // that caller-owned object rather than returned.
            _auo_param = auo_param;
          
            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                // A missing DLL is reported here together with the folder it must be copied into,
                // and the method fails with -1 before any request is built.
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            //银联查余
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_param = new string('0', 12);//金额随意
            // CashNo and OperNo are each right-padded with spaces to 10 characters, so neither may
            // be longer than 10, since a negative pad count throws before the try block. Type "I",
            // twelve zeros as a placeholder amount, "001" and three spaces make 10+10+1+12+3+3 =
            // 39 characters. For example, CashNo "01" becomes "01" followed by 8 spaces.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "I" + str_param + "001" + new string(' ', 3));
            // The reply buffer has a capacity of 87 characters. The DLL writes its response into
            // it, and the Substring offsets used by sale, recall and return read from that
            // response.
            StringBuilder outpara = new StringBuilder(87);

            // The request is logged before the native call, so the exact string sent is on record
            // even if the call throws.
            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);

            try
            {              
                // The native int result is widened to long. Only zero counts as success, and for
                // this query the reply content is logged but never inspected.
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                if (l!=0)
                {
                    // Any nonzero return maps to the same generic message; the reply text is kept
                    // only in the log.
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }  
            }
            catch (Exception err)
            {
                // Exceptions from the native call, such as a DLL that cannot be loaded, are logged
                // and turned into a -1 result whose message is prefixed with "提示:".
                string ret_str_err = "UnionPay_Balance 返回查余数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            // Success here sets no card number, amount or print file on the parameter object.
            return 1;
        }

        /// <summary>
        /// 银联撤消
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }
           
            //银联撤消
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_money, file;
            // SaleMoney in yuan is turned into integer cents. Convert.ToInt32 rounds to nearest
            // rather than truncating, so 1.15 * 100 = 114.99999999999999 still yields 115, which
            // the 12-zero format pads to "000000000115". Amounts above int range (about 21.47
            // million yuan) throw OverflowException before the try block.
            double sale_money = _auo_param.SaleMoney;
            int sale_money100 = Convert.ToInt32(sale_money * 100);
            str_money = sale_money100.ToString("000000000000");
            
            // Same 39-character layout as the other requests, with type "D" and the real amount in
            // cents instead of zeros.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "D" + str_money + "001" + new string(' ', 3));
            StringBuilder outpara = new StringBuilder(87);

            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);
           
            try
            {
                // The reply is parsed only when the native call returns zero; any other return
                // code fails without reading the buffer.
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                if (l == 0)
                {
                    // The first two reply characters are the terminal's response code, and "00" is
                    // success. Any other code fails with the first 44 reply characters shown as
                    // the reason. A reply shorter than that makes Substring throw, which the catch
                    // below turns into -1.
                    if (outpara.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "取消失败:" + outpara.ToString().Substring(0, 44);
                        return -1;
                    }
                    else
                    {
                        // Reply fields are read by position: the card number is the 19 characters
                        // from offset 2, and the amount in cents is the 12 characters from offset
                        // 22. SaleMoney is overwritten with the terminal's amount, e.g.
                        // "000000000115" becomes 1.15.
                        _auo_param.CardNo = outpara.ToString().Substring(2, 19);
                        _auo_param.SaleMoney = Convert.ToDouble(outpara.ToString().Substring(22, 12)) / 100;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Recall 返回撤消数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }
            //转存打印文件
            file = Environment.CurrentDirectory + "\\toprint.txt";
            // A missing print file does not fail the call. Only msg is set, PrintFile still points
            // at the missing path and the method still returns 1, so callers must check the file
            // themselves.
            if (!System.IO.File.Exists(file))
            {
                _auo_param.msg = "打印文件" + file + "不存在!";
            }
            _auo_param.PrintFile = file;
            return 1;
        }

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            //银联重打印
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_param = "000000000000";//金额随意
            string file;
            // Type "0" with a zero amount. Success depends only on the CreditTrans return code;
            // the reply is written to the log but not parsed.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "0" + str_param + "001" + new string(' ', 3));
            StringBuilder outpara = new StringBuilder(87);

            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);

            try
            {
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                if (l != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }  
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Reprint 返回重打印数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            // Written only on the success path, after the return code has been checked.
            Km_Log.WriteLog("UnionPay", "银联 重打印成功!", null);
            //转存打印文件
            file = Environment.CurrentDirectory + "\\toprint.txt";
            if (!System.IO.File.Exists(file))
            {
                _auo_param.msg = "打印文件" + file + "不存在!";
            }
            // PrintFile is set whether or not the file exists; msg carries the warning when it
            // does not.
            _auo_param.PrintFile = file;
            return 1;
        }


        /// <summary>
        /// 银联退货
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            //银联退货
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_money, file;
            // Amount conversion works as in the recall: yuan times 100, rounded to integer cents,
            // zero-padded to 12 digits.
            double sale_money = _auo_param.SaleMoney;
            int sale_money100 = Convert.ToInt32(sale_money * 100);
            str_money = sale_money100.ToString("000000000000");
            // Type "R" with the real amount in cents, using the same 39-character layout.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "R" + str_money + "001" + new string(' ', 3));
            StringBuilder outpara = new StringBuilder(87);

            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);
          
            try
            {                
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                if (l == 0)
                {
                    // The response code and reply offsets match the recall, so on success CardNo
                    // and SaleMoney are replaced by the terminal's values.
                    if (outpara.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "退货失败:" + outpara.ToString().Substring(0, 44);
                        return -1;
                    }
                    else
                    {
                        _auo_param.CardNo = outpara.ToString().Substring(2, 19);
                        _auo_param.SaleMoney = Convert.ToDouble(outpara.ToString().Substring(22, 12)) / 100;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Return 返回退货数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "银联 退货成功!", null);
            //转存打印文件
            file = Environment.CurrentDirectory + "\\toprint.txt";
            if (!System.IO.File.Exists(file))
            {
                // As elsewhere, a missing print file only sets msg and does not change the result
                // of 1.
                _auo_param.msg = "打印文件" + file + "不存在!";
            }
            _auo_param.PrintFile = file;

            return 1;
        }

        /// <summary>
        /// 银联消费
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;    

            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            //银联消费
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_money, file;
            // Amount conversion works as in the recall; for example, 20.5 becomes 2050 and is sent
            // as "000000002050".
            double sale_money = _auo_param.SaleMoney ;
            int sale_money100 = Convert.ToInt32(sale_money * 100);
            str_money = sale_money100.ToString("000000000000");
            // Type "C" with the amount in cents.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "C" + str_money + "001" + new string(' ', 3));
            StringBuilder outpara = new StringBuilder(87);

            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);

            try
            {                
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                if (l == 0)
                {
                    // A code other than "00" fails with the first 44 reply characters in the
                    // message.
                    if (outpara.ToString().Substring(0, 2) != "00")
                    {
                        _auo_param.msg = "消费失败:" + outpara.ToString().Substring(0, 44);
                        return -1;
                    }
                    else
                    {
                        _auo_param.CardNo = outpara.ToString().Substring(2, 19);
                        // After a successful sale, SaleMoney holds the amount the terminal
                        // actually reports rather than the amount requested.
                        _auo_param.SaleMoney = Convert.ToDouble(outpara.ToString().Substring(22, 12)) / 100;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;  
                }    
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Sale 返回消费数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "银联 消费成功!", null);
            //转存打印文件
            file = Environment.CurrentDirectory + "\\toprint.txt";
            if (!System.IO.File.Exists(file))
            {
                // The missing-file warning is the only sign of a problem here; the method still
                // returns 1.
                _auo_param.msg = "打印文件" + file + "不存在!";
            }
            _auo_param.PrintFile = file;

            return 1;
        }

        /// <summary>
        /// 银联重结算
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            //银联重结算
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_param = "000000000000";//金额随意
            string file;
            // Type "S" with a zero amount. Like reprint and sign-in, only the return code decides
            // success.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "S" + str_param + "001" + new string(' ', 3));
            StringBuilder outpara = new StringBuilder(87);

            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);

            try
            {
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                if (l!=0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }  
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Settle 返回重结算数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            // Written only when CreditTrans returns zero.
            Km_Log.WriteLog("UnionPay", "银联 结算成功!", null);
            //转存打印文件
            file = Environment.CurrentDirectory + "\\toprint.txt";
            if (!System.IO.File.Exists(file))
            {
                _auo_param.msg = "打印文件" + file + "不存在!";
            }
            _auo_param.PrintFile = file;
            return 1;
        }

        /// <summary>
        /// 银联签到
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //检查是否存在dll
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\bankpos.dll"))
            {
                _auo_param.msg = "bankpos.dll不存在，bankpos.dll文件拷贝到程序主文件夹" + Environment.CurrentDirectory;
                return -1;
            }

            //银联签到
            //所有交易都要求发送21域,分别为收费机号（10）、操作员号（10）、交易类型（1）、交易金额（12）、打印份数（3）、预留（3位空格）,共计39个字节。
            //收费机号（10）可用客户需要，长度最多可以支持10位。操作员号（10）客户需要，长度最多可以支持10位。
            //第三个域的交易类型有：A--登陆试运行；C--消费（不可撤销）；D--消费撤销；F--预授权；G--结账；H--预授权完成（请求）
            //I--预授权完成（通知）；J--预授权完成撤销；N--签到；
            //P--预授权撤销；Q--查询；R--退货；S--重结算；T--调试交易；0--重打印;5--预授权完成（清算）
            string str_param = "000000000000";//金额随意
            string file;
            // Type "N" with a zero amount, using the same padding rules for CashNo and OperNo.
            StringBuilder inpara = new StringBuilder(_auo_param.CashNo + new string(' ', 10 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "N" + str_param + "001" + new string(' ', 3));
            StringBuilder outpara = new StringBuilder(87);
 
            Km_Log.WriteLog("UnionPay", "传入参数:" + inpara.ToString(), null);

            try
            {              
                long l = CreditTrans(inpara, outpara);
                Km_Log.WriteLog("UnionPay", "传出参数:" + outpara.ToString(), null);
                // A nonzero return fails with the generic message; the reply is only logged.
                if (l!=0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }                   
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Signin 返回签到数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "银联 签到成功!", null);
            //转存打印文件
            file = Environment.CurrentDirectory + "\\toprint.txt";
            if (!System.IO.File.Exists(file))
            {
                _auo_param.msg = "打印文件" + file + "不存在!";
            }
            // PrintFile is set even after sign-in, to the same fixed toprint.txt path used by
            // every other method except the balance query.
            _auo_param.PrintFile = file;

            return 1;
        }

        #endregion
    }
}

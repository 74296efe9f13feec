/*
 * Drives a card payment library and a QR wallet library by sending one pipe-separated text request
 * per operation: balance, sale, void, refund, settlement, sign-in and two kinds of reprint. Each
 * override first stores the caller's parameter object in _auo_param and checks that
 * ChaseInterface.dll exists in the working directory. It may then ask the user, through dialogs,
 * for a payment channel, a wallet code or an original reference, and builds the request string.
 * The request goes to Abmcs, or to Abmcsqr when the channel dialog returns the wallet choice. The
 * reply is split on '|' by the inherited UnionPay_Xsubs to test for "00" and to take the error
 * text from field 10. Results come back through msg, CardNo and PrintFile on the parameter object,
 * with a return of 1 for success or -1 for failure or cancellation.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Failures from the library, a cancelled dialog or an exception inside the try blocks all
    /// become -1 with a message in msg. Bad input met while the request string is built, before
    /// each try, escapes as an exception instead.
    /// </summary>
    public class Km_UnionPayd3 : Km_UnionPayClass
    {
        #region  接口类型定义

        /// <summary>
        /// The part before the colon matches the D3 suffix of the class name, and the part after
        /// '*' is the class name itself.
        /// </summary>
        public static string UnionType = "D3:北京创识农行BMP接口_V2.13*Km_UnionPayd3";

        #region 方法定义

        /// <summary>
        /// Card path. The request is marshalled as an ANSI string and the reply is written into the
        /// caller's StringBuilder, whose capacity sets the buffer size. The Int64 result is never
        /// read by the methods below; success is judged only from the reply text.
        /// </summary>
        [DllImport("ChaseInterface.dll", EntryPoint = "Abmcs", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern System.Int64 Abmcs(string request, System.Text.StringBuilder response);

        /// <summary>
        /// Binds the same Abmcs export from the QR library under a second managed name, so both
        /// libraries can be called from one class. It is used only when the channel dialog returns
        /// the wallet option.
        /// </summary>
        [DllImport("chaseinterfaceqr.dll", EntryPoint = "Abmcs", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern System.Int64 Abmcsqr(string request, System.Text.StringBuilder response);

        #endregion

        #endregion

        #region  接口参数定义
        /// <summary>
        /// Holds the parameter object of the call in progress. Every public method overwrites it on
        /// entry, so two operations running at once on one instance would replace each other's
        /// reference.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        #endregion

        #region  接口方法定义

        /// <summary>
        /// Balance query, sent with code 7 to the card library only. It shows no channel dialog,
        /// sends no amount and reports no print file.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string string_read;
            string we_rturn;

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            // Environment.CurrentDirectory is the process working directory, not necessarily the
            // folder of the executable. If the program is started from elsewhere, every operation
            // stops here with -1 and the path in msg.
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }
            //定义传入银联银行接口的参数信息         
            string_read = "7" + "||" + string.Concat(new string('0',16-_auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";

            // The request above left-pads OperNo and CashNo with zeros to 16 characters, so OperNo
            // "25" becomes fourteen zeros followed by "25". A value longer than 16 makes new
            // string throw, and because the request is built before this try, that exception
            // leaves the method.
            try
            {
                Km_Log.WriteLog("d3.uf_balance传入参数：=" + string_read, "", null);
          
                // The native side overwrites sb with its reply. For the card library, field 1 of
                // that reply holds the response code.
                Abmcs(string_read, sb);


                Km_Log.WriteLog("d3.uf_balance返回参数：=" + sb.ToString(), "", null);

                // Success needs field 1 to equal "00" exactly. Any other value, including an empty
                // reply, fails, and field 10 is appended to the message as the reason text.
                if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "查余额成功";
                }
                else
                {
                    _auo_param.msg = "查余额失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                    Km_Log.WriteLog("UnionPay", "查余额失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                    return (-1);
                }

            }
            catch (Exception ex)
            {
                // Any exception from the native call or from parsing the reply is logged and
                // becomes -1, with the exception text in msg behind the 提示 prefix.
                we_rturn = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            return 1;
        }

        /// <summary>
        /// Sale. When MobilePay is 2 or more, the user first picks a channel. Only the exact wallet
        /// label routes to the QR library with code 1 and a scanned code; any other Returns value
        /// falls back to a card sale with code 0.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string string_read;
            string we_rturn;

            string str_type = "";

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }

            // int.Parse throws on a null or non-numeric MobilePay. This happens before the try, so
            // such input escapes the method as an exception rather than returning -1.
            if (int.Parse(_auo_param.MobilePay) >= 2)//银联二维码
            {
                Km_UnionPayway formask = new Km_UnionPayway(_auo_param);
                formask.ShowDialog();
                str_type = formask.Returns;
            }

            //定义传入银行接口的参数信息
            if (str_type == "微信支付宝(F2)")
            {
                // "N" is passed to the code-entry dialog. An empty Returns means the user backed
                // out, and the sale stops with -1 before anything reaches either library.
                Km_UnionPaywayInfo formaskd = new Km_UnionPaywayInfo("N");
                formaskd.ShowDialog();
                string str_wxzfbcode = formaskd.Returns;

                if (str_wxzfbcode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return (-1);
                }
                // The amount is SaleMoney in hundredths, written as 12 digits: 12.5 gives 1250,
                // which becomes "000000001250". Convert.ToInt32 rounds to the nearest whole number
                // and throws if the value exceeds Int32. The wallet layout then adds a ten-zero
                // field, the scanned code and three empty fields.
                string_read = "1" + "|" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + "|" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|" + string.Concat(new string('0', 10)) + "|" + str_wxzfbcode + "|||";
            }
            else
            {
                // Card layout: code 0, amount, padded operator number, two empty fields, padded
                // cashier number and a trailing separator.
                string_read = "0" + "|" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + "|" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
            }

            try
            {

                Km_Log.WriteLog("d3.UnionPay_Sale 传入参数：=" + string_read, "", null);
                //进行传参，调动外部接口
                if (str_type == "微信支付宝(F2)")
                {
                    // If chaseinterfaceqr.dll cannot be loaded, this call throws and the catch
                    // below turns it into -1. The file check above covers ChaseInterface.dll only.
                    Abmcsqr(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Sale Abmcsqr返回参数：=" + sb, "", null);
                    Km_Log.WriteLog("d3.UnionPay_Sale Abmcsqr返回值：=" + UnionPay_Xsubs(sb.ToString(), '|', 2), "", null);

                    //二维码支持
                    if (UnionPay_Xsubs(sb.ToString(), '|', 2) == "00")
                    {
                        _auo_param.msg = "消费成功";
                        _auo_param.CardNo = UnionPay_Xsubs(sb.ToString(), '|', 15);
                    }
                    else
                    {
                        _auo_param.msg = "消费失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "消费失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    } 
        
                }
                else
                {
                    Abmcs(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Sale Abmcs返回参数：=" + sb, "", null);

                    if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                    {
                        _auo_param.msg = "消费成功";
                        _auo_param.CardNo = UnionPay_Xsubs(sb.ToString(), '|', 1);
                    }
                    else
                    {
                        _auo_param.msg = "消费失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "消费失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            // print.txt is looked for in the working directory after a successful sale. Its path
            // is handed back only if the file exists; if it is absent, the method still returns 1
            // and PrintFile is left unchanged.
            if (File.Exists(Environment.CurrentDirectory + "\\print.txt"))
                _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";

            return 1;
        }

        /// <summary>
        /// Void of a card transaction with code 5. The user supplies the original reference in
        /// Km_UnionRetMemoBankForm; no channel dialog is shown and only the card library is called.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string string_read, OldDate = "";
            string we_rturn;

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }
            // RetType and CardType are set before the form is built from _auo_param. RetType is
            // cleared right after the dialog closes, so later operations on the same object do not
            // carry it.
            _auo_param.RetType = "撤消交易";
            _auo_param.CardType = "D";
            Km_UnionRetMemoBankForm formask = new Km_UnionRetMemoBankForm(_auo_param);
            formask.ShowDialog();
            _auo_param.RetType = "";

            // An empty Returns from the form is treated as cancellation, and nothing is sent to
            // the library.
            if (formask.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return (-1);
            }

            OldDate = formask.OrgSerialNo;
  
            // OldDate is zero-filled on the right to 12 characters, so "123456" becomes
            // "123456000000". An entry longer than 12 makes the padding throw outside the try.
            // Layout: code, amount, operator, one empty field, padded reference, cashier.
            string_read = "5" + "|" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + "|" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "||" + OldDate + string.Concat(new string('0', 12 - OldDate.Length), "") + "|" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
 
            try
            {
                Km_Log.WriteLog("d3.UnionPay_Recall传入参数：=" + string_read, "", null);

                //进行传参，调动外部接口
                Abmcs(string_read, sb);
                Km_Log.WriteLog("d3.UnionPay_Recall返回参数：=" + sb.ToString(), "", null);
                // The same field-1 "00" test as the balance query decides the outcome.
                if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                {
                    _auo_param.msg = "撤消成功";
                }
                else
                {
                    _auo_param.msg = "撤消失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                    Km_Log.WriteLog("UnionPay", "撤消失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                    return (-1);
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            // Void uses the same print.txt rule as the sale.
            if (File.Exists(Environment.CurrentDirectory + "\\print.txt"))
                _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";

            return 1;
        }

        /// <summary>
        /// Refund. The wallet path sends code 5 with a code entered in Km_UnionPaywayInfo("N1").
        /// The card path asks for the original reference and sends code 4; code 5 on the card
        /// library is the void above.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string string_read;
            string we_rturn;
            string OldDate = "";

            string str_type = "";

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }
            // The channel dialog runs before the refund dialogs, so its answer decides which input
            // form is shown next.
            if (int.Parse(_auo_param.MobilePay) >= 2)//银联二维码
            {
                Km_UnionPayway formask = new Km_UnionPayway(_auo_param);
                formask.ShowDialog();
                str_type = formask.Returns;
            }
            //定义传入银行接口的参数信息
            if (str_type == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo formaskd = new Km_UnionPaywayInfo("N1");
                formaskd.ShowDialog();
                string str_wxzfbcode = formaskd.Returns;

                // An empty wallet code cancels the refund before any request is sent.
                if (str_wxzfbcode == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return (-1);
                }

                // The wallet code goes unpadded into the field where the card layout puts the
                // reference. It is followed by the cashier, ten zeros and four empty fields.
                string_read = "5" + "|" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + "|" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "||" + str_wxzfbcode + "|" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|" + string.Concat(new string('0', 10)) + "||||";
       
            }
            else
            {
                // The card refund reuses the void's reference form, with the refund label in
                // RetType; RetType is again cleared after the dialog closes.
                _auo_param.RetType = "退货交易";
                _auo_param.CardType = "D";
                Km_UnionRetMemoBankForm formask = new Km_UnionRetMemoBankForm(_auo_param);
                formask.ShowDialog();
                _auo_param.RetType = "";

                if (formask.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return (-1);
                }
                OldDate = formask.OrgSerialNo;
 
                // The reference padding matches the void: the value as entered, then zeros on the
                // right up to 12 characters.
                string_read = "4" + "|" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + "|" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "||" + OldDate + string.Concat(new string('0', 12 - OldDate.Length), "") + "|" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
                
            }

            try
            {

                Km_Log.WriteLog("d3.UnionPay_Return 传入参数：=" + string_read, "", null);

                //进行传参，调用外部接口
                if (str_type == "微信支付宝(F2)")
                {
                    Abmcsqr(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Return Abmcsqr返回参数：=" + sb, "", null);

                    // Wallet refund status is read from field 2, and CardNo comes from field 15,
                    // as in the sale.
                    if (UnionPay_Xsubs(sb.ToString(), '|', 2) == "00")
                    {
                        _auo_param.msg = "退货交易成功";
                        _auo_param.CardNo = UnionPay_Xsubs(sb.ToString(), '|', 15);
                    }
                    else
                    {
                        _auo_param.msg = "退货交易失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "退货交易失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
                else
                {
                    Abmcs(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Return Abmcs返回参数：=" + sb, "", null);

                    // The card refund is judged on field 1 of the reply, as the void is.
                    if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                    {
                        _auo_param.msg = "退货交易成功";
                        _auo_param.CardNo = UnionPay_Xsubs(sb.ToString(), '|', 1);
                    }
                    else
                    {
                        _auo_param.msg = "退货交易失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "退货交易失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            // A successful refund reports print.txt the same way as the sale.
            if (File.Exists(Environment.CurrentDirectory + "\\print.txt"))
                _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";

            return 1;
        }

        /// <summary>
        /// Settlement. The wallet path uses code S and the card path uses code 9; neither sends an
        /// amount. On success the path of settle.txt, not print.txt, is handed back for printing.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string string_read;
            string we_rturn;

            string str_type = "";

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }
            // The channel dialog decides which library settles. Any result other than the wallet
            // label settles the card library only.
            if (int.Parse(_auo_param.MobilePay) >= 2)//银联二维码
            {
                Km_UnionPayway formask = new Km_UnionPayway(_auo_param);
                formask.ShowDialog();
                str_type = formask.Returns;
            }

            //定义传入银行接口的参数信息           
            if (str_type == "微信支付宝(F2)")
            {
                // The wallet request ends with the ten-zero field and four empty fields, as in the
                // other wallet layouts.
                string_read = "S" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|" + string.Concat(new string('0', 10)) + "||||";
            }
            else
            {
                string_read = "9" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
            }

            try
            {
                Km_Log.WriteLog("d3.UnionPay_Settle 传入参数：=" + string_read, "", null);

                //进行传参，调动外部接口           
                if (str_type == "微信支付宝(F2)")
                {
                    Abmcsqr(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Settle Abmcsqr返回参数：=" + sb, "", null);

                    // Wallet status is read from field 2 here too.
                    if (UnionPay_Xsubs(sb.ToString(), '|', 2) == "00")
                    {
                        _auo_param.msg = "结算成功";
                    }
                    else
                    {
                        _auo_param.msg = "结算失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "结算失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }  
                }
                else
                {
                    Abmcs(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Settle Abmcs返回参数：=" + sb, "", null);


                    if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                    {
                        _auo_param.msg = "结算成功";
                    }
                    else
                    {
                        _auo_param.msg = "结算失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "结算失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            // settle.txt is looked for in the working directory and reported only if it exists.
            if (File.Exists(Environment.CurrentDirectory + "\\settle.txt"))
                _auo_param.PrintFile = Environment.CurrentDirectory + "\\settle.txt";

            return 1;
        }

        /// <summary>
        /// Sign-in sends code L to whichever library the channel choice selects. The two requests
        /// differ only in the trailing wallet fields, and no print file is reported.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string string_read;
            string we_rturn;

            string str_type = "";

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)//银联二维码
            {
                Km_UnionPayway formask = new Km_UnionPayway(_auo_param);
                formask.ShowDialog();
                str_type = formask.Returns;
            }
            
            //定义传入银行接口的参数信息            
            if (str_type == "微信支付宝(F2)")
            {
                // Wallet sign-in adds the ten-zero field and four empty fields after the cashier
                // number.
                string_read = "L" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|" + string.Concat(new string('0', 10)) + "||||";
            }
            else
            {
                string_read = "L" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
            }

            try
            {
                Km_Log.WriteLog("d3.UnionPay_Siginin 传入参数：=" + string_read, "", null);
                //进行传参，调动外部接口  
                if (str_type == "微信支付宝(F2)")
                {
                    Abmcsqr(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Siginin Abmcsqr返回参数：=" + sb, "", null);

                    // Field 2 is the status field for the wallet reply.
                    if (UnionPay_Xsubs(sb.ToString(), '|', 2) == "00")
                    {
                        _auo_param.msg = "签到成功";
                    }
                    else
                    {
                        _auo_param.msg = "签到失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "签到失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                    
                }
                else
                {
                    Abmcs(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Siginin Abmcs返回参数：=" + sb, "", null);
                
                    // Field 1 is the status field for the card reply.
                    if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                    {
                        _auo_param.msg = "签到成功";
                    }
                    else
                    {
                        _auo_param.msg = "签到失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "签到失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Siginin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            return 1;
        }

        /// <summary>
        /// 交易重打印
        /// </summary>
        /// <param name="auo_param">传入消费参数结构体</param>
        /// <returns>1 成功  -1 失败</returns> 
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprints the last receipt. The wallet path uses code 8 and the card path uses code
            // D; neither sends an amount or a reference.
            _auo_param = auo_param;
            string string_read;
            string we_rturn;

            string str_type = "";

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }

            // The channel dialog decides which library reprints.
            if (int.Parse(_auo_param.MobilePay) >= 2)//银联二维码
            {
                Km_UnionPayway formask = new Km_UnionPayway(_auo_param);
                formask.ShowDialog();
                str_type = formask.Returns;
            }

            //定义传入银行接口的参数信息 
            if (str_type == "微信支付宝(F2)")
            {
                // Wallet code 8 here is the card code for the selected-transaction reprint below;
                // the library the request goes to tells them apart.
                string_read = "8" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|" + string.Concat(new string('0', 10)) + "||||";
            }
            else
            {
                string_read = "D" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "|||" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
            }

            try
            {
                Km_Log.WriteLog("d3.UnionPay_Reprint传入参数：=" + string_read, "", null);
                //进行传参，调动外部接口
                if (str_type == "微信支付宝(F2)")
                {
                    Abmcsqr(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Reprint Abmcsqr返回参数：=" + sb, "", null);

                    // Status is read from field 2 for the wallet reply.
                    if (UnionPay_Xsubs(sb.ToString(), '|', 2) == "00")
                    {
                        _auo_param.msg = "重打印成功";
                    }
                    else
                    {
                        _auo_param.msg = "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                    
                }
                else
                {
                    Abmcs(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Reprint Abmcs返回参数：=" + sb, "", null);
                  
                    if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                    {
                        _auo_param.msg = "重打印成功";
                    }
                    else
                    {
                        _auo_param.msg = "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            // A successful reprint reports print.txt the same way as a sale.
            if (File.Exists(Environment.CurrentDirectory + "\\print.txt"))
                _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";

            return 1;
        }

        /// <summary>
        /// 交易任意重打印重打印
        /// </summary>
        /// <param name="auo_param">传入消费参数结构体</param>
        /// <returns>1 成功  -1 失败</returns> 
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            // Reprint of a chosen transaction. The reference is asked for first and the channel
            // second, so the user enters a reference before choosing the wallet or the card path.
            _auo_param = auo_param;
            string string_read;
            string we_rturn;
            string OldDate = "";
            string str_type = "";

            //查找发卡行动态链接库DLL文件是否存在
            StringBuilder sb = new StringBuilder(500);
            if (!(System.IO.File.Exists(System.Environment.CurrentDirectory + "\\ChaseInterface.dll")))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件ChaseInterface.dll!";
                return (-1);
            }


            // RetType keeps the reprint label after this method returns.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new formask = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12");
            formask.ShowDialog();
  
            // Returns is not consulted. Whatever OrgSerialNo holds after the dialog closes is used
            // as the reference.
            OldDate = formask.OrgSerialNo;


            // The channel choice comes after the reference entry and decides the code and layout
            // of the request.
            if (int.Parse(_auo_param.MobilePay) >= 2)//银联二维码
            {
                Km_UnionPayway forma = new Km_UnionPayway(_auo_param);
                forma.ShowDialog();
                str_type = forma.Returns;
            }
            //定义传入银行接口的参数信息 
            if (str_type == "微信支付宝(F2)")
            {
                // The wallet layout uses code 9 (the card settlement code elsewhere) and carries
                // the operator number and the unpadded reference.
                string_read = "9" + "||" + string.Concat(new string('0', 16 - _auo_param.OperNo.Length), _auo_param.OperNo) + "||" + OldDate + "|" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|" + string.Concat(new string('0', 10)) + "||||";
            }
            else
            {
                // The card request leaves the amount and operator fields empty. It sends the
                // reference without the 12-character padding used by the void and the refund.
                string_read = "8" + "||||" + OldDate + "|" + string.Concat(new string('0', 16 - _auo_param.CashNo.Length), _auo_param.CashNo) + "|";
            }

            try
            {
                Km_Log.WriteLog("d3.UnionPay_Reprint_Anyone 传入参数：=" + string_read, "", null);
                //进行传参，调动外部接口
                if (str_type == "微信支付宝(F2)")
                {
                    Abmcsqr(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Reprint_Anyone Abmcsqr返回参数：=" + sb, "", null);

                    if (UnionPay_Xsubs(sb.ToString(), '|', 2) == "00")
                    {
                        _auo_param.msg = "重打印成功";
                    }
                    else
                    {
                        // The failure text includes the reference that was sent, so the user can
                        // see which transaction the reprint targeted.
                        _auo_param.msg = "重打印系统参考号为:" + OldDate + "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "重打印系统参考号为:" + OldDate + "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
                else
                {
                    Abmcs(string_read, sb);
                    Km_Log.WriteLog("d3.UnionPay_Reprint_Anyone Abmcs返回参数：=" + sb, "", null);

                    if (UnionPay_Xsubs(sb.ToString(), '|', 1) == "00")
                    {
                        _auo_param.msg = "重打印成功";
                    }
                    else
                    {
                        // The card failure text includes the same reference.
                        _auo_param.msg = "重打印系统参考号为:" + OldDate + "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10);
                        Km_Log.WriteLog("UnionPay", "重打印系统参考号为:" + OldDate + "重打印失败" + UnionPay_Xsubs(sb.ToString(), '|', 10), null);
                        return (-1);
                    }
                }
            }
            catch (Exception ex)
            {
                we_rturn = "UnionPay_Reprint_Anyone 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", we_rturn, null);
                _auo_param.msg = "提示:" + we_rturn;
                return (-1);
            }

            // A successful reprint reports print.txt the same way as a sale.
            if (File.Exists(Environment.CurrentDirectory + "\\print.txt"))
                _auo_param.PrintFile = Environment.CurrentDirectory + "\\print.txt";

            return 1;
        }
        #endregion

    }
}

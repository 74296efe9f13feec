/*
 * Drives a bank card terminal through the native CardTrans function in sldll.dll, overriding the
 * base class's balance, void, refund, sale, reprint and settlement operations. Every operation
 * stores the caller's parameter object in _auo_param and checks that the library file exists. It
 * then builds a space-padded, fixed-position request whose first two characters select the
 * transaction type, passes it to CardTrans, and treats a response starting with "000000" as
 * approval. Results go back only through msg and PrintFile on the parameter object, with 1 for
 * success and -1 otherwise. Void, refund and sale may first open modal forms to collect
 * original-transaction data or a wallet choice.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayx8 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static registration text; the part after the asterisk is this class's own name.
        /// </summary>
        public static string UnionType = "X8:新利接口(建行聚合精简版)*Km_UnionPayx8";

        /// <summary>
        /// 功能描述：加载动态库
        /// </summary>
        /// <param name="instr">输入加密报文</param>
        /// <param name="outstr">输出加密报文</param>
        /// <returns>返回结果:1表示接收到银行返回信息，具体信息请解析outstr 2表示人工中断 其他表示未接受到返回信息</returns>
        [DllImport("sldll.dll", EntryPoint = "CardTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CardTrans(string instr, StringBuilder outstr);

        /// <summary>
        /// Overwritten at the start of every operation, so it always refers to the parameter object
        /// of the latest call; msg, PrintFile and RetType are written through it and seen by the
        /// caller, which holds the same object.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 名称：查余接口UnionPay_Balance
        /// 描述：调用对应银联终端,进行查余操作
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The relative path is resolved against the process's current directory; when it is
            // absent the method returns -1 with a message before any dialog or native call is
            // made.
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
             
            // The order number's length is not fixed by this code, so every field placed after it
            // in the request shifts with that length; the 46 blanks follow it unchanged in all six
            // operations.
            string pay_order = NewPayOrderNo(0);
            pay_order = pay_order + new string(' ', 46);

            // Balance sends type "03" with an all-zero amount and leaves the reserved, cashier and
            // terminal positions blank, unlike the other operations, which fill cashier and
            // terminal from the parameter object.
            string parSendCode = "03" + "000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);//报文头	交易类型	交易金额	保留域	收银员号	终端号
            parSendCode = parSendCode + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + pay_order + new string(' ', 37) + new string(' ', 104);//原交易流水（撤销，退货）原交易授权码（撤销，退货）//交易模式标识 //订单号/交易扩展域
            parSendCode = parSendCode + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);//授权标识应答码//银行ID//行业应用//网点类型//终端编号//终端密钥//商户编号
            parSendCode = parSendCode + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);//原交易日期（退货）//原交易时间（退货）//保留域
            // The native return value is only logged; the success decision below reads nothing but
            // the text written into pOut.
            long lRet = -1;
            // The marshaler hands the native side a buffer sized from this capacity of 500
            // characters, so the response must fit within it.
            StringBuilder pOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Balance传入参数：" + parSendCode);
                lRet = CardTrans(parSendCode, pOut);
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Balance传入参数：" + lRet + "**" + pOut);

                // The && short-circuits on empty output, which then falls to the failure branch;
                // non-empty output shorter than six characters makes Substring throw and ends in
                // the catch block.
                if (pOut.ToString() != string.Empty && pOut.ToString().Substring(0, 6) == "000000")//返回成功
                {
                    _auo_param.msg = "查余成功!";
                    Km_Log.WriteLog("UnionPay", "查余成功！");
                    return 1;
                }

                // The response is read as a six-character code followed by a 40-character
                // description, so the failure text needs at least 46 characters; shorter output
                // throws here, including empty output, and the catch block replaces msg with the
                // exception text.
                _auo_param.msg = "查询余额失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "查询余额失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40));
                return -1;
            }
            catch (Exception aa)
            {
                // Only the native call and the response parsing are inside this try, so msg here
                // carries the exception message rather than a bank response code.
                string responseString = "UnionPay_Balance 返回数据：异常:" + aa.Message.ToString();
                Km_Log.WriteLog("UnionPay", responseString);

                _auo_param.msg = "提示:" + responseString;
                return -1;
            }
        }

        /// <summary>
        /// 名称：撤消接口UnionPay_Recall
        /// 描述：调用对应银联终端,进行撤消操作
        /// 参数列表:	
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // RetType is set just for the lifetime of the modal form and cleared right after it
            // closes, so later operations on the same parameter object do not see "撤消交易".
            _auo_param.RetType = "撤消交易";
            // After the modal dialog closes, only Returns and OrgSerialNo are read from the form.
            Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "POS流水号_6"); //交易号（填写需撤消的对方电脑流水号）
            fm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns is treated as the operator cancelling; nothing is sent to the
            // terminal.
            if (fm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // The serial is right-aligned in the 6-wide reserved position after the amount.
            string m_orgcashserial = (new string(' ', 6) + fm.OrgSerialNo).Substring((new string(' ', 6) + fm.OrgSerialNo).Length - 6, 6);

            // Runs outside the try block, so a SaleMoney that does not parse as a number, or whose
            // cent value exceeds the Int32 range, throws out to the caller. Convert.ToInt32 rounds
            // the double, so "12.34" becomes 1234 cents even if the multiplication gives
            // 1233.9999.
            int porc_int_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100); //支付金额 下传2位小数

            // Zero-pads to 12 digits: 1234 becomes "000000001234". A negative amount would produce
            // a leading minus sign and a 13-character field.
            string money = String.Format("{0:D12}", porc_int_money); // 交易金额
            string pay_order = NewPayOrderNo(0);
            pay_order = pay_order + new string(' ', 46);

            // Right-aligns in 10 characters: CashNo "007" becomes seven blanks then "007"; a value
            // longer than 10 keeps only its last 10 characters.
            string cashier_id = "          " + _auo_param.CashNo; //收银员号
            cashier_id = cashier_id.Substring(cashier_id.Length - 10, 10);
            string terminal_id = "          " + _auo_param.OperNo; //终端号
            terminal_id = terminal_id.Substring(terminal_id.Length - 10, 10);

            // Void uses type "02" and puts the six-character serial where the other operations
            // leave the reserved blanks, while the 15-wide original-serial position after the
            // terminal number stays blank.
            string parSendCode = "02" + money + m_orgcashserial + cashier_id + terminal_id + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + pay_order + new string(' ', 37) + new string(' ', 104);//报文头	交易类型	交易金额	保留域	收银员号	终端号	原交易流水（撤销，退货）原交易授权码（撤销，退货）//交易模式标识 //订单号/交易扩展域
            parSendCode = parSendCode + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);//授权标识应答码//银行ID//行业应用//网点类型//终端编号//终端密钥//商户编号
            parSendCode = parSendCode + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);//原交易日期（退货）//原交易时间（退货）//保留域

            long lRet = -1;
            StringBuilder pOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Recall 传入参数：" + parSendCode);
                lRet = CardTrans(parSendCode, pOut);
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Recall 传入参数：" + lRet + "**" + pOut);
                //应答码 返回码
                if (pOut.ToString() != string.Empty && pOut.ToString().Substring(0, 6) == "000000")//返回成功
                {
                    // The receipt is expected under the current directory, not the application
                    // folder, so the working directory must be set before this call.
                    string printFileName = Environment.CurrentDirectory + @"\bank\receipt.txt";   //打印文件名称

                    // Returns -1 although the terminal answered "000000"; only msg distinguishes
                    // this case from a declined transaction.
                    if (!File.Exists(printFileName))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + printFileName + "不存在!");
                        _auo_param.msg = "打印文件" + printFileName + "不存在!";
                        return -1;
                    }

                    // PrintFile is set only on this fully successful path, so the caller should
                    // read it only when 1 is returned.
                    _auo_param.PrintFile = printFileName;

                    _auo_param.msg = "撤销成功!";
                    return 1;
                }

                _auo_param.msg = "撤消交易失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "撤消交易失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40));
                return -1;
            }
            catch (Exception aa)
            {
                string responseString = "UnionPay_Recall 返回数据：异常:" + aa.Message.ToString();
                Km_Log.WriteLog("UnionPay", responseString);

                _auo_param.msg = "提示:" + responseString;
                return -1;
            }
        }

        /// <summary>
        /// 名称：退货接口UnionPay_Return
        /// 描述：调用对应银联终端,进行退货操作
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // These start empty; on the wallet path parSendCode2 and orgauth are never assigned
            // and stay empty until the request is padded.
            string cashier_id = "";
            string terminal_id = "";
            string orgdate = "";
            string orgauth = "";
            string pay_order;
            string m_termno = "H"; //交易模式标示
            string parSendCode2 = "";
            string parSendCode3 = "";
            string parSendCode4 = "";

            // "09" is the card refund type; it is replaced by "73" only when the wallet option is
            // chosen in the dialog below.
            string ordertype = "09"; //默认退货
            string payway = "";
            // int.Parse runs outside the try block, so a non-numeric MobilePay throws to the
            // caller; values below 2 skip the choice dialog and go straight to the card path.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway qm = new Km_UnionPayway(_auo_param); //0 没有选择 1 银联 2 微信 3 支付宝
                qm.ShowDialog();
                payway = qm.Returns;
            }
            // Exact string match against the dialog's Returns; any other result, including an
            // empty one, takes the card refund path.
            if (payway == "微信支付宝(F2)")
            {
                // The wallet refund sends type "73" and collects the extension-field text from a
                // form opened with "W1".
                ordertype = "73"; //微信支付宝
                Km_UnionPaywayInfo orderfm = new Km_UnionPaywayInfo("W1");
                orderfm.ShowDialog();

                parSendCode3 = orderfm.Returns;
                // Empty Returns from the wallet form means cancellation, and the method stops
                // before any request is built.
                if (parSendCode3 == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }
            }
            else
            {
                // As in the void operation, RetType is set just while this form is open and is
                // reset when it closes.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/"); //交易号（填写需退货的对方电脑流水号）
                fm.ShowDialog();
                _auo_param.RetType = "";
                if (fm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }

                // Right-aligned in 15 characters: serial "123456789012" becomes three blanks then
                // the 12 digits; a longer value keeps only its last 15 characters.
                parSendCode2 = new string(' ', 15) + fm.OrgSerialNo; //退货单流水
                parSendCode2 = parSendCode2.Substring(parSendCode2.Length - 15, 15);
                // The auth code is right-aligned in 8 characters and fills the 8-wide position
                // after the 6 blanks. The wallet path leaves it empty, and it is padded to 8 blanks
                // when the message is built.
                orgauth = new string(' ', 8) + fm.OrgAuthId; //原始交易授权号码
                // Anything longer than eight characters is cut to its last eight.
                orgauth = orgauth.Substring(orgauth.Length - 8, 8);
            }

            cashier_id = "          " + _auo_param.CashNo; //收银员号
            cashier_id = cashier_id.Substring(cashier_id.Length - 10, 10);
            terminal_id = "          " + _auo_param.OperNo; //终端号
            terminal_id = terminal_id.Substring(terminal_id.Length - 10, 10);

            // Same amount conversion as the other operations and likewise outside the try block,
            // so a bad SaleMoney throws to the caller.
            int porc_int_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100); //支付金额 下传2位小数

            string money = String.Format("{0:D12}", porc_int_money); // 交易金额
            pay_order = NewPayOrderNo(0);
            pay_order = pay_order + new string(' ', 46);

            // reserved, bankid and orgdate are never given values in this method, so these
            // pad-and-cut steps produce 6, 15 and 6 blanks; they right-align a value into its slot
            // if one is ever assigned before them.
            string reserved = ""; //保留域
            string bankid = ""; //银行ID
            reserved = new string(' ', 6) + reserved;
            reserved = reserved.Substring(reserved.Length - 6, 6);
            bankid = new string(' ', 15) + bankid;
            bankid = bankid.Substring(bankid.Length - 15, 15);
            orgdate = new string(' ', 6) + orgdate;
            orgdate = orgdate.Substring(orgdate.Length - 6, 6);
            //parSendCode分2部分，送原交易日期（退货）和原交易时间（退货）放末尾
            parSendCode4 = parSendCode3 + new string(' ', 104 - parSendCode3.Length);//订单号/交易扩展域
            // bankid takes the 15-wide bank position after the two-blank auth-response slot,
            // keeping the same position as the all-blank run in the other operations.
            parSendCode4 = parSendCode4 + new string(' ', 2) + bankid + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);//授权标识应答码//银行ID//行业应用//网点类型//终端编号//终端密钥//商户编号

            // Field order here follows the same layout as the other methods. On the wallet path,
            // parSendCode2 and orgauth are empty, so they are padded to 15 and 8 blanks to keep
            // the same length as the card one.
            string parSendCode = ordertype + money + reserved + cashier_id + terminal_id + parSendCode2.PadLeft(15) + new string(' ', 6) + orgauth.PadLeft(8) + m_termno + pay_order + new string(' ', 37) + parSendCode4 + orgdate + new string(' ', 6) + new string(' ', 12);//报文头	交易类型	交易金额	保留域	收银员号	终端号	原交易流水（撤销，退货）原交易授权码（撤销，退货）//交易模式标识 //订单号/交易扩展域
            long lRet = -1;
            StringBuilder pOut = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Return 传入参数：" + parSendCode);
                lRet = CardTrans(parSendCode, pOut);
                // The native return value is only logged; success depends on the first six
                // characters of pOut, as in every other operation.
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Return 传入参数：" + lRet + "**" + pOut);
                //应答码 返回码
                if (pOut.ToString() != string.Empty && pOut.ToString().Substring(0, 6) == "000000")//返回成功
                {
                    // Same receipt-file rule as the void operation: a missing file turns an
                    // approved refund into a -1 result.
                    string printFileName = Environment.CurrentDirectory + @"\bank\receipt.txt";   //打印文件名称

                    if (!File.Exists(printFileName))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + printFileName + "不存在!");
                        _auo_param.msg = "打印文件" + printFileName + "不存在!";
                        return -1;
                    }

                    // auo_param and _auo_param are the same object here, so writing through either
                    // one sets PrintFile for the caller.
                    auo_param.PrintFile = printFileName;
                    _auo_param.msg = "退货成功!";
                    Km_Log.WriteLog("UnionPay", "退货成功!");
                    return 1;
                }

                // The same 46-character minimum applies; shorter output throws and is reported by
                // the catch block below.
                _auo_param.msg = "退货失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "退货失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40));
                return -1;
            }
            catch (Exception aa)
            {
                string responseString = "UnionPay_Return 返回数据：异常:" + aa.Message.ToString();
                Km_Log.WriteLog("UnionPay", responseString);

                _auo_param.msg = "提示:" + responseString;
                return -1;
            }

        }

        /// <summary>
        /// 名称：消费接口UnionPay_Sale
        /// 描述：调用对应银联终端,进行扣款操作
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string cashier_id;
            string terminal_id;
            string pay_order;
            // "01" is the card sale type; it becomes "72" only when the wallet option is chosen.
            string ordertype = "01"; // 默认刷卡
            string m_termno = "H"; //交易模式标示
            // Stays empty on the card path, so the 104-wide extension field below is sent as
            // blanks.
            string parSendCode3 = "";
            cashier_id = "          " + _auo_param.CashNo; //收银员号
            cashier_id = cashier_id.Substring(cashier_id.Length - 10, 10);
            terminal_id = "          " + _auo_param.OperNo; //终端号
            terminal_id = terminal_id.Substring(terminal_id.Length - 10, 10);

            // Computed before the payment-method dialog, so an unparsable SaleMoney throws to the
            // caller before any form is shown.
            int porc_int_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100); //支付金额 下传2位小数

            string money = String.Format("{0:D12}", porc_int_money); // 交易金额
            pay_order = NewPayOrderNo(0);
            pay_order = pay_order + new string(' ', 46);
            string payway = "";
            // As in refund, int.Parse here is outside the try block; the choice dialog appears
            // only for values of 2 or more.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway qm = new Km_UnionPayway(_auo_param); //0 没有选择 1 银联 2 微信 3 支付宝
                qm.ShowDialog();
                payway = qm.Returns;
            }
            if (payway == "微信支付宝(F2)")
            {
                // The wallet sale sends type "72" and collects its extension text from a form
                // opened with "W", not the "W1" used for refunds.
                ordertype = "72"; // 微信接口
                Km_UnionPaywayInfo orderfm = new Km_UnionPaywayInfo("W");
                orderfm.ShowDialog();
                parSendCode3 = orderfm.Returns;
                // An empty result from the wallet form cancels the sale before anything is sent.
                if (parSendCode3 == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
            }
            // Everything between the terminal number and the trailing date fields; the wallet text
            // fills the 104-wide extension position left-aligned, and a value longer than 104
            // characters makes the padding count negative and throws.
            string parSendCode2 = new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + m_termno + pay_order + new string(' ', 37) + parSendCode3 + new string(' ', 104 - parSendCode3.Length) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);

            // The six blanks after the amount are the reserved position; the final 6, 6 and 12
            // blanks are the original date, original time and trailing reserved positions, left
            // empty for a sale.
            string parSendCode = ordertype + money + new string(' ', 6) + cashier_id + terminal_id + parSendCode2 + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            //parSendCode分2部分，送原交易日期（退货）和原交易时间（退货）放末尾
            //原交易流水（撤销，退货）原交易授权码（撤销，退货）//交易模式标识 //订单号/交易扩展域
            //授权标识应答码//银行ID//行业应用//网点类型//终端编号//终端密钥//商户编号
            long lRet = -1;
            StringBuilder pOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Sale 传入参数：" + parSendCode);
                lRet = CardTrans(parSendCode, pOut);
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Sale 传入参数：" + lRet + "**" + pOut);
                //应答码 返回码
                if (pOut.ToString() != string.Empty && pOut.ToString().Substring(0, 6) == "000000")//返回成功
                {
                    // Same receipt rule: the sale succeeds only if this file exists after the
                    // terminal answers "000000".
                    string printFileName = Environment.CurrentDirectory + @"\bank\receipt.txt";   //打印文件名称

                    if (!File.Exists(printFileName))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + printFileName + "不存在!");
                        _auo_param.msg = "打印文件" + printFileName + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = printFileName;

                    _auo_param.msg = "消费成功!";
                    Km_Log.WriteLog("UnionPay", "消费成功!");
                    return 1;
                }

                _auo_param.msg = "消费失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "消费失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40));
                return -1;
            }
            catch (Exception aa)
            {
                string responseString = "UnionPay_Sale 返回数据：异常:" + aa.Message.ToString();
                Km_Log.WriteLog("UnionPay", responseString);

                _auo_param.msg = "提示:" + responseString;
                return -1;
            }

        }

        /// <summary>
        /// 名称：重打印接口UnionPay_Reprint
        /// 描述：重打印交易，比如打印签购单
        /// 参数列表:
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string cashier_id;
            string terminal_id;
            string money;
            string pay_order;
            string parSendCode2;

            cashier_id = "          " + _auo_param.CashNo; //收银员号
            cashier_id = cashier_id.Substring(cashier_id.Length - 10, 10);
            terminal_id = "          " + _auo_param.OperNo; //终端号
            terminal_id = terminal_id.Substring(terminal_id.Length - 10, 10);
            // Reprint still converts SaleMoney, so it must be numeric even though the request only
            // asks for a receipt to be reprinted.
            int porc_int_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100); //支付金额 下传2位小数

            money = String.Format("{0:D12}", porc_int_money); // 交易金额
            pay_order = NewPayOrderNo(0);
            pay_order = pay_order + new string(' ', 46);
            // Reprint uses type "12" with the real amount, cashier and terminal, and leaves all
            // original-transaction and extension positions blank.
            parSendCode2 = "12" + money + new string(' ', 6) + cashier_id + terminal_id + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + pay_order + new string(' ', 37) + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15) + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            //parSendCode分2部分，送原交易日期（退货）和原交易时间（退货）放末尾
            //原交易流水（撤销，退货）原交易授权码（撤销，退货）//交易模式标识 //订单号/交易扩展域
            //授权标识应答码//银行ID//行业应用//网点类型//终端编号//终端密钥//商户编号

            long lRet = -1;
            StringBuilder pOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Reprint 传入参数：" + parSendCode2);
                lRet = CardTrans(parSendCode2, pOut);
                // As in the other operations, lRet is only logged; the response text decides the
                // result.
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Reprint 传入参数：" + lRet + "**" + pOut);
                //应答码 返回码
                if (pOut.ToString() != string.Empty && pOut.ToString().Substring(0, 6) == "000000")//返回成功
                {
                    // On success the reprinted receipt is expected at the same path used by the
                    // other operations, and PrintFile is set to it.
                    string printFileName = Environment.CurrentDirectory + @"\bank\receipt.txt";   //打印文件名称

                    if (!File.Exists(printFileName))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + printFileName + "不存在!");
                        _auo_param.msg = "打印文件" + printFileName + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = printFileName;
                    _auo_param.msg = "重打印成功!";
                    Km_Log.WriteLog("UnionPay", "重打印成功!");
                    return 1;
                }

                // Needs at least 46 characters of output; shorter output is reported through the
                // catch block instead.
                _auo_param.msg = "重打印失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "重打印失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40));
                return -1;
            }
            catch (Exception aa)
            {
                string responseString = "UnionPay_Reprint 返回数据：异常:" + aa.Message.ToString();
                Km_Log.WriteLog("UnionPay", responseString);

                _auo_param.msg = "提示:" + responseString;
                return -1;
            }
        }

        /// <summary>
        /// 名称：结算接口UnionPay_Settle
        /// 描述：银联终端的批结算
        /// 参数列表:
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string cashier_id;
            string terminal_id;
            string money;
            string pay_order;
            string parSendCode2;

            cashier_id = "          " + _auo_param.CashNo; //收银员号
            cashier_id = cashier_id.Substring(cashier_id.Length - 10, 10);
            terminal_id = "          " + _auo_param.OperNo; //终端号
            terminal_id = terminal_id.Substring(terminal_id.Length - 10, 10);
            // Settlement also requires a numeric SaleMoney, converted outside the try block.
            int porc_int_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100); //支付金额 下传2位小数

            money = String.Format("{0:D12}", porc_int_money); // 交易金额
            pay_order = NewPayOrderNo(0);
            pay_order = pay_order + new string(' ', 46);
            // Settlement uses type "14" and otherwise has the same layout as reprint: amount,
            // cashier and terminal are filled, and every later field except the mode flag and
            // order number is blank.
            parSendCode2 = "14" + money + new string(' ', 6) + cashier_id + terminal_id + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + pay_order + new string(' ', 37) + new string(' ', 104) + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15) + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);
            //parSendCode分2部分，送原交易日期（退货）和原交易时间（退货）放末尾
            //原交易流水（撤销，退货）原交易授权码（撤销，退货）//交易模式标识 //订单号/交易扩展域
            //授权标识应答码//银行ID//行业应用//网点类型//终端编号//终端密钥//商户编号

            long lRet = -1;
            StringBuilder pOut = new StringBuilder(500);

            try
            {
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Settle 传入参数：" + parSendCode2);
                lRet = CardTrans(parSendCode2, pOut);
                Km_Log.WriteLog("UnionPay", "X8.UnionPay_Settle 传入参数：" + lRet + "**" + pOut);
                //应答码 返回码
                if (pOut.ToString() != string.Empty && pOut.ToString().Substring(0, 6) == "000000")//返回成功
                {
                    // A successful settlement likewise requires the receipt file and returns -1
                    // without it.
                    string printFileName = Environment.CurrentDirectory + @"\bank\receipt.txt";   //打印文件名称

                    if (!File.Exists(printFileName))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + printFileName + "不存在!");
                        _auo_param.msg = "打印文件" + printFileName + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = printFileName;
                    _auo_param.msg = "结算成功!";
                    Km_Log.WriteLog("UnionPay", "结算成功!");
                    return 1;
                }

                // Same code and description split as the other operations; output shorter than 46
                // characters ends in the catch block.
                _auo_param.msg = "结算失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40);
                Km_Log.WriteLog("UnionPay", "结算失败!返回码：" + pOut.ToString().Substring(0, 6) + "返回码描述：" + pOut.ToString().Substring(6, 40));
                return -1;
            }
            catch (Exception aa)
            {
                string responseString = "UnionPay_Settle 返回数据：异常:" + aa.Message.ToString();
                Km_Log.WriteLog("UnionPay", responseString);

                _auo_param.msg = "提示:" + responseString;
                return -1;
            }
        }
    }
}

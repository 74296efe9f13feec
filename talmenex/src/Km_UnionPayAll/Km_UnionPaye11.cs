/*
 * Drives a bank card and wallet payment terminal through the native BankTrans call in MisPos.dll,
 * using fixed-width text requests and responses. Each public operation overwrites the shared
 * _auo_param with its argument and may first show a dialog to collect extra fields. It then builds
 * a 1024-character request: cashier (8), operator (8), a two-character transaction type and the
 * amount in cents (12), followed by operation-specific fields and space padding. It calls
 * BankTrans once, or twice for a wallet sale answered with B4, and judges the result only by the
 * first two characters of the response. Outcomes go back through _auo_param.msg, plus CardNo and
 * PrintFile on some paths, with return 1 for success and -1 for failure or cancel.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Terminal adapter for one device protocol. It overrides the Km_UnionPayClass operations so
    /// callers can pick it by type and invoke balance, sale, return, recall, reprint, settle,
    /// sign-in and order query without knowing the wire format.
    /// </summary>
    public class Km_UnionPaye11 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the call in progress; every override assigns it before doing
        /// anything else, so its value always belongs to the most recent operation, and result
        /// text, card number and print file are written onto it.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Describes the response record as consecutive fixed-width ANSI fields, using ByValTStr
        /// with the SizeConst lengths shown. Summing the widths places card_no at offset 46 (2 + 4
        /// + 40), which is the offset the methods below read the card number from.
        /// </summary>
        public struct E11OutPutData
        {
            //应答码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;
            //银行名称(联行号)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string bank_code;
            //银行名称，例如“福行”
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string bank_name;
            //真实卡号（加密传输）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            //卡有效期(yymm)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;
            //凭证号(小票上的流水，格式：000001)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string voucher;
            //消费金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            //实际交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string payamount;
            //优惠金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string disamount;
            //交易日期(YYYYMMDD)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string date;
            //交易时间(HHMMSS)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string time;
            //系统参考号(小票上的：参考号)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string reference;
            //商户号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string custno;
            //终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string terminalno;  
            //批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string batch;
            //原始凭证号（撤销、退货时才有效）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szoldvoucher;
            //原交易参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string oldrefno;
            //原交易日期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string olddate;
            //收单银行
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string issuname;
            //银行代码的中文描述
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string resp_chin;
            //支付渠道 00：银联，01：银联二维码，02：阿里，03：微信，04：京东，05：QQ钱包...
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string channel;
            //商户订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string merorder;
            //退款交易序列号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string refundorder;
            //目前有卡消费（预留）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string szserial;
            //目前有卡消费（预留）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;
            //目前有卡消费（预留）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string oldtrace;
            //目前有卡消费（预留）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szauth;
            //目前有卡消费（预留）
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szoldauth;
            //微信、支付宝的交易流水（小票上打印），如果是无卡消费，从此处取流水
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szTransactionId;
            //无卡消费，无流水时，用该字段回来的订单号回去订单查询
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szOutTransactionId;
            //微信退款时，用于记录退款单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szMerRefundId;
            //记录网点号，二维码支付宝定额#
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string out_extend;
            //LRC校验码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        }


        /// <summary>
        /// Display text for this interface; the part after the asterisk is this class's name.
        /// </summary>
        public static string UnionType = "E11:福建联迪MIS支付接口_v2.4*Km_UnionPaye11";
        /// <summary>
        /// Built from the current working directory once, when the type is initialised, so a later
        /// change of directory does not move it.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Read only for the UNIONPAY/paycode key, which decides whether wallet sales and returns
        /// open the code-entry dialog first.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// Static and shared by all instances; bookkeeping rows through UfBankPayflow are written
        /// only when it holds "1", and it starts as "0".
        /// </summary>
        public static string writeflow = "0";

        //DLL名exe同级目录MisPos.dll
        [DllImport("MisPos.dll", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int BankTrans(System.Text.StringBuilder request, System.Text.StringBuilder response);

        public Km_UnionPaye11()
        {

        }

        /// <summary>
        /// Balance inquiry: sends transaction type "03" with no extra fields and reports only
        /// success or failure, without reading any balance out of the response.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The check is relative to the current working directory, the same place the P/Invoke
            // loader is most likely to search.
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }


            // Right-pads the cashier number with spaces to exactly 8 characters ("12" becomes "12"
            // plus 6 spaces); a value longer than 8 makes the space count negative and throws
            // ArgumentOutOfRangeException, and because this runs before the try, the exception
            // reaches the caller.
            string szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string szmoney;
            // Converts the amount to whole cents as 12 zero-padded digits, for example 12.34
            // becomes 1234 and then "000000001234". Convert.ToInt32 rounds to nearest with ties to
            // even, and overflows beyond int range.
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            // 8 + 8 + 2 + 12 = 30 header characters plus 994 spaces gives the fixed 1024-character
            // request shared by every operation in this class.
            inOutPutData_in = new StringBuilder(szcash + szmaster + "03" + szmoney + new string(' ', 994));
            // Capacity 576 sets the size of the buffer the marshaler hands to the native code for
            // the reply; the reply is read at fixed offsets up to 263, so a shorter reply makes
            // the Substring calls throw.
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Balance 传入参数：=" + inOutPutData_in.ToString(), "");
                // The integer BankTrans returns is ignored; success is judged only by the response
                // code in the buffer.
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Balance 传出参数：=" + inOutPutData_out.ToString(), "");

                // "00" is the only code treated as success here; a response shorter than two
                // characters throws and lands in the catch, which also returns -1.
                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    // The 40-character description is read at offset 223; if the response is
                    // shorter than 263 characters, the Substring throws inside the try and the
                    // catch message replaces this one.
                    _auo_param.msg = "查余额失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "查余额成功";
                Km_Log.WriteLog("查余成功", "");
            }
            catch (Exception e)
            {
                // Any exception inside the try, including a missing or unloadable DLL, ends as -1
                // with the exception text in msg and in the log.
                string str_msg = "UnionPay_Banlance 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1; ;
            }

            return 1;
        }
        /// <summary>
        /// Void of an earlier transaction (type "01"), identified only by the original voucher
        /// number typed into a dialog; the amount is still sent from SaleMoney.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string szmoney, sznum;
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // RetType is set before the form is built because the form receives _auo_param and may
            // read it; "原凭证号_6" is passed to the form as its field specification.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new km_unionretmemoform = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6");
            km_unionretmemoform.ShowDialog();
            // An empty Returns means the dialog was cancelled, so nothing is sent to the terminal.
            if (km_unionretmemoform.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            // Left-pads the voucher to six digits with zeros ("123" becomes "000123"); more than
            // six characters throws here, outside the try, and reaches the caller.
            sznum = new string('0', 6 - km_unionretmemoform.OrgSerialNo.Length) + km_unionretmemoform.OrgSerialNo;

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            // 26 spaces fill offsets 30 to 55 so the voucher lands at offsets 56 to 61, the same
            // slot Reprint_Anyone uses; 962 trailing spaces bring the total to 1024.
            inOutPutData_in = new StringBuilder(szcash + szmaster + "01" + szmoney + new string(' ', 26) + sznum + new string(' ', 962));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Recall 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Recall 传出参数：=" + inOutPutData_out.ToString(), "");
                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "撤销成功";
                Km_Log.WriteLog("撤销成功", "");


                #region 2015-06-17 <流水账格式接口添加>
                // Flow type "2" is shared by void and return, so bookkeeping does not tell them
                // apart.
                string flowType = "2";//流水账交易类型--2代表撤销
                // Two characters at offset 263 give the payment method of the voided transaction,
                // passed to the bookkeeping step below.
                string BankPayType = inOutPutData_out.ToString().Substring(263, 2);//付款方式
                Km_Log.WriteLog("撤销返回付款方式：" + BankPayType, "");

                // Card number field: offset 46, 20 characters, matching card_no in E11OutPutData;
                // it is stored on the parameter object, trailing spaces included.
                _auo_param.CardNo = inOutPutData_out.ToString().Substring(46, 20);
                Km_Log.WriteLog("撤销返回卡号：" + _auo_param.CardNo, "");

                // The terminal has already accepted the void before this point, so an exception
                // from bookkeeping still yields -1 even though the void went through.
                if (writeflow == "1")
                {
                    UfBankPayflow(flowType, BankPayType, _auo_param);
                }
                #endregion 2015-06-17 <流水账格式接口添加>

                //=============
                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                // Only an existing receipt file is handed over; when it is missing, PrintFile
                // keeps whatever value it already had on the parameter object.
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;

                }


                //=============
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Recall 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Refund entry point. It first asks whether the user wants a void, which goes straight to
        /// UnionPay_Recall, or a refund. A wallet refund is sent as type "32"; a card refund is
        /// sent as type "02" with the original reference number and date.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //银行卡退货，需要输入原交易参考号（12位）、原交易日期（8位）
            _auo_param = auo_param;
            string szcash, szmaster, szmoney;
            string payment_type = "";//支付方式
            string trans_type = "";//交易类型
            string merorder = "";//商户订单号
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // <2017.09.19退款类选择>
            string olddate = "";
            // Unlike the other operations, the DLL check above runs before this dialog, so a
            // missing DLL is reported without prompting the user.
            Km_UnionRetTypeSelect selecttype = new Km_UnionRetTypeSelect();
            selecttype.ShowDialog();
            if (selecttype.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (selecttype.Returns == "撤消交易")
            {
                // The same argument is passed on, so Recall reassigns _auo_param and shows its own
                // voucher dialog; its result becomes this method's result.
                return UnionPay_Recall(auo_param);
            }
            // </2017.09.19退款类选择>

            szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            string billno;

            //2017.09.16 增加微信支付宝退货
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                // Shown only when MobilePay parses to 2 or more; a non-numeric MobilePay throws
                // from Int32.Parse outside the try. With a lower value payment_type stays empty
                // and the card refund path is taken.
                Km_UnionPayway km_wayform = new Km_UnionPayway(_auo_param);
                km_wayform.ShowDialog();
                payment_type = km_wayform.Returns;
            }

            // Only this exact caption selects the wallet path; any other choice, including an
            // empty one from a closed dialog, falls through to the card refund.
            if (payment_type == "微信支付宝(F2)")
            {
                trans_type = "32";
                #region 2017.12.26 <刷卡优惠支持> 调起扫描
                // With paycode "1" the operator must enter an order or code in the "N1" dialog,
                // and an empty entry cancels; with any other value merorder stays empty and is
                // sent as 60 spaces.
                if (Ini.ReadString("UNIONPAY", "paycode", "0") == "1")
                {
                    Km_UnionPaywayInfo km_paywayinfoform = new Km_UnionPaywayInfo("N1");
                    km_paywayinfoform.ShowDialog();
                    merorder = km_paywayinfoform.Returns;
                    if (merorder == "")
                    {
                        _auo_param.msg = "取消微信支付宝退货操作";
                        return -1;
                    }
                }
                #endregion 2017.12.26
                // Wallet refunds carry no original reference or date, so 12 zeros and 8 spaces
                // keep every later field at its fixed offset.
                billno = new string('0', 12);
                olddate = new string(' ', 8);
            }
            else
            {
                trans_type = "02";
                _auo_param.RetType = "退货";
                // "原交易参考号_12/原交易日期_8/" is the field specification handed to the form; its two
                // answers come back as OrgSerialNo and OrgAuthId.
                Km_UnionRetMemoBankForm_new km_unionretmemoform = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                km_unionretmemoform.ShowDialog();
                if (km_unionretmemoform.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                // Used as is, without padding. The request layout assumes 12 characters here and 8
                // for the date, so other lengths shift every later field and change the total
                // length.
                billno = km_unionretmemoform.OrgSerialNo;
                olddate = km_unionretmemoform.OrgAuthId;
            }

            // Pads the merchant order to exactly 60 characters; longer input makes the count
            // negative and throws before the try.
            merorder += new string(' ', 60 - merorder.Length);

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            // Layout: header 0-29, original date 30-37, 6 spaces, original reference 44-55, 6
            // spaces (the voucher slot stays blank), 141 spaces up to offset 203, merchant order
            // 203-262, then 761 spaces, which makes 1024 characters.
            inOutPutData_in = new StringBuilder(szcash + szmaster + trans_type + szmoney + olddate + new string(' ', 6) + billno + new string(' ', 6) + new string(' ', 141) + merorder + new string(' ', 761));
            inOutPutData_out = new StringBuilder(576);
            try
            {
                Km_Log.WriteLog("e11.UnionPay_Return 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Return 传出参数：=" + inOutPutData_out.ToString(), "");

                // Refunds accept only "00"; the B4 handling in UnionPay_Sale does not apply here.
                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "退货失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "退货成功";
                Km_Log.WriteLog("退货成功", "");


                #region 2015-06-17 <流水账格式接口添加>
                string flowType = "2";//流水账交易类型--2代表退货
                string BankPayType = inOutPutData_out.ToString().Substring(263, 2);//付款方式
                Km_Log.WriteLog("退货返回付款方式：" + BankPayType, "");

                _auo_param.CardNo = inOutPutData_out.ToString().Substring(46, 20);
                Km_Log.WriteLog("退货返回卡号：" + _auo_param.CardNo, "");

                if (writeflow == "1")
                {
                    UfBankPayflow(flowType, BankPayType, _auo_param);
                }
                #endregion 2015-06-17 <流水账格式接口添加>

                //=============
                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;

                }


                //=============
                return 1;
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Return 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;

                return -1;
            }

        }

        /// <summary>
        /// Sale entry point: card sale (type "00") or wallet sale (type "31"). Unlike the other
        /// overrides, it performs no File.Exists check; a missing DLL surfaces as an exception from
        /// BankTrans inside the try.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string szcash, szmaster, szmoney;
            string payment_type = "";//支付方式
            string trans_type = "";//交易类型
            string merorder = "";//商户订单号
            szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Padding and amount formatting run before any dialog, so an overlong cashier or
            // operator number throws even if the user would have cancelled.
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");



            // 弹出支付方式选择
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway km_wayform = new Km_UnionPayway(_auo_param);
                km_wayform.ShowDialog();
                payment_type = km_wayform.Returns;
            }

            if (payment_type == "微信支付宝(F2)")
            {
                // Wallet sale; with paycode "1" the "N" dialog collects the order or code, and an
                // empty answer cancels before anything is sent.
                trans_type = "31";
                #region 2017.12.26 <刷卡优惠支持> 调起扫描
                if (Ini.ReadString("UNIONPAY", "paycode", "0") == "1")
                {
                    Km_UnionPaywayInfo km_paywayinfoform = new Km_UnionPaywayInfo("N");
                    km_paywayinfoform.ShowDialog();
                    merorder = km_paywayinfoform.Returns;
                    if (merorder == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                }
                #endregion 2017.12.26
            }
            else
            {
                // An empty payment way from the selection dialog aborts before anything is sent to the terminal.
                if (payment_type == "" && Int32.Parse(_auo_param.MobilePay) >= 2)
                {
                    _auo_param.msg = "取消银联支付!";
                    return -1;
                }
                trans_type = "00";
            }

            // Pads to the fixed 60-character merchant-order field; with paycode off this is 60
            // spaces.
            merorder += new string(' ', 60 - merorder.Length);

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            // 32 plus 141 spaces fill offsets 30 to 202, so the merchant order sits at 203-262, as
            // in UnionPay_Return and UnionPay_Search_Sale, and 761 spaces finish the
            // 1024-character request.
            inOutPutData_in = new StringBuilder(szcash + szmaster + trans_type + szmoney + new string(' ', 32) + new string(' ', 141) + merorder + new string(' ', 761));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Sale 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Sale 传出参数：=" + inOutPutData_out.ToString(), "");

                // Sales accept "00" or "B4" (both upper case) at this point; every other code
                // fails with the terminal's description.
                if (inOutPutData_out.ToString().Substring(0, 2) != "00" && inOutPutData_out.ToString().Substring(0, 2) != "B4")
                {
                    _auo_param.msg = "消费失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }

                #region <2017.12.14 第三方支付业务交易成功>
                //返回B4 成功
                if (inOutPutData_out.ToString().Substring(0, 2).ToUpper() == "B4")
                {
                    // B4 counts only for a wallet sale; for a card sale it is turned into a
                    // failure in the else branch below.
                    if (trans_type == "31")
                    {
                        string merorder1 = "";
                        // Starts empty, so the follow-up query always sends 60 spaces as the
                        // merchant order, whatever was entered for the sale.
                        merorder1 += new string(' ', 60 - merorder1.Length);

                        //重新定单查询
                        //--------------------------------------------------------------订单查询

                        szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
                        szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
                        szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

                        System.Text.StringBuilder inOutPutData_in1, inOutPutData_out1;
                        // Same layout as UnionPay_Search_Sale: type "33", 173 spaces up to offset
                        // 203, the 60-character order field, then 761 spaces.
                        inOutPutData_in1 = new StringBuilder(szcash + szmaster + "33" + szmoney + new string(' ', 173) + merorder1 + new string(' ', 761));
                        inOutPutData_out1 = new StringBuilder(576);
                        Km_Log.WriteLog("e11.消费时订单查询 传入参数：=" + inOutPutData_in1.ToString(), "");
                        // Runs outside any additional handling, but still inside the outer try, so
                        // an exception here is caught as a sale failure.
                        BankTrans(inOutPutData_in1, inOutPutData_out1);
                        Km_Log.WriteLog("e11.消费时订单查询 返回响应码：=" + inOutPutData_out1.ToString(), "");

                        // A B4 sale succeeds only when this query returns "00"; otherwise the
                        // query's own code and description are reported.
                        if (inOutPutData_out1.ToString().Substring(0, 2) != "00")
                        {
                            _auo_param.msg = "消费时订单查询失败:" + inOutPutData_out1.ToString().Substring(0, 2) + "描述：" + inOutPutData_out1.ToString().Substring(223, 40);
                            return -1;
                        }
                        else
                        {
                            Km_Log.WriteLog("消费时订单查询成功", "");
                        }
                    }
                    else
                    {
                        // Card sale answered with B4: reported as a failure using the code and
                        // description from the sale response.
                        _auo_param.msg = "消费失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                        return -1;
                    }
                }
                #endregion
                _auo_param.msg = "消费成功";
                Km_Log.WriteLog("消费成功", "");


                #region 2015-06-17 <流水账格式接口添加>
                string flowType = "1";//流水账交易类型--1代表消费
                // Payment type and card number are taken from the first sale response even when
                // the query ran; the query response is used only for its result code.
                string BankPayType = inOutPutData_out.ToString().Substring(263, 2);//付款方式
                Km_Log.WriteLog("消费返回付款方式：" + BankPayType, "");

                _auo_param.CardNo = inOutPutData_out.ToString().Substring(46, 20);
                Km_Log.WriteLog("消费返回卡号：" + _auo_param.CardNo, "");

                if (writeflow == "1")
                {
                    UfBankPayflow(flowType, BankPayType, _auo_param);
                }
                #endregion 2015-06-17 <流水账格式接口添加>

                //=============
                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;

                }


                //=============
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Sale 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Reprint (type "04") with the voucher fixed at six zeros and no dialog, laid out like the
        /// void request with the voucher at offsets 56-61.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string szmoney, sznum;
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Six zeros fill the six-digit voucher field; UnionPay_Reprint_Anyone puts a
            // user-entered number in the same place.
            sznum = new string('0', 6);

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            inOutPutData_in = new StringBuilder(szcash + szmaster + "04" + szmoney + new string(' ', 26) + sznum + new string(' ', 962));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Reprint 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Reprint 传出参数：=" + inOutPutData_out.ToString(), "");

                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "重打印成功";
                Km_Log.WriteLog("重打印成功", "");


                //=============
                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;

                }

                //=============
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Reprint 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1; ;
            }

            return 1;
        }

        #region 2018.01.04 <手工输入重打印>
        /// <summary>
        /// Reprint of a specific receipt: asks for the voucher number, then sends the same type
        /// "04" request as UnionPay_Reprint with that number.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string szmoney, sznum;
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // Set before the form is built so the shared dialog can show a reprint rather than a
            // void; a cancel returns -1 without calling the terminal.
            _auo_param.RetType = "重打印交易";
            Km_UnionRetMemoBankForm_new km_unionretmemoform = new Km_UnionRetMemoBankForm_new(_auo_param, "原凭证号_6");
            km_unionretmemoform.ShowDialog();
            if (km_unionretmemoform.Returns == "")
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }

            // Zero-padded to six digits as in UnionPay_Recall; more than six characters throws
            // outside the try.
            sznum = new string('0', 6 - km_unionretmemoform.OrgSerialNo.Length) + km_unionretmemoform.OrgSerialNo;

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            inOutPutData_in = new StringBuilder(szcash + szmaster + "04" + szmoney + new string(' ', 26) + sznum + new string(' ', 962));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Reprint 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Reprint 传出参数：=" + inOutPutData_out.ToString(), "");

                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "重打印成功";
                Km_Log.WriteLog("重打印成功", "");


                //=============
                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;

                }

                //=============
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Reprint 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1; ;
            }

            return 1;
        }
        #endregion

        /// <summary>
        /// Settlement (type "06"): same header-only request as the balance inquiry, and a receipt
        /// file is picked up when present.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string szmoney;
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            // Only the transaction type differs from the balance and sign-in requests; the amount
            // is sent even though no per-sale field follows.
            inOutPutData_in = new StringBuilder(szcash + szmaster + "06" + szmoney + new string(' ', 994));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Settle 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Settle 传出参数：=" + inOutPutData_out.ToString(), "");

                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "结算成功";
                Km_Log.WriteLog("结算成功", "");

                //=============
                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }

                //=============
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Settle 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1; ;
            }

            return 1;
        }

        /// <summary>
        /// Sign-in (type "05"), header-only request; no receipt file is looked for on this path.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            string szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            string szmoney;
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            inOutPutData_in = new StringBuilder(szcash + szmaster + "05" + szmoney + new string(' ', 994));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Signin 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Signin 返回响应码：=" + inOutPutData_out.ToString(), "");

                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "签到成功";
                Km_Log.WriteLog("签到成功", "");
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Signin 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1; ;
            }

            return 1;
        }

        /// <summary>
        /// Wallet order query (type "33") driven by an order or code the operator types in.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string szcash, szmaster, szmoney;
            string merorder = "";//商户订单号
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // Rejected when MobilePay is below 2, before any dialog; a non-numeric value throws
            // from Int32.Parse.
            if (Int32.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "银行卡不支持订单查询!";
                return -1;
            }

            // The "N2" dialog always appears here, independent of the paycode setting that gates
            // the dialogs in sale and return.
            Km_UnionPaywayInfo km_paywayinfoform = new Km_UnionPaywayInfo("N2");
            km_paywayinfoform.ShowDialog();
            merorder = km_paywayinfoform.Returns;
            if (merorder == "")
            {
                _auo_param.msg = "取消微信支付宝订单查询操作";
                return -1;
            }
            // Padded to 60 characters; input longer than 60 throws before the try.
            merorder += new string(' ', 60 - merorder.Length);

            szcash = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            szmaster = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            szmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            System.Text.StringBuilder inOutPutData_in, inOutPutData_out;
            // The typed order goes to offset 203 (30 header characters plus 173 spaces), the same
            // slot the sale and return requests use.
            inOutPutData_in = new StringBuilder(szcash + szmaster + "33" + szmoney + new string(' ', 173) + merorder + new string(' ', 761));
            inOutPutData_out = new StringBuilder(576);

            try
            {
                Km_Log.WriteLog("e11.UnionPay_Search_Sale 传入参数：=" + inOutPutData_in.ToString(), "");
                BankTrans(inOutPutData_in, inOutPutData_out);
                Km_Log.WriteLog("e11.UnionPay_Search_Sale 返回响应码：=" + inOutPutData_out.ToString(), "");

                if (inOutPutData_out.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "订单查询失败:" + inOutPutData_out.ToString().Substring(0, 2) + "描述：" + inOutPutData_out.ToString().Substring(223, 40);
                    return -1;
                }
                _auo_param.msg = "订单查询成功";
                Km_Log.WriteLog("订单查询成功", "");

                string printfile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(printfile))
                {
                    _auo_param.PrintFile = printfile;
                }
            }
            catch (Exception e)
            {
                string str_msg = "UnionPay_Search_Sale 返回查余数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_msg);
                _auo_param.msg = "提示:" + str_msg;
                return -1; ;
            }

            return 1;

        }

    }
}

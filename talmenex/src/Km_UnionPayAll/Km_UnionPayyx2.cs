/*
 * Drives a bank POS terminal through the one native entry point Bank_Pos_Exch in MisPosClient.dll,
 * giving each till operation its own trade type code: sign-in, sale, return, void, reprint,
 * balance query and settlement. Each override stores the caller's Km_UnionPayParm in _auo_param,
 * checks that the library file exists, fills a fresh posin, makes one native call and reads the
 * reply from posout. Results go back through that parameter object: msg holds the text for the
 * user, PrintFile receives the receipt path for operations that print, and the method returns 1 on
 * success or -1 otherwise. Sale and return can first ask in dialogs whether to pay by bank card or
 * by WeChat/Alipay.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Terminal adapter that turns the base class's operation calls into posin/posout exchanges. It
    /// keeps no state between calls except the last parameter object.
    /// </summary>
    public class Km_UnionPayyx2 : Km_UnionPayClass
    {
        public static string  UnionType = "YX2:陕西信合MISPOS_V1.4.2.1*Km_UnionPayyx2";

        /// <summary>
        /// Overwritten at the start of every public method, so it always refers to the parameter
        /// object of the call in progress. All messages and print paths are written through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        # region 银联动态库中使用到的函数-结构体定义
        /// <summary>
        /// Both structs are passed by ref, so the native side reads posin and fills posout in
        /// place. No caller uses the int return value; success is judged only by posOut.szRetCode.
        /// </summary>
        [DllImport("MisPosClient.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        extern static int Bank_Pos_Exch(ref posin inparm, ref posout outparm);

        /// <summary>
        /// Each field is marshalled as an inline fixed-length ANSI char array, and SizeConst counts
        /// the terminating null, so a field holds one character less than its size; for example,
        /// the 13-slot amount carries the 12-digit amount string. Field order and sizes must match
        /// the native layout exactly, or every field after a mismatch is read at the wrong offset.
        /// </summary>
        private struct posin
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTradeType;//业务类型

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeAmt;//交易金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szClientNo;//POS端口号，如“000000001”， 由系统配置得到

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szOperNo;//POS操作员号，如“000000011”，由系统配置得到

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szMisTradeNo;//流水号，用于业务中生成业务需要的订单号，如MISPOS下单码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szTradeDate; //交易日期，MMDD
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo; //原小票上8583报文STAN域的值，用于指定查找冲正/退货/撤消相关的交易
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo; //调单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szPayType; //00--银行卡支付；10--微信支付宝支付
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szOrderID; //微信支付宝付款订单/退款订单
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szTxnComments; //退款原因
        }
        /// <summary>
        /// Reply block filled by the native call. szRetCode equal to "00" is the only success test
        /// used here. szPrintFilePath is read after every operation that produces a receipt.
        /// </summary>
        private struct posout
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTradeType;//业务类型

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeAmt;//交易金额

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szRetCode;//应答码，“00”为成功，其他失败

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 120)]
            public string szRetInfo;//应答消息

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szPan;//主账号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTradeDate;//交易日期，YYYYMMDD
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTradeTime;//交易时间，hhmmss
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szClearDate;//清算日期

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTermNo;//POS端口号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szCardBankCode;//发卡行代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szTradeBankCode;//交易受理行代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string szBankName;//交易银行名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szBatchNo;//批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;//系统跟踪号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo;//交易参考号，检索号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string szReference;//系统参考号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string szPrintInfoLen;//小票长度
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string szPrintInfo;//打印信息 -- 非本次签到时无该信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szPrintFilePath;//打印文件路径
        }
        #endregion

        /// <summary>
        /// Sends only trade type 5 with pay type 00. No client number, operator number or amount is
        /// sent, and PrintFile is left untouched.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;  //记录传入参数
            // The path is relative, so the file is looked for in the process's current directory.
            // The check runs before any native call so that a missing library produces this
            // specific message and -1.
            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }

            posin posIn = new posin();
            posout posOut = new posout();

            posIn.szTradeType = "5";//优信版查询余额代码
            posIn.szPayType = "00";

            try
            {
                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_Balance传入参数："
                                             + "txn_type=" + posIn.szTradeType,null);
                // The reply is judged only by szRetCode below. The call's own return value is
                // discarded.
                Bank_Pos_Exch(ref posIn, ref posOut);
                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_Balance返回参数："
                                             + "retcode=" + posOut.szRetCode
                                             + "retinfo=" + posOut.szRetInfo, null);
                if (posOut.szRetCode == "00")
                {
                    _auo_param.msg = "查询余额完成!";
                    Km_Log.WriteLog("unionpay", "查询余额完成", null);
                }
                else
                {
                    Km_Log.WriteLog("unionpay", "查询失败" + posOut.szRetInfo, null);
                    _auo_param.msg = "查询失败!" + posOut.szRetInfo;
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception inside the try, from the native call or from marshalling, becomes
                // -1, with the exception text copied into msg behind a prompt prefix.
                string errmsg = "UnionPay_Balance 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// The order is fixed: first a dialog for the original serial number, then an amount
        /// dialog, then the length check, and only then the void (trade type 3) is sent to the
        /// terminal.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }
            // RetType is set only while the dialog is open, then cleared, so the label does not
            // carry over to later operations that use the same parameter object.
            _auo_param.RetType = "撤消交易";
            decimal decMoney;

            Km_UnionRetMemoBankForm_new newMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");

            newMemoForm.ShowDialog();
            _auo_param.RetType = "";

            // An empty Returns from the dialog means the user cancelled. The method stops here
            // without showing the amount dialog.
            if (newMemoForm.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            Km_UnionMoneyForm MoneyForm = new Km_UnionMoneyForm(this);
            MoneyForm.ShowDialog();
            // is_money is read only after the amount dialog closes; that dialog was handed this
            // instance. This conversion runs outside the try, so a value that is not numeric
            // throws straight to the caller.
            decMoney = Convert.ToDecimal(this.is_money);
            
            string syssno = newMemoForm.OrgSerialNo; //优信版撤消
            // The serial number must be exactly six characters: "12345" or "1234567" is rejected
            // with -1. Six characters fill the seven-slot szTraceNo field together with its
            // terminator.
            if (syssno.Length != 6)
            {
                _auo_param.msg = "请输入定长为6位原交易流水号。\r撤销失败!";
                return -1;
            }

            posin posIn = new posin();
            posout posOut = new posout();

            posIn.szTradeType = "3";
            // Yuan are converted to fen, and Convert.ToInt32 rounds a decimal to the nearest
            // integer, with halves going to the even number: 25.50 becomes 2550 and is sent as
            // "000000002550". Values above int.MaxValue fen throw OverflowException before the
            // try.
            posIn.szTradeAmt = (Convert.ToInt32(decMoney * 100)).ToString("000000000000");
            posIn.szClientNo = _auo_param.CashNo; // com_port;
            posIn.szOperNo = _auo_param.OperNo; // gh;
            posIn.szTraceNo = syssno;
            posIn.szPayType = "00";

            Km_Log.WriteLog("UnionPay", "yx2.UnionPay_recall传入参数："
                                   + "txn_type=" + posIn.szTradeType
                                   + ",pos_client_no=" + posIn.szClientNo
                                   + ",oper_no=" + posIn.szOperNo
                                   + ",tr_amount=" + posIn.szTradeAmt
                                   + ",systrace=" + posIn.szTraceNo, null);

            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);

                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_recall返回参数："
                               + "retcode=" + posOut.szRetCode
                               + ",retinfo=" + posOut.szRetInfo, null);

                if (posOut.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!", null);
                    _auo_param.msg = "撤销成功！";
                }
                else
                {
                    _auo_param.msg = "撤销失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "撤销失败!" + posOut.szRetInfo, null);
                    return -1;
                }

                // A missing print file is only logged. PrintFile is still set to the returned
                // path, and the void counts as a success.
                string prtfile = posOut.szPrintFilePath;
                if (!File.Exists(prtfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + prtfile + "不存在!", null);
                }
                _auo_param.PrintFile = prtfile;
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Recall 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        
        /// <summary>
        /// Reprint (trade type 7) with the fixed trace number "000000". Unlike
        /// UnionPay_Reprint_Anyone, it shows no dialog.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; ;
                return -1;
            }
            
            posin posIn = new posin();
            posout posOut = new posout();

            posIn.szTradeType = "7";
            posIn.szClientNo = _auo_param.CashNo;
            posIn.szOperNo = _auo_param.OperNo;
            // Six zeros fill the seven-slot trace field together with its terminator.
            posIn.szTraceNo = "000000";
            posIn.szPayType = "00";

            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);
                if (posOut.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                    _auo_param.msg = "重打印成功！";
                }
                else
                {
                    _auo_param.msg = "重打印失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + posOut.szRetInfo, null);
                    return -1;
                }

                string prtfile = posOut.szPrintFilePath;
                if (!File.Exists(prtfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + prtfile + "不存在!", null);
                }
                _auo_param.PrintFile = prtfile;
                return 1;

            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        
        /// <summary>
        /// Same reprint request as UnionPay_Reprint, but the trace number comes from a
        /// serial-number dialog instead of a fixed value.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }

            posin posIn = new posin();
            posout posOut = new posout();

            posIn.szTradeType = "7";
            posIn.szClientNo = _auo_param.CashNo;
            posIn.szOperNo = _auo_param.OperNo;

            
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new newMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");

            newMemoForm.ShowDialog();
            _auo_param.RetType = "";
            
            // The text from the dialog is passed through unchanged. Unlike UnionPay_Recall, there
            // is no cancel or length check, so whatever the dialog holds is sent.
            posIn.szTraceNo = newMemoForm.OrgSerialNo;//根据交易流水号进行操作
            posIn.szPayType = "00";

            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);
                if (posOut.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                    _auo_param.msg = "重打印成功！";
                }
                else
                {
                    _auo_param.msg = "重打印失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + posOut.szRetInfo, null);
                    return -1;
                }

                string prtfile = posOut.szPrintFilePath;
                if (!File.Exists(prtfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + prtfile + "不存在!", null);
                }
                _auo_param.PrintFile = prtfile;
                return 1;

            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Reprint_Anyone 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
        
        /// <summary>
        /// A return (refund) starts with a choice of kind: cancel stops, a void is handed to
        /// UnionPay_Recall, and anything else goes on as a card or wallet return. The amount sent
        /// is always SaleMoney, not a value entered in a dialog.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            // 退货函数
            _auo_param = auo_param;
            string syssno = "";
            string wlh = "";
            string org_type = "";
            string wxzfb_retno = "";

            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; ;
                return -1;
            }

            // Returns is empty on cancel. The exact label "撤消交易" hands the whole operation to
            // UnionPay_Recall, which repeats the library check and shows its own dialogs. Any
            // other non-empty choice goes on as a return.
            Km_UnionRetTypeSelect ut = new Km_UnionRetTypeSelect();
            ut.ShowDialog();
            if (ut.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (ut.Returns == "撤消交易") { return UnionPay_Recall(auo_param); }

            posin posIn = new posin();
            posout posOut = new posout();

            // MobilePay is parsed as an integer outside the try, so text that is not numeric
            // throws FormatException to the caller. Below 2, org_type stays empty and the card
            // branch is always taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway pw = new Km_UnionPayway(_auo_param);
                pw.ShowDialog();

                org_type = pw.Returns;
            }

            // Only this exact pay-way label selects the WeChat/Alipay branch. Every other result,
            // including an empty one, falls through to the card return.
            if (org_type == "微信支付宝(F2)")
            {
                // The refund order number is entered here. An empty or whitespace entry cancels
                // the return.
                Km_UnionPaywayInfo yt = new Km_UnionPaywayInfo("W1");
                yt.ShowDialog();

                wxzfb_retno = yt.Returns;
                if (wxzfb_retno.Trim() == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }

                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new newMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易日期_4/");
                newMemoForm.ShowDialog();
                _auo_param.RetType = "";
                
                // The dialog prompt asks for a four-character original date, which goes into
                // szTradeDate. Its Returns is not checked on this branch.
                wlh = newMemoForm.OrgSerialNo;

                // Wallet returns use pay type 10, trade type R, the entered order ID and a fixed
                // reason text. Client and operator numbers are not filled on this branch.
                posIn.szTradeDate = wlh;
                posIn.szPayType = "10";
                posIn.szTradeType = "R";
                posIn.szOrderID = wxzfb_retno;
                posIn.szTxnComments = "退款原因";
            }
            else
            {
                _auo_param.RetType = "退货";
                // The prompt asks for a 12-character retrieval reference and a 4-character date.
                // OrgSerialNo becomes szRefNo (13 slots) and OrgAuthId becomes szTradeDate (5
                // slots), each leaving room for the terminator.
                Km_UnionRetMemoBankForm_new newMemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_12/原交易日期_4/");
                newMemoForm.ShowDialog();
                _auo_param.RetType = "";

                if (newMemoForm.Returns == "")
                {
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }

                syssno = newMemoForm.OrgSerialNo;
                wlh = newMemoForm.OrgAuthId;
  
                // Card return: trade type 4, pay type 00, with the till and operator numbers taken
                // from the parameter object.
                posIn.szTradeType = "4";
                posIn.szClientNo = _auo_param.CashNo;
                posIn.szOperNo = _auo_param.OperNo;
                posIn.szTradeDate = wlh;
                posIn.szRefNo = syssno;
                posIn.szPayType = "00";
            }
            
            // Shared by both branches and run before the try. For example, SaleMoney 19.90 becomes
            // 1990 fen and "000000001990", while an amount beyond int.MaxValue fen throws
            // OverflowException to the caller.
            posIn.szTradeAmt = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");

            Km_Log.WriteLog("UnionPay", "yx2.UnionPay_return传入参数："
                                        + "txn_type=" + posIn.szTradeType
                                        + ",pos_client_no=" + posIn.szClientNo
                                        + ",oper_no=" + posIn.szOperNo
                                        + ",tr_amount=" + posIn.szTradeAmt
                                        + ",txn_date=" + posIn.szTradeDate
                                        + ",ref_no=" + posIn.szRefNo, null);

            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);

                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_return返回参数："
                                           + "retcode=" + posOut.szRetCode
                                           + ",retinfo=" + posOut.szRetInfo, null);
                if (posOut.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!", null);
                    _auo_param.msg = "退货成功！";
                }
                else
                {
                    _auo_param.msg = "退货失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "退货失败!" + posOut.szRetInfo, null);
                    return -1;
                }
                // As in the other printing operations, a missing receipt file is only logged, and
                // the method still returns 1.
                string prtfile = posOut.szPrintFilePath;
                if (!File.Exists(prtfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + prtfile + "不存在!", null);
                }
                _auo_param.PrintFile = prtfile;
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Return 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Sale follows the same card-or-wallet choice as UnionPay_Return. The wallet branch sends
        /// trade type P and pay type 10, the card branch sends trade type 2 and pay type 00, and
        /// both share the amount and till fields.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // 消费函数
            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; ;
                return -1;
            }
            
            string org_type = "";
            string wxzfb_retno = "";

            posin posIn = new posin();
            posout posOut = new posout();

            // The same MobilePay threshold as in UnionPay_Return. The parse happens outside the
            // try, so a value that is not numeric throws to the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway pw = new Km_UnionPayway(_auo_param);
                pw.ShowDialog();

                org_type = pw.Returns;
            }

            if (org_type == "微信支付宝(F2)")
            {
                // The code "W" here differs from the "W1" used for wallet returns. The entered
                // payment code is sent as szOrderID.
                Km_UnionPaywayInfo yt = new Km_UnionPaywayInfo("W");
                yt.ShowDialog();

                wxzfb_retno = yt.Returns;
                // Whitespace counts as empty, so a blank entry cancels the sale before any native
                // call.
                if (wxzfb_retno.Trim() == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }

                posIn.szPayType = "10";
                posIn.szTradeType = "P";
                posIn.szOrderID = wxzfb_retno;
                // A fixed comment text is sent with every wallet sale.
                posIn.szTxnComments = "购物/餐费";
            }
            else
            {
                posIn.szTradeType = "2";
                posIn.szPayType = "00";
            }
            // Both branches send the amount in fen: SaleMoney 8.88 becomes 888, sent as
            // "000000000888". Client and operator numbers are set after the branch, so wallet
            // sales carry them too.
            posIn.szTradeAmt = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            posIn.szClientNo = _auo_param.CashNo;
            posIn.szOperNo = _auo_param.OperNo;
            
            Km_Log.WriteLog("UnionPay", "yx2.UnionPay_Sale传入参数："
                                        + "txn_type=" + posIn.szTradeType
                                        + ",pos_client_no=" + posIn.szClientNo
                                        + ",oper_no=" + posIn.szOperNo
                                        + ",tr_amount=" + posIn.szTradeAmt, null);

            
            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);

                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_Sale返回参数："
                                            + "retcode=" + posOut.szRetCode
                                            + ",retinfo=" + posOut.szRetInfo, null);

                if (posOut.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!", null);
                    _auo_param.msg = "消费成功！";
                }
                else
                {
                    _auo_param.msg = "消费失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "消费失败!" + posOut.szRetInfo, null);
                    return -1;
                }


                // The receipt path is stored even if the file is missing. Only a log entry records
                // that case.
                string prtfile = posOut.szPrintFilePath;
                if (!File.Exists(prtfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + prtfile + "不存在!", null);
                }
                _auo_param.PrintFile = prtfile;
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }

        }
        
        /// <summary>
        /// Settlement (trade type 6) with the till and operator numbers. On success it returns the
        /// printed receipt's path like the other printing operations.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; ;
                return -1;
            }

            posin posIn = new posin();
            posout posOut = new posout();

            posIn.szTradeType = "6";
            // auo_param and _auo_param are the same object at this point, so reading from either
            // gives the same values.
            posIn.szClientNo = auo_param.CashNo;
            posIn.szOperNo = auo_param.OperNo;
            posIn.szPayType = "00";

            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);
                if (posOut.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "签退结算成功!", null);
                    _auo_param.msg = "签退结算成功!";
                }
                else
                {
                    _auo_param.msg = "签退结算失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "签退结算失败!" + posOut.szRetInfo, null);
                    return -1;
                }

                string prtfile = posOut.szPrintFilePath;
                if (!File.Exists(prtfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + prtfile + "不存在!", null);
                }
                _auo_param.PrintFile = prtfile;
                return 1;

            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Settle 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }


        /// <summary>
        /// Sign-in sends only trade type 1 and pay type 00. It produces no print path, so PrintFile
        /// is left as the caller set it.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;


            if (!File.Exists("MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll"; ;
                return -1;
            }
            
            posin posIn = new posin();
            posout posOut = new posout();

            posIn.szTradeType = "1";
            posIn.szPayType = "00";

            Km_Log.WriteLog("UnionPay", "yx2.UnionPay_Signin传入参数："
                                         + "txn_type=" + posIn.szTradeType, null);
            
            try
            {
                Bank_Pos_Exch(ref posIn, ref posOut);

                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_Signin返回参数：" + "retcode=" + posOut.szRetCode
                                              + "retinfo=" + posOut.szRetInfo, null);

                // "00" is the only success code. Any other reply puts the terminal's szRetInfo
                // text into msg and returns -1.
                if (posOut.szRetCode == "00")
                {
                    _auo_param.msg = "签到操作完成!";
                    Km_Log.WriteLog("UnionPay", "签到操作完成!", null);
                }
                else
                {
                    _auo_param.msg = "签到操作失败!" + posOut.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "签到操作失败!" + posOut.szRetInfo, null);
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Signin 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }
    }
}

/*
 * Drives a payment terminal through a single native entry point, MisPosInterface in
 * KeeperClient.dll, for balance query, void, reprint, return, sale, settlement, sign-in and QR
 * result query. Each override stores the caller's Km_UnionPayParm and fills a fresh G7InputStruct
 * with a two-letter transaction code and fixed-width, padded fields. Some overrides first show
 * modal dialogs that pick the payment way or the original transaction. Each then makes one call
 * and treats only RspCode "00" as success. Results go back through the same parameter object in
 * msg and, for printing operations, PrintFile. A method returns 1 on success and -1 on a
 * rejection, a cancel or an exception caught in its try block.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the Km_UnionPayClass operations for this terminal. Between calls the instance
    /// keeps only the most recent parameter object, held in _auo_param.
    /// </summary>
    public class Km_UnionPayg7 : Km_UnionPayClass
    {
        #region 属性变量
        /// <summary>
        /// Static descriptor made of a display label and the class name, separated by '*'.
        /// </summary>
        public static string UnionType = "G7:艾体威尔商场MIS接口*Km_UnionPayg7";
        /// <summary>
        /// Request record passed by reference to the DLL. Fields are marshaled in declaration order
        /// as fixed ANSI buffers. A ByValTStr field with SizeConst N holds at most N-1 characters
        /// plus a terminating null, and a longer string is cut to fit. Field order and sizes must
        /// therefore keep matching the native layout.
        /// </summary>
        public struct G7InputStruct
        {
            /// <summary>
            /// Every method stores a two-letter code followed by a space, e.g. "S1 ". With
            /// SizeConst 3, only the two letters reach the DLL.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string TransType;//交易类型 ( 销售S1 / 退货S2 )
            /// <summary>
            /// Filled as twelve zero-padded digits of the amount in cents, which exactly fills the
            /// 12 usable characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TransAmount;//交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string loyalty;
            /// <summary>
            /// Filled from the local time as HHmmss, six digits, matching the six usable
            /// characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string MisTrace;//商场系统自定义的该笔交易的唯一流水号，可以是时分秒共6位，用于交易出错时的内部定位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string InstallmentTimes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string OldAuthNo;
            /// <summary>
            /// The void and reprint-by-trace paths left-pad this with zeros to six digits. The
            /// plain reprint sends "000000".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string OldPostrace;//原交易流水号
            /// <summary>
            /// The return path right-pads this with spaces to 12 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string OldHostTrace;
            /// <summary>
            /// The return path fills this from the dialog's OrgAuthId, right-padded with spaces to
            /// 8 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string OldTransDate;//原交易日期MMDD
            /// <summary>
            /// Set only for the QR sale; 32 characters fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string QrCode;//二维码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string merOrder;//商户交易订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string payChanel;//支付渠道
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string orderInfo;//订单描述
            /// <summary>
            /// Cash register and operator numbers are space-padded to either 20 or 21 characters
            /// depending on the method. Only 20 characters fit, so a 21-character value loses its
            /// final space when marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cashPcNum;//收银机号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cashierNum;//收银员号
        }
        /// <summary>
        /// Response record filled in place by the DLL. This class reads only RspCode and rspMsg.
        /// The other fields must keep their order and sizes so the structure has the size and
        /// layout the DLL writes into.
        /// </summary>
        public struct G7OutputStruct
        {
            /// <summary>
            /// Holds two usable characters. "00" is the only value any method treats as success.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string RspCode;//交易应答码STR(3)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string rspMsg;//响应信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string TransType;//交易类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string merchantName;//商户名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string merchantNum;//商户编号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string terminalNum;//终端编号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transCardNum;//交易卡号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string ExpDate;//卡有效期YYMM
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string BatchNum;//批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldbatchNum;//原批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string posTraceNum;//POS流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldposTraceNum;//原交易流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string HostTrace;//POS交易流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string settleDate;//银行交易日期MMDD
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string transDate;//主机系统日期MMDD
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string transTime;//主机系统时间hhmmss
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string authorNum;//授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string transAmount;//交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string loyalty;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string cardType;//卡类型
                                   //类型代码 卡片名称 简称
                                   // 36    深圳通(SZT)    深圳通
                                   // 45    长沙通(CST)    长沙通
                                   // 46    羊城通(YCT)    羊城通1
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string cardNameCode;//卡名称代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cardName;//卡名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string merOrder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string payChanel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string refundOrder;
            /// <summary>
            /// Largest buffer, with 1024 usable characters. Not read by this class; the printing
            /// methods hand out the path of xyprint.txt as PrintFile instead.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1025)]
            public string ticketContent;//票据内容
        }
        #endregion
        #region 导入Dll
        /// <summary>
        /// Single native entry point for every operation; the code in request.TransType selects
        /// what the terminal does. Both records are passed by reference, so the DLL reads the
        /// request and fills the response in place. The int result is only logged. A missing DLL or
        /// entry point throws on the call, which happens inside each method's try block.
        /// </summary>
        [DllImport("KeeperClient.dll", EntryPoint = "MisPosInterface", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MisPosInterface(ref G7InputStruct request, ref G7OutputStruct response);
        #endregion
        #region 属性变量
        /// <summary>
        /// Replaced with the caller's object at the start of every operation. Results such as msg,
        /// PrintFile and RetType are written to that same object, so the caller reads them after
        /// the method returns.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;
        #endregion

        /// <summary>
        /// 余额查询
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode = 0;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // Balance query. Amount and original-transaction fields are left unset; only the two
            // identity fields carry values.
            ST_INPUT.TransType = "S4 ";
            // Right-pads the register number to 20 characters, e.g. "05" becomes "05" plus 18
            // spaces. A value longer than 20 makes new string throw ArgumentOutOfRangeException.
            // Because this runs before the try block, that exception reaches the caller and msg is
            // left unchanged.
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Balance 传入参数：TransType=" + ST_INPUT.TransType + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum);
                // Blocks until the terminal answers. The return value is kept only for the log
                // lines below.
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Balance 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                // Any code other than "00", including an empty one, counts as failure, and the
                // terminal's rspMsg is passed to the user through msg.
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "查余额失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                // Exceptions from the native call or from logging inside the try block end here.
                // They become -1, with the text prefixed for display.
                string strmsg = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            // Balance query sets no PrintFile, unlike the operations that produce a slip.
            this._auo_param.msg = "查询余额成功!";
            return 1;
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            string strErr;
            string str_returns = "";
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // MobilePay is parsed as an integer, and 2 or more offers the choice between card and
            // WeChat/Alipay. A non-numeric value throws FormatException outside any try block.
            // With a lower value str_returns stays empty and the card path is used.
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                #region 选择撤销方式
                // Shown modally; its Returns text is read only after the dialog closes.
                Km_UnionPayway ST_FORMWAY = new Km_UnionPayway(this._auo_param);
                ST_FORMWAY.ShowDialog();
                str_returns = ST_FORMWAY.Returns;
                #endregion
            }

            // Only the exact text "微信支付宝(F2)" selects the QR void code. Closing the dialog or any
            // other choice falls back to the card void.
            if (str_returns == "微信支付宝(F2)") //微信支付宝
            {
                ST_INPUT.TransType = "S7 ";
            }
            else
            {
                ST_INPUT.TransType = "S2 ";
            }
            #region 打开原交易选择页面
            // RetType carries this value only while the lookup dialog is open. It is cleared right
            // after, whatever the user does.
            this._auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new ST_FORMRET = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6/");
            ST_FORMRET.ShowDialog();
            this._auo_param.RetType = "";
            #endregion
            string orgTrace = ST_FORMRET.OrgSerialNo; //原交易流水号
            // An empty serial number means the dialog was cancelled, and nothing is sent to the
            // terminal.
            if (orgTrace == "")
            {
                this._auo_param.msg = "取消银联卡撤销操作";
                return -1;
            }
            // Left-pads with zeros to six digits, e.g. "123" becomes "000123". More than six
            // characters makes new string throw, outside the try block.
            ST_INPUT.OldPostrace = new string('0', 6 - orgTrace.Length) + orgTrace;
            // Converts the amount to cents and rounds to the nearest integer, e.g. 12.34 gives
            // 1234 even if floating-point multiplication yields 1233.9999. A total above
            // int.MaxValue cents throws OverflowException before the try block.
            int ilngamt = System.Convert.ToInt32(this._auo_param.SaleMoney * 100);	//交易金额
            // Twelve digits with leading zeros, e.g. 1234 becomes "000000001234".
            ST_INPUT.TransAmount = ilngamt.ToString("000000000000");
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            // Local time as six digits, e.g. 14:05:09 gives "140509". Two requests in the same
            // second carry the same value.
            ST_INPUT.MisTrace = DateTime.Now.ToString("HHmmss");
            try
            {
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Recall 传入参数：transtype=" + ST_INPUT.TransType + ",transamount=" + ST_INPUT.TransAmount + ",OldPostrace=" + ST_INPUT.OldPostrace + ",cashierNum=" + ST_INPUT.cashierNum);
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Recall 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "撤消失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            //银联打印
            strErr = this._auo_param.AppDir + "\\xyprint.txt";
            // A missing xyprint.txt under AppDir is only logged. PrintFile is still set to that
            // path and the method still returns 1, so the caller can receive a path that does not
            // exist.
            if (!File.Exists(strErr)) Km_Log.WriteLog("打印文件" + strErr + "不存在!", "");

            this._auo_param.PrintFile = strErr;
            this._auo_param.msg = "撤消成功!";
            return 1;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // RetType is left as "重打印" after this method returns; nothing here clears it.
            this._auo_param.RetType = "重打印";
            // Sends Q6 with an all-zero original trace and shows no dialog. Only the register and
            // operator fields carry caller data.
            ST_INPUT.TransType = "Q6 ";
            ST_INPUT.OldPostrace = new string('0', 6);	//原交易流水号
            // Padded to 21 here, one more than fits, so the marshaler drops the last space. A
            // number longer than 21 characters throws before the try block.
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 21 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 21 - (this._auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("g7.UnionPay_Reprint 传入参数：transtype=" + ST_INPUT.TransType + ",oldpostrace=" + ST_INPUT.OldPostrace + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum, "");
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Reprint 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "重打印失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            string my_file_path = this._auo_param.AppDir + "\\xyprint.txt";
            // Same print-file handling as the void: the path is set even when the file is absent.
            if (!File.Exists(my_file_path)) Km_Log.WriteLog("打印文件" + my_file_path + "不存在!", "");

            this._auo_param.PrintFile = my_file_path;
            this._auo_param.msg = "重打印成功!";
            return 1;
        }
        /// <summary>
        /// 任意重打印
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            this._auo_param.RetType = "重打印";
            // Asks for the trace number of the transaction to reprint. RetType "重打印" stays set
            // after the dialog and after the method returns.
            Km_UnionRetMemoBankForm_new ST_FORMRET = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6");
            ST_FORMRET.ShowDialog();
            string orgTrace = ST_FORMRET.OrgSerialNo;  //原交易流水号
            // Empty means the dialog was cancelled, so Q3 is never sent.
            if (orgTrace == "")
            {
                this._auo_param.msg = "取消重打印操作！";
                return -1;
            }
            ST_INPUT.TransType = "Q3 ";
            // Same zero padding to six digits as in the void path. Longer input throws outside the
            // try block.
            ST_INPUT.OldPostrace = new string('0', 6 - orgTrace.Length) + orgTrace;	//原交易流水号
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("g7.UnionPay_Reprint_Anyone 传入参数：transtype=" + ST_INPUT.TransType + ",oldpostrace=" + ST_INPUT.OldPostrace + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum, "");
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Reprint_Anyone 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "重打印失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            string my_file_path = this._auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(my_file_path)) Km_Log.WriteLog("打印文件" + my_file_path + "不存在!", "");
            // Writes through the parameter rather than the field; at this point both refer to the
            // same object.
            auo_param.PrintFile = my_file_path;
            this._auo_param.msg = "重打印成功!";
            return 1;
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            string strErr;
            string str_returns = "";
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();

            #region 退货方式
            // The first dialog decides between return and void. Choosing "撤消交易" hands the whole
            // operation to UnionPay_Recall with the same object and returns its result, so the
            // void's own dialogs follow. Any other result, including closing the dialog, continues
            // as a return.
            Km_UnionRetTypeSelect ST_FORM_ = new Km_UnionRetTypeSelect();
            ST_FORM_.ShowDialog();
            if (ST_FORM_.Returns == "撤消交易") return this.UnionPay_Recall(this._auo_param);
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                #region 选择退货方式
                Km_UnionPayway ST_FORMWAY = new Km_UnionPayway(this._auo_param);
                ST_FORMWAY.ShowDialog();
                str_returns = ST_FORMWAY.Returns;
                #endregion
            }
            #endregion

            // S8 for the QR path and S3 for card, chosen the same way as in the void.
            if (str_returns == "微信支付宝(F2)") //微信支付宝
            {
                ST_INPUT.TransType = "S8 ";//退货
            }
            else
            {
                ST_INPUT.TransType = "S3 ";//退货
            }
            #region 打开原交易选择页面
            this._auo_param.RetType = "退货";
            // Asks for the original reference number and date. OrgSerialNo supplies the first and
            // OrgAuthId the second.
            Km_UnionRetMemoBankForm_new ST_FORMRET = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易检索号_12/原交易日期_8");
            ST_FORMRET.ShowDialog();
            this._auo_param.RetType = "";
            #endregion
            string orgTrace = ST_FORMRET.OrgSerialNo; //原交易检索号
            if (orgTrace == "")
            {
                this._auo_param.msg = "取消银联退货操作";
                return -1;
            }
            // Right-pads with spaces to 12, e.g. "987654" plus six spaces. Longer input throws
            // before the try block. OldPostrace stays unset on this path, so the log line shows it
            // empty.
            ST_INPUT.OldHostTrace = ST_FORMRET.OrgSerialNo + new string(' ', 12 - (ST_FORMRET.OrgSerialNo.Length));	//原交易检索号
            // Space-pads the date to 8 characters; more than 8 throws here.
            ST_INPUT.OldTransDate = ST_FORMRET.OrgAuthId + new string(' ', 8 - (ST_FORMRET.OrgAuthId.Length));	//原交易日期
            int ilngamt = System.Convert.ToInt32(this._auo_param.SaleMoney * 100);	//交易金额
            ST_INPUT.TransAmount = ilngamt.ToString("000000000000");
        
            // Same HHmmss stamp as the void, e.g. "140509".
            ST_INPUT.MisTrace = DateTime.Now.ToString("HHmmss");
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            try
            {
                Km_Log.WriteLog("g7.UnionPay_Return 传入参数：transtype=" + ST_INPUT.TransType + ",transamount=" + ST_INPUT.TransAmount + ",OldPostrace=" + ST_INPUT.OldPostrace + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum + ",OldTransDate=" + ST_INPUT.OldTransDate + ",MisTrace=" + ST_INPUT.MisTrace, "");
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Return 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "退货失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            //银联打印
            strErr = this._auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(strErr)) Km_Log.WriteLog("打印文件" + strErr + "不存在!", "");

            this._auo_param.PrintFile = strErr;
            this._auo_param.msg = "退货成功!";
            return 1;
        }
        /// <summary>
        /// 销售
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string str_returns = "";
            string str_qrcode = "";
            int lngerrcode;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // Same MobilePay gate as the void. Below 2, or with the card choice, the sale goes out
            // as S1.
            if (int.Parse(this._auo_param.MobilePay) >= 2)
            {
                #region 选择支付方式
                Km_UnionPayway ST_FORMWAY = new Km_UnionPayway(this._auo_param);
                ST_FORMWAY.ShowDialog();
                str_returns = ST_FORMWAY.Returns;
                #endregion
            }
            #region 微信支付宝
            if (str_returns == "微信支付宝(F2)")
            {
                #region 支付二维码
                // Collects the scanned code. An empty result is treated as a cancel, and no
                // request is sent.
                Km_UnionPaywayInfo ST_FORM = new Km_UnionPaywayInfo("W");
                ST_FORM.ShowDialog();
                str_qrcode = ST_FORM.Returns;
                if (str_qrcode == "")
                {
                    this._auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
                #endregion
                ST_INPUT.TransType = "S6 ";//消费
                // Space-pads to 33 characters, but the field holds 32, so the last character of
                // the padded value is dropped. For example, a 20-character code arrives as the
                // code plus 12 spaces. A code longer than 33 characters throws.
                ST_INPUT.QrCode = str_qrcode + new string(' ', 33 - (str_qrcode.Length));
                ST_INPUT.orderInfo = "扫码支付";
            }
            else ST_INPUT.TransType = "S1 ";//消费
            #endregion
            // Same cents conversion and rounding as the void: 12.34 becomes 1234 and then
            // "000000001234".
            int ilngamt = System.Convert.ToInt32(this._auo_param.SaleMoney * 100);	//交易金额
            ST_INPUT.TransAmount = ilngamt.ToString("000000000000");
            // Padded to 21; the marshaler keeps 20 characters, so the final space is dropped.
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 21 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 21 - (this._auo_param.OperNo.Length));
            // Appends a space to the six digits. The field holds six, so the space is dropped when
            // marshaled.
            ST_INPUT.MisTrace = DateTime.Now.ToString("HHmmss") + " ";
            try
            {
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Sale 传入参数：transtype=" + ST_INPUT.TransType + ",transamount=" + ST_INPUT.TransAmount + ",MisTrace=" + ST_INPUT.MisTrace + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum);
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Sale 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "消费失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("消费成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            //银联打印
            string strErr = this._auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(strErr)) Km_Log.WriteLog("打印文件" + strErr + "不存在!", "");
            this._auo_param.PrintFile = strErr;
            this._auo_param.msg = "消费成功!";
            return 1;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // Q2 with only register and operator set. TransAmount is never assigned, so the log
            // line below shows it empty. The log is written before the try block.
            ST_INPUT.TransType = "Q2 ";
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            Km_Log.WriteLog("g7.UnionPay_Settle 传入参数：transtype=" + ST_INPUT.TransType + ",transamount=" + ST_INPUT.TransAmount
                + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum, "");
            try
            {
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Settle 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "结算失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("结算成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            string my_file_path = this._auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(my_file_path)) Km_Log.WriteLog("打印文件" + my_file_path + "不存在!", "");

            this._auo_param.PrintFile = my_file_path;
            this._auo_param.msg = "结算成功!";
            return 1;
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // Q1 with only register and operator numbers. Like the balance query, it sets no
            // PrintFile.
            ST_INPUT.TransType = "Q1 ";
            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            Km_Log.WriteLog("g7.UnionPay_Signin 传入参数：transtype=" + ST_INPUT.TransType + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum, "");
            try
            {
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Signin 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "签到失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + lngerrcode + "]", "");
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            this._auo_param.msg = "签到成功!";
            return 1;
        }
        /// <summary>
        /// 二维码结果查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            long lngerrcode;
            G7InputStruct ST_INPUT = new G7InputStruct();
            G7OutputStruct ST_OUTPUT = new G7OutputStruct();
            // S9 is sent with no original trace, amount or QR field; only the identity fields
            // carry values.
            ST_INPUT.TransType = "S9 ";
            #region 微信支付宝
            // Unlike the sale, void and return, this method refuses outright when MobilePay is
            // below 2 instead of falling back to a card transaction.
            if (int.Parse(this._auo_param.MobilePay) < 2)
            {
                this._auo_param.msg = "请开通微信支付宝功能！";
                return -1;
            }
            #endregion

            ST_INPUT.cashPcNum = this._auo_param.CashNo + new string(' ', 20 - (this._auo_param.CashNo.Length));
            ST_INPUT.cashierNum = this._auo_param.OperNo + new string(' ', 20 - (this._auo_param.OperNo.Length));
            Km_Log.WriteLog("UnionPay", "g7.UnionPay_Search_Sale 传入参数：transtype=" + ST_INPUT.TransType + ",cashPcNum=" + ST_INPUT.cashPcNum + ",cashierNum=" + ST_INPUT.cashierNum);
            try
            {
                lngerrcode = MisPosInterface(ref ST_INPUT, ref ST_OUTPUT);
                Km_Log.WriteLog("UnionPay", "g7.UnionPay_Search_Sale 传出参数：RspCode=" + ST_OUTPUT.RspCode + ";rspMsg=" + ST_OUTPUT.rspMsg);
                if (ST_OUTPUT.RspCode != "00")
                {
                    Km_Log.WriteLog("二维码结果查询失败：[" + ST_OUTPUT.RspCode + "],描述" + ST_OUTPUT.rspMsg + "!---[" + lngerrcode + "]", "");
                    this._auo_param.msg = "二维码结果查询失败：" + ST_OUTPUT.rspMsg;
                    return -1;
                }
                Km_Log.WriteLog("二维码结果查询成功!---[" + lngerrcode + "]", "");
                //银联打印
                string str_xyprint = this._auo_param.AppDir + "\\xyprint.txt";
                // Here the print path is set inside the try block, and only after a "00" reply. An
                // exception from the file check therefore also ends as -1.
                if (!File.Exists(str_xyprint)) Km_Log.WriteLog("打印文件" + str_xyprint + "不存在!", "");
                this._auo_param.PrintFile = str_xyprint;
            }
            catch (Exception ex)
            {
                string strmsg = "UnionPay_Search_Sale 返回查询流水数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                this._auo_param.msg = "提示:" + strmsg;
                return -1;
            }
            // Returns 1 with PrintFile set, the same way as the other printing operations.
            this._auo_param.msg = "二维码结果查询成功!";
            return 1;
        }
    }
}

/*
 * Runs sale, refund and lookup transactions for a QR-code payment terminal. Each fills a
 * fixed-layout InputStruct, passes it to the native QrCodeTranMain entry in QrCodeClient.dll and
 * reads the filled OutputStruct back. Each public override first stores its Km_UnionPayParm in
 * _auo_param and requires MobilePay to parse to 2 or more. It may then show dialogs to pick the
 * payment way, scan a code or enter an original order number. Success depends on return_code being
 * "00", reported as 1 or -1 with cashier text left in msg; the sale also writes the returned trade
 * number and channel back onto the parameter object.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the three transaction entry points of Km_UnionPayClass; an instance keeps only the
    /// last parameter object handed to any of them.
    /// </summary>
    public class Km_UnionPayg5 : Km_UnionPayClass
    {
        public static string UnionType = "G5:工银二维码聚合支付接口ver2.1*Km_UnionPayg5";
        /// <summary>
        /// Assigned at the start of every public method; all later reads and every result written
        /// (msg, CardNo, PayWay, RetType) go through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Marshalled field by field in declaration order as ANSI text in fixed-size buffers; each
        /// SizeConst counts the terminating null, so a field holds at most SizeConst - 1
        /// characters, and order and sizes must match the layout the native library reads.
        /// </summary>
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;        //交易类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string qr_code;          //扫码条码【由设备或人工录入（反扫）】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string out_trade_no;     //外部交易号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string order_id;         //中台订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string order_amt;        //交易金额【定长12位，不足在左补0，最后2位为小数位】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string reject_no;        //原交易中台订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string mer_id;           //商户代码【预留暂时不用】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string trade_date;       //交易日期【预留暂时不用】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string trade_time;       //交易时间【预留暂时不用】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string cust_id;          //客户端IP【预留暂时不用】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string Attach;           //后台应答原样返回【预留暂时不用】

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string platId;           //收银台号【长度20】
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string operId;           //收银员号【长度20】
        }
        /// <summary>
        /// Filled by the native call through the ref parameter; only return_code decides success,
        /// and the other fields are read as the library leaves them.
        /// </summary>
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;        //交易类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string return_code;              //应答码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string error_code;//错误代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string error_msg;//错误描述
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string mer_id;//商户号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string total_amt;//交易总金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string point_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string ecoupon_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string mer_disc_amt;//商户优惠金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string coupon_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string bank_disc_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string payment_amt;//实际交易总金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string out_trade_no; //商户订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 71)]
            public string order_id; //中台订单号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string pay_time;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string rejectNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string cust_id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string total_disc_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string	reject_mer_disc_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string	reject_bank_disc_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string	reject_total_disc_amt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string channel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string Attach;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string tp_cust_id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string trx_ser_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 301)]
            public string qrcode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 301)]
            public string TotalInfo; //工银返回信息[包含工银交易流水、折扣信息等]
        }

        /// <summary>
        /// StdCall with ANSI strings: the request struct is passed by value and the response is
        /// marshalled back through ref. None of the callers here read the returned int; they rely
        /// on OutputStruct.return_code instead.
        /// </summary>
        [DllImport("QrCodeClient.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int QrCodeTranMain(InputStruct request, ref OutputStruct response);

        /// <summary>
        /// Sends transType 01 with the scanned code, the amount and padded cashier and operator
        /// ids. Returns 1 on return_code "00", otherwise -1 with msg set, or 1 early with no native
        /// call when the bank-card way is picked.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strWay = "";
            string auch_barcode = "";
            InputStruct structIn = new InputStruct();
            OutputStruct structOut = new OutputStruct();
            int result = 0;

            // Int32.Parse runs outside the try, so a non-numeric MobilePay throws FormatException
            // to the caller; values below 2 are refused with msg set.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                string cPath = Environment.CurrentDirectory + "\\kmjxc.ini";
                Km_IniFile useIni = new Km_IniFile(cPath);
                // When qpos is missing or "0" the way-selection dialog is shown; any other value
                // skips it, strWay stays empty and the flow goes straight to scanning.
                if (useIni.ReadString("pos", "qpos", "0") == "0")//扫加pos选择支付方式
                {
                    Km_UnionPayway backParm = new Km_UnionPayway(_auo_param);
                    backParm.ShowDialog();
                    strWay = backParm.Returns;
                }

                // Picking the bank-card way ends the sale here with 1; only the amount is logged
                // and nothing is sent to the library.
                if (strWay == "银行卡(F1)")
                {
                    Km_Log.WriteLog("UnionPay", "选择银行卡消费成功!金额：" + Math.Round((_auo_param.SaleMoney * 100), 0).ToString("000000000000"));
                    return 1;
                }
            }
            else
            {
                _auo_param.msg = "尚未授权不能使用，请授权扫码支付！";
                return -1;
            }


            Km_UnionPaywayInfo floatCode = new Km_UnionPaywayInfo("W");
            floatCode.ShowDialog();
            auch_barcode = floatCode.Returns;
            // An empty string from the scan dialog is treated as cancel and returns -1 before any
            // struct is sent.
            if (auch_barcode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作";
                return -1;
            }

            structIn.transType = "01";
            structIn.qr_code = auch_barcode;
            // Amount in cents, zero-padded to 12 digits: SaleMoney 12.34 becomes 1234, formatted
            // as 000000001234. Math.Round with 0 digits rounds a midpoint to even, so 0.125 gives
            // 12.5 and then 12.
            structIn.order_amt = Math.Round((_auo_param.SaleMoney * 100), 0).ToString("000000000000");
            // Pads to exactly 20 characters for the 21-byte buffer. An id longer than 20 makes the
            // count negative, and new string throws ArgumentOutOfRangeException before the try
            // block, so the exception leaves the method.
            structIn.platId = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //机器号 _auo_param.CashNo
            structIn.operId = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //操作员号 _auo_param.OperNo
            // NewPayOrderNo comes from the base class and is called with 0; twenty spaces are
            // appended to whatever it returns.
            structIn.out_trade_no = NewPayOrderNo(0) + new string(' ', 20);
            try
            {

                Km_Log.WriteLog("UnionPay", "g5.uf_sale传入参数：" + "transtype=" + structIn.transType + ",order_amt=" + structIn.order_amt + ",out_trade_no=" + structIn.out_trade_no + ",platId=" + structIn.platId + ",operId=" + structIn.operId + ",qr_code=" + structIn.qr_code);

                // Any exception from loading the DLL or resolving the entry point is caught below
                // and turned into -1 with msg set.
                QrCodeTranMain(structIn, ref structOut);
                Km_Log.WriteLog("UnionPay", "g5.uf_sale返回参数：" + "return_code=" + structOut.return_code + ",error_code=" + structOut.error_code + ",error_msg=" + structOut.error_msg);
                // On success the returned out_trade_no, not order_id, goes into CardNo and channel
                // goes into PayWay. The four channel checks below only choose log text, so an
                // unrecognised channel still yields 1.
                if (structOut.return_code == "00")
                {
                    _auo_param.CardNo = structOut.out_trade_no; //扫码支付写到卡号中
                    _auo_param.PayWay = structOut.channel;//扫码支付类型
                    if (_auo_param.PayWay == "92")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + _auo_param.PayWay + "],刷支付宝：" + structOut.card_no);
                        // The amounts are logged as the text the library returned, so an odd
                        // value cannot turn a paid trade into a failure.
                        Km_Log.WriteLog("UnionPay", "刷卡成功支付宝返回交易总金额：" + structOut.total_amt + "实际支付金额：" + structOut.payment_amt);
                    }
                    else if (_auo_param.PayWay == "91")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + _auo_param.PayWay + "],刷微信：" + structOut.card_no);
                        Km_Log.WriteLog("UnionPay", "刷卡成功微信返回交易总金额：" + structOut.total_amt + "实际支付金额：" + structOut.payment_amt);
                    }
                    else if (_auo_param.PayWay == "93")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + _auo_param.PayWay + "],刷银联二维码：" + structOut.card_no);
                        Km_Log.WriteLog("UnionPay", "刷卡成功银联二维码返回交易总金额：" + structOut.total_amt + "实际支付金额：" + structOut.payment_amt);
                    }
                    else if (_auo_param.PayWay == "99")
                    {
                        Km_Log.WriteLog("UnionPay", "返回值[" + _auo_param.PayWay + "],刷工银二维码：" + structOut.card_no);
                        Km_Log.WriteLog("UnionPay", "刷卡成功工银二维码返回交易总金额：" + structOut.total_amt + "实际支付金额：" + structOut.payment_amt);
                    }
                    result = 1;
                }
                else
                {
                    // error_code and error_msg are joined with no separator between them.
                    _auo_param.msg = "消费失败!\r\n" + "错误代码信息:" + structOut.error_code + structOut.error_msg;
                    result = -1;
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown in msg with a prefix. The result is -1, the same as
                // a declined trade, so the return value alone does not tell the two apart.
                string strMsg = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg);
                _auo_param.msg = "提示:" + strMsg;
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Uses the same authorisation and way-selection gate as a sale. It then asks for the
        /// original order number and sends transType 03 with it in reject_no, with no scanned code.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strWay = "";

            InputStruct structIn = new InputStruct();
            OutputStruct structOut = new OutputStruct();

            int result = 0;

            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                string cPath = Environment.CurrentDirectory + "\\kmjxc.ini";
                Km_IniFile useIni = new Km_IniFile(cPath);
                if (useIni.ReadString("pos", "qpos", "0") == "0")//扫加pos选择支付方式
                {
                    Km_UnionPayway backParm = new Km_UnionPayway(_auo_param);
                    backParm.ShowDialog();
                    strWay = backParm.Returns;
                }

                if (strWay == "银行卡(F1)")
                {
                    Km_Log.WriteLog("UnionPay", "选择银行卡退货成功!金额：" + Math.Round((_auo_param.SaleMoney * 100), 0).ToString("000000000000"));
                    return 1;
                }
            }
            else
            {
                _auo_param.msg = "尚未授权不能使用，请授权扫码支付！";
                return -1;
            }

            // RetType is set before the dialog and left as "退货" after this method returns,
            // whatever the outcome.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new frmRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "退货订单号_12/");
            frmRetMemoBank.ShowDialog();
            // An empty OrgSerialNo means the dialog was cancelled.
            if (frmRetMemoBank.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银行卡退货操作";
                return -1;
            }
            structIn.transType = "03";
            // Pads the original order number to 50 characters for the 51-byte buffer; a
            // 12-character number gets 38 spaces. A number longer than 50 throws before the try
            // block.
            structIn.reject_no = frmRetMemoBank.OrgSerialNo + new string(' ', 50 - frmRetMemoBank.OrgSerialNo.Length);
            structIn.out_trade_no = NewPayOrderNo(0) + new string(' ', 20);
            // Amount is encoded as in the sale: cents, rounded, 12 zero-padded digits.
            structIn.order_amt = Math.Round((_auo_param.SaleMoney * 100), 0).ToString("000000000000");
            structIn.platId = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //机器号 _auo_param.CashNo
            structIn.operId = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //操作员号 _auo_param.OperNo

            try
            {
                Km_Log.WriteLog("g5.uf_return传入参数：" + "transtype = " + structIn.transType + ",reject_no=" + structIn.reject_no + ",order_amt=" + structIn.order_amt + ",out_trade_no=" + structIn.out_trade_no + ",platId=" + structIn.platId + ",operId=" + structIn.operId, "");
                QrCodeTranMain(structIn, ref structOut);
                Km_Log.WriteLog("g5.uf_return返回参数：" + "return_code=" + structOut.return_code + ",error_code=" + structOut.error_code + ",error_msg=" + structOut.error_msg, "");
                // Any code other than "00" is a failure; the error fields are both logged and
                // copied into msg.
                if (structOut.return_code != "00")
                {
                    Km_Log.WriteLog("退货失败!\r\n" + "错误代码信息: " + structOut.error_code + structOut.error_msg,"");
                    _auo_param.msg = "退货失败!\r\n" + "错误代码信息:" + structOut.error_code + structOut.error_msg;
                    result = -1;
                }
                else
                {
                    // Success only sets msg; nothing from structOut is copied onto the parameter
                    // object.
                    _auo_param.msg = "退货成功!";
                    result = 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg);
                _auo_param.msg = "提示:" + strMsg;
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Sends a lookup with transType 02 and needs MobilePay of 2 or more. Unlike sale and
        /// refund, it shows no way-selection dialog and has no bank-card shortcut. It reports only
        /// through msg and the return value.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            InputStruct structIn = new InputStruct();
            OutputStruct structOut = new OutputStruct();

            // The same Int32.Parse rule applies: a non-numeric MobilePay throws before any dialog.
            if (Int32.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "尚未授权不能使用，请授权扫码支付！";
                return -1;
            }

            // For SellWay "B" the lookup targets a refund. It asks for the original order number
            // and sends the lookup type 02 with reject_no. All other sell ways send type 02 with
            // no order reference.
            if (_auo_param.SellWay == "B")
            {
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new frmRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "退货订单号_12/");
                frmRetMemoBank.ShowDialog();
                // RetType is cleared as soon as the dialog closes, so it is empty whether or not
                // the lookup goes on; the refund path leaves it set.
                _auo_param.RetType = "";
                if (frmRetMemoBank.OrgSerialNo == "")
                {
                    // Cancelling the order-number dialog returns -1 before any native call.
                    _auo_param.msg = "取消银行卡查询操作";
                    return -1;
                }
                structIn.transType = "02";
                // Same 50-character padding as the refund, and the same throw when the number is
                // longer than 50.
                structIn.reject_no = frmRetMemoBank.OrgSerialNo + new string(' ', 50 - frmRetMemoBank.OrgSerialNo.Length);
            }
            else
            {
                structIn.transType = "02";
            }

            // The amount is sent here too, encoded as in the sale, even though the lookup does not
            // move money.
            structIn.order_amt = Math.Round((_auo_param.SaleMoney * 100), 0).ToString("000000000000");
            structIn.platId = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //机器号 _auo_param.CashNo
            structIn.operId = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //操作员号 _auo_param.OperNo
            // The "yyyyMMddHHmmss" format always yields 14 characters, so 36 spaces are appended
            // to reach 50. The second DateTime.Now call only supplies that length, so a change of
            // second between the two calls does not affect the padding.
            structIn.out_trade_no = DateTime.Now.ToString("yyyyMMddHHmmss") + new string(' ', 50 - DateTime.Now.ToString("yyyyMMddHHmmss").Length);

            int result = 0;
            try
            {
                Km_Log.WriteLog("g5.uf_search_sale传入参数：" + "transtype = " + structIn.transType + ",reject_no=" + structIn.reject_no + ",order_amt=" + structIn.order_amt + ",out_trade_no=" + structIn.out_trade_no + ",platId=" + structIn.platId + ",operId=" + structIn.operId, "");
                QrCodeTranMain(structIn, ref structOut);
                Km_Log.WriteLog("g5.uf_search_sale返回参数：" + "return_code=" + structOut.return_code + ",error_code=" + structOut.error_code + ",error_msg=" + structOut.error_msg, "");
                // As in the refund, anything but "00" is a failure, logged and copied into msg
                // with the error code and text.
                if (structOut.return_code != "00")
                {
                    Km_Log.WriteLog("查询失败!\r\n" + "错误代码信息: " + structOut.error_code + structOut.error_msg, "");
                    _auo_param.msg = "查询失败!\r\n" + "错误代码信息:" + structOut.error_code + structOut.error_msg;
                    result = -1;
                }
                else
                {
                    // No response field is stored on success; callers see only msg and the value
                    // 1.
                    _auo_param.msg = "查询成功!";
                    result = 1;
                }
            }
            catch (Exception ex)
            {
                string strMsg = "UnionPay_Search_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strMsg);
                _auo_param.msg = "提示:" + strMsg;
                result = -1;
            }

            return result;

        }
    }
}

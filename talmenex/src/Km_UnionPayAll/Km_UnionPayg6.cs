/*
 * Wraps one native payment entry point, MisPosInterface, behind the seven operations this class
 * overrides from Km_UnionPayClass. Each override stores the shared Km_UnionPayParm in _auo_param
 * and may show dialogs to pick a payment way or to collect an original serial or order number. It
 * then fills an InputStruct with zero- or space-padded fixed-width text and makes one native call;
 * Sale may make a second. A response code other than "00", or an exception inside the try block,
 * yields -1 with the reason in msg. Success yields 1, and five of the seven operations also point
 * PrintFile at xyprint.txt in AppDir.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayg6 : Km_UnionPayClass
    {
        /// <summary>
        /// Joins a descriptive label and the class name with "*". Because the name comes from
        /// typeof, the value always ends in "*Km_UnionPayg6" and follows a rename of the class.
        /// </summary>
        public static string UnionType = "G6:合肥商通云收单MIS接口V1.1" + "*" + typeof(Km_UnionPayg6).Name;
        /// <summary>
        /// Every override sets this from its argument at the start and reads it for the rest of the
        /// call. Results such as msg, PrintFile and CardNo are written back into this same object
        /// for the caller to read.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Sequential layout with ANSI strings, so fields reach the native side in declaration
        /// order. Each ByValTStr field is an inline buffer of SizeConst bytes that includes the
        /// terminating null, so it holds at most SizeConst-1 characters. TransAmount (13) holds the
        /// 12-digit amount, CashPcNum and CashierNum (16) the 15-character padded numbers,
        /// OldPostrace (7) the 6-character serial, and the 33-byte order fields 32 characters.
        /// Changing a size or the field order changes the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string TransType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TransAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string OldPostrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string OldHostTrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string OldTransDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string OldAuthNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string OutTradeNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashPcNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashierNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string QrCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string MchtRefundNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string CposOrderId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string ItpOrderId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string Reserve;
        };

        /// <summary>
        /// The native call fills this in. The code here reads only RspCode, RspMessage and, in
        /// Sale's follow-up query, ItpOrderId. RspCode "00" is the only value treated as success.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string TransType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string RspCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string RspMessage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string MerchantNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string TerminalNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CardNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string OldTranType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string ExpDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string BatchNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string PosTraceNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TransDateTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string AuthorNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string HostTrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TransAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string CardHoldAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string QrType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string CposOrderId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string ItpOrderId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string Reserve;
        };

        /// <summary>
        /// Both records are passed by reference, so the native side reads the request and writes
        /// the response into the caller's OutputStruct. StdCall and ANSI must match the exported
        /// function. Only UnionPay_Sale branches on the int result; the other methods just log it
        /// and judge success by RspCode alone.
        /// </summary>
        [DllImport("KeeperClient.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MisPosInterface(
        ref InputStruct request,
        ref OutputStruct response);

        /// <summary>
        /// Sends TransType "04" with only the till and operator numbers. Success sets only msg; no
        /// print file is attached.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long val;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            request.TransType = "04";
            // Left-pads CashNo with '0' to 15 characters, so "12" becomes thirteen zeros followed
            // by "12". A value longer than 15 gives a negative count and the string constructor
            // throws. In every method this padding runs before the try, so that exception reaches
            // the caller instead of becoming -1.
            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            try
            {
                // The request is logged after the call here, so a call that throws leaves no
                // record of its parameters. The other methods log before calling.
                val = MisPosInterface(ref request, ref response);
                Km_Log.WriteLog("UnionPay", "g6.uf_balance传入参数：TransType=" + request.TransType + ",cashPcNum=" + request.CashPcNum + ",cashierNum=" + request.CashierNum, null);
                // Any code other than "00" counts as failure, whatever val says. RspMessage is
                // appended to msg.
                if (response.RspCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                    _auo_param.msg = "查余额失败" + response.RspMessage;
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!---[" + val + "]");
            }
            catch (System.Exception e)
            {
                // Exceptions from the native call, such as a missing DLL or entry point on first
                // use, are turned into -1 with the text in msg.
                string ex_msg = "UnionPay_Balance 返回查询余额数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        /// <summary>
        /// Builds either a QR request ("F2") or a card request ("02"), then makes one native call.
        /// The QR branch runs only when MobilePay parses to 2 or more and the payment-way dialog
        /// returns exactly "微信支付宝(F2)". Any other reply falls to the card branch.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long val;
            string OldPostrace;
            string sPayname = "";
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            // int.Parse throws on a null or non-numeric MobilePay. This runs outside the try, so
            // that exception reaches the caller.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPayway_form = new Km_UnionPayway(_auo_param);
                Km_UnionPayway_form.ShowDialog();
                sPayname = Km_UnionPayway_form.Returns;
            }

            if (sPayname == "微信支付宝(F2)")
            {
                request.TransType = "F2";
                Km_UnionPaywayInfo Km_UnionPaywayInfo_form = new Km_UnionPaywayInfo("W1");
                Km_UnionPaywayInfo_form.ShowDialog();
                OldPostrace = Km_UnionPaywayInfo_form.Returns;
                // An empty order number does not cancel; the request goes out with ItpOrderId
                // unset. Otherwise the number is right-padded with spaces to 32 characters, and
                // more than 32 throws.
                if (!string.IsNullOrEmpty(OldPostrace))
                {
                    request.ItpOrderId = OldPostrace + new string(' ', 32 - OldPostrace.Length);
                }
            }
            else
            {
                request.TransType = "02";
                Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankInputbox_form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号" + "_" + 6 + "/");
                Km_UnionRetMemoBankInputbox_form.ShowDialog();
                OldPostrace = Km_UnionRetMemoBankInputbox_form.OrgSerialNo;
                // Only an empty string cancels. Unlike the QR branch, this branch also sends the
                // amount.
                if (OldPostrace == "")
                {
                    _auo_param.msg = "取消银联卡消费操作";
                    return -1;
                }
                // The serial number is padded on the left with '0' to 6 characters. More than 6
                // characters throws here.
                request.OldPostrace = new string('0', 6 - OldPostrace.Length) + OldPostrace;
                // SaleMoney is multiplied by 100 and Convert.ToInt32 rounds to the nearest
                // integer, ties to even. So 12.34 becomes 1234, formatted as "000000001234" to
                // fill 12 digits. Results beyond int range throw OverflowException, outside the
                // try.
                int SaleMoney = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
                request.TransAmount = SaleMoney.ToString("000000000000");
            }

            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            // FlowNo is right-padded with spaces to 32. In the QR branch this number and
            // ItpOrderId identify the transaction, and no amount is sent.
            request.OutTradeNo = _auo_param.FlowNo + new string(' ', 32 - _auo_param.FlowNo.Length);
            try
            {
                Km_Log.WriteLog("UnionPay", "g6.uf_recall传入参数：transtype=" + request.TransType + ",transamount=" + request.TransAmount + ",OutTradeNo=" + request.OutTradeNo + ",oldPostrace=" + request.OldPostrace + ",cashierNum=" + request.CashierNum, null);
                val = MisPosInterface(ref request, ref response);
                if (response.RspCode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                    _auo_param.msg = "撤消失败" + response.RspMessage;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + val + "]");
            }
            catch (System.Exception e)
            {
                string ex_msg = "UnionPay_Recall 返回撤消数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            // The receipt is expected at AppDir\xyprint.txt. A missing file is only logged:
            // PrintFile is still set and the method still returns 1, so a caller that prints must
            // cope with the file being absent.
            string sFileName = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(sFileName))
            {
                Km_Log.WriteLog("打印文件" + sFileName + "不存在!");
            }
            _auo_param.PrintFile = sFileName;
            _auo_param.msg = "撤消成功!";
            return 1;
        }

        /// <summary>
        /// Asks for the original serial number and sends TransType "61". No payment-way choice is
        /// offered, so the serial is always collected.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long val;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            // Set before the dialog is built from the same object, and left set on it after the
            // method returns.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankInputbox_form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号" + "_" + 6);
            Km_UnionRetMemoBankInputbox_form.ShowDialog();

            if (Km_UnionRetMemoBankInputbox_form.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡重打印操作";
                return -1;
            }

            // Uses the same 6-character zero padding as UnionPay_Recall. OrgSerialNo is read again
            // after the dialog closes, so the form must still hold the value then.
            request.OldPostrace = new string('0', 6 - Km_UnionRetMemoBankInputbox_form.OrgSerialNo.Length) + Km_UnionRetMemoBankInputbox_form.OrgSerialNo;
            request.TransType = "61";
            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            try
            {
                Km_Log.WriteLog("g6.uf_reprint传入参数：transtype=" + request.TransType + ",oldpostrace=" + request.OldPostrace + ",cashPcNum=" + request.CashPcNum + ",cashierNum=" + request.CashierNum, "");

                val = MisPosInterface(ref request, ref response);
                if (response.RspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                    _auo_param.msg = "重打印失败" + response.RspMessage;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + val + "]");
            }
            catch (System.Exception e)
            {
                string ex_msg = "UnionPay_Reprint 返回重打印数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            string sFileName = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(sFileName))
            {
                Km_Log.WriteLog("打印文件" + sFileName + "不存在!");
            }
            _auo_param.PrintFile = sFileName;
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Starts with a type selection. "撤消交易" hands the whole call to UnionPay_Recall, which
        /// shows its own dialogs and returns its own result. Otherwise it builds a QR refund ("F3")
        /// or a card return ("03").
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long val;
            string OldPostrace;
            string sPayname = "";
            string sTranstype;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            Km_UnionRetTypeSelect Km_UnionRetTypeSelect_form = new Km_UnionRetTypeSelect();
            Km_UnionRetTypeSelect_form.ShowDialog();

            // OldPostrace first holds the selection text, then is reused for the serial number in
            // the card branch.
            OldPostrace = Km_UnionRetTypeSelect_form.Returns;
            if (OldPostrace == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPayway_form = new Km_UnionPayway(_auo_param);
                Km_UnionPayway_form.ShowDialog();
                sPayname = Km_UnionPayway_form.Returns;
            }

            if (sPayname == "微信支付宝(F2)")
            {
                request.TransType = "F3";
                // NewPayOrderNo(0) supplies the refund number, right-padded with spaces to 32.
                // sTranstype is then cleared and reused for the order number typed into the info
                // dialog.
                sTranstype = NewPayOrderNo(0);
                request.MchtRefundNo = sTranstype + new string(' ', 32 - sTranstype.Length);
                sTranstype = "";
                Km_UnionPaywayInfo Km_UnionPaywayInfo_form = new Km_UnionPaywayInfo("W1");
                Km_UnionPaywayInfo_form.ShowDialog();
                sTranstype = Km_UnionPaywayInfo_form.Returns;
                // As in Recall, an empty order number does not cancel; the refund is sent without
                // ItpOrderId.
                if (!string.IsNullOrEmpty(sTranstype))
                {
                    request.ItpOrderId = sTranstype + new string(' ', 32 - sTranstype.Length);
                }
            }
            else
            {
                request.TransType = "03";
                Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankInputbox_form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号" + "_" + 6 + "/");
                Km_UnionRetMemoBankInputbox_form.ShowDialog();
                OldPostrace = Km_UnionRetMemoBankInputbox_form.OrgSerialNo;
                if (OldPostrace == "")
                {
                    _auo_param.msg = "取消银联卡撤销操作";
                    return -1;
                }
                request.OldPostrace = new string('0', 6 - OldPostrace.Length) + OldPostrace;
            }

            // Set after both branches, so QR refunds and card returns carry the same 12-digit
            // amount. The rounding and overflow behaviour are as in UnionPay_Recall.
            int SaleMoney = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
            request.TransAmount = SaleMoney.ToString("000000000000");
            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            try
            {
                Km_Log.WriteLog("g6.uf_return传入参数：transtype=" + request.TransType + ",transamount=" + request.TransAmount + ",OutTradeNo=" + request.OutTradeNo + ",OldPostrace=" + request.OldPostrace + ",MchtRefundNo=" + request.MchtRefundNo + ",cashPcNum=" + request.CashPcNum + ",cashierNum=" + request.CashierNum + ",ItpOrderId=" + request.ItpOrderId, "");

                val = MisPosInterface(ref request, ref response);
                if (response.RspCode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                    _auo_param.msg = "退货失败" + response.RspMessage;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + val + "]");
            }
            catch (System.Exception e)
            {
                string ex_msg = "UnionPay_Return 返回退货数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            string sFileName = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(sFileName))
            {
                Km_Log.WriteLog("打印文件" + sFileName + "不存在!");
            }
            _auo_param.PrintFile = sFileName;
            _auo_param.msg = "退货成功!";
            return 1;
        }

        /// <summary>
        /// Unlike the other methods, Sale checks the native return value. A result of 0 means
        /// RspCode decides. Any other result is a failure, except that a QR sale first tries a
        /// status query and a cashier confirmation.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int val;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            string sPayname = "";
            string sTranstype = "";

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_UnionPayway_form = new Km_UnionPayway(_auo_param);
                Km_UnionPayway_form.ShowDialog();
                sPayname = Km_UnionPayway_form.Returns;
            }

            // The info dialog is opened with "W" here, while Recall and Return use "W1". An empty
            // reply cancels before any native call is made.
            if (sPayname == "微信支付宝(F2)")
            {
                request.TransType = "F0";
                Km_UnionPaywayInfo Km_UnionPaywayInfo_form = new Km_UnionPaywayInfo("W");
                Km_UnionPaywayInfo_form.ShowDialog();
                sTranstype = Km_UnionPaywayInfo_form.Returns;
                if (sTranstype == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
                request.QrCode = sTranstype;
            }
            else
            {
                request.TransType = "01";
            }

            int SaleMoney = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
            request.TransAmount = SaleMoney.ToString("000000000000");
            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;

            // The order number is right-padded with '0' characters rather than spaces, to 32; a
            // 20-character number gets twelve trailing zeros. The follow-up query reuses this
            // padded value, so both calls name the same order.
            sTranstype = NewPayOrderNo(0);
            request.OutTradeNo = sTranstype + new string('0', 32 - sTranstype.Length);

            try
            {
                Km_Log.WriteLog("UnionPay", "g6.uf_sale传入参数：transtype=" + request.TransType + ",transamount=" + request.TransAmount + ",OutTradeNo=" + request.OutTradeNo + ",cashPcNum=" + request.CashPcNum + ",cashierNum=" + request.CashierNum, null);

                val = MisPosInterface(ref request, ref response);
                if (val == 0)
                {
                    if (response.RspCode != "00")
                    {
                        Km_Log.WriteLog("消费失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                        _auo_param.msg = "消费失败" + response.RspMessage;
                        return -1;
                    }
                    Km_Log.WriteLog("消费成功!---[" + val + "]");
                }
                else
                {
                    // Only the QR path tries to recover. A card sale with a non-zero return goes
                    // straight to failure.
                    if (sPayname == "微信支付宝(F2)")
                    {
                        #region 发查询
                        // Fresh records mean only the order, till and operator numbers from the
                        // sale are carried into the "F1" query.
                        InputStruct req_s = new InputStruct();
                        OutputStruct rep_s = new OutputStruct();
                        req_s.OutTradeNo = request.OutTradeNo;
                        req_s.TransType = "F1";
                        req_s.CashPcNum = request.CashPcNum;
                        req_s.CashierNum = request.CashierNum;
                        Km_Log.WriteLog("g6.search_sale传入参数：transtype=" + req_s.TransType + ",outtradeno=" + req_s.OutTradeNo + ",cashPcNum=" + req_s.CashPcNum + ",cashierNum=" + req_s.CashierNum, "");

                        val = MisPosInterface(ref req_s, ref rep_s);
                        // Both the return value and RspCode must show success. If either does not,
                        // control falls through to the failure below, and msg is built from the
                        // original sale response, not the query response.
                        if (val == 0 && rep_s.RspCode == "00")
                        {
                            Km_Log.WriteLog("g6.search_sale返回参数：rspcode=" + rep_s.RspCode + ",rspmsg=" + rep_s.RspMessage + ",ItpOrderId=" + rep_s.ItpOrderId, "");

                            // The cashier decides the outcome, shown the order number the query
                            // returned. On confirmation, CardNo becomes "人工确认" plus the form's
                            // Union_OrderNo and the method returns 1 early, so PrintFile is not
                            // set on this path.
                            FrmEndOrderByCasher frm = new FrmEndOrderByCasher("请人工确认交易结果！");
                            frm.Union_RetOrderNo = rep_s.ItpOrderId;
                            frm.ShowDialog();
                            if (frm.Union_Result)
                            {
                                Km_Log.WriteLog("交易成功（人工确认）！");
                                _auo_param.msg = "交易成功（人工确认）";
                                _auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                                return 1;
                            }
                            else
                            {
                                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                                return -1;
                            }
                        }
                        #endregion
                    }
                    Km_Log.WriteLog("消费失败：返回值[" + val + "]");
                    // RspMessage comes from the first call's response, which may be empty when the
                    // native call failed.
                    _auo_param.msg = "消费失败" + response.RspMessage;
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                string ex_msg = "UnionPay_Sale 返回消费数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            // Reached only when val is 0 and RspCode is "00". As in the other methods, a missing
            // file is logged but not treated as failure.
            string sFileName = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(sFileName))
            {
                Km_Log.WriteLog("打印文件" + sFileName + "不存在!");
            }
            _auo_param.PrintFile = sFileName;
            _auo_param.msg = "消费成功!";
            return 1;
        }

        /// <summary>
        /// Sends TransType "52" with only the till and operator numbers. The request is logged
        /// before the try, and success points PrintFile at the receipt file.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long val;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.TransType = "52";
            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;

            Km_Log.WriteLog("g6.uf_settle传入参数：transtype=" + request.TransType + ",transamount=" + request.TransAmount + ",cashPcNum=" + request.CashPcNum + ",cashierNum=" + request.CashierNum, "");
            try
            {
                val = MisPosInterface(ref request, ref response);
                if (response.RspCode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                    _auo_param.msg = "结算失败" + response.RspMessage;
                    return -1;
                }
                Km_Log.WriteLog("结算成功!---[" + val + "]");
            }
            catch (System.Exception e)
            {
                string ex_msg = "UnionPay_Settle 返回结算数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            string sFileName = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(sFileName))
            {
                Km_Log.WriteLog("打印文件" + sFileName + "不存在!");
            }
            _auo_param.PrintFile = sFileName;
            _auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// Sends TransType "51". Like Balance, success sets only msg and attaches no print file.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long val;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.TransType = "51";
            request.CashPcNum = new string('0', 15 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.CashierNum = new string('0', 15 - _auo_param.OperNo.Length) + _auo_param.OperNo;

            Km_Log.WriteLog("g6.uf_signin传入参数：transtype=" + request.TransType + ",cashPcNum=" + request.CashPcNum + ",cashierNum=" + request.CashierNum, "");
            try
            {
                val = MisPosInterface(ref request, ref response);
                if (response.RspCode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.RspCode + "],描述" + response.RspMessage + "!---[" + val + "]");
                    _auo_param.msg = "签到失败" + response.RspMessage;
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + val + "]");
            }
            catch (System.Exception e)
            {
                string ex_msg = "UnionPay_Signin 返回签到数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ex_msg, null);
                _auo_param.msg = "提示:" + ex_msg;
                return -1;
            }
            _auo_param.msg = "签到成功!";
            return 1;
        }
    }
}

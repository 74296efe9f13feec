/*
 * Drives a bank-card POS terminal through one native call, BankTrans, for sign-in, balance query,
 * sale, void, refund and settlement. Each call returns 1 on success or -1 on failure, and leaves a
 * text for the user in the shared parameter object's msg. Every operation takes the same path:
 * keep the parameter object, confirm the DLL file exists, and build a fixed-width request of 2227
 * characters from cashier number, operator number and amount. It then logs the request, calls
 * BankTrans, logs the reply and checks the response code at offset 6. Sale, void and refund also
 * ask the user through dialogs for payment kind or original transaction data, generate a serial
 * number, and read card number and payment mode from the reply; when writeflow is "1" they pass
 * these on to UfBankPayflow. The three classes at the end only hold named string fields of
 * payment, query and cancel results.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each public override first replaces _auo_param with its argument, so the field always refers
    /// to the object of the latest call on this instance.
    /// </summary>
    public class Km_UnionPayhzr : Km_UnionPayClass
    {
        /// <summary>
        /// The text holds a label, then '*' and this class's name.
        /// </summary>
        public static string UnionType = "HZR:华智融MIS-POS接口*Km_UnionPayhzr";
        /// <summary>
        /// With CharSet.Ansi both StringBuilder arguments are marshalled as ANSI character buffers:
        /// the native side reads the request from the first and writes its reply into the second,
        /// whose usable size is that StringBuilder's capacity. Callers treat only a return value of
        /// 0 as a completed call.
        /// </summary>
        [DllImport("SDYinShengDLL.DLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int BankTrans(StringBuilder inputData, StringBuilder outputData);
        /// <summary>
        /// Parameter object of the current call; results such as msg, CardNo and PrintFile are
        /// written into it, so the caller reads them after the method returns.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Static, so it is built from the working directory once, when the class is first used; a
        /// later change of directory does not move it.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Public and static: while it holds anything other than "1", sale, void and refund skip
        /// UfBankPayflow for every instance.
        /// </summary>
        public static string writeflow = "1";
        private Km_IniFile Ini = new Km_IniFile(IniFileStr);
        /// <summary>
        /// The receipt file is only checked for existence here, and its path is handed back through
        /// PrintFile; its contents are never read in this class.
        /// </summary>
        private string printfile = Environment.CurrentDirectory + "\\print.txt";

        /// <summary>
        /// Sign-in succeeds only when BankTrans returns 0 and the reply's response code is "00".
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            if (!CheckDocument(out ErrMsg))
            {
                _auo_param.msg = ErrMsg;
                return -1;
            }
            string errStr;
            // Right-pads the cashier number with '0' to 9 characters, e.g. "12" becomes
            // "120000000". A number longer than 9 makes new string throw, and because this runs
            // before the try, the exception reaches the caller. The operator number below is
            // padded the same way to 6.
            string CashNoStr = _auo_param.CashNo + new string('0', 9 - _auo_param.CashNo.Length);
            string OperNoStr = _auo_param.OperNo + new string('0', 6 - _auo_param.OperNo.Length);
            // Amount in cents as twelve digits with leading zeros: 12.34 becomes 1234 and then
            // "000000001234".
            int MonHzrey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string Money = MonHzrey.ToString("000000000000");
            // Layout: 6-character transaction code, 23 spaces, cashier 9, operator 6, amount 12,
            // then 12 spaces where sale requests put the serial number. After that come the flag
            // N, 2155 spaces and "000", 2227 characters in all; every request built in this class
            // has this same total length.
            StringBuilder Sendstr = new StringBuilder("C09401" + new string(' ', 23) + CashNoStr + OperNoStr + Money + new string(' ', 12) + "N" + new string(' ', 2155) + "000");
            // Capacity 2048 is the buffer size the native side may fill with its reply.
            StringBuilder Recvstr = new StringBuilder(2048);
            try
            {
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Signin 传入参数：" + Sendstr.ToString(), null);
                int ret = BankTrans(Sendstr, Recvstr);
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Signin 传出参数：" + Recvstr.ToString(), null);
                // A nonzero return is reported as failure without reading the reply at all.
                if (ret == 0)
                {
                    // Reply offsets used throughout: characters 6–7 are the response code and 8–57
                    // the description. A reply shorter than 58 characters makes Substring throw,
                    // which the catch below turns into an error message.
                    Km_Log.WriteLog("UnionPay", "响应码：" + Recvstr.ToString().Substring(6, 2) + "；描述信息：" + Recvstr.ToString().Substring(8, 50), null);
                    if (Recvstr.ToString().Substring(6, 2) == "00")//正常返回
                    {
                        // PrintFile is set only when print.txt exists; otherwise it keeps whatever
                        // value it already had.
                        if (File.Exists(printfile))
                        {
                            _auo_param.PrintFile = printfile;
                        }
                        _auo_param.msg = "签到完成!";
                        return 1;
                    }

                    Km_Log.WriteLog("UnionPay", "签到失败!", null);
                    _auo_param.msg = "签到失败!" + Recvstr.ToString().Substring(6, 2) + " 描述：" + Recvstr.ToString().Substring(8, 50);
                    return -1;
                }

                _auo_param.msg = "签到失败!";
                return -1;

            }
            catch (Exception ex)
            {
                // Any exception from the native call or from parsing the reply, such as a reply
                // too short for Substring, ends here with -1 and the exception text in msg.
                errStr = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errStr, null);
                _auo_param.msg = "提示:" + errStr;
                return -1;
            }
        }

        /// <summary>
        /// Same flow as sign-in with a different transaction code; success fills only msg and
        /// possibly PrintFile.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            if (!CheckDocument(out ErrMsg))
            {
                _auo_param.msg = ErrMsg;
                return -1;
            }
            string errStr;
            string CashNoStr = _auo_param.CashNo + new string('0', 9 - _auo_param.CashNo.Length);
            string OperNoStr = _auo_param.OperNo + new string('0', 6 - _auo_param.OperNo.Length);
            int MonHzrey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string Money = MonHzrey.ToString("000000000000");
            StringBuilder Sendstr = new StringBuilder("B08001" + new string(' ', 23) + CashNoStr + OperNoStr + Money + new string(' ', 12) + "N" + new string(' ', 2155) + "000");
            StringBuilder Recvstr = new StringBuilder(2048);
            try
            {
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Balance 传入参数：" + Sendstr.ToString(), null);
                int ret = BankTrans(Sendstr, Recvstr);
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Balance 传出参数：" + Recvstr.ToString(), null);
                if (ret == 0)
                {
                    Km_Log.WriteLog("UnionPay", "响应码：" + Recvstr.ToString().Substring(6, 2) + "；描述信息：" + Recvstr.ToString().Substring(8, 50), null);
                    
                    if (Recvstr.ToString().Substring(6, 2) == "00")//正常返回
                    {
                        if (File.Exists(printfile))
                        {
                            _auo_param.PrintFile = printfile;
                        }
                        _auo_param.msg = "查询余额完成!";
                        return 1;
                    }

                    Km_Log.WriteLog("UnionPay", "查询余额失败!", null);
                    _auo_param.msg = "查询余额失败!" + Recvstr.ToString().Substring(6, 2) + " 描述：" + Recvstr.ToString().Substring(8, 50);
                    return -1;
                }
                _auo_param.msg = "查询余额失败!";
                return -1;

            }
            catch (Exception ex)
            {
                errStr = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errStr, null);
                _auo_param.msg = "提示:" + errStr;
                return -1;
            }
        }

        /// <summary>
        /// Card or QR sale. Optional dialogs choose the payment kind, then a request with serial
        /// number and scan data is sent. On response "00" the card number and payment mode are read
        /// from the reply and the sale is passed to UfBankPayflow.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            if (!CheckDocument(out ErrMsg))
            {
                _auo_param.msg = ErrMsg;
                return -1;
            }
            string scaninfo = "";
            // Transaction type 30 by default; it becomes 32 only when the QR option is chosen.
            string payType = "30";

            string isMobilepay = "";
            // int.Parse throws on a non-numeric MobilePay, outside the try. Values below 2 skip
            // the dialog, leaving isMobilepay empty so the card path is used.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // The dialog gets the parameter object; its Returns text is the chosen payment
                // kind, and empty means the user cancelled.
                Km_UnionPayway Ifrm = new Km_UnionPayway(_auo_param);
                Ifrm.ShowDialog();
                isMobilepay = Ifrm.Returns;
                if (string.IsNullOrEmpty(isMobilepay))
                {
                    _auo_param.msg = "取消银联消费交易操作";
                    return -1;
                }
            }
            string scantype = "";
            // Compared against the exact text the dialog returns; any other non-empty choice stays
            // on type 30 with blank scan data.
            if (isMobilepay == "银联二维码(F2)")
            {//这里得到的是二维码数据
                // Returns here carries the scanned code data that fills the scan field of the
                // request.
                Km_UnionPaywayInfo Infofrm = new Km_UnionPaywayInfo("N");
                Infofrm.ShowDialog();
                scantype = Infofrm.Returns;
                if (Infofrm.Returns == "")
                {
                    _auo_param.msg = "取消银联消费交易操作";
                    return -1;
                }
                payType = "32";
            }
            // Scan data right-padded with spaces to 50; on the card path it is 50 spaces. More
            // than 50 characters makes new string throw before the try.
            scaninfo = scantype + new string(' ', 50 - scantype.Length);
            string CashNoStr, OperNoStr, SerialNo, Money;
            StringBuilder Sendstr;
            StringBuilder Recvstr;
            //生成流水号
            int tmpRan = CreateRandom();
             SerialNo = tmpRan.ToString();
             CashNoStr = _auo_param.CashNo + new string('0', 9 - _auo_param.CashNo.Length);
             OperNoStr = _auo_param.OperNo + new string('0', 6 - _auo_param.OperNo.Length);
             int tmppricey = Convert.ToInt32(_auo_param.SaleMoney * 100);
             Money = tmppricey.ToString("000000000000"); //消费金额
            // Serial number is 12 digits: the random value left-padded with '0' to 6, then the
            // current time as HHmmss; e.g. 42 at 14:05:09 gives "000042140509".
            SerialNo = new string('0', 6 - SerialNo.Length) + SerialNo + DateTime.Now.ToString("HHmmss");
            // Transaction code is "A0" + type + "01". After the flag N come 57 spaces, the
            // 50-character scan field, 2048 spaces and "000", still 2227 characters.
            Sendstr = new StringBuilder("A0" + payType + "01" + new string(' ', 23) + CashNoStr + OperNoStr + Money + SerialNo + "N" + new string(' ', 57) + scaninfo + new string(' ', 2048) + "000");
            Recvstr = new StringBuilder(2048);
             try
            {
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Sale 传入参数：" + Sendstr.ToString(), null);
                int ret = BankTrans(Sendstr, Recvstr);
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Sale 传出参数：" + Recvstr.ToString(), null);
                if (ret == 0)
                {
                    Km_Log.WriteLog("UnionPay", "响应码：" + Recvstr.ToString().Substring(6, 2) + "；描述信息：" + Recvstr.ToString().Substring(8, 50), null);
                    if (Recvstr.ToString().Substring(6, 2) == "00")
                    {
                        // Card number is read from characters 117–135 only when the reply is
                        // longer than 136. Otherwise it is set to "" so no value from an earlier
                        // call remains.
                        if (Recvstr.ToString().Length > 136)
                        {
                            _auo_param.CardNo = Recvstr.ToString().Substring(117, 19);
                        }
                        else
                        {
                            _auo_param.CardNo = "";
                        }
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败!", null);
                        // The failure message carries the two-character response code and the
                        // 50-character description from the reply.
                        _auo_param.msg = "消费失败!" + Recvstr.ToString().Substring(6, 2) + " 描述：" + Recvstr.ToString().Substring(8, 50);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errStr = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errStr, null);
                _auo_param.msg = "提示:" + errStr;
                return -1;
            }

            string payflow;
            payflow ="1";
            string paymode;
            // Characters 4–5 of the reply are taken as the payment mode and passed on with payflow
            // "1"; void and refund pass "2" instead.
            paymode = Recvstr.ToString().Substring(4, 2);
            Km_Log.WriteLog("消费返回付款方式：" + paymode, "", null);
            Km_Log.WriteLog("消费返回卡号：" + _auo_param.CardNo, "", null);
            if (writeflow == "1")
            {
                UfBankPayflow(payflow, paymode, _auo_param);
            }
            if (File.Exists(printfile))
            {
                _auo_param.PrintFile = printfile;
            }
            _auo_param.msg = "消费完成!";
            return 1;
        }

        /// <summary>
        /// Void of an earlier transaction: a dialog collects the original serial number, which goes
        /// into the request right after the flag.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            if (!CheckDocument(out ErrMsg))
            {
                _auo_param.msg = ErrMsg;
                return -1;
            }
            // RetType tells the shared dialog which operation it serves, and is cleared as soon as
            // the dialog closes.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(auo_param);
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the user cancelled the dialog.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // Original serial left-padded with '0' to 6 characters, e.g. "123" becomes "000123";
            // more than 6 characters makes new string throw.
            string OrgSerialNo = new string('0', 6 - frm.OrgSerialNo.Length) + frm.OrgSerialNo;

            string CashNoStr, OperNoStr, SerialNo, Money;
            StringBuilder Sendstr;
            StringBuilder Recvstr;
            //生成流水号
            int tmpRan = CreateRandom();
             SerialNo = tmpRan.ToString();
            CashNoStr = _auo_param.CashNo + new string('0', 9 - _auo_param.CashNo.Length);
            OperNoStr = _auo_param.OperNo + new string('0', 6 - _auo_param.OperNo.Length);
            int tmppricey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            Money = tmppricey.ToString("000000000000");
            SerialNo = new string('0', 6 - SerialNo.Length) + SerialNo + DateTime.Now.ToString("HHmmss");

            // Request A04001: the 6-character original serial follows N, and 2149 spaces keep the
            // total at 2227 characters.
            Sendstr = new StringBuilder("A04001" + new string(' ', 23) + CashNoStr + OperNoStr + Money + SerialNo + "N" + OrgSerialNo + new string(' ', 2149) + "000");                
            Recvstr = new StringBuilder(2048);
            try
            {
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Recall 传入参数：" + Sendstr.ToString(), null);
                int ret = BankTrans(Sendstr, Recvstr);
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Recall 传出参数：" + Recvstr.ToString(), null);
                if (ret == 0)
                {
                    Km_Log.WriteLog("UnionPay", "响应码：" + Recvstr.ToString().Substring(6, 2) + "；描述信息：" + Recvstr.ToString().Substring(8, 50), null);
                    if (Recvstr.ToString().Substring(6, 2) == "00")
                    {
                        if (Recvstr.ToString().Length > 136)
                        {
                            _auo_param.CardNo = Recvstr.ToString().Substring(117, 19);
                        }
                        else
                        {
                            _auo_param.CardNo = "";
                        }
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤销失败!", null);
                        _auo_param.msg = "撤销失败!" + Recvstr.ToString().Substring(6, 2) + " 描述：" + Recvstr.ToString().Substring(8, 50);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errStr = "UnionPay_Recall 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errStr, null);
                _auo_param.msg = "提示:" + errStr;
                return -1;
            }

            string payflow;
            payflow = "2";
            string paymode;
            paymode = Recvstr.ToString().Substring(4, 2);
            Km_Log.WriteLog("撤销返回付款方式：" + paymode, "", null);
            Km_Log.WriteLog("撤销返回卡号：" + _auo_param.CardNo, "", null);
            if (writeflow == "1")
            {
                UfBankPayflow(payflow, paymode, _auo_param);
            }
            if (File.Exists(printfile))
            {
                _auo_param.PrintFile = printfile;
            }
            _auo_param.msg = "撤销完成!";
            return 1;

        }

        /// <summary>
        /// Refund. The card path asks for the original serial and authorization number, the QR path
        /// for a 12-character reference; type 50 or 52 goes into the transaction code.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            if (!CheckDocument(out ErrMsg))
            {
                _auo_param.msg = ErrMsg;
                return -1;
            }
            string payType = "50";
            string isMobilepay = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Ifrm = new Km_UnionPayway(_auo_param);
                Ifrm.ShowDialog();
                isMobilepay = Ifrm.Returns;
                if (string.IsNullOrEmpty(isMobilepay))
                {
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }
            }
            string OrgSerialNo = "", OrgAuthId = "", refno = "", OrgSerialNoStr = "";
            // A QR refund supplies only the reference, so the original serial field later becomes
            // twelve zeros in the padding below.
            if (isMobilepay == "银联二维码(F2)")
            {
                _auo_param.RetType = "退货交易";
                Km_UnionRetMemoBankForm_new frm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "12位原授权号_12");
                frm_new.ShowDialog();
                if (frm_new.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联扫码退货操作";
                    return -1;
                }
                payType = "52";
                // The dialog's OrgSerialNo value is used here as the reference field, not as the
                // original serial.
                refno = frm_new.OrgSerialNo;
            }
            else
            {
                _auo_param.RetType = "退货交易";
                Km_UnionRetMemoBankForm frm = new Km_UnionRetMemoBankForm(auo_param);
                frm.ShowDialog();
                if (frm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }
                
                OrgSerialNo = frm.OrgSerialNo ?? "";
                OrgAuthId = frm.OrgAuthId ?? "";
                // Original serial is trimmed and left-padded with '0' to 12, e.g. " 123 " becomes
                // "000000000123".
                OrgSerialNoStr = new string('0', 12 - OrgSerialNo.Trim().Length) + OrgSerialNo.Trim();
            }
            // Fixed widths for the refund fields: the reference is right-padded with spaces to 12,
            // the authorization number with spaces to 8, and the original serial with '0' to 12.
            // So on the card path the reference is 12 spaces, and on the QR path the serial is
            // "000000000000". Any value longer than its width makes new string throw before the
            // try.
            refno += new string(' ', 12 - refno.Length);
            OrgAuthId += new string(' ', 8 - OrgAuthId.Length);
            OrgSerialNoStr += new string('0', 12 - OrgSerialNoStr.Length);
            string CashNoStr, OperNoStr, SerialNo, Money;
            StringBuilder Sendstr;
            StringBuilder Recvstr;
            //生成流水号
            int tmpRan = CreateRandom();
             SerialNo = tmpRan.ToString();
            CashNoStr = _auo_param.CashNo + new string('0', 9 - _auo_param.CashNo.Length);
            OperNoStr = _auo_param.OperNo + new string('0', 6 - _auo_param.OperNo.Length);
            int tmppricey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            Money = tmppricey.ToString("000000000000");
            SerialNo = new string('0', 6 - SerialNo.Length) + SerialNo + DateTime.Now.ToString("HHmmss");

            // After N come 6 spaces, original serial 12, reference 12, authorization 8 and 2117
            // spaces, keeping the total at 2227 characters.
            Sendstr = new StringBuilder("A0" + payType + "01" + new string(' ', 23) + CashNoStr + OperNoStr + Money + SerialNo + "N" + new string(' ', 6) + OrgSerialNoStr + refno + OrgAuthId + new string(' ', 2117) + "000");
            Recvstr = new StringBuilder(2048);
            try
            {
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Return 传入参数：" + Sendstr.ToString(), null);
                int ret = BankTrans(Sendstr, Recvstr);
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Return 传出参数：" + Recvstr.ToString(), null);
                if (ret == 0)
                {
                    Km_Log.WriteLog("UnionPay", "响应码：" + Recvstr.ToString().Substring(6, 2) + "；描述信息：" + Recvstr.ToString().Substring(8, 50), null);
                    if (Recvstr.ToString().Substring(6, 2) == "00")
                    {
                        if (Recvstr.ToString().Length > 136)
                        {
                            _auo_param.CardNo = Recvstr.ToString().Substring(117, 19);
                        }
                        else
                        {
                            _auo_param.CardNo = "";
                        }
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败!", null);
                        _auo_param.msg = "退货失败!" + Recvstr.ToString().Substring(6, 2) + " 描述：" + Recvstr.ToString().Substring(8, 50);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errStr = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errStr, null);
                _auo_param.msg = "提示:" + errStr;
                return -1;
            }

            string payflow;
            payflow ="2";
            string paymode;
            paymode = Recvstr.ToString().Substring(4, 2);
            Km_Log.WriteLog("退货返回付款方式：" + paymode, "", null);
            Km_Log.WriteLog("退货返回卡号：" + _auo_param.CardNo, "", null);
            if (writeflow == "1")
            {
                UfBankPayflow(payflow, paymode, _auo_param);
            }
            if (File.Exists(printfile))
            {
                _auo_param.PrintFile = printfile;
            }
            _auo_param.msg = "退货完成!";
            return 1;
        }

        /// <summary>
        /// Settlement with code C09201. It also reads the card number field when the reply is long
        /// enough, then logs completion before returning 1.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            if (!CheckDocument(out ErrMsg))
            {
                _auo_param.msg = ErrMsg;
                return -1;
            }
            string CashNoStr = _auo_param.CashNo + new string('0', 9 - _auo_param.CashNo.Length);
            string OperNoStr = _auo_param.OperNo + new string('0', 6 - _auo_param.OperNo.Length);
            int MonHzrey = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string Money = MonHzrey.ToString("000000000000");
            StringBuilder Sendstr = new StringBuilder("C09201" + new string(' ', 23) + CashNoStr + OperNoStr + Money + new string(' ', 12) + "N" + new string(' ', 2155) + "000");
            StringBuilder Recvstr = new StringBuilder(2048);
            try
            {
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Settle 传入参数：" + Sendstr.ToString(), null);
                int ret = BankTrans(Sendstr, Recvstr);
                Km_Log.WriteLog("UnionPay", "HZR.UnionPay_Settle 传出参数：" + Recvstr.ToString(), null);
                if (ret == 0)
                {
                    Km_Log.WriteLog("UnionPay", "响应码：" + Recvstr.ToString().Substring(6, 2) + "；描述信息：" + Recvstr.ToString().Substring(8, 50), null);
                    
                    if (Recvstr.ToString().Substring(6, 2) == "00")
                    {
                        if (Recvstr.ToString().Length > 136)
                        {
                            _auo_param.CardNo = Recvstr.ToString().Substring(117, 19);
                        }
                        else
                        {
                            _auo_param.CardNo = "";
                        }
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败!", null);
                        _auo_param.msg = "结算失败!" + Recvstr.ToString().Substring(6, 2) + " 描述：" + Recvstr.ToString().Substring(8, 50);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errStr = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errStr, null);
                _auo_param.msg = "提示:" + errStr;
                return -1;
            }
            if (File.Exists(printfile))
            {
                _auo_param.PrintFile = printfile;
            }
            Km_Log.WriteLog("UnionPay", "结算完成!", null);
            _auo_param.msg = "结算完成!";
            return 1;
        }


        /// <summary>
        /// File.Exists with a relative name resolves against the current working directory, so only
        /// that directory is checked for the library file.
        /// </summary>
        private bool CheckDocument(out string ErrMsg)
        {
            ErrMsg = "";
            if (!File.Exists("SDYinShengDLL.dll"))
            {
                ErrMsg = "缺少银联支持动态库文件：SDYinShengDLL.dll";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so the value lies from 1 to 9998: at most four
        /// digits, which the callers pad to six. A new Random is created on every call.
        /// </summary>
        private int CreateRandom()
        {
            Random random = new Random();
            int s;
            s = random.Next(1, 9999);
            return s;
        }
    }

    /// <summary>
    /// Holds a payment result as strings, one property per field name; nothing here converts or
    /// checks the values.
    /// </summary>
    public class JHPayReslutInfo
    {
        public string RESULT { get; set; }  //通讯结果，只有返回00时，才能获取到下面的相关信息
        public string ORDERID { get; set; } //订单号
        public string AMOUNT { get; set; }  //支付金额，单位分
        public string QRCODETYPE { get; set; } //获取当前二维码类型：  //alipay:支付宝NoPassword:免密支付,alipay:支付宝,wxpay:微信支付
        public string WAITTIME { get; set; } //本次需要等待结果返回的时间，单位秒
        public string TRACEID { get; set; } //终端流水号
        public string OPENID { get; set; } //微信支付或支付宝支付的 openid
        public string SUB_OPENID { get; set; } // 子商户号对应的支付用户唯一标识, 23 位
        public string PAID_AMOUNT { get; set; } //订单实际交易金额,汇款金额，已折扣
        public string RECEIPT_AMOUNT { get; set; } //平台优惠折扣金额,单位为“分”,整型字符串
        public string COUPONARRAY { get; set; } //优惠券明细, 如果有优惠券则返回该字段, 微信返回的格式形如”{wxpay:[{desc:"本地优惠",amount:"5"}]“,AliPay 返回形如”{alipay:[{desc:"本地优惠",amount:"5"}]}“
        public string PAYMENT_DETAILS { get; set; }//支付宝交易支付使用的资金列表, 00为微信优惠， 07为支付宝优惠
        public string COUPONAMOUNT_WX { get; set; }//利润卡优惠*100，单位分
        public string promotion_detail { get; set; }//支付宝返回的商家优惠详情
        public string ERRCODE { get; set; }//原因：支付失败原因，错误代码
        public string ERRMSG { get; set; }
        public string SIGN { get; set; }//验证签名
    }
    /// <summary>
    /// Smaller result holder for a status query, with every field kept as a string.
    /// </summary>
    public class JHSearchReslutInfo
    {
        public string RESULT { get; set; }  //通讯结果，只有返回00时，才能获取到下面的相关信息
        public string ORDERID { get; set; } //订单号
        public string AMOUNT { get; set; }  //支付金额，单位分
        public string WAITTIME { get; set; } //本次需要等待结果返回的时间，单位秒
        public string ERRCODE { get; set; }//原因：支付失败原因，错误代码
        public string ERRMSG { get; set; }//支付状态(如果ERRCODE对应的值为00且ERRMSG对应值为Success代表支付成功)
        public string SIGN { get; set; }//验证签名
    }
    /// <summary>
    /// Result holder for a cancel; RECALL carries one of the outcome words listed beneath it.
    /// </summary>
    public class JHCancleReslutInfo
    {
        public string RESULT { get; set; }  //通讯结果，只有返回00时，才能获取到下面的相关信息
        public string ORDERID { get; set; } //订单号
        public string RECALL { get; set; } //撤销结果
       // PLEASECHANGEQUERY：业务逻辑错误，订单已支付；PLEASERETRY：网络超时，请重试本次退款； RECALL_SUCCESS：撤销成功；INPUT_ERROR：输入错误；FAIL：其他撤销错误
        public string ERRCODE { get; set; }//原因：支付失败原因，错误代码
        public string ERRMSG { get; set; }//支付状态(如果ERRCODE对应的值为00且ERRMSG对应值为Success代表支付成功)
        public string SIGN { get; set; }//验证签名
    }
}

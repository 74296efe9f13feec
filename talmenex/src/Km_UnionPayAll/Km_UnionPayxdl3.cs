/*
 * Runs point-of-sale card and QR-code payment operations (balance, void, reprint, refund, sale,
 * sign-in and settlement) through two native libraries. Each operation first shows a channel
 * dialog when MobilePay is 2 or more. It then either builds a fixed-width QR request for
 * ScanQRcodePay or a card request for POSP_Chang. Every public method stores the caller's
 * Km_UnionPayParm in _auo_param, reports its outcome through msg and returns 1 or -1. Success is
 * judged from the reply text, never from the native return code, which is only logged. Several QR
 * paths also pass back the path of a toprint.txt file through PrintFile when that file exists.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

using System.Runtime.InteropServices;

using System.Net.Sockets;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations for this terminal. The methods share no state
    /// besides _auo_param, so each can be called on its own, in any order.
    /// </summary>
    public class Km_UnionPayxdl3 : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor string with colon- and asterisk-separated parts; its last part is this
        /// class's own name.
        /// </summary>
        public static string UnionType = "XDL3:新大陆软POS_V0.06*Km_UnionPayxdl3";
        /// <summary>
        /// Reassigned at the start of every public method, so it always holds the current call's
        /// parameter object. Results are written onto it through msg, CardNo and PrintFile.
        /// </summary>
        Km_UnionPayParm _auo_param;

        #region 动态连接程序DLL声明
        /// <summary>
        /// Card-side entry point, called with ANSI strings and stdcall. Every call in this class
        /// passes an empty command and puts the whole request in pszInData. The reply is written
        /// into the StringBuilder, whose capacity of 500 is chosen by each caller.
        /// </summary>
        [DllImport("PortComm.dll", EntryPoint = "POSP_Chang", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int POSP_Chang(
            string pszCmd,		//原子交易指令
            string pszInData,	//输入数据串
            StringBuilder pszOutData
            );

        /// <summary>
        /// QR-code entry point. The request goes in strin and the reply comes back in strout, whose
        /// first two characters hold the result code.
        /// </summary>
        [DllImport("rcbpay.dll", EntryPoint = "ScanQRcodePay", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ScanQRcodePay(
            string strin,		//原子交易指令
            StringBuilder strout
            );

        #endregion

        #region 余额查询
        /// <summary>
        /// Supported only for the QR channel. With any other dialog choice, or when MobilePay is
        /// below 2 so no dialog is shown and sMobilePay stays empty, it sets a not-supported msg
        /// and returns -1 without calling a library.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string SaleMoney;
            Int64 ret;

            String sMobilePay = "";
            String the_para = "";
            _auo_param = auo_param;

            // int.Parse runs outside the try block, so a non-numeric MobilePay throws to the
            // caller instead of producing -1.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                sMobilePay = a.Returns;
            }

            if (sMobilePay == "微信支付宝(F2)")
            {
                int mm;
                // Convert.ToInt32 rounds to the nearest integer rather than truncating. For
                // example, 0.57 * 100 is 56.99999999999999 as a double and rounds to 57, which is
                // then formatted as "000000000057".
                mm = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
                SaleMoney = mm.ToString("000000000000");
                // QR request layout: operator number padded to 10, a one-letter operation code
                // ("0" here), the 12-digit amount, 70 spaces and "000000", which is 99 characters.
                // An operator number longer than 10 makes the space count negative and throws, and
                // here that happens before the try block.
                the_para = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "0" + SaleMoney + new string(' ', 70) + "000000";
            }
            else
            {
                _auo_param.msg = "该接口暂不支持余额查询功能";
                return -1;
            }
            StringBuilder sb = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Balance 传入参数：" + the_para);
                // The native return value is only logged; success is decided from the reply text
                // below.
                ret = ScanQRcodePay(the_para, sb);
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Balance 返回值：" + sb);

                // A reply starting with "00" is success. A reply shorter than two characters makes
                // Substring throw, and the catch turns that into -1.
                if (sb.ToString().Substring(0, 2) != "00")
                {
                    // The failure description is the 64 characters after the result code. A
                    // failure reply shorter than 66 characters throws here instead, so msg then
                    // carries the exception text.
                    Km_Log.WriteLog("UnionPay", "查余失败,描述:" + sb.ToString().Substring(2, 64));
                    _auo_param.msg = "查余失败,描述:" + sb.ToString().Substring(2, 64);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "查余成功!---[" + ret.ToString() + "]");
                //显示余额信息
                _auo_param.msg = "查余成功";
                return 1;
            }
            catch (System.Exception E)
            {
                // Any exception from the native call or from reply slicing ends here, is logged,
                // and is returned as -1 with the exception message in msg.
                string mm = "UnionPay_Balance 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }

        #endregion

        #region 撤消

        /// <summary>
        /// Voids a sale. The QR path sends a fixed request with no reference to the original
        /// transaction. The card path asks for the original voucher and sends it to POSP_Chang.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string OrgSerialNo;
            String BusinessId = "";
            string Operationno = "";
            string Sale_Money;
            StringBuilder sb = new StringBuilder(500);
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                BusinessId = a.Returns;
            }
            try
            {
                // The QR void uses the letter "R", the same code and layout as the QR refund in
                // UnionPay_Return. For the same operator and amount, both send an identical
                // request.
                if (BusinessId == "微信支付宝(F2)")
                {
                    int dd;
                    dd = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
                    Sale_Money = dd.ToString("000000000000");
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "R" + Sale_Money + new string(' ', 70) + "000000";
                    //3、进接口认证撤销交易
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Recall 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Recall 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码撤销失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码撤销失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码撤销成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码撤销成功";
                    //校验打印文件是否存在，存在以免重打
                    string PrintFile = Environment.CurrentDirectory + "\\toprint.txt";
                    // PrintFile is only assigned when the file exists; otherwise whatever value it
                    // held before is kept.
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }

                // Card path. RetType is set only while the voucher form is open and is cleared
                // straight after, whatever the user chose.
                _auo_param = auo_param;
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new a1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证_6/");
                a1.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns from the form means the user cancelled, so nothing is sent.
                if (a1.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }

                OrgSerialNo = a1.OrgSerialNo;
                string serialno = DateTime.Now.ToString("yyMMddHHmmss");
                Sale_Money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // Card void layout: "04", the 12-digit amount, a 12-character yyMMddHHmmss serial,
                // the original serial as typed (not padded), and 323 spaces. A 6-character
                // original serial gives 355 characters, the same length as the card sale request.
                Operationno = "04" + Sale_Money + serialno + OrgSerialNo + new string(' ', 323);
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Recall 传入参数：" + Operationno);
                var ret = POSP_Chang("", Operationno, sb);
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Recall 返回值：" + sb);
                // Card replies carry their result code at characters 4 and 5, not at the start as
                // QR replies do.
                if (sb.ToString().Substring(4, 2) != "00")
                {
                    // The 30-character description at offset 159 goes only to the log; msg gets a
                    // fixed failure text. A reply shorter than 189 characters throws here and is
                    // reported by the catch.
                    Km_Log.WriteLog("UnionPay", "撤销失败,描述" + sb.ToString().Substring(159, 30) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "撤销失败!";
                    return -1;
                }
                // After this log, characters 41 to 60 of the reply are stored in CardNo.
                Km_Log.WriteLog("UnionPay", "撤销成功!---[" + ret.ToString() + "]");
                //写交易凭证
                _auo_param.CardNo = sb.ToString().Substring(41, 20);
                _auo_param.msg = "撤销成功";
                return 1;
            }
            catch (System.Exception E)
            {
                string mm = "UnionPay_Recall 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

        #region 重打印
        /// <summary>
        /// Only the QR channel sends anything, using the letter "T" with the fixed trailing
        /// "000000". Any other choice returns 1 with a not-supported message and calls no library.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string BusinessId = "";
            string Operationno = "";
            StringBuilder sb = new StringBuilder(500);
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                BusinessId = a.Returns;
            }
            try
            {
                if (BusinessId == "微信支付宝(F2)")
                {
                    string Sale_Money;
                    int dd;
                    dd = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
                    Sale_Money = dd.ToString("000000000000");
                    // Same 99-character QR layout as the other operations, with "T" as the
                    // operation letter.
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "T" + Sale_Money + new string(' ', 70) + "000000";
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Reprint 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Reprint 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码重打印失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码重打印失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码重打印成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码重打印成功";
                    //校验打印文件是否存在
                    string PrintFile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }

                // Reached when the channel is not QR, including when MobilePay is below 2 and no
                // dialog is shown.
                _auo_param.msg = "提示:暂不支持重打印功能！";
                return 1;
            }
            catch (System.Exception E)
            {
                string mm = "UnionPay_Reprint 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

        #region 重打印(任意)

        /// <summary>
        /// Unlike UnionPay_Reprint, the QR path first asks for the original voucher. It then sends
        /// that serial in the trailing field that the other QR requests fill with "000000".
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            string BusinessId = "";
            string Operationno = "";
            StringBuilder sb = new StringBuilder(500);
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                BusinessId = a.Returns;
            }

            try
            {
                if (BusinessId == "微信支付宝(F2)")
                {
                    // RetType is set only while the form is open and then cleared. An empty
                    // Returns cancels the operation with -1.
                    _auo_param.RetType = "重打印";
                    Km_UnionRetMemoBankForm_new a1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证_6/");
                    a1.ShowDialog();
                    _auo_param.RetType = "";
                    if (a1.Returns == "")
                    {
                        _auo_param.msg = "提示:取消银联重打印操作";
                        return -1;
                    }
                    string OrgSerialNo = a1.OrgSerialNo;

                    string Sale_Money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
                    // Uses the letter "P". OrgSerialNo is not padded, so the request is 99
                    // characters only when the serial is 6 characters long, like the "000000" it
                    // replaces.
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "P" + Sale_Money + new string(' ', 70) + OrgSerialNo;
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Reprint_Anyone 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Reprint_Anyone 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码重打印失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码重打印失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码重打印成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码重打印成功";
                    //校验打印文件是否存在
                    string PrintFile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }

                // Non-QR choices return 1 with a not-supported message, as in UnionPay_Reprint.
                _auo_param.msg = "提示:暂不支持重打印功能！";
                return 1;
            }
            catch (System.Exception E)
            {
                // The log and msg label names UnionPay_Reprint, so exceptions from both reprint
                // methods read the same.
                string mm = "UnionPay_Reprint 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

        #region 退货交易

        /// <summary>
        /// Refund entry point. A type dialog comes first: cancelling it returns -1, and choosing
        /// void hands the whole call to UnionPay_Recall. Only the remaining choice reaches the
        /// channel dialog and the refund requests.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string OrgSerialNo;
            string OrgAuthId;
            String BusinessId = "";
            string Operationno = "";
            string Sale_Money;
            StringBuilder sb = new StringBuilder(500);
            _auo_param = auo_param;
            Km_UnionRetTypeSelect dlgMemo = new Km_UnionRetTypeSelect();
            dlgMemo.ShowDialog();
            if (dlgMemo.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (dlgMemo.Returns == "撤消交易")
            {
                // UnionPay_Recall receives the same parameter object, shows its own channel
                // dialog, and its result is returned unchanged.
                return UnionPay_Recall(_auo_param);
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                BusinessId = a.Returns;
            }

            try
            {
                if (BusinessId == "微信支付宝(F2)")
                {
                    int dd;
                    dd = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
                    Sale_Money = dd.ToString("000000000000");
                    // Same "R" request as the QR void in UnionPay_Recall.
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "R" + Sale_Money + new string(' ', 70) + "000000";
                    //3、进接口认证撤销交易
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Return 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Return 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码退货失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码退货失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码退货成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码退货成功";
                    //校验打印文件是否存在，存在以免重打
                    string PrintFile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }

                _auo_param = auo_param;
                _auo_param.RetType = "退货";
                // The form's label string asks for two values, and they come back as OrgSerialNo
                // and OrgAuthId.
                Km_UnionRetMemoBankForm_new a1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_30/原交易日期_8/");
                a1.ShowDialog();
                _auo_param.RetType = "";
                if (a1.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }

                // PadRight(30) fixes the width of short reference numbers; a longer one is not
                // truncated and shifts every field after it.
                OrgSerialNo = a1.OrgSerialNo.PadRight(30);
                // OrgAuthId goes into the request unpadded. An 8-character value gives a total of
                // 355 characters, matching the other card requests.
                OrgAuthId = a1.OrgAuthId;
                string serialno = DateTime.Now.ToString("yyMMddHHmmss");
                Sale_Money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // Card refund layout: "05", a 12-digit amount, a 12-char serial, 6 spaces, the
                // original reference number padded to 30, the original date, then 285 spaces.
                Operationno = "05" + Sale_Money + serialno + new string(' ', 6) + OrgSerialNo + OrgAuthId + new string(' ', 285);
                string cmd = "";
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Return 传入参数：" + Operationno);
                var ret = POSP_Chang(cmd, Operationno, sb);
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Return 返回值：" + sb);
                // The result code is at characters 4 and 5, as in the other card replies.
                if (sb.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败,描述" + sb.ToString().Substring(159, 30) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "退货失败!";
                    return -1;
                }
                // On success, characters 41 to 60 of the reply become CardNo, as in the card void.
                Km_Log.WriteLog("UnionPay", "退货成功!---[" + ret.ToString() + "]");
                //写交易凭证
                _auo_param.CardNo = sb.ToString().Substring(41, 20);
                _auo_param.msg = "退货成功!";
                return 1;
            }
            catch (System.Exception E)
            {
                string mm = "UnionPay_Return 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

        #region 消费
        /// <summary>
        /// The QR path asks for a customer code before paying. The card path sends an "01" request
        /// to POSP_Chang and keeps the card number from the reply.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string SaleMoney;
            string Operationno;
            StringBuilder sb = new StringBuilder(500);
            Int64 ret;

            String sMobilePay = "";
            String the_para;
            _auo_param = auo_param;

            //检验flash上dll是否存在
            if (!File.Exists("PortComm.dll"))
            {
                // File.Exists resolves the relative name against the current directory. The check
                // runs before the channel dialog, so a missing PortComm.dll also stops QR sales,
                // even though those call rcbpay.dll.
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件PortComm.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                sMobilePay = a.Returns;
            }

            try
            {
                if (sMobilePay == "微信支付宝(F2)")
                {
                    // Asks for the customer's code. An empty result cancels the sale with -1
                    // before any request is sent.
                    Km_UnionPaywayInfo dlgMemo = new Km_UnionPaywayInfo("W");
                    dlgMemo.ShowDialog();
                    string UserID = dlgMemo.Returns;
                    if (UserID == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                    // The code is padded to 32 characters. A longer code makes the count negative
                    // and throws, which the catch reports as -1.
                    UserID = UserID + new string(' ', 32 - UserID.Length);
                    string Sale_Money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");
                    // QR sale layout: 10-character operator, "C", the 12-digit amount, 38 spaces,
                    // the 32-character code and "000000". That is 99 characters, the same length
                    // as the other QR requests, because 38 plus 32 replaces their 70 spaces.
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "C" + Sale_Money + new string(' ', 38) + UserID + "000000";
                    //3、进接口认证消费交易
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Sale 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Sale 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码消费失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码消费失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码消费成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码消费成功";
                    //校验打印文件是否存在，存在以免重打
                    string PrintFile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }

                // Card sale layout: "01", the 12-digit amount, the 12-character serial and 329
                // spaces, which is 355 characters.
                string SerialNo = DateTime.Now.ToString("yyMMddHHmmss");
                SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                the_para = "01" + SaleMoney + SerialNo + new string(' ', 329);
                string corp = "";
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Sale 传入参数：" + the_para);
                ret = POSP_Chang(corp, the_para, sb);
                Km_Log.WriteLog("UnionPay", "XDL2.UnionPay_Sale 返回值：" + sb);

                // Success is "00" at characters 4 and 5. On failure, the description at offset 159
                // is only logged.
                if (sb.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败,描述" + sb.ToString().Substring(159, 30) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "消费失败!";
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "消费成功!---[" + ret.ToString() + "]");
                //写交易凭证
                _auo_param.CardNo = sb.ToString().Substring(41, 20);
                _auo_param.msg = "消费成功";
                return 1;
            }
            catch (System.Exception E)
            {
                string mm = "UnionPay_Sale 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

        #region 签到
        /// <summary>
        /// The QR sign-in sends "N" and does not look for a print file. The card sign-in sends "08"
        /// in the 355-character card layout.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string SaleMoney;
            string Operationno;
            StringBuilder sb = new StringBuilder(500);
            Int64 ret;
            String sMobilePay = "";
            String the_para;
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                sMobilePay = a.Returns;
            }

            try
            {
                if (sMobilePay == "微信支付宝(F2)")
                {
                    int mm;
                    mm = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
                    SaleMoney = mm.ToString("000000000000");
                    // The amount field is filled from SaleMoney even for sign-in, because the
                    // request layout has no variant without it.
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "N" + SaleMoney + new string(' ', 70) + "000000";
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Signin 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Signin 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码签到失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码签到失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码签到成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码签到成功";
                    return 1;
                }

                string SerialNo = DateTime.Now.ToString("yyMMddHHmmss");
                // The card sign-in also carries the sale amount in its 12-digit field.
                SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                the_para = "08" + SaleMoney + SerialNo + new string(' ', 329);
                string corp = "";
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Signin 传入参数：" + the_para);
                ret = POSP_Chang(corp, the_para, sb);
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Signin 返回值：" + sb);

                // Success is read from characters 4 and 5. Nothing else from the reply is kept.
                if (sb.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败,描述" + sb.ToString().Substring(159, 30) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "签到失败!";
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "签到成功!---[" + ret.ToString() + "]");
                _auo_param.msg = "签到成功";
                return 1;
            }
            catch (System.Exception E)
            {
                string mm = "UnionPay_Signin 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

        #region 结算

        /// <summary>
        /// The QR settlement sends "S" and picks up toprint.txt when it exists. The card settlement
        /// sends "09" in the 355-character card layout.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string SaleMoney;
            string Operationno;
            StringBuilder sb = new StringBuilder(500);
            Int64 ret;
            String sMobilePay = "";
            String the_para;
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();
                sMobilePay = a.Returns;
            }
            try
            {
                if (sMobilePay == "微信支付宝(F2)")
                {
                    int mm;
                    mm = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
                    SaleMoney = mm.ToString("000000000000");
                    Operationno = _auo_param.OperNo + new string(' ', 10 - _auo_param.OperNo.Length) + "S" + SaleMoney + new string(' ', 70) + "000000";
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Settle 扫码传入参数：" + Operationno);
                    var ret4 = ScanQRcodePay(Operationno, sb);
                    Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Settle 扫码返回值：" + sb);
                    if (sb.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "扫码结算失败,描述:" + sb.ToString().Substring(2, 64));
                        _auo_param.msg = "扫码结算失败,描述:" + sb.ToString().Substring(2, 64);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "扫码结算成功!---[" + ret4.ToString() + "]");
                    _auo_param.msg = "扫码结算成功";

                    ////校验打印文件是否存在
                    string PrintFile = Environment.CurrentDirectory + "\\toprint.txt";
                    // As in the other QR paths, PrintFile changes only when the file is present in
                    // the current directory.
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    return 1;
                }

                string SerialNo = DateTime.Now.ToString("yyMMddHHmmss");
                SaleMoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // Same 355-character card layout as sale and sign-in, with "09" as the leading
                // code.
                the_para = "09" + SaleMoney + SerialNo + new string(' ', 329);
                string corp = "";

                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Settle 传入参数：" + the_para);
                ret = POSP_Chang(corp, the_para, sb);
                Km_Log.WriteLog("UnionPay", "XDL3.UnionPay_Settle 返回值：" + sb);

                // As in the other card paths, the description at offset 159 goes only to the log,
                // and msg gets a fixed failure text.
                if (sb.ToString().Substring(4, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败,描述" + sb.ToString().Substring(159, 30) + "!---[" + ret.ToString() + "]");
                    _auo_param.msg = "结算失败!";
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "结算成功!---[" + ret.ToString() + "]");
                _auo_param.msg = "结算成功";
                return 1;
            }
            catch (System.Exception E)
            {
                // Exceptions from either settlement path are logged and returned as -1, with the
                // exception message in msg.
                string mm = "结算 返回数据：异常:" + E.Message.ToString();
                Km_Log.WriteLog("UnionPay", mm);
                _auo_param.msg = "提示:" + mm;
                return -1;
            }
        }
        #endregion

    }
}

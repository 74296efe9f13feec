/*
 * Drives one family of card and QR-code payment operations through a native library that exposes a
 * single entry point, BankTrans, which takes a fixed-layout request struct and fills a
 * fixed-layout reply struct. Each public override follows the same path: store the parameter
 * object in _auo_param, check that the library file exists, and optionally collect inputs through
 * modal dialogs. It then fills the request with a trans code, padded cashier and operator IDs and
 * any reference, date, amount or QR data, and calls BankTrans once. A zero return plus resp_code
 * "00" counts as success. Outcomes are written back onto the parameter object as msg, CardNo and
 * sometimes PrintFile, and each method returns 1 on success or -1 on failure or cancellation.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the base payment class's overridable operations for one native library; every
    /// operation is independent and keeps no state between calls except the last parameter object.
    /// </summary>
    public class Km_UnionPayt4 : Km_UnionPayClass
    {
        /// <summary>
        /// Identifies this implementation; the text after the asterisk matches the class name.
        /// </summary>
        public static string UnionType = "T4:联迪工行MisPos_V1.0.1*Km_UnionPayt4";

        /// <summary>
        /// Parameter object of the operation in progress, replaced at the start of every public
        /// method; results and user messages are written onto it rather than returned.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// 银联第3个动态库的结构变量
        /// </summary>
        private struct input_struct
        {
            /// <summary>
            /// Request layout passed by ref to BankTrans: each string is marshaled as an inline
            /// fixed-size ANSI buffer of SizeConst characters, in declaration order, so field order
            /// and sizes must not change independently of the native side. Fields a method does not
            /// assign stay null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string posid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string operid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string trans;

            /// <summary>
            /// Amount in the smallest currency unit as twelve zero-padded digits, filled by the
            /// Recall and Return paths only.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string TipsAmount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_date;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_reference;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string PreAuthNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TerNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string PayNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string trk2;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string trk3;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRCode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRTradeNo;
        }
        /// <summary>
        /// 银联第3个动态库的返回变量
        /// </summary>
        private struct output_struct
        {
            /// <summary>
            /// Reply layout filled by BankTrans; the methods here read only resp_code, resp_chin
            /// and bank_code from it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bank_code;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string reference;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;

            /// <summary>
            /// Text description of the response, appended to the user message when resp_code is not
            /// "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string resp_chin;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRTradeNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string UserNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TerNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string TransType;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string szAuthNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string szDateTime;
        }

        /// <summary>
        /// 银行交易
        /// </summary>
        /// <param name="inputData">输入指针</param>
        /// <param name="outputData">输出指针</param>
        /// <returns></returns>
        [DllImport("ICBCMIS.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        [return: MarshalAsAttribute(UnmanagedType.I4)]
        private static extern int BankTrans(ref input_struct inputData, ref output_struct outputData);

        /// <summary>
        /// Sends trans code 10 with only the cashier and operator IDs, and on success copies
        /// bank_code into CardNo; it sets no PrintFile.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The path is relative, so the check looks in the process's current working directory;
            // if the file is missing, the method sets msg and returns -1 without calling
            // BankTrans.
            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ret_code;
            input_struct objinput;
            output_struct objoutput;

            objinput = new input_struct();
            objoutput = new output_struct();
            // Right-pads both IDs with spaces to exactly 8 characters, e.g. CashNo "12" becomes
            // "12" plus six spaces. An ID longer than 8 gives a negative count, and the string
            // constructor throws outside the try block, so the exception reaches the caller.
            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            // Only posid, operid and trans are filled for this request; every other field stays
            // null.
            objinput.trans = "10";
            try
            {
                // The int result is widened into a long; any exception thrown by the native call
                // or by marshaling is caught below and turned into a -1 result with the exception
                // text in msg.
                ret_code = BankTrans(ref objinput, ref objoutput);
                // A non-zero return means the call itself failed, and resp_code is not examined;
                // zero means the reply struct holds a response that still has to be checked.
                if (ret_code == 0)
                {
                    // Only the exact two-character code "00" is success; any other code is logged
                    // together with the request fields and reported through msg.
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查余交易失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans + ",amount = " + objinput.amount +
                            ",posid = " + objinput.posid + ",operid = " + objinput.operid);
                        _auo_param.msg = "查余失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查余成功!" + "---[" + ret_code.ToString() + "]");
                        // CardNo is taken from bank_code, not from card_no.
                        _auo_param.CardNo = objoutput.bank_code;
                    }
                }
                else
                {
                    // The same generic message is used for a non-zero return in every method here,
                    // so the return value itself appears in no message or log.
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                // The method name in the message is the only way to tell which operation threw,
                // since all methods log under the same category.
                string msg = "UnionPay_Balance 返回查询余额数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // Success returns 1 with msg left as the caller set it, because this method writes no
            // completion message.
            return 1;

        }

        /// <summary>
        /// Voids a transaction either by QR trade number or by an entered reference, then asks for
        /// an amount, sends the request and points PrintFile at the receipt file. Cancelling the
        /// reference dialog or the amount dialog returns -1 with msg set, and no BankTrans call is
        /// made.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ret_code;
            string hst_serial_no = "";
            string sel_money;
            string sel_type = "";
            string QRTradeNo;
            input_struct objinput;
            output_struct objoutput;
            string dir_temp;

            objinput = new input_struct();
            objoutput = new output_struct();


            // MobilePay must parse as an integer, or int.Parse throws to the caller; at 2 or above
            // the payment-way dialog decides the path, otherwise sel_type stays empty and the card
            // path is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway form_payway = new Km_UnionPayway(_auo_param);
                form_payway.ShowDialog();
                sel_type = form_payway.Returns;
            }
            //银联卡撤消
            if (sel_type == "微信支付宝(F2)")
            {
                // QR path: only the exact option text chosen in the previous dialog reaches here,
                // and the dialog is opened with "W1", the same argument the Return method uses.
                // The trade number it returns is sent as QRTradeNo with trans code 22.
                Km_UnionPaywayInfo form_payway_info = new Km_UnionPaywayInfo("W1");
                form_payway_info.ShowDialog();
                QRTradeNo = form_payway_info.Returns;

                objinput.trans = "22";
                objinput.QRTradeNo = QRTradeNo;
            }
            else
            {
                _auo_param = auo_param;
                // RetType is set only while the dialog is open and is reset to empty once it
                // closes, so the dialog can read the operation kind from the shared parameter
                // object.
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new form_retbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
                form_retbank.ShowDialog();
                _auo_param.RetType = "";

                // An empty Returns value is treated as the user cancelling.
                if (form_retbank.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";
                    return -1;
                }
                hst_serial_no = form_retbank.OrgSerialNo;

                objinput.trans = "04";
                // Trims the entered reference and left-pads it with zeros to 8 characters, e.g.
                // "1234" becomes "00001234". A trimmed reference longer than 8 makes the
                // zero-count negative and throws outside the try block.
                objinput.old_reference = new string('0', 8 - hst_serial_no.Trim().Length) + hst_serial_no.Trim();
            }


            // The money dialog receives this instance, and the entered amount is read from
            // is_money after it closes; an empty value counts as cancellation.
            Km_UnionMoneyForm form_money = new Km_UnionMoneyForm(this);
            form_money.ShowDialog();
            sel_money = is_money;
            if (sel_money == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }

            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            // Converts the decimal amount to the smallest unit. Convert.ToInt32 rounds rather than
            // truncates, which matters because the double product can fall just short: "0.29"
            // gives 28.999999999999996, which rounds to 29. A value that does not parse as a
            // number throws here, outside the try block.
            int i = Convert.ToInt32(Convert.ToDouble(sel_money) * 100);
            // Formats the amount as twelve zero-padded digits to fill the 12-character amount
            // field, e.g. 29 becomes "000000000029".
            objinput.amount = i.ToString("000000000000");

            try
            {
                // At this point the request carries either QRTradeNo with code 22 or old_reference
                // with code 04, plus amount and both IDs.
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans +
                            ",amount = " + objinput.amount +
                            ",posid = " + objinput.posid +
                            ",operid = " + objinput.operid);
                        _auo_param.msg = "撤销交易失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易成功!" + "---[" + ret_code.ToString() + "]");
                        // On success CardNo is set from bank_code, and execution falls through to
                        // the print-file step after the try block.
                        _auo_param.CardNo = objoutput.bank_code;

                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Recall 返回撤消数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }


            // The receipt file path is built from AppDir; a missing file is only logged, and
            // PrintFile is still set and the method still returns 1.
            dir_temp = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(dir_temp))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dir_temp + "不存在!");
            }
            _auo_param.PrintFile = dir_temp;
            _auo_param.msg = "撤销交易完成!";
            return 1;
        }
        /// <summary>
        /// Sends trans code 13 with old_reference set to eight zeros and no user input, then points
        /// PrintFile at the receipt file the same way the other printing operations do.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ret_code;
            string dir_temp;
            input_struct objinput;
            output_struct objoutput;

            objinput = new input_struct();
            objoutput = new output_struct();
            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            objinput.trans = "13";
            // This zero-filled reference is the only difference in the request from
            // UnionPay_Reprint_Anyone, which sends the reference the user enters.
            objinput.old_reference = "00000000";
            try
            {
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans + ",old_reference = " + objinput.old_reference +
                            ",posid = " + objinput.posid + ",operid = " + objinput.operid);
                        _auo_param.msg = "重打印失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!" + "---[" + ret_code.ToString() + "]");
                        _auo_param.CardNo = objoutput.bank_code;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // As in the other printing operations, the file's absence is logged, but the path is
            // still handed back and the method still succeeds.
            dir_temp = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(dir_temp))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dir_temp + "不存在!");
            }
            _auo_param.PrintFile = dir_temp;
            _auo_param.msg = "重打印完成!";
            return 1;

        }
        /// <summary>
        /// Reprint for a chosen transaction: asks for an original reference through the same dialog
        /// the Recall method uses, then sends trans code 13 with that reference.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ret_code;
            string nCnomoney;
            string dir_temp;
            input_struct objinput;
            output_struct objoutput;

            objinput = new input_struct();
            objoutput = new output_struct();
            _auo_param = auo_param;
            // The dialog sees RetType set for this operation only while it is open; the field is
            // cleared again right after.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new form_retbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            form_retbank.ShowDialog();
            _auo_param.RetType = "";

            // An empty result cancels before the native call, with msg set and -1 returned.
            if (form_retbank.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            nCnomoney = form_retbank.OrgSerialNo;

            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            objinput.trans = "13";
            // Unlike the Recall method, the entered reference is passed as it stands, without
            // trimming or zero-padding.
            objinput.old_reference = nCnomoney;
            try
            {
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans + ",old_reference = " + objinput.old_reference +
                            ",posid = " + objinput.posid + ",operid = " + objinput.operid);
                        _auo_param.msg = "重打印失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!" + "---[" + ret_code.ToString() + "]");
                        _auo_param.CardNo = objoutput.bank_code;

                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Reprint_Anyone 返回重打印数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }


            dir_temp = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(dir_temp))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dir_temp + "不存在!");
            }
            _auo_param.PrintFile = dir_temp;
            _auo_param.msg = "重打印完成!";
            return 1;

        }
        /// <summary>
        /// Refund entry point: the user first picks the refund kind, and the void choice is handed
        /// off entirely to UnionPay_Recall, whose result is returned as is. Otherwise it collects
        /// either a QR trade number or reference and date, asks for an amount and sends the
        /// request.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //银联卡退货

            _auo_param = auo_param;

            // This selection dialog is shown before the library-file check, so a missing library
            // is reported only after the user has picked a refund kind.
            Km_UnionRetTypeSelect form_rettype = new Km_UnionRetTypeSelect();
            form_rettype.ShowDialog();

            // An empty choice cancels with msg set regardless of the Debug setting.
            if (form_rettype.Returns == "")
            {
                if (_auo_param.Debug == "YES")
                {
                    _auo_param.msg = "取消交易选择";
                }
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (form_rettype.Returns == "撤消交易")
            {
                // The original parameter object is passed on, and UnionPay_Recall repeats the
                // library check and every other step of its own.
                return UnionPay_Recall(auo_param);
            }


            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ret_code;
            string hst_serial_no = "";
            string sDateTime = "";
            string sel_money;
            string dir_temp;
            string sel_type = "";
            string QRTradeNo = "";

            input_struct objinput;
            output_struct objoutput;

            objinput = new input_struct();
            objoutput = new output_struct();


            // Same payment-way selection as the Recall method: MobilePay must parse as an integer,
            // and values of 2 or more show the dialog.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway form_payway = new Km_UnionPayway(_auo_param);
                form_payway.ShowDialog();
                sel_type = form_payway.Returns;
            }

            //银联卡退货
            if (sel_type == "微信支付宝(F2)")
            {
                // QR refund path: sends the returned trade number with trans code 21.
                Km_UnionPaywayInfo form_payway_info = new Km_UnionPaywayInfo("W1");
                form_payway_info.ShowDialog();
                QRTradeNo = form_payway_info.Returns;

                objinput.trans = "21";
                objinput.QRTradeNo = QRTradeNo;
            }
            else
            {
                _auo_param = auo_param;
                // The field-list string asks the dialog for three values here, and RetType is
                // cleared again after the dialog closes.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new form_retbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/原交易日期_8/原交易终端号_15/");
                form_retbank.ShowDialog();
                _auo_param.RetType = "";

                // An empty result cancels the refund before any amount is requested.
                if (form_retbank.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货操作";
                    return -1;
                }
                hst_serial_no = form_retbank.OrgSerialNo;
                sDateTime = form_retbank.OrgAuthId;
                string OrgReferNo = form_retbank.OrgReferNo;

                // The reference and date are copied without padding or trimming, and the date
                // comes from the dialog's OrgAuthId property; the card path then uses trans code
                // 04, the same code the Recall method sends on its card path.
                objinput.old_reference = hst_serial_no;                   //退货参考号
                objinput.old_date = sDateTime;                      //退货日期
                objinput.trans = "04";

            }

            // Amount entry works as in the Recall method: an empty is_money after the dialog
            // closes cancels with -1.
            Km_UnionMoneyForm form_money = new Km_UnionMoneyForm(this);
            form_money.ShowDialog();
            sel_money = is_money;
            if (sel_money == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }


            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号

            // Same conversion as in the Recall method: rounding to the nearest whole unit, then a
            // 12-digit zero-padded string.
            int i = Convert.ToInt32(Convert.ToDouble(sel_money) * 100);
            objinput.amount = i.ToString("000000000000");
            try
            {
                // The failure log for this call also records old_reference, old_date and amount,
                // so a rejected refund can be matched to what was entered.
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans +
                            ",old_reference = " + objinput.old_reference +
                            ",posid = " + objinput.posid +
                            ",amount=" + objinput.amount +
                            ",old_date=" + objinput.old_date +
                            ",operid = " + objinput.operid);
                        _auo_param.msg = "退货失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货成功!" + "---[" + ret_code.ToString() + "]");
                        _auo_param.CardNo = objoutput.bank_code;

                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Return 返回退货数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            //设置打印文件名
            dir_temp = _auo_param.AppDir + "\\P_TackSingle.txt";
            // The missing receipt file is only logged; PrintFile is still set and 1 returned.
            if (!File.Exists(dir_temp))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dir_temp + "不存在!");
            }
            _auo_param.PrintFile = dir_temp;
            _auo_param.msg = "退货完成!";
            return 1;
        } //银联卡退货

        /// <summary>
        /// Sends a payment request with trans code 05 for cards, or code 20 with a scanned QR code,
        /// and on success points PrintFile at the receipt file. No amount field is filled before
        /// the call.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //银联卡消费

            long ret_code;
            string dir_temp;
            input_struct objinput;
            output_struct objoutput;

            // The request structs are created and _auo_param is stored before the library check,
            // unlike the other methods, but nothing is sent until the check passes.
            objinput = new input_struct();
            objoutput = new output_struct();
            _auo_param = auo_param;

            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string sel_type = "";
            string QRCode = "";

            // MobilePay must parse as an integer; values of 2 or more show the payment-way dialog,
            // and any other choice than the exact QR option text falls to the card path.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway form_payway = new Km_UnionPayway(_auo_param);
                form_payway.ShowDialog();
                sel_type = form_payway.Returns;
            }


            if (sel_type == "微信支付宝(F2)")
            {
                // The dialog is opened with "W" here rather than "W1", and the text it returns is
                // sent as QRCode, not QRTradeNo.
                Km_UnionPaywayInfo form_payway_info = new Km_UnionPaywayInfo("W");
                form_payway_info.ShowDialog();
                QRCode = form_payway_info.Returns;

                objinput.trans = "20";
                objinput.QRCode = QRCode;
            }
            else
            {
                // Card path: trans is the only field besides the two IDs.
                objinput.trans = "05";
            }

            // The IDs are padded after the dialogs, so an ID longer than 8 characters throws only
            // after the user has already chosen a payment way.
            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            try
            {
                // Only trans, posid, operid and, on the QR path, QRCode are set in the request at
                // this point.
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans +
                            ",posid = " + objinput.posid + ",operid = " + objinput.operid);
                        _auo_param.msg = "消费失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费成功!" + "---[" + ret_code.ToString() + "]");
                        // bank_code is copied into CardNo before the print-file step.
                        _auo_param.CardNo = objoutput.bank_code;

                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Sale 返回消费数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }


            //设置打印文件名
            dir_temp = _auo_param.AppDir + "\\P_TackSingle.txt";
            // A missing receipt file does not turn a completed payment into a failure; it is only
            // logged.
            if (!File.Exists(dir_temp))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dir_temp + "不存在!");
            }
            _auo_param.PrintFile = dir_temp;
            _auo_param.msg = "消费完成!";
            return 1;

        }

        /// <summary>
        /// Sends trans code 14 with only the two IDs, then sets PrintFile to the receipt file even
        /// if it does not exist.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ret_code;
            string dir_temp;
            input_struct objinput;
            output_struct objoutput;

            objinput = new input_struct();
            objoutput = new output_struct();
            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            // No amount, reference or date is sent with this request.
            objinput.trans = "14";

            try
            {
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败：[" + objoutput.resp_code +
                           "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                           "]传入参数: trans = " + objinput.trans +
                           ",posid = " + objinput.posid + ",operid = " + objinput.operid);
                        _auo_param.msg = "结算失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算成功!" + "---[" + ret_code.ToString() + "]");
                        _auo_param.CardNo = objoutput.bank_code;

                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Settle 返回结算数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // Same receipt handling as the other printing operations: a missing file is logged and
            // success is still returned.
            dir_temp = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(dir_temp))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + dir_temp + "不存在!");
            }
            _auo_param.PrintFile = dir_temp;
            _auo_param.msg = "结算完成!";
            return 1;
        }  //银联卡结算

        /// <summary>
        /// Sends trans code 09 with only the two IDs; on success it sets CardNo and the completion
        /// message but no PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {

            //签到
            _auo_param = auo_param;

            if (!System.IO.File.Exists("ICBCMIS.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ret_code;
            input_struct objinput;
            output_struct objoutput;

            objinput = new input_struct();
            objoutput = new output_struct();
            objinput.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);//机器号
            objinput.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员号
            // As in the Balance and Settle methods, no other request field is filled.
            objinput.trans = "09";


            try
            {
                ret_code = BankTrans(ref objinput, ref objoutput);
                if (ret_code == 0)
                {
                    if (objoutput.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到失败：[" + objoutput.resp_code +
                            "],描述" + objoutput.resp_chin + "!" + "---[" + ret_code.ToString() +
                            "]传入参数: trans = " + objinput.trans +
                            ",posid = " + objinput.posid + ",operid = " + objinput.operid);
                        _auo_param.msg = "签到失败!" + objoutput.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "签到成功!" + "---[" + ret_code.ToString() + "]");
                        _auo_param.CardNo = objoutput.bank_code;

                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (Exception x)
            {
                string msg = "UnionPay_Signin 返回签到数据异常:" + x.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }


            // Success is reported through msg and the return value 1 only; no receipt file is set
            // for this operation.
            _auo_param.msg = "签到完成!";
            return 1;

        }  //银联卡签到

    }
}

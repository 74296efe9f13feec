/*
 * Wraps one native card-terminal library, CreditTrans in C:\bankpos\bankpos.dll, behind the
 * operations of Km_UnionPayClass: balance, sale, return, recall, reprint, settle, sign-in and flow
 * query. Each method stores its argument in _auo_param, checks that the DLL file exists, and may
 * show dialogs to pick card or QR payment and to collect original-transaction data. It then builds
 * a fixed-width space-padded request (register number, operator, a one-letter command, a 12-digit
 * amount in cents, a type code and trailing fields) and passes it with a 512-capacity reply buffer
 * to CreditTrans. The first two reply characters decide the outcome: "00" returns 1, anything else
 * returns -1. The method writes msg, and for some operations CardNo and PrintFile, back onto the
 * parameter object.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /*
     * 建设银行POS
     * 
     */
    public class Km_UnionPayo4:Km_UnionPayClass
    {
        /// <summary>
        /// 建行POS标志号
        /// </summary>
        public static string UnionType = "O4:BANKPOS_V1.62*Km_UnionPayo4";

        /// <summary>
        /// Shared by every method: each public method overwrites it with its argument before doing
        /// anything else, and writes its results (msg, CardNo, PrintFile, RetType) through it, so
        /// it only ever refers to the most recent call's parameters.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 建行POS动态库交易函数
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("C:\\bankpos\\bankpos.dll", EntryPoint = "CreditTrans", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int CreditTrans(
            System.Text.StringBuilder request,
            System.Text.StringBuilder response);

        /// <summary>
        /// 余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                // The DLL check runs before any dialog or field building, so a missing library
                // fails at once with -1 and only msg set.
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            string _TypeInput = "001";
            // Right-pads CashNo with spaces to exactly 10 characters, e.g. "01" becomes "01" plus
            // 8 spaces; a value longer than 10 makes the count negative and new string throws.
            // This code runs before the try block, so that exception (or a null CashNo) reaches
            // the caller instead of becoming msg.
            string _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            string _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
            // Amount in cents as 12 zero-padded digits: SaleMoney 12.34 becomes 1234 and then
            // "000000001234". Convert.ToInt32 rounds to the nearest whole cent, and a value beyond
            // the Int32 range throws before the try block.
            string _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
            string _OriSerialNo = _TypeInput + new string(' ', 36 - _TypeInput.Length);

            // Request layout with command letter I: 10 register + 10 operator + 1 letter + 12
            // amount + 6 type + 50 blanks + 36 + 92 blanks, 217 characters in total; every other
            // method keeps the same 45-character header in front.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "I" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92));	//发送区(根据银行提供值修改)
            // The native call writes its reply into this buffer; with the Ansi marshalling
            // declared on CreditTrans, the reply is limited to the buffer's 512-character
            // capacity.
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Balance 传入参数:" + _sendStrBuffer.ToString(), null);
                // The int that CreditTrans returns is not read anywhere in this class; each method
                // judges the outcome only from the first two characters written into the reply
                // buffer.
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Balance 传出参数:" + _ReceiveStrBuffer.ToString(), null);
                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    // Any code other than "00" is copied into msg and the log. A reply shorter
                    // than two characters makes Substring throw, and the catch below turns that
                    // into an exception message.
                    _auo_param.msg = "查询余额失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "查询余额失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "查询余额成功！";
                    Km_Log.WriteLog("UnionPay", "查询余额成功！", null);
                    // Success here only sets msg; no balance figure is taken from the reply.
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The catch covers only the native call and the reply parsing; it logs the
                // exception text and returns it in msg with a 提示 prefix and result -1.
                string ssmg = "UnionPay_Balance 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);
                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
        }

        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            string _paytype = "";
            string _getQRlx = "";
            string _OriSerialNo = "";//原交易票据号
            string _orgrefno = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            #region 二维码扫码支付类型选择

            // MobilePay must be a numeric string: int.Parse throws outside any try on other text.
            // Values below 2 skip the payment-method dialog, leaving _paytype empty so the card
            // path is used.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f = new Km_UnionPayway(_auo_param);
                f.ShowDialog();
                // Returns is the label of the chosen method; any value other than the two QR
                // labels tested below, including an empty one from closing the dialog, falls
                // through to the card path with type 001.
                _paytype = f.Returns;
            }


            if (_paytype == "微信支付宝(F2)" || _paytype == "银联二维码(F3)")
            {
                //进入二维码查询
                //如果是微信或支付宝
                if (_paytype == "微信支付宝(F2)")
                {
                    // Recall and flow query open this dialog with "W1" or "N1", whereas
                    // UnionPay_Sale uses "W" or "N"; the value it returns goes into the
                    // 46-character field of the request.
                    Km_UnionPaywayInfo f3 = new Km_UnionPaywayInfo("W1");
                    f3.ShowDialog();
                    _TypeInput = "005";
                    _getQRlx = f3.Returns;
                }
                else//银联二维码
                {
                    Km_UnionPaywayInfo f3 = new Km_UnionPaywayInfo("N1");
                    f3.ShowDialog();
                    _TypeInput = "007";

                    _getQRlx = f3.Returns;
                }

                // An empty value from the QR dialog is treated as the user cancelling, so the
                // method ends with -1 before asking for the original ticket number.
                if (_getQRlx == "")
                {
                    _auo_param.msg = "取消扫码支付撤销操作！";
                    return -1;
                }
            }
            else
            {
                // Card recall uses type 001; the QR branches above set 005 for the WeChat/Alipay
                // choice and 007 for the UnionPay QR choice.
                _TypeInput = "001";
            }
            #endregion

            {
                // RetType is set only while the ticket-number dialog, which receives auo_param, is
                // open, and is cleared before continuing whether or not the user cancels.
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new f = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易票据号_6/");
                f.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns means the dialog was cancelled; otherwise OrgSerialNo holds the
                // original ticket number entered there.
                if (f.Returns == "")
                {
                    _auo_param.msg = "取消银联撤销操作";
                    return -1;
                }
                else
                {
                    // OrgSerialNo is put into the request without padding, so every later field's
                    // offset depends on its length; with 6 characters the request is 217
                    // characters like the others.
                    _OriSerialNo = f.OrgSerialNo;
                }
            }

            _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);

            // _orgrefno is never assigned from input in this method, so this always yields 36
            // blanks.
            _orgrefno = _orgrefno + new string(' ', 36 - _orgrefno.Length);
            // Pads the scanned QR value to 46 characters (46 blanks on the card path); a value
            // longer than 46 throws here, outside the try.
            _getQRlx = _getQRlx + new string(' ', 46 - _getQRlx.Length);


            // Request with letter D: header + original ticket number + 44 blanks + 36 blanks +
            // 46-character QR value + 46 blanks, 211 characters plus the ticket number's length.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "D" + _Amount + _TypeInput + _OriSerialNo + new string(' ', 44) + _orgrefno + _getQRlx + new string(' ', 46));	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Recall 传入参数:" + _sendStrBuffer.ToString(), null);
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);

                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Recall 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "撤销失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "撤销失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "撤销成功！";
                    Km_Log.WriteLog("UnionPay", "撤销成功！", null);
                    // Characters 2 to 20 of the reply (19 characters after the response code) are
                    // taken as the card number. A reply shorter than 21 characters throws here,
                    // and the catch replaces the success msg and returns -1.
                    _auo_param.CardNo = _ReceiveStrBuffer.ToString().Substring(2, 19);

                    string strSavePath = "C:\\bankpos\\toprint.txt";

                    // PrintFile is only set when toprint.txt exists; otherwise it keeps whatever
                    // value the caller's object already had.
                    if (System.IO.File.Exists(strSavePath))
                    {
                        _auo_param.PrintFile = strSavePath;
                    }
                }
            }
            catch (Exception e)
            {
                string ssmg = "UnionPay_Recall 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            // Reached only on a "00" reply whose card-number slice could be read.
            return 1;
        }

        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            string _OriSerialNo = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            // Reprint needs no dialog: type 001, the amount from SaleMoney and a blank
            // 36-character field, with only the command letter differing from settle and sign-in.
            _TypeInput = "001";
            _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
            _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);

            // Letter P with the standard 217-character layout; UnionPay_Reprint_Anyone sends
            // exactly this same request.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "P" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92));	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Reprint 传入参数:" + _sendStrBuffer.ToString(), null);
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Reprint 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "重打印失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {

                    _auo_param.msg = "重打印成功！";
                    Km_Log.WriteLog("UnionPay", "重打印成功！", null);
                    // As in the other card operations, the card number is read from reply
                    // characters 2 to 20, so a reply shorter than 21 characters ends in the catch
                    // with -1.
                    _auo_param.CardNo = _ReceiveStrBuffer.ToString().Substring(2, 19);

                    string strSavePath = "C:\\bankpos\\toprint.txt";

                    if (System.IO.File.Exists(strSavePath))
                    {
                        // Points the caller at the terminal's general print file, if present after
                        // the call.
                        _auo_param.PrintFile = strSavePath;
                    }

                }
            }
            catch (Exception e)
            {
                string ssmg = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 任意重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            string _OriSerialNo = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            _TypeInput = "001";
            _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
            _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);

            // Same request as UnionPay_Reprint, letter P included; the two methods differ only in
            // which print file they report afterwards.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "P" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92));	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Reprint_Anyone 传入参数:" + _sendStrBuffer.ToString(), null);
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Reprint_Anyone 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "重打印失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "重打印失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {

                    _auo_param.msg = "重打印成功！";
                    Km_Log.WriteLog("UnionPay", "重打印成功！", null);
                    _auo_param.CardNo = _ReceiveStrBuffer.ToString().Substring(2, 19);

                    //BANKPOS_V1.45 新增 REPRINT.txt 打印清单只生效一次 解决结算时打印清单包含一堆以前的交易小票问题
                    string strSavePath = "C:\\bankpos\\bankpos_data\\REPRINT.txt";

                    if (System.IO.File.Exists(strSavePath))
                    {
                        // Uses REPRINT.txt under bankpos_data instead of toprint.txt; if it is
                        // missing, PrintFile is left unchanged.
                        _auo_param.PrintFile = strSavePath;
                    }
                }
            }
            catch (Exception e)
            {
                string ssmg = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            //暂时记下二维码支付类型
            string _cQrcodeName = "";
            string _OriSerialNo = "";
            string _sendStrBuffer = "";

            string _OrigAuthCode = "";
            string _OrigTxnBatchNo = "";
            string _OrigTxnCertifNo = "";
            string _OrigDate = "";
            string _OrigRefNo = "";



            // The first dialog chooses between return and recall; an empty choice cancels before
            // the DLL check or any other dialog.
            Km_UnionRetTypeSelect r = new Km_UnionRetTypeSelect();
            r.ShowDialog();
            if (r.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (r.Returns == "撤消交易")
            {
                // Recall is handed the same parameter object and does its own DLL check, dialogs
                // and request; its result is returned unchanged.
                return UnionPay_Recall(auo_param);
            }

            // The ini file in the current working directory is read further down, only on the card
            // path, to decide whether original-transaction details are collected.
            Km_IniFile _inifile = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            // Same rule as in the other methods: MobilePay of 2 or more shows the payment-method
            // dialog; a non-numeric value throws here.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f = new Km_UnionPayway(_auo_param);
                f.ShowDialog();
                _cQrcodeName = f.Returns;
            }

            Km_UnionPayMessage f1 = new Km_UnionPayMessage("正在进行银联支付...");
            f1.TopMost = true;
            // The progress window is shown modeless and on top while the request is prepared and
            // sent; every return after this point closes it first.
            f1.Show();

            if (_cQrcodeName == "微信支付宝(F2)" || _cQrcodeName == "银联二维码(F3)")
            {
                if (_cQrcodeName == "微信支付宝(F2)")
                {
                    // This dialog yields two values: Returns, placed in the 46-character field,
                    // and OrgNo, placed after the 12 blanks.
                    Km_UnionPaywayInfo2Parm f = new Km_UnionPaywayInfo2Parm("W1", "");
                    f.ShowDialog();
                    _TypeInput = "005";
                    _OriSerialNo = f.Returns;
                    _OrigAuthCode = f.OrgNo;
                }
                else
                {
                    Km_UnionPaywayInfo2Parm f = new Km_UnionPaywayInfo2Parm("N1", "");
                    f.ShowDialog();
                    _TypeInput = "007";
                    _OriSerialNo = f.Returns;
                    _OrigAuthCode = f.OrgNo;
                }
                // Only Returns is tested for cancel; an empty OrgNo is sent as is.
                if (_OriSerialNo == "")
                {
                    f1.Close();
                    _auo_param.msg = "取消扫码支付退货操作！";
                    return -1;
                }

                _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
                _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
                _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
                _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);

                _OriSerialNo = _OriSerialNo + new string(' ', 46 - _OriSerialNo.Length);

                // QR return layout, letter R: header + 12 blanks + OrgNo unpadded + 68 blanks +
                // 46-character value + 46 blanks, which is 211 characters plus OrgNo's length (217
                // when OrgNo has 6).
                _sendStrBuffer = _RegNO + _Account + "R" + _Amount + _TypeInput + new string(' ', 12) + _OrigAuthCode + new string(' ', 68) + _OriSerialNo + new string(' ', 46);
            }
            else
            {
                _TypeInput = "001";

                // RetType is set for the original-transaction dialog below, which receives
                // auo_param.
                _auo_param.RetType = "退货";

                _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
                _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
                _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);

                _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
                // _OriSerialNo is still empty on the card path, so this is 36 blanks.
                _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);


                // 45-character header plus 6 blanks; this shorter form is what is sent when the
                // ini key refund under UNIONPAY is "1".
                _sendStrBuffer = _RegNO + _Account + "R" + _Amount + _TypeInput + new string(' ', 6);

                // ReadString falls back to "0" when the key is absent, so without configuration
                // the cashier is asked for the original-transaction details.
                if (_inifile.ReadString("UNIONPAY", "refund", "0") != "1")
                {
                    // The format string lists five fields with their widths; the dialog returns
                    // them as OrgParam1 to OrgParam5 in the order given here.
                    Km_UnionRetMemoBankForm_x4 f = new Km_UnionRetMemoBankForm_x4(_auo_param, "原交易授权号_6/原交易凭证号_6/原交易批次号_6/原交易日期_14/原交易参考号_12/");
                    f.ShowDialog();
                    _auo_param.RetType = "";
                    if (f.Returns == "")
                    {
                        f1.Close();
                        _auo_param.msg = "取消银联退货交易操作";
                        return -1;
                    }
                    else
                    {
                        _OrigAuthCode = f.OrgParam1;
                        _OrigTxnCertifNo = f.OrgParam2;
                        _OrigTxnBatchNo = f.OrgParam3;
                        _OrigDate = f.OrgParam4;
                        _OrigRefNo = f.OrgParam5;
                    }
                    // Each original field is padded to its width (6, 6, 6, 14, 12) and followed by
                    // 36 + 92 blanks, 217 characters in total; a field longer than its width
                    // throws here, outside the try.
                    _sendStrBuffer = _RegNO + _Account + "R" + _Amount + _TypeInput + new string(' ', 6) +
                       _OrigAuthCode + new string(' ', 6 - _OrigAuthCode.Length) +
                       _OrigTxnCertifNo + new string(' ', 6 - _OrigTxnCertifNo.Length) +
                       _OrigTxnBatchNo + new string(' ', 6 - _OrigTxnBatchNo.Length) +
                       _OrigDate + new string(' ', 14 - _OrigDate.Length) +
                       _OrigRefNo + new string(' ', 12 - _OrigRefNo.Length) +
                       _OriSerialNo + new string(' ', 92);
                }
            }

            // Both return paths meet here; the assembled string is copied into the buffer passed
            // to the native call.
            System.Text.StringBuilder _sendStrBuffer2 = new StringBuilder(_sendStrBuffer);	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Return 传入参数:" + _sendStrBuffer2.ToString(), null);
                CreditTrans(_sendStrBuffer2, _ReceiveStrBuffer);
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Return 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    f1.Close();
                    _auo_param.msg = "退货失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "退货失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "退货成功！";
                    Km_Log.WriteLog("UnionPay", "退货成功！", null);
                    // Card number from reply characters 2 to 20, as for recall; a short reply ends
                    // in the catch with -1.
                    _auo_param.CardNo = _ReceiveStrBuffer.ToString().Substring(2, 19);

                    string strSavePath = "C:\\bankpos\\toprint.txt";

                    if (System.IO.File.Exists(strSavePath))
                    {
                        _auo_param.PrintFile = strSavePath;
                    }

                    // Closing after the print-file check means the progress window stays up until
                    // every reply field has been read.
                    f1.Close();
                }
            }
            catch (Exception e)
            {
                f1.Close();
                string ssmg = "UnionPay_Return 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);
                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            //暂时记下二维码支付类型
            string _cQrcodeName = "";
            string _OriSerialNo = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            _TypeInput = "001";
            // RetType reads 消费 while the payment-method dialog, which receives auo_param, is open,
            // and is reset below just before the amount is formatted.
            _auo_param.RetType = "消费";

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f = new Km_UnionPayway(_auo_param);
                f.ShowDialog();
                _cQrcodeName = f.Returns;
            }

            Km_UnionPayMessage f1 = new Km_UnionPayMessage("正在进行银联支付...");
            f1.TopMost = true;
            f1.Show();

            if (_cQrcodeName == "微信支付宝(F2)" || _cQrcodeName == "银联二维码(F3)")
            {
                if (_cQrcodeName == "微信支付宝(F2)")
                {
                    // The sale QR dialog is opened with "W" or "N"; recall and flow query use "W1"
                    // or "N1" with the same dialog class.
                    Km_UnionPaywayInfo f = new Km_UnionPaywayInfo("W");
                    f.ShowDialog();
                    _TypeInput = "005";
                    _OriSerialNo = f.Returns;
                }
                else
                {
                    Km_UnionPaywayInfo f = new Km_UnionPaywayInfo("N");
                    f.ShowDialog();
                    _TypeInput = "007";
                    _OriSerialNo = f.Returns;
                }

                // An empty scanned value is taken as a cancel; the progress window is closed
                // before returning -1.
                if (_OriSerialNo == "")
                {
                    f1.Close();
                    _auo_param.msg = "取消扫码支付消费操作！";
                    return -1;
                }
            }

            // Field building happens after all dialogs, so the amount reflects SaleMoney as it
            // stands when the request is made.
            _auo_param.RetType = "";
            _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);

            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
            // The scanned value (blank on the card path) is padded to 36 characters; longer input
            // throws here, outside the try.
            _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);

            // Sale uses letter C with the standard 217-character layout; the scanned value sits
            // after the 50 blanks.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "C" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92));	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Sale 传入参数:" + _sendStrBuffer.ToString(), null);
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);

                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Sale 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    f1.Close();
                    _auo_param.msg = "消费失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "消费失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "消费成功！";
                    Km_Log.WriteLog("UnionPay", "消费成功！", null);
                    // The card number from reply characters 2 to 20 is also logged; a reply
                    // shorter than 21 characters throws here and the catch returns -1.
                    _auo_param.CardNo = _ReceiveStrBuffer.ToString().Substring(2, 19);
                    Km_Log.WriteLog("UnionPay", "卡号:" + _auo_param.CardNo, null);

                    string strSavePath = "C:\\bankpos\\toprint.txt";

                    if (System.IO.File.Exists(strSavePath))
                    {
                        _auo_param.PrintFile = strSavePath;
                    }

                    f1.Close();
                    Km_Log.WriteLog("UnionPay", "返回完成！", null);
                }
            }
            catch (Exception e)
            {
                f1.Close();
                string ssmg = "UnionPay_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            string _paytype = "";
            string _getQRlx = "";
            string _OriSerialNo = "";
            string _sendStrBuffer = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            // As in the other methods, MobilePay of 2 or more lets the cashier choose card or a QR
            // method; otherwise the card request below is sent.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway f = new Km_UnionPayway(_auo_param);
                f.ShowDialog();
                _paytype = f.Returns;
            }

            if (_paytype == "微信支付宝(F2)" || _paytype == "银联二维码(F3)")
            {
                if (_paytype == "微信支付宝(F2)")
                {
                    Km_UnionPaywayInfo f = new Km_UnionPaywayInfo("W1");
                    f.ShowDialog();
                    _TypeInput = "005";

                    _getQRlx = f.Returns;
                }
                else
                {
                    Km_UnionPaywayInfo f = new Km_UnionPaywayInfo("N1");
                    f.ShowDialog();
                    _TypeInput = "007";
                    _getQRlx = f.Returns;
                }

                // An empty scanned value cancels the query before any field is built.
                if (_getQRlx == "")
                {
                    _auo_param.msg = "取消扫码支付查流水操作！";
                    return -1;
                }

                _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
                _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
                _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
                _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);

                // The QR value is padded to 46; longer input throws here, outside the try.
                _getQRlx = _getQRlx + new string(' ', 46 - _getQRlx.Length);

                // QR flow query uses letter G: header + 86 blanks + 46-character QR value + 46
                // blanks, 217 characters.
                _sendStrBuffer = _RegNO + _Account + "G" + _Amount + _TypeInput + new string(' ', 86) + _getQRlx + new string(' ', 46);
            }
            else
            {
                _TypeInput = "001";
                _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
                _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
                _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
                _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
                _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);

                // The card path builds the blank 217-character layout with letter R, the same
                // letter UnionPay_Return sends.
                _sendStrBuffer = _RegNO + _Account + "R" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92);
            }

            System.Text.StringBuilder _sendStrBuffer2 = new StringBuilder(_sendStrBuffer);	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Search_Sale 传入参数:" + _sendStrBuffer2.ToString(), null);
                CreditTrans(_sendStrBuffer2, _ReceiveStrBuffer);

                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Search_Sale 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "查流水失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "查流水失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "查流水成功！";
                    Km_Log.WriteLog("UnionPay", "查流水成功！", null);

                    // Flow query reads nothing beyond the response code from the reply; only the
                    // print file is reported back.
                    string strSavePath = "C:\\bankpos\\toprint.txt";

                    if (System.IO.File.Exists(strSavePath))
                    {
                        _auo_param.PrintFile = strSavePath;
                    }
                }
            }
            catch (Exception e)
            {
                string ssmg = "UnionPay_Search_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            string _OriSerialNo = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            _TypeInput = "001";
            // Settlement still sends the 12-digit amount field built from SaleMoney, even though
            // no original-transaction data is included.
            _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
            _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);

            // Letter S with the standard 217-character layout.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "S" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92));	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Settle 传入参数:" + _sendStrBuffer.ToString(), null);
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Settle 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "结算失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "结算失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    _auo_param.msg = "结算成功！";
                    Km_Log.WriteLog("UnionPay", "结算成功！", null);

                    string strSavePath = "C:\\bankpos\\toprint.txt";

                    if (System.IO.File.Exists(strSavePath))
                    {
                        // On success the caller gets the print file path if the terminal left one;
                        // no card number is read.
                        _auo_param.PrintFile = strSavePath;
                    }
                }
            }
            catch (Exception e)
            {
                string ssmg = "UnionPay_Settle 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string _TypeInput = "";
            string _RegNO = "";
            string _Account = "";
            string _Amount = "";
            string _OriSerialNo = "";

            //如果没有找到bankpos文件夹下的动态库文件
            if (!System.IO.File.Exists("C:\\bankpos\\bankpos.dll"))
            {
                _auo_param.msg = "C:\\bankpos目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            _TypeInput = "001";
            _Amount = (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString("000000000000");
            _RegNO = _auo_param.CashNo + new string(' ', 10 - (_auo_param.CashNo).Length);
            _Account = _auo_param.OperNo + new string(' ', 10 - (_auo_param.OperNo).Length);
            _TypeInput = _TypeInput + new string(' ', 6 - _TypeInput.Length);
            _OriSerialNo = _OriSerialNo + new string(' ', 36 - _OriSerialNo.Length);

            // Sign-in uses letter N with the standard 217-character layout and the same amount and
            // type fields as settlement.
            System.Text.StringBuilder _sendStrBuffer = new StringBuilder(_RegNO + _Account + "N" + _Amount + _TypeInput + new string(' ', 50) + _OriSerialNo + new string(' ', 92));	//发送区(根据银行提供值修改)
            System.Text.StringBuilder _ReceiveStrBuffer = new StringBuilder(512);	//接收区(根据银行提供值修改)

            try
            {
                //建行POS动态库交易
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Signin 传入参数:" + _sendStrBuffer.ToString(), null);
                CreditTrans(_sendStrBuffer, _ReceiveStrBuffer);
                Km_Log.WriteLog("UnionPay", "O4.UnionPay_Signin 传出参数:" + _ReceiveStrBuffer.ToString(), null);

                //判断结果
                if (_ReceiveStrBuffer.ToString().Substring(0, 2) != "00")
                {
                    _auo_param.msg = "签到失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2);
                    Km_Log.WriteLog("UnionPay", "签到失败！响应码：" + _ReceiveStrBuffer.ToString().Substring(0, 2), null);
                    return -1;
                }
                else
                {
                    // Sign-in success only sets msg; no card number or print file is taken from
                    // the reply.
                    _auo_param.msg = "签到成功！";
                    Km_Log.WriteLog("UnionPay", "签到成功！", null);
                }
            }
            catch (Exception e)
            {
                string ssmg = "UnionPay_Signin 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", ssmg, null);

                _auo_param.msg = "提示:" + ssmg;
                return -1;
            }
            // 1 is returned only after a "00" reply; every failure path above has already returned
            // -1 with msg set.
            return 1;
        }

    }
}

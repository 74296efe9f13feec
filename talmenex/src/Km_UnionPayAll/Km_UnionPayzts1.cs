/*
 * Runs bank-card and code-scanned wallet payments for a point-of-sale program through the
 * Km_UnionPayClass overrides. Card operations send a fixed-width text record to the native bankall
 * function in c:\gmc\posinf.dll and slice fields out of its reply by position. Wallet sales and
 * refunds post MD5-signed XML to a gateway instead. Each method that takes a Km_UnionPayParm
 * stores it in _auo_param, writes its outcome into msg, CardNo, SaleMoney or PrintFile, and
 * returns 1 for success or -1 for failure or cancel. Sale and Return pick the channel by dialog
 * when MobilePay is 5 or more. Wallet outcomes that stay unresolved go to CheckOrder for cashier
 * confirmation.
 */
using System;
using talmenex.Helper;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Threading;

using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    //中国银联被扫支付(含刷卡)
    public class Km_UnionPayzts1 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the operation in progress. Every entry method overwrites it on
        /// entry, and CheckOrder reads OperNo and SaleMoney from it and writes msg, PrintFile and
        /// CardNo back, so CheckOrder only makes sense after an entry method has set it.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// IniFileStr and Ini both point at kmjxc.ini in the working directory as it was when this
        /// object was built. IniFileStr is handed to the credential dialog, and Ini is read for the
        /// UNIONPAY section.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Gateway signing key. SalePay, ReturnPay and OrderCancel each reload it from the UNIONPAY
        /// section before signing, so the value is never carried over from construction.
        /// </summary>
        private string PRIVATE_KEY;
        /// <summary>
        /// Gateway address. SalePay and ReturnPay set it, and OrderCancel only reads it, so
        /// OrderCancel depends on one of those having run first on this instance.
        /// </summary>
        private string postUrl;
        /// <summary>
        /// Text shown for cashier confirmation when a gateway call throws more than three seconds
        /// after the request started.
        /// </summary>
        string errmsg;
        /// <summary>
        /// Start time of the latest gateway post. The catch blocks in SalePay and ReturnPay compare
        /// against it to split quick failures, which return -1, from slow ones, which go to
        /// CheckOrder.
        /// </summary>
        DateTime dt_request = DateTime.Now;

        /// <summary>
        /// A code, a display label and the class name, joined by ':' and '*'.
        /// </summary>
        public static string UnionType = "ZTS1:中国银联被扫支付(含刷卡)*Km_UnionPayzts1";

        /// <summary>
        /// Native entry loaded from an absolute path with stdcall and ANSI marshaling. The request
        /// record goes in inputData, and the reply comes back in outputData, whose capacity sets
        /// the buffer size. The int result is only logged; success is read from the first two reply
        /// characters.
        /// </summary>
        [DllImport(@"C:\gmc\posinf.dll", EntryPoint = "bankall", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int bankall(System.Text.StringBuilder inputData, System.Text.StringBuilder outputData);

        public Km_UnionPayzts1()
        {
            // Labels and INI keys pair by index: the first label goes with mch_id and the second
            // with PRIVATE_KEY. Both arrays are passed to Km_UnionPayMsgInfo when either value is
            // empty in SalePay or ReturnPay.
            str_name = new string[] { "商户号", "私钥" };
            str_ini = new string[] { "mch_id", "PRIVATE_KEY" };
        }
        ///<summary>
        ///银联余额查询
        ///</summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)//余额查询
        {
            // Both presence checks run before bankall is first touched, so a machine without
            // c:\gmc or posinf.dll gets a message and -1 instead of a DllNotFoundException from
            // the P/Invoke call.
            _auo_param = auo_param;
            var dir = @"c:\gmc";
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }
            // Card request layout shared by all bankall calls: CashNo right-padded to 8, OperNo
            // right-padded to 8, a 3-character type code (003 here), and a 12-digit amount in
            // cents. Then come 8-, 15- and 6-character slots, "000" and 125 spaces, for 188
            // characters in all. Convert.ToInt32 rounds, so 0.29*100 = 28.999999999999996 becomes
            // 29, written as 000000000029. A CashNo or OperNo longer than 8 makes new string throw
            // here, before the try, so the exception reaches the caller.
            StringBuilder inputData = new StringBuilder("" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                                      + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                                      + "003" + (Convert.ToInt32(auo_param.SaleMoney * 100D)).ToString("000000000000")
                                                      + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125));
            // Reply buffer of capacity 500. The code reads the reply by offset: characters 0–1 are
            // the status, 6–25 the card number, 32–43 the amount in cents, and 44–83 the message
            // text.
            StringBuilder outputData = new StringBuilder(500);
            int iResult;
            try
            {
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Balance 传入参数:" + inputData.ToString());
                // Synchronous P/Invoke; the method waits here until the library returns.
                iResult = bankall(inputData, outputData);// 调用posinf中  bankall协议函数
                // Resets the process working directory to Km_Log.AppDir after every native call,
                // so later relative paths resolve against the application folder whatever the
                // directory was during the call.
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Balance 传出参数:" + outputData.ToString());
                // Anything other than "00" at the start is a failure. The 40 characters from
                // offset 44 become the user message, so a failing reply must be at least 84
                // characters or Substring throws into the catch.
                if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                {
                    Km_Log.WriteLog("UnionPay", "查余失败!" + outputData.ToString().Substring(44, 40));
                    _auo_param.msg = "查余失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                // Card number is the 20 characters from offset 6, with spaces included as
                // returned.
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // Overwrites the caller's amount with the reply: "000000012345" parses to 12345
                // and becomes 123.45.
                _auo_param.SaleMoney = Convert.ToDouble(outputData.ToString().Substring(32, 12)) / 100D;
                Km_Log.WriteLog("UnionPay", "查余成功!---[" + iResult + "]");
                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception inside the try, including ArgumentOutOfRangeException from slicing
                // a reply too short for the offsets used, ends as -1 with the exception text in
                // msg.
                string ss = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
        }
        ///<summary>
        ///银联撤销
        ///</summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)//撤销交易
        {
            int iResult;
            string SaleMoney, OrgSerialNo, isxf = "";
            string Trantype = "001";
            var dir = @"c:\gmc";
            string union;
            _auo_param = auo_param;
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }
            // MobilePay must parse as an integer; Int32.Parse throws outside any try here, so a
            // non-numeric or null value reaches the caller. At 5 or more the payment-way dialog
            // opens before the serial-number prompt.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)//判断是小mai
            {
                Km_UnionPayway newfrm = new Km_UnionPayway(_auo_param);
                newfrm.ShowDialog();
            }
            Trantype = "001";
            // RetType is set only while the form is open and cleared right after, so the same
            // parameter object does not carry it into later operations.
            _auo_param.RetType = "撤消交易";
            // Asks for the original serial number, which is later padded into the 6-character
            // slot. An empty Returns means the cashier closed or cancelled the form.
            Km_UnionRetMemoBankForm_new newForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            newForm.ShowDialog();
            _auo_param.RetType = "";
            if (newForm.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            // Cancel uses type code 001 with the current SaleMoney in cents. OrgSerialNo goes into
            // the 6-character slot right-padded with spaces, and a serial longer than 6 makes new
            // string throw before the try.
            SaleMoney = (Convert.ToInt32(_auo_param.SaleMoney * 100D)).ToString("000000000000");
            OrgSerialNo = newForm.OrgSerialNo;
            if (isxf != "")
            {
                union = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                   + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                   + Trantype + SaleMoney + new string(' ', 8) + new string(' ', 15) + OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length)
                                   + "000" + new string(' ', 15) + isxf + new string(' ', 50 - isxf.Length) + new string(' ', 60);
            }
            else
            {
                // Same 188-character layout as the other card requests, with only the type code,
                // amount and serial slot filled.
                union = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                   + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                   + Trantype + SaleMoney + new string(' ', 8) + new string(' ', 15) + OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length)
                                   + "000" + new string(' ', 125);
            }
            StringBuilder inputData = new StringBuilder(union);
            StringBuilder outputData = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Recall 传入参数:" + inputData.ToString());
                // Same synchronous native call, followed by the same working-directory reset and
                // "00" status check as the other card operations.
                iResult = bankall(inputData, outputData);// 调用posinf中  bankall协议函数
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Recall 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败!" + outputData.ToString().Substring(44, 40));
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销成功!---[" + iResult + "]");
                // After a successful cancel, CardNo takes the 20 characters from offset 6 of the
                // reply.
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // Receipt path is set to c:\gmc\receipt.txt without checking that the file exists.
                string ss = @dir + "\\receipt.txt";
                _auo_param.PrintFile = ss;
                _auo_param.msg = "撤销交易完成!";
                return 1;

            }
            catch (Exception ex)
            {
                string ss = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
        }
        ///<summary>
        ///银联重打印
        ///</summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)//重打印交易
        {
            int iResult;
            string OrgSerialNo;

            var dir = @"c:\gmc";
            _auo_param = auo_param;
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }
            // Same RetType bracket around the form as in the cancel flow.
            _auo_param.RetType = "重打印";
            // Asks for the original voucher number. OrgSerialNo is read before the cancel check,
            // but it is only used once the prompt returned a non-empty result.
            Km_UnionRetMemoBankForm_new newForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            newForm.ShowDialog();
            _auo_param.RetType = "";
            OrgSerialNo = newForm.OrgSerialNo;
            if (newForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }

            // "004000000000000" is type code 004 followed by a 12-digit zero amount; reprint
            // carries no money. The voucher number sits in the 6-character slot and must be at
            // most 6 characters.
            StringBuilder inputData = new StringBuilder("" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                                         + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                                         + "004000000000000"
                                                         + new string(' ', 8) + new string(' ', 15) + OrgSerialNo + new string(' ', 6 - OrgSerialNo.Length)
                                                         + "000" + new string(' ', 125));
            StringBuilder outputData = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Reprint 传入参数:" + inputData.ToString());
                iResult = bankall(inputData, outputData);
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Reprint 传出参数:" + outputData.ToString());

                // Failure text again comes from offsets 44–83, as in every card operation.
                if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + outputData.ToString().Substring(44, 40));
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                // On success msg, CardNo and PrintFile are set; PrintFile points at the receipt
                // under c:\gmc.
                _auo_param.msg = "重打结算单成功!";
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                Km_Log.WriteLog("UnionPay", "重打结算单成功!---[" + iResult + "]");
                string ss = @dir + "\\receipt.txt";
                _auo_param.PrintFile = ss;
               
                return 1;
            }
            catch (Exception ex)
            {
                string ss = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
        }
        ///<summary>
        ///银联退货
        ///</summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)//退货交易
        {
            int iResult;
            string SaleMoney, OrgSerialNo, OrgAuthId, Trantype = "", ExtendedData = "", isxf = "";
            var dir = @"c:\gmc";
            string union;
            _auo_param = auo_param;
            // Return type is chosen first. An empty result cancels, and "撤消交易" hands the whole
            // operation to UnionPay_Recall, which runs its own directory checks and dialogs. Any
            // other result continues as a return.
            Km_UnionRetTypeSelect bankfrm = new Km_UnionRetTypeSelect();
            bankfrm.ShowDialog();
            if (bankfrm.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (bankfrm.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            // Directory and library checks come after the type choice, so a cancel choice is
            // validated inside UnionPay_Recall instead.
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }

            // Cents string for the card record, computed before the channel is known. ReturnPay
            // computes its own cents value for the gateway.
            SaleMoney = (Convert.ToInt32(_auo_param.SaleMoney * 100D)).ToString("000000000000");
            // Below 5 isxf stays empty and the card return below runs without a channel dialog.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)//判断是小mai
            {
                Km_UnionPayway newfrm = new Km_UnionPayway(_auo_param);
                newfrm.ShowDialog();
                isxf = newfrm.Returns;
            }
            // Only the exact dialog text "微信支付宝(F2)" selects the gateway refund. Every other
            // value, empty included, falls to the card return.
            if (isxf == "微信支付宝(F2)")
            {
                try
                {                   
                    // ReturnPay yields 1, -1 or CheckOrder's result; anything other than 1 is
                    // reported as -1.
                    iResult = ReturnPay(_auo_param);
                    if (iResult == 1)
                    {
                        iResult = 1; return iResult;
                    }
                    else
                    {
                        iResult = -1; return iResult;
                    }
                }
                catch (Exception ex)
                {
                    // Catches what ReturnPay lets out of its own try, such as a FormatException
                    // from Int32.Parse on MobilePay. Note that this logs with the message as the
                    // first argument, unlike the card paths.
                    string ss = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog(ss, "");
                    _auo_param.msg = "提示:" + ss;
                    iResult = -1; return iResult;
                }

            }

            else
            {
                // Card return uses type code 002.
                Trantype = "002";
                _auo_param.RetType = "退货";
                // The form asks for a reference number and an original date. OrgAuthId is padded
                // into the 8-character slot and OrgSerialNo into the 15-character slot, so values
                // longer than 8 or 15 make new string throw before the try.
                Km_UnionRetMemoBankForm_new bankform = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_15/原交易日期_8/");
                bankform.ShowDialog();
                _auo_param.RetType = "";
                OrgSerialNo = bankform.OrgSerialNo;
                OrgAuthId = bankform.OrgAuthId;
                if (bankform.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货交易操作";
                    return -1;
                }

                if (ExtendedData != "")
                {
                    union = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                      + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                      + Trantype + SaleMoney + OrgAuthId + new string(' ', 8 - OrgAuthId.Length) + OrgSerialNo + new string(' ', 15 - OrgSerialNo.Length)
                                      + new string(' ', 6)
                                      + "000" + new string(' ', 15) + ExtendedData + new string(' ', 50 - ExtendedData.Length) + new string(' ', 60);
                }
                else
                {
                    // After the amount come OrgAuthId (8 characters), OrgSerialNo (15 characters)
                    // and 6 spaces, then "000" and 125 spaces, keeping the 188-character length.
                    union = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                      + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                      + Trantype + SaleMoney + OrgAuthId + new string(' ', 8 - OrgAuthId.Length) + OrgSerialNo + new string(' ', 15 - OrgSerialNo.Length)
                                      + new string(' ', 6)
                                      + "000" + new string(' ', 125);
                }
                StringBuilder inputData = new StringBuilder(union);
                StringBuilder outputData = new StringBuilder(500);
                try
                {
                    Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Return 传入参数:" + inputData.ToString());
                    iResult = bankall(inputData, outputData);// 调用posinf中  bankall协议函数
                    System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                    Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Return 传出参数:" + outputData.ToString());
                    // Status check and message offsets match the other card operations.
                    if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败!" + outputData.ToString().Substring(44, 40));
                        _auo_param.msg = "退货失败!" + outputData.ToString().Substring(44, 40);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "退货成功!---[" + iResult + "]");
                    // CardNo and the receipt path are set only after a "00" status.
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    _auo_param.msg = "退货交易完成!";
                    string ss = @dir + "\\receipt.txt";
                    _auo_param.PrintFile = ss;
                    Km_Log.WriteLog("UnionPay", "打印文件" + _auo_param.PrintFile);
                    return 1;
                }
                catch (Exception ex)
                {
                    string ss = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", ss);
                    _auo_param.msg = "提示:" + ss;
                    return -1;
                }
            }
        }
        ///<summary>
        ///银联消费
        ///</summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int iResult;
            string isxf = "";
            var dir = @"c:\gmc";

            _auo_param = auo_param;
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }
            // Below 5 only the card channel exists, so the card option string is assigned directly
            // and no dialog is shown.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)//判断是小mai
            {
                Km_UnionPayway newfrm = new Km_UnionPayway(_auo_param);
                newfrm.ShowDialog();
                isxf = newfrm.Returns;
            }
            else
            {
                isxf = "银行卡(F1)";
            }
            // Gateway sale. SalePay returns 1, -1 or CheckOrder's result, and any exception that
            // escapes it becomes -1 here.
            if (isxf == "微信支付宝(F2)")
            {
                try
                {                   
                    iResult = SalePay(_auo_param);
                    if (iResult == 1)
                    {
                        return 1;                        
                    }
                    else
                    {
                        return -1;
                    };                   
                }
                catch (Exception ex)
                {
                    string ss = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog(ss, "");
                    _auo_param.msg = "提示:" + ss;
                    return -1;
                }
            }
            else
            {
                ///银行卡
                string sUnion = "";

                // Card sale uses type code 000. Any dialog result other than the two option
                // strings, such as closing the dialog, counts as cancellation.
                if (isxf == "银行卡(F1)")
                {
                    sUnion = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                  + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                 + "000" + (Convert.ToInt32(auo_param.SaleMoney * 100D)).ToString("000000000000")
                 + new string(' ', 8) + new string(' ', 15) + new string(' ', 6) + "000" + new string(' ', 125);
                }
                else
                {
                    _auo_param.msg = "消费交易取消!";
                    return -1;
                }
                StringBuilder inputData = new StringBuilder(sUnion);
                StringBuilder outputData = new StringBuilder(500);
                try
                {
                    Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Sale 传入参数:" + inputData.ToString());
                    // Same native call and reply handling as the other card operations.
                    iResult = bankall(inputData, outputData);// 调用posinf中  bankall协议函数
                    System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                    Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Sale 传出参数:" + outputData.ToString());
                    if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败!" + outputData.ToString().Substring(44, 40));
                        _auo_param.msg = "消费失败!" + outputData.ToString().Substring(44, 40);
                        return -1;
                    }
                    Km_Log.WriteLog("UnionPay", "消费成功!---[" + iResult + "]");

                    // On a successful sale CardNo takes the 20 characters from offset 6, and
                    // PrintFile points at the library's receipt under c:\gmc.
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    _auo_param.msg = "消费交易完成!";
                    string ss = @dir + "\\receipt.txt";
                    _auo_param.PrintFile = ss;
                    return 1;
                }
                catch (Exception ex)
                {
                    string ss = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", ss);
                    _auo_param.msg = "提示:" + ss;
                    return -1;
                }
            }

        }
        ///<summary>
        ///银联结算
        ///</summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)//结算交易
        {
            var dir = @"c:\gmc";
            int iResult;
            _auo_param = auo_param;
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }
            // "006000000000000" is type code 006 with a zero amount. The amount comes back in the
            // reply and is parsed into SaleMoney below.
            StringBuilder inputData = new StringBuilder("" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                                        + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                                        + "006000000000000" + new string(' ', 8) + new string(' ', 15) + new string(' ', 6)
                                                        + "000" + new string(' ', 125));
            StringBuilder outputData = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Settle 传入参数:" + inputData.ToString());
                iResult = bankall(inputData, outputData);// 调用posinf中  bankall协议函数
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Settle 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                {
                    Km_Log.WriteLog("UnionPay", "结算失败!" + outputData.ToString().Substring(44, 40));
                    _auo_param.msg = "结算失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算成功!---[" + iResult + "]");
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                // The settled total from offsets 32–43 replaces SaleMoney: "000000150000" becomes
                // 1500.00.
                _auo_param.SaleMoney = Convert.ToDouble(outputData.ToString().Substring(32, 12)) / 100D;
                _auo_param.msg = "结算交易完成!";
                string ss = @dir + "\\receipt.txt";
                _auo_param.PrintFile = ss;
                return 1;
            }
            catch (Exception ex)
            {
                string ss = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
        }
        ///<summary>
        ///银联签到
        ///</summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)//签到交易
        {
            int iResult;
            var dir = @"c:\gmc";
            _auo_param = auo_param;
            if (!System.IO.Directory.Exists(dir))
            {
                _auo_param.msg = "请先在" + dir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"c:\gmc\posinf.dll"))
            {
                _auo_param.msg = dir + "目录下未找到动态库文件posinf.dll!"; ;
                return -1;
            }

            // Sign-in uses type code 005 and still sends the caller's amount in cents. Only the
            // status is checked, and no reply fields are copied back.
            StringBuilder inputData = new StringBuilder("" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length)
                                                        + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length)
                                                        + "005" + (Convert.ToInt32(auo_param.SaleMoney * 100D)).ToString("000000000000")
                                                        + new string(' ', 8) + new string(' ', 15) + new string(' ', 6)
                                                        + "000" + new string(' ', 125));
            StringBuilder outputData = new StringBuilder(500);
            try
            {
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Signin 传入参数:" + inputData.ToString());
                iResult = bankall(inputData, outputData);// 调用posinf中  bankall协议函数
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "ZTS1.UnionPay_Signin 传出参数:" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")                //查询返回结果失败
                {
                    Km_Log.WriteLog("UnionPay", "签到失败!" + outputData.ToString().Substring(44, 40));
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到成功!---[" + iResult + "]");
                // Sign-in sets no CardNo or PrintFile.
                _auo_param.msg = "签到成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string ss = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
        }
        //刷卡
        ///<summary>
        ///刷卡  银联被扫
        ///</summary>                        
        public int SalePay(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The MobilePay level is checked here as well, so a direct call below 5 returns -1
            // before any dialog or network traffic. A non-numeric value throws from Int32.Parse.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！"; return -1;
            }
            //公共请求结构
            postUrl = "https://qra.95516.com/pay/gateway";//默认正式url

            // postUrl is assigned just above; OrderCancel later relies on this assignment.
            Km_Log.WriteLog("地址 ==> " + postUrl, "");
            string authCode;      //授权码
            // Merchant number and key come from the UNIONPAY section of kmjxc.ini. The terminal IP
            // sent as mch_create_ip is read from the MERCHANTID key and defaults to 127.0.0.1.
            string mchNo = Ini.ReadString("UNIONPAY", "mch_id", "");  //商户号
            string outTradeNo;//商户订单号
            string mchCreateIp = Ini.ReadString("UNIONPAY", "MERCHANTID", "127.0.0.1");//终端IP
            string out_trade_no;//取消订单
            string flowno;//流水号
            DateTime now = System.DateTime.Now;
            // Merchant order number: a 14-digit yyyyMMddHHmmss timestamp plus the last 6
            // characters of FlowNo, left-padded with zeros. FlowNo "123" gives "000000123" and
            // then "000123", so the result is 20 characters. Only the last 6 characters of a
            // longer FlowNo are kept.
            outTradeNo = now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
            this.PRIVATE_KEY = this.Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // If either credential is empty, the edit dialog opens. A non-empty ReTurn aborts with
            // that text as msg; an empty ReTurn lets the sale continue with the values already
            // read.
            if (mchNo == "" || this.PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo newfrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                newfrm.ShowDialog();
                if (newfrm.ReTurn != "")
                {
                    _auo_param.msg = newfrm.ReTurn;
                    return -1;
                }
            }
            // Collects the customer's payment code, trimmed before sending. An empty result
            // cancels the sale.
            Km_UnionPaywayInfo newfrmway = new Km_UnionPaywayInfo("W");
            newfrmway.ShowDialog();
            authCode = newfrmway.Returns;
            if (authCode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            //新接口
            Dictionary<string, object> postData = new Dictionary<string, object>(); //原请求结构

            // Request fields for the code-scan payment. Every value is a string because createSign
            // casts each one to string.
            postData.Add("service", "unified.trade.micropay"); //接口类型：付款码支付
            postData.Add("version", "2.0");       //版本号,全渠道默认值
            postData.Add("mch_id", mchNo);       //商户号
            postData.Add("out_trade_no", outTradeNo);    //商户订单号
            postData.Add("body", "商品描述");         //商品描
            // total_fee in cents. Math.Round before Convert.ToInt64 turns 0.29*100 =
            // 28.999999999999996 into 29 rather than truncating it to 28.
            postData.Add("total_fee", Convert.ToInt64(Math.Round(this._auo_param.SaleMoney * 100D)).ToString());        //总金额
            postData.Add("mch_create_ip", mchCreateIp);  //终端IP
            postData.Add("auth_code", authCode.Trim());              //授权码
            // Fresh random nonce from Utils.random for this request.
            postData.Add("nonce_str", Utils.random());        //随机字符串
            // createSign adds the sign entry to postData, so it must run after the last field is
            // added and before toXml; any field added later would not be covered by the signature.
            createSign(PRIVATE_KEY, postData);       //签名
            Km_Log.WriteLog("加签 ==> " + postData["sign"], "");

            // Serialized with Utils.toXml after signing, so the sign element travels in the body.
            string param = Utils.toXml(postData);   //参数转换成Xml格式
            Km_Log.WriteLog("消费 传入xml：" + param, "");

            // Carries the result out of the try for paths that do not return directly: -1 after a
            // bad status, or CheckOrder's result from the catch.
            int number = 0;
            try
            {
                RequestHelper requestHelper = new RequestHelper();

                // Stamped just before the post, so the catch measures how long the failing call
                // ran.
                dt_request = DateTime.Now;
                // Posted as XML with XML content types, and the reply is expected to be XML.
                string text = requestHelper.SendDataByPost(postUrl, param, "application/xml", "application/xml");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + text, "");
                // Missing elements come back from XMLDeserialize as empty strings, so an absent
                // field never equals "0" or "N" in the checks below.
                string status = XMLDeserialize(text, "/xml/status");
                string message = XMLDeserialize(text, "/xml/message");
                string resultCode = XMLDeserialize(text, "/xml/result_code");
                string err_code = XMLDeserialize(text, "/xml/err_code");
                string err_msg = XMLDeserialize(text, "/xml/err_msg");
                string needQuery = XMLDeserialize(text, "/xml/need_query");
                string total_fee = XMLDeserialize(text, "/xml/total_fee");
                string trade_type = XMLDeserialize(text, "/xml/trade_type");
                string transaction_id = XMLDeserialize(text, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + resultCode, "");

                // status "0" means the gateway answered the request; result_code "0" then means
                // the payment went through. Otherwise need_query "N" is a final failure, and any
                // other value, empty included, starts polling.
                if (status == "0")
                {
                    out_trade_no = outTradeNo;
                    //打印路径
                    string textPath = Km_Log.AppDir + "\\ kmprintfile.txt";
                    // Six-character flow number for the receipt, built the same way as the
                    // order-number suffix.
                    flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                    if (status == "0" && resultCode == "0")
                    {
                        _auo_param.msg = "消费成功！";
                        if (total_fee != "")
                        {
                            // Gateway amount in cents replaces the local amount: "1250" becomes
                            // 12.50. An empty total_fee keeps the amount that was sent.
                            _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100d;
                        }
                        // Receipt records the current time rather than a gateway time, with
                        // transaction_id printed as the platform order number.
                        WritePrintFile(textPath, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                        if (File.Exists(textPath))
                        {
                            _auo_param.PrintFile = textPath;
                        }
                        Km_Log.WriteLog("消费成功!", "");
                        return 1;
                    }
                    else
                    {
                        // need_query "N" means no later query can change the result, so the sale
                        // fails at once with the error code and text.
                        if (needQuery == "N")
                        {
                            _auo_param.msg = "消费失败！" + err_code + "错误描述:" + err_msg;
                            Km_Log.WriteLog("消费失败！" + err_code + "错误描述:" + err_msg, "");
                            return -1;
                        }
                        else
                        {
                            // Polls the order query up to 20 times with growing waits: 1 s for
                            // attempts 1–3, 2 s for 4–9, 3 s for 10–14, 4 s for 15–17 and 2 s for
                            // 18–20. That adds up to 48 s of sleep before CheckOrder takes over.
                            // Each pass either returns or increments ii, so the loop ends.
                            int ii = 0;
                            string status_query = "";
                            string message_query = "";
                            string resultCode_query = "", err_code_query = "", err_msg_query = "", trade_state = "";
                            ii = 1;
                            int time = 1000;
                            while (ii < 21)
                            {
                                if (ii > 0 && ii < 4)
                                {
                                    time = 1000;
                                }
                                else if (ii >= 4 && ii < 10)
                                {
                                    time = 2000;
                                }
                                else if (ii >= 10 && ii < 15)
                                {
                                    time = 3000;
                                }
                                else if (ii >= 15 && ii < 18)
                                {
                                    time = 4000;
                                }
                                else if (ii >= 18 && ii < 21)
                                {
                                    time = 2000;
                                }

                                // Sleep comes before each query, so the first query goes out one
                                // second after the pending reply, and the calling thread is
                                // blocked during each wait.
                                Thread.Sleep(time);
                                // A new dictionary on every pass, because createSign adds a sign
                                // key and adding it to the same dictionary again would throw.
                                Dictionary<string, object> postData_query = new Dictionary<string, object>(); //原请求结构

                                postData_query.Add("service", "unified.trade.query"); //接口类型：查询订单
                                postData_query.Add("version", "2.0");       //版本号,全渠道默认值
                                postData_query.Add("mch_id", mchNo);       //商户号
                                // The order is identified by the merchant order number, plus the
                                // transaction_id from the first reply, which may be empty.
                                postData_query.Add("out_trade_no", out_trade_no);    //商户订单号
                                postData_query.Add("transaction_id", transaction_id);    //银行交易号  
                                postData_query.Add("nonce_str", Utils.random());        //随机字符串
                                Km_Log.WriteLog("地址 ==> " + postUrl, "");
                                // Same signing rule as the payment request: sign after the last
                                // field, then serialize.
                                createSign(PRIVATE_KEY, postData_query);       //签名
                                Km_Log.WriteLog("加签 ==> " + postData_query["sign"], "");

                                string param_query = Utils.toXml(postData_query);   //参数转换成Xml格式
                                Km_Log.WriteLog("第" + ii.ToString() + "次间隔" + time.ToString() + "查询传入xml参数：" + param_query, "");
                                RequestHelper requestHelper_query = new RequestHelper();

                                string text_query = requestHelper_query.SendDataByPost(postUrl, param_query, "application/xml", "application/xml");
                                Km_Log.WriteLog("第" + ii.ToString() + "次间隔" + time.ToString() + "查询返回信息 =====>：" + text_query, "");

                                // Each query reply is parsed the same way as the payment reply.
                                // total_fee is overwritten so a successful query supplies the
                                // final amount.
                                status_query = XMLDeserialize(text_query, "/xml/status");
                                message_query = XMLDeserialize(text_query, "/xml/message");
                                resultCode_query = XMLDeserialize(text_query, "/xml/result_code");
                                err_code_query = XMLDeserialize(text_query, "/xml/err_code");
                                err_msg_query = XMLDeserialize(text_query, "/xml/err_msg");
                                trade_state = XMLDeserialize(text_query, "/xml/trade_state");
                                string trade_state_desc = XMLDeserialize(text_query, "/xml/trade_state_desc");
                                total_fee = XMLDeserialize(text_query, "/xml/total_fee");
                                Km_Log.WriteLog("第" + ii.ToString() + "次间隔" + time.ToString() + "返回码解析结果：status=" + status_query + ";result_code=" + resultCode_query + ";trade_state=" + trade_state, "");

                                // A query whose status is not "0" ends polling at once and hands
                                // the order to the cashier through CheckOrder.
                                if (status_query == "0") //查询交易成功，通讯状态正常
                                {
                                    // Final success needs all three checks: status "0",
                                    // result_code "0" and trade_state "SUCCESS".
                                    if (status_query == "0" && resultCode_query == "0" && trade_state == "SUCCESS") //查询交易成功，业务结果为成功，最终状态为支付成功
                                    {
                                        _auo_param.msg = "消费成功！";
                                        
                                        if (total_fee != "")
                                        {
                                            _auo_param.SaleMoney = Convert.ToDouble(total_fee) / 100d;
                                        }
                                        WritePrintFile(textPath, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", transaction_id, "", "");
                                        if (File.Exists(textPath))
                                        {
                                            _auo_param.PrintFile = textPath;
                                        }
                                        Km_Log.WriteLog("消费成功!", "");
                                        return 1;
                                    }
                                    else if (status_query == "0" && resultCode_query != "0") //查询交易成功 通信状态正常 业务结果不为成功
                                    {
                                        // Error codes 04, 06 and 00 are treated as still pending
                                        // and keep the loop going; any other code ends the sale as
                                        // failed.
                                        if (err_code_query == "04" || err_code_query == "06" || err_code_query == "00")
                                        {
                                            // On the 16th attempt the cashier may cancel.
                                            // Confirming sends the reverse request and returns -1
                                            // whether or not it succeeds; declining keeps polling
                                            // through attempt 20.
                                            if (ii == 16 && trade_state != "SUCCESS")
                                            {
                                                Km_UnionPayInfo newfrm = new Km_UnionPayInfo("消费失败或超时，是否取消支付订单？");
                                                newfrm.ShowDialog();
                                                if (newfrm.Returns == "确定")
                                                {
                                                    Km_Log.WriteLog("撤销订单:" + out_trade_no, "");
                                                    // OrderCancel uses postUrl set at the start of this
                                                    // method and reloads the key and merchant number
                                                    // itself.
                                                    if (OrderCancel(out_trade_no) == 1)
                                                    {
                                                        _auo_param.msg = "支付订单取消成功，本笔消费交易失败！";
                                                        number = -1;
                                                        return number;
                                                    }

                                                    else
                                                    {
                                                        _auo_param.msg = "支付订单取消失败！本笔消费交易失败！";
                                                        number = -1;
                                                        return number;
                                                    }

                                                }
                                            }
                                            // Pending code: count the attempt and poll again.
                                            ii = ii + 1;
                                            continue;
                                        }
                                        else
                                        {
                                            _auo_param.msg = "消费失败！" + err_code_query + "错误描述:" + err_msg_query;
                                            Km_Log.WriteLog("消费失败！" + err_code_query + "错误描述:" + err_msg_query, "");
                                            return -1;
                                        }
                                    }
                                    else
                                    {
                                        // Query succeeded with result_code "0" but trade_state is
                                        // not yet SUCCESS, so keep polling.
                                        ii = ii + 1;
                                        continue;
                                    }
                                }
                                else //交易状态失败
                                {
                                    _auo_param.msg = "消费查询失败！返回状态" + status_query + "错误描述:" + message_query;
                                    Km_Log.WriteLog("消费查询失败！返回状态" + status_query + "错误描述:" + message_query, "");
                                    // order_no passed to CheckOrder is the merchant order number,
                                    // which ends up in the receipt's flow-number field.
                                    number = CheckOrder(out_trade_no, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
                                    return number;
                                }
                            }
                            // All 20 attempts used without a final answer; the cashier decides the
                            // outcome.
                            number = CheckOrder(out_trade_no, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
                            return number;
                        }
                    }
                }
                else
                {
                    // status not "0" on the first reply means the gateway did not take the
                    // request, so this is a plain failure with no query.
                    _auo_param.msg = "消费失败！返回状态" + status + "错误描述:" + message;
                    Km_Log.WriteLog("消费失败！返回状态" + status + "错误描述:" + message, "");
                    number = -1;
                }
            }
            catch (Exception e)
            {
                // A failure more than 3 s after the request started is treated as an unknown
                // outcome and sent to cashier confirmation. Faster failures are reported as -1
                // with the exception text.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + e.Message;
                    number = CheckOrder(outTradeNo, "消费/SALE", errmsg);
                }
                else
                {
                    // Note the log call passes the message as the first argument, as the gateway
                    // paths do.
                    string ss = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                    Km_Log.WriteLog(ss, "");
                    _auo_param.msg = "提示:" + ss;
                    number = -1;
                }
            }
            return number;
        }

        //退货

        ///<summary>
        ///刷卡 银联被扫 退货
        ///</summary>                        
        public int ReturnPay(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Same MobilePay guard as SalePay, so a direct call below 5 returns -1 before any
            // dialog.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //公共请求结构
            postUrl = "https://qra.95516.com/pay/gateway";
            Km_Log.WriteLog("地址 ==> " + postUrl, "");

            string mchNo = Ini.ReadString("UNIONPAY", "mch_id", "");  //商户号
            string flowNo;//流水号
            // Refund number in the same shape as SalePay's order number: a 14-digit timestamp plus
            // the last 6 characters of the zero-padded FlowNo.
            string outRefundNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
            this.PRIVATE_KEY = this.Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // Same credential dialog and abort rule as SalePay.
            if (mchNo == "" || this.PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo newfrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                newfrm.ShowDialog();
                if (newfrm.ReTurn != "")
                {
                    _auo_param.msg = newfrm.ReTurn;
                    return -1;
                }
            }
            string transaction_id;
            _auo_param.RetType = "退货";
            // Asks for the platform order number from the original payment; the prompt names a
            // length of 32. An empty result cancels.
            Km_UnionRetMemoBankForm_new newForm = new Km_UnionRetMemoBankForm_new(_auo_param, "平台订单号_32/");
            newForm.ShowDialog();
            _auo_param.RetType = "";

            if (newForm.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            transaction_id = newForm.OrgSerialNo;

            Dictionary<string, object> postData = new Dictionary<string, object>(); //原请求结构

            // Refund request fields, all string values so createSign's cast holds.
            postData.Add("service", "unified.trade.refund"); //接口类型：退款
            postData.Add("version", "2.0");       //版本号,全渠道默认值
            postData.Add("mch_id", mchNo);       //商户号
            postData.Add("transaction_id", transaction_id);    //平台订单号               
            postData.Add("out_refund_no", outRefundNo);    //退款单号               
            // total_fee and refund_fee are both the full SaleMoney in cents, so each request
            // refunds the whole amount entered: 12.50 sends 1250 for both.
            postData.Add("total_fee", Convert.ToInt64(Math.Round(this._auo_param.SaleMoney * 100D)).ToString());        //总金额(分)
            postData.Add("refund_fee", Convert.ToInt64(Math.Round(this._auo_param.SaleMoney * 100D)).ToString());        //退款金额(分)
            // op_user_id is filled with the merchant number.
            postData.Add("op_user_id", mchNo); 

            postData.Add("nonce_str", Utils.random());        //随机字符串
           
            createSign(PRIVATE_KEY, postData);       //签名
            Km_Log.WriteLog("加签 ==> " + postData["sign"], "");
                                                     
            string param = Utils.toXml(postData);   //参数转换成Xml格式
            Km_Log.WriteLog("退货 传入xml：" + param, "");

            try
            {
                // Stamped before the post for the same three-second split as SalePay.
                dt_request = DateTime.Now;
                RequestHelper requestHelper_return = new RequestHelper();

                string receiveJson = requestHelper_return.SendDataByPost(postUrl, param, "application/xml", "application/xml");
                //返回参数
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + receiveJson, "");
                string status = XMLDeserialize(receiveJson, "/xml/status");
                string message = XMLDeserialize(receiveJson, "/xml/message");
                string resultCode = XMLDeserialize(receiveJson, "/xml/result_code");
                string err_code = XMLDeserialize(receiveJson, "/xml/err_code");
                string needQuery = XMLDeserialize(receiveJson, "/xml/need_query");
                string refund_fee = XMLDeserialize(receiveJson, "/xml/refund_fee");
                string trade_type = XMLDeserialize(receiveJson, "/xml/trade_type");
                // transaction_id is replaced with the value from the reply, and CheckOrder below
                // receives that value. It is empty if the reply lacks the element.
                transaction_id = XMLDeserialize(receiveJson, "/xml/transaction_id");
                Km_Log.WriteLog("返回码解析结果：status=" + status + ";result_code=" + resultCode, "");

                // There is no polling for refunds: one reply decides the result, or the cashier
                // does.
                if (status == "0")
                {
                    // result_code "0" is a completed refund; the receipt omits the platform
                    // number.
                    if (resultCode == "0")
                    {
                        string textPath = Km_Log.AppDir + "\\ kmprintfile.txt";                        
                        flowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(textPath, flowNo, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "", "", "");
                        if (File.Exists(textPath))
                        {
                            _auo_param.PrintFile = textPath;
                        }
                        _auo_param.msg = "退款成功！";
                        Km_Log.WriteLog("退款成功", "");
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "退货失败！业务结果:" + resultCode + ";错误码：" + err_code;
                        Km_Log.WriteLog("退货失败！业务结果:" + resultCode + ";错误码：" + err_code, "");
                        // A well-formed reply with a failed business result still goes to
                        // CheckOrder rather than straight to -1.
                        return CheckOrder(transaction_id, "退货/RETURN", "退货状态失败交易结果，请手工确认交易结果！");
                    }

                }
                else
                {
                    // A status other than "0" means the request was not accepted and ends as -1
                    // with no cashier step.
                    _auo_param.msg = "退货失败！交易状态：" + status + "; 描述：" + message;
                    Km_Log.WriteLog("退货失败！交易状态：" + status + "; 描述：" + message, "");
                    return -1;
                }

            }
            catch (Exception e)
            {
                // Slow failures go to CheckOrder with the transaction_id as it stands, which is
                // the form value unless the reply was already parsed.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    errmsg = "银联交易结果获取异常，请人工确认交易结果!\n" + e.Message;
                    return CheckOrder(transaction_id, "退货/RETURN", errmsg);
                }
                else
                {
                    string ss = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                    Km_Log.WriteLog(ss, "");
                    _auo_param.msg = "提示:" + ss;
                    return -1;
                }
            }
        }

        //撤消订单
        public int OrderCancel(string out_trade_no)
        {
            // Reverses a code-scan order by merchant order number. It returns 1 only when both
            // status and result_code are "0"; any other reply or exception gives -1. It reads
            // postUrl without setting it.
            Dictionary<string, object> postData = new Dictionary<string, object>(); //原请求结构

            // Key and merchant number are reloaded from the INI file, independent of the caller's
            // copies.
            this.PRIVATE_KEY = this.Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string mchNo = Ini.ReadString("UNIONPAY", "mch_id", "");

            #region 设置请求参数
            //请求参数列表
            postData.Add("service", "unified.micropay.reverse"); //接口类型：撤消订单
            postData.Add("version", "2.0");       //版本号,全渠道默认值
            postData.Add("mch_id", mchNo);       //商户号
            postData.Add("out_trade_no", out_trade_no);    //商户订单号
            postData.Add("nonce_str", Utils.random());        //随机字符串          
            #endregion

            #region 交易请求

            Km_Log.WriteLog("地址 ==> " + this.postUrl, "");
            // Signed after the last field, as in the other gateway requests.
            createSign(this.PRIVATE_KEY, postData);       //签名
            Km_Log.WriteLog("加签 ==> " + postData["sign"], "");
            string param = Utils.toXml(postData);   //参数转换成Xml格式
            Km_Log.WriteLog("取消订单 传入kml：" + param, "");

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                // The reply is parsed as XML whatever content type is declared; a non-XML reply
                // throws into the catch below.
                string text = requestHelper.SendDataByPost(postUrl, param, "application/json", "application/json");

                Km_Log.WriteLog("取消订单 银行返回=====>：" + text, "");
                string status = XMLDeserialize(text, "/xml/status");
                string resultCode = XMLDeserialize(text, "/xml/result_code");
                string err_code = XMLDeserialize(text, "/xml/err_code");
                string err_msg = XMLDeserialize(text, "/xml/err_msg");
                // Only the two codes decide the result; err_code and err_msg are used for logging.
                if (status == "0" && resultCode == "0")
                {
                    Km_Log.WriteLog("消费失败后自动取消订单成功!", "");
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("消费失败后自动取消订单失败！" + err_code + "错误描述:" + err_msg, "");
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and become -1. Unlike the other gateway calls, there is no
                // cashier step here.
                Km_Log.WriteLog("取消订单返回数据：异常:" + e.Message.ToString(), "");
                return -1;
            }
            #endregion
        }

        /// <summary>
        /// 打印文件.
        /// </summary>
        /// <param name="path">路径.</param>
        /// <param name="flowno">交易流水号.</param>
        /// <param name="operno">操作人.</param>
        /// <param name="datetime">日期时间.</param>
        /// <param name="money">金额.</param>
        /// <param name="trade_type">交易类型.</param>
        /// <param name="transaction_id">交易单号.</param>
        /// <param name="OrderNo">订单号.</param>
        /// <param name="bankOrderNo">银行订单号.</param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id, string OrderNo, string bankOrderNo)
        {
            // Builds a fixed-layout receipt with CRLF line endings. The three optional fields are
            // printed only when not empty; callers pass "" for the ones they lack.
            StringBuilder printText = new StringBuilder();
            printText.Append("           POS签购单           \r\n");
            printText.Append("-------------------------------\r\n");
            printText.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            printText.Append("日期时间: " + datetime + "\r\n");
            printText.Append("金额: RMB " + money + "\r\n");
            printText.Append("交易类型: " + trade_type + "\r\n");
            // An empty transaction_id skips the platform order number line entirely.
            if (transaction_id != "")
            {
                // The platform order number is split over two lines: the first 15 characters, then
                // up to 17 more. A 32-character id prints as 15 + 17, a 20-character one as 15 +
                // 5, and anything past 32 characters is not printed.
                printText.Append("平台订单号：" + transaction_id.Substring(0, Math.Min(15, transaction_id.Length)) + "\r\n");

                if (transaction_id.Length > 15)
                {
                    // Start index 15 is within range because this runs only when the length is
                    // over 15; Math.Min caps the count at what is left.
                    printText.Append(transaction_id.Substring(15, Math.Min(17, transaction_id.Length - 15)) + "\r\n");
                }
            }
            if (OrderNo != "")
            {

                printText.Append("聚合订单号：" + OrderNo + "\r\n");
            }
            if (bankOrderNo != "")
            {

                printText.Append("银行订单号：" + bankOrderNo + "\r\n");
            }
            printText.Append("-------------------------------\r\n");
            printText.Append("            仅供参考             \r\n");
            // Encoding.Default is the process's default encoding, used so the Chinese labels come
            // out in that encoding.
            byte[] info = System.Text.Encoding.Default.GetBytes(printText.ToString());
            // FileMode.Create truncates any earlier receipt at the same path, so each call leaves
            // only the latest receipt.
            FileStream txtfile = new FileStream(path, FileMode.Create, FileAccess.Write);
            txtfile.Write(info, 0, info.Length);
            txtfile.Close();
        }

        //获取返回的XML节点信息
        public string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            // Returns the inner text of the node at the XPath, or "" when the string
            // UnionPay_Xsubs gives for the path is not found after position 0 of the raw reply.
            String rt = "";
            XmlDocument xmldoc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // reply.
            xmldoc.XmlResolver = null;

            // LoadXml throws XmlException on a reply that is not well-formed XML; every caller in
            // this class makes the call inside its own try.
            xmldoc.LoadXml(xml);
            string text = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            // The node is read only when the check text occurs after the first character of the
            // reply; otherwise the method returns "".
            if(xml.IndexOf(text) > 0)
                rt = xmldoc.SelectSingleNode(xpathChiefComplaint).InnerText;            
            return rt;
        }
        #region 加密
        /// <summary>
        /// Signs a request in place. Keys are sorted, and each non-empty value except sign and key
        /// is joined as k=v&amp;. Then "key=" plus the private key is appended, and the upper-cased
        /// result of MD5Util.GetMD5 over that string with utf-8 is added as sign. For mch_id=A and
        /// nonce_str=x the signed text is "mch_id=A&amp;nonce_str=x&amp;key=" followed by the key.
        /// </summary>
        private static void createSign(string privatekey, IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();    //声明一个StringBuilder 类型
            // Keys are copied into an ArrayList so they can be sorted without changing the
            // dictionary.
            ArrayList akeys = new ArrayList(parameter.Keys);    //将提交的参数集合转换为数组
            // ArrayList.Sort uses the default comparer for strings, and the signed order follows
            // that comparison.
            akeys.Sort();   //排序
            foreach (string k in akeys)  //遍历加密集合
            {
                // The cast requires every value to be a string; any other type throws
                // InvalidCastException.
                string v = (string)parameter[k];
                // Null and empty values are left out of the signed text entirely, so an empty
                // transaction_id is neither signed nor affects the hash.
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0 && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            // The key is always last and is added even when empty.
            sb.Append("key=" + privatekey); //拼接支付密钥
            string sign = MD5Util.GetMD5(sb.ToString(), "utf-8").ToUpper(); //MD5加密拼接后的字符串
            // Add throws if a sign key already exists, so each dictionary can be signed only once.
            parameter.Add("sign", sign);    //添加到Map集合中
        }

        #endregion

        //订单人工核实
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            // Hands an unresolved order to the cashier with ErrMsg as the explanation.
            // Union_Result decides the return value: 1 when confirmed, -1 otherwise.
            FrmEndOrderByCasher newfrm = new FrmEndOrderByCasher(ErrMsg);
            newfrm.ShowDialog();
            // On confirmation the receipt is written with order_no in the flow-number field and
            // the order number the cashier entered printed as the platform order number.
            if (newfrm.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");               
                // Same receipt path as the automatic success paths, so a manual confirmation
                // overwrites any earlier receipt there.
                string textPath = Km_Log.AppDir + "\\ kmprintfile.txt";                
                // The amount printed is whatever SaleMoney holds at this point, which a successful
                // query may already have replaced with the gateway's total.
                WritePrintFile(textPath, order_no, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), trade_type, newfrm.Union_OrderNo, "", "");
                if (File.Exists(textPath))
                {
                    _auo_param.PrintFile = textPath;
                }
                // CardNo becomes the fixed "人工确认" prefix followed by the cashier-entered order
                // number, marking the result as manually confirmed.
                _auo_param.CardNo = "人工确认" + newfrm.Union_OrderNo;
                return 1;
            }
            else
            {
                // A declined confirmation leaves PrintFile and CardNo as they were and returns -1.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
    }

}

/*
 * Drives a card payment terminal through one native library entry point for these operations:
 * sign-in, balance query, sale, recall, return, reprint, transaction-list query and settlement.
 * Each public override stores the caller's parameter object in _auo_param, checks that the library
 * file exists, and fills a msg_in request with a transaction code and optional amount and trace
 * values. It then calls Ecr_Dll_Trans, waits through UnionPay_Delay, and treats the call as
 * successful only when the call returns 0 and rspcode is "00". Recall, reprint and return first
 * collect original-transaction data and amounts through modal dialogs. Every method returns 1 on
 * success or -1 otherwise and writes its message to msg.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    //陕西银博POS
    public class Km_UnionPayu : Km_UnionPayClass
    {
        //YBMISPOS.DLL参数
        private struct msg_in
        {
            /// <summary>
            /// Holds the transaction code sent to the library; the methods here send "00", "02",
            /// "03", "22", "23", "25", "P1" or "P2".
            /// </summary>
            public string transtype; //[in]交易信息//02：结算 
            /// <summary>
            /// Holds the amount in cents as 12 zero-padded digits, for example 12.34 becomes
            /// "000000001234". Calls that carry no amount set this to the empty string.
            /// </summary>
            public string amount;//12位，交易金额
            /// <summary>
            /// Return fills this field with the reference number from its dialog; every other
            /// method leaves it empty.
            /// </summary>
            public string olddate; //8位，原交易日期（MMDDYYYY）
            /// <summary>
            /// Recall and reprint put the zero-padded original serial number here. Return puts the
            /// zero-padded original authorization id here.
            /// </summary>
            public string oldtrace;//6位,原交易流水
            public string oldrrn;//12位
            /// <summary>
            /// Filled from OperNo; only the balance query trims it first.
            /// </summary>
            public string opernum;//6位 收银员号
        }

        //YBMISPOS.DLL参数
        private struct msg_out
        {
            /// <summary>
            /// Success requires "00" here and also a return value of 0 from the call itself; any
            /// other combination is reported as failure.
            /// </summary>
            public string rspcode; //[out]返回码
            public string rspmsg;//返回提示信息
            /// <summary>
            /// Besides rspcode and rspmsg, only transcardnum is read, and it is copied to CardNo
            /// after a successful sale, recall or return. The remaining fields still matter because
            /// their order defines the structure layout the library writes into.
            /// </summary>
            public string transamount;//交易金额
            public string merchantname;
            public string merchantnum;
            public string terminalnum;
            public string transcardnum;
            public string expdate;//有效期
            public string batchnum;
            public string postracenum;
            public string oldpostracenum;
            public string transdate;
            public string transtime;
            public string authornum;
            public string refno;
            public string issur;
            public string cardname;
            public string crdidx;
            public string pid;
            public string reference;
        }
        /// <summary>
        /// Both structs go by reference and have no layout or marshalling attributes, so they use
        /// the default sequential layout and default string marshalling. Reordering, adding or
        /// removing fields in either struct changes what the native side sees.
        /// </summary>
        [DllImport("YBMISPOS.dll")]
        private static extern int Ecr_Dll_Trans(ref msg_in vData, ref msg_out vRspData);

        /// <summary>
        /// Holds the parameter object of the most recent public call; each method reassigns it on
        /// entry and writes results and messages through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;


        /// <summary>
        /// The text after the asterisk is this class's own name; the text before it is a display
        /// label with a "U:" prefix.
        /// </summary>
        public static string UnionType = "U:陕西银博建行*Km_UnionPayu";

        /// <summary>
        /// 构造函数
        /// </summary>
        public Km_UnionPayu()
        {
        }

        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The balance query sends code "03" with no amount or trace and shows no dialog.
            _auo_param = auo_param;

            // The relative path resolves against the current working directory. When the file is
            // missing, the method returns -1 before any dialog or native call, with a message that
            // names that directory.
            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }

            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();

            inPar.transtype = "03";
            inPar.amount = "";
            inPar.opernum = _auo_param.OperNo.Trim();
            inPar.olddate = "";
            inPar.oldtrace = "";
            inPar.oldrrn = "";
            try
            {
                // The call sits inside the try, so failures to load the library or find the entry
                // point end in the catch block and return -1.
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

                // Called with 1000 after every call, before the result is inspected, whether the
                // call succeeded or failed.
                UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查询余额成功! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "查询余额成功!";
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查询余额失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "查询余额失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    // When the call itself fails, the outPar strings may never have been filled.
                    // Concatenating a null string gives an empty string, so the message still
                    // builds.
                    Km_Log.WriteLog("UnionPay", "查询余额失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "查询余额失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

                // Reached only after both checks pass; msg already holds the success text set
                // above.
                return 1;
            }
            catch (Exception ex)
            {
                // The exception text is logged and then returned in msg with a "提示:" prefix, which
                // every catch block in this class uses.
                string showMsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }

            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();
            // RetType is set only while the dialog is open and is cleared right after it, so it
            // comes back empty whichever way the dialog closed.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm frm4 = new Km_UnionRetMemoBankForm(_auo_param);
            frm4.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns value from the dialog means cancellation, and the method stops with
            // -1 before asking for an amount.
            if (frm4.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string OrgSerialNo, OrgPrintFile;
            string TransAmt;
            long total;
            OrgSerialNo = frm4.OrgSerialNo;

            // The money dialog is given this instance. Once it closes, the amount is read from the
            // inherited is_money, and an empty value counts as cancellation.
            Km_UnionMoneyForm frmSM = new Km_UnionMoneyForm(this);

            frmSM.ShowDialog();

            TransAmt = is_money;
            if (TransAmt == "")
            {
                _auo_param.msg = ("取消银联卡撤销操作!");
                return -1;
            }
            // Scales to cents and rounds to an integer, for example "12.34" gives 1234.
            // Convert.ToInt64 rounds a half-cent to even, so 12.345 gives 1234.
            total = Convert.ToInt64(Convert.ToDecimal(TransAmt) * 100);
            // Left-pads with zeros to 12 characters, so 1234 becomes "000000001234". A value of
            // more than 12 digits gives a negative count, and the string constructor throws. That
            // happens outside the try, so the exception reaches the caller.
            TransAmt = new string('0', (12 - total.ToString().Length)) + total.ToString();
            // Pads the serial number to 6 characters, so "123" becomes "000123"; more than 6
            // characters after trimming makes the string constructor throw.
            OrgSerialNo = new string('0', (6 - OrgSerialNo.Trim().Length)) + OrgSerialNo;
            // The recall request uses code "23" and carries the amount and the original serial
            // number; the date and reference fields stay empty.
            inPar.transtype = "23";
            inPar.amount = TransAmt;
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = "";
            inPar.oldtrace = OrgSerialNo;
            inPar.oldrrn = "";
            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

                UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易成功!返回值:[" + outPar.rspcode + "]");
                        Km_Log.WriteLog("UnionPay", "开始打印银联小票");
                        // The card number is copied only on success, so a failed recall leaves
                        // CardNo as it was.
                        _auo_param.CardNo = outPar.transcardnum;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "撤销交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "撤销交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

            
                //默认打印文件
                OrgPrintFile = "c:\\r-pos\\print\\prtinv.txt";

                // PrintFile is set to a fixed path only on the success path; every failure return
                // leaves it unchanged.
                _auo_param.PrintFile = OrgPrintFile;
                //更新输入输出参数
                _auo_param.msg = "撤销交易成功";
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 重打印前一笔交易缓冲数据
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }

            string OrgSerialNo, OrgPrintFile;
            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();
            // Reprint asks only for the original serial number; it takes no amount and shows no
            // money dialog.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm frm3 = new Km_UnionRetMemoBankForm(_auo_param);
            frm3.ShowDialog();
            _auo_param.RetType = "";
            if (frm3.Returns == "")
            {
                _auo_param.msg = "提示:重新打印被取消";
                return -1;
            }
            // Pads to 6 characters, so "45" becomes "000045"; the length check uses the trimmed
            // value.
            OrgSerialNo = new string('0', (6 - frm3.OrgSerialNo.Trim().Length)) + frm3.OrgSerialNo;
            // The reprint request uses code "P1" and carries only the padded serial number and the
            // operator.
            inPar.transtype = "P1";
            inPar.amount = "";
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = "";
            inPar.oldtrace = OrgSerialNo;
            inPar.oldrrn = "";
            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

                UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印交易成功!返回值:[" + outPar.rspcode + "]");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印交易失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "重打印交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印交易失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "重打印交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }
                //默认打印文件
                OrgPrintFile = "c:\\r-pos\\print\\prtinv.txt";

                // On success the caller gets the same fixed print file path that sale, recall,
                // return and settlement use.
                _auo_param.PrintFile = OrgPrintFile;
                //更新输入输出参数
                _auo_param.msg = "重打印交易成功";
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 选择退货交易
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }
            string OrgSerialNo, OrgAuthId, OrgPrintFile, OrgReferNo;
            string TransAmt;
            long total;
            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();
            // This first dialog chooses the kind of return; an empty choice cancels with -1.
            Km_UnionRetTypeSelect frm9 = new Km_UnionRetTypeSelect();
            frm9.ShowDialog();
            if (frm9.Returns == "")
            {
                _auo_param.msg = ("取消交易选择");
                return -1;
            }
            if (frm9.Returns == "撤消交易")
            {
                // Delegates the whole flow to UnionPay_Recall with the stored parameter object.
                // Recall repeats the library check and shows its own dialogs, and its result is
                // returned unchanged.
                return UnionPay_Recall(_auo_param);
            }
            // Unlike recall, return asks for the amount before the original-transaction dialog, so
            // cancelling the amount skips that dialog entirely.
            Km_UnionMoneyForm frmSM = new Km_UnionMoneyForm(this);

            frmSM.ShowDialog();

            TransAmt = is_money;
            if (TransAmt == "")
            {
                _auo_param.msg = ("取消银联卡退货操作!");
                return -1;
            }
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm frm8 = new Km_UnionRetMemoBankForm(_auo_param);
            frm8.ShowDialog();
            _auo_param.RetType = "";
            if (frm8.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            OrgSerialNo = frm8.OrgSerialNo;
            OrgAuthId = frm8.OrgAuthId;
            OrgReferNo = frm8.OrgReferNo;
            // Uses the same cents scaling and 12-digit padding as recall and sale; here too it
            // runs before the try.
            total = Convert.ToInt64(Convert.ToDecimal(TransAmt) * 100);
            TransAmt = new string('0', (12 - total.ToString().Length)) + total.ToString();
            // The authorization id is padded to 6 characters without trimming, so "789" becomes
            // "000789".
            OrgAuthId = new string('0', (6 - OrgAuthId.Length)) + OrgAuthId;
            // The return request uses code "25". The reference number goes into olddate, the
            // padded authorization id into oldtrace and the serial number into oldrrn.
            inPar.transtype = "25";
            inPar.amount = TransAmt;
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = OrgReferNo;
            inPar.oldtrace = OrgAuthId;
            inPar.oldrrn = OrgSerialNo;
            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

               UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货交易成功!返回值:[" + outPar.rspcode + "]");
                        Km_Log.WriteLog("UnionPay", "开始打印银联小票");
                        // After a successful return the card number is copied from the response,
                        // the same as in sale and recall.
                        _auo_param.CardNo = outPar.transcardnum;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货交易失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "退货交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "退货交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

                //默认打印文件
                OrgPrintFile = "c:\\r-pos\\print\\prtinv.txt";

                _auo_param.PrintFile = OrgPrintFile;
                //更新输入输出参数
                _auo_param.msg = "退货交易成功";
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 消费交易
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // A sale takes its amount from SaleMoney with no dialog. For example, 100 becomes
            // 10000 cents and then "000000010000".
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }
            string TransAmt, OrgPrintFile;
            long total;

            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();

            // This conversion and the padding after it run before the try, so bad or oversized
            // amounts throw to the caller instead of returning -1.
            total = Convert.ToInt64(Convert.ToDecimal(_auo_param.SaleMoney) * 100);
            TransAmt = new string('0', (12 - total.ToString().Length)) + total.ToString();
            // The sale request uses code "22" with only the amount and the operator filled.
            inPar.transtype = "22";
            inPar.amount = TransAmt;
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = "";
            inPar.oldtrace = "";
            inPar.oldrrn = "";
            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

                UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费交易成功!返回值:[" + outPar.rspcode + "]");
                        Km_Log.WriteLog("UnionPay", "开始打印银联小票");
                        // The card number from the response is stored for the caller only after a
                        // successful sale.
                        _auo_param.CardNo = outPar.transcardnum;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费交易失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "消费交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "消费交易失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

                //默认打印文件
                OrgPrintFile = "c:\\r-pos\\print\\prtinv.txt";

                _auo_param.PrintFile = OrgPrintFile;
                //更新输入输出参数
                _auo_param.msg = "消费交易成功";
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 查询交易流水
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }

            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();

            // The transaction-list query sends code "P2" with no amount or trace.
            inPar.transtype = "P2";
            inPar.amount = "";
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = "";
            inPar.oldtrace = "";
            inPar.oldrrn = "";

            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

                UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查询交易流水成功!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查询交易流水失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "查询交易流水失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查询交易流水失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "查询交易流水失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

                // Success returns 1 without setting msg or PrintFile, so both keep whatever values
                // they had before.
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 银联卡结算
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }

            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();
            string OrgPrintFile;

            // Sends code "02", which the transtype field's comment marks as settlement.
            inPar.transtype = "02";
            inPar.amount = "";
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = "";
            inPar.oldtrace = "";
            inPar.oldrrn = "";

            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);

                UnionPay_Delay(1000);

                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算成功!返回值:[" + outPar.rspcode + "]");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "结算失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "结算失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

                //自定义打印文件
                OrgPrintFile = "c:\\r-pos\\print\\prtinv.txt";
                // Settlement is the only call without a dialog that sets PrintFile on success.
                _auo_param.PrintFile = OrgPrintFile;

                //更新输入输出参数
                _auo_param.msg = "结算成功";
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

        /// <summary>
        /// 银联POS签到
        /// </summary>
        /// <param name="auo_param">输入输出参数</param>
        /// <returns>1成功  -1失败</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists("YBMISPOS.dll"))
            {
                _auo_param.msg = System.Environment.CurrentDirectory + "目录下未找到动态库文件YBMISPOS.dll!";
                return -1;
            }

            msg_in inPar = new msg_in();
            msg_out outPar = new msg_out();

            // Sign-in sends code "00" with only the operator number filled.
            inPar.transtype = "00";
            inPar.amount = "";
            inPar.opernum = _auo_param.OperNo;
            inPar.olddate = "";
            inPar.oldtrace = "";
            inPar.oldrrn = "";

            try
            {
                int iResult = Ecr_Dll_Trans(ref inPar, ref outPar);
                
                UnionPay_Delay(1000);
                
                if (iResult == 0)
                {
                    if (outPar.rspcode == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到成功!返回值:[" + outPar.rspcode + "]");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "签到失败!返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                        _auo_param.msg = "签到失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到失败! 返回值:[" + outPar.rspcode + "] 返回信息:" + outPar.rspmsg);
                    _auo_param.msg = "签到失败!返回值:[" + outPar.rspcode + "]返回信息:" + outPar.rspmsg;
                    return -1;
                }

                // As with the transaction-list query, success returns 1 without writing a message
                // to msg.
                return 1;
            }
            catch (Exception ex)
            {
                string showMsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", showMsg);
                _auo_param.msg = "提示:" + showMsg;
                return -1;
            }
        }

    }
}

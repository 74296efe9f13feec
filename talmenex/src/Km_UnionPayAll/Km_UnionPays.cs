/*
 * Drives bank card transactions through the native POSMIS.dll entry point DoTrans, with one public
 * override per transaction kind: sign-in, balance, sale, void, refund, reprint and settlement.
 * Each method stores the caller's Km_UnionPayParm in _auo_param and fills a req_msg with a type
 * code, a twelve-digit amount in cents and the cashier and operator numbers padded to eight
 * characters. It then calls DoTrans with an empty rsp_msg that comes back filled. A DoTrans return
 * of 0 together with a response code starting with "00" counts as success; any other outcome
 * writes a reason into the parameter's msg field and returns -1. Void, refund and single-receipt
 * reprint first collect original-transaction details through modal dialogs (void and refund also
 * ask for an amount) and return -1 if the user cancels. On success most methods point PrintFile at
 * toprint.txt under AppDir and return 1.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPays : Km_UnionPayClass
    {
        /// <summary>
        /// Identifier text for this interface; the part after the asterisk matches the class name.
        /// </summary>
        public static string UnionType = "S:瑞柏BCASIII银联接口*Km_UnionPays";

        /// <summary>
        /// Parameter object of the current call. Each public method assigns it first, then reads
        /// the cashier, operator, amount and AppDir from it and writes msg, CardNo, SaleMoney and
        /// PrintFile back, so results reach the caller through the object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Performs one transaction. The request goes by value, the response by reference so the
        /// DLL can write into it, and the third argument is a text buffer. A return of 0 means only
        /// that the call itself worked; the bank's answer is judged separately from the response
        /// code.
        /// </summary>
        [DllImport("POSMIS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 DoTrans(req_msg requestMsg, ref rsp_msg responseMsg, StringBuilder strParamFileName);

        #region 结构体

        /// <summary>
        /// Request layout passed to DoTrans. Its string fields carry no MarshalAs attribute, so
        /// default struct marshaling sends them as pointers to ANSI null-terminated strings rather
        /// than fixed inline buffers. Every method here assigns all eight fields, using empty
        /// strings for those it does not need.
        /// </summary>
        public struct req_msg
        {
            public string szTransType;      // 交易类型
            public string szAmount;         // 金额, 12位, 单位:分
            public string szOrgDate;        // 原日期, 4位, MMDD
            public string szOrgTrace;       // 原交易流水,6位
            public string szOrgRrn;         // 原检索参考号, 12位
            public string szEcrTid;         // 商户端终端号, 8位, 商户端终端编号
            public string szEcrUid;         // 商户端交易用户, 8位, 商户端交易用户标识, 65535表示不验证
            public string szTransMemo;      // 备注
        }

        /// <summary>
        /// Response layout filled by DoTrans. Every field is an inline fixed-size ANSI buffer, so
        /// field order and SizeConst values must match the native structure byte for byte; changing
        /// one size shifts every later field.
        /// </summary>
        public struct rsp_msg
        {
            /// <summary>
            /// SizeConst counts bytes including the terminating null, which is why most sizes are
            /// one more than the stated digit count, e.g. the 12-digit amount in 13 bytes. A field
            /// read back holds only the characters before the first null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szrspcode;        // 响应码, 3位  
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szrspmsg;         // 响应消息, 40*3位(银行原话)  
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szAmount;         // 交易金额,12位  
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szMerchName;      // 商户名称, 40位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szMerchId;        // 商户代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTermId;         // 终端号, 8位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szCardNo;         // 卡号, 20位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szExpDate;        // 有效期, 4位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szBatchNo;        // 批次号, 6位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;        // pos终端凭证号(6位)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szOrgTraceNo;     // 原POS终端凭证号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTransDate;      // POS终端的交易日期,8位(格式:YYYYMMDD)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTransTime;      //  POS终端的交易时间, 6位(格式:HHMMSS)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szAuthCode;       // 授权码, 6位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRRN;            // 检索参考号, 12位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string szIssurId;        // 发卡行代码,11位  
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string szCardName;       // 卡片发行编码, 20位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string szCrdIdx;         // 卡片类型, 3位, "DEBIT     "表示借记卡, "CREDIT    "表示信用卡, "UNKNOWN   "未知
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szSubMerchId;     // pos商户号, 6位
        }
        #endregion

        #region 银联接口
        /// <summary>
        /// Sends type code "03" with a zero amount and reports only success or failure. On success
        /// it returns 1 without setting msg, CardNo or PrintFile, since nothing in the response
        /// besides the code is read.
        /// </summary>
        public override Int32 UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);

            req_msg req = new req_msg();
            // rsp_msg starts with all strings null. If DoTrans returns 0 without filling
            // szrspcode, the Substring check below throws NullReferenceException, which the catch
            // turns into -1.
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);
            req.szTransType = "03";
            req.szAmount = "000000000000";
            req.szOrgDate = "";
            req.szOrgTrace = "";
            req.szOrgRrn = "";
            // Pads the cashier number with spaces to exactly eight characters, e.g. "12" becomes
            // "12" plus six spaces. A value longer than eight makes the count negative, and the
            // String constructor then throws ArgumentOutOfRangeException. This happens before the
            // try, so that exception reaches the caller instead of becoming a -1 result.
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            // The operator number gets the same eight-character padding and the same length limit.
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";

            // The third DoTrans argument is this fixed text in a buffer with a capacity of 128,
            // the same in every method here.
            strParamFileName.Append("0x00");
            try
            {
                // DoTrans returns Int32, which is widened to Int64 here. The call runs
                // synchronously, and UnionPay_Delay(1000) follows it on every path that got a
                // return value, before the result is examined.
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                // Two checks run in order. A nonzero return means the DLL call failed and the
                // response is not read; a zero return still needs a good response code.
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    // Only the first two characters of the response code are compared. If the code
                    // is shorter than two characters, Substring throws and the catch below turns
                    // it into -1 with the exception text in msg.
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查余额操作完成!");
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查余额操作失败!失败code：" + rep.szrspcode);
                        Km_Log.WriteLog("UnionPay", "查余额操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "查余额操作失败!失败原因：" + rep.szrspmsg;
                        // A response code other than "00" is a refusal. Both the code and the
                        // message are logged, but msg carries only the message.
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    // msg gets fixed text here because the response is not read when the call
                    // itself fails.
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }
        }

        /// <summary>
        /// Voids an earlier transaction. One dialog collects the original serial number and a
        /// second collects the amount; then type code "23" goes to DoTrans with that serial as the
        /// original trace. On success the card number and the amount sent come back in CardNo and
        /// SaleMoney, and PrintFile is set. UnionPay_Return also lands here when the user picks the
        /// void option.
        /// </summary>
        public override Int32 UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);
            string sMoney, szAmount, szStanNumber;
            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);

            // RetType is set only while the dialog is open, because the dialog receives the same
            // parameter object. It is cleared right after so later calls on this object see it
            // empty.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm OrgBankForm = new Km_UnionRetMemoBankForm(auo_param);
            OrgBankForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the dialog means the user backed out; nothing has been sent to
            // DoTrans yet.
            if (OrgBankForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return (-1);
            }
            szStanNumber = OrgBankForm.OrgSerialNo;
            // The amount dialog receives this instance. Once it closes, the amount is read from
            // is_money, where an empty string means cancel.
            Km_UnionMoneyForm SaleMonty = new Km_UnionMoneyForm(this);
            SaleMonty.ShowDialog();
            sMoney = is_money;
            if (sMoney == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return (-1);
            }

            req.szTransType = "23";
            // Converts yuan text to whole cents. For "12.34" the double product can come out just
            // under 1234, and Convert.ToInt32 rounds to the nearest integer rather than
            // truncating, giving 1234. Non-numeric text throws FormatException and amounts above
            // Int32.MaxValue cents throw OverflowException, both before the try.
            Int32 liMoney = Convert.ToInt32(Convert.ToDouble(sMoney) * 100); 
            // The twelve-zero format left-pads to twelve digits, so 1234 becomes "000000001234".
            // An Int32 has at most ten digits, so any amount of zero or more gives exactly twelve
            // characters.
            szAmount = liMoney.ToString("000000000000");
            req.szAmount = szAmount;
            req.szOrgDate = "";
            // For a void, the serial number from the dialog goes in the original-trace field, and
            // the original date and reference stay empty.
            req.szOrgTrace = szStanNumber;
            req.szOrgRrn = "";
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";

            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费撤销操作完成!");
                        // CardNo comes from the response, while SaleMoney is rebuilt from the
                        // request amount: "000000001234" parses to 1234 and divides to 12.34,
                        // overwriting the previous SaleMoney.
                        _auo_param.CardNo = rep.szCardNo;
                        _auo_param.SaleMoney = Convert.ToDouble(req.szAmount) / 100;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费撤销失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "消费撤销失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }
            //打印小票
            Km_Log.WriteLog("UnionPay", "开始打印小票!");
            // Printing is not done here. The path of toprint.txt under AppDir is handed back in
            // PrintFile, and a missing file is only logged, so the method still returns 1 with
            // that path.
            string sPrintFile = _auo_param.AppDir + "\\toprint.txt";
            if (!File.Exists(sPrintFile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + sPrintFile + "不存在!");
            }
            _auo_param.PrintFile = sPrintFile;
            Km_Log.WriteLog("UnionPay", "撤销成功!");
            return 1;
            
        }

        /// <summary>
        /// Asks for a reprint with type code "A0", with no amount or original reference. Like the
        /// other receipt-producing methods, it returns the toprint.txt path in PrintFile on
        /// success.
        /// </summary>
        public override Int32 UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);

            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);

            req.szTransType = "A0";
            // The amount is left empty here, unlike the zero-filled amount sent by balance and
            // sign-in.
            req.szAmount = "";
            req.szOrgDate = "";
            req.szOrgTrace = "";
            req.szOrgRrn = "";
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";
            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印操作完成!");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "重打印操作失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }

            //打印小票
            Km_Log.WriteLog("UnionPay", "开始打印小票!");
            string sPrintFile = _auo_param.AppDir + "\\toprint.txt" ;
            if (!File.Exists(sPrintFile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + sPrintFile + "不存在!");
            }
            _auo_param.PrintFile = sPrintFile;

            return 1;

        }

        /// <summary>
        /// Reprints a chosen earlier receipt. The original-transaction dialog runs with RetType set
        /// for reprint, its serial number goes into the original-trace field and type code "A1" is
        /// sent. No amount dialog is shown.
        /// </summary>
        public override Int32 UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);
            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm OrgBankForm = new Km_UnionRetMemoBankForm(auo_param);
            OrgBankForm.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the dialog returns -1 before any DLL call, so no reprint is requested.
            if (OrgBankForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return (-1);
            }
            string szStanNumber = OrgBankForm.OrgSerialNo;

            req.szTransType = "A1";
            req.szAmount = "";
            req.szOrgDate = "";
            req.szOrgTrace = szStanNumber;
            req.szOrgRrn = "";
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";
            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印操作完成!");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "重打印操作失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }

            //打印小票
            Km_Log.WriteLog("UnionPay", "开始打印小票!");
            string sPrintFile = _auo_param.AppDir + "\\toprint.txt" ;
            if (!File.Exists(sPrintFile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + sPrintFile + "不存在!");
            }
            _auo_param.PrintFile = sPrintFile;
            return 1;
        }

        /// <summary>
        /// Starts with a choice dialog. Cancelling returns -1; choosing the void option hands the
        /// same parameter object to UnionPay_Recall and returns its result; any other choice runs a
        /// refund. The refund path collects original serial, authorization and reference numbers,
        /// then an amount, and sends type code "25". On success it sets PrintFile but, unlike a
        /// void, writes neither CardNo nor SaleMoney back.
        /// </summary>
        public override Int32 UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);
            string sMoney, szStanNumber, szSaleRef, szRetNumber;

            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);

            Km_UnionRetTypeSelect SelectTitle = new Km_UnionRetTypeSelect();
            SelectTitle.ShowDialog();
            if (SelectTitle.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return (-1);
            }
            // 消费撤销
            if (SelectTitle.Returns == "撤消交易")
                return (UnionPay_Recall(auo_param));

            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm OrgBankForm = new Km_UnionRetMemoBankForm(auo_param);
            OrgBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (OrgBankForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return (-1);
            }
            szStanNumber = OrgBankForm.OrgSerialNo;
            // The authorization and reference numbers are read only on the refund path; the void
            // path uses just the serial number.
            szRetNumber = OrgBankForm.OrgAuthId;
            szSaleRef = OrgBankForm.OrgReferNo;
            Km_UnionMoneyForm SaleMonty = new Km_UnionMoneyForm(this);
            SaleMonty.ShowDialog();
            sMoney = is_money;
            if (sMoney == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return (-1);
            }
            req.szTransType = "25";
            // Uses the same yuan-to-cents conversion as the void. sMoney is then reused to hold
            // the twelve-digit cent string, e.g. "5" becomes 500 and then "000000000500".
            Int32 liMoney = Convert.ToInt32(Convert.ToDouble(sMoney) * 100);
            sMoney = liMoney.ToString("000000000000");
            req.szAmount = sMoney;
            req.szOrgDate = szStanNumber;
            req.szOrgTrace = szRetNumber;
            req.szOrgRrn = szSaleRef;
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";

            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货操作完成!");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "退货操作失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }
            //打印小票
            Km_Log.WriteLog("UnionPay", "开始打印小票!");
            string sPrintFile = _auo_param.AppDir + "\\toprint.txt" ;
            if (!File.Exists(sPrintFile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + sPrintFile + "不存在!");
            }
            _auo_param.PrintFile = sPrintFile;
            Km_Log.WriteLog("UnionPay", "退货操作成功!");
            return 1;
        }

        /// <summary>
        /// Charges SaleMoney without any dialog. The amount comes from the parameter object and is
        /// sent in cents with type code "22". On success, CardNo, the confirmed SaleMoney and
        /// PrintFile are written back.
        /// </summary>
        public override Int32 UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);

            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);
            req.szTransType = "22";

            // SaleMoney is taken in yuan, so 12.34 becomes 1234 cents. The conversion sits before
            // the try, so an amount past the Int32 cent limit, 21474836.47, throws
            // OverflowException out of the method.
            Int32 liMoney = Convert.ToInt32(_auo_param.SaleMoney*100);
            req.szAmount = liMoney.ToString("000000000000");
            req.szOrgDate = "";
            req.szOrgTrace = "";
            req.szOrgRrn = "";
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";

            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费操作完成!" + req.szAmount.ToString()+"===="+rep.szCardNo.ToString());
                        _auo_param.CardNo = rep.szCardNo;
                        _auo_param.SaleMoney = Convert.ToDouble(req.szAmount)/100;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "消费操作失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }
            //打印小票
            Km_Log.WriteLog("UnionPay", "开始打印小票!");
            string sPrintFile = _auo_param.AppDir + "\\toprint.txt";
            if (!File.Exists(sPrintFile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + sPrintFile + "不存在!");
            }
            _auo_param.PrintFile = sPrintFile;
            Km_Log.WriteLog("UnionPay", "消费操作成功!");
            return 1;
        }

        /// <summary>
        /// Sends type code "02" with SaleMoney converted to cents, the same way as a sale. On
        /// success PrintFile is set; only the response code, and the message on failure, are read
        /// from the response.
        /// </summary>
        public override Int32 UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);

            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);
            req.szTransType = "02";

            Int32 liMoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            req.szAmount = liMoney.ToString("000000000000");
            req.szOrgDate = "";
            req.szOrgTrace = "";
            req.szOrgRrn = "";
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";

            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算操作完成!");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "结算操作失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }
            //打印小票
            Km_Log.WriteLog("UnionPay", "开始打印小票!");
            string sPrintFile = _auo_param.AppDir + "\\toprint.txt";
            if (!File.Exists(sPrintFile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + sPrintFile + "不存在!");
            }
            _auo_param.PrintFile = sPrintFile;
            Km_Log.WriteLog("UnionPay", "结算操作成功!");
            return 1;
        }

        /// <summary>
        /// Sends type code "00" with a zero amount. Success returns 1 without touching PrintFile,
        /// so the parameter object keeps whatever path it already held.
        /// </summary>
        public override Int32 UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder strParamFileName = new StringBuilder(128);

            req_msg req = new req_msg();
            rsp_msg rep = new rsp_msg();
            strParamFileName = new StringBuilder(128);
            req.szTransType = "00";

            req.szAmount = "000000000000";
            req.szOrgDate = "";
            req.szOrgTrace = "";
            req.szOrgRrn = "";
            req.szEcrTid = _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length);
            req.szEcrUid = _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length);
            req.szTransMemo = "";

            strParamFileName.Append("0x00");
            try
            {
                Int64 iRst = DoTrans(req, ref rep, strParamFileName);
                UnionPay_Delay(1000);
                if (iRst == 0)
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行成功!");
                    if (rep.szrspcode.Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到操作完成!");
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "签到操作失败!失败原因：" + rep.szrspmsg);
                        _auo_param.msg = "签到操作失败!失败原因：" + rep.szrspmsg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "银联函数执行DLL调用失败！");
                    _auo_param.msg = "DLL调用失败！";
                    return -1;
                }
            }
            catch (Exception ex)
            {
                String strErrMsg = "UnionPay_Signin 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErrMsg);
                _auo_param.msg = "提示:" + strErrMsg;
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "签到操作成功!");
            return 1;
        }
        #endregion
    
    }
}

/*
 * Two payment-terminal adapters override the Km_UnionPayClass operations: balance, void, reprint,
 * refund, sale, settlement and sign-in. Each builds a pipe-delimited request and passes it, with a
 * two-digit type code, to the native umsTraditionalPay export through wf_execute. Success is
 * judged from a single status field in the response. Every operation first stores its parameter
 * object in _auo_param and checks that the DLL file exists, then reports back through that object:
 * msg for user text, SaleMoney and CardNo from the response, and PrintFile for the receipt. Public
 * operations return 1 on success and -1 on failure or cancellation. The two classes differ in
 * field layout, receipt folder, operator padding and how many channels wf_execute tries.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Adapter whose requests carry a 14-digit local timestamp in field 3 (fields counted from 0 by
    /// pipe position) and, in most requests, the operator number in field 5. It looks for receipts
    /// under AppDir\ylsw, and its wf_execute tries up to three channels.
    /// </summary>
    public class Km_UnionPayzjn : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor shaped as code:label*class name; the text after '*' is this class's
        /// own name.
        /// </summary>
        public static string UnionType = "ZJN:银联商务(浙江新)*Km_UnionPayzjn";
        /// <summary>
        /// Holds the parameter object of the operation in progress. wf_execute's exception handler
        /// writes msg through it, so it has to be set before wf_execute runs, which every operation
        /// here does on its first line.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// StdCall export with ANSI strings. psaResponse is a StringBuilder, so the marshaler hands
        /// the native side a writable buffer sized by the builder's capacity, which is 2048 at
        /// every call site in this document.
        /// </summary>
        [DllImport("umsDevTool_sp30n.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int umsTraditionalPay(string psaChannel, string psaType, string psaRequest, StringBuilder psaResponse);

        /// <summary>
        /// Balance query sent as type "03" with no amount. It returns 1 once the status field reads
        /// "00"; the response text is only logged, not copied into the parameter object.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string OrderNo, paramReq, show_string;
            StringBuilder psaResponse = new StringBuilder(2048);
            this._auo_param = auo_param;
            // The path is relative, so it is resolved against the process's current directory.
            // When the file is absent, the call fails early with msg set and the native function
            // is never reached.
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            //操作员号
            OrderNo = ("00000000" + this._auo_param.OperNo);
            // Pads to exactly eight characters by prefixing eight zeros and keeping the last
            // eight. OperNo "7" gives "00000007", an empty OperNo gives "00000000", and the ten
            // characters "1234567890" keep only "34567890".
            OrderNo = OrderNo.Substring(OrderNo.Length - 8, 8);
            //流水号
            show_string = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Fields 0 to 2 are empty, field 3 is the timestamp, field 4 is empty, field 5 is the
            // operator, and four empty fields follow.
            paramReq = "|||" + show_string + "||" + OrderNo + "||||";
            // On failure, msg shows the raw response text, which is empty if the native call threw
            // before writing anything.
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "查询余额成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "查询余额失败!返回：" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "查询余额失败:" + psaResponse.ToString(), null);
                return -1;
            }
            this._auo_param.msg = "查询余额操作完成!";
            return 1;
        }

        /// <summary>
        /// Void of an earlier transaction. The user types the original references into a dialog,
        /// the amount comes from SaleMoney, and on success SaleMoney and CardNo are replaced from
        /// the response and a receipt path is chosen.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string OrderNo, PayAmt, paramReq;
            StringBuilder psaResponse = new StringBuilder(2048);
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            this._auo_param.RetType = "撤消交易";
            // RetType is set only while the dialog is open and is reset to empty afterwards,
            // whatever the outcome. The slash-separated string is the field spec handed to the
            // form.
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm_new2 = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易批次号_20/原交易日期_14/原凭证号_20/");
            Km_UnionRetMemoBankForm_new2.ShowDialog();
            this._auo_param.RetType = "";
            // An empty Returns is how a cancelled dialog is detected; nothing is sent to the
            // terminal in that case.
            if (Km_UnionRetMemoBankForm_new2.Returns == "")
            {
                this._auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            // The local names cross over the form's properties: organReferNo receives OrgSerialNo
            // and organSerialNo receives OrgReferNo. The request uses the local names, so
            // OrgReferNo ends up in field 1 and OrgSerialNo in field 2.
            string organReferNo = Km_UnionRetMemoBankForm_new2.OrgSerialNo,
                organAuthId = Km_UnionRetMemoBankForm_new2.OrgAuthId,
                organSerialNo = Km_UnionRetMemoBankForm_new2.OrgReferNo;
            //退货金额=消费金额
            PayAmt = Math.Round(this._auo_param.SaleMoney, 2).ToString();
            //操作员号
            OrderNo = ("00000000" + this._auo_param.OperNo);
            OrderNo = OrderNo.Substring(OrderNo.Length - 8, 8);
            //撤销请求交易链接信息
            paramReq = PayAmt + "|" + organSerialNo + "|" + organReferNo + "|" + organAuthId + "||" + OrderNo + "||||";
            // Field 0 is the amount, fields 1 and 2 are the two references above, field 3 is the
            // authorization id, field 4 is empty, field 5 is the operator and fields 6 to 9 are
            // empty. The amount is Math.Round(x, 2).ToString() with no fixed format, so 10.0
            // becomes "10" and 10.5 becomes "10.5", using the current culture's decimal separator.
            if (wf_execute("02", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "撤销成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "撤销失败:" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "撤销失败:" + psaResponse.ToString(), null);
                return -1;
            }
            //参数回传
            this._auo_param.SaleMoney = Convert.ToDouble(UnionPay_Xsubs(psaResponse.ToString(), '|', 5));
            this._auo_param.CardNo = UnionPay_Xsubs(psaResponse.ToString(), '|', 9);
            string printFile = this._auo_param.AppDir + "\\ylsw\\print.txt";
            string receiptFile = this._auo_param.AppDir + "\\ylsw\\receipt.txt";
            UnionPay_Delay(200);
            // After UnionPay_Delay(200), print.txt is preferred and receipt.txt is the fallback.
            // If neither exists, PrintFile still gets the print.txt path and the absence is only
            // logged. This method does not delete either file beforehand, so a file left from an
            // earlier transaction is accepted here.
            if (!File.Exists(printFile))
            {
                if (!File.Exists(receiptFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printFile + "或" + receiptFile + "不存在!", null);
                }
                else
                {
                    printFile = receiptFile;
                }
            }
            this._auo_param.PrintFile = printFile;
            this._auo_param.msg = "撤消交易完成!";
            return 1;
        }

        /// <summary>
        /// Uses the same type code "03" and timestamp as Balance, but with a single pipe between
        /// timestamp and operator, so the operator lands in field 4 rather than field 5.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string OrderNo, show_string, paramReq;
            StringBuilder psaResponse = new StringBuilder(2048);
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            //操作员号
            OrderNo = ("00000000" + auo_param.OperNo);
            OrderNo = OrderNo.Substring(OrderNo.Length - 8, 8);
            //流水号
            show_string = DateTime.Now.ToString("yyyyMMddHHmmss");
            //重打印请求交易链接信息
            paramReq = "|||" + show_string + "|" + OrderNo + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                // Concatenating the StringBuilder calls its ToString, so the log receives the
                // response text.
                Km_Log.WriteLog("UnionPay", "重打印成功返回:" + psaResponse, null);
            }
            else
            {
                this._auo_param.msg = "重打印操作失败:" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "重打印操作失败:" + psaResponse.ToString(), null);
                return -1;
            }
            this._auo_param.msg = " 重打印操作完成!";
            return 1;
        }

        /// <summary>
        /// Refund of an earlier sale with the same dialog, field spec, request layout and type "02"
        /// as UnionPay_Recall. The difference is that both receipt files are deleted before the
        /// call, so any print.txt or receipt.txt found afterwards was written during this refund.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            this._auo_param.RetType = "退货";
            string organPayAmt, organReferNo, organAuthId, organSerialNo;
            // The RetType value "退货" set just above is what the form sees while it is shown; it is
            // cleared again once ShowDialog returns.
            var Km_UnionRetMemoBankForm_new2 = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易批次号_20/原交易日期_14/原凭证号_20/");
            string paramReq;
            StringBuilder psaResponse = new StringBuilder(2048);
            Km_UnionRetMemoBankForm_new2.ShowDialog();
            this._auo_param.RetType = "";
            if (Km_UnionRetMemoBankForm_new2.Returns == "")
            {
                this._auo_param.msg = "提示:取消银退货交易操作";
                return -1;
            }
            //退货金额=消费金额
            organPayAmt = Math.Round(this._auo_param.SaleMoney, 2).ToString();
            organReferNo = Km_UnionRetMemoBankForm_new2.OrgSerialNo;
            organAuthId = Km_UnionRetMemoBankForm_new2.OrgAuthId;
            organSerialNo = Km_UnionRetMemoBankForm_new2.OrgReferNo;
            //操作员号
            var OrderNo = ("00000000" + this._auo_param.OperNo);
            OrderNo = OrderNo.Substring(OrderNo.Length - 8, 8);
            // returnPurchase is the same StringBuilder instance as psaResponse, not a copy;
            // wf_execute fills it in place.
            var returnPurchase = psaResponse;
            string printFile = this._auo_param.AppDir + "\\ylsw\\print.txt";
            // Old receipt files are removed before the terminal call. File.Delete throws if a file
            // is locked, and that exception is not caught here.
            if (File.Exists(printFile))
            {
                File.Delete(printFile);
            }
            string receiptFile = this._auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (File.Exists(receiptFile))
            {
                File.Delete(receiptFile);
            }
            //退货请求交易链接信息
            paramReq = organPayAmt + "|" + organSerialNo + "|" + organReferNo + "|" + organAuthId + "||" + OrderNo + "||||";
            if (wf_execute("02", paramReq, returnPurchase) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡退货交易成功:" + returnPurchase.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "刷卡退货交易失败:" + returnPurchase.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡退货交易失败:" + returnPurchase.ToString(), null);
                return-1;
            }
            //同步界面参数
            this._auo_param.SaleMoney = Convert.ToDouble(UnionPay_Xsubs(returnPurchase.ToString(), '|', 5));
            // SaleMoney becomes the refunded amount from response field 5 and CardNo takes field 9
            // as raw text, the same way as in UnionPay_Recall.
            this._auo_param.CardNo = UnionPay_Xsubs(returnPurchase.ToString(), '|', 9);
            UnionPay_Delay(200);
            // Because the files were cleared before the call, whichever file is found here can
            // only come from this refund.
            if (!File.Exists(printFile))
            {
                if (!File.Exists(receiptFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printFile + "或" + receiptFile + "不存在!", null);
                }
                else
                {
                    printFile = receiptFile;
                }
            }
            this._auo_param.PrintFile = printFile;
            this._auo_param.msg = "退货操作完成!";
            return 1;
        }

        /// <summary>
        /// Purchase sent as type "01" with the rounded SaleMoney in field 0. The steps run in this
        /// order: clear old receipt files, send, copy the amount and card number back, wait, then
        /// pick the receipt file.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            //操作员号
            string PayCode = ("00000000" + this._auo_param.OperNo);
            // Same eight-character operator padding as the other operations, stored here under the
            // name PayCode.
            PayCode = PayCode.Substring(PayCode.Length - 8, 8);
            //消费金额
            string PayAmt = Math.Round(this._auo_param.SaleMoney, 2).ToString();
            string paramReq, show_string;
            StringBuilder psaResponse = new StringBuilder(2048);
            //流水号
            show_string = DateTime.Now.ToString("yyyyMMddHHmmss");
            string printFile = this._auo_param.AppDir + "\\ylsw\\print.txt";
            if (File.Exists(printFile))
            {
                File.Delete(printFile);
            }
            string receiptFile = this._auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (File.Exists(receiptFile))
            {
                File.Delete(receiptFile);
            }
            //消费请求交易链接信息
            paramReq = PayAmt + "|||" + show_string + "||" + PayCode + "||||";
            // The request is logged before sending, so a failed or throwing call still leaves it
            // on record. Example: SaleMoney 12.3 and OperNo "5" give "12.3|||<14-digit
            // time>||00000005||||".
            Km_Log.WriteLog("传入参数:" + paramReq, "", null);
            if (wf_execute("01", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡消费成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "刷卡消费交易失败:" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡消费交易失败:" + psaResponse.ToString(), null);
                return -1;
            }
            //参数回写
            this._auo_param.SaleMoney = Convert.ToDouble(UnionPay_Xsubs(psaResponse.ToString(), '|', 5));
            // If field 5 of a successful reply reads "12.30", SaleMoney becomes 12.3.
            this._auo_param.CardNo = UnionPay_Xsubs(psaResponse.ToString(), '|', 9);
            UnionPay_Delay(200);
            if (!File.Exists(printFile))
            {
                if (!File.Exists(receiptFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printFile + "或" + receiptFile + "不存在!", null);
                }
                else
                {
                    printFile = receiptFile;
                }
            }
            this._auo_param.PrintFile = printFile;
            this._auo_param.msg = "刷卡消费完成!";
            return 1;
        }

        /// <summary>
        /// Settlement sends a type "03" request with the same layout as Balance. It clears the
        /// receipt files first and then looks for the settlement printout the same way Sale does.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            //操作员号
            string OrderNo = ("00000000" + this._auo_param.OperNo);
            OrderNo = OrderNo.Substring(OrderNo.Length - 8, 8);
            string show_string2 = Math.Round(this._auo_param.SaleMoney, 2).ToString(),
                show_string;
            //结算请求交易链接信息
            string paramReq;
            StringBuilder psaResponse = new StringBuilder(2048);
            //流水号
            show_string = DateTime.Now.ToString("yyyyMMddHHmmss");
            string printFile = this._auo_param.AppDir + "\\ylsw\\print.txt";
            if (File.Exists(printFile))
            {
                File.Delete(printFile);
            }
            string receiptFile = this._auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (File.Exists(receiptFile))
            {
                File.Delete(receiptFile);
            }
            // Field 3 is the timestamp, field 5 the operator; no amount is sent.
            paramReq = "|||" + show_string + "||" + OrderNo + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("结算成功返回:" + psaResponse.ToString(), "", null);
            }
            else
            {
                this._auo_param.msg = "结算失败:" + psaResponse.ToString();
                Km_Log.WriteLog("结算失败:" + psaResponse.ToString(), "", null);
                return -1;
            }
            UnionPay_Delay(200);
            // If the terminal wrote no printout, PrintFile is still set to the print.txt path,
            // which then does not exist.
            if (!File.Exists(printFile))
            {
                if (!File.Exists(receiptFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printFile + "或" + receiptFile + "不存在!", null);
                }
                else
                {
                    printFile = receiptFile;
                }
            }
            this._auo_param.PrintFile = printFile;
            this._auo_param.msg = "刷卡消费完成!";
            return 1;
        }

        /// <summary>
        /// Sign-in sends a type "03" request with only the timestamp and operator and does no
        /// receipt handling.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            //操作员号
            string OrderNo = ("00000000" + this._auo_param.OperNo);
            OrderNo = OrderNo.Substring(OrderNo.Length - 8, 8);
            string show_string2 = Math.Round(this._auo_param.SaleMoney, 2).ToString(),
                show_string,
                paramReq;

            //交易请求链接信息
            StringBuilder psaResponse = new StringBuilder(2048);
            //流水号
            show_string = DateTime.Now.ToString("yyyyMMddHHmmss");

            // Same field positions as Balance and Settle: timestamp in field 3, operator in field
            // 5.
            paramReq = "|||" + show_string + "||" + OrderNo + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("签到成功返回:" + psaResponse.ToString(), "", null);
            }
            else
            {
                this._auo_param.msg = "签到失败:" + psaResponse.ToString();
                Km_Log.WriteLog("签到失败:" + psaResponse.ToString(), "", null);
                return -1;
            }
            this._auo_param.msg = "签到操作完成!";
            return 1;
        }

        /// <summary>
        /// Returns 0 when the status field (index 1 per UnionPay_Xsubs) reads "00", otherwise -1.
        /// It tries channel "" first, then "01", then "06", and stops at the first "00", so one
        /// request can reach the native library up to three times with the same data. On failure
        /// the caller reads whatever the last attempt left in the buffer.
        /// </summary>
        public int wf_execute(string type, string request, StringBuilder rturn)
        {
            // A null builder is replaced by a local one that the caller never sees; every call
            // site here passes its own builder.
            if (rturn == null)
            {
                rturn = new StringBuilder(2048);
            }
            // Clears the content but keeps the capacity, so the native side gets the full buffer
            // and text left over from an earlier use cannot pass the "00" check.
            rturn.Length = 0;
            try
            {
                umsTraditionalPay("", type, request, rturn);
                if (UnionPay_Xsubs(rturn.ToString(), '|', 1) == "00")
                {
                    return 0;
                }
                umsTraditionalPay("01", type, request, rturn);
                if (UnionPay_Xsubs(rturn.ToString(), '|', 1) == "00")
                {
                    return 0;
                }
                umsTraditionalPay("06", type, request, rturn);
                if (UnionPay_Xsubs(rturn.ToString(), '|', 1) == "00")
                {
                    return 0;
                }
                return -1;
            }
            catch (Exception ex)
            {
                // Exceptions from the native call, such as DllNotFoundException or
                // EntryPointNotFoundException, are logged with the type code and copied into msg,
                // then reported as -1. Each calling operation then sets msg to its own failure
                // text, so the exception detail survives only in the log.
                var Returnstr = "执行交易操作[" + type + "]异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returnstr, null);
                this._auo_param.msg = "提示:" + Returnstr;
                return -1;
            }
        }
    }

    /// <summary>
    /// Adapter with a different request layout. The operator number goes in field 5 and a value
    /// from NewPayOrderNo(1) in field 6. Receipts are looked for directly under AppDir, and
    /// wf_execute makes a single attempt on channel "01".
    /// </summary>
    public class Km_UnionPayzjtz : Km_UnionPayClass
    {
        public static string UnionType = "ZJTZ:银联商务(浙江台州)*Km_UnionPayzjtz";
        /// <summary>
        /// Set at the start of each operation and used by wf_execute's exception handler, as in the
        /// other class.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Same native export as above, declared private here, so it is reached only through this
        /// class's wf_execute.
        /// </summary>
        [DllImport("umsDevTool_sp30n.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int umsTraditionalPay(string psaChannel, string psaType, string psaRequest, StringBuilder psaResponse);

        /// <summary>
        /// Balance query sent as type "03"; as in the other class, the response is only logged.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string OrderNo, show_string;
            StringBuilder psaResponse = new StringBuilder(2048);
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }

            // Pads by prepending 8 minus length zeros, so "7" gives "00000007". OperNo must be at
            // most eight characters: a longer one makes the count negative and the string
            // constructor throws ArgumentOutOfRangeException, outside any try block.
            OrderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;
            show_string = NewPayOrderNo(1);

            // Fields 0 to 4 are empty, field 5 is the operator, field 6 is the NewPayOrderNo
            // value, and empty fields follow.
            var paramReq = "|||||" + OrderNo + "|" + show_string + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "查询余额成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "查询余额失败!返回：" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "查询余额失败:" + psaResponse.ToString(), null);
                return -1;
            }
            this._auo_param.msg = "查询余额操作完成!";
            return 1;
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string OrderNo, PayAmt;
            StringBuilder psaResponse = new StringBuilder(2048);
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }

            this._auo_param.RetType = "撤消交易";
            // The void dialog asks for a different set of references than the other class, per its
            // field spec. A second dialog then asks for the amount instead of taking SaleMoney.
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm_new2 = new Km_UnionRetMemoBankForm_new(this._auo_param, "原凭证号_6/商户流水号_20/");
            Km_UnionRetMemoBankForm_new2.ShowDialog();
            this._auo_param.RetType = "";
            // An empty Returns means the reference dialog was cancelled, and nothing further is
            // shown or sent.
            if (Km_UnionRetMemoBankForm_new2.Returns == "")
            {
                this._auo_param.msg = "取消银联撤消交易操作!";
                return -1;
            }
            // Only OrgSerialNo reaches the request, and it is placed in both field 1 and field 6.
            string organReferNo = Km_UnionRetMemoBankForm_new2.OrgSerialNo;
            string organAuthId = Km_UnionRetMemoBankForm_new2.OrgAuthId;

            // The amount is read from is_money after the money dialog closes. An empty string
            // counts as cancellation, and the value is sent as it stands, without rounding.
            Km_UnionMoneyForm Km_UnionMoneyForm2 = new Km_UnionMoneyForm(this);
            Km_UnionMoneyForm2.ShowDialog();
            PayAmt = is_money;
            if (PayAmt == "")
            {
                this._auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            OrderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;
            // Field 0 is the amount, field 1 the reference, fields 2 to 4 are empty, field 5 is
            // the operator and field 6 repeats the reference; the request is sent as type "02".
            var paramReq = PayAmt + "|" + organReferNo + "||||" + OrderNo + "|" + organReferNo + "||||";
            if (wf_execute("02", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "撤销成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "撤销失败:" + psaResponse.ToString(), null);
                this._auo_param.msg = "撤销失败:" + psaResponse;
                return -1;
            }

            this._auo_param.SaleMoney = Convert.ToDouble(UnionPay_Xsubs(psaResponse.ToString(), '|', 5));
            this._auo_param.CardNo = UnionPay_Xsubs(psaResponse.ToString(), '|', 9);
            // Receipt files here sit directly under AppDir, without the ylsw subfolder, and this
            // method does not delete them first.
            string print_file = this._auo_param.AppDir + "\\print.txt";
            string receipt_file = this._auo_param.AppDir + "\\receipt.txt";
            UnionPay_Delay(200);
            if (!File.Exists(print_file))
            {
                if (!File.Exists(receipt_file))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "或" + receipt_file + "不存在!", null);
                }
                else
                {
                    print_file = receipt_file;
                }
            }
            this._auo_param.PrintFile = print_file;
            this._auo_param.msg = "撤消交易完成!";
            return 1;
        }

        /// <summary>
        /// Reprint sent as type "03", with the operator in field 5 and field 6 left empty through
        /// PayCode.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string orderNo, PayCode;
            StringBuilder psaResponse = new StringBuilder(2048);
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            // PayCode stays empty, so field 6 of the request is empty.
            PayCode = "";

            //操作员号
            orderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;

            var paramReq = "|||||" + orderNo + "|" + PayCode + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "重打印成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "重打印操作失败:" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "重打印操作失败:" + psaResponse.ToString(), null);
                return -1;
            }
            this._auo_param.msg = "重打印操作完成!";
            return 1;
        }

        /// <summary>
        /// Refund sent as type "04", with a third set of references requested in the dialog. The
        /// receipt files are cleared before sending, as in Sale.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }

            this._auo_param.RetType = "退货";
            string paymentAmount, organReferNo, organAuthId, organSerialNo, orderNo;
            // This field spec asks for a different set of references than the void dialog above.
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm_new2 = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易参考号_12/原交易日期_14/商户流水号_20/");
            Km_UnionRetMemoBankForm_new2.ShowDialog();
            this._auo_param.RetType = "";
            //身份核实取消则返回
            if (Km_UnionRetMemoBankForm_new2.Returns == "")
            {
                // Cancellation here sets Debug rather than msg, so msg keeps whatever it held
                // before this call.
                this._auo_param.Debug = "提示:取消银退货交易操作";
                return -1;
            }

            paymentAmount = Math.Round(auo_param.SaleMoney, 2).ToString();
            // The names cross over as in the other class: organReferNo holds OrgSerialNo and goes
            // into field 2, organAuthId into field 3, and organSerialNo, from OrgReferNo, into
            // field 6. Field 0 carries the rounded SaleMoney.
            organReferNo = Km_UnionRetMemoBankForm_new2.OrgSerialNo;
            organAuthId = Km_UnionRetMemoBankForm_new2.OrgAuthId;
            organSerialNo = Km_UnionRetMemoBankForm_new2.OrgReferNo;
            orderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;

            StringBuilder psaResponse = new StringBuilder(2048);

            string print_file = auo_param.AppDir + "\\print.txt";
            if (File.Exists(print_file))
            {
                File.Delete(print_file);
            }
            string receipt_file = auo_param.AppDir + "\\receipt.txt";
            if (File.Exists(receipt_file))
            {
                File.Delete(receipt_file);
            }
            var paramReq = paymentAmount + "||" + organReferNo + "|" + organAuthId + "||" + orderNo + "|" + organSerialNo + "||||";
            if (wf_execute("04", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡退货交易成功:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "刷卡退货交易失败:" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡退货交易失败:" + psaResponse.ToString(), null);
                return-1;
            }
            //同步界面参数
            this._auo_param.SaleMoney = Convert.ToDouble(UnionPay_Xsubs(psaResponse.ToString(), '|', 5));
            // Field 5 becomes the refunded SaleMoney and field 9 the card number; a non-numeric
            // field 5 throws, uncaught.
            this._auo_param.CardNo = UnionPay_Xsubs(psaResponse.ToString(), '|', 9);
            UnionPay_Delay(200);
            // Since both files were deleted before the call, a file found here was written during
            // this refund.
            if (!File.Exists(print_file))
            {
                if (!File.Exists(receipt_file))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "或" + receipt_file + "不存在!", null);
                }
                else
                {
                    print_file = receipt_file;
                }
            }
            this._auo_param.PrintFile = print_file;
            this._auo_param.msg = "退货操作完成!";
            return 1;
        }

        /// <summary>
        /// Purchase sent as type "01", following the same order as the other class's Sale: clear
        /// receipts, send, copy back, wait, pick the receipt.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            // OperNo longer than eight characters throws here, before any file is touched.
            string orderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;
            string paymentAmount = Math.Round(auo_param.SaleMoney, 2).ToString();

            StringBuilder psaResponse = new StringBuilder(2048);

            // Deleted before sending, so a file present after the delay belongs to this sale.
            string print_file = auo_param.AppDir + "\\print.txt";
            if (File.Exists(print_file))
            {
                File.Delete(print_file);
            }
            string receipt_file = auo_param.AppDir + "\\receipt.txt";
            if (File.Exists(receipt_file))
            {
                File.Delete(receipt_file);
            }

            string show_string = NewPayOrderNo(1);
            // Example: SaleMoney 25.5 and OperNo "12" give "25.5|||||00000012|<NewPayOrderNo
            // value>||||", with the amount in field 0 and the operator in field 5.
            var paramReq = paymentAmount + "|||||" + orderNo + "|" + show_string + "||||";
            Km_Log.WriteLog("传入参数:" + paramReq, "", null);
            if (wf_execute("01", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡消费成功返回:" + psaResponse.ToString(), null);
            }
            else
            {
                this._auo_param.msg = "刷卡消费交易失败！" + psaResponse.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡消费交易失败:" + psaResponse.ToString(), null);
                return-1;
            }
            //同步参数
            this._auo_param.SaleMoney = Convert.ToDouble(UnionPay_Xsubs(psaResponse.ToString(), '|', 5));
            // SaleMoney is replaced by response field 5 and CardNo by field 9, so the caller sees
            // the amount the terminal reports.
            this._auo_param.CardNo = UnionPay_Xsubs(psaResponse.ToString(), '|', 9);
            UnionPay_Delay(200);
            if (!File.Exists(print_file))
            {
                if (!File.Exists(receipt_file))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "或" + receipt_file + "不存在!", null);
                }
                else
                {
                    print_file = receipt_file;
                }
            }
            this._auo_param.PrintFile = print_file;
            this._auo_param.msg = "刷卡消费完成！";
            return 1;
        }

        /// <summary>
        /// Settlement sends a type "03" request with the Balance layout. It clears the receipt
        /// files first and picks up the printout after the delay.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }
            
            var OrderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;
            string show_string, paramReq;
            StringBuilder psaResponse = new StringBuilder(2048);

            string print_file = auo_param.AppDir + "\\print.txt";
            if (File.Exists(print_file))
            {
                File.Delete(print_file);
            }
            string receipt_file = auo_param.AppDir + "\\receipt.txt";
            if (File.Exists(receipt_file))
            {
                File.Delete(receipt_file);
            }

            show_string = NewPayOrderNo(1);
            paramReq = "|||||" + OrderNo + "|" + show_string + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("结算成功返回:" + psaResponse.ToString(), "", null);
            }
            else
            {
                this._auo_param.msg = "结算失败:" + psaResponse.ToString();
                Km_Log.WriteLog("结算失败:" + psaResponse.ToString(), "", null);
                return -1;
            }
            UnionPay_Delay(200);
            if (!File.Exists(print_file))
            {
                if (!File.Exists(receipt_file))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "或" + receipt_file + "不存在!", null);
                }
                else
                {
                    print_file = receipt_file;
                }
            }
            // auo_param and _auo_param are the same object here, so PrintFile is set on the
            // caller's parameters either way.
            auo_param.PrintFile = print_file;
            this._auo_param.msg = "结算成功！";
            return 1;
        }

        /// <summary>
        /// Sign-in sends a type "03" request with the operator and the NewPayOrderNo value, and
        /// does no receipt handling.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists("umsDevTool_sp30n.dll"))
            {
                this._auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30n.dll";
                return -1;
            }

            string OrderNo = new string('0', 8 - this._auo_param.OperNo.Length) + this._auo_param.OperNo;
            string show_string;
            string paramReq;
            StringBuilder psaResponse = new StringBuilder(2048);

            show_string = NewPayOrderNo(1);

            //交易请求链接信息
            paramReq = "|||||" + OrderNo + "|" + show_string + "||||";
            if (wf_execute("03", paramReq, psaResponse) == 0)
            {
                Km_Log.WriteLog("签到成功返回:" + psaResponse.ToString(), "", null);
            }
            else
            {
                this._auo_param.msg = "签到失败:" + psaResponse.ToString();
                Km_Log.WriteLog("签到失败:" + psaResponse.ToString(), "", null);
                return -1;
            }
            this._auo_param.msg = "签到操作完成!";
            return 1;
        }

        /// <summary>
        /// Makes a single attempt on channel "01" with the same "00" status test as the other class
        /// and no fallback channel; an exception is logged and copied into msg before returning -1.
        /// </summary>
        public int wf_execute(string type, string request, StringBuilder rturn)
        {
            if (rturn == null)
            {
                rturn = new StringBuilder(2048);
            }
            rturn.Length = 0;
            try
            {
                umsTraditionalPay("01", type, request, rturn);
                if (UnionPay_Xsubs(rturn.ToString(), '|', 1) == "00")
                {
                    return 0;
                }
                return-1;
            }
            catch (Exception ex)
            {
                var Returnstr = "执行交易操作[" + type + "]异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", Returnstr, null);
                this._auo_param.msg = "提示:" + Returnstr;
                return-1;
            }
        }
    }
}

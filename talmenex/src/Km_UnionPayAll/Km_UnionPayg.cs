/*
 * Drives a card terminal through a single native entry point, MisPosInterface in KeeperClient.dll,
 * for the operations the Km_UnionPayClass overrides cover: balance query, sale, void, refund,
 * settlement, sign-in and receipt reprint. Each method stores its Km_UnionPayParm argument, fills
 * an InputStruct with a two-character transaction code and zero-padded cashier-PC and operator
 * ids, and for void, refund and reprint first collects the original transaction's details from the
 * user through modal forms. The DLL fills an OutputStruct, and success is judged only by rspCode
 * being "00". Results travel back on the parameter object: msg on every 1 or -1 result, and for
 * the printing operations PrintFile pointing at xyprint.txt under AppDir.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayg : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object of the latest call. Each method assigns it first, then reads
        /// its inputs from that caller-owned object and writes msg, PrintFile and RetType back to
        /// it.
        /// </summary>
        private Km_UnionPayParm _auo_param;//添加使用的公用参数

        /// <summary>
        /// Public static label for this implementation; the text after '*' is this class's name.
        /// </summary>
        public static string UnionType = "G:北京捷文(银川建行)*Km_UnionPayg";
        /// <summary>
        /// Request layout passed by value to the DLL. With ByValTStr each field is a fixed inline
        /// ANSI buffer. Each SizeConst is one more than the width the code pads to (13 for the
        /// 12-digit amount, 21 for the 20-character ids, 7 for the 6-digit traces, 9 for the
        /// 8-digit date), which leaves room for the terminating null. Fields a method does not
        /// assign stay null.
        /// </summary>
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;// [in]      char       交易类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string transAmount;// [in]      char       交易金额13 就是传的文档上  数据域（IN）后面的那个
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string loyalty;// [in]      char       勤俭积分
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string MisTrace;// [in]      char       MIS流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string InstallmentTimes;// [in]      char       银联分期期数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldAuthNo;// [in]      char       原授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldPostrace;// [in]      char       原POS小票号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string oldHostTrace;// [in]      char       原交易参考号12 原交易系统参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string oldTransDate;// [in]      char       原交易日期YYYYMMDD 手工交易 退货
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cashPcNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cashierNum;

        };
        /// <summary>
        /// The DLL writes into this through the ref parameter. The methods here read only rspCode,
        /// for the pass/fail test, and rspMsg, for the failure message placed in msg.
        /// </summary>
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string rspCode;		//[out]     char	  返回代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string rspMsg;		//[out]     char	  返回信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;	//[out]     char	  交易类别	
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string merchantName;	//[out]     char	  商户名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string merchantNum;	//[out]     char	  商户编号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string terminalNum;	//[out]     char	  终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string expDate;		//[out]     char	  卡有效期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string batchNum;		//[out]     char	  批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldbatchNum;	//[out]     char	  原交易批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string posTraceNum;	//[out]     char	  POS跟踪号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldposTraceNum;//[out]     char	  原交易POS跟踪号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string hostTrace;	//[out]     char	  交易参考号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string settleDate;	//[out]     char	  结算日期YYYYMMDD
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string transDate;	//[out]     char	  交易日期YYYYMMDD
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string transTime;	//[out]     char	  交易时间HHMMSS
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string authorNum;	//[out]     char	  授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string transAmount;	//[out]     char	  交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string loyalty;		//[out]     char	  勤俭积分
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string cardType;		//[out]     char	  卡类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string cardNameCode;	//[out]     char	  发卡行代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cardName;	    //[out]     char	  发卡行名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1025)]
            public string ticketContent;	//[out]     char	  POS打印格式小票


        };
        /// <summary>
        /// The request is marshalled in by value and the response by reference, so the DLL can
        /// write into it. CharSet.Ansi converts the strings to the system code page. The int result
        /// is logged but never decides success.
        /// </summary>
        [DllImport("KeeperClient.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int MisPosInterface(InputStruct request, ref OutputStruct response);
        /// <summary>
        /// 余额查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>余额查询成功返回1，失败返回-1，并填充错误信息</returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Assigned before the try so that the catch can still write msg on the caller's
            // object.
            _auo_param = auo_param;
            try
            {
                InputStruct request = new InputStruct();
                OutputStruct response = new OutputStruct();

                // A balance query sends only the code and the two padded ids; no amount or trace
                // fields are set.
                request.transType = "S4";
                // Example: CashNo "12" becomes 18 zeros followed by "12". A CashNo longer than 20
                // makes the string constructor throw, and here that happens inside the try, so it
                // ends as -1 with the exception text in msg.
                request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
                request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;//20位 
                int status;
                status = MisPosInterface(request, ref response);
                // This runs after the call returns, so if MisPosInterface throws, no parameter
                // line is written for the query.
                Km_Log.WriteLog("UnionPay", "g.uf_balance传入参数：transtype=" + request.transType + ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, null);
                // A null rspCode, or any value other than "00", counts as failure, whatever status
                // the DLL returned.
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "查余额失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("查余额成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                // Exceptions from the native call, including a missing DLL or entry point, land
                // here. ex.Message goes into both the log and msg.
                string logStr = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            // A successful balance query sets only msg; PrintFile is left as the caller had it.
            _auo_param.msg = "查询余额成功!";
            return 1;
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int status;

            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();


            request.transType = "S1";
            // Example: SaleMoney 2 gives 200, which formats as "000000000200". Convert.ToInt32
            // rounds any fractional hundredth, and a value above int.MaxValue throws
            // OverflowException. All of this runs before the try, so such exceptions leave the
            // method instead of returning -1.
            request.transAmount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//2元传000000000200   注意是12位
            request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
            request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;//20位 
            // FlowNo is left-padded to 6, so "45" becomes "000045". A FlowNo longer than 6 throws
            // here, outside the try.
            request.MisTrace = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;

            try
            {
                // The parameters are logged before the call, so they are on record even if the DLL
                // throws.
                Km_Log.WriteLog("UnionPay", "g.uf_sale传入参数：transtype=" + request.transType + ",transamount=" + request.transAmount + ",MisTrace=" + request.MisTrace + ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, null);
                status = MisPosInterface(request, ref response);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "消费失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("消费成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                string logStr = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            // The path is always AppDir plus \xyprint.txt. A missing file is only logged;
            // PrintFile is still set and 1 is still returned, so code that opens the file must
            // cope with its absence.
            string printFile = _auo_param.AppDir + @"\xyprint.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!", "");
            }
            _auo_param.PrintFile = printFile;
            _auo_param.msg = "消费成功!";
            return 1;

        }
        /// <summary>
        /// 消费撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int status;
            string y_posTraceNum;

            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            // Opens a modal dialog with this prompt text. The void waits on it before building any
            // request.
            Km_UnionRetMemoBankForm_new codeCheck = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            codeCheck.ShowDialog();
            // Read after ShowDialog returns. The padding below needs this value to be non-null and
            // at most 6 characters.
            y_posTraceNum = codeCheck.OrgSerialNo;

            request.transType = "S2";
            // The void resends the current SaleMoney as its amount and the current FlowNo as
            // MisTrace, next to the original trace taken from the dialog.
            request.transAmount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//2元传000000000200   注意是12位
            request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
            request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;//20位 
            request.MisTrace = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;
            // Left-pads with zeros. For example, "123" becomes "000123". This line runs
            // outside the try, so an entry longer than 6 characters throws out of the method.
            request.oldPostrace = new string('0', 6 - y_posTraceNum.Length) + y_posTraceNum;


            try
            {
                Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + request.transType + ",transamount=" + request.transAmount + ",MisTrace=" + request.MisTrace + ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, null);
                // The call and the rspCode test are inside the try, so native and marshalling
                // errors become -1 with the exception text in msg.
                status = MisPosInterface(request, ref response);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "撤消失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("撤消成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                string logStr = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            // On success the void points PrintFile at the same xyprint.txt file the sale uses, and
            // only logs the file if it is absent.
            string printFile = _auo_param.AppDir + @"\xyprint.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!", "");
            }
            _auo_param.PrintFile = printFile;
            _auo_param.msg = "撤消成功!";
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
            int status;
            string y_transTime;

            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            //退货参数
            Km_UnionRetTypeSelect retType = new Km_UnionRetTypeSelect();
            // A modal choice made before any request is built. Its Returns text decides between
            // the void path and the refund path.
            retType.ShowDialog();
            //银联退货
            if (retType.Returns == "撤消交易")
            {
                // Hands over the same parameter object, so the void's own trace dialog appears and
                // its msg, PrintFile and result become this method's. RetType is not set on this
                // path.
                return UnionPay_Recall(_auo_param);
            }
            // Set before the dialog is built with the same object, so the value is already in
            // place while the form is open.
            _auo_param.RetType = "退货";
            // Two values come back. OrgSerialNo is used as the original reference and OrgAuthId as
            // the original date, whatever the property names suggest.
            Km_UnionRetMemoBankForm_new codeCheck = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            codeCheck.ShowDialog();
            string y_hostTrace = codeCheck.OrgSerialNo;
            y_transTime = codeCheck.OrgAuthId;

            //y_transTime 作为商户退货的时候必带参数 原交易日期 f550 tag13
            request.transType = "S3";
            request.transAmount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//2元传000000000200   注意是12位
            request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
            request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            request.MisTrace = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;
            // Sent as the reference entered in the dialog.
            request.oldHostTrace = y_hostTrace;///原交易参考号 f550 tag12
            // Left-pads the date entry to 8 digits. An entry longer than 8 throws here, before the
            // try.
            request.oldTransDate = new string('0', 8 - y_transTime.Length) + y_transTime;///y_transTime 作为商户退货的时候必带参数 原交易日期 f550 tag13

            try
            {
                // This WriteLog call takes the message first, then an empty string and null, like
                // the settle, sign-in and reprint logs. The balance, sale and void logs pass
                // "UnionPay" first.
                Km_Log.WriteLog("g.uf_return传入参数：transtype=" + request.transType + ",transamount=" + request.transAmount + ",MisTrace=" + request.MisTrace + ",oldHostTrace=" + request.oldHostTrace + ",oldTransdate=" + request.oldTransDate +
                    ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, "", null);
                status = MisPosInterface(request, ref response);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "退货失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("退货成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                string logStr = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            string printFile = _auo_param.AppDir + @"\xyprint.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!", "");
            }
            _auo_param.PrintFile = printFile;
            _auo_param.msg = "退货成功!";
            return 1;
        }
        /// <summary>
        /// 银联结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns>结算成功返回1，失败返回-1，并填充错误信息，结算小票为程序安装目录下的xyprint.txt文件</returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            int status;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();


            // Settlement sends only the code and the ids. transAmount and MisTrace stay null, and
            // they show as empty in the log line below because string concatenation treats null as
            // empty.
            request.transType = "Q2";
            request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
            request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;

            // Logged before the try, so this line is written even when the call later fails.
            Km_Log.WriteLog("g.uf_settle传入参数：transtype=" + request.transType + ",transamount=" + request.transAmount + ",MisTrace=" + request.MisTrace + ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, "", null);

            try
            {
                status = MisPosInterface(request, ref response);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "结算失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("结算成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                string logStr = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            // The settlement slip goes through the same fixed xyprint.txt path; its absence is
            // only logged, and 1 is still returned.
            string printFile = _auo_param.AppDir + @"\xyprint.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!", "");
            }
            _auo_param.PrintFile = printFile;
            _auo_param.msg = "结算成功!";
            return 1;
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int status;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            // Sign-in sends only the code and the ids. Like the balance query, it sets no
            // PrintFile on success.
            request.transType = "Q1";
            request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
            request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;

            // Logged before the try, so this line is written even when the native call throws.
            Km_Log.WriteLog("g.uf_signin传入参数：transtype=" + request.transType + ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, "", null);
            try
            {
                status = MisPosInterface(request, ref response);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "签到失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("签到成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                string logStr = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            _auo_param.msg = "签到成功!";
            return 1;
        }
        /// <summary>
        /// 重打印消费交易小票
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int status;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            // Set before the dialog opens, as the refund does with its own value.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new codeCheck = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            codeCheck.ShowDialog();
            // Pads the entry on the left with zeros to 6 characters, as the void does.
            request.oldPostrace = new string('0', 6 - codeCheck.OrgSerialNo.Length) + codeCheck.OrgSerialNo;
            // A reprint sends the original trace and the ids, but no amount and no MisTrace.
            request.transType = "Q3";
            request.cashPcNum = new string('0', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;//20位
            request.cashierNum = new string('0', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            try
            {
                Km_Log.WriteLog("g.uf_reprint传入参数：transtype=" + request.transType + ",oldpostrace=" + request.oldPostrace + ",cashPcNum=" + request.cashPcNum + ",cashierNum=" + request.cashierNum, "", null);
                status = MisPosInterface(request, ref response);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.rspCode + "],描述" + response.rspMsg + "!---[" + status + "]", "");
                    _auo_param.msg = "重打印失败" + response.rspMsg;
                    return -1;
                }

                Km_Log.WriteLog("重打印成功!---[" + status + "]", "");
            }
            catch (Exception ex)
            {
                string logStr = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", logStr, null);
                _auo_param.msg = "提示:" + logStr;
                return -1;
            }
            // On success PrintFile points at the same xyprint.txt the sale uses, even when the
            // file is absent.
            string printFile = _auo_param.AppDir + @"\xyprint.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!", "");
            }
            _auo_param.PrintFile = printFile;
            _auo_param.msg = "重打印成功!";
            return 1;
        }
    }
}

/*
 * Drives a card and QR payment terminal through one native entry point, misposTrans in
 * KeeperClient.dll, with one overridden method per operation: balance, sale, void, refund,
 * settlement, sign-in, two reprints and transaction query. Each method stores the caller's
 * parameter object in _auo_param, fills a fresh InputStruct with a two-digit type code and padded
 * cashier and operator numbers, calls the DLL, and treats rspcode "00" as success. Results go back
 * only through the parameter object: msg, and for some operations CardNo and PrintFile. Methods
 * return 1 on success and -1 on failure.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace talmenex
{
    namespace Km_UnionPayAll
    {
        /// <summary>
        /// Overrides the operations of Km_UnionPayClass for this terminal. The methods share no
        /// instance state besides _auo_param, which each call overwrites at its start, so a call
        /// does not depend on what an earlier call left behind.
        /// </summary>
        public class Km_UnionPayh5 : talmenex.Km_UnionPayAll.Km_UnionPayClass
        {
            /// <summary>
            /// Static label made of a description followed by '*' and this class's name; nothing in
            /// this class reads it.
            /// </summary>
            public static string UnionType = "H5:北京捷文(工行V304)*Km_UnionPayh5";//供程序员识别用
            /// <summary>
            /// Holds the parameter object passed to the most recent call; each method assigns it
            /// first and writes msg, CardNo and RetType through it.
            /// </summary>
            private Km_UnionPayParm _auo_param;
            #region 中心DLL声明
            //定义DLL对应的输入结构
            public struct InputStruct
            {
                /// <summary>
                /// Field order and every SizeConst together define the byte layout the DLL reads:
                /// each string is marshalled as an inline fixed-length ANSI character buffer, so
                /// reordering, inserting or resizing a field shifts the offset of every later
                /// field.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
                public string transtype; 			//交易类型
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
                public string funcid;				//功能编号
                /// <summary>
                /// Twelve characters; the money operations fill it with the amount in cents,
                /// zero-padded to twelve digits, for example 000000001234.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
                public string transamount;			//交易金额
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
                public string tipamount;			//小费金额
                /// <summary>
                /// Recall and Return fill this with the original date from the dialog, zero-padded
                /// on the left to eight characters.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
                public string transdate; 			//交易日期
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string mistraceno; 			//金融交易跟踪号（NDC使用）
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
                public string cardno; 				//卡号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
                public string expdate; 			    //卡有效期
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
                public string track2; 				//二磁道信息
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
                public string track3; 				//三磁道信息
                /// <summary>
                /// Eight characters; Recall, Return and Reprint_Anyone left-pad their value with
                /// '0' to this width, and Reprint sends an empty string.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
                public string referno;				//检索参考号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string authno;				// 授权码
                /// <summary>
                /// Recall and Return put the original voucher number from the dialog here,
                /// zero-padded to fifteen characters.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
                public string terminalid;			//终端 （收银面机号）
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
                public string installmenttimes;		//分期付款期数
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
                public string preinput;				//预留输入域
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
                public string adddatas; 			//附加输入域
                //pos操作员输入

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
                public string QRCardNo;				//验释卡号(微信/支付宝/二维码等交易时使用)
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
                public string QROrderNo;			//订单号(微信/支付宝/二维码等交易时使用)
                /// <summary>
                /// Twenty characters; the methods pad CashNo with spaces to this width, on the
                /// right for most operations and on the left for Sale, Recall and Return.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string platid;				//收银机号 主储栏目：编号 钱柜
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string operid;				//收银员号 主储栏目：代号 收银员
            }; //保存输入参数结构体
            //定义DLL对应的输出结构
            public struct OutputStruct //保存输出参数结构体
            {
                /// <summary>
                /// Mirrors the layout the DLL fills in; because it is passed by ref, the marshaller
                /// copies it in before the call and turns each fixed buffer back into a string
                /// after it.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
                public string transtype; 			//交易类型
                /// <summary>
                /// Copied into the parameter's CardNo after a successful Sale, Recall or Return; at
                /// most 19 characters.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
                public string cardno; 				//卡号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
                public string amount; 				//交易金额
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
                public string tipamount; 			//小费金额
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string transtimes; 			//POS流水号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
                public string transdate; 			//交易日期
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
                public string expdate; 			    //卡有效期
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
                public string track2; 				//二磁道信息
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
                public string track3; 				//三磁道信息
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
                public string referno;				//参考检索号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string authno;				//授权码
                /// <summary>
                /// Two-character response code; only "00" counts as success, and any other value,
                /// including an empty or null string, takes the failure path.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
                public string rspcode; 			    //返回码
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
                public string terminalid;			//终端（包括工号收银机号）
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
                public string merchantid;			//工行商户号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
                public string lymerchantid;			//联盟商户号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
                public string installmenttimes; 	//分期付款期数
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
                public string tcdata;				//TC数据
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
                public string merchantnameeng;		//受理商户名
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
                public string merchantnamechs;		//受理商户名中文
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string terminaltraceno;		//pos终端流水
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string terminalbatchno;		//pos终端批次号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
                public string iccardid;				//IC卡种类标识
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string bankname;				//银行名称
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string transname;			//交易名称
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string cardtype;				//卡种类
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
                public string totalinfo;			//汇总信息
                /// <summary>
                /// Appended to msg on failure, so the cashier sees the terminal's own explanation.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
                public string rspmessage;			//返回信息
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
                public string remark;				//备注
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
                public string wtrace;				//原交易跟踪号
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
                public string aiddat;				//Aid:
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string applbl;				//Application Label:
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string appnam;				//Application Name:
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                public string electotal;			//电子现金余额
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
                public string SettleAmount;			//清算金额
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
                public string QRCardNo;				//验释卡号(微信/支付宝/二维码等交易时使用)
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
                public string QROrderNo;			//订单号(微信/支付宝/二维码等交易时使用)
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 300)]
                public string QRMemo;				//摘要(微信/支付宝/二维码等交易时使用;指从银行反馈的，调用方可选用)
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string platid;				//收银机号 主储栏目：编号 钱柜
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
                public string operid;				//收银员号 主储栏目：代号 收银员
            }; //保存返回参数结构体
            #endregion
            /// <summary>
            /// Single native entry for every operation: the request is marshalled by value as input
            /// only, and the response by ref so the DLL can fill it. Callers only log the int
            /// result and judge success from rspcode.
            /// </summary>
            [DllImport("KeeperClient.dll", EntryPoint = "misposTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
            public static extern int misposTrans(Km_UnionPayh5.InputStruct request, ref Km_UnionPayh5.OutputStruct response);
            /// <summary>
            /// Balance query, type "10", with left-aligned cashier and operator numbers. It reports
            /// only success or failure; no response field, such as electotal, is copied back to the
            /// caller.
            /// </summary>
            public override int UnionPay_Balance(Km_UnionPayParm auo_param)
            {
                //函数功能：查询余额 
                _auo_param = auo_param;
                // Widened from the DLL's int result and used only in log lines.
                long lRet;
                // Fresh structs on every call: unset string fields start as null, so no value from
                // an earlier request is carried over.
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                reqInput.transtype = "10";
                // Pads with spaces on the right to 20, so CashNo "7" becomes "7" followed by 19
                // spaces. A value longer than 20 makes the count negative, and new string throws
                // ArgumentOutOfRangeException; this happens before the try, so the exception
                // reaches the caller.
                reqInput.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);      //收银机号
                reqInput.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);       //收银员号
                try
                {
                    // Here the call comes before the request is logged, so an exception from the
                    // DLL skips that log line and goes straight to the catch.
                    lRet = misposTrans(reqInput, ref reqOutput);
                    Km_Log.WriteLog(
                        "UnionPay", "g.uf_balance传入参数：transtype=" + reqInput.transtype +
                        ",platid=" + reqInput.platid + ",operid=" + reqInput.operid, null);
                    // The DLL's return value plays no part in this decision; only rspcode does.
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "查余额失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "查余额失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("查余额成功!---[" + lRet + "]", "", null);
                }
                catch (Exception ex)
                {
                    // Catches failures of the call itself, such as the DLL or its entry point not
                    // being found, and turns them into a -1 result with the exception text in msg.
                    String sUFErrDesc = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                _auo_param.msg = "查询余额成功!";
                return 1;
            }

            /// <summary>
            /// Sale, type "05", with the amount in cents. On success it copies the card number back
            /// and sets PrintFile to ICBCPRTTKT.txt in AppDir.
            /// </summary>
            public override int UnionPay_Sale(Km_UnionPayParm auo_param)
            {
                //函数功能：消费 
                _auo_param = auo_param;
                long lRet;
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                reqInput.transtype = "05";
                // For example, 12.34 times 100 gives a floating product just below 1234, and
                // Convert.ToInt32 rounds it to 1234 rather than truncating to 1233. The format of
                // twelve zeros then yields 000000001234, which fills the field. A product beyond
                // int range throws OverflowException before the try.
                int i = Convert.ToInt32(_auo_param.SaleMoney * 100d);
                reqInput.transamount = i.ToString("000000000000");
                // Sale pads on the left, which right-aligns the number: CashNo "7" becomes 19
                // spaces followed by "7".
                reqInput.platid = new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
                reqInput.operid = new string(' ', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
                try
                {
                    // Logged before the call, so the amount sent is recorded even when the DLL
                    // throws.
                    Km_Log.WriteLog("UnionPay", "g.uf_sale传入参数：transtype=" + reqInput.transtype
                        + ",transamount=" + reqInput.transamount, null);
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "消费失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "消费失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("消费成功!---[" + lRet + "]", "", null);
                    // Reached only when rspcode is "00"; a failed sale leaves CardNo as it was.
                    _auo_param.CardNo = reqOutput.cardno;
                }
                catch (Exception ex)
                {
                    String sUFErrDesc = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                // A missing receipt file is only logged. The method still sets PrintFile and
                // reports success, so callers cannot assume the file exists.
                String sPrintFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (!File.Exists(sPrintFile))
                {
                    Km_Log.WriteLog("打印文件" + sPrintFile + "不存在!", "", null);
                }
                auo_param.PrintFile = sPrintFile;
                _auo_param.msg = "消费成功!";
                return 1;
            }

            /// <summary>
            /// Void: asks the cashier for the original reference, date and voucher number in a
            /// modal dialog. It then sends type "04" with the current SaleMoney as the amount and
            /// those three values zero-padded into referno, transdate and terminalid.
            /// </summary>
            public override int UnionPay_Recall(Km_UnionPayParm auo_param)
            {
                //函数功能：撤销
                _auo_param = auo_param;
                long lRet;
                string sReferno;		//原始参考号
                string sTransdate;	    //原始交易日期
                string sCashierNum;	    //原始凭证号
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                // Set before the dialog is created, so the parameter object the dialog receives
                // already carries the operation type.
                _auo_param.RetType = "撤消";
                // The numbers after each underscore in the prompt string, 8, 8 and 15, match the
                // widths the entered values are padded to below.
                Km_UnionRetMemoBankForm_new d = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
                // Blocks until the dialog closes; its three properties are read afterwards.
                d.ShowDialog();
                // The dialog properties map by position: OrgSerialNo goes to referno, OrgAuthId to
                // transdate and OrgReferNo to terminalid.
                sReferno = d.OrgSerialNo;
                sTransdate = d.OrgAuthId;
                sCashierNum = d.OrgReferNo;
                reqInput.transtype = "04";
                // The amount comes from SaleMoney on the parameter, not from the dialog.
                int i = Convert.ToInt32(_auo_param.SaleMoney * 100d);
                reqInput.transamount = i.ToString("000000000000");
                reqInput.platid = new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
                reqInput.operid = new string(' ', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
                // Zero-pads on the left, so "123456" becomes "00123456". A null value, or one
                // longer than the width, throws here before the try block.
                reqInput.referno = new string('0', 8 - sReferno.Length) + sReferno;
                reqInput.transdate = new string('0', 8 - sTransdate.Length) + sTransdate;
                reqInput.terminalid = new string('0', 15 - sCashierNum.Length) + sCashierNum;
                // Logged before the call, so the full void request is recorded even if the DLL
                // fails.
                Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + reqInput.transtype
                    + ",transamount=" + reqInput.transamount + ",referno=" + reqInput.referno + ",transdate=" + reqInput.transdate
                    + ",cashierNum=" + reqInput.terminalid, null);
                try
                {
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "撤消失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "撤消失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("撤消成功!---[" + lRet + "]", "", null);
                    // The card number reported for the voided transaction is returned to the
                    // caller the same way Sale does.
                    _auo_param.CardNo = reqOutput.cardno;
                }
                catch (Exception ex)
                {
                    String sUFErrDesc = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                String sPrintFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (!File.Exists(sPrintFile))
                {
                    Km_Log.WriteLog("打印文件" + sPrintFile + "不存在!", "", null);
                }
                auo_param.PrintFile = sPrintFile;
                _auo_param.msg = "撤消成功!";
                return 1;
            }

            /// <summary>
            /// Refund: first asks whether to void or to refund. Choosing 撤消交易 hands the whole
            /// operation to UnionPay_Recall and returns its result. Otherwise it collects the same
            /// three original values and sends type "04" exactly as Recall does, with RetType set
            /// to 退货.
            /// </summary>
            public override int UnionPay_Return(Km_UnionPayParm auo_param)
            {
                //函数功能：退货(消费撤销)
                _auo_param = auo_param;
                long lRet;
                string sReferno;		//原始参考号
                string sTransdate;	    //原始交易日期
                string sCashierNum;	    //原始凭证号
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                Km_UnionRetTypeSelect typesel = new Km_UnionRetTypeSelect();
                typesel.ShowDialog();
                // Only this exact string takes the void path; any other value of Returns continues
                // as a refund.
                if (typesel.Returns == "撤消交易")
                {
                    // Recall reassigns _auo_param and sets its own RetType, so nothing set here
                    // before the call affects it.
                    return UnionPay_Recall(_auo_param);
                }
                // Set only on the refund path, before the dialog is created, so the dialog sees
                // the refund label.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new d = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考_8/原交易日期_8/原凭证号_15/");
                d.ShowDialog();
                sReferno = d.OrgSerialNo;
                sTransdate = d.OrgAuthId;
                sCashierNum = d.OrgReferNo;
                reqInput.transtype = "04";
                int i = Convert.ToInt32(_auo_param.SaleMoney * 100d);
                reqInput.transamount = i.ToString("000000000000");
                reqInput.platid = new string(' ', 20 - _auo_param.CashNo.Length) + _auo_param.CashNo;
                reqInput.operid = new string(' ', 20 - _auo_param.OperNo.Length) + _auo_param.OperNo;
                // Same padding as in Recall: eight, eight and fifteen characters, zero-filled on
                // the left.
                reqInput.referno = new string('0', 8 - sReferno.Length) + sReferno;
                reqInput.transdate = new string('0', 8 - sTransdate.Length) + sTransdate;
                reqInput.terminalid = new string('0', 15 - sCashierNum.Length) + sCashierNum;
                Km_Log.WriteLog("UnionPay", "g.uf_recall传入参数：transtype=" + reqInput.transtype
                    + ",transamount=" + reqInput.transamount + ",referno=" + reqInput.referno + ",transdate=" + reqInput.transdate
                    + ",cashierNum=" + reqInput.terminalid, null);
                try
                {
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "退货失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "退货失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("退货成功!---[" + lRet + "]", "", null);
                    // Reached only on rspcode "00"; the card number is read from the response
                    // buffer.
                    _auo_param.CardNo = reqOutput.cardno;
                }
                catch (Exception ex)
                {
                    String sUFErrDesc = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                String sPrintFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (!File.Exists(sPrintFile))
                {
                    Km_Log.WriteLog("打印文件" + sPrintFile + "不存在!", "", null);
                }
                auo_param.PrintFile = sPrintFile;
                _auo_param.msg = "退货成功!";
                return 1;
            }

            /// <summary>
            /// Day-end settlement, type "15". It sends only the left-aligned cashier and operator
            /// numbers and, on success, sets PrintFile to the receipt file path.
            /// </summary>
            public override int UnionPay_Settle(Km_UnionPayParm auo_param)
            {
                //函数功能：日结交易
                _auo_param = auo_param;
                long lRet;
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                reqInput.transtype = "15";
                //后台收银机的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);  //收银机号
                //后台收银员的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);  //收银员号
                // Settle logs before the call, unlike Balance, so the request appears in the log
                // even if the DLL throws.
                Km_Log.WriteLog("UnionPay", "g.uf_settle传入参数：transtype=" + reqInput.transtype + ",platid="
                     + reqInput.platid + ",operid=" + reqInput.operid, null);
                try
                {
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "结算失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "结算失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("结算成功!---[" + lRet + "]", "", null);
                }
                catch (Exception ex)
                {
                    String sUFErrDesc = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                // The same receipt path as Sale; a missing file is logged but does not turn
                // success into failure.
                String sPrintFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (!File.Exists(sPrintFile))
                {
                    Km_Log.WriteLog("打印文件" + sPrintFile + "不存在!", "", null);
                }
                auo_param.PrintFile = sPrintFile;
                _auo_param.msg = "结算成功!";
                return 1;
            }

            /// <summary>
            /// Sign-in, type "09", sending the same two left-aligned identifiers. It produces no
            /// print file, and only msg and the return code report the outcome.
            /// </summary>
            public override int UnionPay_Signin(Km_UnionPayParm auo_param)
            {
                //函数功能：签到交易 
                _auo_param = auo_param;
                long lRet;
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                reqInput.transtype = "09";
                //后台收银机的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);  //收银机号
                //后台收银员的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);  //收银员号
                Km_Log.WriteLog("UnionPay", "g.uf_reprint传入参数：transtype=" + reqInput.transtype + ",platid="
                     + reqInput.platid + ",operid=" + reqInput.operid, null);
                try
                {
                    // Only rspcode is examined; no response field is copied back after a sign-in.
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "签到失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "签到失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("签到成功!---[" + lRet + "]", "", null);
                }
                catch (Exception ex)
                {
                    String sUFErrDesc = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                _auo_param.msg = "签到成功!";
                return 1;
            }

            /// <summary>
            /// Reprint, type "13". It sends an empty referno together with the two left-aligned
            /// identifiers, and on success sets PrintFile to the receipt file path.
            /// </summary>
            public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
            {
                //函数功能：重打印交易
                _auo_param = auo_param;
                long lRet;
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                // Set before the dialog is created, so the dialog receives a parameter object
                // already marked as a reprint.
                _auo_param.RetType = "重打印";
                Km_UnionRetMemoBankForm_new d = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_8");
                d.ShowDialog();
                reqInput.referno = "";
                reqInput.transtype = "13";
                //后台收银机的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);  //收银机号
                //后台收银员的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);  //收银员号
                Km_Log.WriteLog("UnionPay", "g.uf_reprint传入参数：transtype=" + reqInput.transtype + ",platid="
                     + reqInput.platid + ",operid=" + reqInput.operid, null);
                try
                {
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "重打印失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "重打印失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("重打印成功!---[" + lRet + "]", "", null);
                }
                catch (Exception ex)
                {
                    String sUFErrDesc = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                // The reprinted receipt reaches the caller only through this path; the response
                // structure is not read for content.
                String sPrintFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (!File.Exists(sPrintFile))
                {
                    Km_Log.WriteLog("打印文件" + sPrintFile + "不存在!", "", null);
                }
                auo_param.PrintFile = sPrintFile;
                _auo_param.msg = "重打印成功!";
                return 1;
            }

            /// <summary>
            /// Reprint of a chosen transaction: it reads the reference number the cashier typed
            /// from the dialog's Returns, zero-pads it to eight characters into referno, and sends
            /// type "13" as Reprint does.
            /// </summary>
            public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
            {
                //函数功能：任意重打印
                _auo_param = auo_param;
                long lRet;
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                _auo_param.RetType = "重打印";
                Km_UnionRetMemoBankForm_new d = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8");
                d.ShowDialog();
                // For example, an entry of "4567" becomes "00004567". An entry longer than eight
                // characters makes the count negative and throws before the try.
                reqInput.referno = new string('0', 8 - d.Returns.Length) + d.Returns;
                reqInput.transtype = "13";
                //后台收银机的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);  //收银机号
                //后台收银员的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);  //收银员号
                // Unlike Reprint, this log line includes referno, so the chosen transaction can be
                // traced.
                Km_Log.WriteLog("UnionPay", "g.uf_reprint_anyone传入参数：transtype=" + reqInput.transtype + ",platid="
                     + reqInput.platid + ",operid=" + reqInput.operid+",referno="+reqInput.referno, null);
                try
                {
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "重打印失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "重打印失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("重打印成功!---[" + lRet + "]", "", null);
                }
                catch (Exception ex)
                {
                    // The same catch pattern as the other methods: the exception text goes to the
                    // log and into msg, and -1 is returned.
                    String sUFErrDesc = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                String sPrintFile = _auo_param.AppDir + "\\ICBCPRTTKT.txt";
                if (!File.Exists(sPrintFile))
                {
                    Km_Log.WriteLog("打印文件" + sPrintFile + "不存在!", "", null);
                }
                auo_param.PrintFile = sPrintFile;
                _auo_param.msg = "重打印成功!";
                return 1;
            }

            /// <summary>
            /// Transaction query, type "33". As with Balance, only success or failure and the
            /// terminal's message come back, and no print file is set.
            /// </summary>
            public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
            {
                //函数功能：交易查询
                _auo_param = auo_param;
                long lRet;
                Km_UnionPayh5.InputStruct reqInput = new Km_UnionPayh5.InputStruct();
                Km_UnionPayh5.OutputStruct reqOutput = new Km_UnionPayh5.OutputStruct();
                reqInput.transtype = "33";
                //后台收银机的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.platid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);  //收银机号
                //后台收银员的编号，要求从左边开始填起，20位，程序中统一长度为20
                reqInput.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);  //收银员号
                Km_Log.WriteLog("UnionPay", "g.uf_search_sale传入参数：transtype=" + reqInput.transtype + ",platid="
                     + reqInput.platid + ",operid=" + reqInput.operid, null);
                try
                {
                    // The response is filled in by the DLL, but only rspcode and rspmessage are
                    // read from it.
                    lRet = misposTrans(reqInput, ref reqOutput);
                    if (reqOutput.rspcode != "00")
                    {
                        Km_Log.WriteLog(
                            "交易查询失败：[" + reqOutput.rspcode + "],描述" + reqOutput.rspmessage + "!---[" + lRet + "]", "", null);
                        _auo_param.msg = "交易查询失败!~r~n" + reqOutput.rspmessage;
                        return -1;
                    }
                    else Km_Log.WriteLog("交易查询成功!---[" + lRet + "]", "", null);
                }
                catch (Exception ex)
                {
                    // Any exception from the call ends the query with -1, and the text is shown to
                    // the cashier through msg.
                    String sUFErrDesc = "UnionPay_SearchSale 返回查询流水数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", sUFErrDesc, null);
                    _auo_param.msg = "提示:" + sUFErrDesc;
                    return -1;
                }
                _auo_param.msg = "交易查询成功!";
                return 1;
            }
        }
    }

}

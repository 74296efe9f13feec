/*
 * Drives a payment terminal through one native entry point, MisPosInterface, for seven operations:
 * balance query, void, reprint, refund, sale, settlement and sign-in. Each operation stores the
 * caller's parameter object in _auo_param and may first show dialogs to choose bank card or wallet
 * and to collect original-transaction numbers. It then builds a fixed-width, space-separated
 * request: a two-character transaction code, a 12-digit amount in cents and padded cashier and
 * operator numbers. The native call fills OutputStruct, and only RspCode "00" counts as success.
 * Results come back through the return value (1 for success, -1 for failure or cancel) and the msg
 * field. Void, reprint, refund, sale and settlement also set PrintFile to xyprint.txt in AppDir.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayg3 : Km_UnionPayClass
    {
        /// <summary>
        /// Response record filled by the native call. With default sequential layout, each
        /// ByValTStr field is an inline fixed-size ANSI character buffer, so field order and every
        /// SizeConst must match the native structure exactly. Changing one size shifts all later
        /// fields. Each SizeConst counts the terminating null, so RspCode holds at most two
        /// characters, which is what the "00" test compares. Only RspCode and RspMessage are read
        /// in this class.
        /// </summary>
        public struct OutputStruct
        {
            /// <summary>
            /// NN(N+A)
            /// 交易码 参见表：交易码列表
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String TransType;

            /// <summary>
            /// AN
            /// 返回码 参见表：返回码列表
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String RspCode;

            /// <summary>
            /// AN(C40)
            /// 返回码描述
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public String RspMessage;

            /// <summary>
            /// AN
            /// 商户编号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String MerchantNum;

            /// <summary>
            /// AN
            /// 终端编号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public String TerminalNum;

            /// <summary>
            /// N
            /// 卡或账户号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public String CardNum;

            /// <summary>
            /// NN(N+A)
            /// 被撤消的交易交易码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public String OldTranType;

            /// <summary>
            /// N(YYMM)
            /// 卡有效期
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public String ExpDate;

            /// <summary>
            /// N
            /// 收单批次号  系统根据规则生成并打印，不等于0。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public String BatchNum;

            /// <summary>
            /// N
            /// POS交易终端流水号不打印，用于重发
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public String PosTraceNum;

            /// <summary>
            /// YYYYMMDDHHMMSShhmmss
            /// 12-14位是时分秒（注意：系统时间精确到秒）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public String TransDateTime;

            /// <summary>
            /// N
            /// 授权码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public String AuthorNum;

            /// <summary>
            /// N
            /// 银联系统跟踪号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public String HostTrace;

            /// <summary>
            /// N
            /// 交易金额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public String TransAmount;

            /// <summary>
            /// N
            /// 卡余额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public String CardHoldAmount;

            /// <summary>
            /// AN
            /// =1告知终端本交易为离线交易(拆包交易)，需要联机完成交易，若是离线消费交易，需要重新生成消息类型、交易类型和原交易信息，否则需要按照重发处理。
            /// =0 或其他正常交易。
            /// 注意：联机交易和离线交易的交易报文不同，终端需要区分，输出参数用于终端区分。                            
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String OfflineFlag;

            /// <summary>
            /// AN
            /// 交易类型（11退货，01非退货）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public String QrType;

            /// <summary>
            /// 保留
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public String Reserve;
        }

        /// <summary>
        /// Native entry point shared by every operation. It uses stdcall with ANSI strings, so the
        /// request text is converted to the system code page. The StringBuilder is marshalled as a
        /// writable buffer, and the response struct is passed by reference for the native side to
        /// fill. Callers only log the int result as lrst; success is judged from RspCode alone.
        /// </summary>
        [DllImport("KeeperClient.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MisPosInterface(StringBuilder request, ref OutputStruct response);

        /// <summary>
        /// Public static label made of descriptive text, a '*' separator and the class name, giving
        /// "G3:MIS-POS接口V01.05*Km_UnionPayg3".
        /// </summary>
        public static String UnionType = "G3:MIS-POS接口V01.05*" + typeof(Km_UnionPayg3).Name;
        /// <summary>
        /// Parameter object of the operation in progress, replaced at the start of every public
        /// method. msg, PrintFile and RetType are written back through it, so the caller sees
        /// results in its own object. When a refund hands over to the void, the same object is
        /// passed on.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;

        /// <summary>
        /// Balance query, transaction code "04". Reports only success or failure: on "00" it sets
        /// msg and returns 1. Otherwise it returns -1, with the terminal's description or the
        /// exception text in msg. No print file is set.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lrst = 0;
            //Step 1 准备输入参数
            int iamt_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The twelve-zero custom format left-pads to exactly 12 digits, and the request layout
            // depends on that fixed width.
            string samt_money = iamt_money.ToString("000000000000");

            // Pads the cashier number with trailing spaces to 15 characters, e.g. "07" plus 13
            // blanks. This runs outside the try block, so a number longer than 15 makes new string
            // throw ArgumentOutOfRangeException to the caller instead of returning -1.
            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            // Same 15-character trailing-space padding for the operator number, with the same
            // throw for longer input.
            string soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length); ;
            // Layout: "04 ", the amount, a space, 63 blanks for the unused middle fields, then
            // cashier, operator and 122 trailing blanks, separated by single spaces. That totals
            // 233 characters, with the cashier at offset 79 and the operator at 95, the same
            // offsets the void and refund requests use.
            StringBuilder tobill = new StringBuilder("04 " + samt_money + " " + new string(' ', 63) + scash_id + " " + soper_id + " " + new string(' ', 122));
            // All strings start out null; the native call overwrites the struct with the reply.
            OutputStruct retobill = new OutputStruct();
            try
            {
                // Logged before the call, so the exact request text is on record even when the
                // call throws.
                Km_Log.WriteLog("g3.UnionPay_Balance 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Balance 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                // Any code other than exactly "00", including an empty field, is a failure. lrst
                // appears only in the log line.
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "查余额失败" + retobill.RspMessage;
                    // iamt_money doubles as the return value: it is set to -1 here and returned at
                    // the label.
                    iamt_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("查余额成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the call or from marshalling, such as a missing DLL or entry
                // point, lands here. Its message is logged and copied into msg with the "提示:"
                // prefix, and the method returns -1.
                string stmp = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                iamt_money = -1;
                goto _UnionPay_Func_Retrun_;
            }
            _auo_param.msg = "查询余额成功!";
            // Success returns 1, not the amount or a balance.
            return 1;//正常
        // Reached only by goto from the failure and exception branches, where iamt_money has been
        // set to -1.
        _UnionPay_Func_Retrun_:
            return iamt_money;
        }

        /// <summary>
        /// Void of an earlier transaction. When MobilePay is 2 or more, the operator first picks
        /// bank card or wallet; the wallet choice sends code "F1" and anything else sends "02". The
        /// original serial is then requested, and an empty answer cancels with -1 before any
        /// terminal call. UnionPay_Return also delegates here.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lrst = 0;
            string sret = "", sorgcytrace = "02", sorgbacthno = "";
            //2017-09-01 撤消分为 银行卡F1 、微信支付宝F2
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                // The payment-way dialog runs only when MobilePay parses to 2 or more. Int32.Parse
                // throws FormatException for non-numeric text, outside any try block. Below 2,
                // sret stays "" and the bank-card code is used.
                Km_UnionPayway Km_wx = new Km_UnionPayway(_auo_param);
                Km_wx.ShowDialog();
                sret = Km_wx.Returns;
            }
            // Exact text comparison: only "微信支付宝(F2)" selects "F1". Any other value of Returns
            // falls to "02".
            if (sret == "微信支付宝(F2)")
            {
                sorgcytrace = "F1";
            }
            else
            {
                sorgcytrace = "02";
            }
            // The prompt text goes to the dialog, which exposes the operator's answer as
            // OrgSerialNo.
            Km_UnionRetMemoBankForm_new Km_fr1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            Km_fr1.ShowDialog();
            sorgbacthno = Km_fr1.OrgSerialNo;
            // An empty serial means the operator cancelled: the method returns -1 with a cancel
            // message and the terminal is never called.
            if (sorgbacthno == "")
            {
                _auo_param.msg = "取消银联卡消费操作";
                return -1;
            }

            //Step 1 输入撤消交易
            string sordertimeemp;//终端传入当前日期时间
            // Request stamp: 14-digit local time yyyyMMddHHmmss, then the last 16 characters of
            // FlowNo after left-padding with zeros, 30 characters in all. Example: FlowNo "5021"
            // gives twelve zeros plus "5021". A 20-character FlowNo keeps only its rightmost 16.
            // Two requests in the same second differ only if FlowNo differs.
            sordertimeemp = sordertimeemp = DateTime.Now.ToString("yyyyMMddHHmmss") + (new string('0', 16) + _auo_param.FlowNo).Substring((new string('0', 16) + _auo_param.FlowNo).Length - 16, 16);
            // Pads the original serial to 6 characters by prepending zeros on the left, so "123"
            // becomes "000123". Input longer than 6 characters throws.
            sorgbacthno = new string('0', 6 - sorgbacthno.Length) + sorgbacthno;

            // The void still sends an amount, formatted in the same 12-digit way as a sale.
            int iamt_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string samt_money = iamt_money.ToString("000000000000");

            //不能为空
            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length),
                   soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            // Layout: code, amount, 6-character serial, 25 blanks, the 30-character stamp,
            // cashier, operator and 122 blanks. Widths: 2+1+12+1+6+1+25+30+1+15+1+15+1+122 = 233.
            // The stamp therefore starts at offset 48 and the cashier at 79, the same cashier
            // offset as the balance request.
            StringBuilder tobill = new StringBuilder(sorgcytrace + " " + samt_money + " " + sorgbacthno + " " + new string(' ', 25) + sordertimeemp + " " + scash_id + " " + soper_id + " " + new string(' ', 122));
            OutputStruct retobill = new OutputStruct();
            try
            {
                Km_Log.WriteLog("g3.UnionPay_Recall 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Recall 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                // Same rule as the other operations: only "00" passes, and lrst is only logged.
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "撤消失败" + retobill.RspMessage;
                    iamt_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("撤消成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                string stmp = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                iamt_money = -1;
                goto _UnionPay_Func_Retrun_;
            }

            //打印，文件以 xyprint.txt 命名，位于工作目录
            string stranfilefull = _auo_param.AppDir + "\\xyprint.txt";
            // The print file is attached only when it exists. Otherwise PrintFile keeps whatever
            // value the parameter object already had.
            if (File.Exists(stranfilefull))
            {
                _auo_param.PrintFile = stranfilefull;
            }
            _auo_param.msg = "撤消成功!";
            return 1;//正常
        _UnionPay_Func_Retrun_:
            return iamt_money;
        }

        /// <summary>
        /// Reprint, code "61". RetType is set before the serial dialog is built from the same
        /// parameter object. The original serial is requested, and an empty answer cancels with -1.
        /// The request has the void's shape. On success PrintFile is always set, even if the file
        /// is missing.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            //Step 0 输入重打印信息
            string sordertimeemp;//终端传入当前日期时间
            string sorgbacthno;
            long lrst = 0;
            Km_UnionRetMemoBankForm_new Km_fr1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            Km_fr1.ShowDialog();
            if (Km_fr1.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡重打印操作";
                return -1;
            }
            // Same left-padding rule as in the void: "45" becomes "000045".
            sorgbacthno = new string('0', 6 - Km_fr1.OrgSerialNo.Length) + Km_fr1.OrgSerialNo;//商户流水6位

            // Same 30-character stamp as the void: time to the second plus FlowNo forced to 16
            // characters.
            sordertimeemp = sordertimeemp = DateTime.Now.ToString("yyyyMMddHHmmss") + (new string('0', 16) + _auo_param.FlowNo).Substring((new string('0', 16) + _auo_param.FlowNo).Length - 16, 16);
            int iamt_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string samt_money = iamt_money.ToString("000000000000");

            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length),
                   soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            // Identical layout to the void with "61" in the code slot: 233 characters, stamp at
            // offset 48, cashier at 79.
            StringBuilder tobill = new StringBuilder("61 " + samt_money + " " + sorgbacthno + " " + new string(' ', 25) + sordertimeemp + " " + scash_id + " " + soper_id + " " + new string(' ', 122));
            OutputStruct retobill = new OutputStruct();
            try
            {
                Km_Log.WriteLog("g3.UnionPay_Reprint 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Reprint 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "重打印失败" + retobill.RspMessage;
                    iamt_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("重打印成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                string stmp = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                iamt_money = -1;
                goto _UnionPay_Func_Retrun_;
            }

            //打印，文件以 xyprint.txt 命名，位于工作目录
            string stranfilefull = _auo_param.AppDir + "\\xyprint.txt";
            // A missing file is only logged. PrintFile is still set on the following line, so
            // whoever prints may receive a path that does not exist.
            if (!File.Exists(stranfilefull))
            {
                Km_Log.WriteLog("打印文件" + stranfilefull + "不存在!", "", null);
            }
            _auo_param.PrintFile = stranfilefull;
            _auo_param.msg = "重打印成功!";
            return 1;//正常
        _UnionPay_Func_Retrun_:
            return iamt_money;
        }

        /// <summary>
        /// Refund. A first dialog lets the operator switch to a void; in that case UnionPay_Recall
        /// does the whole job and its result is returned unchanged. Otherwise, with MobilePay of 2
        /// or more, a bank-card or wallet choice follows. Wallet refunds send "F1" with the
        /// original serial. Bank-card refunds send "03" with a reference number and a second value
        /// from OrgAuthId. Empty input cancels with -1 before any terminal call.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long lrst = 0;
            //Step 0 判断是否为银行卡退货
            int ib_money;
            string sret = "", sorgcytrace = "", sorgbacthno = "";
            string sothreeno = "", sothreeauth = "";
            Km_UnionRetTypeSelect Km_form3 = new Km_UnionRetTypeSelect();
            Km_form3.ShowDialog();
            // Exact text match on the selection; any other value continues with the refund.
            // UnionPay_Recall then shows its own dialogs, including the payment-way choice again
            // when MobilePay is 2 or more.
            if (Km_form3.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_wx = new Km_UnionPayway(_auo_param);
                Km_wx.ShowDialog();
                sret = Km_wx.Returns;
            }
            //2017-09-01 退货分为 银行卡(默认) 、微信支付宝F2
            if (sret == "微信支付宝(F2)")
            {
                // The wallet path sends the same code as a wallet void. RetType is set to "重打印"
                // before the serial dialog is built from the parameter object.
                sorgcytrace = "F1";
                _auo_param.RetType = "重打印";
                Km_UnionRetMemoBankForm_new Km_fr1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
                Km_fr1.ShowDialog();
                if (Km_fr1.OrgSerialNo == "")
                {
                    _auo_param.msg = "取消银联卡重打印操作";
                    return -1;
                }
                // Only the serial is collected on this path. sothreeno and sothreeauth stay "" and
                // become 12 and 4 blanks in the request.
                sorgbacthno = Km_fr1.OrgSerialNo;
            }
            else
            {
                _auo_param.RetType = "退货";
                // Bank-card path: OrgSerialNo fills the 12-character reference slot and OrgAuthId
                // the 4-character slot. A value longer than its slot makes new string throw,
                // outside the try. sorgbacthno stays "" here and is later padded to "000000".
                Km_UnionRetMemoBankForm_new Km_fr1 = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_4(MMDD)/");
                Km_fr1.ShowDialog();
                sothreeno = Km_fr1.OrgSerialNo;
                sothreeauth = Km_fr1.OrgAuthId;
                if (sothreeno == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }
                // Bank-card refund code, chosen whenever the wallet label was not returned,
                // including when no payment-way dialog was shown.
                sorgcytrace = "03";
            }

            //Step 1 输入参数
            sorgbacthno = new string('0', 6 - sorgbacthno.Length) + sorgbacthno;//商户流水6位

            //该域不能为空,用于联机交易具有唯一性，用于终端重发
            //取当前日期时间+末尾16位唯一序号
            //15 交易日期时间  YYYYMMDDHHMMSShhmmss  12-14位是时分秒（注意：系统时间精确到秒）
            string sordertimeemp;//终端传入当前日期时间
            // Same 30-character stamp rule as the void and reprint.
            sordertimeemp = sordertimeemp = DateTime.Now.ToString("yyyyMMddHHmmss") + (new string('0', 16) + _auo_param.FlowNo).Substring((new string('0', 16) + _auo_param.FlowNo).Length - 16, 16);

            //Step 2 输入金额等
            //强制补0
            ib_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string samt_money = ib_money.ToString("000000000000");

            //不能为空
            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length),
                   soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            // Layout: code, amount, 6-character serial, 12-character reference, 4-character slot,
            // 6 blanks, stamp, cashier, operator and 122 blanks, with single spaces between.
            // Widths: 2+1+12+1+6+1+12+1+4+1+6+1+30+1+15+1+15+1+122 = 233, so the stamp sits at
            // offset 48 and the cashier at 79, as in the void. Example: reference "12345" is
            // followed by 7 blanks.
            StringBuilder tobill = new StringBuilder(sorgcytrace + " " + samt_money + " " + sorgbacthno + " " + sothreeno + new string(' ', 12 - sothreeno.Length) +
                                " " + sothreeauth + new string(' ', 4 - sothreeauth.Length)+
                                " " + new string(' ',6)+
                                " " + sordertimeemp + " "
                                + scash_id + " " + soper_id + " " + new string(' ', 122));
            OutputStruct retobill = new OutputStruct();
            try
            {
                Km_Log.WriteLog("g3.UnionPay_Return 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Return 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "退货失败" + retobill.RspMessage;
                    ib_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("退货成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                string stmp = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                ib_money = -1;
                goto _UnionPay_Func_Retrun_;
            }

            //打印，文件以 xyprint.txt 命名，位于工作目录
            string stranfilefull = _auo_param.AppDir + "\\xyprint.txt";
            // As in the reprint, a missing file is only logged, and PrintFile is set to the path
            // regardless.
            if (!File.Exists(stranfilefull))
            {
                Km_Log.WriteLog("打印文件" + stranfilefull + "不存在!", "", null);
            }
            _auo_param.PrintFile = stranfilefull;
            _auo_param.msg = "退货成功!";
            return 1;//正常
        _UnionPay_Func_Retrun_:
            return ib_money;
        }

        /// <summary>
        /// Sale. With MobilePay of 2 or more, the operator chooses bank card or wallet. The wallet
        /// path asks for an order number and sends code "F0"; an empty order number cancels with
        /// -1. Otherwise the code is "01" and the order field is blank. On success PrintFile is set
        /// even when the file is missing.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long lrst = 0;
            string sret = "", sorderno = "", strantype = "";
            //2017-09-01 消费分为 银行卡 、微信支付宝
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway Km_wx = new Km_UnionPayway(_auo_param);
                Km_wx.ShowDialog();
                sret = Km_wx.Returns;
            }
            if (sret == "微信支付宝(F2)")
            {
                // The dialog is constructed with "W", and its Returns value is used as the order
                // number.
                Km_UnionPaywayInfo Km_fr1 = new Km_UnionPaywayInfo("W");
                Km_fr1.ShowDialog();
                sorderno = Km_fr1.Returns;
                if (sorderno == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
                strantype = "F0";
            }
            else
            {
                // A bank-card sale leaves sorderno as "", so the order slot becomes 60 blanks.
                strantype = "01";
            }

            //Step 1 输入参数
            //强制补0
            int ib_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string samt_money = ib_money.ToString("000000000000");

            //不能为空
            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length),
                   soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            //该域不能为空,用于联机交易具有唯一性，用于终端重发
            //取当前日期时间+末尾16位唯一序号
            //15 交易日期时间  YYYYMMDDHHMMSShhmmss  12-14位是时分秒（注意：系统时间精确到秒）
            string sordertimeemp;//终端传入当前日期时间
            // Same stamp rule: local time to the second plus the rightmost 16 characters of the
            // zero-padded FlowNo.
            sordertimeemp = DateTime.Now.ToString("yyyyMMddHHmmss") + (new string('0', 16) + _auo_param.FlowNo).Substring((new string('0', 16) + _auo_param.FlowNo).Length - 16, 16);

            // Layout: code, amount, 32 blanks, then the stamp, cashier, operator, the order number
            // padded to 60, one space and 60 blanks. Offsets: amount 3, stamp 48, cashier 79,
            // operator 95, order 111. An order number over 60 characters makes new string throw
            // outside the try.
            StringBuilder tobill = new StringBuilder(strantype + " " + samt_money + " " + new string(' ', 32) + sordertimeemp + " "
                                + scash_id + " " + soper_id + " " + sorderno + new string(' ', 60 - sorderno.Length) + " " + new string(' ', 60));
            OutputStruct retobill = new OutputStruct();
            try
            {
                Km_Log.WriteLog("g3.UnionPay_Sale 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Sale 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "消费失败" + retobill.RspMessage;
                    ib_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("消费成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                string stmp = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                ib_money = -1;
                goto _UnionPay_Func_Retrun_;
            }
            //打印，文件以 xyprint.txt 命名，位于工作目录
            string stranfilefull = _auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(stranfilefull))
            {
                Km_Log.WriteLog("打印文件" + stranfilefull + "不存在!", "", null);
            }
            _auo_param.PrintFile = stranfilefull;
            _auo_param.msg = "消费成功!";
            return 1;//正常

        _UnionPay_Func_Retrun_:
            return ib_money;
        }

        /// <summary>
        /// Settlement, code "52", with the same request shape as balance and sign-in; the amount
        /// still comes from SaleMoney. On success PrintFile is set to xyprint.txt, and a missing
        /// file is only logged.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            long lrst = 0;
            //Step 0 准备输入参数
            int iamt_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string samt_money = iamt_money.ToString("000000000000");

            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length),
                soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            // Same 233-character layout as the balance request, with "52" in the code slot and the
            // cashier at offset 79.
            StringBuilder tobill = new StringBuilder("52 " + samt_money + " " + new string(' ', 63) + scash_id + " " + soper_id + " " + new string(' ', 122));
            OutputStruct retobill = new OutputStruct();

            try
            {
                Km_Log.WriteLog("g3.UnionPay_Settle 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Settle 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "结算失败" + retobill.RspMessage;
                    iamt_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("结算成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                string stmp = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                iamt_money = -1;
                goto _UnionPay_Func_Retrun_;
            }

            //打印，文件以 xyprint.txt 命名，位于工作目录
            string stranfilefull = _auo_param.AppDir + "\\xyprint.txt";
            if (!File.Exists(stranfilefull))
            {
                Km_Log.WriteLog("打印文件" + stranfilefull + "不存在!", "", null);
            }
            _auo_param.PrintFile = stranfilefull;
            _auo_param.msg = "结算成功!";
            return 1;//正常
        _UnionPay_Func_Retrun_:
            return iamt_money;
        }

        /// <summary>
        /// Sign-in, code "51", with the same request shape as balance. It returns 1 or -1 and sets
        /// msg only; PrintFile is not touched.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lrst = 0;
            int iamt_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string samt_money = iamt_money.ToString("000000000000");
            string scash_id = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length),
               soper_id = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            // Same layout as balance and settlement, with "51" in the code slot.
            StringBuilder tobill = new StringBuilder("51 " + samt_money + " " + new string(' ', 63) + scash_id + " " + soper_id + " " + new string(' ', 122));
            OutputStruct retobill = new OutputStruct();
            try
            {
                Km_Log.WriteLog("g3.UnionPay_Signin 传入参数：" + tobill.ToString(), "", null);
                lrst = MisPosInterface(tobill, ref retobill);
                Km_Log.WriteLog("g3.UnionPay_Signin 传出参数：[" + retobill.RspCode + "],描述" + retobill.RspMessage, "", null);
                if (retobill.RspCode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + retobill.RspCode + "],描述" + retobill.RspMessage + "!---[" + lrst + "]", "", null);
                    _auo_param.msg = "签到失败" + retobill.RspMessage;
                    iamt_money = -1;
                    goto _UnionPay_Func_Retrun_;
                }
                else
                {
                    //成功
                    Km_Log.WriteLog("签到成功!---[" + lrst + "]", "", null);
                }
            }
            catch (Exception ex)
            {
                string stmp = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", stmp);
                _auo_param.msg = "提示:" + stmp;
                iamt_money = -1;
                goto _UnionPay_Func_Retrun_;
            }
            _auo_param.msg = "签到成功!";
            // As with the balance query, success returns 1 without attaching a print file.
            return 1;//正常
        _UnionPay_Func_Retrun_:
            return iamt_money;
        }
    }
}

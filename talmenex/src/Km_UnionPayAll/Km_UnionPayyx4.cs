/*
 * Runs card and mobile-wallet payment operations through one native call, Bank_Pos_Exch in
 * MisPosClient.dll. Each public override follows the same path: it stores the caller's parameter
 * object, checks that the library file exists, and fills a posin record (some fields come from
 * modal dialogs). It then makes the native call and reads the posout record back. Success is
 * decided only by szRetCode being "00". The outcome goes back to the caller through msg, PrintFile
 * and the int result: 1 for success and -1 for any failure, cancellation or caught exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 银联通道实现
    /// </summary>
    public class Km_UnionPayyx4 : Km_UnionPayClass
    {
        //定义银联类型
        public static string UnionType = "YX4:陕西信合MISPOS_V2.0.1.0*Km_UnionPayyx4";
        /// <summary>
        /// Holds the caller's parameter object for the current operation. Every public method
        /// overwrites it first, and all results (msg, PrintFile, RetType) are written into that
        /// same caller-owned object, not returned separately.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;


        /// <summary>
        /// Input record for Bank_Pos_Exch, marshalled as a block of fixed-width ANSI character
        /// fields in declaration order, so the field order and each SizeConst must not change. With
        /// ByValTStr, SizeConst counts the terminating null, so each field holds at most SizeConst
        /// minus one characters, and longer values are cut short by the marshaller.
        /// </summary>
        private struct posin
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTradeType;
            /// <summary>
            /// Holds a 12-digit zero-padded amount in hundredths; the callers format it with
            /// "000000000000", which exactly fills the 12 usable characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeAmt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szClientNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szOperNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public string szMisTradeNo;
            /// <summary>
            /// Holds 8 characters, matching the "原交易日期_8" prompt that the return path uses to
            /// collect it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTradeDate;
            /// <summary>
            /// Holds 6 characters, matching the "原交易流水号_6" prompt used by the cancel and
            /// reprint-by-number paths and the "000000" sent by UnionPay_Reprint.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;
            /// <summary>
            /// Holds 12 characters, matching the "原检索参考号_12" prompt used by the card return path.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szPayType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szOrderID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string szTxnComments;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szDiscountableAmt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szGoodsTag;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string szUnDefine1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string szUnDefine2;          
        }

        /// <summary>
        /// Output record filled in place by Bank_Pos_Exch. It has the same fixed-width ANSI layout
        /// rules as posin, so field order and sizes must match what the library writes. Only
        /// szRetCode, szRetInfo and szPrintFilePath are read by this class.
        /// </summary>
        private struct posout
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szTradeType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeAmt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeRealAmt;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szTradeDiscountAmt;
            /// <summary>
            /// Holds two characters; every caller treats exactly "00" as success and anything else,
            /// including an empty value, as failure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szRetCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 120)]
            public string szRetInfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szPan;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTradeDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTradeTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szClearDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string szTermNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szCardBankCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string szTradeBankCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string szBankName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szBatchNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string szTraceNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string szRefNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
            public string szReference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string szPrintInfoLen;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string szPrintInfo;
            /// <summary>
            /// Path of a file written by the library; the sale, cancel, return, reprint and settle
            /// methods copy it into PrintFile.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szPrintFilePath;
        }

        #region 动态导入链接库的声明信息

        /// <summary>
        /// Both records are passed by ref, so the marshaller copies posin in and copies posout back
        /// after the call. The Int32 result is never read: callers rely on szRetCode instead.
        /// </summary>
        [DllImport("MisPosClient.dll", CharSet = CharSet.Ansi, EntryPoint = "Bank_Pos_Exch", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 Bank_Pos_Exch(
                    ref posin inparm,
                    ref posout outparm
                    );

        #endregion

        /// <summary>
        /// 银联-余额查询
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Stored before the library check so that even the missing-library message reaches the
            // caller's object.
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                // File.Exists with a bare file name is resolved against the process's current
                // directory, so this check depends on where the program was started.
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }

            // Fields left unset stay null, and the marshaller sends them as empty fixed-width
            // fields.
            posin szTradeType = new posin();
            posout outparm = new posout();

            // The balance request sends trade type "5" with pay type "00" and no amount.
            szTradeType.szTradeType = "5";
            szTradeType.szClientNo = _auo_param.CashNo;
            szTradeType.szOperNo = _auo_param.OperNo;
            // Each request here is given a fresh value from NewPayOrderNo(0) in szMisTradeNo.
            szTradeType.szMisTradeNo = NewPayOrderNo(0);
            szTradeType.szPayType = "00";
            try
            {
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Balance传入参数：szTradeType=" + szTradeType.szTradeType + ";szClientNo=" + szTradeType.szClientNo + ";szOperNo=" + szTradeType.szOperNo + ";szMisTradeNo=" + szTradeType.szMisTradeNo + ";szPayType=" + szTradeType.szPayType);
                // The call blocks until the library returns; any marshalling or load failure
                // raises an exception that the catch below turns into a -1 result.
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Balance返回参数：retcode=" + outparm.szRetCode + "retinfo=" + outparm.szRetInfo);


                // The comparison is exact and case-sensitive, so a code with padding or any other
                // value takes the failure branch and returns the library's szRetInfo text to the
                // caller.
                if (outparm.szRetCode == "00")
                {
                    _auo_param.msg = "查询余额完成!";
                    Km_Log.WriteLog("unionpay", "查询余额完成");
                }
                else
                {
                    Km_Log.WriteLog("unionpay", "查询失败" + outparm.szRetInfo);
                    _auo_param.msg = "查询失败!" + outparm.szRetInfo;
                    return -1;
                }

                // The balance path sets no PrintFile; only msg reports the outcome.
                return 1;
            }
            catch (Exception e)
            {
                // Exceptions are never rethrown: the message is logged and placed in msg with a
                // "提示:" prefix, and the caller sees only -1.
                string exceptionInfo = "UnionPay_Balance 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-撤消
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }
            // RetType is set only while the dialog is open (it receives the same parameter object)
            // and is cleared right after, whichever way the dialog closes.
            _auo_param.RetType = "撤消交易";
            // The prompt string asks for one 6-character field, the original trace number, which
            // is later read from OrgSerialNo.
            Km_UnionRetMemoBankForm_new km_defray_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            km_defray_ret.ShowDialog();

            _auo_param.RetType = "";
            // An empty Returns from the dialog means the user cancelled; the method stops before
            // any native call.
            if (km_defray_ret.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }


            posin szTradeType = new posin();
            posout outparm = new posout();
            szTradeType.szTradeType = "3";
            int in_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            szTradeType.szTradeAmt = in_money.ToString("000000000000");
            szTradeType.szClientNo = _auo_param.CashNo;
            szTradeType.szOperNo = _auo_param.OperNo;
            // The trace number typed in the dialog identifies the transaction to cancel; trade
            // type "3" with this number and the amount forms the cancel request.
            szTradeType.szTraceNo = km_defray_ret.OrgSerialNo;
            szTradeType.szMisTradeNo = NewPayOrderNo(0);
            szTradeType.szPayType = "00";
            Km_Log.WriteLog("UnionPay", "yx4.UnionPay_recall传入参数：szTradeType=" + szTradeType.szTradeType + ",szClientNo=" + szTradeType.szClientNo + ",szOperNo=" + szTradeType.szOperNo + ",szTradeAmt=" + szTradeType.szTradeAmt + ",szMisTradeNo=" + szTradeType.szMisTradeNo + ",szTraceNo=" + szTradeType.szTraceNo);
            try
            {
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_recall返回参数：szRetCode=" + outparm.szRetCode + ",szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!");
                    _auo_param.msg = "撤销成功！";
                }
                else
                {
                    _auo_param.msg = "撤销失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "撤销失败!" + outparm.szRetInfo);
                    return -1;
                }

                // A print file path is passed back even when the file does not exist; the missing
                // file is only logged, and the method still returns 1.
                string file_path = outparm.szPrintFilePath;
                if (!File.Exists(file_path))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + file_path + "不存在!");
                }
                _auo_param.PrintFile = file_path;

                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Recall 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-重打印上一笔
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }


            posin szTradeType = new posin();
            posout outparm= new posout();
          
            // Trade type "7" is shared with UnionPay_Reprint_Anyone; here szTraceNo is fixed at
            // "000000" instead of a user-entered number, and no MisTradeNo is set.
            szTradeType.szTradeType = "7";
            szTradeType.szClientNo = _auo_param.CashNo;
            szTradeType.szOperNo = _auo_param.OperNo;
            szTradeType.szTraceNo = "000000";
            szTradeType.szPayType = "00";
            try
            {
                // Unlike the other methods, this one logs only the returned values, not the
                // request fields.
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Reprint 返回参数：szRetCode=" + outparm.szRetCode + ",szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!");
                    _auo_param.msg = "重打印成功！";
                }
                else
                {
                    _auo_param.msg = "重打印失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + outparm.szRetInfo);
                    return -1;
                }
                string file_path = outparm.szPrintFilePath;
                if (!File.Exists(file_path))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + file_path + "不存在!");
                }
                _auo_param.PrintFile = file_path;

                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Reprint 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-任意重打印
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }


            posin szTradeType = new posin();
            posout outparm = new posout();

            szTradeType.szTradeType = "7";
            szTradeType.szClientNo = _auo_param.CashNo;
            szTradeType.szOperNo = _auo_param.OperNo;

            // Collects the trace number to reprint through the same dialog and prompt as the
            // cancel path. Returns is not checked here, so whatever OrgSerialNo holds after the
            // dialog closes is sent.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new km_defray_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            km_defray_ret.ShowDialog();
            _auo_param.RetType = "";
            // The typed 6-character number replaces the fixed "000000" that UnionPay_Reprint
            // sends; otherwise the request matches it.
            szTradeType.szTraceNo = km_defray_ret.OrgSerialNo;
            szTradeType.szPayType = "00";
            try
            {
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Reprint_Anyone 传入参数：szTraceNo="+szTradeType.szTraceNo);
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Reprint_Anyone 返回参数：szRetCode=" + outparm.szRetCode + ",szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!");
                    _auo_param.msg = "重打印成功！";
                }
                else
                {
                    _auo_param.msg = "重打印失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + outparm.szRetInfo);
                    return -1;
                }
                string file_path = outparm.szPrintFilePath;
                if (!File.Exists(file_path))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + file_path + "不存在!");
                }
                _auo_param.PrintFile = file_path;

                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Reprint_Anyone 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-退货交易
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Records the caller's object first; if the user then picks cancel, UnionPay_Recall
            // stores the same object again.
            _auo_param = auo_param;
            //检查相关文件是否存在
            string org_ref = "";//原检索参考号
            string org_auth = "";//原交易日期
            string payway = "";//退货类型
            string orderno = "";//订单编号
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }

            //退货方式
            Km_UnionRetTypeSelect km_unionRetTypeSelect = new Km_UnionRetTypeSelect();
            // The first dialog picks the kind of return. An empty result cancels, and the exact
            // text "撤消交易" hands the whole operation to UnionPay_Recall, whose result is returned
            // unchanged.
            km_unionRetTypeSelect.ShowDialog();
            if (km_unionRetTypeSelect.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (km_unionRetTypeSelect.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }


            posin szTradeType = new posin();
            posout outparm = new posout();
            // The pay-way dialog is shown only when MobilePay parses to 2 or more; otherwise
            // payway stays empty and the card branch below is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway form = new Km_UnionPayway(_auo_param);
                form.ShowDialog();
                payway = form.Returns;
            }

            // The exact option text selects the wallet return: the order number from the "W1" info
            // dialog goes in szOrderID, and trade type "R" is sent with pay type "10".
            if (payway == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo km_unionPayway = new Km_UnionPaywayInfo("W1");
                km_unionPayway.ShowDialog();
                orderno = km_unionPayway.Returns;
                if (orderno.Trim() == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作!";
                    return -1;
                }

                _auo_param.RetType = "退货";
                // This prompt asks for one 8-character date, so the first dialog field
                // (OrgSerialNo) holds the original date here, not a serial number.
                Km_UnionRetMemoBankForm_new km_defray_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易日期_8/");
                km_defray_ret.ShowDialog();
                _auo_param.RetType = "";
                org_auth = km_defray_ret.OrgSerialNo;
                szTradeType.szTradeDate = org_auth;
                szTradeType.szPayType = "10";
                szTradeType.szTradeType = "R";
                szTradeType.szOrderID = orderno;
                szTradeType.szTxnComments = "退款原因";
            }
            else
            {
                _auo_param.RetType = "退货";
                // The card return prompt asks for a 12-character reference and an 8-character
                // date, read back as OrgSerialNo and OrgAuthId. They go into szRefNo and
                // szTradeDate with trade type "4" and pay type "00".
                Km_UnionRetMemoBankForm_new km_defray_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_12/原交易日期_8/");
                km_defray_ret.ShowDialog();
                _auo_param.RetType = "";
                if (km_defray_ret.Returns == "")
                {
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }
                org_ref = km_defray_ret.OrgSerialNo;//原检索参考号
                org_auth = km_defray_ret.OrgAuthId;//原交易日期

                szTradeType.szTradeType = "4";
                szTradeType.szClientNo = _auo_param.CashNo;
                szTradeType.szOperNo = _auo_param.OperNo;
                szTradeType.szTradeDate = org_auth;
                szTradeType.szRefNo = org_ref;
                szTradeType.szPayType = "00";
            }
            // Both return branches share the amount and MisTradeNo steps, so the amount is always
            // taken from SaleMoney, for example 50.00 becomes "000000005000".
            int in_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            szTradeType.szTradeAmt = in_money.ToString("000000000000");
            // Set after the branch so that both the wallet and the card return requests carry one.
            szTradeType.szMisTradeNo = NewPayOrderNo(0);
            Km_Log.WriteLog("UnionPay", "yx2.UnionPay_return传入参数：szTradeType=" + szTradeType.szTradeType + ",szClientNo=" + szTradeType.szClientNo + ",szOperNo=" + szTradeType.szOperNo + ",szTradeAmt=" + szTradeType.szTradeAmt + ",szOrderID=" 
                + szTradeType.szOrderID + ",szTradeDate=" + szTradeType.szTradeDate + ",szRefNo=" + szTradeType.szRefNo);
            try
            {
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx2.UnionPay_return返回参数：szRetCode=" + outparm.szRetCode + ",szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!");
                    _auo_param.msg = "退货成功！";
                }
                else
                {
                    _auo_param.msg = "退货失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "退货失败!" + outparm.szRetInfo);
                    return -1;
                }

                string file_path = outparm.szPrintFilePath;
                if (!File.Exists(file_path))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + file_path + "不存在!");
                }
                _auo_param.PrintFile = file_path;
                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Return 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-消费交易
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }
            string payway = "";//支付方式
            string payno = "";//支付码
            posin szTradeType = new posin();
            posout outparm = new posout();

            // Same gate as the return path: the pay-way choice is shown only when MobilePay is 2
            // or more. Otherwise the sale is always a card sale.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway form = new Km_UnionPayway(_auo_param);
                form.ShowDialog();
                payway = form.Returns;
               

            }

            // The wallet sale takes a payment code from the "W" info dialog; an empty or
            // whitespace-only code cancels with -1 before any native call.
            if (payway == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo km_unionPayway = new Km_UnionPaywayInfo("W");
                km_unionPayway.ShowDialog();
                payno = km_unionPayway.Returns;
                if (payno.Trim() == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
                // The wallet sale uses pay type "10" with trade type "P", and the payment code
                // goes into szOrderID.
                szTradeType.szPayType = "10";
                szTradeType.szTradeType = "P";
                szTradeType.szOrderID = payno;
                szTradeType.szTxnComments = "购物/餐费";
            }
            else
            {
                // The card sale sends trade type "2" with pay type "00" and no order fields.
                szTradeType.szTradeType = "2";
                szTradeType.szPayType = "00";
            }
            szTradeType.szMisTradeNo = NewPayOrderNo(0); 
            // Shared by both sale kinds, for example a SaleMoney of 8.5 becomes 850 and is sent as
            // "000000000850".
            int in_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            szTradeType.szTradeAmt = in_money.ToString("000000000000");
            szTradeType.szClientNo = _auo_param.CashNo;
            szTradeType.szOperNo = _auo_param.OperNo;

            Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Sale传入参数：szTradeType=" + szTradeType.szTradeType + ",szClientNo=" + szTradeType.szClientNo + ",szOperNo=" + szTradeType.szOperNo + ",szMisTradeNo=" + szTradeType.szMisTradeNo + ",szTradeAmt=" + szTradeType.szTradeAmt);
            try
            {
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Sale 返回参数：szRetCode=" + outparm.szRetCode + ",szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!");
                    _auo_param.msg = "消费成功！";
                }
                else
                {
                    _auo_param.msg = "消费失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "消费失败!" + outparm.szRetInfo);
                    return -1;
                }

                string file_path = outparm.szPrintFilePath;
                if (!File.Exists(file_path))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + file_path + "不存在!");
                }
                _auo_param.PrintFile = file_path;

                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Sale 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-签退结算
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }
            posin szTradeType = new posin();
            posout outparm = new posout();
            // The settle request sends trade type "6" with only terminal, operator and MisTradeNo
            // filled; it reads this call's argument directly, which is the same object just stored
            // in _auo_param.
            szTradeType.szTradeType = "6";
            szTradeType.szClientNo = auo_param.CashNo;
            szTradeType.szOperNo = auo_param.OperNo;
            szTradeType.szPayType = "00";
            szTradeType.szMisTradeNo = NewPayOrderNo(0);
            try
            {
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Settle 传入参数：szTradeType=" + szTradeType.szTradeType);
                Bank_Pos_Exch(ref szTradeType, ref outparm);
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Settle 返回参数：szRetCode=" + outparm.szRetCode + ",szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "签退结算成功!");
                    _auo_param.msg = "签退结算成功!";
                }
                else
                {
                    _auo_param.msg = "签退结算失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "签退结算失败!" + outparm.szRetInfo);
                    return -1;
                }

                // As with the other operations that return a print file, a missing file is only
                // logged, and its path is still copied to PrintFile.
                string file_path = outparm.szPrintFilePath;
                if (!File.Exists(file_path))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + file_path + "不存在!");
                }
                _auo_param.PrintFile = file_path; 

                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Settle 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }

        /// <summary>
        /// 银联-签到
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //检查相关文件是否存在
            if (File.Exists("MisPosClient.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件：MisPosClient.dll";
                return -1;
            }
            posin szTradeType = new posin();
            posout outparm = new posout();
            // The sign-in request sends only trade type "1" and pay type "00"; no terminal,
            // operator, amount or MisTradeNo is filled.
            szTradeType.szTradeType = "1";
            szTradeType.szPayType = "00";
            try
            {
                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Signin传入参数：szTradeType=" + szTradeType.szTradeType);
                // Sign-in reports its outcome only through msg and the return value; no print file
                // path is read from posout.
                Bank_Pos_Exch(ref szTradeType, ref outparm);

                Km_Log.WriteLog("UnionPay", "yx4.UnionPay_Signin返回参数：szRetCode=" + outparm.szRetCode + "szRetInfo=" + outparm.szRetInfo);

                if (outparm.szRetCode == "00")
                {
                    _auo_param.msg = "签到操作完成!";
                    Km_Log.WriteLog("UnionPay", "签到操作完成!" );
                }
                else
                {
                    _auo_param.msg = "签到操作失败!" + outparm.szRetInfo;
                    Km_Log.WriteLog("UnionPay", "签到操作失败!" + outparm.szRetInfo);
                    return -1;
                }

                return 1;
            }
            catch (Exception e)
            {
                string exceptionInfo = "UnionPay_Signin 异常：" + e.Message.ToString();

                Km_Log.WriteLog("UnionPay", exceptionInfo);
                _auo_param.msg = "提示:" + exceptionInfo;
                return -1;
            }
        }
    }
}

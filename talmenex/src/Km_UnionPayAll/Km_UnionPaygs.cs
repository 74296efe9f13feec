/*
 * Runs card-terminal transactions through the BankTrans entry of MisPos.dll: balance, sale,
 * cancellation, refund, settlement, sign-in and two kinds of receipt reprint, each an override of
 * a Km_UnionPayClass method. Every method stores its Km_UnionPayParm in _auo_param and fills an
 * InputStruct with a two-character transaction code, CashNo and OperNo padded with spaces, and any
 * amount or original-transaction keys it needs. It then passes an empty OutputStruct by ref. A
 * resp_code of "00" gives 1; any other code, or an exception inside the try, logs the reason,
 * writes it to msg and gives -1. On success, sale, cancellation and refund copy card_no and amount
 * back into the parameter object, and most methods point PrintFile at P_TackSingle.txt under
 * AppDir.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 甘肃银行
    /// </summary>
    public class Km_UnionPaygs : Km_UnionPayClass
    {
        public static string UnionType = "GS:甘肃银行*Km_UnionPaygs";

        /// <summary>
        /// Each UnionPay_ method assigns this first and uses it for the rest of the call. It is the
        /// same object as the auo_param argument, so writes through either name reach the caller,
        /// and the dialogs are built with it too.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        //request 传入的值 response传出来的值

        /// <summary>
        ///  输入参数
        /// </summary> 
        public struct InputStruct
        {
            /// <summary>
            /// The native fields hold no terminator, while a ByValTStr keeps its last slot for one,
            /// so the fields the requests fill are fixed char arrays behind a string property: a
            /// full value reaches MisPos.dll whole, a shorter one ends in '\0'. Field order and
            /// sizes must match the layout MisPos.dll expects, so none of them may be reordered or
            /// resized.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _posid;              // 终端号
            /// <summary>
            /// Both getter and setter go through FixedChars with the field width, 8 here. Every
            /// request in this class assigns a value already padded with spaces to at least that
            /// width.
            /// </summary>
            public string posid { get { return FixedChars.Text(_posid); } set { _posid = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _operid;             // 操作员号
            public string operid { get { return FixedChars.Text(_operid); } set { _operid = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            private char[] _trans;              // 交易类型
            /// <summary>
            /// Methods write these codes here: 03 balance, 00 sale, 01 cancellation, 02 refund, 06
            /// settlement, 05 sign-in, and 04 for both reprints.
            /// </summary>
            public string trans { get { return FixedChars.Text(_trans); } set { _trans = FixedChars.Chars(value, 2); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] _amount;             // 交易金额
            /// <summary>
            /// Twelve digits of hundredths with leading zeros, built only by sale, cancellation and
            /// refund; the other transactions leave it unset.
            /// </summary>
            public string amount { get { return FixedChars.Text(_amount); } set { _amount = FixedChars.Chars(value, 12); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private char[] _old_date;           // 原交易日期
            /// <summary>
            /// Filled only on the refund path of UnionPay_Return, from the dialog's OrgAuthId.
            /// </summary>
            public string old_date { get { return FixedChars.Text(_old_date); } set { _old_date = FixedChars.Chars(value, 8); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            private char[] _old_reference;      // 原交易参考号
            /// <summary>
            /// Filled only on the refund path of UnionPay_Return, from the dialog's OrgSerialNo.
            /// </summary>
            public string old_reference { get { return FixedChars.Text(_old_reference); } set { _old_reference = FixedChars.Chars(value, 12); } }
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            private char[] _old_trace;          // 原交易流水号
            /// <summary>
            /// Cancellation and UnionPay_Reprint_Anyone fill this from a dialog, and
            /// UnionPay_Reprint fills it with six '0' characters.
            /// </summary>
            public string old_trace { get { return FixedChars.Text(_old_trace); } set { _old_trace = FixedChars.Chars(value, 6); } }
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string trk2;                 // 二磁道
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string trk3;                 // 三磁道
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;                  // LRC校验
        }

        /// <summary>
        /// 输出参数
        /// </summary>
        public struct OutputStruct
        {
            /// <summary>
            /// MisPos.dll fills this through the ref parameter of BankTrans. The methods read
            /// resp_code, resp_chin, card_no, amount and bank_code, and the order and widths here
            /// must match the native layout just as the input's do.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;            // 返回码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string bank_code;            // 发卡行代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;            	// 除二内容
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;            	    // 卡有效期
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;            	// 流水号
            /// <summary>
            /// Read back by sale, cancellation and refund as hundredths and divided by 100, so
            /// "000000000029" becomes 0.29.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;            	// 交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string resp_chin;            // 响应码提示信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;            		// LRC校验
        }

        /// <summary>
        /// 银联接口
        /// </summary>
        /// <param name="request">输入参数</param>
        /// <param name="response">输出参数</param>
        [DllImport("MisPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 BankTrans(InputStruct request, ref OutputStruct response);

        /// <summary>
        /// 查询余额
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Stored first so the dialogs and later steps all work on the one parameter object.
            _auo_param = auo_param;

            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();


            request.trans = "03";
            // Pads CashNo to exactly the 8-character posid width, so "001" becomes "001" plus five
            // spaces. A CashNo over 8 characters makes the count negative and new string throws
            // ArgumentOutOfRangeException, and a null CashNo throws NullReferenceException. Both
            // happen before the try, so they reach the caller instead of becoming -1.
            request.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // 调用交易函数



            try
            {
                // Only resp_code decides success; iRet, the native return value, is just written
                // to the log.
                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    // The log gets the code, resp_chin and iRet, while msg gets only resp_chin.
                    Km_Log.WriteLog("查余额失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "查余额失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!---[" + iRet + "]");
                }
            }
            catch (Exception ex)
            {
                // This also catches failures of the call itself, such as MisPos.dll or its entry
                // point not being found.
                string strErr_Re_Query_Balance = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Query_Balance);
                _auo_param.msg = "提示:" + strErr_Re_Query_Balance;
                return -1;
            }
             
            // No balance figure is copied out of the response; the caller gets only msg and the
            // return value.
            _auo_param.msg = "查询余额成功!";
            return 1; 
        }

        /// <summary>
        /// Sends transaction 00 for SaleMoney. On success it overwrites SaleMoney with the amount
        /// the terminal reports and sets CardNo, so callers should read both back after a 1.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();


            request.trans = "00";
            // Turns SaleMoney into whole hundredths padded to the 12-character field. For 0.29 the
            // multiply gives 28.999999999999996, Convert.ToInt32 rounds it to 29, and the format
            // gives "000000000029"; truncating would have lost that hundredth. Past Int32.MaxValue
            // it throws OverflowException, before the try.
            request.amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            request.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // 调用交易函数

            try
            {
                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "消费失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("消费成功!---[" + iRet + "]");
                    _auo_param.CardNo = response.card_no;
                    _auo_param.SaleMoney = Convert.ToDouble(response.amount) / 100D;
                }
            }
            catch (Exception ex)
            {
                string strErr_Re_Sale = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }
            //判断一个文件是否存在
            string F_TrackSingle = _auo_param.AppDir + "\\P_TackSingle.txt";
            // A missing receipt file is only logged. PrintFile is set to the path and 1 is
            // returned either way, so a caller cannot assume the file exists.
            if (!File.Exists(F_TrackSingle))
            {
                Km_Log.WriteLog("打印文件" + F_TrackSingle + "不存在!");
            }
            // auo_param and _auo_param name the same object, so this reaches the caller like the
            // other writes.
            auo_param.PrintFile = F_TrackSingle; 

            _auo_param.msg = "消费成功!";
            return 1;
        }

        /// <summary>
        /// Asks for the original trace number through Km_UnionRetMemoBankForm_new, then sends
        /// transaction 01 with that trace and the current SaleMoney. UnionPay_Return also ends here
        /// when the user picks cancellation.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;


            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();


            // The 6 in the spec is the width of old_trace. The dialog's result is not checked, so
            // OrgSerialNo is read however the dialog was closed.
            Km_UnionRetMemoBankForm_new frmK = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            frmK.ShowDialog();
            string strOrgSerialNo = frmK.OrgSerialNo;

            request.trans = "01";
            // The amount goes with the trace and is built as in UnionPay_Sale, with the same
            // rounding and overflow behaviour.
            request.amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            request.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            request.old_trace = strOrgSerialNo;

            try
            {

                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "撤消失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("撤消成功!---[" + iRet + "]");
                    _auo_param.CardNo = response.card_no;
                    _auo_param.SaleMoney = Convert.ToDouble(response.amount) / 100D;
                }
            }
            catch (Exception ex)
            {
                string strErr_Re_Sale = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }
            //判断一个文件是否存在
            string F_TrackSingle = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(F_TrackSingle))
            {
                Km_Log.WriteLog("打印文件" + F_TrackSingle + "不存在!");
            }
            auo_param.PrintFile = F_TrackSingle;

            _auo_param.msg = "撤消成功!";
            return 1;
        }

        /// <summary>
        /// Starts with a choice between cancellation and refund. Cancellation is handed wholly to
        /// UnionPay_Recall and its result returned unchanged; refund sends transaction 02 with the
        /// original reference and date.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;


            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();


            Km_UnionRetTypeSelect frmT = new Km_UnionRetTypeSelect();
            frmT.ShowDialog();

            // Only the exact text "撤消交易" leads to cancellation. Any other value of Returns, null
            // included, goes on to the refund path.
            if (frmT.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            // Only the refund path sets RetType, and it does so before the form receives the
            // shared parameter object; the cancellation path leaves RetType as the caller set it.
            _auo_param.RetType = "退货";
            // In the spec, 12 and 8 equal the widths of old_reference and old_date.
            Km_UnionRetMemoBankForm_new frmK = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            frmK.ShowDialog();
            string strOrgSerialNo = frmK.OrgSerialNo;
            string strOrgAuthId = frmK.OrgAuthId;

            request.trans = "02";
            request.amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            request.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // The dialog's OrgSerialNo fills old_reference and its OrgAuthId fills old_date.
            request.old_reference = strOrgSerialNo;
            request.old_date = strOrgAuthId;

            try
            {

                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "退货失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("退货成功!---[" + iRet + "]");
                    _auo_param.CardNo = response.card_no;
                    _auo_param.SaleMoney = Convert.ToDouble(response.amount) / 100D;
                }
            }
            catch (Exception ex)
            {
                string strErr_Re_Sale = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }
            //判断一个文件是否存在
            string F_TrackSingle = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(F_TrackSingle))
            {
                Km_Log.WriteLog("打印文件" + F_TrackSingle + "不存在!");
            }
            auo_param.PrintFile = F_TrackSingle;

            _auo_param.msg = "退货成功!";
            return 1;
        }

        /// <summary>
        /// Sends transaction 06 with only the terminal and operator numbers. Success sets PrintFile
        /// but changes neither CardNo nor SaleMoney.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.trans = "06";
            // Settlement, sign-in and reprint pad to 15 characters, but posid and operid are
            // marshalled with SizeConst 8, so only their first 8 characters reach the native
            // buffer and everything past that is cut off.
            request.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            // 调用交易函数
            try
            {
                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "结算失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!---[" + iRet + "]");
                }
            }
            catch (Exception ex)
            {
                string strErr_Re_Sale = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }
            //判断一个文件是否存在
            string F_TrackSingle = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(F_TrackSingle))
            {
                Km_Log.WriteLog("打印文件" + F_TrackSingle + "不存在!");
            }
            auo_param.PrintFile = F_TrackSingle;

            _auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// Sends transaction 05. Unlike settlement and the reprints it sets no PrintFile, so any
        /// value the caller held stays.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.trans = "05";
            // With a width of 15, a CashNo of up to 15 characters gets through this step without
            // an exception; a longer one still throws before the try.
            request.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            // 调用交易函数

            try
            {
                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "签到失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!---[" + iRet + "]");
                }
            }
            catch (Exception ex)
            {
                string strErr_Re_Sale = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }

            _auo_param.msg = "签到成功!";
            return 1;
        }

        /// <summary>
        /// Sends transaction 04 without asking the user. UnionPay_Reprint_Anyone sends the same
        /// code with a trace the user enters instead.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.trans = "04";
            // Six characters fill the whole width of old_trace.
            request.old_trace = new string('0', 6);
            request.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            //调用交易函数
            try
            {
                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "重打印失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + iRet + "]");
                }
            }
            catch (Exception ex)
            {
                string strErr_Re_Sale = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }
            //判断一个文件是否存在
            string F_TrackSingle = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(F_TrackSingle))
            {
                Km_Log.WriteLog("打印文件" + F_TrackSingle + "不存在!");
            }
            auo_param.PrintFile = F_TrackSingle;
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// Works like UnionPay_Reprint, but first asks for the original trace, sets RetType and
        /// copies a response field into CardNo on success.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //request 传入的值 response传出来的值
            int iRet;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();



            // Set before the form is built so the form receives the parameter object with RetType
            // already changed.
            _auo_param.RetType = "重打印";
            // This spec asks for 6 characters, the width of old_trace.
            Km_UnionRetMemoBankForm_new frmK = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            frmK.ShowDialog();


            // The entered value takes the place of the six zeros that UnionPay_Reprint sends.
            request.old_trace = frmK.OrgSerialNo;
            request.trans = "04";
            request.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            request.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            // 调用交易函数

            try
            {
                iRet = BankTrans(request, ref response);

                // 测试看输出结果
                if (response.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.resp_code + "],描述" + response.resp_chin + "!---[" + iRet + "]");
                    _auo_param.msg = "重打印失败" + response.resp_chin;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + iRet + "]");
                    _auo_param.CardNo = response.bank_code;
                }
            }
            catch (Exception ex)
            {
                // The text names UnionPay_Reprint, so exceptions from either reprint method
                // produce the same log text.
                string strErr_Re_Sale = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr_Re_Sale);
                _auo_param.msg = "提示:" + strErr_Re_Sale;
                return -1;
            }
            //判断一个文件是否存在
            string F_TrackSingle = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(F_TrackSingle))
            {
                Km_Log.WriteLog("打印文件" + F_TrackSingle + "不存在!");
            }
            // Set through _auo_param, the same object the other methods reach through auo_param.
            _auo_param.PrintFile = F_TrackSingle;

            _auo_param.msg = "重打印成功!";
            return 1;
        }
    }
}

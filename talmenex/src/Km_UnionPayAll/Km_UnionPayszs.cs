/********************************************************
操作：        撤消、退貨、重打印、签到、汇总結算、取余額
********************************************************/
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each operation builds one fixed-width request string from SZSInputStruct fields and passes
    /// it to the native BankTrans call. The result is judged only by the returned resp_code. Every
    /// method returns 1 on success and -1 on failure, and puts the reason text in msg of the
    /// parameter object.
    /// </summary>
    public class Km_UnionPayszs : Km_UnionPayClass
    {
        public static string UnionType = "SZS:石嘴山银行Ver_1.0.2*Km_UnionPayszs";

        //传入结构
        public struct SZSInputStruct
        {
            /// <summary>
            /// The methods never hand this struct to native code. They join its fields with + in
            /// declaration order and send the joined text, so these SizeConst values have no effect
            /// at run time. The layout comes from the padding each method applies. The widths
            /// listed here add up to 165 characters (20+20+2+12+8+12+6+30+50+2+3).
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string posid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string operid;
            /// <summary>
            /// Two-character operation code. The methods send 00 or 20 for a sale, 01 for recall,
            /// 02, 21 or 31 for a return, 03 for balance, 04 for both reprints, 05 for sign-in and
            /// 06 for settle.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string trans;
            /// <summary>
            /// Twelve digits in cents, left-filled with zeros, e.g. 12.34 becomes "000000001234".
            /// Operations that carry no money send twelve zeros.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string old_reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string old_trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
            public string bussinessno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string szOrder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string payno;
            /// <summary>
            /// Every method sends the fixed text "123" here; it is not computed from the other
            /// fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        }


        //传出结构
        public struct SZSOutputStruct
        {
            /// <summary>
            /// Filled by native code through the ref parameter of BankTrans. C# structs default to
            /// sequential layout, so the field order here must match the native record. Each block
            /// is read back as text up to its first null, so resp_code can hold the two characters
            /// compared with "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string resp_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string bank_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string bank_name;
            /// <summary>
            /// Copied into CardNo only after a successful sale, recall or return.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string expr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string payamount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string disamount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string time;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string userno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string terno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string batch;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string authno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string payno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldtrace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string oldrefno;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string olddate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string cardtype;
            /// <summary>
            /// Appended after a fixed prefix to msg whenever resp_code is not "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string resp_chin;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string channel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string order;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string oldOrder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szSerial;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string lrc;
        };


        /// <summary>
        /// The request goes out as an ANSI character buffer, and the response struct goes by
        /// reference, marshalled in and out. The Int32 result is only written to the log by the
        /// methods below and never decides success.
        /// </summary>
        [DllImport("MisPos.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BankTrans", CharSet = CharSet.Ansi)]
        public static extern Int32 BankTrans(
            StringBuilder request,
            ref SZSOutputStruct response
            );

        /// <summary>
        /// Each public method assigns its argument here first, then writes msg, CardNo, PrintFile
        /// and RetType through it. Because it is an instance field, overlapping calls on one
        /// instance would share it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        //取余額---------------------------------------
        public override Int32 UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Sends code 03 with a zero amount and blank reference fields. On success only msg is
            // set; no returned field is copied into the parameter object.
            _auo_param = auo_param;
            Int64 returnv;
            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();

            // The check runs before any request is built, so a missing library gives -1 with the
            // directory in msg and no native call. It looks only in the current working directory.
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //终端号(1-20),操作员号(21-40),交易编码(41-42),交易金额(43-54),交易日期（55-62）,交易参考号（63-74）,交易凭证（75-80）,
            //商户自定义（81-110），订单号（111-150）,备注（151-152）,LRC（153-155）

            //余額照会 03
            //撤销退货	 01
            //消费--------------
            //POSID[20]			 #联机交易，终端号为右对齐(20尾数)，换成空格填充
            //OPERID[20]		 #联机交易，操作员号为右对齐(20尾数)，换成空格填充
            //TRANS[2]			 #00表示消费，01表示退货
            //AMOUT[12]			 #交易金额，右对齐，不足12位补“0”
            //OLD_DATE[8]		 #退货时填入
            //OLD_REFERENCE[12]  #退货时填入
            //OLD_TRACE[6]		 #退货时填入
            //BUSSINESSNO[30]	 #交易订单号，'B0'开头，第15-29位与POSID一致
            //SZORDER[50]		 #顺镪商户未用，农行商户扫码号，期中12-13表示支付方式，"00"表示微信支付，"02"表示支付宝支付
            //PAYNO[2]			 #支付号依次为"ZF"
            //LRC[3]			 #位置变化，改为第155位

            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            // Both IDs are padded with trailing spaces to 20 characters, so CashNo "0101" becomes
            // "0101" plus 16 spaces in positions 1-20. A value longer than 20 makes new string
            // throw ArgumentOutOfRangeException, and a null one throws as well. Both happen before
            // the try block, so the exception reaches the caller.
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            xa_input.trans = "03";
            // Twelve zeros keep the amount field at full width even though no money is involved.
            xa_input.amount = new string('0', 12);
            // Unused fields are filled with spaces of their exact width so that every later field
            // keeps its fixed offset.
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.old_trace = new string(' ', 6);
            xa_input.bussinessno = new string(' ', 30);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            // The join order, not the assignment order, sets the layout. With all widths met the
            // request is 165 characters, e.g. trans at positions 41-42 and amount at 43-54.
            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                            xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            // Only the native call and the response check are guarded. Exceptions such as a failed
            // library load or entry-point lookup become -1 with the exception text in msg.
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Balance 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Balance 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                // Success rests only on resp_code. Any other value, including empty or null when
                // nothing is written back, gives -1 with the bank's text appended.
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "查余额失败" + xa_output.resp_chin;
                    return -1;
                }
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Balance 返回查询余额数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                // The fixed prefix is joined to a text that names the method and carries the
                // exception message.
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }
            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        //消費--------------
        public override Int32 UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // The optional payment-way dialog chooses between codes 20 and 00. The amount is
            // converted to cents and a new order number fills bussinessno. On success, card_no and
            // the receipt file path are handed back through the parameter object.
            _auo_param = auo_param;
            Int64 returnv = -1;
            String xa_returns = "";

            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();


            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // Int32.Parse throws on a non-numeric MobilePay, outside the try block. Values below 2
            // skip the dialog and leave xa_returns empty, which selects code 00.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway UnionPayform1 = new Km_UnionPayway(_auo_param);
                UnionPayform1.ShowDialog();
                xa_returns = UnionPayform1.Returns;
            }

            // Only this exact label selects code 20. Any other dialog result, including an empty
            // one, falls through to 00.
            if (xa_returns == "微信支付宝(F2)")
            {
                xa_input.trans = "20";
            }
            else
            {
                //00表示消费
                xa_input.trans = "00";
            }
            //终端号(1-20),操作员号(21-40),交易编码(41-42),交易金额(43-54),交易日期（55-62）,交易参考号（63-74）,交易凭证（75-80）,
            //商户自定义（81-110），订单号（111-150）,备注（151-152）,LRC（153-155）

            //余額照会 03
            //撤销退货	 01
            //消费--------------
            //POSID[20]			 #联机交易，终端号为右对齐(20尾数)，换成空格填充
            //OPERID[20]		 #联机交易，操作员号为右对齐(20尾数)，换成空格填充
            //TRANS[2]			 #00表示消费，01表示退货
            //AMOUT[12]			 #交易金额，右对齐，不足12位补“0”
            //OLD_DATE[8]		 #退货时填入
            //OLD_REFERENCE[12]  #退货时填入
            //OLD_TRACE[6]		 #退货时填入
            //BUSSINESSNO[30]	 #交易订单号，'B0'开头，第15-29位与POSID一致
            //SZORDER[50]		 #顺镪商户未用，农行商户扫码号，期中12-13表示支付方式，"00"表示微信支付，"02"表示支付宝支付
            //PAYNO[2]			 #支付号依次为"ZF"
            //LRC[3]			 #位置变化，改为第155位
            Int32 round_amount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Convert.ToInt32 rounds instead of truncating. If SaleMoney is floating point, 12.34
            // * 100 can come out as 1233.9999999999998 and still yields 1234. The twelve-zero
            // format then pads on the left to "000000001234". An amount beyond the Int32 range
            // throws OverflowException before the try block.
            xa_input.amount = round_amount.ToString("000000000000");
            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            // The order number is inserted as returned, without padding. It must be exactly 30
            // characters for szOrder, payno and lrc to stay at their offsets.
            xa_input.bussinessno = this.NewPayOrderNo(0);
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.old_trace = new string(' ', 6);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                            xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Sale 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Sale 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "消费失败" + xa_output.resp_chin;
                    return -1;
                }
                // Set only after a "00" response, so a failed sale leaves CardNo as it was.
                _auo_param.CardNo = xa_output.card_no;
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Sale 返回消费数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            // The receipt file is looked up in AppDir, not in the current directory used for the
            // library check. PrintFile is set whenever a file of this name exists and is otherwise
            // left unchanged.
            String xa_filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (File.Exists(xa_filename))
            {
                _auo_param.PrintFile = xa_filename;
            }
            _auo_param.msg = "消费成功!";
            return 1;
        }

        //撤消----------------
        public override Int32 UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Asks the operator for the original trace number, then sends code 01 with the amount
            // and that trace. The library check and a cancelled dialog both return -1 before any
            // native call.
            _auo_param = auo_param;
            Int64 returnv = -1;
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();
            // RetType holds this value only while the dialog runs and is cleared as soon as it
            // closes.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new UnionMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");

            UnionMemoBank.ShowDialog();
            _auo_param.RetType = "";
            String OrgSerialNo = UnionMemoBank.OrgSerialNo;
            // An empty Returns is treated as cancellation. Any other value proceeds, even if
            // OrgSerialNo is empty.
            if (UnionMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            //终端号(1-20),操作员号(21-40),交易编码(41-42),交易金额(43-54),交易日期（55-62）,交易参考号（63-74）,交易凭证（75-80）,
            //商户自定义（81-110），订单号（111-150）,备注（151-152）,LRC（153-155）

            //余額照会 03
            //撤销退货	 01
            //消费--------------
            //POSID[20]			 #联机交易，终端号为右对齐(20尾数)，换成空格填充
            //OPERID[20]		 #联机交易，操作员号为右对齐(20尾数)，换成空格填充
            //TRANS[2]			 #00表示消费，01表示退货
            //AMOUT[12]			 #交易金额，右对齐，不足12位补“0”
            //OLD_DATE[8]		 #退货时填入
            //OLD_REFERENCE[12]  #退货时填入
            //OLD_TRACE[6]		 #退货时填入
            //BUSSINESSNO[30]	 #交易订单号，'B0'开头，第15-29位与POSID一致
            //SZORDER[50]		 #顺镪商户未用，农行商户扫码号，期中12-13表示支付方式，"00"表示微信支付，"02"表示支付宝支付
            //PAYNO[2]			 #支付号依次为"ZF"
            //LRC[3]			 #位置变化，改为第155位

            xa_input.trans = "01";			//00表示消费，01表示退货

            // Uses the same cents conversion as a sale, taken from SaleMoney of this call's
            // parameter object.
            Int32 round_amount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            xa_input.amount = round_amount.ToString("000000000000");
            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            xa_input.bussinessno = this.NewPayOrderNo(0);
            // The entered trace is inserted unpadded, so it must be exactly 6 characters. A
            // shorter value shifts bussinessno and everything after it to the left in the request.
            xa_input.old_trace = UnionMemoBank.OrgSerialNo;
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                            xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Recall 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Recall 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "撤消失败" + xa_output.resp_chin;
                    return -1;
                }
                _auo_param.CardNo = xa_output.card_no;
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Recall 返回撤消数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            String xa_filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (File.Exists(xa_filename))
            {
                _auo_param.PrintFile = xa_filename;
            }
            _auo_param.msg = "撤消成功!";
            return 1;
        }

        //退貨--------------
        public override Int32 UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Lets the operator choose between recall and return before anything else. Recall is
            // handed to UnionPay_Recall with the same parameter object, and its result is returned
            // unchanged. Otherwise the payment-way dialog picks code 21, 31 or the card return 02,
            // and only the card path asks for the original reference and date.
            _auo_param = auo_param;
            Int64 returnv = -1;
            String OrgSerialNo = "";
            String OrgSerialDate = "";
            String xa_returns = "";
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();

            Km_UnionRetTypeSelect UnionRetType = new Km_UnionRetTypeSelect();
            UnionRetType.ShowDialog();
            // The handover happens before MobilePay is parsed, so the recall path never shows the
            // payment-way dialog here.
            if (UnionRetType.Returns == "撤消交易")
                return UnionPay_Recall(_auo_param);
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway UnionPayform1 = new Km_UnionPayway(_auo_param);
                UnionPayform1.ShowDialog();
                xa_returns = UnionPayform1.Returns;
            }
            // These labels differ from the sale dialog's. Two separate choices map to 21 and 31.
            // Every other result, including an empty one when MobilePay is below 2, takes the card
            // branch.
            if (xa_returns == "微信(F2)")
            {
                xa_input.trans = "21";
            }
            else if (xa_returns == "支付宝(F3)")
            {
                xa_input.trans = "31";
            }
            else
            {
                xa_input.trans = "02";
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new UnionMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                UnionMemoBank.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns cancels with -1 before any request is built.
                if (UnionMemoBank.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                OrgSerialNo = UnionMemoBank.OrgSerialNo;
                // The dialog's OrgAuthId value is what fills the original-date field.
                OrgSerialDate = UnionMemoBank.OrgAuthId;
            }
            //终端号(1-20),操作员号(21-40),交易编码(41-42),交易金额(43-54),交易日期（55-62）,交易参考号（63-74）,交易凭证（75-80）,
            //商户自定义（81-110），订单号（111-150）,备注（151-152）,LRC（153-155）

            //余額照会 03
            //撤销退货	 01
            //消费--------------
            //POSID[20]			 #联机交易，终端号为右对齐(20尾数)，换成空格填充
            //OPERID[20]		 #联机交易，操作员号为右对齐(20尾数)，换成空格填充
            //TRANS[2]			 #00表示消费，01表示退货
            //AMOUT[12]			 #交易金额，右对齐，不足12位补“0”
            //OLD_DATE[8]		 #退货时填入
            //OLD_REFERENCE[12]  #退货时填入
            //OLD_TRACE[6]		 #退货时填入
            //BUSSINESSNO[30]	 #交易订单号，'B0'开头，第15-29位与POSID一致
            //SZORDER[50]		 #顺镪商户未用，农行商户扫码号，期中12-13表示支付方式，"00"表示微信支付，"02"表示支付宝支付
            //PAYNO[2]			 #支付号依次为"ZF"
            //LRC[3]			 #位置变化，改为第155位

            Int32 round_amount = Convert.ToInt32(_auo_param.SaleMoney * 100);
            xa_input.amount = round_amount.ToString("000000000000");
            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            xa_input.bussinessno = this.NewPayOrderNo(0);
            // Both values are padded with trailing spaces; on the 21 and 31 paths they are still
            // empty, giving 12 and 8 spaces. A reference longer than 12 characters or a date
            // longer than 8 makes new string throw before the try block. old_date is assigned
            // after old_reference but still comes first in the joined request.
            xa_input.old_reference = OrgSerialNo + new string(' ', 12 - OrgSerialNo.Length);
            xa_input.old_date = OrgSerialDate + new string(' ', 8 - OrgSerialDate.Length);
            // A return sends a blank trace; only the recall fills old_trace.
            xa_input.old_trace = new string(' ', 6);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                            xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Return 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Return 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "退货失败" + xa_output.resp_chin;
                    return -1;
                }
                // As with a sale, CardNo changes only when resp_code is "00".
                _auo_param.CardNo = xa_output.card_no;
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Return 返回退货数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            String xa_filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (File.Exists(xa_filename))
            {
                _auo_param.PrintFile = xa_filename;
            }
            _auo_param.msg = "退货成功!";
            return 1;
        }

        //結算--------------
        public override Int32 UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Sends code 06 with a zero amount and blank references. On success the receipt file,
            // if present, becomes PrintFile.
            _auo_param = auo_param;
            Int64 returnv = -1;
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();
            //终端号(1-20),操作员号(21-40),交易编码(41-42),交易金额(43-54),交易日期（55-62）,交易参考号（63-74）,交易凭证（75-80）,
            //商户自定义（81-110），订单号（111-150）,备注（151-152）,LRC（153-155）

            //余額照会 03
            //撤销退货	 01
            //消费--------------
            //POSID[20]			 #联机交易，终端号为右对齐(20尾数)，换成空格填充
            //OPERID[20]		 #联机交易，操作员号为右对齐(20尾数)，换成空格填充
            //TRANS[2]			 #00表示消费，01表示退货
            //AMOUT[12]			 #交易金额，右对齐，不足12位补“0”
            //OLD_DATE[8]		 #退货时填入
            //OLD_REFERENCE[12]  #退货时填入
            //OLD_TRACE[6]		 #退货时填入
            //BUSSINESSNO[30]	 #交易订单号，'B0'开头，第15-29位与POSID一致
            //SZORDER[50]		 #顺镪商户未用，农行商户扫码号，期中12-13表示支付方式，"00"表示微信支付，"02"表示支付宝支付
            //PAYNO[2]			 #支付号依次为"ZF"
            //LRC[3]			 #位置变化，改为第155位

            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            // Only the operation code distinguishes this request from the sign-in and balance
            // requests, which send the same zero and blank fields.
            xa_input.trans = "06";
            xa_input.amount = new string('0', 12);
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.old_trace = new string(' ', 6);
            xa_input.bussinessno = new string(' ', 30);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                           xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Settle 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Settle 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "结算失败" + xa_output.resp_chin;
                    return -1;
                }
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Settle 返回结算数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            String xa_filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (File.Exists(xa_filename))
            {
                _auo_param.PrintFile = xa_filename;
            }
            _auo_param.msg = "结算成功!";
            return 1;
        }

        //簽到--------------
        public override Int32 UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sends code 05 with the same zero and blank fields as the balance query. Like the
            // balance query, it sets no print file on success.
            _auo_param = auo_param;
            Int64 returnv;
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();
            //终端号(1-20),操作员号(21-40),交易编码(41-42),交易金额(43-54),交易日期（55-62）,交易参考号（63-74）,交易凭证（75-80）,
            //商户自定义（81-110），订单号（111-150）,备注（151-152）,LRC（153-155）

            //余額照会 03
            //撤销退货	 01
            //消费--------------
            //POSID[20]			 #联机交易，终端号为右对齐(20尾数)，换成空格填充
            //OPERID[20]		 #联机交易，操作员号为右对齐(20尾数)，换成空格填充
            //TRANS[2]			 #00表示消费，01表示退货
            //AMOUT[12]			 #交易金额，右对齐，不足12位补“0”
            //OLD_DATE[8]		 #退货时填入
            //OLD_REFERENCE[12]  #退货时填入
            //OLD_TRACE[6]		 #退货时填入
            //BUSSINESSNO[30]	 #交易订单号，'B0'开头，第15-29位与POSID一致
            //SZORDER[50]		 #顺镪商户未用，农行商户扫码号，期中12-13表示支付方式，"00"表示微信支付，"02"表示支付宝支付
            //PAYNO[2]			 #支付号依次为"ZF"
            //LRC[3]			 #位置变化，改为第155位

            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            // Sign-in code; the amount and every reference field stay at their zero or blank
            // widths.
            xa_input.trans = "05";
            xa_input.amount = new string('0', 12);
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.old_trace = new string(' ', 6);
            xa_input.bussinessno = new string(' ', 30);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                            xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Signin 传入参数:" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Signin 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "签到失败" + xa_output.resp_chin;
                    return -1;
                }
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Signin 返回签到数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            _auo_param.msg = "签到成功!";
            return 1;
        }

        //返回上一交易凭证重印--------------
        public override Int32 UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprints without asking for input: old_trace is sent as six zeros, whereas
            // UnionPay_Reprint_Anyone sends the trace the operator enters.
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            Int64 returnv = -1;
            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();
            // Fields are assigned in a different order from the other methods. This is harmless
            // because the join below fixes each position.
            xa_input.trans = "04";
            xa_input.old_trace = new string('0', 6);
            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            xa_input.amount = new string('0', 12);
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.bussinessno = new string(' ', 30);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                           xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Reprint 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Reprint 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "重打印失败" + xa_output.resp_chin;
                    return -1;
                }
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Reprint 返回重打印数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            String xa_filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (File.Exists(xa_filename))
            {
                _auo_param.PrintFile = xa_filename;
            }
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        //任意一笔交易凭证重印--------------
        public override Int32 UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            // Asks for a trace number, then sends code 04 with it. The receipt file, if present,
            // becomes PrintFile on success.
            _auo_param = auo_param;
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            Int64 returnv = -1;
            SZSInputStruct xa_input = new SZSInputStruct();
            SZSOutputStruct xa_output = new SZSOutputStruct();
            // Unlike the recall and return dialogs, RetType is not cleared after this dialog
            // closes, so it still holds this value when the method returns.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new UnionMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            UnionMemoBank.ShowDialog();
            // An empty Returns cancels with -1 before any request is built.
            if (UnionMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }

            // Inserted unpadded as in the recall, so the trace must be exactly 6 characters to
            // keep the later fields in place.
            xa_input.old_trace = UnionMemoBank.OrgSerialNo;
            xa_input.trans = "04";
            xa_input.posid = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length); //右对齐
            xa_input.operid = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length); //右对齐
            xa_input.amount = new string('0', 12);
            xa_input.old_date = new string(' ', 8);
            xa_input.old_reference = new string(' ', 12);
            xa_input.bussinessno = new string(' ', 30);
            xa_input.szOrder = new string(' ', 50);
            xa_input.payno = new string(' ', 2);
            xa_input.lrc = "123";

            StringBuilder cszInput = new StringBuilder(xa_input.posid + xa_input.operid + xa_input.trans + xa_input.amount + xa_input.old_date +
                           xa_input.old_reference + xa_input.old_trace + xa_input.bussinessno + xa_input.szOrder + xa_input.payno + xa_input.lrc);
            try
            {
                Km_Log.WriteLog("SZS.UnionPay_Reprint_Anyone 传入参数：" + cszInput.ToString(), "", null);
                returnv = BankTrans(cszInput, ref xa_output);
                Km_Log.WriteLog("SZS.UnionPay_Reprint_Anyone 函数返回值：" + returnv.ToString() + ";传出参数：resp_code=" + xa_output.resp_code +
                                ";resp_chin=" + xa_output.resp_chin, "", null);
                // As everywhere else, only resp_code "00" counts as success; the native return
                // value is just logged.
                if (xa_output.resp_code != "00")
                {
                    _auo_param.msg = "重打印失败" + xa_output.resp_chin;
                    return -1;
                }
            }
            catch (Exception Err)
            {
                String xa_retmemo = "UnionPay_Reprint 返回重打印数据异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", xa_retmemo, null);
                _auo_param.msg = "提示:" + xa_retmemo;
                return -1;
            }

            // Set the same way as after a sale, so an older file of this name left in AppDir is
            // also handed back.
            String xa_filename = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (File.Exists(xa_filename))
            {
                _auo_param.PrintFile = xa_filename;
            }
            _auo_param.msg = "重打印成功!";
            return 1;
        }
    }
}

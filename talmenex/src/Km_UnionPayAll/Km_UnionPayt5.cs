/*
 * Wraps the BankTrans export of ICBCMIS.dll behind the Km_UnionPayClass overrides. Each public
 * method builds one fixed-width ANSI request string, calls BankTrans at most once, and reads the
 * reply from a marshaled T5outstruct. When the inputs fit their widths, every request is 151
 * characters: an 8-character cashier number, an 8-character operator number, a 2-character
 * transaction code, a 12-digit amount in cents, twelve zeros, a 39-character block, a 6-character
 * HHmmss time and a 64-character tail. Wallet and original-transaction data come from modal
 * dialogs shown before the call. Each method stores its argument in _auo_param and writes msg onto
 * it (some also write CardNo and PrintFile). It returns 1 only when resp_code is "00" and nothing
 * threw; otherwise it returns -1.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// The only instance state is _auo_param, which is reassigned at the start of every public
    /// method, so nothing carries over between calls except through that object.
    /// </summary>
    public class Km_UnionPayt5 : Km_UnionPayClass
    {
        /// <summary>
        /// Label string for this variant; the class name follows the '*' separator.
        /// </summary>
        public static string UnionType = "T5:工行智能Mis支付_Ver2.0.0*Km_UnionPayt5";
        /// <summary>
        /// Receives each call's argument and collects its results (msg, CardNo, PrintFile); the
        /// memo forms are handed this same object, so values set on it before a dialog opens are
        /// visible to that form.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        //交易输出结构体
        private struct T5outstruct
        {
            /// <summary>
            /// Reply layout filled in by BankTrans; field order and SizeConst values must match the
            /// native structure, because the struct is marshaled sequentially. ByValTStr sizes
            /// include the terminating null, so resp_code with size 3 holds the two-character code
            /// that every method compares against "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string resp_code;			//响应码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string trans_name;			//业务名称

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string card_type;			//卡片类型

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string card_no;				//卡片号码

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string misno;				//Mis流水

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string trace;				//终端流水

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string reference;			//参考号

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string amount;				//金额

            /// <summary>
            /// Up to 100 characters of reply text; every method copies it into msg after a reply
            /// other than "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string resp_chin;			//响应码描述

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string qrcode_type;			//二维码类型
        }

        /// <summary>
        /// The StringBuilder is marshaled as a writable ANSI buffer and the struct is passed by
        /// reference, so the native side fills lstru_out in place. The int result is never read:
        /// success is judged only from outputData.resp_code.
        /// </summary>
        [DllImport("ICBCMIS.dll", EntryPoint = "BankTrans", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall,
                    SetLastError = false)]
        private static extern int BankTrans(StringBuilder inputData,ref T5outstruct outputData);

        /// <summary>
        /// Sends transaction code "10" in the plain layout, where the 39-character block and the
        /// 64-character tail are all spaces. On "00" it copies card_no into CardNo and does not
        /// look for a receipt file.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The path is relative, so the check looks in the process's current directory; on a
            // miss the method returns -1 before any dialog or native call.
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            // Converts the amount to cents: SaleMoney "12.34" gives 1234.0, and Convert.ToInt32
            // rounds, so a product such as 1233.9999 still becomes 1234. A non-numeric SaleMoney,
            // or more than int.MaxValue cents, throws here, outside the try block, so the
            // exception reaches the caller.
            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            // The twelve-zero custom format left-pads with zeros, so 1234 becomes "000000001234";
            // an int has at most 10 digits, so a non-negative amount always fills exactly 12.
            as_money = li_rc.ToString("000000000000");
            // Right-pads to exactly 8 characters. A CashNo or OperNo longer than 8 makes the count
            // negative, and new string then throws ArgumentOutOfRangeException before the try.
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            // Local time without separators, e.g. 14:05:09 becomes "140509".
            as_time = DateTime.Now.ToString("HHmmss");
            // Widths: 8 + 8 + 2 + 12 + 12 + 39 + 6 + 64 = 151 characters.
            ls_inp = new StringBuilder(as_termid + as_userid + "10" + as_money + "000000000000"
                                           + new string(' ', 39) + as_time + new string(' ', 64));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Balance 传入参数：" + ls_inp.ToString());
                // The try covers only the native call and the reply handling. An exception here,
                // such as DllNotFoundException or EntryPointNotFoundException, is logged and
                // turned into -1.
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Balance 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                // Any code other than "00", an empty one included, counts as failure: it is logged
                // and written into msg together with the reply text.
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "查余失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                // card_no is copied only after a "00" reply, so a failed call leaves CardNo as it
                // was.
                _auo_param.CardNo = lstru_out.card_no;
                _auo_param.msg = "查余完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                // Messages from the catch start with the method name and "返回数据异常:"; msg adds the
                // "提示:" prefix, but the log line does not.
                string ls_msg = "UnionPay_Balance 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Chooses between two flows before the call. With MobilePay at 2 or more the payment-way
        /// dialog is shown. Choosing "微信支付宝(F2)" asks for a code through Km_UnionPaywayInfo("W")
        /// and sends flag "89". Any other choice, or MobilePay below 2, sends "05" with an empty
        /// code. In both flows the tail is "1053" plus the code padded to 60.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            string as_type = "", as_type_No = "", as_Flag = "";
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            as_time = DateTime.Now.ToString("HHmmss");

            // int.Parse throws on a non-numeric MobilePay, outside the try. Below 2 the dialog is
            // skipped and as_type stays "", which selects the card flow.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway up = new Km_UnionPayway(_auo_param);
                up.ShowDialog();
                as_type = up.Returns;
            }

            if (as_type == "微信支付宝(F2)")  //微信支付宝
            {
                Km_UnionPaywayInfo userfrm = new Km_UnionPaywayInfo("W");
                userfrm.ShowDialog();
                as_type_No = userfrm.Returns;
                // An empty return from the code dialog is treated as a cancel: msg is set and -1
                // is returned without calling BankTrans.
                if (as_type_No == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }
                // "89" is also the flag that UnionPay_Recall, UnionPay_Return and
                // UnionPay_Search_Sale send for their wallet requests.
                as_Flag = "89";     //需打印条码
            }
            else        //正常消费
            {
                as_Flag = "05";
            }
 
            // Stays 151 characters: the 87 characters of the plain layout, then "1053", then the
            // code and padding totalling 60. A code longer than 60 characters makes the padding
            // count negative and throws before the try.
            ls_inp = new StringBuilder(as_termid + as_userid + as_Flag + as_money + "000000000000"
                                        + new string(' ', 39) + as_time + "1053" + as_type_No + new string(' ', 60-as_type_No.Length));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Sale 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Sale 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "消费失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                _auo_param.CardNo = lstru_out.card_no;

                // The receipt file is looked for under AppDir only after a successful reply; if it
                // is absent, PrintFile keeps whatever value it already had.
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(PrintFile))
                {
                    _auo_param.PrintFile = PrintFile;
                }

                _auo_param.msg = "消费完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Works like UnionPay_Sale, with two differences. The wallet code dialog opens with "W1".
        /// The card flow collects original-transaction data through Km_UnionRetMemoBankForm_new.
        /// Both flows put "1054" in the tail; the wallet flow sends flag "89" and the card flow
        /// sends "04".
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            string as_type = "", as_type_No = "", as_Flag = "";
            string OrgSerialNo = "", OrgAuthId = "";
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            as_time = DateTime.Now.ToString("HHmmss");

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway up = new Km_UnionPayway(_auo_param);
                up.ShowDialog();
                as_type = up.Returns;
            }

            if (as_type == "微信支付宝(F2)")  //微信支付宝
            {
                Km_UnionPaywayInfo userfrm = new Km_UnionPaywayInfo("W1");
                userfrm.ShowDialog();
                as_type_No = userfrm.Returns;
                if (as_type_No == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                as_Flag = "89";     //需打印条码
            }
            else        //银行卡撤销
            {
                // RetType is set only while the modal memo form is open and is cleared before
                // Returns is checked, so a cancel also leaves it empty.
                _auo_param.RetType = "撤销交易";
                Km_UnionRetMemoBankForm_new memofrm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/原交易日期_8/MIS流水号_6/");
                memofrm.ShowDialog();
                _auo_param.RetType = "";

                // An empty Returns means the form was cancelled; -1 is returned before any native
                // call.
                if (memofrm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联撤销交易操作";
                    return -1;
                }
                // OrgSerialNo and OrgAuthId come from the form; in the wallet flow both stay
                // empty.
                OrgSerialNo = memofrm.OrgSerialNo;
                OrgAuthId = memofrm.OrgAuthId;
                as_Flag = "04";
            }

            // Each is padded to 8 characters, which gives 16 spaces in the wallet flow; a value
            // longer than 8 throws before the try.
            OrgSerialNo += new string(' ', 8 - OrgSerialNo.Length);
            OrgAuthId += new string(' ', 8 - OrgAuthId.Length);
            // The original-data fields take the place of the plain layout's 39-space block:
            // OrgAuthId (8) + OrgSerialNo (8) + 23 spaces = 39, so the request stays 151
            // characters.
            ls_inp = new StringBuilder(as_termid + as_userid + as_Flag + as_money + "000000000000"
                                       + OrgAuthId + OrgSerialNo + new string(' ', 23) + as_time + "1054" + as_type_No + new string(' ', 60 - as_type_No.Length));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Recall 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Recall 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "撤销失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                _auo_param.CardNo = lstru_out.card_no;

                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(PrintFile))
                {
                    _auo_param.PrintFile = PrintFile;
                }

                _auo_param.msg = "撤销完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Recall 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// First asks through Km_UnionRetTypeSelect which kind of reversal to run. "撤消交易" hands the
        /// whole call to UnionPay_Recall. Any other non-empty choice continues as a refund that
        /// uses UnionPay_Recall's request layout and differs only in the RetType value, the memo
        /// form's prompt and the messages.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            Km_UnionRetTypeSelect sele = new Km_UnionRetTypeSelect();
            sele.ShowDialog();
            // An empty selection means the dialog was cancelled; nothing is sent.
            if (sele.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            // Only this exact string delegates; UnionPay_Recall stores auo_param again, repeats
            // the DLL check, shows its own dialogs, and its result is returned unchanged.
            if (sele.Returns == "撤消交易")
                return UnionPay_Recall(auo_param);

            string as_money, as_userid, as_termid, as_time;
            string as_type = "", as_type_No = "", as_Flag = "";
            string OrgSerialNo = "", OrgAuthId = "";
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            as_time = DateTime.Now.ToString("HHmmss");

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway up = new Km_UnionPayway(_auo_param);
                up.ShowDialog();
                as_type = up.Returns;
            }

            if (as_type == "微信支付宝(F2)")  //微信支付宝
            {
                Km_UnionPaywayInfo userfrm = new Km_UnionPaywayInfo("W1");
                userfrm.ShowDialog();
                as_type_No = userfrm.Returns;
                if (as_type_No == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                as_Flag = "89";     //需打印条码
            }
            else//银行卡退货
            {
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new memofrm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/原交易日期_8/");
                memofrm.ShowDialog();
                _auo_param.RetType = "";
                if (memofrm.Returns == "")
                {
                    _auo_param.msg = "提示:取消银联退货操作";
                    return -1;
                }
                OrgSerialNo = memofrm.OrgSerialNo;
                OrgAuthId = memofrm.OrgAuthId;
                as_Flag = "04";
            }

            OrgSerialNo += new string(' ', 8 - OrgSerialNo.Length);
            OrgAuthId += new string(' ', 8 - OrgAuthId.Length);

            // Same 151-character layout as UnionPay_Recall: flag "04" for card refunds, "89" for
            // wallet refunds, and tail code "1054" in both cases.
            ls_inp = new StringBuilder(as_termid + as_userid + as_Flag + as_money + "000000000000"
                                        + OrgAuthId + OrgSerialNo + new string(' ', 23) + as_time + "1054" + as_type_No + new string(' ', 60 - as_type_No.Length));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Return 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Return 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());

                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "退货失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                _auo_param.CardNo = lstru_out.card_no;

                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(PrintFile))
                {
                    _auo_param.PrintFile = PrintFile;
                }

                _auo_param.msg = "退货完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Return 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Sends code "13" in the plain layout, the same request shape as UnionPay_Balance. On "00"
        /// it copies card_no into CardNo and does not look for a receipt file.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            as_time = DateTime.Now.ToString("HHmmss");
            ls_inp = new StringBuilder(as_termid + as_userid + "13" + as_money + "000000000000"
                                           + new string(' ', 39) + as_time + new string(' ', 64));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Balance 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Balance 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "查余失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                _auo_param.CardNo = lstru_out.card_no;
                _auo_param.msg = "查余完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Balance 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Asks for an original reference through Km_UnionRetMemoBankForm_new before building the
        /// request. It then sends code "13" with that value in the second 8-character slot of the
        /// 39-character block and an all-space 64-character tail.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            string OrgSerialNo = "";
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new memofrm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            memofrm.ShowDialog();
            _auo_param.RetType = "";

            // A cancelled form returns -1 before the amount is converted or any native call is
            // made.
            if (memofrm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤销交易操作";
                return -1;
            }
            OrgSerialNo = memofrm.OrgSerialNo;
            // Padded to 8 characters; a longer value throws ArgumentOutOfRangeException, outside
            // the try.
            OrgSerialNo += new string(' ', 8 - OrgSerialNo.Length);
            DateTime t = System.DateTime.Now;
            as_time = t.ToString("HHmmss");

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // 8 spaces + OrgSerialNo (8) + 23 spaces fill the 39-character block. OrgSerialNo sits
            // in the slot UnionPay_Recall uses for it, and the first slot, which UnionPay_Recall
            // fills with OrgAuthId, stays blank.
            ls_inp = new StringBuilder(as_termid + as_userid + "13" + as_money + "000000000000"
                                           + new string(' ', 8) + OrgSerialNo + new string(' ', 23) + as_time + new string(' ', 64));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Balance 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Balance 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "查余失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                _auo_param.CardNo = lstru_out.card_no;
                _auo_param.msg = "查余完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Balance 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Sends code "15" in the plain layout with no dialogs. On "00" it leaves CardNo untouched
        /// but picks up the receipt file if it exists.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            as_time = DateTime.Now.ToString("HHmmss");
            ls_inp = new StringBuilder(as_termid + as_userid + "15" + as_money + "000000000000"
                                           + new string(' ', 39) + as_time + new string(' ', 64));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Settle 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Settle 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "结算失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(PrintFile))
                {
                    _auo_param.PrintFile = PrintFile;
                }

                _auo_param.msg = "结算完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Settle 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Sends code "09" in the plain layout; on "00" only msg is set, with no card number or
        /// receipt file. SaleMoney is still converted, so it must hold a number even here.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            string as_money, as_userid, as_termid, as_time;
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            as_time = DateTime.Now.ToString("HHmmss");
            ls_inp = new StringBuilder(as_termid + as_userid + "09" + as_money + "000000000000"
                                           + new string(' ', 39) + as_time + new string(' ', 64));

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Signin 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Signin 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "签到失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                _auo_param.msg = "签到完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Signin 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }

        /// <summary>
        /// Looks up a wallet order. It returns -1 when MobilePay is below 2. Otherwise it asks for
        /// an order number through Km_UnionPaywayInfo("W1") and sends flag "89" with tail code
        /// "2024" and the number padded to 60. Unlike the sale, it sets no CardNo.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (File.Exists("ICBCMIS.dll") == false)
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            // Setups with MobilePay below 2 are rejected before any dialog opens; int.Parse throws
            // on a non-numeric value.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg ="银行卡不支持订单查询!";
                return -1;
            }

            Km_UnionPaywayInfo userfrm = new Km_UnionPaywayInfo("W1");
            userfrm.ShowDialog();
            string as_SNo = userfrm.Returns;
            if (as_SNo == "")
            {
                _auo_param.msg = "取消微信支付宝订单查询操作";
                return -1;
            }

            // Padding to 60 makes the tail "2024" plus 60 characters, 64 in all, the same width as
            // the other tails; a number longer than 60 throws here, before the try.
            as_SNo += new string(' ', 60 - as_SNo.Length);

            string as_money, as_userid, as_termid, as_time;
            int li_rc;
            StringBuilder ls_inp;
            T5outstruct lstru_out = new T5outstruct();

            li_rc = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            as_money = li_rc.ToString("000000000000");
            as_termid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            as_userid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            as_time = DateTime.Now.ToString("HHmmss");
            // 87 + 4 + 60 = 151 characters.
            ls_inp = new StringBuilder(as_termid + as_userid + "89" + as_money + "000000000000"
                                           + new string(' ', 39) + as_time + "2024" + as_SNo);

            try
            {
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Search_Sale 传入参数：" + ls_inp.ToString());
                BankTrans(ls_inp, ref lstru_out);
                Km_Log.WriteLog("UnionPay", "t5.UnionPay_Search_Sale 传出参数：响应码"
                                + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                if (lstru_out.resp_code != "00")
                {
                    Km_Log.WriteLog("UnionPay", "流水查询失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString());
                    _auo_param.msg = "流水查询失败:" + lstru_out.resp_code.ToString() + ";描述：" + lstru_out.resp_chin.ToString();
                    li_rc = -1;
                    return li_rc;
                }

                // As in the sale, PrintFile is set only if the receipt file exists after a "00"
                // reply.
                string PrintFile = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(PrintFile))
                {
                    _auo_param.PrintFile = PrintFile;
                }

                _auo_param.msg = "流水查询完成!";
                li_rc = 1;
            }
            catch (Exception ex)
            {
                string ls_msg = "UnionPay_Search_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);
                _auo_param.msg = "提示:" + ls_msg;
                li_rc = -1;
            }

            return li_rc;
        }
    }
}

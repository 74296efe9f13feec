/*
 * Drives a card-payment terminal through the native misposTrans entry point of LIBSAND.dll for the
 * balance, sale, recall, return, settle and sign-in methods. Each public override fills an
 * InputStruct from the Km_UnionPayParm it is given and packs it with ToRaw into a flat 90-byte
 * block. It then calls the library on the port number taken from UpCom and reads responsecode from
 * the OutputStruct the library fills. Each returns 1 when that code is "00", and -1 when it is not
 * or when anything inside the try block throws. Every failure path writes its reason into the msg
 * field of the same parameter object, which _auo_param holds.
 */
using System;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// A:上海杉德*Km_UnionPaya
    /// </summary>
    public class Km_UnionPaya : Km_UnionPayClass
    {
        public static string UnionType = "A:上海杉德*Km_UnionPaya";
        //单据参数
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 输入结构体
        /// </summary>
        public struct InputStruct
        {

            /// <summary>
            /// Each ByValTStr field is a fixed-width ANSI char array inside the native struct, so
            /// field order and SizeConst must match the library's layout exactly; each string is
            /// copied into a buffer of SizeConst bytes, so all SizeConst characters reach the
            /// library and a longer string is cut to SizeConst characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string operatetype;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string cardtype;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string cashregno;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string casherno;

            /// <summary>
            /// The public methods put exactly 12 zero-padded digits here, or 12 spaces for sign-in,
            /// so the field is always filled to its full width.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string cashtraceno;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string origintraceno;

            /// <summary>
            /// The methods fill this with 48 spaces. With this field the nine widths add up to 90,
            /// the size of InputRaw.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
            public string reserved;
        }

        /// <summary>
        /// InputStruct's fields laid end to end at their full widths, as the library reads them.
        /// </summary>
        private struct InputRaw
        {
            /// <summary>
            /// 90 is 2+2+2+6+6+12+6+6+48, the widths of InputStruct in order. Declaring the block
            /// as a byte array makes the marshaler pass every byte as it is, with no terminator and
            /// no character conversion.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 90)]
            public byte[] data;
        }

        /// <summary>
        /// Packs the request into the exact byte layout the library reads. Each field fills its
        /// whole slot here, so a value that is exactly as wide as its field reaches the library in
        /// full.
        /// </summary>
        private static InputRaw ToRaw(InputStruct r)
        {
            InputRaw raw = new InputRaw { data = new byte[90] };
            // The two arrays are parallel and must keep InputStruct's field order. If the widths
            // summed to more than 90, Array.Copy at the last offset would throw.
            string[] fields = { r.operatetype, r.transtype, r.cardtype, r.cashregno, r.casherno, r.amount, r.cashtraceno, r.origintraceno, r.reserved };
            int[] sizes = { 2, 2, 2, 6, 6, 12, 6, 6, 48 };
            // at is the running offset. operatetype sits at 0, transtype at 2, cardtype at 4,
            // cashregno at 6, casherno at 12, amount at 18, cashtraceno at 30, origintraceno at 36
            // and reserved from 42 through 89.
            for (int i = 0, at = 0; i < fields.Length; at += sizes[i], i++)
            {
                // A null field is encoded as empty, so its slot stays all zero bytes. Characters
                // are converted with the platform's default encoding.
                byte[] src = System.Text.Encoding.Default.GetBytes(fields[i] ?? "");
                // A shorter value leaves zero bytes after it in its slot. A longer one keeps only
                // its first sizes[i] bytes: a 13-byte amount loses its last byte. Under a
                // multi-byte encoding this can split a character.
                Array.Copy(src, 0, raw.data, at, Math.Min(src.Length, sizes[i]));
            }
            return raw;
        }

        /// <summary>
        /// 输出结构体
        /// </summary>
        public struct OutputStruct
        {
            /// <summary>
            /// The library writes into this structure through the ref parameter. The order and
            /// width of every field must match the native response layout, or each later field is
            /// read from the wrong offset.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string operatetype;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string transtype;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string cardtype;



            /// <summary>
            /// Every method in this class treats "00" as success and any other value as failure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string responsecode;

            //返回信息，如果要得到消息内容，需要查询SDK错误码表
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string responsemsg;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string cashregno;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string casherno;

            //后两位为小数点
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string selltenum;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string merchantid;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string merchantname;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string terminalid;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string cardno;

            //四位的年份
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string exp_date;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string bankno;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string transdate;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string transtime;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string auth_code;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string sysrefno;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string cashtraceno;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string origintraceno;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string systracdno;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string originsystraceno;


            /// <summary>
            /// With this field the widths add up to 274 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
            public string reserved;


        }




        #region "dll函数声明"
        #region "dll函数声明"
        /// <summary>
        /// 定义交易函数
        /// </summary>
        /// <param name="com"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        [DllImport("LIBSAND.dll", EntryPoint = "misposTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void misposTrans(int com, InputStruct request, ref OutputStruct response);

        /// <summary>
        /// This overload binds the same entry point as the public one but sends the 90 packed bytes
        /// from ToRaw. Every method below calls this overload.
        /// </summary>
        [DllImport("LIBSAND.dll", EntryPoint = "misposTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void misposTrans(int com, InputRaw request, ref OutputStruct response);

        #endregion


        #endregion

        #region "class"

        /// <summary>
        /// 余额查询
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The argument is kept in the field, and failure messages are written back through it.
            // The caller sees the outcome in auo_param.msg as well as in the return value.
            _auo_param = auo_param;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.operatetype = "B0";

            request.transtype = "80";

            request.cardtype = "01";

            // Left-pads with zeros to 6 characters, so CashNo "12" becomes "000012". A value
            // longer than 6 makes the count negative. new string then throws before the try block,
            // so that exception reaches the caller instead of becoming -1. The same holds for
            // OperNo and FlowNo.
            request.cashregno = new string('0', 6 - _auo_param.CashNo.Length) + _auo_param.CashNo;

            request.casherno = new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;


            // The amount is sent in hundredths. SaleMoney 12.5 gives 1250.0, then 1250.
            // Convert.ToInt32 rounds a fractional value to the nearest integer and throws above
            // int.MaxValue, also outside the try block.
            double dE = System.Convert.ToDouble(auo_param.SaleMoney * 100);
            int iE = System.Convert.ToInt32(dE);

            // The twelve-zero format pads 1250 to "000000001250", which fills the field's 12
            // characters.
            request.amount = iE.ToString("000000000000");
            request.cashtraceno = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;

            // origintraceno and reserved are sent as spaces of their full widths rather than left
            // null, which would leave zero bytes in their slots.
            request.origintraceno = (new System.String(' ', 6));

            request.reserved = (new System.String(' ', 48));

            // Only the fourth character of UpCom is read as the port number, so "COM3" gives 3 and
            // "COM10" gives 1. A string shorter than four characters, or a non-digit there, throws
            // before the try block.
            int com = System.Convert.ToInt32(_auo_param.UpCom.Substring(3, 1));
            Km_Log.WriteLog("a.uf_balance传入参数：transtype=" + request.transtype + ",cardtype=" + request.cardtype, "", null);

            try
            {
                // The request is packed at call time. response keeps its default null strings
                // until the library fills it.
                misposTrans(com, ToRaw(request), ref response);
                // Any code other than "00" is a failure. The library's responsemsg is appended to
                // the message handed back to the caller.
                if (response.responsecode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + response.responsecode + "],描述" + response.responsemsg, "", null);
                    _auo_param.msg = "查余额失败!" + response.responsemsg;
                    return -1;
                }
                else
                {
                    // On success this method logs but does not touch msg, so the caller's previous
                    // text stays in it.
                    Km_Log.WriteLog("查余额成功!", "", null);
                }
                return 1;
            }
            catch (Exception qwe)
            {
                string sErr = "UnionPay_Sale 返回查询余额数据：异常:" + qwe.Message.ToString();
                Km_Log.WriteLog("UnionPay", sErr, null);
                _auo_param.msg = "提示:" + sErr;
                return -1;
            }
        }


        /// <summary>
        /// 消费
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            // Built the same way as UnionPay_Balance except for operatetype "A0" and transtype
            // "30". Unlike the balance query, success also writes a message to msg.
            request.operatetype = "A0";

            request.transtype = "30";

            request.cardtype = "01";

            request.cashregno = new string('0', 6 - _auo_param.CashNo.Length) + _auo_param.CashNo;

            request.casherno = new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;


            double dE = System.Convert.ToDouble(auo_param.SaleMoney * 100);
            int iE = System.Convert.ToInt32(dE);

            request.amount = iE.ToString("000000000000");
            request.cashtraceno = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;

            request.origintraceno = (new System.String(' ', 6));

            request.reserved = (new System.String(' ', 48));

            int com = System.Convert.ToInt32(_auo_param.UpCom.Substring(3, 1));
            Km_Log.WriteLog("a.uf_sale传入参数：transtype=" + request.transtype + ",cardtype=" + request.cardtype, "", null);

            try
            {
                misposTrans(com, ToRaw(request), ref response);
                if (response.responsecode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.responsecode + "],描述" + response.responsemsg, "", null);
                    _auo_param.msg = "消费失败!" + response.responsemsg;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("消费成功!", "", null);
                    _auo_param.msg = "消费成功!";
                }
                return 1;
            }
            catch (Exception qwe)
            {
                string sErr = "UnionPay_Sale 返回消费数据异常:" + qwe.Message.ToString();
                Km_Log.WriteLog("UnionPay", sErr, null);
                _auo_param.msg = "提示:" + sErr;
                return -1;
            }
        }

        /// <summary>
        /// 撤消
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.operatetype = "A0";
            // Same request as UnionPay_Sale except for transtype "40". The amount is still derived
            // from SaleMoney, and origintraceno is still sent blank.
            request.transtype = "40";
            request.cardtype = "01";
            request.cashregno = new string('0', 6 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.casherno = new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            double dE = System.Convert.ToDouble(auo_param.SaleMoney * 100);
            int iE = System.Convert.ToInt32(dE);
            request.amount = iE.ToString("000000000000");
            request.cashtraceno = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;
            request.origintraceno = (new System.String(' ', 6));
            request.reserved = (new System.String(' ', 48));


            int com = System.Convert.ToInt32(_auo_param.UpCom.Substring(3, 1));

            Km_Log.WriteLog("a.uf_recall传入参数：transtype=" + request.transtype + ",cardtype=" + request.cardtype, "", null);

            try
            {
                misposTrans(com, ToRaw(request), ref response);
                if (response.responsecode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.responsecode + "],描述" + response.responsemsg, "", null);
                    _auo_param.msg = "撤消失败!" + response.responsemsg;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("撤消成功!", "", null);
                    _auo_param.msg = "撤消成功!";
                }

                return 1;
            }
            catch (Exception qwe)
            {
                string sErr = "UnionPay_recall 返回撤消数据异常:" + qwe.Message.ToString();
                Km_Log.WriteLog("UnionPay", sErr, null);
                _auo_param.msg = "提示:" + sErr;
                return -1;
            }
        }


        /// <summary>
        /// 退货
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.operatetype = "A0";
            // Same request as UnionPay_Sale except for transtype "50". The amount again comes from
            // SaleMoney in hundredths.
            request.transtype = "50";
            request.cardtype = "01";
            request.cashregno = new string('0', 6 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.casherno = new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            double dE = System.Convert.ToDouble(auo_param.SaleMoney * 100);
            int iE = System.Convert.ToInt32(dE);
            request.amount = iE.ToString("000000000000");
            request.cashtraceno = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;
            request.origintraceno = (new System.String(' ', 6));
            request.reserved = (new System.String(' ', 48));


            int com = System.Convert.ToInt32(_auo_param.UpCom.Substring(3, 1));

            Km_Log.WriteLog("a.uf_return传入参数：transtype=" + request.transtype + ",cardtype=" + request.cardtype, "", null);

            try
            {
                misposTrans(com, ToRaw(request), ref response);
                if (response.responsecode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + response.responsecode + "],描述" + response.responsemsg, "", null);
                    _auo_param.msg = "退货失败!" + response.responsemsg;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("退货成功!", "", null);
                    _auo_param.msg = "退货成功!";
                }

                return 1;
            }
            catch (Exception qwe)
            {
                string sErr = "UnionPay_Return 返回退货数据异常:" + qwe.Message.ToString();
                Km_Log.WriteLog("UnionPay", sErr, null);
                _auo_param.msg = "提示:" + sErr;
                return -1;
            }

        }

        /// <summary>
        /// 结算
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.operatetype = "A0";
            // Same request as UnionPay_Sale except for transtype "92". SaleMoney is still read and
            // converted, so its padding and overflow limits apply here too.
            request.transtype = "92";
            request.cardtype = "01";
            request.cashregno = new string('0', 6 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.casherno = new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            double dE = System.Convert.ToDouble(auo_param.SaleMoney * 100);
            int iE = System.Convert.ToInt32(dE);
            request.amount = iE.ToString("000000000000");
            request.cashtraceno = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;
            request.origintraceno = (new System.String(' ', 6));
            request.reserved = (new System.String(' ', 48));

            int com = System.Convert.ToInt32(_auo_param.UpCom.Substring(3, 1));


            Km_Log.WriteLog("a.uf_settle传入参数：transtype=" + request.transtype + ",cardtype=" + request.cardtype, "", null);

            try
            {
                misposTrans(com, ToRaw(request), ref response);

                if (response.responsecode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.responsecode + "],描述" + response.responsemsg, "", null);
                    // Unlike the other failure messages, this one has no exclamation mark before
                    // the library's text.
                    _auo_param.msg = "结算失败" + response.responsemsg;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!", "", null);
                    _auo_param.msg = "结算成功!";
                }
                return 1;
            }
            catch (Exception qwe)
            {
                string sErr = "UnionPay_Settle 返回结算数据异常:" + qwe.Message.ToString();
                Km_Log.WriteLog("UnionPay", sErr, null);
                _auo_param.msg = "提示:" + sErr;
                return -1;
            }
        }

        /// <summary>
        /// 签到
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();

            request.operatetype = "A0";
            // Same as UnionPay_Sale except for transtype "91" and the amount below.
            request.transtype = "91";
            request.cardtype = "01";
            request.cashregno = new string('0', 6 - _auo_param.CashNo.Length) + _auo_param.CashNo;
            request.casherno = new string('0', 6 - _auo_param.OperNo.Length) + _auo_param.OperNo;
            // Sign-in sends the amount as 12 spaces and never reads SaleMoney, so the amount
            // conversion and its overflow cannot fail here.
            request.amount = (new System.String(' ', 12));

            request.cashtraceno = new string('0', 6 - _auo_param.FlowNo.Length) + _auo_param.FlowNo;
            request.origintraceno = (new System.String(' ', 6));
            request.reserved = (new System.String(' ', 48));

            int com = System.Convert.ToInt32(_auo_param.UpCom.Substring(3, 1));

            Km_Log.WriteLog("a.uf_sign传入参数：transtype=" + request.transtype + ",cardtype=" + request.cardtype, "", null);

            try
            {
                misposTrans(com, ToRaw(request), ref response);
                if (response.responsecode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.responsecode + "],描述" + response.responsemsg, "", null);
                    _auo_param.msg = "签到失败!" + response.responsemsg;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!", "", null);
                    // On success msg is overwritten, replacing any earlier text the caller left in
                    // the parameter object.
                    _auo_param.msg = "查签到成功!";
                }

                return 1;
            }
            catch (Exception qwe)
            {
                // As in the other methods, an exception inside the try block returns -1 with its
                // message prefixed into msg.
                string sErr = "UnionPay_Sign 返回签到数据：异常:" + qwe.Message.ToString();
                Km_Log.WriteLog("UnionPay", sErr, null);
                _auo_param.msg = "提示:" + sErr;
                return -1;
            }
        }

        #endregion



    }
}

/*
 * Drives a bank card terminal through the native MisPosInterface entry point of MISPOS.dll for
 * sign-in, sale, void, refund, settlement, reprint and a balance request. Each override stores its
 * Km_UnionPayParm argument in _auo_param, fills an InputStruct whose transtype code selects the
 * operation, logs the request, makes one native call and judges the outcome only by the response
 * code "00". Results reach the caller through the parameter object: msg carries a status text, and
 * void, refund, reprint and settlement may also point PrintFile at a text file under AppDir. Void
 * and refund first show a modal dialog to collect the original transaction's identifiers. Each
 * override returns 1 on success and -1 on any failure it handles itself.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.IO;
using System.Xml.XPath;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 实现 银联刷卡 功能。
    /// </summary>
    public class Km_UnionPayc : Km_UnionPayClass
    {
        /// <summary>
        /// Public and static, so it can be read without creating an instance; the text after the
        /// asterisk equals this class's name.
        /// </summary>
        public static string UnionType = "C:北京捷文(吉林建行)*Km_UnionPayc";

        //-----------------------------------------------------------------------
        //                   定义传入传出结构体
        //-----------------------------------------------------------------------
        public struct InputStruct
        {
            /// <summary>
            /// 交易类型  00：签到 02：结算   03： 消费 04： 撤销 05： 退货 22： 重打印 除签到 、重打印外其他交易必输
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transtype;

            /// <summary>
            /// 交易金额 12 位精度为 2。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string transamount;

            /// <summary>
            /// 原流水号
            /// 消费非必输项，撤消、退货必输项，其他不输
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldpostrace;

            /// <summary>
            /// 退货交易此项必输，其他消费不输
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string refernum;

            /// <summary>
            /// 退货交易此项必输，其他消费不输
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string olddate;

            /// <summary>
            /// 消费非必输项，其他不输，分期付款期数控制。目前境内卡不支持分期付款，银联卡在 POS 主机只分期判断：
            /// 不是分期付款卡的话，无论输不输，POS 主机结果都是全额支付。
            /// 是分期付款卡的话，如果输 00 会如遇分期。如果输非 00 数字，POS 主机进行验证如下：
            ///00 ：不是分期付款交易
            ///非 00 ：手工分期期数非法
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string instalNum;
        }

        /// <summary>
        /// Filled by the native call through the ref parameter. With ByValTStr, each field holds at
        /// most SizeConst minus one characters plus a terminating null, so RspCode (3) carries a
        /// two-character code such as "00" and merchantnum (16) carries a 15-digit number. The same
        /// rule applies to InputStruct, where transamount (13) holds 12 digits. Both structs are
        /// laid out sequentially by default, so field order and sizes must match the native layout;
        /// reordering or resizing one field shifts every field after it.
        /// </summary>
        public struct OutputStruct
        {
            /// <summary>
            /// 应答码 00 表示交易成功 非 00 表示交易失败
            /// 如果应答 01、51、2C 时，表示交易成功，此时请参照工商提示【交易成功，请持卡人凭小票在银行签名】操作。
            /// 然后点确认交易到签名界面请持卡人签名然后打印交易小票。此时请终端设备（银联 POS）复查看是否有签名板设 备，
            /// 若终端无签名板设备时，此时请持卡人签名之 后由商户自行收集签名单，留底备查。
            /// 具体签名规则请参照《非接触交易设备和前置系统接口规范中关于脱 机电子现金交易签名信息规范说明》章节。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string RspCode;

            /// <summary>
            /// 参考 ISO 代码规则。 
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string rspmsg;

            /// <summary>
            /// 显示商户名称
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string merchantname;

            /// <summary>
            /// 15 位商户编号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string merchantnum;

            /// <summary>
            /// 8 位终端编号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string terminalnum;

            /// <summary>
            /// 操作员号 2 位数字
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string operid;

            /// <summary>
            /// 附加信息 50 位字符 行1
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string toaddmsg1;

            /// <summary>
            /// 附加信息 50 位字符 行2 
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string toaddmsg2;

            /// <summary>
            /// 卡号 4 开头 13 位，末四位明文，其它* 全屏蔽卡号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string transcardnum;

            /// <summary>
            /// 卡有效期 YYMM
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string expdate;

            /// <summary>
            /// 交易类型名称  3 位数字 见 包含附录 1 交易类型代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transtype;

            /// <summary>
            /// POS 主机的批次号  6 位自动+1
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string batchnum;

            /// <summary>
            /// POS 主机的流水号。 6 位自动+1       
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string postracenum;

            /// <summary>
            /// 参考号 12 位
            /// 退货参考号只能在发卡行输入
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string referenceno;

            /// <summary>
            /// 交易批准码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string authornum;

            /// <summary>
            /// 卡类型
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string cardtype;

            /// <summary>
            /// 交易日期
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string transdate;

            /// <summary>
            /// 交易时间
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string transtime;

            /// <summary>
            /// 交易金额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string transamount;

            /// <summary>
            /// 分期付款期数
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string instalnum;

            /// <summary>
            /// 外币起始金额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string budget_start_amount;

            /// <summary>
            /// 外币终止金额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string budget_end_amount;

            /// <summary>
            /// 外币手续费金额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string budget_poundage_amount;

            /// <summary>
            /// 撤销交易的时候此项为外界参考号, else 原流水号
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldpostracenum;
        }
        /// <summary>
        /// The DllImport uses default settings, so strings are marshaled as ANSI. The request is
        /// passed by value and the response by ref, so only the response is copied back to managed
        /// code. The int result is stored and logged by every caller but never decides success;
        /// only RspCode does.
        /// </summary>
        [DllImport("MISPOS.dll")]
        public static extern int MisPosInterface(InputStruct request, ref OutputStruct response);

        //--------------------------------------------------------------------
        // 定义实现函数。
        //--------------------------------------------------------------------
        private Km_UnionPayParm _auo_param;
        //接口方法：
        //--------------------------------------------------------------------
        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Every override reassigns this field first, so it always refers to the argument of
            // the latest call, and all later writes to msg and PrintFile go to that caller's
            // object.
            _auo_param = auo_param;
            long lngErr;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            // The balance request sets only transtype and a zero amount; the original-transaction
            // fields and the instalment field are left unset.
            request.transtype = "04";     // 交易类型;
            // Twelve zeros fill the 12 characters that transamount's SizeConst of 13 leaves after
            // the terminating null.
            request.transamount = "000000000000";
            Km_Log.WriteLog("c.uf_balance传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount, "", null);
            //MisPosInterface
            try
            {
                // The P/Invoke call is synchronous, so this thread waits until the terminal
                // interaction finishes. lngErr is kept only for the log text.
                lngErr = MisPosInterface(request, ref response);

                // Success depends only on RspCode being exactly "00". Any other value, including
                // an empty one, logs the code and rspmsg and returns -1 with rspmsg appended to
                // msg.
                if (response.RspCode != "00")
                {
                    //写银联刷卡信中日志
                    Km_Log.WriteLog("查余额失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);
                    _auo_param.msg = "查余额失败:" + response.rspmsg;
                    return -1;
                }
                //写银联刷卡信中日志
                Km_Log.WriteLog("查余额成功!---[" + lngErr + "]", "", null);

                // No other response field is read on success, so only the message and the return
                // value of 1 reach the caller.
                _auo_param.msg = "查询余额成功!";
                return 1;
            }
            catch (Exception exp)
            {
                // Exceptions thrown by the native call land here, for example when MISPOS.dll or
                // its entry point cannot be loaded. The exception text is logged, copied into msg
                // with a prefix, and the method returns -1.
                string errs = "UnionPay_Balance 返回查余数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lngErr;
            InputStruct request = new InputStruct ();
            OutputStruct response = new OutputStruct ();
            // Sale code "03". All five request fields are filled, with zero placeholders where a
            // sale needs no original-transaction data.
            request.transtype = "03";     // 交易类型;
            // Converts the amount to whole cents, so a SaleMoney of 12.34 becomes 1234 and is then
            // formatted as "000000001234". Convert.ToInt32 rounds to the nearest value instead of
            // truncating. It throws OverflowException above Int32.MaxValue cents, about
            // 21,474,836.47. This conversion runs before the try block, so that exception reaches
            // the caller rather than becoming a -1 result.
            Int32 Inttmp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            request.transamount = Inttmp.ToString("000000000000");
            // The placeholders fill each field's full width of SizeConst minus one: 6 zeros for
            // oldpostrace, 12 for refernum and 4 for olddate. Per the InputStruct note, "00" for
            // instalNum means no instalments.
            request.oldpostrace = "000000";
            request.refernum = "000000000000";
            request.olddate = "0000";
            request.instalNum = "00";//分期
            Km_Log.WriteLog("c.uf_balance传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount, "", null);
            //MisPosInterface
            try
            {
                // The request is sent only after the amount is formatted and the placeholders are
                // set, so the terminal sees a complete request.
                lngErr = MisPosInterface(request , ref response);

                if (response.RspCode != "00")
                {
                    //写银联刷卡信中日志
                    Km_Log.WriteLog("消费失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);

                    _auo_param.msg = "消费失败:" + response.rspmsg;
                    return -1;
                }
                //写银联刷卡信中日志
                Km_Log.WriteLog("消费成功!---[" + lngErr + "]", "", null);

                // 消费成功
                _auo_param.msg = "消费成功!";

                // A successful sale sets only msg and attaches no receipt file, unlike void,
                // refund and reprint.
                return 1;
            }
            catch (Exception exp)
            {
                string errs = "UnionPay_Sale 返回消费数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Void (cancel) flow: collect the original serial number through a dialog, then send
            // code "04" with that number and the current amount.
            _auo_param = auo_param;
            long lngErr;
            string OldSerialNo;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            //显示粘贴联 银联打印回单
            //打印显示：撤消交易（Void）
            _auo_param.RetType = "撤消交易";
            //显示卡号密码控件
            Km_UnionRetMemoBankForm MenkeRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            // ShowDialog blocks until the form closes, and the form is given the same parameter
            // object. RetType carries the void label only while the dialog is open and is reset to
            // empty right after, so later calls do not inherit it.
            MenkeRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            //原流水号
            OldSerialNo = MenkeRetMemoBankForm.OrgSerialNo;
            // An empty Returns string means the operator cancelled. The method then sets msg and
            // returns -1 before any terminal call. OrgSerialNo has already been read at this point
            // but is not used on this path.
            if (MenkeRetMemoBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            request.transtype = "04";     // 交易类型;
            // Uses the same cents conversion as a sale, also outside the try block, so an overflow
            // is not caught here.
            Int32 Inttmp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            request.transamount = Inttmp.ToString("000000000000");
            // Forces the original serial number to exactly six characters by appending zeros and
            // cutting. For example, "123" becomes "123000" and "12345678" becomes "123456". A null
            // OrgSerialNo concatenates as empty and yields "000000". refernum, olddate and
            // instalNum are left unset for a void.
            request.oldpostrace =(OldSerialNo+"000000").Substring(0,6);//原流水号
            Km_Log.WriteLog("c.uf_recall传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount + ",oldpostrace=" + request.oldpostrace, "", null);
            //MisPosInterface
            try
            {
                // Only oldpostrace identifies the original transaction in this request.
                lngErr = MisPosInterface(request, ref response);

                if (response.RspCode != "00")
                {
                    //写银联刷卡信中日志
                    Km_Log.WriteLog("撤消失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);
                    _auo_param.msg = "撤消失败" + response.rspmsg;
                    return -1;
                }
                //写银联刷卡信中日志
                Km_Log.WriteLog("撤消成功!---[" + lngErr + "]", "", null);

                //读出交易凭证

                string fname = _auo_param.AppDir + "\\prnRecipt.txt";
                // The receipt file is attached only if it exists at the moment of the check. If it
                // does not, PrintFile keeps whatever value the parameter object already had, and
                // msg still reports success.
                if (File.Exists(fname))
                {
                    _auo_param.PrintFile = fname;
                }
                _auo_param.msg = "撤消成功!";

                return 1;
            }
            catch (Exception exp)
            {
                // Only exceptions thrown inside the try reach this handler. Errors from the dialog
                // or the amount conversion above propagate to the caller.
                string errs = "UnionPay_Recall 返回撤消数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// 退还
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund flow: collect the original reference number and the value used for olddate
            // through the same dialog, then send code "05".
            _auo_param = auo_param;
            long lngErr;
            string SerialNo;
            string ReferNo;
            string AuthId;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            //显示粘贴联 银联打印退货回单
            //打印显示：退货交易（Refund）
            _auo_param.RetType = "退货交易";
            //显示卡号密码控件
            Km_UnionRetMemoBankForm MenkeRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            // As in the void flow, RetType holds the refund label only while the modal dialog is
            // open.
            MenkeRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            // A cancelled refund tells the operator through a message box instead of writing msg,
            // so msg keeps its previous content when -1 is returned.
            if (MenkeRetMemoBankForm.Returns == "")
            {

                MessageBox.Show("提示:取消银联退货交易操作");
                return -1;
            }
            // The dialog values are read only after the cancel check, so they come from a dialog
            // the operator confirmed.
            ReferNo = MenkeRetMemoBankForm.OrgReferNo;
            SerialNo = MenkeRetMemoBankForm.OrgSerialNo;
            AuthId = MenkeRetMemoBankForm.OrgAuthId;

            //POS机操作员直接刷卡，交易冲正与手工刷卡交易程序操作流程相同
            request.transtype = "05";     // 交易类型;
            // Uses the same cents conversion as a sale, placed before the try block.
            Int32 Inttmp = Convert.ToInt32(_auo_param.SaleMoney * 100);
            request.transamount = Inttmp.ToString("000000000000");
            // For a refund the original serial field stays zero. The transaction is identified
            // instead by refernum and olddate, both taken from the dialog.
            request.oldpostrace = "000000";//原流水号
            // Marshaling keeps at most 12 characters of ReferNo, because of SizeConst 13.
            request.refernum = ReferNo;// 000000000000
            // olddate's SizeConst of 5 keeps at most the first four characters of the dialog's
            // OrgSerialNo. A null value is passed on unchanged rather than padded.
            request.olddate = SerialNo;// 0000
            request.instalNum = "00";


            Km_Log.WriteLog("c.uf_return传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount + ",oldpostrace=" + request.oldpostrace
                + ",refernum=" + request.refernum + ",olddate=" + request.olddate, "", null);
            //MisPosInterface
            try
            {
                // The response code is checked exactly as in the other operations.
                lngErr = MisPosInterface(request, ref response);

                if (response.RspCode != "00")
                {
                    //写银联刷卡信中日志
                    Km_Log.WriteLog("退货失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);
                    _auo_param.msg = "退货失败" + response.rspmsg;
                    return -1;
                }

                //写银联刷卡信中日志
                Km_Log.WriteLog("退货成功!---[" + lngErr + "]", "", null);

                //读出交易凭证

                string fname = _auo_param.AppDir + "\\prnRecipt.txt";
                // Uses the same receipt file and existence check as the void and reprint flows.
                if (File.Exists(fname))
                {
                    _auo_param.PrintFile = fname;
                }

                _auo_param.msg = "退货成功!";

                return 1;
            }
            catch (Exception exp)
            {
                // Exceptions from the dialog or the amount conversion do not reach this handler.
                // Only failures of the native call and the code after it do.
                string errs = "UnionPay_Return 返回退货数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lngErr;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            // Settlement code "02" carries no amount and no original-transaction data. All fields
            // are sent as zero placeholders of full width.
            request.transtype = "02";     // 交易类型;
            request.transamount = "000000000000";
            request.oldpostrace = "000000";//原流水号
            request.refernum = "000000000000";// 000000000000
            request.olddate = "0000";// 0000
            request.instalNum = "00";
            Km_Log.WriteLog("c.uf_settle传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount + ",oldpostrace=" + request.oldpostrace + ",refernum=" + request.refernum
                + ",olddate=" + request.olddate, "", null);
            //MisPosInterface
            try
            {
                // The settlement result is judged only by RspCode, like every other operation.
                lngErr = MisPosInterface(request, ref response);

                if (response.RspCode != "00")
                {
                    //写银联刷卡信中日志
                    Km_Log.WriteLog("结算失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);
                    _auo_param.msg = "结算失败" + response.rspmsg;
                    return -1;
                }
                //写银联刷卡信中日志
                Km_Log.WriteLog("结算成功!---[" + lngErr + "]", "", null);

                //打印结算小票
                string fname = _auo_param.AppDir + "\\prnTotal.txt";
                // Settlement attaches prnTotal.txt rather than the prnRecipt.txt used by void,
                // refund and reprint. The same existence check applies, so PrintFile is left
                // untouched if the file is missing.
                if (File.Exists(fname))
                {
                    _auo_param.PrintFile = fname;
                }
                // 结算成功
                _auo_param.msg = "结算成功!";

                return 1;
            }
            catch (Exception exp)
            {
                string errs = "UnionPay_Settle 返回结算数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

        /// <summary>
        /// 签到操作
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lngErr;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            // Sign-in code "00", sent with the same zero placeholders as settlement. The request
            // does not depend on any value from the parameter object.
            request.transtype = "00";     // 交易类型;
            request.transamount = "000000000000";
            request.oldpostrace = "000000";//原流水号
            request.refernum = "000000000000";// 000000000000
            request.olddate = "0000";// 0000
            request.instalNum = "00";
            Km_Log.WriteLog("c.uf_sign传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount + ",oldpostrace=" + request.oldpostrace + ",refernum=" + request.refernum
                + ",olddate=" + request.olddate, "", null);

            try
            {
                // A successful sign-in returns 1 with only msg set. No response field other than
                // RspCode and rspmsg is used.
                lngErr = MisPosInterface(request, ref response);

                if (response.RspCode != "00")
                {

                    //写银联刷卡信中日志
                    Km_Log.WriteLog("签到失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);
                    _auo_param.msg = "签到失败" + response.rspmsg;
                    return -1;
                }

                //写银联刷卡信中日志
                Km_Log.WriteLog("签到成功!---[" + lngErr + "]", "", null);

                _auo_param.msg = "签到成功!";

                return 1;
            }
            catch (Exception exp)
            {
                string errs = "UnionPay_Signin 返回签到数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

        /// <summary>
        /// 交易明细重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long lngErr;
            InputStruct request = new InputStruct();
            OutputStruct response = new OutputStruct();
            // Reprint code "22". As with the balance request, only transtype and a zero amount are
            // set, and the other request fields are left unset.
            request.transtype = "22";     // 交易类型;
            request.transamount = "000000000000";
            Km_Log.WriteLog("c.uf_repint传入参数：transtype=" + request.transtype + ",transamount=" + request.transamount, "", null);
           
            try
            {
                // Failure handling matches the other operations: any RspCode other than "00"
                // returns -1.
                lngErr = MisPosInterface(request, ref response);
                if (response.RspCode != "00")
                {

                    //写银联刷卡信中日志
                    Km_Log.WriteLog("重打印失败：[" + response.RspCode + "],描述" + response.rspmsg + "!---[" + lngErr + "]", "", null);

                    _auo_param.msg = "重打印失败" + response.rspmsg;
                    return -1;
                }

                //写银联刷卡信中日志
                Km_Log.WriteLog("重打印成功!---[" + lngErr + "]", "", null);

                //读出交易凭证

                string fname = _auo_param.AppDir + "\\prnRecipt.txt";
                // After a successful reprint, PrintFile points at prnRecipt.txt if it exists. The
                // caller decides what to do with that path.
                if (File.Exists(fname))
                {
                    _auo_param.PrintFile = fname;
                }
                _auo_param.msg = "重打印成功!";
                return 1;
            }
            catch (Exception exp)
            {
                // The reprint method name is included in the logged text, which tells this failure
                // apart from the other operations in the log.
                string errs = "UnionPay_Reprint 返回重打印数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", errs);
                _auo_param.msg = "提示:" + errs;
                return -1;
            }
        }

    }

}

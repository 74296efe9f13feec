/*
 * Wraps the native BankTrans entry point of ICBCMIS.dll as the card-payment operations of
 * Km_UnionPayClass: balance query, void, two kinds of reprint, refund, sale, settlement and
 * sign-in. Every operation follows the same path. It stores the caller's parameter object in
 * _auo_param and checks that the DLL file exists. It fills an input_struct with the padded cashier
 * and operator numbers and a two-character transaction code, calls BankTrans, and treats the call
 * as successful only when the return value is 0 and resp_code is "00". Void and refund first
 * collect the original reference and an amount through modal dialogs. Results travel back only
 * through fields of the parameter object (msg, CardNo, PrintFile), and each method returns 1 on
 * success or -1 on failure.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;      //import dllimport所在的命名空间
 
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 工行misPOS【联迪】
    /// </summary>
    public class Km_UnionPayt3 : Km_UnionPayClass
    {
        /// <summary>
        /// 支付设备参数
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Public static descriptor for this device type; the text after the '*' is this class's
        /// name.
        /// </summary>
        public static string UnionType = "T3:联迪工行MisPos - V1.0(湖南)*Km_UnionPayt3";


        /// <summary>
        /// The call is stdcall and strings are marshalled as ANSI. Both structs are passed by
        /// reference, so the native side reads the request from the first and writes the response
        /// into the second. The int result is the first success check; resp_code is the second.
        /// </summary>
        [DllImport("ICBCMIS.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BankTrans", CharSet = CharSet.Ansi)]
        static extern int BankTrans(ref input_struct inputData, ref output_struct outputData);

        /// <summary>
        /// Request record. A C# struct is sequentially laid out by default, so field order and each
        /// SizeConst must match the native record exactly. Reordering or resizing a field shifts
        /// every field after it. Fields a method does not assign stay null.
        /// </summary>
        private struct input_struct
        {
            /// <summary>
            /// 终端机柜号8位(右边补空格)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string posid;
            /// <summary>
            /// 操作员号8位(右边补空格)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string operid;
            /// <summary>
            /// 1：11:预授权;12:预授权撤销;13:授权完成;
            /// 09：签到;10:余额查询;
            /// 3：05:消费;06:消费冲正;03:刷卡撤销;
            /// 4：04:退货
            /// 4:14:结算;  
            /// 2：13:重打印(11：重打印可打印以前所有交易小票；09：可重打印餐饮小票，
            /// 即消费冲正、消费、撤销小票，其余无小票，返回不处理)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string trans;
            /// <summary>
            /// 12位金额数据(整数型 例：0.01为
            /// 000000000001)(结算时，结算日期8位
            /// （161018）+批次号3位+结算笔数3位）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            /// <summary>
            /// 小费金额12位（整数型，例:0.01为
            /// 000000000001）(查余,其他交易传空格)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string TipsAmount;
            /* 消费交易说明：
            1 刷卡类交易永远返回原始交易日期（由于消费冲正的交易日期为当前系统日期,因此永远将当前日期作为原始日期）
            2 消费冲正的原参考号为上次交易返回的原始参考号,因此该字段不需要返回值
            3 消费冲正不需要传入任何字段
            */
            /// <summary>
            /// 原始交易日期8位（stick类、重打印传空格，
            /// 结算传具体结算日期)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_date;
            /// <summary>
            /// 原参考号8位（左边补0）(退货、撤销传原
            /// 始交易参考号，其余传空格)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_reference;
            /// <summary>
            /// 预授权号6位(预授权完成交易使用，其他
            /// 交易传空格)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string PreAuthNo;
            /// <summary>
            /// 15位终端号（左边补0）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TerNo;
            /// <summary>
            /// 支付渠道 （逻辑为变量，若无则传空格）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string PayNo;
            /// <summary>
            /// 磁道二(从键盘输入则使用此字段,注意只
            /// 传卡号和有效期 不要传Pin)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string trk2;
            /// <summary>
            /// 磁道三(预留移动支付，取交易时生成的QrCode字段）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string trk3;
            /// <summary>
            /// 二维码(从键盘输入则使用此字段)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRCode;
            /// <summary>
            /// 二维码交易流水(预留)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRTradeNo;
        }

        /// <summary>
        /// Response record, filled by the native call in the same sequential fixed-width layout.
        /// Only resp_code, resp_chin, card_no and bank_code are read by the methods below.
        /// </summary>
        private struct output_struct
        {
            /*返回码处理原则：
            1 "00"表示成功
            2 "01"表示失败,直接提示resp_chin即可;
            3 在交易返回失败后请及时查询原流水
            */
            /// <summary>
            /// 返回码2位(00：成功;01：失败;)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;
            /// <summary>
            /// 发卡行代码20位（查余、退货、重打印返回）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string bank_code;
            /// <summary>
            /// 卡号20位（查余、退货返回）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            /// <summary>
            /// 有效期4位（查余返回）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;
            /// <summary>
            /// 交易参考号8位
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string reference;
            /// <summary>
            /// 终端流水号6位
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;
            /// <summary>
            /// 金额12位（查余）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            /// <summary>
            /// 失败时返回的报错中文信息
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string resp_chin;
            /// <summary>
            /// 预留 返回可用余额
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string QRTradeNo;
        }

        /// <summary>
        /// 1:联迪工行MisPos 查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Kept in a field so the whole method writes its messages and results into the
            // caller's object; the caller reads msg, CardNo and PrintFile after the return.
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            // A relative path, so File.Exists looks in the process's current directory. Without
            // the file, the method returns -1 before any record is built.
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            // Holds BankTrans's int result, widened to long; it is also written into the log
            // lines.
            long ihandle;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            // Right-pads to the 8-character field, e.g. CashNo "01" plus 6 spaces gives "01
            // ". A value longer than 8 gives a negative count and new string throws; a null value
            // throws too. Both happen before the try, so the exception reaches the caller instead
            // of becoming -1.
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Balance query sends only posid, operid and trans; the amount and reference fields
            // stay null.
            input.trans = "10";//固定使用10

            try
            {
                // Only this call and the result handling sit inside the try, so a failure in the
                // native call or in marshalling becomes a logged -1 with the exception text in
                // msg.
                ihandle = BankTrans(ref input,ref output);
                // A non-zero result fails the call with a generic message, and the response record
                // is not inspected or logged.
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    // Any code other than "00" is a failure. resp_chin carries the reason text,
                    // and it is both logged and appended to msg for the operator.
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查余交易失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",amount = " + input.amount + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "查余失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查余成功!---[" + ihandle + "]", null);
                        // Balance takes the card number from card_no, while most other operations
                        // take bank_code.
                        _auo_param.CardNo = output.card_no;
                    }
                } 

            }
            catch (Exception exp)
            {
                // The exception message is logged and also placed in msg with a prefix, so the
                // operator sees it too.
                string s_msg = "UnionPay_Balance 返回查询余额数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            // Balance sets no PrintFile or success msg; only CardNo is returned.
            return 1;
        }
        

        /// <summary>
        /// 2:联迪工行MisPos 撤销交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ihandle;
            string s_OldBatchNo;
            string s_money;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            _auo_param = auo_param;
            // RetType is set only while the dialog is open and cleared right after it. The dialog
            // receives this same parameter object.
            _auo_param.RetType = "撤销交易";
            // The second argument lists the fields the dialog prompts for; here only the original
            // reference number is requested.
            Km_UnionRetMemoBankForm_new km_RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            km_RetMemo.ShowDialog();           
            _auo_param.RetType = "";
            // An empty Returns means the operator cancelled, so the void stops with -1 before any
            // amount is asked for.
            if (km_RetMemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // This value becomes old_reference after zero-padding below.
            s_OldBatchNo = km_RetMemo.OrgSerialNo;      //原交易参考号
            //余额输入框
            Km_UnionMoneyForm km_UnionMoney = new Km_UnionMoneyForm(this);
            // The money dialog gets this instance. After it closes, the amount is read from the
            // inherited is_money field, and an empty string means the operator cancelled.
            km_UnionMoney.ShowDialog();
            s_money = is_money;
            if (s_money == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }
            // Same 8-character right-padding as in every operation. Like the conversions below, it
            // runs outside the try, so bad input throws to the caller.
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            input.trans = "03";
            int imoney = Convert.ToInt32(Convert.ToDouble(s_money) * 100);
            // Zero-pads to the 12-digit field, so 1234 becomes "000000001234".
            input.amount = imoney.ToString("000000000000");
            // Left-pads the trimmed reference with zeros to 8 digits, so "1234" becomes
            // "00001234". A reference longer than 8 characters makes the count negative and
            // throws.
            input.old_reference = new string('0', 8 - s_OldBatchNo.Trim().Length) + s_OldBatchNo.Trim();
            try
            {
                ihandle = BankTrans(ref input, ref output);
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",amount = " + input.amount + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "撤销交易失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + ihandle + "]", null);
                        // Void returns bank_code in CardNo.
                        _auo_param.CardNo = output.bank_code;
                    }
                }

            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Recall 返回撤消数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;

            }

            //打印
            string s_print = _auo_param.AppDir + "\\P_TackSingle.txt";
            // A missing receipt file is only logged. PrintFile is still set to the path below and
            // the method still returns 1, so the caller has to cope with an absent file.
            if (!File.Exists(s_print))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + s_print + "不存在!", null);
            }
            // The receipt path is always AppDir plus the fixed name P_TackSingle.txt; the native
            // call does not return it.
            _auo_param.PrintFile = s_print;
            _auo_param.msg = "撤销交易完成!";
            return 1;
        }

        /// <summary>
        /// 3:联迪工行MisPos 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ihandle;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Reprint uses code "13", the same code the other reprint method sends.
            input.trans = "13";
            // Sends a fixed reference of eight zeros. The other reprint method differs from this
            // one only in this field.
            input.old_reference = "00000000";
            try
            {
                ihandle = BankTrans(ref input, ref output);
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",old_reference = " + input.old_reference + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "重打印失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!---[" + ihandle + "]", null);
                        _auo_param.CardNo = output.bank_code;
                    }
                }

            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Reprint 返回重打印数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;

            }
            string s_print = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(s_print))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + s_print + "不存在!", null);
            }
            _auo_param.PrintFile = s_print;
            _auo_param.msg = "重打印完成!";
            return 1;
        }

        /// <summary>
        /// 4:联迪工行MisPos 重打印-别人的单子
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ihandle;
            string s_OldBatchNo;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            _auo_param = auo_param;
            // RetType reads "reprint" only while the reference dialog is shown, and it is reset to
            // empty right after.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new km_RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            km_RetMemo.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the dialog ends the reprint with -1 before the terminal is called.
            if (km_RetMemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            s_OldBatchNo = km_RetMemo.OrgSerialNo;      //原参考号
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            input.trans = "13";
            // Unlike the void, the reference is passed as typed: it is neither trimmed nor
            // zero-padded here, so its width depends on what the dialog returns.
            input.old_reference = s_OldBatchNo;
            try
            {
                ihandle = BankTrans(ref input, ref output);
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",old_reference = " + input.old_reference + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "重打印失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!---[" + ihandle + "]", null);
                        _auo_param.CardNo = output.bank_code;
                    }
                }

            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Reprint_Anyone 返回重打印数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;

            }
            string s_print = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(s_print))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + s_print + "不存在!", null);
            }
            _auo_param.PrintFile = s_print;
            _auo_param.msg = "重打印完成!";
            return 1;
        }


        /// <summary>
        /// 5:联迪工行MisPos 退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ihandle;
            string s_OldBatchNo;
            string s_OldDate;
            string s_OldReferNo;
            string s_money;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            _auo_param = auo_param;
            _auo_param.RetType = "退货";
            // Asks for three fields: the original reference, the original date and the original
            // terminal number.
            Km_UnionRetMemoBankForm_new km_RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/原交易日期_8/原交易终端号_15/");
            km_RetMemo.ShowDialog();
            _auo_param.RetType = "";
            if (km_RetMemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            s_OldBatchNo = km_RetMemo.OrgSerialNo;        //原交易参考号
            // OrgAuthId holds the original-date entry and is sent as old_date below.
            s_OldDate = km_RetMemo.OrgAuthId;
            s_OldReferNo = km_RetMemo.OrgReferNo;
            //余额输入框
            Km_UnionMoneyForm km_UnionMoney = new Km_UnionMoneyForm(this);
            km_UnionMoney.ShowDialog();
            s_money = is_money;
            // Cancelling the amount dialog returns -1 with the same message text the void uses.
            if (s_money == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            input.trans = "04";
            // Same yuan-to-fen conversion as the void, with the same rounding and the same
            // exceptions for bad or oversized amounts.
            int imoney = Convert.ToInt32(Convert.ToDouble(s_money) * 100);
            input.amount = imoney.ToString("000000000000");
            // The reference is passed unpadded, as in the anyone-reprint.
            input.old_reference = s_OldBatchNo;
            // The date goes into old_date exactly as entered in the dialog; it is not reformatted.
            input.old_date = s_OldDate;
            try
            {
                ihandle = BankTrans(ref input, ref output);
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",old_reference = " + input.old_reference + ",posid = " + input.posid + ",amount=" + input.amount + ",old_date=" + input.old_date + ",operid = " + input.operid, null);
                        _auo_param.msg = "退货失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货成功!---[" + ihandle + "]", null);
                        // Like the balance query, refund takes the card number from card_no.
                        _auo_param.CardNo = output.card_no;
                    }
                }
            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Return 返回退货数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }
            //打印
            string s_print = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(s_print))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + s_print + "不存在!", null);
            }
            _auo_param.PrintFile = s_print;
            _auo_param.msg = "退货完成!";
            return 1;
        }


        /// <summary>
        /// 6:联迪工行MisPos 消费交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ihandle;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Sale sets only posid, operid and trans. The amount and every other request field
            // stay null, so nothing in this method supplies a sale amount.
            input.trans = "05";

            try
            {
                // The amount is not logged on failure, since the sale never set one.
                ihandle = BankTrans(ref input, ref output);
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "消费失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费成功!---[" + ihandle + "]", null);
                        // Sale puts bank_code into CardNo.
                        _auo_param.CardNo = output.bank_code;
                    }
                }

            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Sale 返回消费数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }

            //打印
            string s_print = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(s_print))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + s_print + "不存在!", null);
            }
            _auo_param.PrintFile = s_print;
            _auo_param.msg = "消费完成!";
            return 1;
        }

        /// <summary>
        /// 7:联迪工行MisPos 结算交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }
            long ihandle;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Settlement sends only the code "14"; the amount field, which can carry settlement
            // data, is left unset.
            input.trans = "14";

            try
            {
                ihandle = BankTrans(ref input, ref output);
                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "结算失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算成功!---[" + ihandle + "]", null);
                        // Settlement also copies bank_code into CardNo.
                        _auo_param.CardNo = output.bank_code;
                    }
                }

            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Settle 返回结算数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }

            //打印
            string s_print = _auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(s_print))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + s_print + "不存在!", null);
            }

            // Settlement produces a receipt path just like sale, void and refund.
            _auo_param.PrintFile = s_print;
            _auo_param.msg = "结算完成!";
            return 1;
        }
        /// <summary>
        /// 8:联迪工行MisPos 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string sPath = "ICBCMIS.dll";
            if (!File.Exists(sPath))
            {
                _auo_param.msg = "目录下未找到动态库文件ICBCMIS.dll!";
                return -1;
            }

            long ihandle;
            input_struct input = new input_struct();
            output_struct output = new output_struct();
            input.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            input.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Sign-in code "09"; only posid and operid accompany it.
            input.trans = "09";

            try
            {
                ihandle = BankTrans(ref input, ref output);

                if (ihandle != 0)
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                else
                {
                    if (output.resp_code != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到失败：[" + output.resp_code + "],描述" + output.resp_chin + "!---[" + ihandle + "]传入参数: trans = " + input.trans + ",posid = " + input.posid + ",operid = " + input.operid, null);
                        _auo_param.msg = "签到失败!" + output.resp_chin;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "签到成功!---[" + ihandle + "]", null);
                        // Sign-in also copies bank_code into CardNo.
                        _auo_param.CardNo = output.bank_code;
                    }
                }

            }
            catch (Exception exp)
            {
                string s_msg = "UnionPay_Signin 返回签到数据异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s_msg, null);
                _auo_param.msg = "提示:" + s_msg;
                return -1;
            }

            // Unlike the other successful operations except balance, sign-in sets no PrintFile, so
            // no receipt path comes back from it.
            _auo_param.msg = "签到完成!";
            return 1;
        }
    }
}

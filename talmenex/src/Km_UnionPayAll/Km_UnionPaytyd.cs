/*
 * Wraps one native entry point, Mis_Pos_Trade in TydMisPos.dll, to run card-terminal operations:
 * balance query, void, reprint, refund, sale, settlement and sign-in. Each public override follows
 * the same pattern. It stores the parameter object in _auo_param, confirms the DLL file exists,
 * fills an input_struct with a transaction type code and any padded fields, calls the native
 * function, and maps the result to 1 for success or -1 for failure, with a message in
 * _auo_param.msg. Void, refund and the by-serial reprint first collect original-transaction data
 * through modal dialogs, and refund can hand off to void. Successful operations copy the card
 * number back, and all except balance and sign-in also return the receipt file path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices; //这个必须引入，因为C#调用C或者PASCAL程序都要代的东西

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the Km_UnionPayClass operations; every override returns 1 on success and -1
    /// otherwise, and exceptions raised inside the native-call block are caught and turned into
    /// messages on the parameter object.
    /// </summary>
    public class Km_UnionPaytyd : Km_UnionPayClass
    {
        /// <summary>
        /// The part of this text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "TYD:通银达农商行（MISPOS）*Km_UnionPaytyd";
        /// <summary>
        /// Holds the parameter object from the latest public call; each method assigns it first and
        /// writes msg, CardNo, PrintFile and RetType through it, so two calls running at once on
        /// one instance would share it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region 结构体和引用

        /// <summary>
        /// The input record is passed by value, so anything the DLL writes into it is not seen
        /// here. A zero return only means the call itself ran; the transaction outcome is then
        /// judged from the output's retcode.
        /// </summary>
        [DllImport("TydMisPos.dll", EntryPoint = "Mis_Pos_Trade", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int Mis_Pos_Trade(input_struct inputData, ref output_struct outputData);

        /// <summary>
        /// Request record; each method sets only txn_type and the few fields its operation needs
        /// and leaves the rest null. Structs default to sequential layout, so the field order here
        /// must match what the native function expects.
        /// </summary>
        public struct input_struct
        {
            /// <summary>
            /// Operation code as the methods below send it: "1" sign-in, "2" sale, "03" void, "4"
            /// refund, "5" balance, "6" settlement, "7" reprint.
            /// </summary>
            public string txn_type;
            public string track2;
            public string track3;
            /// <summary>
            /// Amounts are in hundredths of the currency unit, so 12.34 becomes 1234 and is sent as
            /// 000000001234.
            /// </summary>
            public string tr_amount; //格式化为十二位字符串
            /// <summary>
            /// Right-padded with spaces to 15 characters by every method that sets it, as is
            /// oper_no.
            /// </summary>
            public string pos_client_no;
            public string oper_no;
            public string mis_trade_number;
            public string retcode;
            public string pan;
            public string txn_date;
            public string txn_time;
            public string card_bank_code;
            public string trade_bank_code;
            public string bank_name;
            public string batch_no;
            /// <summary>
            /// The void left-pads this with zeros to six digits, while the by-serial reprint sends
            /// it exactly as typed.
            /// </summary>
            public string systrace;
            public string ref_no;
            public string auth_no;
            public string pid;
            public string reference;
            public String retInfo;
            public String PrintFilePath;
        }

        /// <summary>
        /// This struct is passed by ref, so the fields the native side fills in reach the managed
        /// copy. Each operation reads retcode, pan, retInfo and PrintFilePath from this struct
        /// after the call.
        /// </summary>
        public struct output_struct
        {
            public string txn_type;
            public string track2;
            public string track3;
            public string tr_amount;
            public string pos_client_no;
            public string oper_no;
            public string mis_trade_number;
            /// <summary>
            /// Every method treats only "00" as success; any other value, including null, counts as
            /// a failed transaction.
            /// </summary>
            public string retcode;
            public string pan;
            public string txn_date;
            public string txn_time;
            public string card_bank_code;
            public string trade_bank_code;
            public string bank_name;
            public string batch_no;
            public string systrace;
            public string ref_no;
            public string auth_no;
            public string pid;
            public string reference;
            public String retInfo;
            /// <summary>
            /// Receipt file produced by the native side; it is copied to PrintFile even when no
            /// file exists at that path.
            /// </summary>
            public String PrintFilePath;
        }
        #endregion 结构体和引用

        #region 余额查询
        /// <summary>
        /// Balance query with txn_type "5" and no other input fields; on success only CardNo is
        /// set, msg is left unchanged and no receipt path is returned.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Checked relative to the current working directory, before any dialog or native call,
            // so a missing file gives a message instead of an attempt to call into it.
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            // Receives the native int result, widened to long.
            long lReturn;

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();

            istr.txn_type = "5";
            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                // Zero means the native call completed, and the transaction result is then read
                // from retcode. Any nonzero value gives a generic message and is not logged.
                if (lReturn == 0)
                {
                    // A failed retcode is logged with retInfo and the request fields, and retInfo
                    // is appended to the message shown to the user.
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "查余交易失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type, null);
                        _auo_param.msg = "查余失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "查余成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
                return 1;
            }
            catch (Exception e)
            {
                // Exceptions from the native call, such as a DLL that cannot be loaded or a
                // missing entry point, end here and become -1 with the exception text in msg.
                string e_msg = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
        }
        #endregion 余额查询

        #region 撤销
        /// <summary>
        /// Voids an earlier transaction. It asks for the original serial, then the amount, then
        /// sends txn_type "03" with the padded terminal and operator numbers, the amount and the
        /// zero-padded serial. Cancelling either dialog returns -1 before the native call.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;
            string is_serial;   //原交易流水号
            string is_money; //原交易金额

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();


            // RetType is set only while the dialog is open, so the form can see which operation is
            // running and the field is empty again afterwards.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new forms = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            forms.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns is treated as cancellation.
            if (forms.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            is_serial = forms.OrgSerialNo;
            //输入撤消金额
            Km_UnionMoneyForm form = new Km_UnionMoneyForm(this);
            form.ShowDialog();

            is_money = this.is_money;
            // An empty amount is treated as cancellation, just like an empty Returns.
            if (is_money == "")
            {
                _auo_param.msg = "取消银联卡撤消操作!";
                return -1;
            }
            // Right-pads to 15 characters, so a CashNo of "01" becomes "01" followed by 13 spaces.
            // A value longer than 15 makes the count negative and new string throws; this runs
            // outside the try, so the exception reaches the caller.
            istr.pos_client_no = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            istr.oper_no = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            istr.txn_type = "03";
            int li_money = Convert.ToInt32(Convert.ToDouble(is_money) * 100);  //转换成分
            istr.tr_amount = li_money.ToString("000000000000");
            // Trims the serial and left-pads it with zeros to six digits, so "123" becomes
            // "000123". Seven or more characters make the count negative, which throws before the
            // try.
            istr.systrace = new string('0', 6 - is_serial.Trim().Length) + is_serial.Trim();
            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        // The log line repeats every field sent, including the padded numbers, so
                        // it shows exactly what request failed.
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "撤销交易失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type + ",tr_amount = " + istr.tr_amount + ",pos_client_no = " + istr.pos_client_no + ",oper_no = " + istr.oper_no + ",systrace = " + istr.systrace, null);
                        _auo_param.msg = "撤销交易失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "撤销交易成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }

                //返回打印文件
                String vFilePath = ostr.PrintFilePath;
                // A missing receipt file is only logged; the path is still passed on and the void
                // still counts as done.
                if (!File.Exists(vFilePath))
                {
                    Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "打印文件" + vFilePath + "不存在!", null);
                }
                _auo_param.PrintFile = vFilePath;
                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
        }
        #endregion 撤销

        #region 重打印
        /// <summary>
        /// Reprint with txn_type "7" and the padded terminal and operator numbers, but no systrace;
        /// the resulting file path is returned as in the other operations.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();

            istr.pos_client_no = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            istr.oper_no = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            istr.txn_type = "7";

            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "重打印失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type + ",pos_client_no = " + istr.pos_client_no + ",oper_no = " + istr.oper_no, null);
                        _auo_param.msg = "重打印失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "重打印成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }

                //返回打印文件
                string vFilePath = ostr.PrintFilePath;
                if (!File.Exists(vFilePath))
                {
                    Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "打印文件" + vFilePath + "不存在!", null);
                }
                _auo_param.PrintFile = vFilePath;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
        }
        /// <summary>
        /// Sends the same request as UnionPay_Reprint plus a serial taken from a dialog. Unlike the
        /// void, the serial is passed exactly as the form returns it, without trimming or
        /// zero-padding.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;
            string is_serial;   //原交易流水号

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();
            
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new forms = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            forms.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the serial dialog returns -1 before any native call.
            if (forms.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            is_serial = forms.OrgSerialNo;
            
            istr.pos_client_no = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            istr.oper_no = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            istr.txn_type = "7";
            istr.systrace = is_serial;
            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "重打印失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type + ",pos_client_no = " + istr.pos_client_no + ",oper_no = " + istr.oper_no + ",systrace = " + istr.systrace, null);
                        _auo_param.msg = "重打印失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "重打印成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }

                //返回打印文件
                string vFilePath = ostr.PrintFilePath;
                if (!File.Exists(vFilePath))
                {
                    Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "打印文件" + vFilePath + "不存在!", null);
                }
                _auo_param.PrintFile = vFilePath;
                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Reprint_Anyone 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
        }
        #endregion 重打印

        #region 退货
        /// <summary>
        /// Refund flow. The type dialog either cancels, hands off to UnionPay_Recall, or continues
        /// here. The amount dialog comes next, then a dialog for the original reference and date,
        /// and finally txn_type "4" is sent with ref_no and txn_date filled.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;
            string is_serial;   //原交易参考号
            string is_auth;  //原交易日期
            string is_money; //原交易金额

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();

            #region 选择退货类型
            //选择退货类型
            Km_UnionRetTypeSelect retType = new Km_UnionRetTypeSelect();
            retType.ShowDialog();
            if (retType.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (retType.Returns == "撤消交易")
            {
                // Passes the same parameter object to the void path, which checks the DLL again
                // and shows its own serial and amount dialogs; its result is returned unchanged.
                return UnionPay_Recall(_auo_param);  //到撤消中去执行
            }
            //输入退货金额
            Km_UnionMoneyForm form = new Km_UnionMoneyForm(this);
            form.ShowDialog();

            is_money = this.is_money;
            if (is_money == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            #endregion 选择退货类型

            #region 输入备注信息
            // The amount is asked for before this dialog, so cancelling here discards an amount
            // already entered.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new forms = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考_12/原交易日期_8/");
            forms.ShowDialog();
            _auo_param.RetType = "";
            if (forms.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            // OrgSerialNo feeds ref_no and OrgAuthId feeds txn_date below; both are sent as
            // returned, without padding or trimming.
            is_serial = forms.OrgSerialNo;
            is_auth = forms.OrgAuthId;
            #endregion 输入备注信息

            istr.pos_client_no = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            istr.oper_no = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            istr.txn_type = "4";
            // Uses the same conversion to hundredths as the void, with the same exceptions thrown
            // outside the try.
            int li_money = Convert.ToInt32(Convert.ToDouble(is_money) * 100);  //转换成分
            istr.tr_amount = li_money.ToString("000000000000");
            istr.ref_no = is_serial;
            istr.txn_date = is_auth;
            #region 执行
            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "退货失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type + ",pos_client_no = " + istr.pos_client_no + ",oper_no = " + istr.oper_no + ",tr_amount = " + istr.tr_amount + ",txn_date = " + istr.txn_date + ",ref_no = " + istr.ref_no, null);
                        _auo_param.msg = "退货失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "退货成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
                // As in the void, a missing receipt file is only logged and the refund still
                // returns 1.
                string vFilePath = ostr.PrintFilePath;
                if (!File.Exists(vFilePath))
                {
                    Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "打印文件" + vFilePath + "不存在!", null);
                }
                _auo_param.PrintFile = vFilePath;
                _auo_param.msg = "退货完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
            #endregion 执行
        }
        #endregion 退货

        #region 消费
        /// <summary>
        /// Sale of _auo_param.SaleMoney with txn_type "2". No dialog is shown, so the amount comes
        /// only from the caller.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();

            istr.pos_client_no = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            istr.oper_no = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            istr.txn_type = "2";
            // Rounded to the nearest integer, so a SaleMoney of 25.5 gives 2550, sent as
            // 000000002550. Values above 21,474,836.47 overflow Int32 and throw before the try.
            int li_money = Convert.ToInt32(_auo_param.SaleMoney * 100);  //转换成分
            istr.tr_amount = li_money.ToString("000000000000");

            #region 执行
            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "消费失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type + ",pos_client_no = " + istr.pos_client_no + ",oper_no = " + istr.oper_no + ",tr_amount = " + istr.tr_amount, null);
                        _auo_param.msg = "消费失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "消费成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
                string vFilePath = ostr.PrintFilePath;
                if (!File.Exists(vFilePath))
                {
                    Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "打印文件" + vFilePath + "不存在!", null);
                }
                _auo_param.PrintFile = vFilePath;
                _auo_param.msg = "消费完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
            #endregion 执行
        }
        #endregion 消费

        #region 结算
        /// <summary>
        /// Settlement with txn_type "6" and only the terminal and operator numbers; the settlement
        /// receipt path is returned in PrintFile.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();

            istr.pos_client_no = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            istr.oper_no = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            istr.txn_type = "6";

            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "结算交易失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type + ",pos_client_no = " + istr.pos_client_no + ",oper_no = " + istr.oper_no, null);
                        _auo_param.msg = "结算交易失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "结算交易成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }

                //返回打印文件
                string vFilePath = ostr.PrintFilePath;
                if (!File.Exists(vFilePath))
                {
                    Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "打印文件" + vFilePath + "不存在!", null);
                }
                _auo_param.PrintFile = vFilePath;
                _auo_param.msg = "结算交易完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
        }
        #endregion 结算

        #region 签到
        /// <summary>
        /// Sign-in with txn_type "1" and no other fields. Like the balance query, it sends no
        /// terminal or operator number and returns no receipt path.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("TydMisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件TydMisPos.dll!";
                return -1;
            }
            long lReturn;

            input_struct istr;
            istr = new input_struct();
            output_struct ostr;
            ostr = new output_struct();

            istr.txn_type = "1";

            try
            {
                lReturn = Mis_Pos_Trade(istr, ref ostr);
                if (lReturn == 0)
                {
                    if (ostr.retcode != "00")
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "签到失败：[" + ostr.retInfo + "]" + "传入参数: txn_type = " + istr.txn_type, null);
                        _auo_param.msg = "签到失败!" + ostr.retInfo;
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, "签到成功!---[" + lReturn + "]", null);
                        _auo_param.CardNo = ostr.pan;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡失败!";
                    return -1;
                }
                // Unlike the balance query, a successful sign-in also sets msg.
                _auo_param.msg = "签到完成!";
                return 1;
            }
            catch (Exception e)
            {
                string e_msg = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(Km_UnionPayAllMain.UnionLogName, e_msg, null);
                _auo_param.msg = "提示:" + e_msg;
                return -1;
            }
        }
        #endregion 签到
    }
}

/*
 * Runs bank-card operations (sign-in, sale, void, refund, balance query, settlement, receipt
 * reprint) by filling a marshalled PosStr and calling Bank_Pos_Exch in a native library loaded
 * from a fixed path. Each public operation stores the caller's Km_UnionPayParm in _auo_param and
 * returns -1 with a message if the library file is absent. Otherwise it sets txn_type and the
 * fields that operation needs, calls the native function with an empty output struct, and treats
 * only retcode "00" as success. Void and refund first collect the original transaction's details
 * through modal dialogs, and refund validates its amount with CheckMoney. Results go back through
 * _auo_param: msg for text, PrintFile for the receipt path, and 1 or -1 as the return value.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using talmenex.Km_UnionPayAll;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Y.陕西信龙POS
    /// </summary>
    public class Km_UnionPayy : Km_UnionPayClass
    {
        /// <summary>
        /// Public static label made of a letter prefix, a colon, a display name and, after '*',
        /// this class's own name.
        /// </summary>
        public static string UnionType = "Y:陕西信龙*Km_UnionPayy";

        /// <summary>
        /// Sequential layout with Ansi strings makes each field marshal, in declaration order, as a
        /// pointer to an ANSI character string. The order and count of fields therefore have to
        /// match the native struct exactly. Fields left unassigned are null and go across as null
        /// pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct PosStr
        {
            /// <summary>
            /// Codes sent by this class: "1" sign-in, "2" sale, "3" void, "4" refund, "5" balance,
            /// "6" settlement, "7" reprint.
            /// </summary>
            public string txn_type;               //交易类型
            public string track2;                 //二磁道
            public string track3;                 //三磁道
            /// <summary>
            /// Always sent as 12 zero-padded digits in fen (hundredths of a yuan), e.g. 25.5 yuan
            /// becomes "000000002550".
            /// </summary>
            public string tr_amount;            // 交易金额
            public string pos_client_no;	    // 终端编号
            public string oper_no;            // 操作员号
            public string mis_trade_number;	    // 代扣交易流水号（代扣成功anscii输出，失败输出错误标识），14位
            /// <summary>
            /// Every method compares this with "00". Any other value, including null if the native
            /// side leaves it unset, takes the failure path.
            /// </summary>
            public string retcode;             // 交易返回码：“00”为交易成功，其他
            public string pan;                 // 代扣账号19位
            public string txn_date;           // 交易日期MMDD
            public string txn_time;            // 交易时间hhmmss
            public string card_bank_code;      // 发卡行标识8位
            public string trade_bank_code;     // 转出行标识8位
            public string bank_name;           // 行名
            public string batch_no;            // 批次号6位
            /// <summary>
            /// Void puts the user-entered 6-character original serial number here.
            /// </summary>
            public string systrace;            // 流水号6位
            public string voucher_no;          // 撤销交易用 撤销交易的流水号不落地POS机，通过前置数据库表获得
            /// <summary>
            /// Refund puts the user-entered 12-character reference here.
            /// </summary>
            public string ref_no;              // 检索参考号
            public string auth_no;             // 授权码
            public string pid;                 //银联接口统一参考号
            public string reference;           //中行使用的参考号
            public string retinfo;             // 返回对应信息 “成功”或者“失败”，“失败”后accdata字段带具体错误原因
            public string printinfolen;
            public string printinfo;
            /// <summary>
            /// Read back after a successful sale, void, refund, settlement or reprint, and copied
            /// to PrintFile.
            /// </summary>
            public string printfilepath;
        }
        /// <summary>
        /// Replaced at the start of every operation. Messages and the print path are written into
        /// this object, so the caller reads the outcome from the same instance it passed in.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Both structs are passed by ref: the native side reads posin and writes results into
        /// posout. No caller uses the int it returns; success is judged only from posout.retcode.
        /// If loading the library or finding the entry point fails, DllNotFoundException or
        /// EntryPointNotFoundException is thrown. Both derive from SystemException, so the catch
        /// blocks below handle them.
        /// </summary>
        [DllImport("C:\\gmc\\MisPosClient.dll", EntryPoint = "Bank_Pos_Exch", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Bank_Pos_Exch(ref PosStr posin, ref PosStr posout);


        /// <summary>
        /// 银联余额查询
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Only txn_type is sent for a balance query; terminal and operator numbers stay null.
            // On success the caller gets only the message and 1.
            _auo_param = auo_param;
            // This check runs before any native call, so a missing library produces a readable
            // message instead of a load exception.
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();

            pos_in.txn_type = "5";    //交易类型

            Km_Log.WriteLog("UnionPay", "y.UnionPay_Balance传入参数：txn_type=" + pos_in.txn_type, null);
            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);
                Km_Log.WriteLog("UnionPay", "y.UnionPay_Balance返回参数：retcode=" + pos_out.retcode + "retinfo=" + pos_out.retinfo, null);

                // A non-"00" code puts retinfo into both the log and msg. The native side is
                // expected to put the error text there.
                if (pos_out.retcode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查询失败" + pos_out.retinfo, null);
                    _auo_param.msg = "查询失败!" + pos_out.retinfo;
                    return -1;
                }

                _auo_param.msg = "查询余额完成!";
                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            //执行信龙程序
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();


            // RetType is set only while the dialog is open. The dialog receives _auo_param, and
            // RetType is reset to empty right after it closes, including when the user cancels.
            _auo_param.RetType = "撤消交易";
            // 读取原交易流水号
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            form.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns is treated as the user cancelling the dialog.
            if (form.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            //录入撤消交易金额
            string money;
            decimal recall_money;
            // The money form receives this instance, and the amount is read afterwards from
            // is_money. An empty value means the user cancelled.
            Km_UnionMoneyForm Form_money = new Km_UnionMoneyForm(this);
            Form_money.ShowDialog();
            money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            recall_money = Convert.ToDecimal(money);



            string cOrgSerialNo = form.OrgSerialNo;

            // This length check runs after both dialogs, so a serial of the wrong length is
            // reported only after the amount has been entered too.
            if (cOrgSerialNo.Length != 6)
            {
                _auo_param.msg = "请输入定长为6位原交易流水号。撤销失败!";
                return -1;
            }

            pos_in.txn_type = "3";  //交易类型：撤销
            // Convert.ToInt32 on a decimal rounds to the nearest integer, half to even. For
            // example, 12.5 yuan gives 1250 and tr_amount "000000001250".
            int i = Convert.ToInt32(recall_money * 100);
            pos_in.tr_amount = i.ToString("000000000000");
            pos_in.pos_client_no = _auo_param.CashNo;
            pos_in.oper_no = _auo_param.OperNo;
            // The original serial goes in systrace. Card track, ref_no and txn_date are left null
            // for a void.
            pos_in.systrace = cOrgSerialNo;

            Km_Log.WriteLog("UnionPay", "y.UnionPay_recall传入参数：txn_type=" + pos_in.txn_type + ",pos_client_no=" + pos_in.pos_client_no + ",oper_no=" + pos_in.oper_no + ",tr_amount=" + pos_in.tr_amount + ",systrace=" + pos_in.systrace + "", null);
            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);
                Km_Log.WriteLog("UnionPay", "y.UnionPay_recall返回参数：retcode=" + pos_out.retcode + ",retinfo=" + pos_out.retinfo + "", null);

                if (pos_out.retcode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!", null);
                }
                else
                {
                    _auo_param.msg = "撤销失败!" + pos_out.retinfo;
                    Km_Log.WriteLog("UnionPay", "撤销失败!\r" + pos_out.retinfo, null);
                    return -1;
                }

                // If the native side returns no path, File.Exists(null) is false. The miss is then
                // only logged.
                string filepath = pos_out.printfilepath;         //存放打印文件的本地磁盘路径

                // A missing print file does not change the outcome. The path is still stored in
                // PrintFile and 1 is returned.
                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!", null);
                }

                _auo_param.PrintFile = filepath;
                _auo_param.msg = "撤销成功！";

                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }


        /// <summary>
        /// 重打印
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            //执行信龙程序
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();


            // Reprint sends only the type, terminal number and operator number. No input or output
            // parameters are logged for this call.
            pos_in.txn_type = "7";  //交易类型：重打印交易
            pos_in.pos_client_no = _auo_param.CashNo;
            pos_in.oper_no = _auo_param.OperNo;

            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);

                if (pos_out.retcode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!", null);
                }
                else
                {
                    _auo_param.msg = "重打印失败!" + pos_out.retinfo;
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + pos_out.retinfo, null);
                    return -1;
                }
                string filepath = pos_out.printfilepath;         //存放打印文件的本地磁盘路径

                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!", null);
                }

                _auo_param.PrintFile = filepath;
                _auo_param.msg = "重打印成功！";

                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }


        /// <summary>
        /// 退货
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            //执行信龙程序
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();


            // The same form is reused here with a three-field request. The RetType label again
            // lives only while the dialog is open.
            _auo_param.RetType = "退货";
            // 读取原系统参考号、原交易日期、退货金额
            Km_UnionRetMemoBankForm_new form = new Km_UnionRetMemoBankForm_new(_auo_param, "原系统参考号_12/原交易日期_4/退货金额_12");
            form.ShowDialog();
            _auo_param.RetType = "";
            if (form.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }


            // OrgSerialNo holds the 12-character reference (sent as ref_no), OrgAuthId holds the
            // 4-character MMDD date (sent as txn_date), and OrgReferNo holds the refund amount
            // (sent as tr_amount).
            string cOrgSerialNo = form.OrgSerialNo;
            string cOrgAuthId = form.OrgAuthId;
            string cOrgReferNo = form.OrgReferNo;
            if (cOrgSerialNo.Length != 12)
            {
                _auo_param.msg = "请输入定长为12位检索参考号。退货失败!";
                return -1;
            }

            // Only the length is checked here, not whether the four characters are digits or form
            // a valid month and day.
            if (cOrgAuthId.Length != 4)
            {
                _auo_param.msg = "请输入定长为4位交易日期。如 0313 代表3月13日。";
                return -1;
            }

            // On failure CheckMoney shows its own message box. This path returns -1 without
            // setting msg, so msg keeps its previous value.
            if (!CheckMoney(cOrgReferNo)) return -1;

            pos_in.txn_type = "4";  //交易类型：退货
            pos_in.pos_client_no = _auo_param.CashNo;
            pos_in.oper_no = _auo_param.OperNo;
            pos_in.txn_date = cOrgAuthId;
            pos_in.ref_no = cOrgSerialNo;
            // The amount is parsed as double, and Convert.ToInt32 rounds to nearest, half to even.
            // For example, "25.5" gives 2550.0, then 2550, then "000000002550".
            int i = Convert.ToInt32(Convert.ToDouble(cOrgReferNo) * 100);
            pos_in.tr_amount = i.ToString("000000000000");

            Km_Log.WriteLog("UnionPay", "y.UnionPay_Return传入参数：txn_type=" + pos_in.txn_type + ",pos_client_no=" + pos_in.pos_client_no + ",oper_no=" + pos_in.oper_no + ",tr_amount=" + pos_in.tr_amount + ",txn_date=" + pos_in.txn_date + ",ref_no=" + pos_in.ref_no + "", null);
            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);

                Km_Log.WriteLog("UnionPay", "y.UnionPay_Return返回参数：retcode=" + pos_out.retcode + ",retinfo=" + pos_out.retinfo + "", null);
                if (pos_out.retcode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!", null);
                }
                else
                {
                    _auo_param.msg = "退货失败!" + pos_out.retinfo;
                    Km_Log.WriteLog("UnionPay", "退货失败!" + pos_out.retinfo, null);
                    return -1;
                }
                string filepath = pos_out.printfilepath;         //存放打印文件的本地磁盘路径

                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!", null);
                }

                _auo_param.PrintFile = filepath;
                _auo_param.msg = "退货成功！";

                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }

        /// <summary>
        /// 消费
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            //执行信龙程序
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();

            pos_in.txn_type = "2";  //交易类型：消费
            //金额按元传入，乘以100转为分
            int i = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            // The same 12-digit fen format as void and refund. For example, a SaleMoney of 100
            // yields "000000010000".
            pos_in.tr_amount = i.ToString("000000000000");
            pos_in.pos_client_no = _auo_param.CashNo;
            pos_in.oper_no = _auo_param.OperNo;

            // txn_date and ref_no are never set for a sale, so they are null and appear empty in
            // this log line.
            Km_Log.WriteLog("UnionPay", "y.UnionPay_sale传入参数：txn_type=" + pos_in.txn_type + ",pos_client_no=" + pos_in.pos_client_no + ",oper_no=" + pos_in.oper_no + ",tr_amount=" + pos_in.tr_amount + ",txn_date=" + pos_in.txn_date + ",ref_no=" + pos_in.ref_no + "", null);
            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);

                Km_Log.WriteLog("UnionPay", "y.UnionPay_sale返回参数：retcode=" + pos_out.retcode + ",retinfo=" + pos_out.retinfo + "", null);
                if (pos_out.retcode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!", null);
                }
                else
                {
                    _auo_param.msg = "消费失败!" + pos_out.retinfo;
                    Km_Log.WriteLog("UnionPay", "消费失败!" + pos_out.retinfo, null);
                    return -1;
                }

                string filepath = pos_out.printfilepath;         //存放打印文件的本地磁盘路径

                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!", null);
                }

                _auo_param.PrintFile = filepath;
                _auo_param.msg = "消费成功！";

                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }

        /// <summary>
        /// 银联结算
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            //执行信龙程序
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();
            // Settlement sends the terminal and operator numbers. On success it returns a print
            // path like the other receipt-producing operations.
            pos_in.txn_type = "6";    //交易类型
            pos_in.pos_client_no = _auo_param.CashNo;
            pos_in.oper_no = _auo_param.OperNo;

            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);
                if (pos_out.retcode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!", null);
                }
                else
                {
                    _auo_param.msg = "结算失败!" + pos_out.retinfo;
                    Km_Log.WriteLog("UnionPay", "结算失败!" + pos_out.retinfo, null);
                    return -1;
                }
                string filepath = pos_out.printfilepath;         //存放打印文件的本地磁盘路径

                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!", null);
                }

                _auo_param.PrintFile = filepath;
                _auo_param.msg = "结算成功！";

                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }

        /// <summary>
        /// 银联签到（获取密钥）
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("C:\\gmc\\MisPosClient.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件：C:\\gmc\\MisPosClient.dll";
                return -1;
            }
            //执行信龙程序
            PosStr pos_in = new PosStr();
            PosStr pos_out = new PosStr();
            // Sign-in sends only the type. On success it sets neither msg nor PrintFile, so msg
            // keeps whatever value it had before.
            pos_in.txn_type = "1";    //交易类型

            Km_Log.WriteLog("UnionPay", "y.UnionPay_signin传入参数：txn_type=" + pos_in.txn_type, null);
            try
            {
                Bank_Pos_Exch(ref pos_in, ref pos_out);
                Km_Log.WriteLog("UnionPay", "y.UnionPay_signin返回参数：retcode=" + pos_out.retcode + "retinfo=" + pos_out.retinfo, null);
                if (pos_out.retcode == "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到成功!", null);
                }
                else
                {
                    _auo_param.msg = "签到失败!" + pos_out.retinfo;
                    Km_Log.WriteLog("UnionPay", "签到失败!" + pos_out.retinfo, null);
                    return -1;
                }

                return 1;
            }
            catch (SystemException e)
            {
                string result = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", result, null);
                _auo_param.msg = "提示:" + result;
                return -1;
            }
        }

        /// <summary>
        /// Returns true only for a non-empty string made of numeric characters with at most one
        /// '.', and that '.' must be neither first nor last. For example, "12.5" passes, while
        /// ".5", "12.", "1.2.3" and "-5" fail. Each failure shows a message box before returning
        /// false, with separate texts for empty and malformed input.
        /// </summary>
        public bool CheckMoney(string money)
        {
            bool success = true; //成功标志
            int len = 0; //小数点个数

            //判断是否为空
            if (money.Length == 0)
            {
                success = false;
                MessageBox.Show("请输入正确的金额", "提示");
            }
            else
            {
                Char[] char_array = money.ToCharArray();
                for (int i = 0; i < money.Length; i++)
                {
                    // char.IsNumber accepts any Unicode numeric character, not only ASCII 0-9. The
                    // loop stops at the first character that is neither numeric nor '.'.
                    if (!char.IsNumber(char_array[i]) && char_array[i] != '.')
                    {
                        success = false;
                        break;
                    }
                    if (char_array[i] == '.')
                    {
                        len++;
                        // A dot at either end fails, but the loop keeps counting dots so the
                        // multiple-dot check below still runs.
                        if (i == 0 || i == money.Length - 1)
                        {
                            success = false;
                        }
                    }
                }

                // Two or more dots fail. For example, "1.2.3" counts len = 2.
                if (len > 1)
                {
                    success = false;
                }

                if (success == false)
                {
                    MessageBox.Show("输入的金额格式不正确，重新输入", "提示");
                }
            }

            return success;
        }

    }
}

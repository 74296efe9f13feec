/*
 * Drives a bank card terminal through the CardTrans function of sldll.dll for payments, refunds,
 * cancellations, reprints, balance checks, settlement, sign-in and transaction queries. Each
 * override stores the caller's Km_UnionPayParm in _auo_param and checks that sldll.dll exists in
 * the working directory. It may then collect more data through modal dialogs and builds a
 * fixed-width request string whose first two characters select the operation. Only the first six
 * characters of the response decide the result: "000000" returns 1, and any other text or any
 * exception returns -1, with a message left in msg. Operations that print also require
 * bank\receipt.txt under the current directory and return its path through PrintFile.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override returns 1 on success and -1 on failure or cancel. The text for the operator
    /// is always placed in the parameter's msg, except when the card refund dialog is cancelled,
    /// which shows a message box instead.
    /// </summary>
    public class Km_UnionPayx4 : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor whose text after '*' is this class's name; no member of this class
        /// reads it.
        /// </summary>
        public static string UnionType = "X4:新利MISPOS接口*Km_UnionPayx4";

        /// <summary>
        /// Each override assigns this first and reads it for the rest of the call, so it only
        /// reflects the most recent call's parameter.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        //定义dll函数名
        [DllImport("sldll.dll", EntryPoint = "CardTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CardTrans(string instr, StringBuilder outstr);

        /// <summary>
        /// Sends operation code 03 with a zero amount and blank cashier and operator fields. No
        /// receipt file is checked, so a "000000" response returns 1 at once.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                // The check only looks in the process working directory, the same directory the
                // receipt path is later built from; if the file is absent, nothing is sent.
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            //参数赋值
            string _str_in1;
            //生成MerOrderNo
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);
            // The request is a chain of fixed-width fields: 2-char code, 12-digit amount, 6-char
            // original serial, 10-char cashier, 10-char operator, fields of 15, 6 and 8, a
            // one-char flag, the order number followed by 46 spaces, then fields of 37, 104, 2,
            // 15, 6, 3, 20, 30, 15, 6, 6 and 12. "03000000000000" is code 03 followed by the zero
            // amount.
            _str_in1 = "03000000000000" + new string(' ', 6) + new string(' ', 10) + new string(' ', 10);
            _str_in1 = _str_in1 + new string(' ',15) + new string(' ', 6) + new string(' ', 8) + "H" + _str_orderno + new string(' ', 37) + new string(' ', 104);
            _str_in1 = _str_in1 + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            _str_in1 = _str_in1 + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                // Success is read from the text written into outstr. The integer returned by
                // CardTrans is only written to the log.
                long _int_return = CardTrans(_str_in1, outstr);
                // The log line holds the return value, the full request and the raw response,
                // which is the only record of what was exchanged with the terminal.
                Km_Log.WriteLog("UnionPay" + _int_return + "**" + _str_in1 + "**" + outstr, "", null);
                // If the terminal writes fewer than six characters, Substring throws and the catch
                // below turns that into -1.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "查余成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查询余额失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Failures to load sldll.dll or find CardTrans surface at the call and end up here
                // as well, so they are reported through msg rather than thrown.
                string x;
                x = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }
        }

        /// <summary>
        /// Asks for the original serial number and an amount, then sends code 02 with both.
        /// UnionPay_Return also calls this when the operator chooses cancellation there.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            // RetType is set only while the lookup dialog is open and is cleared again whether or
            // not the user enters anything.
            _auo_param.RetType = "撤消交易";
            //创建查询窗口
            Km_UnionRetMemoBankForm_new x = new Km_UnionRetMemoBankForm_new(_auo_param, "原始交易流水号_6/");
            x.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was closed without input, and no request is sent.
            if (x.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            //金额框函数
            Km_UnionMoneyForm _form_money = new Km_UnionMoneyForm(this);
            // The money form receives this instance, and the amount it collects is read back from
            // the inherited is_money field after it closes.
            _form_money.ShowDialog();
            string _form_money_money = is_money;
            // An empty amount is treated as a cancel, before any request is built.
            if (_form_money_money == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            //参数赋值
            string _str_in1;
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);
            // Right-aligns CashNo in 10 characters. "123" becomes seven spaces then "123", a
            // 12-character value keeps only its last 10, and a null value becomes 10 spaces.
            string _str_cashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string _str_operno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // The amount is scaled by 100: "12.34" gives 1234 and then "000000001234".
            // Convert.ToInt32 rounds to the nearest integer, so a product such as 1233.9999 from
            // floating point still gives 1234. Text that is not a number throws here, outside the
            // try, and reaches the caller.
            int _aon_money = Convert.ToInt32(Convert.ToDouble(_form_money_money) * 100);
            string _str_money = _aon_money.ToString("000000000000");
            // OrgSerialNo is right-aligned in the 6-character field, so every later field keeps its
            // place.
            string _str_orgserno = (new string(' ', 6) + x.OrgSerialNo).Substring((new string(' ', 6) + x.OrgSerialNo).Length - 6, 6);

            // Code 02 fills the 12-digit amount slot and the 6-character serial slot that the
            // balance request leaves as zeros and spaces, and also carries the padded cashier and
            // operator numbers.
            _str_in1 = "02" + _str_money + _str_orgserno + _str_cashno + _str_operno + new string(' ',15) + new string(' ', 6) + new string(' ', 8) + "H" + _str_orderno + new string(' ', 37) + new string(' ', 104);
            _str_in1 = _str_in1 + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            _str_in1 = _str_in1 + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    // The receipt is expected at bank\receipt.txt under the current directory. If
                    // it is missing, the method returns -1 even though the response code was
                    // 000000.
                    string _str_printfile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(_str_printfile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + _str_printfile + "不存在!", null);
                        _auo_param.msg = "打印文件" + _str_printfile + "不存在!";
                        return -1;
                    }
                    // PrintFile hands the receipt path back to the caller; auo_param and
                    // _auo_param are the same object at this point.
                    auo_param.PrintFile = _str_printfile;
                    _auo_param.msg = "撤销成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤消交易失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// Sends code 12 with the original serial number from a lookup dialog. The amount is not
        /// asked for but taken from SaleMoney.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            //创建查询窗口
            Km_UnionRetMemoBankForm_new x = new Km_UnionRetMemoBankForm_new(_auo_param, "原始交易流水号_6/");
            x.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the lookup dialog ends the call with -1 before anything is sent.
            if (x.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string _str_orgserno = x.OrgSerialNo;

            //参数赋值
            string _str_in1;
            string _str_cashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string _str_operno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);
            // SaleMoney must parse as a number. For example, "10" becomes 1000 and then
            // "000000001000".
            int _aon_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string _str_money = _aon_money.ToString("000000000000");

            // Same layout as the cancellation request, with code 12 in front and the serial
            // inserted where the 6-character field sits.
            _str_in1 = "12" + _str_money + _str_orgserno + _str_cashno + _str_operno + new string(' ',15) + new string(' ', 6) + new string(' ', 8) + "H" + _str_orderno + new string(' ', 37) + new string(' ', 104);
            _str_in1 = _str_in1 + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            _str_in1 = _str_in1 + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                // On success, the receipt file must exist before PrintFile is set and 1 is
                // returned.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    string _str_printfile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(_str_printfile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + _str_printfile + "不存在!", null);
                        _auo_param.msg = "打印文件" + _str_printfile + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = _str_printfile;
                    _auo_param.msg = "重打印成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// First lets the operator choose between cancellation, which is handed over whole to
        /// UnionPay_Recall, and a refund. For a refund, the program code and the extra
        /// original-transaction fields depend on the wallet option picked when MobilePay is 2 or
        /// more.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            //请求是否撤销交易
            Km_UnionRetTypeSelect _form_type = new Km_UnionRetTypeSelect();
            _form_type.ShowDialog();
            // An empty choice cancels the call before anything else is asked.
            if (_form_type.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (_form_type.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            //查询聚合支付类型
            string _str_pay_type = "";
            string _str_ret_8 = "";
            string _str_ret_1 = "";
            string _str_ret_2 = "";
            string _str_ret_3 = "";
            string _str_ret_4 = "";
            // _str_prg and _str_44D start with the card refund values 09 and H, and the wallet
            // branches overwrite them.
            string _str_prg = "09";   //程序步骤
            string _str_44D = "H";    //4.4域标识
            // MobilePay must be an integer string, and int.Parse throws otherwise, outside the try
            // block. Below 2, no wallet dialog is shown and the card refund branch runs.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway _form_pay_type = new Km_UnionPayway(_auo_param);
                _form_pay_type.ShowDialog();
                _str_pay_type = _form_pay_type.Returns;
            }

            //支付宝赋参
            if (_str_pay_type == "微信支付宝(F2)")
            {
                _auo_param.RetType = "退货";
                // The prompt string names five fields with their widths. OrgParam1 to OrgParam5 go
                // in that order to _str_ret_1 (15), _str_ret_8 (8), _str_ret_2 (6), _str_ret_3
                // (15) and _str_ret_4 (6), matching the widths they are padded to below.
                Km_UnionRetMemoBankForm_x4 x = new Km_UnionRetMemoBankForm_x4(_auo_param, "原交易参考号_15/原交易日期_8/原交易流水号_6/原终端号_15/原交易批次号_6/");
                x.ShowDialog();
                _auo_param.RetType = "";
                if (x.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                _str_ret_1 = x.OrgParam1;
                _str_ret_8 = x.OrgParam2;
                _str_ret_2 = x.OrgParam3;
                _str_ret_3 = x.OrgParam4;
                _str_ret_4 = x.OrgParam5;
                _str_prg = "43";
            }
            else if (_str_pay_type == "龙支付(F3)")
            {
                // This branch asks for nothing. Every original-transaction field stays empty and
                // is sent as spaces; only code 47 and flag U differ from a card refund.
                _str_44D = "U";
                _str_prg = "47";
            }
            else    //正常退货交易
            {
                //创建查询窗口
                _auo_param.RetType = "退货";
                // The prompt string names two fields, of 15 and 8 characters.
                Km_UnionRetMemoBankForm_new x = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_15/原交易日期_8/");
                x.ShowDialog();
                _auo_param.RetType = "";
                if (x.Returns == "")
                {
                    // Unlike the other cancel paths, this one shows a message box and leaves msg
                    // unchanged.
                    MessageBox.Show("提示:取消银联撤消交易操作", "提示");
                    return -1;
                }
                // The two dialog values are right-aligned to the 15 and 8 characters named in the
                // prompt string.
                _str_ret_1 = (new string(' ', 15) + x.OrgSerialNo).Substring((new string(' ', 15) + x.OrgSerialNo).Length - 15, 15);
                _str_ret_8 = (new string(' ', 8) + x.OrgAuthId).Substring((new string(' ', 8) + x.OrgAuthId).Length - 8, 8);
                _str_prg = "09";
            }

            //参数赋值
            string _str_in1;
            string _str_cashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string _str_operno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);
            int _aon_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string _str_money = _aon_money.ToString("000000000000");

            // Padding a second time leaves values that are already the right width unchanged and
            // turns empty ones into spaces. For example, an empty _str_ret_2 becomes six spaces,
            // which is what the F3 and card branches send in that slot.
            _str_ret_1 = (new string(' ', 15) + _str_ret_1).Substring((new string(' ', 15) + _str_ret_1).Length - 15, 15);
            _str_ret_8 = (new string(' ', 8) + _str_ret_8).Substring((new string(' ', 8) + _str_ret_8).Length - 8, 8);
            _str_ret_2 = (new string(' ', 6) + _str_ret_2).Substring((new string(' ', 6) + _str_ret_2).Length - 6, 6);
            _str_ret_3 = (new string(' ', 15) + _str_ret_3).Substring((new string(' ', 15) + _str_ret_3).Length - 15, 15);
            _str_ret_4 = (new string(' ', 6) + _str_ret_4).Substring((new string(' ', 6) + _str_ret_4).Length - 6, 6);

            // Compared with the common layout, _str_ret_2 fills the 6-char slot after the amount
            // and _str_ret_1 the first 15-char slot. _str_ret_8 fills the 8-char slot, _str_ret_3
            // the 15-char slot after the 2-char field, and _str_ret_4 the first of the final
            // 6-char fields.
            _str_in1 = _str_prg + _str_money + _str_ret_2 + _str_cashno + _str_operno + _str_ret_1 + new string(' ', 6) + _str_ret_8 + _str_44D + _str_orderno + new string(' ', 37) + new string(' ', 104);
            _str_in1 = _str_in1 + new string(' ', 2) + _str_ret_3 + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            _str_in1 = _str_in1 + _str_ret_4 + new string(' ', 6) + new string(' ', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                // The same "000000" test and receipt file check as the other printing operations
                // decide the result.
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    string _str_printfile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(_str_printfile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + _str_printfile + "不存在!", null);
                        _auo_param.msg = "打印文件" + _str_printfile + "不存在!";
                        return -1;
                    }
                    auo_param.PrintFile = _str_printfile;
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// Sends a purchase for SaleMoney with code 01 for cards or 41 for the F2 wallet option.
        /// For the F3 option it first asks for extra text and sends code 46 with flag U.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            string _str_in1;
            //参数赋值
            string _str_cashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string _str_operno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);
            int _aon_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string _str_money = _aon_money.ToString("000000000000");

            //支付类型
            string _str_pay_type = "";
            string _str_prg = "01";
            string _str_ret_44D = "";
            string _str_44D = "H";
            // The same integer parse of MobilePay as in the refund path applies, and it is also
            // outside the try block.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway _form_pay_type = new Km_UnionPayway(_auo_param);
                _form_pay_type.ShowDialog();
                _str_pay_type = _form_pay_type.Returns;
            }
            if (_str_pay_type == "微信支付宝(F2)")
            {
                _str_prg = "41";
            }
            else if (_str_pay_type == "龙支付(F3)")
            {
                Km_UnionPaywayInfo x = new Km_UnionPaywayInfo("L");
                x.ShowDialog();
                // The text entered here becomes the 37-character field that follows the order
                // number; an empty entry cancels the sale.
                _str_ret_44D = x.Returns;
                if (_str_ret_44D == "")
                {
                    _auo_param.msg = "取消龙支付消费操作";
                    return -1;
                }
                _str_prg = "46";
                _str_44D = "U";
            }

            // Right-aligned in 37 characters. For cards and F2 the value is empty, so the field is
            // 37 spaces.
            _str_ret_44D = (new string(' ', 37) + _str_ret_44D).Substring((new string(' ', 37) + _str_ret_44D).Length - 37, 37);

            // Unlike the other requests, the unused fields here are filled with '0' characters
            // rather than spaces. The 37-character field still carries spaces when it is empty.
            _str_in1 = _str_prg + _str_money + new string('0', 6) + _str_cashno + _str_operno + new string('0', 15) + new string('0', 6) + new string('0', 8) + _str_44D + _str_orderno + _str_ret_44D + new string('0', 104);
            _str_in1 = _str_in1 + new string('0', 2) + new string('0', 15) + new string('0', 6) + new string('0', 3) + new string('0', 20) + new string('0', 30) + new string('0', 15);
            _str_in1 = _str_in1 + new string('0', 6) + new string('0', 6) + new string('0', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    string _str_printfile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(_str_printfile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + _str_printfile + "不存在!", null);
                        _auo_param.msg = "打印文件" + _str_printfile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = _str_printfile;
                    _auo_param.msg = "消费成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// Sends code 14 with SaleMoney as the amount and the padded cashier and operator numbers.
        /// Like the other printing operations, success also requires the receipt file.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            //参数赋值
            string _str_in1;
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);
            string _str_cashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string _str_operno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            // As elsewhere, SaleMoney that does not parse as a number throws outside the try
            // block.
            int _aon_money = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string _str_money = _aon_money.ToString("000000000000");

            // No original serial is needed, so the 6-character serial slot is sent as spaces.
            _str_in1 = "14" + _str_money + new string(' ',6) + _str_cashno + _str_operno + new string(' ',15) + new string(' ', 6) + new string(' ', 8) + "H" + _str_orderno + new string(' ', 37) + new string(' ', 104);
            _str_in1 = _str_in1 + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            _str_in1 = _str_in1 + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    string _str_printfile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(_str_printfile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + _str_printfile + "不存在!", null);
                        _auo_param.msg = "打印文件" + _str_printfile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = _str_printfile;
                    _auo_param.msg = "结算成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// Code 35 with an all-zero amount and serial. No receipt file is checked, so a "000000"
        /// response returns 1 directly.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }
            //参数赋值
            string _str_in1;
            string _str_cashno = (new string(' ', 10) + _auo_param.CashNo).Substring((new string(' ', 10) + _auo_param.CashNo).Length - 10, 10);
            string _str_operno = (new string(' ', 10) + _auo_param.OperNo).Substring((new string(' ', 10) + _auo_param.OperNo).Length - 10, 10);
            string _str_orderno = NewPayOrderNo(0) + new string(' ', 46);

            // The amount is written as a literal 12 zeros, so SaleMoney plays no part in sign-in.
            _str_in1 = "35" + "000000000000" + new string('0', 6) + _str_cashno + _str_operno + new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" + _str_orderno + new string(' ', 37) + new string(' ', 104);
            _str_in1 = _str_in1 + new string(' ', 2) + new string(' ', 15) + new string(' ', 6) + new string(' ', 3) + new string(' ', 20) + new string(' ', 30) + new string(' ', 15);
            _str_in1 = _str_in1 + new string(' ', 6) + new string(' ', 6) + new string(' ', 12);

            //输出字符串，最长处理369字节
            StringBuilder outstr = new StringBuilder(369);
            try
            {
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "手工签到成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "手工签到失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                string x;
                x = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x, null);
                _auo_param.msg = "提示:" + x;
                return -1;
            }
        }

        /// <summary>
        /// Queries a transaction with code 15 for cards. For the F2 option it first asks for an
        /// order number and an amount and sends code 68. For the F3 option it asks for an amount
        /// and sends code 48 with flag U and " 3" in the 2-character field.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            //参数赋值
            _auo_param = auo_param;
            //检查动态库文件是否存在
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            //参数赋值
            string _str_in1;

            //查询聚合支付类型
            string _str_paytype = "";
            string _str_progcod = "15";
            string _str_44D = "H";
            // Card queries send the zero amount. The wallet branches replace it with the is_money
            // text, such as "12.34", which is converted to 12-digit fen before the request is
            // built.
            string _str_money = "000000000000";
            // Both start empty, so a card query sends 104 spaces and two spaces in these fields.
            string _str_orderno = "";
            string _str_44A = "";
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway _form_pay_type = new Km_UnionPayway(_auo_param);
                _form_pay_type.ShowDialog();
                _str_paytype = _form_pay_type.Returns;
            }
            //支付宝输入单号和金额
            if (_str_paytype == "微信支付宝(F2)")
            {
                // The same information dialog as the F3 sale is used here, and the entered text is
                // taken as the order number.
                Km_UnionPaywayInfo x = new Km_UnionPaywayInfo("L");
                x.ShowDialog();
                _str_orderno = x.Returns;
                if (_str_orderno == "")
                {
                    _auo_param.msg = "取消支付宝消费操作";
                    return -1;
                }
                _str_progcod = "68";
                //金额框函数
                Km_UnionMoneyForm _form_money = new Km_UnionMoneyForm(this);
                _form_money.ShowDialog();
                // The amount comes from the inherited is_money field; an empty value cancels the
                // query.
                _str_money = is_money;
                if (_str_money == "")
                {
                    _auo_param.msg = "取消银联卡退货操作!";
                    return -1;
                }
            }
            else if (_str_paytype == "龙支付(F3)")
            {
                _str_progcod = "48";
                _str_44D = "U";
                _str_44A = "3";
                //金额框函数
                Km_UnionMoneyForm _form_money = new Km_UnionMoneyForm(this);
                _form_money.ShowDialog();
                _str_money = is_money;
                if (_str_money == "")
                {
                    _auo_param.msg = "取消银联卡退货操作!";
                    return -1;
                }
            }

            //参数赋值
            _str_money = Convert.ToInt32(Convert.ToDouble(_str_money) * 100).ToString("000000000000");
            string _str_orderno1 = NewPayOrderNo(0) + new string(' ', 46);
            // The entered order number is right-aligned in the 104-character field, and a longer
            // entry keeps only its last 104 characters.
            _str_orderno = (new string(' ', 104) + _str_orderno).Substring((new string(' ', 104) + _str_orderno).Length - 104, 104);
            // "3" becomes " 3"; for cards and F2 this field is two spaces.
            _str_44A = (new string(' ', 2) + _str_44A).Substring((new string(' ', 2) + _str_44A).Length - 2, 2);

            // Cashier and operator slots are sent as zeros rather than taken from the parameter,
            // and unused fields are '0'-filled as in the sale request.
            _str_in1 = _str_progcod + _str_money + new string('0', 6) + new string('0', 10) + new string('0', 10);
            _str_in1 = _str_in1 + new string('0', 15) + new string('0', 6) + new string('0', 8) + _str_44D + _str_orderno1 + new string('0', 37) + _str_orderno;
            _str_in1 = _str_in1 + _str_44A + new string('0', 15) + new string('0', 6) + new string('0', 3) + new string('0', 20) + new string('0', 30) + new string('0', 15);
            _str_in1 = _str_in1 + new string('0', 6) + new string('0', 6) + new string('0', 12);

            //输出字符串，最长处理273字节
            StringBuilder outstr = new StringBuilder(273);
            try
            {
                // The output buffer for this call is built with capacity 273 instead of 369, but
                // the same six-character response test follows.
                long _int_return = CardTrans(_str_in1, outstr);
                Km_Log.WriteLog("UnionPay", _int_return + "**" + _str_in1 + "**" + outstr, null);
                if (outstr.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "查询交易成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查询交易失败!";
                    return -1;
                }
            }
            catch (Exception e)
            {
                // The query does not produce a receipt, so both success and failure leave
                // PrintFile untouched.
                string x2 = "UnionPay_Search_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }
    }
}

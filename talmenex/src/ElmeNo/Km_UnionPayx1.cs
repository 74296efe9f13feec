/*
 * Drives a bank card terminal through the native CardTrans entry point of sldll.dll, with one
 * override each for balance, void, reprint, reprint of a chosen slip, refund, sale, settlement and
 * sign-in. Each method first stores the caller's parameter object in _auo_param and checks that
 * sldll.dll exists. It then builds one fixed-width request string, passes it with a 512-capacity
 * StringBuilder to CardTrans, logs the exchange, and judges the outcome by the first six
 * characters of the reply. Results go back as 1 or -1, with user text in msg and, on most
 * successes, a receipt path in PrintFile. UnionPay_Return and UnionPay_Sale can hand the same
 * object to UnionPay_Recall, which runs its own dialogs.
 */
using System;
using talmenex.Km_UnionPayAll;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace talmenex.ElmeNo
{
    /// <summary>
    /// Every request concatenates the same fields in the same order: type 2, amount 12, a
    /// 6-character field, cashier 10, operator 10, original voucher 15, original auth 6, original
    /// date 8, purpose 1, then track fields of 76, 37 and 104. That gives
    /// 2+12+6+10+10+15+6+8+1+76+37+104 = 287 characters. A field of the wrong width shifts
    /// everything after it, so each value is padded or cut to its width before joining.
    /// </summary>
    public class Km_UnionPayx1:Km_UnionPayClass
    {
        /// <summary>
        /// Static label made of a display part, a "*", then this class's name; nothing in this
        /// class reads it.
        /// </summary>
        public static String UnionType = "X1:示例商贸(某地)*Km_UnionPayx1";
        /// <summary>
        /// Parameter object of the current call; each public method assigns it first and reports
        /// back only through it (msg, PrintFile, RetType), so results reach the caller through the
        /// object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 刷卡
        /// </summary>
        /// <param name="instr">输入参数</param>
        /// <param name="outstr">输出参数</param>
        /// <returns>
        /// 刷卡指令分成三个过程完成：
        /// 1.调用CardTrans函数,将步骤3返回的输入参数传入.
        /// 2.驱动刷卡模块，从输入参数中获取相应的交易类型，进行刷卡,
        /// 通过输出参数返回刷卡的响应码outstrOutStr。
        /// 判断outstrOutStr是否成功，如果成功转入步骤3，如果不成功转入步骤4。
        /// 3.输出完整的刷卡交易报文(宏定义：81，打印字串，打印后该宏自动消除)。转入步骤1。
        /// 4.CardTrans返回0。
        /// </returns> 
        [DllImport("sldll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "CardTrans")]

        public static extern int CardTrans(string instr, StringBuilder outstr);

        /// <summary>
        /// Balance inquiry, type "03": every field except type and purpose is filled with '0', so
        /// no cashier or operator number is sent. Unlike the other operations it also requires
        /// CardTrans to return 0, and on success it sets no PrintFile and looks for no receipt.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // Relative path, resolved against the process's current directory, the same base
            // receipt.txt is looked up under later; a missing library returns -1 before any field
            // is built or any dialog opens.
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }   

            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "03";
            //交易金额 12 12
            string amount = "000000000000";
            //商户号 6
            string mercID = string.Concat(new String('0', 6));
            //收银机号 10
            string couterID = new String('0', 10);
            //操作员号 10
            string operID = new String('0', 10);
            //原交易凭证号 15
            string oldpzID = new String('0', 15);
            //原交易认证码 6
            string oldAuth = new String('0', 6);
            //原交易日期 8
            string oldDate = new String('0', 8);
            //交易用途 1
            string tradeType = "H";
            //第一磁道密文明文信息 76
            string track1 = new String('0', 76);
            //第二磁道密文明文信息 37
            string track2 = new String('0', 37);
            //第三磁道密文明文信息 104
            string track3 = new String('0', 104);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + mercID + couterID + operID +
                                oldpzID + oldAuth + oldDate + tradeType +
                                track1 + track2 + track3;

            // Output buffer for CardTrans; the marshaler gives the native side room for the
            // 512-character capacity and copies its text back into sb when the call returns.
            StringBuilder sb = new StringBuilder(512);
            

            // Declared long although CardTrans returns int; the value widens unchanged and is only
            // logged and compared with 0.
            long ret;
            try
            {
                // Any exception from the native call, the log write or the Substring below lands
                // in the catch, which writes it to the log and msg and returns -1.
                ret = CardTrans(inpara,  sb);
                //返回数据记录
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                // A non-zero return is reported as a card transaction failure without looking at
                // sb at all.
                if (ret == 0)
                {
                    // "000000" is the only prefix treated as success; a reply shorter than six
                    // characters makes Substring throw ArgumentOutOfRangeException, which the
                    // catch turns into -1.
                    if (sb.ToString().Substring(0, 6) == "000000")
                    {
                        _auo_param.msg = "查余成功!";
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "查余失败!";
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                // The exception text is written to the log and also shown to the user, prefixed,
                // through msg.
                string s = "UnionPay_Balance 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }

        }
        /// <summary>
        /// Void flow, type "02": two modal dialogs collect the original transaction's serial number
        /// and the amount before anything is sent. RetType carries the void label only while the
        /// first dialog, which receives the same parameter object, is open, and it is cleared
        /// whether or not the user cancels. An empty Returns from that form, or an empty is_money
        /// after the second, ends with -1 and no CardTrans call.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Filled from is_money after Km_UnionMoneyForm closes; an empty string counts as
            // cancel.
            string sale_money = "";
            //调用银行刷卡控件

            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm f1 = new Km_UnionRetMemoBankForm(_auo_param);
            f1.ShowDialog();
            _auo_param.RetType = "";
            if (f1.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // This form is given this instance rather than the parameter object, and the amount is
            // read afterwards from this.is_money.
            Km_UnionMoneyForm f2 = new Km_UnionMoneyForm(this);
            f2.ShowDialog();
            sale_money = this.is_money;
            if (sale_money == "")
            {
                _auo_param.msg = "取消银联卡撤销操作!";
                return -1;
            }

            string org_serial_no = "";
            org_serial_no = f1.OrgSerialNo;

            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "02";
            //交易金额 12 12
            int Tmoney = Convert.ToInt32(Convert.ToDouble(sale_money) * 100);
            string amount = Tmoney.ToString("000000000000");
            string couterID = "";
            string operID = "";
            //收银机号 10
            couterID = new String(' ', 10) + _auo_param.CashNo;
            // Right-aligns to exactly 10 characters: spaces are prepended and the last 10 kept, so
            // "12" becomes eight spaces then "12", a 12-character value loses its first two
            // characters, and a null CashNo yields ten spaces.
            couterID = couterID.Substring(couterID.Length - 10, 10);
            //操作员号 10
            operID = new String(' ', 10) + _auo_param.OperNo;
            // The operator number is aligned the same way. The request then puts the original
            // serial number, right-aligned to 6, into the third field, and fills every later field
            // with spaces except the purpose "H".
            operID = operID.Substring(operID.Length - 10, 10);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + (new string(' ', 6) + org_serial_no).Substring((new string(' ', 6) + org_serial_no).Length - 6, 6) + couterID + operID +
                                new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" +
                                new string(' ', 76) + new string(' ', 37) + new string(' ', 104);

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                // Here the return value of CardTrans is only logged, not tested; the reply prefix
                // alone decides the outcome.
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    // The receipt path is built under the current directory's bank folder; even
                    // with an approved reply, a missing file gives -1 with the path in msg.
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    // The caller gets the receipt path through PrintFile, which is assigned only
                    // after both the reply check and the file check pass.
                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "撤销成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤消交易失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                string s = "UnionPay_Recall 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }

        }
        /// <summary>
        /// Reprint, type "12", with no dialog: the amount comes from SaleMoney, the 6-character
        /// field is "000000", and the original voucher, auth and date fields are spaces.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "12";
            //交易金额 12 12
            int Tmoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Convert.ToInt32 rounds rather than truncates. If SaleMoney times 100 lands just
            // below a whole number, as 8.99 can in floating point, the result is still 899 and the
            // field is "000000000899". An overflow here happens before the try block.
            string amount = Tmoney.ToString("000000000000");

            //商户号 6
            string mercID = "000000";
            //收银机号 10
            string couterID = new String(' ', 10) + _auo_param.CashNo;
            // Same right-align to 10 as every other cashier field.
            couterID = couterID.Substring(couterID.Length - 10, 10);

            //操作员号 10
            string operID = new String(' ', 10) + _auo_param.OperNo;
            operID = operID.Substring(operID.Length - 10, 10);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + mercID + couterID + operID +
                                new string(' ', 15) + new string(' ', 6) + new string(' ', 8) + "H" +
                                new string(' ', 76) + new string(' ', 37) + new string(' ', 104);

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "重打印成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                string s = "UnionPay_Reprint 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }
        }

        /// <summary>
        /// Reprint of a slip the user picks, type "12" with a zero amount. The memo dialog, opened
        /// with RetType set to the reprint label, supplies OrgSerialNo for the original voucher
        /// field and OrgReferNo for the 6-character field. An empty Returns cancels with -1.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            ////////////////////////////////////////////////////////控制区
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm f1 = new Km_UnionRetMemoBankForm(_auo_param);
            f1.ShowDialog();
            _auo_param.RetType = "";
            if (f1.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            //原交易凭证号 15
            string org_zcode = f1.OrgSerialNo;
            // Right-aligns to 15: "123456" becomes nine spaces then "123456", a longer value keeps
            // only its last 15 characters, and null gives fifteen spaces.
            org_zcode = (new String(' ', 15) + org_zcode).Substring((new String(' ', 15) + org_zcode).Length - 15, 15); ;

            //交易类型 3 2
            string type = "12";
            //交易金额 12 12
            string amount = "000000000000";
            
            //商户号 6
            string mercID = f1.OrgReferNo;
            //收银机号 10
            string couterID = new String(' ', 10) + _auo_param.CashNo;
            // OrgReferNo goes into the request unpadded. It has to be exactly 6 characters, or
            // every later field shifts and the request is no longer 287 characters long.
            couterID = couterID.Substring(couterID.Length - 10, 10);

            //操作员号 10
            string operID = new String(' ', 10) + _auo_param.OperNo;
            operID = operID.Substring(operID.Length - 10, 10);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + mercID + couterID + operID +
                                org_zcode + new string(' ', 6) + new string(' ', 8) + "H" +
                                new string(' ', 76) + new string(' ', 37) + new string(' ', 104);

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "重打印成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                string s = "UnionPay_Reprint_Anyone 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }
        }
        /// <summary>
        /// Refund entry point. A selection dialog comes first; if it returns the void label "撤消交易",
        /// the same object goes to UnionPay_Recall and that result is returned. Otherwise the memo
        /// dialog collects the original serial number and auth id, and a type "09" request is sent
        /// for the amount already in SaleMoney, with no amount dialog.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            Km_UnionRetTypeSelect f3 = new Km_UnionRetTypeSelect();
            f3.ShowDialog();
            // An empty result counts as cancel; RetType is not touched on this path.
            if (f3.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // Exact string comparison; any other non-empty result takes the refund path below.
            if (f3.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            ////////////////////////////////////////////////////////控制区
            _auo_param.RetType = "退货交易";
            
            Km_UnionRetMemoBankForm f1 = new Km_UnionRetMemoBankForm(_auo_param);
            f1.ShowDialog();
            _auo_param.RetType = "";
            if (f1.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }

            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "09";
            //交易金额 12 12
            string amount = "";
            // SaleMoney times 100 is rounded to an int and zero-padded to 12 digits, outside the
            // try block.
            int Tmoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = Tmoney.ToString("000000000000");
            //商户号 6
            string mercID = new String(' ', 6);
            //收银机号 10
            string couterID = new String(' ', 10) + _auo_param.CashNo;
            couterID = couterID.Substring(couterID.Length - 10, 10);
            string operID = new String(' ', 10) + _auo_param.OperNo;
            // After the cashier and operator fields, OrgSerialNo is right-aligned to 15 and
            // OrgAuthId to 6 by the same prepend-and-take-last method. The date and all three
            // track fields are left as spaces.
            operID = operID.Substring(operID.Length - 10, 10);

            //原交易凭证号 15
            string oldpzID = (new string(' ', 15) + f1.OrgSerialNo).Substring((new string(' ', 15) + f1.OrgSerialNo).Length - 15, 15); ;
            //原交易认证码 6
            string oldAuth = (new string(' ', 6) + f1.OrgAuthId).Substring((new string(' ', 6) + f1.OrgAuthId).Length - 6, 6); ;

            //交易用途 1
            string tradeType = "H";

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + mercID + couterID + operID +
                                oldpzID + oldAuth + new string(' ', 8) + tradeType +
                                new string(' ', 76) + new string(' ', 37) + new string(' ', 104);

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString()+"**"+inpara+"**"+sb, null);
                // As in the other non-balance operations, only the reply prefix is checked, not
                // the CardTrans return value.
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                string s = "UnionPay_Return 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }
        }
        /// <summary>
        /// Sale, type "01": amount from SaleMoney, cashier and operator right-aligned to 10, and
        /// zeros in the 6-character, voucher, auth, date and all three track fields.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // A SellWay of exactly "B" sends control into the void flow with its dialogs instead
            // of a sale; the library check then runs a second time inside UnionPay_Recall.
            if (auo_param.SellWay == "B")
            {
                return UnionPay_Recall(auo_param);
            }
            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "01";
            //交易金额 12 12
            string amount = "";
            // Same scaling as elsewhere: 25 becomes 2500 and "000000002500", and rounding or
            // overflow happens before the try block.
            int Tmoney = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = Tmoney.ToString("000000000000");

            //商户号 6
            string mercID = new String('0', 6);
            //收银机号 10
            string couterID = new String(' ', 10) + _auo_param.CashNo;
            couterID = couterID.Substring(couterID.Length - 10, 10);
            string operID = new String(' ', 10) + _auo_param.OperNo;
            operID = operID.Substring(operID.Length - 10, 10);
            
            //原交易凭证号 15
            string oldpzID = new String('0', 15);
            //原交易认证码 6
            string oldAuth = new String('0', 6);
            //原交易日期 8
            string oldDate = new String('0', 8);
            //交易用途 1
            string tradeType = "H";
            //第一磁道密文明文信息 76
            string track1 = new String('0', 76);
            //第二磁道密文明文信息 37
            string track2 = new String('0', 37);
            //第三磁道密文明文信息 104
            string track3 = new String('0', 104);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + mercID + couterID + operID +
                                oldpzID + oldAuth + oldDate + tradeType +
                                track1 + track2 + track3;

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                // Success needs both the "000000" prefix and an existing receipt.txt; either
                // failing leaves PrintFile unset.
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "消费成功!";                    
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                string s = "UnionPay_Sale 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }

        }

        /// <summary>
        /// Settlement, type "14": zero amount plus cashier and operator numbers. The 6-character,
        /// voucher, auth, date, second and third track fields are spaces, while the first track
        /// field is 76 zeros.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "14";
            //商户号 6
            string mercID = new String(' ', 6);
            //收银机号 10
            string couterID = new String(' ', 10) + _auo_param.CashNo;
            couterID = couterID.Substring(couterID.Length - 10, 10);
            string operID = new String(' ', 10) + _auo_param.OperNo;
            // Operator number right-aligned to 10 like the cashier number above it.
            operID = operID.Substring(operID.Length - 10, 10);
            //原交易认证码 6
            string oldAuth = new String(' ', 6);
            //原交易日期 8
            string oldDate = new String(' ', 8);
            //交易用途 1
            string tradeType = "H";
            //第一磁道密文明文信息 76
            string track1 = new String('0', 76);
            //第二磁道密文明文信息 37
            string track2 = new String(' ', 37);
            //第三磁道密文明文信息 104
            string track3 = new String(' ', 104);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + "000000000000" + mercID + couterID + operID +
                                new String(' ', 15) + oldAuth + oldDate + tradeType +
                                track1 + track2 + track3;

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                // A success message is paired with PrintFile pointing at receipt.txt, the same
                // file every other printing operation uses.
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "结算成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                string s = "UnionPay_Settle 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }

        }
        /// <summary>
        /// Sign-in, type "35": no cashier, operator or original-transaction data is sent. Only the
        /// zero amount, the purpose "H" and a first track field of 76 zeros are not spaces.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists("sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            ////////////////////////////////////////////////////////控制区
            //交易类型 3 2
            string type = "35";
            //交易金额 12 12
            string amount = "000000000000";
            //商户号 6
            string mercID = new String(' ', 6);
            //收银机号 10
            string couterID = new String(' ', 10);
            //操作员号 10
            string operID = new String(' ', 10);
            //原交易凭证号 15
            string oldpzID = new String(' ', 15);
            //原交易认证码 6
            string oldAuth = new String(' ', 6);
            //原交易日期 8
            string oldDate = new String(' ', 8);
            //交易用途 1
            string tradeType = "H";
            //第一磁道密文明文信息 76
            string track1 = new String('0', 76);
            //第二磁道密文明文信息 37
            string track2 = new String(' ', 37);
            //第三磁道密文明文信息 104
            string track3 = new String(' ', 104);

            ////////////////////////////////////////////////////////控制区
            string inpara = type + amount + mercID + couterID + operID +
                                oldpzID + oldAuth + oldDate + tradeType +
                                track1 + track2 + track3;

            StringBuilder sb = new StringBuilder(512);
            

            long ret;

            try
            {
                ret = CardTrans(inpara, sb);
                Km_Log.WriteLog("UnionPay", ret.ToString() + "**" + inpara + "**" + sb, null);
                // Same two-stage success rule as the other operations: the reply must start with
                // "000000" and receipt.txt must exist before 1 is returned.
                if (sb.ToString().Substring(0, 6) == "000000")
                {
                    string filename = Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(filename))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + filename + "不存在!", null);
                        _auo_param.msg = "打印文件" + filename + "不存在!";
                        return -1;
                    }

                    _auo_param.PrintFile = filename;
                    _auo_param.msg = "签到成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "签到失败!";
                    return -1;
                }
            }
            catch (System.Exception exp)
            {
                // Like every method here, this one never lets an exception from inside the try
                // block escape; the caller sees -1 and the message in msg.
                string s = "UnionPay_Signin 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", s, null);
                _auo_param.msg = "提示:" + s;
                return -1;
            }

        }
    }
}

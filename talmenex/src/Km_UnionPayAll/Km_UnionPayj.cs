/*
 * Runs bank card operations through one native function, bankall, from a library in a fixed
 * folder: sale, balance query, void, refund, receipt reprint, settlement and sign-in. Each
 * override first checks that the folder and the library exist. It then builds a fixed-width text
 * request from the cashier number, operator number, a two-digit operation code and an amount in
 * cents, and passes it with a 124-character output buffer. It reads the reply by fixed character
 * positions and writes the results into the caller's parameter object. Void, refund and reprint
 * first ask the user for the original transaction through a dialog, and void and refund also ask
 * for an amount. Every override returns 1 on success and -1 on failure or cancel, with the reason
 * left in msg.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every override follows the same order: store the parameter, check the folder and library,
    /// optionally collect input through dialogs, call bankall, then parse the reply. A message box
    /// appears only when PayStrParm.Debug is exactly "YES", while msg is always set, so callers
    /// should rely on msg and the return code rather than on any dialog.
    /// </summary>
    public class Km_UnionPayj : Km_UnionPayClass
    {
        /// <summary>
        /// The text after '*' matches this class's name, and the part before it is a letter code
        /// with a display label.
        /// </summary>
        public static string UnionType = "J:银联商务(湖南)*Km_UnionPayj";

        /// <summary>
        /// Each public method assigns this field first and writes its results through it, so the
        /// caller sees CardNo, SaleMoney, msg and PrintFile on the same object it passed in. Each
        /// call replaces the reference held here.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// The library is bound by absolute path with ANSI strings and stdcall, so both
        /// StringBuilders are marshalled as ANSI text buffers. P/Invoke loads the library only on
        /// the first call, which is why the File.Exists checks can report a missing library before
        /// any load is attempted.
        /// </summary>
        [DllImport("C:\\gmc\\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int bankall(StringBuilder inputData, StringBuilder outputData);

        //余额查询
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            String MID;
            String Paths = "c:\\gmc";

            _auo_param = auo_param;
            // The folder is checked before the library so the user gets the more basic message
            // first. Both checks return before any request is built.
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // A balance query carries no amount, so the 12-digit amount field is all zeros.
            MID = "000000000000";
            // The request layout is: cashier number padded to 8, operator number padded to 8,
            // operation code "03", a 12-digit amount, then an 8-character, a 12-character and a
            // 6-character field (all blank here), and finally "000", for 59 characters in all.
            // CashNo and OperNo must be at most 8 characters. A longer value makes the padding
            // count negative, and new string then throws outside the try block, so the exception
            // reaches the caller instead of being turned into msg.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo+new string(' ',8-_auo_param.CashNo.Length)+_auo_param.OperNo+new string(' ',8-_auo_param.OperNo.Length)+"03"+MID+new string(' ',8)+new string(' ',12)+new string(' ',6)+"000");
            // The capacity of 124 sets how much reply text the native call can return. The parsing
            // below reads only up to position 87.
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                // The integer returned by bankall is ignored. Success is decided solely from the
                // first two characters of the reply text.
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回：" + outputData.ToString());
                // A reply code of "00" means success. Any other code is a failure, and its text is
                // taken from characters 48 to 87.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("查余失败!" + outputData.ToString().Substring(48,40));
                    // If the reply is shorter than 88 characters, this Substring throws and the
                    // catch block produces the message instead.
                    _auo_param.msg = "查余失败!" + outputData.ToString().Substring(48,40);
                    return -1;
                }
                else
                {
                    // The card number occupies the 20 characters starting at position 6, including
                    // any padding the library writes.
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    // The amount is 12 digits in cents, so "000000012345" becomes 12345 / 100 =
                    // 123.45. Non-numeric text here throws and is handled by the catch.
                    _auo_param.SaleMoney =Convert.ToDouble(outputData.ToString().Substring(36, 12))/100;
                    Km_Log.WriteLog("UnionPay", "查余成功!");
                    _auo_param.msg = "查余成功!";
                    return 1;
                }
            }
            catch (Exception Err)
            {
                // This catch handles only failures after the request is built: the native call,
                // short replies, and number parsing. A missing entry point in the library would
                // also land here.
                String retstr = "UnionPay_Balance 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            // This line is reached only when the catch ran, so msg already holds the exception
            // text.
            return -1;
        }
        //撤销
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            String MID;
            String Paths = "c:\\gmc";
            String OrgRefeNo;
            String is_money;
            _auo_param = auo_param;
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // RetType is set only while the dialog is open so that the form can tell which
            // operation it serves. It is cleared right afterward so later calls do not inherit it.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankFormResp = new Km_UnionRetMemoBankForm(_auo_param);
            Km_UnionRetMemoBankFormResp.ShowDialog();
            _auo_param.RetType = "" ;
            // An empty Returns is treated as the user cancelling, and the method stops before any
            // amount prompt or native call.
            if (Km_UnionRetMemoBankFormResp.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("提示:取消银联撤消交易操作", "提示");
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            OrgRefeNo = Km_UnionRetMemoBankFormResp.OrgReferNo;
            // The money form receives this instance, and the amount is read back from
            // this.is_money after the dialog closes. An empty string counts as cancel.
            Km_UnionMoneyForm Km_UnionMoneyFormResp = new Km_UnionMoneyForm(this);
            Km_UnionMoneyFormResp.ShowDialog();
            is_money = this.is_money;
            if (is_money == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("取消银联卡撤消交易操作!", "提示");
                _auo_param.msg = "取消银联卡撤消交易操作!";
                return -1;
            }
            // The typed amount is parsed with the current culture and converted to cents.
            // Convert.ToInt32 rounds to the nearest integer, so "12.34" gives 1233.9999… and then
            // 1234, which formats as "000000001234". Non-numeric text throws before the try block
            // and reaches the caller.
            MID = Convert.ToInt32(Convert.ToDouble(is_money)*100).ToString("000000000000");
            // Code "01" is sent with the original reference placed in the trailing 6-character
            // field and padded with spaces. A reference longer than 6 characters makes the padding
            // count negative and throws before the try block.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo+new string(' ',8-_auo_param.CashNo.Length)+_auo_param.OperNo+new string(' ',8-_auo_param.OperNo.Length)+"01"+MID+new string(' ',8)+new string(' ',12)+OrgRefeNo+new string(' ',6-OrgRefeNo.Length)+"000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数:" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("撤销交易失败!" + outputData.ToString().Substring(48,40), "提示");
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(48,40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易成功!");
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    // A void reply is parsed exactly like a sale reply, so SaleMoney is
                    // overwritten with the amount the library returns.
                    _auo_param.SaleMoney = Convert.ToDouble(outputData.ToString().Substring(36, 12))/100;
                    _auo_param.msg = "撤销交易成功!";
                    // The receipt text is expected in the library's folder. Only its path is
                    // passed back, and printing is left to the caller.
                    String PrintFile = Paths + @"\receipt.txt";
                    // A missing receipt changes msg but still ends in success, because the
                    // transaction itself has already gone through. Callers should check that the
                    // file exists before printing.
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                            System.Windows.Forms.MessageBox.Show("打印文件" + PrintFile + "不存在!", "提示");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }
            catch (Exception Err)
            {
                String retstr = "UnionPay_Recall 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            return -1;
        }
        //重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            String MID;
            String Paths = "c:\\gmc";
            String OrgRefeNo;
            String is_money;

            _auo_param = auo_param;
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankFormResp = new Km_UnionRetMemoBankForm(_auo_param);
            Km_UnionRetMemoBankFormResp.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankFormResp.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("提示:取消银联重打印操作", "提示");
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            OrgRefeNo = Km_UnionRetMemoBankFormResp.OrgReferNo;
            // Reprint needs no amount, so a zero amount is formatted into the same 12-digit field.
            is_money = "0";
            MID = Convert.ToInt32(Convert.ToDouble(is_money) * 100).ToString("000000000000");
            // Code "04" places the reference in the 6-character field, but here it is padded with
            // '0' appended on the right. For example, "1234" is sent as "123400". This differs
            // from the space padding used for a void.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "04" + MID + new string(' ', 8) + new string(' ', 12) + OrgRefeNo + new string('0', 6-OrgRefeNo.Length) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("重打印失败!" + outputData.ToString().Substring(48,40), "提示");
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(48,40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!");
                    // Only the card number is taken from a reprint reply. SaleMoney keeps whatever
                    // value the caller passed in.
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    _auo_param.msg = "重打印成功！";
                    String PrintFile = Paths + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                            System.Windows.Forms.MessageBox.Show("打印文件" + PrintFile + "不存在!", "提示");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }
            catch (Exception Err)
            {
                String retstr = "UnionPay_Reprint 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            return -1;
        }
        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            String MID;
            String Paths = "c:\\gmc";
            String OrgRefeNo;
            String is_money;
            String OrgAuthId;
            _auo_param = auo_param;
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankFormResp = new Km_UnionRetMemoBankForm(_auo_param);
            Km_UnionRetMemoBankFormResp.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankFormResp.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("提示:取消银联退货操作", "提示");
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            OrgRefeNo = Km_UnionRetMemoBankFormResp.OrgReferNo;
            // The refund also needs the original authorization code, which the same dialog
            // supplies alongside the reference number.
            OrgAuthId = Km_UnionRetMemoBankFormResp.OrgAuthId;
            Km_UnionMoneyForm Km_UnionMoneyFormResp = new Km_UnionMoneyForm(this);
            Km_UnionMoneyFormResp.ShowDialog();
            is_money = this.is_money;
            if (is_money == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("取消银联卡退货操作!", "提示");
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            MID = Convert.ToInt32(Convert.ToDouble(is_money) * 100).ToString("000000000000");
            // Code "02" fills the middle fields instead of leaving them blank: the authorization
            // code goes in the 8-character field, the reference number in the 12-character field,
            // and the 6-character field stays blank. Either value being longer than its field
            // throws here, before the try block.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo+new string(' ',8-_auo_param.CashNo.Length)+_auo_param.OperNo+new string(' ',8-_auo_param.OperNo.Length)+"02"+MID+OrgAuthId+new string(' ',8-OrgAuthId.Length)+OrgRefeNo+new string(' ',12-OrgRefeNo.Length)+new string(' ',6)+"000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("退货失败!" + outputData.ToString().Substring(48,40), "提示");
                    _auo_param.msg = "退货失败!" + outputData.ToString().Substring(48,40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!");
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    _auo_param.SaleMoney = Convert.ToDouble(outputData.ToString().Substring(36, 12))/100;
                    _auo_param.msg = "退货成功！";
                    String PrintFile = Paths + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                            System.Windows.Forms.MessageBox.Show("打印文件" + PrintFile + "不存在!", "提示");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }
            catch (Exception Err)
            {
                String retstr = "UnionPay_Return 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            return -1;
        }
        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            String MID;
            String Paths = "c:\\gmc";

            _auo_param = auo_param;
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // The amount comes from the caller's SaleMoney instead of a dialog. For example, 12.34
            // gives 1234 cents and "000000001234". Amounts above int.MaxValue cents throw
            // OverflowException outside the try block.
            MID = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Code "00" leaves all three trailing fields blank (8 + 12 + 6 = 26 spaces).
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "00" + MID + new string(' ', 26) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("消费失败!" + outputData.ToString().Substring(48,40), "提示");
                    _auo_param.msg = "消费失败!" + outputData.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!");
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    // SaleMoney is replaced with the amount the library reports, so the caller
                    // sees the charged amount rather than the requested one.
                    _auo_param.SaleMoney = Convert.ToDouble(outputData.ToString().Substring(36, 12))/100;
                    _auo_param.msg = "消费成功!";
                    String PrintFile = Paths + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                            System.Windows.Forms.MessageBox.Show("打印文件" + PrintFile + "不存在!", "提示");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }
            catch (Exception Err)
            {
                String retstr = "UnionPay_Sale 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            return -1;
        }

        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            String Paths = "c:\\gmc";

            _auo_param = auo_param;
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // Settlement uses code "06" with a literal all-zero amount, so it never reads
            // SaleMoney.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "06"+"000000000000" + new string(' ', 26) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("结算失败!" + outputData.ToString().Substring(48,40), "提示");
                    _auo_param.msg = "结算失败!" + outputData.ToString().Substring(48,40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!");
                    // A settlement reply is read at the same positions as a sale reply. The values
                    // stored in CardNo and SaleMoney are whatever the library places there for
                    // this operation.
                    _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                    _auo_param.SaleMoney = Convert.ToDouble(outputData.ToString().Substring(36, 12))/100;
                    _auo_param.msg = "结算成功!";
                    String PrintFile = Paths + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                            System.Windows.Forms.MessageBox.Show("打印文件" + PrintFile + "不存在!", "提示");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }
            catch (Exception Err)
            {
                String retstr = "UnionPay_Settle 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            return -1;
        }


        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            String MID;
            String Paths = "c:\\gmc";

            _auo_param = auo_param;
            if (!Directory.Exists(Paths))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show("请先在" + Paths + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + Paths + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(Paths + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    System.Windows.Forms.MessageBox.Show(Paths + "目录下未找到动态库文件posinf.dll!", "提示");
                _auo_param.msg = Paths + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Sign-in still formats the caller's SaleMoney into the amount field, so the overflow
            // rule described for sale applies here too.
            MID = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Code "05" uses the same layout as a sale, with the three trailing fields blank.
            StringBuilder inputData = new StringBuilder(_auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "05" + MID + new string(' ', 26) + "000");
            StringBuilder outputData = new StringBuilder(124);
            try
            {
                bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "返回参数：" + outputData.ToString());
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        System.Windows.Forms.MessageBox.Show("签到失败!" + outputData.ToString().Substring(48,40), "提示");
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(48,40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到成功!");
                    // A successful sign-in sets only msg. CardNo, SaleMoney and PrintFile keep the
                    // values the caller passed in.
                    _auo_param.msg = "签到成功!";
                    return 1;
                }
            }
            catch (Exception Err)
            {
                String retstr = "UnionPay_Signin 返回数据：异常:" + Err.Message.ToString();
                Km_Log.WriteLog("UnionPay", retstr);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    System.Windows.Forms.MessageBox.Show("提示:" + retstr, "提示");
                }
                _auo_param.msg = "提示:" + retstr;
            }
            return -1;
        }
    }
}

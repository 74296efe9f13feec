/*
 * Runs bank-card operations (balance query, void, reprint, refund, sale, settlement and sign-in)
 * through the external posinf.dll library installed under c:\gmc. Each public method follows the
 * same path. It stores the caller's parameter object in a shared field and checks that the folder
 * and the library exist. Void, reprint and refund first collect original-transaction details, and
 * an amount for void and refund, from modal forms. The method then builds a fixed-width request
 * string and calls bank. It polls until the window of class "CupCard Program" is gone, then slices
 * fields out of the fixed-position reply. Results and messages go back through the same parameter
 * object, with 1 for success and -1 for failure or cancellation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the base class's operation methods one for one. None of them returns the library's
    /// int result; each reports 1 or -1 and leaves details in the parameter object's msg, CardNo,
    /// SaleMoney and PrintFile.
    /// </summary>
    public class Km_UnionPayi : Km_UnionPayClass
    {
        /// <summary>
        /// Display label for this implementation: a letter prefix, a colon, a display name, then
        /// the class name after the '*'.
        /// </summary>
        public static string UnionType = "I:银联商务(海南)*Km_UnionPayi";

        // 定义参数列表
        Km_UnionPayParm _auo_param = null;

        #region dll函数定义
        /// <summary>
        /// Binds the library's "bank" entry point from a fixed absolute path. Both arguments are
        /// StringBuilders marshalled as ANSI text: the first carries the fixed-width request, and
        /// the second is the buffer the library writes its reply into. The methods below check that
        /// this same path exists before calling, so a missing file produces a specific message
        /// instead of a load failure.
        /// </summary>
        [DllImport(@"C:\gmc\posinf.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "bank")]
        private static extern int bank(
           StringBuilder inputData,
         StringBuilder outputData);

        /// <summary>
        /// Used only to test whether a top-level window with a given class name exists; the window
        /// title is passed as null, so any title matches.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern long FindWindow(string lpClassName, string lpWindowName);
        #endregion

        #region 自定义方法

        #region 查余额
        /// <summary>
        /// Balance query with command code 03. The amount field is sent as twelve zeros. On success
        /// it fills CardNo and puts the amount field of the reply into SaleMoney. It shows no form
        /// and produces no receipt file.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            // The shared field is overwritten on every call, so after any method returns it refers
            // to that call's parameter object, and results are written through it to the caller.
            _auo_param = auo_param;

            // Both installation checks return -1 before any request is built. Message boxes appear
            // only when the Debug setting is exactly "YES", but msg is set either way so callers
            // always get the reason.
            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!","提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }

            // Same path as the DllImport attribute, so this check covers exactly the file that
            // bank would load.
            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!","提示");
                }
                
                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            //查余交易中交易金额不起作用，必须全部传0
            string MLTRANAMT = "000000000000";          //查余金额
            // The request has eight fields: cash-register number padded to 8, operator number
            // padded to 8, the two-character command, a 12-digit amount, 8 + 12 + 6 blank
            // positions, and "000", 59 characters in all. A CashNo or OperNo longer than 8 makes
            // the pad count negative, and the string constructor throws. This happens before the
            // try, so the exception reaches the caller instead of becoming -1.
            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                  _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                  "03" + MLTRANAMT + (new string(' ', 8)) + (new string(' ', 12))  //银商指令03为查余，注意交易金额填全0
                  + (new string(' ', 6)) + "000");
            // Capacity 124 sizes the buffer the library writes into. The reply offsets read below,
            // up to position 87, must fall inside what it returns.
            StringBuilder out_str = new StringBuilder(124);
            try
            {
                // The int result of bank is discarded; success is judged only from the first two
                // characters of the reply text after the wait below.
                bank(in_str, out_str);
                string str_null = null;
                // The do-while delays at least once. It keeps looping, 50 per pass, as long as
                // FindWindow finds a window of class "CupCard Program", so the reply is read only
                // after that window has closed. If the window never closes, this method never
                // returns.
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回：" + out_str.ToString());
                // Status "00" in positions 0-1 means success; anything else is failure. A reply
                // shorter than 2 characters, or shorter than 88 when the message slice is taken,
                // makes Substring throw, and the catch turns that into -1.
                if (out_str.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        // Positions 48-87 (40 characters) of the reply hold the text appended to
                        // the failure message.
                        MessageBox.Show("查余失败!" + out_str.ToString().Substring(48, 40));
                    }
                    _auo_param.msg = "查余失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                // Card number comes from positions 6-25, 20 characters including any padding the
                // reply contains.
                _auo_param.CardNo = out_str.ToString().Substring(6, 20);
                // Positions 36-47 are a 12-digit amount in hundredths, for example "000000012345"
                // gives 12345 / 100.0 = 123.45. Non-numeric text there throws FormatException and
                // is reported through the catch.
                _auo_param.SaleMoney = Convert.ToDouble(out_str.ToString().Substring(36, 12)) /100.0;
                Km_Log.WriteLog("UnionPay", "查余成功!");
                _auo_param.msg = "查余成功!";
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception in the call, the wait or the parsing ends here. It is logged with
                // the method name and returned as -1 with the exception message in msg.
                string outString = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion

        #region 撤销
        /// <summary>
        /// Void with command code 01. It asks the original-transaction form for a reference number
        /// and the money form for an amount, then sends both. On success it fills CardNo and
        /// SaleMoney and points PrintFile at receipt.txt.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            _auo_param = auo_param;

            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!","提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!","提示");
                }
                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set only while the form is open, so the form can tell which operation it
            // serves. It is reset to "" right after the dialog closes.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form means the user cancelled, and the method returns -1
            // without calling the library.
            if (km_UnionRetMemoBankForm.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:取消银联撤消交易操作","提示");
                }
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            string _OrgReferNo = km_UnionRetMemoBankForm.OrgReferNo;          //原检索参考号

            // The money form receives this instance, and the amount is read from the inherited
            // is_money field after the dialog closes. An empty string is treated as cancellation.
            Km_UnionMoneyForm km_UnionMoneyForm = new Km_UnionMoneyForm(this);
            km_UnionMoneyForm.ShowDialog();
            string money = is_money;
            if (money == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                  MessageBox.Show("取消银联卡撤消交易操作!","提示");
                }
                _auo_param.msg = "取消银联卡撤消交易操作!";
                return -1;
            }

            // The amount in currency units is converted to hundredths and rounded to the nearest
            // integer, for example "12.5" becomes 1250, formatted as "000000001250". Non-numeric
            // text throws FormatException, and values beyond the int range throw
            // OverflowException. Both happen outside the try, so they reach the caller.
            int i_money = Convert.ToInt32(Convert.ToDouble(money) * 100); //银商的金额最后两位为小数点
            money = i_money.ToString("000000000000");

            // Same layout as the other requests, but the original reference number goes
            // right-padded with spaces into the 6-character slot before "000". A reference longer
            // than 6 makes the pad count negative and throws here, also outside the try.
            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                  _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                  "01" + money + (new string(' ', 8)) + (new string(' ', 12)) + _OrgReferNo + (new string(' ', 6 - _OrgReferNo.Length)) + "000");

            StringBuilder out_str = new StringBuilder(124);

            try
            {
                bank(in_str, out_str);
                string str_null = null;
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回参数:" + out_str.ToString());
                // The failure and success branches read the same reply offsets as the balance
                // query: status 0-1, card 6-25, amount 36-47, message 48-87.
                if (out_str.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        MessageBox.Show("撤销交易失败!" + out_str.ToString().Substring(48, 40),"提示");
                    }
                    _auo_param.msg = "撤销交易失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易成功!");
                    //文本凭证
                    _auo_param.CardNo = out_str.ToString().Substring(6, 20);
                    _auo_param.SaleMoney = Convert.ToDouble(out_str.ToString().Substring(36, 12)) / 100.0;
                    _auo_param.msg = "撤销交易成功!";
                    // The receipt path is fixed under the installation folder. It is stored in
                    // PrintFile even when the file is missing.
                    string PrintFile = filePath + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        {
                            MessageBox.Show("打印文件" + PrintFile + "不存在!","提示");
                        }
                        // A missing receipt only replaces msg; the method still returns 1 because
                        // the card operation itself succeeded.
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }

            catch (Exception ex)
            {
                string outString = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion

        #region 重打印
        /// <summary>
        /// Reprint with command code 04. It needs only the original reference number from the form
        /// and sends a zero amount. On success it sets CardNo, msg and PrintFile, but leaves
        /// SaleMoney unchanged.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            _auo_param = auo_param;

            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!","提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!","提示");
                }
                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (km_UnionRetMemoBankForm.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:取消银联重打印操作","提示");
                }
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            string _OrgReferNo = km_UnionRetMemoBankForm.OrgReferNo;          //原检索参考号

            string MLTRANAMT = "000000000000";          //交易金额
            // Here the reference number is right-padded with '0' rather than spaces, for example
            // "1234" becomes "123400". A reference longer than 6 characters throws before the try.
            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                  _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                  "04" + MLTRANAMT + (new string(' ', 8)) +
                  (new string(' ', 12)) + _OrgReferNo + (new string('0', 6 - _OrgReferNo.Length)) + "000");

            StringBuilder out_str = new StringBuilder(124);
            try
            {
                bank(in_str, out_str);
                string str_null = null;
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回参数：" + out_str.ToString());
                if (out_str.ToString().Substring(0, 2) != "00")//返回出错
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        MessageBox.Show("重打印失败!" + out_str.ToString().Substring(48, 40),"提示");
                    }
                    _auo_param.msg = "重打印失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功!");
                    //文本凭证
                    _auo_param.CardNo = out_str.ToString().Substring(6, 20);
                    // Only the card number is copied from the reply; no amount is parsed for a
                    // reprint.
                    _auo_param.msg = "重打印成功！";
                    string PrintFile = filePath + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        {
                            MessageBox.Show("打印文件" + PrintFile + "不存在!","提示");
                        }
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }

            }
            catch (Exception ex)
            {
                string outString = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion

        #region 退货
        /// <summary>
        /// Refund with command code 02. It needs the original reference number and authorization
        /// code from the form, plus an amount from the money form. On success it fills CardNo and
        /// SaleMoney and sets PrintFile.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            _auo_param = auo_param;

            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!", "提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!", "提示");
                }

                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm km_UnionRetMemoBankForm = new Km_UnionRetMemoBankForm(_auo_param);
            km_UnionRetMemoBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (km_UnionRetMemoBankForm.Returns == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:取消银联退货操作", "提示");
                }
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }

            string _OrgReferNo = km_UnionRetMemoBankForm.OrgReferNo;          //原检索参考号
            // Authorization code read from the same form; unlike the void path, it is placed in
            // the request.
            string _OrgAuthId = km_UnionRetMemoBankForm.OrgAuthId;            //原授权码

            Km_UnionMoneyForm km_UnionMoneyForm = new Km_UnionMoneyForm(this);
            km_UnionMoneyForm.ShowDialog();
            string money = is_money;
            if (money == "")
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("取消银联卡退货操作!","提示");
                }
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            // Same conversion as in the void path: "12.5" becomes 1250 and then "000000001250",
            // with format or overflow errors thrown outside the try.
            int i_money = Convert.ToInt32(Convert.ToDouble(money) * 100); //银商的金额最后两位为小数点
            money = i_money.ToString("000000000000");

            // The refund layout uses the slots the other requests leave blank: the authorization
            // code padded to 8, then the reference number padded to 12, then 6 blanks and "000".
            // Total length stays 59. Either value being longer than its slot throws before the
            // try.
            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                  _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                  "02" + money + _OrgAuthId + (new string(' ', 8 - _OrgAuthId.Length)) + _OrgReferNo + (new string(' ', 12 - _OrgReferNo.Length)) + (new string(' ', 6)) + "000");

            StringBuilder out_str = new StringBuilder(124);

            try
            {
                bank(in_str, out_str);
                string str_null = null;
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回参数：" + out_str.ToString());
                if (out_str.ToString().Substring(0, 2) != "00")//返回出错
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        MessageBox.Show("退货失败!" + out_str.ToString().Substring(48, 40),"提示");
                    }
                    _auo_param.msg = "退货失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!");
                    //文本凭证
                    _auo_param.CardNo = out_str.ToString().Substring(6, 20);
                    _auo_param.SaleMoney = Convert.ToDouble(out_str.ToString().Substring(36, 12)) / 100.0;
                    _auo_param.msg = "退货成功！";
                    string PrintFile = filePath + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        {
                            MessageBox.Show("打印文件" + PrintFile + "不存在!","提示");
                        }
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string outString = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion

        #region 消费
        /// <summary>
        /// Sale with command code 00. The amount comes from the caller's SaleMoney rather than from
        /// a form. On success SaleMoney is overwritten with the amount the reply reports, and
        /// PrintFile is set.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            _auo_param = auo_param;

            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!", "提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!", "提示");
                }
                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // SaleMoney is in currency units and is sent in hundredths, for example 8.5 becomes
            // 850 and then "000000000850". Convert.ToInt32 rounds instead of truncating, and
            // values beyond the int range throw before the try.
            int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100); //银商的金额最后两位为小数点
            string money = i_money.ToString("000000000000");
            // The 26 blanks fill the same 8 + 12 + 6 positions the other requests spell out
            // separately, so the request is again 59 characters.
            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                "00" + money + (new string(' ', 26)) + "000");

            StringBuilder out_str = new StringBuilder(124);
            try
            {
                bank(in_str, out_str);

                string str_null = null;
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回参数：" + out_str.ToString());
                if (out_str.ToString().Substring(0, 2) != "00")
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        MessageBox.Show("消费失败!" + out_str.ToString().Substring(48, 40),"提示");
                    }
                    _auo_param.msg = "消费失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!");
                    //文本凭证
                    _auo_param.CardNo = out_str.ToString().Substring(6, 20);
                    _auo_param.SaleMoney = Convert.ToDouble(out_str.ToString().Substring(36, 12)) / 100.0;
                    _auo_param.msg = "消费成功!";
                    string PrintFile = filePath + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        {
                            MessageBox.Show("打印文件" + PrintFile + "不存在!","提示");
                        }
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }

            }
            catch (Exception ex)
            {
                string outString = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion

        #region 结算
        /// <summary>
        /// Settlement with command code 06. It sends a zero amount and no original-transaction
        /// data. On success it reads CardNo and SaleMoney from the same reply positions and sets
        /// PrintFile.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            _auo_param = auo_param;

            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!","提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!","提示");
                }
                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Same 59-character shape as the sale request, with the amount fixed at twelve zeros.
            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                "06" + "000000000000" + (new string(' ', 26)) + "000");

            StringBuilder out_str = new StringBuilder(124);
            try
            {
                bank(in_str, out_str);
                string str_null = null;
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回参数：" + out_str.ToString());
                if (out_str.ToString().Substring(0, 2) != "00")//返回出错
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        MessageBox.Show("结算失败!" + out_str.ToString().Substring(48, 40),"提示");
                    }
                    _auo_param.msg = "结算失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算成功!");
                    //文本凭证
                    _auo_param.CardNo = out_str.ToString().Substring(6, 20);
                    _auo_param.SaleMoney = Convert.ToDouble(out_str.ToString().Substring(36, 12)) / 100.0;
                    _auo_param.msg = "结算成功!";
                    string PrintFile = filePath + @"\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                        {
                            MessageBox.Show("打印文件" + PrintFile + "不存在!","提示");
                        }
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                    }
                    _auo_param.PrintFile = PrintFile;
                    return 1;
                }

            }
            catch (Exception ex)
            {
                string outString = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion

        #region 签到 
        /// <summary>
        /// Sign-in with command code 05. On success it only sets msg; it reads no card or amount
        /// fields and sets no receipt path.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string filePath = "c:\\gmc";           //银商安装目录
            string _clssName = "CupCard Program";  //窗体类名字
            _auo_param = auo_param;

            if (!Directory.Exists(filePath))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("请先在" + filePath + "目录下安装银联商务系统!","提示");
                }
                _auo_param.msg = "请先在" + filePath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(filePath + "\\posinf.dll"))
            {
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show(filePath + "目录下未找到动态库文件posinf.dll!","提示");
                }
                _auo_param.msg = filePath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // The caller's SaleMoney is still converted and sent in the amount field, using the
            // same hundredths rule as a sale. A zero SaleMoney produces "000000000000".
            int i_money = Convert.ToInt32(_auo_param.SaleMoney * 100); //银商的金额最后两位为小数点
            string money = i_money.ToString("000000000000");

            StringBuilder in_str = new StringBuilder(_auo_param.CashNo + (new string(' ', 8 - _auo_param.CashNo.Length)) +
                _auo_param.OperNo + (new string(' ', 8 - _auo_param.OperNo.Length)) +
                "05" + money + (new string(' ', 26)) + "000");

            StringBuilder out_str = new StringBuilder(124);
            try
            {
                bank(in_str, out_str);
                string str_null = null;
                do
                {
                    UnionPay_Delay(50);
                }
                while ((FindWindow(_clssName, str_null)) > 0);
                Km_Log.WriteLog("UnionPay", "返回参数：" + out_str.ToString());
                if (out_str.ToString().Substring(0, 2) != "00")//返回出错
                {
                    if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    {
                        MessageBox.Show("签到失败!" + out_str.ToString().Substring(48, 40),"提示");
                    }
                    _auo_param.msg = "签到失败!" + out_str.ToString().Substring(48, 40);
                    return -1;
                }
                else
                {
                    // Success here depends on the status code alone; the rest of the reply is
                    // logged above but not parsed.
                    Km_Log.WriteLog("UnionPay", "签到成功!");
                    _auo_param.msg = "签到成功!";
                    return 1;
                }

            }
            catch (Exception ex)
            {
                string outString = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outString);
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    MessageBox.Show("提示:" + outString, "提示");
                }
                _auo_param.msg = "提示:" + outString;
                return -1;
            }
        }
        #endregion


        #endregion

    }
}

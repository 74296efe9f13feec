/*
 * Drives a native card-payment library at c:\gmc\posinf.dll for a point-of-sale client. Each
 * override checks that the folder and the library exist, builds one positional ANSI request
 * string, calls the library's bankall entry point, and writes the outcome back onto the parameter
 * object it was given. Every request starts with "00", the CashNo and OperNo fields each
 * space-padded to 8 characters, and a two-character code chosen per method (for example 00 in the
 * sale method, 06 in settle), followed by fields at fixed positions. A call succeeds only when the
 * first two characters of the reply are "00"; the 40 characters at offset 44 are used as the
 * failure description. Results go back through msg, PrintFile and, for some operations, CashNo,
 * and every method returns 1 on success or -1 on a failed check, a refusal, an exception or a
 * cancelled dialog.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each public method runs synchronously on the caller's thread. The recall, reprint-by-serial
    /// and return paths also block on modal dialogs before any library call is made.
    /// </summary>
    public class Km_UnionPaytysy : Km_UnionPayClass
    {
        /// <summary>
        /// Public static descriptor of this implementation; the text after the asterisk is this
        /// class's own name.
        /// </summary>
        public static string UnionType = "PELROFEN:银联商务v1.3.1(示例商户)*Km_UnionPaytysy";

        #region 接口

        /// <summary>
        /// The absolute path here must agree with gmc_path in every method, because the existence
        /// checks look for the library in that folder. The entry point takes an ANSI request buffer
        /// and fills an ANSI reply buffer, using the StdCall convention.
        /// </summary>
        [DllImport(@"C:\gmc\posinf.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int bankall(StringBuilder inputData, StringBuilder outputData);

        /// <summary>
        /// Each public method overwrites this on entry, so it always refers to the parameter of the
        /// most recent call. Every status message and result is written through it.
        /// </summary>
        Km_UnionPayParm _auo_param;

        #endregion

        #region 函数
        /// <summary>
        /// 余额查询
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The existence checks run before the try block and before the first call into the
            // library. This lets a missing install be reported as a plain message instead of a
            // load exception.
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Request layout is 2 + 8 + 8 + 2 + 91 = 111 characters. Example: CashNo "12" becomes
            // "12" followed by six spaces. A CashNo or OperNo longer than 8 characters makes the
            // pad count negative, and the String constructor then throws. That happens outside the
            // try, so the exception reaches the caller instead of becoming a msg.
            StringBuilder inputParams = new StringBuilder( "00"+_auo_param.CashNo + new String(' ', 8-_auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 -_auo_param.OperNo.Length) + "03" + new String(' ', 91));
            // The capacity is the buffer size handed to the native code. Replies are read at
            // offsets 0–1 and 44–83, so they must be at least 84 characters long for the failure
            // path.
            StringBuilder outputParams = new StringBuilder(246);
            try
            {
                // The library's return value is only logged. Success is decided solely by the
                // status text at the start of the reply.
                int ret = bankall(inputParams, outputParams);
                // If the reply is shorter than the offsets read, Substring throws
                // ArgumentOutOfRangeException. The catch below reports that as an exception
                // message with -1.
                if (outputParams.ToString().Substring(0,2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + outputParams.ToString().Substring(0, 2) + "],描述"+outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 03,posid = " + auo_param.CashNo + ",operid = " + auo_param.OperNo);
                    _auo_param.msg = "查余失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查余成功!---[" + ret.ToString() + "]");
                // The balance itself is not copied out of the reply; only the success text is set.
                _auo_param.msg = "查余成功!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Balance 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 撤销交易
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            #region 弹出用户界面
            // RetType is set only while the dialog is open, so the form can show which operation
            // it is for. It is cleared right after the dialog closes, whether or not the user
            // confirmed.
            _auo_param.RetType = "撤消交易";
            // The second argument is passed to the form as it stands; this one asks for a single
            // field.
            Km_UnionRetMemoBankForm_new ff = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            ff.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form is treated as cancellation, and no library call is
            // made.
            if (ff.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            #endregion
            // The serial number comes from the dialog after it closes.
            string OrgSerialNo = ff.OrgSerialNo;
            //对交易方式做定义+传入获取到的参数
            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "01" + new String(' ', 32) +  new String(' ', 6 - OrgSerialNo.Length) + OrgSerialNo + new String(' ', 53));
            StringBuilder outputParams = new StringBuilder(246);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    // The amount in this log line is built from SaleMoney; the recall request
                    // itself carries no amount.
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 01,amount = " + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ",param =" + OrgSerialNo + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "撤销交易失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + ret.ToString() + "]");
                // After success, CashNo on the parameter is replaced with the 20 reply characters
                // starting at offset 6. A later request built from that same object would then pad
                // a 20-character value into an 8-character slot.
                _auo_param.CashNo = outputParams.ToString().Substring(6, 20);
                //打印单据
                string printFile = gmc_path + @"\bank\receipt.txt";
                // A missing receipt does not fail the call. PrintFile is still set to the path,
                // the message is replaced a few lines later, and the method returns 1.
                if (!File.Exists(printFile))
                {
                    _auo_param.msg = "打印文件" + printFile + "不存在!";
                }
                _auo_param.PrintFile = printFile;

                _auo_param.msg = "撤销交易完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Recall 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Same 111-character shape as the recall request, but with code 04 and a fixed
            // "000000" in the serial slot instead of a value entered by the user.
            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "04" + new String(' ',32)  + "000000" + new String(' ', 53));
            StringBuilder outputParams = new StringBuilder(246);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 04,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "重打印失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + ret.ToString() + "]");
                // Replaces CashNo with reply characters 6–25, as in the recall path.
                _auo_param.CashNo = outputParams.ToString().Substring(6, 20);
                //打印单据
                string printFile = gmc_path + @"\bank\receipt.txt";
                if (!File.Exists(printFile))
                {
                    _auo_param.msg = "打印文件" + printFile + "不存在!";
                }
                _auo_param.PrintFile = printFile;
                _auo_param.msg = "重打印完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Reprint 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 重打印Anyone
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            #region 弹出用户界面
            // Uses the same dialog and prompt as recall, marked with a different RetType.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new ff = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            ff.ShowDialog();
            _auo_param.RetType = "";
            if (ff.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            #endregion
            string OrgSerialNo = ff.OrgSerialNo;
            //对交易方式做定义+传入获取到的参数
            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "04" + new String(' ', 32) + new String(' ', 6 - OrgSerialNo.Length) + OrgSerialNo + new String(' ', 53));
            StringBuilder outputParams = new StringBuilder(246);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 04, param =" + OrgSerialNo + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "重打印失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + ret.ToString() + "]");
                // Replaces CashNo with reply characters 6–25, as in the other receipt-producing
                // paths.
                _auo_param.CashNo = outputParams.ToString().Substring(6, 20);
                //打印单据
                string printFile = gmc_path + @"\bank\receipt.txt";
                if (!File.Exists(printFile))
                {
                    _auo_param.msg = "打印文件" + printFile + "不存在!";
                }
                _auo_param.PrintFile = printFile;
                _auo_param.msg = "重打印完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Reprint_Anyone 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;

        }
        /// <summary>
        /// 退货
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            #region 弹出用户界面
            _auo_param.RetType = "退货";
            // This prompt asks the form for two fields, read back below as OrgSerialNo and
            // OrgAuthId.
            Km_UnionRetMemoBankForm_new ff = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            ff.ShowDialog();
            _auo_param.RetType = "";
            if (ff.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            #endregion
            string OrgSerialNo = ff.OrgSerialNo;
            string OrgAuthId = ff.OrgAuthId;
            #region 弹出用户界面
            // The form receives this instance, and the amount is read afterwards from is_money. An
            // empty value means the user backed out.
            Km_UnionMoneyForm fm = new Km_UnionMoneyForm(this);
            fm.ShowDialog();
            string money = is_money;
            if (money == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            #endregion

            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "02" + Convert.ToInt32(Convert.ToDouble(money)* 100).ToString("000000000000") + OrgAuthId + OrgSerialNo + new String(' ', 59));
            StringBuilder outputParams = new StringBuilder(246);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 02, amount =" + Convert.ToInt32(Convert.ToDouble(money) * 100).ToString("000000000000") + ", parm1 =" + OrgSerialNo + ", parm2 =" + OrgAuthId + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "退货失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!---[" + ret.ToString() + "]");
                // Replaces CashNo with reply characters 6–25 before the receipt path is set.
                _auo_param.CashNo = outputParams.ToString().Substring(6, 20);
                //打印单据
                string printFile = gmc_path + @"\bank\receipt.txt";
                if (!File.Exists(printFile))
                {
                    _auo_param.msg = "打印文件" + printFile + "不存在!";
                }
                _auo_param.PrintFile = printFile;
                _auo_param.msg = "退货完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Return 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;

        }
        /// <summary>
        /// 消费
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Sale layout is 20 + 12-digit amount + 26 spaces + "000" + 50 spaces = 111
            // characters. Example: a SaleMoney of 25.5 gives 2550, sent as "000000002550".
            // Convert.ToInt32 rounds the scaled value to the nearest integer instead of truncating
            // it.
            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "00" + Convert.ToInt32(_auo_param.SaleMoney*100).ToString("000000000000") + new String(' ', 26) + "000" + new String(' ', 50));
            // The sale reply buffer is 500 characters, larger than the 246 used by most other
            // operations.
            StringBuilder outputParams = new StringBuilder(500);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 00, amount =" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "消费失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                // Unlike the recall, reprint and return paths, a successful sale leaves CashNo
                // unchanged.
                Km_Log.WriteLog("UnionPay", "消费成功!---[" + ret.ToString() + "]");
                //打印单据
                string printFile = gmc_path + @"\bank\receipt.txt";
                if (!File.Exists(printFile))
                {
                    _auo_param.msg = "打印文件" + printFile + "不存在!";
                }
                _auo_param.PrintFile = printFile;
                _auo_param.msg = "消费完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Sale 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;

        }
        /// <summary>
        /// 结算
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Settle uses the same 111-character shape as the balance query, with code 06 and 91
            // trailing spaces.
            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "06" + new String(' ',91));
            StringBuilder outputParams = new StringBuilder(246);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 06,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "结算失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算成功!---[" + ret.ToString() + "]");
                //打印单据
                string printFile = gmc_path + @"\bank\receipt.txt";
                if (!File.Exists(printFile))
                {
                    _auo_param.msg = "打印文件" + printFile + "不存在!";
                }
                // As in the other paths, PrintFile is set even when the receipt file was not
                // found.
                _auo_param.PrintFile = printFile;
                _auo_param.msg = "结算完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Settle 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;

        }
        /// <summary>
        /// 置零签到
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string gmc_path = @"c:\gmc";
            _auo_param = auo_param;
            //检测 c:/gmc 文件夹是否存在
            if (!Directory.Exists(gmc_path))
            {
                _auo_param.msg = "请先在" + gmc_path + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(gmc_path + @"\posinf.dll"))
            {
                _auo_param.msg = gmc_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Sign-in is sent with the same shape as a sale, but with twelve zeros in the amount
            // slot and code 05.
            StringBuilder inputParams = new StringBuilder("00" + _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new String(' ', 8 - _auo_param.OperNo.Length) + "05" + "000000000000" + new String(' ', 26) + "000" + new String(' ', 50));
            StringBuilder outputParams = new StringBuilder(500);
            try
            {
                int ret = bankall(inputParams, outputParams);
                if (outputParams.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + outputParams.ToString().Substring(0, 2) + "],描述" + outputParams.ToString().Substring(44, 40) + "!---[" + ret.ToString() + "]传入参数: trans = 05,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "签到失败!" + outputParams.ToString().Substring(44, 40);
                    return -1;
                }
                // Sign-in sets no PrintFile and leaves CashNo unchanged.
                Km_Log.WriteLog("UnionPay", "签到成功!---[" + ret.ToString() + "]");
                _auo_param.msg = "签到完成!";
            }
            catch (Exception e1)
            {
                string ss = "UnionPay_Signin 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", ss);
                _auo_param.msg = "提示:" + ss;
                return -1;
            }
            return 1;
        }

        #endregion
    }
}

/*
 * Drives payment-terminal operations through the native `bankall` entry point of posinf.dll in a
 * fixed folder: balance query, void, two kinds of reprint, refund, sale, settlement and sign-in.
 * Each override of Km_UnionPayClass follows the same path. It stores the parameter object, checks
 * that the folder and DLL exist, and shows a payment-way dialog when MobilePay is at least 2.
 * Where needed it gathers original-transaction details through dialogs, builds a fixed-width
 * request string, calls `bankall`, and reads fixed positions of the reply buffer. Results go back
 * through the parameter object's msg, PrintFile and CardNo, with 1 for success and -1 for failure
 * or cancel. UnionPay_Return may hand the whole operation to UnionPay_Recall.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each operation is independent of the others, and every request sent to the native call
    /// shares a 20-character header: a 2-character type, the cashier number padded to 8, the
    /// operator number padded to 8, and a 2-character operation code.
    /// </summary>
    public class Km_UnionPayys2 : Km_UnionPayClass
    {
        /// <summary>
        /// No setup happens here; every operation takes its inputs from the parameter object passed
        /// to it.
        /// </summary>
        public Km_UnionPayys2()
        {
            
        }
        #region 类别描述

        #region 类别
        /// <summary>
        /// The text after the '*' is this class's own name; the text before it is kept exactly as
        /// given.
        /// </summary>
        public static string UnionType = "YS2:银联商务v2.0.0*Km_UnionPayys2";
        #endregion

        #region 参数
        /// <summary>
        /// Every public operation overwrites this field first and then reads and writes only
        /// through it, so during a call it refers to that call's argument, and the caller sees msg,
        /// PrintFile and CardNo on its own object.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #endregion

        #region 方法
        //任意门动态库
        [DllImport(@"C:\gmc\posinf.dll", EntryPoint = "bankall",
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
            public static extern int bankall(StringBuilder inputData, StringBuilder outputData);

        #endregion

        #endregion

        #region 银联余额查询

        /// <summary>
        /// 银联余额查询处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Holds the native call's return value, which is only logged; success is decided by
            // the reply text instead.
            int li_ret;
            // The folder is hard-coded, and the same path is used in the DllImport and for the
            // receipt file, so all three must stay in step.
            string ls_path = @"c:\gmc";
            string ls_type = "";
            string ls_returns = "";
            StringBuilder str;


            // Assigned before any check so that even the early -1 returns below can report their
            // message through msg.
            _auo_param = auo_param;

            #region 动态库判断及支付类型判断

            // These two checks turn a missing installation into a readable message with -1,
            // instead of a DllNotFoundException later from the native call.
            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // MobilePay is parsed with int.Parse outside the try block, so a non-numeric value
            // throws FormatException to the caller. Below 2 the dialog is skipped, ls_returns
            // stays "" and the type remains "00".
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            #endregion

            // Only the one option string checked below switches the type to "01". Any other dialog
            // result, including an empty one, leaves "00" and still proceeds; the dialog result is
            // not treated as a cancel here.
            ls_type = "00";
            switch (ls_returns)
            {
                case "微信支付宝(F2)":
                    ls_type = "01";
                    break;
            }

            // Layout: 20-character header with code "03", then 91 spaces, 111 characters in all.
            // For example, CashNo "01" becomes "01" plus 6 spaces. A number longer than 8 makes
            // the space count negative, and new string then throws ArgumentOutOfRangeException
            // outside the try block.
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "03" + new string(' ', 91));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            // Everything from the native call to the reply parsing sits in this try, so a short
            // reply that makes Substring throw ends up as an "异常" message and -1 rather than
            // escaping.
            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Balance 传入参数：" + str.ToString(), null);
                // The request builder is sent as input and outputdata as the receiving buffer; its
                // capacity of 362 sets how much the native side is given to write into.
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Balance 传出参数：" + outputdata.ToString(), null);

                // The first two reply characters are the result code; only "00" counts as success,
                // whatever li_ret holds.
                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    // The description is taken from reply characters 44 to 83. A reply shorter
                    // than 84 characters throws here and is reported through the catch block
                    // instead.
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "查余额失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // The balance operation neither sets PrintFile nor reads CardNo; only msg and the
                // return value carry the result.
                Km_Log.WriteLog("UnionPay", "查余成功!---[" + li_ret.ToString() + "]", null);
                _auo_param.msg = "查余成功!";

                return 1;
            }

            catch (Exception Ex)
            {
                // The exception text goes both to the log and into msg, prefixed with "提示:", so
                // the caller can show it directly.
                string ls_Message = "UnionPay_Balance 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }

        #endregion

        #region 银联撤销交易处理

        /// <summary>
        /// 银联撤销交易处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            // Same return convention as the balance query: 1 on success, -1 on any check failure,
            // dialog cancel, non-"00" reply or exception.
            int li_ret;
            string ls_type;
            string ls_returns = "";
            string ls_Orgreturns = "";
            string ls_path = @"c:\gmc";
            string ls_OrgSerialNo;
            StringBuilder str;

            #region 动态库判断及支付类型判断

            // The same folder, DLL and MobilePay checks as in UnionPay_Balance run before anything
            // is asked of the user.
            _auo_param = auo_param;
            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // When this dialog is skipped, ls_returns is "" and the default branch below handles
            // the void.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            // Each branch must assign ls_type, ls_OrgSerialNo and ls_Orgreturns before the request
            // is built; the switch either does so or returns -1.
            switch (ls_returns)
            {
                // In this branch the extra text entered in the info dialog goes into the
                // 50-character tail of the request, and the serial number is left empty.
                case "微信支付宝(F2)":
                    ls_type = "01";
                    // The "W1" argument is also used by UnionPay_Return, while UnionPay_Sale
                    // passes "W". The text the dialog returns must be at most 50 characters or the
                    // padding below throws.
                    Km_UnionPaywayInfo inputInfo = new Km_UnionPaywayInfo("W1");
                    inputInfo.ShowDialog();
                    ls_Orgreturns = inputInfo.Returns;

                    // An empty dialog result is treated as the user cancelling, so nothing is sent
                    // to the terminal.
                    if (ls_Orgreturns == "")
                    {
                        _auo_param.msg = "取消微信支付宝撤销操作!";
                        return -1;
                    }

                    // An empty serial becomes "000000" once it is padded during request building.
                    ls_OrgSerialNo = "";

                    break ;
                // Any other dialog result, including none, is handled as a bank-card void that
                // needs the original transaction serial number.
                default:
                    ls_type = "00";
                    ls_returns = "";
                    #region 银行撤消交易
                    // RetType is set only while the dialog is open and cleared right after, so the
                    // value does not stay on the shared parameter object for later operations.
                    _auo_param.RetType = "撤消交易";
                    Km_UnionRetMemoBankForm_new obj_memobank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
                    obj_memobank.ShowDialog();
                    _auo_param.RetType = "";

                    // The serial is read before the cancel check; if the user cancels, it is
                    // simply discarded.
                    ls_OrgSerialNo = obj_memobank.OrgSerialNo;

                    // An empty Returns from the form means the user cancelled, so the method
                    // returns -1 before building a request.
                    if (obj_memobank.Returns == "")
                    {
                        _auo_param.msg = "提示:取消银联撤消交易操作";
                        return -1;
                    }

                    break;
                #endregion
            }
            #endregion

            // Layout after the 20-character header with code "01": 12-digit amount in cents, 20
            // spaces, a 6-digit serial, 3 spaces and a 50-character text tail, 111 characters in
            // all. For example, SaleMoney 12.34 gives 1234 and becomes "000000001234". The serial
            // keeps its last six characters after zero-padding, so "123" becomes "000123" and
            // "12345678" becomes "345678".
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "01" +
                Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 20) +
                ("000000" + ls_OrgSerialNo.Trim()).Substring(("000000" + ls_OrgSerialNo.Trim()).Length - 6, 6) + new string(' ', 3) +
                ls_Orgreturns + new string(' ', 50 - ls_Orgreturns.Length));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Recall 传入参数：" + str.ToString(), null);
                // The native library must be present at the absolute path used in the DllImport;
                // the checks at the top only test that the file exists.
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Recall 传出参数：" + outputdata.ToString(), null);

                // As in the balance query, only the leading "00" decides success; the description
                // at characters 44 to 83 goes into msg on failure.
                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "撤销失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // The receipt file is expected in the same fixed folder, presumably written there
                // by the native side.
                string lsPrintFile = ls_path + "\\receipt.txt";

                if (!File.Exists(lsPrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + lsPrintFile + "不存在!", null);
                }
                // PrintFile is set even when the file is missing; the missing file is only logged,
                // so the caller has to cope with a path that may not exist.
                _auo_param.PrintFile = lsPrintFile;

                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + li_ret.ToString() + "]", null);

                // The card number is taken as reply characters 6 to 25, 20 characters, possibly
                // with padding. This happens after the result check, so it is only read on
                // success.
                _auo_param.CardNo = outputdata.ToString().Substring(6, 20);
                _auo_param.msg = "撤销交易完成!";

                return 1;
            }

            catch (Exception Ex)
            {
                // Exceptions raised before the try block, such as a bad MobilePay or overlong
                // padding, do not reach this handler.
                string ls_Message = "UnionPay_Recall 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }

        #endregion

        #region 银联重打印处理

        /// <summary>
        /// 银联重打印处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            int li_ret;
            string ls_type = "";
            string ls_returns = "";
            string ls_path = @"c:\gmc";
            StringBuilder str;

            #region 动态库判断及支付类型判断

            // The same folder, DLL and MobilePay checks as the other operations; no
            // original-transaction dialog is shown for this reprint.
            _auo_param = auo_param;
            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            // The type rule matches UnionPay_Balance: "01" only for the one recognized option
            // string, otherwise "00".
            ls_type = "00";
            switch (ls_returns)
            {
                case "微信支付宝(F2)":
                    ls_type = "01";
                    break;
            }

            #endregion

            //"重打"
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "04" +
                new string(' ', 32) + "000000" + new string(' ', 53));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            // The request was built just above with code "04": 32 spaces, the fixed serial
            // "000000" and 53 spaces after the 20-character header, 111 characters in all.
            // UnionPay_Reprint_Anyone uses the same layout but puts the user's serial in place of
            // "000000".
            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Reprint 传入参数：" + str.ToString(), null);
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Reprint 传出参数：" + outputdata.ToString(), null);

                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "重打印失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // As in the void and refund, a missing receipt file is only logged and the path is
                // still handed back.
                string lsPrintFile = ls_path + "\\receipt.txt";
                
                if (!File.Exists(lsPrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + lsPrintFile + "不存在!", null);
                }
                // The caller reads PrintFile after a return of 1 to find what to print.
                _auo_param.PrintFile = lsPrintFile;

                Km_Log.WriteLog("UnionPay", "重打结算单成功!---[" + li_ret.ToString() + "]", null);                
                _auo_param.msg = "重打结算单完成!";
                return 1;
            }

            catch (Exception Ex)
            {
                string ls_Message = "UnionPay_Reprint 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }

        #endregion

        #region 银联任意门重打印
        /// <summary>
        /// 银联任意门重打印处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {

            int li_ret;
            string ls_OrgSerialNo;
            string ls_returns = "";
            string ls_type = "";
            string ls_path = @"c:\gmc";
            StringBuilder str;

            // Unlike UnionPay_Reprint, this variant always asks for an original serial number,
            // whichever payment type was chosen.
            _auo_param = auo_param;
            #region 动态库判断及支付类型判断

            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            ls_type = "00";
            switch (ls_returns)
            {
                case "微信支付宝(F2)":
                    ls_type = "01";
                    break;
            }

            #endregion

            #region 银行任意门重打印
            // RetType holds "重打印" only while the form is shown, the same pattern the void and
            // refund use with their own values.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new obj_memobank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            obj_memobank.ShowDialog();
            _auo_param.RetType = "";

            // The serial entered here replaces the fixed "000000" that UnionPay_Reprint sends.
            ls_OrgSerialNo = obj_memobank.OrgSerialNo;

            // An empty Returns means cancel; nothing is sent to the native library.
            if (obj_memobank.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }

            #endregion

            //"重打"
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "04" +
                new string(' ', 32) + ("000000" + ls_OrgSerialNo.Trim()).Substring(("000000" + ls_OrgSerialNo.Trim()).Length - 6, 6) + new string(' ', 53));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            // The request built above reuses UnionPay_Reprint's 111-character layout with code
            // "04". The entered serial is reduced to its last six characters with zero-padding, so
            // "42" is sent as "000042".
            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Reprint_Anyone 传入参数：" + str.ToString(), null);
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Reprint_Anyone 传出参数：" + outputdata.ToString(), null);

                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "重打印失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // A missing receipt file is logged but does not turn a "00" reply into a failure.
                string lsPrintFile = ls_path + "\\receipt.txt";

                if (!File.Exists(lsPrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + lsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = lsPrintFile;


                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + li_ret.ToString() + "]", null);                
                _auo_param.msg = "重打印完成!";
                return 1;
            }

            catch (Exception Ex)
            {
                string ls_Message = "UnionPay_Reprint_Anyone 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }
        #endregion
        
        #region 银联退货处理

        /// <summary>
        /// 银联退货处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            int li_ret;
            string ls_type, ls_orgNo, ls_orgDate;
            string ls_returns = "";
            string ls_Orgreturns = "";
            string ls_path = @"c:\gmc";
            StringBuilder str;

            // Only the folder and DLL checks come before the refund-type selection; the MobilePay
            // dialog is shown only if the refund continues past it.
            _auo_param = auo_param;
            #region 动态库判断及支付类型判断

            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            #region 加入银行撤销
            // The first dialog chooses between a void and a refund before any payment-way choice
            // is made.
            Km_UnionRetTypeSelect a = new Km_UnionRetTypeSelect();
            a.ShowDialog();

            Km_Log.WriteLog("UnionPay", "交易选择：" + a.Returns, null);

            // An empty selection cancels the whole operation with -1.
            if (a.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // Only "撤消交易" is diverted. Any other non-empty selection falls through and continues
            // as a refund.
            switch (a.Returns)
            {
                case "撤消交易":
                    // Delegates with the same parameter object, so UnionPay_Recall repeats the
                    // folder, DLL and MobilePay checks and shows its own dialogs; its return value
                    // and msg become this method's result.
                    return UnionPay_Recall(auo_param);
            }

            #endregion

            // Reached only for a refund; below 2 the default branch below handles it as a
            // bank-card refund.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway addpay = new Km_UnionPayway(_auo_param);
                addpay.ShowDialog();

                ls_returns = addpay.Returns;
            }

            #endregion
            //退货
            switch (ls_returns)
            {
                // For this option the original reference and date fields are sent as blanks, and
                // the text from the info dialog fills the 50-character tail.
                case "微信支付宝(F2)":
                    ls_type = "01";
                    Km_UnionPaywayInfo inputInfo = new Km_UnionPaywayInfo("W1");
                    inputInfo.ShowDialog();
                    ls_Orgreturns = inputInfo.Returns;

                    if (ls_Orgreturns == "")
                    {
                        _auo_param.msg = "取消微信支付宝退货操作!";
                        return -1;
                    }

                    // These blank values keep the date and reference fields at their fixed widths
                    // of 8 and 12 in the request.
                    ls_orgNo = new string(' ', 12);
                    ls_orgDate = new string(' ', 8);

                    break;
                // Any other payment way is handled as a bank-card refund that needs the original
                // reference number and date.
                default:
                    ls_type = "00";
                    ls_returns = "";
                    #region 银行任意门退货
                    // RetType is set to "退货" only while the form is open.
                    _auo_param.RetType = "退货";
                    Km_UnionRetMemoBankForm_new obj_memobank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                    obj_memobank.ShowDialog();
                    _auo_param.RetType = "";

                    // Cancelling the form returns -1 before the original values are read.
                    if (obj_memobank.Returns == "")
                    {
                        _auo_param.msg = "取消银联退货交易操作";
                        return -1;
                    }

                    // The reference number comes from OrgSerialNo and the date from OrgAuthId.
                    // Neither is padded here, so the request keeps its layout only if the form
                    // returns exactly 12 and 8 characters.
                    ls_orgNo = obj_memobank.OrgSerialNo;
                    ls_orgDate = obj_memobank.OrgAuthId;

                    break;
                #endregion
            }

            // Layout after the 20-character header with code "02": 12-digit amount in cents,
            // 8-character date, 12-character reference, 9 spaces and a 50-character tail, 111
            // characters in all. The date comes before the reference even though the form asks for
            // the reference first.
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "02" +
                Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ls_orgDate + ls_orgNo + new string(' ', 9) +
                ls_Orgreturns + new string(' ', 50 - ls_Orgreturns.Length));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Return 传入参数：" + str.ToString(), null);
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Return 传出参数：" + outputdata.ToString(), null);

                // Same success rule as the other operations: reply code "00" at the start,
                // description at characters 44 to 83.
                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "退货失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                string lsPrintFile = ls_path + "\\receipt.txt";

                if (!File.Exists(lsPrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + lsPrintFile + "不存在!", null);
                }
                _auo_param.PrintFile = lsPrintFile;

                Km_Log.WriteLog("UnionPay", "退货成功!---[" + li_ret.ToString() + "]", null);

                // As in the void, the card number is read from reply characters 6 to 25, and only
                // after a successful result.
                _auo_param.CardNo = outputdata.ToString().Substring(6, 20);
                _auo_param.msg = "退货交易完成!";

                return 1;
            }

            catch (Exception Ex)
            {
                string ls_Message = "UnionPay_Return 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }

        #endregion

        #region 银联消费处理

        /// <summary>
        /// 银联消费处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            int li_ret;
            string ls_type;
            string ls_returns = "";
            string ls_Orgreturns = "";
            string ls_path = @"c:\gmc";
            StringBuilder str;

            // Sale follows the void's pattern but asks for no original transaction; the only extra
            // input is the info-dialog text for the recognized option.
            _auo_param = auo_param;
            #region 动态库判断及支付类型判断

            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            // For the recognized option ls_type becomes "01" and the dialog text is required.
            // Every other result is sent as type "00" with an empty tail.
            switch (ls_returns)
            {
                case "微信支付宝(F2)":
                    ls_type = "01";
                    // The "W" argument differs from the "W1" that the void and refund pass; the
                    // returned text must fit in the 50-character tail.
                    Km_UnionPaywayInfo inputInfo = new Km_UnionPaywayInfo("W");
                    inputInfo.ShowDialog();
                    ls_Orgreturns = inputInfo.Returns;

                    if (ls_Orgreturns == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作!";
                        return -1;
                    }

                    break;
                // ls_returns is cleared here, but it is not read again after the switch.
                default:
                    ls_type = "00";
                    ls_returns = "";
                    break;
            }
            #endregion

            // Layout after the 20-character header with code "00": 12-digit amount in cents, 29
            // spaces and a 50-character tail, 111 characters in all. For example, SaleMoney 12.34
            // is sent as "000000001234".
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "00" +
                Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 29) + 
                ls_Orgreturns + new string(' ', 50 - ls_Orgreturns.Length));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Sale 传入参数：" + str.ToString(), null);
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Sale 传出参数：" + outputdata.ToString(), null);

                // A non-"00" code fails the sale, and the terminal's description is copied into
                // msg.
                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "消费失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // The receipt path is set after a successful sale even if the file was not
                // written.
                string lsPrintFile = ls_path + "\\receipt.txt";
                
                if (!File.Exists(lsPrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + lsPrintFile + "不存在!", null);
                }
                // Unlike the void and refund, a sale does not read CardNo from the reply.
                _auo_param.PrintFile = lsPrintFile;

                
                Km_Log.WriteLog("UnionPay", "消费成功!---[" + li_ret.ToString() + "]", null);
                _auo_param.msg = "消费交易完成!";

                return 1;
            }

            catch (Exception Ex)
            {
                string ls_Message = "UnionPay_Sale 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }

        #endregion

        #region 银联结算处理

        /// <summary>
        /// 银联结算处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            int li_ret;
            string ls_type = "";
            string ls_returns = "";
            string ls_path = @"c:\gmc";
            StringBuilder str;

            // Settlement takes no amount or original transaction; it needs only the header and the
            // operation code.
            _auo_param = auo_param;
            #region 动态库判断及支付类型判断

            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            // As in the balance query, only the one recognized option switches the type to "01".
            ls_type = "00";
            switch (ls_returns)
            {
                case "微信支付宝(F2)":
                    ls_type = "01";
                    break;
            }

            #endregion

            // Layout: the 20-character header with code "06" and 91 spaces, the same length and
            // shape as the balance request.
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "06" + new string(' ', 91));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Settle 传入参数：" + str.ToString(), null);
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Settle 传出参数：" + outputdata.ToString(), null);

                // The reply is checked the same way; on failure the 40-character description goes
                // to both the log and msg.
                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "结算失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // Settlement hands back a receipt path like the void, refund, sale and reprints;
                // the balance query and sign-in do not.
                string lsPrintFile = ls_path + "\\receipt.txt";
                
                if (!File.Exists(lsPrintFile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + lsPrintFile + "不存在!", null);
                }

                _auo_param.PrintFile = lsPrintFile;
                
                Km_Log.WriteLog("UnionPay", "结算成功!---[" + li_ret.ToString() + "]", null);                
                _auo_param.msg = "结算交易完成!";

                return 1;
            }

            catch (Exception Ex)
            {
                string ls_Message = "UnionPay_Settle 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }

        #endregion

        #region 银联签到处理

        /// <summary>
        /// 银联签到处理
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {

            int li_ret;
            string ls_type = "";
            string ls_returns = "";
            string ls_path = @"c:\gmc";
            StringBuilder str;

            // Sign-in uses the same preliminary checks and optional payment-way dialog as the
            // balance query.
            _auo_param = auo_param;
            #region 动态库判断及支付类型判断

            if (!Directory.Exists(ls_path))
            {
                _auo_param.msg = "请先在" + ls_path + "目录下安装银联商务系统!";
                return -1;
            }

            if (!File.Exists(ls_path + "\\posinf.dll"))
            {
                _auo_param.msg = ls_path + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                //选择支付类型
                Km_UnionPayway a = new Km_UnionPayway(_auo_param);
                a.ShowDialog();

                ls_returns = a.Returns;
            }

            ls_type = "00";
            switch (ls_returns)
            {
                case "微信支付宝(F2)":
                    ls_type = "01";
                    break;
            }

            #endregion

            // Layout: the 20-character header with code "05" and 91 spaces, 111 characters,
            // differing from the balance request only in its operation code.
            str = new StringBuilder(ls_type +
                _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
                _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "05" + new string(' ', 91));

            //接收交易返回数据
            StringBuilder outputdata = new StringBuilder(362);

            try
            {//交易动态库
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Signin 传入参数：" + str.ToString(), null);
                li_ret = bankall(str, outputdata);
                Km_Log.WriteLog("UnionPay", "YS2.UnionPay_Signin 传出参数：" + outputdata.ToString(), null);

                // Only the leading "00" marks success; characters 44 to 83 give the failure
                // description.
                if (outputdata.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + outputdata.ToString().Substring(0, 2) +
                        "],描述" + outputdata.ToString().Substring(44, 40), null);
                    _auo_param.msg = "签到失败：[" + outputdata.ToString().Substring(0, 2) +
                         "],描述" + outputdata.ToString().Substring(44, 40);
                    return -1;
                }

                // No receipt path or card number is set; success is reported only through msg and
                // the return value 1.
                Km_Log.WriteLog("UnionPay", "签到成功!---[" + li_ret.ToString() + "]", null);                
                _auo_param.msg = "签到成功!";

                return 1;
            }

            catch (Exception Ex)
            {
                string ls_Message = "UnionPay_Signin 异常：" + Ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_Message, null);
                _auo_param.msg = "提示:" + ls_Message;
                return -1;
            }
        }
        #endregion

    }
}

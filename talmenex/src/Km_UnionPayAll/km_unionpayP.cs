/*
 * Runs card transactions through the bankall export of C:\gmc\posinf.dll. Each public method
 * stores the caller's parameter object and builds a fixed-width request whose two-digit code
 * selects the operation: 00 sale, 01 recall, 02 return, 03 balance, 05 sign-in, and 06 for both
 * settle and reprint. It passes that request with a reply buffer of capacity 148 to wf_execute,
 * which checks that the DLL file exists, logs the request and reply, and returns the DLL's code or
 * -1. Callers treat a negative code as a DLL failure; otherwise they take success from the reply's
 * first two characters and the failure text from offset 44. Recall, return and reprint first show
 * Km_UnionRetMemoBankForm to collect details of the original transaction.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using talmenex;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 上海银联商务(双商电子支付V2.0)
    /// </summary>
    public class Km_UnionPayp : Km_UnionPayClass
    {
        /// <summary>
        /// 定义的参数变量
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Joins a letter, a display label and, after the '*', this class's own name.
        /// </summary>
        public static string UnionType = "P:银联商务(上海)V2.0*Km_UnionPayp";

        #region

        /// <summary>
        /// Bound to a fixed path. wf_execute checks that this file exists first; otherwise a
        /// missing file would show up only as an exception from the call.
        /// </summary>
        [DllImport(@"C:\gmc\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int bankall(StringBuilder request, StringBuilder response);


        #endregion

        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //银卡
            StringBuilder param;
            StringBuilder result;
            // Amount in cents as 12 digits; for example, 12.34 gives "000000001234". It is rounded
            // by Convert.ToInt32, and a value above int.MaxValue cents throws.
            string moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            // Layout: CashNo and OperNo each padded with spaces to 8, the two-digit code, the
            // 12-digit amount, an 8-character field, a 12-character field, a 6-character field and
            // "000". That totals 8+8+2+12+8+12+6+3 = 59 characters. Math.Max stops a longer ID
            // from throwing, but a longer ID then lengthens the request and moves every later
            // field.
            param = new StringBuilder(
                _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "03" + moutch + new string(' ', 8) + new string(' ', 12) + new string(' ', 6) + "000");
            // Reply buffer of capacity 148. The failure text read below spans offsets 44 to 83.
            result = new StringBuilder(148);
            int iret = wf_execute(param, result);
            // A negative code means wf_execute or the DLL failed and there is no usable reply. Any
            // non-negative code falls through to the reply check, whatever its value.
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "查询余额操作完成!", null);
                _auo_param.msg = "查询余额操作完成!";
                return 1;
            }  
            Km_Log.WriteLog("UnionPay", "查询余额失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
            _auo_param.msg = "查询余额失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40);
            return -1;
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // RetType is set only while the dialog is shown and is cleared right after it closes,
            // so by the time wf_execute runs it is empty.
            _auo_param.RetType = "撤消交易";
            //银卡
            StringBuilder param;
            StringBuilder result;
            string orgauthid, orgserialno, moutch;//原授权码,金额,原商户系统流水号
            int iret;

            Km_UnionRetMemoBankForm inputOrderidBankForm = new Km_UnionRetMemoBankForm(auo_param);
            inputOrderidBankForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the form is treated as the operator cancelling, and no DLL
            // call is made.
            if (inputOrderidBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            orgserialno = inputOrderidBankForm.OrgSerialNo;
            orgauthid = inputOrderidBankForm.OrgAuthId;
            moutch = System.Convert.ToInt32(System.Convert.ToDouble(orgauthid) * 100).ToString("000000000000");//撤消记录(原小票)的交易金额
            // Same layout as a sale, with code 01. The original serial number goes into the
            // 6-character field, right-padded with zeros, so "123" becomes "123000". More than 6
            // characters makes the padding count negative, and new string throws.
            param = new StringBuilder(
                 _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "01" + moutch + new string(' ', 8) + new string(' ', 12) + orgserialno + new string('0', 6-orgserialno.Length) + "000");
            result = new StringBuilder(148);
            iret = wf_execute(param, result);
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "撤销操作完成!", null);
                string pprintfile = "C:\\gmc\\receipt.txt";
                // On success, the receipt path is returned through PrintFile; recall, return and
                // sale all use the same file.
                _auo_param.PrintFile = pprintfile;
                _auo_param.msg = "撤销操作完成!";
                return 1;
            }
            else
            {

                Km_Log.WriteLog("UnionPay", "撤销操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
                _auo_param.msg = "撤销操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over";
                return -1;
            }

        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            //银卡
            StringBuilder param;
            StringBuilder result;
            string orgserialno;
            string moutch;
            int iret;

            Km_UnionRetMemoBankForm inputOrderidBankForm = new Km_UnionRetMemoBankForm(auo_param);
            inputOrderidBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (inputOrderidBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }

            orgserialno = inputOrderidBankForm.OrgSerialNo;
            // Reprint sends a zero amount. Its request differs from settlement, which also uses
            // code 06, only by the serial number in the 6-character field.
            moutch = "000000000000";

            param = new StringBuilder(
                 _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "06" + moutch + new string(' ', 8) + new string(' ', 12) + orgserialno + new string('0', 6-orgserialno.Length) + "000");
            result = new StringBuilder(148);
            iret = wf_execute(param, result);
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "重打印操作完成!", null);
                _auo_param.msg = "重打印操作完成!";
                return 1;  
            }
            else
            {

                Km_Log.WriteLog("UnionPay", "重打印操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
                _auo_param.msg = "重打印操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40);
                return -1;
            }

        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param.RetType = "退货交易";
            //银卡
            StringBuilder param;
            StringBuilder result;
            string orgauthid, orgserialno, moutch, orgrrn;//原授权码,金额,原商户系统流水号,原系统参考号
            int iret;

            Km_UnionRetMemoBankForm inputOrderidBankForm = new Km_UnionRetMemoBankForm(auo_param);
            inputOrderidBankForm.ShowDialog();
            _auo_param.RetType = "";
            if (inputOrderidBankForm.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }
            // OrgSerialNo goes into the 12-character field and OrgAuthId into the 8-character
            // field, both right-padded with zeros. OrgAuthId also supplies the amount, as in
            // recall. For example, OrgAuthId "12.5" becomes "12.50000" in the field and
            // "000000001250" as the amount.
            orgrrn = inputOrderidBankForm.OrgSerialNo;
            orgserialno = inputOrderidBankForm.OrgAuthId;
            orgauthid = inputOrderidBankForm.OrgAuthId; 
            // An OrgAuthId longer than 8 characters or an OrgSerialNo longer than 12 makes a
            // padding count negative, and the request build below throws.
            moutch = System.Convert.ToInt32(System.Convert.ToDouble(orgauthid) * 100).ToString("000000000000");//退货记录(原小票)的交易金额
            //退货消费
            param = new StringBuilder(
                 _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "02" + moutch + orgserialno + new string('0', 8-orgserialno.Length) + orgrrn + new string('0', 12-orgrrn.Length) + new string(' ', 6) + "000");
            result = new StringBuilder(148);
            iret = wf_execute(param, result);
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00") 
            {
                Km_Log.WriteLog("UnionPay", "退货操作完成!", null);
                _auo_param.msg = "退货操作完成!";
                string pprintfile = "C:\\gmc\\receipt.txt";
                _auo_param.PrintFile = pprintfile;
                return 1;
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "退货操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
                _auo_param.msg = "退货操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40);
                return -1;
            }

        } 

        /// <summary>
        /// Code 00 with the current SaleMoney; the three original-transaction fields are left
        /// blank.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //银卡
            StringBuilder param;
            StringBuilder result;
            string moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            param = new StringBuilder(
                _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "00" + moutch + new string(' ', 8) + new string(' ', 12) + new string(' ', 6) + "000");
            result = new StringBuilder(148);
            int iret = wf_execute(param, result);
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "消费操作完成!", null);
                _auo_param.msg = "消费操作完成!";
                string pprintfile = "C:\\gmc\\receipt.txt";
                _auo_param.PrintFile = pprintfile;
            
                return 1;
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "消费操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
                _auo_param.msg = "消费操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40);
                return -1;
            }


        }

        /// <summary>
        /// Code 06 with blank original-transaction fields. A blank 6-character field is what tells
        /// it apart from a reprint.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //银卡
            StringBuilder param;
            StringBuilder result;
            string moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            param = new StringBuilder(
                _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "06" + moutch + new string(' ', 8) + new string(' ', 12) + new string(' ', 6) + "000");
            result = new StringBuilder(148);
            int iret = wf_execute(param, result);
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "结算操作完成!", null);
                _auo_param.msg = "结算操作完成!";
                return 1;
            }
            Km_Log.WriteLog("UnionPay", "结算操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
            _auo_param.msg = "结算操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40);
            return -1;

        }

        /// <summary>
        /// Code 05. SaleMoney is still sent in the amount field.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //银卡
            StringBuilder param;
            StringBuilder result;
            string moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            param = new StringBuilder(
                _auo_param.CashNo + new string(' ', Math.Max(0, 8 - _auo_param.CashNo.Length)) + _auo_param.OperNo + new string(' ', Math.Max(0, 8 - _auo_param.OperNo.Length))
                 + "05" + moutch + new string(' ', 8) + new string(' ', 12) + new string(' ', 6) + "000");
            result = new StringBuilder(148);
            int iret = wf_execute(param, result);
            if (iret < 0)
            {
                Km_Log.WriteLog("UnionPay", "DLL调用失败！**" + iret.ToString() + "**over",null);
                _auo_param.msg = "DLL调用失败！";
                return -1;
            }
            if (result.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "签到操作完成!", null);
                _auo_param.msg = "签到操作完成!";
                return 1;
            }
            Km_Log.WriteLog("UnionPay", "签到操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40) + "over", null);
            _auo_param.msg = "签到操作失败:" + result.ToString().Substring(0, 2) + ",错误信息:" + result.ToString().Substring(44, 40);
            return -1;
        }

        /// <summary>
        /// P6 自定义函数, 调用DLL返回0表示成功
        /// </summary>
        /// <param name="param">输入字符串</param>
        /// <param name="result">输出字符串</param>
        private int wf_execute(StringBuilder param, StringBuilder result)
        {
            int iret;
            // Same fixed path as the import, checked before the call so that a missing file gives
            // a readable message instead of an exception.
            String fdllpath = @"C:\gmc\posinf.dll";
            if (!System.IO.File.Exists(fdllpath))
            {
                Km_Log.WriteLog("UnionPay", "文件路径" + fdllpath + "不存在！",null);
                _auo_param.msg = "文件路径" + fdllpath + "不存在！,请先在" + fdllpath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!System.IO.File.Exists(@"C:\GMC\SYSTEM.INI"))
            {
                int imax,i;
                Km_IniFile ini = new Km_IniFile(@"C:\gmc\SYSTEM.INI");
                imax = ini.ReadInt("parm", "incom", 10);
                for (i = 1; i <= imax; i++)
                {
                    param = param.Append(new StringBuilder(10));
                }
                imax = ini.ReadInt("parm", "outcom", 25);
                for (i = 1; i <= imax; i++)
                {
                    result = result.Append(new StringBuilder(10));
                }
            }
            // Logs the request and reply in full between separator lines, so each call can be
            // matched with its reply in the log.
            Km_Log.WriteLog("UnionPay", "==========================",null);
            Km_Log.WriteLog("UnionPay", "++message_in ++++incom=" + param + "**over", null);
                
            Km_Log.WriteLog("UnionPay", "bank.dll_start",null); 
            try
            {
                // The DLL writes its reply into result, and its code is returned unchanged.
                iret = Km_UnionPayAll.Km_UnionPayp.bankall(param, result);
            }
            catch (Exception ex)
            {
                // Quotes RetType, which is empty by now on the paths that showed the form. Callers
                // replace msg with their own DLL-failure text when they get -1, so this detail
                // remains only in the log.
                string strerr = "使用" + _auo_param.RetType + "异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strerr, null);
                _auo_param.msg = "提示:" + strerr;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "++message_out++++outcom=" + result + "**over",null);
            Km_Log.WriteLog("UnionPay", "==========================",null);
            return iret;
        }
    }
}

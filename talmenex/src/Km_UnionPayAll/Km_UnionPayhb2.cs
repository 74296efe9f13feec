/*
 * Drives wallet-code sales and returns through the native mispos function in bankpos.dll.
 * UnionPay_Sale and UnionPay_Return first check that the DLL file exists and that MobilePay is at
 * least 2. Each then asks the cashier for a code in a dialog, builds one fixed-width request
 * string, calls mispos and reads the reply by position. Errors go into the parameter object's msg
 * with a return of -1; on success PrintFile points at the receipt file when it exists and the
 * method returns 1. UnionPay_Return hands off to UnionPay_Recall when the cashier chooses
 * cancellation.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayhb2 : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object of the current call so its msg and PrintFile can be set; each
        /// public method replaces it on entry.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// The request buffer carries the fixed-width input and the response buffer receives the
        /// reply; both are marshaled as ANSI text, and the callers size the response buffer at 1024
        /// characters.
        /// </summary>
        [DllImport(@"C:\gmc\bankpos.dll", EntryPoint = "mispos", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int mispos(StringBuilder request, StringBuilder response);

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int j;
            string sCardNum = "";
            string sCardOldNum = "";
            string sAmount;
            string sExpireDate = "";
            string sPosid;
            string sOperid;
            string INPUT;

            var RetStr = new System.Text.StringBuilder(1024);

            string trans_type = "";    //交易类型：09--消费 02--消费撤销 18--退货 

            //判断交易是否支持
            if (!(File.Exists(@"C:\gmc\bankpos.dll")))
            {
                _auo_param.msg = "C:\\gmc目录下未找到动态库文件bankpos.dll!";
                return (-1);
            }

            #region 选择交易类型
            Km_UnionRetTypeSelect Ret_Type_Frm = new Km_UnionRetTypeSelect();
            Ret_Type_Frm.ShowDialog();
            // An empty Returns means the selection dialog was closed without a choice.
            if (Ret_Type_Frm.Returns == "")
            {
                MessageBox.Show("取消交易选择", "提示");
                return (-1);
            }
            // Cancellation is handled wholly by UnionPay_Recall, and its result is returned as is.
            if (Ret_Type_Frm.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }
            trans_type = "09";
            #endregion

            // Int32.Parse throws on a non-numeric MobilePay, and this check sits outside the try
            // block, so such an exception leaves the method.
            if (Int32.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请找商务授权站点2！";
                return -1;
            }
            // This is the transaction type placed in the request; the 09 assigned after the dialog
            // is replaced before the request is built.
            trans_type = "18";

            // The text entered in this dialog travels in the 30-character field near the end of
            // the request; empty input cancels the return.
            var InfoForm = new Km_UnionPaywayInfo("D");
            InfoForm.ShowDialog();
            sExpireDate = InfoForm.Returns;
            if (sExpireDate == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            // Each id is right-padded with spaces to 8 characters; a value longer than 8 makes the
            // padding count negative, and new string then throws before the try block.
            sPosid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length); //收银机编号
            sOperid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length); //收银员编号
            // Amount in hundredths, rounded to a whole number and zero-padded to 12 digits: 12.34
            // becomes 1234 and then 000000001234.
            sAmount = (Convert.ToInt32( _auo_param.SaleMoney * 100.0)).ToString("000000000000");

            string FileName;

            // Request layout, 123 characters in all: posid 8, operid 8, 4 spaces, type 2, amount
            // 12, card number 8 and old card number 12 (both empty here, so all spaces), six
            // zeros, 30 spaces, the dialog code padded to 30, then 000.
            INPUT = sPosid + sOperid + new string(' ', 4) + trans_type + sAmount + sCardNum + new string(' ', 8 - sCardNum.Length)
               + sCardOldNum + new string(' ', 12 - sCardOldNum.Length) + new string('0', 6) + new string(' ', 30) + sExpireDate + new string(' ', 30 - sExpireDate.Length)
                 + "000";
            try
            {
                StringBuilder request = new StringBuilder(INPUT);
                Km_Log.WriteLog("UnionPay", "hb2.UnionPay_Return 传入参数：" + request.ToString());
                j = mispos(request, RetStr);
                Km_Log.WriteLog("UnionPay", "hb2.UnionPay_Return 传出参数：" + RetStr.ToString());
                // The reply is read by position: characters 0-1 hold the result code, where only
                // 00 counts as success, and on failure characters 70-109 supply the description; a
                // failing reply shorter than 110 characters makes Substring throw, which the catch
                // turns into -1.
                if (RetStr.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + RetStr.ToString().Substring(0, 2) + "],描述" + RetStr.ToString().Substring(70, 40) + "!---[" + j.ToString() + "]传入参数: trans = " + trans_type + ",amount = " + sAmount + ",posid = " + sPosid + ",operid = " + sOperid);
                    _auo_param.msg = "退货失败!" + RetStr.ToString().Substring(70, 40);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "退货成功!---[" + j.ToString() + "]");
            }

            catch (Exception Exp)
            {
                string Msg = "UnionPay_Return 返回退货数据异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Msg);
                _auo_param.msg = "提示:" + Msg;
                return (-1);
            }


            // The receipt file is attached only when present; a missing file still returns 1.
            FileName = @"c:\gmc\Receipt.txt";
            if (File.Exists(FileName))
            {
                _auo_param.PrintFile = FileName;
            }
            return (1);
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int j;
            string sAmount;
            string sPosid;
            string sOperid;
            string INPUT;
            string trans_type = "00";     //交易类型：09--消费 02--消费撤销 18--退货 
            string sExpireDate = "";

            var RetStr = new System.Text.StringBuilder(1024);

            #region 判断交易是否支持
            trans_type = "01";
            if (!(File.Exists(@"C:\gmc\bankpos.dll")))
            {
                _auo_param.msg = "C:\\gmc目录下未找到动态库文件bankpos.dll!";
                return (-1);
            }
            if (Int32.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请找商务授权站点2！";
                return -1;
            }
            #endregion

            // The value 06 is the transaction type placed in the request; the earlier assignments
            // are replaced before use.
            trans_type = "06";
            // Mode W dialog; its text fills the 30-character code field, and an empty entry
            // cancels the sale.
            var InfoForm = new Km_UnionPaywayInfo("W");
            InfoForm.ShowDialog();
            sExpireDate = InfoForm.Returns;

            if (sExpireDate == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }

            sPosid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length); //收银机编号
            sOperid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length); //收银员编号

            sAmount = (Convert.ToInt32( auo_param.SaleMoney * 100.0)).ToString("000000000000");
            // Reference number: the trimmed register and operator ids, the current time as
            // yyyyMMddHHmmss, then the last 6 characters of FlowNo after left-padding with zeros,
            // so FlowNo 42 gives 000042 and 1234567 gives 234567.
            string sJnoseqno = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);


            // Same 123-character shape as the return request. It has 26 zeros where the card
            // fields and the zero block go, and the reference number padded to 30 instead of the
            // 30 spaces; a reference longer than 30 characters makes the padding throw.
            INPUT = sPosid + sOperid + new string(' ', 4) + trans_type + sAmount + new string('0', 26) + sJnoseqno + new string(' ', 30 - sJnoseqno.Length)
                + sExpireDate + new string(' ', 30 - sExpireDate.Length) + "000";
            try
            {
                StringBuilder request = new StringBuilder(INPUT);
                Km_Log.WriteLog("UnionPay", "hb2.UnionPay_Sale 传入参数：" + request.ToString());
                j = mispos(request, RetStr);
                Km_Log.WriteLog("UnionPay", "hb2.UnionPay_Sale 传出参数：" + RetStr.ToString());
                // Same positional reply check as UnionPay_Return: 00 in the first two characters
                // means success, and the description sits at 70-109.
                if (RetStr.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败：[" + RetStr.ToString().Substring(0, 2) + "],描述" + RetStr.ToString().Substring(70, 40) + "!---[" + j.ToString() + "]传入参数: trans = " + trans_type + ",money = " + sAmount + ",posid = " + sPosid + ",operid = " + sOperid);
                    _auo_param.msg = "消费失败!" + RetStr.ToString().Substring(70, 40);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "消费成功!---[" + j.ToString() + "]");
            }

            catch (Exception Exp)
            {
                string Msg = "UnionPay_Sale 返回消费数据异常:" + Exp.Message.ToString();
                Km_Log.WriteLog("UnionPay", Msg);
                _auo_param.msg = "提示:" + Msg;
                return (-1);
            }

            string FileName = @"c:\gmc\Receipt.txt";
            if (File.Exists(FileName))
            {
                _auo_param.PrintFile = FileName;
            }
            return (1);
        }
    }
}

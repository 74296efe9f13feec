/*
 * Drives a POS terminal through the bankall export of C:\gmc\posinf.dll for the operations
 * Km_UnionPayClass declares: balance, sale, recall, return, settle, sign-in and two reprints. Each
 * operation stores the caller's parameter and checks that c:\gmc and posinf.dll exist. It then
 * builds a 111-character request ("00", cashier and operator numbers padded to 8, a two-character
 * type code, operation fields, space padding), logs it, calls bankall and logs the reply. A reply
 * starting "00" returns 1. Any other reply leaves the try and gets a failure message; exceptions
 * return -1 with their text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 银联商务v1.3.2(成都鼎亿恒鑫)POS机具银联交易控件类
    /// </summary>
    public class Km_UnionPaydyhx : Km_UnionPayClass
    {
        /// <summary>
        /// 要返回给后台应用程序的参数
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// 控件类型串
        /// </summary>
        public static string UnionType = "DYHX:银联商务v1.3.2(成都鼎亿恒鑫)*Km_UnionPaydyhx";

        /// <summary>
        /// 银联商务统一交易处理函数，参照《银联商务v1.3.2(成都鼎亿恒鑫)参考手册.pdf》
        /// </summary>
        /// <param name="request">交易请求参数，</param>
        /// <param name="response">交易响应参数，</param>
        [DllImport("C:\\gmc\\posinf.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int bankall(string request, StringBuilder response);

        /// <summary>
        /// 银行查余额操作
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The field is replaced on each call. msg and CardNo are written back into this
            // caller-supplied object.
            _auo_param = auo_param;
            string Mess,Result;
            // This folder literal and the absolute DllImport path above name the same place.
            // Changing one without the other makes the existence checks and the actual load
            // disagree.
            string sysPath = "c:\\gmc";
            // Response buffer of 1024; a failure text is read from offset 44, up to 40 characters.
            StringBuilder strout = new StringBuilder(1024);
            // The DLL is only loaded on the first bankall call. Checking the folder and file first
            // turns a missing install into a specific message, instead of the load exception text
            // the catch would report.
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Layout: "00" at 0..1, cashier number at 2..9, operator number at 10..17, type "03"
            // at 18..19, then 91 spaces, 111 characters in all. A cashier or operator number
            // longer than 8 gives a negative space count. The ArgumentOutOfRangeException is
            // thrown before the try, so it escapes to the caller.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                +"03"+ new string(' ',91);

            try
            {
                Km_Log.WriteLog("dl.uf_balance传入参数：=" + Mess, "");
                // The int that bankall returns is not read; the outcome is judged only from the
                // reply text.
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_balance返回参数：=" + strout.ToString(), "");
                // A reply shorter than two characters throws here and is reported by the catch.
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
            }
            catch (Exception er)
            {
                // Every exception in the try ends here, including a failure to load the DLL and a
                // short reply at the status read. msg carries the exception message.
                Result = "UnionPay_Balance 返回查余数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }

            // Every non-success reply falls through to here. The failure text is the 40 characters
            // at offset 44; this read is outside the try, so it is limited to what the reply holds.
            _auo_param.msg = "查余额失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }

        /// <summary>
        /// 银行消费操作
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess,Result;
            int n_ret;
            string sysPath = "c:\\gmc";
            StringBuilder strout = new StringBuilder(1024);
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            // Sale request: type "00" at 18..19, then the amount in hundredths as 12 zero-padded
            // digits at 20..31, then 79 spaces; FlowNo is not sent. For example, 12.34 is sent as
            // 000000001234. An amount above 21474836.47 overflows Convert.ToInt32, which throws
            // before the try.
            Mess =
                "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                + "00" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")
                + new string(' ', 79);

            try
            {
                Km_Log.WriteLog("dl.uf_sale传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_sale返回参数：=" + strout.ToString(), "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费成功";
                    // The card number is read from offsets 6..25. A reply under 26 characters
                    // throws, and the catch reports it with -1. Success sets only msg and CardNo,
                    // so PrintFile is left untouched.
                    auo_param.CardNo = strout.ToString().Substring(6, 20);
                    return 1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Sale 返回消费数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                n_ret = -1;
                return n_ret;
            }

            // Worked case: a 60-character reply adds the 16 characters at 44..59. A reply of 44
            // characters or fewer adds nothing after the prefix.
            _auo_param.msg = "消费失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }


        /// <summary>
        /// 银行撤消操作
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, orgout, Result;
            string sysPath = "c:\\gmc";
            StringBuilder strout = new StringBuilder(1024);
            // The install checks run before the dialog, so a missing DLL is reported without
            // asking the user for anything.
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            // RetType is set on the shared parameter object before the object is passed to the
            // form, and it is left set when this method returns.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new myretbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            myretbank.ShowDialog();

            // An empty Returns means the dialog was cancelled: nothing is sent and -1 is returned.
            if (myretbank.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            orgout = myretbank.OrgSerialNo;

            // Recall request: type "01", then 32 spaces over the position where a sale carries its
            // amount, so no amount is sent. The dialog's serial follows at offset 52, then 53
            // spaces. A 6-character serial gives 111 characters; the serial's length is not
            // checked.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                + "01" + new string(' ',32)+ orgout+new string(' ',53);

            try
            {
                Km_Log.WriteLog("dl.uf_recall传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_recall返回参数：=" + strout.ToString(), "");

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    // The card number comes from the same offsets 6..25 as in a sale.
                    auo_param.CardNo = strout.ToString().Substring(6, 20);
                    return 1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Recall 返回撤消数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }

            _auo_param.msg = "撤消失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }


        /// <summary>
        /// 银行退货操作
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, orgout, orgdate, Result;
            string sysPath = "c:\\gmc";
            int n_ret;
            StringBuilder strout = new StringBuilder(1024);
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            // RetType holds this value only while the dialog is open. It is cleared right after,
            // even when the user cancels.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new myretbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8");
            myretbank.ShowDialog();
            _auo_param.RetType = "";
            if (myretbank.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }

            orgout = myretbank.OrgSerialNo;
            orgdate = myretbank.OrgAuthId;


            // Return request: type "02" and the amount at 20..31 as in a sale, then orgdate (the
            // form's OrgAuthId) and orgout (its OrgSerialNo) back to back, then 59 spaces. An
            // 8-character orgdate and a 12-character orgout sit at 32..39 and 40..51, which gives
            // 111 characters.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                + "02" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")+ orgdate+ orgout+ new string(' ', 59);
            
            try
            {
                Km_Log.WriteLog("dl.uf_return传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_return返回参数：=" + strout.ToString(), "");

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                    auo_param.CardNo = strout.ToString().Substring(6, 20);
                    return 1;
                }

            }
            catch (Exception er)
            {
                Result = "UnionPay_Return 返回退货数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                n_ret = -1;
                return n_ret;
            }

            _auo_param.msg = "退货交易失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }


        /// <summary>
        /// 银行结算操作
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess,  Result;
            string sysPath = "c:\\gmc";
            StringBuilder strout = new StringBuilder(1024);
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            // Settlement sends only the header with type "06" and 91 spaces, like balance and
            // sign-in.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                +"06"+ new string(' ',91);

            try
            {
                Km_Log.WriteLog("dl.uf_settle传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_settle返回参数：=" + strout.ToString(), "");

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // Success returns without reading anything further from the reply.
                    _auo_param.msg = "结算成功";
                    return 1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Settle 返回结算数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }

            _auo_param.msg = "结算失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }

        /// <summary>
        /// 银行签到操作
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess,Result;
            string sysPath = "c:\\gmc";
            StringBuilder strout = new StringBuilder(1024);
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            // Sign-in sends the header with type "05" and 91 spaces; no amount or serial.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                + "05" +new string(' ',91);

            try
            {
                Km_Log.WriteLog("dl.uf_signin传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_signin返回参数：=" + strout, "");

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "签到成功";
                    return 1;
                }
            }
            catch (Exception er)
            {
                Result ="UnionPay_Signin 返回签到数据异常:"+er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }

            _auo_param.msg = "签到失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }

        /// <summary>
        /// 银行重打印操作
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, Result;
            string sysPath = "c:\\gmc";
            StringBuilder strout = new StringBuilder(1024);
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            // Reprint request: type "04", 32 spaces, then six '0' characters at 52..57 where
            // Reprint_Anyone places the dialog's serial, then 53 spaces.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                +"04"+ new string(' ',32)+new string('0',6) + new string(' ',53);


            try
            {
                Km_Log.WriteLog("dl.uf_reprint传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_reprint返回参数：=" + strout, "");

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    // Success only sets msg; no receipt file is looked up.
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Reprint 返回重打印数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }

            _auo_param.msg = "重打印失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }

        /// <summary>
        /// 银行重打印任意流水操作
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess,orgout, Result;
            string sysPath = "c:\\gmc";
            StringBuilder strout = new StringBuilder(1024);
            if (!Directory.Exists(sysPath))
            {
                _auo_param.msg = "请先在" + sysPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(sysPath + "\\posinf.dll"))
            {
                _auo_param.msg = sysPath + "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // RetType is set before the dialog and stays set after this method returns.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new myretbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            myretbank.ShowDialog();

            if (myretbank.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            orgout=myretbank.OrgSerialNo;
            // Same layout as Reprint, with the dialog's serial in place of the six zeros. Only a
            // 6-character serial keeps the request at 111 characters.
            Mess = "00" + _auo_param.CashNo + new string(' ', (8 - _auo_param.CashNo.Length))
                + _auo_param.OperNo + new string(' ', (8 - _auo_param.OperNo.Length))
                + "04" + new string(' ', 32) + orgout + new string(' ', 53);

            try
            {
                Km_Log.WriteLog("dl.uf_reprint传入参数：=" + Mess, "");
                bankall(Mess, strout);
                Km_Log.WriteLog("dl.uf_reprint返回参数：=" + strout, "");

                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Reprint 返回重打印数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }

            // The failure message puts FlowNo from the parameter in front of the bounded text
            // taken from offset 44.
            _auo_param.msg = "重打印系统参考号为:" + _auo_param.FlowNo + "重打印失败" + (strout.Length > 44 ? strout.ToString().Substring(44, Math.Min(40, strout.Length - 44)) : "");
            return -1;
        }

    }
}

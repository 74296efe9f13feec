/*
 * Drives a POS card terminal through the native BankTrans export for the operations
 * Km_UnionPayClass declares: balance, sale, recall, return, settle, sign-in and two reprints. Each
 * operation stores the caller's Km_UnionPayParm, builds one fixed-width request of 466 characters,
 * logs it, calls BankTrans with a 465-capacity buffer and logs the reply. The request holds the
 * cashier and operator numbers padded to 20, a two-character type code, the operation's fields and
 * a trailing "666". A reply starting "00" returns 1; otherwise msg gets the 40 characters at
 * offset 422 and -1 is returned. Recall, return and any-receipt reprint first ask for the original
 * transaction through a modal Km_UnionRetMemoBankForm_new.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 联迪商用POS机具银联交易控件类
    /// </summary>
    public class Km_UnionPaydl : Km_UnionPayClass
    {
        /// <summary>
        /// 要返回给后台应用程序的参数
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// 控件类型串
        /// </summary>
        public static string UnionType = "DL:联迪E8X0*Km_UnionPaydl";

        /// <summary>
        /// 银联商务统一交易处理函数，参照《初级社具POS银联交易接口和通讯协议V8.0.pdf》
        /// </summary>
        /// <param name="request">交易请求参数</param>
        /// <param name="response">交易响应参数，465字节</param>
        [DllImport("MisPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTrans(string request, StringBuilder response);

        /// <summary>
        /// 银行查余额操作
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The field is overwritten on every call, so it only refers to the parameter object of
            // the latest operation. All results are written back into that same object.
            _auo_param = auo_param;
            string Mess, Result;

            // BankTrans fills this buffer. The reply is later read at offsets 0, 2 and 422, so
            // each read only succeeds when the returned text reaches that far.
            StringBuilder strout = new StringBuilder(465);

            // Layout: cashier number at 0..19, operator number at 20..39, type "03" at 40..41,
            // then 421 spaces and "666", 466 characters in all. A cashier or operator number
            // longer than 20 makes the space count negative. The resulting
            // ArgumentOutOfRangeException is thrown before the try, so it reaches the caller
            // instead of being turned into msg.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "03" + new string(' ', 421) + "666";

            try
            {
                Km_Log.WriteLog("dl.uf_balance传入参数：=" + Mess, "");
                // The int that BankTrans returns is not read; success or failure is judged only
                // from the reply text.
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_balance返回参数：=" + strout.ToString(), "");
                // Only the first two characters decide the outcome. A reply shorter than two
                // characters throws here and is reported through the catch.
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                else
                {
                    // Reading 40 characters from offset 422 needs a reply of at least 462
                    // characters. A shorter reply throws, and the catch replaces this message with
                    // the exception text.
                    _auo_param.msg = "查余额失败" + strout.ToString().Substring(422, 40);
                    return -1;
                }
            }
            catch (Exception er)
            {
                // Every exception inside the try ends here with -1 and the exception message in
                // msg. That includes exceptions from the native call and from the Substring reads.
                Result = "UnionPay_Balance 返回查余数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
        }

        /// <summary>
        /// 银行消费操作
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, Result;
            int n_ret;
            StringBuilder strout = new StringBuilder(465);

            // Sale request: type "00" at 40, then the amount in hundredths as 12 zero-padded
            // digits at 42..53. Next come 26 spaces, FlowNo padded to 30 at 80..109, 353 spaces
            // and "666", again 466 characters. For example, SaleMoney 12.34 becomes 1234 and is
            // sent as 000000001234. A FlowNo over 30 characters, or an amount above 21474836.47
            // that overflows Convert.ToInt32, throws before the try.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "00" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")
                + new string(' ', 26) + _auo_param.FlowNo + new string(' ', 30 - _auo_param.FlowNo.Length) + new string(' ', 353) + "666";
            try
            {
                Km_Log.WriteLog("dl.uf_sale传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_sale返回参数：=" + strout.ToString(), "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费成功";
                    // The card number is the 20 characters right after the status code. If the
                    // reply is shorter than 22 characters this throws, and the catch turns the
                    // success into -1 with the exception text.
                    _auo_param.CardNo = strout.ToString().Substring(2, 20);
                    // PrintFile is only assigned when AppDir\P_TackSingle.txt exists. Without that
                    // file, PrintFile keeps whatever value the caller left in it.
                    string prfilt = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(prfilt)) { _auo_param.PrintFile = prfilt; }
                    n_ret = 1;
                }
                else
                {
                    _auo_param.msg = "消费失败" + strout.ToString().Substring(422, 40);
                    n_ret = -1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Sale 返回消费数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                n_ret = -1;
            }
            return n_ret;
        }


        /// <summary>
        /// 银行撤消操作
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, orgout, Result;
            int n_ret;
            StringBuilder strout = new StringBuilder(465);

            // RetType is set on the shared parameter object before the object is handed to the
            // form, and this method leaves it set after returning.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new myretbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            myretbank.ShowDialog();

            // An empty Returns from the dialog counts as cancellation: nothing is sent to the
            // terminal and -1 is returned.
            if (myretbank.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            orgout = myretbank.OrgSerialNo;

            // Recall request: type "01" and the amount as in a sale, then 20 spaces and the serial
            // from the dialog. FlowNo padded to 30, 353 spaces and "666" follow. With a
            // 6-character serial, FlowNo starts at 80 as in a sale. The serial's length is not
            // checked, so any other length shifts every later field.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "01" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")
                + new string(' ', 20) + orgout + _auo_param.FlowNo + new string(' ', 30 - _auo_param.FlowNo.Length) + new string(' ', 353) + "666";
            try
            {
                Km_Log.WriteLog("dl.uf_recall传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_recall返回参数：=" + strout.ToString(), "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    // The card number is read from the same offsets 2..21 as in a sale.
                    _auo_param.CardNo = strout.ToString().Substring(2, 20);
                    string prfilt = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(prfilt)) { _auo_param.PrintFile = prfilt; }
                    n_ret = 1;
                }
                else
                {
                    _auo_param.msg = "撤消失败" + strout.ToString().Substring(422, 40);
                    n_ret = -1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Recall 返回撤消数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                n_ret = -1;
            }
            return n_ret;
        }


        /// <summary>
        /// 银行退货操作
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, orgout, orgdate, Result;
            int n_ret;

            StringBuilder strout = new StringBuilder(465);

            // RetType holds this value only while the dialog is open. It is cleared right after,
            // whether or not the user cancels.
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
            // The form's OrgAuthId is used as orgdate and its OrgSerialNo as orgout; in the
            // request orgdate comes first.
            orgdate = myretbank.OrgAuthId;


            // Return request: type "02" and the amount as in a sale, then orgdate and orgout
            // directly after the amount, 6 spaces, FlowNo padded to 30, 353 spaces and "666". An
            // 8-character orgdate and 12-character orgout fill 54..73. With the 6 spaces, FlowNo
            // then lands at 80 like in the other requests.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "02" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")
                + orgdate + orgout + new string(' ', 6) + _auo_param.FlowNo + new string(' ', 30 - _auo_param.FlowNo.Length) + new string(' ', 353) + "666";
            try
            {
                Km_Log.WriteLog("dl.uf_return传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_return返回参数：=" + strout.ToString(), "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                    _auo_param.CardNo = strout.ToString().Substring(2, 20);
                    string prfilt = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(prfilt)) { _auo_param.PrintFile = prfilt; }
                    n_ret = 1;
                }
                else
                {
                    _auo_param.msg = "退货交易失败" + strout.ToString().Substring(422, 40);
                    n_ret = -1;
                }

            }
            catch (Exception er)
            {
                Result = "UnionPay_Return 返回退货数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                n_ret = -1;
            }
            return n_ret;
        }


        /// <summary>
        /// 银行结算操作
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, Result;
            StringBuilder strout = new StringBuilder(465);

            // Settlement uses the same bare layout as the balance query with type "06": no amount,
            // serial or flow number.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "06" + new string(' ', 421) + "666";

            try
            {
                Km_Log.WriteLog("dl.uf_settle传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_settle返回参数：=" + strout.ToString(), "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "结算成功";
                    // On success only the receipt file is picked up; no card number is read from a
                    // settlement reply.
                    string prfilt = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(prfilt)) { _auo_param.PrintFile = prfilt; }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败" + strout.ToString().Substring(422, 40);
                    return -1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Settle 返回结算数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
        }

        /// <summary>
        /// 银行签到操作
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, Result;
            StringBuilder strout = new StringBuilder(465);

            // Sign-in uses type "05" in the same fixed layout. Like the other operations, an
            // exception from the call or the Substring is caught and reported in msg.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "05" + new string(' ', 421) + "666";


            try
            {
                Km_Log.WriteLog("dl.uf_signin传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_signin返回参数：=" + strout, "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "签到成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "签到失败" + strout.ToString().Substring(422, 40);
                    return -1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Signin 返回签到数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
        }

        /// <summary>
        /// 银行重打印操作
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess, Result;
            StringBuilder strout = new StringBuilder(465);

            // Reprint request: type "04", 32 spaces, then six '0' characters at 74..79 where
            // Reprint_Anyone puts the dialog's serial. After that come FlowNo padded to 30 at 80,
            // 353 spaces and "666".
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "04" + new string(' ',32) 
                +new string('0',6)+_auo_param.FlowNo+new string(' ',30-_auo_param.FlowNo.Length)+new string(' ',353)+"666";
            try
            {
                Km_Log.WriteLog("dl.uf_reprint传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_reprint返回参数：=" + strout, "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    string prfilt = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(prfilt)) { _auo_param.PrintFile = prfilt; }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败" + strout.ToString().Substring(422, 40);
                    return -1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Reprint 返回重打印数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
        }

        /// <summary>
        /// 银行重打印任意操作
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string Mess,orgout, Result;
            StringBuilder strout = new StringBuilder(465);
            // RetType is set before the dialog and is not cleared afterwards.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new myretbank = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            myretbank.ShowDialog();

            if (myretbank.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印交易操作";
                return -1;
            }
            orgout = myretbank.OrgSerialNo;
        
            // Same layout as Reprint, with the dialog's serial in place of the six zeros. Only a
            // 6-character serial keeps FlowNo at offset 80 and the request at 466 characters.
            Mess = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length)
                + _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length)
                + "04" + new string(' ', 32)
                + orgout + _auo_param.FlowNo + new string(' ', 30 - _auo_param.FlowNo.Length) + new string(' ', 353) + "666";
            try
            {
                Km_Log.WriteLog("dl.uf_reprint传入参数：=" + Mess, "");
                BankTrans(Mess, strout);
                Km_Log.WriteLog("dl.uf_reprint返回参数：=" + strout, "");
                if (strout.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    string prfilt = _auo_param.AppDir + "\\P_TackSingle.txt";
                    if (File.Exists(prfilt)) { _auo_param.PrintFile = prfilt; }
                    return 1;
                }
                else
                {
                    // The failure message also quotes FlowNo from the parameter, ahead of the
                    // terminal's 40-character text at 422.
                    _auo_param.msg = "重打印系统参考号为:" + _auo_param.FlowNo + "重打印失败" + strout.ToString().Substring(422, 40);
                    return -1;
                }
            }
            catch (Exception er)
            {
                Result = "UnionPay_Reprint 返回重打印数据异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", Result);
                _auo_param.msg = "提示:" + Result;
                return -1;
            }
        }

    }
}

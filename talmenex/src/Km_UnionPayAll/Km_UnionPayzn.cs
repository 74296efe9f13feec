/*
 * Talks to a payment terminal component through COM late binding, one method for each card
 * operation: balance query, void, reprint, refund, sale and sign-in. Every method follows the same
 * path: it stores the caller's parameter object, creates the component from a fixed CLSID, calls
 * one method by name and reads the returned string. The first two characters of that string are a
 * response code, and "00" means success. On success a method returns 1, on failure or exception it
 * returns -1, and either way it writes a result text into the parameter object's msg field, which
 * is how callers get the outcome.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
namespace talmenex.Km_UnionPayAll
{
    //浙江农信接口 v1.2.0
    public class Km_UnionPayzn : Km_UnionPayClass
    {   public static string UnionType = "ZN:浙江农信v1.2.0*Km_UnionPayzn";
        /// <summary>
        /// Has no state to set up, because each operation creates its own COM instance.
        /// </summary>
        public Km_UnionPayzn()
        {
        }
        /// <summary>
        /// Holds the parameter object from the most recent call, not a copy, so writes to msg reach
        /// the caller. It stays set between calls and is overwritten each time a method runs.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        #region 余额查询
        /// <summary>
        /// Calls DoGetBalance with no arguments. Only the response code is checked, and no balance
        /// value is copied into auo_param.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            //交易流程开始
            _auo_param = auo_param;
            System.Text.StringBuilder postring = new StringBuilder(1024);
            string callString = "";
            try
            {

                // GetTypeFromCLSID returns a type even when the class is not registered, so a
                // missing component only fails at CreateInstance with a COMException, which
                // derives from SystemException and is handled by the catch below.
                Type creObjType = Type.GetTypeFromCLSID(new Guid("D21BC6EE-563F-4356-889B-BA8B40BBE41C"));
                // Passing null as the argument array selects the parameterless constructor.
                Object o = Activator.CreateInstance(creObjType, null);
                // Late-bound call by method name, with no arguments. Convert.ToString turns a null
                // result into an empty string.
                postring = new StringBuilder(Convert.ToString(o.GetType().InvokeMember("DoGetBalance", BindingFlags.InvokeMethod, null, o, null)));

                // A result shorter than two characters makes Substring throw
                // ArgumentOutOfRangeException, so an empty reply ends in the catch and returns -1
                // rather than passing this check.
                if (postring.ToString().Substring(0, 2) != "00")
                {
                    callString = " 返回参数：" + postring;
                    Km_Log.WriteLog("UnionPay", callString);
                    // Splits the reply into code and description. For example, a reply of "55xyz"
                    // logs code [55] with description xyz, followed by the cashier and operator
                    // numbers from auo_param.
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + postring.ToString().Substring(0, 2) + "],描述" + postring.ToString().Substring(2, postring.ToString().Length - 2) + "!" + "传入参数: trans = 查余额" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    // Only the two-character code goes to msg, and the description stays in the
                    // log.
                    _auo_param.msg = "查余失败:" + postring.ToString().Substring(0, 2);
                    return -1;
                }
            }
            catch (SystemException e)
            {
                // Catches only SystemException-derived errors, including COM, range and format
                // failures, and reports the exception text both in the log and in msg.
                string tmpstr = "UnionPay_Balance 返回查询余额数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpstr);
                _auo_param.msg = "提示:" + tmpstr;
                return -1;
            }
            // Success is logged here only through msg, with no log entry, unlike the other
            // operations.
            _auo_param.msg = "查余成功！";
            return 1;
        }
        #endregion

        #region 撤销
        /// <summary>
        /// Calls DoRefund with no arguments, so the terminal component receives no amount from this
        /// code.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //交易流程开始
            _auo_param = auo_param;
            System.Text.StringBuilder postring = new StringBuilder(1024);
            string callString = "";
            try
            {

                Type creObjType = Type.GetTypeFromCLSID(new Guid("D21BC6EE-563F-4356-889B-BA8B40BBE41C"));
                Object o = Activator.CreateInstance(creObjType, null);
                // Same late-bound pattern as the balance query, with a different method name.
                postring = new StringBuilder(Convert.ToString(o.GetType().InvokeMember("DoRefund", BindingFlags.InvokeMethod, null, o, null)));

                if (postring.ToString().Substring(0, 2) != "00")
                {
                    callString = " 返回参数：" + postring;
                    Km_Log.WriteLog("UnionPay", callString);
                    // The amount shown here is SaleMoney in cents padded to twelve digits. It
                    // appears only in the log line and is not sent to the component.
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + postring.ToString().Substring(0, 2) + "],描述" + postring.ToString().Substring(2, postring.ToString().Length - 2) + "!" + "传入参数: trans = 撤销交易" + "amount =" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "撤销交易失败:" + postring.ToString().Substring(0, 2);
                    return -1;
                }
            }
            catch (SystemException e)
            {
                string tmpstr = "UnionPay_Recall 返回异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpstr);
                _auo_param.msg = "提示:" + tmpstr;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "撤销交易成功！");
            _auo_param.msg = "撤销交易成功！";
            return 1;
        }
        #endregion

        #region 重打印
        /// <summary>
        /// Calls DoSearchLastTrans and treats response code "00" as a successful reprint.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            //交易流程开始
            _auo_param = auo_param;
            System.Text.StringBuilder postring = new StringBuilder(1024);
            string callString = "";
            try
            {

                Type creObjType = Type.GetTypeFromCLSID(new Guid("D21BC6EE-563F-4356-889B-BA8B40BBE41C"));
                Object o = Activator.CreateInstance(creObjType, null);
                // Takes no arguments, so the component itself decides which transaction to look
                // up.
                postring = new StringBuilder(Convert.ToString(o.GetType().InvokeMember("DoSearchLastTrans", BindingFlags.InvokeMethod, null, o, null)));

                if (postring.ToString().Substring(0, 2) != "00")
                {
                    callString = " 返回参数：" + postring;
                    Km_Log.WriteLog("UnionPay", callString);
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + postring.ToString().Substring(0, 2) + "],描述" + postring.ToString().Substring(2, postring.ToString().Length - 2) + "!" + "传入参数: trans = 重打印" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "重打印失败:" + postring.ToString().Substring(0, 2);
                    return -1;
                }
            }
            catch (SystemException e)
            {
                string tmpstr = "UnionPay_Reprint 返回异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpstr);
                _auo_param.msg = "提示:" + tmpstr;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "重打印成功！");
            _auo_param.msg = "重打印成功！";
            return 1;
        }
        #endregion

        #region 退货
        /// <summary>
        /// Calls DoReturnGoods with no arguments. The code follows the same check, log and msg
        /// steps as the void.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //交易流程开始
            _auo_param = auo_param;
            System.Text.StringBuilder postring = new StringBuilder(1024);
            string callString = "";
            try
            {
                Type creObjType = Type.GetTypeFromCLSID(new Guid("D21BC6EE-563F-4356-889B-BA8B40BBE41C"));
                Object o = Activator.CreateInstance(creObjType, null);
                // The amount logged below on failure is not passed to this call.
                postring = new StringBuilder(Convert.ToString(o.GetType().InvokeMember("DoReturnGoods", BindingFlags.InvokeMethod, null, o, null)));

                if (postring.ToString().Substring(0, 2) != "00")
                {
                    callString = " 返回参数：" + postring;
                    Km_Log.WriteLog("UnionPay", callString);
                    // The failure log records the padded cent amount together with the cashier and
                    // operator numbers from auo_param.
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + postring.ToString().Substring(0, 2) + "],描述" + postring.ToString().Substring(2, postring.ToString().Length - 2) + "!" + "传入参数: trans = 退货交易" + "amount =" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "退货交易失败:" + postring.ToString().Substring(0, 2);
                    return -1;
                }
            }
            catch (SystemException e)
            {
                string tmpstr = "UnionPay_Return 返回异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpstr);
                _auo_param.msg = "提示:" + tmpstr;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "退货交易成功！");
            _auo_param.msg = "退货交易成功！";
            return 1;
        }
        #endregion

        #region 消费
        /// <summary>
        /// This is the only operation that sends arguments to the component: a fixed "01" and the
        /// amount as a twelve-digit cent string.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //交易流程开始
            _auo_param = auo_param;
            string tempsalemoney;
            System.Text.StringBuilder postring = new StringBuilder(1024);
            string callString = "";
            try
            {
                Type creObjType = Type.GetTypeFromCLSID(new Guid("D21BC6EE-563F-4356-889B-BA8B40BBE41C"));
                Object o = Activator.CreateInstance(creObjType);
                // Converts the amount to whole cents and zero-pads it to twelve digits. For
                // example, 12.34 becomes 1234, which is formatted as 000000001234.
                tempsalemoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                // The arguments are passed by position, so their order must match the COM method's
                // parameter list.
                Object[] args2 = { "01", tempsalemoney };
                // InvokeMember sends the two strings in args2 to DoConsume. The reply uses the
                // same code-plus-description format as the other calls.
                postring = new StringBuilder(Convert.ToString(o.GetType().InvokeMember("DoConsume", BindingFlags.InvokeMethod, null, o, args2)));

                if (postring.ToString().Substring(0, 2) != "00")
                {
                    callString = " 返回参数：" + postring;
                    Km_Log.WriteLog("UnionPay", callString);
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + postring.ToString().Substring(0, 2) + "],描述" + postring.ToString().Substring(2, postring.ToString().Length - 2) + "!" + "传入参数: trans = 消费交易" + "amount =" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "消费交易失败:" + postring.ToString().Substring(0, 2);
                    return -1;
                }
            }
            catch (SystemException e)
            {
                string tmpstr = "UnionPay_Sale 返回异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpstr);
                _auo_param.msg = "提示:" + tmpstr;
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "消费交易成功！");
            _auo_param.msg = " 消费交易成功！";
            return 1;
        }
        #endregion

        #region 签到
        /// <summary>
        /// Calls DoSignIn with no arguments. Success and failure are reported through the same
        /// return values and msg convention as the other operations.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            //交易流程开始
            _auo_param = auo_param;
            System.Text.StringBuilder postring = new StringBuilder(1024);
            string callString = "";
            try
            {
                Type creObjType = Type.GetTypeFromCLSID(new Guid("D21BC6EE-563F-4356-889B-BA8B40BBE41C"));
                Object o = Activator.CreateInstance(creObjType, null);
                // Same late-bound, no-argument call pattern, creating a new component instance for
                // this sign-in.
                postring = new StringBuilder(Convert.ToString(o.GetType().InvokeMember("DoSignIn", BindingFlags.InvokeMethod, null, o, null)));

                if (postring.ToString().Substring(0, 2) != "00")
                {
                    callString = " 返回参数：" + postring;
                    Km_Log.WriteLog("UnionPay", callString);
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + postring.ToString().Substring(0, 2) + "],描述" + postring.ToString().Substring(2, postring.ToString().Length - 2) + "!" + "传入参数: trans = 签到" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "签到失败:" + postring.ToString().Substring(0, 2);
                    return -1;
                }
            }
            catch (SystemException e)
            {
                string tmpstr = "UnionPay_Signin 返回异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", tmpstr);
                _auo_param.msg = "提示:" + tmpstr;
                return -1;
            }
            // Writes a log entry on success as well as on failure, as the void, reprint, refund
            // and sale do.
            Km_Log.WriteLog("UnionPay", "签到成功！");
            _auo_param.msg = "签到成功！";
            return 1;
        }
        #endregion
    }
}

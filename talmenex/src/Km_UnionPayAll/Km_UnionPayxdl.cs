/*
 * Wraps HNYL_COMPOS.dll's NL_TransManage for sale, void and refund. Each public method stores the
 * caller's parameter object, gathers input from dialogs or SaleMoney, sends a two-character
 * command with a short data string, and treats the reply as successful only when it starts with
 * "00". On success it copies a masked card number into the parameter object. In every case it
 * writes a message into msg, except when the sale amount fails to convert. A refund can hand off
 * to the void method, which reuses the same parameter object.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Adapter for the terminal reached through HNYL_COMPOS.dll's NL_TransManage. A two-character
    /// command is sent with a short data string, and the reply starts with a two-character result
    /// code.
    /// </summary>
    public class Km_UnionPayxdl : Km_UnionPayClass
    {
        /// <summary>
        /// Follows the label*type form: the part after '*' is this class's name, and the part
        /// before it is the display label.
        /// </summary>
        public static string UnionType = "XDL:新大陆MisPos*Km_UnionPayxdl";

        /// <summary>
        /// Holds the object passed to the current call. msg, RetType and CardNo are written through
        /// it, so the results show up on the caller's object.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Takes the command and the input data as ANSI strings. The reply is written into
        /// pszOutData, up to that StringBuilder's capacity.
        /// </summary>
        [DllImport("HNYL_COMPOS.dll", EntryPoint = "NL_TransManage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int NL_TransManage(string pszCmd, string pszInData, StringBuilder pszOutData);
        /// <summary>
        /// Void, command 01. The cashier enters only the 6-character original voucher number, and
        /// it is sent as the whole data string.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string _str1, _str_cmd;
            // 200 characters of reply capacity. The failure log reads characters 60..107, so a
            // shorter reply throws into the catch.
            StringBuilder _str_return = new StringBuilder(200);
            _auo_param = auo_param;
            // The form can read the transaction kind while it is open. Clearing RetType afterwards
            // keeps the kind from carrying over to the next operation.
            _auo_param.RetType = "撤消交易";
            //创建查询窗口
            Km_UnionRetMemoBankForm_new x = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证_6/");
            x.ShowDialog();
            _auo_param.RetType = "";
            if (x.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            // The voucher number is sent exactly as typed, with no padding or trimming.
            _str1 = x.OrgSerialNo;
            // SaleMoney is multiplied directly here, with no string parse, and then truncated to
            // whole fen.
            int _aon_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The formatted result is discarded. A void sends only the original voucher number.
            _aon_money.ToString("000000000000");
            _str_cmd = "01";
            try
            {
                // The integer result is only logged. Success is decided from the reply text alone.
                long _aon_iReturn = NL_TransManage(_str_cmd, _str1, _str_return);
                Km_Log.WriteLog("UnionPay", "返回值：" + _str_return, null);
                // A reply shorter than 2 characters makes Substring throw, so it lands in the
                // catch and is not treated as a decline.
                if (_str_return.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败,描述" + _str_return.ToString().Substring(60, 48) + "!---[" + _aon_iReturn.ToString() + "]", null);
                    _auo_param.msg = "撤销失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销成功!---[" + _aon_iReturn.ToString() + "]", null);
                    // Masks the card number as 6 leading digits, nine '*' and the 4 digits at
                    // positions 8..11 of the reply.
                    _auo_param.CardNo = _str_return.ToString().Substring(2, 6) + "*********" + _str_return.ToString().Substring(8, 4);
                    _auo_param.msg = "撤销成功";
                    return 1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// Refund (command 02). The data is the 12-character reference, then the 4-character date,
        /// then the 12-digit fen amount, concatenated without padding, so the input lengths must
        /// match exactly.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string _str1, _str_cmd, _str_money, _str_serial, _str_authid;
            StringBuilder _str_return = new StringBuilder(200);
            _auo_param = auo_param;
            //请求是否撤销交易
            Km_UnionRetTypeSelect _form_type = new Km_UnionRetTypeSelect();
            _form_type.ShowDialog();
            // An empty Returns means the cashier closed the selection dialog without choosing.
            if (_form_type.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (_form_type.Returns == "撤消交易")
            {
                // The void path takes over the same parameter object and shows its own voucher
                // dialog. Its return value and msg become this call's result.
                return UnionPay_Recall(_auo_param);
            }

            _auo_param.RetType = "退货";
            //创建查询窗口
            Km_UnionRetMemoBankForm_new x = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_4/");
            x.ShowDialog();
            _auo_param.RetType = "";
            if (x.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            // The fields follow the prompt order: OrgSerialNo holds the 12-character reference and
            // OrgAuthId holds the 4-character date.
            _str_serial = x.OrgSerialNo;
            _str_authid = x.OrgAuthId;
            int _aon_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            _str_money = _aon_money.ToString("000000000000");
            // The pieces have 12, 4 and 12 characters, so the data string is 28 characters long
            // only when both entries have exactly their prompted length.
            _str1 = _str_serial + _str_authid + _str_money;
            _str_cmd = "02";
            try
            {
                long _aon_iReturn = NL_TransManage(_str_cmd, _str1, _str_return);
                Km_Log.WriteLog("UnionPay", "返回值：" + _str_return, null);
                if (_str_return.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败,描述" + _str_return.ToString().Substring(60, 48) + "!---[" + _aon_iReturn.ToString() + "]", null);
                    _auo_param.msg = "退货失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货成功!---[" + _aon_iReturn.ToString() + "]", null);
                    // The masking matches the void path, and CardNo is changed only when the reply
                    // starts with "00".
                    _auo_param.CardNo = _str_return.ToString().Substring(2, 6) + "*********" + _str_return.ToString().Substring(8, 4);
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }

        /// <summary>
        /// Sale (command 00). The data is only the 12-digit fen amount, e.g. 25.00 gives
        /// "000000002500".
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string _str1, _str_cmd;
            StringBuilder _str_return = new StringBuilder(200);
            _auo_param = auo_param;
            // This conversion runs before the try. A SaleMoney above int.MaxValue fen throws an
            // OverflowException straight to the caller, and msg is not set.
            int _aon_money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            _str1 = _aon_money.ToString("000000000000");
            _str_cmd = "00";
            try
            {
                // Nothing checks for the DLL before this call. If it cannot be loaded, the
                // resulting exception is caught below and reported through msg.
                long _aon_iReturn = NL_TransManage(_str_cmd, _str1, _str_return);
                Km_Log.WriteLog("UnionPay", "返回值：" + _str_return, null);
                if (_str_return.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败,描述" + _str_return.ToString().Substring(60, 48) + "!---[" + _aon_iReturn.ToString() + "]", null);
                    _auo_param.msg = "消费失败!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费成功!---[" + _aon_iReturn.ToString() + "]", null);
                    _auo_param.CardNo = _str_return.ToString().Substring(2, 6) + "*********" + _str_return.ToString().Substring(8, 4);
                    _auo_param.msg = "消费成功";
                    return 1;
                }
            }
            catch (Exception e)
            {
                string x2 = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", x2, null);
                _auo_param.msg = "提示:" + x2;
                return -1;
            }
        }
    }
}

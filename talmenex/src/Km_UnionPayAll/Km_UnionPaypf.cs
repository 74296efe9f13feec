/*
 * Runs bank-card operations through a native cashier library. Each public operation builds a
 * JSON-shaped request by joining strings, passes it to wf_execute with a 2048-capacity reply
 * buffer, and logs both texts. It then reads fields from the reply at fixed offsets after their
 * key names. Operations that refer to an earlier transaction first show a modal form to collect
 * its identifiers; if the operator cancels, msg is set and -1 is returned without calling the
 * library. Success returns 1 and may write the card number and amount back into the caller's
 * parameter object; failure sets msg and returns -1.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll {
    //--------------------接口函数实现类
    public class Km_UnionPaypf : Km_UnionPayClass {

        public static string UnionType = "PF:浦发智能Pos_v1.3*Km_UnionPaypf";

        /// <summary>
        /// Parameter object of the operation in progress. Every public method assigns it before
        /// calling wf_execute, because wf_execute writes its error text into msg through this
        /// field.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// The native library is loaded by name, so it must sit where Windows finds it; wf_execute
        /// checks only the executable's folder before calling.
        /// </summary>
        [DllImport("HuiyiCashierPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 HYBankCashier(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Returns success without calling the library or touching the parameter object.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param) {
            return 1;
        }

        /**
      * 撤消交易
      * @return
      */

        public override int UnionPay_Recall(Km_UnionPayParm auo_param) {
            // Amount as 12 zero-padded digits in cents, e.g. 12.34 → 1234 → "000000001234".
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even. Amounts
            // above Int32.MaxValue cents throw OverflowException.
            string _trn_amt = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");  //金额
            StringBuilder _auo_result = new StringBuilder(2048);

            string _orderid, _term_seq, _retInfo;

            _auo_param = auo_param;
            // RetType is set only while the form is open and is cleared straight after, so it is
            // empty by the time wf_execute could quote it.
            _auo_param.RetType = "撤消交易";
            // The second argument lists the original system order number (14) and the original
            // voucher number (6). Below they are read back through OrgSerialNo and OrgAuthId.
            Km_UnionRetMemoBankForm_new _auo_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易凭证号_6/");
            _auo_ret.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator left the form without confirming.
            if (_auo_ret.Returns == "") {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }
            _orderid = _auo_ret.OrgSerialNo;
            _term_seq = _auo_ret.OrgAuthId;

            // Values are inserted exactly as given. The request stays well-formed JSON only while
            // CashNo, OperNo and the form values contain no quote or backslash. store_no is fixed
            // at "00" and order_id is left empty.
            StringBuilder _param = new StringBuilder("{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"903\",\"tran_amt\":\"" + _trn_amt + "\",\"orig_sys_order_id\":\"" + _orderid + "\",\"orig_term_seq\":\"" + _term_seq + "\",\"extend_data\":\"\"}");
            Km_Log.WriteLog("UnionPay", "撤消传入:" + _param, null);

            // When the library file is missing or the call throws, wf_execute leaves the reply
            // empty and has already set msg, so the method returns -1 at once.
            if (wf_execute(_param, _auo_result) == -1 && _auo_result.Length == 0) {
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "撤消返回:" + _auo_result, null);

            _retInfo = "";
            // Offset trace for …"resp_cd":"00",…: IndexOf finds the key, +7 passes it, and +3
            // skips the three characters `":"`, leaving the two code characters. Only "00" counts
            // as success. If the key is absent, IndexOf gives -1 and reading starts at index 9.
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                // The description is cut to at most 100 characters after "resp_msg":"; the text
                // read usually runs on into the following fields.
                Km_Log.WriteLog("UnionPay", "撤消失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "撤消失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }

            // Reads the 19 characters after "pri_acct_no":". A shorter card number pulls in the
            // closing quote and whatever follows it.
            _auo_param.CardNo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("pri_acct_no") + "pri_acct_no".Length + 3, 19);
            // Twelve digits after "tran_amt":" are parsed and divided by 100, e.g. "000000001234"
            // → 12.34. This overwrites SaleMoney with the amount the library reports.
            _auo_param.SaleMoney = Convert.ToDouble(_auo_result.ToString().Substring(_auo_result.ToString().IndexOf("tran_amt") + "tran_amt".Length + 3, 12)) / 100;

            Km_Log.WriteLog("UnionPay", "撤消完成!", null);

            return 1;
        }

        /**
         * 重打印
         * @return
         */

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param) {
            _auo_param = auo_param;
            StringBuilder _auo_result = new StringBuilder(2048);

            // Reprinting the last slip sends only tran_cd 921: there is no form, amount or cashier
            // fields.
            StringBuilder _param = new StringBuilder("{\"tran_cd\":\"921\"}");
            Km_Log.WriteLog("UnionPay", "重打印传入:" + _param, null);

            // The return value is ignored, so the reply alone decides. If wf_execute stops before
            // the native call, the reply stays empty and the resp_cd read below throws
            // ArgumentOutOfRangeException out of this method.
            wf_execute(_param, _auo_result);

            Km_Log.WriteLog("UnionPay", "重打印返回:" + _auo_result, null);
            string _retInfo;
            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "重打印失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "重打印失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }
            // Only CardNo is written back; SaleMoney keeps the caller's value.
            _auo_param.CardNo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("pri_acct_no") + "pri_acct_no".Length + 3, 19);
            Km_Log.WriteLog("UnionPay", "重打印完成!", null);

            return 1;
        }

        /**
         * 随便重打印
         * @return
         */

        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param) {
            string _trn_serial_no;//序列号
            StringBuilder _auo_result = new StringBuilder(2048);

            _auo_param = auo_param;
            _auo_param.RetType = "重打印";
            // Only the original system order number (14 characters) is asked for and sent as
            // orig_sys_order_id.
            Km_UnionRetMemoBankForm_new _auo_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/");
            _auo_ret.ShowDialog();
            _auo_param.RetType = "";
            if (_auo_ret.Returns == "") {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }
            _trn_serial_no = _auo_ret.OrgSerialNo;

            StringBuilder _param = new StringBuilder("{\"tran_cd\":\"922\",\"orig_sys_order_id\":\"" + _trn_serial_no + "\"}");
            Km_Log.WriteLog("UnionPay", "重打印传入:" + _param, null);

            wf_execute(_param, _auo_result);

            Km_Log.WriteLog("UnionPay", "重打印返回:" + _auo_result, null);
            string _retInfo;
            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "重打印失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "重打印失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }
            _auo_param.CardNo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("pri_acct_no") + "pri_acct_no".Length + 3, 19);
            Km_Log.WriteLog("UnionPay", "重打印完成!", null);

            return 1;
        }

        /**
       * 退货,创建交易
       * @return
       */

        public override int UnionPay_Return(Km_UnionPayParm auo_param) {
            _auo_param = auo_param;
            string _trn_amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"); //金额
            StringBuilder _auo_result = new StringBuilder(2048);

            string _orderid, _date, _retInfo;
            // The operator first picks the kind of refund. "撤消交易" hands the same parameter object
            // to UnionPay_Recall, which shows its own form and returns its result. Any other
            // non-empty choice continues as a return.
            Km_UnionRetTypeSelect _auo_type = new Km_UnionRetTypeSelect();
            _auo_type.ShowDialog();
            if (_auo_type.Returns == "") {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (_auo_type.Returns == "撤消交易") {
                return UnionPay_Recall(auo_param);
            }

            _auo_param.RetType = "退货";
            // Here the second field is the original transaction date (8 characters), which comes
            // back through OrgAuthId and is sent as orig_trans_dt.
            Km_UnionRetMemoBankForm_new _auo_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易日期_8/");

            _auo_ret.ShowDialog();
            _auo_param.RetType = "";
            if (_auo_ret.Returns == "") {
                _auo_param.msg = "取消银联退货操作";
                return -1;
            }

            _orderid = _auo_ret.OrgSerialNo;
            _date = _auo_ret.OrgAuthId;

            StringBuilder _param = new StringBuilder("{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"904\",\"tran_amt\":\"" + _trn_amt + "\",\"orig_sys_order_id\":\"" + _orderid + "\",\"orig_trans_dt\":\"" + _date + "\",\"extend_data\":\"\"}");
            Km_Log.WriteLog("UnionPay", "退货传入:" + _param, null);

            // A -1 from the library together with a non-empty reply does not stop here; the reply
            // is still parsed and its resp_cd decides.
            if (wf_execute(_param, _auo_result) == -1 && _auo_result.Length == 0) {
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "退货返回:" + _auo_result, null);

            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "退货失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "退货失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }

            _auo_param.CardNo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("pri_acct_no") + "pri_acct_no".Length + 3, 19);
            // Like a sale, a successful return replaces SaleMoney with the reply's tran_amt, read
            // as cents.
            _auo_param.SaleMoney = Convert.ToDouble(_auo_result.ToString().Substring(_auo_result.ToString().IndexOf("tran_amt") + "tran_amt".Length + 3, 12)) / 100;

            Km_Log.WriteLog("UnionPay", "退货完成!", null);

            return 1;
        }


        /**
         * 消费交易
         * @return
         */

        public override int UnionPay_Sale(Km_UnionPayParm auo_param) {
            _auo_param = auo_param;
            string _trn_amt = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");  //金额
            StringBuilder _auo_result = new StringBuilder(2048);
            string _retInfo;

            // A sale needs no form: only the amount, cashier number and operator number go into
            // the request, with tran_cd 902.
            StringBuilder _param = new StringBuilder("{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"902\",\"tran_amt\":\"" + _trn_amt + "\",\"extend_data\":\"\"}");
            Km_Log.WriteLog("UnionPay", "消费传入:" + _param, null);

            if (wf_execute(_param, _auo_result) == -1 && _auo_result.Length == 0) {
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "消费返回:" + _auo_result, null);
            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "消费失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "消费失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }
            // CardNo and SaleMoney are taken from the reply the same way as in UnionPay_Recall.
            _auo_param.CardNo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("pri_acct_no") + "pri_acct_no".Length + 3, 19);
            _auo_param.SaleMoney = Convert.ToDouble(_auo_result.ToString().Substring(_auo_result.ToString().IndexOf("tran_amt") + "tran_amt".Length + 3, 12)) / 100;

            Km_Log.WriteLog("UnionPay", "消费完成!", null);

            return 1;
        }


        /**
         * 查流水
         * @return
         */

        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param) {
            StringBuilder _auo_result = new StringBuilder(2048);

            string _batchno;

            string _retInfo;
            _auo_param = auo_param;
            _auo_param.RetType = "查流水";
            // One field: the original batch number, 6 characters, returned through OrgSerialNo and
            // sent as orig_term_batch.
            Km_UnionRetMemoBankForm_new _auo_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易批次号_6/");

            _auo_ret.ShowDialog();
            _auo_param.RetType = "";
            if (_auo_ret.Returns == "") {
                _auo_param.msg = "取消银联查流水操作";
                return -1;
            }
            _batchno = _auo_ret.OrgSerialNo;

            StringBuilder _param = new StringBuilder("{\"tran_cd\":\"931\",\"orig_term_batch\":\"" + _batchno + "\"}");
            Km_Log.WriteLog("UnionPay", "查询交易传入:" + _param, null);

            wf_execute(_param, _auo_result);

            Km_Log.WriteLog("UnionPay", "查询交易返回:" + _auo_result, null);
            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "查询交易失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "查询交易失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }
            // IndexOf finds the first occurrence of each key. If the reply holds several records,
            // only the first pri_acct_no and tran_amt are read.
            _auo_param.CardNo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("pri_acct_no") + "pri_acct_no".Length + 3, 19);
            _auo_param.SaleMoney = Convert.ToDouble(_auo_result.ToString().Substring(_auo_result.ToString().IndexOf("tran_amt") + "tran_amt".Length + 3, 12)) / 100;

            Km_Log.WriteLog("UnionPay", "查询交易完成!", null);
            return 1;
        }

        /**
        * 结算
        * @return
        */

        public override int UnionPay_Settle(Km_UnionPayParm auo_param) {
            _auo_param = auo_param;
            StringBuilder _auo_result = new StringBuilder(2048);

            // Settlement sends only tran_cd 923 and writes nothing back except msg on failure.
            StringBuilder _param = new StringBuilder("{\"tran_cd\":\"923\"}");
            Km_Log.WriteLog("UnionPay", "结算传入:" + _param, null);

            wf_execute(_param, _auo_result);

            Km_Log.WriteLog("UnionPay", "结算返回:" + _auo_result, null);
            string _retInfo;
            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "结算失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "结算失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "结算完成!", null);

            return 1;
        }

        /**
        * 签到
        * @return
        */

        public override int UnionPay_Signin(Km_UnionPayParm auo_param) {
            _auo_param = auo_param;
            StringBuilder _auo_result = new StringBuilder(2048);

            // Sign-in sends only tran_cd 900. Like settlement, it reports success or failure and
            // returns no fields.
            StringBuilder _param = new StringBuilder("{\"tran_cd\":\"900\"}");
            Km_Log.WriteLog("UnionPay", "签到传入:" + _param, null);

            wf_execute(_param, _auo_result);

            Km_Log.WriteLog("UnionPay", "签到返回:" + _auo_result, null);
            string _retInfo;
            _retInfo = "";
            _retInfo = _auo_result.ToString().Substring(_auo_result.ToString().IndexOf("resp_cd") + "resp_cd".Length + 3, 2);
            if (_retInfo != "00") {
                Km_Log.WriteLog("UnionPay", "签到失败:" + _retInfo + ";描述：" + wf_msg(_auo_result.ToString()), null);
                _auo_param.msg = "签到失败:" + wf_msg(_auo_result.ToString());
                return -1;
            }
            Km_Log.WriteLog("UnionPay", "签到完成!", null);

            return 1;
        }
        //--------------------
        private static string wf_msg(string reply) {
            // +8 passes "resp_msg" and +3 skips `":"`. If the key is absent, IndexOf gives -1 and
            // _start becomes 10, so a reply of 9 characters or fewer yields "".
            int _start = reply.IndexOf("resp_msg") + "resp_msg".Length + 3;
            if (_start > reply.Length) {
                return "";
            }
            // When _start equals the length, Substring returns "". Math.Min keeps the count inside
            // the reply, so short replies return everything after the key.
            return reply.Substring(_start, Math.Min(100, reply.Length - _start));
        }

        /// <summary>
        /// Returns -1 with msg set if the library file is absent or the call throws; otherwise it
        /// returns the library's value unchanged. Because a native -1 looks the same, callers also
        /// check whether the reply is empty.
        /// </summary>
        private int wf_execute(StringBuilder param, StringBuilder result) {
            Int32 _retvalue;
            // The check uses the executable's folder, whatever the process's current directory
            // is.
            string _path = Application.StartupPath;
            // The library is a file in the startup folder; if it is missing, the native call is
            // never attempted and the reply buffer stays empty.
            if (!File.Exists(_path + "\\HuiyiCashierPos.dll")) {
                _auo_param.msg = _path + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            try {
                // The StringBuilder arguments are marshalled as writable ANSI buffers. The native
                // code may fill result up to its capacity, which callers set to 2048.
                _retvalue = HYBankCashier(param, result);//直接返回
            } catch (Exception e) {
                string _errMsg = "使用" + _auo_param.RetType + "异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", _errMsg, null);
                _auo_param.msg = "提示:" + _errMsg;
                return -1;
            }
            return _retvalue;
        }
    }
}

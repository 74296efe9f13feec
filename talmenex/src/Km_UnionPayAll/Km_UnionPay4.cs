/*
 * Runs card-terminal operations through the native epos2.dll library: sign-in, balance query,
 * sale, void, refund, settlement, receipt reprint and terminal setup. Every override first stores
 * the caller's Km_UnionPayParm in _auo_param and checks that epos2.dll exists in the working
 * directory. It then makes one native call, returning 1 when the native code is zero and -1
 * otherwise, and writes the library's message or an exception text back into msg. Void and refund
 * first open a dialog that collects the original transaction's serial, authorization and reference
 * numbers. Sale, void and refund send SaleMoney as a 12-digit string of cents.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPay4 : Km_UnionPayClass
    {

        /// <summary>
        /// Pairs a type code with this class's name after the asterisk.
        /// </summary>
        public static string UnionType = "4:南京网驰*Km_UnionPay4";
        /// <summary>
        /// Set on entry by every public method, so all result text reaches the caller through the
        /// msg field of the object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region 网驰定制银联动态库 epos2.dll (包含：消费、退货、撤销、结算)

        /// <summary>
        /// Takes the operator number and fills strout with the terminal's reply text; the callers
        /// treat a zero return as success.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_sign_in", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_sign_in(string strin, System.Text.StringBuilder strout);

        /// <summary>
        /// The track buffers go in empty, and the reply text comes back in strmsg.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_balance", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_balance(System.Text.StringBuilder track2, System.Text.StringBuilder track3, System.Text.StringBuilder strmsg);

        /// <summary>
        /// Amount and staff_id are inputs; every StringBuilder after them is an output buffer whose
        /// capacity sets how much room the marshaler gives the native side.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_sale", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_sale(System.Text.StringBuilder track2, System.Text.StringBuilder track3, string amount, string staff_id, System.Text.StringBuilder trans_date, System.Text.StringBuilder trans_time, System.Text.StringBuilder card_no, System.Text.StringBuilder serial_no, System.Text.StringBuilder batch_no, System.Text.StringBuilder auth_id, System.Text.StringBuilder refer_no, System.Text.StringBuilder settle_date, System.Text.StringBuilder mid, System.Text.StringBuilder tid, System.Text.StringBuilder strmsg);


        /// <summary>
        /// Same shape as epos_sale, plus the original transaction's serial, authorization and
        /// reference numbers that identify what is being voided.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_void", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_void(System.Text.StringBuilder track2, System.Text.StringBuilder track3, string amount, string org_serial_no, string org_auth_id, string org_refer_no, string staff_id, System.Text.StringBuilder trans_date, System.Text.StringBuilder trans_time, System.Text.StringBuilder card_no, System.Text.StringBuilder serial_no, System.Text.StringBuilder batch_no, System.Text.StringBuilder auth_id, System.Text.StringBuilder refer_no, System.Text.StringBuilder settle_date, System.Text.StringBuilder mid, System.Text.StringBuilder tid, System.Text.StringBuilder strmsg);


        /// <summary>
        /// Takes the same arguments in the same order as epos_void, so UnionPay_Return fills it
        /// exactly as UnionPay_Recall fills the void call.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_refund", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_refund(System.Text.StringBuilder Track2,  System.Text.StringBuilder Track3,string Amt,
			string OrgSerialNo,string OrgAuthId,string OrgReferNo,string StaffId,System.Text.StringBuilder HostDate, System.Text.StringBuilder HostTime,  System.Text.StringBuilder CardNo,
            System.Text.StringBuilder SerialNo,  System.Text.StringBuilder BatchNo,  System.Text.StringBuilder AuthId,  System.Text.StringBuilder ReferNo,  System.Text.StringBuilder SettleDate,  System.Text.StringBuilder StringBuilderMid,  System.Text.StringBuilder Tid, System.Text.StringBuilder MessageS);

        /// <summary>
        /// Needs only the operator number and returns its reply text in strmsg.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_settlement", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_settlement(string staff_id, System.Text.StringBuilder strmsg);


        [DllImport("epos2.dll", EntryPoint = "epos_print_bill", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_print_bill(System.Text.StringBuilder strmsg);


        /// <summary>
        /// Has no message buffer, so UnionPay_Config can report only fixed success or failure
        /// texts.
        /// </summary>
        [DllImport("epos2.dll", EntryPoint = "epos_set_config", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int epos_set_config();

        #endregion

        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The capacities of 37 and 104 match the data lengths of magnetic tracks 2 and 3.
            System.Text.StringBuilder track2 = new System.Text.StringBuilder(37);
            System.Text.StringBuilder track3 = new System.Text.StringBuilder(104);
            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);

            // This relative path resolves against the process's current directory, so a missing
            // library returns -1 with a readable message before any native call is tried.
            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            try
            {
                int retCode = epos_balance(track2, track3, strmsg);
                // Any non-zero native code counts as failure, and strmsg carries the reply text in
                // both branches.
                if (retCode != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    return -1;
                }
                _auo_param.msg = strmsg.ToString();
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Balance 返回查询余额数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Config(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            try
            {
                // With no reply buffer, only the return code is known, so msg gets one of two
                // fixed texts.
                int retCode = epos_set_config();
                if (retCode != 0)
                {
                    _auo_param.msg = "提示参数设置失败！";
                    return -1;
                }
                _auo_param.msg = "提示参数设置成功！";
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Config 配置异常：" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            // The capacities follow the fixed field widths noted on each line; the native side
            // fills these buffers, and only strmsg is read back here.
            System.Text.StringBuilder track2 = new System.Text.StringBuilder(37);
            System.Text.StringBuilder track3 = new System.Text.StringBuilder(104);
            System.Text.StringBuilder trans_date = new System.Text.StringBuilder(8); //POS 刷卡交易系统日期8位
            System.Text.StringBuilder trans_time = new System.Text.StringBuilder(6); //POS 刷卡交易系统时间6位
            System.Text.StringBuilder card_no = new System.Text.StringBuilder(19); //交易卡卡号
            System.Text.StringBuilder serial_no = new System.Text.StringBuilder(6); //交易流水号
            System.Text.StringBuilder batch_no = new System.Text.StringBuilder(6); //交易批次号
            System.Text.StringBuilder auth_id = new System.Text.StringBuilder(6); //授权号
            System.Text.StringBuilder refer_no = new System.Text.StringBuilder(12); //交易检索号
            System.Text.StringBuilder settle_date = new System.Text.StringBuilder(8); //结算日期
            System.Text.StringBuilder mid = new System.Text.StringBuilder(15); //商户号
            System.Text.StringBuilder tid = new System.Text.StringBuilder(8); //终端号
            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);

            string strAmount, strStaff_id;
            strStaff_id = _auo_param.OperNo;
            // Converts yuan to integer cents: 12.34 becomes 1234. Convert.ToInt32 rounds halves to
            // even, and an out-of-range amount throws here, before the try block, so the exception
            // reaches the caller.
            int retCode = Convert.ToInt32(_auo_param.SaleMoney * 100);

            // The all-zero custom format pads to twelve digits, so 1234 becomes "000000001234".
            strAmount = retCode.ToString("000000000000");

            try
            {
                int retCode2 = epos_sale(track2, track3, strAmount, strStaff_id, trans_date, trans_time, card_no, serial_no, batch_no, auth_id, refer_no, settle_date, mid, tid, strmsg);
                if (retCode2 != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    // retCode is reused as the method's result after holding the cent amount.
                    retCode = -1;
                    return retCode;
                }
                _auo_param.msg = strmsg.ToString();
                retCode = 1;

            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Sale 返回消费：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                retCode = -1;
            }

            return retCode;
        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            // Reprints the last receipt; the terminal's reply text is the only output.
            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);
            try
            {
                int retCode = epos_print_bill(strmsg);
                if (retCode != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    return -1;
                }
                _auo_param.msg = strmsg.ToString();
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Reprint 重打印：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            System.Text.StringBuilder track2 = new System.Text.StringBuilder(37);
            System.Text.StringBuilder track3 = new System.Text.StringBuilder(104);
            System.Text.StringBuilder trans_date = new System.Text.StringBuilder(8); //POS 刷卡交易系统日期8位
            System.Text.StringBuilder trans_time = new System.Text.StringBuilder(6); //POS 刷卡交易系统时间6位
            System.Text.StringBuilder card_no = new System.Text.StringBuilder(19); //交易卡卡号
            System.Text.StringBuilder serial_no = new System.Text.StringBuilder(6); //交易流水号
            System.Text.StringBuilder batch_no = new System.Text.StringBuilder(6); //交易批次号
            System.Text.StringBuilder auth_id = new System.Text.StringBuilder(6); //授权号
            System.Text.StringBuilder refer_no = new System.Text.StringBuilder(12); //交易检索号
            System.Text.StringBuilder settle_date = new System.Text.StringBuilder(8); //结算日期
            System.Text.StringBuilder mid = new System.Text.StringBuilder(15); //商户号
            System.Text.StringBuilder tid = new System.Text.StringBuilder(8); //终端号
            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);

            string strAmount;
            string org_serial_no;
            string org_auth_id;
            string org_refer_no;
            string strStaff_id;

            // RetType is set before the form is built so the shared parameter object tells the
            // dialog which transaction it is collecting, and it is cleared right after so later
            // calls do not see it.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankFormFrom = new Km_UnionRetMemoBankForm(_auo_param);
            Km_UnionRetMemoBankFormFrom.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog closed without confirmation, so nothing is sent to
            // the terminal.
            if (Km_UnionRetMemoBankFormFrom.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            // The dialog's fields identify the sale being voided, and they are passed to the
            // native call unchanged.
            org_serial_no = Km_UnionRetMemoBankFormFrom.OrgSerialNo;
            org_auth_id = Km_UnionRetMemoBankFormFrom.OrgAuthId;
            org_refer_no = Km_UnionRetMemoBankFormFrom.OrgReferNo;
            strStaff_id = _auo_param.OperNo;

            // The amount goes through the same cent conversion and 12-digit padding as in
            // UnionPay_Sale: 5.00 becomes "000000000500".
            int retCode = Convert.ToInt32(_auo_param.SaleMoney * 100);

            strAmount = retCode.ToString("000000000000");
            try
            {
                // The output buffers after the original-transaction fields receive the new void
                // transaction's data; only strmsg is read.
                int retCode2 = epos_void(track2, track3, strAmount, org_serial_no, org_auth_id, org_refer_no, strStaff_id, trans_date, trans_time, card_no, serial_no, batch_no, auth_id, refer_no, settle_date, mid, tid, strmsg);
                if (retCode2 != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    retCode = -1;
                    return retCode;
                }
                _auo_param.msg = strmsg.ToString();
                retCode = 1;

            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Recall 返回查询余额数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                retCode = -1;
            }

            return retCode;
        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            string strStaff_id = "";

            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);

            // The operator number is the only input to sign-in.
            strStaff_id = _auo_param.OperNo;

            try
            {
                int retCode = epos_sign_in(strStaff_id, strmsg);
                if (retCode != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    return -1;
                }

                _auo_param.msg = strmsg.ToString();
                return 1;
            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Settle 返回银联结算：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                return -1;
            }
        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            string strStaff_id = "";

            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);

            strStaff_id = _auo_param.OperNo;

            try
            {
                // Settlement also takes only the operator number, and its result is judged by the
                // native return code.
                int retCode = epos_settlement(strStaff_id, strmsg);
                if (retCode != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    return -1;
                }

                _auo_param.msg = strmsg.ToString();
                return 1;
            }
            catch (System.Exception err)
            {
                // In this method the exception text is shown in a message box and logged, and msg
                // keeps whatever value it had before.
                string errorMsg = "UnionPay_Settle 返回银联结算：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                System.Windows.Forms.MessageBox.Show("提示:" + errorMsg);
                return -1;
            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (System.IO.File.Exists("epos2.dll") == false)
            {
                _auo_param.msg = "缺少银联支持动态库文件epos2.dll";
                return -1;
            }

            System.Text.StringBuilder track2 = new System.Text.StringBuilder(37);
            System.Text.StringBuilder track3 = new System.Text.StringBuilder(104);
            System.Text.StringBuilder trans_date = new System.Text.StringBuilder(8); //POS 刷卡交易系统日期8位
            System.Text.StringBuilder trans_time = new System.Text.StringBuilder(6); //POS 刷卡交易系统时间6位
            System.Text.StringBuilder card_no = new System.Text.StringBuilder(19); //交易卡卡号
            System.Text.StringBuilder serial_no = new System.Text.StringBuilder(6); //交易流水号
            System.Text.StringBuilder batch_no = new System.Text.StringBuilder(6); //交易批次号
            System.Text.StringBuilder auth_id = new System.Text.StringBuilder(6); //授权号
            System.Text.StringBuilder refer_no = new System.Text.StringBuilder(12); //交易检索号
            System.Text.StringBuilder settle_date = new System.Text.StringBuilder(8); //结算日期
            System.Text.StringBuilder mid = new System.Text.StringBuilder(15); //商户号
            System.Text.StringBuilder tid = new System.Text.StringBuilder(8); //终端号
            System.Text.StringBuilder strmsg = new System.Text.StringBuilder(256);

            string strAmount;
            string org_serial_no;
            string org_auth_id;
            string org_refer_no;
            string strStaff_id;

            // Uses the same dialog as the void flow; the RetType text tells the form that this is
            // a refund.
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm Km_UnionRetMemoBankFormFrom = new Km_UnionRetMemoBankForm(_auo_param);
            Km_UnionRetMemoBankFormFrom.ShowDialog();
            _auo_param.RetType = "";
            if (Km_UnionRetMemoBankFormFrom.Returns == "")
            {
                _auo_param.msg = "取消银退货交易操作";
                return -1;
            }

            org_serial_no = Km_UnionRetMemoBankFormFrom.OrgSerialNo;
            org_auth_id = Km_UnionRetMemoBankFormFrom.OrgAuthId;
            org_refer_no = Km_UnionRetMemoBankFormFrom.OrgReferNo;
            strStaff_id = _auo_param.OperNo;

            // Example: a SaleMoney of 0.5 becomes 50 cents, sent as "000000000050".
            int retCode = Convert.ToInt32(_auo_param.SaleMoney * 100);

            strAmount = retCode.ToString("000000000000");
            try
            {
                // The original-transaction fields from the dialog are passed in the same positions
                // as in the void call.
                int retCode2 = epos_refund(track2, track3, strAmount, org_serial_no, org_auth_id, org_refer_no, strStaff_id, trans_date, trans_time, card_no, serial_no, batch_no, auth_id, refer_no, settle_date, mid, tid, strmsg);
                if (retCode2 != 0)
                {
                    _auo_param.msg = strmsg.ToString();
                    retCode = -1;
                    return retCode;
                }
                _auo_param.msg = strmsg.ToString();
                retCode = 1;

            }
            catch (System.Exception err)
            {
                string errorMsg = "UnionPay_Return 返回退货交易数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg,  null);
                _auo_param.msg = errorMsg;
                retCode = -1;
            }

            return retCode;
        }
    }
}

/*
 * Runs sale, void, refund, reprint, settlement, sign-in and transaction-query operations through a
 * single native function, HYBankCashier in HuiyiCashierPos.dll, which takes a JSON request and
 * writes a JSON reply into a caller-supplied buffer. Every public override follows the same path.
 * It stores the caller's parameter object in _auo_param and checks that the library sits beside
 * the executable. Some overrides then show dialogs to collect the payment way or
 * original-transaction fields. Each builds the request with its own tran_cd, calls the library,
 * parses the reply into ReslutInfo, writes a message (and for a sale the card number) back onto
 * the parameter object, and returns 1 on success or -1 otherwise. The refund entry can hand
 * control to the void entry when the operator chooses a void instead.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;//需先添加再引用
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    //银联接口
    public class Km_UnionPaypf1 : Km_UnionPayClass
    {
        /// <summary>
        /// Public static descriptor text. The part after '*' is this class's own name; the class
        /// itself never reads it.
        /// </summary>
        public static String UnionType = "PF1:浦发智能Pos_v1.4*Km_UnionPaypf1";
        /// <summary>
        /// Parameter object of the call in progress, reassigned at the start of every public
        /// method. Results go back to the caller only by writing msg (and CardNo) onto this same
        /// object, since the methods return just 1 or -1.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
                // The field is assigned before the library check so that even the missing-library
                // message is written to the caller's object.
                _auo_param = auo_param;
                // The library is looked up in the executable's folder, whatever the process's
                // current directory is.
                if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
                {
                    _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                    return -1;
                }
            // First holds the payment-way choice returned by the dialog, then is overwritten with
            // the request JSON. It stays empty when no dialog is shown, which selects the card
            // branch below.
            string str1 = "";
            string moneyp = "";
            string strUnionSerialNo="";
            // With P/Invoke, a StringBuilder is marshalled as a writable character buffer whose
            // size comes from its capacity, so 2048 characters is the room the native side has for
            // its reply.
            StringBuilder response = new StringBuilder(2048);
            StringBuilder request;
            int m;
            // Amount in the smallest currency unit as 12 zero-padded digits: 12.34 becomes 1234
            // and then "000000001234". Convert.ToInt32 rounds halves to even and throws
            // OverflowException above int range; this line is outside the try, so that exception
            // reaches the caller.
            moneyp = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Order id is the 14-digit local timestamp followed by the last six characters of
            // "000000"+FlowNo. For example, FlowNo "37" becomes "00000037", which is cut to
            // "000037", giving 20 characters in all. A FlowNo longer than six characters keeps
            // only its last six.
            strUnionSerialNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // MobilePay must parse as an integer; otherwise int.Parse throws here, outside the
            // try. Only values of 2 or more show the payment-way dialog, and its Returns text
            // decides the branch.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway kms = new Km_UnionPayway(_auo_param);
                kms.ShowDialog();
                str1 = kms.Returns;
            }
            // The wallet choice sends tran_cd 905 with the extra scan_auth_tp field. Any other
            // result, including an empty one from a closed dialog, sends the card request with
            // tran_cd 902.
            if (str1 == "微信支付宝(F2)")
            {
                // Values are joined into the JSON text as they are, without escaping, so any quote
                // in CashNo or OperNo ends up inside the request string.
                str1 = "{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"" + strUnionSerialNo + "\",\"tran_cd\":\"905\",\"tran_amt\":\"" + moneyp + "\",\"extend_data\":\"\",\"scan_auth_tp\":\"00\"}";
            }
            else
            { 
                str1 = "{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"" + strUnionSerialNo + "\",\"tran_cd\":\"902\",\"tran_amt\":\"" + moneyp + "\",\"extend_data\":\"\"}";
            }

                request = new StringBuilder(str1);
                try
                {
                    Km_Log.WriteLog("UnionPay", "消费传入:" + request.ToString(), null);
                   // Blocks until the native call returns. m is the function's own status,
                   // separate from resp_cd inside the reply.
                   m = HYBankCashier(request, response);
                    Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                    Km_Log.WriteLog("UnionPay", "消费返回:" + response.ToString(), null);
                    string reply = response.ToString();
                    // Keeps the reply up to and including its first '}' so that anything the
                    // buffer holds after the JSON object is dropped before parsing. If no '}' is
                    // present, IndexOf gives -1 and the cut leaves an empty string, which then
                    // fails in the steps below and ends in the catch block.
                    reply = reply.Substring(0, reply.ToString().IndexOf('}') + 1);
                    Km_Log.WriteLog("UnionPay", "截取后返回:" + reply.ToString(), null);
                   // Only this sale path trims the reply; the other methods parse the whole buffer
                   // text.
                   ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(reply.ToString());

                    // A sale succeeds only when the native call returns 0 and the reply's resp_cd
                    // is "00"; every other combination returns -1.
                    if (m == 0)
                    {  
                        if (reslut.resp_cd == "00")
                        {
                            // The account number from the reply is copied to the caller's object,
                            // and this happens on the success path alone.
                            _auo_param.CardNo = reslut.pri_acct_no;
                            _auo_param.msg = "消费完成!";
                            Km_Log.WriteLog("UnionPay", "消费完成!", null);
                            return 1;
                        }
                        else
                        {
                            Km_Log.WriteLog("UnionPay", "消费失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                            _auo_param.msg = "消费失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                            return -1;
                        }  
                    }
                    else
                    {
                        // Unlike the other methods, this failure message also includes the native
                        // return value next to resp_cd and resp_msg.
                        Km_Log.WriteLog("UnionPay", "消费失败:函数返回值：" + m.ToString() + ";返回码:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                        _auo_param.msg = "消费失败:函数返回值：" + m.ToString() + ";返回码:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                        return -1;
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception inside the try is reported through msg with its message text
                    // and turned into -1. This covers the native call, the trim, the parse, or a
                    // reply that parses to null.
                    String log = "UnionPay_Sale 异常：" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", log, null);
                    _auo_param.msg = "提示:" + log;
                    return -1;
                }
        }
        //撤消交易
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string reqJson;
            string payWay = "";
            // Void entry; it is also reached from UnionPay_Return when the operator picks a void
            // there. In that case it runs the library check and its own dialogs again.
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }     
            string amount, orgSerialNo, orgAuthId, orgReferNo;
            int m;
            StringBuilder response = new StringBuilder(2048);
            StringBuilder request;
            // The same 12-digit amount conversion as in the sale, also done outside the try.
            int moneyr = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = moneyr.ToString("000000000000");
            // Same rule as in the sale: a MobilePay of 2 or more shows the payment-way dialog, and
            // any other value leaves payWay empty so the card void is used.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway kms = new Km_UnionPayway(_auo_param);
                kms.ShowDialog();
                payWay = kms.Returns;
            }
            if (payWay == "微信支付宝(F2)")
            {
                // RetType is set only while the dialog is open and is cleared as soon as it
                // closes, so the shared parameter object leaves this method with RetType empty.
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易凭证号_6/原交易日期_8/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns from the dialog is treated as cancellation, and no request is
                // sent.
                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }       
                orgSerialNo = ret.OrgSerialNo;
                orgAuthId = ret.OrgAuthId;
                orgReferNo = ret.OrgReferNo;
                // The wallet void sends tran_cd 906 with an empty order_id. The dialog's
                // OrgSerialNo, OrgAuthId and OrgReferNo fill orig_sys_order_id, orig_term_seq and
                // orig_trans_dt in that order.
                reqJson = "{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"906\",\"tran_amt\":\"" + amount + "\",\"orig_sys_order_id\":\"" + orgSerialNo + "\",\"orig_term_seq\":\"" + orgAuthId + "\",\"orig_trans_dt\":\"" + orgReferNo + "\",\"extend_data\":\"\"}";
            }
            else
            {
                _auo_param.RetType = "撤消交易";
                // The card branch passes a different descriptor string to the same dialog and
                // reads only OrgSerialNo and OrgAuthId from it.
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_15/原交易凭证号_6/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }
                orgSerialNo = ret.OrgSerialNo;
                orgAuthId = ret.OrgAuthId;
                // The card void sends tran_cd 903 with no orig_trans_dt field.
                reqJson = "{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"903\",\"tran_amt\":\"" + amount + "\",\"orig_sys_order_id\":\"" + orgSerialNo + "\",\"orig_term_seq\":\"" + orgAuthId + "\",\"extend_data\":\"\"}";               
            }

            request = new StringBuilder(reqJson);
            try
            {
                Km_Log.WriteLog("UnionPay", "撤消传入:" + request.ToString(), null);
                m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "撤消返回:" + response.ToString(), null);
                // The whole buffer text is parsed here, with no cut at the first '}'.
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // As in the sale, success needs both a zero return value and resp_cd "00".
                if (m == 0)
                {
                    if (reslut.resp_cd == "00")
                    {
                        _auo_param.msg = "撤消完成!";
                        Km_Log.WriteLog("UnionPay", "撤消完成!", null);
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤消失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                        _auo_param.msg = "撤消失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤消失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "撤消失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                String log = "UnionPay_Recall 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }
        }
       
        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string reqJson;
            string payWay = "";
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }      
            string moneyr, orgSerialNo, orgAuthId, orgReferNo;
            int m;
            // A selection dialog runs first. An empty choice cancels, and a void choice hands off
            // to UnionPay_Recall; any other choice continues as a refund.
            Km_UnionRetTypeSelect s = new Km_UnionRetTypeSelect();
            s.ShowDialog();
            if (s.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (s.Returns == "撤消交易")
            {
                // The void's 1 or -1 result and its message are passed back unchanged. The amount
                // and payment-way steps below are skipped on this path.
                return UnionPay_Recall(auo_param);
            }
            StringBuilder response = new StringBuilder(2048);
            StringBuilder request;
            // The amount is converted only after the operator has chosen a refund.
            int moneyr1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            moneyr = moneyr1.ToString("000000000000");
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway kms = new Km_UnionPayway(_auo_param);
                kms.ShowDialog();
                payWay = kms.Returns;
            }
            if (payWay == "微信支付宝(F2)")
            {
                // RetType is set to the refund label only while the dialog is open.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_15/原交易凭证号_6/原交易日期_8/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                orgSerialNo = ret.OrgSerialNo;
                orgAuthId = ret.OrgAuthId;
                orgReferNo = ret.OrgReferNo;
                // The wallet refund sends tran_cd 907 and maps the three dialog values the same
                // way as the wallet void.
                reqJson = "{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"907\",\"tran_amt\":\"" + moneyr + "\",\"orig_sys_order_id\":\"" + orgSerialNo + "\",\"orig_term_seq\":\"" + orgAuthId + "\",\"orig_trans_dt\":\"" + orgReferNo + "\",\"extend_data\":\"\"}";
            }
            else
            {
                _auo_param.RetType = "退货";
                // The card refund dialog gets its own descriptor string.
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易日期_8/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }
                orgSerialNo = ret.OrgSerialNo;
                orgAuthId = ret.OrgAuthId;
                // The card refund sends tran_cd 904. Here OrgAuthId is written to orig_trans_dt,
                // OrgReferNo is not read, and no orig_term_seq is sent.
                reqJson = "{\"store_no\":\"00\",\"cashier_no\":\"" + _auo_param.CashNo + "\",\"cashier_employee_no\":\"" + _auo_param.OperNo + "\",\"order_id\":\"\",\"tran_cd\":\"904\",\"tran_amt\":\"" + moneyr + "\",\"orig_sys_order_id\":\"" + orgSerialNo + "\",\"orig_trans_dt\":\"" + orgAuthId + "\",\"extend_data\":\"\"}";
            }

            request = new StringBuilder(reqJson);
            try
            {
                Km_Log.WriteLog("UnionPay", "退货传入:" + request.ToString(), null);
                m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "退货返回:" + response.ToString(), null);
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // Success again needs both a zero return value and resp_cd "00".
                if (m == 0)
                {
                    if (reslut.resp_cd == "00")
                    {
                        _auo_param.msg = "退货完成!";
                        Km_Log.WriteLog("UnionPay", "退货完成!", null);
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                        _auo_param.msg = "退货失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "退货失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                String log = "UnionPay_Return 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }

        }
        //重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }    
            int m;
            StringBuilder response = new StringBuilder(2048);
            // Fixed request with tran_cd 921 only. No operator input or amount is involved.
            StringBuilder request = new StringBuilder("{\"tran_cd\":\"921\"}");
            try
            {
                Km_Log.WriteLog("UnionPay", "重打印传入:" + request.ToString(), null);
                 m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "重打印返回:" + response.ToString(), null);
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // The reprint counts as done only when both the return value and resp_cd show
                // success.
                if (m == 0)
                {
                    if (reslut.resp_cd == "00")
                    {
                        _auo_param.msg = "重打印完成!";
                        Km_Log.WriteLog("UnionPay", "重打印完成!", null);
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                        _auo_param.msg = "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                String log = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }
        }
        //任意重打印
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            string orgSerialNo;
            int m;
            StringBuilder response = new StringBuilder(2048);
            // A single dialog collects one value, which is then sent as the original order id.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_15/");
            ret.ShowDialog();
            _auo_param.RetType = "";
            if (ret.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }
            // The reply from this dialog supplies only OrgSerialNo.
            orgSerialNo =ret.OrgSerialNo;
            // Request with tran_cd 922 carrying that order id. Like the other requests, it is
            // built by joining text, with no escaping.
            StringBuilder request = new StringBuilder("{\"tran_cd\":\"922\",\"orig_sys_order_id\":\"" + orgSerialNo + "\"}");
            try
            {
                Km_Log.WriteLog("UnionPay", "重打印传入:" + request.ToString(), null);
                 m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "重打印返回:" + response.ToString(), null);
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // Same double check as the plain reprint: a zero return value and resp_cd "00".
                if (m == 0)
                {
                    if (reslut.resp_cd == "00")
                    {
                        _auo_param.msg = "重打印完成!";
                        Km_Log.WriteLog("UnionPay", "重打印完成!", null);
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                        _auo_param.msg = "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "重打印失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                String log = "UnionPay_Reprint_Anyone 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }
        }
        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            int m;
            StringBuilder response = new StringBuilder(2048);
            // Fixed request with tran_cd 923.
            StringBuilder request = new StringBuilder("{\"tran_cd\":\"923\"}");
            try
            {
                Km_Log.WriteLog("UnionPay", "结算传入:" + request.ToString(), null);
                 m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "结算返回:" + response.ToString(), null);
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // Settlement success depends only on the native return value. resp_cd is not
                // checked, and the parsed reply is used only in the failure message.
                if (m == 0)
                {
                    _auo_param.msg = "结算完成!";
                    Km_Log.WriteLog("UnionPay", "结算完成!", null);
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "结算失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                String log = "UnionPay_Settle 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }
        }
        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            int m;
            StringBuilder response = new StringBuilder(2048);
            // Fixed request with tran_cd 900.
            StringBuilder request = new StringBuilder("{\"tran_cd\":\"900\"}");
            try
            {
                Km_Log.WriteLog("UnionPay", "签到传入:" + request.ToString(), null);
                m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "签到返回:" + response.ToString(), null);
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // As with settlement, only the return value decides success here.
                if (m == 0)
                {
                    _auo_param.msg = "签到完成!";
                    Km_Log.WriteLog("UnionPay", "签到完成!", null);
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "签到失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                String log = "UnionPay_Signin 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }
        }

        //查流水
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Application.StartupPath + "\\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = Application.StartupPath + "目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            string orgSerialNo;
            int m;
            StringBuilder response = new StringBuilder(2048);
            StringBuilder request;
            int moneyr1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string moneyr = moneyr1.ToString("000000000000");
            _auo_param.RetType = "查流水";
            // The dialog asks for one value, and its OrgSerialNo is used as the lookup key.
            Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            ret.ShowDialog();
            _auo_param.RetType = "";
            if (ret.Returns == "")
            {
                _auo_param.msg = "取消银联查流水操作";
                return -1;
            }
            orgSerialNo = ret.OrgSerialNo;
            // Query with tran_cd 931. The entered value is sent as orig_term_seq, not as an order
            // id.
            request = new StringBuilder("{\"tran_cd\":\"931\",\"orig_term_seq\":\"" + orgSerialNo + "\"}");
            try
            {
                Km_Log.WriteLog("UnionPay", "查询交易传入:" + request.ToString(), null);
                m = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + m.ToString(), null);
                Km_Log.WriteLog("UnionPay", "查询交易返回:" + response.ToString(), null);
                ReslutInfo reslut = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());
                // Success depends only on the native return value, and the reply's details are not
                // copied to the caller's object.
                if (m == 0)
                {
                    _auo_param.msg = "查询交易完成!";
                    Km_Log.WriteLog("UnionPay", "查询交易完成!", null);
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查询交易失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg, null);
                    _auo_param.msg = "查询交易失败:" + reslut.resp_cd + ";描述：" + reslut.resp_msg;
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                // The exception handling matches the other methods: the message is logged, written
                // to msg with a prefix, and the result is -1.
                String log = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", log, null);
                _auo_param.msg = "提示:" + log;
                return -1;
            }
        }

        //动态库函数声明
        [DllImport("HuiyiCashierPos.dll", EntryPoint = "HYBankCashier", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        extern static int HYBankCashier(StringBuilder request, StringBuilder response);
    }
}

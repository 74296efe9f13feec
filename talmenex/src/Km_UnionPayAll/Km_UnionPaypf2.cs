/*
 * Drives a payment terminal through the native HYBankCashier entry point in HuiyiCashierPos.dll.
 * Each operation sends one JSON request and reads the JSON reply into ReslutInfo. Every override
 * (sign-in, sale, void, refund, two reprints, transaction query, settlement) follows the same
 * steps: check that the DLL is in the application start folder, optionally collect
 * original-transaction details through modal forms, build the request string, call the DLL, log
 * the request, return value and reply, then map the outcome to 1 or -1. The caller's
 * Km_UnionPayParm is kept in _auo_param and carries the cashier-facing text back in msg.
 * UnionPay_Return can hand off to UnionPay_Recall when a void is chosen instead of a refund.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 浦发智能POS机（通过汇宜API）
    /// </summary>
    public class Km_UnionPaypf2 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the call in progress, reassigned at the start of every public
        /// method; methods write results into it (msg always, CardNo after a sale) instead of
        /// returning them.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Both StringBuilder arguments are marshalled as ANSI character buffers: request is passed
        /// in, and the native side writes its reply into response. That is why every method creates
        /// response with a capacity of 2048 before the call.
        /// </summary>
        [DllImport("HuiyiCashierPos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "HYBankCashier")]
        static extern int HYBankCashier(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Voids an earlier transaction: it optionally picks wallet or card, asks for the original
        /// references, then sends transaction code 906 (wallet) or 903 (card) and succeeds only
        /// when the DLL returns 0 and resp_cd is "00".
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            //撤消
            string json_str;
            string memo2 = "";

            _auo_param = auo_param;
            // The DLL check runs before any dialog, so the cashier is never prompted when the
            // native call cannot be made; a missing file returns -1 with msg naming the start
            // folder.
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            string saleMoney;
            string OrgSerialNo, OrgAuthId, OrgReferNo;
            StringBuilder response = new StringBuilder(2048);

            // The amount is sent in fen as a 12-digit zero-padded string. For example, SaleMoney
            // 12.34 becomes 1234 and then "000000001234"; Convert.ToInt32 rounds any fraction of a
            // fen to the nearest whole value.
            int salemoneyfen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = salemoneyfen.ToString("000000000000");

            // The payment-way dialog is shown only when MobilePay parses to 2 or more; otherwise
            // memo2 stays "" and the card branch is taken. The parse is outside the try block, so
            // a non-numeric MobilePay raises to the caller instead of producing -1.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway km_UnionPayway = new Km_UnionPayway(_auo_param);
                km_UnionPayway.ShowDialog();
                memo2 = km_UnionPayway.Returns;
            }


            // Only this exact label returned by Km_UnionPayway selects the wallet path; any other
            // text, including an empty one, falls through to the card path.
            if (memo2 == "微信支付宝(F2)")
            {
                _auo_param.RetType = "撤消交易";
                // The second argument lists the fields to prompt for as name_length pairs
                // separated by '/'. RetType is set only while the form is open and is reset to ""
                // right after it closes.
                Km_UnionRetMemoBankForm_new km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易凭证号_6/原交易日期_8/");
                km_UnionRetMemoBankForm_new.ShowDialog();
                _auo_param.RetType = "";
                // An empty Returns from the form means the cashier cancelled, so no request is
                // sent.
                if (km_UnionRetMemoBankForm_new.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝撤销操作";
                    return -1;
                }

                OrgSerialNo = km_UnionRetMemoBankForm_new.OrgSerialNo;
                OrgAuthId = km_UnionRetMemoBankForm_new.OrgAuthId;
                OrgReferNo = km_UnionRetMemoBankForm_new.OrgReferNo;

                // The wallet void (code 906) carries three original references: the order number,
                // the terminal sequence and, from OrgReferNo, the original date in orig_trans_dt.
                // order_id is sent empty.
                json_str = "{\"store_no\":\"00\"," +
                 "\"cashier_no\":\"" + _auo_param.CashNo + "\"," +
                 "\"cashier_employee_no\":\"" + _auo_param.OperNo + "\"," +
                 "\"order_id\":\"\"," +
                 "\"tran_cd\":\"906\"," +
                 "\"tran_amt\":\"" + saleMoney + "\"," +
                 "\"orig_sys_order_id\":\"" + OrgSerialNo + "\"," +
                 "\"orig_term_seq\":\"" + OrgAuthId + "\"," +
                 "\"orig_trans_dt\":\"" + OrgReferNo + "\"," +
                 "\"extend_data\":\"\"}";

            }
            else
            {
                _auo_param.RetType = "撤消交易";
                // The card void asks for two fields only, so OrgReferNo is not read and the
                // request has no orig_trans_dt.
                Km_UnionRetMemoBankForm_new km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易凭证号_6/");
                km_UnionRetMemoBankForm_new.ShowDialog();
                _auo_param.RetType = "";
                if (km_UnionRetMemoBankForm_new.Returns == "")
                {
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }

                OrgSerialNo = km_UnionRetMemoBankForm_new.OrgSerialNo;
                OrgAuthId = km_UnionRetMemoBankForm_new.OrgAuthId;


                // The card void uses code 903 and has the same layout as the wallet request,
                // without the date.
                json_str = "{\"store_no\":\"00\"," +
                 "\"cashier_no\":\"" + _auo_param.CashNo + "\"," +
                 "\"cashier_employee_no\":\"" + _auo_param.OperNo + "\"," +
                 "\"order_id\":\"\"," +
                 "\"tran_cd\":\"903\"," +
                 "\"tran_amt\":\"" + saleMoney + "\"," +
                 "\"orig_sys_order_id\":\"" + OrgSerialNo + "\"," +
                 "\"orig_term_seq\":\"" + OrgAuthId + "\"," +
                 "\"extend_data\":\"\"}";
            }





            StringBuilder request = new StringBuilder(json_str);

            try
            {
                // The request is logged before the native call, so it is recorded even if the call
                // or parsing then throws.
                Km_Log.WriteLog("UnionPay", "撤消传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "撤消返回:" + response.ToString());
                // The reply is parsed before retVal is checked so that both failure branches can
                // report resp_cd and resp_msg. A reply that is not valid JSON throws and ends in
                // the catch block.
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                // Success needs both a zero return from the DLL and the host response code "00"; a
                // zero return with any other resp_cd still counts as failure.
                if (retVal == 0)
                {
                    if (reslutInfo.resp_cd == "00")
                    {

                        _auo_param.msg = "撤消完成!";
                        Km_Log.WriteLog("UnionPay", "撤消完成!");

                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤消失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                        _auo_param.msg = "撤消失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                        return -1;
                    }

                }
                else
                {
                    // A non-zero DLL return is treated as failure whatever resp_cd says; the
                    // message still shows the parsed reply fields.
                    Km_Log.WriteLog("UnionPay", "撤消失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "撤消失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }

            }
            catch (Exception e)
            {
                // Any exception here, including a failure to load or call the DLL, a JSON error or
                // a null reply, becomes -1, with the exception text written to the log and to msg.
                string msg = "UnionPay_Recall 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }

        /// <summary>
        /// Reprints the last receipt with code 921, which takes no other fields and needs no
        /// cashier input beyond the DLL check.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }

            StringBuilder response = new StringBuilder(2048);

            StringBuilder request = new StringBuilder("{\"tran_cd\":\"921\"}");

            try
            {
                Km_Log.WriteLog("UnionPay", "重打印传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "重打印返回:" + response.ToString());
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                // Same two-level test as the void: the DLL must return 0 and resp_cd must be "00".
                if (retVal == 0)
                {
                    if (reslutInfo.resp_cd == "00")
                    {

                        _auo_param.msg = "重打印完成!";
                        Km_Log.WriteLog("UnionPay", "重打印完成!");

                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                        _auo_param.msg = "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                        return -1;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }




            }
            catch (Exception e)
            {
                string msg = "UnionPay_Reprint 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Reprints a chosen receipt: the cashier enters the 14-character original order number,
        /// which is sent as orig_sys_order_id with code 922.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }
            string OrgSerialNo;
            StringBuilder response = new StringBuilder(2048);

            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/");
            km_UnionRetMemoBankForm_new.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the prompt returns -1 before anything is sent to the terminal.
            if (km_UnionRetMemoBankForm_new.Returns == "")
            {
                _auo_param.msg = "取消银联重打印操作";
                return -1;
            }

            OrgSerialNo = km_UnionRetMemoBankForm_new.OrgSerialNo;


            // The order number entered by the cashier goes into the JSON unchanged.
            StringBuilder request = new StringBuilder("{\"tran_cd\":\"922\",\"orig_sys_order_id\":\"" + OrgSerialNo + "\"}");

            try
            {
                Km_Log.WriteLog("UnionPay", "重打印传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "重打印返回:" + response.ToString());
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                if (retVal == 0)
                {
                    if (reslutInfo.resp_cd == "00")
                    {

                        _auo_param.msg = "重打印完成!";
                        Km_Log.WriteLog("UnionPay", "重打印完成!");

                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                        _auo_param.msg = "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                        return -1;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "重打印失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }




            }
            catch (Exception e)
            {
                string msg = "UnionPay_Reprint_Anyone 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Refunds an earlier transaction. The cashier first picks void or refund; a void is
        /// delegated in full to UnionPay_Recall, and a refund sends code 907 (wallet) or 904
        /// (card).
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            //退货
            string json_str;
            string memo2 = "";

            string saleMoney;
            string OrgSerialNo, OrgAuthId, OrgReferNo;
            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }

            // The type selector is shown before the amount is computed or any other dialog opens;
            // an empty choice cancels with -1.
            Km_UnionRetTypeSelect km_UnionRetTypeSelect = new Km_UnionRetTypeSelect();
            km_UnionRetTypeSelect.ShowDialog();
            if (km_UnionRetTypeSelect.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if (km_UnionRetTypeSelect.Returns == "撤消交易")
            {
                // The same parameter object is passed on, so UnionPay_Recall repeats the DLL check
                // and its result and msg become this method's result.
                return UnionPay_Recall(auo_param);//撤消


            }

            StringBuilder response = new StringBuilder(2048);
            // Same fen conversion and 12-digit padding as in UnionPay_Recall.
            int salemoneyfen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = salemoneyfen.ToString("000000000000");

            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway km_UnionPayway = new Km_UnionPayway(_auo_param);
                km_UnionPayway.ShowDialog();
                memo2 = km_UnionPayway.Returns;
            }


            if (memo2 == "微信支付宝(F2)")
            {
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易凭证号_6/原交易日期_8/");
                km_UnionRetMemoBankForm_new.ShowDialog();
                _auo_param.RetType = "";
                if (km_UnionRetMemoBankForm_new.Returns == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }

                OrgSerialNo = km_UnionRetMemoBankForm_new.OrgSerialNo;
                OrgAuthId = km_UnionRetMemoBankForm_new.OrgAuthId;
                OrgReferNo = km_UnionRetMemoBankForm_new.OrgReferNo;

                // The wallet refund (code 907) mirrors the wallet void, with the same three
                // original references and the date taken from OrgReferNo.
                json_str = "{\"store_no\":\"00\"," +
                 "\"cashier_no\":\"" + _auo_param.CashNo + "\"," +
                 "\"cashier_employee_no\":\"" + _auo_param.OperNo + "\"," +
                 "\"order_id\":\"\"," +
                 "\"tran_cd\":\"907\"," +
                 "\"tran_amt\":\"" + saleMoney + "\"," +
                 "\"orig_sys_order_id\":\"" + OrgSerialNo + "\"," +
                 "\"orig_term_seq\":\"" + OrgAuthId + "\"," +
                 "\"orig_trans_dt\":\"" + OrgReferNo + "\"," +
                 "\"extend_data\":\"\"}";

            }
            else
            {
                _auo_param.RetType = "退货";
                // The card refund prompts for the original order number and the original date
                // only.
                Km_UnionRetMemoBankForm_new km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易系统订单号_14/原交易日期_8/");
                km_UnionRetMemoBankForm_new.ShowDialog();
                _auo_param.RetType = "";
                if (km_UnionRetMemoBankForm_new.Returns == "")
                {
                    _auo_param.msg = "取消银联退货操作";
                    return -1;
                }

                OrgSerialNo = km_UnionRetMemoBankForm_new.OrgSerialNo;
                OrgAuthId = km_UnionRetMemoBankForm_new.OrgAuthId;


                // In this card request the second form value, read through OrgAuthId, is sent as
                // orig_trans_dt; there is no orig_term_seq.
                json_str = "{\"store_no\":\"00\"," +
                 "\"cashier_no\":\"" + _auo_param.CashNo + "\"," +
                 "\"cashier_employee_no\":\"" + _auo_param.OperNo + "\"," +
                 "\"order_id\":\"\"," +
                 "\"tran_cd\":\"904\"," +
                 "\"tran_amt\":\"" + saleMoney + "\"," +
                 "\"orig_sys_order_id\":\"" + OrgSerialNo + "\"," +
                 "\"orig_trans_dt\":\"" + OrgAuthId + "\"," +
                 "\"extend_data\":\"\"}";
            }





            // One request buffer is built from whichever branch ran; both branches assign json_str
            // before reaching here.
            StringBuilder request = new StringBuilder(json_str);

            try
            {
                Km_Log.WriteLog("UnionPay", "退货传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "退货返回:" + response.ToString());
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                // The refund succeeds only on a zero DLL return together with resp_cd "00".
                if (retVal == 0)
                {
                    if (reslutInfo.resp_cd == "00")
                    {

                        _auo_param.msg = "退货完成!";
                        Km_Log.WriteLog("UnionPay", "退货完成!");

                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                        _auo_param.msg = "退货失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                        return -1;
                    }

                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "退货失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }



            }
            catch (Exception e)
            {
                string msg = "UnionPay_Return 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Runs a sale with code 905 (wallet scan) or 902 (card) and, on success, stores the
        /// returned card number in CardNo.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            //消费

            string json_str;
            string memo2 = "";
            string T0_index = "";
            string T1_app_no = "";

            string saleMoney;
            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }

            StringBuilder response = new StringBuilder(2048);
            int salemoneyfen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = salemoneyfen.ToString("000000000000");

            // The order id is the current local time to the second (14 digits) followed by the
            // last six characters of FlowNo, left-padded with zeros. For example, FlowNo "123" at
            // 2:05:09 pm gives the timestamp plus "000123", 20 characters in all; a FlowNo longer
            // than six keeps only its last six.
            T0_index = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway km_UnionPayway = new Km_UnionPayway(_auo_param);
                km_UnionPayway.ShowDialog();
                memo2 = km_UnionPayway.Returns;
            }


            if (memo2 == "微信支付宝(F2)")
            {


                // The wallet path first collects a scanned authorisation code; an empty result
                // cancels the sale before the terminal is called.
                Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("W");

                km_UnionPaywayInfo.ShowDialog();
                T1_app_no = km_UnionPaywayInfo.Returns;
                if (T1_app_no == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }

                // The wallet sale sends the scanned code in scan_auth_no with a fixed biz_cd,
                // besides the common store, cashier, order and amount fields.
                json_str = "{\"store_no\":\"00\"," +
                  "\"cashier_no\":\"" + _auo_param.CashNo + "\"," +
                  "\"cashier_employee_no\":\"" + _auo_param.OperNo + "\"," +
                  "\"order_id\":\"" + T0_index + "\"," +
                  "\"tran_cd\":\"905\"," +
                  "\"tran_amt\":\"" + saleMoney + "\"," +
                  "\"extend_data\":\"\"," +
                  "\"scan_auth_no\":\"" + T1_app_no + "\"," +
                  "\"biz_cd\":\"0000025\"" +
                  "}";

            }
            else
            {

                // The card sale sends only the common fields with code 902, leaving card handling
                // to the terminal.
                json_str = "{\"store_no\":\"00\"," +
                               "\"cashier_no\":\"" + _auo_param.CashNo + "\"," +
                               "\"cashier_employee_no\":\"" + _auo_param.OperNo + "\"," +
                               "\"order_id\":\"" + T0_index + "\"," +
                               "\"tran_cd\":\"902\"," +
                               "\"tran_amt\":\"" + saleMoney + "\"," +
                               "\"extend_data\":\"\"}";
            }


            StringBuilder request = new StringBuilder(json_str);

            try
            {
                Km_Log.WriteLog("UnionPay", "消费传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "消费返回:" + response.ToString());


                // Only the text up to and including the first '}' is parsed, so anything after the
                // first closing brace is dropped; a reply with no '}' leaves an empty string to
                // parse.
                string str = response.ToString().Substring(0, response.ToString().IndexOf('}') + 1);
                Km_Log.WriteLog("UnionPay", "截取后返回:" + str.ToString());

                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(str.ToString());


                if (retVal == 0)
                {
                    if (reslutInfo.resp_cd == "00")
                    {
                        // The card number from the reply is handed back through the parameter
                        // object, and only on success.
                        _auo_param.CardNo = reslutInfo.pri_acct_no;
                        _auo_param.msg = "消费完成!";
                        Km_Log.WriteLog("UnionPay", "消费完成!");

                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                        _auo_param.msg = "消费失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                        return -1;
                    }

                }
                else
                {
                    // Unlike the other operations, a non-zero DLL return here also puts the return
                    // value itself into the log and into msg.
                    Km_Log.WriteLog("UnionPay", "消费失败:函数返回值：" + retVal.ToString() + ";返回码:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "消费失败:函数返回值：" + retVal.ToString() + ";返回码:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }


            }
            catch (Exception e)
            {
                string msg = "UnionPay_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }

        /// <summary>
        /// Looks up a transaction (code 931) by the 6-digit original voucher number that the
        /// cashier enters.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {

            //查流水
            string json_str;

            string saleMoney;
            string OrgSerialNo;
            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }

            StringBuilder response = new StringBuilder(2048);
            int salemoneyfen = Convert.ToInt32(_auo_param.SaleMoney * 100);
            saleMoney = salemoneyfen.ToString("000000000000");

            _auo_param.RetType = "查流水";
            Km_UnionRetMemoBankForm_new km_UnionRetMemoBankForm_new = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
            km_UnionRetMemoBankForm_new.ShowDialog();
            _auo_param.RetType = "";
            if (km_UnionRetMemoBankForm_new.Returns == "")
            {
                _auo_param.msg = "取消银联查流水操作";
                return -1;
            }

            // The single prompted value is read through OrgSerialNo and sent as orig_term_seq.
            OrgSerialNo = km_UnionRetMemoBankForm_new.OrgSerialNo;


            json_str = "{\"tran_cd\":\"931\",\"orig_term_seq\":\"" + OrgSerialNo + "\"}";



            StringBuilder request = new StringBuilder(json_str);

            try
            {
                Km_Log.WriteLog("UnionPay", "查询交易传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "查询交易返回:" + response.ToString());
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                // The query counts as successful on a zero DLL return alone; resp_cd is not
                // checked, and the reply content is only written to the log.
                if (retVal == 0)
                {

                    _auo_param.msg = "查询交易完成!";
                    Km_Log.WriteLog("UnionPay", "查询交易完成!");

                    return 1;


                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查询交易失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "查询交易失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }



            }
            catch (Exception e)
            {
                string msg = "UnionPay_Search_Sale 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Settles the batch with code 923, needing no cashier input.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }

            StringBuilder response = new StringBuilder(2048);

            StringBuilder request = new StringBuilder("{\"tran_cd\":\"923\"}");

            try
            {
                Km_Log.WriteLog("UnionPay", "结算传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "结算返回:" + response.ToString());
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                // As with the query, only the DLL return decides success; resp_cd is used only in
                // the failure message.
                if (retVal == 0)
                {

                    _auo_param.msg = "结算完成!";
                    Km_Log.WriteLog("UnionPay", "结算完成!");

                    return 1;


                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "结算失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }



            }
            catch (Exception e)
            {
                string msg = "UnionPay_Settle 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }

        /// <summary>
        /// Signs the terminal in with code 900.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            //签到
            _auo_param = auo_param;
            if (!File.Exists(System.Windows.Forms.Application.StartupPath + @"\HuiyiCashierPos.dll"))
            {
                _auo_param.msg = System.Windows.Forms.Application.StartupPath + @"目录下未找到动态库文件HuiyiCashierPos.dll!";
                return -1;
            }

            StringBuilder response = new StringBuilder(2048);

            StringBuilder request = new StringBuilder("{\"tran_cd\":\"900\"}");

            try
            {
                Km_Log.WriteLog("UnionPay", "签到传入:" + request.ToString());
                int retVal = HYBankCashier(request, response);
                Km_Log.WriteLog("UnionPay", "函数返回值:" + retVal.ToString());
                Km_Log.WriteLog("UnionPay", "签到返回:" + response.ToString());
                ReslutInfo reslutInfo = JsonConvert.DeserializeObject<ReslutInfo>(response.ToString());


                // A zero DLL return counts as a completed sign-in whatever resp_cd holds.
                if (retVal == 0)
                {

                    _auo_param.msg = "签到完成!";
                    Km_Log.WriteLog("UnionPay", "签到完成!");

                    return 1;


                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg);
                    _auo_param.msg = "签到失败:" + reslutInfo.resp_cd + ";描述：" + reslutInfo.resp_msg;
                    return -1;
                }



            }
            catch (Exception e)
            {
                string msg = "UnionPay_Signin 异常：" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// Packs a type code, a display label and this class's name into one string, separated by
        /// ':' and '*'.
        /// </summary>
        public static string UnionType = "PF2:浦发智能Pos_v1.5*Km_UnionPaypf2";
    }
}

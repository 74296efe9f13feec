/*
 * Drives a payment terminal through the native library vfiicbcmisdll.dll by exchanging JSON text,
 * and implements the balance, sale, void, refund, settlement, reprint and QR-query operations of
 * Km_UnionPayClass. Every operation follows one path: check that the DLL file exists in the
 * current directory, collect any extra input through modal dialogs, build a request string, call
 * setDllPath, initialization and doBusiness in that order, then read RESULT and DESCRIPTION from
 * the JSON reply. Each operation returns 1 only when RESULT is "0" and -1 otherwise, and sets a
 * message in the msg field of the parameter object on every path that returns. GetInitPram
 * rebuilds the connection settings on each call from the UNIONPAY section of kmjxc.ini, and the
 * shared fields hold the last call's parameter object and settings.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 工行MIS接口 v2.0.0.3
    /// </summary>
    public class Km_UnionPaygh1 : Km_UnionPayClass
    {
        //接口类型：GH1:惠尔丰工行MIS接口V2.0.0.3*Km_UnionPaygh1
        public static string UnionType = "GH1:惠尔丰工行MIS接口V2.0.0.3*Km_UnionPaygh1";

        #region 参数申明
        /// <summary>
        /// Full path of kmjxc.ini in the working directory as it was when the object was created;
        /// Ini below is opened on the same path.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\" + "kmjxc.ini";
        /// <summary>
        /// Reader for kmjxc.ini. GetInitPram reads the mode, hostip and mac keys of the UNIONPAY
        /// section through it each time an operation runs.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\" + "kmjxc.ini");//申明对象
        /// <summary>
        /// Parameter object of the current operation. Each public method stores its argument here
        /// first and writes the text for the user into its msg field.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Working directory captured at construction and passed as both arguments of setDllPath.
        /// The DLL existence checks instead read Environment.CurrentDirectory when they run.
        /// </summary>
        private string path = System.Environment.CurrentDirectory;
        #region 第三方银联动态类库
        /// <summary>
        /// Native entry points, all stdcall with ANSI strings. initialization receives the
        /// communication-settings JSON that GetInitPram builds.
        /// </summary>
        [DllImport("vfiicbcmisdll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int initialization(StringBuilder commuSetting);

        /// <summary>
        /// doBusiness takes the request JSON and fills the response buffer. For a StringBuilder
        /// argument the marshaler passes a buffer sized by its capacity, and every caller here sets
        /// that capacity to 2024.
        /// </summary>
        [DllImport("vfiicbcmisdll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int doBusiness(StringBuilder request, StringBuilder response);

        /// <summary>
        /// setDllPath receives two directories, and every operation passes the captured working
        /// directory for both.
        /// </summary>
        [DllImport("vfiicbcmisdll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void setDllPath(StringBuilder dllPath, StringBuilder logPath);
        #endregion

        /// <summary>
        /// Scratch fields written by GetInitPram on every call: the final settings JSON and the
        /// mode, host and mac values read from the ini file. They keep only the values of the most
        /// recent call.
        /// </summary>
        string initparm;
        string mode;
        string hostip;
        string mac;
        #endregion
        #region 第三方银联余额查询
        /// <summary>
        /// Runs a balance inquiry. The request carries only a transaction type and a new external
        /// order number. No dialog or amount is involved, so FlowNo is the only input taken from
        /// the parameter object.
        /// </summary>
        public override Int32 UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The library file is checked before anything else. A missing DLL then gives a
            // specific message and -1 instead of the generic exception text from the catch block
            // below.
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }

            // Order number = 14-digit timestamp + the last six characters of FlowNo, left-padded
            // with zeros. Example: FlowNo 42 gives "00000042", Substring(2, 6) gives "000042", so
            // the result at 2024-style time 20240101093005 is "20240101093005000042", 20
            // characters. A FlowNo longer than six characters keeps only its last six.
            string EXT_ORDER_NO = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string request = "{\"TRANSTYPE\":\"INQUERY\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\"}";


            // The settings are rebuilt through GetInitPram on each operation, so the connection
            // mode follows the ini values read at that moment.
            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            // The request is wrapped in a StringBuilder because the imported functions declare
            // StringBuilder parameters.
            StringBuilder lpRequest = new StringBuilder(request);
            // Empty response buffer with a capacity of 2024 characters for doBusiness to write
            // into.
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Balance 设置路径：=" + path);
                // The three native calls always run in this order: directories, then communication
                // settings, then the request itself. Their integer return values are not
                // inspected, and the outcome is judged only from the response text.
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Balance 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Balance 查余传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Balance 查余传出参数：=" + lpResponse.ToString());

                // An empty reply is rejected before parsing so that it gets its own message.
                // Otherwise it would fall into the generic exception message.
                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "查余失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("查余失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                // Invalid JSON, a null result from an empty document, or a missing key all raise
                // exceptions here. The catch block turns them into -1 with the exception text in
                // msg.
                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                // DESCRIPTION is read before RESULT is tested, so a reply without DESCRIPTION ends
                // in -1 through the catch block even when RESULT is 0.
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("查余 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                // Only the exact text "0" counts as success. A numeric 0 in the reply also prints
                // as "0" through ToString, while "00" or "0 " returns -1 with the code and
                // description in msg.
                if (RESULT == "0")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查余额失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                // Any exception from the native calls or from parsing is logged under the UnionPay
                // category and reported as -1. The text shown to the user gets the 提示: prefix.
                string msg = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 第三方银联消费
        /// <summary>
        /// Performs a sale of SaleMoney. When MobilePay parses to 2 or more, the cashier first
        /// picks a payment way in Km_UnionPayway. Otherwise no dialog opens and the card path is
        /// taken, because retstr starts as the card choice. The card request is built first and is
        /// replaced only when the QR choice is made.
        /// </summary>
        public override Int32 UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string request;
            string retstr = "刷卡支付(F1)";
            string retstr1 = "";
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }
            //选择消费方式
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // int.Parse above runs outside the try block, so a non-numeric or null MobilePay
                // throws to the caller. RetType holds 消费 only while the dialog, which receives the
                // parameter object, is open, and it is cleared afterwards.
                _auo_param.RetType = "消费";
                Km_UnionPayway Kmway = new Km_UnionPayway(_auo_param);
                Kmway.ShowDialog();
                _auo_param.RetType = "";
                retstr = Kmway.Returns;
            }
            // Uses the same 20-character order-number scheme as the balance inquiry, and the value
            // is also sent as BILL_INFO.
            string EXT_ORDER_NO = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // Card purchase request. AMOUNT is sent exactly as SaleMoney.ToString() prints it,
            // quoted as a JSON string, and TRANS_LIST holds the single entry PURCHASE.
            request = "{\"TRANSTYPE\":\"MULTI_PURCHASE\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\",\"TRANS_LIST\":[\"PURCHASE\"],\"AMOUNT\":\"" + _auo_param.SaleMoney.ToString() + "\",\"BILL_INFO\":\"" + EXT_ORDER_NO + "\"}";

            // The branch is chosen by the dialog's exact return text. Any text other than the two
            // recognised choices goes to the cancel branch below.
            if (retstr == "扫码支付(F2)")//走二维码支付
            {
                // The dialog opened with "W" collects the scanned code. An empty result counts as
                // a cancel, and the terminal is never called.
                Km_UnionPaywayInfo Kmway = new Km_UnionPaywayInfo("W");
                Kmway.ShowDialog();
                retstr1 = Kmway.Returns;
                if (retstr1 == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                // The QR purchase replaces the card request: TRANS_LIST becomes QRPURCHASE and the
                // scanned code is added as QR_CODE.
                request = "{\"TRANSTYPE\":\"MULTI_PURCHASE\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\",\"TRANS_LIST\":[\"QRPURCHASE\"],\"AMOUNT\":\"" + _auo_param.SaleMoney.ToString() + "\",\"QR_CODE\":\"" + retstr1 + "\",\"BILL_INFO\":\"" + EXT_ORDER_NO + "\"}";

            }
            else if (retstr == "刷卡支付(F1)")//走刷卡支付
            {

            }
            else
            {
                // Reached when the payment-way dialog returns anything other than the two
                // recognised choices. No native call is made.
                _auo_param.msg = "取消消费操作";
                return -1;
            }


            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Sale 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Sale 初始化传入参数：=" + commuSetting.ToString());
                // The native sequence here matches the balance inquiry. Only the request text
                // differs.
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Sale 消费传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Sale 消费传出参数：=" + lpResponse.ToString());

                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "消费失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("消费失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("消费 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                // Success is decided by RESULT alone. No other field of the reply is copied back
                // to the parameter object.
                if (RESULT == "0")
                {
                    _auo_param.msg = "消费成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                // This catch covers only the native calls and parsing. Exceptions from int.Parse
                // or the dialogs earlier in the method reach the caller.
                string msg = "UnionPay_Sale 消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 第三方银联撤销
        /// <summary>
        /// Voids an earlier transaction identified by a reference number entered in
        /// Km_UnionRetMemoBankForm_new. UnionPay_Return also calls this method when the cashier
        /// picks 撤消交易, passing the same parameter object.
        /// </summary>
        public override Int32 UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }

            // RetType is set to 撤销交易 before the form is built and is not cleared afterwards, so
            // the caller still sees it on the parameter object.
            _auo_param.RetType = "撤销交易";
            // The form's OrgSerialNo carries the entered reference number into OLD_REF_NO. An
            // empty value after the form closes means the cashier cancelled, and nothing is sent.
            Km_UnionRetMemoBankForm_new retmemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/");
            retmemoForm.ShowDialog();
            if (retmemoForm.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联撤销操作";
                return -1;
            }
            string EXT_ORDER_NO = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // CARDINFO_CONFIRM is a JSON boolean, not a string like the other fields. BILL_INFO
            // repeats the new order number.
            string request = "{\"TRANSTYPE\":\"POS_VOID\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\",\"OLD_REF_NO\":\"" + retmemoForm.OrgSerialNo + "\",\"CARDINFO_CONFIRM\":true ,\"BILL_INFO\":\"" + EXT_ORDER_NO + "\"}";

            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Recall 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Recall 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Recall 撤销传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Recall 撤销传出参数：=" + lpResponse.ToString());

                // Same empty-reply guard as in the other operations, with a message specific to
                // the void.
                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "撤销失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("撤销失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("撤销 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                if (RESULT == "0")
                {
                    _auo_param.msg = "撤销成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤销失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 撤销数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }
        #endregion
        #region 第三方银联退货
        /// <summary>
        /// Refund flow. A type-selection form comes first: an empty choice cancels, 撤消交易 hands the
        /// whole call to UnionPay_Recall, and anything else continues as a refund. The refund way
        /// is then chosen as in the sale, and each of the three recognised ways builds a different
        /// request.
        /// </summary>
        public override Int32 UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string request;
            string retstr = "刷卡支付(F1)";
            string retstr1 = "";
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }

            //退货直接进入选择交易,
            Km_UnionRetTypeSelect Km_retform = new Km_UnionRetTypeSelect();
            // The selection form is shown after the DLL check but before any payment-way dialog.
            Km_retform.ShowDialog();
            if (Km_retform.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // The delegation passes the original argument. UnionPay_Recall repeats the DLL check
            // and stores the argument in _auo_param again.
            if (Km_retform.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            //选择退货方式
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // As in the sale, RetType is set only while the payment-way dialog is open. A
                // MobilePay below 2 skips the dialog and keeps the card choice.
                _auo_param.RetType = "退货";
                Km_UnionPayway Kmway = new Km_UnionPayway(_auo_param);
                Kmway.ShowDialog();
                _auo_param.RetType = "";
                retstr = Kmway.Returns;
            }

            // The order number is built before the branch, so all three refund requests share it.
            string EXT_ORDER_NO = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // The QR ways are matched by the texts 微信支付宝(F2) and 银联二维码(F3). These differ from the
            // sale's 扫码支付(F2) text.
            if (retstr == "微信支付宝(F2)")
            {
                // The dialog opened with "W1" returns the original QR order number, and
                // LAST_OF_CARDNO is sent empty for this way.
                Km_UnionPaywayInfo Kmway = new Km_UnionPaywayInfo("W1");
                Kmway.ShowDialog();
                retstr1 = Kmway.Returns;
                if (retstr1 == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                request = "{\"TRANSTYPE\":\"QRREFUND\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\",\"LAST_OF_CARDNO\":\"\",\"AMOUNT\":\"" + _auo_param.SaleMoney.ToString() + "\",\"OLD_QRCODE_ORDER\":\"" + retstr1 + "\",\"BILL_INFO\":\"" + EXT_ORDER_NO + "\"}";
            }
            else if (retstr == "银联二维码(F3)")
            {
                // This dialog yields two values: Returns goes into OLD_QRCODE_ORDER and OrgNo goes
                // into LAST_OF_CARDNO. An empty Returns cancels even if OrgNo was filled.
                Km_UnionPaywayInfo2Parm Kmway = new Km_UnionPaywayInfo2Parm("N1", "卡号后4位");
                Kmway.ShowDialog();
                retstr1 = Kmway.Returns;
                if (retstr1 == "")
                {
                    _auo_param.msg = "取消银联二维码退货操作";
                    return -1;
                }
                request = "{\"TRANSTYPE\":\"QRREFUND\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\",\"LAST_OF_CARDNO\":\"" + Kmway.OrgNo + "\",\"AMOUNT\":\"" + _auo_param.SaleMoney.ToString() + "\",\"OLD_QRCODE_ORDER\":\"" + retstr1 + "\",\"BILL_INFO\":\"" + EXT_ORDER_NO + "\"}";
            }
            else if (retstr == "刷卡支付(F1)")
            {
                // The card refund sets RetType to 退货 again, because the payment-way block clears
                // it when that block runs. It then opens the memo form with a three-label field
                // list.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new retmemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/原终端号_15/原交易日期_8");
                retmemoForm.ShowDialog();
                // A cancel here is detected through Returns, whereas UnionPay_Recall checks
                // OrgSerialNo of the same form type.
                if (retmemoForm.Returns == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }
                // Form properties map onto keys as coded: OrgSerialNo to OLD_REF_NO, OrgAuthId to
                // OLD_TERM_NO, and OrgReferNo to OLD_TRANS_DATE. AMOUNT is SaleMoney as printed by
                // ToString.
                request = "{\"TRANSTYPE\":\"REFUND\",\"EXT_ORDER_NO\":\"" + EXT_ORDER_NO + "\",\"AMOUNT\":\"" + _auo_param.SaleMoney.ToString() + "\",\"OLD_REF_NO\":\"" + retmemoForm.OrgSerialNo + "\",\"OLD_TERM_NO\":\"" + retmemoForm.OrgAuthId + "\",\"OLD_TRANS_DATE\":\"" + retmemoForm.OrgReferNo + "\",\"CARDINFO_CONFIRM\":true ,\"BILL_INFO\":\"" + EXT_ORDER_NO + "\"}";

            }
            else
            {
                // Any other payment-way text ends here with the same cancel message the sale uses.
                _auo_param.msg = "取消消费操作";
                return -1;
            }


            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Return 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Return 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Return 退货传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Return 退货传出参数：=" + lpResponse.ToString());

                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "退货失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("退货失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("退货 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                if (RESULT == "0")
                {
                    _auo_param.msg = "退货成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Return 退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 第三方银联结算
        /// <summary>
        /// Runs settlement with a fixed request. There is no order number, and nothing is read from
        /// the parameter object. The object only receives the result text in msg.
        /// </summary>
        public override Int32 UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }

            // The key PINRT_DETAIL is sent with the JSON boolean true, spelled exactly as shown.
            string request = "{\"TRANSTYPE\":\"SETTLEMENT\",\"PINRT_DETAIL\":true}";
            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Settle 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Settle 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Settle 结算传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Settle 结算传出参数：=" + lpResponse.ToString());

                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "结算失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("结算失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("结算 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                if (RESULT == "0")
                {
                    _auo_param.msg = "结算成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 第三方银联重打印
        /// <summary>
        /// Sends a fixed reprint command. It uses a CMD key instead of TRANSTYPE, carries no order
        /// number, and sets FOR_SUCCESS to the boolean true.
        /// </summary>
        public override Int32 UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }

            // The reply is still judged by RESULT and DESCRIPTION, like the TRANSTYPE requests.
            string request = "{\"CMD\":\"REPRINT\",\"FOR_SUCCESS\":true}";
            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Reprint 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Reprint 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Reprint 重打印传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Reprint 重打印传出参数：=" + lpResponse.ToString());

                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "重打印失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("重打印失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("重打印 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                if (RESULT == "0")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        #endregion
        #region 第三方银联任意单重打印
        /// <summary>
        /// Like UnionPay_Reprint, but aimed at one earlier transaction. The cashier enters its
        /// external order number in the memo form, and the number reaches the request as
        /// OLD_EXT_ORDER_NO.
        /// </summary>
        public override Int32 UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }

            // RetType stays 重打印 after the method returns. An empty OrgSerialNo cancels before any
            // native call.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new retmemoForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易外部单号_26/");
            retmemoForm.ShowDialog();
            if (retmemoForm.OrgSerialNo == "")
            {
                _auo_param.msg = "取消重打印操作";
                return -1;
            }
            string request = "{\"CMD\":\"REPRINT\",\"OLD_EXT_ORDER_NO\":\"" + retmemoForm.OrgSerialNo + "\",\"FOR_SUCCESS\":true}";
            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Reprint_Anyone 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Reprint_Anyone 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Reprint_Anyone 重打印传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Reprint_Anyone 重打印传出参数：=" + lpResponse.ToString());

                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "重打印失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("重打印失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("重打印 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                if (RESULT == "0")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint_Anyone 重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 第三方银联二维码消费查询
        /// <summary>
        /// Queries the result of a QR payment by its order number. The only input is the order
        /// number typed into the "W1" dialog, and the amount and FlowNo are not used.
        /// </summary>
        public override Int32 UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string retstr1 = "";
            if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\vfiicbcmisdll.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件vfiicbcmisdll.dll!";
                return -1;
            }
            // When MobilePay parses below 2, the method returns -1 at once with the message that
            // card payments have no query. int.Parse runs outside the try block, so bad text
            // throws to the caller.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "银行卡不支持查询流水！";
                return -1;
            }

            Km_UnionPaywayInfo Kmway = new Km_UnionPaywayInfo("W1");
            Kmway.ShowDialog();
            retstr1 = Kmway.Returns;
            if (retstr1 == "")
            {
                _auo_param.msg = "取消二维码结果查询操作";
                return -1;
            }

            // Only OLD_QRCODE_ORDER is sent, with no EXT_ORDER_NO and no BILL_INFO.
            string request = "{\"TRANSTYPE\":\"QRINQUERY\",\"OLD_QRCODE_ORDER\":\"" + retstr1 + "\"}";

            StringBuilder commuSetting = new StringBuilder(GetInitPram());

            StringBuilder lpRequest = new StringBuilder(request);
            StringBuilder lpResponse = new StringBuilder(2024);

            try
            {
                Km_Log.WriteLog("GH1.UnionPay_Search_Sale 设置路径：=" + path);
                setDllPath(new StringBuilder(path), new StringBuilder(path));
                Km_Log.WriteLog("GH1.UnionPay_Search_Sale 初始化传入参数：=" + commuSetting.ToString());
                initialization(commuSetting);
                Km_Log.WriteLog("GH1.UnionPay_Search_Sale 二维码结果查询传入参数：=" + lpRequest.ToString());
                doBusiness(lpRequest, lpResponse);//返回参数
                Km_Log.WriteLog("GH1.UnionPay_Search_Sale 二维码结果查询传出参数：=" + lpResponse.ToString());

                if (lpResponse.ToString().Length <= 0)
                {
                    _auo_param.msg = "二维码结果查询失败，银联响应参数为空，请重新交易！";
                    Km_Log.WriteLog("二维码结果查询失败，银联响应参数为空，请重新交易！");
                    return -1;
                }


                JObject jc_json = JsonConvert.DeserializeObject<JObject>(lpResponse.ToString());
                string RESULT = jc_json["RESULT"].ToString();
                string DESCRIPTION = jc_json["DESCRIPTION"].ToString();

                Km_Log.WriteLog("二维码结果查询 响应码：" + RESULT + ";描述：" + DESCRIPTION);

                if (RESULT == "0")
                {
                    _auo_param.msg = "二维码结果查询成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "二维码结果查询失败" + RESULT + ",错误描述：" + DESCRIPTION;
                    return -1;
                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Search_Sale 二维码结果查询数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        #endregion
        #region 工行MIS通讯设置
        /// <summary>
        /// 返回口座连接类型
        /// </summary>
        /// <returns></returns>
        private string GetInitPram()
        {
            mode = Ini.ReadString("UNIONPAY", "mode", "COM1");
            hostip = Ini.ReadString("UNIONPAY", "hostip", "");
            mac = Ini.ReadString("UNIONPAY", "mac", "");
            //读取是什么口座连接
            initparm = "{\"mode\":\"" + mode + "\",\"baud\":\"115200\",timeout: 60}";
            // A non-empty hostip discards the ini mode, and the mode field is overwritten with
            // ETH.
            if (hostip != "")
            {
                mode = "ETH";
                initparm = "{\"mode\":\"" + mode + "\",\"hostip\":\"" + hostip + "\",\"port\":\"8000\",timeout: 60}";
            }
            // mac is tested last, so when both hostip and mac are set, the BT form is returned and
            // hostip is ignored.
            if (mac != "")
            {
                mode = "BT";
                initparm = "{\"mode\":\"" + mode + "\",\"mac\":\"" + mac + "\",timeout: 60}";
            }

            // The result also stays in the initparm field. Each caller wraps it in a StringBuilder
            // for the native call.
            return initparm;
        }
        #endregion
    }

    #region 银联MIS返回对象1
    /// <summary>
    /// Plain data class whose lowercase property names match reply keys such as service, orderid,
    /// paystatus and sign, so Json.NET can fill it from a reply that uses those keys. Every value,
    /// amounts and times included, is kept as a string.
    /// </summary>
    public class gj_return
    {
        /// <summary>
        /// 服务类型
        /// </summary>
        public string service { get; set; }
        /// <summary>
        /// 请求订单号
        /// </summary>
        public string orderid { get; set; }
        /// <summary>
        /// 微信/支付宝流水号
        /// </summary>
        public string trade_no { get; set; }
        /// <summary>
        /// 实际应支付金额
        /// </summary>
        public string paymoney { get; set; }
        /// <summary>
        /// 原始金额
        /// </summary>
        public string pri_paymoney { get; set; }
        /// <summary>
        /// 代金券金额
        /// </summary>
        public string receipt_amount { get; set; }
        /// <summary>
        /// 顾客实际支付现金额
        /// </summary>
        public string buyer_pay_amount { get; set; }
        /// <summary>
        /// 抵扣区号
        /// </summary>
        public string point_amount { get; set; }
        /// <summary>
        /// 支付完成时间
        /// </summary>
        public string paytime { get; set; }
        /// <summary>
        /// 支付状态
        /// </summary>
        public string paystatus { get; set; }
        /// <summary>
        /// 订单提交时间
        /// </summary>
        public string order_time { get; set; }
        /// <summary>
        /// 交易订单号
        /// </summary>
        public string mch_orderid { get; set; }
        /// <summary>
        /// 已退款金额
        /// </summary>
        public string refundmoney { get; set; }
        /// <summary>
        /// 返回提示
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 响应代码
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 签名类型
        /// </summary>
        public string sign_type { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }
    }
    #endregion
}

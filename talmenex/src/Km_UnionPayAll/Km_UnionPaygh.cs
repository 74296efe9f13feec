/*
 * Drives a native payment-terminal plugin DLL for the point-of-sale program, covering balance
 * inquiry, sale, void, refund, settlement, receipt reprint and QR-order lookup. Each public
 * operation first checks that icbcmisplugin.dll is in the current directory. It then gathers any
 * extra input through modal dialogs and builds a JSON request string by concatenation. Next it
 * calls initialization with connection settings from GetInitPram, passes the request to
 * doBusiness, and parses the JSON reply, where RESULT "0" means success. Each operation returns 1
 * or -1 and writes a readable message into the msg field of the parameter object the caller passed
 * in, which is also kept in _auo_param.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Runtime.InteropServices;
namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaygh : Km_UnionPayClass
    {
        /// <summary>
        /// Pairs a display label with this class's own name, separated by an asterisk.
        /// </summary>
        public static string UnionType = "GH:工行智能新MIS接口*Km_UnionPaygh";
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reader over kmjxc.ini in the working directory. GetInitPram reads it on every
        /// transaction, so edits to the UNIONPAY section apply from the next call on.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Holds the parameter object of the most recent call. Each public method overwrites it on
        /// entry and reports through its msg field.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// This field and mode, hostip and mac below are scratch state that every GetInitPram call
        /// rewrites. Values from one call stay until the next.
        /// </summary>
        private string initparm;
        private string mode;
        private string hostip;
        private string mac;


        /// <summary>
        /// Takes the connection-settings JSON. None of the methods here looks at its int result, so
        /// success is judged only from the reply that doBusiness returns.
        /// </summary>
        [DllImport("icbcmisplugin.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int initialization(StringBuilder commuSetting);

        /// <summary>
        /// Sends one request JSON and writes the reply JSON into response. The marshaller hands
        /// native code a buffer the size of the StringBuilder's capacity.
        /// </summary>
        [DllImport("icbcmisplugin.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int doBusiness(StringBuilder request, StringBuilder response);
        /// <summary>
        /// Returns a pointer to an ANSI string. Only Sale reads it, through
        /// Marshal.PtrToStringAnsi, and only for logging.
        /// </summary>
        [DllImport("icbcmisplugin.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr getVersion();

        /// <summary>
        /// Balance inquiry: sends an INQUERY request tagged with a fresh external order number. It
        /// reports only success or failure and reads no balance figure from the reply.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // Checked before any dialog or native call, so a missing DLL yields this specific
            // message and -1.
            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }
            // The external order number is a 14-digit timestamp plus FlowNo padded with zeros and
            // cut to its last 6 characters, 20 characters in total. For example, FlowNo "42"
            // becomes "00000042" and then "000042", while "1234567" keeps "234567". A null FlowNo
            // concatenates as empty and gives "000000".
            var extodr = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6); //流水 = 日期（8位）+时间（时分秒）6位+流水限制为6位长度
            string strparm = "{\"TRANSTYPE\":\"INQUERY\",\"EXT_ORDER_NO\":\"" + extodr + "\"}";
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            // Reply buffer capacity of 2024 characters. Every operation here uses the same size.
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Balance" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                // Its return value is not used. Whether the operation worked is decided only from
                // the reply JSON below.
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Balance" + " 查余传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Balance" + " 查余传出参数：=" + response.ToString(), "");

                // An empty reply is rejected before parsing with its own message. Otherwise
                // parsing empty text would end in the catch block with a less specific one.
                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "查余失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("查余 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                // Exact string comparison on RESULT. A JSON number 0 also prints as "0" through
                // JToken.ToString, so it counts as success too.
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查余额失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;

                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Sale: can ask the cashier for a payment method, then sends either a card PURCHASE or a
        /// QR-code QRPURCHASE inside a MULTI_PURCHASE transaction through the plugin.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strparm;
            // Used when no chooser is shown. The card path sends the request built below without
            // change.
            string payway = "刷卡支付(F1)";
            string rqCode = "";
            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }

            // int.Parse runs outside the try block, so a non-numeric MobilePay throws to the
            // caller. When MobilePay is below 2 no dialog is shown and payway stays the card
            // payment.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                // Set before the chooser opens because the dialog receives _auo_param, and cleared
                // again once it closes.
                _auo_param.RetType = "消费";
                Km_UnionPayway Km_UnionPayway_Fm = new Km_UnionPayway(_auo_param);
                Km_UnionPayway_Fm.ShowDialog();
                _auo_param.RetType = "";
                // Compared below by exact label text. Any other label, including one left empty by
                // closing the dialog, ends as a cancelled sale.
                payway = Km_UnionPayway_Fm.Returns;
            }

            var extodr = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6); //流水 = 日期（8位）+时间（时分秒）6位+流水限制为6位长度
            // The card request is built first. AMOUNT is whatever SaleMoney.ToString() yields,
            // sent as a quoted string, and BILL_INFO repeats the order number.
            strparm = "{\"TRANSTYPE\":\"MULTI_PURCHASE\",\"EXT_ORDER_NO\":\"" + extodr + "\",\"TRANS_LIST\":[\"PURCHASE\"],\"AMOUNT\":\"" +
                      _auo_param.SaleMoney.ToString() + "\",\"BILL_INFO\":\"" + extodr + "\"}";

            // The QR path replaces the card request with one carrying the code entered in the
            // dialog. An empty code cancels before any plugin call.
            if (payway == "扫码支付(F2)")
            {
                Km_UnionPaywayInfo Km_UnionPayinfo_Fm = new Km_UnionPaywayInfo("W");
                Km_UnionPayinfo_Fm.ShowDialog();
                rqCode = Km_UnionPayinfo_Fm.Returns;
                if (rqCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                strparm = "{\"TRANSTYPE\":\"MULTI_PURCHASE\",\"EXT_ORDER_NO\":\"" + extodr + "\",\"TRANS_LIST\":[\"QRPURCHASE\"],\"AMOUNT\":\"" +
                      _auo_param.SaleMoney.ToString() + "\",\"QR_CODE\":\"" + rqCode + "\",\"BILL_INFO\":\"" + extodr + "\"}";

            }
            else if (payway != "刷卡支付(F1)")
            {
                _auo_param.msg = "取消消费操作";
                return -1;
            }
            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                // Logged before initialization. This is the only operation that reads getVersion.
                Km_Log.WriteLog("GH." + "UnionPay_Sale 版本：" + Marshal.PtrToStringAnsi(getVersion()), "");
                Km_Log.WriteLog("GH." + "UnionPay_Sale 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Sale 消费传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Sale 消费传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "消费失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("消费 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "消费成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Sale 消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Void: asks for the original retrieval reference number, then sends POS_VOID with
        /// CARDINFO_CONFIRM true. Return also calls here when the cashier picks the void option.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }

            // Set for the dialog. Unlike Sale, this method does not clear it afterwards.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm_Fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/");
            Km_UnionRetMemoBankForm_Fm.ShowDialog();
            // An empty OrgSerialNo counts as cancelled. Otherwise its value becomes OLD_REF_NO in
            // the request.
            if (Km_UnionRetMemoBankForm_Fm.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联撤销操作";
                return -1;
            }
            var extodr = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6); //流水 = 日期（8位）+时间（时分秒）6位+流水限制为6位长度
            string strparm = "{\"TRANSTYPE\":\"POS_VOID\",\"EXT_ORDER_NO\":\"" + extodr + "\",\"OLD_REF_NO\":\"" + Km_UnionRetMemoBankForm_Fm.OrgSerialNo + "\",\"CARDINFO_CONFIRM\":true ,\"BILL_INFO\":\"" + extodr + "\"}";

            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Recall" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Recall" + " 撤销传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Recall" + " 撤销传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "撤销失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("撤销 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "撤销成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤销失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Recall 撤销数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }


        /// <summary>
        /// Refund: first lets the cashier choose between refund and void. For a refund it takes a
        /// payment method and builds one of three QRREFUND or REFUND request shapes, each with
        /// AMOUNT from SaleMoney.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string strparm;
            string payway = "刷卡支付(F1)";
            string rqCode = "";
            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }

            Km_UnionRetTypeSelect Km_UnionRetTypeSelect_Fm = new Km_UnionRetTypeSelect();
            Km_UnionRetTypeSelect_Fm.ShowDialog();
            // An empty selection cancels. The exact label 撤消交易 passes the same parameter object to
            // UnionPay_Recall, which repeats the DLL check and shows its own dialog.
            if (Km_UnionRetTypeSelect_Fm.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (Km_UnionRetTypeSelect_Fm.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            // As in Sale, int.Parse here is outside the try. A MobilePay below 2 leaves payway
            // on the card refund.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                _auo_param.RetType = "退货";
                Km_UnionPayway Km_UnionPayway_Fm = new Km_UnionPayway(_auo_param);
                Km_UnionPayway_Fm.ShowDialog();
                _auo_param.RetType = "";
                payway = Km_UnionPayway_Fm.Returns;
            }

            // Built before the branches, so all three refund shapes share one order number for
            // EXT_ORDER_NO and BILL_INFO.
            var extodr = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6); //流水 = 日期（8位）+时间（时分秒）6位+流水限制为6位长度
            // Matches the F2 label 微信支付宝(F2). LAST_OF_CARDNO is sent empty, and OLD_QRCODE_ORDER
            // carries the code entered in the dialog.
            if (payway == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo Km_UnionPayinfo_Fm = new Km_UnionPaywayInfo("W1");
                Km_UnionPayinfo_Fm.ShowDialog();
                rqCode = Km_UnionPayinfo_Fm.Returns;
                if (rqCode == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }

                strparm = "{\"TRANSTYPE\":\"QRREFUND\",\"EXT_ORDER_NO\":\"" + extodr + "\",\"LAST_OF_CARDNO\":\"\",\"AMOUNT\":\"" +
                     _auo_param.SaleMoney.ToString() + "\",\"OLD_QRCODE_ORDER\":\"" + rqCode + "\",\"BILL_INFO\":\"" + extodr + "\"}";
            }
            else if (payway == "银联二维码(F3)")
            {
                // Two-value dialog: Returns supplies the original QR order and OrgNo supplies the
                // card-number tail prompted as 卡号后4位. An empty Returns cancels.
                Km_UnionPaywayInfo2Parm Km_UnionPayinfo_Fm = new Km_UnionPaywayInfo2Parm("N1", "卡号后4位");
                Km_UnionPayinfo_Fm.ShowDialog();
                rqCode = Km_UnionPayinfo_Fm.Returns;
                if (rqCode == "")
                {
                    _auo_param.msg = "取消银联二维码退货操作";
                    return -1;
                }

                strparm = "{\"TRANSTYPE\":\"QRREFUND\",\"EXT_ORDER_NO\":\"" + extodr + "\",\"LAST_OF_CARDNO\":\"" + Km_UnionPayinfo_Fm.OrgNo + "\",\"AMOUNT\":\"" +
                     _auo_param.SaleMoney.ToString() + "\",\"OLD_QRCODE_ORDER\":\"" + rqCode + "\",\"BILL_INFO\":\"" + extodr + "\"}";
            }
            else if (payway == "刷卡支付(F1)")
            {
                // The card-refund form prompts for the three fields whose lengths are in the
                // prompt string. OrgSerialNo maps to OLD_REF_NO, OrgAuthId to OLD_TERM_NO and
                // OrgReferNo to OLD_TRANS_DATE. Here cancellation is detected by an empty Returns
                // rather than OrgSerialNo.
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm_Fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/原终端号_15/原交易日期_8");
                Km_UnionRetMemoBankForm_Fm.ShowDialog();
                if (Km_UnionRetMemoBankForm_Fm.Returns == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }
                strparm = "{\"TRANSTYPE\":\"REFUND\",\"EXT_ORDER_NO\":\"" + extodr + "\",\"AMOUNT\":\"" +
                     _auo_param.SaleMoney.ToString() + "\",\"OLD_REF_NO\":\"" + Km_UnionRetMemoBankForm_Fm.OrgSerialNo +
                     "\",\"OLD_TERM_NO\":\"" + Km_UnionRetMemoBankForm_Fm.OrgAuthId + "\"," + "\"OLD_TRANS_DATE\":\"" + Km_UnionRetMemoBankForm_Fm.OrgReferNo + "\"," + "\"CARDINFO_CONFIRM\":true ,\"BILL_INFO\":\"" + extodr + "\"}";
            }
            else
            {
                _auo_param.msg = "取消退货操作";
                return -1;
            }

            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Return" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Return" + " 退货传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Return" + " 退货传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "退货失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("退货 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "退货成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Return 退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Settlement: sends a fixed request with no order number and no dialog. Only the DLL check
        /// can stop it before the plugin is called.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }
            // Request keys are used exactly as spelled here, PINRT_DETAIL included.
            string strparm = "{\"TRANSTYPE\":\"SETTLEMENT\",\"PINRT_DETAIL\":true}";

            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Settle" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Settle" + " 结算传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Settle" + " 结算传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "结算失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("结算 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "结算成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Settle 结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Reprint without naming an order: the request uses the CMD key instead of TRANSTYPE and
        /// asks with FOR_SUCCESS true.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }
            string strparm = "{\"CMD\":\"REPRINT\",\"FOR_SUCCESS\":true}";

            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Reprint" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Reprint" + " 重打印传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Reprint" + " 重打印传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "重打印失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("重打印 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Reprint 重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Reprint of a chosen transaction: asks for an original external order number, whose
        /// prompt allows 26 characters, and sends it as OLD_EXT_ORDER_NO.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new Km_UnionRetMemoBankForm_Fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易外部单号_26/");
            Km_UnionRetMemoBankForm_Fm.ShowDialog();
            // An empty OrgSerialNo counts as cancelled, the same test Recall uses.
            if (Km_UnionRetMemoBankForm_Fm.OrgSerialNo == "")
            {
                _auo_param.msg = "取消重打印操作";
                return -1;
            }
            string strparm = "{\"CMD\":\"REPRINT\",\"OLD_EXT_ORDER_NO\":\"" + Km_UnionRetMemoBankForm_Fm.OrgSerialNo + "\",\"FOR_SUCCESS\":true}";

            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Reprint_Anyone" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Reprint_Anyone" + " 重打印传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Reprint_Anyone" + " 重打印传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "重打印失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("重打印 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "重打印失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Reprint_Anyone 重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// QR result lookup: refused unless MobilePay is at least 2. It asks for the QR order code
        /// and sends QRINQUERY with that code.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string rqCode = "";
            if (!File.Exists(Environment.CurrentDirectory + "\\" + "icbcmisplugin.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件icbcmisplugin.dll!";
                return -1;
            }

            // The same parse as in Sale, outside the try. Values 0 and 1 stop here with the
            // bank-card message.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "银行卡不支持查询流水！";
                return -1;
            }


            Km_UnionPaywayInfo Km_UnionPayinfo_Fm = new Km_UnionPaywayInfo("W1");
            Km_UnionPayinfo_Fm.ShowDialog();
            rqCode = Km_UnionPayinfo_Fm.Returns;
            if (rqCode == "")
            {
                _auo_param.msg = "取消二维码结果查询操作";
                return -1;
            }
            // The code typed into the dialog goes into OLD_QRCODE_ORDER without changes.
            string strparm = "{\"TRANSTYPE\":\"QRINQUERY\",\"OLD_QRCODE_ORDER\":\"" + rqCode + "\"}";

            //这里调用工行插件
            StringBuilder commuSetting = new StringBuilder(GetInitPram());
            StringBuilder request = new StringBuilder(strparm);
            StringBuilder response = new StringBuilder(2024);
            try
            {
                Km_Log.WriteLog("GH." + "UnionPay_Search_Sale" + " 初始化传入参数：=" + commuSetting.ToString(), "");
                initialization(commuSetting);
                Km_Log.WriteLog("GH." + "UnionPay_Search_Sale" + " 二维码结果查询传入参数：=" + request.ToString(), "");
                doBusiness(request, response);
                Km_Log.WriteLog("GH." + "UnionPay_Search_Sale" + " 二维码结果查询传出参数：=" + response.ToString(), "");

                if (response.ToString().Length <= 0)
                {
                    _auo_param.msg = "二维码结果查询失败，银联响应参数为空，请重新交易！";
                    return -1;
                }
                //处理返回数据
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(response.ToString());
                string UnionPay_RESULT = dataJson["RESULT"].ToString();
                string UnionPay_DESCRIPTION = dataJson["DESCRIPTION"].ToString();
                //"RESULT":"0","DESCRIPTION":"交易成功"
                Km_Log.WriteLog("二维码结果查询 响应码：" + UnionPay_RESULT + ";描述：" + UnionPay_DESCRIPTION, "");
                if (UnionPay_RESULT == "0")
                {
                    _auo_param.msg = "二维码结果查询成功";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "二维码结果查询失败" + UnionPay_RESULT + ",错误描述：" + UnionPay_DESCRIPTION;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Search_Sale 二维码结果查询数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg, null);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Builds the connection JSON from the UNIONPAY section of kmjxc.ini. Serial mode is the
        /// default; a non-empty hostip switches to ETH on port 8000, and a non-empty mac switches
        /// to BT. For example, mode COM3 with the other keys empty gives
        /// {"mode":"COM3","baud":"115200",timeout: 60}.
        /// </summary>
        private string GetInitPram()
        {
            // Falls back to COM1 when the key is missing. The value is used only in the serial
            // case.
            mode = Ini.ReadString("UNIONPAY", "mode", "COM1");
            hostip = Ini.ReadString("UNIONPAY", "hostip", "");
            mac = Ini.ReadString("UNIONPAY", "mac", "");




            // Baud is fixed at 115200 and the timeout key is written without quotes, the same in
            // all three shapes.
            initparm = "{\"mode\":\"" + mode + "\",\"baud\":\"115200\",timeout: 60}";

            // A host address replaces the serial settings, and the mode read from the ini file is
            // ignored.
            if (hostip != "")
            {
                mode = "ETH";
                initparm = "{\"mode\":\"" + mode + "\",\"hostip\":\"" + hostip +
                           "\",\"port\":\"8000\",timeout: 60}";
            }

            // Checked last, so a non-empty mac wins even when hostip is also set.
            if (mac != "")
            {
                mode = "BT";
                initparm = "{\"mode\":\"" + mode + "\",\"mac\":\"" + mac + "\",timeout: 60}";
            }
            return initparm;
        }
    }
}

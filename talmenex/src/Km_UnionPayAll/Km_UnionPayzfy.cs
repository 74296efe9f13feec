/*
 * Runs sales and refunds against a remote payment platform for a point-of-sale client, reading
 * merchant settings from the UNIONPAY section of kmjxc.ini. The settings are requested through a
 * dialog when any are blank. Each request is a dictionary of string fields: it is signed with
 * SHA256withRSA over its sorted key=value string, the signature is added as "sign", and the result
 * is posted as JSON. A response code of 200 finishes at once, any other unlisted code fails, and
 * 201/202 sends the PayParameter into the Pay_Search_Main polling loop. That loop calls Pay_Search
 * or Return_Search depending on PayType. The fields UnionPayParm, payway_flag, prikeypath and
 * postUrl are shared between these steps, so each entry point must set them before signing or
 * polling.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Web;
using talmenex;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Linq;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayzfy : Km_UnionPayClass
    {
        /// <summary>
        /// Full path of the settings file, built from the process's current working directory, so
        /// the file that is read depends on where the program was started. It is handed to the
        /// configuration dialog, which saves values into it.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";

        /// <summary>
        /// Reader over the same kmjxc.ini file. Every request method re-reads its settings through
        /// it rather than caching them, so edits made in the configuration dialog are picked up on
        /// the next read.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Key file paths are refreshed from the INI by every Detail and Search method before
        /// CreateSign runs, because GetPrivateKey and GetPublickKey read these fields rather than
        /// any parameter.
        /// </summary>
        string prikeypath = "";
        string  pubkeypath = "";

        /// <summary>
        /// postUrl is the base url plus an operation suffix ("create", "query", "refund" or
        /// "refund/query"), reassigned by each request method before posting.
        /// </summary>
        string postUrl = "";
        string url = "";
        /// <summary>
        /// Payment kind chosen for the current transaction; "micro" (scan) makes the polling loop
        /// use the short wait and the 60-second limit instead of the 150-second one.
        /// </summary>
        string payway_flag = "";

        public static string UnionType = "ZFY:智付云平台接口5*Km_UnionPayzfy";


        /// <summary>
        /// str_name and str_ini are parallel arrays: position n of one is the on-screen label for
        /// the INI key at position n of the other. Both must keep the same length and order for the
        /// configuration dialog to pair them.
        /// </summary>
        public Km_UnionPayzfy()
        {
            str_name = new string[] { "商户id", "刷卡支付端口号", "扫码支付端口号", "私钥文件路径", "公钥路径", "请求地址"};
            str_ini = new string[] { "merchant_id", "cashier_id_sk", "cashier_id_sm", "prikeypath","pubkeypath","url" };
            funType = "5";
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Stores the caller's parameter object first, because Pay_Detail and CreateSign write
            // status text into UnionPayParm.msg.
            UnionPayParm = auo_param;
            auo_param.RetType = "消费";
            return Pay_Main(auo_param);
        }
        /// <summary>
        /// 交易主入口
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public int Pay_Main(Km_UnionPayParm auo_param)
        {
            // The check below needs MobilePay to hold an integer string; int.Parse throws on null
            // or non-numeric text, and a value below 5 refuses the transaction.
            UnionPayParm = auo_param;

            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            PayParameter payparm = new PayParameter();
            // Pay_Detail returns 1 when the sale completes immediately, -1 on failure or cancel,
            // and 0 when the platform reports it still pending. Only 0 leads to polling.
            int jg = Pay_Detail(payparm);
            if (jg == -1 || jg == 1)
            {
                if (jg == 1)
                {
                    // PayType is set here so the receipt file records a sale; in the pending case
                    // Pay_Detail has already set it, which steers polling to Pay_Search.
                    payparm.PayType = NumPayType.Pay;
                    WritePosPrintFile(payparm);
                }
                return jg;
            }
            else
            {
                return Pay_Search_Main(payparm);
            }
        }
        /// <summary>
        /// 交易详细过程
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            string auth_code = "";
            // All six settings are required. If any is blank, the configuration dialog is shown
            // and the sale continues only when it reports the exact saved-success text, after
            // which every value is read again.
            string merchant_no = Ini.ReadString("UNIONPAY", "merchant_id", "");
            string cashier_id_sk = Ini.ReadString("UNIONPAY", "cashier_id_sk", "");
            string cashier_id_sm = Ini.ReadString("UNIONPAY", "cashier_id_sm", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
            url = Ini.ReadString("UNIONPAY", "url", "");
            // The order-creation endpoint is the configured base url with "create" appended, so
            // the base url must end with whatever separator the platform expects.
            postUrl = url + "create";
            if (merchant_no == "" || cashier_id_sk == "" || cashier_id_sm == "" || prikeypath == "" || pubkeypath == "" || url == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "参数保存成功，请继续交易！")
                {
                    UnionPayParm.msg = frm.ReTurn;
                    return -1;
                }
                merchant_no = Ini.ReadString("UNIONPAY", "merchant_id", "");
                cashier_id_sk = Ini.ReadString("UNIONPAY", "cashier_id_sk", "");
                cashier_id_sm = Ini.ReadString("UNIONPAY", "cashier_id_sm", "");
                prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
                pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
                url = Ini.ReadString("UNIONPAY", "url", "");
                postUrl = url + "create";
            }

            // The payment-method dialog returns its button caption; an empty or null result means
            // the cashier closed it, and any caption other than the two matched below also
            // cancels.
            Km_UnionPayway frm_fs = new Km_UnionPayway(UnionPayParm);
            frm_fs.ShowDialog();
            string ret_flag = frm_fs.Returns;
            if (string.IsNullOrEmpty(ret_flag))
            {
                UnionPayParm.msg = "取消银联消费交易操作";
                return -1;
            }
            string pay_type;
            string channel_type;
            string jsonstr;
            string out_trade_no;
            if (ret_flag == "扫码支付(F2)")
            {
                // Scan path: pay_type "micro" with channel "bmp", the scan cashier id, and a
                // customer code entered in a separate dialog; an empty code cancels.
                pay_type = "micro";
                channel_type = "bmp";
                Km_UnionPaywayInfo frm_u = new Km_UnionPaywayInfo("W");
                frm_u.ShowDialog();
                auth_code = frm_u.Returns;
                if (auth_code == "")
                {
                    UnionPayParm.msg = "取消消费操作!";
                    return -1;
                }
                Km_Log.WriteLog("消费 请求地址：" + postUrl);
                Dictionary<string, object> sign = new Dictionary<string, object>();
                // The generated order number is kept in out_trade_no because a pending result
                // stores it in payparm.OrderNo for the later status queries.
                out_trade_no = NewPayOrderNo(0);
                sign.Add("merchant_id", merchant_no);
                sign.Add("cashier_id", cashier_id_sm);
                sign.Add("out_trade_no", out_trade_no);
                // Amount is formatted with two decimals, e.g. SaleMoney 12.5 becomes "12.50".
                // Create requests use the timestamp pattern "yyyy-MM-dd HHmmss".
                sign.Add("total_amount", UnionPayParm.SaleMoney.ToString("0.00"));
                sign.Add("channel_type", channel_type);
                sign.Add("auth_code", auth_code);
                sign.Add("pay_type", pay_type);
                sign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));
                // Signing runs before "sign" is added, so the signature covers every other field
                // and not itself. On failure CreateSign returns an empty string, which is then
                // sent as the sign value.
                string shabi = CreateSign(sign, prikeypath);
                Km_Log.WriteLog("消费 返回加签字符串:" + shabi);
                sign.Add("sign", shabi);
                jsonstr = Json.ToJson(sign);
                Km_Log.WriteLog("消费 传入参数:" + jsonstr);
            }
            else if (ret_flag == "刷卡支付(F1)")
            {
                // Card path: pay_type "yhk" with channel "mpos" and the card cashier id; unlike
                // the scan path no auth_code field is sent.
                pay_type = "yhk";
                channel_type = "mpos";
                Km_Log.WriteLog("消费 请求地址：" + postUrl);
                Dictionary<string, object> sign = new Dictionary<string, object>();
                out_trade_no = NewPayOrderNo(0);
                sign.Add("merchant_id", merchant_no);
                sign.Add("cashier_id", cashier_id_sk);
                sign.Add("out_trade_no", out_trade_no);
                sign.Add("total_amount", UnionPayParm.SaleMoney.ToString("0.00"));
                sign.Add("channel_type", channel_type);
                sign.Add("pay_type", pay_type);
                sign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));
                string shabi = CreateSign(sign, prikeypath);
                Km_Log.WriteLog("消费 返回加签字符串:" + shabi);
                sign.Add("sign", shabi);
                jsonstr = Json.ToJson(sign);
                Km_Log.WriteLog("消费 传入参数:" + jsonstr);
            }
            else
            {
                UnionPayParm.msg = "取消消费操作!";
                return -1;
            }
            // Remembered for Pay_Search_Main, which picks its wait length and time limit from this
            // value.
            payway_flag = pay_type;

            try
            {
                // Any exception here, including a missing "code" or "message" key (indexing the
                // JObject gives null and ToString throws), is caught below and turned into -1.
                string back_data = ClassDoPost(postUrl, jsonstr, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回:" + back_data.ToString());
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(back_data);
                string code = jsonObj["code"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("消费 业务返回码:" + code + ";业务返回码描述：" + message);
                // 200 means paid: the platform's pay_order_id is stored in UnionPayParm.CardNo for
                // the receipt.
                if (code == "200")
                {
                    string pay_order_id = jsonObj["pay_order_id"].ToString();
                    Km_Log.WriteLog("消费 平台订单号:" + pay_order_id + ";交易状态:" + message);
                    UnionPayParm.msg = "消费成功！";
                    UnionPayParm.CardNo = pay_order_id;
                    return 1;
                }
                else if (code == "202" || code == "201")
                {
                    // 201 or 202 means still processing; returning 0 with OrderNo and PayType
                    // filled makes Pay_Main start polling by this order number.
                    payparm.OrderNo = out_trade_no;                    
                    Km_Log.WriteLog("payparm.OrderNo" + payparm.OrderNo);
                    payparm.PayType = NumPayType.Pay;
                    UnionPayParm.msg = "消费中...";
                    return 0;
                }
                else
                {
                    // Closes any loading indicator before reporting the failure code and message
                    // back through UnionPayParm.msg.
                    Km_PayLoading.EndLoading();
                    UnionPayParm.msg = "消费失败！返应码:" + code + ";返回码描述:" + message;
                    Km_Log.WriteLog("支付失败!返回结果: " + message);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string errMsg = "消费 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(errMsg);
                UnionPayParm.msg = errMsg;
                return -1;
            }
        }

        #region 交易详细轮询查询过程
        /// <summary>
        /// Polls at most 30 times, waiting before every query. For "micro" the wait is
        /// Km_PayLoading.Sleep(2) and the limit is 60 seconds since start; otherwise it is
        /// Sleep(10) and 150 seconds. A query result of 1 writes the receipt and returns 1, any
        /// non-zero non-1 result returns -1, and 0 keeps polling. When the loop ends without a
        /// result, CheckOrderOverTime decides the outcome using the stored order number.
        /// </summary>
        public int Pay_Search_Main(PayParameter payparm)
        {
            DateTime datetimekszl = DateTime.Now;
            //收款开始查询时间
            Km_Log.WriteLog("刷卡开始查询时间" + datetimekszl.ToString());
            try
            {
                Km_PayLoading.StartLoading();
                for (int i = 0; i < 30; i++)
                {
                    // Elapsed time is checked at the top of each pass, so a pass that begins just
                    // under the limit still sleeps and queries once more.
                    if ((System.DateTime.Now - datetimekszl).TotalSeconds > 150 && payway_flag != "micro")
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    else if ((System.DateTime.Now - datetimekszl).TotalSeconds > 60 && payway_flag == "micro")
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }

                    if(payway_flag == "micro")
                    {
                        Km_PayLoading.Sleep(2);
                    }
                    else
                    {
                        Km_PayLoading.Sleep(10);
                        Km_Log.WriteLog("刷卡查询第" + i.ToString() + "次时间" + System.DateTime.Now.ToString());
                    }                   

                    // TryCount is the zero-based pass number, used only to label log lines in the
                    // query methods.
                    payparm.TryCount = i;
                    int jg = 0;
                    // PayType routes the query: Pay uses the order query, anything else uses the
                    // refund query with payparm.OrderNo as the refund number.
                    if (payparm.PayType == NumPayType.Pay)
                    {
                        jg = Pay_Search(payparm);
                    }
                    else
                    {
                        jg = Return_Search(payparm);
                    }
                    if (jg == 1)
                    {
                        Km_PayLoading.EndLoading();
                        WritePosPrintFile(payparm);
                        return 1;
                    }
                    else if (jg != 0)
                    {
                        Km_PayLoading.EndLoading();
                        return -1;
                    }
                }
                Km_PayLoading.EndLoading();
                return CheckOrderOverTime(payparm.OrderNo, payparm, "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception e)
            {
                Km_PayLoading.EndLoading();
                // The loading indicator is closed before the exception propagates to the caller.
                throw e;
            }
        }
        /// <summary>
        /// 交易查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Search(PayParameter payparm)
        {
            // Settings are read again on every poll. If any is blank the configuration dialog is
            // shown, and a non-empty dialog result ends the query with -1, which also stops the
            // polling loop.
            string merchant_no = Ini.ReadString("UNIONPAY", "merchant_id", "");
            string cashier_id_sk = Ini.ReadString("UNIONPAY", "cashier_id_sk", "");
            string cashier_id_sm = Ini.ReadString("UNIONPAY", "cashier_id_sm", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
            url = Ini.ReadString("UNIONPAY", "url", "");
            postUrl = url + "query";
            if (merchant_no == "" || cashier_id_sk == "" || cashier_id_sm == "" || prikeypath == "" || pubkeypath == "" || url == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    UnionPayParm.msg = frm.ReTurn;
                    return -1;
                }
            }
            // The query is identified by merchant_id and the out_trade_no stored by Pay_Detail,
            // signed the same way as the create request. The timestamp here uses the pattern
            // "yyyy-MM-dd HH:mm:ss".
            Dictionary<string, object> sign = new Dictionary<string, object>();
            sign.Add("merchant_id", merchant_no);
            sign.Add("out_trade_no", payparm.OrderNo);
            sign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            string shabi = CreateSign(sign, prikeypath);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询 返回加签字符串:" + shabi);
            sign.Add("sign", shabi);
            string jsonstr = Json.ToJson(sign);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询 请求地址：" + postUrl);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询 传入参数:" + jsonstr);

            try
            {
                string back_data = ClassDoPost(postUrl, jsonstr, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 银行返回:" + back_data.ToString());
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(back_data);
                string code = jsonObj["code"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 业务返回码:" + code + ";业务返回码描述：" + message);


                // 200 finishes the sale and stores pay_order_id in CardNo; 201 or 351 returns 0 so
                // polling continues; any other code returns -1.
                if (code == "200")
                {
                    string pay_order_id = jsonObj["pay_order_id"].ToString();
                    Km_Log.WriteLog("消费 平台订单号:" + pay_order_id + ";交易状态:" + message);
                    UnionPayParm.msg = "消费成功！";
                    UnionPayParm.CardNo = pay_order_id;
                    return 1;
                }
                else if (code == "201" || code == "351")
                {
                    UnionPayParm.msg = "等待客户输入密码！";
                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "消费失败！返应码:" + code + ";返回码描述:" + message;
                    Km_Log.WriteLog("消费失败！返应码:" + code + ";返回码描述:" + message);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string errMsg = "第" + payparm.TryCount + "次查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(errMsg);
                UnionPayParm.msg = errMsg;
                return -1;
            }
        }
        #endregion
        #region 退货
        /// <summary>
        /// 退货
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Stores the parameter object before Return_Main runs, so dialogs and error text use
            // it.
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        /// <summary>
        /// 交易主入口
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public int Return_Main(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            // Same authorization gate as Pay_Main: MobilePay must parse as an integer of at least
            // 5.
            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            PayParameter payparm = new PayParameter();
            // A pending refund (0) goes through the same polling loop; Return_Detail has set
            // PayType to Return so Return_Search is used.
            int jg = Return_Detail(payparm);
            if (jg == -1 || jg == 1)
            {
                if (jg == 1)
                {
                    payparm.PayType = NumPayType.Return;
                    WritePosPrintFile(payparm);
                }
                return jg;
            }
            else
            {
                return Pay_Search_Main(payparm);
            }
        }
        /// <summary>
        /// 交易详细过程
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            string mchID = Ini.ReadString("UNIONPAY", "merchant_id", "");
            string cashier_ID;
            string cashier_id_sk = Ini.ReadString("UNIONPAY", "cashier_id_sk", "");
            string cashier_id_sm = Ini.ReadString("UNIONPAY", "cashier_id_sm", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
            url = Ini.ReadString("UNIONPAY", "url", "");
            postUrl = url + "refund";
            // Tags the parameter object as a refund before any dialog is shown.
            UnionPayParm.RetType = "退货";

            // Unlike Pay_Detail, this accepts the dialog only when it returns an empty string, and
            // it does not re-read the settings afterwards.
            if (mchID == "" || cashier_id_sk == "" || cashier_id_sm == "" || prikeypath == "" || pubkeypath == "" || url == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    UnionPayParm.msg = frm.ReTurn;
                    return -1;
                }
            }
            Km_UnionPayway frm_fs = new Km_UnionPayway(UnionPayParm);
            frm_fs.ShowDialog();
            string ret_flag = frm_fs.Returns;
            if (string.IsNullOrEmpty(ret_flag))
            {
                UnionPayParm.msg = "取消银联消费交易操作";
                return -1;
            }
            // The scan choice selects the scan cashier id and sets payway_flag to "micro"; any
            // other non-empty choice uses the card cashier id and leaves payway_flag as it already
            // was.
            if (ret_flag == "扫码支付(F2)")
            {
                cashier_ID = cashier_id_sm;
                payway_flag = "micro";
            }
            else
            {
                cashier_ID = cashier_id_sk;
            }
            // The cashier may enter up to three references to the original payment. The refund is
            // cancelled only when all three are exactly empty strings.
            Km_UnionRetMemoBankForm form = new Km_UnionRetMemoBankForm(UnionPayParm);
            form.ShowDialog();
            string WXZFBorgSerialNo = form.OrgSerialNo;
            string orgOrderNo = form.OrgAuthId;
            string orgtransactionId = form.OrgReferNo;
            if (WXZFBorgSerialNo == "" && orgOrderNo == "" && orgtransactionId == "")
            {
                UnionPayParm.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            Km_Log.WriteLog("退货 请求地址：" + postUrl);

            // The refund number is the current time to the second, e.g. "20240105143012"-style 14
            // digits, so two refunds started in the same second get the same number.
            string refundOrderNo = DateTime.Now.ToString("yyyyMMddHHmmss");
            Dictionary<string, object> sign = new Dictionary<string, object>();
            sign.Add("merchant_id", mchID);
            sign.Add("cashier_id", cashier_ID);
            sign.Add("out_refund_no", refundOrderNo);
            // Each reference is trimmed and included only if non-empty. OrgSerialNo maps to
            // pay_order_id, OrgAuthId to out_trade_no, and OrgReferNo to transaction_id. A
            // whitespace-only entry therefore passes the cancel check but adds no field.
            sign.Add("io_swipe_card", "0");
            if (!string.IsNullOrEmpty(WXZFBorgSerialNo.Trim()))
            {
                sign.Add("pay_order_id", WXZFBorgSerialNo.Trim());
            }
            if (!string.IsNullOrEmpty(orgOrderNo.Trim()))
            {
                sign.Add("out_trade_no", orgOrderNo.Trim());
            }
            if (!string.IsNullOrEmpty(orgtransactionId.Trim()))
            {
                sign.Add("transaction_id", orgtransactionId.Trim());
            }
            // The refund amount is the current SaleMoney with two decimals. Because fields are
            // sorted before signing, the optional fields can be added in any order.
            sign.Add("refund_amount", UnionPayParm.SaleMoney.ToString("0.00"));
            sign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            string shabi = CreateSign(sign, prikeypath);
            Km_Log.WriteLog("退货 返回加签字符串:" + shabi);
            sign.Add("sign", shabi);
            string jsonstr = Json.ToJson(sign);
            Km_Log.WriteLog("退货 传入参数:" + jsonstr);

            try
            {
                string back_data = ClassDoPost(postUrl, jsonstr, "application/json", "application/json");
                Km_Log.WriteLog("退货 银行返回:" + back_data.ToString());
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(back_data);
                string code = jsonObj["code"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("退货 业务返回码:" + code + ";业务返回码描述：" + message);

                // 200 completes the refund; CardNo takes the out_refund_no echoed in the response,
                // not the locally generated one.
                if (code == "200")
                {
                    UnionPayParm.msg = "退货成功！";
                    refundOrderNo = jsonObj["out_refund_no"].ToString();
                    UnionPayParm.CardNo = refundOrderNo;
                    return 1;
                }
                else if (code == "201" || code == "202")
                {
                    // A pending refund stores the local refund number, which Return_Search sends
                    // as out_refund_no on each poll.
                    payparm.OrderNo = refundOrderNo;
                    payparm.PayType = NumPayType.Return;
                    UnionPayParm.msg = "退款中, 请稍等.";
                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "退货失败！返应码:" + code + ";返回码描述:" + message;
                    Km_Log.WriteLog("退货失败！返应码:" + code + ";返回码描述:" + message);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string errMsg = "退货 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(errMsg);
                UnionPayParm.msg = errMsg;
                return -1;
            }
        }
        /// <summary>
        /// 交易查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Search(PayParameter payparm)
        {
            // Same settings check as Pay_Search; the endpoint is the base url plus "refund/query".
            string merchant_no = Ini.ReadString("UNIONPAY", "merchant_id", "");
            string cashier_id_sk = Ini.ReadString("UNIONPAY", "cashier_id_sk", "");
            string cashier_id_sm = Ini.ReadString("UNIONPAY", "cashier_id_sm", "");
            prikeypath = Ini.ReadString("UNIONPAY", "prikeypath", "");
            pubkeypath = Ini.ReadString("UNIONPAY", "pubkeypath", "");
            url = Ini.ReadString("UNIONPAY", "url", "");
            postUrl = url + "refund/query";
            if (merchant_no == "" || cashier_id_sk == "" || cashier_id_sm == "" || prikeypath == "" || pubkeypath == "" || url == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    UnionPayParm.msg = frm.ReTurn;
                    return -1;
                }
            }

            Dictionary<string, object> sign = new Dictionary<string, object>();
            sign.Add("merchant_id", merchant_no);
            sign.Add("out_refund_no", payparm.OrderNo);
            sign.Add("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            string shabi = CreateSign(sign, prikeypath);
            Km_Log.WriteLog("第"+payparm.TryCount + "次退货查询 返回加签字符串:" + shabi);
            sign.Add("sign", shabi);
            string jsonstr = Json.ToJson(sign);
            Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 请求地址：" + postUrl);
            Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 传入参数:" + jsonstr);

            try
            {
                string back_data = ClassDoPost(postUrl, jsonstr, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询,时间 银行返回:" + back_data.ToString());
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(back_data);
                string code = jsonObj["code"].ToString();
                string message = jsonObj["message"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 业务返回码:" + code + ";业务返回码描述：" + message);
                // 200 completes the refund and records the polled refund number in CardNo.
                if (code == "200")
                {
                    UnionPayParm.msg = "退款成功！";
                    UnionPayParm.CardNo = payparm.OrderNo;
                    return 1;
                }
                else if (code == "201" || code == "202" || code == "351")
                {
                    UnionPayParm.msg = "等待客户输入密码！";
                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "退款失败！返应码:" + code + ";返回码描述:" + message;
                    Km_Log.WriteLog("退款失败！返应码:" + code + ";返回码描述:" + message);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string errMsg = "第" + payparm.TryCount + "次退货查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(errMsg);
                UnionPayParm.msg = errMsg;
                return -1;
            }
        }
        #endregion

        #region RSA签名
        /// <summary>
        /// 解密相应报文signature域中加密数据(c#中，加签采用Sha256WithRSA)
        /// </summary>
        /// <param name="resData">返回的sha256报文</param>
        /// <returns></returns>
        public string DecryptSign(string resData)
        {
            // Loads the public key text from the file at pubkeypath and runs RSA with PKCS#1
            // padding in decrypt mode (Init with false) over the Base64-decoded input. The bytes
            // are returned as UTF-8 text. Any failure, including bad Base64 or a missing key file,
            // is replaced by a generic exception whose message is the fixed text below.
            try
            {
                AsymmetricKeyParameter keyParameter = RsaKeyHelper.loadPublicKey(GetPublickKey());
                IBufferedCipher engine = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");
                engine.Init(false, keyParameter);
                byte[] signData = Convert.FromBase64String(resData);
                byte[] retToSign = engine.DoFinal(signData);
                return System.Text.Encoding.UTF8.GetString(retToSign);
            }
            catch (Exception)
            {
                throw new Exception("解密失败");
            }
        }
        /// <summary>
        /// 签名,加签采用Sha256WithRSA
        /// </summary>
        /// <param name="strsign"></param>
        /// <param name="prikeypath"></param>
        /// <returns></returns>
        public string CreateSign(Dictionary<string, object> strsign, string prikeypath)
        {
            // The canonical string is built outside the try block, so a non-string value in the
            // dictionary throws to the caller instead of being caught here.
            string signStr = datasort(strsign);
            try
            {
                Km_Log.WriteLog("待加签字符串：" + signStr);
                // The key comes from the file at the prikeypath field via GetPrivateKey; the
                // prikeypath parameter of this method is not what is read. loadPrivateKeyPk8 is
                // given the file's full text.
                AsymmetricKeyParameter keyParameter = RsaKeyHelper.loadPrivateKeyPk8(GetPrivateKey());
                ISigner sha1 = SignerUtilities.GetSigner("SHA256WithRSA");
                sha1.Init(true, keyParameter);
                byte[] tmp = System.Text.Encoding.UTF8.GetBytes(signStr);
                sha1.BlockUpdate(tmp, 0, tmp.Length);
                // The signature is computed over the UTF-8 bytes of the sorted string and returned
                // as Base64.
                return Convert.ToBase64String(sha1.GenerateSignature());
            }
            catch (Exception e)
            {
                // Errors (missing key file, unreadable key) are logged and written to
                // UnionPayParm.msg, and the method returns an empty string instead of throwing.
                string errMsg = "签名数据异常:" + e.Message.ToString();
                Km_Log.WriteLog(errMsg);
                UnionPayParm.msg = "提示:" + errMsg;
                return "";
            }
        }

        /// <summary>
        /// Builds the string that is signed: keys sorted by ordinal comparison, then joined as
        /// key=value pairs with '&amp;'. For example, {timestamp:"t", merchant_id:"m",
        /// out_trade_no:"o"} becomes "merchant_id=m&amp;out_trade_no=o&amp;timestamp=t". Ordinal
        /// order places uppercase letters before lowercase ones.
        /// </summary>
        private string datasort(Dictionary<string, object> strsign)
        {
            var array_ = strsign.Keys.ToArray();
            Array.Sort(array_, string.CompareOrdinal);

            var sb_string = new StringBuilder();
            foreach (var val_key in array_)
            {
                // Every value must be a string; the cast throws InvalidCastException for any other
                // type, and a null value is appended as nothing after '='.
                var v = (string)strsign[val_key];
                sb_string.Append(val_key + "=" + v + "&");
            }
            // TrimEnd drops the final separator, and would also drop any '&' characters that end
            // the last value.
            return sb_string.ToString().TrimEnd('&');
        }

        /// <summary>
        /// Turns a hex string into bytes two characters at a time after removing spaces, e.g. "0a
        /// 1f" gives {0x0A, 0x1F}. Odd-length input is padded with a space, so the byte count
        /// rounds up.
        /// </summary>
        private byte[] StrToToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// Returns each byte as two lowercase hex digits, e.g. {0x0A, 0xFF} gives "0aff"; null
        /// gives an empty string.
        /// </summary>
        public string ByteToHexStr(byte[] bytes)
        {
            string str = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    str += bytes[i].ToString("x2");
                }
            }
            return str;
        }

        /// <summary>
        /// Reads the whole key file at the current prikeypath field; a blank or missing path
        /// throws, which CreateSign catches.
        /// </summary>
        private string GetPrivateKey()
        {
            return System.IO.File.ReadAllText(prikeypath);
        }
        /// <summary>
        /// Reads the whole public key file at pubkeypath; DecryptSign turns any resulting exception
        /// into its own generic error.
        /// </summary>
        private string GetPublickKey()
        {
            return System.IO.File.ReadAllText(pubkeypath);
        }

        #endregion
    }
}

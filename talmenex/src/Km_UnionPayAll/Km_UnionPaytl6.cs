/*
 * Runs sale, cancel and refund transactions against a payment gateway by posting RSA-signed form
 * bodies and reading JSON replies, then writes a receipt text file for printing. Each public
 * operation checks the MobilePay level, reads the base URL and merchant credentials from
 * kmjxc.ini, gets a code from the cashier through a dialog, builds a sorted signed body with
 * GetRequesPram and sends it with DoPost. The fields _auo_param, postUrl and privatekey are
 * shared: each operation fills them first, and GetRequesPram and CheckOrder read them afterwards.
 * A pending sale is polled through SearchPayState, and unclear results go to CheckOrder for manual
 * confirmation; operations return 1 or -1, with the cashier's text in _auo_param.msg.
 */
using System;
using talmenex.Helper;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Text;
using talmenex.Km_UnionPayAll;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using Org.BouncyCastle.Asn1.Pkcs;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the base class's sale, recall and return entry points. Per-call state lives in
    /// instance fields, so overlapping calls on one instance would share _auo_param, postUrl and
    /// privatekey.
    /// </summary>
    public class Km_UnionPaytl6 : Km_UnionPayClass
    {
        /// <summary>
        /// Registration string made of a code, a display label and, after the '*', this class's own
        /// name.
        /// </summary>
        public static string UnionType = "TL6:通联网上收银5(RSA签名)*Km_UnionPaytl6";

        /// <summary>
        /// Parameter object of the current operation. Each operation sets it first, and CheckOrder
        /// later reads it because it takes no parameter for it.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Full endpoint address, rebuilt from the ini base URL plus a path at the start of every
        /// operation and every status query.
        /// </summary>
        private string postUrl;

        /// <summary>
        /// Merchant private key text from the ini. GetRequesPram signs with it, so it must be
        /// loaded before any parameter string is built.
        /// </summary>
        private string privatekey;

        /// <summary>
        /// Both this path and Ini point at kmjxc.ini in the working directory as it is when the
        /// object is created. The path string is handed to the settings dialog, while Ini is used
        /// for reading.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        public Km_UnionPaytl6()
		{
			// Labels and ini key names are matched by index: label 0 goes with cusid, 1 with appid
			// and 2 with privatekey, the same keys the operations read back.
			str_name = new string[] { "商户号", "appid", "密钥" };
            str_ini = new string[] { "cusid", "appid", "privatekey"};
        }

       

        /// <summary>
        /// 消费
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            string auths = "";
            // Stored in the field so that CheckOrder can later write the message, receipt path and
            // CardNo back to the caller's object.
            _auo_param = auo_param;
            int i;
            // A MobilePay level below 5 stops the sale before any dialog or request. A value that
            // is not an integer makes int.Parse throw here, outside the try block.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // The base address comes from the ini, falling back to the default when the key is
            // absent, and the scan-pay path is appended to it.
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl = postUrl+ "/apiweb/unitorder/scanqrpay";

            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // Merchant request number: a 14-digit local timestamp followed by the last six
            // characters of FlowNo after zero padding. For FlowNo "42", "00000042" gives "000042",
            // so the number is 20 characters long; for "1234567" only "234567" is kept.
            string un_reqno = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // When a credential is missing, the settings dialog is shown. A non-empty ReTurn
            // aborts with that text as the message, while an empty one lets the sale go on.
            if (cusid == "" || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, this.str_name, this.str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }

            // The dialog's Returns is sent, trimmed, as authcode. An empty result is taken as the
            // cashier cancelling.
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("W");
            km_UnionPaywayInfo.ShowDialog();
            auths = km_UnionPaywayInfo.Returns;
            if (auths == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }

            Dictionary<string, object> pram = new Dictionary<string, object>();
            pram.Add("cusid", cusid);                                                                      //{cusid}}	String(15)	商户代码	商户的唯一编号，由收银宝统一分配
            pram.Add("appid", appid);                                                                      //{appid}}	String(25)	AppId	收银宝系统分配的公钥证书唯一编号
            // SaleMoney is in yuan and is sent in fen. For example, 12.5 becomes "1250". The
            // value is rounded to whole fen so the string has no fractional part.
            pram.Add("trxamt", Math.Round(_auo_param.SaleMoney * 100).ToString("0"));                                   //{trxamt}}	Number(13)	交易金额	企业服务平台的交易金额，根据服务发生地国家的币种确定币种单位，精确到分
            pram.Add("version", "11");                                                                     //{version}}	String(2)	接口版本号	用来区分接口版本，本接口版本为固定为11。
            pram.Add("randomstr", "0123456789");                                                               //{randomstr}}	String(10-32)	随机字符串	每次请求都会变化的随机字符串，建议是由数字、大小写字母组成的16位字符串
            pram.Add("reqsn", un_reqno);                   //{reqsn}}	String(8-32)	商户交易单号	商户系统上送的单号，必须唯一，由数字或字母组成。
            pram.Add("authcode", auths.Trim());                                                            //{authcode}}	String(25)	授权码	
            pram.Add("signtype", "RSA");                                                                   //{signtype}}	String(3)	签名方式	只能为：RSA/SHA1/SHA256
            pram.Add("remark", _auo_param.OperNo);                                                   //{remark	String(128)}	备注	
            // Must run after privatekey is read above, since GetRequesPram signs with that field
            // and has no key parameter.
            string parmstr = GetRequesPram(pram);
            Km_Log.WriteLog("消费 传入参数 ：" + parmstr, "", null);
            try
            {
                // DoPost rethrows every network or HTTP error, so timeouts and refused requests
                // reach the catch below instead of returning text.
                string result = DoPost(postUrl, parmstr, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + result, "", null);
                // A reply that is not JSON or lacks retcode throws here. The catch then sends the
                // sale to manual confirmation unless the connection-closed text matches.
                JObject jobj = JsonConvert.DeserializeObject<JObject>(result);
                string strretcode = jobj["retcode"].ToString();        //{retcode	String(32)	返回码	}
                Km_Log.WriteLog("消费函数读取响应码：retcode=" + strretcode, "", null);

                // SUCCESS only leads on to reading trxstatus, and that status decides the outcome.
                // Any other retcode is a plain failure.
                if (strretcode == "SUCCESS")
                {
                    string trxstatus = jobj["trxstatus"].ToString();         //{trxstatus	String(4)	交易结果状态	}
                    string trxid = jobj["trxid"].ToString();                 //{trxid}}	String(24)	通联交易单号	收银宝生成的单号组成规则为4位字母和20位数字，最新为22位数字
                    Km_Log.WriteLog("消费函数读取订单状态：trxstatus=" + trxstatus, "", null);
                    // 0000 is the only status accepted as a completed payment without further
                    // queries.
                    if (trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 消费成功！";

                        // The receipt always goes to kmprintfile.txt in the application folder and
                        // replaces any earlier one. PrintFile is set only if the file exists after
                        // writing.
                        string strSalefile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string sale_order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        Km_Log.WriteLog("收银宝平台的交易流水号:" + trxid, "", null);
                        // The printed amount is SaleMoney in its own units, not the fen value sent
                        // in trxamt.
                        WritePrintFile(strSalefile, sale_order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", trxid, un_reqno, "");
                        if (File.Exists(strSalefile))
                        {
                            _auo_param.PrintFile = strSalefile;
                        }
                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    else if (trxstatus.Trim() == "2000" || trxstatus.Trim() == "2008")
                    {
                        // Statuses 2000 and 2008 are treated as pending. The loop queries up to 20
                        // times (j = 1 to 20) and pauses through Km_PayLoading.Sleep(2) before
                        // each query.
                        Km_PayLoading.StartLoading();
                        for (int j = 1; j < 21; j++)
                        {
                            Km_PayLoading.Sleep(2);
                            // SearchPayState returns 1 for paid, 0 for still pending or
                            // unrecognised, 3 for a status starting with 3, and -1 for a rejected
                            // query or an exception. j is used only in its log lines.
                            i = this.SearchPayState(j.ToString(), this._auo_param, trxid);
                            if (i == 1)
                            {
                                Km_PayLoading.EndLoading();
                                return 1;
                            }
                            else if (i == -1)
                            {
                                Km_PayLoading.EndLoading();
                                Km_Log.WriteLog("UnionPay_sale 查询返回异常！即将走人工确认", "", null);
                                string ErrMsg2 = "银联交易结果异常，请人工确认交易结果!\n银联交易凭证号：" + trxid;
                                string order_no2 = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                                // A query error leaves the payment state unknown, so the cashier
                                // decides rather than the sale failing outright.
                                return this.CheckOrder(order_no2, "消费/SALE", trxid, ErrMsg2);
                            }
                            else if (i == 3)
                            {
                                Km_PayLoading.EndLoading();
                                Km_Log.WriteLog("UnionPay_sale 消费返回失败！即将走人工确认", "", null);
                                string ErrMsg1 = "银联交易结果失败，请人工确认交易结果!\n银联交易凭证号：" + trxid;
                                string order_no1 = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                                // A status starting with 3 also goes to the cashier, with the
                                // gateway number shown so the result can be checked.
                                return this.CheckOrder(order_no1, "消费/SALE", trxid, ErrMsg1);
                            }
                        }
                        // After 20 zero results the loader is closed and control falls through to
                        // the manual confirmation below, the same path taken by any other status.
                        Km_PayLoading.EndLoading();
                    }
                    // Reached for a SUCCESS reply whose status was neither 0000 nor settled by
                    // polling.
                    Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "", null);
                    string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + trxid;
                    string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return this.CheckOrder(order_no, "消费/SALE", trxid, ErrMsg);
                }
                else
                {

                    // The reason is taken from retmsg. No manual confirmation is offered, because
                    // the gateway rejected the request itself.
                    _auo_param.msg = "消费失败！响应码：" + strretcode.Trim() + " 描述:" + jobj["retmsg"].ToString();
                    Km_Log.WriteLog("消费失败！响应码：" + strretcode.Trim() + " 描述:" + jobj["retmsg"].ToString(), "", null);
                    return -1;
                }

            }
            catch (Exception exception)
            {
                string info = "UnionPay_sale 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog(info, "", null);
                // Exception messages follow the runtime's language, so the connection-closed case
                // is matched in both Chinese and English. It is reported as a connection problem
                // with the configured domain and returns -1.
                if (info.Contains("基础连接已经关闭: 发送时发生错误") || info.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    // Read again so the message shows the base address without the endpoint path.
                    string title = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + title + "]连接异常!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay_sale 消费返回异常！即将走人工确认", "", null);
                    string ErrMsg = "银联交易结果异常，请人工确认交易结果!\n银联交易凭证号：";
                    string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // Any other exception, including a malformed reply, goes to manual
                    // confirmation with an empty transaction number, since none may have been
                    // read.
                    return this.CheckOrder(order_no, "消费 / SALE", "", ErrMsg);
                }
            }
        }


        /// <summary>
        /// 撤销
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string auths = "";
            _auo_param = auo_param;
            // Same MobilePay gate as the sale.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            // Cancel endpoint. Unlike a refund, this request carries no remark.
            postUrl = postUrl + "/apiweb/unitorder/cancel";

            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // Same 20-character request number as the sale: timestamp plus the last six characters
            // of FlowNo.
            string un_reqno = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            if (cusid == "" || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, this.str_name, this.str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            // Here the dialog's Returns is sent as oldtrxid, the gateway number of the original
            // payment, and not as a customer code.
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("P");
            km_UnionPaywayInfo.ShowDialog();
            auths = km_UnionPaywayInfo.Returns;
            if (auths == "")
            {
                _auo_param.msg = "取消微信支付宝撤销操作!";
                return -1;
            }

            Dictionary<string, object> pram = new Dictionary<string, object>();
            pram.Add("cusid", cusid);                                                                      //{cusid}}	String(15)	商户代码	商户的唯一编号，由收银宝统一分配
            pram.Add("appid", appid);                                                                      //{appid}}	String(25)	AppId	收银宝系统分配的公钥证书唯一编号
            // Unlike the sale, the product is not rounded before ToString, so its text follows
            // SaleMoney's type and digits.
            pram.Add("trxamt", (_auo_param.SaleMoney * 100).ToString());                                   //{trxamt}}	Number(13)	交易金额	企业服务平台的交易金额，根据服务发生地国家的币种确定币种单位，精确到分
            pram.Add("version", "11");                                                                     //{version}}	String(2)	接口版本号	用来区分接口版本，本接口版本为固定为11。
            pram.Add("randomstr", "0123456789");                                                               //{randomstr}}	String(10-32)	随机字符串	每次请求都会变化的随机字符串，建议是由数字、大小写字母组成的16位字符串
            pram.Add("reqsn", un_reqno);                                                                   //{reqsn}}	String(8-32)	商户交易单号	商户系统上送的单号，必须唯一，由数字或字母组成。
            pram.Add("oldtrxid", auths.Trim());                                                                //{oldtrxid}}	String(24)	原收银宝交易流水号	该笔交易在收银宝的交易流水号，与商户订单号二选一必填
            pram.Add("signtype", "RSA");                                                                   //{signtype}}	String(3)	签名方式	只能为：RSA/SHA1/SHA256
            string parmstr = GetRequesPram(pram);
            Km_Log.WriteLog("撤销 传入参数 ：" + parmstr, "", null);
            try
            {
                string result = DoPost(postUrl, parmstr, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + result, "", null);
                JObject jobj = JsonConvert.DeserializeObject<JObject>(result);
                string strretcode = jobj["retcode"].ToString();        //{retcode	String(32)	返回码	}
                Km_Log.WriteLog("撤销交易读取响应码：retcode=" + strretcode, "", null);

                if (strretcode.Trim() == "SUCCESS")
                {
                    string trxstatus = jobj["trxstatus"].ToString();
                    string trxid = jobj["trxid"].ToString();                 //{trxid}}	String(24)	通联交易单号	收银宝生成的单号组成规则为4位字母和20位数字，最新为22位数字
                    Km_Log.WriteLog("撤销交易读取订单状态：" + trxstatus, "", null);
                    // Only 0000 counts as done, and cancels are never polled.
                    if (trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 撤销成功！";

                        string strSalefile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(strSalefile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", trxid, un_reqno, "");

                        if (File.Exists(strSalefile))
                        {
                            _auo_param.PrintFile = strSalefile;
                        }
                        Km_Log.WriteLog("撤销成功!", "", null);
                        return 1;
                    }
                    else
                    {
                        // Other statuses go to manual confirmation, and the receipt then shows the
                        // original number from the dialog instead of the new trxid.
                        Km_Log.WriteLog("Return_ScanCode 撤销返回状态异常！即将走人工确认", "", null);
                        string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + auths;
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return this.CheckOrder(order_no, "撤销 / RECALL", auths, ErrMsg);
                    }
                }
                else
                {

                    _auo_param.msg = "撤销失败！响应码：" + strretcode.Trim() + " 描述:" + jobj["retmsg"].ToString();
                    Km_Log.WriteLog("撤销失败！响应码：" + strretcode.Trim() + " 描述:" + jobj["retmsg"].ToString(), "", null);
                    return -1;
                }
            }
            catch (Exception exception)
            {
                string info = "UnionPay_ReCall 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog(info, "", null);
                // Apart from the connection-closed case, a cancel exception ends in plain failure
                // with the exception text, not in manual confirmation as for sales and refunds.
                if (info.Contains("基础连接已经关闭: 发送时发生错误") || info.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string title = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + title + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = "提示:" + info;
                    return -1;
                }
            }
        }

        /// <summary>
        /// 退货
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string auths = "";
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            // Refund endpoint. This request also sends OperNo as remark, which GetRequesPram
            // leaves out when it is empty.
            postUrl = postUrl + "/apiweb/unitorder/refund";

            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string un_reqno = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            if (cusid == "" || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, this.str_name, this.str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            // As with a cancel, Returns is the original gateway transaction number.
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("P");
            km_UnionPaywayInfo.ShowDialog();
            auths = km_UnionPaywayInfo.Returns;
            if (auths == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            Dictionary<string, object> pram = new Dictionary<string, object>();
            pram.Add("cusid", cusid);                                                                      //{cusid}}	String(15)	商户代码	商户的唯一编号，由收银宝统一分配
            pram.Add("appid", appid);                                                                      //{appid}}	String(25)	AppId	收银宝系统分配的公钥证书唯一编号
            pram.Add("trxamt", (_auo_param.SaleMoney * 100).ToString());                                   //{trxamt}}	Number(13)	交易金额	企业服务平台的交易金额，根据服务发生地国家的币种确定币种单位，精确到分
            pram.Add("version", "11");                                                                     //{version}}	String(2)	接口版本号	用来区分接口版本，本接口版本为固定为11。
            pram.Add("randomstr", "0123456789");                                                               //{randomstr}}	String(10-32)	随机字符串	每次请求都会变化的随机字符串，建议是由数字、大小写字母组成的16位字符串
            pram.Add("reqsn", un_reqno);                   //{reqsn}}	String(8-32)	商户交易单号	商户系统上送的单号，必须唯一，由数字或字母组成。
            pram.Add("oldtrxid", auths.Trim());                                                            //{oldtrxid}}	String(24)	原收银宝交易流水号	该笔交易在收银宝的交易流水号，与商户订单号二选一必填
            pram.Add("signtype", "RSA");                                                                   //{signtype}}	String(3)	签名方式	只能为：RSA/SHA1/SHA256
            pram.Add("remark", _auo_param.OperNo);                                                   //{remark	String(128)}	备注
            string parmstr = GetRequesPram(pram);
            Km_Log.WriteLog("退货 传入参数 ：" + parmstr, "", null);
            try
            {
                string result = DoPost(postUrl, parmstr, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + result, "", null);
                JObject jobj = JsonConvert.DeserializeObject<JObject>(result);
                string strretcode = jobj["retcode"].ToString();        //{retcode	String(32)	返回码	}
                Km_Log.WriteLog("退货交易读取响应码：retcode=" + strretcode, "", null);

                if (strretcode.Trim() == "SUCCESS")
                {
                    string trxstatus = jobj["trxstatus"].ToString();         //{trxstatus	String(4)	交易结果状态	}
                    string trxid = jobj["trxid"].ToString();                 //{trxid}}	String(24)	通联交易单号	收银宝生成的单号组成规则为4位字母和20位数字，最新为22位数字
                    Km_Log.WriteLog("退货交易读取订单状态：" + trxstatus, "", null);
                    // Only 0000 completes a refund, and refunds are never polled.
                    if (trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 退货成功！";

                        string strSalefile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(strSalefile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", trxid, un_reqno, "");
                        if (File.Exists(strSalefile))
                        {
                            _auo_param.PrintFile = strSalefile;
                        }
                        Km_Log.WriteLog("退货成功!", "", null);
                        return 1;
                    }
                    else
                    {
                        // A non-0000 status goes to manual confirmation keyed by the original
                        // transaction number.
                        Km_Log.WriteLog("Return_ScanCode 退货返回状态异常！即将走人工确认", "", null);
                        string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + auths;
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return this.CheckOrder(order_no, "退货 / REFUND", auths, ErrMsg);
                    }
                }
                else
                {

                    _auo_param.msg = "退货失败！响应码：" + strretcode.Trim() + " 描述:" + jobj["retmsg"].ToString();
                    Km_Log.WriteLog("退货失败！响应码：" + strretcode.Trim() + " 描述:" + jobj["retmsg"].ToString(), "", null);
                    return -1;
                }

            }
            catch (Exception exception)
            {
                string info = "UnionPay_Return 返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog(info, "", null);
                if (info.Contains("基础连接已经关闭: 发送时发生错误") || info.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string title = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + title + "]连接异常!";
                    return -1;
                }
                else
                {
                    // Unlike a cancel, any other exception during a refund leads to manual
                    // confirmation with the original number.
                    Km_Log.WriteLog("Return_ScanCode 退货返回异常！即将走人工确认", "", null);
                    string ErrMsg = "银联交易结果异常，请人工确认交易结果!\n银联交易凭证号：" + auths;
                    string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return this.CheckOrder(order_no, "退货 / REFUND", auths, ErrMsg);
                }
            }
        }




        /// <summary>
        /// 查询订单状态
        /// </summary>
        /// <param name="i">查询次数</param>
        /// <param name="_auo_param">交易参数</param>
        /// <param name="trxid">收银宝交易流水号</param>
        public int SearchPayState(string i, Km_UnionPayParm _auo_param, string trxid)
        {

            // Looks up one transaction by gateway number and maps its status to a code for the
            // sale's polling loop. The parameter named _auo_param hides the field of the same
            // name, so messages and the receipt path go to the object passed in. It also
            // overwrites postUrl and privatekey, so those fields hold the query values afterwards.
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl = postUrl + "/apiweb/unitorder/query";

            Km_Log.WriteLog("第" + i + "次查询地址 ==> " + postUrl, "", null);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("cusid", cusid);                                                                      //{cusid}}	String(15)	商户代码	商户的唯一编号，由收银宝统一分配
            dictionary.Add("appid", appid);                                                                      //{appid}}	String(25)	AppId	收银宝系统分配的公钥证书唯一编号
            dictionary.Add("version", "11");                                                                     //{version}}	String(2)	接口版本号	用来区分接口版本，本接口版本为固定为11。
            dictionary.Add("randomstr", "0123456789");                                                               //{randomstr}}	String(10-32)	随机字符串	每次请求都会变化的随机字符串，建议是由数字、大小写字母组成的16位字符串
            // The lookup uses the gateway trxid from the sale reply, not the merchant reqsn.
            dictionary.Add("trxid", trxid);
            dictionary.Add("signtype", "RSA");                                                                   //{signtype}}	String(3)	签名方式	只能为：RSA/SHA1/SHA256
            string requestram = this.GetRequesPram(dictionary);
            Km_Log.WriteLog("第" + i + "次查询 传入参数 ：" + requestram, "", null);

            try
            {
                string s = this.DoPost(postUrl, requestram, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("第" + i + "次查询银行返回=====>：" + s, "", null);
                JObject jObject = JsonConvert.DeserializeObject<JObject>(s);
                string strretcode = jObject["retcode"].ToString();                //{retcode	String(32)	返回码	}
                Km_Log.WriteLog("第" + i.ToString() + "次查询读取响应码：retcode=" + strretcode, "", null);

                if (strretcode.Trim() == "SUCCESS")
                {
                    string trxstatus = jObject["trxstatus"].ToString();         //{trxstatus	String(4)	交易结果状态	}
                    // reqsn is taken from the query reply and printed on the receipt, because the
                    // sale's own request number is not passed to this method.
                    string reqsn = jObject["reqsn"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "次查询读取状态：trxstatus=" + trxstatus, "", null);
                    if (trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = "消费成功！";

                        string strSalefile = Km_Log.AppDir + "\\kmprintfile.txt";
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        Km_Log.WriteLog("收银宝平台的交易流水号:" + trxid, "", null);
                        // The receipt is labelled as a sale, using the same file and layout as a
                        // direct sale success.
                        WritePrintFile(strSalefile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", trxid, reqsn, "");

                        if (File.Exists(strSalefile))
                        {
                            _auo_param.PrintFile = strSalefile;
                        }
                        Km_Log.WriteLog("第" + i + "次查询消费成功!", "", null);
                        return 1;
                    }
                    else if (trxstatus.Trim() == "2000" || trxstatus.Trim() == "2008")
                    {
                        return 0;
                    }
                    else if (trxstatus.Trim().Substring(0, 1) == "3")
                    {
                        // Any status beginning with 3 is reported as 3. An empty status makes
                        // Substring throw, and the catch turns that into -1.
                        return 3;
                    }
                    else
                    {
                        // Other statuses set a message but still return 0, so the sale keeps
                        // polling them.
                        _auo_param.msg = "第" + i + "次查询失败！返回交易状态不成功：" + trxstatus.Trim();
                        Km_Log.WriteLog("第" + i + "次查询消费失败：交易状态不成功！" + trxstatus.Trim(), "", null);
                        return 0;
                    }
                }
                else
                {
                    // In this branch the reason is read from errmsg, while the operations read
                    // retmsg.
                    _auo_param.msg = "第" + i + "次查询消费失败！响应码：" + strretcode.Trim() + " 描述:" + jObject["errmsg"].ToString();
                    Km_Log.WriteLog("第" + i + "次查询消费失败！响应码：" + strretcode.Trim() + " 描述:" + jObject["errmsg"].ToString(), "", null);
                    return -1;
                }

            }
            catch (Exception exception)
            {
                // Every exception, including a DoPost timeout, returns -1, which the sale treats
                // as needing manual confirmation.
                string info = "SearchPayState 第" + i + "次查询返回数据：异常:" + exception.Message.ToString();
                Km_Log.WriteLog(info, "", null);
                _auo_param.msg = "提示:" + info;
                return -1;
            }

        }

        #region "tools"

        /// <summary>
        /// 生成带签名的请求参数
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private string GetRequesPram(IDictionary parameter)
        {
            // Builds k=v& pairs in sorted key order, skipping null or empty values and any key
            // named sign, and signs the pairs without the final & using SHA1 over UTF-8 bytes. For
            // the sale keys the order is appid, authcode, cusid, randomstr, remark, reqsn,
            // signtype, trxamt, version. Values are appended unencoded; only the signature is
            // URL-encoded.
            StringBuilder query = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();

            foreach (string k in akeys)
            {
                // Every value must be a string or this cast throws. The dictionaries built in this
                // class hold only strings.
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0
                    && "sign".CompareTo(k) != 0)
                {
                    query.Append(k + "=" + v + "&");
                }
            }
            // Execute loads keys with FromXmlString, so the converted key must be XML text. An
            // empty or malformed key throws here, before any request is sent.
            string signStr = RSAHelper.SignData(PayUtils.RSAPrivateKeyJava2DotNet(privatekey), query.ToString().TrimEnd('&'), "SHA1");
            signStr = UrlEncode(signStr);
            Km_Log.WriteLog("签名：" + signStr, "", null);
            // The pairs already end in &, so the body reads like a=1&b=2&sign=..., with the
            // signature always last.
            return query.ToString() + "sign=" + signStr;

        }

        /// <summary>
        /// Encodes one character at a time and upper-cases only the escaped ones. Base64 letters
        /// and digits stay as they are, while +, / and = become %2B, %2F and %3D, so "ab+/=" gives
        /// "ab%2B%2F%3D". A space encodes to the one-character "+" and is therefore kept as a raw
        /// space.
        /// </summary>
        public static string UrlEncode(string str)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in str)
            {
                if (HttpUtility.UrlEncode(c.ToString()).Length > 1)
                {
                    builder.Append(HttpUtility.UrlEncode(c.ToString()).ToUpper());
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
    


        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="contentType"></param>
        /// <param name="acceptType"></param>
        /// <returns></returns>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            // Posts the UTF-8 body and returns the whole reply as UTF-8 text. Any failure,
            // including HTTP error statuses that GetResponse raises as WebException, is logged and
            // thrown again, so callers receive a string only on success.
            try
            {
                // ServicePointManager is process-wide, so this callback applies to every later
                // HTTPS request in the program, not only this one.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.ContentType = contentType;
                req.Accept = acceptType;
                req.Method = "POST";
                // With keep-alive off, each post opens its own connection. The 20000 ms timeout
                // covers getting the request stream and the response.
                req.KeepAlive = false;
                req.Timeout = 20000;
                req.GetRequestStream();
                byte[] bytes = Encoding.UTF8.GetBytes(postData);
                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(bytes, 0, bytes.Length);
                    reqStream.Close();
                }
                return new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("TLS4.DoPost:" + ex.Message, "", null);
                throw ex;
            }
        }

        private bool ValidateServerCertificate(object sender,
                                       System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                                       System.Security.Cryptography.X509Certificates.X509Chain chain,
                                       System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when the platform reported no policy errors.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }


        /// <summary>
        /// 写签购单，注意其格式，否则软件无法自动打印
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string trxid, string reqsn, string chnltrxid)
        {
            // Lays out a fixed text receipt with CRLF line ends. Each of the three transaction
            // numbers is printed only when non-empty, with its label on one line and the value on
            // the next.
            StringBuilder str = new StringBuilder();
            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            if (trxid != "")
            {
                str.Append("收银宝交易流水号：\r\n");
                str.Append(trxid + "\r\n");
            }
            if (reqsn != "")
            {
                str.Append("商户交易单号：\r\n");
                str.Append(reqsn + "\r\n");
            }
            if (chnltrxid != "")
            {
                str.Append("渠道平台交易单号：\r\n");
                str.Append(chnltrxid + "\r\n");
            }
            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");


            // Encoding.Default uses the machine's code page rather than UTF-8. FileMode.Create
            // truncates any earlier receipt at this path.
            byte[] strbuf = System.Text.Encoding.Default.GetBytes(str.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(strbuf, 0, strbuf.Length);
            fs.Close();
        }


        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            // Asks the cashier to settle an unclear result. On confirmation it writes a receipt
            // with out_trade_no as the gateway number and no merchant number, sets CardNo to a
            // fixed prefix plus the dialog's Union_OrderNo, and returns 1; otherwise it returns
            // -1. It uses the _auo_param field, so an operation must have set it first.
            FrmEndOrderByCasher f_confirm = new FrmEndOrderByCasher(ErrMsg);
            f_confirm.ShowDialog();

            if (f_confirm.Union_Result)
            {
                string strSalefile = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                WritePrintFile(strSalefile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "", "");
                if (File.Exists(strSalefile))
                {
                    _auo_param.PrintFile = strSalefile;
                }
                _auo_param.CardNo = "人工确认" + f_confirm.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        #endregion

        #region "Moble"

        /// <summary>
        /// RSA helpers that load an XML key on each call through Execute. Encrypt and Decrypt use
        /// PKCS#1 v1.5 padding unless fOAEP is true, text is handled as UTF-8, and binary output is
        /// Base64.
        /// </summary>
        public class RSAHelper : AsymmetricAlgorithmHelper<RSACryptoServiceProvider>
        {
            /// <summary>
            /// 公钥加密
            /// </summary>
            /// <param name="publickey"></param>
            /// <param name="content"></param>
            /// <param name="fOAEP"></param>
            /// <returns></returns>
            public static string Encrypt(string publickey, string content, bool fOAEP = false)
            {
                return Execute(publickey, algorithm => Convert.ToBase64String(algorithm.Encrypt(Encoding.UTF8.GetBytes(content), fOAEP)));
            }

            /// <summary>
            /// 私钥解密
            /// </summary>
            /// <param name="privatekey"></param>
            /// <param name="content"></param>
            /// <param name="fOAEP"></param>
            /// <returns></returns>
            public static string Decrypt(string privatekey, string content, bool fOAEP = false)
            {
                return Execute(privatekey, algorithm => Encoding.UTF8.GetString(algorithm.Decrypt(Convert.FromBase64String(content), fOAEP)));
            }

            /// <summary>
            /// 私钥签名
            /// </summary>
            /// <param name="privatekey"></param>
            /// <param name="content"></param>
            /// <param name="halg"></param>
            /// <returns></returns>
            public static string SignData(string privatekey, string content, object halg = null)
            {
                // halg is passed to RSACryptoServiceProvider.SignData, which accepts a hash name
                // such as "SHA1". GetRequesPram passes "SHA1", and null falls back to MD5 through
                // GetHalg.
                return Execute(privatekey, algorithm => Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content), GetHalg(halg))));

            }

            /// <summary>
            /// 公钥验签
            /// </summary>
            /// <param name="publicKey"></param>
            /// <param name="content"></param>
            /// <param name="signature"></param>
            /// <param name="halg"></param>
            /// <returns></returns>
            public static bool VerifyData(string publicKey, string content, string signature, object halg = null)
            {
                // Verification must use the same hash as signing. With halg left null, both sides
                // use MD5.
                return Execute(publicKey, algorithm => algorithm.VerifyData(Encoding.UTF8.GetBytes(content), GetHalg(halg), Convert.FromBase64String(signature)));
            }

            private static object GetHalg(object halg)
            {
                if (halg == null)
                {
                    halg = "MD5";
                }
                return halg;
            }
        }

        /// <summary>
        /// DSACryptoServiceProvider's SignData and VerifyData use SHA1 when no hash is given, so
        /// these helpers take no hash argument.
        /// </summary>
        public class DSAHelper : AsymmetricAlgorithmHelper<DSACryptoServiceProvider>
        {
            public static string SignData(string privatekey, string content)
            {
                return Execute(privatekey, algorithm => Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content))));
            }
            public static bool VerifyData(string publicKey, string content, string signature)
            {
                return Execute(publicKey, algorithm => algorithm.VerifyData(Encoding.UTF8.GetBytes(content), Convert.FromBase64String(signature)));
            }
        }

        public class AsymmetricAlgorithmHelper<T> where T : AsymmetricAlgorithm, new()
        {
            /// <summary>
            /// Creates a new algorithm object for every call, loads the key, runs func and disposes
            /// the object even if loading or func throws. Keys must therefore be XML strings, and
            /// no instance is shared between calls.
            /// </summary>
            protected static TResult Execute<TResult>(string key, Func<T, TResult> func)
            {
                var algorithm = new T();
                try
                {
                    algorithm.FromXmlString(key);
                    return func(algorithm);
                }
                finally
                {
                    if (algorithm != null)
                    {
                        algorithm.Dispose();
                    }
                }
            }
        }

        #endregion



    }
}

/*
 * Connects the POS payment flow to a remote cashier service for scan-code sales and refunds, using
 * JSON POST requests signed with an MD5 secret. UnionPay_Sale and UnionPay_Return first store the
 * caller's parameter object, then call checksetting, which loads credentials from the ini file and
 * obtains or reuses a daily token. Each request wraps an operation payload as a JSON string inside
 * an envelope, signs both through GetSign and sends them through SendDataByPost. When the outcome
 * is unknown, payquery or queryreturn poll the service, and CheckOrder asks the cashier to confirm
 * by hand. Every success writes a receipt file and reports its path back through the parameter
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Collections;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 酷点
    /// </summary>
    public class Km_UnionPaykd : Km_UnionPayClass
    {
        /// <summary>
        /// Hides the base class's static UnionType; the segment after '*' matches this class name.
        /// </summary>
        public new static string UnionType = "KD:酷点开放平台接口5*Km_UnionPaykd";

        /// <summary>
        /// The same ini path is opened by Ini and passed to the settings dialog in checksetting, so
        /// both read and write one file; the path is fixed from the working directory when the
        /// instance is built.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Receipt file that WritePrintFile overwrites on each success; its path is handed back to
        /// the caller through PrintFile.
        /// </summary>
        private string path = System.Environment.CurrentDirectory + "\\kmprintfile.txt";
        /// <summary>
        /// Set at the start of each SendDataByPost call and read in its catch block to measure how
        /// long the failed request ran.
        /// </summary>
        private DateTime dt_request = DateTime.Now;

        /// <summary>
        /// Cached settings stay empty until checksetting fills them. Once filled they persist for
        /// the life of the instance, so later calls skip the ini reads.
        /// </summary>
        private string open_app_id = "", open_mch_id = "", token = "", md5_secret = "", kd_deviceno = "";
        /// <summary>
        /// checksetting switches this to the test host when kd_debug is "1". Nothing switches it
        /// back on the same instance.
        /// </summary>
        private string _url = "https://posopen.kudianvip.com";

        public Km_UnionPaykd()
        {
            // str_name and str_ini are parallel arrays given to the settings dialog: label i
            // belongs to ini key i, and the keys are the ones checksetting reads.
            str_name = new string[] { "APP ID", "商户号", "MD5密钥", "设备编号" };
            str_ini = new string[] { "kd_appid", "kd_mchid", "kd_secret", "kd_deviceno" };
        }

        /// <summary>
        /// Common request envelope. biz_content holds the operation payload already serialized, so
        /// the body is JSON nested in a JSON string. ConvertJson drops null properties, so the
        /// token request carries only open_app_id, timestamp, sign_type and sign.
        /// </summary>
        public class kd_Root
        {
            public string open_app_id { get; set; }
            public string open_mch_id { get; set; }
            public string token { get; set; }
            public int timestamp { get; set; }
            public string biz_content { get; set; }
            public string sign { get; set; }
            public string sign_type { get; set; }
            public string device_no { get; set; }
            public string @operator { get; set; }
        }

        /// <summary>
        /// 服务器返回 模型
        /// </summary>
        public class kd_Root_ret
        {
            /// <summary>
            /// result is itself a JSON string, which callers deserialize a second time into
            /// kd_ret_detail.
            /// </summary>
            public string result { get; set; }
            public string sign { get; set; }
        }

        /// <summary>
        /// 服务返回 result
        /// </summary>
        public class kd_ret_detail
        {
            /// <summary>
            /// Callers treat code "0" as success; any other value makes them fail or, while
            /// polling, retry.
            /// </summary>
            public string code { get; set; }
            public string msg { get; set; }
            public string success { get; set; }
            public kd_ret_data data { get; set; }
        }
        /// <summary>
        /// One shape serves all responses: token replies fill token and expires_in, payment replies
        /// fill status, pay_no and reason, and refund replies fill refund_no and status.
        /// </summary>
        public class kd_ret_data
        {
            public string expires_in { get; set; }
            public string open_app_id { get; set; }
            public string token { get; set; }
            public string status { get; set; }
            public string pay_no { get; set; }
            public string reason { get; set; }
            public string refund_no { get; set; }
        }


        /// <summary>
        /// Shared by the pay request (auth_code, fee, out_trade_no), the pay query (out_trade_no
        /// only) and the refund query (refund_no only). fee is a non-nullable int, so it is written
        /// as 0 even in query bodies, and that 0 is part of the signed text.
        /// </summary>
        public class kd_biz_contentpay
        {
            public string auth_code { get; set; }
            public int fee { get; set; }
            public string out_trade_no { get; set; }
            public string pay_no { get; set; }

            public string password { get; set; }
            public string refund_no { get; set; }
        }

        /// <summary>
        /// Refund payload. refund_fee and refund_all are value types and are always serialized;
        /// unset strings are dropped.
        /// </summary>
        public class kd_biz_contentpay_refund
        {
            public string auth_code { get; set; }
            public string out_trade_no { get; set; }
            public string pay_no { get; set; }

            public string password { get; set; }
            public Int32 refund_fee { get; set; }
            public string refund_no { get; set; }
            public bool refund_all { get; set; }
        }

        #region 获取TOKEN
        /// <summary>
        /// 获取TOKEN
        /// </summary>
        /// <returns></returns>
        private bool GetToken(out string ErrMsg)
        {
            // GetToken signs only open_app_id and timestamp; the token, merchant id and device
            // number are not yet part of the request.
            ErrMsg = "";
            string url = _url + "/api/v2/open/token";

            kd_Root rq_root = new kd_Root();
            rq_root.open_app_id = this.open_app_id;
            rq_root.timestamp = ConvertDateTimeInt();
            rq_root.sign_type = "MD5";
            Dictionary<string, string> dic = new Dictionary<string, string>(); //参与加密
            dic.Add("open_app_id", rq_root.open_app_id);
            dic.Add("timestamp", rq_root.timestamp.ToString());
            rq_root.sign = GetSign(dic);

            string rs = SendDataByPost(url, ConvertJson(rq_root));
            // "AuthByOper" is the marker SendDataByPost returns after a slow failure. The cached
            // token is cleared so the next checksetting call asks for a new one.
            if (rs == "AuthByOper")
            {
                token = "";
                ErrMsg = "获取ToKen失败！";
                return false;
            }

            // If the reply is not the expected JSON, the deserializer throws and the exception
            // leaves GetToken.
            kd_Root_ret rs_root = JsonConvert.DeserializeObject<kd_Root_ret>(rs);
            kd_ret_detail rs_detail = JsonConvert.DeserializeObject<kd_ret_detail>(rs_root.result);
            if (rs_detail.code != "0")
            {
                ErrMsg = "获取ToKen失败：" + rs_detail.msg;
                return false;
            }

            // On success only the field is updated; checksetting writes it to the ini together
            // with today's date.
            token = rs_detail.data.token;
            return true;
        }
        #endregion

        #region 消费

        /// <summary>
        /// 销售交易
        /// </summary>
        /// <param name="auo_param">参数</param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // The parameter object is stored first because checksetting, the dialogs and the
            // receipt helpers all read and write it through the base field.
            UnionPayParm = auo_param;
            // Authorization gate: MobilePay must parse to 5 or more before any setting or network
            // work happens.
            if (Int32.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string errmsg;
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg;
                return -1;
            }

            // Modal dialog that collects the scanned customer code; a blank or whitespace-only
            // result is treated as a cancel.
            Km_UnionPaywayInfo fupw = new Km_UnionPaywayInfo("N");   //是否支付成功
            fupw.ShowDialog();

            string authCode = fupw.Returns.Trim();
            if (authCode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            // The merchant order number serves as out_trade_no and is the key used later if the
            // result has to be polled.
            string unionOrderNo = GetUnionOrderNo();

            // Operator defaults to "9001" when empty. The polling methods apply the same default
            // so their signed fields match, while the receipt still shows the raw OperNo.
            string operno = string.IsNullOrEmpty(UnionPayParm.OperNo) ? "9001" : UnionPayParm.OperNo;

            kd_Root rq_root = new kd_Root();
            kd_biz_contentpay rq_pay = new kd_biz_contentpay();
            rq_root.open_app_id = open_app_id;
            rq_root.open_mch_id = open_mch_id;
            rq_root.timestamp = ConvertDateTimeInt();
            rq_root.sign_type = "MD5";
            rq_root.token = token;
            rq_root.device_no = kd_deviceno;
            rq_root.@operator = operno;

            rq_pay.auth_code = authCode;
            // Converts the amount to cents with rounding rather than truncation: 12.34 becomes
            // 1234 even if the product comes out as 1233.9999. An exact half rounds to the even
            // neighbour.
            rq_pay.fee = Convert.ToInt32(UnionPayParm.SaleMoney * (double)100);
            rq_pay.out_trade_no = unionOrderNo;


            // The signed dictionary must hold the same values the envelope sends. biz_content is
            // signed as the exact JSON text, and sign_type is left out of the signature.
            Dictionary<string, string> dic = new Dictionary<string, string>(); //参与加密
            dic.Add("open_app_id", rq_root.open_app_id);
            dic.Add("open_mch_id", rq_root.open_mch_id);
            dic.Add("timestamp", rq_root.timestamp.ToString());
            dic.Add("token", rq_root.token);
            dic.Add("operator", rq_root.@operator);
            dic.Add("device_no", rq_root.device_no);
            dic.Add("biz_content", ConvertJson(rq_pay));
            rq_root.sign = GetSign(dic);

            // The payload is serialized again here. The text matches the signed copy because
            // rq_pay has not changed since.
            rq_root.biz_content = ConvertJson(rq_pay);

            string rs = SendDataByPost(_url + "/api/v2/cashier/pay", ConvertJson(rq_root));

            // A slow failure leaves the payment state unknown, so the order is polled instead of
            // being reported as failed.
            if (rs == "AuthByOper")
            {
                return payquery(unionOrderNo);
            }

            kd_Root_ret rs_root = JsonConvert.DeserializeObject<kd_Root_ret>(rs);
            kd_ret_detail rs_detail = JsonConvert.DeserializeObject<kd_ret_detail>(rs_root.result);
            if (rs_detail.code != "0")
            {
                UnionPayParm.msg = "支付失败:" + rs_detail.msg;
                Km_Log.WriteLog("UnionPay_Sale " + UnionPayParm.msg);
                return -1;
            }

            // Three outcomes: PAYED_SUCC succeeds at once, the four listed states fail at once,
            // and any other status, such as one still in progress, falls through to polling.
            if (rs_detail.data.status == "PAYED_SUCC") //支付成功
            {
                UnionPayParm.msg = "消费成功";
                Km_Log.WriteLog("UnionPay_sale 消费成功！");
                // The receipt carries the local time of confirmation, not a server time, and uses
                // the provider's pay_no as the order number.
                WritePrintFile(unionOrderNo, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "消费/SALE", rs_detail.data.pay_no);
                // PrintFile is set only when the file exists, so callers can tell whether a
                // receipt is available.
                if (System.IO.File.Exists(path))
                {
                    UnionPayParm.PrintFile = path;
                }
                UnionPayParm.CardNo = rs_detail.data.pay_no;
                return 1;
            }
            else if (rs_detail.data.status == "PAYED_REVERSAL" || rs_detail.data.status == "PAYED_FAIL" || rs_detail.data.status == "CANCEL"
                || rs_detail.data.status == "TIMEOUT") //支付失败
            {
                UnionPayParm.msg = "支付失败:" + rs_detail.data.status + " " + rs_detail.data.reason;
                Km_Log.WriteLog("UnionPay_Sale " + UnionPayParm.msg);
                return -1;
            }
            return payquery(unionOrderNo);
        }


        /// <summary>
        /// Polls the payment status up to 15 times, sleeping 2 seconds before each request. The
        /// 60-second check runs at the top of each pass, so it only cuts the loop short when
        /// requests are slow; with fast replies the loop ends after about 30 seconds. Exceptions,
        /// the slow-failure marker, non-zero codes and unlisted statuses all move on to the next
        /// pass. If no pass decides the result, the cashier confirms by hand through CheckOrder.
        /// </summary>
        private int payquery(string orderno)
        {
            DateTime start_sj = DateTime.Now;
            string operno = string.IsNullOrEmpty(UnionPayParm.OperNo) ? "9001" : UnionPayParm.OperNo;
            try
            {
                // The loading indicator is ended on every exit: each return, the slow-path break
                // (which ends it again after the loop) and the catch block, which then rethrows,
                // for example on unparsable JSON.
                Km_PayLoading.StartLoading();
                for (int i = 0; i < 15; i++)
                {
                    TimeSpan ts = DateTime.Now - start_sj;
                    if (ts.TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(2);
                    // The envelope is rebuilt on each pass because the timestamp, and therefore
                    // the signature, changes every time.
                    kd_Root rq_root = new kd_Root();
                    kd_biz_contentpay rq_pay = new kd_biz_contentpay();
                    rq_root.open_app_id = open_app_id;
                    rq_root.open_mch_id = open_mch_id;
                    rq_root.timestamp = ConvertDateTimeInt();
                    rq_root.sign_type = "MD5";
                    rq_root.token = token;
                    rq_root.device_no = kd_deviceno;

                    rq_root.@operator = operno;

                    // Only out_trade_no is set; the other strings stay null and are omitted, while
                    // fee is still sent as 0.
                    rq_pay.out_trade_no = orderno;


                    Dictionary<string, string> dic = new Dictionary<string, string>(); //参与加密
                    dic.Add("open_app_id", rq_root.open_app_id);
                    dic.Add("open_mch_id", rq_root.open_mch_id);
                    dic.Add("timestamp", rq_root.timestamp.ToString());
                    dic.Add("token", rq_root.token);
                    dic.Add("operator", rq_root.@operator);
                    dic.Add("device_no", rq_root.device_no);
                    dic.Add("biz_content", ConvertJson(rq_pay));
                    rq_root.sign = GetSign(dic);

                    rq_root.biz_content = ConvertJson(rq_pay);

                    string rs;
                    try
                    {
                        rs = SendDataByPost(_url + "/api/v2/cashier/query", ConvertJson(rq_root));
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if(rs== "AuthByOper")
                    {
                        continue;
                    }

                    kd_Root_ret rs_root = JsonConvert.DeserializeObject<kd_Root_ret>(rs);
                    kd_ret_detail rs_detail = JsonConvert.DeserializeObject<kd_ret_detail>(rs_root.result);
                    if (rs_detail.code != "0")
                    {
                        continue;
                    }

                    if (rs_detail.data.status == "PAYED_SUCC") //支付成功
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "消费成功";
                        Km_Log.WriteLog("payquery 消费成功！");
                        WritePrintFile(orderno, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "消费/SALE", rs_detail.data.pay_no);
                        if (System.IO.File.Exists(path))
                        {
                            UnionPayParm.PrintFile = path;
                        }
                        UnionPayParm.CardNo = rs_detail.data.pay_no;
                        return 1;
                    }
                    else if (rs_detail.data.status == "PAYED_REVERSAL" || rs_detail.data.status == "PAYED_FAIL" || rs_detail.data.status == "CANCEL"
                        || rs_detail.data.status == "TIMEOUT") //支付失败
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "支付失败:" + rs_detail.data.status + " " + rs_detail.data.reason;
                        Km_Log.WriteLog("payquery " + UnionPayParm.msg);
                        return -1;
                    }
                }
                Km_PayLoading.EndLoading();
                return CheckOrder(orderno, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                throw ex;
            }
        }

        #endregion

        #region 退货
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param">退货参数</param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Uses the same authorization gate and settings check as the sale.
            UnionPayParm = auo_param;
            if (Int32.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string errmsg;
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg;
                return -1;
            }

            // RetType is set before the form is built, because the form receives the parameter
            // object.
            UnionPayParm.RetType = "退货交易";
            // The form supplies the original transaction references. An empty Returns means the
            // cashier cancelled.
            Km_UnionRetMemoBankForm _forym = new Km_UnionRetMemoBankForm(UnionPayParm);//检查交易凭证
            _forym.ShowDialog();
            if (_forym.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            string authNo = _forym.OrgSerialNo;
            string authid = _forym.OrgAuthId;


            string unionOrderNo = GetUnionOrderNo();


            string operno = string.IsNullOrEmpty(UnionPayParm.OperNo) ? "9001" : UnionPayParm.OperNo;

            kd_Root rq_root = new kd_Root();
            kd_biz_contentpay_refund rq_pay = new kd_biz_contentpay_refund();
            rq_root.open_app_id = open_app_id;
            rq_root.open_mch_id = open_mch_id;
            rq_root.timestamp = ConvertDateTimeInt();
            rq_root.sign_type = "MD5";
            rq_root.token = token;
            rq_root.device_no = kd_deviceno;
            rq_root.@operator = operno;

            // The original serial number is sent as pay_no and the original authorization id as
            // password.
            rq_pay.pay_no = authNo;
            rq_pay.password = authid;
            // Partial refund for the current SaleMoney, in cents with the same rounding as the
            // sale; refund_all stays false.
            rq_pay.refund_fee = Convert.ToInt32(UnionPayParm.SaleMoney * (double)100);
            rq_pay.refund_all = false;


            Dictionary<string, string> dic = new Dictionary<string, string>(); //参与加密
            dic.Add("open_app_id", rq_root.open_app_id);
            dic.Add("open_mch_id", rq_root.open_mch_id);
            dic.Add("timestamp", rq_root.timestamp.ToString());
            dic.Add("token", rq_root.token);
            dic.Add("operator", rq_root.@operator);
            dic.Add("device_no", rq_root.device_no);
            dic.Add("biz_content", ConvertJson(rq_pay));
            rq_root.sign = GetSign(dic);

            rq_root.biz_content = ConvertJson(rq_pay);

            string rs = SendDataByPost(_url + "/api/v2/cashier/refund", ConvertJson(rq_root));

            // Unlike the sale, a slow failure here ends in failure without polling, because no
            // refund_no exists yet to poll by.
            if (rs == "AuthByOper")
            {
                UnionPayParm.msg = "退款失败：接口错误！请稍后重试！";
                return -1;
            }


            kd_Root_ret rs_root = JsonConvert.DeserializeObject<kd_Root_ret>(rs);
            kd_ret_detail rs_detail = JsonConvert.DeserializeObject<kd_ret_detail>(rs_root.result);
            // Success also requires a non-empty refund_no, since queryreturn polls by that value.
            if (rs_detail.code != "0" || string.IsNullOrEmpty(rs_detail.data.refund_no))
            {
                UnionPayParm.msg = "退款失败:" + rs_detail.msg;
                Km_Log.WriteLog("UnionPay_Return " + UnionPayParm.msg);
                return -1;
            }
            return queryreturn(rs_detail.data.refund_no);
        }
        /// <summary>
        /// Polls refund status with the same 15-pass, 2-second, 60-second loop as payquery. Only
        /// REFUND_SUCC ends the loop early; every other status, including failures, keeps polling
        /// until the passes run out and the cashier confirms by hand. The receipt's flow number is
        /// the refund_no, not a merchant order number.
        /// </summary>
        private int queryreturn(string orderno)
        {
            DateTime start_sj = DateTime.Now;
            string operno = string.IsNullOrEmpty(UnionPayParm.OperNo) ? "9001" : UnionPayParm.OperNo;
            try
            {
                Km_PayLoading.StartLoading();
                for (int i = 0; i < 15; i++)
                {
                    TimeSpan ts = DateTime.Now - start_sj;
                    if (ts.TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }
                    Km_PayLoading.Sleep(2);

                    kd_Root rq_root = new kd_Root();
                    kd_biz_contentpay rq_pay = new kd_biz_contentpay();
                    rq_root.open_app_id = open_app_id;
                    rq_root.open_mch_id = open_mch_id;
                    rq_root.timestamp = ConvertDateTimeInt();
                    rq_root.sign_type = "MD5";
                    rq_root.token = token;
                    rq_root.device_no = kd_deviceno;

                    rq_root.@operator = operno;

                    // Only refund_no is set in the shared payload; fee is again serialized as 0.
                    rq_pay.refund_no = orderno;


                    Dictionary<string, string> dic = new Dictionary<string, string>(); //参与加密
                    dic.Add("open_app_id", rq_root.open_app_id);
                    dic.Add("open_mch_id", rq_root.open_mch_id);
                    dic.Add("timestamp", rq_root.timestamp.ToString());
                    dic.Add("token", rq_root.token);
                    dic.Add("operator", rq_root.@operator);
                    dic.Add("device_no", rq_root.device_no);
                    dic.Add("biz_content", ConvertJson(rq_pay));
                    rq_root.sign = GetSign(dic);

                    rq_root.biz_content = ConvertJson(rq_pay);

                    string rs;
                    try
                    {
                        rs = SendDataByPost(_url + "/api/v2/cashier/query_refund", ConvertJson(rq_root));
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (rs == "AuthByOper")
                    {
                        continue;
                    }

                    kd_Root_ret rs_root = JsonConvert.DeserializeObject<kd_Root_ret>(rs);
                    kd_ret_detail rs_detail = JsonConvert.DeserializeObject<kd_ret_detail>(rs_root.result);
                    if (rs_detail.code != "0")
                    {
                        continue;
                    }

                    if (rs_detail.data.status == "REFUND_SUCC") //退款成功
                    {
                        Km_PayLoading.EndLoading();
                        UnionPayParm.msg = "退款成功";
                        Km_Log.WriteLog("queryreturn 退款成功！");
                        WritePrintFile(orderno, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "退货/RETURN", rs_detail.data.refund_no);
                        if (System.IO.File.Exists(path))
                        {
                            UnionPayParm.PrintFile = path;
                        }
                        UnionPayParm.CardNo = rs_detail.data.refund_no;
                        return 1;
                    }
                }
                Km_PayLoading.EndLoading();
                return CheckOrder(orderno, "退货/RETURN", "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception ex)
            {
                Km_PayLoading.EndLoading();
                throw ex;
            }
        }
        #endregion

        #region 设置检查

        /// <summary>
        /// 检查ini设置
        /// </summary>
        /// <param name="errmsg"></param>
        /// <returns></returns>
        private bool checksetting(out string errmsg)
        {
            // Each setting is loaded only when empty, so after the first successful call the ini
            // file is read only for the debug flag.
            errmsg = "";
            // 检查ini设置
            if (string.IsNullOrEmpty(open_app_id))
            {
                open_app_id = Ini.ReadString("UNIONPAY", "kd_appid", "");
            }
            if (string.IsNullOrEmpty(open_mch_id))
            {
                open_mch_id = Ini.ReadString("UNIONPAY", "kd_mchid", "");
            }
            if (string.IsNullOrEmpty(md5_secret))
            {
                md5_secret = Ini.ReadString("UNIONPAY", "kd_secret", "");
            }
            if (string.IsNullOrEmpty(kd_deviceno))
            {
                kd_deviceno = Ini.ReadString("UNIONPAY", "kd_deviceno", "");
            }
            if (string.IsNullOrEmpty(token))
            {
                // The cached token is reused only when kd_tokendate equals today's yyyyMMdd
                // string. After midnight the token stays empty and a new one is requested below.
                if (Ini.ReadString("UNIONPAY", "kd_tokendate", "") != DateTime.Now.ToString("yyyyMMdd"))
                {
                    token = "";
                }
                else
                {
                    token = Ini.ReadString("UNIONPAY", "kd_token", "");
                }
            }

            // If any of the four settings is missing, the settings dialog opens and all four are
            // read again from the ini after it closes. If any is still empty, the dialog's ReTurn
            // text becomes the error.
            if (string.IsNullOrEmpty(open_app_id) || string.IsNullOrEmpty(open_mch_id) || string.IsNullOrEmpty(md5_secret) || string.IsNullOrEmpty(kd_deviceno))
            {
                Km_UnionPayMsgInfo infom = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                infom.ShowDialog();

                open_app_id = Ini.ReadString("UNIONPAY", "kd_appid", "");
                open_mch_id = Ini.ReadString("UNIONPAY", "kd_mchid", "");
                md5_secret = Ini.ReadString("UNIONPAY", "kd_secret", "");
                kd_deviceno = Ini.ReadString("UNIONPAY", "kd_deviceno", "");

                if (string.IsNullOrEmpty(open_app_id) || string.IsNullOrEmpty(open_mch_id) || string.IsNullOrEmpty(md5_secret) || string.IsNullOrEmpty(kd_deviceno))
                {
                    errmsg = infom.ReTurn;
                    return false;
                }
            }
            // The host switch must come before GetToken so the token is issued by the same host
            // that later requests go to.
            if (Ini.ReadString("UNIONPAY", "kd_debug", "0") == "1")
            {
                _url = "https://op.test.kudianvip.com";
            }

            //token
            if (string.IsNullOrEmpty(token))
            {
                // On failure both token keys in the ini are cleared; on success the token is saved
                // with today's date for reuse by the daily check above.
                if (!GetToken(out errmsg))
                {
                    Ini.WriteString("UNIONPAY", "kd_token", "");
                    Ini.WriteString("UNIONPAY", "kd_tokendate", "");
                    return false;
                }
                Ini.WriteString("UNIONPAY", "kd_token", token);
                Ini.WriteString("UNIONPAY", "kd_tokendate", DateTime.Now.ToString("yyyyMMdd"));
            }

            return true;
        }


        /// <summary>
        /// 获取随机数
        /// </summary>
        /// <returns></returns>
        private string getrandom()
        {
            // Next(100, 999) returns 100 through 998, because the upper bound is exclusive.
            Random rd = new Random();
            return rd.Next(100, 999).ToString();
        }


        /// <summary>
        /// 通过POST方法发送信息
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public string SendDataByPost(string url, string postData)
        {
            // Logs the full request body, which includes the token and signature but not the MD5
            // secret.
            Km_Log.WriteLog(String.Format("请求地址：{0}\n请求json：{1}", url, postData));
            // The start time is taken before the try block so the catch can measure how long the
            // failed attempt ran.
            dt_request = DateTime.Now;

            try
            {
                string ContentType = "application/json";
                string Accept = "application/json";


                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.ContentType = ContentType;
                request.Accept = Accept;
                request.Method = "POST";
                // With KeepAlive off, each request opens and closes its own connection.
                request.KeepAlive = false;

                //创建请求流
                Stream requestStream = request.GetRequestStream();

                //将请求数据转成UTF-8编码
                byte[] bb = Encoding.UTF8.GetBytes(postData);
                //将请求数据写入请求流
                requestStream.Write(bb, 0, bb.Length);
                //关闭请求流
                requestStream.Close();

                //定义响应
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                // The response is read as UTF-8. A non-success HTTP status makes GetResponse
                // throw, so that case ends up in the catch block.
                string returnMsg = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

                Km_Log.WriteLog("返回报文：" + returnMsg);
                return returnMsg;
            }
            catch (Exception ex)
            {
                // Failures that take more than 3 seconds, such as a timeout, return the
                // "AuthByOper" marker instead of throwing; faster failures are rethrown. Callers
                // treat the marker differently: the sale polls, the refund fails, and the polling
                // loops move on to the next pass.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("内部超时定义：" + ex.Message);
                    return "AuthByOper";
                }
                else
                {
                    throw ex;
                }
            }
        }


        /// <summary>
        /// 计算加密字符串
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private string GetSign(IDictionary parameter)
        {
            // Builds the request signature: keys sorted ordinally by ArrayList.Sort, pairs with a
            // null or empty value and any "sign" key skipped, each pair written as "k=v&", then
            // "app_secret=<secret>" appended last, and the MD5 of the UTF-8 string lowercased.
            // Example: {timestamp=100, open_app_id=A} gives
            // "open_app_id=A&timestamp=100&app_secret=<secret>".
            StringBuilder sb = new StringBuilder();
            // The keys are copied into an ArrayList so they can be sorted before the pairs are
            // joined.
            ArrayList akeys = new ArrayList(parameter.Keys);

            akeys.Sort();

            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                // Empty values are skipped, so an empty token or device_no stays in the envelope
                // but is left out of the signature.
                if (v != null && "".CompareTo(v) != 0
                    && "sign".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            // The logged copy replaces the secret with asterisks, while the real string appends
            // md5_secret.
            string logStr = sb.ToString() + "app_secret=***";
            sb.Append("app_secret=" + md5_secret);
            string signStr = sb.ToString();

            Km_Log.WriteLog("待签名字符串" + logStr);

            string sign = MD5Util.GetMD5(signStr, "utf-8").ToLower();

            Km_Log.WriteLog("签名后" + sign);
            return sign;
        }

        /// <summary>
        /// 人工确认交易结果
        /// </summary>
        /// <param name="order_no"></param>
        /// <param name="trade_type"></param>
        /// <param name="ErrMsg"></param>
        /// <returns></returns>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            // The cashier decides the result in a modal form. On confirmation the receipt uses the
            // form's order number, and CardNo is prefixed with the manual-confirmation marker;
            // otherwise the method returns -1 with a failure message.
            FrmEndOrderByCasher f1 = new FrmEndOrderByCasher(ErrMsg);
            f1.ShowDialog();
            if (f1.Union_Result)
            {
                UnionPayParm.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                WritePrintFile(order_no, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), trade_type, f1.Union_OrderNo);
                if (System.IO.File.Exists(path))
                {
                    UnionPayParm.PrintFile = path;
                }
                UnionPayParm.CardNo = "人工确认" + (string.IsNullOrEmpty(f1.Union_OrderNo) ? "" : f1.Union_OrderNo);
                return 1;
            }
            else
            {
                UnionPayParm.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        #endregion

        #region 生成签购单数据到文件
        /// <summary>
        /// Builds a fixed-layout receipt with CRLF line endings and encodes it with
        /// Encoding.Default, the system code page. FileMode.Create truncates the file, so it holds
        /// only the latest receipt. The order-number line is left out only when OrderNo is an empty
        /// string.
        /// </summary>
        public void WritePrintFile(string flowno, string operno, string datetime, string money, string trade_type, string OrderNo)
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if (OrderNo != "")
            {
                sb.Append("银联交易订单号：" + OrderNo + "\r\n");
            }

            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");
            byte[] bb = Encoding.Default.GetBytes(sb.ToString());
            FileStream fp = new FileStream(path, FileMode.Create, FileAccess.Write);
            fp.Write(bb, 0, bb.Length);
            fp.Close();
        }

        #endregion

        #region 时间戳Timestamp
        /// <summary>
        /// 获取时间戳Timestamp 
        /// </summary>
        /// <returns></returns>
        private int ConvertDateTimeInt()
        {
            // ToLocalTime treats the Unspecified epoch as UTC and shifts it to local time, so
            // subtracting it from local now gives Unix seconds. In a UTC+8 zone both sides are
            // eight hours ahead, and the offset cancels.
            DateTime Jan1st1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (int)(DateTime.Now - Jan1st1970).TotalSeconds;
        }
        #endregion

        private string ConvertJson(object obj)
        {

            // Ignoring nulls keeps the unused string fields of the shared payload classes out of
            // both the sent JSON and the signed biz_content, while ints and bools are still
            // written.
            var setting = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,    //忽略空值处理（即：存在空值的字段直接忽略）
            };
            return JsonConvert.SerializeObject(obj, Formatting.None, setting);
        }
    }
}

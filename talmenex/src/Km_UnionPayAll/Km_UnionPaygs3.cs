/*
 * Runs scanned-code sales and refunds against a payment gateway's open API, and signs each request
 * with an RSA key read from kmjxc.ini. UnionPay_Sale and UnionPay_Return first check the MobilePay
 * level, then hand off to SalePay or ReturnPay. Those read the settings, resolve the endpoint URL
 * and its signing path, prompt for missing settings and for the customer's code, and send a signed
 * query string. Every request sorts its public parameters with ACSIISort, signs "/api" + path +
 * "?" + that sorted string in CreateSign, and parses the nested response_biz_content JSON. A
 * pending sale is polled through SearchPayState, and successes write a receipt through
 * WritePrintFile. The methods share mutable URL, key and path fields, so each one resets them
 * before use.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Fills the Km_UnionPayClass contract for one gateway: each public entry returns 1 on success
    /// or -1 on failure, and leaves the text for the user in the parameter object's msg.
    /// </summary>
    public class Km_UnionPaygs3 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the call in progress. Every method reassigns it on entry and writes
        /// msg and PrintFile back into it, so the caller reads results from the same object it
        /// passed in.
        /// </summary>
        Km_UnionPayParm _auo_param;

        /// <summary>
        /// Handed to the settings dialog so that it edits the same file that Ini reads.
        /// </summary>
        public string IniFileStr = (Environment.CurrentDirectory + "\\kmjxc.ini");


        /// <summary>
        /// Every setting comes from the UNIONPAY section of this file in the current working
        /// directory, so starting the program from another directory means another configuration.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");


        /// <summary>
        /// Endpoint of the current request. Each operation resets it to a bare URL and then appends
        /// "?" and the signed parameters, so it must be reassigned before every append or it would
        /// carry two query strings.
        /// </summary>
        private string postUrl = "";
        /// <summary>
        /// Value of the "ver" key, read only in the branches that choose default URLs.
        /// </summary>
        string ver = "";
        /// <summary>
        /// RSA private key text as stored in the ini file; CreateSign converts it to XML form
        /// before signing.
        /// </summary>
        private string privatekey = "";
        /// <summary>
        /// Part of the endpoint URL after its last "api". CreateSign rebuilds "/api" + keystr into
        /// the signed string, so it has to match the URL that is actually posted.
        /// </summary>
        private string keystr = "";
        /// <summary>
        /// This and the next three fields are reloaded from the ini on every operation, and each of
        /// them must be non-empty or the settings dialog opens.
        /// </summary>
        private string pay_url = "";
        private string paysearch_url = "";
        private string refund_url = "";
        private string refundsearch_url = "";

        public static string UnionType = "GS3:工行API开放平台5*Km_UnionPaygs3";
        public Km_UnionPaygs3()
        {
            // Labels and ini keys line up by index: label i describes key i, seven pairs in all.
            // The settings dialog uses both arrays to edit the file.
            str_name = new string[1 + 6] { "app_id", "商户号", "私钥", "被扫支付URL", "支付状态查询URL", "退货URL", "退货状态查询URL" };
            str_ini = new string[1 + 6] { "app_id", "mer_id", "privatekey", "pay_url", "paysearch_url", "refund_url", "refundsearch_url" };
        }


        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // int.Parse runs before the try block, so a MobilePay that is not an integer throws to
            // the caller instead of becoming -1. Values below 5 stop here with a message.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;

            }
            try
            {
                // SalePay returns 1 or -1 on every shown path, and any value other than 1 is
                // treated as failure here.
                string ret = SalePay(_auo_param) == 1 ? "1" : "-1";


                if (ret == "1")
                {
                    return 1;
                }
                return -1;
            }
            catch (Exception e)
            {
                // Exceptions that escape SalePay become -1, with the exception text shown to the
                // user behind a prefix.
                string error = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(error);
                _auo_param.msg = "提示:" + error;
                return -1;
            }

        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            // Same level gate as the sale entry; refunds need MobilePay of at least 5 too.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;

            }
            try
            {
                // ReturnPay's result is folded to 1 or -1 the same way as the sale result.
                string ret = ReturnPay(_auo_param) == 1 ? "1" : "-1";


                if (ret == "1")
                {
                    return 1;
                }
                return -1;

            }
            catch (Exception e)
            {
                string error = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(error);
                _auo_param.msg = "提示:" + error;
                return -1;
            }


        }

        /// <summary>
        /// Sale flow: read settings, build the order number, resolve the endpoint, make sure all
        /// settings exist, take the customer's code, sign and send. After that, pay_status decides
        /// between success, failure and polling.
        /// </summary>
        public int SalePay(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            //商户号,此处填工行分配的商户号
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            //客户端应用ID
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");

            // Order number is CashNo + OperNo (both trimmed) + a 14-digit timestamp + FlowNo
            // padded or cut to its last 6 characters. FlowNo "42" gives "00000042", which ends in
            // "000042"; FlowNo "1234567" gives "0000001234567", which ends in "234567".
            string out_trade_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss")
       + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // msg_id reuses the order number, and that same value goes to SearchPayState, so every
            // poll asks about this order.
            string msg_id = out_trade_no;


            // Settings are reread on each call, so changes saved by the settings dialog during an
            // earlier call take effect.
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            pay_url = Ini.ReadString("UNIONPAY", "pay_url", "");

            paysearch_url = Ini.ReadString("UNIONPAY", "paysearch_url", "");
            refund_url = Ini.ReadString("UNIONPAY", "refund_url", "");
            refundsearch_url = Ini.ReadString("UNIONPAY", "refundsearch_url", "");

         

            // An explicit URL containing "api" supplies keystr. For
            // ".../api/mybank/pay/qrcode/scanned/pay/V1", LastIndexOf("api") + 3 points just past
            // "api", so keystr becomes "/mybank/pay/qrcode/scanned/pay/V1". The match is
            // case-sensitive and uses the last occurrence.
            if (!string.IsNullOrWhiteSpace(pay_url)&&pay_url.Contains("api"))
            {
                keystr = pay_url.Substring(pay_url.LastIndexOf("api") + 3, (pay_url.Length -pay_url.LastIndexOf("api")-3));
                postUrl = pay_url;
            }
            else
            {   
                 // A blank pay_url, or one without "api", falls back to the built-in V1 endpoint
                 // and its matching path.
                 postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/pay/V1";
                keystr = "/mybank/pay/qrcode/scanned/pay/V1";

                ver = Ini.ReadString("UNIONPAY", "ver", "V1");
                if (ver == "V2")
                {
                    postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/pay/V2";
                    keystr = "/mybank/pay/qrcode/scanned/pay/V2";
                 }

                // "version" is checked after "ver", so version=V2 overrides whichever path ver
                // chose, even when ver is also V2.
                if (Ini.ReadString("UNIONPAY", "version", "V1") == "V2")
                {
                    keystr = "/qrcode/V2/pay";
                    postUrl = "https://gw.open.icbc.com.cn/api/qrcode/V2/pay";

                }

                // The chosen default is saved as pay_url. Later calls then take the first branch,
                // and ver/version stop mattering until pay_url is cleared.
                Ini.IniWriteValue("UNIONPAY", "pay_url", postUrl);
                pay_url = Ini.ReadString("UNIONPAY", "pay_url", "");

            }     
            
            
                 

            // Taken once so that the signed string and the sent query carry the same timestamp.
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


            // Only pay_url gets a default in this method, so a first run with the other URLs still
            // blank opens the dialog. A non-empty ReTurn from the dialog aborts with that text.
            if (privatekey == "" || app_id == "" || pay_url == "" || mer_id == "" || paysearch_url == "" || refund_url == "" || refundsearch_url == "")
            {
                Km_UnionPayMsgInfo Km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                Km_UnionPayMsgInfo.ShowDialog();
                if (Km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = Km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
                        //调用微信支付宝 扫描条码 获取微信 支付宝的支付条码
            Km_UnionPaywayInfo Km_UnionPaywayInfo = new Km_UnionPaywayInfo( "W");
            // Dialog opened with "W"; its Returns holds the code taken from the customer, and an
            // empty result means the operator cancelled.
            Km_UnionPaywayInfo.ShowDialog();
            string buyer_id = Km_UnionPaywayInfo.Returns;
            if (buyer_id == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            
            // Business fields are serialized to JSON and carried as one parameter, biz_content.
            var bizParam = new Dictionary<string, object>();
            bizParam.Add("mer_id", mer_id);
            bizParam.Add("qr_code", buyer_id.Trim());
            bizParam.Add("out_trade_no", out_trade_no);

            // trade_date comes from Today and trade_time from Now, which are two separate clock
            // reads.
            bizParam.Add("trade_date", System.DateTime.Today.ToString("yyyyMMdd"));//yyyyMMdd
            bizParam.Add("trade_time", System.DateTime.Now.ToString("HHmmss"));
        
             // The amount is sent in fen, that is, yuan times 100. For example, 12.5 yuan is sent
             // as "1250". The product is rounded to a whole number of fen before it is sent.
             bizParam.Add("order_amt", Convert.ToInt64(Math.Round(_auo_param.SaleMoney * 100)).ToString());
             // attach joins CashNo and OperNo with a dash character.
             bizParam.Add("attach", _auo_param.CashNo + "—" + _auo_param.OperNo);

            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            // This exact JSON text is both signed (through the sorted string) and sent, so it must
            // not change between the two.
            string biz_content = Serializer.Serialize(bizParam).ToString();
            Km_Log.WriteLog("消费 业务数据json串：" + biz_content);
            //请求公共参数
            var param = new Dictionary<string, object>();
            param.Add("app_id",  app_id);
            param.Add("msg_id", msg_id);
            param.Add("format","json");
            param.Add("charset",  "UTF-8");
            param.Add("sign_type",  "RSA2");
            param.Add("timestamp", timestamp);
            param.Add("biz_content", biz_content);


            // The seven public parameters sort to: app_id, biz_content, charset, format, msg_id,
            // sign_type, timestamp.
            var strsign = ACSIISort(param);           
            Km_Log.WriteLog("消费 排序后的字符串：" + strsign);
            //请求
                   
            var sign = CreateSign(privatekey, keystr, strsign);
            Km_Log.WriteLog("消费 得到签名数据：" + sign);
         
          // Parameters are sent in a fixed order with sign inserted. sign is already URL-encoded
          // by CreateSign, and the other values are concatenated as they are.
          string parameter = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=UTF-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            postUrl = postUrl + "?" + parameter;
             Km_Log.WriteLog("消费 请求地址：" + postUrl);

            try
            {
                RequestHelper Km_Http = new RequestHelper();
                // Passes an empty string as the second argument; every parameter travels in
                // postUrl's query string.
                string respHtml = Km_Http.SendDataByPost(postUrl, "", "application/x-www-form-urlencoded",  "application/json");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + respHtml);
                // 将Josn字符串转换成Josn对象
                respHtml = (JsonConvert.DeserializeObject<JObject>(respHtml)["response_biz_content"]).ToString();
                // response_biz_content is itself JSON text and is parsed a second time. A missing
                // key gives null, and calling ToString on it throws, which the catch below turns
                // into -1.
                JObject n = JsonConvert.DeserializeObject<JObject>(respHtml);
                string return_code = (n["return_code"]).ToString();
                string return_msg = (n["return_msg"]).ToString();
                // return_code "0" only means the request was accepted; pay_status then decides the
                // outcome.
                if (return_code.Trim() == "0")
                {
                    string pay_status = (n["pay_status"]).ToString();
                    string order_id = (n["order_id"]).ToString();
                    Km_Log.WriteLog("系统订单号:" + order_id + "  消费返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                    // "1" is a completed payment: write the receipt and return success without
                    // polling.
                    if (pay_status.Trim() == "1")
                    {
                        _auo_param.msg = " 消费成功！";

                        // Receipt file name in the working directory, shared by every receipt
                        // written here.
                        string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        // Same six-character pad as in the order number, so the receipt shows the
                        // flow number used in the order.
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                            _auo_param.SaleMoney.ToString(), "消费 / SALE", order_id);
                        // PrintFile is set only when the file exists, so the caller sees no
                        // receipt if writing it left nothing behind.
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;

                        }
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // "0" means the payment is still in progress; Time counts query attempts,
                        // starting at 1.
                        int Time = 1;
                        Km_PayLoading.StartLoading();
                        try
                        {

                            // Loops while Time < 13, so at most 12 queries. Each waits through
                            // Km_PayLoading.Sleep(2) first. A reply of 0 moves to the next
                            // attempt, and 1 or -1 ends polling at once.
                            for (; Time < 13;)
                            {
                                Km_PayLoading.Sleep(2);
                                // The attempt number is passed as text only for the log lines and
                                // messages inside SearchPayState.
                                int search = SearchPayState(Time.ToString(), _auo_param, out_trade_no);
                                if (search == 1)
                                {
                                    Km_PayLoading.EndLoading();
                                    //消费完成
                                    return 1;
                                }
                                else if (search == -1)
                                {
                                    Km_PayLoading.EndLoading();
                                    return -1;
                                }
                                else
                                {
                                    Time = Time + 1;
                                }

                            }

                            // Reached after 12 replies that were all still pending; the order is
                            // reported as failed.
                            Km_PayLoading.EndLoading();
                            _auo_param.msg = "消费失败：消费超时60S，消费失败！";
                            return -1;

                        }
                        catch (Exception e)
                        {
                            // EndLoading runs on every exit path, including exceptions, so the
                            // loading indicator never stays open.
                            Km_PayLoading.EndLoading();
                            //消费失败
                            _auo_param.msg = "消费失败！" + e.Message;
                            return -1;
                        }
                       
                    }
                    else
                    {
                        // Any other pay_status is reported with the codes returned by the gateway.
                        _auo_param.msg = "消费失败！返回码:" + return_code + ";返回码说明:" + return_msg+ ";交易状态："+ pay_status + "(1:下单失败,2：支付失败)";
                        Km_Log.WriteLog("消费失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)");
                        return -1;
                    }
                
                }
                else
                {
                    // A non-zero return_code means the gateway rejected the request itself, so
                    // pay_status is not read.
                    _auo_param.msg = "消费失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("消费失败！返回码:" + return_code + ";返回码说明:" + return_msg);
                    return -1;
                }

            }
            catch (Exception e)
            {
                // Covers failures in the HTTP call and in parsing the response.
                string error = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(error);
                _auo_param.msg = "提示:" + error;
                return -1;
            }



        }


        /// <summary>
        /// Queries one pending sale and returns 1 if paid, 0 if still pending, or -1 on failure or
        /// exception. It resolves its endpoint from paysearch_url the same way SalePay does from
        /// pay_url.
        /// </summary>
        private int SearchPayState(String i, Km_UnionPayParm auo_param, string out_trade_no)
        {
            _auo_param = auo_param;
            //商户号,此处填工行分配的商户号
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            //客户端应用ID
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");

            // The order number doubles as msg_id, so every poll of one order sends the same
            // msg_id.
            string msg_id = out_trade_no;

            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            pay_url = Ini.ReadString("UNIONPAY", "pay_url", "");

            paysearch_url = Ini.ReadString("UNIONPAY", "paysearch_url", "");
            refund_url = Ini.ReadString("UNIONPAY", "refund_url", "");
            refundsearch_url = Ini.ReadString("UNIONPAY", "refundsearch_url", "");

            // Same "api" split as for the sale URL, applied to the status URL.
            if (!string.IsNullOrWhiteSpace(paysearch_url) && paysearch_url.Contains("api"))
            {
                keystr = paysearch_url.Substring(paysearch_url.LastIndexOf("api") + 3, (paysearch_url.Length - paysearch_url.LastIndexOf("api") - 3));
                postUrl = paysearch_url;
            }
            else
            {

                postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/paystatus/V1";
                keystr = "/mybank/pay/qrcode/scanned/paystatus/V1";

                ver = Ini.ReadString("UNIONPAY", "ver", "V1");
                if (ver == "V2")
                {
                    postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/paystatus/V2";
                    keystr = "/mybank/pay/qrcode/scanned/paystatus/V2";
                }

                // version=V2 overrides ver, as in SalePay, and switches to the query path.
                if (Ini.ReadString("UNIONPAY", "version", "V1") == "V2")
                {
                    keystr = "/qrcode/V2/query";
                    postUrl = "https://gw.open.icbc.com.cn/api/qrcode/V2/query";

                }

                // Saving the default means later polls skip this branch.
                Ini.IniWriteValue("UNIONPAY", "paysearch_url", postUrl);
                paysearch_url = Ini.ReadString("UNIONPAY", "paysearch_url", "");

            }

                     


        string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

              // The status query carries only mer_id and out_trade_no.
              var bizParam = new Dictionary<string, object>();
            bizParam.Add("mer_id", mer_id);
            bizParam.Add("out_trade_no", out_trade_no);
            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            string biz_content = Serializer.Serialize(bizParam).ToString();
            Km_Log.WriteLog("第" + i + "次支付查询 业务数据json串：" + biz_content);
            //请求公共参数
            var param = new Dictionary<string, object>();
            param.Add("app_id", app_id);
            param.Add("msg_id", msg_id);
            param.Add("format", "json");
            param.Add("charset", "UTF-8");
            param.Add("sign_type", "RSA2");
            param.Add("timestamp", timestamp);
            param.Add("biz_content", biz_content);

            var strsign = ACSIISort(param);   
            Km_Log.WriteLog("第" + i + "次支付查询 排序后的字符串：" + strsign);
            //请求
            var sign = CreateSign(privatekey, keystr, strsign);
            Km_Log.WriteLog("第" + i + "次支付查询 得到签名数据：" + sign);

            string parameter = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=UTF-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;

            postUrl = postUrl + "?" + parameter;
            Km_Log.WriteLog("第" + i + "次支付查询 请求地址：" + postUrl);

            try
            {
                RequestHelper Km_Http = new RequestHelper();
                string respHtml = Km_Http.SendDataByPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");



                Km_Log.WriteLog("第" + i + "次支付查询 银行返回=====>：" + respHtml);
                // 将Josn字符串转换成Josn对象
                respHtml = (JsonConvert.DeserializeObject<JObject>(respHtml)["response_biz_content"]).ToString();

            

                // Second parse of the nested response_biz_content, as in SalePay.
                JObject n = JsonConvert.DeserializeObject<JObject>(respHtml);
                string return_code = (n["return_code"]).ToString();
                string return_msg = (n["return_msg"]).ToString();
                if (return_code.Trim() == "0")
                {
                    string pay_status = (n["pay_status"]).ToString();
                    string order_id = (n["order_id"]).ToString();
                    Km_Log.WriteLog("第" + i + "次支付查询   系统订单号:" + order_id + "  返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                    // A paid order writes its own receipt here, so SalePay returns at once on 1
                    // with nothing left to do.
                    if (pay_status.Trim() == "1")
                    {
                        _auo_param.msg = " 消费成功！";

                        string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                            _auo_param.SaleMoney.ToString(), "消费 / SALE", order_id);
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;

                        }
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // 0 tells SalePay to keep polling; msg is left untouched.
                        return 0;
                    }
                    else
                    {
                        // Any other status ends polling with -1 and a message that names the
                        // attempt.
                        _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)";
                        Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)");
                        return -1;
                    }

                }
                else
                {
                    _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg);
                    return -1;
                }

            }
            catch (Exception e)
            {
                // An exception also returns -1, which stops SalePay's loop right away instead of
                // retrying.
                string error = "第" + i + "次支付查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(error);
                _auo_param.msg = "提示:" + error;
                return -1;
            }


        }

        /// <summary>
        /// Refund flow: same settings and endpoint handling as SalePay but on refund_url. It takes
        /// the order reference from a dialog and sends a signed reject request, with no status
        /// polling.
        /// </summary>
        public int ReturnPay(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            //商户号,此处填工行分配的商户号
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            //客户端应用ID
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");


            // The refund number is built the same way as a sale's order number and used as both
            // reject_no and msg_id.
            string out_trade_no = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss")
       + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string msg_id = out_trade_no;


            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            pay_url = Ini.ReadString("UNIONPAY", "pay_url", "");

            paysearch_url = Ini.ReadString("UNIONPAY", "paysearch_url", "");
            refund_url = Ini.ReadString("UNIONPAY", "refund_url", "");
            refundsearch_url = Ini.ReadString("UNIONPAY", "refundsearch_url", "");


            // Same "api" split, applied to the refund URL.
            if (!string.IsNullOrWhiteSpace(refund_url)&&refund_url.Contains("api"))
            {
                keystr = refund_url.Substring(refund_url.LastIndexOf("api") + 3, (refund_url.Length - refund_url.LastIndexOf("api") - 3));
                postUrl = refund_url;
            }
            else
            {
                postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/return/V1";
                keystr = "/mybank/pay/qrcode/scanned/return/V1";
                ver = Ini.ReadString("UNIONPAY", "ver", "V1");
                if (ver == "V2")
                {

                    postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/return/V2";
                    keystr = "/mybank/pay/qrcode/scanned/return/V2";
                }

                // version=V2 overrides ver and selects the reject path.
                if (Ini.ReadString("UNIONPAY", "version", "V1") == "V2")
                {
                    keystr = "/qrcode/V2/reject";
                    postUrl = "https://gw.open.icbc.com.cn/api/qrcode/V2/reject";

                }

                // Saved so later refunds take the first branch.
                Ini.IniWriteValue("UNIONPAY", "refund_url", postUrl);
                refund_url = Ini.ReadString("UNIONPAY", "refund_url", "");

            }

                      

            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");



            // Same completeness check as the sale, now with refund_url filled in by default.
            if (privatekey == "" || app_id == "" || pay_url == "" || mer_id == "" || paysearch_url == "" || refund_url == "" || refundsearch_url == "")
            {
                Km_UnionPayMsgInfo Km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                Km_UnionPayMsgInfo.ShowDialog();
                if (Km_UnionPayMsgInfo.ReTurn != "")
                {
                    _auo_param.msg = Km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }


            // Dialog opened with "M"; whatever it returns is sent as order_id, so it must be the
            // gateway's reference for the original sale.
            Km_UnionPaywayInfo Km_UnionPaywayInfo = new Km_UnionPaywayInfo("M");
            Km_UnionPaywayInfo.ShowDialog();
            string buyer_id = Km_UnionPaywayInfo.Returns;
            if (buyer_id == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }



            var bizParam = new Dictionary<string, object>();
            bizParam.Add("mer_id", mer_id);
            bizParam.Add("order_id", buyer_id);
            bizParam.Add("reject_no", out_trade_no);

            // Refund amount is converted to fen the same way as the sale amount.
            bizParam.Add("reject_amt", Convert.ToInt64(Math.Round(_auo_param.SaleMoney * 100)).ToString());

            // OperNo is sent untrimmed here, while the refund number uses its trimmed form.
            bizParam.Add("oper_id", _auo_param.OperNo);


            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            string biz_content = Serializer.Serialize(bizParam).ToString();
            Km_Log.WriteLog("退货 业务数据json串：" + biz_content);
            //请求公共参数
            var param = new Dictionary<string, object>();
            param.Add("app_id",  app_id);
            param.Add("msg_id",  msg_id);
            param.Add("format", "json");
            param.Add("charset", "UTF-8");
            param.Add("sign_type",  "RSA2");
            param.Add("timestamp",  timestamp);
            param.Add("biz_content",  biz_content);

            var strsign = ACSIISort(param);
            Km_Log.WriteLog("退货 排序后的字符串：" + strsign);
            //请求
       

            var sign = CreateSign(privatekey,keystr, strsign);
            Km_Log.WriteLog("退货 得到签名数据：" + sign);

            string parameter = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=UTF-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            postUrl = postUrl + "?" + parameter;
            Km_Log.WriteLog("退货 请求地址：" + postUrl);

            try
            {
                RequestHelper Km_Http = new RequestHelper();
                string respHtml = Km_Http.SendDataByPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("退货 银行返回=====>：" + respHtml);
                // 将Josn字符串转换成Josn对象
                respHtml = (JsonConvert.DeserializeObject<JObject>(respHtml)["response_biz_content"]).ToString();
                JObject n = JsonConvert.DeserializeObject<JObject>(respHtml);
                string return_code = (n["return_code"]).ToString();
                string return_msg = (n["return_msg"]).ToString();
                // Logged before the decision, so every reply is recorded.
                Km_Log.WriteLog("退货返回码：" + return_code + ";返回码说明:" + return_msg);
                // For a refund, return_code "0" alone counts as success; no status field is
                // checked.
                if (return_code.Trim() == "0")
                {
                    _auo_param.msg = " 退货成功！";

                    string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // An empty order_id makes WritePrintFile leave out the order-number line on
                    // the refund receipt.
                    WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                        _auo_param.SaleMoney.ToString(), "退货 / RETURN", "");
                    if (System.IO.File.Exists(path))
                    {
                        _auo_param.PrintFile = path;

                    }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog("退货失败！返回码:" + return_code + ";返回码说明:" + return_msg);
                    return -1;
                }

            }
            catch (Exception e)
            {
                string error = "退货 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(error);
                _auo_param.msg = "提示:" + error;
                return -1;
            }



        }




        /// <summary>
        /// Queries refund status and returns 1, 0 or -1 like SearchPayState. It uses
        /// refundsearch_url and takes the refund reference as order_id.
        /// </summary>
        private int SearchReturnState(String i, Km_UnionPayParm auo_param, string order_id)
        {
            _auo_param = auo_param;
            //商户号,此处填工行分配的商户号
            string mer_id = Ini.ReadString("UNIONPAY", "mer_id", "");
            //客户端应用ID
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");

            // The same value serves as msg_id and as out_trade_no in the business fields.
            string msg_id = order_id;

            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            pay_url = Ini.ReadString("UNIONPAY", "pay_url", "");

            paysearch_url = Ini.ReadString("UNIONPAY", "paysearch_url", "");
            refund_url = Ini.ReadString("UNIONPAY", "refund_url", "");
            refundsearch_url = Ini.ReadString("UNIONPAY", "refundsearch_url", "");

            // Same "api" split, applied to the refund-status URL.
            if (!string.IsNullOrWhiteSpace(refundsearch_url) && refundsearch_url.Contains("api"))
            {
                keystr = refundsearch_url.Substring(refundsearch_url.LastIndexOf("api") + 3, (refundsearch_url.Length - refundsearch_url.LastIndexOf("api") - 3));
                postUrl = refundsearch_url;
            }
            else
            {

                postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/returnstatus/V1";
                keystr = "/mybank/pay/qrcode/scanned/returnstatus/V1";

                ver = Ini.ReadString("UNIONPAY", "ver", "V1");
                if (ver == "V2")
                {
                    postUrl = "https://gw.open.icbc.com.cn/api/mybank/pay/qrcode/scanned/returnstatus/V2";
                    keystr = "/mybank/pay/qrcode/scanned/returnstatus/V2";
                }

                // version=V2 picks the V3 reject-query path.
                if (Ini.ReadString("UNIONPAY", "version", "V1") == "V2")
                {
                    keystr = "/qrcode/reject/query/V3";
                    postUrl = "https://gw.open.icbc.com.cn/api/qrcode/reject/query/V3";

                }

                Ini.IniWriteValue("UNIONPAY", "refundsearch_url", postUrl);
                refundsearch_url = Ini.ReadString("UNIONPAY", "refundsearch_url", "");

            }


                        string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            var bizParam = new Dictionary<string, object>();
            bizParam.Add("mer_id", mer_id);
            bizParam.Add("out_trade_no", order_id);
            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            string biz_content = Serializer.Serialize(bizParam).ToString();
            Km_Log.WriteLog("第" + i + "次支付查询 业务数据json串：" + biz_content);
            //请求公共参数
            var param = new Dictionary<string, object>();
            param.Add("app_id", app_id);
            param.Add("msg_id", msg_id);
            param.Add("format", "json");
            // Lower-case "utf-8" is used both in the signed dictionary and in the sent string, so
            // the two agree.
            param.Add("charset", "utf-8");
            param.Add("sign_type", "RSA2");
            param.Add("timestamp", timestamp);
            param.Add("biz_content", biz_content);


            var strsign = ACSIISort(param);
            Km_Log.WriteLog("第" + i + "次支付查询 排序后的字符串：" + strsign);
            //请求
            var sign = CreateSign(privatekey, keystr, strsign);
            Km_Log.WriteLog("第" + i + "次支付查询 得到签名数据：" + sign);

            string parameter = "app_id=" + app_id + "&msg_id=" + msg_id + "&format=json&charset=utf-8&sign_type=RSA2&sign=" + sign + "&timestamp=" + timestamp + "&biz_content=" + biz_content;
            postUrl = postUrl + "?" + parameter;
            Km_Log.WriteLog("第" + i + "次支付查询 请求地址：" + postUrl);
            try
            {
                RequestHelper Km_Http = new RequestHelper();
                string respHtml = Km_Http.SendDataByPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");


                Km_Log.WriteLog("第" + i + "次支付查询 银行返回=====>：" + respHtml);
                // 将Josn字符串转换成Josn对象
                respHtml = (JsonConvert.DeserializeObject<JObject>(respHtml)["response_biz_content"]).ToString();
                JObject n = JsonConvert.DeserializeObject<JObject>(respHtml);
                string return_code = (n["return_code"]).ToString();
                string return_msg = (n["return_msg"]).ToString();
                if (return_code.Trim() == "0")
                {
                    string pay_status = (n["pay_status"]).ToString();
                   
                    Km_Log.WriteLog("第" + i + "次支付查询 返回码：" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败，0：支付中，1：支付成功，2：支付失败)");
                    // On "1" it sets msg and points PrintFile at whatever receipt file already
                    // exists; it writes no new receipt.
                    if (pay_status.Trim() == "1")
                    {
                        _auo_param.msg = " 消费成功！";

                        string path = System.Environment.CurrentDirectory + "\\ kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                       
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;

                        }
                        return 1;
                    }
                    else if (pay_status.Trim() == "0")
                    {
                        // 0 means still in progress, so the caller may query again.
                        return 0;
                    }
                    else
                    {
                        _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)";
                        Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg + ";交易状态：" + pay_status + "(1:下单失败,2：支付失败)");
                        return -1;
                    }

                }
                else
                {
                    _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg;
                    Km_Log.WriteLog(_auo_param.msg = "第" + i + "次支付查询失败！返回码:" + return_code + ";返回码说明:" + return_msg);
                    return -1;
                }

            }
            catch (Exception e)
            {
                string error = "第" + i + "次支付查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(error);
                _auo_param.msg = "提示:" + error;
                return -1;
            }


        }



        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="parameter">待签名字符串</param>
        /// <returns></returns>
        private  string CreateSign(string privatekey,string url,string parameter)
        {
            // Signed text is "/api" + path + "?" + sorted parameters. With keystr
            // "/qrcode/V2/pay", it starts "/api/qrcode/V2/pay?app_id=...".
            parameter =  "/api" + url + "?" + parameter;
            Km_Log.WriteLog("待签名字符串：" + parameter);
            // PayUtils converts the stored key text into the XML form that FromXmlString accepts.
            string privateKeyContent = PayUtils.RSAPrivateKeyJava2DotNet(privatekey);

            RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(parameter);
            rSACryptoServiceProvider.FromXmlString(privateKeyContent);

            // The private parameters exported from the first provider are loaded into a second
            // one, and that second provider does the signing.
            RSACryptoServiceProvider rSACryptoServiceProvider_sign = new RSACryptoServiceProvider();
            RSAParameters rSAParameter = rSACryptoServiceProvider.ExportParameters(true);
            rSACryptoServiceProvider_sign.ImportParameters(rSAParameter);

           


            using (SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider())
            {
                // SignData hashes the UTF-8 bytes with the algorithm named by the OID string and
                // signs them with PKCS#1 v1.5 padding.
                byte[] retVal = rSACryptoServiceProvider_sign.SignData(bytes, "2.16.840.1.101.3.4.2.1");
                // The signature is Base64 text and is then URL-encoded, so it can go straight into
                // the query string.
                var sign = System.Convert.ToBase64String(retVal);

                //转为url编码
                sign = UrlEncode(sign);

                return sign;
            }
        }
        /// <summary>
        /// 参数排序
        /// </summary>
        /// <param name="strsign"></param>
        /// <returns></returns>
        private string ACSIISort(Dictionary<string, object> strsign)
        {
            Dictionary<string, object> NameValueList = new Dictionary<string, object>();
            //参数名升序排序
            var SortParamName = strsign.Keys.ToArray();
            // Ordinal comparison sorts by character code, so upper-case keys would come before
            // lower-case ones whatever the culture.
            Array.Sort(SortParamName, string.CompareOrdinal);

            //根据排好序的参数名顺序拼接
            var tempSign = new StringBuilder();
            foreach (var key in SortParamName)
            {
                // Values are written with their ToString form and without encoding; {b:2, a:1}
                // becomes "a=1&b=2".
                var keyValueData = key + "=" + strsign[key] + "&";
                tempSign.Append(keyValueData);
            }
            // Removes the trailing "&". An empty dictionary gives "".
            return tempSign.ToString().TrimEnd('&');

        }

        /// <summary>
        /// 转为UTF8_URLEncode编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncode(string str)
        {
            var builder = new StringBuilder();
            var arr = str;
            foreach (var s in arr)
            {
                // Each character is encoded on its own. Letters and digits stay one character and
                // are kept as they are, while "+", "/" and "=" become "%2B", "%2F" and "%3D" after
                // ToUpper.
                if (HttpUtility.UrlEncode(s.ToString()).Length > 1)
                    builder.Append(HttpUtility.UrlEncode(s.ToString()).ToUpper());
                else
                    builder.Append(s);
            }
            return builder.ToString();

        }

        /// <summary>
        /// Builds a short receipt with CRLF line endings and writes it to path, for the caller to
        /// print.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime,
            string money, string trade_type,string order_id)
        {
            StringBuilder code = new StringBuilder();
            code.Append("           POS签购单           " + "\r\n");
            code.Append("-------------------------------" + "\r\n");
            code.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            code.Append("日期时间: " + datetime + "\r\n");
            code.Append("金额: RMB " + money + "\r\n");
            code.Append("交易类型: " + trade_type + "\r\n");
            // The order-number line appears only for a non-empty order_id, which is how refund
            // receipts leave it out.
            if(order_id!="")code.Append("系统订单号：" + order_id + "\r\n");
          

            code.Append("-------------------------------" + "\r\n");
            code.Append("            仅供参考             " + "\r\n");


            // UTF8Encoding.Default resolves to the inherited Encoding.Default, so the bytes use
            // the process's default encoding and any reader must decode them the same way.
            byte[] kmmsg = System.Text.UTF8Encoding.Default.GetBytes(code.ToString());
            // FileMode.Create truncates an existing file, so each receipt replaces the previous
            // one.
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(kmmsg, 0, kmmsg.Length);
            fs.Close();
        }




    }
}

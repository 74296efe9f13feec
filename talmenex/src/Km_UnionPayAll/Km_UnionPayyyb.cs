/*
 * Sends sale, refund and status-query requests to a payment gateway and reports each outcome
 * through the shared Km_UnionPayParm fields msg, PrintFile and CardNo. Settings come from the
 * UNIONPAY section of kmjxc.ini. Each request puts its fields in a dictionary, signs them with
 * CreateSign, adds the sign and sends everything as the query string through DoPost with an empty
 * body. A sale is submitted first and then polled through SearchPayState every two seconds, up to
 * 30 times; if it is still unsettled, the cashier confirms it by hand in CheckOrder. Each
 * successful operation writes a receipt text file and stores its path in PrintFile.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayyyb : Km_UnionPayClass
    {
        public static string UnionType = "YYB:邮政优友宝支付5*Km_UnionPayyyb";
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        #region 优友宝类成员
        /// <summary>
        /// Both this reader and IniFileStr are built from the working directory at construction
        /// time, so later changes to the current directory do not move them.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Holds the parameter object of the operation in progress. Sale, Return and SearchPayState
        /// each reassign it, and CheckOrder writes its results into it, so it must be set before
        /// CheckOrder runs.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Each request method rebuilds this from the configured base URL before appending its
        /// query string, so no earlier query string is carried into the next call.
        /// </summary>
        private string postUrl;
        public string payway = "";
        #endregion
        #region 优友宝写打印类
        /// <summary>
        /// path and flowno are working fields: they are reassigned just before each receipt is
        /// written and hold nothing between operations.
        /// </summary>
        private string path;
        private string flowno;
        #endregion

        #region 优友宝写打印
        /// <summary>
        /// Builds the receipt lines with CRLF endings and writes them in the system default ANSI
        /// code page. FileMode.Create overwrites any earlier receipt at the same path.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string order_no, string tradeNo)
        {
            StringBuilder str = new StringBuilder();
            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            // An empty order_no or tradeNo drops that section. A null value is not equal to "", so
            // its heading is still printed, followed by an empty line.
            if (order_no != "")
            {
                str.Append("交易订单号：\r\n");
                str.Append(order_no + "\r\n");
            }
            if (tradeNo != "")
            {
                str.Append("优友宝订单号：\r\n");
                str.Append(tradeNo + "\r\n");
            }
            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");
            byte[] mybyte = System.Text.Encoding.Default.GetBytes(str.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(mybyte, 0, mybyte.Length);
            fs.Close();
        }
        #endregion
        #region 优友宝交易不确定情况下人工确认交易结果
        /// <summary>
        /// Shows ErrMsg in a modal dialog and lets the cashier decide the result. On confirmation
        /// it writes a receipt stamped with yyyyMMddHHmmss, sets PrintFile and stores the order
        /// number typed in the dialog in CardNo after a fixed prefix, then returns 1. Otherwise it
        /// sets a failure message and returns -1. Its order_no argument is printed in the
        /// flow-number field of the receipt.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string tradeNo, string ErrMsg)
        {
            FrmEndOrderByCasher CheckResult = new FrmEndOrderByCasher(ErrMsg);
            CheckResult.ShowDialog();
            if (CheckResult.Union_Result)//结果正确
            {
                string strPrintFilePath = Km_Log.AppDir + "\\ kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                WritePrintFile(strPrintFilePath, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, tradeNo);
                if (File.Exists(strPrintFilePath))
                { _auo_param.PrintFile = strPrintFilePath; }
                _auo_param.CardNo = "人工确认" + CheckResult.Union_OrderNo;
                return 1;
            }
            else//退出
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }

        }
        #endregion

        /// <summary>
        /// The two arrays are index-aligned: label i in str_name describes ini key i in str_ini.
        /// The settings dialog uses them when keys are missing.
        /// </summary>
        public Km_UnionPayyyb()
        {
            str_name = new string[3] { "请求地址", "商户号", "Md5密钥" };
            str_ini = new string[3] { "url", "merno", "privatekey" };
        }
        /// <summary>
        /// 优友宝接口方式消费交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        #region yyb：优友宝消费UnionPay_Sale（成功：1 失败：-1）
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Holds the result of SearchPayState: 1 means paid, 0 means still pending and -1 means
            // failed.
            int State = 0;
            string payData = "";
            _auo_param = auo_param;
            // MobilePay is parsed outside the try block, so non-numeric text raises
            // FormatException to the caller. Values below 5 are rejected before any request is
            // made.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // The endpoint path is appended directly to the configured URL, so the configured
            // value must end with a slash.
            string url = Ini.ReadString("UNIONPAY", "url", "https://www.5ialways.cn");
            postUrl = url + "proxy/third/merPay";
            string merno = Ini.ReadString("UNIONPAY", "merno", "");
            string order_no = "";
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // The merchant order number is CashNo, then OperNo, then a 14-digit timestamp, then
            // the last six characters of FlowNo padded with zeros. For FlowNo "42", the padded
            // text "00000042" has length 8, so Substring(2, 6) gives "000042". For "1234567", only
            // "234567" is kept.
            order_no = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // postUrl already holds the endpoint suffix here, so in practice only a missing merno
            // or privatekey opens the settings dialog.
            if (merno == "" || postUrl == "" || privatekey == "")
            {
                // A non-empty ReTurn from the dialog aborts the sale and becomes msg. Otherwise
                // the two keys are read again, but url is not, so postUrl keeps its earlier value.
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
                merno = Ini.ReadString("UNIONPAY", "merno", "");
                privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            }
            // Dialog mode "W" returns the scanned payment code. An empty result means the cashier
            // cancelled.
            Km_UnionPaywayInfo frmway = new Km_UnionPaywayInfo("W");
            frmway.ShowDialog();
            payData = frmway.Returns;
            if (payData == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            Dictionary<string, object> dts = new Dictionary<string, object>();
            dts.Add("merno", merno);
            dts.Add("orderNo", order_no);
            dts.Add("amt", _auo_param.SaleMoney.ToString());
            dts.Add("barCode", payData);
            dts.Add("callback", "https://www.91betterwei.com/proxy/test/success");
            dts.Add("remark", _auo_param.CashNo + "-" + _auo_param.OperNo);
            // The sign is computed before the "sign" entry is added, so the signature covers only
            // the business fields.
            string sign = this.CreateSign(privatekey, dts);
            Km_Log.WriteLog("消费 取得签名串 ==> " + sign, "", null);
            dts.Add("sign", sign);
            // Flag "" keeps the original key case. Keys come out in ordinal order: amt, barCode,
            // callback, merno, orderNo, remark.
            string paramStr = this.datasort(dts, "");
            postUrl = postUrl + "?" + paramStr;
            Km_Log.WriteLog("消费 请求地址 ：" + postUrl, "", null);
            try
            {
                // The body is empty. All data, including the sign, travels in the URL.
                string respString = this.DoPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回=====>：" + respString, "", null);
                // If "code" or "msg" is missing, the indexer gives null and ToString throws. The
                // catch block below then turns that into -1.
                JObject jb = JsonConvert.DeserializeObject<JObject>(respString);
                String code = jb["code"].ToString();
                String msg = jb["msg"].ToString();
                Km_Log.WriteLog("消费  返回码：" + code + ";返回信息:" + msg, "", null);
                // Either 200 or 201 means the gateway accepted the order. Payment is still
                // confirmed only by polling.
                if (code.Trim() == "201" || code == "200")
                {
                    // The "data" value is turned back into text and parsed again to read tradeNo.
                    // That number is used only for logging and the receipt.
                    string tradeNo = JsonConvert.DeserializeObject<JObject>(jb["data"].ToString())["tradeNo"].ToString();
                    Km_Log.WriteLog("消费  优友宝订单号：" + tradeNo, "", null);
                    // Runs up to 30 queries with a 2-second sleep before each, about a minute plus
                    // request time. The sleeps block the calling thread. The loop counter is
                    // passed as text only to number the log lines.
                    for (int i = 1; i < 31; i++)
                    {
                        System.Threading.Thread.Sleep(2000);
                        // The query uses the merchant order number generated above, not tradeNo. A
                        // result of -1 ends the sale with the msg already set by SearchPayState,
                        // and 0 continues the loop.
                        State = this.SearchPayState(i.ToString(), _auo_param, order_no);
                        if (State == 1)
                        {
                            path = Km_Log.AppDir + "\\kmprintfile.txt";
                            //按照银联规范自动加6位流水号给优友宝
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", order_no, tradeNo);
                            if (File.Exists(path))
                            { _auo_param.PrintFile = path; }
                            _auo_param.msg = "消费成功!";
                            Km_Log.WriteLog("消费成功!", "", null);
                            return 1;
                        }
                        else if (State == -1)
                        { return -1; }
                    }
                    Km_Log.WriteLog("消费超时！即将走人工确认", "", null);
                    string resp_msg = "银联交易结果超时，请人工确认交易结果!\n银联交易凭证号：" + order_no;
                    // The six-digit flow number is passed as CheckOrder's first argument so it is
                    // printed as the flow number; the merchant order number goes in as
                    // out_trade_no.
                    string bs_order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return this.CheckOrder(bs_order_no, "消费 / SALE", order_no, tradeNo, resp_msg);
                }
                else
                {
                    _auo_param.msg = "消费失败！响应码：" + code + " 描述:" + msg;
                    Km_Log.WriteLog("消费失败！响应码：" + code + " 描述:" + msg, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Network, HTTP and parsing errors all end here and return -1 with the exception
                // text in msg.
                string str = "UnionPay_Sale 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        #endregion
        /// <summary>
        /// 优友宝退货交易；采用调用微信支付宝退货方式；
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        #region yyb：优友宝退货交易(成功：1 失败：-1）
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refunds make one signed request and get one answer, with no polling and no manual
            // confirmation. OriOutOrderNo is the number the cashier enters in the dialog.
            string OriOutOrderNo = "";
            _auo_param = auo_param;
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string url = Ini.ReadString("UNIONPAY", "url", "https://www.5ialways.cn");
            postUrl = url + "proxy/third/ref";
            string merno = Ini.ReadString("UNIONPAY", "merno", "");
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // Unlike the sale path, this check leaves postUrl out and tests only the two keys.
            if (merno == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
                merno = Ini.ReadString("UNIONPAY", "merno", "");
                privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            }
            // Dialog mode "A" returns the original order number to refund. An empty result means
            // the cashier cancelled.
            Km_UnionPaywayInfo frmway = new Km_UnionPaywayInfo("A");
            frmway.ShowDialog();
            OriOutOrderNo = frmway.Returns;
            if (OriOutOrderNo == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            Dictionary<string, object> dts = new Dictionary<string, object>();
            dts.Add("merno", merno);
            // In ordinal order the signed fields are amt, merno, prdOrdNo. The refund amount is
            // taken from SaleMoney.
            dts.Add("prdOrdNo", OriOutOrderNo);
            dts.Add("amt", _auo_param.SaleMoney.ToString());
            string sign = this.CreateSign(privatekey, dts);
            Km_Log.WriteLog("退货 取得签名串 ==> " + sign, "", null);
            dts.Add("sign", sign);
            string paramStr = this.datasort(dts, "");
            postUrl = postUrl + "?" + paramStr;
            Km_Log.WriteLog("退货 请求地址 ：" + postUrl, "", null);
            try
            {
                string respString = this.DoPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("退货 银行返回=====>：" + respString, "", null);
                JObject jb = JsonConvert.DeserializeObject<JObject>(respString);
                String code = jb["code"].ToString();
                String msg = jb["msg"].ToString();
                Km_Log.WriteLog("退货  返回码：" + code + ";返回信息:" + msg, "", null);
                // Only "200" counts as success here. A "201" that the sale path accepts is treated
                // as a failed refund.
                if (code == "200")
                {
                    _auo_param.msg = "退货成功！";
                    path = Km_Log.AppDir + "\\kmprintfile.txt";
                    //按照银联规范自动加6位流水号给优友宝
                    flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // tradeNo is passed as "", so the receipt prints only the original order
                    // number, in the transaction order section.
                    WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "退货 / REFUND", OriOutOrderNo, "");
                    if (File.Exists(path))
                    { _auo_param.PrintFile = path; }
                    Km_Log.WriteLog("退货成功!", "", null);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败！响应码：" + code + " 描述:" + msg;
                    Km_Log.WriteLog("退货失败！响应码：" + code + " 描述:" + msg, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string str = "退货 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        #endregion
        /// <summary>
        /// 优友宝查询服务
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        #region 优友宝接口方式查询状态(成功：1 失败：-1）
        private int SearchPayState(string i, Km_UnionPayParm auo_param, string order)
        {
            // This variable first holds the base URL and would later have been reused for status.
            // The status itself is read into str_status.
            string state = "";
            _auo_param = auo_param;
            string merno = Ini.ReadString("UNIONPAY", "merno", "");
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            state = Ini.ReadString("UNIONPAY", "url", "https://www.5ialways.cn");
            postUrl = state + "proxy/third/query";
            Dictionary<string, object> dts = new Dictionary<string, object>();
            dts.Add("merno", merno);
            dts.Add("orderNo", order);
            string sign = this.CreateSign(privatekey, dts);
            Km_Log.WriteLog("第" + i + "次查询 取得签名串 ==> " + sign, "", null);
            dts.Add("sign", sign);
            string paramStr = this.datasort(dts, "");
            postUrl = postUrl + "?" + paramStr;
            Km_Log.WriteLog("第" + i + "次查询  请求地址 ：" + postUrl, "", null);
            try
            {
                string respString = this.DoPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次查询  银行返回=====>：" + respString, "", null);
                JObject jb = JsonConvert.DeserializeObject<JObject>(respString);
                String code = "";
                String msg = "";
                String str_status = "";
                code = jb["code"].ToString();
                msg = jb["msg"].ToString();
                // This is a plain substring test on the raw text. When "data" is absent,
                // str_status stays "" and only code can decide the result.
                if (respString.Contains("\"data\""))
                {
                    str_status = JsonConvert.DeserializeObject<JObject>(jb["data"].ToString())["status"].ToString();
                }
                Km_Log.WriteLog("第" + i + "次查询   返回码：" + code + ";返回信息:" + msg + ";状态:" + str_status, "", null);
                //第三方查询订单未支付或支付中
                if (code.Trim() == "201" || str_status == "00"|| str_status == "03" )
                {
                    // Result 0 keeps the sale loop polling. It is returned for code 201 or for
                    // status "00" or "03".
                    return 0;
                }
                else if (str_status == "01")
                { //支付成功
                    // Only status "01" is treated as paid.
                    return 1;
                }
                else
                {
                    // Any other combination ends polling with -1. This includes code 200 without a
                    // data block, and an unknown status.
                    _auo_param.msg = "第" + i + "次查询失败！响应码：" + code + " 描述:" + msg;
                    Km_Log.WriteLog("第" + i + "次查询失败！响应码：" + code + " 描述:" + msg, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Exceptions return 0, not -1, so a network failure or bad response only uses up
                // one of the 30 attempts. If every attempt fails this way, manual confirmation
                // follows.
                string str = "第" + i + "次查询 数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                _auo_param.msg = "提示:" + str;
                return 0;
            }
        }
        #endregion
        #region 优友宝自用方法处理
        /// <summary>
        /// Sorts the keys, lower-cases them, joins them as key=value with "&amp;", appends the
        /// secret key and returns the lower-case MD5 hex of the UTF-8 bytes. For amt=10, merno=M1
        /// and prdOrdNo=P9, the hashed text is "amt=10&amp;merno=M1&amp;prdordno=P9" followed by
        /// the key. Only the text before the key is logged.
        /// </summary>
        private string CreateSign(string privatekey, Dictionary<string, object> parameter)
        {
            //排序键自然大小写敏感字符序排序
            string data = this.datasort(parameter, "1");
            string str = data + privatekey;
            Km_Log.WriteLog("签名前字符串：" + data, "", null);
            return MD5Util.GetMD5(str, "utf-8").ToLower();
        }
        /// <summary>
        /// Builds "key=value&amp;..." in ordinal key order. Flag "1" lower-cases keys for signing,
        /// and any other flag keeps their case for the URL.
        /// </summary>
        private string datasort(Dictionary<string, object> strsign, string flag)
        {
            string[] keys = strsign.Keys.ToArray();
            //字典排序
            Array.Sort(keys, string.CompareOrdinal);
            //转换成字符串
            StringBuilder sb = new StringBuilder();
            foreach (string item in keys)
            {
                // Every value must be a string or null. Any other type throws
                // InvalidCastException, and null becomes empty text.
                string parValue = (string)strsign[item];
                if (flag == "1")
                {
                    sb.Append(item.ToLower() + "=" + parValue + "&");
                }
                else
                {
                    sb.Append(item + "=" + parValue + "&");
                }
            }
            // The trailing "&" is trimmed. An empty dictionary gives "".
            return sb.ToString().TrimEnd('&');
        }
        /// <summary>
        /// Sends a POST with postData as a UTF-8 body and returns the response read as UTF-8.
        /// Exceptions, including the WebException that GetResponse throws for error status codes,
        /// are rethrown to the caller.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // The ini key "security" selects the protocols. "0", the default, allows TLS 1.0
                // to 1.2, and any other value allows only TLS 1.0. ServicePointManager settings
                // apply to every HTTP request in the process.
                if (Ini.ReadString("UNIONPAY", "security", "0") == "0")
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                else
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                }
                string str = "";
                HttpWebRequest request = null;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                // 如果是发送HTTPS请求        
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    request = WebRequest.Create(url) as HttpWebRequest;
                    request.ProtocolVersion = HttpVersion.Version11;
                    // 这里设置了协议类型。
                    request.KeepAlive = false;
                    // Revocation checking, the connection limit and the Expect: 100-continue
                    // setting are also process-wide. They are set only when the URL is HTTPS.
                    ServicePointManager.CheckCertificateRevocationList = true;
                    ServicePointManager.DefaultConnectionLimit = 100;
                    ServicePointManager.Expect100Continue = false;
                }
                else
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                }
                request.Method = "POST";
                request.ContentType = contentType;
                byte[] payload = System.Text.Encoding.UTF8.GetBytes(postData);
                // With an empty postData, the length is zero and the write below sends nothing.
                request.ContentLength = payload.Length;
                // 向服务器写入数据
                using (Stream writer = request.GetRequestStream())
                {
                    writer.Write(payload, 0, payload.Length);
                    writer.Close();
                }

                // 接收银联返回的数据
                using (StreamReader reader = new StreamReader(((HttpWebResponse)(request.GetResponse())).GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    str = reader.ReadToEnd();
                }

                return str;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Accepts a server certificate only when the chain, name and availability checks report no
        /// errors.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }
        #endregion

    }
}

/*
 * Runs sale, refund, void and status-query requests against a POS payment gateway over HTTP, with
 * its settings kept in the UNIONPAY section of kmjxc.ini in the working directory. UnionPay_Sale
 * and UnionPay_Return check the MobilePay level and then call SalePay or ReturnPay, while
 * RecallPay and QureyPay take an existing gateway order id directly. Each request method reads the
 * endpoint and credentials from the ini file and opens dialogs for missing settings or for the
 * scanned code or original order id. It then builds a JSON body, signs it with GetAuthorization
 * and sends it with Post. A reply whose errCode is "00" counts as success, after which
 * WritePrintFile writes a receipt text file and its path goes into PrintFile. Results are 1 for
 * success and -1 otherwise, with the operator's message left in msg, and the Url and postUrl
 * fields are overwritten by every call.
 */
using System;
using talmenex.ElmeNo;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Web.Script.Serialization;
using System.Collections.Generic;


namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayyss : Km_UnionPayClass
    {
        /// <summary>
        /// Descriptor string for this gateway type; the part after the asterisk is this class's
        /// name.
        /// </summary>
        public static string UnionType = "YSS:银联商务POS通API*Km_UnionPayyss"; 
        /// <summary>
        /// Parameter object of the latest UnionPay_Sale or UnionPay_Return call. The worker methods
        /// take a parameter with the same name, which hides this field inside them.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Path handed to the settings dialog. Ini reads the same file, and both paths are fixed
        /// from the working directory when the object is created, so a later change of directory
        /// does not move them.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Rewritten at the start of every request method. Url is also read again inside the catch
        /// blocks so that the connection-error message shows the address currently configured.
        /// </summary>
        private string postUrl;
        private string Url;

        public Km_UnionPayyss()
        {
            // Parallel arrays: the label at each index of str_name describes the ini key at the
            // same index of str_ini. Both arrays go to the settings dialog whenever a required
            // value is blank.
            str_name = new string[] { "环境地址","商户号","终端号","AppId","Appkey" };
            str_ini = new string[] { "Url", "merchantCode", "terminalCode", "AppId", "Appkey" };
        }
        /// <summary>
        /// 退货交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // MobilePay is parsed before the try block, so a non-numeric value throws out of this
            // method rather than becoming a message. Values below 5 stop here with an
            // authorisation message and no request is sent.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            try
            {
                // ReturnPay reports its own request failures through msg. This catch only sees
                // what escapes from it, such as an exception while building the goods list, which
                // happens before ReturnPay's own try.
                if (this.ReturnPay(_auo_param) == 1)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e1)
            {
                string str = "UnionPay_Return 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                // Both the Chinese and the English wording of the framework's send-failure message
                // are matched, because the text depends on the system language. Only in that case
                // is the configured address quoted back to the operator; any other exception text
                // is passed through unchanged.
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = str;
                    return -1;
                }
                
            }
        }
        /// <summary>
        /// 消费交易
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            // Same authorisation gate as UnionPay_Return: MobilePay must parse and be at least 5
            // before any dialog or request runs.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            try
            {
                // SalePay loops internally on a 502 gateway page, so a single call here may send
                // several requests before it returns.
                if (this.SalePay(_auo_param) == 1)
                {
                    return 1;
                }
                else
                {
                    return -1;
                   
                }
            }
            catch (Exception e1)
            {
                string str = "UnionPay_sale 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog("UnionPay", str);
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = str;
                    return -1;
                }
            }
        }


        /// <summary>
        /// The loop exists only for the 502 retry. Each pass rereads the settings, builds a new
        /// order id, asks for the payment code again and posts a fresh request. Every other outcome
        /// returns from inside the loop.
        /// </summary>
        public int SalePay(Km_UnionPayParm _auo_param)
        {
            while (true)
            {
                Url = Ini.ReadString("UNIONPAY", "Url", "");
                postUrl = Url + "/v2/poslink/transaction/pay";
                Km_Log.WriteLog("地址 ==> " + postUrl);
                string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
                string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
                // Order id is the 14-digit local time followed by the last six characters of
                // FlowNo padded with zeros: FlowNo "42" gives "000042", and "1234567" gives
                // "0000001234567", whose last six are "234567".
                string merchantOrderId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                string payCode = "";
                string storeId = Ini.ReadString("UNIONPAY", "storeId", "");
                string operatorId = Ini.ReadString("UNIONPAY", "operatorId", "");
                string AppId = Ini.ReadString("UNIONPAY", "AppId", "");
                string Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
                // Any blank required key opens the settings dialog. A non-empty ReTurn ends the
                // call with that text as the message; otherwise all required keys are read again
                // from the ini file after the dialog closes.
                if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
                {
                    Km_UnionPayMsgInfo good2 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                    good2.ShowDialog();
                    if (good2.ReTurn != "")
                    {
                        _auo_param.msg = good2.ReTurn;
                        return -1;
                    }
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    postUrl = Url + "/v2/poslink/transaction/pay";
                    merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
                    terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
                    AppId = Ini.ReadString("UNIONPAY", "AppId", "");
                    Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
                }
                // The "W" dialog collects the scanned payment code. An empty result is treated as
                // the operator cancelling, and nothing is sent.
                Km_UnionPaywayInfo good = new Km_UnionPaywayInfo("W");//微信支付宝
                good.ShowDialog();
                if (good.Returns == "") { _auo_param.msg = "取消微信支付宝消费操作!"; return -1; }
                payCode = good.Returns;
                Km_Log.WriteLog("消费 扫码：" + payCode);

                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData.Add("merchantCode", merchantCode);
                postData.Add("terminalCode", terminalCode);
                // Amount goes out in hundredths: SaleMoney 12.5 is multiplied to 1250 before it is
                // turned into text.
                postData.Add("transactionAmount", (_auo_param.SaleMoney * 100).ToString());
                postData.Add("transactionCurrencyCode", "156");
                postData.Add("merchantOrderId", merchantOrderId);
                postData.Add("merchantRemark", "扫码支付");
                postData.Add("payMode", "CODE_SCAN");
                postData.Add("payCode", payCode.Trim());
                // deviceType, storeId and operatorId are sent as fixed literals.
                postData.Add("deviceType", "11");
                postData.Add("storeId", "000");
                postData.Add("operatorId", "1001");
                // ItemNo, ItemName, SaleQty and SalePrice are comma-separated lists read by
                // position, so item i takes the i-th entry of each. If any of the other three
                // lists is shorter than ItemNo, an IndexOutOfRangeException is thrown before the
                // try below and reaches UnionPay_Sale's catch. A blank ItemNo sends no goods
                // array.
                if (!string.IsNullOrWhiteSpace(_auo_param.ItemNo))
                {
                    string[] arrayNo = _auo_param.ItemNo.Split(',');
                    string[] arrayName = _auo_param.ItemName.Split(',');
                    string[] arrayQty = _auo_param.SaleQty.Split(',');
                    string[] arrayPrice = _auo_param.SalePrice.Split(',');
                    YSSGoodsList[] goods = new YSSGoodsList[arrayNo.Length];
                    for (int i = 0; i < arrayNo.Length; i++)
                    {
                        goods[i] = new YSSGoodsList();
                        goods[i].goodsId = arrayNo[i];
                        goods[i].goodsName = arrayName[i];
                        goods[i].quantity = arrayQty[i];
                        goods[i].price = arrayPrice[i];
                        goods[i].goodsCategory = "01";
                        goods[i].discount = "0";
                        goods[i].body = "商品扫码支付";
                    }
                    postData.Add("goods", goods);
                }
                JavaScriptSerializer js = new JavaScriptSerializer();
                // JavaScriptSerializer writes the dictionary as one JSON object and the goods
                // array as an array of objects, one per item. This exact string is what gets
                // signed and sent.
                string pars = js.Serialize(postData).ToString();
                Km_Log.WriteLog("消费 传入json：" + pars);
                // Timestamp and nonce are read from the clock in the same format, so they normally
                // carry the same value. Both appear in the signature and in the header.
                string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                string authorization = GetAuthorization(AppId, Appkey, timestamp, nonce, pars);
                Km_Log.WriteLog("消费 认证返回：" + authorization);
                try
                {
                    // Post also returns the body of HTTP error responses, which is why the checks
                    // below can recognise a 502 page or a Not Found reply.
                    string result = Post(postUrl, pars, authorization, Encoding.UTF8);
                    Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + result);
                    // A 502 arrives as an HTML page, recognised by the number, the gateway-error
                    // text and a div tag. The operator chooses between cancelling and retrying,
                    // and continue restarts the loop from the settings read.
                    if (result.Contains("502") && result.Contains("网关错误") && result.Contains("div"))
                    {
                        Km_UnionPayInfo km_unionypay = new Km_UnionPayInfo("消费异常：响应信息（502)网关错误,是否重新发起交易？"); //询问
                        km_unionypay.ShowDialog();
                        if (km_unionypay.Returns == "取消")
                        {
                            _auo_param.msg = "取消消费交易操作!";
                            Km_Log.WriteLog("响应信息（502)网关错误，取消了取消消费交易操作");
                            return -1;
                        }
                        else
                        {
                            Km_Log.WriteLog("消费异常：响应信息（502)网关错误,即将执行重新发起交易操作！");
                            continue;
                        }
                    }
                    else if (result.Contains("\"error\":\"Not Found\""))
                    {
                        _auo_param.msg = "消费失败!，请检查地址填写是否正确！";
                        Km_Log.WriteLog("消费失败!，请检查地址填写是否正确！");
                        return -1;
                    }
                    else
                    {
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        // Any other body is parsed as the gateway's JSON reply, where errCode "00"
                        // means success. If errCode is missing, Trim throws and the catch below
                        // reports the exception text.
                        YSSPayReslutInfo data = serializer.Deserialize<YSSPayReslutInfo>(result);
                        if (data.errCode.Trim() == "00")
                        {
                            _auo_param.msg = " 消费成功！";
                            string path = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                            // Same six-character zero padding as the order id, so the receipt
                            // shows "000042" for FlowNo "42".
                            string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            Km_Log.WriteLog("订单号:" +data.orderId );
                            // The gateway order id goes into the order-number line and
                            // thirdPartyName into the payment-details line.
                            // actualTransactionAmount is passed on unchanged in hundredths.
                            WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "", data.orderId, data.thirdPartyName, data.actualTransactionAmount);
                            // PrintFile is set only after the file is confirmed to exist, so
                            // callers can tell whether a receipt is available.
                            if (System.IO.File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            Km_Log.WriteLog("POS通消费成功!");
                            return 1;
                        }
                        else
                        {
                            _auo_param.msg = "POS通消费失败！" + data.errInfo.Trim();
                            Km_Log.WriteLog("POS通消费失败！" + data.errInfo.Trim());
                            return -1;
                        }
                    }
                }
                catch (Exception e1)
                {
                    string str = "UnionPay_sale 返回数据：异常:" + e1.Message.ToString();
                    Km_Log.WriteLog(str);
                    // Same connection-failure wording check as in UnionPay_Sale; every other
                    // exception text is prefixed and returned as the message.
                    if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                    {
                        Url = Ini.ReadString("UNIONPAY", "Url", "");
                        _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "提示:" + str;
                        return -1;
                    }

                }
            }
        }

        /// <summary>
        /// Voids an earlier payment whose gateway order id arrives in Payinfo, so no dialog asks
        /// for it. A new merchantOrderId identifies the void request itself.
        /// </summary>
        public int RecallPay(Km_UnionPayParm _auo_param, string Payinfo)
        {
            Url = Ini.ReadString("UNIONPAY", "Url", "");
            postUrl = Url + "/v2/poslink/transaction/voidpayment";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
            string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
            string merchantOrderId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string originalOrderId = Payinfo;
            string AppId = Ini.ReadString("UNIONPAY", "AppId", "");
            string Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
            // Blank settings open the same dialog as in SalePay, and a non-empty ReTurn ends the
            // call with that text.
            if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
            {
                Km_UnionPayMsgInfo good2 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                good2.ShowDialog();
                if (good2.ReTurn != "")
                {
                    _auo_param.msg = good2.ReTurn;
                    return -1;
                }
            }

            // The void body has no amount and no goods, only the merchant, the terminal, the new
            // request id and the original order.
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("merchantCode", merchantCode);
            postData.Add("terminalCode", terminalCode);
            postData.Add("merchantOrderId", merchantOrderId);
            postData.Add("originalOrderId", originalOrderId);
            JavaScriptSerializer js = new JavaScriptSerializer();
            string pars = js.Serialize(postData).ToString();
            Km_Log.WriteLog("撤销 传入json：" + pars);
            string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string authorization = GetAuthorization(AppId, Appkey, timestamp, nonce, pars);
            Km_Log.WriteLog("撤销 认证返回：" + authorization);
            try
            {
                string result = Post(postUrl, pars, authorization, Encoding.UTF8);
                Km_Log.WriteLog("UnionPay_recall银行返回=====>：" + result);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Void and refund replies are both parsed as YSSRecallReslutInfo. The receipt gets
                // no order-number line because an empty string is passed for it.
                YSSRecallReslutInfo data = serializer.Deserialize<YSSRecallReslutInfo>(result);
                if (data.errCode.Trim() == "00")
                {
                    _auo_param.msg = " 撤销成功！";
                    string path = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", "", "", data.thirdPartyName, data.actualTransactionAmount);
                    if (System.IO.File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    Km_Log.WriteLog("POS通撤销成功!");
                    return 1;
                }
                else
                {
                    _auo_param.msg = "POS通撤销失败！" + data.errInfo.Trim();
                    Km_Log.WriteLog("POS通撤销失败！" + data.errInfo.Trim());
                    return -1;
                }
            }
            catch (Exception e1)
            {
                string str = "UnionPay_recall 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog(str);
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = "提示:" + str;
                    return -1;
                }

            }
        }

        /// <summary>
        /// Refunds an earlier payment. The operator types the original order id into the "S"
        /// dialog, and an empty entry cancels the call. refundRequestId is the 14-digit time string
        /// alone.
        /// </summary>
        public int ReturnPay(Km_UnionPayParm _auo_param)
        {
            Url = Ini.ReadString("UNIONPAY", "Url", "");
            postUrl = Url + "/v2/poslink/transaction/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
            string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
            string merchantOrderId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string originalOrderId;
            string refundRequestId = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string AppId = Ini.ReadString("UNIONPAY", "AppId", "");
            string Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
            if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
            {
                Km_UnionPayMsgInfo good2 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                good2.ShowDialog();
                if (good2.ReTurn != "")
                {
                    _auo_param.msg = good2.ReTurn;
                    return -1;
                }
                // After the settings dialog closes with an empty ReTurn, every required key and
                // the refund address are read again.
                Url = Ini.ReadString("UNIONPAY", "Url", "");
                postUrl = Url + "/v2/poslink/transaction/refund";
                merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
                terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
                AppId = Ini.ReadString("UNIONPAY", "AppId", "");
                Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
            }
            Km_UnionPaywayInfo good = new Km_UnionPaywayInfo("S");//流水号
            good.ShowDialog();
            originalOrderId = good.Returns;
            if (originalOrderId == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("merchantCode", merchantCode);
            postData.Add("terminalCode", terminalCode);
            postData.Add("merchantOrderId", merchantOrderId);
            postData.Add("originalOrderId", originalOrderId);
            postData.Add("refundRequestId", refundRequestId);
            // The refunded amount is the current SaleMoney in hundredths, not a value taken from
            // the original payment.
            postData.Add("transactionAmount", (_auo_param.SaleMoney * 100).ToString());
            // Only an empty ItemNo skips the goods array. This list is built outside the try, so
            // mismatched list lengths throw to UnionPay_Return. Refund goods carry only id, name,
            // quantity and price, and the other YSSGoodsList members keep their defaults.
            if (_auo_param.ItemNo != "")
            {
                string[] arrayNo = _auo_param.ItemNo.Split(',');
                string[] arrayName = _auo_param.ItemName.Split(',');
                string[] arrayQty = _auo_param.SaleQty.Split(',');
                string[] arrayPrice = _auo_param.SalePrice.Split(',');
                YSSGoodsList[] goods = new YSSGoodsList[arrayNo.Length];
                for (int i = 0; i < arrayNo.Length; i++)
                {
                    goods[i] = new YSSGoodsList();
                    goods[i].goodsId = arrayNo[i];
                    goods[i].goodsName = arrayName[i];
                    goods[i].quantity = arrayQty[i];
                    goods[i].price = arrayPrice[i];
                }
                postData.Add("goods", goods);
            }
            JavaScriptSerializer js = new JavaScriptSerializer();
            string pars = js.Serialize(postData).ToString();
            Km_Log.WriteLog("退货 传入json：" + pars);
            string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string authorization = GetAuthorization(AppId, Appkey, timestamp, nonce, pars);
            Km_Log.WriteLog("退货 认证返回：" + authorization);
            try
            {
                string result = Post(postUrl, pars, authorization, Encoding.UTF8);
                Km_Log.WriteLog("UnionPay_return银行返回=====>：" + result);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                YSSRecallReslutInfo data = serializer.Deserialize<YSSRecallReslutInfo>(result);
                // As with the sale, errCode "00" is the only success value. A missing errCode
                // throws inside the try and is reported through the catch.
                if (data.errCode.Trim() == "00")
                {
                    _auo_param.msg = " 退货成功！";
                    string path = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "", "", data.thirdPartyName, data.actualTransactionAmount);
                    if (System.IO.File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    Km_Log.WriteLog("POS通退货成功!");
                    return 1;
                }
                else
                {
                    _auo_param.msg = "POS通退货失败！" + data.errInfo.Trim();
                    Km_Log.WriteLog("POS通退货失败！" + data.errInfo.Trim());
                    return -1;
                }
            }
            catch (Exception e1)
            {
                string str = "UnionPay_recall 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog(str);
                // Same connection-failure handling as the other methods; the log prefix here
                // matches the one RecallPay uses.
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = "提示:" + str;
                    return -1;
                }

            }

        }
        /// <summary>
        /// Asks for the state of the order in Payinfo. A result of 1 only means the query itself
        /// succeeded; the transaction state comes back in queryResCode and queryResDesc, which go
        /// into msg and the receipt.
        /// </summary>
        public int QureyPay(Km_UnionPayParm _auo_param, string Payinfo)
        {
            Url = Ini.ReadString("UNIONPAY", "Url", "");
            postUrl = Url + "/v2/poslink/transaction/query";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
            string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
            string originalOrderId = Payinfo;
            string transactionAmount;
            transactionAmount = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string AppId = Ini.ReadString("UNIONPAY", "AppId", "");
            string Appkey = Ini.ReadString("UNIONPAY", "Appkey", "");
            if (Url == "" || merchantCode == "" || terminalCode == "" || AppId == "" || Appkey == "")
            {
                Km_UnionPayMsgInfo good2 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                good2.ShowDialog();
                if (good2.ReTurn != "")
                {
                    _auo_param.msg = good2.ReTurn;
                    return -1;
                }
            }
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("merchantCode", merchantCode);
            postData.Add("terminalCode", terminalCode);
            postData.Add("originalOrderId", originalOrderId);
            // The query body also carries the current SaleMoney in hundredths, computed the same
            // way as for a sale.
            postData.Add("transactionAmount", (_auo_param.SaleMoney * 100).ToString());
            JavaScriptSerializer js = new JavaScriptSerializer();
            string pars = js.Serialize(postData).ToString();
            Km_Log.WriteLog("查询交易 传入json：" + pars);
            string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string authorization = GetAuthorization(AppId, Appkey, timestamp, nonce, pars);
            Km_Log.WriteLog("查询交易 认证返回：" + authorization);
            try
            {
                string result = Post(postUrl, pars, authorization, Encoding.UTF8);
                Km_Log.WriteLog("UnionPay_Search_Sale银行返回=====>：" + result);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                YSSQueryReslutInfo data = serializer.Deserialize<YSSQueryReslutInfo>(result);
                if (data.errCode.Trim() == "00")
                {
                    _auo_param.msg = "查询交易操作成功！查询状态为:" + data.queryResCode + "，状态描述：" + data.queryResDesc;
                    string path = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // Status code and description are combined as "[code]description" and passed
                    // in the orgOrderNo position, which WritePrintFile prints under the status
                    // label. Payinfo becomes the order-number line.
                    WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "查询交易状态 / QUERY", "[" + data.queryResCode+"]"+data.queryResDesc, Payinfo, data.thirdPartyName, data.actualTransactionAmount);
                    if (System.IO.File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    Km_Log.WriteLog("查询交易操作成功！查询状态为:" + data.queryResCode + "，状态描述：" + data.queryResDesc);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "POS通查询交易失败！" + data.errInfo.Trim();
                    Km_Log.WriteLog("POS通查询交易失败！" + data.errInfo.Trim());
                    return -1;
                }
            }
            catch (Exception e1)
            {
                // Every exception here is reported with its raw text; there is no special case for
                // the connection-failure wording.
                string str = "UnionPay_Search_Sale 返回数据：异常:" + e1.Message.ToString();
                Km_Log.WriteLog(str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }

        }

        #region -- GetAuthorization --
        /// <summary>
        /// Builds the OPEN-BODY-SIG header. The UTF-8 body is hashed with SHA-256 and written as
        /// lowercase hex, then appid, timestamp, nonce and that hex are joined without separators
        /// and signed with HMAC-SHA256, keyed by the ASCII bytes of appkey. The Base64 MAC becomes
        /// Signature, so any change to the body, timestamp or nonce after this call invalidates the
        /// header.
        /// </summary>
        private static string GetAuthorization(string appid, string appkey, string timestamp, string nonce, string body)
        {
            SHA256CryptoServiceProvider cryptSHA256 = new SHA256CryptoServiceProvider();
            byte[] bodyData = cryptSHA256.ComputeHash(Encoding.UTF8.GetBytes(body));
            StringBuilder Sb = new StringBuilder();
            for (int i = 0; i < bodyData.Length; i++)
                Sb.Append(bodyData[i].ToString("x2"));

            string Authorization;
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] key = encoding.GetBytes(appkey);
            // ASCIIEncoding replaces characters outside ASCII with '?', so appid and appkey are
            // expected to be plain ASCII for the MAC to match.
            byte[] message = encoding.GetBytes(appid + timestamp + nonce + Sb);
            using (HMACSHA256 mac = new HMACSHA256(key))
            {
                String signature = Convert.ToBase64String(mac.ComputeHash(message));
                Authorization = ("OPEN-BODY-SIG AppId=\"" + appid + "\", Timestamp=\"" + timestamp + "\", Nonce=\"" + nonce + "\", Signature=\"" + signature + "\"");
            }
            return Authorization;
        }
        #endregion

        #region -- Post --
        /// <summary>
        /// Sends pars as a JSON POST carrying the given Authorization header and returns the
        /// response body decoded with encode, for both success and HTTP error statuses.
        /// </summary>
        private static string Post(string url, string pars, string authorization, Encoding encode)
        {
            #region 改version版本
            string strb = "";
            // On every call, writes the SchUseStrongCrypto DWORD under both the native and the
            // Wow6432Node .NET Framework keys in HKLM; CreateSubKey opens each key or creates it.
            // If the process cannot write there, the exception leaves Post and is handled by the
            // caller's catch.
            Microsoft.Win32.RegistryKey classesRoot = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey optionKey = classesRoot.CreateSubKey(@"SOFTWARE\Microsoft\.NETFramework\v4.0.30319");
            optionKey.SetValue("SchUseStrongCrypto", "00000001", Microsoft.Win32.RegistryValueKind.DWord);
            Microsoft.Win32.RegistryKey classesRoot64 = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey optionKey64 = classesRoot64.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\.NETFramework\v4.0.30319");
            optionKey64.SetValue("SchUseStrongCrypto", "00000001", Microsoft.Win32.RegistryValueKind.DWord);


            HttpWebRequest httpWebRequest = null;
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
            }
            else
            {
                httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
            }
            // ServicePointManager settings are process-wide, so certificate revocation checking
            // and this protocol set also apply to every later request in the application. The
            // protocol value combines two numeric flags with Tls.
            System.Net.ServicePointManager.CheckCertificateRevocationList = true;
            System.Net.ServicePointManager.SecurityProtocol = (System.Net.SecurityProtocolType)3072 | (System.Net.SecurityProtocolType)768 | System.Net.SecurityProtocolType.Tls;

            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            // The header must come from GetAuthorization on this same pars string, or the
            // signature will not match the body.
            httpWebRequest.Headers.Add("Authorization", authorization);
            httpWebRequest.Referer = null;
            httpWebRequest.AllowAutoRedirect = true;
            httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
            httpWebRequest.Accept = "*/*";
            byte[] buffer = encode.GetBytes(pars);
            // ContentLength is the encoded byte count, not the string length, so multi-byte UTF-8
            // characters are counted correctly.
            httpWebRequest.ContentLength = buffer.Length;
            using (Stream stream = httpWebRequest.GetRequestStream())
            {
                stream.Write(buffer, 0, buffer.Length);
                stream.Close();
            }
            HttpWebResponse httpWebResponse;
            try
            {
                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                Stream responseStream = httpWebResponse.GetResponseStream();
            }
            catch (System.Net.WebException ex)
            {
                // An HTTP error status raises WebException. Its response is kept so that the body,
                // such as the 502 page SalePay checks for, is still read and returned. When there
                // is no response at all, for example when no connection could be made, the
                // exception is rethrown.
                httpWebResponse = ex.Response as HttpWebResponse;
                if (httpWebResponse == null)
                    throw;
            }
            using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), encode))
            {
                strb = streamReader.ReadToEnd();
            }
            return strb;
            #endregion
        }

        #endregion




        /// <summary>
        /// Writes a plain-text receipt to path, replacing any earlier file. It repeats the receipt
        /// unionprint_num times from the ini file, with a default of 1. A non-numeric count throws,
        /// and a count of zero or less writes an empty file.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,string orgOrderNo,string OrderNo,string bankOrderNo,string actualMoney)
        {
            int print_num = 1;
            StringBuilder all_len = new StringBuilder();
            print_num = System.Convert.ToInt32(Ini.ReadString("UNIONPAY", "unionprint_num", "1"));//连续打印份数
            for (int i = 1; i <= print_num; i++)
            { //加换行符
                all_len.Append("           POS签购单           \r\n");
                all_len.Append("-------------------------------\r\n");
                all_len.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
                all_len.Append("日期时间: " + datetime + "\r\n");
                all_len.Append("金额: RMB " + money + "\r\n");
                // money is already in main units, while actualMoney arrives in hundredths and is
                // divided by 100. For example, money "12.5" and actualMoney "1150" print an actual
                // amount of 11.5 and a discount of 12.5 - 11.5 = 1.
                all_len.Append("实际金额: RMB " + (ConverHelper.ToDouble(actualMoney)/100).ToString() + "\r\n");
                all_len.Append("优惠金额: RMB " + (ConverHelper.ToDouble(money) - ConverHelper.ToDouble(actualMoney) / 100).ToString() + "\r\n");
                all_len.Append("交易类型: " + trade_type + "\r\n");
                // Each optional line is skipped when its argument is an empty string. orgOrderNo
                // prints under the status label, OrderNo under the order number and bankOrderNo
                // under payment details.
                if (orgOrderNo!="")all_len.Append("交易状态：" + orgOrderNo + "\r\n");
                if (OrderNo!="") all_len.Append("银商订单号：" + OrderNo + "\r\n");
                if (bankOrderNo!="") all_len.Append("付款详情：" + bankOrderNo + "\r\n");
                all_len.Append("-------------------------------\r\n");
                all_len.Append("            仅供参考             \r\n");
                // With more than one copy, six blank lines follow each copy to separate them on
                // paper.
                if (print_num > 1)
                    for (int j = 1; j < 7; j++)  all_len.Append("                              \r\n");
            }
            // Encoding.Default is the system ANSI code page, so the bytes of the Chinese labels
            // depend on the machine's language settings.
            byte[] print_buff = System.Text.Encoding.Default.GetBytes(all_len.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(print_buff, 0, print_buff.Length);
            fs.Close();
        }
        #region -- CheckValidationResult --
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }
        #endregion
    }
}

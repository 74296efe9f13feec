/*
 * Runs scan-code sales, refunds and reversals from the till against a payment gateway. The
 * gateway's base URL and its merchant, terminal and client identifiers come from the UNIONPAY
 * section of kmjxc.ini in the working directory. UnionPay_Sale and UnionPay_Return are the entry
 * points: each checks the MobilePay level and then hands off to SalePay, or to ReCallPay or
 * ReturnPay after the cashier picks a kind. Each operation builds a JSON body, signs it with
 * GetAuthorization, sends it through Post and branches on the errCode in the JSON answer, while a
 * pending sale is polled through QureyPay and then reversed by ReverseOrder. A success writes a
 * slip file through WritePrintFile and stores its path in PrintFile, and every outcome text goes
 * to msg on the shared Km_UnionPayParm.
 */
using System;
using talmenex.ElmeNo;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web.UI;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Every operation returns 1 on success and -1 on failure or cancellation, with the reason left
    /// in msg on the parameter object; only QureyPay has a third result, 0. The Url, postUrl and
    /// _auo_param fields are overwritten by each call, so one instance carries one transaction at a
    /// time.
    /// </summary>
    public class Km_UnionPayysyf : Km_UnionPayClass
    {
        #region 支付主体
        /// <summary>
        /// Set by UnionPay_Sale and UnionPay_Return. The worker methods take a parameter of the
        /// same name, which hides this field inside them, so they act on the object they were
        /// handed.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Full endpoint of the current request, rebuilt by each operation from Url plus its own
        /// path, such as /erp/bc/pay or /erp/bc/refund.
        /// </summary>
        private string postUrl;

        /// <summary>
        /// Base URL last read from the ini file. Each method reads it again before use, and the
        /// connection-error messages also quote it.
        /// </summary>
        private string Url;
        /// <summary>
        /// Handed to the settings dialog so that it edits the same file that Ini reads. The path is
        /// fixed from Environment.CurrentDirectory when the instance is created.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// str_name and str_ini are parallel arrays: the label shown to the cashier and the ini key
        /// it edits, index by index. They are passed to Km_UnionPayMsgInfo when a setting is
        /// missing, and their four keys are the same four that the operations check for emptiness.
        /// </summary>
        public Km_UnionPayysyf()
        {
            str_name = new string[] { "请求地址", "商户号", "终端号", "ClientId" };
            str_ini = new string[] { "Url", "merchantCode", "terminalCode", "ClientId" };
        }

        /// <summary>
        /// 扫码支付消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Values below 5 are rejected before any dialog or request. A MobilePay that is not a
            // number makes int.Parse throw here, before the try block, so that exception reaches
            // the caller instead of becoming a msg.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            try
            {
                // SalePay only yields 1 or -1; its message is already in msg, so this method only
                // passes the result on.
                if (SalePay(_auo_param) == 1)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                // This catch receives whatever SalePay lets escape, for example an index error
                // while building the item list, and turns it into msg.
                string str = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                // The two texts are the Chinese and English forms of the .NET message for a failed
                // send. When either matches, msg names the payment type and the configured URL
                // instead of quoting the raw exception.
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                }
                else
                    _auo_param.msg = str;
                return -1;
            }
        }
        /// <summary>
        /// 微信、支付宝退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Holds the 1 or -1 from whichever reversal path is chosen.
            int p = 0;
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            try
            {
                // The dialog blocks until the cashier chooses. Returns is empty on cancel and
                // "撤消交易" selects a reversal through ReCallPay; any other non-empty choice goes to
                // ReturnPay.
                Km_UnionRetTypeSelect AUI_UnionPay = new Km_UnionRetTypeSelect();
                AUI_UnionPay.ShowDialog();
                if (AUI_UnionPay.Returns == "")
                {
                    _auo_param.msg = "取消交易选择";
                    return -1;
                }
                else
                {
                    if (AUI_UnionPay.Returns == "撤消交易")
                    {
                        p = ReCallPay(_auo_param);
                    }
                    else
                    {
                        p = ReturnPay(_auo_param);
                    }
                    if (p == 1)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            catch (Exception e)
            {
                // Same mapping as in UnionPay_Sale: a failed send is reported with the configured
                // URL, and any other exception text is passed through unchanged.
                string str = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", str, null);
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                }
                else
                    _auo_param.msg = str;
                return -1;
            }
        }

        /// <summary>
        /// 消费交易
        /// </summary>
        /// <param name="_auo_param"></param>
        /// <returns></returns>
        public int SalePay(Km_UnionPayParm _auo_param)
        {
            // Only the continue after a 502 gateway page repeats this loop, and every other path
            // returns. A retry reads the settings again, builds a new merchantOrderId from the
            // current time and asks for a new pay code.
            while (true)
            {
                Url = Ini.ReadString("UNIONPAY", "Url", ""); ;
                postUrl = Url + "/erp/bc/pay";
                Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
                //拼接字段
                string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", ""); ;
                string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", ""); ;
                // Example: FlowNo "42" becomes "00000042", whose last six characters are "000042".
                // FlowNo "1234567" gives "234567", so only the low six characters survive. The
                // order id is CashNo, OperNo, the 14-digit timestamp and these six characters,
                // joined with no separators.
                string merchantOrderId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss")
                    + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6); //商户订单号由本地结算号+收银员编号+交易日期（yyyyMMddHHmmss）+凭证号组成。

                Ini.ReadString("UNIONPAY", "storeId", "");
                // Unlike the other keys, the fallback handed to ReadString here is not empty but
                // CashNo + "-" + OperNo, for example "01-1001".
                string operatorId = Ini.ReadString("UNIONPAY", "operatorId", _auo_param.CashNo + "-" + _auo_param.OperNo);
                string ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");

                // When any required setting is empty the cashier is asked to enter it. An empty
                // ReTurn from the dialog means the values were supplied, and the settings are
                // read again after the dialog closes.
                if (Url == "" || merchantCode == "" || terminalCode == "" || ClientId == "")
                {
                    Km_UnionPayMsgInfo AUI_UnionPay = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                    AUI_UnionPay.ShowDialog();
                    if (AUI_UnionPay.ReTurn != "")
                    {
                        _auo_param.msg = AUI_UnionPay.ReTurn;
                        return -1;
                    }
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    postUrl = Url + "/erp/bc/pay";
                    merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
                    terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
                    ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");
                }

                //付款码
                Km_UnionPaywayInfo AUI_Unionway = new Km_UnionPaywayInfo("W");
                // Mode "W" asks the cashier to scan or type the customer's pay code. An empty
                // Returns means the cashier cancelled, and nothing has been sent yet.
                AUI_Unionway.ShowDialog();
                string payCode = AUI_Unionway.Returns;
                if (payCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("merchantCode", merchantCode);
                dic.Add("terminalCode", terminalCode);
                // The amount is sent in hundredths as an integer string. 12.34 becomes "1234".
                // Math.Round rounds halves to even, so 0.125 gives 12.5 and then 12.
                dic.Add("transactionAmount", Math.Round(_auo_param.SaleMoney * 100).ToString());
                // Fixed numeric currency code sent with every sale.
                dic.Add("transactionCurrencyCode", "156");
                dic.Add("merchantOrderId", merchantOrderId);
                dic.Add("merchantRemark", "扫码支付");
                dic.Add("payMode", "CODE_SCAN");
                // Trimmed because the scanner or keyboard can leave spaces or line ends around the
                // code.
                dic.Add("payCode", payCode.Trim());
                dic.Add("storeId", "000");  //门店号必送
                dic.Add("operatorId", operatorId);

                //明细
                if (_auo_param.ItemNo != "")
                {
                    string[] st_itemno = _auo_param.ItemNo.Split(',');
                    string[] st_itemname = _auo_param.ItemName.Split(',');
                    string[] st_itemqty = _auo_param.SaleQty.Split(',');
                    string[] st_itemprice = _auo_param.SalePrice.Split(',');
                    YSSGoodsList[] Goods = new YSSGoodsList[st_itemno.Length];
                    for (int j = 0; j < st_itemno.Length; j++)
                    {
                        Goods[j] = new YSSGoodsList();
                        Goods[j].goodsId = st_itemno[j];
                        Goods[j].goodsName = st_itemname[j];
                        Goods[j].quantity = st_itemqty[j];
                        Goods[j].price = st_itemprice[j];
                        Goods[j].goodsCategory = "01";
                        Goods[j].discount = "0";
                        Goods[j].body = "商品扫码支付";
                    }
                    // The goods array is first turned into JSON text and added as a string, so
                    // inside message it travels as one string field holding JSON, not as a nested
                    // array.
                    dic.Add("goods", Json.ToJson(Goods));
                }

                // This exact text is both signed and posted. The signature covers its SHA-256, so
                // it must not change between GetAuthorization and Post.
                string message = Json.ToJson(dic);
                Km_Log.WriteLog("消费 传入json：" + message, "", null);
                // 时间戳 ,yyyyMMddHHmmss格式
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                // 随机字符串，长度小于16位
                string nonce = DateTime.Now.ToString("yyyyMMddHHmmss");
                // 鉴权Header
                string Authorization = GetAuthorization(ClientId, timestamp, nonce, message);
                Km_Log.WriteLog("消费 认证返回：" + Authorization, "", null);

                try
                {
                    // Post returns the body even for HTTP error statuses, which is why an HTML
                    // gateway page can reach the check below.
                    string response = Km_UnionPayysyf.Post(postUrl, message, Authorization, Encoding.UTF8);
                    Km_Log.WriteLog("消费 银行返回：" + response, "", null);
                    // A 502 from the gateway arrives as an HTML page rather than JSON, and it is
                    // recognised by these three substrings together. If the cashier answers
                    // anything but "取消", the loop restarts with a fresh order id and a fresh
                    // pay-code prompt.
                    if (response.Contains("502") && response.Contains("网关错误") && response.Contains("div"))
                    {
                        Km_UnionPayInfo UPI_502 = new Km_UnionPayInfo("消费异常：响应信息（502)网关错误,是否重新发起交易？");
                        UPI_502.ShowDialog();
                        if (UPI_502.Returns == "取消")
                        {
                            _auo_param.msg = "取消消费交易操作!";
                            Km_Log.WriteLog("响应信息（502)网关错误，取消了取消消费交易操作", "", null);
                            return -1;
                        }
                        Km_Log.WriteLog("消费异常：响应信息（502)网关错误,即将执行重新发起交易操作！", "", null);
                        continue;
                    }
                    // A body that is not JSON, or has no errCode or errInfo, throws here or on the
                    // next lines, and the catch below reports the exception text.
                    JObject jo = JsonConvert.DeserializeObject<JObject>(response);

                    string strerrCode = jo["errCode"].ToString();
                    string strerrInfo = jo["errInfo"].ToString();
                    // "00" is success and "PG" means the payment is still pending, for example
                    // while the customer confirms it. Any other code is a failure reported with
                    // the gateway's own code and text.
                    if (strerrCode == "00")
                    {
                        // The gateway's order id is logged and printed on the slip next to the
                        // local merchantOrderId.
                        string OrderOrderId = jo["orderId"].ToString();
                        Km_Log.WriteLog("银商订单号:" + OrderOrderId, "", null);
                        _auo_param.msg = "消费成功！";
                        //打印银联小票
                        string filepath = Environment.CurrentDirectory + "\\kmprintfile.txt";
                        // Same six-character flow number as in merchantOrderId, printed as the
                        // slip's serial number.
                        string blll = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(filepath, blll, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", merchantOrderId, OrderOrderId);
                        // PrintFile is set only when the slip was written, so callers can treat an
                        // empty PrintFile as no slip.
                        if (System.IO.File.Exists(filepath)) { _auo_param.PrintFile = filepath; }
                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    else if (strerrCode == "PG")
                    {
                        //查询订单 合计60S
                        string OrderOrderId = jo["orderId"].ToString();
                        // i runs from 1 to 12 and each query waits 5000 ms first, so polling lasts
                        // at least 12 × 5 s = 60 s. The thread that shows the dialogs is blocked
                        // for that time. From QureyPay, 1 ends with success, -1 ends with failure
                        // and 0 keeps polling.
                        for (int i = 1; i < 13; i++)
                        {
                            Thread.Sleep(5000);
                            int lll = QureyPay(i.ToString(), _auo_param, merchantOrderId, OrderOrderId);
                            if (lll == 1)
                            {
                                return 1;
                            }
                            else if (lll == -1)
                            {
                                return -1;
                            }
                        }
                        // After 12 pending answers a reverse is sent for that order and the sale
                        // is reported as failed locally.
                        ReverseOrder(_auo_param, OrderOrderId);
                        _auo_param.msg = "消费失败：消费超时60S，消费失败！";
                        return -1;
                    }
                    else
                    {
                        // The gateway's code and description are kept in msg so the cashier sees
                        // why the sale was refused.
                        _auo_param.msg = "消费失败！返回码:" + strerrCode + ";描述:" + strerrInfo;
                        Km_Log.WriteLog("消费失败！返回码:" + strerrCode + ";描述:" + strerrInfo, "", null);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    // Only exceptions from the request and the parsing land here, and no retry is
                    // made. The 502 retry above applies only when a page was actually returned.
                    string str = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                    Km_Log.WriteLog(str, "", null);
                    if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                    {
                        Url = Ini.ReadString("UNIONPAY", "Url", "");
                        _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                        return -1;
                    }
                    _auo_param.msg = "提示:" + str;
                    return -1;
                }
            }
        }

        /// <summary>
        /// 退货交易
        /// </summary>
        /// <param name="_auo_param"></param>
        /// <returns></returns>
        public int ReturnPay(Km_UnionPayParm _auo_param)
        {
            // Refund against an earlier sale, posted to /erp/bc/refund. It follows SalePay's steps
            // but has no retry loop, no 502 check and no pending state: only errCode "00" counts
            // as success.
            Url = Ini.ReadString("UNIONPAY", "Url", ""); ;
            postUrl = Url + "/erp/bc/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            //拼接字段
            string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", ""); ;
            string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", ""); ;
            // Built the same way as merchantOrderId, from till, operator, current time and
            // six-character flow number, so each refund attempt gets a new request id.
            string refundRequestId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            string ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");
            // Same rule as in SalePay: missing settings open the settings dialog, a non-empty
            // ReTurn aborts, and otherwise the values are read again.
            if (Url == "" || merchantCode == "" || terminalCode == "" || ClientId == "")
            {
                Km_UnionPayMsgInfo AUI_UnionPay = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                AUI_UnionPay.ShowDialog();
                if (AUI_UnionPay.ReTurn != "")
                {
                    _auo_param.msg = AUI_UnionPay.ReTurn;
                    return -1;
                }
                Url = Ini.ReadString("UNIONPAY", "Url", "");
                postUrl = Url + "/erp/bc/refund";
                merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
                terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
                ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");
            }

            //退货订单号
            Km_UnionPaywayInfo AUI_Unionway = new Km_UnionPaywayInfo("S");
            AUI_Unionway.ShowDialog();
            string OrderOrderId = AUI_Unionway.Returns;
            if (OrderOrderId == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantCode", merchantCode);
            dic.Add("terminalCode", terminalCode);
            dic.Add("originalOrderId", OrderOrderId);
            dic.Add("refundRequestId", refundRequestId);
            // The refund amount comes from the current SaleMoney, converted to hundredths as in
            // SalePay.
            dic.Add("transactionAmount", Math.Round(_auo_param.SaleMoney * 100).ToString());

            //明细
            if (_auo_param.ItemNo != "")
            {
                // Same parallel-list rule as in SalePay, but these items carry only id, name,
                // quantity and price.
                string[] st_itemno = _auo_param.ItemNo.Split(',');
                string[] st_itemname = _auo_param.ItemName.Split(',');
                string[] st_itemqty = _auo_param.SaleQty.Split(',');
                string[] st_itemprice = _auo_param.SalePrice.Split(',');
                YSSGoodsList[] Goods = new YSSGoodsList[st_itemno.Length];
                for (int j = 0; j < st_itemno.Length; j++)
                {
                    Goods[j] = new YSSGoodsList();
                    Goods[j].goodsId = st_itemno[j];
                    Goods[j].goodsName = st_itemname[j];
                    Goods[j].quantity = st_itemqty[j];
                    Goods[j].price = st_itemprice[j];
                }
                dic.Add("goods", Json.ToJson(Goods));
            }
            string message = Json.ToJson(dic);
            Km_Log.WriteLog("退货 传入json：" + message, "", null);
            // 时间戳 ,yyyyMMddHHmmss格式
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            // 随机字符串，长度小于16位
            string nonce = DateTime.Now.ToString("yyyyMMddHHmmss");
            // 鉴权Header
            string Authorization = GetAuthorization(ClientId, timestamp, nonce, message);
            Km_Log.WriteLog("退货 认证返回：" + Authorization, "", null);
            try
            {
                string response = Km_UnionPayysyf.Post(postUrl, message, Authorization, Encoding.UTF8);
                Km_Log.WriteLog("退货 银行返回：" + response, "", null);
                // Parse failures and missing fields throw into the catch below, as in SalePay.
                JObject jo = JsonConvert.DeserializeObject<JObject>(response);
                string strerrCode = jo["errCode"].ToString();
                string strerrInfo = jo["errInfo"].ToString();
                if (strerrCode == "00")
                {
                    _auo_param.msg = " 退货成功！";
                    //打印银联小票
                    string filepath = Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string blll = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The refund request id is printed as the merchant order number. No gateway
                    // order id is passed, so that block is left off the slip.
                    WritePrintFile(filepath, blll, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", refundRequestId, "");
                    if (System.IO.File.Exists(filepath)) { _auo_param.PrintFile = filepath; }
                    Km_Log.WriteLog("退货成功!", "", null);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败！返回码:" + strerrCode + ";描述:" + strerrInfo;
                    Km_Log.WriteLog("退货失败！返回码:" + strerrCode + ";描述:" + strerrInfo, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string str = "UnionPay_recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                    return -1;
                }
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 撤消交易
        /// </summary>
        /// <param name="_auo_param"></param>
        /// <returns></returns>
        public int ReCallPay(Km_UnionPayParm _auo_param)
        {
            // Reversal of an earlier sale, posted to /erp/bc/reverse. The body carries only the
            // identifiers and no amount or goods, and the rest follows ReturnPay step by step.
            Url = Ini.ReadString("UNIONPAY", "Url", ""); ;
            postUrl = Url + "/erp/bc/reverse";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);
            //拼接字段
            string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", ""); ;
            string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", ""); ;
            // New request id with the same layout as the sale's merchantOrderId.
            string refundRequestId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss")
               + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            string ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");
            if (Url == "" || merchantCode == "" || terminalCode == "" || ClientId == "")
            {
                Km_UnionPayMsgInfo AUI_UnionPay = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                AUI_UnionPay.ShowDialog();
                if (AUI_UnionPay.ReTurn != "")
                {
                    _auo_param.msg = AUI_UnionPay.ReTurn;
                    return -1;
                }
                Url = Ini.ReadString("UNIONPAY", "Url", "");
                postUrl = Url + "/erp/bc/reverse";
                merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", "");
                terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", "");
                ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");
            }

            //撤销交易订单号
            Km_UnionPaywayInfo AUI_Unionway = new Km_UnionPaywayInfo("S");
            AUI_Unionway.ShowDialog();
            string OrderOrderId = AUI_Unionway.Returns;
            if (OrderOrderId == "")
            {
                _auo_param.msg = "取消微信支付宝撤销操作!";
                return -1;
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantCode", merchantCode);
            dic.Add("terminalCode", terminalCode);
            dic.Add("originalOrderId", OrderOrderId);
            dic.Add("refundRequestId", refundRequestId);

            string message = Json.ToJson(dic);
            Km_Log.WriteLog("撤销 传入json：" + message, "", null);
            // 时间戳 ,yyyyMMddHHmmss格式
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            // 随机字符串，长度小于16位
            string nonce = DateTime.Now.ToString("yyyyMMddHHmmss");
            // 鉴权Header
            string Authorization = GetAuthorization(ClientId, timestamp, nonce, message);
            Km_Log.WriteLog("撤销 认证返回：" + Authorization, "", null);
            try
            {
                string response = Km_UnionPayysyf.Post(postUrl, message, Authorization, Encoding.UTF8);
                Km_Log.WriteLog("撤销 银行返回：" + response, "", null);
                JObject jo = JsonConvert.DeserializeObject<JObject>(response);
                string strerrCode = jo["errCode"].ToString();
                string strerrInfo = jo["errInfo"].ToString();
                if (strerrCode == "00")
                {
                    _auo_param.msg = "撤销成功！";
                    //打印银联小票
                    string filepath = Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string blll = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The slip shows SaleMoney even though the reversal request itself sends no
                    // amount.
                    WritePrintFile(filepath, blll, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", refundRequestId, "");
                    if (System.IO.File.Exists(filepath)) { _auo_param.PrintFile = filepath; }
                    Km_Log.WriteLog("撤销成功!", "", null);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "撤销失败！返回码:" + strerrCode + ";描述:" + strerrInfo;
                    Km_Log.WriteLog("撤销失败！返回码:" + strerrCode + ";描述:" + strerrInfo, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string str = "UnionPay_recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                if (str.Contains("基础连接已经关闭: 发送时发生错误") || str.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    Url = Ini.ReadString("UNIONPAY", "Url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Url + "]连接异常!";
                    return -1;
                }
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// Polled by SalePay while a sale is pending; i is only used in the log and message texts.
        /// It returns 1 once the order status is TRADE_SUCCESS, 0 when the query succeeds with any
        /// other status, and -1 on a refused query or an exception. It reads the ini settings
        /// directly and never opens the settings dialog.
        /// </summary>
        public int QureyPay(string i, Km_UnionPayParm _auo_param, string merchantOrderId, string originalOrderId)//1消费查询
        {
            Url = Ini.ReadString("UNIONPAY", "Url", ""); ;
            postUrl = Url + "/erp/bc/query";
            Km_Log.WriteLog("第" + i + "次查询 地址 ==> " + postUrl, "", null);
            //拼接字段
            string merchantCode = Ini.ReadString("UNIONPAY", "merchantCode", ""); ;
            string terminalCode = Ini.ReadString("UNIONPAY", "terminalCode", ""); ;
            string ClientId = Ini.ReadString("UNIONPAY", "ClientId", "");
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantCode", merchantCode);
            dic.Add("terminalCode", terminalCode);
            dic.Add("merchantOrderId", merchantOrderId);
            // Both the local merchantOrderId and the gateway's orderId from the "PG" answer are
            // sent to identify the order.
            dic.Add("originalOrderId", originalOrderId);

            string message = Json.ToJson(dic);
            Km_Log.WriteLog("第" + i + "次查询 传入json：" + message, "", null);
            // 时间戳 ,yyyyMMddHHmmss格式
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            // 随机字符串，长度小于16位
            string nonce = DateTime.Now.ToString("yyyyMMddHHmmss");
            // 鉴权Header
            string Authorization = GetAuthorization(ClientId, timestamp, nonce, message);
            Km_Log.WriteLog("第" + i + "次查询 认证返回：" + Authorization, "", null);
            try
            {
                string response = Km_UnionPayysyf.Post(postUrl, message, Authorization, Encoding.UTF8);
                Km_Log.WriteLog("第" + i + "次查询 银行返回：" + response, "", null);
                JObject jo = JsonConvert.DeserializeObject<JObject>(response);
                string strerrCode = jo["errCode"].ToString();
                string strerrInfo = jo["errInfo"].ToString();
                if (strerrCode == "00")
                {
                    string orderStatus = jo["orderStatus"].ToString();
                    string OrderOrderId = jo["orderId"].ToString();
                    Km_Log.WriteLog("银商订单号:" + OrderOrderId + ";订单状态:" + orderStatus, "", null);
                    // Only TRADE_SUCCESS counts as paid. Here the slip is written with the same
                    // fields SalePay uses on an immediate success.
                    if (orderStatus == "TRADE_SUCCESS")
                    {
                        _auo_param.msg = "消费成功！";
                        //打印银联小票...
                        string filepath = Environment.CurrentDirectory + "\\kmprintfile.txt";
                        string blll = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(filepath, blll, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", merchantOrderId, originalOrderId);
                        if (System.IO.File.Exists(filepath)) { _auo_param.PrintFile = filepath; }
                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    // Any other status, including one the gateway may never change, makes SalePay
                    // wait and ask again until its 12 tries run out.
                    return 0;
                }
                else
                {
                    // A refused query stops polling at once and the sale is reported as failed,
                    // without the reversal that follows a timeout.
                    _auo_param.msg = "第" + i + "次查询失败！返回码:" + strerrCode + ";描述:" + strerrInfo;
                    Km_Log.WriteLog("第" + i + "次查询失败！返回码:" + strerrCode + ";描述:" + strerrInfo, "", null);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // A network or parse failure on a single query also ends polling, with -1.
                string str = "第" + i + "次查询 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(str, "", null);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// Reversal sent after a sale stayed pending through all 12 queries. It uses the same
        /// request layout as ReCallPay but has no dialogs, and the timestamp doubles as the nonce.
        /// Its answer and any exception are only logged, so SalePay's failure message is set
        /// whatever happens here.
        /// </summary>
        private void ReverseOrder(Km_UnionPayParm _auo_param, string originalOrderId)
        {
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("merchantCode", Ini.ReadString("UNIONPAY", "merchantCode", ""));
                dic.Add("terminalCode", Ini.ReadString("UNIONPAY", "terminalCode", ""));
                dic.Add("originalOrderId", originalOrderId);
                dic.Add("refundRequestId", _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6));
                string message = Json.ToJson(dic);
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                string Authorization = GetAuthorization(Ini.ReadString("UNIONPAY", "ClientId", ""), timestamp, timestamp, message);
                string response = Km_UnionPayysyf.Post(Ini.ReadString("UNIONPAY", "Url", "") + "/erp/bc/reverse", message, Authorization, Encoding.UTF8);
                Km_Log.WriteLog("超时撤销 银行返回：" + response, "", null);
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("超时撤销 异常:" + e.Message, "", null);
            }
        }
        #endregion

        #region bank
        /// <summary>
        /// Builds the OPEN-BODY-SIG Authorization header. The body's SHA-256 is written as 64
        /// lower-case hex characters and appended to ClientId, timestamp and nonce with no
        /// separators. That string is signed with HMAC-SHA256 keyed by ClientId's ASCII bytes, and
        /// the 32-byte result becomes 44 Base64 characters.
        /// </summary>
        private static string GetAuthorization(string ClientId, string timestamp, string nonce, string body)
        {
            // 待签名字符串,注意顺序
            SHA256CryptoServiceProvider sHA256CryptoServiceProvider = new SHA256CryptoServiceProvider();
            // The hash is taken over the UTF-8 bytes, the same encoding Post uses for the body, so
            // the digest matches what is actually sent.
            byte[] bySignBody = sHA256CryptoServiceProvider.ComputeHash(Encoding.UTF8.GetBytes(body));
            StringBuilder strHashHexBody = new StringBuilder();
            for (int i = 0; i < bySignBody.Length; i++)
            {
                // "x2" gives two lower-case hex digits per byte, 0x0A becoming "0a", so 32 bytes
                // always make 64 characters.
                strHashHexBody.Append(bySignBody[i].ToString("x2"));
            }

            ASCIIEncoding encoding = new ASCIIEncoding();

            // ASCIIEncoding turns each character outside ASCII into '?', so only ASCII ClientId
            // values are used as the key unchanged.
            byte[] keyByte = encoding.GetBytes(ClientId);
            // 构建待签名的字符串
            string message = ClientId + timestamp + nonce + strHashHexBody.ToString();
            byte[] messageBytes = encoding.GetBytes(message);
            string Authorization;
            using (HMACSHA256 hmacsha256 = new HMACSHA256(keyByte))
            {
                // 生成base64编码的应答消息数字摘要
                String Signature = System.Convert.ToBase64String(hmacsha256.ComputeHash(messageBytes));
                // 构建鉴权Header
                Authorization = "OPEN-BODY-SIG ClientId=\"" + ClientId + "\", Timestamp=\"" + timestamp
                + "\", Nonce=\"" + nonce + "\", Signature=\"" + Signature + "\"";
            }
            return Authorization;
        }

        /// <summary>
        /// Posts pars as a JSON body with the given Authorization header and returns the whole
        /// response text decoded with encode. The callers parse that text themselves.
        /// </summary>
        private static string Post(string url, string pars, string authorization, Encoding encode)
        {
            string strResult = "";
            // Every request writes SchUseStrongCrypto under HKLM for both the native and WOW64
            // views. This needs write access to HKLM; a failure here is logged and the request is
            // still sent.
            try
            {
            Microsoft.Win32.RegistryKey _HKLM = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey key2013 = _HKLM.CreateSubKey(@"SOFTWARE\Microsoft\.NETFramework\v4.0.30319");
            key2013.SetValue("SchUseStrongCrypto", "00000001", Microsoft.Win32.RegistryValueKind.DWord);

            Microsoft.Win32.RegistryKey key2013_64 = _HKLM.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\.NETFramework\v4.0.30319");//64位系统
            key2013_64.SetValue("SchUseStrongCrypto", "00000001", Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception rex)
            {
                Km_Log.WriteLog("注册表写入异常:" + rex.Message, "", null);
            }

            HttpWebRequest request = null;
            request = (HttpWebRequest)WebRequest.Create(url);
            // ServicePointManager settings apply to the whole process, so these lines also affect
            // every later HTTPS request made anywhere in it.
            ServicePointManager.CheckCertificateRevocationList = true;
            ServicePointManager.SecurityProtocol = (SecurityProtocolType)768 | (SecurityProtocolType)3072; // TLS 1.1 | TLS 1.2
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Authorization", authorization);
            request.Referer = null;
            request.AllowAutoRedirect = true;
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
            request.Accept = "*/*";
            // ContentLength must be the byte count, not the character count. "扫码支付" is 4
            // characters but 12 bytes in UTF-8.
            byte[] bs = encode.GetBytes(pars);
            request.ContentLength = bs.Length;
            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
            }
            HttpWebResponse response;
            try
            {
                // GetResponse throws WebException on HTTP error statuses. The catch takes the
                // response from the exception, so the error page is still read and returned below.
                response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
            }
            catch (WebException ex)
            {
                response = (HttpWebResponse)ex.Response;
            }
            // The reader decodes with the same encoding that was used to send the body.
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), encode))
            {
                strResult = sr.ReadToEnd();
            }
            return strResult;
        }
        /// <summary>
        /// Accepts a server certificate only when no SSL policy error was reported. The signature
        /// matches RemoteCertificateValidationCallback.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 打印银联小票
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type">【消费 / SALE】【撤销 / RECALL】【退货 / RETURN】</param>
        /// <param name="orgOrderNo">商户订单号</param>
        /// <param name="OrderNo">银商订单号</param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string orgOrderNo, string OrderNo)
        {
            int crpf_num = 1;
            StringBuilder sr_string = new StringBuilder();
            // Read on every call, so a changed copy count applies from the next slip on.
            crpf_num = Convert.ToInt32(Ini.ReadString("UNIONPAY", "unionprint_num", "1"));
            for (int k = 1; k <= crpf_num; k++)
            {
                sr_string.Append("           POS签购单           \r\n");
                sr_string.Append("-------------------------------\r\n");
                sr_string.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
                sr_string.Append("日期时间: " + datetime + "\r\n");
                sr_string.Append("金额: RMB " + money + "\r\n");
                sr_string.Append("交易类型: " + trade_type + "\r\n");
                // An empty order number leaves out its heading and value, as happens with refund
                // and reversal slips, which pass no gateway order id.
                if (orgOrderNo != "")
                {
                    sr_string.Append("商户订单号：\r\n");
                    sr_string.Append(orgOrderNo + "\r\n");
                }

                if (OrderNo != "")
                {
                    sr_string.Append("银商订单号：\r\n");
                    sr_string.Append(OrderNo + "\r\n");
                }

                sr_string.Append("-------------------------------\r\n");
                sr_string.Append("            仅供参考             \r\n");
                // With more than one copy, six blank lines follow each copy to separate them.
                // Setting unionprint_num to "2" gives two slips, each followed by six blank lines.
                if (crpf_num > 1)
                {
                    for (int l = 1; l < 7; l++)
                    {
                        sr_string.Append("                              \r\n");
                    }
                }
            }

            // Encoding.Default is the system's ANSI code page on .NET Framework, so the Chinese
            // headings are stored in that code page rather than UTF-8.
            byte[] sr_sring_byte = System.Text.Encoding.Default.GetBytes(sr_string.ToString());
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(sr_sring_byte, 0, sr_sring_byte.Length);
            fs.Close();
        }
        #endregion

        /// <summary>
        ///接口名
        /// </summary>
        public static string UnionType = "YSYF:银联商务悦收银5*Km_UnionPayysyf";
    }
    /// <summary>
    /// String-only holder for a payment result, so amounts and times stay in the text form
    /// received.
    /// </summary>
    public class YSDPayReslutInfo
    {
        public string resultCode { get; set; }	 //应答码
        public string resultMessage { get; set; }	 //应答描述
        public string merchantNo { get; set; }	 //商户编号
        public string terminalNo { get; set; }	 //终端编号
        public string traceNo { get; set; }	 //流水号
        public string batchNo { get; set; }	 //批次号
        public string transAmount { get; set; }	 //交易金额
        public string transTime { get; set; }	 //交易时间
        public string cposOrderId { get; set; }	 //商户订单号
        public string referNo { get; set; }	 //检索号
        public string itpOrderId { get; set; }	 //银商订单号
        public string chnOrderId { get; set; }	 //渠道方订单号
        public string orderStatus { get; set; }	 //订单状态
        public string tradeChannel { get; set; }	 //交易渠道
        public string errorDesc { get; set; }	 //错误描述
        public string outletName { get; set; }	 //门店名称
        public string payUserInfo { get; set; }	 //微信、支付宝账户信息
        public string paidTime { get; set; }	 //微信、支付宝支付时间
    }

    /// <summary>
    /// String-only holder for a query result; besides the payment fields it carries the channel
    /// fee.
    /// </summary>
    public class YSDSearchReslutInfo
    {
        public string resultCode { get; set; }	 //应答码
        public string resultMessage { get; set; }	 //应答描述
        public string terminalNo { get; set; }	 //终端编号
        public string traceNo { get; set; }	 //流水号
        public string batchNo { get; set; }	 //批次号
        public string transAmount { get; set; }	 //交易金额
        public string transTime { get; set; }	 //交易时间
        public string cposOrderId { get; set; }	 //商户订单号
        public string itpOrderId { get; set; }	 //银商订单号
        public string chnOrderId { get; set; }	 //渠道方订单号
        public string orderStatus { get; set; }	 //订单状态
        public string tradeChannel { get; set; }	 //交易渠道
        public string errorDesc { get; set; }	 //错误描述
        public string outletName { get; set; }	 //门店名称
        public string payUserInfo { get; set; }	 //微信、支付宝账户信息
        public string paidTime { get; set; }	 //微信、支付宝支付时间
        public string payChannelCharge { get; set; }	 //交易手续费
    }

    /// <summary>
    /// String-only holder for a refund result, with both the original and the refunded amount.
    /// </summary>
    public class YSDRefundReslutInfo
    {
        public string resultCode { get; set; }	 //应答码
        public string resultMessage { get; set; }	 //应答描述
        public string merchantNo { get; set; }	 //商户编号
        public string terminalNo { get; set; }	 //终端编号
        public string traceNo { get; set; }	 //流水号
        public string batchNo { get; set; }	 //批次号
        public string transAmount { get; set; }	 //交易金额
        public string refundAmount { get; set; }	 //退款金额
        public string transTime { get; set; }	 //交易时间
        public string referNo { get; set; }	 //检索参考号
        public string itpOrderId { get; set; }	 //银商订单号
        public string chnOrderId { get; set; }	 //渠道方订单号
        public string refundOrderId { get; set; }	 //渠道退款单号
        public string refundStatus { get; set; }	 //退款交易状态
        public string tradeChannel { get; set; }	 //交易渠道
        public string errorDesc { get; set; }	 //错误描述
    }
    /// <summary>
    /// String-only holder for a refund query; its refund details are held in one refundDetailList
    /// object.
    /// </summary>
    public class YSDRefundQuerReslutInfo
    {
        public string resultCode { get; set; }	 //应答码
        public string resultMessage { get; set; }	 //应答描述
        public string merchantNo { get; set; }	 //商户编号
        public string terminalNo { get; set; }	 //终端编号
        public string traceNo { get; set; }	 //流水号
        public string batchNo { get; set; }	 //批次号
        public string transAmount { get; set; }	 //交易金额
        public string transTime { get; set; }	 //交易时间
        public string itpOrderId { get; set; }	 //银商订单号
        public string cposOrderId { get; set; }	 //商户订单号
        public string tradeChannel { get; set; }	 //交易渠道
        public refundDetailList refundDetailList { get; set; }	 //退款明细列表
    }
    /// <summary>
    /// One refund entry: its order number, amount, time, status, flag and error text, all kept as
    /// strings.
    /// </summary>
    public class refundDetailList
    {
        public string mchtRefundNo { get; set; }	 //退款订单号
        public string refundAmount { get; set; }	 //退款金额
        public string transTime { get; set; }	 //交易时间
        public string refundStatus { get; set; }	 //退款交易状态
        public string refundFlag { get; set; }	 //退款标志
        public string errorDesc { get; set; }	 //错误描述
    }
}

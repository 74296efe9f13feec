/*
 * Sends card-less sale and refund requests to a pay gateway whose address and credentials are read
 * from the UNIONPAY section of kmjxc.ini, and reports the outcome back through the shared
 * Km_UnionPayParm object. UnionPay_Sale and UnionPay_Return fill in missing credentials through a
 * settings dialog, take a code or trade id from an input dialog, and build a parameter dictionary.
 * They sign it with createSign, post it as JSON through DoPost and parse errCode and errMsg from
 * the reply. A sale still in progress is polled through SearchPayStatus, and if it never settles a
 * cashier confirms it by hand in CheckOrder. Every success writes a receipt text file through
 * WritePrintFile and points PrintFile at it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayqs : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the parameter object of the current call; SearchPayStatus, CheckOrder and the
        /// receipt code read FlowNo, OperNo and SaleMoney from it, so each public entry point must
        /// assign it before calling them.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// The ini path is fixed from the working directory when the object is built, so a later
        /// change of directory does not move it.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");     //实例化Ini文件类
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";     //Ini文件的路径名称
        //用于第三方接口授权的信息录入显示。
        public Km_UnionPayqs()
        {
            //授权录入信息         
            str_name = new string[] { "请求地址", "developerId", "门店Id", "密钥key" };//显示名称
            // Paired by index with str_name, so each label shown in the settings dialog edits the
            // ini key at the same position; the two arrays must keep the same length and order.
            str_ini = new string[] { "url", "developerId", "shopId", "signKey" };  //保存程序中的参数s
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // A MobilePay level below 5 blocks the sale before any ini read or network call; the
            // value must be a numeric string for Int32.Parse.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // The configured base url, or the built-in default when the key is absent, gets the
            // fixed endpoint path appended, so the ini value must not end in that path itself.
            string url = Ini.ReadString("UNIONPAY", "url", "https://pos.weixincore.com") + "/open/Pay/microPayV2"; 
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            string privatekey = Ini.ReadString("UNIONPAY", "signKey", "");        //签名用的key值
            string orderNo = NewPayOrderNo(0);                     //交易单号
            string deveoperidStr = Ini.ReadString("UNIONPAY", "developerId", "");//developerid
            string shopidStr = Ini.ReadString("UNIONPAY", "shopId", "");//shopid
            // The amount is sent in the smallest currency unit, so SaleMoney is multiplied by 100
            // before it becomes a string.
            string amountStr = (_auo_param.SaleMoney * 100).ToString();         //交易金额(建议商户统一处理为整数分)
            string timestampStr = DateTime.Now.ToString("yyyyMMddHHmmss");    //时间戳
            // The settings dialog opens only when one of the three values needed for signing is
            // empty; the url has a default and is not checked.
            if (deveoperidStr == "" || shopidStr == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo vinin = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                vinin.ShowDialog();
                // The settings dialog only stops the sale when it returns a non-empty ReTurn.
                // Otherwise the developerId, shopId and key are read again, so values just
                // entered are the ones sent.
                if (vinin.ReTurn != "")
                {
                    _auo_param.msg = vinin.ReTurn;
                    return -1;
                }
                privatekey = Ini.ReadString("UNIONPAY", "signKey", "");
                deveoperidStr = Ini.ReadString("UNIONPAY", "developerId", "");
                shopidStr = Ini.ReadString("UNIONPAY", "shopId", "");
            }
            // The input dialog's Returns value becomes authCode; an empty value counts as a
            // cancelled sale and nothing is sent.
            string authCode = "";

            Km_UnionPaywayInfo vinint = new Km_UnionPaywayInfo("W");
            vinint.ShowDialog();
            authCode = vinint.Returns;
            if (authCode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            //银商插件传参数：

            Dictionary<Object, Object> obj = new Dictionary<Object, Object>();
            obj.Add("developerId", deveoperidStr);
            obj.Add("terminalType", "1");//1:安卓 2：IOS
            obj.Add("shopId", shopidStr);
            obj.Add("outTradeId", orderNo);
            obj.Add("payAmount", amountStr);
            obj.Add("authCode", authCode);
            obj.Add("timestamp", timestampStr);
            obj.Add("nonceStr", "0123456789"); ;
            // The signature is computed before "sign" is added, so the dictionary that gets
            // serialized carries it alongside the fields it covers.
            string signStr1 = createSign(privatekey, obj);
            Km_Log.WriteLog("加签 ==> " + signStr1, "", null);

            obj.Add("sign", signStr1);
            string jsonStr = Json.ToJson(obj);
            Km_Log.WriteLog("消费 传入json：" + jsonStr, "", null);


            try
            {
                String downloadString = DoPost(url, jsonStr, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + downloadString, "", null);
                JObject jo_main = JsonConvert.DeserializeObject<JObject>(downloadString);
                // A reply without errCode or errMsg yields null from the JObject indexer, so
                // ToString throws and the catch block reports the error text.
                string retcode = jo_main["errCode"].ToString();
                string retMsg = jo_main["errMsg"].ToString();
                Km_Log.WriteLog("消费函数读取响应码：retcode=" + retcode + ";描述：" + retMsg, "", null);

                // Only errCode "0" carries a tradeInfo object; payStatus then separates a settled
                // sale, one the customer is still confirming, and any other state.
                if (retcode == "0")
                {
                    JObject jo_1 = JsonConvert.DeserializeObject<JObject>(jo_main["tradeInfo"].ToString());
                    string payStatus = jo_1["payStatus"].ToString();
                    string tradeId = jo_1["tradeId"].ToString();
                    if (payStatus == "SUCCESS")
                    {
                        Km_Log.WriteLog("消费成功！系统流水号:" + tradeId, "", null);
                        String string_file = Km_Log.AppDir + "\\kmprintfile.txt";
                        // Left-pads FlowNo with zeros and keeps the last six characters: "42"
                        // becomes "00000042" and then "000042", while "1234567" becomes "234567".
                        string flowNostr = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(string_file, flowNostr, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", tradeId, orderNo, "");
                        // PrintFile is set only if the receipt file exists after writing, so the
                        // caller never gets a path that is not on disk.
                        if (System.IO.File.Exists(string_file)) { _auo_param.PrintFile = string_file; }
                        _auo_param.msg = "消费成功！";                        
                        return 1;
                    }
                    else if (payStatus == "USERPAYING")
                    {
                        // Polls at most 30 times with a 3 second pause before each query, about 90
                        // seconds plus request time; only a result of 1 ends the loop early, so
                        // both "not yet" (0) and query errors (-1) just go on to the next attempt.
                        int i = 1;

                        while (i < 31)
                        {
                            Thread.Sleep(3000);
                            int j = SearchPayStatus(i.ToString(), _auo_param, tradeId);
                            if (j == 1)
                            {
                                Km_Log.WriteLog("消费成功！系统流水id:" + tradeId, "", null);
                                String string_file1 = Km_Log.AppDir + "\\kmprintfile.txt";
                                string flowNostr1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(string_file1, flowNostr1, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", tradeId, orderNo, "");
                                if (System.IO.File.Exists(string_file1)) { _auo_param.PrintFile = string_file1; }
                                _auo_param.msg = "消费成功！";                                
                                return 1;
                            }
                            else
                            {
                                i++;
                            }

                        }
                        // After the last poll the result is unknown, so the cashier decides
                        // through CheckOrder instead of the sale being reported as failed.
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "", null);
                        string uniona_Order = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号："+tradeId;
                        string flowNostr2 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(flowNostr2, "消费 / SALE", tradeId, uniona_Order);
                    }
                    else
                    {
                        // Any payStatus other than SUCCESS or USERPAYING also goes to manual
                        // confirmation with the gateway trade id shown.
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "", null);
                        string uniona_Order = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + tradeId;
                        string flowNostr2 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(flowNostr2, "消费 / SALE", tradeId, uniona_Order);
                    }
                }
                else
                {
                    // A non-zero errCode means the gateway rejected the request, so the sale fails
                    // at once with its code and text.
                    _auo_param.msg = "消费失败：" + retcode + ";错误描述：" + retMsg;
                    Km_Log.WriteLog("消费失败：" + retcode + ";错误描述：" + retMsg, "", null);
                    return -1;
                }

            }
            catch (Exception he)
            {

                string str_return1 = "UnionPay_sale 返回数据：异常:" + he.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_return1, null);
                // The connection-closed text is matched in both its Chinese and English wording so
                // either system language gets the message naming the configured domain.
                if (str_return1.Contains("基础连接已经关闭: 发送时发生错误") || str_return1.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string url1 = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + url1 + "]连接异常!";
                }
                else
                    _auo_param.msg = str_return1;
                return -1;
            }
        }
        //查询函数
        private int SearchPayStatus(string i, Km_UnionPayParm auo_param,string tradeId)
        {
            // Reassigns the shared parameter object so a failure text written here lands on the
            // same object the caller returns.
            _auo_param = auo_param;


            string url = Ini.ReadString("UNIONPAY", "url", "https://pos.weixincore.com") + "/open/Pay/orderQuery";
            Km_Log.WriteLog("第" + i + "次查询 请求地址 ==> " + url, "", null);

            string privatekey = Ini.ReadString("UNIONPAY", "signKey", "");       //签名用的key值;
            string deveoperidStr = Ini.ReadString("UNIONPAY", "developerId", "");    //developerid
            string shopidStr = Ini.ReadString("UNIONPAY", "shopId", "");//shopid
            string timestampStr = DateTime.Now.ToString("yyyyMMddHHmmss");    //时间戳

            Dictionary<Object, Object> obj = new Dictionary<Object, Object>();
            obj.Add("developerId", deveoperidStr);
            // The query is keyed by the gateway's tradeId from the sale reply, not by the locally
            // generated order number.
            obj.Add("tradeId", tradeId);
            obj.Add("terminalType", "1");//1:安卓 2：IOS
            obj.Add("shopId", shopidStr);
            obj.Add("timestamp", timestampStr);
            obj.Add("nonceStr", "0123456789"); ;
            string signStr = createSign(privatekey, obj);
            Km_Log.WriteLog("第" + i + "次查询 加签 ==> " + signStr, "", null);

            obj.Add("sign", signStr);
            string jsonStr = Json.ToJson(obj);
            Km_Log.WriteLog("第" + i + "次查询 传入json：" + jsonStr, "", null);
            try
            {
                String downloadString = DoPost(url, jsonStr, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("第" + i + "次查询  银行返回=====>：" + downloadString, "", null);
                JObject jo_main = JsonConvert.DeserializeObject<JObject>(downloadString);
                string retcode = jo_main["errCode"].ToString();
                string retMsg = jo_main["errMsg"].ToString();
                Km_Log.WriteLog("第" + i + "次查询 读取响应码：retcode=" + retcode + ";描述：" + retMsg, "", null);
                if (retcode == "0")
                {
                    JObject jo_1 = JsonConvert.DeserializeObject<JObject>(jo_main["tradeInfo"].ToString());
                    string payStatus = jo_1["payStatus"].ToString();
                    // outTradeId is read here but has no effect on the result.
                    string outTradeId = jo_1["outTradeId"].ToString();
                    if (payStatus == "SUCCESS")
                    {
                        return 1;
                    }
                    return 0;
                }
                else
                {
                    // The message set on failure can later be replaced by the sale's success or
                    // manual confirmation text.
                    _auo_param.msg = "第" + i + "次查询 失败：" + retcode + ";错误描述：" + retMsg;
                    Km_Log.WriteLog("第" + i + "次查询失败：" + retcode + ";错误描述：" + retMsg, "", null);
                    return -1;
                }
            }
            catch (Exception he)
            {

                string str_return1 = "第" + i + "次查询 返回数据：异常:" + he.Message.ToString();
                Km_Log.WriteLog(str_return1, "", null);
                _auo_param.msg = "提示:" + str_return1;
                return -1;
            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Same MobilePay level check as the sale; a refund below level 5 is refused before any
            // other step.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string url = Ini.ReadString("UNIONPAY", "url", "https://pos.weixincore.com") + "/open/Pay/refund";
            Km_Log.WriteLog("地址 ==> " + url, "", null);
            string privatekey = Ini.ReadString("UNIONPAY", "signKey", "");        //签名用的key值
            string deveoperidStr = Ini.ReadString("UNIONPAY", "developerId", "");//developerid
            string shopidStr = Ini.ReadString("UNIONPAY", "shopId", "");//shopid
            // The refund fee is the whole SaleMoney in the smallest unit, so the amount given by
            // the caller sets how much is refunded.
            string amountStr = (_auo_param.SaleMoney * 100).ToString();         //交易金额(建议商户统一处理为整数分)
            string timestampStr = DateTime.Now.ToString("yyyyMMddHHmmss");    //时间戳
            //银联退货前需要的资料*********************
            if (deveoperidStr == "" || shopidStr == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo vint = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                vint.ShowDialog();
                if (vint.ReTurn != "")
                {
                    _auo_param.msg = vint.ReTurn;
                    return -1;
                }
                privatekey = Ini.ReadString("UNIONPAY", "signKey", "");
                deveoperidStr = Ini.ReadString("UNIONPAY", "developerId", "");
                shopidStr = Ini.ReadString("UNIONPAY", "shopId", "");
            }
            string out_trade_no = "";

            // The dialog's Returns value is sent as the gateway tradeId of the sale to refund; an
            // empty value cancels the refund.
            Km_UnionPaywayInfo vinint = new Km_UnionPaywayInfo("M");
            vinint.ShowDialog();
            out_trade_no = vinint.Returns;
            if (out_trade_no == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            //银联插件传参*************************
            Dictionary<Object, Object> obj = new Dictionary<Object, Object>();
            obj.Add("developerId", deveoperidStr);
            obj.Add("terminalType", "1");//1:安卓 2：IOS
            obj.Add("shopId", shopidStr);
            obj.Add("tradeId", out_trade_no);
            obj.Add("refundFee", amountStr);
            obj.Add("timestamp", timestampStr);
            obj.Add("nonceStr", "0123456789");
            string signStr1 = createSign(privatekey, obj);
            Km_Log.WriteLog("加签 ==> " + signStr1, "", null);

            obj.Add("sign", signStr1);
            string jsonStr = Json.ToJson(obj);
            Km_Log.WriteLog("退货 传入json：" + jsonStr, "", null);

            try
            {
                String downloadString = DoPost(url, jsonStr, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("退货 银行返回=====>：" + downloadString, "", null);
                JObject jo_main = JsonConvert.DeserializeObject<JObject>(downloadString);
                string retcode = jo_main["errCode"].ToString();
                string retMsg = jo_main["errMsg"].ToString();
                Km_Log.WriteLog("退货 读取响应码：retcode=" + retcode + ";描述：" + retMsg, "", null);
                if (retcode == "0")
                {
                    // A good reply nests its result in refundInfo, where refundStatus "1" is the
                    // only value treated as a completed refund.
                    JObject jo_1 = JsonConvert.DeserializeObject<JObject>(jo_main["refundInfo"].ToString());
                    string returnstatus = jo_1["refundStatus"].ToString();
                    if (returnstatus == "1")//returnstatus为1，表示退货成功
                    {
                        Km_Log.WriteLog("退货成功！", "", null);
                        String string_file = Km_Log.AppDir + "\\kmprintfile.txt";
                        string flowNostr = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The refund receipt lists the entered trade id as the system order number
                        // and leaves out the merchant order number.
                        WritePrintFile(string_file, flowNostr, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / REFUND", out_trade_no, "", "");
                        if (System.IO.File.Exists(string_file)) { _auo_param.PrintFile = string_file; }
                        _auo_param.msg = "退货成功！";                        
                        return 1;
                    }
                    else
                    {
                        // errCode "0" with any other refundStatus is still reported as a failure,
                        // with that status appended to the message.
                        _auo_param.msg = "退货失败：" + retcode + ";错误描述：" + retMsg + ";状态：" + returnstatus;
                        Km_Log.WriteLog("退货失败：" + retcode + ";错误描述：" + retMsg + ";状态：" + returnstatus, "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "退货失败：" + retcode + ";错误描述：" + retMsg;
                    Km_Log.WriteLog("退货失败：" + retcode + ";错误描述：" + retMsg, "", null);
                    return -1;
                }

            }
            catch (Exception he)
            {
                string str_return1 = "退货 返回数据：异常:" + he.Message.ToString();
                Km_Log.WriteLog("UnionPay", str_return1, null);

                // Same connection-closed matching as the sale, so a refund that cannot reach the
                // host reports the configured domain.
                if (str_return1.Contains("基础连接已经关闭: 发送时发生错误") || str_return1.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string url1 = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + url1 + "]连接异常!";
                }
                else
                    _auo_param.msg = str_return1;
                return -1;
            }
        }
        //加签过程
        private string createSign(string privatekey, System.Collections.IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();

            // Keys are copied and sorted with the default comparer, so the caller's insertion
            // order does not affect the signature.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            foreach (string k in akeys)
            {
                // Every value must be a string or null, because each one is cast to String.
                String v = (String)parameter[k];
                // Empty or null values are left out, and so are the "sign" and "key" entries, so
                // the secret is appended only once, at the end.
                if (v != null && !"".CompareTo(v).Equals(0)
                       && !"sign".CompareTo(k).Equals(0) && !"key".CompareTo(k).Equals(0))
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            sb.Append("key=" + privatekey);
            return MD5Util.GetMD5(sb.ToString(), "utf-8").ToUpper();

        }

        /// <summary>  
        /// 正式的https请求  
        /// </summary>  
        /// <returns></returns>  
        private String DoPost(String url, String postData, String contentType, String acceptType)
        {
            try
            {
                // The certificate callback is set on ServicePointManager, which applies to every
                // later HTTPS request in the process, not only this one.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                req.ContentType = contentType;
                req.Accept = acceptType;
                req.Method = "POST";
                req.KeepAlive = false;
                // A 20 second limit on the request; a timeout raises a WebException that reaches
                // the caller's catch block.
                req.Timeout = 20000;
                req.GetRequestStream();

                byte[] data = Encoding.UTF8.GetBytes(postData);

                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }

                // The reply body is decoded as UTF-8 whatever charset the server declares.
                return new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("DoPost:" + e.Message, "", null);
                // The exception is logged here and thrown again, so callers still build their own
                // message from it.
                throw e;
            }
        }
        /// <summary>  
        /// 用于验证服务器证书是否可用  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="certificate"></param>  
        /// <param name="chain"></param>  
        /// <param name="sslPolicyErrors"></param>  
        /// <returns></returns>  
        private Boolean ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {

            // Accepts the server certificate only when the platform found no chain, name or
            // availability error.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        //查询确认交易结果
        private int CheckOrder(string order_no, string trade_type, string out_trade_no,string ErrMsg)
        {
            FrmEndOrderByCasher vinint = new FrmEndOrderByCasher(ErrMsg);
            vinint.ShowDialog();
            if (vinint.Union_Result)
            {
                String string_file1 = Km_Log.AppDir + "\\ kmprintfile.txt";
                _auo_param.msg = ("交易成功（人工确认）");
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                WritePrintFile(string_file1, order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "", "");

                if (System.IO.File.Exists(string_file1)) { _auo_param.PrintFile = string_file1; }
                // The order number entered in the confirmation dialog is kept in CardNo, after a
                // fixed prefix that marks the result as manually confirmed.
                _auo_param.CardNo = "人工确认" + vinint.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = ("交易失败:人工确认交易结果失败！");
                return -1;
            }
        }
        /// <summary>
        /// 生成打印文件的函数
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string tradeid, string outTradeId, string transactionId)
        {
            StringBuilder print_data = new StringBuilder();
            print_data.Append("           POS签购单           \r\n");
            print_data.Append("-------------------------------\r\n");
            print_data.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            print_data.Append("日期时间: " + datetime + "\r\n");
            print_data.Append("金额: RMB " + money + "\r\n");
            print_data.Append("交易类型: " + trade_type + "\r\n");
            // Each id line is written only when its value is non-empty; every call shown passes an
            // empty transactionId, so that line never appears.
            if(tradeid != "") { print_data.Append("系统订单号：" + tradeid + "\r\n"); }
            if(outTradeId != "") { print_data.Append("商户订单号：" + outTradeId + "\r\n"); }
            if(transactionId != "") { print_data.Append("银联订单号：" + transactionId + "\r\n"); }
            print_data.Append("-------------------------------\r\n");
            print_data.Append("            仅供参考             \r\n");
            // Encoding.Default uses the system's ANSI code page, so the Chinese labels are stored
            // in that code page rather than UTF-8.
            Byte[] info = System.Text.Encoding.Default.GetBytes(print_data.ToString());
            System.IO.FileStream fs = new
               System.IO.FileStream(path, System.IO.FileMode.Create,
               System.IO.FileAccess.Write);
            fs.Write(info, 0, info.Length);
            fs.Close();
        }
        /// <summary>
        /// The text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "QS:齐商银行开放平台5*Km_UnionPayqs";
    }
}

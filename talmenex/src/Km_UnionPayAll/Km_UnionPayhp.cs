/*
 * Takes QR-code payments and refunds through an HTTP payment service. Each call checks a license
 * level in MobilePay, loads credentials from the UNIONPAY section of kmjxc.ini through
 * checksetting, collects request parameters in a dictionary, signs them with createSign and posts
 * them as a query string. The JSON reply is deserialized into a result class; on success a
 * plain-text receipt is written and its path returned in PrintFile. A sale whose outcome is
 * unclear is followed by status queries through Refresh. checksetting must run before createSign,
 * because the signature uses the appsecret field it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayhp : Km_UnionPayClass
    {
        /// <summary>
        /// The credential fields are filled lazily and then kept for the life of the instance, so
        /// the ini file is read again for a field only while that field is empty.
        /// </summary>
        string appid;//由商support提供的合作伙伴ID
        string appsecret;//由商support提供的合作伙伴密钥Appsecret
        string modelNum;//机型
        string manufacturer;//生产厂商

        /// <summary>
        /// Payment, refund and status-query endpoints; every request sends its parameters in the
        /// URL and an empty body.
        /// </summary>
        private string url_sk = "https://pay.sc.189.cn/haipay/micropay";
        private string url_tk = "https://pay.sc.189.cn/haipay/refund";
        private string url_sx = "https://pay.sc.189.cn/haipay/refresh";

        /// <summary>
        /// Text tag for this provider: a code before the ':' and this class's name after the '*'.
        /// </summary>
        public static string UnionType = "HP:好码齐聚合支付5*Km_UnionPayhp";

        /// <summary>
        /// IniFileStr is handed to the settings dialog and Ini reads the same path, so the values
        /// the dialog saves are the ones checksetting reads back.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory+"\\kmjxc.ini");

         public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string errmsg;
            Dictionary<string, string> paySendPara = new Dictionary<string, string>();
            UnionPayParm = auo_param;
            // MobilePay must parse as an integer of at least 5; a non-numeric value makes
            // int.Parse throw, and this method does not catch it.
            if (int.Parse(UnionPayParm.MobilePay)<5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (checksetting(out errmsg) == false)//设置检查
            {
                UnionPayParm.msg = errmsg;
                return -1;
            }
            Km_UnionPaywayInfo w = new Km_UnionPaywayInfo("N");
            w.ShowDialog();
            // Returns is trimmed, and an empty code means the operator cancelled, so nothing is
            // sent.
            string auth_code = w.Returns.Trim();
            if (auth_code == "")
            {
                UnionPayParm.msg = "取消好码齐刷卡消费操作！";
                return -1;
            }
            //商户id
            paySendPara.Add("appid", appid); //必填 
            // The amount is in cents without padding: SaleMoney 12.34 gives "1234".
            paySendPara.Add("total_amount", System.Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());//订单总金额
            paySendPara.Add("auth_code", auth_code);//必填! 
            paySendPara.Add("nonce_str", createNonceStr()); //必填!
            string out_trade_no = GetUnionOrderNo();
            // The order number is cut to its first 32 characters; the same value is printed on the
            // receipt and used in the status queries.
            if (out_trade_no.Length > 32)
                out_trade_no = out_trade_no.Substring(0, 32);
            paySendPara.Add("out_trade_no", out_trade_no);//商户系统订单唯一标识,必须保证唯一性。
            paySendPara.Add("version", "V1.0");
            paySendPara.Add("deviceType", "K0");
            paySendPara.Add("modelNum", modelNum);
            paySendPara.Add("manufacturer", manufacturer);
           
            // createSign adds a sign entry to the dictionary, so it must run after every other
            // parameter is added and only once per dictionary; a second call would throw on the
            // duplicate key.
            createSign(appsecret, paySendPara);//调用生成签名方法



            //拼接请求地址
            string text = "";
            // Values are appended exactly as stored, joined with '&', and the trailing '&' is
            // trimmed next.
            foreach (KeyValuePair<string, string> keyValue in paySendPara)
            {
                text = text + keyValue.Key + "=" + keyValue.Value + "&";
            }
            text = text.TrimEnd('&');
            string URLname = url_sk+"?"+text;
            Km_Log.WriteLog("消费访问地址：" + URLname, "", null);
            RequestHelper aa = new RequestHelper();
            string result = aa.SendDataByPost(URLname, "", "application/x-www-form-urlencoded", "application/json");
            Km_Log.WriteLog("消费函数银行返回=====>：" + result, "", null);

            // An empty response gives no data, which is read as an unknown state; a response that
            // is not valid JSON still throws, and nothing here catches that.
            Hp_SaleInfo data = JsonConvert.DeserializeObject<Hp_SaleInfo>(result);
            // A JSON null or empty reply leaves data null; replacing it with an empty object keeps
            // the checks below from dereferencing null.
            if (data == null) data = new Hp_SaleInfo();

            // Null fields become empty strings so the comparisons below never see null.
            if (string.IsNullOrEmpty(data.code)) data.code = "";
            if (string.IsNullOrEmpty(data.trade_state)) data.trade_state = "";
            // Code "0" with state 1 is success and with state 2 a decline; code "0" with any other
            // state falls through to the check below and is polled.
            if (data.code == "0")
            {
                if (data.trade_state == "1")
                {
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                    // The receipt uses the truncated order number as serial and the platform trade
                    // id as order number; PrintFile is set only if the file exists after writing.
                    string file = Km_Log.AppDir + "\\ kmprintfile.txt";
                    this.WritePrintFile(file, out_trade_no, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), UnionPayParm.SaleMoney.ToString(),
                        "消费/ SALE",data.trade_id);
                    if (System.IO.File.Exists(file))
                    {
                        UnionPayParm.PrintFile = file;
                    }
                    return 1;
                }
                else if (data.trade_state == "2")
                {
                    UnionPayParm.msg = "消费失败:" + data.err_msg;
                    return -1;
                }
            }
            // Polling starts only when the code is none of 200, 201, 202 and 300 and the state is
            // neither 1 nor 2. For example, code "0" with an empty state, or an empty reply, is
            // polled, while code "200" goes straight to the failure branch.
            if (data.code != "200" && data.code != "201" && data.code != "202" && data.code != "202" && data.code != "300" && data.trade_state != "1" && data.trade_state != "2")//交易状态未知
            {
                Hp_Refresh orderInfo = new Hp_Refresh();
                // The status is queried up to three times, each after a 5-second wait, so the
                // customer can confirm on the phone. It stops early on state 1 (paid) or 2 (declined).
                for (int i = 1; i <= 3; i++)
                {
                    System.Threading.Thread.Sleep(5000);
                    // Both ids are passed; if the first reply had no trade_id, Refresh leaves it
                    // out and queries by order number alone.
                    Refresh(UnionPayParm, data.trade_id, out_trade_no, out orderInfo);
                    if (orderInfo.trade_state == "1")
                    {
                        UnionPayParm.msg = "消费成功";
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                        string file = Km_Log.AppDir + "\\ kmprintfile.txt";
                        // The receipt written after polling uses FlowNo as its serial and the
                        // trade id from the status query.
                        this.WritePrintFile(file, UnionPayParm.FlowNo, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), UnionPayParm.SaleMoney.ToString(),
                            "消费/ SALE", orderInfo.trade_id);
                        if (System.IO.File.Exists(file))
                        {
                            UnionPayParm.PrintFile = file;
                        }
                        return 1;
                    }
                    else if (orderInfo.trade_state == "2")
                    {
                        UnionPayParm.msg = "消费失败:" + orderInfo.err_msg;
                        return -1;
                    }
                }
                // After three queries without state 1 or 2, the sale is reported as failed with
                // the last query's error text, which may be empty.
                UnionPayParm.msg = "消费失败:" + orderInfo.err_msg;
                return -1;
            }
            else
            {
                string msg = "";
                // When err_msg is empty only the return code is logged, and msg stays empty.
                if (!string.IsNullOrEmpty(data.err_msg))
                {
                    msg = "消费失败:" + data.err_msg;
                }
                else
                {
                    Km_Log.WriteLog("消费失败：返回码[" + data.code + "]", "", null);
                }
                Km_Log.WriteLog(msg, "", null);
                UnionPayParm.msg = msg;
                return -1;
            }
        }
        /// <summary>
        /// Queries an order by merchant order number and/or platform trade id; whichever is empty
        /// is left out. orderInfo is replaced by whatever the deserializer returns, or by an empty
        /// result when the response is empty.
        /// </summary>
        void Refresh(Km_UnionPayParm auo_param,string trade_id, string order_no, out Hp_Refresh orderInfo)//刷新查询
        {
            orderInfo = new Hp_Refresh();
            Dictionary<string, string> paySendPara = new Dictionary<string, string>();
            // This also sets UnionPayParm to the object passed in, which during a sale is the
            // object the sale already holds.
            UnionPayParm = auo_param;
            paySendPara.Add("appid", appid); 
            //商户原消费订单号
            if (!string.IsNullOrEmpty(order_no))
            {
                paySendPara.Add("out_trade_no", order_no);
            }
            //小票芝麻凭证订单号
            if (!string.IsNullOrEmpty(trade_id))
            {
                paySendPara.Add("trade_id", trade_id);
            }

            paySendPara.Add("nonce_str", createNonceStr());
            paySendPara.Add("version", "V1.0");

            // The request is signed like the sale request, so the secret loaded by checksetting
            // must already be set.
            createSign(appsecret, paySendPara);//调用生成签名方法
            //拼接请求地址
            string text = "";
            foreach (KeyValuePair<string, string> keyValue in paySendPara)
            {
                text = text + keyValue.Key + "=" + keyValue.Value + "&";
            }
            text = text.TrimEnd('&');
            string URLname = url_sx + "?" + text;
            Km_Log.WriteLog("同步订单状态访问地址：" + URLname, "", null);
            RequestHelper aa = new RequestHelper();
            string result = aa.SendDataByPost(URLname, "", "application/x-www-form-urlencoded", "application/json");
            Km_Log.WriteLog("同步订单状态访问地址银行返回=====>：" + result, "", null);
            // A reply that is not valid JSON throws here and propagates out through the sale's
            // polling loop.
            Hp_Refresh data = JsonConvert.DeserializeObject<Hp_Refresh>(result);
            orderInfo = data ?? new Hp_Refresh();
        }
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string errmsg;
            Dictionary<string, string> paySendPara = new Dictionary<string, string>();
            UnionPayParm = auo_param;
            if (int.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (checksetting(out errmsg) == false)//设置检查
            {
                UnionPayParm.msg = errmsg;
                return -1;
            }
            // The dialog supplies OrgSerialNo and OrgAuthId; RetType on the shared object is reset
            // to empty once it closes.
            Km_UnionRetMemoBankFormhp w = new Km_UnionRetMemoBankFormhp(UnionPayParm);
            w.ShowDialog();
            UnionPayParm.RetType = "";
            if (w.Returns == "")
            {
                UnionPayParm.msg = "取消好码齐退货操作";
                return -1;
            }
            string OrgSerialNo = w.OrgSerialNo;//原商户订单号
            string OrgAuthId = w.OrgAuthId;//原平台交易号
            // At least one of the original order number and the original trade id is required;
            // whichever is empty is left out of the request.
            if (string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
            {
                UnionPayParm.msg = "退货参数未填写，退货失败！";
                return -1;
            }

            //商户id
            paySendPara.Add("appid", appid); //必填 
            // The refund amount is in cents and is taken from SaleMoney, so the amount refunded is
            // whatever the caller set there.
            paySendPara.Add("refund_fee", System.Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString());//退款金额
            //商品原订单号
            if (!string.IsNullOrEmpty(OrgSerialNo))
            {
                paySendPara.Add("out_trade_no", OrgSerialNo);
            }
            //原平台交易号
            if (!string.IsNullOrEmpty(OrgAuthId))
            {
                paySendPara.Add("trade_id", OrgAuthId);
            }
            // A new merchant refund number, cut to 32 characters, identifies this refund and is
            // printed as the receipt serial.
            string out_refund_no = GetUnionOrderNo();
            if (out_refund_no.Length > 32)
                out_refund_no = out_refund_no.Substring(0, 32);
            paySendPara.Add("out_refund_no", out_refund_no);//商户系统订单唯一标识,必须保证唯一性。
            paySendPara.Add("nonce_str", createNonceStr()); //必填!
            paySendPara.Add("version", "V1.0");
            paySendPara.Add("deviceType", "K0");
            paySendPara.Add("modelNum", modelNum);
            paySendPara.Add("manufacturer", manufacturer);

            createSign(appsecret, paySendPara);//调用生成签名方法
            //拼接请求地址
            string text = "";
            foreach (KeyValuePair<string, string> keyValue in paySendPara)
            {
                text = text + keyValue.Key + "=" + keyValue.Value + "&";
            }
            text = text.TrimEnd('&');
            string URLname = url_tk + "?" + text;
            Km_Log.WriteLog("退货访问地址：" + URLname, "", null);
            RequestHelper aa = new RequestHelper();
            string result = aa.SendDataByPost(URLname, "", "application/x-www-form-urlencoded", "application/json");
            Km_Log.WriteLog("退货函数银行返回=====>：" + result, "", null);
            Hp_ReturnInfo data = JsonConvert.DeserializeObject<Hp_ReturnInfo>(result);
            if (data == null) data = new Hp_ReturnInfo();
            // Only code "0" counts as success. Refunds get no status polling, and a null or empty
            // reply falls to the failure branch.
            if (data.code == "0")
            {
                UnionPayParm.msg = "退货成功";
                Km_Log.WriteLog("退货成功！", "", null);
                string file = Km_Log.AppDir + "\\ kmprintfile.txt";
                this.WritePrintFile(file, out_refund_no, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), UnionPayParm.SaleMoney.ToString(),
                    "退货/ RETURN", data.haipay_refund_id);
                if (System.IO.File.Exists(file))
                {
                    UnionPayParm.PrintFile = file;
                }
                return 1;
            }
            else
            {
                string msg = "";
                if (!string.IsNullOrEmpty(data.err_msg))
                {
                    msg = "退货失败：" + data.err_msg;
                }
                else
                {
                    Km_Log.WriteLog("退货失败：返回码[" + data.code + "]", "", null);
                }
                Km_Log.WriteLog(msg, "", null);
                UnionPayParm.msg = msg;
                return -1;
            }
        }
        /// <summary>
        /// Each credential is read from the ini file only while its field is empty. If any of the
        /// four is still empty, a dialog is shown whose labels in Text1 and keys in strSeek
        /// correspond by position. A non-empty ReTurn from it is returned as the error; otherwise
        /// all four values are read again from the file.
        /// </summary>
        private bool checksetting(out string errmsg)
        {
            errmsg = "";
            {
                if (string.IsNullOrEmpty(appid))
                {
                    appid = Ini.ReadString("UNIONPAY", "hp_appid", "");
                }
                if (string.IsNullOrEmpty(modelNum))
                {
                    modelNum = Ini.ReadString("UNIONPAY", "hp_modelNum", "");
                }
                if (string.IsNullOrEmpty(manufacturer))
                {
                    manufacturer = Ini.ReadString("UNIONPAY", "hp_manufacturer", "");
                }
                if (string.IsNullOrEmpty(appsecret))
                {
                    appsecret = Ini.ReadString("UNIONPAY", "hp_appsecret", "");
                }
                if (string.IsNullOrEmpty(appid) || string.IsNullOrEmpty(appsecret) || string.IsNullOrEmpty(modelNum) || string.IsNullOrEmpty(manufacturer))
                {
                    string[] Text1 = { "商户appid", "API密钥", "设备类型", "生产厂商" };
                    string[] strSeek = { "hp_appid", "hp_appsecret", "hp_modelNum", "hp_manufacturer" };

                    Km_UnionPayMsgInfo w = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, Text1, strSeek, "");
                    w.ShowDialog();
                    if (w.ReTurn != "")
                    {
                        errmsg = w.ReTurn;
                        return false;
                    }
                    appid = Ini.ReadString("UNIONPAY", "hp_appid", "");
                    appsecret = Ini.ReadString("UNIONPAY", "hp_appsecret", "");
                    modelNum = Ini.ReadString("UNIONPAY", "hp_modelNum", "");
                    manufacturer = Ini.ReadString("UNIONPAY", "hp_manufacturer", "");
                }
            }
            return true;
        }
        /// <summary>
        /// 传参数签名
        /// </summary>
        /// <param name="privatekey">参数签名密钥</param>
        /// <param name="parameter">参数</param>
        private static void createSign(string privatekey, IDictionary parameter)
        {
            // Keys are sorted, entries with a null or empty value and the keys sign and appsecret
            // are skipped, and appsecret= plus the secret is appended last. For appid a, nonce_str
            // 123 and version V1.0 the signed text is
            // appid=a&nonce_str=123&version=V1.0&appsecret= followed by the secret. Its MD5 from
            // MD5Util is uppercased and added under sign.
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                // An empty value is left out of the signature, but the callers still send it in
                // the query string.
                if (null != v && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0 && "appsecret".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            sb.Append("appsecret=" + privatekey);
            string sign = MD5Util.GetMD5(sb.ToString(), "utf-8").ToUpper();
            parameter.Add("sign", sign);
        }
        //打印输出文件
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string OrderNo)
        {
            //1、生成签购单数据
            StringBuilder str = new StringBuilder();
            // Fixed-layout receipt; the order-number line is added only when OrderNo differs from
            // the empty string.
            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            if (OrderNo != "")
            {
                str.Append("好码齐订单号：" + OrderNo + "\r\n");
            }
            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");
            //2、将签购单数据写入文件中
            byte[] data = System.Text.Encoding.Default.GetBytes(str.ToString());
            // The text is encoded with Encoding.Default, and FileMode.Create truncates any earlier
            // receipt at the same path.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }
        private string getrandom()
        {
            // Next's upper bound is exclusive, so the result lies between 100 and 998.
            return new Random().Next(100, 999).ToString();
        }
        private static string createNonceStr()
        {
            StringBuilder sb = new StringBuilder(32);
            byte[] buf = new byte[1];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                while (sb.Length < 32)
                {
                    rng.GetBytes(buf);
                    // Bytes 250 to 255 are rejected so that each digit gets exactly 25 of the 250
                    // accepted byte values; byte 137, for example, gives '7'. The loop runs until
                    // 32 digits are collected.
                    if (buf[0] < 250)
                    {
                        sb.Append((char)('0' + buf[0] % 10));
                    }
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Json.NET matches these properties to the reply's field names; in this file only trade_state,
    /// trade_id and err_msg are read from it.
    /// </summary>
    public class Hp_Refresh//刷新查询
    {
        public string code { get; set; }
        public string err_msg { get; set; }
        public string trade_state { get; set; }
        public string total_amount { get; set; }
        public string refund_amount { get; set; }
        public string out_trade_no { get; set; }
        public string trade_id { get; set; }
        public string pay_time { get; set; }
        public string discountable_amount { get; set; }
        public string discount_coupon { get; set; }
        public string body { get; set; }
        public string detail { get; set; }
        public string pay_type { get; set; }
        public string attach { get; set; }
        public string note { get; set; }
    }
}

/*
 * Takes payments and refunds by a scanned customer code through a remote pay API, as a subclass of
 * Km_UnionPayClass. UnionPay_Sale and UnionPay_Return store the caller's Km_UnionPayParm in the
 * inherited UnionPayParm and hand control to the base class's Pay_Main or Return_Main. Pay_Detail,
 * Pay_Search and Return_Detail read that shared UnionPayParm and the UNIONPAY section of
 * kmjxc.ini, so UnionPayParm must be set before they run. Each request fills a string dictionary,
 * signs it with CreateSign, turns it into the URL query with datasort, posts an empty body and
 * parses the JSON reply. Three result classes at the end hold response fields as plain string
 * properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Builds every request from ini settings plus UnionPayParm; results are 1 for success, 0 for a
    /// payment still pending and -1 for failure, with the reason in UnionPayParm.msg.
    /// </summary>
    public class Km_UnionPayjhkf : Km_UnionPayClass
    {
        private Km_UnionPayParm auo_param;//传入数据
        /// <summary>
        /// The path is fixed when the object is built, so the ini file used is the one in whichever
        /// directory is current at that moment.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// The same path as text, passed to the settings dialog so that it edits the file Ini
        /// reads.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        public static string UnionType = "JHKF:建行开放平台API接口5*Km_UnionPayjhkf";

        public Km_UnionPayjhkf()
        {
            // str_name holds the labels shown by the settings dialog and str_ini the ini key at
            // the same index, so both arrays must keep the same length and order.
            str_name = new string[] { "appid", "md5秘钥", "openid" };
            str_ini = new string[] { "appid", "md5key", "openid" };

            funType = "5";
        }
        /// <summary>
        /// Stores the parameter before delegating, because the detail methods read cash register,
        /// operator and amount from UnionPayParm rather than from an argument.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }

        /// <summary>
        /// Same hand-off as UnionPay_Sale, for the refund path.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        /// <summary>
        /// postUrl is reset to a fixed endpoint at the start of each request and then extended with
        /// the signed query.
        /// </summary>
        private string postUrl, Url;

        /// <summary>
        /// Sends one pay request for the code read from the scanner dialog. Trade state 1 returns 1
        /// and puts trade_id in UnionPayParm.CardNo. Trade state 0 returns 0 and leaves the
        /// generated merchant number in payparm.OrderNo, with PayType set to Pay, so that
        /// Pay_Search can query it. Anything else returns -1.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            string code = "";
            // The default 1 means no openid, and the key is then left out of the request.
            string openid = Ini.ReadString("UNIONPAY", "openid", "1");
            string out_trade_no = NewPayOrderNo(0); //生成商户订单号
            string md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");

            // Left-pads with zeros and keeps the last three characters: CashNo "7" gives "0007"
            // and then "007", and "12345" gives "345". OperNo4 does the same with four digits.
            string CashNo32 = ("000" + UnionPayParm.CashNo.Trim()).Substring(("000" + UnionPayParm.CashNo.Trim()).Length - 3, 3);
            string OperNo4 = ("0000" + UnionPayParm.OperNo.Trim()).Substring(("0000" + UnionPayParm.OperNo.Trim()).Length - 4, 4);
            // The nonce is 3 register digits, 4 operator digits, 17 timestamp digits to the
            // millisecond, and then RandomStr(8).
            string nonce_str = CashNo32 + OperNo4 + DateTime.Now.ToString("yyyyMMddHHmmssfff") + RandomStr(8);
            //判断数据文件是否有appid
            if (appid == "" || md5key == "")
            {
                // If appid or md5key is missing, the settings dialog opens. A non-empty ReTurn
                // aborts with that text as the message; an empty one lets the request continue
                // with the values already read above.
                talmenex.Km_UnionPayMsgInfo km_dh = new Km_UnionPayMsgInfo(this.UnionPayParm, IniFileStr, str_name, str_ini, "如openid参数没有，默认填1！");
                km_dh.ShowDialog();
                if (km_dh.ReTurn != "")
                {
                    UnionPayParm.msg = km_dh.ReTurn;
                    return -1;
                }
            }
            //获取扫码枪的扫码串
            Km_UnionPaywayInfo auo_call_g = new Km_UnionPaywayInfo("W");
            // Blocks on the scan dialog. An empty Returns is taken as the cashier cancelling.
            auo_call_g.ShowDialog();
            code = auo_call_g.Returns;
            if (code == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            postUrl = "http://openapi.byhxdz.com/haipay/micropay";
            Dictionary<string, Object> dd = new Dictionary<string, Object>();
            dd.Add("appid", appid);
            // Converts the amount to the smallest currency unit, rounding halves away from zero:
            // 12.30 gives 1230 and 0.125 gives 12.5, which becomes 13.
            dd.Add("total_amount", ((long)Math.Round(UnionPayParm.SaleMoney * 100, MidpointRounding.AwayFromZero)).ToString());
            dd.Add("auth_code", code.Trim());
            dd.Add("nonce_str", nonce_str);
            dd.Add("out_trade_no", out_trade_no);
            dd.Add("version", "V1.0");
            if (openid != "1")
            {
                dd.Add("openid", openid);
            }
            // The note carries the untrimmed register and operator numbers joined by "--".
            dd.Add("note", UnionPayParm.CashNo + "--" + UnionPayParm.OperNo);

            //加签
            string sign = CreateSign(dd, md5key);
            Km_Log.WriteLog("消费 加签 ==> " + sign);
            // sign is added only after CreateSign has run, so it is left out of the signed text
            // but still sorted into the query.
            dd.Add("sign", sign);
            string bizContent = datasort(dd);
            // Every parameter travels in the URL query, joined exactly as datasort builds it with
            // no URL encoding; the POST body is empty.
            postUrl = postUrl + "?" + bizContent;
            Km_Log.WriteLog("消费 开始请求：" + postUrl);
            try
            {
                #region 5、与银行交互
                string postdata = ClassDoPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("消费 银行返回:" + postdata.ToString());
                JObject response = JsonConvert.DeserializeObject<JObject>(postdata);
                // A reply without code gives null, and the ToString call then throws, so the catch
                // returns -1.
                string rcode = ((object)response["code"]).ToString();
                string desc = "";
                // err_msg is read only when that text appears somewhere in the raw reply;
                // otherwise desc stays empty.
                if (postdata.Contains("err_msg"))
                    desc = ((object)response["err_msg"]).ToString();
                // A code other than "0" is a business failure, and trade_state is not looked at.
                if (rcode != "0")
                {
                    Km_Log.WriteLog("消费 业务返回码:" + rcode + ";业务返回码描述：" + desc);
                    this.UnionPayParm.msg = "消费失败！返应码:" + rcode + ";返回码描述:" + desc;
                    return -1;
                }
                //读取返回参数
                string trade_state = ((object)response["trade_state"]).ToString();
                string trade_id = ((object)response["trade_id"]).ToString();
                Km_Log.WriteLog("消费 系统订单号:" + trade_id + ";交易状态:" + trade_state);
                if (trade_state == "1") //成功
                {
                    this.UnionPayParm.msg = "消费成功！";
                    UnionPayParm.CardNo = trade_id;
                    return 1;
                }

                // Pending: the caller gets 0 and the order number to query.
                if (trade_state == "0") //处理中
                {
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = out_trade_no;
                    return 0;
                }

                // Any other trade_state, for example "2", is reported as a failure together with
                // the code, desc and state.
                this.UnionPayParm.msg = "消费失败！响应码:" + rcode + "描述:" + desc + "订单状态是:" + trade_state;
                return -1;
                #endregion
            }
            catch (System.Exception e)
            {
                // Exceptions from the network call, JSON parsing or a missing field all become -1,
                // with the exception text as the message.
                string msg = "消费 返回数据：异常:" + e.Message.ToString(); ;
                Km_Log.WriteLog(msg);
                UnionPayParm.msg = msg;
                return -1;
            }
        }

        /// <summary>
        /// Queries the refresh endpoint for the order whose number Pay_Detail left in
        /// payparm.OrderNo, and maps the reply the same way: 1 success, 0 still pending with the
        /// number kept, -1 failure. TryCount is used only in log lines.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            string mercId = Ini.ReadString("UNIONPAY", "mercId", "");
            string out_trade_no = payparm.OrderNo; //商户订单号
            string md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            string appid = Ini.ReadString("UNIONPAY", "appId", "");
            string CashNo32 = ("000" + UnionPayParm.CashNo.Trim()).Substring(("000" + UnionPayParm.CashNo.Trim()).Length - 3, 3);
            string OperNo4 = ("0000" + UnionPayParm.OperNo.Trim()).Substring(("0000" + UnionPayParm.OperNo.Trim()).Length - 4, 4);
            string nonce_str = CashNo32 + OperNo4 + DateTime.Now.ToString("yyyyMMddHHmmssfff") + RandomStr(8);

            postUrl = "http://openapi.byhxdz.com/haipay/refresh";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            Dictionary<string, Object> dd = new Dictionary<string, Object>();

            dd.Add("appid", appid);
            dd.Add("nonce_str", nonce_str);
            dd.Add("out_trade_no", payparm.OrderNo);
            dd.Add("version", "V1.0");
            // Only appid, nonce_str, out_trade_no and version are signed here.
            string sign = CreateSign(dd, md5key);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 加签 ==> " + sign);
            dd.Add("sign", sign);
            string bizContent = datasort(dd);
            postUrl = postUrl + "?" + bizContent;
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 开始请求：" + postUrl);
            try
            {
                #region 5、与银行交互
                string postdata = ClassDoPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 银行返回:" + postdata.ToString());
                JObject response = JsonConvert.DeserializeObject<JObject>(postdata);
                string rcode = ((object)response["code"]).ToString();
                string desc = "";
                if (postdata.Contains("err_msg"))
                    desc = ((object)response["err_msg"]).ToString();
                if (rcode != "0")
                {
                    Km_Log.WriteLog("第" + payparm.TryCount + "查询 业务返回码:" + rcode + ";业务返回码描述：" + desc);
                    this.UnionPayParm.msg = "消费失败！返应码:" + rcode + ";返回码描述:" + desc;
                    return -1;
                }
                //读取返回参数
                string trade_state = ((object)response["trade_state"]).ToString();
                string trade_id = ((object)response["trade_id"]).ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 商户订单号:" + out_trade_no + ";交易状态:" + trade_state);
                if (trade_state == "1") //成功
                {
                    this.UnionPayParm.msg = "消费成功！";
                    UnionPayParm.CardNo = trade_id;
                    return 1;
                }

                if (trade_state == "0") //处理中
                {
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = out_trade_no;
                    return 0;
                }

                this.UnionPayParm.msg = "消费失败！响应码:" + rcode + "描述:" + desc + "订单状态是:" + trade_state;
                return -1;
                #endregion
            }
            catch (System.Exception e)
            {
                string msg = "第" + payparm.TryCount + "查询 返回数据：异常:" + e.Message.ToString(); ;
                Km_Log.WriteLog(msg);
                UnionPayParm.msg = msg;
                return -1;
            }
        }

        /// <summary>
        /// Refunds by a platform trade id taken from the dialog, for the whole
        /// UnionPayParm.SaleMoney in the smallest unit. A fresh merchant number goes out as
        /// out_refund_no. Success depends on code alone, so this method returns only 1 or -1.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            string code = "";
            string openid = Ini.ReadString("UNIONPAY", "openid", "1");
            string out_trade_no = NewPayOrderNo(0); //生成商户订单号
            string md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            string appid = Ini.ReadString("UNIONPAY", "appId", "");
            string CashNo32 = ("000" + UnionPayParm.CashNo.Trim()).Substring(("000" + UnionPayParm.CashNo.Trim()).Length - 3, 3);
            string OperNo4 = ("0000" + UnionPayParm.OperNo.Trim()).Substring(("0000" + UnionPayParm.OperNo.Trim()).Length - 4, 4);
            string nonce_str = CashNo32 + OperNo4 + DateTime.Now.ToString("yyyyMMddHHmmssfff") + RandomStr(8);

            //判断数据文件是否有appid
            if (appid == "" || md5key == "")
            {
                talmenex.Km_UnionPayMsgInfo km_dh = new Km_UnionPayMsgInfo(this.UnionPayParm, IniFileStr, str_name, str_ini, "如openid参数没有，默认填1！");
                km_dh.ShowDialog();
                if (km_dh.ReTurn != "")
                {
                    UnionPayParm.msg = km_dh.ReTurn;
                    return -1;
                }
            }
            //获取扫码枪的扫码串
            Km_UnionPaywayInfo auo_call_g = new Km_UnionPaywayInfo("A");
            auo_call_g.ShowDialog();
            code = auo_call_g.Returns;
            if (code == "")
            {
                UnionPayParm.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            postUrl = "http://openapi.byhxdz.com/haipay/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            Dictionary<string, Object> dd = new Dictionary<string, Object>();
            
            dd.Add("appid", appid);
            // The dialog text is sent as trade_id, the same id that Pay_Detail stores in CardNo
            // after a successful sale.
            dd.Add("trade_id", code);
            dd.Add("out_refund_no", out_trade_no);
            // Same rounding as the sale amount: 0.125 becomes 13.
            dd.Add("refund_fee", ((long)Math.Round(UnionPayParm.SaleMoney * 100, MidpointRounding.AwayFromZero)).ToString());
            dd.Add("nonce_str", nonce_str);
            dd.Add("version", "V1.0");
            if (openid != "1")
            {
                dd.Add("openid", openid);
            }
            //加签
            string sign = CreateSign(dd, md5key);
            Km_Log.WriteLog("退款 加签 ==> " + sign);
            dd.Add("sign", sign);
            string bizContent = datasort(dd);
            postUrl = postUrl + "?" + bizContent;
            Km_Log.WriteLog("退款 开始请求：" + postUrl);
            try
            {
                #region 5、与银行交互
                string postdata = ClassDoPost(postUrl, "", "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("退款 银行返回:" + postdata.ToString());
                JObject response = JsonConvert.DeserializeObject<JObject>(postdata);
                string rcode = ((object)response["code"]).ToString();
                string desc = "";
                if (postdata.Contains("err_msg"))
                    desc = ((object)response["err_msg"]).ToString();
                if (rcode != "0")
                {
                    Km_Log.WriteLog("退款 业务返回码:" + rcode + ";业务返回码描述：" + desc);
                    this.UnionPayParm.msg = "退款失败！返应码:" + rcode + ";返回码描述:" + desc;
                    return -1;
                }
                //读取返回参数
                string  haipay_refund_id= ((object)response["haipay_refund_id"]).ToString();
                Km_Log.WriteLog("退款 商户订单号:" + haipay_refund_id);
                this.UnionPayParm.msg = "退款成功！";
                // On success CardNo receives the platform's refund id instead of the sale's trade
                // id.
                UnionPayParm.CardNo = haipay_refund_id;
                return 1;
                #endregion
            }
            catch (System.Exception e)
            {
                string msg = "退款 返回数据：异常:" + e.Message.ToString(); ;
                Km_Log.WriteLog(msg);
                UnionPayParm.msg = msg;
                return -1;
            }
        }

        #region 签名
        /// <summary>
        /// Sorts the fields with datasort, appends "&amp;appsecret=" and the key, hashes the text
        /// through MD5Util.GetMD5 with UTF-8 and upper-cases the result. For example, appid=a and
        /// version=V1.0 with key k hash "appid=a&amp;version=V1.0&amp;appsecret=k". If the hash
        /// throws, it logs and returns an empty string, which the callers still add as sign.
        /// </summary>
        public string CreateSign(Dictionary<string, Object> strsign, string privatekey)
        {
            string unsigndata = datasort(strsign);
            try
            {
                string signStr = unsigndata + "&appsecret=" + privatekey ?? "";
                // The log masks the key, so the secret never reaches the log file.
                Km_Log.WriteLog("待加签字符串：" + unsigndata + "&appsecret=***");
                return MD5Util.GetMD5(signStr, "utf-8").ToUpper();
            }
            catch (System.Exception e)
            {
                string msg = "签名数据异常:" + e.Message.ToString();
                Km_Log.WriteLog(msg);
                auo_param.msg = "提示:" + msg;
                return "";
            }
        }
        #endregion

        #region 数据排序
        /// <summary>
        /// Sorts the keys ordinally, by character code, so "nonce_str" comes before "note" and
        /// "openid" before "out_trade_no". It then joins the pairs as key=value with "&amp;". Each
        /// value is cast to string, so a non-string value throws; a null value gives "key=". An
        /// empty dictionary yields "".
        /// </summary>
        private string datasort(Dictionary<string, Object> strsign)
        {

            string[] oldmsg = strsign.Keys.ToArray();
            Array.Sort(oldmsg, string.CompareOrdinal);
            StringBuilder dd = new StringBuilder();
            foreach (string i in oldmsg)
            {
                string dkey = (string)(strsign[i]);
                dd.Append(i + "=" + dkey + "&");
            }
            // Removes the trailing separator left by the last pair.
            return dd.ToString().TrimEnd('&');
        }
        #endregion

        #region 生成时间戳
        /// <summary>
        /// Whole seconds from 1970-01-01 to the local clock time, not UTC. Convert.ToInt64 rounds
        /// halves to even, so 2.5 seconds gives 2 and 3.5 gives 4.
        /// </summary>
        public string GetTimeStamp()
        {
            TimeSpan cha = (DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0));
            return System.Convert.ToInt64(cha.TotalSeconds).ToString();
        }
        #endregion

    }


    /// <summary>
    /// Holds one pay-result record as settable string properties, with coupons in an ArrayList; it
    /// has no behaviour of its own.
    /// </summary>
    public class JHSPayReslutInfo
    {
        public string RESULT
        { get; set; }
        public string ORDERID
        { get; set; }
        public string AMOUNT
        { get; set; }
        public string QRCODETYPE
        { get; set; }
        public string WAITTIME
        { get; set; }
        public string TRACEID
        { get; set; }
        public string OPENID
        { get; set; }
        public string SUB_OPENID
        { get; set; }
        public string PAID_AMOUNT
        { get; set; }
        public string RECEIPT_AMOUNT
        { get; set; }
        public ArrayList COUPONARRAY
        { get; set; }
        public string PAYMENT_DETAILS
        { get; set; }
        public string COUPONAMOUNT_WX
        { get; set; }

        public string promotion_detail
        { get; set; }
        public string ERRCODE
        { get; set; }
        public string ERRMSG
        { get; set; }
        public string SIGN
        { get; set; }
    }
    /// <summary>
    /// Holds the fields of a query result as settable strings, with no logic.
    /// </summary>
    public class JHSSearchReslutInfo
    {
        public string RESULT
        { get; set; }
        public string ORDERID
        { get; set; }
        public string AMOUNT
        { get; set; }
        public string WAITTIME
        { get; set; }
        public string ERRCODE
        { get; set; }
        public string ERRMSG
        { get; set; }
        public string SIGN
        { get; set; }
    }
    /// <summary>
    /// Holds the fields of a cancel result as settable strings, with no logic.
    /// </summary>
    public class JHSCancleReslutInfo
    {
        public string RESULT
        { get; set; }
        public string ORDERID
        { get; set; }
        public string RECALL
        { get; set; }
        public string ERRCODE
        { get; set; }
        public string ERRMSG
        { get; set; }
        public string SIGN
        { get; set; }
    }
}

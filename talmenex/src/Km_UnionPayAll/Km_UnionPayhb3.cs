/*
 * Talks to a payment web service over HTTP for code-scan sales, refunds and order queries.
 * CheckSetting runs before each sale or refund. It loads the username, password and cached token
 * from the UNIONPAY section of kmjxc.ini, shows a settings dialog when credentials are missing,
 * and logs in to get a token that it writes back to the file. Pay_Detail and Return_Detail post
 * the request and return 1, -1 or 0; on 0 they leave the order number, pay way and PayType in the
 * PayParameter so Pay_Search, also reached through Return_Search, can poll later with the same
 * token. The post and _get helpers turn a failure that took more than 3 seconds into the text
 * AuthByOper, which each caller checks for before parsing JSON.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    ///  航邦支付
    ///  销售 Pay_Detail 
    ///  退货 Return_Detail 消费退款
    ///  查询 Pay_Search  消费查询以及退款查询
    ///  </summary>
    public class Km_UnionPayhb3 : Km_UnionPayClass
    {
        public static string UnionType = "HB3:航邦支付接口5*Km_UnionPayhb3";

        /// <summary>
        /// Credentials and token are cached for the lifetime of this instance; an empty value makes
        /// CheckSetting reload it from the ini file.
        /// </summary>
        string username = "";
        string pwd = "";
        string token = "";
        /// <summary>
        /// Base address for every endpoint; CheckSetting switches it when hb3_debug is 1, and
        /// nothing in this class switches it back.
        /// </summary>
        string urlpay = "https://yt.hbpay.vip/";


        /// <summary>
        /// Path handed to the settings dialog; Ini is opened on the same file, so values the dialog
        /// writes are read back through Ini.
        /// </summary>
        string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini;

        /// <summary>
        /// str_name and str_ini are parallel arrays: the dialog label at each index is stored under
        /// the ini key at the same index.
        /// </summary>
        public Km_UnionPayhb3()
        {
            Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
            str_name = new string[] { "用户登录名", "登录密码" };
            str_ini = new string[] { "hb3_username", "hb3_pwd" };
        }


        /// <summary>
        /// 检查配置
        /// </summary>
        /// <returns></returns>
        bool CheckSetting()
        {
            // Each value is read from the ini file only while its in-memory copy is empty, so
            // later calls reuse what is cached.
            if (string.IsNullOrEmpty(username))
            {
                username = Ini.ReadString("UNIONPAY", "hb3_username", "");
            }

            if (string.IsNullOrEmpty(pwd))
            {
                pwd = Ini.ReadString("UNIONPAY", "hb3_pwd", "");
            }

            if (string.IsNullOrEmpty(token))
            {
                token = Ini.ReadString("UNIONPAY", "hb3_token", "");
            }
            if (Ini.ReadString("UNIONPAY", "hb3_debug", "") == "1")
            {
                urlpay = "https://mamipay.com/";
            }

            // Missing credentials open the settings dialog, and both values are then read again;
            // if either is still empty, the dialog's ReTurn text becomes the error message.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(pwd))
            {
                string[] showStr = str_name;
                string[] strini = str_ini;
                Km_UnionPayMsgInfo Msg_Frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, showStr, strini, "");
                Msg_Frm.ShowDialog();
                //再次检查
                username = Ini.ReadString("UNIONPAY", "hb3_username", "");
                pwd = Ini.ReadString("UNIONPAY", "hb3_pwd", "");
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(pwd))
                {
                    UnionPayParm.msg = Msg_Frm.ReTurn;
                    return false;
                }
                // New credentials invalidate the cached token so that a fresh login follows.
                token = "";
            }

            // Login happens only when no token is known, and a token that arrives is saved so
            // later instances skip the login. Quick exceptions rethrown by post are not caught
            // here and reach the caller.
            if (string.IsNullOrEmpty(token))
            {
                string outMsg;
                token = GetToken(out outMsg);
                if (token == null)
                {
                    UnionPayParm.msg = outMsg;
                    return false;
                }
                Ini.WriteString("UNIONPAY", "hb3_token", token);
            }

            return true;

        }

        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        string GetToken(out string Msg)
        {
            // Logs in with a form post of username and password. The result is null after a slow
            // failure, after a code other than 200 (with the service message), or when obj is
            // absent, in which case Msg stays empty.
            Msg = "";
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("username", username);
            postData.Add("password", pwd);

            var data = Json.ToJson(postData);
            var rt = post(urlpay + "merchant/admin/pc/login", postData);

            // This marker is not JSON, so it has to be caught before deserializing.
            if (rt == "AuthByOper")
            {
                Msg = "获取TOKEN异常:请检查参数设置！";
                return null;
            }

            var rtn = JsonConvert.DeserializeObject<hb3_root>(rt);
            if (rtn.code != 200)
            {
                Msg = rtn.msg;
                return null;
            }
            return rtn.obj?.token;
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Credentials and token must be ready before the code is scanned.
            if (!CheckSetting())
                return -1;
            //询问条码
            var msgfrom = new Km_UnionPaywayInfo("N");
            msgfrom.ShowDialog();
            string authcode = msgfrom.Returns.Trim();
            if (authcode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("authCode", authcode);
            // Sent as a form value through Convert.ToString, so the text follows the current
            // culture's number format.
            postData.Add("totalPrice", UnionPayParm.SaleMoney);


            var rt = post(urlpay + "order/management/pc/scan_pay", postData, token);
            // A slow failure leaves the result unknown, so it is handed to CheckOrderOverTime with
            // the flow number, and that result is returned.
            if (rt == "AuthByOper")
            {
                return CheckOrderOverTime(UnionPayParm.FlowNo, "消费/SALE", "交易发生错误，请手工确认交易结果！");
            }
            var rtn = JsonConvert.DeserializeObject<hb3_root>(rt);
            if (rtn.code == 200)
            {
                // Status 2 counts as paid, and 3, 4 and 9 as failed with obj.name as the reason.
                // Any other status returns 0 after storing what Pay_Search needs to poll.
                if (rtn.obj.status == 2)
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = rtn.obj.orderNumber;
                    payparm.OrderNo = rtn.obj.orderNumber;

                    return 1;
                }
                else if (rtn.obj.status == 3 || rtn.obj.status == 4 || rtn.obj.status == 9)
                {
                    UnionPayParm.msg = "交易失败:" + rtn.obj.name;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    //交易中需要循环判断交易结果
                    payparm.OrderNo = rtn.obj.orderNumber;
                    // CodeType carries payWay as text, and Pay_Search parses it back to an int for
                    // the query.
                    payparm.CodeType = rtn.obj.payWay.ToString();
                    payparm.PayType = NumPayType.Pay;
                    return 0;
                }

            }
            // A code other than 200 clears the token in memory and in the ini file, so the next
            // CheckSetting logs in again.
            token = "";
            Ini.WriteString("UNIONPAY", "hb3_token", "");
            UnionPayParm.msg = "交易失败" + rtn.msg;
            Km_Log.WriteLog(UnionPayParm.msg);
            return -1;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Pay_Search(PayParameter payparm)
        {
            //返回值0，表示为消费未知   1表示成功， -1表示失败

            Dictionary<string, object> postData = new Dictionary<string, object>();
            // Uses the token already held; Pay_Search does not call CheckSetting, so it relies on
            // an earlier sale or refund on this instance having set the token.
            postData.Add("orderNumber", payparm.OrderNo);
            postData.Add("payWay", int.Parse(payparm.CodeType));


            var rt = _get(urlpay + "order/management/pc/query_order", postData, token);
            // A slow failure here means the outcome is not known yet, so 0 lets the caller poll
            // again.
            if (rt == "AuthByOper")
            {
                return 0;
            }
            var rtn = JsonConvert.DeserializeObject<hb3_root>(rt);

            if (rtn.code == 200)
            {
                // Only the first entry of content is examined, and an empty list counts as still
                // pending.
                if (rtn.obj.content == null || rtn.obj.content.Count == 0)
                {
                    return 0;
                }
                int status = rtn.obj.content[0].status;
                // PayType, set by Pay_Detail or Return_Detail, selects which status codes count: 2
                // for a sale, 5 or 6 for a refund.
                if (payparm.PayType == NumPayType.Pay)
                {
                    if (status == 2)
                    {
                        UnionPayParm.msg = "交易成功";
                        UnionPayParm.CardNo = rtn.obj.content[0].orderNumber;
                        return 1;
                    }
                    else if (status == 3 || status == 4 || status == 9)
                    {
                        UnionPayParm.msg = "交易失败:" + rtn.obj.content[0].name;
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    // Refund outcome: 5 or 6 succeed, 7, 9 or 4 fail, and anything else stays
                    // pending.
                    if (status == 5 || status == 6)
                    {
                        UnionPayParm.msg = "退款成功";
                        UnionPayParm.CardNo = rtn.obj.content[0].orderNumber;
                        payparm.OrderNo = rtn.obj.content[0].orderNumber;
                        return 1;
                    }
                    else if (status == 7 || status == 9 || status == 4)
                    {
                        UnionPayParm.msg = "退款失败" + rtn.obj.content[0].name;
                        Km_Log.WriteLog(UnionPayParm.msg);
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            // A code other than 200 fails the query but leaves the token in place, unlike
            // Pay_Detail and Return_Detail.
            UnionPayParm.msg = "交易失败" + rtn.msg;
            Km_Log.WriteLog(UnionPayParm.msg);
            return -1;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
            if (!CheckSetting())
                return -1;

            // RetType is set before the form opens, and the form receives the whole parameter
            // object.
            UnionPayParm.RetType = "退货交易";
            var Ret_From = new Km_UnionRetMemoBankForm(UnionPayParm);
            Ret_From.ShowDialog();
            if (Ret_From.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }

            // The original order number entered in the refund form identifies the order to refund.
            var orderno = Ret_From.OrgSerialNo;

            Dictionary<string, object> postData = new Dictionary<string, object>();
            // The refund sends the login password along with the order; post masks it in the log.
            postData.Add("password", pwd);
            postData.Add("orderNumber", orderno);
            postData.Add("refundPayPrice", UnionPayParm.SaleMoney);

            var rt = post(urlpay + "order/management/pc/refund", postData, token);

            if (rt == "AuthByOper")
            {
                // Slow failure: the same handoff as in Pay_Detail, labelled as a return.
                return CheckOrderOverTime(UnionPayParm.FlowNo, "退货/RETURN", "交易发生错误，请手工确认交易结果！");
            }
                
            var rtn = JsonConvert.DeserializeObject<hb3_root>(rt);
            if (rtn.code == 200)
            {
                // 5 or 6 succeed; 7, 9 or 4 fail with refundErrorMsg. Any other status returns 0
                // with PayType Return, so Return_Search polls against the refund statuses.
                if (rtn.obj.status == 5 || rtn.obj.status == 6)
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = rtn.obj.orderNumber;
                    payparm.OrderNo = rtn.obj.orderNumber;
                    return 1;
                }
                else if (rtn.obj.status == 7 || rtn.obj.status == 9 || rtn.obj.status == 4)
                {
                    UnionPayParm.msg = "交易失败" + rtn.obj.refundErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                else
                {
                    //交易未知。
                    payparm.OrderNo = rtn.obj.orderNumber;
                    payparm.CodeType = rtn.obj.payWay.ToString();
                    payparm.PayType = NumPayType.Return;
                    return 0;
                }
            }

            // Same token reset as in Pay_Detail after a code other than 200.
            token = "";
            Ini.WriteString("UNIONPAY", "hb3_token", "");
            UnionPayParm.msg = "交易失败" + rtn.msg;
            Km_Log.WriteLog(UnionPayParm.msg);
            return -1;
        }

        /// <summary>
        /// 退货查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Search(PayParameter payparm)
        {
            // Pay_Search tells the two cases apart by payparm.PayType, so one query serves both.
            return Pay_Search(payparm);
        }

        /// <summary>
        /// 参数配置
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            
            String FileName = Environment.CurrentDirectory + "\\kmjxc.ini";
            string[] showStr = str_name;
            string[] strini = str_ini;
            Km_UnionPayMsgInfo Msg_Frm = new Km_UnionPayMsgInfo(auo_param, FileName, showStr, strini, "");
            Msg_Frm.ShowDialog();
            // Clearing the stored and cached token forces a login with whatever credentials the
            // dialog saved; the method returns 1 whatever the dialog did.
            Ini.WriteString("UNIONPAY", "hb3_token", "");
            //重置强制重新登录
            token = "";
            
            return 1;
        }

        /// <summary>
        /// Builds the form body by joining key=value pairs with '&amp;', with each value URL
        /// encoded. The password value is masked
        /// before the body is logged.
        /// </summary>
        string post(string url,Dictionary<string,object> postData,string token=null)
        {
            // startTime feeds the 3-second rule in the catch below.
            DateTime startTime = DateTime.Now;
            string responseData = "";
            try
            {
                Km_Log.WriteLog(string.Format("请求地址{0}", url));
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(url);
                // 20-second timeout; the token, when given, goes in an authorized header.
                webrequest.Timeout = 20000;
                webrequest.Accept = "application/json";
                webrequest.KeepAlive = false;
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                if (token != null)
                {
                    webrequest.Headers.Add("authorized", token);
                }
                //必须这样处理
                StringBuilder sb = new StringBuilder();
                int i = 0;
                foreach (var data in postData)
                {
                    if (i > 0)
                    {
                        sb.Append("&");
                    }
                    sb.AppendFormat("{0}={1}", data.Key, Uri.EscapeDataString(Convert.ToString(data.Value)));
                    i++;
                }
                 Km_Log.WriteLog(string.Format("请求参数:{0}", Regex.Replace(sb.ToString(), "password=[^&]*", "password=***")));
                byte[] bs = Encoding.UTF8.GetBytes(sb.ToString());
                webrequest.ContentLength = bs.Length;
                using (Stream reqStream = webrequest.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                    reqStream.Close();
                }

                // GetResponse throws a WebException for HTTP error statuses as well, so those also
                // pass through the catch.
                using (StreamReader sr = new StreamReader(webrequest.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    responseData = sr.ReadToEnd();
                }
            } catch (Exception e)
            {
                Km_Log.WriteLog("调用异常:" + e.Message);
                // A failure after more than 3 seconds, such as a timeout, returns the AuthByOper
                // marker. A quicker one, such as a refused connection, is rethrown to the caller.
                if((DateTime.Now-startTime).TotalSeconds>3)
                {
                    responseData = "AuthByOper";
                }
                else
                {
                    throw e;
                }
            }

            Km_Log.WriteLog("返回内容:" + responseData);
            return responseData;
        }

        string _get(string url, Dictionary<string, object> postData, string token = null)
        {
            // Values are appended with ToString and no URL escaping: orderNumber A1 and payWay 2
            // give ?orderNumber=A1&payWay=2 once the trailing & is trimmed.
            url += "?";
            foreach (var data in postData)
            {
                url += string.Format("{0}={1}&", data.Key, data.Value.ToString());
            }
            url = url.TrimEnd('&');
            Km_Log.WriteLog("请求：" + url);


            DateTime startTime = DateTime.Now;
            try
            {
                string result = "";
                // No Timeout is set, so the HttpWebRequest default applies.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.KeepAlive = false;
                if (token != null)
                {
                    request.Headers.Add("authorized", token);
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                result = sr.ReadToEnd();
                if (response != null)
                {
                    response.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
                Km_Log.WriteLog("返回报文：" + result);
                return result;
            }
            catch (Exception e)
            {
          
                // Same 3-second rule as post: slow failures return AuthByOper, and fast ones are
                // rethrown.
                if ((DateTime.Now - startTime).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("内部超时定义：" + e.Message);
                    return "AuthByOper";
                }
                else
                {
                    Km_Log.WriteLog("错误：" + e.Message);
                    throw e;
                }

            }


        }

        /// <summary>
        /// Sends the string as a UTF-8 JSON body with a 10-second timeout and applies the same
        /// 3-second rule to failures.
        /// </summary>
        string post(string url, string postData,string token=null)
        {
             DateTime startTime = DateTime.Now;
            string responseData = "";
            try
            {
                Km_Log.WriteLog(string.Format("请求地址{0}\n发送报文{1}", urlpay,postData));
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webrequest.Timeout = 10000;
                webrequest.ContentType = "application/json";
                webrequest.Accept = "application/json";
                webrequest.Method = "POST";
                webrequest.KeepAlive = false;
                if (token != null)
                {
                    webrequest.Headers.Add("authorized", token);
                }

                Stream reqStream = webrequest.GetRequestStream();

                //必须这样处理
                byte[] bs = Encoding.UTF8.GetBytes(postData.ToString());
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();

                responseData = new StreamReader(webrequest.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception e)
            {
                  Km_Log.WriteLog("调用异常:" + e.Message);
                if ((DateTime.Now - startTime).TotalSeconds > 3)
                {
                    responseData = "AuthByOper";
                }
                else
                {
                    throw e;
                }
            }

            Km_Log.WriteLog("返回内容:" + responseData);
            return responseData;
        }

        /// <summary>
        /// Envelope shared by all endpoints: code 200 is the only value callers accept, and msg
        /// carries the service's error text.
        /// </summary>
        public class hb3_root
        {
            public int code { get; set; }
            public string msg { get; set; }
            public hb3_detail obj { get; set; }
        }

        /// <summary>
        /// One shape serves every reply: token for login; status, orderNumber, payWay, name and
        /// refundErrorMsg for pay and refund; content with paging counts for order queries.
        /// </summary>
        public class hb3_detail
        {
            public string token { get; set; }

            public int status { get; set; }

            public string orderNumber { get; set; }

            public int payWay { get; set; }

            public string refundErrorMsg { get; set; }

            public int totalPages {get;set;}

            public long totalElements { get; set; }

            public List<hb3_order> content { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Entry in a query's content list; Pay_Search reads only the first one.
        /// </summary>
        public class hb3_order
        {
            public string orderNumber { get; set; }

            public int status { get; set; }

            public string name { get; set; }
        }


    }
}

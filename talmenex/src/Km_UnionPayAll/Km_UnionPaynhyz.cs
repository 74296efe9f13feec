/*
 * Sends scan-code payments, refunds and their status queries to an HTTP JSON gateway, and maps
 * each answer to a result code. Each of the four overrides reads the merchant number, terminal
 * number and key from the UNIONPAY section of kmjxc.ini, builds a parameter dictionary, and signs
 * it with CreateSign. CreateSign sorts the keys into a key=value string, signs it with SHA256 and
 * RSA, and returns Base64. The override then adds the signature as "sign", serializes the
 * dictionary to JSON and posts it through DoPost. Overrides return 1 for a finished success, 0
 * when the operation is still pending, and -1 on failure with the reason in UnionPayParm.msg. On
 * 0, payparm.PayType and payparm.OrderNo are set so a later query can follow up. All four
 * overrides read UnionPayParm, so UnionPay_Sale or UnionPay_Return must store it before Pay_Main
 * or Return_Main runs.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Fills the str_name, str_ini and UnionPayParm members it inherits from Km_UnionPayClass, and
    /// overrides the detail and search steps for payment and refund.
    /// </summary>
    public class Km_UnionPaynhyz : Km_UnionPayClass
    {
        /// <summary>
        /// Passed to the settings dialog so it edits the same file that Ini reads; the path is
        /// fixed from the working directory when the object is created.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\" + "kmjxc.ini";
        /// <summary>
        /// Every override re-reads its settings through this reader on each call, so values saved
        /// by the settings dialog are picked up on the next call.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\" + "kmjxc.ini");
        //秘钥
        private string privatekey = "";
        /// <summary>
        /// Shared by all four overrides; each one assigns its own endpoint before posting, so the
        /// value left here is whatever the last call used.
        /// </summary>
        private string postUrl = "";
        public static string UnionType = "NHYZ:农行云BMP扫码支付5*Km_UnionPaynhyz";
        private string url = "";
        /// <summary>
        /// 0:商户号;1:终端号;2:私钥;
        /// </summary>
        public Km_UnionPaynhyz()
        {
            // Parallel to str_ini: label i describes ini key i, and both arrays go to
            // Km_UnionPayMsgInfo so it can prompt for missing settings.
            str_name = new string[] { "商户号", "终端号", "秘钥" };
            // These keys must match the names the overrides pass to Ini.ReadString, or values
            // entered in the dialog would not be found.
            str_ini = new string[] { "mch_id", "terminal_no", "privatekey" };
        }
        #region  重载
        /// <summary>
        /// 	UnionPay_Sale:银联消费;
        /// </summary>
        /// <param name="auo_param">
        /// NewBalance:消费后的余额;CardNoIn:输入卡号;
        /// CardNo:返回卡号;CardYear:卡有效期年
        /// CardMonth:卡有效期月;ChName:持卡人姓；xxATC:IC卡ATC卡序列号
        /// xxTVR终端验证结果;xxIAD:发卡行应用数据;MediaType:卡类型；
        /// DemandInfo此参数是代表后台需求的类型;4:刷卡后带出卡号，民族cups，ftp上传
        /// </param>
        /// <returns>
        /// 0:成功;2:MAC校验错误;1:次数未用完;-1:失败
        /// </returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Stored before Pay_Main runs because Pay_Detail and Pay_Search read the amount, cash
            // number, operator and flow number from this field, not from their own argument.
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }
        /// <summary>
        /// UnionPay_Return:银联退货;
        /// </summary>
        /// <param name="auo_param">
        /// AccessNo:银联单号
        /// OldVoucher:原交易凭证号
        /// OldDate:原交易日期
        /// SaleMoney:退货金额
        /// </param>
        /// <returns>
        /// 0:成功;2:MAC校验错误;1:次数未用完;-1:失败
        /// </returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Same ordering need as for sale: Return_Detail and Return_Search read UnionPayParm.
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        //银行消费
        public override int Pay_Detail(PayParameter payparm)
        {
            string result = "";
            // Micropay endpoint; the result tells whether the payment finished, is still
            // processing, or failed.
            postUrl = "https://pay.echase.cn/abcpay/gateway/micropay";
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            // Order number is CashNo + OperNo + the current time to the second + the last six
            // characters of FlowNo padded with zeros. For example, FlowNo "42" becomes "00000042",
            // and its last six characters are "000042". FlowNo "1234567" becomes "0000001234567",
            // whose length is 13, so Substring(7, 6) gives "234567".
            string out_trade_no = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss")
                + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);            

            // If any setting is empty, the settings dialog opens. A non-empty ReTurn aborts with
            // that text as the message. Otherwise execution continues with the variables already
            // read above.
            if (mch_id == "" || terminal_no == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo frmMsg = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frmMsg.ShowDialog();
                if(frmMsg.ReTurn!="")
                {
                    UnionPayParm.msg =frmMsg.ReTurn ; 
                    return -1;
                }
            }
            // The dialog collects the customer's code; an empty Returns means the operator
            // cancelled, and no request is sent.
            Km_UnionPaywayInfo frmPayWfy = new Km_UnionPaywayInfo("W");
            frmPayWfy.ShowDialog();
            result = frmPayWfy.Returns;
            if (result == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作!"; 
                return -1;
            }
            // Every value must be a string, because datasort casts each value with (string) while
            // building the text to sign.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("mch_id", mch_id);//商户号
            dic.Add("device_info", terminal_no);//终端号
            dic.Add("out_trade_no", out_trade_no);//商户订单号
            // SaleMoney is sent in cents; 12.34 becomes "1234". A value with more than two
            // decimals is rounded to a whole number of cents.
            dic.Add("total_fee",Convert.ToInt64(UnionPayParm.SaleMoney*100).ToString());//金额
            dic.Add("auth_code", result.Trim());//授权码19位
            dic.Add("body", "扫码支付");//操作内容
            // Millisecond timestamp used as the nonce, so two calls within the same millisecond
            // would send the same value.
            dic.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            dic.Add("remarks", UnionPayParm.CashNo + "-" + UnionPayParm.OperNo);
            // Signed before "sign" is added, so the signature covers only the business fields. If
            // signing fails, CreateSign returns "" and the request is still sent with that empty
            // sign.
            string strSign = CreateSign(dic, privatekey);//加签                                   
            Km_Log.WriteLog("消费 返回加签字符串:" + strSign, "", null);
            dic.Add("sign", strSign);
            string strJson = Json.ToJson(dic);
            Km_Log.WriteLog("消费 请求地址：" + postUrl+ " ;传入参数:"+ strJson, "", null);                                               
            try
            {
                // Network errors, HTTP error statuses and exceptions from DoPost are all handled
                // by the catch below and become -1.
                string str = DoPost(postUrl,strJson, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回:" + str.ToString(), "", null);
                 // A reply that is not a JSON object, or that lacks "code" or "message", throws
                 // here and is reported through the catch as -1.
                 var json = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(str);
                 string returncode = json["code"].ToString();
                 string msg = json["message"].ToString();
                 Km_Log.WriteLog("消费 业务返回码:"+ returncode+";业务返回码描述："+msg, "", null);
                 // A non-SUCCESS code ends the call before trade_state is read, so error replies
                 // need not carry trade fields.
                 if (returncode != "SUCCESS")//业务处理失败
                   {
                        UnionPayParm.msg = "消费失败！返应码:" + returncode + ";返回码描述:"+ msg;
                        return -1;
                   }                  
                   var trade_state = json["trade_state"].ToString();
                   var transaction_id = json["transaction_id"].ToString();
                   var trade_no = json["trade_no"].ToString();
                   Km_Log.WriteLog("消费 平台订单号:"+ transaction_id+";交易状态:"+ trade_state, "", null);
                   if (returncode == "SUCCESS")
                   {
                    // Only trade_state SUCCESS completes the sale; the gateway's transaction_id is
                    // stored in CardNo as the reference.
                    if (trade_state == "SUCCESS")
                    {
                                UnionPayParm.msg = "消费成功！";
                                UnionPayParm.CardNo = transaction_id;
                           return 1;
                    }
                    else if (trade_state == "PROCESSING")//处理中要查询
                    {
                                // PROCESSING returns 0 with OrderNo set to transaction_id, which
                                // Pay_Search later sends as trade_no.
                                payparm.PayType = NumPayType.Pay;
                                payparm.OrderNo = transaction_id;
                                return 0;                            
                    }                                             
                      else
                      {
                                UnionPayParm.msg = "消费失败！响应码:" + returncode + "描述:" + msg + "订单状态是:"+trade_state;
                                return -1;                            
                      }
                    }
                    else
                    {
                        UnionPayParm.msg = "消费失败：响应码:" + returncode + "描述:" + msg;
                        return -1;
                    }
            }
            catch (Exception err)
            {
                // Exception text goes both to the log and to UnionPayParm.msg so the operator sees
                // the cause.
                string strErr = "消费 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strErr, "", null);
                UnionPayParm.msg = strErr;
                return -1;
            }
        }
        //银行查询
        public override int Pay_Search(PayParameter payparm) {
            // The query sends only mch_id and trade_no, so only those two fields are signed.
            postUrl = "https://pay.echase.cn/abcpay/gateway/orderquery";
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");          
            string out_trade_no = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss")
                + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);                                                                                                                       
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("mch_id", mch_id);//商户号
            // payparm.OrderNo holds the transaction_id saved by Pay_Detail when it returned 0.
            dic.Add("trade_no", payparm.OrderNo);//商户订单号
            string strSign = CreateSign(dic, privatekey);//加签             
            // TryCount is put in every log line and message to tell repeated queries for one order
            // apart.
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() +"次查询 返回加签字符串:" + strSign, "", null);
            dic.Add("sign", strSign);
            string strJson = Json.ToJson(dic);
            Km_Log.WriteLog("第"+ payparm.TryCount.ToString() +"次查询 请求地址：" + postUrl + " ;传入参数:" + strJson, "", null);
            try
            {
                string str = DoPost(postUrl, strJson, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 银行返回:" + str.ToString(), "", null);
                var json = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(str);
                string returncode = json["code"].ToString();
                string msg = json["message"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 业务返回码:" + returncode + ";业务返回码描述：" + msg, "", null);

                if (returncode != "SUCCESS")//业务处理失败
                {
                    UnionPayParm.msg = "消费失败！返应码:" + returncode + ";返回码描述:" + msg;
                    return -1;
                }
                var trade_state = json["trade_state"].ToString();
                var transaction_id = json["transaction_id"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 平台订单号:" + transaction_id + ";交易状态:" + trade_state, "", null);
                if (returncode == "SUCCESS")
                {
                    // The mapping matches Pay_Detail: SUCCESS gives 1 and fills CardNo; PROCESSING
                    // gives 0 so the caller queries again.
                    if (trade_state == "SUCCESS")
                    {
                        UnionPayParm.msg = "消费成功！";
                        UnionPayParm.CardNo = transaction_id;
                        return 1;
                    }
                    else if (trade_state == "PROCESSING")//处理中要查询
                    {
                        payparm.PayType = NumPayType.Pay;
                        // OrderNo is overwritten with the id just returned, which is normally the
                        // value that was queried.
                        payparm.OrderNo = transaction_id;
                        return 0;                        
                    }
                    else
                    {
                        // Any other state, such as a failed or closed order, is final and is
                        // reported as -1 with the state text.
                        UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询失败！响应码:" + returncode + "描述:" + msg + "订单状态是:" + trade_state;
                        return -1;                        
                    }
                }
                else//错误、订单不存在也返回失败、失败直接返回；而不是继续调查询
                {
                    UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询失败：响应码:" + returncode + "描述:" + msg;
                    return -1;
                }
            }
            catch (Exception err)
            {
                // Exceptions during a query give -1 rather than 0, so a network error stops the
                // polling at this attempt.
                string strErr = "第" + payparm.TryCount.ToString() + "次查询 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strErr, "", null);
                UnionPayParm.msg = strErr;
                return -1;
            }
        }
        //银行退款
        public override int Return_Detail(PayParameter payparm)
        {
            string result = "";
            // Refund endpoint. A successful reply only confirms the request was accepted, so the
            // outcome comes from Return_Search.
            postUrl = "https://pay.echase.cn/abcpay/gateway/refund";
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string out_trade_no = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss")
                + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);

            // Same settings check as in Pay_Detail, with the same continue-or-abort rule on
            // ReTurn.
            if (mch_id == "" || terminal_no == "" || privatekey == "")
            {
                Km_UnionPayMsgInfo frmMsg = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frmMsg.ShowDialog();
                if (frmMsg.ReTurn != "")
                {
                    UnionPayParm.msg = frmMsg.ReTurn;
                    return -1;
                }
            }
            // The text returned by this dialog is sent as transaction_id to name the payment being
            // refunded; empty text cancels.
            Km_UnionPaywayInfo frmPayWfy = new Km_UnionPaywayInfo("A");
            frmPayWfy.ShowDialog();
            result = frmPayWfy.Returns;
            if (result == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("mch_id", mch_id);//商户号
            dic.Add("device_info", terminal_no);//终端号
            // The newly built order number becomes the refund number and is also saved to
            // payparm.OrderNo below, so the refund query can find it.
            dic.Add("out_refund_no", out_trade_no);//商户退款订单号
            // The refund amount uses the same cents conversion as total_fee in Pay_Detail.
            dic.Add("refund_fee", Convert.ToInt64(UnionPayParm.SaleMoney * 100).ToString());//金额
            dic.Add("transaction_id", result.Trim());
            dic.Add("nonce_str", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            dic.Add("remarks", UnionPayParm.CashNo + "-" + UnionPayParm.OperNo);
            string strSign = CreateSign(dic, privatekey);//加签                                   
            Km_Log.WriteLog("退货 返回加签字符串:" + strSign, "", null);
            dic.Add("sign", strSign);
            string strJson = Json.ToJson(dic);
            Km_Log.WriteLog("退货 请求地址：" + postUrl + " ;传入参数:" + strJson, "", null);
            try
            {
                string str = DoPost(postUrl, strJson, "application/json", "application/json");
                Km_Log.WriteLog("退货 银行返回:" + str.ToString(), "", null);
                var json = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(str);
                string returncode = json["code"].ToString();
                string msg = json["message"].ToString();
                Km_Log.WriteLog("退货 业务返回码:" + returncode + ";业务返回码描述：" + msg, "", null);
                if (returncode != "SUCCESS")//业务处理失败
                {
                    UnionPayParm.msg = "退货失败！返应码:" + returncode + ";返回码描述:" + msg;
                    return -1;
                }
                if (returncode == "SUCCESS")
                {                    
                    // A SUCCESS code never returns 1 here; the override always returns 0 so that
                    // Return_Search confirms the refund state.
                    payparm.PayType = NumPayType.Return;//退款要去查询
                    payparm.OrderNo = out_trade_no;
                    return 0;                    
                }
                else
                {
                    UnionPayParm.msg = "退货失败：响应码:" + returncode + "描述:" + msg;
                    return -1;
                }
            }
            catch (Exception err)
            {
                // A failure posting the refund is final: -1 is returned, and no refund number is
                // handed on for querying.
                string strErr = "退货 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strErr, "", null);
                UnionPayParm.msg = strErr;
                return -1;
            }
        }
        //银行退款查询
        public override int Return_Search(PayParameter payparm) {
            // Refund query keyed by out_refund_no, the number Return_Detail generated and stored
            // in payparm.OrderNo.
            postUrl = "https://pay.echase.cn/abcpay/gateway/refundquery";
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string terminal_no = Ini.ReadString("UNIONPAY", "terminal_no", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string out_trade_no = UnionPayParm.CashNo + UnionPayParm.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss")
                + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("mch_id", mch_id);//商户号
            dic.Add("out_refund_no", payparm.OrderNo);//商户订单号
            string strSign = CreateSign(dic, privatekey);//加签             
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 返回加签字符串:" + strSign, "", null);
            dic.Add("sign", strSign);
            string strJson = Json.ToJson(dic);
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 请求地址：" + postUrl + " ;传入参数:" + strJson, "", null);
            try
            {
                string str = DoPost(postUrl, strJson, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 银行返回:" + str.ToString(), "", null);
                var json = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(str);
                string returncode = json["code"].ToString();
                string msg = json["message"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 业务返回码:" + returncode + ";业务返回码描述：" + msg, "", null);
                if (returncode != "SUCCESS")//业务处理失败
                {
                    UnionPayParm.msg = "退款失败！返应码:" + returncode + ";返回码描述:" + msg;
                    return -1;
                }
                // trade_state and refund_id are read only after a SUCCESS code, as in the payment
                // query.
                var trade_state = json["trade_state"].ToString();
                var refund_id = json["refund_id"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 银行退款订单号:" + refund_id + ";交易状态:" + trade_state, "", null);
                if (returncode == "SUCCESS")
                {
                    if (trade_state == "SUCCESS")
                    {
                        UnionPayParm.msg = "退款成功！";
                        // The gateway refund id is stored in CardNo as the refund reference.
                        UnionPayParm.CardNo = refund_id;
                        return 1;
                    }
                    else if (trade_state == "PROCESSING")//处理中要查询
                    {
                        payparm.PayType = NumPayType.Return;
                        // Reads back the out_refund_no that was sent, which equals
                        // payparm.OrderNo, so the next query uses the same refund number.
                        payparm.OrderNo = (string)dic["out_refund_no"];
                        return 0;                        
                    }
                    else
                    {
                        UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次退款查询！响应码:" + returncode + "描述:" + msg + "订单状态是:" + trade_state;
                        return -1;                        
                    }
                }
                else//错误、订单不存在也返回失败、失败直接返回；而不是继续调查询
                {
                    UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次退款查询失败：响应码:" + returncode + "描述:" + msg;
                    return -1;
                }
            }
            catch (Exception err)
            {
                // As in Pay_Search, an exception ends this query attempt with -1.
                string strErr = "第" + payparm.TryCount.ToString() + "次退款查询 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strErr, "", null);
                UnionPayParm.msg = strErr;
                return -1;
            }
        }
        #endregion
        #region 算法
        /// <summary>
        /// CreateSign产生加签
        /// </summary>
        /// <param name="strsign">传入参数</param>
        /// <param name="privatekey">私钥</param>
        /// <returns></returns>
        public string CreateSign(Dictionary<string,object> strsign,string privatekey)
        {
            // Builds the canonical text outside the try, so an invalid cast while building it
            // reaches the caller's catch, not this one.
            string str = datasort(strsign);            
            try
            {
                Km_Log.WriteLog("待加签字符串：" + str, "", null);
                // Parses the configured key text into a BouncyCastle key; an empty or malformed
                // key throws and falls into the catch below.
                AsymmetricKeyParameter key = RsaKeyHelper.loadPrivateKeyPk8(privatekey);
                // SHA256WithRSA signer; Init(true, key) puts it in signing mode with the private
                // key.
                ISigner sig = SignerUtilities.GetSigner("SHA256WithRSA");
                sig.Init(true, key);
                // The gateway must build the same UTF-8 bytes from the same key order, or
                // verification fails.
                byte[] forSignBytes = Encoding.UTF8.GetBytes(str);
                sig.BlockUpdate(forSignBytes, 0, forSignBytes.Length);
                return Convert.ToBase64String(sig.GenerateSignature());
            }
            catch (Exception ex)
            {
                // On any failure the message is logged and stored in UnionPayParm.msg, and the
                // caller gets an empty string.
                string strErr = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strErr, "", null);
                UnionPayParm.msg = "提示:" + strErr;
                return "";
            }
        }
        /// <summary>
        /// 按ASCII码将数据从小到大排序
        /// </summary>
        /// <param name="strsign"></param>
        /// <returns></returns>
        private string datasort(Dictionary<string, object> strsign)
        {
            // Keys are sorted by ordinal character code, so uppercase sorts before lowercase and
            // "device_info" sorts before "mch_id". For example, {mch_id, device_info, total_fee}
            // gives "device_info=…&mch_id=…&total_fee=…".
            string[] test = strsign.Keys.ToArray();
            Array.Sort(test,string.CompareOrdinal);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string key in test)
            {
                //切记用string转换一下
                string strValue = (string)strsign[key];               
                // Values are appended as they are, with no encoding, and empty values still appear
                // as "key=".
                sb.Append(key + "=" + strValue +"&");                
            }
            //去掉最后一个 &
            return sb.ToString().TrimEnd('&');
        }

        /// <summary>
        /// 向指定URL发送请求（POST）
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="contentType"></param>
        /// <param name="acceptType"></param>
        /// <returns></returns>
        private String DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // Sets a process-wide callback on ServicePointManager, so it also applies to every
                // other HTTPS request the application makes after this point.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                req.ContentType = contentType;
                req.Accept = acceptType;
                req.Method = "POST";
                // KeepAlive false closes the connection after each exchange instead of reusing it
                // for the next query.
                req.KeepAlive = false;
                req.GetRequestStream();
                byte[] requestBytes = Encoding.UTF8.GetBytes(postData);
                // The body is written as UTF-8 JSON; the using block disposes the stream before
                // the response is requested.
                using (Stream requestStream = req.GetRequestStream())
                {
                    requestStream.Write(requestBytes, 0, requestBytes.Length);
                    requestStream.Close();
                }

                // GetResponse throws WebException for HTTP error statuses, so only successful
                // responses are read here, decoded as UTF-8.
                StreamReader sr = new StreamReader( req.GetResponse().GetResponseStream(), Encoding.UTF8);               
                return sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                // Rethrown so the calling override's catch turns the error into -1 with a message.
                throw ex;
            }
        }

        private bool ValidateServerCertificate(object sender, X509Certificate certificate,
      X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // A server certificate is accepted only when the TLS check reported no policy errors
            // at all.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion 算法
    }
}

/*
 * Implements a payment channel for sales, refunds and status queries against an HTTP API. Each
 * operation reads its settings from the UNIONPAY section of kmjxc.ini and loads the AES key and
 * RSA private key into the static Config fields. It then builds a JSON business payload,
 * AES-encrypts it, signs the ciphertext with RSA-SHA256 and posts an envelope of devId, content
 * and signature through Paytool.Post. A reply must carry code 0, after which its content is
 * Base64-decoded, decrypted and read for a status. Sale and refund return 0 when the status is not
 * final and store the order number in payparm, which the two search methods later take back with a
 * TryCount to poll the same order.
 */
using System;
using System.Windows.Forms;
using System.IO;                       //文件流
using System.Text;                     //字符编码
using System.Xml;
using System.Security.Cryptography;    //创建签名
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayyzqj : Km_UnionPayClass
    {
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// The settings file is found relative to the process's current directory, not the
        /// executable's folder; the same path is handed to the settings dialog and read through
        /// Ini.
        /// </summary>
        public  string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        private string privatekey;
        private string prikeypath;//私钥文件地址
        /// <summary>
        /// Holds only the base URL from the INI file; each operation re-reads it before appending
        /// its endpoint path, so suffixes do not pile up across calls.
        /// </summary>
        private string postUrl; 
        public Km_UnionPayyzqj()
        {
            // Labels and INI keys are paired by position (label 0 goes with "url", label 4 with
            // "Aeskey"), and both arrays go to the settings dialog, so they must keep the same
            // length and order.
            str_name = new string[] { "请求地址", "设备号", "终端IP", "开发者账号(devId)","AES密钥","接入商私钥" };
            str_ini = new string[] { "url", "sn", "request_ip", "devId","Aeskey","privatekey" };
            funType = "5";
        }
        /// <summary>
        /// Stores the parameter in UnionPayParm first, because the detail and search methods read
        /// SaleMoney from it and write msg and CardNo back to it.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }

        public static string UnionType = "YZQJ:云卓全景邮储支付5*Km_UnionPayyzqj";


        /// <summary>
        /// 支付执行
        /// </summary>
        /// <returns></returns>
        
        public override int Pay_Detail(PayParameter payparm)
        {

            string mesg = "";
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string sn = Ini.ReadString("UNIONPAY", "sn", "");
            string outTradeId;
            string devId = Ini.ReadString("UNIONPAY", "devId", "");
            string request_ip = Ini.ReadString("UNIONPAY", "request_ip", "");
            // A new merchant order number is made for every attempt and is the key a later
            // Pay_Search uses.
            outTradeId = NewPayOrderNo(0);
            string aeskey = Ini.ReadString("UNIONPAY", "Aeskey", "");

         
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            // If any of the six settings is blank the settings dialog is shown. A nonempty ReTurn
            // aborts with that text; otherwise every value is read again from the file so that
            // whatever the dialog saved is used.
            if (postUrl == "" || sn == "" || devId == "" ||  privatekey == "" || request_ip == "" || aeskey == "")
            {
                
                Km_UnionPayMsgInfo kapf = new Km_UnionPayMsgInfo(UnionPayParm, this.IniFileStr, this.str_name, this.str_ini, "");
                kapf.ShowDialog();
                 if (kapf.ReTurn != "")
                 {
                     UnionPayParm.msg = kapf.ReTurn;
                     return -1;
                 } 
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                sn = Ini.ReadString("UNIONPAY", "sn", "");
                devId = Ini.ReadString("UNIONPAY", "devId", "");
                request_ip = Ini.ReadString("UNIONPAY", "request_ip", "");
                aeskey = Ini.ReadString("UNIONPAY", "Aeskey", "");
                privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
                
            }
            // These static fields are what Encrypt and Paytool.Sign read, so they must be set
            // before the payload is built. Malformed hex or Base64 throws here, outside the try
            // block, and reaches the caller.
            Config.SecretKey = Config.HexToBytes( aeskey );
            Config.PrivateKey = Convert.FromBase64String(privatekey);
            // The dialog returns the customer's scanned payment code in Returns; an empty string
            // means the operator cancelled.
            Km_UnionPaywayInfo kapf1 = new Km_UnionPaywayInfo("W");
            kapf1.ShowDialog();
            mesg = kapf1.Returns;
            if (mesg == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            postUrl += "/open/v2/pay";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

                // The amount is sent in cents as an integer string, rounded half away from zero:
                // SaleMoney 12.345 becomes 1234.5, then 1235, sent as "1235".
                var data = new JObject
                {
                    {"sn", sn},                             //设备号
                    {"outTradeId",outTradeId},              //交易凭证号
                    {"authCode", mesg },                           //微信、支付宝付款码  被扫时候使用
                    {"tradeAmount", Convert.ToInt64(Math.Round(UnionPayParm.SaleMoney*100, MidpointRounding.AwayFromZero)).ToString()},              //金额 整数类型
                     {"payTypeId", "0" },                           //自动识别支付方式,付款码扫码支付固定填0
                    {"remark", "Sale"},                     //商品描述
                    {"clientIP", request_ip}                //客户端IP
                };
     
                Km_Log.WriteLog("消费 业务数据：" + data.ToString(), "", null);
                // The signature is computed over the encrypted bytes, not the plaintext JSON, so
                // the server must verify against the same ciphertext sent as content.
                var content = Encrypt(data);                                      //密文
                Km_Log.WriteLog("消费 待加签数据：" + Convert.ToBase64String(content), "", null);
                var signature = Paytool.Sign(content);                     //待加签数据和密钥生成签名
                 Km_Log.WriteLog("消费 得到签名数据：" + Convert.ToBase64String( signature), "", null);
                 // The same JObject is reused as the outer envelope. The business fields are
                 // cleared only after content and signature have been computed from them.
                 data.RemoveAll();
                data.Add("devId", devId);
                data.Add("content", Convert.ToBase64String(content));              
                data.Add("signature", Convert.ToBase64String(signature));         
                Km_Log.WriteLog("消费 传入参数：" + data.ToString(), "", null);
            try
            {
                string HTML = Paytool.Post(postUrl, data);
                 Km_Log.WriteLog("UnionPay_sale 银行返回:" + HTML.ToString(), "", null);
                 if (HTML == null)
                 {
                     return (-1);
                 }
                 // The outer reply is plain JSON. code is read as text for messages and as an int
                 // for the check, and a non-numeric code throws into the catch.
                 data = JObject.Parse(HTML);
                 string code = data.Value<string>("code");
                 string msg1 = data.Value<string>("msg");
                 Km_Log.WriteLog("UnionPay_sale 返回码:" + code + ";结果描述：" + msg1 + ";", "", null);
                 if (data.Value<int>("code") != 0)
                 {
                     UnionPayParm.msg = "消费失败：返回码:" + code + ";结果描述：" + msg1;
                     return (-1);
                 }
               
                // On success the inner result is Base64 ciphertext, decrypted with the same static
                // key and IV that encrypted the request, then parsed as UTF-8 JSON.
                var content1 =  data.Value<string>("content");                            //获取密文               
                content = System.Convert.FromBase64String(content1);
                content = Paytool.Decrypt(content);
                content1 = Encoding.UTF8.GetString(content);
                Km_Log.WriteLog("消费返回解密数据：" + content1, "", null);
                JObject obj = JObject.Parse(content1);
                string transactionId = obj.Value<string>("tradeId");//平台t交易流水号
                string status = obj.Value<string>("status");//订单交易状态
                string no = obj.Value<string>("caseierNo");//第三方交易号
                Km_Log.WriteLog("消费 交易流水号：" + transactionId + ";第三方收银号：" + no + ";交易状态:" + status, "", null);
                // Only status "1" counts as paid, and caseierNo is kept in CardNo. Any other
                // value, including a missing status, returns 0 so the order can be queried later.
                if (status == "1")
                {
                    
                    UnionPayParm.msg = "消费成功";
                    UnionPayParm.CardNo = no; 
                    return 1;
                }
                else 
                {
                      
                          
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = outTradeId;
                    return 0;
                }                
            }
            catch (Exception ex)
            {
                // Any failure while posting, parsing or decrypting leaves the outcome unknown. The
                // message therefore asks the operator to confirm by hand with the order number,
                // and CheckOrderOverTime decides the result.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message.ToString(), "", null);
                string mesg1 = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + outTradeId;
                payparm.PayType = NumPayType.Pay;
                return this.CheckOrderOverTime(outTradeId, payparm, mesg1);
            }
        }
        /// <summary>
        /// 退货执行
        /// </summary>
        /// <returns></returns>
        public override int Return_Detail(PayParameter payparm)
        {
       
            string mesg = "";
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string sn = Ini.ReadString("UNIONPAY", "sn", "");
            string outTradeId;
            string devId = Ini.ReadString("UNIONPAY", "devId", "");
            string request_ip = Ini.ReadString("UNIONPAY", "request_ip", "");
            outTradeId = NewPayOrderNo(0);
            string aeskey = Ini.ReadString("UNIONPAY", "Aeskey", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            if (postUrl == "" || sn == "" || devId == "" || privatekey == "" || request_ip == "" || aeskey == "")
            {
                Km_UnionPayMsgInfo kapf = new Km_UnionPayMsgInfo(UnionPayParm, this.IniFileStr, this.str_name, this.str_ini, "");
                kapf.ShowDialog();
                if (kapf.ReTurn != "")
                {
                    UnionPayParm.msg = kapf.ReTurn;
                    return -1;
                }
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                sn = Ini.ReadString("UNIONPAY", "sn", "");
                devId = Ini.ReadString("UNIONPAY", "devId", "");
                request_ip = Ini.ReadString("UNIONPAY", "request_ip", "");
                aeskey = Ini.ReadString("UNIONPAY", "Aeskey", "");
                privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            }
            
            // Sets the shared static key material before the refund payload is encrypted and
            // signed.
            Config.SecretKey = Config.HexToBytes(aeskey); 
            Config.PrivateKey = Convert.FromBase64String(privatekey);
       
            Km_UnionPaywayInfo kapf1 = new Km_UnionPaywayInfo("W1");
            kapf1.ShowDialog();
            mesg = kapf1.Returns;
            if (mesg == "")
            {
                UnionPayParm.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            postUrl += "/open/v2/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            // Unlike the sale, the refund amount is neither rounded nor converted to an integer,
            // so its text is whatever SaleMoney's type prints for the product.
            var data1 = new JObject
            {
                {"sn", sn}, 
                   {"outRefundId",  outTradeId},   //交易凭证号
                 {"caseierPayNo", mesg },
                    {"refundAmount",  (UnionPayParm.SaleMoney*100).ToString()}               //金额 整数类型
                                                          
            };
            
            Km_Log.WriteLog("退货 业务数据：" + data1.ToString(), "", null);
            var content = Encrypt(data1);                                      //密文
            
            Km_Log.WriteLog("退货 待加签数据：" + Convert.ToBase64String(content), "", null);
            var signature = Paytool.Sign(content);                     //待加签数据和密钥生成签名
            Km_Log.WriteLog("退货 得到签名数据：" + Convert.ToBase64String(signature), "", null);
            // As in the sale, the envelope replaces the business fields only after encryption and
            // signing.
            data1.RemoveAll();
            data1.Add("devId", devId);
            data1.Add("content", Convert.ToBase64String(content));
            data1.Add("signature", Convert.ToBase64String(signature)); 
            Km_Log.WriteLog("退货 传入参数：" + data1.ToString(), "", null);
            try
            {
                string HTML = Paytool.Post(postUrl, data1);
                Km_Log.WriteLog("退货 银行返回:" + HTML.ToString(), "", null);
                if (HTML == null)
                {
                    return (-1);
                }
                data1 = JObject.Parse(HTML);
                string code = data1.Value<string>("code");
                string msg1 = data1.Value<string>("msg");
                Km_Log.WriteLog("退货 返回码:" + code + ";结果描述：" + msg1 + ";", "", null);
                if (data1.Value<int>("code") != 0)
                {
                    UnionPayParm.msg = "退货失败：返回码:" + code + ";结果描述：" + msg1;
                    return (-1);
                }
                
                 var content11 = data1.Value<string>("content");                            //获取密文
              
                 content = System.Convert.FromBase64String(content11);
                content = Paytool.Decrypt(content);
                content11 = Encoding.UTF8.GetString(content);
                Km_Log.WriteLog("退货返回解密数据：" + content11, "", null);
                JObject obj = JObject.Parse(content11);
                string transactionId = obj.Value<string>("refundId");//交易流水号
                string status = obj.Value<string>("status");//订单交易状态
                Km_Log.WriteLog("退货 退款流水号：" + transactionId  + ";交易状态:" + status, "", null);
                // A final refund keeps the platform's refundId in CardNo; any other status returns
                // 0 with PayType Return and the outRefundId stored for Return_Search.
                if (status == "1")
                {
                   
                    
                    UnionPayParm.msg = "退货成功";
                    UnionPayParm.CardNo = transactionId; 
                    return 1;
                }

                else
                {

                    payparm.PayType = NumPayType.Return;
                    payparm.OrderNo = outTradeId;
                    return 0;
                }   
            }
            catch (Exception ex)
            {
                // Same recovery path as the sale, tagged as a refund so the follow-up check
                // queries refunds.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message.ToString(), "", null);
                string mesg1 = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + outTradeId;
                payparm.PayType = NumPayType.Return;
                return this.CheckOrderOverTime(outTradeId, payparm, mesg1);
            }

        }

      /// <summary>
      /// 返回成功1，交易失败或者异常-1，其他0；
      /// </summary>
      /// <param name="payparm"></param>
      /// <returns></returns>
        public override int Pay_Search(PayParameter payparm)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string sn = Ini.ReadString("UNIONPAY", "sn", "");
        
            string devId = Ini.ReadString("UNIONPAY", "devId", "");
            string request_ip = Ini.ReadString("UNIONPAY", "request_ip", "");
         
            NewPayOrderNo(0);
            string aeskey = Ini.ReadString("UNIONPAY", "Aeskey", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // The search methods also reload the static key fields, because they may run on their
            // own after the sale call has returned.
            Config.SecretKey = Config.HexToBytes(aeskey); 
            Config.PrivateKey = Convert.FromBase64String(privatekey);

            postUrl += "/open/v2/query";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            var data = new JObject
                {
                    {"sn", sn},   
                   {"outTradeId",  payparm.OrderNo},   
                };
            Km_Log.WriteLog("第"+ payparm.TryCount+"次查询 业务数据：" + data.ToString(), "", null);
            var content = Encrypt(data);                                      //密文
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询 待加签数据：" + Convert.ToBase64String(content), "", null);
            var signature = Paytool.Sign(content);                     //待加签数据和密钥生成签名
              Km_Log.WriteLog("第" + payparm.TryCount + "次查询 得到签名数据：" + Convert.ToBase64String( signature), "", null);
            data.RemoveAll();
            data.Add("devId", devId);
            data.Add("content", Convert.ToBase64String(content));              //密文
            data.Add("signature", Convert.ToBase64String(signature));          //签名
            Km_Log.WriteLog("第"+ payparm.TryCount +"次查询 传入参数：" + data.ToString(), "", null);
            // Stays 0 only when the status is neither "1" nor "2"; every other path sets it before
            // returning.
            int conv = 0;
            try
            {
                string HTML = Paytool.Post(postUrl, data);
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 银行返回：" + HTML.ToString(), "", null);
                if (HTML == null)
                {
                    conv = -1; return conv;
                }
                data = JObject.Parse(HTML);
                string code = data.Value<string>("code");
                string msg1 = data.Value<string>("msg");
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询 返回码:" + code + ";结果描述：" + msg1 + ";", "", null);
                if (data.Value<int>("code") != 0)
                {
                    UnionPayParm.msg = "第"+ payparm.TryCount+"次查询失败：返回码:" + code + ";结果描述：" + msg1;
                     conv = -1; return conv;
                }
              
                 var content1 =  data.Value<string>("content");                            //获取密文
                content = System.Convert.FromBase64String(content1);
                content = Paytool.Decrypt(content);
                content1 = Encoding.UTF8.GetString(content);
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询返回解密数据：" + content1, "", null);
                JObject obj = JObject.Parse(content1);
                string transactionId = obj.Value<string>("tradeId");//平台t交易流水号
                string status = obj.Value<string>("status");//订单交易状态
                Km_Log.WriteLog("第"+ payparm.TryCount  +"次查询 交易流水号：" + transactionId  + ";交易状态:" + status, "", null);
                if (status == "1")
                {
                  
                    
                    UnionPayParm.msg = "消费成功";
                    UnionPayParm.CardNo = transactionId; 
                    conv = 1; return conv;
                }
                else if( status == "2")
                {
                    UnionPayParm.msg = "消费失败：顾客余额不足或其他原因！";
                    conv = -1;
                  return conv;
                }
                else
                {

                
                    conv = 0;
                }
            } 
            catch ( Exception ex)
            {
                string msg = "第" + payparm.TryCount + "次查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                UnionPayParm.msg = "提示:" + msg; 
                conv = -1;
            }
            return conv;
      
        }


        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="payparm"></param>
        /// <returns></returns>
        public override int Return_Search(PayParameter payparm)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string sn = Ini.ReadString("UNIONPAY", "sn", "");
         
            string devId = Ini.ReadString("UNIONPAY", "devId", "");
            string request_ip = Ini.ReadString("UNIONPAY", "request_ip", "");
          
            NewPayOrderNo(0);
            string aeskey = Ini.ReadString("UNIONPAY", "Aeskey", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            Config.SecretKey = Config.HexToBytes(aeskey); 
            Config.PrivateKey = Convert.FromBase64String(privatekey);

            postUrl += "/open/v2/refundQuery";
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            // The order number saved by Return_Detail is sent back as outRefundId so the platform
            // can match the refund.
            var data1 = new JObject
                {
                    {"sn", sn},   
                   {"outRefundId",  payparm.OrderNo}  
                };
            Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 业务数据：" + data1.ToString(), "", null);
            var content = Encrypt(data1);                                      //密文
            Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 待加签数据：" + Convert.ToBase64String(content), "", null);
            var signature = Paytool.Sign(content);                     //待加签数据和密钥生成签名
              Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 得到签名数据：" + Convert.ToBase64String(signature), "", null);
            data1.RemoveAll();
             data1.Add("devId", devId);
            data1.Add("content", Convert.ToBase64String(content));              //密文
            data1.Add("signature", Convert.ToBase64String(signature));          //签名
             Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 传入参数：" + data1.ToString(), "", null);
            int retu = 0;
            try
            {
                string HTML = Paytool.Post(postUrl, data1);
                Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 银行返回：" + HTML.ToString(), "", null);
                if (HTML == null)
                {
                    retu = -1; return retu;
                }
                data1 = JObject.Parse(HTML);
                string code = data1.Value<string>("code");
                string msg1 = data1.Value<string>("msg");
                Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 返回码:" + code + ";结果描述：" + msg1 + ";", "", null);
                if (data1.Value<int>("code") != 0)
                {
                    UnionPayParm.msg = "第" +  payparm.TryCount + "次退货查询失败：返回码:" + code + ";结果描述：" + msg1;
                    retu = -1; return retu;
                }
               
                 var content1 =  data1.Value<string>("content");                            //获取密文
                content = System.Convert.FromBase64String(content1);
                content = Paytool.Decrypt(content);
                content1 = Encoding.UTF8.GetString(content);
                Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询返回解密数据：" + content1, "", null);
                JObject obj = JObject.Parse(content1);
                string transactionId = obj.Value<string>("refundId");//平台交易流水号
                string status = obj.Value<string>("status");//订单交易状态
                Km_Log.WriteLog("第" + payparm.TryCount + "次退货查询 \t退款流水号：" + transactionId + ";交易状态:" + status, "", null);
                if (status == "1")
                {
                   
                    
                    UnionPayParm.msg = "退货成功";
                    UnionPayParm.CardNo = transactionId; 
                    retu = 1; return retu;
                }
                else if(status == "2")
                {
                   
                    
                    UnionPayParm.msg = "退货失败！";
                    retu = -1;
                    return retu;
                }
                else
                {

                   
                    retu = 0;
                }
            }
            catch (Exception ex)
            {
                string msg = "第"+payparm.TryCount+"次退货查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                UnionPayParm.msg = "提示:" + msg;
                retu = -1;
            }
            return retu;

        }



                   /// <summary>
        /// 加密
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static byte[] Encrypt(JObject obj)
        {
            var input = obj.ToString(Newtonsoft.Json.Formatting.None);
            return Security.AesEncrypt(Encoding.UTF8.GetBytes(input), Config.SecretKey, Config.IV, Config.Cipher, Config.Padding);
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static byte[] Decrypt(byte[] data)
        {
            return Security.AesDecrypt(data, Config.SecretKey, Config.IV, Config.Cipher, Config.Padding);
        }
    }
}

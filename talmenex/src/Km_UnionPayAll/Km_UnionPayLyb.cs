/*
 * Connects a checkout to a remote payment service for scanned-code payment, order query and
 * refund. Each request follows the same path: settings and the public key file are loaded from the
 * ini file, a key=value&... parameter string is built, GetPostData encrypts it with the public key
 * into a JSON envelope, and Post sends it. A reply holds a plain "response" object with a status
 * code and a "sign" field, which RSADecrypt opens with the same public key to get order_state.
 * Methods return 1 for success and -1 for failure. Pay_Detail returns 0 for an undecided payment
 * after storing the order number in payparm, so that Pay_Search can settle it. When the HTTP call
 * fails, Post returns the marker string "AuthByOper" in place of a reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Web.Security;
using System.Security.Cryptography;
using talmenex.Helper;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the payment, query, refund and settings hooks of Km_UnionPayClass for one
    /// provider, keeping the loaded settings in instance fields between calls.
    /// </summary>
    public class Km_UnionPayLyb : Km_UnionPayClass 
    {
        public static string UnionType = "LYB:乐易呗*Km_UnionPayLyb";
        /// <summary>
        /// Built from the working directory when the type is first used, so a later change of
        /// current directory does not move the file; the settings dialog receives this same path.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Every setting in this class is read from the UNIONPAY section of this file.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Km_UnionPayLyb.IniFileStr);

        #region 参数
        //正式        
        private String url = String.Empty;
        /// <summary>
        /// These fields start empty and are filled only by UnionPay_ParmGet or UnionPay_ParmSet, so
        /// a request sent before either has run uses empty values.
        /// </summary>
        private String merchant_id = String.Empty;
        private String merchant_name = String.Empty;
        /// <summary>
        /// Holds the text of the key file, not its path; the path is read from the ini key
        /// lyb_pubkey_path.
        /// </summary>
        private String pubkey = String.Empty;
        private String prikey = String.Empty;
        #endregion

        /// <summary>
        /// str_name and str_ini are index-aligned: each label at position i describes the ini key
        /// at the same position, and the settings dialog relies on that pairing.
        /// </summary>
        public Km_UnionPayLyb()
        {
            funType = "5";
            str_name = new string[] {"正式地址", "商户ID", "商户名称", "公钥文件路径"};
            str_ini = new string[] {"lyb_url", "lyb_merchant_id", "lyb_merchant_name", "lyb_pubkey_path"};
            str_memo = "";
        }

        /// <summary>
        /// Returns 1 when the provider reports the payment done and -1 on cancel or a rejected
        /// status code. It returns 0, with payparm.OrderNo and PayType filled, whenever the outcome
        /// still has to be found by Pay_Search.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Loads settings and the key first; the request below needs url, merchant_id,
            // merchant_name and pubkey.
            if (UnionPay_ParmGet() != 1)
                return -1;
            String authCode = string.Empty;
            Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("N");
            frm.ShowDialog();
            authCode = frm.Returns.Trim();
            // A blank or whitespace-only code, including one left by closing the dialog, is
            // treated as the cashier cancelling.
            if(authCode=="")
            {
                UnionPayParm.msg = "取消扫码支付操作！";
                return -1;
            }

            // This one number is the merchant_order_no sent to the provider and also the key for
            // any later query or timeout check.
            String orderno = NewPayOrderNo(1);
            String operID = UnionPayParm.OperNo;
            // When no operator number is set, the request uses the fixed staff name "9001".
            if (string.IsNullOrEmpty(operID))
                operID = "9001";
            String param = "";
            // Values are appended exactly as they are, and this whole string is what gets
            // encrypted, so its field order and spelling must match what the provider expects.
            param = "auth_code=" + authCode;
            param +=  "&merchant_id=" + merchant_id;
            param += "&merchant_name=" + merchant_name;
            param += "&merchant_order_no=" + orderno;
            param += "&staff_name=" + operID;
            param += "&total_amount=" + UnionPayParm.SaleMoney.ToString();
            param += "&nonce_str=";
            param += "&extend_business_params=";
            
            string postData = GetPostData(param, pubkey);
            string rtnStr = Post(url + "/cashiersystem/Commonisv/pay", postData);
            // The request may or may not have reached the provider, so the outcome is left to
            // CheckOrderOverTime using the same order number, and its result is returned.
            if (rtnStr == "AuthByOper")
            {
                return CheckOrderOverTime(orderno, "消费/SALE", "交易发生错误，请手工确认交易结果！", "");
            }
            // A reply that cannot be read is handed to the order query instead of being reported
            // as failed.
            try
            {
                JObject jobj = JsonConvert.DeserializeObject<JObject>(rtnStr);
                // "response" is read back from its JSON text form; if it is missing, the indexer
                // yields null and ToString throws into the catch below.
                JObject jobjResponse = JsonConvert.DeserializeObject<JObject>(jobj["response"].ToString());
                string code = jobjResponse["code"].ToString();
                // Only the status code "000000" leads on to decrypting "sign"; any other code ends
                // the payment at once as a failure.
                if (code == "000000")
                {
                    //解密
                    String sign = jobj["sign"].ToString();
                    string reDecryptResult = RSADecrypt(sign, pubkey);

                    JObject jobjSign = JsonConvert.DeserializeObject<JObject>(reDecryptResult);
                    string order_state = jobjSign["order_state"].ToString();
                    
                    //支付成功
                    if (order_state == "S")
                    {
                        UnionPayParm.msg = "消费成功";
                        UnionPayParm.CardNo = orderno;
                        Km_Log.WriteLog("Lyb.Pay_Detail 消费成功！ 交易单号:" + UnionPayParm.CardNo, "", null);
                        return 1;
                    }
                    else if(order_state == "R")
                    {
                        payparm.OrderNo = orderno;
                        payparm.PayType = NumPayType.Pay;
                        return 0;
                    }
                    else 
                    { 
                        //支付失败提示错误
                        String msgInfo = jobjSign["msg"].ToString();
                        UnionPayParm.msg = "接口返回失败! 返回消息：[" + order_state + "]" + msgInfo;
                        Km_Log.WriteLog("Lyb.Pay_Detail " + UnionPayParm.msg, "", null);
                        Km_Log.WriteLog("Lyb.Pay_Detail 将继续进行订单查询！", "", null);
                        payparm.OrderNo = orderno;
                        payparm.PayType = NumPayType.Pay;
                        return 0;
                    }
                }
                else
                {
                    //交易状态返回错误
                    string msg = jobjResponse["msg"].ToString();
                    UnionPayParm.msg = "交易失败! 返回状态信息：[" + code + "]" + msg;
                    Km_Log.WriteLog("Lyb.Pay_Detail " + UnionPayParm.msg, "", null);
                    return -1;
                }
                
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog("Lyb.Pay_Detail " + UnionPayParm.msg, "", null);
                Km_Log.WriteLog("Lyb.Pay_Detail 将继续进行订单查询！", "", null);
                payparm.OrderNo = orderno;
                payparm.PayType = NumPayType.Pay;
                return 0;
            }
        }

        /// <summary>
        /// Checks the order stored by Pay_Detail in payparm.OrderNo. It does not load settings
        /// itself, so it relies on url, merchant_name and pubkey already being set by an earlier
        /// call in the same instance.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            String operID = UnionPayParm.OperNo;
            if (string.IsNullOrEmpty(operID))
                operID = "9001";        
            // The returned value is discarded; the nonce actually sent is produced again inside
            // GetPostData.
            CommonHelper.ConvertDateTimeInt(DateTime.Now, false);

            String param = "";
            param += "merchant_order_no=" + payparm.OrderNo;
            param += "&merchant_name=" + merchant_name;
            param += "&staff_name=" + operID;
            param += "&nonce_str=";
            param += "&extend_business_params=";

            string postData = GetPostData(param, pubkey);
            string rtnStr = Post(url + "/cashiersystem/Commonisv/query", postData);
            // A failed HTTP call keeps the order undecided (0) so it can be queried again.
            if (rtnStr == "AuthByOper")
            {
                return 0;
            }
            JObject jobj = JsonConvert.DeserializeObject<JObject>(rtnStr);
            try
            {
                JObject jobjResponse = JsonConvert.DeserializeObject<JObject>(jobj["response"].ToString());
                string code = jobjResponse["code"].ToString();
                if (code == "000000")
                {
                    //解密
                    String sign = jobj["sign"].ToString();
                    string reDecryptResult = RSADecrypt(sign, pubkey);

                    JObject jobjSign = JsonConvert.DeserializeObject<JObject>(reDecryptResult);
                    string order_state = jobjSign["order_state"].ToString();

                    //支付成功
                    if (order_state == "S")
                    {
                        UnionPayParm.msg = "消费成功";
                        UnionPayParm.CardNo = payparm.OrderNo;
                        Km_Log.WriteLog("Lyb.Pay_Search 消费成功！ 交易单号:" + UnionPayParm.CardNo, "", null);
                        return 1;
                    }
                    else if (order_state == "R")
                    {
                        return 0;
                    }
                    else
                    {
                        //支付失败提示错误
                        String msgInfo = jobjSign["msg"].ToString();
                        UnionPayParm.msg = "交易失败! 返回消息：[" + order_state + "]" + msgInfo;
                        Km_Log.WriteLog("Lyb.Pay_Search " + UnionPayParm.msg, "", null);
                        return -1;
                    }
                }
                else
                {
                    //交易状态返回错误
                    string msg = jobjResponse["msg"].ToString();
                    UnionPayParm.msg = "交易失败! 返回状态信息：[" + code + "]" + msg;
                    Km_Log.WriteLog("Lyb.Pay_Search " + UnionPayParm.msg, "", null);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog("Lyb.Pay_Search " + UnionPayParm.msg, "", null);
                return -1;
            }
        }

        /// <summary>
        /// Takes over auo_param as the shared UnionPayParm before anything else, because
        /// UnionPay_ParmGet and the dialog both write their messages there.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            if (UnionPay_ParmGet() != 1)
                return -1;
            String authCode = string.Empty;
            String orderNo = string.Empty;
            UnionPayParm.RetType = "退货";
            // The dialog collects the original order number; its Returns value is "1" only when
            // the cashier confirms.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(UnionPayParm, "交易订单号_20");
            frm.ShowDialog();
            orderNo = frm.OrgSerialNo;
            if (frm.Returns != "1")
            {
                UnionPayParm.msg = "取消退货操作";
                return -1;
            }
            // Despite its name, authCode holds the original order number from here on.
            authCode = orderNo;
            String operID = UnionPayParm.OperNo;
            if (string.IsNullOrEmpty(operID))
                operID = "9001";

            String param = "";
            param += "merchant_order_no=" + authCode;
            // The refund amount is the current SaleMoney, and refund_type is always 1.
            param += "&refund_money=" + UnionPayParm.SaleMoney.ToString();
            param += "&refund_type=1";
            param += "&merchant_name=" + merchant_name;
            param += "&staff_name=" + operID;
            param += "&nonce_str=";
            param += "&extend_business_params=";

            string postData = GetPostData(param, pubkey);
            string rtnStr = Post(url + "/cashiersystem/Commonisv/refund", postData);
            if (rtnStr == "AuthByOper")
            {
                return CheckOrderOverTime(authCode, "退货/RETURN", "交易发生错误，请手工确认交易结果！", "");
            }
            // A reply that cannot be read is handed to the cashier to confirm instead of being
            // reported as failed.
            try
            {
                JObject jobj = JsonConvert.DeserializeObject<JObject>(rtnStr);
                JObject jobjResponse = JsonConvert.DeserializeObject<JObject>(jobj["response"].ToString());
                string code = jobjResponse["code"].ToString();
                if (code == "000000")
                {
                    //解密
                    String sign = jobj["sign"].ToString();
                    string reDecryptResult = RSADecrypt(sign, pubkey);

                    JObject jobjSign = JsonConvert.DeserializeObject<JObject>(reDecryptResult);
                    string order_state = jobjSign["order_state"].ToString();

                    //退款成功
                    if (order_state == "S")
                    {
                        UnionPayParm.msg = "退款成功";
                        Km_Log.WriteLog("Lyb.UnionPay_Return 退款成功！ 交易单号:" + authCode, "", null);
                        return 1;
                    }
                    else
                    {
                        //退款失败提示错误
                        String msgInfo = jobjSign["msg"].ToString();
                        UnionPayParm.msg = "退款失败! 返回消息：[" + order_state + "]" + msgInfo;
                        Km_Log.WriteLog("Lyb.UnionPay_Return " + UnionPayParm.msg, "", null);
                        return -1;
                    }
                }
                else
                {
                    //交易状态返回错误
                    string msg = jobjResponse["msg"].ToString();
                    UnionPayParm.msg = "退款失败! 返回状态信息：[" + code + "]" + msg;
                    Km_Log.WriteLog("Lyb.UnionPay_Return " + UnionPayParm.msg, "", null);
                    return -1;
                }

            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog("Lyb.UnionPay_Return " + UnionPayParm.msg, "", null);
                return CheckOrderOverTime(authCode, "退货/RETURN", "交易发生错误，请手工确认交易结果！", "");
            }
        }

        /// <summary>
        /// Returns 1 once all four settings are non-empty and the key file has been read into
        /// pubkey; otherwise it returns -1 with a message in UnionPayParm.msg. If any setting is
        /// empty, the settings dialog is shown once and the values are read again before giving up.
        /// </summary>
        public int UnionPay_ParmGet()
        {
            String _pubkey = string.Empty;
            url = Ini.ReadString("UNIONPAY", "lyb_url", "");
            merchant_id = Ini.ReadString("UNIONPAY", "lyb_merchant_id", "");
            merchant_name = Ini.ReadString("UNIONPAY", "lyb_merchant_name", "");           
            _pubkey = Ini.ReadString("UNIONPAY", "lyb_pubkey_path", "");
            
            //如果参数为空，则打开参数设置窗口
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(merchant_id) || string.IsNullOrEmpty(merchant_name) || string.IsNullOrEmpty(_pubkey))
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, Km_UnionPayLyb.IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                url = Ini.ReadString("UNIONPAY", "lyb_url", "");
                merchant_id = Ini.ReadString("UNIONPAY", "lyb_merchant_id", "");
                merchant_name = Ini.ReadString("UNIONPAY", "lyb_merchant_name", "");                
                _pubkey = Ini.ReadString("UNIONPAY", "lyb_pubkey_path", "");
                if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(merchant_id) || string.IsNullOrEmpty(merchant_name) || string.IsNullOrEmpty(_pubkey))
                {
                    UnionPayParm.msg = "取参数异常：参数不能为空！";
                    return -1;
                }
            }
            // Removes one trailing slash so the joined endpoint has a single slash, e.g. "host/" +
            // "/cashiersystem/..." becomes "host/cashiersystem/...". A second trailing slash would
            // remain.
            if (url.Length>0 && url.Substring(url.Length-1,1)== "/")
            {
                url = url.Substring(0,url.Length-1);
            }
            // The ini stores a path; the key itself is the file's text, read whole into pubkey.
            if (!File.Exists(_pubkey))
            {
                UnionPayParm.msg = "请将公钥文件放到此目录下 :" + _pubkey + "!";
                return -1;                
            }
            else
            {
                pubkey = File.ReadAllText(_pubkey);
            }            
            return 1;
        }

        /// <summary>
        /// Always opens the settings dialog before validating, then re-reads and checks the values
        /// the same way as UnionPay_ParmGet but without trimming the url. Error text is written to
        /// UnionPayParm.msg.
        /// </summary>
        public override int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            string _pubkey = string.Empty;
            Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(auo_param, Km_UnionPayLyb.IniFileStr, str_name, str_ini, "");
            frm.ShowDialog();

            url = Ini.ReadString("UNIONPAY", "lyb_url", "");
            merchant_id = Ini.ReadString("UNIONPAY", "lyb_merchant_id", "");
            merchant_name = Ini.ReadString("UNIONPAY", "lyb_merchant_name", "");            
            _pubkey = Ini.ReadString("UNIONPAY", "lyb_pubkey_path", "");
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(merchant_id) || string.IsNullOrEmpty(merchant_name) || string.IsNullOrEmpty(_pubkey))
            {
                UnionPayParm.msg = "参数不能为空！";
                return -1;
            }
            if (!File.Exists(_pubkey))
            {
                UnionPayParm.msg = "请将公钥文件放到此目录下 :" + _pubkey + "!";
                return -1;
            }
            else
            {
                pubkey = File.ReadAllText(_pubkey);
            }
            return 1;
        }


        #region 业务处理公共函数
        /// <summary>
        /// Produces the JSON body sent to the provider: fixed charset, version and sign_type
        /// fields, a time-based nonce_str, and the encrypted parameters carried in "sign". The
        /// parameters themselves are never sent in clear.
        /// </summary>
        public string GetPostData(string param, string key)
        {
            string nonce_str = CommonHelper.ConvertDateTimeInt(DateTime.Now, false);
            string sign = RSAEncrypt(param, key);
            var combinData = new Dictionary<string, object>();
            combinData["charset"] = "utf-8";
            combinData["version"] = "1.0";
            combinData["sign_type"] = "RSA";
            combinData["sign"] = sign;
            combinData["nonce_str"] = nonce_str;
            return Json.ToJson(combinData);
        }

        // RSA加密
        private string RSAEncrypt(string strParam, string key)
        {
            string encryption = "";
            try
            {
                Km_Log.WriteLog("加密前：" + strParam, "", null);
                //把公钥转换成 .NET能解析的xml
                string xmlKey = PayUtils.RSAPublicKeyJava2DotNet(RsaKeyHelper.KeyClear(key));

                using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
                {
                    provider.FromXmlString(xmlKey);
                    //加密
                    byte[] bs = Encoding.UTF8.GetBytes(strParam);
                    encryption = Convert.ToBase64String(provider.Encrypt(bs, false));
                }

                // The Base64 ciphertext is UTF-8 encoded and Base64-encoded again, so the value
                // sent has two layers, and RSADecrypt removes two layers from replies.
                encryption = Convert.ToBase64String(Encoding.UTF8.GetBytes(encryption));
                Km_Log.WriteLog("加密后：" + encryption, "", null);
            }
            catch (Exception ex)
            {
                throw new Exception("加密异常:" + ex.Message);
            }
            return encryption;
        }

        /// <summary>
        /// RSA短解密
        /// </summary>
        /// <param name="strParam"></param>
        /// <returns></returns>
        private string RSADecrypt(string strParam, string key)
        {            
            string decryption = "";
            try
            {
                Km_Log.WriteLog("解密前：" + strParam, "", null);
                string base64 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(strParam));

                Org.BouncyCastle.Crypto.AsymmetricKeyParameter publicKey = RsaKeyHelper.loadPublicKey(key);
                Org.BouncyCastle.Crypto.IBufferedCipher deCipher1 = Org.BouncyCastle.Security.CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");

                deCipher1.Init(false, publicKey);
                byte[] cipherBType = Convert.FromBase64String(base64);
                byte[] deBytes = deCipher1.DoFinal(cipherBType);
                decryption = System.Text.Encoding.UTF8.GetString(deBytes);
                Km_Log.WriteLog("解密后：" + decryption, "", null);
            }
            catch (Exception ex)
            {
                throw new Exception("解密异常:" + ex.Message);
            }
            return decryption;
        }

        /// <summary>
        /// Sends JSON with 30000 passed as the timeout. When CommonHelper.HttpByC reports failure,
        /// it returns the marker "AuthByOper" in place of a body, and every caller tests for that
        /// marker before parsing.
        /// </summary>
        private string Post(string _url, string postData)
        {
            string result;
            if (!CommonHelper.HttpByC("POST", _url, "application/json", 30000, postData, out result))
            {
                return "AuthByOper";
            }
            return result;
        }
        #endregion
    }

}

/*
 * Handles sale, status query and refund against one HTTP payment endpoint, calling it with
 * form-encoded POSTs and JSON replies. Each operation reads url, open_id, open_key and privatekey
 * from the UNIONPAY section of the ini file and builds a small data dictionary. It serializes that
 * dictionary to JSON, AES-encrypts it with open_key into lowercase hex, then wraps it with
 * open_id, a Unix-seconds timestamp and sign_type. It signs the wrapper with SHA256withRSA over a
 * sorted key=value string and posts it to url plus an operation path. A reply must carry errcode
 * "0" and an encrypted data field whose decrypted status decides the return code: 1 success, -1
 * failure, 0 still pending.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Payment channel whose three request methods share the private key and post URL fields below,
    /// and report outcomes through UnionPayParm.msg and CardNo.
    /// </summary>
    public class Km_UnionPaysr3 : Km_UnionPayClass
    {
        //接口信息，写死不能删除
        //名称、结构体。 可以随意变动
        public static string UnionType = "SR3:新疆农信商户支付接口5*" + "Km_UnionPaysr3";
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Ini path handed to the configuration dialog; it is the same file that Ini reads from.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini;
        /// <summary>
        /// Reloaded from the ini at the start of every request method, then passed to CreateSign.
        /// </summary>
        private string privatekey;
        private string prikeypath;
        /// <summary>
        /// Reset to the configured base URL at the start of each request method before the
        /// operation path is appended, so repeated calls do not stack paths.
        /// </summary>
        private string postUrl;

        public Km_UnionPaysr3()
        {
            this.Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
            // Four dialog labels in the same order as the four ini keys on the next line, which
            // are also the keys the request methods read.
            str_name = new string[] { "请求url", "open_id", "open_key", "RSA2秘钥" };
            str_ini = new string[] { "url", "open_id", "open_key", "privatekey" };
            funType = "5";
        }

        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Keeps the parameter on the instance because the detail methods report results
            // through UnionPayParm rather than through their arguments.
            this.UnionPayParm = auo_param;
            return Pay_Main(this.UnionPayParm);
        }

        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this.UnionPayParm = auo_param;
            return Return_Main(this.UnionPayParm);
        }

        /// <summary>
        /// Sale: collects a payment code from a dialog, sends it to /payorder and returns 1 on
        /// success, -1 on failure or cancel, and 0 when the status is neither 1 nor 4. On 0 it
        /// stores the order number in payparm for a later Pay_Search.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            #region 声明变量
            string rr = "";
            // Missing keys read as an empty string, which the configuration check below relies on.
            postUrl = this.Ini.ReadString("UNIONPAY", "url", "");
            string openId = this.Ini.ReadString("UNIONPAY", "open_id", "");
            string outNo;
            string openkey = this.Ini.ReadString("UNIONPAY", "open_key", "");
            privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");
            // Fresh merchant order number for this sale; it is sent as out_no and is what later
            // queries and refunds refer to.
            outNo = NewPayOrderNo(0);

            string timestamp;
            string pmt_tag;

            Dictionary<string, object> data;
            string aesdata;
            Dictionary<string, object> parms;
            string sign;
            string parm;

            #endregion

            #region 得到时间错
            DateTime now = DateTime.Now;
            now = now.ToUniversalTime();
            // 621355968000000000 is the tick count of 1970-01-01, and a tick is 100 ns, so
            // dividing by 10,000,000 gives Unix seconds. For example, 621355968010000000 ticks
            // gives "1".
            timestamp = Convert.ToString((now.Ticks - 621355968000000000L) / 10000000L);
            #endregion

            // When any of the three connection settings is empty, the configuration dialog is
            // shown, and a non-empty ReTurn from it aborts the sale with that text as the message.
            if (postUrl == "" || openId == "" || openkey == "")
            {
                // 初始化
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    UnionPayParm.msg = frm.ReTurn;
                    return -1;
                }
            }

            // The dialog result is the payment code used as auth_code; an empty result means the
            // user cancelled.
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W");
            fm.ShowDialog();
            rr = fm.Returns;
            if (rr == "")
            {
                UnionPayParm.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            // The first two digits pick pmt_tag: 25–30 take the first tag, 10–19 the second, and
            // any other prefix the fallback tag. For example, a code starting "13" takes the
            // second branch.
            if (rr.Substring(0, 2) == "25" || rr.Substring(0, 2) == "26" || rr.Substring(0, 2) == "27"
                || rr.Substring(0, 2) == "28" || rr.Substring(0, 2) == "29" || rr.Substring(0, 2) == "30")
            {
                pmt_tag = "AlipayXJYH";
            }
            else if (rr.Substring(0, 2) == "10" || rr.Substring(0, 2) == "11" || rr.Substring(0, 2) == "12"
                || rr.Substring(0, 2) == "13" || rr.Substring(0, 2) == "14" || rr.Substring(0, 2) == "15"
                || rr.Substring(0, 2) == "16" || rr.Substring(0, 2) == "17" || rr.Substring(0, 2) == "18"
                || rr.Substring(0, 2) == "19")
            {
                pmt_tag = "WeixinXJYH";
            }
            else
            {
                pmt_tag = "UnionXJNX";
            }

            postUrl += "/payorder";
            Km_Log.WriteLog("消费 地址: " + postUrl, "", null);
            data = new Dictionary<string, object>(); //data
            data.Add("out_no", outNo);
            data.Add("pmt_tag", pmt_tag);
            // Both amounts are SaleMoney multiplied by 100, so 12.5 becomes a value of 1250 before
            // ToString.
            data.Add("original_amount", (this.UnionPayParm.SaleMoney * 100).ToString());
            data.Add("trade_amount", (this.UnionPayParm.SaleMoney * 100).ToString());
            data.Add("auth_code", rr);

            Km_Log.WriteLog("消费 加密前data数据：" + Json.ToJson(data), "", null);
            // The same open_key serves as the AES key here and for decrypting the reply's data
            // field.
            aesdata = AESEncrypt(Json.ToJson(data), openkey);
            Km_Log.WriteLog("消费 加密后data数据：" + aesdata, "", null);

            // Outer request fields; data carries the encrypted JSON and is signed together with
            // the others.
            parms = new Dictionary<string, object>();
            parms.Add("open_id", openId);
            parms.Add("timestamp", timestamp);
            parms.Add("sign_type", "RSA2");
            parms.Add("data", aesdata);

            // CreateSign adds open_key to parms while building the signed string, so the posted
            // parameters also include open_key; it must be called only once per dictionary,
            // because a second Add of open_key throws.
            sign = CreateSign(parms, openkey, privatekey);
            Km_Log.WriteLog("消费 得到加签 ==> " + sign, "", null);
            // sign is added after signing so it is not part of the signed string.
            parms.Add("sign", sign);

            // Produces key=value pairs joined by '&' in the dictionary's enumeration order, with
            // values not URL-encoded.
            parm = GetParm(parms);
            Km_Log.WriteLog("消费 传入参数：" + parm, "", null);
            try
            {
                var postWebErrorMsg = ClassDoPost(postUrl, parm, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + postWebErrorMsg, "", null);

                // 解析结果
                JObject json = JsonConvert.DeserializeObject<JObject>(postWebErrorMsg);
                // A missing errcode, msg, data or status field makes the indexer return null, so
                // ToString throws and the catch block turns it into a -1 result.
                string errcode_r = json["errcode"].ToString();
                string msg_r = json["msg"].ToString();
                Km_Log.WriteLog("UnionPay_sale 返回码:" + errcode_r + ";结果描述：" + msg_r + ";", "", null);
                // Any errcode other than "0" is a business failure whose msg text is shown to the
                // user.
                if (errcode_r != "0")
                {
                    UnionPayParm.msg = "消费失败！描述：" + msg_r;
                    return -1;
                }

                string dataStr = json["data"].ToString();
                // The reply's data is lowercase or uppercase hex of AES ciphertext made with the
                // same key, and it decodes to a JSON object with a status field.
                string res_data = AESDecrypt(dataStr, openkey);
                Km_Log.WriteLog("消费 AES解密data字符串：" + res_data, "", null);

                JObject json2 = JsonConvert.DeserializeObject<JObject>(res_data);
                string status = json2["status"].ToString();

                // status "1" is paid and "4" is cancelled; every other value falls through to the
                // pending result.
                if (status == "1") //成功
                {
                    this.UnionPayParm.msg = "消费成功！";
                    this.UnionPayParm.CardNo = outNo;
                    return 1;
                }
                else if (status == "4") //已取消
                {
                    this.UnionPayParm.msg = "消费失败！描述：交易已取消！";
                    return -1;
                }

                //将流水存入数据库
                payparm.PayType = NumPayType.Pay;
                // Records the order number so the caller can query it later with Pay_Search, which
                // reads payparm.OrderNo.
                payparm.OrderNo = outNo;
                return 0;
            }
            catch (Exception ex)
            {
                // Network, JSON and decryption errors all end up here as -1, with the exception
                // text placed in the message.
                string cccc = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(cccc, "", null);
                UnionPayParm.msg = cccc;
                return -1;
            }


        }
        //查询
        public override int Pay_Search(PayParameter payparm)
        {
            // Query: reads the same settings but skips the configuration check, and sends only
            // payparm.OrderNo to /paystatus. TryCount appears only in the log lines.
            postUrl = this.Ini.ReadString("UNIONPAY", "url", "");
            string openId = this.Ini.ReadString("UNIONPAY", "open_id", "");
            string openkey = this.Ini.ReadString("UNIONPAY", "open_key", "");
            privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");

            string timestamp;

            Dictionary<string, object> data;
            string aesdata;
            Dictionary<string, object> parms;
            string sign;
            string parm;

            #region 得到时间错
            DateTime now = DateTime.Now;
            now = now.ToUniversalTime();
            timestamp = Convert.ToString((now.Ticks - 621355968000000000L) / 10000000L);
            #endregion

            postUrl += "/paystatus";
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 地址" + postUrl, "", null);
            data = new Dictionary<string, object>(); //data
            // The query body holds just out_no, the number that Pay_Detail generated and stored.
            data.Add("out_no", payparm.OrderNo);

            Km_Log.WriteLog("第" + payparm.TryCount + "查询 加密前data数据：" + Json.ToJson(data), "", null);
            aesdata = AESEncrypt(Json.ToJson(data), openkey);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 加密后data数据：" + aesdata, "", null);

            parms = new Dictionary<string, object>();
            parms.Add("open_id", openId);
            parms.Add("timestamp", timestamp);
            parms.Add("sign_type", "RSA2");
            parms.Add("data", aesdata);

            sign = CreateSign(parms, openkey, privatekey);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 得到加签 ==> " + sign, "", null);
            parms.Add("sign", sign);

            parm = GetParm(parms);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 传入参数：" + parm, "", null);
            try
            {
                // Uses the same reply handling as the sale: errcode "0", then decrypted status 1
                // gives 1, 4 gives -1, and anything else gives 0.
                var postWebErrorMsg = ClassDoPost(postUrl, parm, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 银行返回=====>：" + postWebErrorMsg, "", null);

                // 解析结果
                JObject json = JsonConvert.DeserializeObject<JObject>(postWebErrorMsg);
                string errcode_r = json["errcode"].ToString();
                string msg_r = json["msg"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 返回码:" + errcode_r + ";结果描述：" + msg_r + ";", "", null);
                if (errcode_r != "0")
                {
                    UnionPayParm.msg = "消费失败！描述：" + msg_r;
                    return -1;
                }

                string dataStr = json["data"].ToString();
                string res_data = AESDecrypt(dataStr, openkey);
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 AES解密data字符串：" + res_data, "", null);

                JObject json2 = JsonConvert.DeserializeObject<JObject>(res_data);
                string status = json2["status"].ToString();

                if (status == "1") //成功
                {
                    this.UnionPayParm.msg = "消费成功！";
                    // On success the queried order number becomes CardNo, matching what Pay_Detail
                    // sets on a direct success.
                    this.UnionPayParm.CardNo = payparm.OrderNo;
                    return 1;
                }
                else if (status == "4") //已取消
                {
                    this.UnionPayParm.msg = "消费失败！描述：交易已取消！";
                    return -1;
                }

                //将流水存入数据库
                payparm.PayType = NumPayType.Pay;
                // Pending status: OrderNo is left unchanged so the same order can be queried
                // again.
                return 0;
            }
            catch (Exception ex)
            {
                string cccc = "第" + payparm.TryCount + "查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(cccc, "", null);
                UnionPayParm.msg = cccc;
                return -1;
            }
        }
        /// <summary>
        /// Refund: asks for the original order number, sends it with a new refund number and the
        /// amount to /payrefund, and returns 1 only when status is "1", otherwise -1; there is no
        /// pending result.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            #region 声明变量
            string rr = "";
            postUrl = this.Ini.ReadString("UNIONPAY", "url", "");
            string openId = this.Ini.ReadString("UNIONPAY", "open_id", "");
            string outNo;
            string openkey = this.Ini.ReadString("UNIONPAY", "open_key", "");
            privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");
            // Trade password sent as shop_pass; when the ini has no shop_pass entry, it falls back
            // to the SHA-1 hex of a built-in default.
            string tradePas = this.Ini.ReadString("UNIONPAY", "shop_pass", PasswordEncryption("123456"));
            // New number for this refund, sent as refund_out_no and returned as CardNo on success.
            outNo = NewPayOrderNo(0);

            string timestamp;

            Dictionary<string, object> data;
            string aesdata;
            Dictionary<string, object> parms;
            string sign;
            string parm;

            #endregion

            #region 得到时间错
            DateTime now = DateTime.Now;
            now = now.ToUniversalTime();
            timestamp = Convert.ToString((now.Ticks - 621355968000000000L) / 10000000L);
            #endregion

            if (postUrl == "" || openId == "" || openkey == "")
            {
                // 初始化
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    UnionPayParm.msg = frm.ReTurn;
                    return -1;
                }
            }

            // Dialog mode "W1" supplies the original sale's out_no rather than a payment code.
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W1");
            fm.ShowDialog();
            rr = fm.Returns;
            if (rr == "")
            {
                UnionPayParm.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            postUrl += "/payrefund";

            Km_Log.WriteLog("退货 地址:" + postUrl, "", null);
            data = new Dictionary<string, object>(); //data
            data.Add("out_no", rr);
            data.Add("refund_out_no", outNo);
            data.Add("refund_amount", (this.UnionPayParm.SaleMoney * 100).ToString());
            data.Add("shop_pass", tradePas);

            // Copies the body so the password can be masked in the log while the real value is
            // still encrypted and sent.
            Dictionary<string, object> logData = new Dictionary<string, object>(data);
            logData["shop_pass"] = "******";
            Km_Log.WriteLog("退货 加密前data数据：" + Json.ToJson(logData), "", null);
            aesdata = AESEncrypt(Json.ToJson(data), openkey);
            Km_Log.WriteLog("退货 加密后data数据：" + aesdata, "", null);

            parms = new Dictionary<string, object>();
            parms.Add("open_id", openId);
            // The timestamp is computed again at this point, in the same Unix-seconds form as
            // above.
            parms.Add("timestamp", Convert.ToString((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L));
            parms.Add("sign_type", "RSA2");
            parms.Add("data", aesdata);

            sign = CreateSign(parms, openkey, privatekey);
            Km_Log.WriteLog("退货 得到加签 ==> " + sign, "", null);
            parms.Add("sign", sign);

            parm = GetParm(parms);
            Km_Log.WriteLog("退货 传入参数：" + parm, "", null);
            try
            {
                // Same reply parsing as the sale, except that every status other than "1" is a
                // refund failure.
                var postWebErrorMsg = ClassDoPost(postUrl, parm, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("退货 银行返回=====>：" + postWebErrorMsg, "", null);

                // 解析结果
                JObject json = JsonConvert.DeserializeObject<JObject>(postWebErrorMsg);
                string errcode_r = json["errcode"].ToString();
                string msg_r = json["msg"].ToString();
                Km_Log.WriteLog("UnionPay_sale 返回码:" + errcode_r + ";结果描述：" + msg_r + ";", "", null);
                if (errcode_r != "0")
                {
                    UnionPayParm.msg = "退货失败！描述：" + msg_r;
                    return -1;
                }

                string dataStr = json["data"].ToString();
                string res_data = AESDecrypt(dataStr, openkey);
                Km_Log.WriteLog("退货 AES解密data字符串：" + res_data, "", null);

                JObject json2 = JsonConvert.DeserializeObject<JObject>(res_data);
                string status = json2["status"].ToString();

                if (status == "1") //成功
                {
                    this.UnionPayParm.msg = "退货成功！";
                    this.UnionPayParm.CardNo = outNo;
                    return 1;
                }
                else //退货失败
                {
                    this.UnionPayParm.msg = "退货失败！描述：" + msg_r;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string cccc = "退货 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(cccc, "", null);
                UnionPayParm.msg = cccc;
                return -1;
            }


        }

        /// <summary>
        /// 加密 forJava
        /// </summary>
        /// <param name="text"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public string AESEncrypt(string text, string password)
        {
            // ECB mode with PKCS7 padding, so no IV is used and equal 16-byte plaintext blocks
            // give equal ciphertext blocks.
            RijndaelManaged aesEncryptor = new RijndaelManaged();
            aesEncryptor.Mode = CipherMode.ECB;
            aesEncryptor.Padding = PaddingMode.PKCS7;

            aesEncryptor.KeySize = 128;
            aesEncryptor.BlockSize = 128;

            // Key derivation: the password's UTF-8 bytes are copied into a 32-byte array, cut at
            // 32 bytes when longer and left zero-filled when shorter. A 16-byte open_key fills the
            // first half and leaves 16 zero bytes.
            byte[] pwdBytes = Encoding.UTF8.GetBytes(password);
            byte[] keyBytes = new byte[32];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length)
            {
                len = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, len);

            aesEncryptor.Key = keyBytes;
            ICryptoTransform encryptor = aesEncryptor.CreateEncryptor();
            byte[] plainText = Encoding.UTF8.GetBytes(text);
            // The ciphertext is returned as lowercase hex, two characters per byte.
            byte[] cipherBytes = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);
            return byteToHexStr(cipherBytes).ToLower();
        }

        //aes 解密
        public string AESDecrypt(string text, string password)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.ECB;
            rijndaelCipher.Padding = PaddingMode.PKCS7;

            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            // Reverses AESEncrypt: hex to bytes, the same 32-byte key derivation, ECB with PKCS7.
            // A wrong key or corrupted hex throws, which callers catch.
            byte[] encryptedData = StrToToHexByte(text);
            byte[] pwdBytes = Encoding.UTF8.GetBytes(password);
            byte[] keyBytes = new byte[32];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length) len = keyBytes.Length;
            Array.Copy(pwdBytes, keyBytes, len);
            rijndaelCipher.Key = keyBytes;



            // TransformFinalBlock strips the PKCS7 padding, so the UTF-8 text comes back at its
            // original length.
            byte[] plainText = rijndaelCipher.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
            return Encoding.UTF8.GetString(plainText);
        }

        /// <summary>
        /// Parses hex text two characters at a time into bytes. For example, "0aff" gives {0x0A,
        /// 0xFF}, and letter case does not matter.
        /// </summary>
        private byte[] StrToToHexByte(string hexString)
        {
            // Spaces are removed first, so space-separated hex such as "0a ff" parses like "0aff".
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }


        /// <summary>
        /// 字节数组转16进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public string byteToHexStr(byte[] bytes)
        {
            // A null array gives an empty string.
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // X2 emits uppercase pairs, so {0x0A, 0xFF} gives "0AFF"; the callers
                    // lowercase the result.
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 将参数字典转为字符串，用&amp;隔开
        /// </summary>
        /// <param name="strsign"></param>
        /// <returns></returns>
        public string GetParm(Dictionary<string, object> strsign)
        {
            // Joins every entry as key=value&, then trims the trailing '&', so {a:1, b:2} gives
            // "a=1&b=2"; an empty dictionary gives "".
            string strpar = "";
            
            foreach (KeyValuePair<string, object> kvp in strsign)
            {
                // A null value would throw here; every value added by this class's callers is a
                // string.
                strpar += string.Format("{0}={1}&", kvp.Key, kvp.Value.ToString());
            }
            strpar = strpar.TrimEnd(new char[] { '&' });
            return strpar;
        }
        /// <summary>
        /// 对密码进行sha1加密(与总部端的密码一致)
        /// </summary>
        /// <param name="pwd">密码串</param>
        /// <returns></returns>
        public string PasswordEncryption(string pwd)
        {
            // Despite the variable name, the hash is SHA-1: 20 bytes rendered as 40 lowercase hex
            // characters.
            var md5 = SHA1.Create();//实例化一个sha1对像
            byte[] btyes = Encoding.UTF8.GetBytes(pwd);
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            var encryptdata = md5.ComputeHash(btyes);
            return string.Join("", encryptdata.Select(b => string.Format("{0:x2}", b)).ToArray()).ToLower();
        }
        /// <summary>
        /// 创建签名函数 list
        /// </summary>
        /// <param name="strsign"></param>
        /// <param name="password"></param>
        /// <param name="privatekey"></param>
        /// <returns></returns>
        public string CreateSign(Dictionary<string, object> strsign, string password, string privatekey)
        {
            //对列表排序
            string datasortStr = datasort(strsign, password);
            try
            {
                // Expects the privatekey setting in the form RsaKeyHelper.loadPrivateKeyPk8
                // accepts; a bad key throws and ends in the catch below.
                AsymmetricKeyParameter privateKeyParam = RsaKeyHelper.loadPrivateKeyPk8(privatekey);
                // Signs the UTF-8 bytes of the sorted string with RSA over SHA-256, and the
                // signature is returned as lowercase hex.
                ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");
                signer.Init(true, privateKeyParam);
                byte[] signData = Encoding.UTF8.GetBytes(datasortStr);
                signer.BlockUpdate(signData, 0, signData.Length);
                //返回签名 转小写的16进制
                return byteToHexStr(signer.GenerateSignature()).ToLower();
            }
            catch (Exception ex)
            {
                // On failure the message is set and an empty string is returned, which the callers
                // add as sign as it is.
                string cccc = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(cccc, "", null);
                UnionPayParm.msg = "提示:" + cccc;
                return "";
            }
        }
        /// <summary>
        /// 对data 的key进行排序字母排序 a-z,
        /// 并加上秘钥
        /// </summary>
        /// <param name="strsign"></param>
        /// <param name="md5key"></param>
        /// <returns></returns>
        private string datasort(Dictionary<string, object> strsign, string md5key)
        {
            // Adds open_key to the caller's dictionary itself, so it is both part of the signed
            // string and left in the dictionary afterwards; an existing open_key key makes Add
            // throw.
            strsign.Add("open_key", md5key);
            string[] Keys = strsign.Keys.ToArray();
            // Ordinal sort compares character codes. For the wrapper keys it gives data, open_id,
            // open_key, sign_type, timestamp, because 'i' sorts before 'k'.
            Array.Sort(Keys, string.CompareOrdinal);

            var parmVal = new StringBuilder();
            foreach (string s in Keys)
            {
                // The cast requires every value to be a string; a value of any other type throws
                // InvalidCastException, which is raised before CreateSign's try block.
                String value = (String)strsign[s];
                parmVal.Append(s + "=" + value + "&");
            }
            // Result form: data=…&open_id=…&open_key=…&sign_type=RSA2&timestamp=…, with no
            // trailing '&'.
            return parmVal.ToString().TrimEnd(new[] { '&' });
        }
    }

    /// <summary>
    /// 刷卡支付(get_sale)返回数据reslutInfo
    /// </summary>
    public class SxesPayReslutInfo
    {
        /// <summary>
        /// 响应码
        /// </summary>
        public string respCode { set; get; }
        /// <summary>
        /// 响应信息
        /// </summary>
        public string respMsg { set; get; }
        /// <summary>
        /// 响应流水
        /// </summary>
        public string respSsn { set; get; }
        /// <summary>
        /// 响应时间
        /// </summary>
        public string respTime { set; get; }
        /// <summary>
        /// 实体唯一标识
        /// </summary>
        public string userId { set; get; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public string txnAmt { set; get; }
        /// <summary>
        /// 实付金额
        /// </summary>
        public string payAmt { set; get; }
        /// <summary>
        /// 活动支付金额
        /// </summary>
        public string activeAmt { set; get; }
        /// <summary>
        /// 签名数据
        /// </summary>
        public string signature { set; get; }
    }

    /// <summary>
    /// 刷卡查询(get_search)返回数据reslutInfo
    /// </summary>
    public class SxesSearchReslutInfo
    {
        /// <summary>
        /// 响应码
        /// </summary>
        public string respCode { set; get; }
        /// <summary>
        /// 响应信息
        /// </summary>
        public string respMsg { set; get; }
        /// <summary>
        /// 响应流水
        /// </summary>
        public string respSsn { set; get; }
        /// <summary>
        /// 响应时间
        /// </summary>
        public string respTime { set; get; }
        /// <summary>
        /// 实体唯一标识
        /// </summary>
        public string userId { set; get; }
        /// <summary>
        /// 原交易类型
        /// </summary>
        public string txnType { set; get; }
        /// <summary>
        /// 原响应流水
        /// </summary>
        public string origRespSsn { set; get; }
        /// <summary>
        /// 原响应时间
        /// </summary>
        public string origRespTime { set; get; }
        /// <summary>
        /// 原支付响应流水
        /// </summary>
        public string origPayRespSsn { set; get; }
        /// <summary>
        /// 原支付响应时间
        /// </summary>
        public string origPayRespTime { set; get; }
        /// <summary>
        /// 订单状态0:无此交易 1.成功 2 失败 3待支付 4取消
        /// </summary>
        public string orderState { set; get; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public string txnAmt { set; get; }
        /// <summary>
        /// 实付金额
        /// </summary>
        public string payAmt { set; get; }
        /// <summary>
        /// 活动支付金额
        /// </summary>
        public string activeAmt { set; get; }
    }

    /// <summary>
    /// 退货(return_sale)返回数据structRetrunInfo
    /// </summary>
    public class SxesReturnReslutInfo
    {
        /// <summary>
        /// 响应码
        /// </summary>
        public string respCode { set; get; }
        /// <summary>
        /// 响应信息
        /// </summary>
        public string respMsg { set; get; }
        /// <summary>
        /// 响应流水
        /// </summary>
        public string respSsn { set; get; }
        /// <summary>
        /// 响应时间
        /// </summary>
        public string respTime { set; get; }
        /// <summary>
        /// 实体唯一标识
        /// </summary>
        public string userId { set; get; }
        /// <summary>
        /// 原响应流水
        /// </summary>
        public string origRespSsn { set; get; }
        /// <summary>
        /// 原响应时间
        /// </summary>
        public string origRespTime { set; get; }
        /// <summary>
        /// 原请求流水
        /// </summary>
        public string origReqSsn { set; get; }
        /// <summary>
        /// 原请求时间
        /// </summary>
        public string origReqTime { set; get; }
        /// <summary>
        /// 退货金额
        /// </summary>
        public string refundAmt { set; get; }
        /// <summary>
        /// 用户退款金额
        /// </summary>
        public string custRefundAmt { set; get; }
        /// <summary>
        /// 商户退款金额
        /// </summary>
        public string mchtRefundAmt { set; get; }
        /// <summary>
        /// 平台退货金额
        /// </summary>
        public string platRefundAmt { set; get; }
    }

}

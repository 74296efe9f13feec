/*
 * Runs scan-code payments and refunds for a cashier over HTTP. Settings come from the [UNIONPAY]
 * section of kmjxc.ini through CheckSetting, which must succeed before Pay_Detail or Return_Detail
 * builds a request. Each request turns a field dictionary into JSON and RSA-encrypts it in chunks
 * with the key in shcert. It then signs the ciphertext with the private key from the PKCS#12 file
 * and posts channelId, merchantNo, encryptData and signData through post. Each reply is checked
 * against the platform certificate and decrypted, and the result maps to 1 for success, -1 for
 * failure and 0 for an unknown outcome; on 0, payparm keeps the order number and time for
 * Pay_Search.
 */
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Settings are cached in instance fields once read, so later CheckSetting calls reload only
    /// the fields that are still empty.
    /// </summary>
    public class Km_UnionPaysxnx : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor for this channel; the text after the '*' matches this class's name.
        /// </summary>
        public static string UnionType = "SXNX:陕西农信接口5*Km_UnionPaysxnx";
        private string channelId = "";
        private string merchantNo = "";
        private string shcert = "";
        private string shpfxpath = "";
        private string shpfxpwd = "";
        private string ptcertpath = "";
        private string urlpay = "";
        /// <summary>
        /// Ini reads the same file path that CheckSetting hands to the settings dialog, so values
        /// kept in that file are what Ini reads back.
        /// </summary>
        private string IniFileStr = Environment.CurrentDirectory + @"\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + @"\kmjxc.ini");

        public Km_UnionPaysxnx()
        {
            // The labels and the ini keys are parallel arrays, so label i belongs to key i. Both
            // must keep the same order and length of seven.
            str_name = new string[7] { "请求地址", "渠道编码", "商户编号", "私钥证书密码", "私钥证书路径", "商户公钥", "平台证书路径" };
            str_ini = new string[7] { "urlpay", "channelId", "merchantNo", "shpfxpwd", "shpfxpath", "shcert", "ptcertpath" };
        }
        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return Pay_Main(auo_param);
        }
        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return Return_Main(auo_param);
        }

        /// <summary>
        /// Returns true when the six required settings are present. Fields that are still empty are
        /// filled from [UNIONPAY]; if any is then missing, the settings dialog is shown and all six
        /// are re-read. shpfxpwd is loaded but is not among the required values.
        /// </summary>
        private bool CheckSetting()
        {
            if (string.IsNullOrEmpty(urlpay))
            {
                urlpay = Ini.ReadString("UNIONPAY", "urlpay", "");
            }
            if (string.IsNullOrEmpty(channelId))
            {
                channelId = Ini.ReadString("UNIONPAY", "channelId", "");
            }
            if (string.IsNullOrEmpty(merchantNo))
            {
                merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            }
            if (string.IsNullOrEmpty(shpfxpath))
            {
                shpfxpath = Ini.ReadString("UNIONPAY", "shpfxpath", "");
            }
            if (string.IsNullOrEmpty(shpfxpwd))
            {
                shpfxpwd = Ini.ReadString("UNIONPAY", "shpfxpwd", "");
            }
            if (string.IsNullOrEmpty(shcert))
            {
                shcert = Ini.ReadString("UNIONPAY", "shcert", "");
            }
            if (string.IsNullOrEmpty(ptcertpath))
            {
                ptcertpath = Ini.ReadString("UNIONPAY", "ptcertpath", "");
            }

            if (string.IsNullOrEmpty(urlpay) || string.IsNullOrEmpty(channelId) || string.IsNullOrEmpty(merchantNo) ||
                string.IsNullOrEmpty(shpfxpath)|| string.IsNullOrEmpty(shcert)|| string.IsNullOrEmpty(ptcertpath))
            {
                string[] str_show = str_name;
                string[] str = str_ini;
                // The dialog gets the same ini path and key arrays, and every required value is
                // read again after it closes, whether or not anything changed.
                Km_UnionPayMsgInfo msg = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_show, str, "");
                msg.ShowDialog();
                channelId = Ini.ReadString("UNIONPAY", "channelId", "");
                merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
                shpfxpath = Ini.ReadString("UNIONPAY", "shpfxpath", "");
                shcert = Ini.ReadString("UNIONPAY", "shcert", "");
                ptcertpath = Ini.ReadString("UNIONPAY", "ptcertpath", "");
                urlpay = Ini.ReadString("UNIONPAY", "urlpay", "");
                if (string.IsNullOrEmpty(urlpay) || string.IsNullOrEmpty(channelId) || string.IsNullOrEmpty(merchantNo) ||
                    string.IsNullOrEmpty(shpfxpath) || string.IsNullOrEmpty(shcert) || string.IsNullOrEmpty(ptcertpath))
                {
                    // When settings are still incomplete, the dialog's ReTurn text becomes the
                    // message reported to the caller.
                    UnionPayParm.msg = msg.ReTurn;
                    return false;
                }
            }
            return true;
        }

        //银联消费扫码
        public override int Pay_Detail(PayParameter payparm)
        {
            // Flow: check settings, take the authorization code from the scan dialog, send an
            // encrypted and signed request to scanPay2, then verify and decode the reply. A
            // cancelled scan stops before any network call.
            if (!CheckSetting())
            {
                return -1;
            }
            Km_UnionPaywayInfo Unionway = new Km_UnionPaywayInfo("N");
            Unionway.ShowDialog();
            // Because of Trim, a scan made of only spaces counts as cancelled.
            string authCode = Unionway.Returns.Trim();
            if (authCode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            // On a pending result, the order number and machineTime are both kept in payparm.
            // Pay_Search resends them as machinePayNumber and machineTime to find the same order.
            string OrderNo = this.NewPayOrderNo(0);
            //收银机号
            string termsn = UnionPayParm.CashNo;
            // Without a cashier number, the terminal id falls back to "99", as in the query and
            // refund builders.
            if (string.IsNullOrEmpty(termsn))
            {
                termsn = "99";
            }
            string machineTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("channelId", channelId);
            dic.Add("merchantNo", merchantNo);
            dic.Add("machinePayNumber", OrderNo);
            dic.Add("authCode", authCode);
            dic.Add("machineTime", machineTime);
            dic.Add("transAccount", UnionPayParm.SaleMoney.ToString());
            dic.Add("termsn", termsn);

            // The sale body goes through RSACommon.EncryptByPub, while query and refund use
            // GetEncryptData. Both encrypt with the same shcert key.
            string encryptData = RSACommon.EncryptByPub(Json.ToJson(dic), shcert);
            // The signature covers the Base64 ciphertext string, not the plain JSON. The outer
            // message carries only the two identifiers plus these two values.
            string signData = GetSignData(encryptData);
            Km_Log.WriteLog("签名数据：" + signData);
            dic.Clear();
            dic.Add("channelId", channelId);
            dic.Add("merchantNo", merchantNo);
            dic.Add("encryptData", encryptData);
            dic.Add("signData", signData);

            string retstr = this.post(urlpay + @"/ExternalController/scanPay2", Json.ToJson(dic));
            // post returns "AuthByOper" when the request failed after more than 3 seconds. The
            // outcome is unknown, so the order details are saved and 0 asks for a follow-up query
            // instead of reporting failure.
            if (retstr == "AuthByOper")
            {
                Km_Log.WriteLog("异常交易，查询交易结果。。。。");
                payparm.OrderNo = OrderNo;
                payparm.OrderDate = machineTime;
                payparm.PayType = NumPayType.Pay;
                return 0;
            }
            // The outer reply must hold signData and encryptData, and the signature is checked
            // before anything is decrypted.
            JObject j = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(retstr);
            signData = j["signData"].ToString();
            encryptData = j["encryptData"].ToString();
            if (!VerifiSign(encryptData, signData))
            {
                UnionPayParm.msg = "交易失败:返回报文验签失败";
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
            // The decrypted text is JSON with code, message and data. data is parsed a second time
            // from its string form, which works whether it arrives as a JSON string or as a nested
            // object.
            retstr = RSACommon.DecryptByPublicKey(encryptData, shcert);
            Km_Log.WriteLog("明文:" + retstr);
            j = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(retstr);
            // Code 200 with orderStatus "0" is success and stores machinePayNumber in CardNo, and
            // orderStatus "1" fails. Any other status, and any code other than 200 or 400, is
            // pending with payparm filled for Pay_Search.
            if (j["code"].ToString() == "200")
            {
                JObject Data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(j["data"].ToString());
                if (Data["orderStatus"].ToString() == "0")
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = Data["machinePayNumber"].ToString();
                    return 1;
                }
                if (Data["orderStatus"].ToString() == "1")
                {
                    UnionPayParm.msg = "交易失败";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                payparm.OrderNo = OrderNo;
                payparm.OrderDate = machineTime;
                payparm.PayType = NumPayType.Pay;
                return 0;
            }
            else if (j["code"].ToString() == "400")
            {
                UnionPayParm.msg = "交易失败" + j["message"].ToString();
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
            payparm.OrderNo = OrderNo;
            payparm.OrderDate = machineTime;
            payparm.PayType = NumPayType.Pay;
            return 0;
        }

        // 银联交易查询
        public override int Pay_Search(PayParameter payparm)
        {
            // Builds the query without calling CheckSetting, so it relies on the settings fields
            // loaded by an earlier Pay_Detail or Return_Detail on this instance. payparm.OrderNo
            // and OrderDate must be the values saved there.
            string termsn = UnionPayParm.CashNo;
            if (string.IsNullOrEmpty(termsn))
            {
                termsn = "99";
            }
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("channelId", channelId);
            dic.Add("merchantNo", merchantNo);
            dic.Add("machinePayNumber", payparm.OrderNo);
            dic.Add("termsn", termsn);
            dic.Add("machineTime", payparm.OrderDate);
            string js = Json.ToJson(dic);
            string encryptData = GetEncryptData(js);
            string signData = GetSignData(encryptData);
            Km_Log.WriteLog("签名数据：" + signData);
            dic.Clear();
            dic.Add("channelId", channelId);
            dic.Add("merchantNo", merchantNo);
            dic.Add("encryptData", encryptData);
            dic.Add("signData", signData);

            string retstr = this.post(urlpay + @"/ExternalController/findOrderByMachinePayNumber2", Json.ToJson(dic));
            // A slow network failure leaves the order state unknown, so 0 lets the caller query
            // again.
            if (retstr == "AuthByOper")
            {
                return 0;
            }
            JObject j = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(retstr);
            signData = j["signData"].ToString();
            encryptData = j["encryptData"].ToString();
            if (!VerifiSign(encryptData, signData))
            {
                UnionPayParm.msg = "交易失败:返回报文验签失败";
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
            retstr = RSACommon.DecryptByPublicKey(encryptData, shcert);
            Km_Log.WriteLog("明文:" + retstr);
            j = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(retstr);
            // Same status mapping as a sale, except that code 900014 is a definite failure. Every
            // other non-200 code returns 0.
            if (j["code"].ToString() == "200")
            {
                JObject Data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(j["data"].ToString());
                if (Data["orderStatus"].ToString() == "0")
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = Data["machinePayNumber"].ToString();
                    return 1;
                }
                if (Data["orderStatus"].ToString() == "1")
                {
                    UnionPayParm.msg = "交易失败";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                return 0;
            }

            if (j["code"].ToString() == "900014")
            {
                UnionPayParm.msg = "交易失败";
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
            return 0;
        }

        //银联退货
        public override int Return_Detail(PayParameter payparm)
        {
            // Mirrors Pay_Detail: the refund form supplies the original order number and time, a
            // new order number is made for the refund itself, and the request goes to refund2.
            if (!CheckSetting())
            {
                return -1;
            }

            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm returnform = new Km_UnionRetMemoBankForm(UnionPayParm);
            returnform.ShowDialog();
            // An empty Returns from the form means the operator cancelled, so nothing is sent.
            if (returnform.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            string Refeno = returnform.OrgSerialNo;
            string OrgCredentialSeq = returnform.OrgAuthId;

            string OrderNo = this.NewPayOrderNo(0);
            //收银机号
            string termsn = UnionPayParm.CashNo;
            if (string.IsNullOrEmpty(termsn))
            {
                termsn = "99";
            }
            string machineTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("channelId", channelId);
            dic.Add("merchantNo", merchantNo);
            dic.Add("machinePayNumber", OrderNo);  //系统订单号
            dic.Add("machineTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            dic.Add("originalMachinePayNumber", Refeno);   //原扫码POS返回的原交易订单号
            dic.Add("originalMachineTime", OrgCredentialSeq);   //原扫码POS返回的原交易时间
            dic.Add("transAccount", UnionPayParm.SaleMoney.ToString());   //退货金额
            dic.Add("termsn", termsn);

            string js = Json.ToJson(dic);
            string encryptData = GetEncryptData(js);
            string signData = GetSignData(encryptData);
            Km_Log.WriteLog("签名数据：" + signData);
            dic.Clear();
            dic.Add("channelId", channelId);
            dic.Add("merchantNo", merchantNo);
            dic.Add("encryptData", encryptData);
            dic.Add("signData", signData);

            // There is no code 400 branch here. Any non-200 reply that passes the signature check
            // is pending, with PayType set to Return.
            string retstr = this.post(urlpay + @"/ExternalController/refund2", Json.ToJson(dic));
            if (retstr == "AuthByOper")
            {
                Km_Log.WriteLog("异常交易，查询交易结果", "");
                payparm.OrderNo = OrderNo;
                payparm.OrderDate = machineTime;
                payparm.PayType = NumPayType.Return;
                return 0;
            }
            JObject j = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(retstr);
            signData = j["signData"].ToString();
            encryptData = j["encryptData"].ToString();
            if (!VerifiSign(encryptData, signData))
            {
                UnionPayParm.msg = "交易失败:返回报文验签失败";
                Km_Log.WriteLog(UnionPayParm.msg);
                return -1;
            }
            retstr = RSACommon.DecryptByPublicKey(encryptData, shcert);
            Km_Log.WriteLog("明文:" + retstr);
            j = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(retstr);
            if (j["code"].ToString() == "200")
            {
                JObject Data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(j["data"].ToString());

                if (Data["orderStatus"].ToString() == "0")
                {
                    UnionPayParm.msg = "交易成功";
                    UnionPayParm.CardNo = Data["machinePayNumber"].ToString();
                    return 1;
                }
                if (Data["orderStatus"].ToString() == "1")
                {
                    UnionPayParm.msg = "交易失败";
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
                payparm.OrderNo = OrderNo;
                payparm.OrderDate = machineTime;
                payparm.PayType = NumPayType.Return;
                return 0;
            }
            payparm.OrderNo = OrderNo;
            payparm.OrderDate = machineTime;
            payparm.PayType = NumPayType.Return;
            return 0;
        }

        /// <summary>
        /// Refunds are found by the same machinePayNumber query, so the return search is the pay
        /// search.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            return this.Pay_Search(payparm);
        }

        //重写了私钥签名方法
        private string GetSignData(string cerdata)
        {
            // Signs the Base64 of the UTF-8 bytes of cerdata with SHA256withRSA, using the key
            // from the PKCS#12 file at shpfxpath. Example: cerdata "AB" becomes "QUI=", and the
            // four ASCII bytes of "QUI=" are what gets signed.
            string pfxData = shpfxpath;      //P12文件目录
            FileStream fs = null;
            String pfxpassword = shpfxpwd;      //P12密码
            String signData = String.Empty;
            String src = Convert.ToBase64String(Encoding.UTF8.GetBytes(cerdata));
            byte[] SrcData = Encoding.UTF8.GetBytes(src);

            try
            {
                //读取私钥文件
                fs = new FileStream(pfxData, FileMode.Open, FileAccess.Read);
                Pkcs12Store store = new Pkcs12Store(fs, pfxpassword.ToCharArray());
                String keyAlias = null;
                // When the store holds several key entries, the last alias seen wins;
                // certificate-only entries are skipped.
                foreach (string temp in store.Aliases)
                {
                    if (store.IsKeyEntry(temp))
                    {
                        keyAlias = temp;
                    }
                }
                AsymmetricKeyParameter privatekey = store.GetKey(keyAlias).Key;
                //以sha256WithRSA算法为摘要算法进行签名
                ISigner signature = SignerUtilities.GetSigner("SHA256WithRSA");
                signature.Init(true, privatekey);
                signature.BlockUpdate(SrcData, 0, SrcData.Length);
                signData = Convert.ToBase64String(signature.GenerateSignature());
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Any failure in opening the file, reading the store or signing is only logged
                // here.
                Km_Log.WriteLog("签名异常：" + ex.Message);
            }
            finally
            {
                // The file is closed whether signing succeeded or threw.
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // If any step above threw, this is still String.Empty, and callers send it as signData
            // regardless.
            return signData;
        }

        //这是RSA分段加密方式
        public class RSACommon
        {
            /**
             * RSA最大加密明文大小
             */
            private static int MAX_ENCRYPT_BLOCK = 53;

            /**
             * RSA最大解密密文大小
             */
            private static int MAX_DECRYPT_BLOCK = 64;

            /**
             * 解密
             */
            public static String DecryptByPublicKey(String content, String publicKey)
            {
                // Both helpers take the key as Base64 of a DER SubjectPublicKeyInfo. Decryption
                // works in 64-byte ciphertext blocks, each decrypted on its own and appended. For
                // example, 192 bytes of ciphertext give three blocks whose plaintexts are joined
                // and read as UTF-8.
                AsymmetricKeyParameter key = PublicKeyFactory.CreateKey(SubjectPublicKeyInfo.GetInstance(Asn1Object.FromByteArray(Convert.FromBase64String(publicKey))));
                IBufferedCipher cipher = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");
                cipher.Init(false, key);
                byte[] contentArray = Convert.FromBase64String(content);
                using (MemoryStream myStream = new MemoryStream())
                {
                    int inputLen = contentArray.Length;
                    int offSet = 0;
                    byte[] cache = new byte[0];
                    // offSet advances by whole blocks. The last pass takes the remainder and sets
                    // offSet to inputLen, which ends the loop.
                    while (inputLen - offSet > 0)
                    {
                        //对数据分段解密
                        if (inputLen - offSet > MAX_DECRYPT_BLOCK)
                        {
                            cache = cipher.DoFinal(contentArray, offSet, MAX_DECRYPT_BLOCK);
                            offSet += MAX_DECRYPT_BLOCK;
                        }
                        else
                        {
                            cache = cipher.DoFinal(contentArray, offSet, inputLen - offSet);
                            offSet = inputLen;
                        }
                        myStream.Write(cache, 0, cache.Length);
                    }
                    return Encoding.UTF8.GetString(myStream.ToArray());
                }
            }

            /**
             * 加密
             */
            public static String EncryptByPub(String content, String publicKey)
            {
                // The plain request JSON is logged before encryption.
                Km_Log.WriteLog("请求内容:" + content);
                AsymmetricKeyParameter key = PublicKeyFactory.CreateKey(SubjectPublicKeyInfo.GetInstance(Asn1Object.FromByteArray(Convert.FromBase64String(publicKey))));
                IBufferedCipher cipher = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");
                cipher.Init(true, key);
                // Plaintext is cut into 53-byte pieces, which is 64 minus the 11 bytes of PKCS#1
                // v1.5 padding. Each piece encrypts to one key-sized block, so a 120-byte JSON is
                // encrypted as 53, 53 and 14 bytes and the three outputs are joined before Base64.
                byte[] contentArray = Encoding.UTF8.GetBytes(content);
                using (MemoryStream myStream = new MemoryStream())
                {
                    int inputLen = contentArray.Length;
                    int offSet = 0;
                    byte[] cache = new byte[0];
                    while (inputLen - offSet > 0)
                    {
                        //对数据分段加密
                        if (inputLen - offSet > MAX_ENCRYPT_BLOCK)
                        {
                            cache = cipher.DoFinal(contentArray, offSet, MAX_ENCRYPT_BLOCK);
                            offSet += MAX_ENCRYPT_BLOCK;
                        }
                        else
                        {
                            cache = cipher.DoFinal(contentArray, offSet, inputLen - offSet);
                            offSet = inputLen;
                        }
                        myStream.Write(cache, 0, cache.Length);
                    }
                    return Convert.ToBase64String(myStream.ToArray(), Base64FormattingOptions.None);
                }
            }
        }

        //文件内容加密,RSA分段加密，base64编码
        private string GetEncryptData(string js)
        {
            // Chunks like EncryptByPub, but the chunk size comes from the loaded key as KeySize/8
            // − 11, for example 117 bytes for a 1024-bit key. A 300-byte JSON is then encrypted as
            // 117, 117 and 66 bytes, giving 384 bytes of ciphertext.
            using (var rsaService = new RSACryptoServiceProvider())
            {
                //转换为Rsa格式（重要）
                rsaService.FromXmlString(RSAPublicKeyJava2DotNet(shcert));
                byte[] byteData = Encoding.UTF8.GetBytes(js);
                int MAX_ENCRYPT_BLOCK = rsaService.KeySize / 8 - 11;
                // Input that fits in one block skips the stream loop and is Base64-encoded
                // directly.
                if (byteData.Length <= MAX_ENCRYPT_BLOCK)
                    return Convert.ToBase64String(rsaService.Encrypt(byteData, false));

                //如果 js 的长度大于 请求key 的长度，则需要分次加密
                using (var inStream = new MemoryStream(byteData))
                {
                    using (var outStream = new MemoryStream())
                    {
                        var temp = new byte[MAX_ENCRYPT_BLOCK];
                        int len = inStream.Read(temp, 0, MAX_ENCRYPT_BLOCK);
                        while (len > 0)
                        {
                            // Read can return fewer bytes on the last pass, so only len bytes are
                            // copied into a fresh array. Otherwise stale bytes left in temp from
                            // the previous chunk would be encrypted too.
                            var temp1 = new byte[len];
                            Array.Copy(temp, 0, temp1, 0, len);
                            // false selects PKCS#1 v1.5 padding rather than OAEP, matching the
                            // 11-byte overhead in the chunk size.
                            var enBytes = rsaService.Encrypt(temp1, false);
                            outStream.Write(enBytes, 0, enBytes.Length);
                            len = inStream.Read(temp, 0, MAX_ENCRYPT_BLOCK);
                        }

                        return Convert.ToBase64String(outStream.ToArray(), Base64FormattingOptions.None);
                    }
                }
            }
        }

        //验签
        private bool VerifiSign(String encryptData, string signData)
        {
            // Rebuilds the bytes the peer signed, mirroring GetSignData: the Base64 of the UTF-8
            // encryptData string, then its UTF-8 bytes. The public key comes from the certificate
            // file at ptcertpath, loaded on each call, and the check uses SHA-256.
            String src = Convert.ToBase64String(Encoding.UTF8.GetBytes(encryptData));
            byte[] byte_src = Encoding.UTF8.GetBytes(src);
            byte[] byte_sign = Convert.FromBase64String(signData);

            //读取公钥文件
            X509Certificate2 certReadFromFile = new X509Certificate2(ptcertpath);
            // The certificate key is exported as XML and re-imported into an
            // RSACryptoServiceProvider so that VerifyData with a SHA256 provider can be used.
            String publicKeyStr = certReadFromFile.PublicKey.Key.ToXmlString(false);

            RSACryptoServiceProvider Key = new RSACryptoServiceProvider(); // 实例化加密类
            Key.FromXmlString(publicKeyStr); // 密钥对象从XML字符串中恢复公钥信息

            using (SHA256CryptoServiceProvider SHA = new SHA256CryptoServiceProvider())
            {
                return Key.VerifyData(byte_src, SHA, byte_sign);
            }
        }

        /// 将Java的公钥转换为.Net的公钥
        private string RSAPublicKeyJava2DotNet(string publicKey)
        {
            // publicKey is Base64 of a DER SubjectPublicKeyInfo. Modulus and exponent are written
            // unsigned, so no leading sign byte enters the XML that FromXmlString reads.
            RsaKeyParameters publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
                Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
        }

        /// <summary>
        /// Posts JSON and returns the response body. An exception after more than 3 seconds becomes
        /// the "AuthByOper" marker that callers treat as an unknown outcome; an exception within 3
        /// seconds is rethrown.
        /// </summary>
        private string post(string url, string postData)
        {
            DateTime ptime = DateTime.Now;
            string result = "";
            Km_Log.WriteLog(string.Format("请求地址{0}\n发送报文{1}", urlpay, postData));
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                // Timeout is in milliseconds, so a request that times out has waited 10 seconds
                // and lands on the "AuthByOper" side of the 3-second test.
                request.Timeout = 10000;
                request.ContentType = "application/json";
                request.Accept = "application/json";
                request.Method = "POST";
                request.KeepAlive = false;

                Stream stream = request.GetRequestStream();

                byte[] data = Encoding.UTF8.GetBytes(postData);
                stream.Write(data, 0, data.Length);
                stream.Close();

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                result = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception x)
            {
                Km_Log.WriteLog("调用异常:" + x.Message);
                // Elapsed time since ptime decides the outcome. A failure 5 seconds in returns
                // "AuthByOper", while one after 1 second is rethrown.
                if ((DateTime.Now - ptime).TotalSeconds > 3)
                {
                    result = "AuthByOper";
                }
                else
                {
                    throw x;
                }
            }
            Km_Log.WriteLog("返回内容:" + result);
            return result;

        }
    }
}

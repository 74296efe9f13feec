/*
 * Sends scan-code sales, refunds and their status queries to a remote payment gateway as signed,
 * encrypted JSON posts. Each request method reads its credentials from the UNIONPAY section of
 * kmjxc.ini in the working directory. It AES-encrypts the business JSON under a fresh 16-character
 * random key, RSA-encrypts that key with the embedded public key, and signs the header values with
 * MD5 prefixed by md5key. The reply's Content field is parsed for State. The reply maps to 1 for
 * done, 0 for pending (order number kept in payparm for a later query) and -1 for failure;
 * exceptions go to CheckOrderOverTime.
 */
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections;
namespace talmenex.Km_UnionPayAll {
    /// <summary>
    /// The Detail and Search overrides share one request recipe: config read, random key, AES
    /// content, RSA key envelope, MD5 signature, post, then State mapping. They differ only in
    /// endpoint, Subject and content fields.
    /// </summary>
    public class Km_UnionPayhshf : Km_UnionPayClass {
        /// <summary>
        /// Read only in CreateSign's error path, where its msg receives the signing error text.
        /// </summary>
        private Km_UnionPayParm _auo_param;//入参
        /// <summary>
        /// Path handed to the configuration dialog; it names the same file that Ini reads below, so
        /// the two must keep pointing at one path.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Base64 public key given to PayUtils.RSAPublicKeyJava2DotNet on every RSAPubEncrypt call.
        /// It only ever encrypts the per-request AES key, never the request body itself.
        /// </summary>
        private string pubkey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAg4INWn9IpsWlsZHcf418kaWn0p8YHljgwv+7rqYlukqIH3mzOPRQR9Av9ncmsngcSWhfCRFpR8EDOGcaVN9+70LXfS9L1xGHcsZYWIOUYYBBVVvackB/nKdcL7NcD2es6V6O/aZ6hx/kaCHMTssxYtuzHNFdBXcSdh3HKcuQtzphftgodwMvQuoUljQ6KF4nk8n5lZli79A1WakzycA+XNkyyCNzDgmHPLXxUfJL7JVwjoz4D1pVM5aiUfL98s/QIM14Ku0XsnHL0UZPwETHsDS0ypWY1+4oz2gzxbQEB381e8P4KJ5l5lgxC5tO7dKEdZGz/Lc+zh0rdpmDjARjrwIDAQAB";
        public Km_UnionPayhshf() {
            // str_name holds the dialog labels and str_ini the matching INI keys, paired by index
            // (label 0 with key 0, and so on). The keys are the same ones the request methods read
            // from the UNIONPAY section.
            str_name = new string[] { "guid", "版本", "发送者", "客户端IP地址", "MD5密钥" };
            str_ini = new string[] { "guid", "version", "sender", "ClientIP", "md5key" };
            funType = "5";// 汇付宝
        }
        //消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param) {
            // Stored before delegating because the Detail and Search methods take the amount from
            // UnionPayParm.SaleMoney and report results through UnionPayParm.msg, not through
            // auo_param.
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }

        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param) {
            // Same hand-off for refunds; Return_Detail sends UnionPayParm.SaleMoney as the refund
            // amount.
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        /// <summary>
        /// Runs one sale. It returns -1 when the config dialog rejects or the cashier cancels.
        /// Otherwise it posts the request and maps State 1, 0 or anything else to 1, 0 or -1;
        /// errors after the post go to CheckOrderOverTime.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm) {
            string url, guid, version;
            string t_payway = "";
            url = "	https://pay.hongsh.net/api/trade2/payment";//支付地址
            guid = Ini.ReadString("UNIONPAY", "guid", "");
            version = Ini.ReadString("UNIONPAY", "version", "");
            string sender, NowPayOrderNo, md5key, clientIP, timestamp;
            sender = Ini.ReadString("UNIONPAY", "sender", "");
            // This client trade id is sent as ClientTradeId. It is also stored in payparm.OrderNo
            // when the sale is pending and quoted in the manual-check message.
            NowPayOrderNo = NewPayOrderNo(0);
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            clientIP = Ini.ReadString("UNIONPAY", "ClientIP", "127.0.0.1");
            timestamp = GetTimeStamp();
            // When any setting is blank, the configuration dialog opens. A non-empty ReTurn aborts
            // with that text as the message; an empty ReTurn lets the sale go on.
            if ((guid == "" || version == "" || sender == "" || md5key == "" || clientIP == "")) {
                Km_UnionPayMsgInfo Km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                Km_UnionPayMsgInfo.ShowDialog();
                if (Km_UnionPayMsgInfo.ReTurn != "") {
                    UnionPayParm.msg = Km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            // The "W" dialog returns the scanned code, which is sent as Authcode; an empty result
            // means the cashier cancelled.
            Km_UnionPaywayInfo Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W");
            Km_UnionPaywayInfo.ShowDialog();
            t_payway = Km_UnionPaywayInfo.Returns;
            if (t_payway == "") {
                UnionPayParm.msg = "取消扫码支付消费操作！";
                return -1;
            }
            Km_Log.WriteLog("消费 地址 ==> " + url);
            
            // Fixed single-item goods entry. It is serialised to a string first, so GoodsList
            // travels as a JSON string inside the content rather than as a nested object.
            JObject arrJsonReqContent = new JObject {
                { "Id", "1" },
                { "Name", "1" },
                { "Price", "1" },
                { "Quantity", "1" }
            };
            // Business fields that get encrypted; the gateway sees them only after recovering the
            // AES key from EncAlg.
            JObject jsonReqContent = new JObject {
                { "ClientTradeId", NowPayOrderNo },
                { "ClientName", "红石汇付" },
                { "ClientIP", clientIP },
                { "Authcode", t_payway },
                { "Amount", (UnionPayParm.SaleMoney * 100).ToString() },
                { "GoodsList",  Json.ToJson(arrJsonReqContent) }
            };
            // A new key for each request, used as the AES key. It is then RSA-encrypted and sent
            // in EncAlg after the "AES " prefix.
            string datas = GetRandomString();
            string content = AESEncrypt(Json.ToJson(jsonReqContent), datas);
            Km_Log.WriteLog("消费 加密后的请求数据：" + content);
            string EncAlg = RSAPubEncrypt(datas);
            Km_Log.WriteLog("消费 随机密钥key密文:" + EncAlg);
            // Property order matters: CreateSign concatenates values in insertion order, so
            // reordering, renaming or adding entries changes the signature.
            JObject jsonReqHeader = new JObject {
                { "Guid", guid },
                { "Version", version },
                { "Sender", sender },
                { "Timestamp", timestamp },
                { "Subject", "TradePayment" },
                { "Content", content },
                { "EncAlg", ("AES"+" "+EncAlg) },
                { "HashAlg", "MD5" }
            };
            string Signature = CreateSign(jsonReqHeader, md5key);
            Km_Log.WriteLog("消费 取得签名串:" + Signature);
            // Added only after signing, so the signature covers the eight values above but not
            // itself.
            jsonReqHeader.Add("Signature", Signature);
            string postparameter = Json.ToJson(jsonReqHeader);
            Km_Log.WriteLog("消费 传入参数：" + postparameter);
            try {
                //从银行取得来的资料
                string retData = ClassDoPost(url, postparameter, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回=====>：" + retData);
                // The reply's Content is parsed as a second JSON document, read as plain JSON
                // without decryption. A missing Content, TradeId or State gives a null token whose
                // ToString throws, which lands in the catch below.
                string Content = JsonConvert.DeserializeObject<JObject>(retData)["Content"].ToString();
                Km_Log.WriteLog("消费 读取Content：" + Content);
                JObject jsonRespContent = JsonConvert.DeserializeObject<JObject>(Content);
                JToken Tradejton = jsonRespContent["TradeId"];
                string Trade = Tradejton.ToString();

                JToken Statejton = jsonRespContent["State"];
                string aaaa = Statejton.ToString();
                Km_Log.WriteLog("消费 平台交易编号:" + Trade + "交易状态：" + aaaa + ";");
                // State is compared as text, so a numeric 1 and a string "1" in the reply both
                // match.
                if (Statejton.ToString() == "1") {
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("消费成功！");
                    return 1;
                }
                else if (Statejton.ToString() == "0") {
                    // Pending: payparm is marked as a sale and given the order number so a
                    // follow-up query can be made.
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = NowPayOrderNo;
                    //需要查询次数
                    return 0;
                }
                else {
                    // Any State other than 1 or 0 is a failure. If StateDescript is absent, the
                    // null ToString throws and the manual-check path runs instead of this message.
                    string ErrorMsg = jsonRespContent["StateDescript"].ToString();
                    UnionPayParm.msg = "消费失败：交易状态:" + Statejton.ToString() + ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception ex) {
                //获取返回数据异常需走人工确认处理
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + ex.Message + ";走人工确认");
                string msg1 = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + NowPayOrderNo;
                // Transport and parse errors do not fail the sale outright. CheckOrderOverTime
                // gets the order number, payparm marked as a sale and a manual-confirmation
                // message, and its result is returned as is.
                payparm.PayType = NumPayType.Pay;//修改为查询标识
                return CheckOrderOverTime(NowPayOrderNo, payparm, msg1);
            }

        }

        /// <summary>
        /// Queries the state of a sale; the encrypted content carries only a ClientTradeId and the
        /// return codes follow Pay_Detail. No configuration check or dialog runs here, so blank
        /// settings are sent as empty strings. payparm.TryCount only prefixes the log lines.
        /// </summary>
        public override int Pay_Search(PayParameter payparm) {
            string url, guid, version, sender, NowPayOrderNo, md5key, clientIP, timestamp;
            url = "	https://pay.hongsh.net/api/trade2/paymentQuery";//支付查询地址
            guid = Ini.ReadString("UNIONPAY", "guid", "");
            version = Ini.ReadString("UNIONPAY", "version", "");
            sender = Ini.ReadString("UNIONPAY", "sender", "");
            NowPayOrderNo = NewPayOrderNo(0);
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            clientIP = Ini.ReadString("UNIONPAY", "ClientIP", "127.0.0.1");
            timestamp = GetTimeStamp();

            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 地址 ==> " + url);

            // The query content has a single field, so its ciphertext is one or two AES blocks
            // long depending on the id length.
            JObject jsonReqContent = new JObject {
                { "ClientTradeId", NowPayOrderNo }
            };
            string datas = GetRandomString();
            string content = AESEncrypt(Json.ToJson(jsonReqContent), datas);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 加密后的请求数据：" + content);
            string EncAlg = RSAPubEncrypt(datas);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 随机密钥key密文:" + EncAlg);
            JObject jsonReqHeader = new JObject {
                { "Guid", guid },
                { "Version", version },
                { "Sender", sender },
                { "Timestamp", timestamp },
                { "Subject", "TradePaymentQuery " },
                { "Content", content },
                { "EncAlg", ("AES"+" "+EncAlg) },
                { "HashAlg", "MD5" }
            };
            // Signed in the same header order as the sale request; the Subject value, including
            // any spaces, is part of the signed text.
            string Signature = CreateSign(jsonReqHeader, md5key);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 取得签名串:" + Signature);
            jsonReqHeader.Add("Signature", Signature);
            string postparameter = Json.ToJson(jsonReqHeader);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 传入参数：" + postparameter);
            try {
                string retData = ClassDoPost(url, postparameter, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 银行返回=====>：" + retData);
                string Content = JsonConvert.DeserializeObject<JObject>(retData)["Content"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 读取Content：" + Content);
                JObject jsonRespContent = JsonConvert.DeserializeObject<JObject>(Content);
                JToken Tradejton = jsonRespContent["TradeId"];
                string Trade = Tradejton.ToString();

                JToken Statejton = jsonRespContent["State"];
                string aaaa = Statejton.ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 平台交易编号:" + Trade + "交易状态：" + aaaa + ";");
                // Same State mapping as Pay_Detail, so a query can again return 0 and leave
                // payparm set up for another attempt.
                if (Statejton.ToString() == "1") {
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 消费成功！");
                    return 1;
                }
                else if (Statejton.ToString() == "0") {
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = NowPayOrderNo;
                    //需要查询次数
                    return 0;
                }
                else {
                    string ErrorMsg = jsonRespContent["StateDescript"].ToString();
                    UnionPayParm.msg = "消费失败：交易状态:" + Statejton.ToString() +  ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception ex) {
                //获取返回数据异常需走人工确认处理
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 返回数据异常:" + ex.Message + ";走人工确认");
                string msg1 = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + NowPayOrderNo;
                // As in Pay_Detail, failures here are not final; payparm stays marked as a sale
                // for CheckOrderOverTime.
                payparm.PayType = NumPayType.Pay;//修改为查询标识
                return CheckOrderOverTime(NowPayOrderNo, payparm, msg1);
            }


        }
        /// <summary>
        /// Runs one refund. The "W1" dialog returns the original trade id, sent as OrgTradeId, and
        /// UnionPayParm.SaleMoney is sent as the refund amount. The config check, cancel handling
        /// and State mapping match Pay_Detail.
        /// </summary>
        public override int Return_Detail(PayParameter payparm) {
            string url, guid, version;
            string t_payway = "";
            url = "	https://pay.hongsh.net/api/trade2/refund";//退款地址
            guid = Ini.ReadString("UNIONPAY", "guid", "");
            version = Ini.ReadString("UNIONPAY", "version", "");
            string sender, NowPayOrderNo, md5key, clientIP, timestamp;
            sender = Ini.ReadString("UNIONPAY", "sender", "");
            NowPayOrderNo = NewPayOrderNo(0);
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            clientIP = Ini.ReadString("UNIONPAY", "ClientIP", "127.0.0.1");
            timestamp = GetTimeStamp();
            if ((guid == "" || version == "" || sender == "" || md5key == "" || clientIP == "")) {
                Km_UnionPayMsgInfo Km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                Km_UnionPayMsgInfo.ShowDialog();
                if (Km_UnionPayMsgInfo.ReTurn != "") {
                    UnionPayParm.msg = Km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            Km_UnionPaywayInfo Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W1");
            Km_UnionPaywayInfo.ShowDialog();
            t_payway = Km_UnionPaywayInfo.Returns;
            if (t_payway == "") {
                UnionPayParm.msg = "取消扫码支付退款操作！";
                return -1;
            }
            Km_Log.WriteLog("退款 地址 ==> " + url);

            // Refund content: a new client id for this refund, the original trade id from the
            // dialog, and the amount multiplied by 100 as in the sale.
            JObject jsonReqContent = new JObject {
                { "ClientTradeId", NowPayOrderNo },
                { "OrgTradeId", t_payway },
                 { "Amount", (UnionPayParm.SaleMoney * 100).ToString() }
            };
            string datas = GetRandomString();
            string content = AESEncrypt(Json.ToJson(jsonReqContent), datas);
            Km_Log.WriteLog("退款 加密后的请求数据：" + content);
            string EncAlg = RSAPubEncrypt(datas);
            Km_Log.WriteLog("退款 随机密钥key密文:" + EncAlg);
            JObject jsonReqHeader = new JObject {
                { "Guid", guid },
                { "Version", version },
                { "Sender", sender },
                { "Timestamp", timestamp },
                { "Subject", "TradeRefund" },
                { "Content", content },
                { "EncAlg", ("AES"+" "+EncAlg) },
                { "HashAlg", "MD5" }
            };
            string Signature = CreateSign(jsonReqHeader, md5key);
            Km_Log.WriteLog("退款 取得签名串:" + Signature);
            jsonReqHeader.Add("Signature", Signature);
            string postparameter = Json.ToJson(jsonReqHeader);
            Km_Log.WriteLog("退款 传入参数：" + postparameter);
            try {
                //从银行取得来的资料
                string retData = ClassDoPost(url, postparameter, "application/json", "application/json");
                Km_Log.WriteLog("退款 银行返回=====>：" + retData);
                string Content = JsonConvert.DeserializeObject<JObject>(retData)["Content"].ToString();
                Km_Log.WriteLog("退款 读取Content：" + Content);
                JObject jsonRespContent = JsonConvert.DeserializeObject<JObject>(Content);
                JToken Tradejton = jsonRespContent["TradeId"];
                string Trade = Tradejton.ToString();

                JToken Statejton = jsonRespContent["State"];
                string aaaa = Statejton.ToString();
                Km_Log.WriteLog("退款 平台交易编号:" + Trade + "交易状态：" + aaaa + ";");
                if (Statejton.ToString() == "1") {
                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("退款成功！");
                    return 1;
                }
                else if (Statejton.ToString() == "0") {
                    // Pending refunds mark payparm with NumPayType.Return, unlike the sale path,
                    // so later handling can tell the two apart.
                    payparm.PayType = NumPayType.Return;
                    payparm.OrderNo = NowPayOrderNo;
                    //需要查询次数
                    return 0;
                }
                else {
                    string ErrorMsg = jsonRespContent["StateDescript"].ToString();
                    UnionPayParm.msg = "退款失败：交易状态:" + Statejton.ToString() +  ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception ex) {
                //获取返回数据异常需走人工确认处理
                Km_Log.WriteLog("退款 返回数据异常:" + ex.Message + ";走人工确认");
                string msg1 = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + NowPayOrderNo;
                // The manual-check path keeps the refund kind, so CheckOrderOverTime receives a
                // return rather than a sale.
                payparm.PayType = NumPayType.Return;//修改为查询标识
                return CheckOrderOverTime(NowPayOrderNo, payparm, msg1);
            }

        }

        /// <summary>
        /// Queries the state of a refund, mirroring Pay_Search with the refund query endpoint and
        /// NumPayType.Return on pending or error.
        /// </summary>
        public override int Return_Search(PayParameter payparm) {
            string url, guid, version, sender, NowPayOrderNo, md5key, clientIP, timestamp;
            url = "	https://pay.hongsh.net/api/trade2/refundQuery";//退款查询地址
            guid = Ini.ReadString("UNIONPAY", "guid", "");
            version = Ini.ReadString("UNIONPAY", "version", "");
            sender = Ini.ReadString("UNIONPAY", "sender", "");
            NowPayOrderNo = NewPayOrderNo(0);
            md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            clientIP = Ini.ReadString("UNIONPAY", "ClientIP", "127.0.0.1");
            timestamp = GetTimeStamp();

            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 地址 ==> " + url);

            JObject jsonReqContent = new JObject {
                { "ClientTradeId", NowPayOrderNo }
            };
            string datas = GetRandomString();
            string content = AESEncrypt(Json.ToJson(jsonReqContent), datas);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 加密后的请求数据：" + content);
            string EncAlg = RSAPubEncrypt(datas);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 随机密钥key密文:" + EncAlg);
            JObject jsonReqHeader = new JObject {
                { "Guid", guid },
                { "Version", version },
                { "Sender", sender },
                { "Timestamp", timestamp },
                { "Subject", "TradeRefundQuery " },
                { "Content", content },
                { "EncAlg", ("AES"+" "+EncAlg) },
                { "HashAlg", "MD5" }
            };
            string Signature = CreateSign(jsonReqHeader, md5key);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 取得签名串:" + Signature);
            jsonReqHeader.Add("Signature", Signature);
            string postparameter = Json.ToJson(jsonReqHeader);
            Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 传入参数：" + postparameter);
            try {
                string retData = ClassDoPost(url, postparameter, "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 银行返回=====>：" + retData);
                string Content = JsonConvert.DeserializeObject<JObject>(retData)["Content"].ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 读取Content：" + Content);
                JObject jsonRespContent = JsonConvert.DeserializeObject<JObject>(Content);
                JToken Tradejton = jsonRespContent["TradeId"];
                string Trade = Tradejton.ToString();

                JToken Statejton = jsonRespContent["State"];
                string aaaa = Statejton.ToString();
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 平台交易编号:" + Trade + "交易状态：" + aaaa + ";");
                // State 1 here means the refund completed; the success text differs from the sale
                // query only in wording.
                if (Statejton.ToString() == "1") {
                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 退款成功！");
                    return 1;
                }
                else if (Statejton.ToString() == "0") {
                    payparm.PayType = NumPayType.Return;
                    payparm.OrderNo = NowPayOrderNo;
                    //需要查询次数
                    return 0;
                }
                else {
                    string ErrorMsg = jsonRespContent["StateDescript"].ToString();
                    UnionPayParm.msg = "退款失败：交易状态:" + Statejton.ToString() +  ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception ex) {
                //获取返回数据异常需走人工确认处理
                Km_Log.WriteLog("第" + payparm.TryCount + "次查询" + " 返回数据异常:" + ex.Message + ";走人工确认");
                string msg1 = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + NowPayOrderNo;
                payparm.PayType = NumPayType.Return;//修改为查询标识
                return CheckOrderOverTime(NowPayOrderNo, payparm, msg1);
            }

        }

        /// <summary>
        /// Whole seconds between DateTime.Now and 1970-01-01 as a decimal string. Now is the local
        /// clock, and Convert.ToInt64 rounds the fraction to nearest, e.g. 100.6 seconds gives
        /// "101".
        /// </summary>
        public string GetTimeStamp() {
            return Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }

        /// <summary>
        /// Builds a 16-character key from a 62-character alphabet using cryptographic random bytes.
        /// Each byte picks a character by modulo: byte 200 gives 200 % 62 = 14, which is 'o'. Being
        /// ASCII, the result is exactly 16 UTF-8 bytes and fills an AES-128 key with no padding or
        /// truncation.
        /// </summary>
        private string GetRandomString() {
            string base_str = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            char[] arr = new char[16];
            byte[] randomBytes = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) {
                rng.GetBytes(randomBytes);
            }
            for (int i = 0; i < 16; i++) {
                arr[i] = base_str[randomBytes[i] % base_str.Length];
            }

            return new string(arr);
        }

        /// <summary>
        /// AES-128 in CBC mode with PKCS7 padding, returning Base64. It must stay byte-compatible
        /// with AESDecrypt, which repeats the same key and IV setup.
        /// </summary>
        public string AESEncrypt(string text, string password) {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;

            // The key is the password's UTF-8 bytes cut or padded to 16. A 20-byte password uses
            // its first 16 bytes; a 10-byte one leaves the last 6 key bytes at zero.
            byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes(password);
            byte[] keyBytes = new byte[16];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length) {
                len = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, len);
            rijndaelCipher.Key = keyBytes;
            // The IV is a new 16-byte array left at its default contents; AESDecrypt builds it the
            // same way, so changing one side means changing both.
            byte[] ivBytes = new byte[16];
            rijndaelCipher.IV = ivBytes;
            ICryptoTransform transform = rijndaelCipher.CreateEncryptor();
            byte[] plainText = System.Text.Encoding.UTF8.GetBytes(text);
            // PKCS7 always adds padding, so a 20-byte text becomes 32 cipher bytes (44 Base64
            // characters). A 16-byte text becomes 32 bytes too.
            return Convert.ToBase64String(transform.TransformFinalBlock(plainText, 0, plainText.Length));
        }

        /// <summary>
        /// Inverse of AESEncrypt: Base64-decode, derive the same 16-byte key and IV, decrypt, and
        /// read UTF-8. Wrong key or corrupted input makes TransformFinalBlock throw on the padding
        /// check.
        /// </summary>
        public static string AESDecrypt(string text, string password) {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            byte[] encryptedData = Convert.FromBase64String(text);
            byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes(password);
            byte[] keyBytes = new byte[16];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length) {
                len = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, len);
            rijndaelCipher.Key = keyBytes;
            byte[] ivBytes = new byte[16];
            rijndaelCipher.IV = ivBytes;
            byte[] plainText = rijndaelCipher.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);

            return System.Text.Encoding.UTF8.GetString(plainText);
        }

        /// <summary>
        /// Encrypts a string with the embedded public key in chunks and returns all cipher blocks
        /// concatenated as one Base64 string.
        /// </summary>
        private string RSAPubEncrypt(string strsign) {
            byte[] bytesData = System.Text.Encoding.UTF8.GetBytes(strsign);
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            string xmlPubKey = PayUtils.RSAPublicKeyJava2DotNet(pubkey);
            rsa.FromXmlString(xmlPubKey);
            // PKCS#1 v1.5 padding takes 11 bytes per block. With a 2048-bit key the chunk is 256 -
            // 11 = 245 bytes, so the 16-byte AES key fits in one chunk and yields one 256-byte
            // block.
            int bufferSize = (rsa.KeySize / 8) - 11;
            byte[] buffer = new byte[bufferSize];
            using (MemoryStream msInput = new MemoryStream(bytesData)) {
                using (MemoryStream msOutput = new MemoryStream()) {
                    int readLen;
                    while ((readLen = msInput.Read(buffer, 0, bufferSize)) > 0) {
                        byte[] temp = new byte[readLen];
                        Array.Copy(buffer, 0, temp, 0, readLen);
                        // false selects PKCS#1 v1.5 padding; every chunk, even a short last one,
                        // yields a full key-sized block.
                        byte[] encrypt_Value = rsa.Encrypt(temp, false);
                        msOutput.Write(encrypt_Value, 0, encrypt_Value.Length);
                    }
                    return Convert.ToBase64String(msOutput.ToArray());
                }
            }
        }

        /// <summary>
        /// Joins md5key and every header value with "\n" in the JObject's insertion order,
        /// MD5-hashes the UTF-8 text and returns the 16-byte digest as 24 Base64 characters. Keys
        /// are not included, only values.
        /// </summary>
        public string CreateSign(JObject strsign, string md5key) {
            IDictionary<string, JToken> req = strsign;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(md5key);
            sb.Append("\n");
            foreach (string key in req.Keys) {
                // Each JToken is appended through its ToString, which for a string value is the
                // raw text without quotes.
                sb.Append(req[key]);
                sb.Append("\n");
            }
            // Drops the trailing newline from the loop; with md5key "k" and values "a" and "b" the
            // hashed text is "k\na\nb".
            string retStr = sb.ToString().TrimEnd('\n');
            try {
                // The log skips the md5key prefix so the secret is not written; the logged text
                // starts at the newline that followed it.
                Km_Log.WriteLog("签名前字符串：" + retStr.Substring(Math.Min((md5key ?? "").Length, retStr.Length)));
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] md5Data = System.Text.Encoding.GetEncoding("utf-8").GetBytes(retStr);
                return Convert.ToBase64String(md5.ComputeHash(md5Data));
            }
            catch (Exception ex) {
                string aa = "签名数据异常:" + ex.Message;
                Km_Log.WriteLog(aa);
                _auo_param.msg = "提示:" + aa;
                return "";
            }
        }
    }
}

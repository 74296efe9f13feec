/*
 * Runs one bank's scan-to-pay channel on top of Km_UnionPayClass. It handles sale, refund, and a
 * status query for each, all posted as JSON to the url in the UNIONPAY section of kmjxc.ini. Each
 * call builds a bizContent object, RSA-encrypts it with the bank public key, and signs the same
 * JSON with the partner private key. It then wraps both, with appId, appSecret and a fresh serial,
 * in an outer envelope. A reply needs ErrorCode AAAAAAAAAA; its bizContent is then decrypted and
 * respCode gives 1 (success), 0 (a listed set of codes) or -1 (failure, UnionPayParm.msg set). A
 * sale or refund that returns 0 leaves its order number and time in the PayParameter, and the
 * search methods send these back as the original order.
 */
using System;
using talmenex.Helper;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Keeps no per-transaction state in fields of its own. Each method works on locals, reports
    /// text through the inherited UnionPayParm, and reports follow-up data through the PayParameter
    /// argument.
    /// </summary>
    public class Km_UnionPayzhyh : Km_UnionPayClass
    {
        /// <summary>
        /// Resolved against Environment.CurrentDirectory, so the file is looked up in the process's
        /// working directory. This path goes to the settings dialog together with str_name and
        /// str_ini.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Reader over the same file. Every transaction method reads its six keys through it at
        /// call time instead of caching them in fields.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");

        #region "构造函数"
        /// <summary>
        /// Sets the inherited label and key arrays that the settings dialog receives when a setting
        /// is empty, and sets funType to "5".
        /// </summary>
        public Km_UnionPayzhyh()
        {
            // Labels pair index-for-index with the keys on the next line: the fifth label goes
            // with privatekey, the sixth with pubkey. Keep both arrays the same length and order
            // when adding a field.
            str_name = new string[] { "请求地址", "商户号", "应用ID", "应用秘钥", "合作方私钥", "银行方公钥" };
            str_ini = new string[] { "url", "merId", "appId", "appSecret", "privatekey", "pubkey" };

            funType = "5";
        }
        #endregion

        #region 重写的基方法

        /// <summary>
        /// Stores the argument in UnionPayParm before delegating, because Pay_Detail and the other
        /// overrides read SaleMoney and write msg through that field, not through a parameter.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            return Pay_Main(auo_param);
        }

        /// <summary>
        /// Same hand-off as the sale: UnionPayParm must be set first so Return_Detail reads the
        /// refund amount from it.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            return Return_Main(auo_param);
        }

        /// <summary>
        /// Performs one sale: checks the settings, asks for the customer's payment code, picks the
        /// transaction type from its first two digits, posts the encrypted request and maps the
        /// reply to 1, 0 or -1. On 0, payparm gets the new order number, time and PayType Pay for a
        /// later Pay_Search. On an exception, only PayType is set and CheckOrderOverTime gives the
        /// result.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            string url;
            string appSecret;
            string key;
            string toKey="";
            string mall_id;
            string out_order_id;
            string out_order_id_pay;
            string upc_time;
            string upc_payWay = "";
            string code;
            String url_temp = "";
            url = Ini.ReadString("UNIONPAY", "url", "");
            mall_id = Ini.ReadString("UNIONPAY", "merId", "");
            code = Ini.ReadString("UNIONPAY", "appId", "");
            // One new number serves as txnOrderId and as the envelope's tranSeq, and it appears in
            // the manual-check message if the reply is lost.
            out_order_id = NewPayOrderNo();
            // Taken once so the same value goes into txnOrderTime and, on a 0 result, into
            // payparm.OrderDate for the query.
            upc_time = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            toKey = Ini.ReadString("UNIONPAY", "privatekey", "");
            key = Ini.ReadString("UNIONPAY", "pubkey", "");
            appSecret = Ini.ReadString("UNIONPAY", "appSecret", "YOUR_APP_SECRET");

            // Any empty setting opens the settings dialog. A non-empty ReTurn aborts with that
            // text as the message. An empty ReTurn lets the sale go on with the values read above,
            // because the locals are not read again.
            if (url == "" || mall_id == "" || code == "" || appSecret == "" || key == "" || toKey == "")
            {
                Km_UnionPayMsgInfo abc = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                abc.ShowDialog();

                if (abc.ReTurn != "")
                {
                    UnionPayParm.msg = abc.ReTurn;

                    return -1;
                }
            }

            // Returns holds the scanned payment code; an empty string means the cashier closed the
            // dialog without one.
            Km_UnionPaywayInfo ckay = new Km_UnionPaywayInfo("W");

            ckay.ShowDialog();

            out_order_id_pay = ckay.Returns;
            if (out_order_id_pay == "")
            {
                UnionPayParm.msg = "取消扫码支付消费操作！";

                return -1;
            }

            // The first two characters choose txnType and txnSubType: 25 to 30 give 1007/100701,
            // 10 to 19 give 1006/100601, and anything else gives 1028/101500. For example, a code
            // starting 134 takes the middle branch. Substring(0, 2) needs a code of at least two
            // characters.
            if (out_order_id_pay.Substring(0, 2) == "25" || out_order_id_pay.Substring(0, 2) == "26"
                || out_order_id_pay.Substring(0, 2) == "27" || out_order_id_pay.Substring(0, 2) == "28" || out_order_id_pay.Substring(0, 2) == "29"
                || out_order_id_pay.Substring(0, 2) == "30")
            {
                url_temp = "1007";
                upc_payWay = "100701";
            }
            else if (out_order_id_pay.Substring(0, 2) == "10" || out_order_id_pay.Substring(0, 2) == "11"
                || out_order_id_pay.Substring(0, 2) == "12" || out_order_id_pay.Substring(0, 2) == "13" || out_order_id_pay.Substring(0, 2) == "14"
                || out_order_id_pay.Substring(0, 2) == "15" || out_order_id_pay.Substring(0, 2) == "16" || out_order_id_pay.Substring(0, 2) == "17"
                || out_order_id_pay.Substring(0, 2) == "18" || out_order_id_pay.Substring(0, 2) == "19"
                )
            {
                url_temp = "1006";
                upc_payWay = "100601";
            }
            else
            {
                url_temp = "1028";
                upc_payWay = "101500";
            }
            Km_Log.WriteLog("消费 地址 ==> " + url, "", null);

            // txnAmt is SaleMoney times 100, so a sale of 12.34 is sent as 1234. txnAuthCode
            // carries the scanned code as entered.
            Newtonsoft.Json.Linq.JObject bizContent = new Newtonsoft.Json.Linq.JObject()
            {
              { "txnType", url_temp },
              { "txnSubType", upc_payWay},
              { "aesWay", "01" },
              { "merId", mall_id },
              { "txnOrderId", out_order_id },
              { "txnOrderTime", upc_time },
              { "txnOrderBody", "Sale" },
              {"txnCcyType","156" },
              { "txnAuthCode", out_order_id_pay},
              { "txnAmt", (UnionPayParm.SaleMoney * 100).ToString() },
              { "payChl", "0" }
            };

            // Encrypted with the bank key from pubkey. The signature below is computed over a
            // second serialization of the same object, so both calls must produce identical text
            // for the bank to match them.
            string parm = RSAEncrypt(Json.ToJson(bizContent), key);

            Km_Log.WriteLog("消费 加密数据：" + parm, "", null);

            // If signing throws, CreateSign sets UnionPayParm.msg and returns "", and the envelope
            // below is still built with that empty sign.
            string sign = CreateSign(Json.ToJson(bizContent), toKey);
            Km_Log.WriteLog("消费 签名数据：" + sign, "", null);

            // The envelope carries plain metadata plus sign and the Base64 ciphertext. tranCode
            // picks the operation: uWxPaybei here, uTxnQuery for both searches and uTxnRefund for
            // refunds.
            string Params = Json.ToJson(new Newtonsoft.Json.Linq.JObject()
            {
               { "tranDate", System.DateTime.Now.ToString("yyyyMMdd") },
	            { "tranTime", System.DateTime.Now.ToString("HHmmss")   },
	            { "tranSeq", out_order_id },
	            { "tranCode", "uWxPaybei"   },
	            { "securityType","rsa" },
	            { "appId", code   },
	            { "sign", sign},
	            { "appSecret", appSecret },
                { "bizContent",parm}
            });

            // Only appSecret is masked in this log line. The ciphertext and signature were logged
            // unmasked above.
            Km_Log.WriteLog("消费 传入参数：" + MaskSecret(Params, appSecret), "", null);
            try
            {
                // Everything from the POST onward is inside the try. A null reply, or a missing
                // ErrorCode, ErrorMsg, bizContent or respCode field, makes ToString throw on null
                // and lands in the catch, not in the -1 branches.
                string reJson = ClassDoPost(url, Params, "application/json", "application/json");

                Km_Log.WriteLog("消费 银行返回=====>：" + reJson, "", null);
                Newtonsoft.Json.Linq.JObject jo_respons = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(reJson);
                string ErrorCode = jo_respons["ErrorCode"].ToString();
                string ErrorMsg = jo_respons["ErrorMsg"].ToString();

                // Anything but AAAAAAAAAA is treated as a definite failure: -1 is returned and
                // nothing is stored in payparm for a follow-up query.
                if (ErrorCode != "AAAAAAAAAA")
                {
                    UnionPayParm.msg = "消费失败：" + ErrorCode + ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg, "", null);
                    return -1;
                }

                string callResult = jo_respons["bizContent"].ToString();

                Km_Log.WriteLog("消费 返回的bizContent数据:" + callResult, "", null);

                // Decrypted with the same partner private key that signs requests, not with
                // pubkey.
                string pay_Results = RSADecrypt(callResult, toKey);

                Km_Log.WriteLog("消费 返回的bizContent解密:" + pay_Results, "", null);
                Newtonsoft.Json.Linq.JObject result = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(pay_Results);
                string respCode = result["respCode"].ToString();
                string respMsg = result["respMsg"].ToString();

                Km_Log.WriteLog("消费 返回码:" + respCode + "结果描述：" + respMsg + ";", "", null);

                // respTxnSsn is only written to the log here and is not kept in payparm or
                // UnionPayParm.
                if (respCode == "0000")
                {
                    string referenceNo = result["respTxnSsn"].ToString();

                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + referenceNo, "", null);


                    return 1;
                }
                else if ("/0002/0003/0005/0007/0008/0009/0010/0011/0012/0014/".IndexOf(respCode) > 0)
                {
                    // This branch is reached through the IndexOf test on the code list: the
                    // leading slash puts every listed code at index 1 or more (0003 sits at index
                    // 6), while an unlisted code gives -1. An empty respCode gives 0, so it also
                    // fails the test. Such codes record the order number, time and PayType and
                    // return 0.
                    payparm.PayType = NumPayType.Pay;
                    payparm.OrderNo = out_order_id;
                    payparm.OrderDate = upc_time;

                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "消费失败！"+respCode+"错误描述："+respMsg;
                    return -1;
                }
            }
            catch (System.Exception es)
            {
                // An exception means the outcome is unknown, not failed. The message carries the
                // order number for a manual check, and CheckOrderOverTime's return value becomes
                // this method's result.
                Km_Log.WriteLog("UnionPay_sale 返回数据异常:" + es.Message.ToString() + ";走人工确认", "", null);

                string msg_str = "银联交易结果获取异常，请人工确认交易结果!\n" + es.Message+"\n银联交易凭证号："+out_order_id;

                // payparm.OrderNo is not set on this path; the order number reaches
                // CheckOrderOverTime only as its first argument.
                payparm.PayType = NumPayType.Pay;

                return CheckOrderOverTime(out_order_id, payparm, msg_str);
            }
        }

        /// <summary>
        /// Asks the bank about the sale identified by payparm.OrderNo and OrderDate, which
        /// Pay_Detail stored when it returned 0. TryCount appears only in log text. Uses the same
        /// code mapping as the sale, but a 0 result leaves payparm unchanged, so a repeat query
        /// asks about the same original order.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            string url = Ini.ReadString("UNIONPAY", "url", "");
            string appSecret;
            string mall_id = Ini.ReadString("UNIONPAY", "merId", "");
            string out_order_id;
            string code = Ini.ReadString("UNIONPAY", "appId", "");
            // A new number for this query request itself. The order being looked up travels in
            // origTxnOrderId.
            out_order_id = NewPayOrderNo();
            string toKey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string key = Ini.ReadString("UNIONPAY", "pubkey", "");
            appSecret = Ini.ReadString("UNIONPAY", "appSecret", "YOUR_APP_SECRET");

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 地址 ==> " + url, "", null);

            // Carries no amount or payment code. origTxnOrderId and origTxnOrderTime must equal
            // the txnOrderId and txnOrderTime the sale sent, which is why Pay_Detail stores them.
            Newtonsoft.Json.Linq.JObject bizContent = new Newtonsoft.Json.Linq.JObject()
            {
              { "merId", mall_id },
              { "txnOrderId", out_order_id },
              { "txnOrderTime", System.DateTime.Now.ToString("yyyyMMddHHmmss")},
              { "origTxnOrderId", payparm.OrderNo},
              { "origTxnOrderTime", payparm.OrderDate},
              { "aesWay", "01" }
            };

            string parm = RSAEncrypt(Json.ToJson(bizContent), key);

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 加密数据：" + parm, "", null);

            string sign = CreateSign(Json.ToJson(bizContent), toKey);
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 签名数据：" + sign, "", null);

            string Params = Json.ToJson(new Newtonsoft.Json.Linq.JObject()
            {
               { "tranDate", System.DateTime.Now.ToString("yyyyMMdd") },
	            { "tranTime", System.DateTime.Now.ToString("HHmmss")   },
	            { "tranSeq", out_order_id },
	            { "tranCode", "uTxnQuery"   },
	            { "securityType","rsa" },
	            { "appId", code   },
	            { "sign", sign},
	            { "appSecret", appSecret },
                { "bizContent",parm}
            });

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 传入参数：" + MaskSecret(Params, appSecret), "", null);
            try
            {
                string reJson = ClassDoPost(url, Params, "application/json", "application/json");

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 银行返回=====>：" + reJson, "", null);
                Newtonsoft.Json.Linq.JObject jo_respons = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(reJson);
                string ErrorCode = jo_respons["ErrorCode"].ToString();
                string ErrorMsg = jo_respons["ErrorMsg"].ToString();

                // A gateway error ends the query with -1 and a message worded like a failed sale.
                if (ErrorCode != "AAAAAAAAAA")
                {
                    UnionPayParm.msg = "消费失败：" + ErrorCode + ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg, "", null);
                    return -1;
                }

                string callResult = jo_respons["bizContent"].ToString();

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 返回的bizContent数据:" + callResult, "", null);

                string pay_Results = RSADecrypt(callResult, toKey);

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 返回的bizContent解密:" + pay_Results, "", null);
                Newtonsoft.Json.Linq.JObject result = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(pay_Results);
                string respCode = result["respCode"].ToString();
                string respMsg = result["respMsg"].ToString();

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 返回码:" + respCode + "结果描述：" + respMsg + ";", "", null);

                if (respCode == "0000")
                {
                    string referenceNo = result["respTxnSsn"].ToString();

                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + referenceNo, "", null);


                    return 1;
                }
                else if ("/0002/0003/0005/0007/0008/0009/0010/0011/0012/0014/".IndexOf(respCode) > 0)
                {
                    // Still one of the listed codes: returns 0 and leaves OrderNo, OrderDate and
                    // PayType as they were.
                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "消费失败！" + respCode + "错误描述：" + respMsg;
                    return -1;
                }
            }
            catch (System.Exception es)
            {
                // The message and the CheckOrderOverTime call use this query's new order number,
                // not payparm.OrderNo.
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 返回数据异常:" + es.Message.ToString() + ";走人工确认", "", null);

                string msg_str = "银联交易结果获取异常，请人工确认交易结果!\n" + es.Message + "\n银联交易凭证号：" + out_order_id;

                payparm.PayType = NumPayType.Pay;

                return CheckOrderOverTime(out_order_id, payparm, msg_str);
            }
        }

        /// <summary>
        /// Refunds an earlier transaction. After the same settings check, a dialog collects the
        /// platform serial and time of the original, which fill origRespTxnSsn and origRespTxnTime.
        /// The refund amount is UnionPayParm.SaleMoney times 100. Result mapping matches the sale,
        /// except that PayType Return is recorded on 0 and in the catch.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            string url = Ini.ReadString("UNIONPAY", "url", "");
            string appSecret;
            string mall_id = Ini.ReadString("UNIONPAY", "merId", "");
            string out_order_id;
            string code = Ini.ReadString("UNIONPAY", "appId", "");
            out_order_id = NewPayOrderNo();
            string upc_time = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string toKey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string key = Ini.ReadString("UNIONPAY", "pubkey", "");
            appSecret = Ini.ReadString("UNIONPAY", "appSecret", "YOUR_APP_SECRET");

            if (url == "" || mall_id == "" || code == "" || appSecret == "" || key == "" || toKey == "")
            {
                Km_UnionPayMsgInfo abc = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                abc.ShowDialog();

                if (abc.ReTurn != "")
                {
                    UnionPayParm.msg = abc.ReTurn;

                    return -1;
                }
            }

            // RetType holds the refund marker only while the dialog is open. It is cleared
            // straight after, whether the cashier confirmed or cancelled.
            UnionPayParm.RetType = "退货";
            // The second argument lists the two labels the dialog asks for, separated by slashes.
            Km_UnionRetMemoBankFormhp RFAA = new Km_UnionRetMemoBankFormhp(UnionPayParm, "平台交易流水号_26/平台受理时间_14/");
            RFAA.ShowDialog();
            UnionPayParm.RetType = "";
            // An empty Returns means cancel: -1 is returned before any request is built or logged.
            if (RFAA.Returns == "")
            {
                UnionPayParm.msg = "取消扫码支付退货操作";

                return -1;
            }
            // OrgSerialNo fills origRespTxnSsn and OrgAuthId fills origRespTxnTime in the body
            // below.
            var origReferenceNo = RFAA.OrgSerialNo;
            var origReferenceTime = RFAA.OrgAuthId;

            Km_Log.WriteLog("退货 地址 ==> " + url, "", null);

            // Identifies the original by the platform serial the cashier typed, not by this
            // program's order number. There is no txnType, txnSubType or auth code in a refund
            // body.
            Newtonsoft.Json.Linq.JObject bizContent = new Newtonsoft.Json.Linq.JObject()
            {
              { "aesWay", "01" },
              { "merId", mall_id },
              { "txnOrderId", out_order_id },
              { "txnOrderTime", upc_time },
              { "origRespTxnSsn", origReferenceNo},
              { "origRespTxnTime", origReferenceTime},
              {"txnCcyType","156" },
              { "txnAmt", (UnionPayParm.SaleMoney * 100).ToString() },
              { "payChl", "0" }
            };

            string parm = RSAEncrypt(Json.ToJson(bizContent), key);

            Km_Log.WriteLog("退货 加密数据：" + parm, "", null);

            string sign = CreateSign(Json.ToJson(bizContent), toKey);
            Km_Log.WriteLog("退货 签名数据：" + sign, "", null);

            string Params = Json.ToJson(new Newtonsoft.Json.Linq.JObject()
            {
               { "tranDate", System.DateTime.Now.ToString("yyyyMMdd") },
	            { "tranTime", System.DateTime.Now.ToString("HHmmss")   },
	            { "tranSeq", out_order_id },
	            { "tranCode", "uTxnRefund"   },
	            { "securityType","rsa" },
	            { "appId", code   },
	            { "sign", sign},
	            { "appSecret", appSecret },
                { "bizContent",parm}
            });

            Km_Log.WriteLog("退货 传入参数：" + MaskSecret(Params, appSecret), "", null);
            try
            {
                string reJson = ClassDoPost(url, Params, "application/json", "application/json");

                Km_Log.WriteLog("退货 银行返回=====>：" + reJson, "", null);
                Newtonsoft.Json.Linq.JObject jo_respons = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(reJson);
                string ErrorCode = jo_respons["ErrorCode"].ToString();
                string ErrorMsg = jo_respons["ErrorMsg"].ToString();

                // Same gateway check as the sale, with refund wording in the message.
                if (ErrorCode != "AAAAAAAAAA")
                {
                    UnionPayParm.msg = "退货失败：" + ErrorCode + ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg, "", null);
                    return -1;
                }

                string callResult = jo_respons["bizContent"].ToString();

                Km_Log.WriteLog("退货 返回的bizContent数据:" + callResult, "", null);

                string pay_Results = RSADecrypt(callResult, toKey);

                Km_Log.WriteLog("退货 返回的bizContent解密:" + pay_Results, "", null);
                Newtonsoft.Json.Linq.JObject result = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(pay_Results);
                string respCode = result["respCode"].ToString();
                string respMsg = result["respMsg"].ToString();

                Km_Log.WriteLog("退货 返回码:" + respCode + "结果描述：" + respMsg + ";", "", null);

                if (respCode == "0000")
                {
                    string referenceNo = result["respTxnSsn"].ToString();

                    UnionPayParm.msg = "退货成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！平台订单号:" + referenceNo, "", null);


                    return 1;
                }
                else if ("/0002/0003/0005/0007/0008/0009/0010/0011/0012/0014/".IndexOf(respCode) > 0)
                {
                    // A listed code stores this refund's own order number and time, with PayType
                    // Return, so the later query looks up the refund request rather than the
                    // original sale.
                    payparm.PayType = NumPayType.Return;
                    payparm.OrderNo = out_order_id;
                    payparm.OrderDate = upc_time;

                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "退货失败！" + respCode + "错误描述：" + respMsg;
                    return -1;
                }
            }
            catch (System.Exception es)
            {
                Km_Log.WriteLog("退货 返回数据异常:" + es.Message.ToString() + ";走人工确认", "", null);

                string msg_str = "银联交易结果获取异常，请人工确认交易结果!\n" + es.Message + "\n银联交易凭证号：" + out_order_id;

                // Marks the unknown outcome as a refund before CheckOrderOverTime runs.
                payparm.PayType = NumPayType.Return;

                return CheckOrderOverTime(out_order_id, payparm, msg_str);
            }
        }

        /// <summary>
        /// Builds the same uTxnQuery request as Pay_Search, with origTxnOrderId and
        /// origTxnOrderTime taken from payparm. Here they come from a refund that Return_Detail
        /// left at 0. Only the log and message wording differ, and 0 again leaves payparm
        /// unchanged.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            string url = Ini.ReadString("UNIONPAY", "url", "");
            string appSecret;
            string mall_id = Ini.ReadString("UNIONPAY", "merId", "");
            string out_order_id;
            string code = Ini.ReadString("UNIONPAY", "appId", "");
            out_order_id = NewPayOrderNo();
            string toKey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string key = Ini.ReadString("UNIONPAY", "pubkey", "");
            appSecret = Ini.ReadString("UNIONPAY", "appSecret", "YOUR_APP_SECRET");

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 地址 ==> " + url, "", null);

            Newtonsoft.Json.Linq.JObject bizContent = new Newtonsoft.Json.Linq.JObject()
            {
              { "merId", mall_id },
              { "txnOrderId", out_order_id },
              { "txnOrderTime", System.DateTime.Now.ToString("yyyyMMddHHmmss")},
              { "origTxnOrderId", payparm.OrderNo},
              { "origTxnOrderTime", payparm.OrderDate},
              { "aesWay", "01" }
            };

            string parm = RSAEncrypt(Json.ToJson(bizContent), key);

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 加密数据：" + parm, "", null);

            string sign = CreateSign(Json.ToJson(bizContent), toKey);
            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 签名数据：" + sign, "", null);

            string Params = Json.ToJson(new Newtonsoft.Json.Linq.JObject()
            {
               { "tranDate", System.DateTime.Now.ToString("yyyyMMdd") },
	            { "tranTime", System.DateTime.Now.ToString("HHmmss")   },
	            { "tranSeq", out_order_id },
	            { "tranCode", "uTxnQuery"   },
	            { "securityType","rsa" },
	            { "appId", code   },
	            { "sign", sign},
	            { "appSecret", appSecret },
                { "bizContent",parm}
            });

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 传入参数：" + MaskSecret(Params, appSecret), "", null);
            try
            {
                string reJson = ClassDoPost(url, Params, "application/json", "application/json");

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 银行返回=====>：" + reJson, "", null);
                Newtonsoft.Json.Linq.JObject jo_respons = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(reJson);
                string ErrorCode = jo_respons["ErrorCode"].ToString();
                string ErrorMsg = jo_respons["ErrorMsg"].ToString();

                if (ErrorCode != "AAAAAAAAAA")
                {
                    UnionPayParm.msg = "退款失败：" + ErrorCode + ";错误描述：" + ErrorMsg;
                    Km_Log.WriteLog(UnionPayParm.msg, "", null);
                    return -1;
                }

                string callResult = jo_respons["bizContent"].ToString();

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 返回的bizContent数据:" + callResult, "", null);

                string pay_Results = RSADecrypt(callResult, toKey);

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 返回的bizContent解密:" + pay_Results, "", null);
                Newtonsoft.Json.Linq.JObject result = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(pay_Results);
                string respCode = result["respCode"].ToString();
                string respMsg = result["respMsg"].ToString();

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 返回码:" + respCode + "结果描述：" + respMsg + ";", "", null);

                if (respCode == "0000")
                {
                    string referenceNo = result["respTxnSsn"].ToString();

                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("退款成功！平台订单号:" + referenceNo, "", null);


                    return 1;
                }
                else if ("/0002/0003/0005/0007/0008/0009/0010/0011/0012/0014/".IndexOf(respCode) > 0)
                {
                    // The refund is still in one of the listed states; the same original order is
                    // reused on the next try.
                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "退款失败！" + respCode + "错误描述：" + respMsg;
                    return -1;
                }
            }
            catch (System.Exception es)
            {
                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 返回数据异常:" + es.Message.ToString() + ";走人工确认", "", null);

                string msg_str = "银联交易结果获取异常，请人工确认交易结果!\n" + es.Message + "\n银联交易凭证号：" + out_order_id;
                // PayType is set to Return so CheckOrderOverTime receives the refund type along
                // with the query's order number.
                payparm.PayType = NumPayType.Return;

                return CheckOrderOverTime(out_order_id, payparm, msg_str);
            }
        }

        #endregion 重写的基方法

        #region "方法"

        /// <summary>
        /// Signs the UTF-8 bytes of conText with SHA1withRSA through BouncyCastle. The key is
        /// loaded as PKCS#1 by RsaKeyHelper.loadPrivateKeyPk1. Any exception is logged, copied into
        /// UnionPayParm.msg and turned into an empty return value instead of being rethrown.
        /// </summary>
        public string CreateSign(string conText, string privatekey)
        {
            try
            {
                Km_Log.WriteLog("待加签字符串：" + conText, "", null);
                var rsaPrivateKeyParam = RsaKeyHelper.loadPrivateKeyPk1(privatekey);

                Org.BouncyCastle.Crypto.ISigner signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA1withRSA");

                signer.Init(true, rsaPrivateKeyParam);

                var data = System.Text.Encoding.UTF8.GetBytes(conText);

                signer.BlockUpdate(data, 0, data.Length);

                // The raw signature is as long as the key modulus: 256 bytes for a 2048-bit key,
                // which is 344 Base64 characters.
                return System.Convert.ToBase64String(signer.GenerateSignature());

            }
            catch (System.Exception ex)
            {
                string error = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(error, "", null);
                UnionPayParm.msg = "提示:" + error;
                return "";
            }
        }

        /// <summary>
        /// Encrypts text of any length with the bank public key by cutting its UTF-8 bytes into
        /// blocks that fit one RSA operation, encrypting each, and joining the results before
        /// Base64 encoding.
        /// </summary>
        private string RSAEncrypt(string content, string publickey)
        {
            Km_Log.WriteLog("待加密字符串：" + content, "", null);

            // The configured key is cleaned and converted to the XML form that FromXmlString
            // reads.
            publickey = RsaKeyHelper.KeyClear(publickey);

            string publicJavaKeyDot2Net = PayUtils.RSAPublicKeyJava2DotNet(publickey);

            using (var rsa = new System.Security.Cryptography.RSACryptoServiceProvider()) //实例化RSACryptoServiceProvider,用来加密或解密
            {
                byte[] originalData = System.Text.Encoding.UTF8.GetBytes(content);

                rsa.FromXmlString(publicJavaKeyDot2Net);

                // Encrypt is called with false, which selects PKCS#1 v1.5 padding and costs 11
                // bytes per block. A 2048-bit key therefore takes 245 plaintext bytes per block. A
                // 600-byte body splits into 245, 245 and 110, each becoming 256 bytes: 768 in all,
                // 1024 Base64 characters.
                var maxLegth = rsa.KeySize / 8 - 11;

                var buffer = new byte[maxLegth];
                using (var sr = new System.IO.MemoryStream(originalData))
                {
                    using (var sw = new System.IO.MemoryStream())
                    {
                        while (true)
                        {
                            //读取明文数据
                            var readSize = sr.Read(buffer, 0, maxLegth);

                            if (readSize <= 0) break;

                            // Copies into an exact-size array so the short last block is encrypted
                            // without leftover bytes from the previous read.
                            var temp = new byte[readSize];
                            Array.Copy(buffer, 0, temp, 0, readSize);

                            //使用公钥加密
                            var encryptData = rsa.Encrypt(temp, false);

                            sw.Write(encryptData, 0, encryptData.Length);
                        }

                        // Ciphertext blocks are joined with no separator, so the receiver must
                        // split them by key size, as RSADecrypt does with replies.
                        return Convert.ToBase64String(sw.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Reverses the block scheme for replies. It decodes the Base64 text, cuts it into
        /// KeySize/8 chunks, decrypts each with the partner private key and joins the plaintext.
        /// The result is decoded as GBK, while requests are encoded as UTF-8.
        /// </summary>
        private string RSADecrypt(string content, string privatekey)
        {
            privatekey = RsaKeyHelper.KeyClear(privatekey);

            privatekey = PayUtils.RSAPrivateKeyJava2DotNet(privatekey);

            using (var rsa = new System.Security.Cryptography.RSACryptoServiceProvider())
            {
                var encryptedData = Convert.FromBase64String(content);

                rsa.FromXmlString(privatekey);

                // Every ciphertext block is exactly the modulus size, so 768 bytes under a
                // 2048-bit key give three chunks. A trailing partial chunk makes Decrypt throw,
                // and the caller's catch receives it.
                var maxLength = rsa.KeySize / 8;

                var buffer = new byte[maxLength];
                using (var sr = new System.IO.MemoryStream(encryptedData))
                {
                    using (var sw = new System.IO.MemoryStream())
                    {
                        while (true)
                        {
                            //获取密文字节数
                            var readSize = sr.Read(buffer, 0, maxLength);

                            if (readSize <= 0) break;

                            var temp = new byte[readSize];
                            Array.Copy(buffer, 0, temp, 0, readSize);

                            //解密
                            var rawData = rsa.Decrypt(temp, false);

                            sw.Write(rawData, 0, rawData.Length);
                        }

                        // The joined plaintext bytes are read as GBK before being parsed as JSON.
                        return System.Text.Encoding.GetEncoding("GBK").GetString(sw.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of secret with six asterisks before logging. If text or secret
        /// is null or empty, text is returned unchanged, because string.Replace throws on an empty
        /// old value.
        /// </summary>
        private static string MaskSecret(string text, string secret)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(secret))
            {
                return text;
            }

            return text.Replace(secret, "******");
        }

        #endregion
    }

}

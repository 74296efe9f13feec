/*
 * Card-free bank payments and refunds for a checkout, done by scanning a customer's code and
 * posting signed JSON requests to a gateway whose address, merchant number and signing key come
 * from the UNIONPAY section of the ini file. A sale or refund is sent by Pay_Detail or
 * Return_Detail, and its state is then checked with Pay_Search or Return_Search using the order or
 * refund number left in the PayParameter. Every request is signed by CreateSign over its field
 * values in insertion order, and the sign field is appended only after signing. Each method
 * returns 1 for done, 0 for result still pending and to be queried, and -1 for failure, with the
 * cashier message in UnionPayParm.msg.
 */
using System;
using static talmenex.Km_UnionCommon;
using System.Windows.Forms;
using talmenex.Km_UnionPayAll;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaydhnh : Km_UnionPayClass
    {

        /// <summary>
        /// Re-read from the ini at the start of each request method, so edits to the file take
        /// effect on the next call.
        /// </summary>
        private string postUrl;
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Passed to the settings dialog so it can write into the same file that Ini reads.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        public Km_UnionPaydhnh()
        {
            // Labels and ini keys are parallel arrays: the settings dialog shows str_name[i] for
            // the key str_ini[i], so both must keep the same order and length.
            str_name = new string[] { "请求地址", "商户编号", "约定字符串" };
            str_ini = new string[] { "url", "mch_id", "md5key" };
            funType = "5";
        }
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // UnionPayParm must be set before the main flow runs, because the detail and search
            // methods read CashNo, OperNo and SaleMoney from it.
            UnionPayParm = auo_param;
            return Pay_Main(auo_param);
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;
            return Return_Main(auo_param);
        }
        /// <summary>
        /// Sends one sale: it reads the settings, takes the customer's payment code from the
        /// scanner dialog, signs and posts the request, and maps the reply code to 1, 0 or -1.
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string m_mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string m_md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            // If any setting is blank, the settings dialog opens; a non-empty ReTurn from it
            // aborts the sale with that text as the message, otherwise the sale goes on.
            if (postUrl == "" || m_mch_id == "" || m_md5key == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    UnionPayParm.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }

            string ls_orderno;
            string Auth_code;
            // The merchant order number is made here, before scanning, so the same number can be
            // queried later or shown for manual checking.
            ls_orderno = NewPayOrderNo(0);
            Km_Log.WriteLog("消费 请求地址:" + postUrl);
            //接入方调用扫码枪获取付款二维码或条形码编号
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("W");
            km_UnionPaywayInfo.ShowDialog();
            // An empty scan result means the cashier closed the dialog, which counts as a
            // cancelled sale.
            Auth_code = km_UnionPaywayInfo.Returns.Trim();
            if (Auth_code == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }
            // Field order matters: GetKeyValue joins the values in this order without keys, so
            // reordering or adding fields changes the signature. BillAmt is the sale amount times
            // 100, so 12.5 becomes 1250, and nonce_str is a 12-digit month-to-hundredths
            // timestamp.
            JObject jsonObj = new JObject {
            { "Func", "ABCPaySwept" },
            { "mch_id", m_mch_id},
            { "device_info", UnionPayParm.CashNo },
            { "mch_emp_id", UnionPayParm.OperNo},
             { "OrderNo", ls_orderno },
             { "BillAmt", (UnionPayParm.SaleMoney*100).ToString()},
             { "auth_code", Auth_code},
             { "nonce_str",DateTime.Now.ToString("MMddHHmmssff")}
        };
            string sign;
            sign = CreateSign(jsonObj, m_md5key);
            Km_Log.WriteLog("消费 得到签名数据:" + sign);
            // The sign is added after signing, so it never takes part in its own signature.
            jsonObj.Add("sign", sign);
            Km_Log.WriteLog("消费 传入参数:" + Json.ToJson(jsonObj));
            try
            {
                string res_str = ClassDoPost(postUrl, Json.ToJson(jsonObj), "application/json", "application/json");
                Km_Log.WriteLog("消费 传出参数:" + res_str);
                JObject resobj = JsonConvert.DeserializeObject<JObject>(res_str);
                string Code = resobj["Code"].ToString();
                string Msg = resobj["Msg"].ToString();
                if (Code == null) Code = "";
                // Code 00 is a finished sale; trade_no from the reply is kept in CardNo as the
                // bank voucher.
                if (Code == "00")
                {
                    string authno = resobj["trade_no"].ToString();
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("消费成功！第三方商户订单号:" + authno);
                    UnionPayParm.CardNo = authno;  //银行交易凭证
                    return 1;
                }
                else
                {
                    //01需要查询
                    //02需要交易次数等于0时查询
                    if (Code == "01" || Code == "02")
                    {
                        // A pending reply returns 0 with PayType and OrderNo set, so Pay_Search
                        // can later ask about this same order number.
                        payparm.PayType = NumPayType.Pay;
                        payparm.OrderNo = ls_orderno;//查询交易凭证号
                        return 0;
                    }
                    else
                    {
                        UnionPayParm.msg = "消费失败 银行返回码:" + Code + " 返回信息:" + Msg;
                        Km_Log.WriteLog("UnionPay_sale 消费失败！" + UnionPayParm.msg);
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                string error = "消费 返回数据异常:" + ex.Message.ToString() + ";走人工确认";
                Km_Log.WriteLog(error);
                // The test runs on the built message, which contains ex.Message, and matches both
                // the Chinese and the English text of a closed connection; in that case the sale
                // is treated as failed rather than left for manual confirmation.
                if (error.Contains("基础连接已经关闭: 发送时发生错误")
                        || error.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    UnionPayParm.msg = "【" + km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl + "]连接异常!";
                    return -1;
                }
                else
                {
                    // For any other exception, the state of the sale is unknown, so the order goes
                    // to CheckOrderOverTime, whose return value becomes the result.
                    payparm.PayType = NumPayType.Pay;
                    string ls_errinfo = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + ls_orderno;
                    // The order number just sent goes to the manual confirmation, and it also
                    // reaches the cashier through ls_errinfo.
                    payparm.OrderNo = ls_orderno;
                    return CheckOrderOverTime(payparm.OrderNo, payparm, ls_errinfo);
                }
            }
        }
        /// <summary>
        /// Sends one refund: the scanner dialog gives the number of the sale being refunded, and a
        /// new number made by NewPayOrderNo names the refund itself.
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string m_mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string m_md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            if (postUrl == "" || m_mch_id == "" || m_md5key == "")
            {
                Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, "");
                km_UnionPayMsgInfo.ShowDialog();
                if (km_UnionPayMsgInfo.ReTurn != "")
                {
                    UnionPayParm.msg = km_UnionPayMsgInfo.ReTurn;
                    return -1;
                }
            }
            string ls_orderno;
            ls_orderno = NewPayOrderNo(0);
            string RefundNo;
            Km_Log.WriteLog("退款 请求地址:" + postUrl);
            //接入方调用扫码枪退款二维码或条形码编号
            Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("W1");
            km_UnionPaywayInfo.ShowDialog();
            RefundNo = km_UnionPaywayInfo.Returns.Trim();
            if (RefundNo == "")
            {
                UnionPayParm.msg = "取消扫码退款操作！";
                return -1;
            }
            // OrderNo is the scanned sale number and RefundNo is the new refund number; Refund_fee
            // is the sale amount times 100, the same scaling as BillAmt.
            JObject jsonObj = new JObject {
                 { "Func", "Refund" },
                { "mch_id", m_mch_id},
                { "device_info", UnionPayParm.CashNo },
                { "RefundNo", ls_orderno },
                { "OrderNo", RefundNo},
                { "Refund_fee",(UnionPayParm.SaleMoney*100).ToString()},
                { "nonce_str",DateTime.Now.ToString("MMddHHmmssff")}
            };
            string sign;
            sign = CreateSign(jsonObj, m_md5key);
            Km_Log.WriteLog("退款 得到签名数据:" + sign);
            jsonObj.Add("sign", sign);
            Km_Log.WriteLog("退款 传入参数:" + Json.ToJson(jsonObj));
            try
            {
                string res_str = ClassDoPost(postUrl, Json.ToJson(jsonObj), "application/json", "application/json");
                Km_Log.WriteLog("退款 传出参数:" + res_str);
                JObject resobj = JsonConvert.DeserializeObject<JObject>(res_str);
                string Code = resobj["Code"].ToString();
                string Msg = resobj["Msg"].ToString();
                if (Code == null) Code = "";
                // Even a 00 reply does not end the refund: it returns 0 with PayType Return and
                // the refund number, so the result is confirmed through Return_Search.
                if (Code == "00")
                {
                    payparm.PayType = NumPayType.Return;
                    payparm.OrderNo = ls_orderno;//查询交易凭证号
                    return 0;
                }
                else
                {
                    UnionPayParm.msg = "退款失败 银行返回码:" + Code + " 返回信息:" + Msg;
                    Km_Log.WriteLog("退款失败！" + UnionPayParm.msg);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string error = "退款 返回数据异常:" + ex.Message.ToString() + ";走人工确认";
                Km_Log.WriteLog(error);
                if (error.Contains("基础连接已经关闭: 发送时发生错误")
                        || error.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    UnionPayParm.msg = "【" + km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl + "]连接异常!";
                    return -1;
                }
                else
                {
                    payparm.PayType = NumPayType.Return;
                    // The refund number, not the scanned sale number, is what the manual check and
                    // later queries use.
                    payparm.OrderNo = ls_orderno;
                    string ls_errinfo = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message + "\n银联交易凭证号：" + ls_orderno;
                    return CheckOrderOverTime(payparm.OrderNo, payparm, ls_errinfo);
                }
            }
        }
        /// <summary>
        /// Asks the gateway for the status of payparm.OrderNo; TryCount appears only in log and
        /// message text.
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            int funReturn = 0;
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string m_mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string m_md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 请求地址:" + postUrl);
            JObject jsonObj = new JObject {
            { "Func", "GetStatus" },
            { "mch_id", m_mch_id},
            { "device_info", UnionPayParm.CashNo },
            { "OrderNo",payparm.OrderNo},
            { "nonce_str",DateTime.Now.ToString("MMddHHmmssff")}
        };
            string sign;
            sign = CreateSign(jsonObj, m_md5key);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 得到签名数据:" + sign);
            jsonObj.Add("sign", sign);
            Km_Log.WriteLog("第" + payparm.TryCount + "查询 传入参数:" + Json.ToJson(jsonObj));
            try
            {
                string res_str = ClassDoPost(postUrl, Json.ToJson(jsonObj), "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 传出参数:" + res_str);
                JObject resobj = JsonConvert.DeserializeObject<JObject>(res_str);
                string Code = resobj["Code"].ToString();
                string Msg = resobj["Msg"].ToString();
                if (Code == null) Code = "";
                // Success handling mirrors Pay_Detail: trade_no goes into CardNo and the message
                // says the sale succeeded.
                if (Code == "00")
                {
                    string authno = resobj["trade_no"].ToString();
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("消费成功！第三方商户订单号:" + authno);
                    UnionPayParm.CardNo = authno;  //银行交易凭证
                    funReturn = 1;
                }
                else
                {
                    //01需要查询
                    //02需要交易次数等于0时查询
                    if (Code == "01" || Code == "02")
                    {
                        payparm.PayType = NumPayType.Pay;
                        funReturn=0;
                    }
                    else
                    {
                        UnionPayParm.msg = "第" +  payparm.TryCount+ "查询失败 银行返回码:" + Code + " 返回信息:" + Msg;
                        Km_Log.WriteLog("第" + payparm.TryCount + "查询失败！" + UnionPayParm.msg);
                        funReturn = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the detail methods, any exception here, including a closed connection,
                // goes to CheckOrderOverTime.
                Km_Log.WriteLog("第" + payparm.TryCount + "查询 返回数据异常:" + ex.Message.ToString() + ";走人工确认");
                payparm.PayType = NumPayType.Pay;
                string ls_errinfo = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message;
                funReturn = CheckOrderOverTime(payparm.OrderNo, payparm, ls_errinfo);
            }
            return funReturn;
        }
        /// <summary>
        /// Asks for the status of a refund, using the refund number saved in payparm.OrderNo as
        /// RefundNo.
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            int funReturn = 0;
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            string m_mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");
            string m_md5key = Ini.ReadString("UNIONPAY", "md5key", "");
            Km_Log.WriteLog("第" + payparm.TryCount  + "退款查询 请求地址:" + postUrl);
            JObject jsonObj = new JObject {
            { "Func", "RefundQuery" },
            { "mch_id", m_mch_id},
            { "device_info", UnionPayParm.CashNo },
            { "RefundNo", payparm.OrderNo},
            { "nonce_str",DateTime.Now.ToString("MMddHHmmssff")}
        };
            string sign;
            sign = CreateSign(jsonObj, m_md5key);
            Km_Log.WriteLog("第" + payparm.TryCount + "退款查询 得到签名数据:" + sign);
            jsonObj.Add("sign", sign);
            Km_Log.WriteLog("第" + payparm.TryCount + "退款查询 传入参数:" + Json.ToJson(jsonObj));
            try
            {
                string res_str = ClassDoPost(postUrl, Json.ToJson(jsonObj), "application/json", "application/json");
                Km_Log.WriteLog("第" + payparm.TryCount + "退款查询 传出参数:" + res_str);
                JObject resobj = JsonConvert.DeserializeObject<JObject>(res_str);
                string Code = resobj["Code"].ToString();
                string Msg = resobj["Msg"].ToString();
                if (Code == null) Code = "";
                if (Code == "00")
                {
                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("退款成功！");
                    funReturn = 1;
                }
                else
                {
                    //01需要查询
                    if (Code == "01")
                    {
                        payparm.PayType = NumPayType.Return;
                        funReturn =0;
                    }
                    else
                    {
                        UnionPayParm.msg = "第" + payparm.TryCount + "退款查询失败 银行返回码:" + Code + " 返回信息:" + Msg;
                        Km_Log.WriteLog("第" + payparm.TryCount + "退款查询失败！" + UnionPayParm.msg);
                        funReturn = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("第" + payparm.TryCount + "退款查询 返回数据异常:" + ex.Message.ToString() + ";走人工确认");
                payparm.PayType = NumPayType.Return;
                string ls_errinfo = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message;
                funReturn = CheckOrderOverTime(payparm.OrderNo, payparm, ls_errinfo);
            }
            return funReturn;
        }

        /// <summary>
        /// The signature is the lowercase MD5 of the joined field values followed by the key,
        /// hashed as UTF-8; only the joined values are logged, not the key.
        /// </summary>
        public string CreateSign(JObject strsign, string md5key)
        {

            string sign = GetKeyValue(strsign);
            try
            {
                string signStr = sign + md5key;
                Km_Log.WriteLog("签名前字符串：" + sign);
                return MD5Util.GetMD5(signStr, "utf-8").ToLower();
            }
            catch (Exception ex)
            {
                // On an exception the method puts the error into UnionPayParm.msg and returns an
                // empty string as the signature.
                string error = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(error);
                UnionPayParm.msg = "提示:" + error;
                return "";
            }
        }
        /// <summary>
        /// Values are joined in the JObject's insertion order, with no keys or separators, so
        /// {"Func":"GetStatus","OrderNo":"A1"} gives "GetStatusA1"; a nested value would add its
        /// own JSON text.
        /// </summary>
        public string GetKeyValue(JObject res)
        {
            StringBuilder signStr = new StringBuilder();
            foreach (var item in res)
            {
                string val = item.Value.ToString();
                signStr.Append(val);
            }
            return signStr.ToString();
        }
        /// <summary>
        /// The text before the asterisk ends in 5, matching funType, and the text after it is this
        /// class's name.
        /// </summary>
        public static string UnionType = "DHNH:德宏农行扫码支付5*Km_UnionPaydhnh";
    }
}

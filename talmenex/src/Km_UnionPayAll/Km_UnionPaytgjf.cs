/*
 * Runs barcode-scan sales and refunds against a JSON-over-HTTP payment API whose settings sit in
 * kmjxc.ini under section UNIONPAY, reporting each outcome through the shared Km_UnionPayParm.
 * UnionPay_Sale and UnionPay_Return follow the same path: check the MobilePay level, read url,
 * account and PRIVATE_KEY, prompt for missing settings, ask the cashier for a code, build a string
 * dictionary, sign it with CreateSign, post it and branch on the reply. A pending reply is polled
 * every 2 seconds, up to 60 times, through SearchPayState or RefundState, and CheckOrder then lets
 * the cashier settle the result by hand. The success paths write a receipt through WritePrintFile
 * and set msg, PrintFile and CardNo. The fields url, PostUrl, PRIVATE_KEY and _auo_param are
 * rewritten on every call, including by the polling helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using talmenex;
using talmenex.Km_UnionPayAll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaytgjf: Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor string; the part after the '*' is this class's own name,
        /// Km_UnionPaytgjf.
        /// </summary>
        public static string UnionType = "TGJF:通莞金服支付5*Km_UnionPaytgjf";
        /// <summary>
        /// 初始化配置文件路径和操作类
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Bound to kmjxc.ini in the working directory as it is when the instance is built;
        /// IniFileStr holds the same path so the settings dialog edits the same file.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Holds the caller's parameter object for the current call; CheckOrder reads it, so Sale
        /// or Return must have set it before CheckOrder runs.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        private string url = "";
        private string PRIVATE_KEY = "";

        private string PostUrl = "";
        /// <summary>
        /// Returns 1 when the payment is confirmed (directly, by polling or by hand), and -1 on
        /// refusal, cancel, failure or exception, with the reason left in _auo_param.msg.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // MobilePay must parse as an integer, and any value below 5 is rejected; a non-numeric
            // value throws here, outside the try block.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "http://tgyapi.yltg.com.cn/mock/35");
            PostUrl = url + "tgPosp/services/payApi/micropay";
            Km_Log.WriteLog("地址 ==> " + PostUrl);
            string barcode;
            //  账户
            string account = Ini.ReadString("UNIONPAY", "account", "");
            // The merchant order id is CashNo + OperNo + a 14-digit yyyyMMddHHmmss timestamp +
            // FlowNo left-padded to six digits. For example, FlowNo "37" becomes "00000037" and
            // its last six characters give "000037"; a FlowNo longer than six characters keeps
            // only its last six.
            string lowOrderId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // 参数判断
            if (url == "" || account == "" || PRIVATE_KEY == "")
            {
                // Labels and ini keys are parallel arrays; index i of one describes index i of the
                // other.
                string[] iniLabels = { "请求地址", "聚合支付账号", "MD5秘钥", };
                string[] iniKeys = { "url", "account", "PRIVATE_KEY" };
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }
            // 打开获取条码窗口
            Km_UnionPaywayInfo frmPay = new Km_UnionPaywayInfo("W");
            frmPay.ShowDialog();
            barcode = frmPay.Returns;
            if (barcode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            // 初始化参数
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("account", account);
            dict.Add("payMoney", _auo_param.SaleMoney.ToString());
            dict.Add("lowOrderId", lowOrderId);
            dict.Add("barcode", barcode.Trim());
            // 加签
            string signValue = CreateSign(PRIVATE_KEY, dict);
            dict.Add("sign", signValue);
            Km_Log.WriteLog("消费 加签 ==> " + signValue);
            // 转为json字符
            string data = Json.ToJson(dict);
            Km_Log.WriteLog("消费 传入参数：" + data);
            try
            {
                RequestHelper request = new RequestHelper();
                string Result = request.SendDataByPost(this.PostUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("消费 银行返回=====>：" + Result);
                // A non-JSON reply throws here. A missing field gives a null token, and ToString
                // on it throws; both are caught below and end the sale with -1.
                JObject asJson = JsonConvert.DeserializeObject<JObject>(Result);

                string strstatus = asJson["status"].ToString();
                string strmesssage = asJson["message"].ToString();
                string strstate = asJson["state"].ToString();
                string stupOrderId = asJson["upOrderId"].ToString();

                Km_Log.WriteLog("消费 通莞金服订单号:" + stupOrderId + ";交易状态：" + strstate + "(0：成功，1：失败，2：已撤销，4：待支付)");
                // The sale branches on "state" alone: 0 is paid, 4 is awaiting payment, and
                // anything else fails.
                if (strstate.Trim() == "0")
                {
                    _auo_param.msg = " 消费成功！";
                    string lsfile = System.Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The receipt carries both the merchant order id and the platform order id
                    // from the reply.
                    WritePrintFile(lsfile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", lowOrderId, stupOrderId);
                    // PrintFile is set only when the receipt file actually exists, so callers see
                    // it only after a successful write.
                    if (System.IO.File.Exists(lsfile))
                    {
                        _auo_param.PrintFile = lsfile;
                    }
                    _auo_param.CardNo = "订单号:" + stupOrderId + "";
                    return 1;
                }
                else if (strstate.Trim() == "4")
                {
                    //60次查询处理
                    for (int i = 1; i < 61; i++)
                    {
                        System.Threading.Thread.Sleep(2000);
                        // SearchPayState returns 1 after it has already filled msg, PrintFile and
                        // CardNo, -1 on a final failure, and 0 while the payment is pending or the
                        // query threw, which keeps the loop going.
                        int j = SearchPayState(i.ToString(), _auo_param, lowOrderId);
                        if (j == 1)//成功
                        {
                            return 1;
                        }
                        else if (j == -1)//失败
                        {
                            return -1;
                        }
                    }// end  60次查询  
                    //60次之后，确认交易
                    Km_Log.WriteLog("消费超时！即将走人工确认");
                    string ErMsg = "银联交易结果超时，请人工确认交易结果!\n银联交易凭证号：" + lowOrderId;
                    // After 60 pending answers, the cashier decides the result; the dialog shows
                    // the merchant order id.
                    return CheckOrder(lowOrderId, "消费 / SALE", ErMsg);
                }
                else
                {
                    // Covers states such as 1 (failed) or 2 (revoked), as listed in the log text
                    // above.
                    _auo_param.msg = "消费失败！交易状态：" + strstate + ";描述：" + strmesssage;
                    Km_Log.WriteLog("消费失败！交易状态：" + strstate + ";描述：" + strmesssage);
                    return -1;
                }
            }//try
            catch (Exception E)
            {
                string ErrInfo = "消费 返回数据：异常:" + E.Message;
                Km_Log.WriteLog(ErrInfo);
                _auo_param.msg = "提示:" + ErrInfo;
                return -1;
            }
        }
        /// <summary>
        /// Refunds a prior payment by its platform order id, reusing the sale's flow; the generated
        /// id serves as the merchant refund number, and the return codes are the same as for
        /// UnionPay_Sale.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "http://tgyapi.yltg.com.cn/mock/35");
            PostUrl = url + "tgPosp/services/payApi/reverse/v2";
            Km_Log.WriteLog("地址 ==> " + PostUrl);
            string barcode;
            //  账户
            string account = Ini.ReadString("UNIONPAY", "account", "");
            string lowOrderId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // 参数判断
            if (url == "" || account == "" || PRIVATE_KEY == "")
            {
                string[] iniLabels = { "请求地址", "聚合支付账号", "MD5秘钥", };
                string[] iniKeys = { "url", "account", "PRIVATE_KEY" };
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }
            // 打开获取条码窗口
            Km_UnionPaywayInfo frmPay = new Km_UnionPaywayInfo("A");
            frmPay.ShowDialog();
            barcode = frmPay.Returns;
            if (barcode == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            // 初始化参数
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("account", account);
            // The full SaleMoney is requested as the refund amount.
            dict.Add("refundMoney", _auo_param.SaleMoney.ToString());
            dict.Add("upOrderId", barcode.Trim());
            dict.Add("lowRefundNo", lowOrderId);
            // 加签
            string signValue = CreateSign(PRIVATE_KEY, dict);
            dict.Add("sign", signValue);
            Km_Log.WriteLog("退货 加签 ==> " + signValue);
            // 转为json字符
            string data = Json.ToJson(dict);
            Km_Log.WriteLog("退货 传入参数：" + data);
            try
            {
                RequestHelper request = new RequestHelper();
                string Result = request.SendDataByPost(this.PostUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("退货 银行返回=====>：" + Result);
                JObject asJson = JsonConvert.DeserializeObject<JObject>(Result);

                string strstatus = asJson["status"].ToString();
                string strmesssage = asJson["message"].ToString();

                // Unlike the sale, the refund reply must carry status "100" before "state" is
                // read, so a missing state on other statuses cannot throw.
                if (strstatus.Trim() == "100")
                {
                    string strstate = asJson["state"].ToString();
                    Km_Log.WriteLog("退货 交易状态：" + strstate + "(0：支付成功，1：支付失败，2：已撤销 5：已退款申请成功 6：已转入部分退款申请成功)");
                    // State 0 counts as an immediate refund; the receipt shows the entered
                    // platform order id.
                    if (strstate.Trim() == "0")
                    {
                        _auo_param.msg = " 退货成功！";
                        string lsfile = System.Environment.CurrentDirectory + "\\kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(lsfile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / REFUND", lowOrderId, barcode.Trim());
                        if (System.IO.File.Exists(lsfile))
                        {
                            _auo_param.PrintFile = lsfile;
                        }
                        _auo_param.CardNo = "退单号:" + barcode + "";
                        return 1;
                    }
                    else if (strstate.Trim() == "5" || strstate.Trim() == "6")
                    {
                        //60次查询处理
                        for (int i = 1; i < 61; i++)
                        {
                            System.Threading.Thread.Sleep(2000);
                            int j = RefundState(i.ToString(), _auo_param, lowOrderId);
                            if (j == 1)//成功
                            {
                                return 1;
                            }
                            else if (j == -1)//失败
                            {
                                return -1;
                            }
                        }// end  60次查询  
                        //60次之后，确认交易
                        Km_Log.WriteLog("退货超时！即将走人工确认");
                        string ErMsg = "银联交易结果超时，请人工确认交易结果!\n银联交易凭证号：" + lowOrderId;
                        // After 60 unresolved queries, the cashier confirms by hand under the
                        // refund trade type.
                        return CheckOrder(lowOrderId, "退货 / REFUND", ErMsg);
                    }
                    else
                    {
                        // Any other state, such as 1 or 2, ends the refund with -1.
                        _auo_param.msg = "退货失败！交易状态：" + strstate + "(1：支付失败，2：已撤销)";
                        return -1;
                    }
                }
                else
                {
                    // A status other than "100" means the request itself was rejected; the status
                    // and message are shown to the cashier.
                    _auo_param.msg = "退货失败！返回码:" + strstatus + ";返回码说明:" + strmesssage;
                    Km_Log.WriteLog("退货失败！返回码:" + strstatus + ";返回码说明:" + strmesssage);
                    return -1;
                }

            }//try
            catch (Exception E)
            {
                string ErrInfo = "退货 返回数据：异常:" + E.Message;
                Km_Log.WriteLog(ErrInfo);
                _auo_param.msg = "提示:" + ErrInfo;
                return -1;
            }
        }
        //查询支付状态
        private int SearchPayState(string i, Km_UnionPayParm auo_param, string lowOrderId)
        {
            _auo_param = auo_param;
            url = Ini.ReadString("UNIONPAY", "url", "");
            PostUrl = url + "tgPosp/services/payApi/orderQuery";
            Km_Log.WriteLog("第" + i + "次支付查询 地址 ==> " + PostUrl);
            // 账户
            string account = Ini.ReadString("UNIONPAY", "account", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // 初始化参数
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("account", account);
            dict.Add("lowOrderId", lowOrderId);
            // 加签
            string signValue = CreateSign(PRIVATE_KEY, dict);
            dict.Add("sign", signValue);
            Km_Log.WriteLog("第" + i + "次支付查询 加签 ==> " + signValue);
            // 转为json字符
            string data = Json.ToJson(dict);
            Km_Log.WriteLog("第" + i + "次支付查询 传入参数：" + data);
            try
            {
                RequestHelper request = new RequestHelper();
                string Result = request.SendDataByPost(this.PostUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次支付查询 银行返回=====>：" + Result);
                JObject asJson = JsonConvert.DeserializeObject<JObject>(Result);

                string strstatus = asJson["status"].ToString();
                string strmesssage = asJson["message"].ToString();
                string strstate = asJson["state"].ToString();
                string stupOrderId = asJson["upOrderId"].ToString();

                Km_Log.WriteLog("第" + i + "次支付查询 通莞金服订单号:" + stupOrderId + ";交易状态：" + strstate + "(0：成功，1：失败，2：已撤销，4：待支付)");

                // On success it fills the same receipt and CardNo fields as an immediate sale, so
                // the caller only has to return 1.
                if (strstate.Trim() == "0")
                {
                    _auo_param.msg = " 消费成功！";
                    string lsfile = System.Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    WritePrintFile(lsfile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", lowOrderId, stupOrderId);
                    if (System.IO.File.Exists(lsfile))
                    {
                        _auo_param.PrintFile = lsfile;
                    }
                    _auo_param.CardNo = "订单号:" + stupOrderId + "";
                    return 1;
                }
                else if (strstate.Trim() == "4")
                {
                    return 0;
                }
                else
                {
                    _auo_param.msg = "第" + i + "次支付查询失败！交易状态：" + strstate + ";描述：" + strmesssage;
                    Km_Log.WriteLog("第" + i + "次支付查询失败！交易状态：" + strstate + ";描述：" + strmesssage);
                    return -1;
                }
            }//try
            catch (Exception E)
            {
                string ErrInfo = "第" + i + "次支付查询 返回数据：异常:" + E.Message;
                Km_Log.WriteLog(ErrInfo);
                _auo_param.msg = "提示:" + ErrInfo;
                return 0;
            }
        }
        //查询退货状态
        private int RefundState(string i, Km_UnionPayParm auo_param, string lowRefundNo)
        {
            _auo_param = auo_param;
            url = Ini.ReadString("UNIONPAY", "url", "");
            PostUrl = url + "tgPosp/services/payApi/queryRefund";
            Km_Log.WriteLog("第" + i + "次支付查询 地址 ==> " + PostUrl);
            // 账户
            string account = Ini.ReadString("UNIONPAY", "account", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            // 初始化参数
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("account", account);
            dict.Add("refundNo", lowRefundNo);
            // 加签
            string signValue = CreateSign(PRIVATE_KEY, dict);
            dict.Add("sign", signValue);
            Km_Log.WriteLog("第" + i + "次支付查询 加签 ==> " + signValue);
            // 转为json字符
            string data = Json.ToJson(dict);
            Km_Log.WriteLog("第" + i + "次支付查询 传入参数：" + data);
            try
            {
                RequestHelper request = new RequestHelper();
                string Result = request.SendDataByPost(this.PostUrl, data, "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次支付查询 银行返回=====>：" + Result);
                JObject asJson = JsonConvert.DeserializeObject<JObject>(Result);

                string strstatus = asJson["status"].ToString();
                string strmesssage = asJson["message"].ToString();
                // As with the refund request, the fields are read only after status "100";
                // otherwise the attempt fails with -1.
                if (strstatus.Trim() == "100")
                {
                    //收回状态值：0 支付成功，1 支付失败，2 已撤销 5 已退款申请成功 6 已转入部分退款申请成功 state
                    string strstate = asJson["state"].ToString();
                    // A reply without "refundState" gives a null token whose ToString throws; the
                    // catch below then returns 0 and polling continues.
                    string strrefundState = asJson["refundState"].ToString();
                    string stryhCode = asJson["refundState"].ToString();

                    Km_Log.WriteLog("第" + i + "次支付查询 交易状态：state=" + strstate + ";refundState=" + strrefundState);
                    // Either state 0 or a refundState of "0" counts as done; refundState is
                    // compared without trimming.
                    if (strstate.Trim() == "0" || strrefundState == "0")
                    {
                        _auo_param.msg = " 退货成功！";
                        string lsfile = System.Environment.CurrentDirectory + "\\kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The receipt has no platform order id here, so WritePrintFile omits that
                        // section.
                        WritePrintFile(lsfile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / REFUND", lowRefundNo, "");
                        if (System.IO.File.Exists(lsfile))
                        {
                            _auo_param.PrintFile = lsfile;
                        }
                        _auo_param.CardNo = "退单号:" + stryhCode + "";
                        return 1;
                    }
                    else if (strstate.Trim() == "5" || strstate.Trim() == "6" || strrefundState == "2")
                    {
                        return 0;
                    }
                    else
                    {
                        _auo_param.msg = "第" + i + "次支付查询失败！交易状态：" + strstate + "(1：失败，2：已撤销)";
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "第" + i + "次支付查询失败！返回码:" + strstatus + ";返回码说明:" + strmesssage;
                    Km_Log.WriteLog("第" + i + "次支付查询失败！返回码:" + strstatus + ";返回码说明:" + strmesssage);
                    return -1;
                }
            }//try
            catch (Exception E)
            {
                string ErrInfo = "第" + i + "次支付查询 返回数据：异常:" + E.Message;
                Km_Log.WriteLog(ErrInfo);
                _auo_param.msg = "提示:" + ErrInfo;
                return 0;
            }
        }
        /// <summary>
        /// 生成签名
        /// </summary>
        private string CreateSign(string privatekey, IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // ArrayList.Sort uses the default comparer, which compares strings under the current
            // culture; the platform must sort keys the same way to match the signature.
            akeys.Sort();
            foreach (string k in akeys)
            {
                // A non-string value throws InvalidCastException here, before the callers' try
                // blocks.
                string v = (string)parameter[k];

                if (v != null && "".CompareTo(v) != 0
                        && "sign".CompareTo(k) != 0
                        && "key".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + v + "&");
                }
            }

            String rawValue = sb.ToString() + "key=" + privatekey;//加入 MD5秘钥
            // The log masks the secret, but the rest of the signed string is logged in full.
            Km_Log.WriteLog("签名前字符串：" + sb.ToString() + "key=******");
            return MD5Util.GetMD5(rawValue, "utf-8").ToUpper();
        }
        /// <summary>
        /// 写签购单
        /// </summary>
        private void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string lowOrderId, string upOrderId)
        {
            StringBuilder str = new StringBuilder();
            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            if (lowOrderId != "")
            {
                str.Append("商户订单号：\r\n");
                str.Append(lowOrderId + "\r\n");
            }
            if (upOrderId != "")
            {
                str.Append("平台订单号：\r\n");
                str.Append(upOrderId + "\r\n");
            }
            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");
            // Encoding.Default means the file's bytes follow the platform's default encoding,
            // which matters for the Chinese labels.
            byte[] msginfo1 = System.Text.Encoding.Default.GetBytes(str.ToString());
            // FileMode.Create truncates any earlier receipt, so the file only ever holds the
            // latest transaction.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(msginfo1, 0, msginfo1.Length);
            fs.Close();
        }
        /// <summary>
        /// 交易失败后，手工确认交易结果函数。
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher pw = new FrmEndOrderByCasher(ErrMsg);
            pw.ShowDialog();
            if (pw.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // This receipt path is built from Km_Log.AppDir, while the other paths use
                // Environment.CurrentDirectory.
                string lsfile = Km_Log.AppDir + "\\kmprintfile.txt";
                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                // The receipt carries only the merchant order id, because no platform id was
                // received.
                WritePrintFile(lsfile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, order_no, "");
                if (System.IO.File.Exists(lsfile))
                {
                    _auo_param.PrintFile = lsfile;
                }
                // CardNo records that the result was confirmed by hand, followed by the order
                // number taken from the dialog.
                _auo_param.CardNo = "人工确认" + pw.Union_OrderNo + "";
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
    }//Km_UnionPaytgjf
}

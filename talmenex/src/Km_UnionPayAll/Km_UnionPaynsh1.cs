/*
 * Runs barcode payment sales, refunds, status queries and order closing against a bank gateway
 * whose settings come from kmjxc.ini, signing each JSON request with SM2 and checking the SM2
 * signature on each reply. UnionPay_Sale and UnionPay_Return read the settings, collect input from
 * dialogs, wrap a dictionary as {"request": ...}, sign it with CreateSign, send it with DoPost and
 * call VerifySign before parsing the nested "response" object. DoPost stores the reply's signature
 * header in the ynrcc_sign field, so VerifySign must come after the DoPost whose reply it checks.
 * The _auo_param field is reassigned by every request method and receives the user message, print
 * file path and card number. An unpaid sale is polled through SearchPayState and may end in
 * CloseOrder or a cashier decision in CheckOrder, while the nested SM2Util and SM2Signer classes
 * do the hashing, signing and verification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Xml.Serialization;
using System.IO;
using System.Data.OleDb;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using io.soft.algorithm.math.ec;
using io.soft.algorithm.util;
using io.soft.algorithm.asn1;
using io.soft.algorithm.crypto;
using io.soft.algorithm.crypto.signers;
using io.soft.algorithm.crypto.digests;
using io.soft.algorithm.crypto.@params;
using java.math;
using java.security;
using System.Security.Cryptography.X509Certificates;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 云南农信条码
    /// </summary>
    public class Km_UnionPaynsh1 : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor string for this channel, shared by every instance and kept exactly as
        /// written.
        /// </summary>
        public static string UnionType = "NSH1:云南农信条码收单5*Km_UnionPaynsh1";//通道类型
        /// <summary>
        /// Resolved once, when the type is initialized, from the process's current directory at
        /// that moment; if the working directory changes later, settings are still read from this
        /// first path.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Parameter object of the call in progress. Every entry point and helper reassigns it
        /// before doing anything else, and CreateSign and VerifySign write their error text into
        /// it, so they rely on a caller having set it first.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Reader over the INI file. Every setting comes from its UNIONPAY section and is read
        /// again on each request, so edits to the file take effect on the next transaction without
        /// a restart.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(IniFileStr);

        /// <summary>
        /// Key material is held in fields, but each request method reloads it from the INI file at
        /// its start, so the values here only reflect the most recent call.
        /// </summary>
        private string sm2prikey = "";
        private string sm2pubkey = "";
        private string cert;
        /// <summary>
        /// Signature taken from the Ynrcc-Sign header of the last reply. DoPost clears it before
        /// sending and fills it after reading the body, so at each VerifySign call it holds the
        /// header of the reply just received.
        /// </summary>
        private string ynrcc_sign = "";

        public Km_UnionPaynsh1()
        {
            // Labels and INI keys match by position: the label at index k describes the key at
            // index k. Both arrays go to Km_UnionPayMsgInfo when settings are missing, so a new
            // setting must be added to both at the same index.
            str_name = new string[] { "正式地址", "商户号", "终端号", "SM2密钥", "银行SM2公钥", "密钥名称" };
            str_ini = new string[] { "url", "mch_id", "termid", "sm2key", "sm2Pub", "cert" };

        }

        /// <summary>
        /// Runs one sale and returns 1 when the gateway reports payment, polling finds it paid, or
        /// the cashier confirms it; otherwise it returns -1 with the reason in msg. The locally
        /// built order number is the key for polling, while the platform orderId from the first
        /// reply is what gets printed and closed.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)//销售
        {
            // The authorization check uses int.Parse, which throws on a MobilePay value that is
            // not a whole number. This happens outside the try block, so the exception goes to the
            // caller instead of becoming a -1 result. Values below 5 are refused.
            _auo_param = auo_param;
            //判断是否授权
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string url, mch_id, order_no, out_trade_no, body, sale_type, term_id;
            
            url = Ini.ReadString("UNIONPAY", "url", ""); //云南农信配置正式地址
            Km_Log.WriteLog("地址 ==> " + url, "");

            mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");//商户号
            // Order number is the trimmed CashNo, the current time to the second, and the last six
            // characters of the flow number left-padded with zeros. For FlowNo "42" the tail is
            // "000042"; for FlowNo "1234567" it is "234567". The same value goes out as seqNo and
            // tradeNo and is later the tradeNo of every status query.
            order_no = _auo_param.CashNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            term_id = Ini.ReadString("UNIONPAY", "termid", "");//终端号

            sm2prikey = Ini.ReadString("UNIONPAY", "sm2key", "");//SM2密钥

            cert = Ini.ReadString("UNIONPAY", "cert", "");//密钥名称

            sm2pubkey = Ini.ReadString("UNIONPAY", "sm2Pub", "");//银行SM2公钥

            //判断配置信息完整；
            if (mch_id == "" || term_id == "" || sm2prikey == "" || cert == "" || sm2pubkey == "")
            {
                // When any required setting is empty, a dialog lets the operator fill them in. A
                // non-empty ReTurn is treated as an error message and aborts the sale; an empty
                // ReTurn continues with the values already read, which are not reloaded after the
                // dialog.
                Km_UnionPayMsgInfo MsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                MsgInfo.ShowDialog();

                if (MsgInfo.ReTurn != "")
                {
                    _auo_param.msg = MsgInfo.ReTurn;
                    return -1;
                }
            }

            // The "W" dialog collects the customer's payment code; an empty result means the
            // operator cancelled.
            Km_UnionPaywayInfo ds = new Km_UnionPaywayInfo("W");
            ds.ShowDialog();
            out_trade_no = ds.Returns;
            if (out_trade_no == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            // The first two characters of the code pick the transaction code: prefixes 25 to 30
            // give 120102, prefixes 10 to 19 give 120101, anything else gives 120103. A code
            // starting "134" therefore sends 120101. Substring(0, 2) throws on a code shorter than
            // two characters, and this runs outside the try block.
            if (out_trade_no.Substring(0, 2) == "25" || out_trade_no.Substring(0, 2) == "26" || out_trade_no.Substring(0, 2) == "27"
                || out_trade_no.Substring(0, 2) == "28" || out_trade_no.Substring(0, 2) == "29" || out_trade_no.Substring(0, 2) == "30")
            {
                sale_type = "120102";
            }
            else if (out_trade_no.Substring(0, 2) == "10" || out_trade_no.Substring(0, 2) == "11" || out_trade_no.Substring(0, 2) == "12"
               || out_trade_no.Substring(0, 2) == "13" || out_trade_no.Substring(0, 2) == "14" || out_trade_no.Substring(0, 2) == "15" || out_trade_no.Substring(0, 2) == "16" || out_trade_no.Substring(0, 2) == "17" || out_trade_no.Substring(0, 2) == "18" || out_trade_no.Substring(0, 2) == "19")
            {
                sale_type = "120101";
            }
            else
            {
                sale_type = "120103";
            }

            // Insertion order becomes the key order of the JSON body. The signature is computed
            // over the exact serialized text, so the string that is signed and the string that is
            // posted must stay the same.
            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("service", "PassiveScan");
            request.Add("tranCode", sale_type);
            request.Add("seqNo",order_no);//订单号
            request.Add("merId",mch_id);//商户号
            request.Add("temId",term_id);//终端号
            request.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("tradeNo",order_no);//订单号
            request.Add("businessType", "001");
            request.Add("totalNum", "1");
            // The amount is multiplied by 100 before formatting, so a sale of 12.5 goes out as
            // 1250 in that scale; the exact text follows the ToString of SaleMoney's type.
            request.Add("totalAmt", (_auo_param.SaleMoney * 100).ToString());
            request.Add("orderDesc", "商品描述");
            request.Add("onlineFlag", "1");
            request.Add("eventFlag", "1");
            request.Add("ccy", "156");
            request.Add("authCode", out_trade_no.Trim());
            request.Add("notifyUrl", "http://www.test.com/test");
            // The serialized dictionary is wrapped by string concatenation as the value of a
            // top-level "request" member.
            string postjson = "{ \"request\":" + Json.ToJson(request) + " }";
            Km_Log.WriteLog("消费 请求体 ==> " + postjson, "");

            //生成的签名，该值传至银行
            string Sign = this.CreateSign(sm2prikey, postjson);

            // CreateSign returns an empty string when signing fails; the request is still posted,
            // carrying an empty ynrcc-sign header.
            Km_Log.WriteLog("消费 签名:" + Sign, "");

            // Everything from the post onward sits in this try, so a network error, a reply
            // without a response, code or state member, or a parse failure all end in the catch
            // and the cashier decision rather than a plain failure.
            try
            {
               
                //接收银行返回的数据
                String backData = DoPost(url, postjson, "application/json;charset=utf-8", "application/json;charset=utf-8", Sign, cert);

                // The signature is checked over the raw reply text exactly as received, before any
                // parsing, using the header value DoPost has just stored.
                Km_Log.WriteLog("消费 银行返回:" + backData, "");
                //接收返回数据  验签
                //调用加密类，传入银行公钥，返回的响应报文
                if (VerifySign(sm2pubkey, backData, ynrcc_sign))
                {
                    Km_Log.WriteLog("消费 验签成功！", "");
                }
                else
                {
                    // On a failed signature check, one status query for this order is sent and
                    // logged, and the sale is reported as failed.
                    _auo_param.msg = "消费失败：消费请求响应验签失败！";
                    Km_Log.WriteLog("消费失败：消费请求响应验签失败！", "");

                    int sss = SearchPayState("1", _auo_param, order_no);
                    return -1;
                }
                // The reply carries its data as a nested "response" object: the outer text is
                // parsed, that member is turned back into text and parsed again. code is the
                // general result and subCode the business result; both must be "000000" before
                // state is read.
                JObject jsonObject = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JObject>(backData)["response"].ToString());
                
                string Code = jsonObject["code"].ToString();//响应码
                string Msg = jsonObject["msg"].ToString();//应答信息
                string subCode = jsonObject["subCode"].ToString();//业务响应码
                string subMsg = jsonObject["subMsg"].ToString(); //描述

                Km_Log.WriteLog("消费 返回响应码:"+Code+";应答信息："+Msg+";业务响应码:"+subCode+";描述："+subMsg, "");

                if (Code == "000000")
                {
                    //业务响应码判断
                    if (subCode == "000000")
                    {
                        string state = jsonObject["state"].ToString();//状态 1-交易成功，2-失败，3-已关闭，0-未支付
                        string tposno = jsonObject["orderId"].ToString();//平台订单号,退货的时候用
                        string tradeChannel = jsonObject["tradeChannel"].ToString();
                        // tradeChannel 01 and 02 map to the two wallet labels and any other value
                        // to the third label; the name only goes to the log and the receipt.
                        string payname = tradeChannel == "01" ? "微信" : tradeChannel == "02" ? "支付宝" : "银联";
                        Km_Log.WriteLog("消费 平台订单号:" + tposno + ";支付方式：" + payname, "");
                        // State 1 means paid at once, state 0 starts polling, and any other state
                        // falls through to a failure message. The orderId from this reply is the
                        // platform number printed on the receipt and passed to CloseOrder.
                        if (state == "1")
                        { 
                            
                            _auo_param.msg = "消费成功！";
                            //生成打印单据
                            string path = Km_Log.AppDir + "\\kmprintfile.txt";
                            // The receipt's flow number uses the same six-character zero padding
                            // as the order number.
                            string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(path, flowno, _auo_param.OperNo, _auo_param.SaleMoney.ToString(), "消费 / SALE", tposno, payname);
                            // PrintFile is set only when the receipt file exists after writing, so
                            // the caller can test it to know whether a receipt is ready.
                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            Km_Log.WriteLog("消费成功!", "");
                            return 1;
                        }
                        else if (state == "0")
                        {
                            int result;
                            // Polls up to 15 times with a 2 second wait before each query, roughly
                            // 30 seconds plus request time. A 1 from SearchPayState ends in
                            // success, a -1 ends the sale with the message SearchPayState left,
                            // and a 0 (still unpaid, or a query exception) keeps polling. The
                            // counter only labels log lines.
                            for (int i = 1; i < 16; i++)
                            {
                                Thread.Sleep(2000);
                                result = SearchPayState(i.ToString(), _auo_param, order_no);
                                if (result == 1)
                                {
                                    _auo_param.msg = "消费成功！";
                                    //生成打印单据
                                    string path = Km_Log.AppDir + "\\kmprintfile.txt";
                                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                    WritePrintFile(path, flowno, _auo_param.OperNo, _auo_param.SaleMoney.ToString(), "消费 / SALE", tposno, payname);
                                    if (File.Exists(path))
                                    {
                                        _auo_param.PrintFile = path;
                                    }
                                    Km_Log.WriteLog("消费成功!", "");
                                    return 1;
                                }
                                else if (result == -1)
                                {
                                    return -1;
                                }

                            }
                            //询问是否进行订单关闭
                            Km_UnionPayInfo UnionInfo = new Km_UnionPayInfo("消费支付超时, 是否关闭未支付状态订单？");
                            // After 15 unpaid answers the operator chooses between closing the
                            // order and deciding the result by hand.
                            UnionInfo.ShowDialog();
                            if (UnionInfo.Returns == "确定")
                            {
                                Km_Log.WriteLog("关闭订单:" + tposno, "");
                                // Both outcomes of the close return -1; only the message differs,
                                // telling the operator whether the close went through.
                                if (CloseOrder(_auo_param, tposno) == 1)
                                {
                                    _auo_param.msg = "支付订单关闭成功，可重新发起支付交易！";
                                }
                                else
                                {
                                    _auo_param.msg = "支付订单关闭失败，但可重新发起支付交易！";
                                }
                                return -1;
                            }
                            else
                            {
                                // Without a close, the outcome is left to the cashier through
                                // CheckOrder, with the platform order number shown in the prompt.
                                Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "");
                                string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + tposno;
                                string order_no1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                return CheckOrder(order_no1, "消费 / SALE", tposno, ErrMsg);
                            }
                        }
                        else
                        {
                            // Reached for states other than 0 and 1; the method then returns -1
                            // below.
                            _auo_param.msg = "消费失败：响应码:" + Code + "描述:" + subMsg;
                            Km_Log.WriteLog("消费失败：响应码:" + Code + "描述:" + subMsg, "");
                        }
                    }
                    else
                    {
                        _auo_param.msg = "消费失败：响应码:" + subCode + "描述:" + subMsg;
                        Km_Log.WriteLog("消费失败：响应码:" + subCode + "描述:" + subMsg, "");
                    }
                    return -1;
                }
                // A failed outer code is reported with code and msg rather than subCode and
                // subMsg.
                _auo_param.msg = "消费失败：响应码:" + Code + "描述:" + Msg;
                Km_Log.WriteLog("消费失败：响应码:"+ Code + "描述:" + Msg, "");
                return -1;
            }
            catch (Exception ex)
            {
                // Any exception after signing hands the result to the cashier. The prompt shows
                // the locally built order number, since no platform order number is available at
                // this point.
                Km_Log.WriteLog("UnionPay_Sale 返回数据：异常:" + ex.Message.ToString(), "");
                string ErrMsg = "获取银联交易异常：" + ex.Message.ToString() + "请人工确认交易结果!\n银联交易凭证号：" + order_no;
                string order_no1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(order_no1, "消费 / SALE", order_no, ErrMsg);
            }
        }

        /// <summary>
        /// Refunds a previous order: the operator picks the channel, then enters the order number
        /// to refund, and the full SaleMoney is sent as the refund amount. Returns 1 when the
        /// gateway reports refund state 0 and -1 otherwise; an exception during the exchange goes
        /// to cashier confirmation.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //判断是否授权
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string out_trade_no, refund_fee, url, mch_id, order_no, sale_type, term_id;

            url = Ini.ReadString("UNIONPAY", "url", ""); //云南农信配置正式地址
            Km_Log.WriteLog("地址 ==> " + url, "");

            mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");//商户号
            order_no = _auo_param.CashNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            term_id = Ini.ReadString("UNIONPAY", "termid", "");//终端号

            sm2prikey = Ini.ReadString("UNIONPAY", "sm2key", "");//SM2密钥
            cert = Ini.ReadString("UNIONPAY", "cert", "");//密钥名称
            sm2pubkey = Ini.ReadString("UNIONPAY", "sm2Pub", "");//银行SM2公钥

            //判断配置信息完整；
            if (mch_id == "" || term_id == "" || sm2prikey == "" || cert == "" || sm2pubkey == "")
            {
                Km_UnionPayMsgInfo MsgInfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                MsgInfo.ShowDialog();

                if (MsgInfo.ReTurn != "")
                {
                    _auo_param.msg = MsgInfo.ReTurn;
                    return -1;
                }
            }

            // Km_UnionPayway gets the whole parameter object and returns a label such as those
            // compared below, or an empty string on cancel.
            Km_UnionPayway ds1 = new Km_UnionPayway(_auo_param);
            ds1.ShowDialog();
            refund_fee = ds1.Returns;
            if (refund_fee == "")
            {
                _auo_param.msg = "取消退货操作！";
                return -1;
            }

            // The channel is chosen by the exact text returned from the dialog: the first label
            // gives 120131, the second 120132, and anything else gives 120133. Changing the
            // dialog's captions changes which code is sent.
            if (refund_fee == "微信(F1)")
            {
                sale_type = "120131";
            }
            else if (refund_fee == "支付宝(F2)")
            {
                sale_type = "120132";
            }
            else
            {
                sale_type = "120133";
            }

            // The "A" dialog returns the order id to refund. It is sent as orderId, the same field
            // in which the sale reply returned the platform order number.
            Km_UnionPaywayInfo dss = new Km_UnionPaywayInfo("A");
            dss.ShowDialog();
            out_trade_no = dss.Returns;
            if (out_trade_no == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            // seqNo and tradeNo are a fresh local number and orderId is the order being refunded.
            // totalAmt is the current SaleMoney scaled by 100, so the refund amount is whatever
            // the caller put in SaleMoney.
            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("service", "RefundApply");
            request.Add("tranCode", sale_type);
            request.Add("seqNo", order_no);
            request.Add("merId", mch_id);
            request.Add("temId", term_id);
            request.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("tradeNo", order_no);
            request.Add("orderId", out_trade_no);//需要退款的订单号
            request.Add("totalAmt", (_auo_param.SaleMoney * 100).ToString());
            request.Add("refundReason", "退款");
            request.Add("ccy", "156");
            request.Add("notifyUrl", "http://www.test.com/test");
            string postjson = "{ \"request\":" + Json.ToJson(request) + " }";
            Km_Log.WriteLog("退货 请求体 ==> " + postjson, "");

            //生成的签名，该值传至银行
            string Sign = this.CreateSign(sm2prikey, postjson);
            Km_Log.WriteLog("退货 签名:" + Sign, "");
            try
            {
                //接收银行返回的数据
                String backData = DoPost(url, postjson, "application/json;charset=utf-8", "application/json;charset=utf-8", Sign, cert);

                Km_Log.WriteLog("退货 银行返回:" + backData, "");
                //接收返回数据  验签
                //调用加密类，传入银行公钥，返回的响应报文
                if (VerifySign(sm2pubkey, backData, ynrcc_sign))
                {
                    Km_Log.WriteLog("退货 验签成功！", "");
                }
                else
                {
                    // A signature failure on a refund returns -1 without a follow-up query, unlike
                    // the sale path.
                    _auo_param.msg = "退货失败：消费请求响应验签失败！";
                    Km_Log.WriteLog("退货失败：消费请求响应验签失败！", "");
                    return -1;
                }
                JObject jsonObject = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JObject>(backData)["response"].ToString());
                string Code = jsonObject["code"].ToString();//响应码
                string Msg = jsonObject["msg"].ToString();//应答信息
                string subCode = jsonObject["subCode"].ToString();//业务响应码
                string subMsg = jsonObject["subMsg"].ToString(); //描述

                Km_Log.WriteLog("退货 返回响应码:" + Code + ";应答信息：" + Msg + ";业务响应码:" + subCode + ";描述：" + subMsg, "");

                if (Code == "000000")
                {
                    //业务响应码判断
                    if (subCode == "000000")
                    {
                        string state = jsonObject["state"].ToString();//退款状态 
                        // For refunds, state 0 counts as success, whereas in the sale and query
                        // replies 1 means success.
                        if (state == "0")
                        {
                            _auo_param.msg = "退货成功！";

                            // No receipt is written on refund; PrintFile points at whatever
                            // receipt file is already at this path, if one exists.
                            string path = Km_Log.AppDir + "\\kmprintfile.txt";
                            string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            Km_Log.WriteLog("退货成功!", "");

                            return 1;
                        }
                        else
                        {
                            _auo_param.msg = "退货失败：响应码:" + Code + "描述:" + subMsg;
                            Km_Log.WriteLog("退货失败：响应码:" + Code + "描述:" + subMsg, "");
                            return -1;

                        }
                    }
                    else
                    {
                        _auo_param.msg = "退货失败：响应码:" + subCode + "描述:" + subMsg;
                        Km_Log.WriteLog("退货失败：响应码:" + subCode + "描述:" + subMsg, "");
                        return -1;

                    }
                }
                _auo_param.msg = "退货失败：响应码:" + Code + "描述:" + Msg;
                Km_Log.WriteLog("退货失败：响应码:"+ Code + "描述:" + Msg, "");
                return -1;
            }
            catch (Exception ex)
            {
                // The message is written to msg before CheckOrder, and CheckOrder then replaces it
                // with its own success or failure text.
                string msg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                string ErrMsg = "获取银联交易异常：" + ex.Message.ToString() + "请人工确认交易结果!\n银联交易凭证号：" + order_no;
                string order_no2 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(order_no2, "退货 / RETURN", order_no, ErrMsg);
            }

        }

        /// <summary>
        /// 请求查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int SearchPayState(string i, Km_UnionPayParm auo_param, string tradeNo)
        {
            // Sends one QueryTrxState request for the given tradeNo and follows the same sign,
            // post, verify and double-parse steps as the sale. It reloads every setting from the
            // INI file and overwrites the shared key fields and _auo_param on each call.
            _auo_param = auo_param;

            string url, mch_id, order_no, term_id;

            url = Ini.ReadString("UNIONPAY", "url", ""); //云南农信配置正式地址
            Km_Log.WriteLog("地址 ==> " + url, "");

            // seqNo changes with every query because it includes the current second, while tradeNo
            // stays the order being asked about.
            order_no = _auo_param.CashNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");//商户号
            term_id = Ini.ReadString("UNIONPAY", "termid", "");//终端号

            sm2prikey = Ini.ReadString("UNIONPAY", "sm2key", "");//SM2密钥
            cert = Ini.ReadString("UNIONPAY", "cert", "");//密钥名称
            sm2pubkey = Ini.ReadString("UNIONPAY", "sm2Pub", "");//银行SM2公钥
            Dictionary<string, object> request = new Dictionary<string, object>();

            // tranCode is fixed here; only tradeNo identifies which order the query concerns.
            request.Add("service", "QueryTrxState");
            request.Add("tranCode", "050003");
            request.Add("merId", mch_id);
            request.Add("temId", term_id);
            request.Add("seqNo", order_no);
            request.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("tradeNo", tradeNo);

            string postjson = "{ \"request\":" + Json.ToJson(request) + " }";

            Km_Log.WriteLog("第" + i + "次查询 请求体 ==> " + postjson, "");

            //生成的签名，该值传至银行

            string Sign = this.CreateSign(sm2prikey, postjson);

            Km_Log.WriteLog("第" + i + "次查询 签名:" + Sign, "");

            try
            {

                //接收银行返回的数据
                String backData = DoPost(url, postjson, "application/json;charset=utf-8", "application/json;charset=utf-8", Sign, cert);

                Km_Log.WriteLog("第" + i + "次查询 银行返回:" + backData, "");

                //接收返回数据  验签
                //调用加密类，传入银行公钥，返回的响应报文
                if (VerifySign(sm2pubkey, backData, ynrcc_sign))
                {
                    Km_Log.WriteLog("第" + i + "次查询 验签成功！", "");
                }
                else
                {
                    _auo_param.msg = "消费失败：第" + i + "次查询请求响应验签失败！";
                    Km_Log.WriteLog("消费失败：第" + i + "次查询请求响应验签失败！", "");
                    return -1;
                }
                JObject jsonObject = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JObject>(backData)["response"].ToString());
                string Code = jsonObject["code"].ToString();//响应码
                string Msg = jsonObject["msg"].ToString();//应答信息
                string subCode = jsonObject["subCode"].ToString();//业务响应码
                string subMsg = jsonObject["subMsg"].ToString(); //描述
                Km_Log.WriteLog("第" + i + "次查询 返回响应码:" + Code + ";应答信息：;业务响应码:" + subCode + ";描述：" + subMsg, "");

                if (Code == "000000")
                {
                    //业务响应码判断
                    if (subCode == "000000")
                    {
                        string state = jsonObject["state"].ToString();//状态 1-交易成功，2-失败，3-已关闭，0-未支付

                        Km_Log.WriteLog("第" + i + "次查询 交易状态：" + state, "");
                        if (state == "1")
                        {
                            // 1 means paid, 0 means still unpaid or the query could not be
                            // completed, and -1 means failed, closed or a rejected query. The
                            // polling loop in UnionPay_Sale depends on these three values.
                            return 1;
                        }
                        else if (state == "0")
                        {
                            return 0;
                        }
                        else
                        {
                            _auo_param.msg = "第" + i + "次查询 失败：响应码:" + Code + "描述:" + subMsg + ";支付状态(2-失败，3-已关闭):" + state;
                            Km_Log.WriteLog("第" + i + "次查询 失败：响应码:" + Code + "描述:" + subMsg + ";支付状态(2-失败，3-已关闭):" + state, "");
                            return -1;
                        }
                    }
                    else
                    {
                        _auo_param.msg = "第" + i + "次查询 失败：响应码:" + Code + "描述:" + subMsg;
                        Km_Log.WriteLog("第" + i + "次查询 失败：响应码:" + Code + "描述:" + subMsg, "");
                        return -1;

                    }
                }
                _auo_param.msg = "第" + i + "次查询 失败：响应码:" + subMsg + "描述:" + Msg;
                Km_Log.WriteLog("第" + i + "次查询 失败：响应码:"+ subMsg + "描述:" + Msg, "");

                return -1;
            }
            catch (Exception ex)
            {
                // An exception returns 0, so a dropped query counts as still unpaid and the
                // polling loop tries again rather than giving up.
                string msg = "第" + i + "次查询返回 数据：异常:"+ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:"+ msg;
                return 0;
            }

        }

        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int SearchReFundState(string i, Km_UnionPayParm auo_param, string tradeNo)
        {
            // Sends a RefundQuery for tradeNo and maps state 1 to 1, state 0 to 0 and anything
            // else to -1. Unlike the other requests it sends no merId or temId, declares an XML
            // content type and reads only code and msg from the reply; any exception returns -1.
            _auo_param = auo_param;

            string url, order_no;

            url = Ini.ReadString("UNIONPAY", "url", ""); //云南农信配置正式地址

            Km_Log.WriteLog("地址 ==> " + url, "");

            // seqNo is built like the order number, so two queries for the same flow number within
            // the same second share it.
            order_no = _auo_param.CashNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");//商户号
            string term_id = Ini.ReadString("UNIONPAY", "termid", "");//终端号

            sm2prikey = Ini.ReadString("UNIONPAY", "sm2key", "");//SM2密钥
           
            cert = Ini.ReadString("UNIONPAY", "cert", "");//密钥名称
            
            Dictionary<string, object> request = new Dictionary<string, object>();

            request.Add("service", "RefundQuery");
            request.Add("tranCode", "050003");
            request.Add("seqNo", order_no);
            request.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("tradeNo", tradeNo);
            string postjson = "{ \"request\":" + Json.ToJson(request) + " }";

            Km_Log.WriteLog("第" + i + "次查询 请求体 ==> " + postjson, "");

            //生成的签名，该值传至银行

            string Sign = this.CreateSign(sm2prikey, postjson);

            Km_Log.WriteLog("第" + i + "次查询 签名:" + Sign, "");

            try
            {

                //接收银行返回的数据
                String backData = DoPost(url, postjson, "application/xml", "application/xml", Sign, cert);

                Km_Log.WriteLog("第" + i + "次查询 银行返回:" + backData, "");

                JObject jsonObject = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JObject>(backData)["response"].ToString());
                string Code = jsonObject["code"].ToString();//响应码
                string Msg = jsonObject["msg"].ToString();//应答信息

                Km_Log.WriteLog("第" + i + "次查询 返回响应码:" + Code + ";应答信息：" + Msg , "");

                // Only code is tested here, with no subCode step; state 1 means refunded and 0
                // still processing.
                if (Code == "000000")
                {
                        string state = jsonObject["state"].ToString();//状态 1-交易成功，0-处理中

                        Km_Log.WriteLog("第" + i + "次查询 交易状态：" + state, "");
                        if (state == "1")
                        {
                            _auo_param.msg = "退款成功！";
                            string path = Km_Log.AppDir + "\\kmprintfile.txt";
                            string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            Km_Log.WriteLog("退款成功!", "");

                            return 1;
                        }
                        else if (state == "0")
                        {
                            return 0;
                        }
                        else
                        {
                            _auo_param.msg = "第" + i + "次查询 失败！交易状态：" + state;
                            return -1;
                        }
                }
                _auo_param.msg = "第" + i + "次查询 失败：响应码:" + Code + "描述:" + Msg;
                Km_Log.WriteLog("第" + i + "次查询 失败：响应码:" + Code + "描述:" + Msg, "");
                return -1;
            }
            catch (Exception ex)
            {
                string msg = "第" + i + "次查询返回 数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// 订单关闭
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int CloseOrder(Km_UnionPayParm auo_param, string orderId)
        {
            // Asks the gateway to close the platform order orderId so that a new payment can be
            // started. Returns 1 only when code and subCode are "000000" and state is "0"; a
            // signature failure, any other state or an exception returns -1 with the reason in
            // msg.
            _auo_param = auo_param;

            string url, mch_id, order_no, term_id;

            url = Ini.ReadString("UNIONPAY", "url", ""); //云南农信配置正式地址

            Km_Log.WriteLog("地址 ==> " + url, "");

            // A fresh local number goes out as both seqNo and tradeNo; the order to close is
            // identified only by orderId.
            order_no = _auo_param.CashNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            mch_id = Ini.ReadString("UNIONPAY", "mch_id", "");//商户号
            term_id = Ini.ReadString("UNIONPAY", "termid", "");//终端号

            sm2prikey = Ini.ReadString("UNIONPAY", "sm2key", "");//SM2密钥
            cert = Ini.ReadString("UNIONPAY", "cert", "");//密钥名称
            sm2pubkey = Ini.ReadString("UNIONPAY", "sm2Pub", "");//银行SM2公钥

            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("service", "CloseOrder");
            request.Add("tranCode", "200102");
            request.Add("merId", mch_id);
            request.Add("temId", term_id);
            request.Add("seqNo", order_no);
            request.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            request.Add("tradeNo", order_no);
            request.Add("orderId", orderId);
            request.Add("notifyUrl", "http://www.test.com/test");
            string postjson = "{ \"request\":" + Json.ToJson(request) + " }";
            Km_Log.WriteLog("关闭订单 请求体 ==> " + postjson, "");

            //生成的签名，该值传至银行
            string Sign = this.CreateSign(sm2prikey, postjson);
            Km_Log.WriteLog("关闭订单 签名:" + Sign, "");
            try
            {
                //接收银行返回的数据
                String backData = DoPost(url, postjson, "application/json;charset=utf-8", "application/json;charset=utf-8", Sign, cert);

                Km_Log.WriteLog("关闭订单 银行返回:" + backData, "");
                //接收返回数据  验签
                //调用加密类，传入银行公钥，返回的响应报文
                if (VerifySign(sm2pubkey, backData, ynrcc_sign))
                {
                    Km_Log.WriteLog("关闭订单 验签成功！", "");
                }
                else
                {
                    _auo_param.msg = "关闭订单失败：关闭订单请求响应验签失败！";
                    Km_Log.WriteLog("关闭订单失败：关闭订单请求响应验签失败！", "");
                    return -1;
                }
                JObject jsonObject = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JObject>(backData)["response"].ToString());
                string Code = jsonObject["code"].ToString();//响应码
                string Msg = jsonObject["msg"].ToString();//应答信息
                string subCode = jsonObject["subCode"].ToString();//业务响应码
                string subMsg = jsonObject["subMsg"].ToString(); //描述

                Km_Log.WriteLog("关闭订单 返回响应码:" + Code + ";应答信息：;业务响应码:" + subCode + ";描述：" + subMsg, "");

                if (Code == "000000")
                {
                    //业务响应码判断
                    if (subCode == "000000")
                    {
                        string state = jsonObject["state"].ToString();//关闭状态 0-关闭成功

                        Km_Log.WriteLog("关闭订单 关闭状态：" + state, "");
                        // State 0 means closed; UnionPay_Sale only uses the resulting 1 or -1 to
                        // pick its message.
                        if (state == "0")
                        {
                            _auo_param.msg = "关闭订单成功！";
                            Km_Log.WriteLog("关闭订单成功！", "");
                            return 1;
                        }
                        else
                        {
                            _auo_param.msg = "关闭订单 失败：响应码:" + Code + "描述:" + subMsg;
                            Km_Log.WriteLog("关闭订单 失败：响应码:" + Code + "描述:" + subMsg, "");
                            return -1;

                        }
                    }
                    else
                    {
                        _auo_param.msg = "关闭订单 失败：响应码:" + Code + "描述:" + subMsg;
                        Km_Log.WriteLog("关闭订单 失败：响应码:" + Code + "描述:" + subMsg, "");
                        return -1;

                    }
                }
                _auo_param.msg = "关闭订单 失败：响应码:" + subMsg + "描述:" + Msg;
                Km_Log.WriteLog("关闭订单 失败：响应码:" + subMsg + "描述:" + Msg, "");
                return -1;

            }
            catch (Exception ex)
            {
                string msg = "关闭订单返回 数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        /// <summary>
        /// 标准APP创建请求签名
        /// </summary>
        /// <param name="sm2prik"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public string CreateSign(String sm2prik, string parameter)
        {
            // Signs the exact request text with the configured private key through SM2Util, using
            // its built-in user id. Any exception is logged, copied into _auo_param.msg and turned
            // into an empty signature, so callers must have set _auo_param first.
            try
            {
                // A new SM2Util per call, so no signer state carries over between requests.
                SM2Util sm = new SM2Util();
                return sm.sign(sm2prik, parameter);
            }
            catch (Exception ex)
            {
                string msg = "签名数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return "";
            }

        }

        /// <summary>
        /// Each byte becomes two upper-case hex digits, so {0x0A, 0xFF} gives "0AFF", and a null
        /// array gives an empty string. Used for log output and to turn the 64-byte signature into
        /// the 128-character text sent in the header.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {

            string hexString = string.Empty;

            if (bytes != null)
            {

                StringBuilder strB = new StringBuilder();

                for (int i = 0; i < bytes.Length; i++)
                {

                    strB.Append(bytes[i].ToString("X2"));

                }

                hexString = strB.ToString();

            }

            return hexString;

        }

        /// <summary>
        /// Checks sign against the raw reply text with the bank's public key and SM2Util's built-in
        /// user id. The signature is cut after 64 hex characters into r and s, so an empty or short
        /// header makes Substring throw; that and any other exception is logged, written to msg and
        /// reported as false.
        /// </summary>
        public Boolean VerifySign(string sm2pubk, string parameter, string sign)
        {
            try
            {
                SM2Util sm = new SM2Util();
                Km_Log.WriteLog("验签传入签文：" + sign, "");
                return sm.verify(sm2pubk, parameter, sign);
            }
            catch (Exception ex)
            {
                string msg = "验签数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return false;
            }
        }


        //写入打印文件
        public void WritePrintFile(string path, string flowno, string operno, string money, string trade_type, string main_order_no, string payname)
        {
            // Builds a fixed-layout text receipt and writes it in the system's default code page.
            // An empty main_order_no or payname leaves out its lines, and the date line shows the
            // time of writing, not of the transaction.
            StringBuilder str_POP = new StringBuilder();
            str_POP.Append("           POS签购单           \r\n");
            str_POP.Append("-------------------------------\r\n");
            str_POP.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str_POP.Append("日期时间: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n");
            str_POP.Append("金额: RMB " + money + "\r\n");
            str_POP.Append("交易类型: " + trade_type + "\r\n");
            if (main_order_no != "")
            {
                str_POP.Append("平台订单号:\r\n");
                str_POP.Append(main_order_no + "\r\n");
            }
            if (payname != "")
            {
                str_POP.Append("付款方式:" + payname + "\r\n");
            }
            str_POP.Append("-------------------------------\r\n");
            str_POP.Append("            仅供参考             \r\n");

            byte[] Intarray = System.Text.Encoding.Default.GetBytes(str_POP.ToString());
            // FileMode.Create truncates an existing file, so only the latest receipt remains at
            // the path shared by the sale and manual-confirmation writes.
            FileStream fp_POP = new FileStream(path, FileMode.Create, FileAccess.Write);
            fp_POP.Write(Intarray, 0, Intarray.Length);
            fp_POP.Close();
        }

        /// <summary>
        /// 发送POST请求并接收返回的数据，响应头中的签名存入ynrcc_sign
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="contentType"></param>
        /// <param name="acceptType"></param>
        /// <param name="sign">请求签名</param>
        /// <param name="cert">密钥名称</param>
        public string DoPost(string url, string postData, string contentType, string acceptType, string sign, string cert)
        {
            // Posts postData as UTF-8 with the signature and key name in custom headers, returns
            // the body decoded as UTF-8 and stores the reply's Ynrcc-Sign header in ynrcc_sign.
            // Failures are logged and rethrown, so each caller keeps DoPost inside its own try.
            try
            {

                //第一步建立连接对象
                HttpWebRequest request = null;
                // Cleared first so a failed request cannot leave the previous reply's signature
                // behind for the next VerifySign.
                ynrcc_sign = "";

                //第二步 判断是否为https
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                    // These ServicePointManager settings are process-wide, not per request, so
                    // once the first HTTPS post has run they also apply to any other HTTPS traffic
                    // in the process. Revocation checking is switched on as well.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                    request.ProtocolVersion = HttpVersion.Version11;
                    //关闭长链接
                    request.KeepAlive = false;
                    //打开证书吊销检查
                    System.Net.ServicePointManager.CheckCertificateRevocationList = true;
                    //连接数上限
                    System.Net.ServicePointManager.DefaultConnectionLimit = 100;
                    //关闭100-Continue
                    System.Net.ServicePointManager.Expect100Continue = false;
                }
                else
                {
                   // Plain http requests skip the ServicePointManager changes, though settings
                   // made by an earlier HTTPS call stay in effect.
                   request = (HttpWebRequest)WebRequest.Create(url);
                }

                // The two custom headers go through SetHeaderValue, which writes into the
                // collection's inner storage rather than through its public setters.
                SetHeaderValue(request.Headers, "ynrcc-sign", sign);
                SetHeaderValue(request.Headers, "ynrcc-cert", cert);
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;
                request.Referer = null;
                request.AllowAutoRedirect = true;
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                request.Accept = "*/*";
                request.Proxy = null;
                // The 30000 ms limit applies to GetRequestStream and GetResponse; when it is
                // exceeded a WebException reaches the caller's catch.
                request.Timeout = 30000;//三十秒钟后连接失败
                // The body is encoded as UTF-8, the same encoding SM2Util.sign hashes, so the
                // bytes sent are the bytes that were signed.
                byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(postData);
                //第三步 发送请求
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(requestBytes, 0, requestBytes.Length);
                    stream.Close();
                }
                //第四步 接收数据 转换编码
                string responseString = "";

                // GetResponse throws a WebException for non-success HTTP statuses, so an error
                // page from the gateway reaches the caller as an exception, not as returned text.
                using (HttpWebResponse resPonse = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sReader = new StreamReader(resPonse.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        responseString = sReader.ReadToEnd();
                    }
                    // The header is read while the response is still open. If it is missing,
                    // VerifySign receives no usable signature and returns false.
                    ynrcc_sign = resPonse.GetResponseHeader("Ynrcc-Sign");
                    Km_Log.WriteLog("读取POST请求响应报文头:" + ynrcc_sign, "");
                }
                //第五步 中断请求
                request.Abort();
                return responseString;
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("NSH1.SendDataByPost:" + e.Message, "");
                throw e;
            }

        }

        /// <summary>
        /// Writes name=value straight into the WebHeaderCollection's non-public InnerCollection
        /// through reflection. If that property is not found, nothing is written and the request
        /// goes out without the header.
        /// </summary>
        private void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (property != null)
            {
                (property.GetValue(header, null) as System.Collections.Specialized.NameValueCollection)
                    [name] = value;
            }
        }

        /// <summary>
        /// 远程证书验证
        /// </summary>
        /// <param name="sender">调用对象</param>
        /// <param name="certificate">远程证书</param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Installed as the process-wide certificate callback: it returns true only when the
            // platform reported no SSL policy errors, so any name, chain or availability problem
            // fails the request.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 人工确认交易结果
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            // Shows the cashier a form with ErrMsg and acts on the answer. On confirmation it
            // writes a receipt without a payment name, sets PrintFile when the file exists, stores
            // a marker plus the form's order number in CardNo and returns 1; otherwise it returns
            // -1 with a failure message. order_no here is the six-character flow number printed on
            // the receipt.
            FrmEndOrderByCasher FrmCheck = new FrmEndOrderByCasher(ErrMsg);
            FrmCheck.ShowDialog();
            if (FrmCheck.Union_Result)
            {
                string path = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                WritePrintFile(path, order_no, _auo_param.OperNo, _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "");
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                _auo_param.CardNo = "人工确认" + FrmCheck.Union_OrderNo;
                return 1;
            }
            _auo_param.msg = "交易失败:人工确认交易结果失败！";
            return -1;
        }

        /// <summary>
        /// Wraps key parsing, signing and verification on the sm2p256v1 curve, taking keys as hex
        /// strings. The sign and verify paths go through the nested SM2Signer and attach the user
        /// id as ParametersWithID when one is given.
        /// </summary>
        public class SM2Util
        {
            /// <summary>
            /// Default ID for the sign and verify overloads that take none.
            /// </summary>
            private String userid = "1234567812345678";

            /// <summary>
            /// Creates a random key pair on sm2p256v1, drawing randomness from a SHA1PRNG source.
            /// </summary>
            static AsymmetricCipherKeyPair genKeyPair0()
            {
                X9ECParameters ecParameters = GMNamedCurves.getByName("sm2p256v1");
                ECDomainParameters ecDomainParameters = new ECDomainParameters(ecParameters.getCurve(), ecParameters.getG(), ecParameters.getN());
                ECKeyPairGenerator ecKeyPairGenerator = new ECKeyPairGenerator();

                try
                {
                    ecKeyPairGenerator.init(new ECKeyGenerationParameters(ecDomainParameters, SecureRandom.getInstance("SHA1PRNG")));
                }
                catch (NoSuchAlgorithmException)
                {
                }

                return ecKeyPairGenerator.generateKeyPair();
            }

            public SM2KeyPair genKeyPair()
            {
                // Defaults to a compressed public key.
                return genKeyPair(true);
            }

            /// <summary>
            /// The public key is the encoded point in upper-case hex: 66 characters when
            /// compressed, 130 when not. The private key is D in upper-case base 16 without zero
            /// padding, so it has fewer than 64 characters when its leading digits are zero.
            /// </summary>
            public static SM2KeyPair genKeyPair(Boolean compressedPubKey)
            {
                AsymmetricCipherKeyPair asymmetricCipherKeyPair = genKeyPair0();
                String pubKey = Hex.toHexString(((ECPublicKeyParameters)asymmetricCipherKeyPair.getPublic()).getQ().getEncoded(compressedPubKey)).ToUpper();
                return new SM2KeyPair(((ECPrivateKeyParameters)asymmetricCipherKeyPair.getPrivate()).getD().toString(16).ToUpper(), pubKey);
            }

            /// <summary>
            /// Feeds the UTF-8 bytes of content into an SM2Signer built on SHA256Digest and returns
            /// the signature as 128 upper-case hex characters: 32 bytes of r followed by 32 bytes
            /// of s. A null from generateSignature comes out as an empty string.
            /// </summary>
            public String sign(String privateKey, string content, java.nio.charset.Charset charset, string userId)
            {
                byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                // init sets up the signer's own key state from privateKey and userId, while
                // generateSignature signs with the digest and the hex key it is handed, parsing
                // that key again.
                CipherParameters cipherParam = getCipherParam(privateKey, userId);
                SM2Signer signer = new SM2Signer(new SHA256Digest());
                signer.init(true, cipherParam);
                signer.update(contentBytes, 0, contentBytes.Length);

                return ToHexString(signer.generateSignature(privateKey));
            }

            /// <summary>
            /// Wraps the key with its random source, adding the ID bytes when userId is not null; a
            /// null userId returns the bare ParametersWithRandom.
            /// </summary>
            public CipherParameters getCipherParam(String privateKey, String userId)
            {
                ParametersWithRandom parameterRandom = getParameterRandom(privateKey);

                if (userId != null)
                {
                    return new ParametersWithID(parameterRandom, Strings.toByteArray(userId));
                }
                else
                {
                    return parameterRandom;
                }
            }
            /// <summary>
            /// 转换签名的私钥
            /// </summary>
            /// <param name="privateKey"></param>
            /// <returns></returns>
            private ParametersWithRandom getParameterRandom(String privateKey)
            {
                // privateKey is read as a base-16 integer, so it must be plain hex with no prefix
                // or separators; the SHA1PRNG source supplies the signer's randomness.
                BigInteger d = new BigInteger(privateKey, 16);

                X9ECParameters ecc = GMNamedCurves.getByName("sm2p256v1");
               
                ECDomainParameters x = new ECDomainParameters(ecc.getCurve(), ecc.getG(), ecc.getN());

                return new ParametersWithRandom(new ECPrivateKeyParameters(d, x), SecureRandom.getInstance("SHA1PRNG"));
            }

            public String sign(String priKey, String plainEncrypt, String signId)
            {
                return sign(priKey, plainEncrypt, java.nio.charset.StandardCharsets.UTF_8, signId);
            }

            /// <summary>
            /// Uses the built-in userid; CreateSign goes through this overload.
            /// </summary>
            public String sign(String priKey, String plainEncrypt)
            {
                String signId = this.userid;
                return sign(priKey, plainEncrypt, java.nio.charset.StandardCharsets.UTF_8, signId);
            }

            public Boolean verify(String publicKey, String content, String sign, String signId)
            {
                return verify(publicKey, content, java.nio.charset.StandardCharsets.UTF_8, sign, signId);
            }

            /// <summary>
            /// Overload used by VerifySign, with the built-in userid.
            /// </summary>
            public Boolean verify(String pubKey, String plainEncrypt, String sign)
            {
                String signId = this.userid;
                return verify(pubKey, plainEncrypt, java.nio.charset.StandardCharsets.UTF_8, sign, signId);
            }

            /// <summary>
            /// Splits the hex signature into r and s, hashes the UTF-8 content with SHA-256 and
            /// checks r and s against that hash and the public key. The hash is finished before
            /// init, which works because this signer keeps hashing apart from key setup.
            /// </summary>
            public Boolean verify(String publicKey, String content, java.nio.charset.Charset charset, String sign, String signId)
            {
                byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                // For a 128-character header, r is characters 0 to 63 and s characters 64 to 127;
                // a longer string puts every extra character into s, and one shorter than 64
                // throws here.
                BigInteger r = new BigInteger(sign.Substring(0, 64), 16);
                BigInteger s = new BigInteger(sign.Substring(64), 16);
                SM2Signer signer = new SM2Signer(new SHA256Digest());
                signer.update(contentBytes, 0, contentBytes.Length);
                // digestDoFinal also resets the digest, so the signer starts clean for any later
                // use.
                byte[] eHash = signer.digestDoFinal();
                Km_Log.WriteLog("验签Hash摘要:[" + Km_UnionPaynsh1.ToHexString(eHash) + "]", "");
                CipherParameters cipherParam = getPublicKeyCipherParam(publicKey, signId);
                signer.init(false, cipherParam);
                return signer.verifySignature(eHash, r, s);
            }

            /// <summary>
            /// Same check with the fixed ID. Only an IOException is turned into false; any other
            /// exception still propagates.
            /// </summary>
            public Boolean verifyDigestRS(String pubKey, String content, String sign)
            {
                try
                {
                    return verify(pubKey, content, java.nio.charset.StandardCharsets.UTF_8, sign, "1234567812345678");
                }
                catch (IOException)
                {
                }
                return false;
            }

            /// <summary>
            /// 验签的公钥
            /// </summary>
            /// <param name="publicKey"></param>
            /// <returns></returns>
            public CipherParameters getPublicKeyCipherParam(String publicKey, String signId)
            {
                // publicKey is the hex of an encoded curve point, compressed or uncompressed,
                // which decodePoint turns into Q; bad hex or a point not on the curve throws. A
                // non-null signId wraps the key in ParametersWithID.
                X9ECParameters ecc = GMNamedCurves.getByName("sm2p256v1");
                ECDomainParameters dEcc = new ECDomainParameters(ecc.getCurve(), ecc.getG(), ecc.getN());
                ECPublicKeyParameters pubKey = new ECPublicKeyParameters(ecc.getCurve().decodePoint(Hex.decode(publicKey)), dEcc);
                CipherParameters key = pubKey;
                if (signId != null)
                {
                    key = new ParametersWithID(pubKey, Strings.toByteArray(signId));
                }
                return key;
            }

        }

        //SM2实例
        public class SM2KeyPair
        {
            /// <summary>
            /// Holds a hex private key and a hex public key as produced by SM2Util.genKeyPair, with
            /// plain getters and setters and no validation.
            /// </summary>
            public SM2KeyPair() { }
            public SM2KeyPair(String priKey, String pubKey)
            {
                this.priKey = priKey;
                this.pubKey = pubKey;
            }
            private String priKey;

            public String getPriKey()
            {
                return priKey;
            }

            public void setPriKey(String priKey)
            {
                this.priKey = priKey;
            }

            private String pubKey;

            public String getPubKey()
            {
                return pubKey;
            }

            public void setPubKey(String pubKey)
            {
                this.pubKey = pubKey;
            }
        }


        /// <summary>
        /// 调用SM2WithC#
        /// 
        /// </summary>
        public class SM2Signer
        {
            /// <summary>
            /// digest accumulates message bytes between update calls and digestDoFinal, and init
            /// fills ecKey, ecParams and pubPoint. The Org.BouncyCastle fields below are filled
            /// only by sm2PriKeyGet and carry the key used for signing in generateSignature.
            /// </summary>
            private Digest digest;
            private ECDomainParameters ecParams;
            private ECPoint pubPoint;
            private ECKeyParameters ecKey;
            /// <summary>
            /// Nonce generator, seeded by init for signing with the order n and the supplied random
            /// source.
            /// </summary>
            DSAKCalculator kCalculator = new RandomDSAKCalculator();

            private Org.BouncyCastle.Crypto.Parameters.ECDomainParameters ec;
            private Org.BouncyCastle.Math.BigInteger q;
            private Org.BouncyCastle.Math.BigInteger a;
            private Org.BouncyCastle.Math.BigInteger b;
            private Org.BouncyCastle.Math.BigInteger n;
            private Org.BouncyCastle.Math.BigInteger xG;
            private Org.BouncyCastle.Math.BigInteger yG;
            private Org.BouncyCastle.Math.EC.ECPoint G;
            private Org.BouncyCastle.Math.EC.ECCurve curve;

            /// <summary>
            /// Prefix fed back into the digest after each reset when set; nothing in this class
            /// assigns it, so reset leaves the digest empty.
            /// </summary>
            private byte[] z;
            public SM2Signer(Digest digest)
            {
                this.digest = digest;
            }

            /// <summary>
            /// Only the inner parameters of a ParametersWithID are kept, not the ID. For signing it
            /// takes the private key, seeds kCalculator and computes pubPoint as d times G; for
            /// verifying it takes the public key and uses Q as pubPoint. The casts throw when the
            /// key type does not match forSigning.
            /// </summary>
            public void init(bool forSigning, CipherParameters param)
            {
                CipherParameters cp;

                if (param is ParametersWithID)
                {
                    cp = ((ParametersWithID)param).getParameters();
                }
                else
                {
                    cp = param;
                }

                if (forSigning)
                {
                    if (cp is ParametersWithRandom)
                    {
                        ParametersWithRandom rParam = (ParametersWithRandom)cp;
                        // A public key passed for signing fails the ECPrivateKeyParameters cast a
                        // few lines below with an InvalidCastException.
                        ecKey = (ECKeyParameters)rParam.getParameters();
                        ecParams = ecKey.getParameters();
                        kCalculator.init(ecParams.getN(), rParam.getRandom());
                    }
                    else
                    {
                        ecKey = (ECKeyParameters)cp;
                        ecParams = ecKey.getParameters();
                        kCalculator.init(ecParams.getN(), CryptoServicesRegistrar.getSecureRandom());
                    }

                    pubPoint = createBasePointMultiplier().multiply(ecParams.getG(), ((ECPrivateKeyParameters)ecKey).getD()).normalize();
                }
                else
                {
                    ecKey = (ECKeyParameters)cp;
                    ecParams = ecKey.getParameters();

                    pubPoint = ((ECPublicKeyParameters)ecKey).getQ();
                }
            }

            /// <summary>
            /// Bytes only go to the digest; no signing work happens until digestDoFinal.
            /// </summary>
            public void update(byte b)
            {
                digest.update(b);
            }
            public void update(byte[] ins, int off, int len)
            {
                digest.update(ins, off, len);
            }
            /// <summary>
            /// Clears the digest and feeds z back in when present, so the next message starts from
            /// the same prefix.
            /// </summary>
            public void reset()
            {
                digest.reset();

                if (z != null)
                {
                    digest.update(z, 0, z.Length);
                }
            }

            /// <summary>
            /// create a point. 
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public Org.BouncyCastle.Math.EC.ECPoint createPoint(Org.BouncyCastle.Math.BigInteger x, Org.BouncyCastle.Math.BigInteger y)
            {
                // Relies on q and curve already being set, which sm2PriKeyGet does before it calls
                // this.
                Org.BouncyCastle.Math.EC.ECFieldElement X0 = new Org.BouncyCastle.Math.EC.FpFieldElement(this.q, x);
                Org.BouncyCastle.Math.EC.ECFieldElement Y0 = new Org.BouncyCastle.Math.EC.FpFieldElement(this.q, y);

                return new Org.BouncyCastle.Math.EC.FpPoint(this.curve, X0, Y0);
            }

            /// <summary>
            /// Builds the curve from the listed hex constants, then the generator point and the
            /// domain parameters, and wraps dH, read as hex, as a private key on them. Order
            /// matters: q and curve must exist before createPoint builds G, and G before
            /// ECDomainParameters.
            /// </summary>
            public Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters sm2PriKeyGet(string dH)
            {
                //1.1  初始化 SM2 参数
                this.q = new Org.BouncyCastle.Math.BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFF", 16);
                this.a = new Org.BouncyCastle.Math.BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFC", 16);
                this.b = new Org.BouncyCastle.Math.BigInteger("28E9FA9E9D9F5E344D5A9E4BCF6509A7F39789F515AB8F92DDBCBD414D940E93", 16);
                this.n = new Org.BouncyCastle.Math.BigInteger("FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFF7203DF6B21C6052B53BBF40939D54123", 16);
                this.xG = new Org.BouncyCastle.Math.BigInteger("32C4AE2C1F1981195F9904466A39C9948FE30BBFF2660BE1715A4589334C74C7", 16);
                this.yG = new Org.BouncyCastle.Math.BigInteger("BC3736A2F4F6779C59BDCEE36B692153D0A9877CC62A474002DF32E52139F0A0", 16);
                this.curve = new Org.BouncyCastle.Math.EC.FpCurve(q, a, b);
                this.G = createPoint(xG, yG);
                this.ec = new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(curve, G, n);

                return new Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters(new Org.BouncyCastle.Math.BigInteger(dH, 16), ec);
            }

            /// <summary>
            /// 生成数字签名 64*2字节
            /// </summary>
            /// <param name="prikey">私钥</param>
            /// <returns></returns>
            public byte[] generateSignature(string prikey)
            {
                // Finishes the digest accumulated by update, logs it and signs it with the
                // Km_UnionPaynap signer using a key rebuilt from the hex prikey. r and s are each
                // forced to 32 bytes and joined into 64 bytes. Any failure while signing is logged
                // and yields null.
                byte[] eHash = digestDoFinal();
                Km_Log.WriteLog("Hash摘要:[" + Km_UnionPaynsh1.ToHexString(eHash) + "]", "");

                Org.BouncyCastle.Math.BigInteger[] sign;
                Km_UnionPaynap.Sm2Signer sm2 = new Km_UnionPaynap.Sm2Signer();
                try
                {
                    // ecpbicd is the private key as BouncyCastle parameters built from the hex
                    // string; the key set up by init is not consulted here.
                    Org.BouncyCastle.Crypto.ICipherParameters ecpbicd = sm2PriKeyGet(prikey);
                    sm2.init(true, ecpbicd);
                    sign = sm2.generateSignature(eHash);
                }
                catch (Exception ex)
                {
                    Km_Log.WriteLog("Fail: SignWithSm3" + ex.Message, "");
                    return null;
                }
                // A bit length of 256 gives 32 bytes per half, the width verify relies on when it
                // cuts the hex text after 64 characters.
                return Km_UnionPaynap.Sm2Engine.combineByteArray(bigIntegerToByteArray(sign[0], 256), bigIntegerToByteArray(sign[1], 256));
            }
            /// <summary>
            /// 将大数字转换为指定位数的定长字节数组
            /// 不足时高位补0，超出时截取低位
            /// </summary>
            /// <param name="val">大数字</param>
            /// <param name="bitLength">目标位数</param>
            /// <returns></returns>
            public byte[] bigIntegerToByteArray(Org.BouncyCastle.Math.BigInteger val, int bitLength)
            {
                // ToByteArray is big-endian two's complement, so a value with its top bit set
                // comes back as 33 bytes with a leading 0x00, and the longer branch keeps the last
                // 32. A 31-byte value is copied to offset 1, leaving one zero byte in front.
                int srcLen = val.ToByteArray().Length;
                int desLen = bitLength / 8;
                if (srcLen == desLen)
                {
                    return val.ToByteArray();
                }

                byte[] desBytes = new byte[desLen];
                if (srcLen < desLen)
                {
                    System.Array.Copy(val.ToByteArray(), 0, desBytes, desLen - srcLen, srcLen);
                }
                if (srcLen > desLen)
                {
                    System.Array.Copy(val.ToByteArray(), srcLen - desLen, desBytes, 0, desLen);
                }
                return desBytes;
            }

            /// <summary>
            /// Rejects r or s outside 1 to n-1, computes t = (r + s) mod n and the point s·G + t·Q,
            /// and accepts when (e + x1) mod n equals r, where e is the hash read as an unsigned
            /// number and x1 that point's affine x coordinate.
            /// </summary>
            public Boolean verifySignature(byte[] eHash, BigInteger r, BigInteger s)
            {
                BigInteger n = ecParams.getN();

                if (r.compareTo(BigInteger.ONE) < 0 || (r.compareTo(n) >= 0))
                {
                    return false;
                }

                if (s.compareTo(BigInteger.ONE) < 0 || (s.compareTo(n) >= 0))
                {
                    return false;
                }

                BigInteger e = calculateE(n, eHash);
                BigInteger t = r.add(s).mod(n);

                if (t.Equals(BigInteger.ONE))
                {
                    return false;
                }

                ECPoint q = ((ECPublicKeyParameters)ecKey).getQ();
                ECPoint x1 = ECAlgorithms.sumOfTwoMultiplies(ecParams.getG(), s, q, t).normalize();


                if (x1.isInfinity())
                {
                    return false;
                }

                return e.add(x1.getAffineXCoord().toBigInteger()).mod(n).Equals(r);
            }

            /// <summary>
            /// Writes the finished hash into a buffer of the digest's size, 32 bytes for SHA-256,
            /// then resets. Each call consumes everything fed since the previous call, so a second
            /// call without new input returns the hash of empty input.
            /// </summary>
            public byte[] digestDoFinal()
            {
                byte[] result = new byte[digest.getDigestSize()];
                digest.doFinal(result, 0);

                reset();

                return result;
            }


            /// <summary>
            /// Return the default curve table implementation unless overridden. 
            /// </summary>
            /// <returns></returns>
            protected ECMultiplier createBasePointMultiplier()
            {
                // Comb multiplier for the fixed generator, used by init to derive pubPoint from
                // the private key.
                return new FixedPointCombMultiplier();
            }

            /// <summary>
            /// The signum 1 reads the hash bytes as a non-negative big-endian integer, so a first
            /// byte of 0x80 or more does not make e negative.
            /// </summary>
            protected BigInteger calculateE(BigInteger n, byte[] message)
            {
                return new BigInteger(1, message);
            }
        }
    }
}

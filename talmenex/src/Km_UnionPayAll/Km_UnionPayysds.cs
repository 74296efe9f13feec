/*
 * Drives a cashier's QR-code payment terminal against an HTTP JSON gateway, offering sale, refund,
 * reversal and sign-in operations that share one settings file and one parameter object. Each
 * public operation records the caller's parameter object, loads merchant, terminal, batch and key
 * settings from the ini file, asks for missing settings or a scanned code through modal dialogs,
 * and builds a request dictionary that YsdsgetSignValue signs before YsdsSendDataByPost posts it.
 * The JSON reply is deserialized into a result type, and a pending status triggers up to twelve
 * query calls, five seconds apart, through SearchOrder or SearchRefundOrder. A success writes a
 * receipt text file through WritePrintFile and points the parameter object at it; failures set its
 * msg text. The query helpers read the parameter object and the key field that the current
 * operation set, so they only work when called from inside an operation.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Web;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using System.Net.Security;
using System.IO;
using System.Collections;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway-specific subclass of Km_UnionPayClass; its overrides return 1 on success and -1 on
    /// failure, or pass on the result of CheckOrderOverTime when the outcome has to be confirmed by
    /// hand.
    /// </summary>
    public class Km_UnionPayysds : Km_UnionPayClass
    {
        /// <summary>
        /// Assigned first by every public operation; SearchOrder and SearchRefundOrder read CashNo,
        /// FlowNo and SaleMoney from it and write msg back, so two operations running at once on
        /// one instance would overwrite each other's state.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Both this path and the Ini reader are built from the working directory at construction
        /// time, so a later change of current directory does not move them.
        /// </summary>
        public string IniFileStr = System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini");
        Km_IniFile Ini = new Km_IniFile(System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini"));
        /// <summary>
        /// Reloaded from the ini by each public operation except sign-in's signature step; the
        /// query helpers sign with whatever value the calling operation left here.
        /// </summary>
        public string PRIVATE_KEY = "";
        public Km_UnionPayysds()
        {
            // Parallel arrays: each display label at index n belongs to the ini key at the same
            // index, and both are handed to the settings dialog when a value is missing.
            str_name = new string[] { "请求地址", "密钥", "商户号", "终端号" };
            str_ini = new string[] { "url", "PRIVATE_KEY", "merchantNo", "terminalNo" };
            funType = "5";
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale flow: validate licence level and settings, read the buyer's payment code, send
            // microPay, then either finish, poll, or hand over to manual confirmation.
            _auo_param = auo_param;
            string url;
            string EwmNo;//二维码
            string mchntOrssn;//商户订单号
            string merchantNo;//商户号
            string terminalNo;//终端号
            string batchNo;//批次号
            string traceNo;//终端流水号
            string TransAmount = "0";//交易金额
            // int.Parse runs outside the try block, so a non-numeric MobilePay throws to the
            // caller instead of setting msg; any value below 5 is rejected.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // The ini value supplies the base address and a built-in default is used when it is
            // absent; the endpoint path is appended in every case.
            url = Ini.ReadString("UNIONPAY", "url", "https://epos.ahrcu.com:3443") + "/cposp/pay/microPay";
            Km_Log.WriteLog("地址 ==> " + url, "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string _cardcode = _auo_param.CashNo;
            // The merchant order number is cash register number, a yyyyMMddHHmmss timestamp and
            // the last six digits of the flow number; FlowNo "123" pads to "000000123" and yields
            // "000123", while a seven-digit "1234567" keeps only "234567".
            mchntOrssn = _cardcode + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "");
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // Converts the amount to the smallest currency unit; 12.34 becomes "1234", and
            // Math.Round's default midpoint rule sends an exact half such as 12.5 to the even 12.
            TransAmount = Math.Round(_auo_param.SaleMoney * 100).ToString("0");
            // When any required setting is empty the settings dialog is shown; a non-empty ReTurn
            // aborts, otherwise execution continues with the values already read above.
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo dlg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                dlg.ShowDialog();
                if (dlg.ReTurn != "")
                {
                    _auo_param.msg = dlg.ReTurn;
                    return -1;
                }
            }
            // A blank batch number stops the sale and asks for a sign-in first, before any dialog
            // for scanning is shown.
            if (batchNo == "")
            {
                _auo_param.msg = "批次号不能为空，请先做银联签到！";
                return -1;
            }
            // Mode "W" dialog collects the customer's payment code; an empty Returns value is
            // treated as the cashier cancelling.
            Km_UnionPaywayInfo kmpaywayinfo = new Km_UnionPaywayInfo("W");
            kmpaywayinfo.ShowDialog();
            EwmNo = kmpaywayinfo.Returns;
            if (EwmNo == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            // Keys are objects here but every value added is a string, which YsdsgetSignValue
            // requires because it casts each value to string.
            Dictionary<object, object> dic = new Dictionary<object, object>();
            dic.Add("merchantNo", merchantNo);//商户号
            dic.Add("terminalNo", terminalNo);//终端号
            dic.Add("batchNo", batchNo);//批次号
            dic.Add("traceNo", traceNo);//请求流水
            dic.Add("outTradeNo", mchntOrssn);//商户流水号
            dic.Add("transAmount", TransAmount);//交易金额
            dic.Add("payCode", EwmNo);//付款码
            // The same nonce text is sent with every request from this class.
            dic.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机字符串

            // Signing must come after every field is added and before serialization, because it
            // reads all current entries and adds "sign"; calling it twice on one dictionary would
            // throw on the duplicate key.
            YsdsgetSignValue(PRIVATE_KEY, dic);
            Km_Log.WriteLog("加签 ==> " + dic["sign"], "");
            string sPara = Json.ToJson(dic);
            // Rewrites the quoted amount as a bare JSON number; this only takes effect when the
            // serializer writes the pair exactly as "transAmount":"1234" with no spaces.
            sPara = sPara.Replace("\"transAmount\":\"" + TransAmount + "\"", "\"transAmount\":" + TransAmount);
            Km_Log.WriteLog("消费 传入json：" + sPara, "");

            try
            {
                // Network errors and HTTP error statuses surface as exceptions and land in the
                // catch block below.
                string strJson = YsdsSendDataByPost(url, sPara, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + strJson.ToString(), "");

                YSDSPayReslutInfo YsdsRe = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSPayReslutInfo>(strJson);

                // resultCode "00" only means the request was accepted; orderStatus then decides
                // whether the payment is done, pending or failed.
                if (YsdsRe.resultCode == "00")
                {                    
                    // Status "3" is treated as paid at once, without polling.
                    if (YsdsRe.orderStatus == "3")
                    {
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "");
                        Km_Log.WriteLog("UnionPay_sale 云收单订单号:" + YsdsRe.cposOrderId + ";信e付订单号:" + YsdsRe.itpOrderId, "");
                        string file;
                        string billNo;
                        // Every operation writes the same receipt file in the application
                        // directory, so each success replaces the previous receipt.
                        file = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                        billNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(file, billNo, _auo_param.OperNo,
                            DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE",
                            YsdsRe.batchNo, YsdsRe.cposOrderId, YsdsRe.itpOrderId);//打印文件
                        // PrintFile is only set when the file really exists, leaving the caller's
                        // previous value otherwise.
                        if (System.IO.File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        _auo_param.msg = "消费成功！";
                        return 1;
                    }
                    else if (YsdsRe.orderStatus == "1" || YsdsRe.orderStatus == "2")
                    {

                        // Statuses "1" and "2" are pending; the server order id, reference number
                        // and platform order id from this reply are the keys for the follow-up
                        // queries.
                        Km_Log.WriteLog("UnionPay_sale 查询前云收单订单号:" + YsdsRe.cposOrderId + ";检索参考号:" + YsdsRe.referNo + ";信e付订单号:" + YsdsRe.itpOrderId, "");
                        //使用循环查询，每隔5秒查一次，最多查询12次，如果还没结果，走人工确认
                        for (int m = 1; m < 13; m++)
                        {
                            // Twelve rounds of five seconds block the calling thread for at least
                            // a minute, plus request time, before the loop gives up.
                            System.Threading.Thread.Sleep(5000);//延时五秒操作
                            // SearchOrder returns 1 for paid, 0 for still pending and -1 for any
                            // failure or exception; only 0 keeps the loop going.
                            int rett = SearchOrder(m.ToString(), YsdsRe.cposOrderId, YsdsRe.referNo, YsdsRe.itpOrderId);
                            if (rett == 1)
                            {
                                Km_Log.WriteLog("UnionPay_sale 消费成功！", "");
                                string file;
                                string billNo;
                                file = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                                billNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(file, billNo, _auo_param.OperNo,
                                    DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE",
                                    YsdsRe.batchNo, YsdsRe.cposOrderId, YsdsRe.itpOrderId);//打印文件
                                if (System.IO.File.Exists(file))
                                {
                                    _auo_param.PrintFile = file;
                                }
                                _auo_param.msg = "消费成功！";
                                return 1;
                            }
                            else if (rett == 0)
                            {
                                continue;
                            }
                            else
                            {
                                Km_Log.WriteLog("UnionPay", "消费查询异常！即将走人工确认处理");
                                // A failed query does not mean the payment failed, so the decision
                                // goes to manual confirmation with the reply and the server order
                                // id.
                                return CheckOrderOverTime(YsdsRe.cposOrderId, "消费/SALE", "银联交易结果获取异常，请人工确认交易结果!\n" + strJson.ToString() + "\n银联交易凭证号：" + YsdsRe.cposOrderId, "");
                            }
                        }
                        // Reached only after twelve pending answers; msg is set first and may then
                        // be replaced by whatever CheckOrderOverTime does.
                        _auo_param.msg = "消费失败！交易订单返回异常";
                        Km_Log.WriteLog("UnionPay", "消费失败:交易订单返回异常超时！即将走人工确认处理");
                        string str = "银联交易结果获取异常，请人工确认交易结果!\n" + strJson.ToString() + "\n银联交易凭证号：" + YsdsRe.cposOrderId;
                        return CheckOrderOverTime(YsdsRe.cposOrderId, "消费/SALE", str, ""); ;
                    }
                    else
                    {
                        // Statuses 4, 5 and 7 get a readable label and any other value leaves the
                        // label blank; all of them still go to manual confirmation rather than
                        // returning -1.
                        _auo_param.msg = "交易状态：" + (YsdsRe.orderStatus == "4" ? "交易失败！" : YsdsRe.orderStatus == "5" ? "交易关闭！" : YsdsRe.orderStatus == "7" ? "已撤销！" : "");
                        Km_Log.WriteLog("UnionPay_sale 交易状态:交易状态：" + (YsdsRe.orderStatus == "4" ? "交易失败！" : YsdsRe.orderStatus == "5" ? "交易关闭！" : YsdsRe.orderStatus == "7" ? "已撤销！" : ""), "");
                        Km_Log.WriteLog("UnionPay", "消费失败:交易订单返回状态异常！即将走人工确认处理");
                        string str = "银联交易结果获取异常，请人工确认交易结果!\n" + strJson.ToString() + "\n银联交易凭证号：" + YsdsRe.cposOrderId;
                        return CheckOrderOverTime(YsdsRe.cposOrderId, "消费/SALE", str, ""); ;
                    }
                }
                else
                {
                    // A non-"00" resultCode is treated as a definite rejection and returns -1
                    // without manual confirmation.
                    _auo_param.msg = "消费失败：" + YsdsRe.resultCode + ";错误描述：" + YsdsRe.resultMessage;
                    Km_Log.WriteLog("消费失败：" + YsdsRe.resultCode + ";错误描述：" + YsdsRe.resultMessage, "");
                    return -1;
                }

            }
            catch (System.Exception ex)
            {
                // Catches exceptions from posting, parsing, polling and receipt writing alike, so
                // even a receipt write failure after payment leads to manual confirmation.
                string str = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "");
                _auo_param.msg = "提示:" + str;
                // No server order id is known here, so the locally built merchant order number
                // identifies the transaction for confirmation.
                return CheckOrderOverTime(mchntOrssn, "消费/SALE", "银联交易结果获取异常，请人工确认交易结果!\n" + str + "\n银联交易凭证号：" + mchntOrssn, "");
            }
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund flow: same settings checks as a sale, but the scanned value is sent as the
            // original platform order id and pending refunds are polled through SearchRefundOrder.
            _auo_param = auo_param;
            string url;
            string EwmNo;//二维码
            string mchntOrssn;//商户订单号
            string merchantNo;//商户号
            string terminalNo;//终端号
            string batchNo;//批次号
            string traceNo;//终端流水号
            string TransAmount = "";//交易金额
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // Refunds use their own endpoint under the same configured base address.
            url = Ini.ReadString("UNIONPAY", "url", "https://epos.ahrcu.com:3443") + "/cposp/pay/refund";
            Km_Log.WriteLog("地址 ==> " + url, "");
            string _cardcode = _auo_param.CashNo;
            mchntOrssn = _cardcode + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "");
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // The amount is multiplied by 100 without Math.Round, so its text form is whatever
            // ToString gives for the product.
            TransAmount = (_auo_param.SaleMoney * 100).ToString();
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo dlg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                dlg.ShowDialog();
                if (dlg.ReTurn != "")
                {
                    _auo_param.msg = dlg.ReTurn;
                    return -1;
                }
            }
            if (batchNo == "")
            {
                _auo_param.msg = "批次号不能为空，请先做银联签到！";
                return -1;
            }
            // Mode "E" dialog; its result is used below as itpOrderId, the original transaction's
            // platform order id, not as a payment code.
            Km_UnionPaywayInfo kmpaywayinfo = new Km_UnionPaywayInfo("E");
            kmpaywayinfo.ShowDialog();
            EwmNo = kmpaywayinfo.Returns;
            if (EwmNo == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            // Same field order and signing rules as the sale request; the refund-specific keys are
            // the refund serial, original order id and amount.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantNo", merchantNo);//商户号
            dic.Add("terminalNo", terminalNo);//终端号
            dic.Add("batchNo", batchNo);//批次号
            dic.Add("traceNo", traceNo);//请求流水
            dic.Add("mchtRefundNo", mchntOrssn);//商户退款流水号
            dic.Add("itpOrderId", EwmNo);//原交易信e付订单号
            dic.Add("refundAmount", TransAmount);//退货金额
            dic.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机字符串

            YsdsgetSignValue(PRIVATE_KEY, dic);
            Km_Log.WriteLog("加签 ==> " + dic["sign"], "");
            RequestHelper helper = new RequestHelper();
            string sPara = Json.ToJson(dic);
            // Same bare-number rewrite as in the sale, applied to refundAmount and with the same
            // exact-text requirement.
            sPara = sPara.Replace("\"refundAmount\":\"" + TransAmount + "\"", "\"refundAmount\":" + TransAmount);
            Km_Log.WriteLog("退货 传入json：" + sPara, "");
            try
            {
                string strJson = YsdsSendDataByPost(url, sPara, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + strJson.ToString(), "");

                YSDSRefundReslutInfo YsdsRe = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSRefundReslutInfo>(strJson);

                if (YsdsRe.resultCode == "00")
                {                   
                    // Refund status "01" is final success and "00" is pending; any other value
                    // goes to manual confirmation.
                    if (YsdsRe.refundStatus == "01")
                    {
                        Km_Log.WriteLog("UnionPay_Return 退货成功！", "");
                        string file;
                        string billNo;
                        file = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                        billNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(file, billNo, _auo_param.OperNo,
                            DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN",
                            YsdsRe.batchNo, "", YsdsRe.itpOrderId);//打印文件
                        if (System.IO.File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        _auo_param.msg = "退货成功！";
                        return 1;
                    }
                    else if (YsdsRe.refundStatus == "00")
                    {
                        // Polling is keyed only by the platform order id returned in this reply.
                        Km_Log.WriteLog("UnionPay_Return 查询前 信e付订单号" + YsdsRe.itpOrderId, "");
                        //使用循环查询，每隔5秒查一次，最多查询12次，如果还没结果，走人工确认
                        for (int m = 1; m < 13; m++)
                        {
                            System.Threading.Thread.Sleep(5000);//延时五秒操作
                            int ret = SearchRefundOrder(m.ToString(), YsdsRe.itpOrderId);
                            if (ret == 1)
                            {
                                Km_Log.WriteLog("UnionPay_Return 退货成功！", "");
                                string file;
                                string billNo;
                                file = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                                billNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(file, billNo, _auo_param.OperNo,
                                    DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN",
                                    YsdsRe.batchNo, "", YsdsRe.itpOrderId);//打印文件
                                if (System.IO.File.Exists(file))
                                {
                                    _auo_param.PrintFile = file;
                                }
                                _auo_param.msg = "退货成功！";
                                return 1;
                            }
                            else if (ret == 0)
                            {
                                continue;
                            }
                            else
                            {
                                // Unlike the sale, a failed refund query ends the operation with
                                // -1 at once, keeping the msg that SearchRefundOrder set.
                                return -1;
                            }
                        }
                        // After twelve pending answers the refund goes to manual confirmation
                        // keyed by the platform order id.
                        _auo_param.msg = "退货失败！交易订单返回异常";
                        Km_Log.WriteLog("UnionPay", "退货失败:交易订单返回异常超时！即将走人工确认处理");
                        string str = "银联交易结果获取异常，请人工确认交易结果!\n" + strJson.ToString() + "\n银联交易凭证号：" + YsdsRe.itpOrderId;
                        return CheckOrderOverTime(YsdsRe.itpOrderId, "退货/RETURN", str, ""); ;
                    }
                    else
                    {
                        // Unknown refund statuses also go to manual confirmation, with the raw
                        // status in msg.
                        _auo_param.msg = "交易状态：" + YsdsRe.refundStatus + ";退款失败";
                        Km_Log.WriteLog("UnionPay_Return交易状态：" + YsdsRe.refundStatus + "; 退款失败,即将走人工确认处理", "");
                        string str = "银联交易结果获取异常，请人工确认交易结果!\n" + strJson.ToString() + "\n银联交易凭证号：" + YsdsRe.itpOrderId;
                        return CheckOrderOverTime(YsdsRe.itpOrderId, "退货/RETURN", str, ""); ;

                    }
                }
                else
                {
                    _auo_param.msg = "退货失败：" + YsdsRe.resultCode + ";错误描述：" + YsdsRe.resultMessage;
                    Km_Log.WriteLog("退货失败：" + YsdsRe.resultCode + ";错误描述：" + YsdsRe.resultMessage, "");
                    return -1;
                }

            }
            catch (System.Exception ex)
            {
                string str = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "");
                _auo_param.msg = "提示:" + str;
                // Exceptions in a refund return -1 with the message in msg, with no manual
                // confirmation.
                return -1;
            }
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            // Reversal flow: mirrors the refund flow against the reverse endpoint but returns -1
            // on timeout and unknown status instead of asking for manual confirmation.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string url;
            string EwmNo;//二维码
            string mchntOrssn;//商户订单号
            string merchantNo;//商户号
            string terminalNo;//终端号
            string batchNo;//批次号
            string traceNo;//终端流水号
            string TransAmount = "";//交易金额
            // Reversals post to the reverse endpoint under the configured base address.
            url = Ini.ReadString("UNIONPAY", "url", "https://epos.ahrcu.com:3443") + "/cposp/pay/reverse";
            Km_Log.WriteLog("地址 ==> " + url, "");
            string _cardcode = _auo_param.CashNo;
            mchntOrssn = _cardcode + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "");
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            TransAmount = _auo_param.SaleMoney.ToString();
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo dlg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                dlg.ShowDialog();
                if (dlg.ReTurn != "")
                {
                    _auo_param.msg = dlg.ReTurn;
                    return -1;
                }
            }
            if (batchNo == "")
            {
                _auo_param.msg = "批次号不能为空，请先做银联签到！";
                return -1;
            }
            // Uses the same "E" dialog as refunds; the entered value is sent as the original
            // platform order id.
            Km_UnionPaywayInfo kmpaywayinfo = new Km_UnionPaywayInfo("E");
            kmpaywayinfo.ShowDialog();
            EwmNo = kmpaywayinfo.Returns;
            if (EwmNo == "")
            {
                _auo_param.msg = "取消微信支付宝撤销操作！";
                return -1;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantNo", merchantNo);//商户号
            dic.Add("terminalNo", terminalNo);//终端号
            dic.Add("batchNo", batchNo);//批次号
            dic.Add("traceNo", traceNo);//请求流水
            // This value is built fresh from the register, current time and flow number rather
            // than read from the original sale.
            dic.Add("outOrderNo", mchntOrssn);//撤销的原交易商户流水
            dic.Add("itpOrderId", EwmNo);//撤销的原交易信e付订单号
            dic.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机字符串

            YsdsgetSignValue(PRIVATE_KEY, dic);
            Km_Log.WriteLog("加签 ==> " + dic["sign"], "");
            string sPara = Json.ToJson(dic);
            Km_Log.WriteLog("撤销 传入json：" + sPara, "");

            try
            {
                string strJson = YsdsSendDataByPost(url, sPara, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + strJson.ToString(), "");

                // The reversal reply is read through refundStatus with the same "01" success and
                // "00" pending meanings as a refund.
                YSDSReCallReslutInfo YsdsRe = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSReCallReslutInfo>(strJson);

                if (YsdsRe.resultCode == "00")
                {
                    if (YsdsRe.refundStatus == "01")
                    {
                        Km_Log.WriteLog("UnionPay_Recall 撤销成功！", "");
                        string file;
                        string billNo;
                        file = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                        billNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(file, billNo, _auo_param.OperNo,
                            DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECall",
                            YsdsRe.batchNo, YsdsRe.cposOrderId, YsdsRe.itpOrderId);//打印文件
                        if (System.IO.File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        _auo_param.msg = "撤销成功！";
                        return 1;
                    }
                    else if (YsdsRe.refundStatus == "00")
                    {
                        // Pending reversals are polled with the refund query, keyed by the
                        // platform order id.
                        Km_Log.WriteLog("UnionPay_Recall 查询前 信e付订单号" + YsdsRe.itpOrderId, "");
                        //使用循环查询，每隔5秒查一次，最多查询12次，如果还没结果，返回失败
                        for (int m = 1; m < 13; m++)
                        {
                            System.Threading.Thread.Sleep(5000);//延时五秒操作
                            int ret = SearchRefundOrder(m.ToString(), YsdsRe.itpOrderId);
                            if (ret == 1)
                            {
                                Km_Log.WriteLog("UnionPay_Recall 撤销成功！", "");
                                string file;
                                string billNo;
                                file = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                                billNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(file, billNo, _auo_param.OperNo,
                                    DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECall",
                                    YsdsRe.batchNo, YsdsRe.cposOrderId, YsdsRe.itpOrderId);//打印文件
                                if (System.IO.File.Exists(file))
                                {
                                    _auo_param.PrintFile = file;
                                }
                                _auo_param.msg = "撤销成功！";
                                return 1;
                            }
                            else if (ret == 0)
                            {
                                continue;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        // A reversal still pending after twelve queries is reported as failed with
                        // -1; nothing is sent to manual confirmation.
                        _auo_param.msg = "撤销失败！交易订单返回异常";
                        Km_Log.WriteLog("UnionPay", "撤销失败:交易订单返回异常！");
                        return -1;
                    }
                    else
                    {
                        // Any other status is a failure reported with the raw status value.
                        _auo_param.msg = "交易状态：" + YsdsRe.refundStatus + ";退款失败";
                        Km_Log.WriteLog("UnionPay_Recall交易状态：" + YsdsRe.refundStatus + "; 退款失败", "");
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "撤销失败：" + YsdsRe.resultCode + ";错误描述：" + YsdsRe.resultMessage;
                    Km_Log.WriteLog("撤销失败：" + YsdsRe.resultCode + ";错误描述：" + YsdsRe.resultMessage, "");
                    return -1;
                }

            }
            catch (System.Exception ex)
            {
                // Exceptions end the reversal with -1 and the exception message in msg.
                string str = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "");
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {

            // Sign-in obtains a batch number from the gateway and stores it in the ini file; it
            // sends only merchant and terminal numbers.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string url;
            string mchntOrssn;//商户订单号
            string merchantNo;//商户号
            string terminalNo;//终端号
            // Sign-in uses the signIn endpoint under the same configured base address.
            url = Ini.ReadString("UNIONPAY", "url", "https://epos.ahrcu.com:3443") + "/cposp/pay/signIn";
            Km_Log.WriteLog("地址 ==> " + url, "");
            string _cardcode = _auo_param.CashNo;
            mchntOrssn = _cardcode + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                Km_UnionPayMsgInfo dlg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                dlg.ShowDialog();
                if (dlg.ReTurn != "")
                {
                    _auo_param.msg = dlg.ReTurn;
                    return -1;
                }
            }
            // This request carries no nonce and no signature, so the key loaded above is only
            // checked for presence here.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantNo", merchantNo);//商户号
            dic.Add("terminalNo", terminalNo);//终端号
            RequestHelper helper = new RequestHelper();
            string sPara = Json.ToJson(dic);
            Km_Log.WriteLog("签到 传入json：" + sPara, "");
            try
            {
                string strJson = YsdsSendDataByPost(url, sPara, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_Signin 银行返回=====>：" + strJson.ToString(), "");

                // Only resultCode and batchNo are used from the sign-in reply.
                YSDSSignInReslutInfo YsdsRe = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSSignInReslutInfo>(strJson);

                if (YsdsRe.resultCode == "00")
                {
                    Km_Log.WriteLog("UnionPay_Signin 签到成功！批次号：" + YsdsRe.batchNo, "");
                    // Writes the new batch to the UNIONPAY section under the key "batchNo",
                    // replacing any earlier value.
                    Ini.IniWriteValue("UNIONPAY", "batchNo", YsdsRe.batchNo);
                    _auo_param.msg = "签到成功！";
                    return 1;
                }
                else
                {
                    // A rejected sign-in leaves the stored batch number untouched.
                    Km_Log.WriteLog("UnionPay", "签到失败：" + YsdsRe.resultCode + ";描述" + YsdsRe.resultMessage);
                    _auo_param.msg = "签到失败：" + YsdsRe.resultCode + ";描述" + YsdsRe.resultMessage;
                    return -1;

                }

            }
            catch (System.Exception ex)
            {
                string str = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "");
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// 生成打印文件
        /// </summary>
        /// <param name="path">文件路径</param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string batchNo, string cposOrderId, string itpOrderId)
        {
            // Builds a plain-text receipt; each line ends in CRLF and the header and footer lines
            // are padded with spaces for a fixed-width printer.
            StringBuilder stb = new StringBuilder();
            stb.Append("           POS签购单           \r\n");
            stb.Append("-------------------------------\r\n");
            stb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            stb.Append("日期时间: " + datetime + "\r\n");
            stb.Append("金额: RMB " + money + "\r\n");
            stb.Append("交易类型: " + trade_type + "\r\n");
            // Empty batch or order ids are left off the receipt instead of printed blank; refunds
            // pass an empty server order id, so that line never appears for them.
            if (batchNo != "")
                stb.Append("批次号：" + batchNo + "\r\n");
            if (cposOrderId != "")
            {
                stb.Append("云收单订单号：\r\n");
                stb.Append("  " + cposOrderId + "\r\n");
            }
            if (itpOrderId != "")
            {
                stb.Append("信e付订单号：\r\n");
                stb.Append("  " + itpOrderId + "\r\n");
            }
            stb.Append("-------------------------------\r\n");
            stb.Append("            仅供参考             \r\n");

            // Encoding.Default uses the system's default code page for the Chinese text, so the
            // receipt bytes depend on the machine's settings.
            byte[] bzj = Encoding.Default.GetBytes(stb.ToString());
            // FileMode.Create truncates an existing file, so only the latest receipt survives.
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(bzj, 0, bzj.Length);
            fs.Close();
        }
        /// <summary>
        /// Single order-status query for a pending sale; i is only the attempt number used in log
        /// text, and the result is 1 paid, 0 pending, or -1 with msg set.
        /// </summary>
        private int SearchOrder(string i, string cposOrderId, string referNo, string itpOrderId)
        {
            string url;
            string mchntOrssn;//商户订单号
            string merchantNo;//商户号
            string terminalNo;//终端号
            string batchNo;//批次号
            string traceNo;//终端流水号
            url = Ini.ReadString("UNIONPAY", "url", "https://epos.ahrcu.com:3443") + "/cposp/pay/orderQuery";
            Km_Log.WriteLog("地址 ==> " + url, "");
            string _cardcode = _auo_param.CashNo;
            // A new merchant order number is generated for each query, so every attempt carries a
            // different outTradeNo.
            mchntOrssn = _cardcode + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "");
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string TransAmount = _auo_param.SaleMoney.ToString();

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantNo", merchantNo);//商户号
            dic.Add("terminalNo", terminalNo);//终端号
            dic.Add("batchNo", batchNo);//批次号
            dic.Add("traceNo", traceNo);//请求流水
            dic.Add("outTradeNo", mchntOrssn);//商户订单号
            dic.Add("cposOrderId", cposOrderId);//银联订单号   CPOS返回的iPos交易ID
            dic.Add("referNo", referNo);//系统参考号
            dic.Add("itpOrderId", itpOrderId);//信e付订单号
            dic.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机字符串
            // Signs with the PRIVATE_KEY field the sale loaded; calling this method outside
            // UnionPay_Sale would sign with whatever key is left there.
            YsdsgetSignValue(PRIVATE_KEY, dic);
            Km_Log.WriteLog("加签 ==> " + dic["sign"], "");
            try
            {

                string sPara = Json.ToJson(dic);
                Km_Log.WriteLog("第" + i + "次查询 传入json：" + sPara, "");
                string strJson = YsdsSendDataByPost(url, sPara, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + strJson.ToString(), "");

                YSDSSearchReslutInfo YsdsRe = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSSearchReslutInfo>(strJson);

                // Status rules match the sale reply: "3" paid, "1" or "2" pending, anything else a
                // failure.
                if (YsdsRe.resultCode == "00")
                {
                    if (YsdsRe.orderStatus == "3")
                    {
                        Km_Log.WriteLog("UnionPay", "第" + i + "次查询" + "消费交易成功");
                        return 1;
                    }
                    else if (YsdsRe.orderStatus == "1" || YsdsRe.orderStatus == "2")
                    {
                        return 0;
                    }
                    else
                    {
                        // The failure message shows resultCode and resultMessage, which are the
                        // values from the "00" reply rather than an order-specific error.
                        _auo_param.msg = "消费失败！查询返回信息：" + YsdsRe.resultCode + ";错误代码：" + YsdsRe.resultMessage;
                        Km_Log.WriteLog("UnionPay", "消费失败！查询返回信息：" + YsdsRe.resultCode + ";错误代码：" + YsdsRe.resultMessage);
                        return -1;
                    }

                }
                else
                {
                    _auo_param.msg = "消费失败！查询函数返回值：" + YsdsRe.resultCode;
                    Km_Log.WriteLog("UnionPay", "消费失败！查询函数返回值：" + YsdsRe.resultCode);
                    return -1;
                }



            }
            catch (System.Exception ex)
            {
                // Network and parsing exceptions count as a failed query and end the caller's
                // polling loop.
                string str = "SearchOrder 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "");
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// Single refund-status query; i is only for logging, and the result is 1 refunded, 0
        /// pending, or -1 with msg set.
        /// </summary>
        private int SearchRefundOrder(string i, string itpOrderId)
        {
            string url;
            string mchntOrssn;//商户订单号
            string merchantNo;//商户号
            string terminalNo;//终端号
            string batchNo;//批次号
            string traceNo;//终端流水号
            url = Ini.ReadString("UNIONPAY", "url", "https://epos.ahrcu.com:3443") + "/cposp/pay/refundQuery";
            Km_Log.WriteLog("地址 ==> " + url, "");
            string _cardcode = _auo_param.CashNo;
            mchntOrssn = _cardcode + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "");
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "");
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string TransAmount = _auo_param.SaleMoney.ToString();

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("merchantNo", merchantNo);//商户号
            dic.Add("terminalNo", terminalNo);//终端号
            dic.Add("batchNo", batchNo);//批次号
            dic.Add("traceNo", traceNo);//请求流水
            // Only the platform order id identifies the refund; the amount computed above is not
            // sent.
            dic.Add("itpOrderId", itpOrderId);//退款订单号
            dic.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机字符串
            YsdsgetSignValue(PRIVATE_KEY, dic);
            Km_Log.WriteLog("加签 ==> " + dic["sign"], "");
            try
            {
               
                string sPara = Json.ToJson(dic);
                sPara = HttpUtility.UrlEncode("jsonStr") + "=" + HttpServerUtility.UrlTokenDecode(sPara);
                Km_Log.WriteLog("第" + i + "次退货查询 传入json：" + sPara, "");
                string strJson = YsdsSendDataByPost(url, sPara, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + strJson.ToString(), "");

                // refundsDetailList is read as one object holding refundStatus and errorDesc.
                YSDSRefundQuerReslutInfo YsdsRe = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSRefundQuerReslutInfo>(strJson);

                if (YsdsRe.resultCode == "00")
                {
                    // "01" is success and "00" is pending, matching the codes used in the refund
                    // and reversal replies.
                    if (YsdsRe.refundsDetailList.refundStatus == "01")
                    {
                        Km_Log.WriteLog("UnionPay", "第" + i + "次退款查询" + "交易成功");
                        return 1;
                    }
                    else if (YsdsRe.refundsDetailList.refundStatus == "00")
                    {
                        return 0;
                    }
                    else
                    {
                        // Failure messages come from the detail record's status and errorDesc.
                        _auo_param.msg = "退货失败！查询返回状态：" + YsdsRe.refundsDetailList.refundStatus + ";错误代码：" + YsdsRe.refundsDetailList.errorDesc;
                        Km_Log.WriteLog("UnionPay", "退货失败！查询返回信息：" + YsdsRe.refundsDetailList.refundStatus + ";错误代码：" + YsdsRe.refundsDetailList.errorDesc);
                        return -1;
                    }

                }
                else
                {
                    _auo_param.msg = "退货失败！查询函数返回值：" + YsdsRe.resultCode;
                    Km_Log.WriteLog("UnionPay", "退货失败！查询函数返回值：" + YsdsRe.resultCode);
                    return -1;
                }



            }
            catch (System.Exception ex)
            {
                // An exception, including one from building the body or parsing the reply, ends
                // the caller's polling with -1.
                string str = "SearchRefundOrder 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str, "");
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        /// <summary>
        /// http请求发送
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public string YsdsSendDataByPost(string url, string postData, string contentType, string acceptType)
        {
            // Posts postData as UTF-8 and returns the whole response body as text; any failure is
            // passed on to the caller as an exception.
            try
            {
                HttpWebRequest httpWebRequest = null;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    // ServicePointManager settings are process-wide, so this callback and the
                    // settings below also apply to every other request the process makes.
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                    httpWebRequest.ProtocolVersion = HttpVersion.Version11;
                    httpWebRequest.KeepAlive = false;
                    // Turns on revocation checking for the server's certificate chain.
                    System.Net.ServicePointManager.CheckCertificateRevocationList = true;
                    System.Net.ServicePointManager.DefaultConnectionLimit = 100;
                    // Sends the body at once instead of waiting for an HTTP 100-Continue reply.
                    System.Net.ServicePointManager.Expect100Continue = false;
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                }
                httpWebRequest.ContentType = contentType;
                httpWebRequest.Accept = acceptType;
                httpWebRequest.Method = "POST";
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Referer = null;
                httpWebRequest.AllowAutoRedirect = true;
                httpWebRequest.UserAgent = ("Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)");
                httpWebRequest.Accept = "*/*";
                // A null proxy sends the request directly, bypassing any system proxy settings.
                httpWebRequest.Proxy = null;
                byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                string responseData = "";
                // GetResponse throws WebException for HTTP error statuses, so only successful
                // responses reach the reader.
                using (HttpWebResponse httpResp = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(httpResp.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        responseData = streamReader.ReadToEnd();
                    }
                }
                // Abort after the response has been read releases the connection, which is not
                // reused since KeepAlive is off.
                httpWebRequest.Abort();
                return responseData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Accepts the server certificate only when there is no SSL policy error of any kind.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        /// <summary>
        /// Computes the request signature and adds it to parameters under "sign": sorted non-empty
        /// name=value pairs, each followed by "&amp;", then "key=" and the private key, hashed with
        /// MD5 and written as uppercase hex.
        /// </summary>
        public void YsdsgetSignValue(string privatekey, IDictionary parameters)
        {
            StringBuilder sb = new StringBuilder();
            string valueStr = string.Empty;
            // Sorts the key names with the default comparer, so the order is fixed whatever order
            // the fields were added in.
            ArrayList akeys = new ArrayList(parameters.Keys);
            akeys.Sort(); // 参数名排序
            foreach (string k in akeys)//遍历集合
            {
                // Every value must be a string or null; another type would throw
                // InvalidCastException on this cast.
                string value1 = (string)parameters[k];
                // Empty or null values and any existing "sign" entry are left out; for {b:"2",
                // a:"1", c:""} with key K the text is "a=1&b=2&key=K".
                if (value1 != null && "".CompareTo(value1) != 0 && "sign".CompareTo(k) != 0)
                {
                    sb.Append(k + "=" + value1 + "&"); ;//添加值
                }
            }
            sb.Append("key=" + (privatekey));
            // The logged text drops as many trailing characters as the key has and adds "***", so
            // the key itself is not written to the log.
            Km_Log.WriteLog("加密前字符串：" + sb.ToString().Substring(0, sb.Length - (privatekey ?? "").Length) + "***", "");
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            // Bytes are taken with the system default code page, so non-ASCII values hash
            // differently on machines with different code pages.
            byte[] bytes = Encoding.Default.GetBytes(sb.ToString());
            bytes = md5.ComputeHash(bytes);
            foreach (byte b in bytes)
            {
                // Each byte becomes two lowercase hex digits, giving 32 characters that are
                // uppercased when stored.
                valueStr += b.ToString("x2"); //16进制
            }
            // Add throws if "sign" is already present, which is why signing happens once, after
            // all fields are set.
            parameters.Add("sign", valueStr.ToUpper());
        }
        /// <summary>
        /// Static descriptor text for this implementation; the part after the asterisk matches this
        /// class's name.
        /// </summary>
        public static string UnionType = "YSDS:农商行云收单5*Km_UnionPayysds";
    }
}

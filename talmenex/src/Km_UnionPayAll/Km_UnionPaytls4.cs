/*
 * Runs scan-code sales, voids and refunds against a payment gateway whose base URL and merchant
 * settings come from the UNIONPAY section of kmjxc.ini. Each public operation checks the MobilePay
 * level, opens dialogs for missing settings and for the scanned code or original transaction id,
 * signs the parameters with GetRequesPram, posts them with DoPost and deserializes the JSON reply.
 * Results go back through the shared Km_UnionPayParm: msg, PrintFile (a receipt from
 * WritePrintFile) and, on cashier confirmation, CardNo. Pending or unreadable sale outcomes are
 * settled by polling SearchPayState, and unresolved ones go to CheckOrder for the cashier to
 * decide. Public operations return 1 for success and -1 for failure or cancel.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using System.Collections;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Generic;
namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaytls4 : Km_UnionPayClass
    {
        /// <summary>
        /// Set at the start of each public operation and read later by CheckOrder, which takes no
        /// parameter object of its own, so CheckOrder always reports into the object stored by the
        /// most recent operation.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;
        /// <summary>
        /// Passed to the settings dialog so it can write to the same file that Ini reads; both
        /// paths are fixed from the working directory when the instance is built.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\" +"kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\" + "kmjxc.ini");
        public static string UnionType = "TLS4:通联网上收银5*Km_UnionPaytls4";
        /// <summary>
        /// Rebuilt from the ini at the start of every request, then extended with the endpoint path
        /// and the signed query string; SearchPayState overwrites it as well, so after polling it
        /// holds the query URL rather than the sale URL.
        /// </summary>
        string postUrl = "";
        /// <summary>
        /// Held in a field rather than a local because MaskSecret reads it to blank the key out of
        /// logged text; every request reloads it from the ini before use.
        /// </summary>
        string privatekey = "";//秘钥
        public Km_UnionPaytls4()
        {
            // The two arrays are parallel: label n in str_name is shown for ini key n in str_ini
            // when Km_UnionPayMsgInfo asks for the merchant settings.
            str_name = new string[3] { "商户号", "appid", "密钥" };
            str_ini = new string[3] { "cusid", "appid", "privatekey" };
        }

        /// <summary>
        /// Sale flow: settings check, scanned auth code, signed scanqrpay request, then one of
        /// three outcomes: immediate success on status 0000, polling by trxid on 2000 or 2008, or
        /// polling by reqsn after any exception; anything still unresolved ends in CheckOrder.
        /// Returns 1 on success, whether immediate, polled or cashier-confirmed, else -1.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int iret = 0;
            string AuthCode = "";
            _auo_param = auo_param;
            // MobilePay is parsed outside the try block, so a non-numeric value throws
            // FormatException to the caller instead of being reported in msg.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // The second argument is the default base URL used when the ini has no url entry; the
            // endpoint path is appended to whatever base is read.
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl += "/apiweb/unitorder/scanqrpay";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // The merchant order number is made before any request so the catch block can still
            // query this transaction by reqsn (flag 1) when no trxid has come back.
            string reqsn = NewPayOrderNo(1);
            // postUrl already carries the endpoint path, so in practice only cusid and appid
            // decide whether the dialog opens; an empty ReTurn lets the sale continue with the
            // cusid and appid already read above.
            if (cusid == "" || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }
            // Mode "W" asks the cashier to scan or type the customer's pay code; an empty result
            // is treated as cancel.
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W");
            fm.ShowDialog();
            AuthCode = fm.Returns;
            if (AuthCode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);
            // The amount is sent in the smallest currency unit, SaleMoney times 100, rounded to a
            // whole number.
            parameters.Add("trxamt", Convert.ToInt64(Math.Round(Convert.ToDecimal(_auo_param.SaleMoney) * 100)).ToString());
            // version and randomstr are fixed values, but both are still part of the signed source
            // like every other non-empty parameter.
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            parameters.Add("reqsn", reqsn);
            parameters.Add("authcode", AuthCode.Trim());
            // The key takes part in the MD5 signature source but GetRequesPram leaves it out of
            // the query string, so it never travels in the URL.
            parameters.Add("key", privatekey);
            // Example: cusid C, appid A, authcode X, key K and the others become the sorted source
            // appid=A&authcode=X&cusid=C&key=K&randomstr=...&version=11, and the returned query is
            // the same pairs without key, followed by sign=<uppercase MD5>.
            string reqpram = GetRequesPram(parameters);
           
            Km_Log.WriteLog("获取参数 ==> " + MaskSecret(reqpram));
            // All parameters travel in the URL query; the POST body DoPost sends is empty.
            postUrl = postUrl + "?" + reqpram;

            Km_Log.WriteLog("消费 传入参数 ：" + MaskSecret(postUrl));
            try
            {

                // DoPost rethrows every error, and the deserialize and Trim calls below are inside
                // the same try, so a network failure, an HTTP error status, a malformed reply or a
                // null retcode all end in the catch block and its polling.
                string strResult = this.DoPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + strResult);
                JavaScriptSerializer TLS4PayResonn = new JavaScriptSerializer();
                TLS4PayReslutInfo res = TLS4PayResonn.Deserialize<TLS4PayReslutInfo>(strResult);
                // retcode SUCCESS only means the request was accepted; the result of the payment
                // itself is read from trxstatus.
                if (res.retcode.Trim() == "SUCCESS")
                {
                    if (res.trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 消费成功！";

                        ///打印小票
                        string path = Km_Log.AppDir + "\\ kmprintfile.txt";
                        // Keeps the last six characters of the zero-padded flow number: FlowNo 42
                        // gives "00000042" then "000042", and FlowNo 1234567 gives "0000001234567"
                        // then "234567".
                        string flowno = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                        Km_Log.WriteLog("收银宝平台的交易流水号:" + res.trxid);

                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", res.trxid, res.reqsn, res.chnltrxid);

                        // PrintFile is set only when the receipt file exists, so a failed write
                        // leaves the caller with no receipt path rather than a wrong one.
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        Km_Log.WriteLog("消费成功!");
                        return 1;
                    }
                    else if (res.trxstatus.Trim() == "2000" || res.trxstatus.Trim() == "2008")//交易处理中 异常状态的情况
                    {
                        // Polls up to 20 times, 3 seconds apart (about one minute), querying by
                        // trxid (flag 0); a result of 0 keeps polling, 1 returns success, -1 stops
                        // polling and 3 goes straight to the cashier.
                        Km_PayLoading.StartLoading();
                        for (int i = 1; i < 21; i++)
                        {
                            Thread.Sleep(3000);
                            iret = SearchPayState(i.ToString(), _auo_param, res.trxid, 0);
                            if (iret == 1)
                            {
                                Km_PayLoading.EndLoading();
                                return 1;
                            }
                            else if (iret == -1)
                            {
                                Km_PayLoading.EndLoading();
                                // Leaving the loop drops through to the cashier confirmation
                                // below, which also handles 20 polls that all returned 0.
                                break;
                            }
                            else if (iret == 3)
                            {
                                Km_PayLoading.EndLoading();
                                Km_Log.WriteLog("UnionPay_sale 消费返回失败！即将走人工确认");
                                string errmsg = "银联交易结果失败，请人工确认交易结果!\n" + "银联交易凭证号：" + res.trxid;
                                string flowno1 = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                                // A result of 3 means the queried trxstatus began with "3"; the
                                // cashier decides, and CheckOrder's return value becomes the sale
                                // result.
                                return CheckOrder(flowno1, "消费/SALE", res.trxid, errmsg);
                            }
                        }
                    }
                    // Reached for any status other than 0000, 2000 and 2008, and after polling
                    // ended without success; the cashier sees the gateway trxid to check against.
                    Km_Log.WriteLog("消费失败：交易状态:" + res.trxstatus.Trim() + "描述:" + res.errmsg.Trim());
                    Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认");
                    string errmsg2 = "银联交易结果状态异常，请人工确认交易结果!\n" + "银联交易凭证号：" + res.trxid;
                    string flowno2 = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                    return CheckOrder(flowno2, "消费 / SALE", res.trxid, errmsg2);
                }

                else
                {
                    _auo_param.msg = "消费失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim();
                    Km_Log.WriteLog("消费失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim());

                    return -1;

                }
            }
            catch (Exception ex)
            {
                string strResult = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strResult);

                // The message is matched in both the Chinese and English .NET wording of a send
                // failure; that case returns -1 at once, with no polling and no cashier prompt.
                if (strResult.Contains("基础连接已经关闭: 发送时发生错误") || strResult.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string tradecreateipaddress = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + tradecreateipaddress + "]连接异常!";

                    return -1;
                }

                //这里是通信异常的情况
                for (int i = 0; i < 21; i++)
                {
                    Thread.Sleep(2000);
                    iret = SearchPayState(i.ToString(), _auo_param, reqsn, 1);
                    if (iret == 1)
                    {
                        return 1;
                    }
                    else if (iret == -1)
                    {
                        continue;
                    }
                }
                Km_Log.WriteLog("UnionPay_sale 消费返回异常！即将走人工确认");
                string errmsg1 = "银联交易结果异常，请人工确认交易结果!\n" + "银联交易凭证号：" + reqsn;
                string flowno = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                // No gateway id is known after an exception, so the receipt line for it is left
                // blank and the message shows reqsn instead.
                return CheckOrder(flowno, "消费 / SALE", "", errmsg1);
            }
        }

        /// <summary>
        /// Voids an earlier transaction by the trxid the cashier enters; unlike the sale there is
        /// no polling or cashier confirmation, so any non-0000 status, rejected retcode or
        /// exception returns -1, and only the success branch reaches the final return 1.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl += "/apiweb/unitorder/cancel";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // A fresh reqsn identifies this void request itself; the transaction being voided is
            // named by oldtrxid.
            string reqsn = NewPayOrderNo(1);

            if (cusid == "" || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }
            // Mode "P" asks for the original gateway transaction id; an empty entry cancels the
            // void.
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("P");
            fm.ShowDialog();
            string trxid = fm.Returns;
            if (trxid == "")
            {
                _auo_param.msg = "取消微信支付宝撤销操作!";
                return -1;
            }
            Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);

            // The amount text is SaleMoney * 100 as formatted by its own type's ToString, without
            // the rounding and integer conversion used by the sale.
            parameters.Add("trxamt", (_auo_param.SaleMoney * 100).ToString());
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            parameters.Add("reqsn", reqsn);
            parameters.Add("oldtrxid", trxid.Trim());
            parameters.Add("key", privatekey);
            string reqpram = GetRequesPram(parameters);

            Km_Log.WriteLog("获取参数 ==> " + MaskSecret(reqpram));
            postUrl = postUrl + "?" + reqpram;

            Km_Log.WriteLog("撤销 传入参数 ：" + MaskSecret(postUrl));
            try
            {

                string strResult = this.DoPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + strResult);
                JavaScriptSerializer TLS4RecallResonn = new JavaScriptSerializer();
                TLS4RecallReslutInfo res = TLS4RecallResonn.Deserialize<TLS4RecallReslutInfo>(strResult);
                // A void counts as done only when retcode is SUCCESS and trxstatus is 0000; every
                // other combination sets msg and returns -1.
                if (res.retcode.Trim() == "SUCCESS")
                {
                    if (res.trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 撤销成功！";

                        ///打印小票
                        string path = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", res.trxid, res.reqsn, "");

                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        Km_Log.WriteLog("撤销成功!");
                    }
                    else
                    {
                        _auo_param.msg = "撤销失败：交易状态:" + res.trxstatus.Trim() + "描述:" + res.errmsg.Trim();
                        Km_Log.WriteLog("撤销失败：交易状态:" + res.trxstatus.Trim() + "描述:" + res.errmsg.Trim());
                        return -1;
                    }

                }
                else
                {
                    _auo_param.msg = "撤销失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim();
                    Km_Log.WriteLog("撤销失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim());

                    return -1;

                }
            }
            catch (Exception ex)
            {
                string strResult = "UnionPay_ReCall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strResult);
                // Send failures get a message naming the configured url; every other exception
                // returns -1 with only the logged text, leaving msg unchanged.
                if (strResult.Contains("基础连接已经关闭: 发送时发生错误") || strResult.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string tradecreateipaddress = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + tradecreateipaddress + "]连接异常!";

                    return -1;
                }
                return -1;
            }
            // Reached only from the 0000 branch, since every other path has already returned -1.
            return 1;
        }

        /// <summary>
        /// Offers void or refund first; choosing the void delegates the whole operation to
        /// UnionPay_Recall. A refund by original trxid ends in CheckOrder when the status is not
        /// 0000 or an exception other than a send failure occurs, and returns -1 when retcode is
        /// not SUCCESS.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string trxid = "";
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            Km_UnionRetTypeSelect fm1 = new Km_UnionRetTypeSelect();
            fm1.ShowDialog();
            // Only this exact text selects the void; any other value, including closing the
            // dialog, continues with a refund.
            if (fm1.Returns == "撤消交易")
            {
                // UnionPay_Recall repeats the MobilePay check and reads its own settings, so
                // nothing set up here carries over.
                return UnionPay_Recall(_auo_param);
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl += "/apiweb/unitorder/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string reqsn = NewPayOrderNo(1);
            if (cusid == "" || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("P");
            fm.ShowDialog();
            trxid = fm.Returns;
            if (trxid == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            Dictionary<string, System.Object> parameters = new Dictionary<string, System.Object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);
            parameters.Add("trxamt", (_auo_param.SaleMoney * 100).ToString());
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            parameters.Add("reqsn", reqsn);
            parameters.Add("oldtrxid", trxid.Trim());
            parameters.Add("key", privatekey);
            string reqpram = GetRequesPram(parameters);

            Km_Log.WriteLog("获取参数 ==> " + MaskSecret(reqpram));
            postUrl = postUrl + "?" + reqpram;

            Km_Log.WriteLog("退货 传入参数 ：" + MaskSecret(postUrl));
            try
            {

                string strResult = this.DoPost(postUrl, "", "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + strResult);
                JavaScriptSerializer TLS4ReturnResonn = new JavaScriptSerializer();
                // The refund reply is read into the void reply type; fields it lacks, such as
                // chnltrxid, are ignored by the deserializer.
                TLS4RecallReslutInfo res = TLS4ReturnResonn.Deserialize<TLS4RecallReslutInfo>(strResult);
                if (res.retcode.Trim() == "SUCCESS")
                {
                    if (res.trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 退货成功！";

                        ///打印小票
                        string path = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", res.trxid, res.reqsn, "");

                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        Km_Log.WriteLog("退货成功!");
                        return 1;

                    }
                    else
                    {
                        Km_Log.WriteLog("退货失败：交易状态:" + res.trxstatus.Trim() + "描述:" + res.errmsg.Trim());
                        Km_Log.WriteLog("Return_ScanCode 退货返回状态异常！即将走人工确认");
                        string errmsg2 = "银联交易结果状态异常，请人工确认交易结果!\n" + "银联交易凭证号：" + trxid;
                        string flowno2 = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                        // trxid here is the original transaction id the cashier entered, not an id
                        // returned for this refund, and it is also what the receipt shows if the
                        // cashier confirms.
                        return CheckOrder(flowno2, "退货 / REFUND", trxid, errmsg2);
                    }

                }
                else
                {
                    _auo_param.msg = "退货失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim();
                    Km_Log.WriteLog("退货失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim());

                    return -1;

                }
            }
            catch (Exception ex)
            {
                string strResult = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strResult);
                if (strResult.Contains("基础连接已经关闭: 发送时发生错误") || strResult.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string tradecreateipaddress = Ini.ReadString("UNIONPAY", "url", "");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + tradecreateipaddress + "]连接异常!";

                    return -1;
                }
                Km_Log.WriteLog("Return_ScanCode 退货返回异常！即将走人工确认");
                string errmsg1 = "银联交易结果异常，请人工确认交易结果!\n" + "银联交易凭证号：" + trxid;
                string flowno = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                return CheckOrder(flowno, "退货 / REFUND", trxid, errmsg1);
            }
        }

        /// <summary>
        /// One status query for a sale. flag 1 searches by the merchant reqsn, any other flag by
        /// the gateway trxid. Returns 1 on status 0000 (receipt written, msg set), 0 for 2000, 2008
        /// or any other non-success status, 3 for a status starting with "3", and -1 when retcode
        /// is not SUCCESS or any exception occurs. i only numbers the log lines and messages. The
        /// parameter _auo_param shadows the field, so results go into the object passed in.
        /// </summary>
        public int SearchPayState(string i, Km_UnionPayParm _auo_param, string trxid, int flag)
        {

            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl += "/apiweb/unitorder/query";
            Km_Log.WriteLog("第" + i + "次查询地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            Dictionary<String, System.Object> parameters = new Dictionary<String, System.Object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            if (flag == 1)
            {
                parameters.Add("reqsn", trxid);
            }
            else
            {
                parameters.Add("trxid", trxid);
            }
            parameters.Add("key", privatekey);
            string reqpram = GetRequesPram(parameters);
            Km_Log.WriteLog("获取参数 ==> " + MaskSecret(reqpram));
            postUrl = postUrl + "?" + reqpram;
            Km_Log.WriteLog("第" + i + "次查询 传入参数 ：" + MaskSecret(postUrl));
            try
            {
                // Queries go through RequestHelper.SendDataByPost rather than DoPost, so DoPost's
                // timeout and certificate settings are not applied here by this method.
                RequestHelper request = new RequestHelper();
                string strResult = request.SendDataByPost(postUrl, "", "application/json", "application/json", "");

                Km_Log.WriteLog("第" + i + "次查询银行返回=====>：" + strResult);
                JavaScriptSerializer TLS4PayResonn = new JavaScriptSerializer();
                TLS4PayReslutInfo res = TLS4PayResonn.Deserialize<TLS4PayReslutInfo>(strResult);
                if (res.retcode.Trim() == "SUCCESS")
                {
                    if (res.trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = "第" + i + "次查询消费 成功！";

                        ///打印小票
                        string path = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string flowno = ("000000" + _auo_param.FlowNo.ToString()).Substring(("000000" + _auo_param.FlowNo.ToString()).Length - 6, 6);
                        Km_Log.WriteLog("收银宝平台的交易流水号:" + res.trxid);
                        // The receipt is always labelled as a sale, because only UnionPay_Sale
                        // polls through this method.
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", res.trxid, res.reqsn, res.chnltrxid);

                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        Km_Log.WriteLog("第" + i + "次查询消费成功!");
                        return 1;
                    }
                    else if (res.trxstatus.Trim() == "2000" || res.trxstatus.Trim() == "2008")//交易处理中 异常状态的情况
                    {
                        return 0;
                    }
                    else if (res.trxstatus.Trim().Substring(0, 1) == "3")
                    {
                        return 3;
                    }
                    else
                    {
                        _auo_param.msg = "第" + i + "次查询失败！返回交易状态不成功：" + res.trxstatus.Trim();
                        Km_Log.WriteLog("第" + i + "次查询消费失败：交易状态不成功！" + res.trxstatus.Trim());

                        // Returning 0 rather than -1 makes the sale's polling loops keep asking
                        // instead of stopping on an unfamiliar status.
                        return 0;
                    }

                }

                else
                {
                    _auo_param.msg = "第" + i + "次查询消费失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim();
                    Km_Log.WriteLog("第" + i + "次查询消费失败！响应码：" + res.retcode.Trim() + " 描述:" + res.retmsg.Trim());

                    return -1;

                }
            }
            catch (Exception ex)
            {
                string strResult = "SearchPayState 第" + i + "次查询返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strResult);
                // Exceptions during a query return -1; the caller then polls on or asks the cashier.
                _auo_param.msg = "提示:" + strResult;
                return -1;
            }
        }

        /// <summary>
        /// Blanks every occurrence of the key in text before logging. The empty-key check matters
        /// because String.Replace throws ArgumentException when the value to replace is empty.
        /// </summary>
        private string MaskSecret(string text)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(privatekey))
            {
                return text;
            }
            return text.Replace(privatekey, "******");
        }

        /// <summary>
        /// Builds the signed query string. Keys are sorted with the default comparer; pairs whose
        /// value is null or empty, and any "sign" key, are skipped. Each kept pair goes into the
        /// signature source, and all but "key" also go into the query. Values are not URL-encoded.
        /// Every value must be a string or null, or the cast throws InvalidCastException. Example:
        /// cusid C, appid A, key K gives source appid=A&amp;cusid=C&amp;key=K and returns
        /// appid=A&amp;cusid=C&amp;sign=&lt;MD5 of the source, uppercased&gt;.
        /// </summary>
        private String GetRequesPram(IDictionary parameter)
        {
            StringBuilder query = new StringBuilder();
            StringBuilder signSource = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort  ();
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                if (v != null && "".CompareTo(v) != 0
                    && "sign".CompareTo(k) != 0)
                {
                    signSource.Append(k + "=" + v + "&");
                    if ("key".CompareTo(k) != 0)
                    {
                        query.Append(k + "=" + v + "&");
                    }
                }
            }
            // Drops the trailing "&" before hashing; when no pair is kept the source is empty and
            // Substring(0, -1) throws ArgumentOutOfRangeException.
            string tmps = signSource.ToString().Substring(0, signSource.ToString().Length - 1);
            string sign = MD5Util.GetMD5(tmps, "utf-8").ToUpper();
            return query.ToString() + "sign=" + sign;
        }


        /// <summary>
        /// Posts postData as UTF-8 and returns the body decoded as UTF-8. The certificate callback
        /// and connection limit it sets belong to ServicePointManager and apply to the whole
        /// process. Requests time out after 20 seconds, with keep-alive off. Any failure is logged
        /// and rethrown to the caller.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;
                request.Timeout = 20000;
                ServicePointManager.DefaultConnectionLimit = 200;
                byte[] postBytes = Encoding.UTF8.GetBytes(postData);
                // The body has to be written before GetResponse is called; here postData is empty,
                // so zero bytes are written.
                using (Stream reqstream = request.GetRequestStream())
                {
                    reqstream.Write(postBytes, 0, postBytes.Length);
                    reqstream.Close();
                }

                Km_Log.WriteLog("TLS4.DoPost即将读取请求返回数据！");
                string result = "";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                request.Abort();
                return result;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("TLS4.DoPost:" + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Accepts a server certificate only when SslPolicyErrors is None, so a name mismatch or an
        /// untrusted chain fails the request.
        /// </summary>
        private bool ValidateServerCertificate(
        object sender,
        System.Security.Cryptography.X509Certificates.X509Certificate certificate,
        System.Security.Cryptography.X509Certificates.X509Chain chain,
        System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Writes the receipt text into path, replacing any earlier file (FileMode.Create), encoded
        /// with Encoding.Default, the system ANSI code page. The id lines are skipped only for an
        /// exact empty string; a null id is not equal to "", so its label line is still printed
        /// with nothing after it.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string trxid, string reqsn, string chnltrxid)
        {
            StringBuilder msgstr = new StringBuilder();
            msgstr.Append("           POS签购单           \r\n");
            msgstr.Append("-------------------------------\r\n");
            msgstr.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            msgstr.Append("日期时间: " + datetime + "\r\n");
            msgstr.Append("金额: RMB " + money + "\r\n");
            msgstr.Append("交易类型: " + trade_type + "\r\n");
            if (trxid != "")
            {
                msgstr.Append("收银宝交易流水号：" + trxid + "\r\n");
            }
            if (reqsn != "")
            {
                msgstr.Append("商户交易单号：" + reqsn + "\r\n");
            }
            if (chnltrxid != "")
            {
                msgstr.Append("渠道平台交易单号：" + chnltrxid + "\r\n");
            }
            msgstr.Append("-------------------------------\r\n");
            msgstr.Append("            仅供参考             \r\n");
            byte[] data = System.Text.Encoding.Default.GetBytes(msgstr.ToString());
            FileStream fs = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }

        /// <summary>
        /// Shows the cashier ErrMsg and asks whether the transaction went through. On yes it writes
        /// a receipt with out_trade_no as the gateway id and no merchant or channel ids, sets msg,
        /// PrintFile and CardNo (the confirmation prefix plus the order number the cashier entered)
        /// and returns 1; otherwise it sets msg and returns -1. It reports into the _auo_param
        /// field.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            FrmEndOrderByCasher frmendorder = new FrmEndOrderByCasher(ErrMsg);
            frmendorder.ShowDialog();
            if (frmendorder.Union_Result == true)//如果人工确认为交易成功
            {
                ///打印小票
                string path = Km_Log.AppDir + "\\ kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // order_no is the six-digit flow number the callers pass in, not a gateway id, so
                // it fills the receipt's flow-number line.
                WritePrintFile(path, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "", "");
                if (System.IO.File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                _auo_param.CardNo = "人工确认" + frmendorder.Union_OrderNo;

                return 1;

            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }



        #region 通联网上收银--------------------
        /// <summary>
        /// 扫码支付返回对象
        /// </summary> 
        public class TLS4PayReslutInfo
        {
            /// <summary>
            /// 返回码
            /// </summary>
            public String retcode { get; set; }
            /// <summary>
            /// 状态码结果描述
            /// </summary>
            public String retmsg { get; set; }
            /// <summary>
            /// 商户号
            /// </summary>
            public String cusid { get; set; }
            /// <summary>
            /// 应用id
            /// </summary>
            public String appid { get; set; }
            /// <summary>
            /// 收银宝平台的交易单号
            /// </summary>
            public String trxid { get; set; }
            /// <summary>
            /// 渠道平台交易单号
            /// </summary>
           public  String chnltrxid { get; set; }
            /// <summary>
            /// 商户提交的交易单号
            /// </summary>
            public String reqsn { get; set; }
            /// <summary>
            /// 交易状态
            /// </summary>
            public String trxstatus { get; set; }
            /// <summary>
            /// 支付账号
            /// </summary>
            public String acct { get; set; }
            /// <summary>
            /// 交易类型
            /// </summary>
            public String trxcode { get; set; }
            /// <summary>
            /// 交易成功时间
            /// </summary>
            public String fintime { get; set; }
            /// <summary>
            /// 错误原因
            /// </summary>
            public String errmsg { get; set; }
            /// <summary>
            /// 随机字符串
            /// </summary>
            public String randomstr { get; set; }
            /// <summary>
            /// 初始金额
            /// </summary>
            public String initamt { get; set; }
            /// <summary>
            /// 实扣金额
            /// </summary>
            public String trxamt { get; set; }
            /// <summary>
            /// 手续费
            /// </summary>
            public String fee { get; set; }
            /// <summary>
            /// 银行标示 
            /// </summary>
            public String cmid { get; set; }
            /// <summary>
            /// 渠道标示
            /// </summary>
            public String chnlid { get; set; }
            /// <summary>
            /// 平台优惠
            /// </summary>
            public String chnlextendparams { get; set; }
            /// <summary>
            /// 渠道字段
            /// </summary>
            public String chnldata { get; set; }

            /// <summary>
            /// 签名
            /// </summary>
            public String sign { get; set; }
          
        }

       

        /// <summary>
        /// 撤销返回对象 
        /// </summary> 
        public class TLS4RecallReslutInfo
        {
            /// <summary>
            /// 返回码
            /// </summary>
            public String retcode { get; set; }
            /// <summary>
            /// 状态码结果描述
            /// </summary>
            public String retmsg { get; set; }
            /// <summary>
            /// 商户号
            /// </summary>
            public String cusid { get; set; }
            /// <summary>
            /// 应用id
            /// </summary>
            public String appid { get; set; }
            /// <summary>
            /// 收银宝平台的交易单号
            /// </summary>
            public String trxid { get; set; }
            /// <summary>
            /// 商户提交的交易单号
            /// </summary>
            public String reqsn { get; set; }
            /// <summary>
            /// 交易状态
            /// </summary>
            public String trxstatus { get; set; }
            /// <summary>
            /// 交易类型
            /// </summary>
            public String trxcode { get; set; }
            /// <summary>
            /// 交易成功时间
            /// </summary>
            public String fintime { get; set; }
            /// <summary>
            /// 错误原因
            /// </summary>
            public String errmsg { get; set; }
            /// <summary>
            /// 随机字符串
            /// </summary>
            public String randomstr { get; set; }

            /// <summary>
            /// 签名
            /// </summary>
            public String sign { get; set; }
           
        }

        #endregion

    }
}

/*
 * Runs scan-code sale, cancel and refund transactions against a payment gateway set in the
 * UNIONPAY section of kmjxc.ini, then writes a text receipt for the caller to print. Each public
 * operation reads the base URL and merchant credentials from the ini file and asks the cashier for
 * a code through a dialog. It then builds a sorted, MD5-signed query string with GetRequesPram,
 * posts it, and parses the JSON reply into one of the nested result classes. The shared _auo_param
 * field carries the caller's values in and the message, print-file path and card number back out,
 * and CheckOrder depends on the running operation having set it. A sale left pending is polled
 * through SearchPayState, and unresolved outcomes fall back to a cashier confirmation dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;
namespace talmenex.Km_UnionPayAll

{
    public class Km_UnionPaytl4 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameters of the operation in progress. Each public operation assigns this first, and
        /// CheckOrder reads it afterwards, so CheckOrder only makes sense inside one of those
        /// calls.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Rebuilt from the ini base URL on every request, so it never accumulates paths across
        /// calls. It then has the endpoint path and the signed query string appended, and ends up
        /// holding the full URL of the last request.
        /// </summary>
        string postUrl;
        public string IniFileStr = Environment.CurrentDirectory +"\\kmjxc.ini";
        /// <summary>
        /// Reads the same file whose path IniFileStr holds. Both paths are fixed against the
        /// process's current directory when the object is constructed, not when a request runs.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory +"\\kmjxc.ini");
        /// <summary>
        /// Refreshed from the ini file by every request-building method. HideKey reads it to mask
        /// the key in log lines, and it stays null until the first request.
        /// </summary>
        string privatekey;

        /// <summary>
        /// Fills the inherited str_name and str_ini arrays as parallel lists. Entry n of str_name
        /// is the prompt label for ini key n of str_ini, which Km_UnionPayMsgInfo uses when it asks
        /// the cashier for missing settings.
        /// </summary>
        public Km_UnionPaytl4()
        {
            str_name = new string[] { "商户号", "appid", "密钥"};
            str_ini = new string[] { "cusid", "appid", "privatekey" };

        }

        #region 通联支付宝微信扫码支付
        /// <summary>
        /// 微信扫码支付
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Holds each SearchPayState result during the polling loop below.
            int iret;
            string code = "";
            _auo_param = auo_param;


            String path = IniFileStr;
            // This check runs before the try block, so a MobilePay value that is not an integer
            // makes int.Parse throw to the caller instead of returning -1. Values 0 and 1 are
            // rejected.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请联系商务开通微信支付宝权限！";
                return -1;
            }

            if (!System.IO.File.Exists(path))
            {
                _auo_param.msg = "文件不存在：" + path;
                return -1;
            }
            // The endpoint path is appended to the configured base URL. The literal passed here is
            // only the fallback used when the url key is absent.
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl = postUrl + "/apiweb/unitorder/scanqrpay";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            // The merchant serial is a 14-digit timestamp plus the last six characters of the
            // zero-padded flow number. FlowNo "42" pads to "00000042" (length 8), so
            // Substring(2,6) gives "000042". FlowNo "1234567" keeps "234567".
            string reqsn = System.DateTime.Now.ToString("yyyyMMddHHmmss")+("000000"+_auo_param.FlowNo).Substring(("000000"+_auo_param.FlowNo).Length-6,6);

            // When the merchant id or appid is blank, the settings dialog lets the cashier fill
            // them in. A non-empty ReTurn aborts with that text as the message, while an empty
            // ReTurn lets the sale go on.
            if ((cusid == "") || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo fm = new Km_UnionPayMsgInfo(_auo_param, path, str_name, str_ini);
                fm.ShowDialog();

                if (fm.ReTurn != "")
                {
                    _auo_param.msg = fm.ReTurn;
                    return -1;
                }
            }

            // The "W" dialog collects the customer's payment code, which is sent as authcode. An
            // empty result counts as the cashier cancelling.
            Km_UnionPaywayInfo fm_pay = new Km_UnionPaywayInfo("W");
            fm_pay.ShowDialog();
            code = fm_pay.Returns;
            if (code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);
            // The amount is sent multiplied by 100, so a SaleMoney of 12 is sent as "1200".
            parameters.Add("trxamt",(_auo_param.SaleMoney*100).ToString());
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            parameters.Add("reqsn", reqsn);
            parameters.Add("authcode", code.Trim());
            // The key is added as an ordinary parameter, so it is both hashed into the signature
            // and left in the query string. That is why every log line here goes through HideKey.
            parameters.Add("key", this.privatekey);
            string prams = GetRequesPram(parameters);
            Km_Log.WriteLog("获取参数 ==> " + HideKey(prams));
            postUrl = postUrl + "?" + prams;
            Km_Log.WriteLog("消费 传入参数 ："+HideKey(postUrl));

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                // All parameters travel in the URL, so the POST body is empty.
                string rqString = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json", "");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + rqString);
                 //如果返回成功解析 
                 var json = new JavaScriptSerializer();
                 // JavaScriptSerializer fills properties whose names match the JSON fields. If the
                 // reply lacks retcode or trxstatus, that property stays null and the Trim below
                 // throws into the catch, which returns -1.
                 TL4PayReslutInfo areslut = json.Deserialize<TL4PayReslutInfo>(rqString);

                     
                 // A SUCCESS retcode only means the gateway accepted the request. Whether the
                 // payment went through is decided by trxstatus.
                 if (areslut.retcode.Trim() == "SUCCESS")
                 {

                                    // 0000 is the only status treated as a finished sale: the
                                    // receipt is written and 1 is returned.
                                    if (areslut.trxstatus.Trim() == "0000")
                                    {
                                        _auo_param.msg = " 消费成功！";
                                        string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                                        // Same six-character tail of the padded flow number that
                                        // reqsn uses, printed as the receipt's serial.
                                        string AFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                                        Km_Log.WriteLog("收银宝平台的交易流水号:" + areslut.trxid);
 
                                        WritePrintFile(PrintFile, AFlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", areslut.trxid, areslut.reqsn, areslut.chnltrxid);
                                        // PrintFile is only handed back when the write actually
                                        // produced the file.
                                        if (System.IO.File.Exists(PrintFile))
                                        {
                                            _auo_param.PrintFile = PrintFile;
                                        }
                                        Km_Log.WriteLog("消费成功!");

                                        return 1;
                                    }
                                    else if (areslut.trxstatus.Trim() == "2000" || areslut.trxstatus.Trim() == "2008")
                                    {
                                        //调用本地查询方法, 进行重试操作
                                        for (int i = 1; i < 21; i++)
                                        {
                                            // For statuses 2000 and 2008 the loop waits 3 seconds
                                            // before each of up to 20 queries by trxid, about a
                                            // minute in all. SearchPayState returns 1 for success,
                                            // -1 which becomes -11, 3 which goes to manual
                                            // confirmation, or 0 which starts the next round.
                                            System.Threading.Thread.Sleep(3000);
                                            iret = SearchPayState(i.ToString(), _auo_param, areslut.trxid);
                                            if (iret == 1)
                                            { return 1; }
                                            else if (iret == -1)
                                            {
                                                // -11 tells the caller the sale request was sent but
                                                // a follow-up status query failed, as distinct from
                                                // the plain -1 failures.
                                                return -11;
                                            }
                                            else if (iret == 3)
                                            {
                                                // The loading indicator is closed before the modal
                                                // confirmation dialog opens.
                                                Km_PayLoading.EndLoading();
                                                Km_Log.WriteLog("UnionPay_sale 消费返回失败！即将走人工确认");
                                                string strmsg = "银联交易结果失败，请人工确认交易结果!\n银联交易凭证号：" + areslut.trxid;
                                                string AFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                                                return CheckOrder(AFlowNo, "消费/SALE", areslut.trxid, strmsg);
                                            }
                                        }

                                        // Reached only after all 20 queries returned 0. The
                                        // cashier then decides the result through CheckOrder,
                                        // using the gateway trxid as the reference.
                                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认");
                                        string amsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + areslut.trxid;
                                        string BFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                                        return CheckOrder(BFlowNo, "消费/SALE",  areslut.trxid, amsg);
                                        
                                    }
                                    else 
                                    {
                                        // Any other status is final. errmsg is trimmed as well, so
                                        // a reply without errmsg throws into the catch instead of
                                        // returning here.
                                        _auo_param.msg = "消费失败：交易状态:" + areslut.trxstatus.Trim() + "描述:" + areslut.errmsg.Trim();
                                        Km_Log.WriteLog("消费失败：交易状态:" + areslut.trxstatus.Trim() + "描述:" + areslut.errmsg.Trim());
                                        return -1;
                                    }
                      
                }
                else
                {
                        _auo_param.msg = "消费失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim();
                        Km_Log.WriteLog("消费失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim());
                        return -1;
                }
               
            }
            catch (Exception ex)
            {

                // The catch covers network errors, unparsable JSON and null reply fields, and
                // reports each of them as -1 with the exception text.
                string strmsg1 = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strmsg1);
                _auo_param.msg = "提示:" + strmsg1;
                return -1;

            }
        }

        /// <summary>
        /// 微信支付撤销
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string code = "";
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请联系商务开通微信支付宝权限！";
                return -1;
            }

            String path = IniFileStr;

            if (!System.IO.File.Exists(path))
            {
                _auo_param.msg = "文件不存在：" + path;
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            // The cancel endpoint uses the same configuration, signing and reply handling as the
            // sale.
            postUrl = postUrl + "/apiweb/unitorder/cancel";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string reqsn = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            if ((cusid == "") || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo fm = new Km_UnionPayMsgInfo(_auo_param, path, str_name, str_ini);
                fm.ShowDialog();

                if (fm.ReTurn != "")
                {
                    _auo_param.msg = fm.ReTurn;
                    return -1;
                }
            }
            // The "P" dialog collects the gateway transaction number of the earlier payment, which
            // is sent as oldtrxid instead of an authcode.
            Km_UnionPaywayInfo fm_pay = new Km_UnionPaywayInfo("P");
            fm_pay.ShowDialog();
            code = fm_pay.Returns;
            if (code == "")
            {
                _auo_param.msg = "取消微信支付宝撤销操作!";
                return -1;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);
            parameters.Add("trxamt", (_auo_param.SaleMoney * 100).ToString());
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            parameters.Add("reqsn", reqsn);
            parameters.Add("oldtrxid", code.Trim());
            parameters.Add("key", this.privatekey);
            string prams = GetRequesPram(parameters);
            Km_Log.WriteLog("获取参数 ==> " + HideKey(prams));
            postUrl = postUrl + "?" + prams;
            Km_Log.WriteLog("撤销 传入参数 ：" + HideKey(postUrl));

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                string rqString = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json", "");
                Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + rqString);
                //如果返回成功解析 
                var json = new JavaScriptSerializer();
                // The cancel reply is parsed into the smaller class, which has no chnltrxid, so
                // the receipt gets an empty channel number and that line is left out.
                TL4RecallReslutInfo areslut = json.Deserialize<TL4RecallReslutInfo>(rqString);

                if (areslut.retcode.Trim() == "SUCCESS")
                {

                    // Unlike a sale, any status other than 0000 is a plain failure here, with no
                    // polling and no manual confirmation.
                    if (areslut.trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 撤销成功！";
                        string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string AFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                        WritePrintFile(PrintFile, AFlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", areslut.trxid, areslut.reqsn,"");
                        if (System.IO.File.Exists(PrintFile))
                        {
                            _auo_param.PrintFile = PrintFile;
                        }
                        Km_Log.WriteLog("撤销成功!");
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "撤销失败：交易状态:" + areslut.trxstatus.Trim() + "描述:" + areslut.errmsg.Trim();
                        Km_Log.WriteLog("撤销失败：交易状态:" + areslut.trxstatus.Trim() + "描述:" + areslut.errmsg.Trim());
                        return -1;
                    }

                }
                else
                {
                    _auo_param.msg = "撤销失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim();
                    Km_Log.WriteLog("撤销失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim());
                    return -1;
                }

            }
            catch (Exception ex)
            {

                string strmsg1 = "UnionPay_ReCall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strmsg1);
                _auo_param.msg = "提示:" + strmsg1;
                return -1;

            }
        }

        /// <summary>
        /// 微信支付退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string code = "";
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请联系商务开通微信支付宝权限！";
                return -1;
            }


            String path = IniFileStr;

            if (!System.IO.File.Exists(path))
            {
                _auo_param.msg = "文件不存在：" + path;
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            // The refund endpoint takes the same parameters as the cancel call.
            postUrl = postUrl + "/apiweb/unitorder/refund";
            Km_Log.WriteLog("地址 ==> " + postUrl);
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            string reqsn = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            if ((cusid == "") || postUrl == "" || appid == "")
            {
                Km_UnionPayMsgInfo fm = new Km_UnionPayMsgInfo(_auo_param, path, str_name, str_ini);
                fm.ShowDialog();

                if (fm.ReTurn != "")
                {
                    _auo_param.msg = fm.ReTurn;
                    return -1;
                }
            }
            // As with a cancel, the cashier enters the original transaction number, sent as
            // oldtrxid.
            Km_UnionPaywayInfo fm_pay = new Km_UnionPaywayInfo("P");
            fm_pay.ShowDialog();
            code = fm_pay.Returns;
            if (code == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("cusid", cusid);
            parameters.Add("appid", appid);
            parameters.Add("trxamt", (_auo_param.SaleMoney * 100).ToString());
            parameters.Add("version", "11");
            parameters.Add("randomstr", "0123456789");
            parameters.Add("reqsn", reqsn);
            parameters.Add("oldtrxid", code.Trim());
            parameters.Add("key", this.privatekey);
            string prams = GetRequesPram(parameters);
            Km_Log.WriteLog("获取参数 ==> " + HideKey(prams));
            postUrl = postUrl + "?" + prams;
            Km_Log.WriteLog("退货 传入参数 ：" + HideKey(postUrl));

            try
            {
                RequestHelper requestHelper = new RequestHelper();
                string rqString = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json", "");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + rqString);
                //如果返回成功解析 
                var json = new JavaScriptSerializer();
                TL4RecallReslutInfo areslut = json.Deserialize<TL4RecallReslutInfo>(rqString);


                if (areslut.retcode.Trim() == "SUCCESS")
                {

                    if (areslut.trxstatus.Trim() == "0000")
                    {
                        _auo_param.msg = " 退货成功！";
                        string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string AFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                        WritePrintFile(PrintFile, AFlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", areslut.trxid,areslut.reqsn,"");
                        if (System.IO.File.Exists(PrintFile))
                        {
                            _auo_param.PrintFile = PrintFile;
                        }
                        Km_Log.WriteLog("退货成功!");
                        return 1;
                    }
                    else
                    {
                                    // After a SUCCESS retcode, any non-0000 refund status goes to
                                    // cashier confirmation rather than failing. The reference
                                    // passed on is the original transaction number the cashier
                                    // typed, not a trxid from this reply.
                                    Km_Log.WriteLog("Return_ScanCode 退货返回状态异常！即将走人工确认");
                                    string amsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + code;
                                    string BFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                                    return CheckOrder(BFlowNo, "退货 / REFUND", code, amsg);
                    }

                }
                else
                {
                    _auo_param.msg = "退货失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim();
                    Km_Log.WriteLog("退货失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim());
                    return -1;
                }

            }
            catch (Exception ex)
            {

                string strmsg1 = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(strmsg1);
                _auo_param.msg = "提示:" + strmsg1;
                return -1;

            }


        }
         
         /// <summary>
         /// 查询微信支付状态
         /// </summary>
         /// <param name="i">运行次数</param>
         /// <param name="_auo_param">SaleMoney 消费金额  FlowNo 操作流水号</param>
         /// <returns></returns>
         public int SearchPayState(string i, Km_UnionPayParm _auo_param,string trxid)
         {
             // Queries one transaction by gateway trxid and maps the reply to a code. It returns 1
             // on success after writing the receipt, 0 for a pending or unrecognised status, and 3
             // when the status starts with "3". It returns -1 when the ini file is missing,
             // retcode is not SUCCESS, or anything throws. The i argument only labels log lines.
             String path = IniFileStr;

             if (!System.IO.File.Exists(path))
             {
                 _auo_param.msg = "文件不存在：" + path;
                 return -1;
             }

             postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
             postUrl = postUrl + "/apiweb/unitorder/query";
             Km_Log.WriteLog("第" + i + "次查询地址 ==> " + postUrl);

             string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
             string appid = Ini.ReadString("UNIONPAY", "appid", "");
             privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

             // The query carries no amount or reqsn; it identifies the sale by trxid alone and is
             // signed the same way.
             Dictionary<string, object> parameters = new Dictionary<string, object> ();
             parameters.Add("cusid", cusid); 
             parameters.Add("appid", appid);
             parameters.Add("version", "11"); 
             parameters.Add("randomstr", "0123456789"); 
             parameters.Add("trxid",trxid);
             parameters.Add("key", this.privatekey);
             string prams = GetRequesPram(parameters);
             Km_Log.WriteLog("获取参数 ==> " + HideKey(prams));
             postUrl = postUrl + "?" + prams;
             Km_Log.WriteLog("第" + i + "次查询 传入参数 ：" + HideKey(postUrl));
             try
             {
                 string rqString = "";
                 RequestHelper requestHelper = new RequestHelper();
                 rqString = requestHelper.SendDataByPost(postUrl, "", "application/json", "application/json", "");
                 Km_Log.WriteLog("第" + i + "次查询银行返回=====>：" + rqString);
                 //如果返回成功解析

                 var json = new JavaScriptSerializer();
                 // Reuses the sale reply class, so the receipt written on success has the same
                 // fields as a direct sale.
                 TL4PayReslutInfo areslut = json.Deserialize<TL4PayReslutInfo>(rqString);


                 if (areslut.retcode.Trim() == "SUCCESS")
                 {

                     if (areslut.trxstatus.Trim() == "0000")
                     {
                         _auo_param.msg = "第" + i + "次查询消费 成功！";
                         string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                         string AFlowNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
      
                         Km_Log.WriteLog("收银宝平台的交易流水号:" + areslut.trxid);

                         WritePrintFile(PrintFile, AFlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", areslut.trxid, areslut.reqsn, areslut.chnltrxid);
                         if (System.IO.File.Exists(PrintFile))
                         {
                             _auo_param.PrintFile = PrintFile;
                         }
                         Km_Log.WriteLog("第" + i + "次查询消费成功!");

                         return 1;
                     }
                     else if (areslut.trxstatus.Trim() == "2000"|| areslut.trxstatus.Trim() == "2008")
                     {
                              // A pending status returns 0 without changing msg, so the sale loop
                              // simply tries again.
                              return 0;
                     }
                    else if (areslut.trxstatus.Trim().Substring(0,1) == "3")
                     {
                         return 3;
                     }

                     else
                     {
                         // Unrecognised statuses also return 0, which keeps the sale loop polling.
                         // msg is updated to show the latest status.
                         _auo_param.msg = "第" + i + "次查询失败！返回交易状态不成功：" + areslut.trxstatus.Trim();
                         Km_Log.WriteLog("第" + i + "次查询消费失败：交易状态不成功！" + areslut.trxstatus.Trim());
                         return 0;
                     }

                 }
                 else
                 {
                     _auo_param.msg = "第" + i + "次查询消费失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim();
                    Km_Log.WriteLog("第" + i + "次查询消费失败！响应码：" + areslut.retcode.Trim() + " 描述:" + areslut.retmsg.Trim());
                     return -1;
                 }
             }
             catch (Exception ex)
             {

                 string strmsg1 = "SearchPayState 第" + i + "次查询返回数据：异常:" + ex.Message.ToString();
                 Km_Log.WriteLog(strmsg1);
                 _auo_param.msg = "提示:" + strmsg1;
                 return -1;

             }
         }


        /// <summary>
        /// Builds the signed query string. Keys are sorted, pairs with null or empty values and any
        /// key named sign are skipped, and the rest are joined as key=value&amp;. Example: appid=a,
        /// cusid=c, key=k gives "appid=a&amp;cusid=c&amp;key=k&amp;". That is hashed without the
        /// trailing &amp;, and "appid=a&amp;cusid=c&amp;key=k&amp;sign=" plus the uppercased MD5 is
        /// returned.
        /// </summary>
        private string GetRequesPram(IDictionary parameter)
        {
            StringBuilder sb = new StringBuilder();
            //排序
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            foreach (string key in akeys)
            {
                // The cast needs every value to be a string; any other type throws
                // InvalidCastException. Every caller here adds strings.
                string value = (string)parameter[key];
                if (value != null && "".CompareTo(value) != 0 && "sign".CompareTo(key) != 0)
                {
                    sb.Append(key + "=" + value + "&");
                }
            }
            // Substring drops the trailing &. Each caller adds a non-empty version, so the builder
            // is never empty and the length passed is never negative.
            String sign = MD5Util.GetMD5(sb.ToString().Substring(0, sb.ToString().Length - 1), "utf-8").ToUpper();
            return sb.ToString() + "sign=" + sign;
        }

        /// <summary>
        /// Replaces every occurrence of the current private key with asterisks before text is
        /// logged.
        /// </summary>
        private string HideKey(string text)
        {
            // Returns early when the key is null or empty, because string.Replace throws for an
            // empty old value. A null text comes back as null.
            if (text == null || string.IsNullOrEmpty(this.privatekey))
            {
                return text;
            }
            return text.Replace(this.privatekey, "******");
        }

        //人工确认是否成功
        private int CheckOrder(string order_no, string trade_type, string out_trade_no,string ErrMsg)
        {
            // Shows ErrMsg in a modal dialog, and the cashier's answer in Union_Result decides the
            // outcome. On a yes, the receipt is written with empty reqsn and channel values, so
            // those lines are left out. CardNo then gets the fixed marker text followed by the
            // order number the cashier entered.
            FrmEndOrderByCasher fm = new FrmEndOrderByCasher(ErrMsg);
            fm.ShowDialog();
            if (fm.Union_Result == true)
            {
                string PrintFile = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                WritePrintFile(PrintFile, order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "","");
                if (System.IO.File.Exists(PrintFile))
                {
                    _auo_param.PrintFile = PrintFile;
                }
                _auo_param.CardNo = "人工确认" + fm.Union_OrderNo;
                return 1;
            }
            else
            {
                // A no from the cashier returns -1 with a manual-failure message and writes no
                // receipt.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }

        /// <summary>
        /// 写打印文件
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string trxid, string reqsn, string chnltrxid)
        {
            // Builds the receipt text with CRLF line endings. The three id lines are added only
            // when their argument is not the empty string.
            StringBuilder s = new StringBuilder();
            s.Append("           POS签购单           \r\n");
            s.Append("-------------------------------\r\n");
            s.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            s.Append("日期时间: " + datetime + "\r\n");
            s.Append("金额: RMB " + money + "\r\n");
            s.Append("交易类型: " + trade_type + "\r\n");

            if (trxid != "")
            {
                s.Append("收银宝交易流水号：" + trxid + "\r\n");
            }
            if (reqsn != "")
            {
                s.Append("商户交易单号：" + reqsn + "\r\n");
            }
            if (chnltrxid !="")
            {
                s.Append("渠道平台交易单号：" + chnltrxid + "\r\n");
            }
            s.Append("-------------------------------\r\n");
            s.Append("            仅供参考             \r\n");
            // Encoding.Default is the system ANSI code page on .NET Framework, so the Chinese
            // labels are stored in that code page, and whatever prints the file must read it the
            // same way.
            byte[] data = Encoding.Default.GetBytes(s.ToString());
            // FileMode.Create truncates an existing file, so each transaction replaces the
            // previous receipt at that path.
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }


        #region 微信支付回复

        /// <summary>
        /// 微信付款
        /// </summary>
        public class TL4PayReslutInfo
        {
            //返回参数
            public string retcode { get; set; }
            /// <summary>
            /// Property names must match the reply's JSON field names exactly, because
            /// JavaScriptSerializer binds by name; a renamed property would stay null.
            /// </summary>
            public string retmsg { get; set; }
            public string cusid { get; set; }
            public string appid { get; set; }
            /// <summary>
            /// trxid is the gateway's transaction number. It is used for polling and printed on
            /// receipts together with reqsn and chnltrxid.
            /// </summary>
            public string trxid { get; set; }
            public string chnltrxid { get; set; }
            public string reqsn { get; set; }
            /// <summary>
            /// trxstatus decides the outcome of the payment once retcode shows that the request was
            /// accepted.
            /// </summary>
            public string trxstatus { get; set; }
            public string acct { get; set; }
            public string trxcode { get; set; }
            public string fintime { get; set; }
            public string errmsg { get; set; }
            public string randomstr { get; set; }
            public string initamt { get; set; }
            public string trxamt { get; set; }
            public string fee { get; set; }
            public string cmid { get; set; }
            public string chnlid { get; set; }
            public string chnlextendparams { get; set; }
            public string chnldata { get; set; }
            public string sign { get; set; }

        }

        /// <summary>
        /// 微信撤销回复
        /// </summary>
        public class TL4RecallReslutInfo
        {
            //返回参数
            public string retcode { get; set; }
            /// <summary>
            /// Shared by the cancel and refund replies. It has no chnltrxid, so those receipts pass
            /// an empty channel number.
            /// </summary>
            public string retmsg { get; set; }
            public string cusid { get; set; }
            public string appid { get; set; }
            public string trxid { get; set; }
            public string reqsn { get; set; }
            public string trxstatus { get; set; }
            public string trxcode { get; set; }
            public string fintime { get; set; }
            public string errmsg { get; set; }
            public string randomstr { get; set; }
            public string sign { get; set; }

        }
        #endregion


        #endregion
    }

    
   
}

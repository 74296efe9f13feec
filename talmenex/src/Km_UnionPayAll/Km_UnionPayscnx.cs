/*
 * Runs scanned-code sale and refund payments for a point-of-sale program through a bank
 * open-platform SDK, with its settings kept in the UNIONPAY section of kmjxc.ini. UnionPay_Sale
 * and UnionPay_Return each check the licence level and the settings, take a code from a modal
 * dialog, and send one signed request through NewEncrypt. When that request is accepted, they poll
 * the order once a second, up to twenty times, through SearchPayState or SearchRefundState. A poll
 * returning 1 or -1 ends the transaction and 0 keeps it going; running out of polls, or meeting an
 * unknown order state, hands the decision to the cashier through CheckOrder. The settings and the
 * current parameter object sit in instance fields that each call overwrites, and results go back
 * to the caller through that object's msg, PrintFile and CardNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using System.IO;
using Newtonsoft.Json;
using System.Windows.Forms;
using com.scrcu.opensdk;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 四川农信开放平台银联聚合支付5
    /// </summary>
    public class Km_UnionPayscnx : Km_UnionPayClass
    {
        /// <summary>
        /// Set by each entry point and by both pollers. checksetting passes it to the settings
        /// dialog, while the pollers and CheckOrder write msg, PrintFile and CardNo on it, so the
        /// caller reads results from the same object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;

        /// <summary>
        /// Gateway settings cached by checksetting. Each one is filled from the ini file only while
        /// it is empty, so after the first successful load, edits to the file are not picked up
        /// unless the settings dialog path reloads them.
        /// </summary>
        string postUrl;
        string openEPubK;
        string appDPriK;
        string openVPubK;
        string appSPriK;
        string mchtNo;//商户号
        string appId = "";//appId
        string appSecret = "";//appSecret
        /// <summary>
        /// Reread from the ini key test on every checksetting call. The value "1" switches every
        /// request builder to fixed sample field values instead of live data.
        /// </summary>
        string is_test = "";
        /// <summary>
        /// Receipt path and zero-padded flow number, written by the pollers on success. The
        /// manual-confirmation branches use local variables instead.
        /// </summary>
        string path;
        string flowno;
       

        /// <summary>
        /// Both this path, which is handed to the settings dialog, and the Ini reader below depend
        /// on the process working directory at construction time, not on the executable's folder.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Declared static with new, so it hides the base member of the same name:
        /// Km_UnionPayClass.UnionType still reads the base value, and only
        /// Km_UnionPayscnx.UnionType reads this string.
        /// </summary>
        public static new string UnionType = "SCNX:四川农信开放银行聚合支付5*Km_UnionPayscnx";

        public Km_UnionPayscnx()
        {
            // Fills the inherited parallel arrays: entry n of str_name is the on-screen label for
            // the ini key at entry n of str_ini. There are eight pairs, in the same order
            // checksetting uses for its dialog.
            str_name = new string[] { "请求地址", "appid", "appSecret", "行方加密公钥", "合作方加密私钥","行方加签公钥","合作方加签私钥","商户号"};
            str_ini = new string[] { "url", "appid", "appSecret", "openEPubK", "appDPriK", "openVPubK", "appSPriK", "mchtNo"};
        }
        /// <summary>
        /// Returns 1 when the sale succeeds, either by gateway confirmation or by the cashier.
        /// Returns -1 on licence, settings, cancel, rejection or exception, with the reason in
        /// auo_param.msg.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int vi_return = -1;
            string AuthNo = "";
            _auo_param = auo_param;

            // MobilePay holds the licence level as text. Below 5 the sale is refused before any
            // settings or network work; a non-numeric value makes int.Parse throw here, outside
            // the try block, straight to the caller.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            //检查配置文件
            string errmsg;
            // May open the settings dialog; on failure errmsg holds the dialog's return text.
            if (!checksetting(out errmsg))
            { _auo_param.msg = errmsg; return -1; }
            //检查配置文件结束

            //调用扫码或对账界面
            Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("W");
            frm.ShowDialog();
            // The dialog's Returns text becomes the authorization code sent as token, and an empty
            // string is treated as a cancel.
            AuthNo = frm.Returns;

            if (AuthNo == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }

            //开始交易
            string orderNo = "";
            // Fourteen-digit local time stamp, 24-hour clock. It is kept so the same value can be
            // sent now and passed to the poller as origReqTime, which the status query sends
            // alongside the original serial.
            String reqTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // The same order number is sent as reqSsn, later passed to the poller as origReqSsn,
            // and printed on the receipt as the platform order number.
            orderNo = NewPayOrderNo(0); //自定义单号
           
            //商户交易单号不能超过32位

            #region 主扫 dowithPayV3  http://ip:port/mvc/qrcodepay/OPC321560202000100000000

            java.util.HashMap hashMap = new java.util.HashMap();

            // Any is_test value other than "1", including empty, sends live data.
            if (is_test != "1")
            {
                hashMap.put("reqSsn", orderNo);         //商户请求流水(必选)
                hashMap.put("reqTime", reqTime);        //商户请求时间(必选)
                hashMap.put("mchtNo", mchtNo);          //商户号(必选)
                hashMap.put("token", AuthNo);           //授权码(必选)
                hashMap.put("mchtTermId", "00000000");   //商户终端号(必选)
                hashMap.put("notifyUrl", "http://testpay.test.cn/mvc/test.do");//异步通知地址
                hashMap.put("validTime", "600");        //订单有效时间
                hashMap.put("orderAmt", _auo_param.SaleMoney.ToString());
                hashMap.put("orderDesc", "sale");
            }
            else
            {
                hashMap.put("reqSsn", "c7c123456mhgca8zxc9458737912gb60");          //商户请求流水(必选)
                hashMap.put("reqTime", "20200712103647");       //商户请求时间(必选)
                hashMap.put("mchtNo", "129765100270890");       //商户号(必选)
                hashMap.put("token", "134517664659024817");          //授权码(必选)
                hashMap.put("mchtTermId", "00000000");          //商户终端号(必选)
                hashMap.put("notifyUrl", "http://testpay.test.cn/mvc/test.do");//异步通知地址
                hashMap.put("validTime", "600");        //订单有效时间
                hashMap.put("orderAmt", "0.01");
                hashMap.put("orderDesc", "测试");
            }

            // The map's text form is used only for the log; the map itself is what NewEncrypt
            // sends.
            string strbody = hashMap.ToString();
            Km_Log.WriteLog("消费 传入body参数 ："+ strbody, "", null);
            try
            {
                string ordersta = "";
                string statusMsg = "";
                string raw_result = "";
                // Synchronous SDK call; raw_result receives the response body converted to JSON
                // text.
                NewEncrypt("/qrcodepay/OPC321560202000100000000", hashMap, ref raw_result);
                // A reply text containing this phrase is passed to the caller verbatim as the
                // message, without parsing.
                if (raw_result.Contains("交易请求失败"))
                {
                    _auo_param.msg = raw_result;
                    return -1;
                }
                Km_Log.WriteLog("消费 响应的body参数 ：" + raw_result, "", null);
                JObject o = JsonConvert.DeserializeObject<JObject>(raw_result);
                // This is a substring search over the whole JSON text. Whenever errorCode appears
                // anywhere, the header error fields are read; otherwise the top-level respCode and
                // respMsg are read. If either key is missing, the indexer yields null and ToString
                // throws into the catch.
                if (raw_result.Contains("errorCode"))
                {
                    ordersta = o["header"]["errorCode"].ToString();
                    statusMsg = o["header"]["errorMsg"].ToString();
                }
                else
                {
                    ordersta = o["respCode"].ToString();
                    statusMsg = o["respMsg"].ToString();
                }
                Km_Log.WriteLog("消费  业务返回码：" + ordersta + ";业务返回信息:" + statusMsg, "", null);
                //成功
                if (ordersta == "0000000000")
                {
                    // The ten-zero code means the request was accepted, not that payment has
                    // completed. The order number and send time become the keys for the status
                    // queries.
                    string TrxNo = orderNo;
                    string submitTime = reqTime;
                    Km_Log.WriteLog("消费 平台订单号：" + TrxNo, "", null);
                    // Up to 20 queries, each after a one-second pause, so polling lasts about 20
                    // seconds plus request time. A result of 1 or -1 from the poller ends the
                    // sale, while 0 (pending, or a query exception) goes round again.
                    for (int i = 1; i < 21; i++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        vi_return = SearchPayState(i.ToString(), _auo_param,TrxNo, submitTime);
                        if (vi_return == 1)
                        {
                            return 1;
                        }
                        else if (vi_return == -1)
                        {
                            return -1;
                        }
                    }
                    string Err = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + TrxNo;
                    // Left-pads FlowNo to six characters by keeping the last six. FlowNo "123"
                    // gives "000000123", length 9, and Substring(3, 6) yields "000123"; "12345678"
                    // keeps "345678", and a null FlowNo gives "000000".
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // Reached only when every poll returned 0. The cashier decides, and CheckOrder
                    // returns 1 or -1.
                    return CheckOrder(flowno, "消费/SALE", Err);
                }
                else
                {
                    _auo_param.msg = "消费失败！响应码：" + ordersta + " 描述:" + statusMsg;
                    Km_Log.WriteLog("消费失败！响应码：" + ordersta + " 描述:" + statusMsg, "", null);
                    return -1;
                }


            }
            catch (Exception ex)
            {
                // Also catches the NullReferenceException from missing reply keys and any SDK
                // failure; both become -1, with the text in msg.
                string msg = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }


            #endregion

        }

        /// <summary>
        /// Refund counterpart of UnionPay_Sale, with the same licence, settings, polling and
        /// manual-confirmation steps. It differs in the dialog mode, the request fields, and in
        /// polling through SearchRefundState.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int vi_return = -1;
            string AuthNo = "";
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            //检查配置文件
            string errmsg;
            if (!checksetting(out errmsg))
            { _auo_param.msg = errmsg; return -1; }
            //检查配置文件结束

            //调用扫码或对账界面
            Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("A");
            frm.ShowDialog();
            // Here the dialog's text is the original sale's request serial, sent as origReqSsn,
            // which is the order number a sale prints on its receipt.
            AuthNo = frm.Returns;

            if (AuthNo == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            //开始交易
            string orderNo = "";
            String reqTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // A fresh order number identifies the refund itself, and it is what SearchRefundState
            // polls on, not the original sale's number.
            orderNo = NewPayOrderNo(0); //自定义单号

            //商户交易单号不能超过32位

            #region 退货 退货接口 http://ip:port/mvc/qrcodepay/OPC321560202000100000200

            java.util.HashMap hashMap = new java.util.HashMap();

            if (is_test != "1")
            {
                hashMap.put("origReqSsn", AuthNo);              //商户请求流水(必选)
                hashMap.put("reqSsn", orderNo);
                hashMap.put("reqTime", reqTime);
                hashMap.put("mchtNo", mchtNo);
                hashMap.put("orderAmt", _auo_param.SaleMoney.ToString());
                hashMap.put("orderDesc", "return");
            }
            else
            {
                hashMap.put("origReqSsn", "c7c12345678pcg8zxc9458737912hb60");//商户请求流水(必选)
                hashMap.put("reqSsn", "c7c19nh5678pca80959458737980331b");
                hashMap.put("reqTime", "20200902103647");
                hashMap.put("mchtNo", "129765100270890");             //商户号(必选)
                hashMap.put("orderAmt", "0.01");
                hashMap.put("orderDesc", "return");
            }

            string strbody = hashMap.ToString();
            Km_Log.WriteLog("退货 传入body参数 ：" + strbody, "", null);
            try
            {
                //调用退货
                string ordersta = "";
                string statusMsg = "";
                string raw_result = "";

                // Unlike the sale path, no phrase check comes before parsing; a reply that is not
                // JSON makes DeserializeObject throw and ends in the catch.
                NewEncrypt("/qrcodepay/OPC321560202000100000200", hashMap, ref raw_result);

                Km_Log.WriteLog("退货 响应的body参数 ：" + raw_result, "", null);
                JObject o = JsonConvert.DeserializeObject<JObject>(raw_result);

                if (raw_result.Contains("errorCode"))
                {
                    ordersta = o["header"]["errorCode"].ToString();
                    statusMsg = o["header"]["errorMsg"].ToString();
                }
                else
                {
                    ordersta = o["respCode"].ToString();
                    statusMsg = o["respMsg"].ToString();
                }

                Km_Log.WriteLog("退货  业务返回码：" + ordersta + ";业务返回信息:" + statusMsg, "", null);
                //成功
                if (ordersta == "0000000000")
                {
                    string TrxNo = orderNo;
                    string submitTime = reqTime;
                    Km_Log.WriteLog("退货 平台订单号：" + TrxNo, "", null);
                    // Same schedule as the sale: up to 20 polls, each after a one-second pause.
                    for (int i = 1; i < 21; i++)
                    {
                        System.Threading.Thread.Sleep(1000);

                        vi_return = SearchRefundState(i.ToString(), _auo_param, TrxNo, submitTime);
                        if (vi_return == 1)
                        {
                            return 1;
                        }
                        else if (vi_return == -1)
                        {
                            return -1;
                        }
                    }
                    string Err = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + TrxNo;
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(flowno, "退货/REFUND", Err);
                }
                else
                {

                    _auo_param.msg = "退货失败！响应码：" + ordersta + " 描述:" + statusMsg;
                    Km_Log.WriteLog("退货失败！响应码：" + ordersta + " 描述:" + statusMsg, "", null);
                    return -1;

                }


            }
            catch (Exception ex)
            {
                string msg = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }


            #endregion

        }
        /// <summary>
        /// 轮询获取订单状态
        /// </summary>
        /// <param name="auo_param"></param>
        public int SearchPayState(String i, Km_UnionPayParm auo_param, string origReqSsn, string origReqTime)
        {
            // Result codes: 1 means paid and a receipt was written; 0 means still pending, or the
            // query threw; -1 means settings are missing, the query was rejected, or the order was
            // cancelled or refunded. Unknown states go to CheckOrder, which also yields 1 or -1.
            // The i argument is only the attempt number shown in the log.
            _auo_param = auo_param;
            //检查配置文件
            string errmsg;
            // Runs on every poll. Once the fields are cached, this only rereads the test flag,
            // unless a field is still empty and the dialog opens again.
            if (!checksetting(out errmsg))
            { _auo_param.msg = errmsg; return -1; }
            //检查配置文件结束



            String trx_reqTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            //产生单号

            String trx_orderno = NewPayOrderNo(0);
            //通过交易单号查询输出结果
            //重新输出结果



            #region 查询 http://ip:port/mvc/qrcodepay/OPC321560202000100000300
            java.util.HashMap hashMap = new java.util.HashMap();

            if (is_test != "1")
            {
                hashMap.put("origReqSsn", origReqSsn);         //商户请求流水(必选)
                hashMap.put("mchtNo", mchtNo);          //商户号(必选)
                hashMap.put("reqTime", trx_reqTime);    //商户请求时间(必选)
                hashMap.put("origReqTime", origReqTime);//商户请求时间(必选)
                hashMap.put("reqSsn", trx_orderno);     //合作方流水号查询时需传入查询交易包的请求流水
            }
            else
            {
                hashMap.put("origReqSsn", "c7c12345678pca8zxc9458737912hb60");
                hashMap.put("mchtNo", "129765100270890");
                hashMap.put("reqTime", "20200901103647");
                hashMap.put("origReqTime", "20200712103647");
                hashMap.put("reqSsn", "c7c12345678pca8zxc9458737912hb98");
            }
            string strbody = hashMap.ToString();
            Km_Log.WriteLog("第 " + i + "查询交易 传入参数 ："+ strbody, "", null);
            try
            {
                string orderState = "";
                string ordersta = "";
                string statusMsg = "";
                string raw_result = "";
                NewEncrypt("/qrcodepay/OPC321560202000100000300", hashMap, ref raw_result);
                Km_Log.WriteLog("第 " + i + "查询交易 响应的body参数 ：" + raw_result, "", null);
                JObject o = JsonConvert.DeserializeObject<JObject>(raw_result);
                // Only the top-level respCode is read here. A gateway reply that carries only a
                // header error makes this indexer null and throws, which the catch turns into 0
                // so the polling goes on.
                ordersta = o["respCode"].ToString();
                statusMsg = o["respMsg"].ToString();
                Km_Log.WriteLog("第 " + i + "查询交易  业务返回码：" + ordersta + ";业务返回信息:" + statusMsg, "", null);
                //成功
                if (ordersta == "0000000000")
                {
                    // orderState is read only after the ten-zero respCode. A reply without it
                    // throws, and the catch counts that as pending.
                    orderState = o["orderState"].ToString();
                    Km_Log.WriteLog("第 " + i + "查询交易 返回订单状态：" + orderState + ";交易类型:消费", "", null);
                    // States are compared after Trim: "00" is paid, "11" to "13" are pending, "01"
                    // and "02" are cancelled or refunded, and anything else goes to the cashier.
                    if (orderState.Trim() == "00")
                    {
                        //调用成功打印小票
                        _auo_param.msg = "交易成功！";

                        // Every success writes to this one fixed file in the log directory. The
                        // path is handed to the caller only if the file exists after writing.
                        path = Km_Log.AppDir + "\\kmprintfile.txt";
                        flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The receipt lists the original order serial as the platform order
                        // number; the other two order fields are passed empty and left off. An I/O
                        // exception here lands in the catch below and is returned as 0.
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "消费/ SALE",
                            origReqSsn, "", "");
                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    else if (orderState.Trim() == "11" || orderState.Trim() == "12" || orderState.Trim()  == "13")
                    {
                        // Returning 0 tells the caller's loop to wait and ask again; the next poll
                        // overwrites msg.
                        _auo_param.msg = "订单正在处理或用户输密中";
                        return 0;
                    }
                    else if (orderState.Trim() == "01" || orderState.Trim() == "02")
                    {
                        _auo_param.msg = "订单已撤销或已发生退款";
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "交易失败，订单状态：" + orderState;
                        Km_Log.WriteLog("消费 订单状态异常：" + orderState + ";走人工确认通道！", "", null);
                        string Err = "银联交易结果获取订单状态异常"+ orderState + "，请人工确认交易结果!\n银联交易凭证号：" + origReqSsn;
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // A state outside the known sets ends polling through the cashier dialog,
                        // and its 1 or -1 is passed straight up to the loop.
                        return CheckOrder(flowno, "消费/SALE", Err);

                    }
                }
                else
                {
                    _auo_param.msg = "交易失败，业务返回码："+ ordersta + ";业务返回信息:" + statusMsg;
                    // A rejected query ends the whole polling loop with -1 rather than retrying.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "查询函数返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                // Returning 0 keeps the caller polling, so a network error or a malformed reply on
                // one attempt is retried on the next.
                return 0;
            }
            #endregion
        }
        /// <summary>
        /// 轮询获取订单状态
        /// </summary>
        /// <param name="auo_param"></param>
        public int SearchRefundState(String i, Km_UnionPayParm auo_param, string origReqSsn, string origReqTime)
        {
            // Same flow and result codes as SearchPayState, applied to the refund's own serial and
            // time. The pending branch only logs and leaves msg unchanged.
            _auo_param = auo_param;
            //检查配置文件
            string errmsg;
            if (!checksetting(out errmsg))
            { _auo_param.msg = errmsg; return -1; }
            //检查配置文件结束



            String trx_reqTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            //产生单号

            String trx_orderno = NewPayOrderNo(0);
            //通过交易单号查询输出结果
            //重新输出结果



            #region 退货查询 http://ip:port/mvc/qrcodepay/OPC321560202000100000300
            java.util.HashMap hashMap = new java.util.HashMap();

            if (is_test != "1")
            {
                hashMap.put("origReqSsn", origReqSsn);         //商户请求流水(必选)
                hashMap.put("mchtNo", mchtNo);          //商户号(必选)
                hashMap.put("reqTime", trx_reqTime);    //商户请求时间(必选)
                hashMap.put("origReqTime", origReqTime);//商户请求时间(必选)
                hashMap.put("reqSsn", trx_orderno);     //合作方流水号查询时需传入查询交易包的请求流水
            }
            else
            {
                hashMap.put("origReqSsn", "c7c12345678pca8zxc9458737912hb60");
                hashMap.put("mchtNo", "129765100270890");
                hashMap.put("reqTime", "20200901103647");
                hashMap.put("origReqTime", "20200712103647");
                hashMap.put("reqSsn", "c7c12345678pca8zxc9458737912hb98");
            }
            string strbody = hashMap.ToString();
            Km_Log.WriteLog("第 " + i + "退货查询交易 传入参数 ：" + strbody, "", null);
            try
            {
                string orderState = "";
                string ordersta = "";
                string statusMsg = "";
                string raw_result = "";
                // Uses the same query endpoint as the sale poller; only the serial passed in tells
                // the two apart.
                NewEncrypt("/qrcodepay/OPC321560202000100000300", hashMap, ref raw_result);
                Km_Log.WriteLog("第 " + i + "退货查询交易 响应的body参数 ：" + raw_result, "", null);
                JObject o = JsonConvert.DeserializeObject<JObject>(raw_result);
                ordersta = o["respCode"].ToString();
                statusMsg = o["respMsg"].ToString();
                Km_Log.WriteLog("第 " + i + "查询交易  业务返回码：" + ordersta + ";业务返回信息:" + statusMsg, "", null);
                //成功
                if (ordersta == "0000000000")
                {
                    orderState = o["orderState"].ToString();
                    Km_Log.WriteLog("第 " + i + "退货查询交易 返回订单状态：" + orderState , "", null);
                    if (orderState.Trim() == "00")
                    {
                        //调用成功打印小票
                        _auo_param.msg = "退货成功！";

                        // Same fixed receipt file as a sale, so a refund receipt replaces any
                        // earlier receipt.
                        path = Km_Log.AppDir + "\\kmprintfile.txt";
                        flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "退货/RETURN",
                            origReqSsn, "", "");
                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        Km_Log.WriteLog("退货成功!", "", null);
                        return 1;
                    }
                    else if (orderState.Trim() == "11" || orderState.Trim() == "12" || orderState.Trim() == "13")
                    {
                        Km_Log.WriteLog("第 " + i + "退货查询交易  订单状态：" + orderState , "", null);
                        return 0;
                    }
                    else if (orderState.Trim() == "01" || orderState.Trim() == "02")
                    {
                        Km_Log.WriteLog("第 " + i + "查询交易  订单状态：" + orderState , "", null);
                        _auo_param.msg = "订单已撤销或已发生退款";
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "交易失败，订单状态：" + orderState;
                        Km_Log.WriteLog("退货 订单状态异常：" + orderState + ";走人工确认通道！", "", null);
                        string Err = "银联交易结果获取订单状态异常" + orderState + "，请人工确认交易结果!\n银联交易凭证号：" + origReqSsn;
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(flowno, "退货/RETURN", Err);

                    }
                }
                else
                {
                    _auo_param.msg = "退货查询失败，业务返回码："+ ordersta + ";业务返回信息:" + statusMsg;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "退货查询函数返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                return 0;
            }
            #endregion
        }
        /// <summary>
        ///  RSA签名验签加解密调用方式
        /// </summary>
        /// <param name="url">例如:/qrcodepay/OPC321560202000100000300</param>
        /// <param name="body">body传值使用HashMap结构</param>
        /// <param name="dic">请求头参数</param>
        public void NewEncrypt(string url, java.util.HashMap body, ref string RealString, Dictionary<string, string> dic = null)
        {
            // The app id, secret and all four keys come from the cached fields, so checksetting
            // must have filled them first.
            ScrcuSdk scrcuSdk = ScrcuSdk.getInstance(appId, appSecret, openEPubK, appDPriK, openVPubK, appSPriK);
            ScrcuRequest request = new ScrcuRequest(body);
            Km_Log.WriteLog("请求网关：" + postUrl + ";请求接口：" + url, "", null);
            // postUrl is applied before every call, so an address reloaded by checksetting takes
            // effect on the next request.
            scrcuSdk.setDomainName(postUrl);
            Km_Log.WriteLog("开始请求：", "", null);
            // Blocking call with interface version "1.0.0". SDK exceptions are not caught here and
            // reach the caller's catch block.
            ScrcuResponse response = scrcuSdk.call(url, request, "1.0.0");
            Km_Log.WriteLog("结束请求：", "", null);
            java.util.Map returnStr = response.getBody();
            Km_Log.WriteLog("读取响应body值：" + returnStr.ToString(), "", null);
            response.getErrorCode();
            // Only the body map of the response is converted to JSON text with fastjson and handed
            // back through RealString.
            RealString = com.alibaba.fastjson.JSON.toJSON(returnStr).ToString();
        }
        //检测配置文件是否正常
        private bool checksetting(out string errmsg)
        {
            // Each field is read from the UNIONPAY section only while it is empty, so after the
            // first complete load, later calls cost only the test-flag read.
            errmsg = "";
            if (string.IsNullOrEmpty(postUrl))
            {
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
            }
            if (string.IsNullOrEmpty(appId))
            {
                appId = Ini.ReadString("UNIONPAY", "appId", "");
            }
            if (string.IsNullOrEmpty(appSecret))
            {
                appSecret = Ini.ReadString("UNIONPAY", "appSecret", "");
            }
            if (string.IsNullOrEmpty(openEPubK))
            {
                openEPubK = Ini.ReadString("UNIONPAY", "openEPubK", "");
            }
            if (string.IsNullOrEmpty(appDPriK))
            {
                appDPriK = Ini.ReadString("UNIONPAY", "appDPriK", "");
            }
            if (string.IsNullOrEmpty(openVPubK))
            {
                openVPubK = Ini.ReadString("UNIONPAY", "openVPubK", "");
            }
            if (string.IsNullOrEmpty(appSPriK))
            {
                appSPriK = Ini.ReadString("UNIONPAY", "appSPriK", "");
            }
            if (string.IsNullOrEmpty(mchtNo))
            {
                mchtNo = Ini.ReadString("UNIONPAY", "mchtNo", "");
            }
            is_test = Ini.ReadString("UNIONPAY", "test", "");

            // If any of these seven values is empty, the settings dialog opens on the same ini
            // file; afterwards every value, including postUrl, is read again from the file.
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appSecret) || string.IsNullOrEmpty(openEPubK) || string.IsNullOrEmpty(appDPriK) || string.IsNullOrEmpty(openVPubK) || string.IsNullOrEmpty(appSPriK) || string.IsNullOrEmpty(mchtNo))
            {
                // Local copies of the constructor's label and key arrays, in the same order, so
                // each label lines up with its key.
                string[] strname1 = new string[] { "请求地址", "appid", "appSecret", "行方加密公钥", "合作方加密私钥", "行方加签公钥", "合作方加签私钥", "商户号" };
                string[] strini1 = new string[] { "url", "appid", "appSecret", "openEPubK", "appDPriK", "openVPubK", "appSPriK", "mchtNo" };
                Km_UnionPayMsgInfo t = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, strname1, strini1, "");
                t.ShowDialog();

                // All eight fields are reread after the dialog closes, replacing cached values, so
                // anything now in the file is used by the next request.
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                appId = Ini.ReadString("UNIONPAY", "appId", "");
                appSecret = Ini.ReadString("UNIONPAY", "appSecret", "");
                openEPubK = Ini.ReadString("UNIONPAY", "openEPubK", "");
                appDPriK = Ini.ReadString("UNIONPAY", "appDPriK", "");
                openVPubK = Ini.ReadString("UNIONPAY", "openVPubK", "");
                appSPriK = Ini.ReadString("UNIONPAY", "appSPriK", "");
                mchtNo = Ini.ReadString("UNIONPAY", "mchtNo", "");
                if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appSecret) || string.IsNullOrEmpty(openEPubK) || string.IsNullOrEmpty(appDPriK) || string.IsNullOrEmpty(openVPubK) || string.IsNullOrEmpty(appSPriK) || string.IsNullOrEmpty(mchtNo))
                {
                    // If values are still missing after the dialog, its ReTurn text becomes the
                    // caller's error message.
                    errmsg = t.ReTurn;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 写小票
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type"></param>
        /// <param name="main_order_no"></param>
        /// <param name="ext_order_no"></param>
        /// <param name="out_refund_no"></param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string main_order_no,
            string ext_order_no, string out_refund_no)
        {
            // Builds a fixed-width receipt with CRLF line ends. Each optional order-number line
            // appears only for a value other than the empty string; a null value also counts as
            // present, so its label is printed with no number after it.
            StringBuilder sw = new StringBuilder();
            sw.Append("           POS签购单           \r\n");
            sw.Append("-------------------------------\r\n");
            sw.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sw.Append("日期时间: " + datetime + "\r\n");
            sw.Append("金额: RMB " + money + "\r\n");
            sw.Append("交易类型: " + trade_type + "\r\n");

            if (main_order_no != "")
            {
                sw.Append("平台订单号:\r\n");
                sw.Append(main_order_no + "\r\n");
            }
            if (ext_order_no != "")
            {
                sw.Append("商户订单号:" + ext_order_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                sw.Append("退款订单号:" + out_refund_no + "\r\n");
            }

            sw.Append("-------------------------------\r\n");
            sw.Append("            仅供参考             \r\n");
            // Encoding.Default is the system ANSI code page on .NET Framework, so the Chinese text
            // is stored in that code page, not in UTF-8.
            byte[] buf = Encoding.Default.GetBytes(sw.ToString());
            // FileMode.Create truncates an existing file, so each receipt replaces the previous
            // one. I/O exceptions propagate to the caller.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
        }
        /// <summary>
        /// 二维码发送请求
        /// </summary>
        /// <returns></returns>
        public string SendDataByPost(string url, string postData, string contentType, string acceptType)
        {
            try
            {
                // Sends postData as a UTF-8 body by POST and returns the whole reply, read as
                // UTF-8. Any failure is logged and rethrown.
                HttpWebRequest httpWebRequest = null;

                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    // These ServicePointManager settings are process-wide. Once an https call
                    // runs, the certificate callback, revocation-list checking, the 100-connection
                    // limit and the Expect100Continue setting apply to every later request in the
                    // process.
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                    httpWebRequest.ProtocolVersion = HttpVersion.Version11;
                    httpWebRequest.KeepAlive = false;
                    ServicePointManager.CheckCertificateRevocationList = true;
                    ServicePointManager.DefaultConnectionLimit = 100;
                    ServicePointManager.Expect100Continue = false;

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
                httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                httpWebRequest.Accept = "*/*";
                // A null proxy sends the request directly, bypassing any system proxy.
                httpWebRequest.Proxy = null;

                byte[] data = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                string result = "";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        result = sr.ReadToEnd();
                    }
                }
                httpWebRequest.Abort();

                return result;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("SCNX.SendDataByPost:" + ex.Message, "", null);
                throw ex;
            }
        }
        /// <summary>
        /// Post请求HTTPS
        /// </summary>
        /// <returns></returns>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when the platform reported no policy errors, which
            // keeps the default validation outcome.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// 平台和前置都查询失败才调用此函数
        /// </summary>
        /// <param name="flowno"></param>
        /// <param name="trade_type"></param>
        /// <param name="ErrMsg"></param>
        /// <returns></returns>
        private int CheckOrder(string flowno, string trade_type, String ErrMsg)
        {
            // Shows the cashier dialog with the error text. A confirmed result writes a receipt
            // carrying the order number the cashier entered and returns 1; a refusal returns -1
            // with no receipt. flowno is only printed, and trade_type is the label shown on the
            // receipt.
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            frm.ShowDialog();
            if (frm.Union_Result == true)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                string path = Km_Log.AppDir + "\\kmprintfile.txt";
                WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(),
                    trade_type, frm.Union_OrderNo, "", "");

                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                // Prefix plus the entered number: entering 123 stores 人工确认123.
                _auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            else
            {
                Km_Log.WriteLog("交易失败:人工确认交易结果失败！", "", null);
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }

        //返回报文
        public class Header
        {
            /// <summary>
            /// These properties mirror the header fields of the gateway's JSON envelope. Names
            /// match the JSON keys, so Json.NET can bind them without attributes.
            /// </summary>
            public string accessToken { get; set; }
            public string appId { get; set; }
            public string appSecret { get; set; }
            public string charset { get; set; }
            public string devDataAppVersion { get; set; }
            public string devDataBrand { get; set; }
            public string devDataClientInfo { get; set; }
            public string devDataDevType { get; set; }
            public string devDataId { get; set; }
            public string devDataIsCrack { get; set; }
            public string devDataIsWifi { get; set; }
            public string devDataOsVersion { get; set; }
            public string devDataPhoneNo { get; set; }
            public string devDataPosX { get; set; }
            public string devDataPosY { get; set; }
            public string devFpId { get; set; }
            public string fmKey { get; set; }
            public string reqChan { get; set; }
            public string reqChanType { get; set; }
            public string requestId { get; set; }
            public string requestTime { get; set; }
            public string reserve { get; set; }
            public string signData { get; set; }
            public string srcSysDevId { get; set; }
            public string srcSysId { get; set; }
            public string srcSysIp { get; set; }
            public string userDevIp { get; set; }
            public string userId { get; set; }
            public string version { get; set; }
        }

        /// <summary>
        /// Envelope pairing the header object with the body carried as a string.
        /// </summary>
        public class Root
        {
            public string body { get; set; }
            public Header header { get; set; }
        }
    }
}

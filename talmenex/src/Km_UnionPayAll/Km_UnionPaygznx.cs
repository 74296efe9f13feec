/*
 * Sends scan-code sale and refund requests to a payment gateway as HTTP POSTs. Each request is a
 * JSON envelope with AgwHead and AgwBody objects, and the head carries an RSA signature.
 * UnionPay_Sale and UnionPay_Return read gateway settings from the UNIONPAY section of kmjxc.ini
 * and take a payment code or an original order number from a dialog. They then sign the
 * ordinal-sorted head and body with CreateSign, post through DoPost and check the reply at two
 * levels: the head's resp_msg, then the body's result_code. A pending sale or refund is polled up
 * to 20 times, 3 seconds apart, through SearchPayState or SearchRefundState. Results reach the
 * caller through the shared Km_UnionPayParm object (msg, and PrintFile for a slip written by
 * WritePrintFile), with 1 for success and -1 for failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talmenex.Helper;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway adapter that re-reads its settings from the ini file on every request, so edits to
    /// kmjxc.ini take effect on the next transaction without creating a new object.
    /// </summary>
    public class Km_UnionPaygznx : Km_UnionPayClass
    {

        /// <summary>
        /// Parameter object of the call in progress; every public method reassigns it first, and
        /// outcome text and the slip path are written onto it, so they land in the object the
        /// caller passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        public string postUrl;
        /// <summary>
        /// IniFileStr and Ini both resolve kmjxc.ini against the current directory as it is when
        /// the object is constructed; IniFileStr is handed to the settings dialog, while Ini does
        /// the reads and the security write-back.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + @"\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + @"\kmjxc.ini");

        /// <summary>
        /// Overwritten from the ini privatekey key at the start of each request method, just before
        /// signing.
        /// </summary>
        public string privatekey = "";//私钥
        public string prikey1 = "YOUR_PRIVATE_KEY";

        public Km_UnionPaygznx()
        {
            // 这里是接口需要的参数
            str_name = new string[] {"请求地址", "子商户号", "app_id", "密钥" };
            // Each ini key pairs with the label at the same index in str_name, and both arrays go
            // to Km_UnionPayMsgInfo together with the ini path, so their lengths and order must
            // stay matched.
            str_ini = new string[] {"url", "sub_mercode", "app_id", "privatekey" };
            funType = "5";//默认二维码刷卡类型
        }
        //消费交易
        /// <summary>
        /// Km_UnionPay_Sale(独立外接扫码接口)
        /// <param name="auo_param">Km_UnionPayParm 支付、撤销、退货所需参数</param>
        /// </summary> 
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int ret;
            string public_auth_code = "";//微信、支付宝付款码
            
            // MobilePay must parse as an integer of at least 5; int.Parse runs outside any try
            // block, so a non-numeric value throws to the caller instead of returning -1.
            _auo_param = auo_param;
            //授权判断，必须是5，级别不够
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            
            // url, sub_mercode and app_id are required settings checked below; privatekey is not
            // in that check and only feeds CreateSign.
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            string comid = Ini.ReadString("UNIONPAY", "sub_mercode", ""); //子商户号
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");//设备号
            this.privatekey = Ini.ReadString("UNIONPAY", "privatekey", ""); //密钥
            string seqNo = NewPayOrderNo(0); //根据自由系统的参考号生成

            // Any empty required setting opens the settings dialog; a non-empty ReTurn aborts with
            // that text as msg, while an empty ReTurn lets the sale go on.
            if (comid == "" || postUrl == "" || app_id =="")
            {
                Km_UnionPayMsgInfo kft = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                kft.ShowDialog();
                if (kft.ReTurn != "") {
                    _auo_param.msg = kft.ReTurn;
                    return -1;
                }
            }

            // The "W" dialog collects the WeChat or Alipay payment code; an empty Returns means
            // the operator cancelled.
            Km_UnionPaywayInfo kpy = new Km_UnionPaywayInfo("W");
            kpy.ShowDialog();
            public_auth_code = kpy.Returns;
            if (public_auth_code == "") {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            // ext_order_no below is 14 timestamp digits plus the last six characters of
            // "000000"+FlowNo: FlowNo "123" gives "000000123", and Substring(3, 6) yields
            // "000123"; FlowNo "1234567" keeps only "234567".
            seqNo = NewPayOrderNo(0); 
            //准备传数据
            String ext_order_no = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // The signature is not in the head yet; it is appended only after the signed string
            // has been built from these fields.
            Dictionary<string, object> sType = new Dictionary<string, object>();
            sType.Add("msg_code", "siip_order_create_and_pay");
            sType.Add("seq_no", seqNo); //流水号
            sType.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            sType.Add("version", "3.0.1");
            sType.Add("charset", "UTF-8");
            sType.Add("app_id", app_id);
            sType.Add("mercode", "");
            sType.Add("sign_type", "rsa");
            sType.Add("sub_mercode", comid);
            string AgwHeadjson = Json.ToJson(sType);

            Dictionary<string, object> sValue = new Dictionary<string, object>();
            sValue.Add("ext_order_no", ext_order_no);
            sValue.Add("termcode", "0");
            sValue.Add("operator", "0");
            // total_amt is SaleMoney times 100 as an integer string, e.g. 12.34 becomes "1234";
            // Convert.ToInt32 rounds to the nearest integer rather than truncating, and a value
            // outside Int32 range throws outside the try block.
            sValue.Add("total_amt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
            sValue.Add("no_discount_amt", "0");
            sValue.Add("pay_code_type", "AUTO");
            sValue.Add("auth_code", public_auth_code);
            string AgwBodyjson = Json.ToJson(sValue);
            // Signed text is "head=" + sorted head JSON + "&body=" + sorted body JSON; in ordinal
            // order the head keys run app_id, charset, mercode, msg_code, req_time, seq_no,
            // sign_type, sub_mercode, version, and the body keys auth_code, ext_order_no,
            // no_discount_amt, operator, pay_code_type, termcode, total_amt.
            string data = "head=" + ACSIISort(sType) + "&body=" + ACSIISort(sValue);
            Km_Log.WriteLog("消费 待签名串 ==> " + data, "", null); 
            // CreateSign runs outside the try block, so an empty or malformed privatekey throws to
            // the caller rather than setting msg.
            string signvalue = CreateSign(this.privatekey, data);
            Km_Log.WriteLog("消费 取得签名串 ==> " + signvalue, "", null); 
            // Added only after signing, so the signature never covers itself; moving this above
            // the ACSIISort call would change the signed text.
            sType.Add("signature", signvalue);
            // The posted envelope nests the head, now carrying signature, and the body as objects
            // under AgwHead and AgwBody.
            string strValue = Json.ToJson(new Dictionary<string, object> { { "AgwHead", sType }, { "AgwBody", sValue } });
            Km_Log.WriteLog("消费 传入参数 ：" + strValue, "", null);

            try
            {
                // DoPost hands back the helper's error text in place of a response; error text
                // that is not JSON makes the parse below throw into the catch block.
                string value = DoPost(postUrl, strValue, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + value, "", null);
                JObject jsondata = JsonConvert.DeserializeObject<JObject>(value);
                // A reply without AgwHead or AgwBody makes ToString run on null and throw, which
                // also ends in the catch block with -1.
                string AgwHead = jsondata["AgwHead"].ToString();
                string AgwBody = jsondata["AgwBody"].ToString();
                JObject jArrayheads = JsonConvert.DeserializeObject<JObject>(AgwHead);
                // The head's resp_msg must equal "success" exactly before the body is looked at;
                // after that, the body's result_code must be "0000000" or "00000".
                if (jArrayheads["resp_msg"].ToString() != "success")
                {
                    Km_Log.WriteLog("消费失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString(), "", null); 
                    _auo_param.msg = "消费失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString();
                    return -1;
                }
                JObject jArraybody = JsonConvert.DeserializeObject<JObject>(AgwBody);
                string result_code = jArraybody["result_code"].ToString();
                string result_msg = jArraybody["result_msg"].ToString();
                Km_Log.WriteLog("消费  业务返回码：" + result_code + ";业务返回信息:" + result_msg, "", null); 
                if (result_code == "0000000" || result_code == "00000")
                {
                    string main_order_no = jArraybody["main_order_no"].ToString();
                    string order_status = jArraybody["order_status"].ToString();
                    string pay_status = jArraybody["pay_status"].ToString();
                    Km_Log.WriteLog("消费 平台订单号：" + main_order_no + ";返回订单状态：" + order_status + ";支付状态:" + pay_status, "", null);
                    // Either flag counts as paid here, pay_status "S" or order_status "SUCCESS",
                    // whereas SearchPayState requires both together.
                    if (pay_status.Trim() == "S" || order_status.Trim() == "SUCCESS")
                    {
                        _auo_param.msg = " 消费成功！";
                        // The slip always goes to the same kmprintfile.txt under Km_Log.AppDir,
                        // replacing the previous one; PrintFile is set only if the file exists
                        // after writing.
                        string fileName = Km_Log.AppDir + "\\kmprintfile.txt";
                        string msg_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        
                        WritePrintFile(fileName, msg_no, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", main_order_no,"", "");
                        if (File.Exists(fileName))
                        {
                            _auo_param.PrintFile = fileName;
                        }
                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    else if (pay_status.Trim() == "P" || order_status.Trim() == "WAITPAY")
                    {
                        // A pending payment is polled 20 times (c from 1 to 20) with a 3-second
                        // sleep before each query, about 60 seconds in all. A 0 from
                        // SearchPayState keeps looping, while 1 or -1 ends the sale with that
                        // result. The sleeps block the calling thread.
                        for (int c = 1; c < 21; c++)
                        {
                            System.Threading.Thread.Sleep(3000);
                            ret = SearchPayState(c.ToString(), _auo_param, main_order_no);

                            if (ret == 1)
                            {
                                return 1;
                            }
                            else if (ret == -1)
                            {
                                return -1;
                            }
                        }
                        // Reached only when all 20 queries returned 0, which also covers queries
                        // that threw an exception.
                        _auo_param.msg = "消费超时60S，消费失败！";
                        return -1;
                    }
                    else
                    {
                        //其他情况交易失败
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "消费失败！响应码：" + result_code + " 描述:" + result_msg;
                    Km_Log.WriteLog("消费失败！响应码：" + result_code + " 描述:" + result_msg, "", null);
                    return -1;

                }

            }
            catch (Exception Exrr)
            {
                string msg = "UnionPay_sale 返回数据：异常:" + Exrr.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                // A TLS protocol error, matched by its English or Chinese message text, writes
                // security=1 into the UNIONPAY section of kmjxc.ini and tells the operator to
                // start the transaction again.
                if (Exrr.Message.Contains("The requested security protocol is not supported") || Exrr.Message.Contains("不支持请求的安全协议")) {
                    Ini.IniWriteValue("UNIONPAY", "security", "1");
                    msg = msg + " 请重新发起交易！";
                }
                
                _auo_param.msg = "提示:" + msg ;
                return -1;
            }
        }

        //退货交易
        /// <summary>
        /// Km_UnionPay_Return(独立外接扫码接口)
        /// <param name="auo_param">Km_UnionPayParm 支付、撤销、退货所需参数</param>
        /// </summary> 
        /// 注意退货需要先读取以前的信息
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            int ret;
            string old_main_order_no = "";
            
            // Authorization, settings and dialog handling follow the same rules as UnionPay_Sale.
            _auo_param = auo_param;
            //授权判断，必须是5，级别不够
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);


            string comid = Ini.ReadString("UNIONPAY", "sub_mercode", ""); //子商户号
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");//设备号
            this.privatekey = Ini.ReadString("UNIONPAY", "privatekey", ""); //密钥
            string seqNo = NewPayOrderNo(0); //根据自由系统的参考号生成

            if (comid == "" || postUrl == "" || app_id == "")
            {
                Km_UnionPayMsgInfo kft = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                kft.ShowDialog();
                if (kft.ReTurn != "")
                {
                    _auo_param.msg = kft.ReTurn;
                    return -1;
                }
            }

            //取交易要退货的订单
            Km_UnionPaywayInfo kpy = new Km_UnionPaywayInfo("A"); 
            // The "A" dialog supplies the platform order number of the sale being refunded; an
            // empty Returns means the operator cancelled.
            kpy.ShowDialog();
            old_main_order_no = kpy.Returns;

            if (old_main_order_no == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }

             // ext_refund_no is built exactly like the sale's ext_order_no, from the current time
             // and the last six characters of the zero-padded FlowNo.
             seqNo = NewPayOrderNo(0); 
            //准备传数据
            String ext_order_no = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            Dictionary<string, object> sType = new Dictionary<string, object>();
            sType.Add("msg_code", "siip_order_refund");
            sType.Add("seq_no", seqNo); //流水号
            sType.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            sType.Add("version", "3.0.1");
            sType.Add("charset", "UTF-8");
            sType.Add("app_id", app_id);
            sType.Add("mercode", "");
            sType.Add("sign_type", "rsa");
            sType.Add("sub_mercode", comid);
            string AgwHeadjson = Json.ToJson(sType);

            Dictionary<string, object> sValue = new Dictionary<string, object>();
            sValue.Add("main_order_no", old_main_order_no);
            sValue.Add("ext_refund_no", ext_order_no);
            // refund_amt uses the same times-100 rounding as the sale, taken from SaleMoney, so
            // the caller puts the refund amount there.
            sValue.Add("refund_amt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
            string AgwBodyjson = Json.ToJson(sValue);
            // For this body the signed keys in ordinal order are ext_refund_no, main_order_no,
            // refund_amt.
            string data = "head=" + ACSIISort(sType) + "&body=" + ACSIISort(sValue);
            Km_Log.WriteLog("退货 待签名串 ==> " + data, "", null);
            string signvalue = CreateSign(this.privatekey, data);
            Km_Log.WriteLog("退货 取得签名串 ==> " + signvalue, "", null);
            sType.Add("signature", signvalue);
            string strValue = Json.ToJson(new Dictionary<string, object> { { "AgwHead", sType }, { "AgwBody", sValue } });
            Km_Log.WriteLog("退货 传入参数 ：" + strValue, "", null);

            try
            {
                string value = DoPost(postUrl, strValue, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + value, "", null);
                JObject jsondata = JsonConvert.DeserializeObject<JObject>(value);
                string AgwHead = jsondata["AgwHead"].ToString();
                string AgwBody = jsondata["AgwBody"].ToString();
                JObject jArrayheads = JsonConvert.DeserializeObject<JObject>(AgwHead);
                if (jArrayheads["resp_msg"].ToString() != "success")
                {
                    Km_Log.WriteLog("退货 失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString(), "", null);
                    _auo_param.msg = "退货 失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString();
                    return -1;
                }
                JObject jArraybody = JsonConvert.DeserializeObject<JObject>(AgwBody);
                string result_code = jArraybody["result_code"].ToString();
                string result_msg = jArraybody["result_msg"].ToString();
                Km_Log.WriteLog("退货  业务返回码：" + result_code + ";业务返回信息:" + result_msg, "", null);
                if (result_code == "0000000" || result_code == "00000")
                {
                    string refund_status = jArraybody["refund_status"].ToString();
                    Km_Log.WriteLog("退货 平台订单号：" + old_main_order_no + ";系统退款单号:" + ext_order_no + ";返回订单状态：" + refund_status, "", null);
                    // Only refund_status decides the outcome: "S" succeeded, "P" is pending and
                    // gets polled, and anything else fails.
                    if (refund_status.Trim() == "S")
                    {
                        _auo_param.msg = " 退货成功！";
                        string fileName = Km_Log.AppDir + "\\kmprintfile.txt";
                        string msg_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        // The refund slip prints the original order as the platform order number
                        // and ext_refund_no as the refund number, and leaves the merchant-order
                        // line out.
                        WritePrintFile(fileName, msg_no, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "退款 / RETURN", old_main_order_no, "", ext_order_no);
                        if (File.Exists(fileName))
                        {
                            _auo_param.PrintFile = fileName;
                        }
                        Km_Log.WriteLog("退货成功!", "", null);
                        return 1;
                    }
                    else if (refund_status.Trim() == "P")
                    {
                       // Same 20 × 3-second polling as the sale, here through SearchRefundState,
                       // which returns -1 on exceptions, so an error during polling ends the
                       // refund at once.
                       for(int c = 1; c < 21; c++)
                        {
                            System.Threading.Thread.Sleep(3000);
                            ret = SearchRefundState(c.ToString(), _auo_param, old_main_order_no, ext_order_no);

                            if (ret == 1)
                            {
                                return 1;
                            }
                            else if (ret == -1)
                            {
                                return -1;
                            }
                        }
                        _auo_param.msg = "退款超时60S，退款失败！";
                        return -1;
                    }
                    else
                    {
                        // A body without a msg field makes the ToString below throw, so the catch
                        // block reports the failure instead.
                        string msg = "";
                        //其他情况交易失败
                        msg = jArraybody["msg"].ToString();
                        _auo_param.msg = "退货失败！订单状态：" + refund_status + ";描述：" + msg;
                        Km_Log.WriteLog("退货失败！订单状态：" + refund_status + ";描述：" + msg, "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "退货失败！响应码：" + result_code + " 描述:" + result_msg;
                    Km_Log.WriteLog("退货失败！响应码：" + result_code + " 描述:" + result_msg, "", null);
                    return -1;

                }

            }
            catch (Exception Exrr)
            {
                string msg = "UnionPay_sale 返回数据：异常:" + Exrr.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        //查询交易(交易结果不确认，循环查询)
        public int SearchPayState(string i, Km_UnionPayParm auo_param, string main_order_no)
        {
            // Runs one query for a sale; i is only the attempt number used in log and message
            // text. Returns 1 when paid (after writing the slip), 0 while waiting or when the
            // exchange throws, and -1 for any other outcome.
            _auo_param = auo_param;
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            string comid = Ini.ReadString("UNIONPAY", "sub_mercode", ""); //子商户号
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");//设备号
            this.privatekey = Ini.ReadString("UNIONPAY", "privatekey", ""); //密钥
            string seqNo = NewPayOrderNo(0); //根据自由系统的参考号生成

            //准备传数据
            Dictionary<string, object> sType = new Dictionary<string, object>();
            sType.Add("msg_code", "siip_order_result_query");
            sType.Add("seq_no", seqNo); //流水号
            sType.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            sType.Add("version", "3.0.1");
            sType.Add("charset", "UTF-8");
            sType.Add("app_id", app_id);
            sType.Add("mercode", "");
            sType.Add("sign_type", "rsa");
            sType.Add("sub_mercode", comid);
            string AgwHeadjson = Json.ToJson(sType);

            Dictionary<string, object> sValue = new Dictionary<string, object>();
            // The order is looked up by the platform main_order_no that came back in the sale
            // reply.
            sValue.Add("query_type", "main_order_no");
            sValue.Add("query_no", main_order_no);
           
            string AgwBodyjson = Json.ToJson(sValue);
            string data = "head=" + ACSIISort(sType) + "&body=" + ACSIISort(sValue);
            Km_Log.WriteLog("第 " + i + "查询交易 待签名串 ==> " + data, "", null);
            string signvalue = CreateSign(this.privatekey, data);
            Km_Log.WriteLog("第 " + i + "查询交易 取得签名串 ==> " + signvalue, "", null);
            sType.Add("signature", signvalue);
            string strValue = Json.ToJson(new Dictionary<string, object> { { "AgwHead", sType }, { "AgwBody", sValue } });
            Km_Log.WriteLog("第 " + i + "查询交易 传入参数 ：" + strValue, "", null);

            try
            {
                string value = DoPost(postUrl, strValue, "application/json", "application/json");
                Km_Log.WriteLog("第 " + i + "查询交易银行返回 =====>：" + value, "", null);
                JObject jsondata = JsonConvert.DeserializeObject<JObject>(value);
                string AgwHead = jsondata["AgwHead"].ToString();
                string AgwBody = jsondata["AgwBody"].ToString();
                JObject jArrayheads = JsonConvert.DeserializeObject<JObject>(AgwHead);
                if (jArrayheads["resp_msg"].ToString() != "success")
                {
                    Km_Log.WriteLog("第 " + i + "查询 失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString(), "", null);
                    _auo_param.msg = "第 " + i + "查询 失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString();
                    return -1;
                }
                JObject jArraybody = JsonConvert.DeserializeObject<JObject>(AgwBody);
                string result_code = jArraybody["result_code"].ToString();
                string result_msg = jArraybody["result_msg"].ToString();
                Km_Log.WriteLog("第 " + i + "查询交易  业务返回码：" + result_code + ";业务返回信息:" + result_msg, "", null);
                if (result_code == "0000000" || result_code == "00000")
                {
                    // main_order_no is replaced by the value in the reply, and that value is what
                    // the slip prints.
                    main_order_no = jArraybody["main_order_no"].ToString();
                    string order_status = jArraybody["order_status"].ToString();
                    string pay_status = jArraybody["pay_status"].ToString();
                    Km_Log.WriteLog("第 " + i + "查询交易 返回订单状态：" + order_status + ";支付状态:" + pay_status, "", null);
                    // Both fields must agree: S with SUCCESS is paid, and P with WAITPAY is
                    // pending; a mixed pair such as S with WAITPAY falls to the failure branch.
                    if (pay_status.Trim() == "S" && order_status.Trim() == "SUCCESS")
                    {
                        _auo_param.msg = " 消费成功！";
                        string fileName = Km_Log.AppDir + "\\kmprintfile.txt";
                        string msg_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        WritePrintFile(fileName, msg_no, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", main_order_no, "", "");
                        if (File.Exists(fileName))
                        {
                            _auo_param.PrintFile = fileName;
                        }
                        Km_Log.WriteLog("消费成功!", "", null);
                        return 1;
                    }
                    else if (pay_status.Trim() == "P" && order_status.Trim() == "WAITPAY")
                    {
                        return 0;
                    }
                    else
                    {
                        _auo_param.msg = "查询支付状态交易返回:支付失败！";
                        Km_Log.WriteLog("第 " + i + "查询支付状态交易返回:支付失败!", "", null);
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }

            }
            catch (Exception Exrr)
            {
                string msg = "查询函数返回数据：异常:" + Exrr.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                // Exceptions yield 0, not -1, so a failed post or an unreadable reply counts as
                // still pending and the caller's loop tries again.
                return 0;
            }
        }

        //查询交易(退款交易结果不确认情况下，循环查询退货状态)
        public int SearchRefundState(string i, Km_UnionPayParm auo_param, string main_order_no,string ext_refund_no)
        {
            // Runs one refund query. Returns 1 when refunded (after writing the slip), 0 while
            // order_status is "P", and -1 for any other status, error code or exception.
            _auo_param = auo_param;
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            Km_Log.WriteLog("地址 ==> " + postUrl, "", null);

            string comid = Ini.ReadString("UNIONPAY", "sub_mercode", ""); //子商户号
            string app_id = Ini.ReadString("UNIONPAY", "app_id", "");//设备号
            this.privatekey = Ini.ReadString("UNIONPAY", "privatekey", ""); //密钥
            string seqNo = NewPayOrderNo(0); //根据自由系统的参考号生成

            //准备传数据
            Dictionary<string, object> sType = new Dictionary<string, object>();
            sType.Add("msg_code", "siip_order_refund_query");
            sType.Add("seq_no", seqNo); //流水号
            sType.Add("req_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            sType.Add("version", "3.0.1");
            sType.Add("charset", "UTF-8");
            sType.Add("app_id", app_id);
            sType.Add("mercode", "");
            sType.Add("sign_type", "rsa");
            sType.Add("sub_mercode", comid);
            string AgwHeadjson = Json.ToJson(sType);

            Dictionary<string, object> sValue = new Dictionary<string, object>();
            // The refund is found by the merchant refund number ext_refund_no under the original
            // main_order_no; the signed body keys sort as main_order_no, query_no, query_type.
            sValue.Add("main_order_no", main_order_no);
            sValue.Add("query_type", "EXT_REFUND_NO");
            sValue.Add("query_no", ext_refund_no);

            string AgwBodyjson = Json.ToJson(sValue);
            string data = "head=" + ACSIISort(sType) + "&body=" + ACSIISort(sValue);
            Km_Log.WriteLog("第 " + i + "退货查询交易 待签名串 ==> " + data, "", null);
            string signvalue = CreateSign(this.privatekey, data);
            Km_Log.WriteLog("第 " + i + "退货查询交易 取得签名串 ==> " + signvalue, "", null);
            sType.Add("signature", signvalue);
            string strValue = Json.ToJson(new Dictionary<string, object> { { "AgwHead", sType }, { "AgwBody", sValue } });
            Km_Log.WriteLog("第 " + i + "退货查询交易 传入参数 ：" + strValue, "", null);

            try
            {
                string value = DoPost(postUrl, strValue, "application/json", "application/json");
                Km_Log.WriteLog("第 " + i + "退货查询交易银行返回 =====>：" + value, "", null);
                JObject jsondata = JsonConvert.DeserializeObject<JObject>(value);
                string AgwHead = jsondata["AgwHead"].ToString();
                string AgwBody = jsondata["AgwBody"].ToString();
                JObject jArrayheads = JsonConvert.DeserializeObject<JObject>(AgwHead);
                if (jArrayheads["resp_msg"].ToString() != "success")
                {
                    Km_Log.WriteLog("第 " + i + "退货查询 失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString(), "", null);
                    _auo_param.msg = "第 " + i + "退货查询 失败！返回值：" + jArrayheads["resp_code"].ToString() + " 描述:" + jArrayheads["resp_msg"].ToString();
                    return -1;
                }
                JObject jArraybody = JsonConvert.DeserializeObject<JObject>(AgwBody);
                string result_code = jArraybody["result_code"].ToString();
                string result_msg = jArraybody["result_msg"].ToString();
                Km_Log.WriteLog("第 " + i + "退货查询交易  业务返回码：" + result_code + ";业务返回信息:" + result_msg, "", null);
                if (result_code == "0000000" || result_code == "00000")
                {
                    string order_status = jArraybody["order_status"].ToString();
                    Km_Log.WriteLog("第 " + i + "退货查询交易 返回订单状态：" + order_status, "", null);
                    // Here the refund state is read from order_status and compared against the
                    // single letters S and P, not against the SUCCESS/WAITPAY words used for
                    // payments.
                    if (order_status.Trim() == "S")
                    {
                        _auo_param.msg = " 退货成功！";
                        string fileName = Km_Log.AppDir + "\\kmprintfile.txt";
                        string msg_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        WritePrintFile(fileName, msg_no, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", main_order_no, "", ext_refund_no);
                        if (File.Exists(fileName))
                        {
                            _auo_param.PrintFile = fileName;
                        }
                        Km_Log.WriteLog("退货成功!", "", null);
                        return 1;
                    }
                    else if (order_status.Trim() == "P")
                    {
                        return 0;
                    }
                    else
                    {
                        _auo_param.msg = "第 " + i + "退货查询交易失败！订单状态：" + order_status.Trim();
                        Km_Log.WriteLog("第 " + i + "退货查询交易失败！订单状态：" + order_status.Trim(), "", null);
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "第 " + i + "退货查询交易失败！响应码：" + result_code + " 描述:" + result_msg;
                    Km_Log.WriteLog("第 " + i + "退货查询交易失败！响应码：" + result_code + " 描述:" + result_msg, "", null);
                    return -1;
                }

            }
            catch (Exception Exrr)
            {
                string msg = "退货查询函数返回数据：异常:" + Exrr.Message.ToString();
                Km_Log.WriteLog(msg, "", null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        
        /// <summary>
        /// Static descriptor: a code before the colon, a display name, then this class's name after
        /// the asterisk.
        /// </summary>
        public static string UnionType = "GZNX:贵州省农信开放平台5*Km_UnionPaygznx";
        /// <summary>
        /// Returns a Base64 RSA signature over the UTF-8 bytes of parameter. PayUtils converts the
        /// key from its Java-style form to .NET XML, and the XML is loaded into one provider. Its
        /// full private parameters (ExportParameters(true)) are then copied into a second provider
        /// that signs with PKCS#1 v1.5 padding and the hash named by the OID string. A failed
        /// conversion or import throws to the caller.
        /// </summary>
        private string CreateSign(string privatekey, string parameter)
        {
            //将私钥java 装换成.net签名所需要的数据
            string privateKey = PayUtils.RSAPrivateKeyJava2DotNet(privatekey);
            RSACryptoServiceProvider provider1 = new RSACryptoServiceProvider();

            byte[] data = System.Text.Encoding.UTF8.GetBytes(parameter);
            provider1.FromXmlString(privateKey);

            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            RSAParameters rsap = provider1.ExportParameters(true);
            provider.ImportParameters(rsap);
            using (SHA256CryptoServiceProvider sha1 = new SHA256CryptoServiceProvider())
            {
                byte[] result = provider.SignData(data, "2.16.840.1.101.3.4.2.1");
                return Convert.ToBase64String(result);
            }
        }

        //对请求的值按参数名[ascii码]从小到大排序
        private string ACSIISort(Dictionary<string, object> strsign)
        {
            // Rebuilds the dictionary with keys in String.CompareOrdinal order, which compares
            // character codes, so "mercode" comes before "msg_code" and upper-case keys would come
            // before lower-case ones. Every value must be a string, because the cast throws
            // InvalidCastException otherwise.
            Dictionary<string, object> dc = new Dictionary<string, object>();
            String[] Keys = strsign.Keys.ToArray();
            Array.Sort(Keys, String.CompareOrdinal);
            StringBuilder StrSb = new StringBuilder();
            foreach (String k in Keys)
            {
                string str = (string)strsign[k];
                dc.Add(k, str);
            }
            return Json.ToJson(dc);
        }

        /// <summary>
        /// Posts postData through Km_HttpHelper.HttpByC with 20000 as the timeout argument; a
        /// non-empty error from the helper is returned in place of the response body, so callers
        /// only tell them apart when parsing fails.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {
            string result;
            string error = "";
            result = Helper.Km_HttpHelper.HttpByC("POST", url, contentType, 20000, postData, ref error);
            if (error != "") { return error; }
            return result;
        }

        /// <summary>
        /// Certificate check that accepts the server certificate only when SslPolicyErrors is None.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        //保存为签购单格式，固定文件名  

        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string main_order_no, string ext_order_no,string out_refund_no)
        {
            // Builds a fixed-layout slip with CRLF line endings; the platform order, merchant
            // order and refund lines appear only when their arguments are not "".
            StringBuilder str = new StringBuilder();
            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            if (main_order_no != "") {
                str.Append("平台订单号:\r\n");
                str.Append(main_order_no + "\r\n");
            }
            if (ext_order_no != "")
            {
                str.Append("商户订单号:" + ext_order_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                str.Append("退款订单号:" + out_refund_no + "\r\n");
            }

            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");
          
            // Encoding.Default depends on the runtime, the system ANSI code page on .NET Framework
            // and UTF-8 on .NET Core and later, so the bytes for the Chinese labels follow the
            // platform.
            byte[] b = Encoding.Default.GetBytes(str.ToString());

            // FileMode.Create truncates an existing file, so each slip fully replaces the last one
            // at this path.
            FileStream Fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            Fs.Write(b, 0, b.Length); //开始写入  
            Fs.Close(); //关闭流  

        }
    }
}

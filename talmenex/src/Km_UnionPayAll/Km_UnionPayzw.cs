/*
 * Connects the till's scan-to-pay sale and refund operations to a remote unified payment gateway
 * through signed JSON POST requests. UnionPay_Sale and UnionPay_Return first pass an authorization
 * check and checksetting. checksetting fills the merchant fields from the UNIONPAY section of
 * kmjxc.ini when they are empty, and shows a setup dialog if any are still empty. Each request is
 * a dictionary of those fields plus per-call values, signed by createSign, serialized and sent
 * through SendDataByPost. A pending answer hands over to SearchPay or SearchRefund for polling,
 * and a transport failure or polling timeout ends in CheckOrder, where the cashier confirms the
 * result by hand. A success writes a receipt to kmprintfile.txt and points UnionPayParm.PrintFile
 * at it; the public flows return 1 for success and -1 for failure, with the reason in
 * UnionPayParm.msg.
 */
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System;
using System.Security.Cryptography;
using System.Timers;
using Newtonsoft.Json;
using System.Management;

namespace talmenex.Km_UnionPayAll
{
    //江西致维聚客微支付
   
    public class Km_UnionPayzw : Km_UnionPayClass
    {
        public static string UnionType = "ZW:致维统一支付平台5*Km_UnionPayzw";
        /// <summary>
        /// Target type for every gateway response; properties the response lacks stay null, so a
        /// comparison such as t.code == "SUCCESS" is simply false rather than throwing.
        /// </summary>
        public class zw_info
        {
            public string code { set; get; }
            public string msg { set; get; }
            public string trade_no { set; get; }

            /// <summary>
            /// sub_code refines code: the sale path checks it for PAYING, the refund path for
            /// REFUNDED or REFUNDING.
            /// </summary>
            public string sub_code { set; get; }
            public string pay_type { set; get; }
            public string transaction_id { set; get; }
            /// <summary>
            /// order_no is printed on sale receipts, refund_transaction_id on refund receipts.
            /// </summary>
            public string order_no { set; get; }
            public string refund_transaction_id { set; get; }
        }
        private string url_getno = "http://api.joowing.com/unipay/pay_terminals/trade_no";
        private string url_pay = "http://api.joowing.com/unipay/pay";
        private string url_paysearch = "http://api.joowing.com/unipay/pay/status";
        private string url_refund = "http://api.joowing.com/unipay/pay/refund";
        private string url_refundsearch = "http://api.joowing.com/unipay/pay/refund/status";
        /// <summary>
        /// The eight settings fields start empty and are filled by checksetting, then reused by
        /// later calls on this instance; they map to the ini keys listed in str_ini.
        /// </summary>
        private string device_no = "";//设备号必须唯一 
        private string retailer_code = "";//商户编码
        private string retailer_name = "";//商户名称
        private string agent_code = "";//代理商编码
        private string agent_name = "";//代理商名称
        private string shop_code = "";//门店编码
        private string shop_name = "";//门店名称
        private string key = "";//32位key
        /// <summary>
        /// Path handed to the setup dialog so it edits the same ini file that Ini reads back
        /// afterwards.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// One receipt file serves every transaction; each WritePrintFile call replaces its
        /// content.
        /// </summary>
        string path = Environment.CurrentDirectory + "\\kmprintfile.txt";
        private DateTime dt_request = System.DateTime.Now;
        /// <summary>
        /// Cached local address sent as device_ip on sales; resolved only when checksetting finds
        /// it empty.
        /// </summary>
        private string IP = "";
        public Km_UnionPayzw()
        {
            // str_name and str_ini are index-aligned: the label at position i describes the ini
            // key at position i, in the same order as the dialog arrays in checksetting.
            str_name = new string[] { "设备编号", "商户编码", "商户名称", "代理商编码", "代理商名称", "门店编码", "门店名称", "商户密钥" };
            str_ini = new string[] { "zw_deviceno", "zw_retailercode", "zw_retailername", "zw_agentcode", "zw_agentname", "zw_shopcode", "zw_shopname", "zw_key" };
          
        }
        /// <summary>
        /// 获取致维支付交易号
        /// </summary>
        /// <returns></returns>
        private string GetTradeNo()
        {
            // Asks the gateway for a trade number that the sale request must carry; returns it on
            // SUCCESS and an empty string on any other code or on transport failure, which
            // UnionPay_Sale reports as a failed sale.
            Dictionary<string, string> map = new Dictionary<string, string>();
            // The random digits are part of the format string itself; digits are not DateTime
            // format specifiers, so they are copied literally, giving 14 timestamp digits followed
            // by three random ones.
            string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());
            map.Add("nonce", nonce);
            map.Add("device_no", device_no);
            // device_name is filled with the device number in every request of this class.
            map.Add("device_name", device_no);
            map.Add("retailer_code", retailer_code);
            map.Add("retailer_name", retailer_name);
            map.Add("agent_code",agent_code);
            map.Add("agent_name", agent_name);
            map.Add("shop_code", shop_code);
            map.Add("shop_name", shop_name);
            // Must come after every other field is added: the signature covers only what is in the
            // map at this point, and it adds the sign entry that Json.ToJson then serializes.
            createSign(map);
            string json=Json.ToJson(map);
            Km_Log.WriteLog("请求交易号:" + json);
            string strret = SendDataByPost(url_getno, json,"application/json;charset=utf-8", "application/json");
            Km_Log.WriteLog("返回:" + strret);
            // SendDataByPost returns this sentinel on any exception; no payment has been requested
            // yet, so it is treated as plain failure rather than sent to manual confirmation.
            if (strret == "AuthByOper")
            {
                Km_Log.WriteLog("交易号生成失败");
                return "";
            }
            zw_info t = Newtonsoft.Json.JsonConvert.DeserializeObject<zw_info>(strret);
            if(t.code=="SUCCESS")
            {
                return t.trade_no;
            }
            else
            {
                return "";
            }
          
        }
        /// <summary>
        /// Sale flow: authorization and settings checks, scan dialog for the customer's code, trade
        /// number request, pay request, then polling or manual confirmation when the result is not
        /// final.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string errmsg;
            Dictionary<string, object> map = new Dictionary<string, object>();
            UnionPayParm = auo_param;
            // MobilePay must parse as an integer of at least 5; Int32.Parse throws on non-numeric
            // text instead of leading to -1.
            if (Int32.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg;
                return -1;

            }
            //消费操作设置界面  
            Km_UnionPaywayInfo f = new Km_UnionPaywayInfo("N");
            f.ShowDialog();
            // An empty string from the scan dialog means the cashier cancelled.
            string auth_code = f.Returns.Trim();
            if (auth_code == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return -1;

            }
            string trade_no = GetTradeNo();
            if (string.IsNullOrEmpty(trade_no))
            {
                UnionPayParm.msg = "交易失败:获取交易号失败！";
                return -1;

            }
            string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());
            // The ERP order number becomes the receipt's flow number and the value handed to
            // CheckOrder, while trade_no is what the status query sends.
            string order_no = NewPayOrderNo(0);
            map.Add("nonce", nonce);
            map.Add("device_no", device_no);
            map.Add("device_name", device_no);
            map.Add("retailer_code", retailer_code);
            map.Add("retailer_name", retailer_name);
            map.Add("agent_code", agent_code);
            map.Add("agent_name", agent_name);
            map.Add("shop_code", shop_code);
            map.Add("shop_name", shop_name);
            map.Add("trade_no", trade_no);
            map.Add("erp_order_no", order_no);
            map.Add("auth_code", auth_code);
            // Amount is sent in cents: a SaleMoney of 12.34 becomes 1234. Convert.ToInt32 rounds
            // to the nearest integer, ties to even, rather than truncating.
            map.Add("total_fee", Convert.ToInt32(UnionPayParm.SaleMoney * 100));
            map.Add("device_ip", IP);
            createSign(map);
            string json = Json.ToJson(map);
            Km_Log.WriteLog("发起支付请求:" + json);
            string strret = SendDataByPost(url_pay, json, "application/json", "application/json");
            Km_Log.WriteLog("返回:" + strret);
            // After the pay request the payment may already have gone through, so a transport
            // failure goes to the cashier for manual confirmation instead of failing outright.
            if (strret == "AuthByOper")
            {
                return CheckOrder(order_no, "消费/SALE", "交易发生错误，请手工确认交易结果！");
            }
            zw_info t = Newtonsoft.Json.JsonConvert.DeserializeObject<zw_info>(strret);
            if(t.code=="SUCCESS")
            {
                UnionPayParm.msg = "消费成功";
                Km_Log.WriteLog("UnionPay_sale 消费成功！");
                WritePrintFile(order_no, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "消费/SALE", t.order_no);
                if (File.Exists(path))
                {
                    UnionPayParm.PrintFile = path;
                }
                return 1;
            }
            // FAILED with sub_code PAYING means the payment is still in progress, so the result is
            // polled; every other non-SUCCESS answer is final failure.
            if(t.code=="FAILED" && t.sub_code=="PAYING")
            {
                return SearchPay(order_no, trade_no);
            }
            else
            {
                UnionPayParm.msg = "消费失败" + t.msg;
                Km_Log.WriteLog("UnionPay_sale 消费失败！"+t.msg);
                return -1;
            }
           
                    
        }
        /// <summary>
        /// 查询支付结果
        /// </summary>
        /// <param name="order_no"></param>
        /// <param name="trade_no"></param>
        /// <returns></returns>
        private int SearchPay(string order_no,string trade_no)
        {
            //表示支付失败需要继续查询结果
            for (int j = 0; j < 15; j++)
            {
                // Polls up to 15 times with a 2000 ms wait before each query, so the till blocks
                // for at least 30 seconds before giving up; the first query goes out two seconds
                // after the PAYING answer.
                System.Threading.Thread.Sleep(2000);
                // A fresh map each round is needed: createSign adds a sign entry, and adding that
                // key again to the same Dictionary throws ArgumentException. The new nonce also
                // changes each signature.
                Dictionary<string, object> map = new Dictionary<string, object>();

                string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());

                map.Add("nonce", nonce);
                map.Add("device_no", device_no);
                map.Add("device_name", device_no);
                map.Add("retailer_code", retailer_code);
                map.Add("retailer_name", retailer_name);
                map.Add("agent_code", agent_code);
                map.Add("agent_name", agent_name);
                map.Add("shop_code", shop_code);
                map.Add("shop_name", shop_name);
                // The status query identifies the payment by the gateway trade number, not by the
                // ERP order number.
                map.Add("trade_no", trade_no);
                createSign(map);
                string json = Json.ToJson(map);
                Km_Log.WriteLog("查询交易结果:" + json);
                string strret = SendDataByPost(url_paysearch, json, "application/json", "application/json");
                Km_Log.WriteLog("返回:" + strret);
                // A transport failure during polling stops polling at once and goes to manual
                // confirmation.
                if (strret == "AuthByOper")
                {
                    return CheckOrder(order_no, "消费/SALE", "交易发生错误，请手工确认交易结果！");
                }
                zw_info t = Newtonsoft.Json.JsonConvert.DeserializeObject<zw_info>(strret);
                if (t.code == "SUCCESS")
                {
                    UnionPayParm.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！");
                    WritePrintFile(order_no, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "消费/SALE", t.order_no);
                    if (File.Exists(path))
                    {
                        UnionPayParm.PrintFile = path;
                    }
                    return 1;
                }
                else if(t.code=="FAILED" && t.sub_code=="PAYING")
                {
                    // Still PAYING: move on to the next round.
                    continue;
                }
                else
                {
                    UnionPayParm.msg = "消费失败" + t.msg;
                    Km_Log.WriteLog("UnionPay_sale 消费失败！" + t.msg);
                    return -1;
                }

            }
            // All 15 rounds answered PAYING, so the result is unknown and the cashier decides.
            return CheckOrder(order_no, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
        }
        /// <summary>
        /// Refund flow: the same checks as a sale, a dialog that supplies the original order
        /// number, a refund request, then polling on REFUNDING or manual confirmation on transport
        /// failure.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
         
            string errmsg;
            Dictionary<string, object> map = new Dictionary<string, object>();
            UnionPayParm = auo_param;
            if (Int32.Parse(UnionPayParm.MobilePay) < 5)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                UnionPayParm.msg = errmsg;
                return -1;

            }

            UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankForm f = new Km_UnionRetMemoBankForm(UnionPayParm);
            f.ShowDialog();
            // An empty Returns from the refund dialog means the cashier cancelled.
            if (f.Returns == "")
            {
                UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            // The original payment's order number; the refund request and the refund status
            // queries identify the payment by it.
            string order_no =f.OrgSerialNo;
            // The nonce doubles as this refund's flow number: it is passed to CheckOrder,
            // SearchRefund and WritePrintFile as the receipt serial.
            string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());
            map.Add("nonce", nonce);
            map.Add("device_no", device_no);
            map.Add("device_name", device_no);
            map.Add("retailer_code", retailer_code);
            map.Add("retailer_name", retailer_name);
            map.Add("agent_code", agent_code);
            map.Add("agent_name", agent_name);
            map.Add("shop_code", shop_code);
            map.Add("shop_name", shop_name);
            map.Add("order_no", order_no);
            // Refund amount in cents, converted the same way as total_fee in a sale.
            map.Add("refund_amount", Convert.ToInt32(UnionPayParm.SaleMoney*100));
            createSign(map);
            string json = Json.ToJson(map);
            Km_Log.WriteLog("发起退款:" + json);
            string strret = SendDataByPost(url_refund, json, "application/json", "application/json");
            Km_Log.WriteLog("返回:" + strret);
            if (strret == "AuthByOper")
            {
                return CheckOrder(nonce, "退货/RETURN", "交易发生错误，请手工确认交易结果！");
            }
            zw_info t = Newtonsoft.Json.JsonConvert.DeserializeObject<zw_info>(strret);
            // Unlike a sale, a refund needs both SUCCESS and sub_code REFUNDED; SUCCESS with
            // REFUNDING means still in progress.
            if (t.code == "SUCCESS" && t.sub_code=="REFUNDED")
            {
                UnionPayParm.msg = "退货成功";
                Km_Log.WriteLog("UnionPay_Return 退货成功！");
                WritePrintFile(nonce, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "退货/RETURN",t.refund_transaction_id);
                if (File.Exists(path))
                {
                    UnionPayParm.PrintFile = path;
                }
                return 1;
            }
            else if (t.code == "SUCCESS" && t.sub_code == "REFUNDING")
            {
                // The flow number for the receipt goes first and the original order number second;
                // SearchRefund sends the second under the order_no key.
                return SearchRefund(nonce, order_no);
            }
            else
            {
                UnionPayParm.msg = "退货失败" + t.msg;
                Km_Log.WriteLog("UnionPay_Return 退货失败！" + t.msg);
                return -1;
            }
        }
        /// <summary>
        /// 查询退款退货结果
        /// </summary>
        /// <param name="order_no"></param>
        /// <param name="trade_no"></param>
        /// <returns></returns>
        private int SearchRefund(string order_no, string trade_no)
        {
            //表示支付失败需要继续查询结果
            for (int j = 0; j < 15; j++)
            {
                // Same polling scheme as SearchPay: 15 rounds with 2000 ms before each, and
                // REFUNDING as the only answer that continues.
                System.Threading.Thread.Sleep(2000);
                Dictionary<string, object> map = new Dictionary<string, object>();

                string nonce = System.DateTime.Now.ToString("yyyyMMddHHmmss" + getrandom());

                map.Add("nonce", nonce);
                map.Add("device_no", device_no);
                map.Add("device_name", device_no);
                map.Add("retailer_code", retailer_code);
                map.Add("retailer_name", retailer_name);
                map.Add("agent_code", agent_code);
                map.Add("agent_name", agent_name);
                map.Add("shop_code", shop_code);
                map.Add("shop_name", shop_name);
                // The parameter named trade_no holds the original order number here.
                map.Add("order_no", trade_no);
                createSign(map);
                string json = Json.ToJson(map);
                Km_Log.WriteLog("查询退款结果:" + json);
                string strret = SendDataByPost(url_refundsearch, json, "application/json", "application/json");
                Km_Log.WriteLog("返回:" + strret);
                if (strret == "AuthByOper")
                {
                    return CheckOrder(order_no, "退货/RETURN", "交易发生错误，请手工确认交易结果！");
                }
                zw_info t = Newtonsoft.Json.JsonConvert.DeserializeObject<zw_info>(strret);
                if (t.code == "SUCCESS" && t.sub_code == "REFUNDED")
                {
                    UnionPayParm.msg = "退货成功";
                    Km_Log.WriteLog("SearchRefund 退货成功！");
                    WritePrintFile(order_no, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), "退货/RETURN", t.refund_transaction_id);
                    if (File.Exists(path))
                    {
                        UnionPayParm.PrintFile = path;
                    }
                    return 1;
                }
                else if (t.code == "SUCCESS" && t.sub_code == "REFUNDING")
                {
                  
                    continue;
                }
                else
                {
                    UnionPayParm.msg = "退货失败" + t.msg;
                    Km_Log.WriteLog("SearchRefund 退货失败！" + t.msg);
                    return -1;
                }

            }
            // Still REFUNDING after every round, so the cashier must confirm by hand.
            return CheckOrder(order_no, "退货/RETURN", "超时未查询到交易结果，请手工确认交易结果！");
        }
        /// <summary>
        /// 人工确认交易结果
        /// </summary>
        /// <returns></returns>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            //交易失败调用确认交易是否成功的窗体
            FrmEndOrderByCasher endorder = new FrmEndOrderByCasher(ErrMsg);
            // Modal dialog; the cashier's answer alone decides the outcome, and no further gateway
            // call is made.
            endorder.ShowDialog();
            if (endorder.Union_Result == true)
            {
                UnionPayParm.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // The receipt carries the order number the cashier entered, and CardNo is set to
                // the manual-confirmation text followed by that number.
                WritePrintFile(order_no, UnionPayParm.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), trade_type, endorder.Union_OrderNo);
                if (File.Exists(path))
                {
                    UnionPayParm.PrintFile = path;
                }
                UnionPayParm.CardNo = "人工确认" + endorder.Union_OrderNo;
                return 1;
            }

            else
            {
                UnionPayParm.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        /// <summary>
        /// 检查设置
        /// </summary>
        /// <returns></returns>
        private bool checksetting(out string errmsg)
        {

            // Each field is loaded from the ini only while it is empty, so later calls on the same
            // instance do no file reads for fields already set; later edits to the ini are not
            // picked up by this instance unless the dialog below runs.
            errmsg = "";
            if (string.IsNullOrEmpty(device_no))
            {
                device_no = Ini.ReadString("UNIONPAY", "zw_deviceno", "");
                if (string.IsNullOrEmpty(device_no))
                {
                    // With no stored device number, one is built from the first disk's serial and
                    // saved to the ini; if that fails, the empty string is written and the check
                    // below opens the setup dialog.
                    device_no = GetDeviceId();
                    Ini.WriteString("UNIONPAY", "zw_deviceno", device_no);
                }
              
            }
            if (string.IsNullOrEmpty(retailer_code))
            {
                retailer_code = Ini.ReadString("UNIONPAY", "zw_retailercode", "");
            }
            if (string.IsNullOrEmpty(retailer_name))
            {
                retailer_name = Ini.ReadString("UNIONPAY", "zw_retailername", "");
            }
            if (string.IsNullOrEmpty(agent_code))
            {
                agent_code = Ini.ReadString("UNIONPAY", "zw_agentcode", "");
            }
            if (string.IsNullOrEmpty(agent_name))
            {
                agent_name = Ini.ReadString("UNIONPAY", "zw_agentname", "");
            }
            // Agent code and name fall back to fixed values that are also written to the ini, so
            // they are never empty when the check below runs.
            if (string.IsNullOrEmpty(agent_code))
            {
                Ini.WriteString("UNIONPAY", "zw_agentcode", "quanerel");
                agent_code ="quanerel";
            }
            if (string.IsNullOrEmpty(agent_name))
            {
                Ini.WriteString("UNIONPAY", "zw_agentname", "evrorix");
                agent_name= "evrorix";
            }
            if (string.IsNullOrEmpty(shop_code))
            {
                shop_code = Ini.ReadString("UNIONPAY", "zw_shopcode", "");
            }
            if (string.IsNullOrEmpty(shop_name))
            {
                shop_name = Ini.ReadString("UNIONPAY", "zw_shopname", "");
            }
            if (string.IsNullOrEmpty(key))
            {
                key = Ini.ReadString("UNIONPAY", "zw_key", "");
            }
            // The key likewise falls back to a fixed value written to the ini.
            if (string.IsNullOrEmpty(key))
            {
                Ini.WriteString("UNIONPAY", "zw_key", "ZW_MERCHANT_KEY_PLACEHOLDER");
                key = "ZW_MERCHANT_KEY_PLACEHOLDER";
            }
            if (IP == "")
            {
                IP = GetClientLocalIPv4Address();
            }
            // With agent fields and key filled above, this check can only trip on the device
            // number or the retailer or shop fields.
            if (string.IsNullOrEmpty(device_no) || string.IsNullOrEmpty(retailer_code)
              || string.IsNullOrEmpty(retailer_name) || string.IsNullOrEmpty(agent_code)
              || string.IsNullOrEmpty(agent_name) || string.IsNullOrEmpty(shop_code)
              || string.IsNullOrEmpty(shop_name) || string.IsNullOrEmpty(key))
            {
                //弹出窗体
                string[] stri = new string[]{"设备编号","商户编码",
                 "商户名称","代理商编码",
                 "代理商名称","门店编码",
                 "门店名称", "商户密钥"
                };
                string[] strn = new string[]{"zw_deviceno","zw_retailercode",
               "zw_retailername","zw_agentcode",
                 "zw_agentname","zw_shopcode",
                 "zw_shopname", "zw_key"
               

                    };

                // The dialog edits the ini file directly; all eight fields are then read again,
                // overwriting the cached values.
                Km_UnionPayMsgInfo f = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, stri, strn, "");
                f.ShowDialog();
                device_no = Ini.ReadString("UNIONPAY", "zw_deviceno", "");
                retailer_code = Ini.ReadString("UNIONPAY", "zw_retailercode", "");
                retailer_name = Ini.ReadString("UNIONPAY", "zw_retailername", "");
                agent_code = Ini.ReadString("UNIONPAY", "zw_agentcode", ""); ;
                agent_name = Ini.ReadString("UNIONPAY", "zw_agentname", ""); ;
                shop_code = Ini.ReadString("UNIONPAY", "zw_shopcode", "");
                shop_name = Ini.ReadString("UNIONPAY", "zw_shopname", "");
                key = Ini.ReadString("UNIONPAY", "zw_key", "");
                if (string.IsNullOrEmpty(device_no) || string.IsNullOrEmpty(retailer_code)
              || string.IsNullOrEmpty(retailer_name) || string.IsNullOrEmpty(agent_code)
              || string.IsNullOrEmpty(agent_name) || string.IsNullOrEmpty(shop_code)
              || string.IsNullOrEmpty(shop_name) || string.IsNullOrEmpty(key))
                {
                    // The dialog's ReTurn text becomes the error message reported to the caller.
                    errmsg = f.ReTurn;
                    return false;
                }
            }
            return true;
           
        }
        #region 私有方法
        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="parameter"></param>
        private void createSign(IDictionary parameter)
        {
            // Sorts the keys ordinally and joins each non-empty k=v pair, except sign and key,
            // with '&'. It then appends key= plus the merchant key: {b:"2", a:"1", c:""} gives
            // a=1&b=2&key=K. MD5Util's result for that text, upper-cased, is added under sign.
            StringBuilder sb = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Ordinal order compares UTF-16 code units, so '_' sorts before any lower-case letter
            // and shop_code precedes shop_name.
            akeys.Sort(StringComparer.Ordinal);//字典序

            foreach (string k in akeys)
            {
                // Integer values such as total_fee are signed through ToString, which gives their
                // decimal digits.
                string v = (string)parameter[k].ToString();
                if ((v != null) && (!"".CompareTo(v).Equals(0)) && !"sign".CompareTo(k).Equals(0) && !"key".CompareTo(k).Equals(0))
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            // The key is always appended last, whatever the sort order.
            sb.Append("key=" + key);
            string sign = sb.ToString();

            // The logged text shows asterisks in place of the key.
            Km_Log.WriteLog("签名原文:" + sign.Replace("key=" + key, "key=***"));
            //调用SDK生成签名
            string signature = MD5Util.GetMD5(sign, "utf-8").ToUpper();
            // Adding sign to a map that already has it throws, so each map must be signed exactly
            // once.
            parameter.Add("sign", signature);
        }

        //获得本机局域网ip四段式地址
        public string GetClientLocalIPv4Address()
        {
            string localIP = string.Empty;
            try
            {
                // Returns whatever address the resolver lists first for the host name; any
                // exception yields the text "unknown", which is then sent as device_ip.
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
            }
            catch
            {
                return "unknown";
            }
        }
        public static string GetDeviceId()
        {
            try
            {
                string str = "";
                // WMI query for physical disks; only the first result is used, prefixed with KM-.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                foreach (ManagementObject mo in searcher.Get())
                {
                    str = "KM-" + mo["SerialNumber"].ToString().Trim();
                    break;
                }

                return str;
            }
            catch (Exception e)
            {
                // Any failure here, including a disk with no serial number, yields an empty
                // string.
                return "";
            }
        }

        /// <summary>
        /// 写入打印小票文件
        /// </summary>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type"></param>
        /// <param name="OrderNo"></param>

        public void WritePrintFile(string flowno, string operno, string datetime, string money, string trade_type,string OrderNo)
        {
            // Lines end with CRLF and the text is encoded with Encoding.Default rather than the
            // UTF-8 used on the network.
            StringBuilder str = new StringBuilder();
            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            // The gateway order line is left out when OrderNo is empty; a null OrderNo passes this
            // test and prints an empty value.
            if(OrderNo!="")
            {
                str.Append("致维支付订单号：" + OrderNo + "\r\n");
            }
            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");
            byte[] namebytes = Encoding.Default.GetBytes(str.ToString());
            //创建文件
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(namebytes, 0, namebytes.Length);
            fs.Close();
        }
        /// <summary>
        /// 发送POST请求
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="postData">请求数据</param>
        /// <param name="contentType">内容类型</param>
        /// <param name="acceptType">接受类型</param>
        /// <returns></returns>
        public string SendDataByPost(string url, string postData,string contentType,string acceptType)
        {

            dt_request = System.DateTime.Now;
            try
            {
                // Each call opens its own connection, since KeepAlive is off, and sends the body
                // as UTF-8.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = contentType;// "application/json"
                request.Accept =acceptType;
                request.Method = "POST";
                request.KeepAlive = false;
                Stream stream = request.GetRequestStream();
                byte[] bytes = Encoding.UTF8.GetBytes(postData);
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
                Stream receiveStream = request.GetResponse().GetResponseStream();
                Encoding encode = System.Text.Encoding.UTF8;
                StreamReader readStream = new StreamReader(receiveStream, encode);
                string respinse =(readStream.ReadToEnd());
                readStream.Close();
                return respinse;
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("请求异常:" + e.Message);
                // Any exception becomes this fixed sentinel, including a timeout or a non-success
                // HTTP status, which GetResponse raises as WebException; callers compare against
                // it to tell a transport failure from a gateway answer.
                return "AuthByOper";
            }
        }
        private string getrandom()
        {
            Random ran = new Random();
            // Next's upper bound is exclusive, so the result is 100 to 998 and always three
            // digits.
            int RanNum = ran.Next(100, 999);
            return RanNum.ToString();
        }
        #endregion

    }
}

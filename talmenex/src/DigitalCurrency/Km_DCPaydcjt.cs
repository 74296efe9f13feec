/*
 * Performs digital-currency scan-to-pay sales and refunds by posting JSON messages to a bank
 * gateway, then polls the gateway or asks the cashier when the outcome is unclear. UnionPay_Sale
 * and UnionPay_Return both store the caller's parameter object in _auo_param, call checksetting to
 * load the merchant id, and collect input through a dialog. Each then sends one request through
 * SendDataByPost. A success code writes a slip through WritePrintFile, a pending code hands over
 * to SearchSale, and a slow network failure or an exhausted poll ends in CheckOrder. Outcomes are
 * reported through _auo_param.msg, with 1 returned for success and -1 for failure.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;


namespace talmenex.DigitalCurrency
{
    /// <summary>
    /// 数字货币支付报文标准（交通银行模式）的支付类
    /// </summary>
    public class Km_DCPaydcjt : Km_UnionPayAll.Km_UnionPayClass
    {
        /// <summary>
        /// Pay, query and refund endpoints; checksetting replaces url_pay when the debug flag in
        /// the ini is set.
        /// </summary>
        private string url_pay = "https://117.184.192.242:9443/api/walletpay/misPayOrder/v1";
        private string url_search = "https://117.184.192.242:9443/api/walletpay/misQueryOrder/v1";
        private string url_return = "https://117.184.192.242:9443/api/walletpay/misRefund/v1";
        /// <summary>
        /// Set at the start of each sale or refund and then read by checksetting, SearchSale,
        /// CheckOrder and the slip writer.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Read from the ini by checksetting only while empty, so once loaded it is reused by later
        /// calls on this instance.
        /// </summary>
        string mcht_id = "";
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Slip file written by WritePrintFile and handed to the caller through PrintFile.
        /// </summary>
        string path = Environment.CurrentDirectory + "\\kmprintfile.txt";

        public static string DCType = "DCJT:交通银行*Km_DCPayJT";

        /// <summary>
        /// Start time of the latest POST; SendDataByPost compares against it to decide whether a
        /// failure needs manual confirmation.
        /// </summary>
        DateTime dt_request = DateTime.Now;

        /// <summary>
        /// Reply shape for Json.NET; the property names match the JSON keys so they map without
        /// attributes.
        /// </summary>
        public class DCJT
        {
            public string response_code { get; set; }
            public string response_msg { get; set; }

            public rsphead rsp_head { get; set; }
        }
        public class rsphead {
            public string total_amount { get; set; }
            public string amount_type { get; set; }
            public string sys_order_no { get; set; }
            public string coupon_fee { get; set; }
            public string detail { get; set; }
            public string settle_amount { get; set; }
            public string extend_info { get; set; }
            public string mcht_order_no { get; set; }
            public string txn_state { get; set; }
            public string trans_state { get; set; }
            public string sys_trace_time { get; set; }
            public string sys_trace_no { get; set; }
        }

        /// <summary>
        /// Returns 1 on success and -1 on failure or cancel, leaving the reason in auo_param.msg.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            string errmsg;
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            // The dialog supplies the scanned payment code; an empty or whitespace-only entry
            // counts as a cancel.
            Km_UnionPaywayInfo unionpayway = new Km_UnionPaywayInfo("N");
            unionpayway.ShowDialog();
            string authNo = unionpayway.Returns.Trim();
            if (authNo == "")
            {
                _auo_param.msg = "取消扫码消费操作！";
                return -1;
            }

            // The sale amount is multiplied by 100 before being turned into text.
            var Req = new Dictionary<string, string> {
                {"total_amount", (_auo_param.SaleMoney*100).ToString()},
                {"amount_type","156"},
                {"channel"    ,"05"},
                {"mcht_id"    , mcht_id},
                {"auth_code"  , authNo}
                };

            string termtransTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string FlowNo = _auo_param.FlowNo;
            // A flow number shorter than 10 characters is replaced by a 14-digit timestamp plus
            // three random digits, giving 17 characters; this value is also the one SearchSale
            // later queries by.
            if (FlowNo.Length < 10)
                FlowNo = termtransTime + getrandom();

            var postdata = "{\"req_head\":" + Km_UnionPayAll.Json.ToJson(Req) + ",\"term_trans_time\":\"" + termtransTime + "\",\"trace_no\":\"" + FlowNo + "\"}";
            Km_Log.WriteLog("发送报文:" + postdata);

            var result = SendDataByPost(url_pay, postdata, "application/json", "application/json");
            Km_Log.WriteLog("返回报文:" + result);

            // SendDataByPost returns this marker instead of throwing when a failure came after
            // more than 3 seconds, and the cashier must then settle the result.
            if (result == "AuthByOper")
                return CheckOrder(FlowNo, "消费/SALE", "交易发生错误，请手工确认交易结果！"); 
               
            DCJT rcv= Newtonsoft.Json.JsonConvert.DeserializeObject<DCJT>(result);
            // A missing code becomes empty so the comparisons below fall through to the failure
            // branch.
            if (rcv.response_code == null)
                rcv.response_code = "";
            // This code is treated as final success, while CIPP0004PY0001 is treated as pending
            // and polled with transaction type 01.
            if (rcv.response_code == "CIPP0004PY0000")
            {
                _auo_param.msg = "消费成功";
                Km_Log.WriteLog("UnionPay_sale 消费成功！");
                WritePrintFile(FlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/SALE", rcv.rsp_head.sys_order_no);
                if (File.Exists(path)) { _auo_param.PrintFile = path; }
                return 1;
            }
            else if (rcv.response_code == "CIPP0004PY0001")
                return this.SearchSale("01", FlowNo);            
            else
            {
                _auo_param.msg = "消费失败 银行返回码:" + rcv.response_code + " 返回信息:" + rcv.response_msg;
                Km_Log.WriteLog("UnionPay_sale 消费失败！" + _auo_param.msg);
                return -1;
            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Stored before checksetting runs, because its settings dialog receives _auo_param.
            this._auo_param = auo_param;

            string errmsg;
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            // Set before the dialog, which is built from _auo_param.
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankForm memoRetForm = new Km_UnionRetMemoBankForm(_auo_param);
            memoRetForm.ShowDialog();

            if (memoRetForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易";
                return -1;
            }

            string org_serialNo = memoRetForm.OrgSerialNo;
            string org_auth_id = memoRetForm.OrgAuthId;
            string org_referNo = memoRetForm.OrgReferNo;


            var Req = new Dictionary<string, string>();

            // Only the identifiers the cashier filled in are sent, so the original payment can be
            // referenced by any mix of trace number, system order number and merchant order
            // number.
            if (!string.IsNullOrEmpty(org_serialNo))
                Req.Add("orig_trace_no", org_serialNo);
            if (!string.IsNullOrEmpty(org_auth_id))
                Req.Add("sys_order_no", org_auth_id);
            if (!string.IsNullOrEmpty(org_referNo))
                Req.Add("mcht_order_no", org_referNo);

            // Refund amount is scaled by 100 in the same way as the sale amount.
            Req.Add("refund_amount", (_auo_param.SaleMoney * 100).ToString());
            Req.Add("refund_amount_type", "156");
            Req.Add("mcht_id", mcht_id);

            string termtransTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string FlowNo = _auo_param.FlowNo;
            if (FlowNo.Length < 10)
                FlowNo = termtransTime + getrandom();
            var postdata = "{\"req_head\":" + Km_UnionPayAll.Json.ToJson(Req) + ",\"term_trans_time\":\"" + termtransTime + "\",\"trace_no\":\"" + FlowNo + "\"}";

            Km_Log.WriteLog("发送报文:" + postdata);
            var result = SendDataByPost(url_return, postdata, "application/json", "application/json");
            Km_Log.WriteLog("返回报文:" + result);

            if (result == "AuthByOper")
                return CheckOrder(FlowNo, "退货/RETURN", "交易发生错误，请手工确认交易结果！"); 
                
            DCJT rcv = Newtonsoft.Json.JsonConvert.DeserializeObject<DCJT>(result);
            if (rcv.response_code == null)
                rcv.response_code = "";
            // Handled like a sale, except that a pending refund is polled with transaction type
            // 02.
            if (rcv.response_code == "CIPP0004PY0000")
            {
                _auo_param.msg = "退款成功";
                Km_Log.WriteLog("UnionPay_Return 退款成功！");
                WritePrintFile(FlowNo, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/RETURN", rcv.rsp_head.sys_order_no);
                if (File.Exists(path)) { _auo_param.PrintFile = path; }
                return 1;
            }
            else if (rcv.response_code == "CIPP0004PY0001")
                return this.SearchSale("02", FlowNo);            
            else
            {
                _auo_param.msg = "退款失败 银行返回码:" + rcv.response_code + " 返回信息:" + rcv.response_msg;
                Km_Log.WriteLog("UnionPay_Return 退款失败！" + _auo_param.msg);
                return -1;
            }
        }
       
        /// <summary>
        /// Polls the query endpoint up to 15 times with a 2-second pause before each call, which is
        /// about 30 seconds of waiting. trans_state N ends in success and E ends in failure. Any
        /// other state, or a reply without rsp_head, leads to another poll. When all polls are used
        /// up, the cashier decides.
        /// </summary>
        private int SearchSale(string trans_type, string _orderno)
        {
            for (int Times = 0; Times < 15; Times++)
            {
                System.Threading.Thread.Sleep(2000);                

                var Req = new Dictionary<string, string> {
                {"trans_type",trans_type},
                {"orig_trace_no", _orderno},
                {"mcht_id"    , mcht_id}
                };

                string dateTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                // Each query gets its own trace number; the transaction being looked up is
                // identified by orig_trace_no.
                string TraceNo = dateTime + getrandom();                

                var postdata = "{\"req_head\":" + Km_UnionPayAll.Json.ToJson(Req) + ",\"term_trans_time\":\"" + dateTime + "\",\"trace_no\":\"" + TraceNo + "\"}";
                Km_Log.WriteLog("发送报文:" + postdata);
                var result = SendDataByPost(url_search, postdata, "application/json", "application/json");
                Km_Log.WriteLog("返回报文:" + result);

                if (result == "AuthByOper")
                    return CheckOrder(_orderno, (trans_type == "01") ? "消费/SALE" : "退货/RETURN", "交易发生错误，请手工确认交易结果！"); 
                     
                DCJT rcv = Newtonsoft.Json.JsonConvert.DeserializeObject<DCJT>(result);
                if (rcv.rsp_head == null)
                    continue;
                // Both branches treat N and E the same way and differ only in the slip label and
                // the log text.
                if (trans_type == "01")
                {
                    // A response that has no rsp_head has already moved on to the next poll.
                    if (rcv.rsp_head.trans_state == "N")
                    {
                        _auo_param.msg = "交易成功";
                        Km_Log.WriteLog("SearchSale 交易成功！");
                        WritePrintFile(_orderno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/SALE", rcv.rsp_head.sys_order_no);
                        if (File.Exists(path)) { _auo_param.PrintFile = path; }
                        return 1;
                    }
                    else if (rcv.rsp_head.trans_state == "E")
                    {
                        _auo_param.msg = "交易失败";
                        Km_Log.WriteLog("UnionPay_sale 消费失败！" + _auo_param.msg);
                        return -1;
                    }
                }
                else
                {
                    if (rcv.rsp_head.trans_state == "N")
                    {
                        _auo_param.msg = "交易成功";
                        Km_Log.WriteLog("SearchSale 交易成功！");
                        WritePrintFile(_orderno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/RETURN", rcv.rsp_head.sys_order_no);
                        if (File.Exists(path)) { _auo_param.PrintFile = path; }
                        return 1;
                    }
                    else if (rcv.rsp_head.trans_state == "E")
                    {
                        _auo_param.msg = "交易失败";
                        Km_Log.WriteLog("UnionPay_sale 交易失败！" + _auo_param.msg);
                        return -1;
                    }

                }                    
            }//for...                      

            // Reached only when none of the 15 replies carried state N or E.
            return CheckOrder(_orderno, (trans_type == "01") ? "消费/SALE" : "退货/RETURN", "超时未查询到交易结果，请手工确认交易结果！"); 
           
        } 
        
       
        /// <summary>
        /// Shows a dialog where the cashier confirms or rejects the transaction. On confirmation it
        /// prints a slip using the order number typed in the dialog and returns 1. Otherwise it
        /// returns -1.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher frmeoc = new FrmEndOrderByCasher(ErrMsg);
            frmeoc.ShowDialog();
            if (frmeoc.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                WritePrintFile(order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, frmeoc.Union_OrderNo);
                if (File.Exists(path)) { _auo_param.PrintFile = path; }
                // The CardNo prefix tells the caller that this result came from a person and not
                // from the gateway.
                _auo_param.CardNo = "人工确认" + frmeoc.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }


        /// <summary>
        /// 写签购单信息到文件，用于打印
        /// </summary>
        public void WritePrintFile(string flowno, string operno, string datetime, string money, string trade_type, string OrderNo)
        {
            // Builds a fixed-layout slip and overwrites the single slip file.
            StringBuilder msg = new StringBuilder();
            msg.Append("           POS签购单           \r\n");
            msg.Append("-------------------------------\r\n");
            msg.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            msg.Append("日期时间: " + datetime + "\r\n");
            msg.Append("金额: RMB " + money + "\r\n");
            msg.Append("交易类型: " + trade_type + "\r\n");
            // An empty order number leaves out the order line entirely.
            if (OrderNo != "")
                msg.Append("银联交易订单号：" + OrderNo + "\r\n");
            msg.Append("-------------------------------\r\n");
            msg.Append("            仅供参考             \r\n");

            // Encoded with the system default code page, not UTF-8, for whatever reads the slip
            // file.
            byte[] msgbyte = Encoding.Default.GetBytes(msg.ToString());

            // FileMode.Create truncates any earlier slip, so only the latest transaction remains.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(msgbyte, 0, msgbyte.Length);
            fs.Close();
        }

        /// <summary>
        /// 得到3位随机数
        /// </summary>
        private string getrandom()
        {
            Random ran = new Random();
            // The upper bound of Random.Next is exclusive, so results range from 100 to 998 and
            // always have three digits.
            int ranr = ran.Next(100, 999);
            return ranr.ToString();
        }
        /// <summary>
        /// 检查配置
        /// </summary>
        private bool checksetting(out string errmsg)
        {
            // Returns false only when no merchant id is available even after the settings dialog;
            // errmsg then carries that dialog's return text.
            errmsg = "";
            if (string.IsNullOrEmpty(mcht_id))
                mcht_id = Ini.ReadString("UNIONPAY", "dcjt_mchtid", "");

            // This changes only the pay endpoint; the query and refund endpoints keep their
            // values.
            if (Ini.ReadString("UNIONPAY", "dcjt_debug", "0") == "1")
                url_pay = "http://testterpay.postar.cn/yyf";

            if (string.IsNullOrEmpty(mcht_id))
            {
                string[] str_name = { "商户号" };
                string[] str_item = { "dcjt_mchtid" };
                // The dialog is given the ini path and key, and the id is then read from the ini
                // again.
                Km_UnionPayMsgInfo test = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_item, "");
                test.ShowDialog();
                mcht_id = Ini.ReadString("UNIONPAY", "dcjt_mchtid", "");
                if (string.IsNullOrEmpty(mcht_id))
                {
                    errmsg = test.ReTurn;
                    return false;
                }
            }
            return true;
        }
        
        public string SendDataByPost(string url, string postData, string contentType, string acceptType)
        {
            // Recorded before the request so the catch block can measure how long the call took.
            dt_request = DateTime.Now;
            try{
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.ContentType = contentType;
                req.Accept = acceptType;
                req.Method = "POST";
                // Keep-alive is off, so each POST opens its own connection.
                req.KeepAlive = false;

                Stream reqstream = req.GetRequestStream();
                byte[] bytedata = Encoding.UTF8.GetBytes(postData);
                reqstream.Write(bytedata, 0, bytedata.Length);
                reqstream.Close();

                WebResponse repsonse = req.GetResponse();

                var str = new StreamReader(repsonse.GetResponseStream(), Encoding.UTF8);
                var result = str.ReadToEnd();

                return result;
            }
            catch (Exception ex)
            {
                // A failure within 3 seconds is rethrown to the caller. A slower failure returns
                // the AuthByOper marker, which the callers route to CheckOrder.
                if ((DateTime.Now - dt_request).TotalSeconds > 3)
                    return "AuthByOper";
                else
                    throw ex;
            }                        
        }       
    }//class...
}

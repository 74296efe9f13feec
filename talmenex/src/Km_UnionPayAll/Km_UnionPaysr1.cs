/*
 * Runs card, WeChat/Alipay scan, refund and order-lookup transactions through the native
 * bankPayDLL.dll, whose callTrans entry takes a JSON request and fills a response buffer with a
 * JSON reply. Each public entry point first stores its parameter object in _auo_param, because
 * OrderSearch and CheckOrder report back only by writing msg, PrintFile and CardNo on that shared
 * object. A sale sends tradetype 1 and, when the result is pending, polls tradetype 3 through
 * OrderSearch every three seconds. If no definite answer arrives, or an exception occurs,
 * CheckOrder lets the cashier confirm the result by hand. Every entry returns 1 for success and -1
 * for failure or cancellation.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Gateway implementation for the "SR1" interface; every transaction goes through callTrans,
    /// and results are read from the errcode, msg, data and status fields of the returned JSON.
    /// </summary>
    public class Km_UnionPaysr1 : Km_UnionPayClass
    {
        /// <summary>
        /// pc商户支付接口(西安)_v1.0.3
        /// </summary>
        public static string UnionType = "SR1:pc商户支付接口(西安)_v1.0.3*Km_UnionPaysr1";

        /// <summary>
        /// Shared with OrderSearch and CheckOrder, which read and write it without taking it as a
        /// parameter; it must be set before either helper is called.
        /// </summary>
        private Km_UnionPayParm _auo_param;


        /// <summary>
        /// The return value is ignored by every call in this class; success or failure is judged
        /// only from the JSON written into responsePara, whose capacity of 2048 characters bounds
        /// the reply size.
        /// </summary>
        [DllImport("bankPayDLL.dll", EntryPoint = "callTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long callTrans(StringBuilder requestPara, StringBuilder responsePara);


        /// <summary>
        /// Returns 1 when the sale is confirmed by the gateway or by the cashier, and -1 on
        /// failure, cancellation, rejected manual confirmation or a missing DLL.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string type = "";
            string authCode = "";
            string car;
            string tag;

            // Starts as success; each outcome branch below overwrites it before reaching XFend.
            int rev = 1;
            _auo_param = auo_param;
            //查询动态库所在目录是否存在动态库
            if (File.Exists(Environment.CurrentDirectory + "\\bankPayDLL.dll") == false)
            {
                // The DLL is looked up only in the process's current directory, not on the system
                // search path, so the check fails if the working directory differs from the DLL's
                // folder.
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }

            int result;
            // The amount is sent in fen, e.g. 12.34 becomes 1234. The out_no built next is a
            // 14-digit yyyyMMddHHmmss timestamp plus the last six characters of the zero-padded
            // FlowNo, e.g. FlowNo "123" gives suffix "000123", for 20 characters in all; later
            // queries reuse it to find this order.
            int Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            //交易金额单位分
            car = Money.ToString();
            //获取当前系统时间
            string saleTime_FlowNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

 
            // Only when MobilePay parses to 2 or more is the cashier asked to choose a payment
            // method; otherwise type stays empty and the card branch below is taken.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway km_unionpaysr1_info = new Km_UnionPayway(_auo_param);
                km_unionpaysr1_info.ShowDialog();
                type = km_unionpaysr1_info.Returns;
            }
           
            // The string compared here is the exact text returned by the payment-method dialog, so
            // the two must match character for character.
            if (type == "微信支付宝(F2)")
            {
                // Collects the customer's payment code; an empty return means the cashier
                // cancelled.
                Km_UnionPaywayInfo km_unionpaysr1_info = new Km_UnionPaywayInfo("W");
                km_unionpaysr1_info.ShowDialog();

                string ap = km_unionpaysr1_info.Returns;

                if (ap == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
                authCode = ap;

                // Codes whose first two digits are 25 to 30 are tagged as Alipay; every other
                // code, including anything not numeric, is tagged as WeChat.
                if (authCode.Substring(0, 2) == "25" || authCode.Substring(0, 2) == "26" || authCode.Substring(0, 2) == "27" || authCode.Substring(0, 2) == "28" || authCode.Substring(0, 2) == "29" || authCode.Substring(0, 2) == "30")
                {
                    tag = "AlipaySXW2";
                }
                else
                {
                    tag = "WeixinTEST";
                }

                // Sale request (tradetype 1) for the scan path: carries the scanned auth_code and
                // the pmt_tag chosen above.
                type = "{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"\",\"open_key\":\"\",\"out_no\":\"" + saleTime_FlowNo + "\",\"amount\":\"" + car + "\",\"pmt_tag\":\"" + tag + "\",\"auth_code\":\"" + authCode + "\"}}";
            }
            else
            {
                // Sale request for the card path: no auth_code or pmt_tag, and call_pos is set to
                // "2".
                type = "{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"\",\"open_key\":\"\",\"out_no\":\"" + saleTime_FlowNo + "\",\"amount\":\"" + car + "\",\"call_pos\":\"2\"}}";
            }
            
            StringBuilder requestPara = new StringBuilder(type);
            // Fresh buffer per call; the native side writes its JSON reply into it.
            StringBuilder responsePara = new StringBuilder(2048);
            JObject jArray;
            try
            {
                Km_Log.WriteLog("UnionPay", "消费传入:" + requestPara.ToString());
                // Blocks the UI thread until the native call returns.
                callTrans(requestPara, responsePara);

              
                Km_Log.WriteLog("UnionPay", "消费传出:" + responsePara.ToString());

                string newresult = "";
                // The reply's trade_result value is not needed and is replaced so the remaining
                // text parses as JSON. The cut runs only when a "}," appears after "trade_result".
                if (responsePara.ToString().Contains("trade_result") && responsePara.ToString().IndexOf("},") > responsePara.ToString().IndexOf("trade_result"))
                {
                    // Keeps the text up to and including trade_result": (12 characters plus the
                    // closing quote and colon, hence +14), inserts an empty string, then resumes
                    // at the comma of the last "},". For example,
                    // ..."trade_result":{...},"status":"1"} becomes
                    // ..."trade_result":"","status":"1"}.
                    newresult = responsePara.ToString().Substring(0, responsePara.ToString().IndexOf("trade_result") + 14) + "\"\"" + responsePara.ToString().Substring(responsePara.ToString().LastIndexOf("},") + 1, responsePara.ToString().Length - responsePara.ToString().LastIndexOf("},") - 1);
                    Km_Log.WriteLog("UnionPay", "消费传出格式化处理:" + newresult);
                }
                else
                {
                    newresult = responsePara.ToString();
                }

                // A reply without errcode or msg makes the ToString calls below throw, which sends
                // the sale to manual confirmation in the catch block.
                jArray = JsonConvert.DeserializeObject<JObject>(newresult);

                // errcode 0 is a normal answer and 8011 needs a follow-up query; any other code
                // ends the sale as failed with the gateway's message.
                if (jArray["errcode"].ToString() != "0" && jArray["errcode"].ToString() != "8011")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + jArray["msg"].ToString());
                    _auo_param.msg = "消费失败:" + jArray["msg"].ToString();
                    rev = -1;
                }
                else
                {
                    if (jArray["errcode"].ToString() == "8011")
                    {

                        // An 8011 reply whose message contains this phrase is treated as a final
                        // failure, not as a pending order.
                        if (jArray["msg"].ToString().Contains("补齐相关资料后"))
                        {
                            Km_Log.WriteLog("UnionPay", "消费失败:" + jArray["msg"].ToString());
                            _auo_param.msg = "消费失败:" + jArray["msg"].ToString();
                            rev = -1;

                        }
                        else
                        {
                           

                            // For other 8011 replies, the code waits three seconds and then makes
                            // a single order query by out_no; it does not poll repeatedly.
                            Thread.Sleep(3 * 1000);
                            //返回8011，等待3S后调用一次订单查询接口

                           
                            type = "{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"\",\"open_key\":\"\",\"out_no\":\"" + saleTime_FlowNo + "\"}}";

                            StringBuilder requestPara1 = new StringBuilder(type);
                            StringBuilder responsePara1 = new StringBuilder(2048);

                            Km_Log.WriteLog("UnionPay", "返回8011调用查询 传入参数:" + requestPara1.ToString());
                            callTrans(requestPara1, responsePara1);
                            Km_Log.WriteLog("UnionPay", "返回8011调用查询 传出参数:" + responsePara1.ToString());

                            // The query reply must itself have errcode 0 before its data is
                            // examined.
                            JObject jArray3 = JsonConvert.DeserializeObject<JObject>(responsePara1.ToString());
                            if (jArray3["errcode"].ToString() != "0")
                            {
                                Km_Log.WriteLog("UnionPay", "消费失败:" + jArray3["msg"].ToString());
                                _auo_param.msg = "消费失败:" + jArray3["msg"].ToString();
                                rev = -1;

                            }
                            else
                            {
                                // Turns data into compact text: newlines and spaces are removed,
                                // quotes around embedded object strings are dropped and backslash
                                // escapes are stripped, so a nested object sent as a JSON string
                                // parses as an object. Spaces inside values are lost too.
                                string dan = jArray3["data"].ToString().ToString().Replace("\n", "");
                                dan = dan.Replace(" ", "");
                                dan = dan.Replace("\"{", "{");
                                dan = dan.Replace("}\"", "}");
                                dan = dan.Replace("\\", "");

                                // Same trade_result cut as for the top-level reply, applied to the
                                // flattened data.
                                if (dan.Contains("trade_result") && dan.IndexOf("},") > dan.IndexOf("trade_result"))
                                {
                                    dan = dan.Substring(0, dan.IndexOf("trade_result") + 14) + "\"\"" + dan.Substring(dan.LastIndexOf("},") + 1, dan.Length - dan.LastIndexOf("},") - 1);
                                    
                                }
                                Km_Log.WriteLog("UnionPay", "返回8011调用查询 格式化data：" + dan);

                                
                                JObject jArray0 = JsonConvert.DeserializeObject<JObject>(dan);

                                // Only status "1" counts as paid here; any other status fails the
                                // sale with the data's msg.
                                if (jArray0["status"].ToString() == "1")
                                {
                                    // A receipt file is attached only if the DLL left one in the
                                    // current directory; a sale still succeeds without it.
                                    string PrintFile = Environment.CurrentDirectory + @"\misPosPrintData.txt";
                                    if (File.Exists(PrintFile))
                                    {
                                        _auo_param.PrintFile = PrintFile;
                                    }
                                    _auo_param.msg = "消费交易完成!";
                                    rev = 1;
                                }
                                else
                                {
                                    Km_Log.WriteLog("UnionPay", "消费失败:" + jArray0["msg"].ToString());
                                    _auo_param.msg = "消费失败:" + jArray0["msg"].ToString();
                                    rev = -1;
                                }

                            }
                        }

                    }
                    else
                    {
                        // Same flattening as in the 8011 branch: whitespace, embedded-string
                        // quotes and backslashes are removed before parsing.
                        string dan = jArray["data"].ToString().ToString().Replace("\n", "");

                        dan = dan.Replace(" ", "");
                        dan = dan.Replace("\"{", "{");
                        dan = dan.Replace("}\"", "}");
                        dan = dan.Replace("\\", "");

                        // The trade_result cut again, so data parses even when trade_result holds
                        // a nested value.
                        if (dan.Contains("trade_result") && dan.IndexOf("},") > dan.IndexOf("trade_result"))
                        {
                            dan = dan.Substring(0, dan.IndexOf("trade_result") + 14) + "\"\"" + dan.Substring(dan.LastIndexOf("},") + 1, dan.Length - dan.LastIndexOf("},") - 1);
                        }

                        Km_Log.WriteLog("UnionPay", "格式化data：" + dan);

                        JObject jArray2 = JsonConvert.DeserializeObject<JObject>(dan);

                        Km_Log.WriteLog("UnionPay", "消费完成状态：：" + jArray2["status"].ToString());

                        // Status 1 means paid, 2 or 9 means still processing and goes to polling,
                        // and any other value is treated as a cancelled order.
                        if (jArray2["status"].ToString() == "1")
                        {
                            string PrintFile = Environment.CurrentDirectory + @"\misPosPrintData.txt";
                            if (File.Exists(PrintFile))
                            {
                                _auo_param.PrintFile = PrintFile;
                            }
                            _auo_param.msg = "消费交易完成!";
                            rev = 1;
                        }
                        else if (jArray2["status"].ToString() == "2" || jArray2["status"].ToString() == "9")
                        {
                            //返回status等于2是处理中，调用订单查询接口，3S调用一次，最多20次
           
            
                        ResearchOrder:
                            for (int i = 1; i <= 20; i++)
                            {
                                // Each poll waits three seconds first, so 20 polls take at least
                                // 60 seconds.
                                Thread.Sleep(3 * 1000);

                                // OrderSearch returns 0 to ask for a retry, 1 for paid, 4 for
                                // cancelled and -1 otherwise; -1 does not stop the loop, it simply
                                // moves on to the next poll.
                                result = OrderSearch(i.ToString(), saleTime_FlowNo);

                                //查询错误重查
                                if (result == 0)
                                {
                                    // Jumps back to the label, which restarts the loop at i = 1
                                    // and allows another full 20 polls. This repeats for as long
                                    // as the cashier keeps choosing to retry in OrderSearch's
                                    // dialog.
                                    goto ResearchOrder;
                                }
                                //交易成功
                                if (result == 1)
                                {
                                        // Paid: the receipt file is attached when present, and
                                        // control leaves through XFend.
                                        string PrintFile = Environment.CurrentDirectory + @"\misPosPrintData.txt";
                                        if (File.Exists(PrintFile))
                                        {
                                            _auo_param.PrintFile = PrintFile;
                                        }
                                        _auo_param.msg = "消费交易完成!";
                                        rev = 1;
                                    goto XFend;
                                }
                                //订单已取消
                                if (result == 4)
                                {
                                    // The gateway reported status 4, so the order is cancelled and
                                    // the sale fails without manual confirmation.
                                    _auo_param.msg = "消费订单已取消!";
                                    Km_Log.WriteLog("UnionPay", "消费订单已取消");
                                    rev = -1;
                                    goto XFend;
                                }
                            }

                            // Reached once all 20 polls finish without a definite result,
                            // including when the cashier declined to retry at poll 19.
                            Km_Log.WriteLog("消费超时失败！即将走人工确认", "");
                            string ErrMsg = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + saleTime_FlowNo;
                            // The cashier's decision in CheckOrder becomes the sale's result; on
                            // success, CheckOrder also writes CardNo.
                            rev = CheckOrder(saleTime_FlowNo, "消费/ SALE", ErrMsg);
                            goto XFend;//订单超时，人工确认交易结果

                        }
                        else
                        {
                            // Any status other than 1, 2 or 9 in a successful reply is treated as
                            // cancelled.
                            _auo_param.msg = "消费订单已取消!";
                            Km_Log.WriteLog("UnionPay", "消费订单已取消");
                            rev = -1;
                            goto XFend;
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                // Any exception in the request, parsing or polling, such as a missing JSON key or
                // a malformed reply, lands here.
                string errorMsg = "UnionPay_Sale 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg);

                Km_Log.WriteLog("消费异常失败！即将走人工确认", "");
                string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + saleTime_FlowNo;
                // The outcome is unknown after an exception, so the cashier decides it, using the
                // out_no shown in ErrMsg to check the order.
                rev = CheckOrder(saleTime_FlowNo, "消费/ SALE", ErrMsg);
            }
        // Common exit for every goto; rev holds the final result.
        XFend:
            return rev;
        }

        /// <summary>
        /// Queries the order by out_no once and maps the reply to 0 (retry), 1 (paid), 4
        /// (cancelled) or -1. The parameter i is used only in log text and in the check for the
        /// 19th attempt.
        /// </summary>
        public int OrderSearch(string i, string flowno)
        {

            // Query request (tradetype 3) identifying the order by the out_no that the sale sent.
            StringBuilder requestPara = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"\",\"open_key\":\"\",\"out_no\":\"" + flowno + "\"}}");
            StringBuilder responsePara = new StringBuilder(2048);

            JObject jArray2;
            int rece;
            try
            {
                Km_Log.WriteLog("UnionPay", "订单状态检测" + i + "传入参数:" + requestPara.ToString());
                callTrans(requestPara, responsePara);
                Km_Log.WriteLog("UnionPay", "订单状态检测" + i + "传出参数:" + responsePara.ToString());


                JObject jArray = JsonConvert.DeserializeObject<JObject>(responsePara.ToString());
                // A non-zero errcode asks the cashier whether to query again: "确定" gives 0 (the
                // caller restarts its polling), anything else gives -1.
                if (jArray["errcode"].ToString() != "0")
                {
                    Km_UnionPayInfo km_unionpaysr1_info = new Km_UnionPayInfo("60s超时或者请求网络失败，是否重新查询？");
                    km_unionpaysr1_info.ShowDialog();
                    if (km_unionpaysr1_info.Returns == "确定")
                    {
                        //重新查询
                        rece = 0;
                    }
                    else
                    {
                        //失败
                        rece = -1;
                    }
                }
                else
                {
                    // Same flattening as in UnionPay_Sale, but without the trade_result cut.
                    string dan = jArray["data"].ToString().ToString().Replace("\n", "");

                    dan = dan.Replace(" ", "");
                    dan = dan.Replace("\"{", "{");
                    dan = dan.Replace("}\"", "}");
                    dan = dan.Replace("\\", "");

                    // When data contains promotion_detail, the text from the first '[' to the
                    // first ']' is removed, brackets included, before parsing.
                    if (dan.Contains("[") && dan.Contains("]") && dan.Contains("promotion_detail"))
                    {
                        dan = dan.Substring(0, dan.IndexOf('[')) + dan.Substring(dan.IndexOf(']') + 1, dan.Length - dan.IndexOf(']') - 1);
                    }

                    Km_Log.WriteLog("UnionPay", "订单状态检测" + i + "取data：" + dan.ToString());
                    jArray2 = JsonConvert.DeserializeObject<JObject>(dan);

                    Km_Log.WriteLog("UnionPay", "订单状态检测" + i + "status：" + jArray2["status"].ToString());

                    // Status 1 (paid) and 4 (cancelled) are final answers; any other status is
                    // treated as still pending.
                    if (jArray2["status"].ToString() == "1")
                    {
                        rece = 1;
                    }
                    else if (jArray2["status"].ToString() == "4")
                    {
                        rece = 4;
                    }
                    //60s下未获取到则默认超时，弹框让用户进行确认结果
                    else if (i == "19")
                    {
                        //重新查询或者失败
                        Km_UnionPayInfo km_unionpaysr1_info = new Km_UnionPayInfo("60s超时或者请求网络失败，是否重新查询？");
                        // Shown only on the 19th attempt while the status is still pending, which
                        // is after about 57 seconds of the caller's waits. Choosing "确定" gives 0,
                        // which restarts the caller's loop; otherwise the result is -1 and the
                        // caller makes its 20th poll.
                        km_unionpaysr1_info.ShowDialog();
                        if (km_unionpaysr1_info.Returns == "确定")
                        {
                            //重新查询
                            rece = 0;
                        }
                        else
                        {
                            //失败
                            rece = -1;
                        }
                    }
                    else
                    {
                        // Pending on any attempt other than 19: the caller just keeps polling.
                        rece = -1;
                    }
                }

            }
            catch (Exception exception)
            {
                string errorMsg = "OrderSearch 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg);

                // An exception overwrites the shared msg and returns -1; the polling loop
                // continues.
                _auo_param.msg = "提示:" + errorMsg;
                rece = -1;
            }
            return rece;


        }



        /// <summary>
        /// Refunds a previous sale identified by the original out_no that the cashier enters;
        /// returns 1 on errcode 0 and -1 on failure or cancellation.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            int rev = 1;
            _auo_param = auo_param;
            //查询动态库所在目录是否存在动态库
            if (File.Exists(Environment.CurrentDirectory + "\\bankPayDLL.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }

            // The refund amount comes from SaleMoney in fen; the new timestamp-plus-FlowNo value
            // becomes refund_out_no, not out_no.
            int Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            //交易金额单位分
            string car = Money.ToString();
            //获取当前系统时间
            string saleTime_FlowNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            //退货
            _auo_param.RetType = "退货";
            // RetType is set only while the dialog is open, so the form can tell a refund from a
            // lookup; it is cleared afterwards.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原开发者流水号_20/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the cashier cancelled, and no request is sent.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            // Whatever the cashier typed is used as out_no, so it must match the out_no of the
            // original sale.
            string member_id = frm.OrgSerialNo;


            // Refund request (tradetype 2) with the original out_no, the amount and a new
            // refund_out_no.
            StringBuilder requestPara = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"2\",\"data\":{\"open_id\":\"\",\"open_key\":\"\",\"out_no\":\"" + member_id + "\",\"amount\":\"" + car + "\",\"refund_out_no\":\"" + saleTime_FlowNo + "\"}}");
            StringBuilder responsePara = new StringBuilder(2048);
            try
            {

                Km_Log.WriteLog("UnionPay", "退货传入:" + requestPara.ToString());
                callTrans(requestPara, responsePara);

                Km_Log.WriteLog("UnionPay", "退货传出:" + responsePara.ToString());
                JObject jArray = JsonConvert.DeserializeObject<JObject>(responsePara.ToString());

                // Only errcode is checked; the refund's data is not examined.
                if (jArray["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + jArray["msg"].ToString());
                    _auo_param.msg = "退货失败:" + jArray["msg"].ToString();
                    rev = -1;
                }
                else
                {
                    string PrintFile = Environment.CurrentDirectory + @"\misPosPrintData.txt";
                    if (File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    _auo_param.msg = "退货交易完成!";
                    rev = 1;
                }

            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Return 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg);

                Km_Log.WriteLog("退款异常失败！即将走人工确认", "");
                string ErrMsg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + saleTime_FlowNo;
                // After an exception the refund's outcome is unknown, so the cashier confirms it
                // by hand.
                rev = CheckOrder(saleTime_FlowNo, "退款/ RETURN", ErrMsg);
            }

            return rev;
        }

        /// <summary>
        /// Looks up an order by the gateway's trade number and reports only whether the query
        /// succeeded; no response details are copied into the parameter object.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string OrderNum = "";
            int rev = 1;
            _auo_param = auo_param;
            //查询动态库所在目录是否存在动态库
            if (File.Exists(Environment.CurrentDirectory + "\\bankPayDLL.dll") == false)
            {
                _auo_param.msg = Environment.CurrentDirectory + @"目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }


            int Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            //交易金额单位分
            string car = Money.ToString();
            //获取当前系统时间
            string saleTime_FlowNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            //查流水
            _auo_param.RetType = "查流水";
            // The same input form as for refunds, switched to lookup mode through RetType.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易订单号_12");
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联查流水操作";
                return -1;
            }


            // Unlike the refund, this value is sent as trade_no rather than out_no.
            OrderNum = frm.OrgSerialNo; //原交易参考号


            // Lookup request (tradetype 3) keyed by trade_no.
            StringBuilder requestPara = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"\",\"open_key\":\"\",\"trade_no\":\"" + OrderNum + "\"}}");
            StringBuilder responsePara = new StringBuilder(2048);
            try
            {
                //写日志
                Km_Log.WriteLog("UnionPay", "查询传入:" + requestPara.ToString());
                callTrans(requestPara, responsePara);
                Km_Log.WriteLog("UnionPay", "查询传出:" + responsePara.ToString());

                // JavaScriptSerializer turns the reply into a dictionary, so a missing errcode or
                // msg key throws and is handled by the catch below.
                JavaScriptSerializer js = new JavaScriptSerializer();
                var dd = js.Deserialize<dynamic>(responsePara.ToString());

                // A non-zero errcode fails the lookup with the gateway's message.
                if (dd["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "查询失败:" + dd["msg"].ToString());
                    _auo_param.msg = "查询失败:" + dd["msg"].ToString();
                    rev = -1;
                }
                else
                {
                    // Success means only that the gateway answered with errcode 0.
                    _auo_param.msg = "查询交易完成!";
                    rev = 1;
                }
            }
            catch (Exception exception)
            {
                string errorMsg = "UnionPay_Search_Sale 异常：" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", errorMsg);

                // Lookup errors are reported directly as failures; there is no manual confirmation
                // step here.
                _auo_param.msg = "提示:" + errorMsg;
                rev = -1;
            }

            return rev;
        }

        /// <summary>
        /// Lets the cashier decide the result of a transaction whose outcome could not be read from
        /// the gateway; returns 1 if confirmed and -1 otherwise. Only ErrMsg is used inside the
        /// method.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            //弹框让用户进行确认结果
            FrmEndOrderByCasher frm = new FrmEndOrderByCasher(ErrMsg);
            // Modal dialog: execution waits until the cashier closes it.
            frm.ShowDialog();

            bool Union_Result;
            Union_Result = frm.Union_Result;

            // Union_Result reflects the cashier's choice in the dialog; anything other than true
            // counts as failure.
            if (Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                // Marks the card number with a manual-confirmation prefix followed by the order
                // number the cashier entered, so manually confirmed transactions stay
                // distinguishable.
                _auo_param.CardNo = "人工确认" + frm.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
    }
}

/*
 * Drives scan-code payments, refunds and lookups through the native bankPayDLL.dll. Each request
 * is a JSON string handed to callTrans, and the JSON reply is parsed with Newtonsoft or
 * JavaScriptSerializer. Each public entry point first checks that MobilePay is at least 2 and that
 * the DLL file is in the current directory. It then asks the cashier for a payment code or an
 * original serial number through a modal form. Depending on errcode and status, UnionPay_Sale
 * either returns at once, polls OrderSearch, runs one follow-up query, or falls back to CheckOrder
 * for manual confirmation. Results go back as 1 or -1, with text in the shared parameter's msg
 * and, on some paths, PrintFile or CardNo.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaysr2 : Km_UnionPayClass
    {
        public static string UnionType = "SR2:PC商户支付(西安)API接口*Km_UnionPaysr2";
        /// <summary>
        /// Holds the parameter object of the current call. Each public entry point stores its
        /// argument here first, and OrderSearch and CheckOrder write msg and CardNo through it, so
        /// they rely on an entry point having set it. Concurrent calls on one instance would share
        /// it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        #region 调用bankPayDLL.dll

        /// <summary>
        /// Native entry point: the request JSON goes in the first buffer and the DLL writes its
        /// JSON reply into the second. Callers size that second buffer beforehand, at 2048 in every
        /// caller here. No caller in this class reads the long return value.
        /// </summary>
        [DllImport("bankPayDLL.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long callTrans(StringBuilder requestPara, StringBuilder responsePara);

        #endregion

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string authCode = "";//用户调出微信、支付宝的那个条码 auth_code
            string out_no = "";//开发者流水号 out_no
            string money = "";//交易金额 amount
            // Counter for the status-polling loop further down; it is reset to 1 right before that
            // loop.
            int orders = 1;//查询次数

            // Stored first so that OrderSearch and CheckOrder, which this method may call later,
            // write into this call's parameter object.
            _auo_param = auo_param;
            // MobilePay must hold an integer string. int.Parse runs before the try block, so a
            // non-numeric value throws out of this method instead of setting msg.
            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请先找商务授权扫码支付2！";
                return -1;
            }
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\" + "bankPayDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }

            //开发者流水号
            out_no = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // out_no just above is 14 timestamp digits plus the last 6 characters of FlowNo padded
            // with zeros. FlowNo "42" ends in "000042" and "1234567" ends in "234567", so out_no
            // is always 20 characters. The amount is sent in hundredths: 12.34 becomes "1234".
            money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString();

            //获取付款码
            Km_UnionPaywayInfo TB_information = new Km_UnionPaywayInfo("W");
            // Modal prompt for the customer's payment code; an empty Returns means the cashier
            // cancelled.
            TB_information.ShowDialog();
            authCode = TB_information.Returns;
            if (authCode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            // At least two characters are required because the prefix test below reads
            // Substring(0, 2).
            if (authCode.Length < 2)
            {
                _auo_param.msg = "付款码无效！";
                return -1;
            }

            //判断交易卡种类型10开头是微信 25开头是支付宝
            string pmt_tag = "";
            // The two-digit prefix picks pmt_tag: 25 to 30 select the first tag, 10 to 19 the
            // second, and anything else the third. For example, a code starting "13" is sent with
            // the second tag.
            if (authCode.Substring(0, 2) == "25" || authCode.Substring(0, 2) == "26" || authCode.Substring(0, 2) == "27" || authCode.Substring(0, 2) == "28" || authCode.Substring(0, 2) == "29" || authCode.Substring(0, 2) == "30")
            {
                pmt_tag = "AlipaySXW2";
            }
            //微信 
            else if (authCode.Substring(0, 2) == "10" || authCode.Substring(0, 2) == "11" || authCode.Substring(0, 2) == "12" || authCode.Substring(0, 2) == "13" || authCode.Substring(0, 2) == "14" || authCode.Substring(0, 2) == "15" || authCode.Substring(0, 2) == "16" || authCode.Substring(0, 2) == "17" || authCode.Substring(0, 2) == "18" || authCode.Substring(0, 2) == "19")
            {
                pmt_tag = "WeixinTEST";
            }
            else
            {
                pmt_tag = "UnionJXNX";
            }
            // The pmt_tag value is sent inside the quotes.
            StringBuilder inputData = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"out_no\":\"" + out_no + "\",\"amount\":\"" + money + "\",\"pmt_tag\":\"" + pmt_tag + "\",\"auth_code\":\"" + authCode + "\"}}");
            // Reply buffer for the native call, preallocated to 2048 characters.
            StringBuilder outputData = new StringBuilder(2048);
            try
            {
                //上传前日志
                Km_Log.WriteLog("UnionPay", "消费传入:" + MaskKey(inputData.ToString()));

                // Blocks until the DLL returns; only outputData is examined afterwards.
                callTrans(inputData, outputData);

                //返回之后写日志
                Km_Log.WriteLog("UnionPay", "消费传出:" + outputData.ToString());


                #region processo outputData

                string str = "";
                str = outputData.ToString();

                // Normalises the reply so it parses as one JSON object. Newlines and all spaces
                // are removed, including spaces inside values. A quoted embedded object "{...}"
                // loses its surrounding quotes, and backslashes are stripped so its escaped quotes
                // become real JSON quotes.
                str = str.ToString().Replace("\n", "");
                str = str.Replace(@" ", "");
                str = str.Replace(@"""{", @"{");
                str = str.Replace(@"}""", @"}");
                str = str.Replace(@"\", "");
                Km_Log.WriteLog("UnionPay", "格式化outputData：" + str);

                //咸工行返回的数据共有两个json串，取第二个串进行返回处理
                if (str.ToString().Contains("trade_result") && (str.ToString().IndexOf(@"},") > str.ToString().IndexOf(@"trade_result")))
                {
                    // Replaces the value of trade_result with an empty string. The text is kept up
                    // to 14 characters past the key start (the 12-letter key, its closing quote
                    // and the colon), then "" is inserted, then everything from the comma of the
                    // last "}," onward is appended. Example:
                    // {"trade_result":{"a":{"b":1},"c":2},"status":"1"} becomes
                    // {"trade_result":"","status":"1"}.
                    str = str.ToString().Substring(0, str.ToString().IndexOf(@"trade_result") + 14) + "\"\"" + str.ToString().Substring(str.ToString().LastIndexOf(@"},") + 1, str.ToString().Length - str.ToString().LastIndexOf(@"},") - 1);
                }
                Km_Log.WriteLog("UnionPay", "消费传出格式化处理:" + str);

                #endregion

                // If a key such as errcode is absent, the JObject indexer yields null and ToString
                // throws. The catch below turns that into -1 with the exception text in msg.
                var msg = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(str);
                // Only 0 and 8011 continue: 0 leads to the status check on data, and 8011 to the
                // single follow-up query further down.
                if (msg["errcode"].ToString() != "0" && msg["errcode"].ToString() != "8011")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + msg["msg"].ToString());
                    _auo_param.msg = "消费失败:" + msg["msg"].ToString();
                    return -1;
                }

                //返回8011调用查询一次查询
                string data = "";
                if (msg["errcode"].ToString() != "8011")
                {
                    // data gets the same normalisation and trade_result splice as the whole reply,
                    // because it may itself arrive as an embedded JSON string.
                    data = msg["data"].ToString().ToString().Replace("\n", "");
                    data = data.Replace(@" ", "");
                    data = data.Replace(@"""{", @"{");
                    data = data.Replace(@"}""", @"}");
                    data = data.Replace(@"\", "");
                    Km_Log.WriteLog("UnionPay", "格式化data：" + data);

                    //针对咸工行的data数据栏属特殊结构进行转换处理
                    if (data.Contains("trade_result") && (data.IndexOf(@"},") > data.IndexOf(@"trade_result")))
                    {
                        data = data.Substring(0, data.IndexOf(@"trade_result") + 14) + "\"\"" + data.Substring(data.LastIndexOf(@"},") + 1, data.Length - data.LastIndexOf(@"},") - 1);
                        Km_Log.WriteLog("UnionPay", "特殊格式时重新格式化json串 data：" + data);
                    }


                    var msg_data = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                    Km_Log.WriteLog("UnionPay", "消费完成状态：：" + msg_data["status"].ToString());
                    // Status "1" means paid. The print file path is passed on only when
                    // misPosPrintData.txt exists in the current directory; otherwise PrintFile
                    // keeps its previous value.
                    if (msg_data["status"].ToString() == "1")
                    {
                        string path = Environment.CurrentDirectory + @"\" + "misPosPrintData.txt";
                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        _auo_param.msg = "消费交易完成!";
                        return 1;
                    }
                    else
                    {
                        // Statuses 2 and 9 lead to polling; any other status besides 1 ends as
                        // cancelled.
                        if (msg_data["status"].ToString() == "2" || msg_data["status"].ToString() == "9")
                        {
                            orders = 1;
                            while (orders <= 20)
                            {
                                Km_Log.WriteLog("UnionPay", "第" + orders.ToString() + "次Search");
                                // Each round waits 3 seconds before querying. So the first query
                                // comes 3 s after the sale, and all 20 rounds block this thread
                                // for at least 60 s.
                                System.Threading.Thread.Sleep(3 * 1000);
                                // OrderSearch returns 1 for paid and 4 for cancelled. It returns
                                // -1 on a query error or exception, with msg already set there,
                                // and 0 for any other status. Only 0 keeps the loop going.
                                int ret = OrderSearch(orders.ToString(), out_no);
                                if (ret == 1)
                                {
                                    string path = Environment.CurrentDirectory + @"\" + "misPosPrintData.txt";
                                    if (File.Exists(path))
                                    {
                                        _auo_param.PrintFile = path;
                                    }
                                    _auo_param.msg = "消费交易完成!";
                                    return 1;
                                }
                                else if (ret == 4)
                                {
                                    _auo_param.msg = "消费订单已取消!";
                                    Km_Log.WriteLog("UnionPay", "消费订单已取消");
                                    return -1;
                                }
                                else if (ret == -1)
                                {
                                    return -1;
                                }
                                orders++;
                            }

                            //查询20次失败人工确认

                            Km_Log.WriteLog("消费超时失败！即将走人工确认", "");
                            // After 20 polls without a final status, the cashier decides the
                            // outcome. The message carries out_no so the payment can be looked up
                            // by hand.
                            string ErrMsg = "银联交易结果获取超时，请人工确认交易结果!" + "\n" + "银联交易凭证号：" + out_no;
                            return CheckOrder(out_no, "消费/ SALE", ErrMsg);
                        }
                        else
                        {
                            _auo_param.msg = "消费订单已取消!";
                            Km_Log.WriteLog("UnionPay", "消费订单已取消");
                            return -1;
                        }
                    }
                }

                else            //返回8011调用查询一次查询
                {
                    //缺少营业执照或法人身份证等资料，请补齐相关资料后再尝试进件
                    if (msg["msg"].ToString().Contains("补齐相关资料后"))
                    {
                        // This 8011 reply is treated as final, without any query, when its msg
                        // contains the text tested just above.
                        Km_Log.WriteLog("UnionPay", "消费失败:" + msg["msg"].ToString());
                        _auo_param.msg = "消费失败:" + msg["msg"].ToString();
                        return -1;
                    }

                    //返回8011时调用查询进行二次确认
                    //再次发起查询前sleep3s
                    Km_Log.WriteLog("UnionPay", "银行返回8011重新调用一次查询接口");
                    // Waits 3 s, then runs a single query by out_no. Unlike the status 2/9 path,
                    // there is no loop and no manual fallback.
                    System.Threading.Thread.Sleep(3 * 1000);

                    // This query sends the same credentials as OrderSearch.
                    StringBuilder QueryData = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"out_no\":\"" + out_no + "\"}}");
                    StringBuilder Queryout = new StringBuilder(2048);

                    Km_Log.WriteLog("UnionPay", "返回8011调用查询 传入参数:" + MaskKey(QueryData.ToString()));
                    callTrans(QueryData, Queryout);
                    Km_Log.WriteLog("UnionPay", "返回8011调用查询 传出参数:" + Queryout.ToString());

                    // This reply is parsed without the normalisation applied to the sale reply.
                    // Here only errcode 0 continues, so 8011 counts as failure.
                    var QueryoutData = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(Queryout.ToString());
                    if (QueryoutData["errcode"].ToString() != "0")
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败:" + QueryoutData["msg"].ToString());
                        _auo_param.msg = "消费失败:" + QueryoutData["msg"].ToString();
                        return -1;
                    }

                    //获取data数据进行Json格式化
                    string Querydatas = QueryoutData["data"].ToString().ToString().Replace("\n", "");
                    Querydatas = Querydatas.Replace(@" ", "");
                    Querydatas = Querydatas.Replace(@"""{", @"{");
                    Querydatas = Querydatas.Replace(@"}""", @"}");
                    Querydatas = Querydatas.Replace(@"\", "");

                    // Same trade_result splice as on the sale reply.
                    if (Querydatas.Contains("trade_result") && (Querydatas.IndexOf(@"},") > Querydatas.IndexOf(@"trade_result")))
                    {
                        Querydatas = Querydatas.Substring(0, Querydatas.IndexOf(@"trade_result") + 14) + "\"\"" + Querydatas.Substring(Querydatas.LastIndexOf(@"},") + 1, Querydatas.Length - Querydatas.LastIndexOf(@"},") - 1);
                    }

                    Km_Log.WriteLog("UnionPay", "返回8011调用查询 格式化data：" + Querydatas);
                    var Querymsg_data = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(Querydatas);

                    // Any status other than 1 from this single query is reported as failure, using
                    // the msg field inside data.
                    if (Querymsg_data["status"].ToString() == "1")
                    {
                        string path = Environment.CurrentDirectory + @"\" + "misPosPrintData.txt";
                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        _auo_param.msg = "消费交易完成!";
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费失败:" + Querymsg_data["msg"].ToString());
                        _auo_param.msg = "消费失败:" + Querymsg_data["msg"].ToString();
                        return -1;
                    }

                }
            }

            catch (Exception ex)
            {
                // Reached on JSON parse errors, missing keys and exceptions from callTrans, such
                // as a DLL that cannot be loaded; all of these are reported as -1.
                string trueMsg = "UnionPay_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", trueMsg);
                _auo_param.msg = "提示:" + trueMsg;
                return -1;
            }

        }

        /// <summary>
        /// 状态检测
        /// </summary>
        /// <returns></returns>
        public int OrderSearch(string i, string flowno)
        {
            // Queries by flowno, which is the out_no that UnionPay_Sale generated, using tradetype
            // 3. The argument i only numbers the log lines.
            StringBuilder QueryData = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"out_no\":\"" + flowno + "\"}}");
            StringBuilder Queryout = new StringBuilder(2048);

            try
            {
                Km_Log.WriteLog("UnionPay",  "订单状态检测" + i + "传入参数:" + MaskKey(QueryData.ToString()));
                callTrans(QueryData, Queryout);
                Km_Log.WriteLog("UnionPay",  "订单状态检测" + i + "传出参数:" + Queryout.ToString());

                var Queryoutmsg = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(Queryout.ToString());
                // 8011 is accepted here as well, so a reply with that code still has its data and
                // status read.
                if (Queryoutmsg["errcode"].ToString() != "0" && Queryoutmsg["errcode"].ToString() != "8011")
                {
                    Km_Log.WriteLog("UnionPay",  "订单状态检测返回失败:" + Queryoutmsg["msg"].ToString());
                    _auo_param.msg = "订单状态检测返回失败:" + Queryoutmsg["msg"].ToString();
                    return -1;
                }
                // Same normalisation as the sale reply, but the trade_result splice is not applied
                // here.
                string Querydata = Queryoutmsg["data"].ToString().ToString().Replace("\n", "");
                Querydata = Querydata.Replace(@" ", "");
                Querydata = Querydata.Replace(@"""{", @"{");
                Querydata = Querydata.Replace(@"}""", @"}");
                Querydata = Querydata.Replace(@"\", "");

                Km_Log.WriteLog("UnionPay",  "订单状态检测" + i + "取data：" + Querydata.ToString());
                var Querymsg_data = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(Querydata);

                Km_Log.WriteLog("UnionPay",  "订单状态检测" + i + "status：" + Querymsg_data["status"].ToString());

                // Maps status onto the codes that UnionPay_Sale's loop checks: 1 for paid, 4 for
                // cancelled, and 0 (still pending) for every other value.
                if (Querymsg_data["status"].ToString() == "1")
                {
                    return 1;
                }
                else if (Querymsg_data["status"].ToString() == "4")
                {
                    return 4;
                }
                else
                {
                    return 0;
                }
            }

            catch (Exception ex)
            {
                // Sets msg through the shared _auo_param. A missing data or status key also ends
                // up here, because the JObject indexer returns null and ToString then throws.
                string trueMsg = "OrderSearch 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", trueMsg);
                _auo_param.msg = "提示:" + trueMsg;
                return -1;
            }
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string money = "";//交易金额 amount
            string refund_out_no = "";//开发者退货流水号 refund_out_no
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请先找商务授权扫码支付2！";
                return -1;
            }
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\" + "bankPayDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }

            //开发者原交易退款金额
            money = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString();

            //开发者原交易退货流水号
            refund_out_no = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);


            //先输入原始凭证号
            _auo_param.RetType = "退货";
            // RetType is set before the form is built because the form receives _auo_param, and it
            // is cleared once the dialog closes. refund_out_no above uses the same 20-character
            // timestamp-plus-FlowNo format as out_no in UnionPay_Sale.
            Km_UnionRetMemoBankForm_new RetCode = new Km_UnionRetMemoBankForm_new(_auo_param, "原开发者流水号_20/");
            RetCode.ShowDialog();

            _auo_param.RetType = "";
            // An empty Returns means the cashier cancelled. Otherwise OrgSerialNo holds the
            // original payment's out_no, which is sent as out_no, while refund_out_no identifies
            // this refund.
            if (RetCode.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            string authCode = "";
            authCode = RetCode.OrgSerialNo;

            StringBuilder inputData = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"2\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"out_no\":\"" + RetCode.OrgSerialNo + "\",\"amount\":\"" + money + "\",\"refund_out_no\":\"" + refund_out_no + "\"}}");
            StringBuilder outputData = new StringBuilder(2048);

            try
            {
                //上传前日志
                Km_Log.WriteLog("UnionPay", "退货传入:" + MaskKey(inputData.ToString()));

                callTrans(inputData, outputData);

                //返回之后写日志
                Km_Log.WriteLog("UnionPay", "退货传出:" + outputData.ToString());

                var msg = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(outputData.ToString());
                // Success depends only on errcode 0. Unlike the sale, no status field is read and
                // no polling follows.
                if (msg["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + msg["msg"].ToString());
                    _auo_param.msg = "退货失败:" + msg["msg"].ToString();
                    return -1;
                }

                string path = Environment.CurrentDirectory + @"\" + "misPosPrintData.txt";
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                _auo_param.msg = "退货交易完成!";
                return 1;

            }
            catch (Exception ex)
            {
                string trueMsg = "UnionPay_Return 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", trueMsg);
                _auo_param.msg = "提示:" + trueMsg;
                return -1;
            }

        }

        /// <summary>  
        /// 交易查询  上送原交易订单号查询交易
        /// </summary> 
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {

            
            string authCode = "";
            _auo_param = auo_param;

            if (int.Parse(_auo_param.MobilePay) < 2)
            {
                _auo_param.msg = "请先找商务授权扫码支付2！";
                return -1;
            }
            if (!System.IO.File.Exists(Environment.CurrentDirectory + @"\" + "bankPayDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }

            int money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string money1 = money.ToString();
  

            //开发者退货/退款流水号
            string curout = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            _auo_param.RetType = "查流水";
            // The cashier enters the original order number. It is sent as trade_no with tradetype
            // 3, using a different open_id/open_key pair from the sale and refund requests.
            Km_UnionRetMemoBankForm_new RetCode = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易订单号_12");
            RetCode.ShowDialog();

            _auo_param.RetType = "";
            if (RetCode.Returns == "")
            {
                _auo_param.msg = "提示:取消银联查流水操作";
                return -1;
            }
            authCode = RetCode.OrgSerialNo;

            StringBuilder inputData = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"YOUR_QUERY_OPEN_ID\",\"open_key\":\"YOUR_QUERY_OPEN_KEY\",\"trade_no\":\"" + authCode + "\"}}");
            StringBuilder outputData = new StringBuilder(2048);

            try
            {
                //上传前日志
                Km_Log.WriteLog("UnionPay", "查询传入:" + MaskKey(inputData.ToString()));

                callTrans(inputData, outputData);

                //返回之后写日志
                Km_Log.WriteLog("UnionPay", "查询传出:" + outputData.ToString());


                #region processo outputData
                // JavaScriptSerializer yields a Dictionary<string, object> for a JSON object. So
                // dic["errcode"] throws KeyNotFoundException when the key is absent, and the catch
                // turns that into -1.
                JavaScriptSerializer js = new JavaScriptSerializer();

                dynamic dic = js.Deserialize<object>(outputData.ToString());

                // Success here only means the query call returned errcode 0; the order's status in
                // the reply is not examined.
                if (dic["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "查询失败:" + dic["msg"].ToString());
                    _auo_param.msg = "查询失败:" + dic["msg"].ToString();
                    return -1;
                }
                _auo_param.msg = "查询交易完成!";
                return 1;
                #endregion

            }

            catch (Exception ex)
            {
                string trueMsg = "UnionPay_Search_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", trueMsg);
                _auo_param.msg = "提示:" + trueMsg;
                return -1;
            }
        }

        /// <summary>
        /// Shows FrmEndOrderByCasher with ErrMsg so the cashier can settle a payment whose outcome
        /// polling could not determine.
        /// </summary>
        private int CheckOrder(string order_no, string trade_type, string ErrMsg)
        {
            FrmEndOrderByCasher Order_Result = new FrmEndOrderByCasher(ErrMsg);

            Order_Result.ShowDialog();

            // When the cashier confirms success, CardNo gets the entered order number behind a
            // fixed prefix, marking the result as confirmed by hand. PrintFile is not set on this
            // path.
            if (Order_Result.Union_Result)
            {
                string strHMPrintPath = Km_Log.AppDir + "\\kmprintfile.txt";

                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                _auo_param.CardNo = "人工确认" + Order_Result.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }

        private static string MaskKey(string text)
        {
            // Matches the quoted open_key value up to its next quote, so "open_key":"abc" becomes
            // "open_key":"******". Other fields, such as open_id and auth_code, stay as they are.
            return Regex.Replace(text, "\"open_key\":\"[^\"]*\"", "\"open_key\":\"******\"");
        }
    }
}

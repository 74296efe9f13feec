/*
 * Runs a bank scan-to-pay flow for a point of sale. UnionPay_Sale reads merchant settings from
 * kmjxc.ini, asking for any that are blank, and takes a scanned payment code. It sends an encoded
 * PAY100 request over HTTPS and, while the result stays pending, polls with PAY101 up to twelve
 * times. UnionPay_Return instead posts a 5W1004 refund XML to a local external-platform client at
 * a configured IP and port. Results go back through the shared Km_UnionPayParm in _auo_param (msg,
 * PrintFile, CardNo); outcomes the code cannot settle go to CheckOrder, where a dialog lets staff
 * confirm by hand.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Web;
using CCB_B2CPay_Util;
using Newtonsoft.Json;
using System.Xml;
using System.Data;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Both overrides first store the caller's parameter object in _auo_param. CheckOrder and
    /// OrderCancel then write into that object, so they need one of the entry points to have run
    /// first on the same instance. Every path returns 1 for success and -1 for failure.
    /// </summary>
    public class Km_UnionPayjhs : Km_UnionPayClass
    {
        /// <summary>
        /// Holds the current transaction's parameter object, which is both input (amount, flow and
        /// operator numbers, MobilePay) and output (msg, PrintFile, CardNo). It is replaced at the
        /// start of every sale or return.
        /// </summary>
        private Km_UnionPayParm _auo_param;     // 全局变量

               #region 建行参数定义
        /// <summary>
        /// 建行参数定义 - 互联网被扫地址
        /// </summary>
        private string url = "https://ibsbjstar.ccb.com.cn/CCBIS/B2CMainPlat_00_BEPAY";

        /// <summary>
        /// 建行参数定义 - 公钥
        /// </summary>
        private string pubKey = "";

        /// <summary>
        /// 建行参数定义 - 建行公钥
        /// </summary>        
        private string Key = "YOUR_CCB_PUBLIC_KEY";

        /// <summary>
        /// kmjxc.ini位置 
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";

        /// <summary>
        /// kmjxc.ini文件类初始化
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// These are parallel arrays: each label is the prompt for the UNIONPAY key at the same
        /// index, and both are passed together to the settings dialog.
        /// </summary>
        private string[] iniLabels = new string[] { "公钥", "商户号", "分行号", "柜台号"};
        private string[] iniKeys = new string[] { "pubKey", "MERCHANTID", "BRANCHID", "POSID" };

        /// <summary>
        /// The return path needs a different key set: the address and login of the local
        /// external-platform client plus the merchant and branch numbers. They are again aligned by
        /// index.
        /// </summary>
        private string[] clientIniLabels = new string[] { "IP地址", "端口", "操作员号", "密码", "商户号", "分行号" };
        private string[] clientIniKeys = new string[] { "Ip", "Port", "USER_ID", "PASSWORD", "MERCHANTID", "BRANCHID" };
        #endregion

        /// <summary>
        /// 独立第三方接口名称
        /// </summary>
        public static string UnionType = "JHS:建行互联网被扫支付5*Km_UnionPayjhs";

        /// <summary>
        /// 构造初始化
        /// </summary>
        public Km_UnionPayjhs()
        {
            // The inherited str_name/str_ini pair starts as the sale settings. UnionPay_Return
            // overwrites it with the client settings, and only the sale prompt path sets it back.
            str_name = new string[] { "公钥", "商户号", "分行号", "柜台号" };
            str_ini = new string[] { "pubKey", "MERCHANTID", "BRANCHID", "POSID" };
        }

        /// <summary>
        /// 建行互联网消费
        /// </summary>
        /// <param name="auo_param">入参</param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string ErrMsg;
            string flowno;
            string retcode;

            // int.Parse throws on a null or non-numeric MobilePay, and this check sits outside the
            // try block, so that exception reaches the caller. Values below 5 stop the sale before
            // any settings or dialogs are touched.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            //获取Ini文件里的数据
            pubKey = Ini.ReadString("UNIONPAY", "pubKey", Key); 
            // When the pubKey entry is missing, the Key field is used as its default. The other
            // three settings default to empty and trigger the prompt below.
            string merchantid = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
            string branchid = Ini.ReadString("UNIONPAY", "BRANCHID", "");
            string OrderID;
            string PosId = Ini.ReadString("UNIONPAY", "POSID", "");

            string cashNo = (_auo_param.CashNo);
            string operno = (_auo_param.OperNo);
            DateTime today = DateTime.Now;
            // The merchant order number joins the cash-register number, the operator number, a
            // 14-digit yyyyMMddHHmmss timestamp and the last six characters of the zero-padded
            // flow number. For example, FlowNo "42" becomes "00000042", and Substring(2, 6) gives
            // "000042". FlowNo "1234567" gives "234567", so longer flow numbers lose their leading
            // digits.
            OrderID = cashNo + operno + today.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // 没有此id时，信息输入框
            if (pubKey == "" || merchantid == "" || branchid == "" || PosId == "")
            {
                // Any blank setting opens the settings dialog with the sale key set. A non-empty
                // ReTurn from it ends the sale with that text as the message. Otherwise all four
                // values are read again from kmjxc.ini, and they are not checked for blanks a
                // second time.
                str_name = iniLabels;
                str_ini = iniKeys;
                Km_UnionPayMsgInfo pf = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                pf.ShowDialog();
                if (pf.ReTurn != "")
                {
                    _auo_param.msg = pf.ReTurn;
                    return -1;
                }
                pubKey = Ini.ReadString("UNIONPAY", "pubKey", Key);
                merchantid = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
                branchid = Ini.ReadString("UNIONPAY", "BRANCHID", "");
                PosId = Ini.ReadString("UNIONPAY", "POSID", "");
            }

            // The "W" scan dialog supplies the payment code. An empty Returns means the scan was
            // abandoned, so nothing is sent.
            Km_UnionPaywayInfo sf = new Km_UnionPaywayInfo("W");    //扫描枪输入框
            sf.ShowDialog();
            retcode = sf.Returns;

            if (retcode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            Km_Log.WriteLog("扫描信息 ==> " + retcode, "", null);

            //启动进度条
            Km_PayLoading.StartLoading();
            // Every exit after this point in the sale path calls EndLoading, either before
            // returning or before CheckOrder opens its modal dialog. Any new exit needs to do the
            // same.
            Km_PayLoading.Sleep(1);

            // The merchant, terminal and branch numbers travel in clear text in the query string,
            // while the full request travels separately as the ccbParam value.
            string Query_str = "MERCHANTID=" + merchantid + "&POSID=" + PosId + "&BRANCHID=" + branchid?? "";

            // The empty fields are still sent as blank name= pairs. QRCODE carries the trimmed
            // scan, and AMOUNT is the default string form of SaleMoney.
            string Parameter = "MERFLAG=1" +
                 "&MERCHANTID=" + merchantid +
                 "&POSID=" + PosId +
                 "&TERMNO1=" +
                 "&TERMNO2=" +
                 "&BRANCHID=" + branchid +
                 "&ORDERID=" + OrderID +
                 "&QRCODE=" + retcode.Trim() +
                 "&AMOUNT=" + _auo_param.SaleMoney +
                 "&TXCODE=PAY100" +
                 "&PROINFO=" +
                 "&REMARK1=" +
                 "&REMARK2=" +
                 "&SMERID=" +
                 "&SMERNAME=" +
                 "&SMERTYPEID=" +
                 "&SMERTYPE=" +
                 "&TRADECODE=" +
                 "&TRADENAME=" +
                 "&SMEPROTYPE=" +
                 "&PRONAME=";
             Km_Log.WriteLog("待加密参数串" + Parameter, "", null);

             // makeCCBParam turns the plain parameter string into the ccbParam value using pubKey.
             // That value is appended to the URL, and the POST body stays empty.
             string Parameter2 = new CCBPayUtil().makeCCBParam(Parameter, pubKey);
             Km_Log.WriteLog("加密返回串" + Parameter2, "", null);

             string path = url + "?" + Query_str + "&ccbParam=" + Parameter2;
             Km_Log.WriteLog("消费访问地址：" + path, "", null);

            try
            {
                // SendDataByPost returns error text instead of throwing on network or HTTP
                // failures. That text then fails JSON parsing below and lands in the catch block,
                // which sends the sale to manual confirmation.
                string result = SendDataByPost(path, "", "application/json", "application/json");

                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + result, "", null);
                // A page with the bank's personal online-banking title means the gateway answered
                // with HTML instead of JSON. This is treated as wrong merchant or key settings and
                // a plain failure, not an uncertain result.
                if (result.ToString().Contains("<title>中国建设银行 个人网上银行</title>"))
                {
                    Km_PayLoading.EndLoading();
                    _auo_param.msg = "消费请求失败：请检查商户号、公钥参数否正确！";
                    return -1;
                }

                // RESULT chooses the branch: Y is success, N is a decline, U is uncertain and Q
                // means still in progress. Any other value falls through to manual confirmation at
                // the end of the try block. ORDERID is the platform's order number, which is used
                // on the receipt and in CardNo.
                JHSPayReslutInfo jr = JsonConvert.DeserializeObject<JHSPayReslutInfo>(result);

                string QRCODETYPE = jr.QRCODETYPE;
                //返回的平台订单号
                string ORDERID = jr.ORDERID;
                Km_Log.WriteLog("返回的交易类型:" + QRCODETYPE + ";平台订单号:" + ORDERID, "", null);
                if (jr.RESULT == "Y")
                {
                    //关闭加载窗体
                    Km_PayLoading.EndLoading();
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                    //打印
                    string T_prtFile = (Km_Log.AppDir + "\\kmprintfile.txt");
                    // The receipt uses the padded flow number, the current time and the platform
                    // ORDERID. PrintFile is set only if the file exists after writing.
                    flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    WritePrintFile(T_prtFile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", ORDERID);
                    if (System.IO.File.Exists(T_prtFile))
                    {
                        _auo_param.PrintFile = T_prtFile;
                    }
                    // CardNo is reused to hand the platform order number back to the caller.
                    _auo_param.CardNo = ORDERID;
                    return 1;
                }
                else if (jr.RESULT == "N")
                {
                    //关闭加载窗体
                    Km_PayLoading.EndLoading();
                    _auo_param.msg = "消费失败！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG;
                    Km_Log.WriteLog("UnionPay_sale 消费失败！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG, "", null);
                    return -1;
                }
                else if (jr.RESULT == "U")
                {
                    //关闭加载窗体
                    Km_PayLoading.EndLoading();
                    _auo_param.msg = "消费返回结果不确定！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG;
                    Km_Log.WriteLog("UnionPay_sale 消费返回结果不确定！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG, "", null);
                    // Uncertain results are not polled. CheckOrder shows this message with the
                    // platform order number, and its return value becomes the sale result: 1 if
                    // staff confirm, -1 otherwise.
                    ErrMsg = "消费返回状态不确定，请人工确认交易结果!\n银联交易凭证号：" + ORDERID;
                    flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(flowno, ORDERID, "消费/SALE", ErrMsg);
                }
                else if (jr.RESULT == "Q")
                {
                    //返回为Q，查询次数为12次
                    if (jr.WAITTIME != "")
                    {
                        // WAITTIME is read as seconds. Without it, the first wait before polling
                        // is five seconds.
                        System.Threading.Thread.Sleep(Convert.ToInt32(jr.WAITTIME) * 1000);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(5000);
                    }
                    //查询参数：12次  step3
                    for (int i = 1; i < 13; i++)
                    {
                        // Each poll sends PAY101 with the same OrderID built for the sale, the
                        // QRCODETYPE from the first response, and QRYTIME set to the attempt
                        // number from 1 to 12. The string is re-encoded with makeCCBParam each
                        // time.
                        string Search_Parameter = "MERFLAG=1" +
                            "&MERCHANTID=" + merchantid +
                            "&POSID=" + PosId +
                            "&BRANCHID=" + branchid +
                            "&ORDERID=" + OrderID +
                            "&QRYTIME=" + i +
                            "&QRCODETYPE=" + QRCODETYPE +
                            "&TXCODE=PAY101";
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询待加密参数串" + Search_Parameter, "", null);

                        string Search_Parameter2 = new CCBPayUtil().makeCCBParam(Search_Parameter, pubKey);
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询加密返回串" + Search_Parameter2, "", null);
                        string searchurl = url + "?" + Query_str + "&ccbParam=" + Search_Parameter2;
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询地址访问：" + searchurl, "", null);

                        string result1 = SendDataByPost(searchurl, "", "application/json", "application/json");
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询 银行返回=====>：" + result1, "", null);

                        // Poll results use the same Y, N and U meanings as the sale response. Q or
                        // any other value keeps the loop running.
                        JHSSearchReslutInfo js = JsonConvert.DeserializeObject<JHSSearchReslutInfo>(result1);

                        if (js.RESULT == "Y")
                        {
                            //关闭加载窗体
                            Km_PayLoading.EndLoading();
                            _auo_param.msg = "消费成功";
                            Km_Log.WriteLog("第" + i.ToString() + "次轮询消费成功！", "", null);
                            //打印
                            string T_prtFile = (Km_Log.AppDir + "\\kmprintfile.txt");
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(T_prtFile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", ORDERID);

                            if (System.IO.File.Exists(T_prtFile))
                            {
                                _auo_param.PrintFile = T_prtFile;
                            }
                            _auo_param.CardNo = ORDERID;
                            return 1;
                        }
                        else if (js.RESULT == "N")
                        {
                            //关闭加载窗体
                            Km_PayLoading.EndLoading();
                            Km_Log.WriteLog("第" + i.ToString() + "次轮询消费失败！" + js.ERRCODE + "错误描述：" + js.ERRMSG, "", null);
                            return -1;
                        }
                        else if (js.RESULT == "U")
                        {
                            //关闭加载窗体
                            Km_PayLoading.EndLoading();
                            _auo_param.msg = "消费返回结果不确定！" + js.ERRCODE + "错误描述：" + js.ERRMSG;
                            Km_Log.WriteLog("第" + i.ToString()+"次轮询消费返回结果不确定！" + js.ERRCODE + "错误描述：" + js.ERRMSG, "", null);
                            ErrMsg = "消费返回状态不确定，请人工确认交易结果!\n银联交易凭证号：" + ORDERID;
                            flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            return CheckOrder(flowno, ORDERID, "消费/SALE", ErrMsg);
                        }

                        //返回Q且带等待时间时按等待时间休眠，否则休眠5秒
                        if (js.RESULT == "Q" && js.WAITTIME != "")
                        {
                            // Between polls the wait is WAITTIME seconds when the result is Q with
                            // a time, and five seconds otherwise. The loop also waits after its
                            // last attempt, so with no WAITTIME the sleeps add up to 5 + 12 × 5 =
                            // 65 seconds.
                            System.Threading.Thread.Sleep(Convert.ToInt32(js.WAITTIME) * 1000);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    //关闭加载窗体
                    Km_PayLoading.EndLoading();
                    // After twelve polls without a final result, the sale counts as timed out and
                    // goes to manual confirmation.
                    ErrMsg = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + ORDERID;
                    flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(flowno, ORDERID, "消费/SALE", ErrMsg);
                }

                //关闭加载窗体
                Km_PayLoading.EndLoading();
                // Reached only when the first RESULT matched none of Y, N, U or Q.
                Km_Log.WriteLog("消费返回的结果异常：" + jr.RESULT, "", null);
                ErrMsg = "消费返回的结果异常，请人工确认交易结果!\n银联交易凭证号：" + ORDERID;
                flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flowno, ORDERID, "消费/SALE", ErrMsg);
            }
            #region 错误提示与退货
            catch (Exception Ex)
            {
                Km_PayLoading.EndLoading();
                Km_Log.WriteLog("UnionPay_sale 返回数据：异常:" + Ex.Message.ToString(), "", null);
                // The platform ORDERID is out of scope here, so the message and CheckOrder use the
                // locally built OrderID. Any exception in the try block ends here, including a
                // JSON parse failure on error text.
                ErrMsg = "消费返回的结果异常，请人工确认交易结果!\n银联交易凭证号：" + OrderID;
                flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flowno, OrderID, "消费/SALE", ErrMsg);
            }
            #endregion
        }

        /// <summary>
        /// [JHS]取消订单
        /// </summary>
        /// <param name="QRCODETYPE">QRCODETYPE</param>
        /// <param name="ORDERID">ORDERID</param>
        /// <returns></returns>
        public int OrderCancel(string QRCODETYPE, string ORDERID)
        {
            //获取Ini文件里的数据
            pubKey = Ini.ReadString("UNIONPAY", "pubKey", Key);
            // PAY103 cancels the order identified by ORDERID and QRCODETYPE. The settings come
            // straight from kmjxc.ini with no prompt, so blank values are sent as they are.
            string merchantid = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
            string branchid = Ini.ReadString("UNIONPAY", "BRANCHID", "");
            string PosId = Ini.ReadString("UNIONPAY", "POSID", "");

            Km_Log.WriteLog("地址 ==> " + url, "", null);

            string Query_str = "MERCHANTID=" + merchantid + "&POSID=" + PosId + "&BRANCHID=" + branchid ?? "";

            string Parameter = "MERFLAG=1" +
                "&MERCHANTID=" + merchantid +
                "&POSID=" + PosId +
                "&TERMNO1=" +
                "&TERMNO2=" +
                "&BRANCHID=" + branchid +
                "&ORDERID=" + ORDERID +
                "&QRCODETYPE=" + QRCODETYPE +
                "&TXCODE=PAY103";
            Km_Log.WriteLog("取消订单 待加密参数串" + Parameter, "", null);

            string Parameter2 = new CCBPayUtil().makeCCBParam(Parameter, pubKey);
            Km_Log.WriteLog("取消订单 加密返回串" + Parameter2, "", null);
            
            string path = url + "?" + Query_str + "&ccbParam=" + Parameter2;
            Km_Log.WriteLog("取消订单访问地址：" + path, "", null);
            
            try
            {
                RequestHelper helper = new RequestHelper();
                // This call uses RequestHelper.SendDataByPost, not the private method of the same
                // name in this class.
                string result = helper.SendDataByPost(path, "", "application/json", "application/json");
                Km_Log.WriteLog("取消订单 银行返回=====>：" + result, "", null);
                JHSCancleReslutInfo jr = JsonConvert.DeserializeObject<JHSCancleReslutInfo>(result);

                // Results go into _auo_param, which must already hold a parameter object from
                // UnionPay_Sale or UnionPay_Return. Only Y returns 1. U counts as failure here and
                // is not sent to manual confirmation.
                if (jr.RESULT == "Y")
                {
                    _auo_param.msg = "取消订单成功";
                    Km_Log.WriteLog(" 取消订单成功！", "", null);
                    return 1;
                }
                else if (jr.RESULT == "N")
                {
                    _auo_param.msg = "取消订单失败！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG;
                    Km_Log.WriteLog("取消订单失败！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG, "", null);
                    return -1;
                }
                else if (jr.RESULT == "U")
                {
                    _auo_param.msg = "取消订单撤销返回结果不确定！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG;
                    Km_Log.WriteLog("取消订单返回结果不确定！" + jr.ERRCODE + "错误描述：" + jr.ERRMSG, "", null);

                    return -1;
                }
                else
                {
                    _auo_param.msg = "取消订单返回的结果异常：" + jr.RESULT;
                    Km_Log.WriteLog("取消订单返回的结果异常：" + jr.RESULT, "", null);

                    return -1;
                }
            }
            catch (Exception Ex)
            {
                // Any exception, including a response that is not JSON, becomes -1 with the text
                // prefixed for display.
                string ErrString = "取消订单返回数据：异常:" + Ex.Message.ToString();
                Km_Log.WriteLog(ErrString, "", null);
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
        }

        /// <summary>
        /// [JHS]建行互联网被扫退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // The return starts like the sale, by storing the parameter object and checking
            // MobilePay. It then reads a different set of settings, because the refund goes
            // through the local client and not the HTTPS gateway.
            _auo_param = auo_param;
            string xmlStr;
            string retcode;
            string retmsg;

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            //获取Ini文件里的数据
            string ip = Ini.ReadString("UNIONPAY", "Ip", "");
            string port = Ini.ReadString("UNIONPAY", "Port", "");
            // REQUEST_SN is a 14-digit timestamp, so two returns started within the same second
            // share a request number.
            string requestsn = DateTime.Now.ToString("yyyyMMddHHmmss");
            string user_id = Ini.ReadString("UNIONPAY", "USER_ID", "");
            string password = Ini.ReadString("UNIONPAY", "PASSWORD", "");
            string custid = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
            string branchid = Ini.ReadString("UNIONPAY", "BRANCHID", "");

            // 没有此id时，信息输入框
            if (ip == "" || port == "" || user_id == "" || password == "" || custid == "" || branchid == "")
            {
                // Missing client settings open the dialog with the client key set and a note about
                // the external-platform client. RetType holds the return marker only while the
                // dialog is open and is cleared as soon as it closes.
                str_name = clientIniLabels;
                str_ini = clientIniKeys;

                //退货输入信息框
                _auo_param.RetType = "退货";

                //注意提示
                Km_UnionPayMsgInfo pf = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "注意：1.退货需要安装银联【外联平台客户端】.\r\n      2.ip和地址需要与【外联平台客户端】的ip和地址一致！");
                pf.ShowDialog();
                _auo_param.RetType = "";
                if (pf.ReTurn != "")
                {
                    _auo_param.msg = pf.ReTurn;
                    return -1;
                }
                // The values are re-read after the dialog and are not checked for blanks again; an
                // empty ip or port yields an address with nothing in that position.
                ip = Ini.ReadString("UNIONPAY", "Ip", "");
                port = Ini.ReadString("UNIONPAY", "Port", "");
                user_id = Ini.ReadString("UNIONPAY", "USER_ID", "");
                password = Ini.ReadString("UNIONPAY", "PASSWORD", "");
                custid = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
                branchid = Ini.ReadString("UNIONPAY", "BRANCHID", "");
            }

            // The client is reached over plain HTTP at the configured IP and port, with no path.
            string Address = "http://" + ip + ":" + port;
            Km_Log.WriteLog("获取外联平台地址 ==> " + Address, "", null);

            // The "A" scan dialog's text is used unchanged as the order number to refund.
            Km_UnionPaywayInfo sf = new Km_UnionPaywayInfo("A");    //扫描枪输入框
            sf.ShowDialog();
            retcode = sf.Returns;

            if (retcode == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            // The scanned text becomes ORDER in the 5W1004 request. MONEY is the full SaleMoney of
            // the current transaction, so the refund amount is whatever this transaction carries.
            string order_id = retcode; //银联返回


            //退货xml 分别对应 商户号，用户，商户修改的密码，订单号，退款金额
            xmlStr = "<?xml version=\"1.0\" encoding=\"GB2312\" standalone=\"yes\" ?>"
                    + "<TX>"
                    + "<REQUEST_SN>" + requestsn + "</REQUEST_SN>"
                    + "<CUST_ID>" + custid + "</CUST_ID>"
                    + "<USER_ID>" + user_id + "</USER_ID>"
                    + "<PASSWORD>" + password + "</PASSWORD>"
                    + "<TX_CODE>5W1004</TX_CODE>"
                    + "<LANGUAGE>CN</LANGUAGE>"
                    + "<TX_INFO>"
                    + "<MONEY>" + _auo_param.SaleMoney + "</MONEY>"
                    + "<ORDER>" + order_id + "</ORDER>"
                    + "<REFUND_CODE>01</REFUND_CODE>"
                    + "</TX_INFO>"
                    + "<SIGN_INFO></SIGN_INFO>"
                    + "<SIGNCERT></SIGNCERT> "
                    + "</TX> ";
            // The logged copy masks the password by exact text match on its element; the string
            // that is sent keeps the real password.
            Km_Log.WriteLog("退货 传入xml：" + xmlStr.Replace("<PASSWORD>" + password + "</PASSWORD>", "<PASSWORD>******</PASSWORD>"), "", null);

            try
            {
                //2.线下调用外联平台接口
                RequestHelper helper = new RequestHelper();
                // DoSend returns the exception text instead of throwing. A transport failure
                // therefore arrives here as non-XML text and makes XMLDeserialize throw into the
                // catch below.
                string result = DoSend(Address, xmlStr);
                
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + result, "", null);
                //解析返回报文
                retcode = XMLDeserialize(result, "/TX/RETURN_CODE");
                retmsg = XMLDeserialize(result, "/TX/RETURN_MSG");
                Km_Log.WriteLog("返回码解析结果：retcode=" + retcode + ";retmsg=" + retmsg, "", null);

                // 000000 is the only success code. Any other value, including an empty one,
                // returns -1 with the code and message shown.
                if (retcode == "000000")
                {
                    _auo_param.msg = "退货成功";
                    //打印
                    string T_prtFile = (Km_Log.AppDir + "\\kmprintfile.txt");
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The refund receipt passes an empty order number, so WritePrintFile leaves
                    // out the platform order line.
                    WritePrintFile(T_prtFile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", "");
                    if (System.IO.File.Exists(T_prtFile))
                    {
                        _auo_param.PrintFile = T_prtFile;
                    }
                    return 1;
                }
                _auo_param.msg = "退货失败！返回码:" + retcode + "错误描述：" + retmsg;
                Km_Log.WriteLog("退货失败！返回码:" + retcode + "错误描述：" + retmsg , "", null);

                return -1;
            }
            #region 错误提示与退货
            catch (Exception Ex)
            {
                string ErrString = "UnionPay_Return 返回数据：异常:" + Ex.Message.ToString();
                Km_Log.WriteLog(ErrString, "", null);
                _auo_param.msg = "提示:" + ErrString;
                return -1;
            }
            #endregion
        }

        #region 功能函数

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type"></param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,string OrderNo)
        {
            // Builds a fixed-layout receipt with CRLF line endings and writes it in the system
            // default ANSI encoding. FileMode.Create replaces any existing file, so
            // kmprintfile.txt only ever holds the latest receipt.
            StringBuilder Sr = new StringBuilder();
            Sr.Append("           POS签购单           \r\n");
            Sr.Append("-------------------------------\r\n");
            Sr.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            Sr.Append("日期时间: " + datetime + "\r\n");
            Sr.Append("金额: RMB " + money + "\r\n");
            Sr.Append("交易类型: " + trade_type + "\r\n");
            // Only an empty string skips the order line. A null OrderNo passes this test and
            // prints the label with no value.
            if (OrderNo != "")
                Sr.Append("平台订单号：" + OrderNo + "\r\n");
            Sr.Append("-------------------------------\r\n");
            Sr.Append("            仅供参考             \r\n");

            byte[] bytes = Encoding.Default.GetBytes(Sr.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }

        /// <summary>
        /// 外联平台退货解析返回报文
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="xpathChiefComplaint"></param>
        /// <returns></returns>
        public static string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            // LoadXml throws on text that is not well-formed XML. If the XPath matches nothing,
            // SelectSingleNode returns null and reading InnerText throws. Callers depend on their
            // own catch blocks, and only the first matching node's text is returned.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);
            return xmldoc.SelectSingleNode(xpathChiefComplaint).InnerText;
        }

        /// <summary>
        /// 建行的获取结果后的公钥校验
        /// </summary>
        /// <param name="strSrc"></param>
        /// <param name="sign"></param>
        /// <param name="pubkey"></param>
        public void CheckSign(string strSrc, string sign, string pubkey)
        {
            // verifyNotifySign's verdict is only written to the log. The method returns nothing,
            // so the verdict does not reach the caller.
            CCBPayUtil ccbPay = new CCBPayUtil();
            bool isValid = ccbPay.verifyNotifySign(strSrc, sign, pubkey);

            if (isValid)
            {
                Km_Log.WriteLog("::::::签名验证成功！", "", null);
            }
            else
            {
                Km_Log.WriteLog("::::::签名验证失败！", "", null);
            }
        }

        /// <summary>
        /// 线下调用外联平台发送数据的接口
        /// </summary>
        /// <param name="sUrl"></param>
        /// <param name="sRequestMsg"></param>
        /// <returns></returns>
        public string DoSend(string sUrl, string sRequestMsg)
        {
            try
            {
                // The XML is sent as the requestXml form field. Both the request body and the
                // response are encoded as GB18030.
                sRequestMsg = "requestXml=" + sRequestMsg;

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(sUrl);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = false;
                req.Connection = "";
                byte[] pRequestByte = Encoding.GetEncoding("GB18030").GetBytes(sRequestMsg);
                req.ContentLength = pRequestByte.Length;

                Stream reqStream = req.GetRequestStream();
                reqStream.Write(pRequestByte, 0, pRequestByte.Length);
                reqStream.Flush();
                reqStream.Close();

                HttpWebResponse baseResponse = (HttpWebResponse)req.GetResponse();
                StreamReader myreader = new StreamReader(baseResponse.GetResponseStream(), Encoding.GetEncoding("GB18030"));
                string responseText = myreader.ReadToEnd();

                return responseText;
            }
            catch (Exception ex)
            {
                // Any failure, including an HTTP error status that GetResponse raises as
                // WebException, comes back as the exception message and not as an exception.
                return ex.Message;
            }
        }
        #endregion

        #region 请求的方法
        /// <summary>
        /// POST请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pars"></param>
        /// <param name="contentType"></param>
        /// <param name="acceptType"></param>
        /// <returns></returns>
        private string SendDataByPost(string url, string pars, string contentType, string acceptType)
        {
            try
            {
                string ProxyIp = "";
                string ProxyPort = "";
                // A proxy is used only when cbx_Proxy reads exactly "true" and both ProxyIP and
                // ProxyPort are non-empty.
                if (Ini.ReadString("UNIONPAY", "cbx_Proxy", "") == "true")
                {
                    ProxyIp = Ini.ReadString("UNIONPAY", "ProxyIP", "");
                    ProxyPort = Ini.ReadString("UNIONPAY", "ProxyPort", "");
                    Km_Log.WriteLog("代理：http://" + ProxyIp + ":" + ProxyPort, "", null);
                }

                string responseText = "";
                //修改运行时版本来改动TLS版本
                try
                {
                    // Each call tries to set SchUseStrongCrypto to 1 under the .NET Framework 4
                    // keys in HKEY_LOCAL_MACHINE, in both the native and the Wow6432Node views.
                    // Writing there normally needs administrator rights; a failure is only logged,
                    // and the request still goes ahead.
                    Microsoft.Win32.RegistryKey Regkey = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey Key32 = Regkey.CreateSubKey(@"SOFTWARE\Microsoft\.NETFramework\v4.0.30319");
                    Key32.SetValue("SchUseStrongCrypto", "00000001", Microsoft.Win32.RegistryValueKind.DWord);
                    Microsoft.Win32.RegistryKey KeyWow = Regkey.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\.NETFramework\v4.0.30319");
                    KeyWow.SetValue("SchUseStrongCrypto", "00000001", Microsoft.Win32.RegistryValueKind.DWord);
                }
                catch (Exception RegEx)
                {
                    Km_Log.WriteLog("JHS.SendDataByPost 注册表写入失败：", RegEx.Message, null);
                }

                HttpWebRequest request = null;
                //请求ssl，检查证书吊销列表
                ServicePointManager.CheckCertificateRevocationList = true;
                ServicePointManager.SecurityProtocol = (SecurityProtocolType)3072 | (SecurityProtocolType)768;
                request = WebRequest.Create(url)as HttpWebRequest;
                Km_Log.WriteLog("请求1", "", null);

                // The request uses a 10-second timeout, a new cookie container, no keep-alive and
                // no Expect: 100-continue handshake.
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Referer = null;
                request.AllowAutoRedirect = true;
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                request.Accept = "*/*";
                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.Timeout = 10000;
                request.ServicePoint.Expect100Continue = false;
                request.CookieContainer = new CookieContainer();

                byte[] data;
                // Both branches encode pars the same way and differ only in the proxy. Every
                // caller in this class passes an empty pars, so ContentLength is 0.
                if (ProxyIp != "" && ProxyPort != "")
                {
                    // 创建代理对象.
                    WebProxy wp = new WebProxy();
                    wp.Address = new Uri("http://" + ProxyIp + ":" + ProxyPort);
                    request.Proxy = wp;
                    
                    // 发送数据.
                    data = Encoding.UTF8.GetBytes(pars);
                    request.ContentLength = data.Length;
                }
                else
                {
                    // 发送数据.
                    data = Encoding.UTF8.GetBytes(pars);
                    request.ContentLength = data.Length;
                }

                using (Stream newStream = request.GetRequestStream())
                {
                    newStream.Write(data, 0, data.Length);
                    newStream.Close();
                } //返回值.

                // The response is decoded as UTF-8 whatever charset the server declares.
                using (StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    responseText = sr.ReadToEnd();
                }

                return responseText;
            }
            catch (WebException Eor)
            {

                // For an HTTP error status, the status description (such as "Bad Request") is
                // returned in place of a body; otherwise the exception message is returned.
                // Callers receive either one as if it were response text.
                if (Eor.Status == WebExceptionStatus.ProtocolError)
                {
                    Km_Log.WriteLog("Status Code : {0}", ((HttpWebResponse)Eor.Response).StatusCode.ToString(), null);
                    Km_Log.WriteLog("Status Description : {0}", ((HttpWebResponse)Eor.Response).StatusDescription, null);
                }

                HttpWebResponse errResponse = Eor.Response as HttpWebResponse;
                return errResponse != null ? errResponse.StatusDescription : Eor.Message;
            }
            catch (Exception Ex)
            {
                Km_Log.WriteLog("JHS.SendDataByPost 返回异常：", Ex.Message, null);
                return Ex.Message;
            }
        }

        /// <summary>
        /// [JHS] 支付宝、微信查询订单
        /// </summary>
        /// <param name="flowno">流水号</param>
        /// <param name="order_no">订单号</param>
        /// <param name="trade_type">交易类型</param>
        /// <param name="ErrMsg">错误提示消息</param>
        /// <returns></returns>
        private int CheckOrder(string flowno, string order_no, string trade_type, string ErrMsg)
        {
            // Shows ErrMsg in a modal dialog and relies on its answer. If Union_Result is true,
            // the receipt and CardNo use the dialog's Union_OrderNo, and CardNo gets the
            // manual-confirmation prefix. Otherwise the transaction fails with -1.
            FrmEndOrderByCasher EndOrder = new FrmEndOrderByCasher(ErrMsg);
            EndOrder.ShowDialog();


            if (EndOrder.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                string T_prtFile = (Km_Log.AppDir + "\\kmprintfile.txt");
                WritePrintFile(T_prtFile, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, EndOrder.Union_OrderNo);
                if (System.IO.File.Exists(T_prtFile))
                {
                    _auo_param.PrintFile = T_prtFile;
                }
                _auo_param.CardNo = "人工确认" + EndOrder.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Models a JSON payment-result record. All properties are strings, so times and dates stay in
    /// their wire format, and tradeState holds the payment state listed in its comment.
    /// </summary>
    public class jj_Data
    {

        /// <summary>
        /// 银行商户号
        /// </summary>
        public string mchtNo { get; set; }
        /// <summary>
        /// 银行端终端号
        /// </summary>
        public string termNo { get; set; }
        /// <summary>
        /// 二级商户号
        /// </summary>
        public string secMchtNo { get; set; }
        /// <summary>
        /// 签名类型( RSA/MD5)
        /// </summary>
        public string signType { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string outOrderNo { get; set; }
        /// <summary>
        /// 支付完成时间(yyyyMMddHHmmssSS)
        /// </summary>
        public string orderTime { get; set; }
        /// <summary>
        /// 支付完成日期(yyyyMMdd)
        /// </summary>
        public string orderDate { get; set; }
        /// <summary>
        /// 支付码
        /// </summary>
        public string payNumber { get; set; }
        /// <summary>
        /// 银行交易类型(alipay_scan/weixin_scan/bank_scan等)详见结果查询接口附录
        /// </summary>
        public string bankType { get; set; }
        /// <summary>
        /// 卡类型(可选，详见结果查询接口附录)
        /// </summary>
        public string cardType { get; set; }
        /// <summary>
        /// 费率类型(可选，详见结果查询接口附录)
        /// </summary>
        public string feeType { get; set; }
        /// <summary>
        /// 银行交易完成时间
        /// </summary>
        public string payEndTime { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string transactionId { get; set; }
        /// <summary>
        /// 支付宝或微信的uid标识(可选，详见结果查询接口附录)
        /// </summary>
        public string payUserId { get; set; }
        /// <summary>
        /// 支付宝账户号(可选)
        /// </summary>
        public string buyerLogonId { get; set; }
        /// <summary>
        /// 支付状态(SUCCESS：支付成功 CANCELED:退单,QUERIED:查询请求已接受,REQUERY:未明业务状态下，
        /// 建议每间隔30 秒查询一次状态，15 分钟内完成查询（最多30 次查询仍为此状态，按失败处理） FAILED:失败)
        /// </summary>
        public string tradeState { get; set; }
    }

    /// <summary>
    /// This is the top-level envelope: a status code and message, with one jj_Data record under
    /// data.
    /// </summary>
    public class jj_Root
    {
        /// <summary>
        /// 支付成功
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 000000支付成功,990099订单可能还在支付，隔几秒查询订单支付状态，
        /// 000004订单可能还在支付，处理订单状态时，以下面支付状态为准
        /// </summary>
        public string code { get; set; }
        public jj_Data data { get; set; }
    }

}

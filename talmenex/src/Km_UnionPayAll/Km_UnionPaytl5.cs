/*
 * Processes bank-card and code-scan payments for a point-of-sale client: sale, recall, return,
 * query, balance, sign-in, settlement and reprint. Card operations go through the ALLINPAY.MisPos
 * component. A RequestData is filled with named fields, including a TransType code, TransProcess
 * runs it, and success requires both a zero return value and a RejCode of "00". When MobilePay
 * parses to 5 or more, a dialog lets the cashier pick the "收银宝交易(F2)" path instead, which builds
 * an MD5-signed parameter set, posts it to the gateway and reads a JSON reply. Every operation
 * first stores its parameter object in _auo_param, which the helpers then read and write through
 * msg, PrintFile and CardNo. Each operation returns 1 on success and -1 otherwise, and unclear
 * outcomes on the scan path fall back to a cashier confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 通联POS v5.0版连接所工厂类
    /// </summary>
    public class Km_UnionPaytl5 : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the current call. Every public and private operation assigns it
        /// first, and checksetting, CheckOrder and the receipt code read it afterwards, so those
        /// helpers must only run once it is set. Result text goes to msg, the receipt path goes to
        /// PrintFile, and a manual confirmation also writes CardNo.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Receipt file produced by the card component. Every card-path success hands this fixed
        /// path to PrintFile even when the file is missing; the absence is only logged.
        /// </summary>
        private string print_file = "C:\\allinpay\\allinpay\\print.txt";//通联非标调用程序，打印文件

        /// <summary>
        /// Combines a display label and the class name, separated by "*", in one static string.
        /// </summary>
        public static string UnionType = "TL5:通联MisPos_v5.0" + "*" + "Km_UnionPaytl5";
        /// <summary>
        /// 初始化文件
        /// </summary>
        public string IniFileStr = System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini");
        /// <summary>
        /// Reads settings from kmjxc.ini in the process's current directory at the moment this
        /// object is constructed. IniFileStr names the same file and is passed to the settings
        /// dialog in checksetting.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini"));

        #region 标准接口参数
        /// <summary>
        /// Code-scan endpoints for pay, query, cancel and refund. Each request appends its signed
        /// parameters to one of these as a query string and posts an empty body.
        /// </summary>
        string urlpay = "https://vsp.allinpay.com/apiweb/unitorder/scanqrpay";   //标准消费
        string urlquery = "https://vsp.allinpay.com/apiweb/unitorder/query";     //标准查询
        string urlcancel = "https://vsp.allinpay.com/apiweb/unitorder/cancel";   //标准撤消
        string urlreturn = "https://vsp.allinpay.com/apiweb/unitorder/refund";   //标准退款
        /// <summary>
        /// Merchant credentials start empty and are filled from the UNIONPAY section of the ini
        /// file by checksetting on first use. Once loaded they stay on this instance for later
        /// calls. md5key only feeds the signature and is removed again before the query string is
        /// built.
        /// </summary>
        string appid = "";//系统分配的应用Id；
        string cusid = "";//系统分配的商户号
        string md5key = "";//商户的MD5签名密钥
        #endregion

        /// <summary>
        /// 向请求报文写入字段
        /// </summary>
        private static void PutValue(ALLINPAY.RequestData requestData, String key, String value)
        {
            // The component's method takes both arguments by ref, so this wrapper passes its own
            // parameter copies, and callers can hand over literals and property values directly.
            requestData.PutValue(ref key, ref value);
        }

        /// <summary>
        /// 执行MisPos交易
        /// </summary>
        private static Int32 TransProcess(ALLINPAY.MisPos misPos, ALLINPAY.RequestData requestData, ALLINPAY.ResponseData responseData)
        {
            // The component's TransProcess takes its arguments as ref object, so the typed request
            // and response are held in object locals first. The response object is filled in place
            // and is read afterwards through GetValue on the caller's typed reference. A return of
            // 0 only means the call ran; callers must also check RejCode.
            object request = requestData;
            object response = responseData;
            return misPos.TransProcess(ref request, ref response);
        }

        /// ---- 余额查询 ----
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            String ict_reject_code;
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            // 初始化对象
            _auo_param = auo_param;

            String is_disp;

            // A fresh component and request/response pair is created for each operation, so no
            // field values carry over from an earlier transaction.
            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            // 组织输入上送报文
            PutValue(com_requestData, "CardType", "01");
            // TransType selects the card operation. This file uses 18 for balance, 1 for sign-in,
            // 55 for query, 14 for settlement, 16 for reprint, 2 for sale, 3 for recall and 4 for
            // return. Every card request sets CardType to "01".
            PutValue(com_requestData, "TransType", "18");

            // 执行交易
            try
            {
                Int32 il_ret;

                // Blocks until the component returns. Any exception it raises, including one from
                // reading the response, lands in the catch below.
                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);
                
                is_disp = "RejCode" ;
                // RejCode is read whatever il_ret is, because both values decide the outcome
                // together.
                ict_reject_code = com_responseData.GetValue(ref is_disp); 

                // Both conditions must hold. For example, il_ret 0 with a RejCode of "05" still
                // takes the failure branch, and so does a nonzero il_ret with RejCode "00".
                if (il_ret == 0 && ict_reject_code == "00")
                {
                    _auo_param.msg = "查余成功!";
                }
                else
                {
                    // On failure, the explanation field is read twice, once for the log and once
                    // for msg. is_disp is reused as the field name for both reads.
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "查余失败：["+ict_reject_code+"],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "查余失败：["+ict_reject_code+"],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                // Follows the same convention as every other operation here: 1 for success and -1
                // for any failure or cancel.
                return 1;
            }
            catch (Exception er)
            {
                // The exception text goes to both the log and msg, prefixed with the method name
                // so the log shows which operation failed.
                is_disp = "UnionPay_Balance 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }
        }
        /// ---- 签到交易 ----
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            String ict_reject_code;
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            // 初始化对象
            _auo_param = auo_param;

            String is_disp;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();
            
            // 组织输入上送报文
            PutValue(com_requestData, "CardType", "01");
            // Sign-in sends only CardType and TransType. No cashier, amount or print file is
            // involved.
            PutValue(com_requestData, "TransType", "1");

            // 执行交易
            try
            {
                Int32 il_ret;
                
                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);
                is_disp = "HostserialNumber";
                com_responseData.GetValue(ref is_disp);

                is_disp = "RejCode";
                ict_reject_code = com_responseData.GetValue(ref is_disp);

                if (il_ret == 0 && ict_reject_code == "00")
                {
                    // Sign-in success sets msg only; PrintFile is left as it was.
                    _auo_param.msg = "签到成功!";
                }
                else
                {
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "签到交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "签到交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                return 1;
            }
            catch (Exception er)
            {
                is_disp = "UnionPay_Signin 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }

        }

        /// ---- 查询交易 ----
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // 初始化对象
            _auo_param = auo_param;
            // An empty ls_paychose means the card path. When MobilePay is below 5, the choice
            // dialog is skipped entirely and the card query runs.
            String ls_paychose = "";
            // Int32.Parse throws on a null or non-numeric MobilePay. This happens outside any try,
            // so the exception leaves this method.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway ls_ss = new Km_UnionPayway(_auo_param);
                // ShowDialog is modal. Returns holds the chosen option text, and a null or empty
                // value is treated as a cancel.
                ls_ss.ShowDialog();
                ls_paychose = ls_ss.Returns;
                if (String.IsNullOrEmpty(ls_paychose))
                {
                    _auo_param.msg = "用户取消银联消费操作!";
                    return -1;
                }
            }

            // Only the exact text "收银宝交易(F2)" selects the gateway. Any other returned text falls
            // through to the card path.
            if (ls_paychose == "收银宝交易(F2)")
            {
                try
                {
                    // Exceptions from the gateway path (network failure, malformed JSON, a null
                    // reply) are caught here. Search_ScanNormal has its own handler.
                    return Search_ScanCode(_auo_param);
                }
                catch (Exception er)
                {
                    String is_disp = "UnionPay_Search_Sale 返回数据：异常:" + er.Message.ToString();
                    Km_Log.WriteLog("UnionPay", is_disp, null);
                    _auo_param.msg = "提示:" + is_disp;
                    return -1;
                }
            }
            else
            {
                return Search_ScanNormal(_auo_param);
            }
        }
        /// <summary>
        /// 传统早期的查数方式，调用交易动态链接库
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int Search_ScanNormal(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // RetType is set on the shared object before the form is created, and the form
            // receives that same object.
            _auo_param.RetType = "交易查询";
            String ict_reject_code;
            Km_UnionRetMemoBankForm rmbf = new Km_UnionRetMemoBankForm(auo_param);
            rmbf.ShowDialog();
            // An empty Returns from the form means the cashier cancelled, and no card request is
            // built.
            if (rmbf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联交易查询操作";
                return -1;
            }
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            String is_disp;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            // 组织输入上送报文
            PutValue(com_requestData, "PosNumber", _auo_param.CashNo);
            PutValue(com_requestData, "Operator", _auo_param.OperNo);
            PutValue(com_requestData, "CardType", "01");
            PutValue(com_requestData, "TransType", "55");
            // OrderNumber and TransDate come from the form's OrgSerialNo and OrgAuthId, read after
            // the dialog has closed.
            PutValue(com_requestData, "OrderNumber", rmbf.OrgSerialNo);
            PutValue(com_requestData, "TransDate", rmbf.OrgAuthId);

            // 执行交易
            try
            {
                Int32 il_ret;
                // The input fields are logged before the call, so they are recorded even if
                // TransProcess throws.
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";OrderNumber=" + rmbf.OrgSerialNo + ";TransDate=" + rmbf.OrgAuthId + ";", null);
                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);
                is_disp = "RejCode";
                ict_reject_code = com_responseData.GetValue(ref is_disp);


                if (il_ret == 0 && ict_reject_code == "00")
                {
                    _auo_param.msg = "查询成功!";
                }
                else
                {
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "查询交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "查询交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                return 1;
            }
            catch (Exception er)
            {
                is_disp = "UnionPay_Search_Sale 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }
        }

        /// <summary>
        /// 查数交易操作，标准POST提交方式
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int Search_ScanCode(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string checkResult;
            // Credentials must be loaded before signing, because createSign uses md5key and the
            // request carries appid and cusid.
            if (!checksetting(out checkResult))
            {
                _auo_param.msg = checkResult;
                return -1;
            }
            // Dialog opened with "A". Its Returns is the platform transaction id to look up, and
            // an empty value cancels.
            Km_UnionPaywayInfo pwi = new Km_UnionPaywayInfo("A");
            pwi.ShowDialog();
            String OrgSerialNo = pwi.Returns; //通联平台交易号
            if (OrgSerialNo == "")
            { _auo_param.msg = "取消银联交易查询操作！"; return -1; }

            // The signature sorts the keys itself, so the insertion order here only shapes the
            // query string, not the sign value.
            var reqParams = new Dictionary<string, string>();
            reqParams.Clear();
            reqParams.Add("cusid", cusid);                  //商家号
            reqParams.Add("appid", appid);                  //应用ID
            reqParams.Add("version", "11");                       //版本号，固定值：11
            reqParams.Add("randomstr", "999555");                 //随机数
            reqParams.Add("trxid", OrgSerialNo);                       //商户交易号 商户提交交易接口统一返回的“系统交易号trxid”。
            reqParams.Add("signtype", "MD5");                     //签名类型，值：RSA 或 MD5
            // Must follow the last Add and precede building the query string. A parameter added
            // afterwards would be sent but not covered by the sign.
            createSign("", reqParams);                          //签名（详见《签名算法》如果signType=”RSA”此处无需加入“密钥串”，对所有请求参数按照签名方式处理并产生签名字符串。）

            string reqParamsStr = "";
            // Each value is percent-encoded and a null becomes empty. For example, cusid "C1" and
            // version "11" yield "cusid=C1&version=11&", and the trailing "&" is trimmed next.
            foreach (KeyValuePair<string, string> kvp in reqParams)
            {
                reqParamsStr += kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "") + "&";
            }
            reqParamsStr = reqParamsStr.TrimEnd('&');
            string url = urlquery + "?" + reqParamsStr;               //产生请求URL
            Km_Log.WriteLog("交易查询访问地址：" + url.Replace("key=" + md5key, "key=***"), "", null);
            RequestHelper requestHelper = new RequestHelper();
            // All parameters travel in the URL query string. The body is empty, with a form
            // content type and a JSON accept value.
            string resultStr = requestHelper.SendDataByPost(url, "", "application/x-www-form-urlencoded", "application/json");    //请求远程URL
            Km_Log.WriteLog("查询交易银行返回=====>：" + resultStr, "", null);
            // A reply that is empty or not JSON leaves ret null or throws. Either way, the
            // resulting exception is caught in UnionPay_Search_Sale.
            tl5_payret ret = JsonConvert.DeserializeObject<tl5_payret>(resultStr);
            // retcode reports whether the request was accepted, and trxstatus reports the
            // transaction itself. "0000" is the only status treated as success.
            if (ret.retcode == "SUCCESS")
            {
                if (ret.trxstatus == "0000")
                {
                    _auo_param.msg = "查询交易成功";
                    Km_Log.WriteLog("UnionPay_Search_Sale 查询交易成功！", "", null);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "查询交易失败:返回码" + ret.trxstatus + "错误内容:" + ret.errmsg;
                    return -1;
                }
            }
            else
            {
                _auo_param.msg = "查询交易失败" + ret.retmsg;
                return -1;
            }
        }

        /// ---- 结算交易 ----
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            String ict_reject_code;
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            // 初始化对象
            _auo_param = auo_param;

            String is_disp;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            // 组织输入上送报文
            PutValue(com_requestData, "CardType", "01");
            // Settlement sends no amount or cashier fields, only the type codes.
            PutValue(com_requestData, "TransType", "14");

            // 执行交易
            try
            {
                Int32 il_ret;

                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);
                is_disp = "RejCode";
                ict_reject_code = com_responseData.GetValue(ref is_disp);

                if (il_ret == 0 && ict_reject_code == "00")
                {
                    // A missing receipt file is only logged. Success is still returned and
                    // PrintFile still points at the path.
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!", null);
                    }
                    _auo_param.msg = "结算成功!";
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "结算交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                return 1;
            }
            catch (Exception er)
            {
                is_disp = "UnionPay_Settle 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }
        }
        ///---- 重打印 ----
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            String ict_reject_code;
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            // 初始化对象
            _auo_param = auo_param;

            String is_disp;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            // 组织输入上送报文
            PutValue(com_requestData, "CardType", "01");
            // Reprint sends only the type codes. The component is expected to write the receipt to
            // print_file, which is handed back on success.
            PutValue(com_requestData, "TransType", "16");

            // 执行交易
            try
            {
                Int32 il_ret;

                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);

                is_disp = "RejCode";
                ict_reject_code = com_responseData.GetValue(ref is_disp);


                if (il_ret == 0 && ict_reject_code == "00")
                {
                    // Same rule as settlement: a missing file is logged but does not turn the
                    // result into a failure.
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!", null);
                    }
                    _auo_param.msg = "重打印成功!";
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "重打印成功失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "重打印成功失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                return 1;
            }
            catch (Exception er)
            {
                is_disp = "UnionPay_Reprint 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }

        }

        /// ---- 消费交易 ----
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // 初始化对象
            _auo_param = auo_param;
            String ls_paychose = "";
            // Parse failure on MobilePay throws here, outside the try below, so the caller
            // receives the exception rather than a -1.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway ls_ss = new Km_UnionPayway(_auo_param);
                ls_ss.ShowDialog();
                ls_paychose = ls_ss.Returns;
                if (String.IsNullOrEmpty(ls_paychose))
                {
                    _auo_param.msg = "用户取消银联消费操作!";
                    return -1;
                }
            }
            // Both paths run inside this try. Sale_ScanNormal catches its own exceptions, so what
            // arrives here is mostly from the gateway path, or from Sale_ScanNormal code that sits
            // before its own try.
            try
            {
                if (ls_paychose == "收银宝交易(F2)")
                {
                    return Sale_ScanCode(_auo_param);
                }
                else
                {
                    return Sale_ScanNormal(_auo_param);
                }
            }
            catch (Exception er)
            {
                String is_disp = "返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                // Only a gateway exception can lead to manual confirmation. A card-path exception
                // just returns -1 without setting msg.
                if (ls_paychose == "收银宝交易(F2)")
                {
                    //若是连接超时，则直接提示连接超时信息，不需要启用人工确认操作
                    if (is_disp.Contains("基础连接已经关闭: 发送时发生错误") || is_disp.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                    {
                        // The domain shown is read from UNIONPAY/url in the ini file, with a
                        // built-in default. It is used only in this message, not for the requests,
                        // whose endpoints are fixed fields.
                        string Outurl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                        _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Outurl + "]连接异常!";
                        return -1;
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "", null);
                        String ErrMsg = "银联交易结果状态异常，请人工确认交易结果!" + "\n" + "银联交易凭证号：";
                        // Keeps the last six characters of the zero-prefixed flow number. FlowNo
                        // "123" gives "000000123", length 9, Substring(3,6) is "000123". FlowNo
                        // "12345678" gives length 14, Substring(8,6) is "345678".
                        String order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // No platform transaction id is known after an exception, so the
                        // confirmation receipt carries none.
                        return CheckOrder(order_no, "消费 / SALE", "", ErrMsg);
                    }
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// 传统方式，调用通联MisPos组件进行消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int Sale_ScanNormal(Km_UnionPayParm auo_param)
        {
            // TransCheck is the 14-digit timestamp followed directly by OperNo, CashNo and FlowNo
            // with no separators. For example, OperNo "07", CashNo "3" and FlowNo "15" append
            // "07315" to the timestamp.
            String datestr = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            datestr = String.Format("{0}{1}{2}{3}", datestr, auo_param.OperNo, auo_param.CashNo, auo_param.FlowNo);    //根据出现错误的情况暂时根据标题说明文档的方式进行赋值。
            _auo_param = auo_param;

            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            PutValue(com_requestData, "PosNumber", _auo_param.CashNo);    //poss 机号
            PutValue(com_requestData, "Operator", _auo_param.OperNo);   //收银员
            // Amount in cents, zero-padded to 12 digits: SaleMoney 12.34 becomes 1234, then
            // "000000001234". Convert.ToInt32 throws on values outside the int range. That happens
            // before the try, so the exception reaches UnionPay_Sale.
            PutValue(com_requestData, "Amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));   //交易金额
            PutValue(com_requestData, "TransCheck", datestr);//交易流水号
            PutValue(com_requestData, "CardType", "01");  //卡类型
            PutValue(com_requestData, "TransType", "2");  //交易类型

            // 执行交易
            try
            {
                Int32 il_ret;
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";Amount=" + _auo_param.SaleMoney.ToString() + ";TransCheck=" + datestr + ";", null);
                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);

                // The variable named ict_reject_code here holds the field name, and ls_rej_code
                // holds its value.
                String ict_reject_code = "RejCode";
                var ls_rej_code = com_responseData.GetValue(ref ict_reject_code);

                if (il_ret == 0 && ls_rej_code == "00")
                {
                    // As with the other card operations, a missing receipt file is logged without
                    // failing the sale.
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!", null);
                    }
                    _auo_param.msg = "消费成功!";
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    ict_reject_code = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + ls_rej_code + "],描述" + com_responseData.GetValue(ref ict_reject_code), null);
                    _auo_param.msg = "消费交易失败：[" + ls_rej_code + "],描述" + com_responseData.GetValue(ref ict_reject_code);
                    return -1;
                }
                return 1;
            }
            catch (Exception er)
            {
                string is_dispStr = "返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_dispStr, null);
                _auo_param.msg = "提示:" + is_dispStr;
                return -1;
            }
        }

        /// <summary>
        /// 基于POST提交标准接口
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        private int Sale_ScanCode(Km_UnionPayParm auo_param)
        {
            var reqParams = new Dictionary<string, string>();
            _auo_param = auo_param;
            string authcode = "";
            string checkResult;
            // Stops before any dialog or request when credentials cannot be loaded or the settings
            // dialog reports an error.
            if (!checksetting(out checkResult))
            {
                _auo_param.msg = checkResult;
                return -1;
            }
            // Dialog opened with "N". Its Returns is used as the payment code sent as authcode,
            // and an empty value cancels the sale.
            Km_UnionPaywayInfo pwi = new Km_UnionPaywayInfo("N");
            pwi.ShowDialog();
            authcode = pwi.Returns;
            if (authcode == "")
            {
                _auo_param.msg = "取消银联扫码消费操作！";
                return -1;
            }

            // The merchant request number is the 14-digit timestamp plus the last six digits of
            // the padded flow number, 20 characters in all. For example, FlowNo "42" contributes
            // "000042".
            String reqsn = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);       //交易请求流水
            reqParams.Add("cusid", cusid);          //商家号
            reqParams.Add("appid", appid);                  //应用ID
            reqParams.Add("version", "11");                       //版本号，固定值：11
            reqParams.Add("randomstr", "999555");                 //随机数
            // trxamt is in cents without padding: 12.34 is sent as "1234". This differs from the
            // 12-digit padded amounts used for scan recall and refund.
            reqParams.Add("trxamt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());                     //交易金额，单位分
            reqParams.Add("reqsn", reqsn);                         //商户自行生成交易单号
            reqParams.Add("authcode", authcode);                 //付款码
            reqParams.Add("remark", _auo_param.OperNo);   //交易备注
            reqParams.Add("signtype", "MD5");           // 签名类型，值：RSA 或 MD5
            createSign("YOUR_PRIVATE_KEY", reqParams);                 // 签名（详见《签名算法》如果signType=”RSA”此处无需加入“密钥串”，对所有请求参数按照签名方式处理并产生签名字符串。）

            string reqParamsStr = "";
            foreach (KeyValuePair<string, string> kvp in reqParams)
            {
                reqParamsStr += kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "") + "&";
            }
            reqParamsStr = reqParamsStr.TrimEnd('&');
            string url = urlpay + "?" + reqParamsStr;        // 组装访问地址
            Km_Log.WriteLog("消费访问地址：" + url.Replace("key=" + md5key, "key=***"), "", null);
            RequestHelper requestHelper = new RequestHelper();
            string resultStr = requestHelper.SendDataByPost(url, "", "application/x-www-form-urlencoded", "application/json");
            Km_Log.WriteLog("消费函数银行返回=====>：" + resultStr, "", null);
            // The JObject indexer yields null for an absent key, so ToString on a missing retcode,
            // trxstatus or trxid throws. UnionPay_Sale catches that and, unless it is a connection
            // error, routes to manual confirmation.
            JObject jsOrder = JsonConvert.DeserializeObject<JObject>(resultStr);
            string retcode = jsOrder["retcode"].ToString();    //通信响应码
            Km_Log.WriteLog("消费函数读取响应码：retcode=" + retcode, "", null);
            if (retcode == "SUCCESS")
            {
                String trxstatus = jsOrder["trxstatus"].ToString();
                String trxid = jsOrder["trxid"].ToString();       //平台交易号
                Km_Log.WriteLog("消费函数读取订单状态：trxstatus=" + trxstatus, "", null);
                // Three outcomes follow. "0000" writes a receipt and succeeds; "2000" and "2008"
                // are treated as not yet final and polled; any other status goes to cashier
                // confirmation.
                if (trxstatus == "0000")
                {
                    //下面的信息是打印凭证中根据需要要打印出来的
                    String pfile = System.IO.Path.Combine(Km_Log.AppDir, " kmprintfile.txt");
                    // Same six-digit rule as elsewhere: the last six characters of "000000"
                    // followed by FlowNo.
                    String orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    Km_Log.WriteLog("收银宝平台的交易流水号:" + trxid, "", null);
                    //根据需要打印小票
                    WritePrintFile(pfile, orderno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                         _auo_param.SaleMoney.ToString(), "消费 / SALE", trxid, reqsn, "");
                    // Unlike the card path, PrintFile is set here only when the receipt file
                    // actually exists.
                    if (File.Exists(pfile))
                    {
                        _auo_param.PrintFile = pfile;
                    }
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                    return 1;
                }
                else if (trxstatus == "2000" || trxstatus == "2008")
                {
                    // Polls the query endpoint using the platform id returned by this pay call.
                    // The polling result becomes the sale's result.
                    return Sale_CheckPay(_auo_param, trxid);
                }
                else
                {
                    Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "", null);
                    String ErrMsg = "银联交易结果状态异常，请人工确认交易结果!" + "\n" + "银联交易凭证号：" + trxid;
                    String order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(order_no, "消费 / SALE", trxid, ErrMsg);
                }
            }
            else
            {
                // retmsg is read the same way as retcode, so a reply without it throws into
                // UnionPay_Sale's handler.
                _auo_param.msg = "消费交易失败:" + jsOrder["retmsg"].ToString();
                return -1;
            }
        }

        /// <summary>
        /// 主动查询交易是否成功
        /// </summary>
        /// <param name="auo_param"></param>
        /// <param name="trxid"></param>
        /// <returns></returns>
        private int Sale_CheckPay(Km_UnionPayParm auo_param, string trxid)
        {
            _auo_param = auo_param;
            // The local named reqsn holds the platform id here, not a merchant request number.
            String reqsn = trxid;
            Dictionary<string, string> reqParams = new Dictionary<string, string>();
            reqParams.Clear();
            reqParams.Add("cusid", cusid);                  //商家号
            reqParams.Add("appid", appid);                  //应用ID
            reqParams.Add("version", "11");                       //版本号，固定值：11
            reqParams.Add("randomstr", "999555");                 //随机数
            // With a non-empty trxid the query is keyed by the platform id. Otherwise it falls
            // back to reqsn set to the raw FlowNo.
            if (!String.IsNullOrEmpty(trxid))
            {
                reqParams.Add("trxid", reqsn);                        //商户交易号 商户提交交易接口统一返回的“系统交易号trxid”。
            }
            else
            {
                reqParams.Add("reqsn", _auo_param.FlowNo);                           //商户提交交易生成的“商户交易单号reqsn”
            }
            reqParams.Add("signtype", "MD5");                     //签名类型，值：RSA 或 MD5
            createSign("", reqParams);                          //签名（详见《签名算法》如果signType=”RSA”此处无需加入“密钥串”，对所有请求参数按照签名方式处理并产生签名字符串。）

            string reqParamsStr = "";
            foreach (KeyValuePair<string, string> kvp in reqParams)
            {
                reqParamsStr += kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "") + "&";
            }

            reqParamsStr = reqParamsStr.TrimEnd('&');
            // The URL and its signature are built once and reused unchanged for every polling
            // attempt.
            string url = urlquery + "?" + reqParamsStr;               //产生请求URL
            Km_Log.WriteLog("交易查询访问地址：" + url.Replace("key=" + md5key, "key=***"), "", null);

            // Up to 20 attempts, each preceded by a 3-second sleep on the calling thread. The
            // method therefore blocks at least 60 seconds before giving up, plus request time.
            for (int i = 1; i <= 20; i++ )
            {
                System.Threading.Thread.Sleep(3000);
                RequestHelper requestHelper = new RequestHelper();
                string resultStr = requestHelper.SendDataByPost(url, "", "application/x-www-form-urlencoded", "application/json");    //请求远程URL
                Km_Log.WriteLog("第" + i.ToString() + "次查询交易银行返回=====>：" + resultStr, "", null);
                // A reply that cannot be parsed, or lacks retcode, throws out of the loop.
                // Remaining attempts are skipped and the caller's handler takes over.
                JObject jsOrder = JsonConvert.DeserializeObject<JObject>(resultStr);
                string retcode = jsOrder["retcode"].ToString();                         //通信响应码
                Km_Log.WriteLog("第" + i.ToString() + "次查询读取响应码：retcode=" + retcode, "", null);
                // A retcode other than SUCCESS neither ends the loop nor sets msg; the next
                // attempt simply follows.
                if (retcode == "SUCCESS")
                {
                    String trxstatus = jsOrder["trxstatus"].ToString();
                    // The receipt prints the merchant request number returned by the query, not
                    // one built locally.
                    String returnreqsn = jsOrder["reqsn"].ToString();       //商户交易单号
                    Km_Log.WriteLog("第" + i.ToString() + "次查询读取状态：trxstatus=" + trxstatus, "", null);
                    if (trxstatus == "0000")
                    {
                        //下面的信息是打印凭证中根据需要要打印出来的
                        String pfile = System.IO.Path.Combine(Km_Log.AppDir, " kmprintfile.txt");
                        String orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        Km_Log.WriteLog("收银宝平台的交易流水号:" + trxid, "", null);
                        //根据需要打印小票
                        WritePrintFile(pfile, orderno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                             _auo_param.SaleMoney.ToString(), "消费 / SALE", trxid, returnreqsn, "");
                        if (File.Exists(pfile))
                        {
                            _auo_param.PrintFile = pfile;
                        }
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                        return 1;
                    }
                    else if (trxstatus == "2000" || trxstatus == "2008")
                    {
                        // Still pending: wait and query again on the next iteration.
                        continue;
                    }
                    else
                    {
                        // Any other status is final and is reported as a failure, with errmsg from
                        // the reply.
                        _auo_param.msg = "消费交易失败:返回码" + trxstatus + "错误内容:" + jsOrder["errmsg"].ToString();
                        return -1;
                    }
                }
            }
            // Reached after 20 attempts that were still pending or not accepted.
            _auo_param.msg = "交易超时，请手工查询交易结果";
            return -1;
        }

        /// ---- 撤消交易 ----
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // 初始化对象
            _auo_param = auo_param;
            String ls_paychose = "";
            // Same path choice as the sale. A parse failure on MobilePay throws before the try
            // below.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway ls_ss = new Km_UnionPayway(_auo_param);
                ls_ss.ShowDialog();
                ls_paychose = ls_ss.Returns;
                if (String.IsNullOrEmpty(ls_paychose))
                {
                    _auo_param.msg = "用户取消银联交易撤消操作!";
                    return -1;
                }
            }
            try
            {
                if (ls_paychose == "收银宝交易(F2)")
                {
                    return Recall_ScanCode(_auo_param);
                }
                else
                {
                    return Recall_ScanNormal(_auo_param);
                }
            }
            catch (Exception er)
            {
                String is_disp = "返回数据：异常:" + er.Message.ToString();
                // Connection-closed errors get the domain message and are not logged. Other
                // exceptions are logged and shown with a prompt prefix.
                if (is_disp.Contains("基础连接已经关闭: 发送时发生错误") || is_disp.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string Outurl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Outurl + "]连接异常!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", is_disp, null);
                    _auo_param.msg = "提示:" + is_disp;
                    return -1;
                }
            }
        }

        /// <summary>
        /// Card recall. The cashier enters the original trace number in the form, and the amount,
        /// that trace number and TransType 3 are sent to the component.
        /// </summary>
        private int Recall_ScanNormal(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            // RetType is set before the form is created, as in the query path.
            _auo_param.RetType = "交易撤消";
            Km_UnionRetMemoBankForm rmbf = new Km_UnionRetMemoBankForm(_auo_param);
            rmbf.ShowDialog();
            // An empty Returns cancels the recall before any request is built.
            if (rmbf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联交易撤消操作";
                return -1;
            }

            String ict_reject_code;
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            String is_disp;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            // 组织输入上送报文
            PutValue(com_requestData, "PosNumber", _auo_param.CashNo);    //poss 机号
            PutValue(com_requestData, "Operator", _auo_param.OperNo);      //收银员
            // Same 12-digit cents format as the card sale, and the same overflow exception outside
            // the try for out-of-range amounts.
            PutValue(com_requestData, "Amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));   //交易金额
            PutValue(com_requestData, "OldTraceNumber", rmbf.OrgSerialNo);       // 原交易系统跟踪号(6位)
            PutValue(com_requestData, "CardType", "01");      // 卡类型
            PutValue(com_requestData, "TransType", "3");      // 交易类型


            // 执行交易
            try
            {
                Int32 il_ret;
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";Amount=" + _auo_param.SaleMoney.ToString() + ";OldTraceNumber=" + rmbf.OrgSerialNo, null);
                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);
                is_disp = "RejCode";
                ict_reject_code = com_responseData.GetValue(ref is_disp);

                // On success the component's fixed receipt path is passed on even when the file is
                // missing.
                if (il_ret == 0 && ict_reject_code == "00")
                {
                    _auo_param.msg = "撤销成功!";
                    Km_Log.WriteLog("UnionPay", "撤销成功！", null);
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!", null);
                    }
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "撤销交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                return 1;

            }
            catch (Exception er)
            {
                is_disp = "UnionPay_Recall 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }
        }

        /// <summary>
        /// Scan-path recall. The cashier supplies the original platform transaction id, and a new
        /// merchant request number identifies the cancel request.
        /// </summary>
        private int Recall_ScanCode(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String OrgSerialNo="";
            string checkResult;
            if (!checksetting(out checkResult))
            {
                _auo_param.msg = checkResult;
                return -1;
            }
            // Dialog opened with "P". Its Returns is the original platform id, and an empty value
            // cancels.
            Km_UnionPaywayInfo pwi = new Km_UnionPaywayInfo("P");
            pwi.ShowDialog();
            OrgSerialNo = pwi.Returns; //通联平台交易号
            if (OrgSerialNo == "")
            { _auo_param.msg = "取消微信支付宝撤销操作!"; return -1; }

            // A fresh 20-character request number, built exactly like the one used for the sale.
            String reqsn = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);       //交易请求流水
            Dictionary<string, string> reqParams = new Dictionary<string, string>();
            reqParams.Clear();
            reqParams.Add("cusid", cusid);                  //商家号
            reqParams.Add("appid", appid);                  //应用ID
            reqParams.Add("version", "11");                       //版本号，固定值：11
            reqParams.Add("randomstr", "999555");                 //随机数
            reqParams.Add("reqsn", reqsn);                              //发起方自行生成交易单号
            // The original amount is sent in cents, zero-padded to 12 digits: 12.34 becomes
            // "000000001234".
            reqParams.Add("trxamt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));                   //原交易金额
            reqParams.Add("oldtrxid", OrgSerialNo);                    //原交易订单号
            reqParams.Add("signtype", "MD5");                     //签名类型，值：RSA 或 MD5
            createSign("", reqParams);                          //签名（详见《签名算法》如果signType=”RSA”此处无需加入“密钥串”，对所有请求参数按照签名方式处理并产生签名字符串。）

            string reqParamsStr = "";
            foreach (KeyValuePair<string, string> kvp in reqParams)
            {
                reqParamsStr += kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "") + "&";
            }

            reqParamsStr = reqParamsStr.TrimEnd('&');
            string url = urlcancel + "?" + reqParamsStr;               //产生请求URL
            Km_Log.WriteLog("交易撤消访问地址：" + url.Replace("key=" + md5key, "key=***"), "", null);
            RequestHelper requestHelper = new RequestHelper();
            string resultStr = requestHelper.SendDataByPost(url, "", "application/x-www-form-urlencoded", "application/json");    //请求远程URL

            Km_Log.WriteLog("交易撤消银行返回=====>：" + resultStr, "", null);
            // A missing retcode, trxstatus, trxid or retmsg throws here. UnionPay_Recall catches
            // it and fails without manual confirmation.
            JObject jsOrder = JsonConvert.DeserializeObject<JObject>(resultStr);
            string retcode = jsOrder["retcode"].ToString();                         //通信响应码
            Km_Log.WriteLog("撤消交易读取响应码：retcode=" + retcode, "", null);
            if (retcode == "SUCCESS")
            {
                String trxstatus = jsOrder["trxstatus"].ToString();
                String trxid = jsOrder["trxid"].ToString();             //平台交易号
                Km_Log.WriteLog("撤消交易读取状态：trxstatus=" + trxstatus, "", null);
                // Only "0000" succeeds. Any other status goes straight to cashier confirmation;
                // there is no polling for pending statuses on this path.
                if (trxstatus == "0000")
                {
                    //下面的信息是打印凭证中根据需要要打印出来的
                    String pfile = System.IO.Path.Combine(Km_Log.AppDir, " kmprintfile.txt");
                    String orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    //根据需要打印小票
                    WritePrintFile(pfile, orderno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                        _auo_param.SaleMoney.ToString(), "撤销 / RECALL", trxid, reqsn, "");
                    if (File.Exists(pfile))
                    {
                        _auo_param.PrintFile = pfile;
                    }
                    _auo_param.msg = "交易撤消成功";
                    Km_Log.WriteLog("UnionPay_sale 交易撤消成功！", "", null);
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("撤消返回状态异常！即将走人工确认", "", null);
                    // The confirmation message and receipt use the original platform id the
                    // cashier entered, not the trxid from this reply.
                    String ErrMsg = "银联交易结果状态异常，请人工确认交易结果!" + "\n" + "银联交易凭证号：" + OrgSerialNo;
                    String order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(order_no, "撤消 / RECALL", OrgSerialNo, ErrMsg);
                }
            }
            else
            {
                _auo_param.msg = "交易撤消失败:" + jsOrder["retmsg"].ToString();
                return -1;
            }
        }

        /// ---- 退货交易 ----
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // First asks whether to recall or return, before the payment-path choice. An empty
            // Returns cancels.
            Km_UnionRetTypeSelect rest = new Km_UnionRetTypeSelect();
            rest.ShowDialog();
            Km_Log.WriteLog("UnionPay", "交易选择：" + rest.Returns, null);

            if (rest.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (rest.Returns == "撤消交易")
            {
                // Recall is handled entirely by UnionPay_Recall, which asks its own payment-path
                // question again.
                return UnionPay_Recall(auo_param);
            }

            String ls_paychose = "";
            // Asked only after the return type is chosen, so a recall never reaches this dialog
            // from here.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway ls_ss = new Km_UnionPayway(_auo_param);
                ls_ss.ShowDialog();
                ls_paychose = ls_ss.Returns;
                if (String.IsNullOrEmpty(ls_paychose))
                {
                    _auo_param.msg = "用户取消银联交易撤消操作!";
                    return -1;
                }
            }

            try
            {
                // Same selection rule as the other operations: only the exact F2 text picks the
                // gateway.
                if (ls_paychose == "收银宝交易(F2)")
                {
                    return Return_ScanCode(_auo_param);
                }
                else
                {
                    return Return_ScanNormal(_auo_param);
                }
            }
            catch (Exception er)
            {
                String is_disp = "返回数据：异常:" + er.Message.ToString();
                // Same handling as recall: connection-closed errors show the configured domain,
                // and anything else is logged and shown.
                if (is_disp.Contains("基础连接已经关闭: 发送时发生错误") || is_disp.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string Outurl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + Outurl + "]连接异常!";
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", is_disp, null);
                    _auo_param.msg = "提示:" + is_disp;
                    return -1;
                }
            }
        }

        /// <summary>
        /// Card return. It needs the original host serial number and transaction date from the
        /// form, and sends them with the amount and TransType 4.
        /// </summary>
        private int Return_ScanNormal(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param.RetType = "退货交易";

            Km_UnionRetMemoBankForm rmbf = new Km_UnionRetMemoBankForm(auo_param);
            rmbf.ShowDialog();
            // An empty Returns cancels the return before the component is created.
            if (rmbf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }

            String ict_reject_code;
            ALLINPAY.MisPos com_misPos;
            ALLINPAY.RequestData com_requestData;
            ALLINPAY.ResponseData com_responseData;

            String is_disp;

            com_misPos = new ALLINPAY.MisPos();
            com_requestData = new ALLINPAY.RequestData();
            com_responseData = new ALLINPAY.ResponseData();

            // 组织输入上送报文
            PutValue(com_requestData, "PosNumber", _auo_param.CashNo);    //poss 机号
            PutValue(com_requestData, "Operator", _auo_param.OperNo);      //收银员
            PutValue(com_requestData, "Amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));   //交易金额
            PutValue(com_requestData, "HostserialNumber", rmbf.OrgSerialNo);  //原主机系统跟踪号
            PutValue(com_requestData, "TransDate", rmbf.OrgAuthId);    //原交易日期（格式MMdd）
            PutValue(com_requestData, "CardType", "01");    //卡类型
            PutValue(com_requestData, "TransType", "4");    //交易类型

            // Logged outside the try, so it is recorded before the component is invoked.
            Km_Log.WriteLog("UnionPay", "银行卡传入参数PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";Amount=" + _auo_param.SaleMoney.ToString() + ";HostSerialNumber=" + rmbf.OrgSerialNo + ";TransDate=" + rmbf.OrgAuthId + ";", null);
            // 执行交易
            try
            {
                Int32 il_ret;

                il_ret = TransProcess(com_misPos, com_requestData, com_responseData);
                is_disp = "RejCode";
                ict_reject_code = com_responseData.GetValue(ref is_disp);

                // Same success rule as every card operation: a zero return and RejCode "00".
                if (il_ret == 0 && ict_reject_code == "00")
                {
                    _auo_param.msg = "退货成功!";
                    Km_Log.WriteLog("UnionPay", "退货成功！", null);
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!", null);
                    }
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    is_disp = "RejCodeExplain";
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp), null);
                    _auo_param.msg = "退货交易失败：[" + ict_reject_code + "],描述" + com_responseData.GetValue(ref is_disp);
                    return -1;
                }
                return 1;
            }
            catch (Exception er)
            {
                is_disp = "UnionPay_Return 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", is_disp, null);
                _auo_param.msg = "提示:" + is_disp;
                return -1;
            }

        }

        /// <summary>
        /// Scan-path refund. It sends the original platform id, a new request number and the refund
        /// amount, then either succeeds or hands over to cashier confirmation.
        /// </summary>
        private int Return_ScanCode(Km_UnionPayParm auo_param)
        {
            //退款交易
            String OrgSerialNo="";
            String reqsn = "";

            _auo_param = auo_param;
            string checkResult;
            if (!checksetting(out checkResult))
            {
                _auo_param.msg = checkResult;
                return -1;
            }
            // Dialog opened with "P". Its Returns is the original platform id, and an empty value
            // cancels.
            Km_UnionPaywayInfo pwi = new Km_UnionPaywayInfo("P");
            pwi.ShowDialog();
            OrgSerialNo = pwi.Returns; //通联平台交易号
            if (OrgSerialNo == "")
            { _auo_param.msg = "取消微信支付宝退货操作!"; return -1; }

            // Built the same way as the sale's request number: timestamp plus the last six digits
            // of the padded FlowNo.
            reqsn = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            Dictionary<string, string> reqParams = new Dictionary<string, string>();
            reqParams.Clear();
            reqParams.Add("cusid", cusid);          //商家号
            reqParams.Add("appid", appid);                  //应用ID
            reqParams.Add("version", "11");                       //版本号，固定值：11
            reqParams.Add("randomstr", "999555");                 //随机数
            reqParams.Add("reqsn", reqsn);                   //商户自行生成交易单号。当且仅当CMB微信或CMB支付宝(wxb_weixin/alb_alipay)需要填入原交易商户交易单号，其他渠道代码不需要传入该字段
            reqParams.Add("oldtrxid", OrgSerialNo);               //原交易平台交易号
            // Zero-padded to 12 digits in cents, as in the scan recall.
            reqParams.Add("trxamt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));                 //退款金额 ，单位：分,金额不超过原支付金额
            reqParams.Add("remark", _auo_param.OperNo);                  //交易备注
            reqParams.Add("signtype", "MD5");                     //签名类型，值：RSA 或 MD5
            createSign("", reqParams);                          //签名（详见《签名算法》如果signType=”RSA”此处无需加入“密钥串”，对所有请求参数按照签名方式处理并产生签名字符串。）

            string reqParamsStr = "";
            foreach (KeyValuePair<string, string> kvp in reqParams)
            {
                reqParamsStr += kvp.Key + "=" + Uri.EscapeDataString(kvp.Value ?? "") + "&";
            }
            reqParamsStr = reqParamsStr.TrimEnd('&');
            string url = urlreturn + "?" + reqParamsStr;               //产生请求URL

            Km_Log.WriteLog("退货交易访问地址：" + url.Replace("key=" + md5key, "key=***"), "", null);
            RequestHelper requestHelper = new RequestHelper();
            string resultStr = requestHelper.SendDataByPost(url, "", "application/x-www-form-urlencoded", "application/json");    //请求远程URL

            Km_Log.WriteLog("退货交易银行返回=====>：" + resultStr, "", null);
            // Missing reply fields throw here and are caught in UnionPay_Return, which fails
            // without manual confirmation.
            JObject jsOrder = JsonConvert.DeserializeObject<JObject>(resultStr);
            string retcode = jsOrder["retcode"].ToString();                         //通信响应码
            Km_Log.WriteLog("退货交易读取响应码：retcode=" + retcode, "", null);
            if (retcode == "SUCCESS")
            {
                String trxstatus = jsOrder["trxstatus"].ToString();
                String trxid = jsOrder["trxid"].ToString();             //平台交易号
                Km_Log.WriteLog("退货交易读取订单状态：" + trxstatus, "", null);
                // "0000" is the only success status. Pending or other statuses are not polled but
                // go to cashier confirmation.
                if (trxstatus == "0000")
                {
                    //下面的信息是打印凭证中根据需要要打印出来的
                    String pfile = System.IO.Path.Combine(Km_Log.AppDir, " kmprintfile.txt");
                    String orderno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    //根据需要打印小票
                    WritePrintFile(pfile, orderno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                        _auo_param.SaleMoney.ToString(), "退货 / RETURN", trxid, reqsn, "");
                    if (File.Exists(pfile))
                    {
                        _auo_param.PrintFile = pfile;
                    }
                    _auo_param.msg = "退货交易成功";
                    Km_Log.WriteLog("Return_ScanCode 退货交易成功！", "", null);
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("Return_ScanCode 退货返回状态异常！即将走人工确认", "", null);
                    String ErrMsg = "银联交易结果状态异常，请人工确认交易结果!" + "\n" + "银联交易凭证号：" + OrgSerialNo;
                    String order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The receipt after confirmation shows the original platform id entered by the
                    // cashier.
                    return CheckOrder(order_no, "退货 / REFUND", OrgSerialNo, ErrMsg);
                }
            }
            else
            {
                _auo_param.msg = "退货交易失败:" + jsOrder["retmsg"].ToString();
                return -1;
            }
        }

        /// <summary>
        /// 2020版需要MD5签名
        /// </summary>
        /// <param name="privatekey"></param>
        /// <param name="parameter"></param>
        private void createSign(String privatekey, IDictionary parameter)
        {
            // Builds the string that is hashed: sorted "name=value" pairs joined by "&".
            StringBuilder sbuilder = new StringBuilder();
            // The key is added so that it takes part in the hash. Dictionary.Add throws if "key"
            // or, later, "sign" is already present, so each caller passes a freshly built
            // parameter set.
            parameter.Add("key", md5key);
            //对参数名按ASCII码从小到大排序（字典序）；
            ArrayList akeys = new ArrayList(parameter.Keys);
            // ArrayList.Sort with no argument uses the default comparer, so names are hashed in
            // that sorted order regardless of insertion order.
            akeys.Sort();
            foreach (string S in akeys)
            {
                string v = (string)parameter[S];
                // Null or empty values and any existing sign entry are left out of the hashed
                // string, though empty values are still sent in the URL.
                if (v != null && "".CompareTo(v) != 0 && "sign".CompareTo(S) != 0)
                {
                    sbuilder.Append(S + "=" + v + "&");
                }
            }
            // Example: appid "A", cusid "C", key "K" and version "11" give
            // "appid=A&cusid=C&key=K&version=11" once the trailing "&" is trimmed.
            string signStr = sbuilder.ToString().TrimEnd('&');
            // The digest text from MD5Util is uppercased before being stored as sign.
            string sign = MD5Util.GetMD5(signStr, "utf-8").ToUpper();   //进行签名，对参数签名后转换为大写
            parameter.Add("sign", sign);        //将签名加入参数
            parameter.Remove("key");            //密钥只参与签名计算，不随请求发送
        }

        /// <summary>
        /// 预存ini中的appid，cusid，md5key信息
        /// </summary>
        /// <param name="errmsg"></param>
        /// <returns></returns>
        private bool checksetting(out string errmsg)
        {
            // Each credential is read from the ini file only while still empty, so values already
            // loaded on this instance are not re-read.
            errmsg = "";
            if (String.IsNullOrEmpty(appid))
            {
                appid = Ini.ReadString("UNIONPAY", "tl5_appid", "");
            }

            if (String.IsNullOrEmpty(cusid))
            {
                cusid = Ini.ReadString("UNIONPAY", "tl5_cusid", "");
            }

            if (String.IsNullOrEmpty(md5key))
            {
                md5key = Ini.ReadString("UNIONPAY", "tl5_md5key", "");
            }
            // If any credential is still empty, a settings dialog opens. The labels in m_str and
            // the ini keys in b_str are paired by position.
            if (String.IsNullOrEmpty(appid) || String.IsNullOrEmpty(cusid) || String.IsNullOrEmpty(md5key))
            {
                String[] m_str = { "商户appid", "商户号", "MD5密钥" };
                String[] b_str = { "tl5_appid", "tl5_cusid", "tl5_md5key" };
                Km_UnionPayMsgInfo msg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, m_str, b_str, "");
                msg.ShowDialog();
                // A non-empty ReTurn from the dialog is passed back as the error text, and the
                // caller stops with -1.
                if (msg.ReTurn != "")
                {
                    errmsg = msg.ReTurn;
                    return false;
                }
                // All three values are re-read after the dialog, picking up whatever it stored in
                // the ini file.
                appid = Ini.ReadString("UNIONPAY", "tl5_appid", "");
                cusid = Ini.ReadString("UNIONPAY", "tl5_cusid", "");
                md5key = Ini.ReadString("UNIONPAY", "tl5_md5key", "");
            }
            return true;
        }

        /// <summary>
        /// 生成交易的打印凭证菜单
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type"></param>
        /// <param name="trxid"></param>
        /// <param name="reqsn"></param>
        private void WritePrintFile(string path, String flowno, string operno, String datetime, String money, String trade_type, string trxid, string reqsn, string chnltrxid)
        {
            // Each receipt line ends in CRLF. The platform id, request number and channel number
            // lines appear only when their value is non-empty.
            StringBuilder print_str = new StringBuilder();
            print_str.Append("           收银宝交易签购单           " + "\r\n");
            print_str.Append("-------------------------------" + "\r\n");
            print_str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            print_str.Append("日期时间: " + datetime + "\r\n");
            print_str.Append("金额: RMB " + money + "\r\n");
            print_str.Append("交易类型: " + trade_type + "\r\n");
            if (trxid != "")
                print_str.Append("收银宝交易流水号：" + trxid + "\r\n");
            if (reqsn != "")
                print_str.Append("商户交易单号：" + reqsn + "\r\n");
            if (chnltrxid != "")
                print_str.Append("渠道平台交易单号：" + chnltrxid + "\r\n");

            print_str.Append("-------------------------------" + "\r\n");
            print_str.Append("            仅供参考             " + "\r\n");
            // Encoded with the system's default encoding, so the Chinese text is written in that
            // code page rather than as UTF-8.
            byte[] bt = System.Text.Encoding.Default.GetBytes(print_str.ToString());
            // FileMode.Create replaces any existing file, so each scan receipt overwrites the
            // previous one at the same path.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(bt, 0, bt.Length);
            fs.Close();
        }
        #region 交易人工查询"CheckOrder"
        /// <summary>
        /// 银联交易失败进入“交易结果状态异常”；收银人员再人工查询交易界面进行人工查询。
        /// </summary>
        /// <param name="order_no"></param>
        /// <param name="out_trade_no"></param>
        /// <returns></returns>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            // Shows the error text and waits modally while the cashier decides whether the
            // transaction went through.
            FrmEndOrderByCasher Form = new FrmEndOrderByCasher(ErrMsg);
            Form.ShowDialog();
            // Only a true Union_Result counts as success. Any other answer fails the transaction.
            if (Form.Union_Result == true)
            {
                string path = System.IO.Path.Combine(Km_Log.AppDir, " kmprintfile.txt");
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);
                // The request-number line is always omitted here, and the platform-id line too
                // when out_trade_no is empty, as in the exception path of the sale.
                WritePrintFile(path, order_no, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                    _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "", "");
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                // Marks the card number with the manual-confirmation prefix followed by the order
                // number the cashier gave in the dialog.
                _auo_param.CardNo = "人工确认" + Form.Union_OrderNo;
                return 1;

            }
            else
            {
                // Cashier rejection fails the operation with a fixed message; no receipt is
                // written.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        #endregion
    }
}

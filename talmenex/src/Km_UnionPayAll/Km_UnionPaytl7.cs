/*
 * Connects the host's payment calls to two back ends. Card operations go to a MisPos terminal
 * object through TransProcess calls built from RequestData key/value pairs. Scan-to-pay operations
 * go to an HTTP gateway as RSA-signed form posts. Sale, query, void and refund show a payment-way
 * dialog when MobilePay is at least 5; only the exact F2 label sends the call to a *_ScanCode
 * method, and anything else goes to the card method. Scan methods read url, cusid, appid and
 * privatekey from the UNIONPAY section of kmjxc.ini, sign the fields with GetRequesPram, send them
 * with DoPost and parse the JSON reply. Uncertain scan results go to CheckOrder for cashier
 * confirmation, and successful ones write a receipt whose path is put in PrintFile.
 */
using System;
using talmenex.Helper;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Web;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Plug-in for the TL7 provider type. Card operations go through the ALLINPAY.MisPos COM
    /// terminal, while the F2 scan-to-pay path posts signed forms to the provider gateway. Every
    /// public entry point returns 1 on success and -1 on failure or cancel, with the reason in
    /// auo_param.msg.
    /// </summary>
    public class Km_UnionPaytl7 : Km_UnionPayClass
    {
        /// <summary>
        /// The text after '*' repeats the class name. How the host uses this value is not shown, so
        /// keep it verbatim.
        /// </summary>
        public static string UnionType = "TL7:通联收银宝(RSA签名)含刷卡*Km_UnionPaytl7";

        //定义要操作的INI文件
        public string IniFileStr = System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini");
        //实例化一个类
        private Km_IniFile Ini = new Km_IniFile(System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini"));

        /// <summary>
        /// Shared per instance and overwritten by every entry point; CheckOrder reads it, so calls
        /// on one instance must not overlap.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Rebuilt at the start of each scan call as the ini base url plus one endpoint path;
        /// SearchPayState also overwrites it, so after a call it holds the last address used.
        /// </summary>
        string postUrl;
        /// <summary>
        /// GetRequesPram reads this field, not a parameter, so every scan method loads it from the
        /// ini before it builds a signed body.
        /// </summary>
        string privatekey;

        /// <summary>
        /// The card terminal writes this receipt file; the code only logs it if missing and still
        /// passes the path on.
        /// </summary>
        string print_file = "C:\\allinpay\\allinpay\\print.txt";
        /// <summary>
        /// Only fills in the settings-dialog metadata held by the base class; no terminal object or
        /// network request is created until an entry point runs.
        /// </summary>
        public Km_UnionPaytl7()
        {
            // str_name and str_ini are parallel arrays of display labels and ini keys; they must
            // stay the same length and order for the settings dialog.
            str_name = new string[] { "商户号", "appid", "密钥" };
            str_ini = new string[] { "cusid", "appid", "privatekey" };
        }

        /// <summary>
        /// Balance query on the card terminal. Only CardType and TransType are sent, with no
        /// register or operator. The balance value is not copied out of ResponseData; the caller
        /// gets only the return code and the text in msg.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string ret_code;
            // A new terminal object and request/response pair are created per call. These
            // constructors sit outside the try below, so a failure creating them propagates to the
            // caller instead of being turned into -1.
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            RequestData.PutValue("CardType", "01");
            // TransType is a terminal code: 18 balance, 1 sign-in, 55 query, 14 settle, 16
            // reprint, 2 sale, 3 void, 4 refund as used in this class.
            RequestData.PutValue("TransType", "18");
            try
            {
                // TransProcess takes its arguments by ref as object, so the typed wrappers are
                // first assigned to object locals.
                object reqObj = RequestData;
                object respObj = ResponseData;
                // Success requires both a zero return and RejCode "00"; either alone is treated as
                // failure.
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                // RejCode is read before ret is tested so the code is available for the failure
                // text even when ret is non-zero.
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    //读取返回的交易结果
                    _auo_param.msg = "查余成功!";
                }
                else
                {
                    // The same text, RejCode in brackets followed by RejCodeExplain, is logged and
                    // placed in msg for the cashier.
                    Km_Log.WriteLog("UnionPay", "查余失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "查余失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // Exceptions from the TransProcess call or the response reads end here; the method
                // name in the text identifies which operation failed in the log.
                string errmsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Terminal sign-in, using the same request/response pattern as the balance query with
        /// TransType 1 and no register or operator fields.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string ret_code;
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "1");
            try
            {
                object reqObj = RequestData;
                object respObj = ResponseData;
                // Success again needs both ret 0 and RejCode "00"; a zero return with any other
                // RejCode is reported as a sign-in failure.
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                string HostserialNumber = ResponseData.GetValue("HostserialNumber");  //主机流水号
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    //读取返回的交易结果
                    _auo_param.msg = "签到成功!";
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "签到交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "签到交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }

        }

        /// <summary>
        /// Routes a transaction query either to the gateway query (scan) or to the terminal query
        /// (card). Only the scan branch is wrapped in a try here; Search_ScanNormal catches its own
        /// terminal exceptions.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sValue = "";
            // MobilePay must parse as an integer or int.Parse throws before any dialog. Below 5
            // the way dialog is skipped, sValue stays empty and the card path is taken.
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway FUnionwayForm = new Km_UnionPayway(_auo_param);
                FUnionwayForm.ShowDialog();
                sValue = FUnionwayForm.Returns;
                if (String.IsNullOrEmpty(sValue))
                {
                    _auo_param.msg = "用户取消银联消费操作!";
                    return -1;
                }
            }
            // Only this exact label string selects the scan-to-pay path; any other text goes to
            // the card terminal.
            if (sValue == "收银宝交易(F2)")
            {
                // Catches exceptions from Search_ScanCode, which include DoPost's rethrown network
                // errors and JSON parse failures, since that method has no try of its own.
                try
                {
                    return Search_ScanCode(_auo_param);
                }
                catch (Exception ex)
                {
                    string errmsg = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", errmsg);
                    _auo_param.msg = "提示:" + errmsg;
                    return -1;
                }
            }
            else
                return Search_ScanNormal(_auo_param);
        }

        /// <summary>
        /// Card query: the bank memo dialog supplies the original reference, then a TransType 55
        /// request is sent with register and operator numbers.
        /// </summary>
        private int Search_ScanNormal(Km_UnionPayParm auo_param)
        {
           
            _auo_param = auo_param;

            // RetType is set on the shared parameter object before that object is handed to the
            // dialog constructor.
            _auo_param.RetType = "交易查询";
            Km_UnionRetMemoBankForm FSearchMemo = new Km_UnionRetMemoBankForm(auo_param);
            FSearchMemo.ShowDialog();
            // An empty Returns means the dialog was left without confirming, and the query is
            // abandoned before any terminal object is created.
            if (FSearchMemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联交易查询操作";
                return -1;
            }

            //交换凭证编号后进行相应退货操作
            string  OrgSerialNo = FSearchMemo.OrgSerialNo;
            string OrgAuthId = FSearchMemo.OrgAuthId;

            string ret_code;
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            // PosNumber and Operator come from CashNo and OperNo; the dialog's OrgSerialNo is sent
            // as OrderNumber.
            RequestData.PutValue("PosNumber", _auo_param.CashNo);
            RequestData.PutValue("Operator", _auo_param.OperNo);
            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "55");
            RequestData.PutValue("OrderNumber", OrgSerialNo);
            // The query dialog's OrgAuthId field is sent as TransDate.
            RequestData.PutValue("TransDate", OrgAuthId);
            try
            {
                // The logged line lists every value sent, so it can be matched against the
                // terminal's own records.
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";OrderNumber=" + OrgSerialNo + ";TransDate=" + OrgAuthId + ";");
                object reqObj = RequestData;
                object respObj = ResponseData;
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                ret_code = ResponseData.GetValue("RejCode");
                // Only the outcome reaches the caller; no query result fields are copied from
                // ResponseData into the parameter object.
                if (ret == 0 && ret_code == "00")
                {
                   
                    _auo_param.msg = "查询成功!";
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查询交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "查询交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Search_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Gateway query for one transaction by the provider id the cashier types in. It returns 1
        /// only when retcode is SUCCESS and trxstatus is 0000. Unlike the scan sale, it does not
        /// check for missing cusid or appid and does not poll.
        /// </summary>
        private int Search_ScanCode(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            //从ini文件中读取商户号和URL和密钥appid
             postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl += "/apiweb/unitorder/query";
            Km_Log.WriteLog("地址 ==> " + postUrl, "");
            // An empty cusid or appid is still signed and posted; the gateway's reply then decides
            // the message.
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            // The key must be loaded here because GetRequesPram below signs with the field.
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            //生成唯一订单号(商户根据自己情况生成订单号，此处仅为测试)
            string order_no = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            //弹出输入窗口，输入外部订单号
            Km_UnionPaywayInfo memoinfo = new Km_UnionPaywayInfo("A");
            memoinfo.ShowDialog();
            string out_trade_no = memoinfo.Returns;
            // Leaving the input dialog empty ends the query before any network request is made.
            if (out_trade_no == "")
            {
                _auo_param.msg = "取消银联交易查询操作！";
                return -1;
            }

            // The keys can be added in any order because GetRequesPram sorts them before signing.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("cusid", cusid);
            dic.Add("appid", appid);
            dic.Add("version", "11");
            dic.Add("randomstr", "0123456789");
            // The entered number is sent as trxid, so the query needs the provider's transaction
            // id, not the merchant reqsn.
            dic.Add("trxid", out_trade_no);
            dic.Add("signtype", "RSA");

            // sb holds the sorted pairs plus the URL-encoded signature, ready to post as the form
            // body.
            String sb = GetRequesPram(dic);
            Km_Log.WriteLog("交易查询 传入参数 ：" + sb, "");
            Km_Log.WriteLog("交易查询访问地址：" + postUrl, "");

            //交易下单访问
            String resp = DoPost(postUrl, sb, "application/x-www-form-urlencoded", "application/json");
            // The reply is logged raw, then deserialized into tl5_payret; only its retcode,
            // trxstatus, errmsg and retmsg are read.
            Km_Log.WriteLog("查询交易银行返回=====>：" + resp, "");
            //解析服务器数据
            tl5_payret retauth = JsonConvert.DeserializeObject<tl5_payret>(resp);
            //解析交易状态
            if (retauth.retcode == "SUCCESS")
            {
                // Only 0000 counts as success. A pending code such as 2000 is not polled here and
                // is reported as a failure with the status in msg.
                if (retauth.trxstatus == "0000")
                {
                    _auo_param.msg = "查询交易成功";  
                    Km_Log.WriteLog("UnionPay_Search_Sale 查询交易成功！", "");
                    return 1;
                }
                else
                {
                    // For a SUCCESS reply with another status, the text combines trxstatus and
                    // errmsg; for a non-SUCCESS reply, retmsg is used instead.
                    _auo_param.msg = "查询交易失败:返回码" + retauth.trxstatus + "错误内容:" + retauth.errmsg;                
                    return -1;
                }
            }
            else
            {
                _auo_param.msg = "查询交易失败" + retauth.retmsg;             
                return -1;
            }
        }



        /// <summary>
        /// Terminal settlement with TransType 14. On success the terminal receipt path goes into
        /// PrintFile whether or not the file exists.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string ret_code;
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "14");
            try
            {
                object reqObj = RequestData;
                object respObj = ResponseData;
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    // A missing receipt file is only logged; the settlement still counts as
                    // successful.
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!");
                    }

                    _auo_param.msg = "结算成功!";
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "结算交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }

        }

        /// <summary>
        /// Terminal reprint with TransType 16. It needs no transaction reference, and the result is
        /// again the fixed print_file path.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string ret_code;
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "16");
            try
            {
                object reqObj = RequestData;
                object respObj = ResponseData;
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    // As in settlement, the existence check only writes a log line and does not
                    // change the result.
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!");
                    }

                    //读取返回的交易结果
                    _auo_param.msg = "重打印成功!";
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印成功失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "重打印成功失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }

        }

        /// <summary>
        /// Sale entry. MobilePay decides whether the way dialog appears; below 5, sValue stays
        /// empty and the card terminal is used. Each branch catches its own network or terminal
        /// errors, so this catch sees exceptions raised before those inner try blocks, such as a
        /// signing failure in GetRequesPram or an amount overflow in Convert.ToInt32.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
             _auo_param = auo_param;
            string sValue = "";
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway FUnionwayForm = new Km_UnionPayway(_auo_param);
                FUnionwayForm.ShowDialog();
                sValue = FUnionwayForm.Returns;
                if (string.IsNullOrEmpty(sValue))
                {
                    _auo_param.msg = "用户取消银联消费操作!";
                    return -1;
                }
            }

            try
            {
                
                // The label comparison is exact, so any wording change in the way dialog's items
                // would send scan payments to the card path.
                if (sValue == "收银宝交易(F2)")
                    return Sale_ScanCode(_auo_param);
                else
                    return Sale_ScanNormal(_auo_param);
                
            }
            catch (Exception ex)
            {
                // The text is built once and then tested, so the connection-error check below
                // works on the full exception message.
                string errmsg = "返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                // For scan-to-pay, a send failure on the connection is reported as a domain
                // connection error. Any other exception goes to cashier confirmation because the
                // charge may already have gone through.
                if (sValue == "收银宝交易(F2)")
                {
                    // Matches the Chinese and English framework messages so either OS language is
                    // recognised.
                    if (errmsg.Contains("基础连接已经关闭: 发送时发生错误") || errmsg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                    {
                        string postUrl1 = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                        _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl1 + "]连接异常!";
                        return -1;
                    }
                    else
                    {
                        //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "");
                        // No provider id is known at this point, so the message ends with the
                        // voucher label and no number.
                        string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：";
                        // Six-character local voucher number: the last six characters of
                        // "000000"+FlowNo, e.g. FlowNo 1234567 gives "234567".
                        string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // An empty out_trade_no makes the confirmation receipt omit the provider
                        // id line.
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
        /// Card sale with TransType 2: a 12-digit fen amount and a TransCheck reference are sent,
        /// and the terminal receipt path is returned on success. A failure here is final; the card
        /// path never uses cashier confirmation.
        /// </summary>
        private  int  Sale_ScanNormal(Km_UnionPayParm auo_param){
            string ret_code;
            // TransCheck is a plain concatenation of timestamp, operator, register and flow
            // number, with no fixed width.
            string order_no = DateTime.Now.ToString("yyyyMMddHHmmss") + auo_param.OperNo + auo_param.CashNo + auo_param.FlowNo;
            _auo_param = auo_param;

            //调用cpos API开始交易
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            // PosNumber and Operator tie the sale to the register and cashier taken from the
            // parameter object.
            RequestData.PutValue("PosNumber", _auo_param.CashNo);
            RequestData.PutValue("Operator", _auo_param.OperNo);
            // Amount is in fen, zero-padded to 12 digits, e.g. 12.34 gives "000000001234".
            // Convert.ToInt32 rounds to the nearest integer and throws on amounts above
            // int.MaxValue fen.
            RequestData.PutValue("Amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            // TransCheck receives the locally built order_no, so the same value appears in the log
            // line below.
            RequestData.PutValue("TransCheck", order_no);
            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "2");
            try
            {
                // The log shows SaleMoney in yuan as decimal text, not the padded fen string
                // actually sent.
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";Amount=" + _auo_param.SaleMoney.ToString() + ";TransCheck=" + order_no + ";");
                object reqObj = RequestData;
                object respObj = ResponseData;
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!");
                    }

                    // msg and PrintFile are set together; the caller can print from print_file
                    // even when the missing-file log line was written.
                    _auo_param.msg = "消费成功!";
                    _auo_param.PrintFile = print_file;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "消费交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                string errmsg = "返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;

            }
        }


        /// <summary>
        /// （F2）：扫码枪扫码付款签购单
        /// </summary>
        private int Sale_ScanCode(Km_UnionPayParm auo_param)
        {
            // Scan sale: loads settings, checks the required settings, reads the customer's
            // payment code and posts a signed scanqrpay request. Depending on the reply it returns
            // at once, polls SearchPayState, or falls through to CheckOrder.
            _auo_param = auo_param;
            // The same MobilePay gate is checked again, so this method refuses to post when the
            // value is below 5, whoever calls it.
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                postUrl += "/apiweb/unitorder/scanqrpay";
                Km_Log.WriteLog("地址 ==> " + postUrl, "");
                string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
                string appid = Ini.ReadString("UNIONPAY", "appid", "");
                // The next line forms reqsn from the local time to the second plus the last six
                // characters of zero-padded FlowNo, e.g. FlowNo 42 gives a suffix of 000042, so
                // its uniqueness depends on the second and the flow number.
                privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

                //生成唯一订单号(商户根据自己情况生成订单号，此处仅为测试)
                string reqsn = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                //检查配置文件参数
                if (cusid == "" || postUrl == "" || appid == "")
                {
                    // When cusid or appid is empty the settings dialog opens. A non-empty ReTurn
                    // aborts with that text; otherwise the method continues with the cusid and
                    // appid already read above, which are not read again.
                    Km_UnionPayMsgInfo UnionMsg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                    UnionMsg.ShowDialog();
                    if (UnionMsg.ReTurn != "")
                    {
                        _auo_param.msg = UnionMsg.ReTurn;
                        return -1;
                    }
                }
                //弹出输入窗口
                //输入授权号
                Km_UnionPaywayInfo memoinfo = new Km_UnionPaywayInfo("W");
                // The dialog built with "W" collects the customer's payment code; an empty result
                // cancels before anything is sent.
                memoinfo.ShowDialog();
                string authcode = memoinfo.Returns;
                if (authcode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }

                //生成签名数据
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("cusid", cusid);
                dic.Add("appid", appid);
                // The amount is sent in integer fen as the string form of SaleMoney*100, e.g.
                // 12.34 gives "1234".
                dic.Add("trxamt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());
                dic.Add("version", "11");
                dic.Add("randomstr", "0123456789");
                dic.Add("reqsn", reqsn);
                // Whitespace from the scanner is trimmed because the authcode is part of the
                // signed string.
                dic.Add("authcode", authcode.Trim());
                dic.Add("signtype", "RSA");
                dic.Add("remark", _auo_param.OperNo);
                // sb is logged as is, including the URL-encoded signature, and is the exact body
                // sent below.
                String sb = GetRequesPram(dic);
                Km_Log.WriteLog("消费 传入参数 ：" + sb, "");

                // Everything from the post to the result handling is inside this try; any
                // exception in it is treated as an uncertain result and goes to cashier
                // confirmation, not to a plain failure.
                try { 
                    //交易下单访问
                    String resp = DoPost(postUrl, sb, "application/x-www-form-urlencoded", "application/json");
                    Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + resp, "");

                    JObject jo = JsonConvert.DeserializeObject<JObject>(resp);
                    // A reply without retcode makes the indexer return null, ToString throws, and
                    // the catch below asks the cashier.
                    string retcode = jo["retcode"].ToString();
                    Km_Log.WriteLog("消费函数读取响应码：retcode=" + retcode, "");
                    if (retcode == "SUCCESS")
                    {
                        // On SUCCESS, trxstatus and trxid must both be present; trxid is needed
                        // for polling and for the receipt.
                        string trxstatus = jo["trxstatus"].ToString();
                        string trxid = jo["trxid"].ToString();
                        Km_Log.WriteLog("消费函数读取订单状态：trxstatus=" + trxstatus, "");
                        // Status 0000 is immediate success; 2000 and 2008 mean pending and start
                        // polling. Any other status falls through to cashier confirmation.
                        if (trxstatus.Trim() == "0000") //消费交易成功。
                        {
                            // msg is set before the receipt is written; if WritePrintFile throws,
                            // the catch below treats the paid sale as uncertain and the cashier is
                            // asked.
                            _auo_param.msg = " 消费成功！";
                            //过滤F2无法连接CPOS的问题
                            string printFile = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                            string order_no1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            Km_Log.WriteLog("收银宝平台的交易流水号:" + trxid, "");

                            // The receipt shows the six-character flow number, operator, current
                            // time, SaleMoney as decimal text, the sale label, the provider trxid
                            // and the merchant reqsn, with no channel id.
                            WritePrintFile(printFile, order_no1, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", trxid, reqsn, "");
                            // PrintFile is assigned only after the file is confirmed on disk.
                            if (File.Exists(printFile))
                            {
                                _auo_param.PrintFile = printFile;
                            }
                            Km_Log.WriteLog("消费成功!", "");
                            return 1;
                        }
                        else if (trxstatus.Trim() == "2000" || trxstatus.Trim() == "2008") //订单保存成功。
                        {
                            //交易保持中，此时轮询查询交易状态
                            Km_PayLoading.StartLoading();
                            // A loading indicator stays up while the loop runs; each exit path
                            // ends it before returning or falling through.
                            int st;
                            // Polls up to 20 times, about 2 seconds apart, roughly 40 seconds plus
                            // request time. Status 0 means keep waiting, 1 success, -1 stop polling
                            // and go to cashier confirmation, 3 failed and go to cashier confirmation.
                            for (int i = 1; i <= 20; i++)
                            {
                                // The wait comes before each query, so the first status check
                                // happens about 2 seconds after the pending reply.
                                Km_PayLoading.Sleep(2);
                                // The loop counter is passed as text only for the log lines.
                                // SearchPayState sets msg and the receipt itself when the sale is
                                // paid.
                                st = SearchPayState(i.ToString(), _auo_param, trxid);
                                // On 1, msg and PrintFile have already been set inside
                                // SearchPayState, so only the indicator is closed here.
                                if (st == 1)//查询交易成功
                                {
                                    Km_PayLoading.EndLoading();
                                    return 1;
                                }
                                else if (st == -1)
                                {
                                    // A single failed query ends polling; e.g. a timeout on
                                    // attempt 3 skips attempts 4 to 20 and goes to cashier
                                    // confirmation.
                                    break;
                                }
                                else if (st == 3) //支付失败
                                {
                                    Km_PayLoading.EndLoading();
                                    //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                                    Km_Log.WriteLog("UnionPay_sale 消费返回失败！即将走人工确认", "");
                                    // Here the provider id is known, so it is appended to the
                                    // message the cashier sees.
                                    string ErrMsg = "银联交易结果失败，请人工确认交易结果!\n银联交易凭证号：" + trxid;
                                    string order_no1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                    return CheckOrder(order_no1, "消费/SALE", trxid, ErrMsg);
                                }
                            }
                            // When polling ends without a final status, control falls through to
                            // cashier confirmation below.
                            Km_PayLoading.EndLoading();

                        } //如果没有成功的状态则提示：    2010：支付请求错误   2011：查询不到支付订单    2012：交易单已存在
                        //  2013：交易支付中    2014：此客户不存在     2015：查询不到商户信息  2016：查询不到收银宝通道信息
                        //  2017：不支持查询     2018：此商户不支持该支付方式
                        //  2023：查询不到充值订单				2024：金额与订单金额不一致
                        //  2030：订单重复		                                              // 3000以后为收银宝交易失败。
                        //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                        Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认", "");
                        // Reached after polling ends without a final status, and also for any
                        // first-reply status other than 0000, 2000 or 2008, e.g. a failure status
                        // returned directly.
                        string ErrMsg1 = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + trxid;
                        string order_no2 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(order_no2, "消费 / SALE", trxid, ErrMsg1);
                    }
                    else  //如果返回的不是SUCCESS
                    {
                        // A non-SUCCESS retcode means the request itself was rejected, so this is
                        // a definite failure without confirmation; a reply with no retmsg would
                        // throw and go to confirmation instead.
                        _auo_param.msg = "消费失败！响应码：" + retcode.Trim() + " 描述:" + jo["retmsg"].ToString();
                        Km_Log.WriteLog("消费失败！响应码：" + retcode.Trim() + " 描述:" + jo["retmsg"].ToString(), "");
                        return -1;                   
                    }
                }
                catch (Exception ex)
                {
                    // Timeouts, connection errors and unparseable replies all end here. msg is not
                    // set in this block because CheckOrder sets it either way.
                    Km_Log.WriteLog("UnionPay_sale 返回数据：异常:" + ex.Message.ToString(), "");
                    //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                    Km_Log.WriteLog("UnionPay_sale 消费返回异常！即将走人工确认", "");
                    string ErrMsg = "银联交易结果异常，请人工确认交易结果!\n银联交易凭证号：";
                    string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    return CheckOrder(order_no, "消费/SALE", "", ErrMsg);
                }
            }
            else
            {
                // Returned when MobilePay is below 5; nothing is read from the ini or sent.
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

        }

        /// <summary>
        /// Returns 1 on paid (and writes the receipt), 0 while pending or on an unrecognised
        /// status, 3 for statuses starting with "3", and -1 for a non-SUCCESS retcode or any
        /// exception.
        /// </summary>
        public  int SearchPayState(string i,Km_UnionPayParm _auo_param, string trxid)
        {
            // Settings are read again on every attempt, and the shared postUrl and privatekey
            // fields are overwritten each time.
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
            postUrl += "/apiweb/unitorder/query";
            Km_Log.WriteLog("第" + i + "次查询地址 ==> " + postUrl, "");
            // The parameter named _auo_param hides the field of the same name, so msg and
            // PrintFile are set on the object passed in; Sale_ScanCode passes the field itself.
            string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
            string appid = Ini.ReadString("UNIONPAY", "appid", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            //构建交易查询参数
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The query body is the same as in Search_ScanCode: only trxid identifies the order,
            // and no reqsn is sent.
            dic.Add("cusid", cusid);
            dic.Add("appid", appid);
            dic.Add("version", "11");
            dic.Add("randomstr", "0123456789");
            dic.Add("trxid", trxid);
            dic.Add("signtype", "RSA");
            // Signing happens outside this method's try; a signing exception propagates to
            // Sale_ScanCode's catch, which sends the sale to cashier confirmation.
            String sb = GetRequesPram(dic);

            // The attempt number is repeated in every log line so the polls of one sale can be
            // told apart.
            Km_Log.WriteLog("第" + i + "次查询 传入参数 ：" + sb, "");

            try{
                //交易查询访问
                String resp = DoPost(postUrl, sb, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("第" + i + "次查询银行返回=====>：" + resp, "");

                //解析服务器数据
                //字符串解析成json对象,解析返回码
                JObject jo = JsonConvert.DeserializeObject<JObject>(resp);
                // A reply without retcode throws on ToString and is caught below, returning -1 and
                // ending the caller's polling.
                string retcode = jo["retcode"].ToString();
                Km_Log.WriteLog("第" + i.ToString() + "次查询读取响应码：retcode=" + retcode, "");
                if (retcode.Trim() == "SUCCESS")//执行交易成功
                {
                    string trxstatus = jo["trxstatus"].ToString();
                    // reqsn must be present in a SUCCESS response; if it is missing, jo["reqsn"]
                    // is null, ToString throws, and the catch returns -1.
                    string reqsn = jo["reqsn"].ToString();
                    Km_Log.WriteLog("第" + i.ToString() + "次查询读取状态：trxstatus=" + trxstatus, "");
                    // On 0000, the receipt is written here, so Sale_ScanCode can return 1
                    // directly.
                    if (trxstatus.Trim() == "0000")//交易成功
                    {
                        _auo_param.msg = "消费成功！";
                       string printFile = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                            string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            Km_Log.WriteLog("收银宝平台的交易流水号:" + trxid, "");

                            // The reqsn printed on the receipt is the one in the query reply, not
                            // the one generated in Sale_ScanCode.
                            WritePrintFile(printFile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", trxid, reqsn, "");          
                            if (File.Exists(printFile))
                            {
                                _auo_param.PrintFile = printFile;
                            }
                            Km_Log.WriteLog("第"+i+"次查询消费成功!", "");
                        return 1;
                    }//如果没有成功的状态则提示：    2010：支付请求错误   2011：查询不到支付订单    2012：交易单已存在
                    //  2013：交易支付中    2014：此客户不存在     2015：查询不到商户信息  2016：查询不到收银宝通道信息
                    //  2017：不支持查询     2018：此商户不支持该支付方式   2019：交易处理中，稍后再查询
                    //  2023：查询不到充值订单				2024：金额与订单金额不一致
                    //  2030：订单重复		   2031：重复订单时返回原订单状态                            // 3000以后为收银宝交易失败。
                    else if (trxstatus.Trim() == "2000" || trxstatus.Trim() == "2008")
                    {
                        // A still-pending status returns 0 without touching msg, and the caller
                        // waits and asks again.
                        return 0;
                    }
                    else if (trxstatus.Trim().Substring(0, 1) == "3")
                    {
                        // Any status starting with 3, e.g. 3001, counts as failed. An empty
                        // trxstatus makes Substring throw, and the catch returns -1.
                        return 3;
                    }
                    // Other statuses set msg but return 0, so polling continues and a later
                    // attempt may replace this text.
                    _auo_param.msg = "第"+i+"次查询失败！返回交易状态不成功："+trxstatus.Trim();
                    Km_Log.WriteLog("第" + i + "次查询消费失败：交易状态不成功！" + trxstatus.Trim(), "");
                    return 0;
                }
                // Non-SUCCESS responses are read from "errmsg" here, while the sale and void read
                // "retmsg"; a missing key throws and returns -1.
                _auo_param.msg = "第" + i + "次查询消费失败！响应码：" + retcode.Trim() + " 描述:" + jo["errmsg"].ToString();
                Km_Log.WriteLog("第" + i + "次查询消费失败！响应码：" + retcode.Trim() + " 描述:" + jo["errmsg"].ToString(), "");

                // -1 makes Sale_ScanCode stop polling and ask the cashier.
                return -1;
            }
            catch (Exception ex)
            {
                // The attempt number is kept in the exception text so the failing poll can be
                // found in the log.
                string errmsg = "SearchPayState 第" + i + "次查询返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errmsg, "");
                _auo_param.msg = "提示:" + errmsg;
                
                return -1;

            }
        }

        #region 撤销交易
        /// <summary>
        /// Void entry with the same routing as the sale. Unlike the sale, its catch never calls
        /// CheckOrder, so an exception escaping a branch method is reported as a failure.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string sValue = "";
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway FUnionwayForm = new Km_UnionPayway(_auo_param);
                FUnionwayForm.ShowDialog();
                sValue = FUnionwayForm.Returns;
                if (string.IsNullOrEmpty(sValue))
                {
                    _auo_param.msg = "用户取消银联交易撤消操作!";
                    return -1;
                }
            }
            try
            {
               
                // Both branch methods catch their own request errors, so this catch mostly sees
                // dialog or setup exceptions raised before their inner try.
                if (sValue == "收银宝交易(F2)")
                    return Recall_ScanCode(_auo_param);
                else
                    return Recall_ScanNormal(_auo_param);
             
               
            }
            catch (Exception ex)
            {
                string errmsg = "返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                // Only the connection-closed send error gets the domain message; other exceptions
                // surface their raw text.
                if (errmsg.Contains("基础连接已经关闭: 发送时发生错误") || errmsg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string postUrl1 = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl1 + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = "提示:" + errmsg;
                    return -1;
                }

            }
        }

        /// <summary>
        /// Card void with TransType 3: the dialog supplies the original trace number, sent as
        /// OldTraceNumber.
        /// </summary>
        private  int Recall_ScanNormal(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // The mode is set on the shared parameter object before the memo dialog is built from
            // it.
            _auo_param.RetType = "交易撤消";
            Km_UnionRetMemoBankForm FReturnMemo = new Km_UnionRetMemoBankForm(_auo_param);
            FReturnMemo.ShowDialog();
            if (FReturnMemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联交易撤消操作";
                return -1;
            }

            // Only the serial number is read from this dialog; the void request carries no date
            // field.
            string OrgSerialNo = FReturnMemo.OrgSerialNo;

            string ret_code;
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            RequestData.PutValue("PosNumber", _auo_param.CashNo);
            RequestData.PutValue("Operator", _auo_param.OperNo);
            // The void sends the current sale amount, not a value taken from the original
            // transaction.
            RequestData.PutValue("Amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            RequestData.PutValue("OldTraceNumber", OrgSerialNo);
            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "3");
            try
            {
                // The log lists the values sent, with the amount in yuan rather than in padded
                // fen.
                Km_Log.WriteLog("UnionPay", "传入参数:PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";Amount=" + _auo_param.SaleMoney.ToString() + ";OldTraceNumber=" + OrgSerialNo);
                object reqObj = RequestData;
                object respObj = ResponseData;
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    // Success sets msg, logs, checks the receipt file and returns the terminal's
                    // receipt path.
                    _auo_param.msg = "撤销成功!";
                    Km_Log.WriteLog("UnionPay", "撤销成功！");
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!");
                    }
                    _auo_param.PrintFile = print_file;
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "撤销交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// Scan void: posts to the cancel endpoint with the original provider id the cashier
        /// enters. Inside its try, only a non-0000 status goes to cashier confirmation; a
        /// non-SUCCESS reply or an exception gives a plain failure.
        /// </summary>
        private int Recall_ScanCode(Km_UnionPayParm auo_param)
        {
            string out_trade_no = "";  //收银宝平台 的交易订单号（接收终端 返回内容）

            _auo_param = auo_param;
              if (int.Parse(_auo_param.MobilePay) >= 5)
              {
                  postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                  postUrl += "/apiweb/unitorder/cancel";
                  Km_Log.WriteLog("地址 ==> " + postUrl, "");
                  string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
                  string appid = Ini.ReadString("UNIONPAY", "appid", "");
                  // The void's reqsn is formed like the sale's, from the local time to the second
                  // plus the last six characters of zero-padded FlowNo.
                  privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

                  //生成唯一撤销订单号(要求更改为除收银宝[对待校验订单]交易外的不重复数据)，不允许重复。
                  string reqsn = DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                  //检查配置文件参数
                  if (cusid == "" || postUrl == "" || appid == "")
                  {
                      // Same settings dialog as the sale when cusid or appid is empty; a non-empty
                      // ReTurn aborts.
                      Km_UnionPayMsgInfo UnionMsg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                      UnionMsg.ShowDialog();
                      if (UnionMsg.ReTurn != "")
                      {
                          _auo_param.msg = UnionMsg.ReTurn;
                          return -1;
                      }
                  }

                  //弹出输入窗口，输入原交易号
                  Km_UnionPaywayInfo memoinfo = new Km_UnionPaywayInfo("P");
                  // The dialog built with "P" collects the provider id of the sale being voided.
                  memoinfo.ShowDialog();
                  out_trade_no = memoinfo.Returns;

                  if (out_trade_no == "")
                  {
                      _auo_param.msg = "取消微信支付宝撤销操作!";
                      return -1;
                  }

                  //生成签名数据
                  Dictionary<string, object> dic = new Dictionary<string, object>();
                  dic.Add("cusid", cusid);
                  dic.Add("appid", appid);
                  // trxamt is the current SaleMoney in fen, e.g. 8.50 gives "850", and is signed
                  // with the other fields.
                  dic.Add("trxamt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());//交易金额
                  dic.Add("version", "11");
                  dic.Add("randomstr", "0123456789");
                  dic.Add("reqsn", reqsn);
                  // oldtrxid is the provider transaction id of the sale being voided, trimmed
                  // because it is signed.
                  dic.Add("oldtrxid", out_trade_no.Trim());
                  dic.Add("signtype", "RSA");
                  String sb = GetRequesPram(dic);
                  Km_Log.WriteLog("撤销 传入参数 ：" + sb, "");
                  // The try covers the post, the parsing and the result handling only; settings,
                  // dialogs and signing happen above it.
                  try{
                      //交易下取消访问
                      String resp = DoPost(postUrl, sb, "application/x-www-form-urlencoded", "application/json");
                      Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + resp, "");
                      JObject jo1 = JsonConvert.DeserializeObject<JObject>(resp);
                      //解析服务器数据
                      string retcode = jo1["retcode"].ToString();
                      Km_Log.WriteLog("撤销交易读取响应码：retcode=" + retcode, "");
                      if (retcode.Trim() == "SUCCESS")
                      {
                          // The trxid here belongs to the void itself, not to the original sale.
                          string trxstatus = jo1["trxstatus"].ToString();
                          string trxid = jo1["trxid"].ToString();
                          Km_Log.WriteLog("撤销交易读取订单状态：" + trxstatus, "");
                          // Anything other than 0000, including pending codes, goes straight to
                          // cashier confirmation; voids are not polled.
                          if (trxstatus.Trim() == "0000") //消费交易成功。
                          {
                              // The receipt uses the void's own trxid and reqsn and the void
                              // label.
                              _auo_param.msg = " 撤销成功！";
                              //过滤F2无法连接CPOS的问题
                              string printFile = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                              string order_no1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                              WritePrintFile(printFile, order_no1, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", trxid, reqsn, "");

                              if (File.Exists(printFile))
                              {
                                  _auo_param.PrintFile = printFile;
                              }
                              Km_Log.WriteLog("撤销成功!","");
                              return 1;
                          }
                          else //就是除了成功以外的其它状态的定义，如     2012：交易单已存在 交易支付中     2013：交易支付中：交易未结束，需要发起交易轮询查询。
                          { //http://vsp.allinpay.com/apidoc/uticz_bizcode.html#uticz-status
                              //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                              Km_Log.WriteLog("Return_ScanCode 撤销返回状态异常！即将走人工确认", "");
                              // The message and CheckOrder use the original sale id the cashier
                              // entered, because the void's status is uncertain.
                              string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + out_trade_no;
                              string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                              return CheckOrder(order_no, "撤销 / RECALL", out_trade_no, ErrMsg);
                          }
                      }  //如果返回的不是SUCCESS
                      else
                      {
                          // A non-SUCCESS retcode is a definite rejection, and retmsg is shown.
                          _auo_param.msg = "撤销失败！响应码：" + retcode.Trim() + " 描述:" + jo1["retmsg"].ToString();
                          Km_Log.WriteLog("撤销失败！响应码：" + retcode.Trim() + " 描述:" + jo1["retmsg"].ToString(),"");
                          return -1;
                      }
                  }
                  catch (Exception ex)
                  {
                      // Unlike the sale and refund, an exception here ends with an error message
                      // and -1, without asking the cashier.
                      string errmsg = "UnionPay_ReCall 返回数据：异常:" + ex.Message.ToString();
                      Km_Log.WriteLog(errmsg, "");
                      _auo_param.msg = "提示:" + errmsg;
                      return -1;
                  }
              }
              else
              {
                  _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                  return -1;
              }
        }
        #endregion


        #region 退货交易

        /// <summary>
        /// Refund entry. It first asks whether this is a refund or a void; choosing the void label
        /// calls UnionPay_Recall with the same parameter object, which then shows its own way
        /// dialog.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
             _auo_param = auo_param;
             Km_UnionRetTypeSelect FSale = new Km_UnionRetTypeSelect();
             FSale.ShowDialog();
             // The selection is logged before it is checked, so a cancel also leaves a log line.
             Km_Log.WriteLog("UnionPay", "交易选择：" + FSale.Returns);
             if (FSale.Returns == "")
             {
                 _auo_param.msg = "取消交易选择";
                 return -1;
             }
             // The selection dialog can redirect a refund request into the void flow.
             if (FSale.Returns == "撤消交易")
                 return UnionPay_Recall(auo_param);

            // From here on the routing is the same as the sale: the way dialog appears only when
            // MobilePay is at least 5.
            string sValue = "";
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway FUnionwayForm = new Km_UnionPayway(_auo_param);
                FUnionwayForm.ShowDialog();
                sValue = FUnionwayForm.Returns;
                if (string.IsNullOrEmpty(sValue))
                {
                    _auo_param.msg = "用户取消银联交易撤消操作!";
                    return -1;
                }
            }
            try
            {
             
                // Exceptions thrown before the branch methods' inner try, such as a signing
                // failure, reach the catch below.
                if (sValue == "收银宝交易(F2)")
                    return Return_ScanCode(_auo_param);
                else
                    return Return_ScanNormal(_auo_param);

            }
            catch (Exception ex)
            {
                string errmsg = "返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                // As in the void, only the connection-closed send error gets the domain message;
                // other exceptions are shown with their own text.
                if (errmsg.Contains("基础连接已经关闭: 发送时发生错误") || errmsg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    string postUrl1 = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                    _auo_param.msg = "【" + Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl1 + "]连接异常!";
                    return -1;
                }
                else
                {
                    _auo_param.msg = "提示:" + errmsg;
                    return -1;
                }

            }
        }

        /// <summary>
        /// Card refund with TransType 4, identified by the host serial number and the date from the
        /// dialog; the amount sent is the current SaleMoney.
        /// </summary>
        private  int Return_ScanNormal(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // The mode is set before the memo dialog is built from the same parameter object.
            _auo_param.RetType = "退货交易";

            Km_UnionRetMemoBankForm FReturnMemo = new Km_UnionRetMemoBankForm(auo_param);
            FReturnMemo.ShowDialog();
            if (FReturnMemo.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }

            //交换凭证编号后进行相应退货操作
            string OrgSerialNo = FReturnMemo.OrgSerialNo;
            string OrgAuthId = FReturnMemo.OrgAuthId;

            string ret_code;
            ALLINPAY.MisPos Pos = new ALLINPAY.MisPos();
            ALLINPAY.RequestData RequestData = new ALLINPAY.RequestData();
            ALLINPAY.ResponseData ResponseData = new ALLINPAY.ResponseData();

            RequestData.PutValue("PosNumber", _auo_param.CashNo);
            RequestData.PutValue("Operator", _auo_param.OperNo);
            RequestData.PutValue("Amount", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            // OrgSerialNo is sent as HostserialNumber and OrgAuthId as TransDate, the same date
            // mapping as the card query.
            RequestData.PutValue("HostserialNumber", OrgSerialNo);
            RequestData.PutValue("TransDate", OrgAuthId);
            RequestData.PutValue("CardType", "01");
            RequestData.PutValue("TransType", "4");

            // This log line is written before the try, so it records the request even if the
            // terminal call fails.
            Km_Log.WriteLog("UnionPay", "银行卡传入参数PosNumber=" + _auo_param.CashNo + ";Operator=" + _auo_param.OperNo + ";Amount=" + _auo_param.SaleMoney.ToString() + ";HostSerialNumber=" + OrgSerialNo + ";TransDate=" + OrgAuthId + ";");

            try
            {
                object reqObj = RequestData;
                object respObj = ResponseData;
                int ret = Pos.TransProcess(ref reqObj, ref respObj);
                ret_code = ResponseData.GetValue("RejCode");
                if (ret == 0 && ret_code == "00")
                {
                    _auo_param.msg = "退货成功!";
                    Km_Log.WriteLog("UnionPay", "退货成功！");
                    if (!File.Exists(print_file))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + print_file + "不存在!");
                    }
                    // On success the fixed terminal receipt path is handed back, whether or not
                    // the file was found.
                    _auo_param.PrintFile = print_file;
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain"));
                    _auo_param.msg = "退货交易失败：[" + ret_code + "],描述" + ResponseData.GetValue("RejCodeExplain");
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errmsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", errmsg);
                _auo_param.msg = "提示:" + errmsg;
                return -1;
            }
        }

        /// <summary>
        /// F2方式的退货交易
        /// </summary>
        private int Return_ScanCode(Km_UnionPayParm auo_param)
        {
             // Scan refund: posts to the refund endpoint with the original provider id. Status
             // 0000 writes a receipt; any other status, or any exception inside the inner try,
             // goes to cashier confirmation; a non-SUCCESS retcode fails outright.
             string out_trade_no = "";  //收银宝平台 的交易订单号（接收终端 返回内容）

            _auo_param = auo_param;
               if (int.Parse(_auo_param.MobilePay) >= 5)
               {
                  postUrl = Ini.ReadString("UNIONPAY", "url", "https://vsp.allinpay.com");
                  postUrl += "/apiweb/unitorder/refund";
                  Km_Log.WriteLog("地址 ==> " + postUrl, "");
                  string cusid = Ini.ReadString("UNIONPAY", "cusid", "");
                  string appid = Ini.ReadString("UNIONPAY", "appid", "");
                  // The next step takes reqsn from NewPayOrderNo(1) rather than the timestamp
                  // formula used by sale and void; it is used only in the request and on the
                  // receipt.
                  privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

                  //生成唯一退货订单号，不允许重复。
                  string reqsn = NewPayOrderNo(1);
                  
                  //检查配置文件参数
                  if (cusid == "" || postUrl == "" || appid == "")
                  {
                      // Same settings check and dialog as the sale and void.
                      Km_UnionPayMsgInfo UnionMsg = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                      UnionMsg.ShowDialog();
                      if (UnionMsg.ReTurn != "")
                      {
                          _auo_param.msg = UnionMsg.ReTurn;
                          return -1;
                      }
                  }

                  //弹出输入窗口，输入外部订单号
                  Km_UnionPaywayInfo memoinfo = new Km_UnionPaywayInfo("P");
                  // The dialog built with "P" collects the original sale's provider id, which is
                  // sent as oldtrxid.
                  memoinfo.ShowDialog();
                  out_trade_no = memoinfo.Returns;

                  if (out_trade_no == "")
                  {
                      _auo_param.msg = "取消微信支付宝退货操作!";
                      return -1;
                  }

                  //生成签名数据
                  Dictionary<string, object> dic = new Dictionary<string, object>();
                  dic.Add("cusid", cusid);
                  dic.Add("appid", appid);
                  // The refund amount is the current SaleMoney in fen, e.g. 20.00 gives "2000".
                  dic.Add("trxamt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString());//交易金额
                  dic.Add("version", "11");
                  dic.Add("randomstr", "0123456789");
                  dic.Add("reqsn", reqsn);
                  dic.Add("oldtrxid", out_trade_no.Trim());
                  dic.Add("signtype", "RSA");
                  // remark carries the operator number for both sale and refund.
                  dic.Add("remark", _auo_param.OperNo);
                  String sb = GetRequesPram(dic);

                  Km_Log.WriteLog("退货 传入参数 ：" + sb, "");


                  // Only the post and the reply handling are in this try; the settings and dialog
                  // steps above it are not.
                  try{ 
                      //交易退货访问
                      String resp = DoPost(postUrl, sb, "application/x-www-form-urlencoded", "application/json");
                      Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + resp, "");
                      JObject jo1 = JsonConvert.DeserializeObject<JObject>(resp);
                      //解析服务器数据
                      string retcode = jo1["retcode"].ToString();
                      Km_Log.WriteLog("退货交易读取响应码：retcode=" + retcode, "");

                      if (retcode.Trim() == "SUCCESS")
                      {
                          string trxstatus = jo1["trxstatus"].ToString();
                          string trxid = jo1["trxid"].ToString();
                          Km_Log.WriteLog("退货交易读取订单状态：" + trxstatus, "");
                          // On 0000 the receipt carries the refund's own trxid and reqsn.
                          if (trxstatus.Trim() == "0000") //退货交易成功。
                          {
                              _auo_param.msg = " 退货成功！";
                              //过滤F2无法连接CPOS的问题
                              string printFile = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
                              string order_no1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                              WritePrintFile(printFile, order_no1, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", trxid, reqsn, "");

                              if (File.Exists(printFile))
                              {
                                  _auo_param.PrintFile = printFile;
                              }
                              Km_Log.WriteLog("退货成功!", "");
                              return 1;
                          }
                          else //就是除了成功以外的其它状态的定义，如     2012：交易单已存在 交易支付中     2013：交易支付中：交易未结束，需要发起交易轮询查询。
                          { //http://vsp.allinpay.com/apidoc/uticz_bizcode.html#uticz-status
                              //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                              Km_Log.WriteLog("Return_ScanCode 退货返回状态异常！即将走人工确认", "");
                              string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号："+out_trade_no;
                              string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                              // A refund whose status is not 0000 is confirmed by the cashier
                              // using the original transaction id entered.
                              return CheckOrder(order_no, "退货 / REFUND", out_trade_no, ErrMsg);
                          }
                      }  //如果返回的不是SUCCESS
                      else
                      {
                          // A non-SUCCESS retcode shows the gateway's retmsg, and no confirmation
                          // is asked for.
                          _auo_param.msg = "退货失败！响应码：" + retcode.Trim() + " 描述:" + jo1["retmsg"].ToString();
                          Km_Log.WriteLog("退货失败！响应码：" + retcode.Trim() + " 描述:" + jo1["retmsg"].ToString(), "");
                          return -1;
                      }
                  }
                  catch (Exception ex)
                  {
                      // Network errors, timeouts and bad replies are treated as uncertain, and the
                      // cashier confirms with the original id shown.
                      Km_Log.WriteLog("UnionPay_Return 返回数据：异常:" + ex.Message.ToString(), "");
                      //交易返回异常时，改为人工确认交易结果，确保每笔交易设备返回
                      Km_Log.WriteLog("Return_ScanCode 退货返回异常！即将走人工确认", "");
                      string ErrMsg = "银联交易结果异常，请人工确认交易结果!\n银联交易凭证号："+out_trade_no;
                      string order_no = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                     return CheckOrder(order_no, "退货 / REFUND", out_trade_no, ErrMsg);
                  }
              }
              else
              {
                  _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                  return -1;
              }
        }
        #endregion

        
        #region 公共private
        /// <summary>
        /// Builds the signed form body: keys sorted ordinally by ArrayList.Sort, null or empty
        /// values and any "sign" key dropped, pairs joined as key=value&amp;, signed with RSA over
        /// SHA1 using the private key read from the ini, and the URL-encoded signature appended
        /// last. The provider recomputes the signature over the same sorted string, so adding an
        /// empty-valued field changes nothing, while reordering or encoding values before signing
        /// would break it.
        /// </summary>
        private  String GetRequesPram(IDictionary parameter)
        {
            // Collects the sorted pairs, each followed by '&', for both the signing string and the
            // request body.
            StringBuilder urlParam = new StringBuilder();
            // Sort uses each key's String.CompareTo, which compares by the current culture. For
            // the lowercase ASCII keys used here it gives plain alphabetical order, e.g. appid,
            // authcode, cusid, randomstr, remark, reqsn, signtype, trxamt, version.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();
            foreach (string key in akeys)
            {
                // Every value must be a string; a non-string value such as a boxed number throws
                // InvalidCastException here, which is why callers convert amounts with ToString
                // before adding them.
                string val = (string)parameter[key];
                // Null values are skipped, so they appear in neither the signed string nor the
                // body.
                if (val != null)
                {
                    // An empty value is dropped as well, e.g. an empty OperNo removes remark from
                    // both the signature and the body, so the two stay consistent.
                    if (!"".Equals(val) && !"sign".Equals(key))
                    {
                        urlParam.Append(key + "=" + val + "&");
                    }
                }
            }
            // The signing string has no trailing '&', but the request body keeps it so that
            // "sign=" follows directly, e.g. "appid=a&cusid=c&sign=XYZ".
            String signTingStr = urlParam.ToString().TrimEnd('&');
            // The key text comes from the field loaded by the calling method; an empty or
            // malformed key makes the conversion or FromXmlString throw.
            String rsaprivatekey = privatekey ;
            // The private key comes from the ini field privatekey and is converted to the XML form
            // RSACryptoServiceProvider.FromXmlString needs; "SHA1" overrides the MD5 default in
            // RSAHelper.
            String sign = RSAHelper.SignData(PayUtils.RSAPrivateKeyJava2DotNet(rsaprivatekey), signTingStr, "SHA1");
            // Base64 signatures contain '+', '/' and '='; unencoded, a form decoder would turn '+'
            // into a space and the signature would fail to verify.
            sign = UrlEncode(sign);
            // The encoded signature is logged, so logged requests can be checked against what was
            // sent.
            Km_Log.WriteLog("签名：" + sign, "");
            // The body is the unencoded sorted pairs followed by sign=, so field values are sent
            // exactly as they were signed.
            return urlParam.ToString() + "sign=" + sign;
        }

        /// <summary>
        /// Encodes one character at a time and uppercases only escaped sequences, so "+" becomes
        /// "%2B" while letters keep their case; uppercasing the whole string would corrupt Base64
        /// letters.
        /// </summary>
        public static String UrlEncode(String str)
        {
            // Builds the result one input character at a time.
            StringBuilder urlParam = new StringBuilder();
            // Each character is encoded on its own; the string is never encoded as a whole.
            for (int i = 0; i < str.Length; i++)
            {
                char tempchar = str[i];
                // HttpUtility.UrlEncode returns a single character for characters it leaves alone,
                // and a longer "%xx" or "+" form for the rest; a space would come out as "+",
                // which has length 1 and is appended as the raw space.
                if (HttpUtility.UrlEncode(tempchar.ToString()).Length > 1)
                {
                    // HttpUtility emits lowercase hex, which is raised here only for escaped
                    // characters, e.g. "Ab+/=" becomes "Ab%2B%2F%3D".
                    urlParam.Append(HttpUtility.UrlEncode(tempchar.ToString()).ToUpper());
                }
                else
                {
                    // Characters the encoder leaves alone, such as letters, digits, '-', '_' and
                    // '.', are copied unchanged, keeping Base64 case intact.
                    urlParam.Append(tempchar);
                }
            }
            // For a Base64 signature, the only changes are the escaped '+', '/' and '='.
            return urlParam.ToString();
        }

        /// <summary>
        /// Posts the body as UTF-8 and returns the response text. Any failure, including a
        /// 20-second timeout, is logged and rethrown so callers can decide whether to fall back to
        /// cashier confirmation.
        /// </summary>
        private string DoPost(string url, String postData, String contentType, String acceptType)
        {
            // Everything, including building the request, is inside the try, so any failure is
            // logged under one prefix before it is rethrown.
            try
            {
                // This sets a process-wide callback that affects every HTTPS request in the
                // process, not just this one; it accepts a certificate only when there are no
                // policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                // The cast gives a request object only for http or https addresses; another scheme
                // would fail on the next line and be logged and rethrown.
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                // A fresh connection per request; the connection-closed message that callers match
                // on can come from this request path.
                request.KeepAlive = false;
                // This timeout, in milliseconds, covers obtaining the request stream and the
                // response; reads from the response stream are governed separately by
                // ReadWriteTimeout.
                request.Timeout =20000 ;
                // The stream obtained here is not written; the body is written through the second
                // GetRequestStream call below.
                request.GetRequestStream();
                // The body is encoded as UTF-8, so any non-ASCII field value is sent as UTF-8
                // bytes.
                byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                // A non-success HTTP status makes GetResponse throw a WebException, so callers
                // never parse an error body; they see an exception instead.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The reply is decoded as UTF-8 regardless of the charset the server declares.
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                 Km_Log.WriteLog("TLS4.DoPost:" + ex.Message, "");
                // Rethrowing hands the exception to the caller's catch, where its message text is
                // matched for the connection-closed case or triggers cashier confirmation.
                throw ex;
            }

        }

        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // A name mismatch, an untrusted chain or a missing certificate makes the request
            // throw, and the exception reaches DoPost's catch.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Overwrites the receipt file each time (FileMode.Create) in the system default ANSI code
        /// page, so the printer or viewer must use the same encoding. Empty trxid, reqsn or
        /// chnltrxid lines are omitted.
        /// </summary>
        private void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string trxid, string reqsn, string chnltrxid)
        {
            // Lines are joined with CRLF, and the first and last lines are padded with spaces to
            // centre them in a fixed-width layout.
            StringBuilder write_string = new StringBuilder();
            write_string.Append("           收银宝交易签购单           " + "\r\n");
            write_string.Append("-------------------------------" + "\r\n");
            write_string.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            write_string.Append("日期时间: " + datetime + "\r\n");
            write_string.Append("金额: RMB " + money + "\r\n");
            write_string.Append("交易类型: " + trade_type + "\r\n");
            // The tests compare only with "", so callers pass "" to leave out a line, as
            // CheckOrder does for reqsn and chnltrxid.
            if (trxid != "")
                write_string.Append("收银宝交易流水号：" + trxid + "\r\n");
            if (reqsn != "")
                write_string.Append("商户交易单号：" + reqsn + "\r\n");
            if (chnltrxid != "")
                write_string.Append("渠道平台交易单号：" + chnltrxid + "\r\n");
            write_string.Append("-------------------------------" + "\r\n");
            write_string.Append("            仅供参考             " + "\r\n");
            // Encoding.Default is the system ANSI code page, so the same Chinese labels can
            // produce different bytes on machines with different settings.
            byte[] write_data = System.Text.Encoding.Default.GetBytes(write_string.ToString());   // 文件写操作
            // If the directory is missing or the file is locked, this constructor throws, and the
            // calling method's catch handles it.
            FileStream fs_write = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs_write.Write(write_data, 0, write_data.Length);
            fs_write.Close();
        }

        #region 交易人工确认功能

        /// <summary>
        /// 扫码交易返回异常状态时，补充人工确认功能
        /// 确保每笔交易本地与CPOS系统交易数据一致性，故改为人工确认交易
        /// </summary>
        /// <param name="order_no">本地单据编号</param>
        /// <param name="trade_type">交易类型，收银宝固定值</param>
        /// <param name="out_trade_no">收银宝交易号</param>
        /// <param name="ErrMsg">错误信息</param>
        /// <returns></returns>
        private int CheckOrder(string order_no,string trade_type, string out_trade_no, string ErrMsg)
        {
            // Shown whenever a scan-to-pay result is uncertain; returns 1 only if the cashier
            // confirms success, otherwise -1. The local record then depends entirely on the
            // cashier's check against the provider.
            FrmEndOrderByCasher CasherForm = new FrmEndOrderByCasher(ErrMsg);
            // The modal dialog blocks until the cashier answers; its result alone decides the
            // return value.
            CasherForm.ShowDialog();
            // Only an explicit true counts as confirmed; closing the dialog any other way leads to
            // the failure branch.
            if (CasherForm.Union_Result == true)
            {
                // This file name starts with a space, so it is a different file from the
                // kmprintfile.txt written on automatic success.
                string printFile = System.IO.Path.Combine(Km_Log.AppDir, " kmprintfile.txt");
                // msg marks the success as manually confirmed, so the host can tell it from an
                // automatic one.
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                // order_no is printed as the flow number and out_trade_no as the provider id;
                // reqsn is passed as "", so that line is omitted.
                WritePrintFile(printFile, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, out_trade_no, "", "");

                if (File.Exists(printFile))
                {
                    _auo_param.PrintFile = printFile;
                }
                // The "人工确认" prefix in CardNo marks the sale as manually confirmed, followed by
                // the order number the cashier entered.
                _auo_param.CardNo = "人工确认" + CasherForm.Union_OrderNo;
                return 1;
            }
            else
            {
                // On failure CardNo and PrintFile are left unchanged, and the manual-failure text
                // replaces any earlier msg.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }

        #endregion

        #region 银联收银宝其他函数源码
        /// <summary>
        /// Each call builds a new algorithm instance, loads the XML key and disposes it, so no key
        /// state is kept between calls. FromXmlString throws on malformed key text.
        /// </summary>
        public class AsymmetricAlgorithmHelper<T> where T : AsymmetricAlgorithm, new()
        {
            /// <summary>
            /// Protected and static, so only the derived helpers call it. T must have a
            /// parameterless constructor, and a new algorithm instance is created for each call.
            /// </summary>
            protected static TResult Execute<TResult>(string key, Func<T, TResult> func)
            {
                using (T algorithm = new T())
                {
                    // The key must be the XML form the platform's FromXmlString accepts, not PEM
                    // or raw Base64.
                    algorithm.FromXmlString(key);
                    return func.Invoke(algorithm);
                }
            }

        }

        /// <summary>
        /// Static wrappers around RSACryptoServiceProvider: keys are XML strings, payloads are
        /// UTF-8 text, and binary results are Base64.
        /// </summary>
        public class RSAHelper : AsymmetricAlgorithmHelper<RSACryptoServiceProvider>
        {
            /// <summary>
            /// 使用公钥加密(auto:非对称密钥算法类型名称) 
            /// </summary>
            /// <param name="publickey">公钥</param>
            /// <param name="content">待加密数据</param>
            /// <param name="fOAEP">非对称算法实现OAEP填充</param>
            /// <returns>返回加密数据base64</returns>
            public static string Encrypt(string publickey, string content, bool fOAEP = false)
            {
                // With fOAEP false, PKCS#1 v1.5 padding is used, which limits the content to the
                // key size in bytes minus 11, e.g. 245 bytes for a 2048-bit key.
                return Execute(publickey, algorithm => Convert.ToBase64String(algorithm.Encrypt(Encoding.UTF8.GetBytes(content), fOAEP)));
            }
            /// <summary>
            /// 使用私钥解密
            /// </summary>
            /// <param name="privatekey">私钥</param>
            /// <param name="content">待解密数据(base64)</param>
            /// <param name="fOAEP">非对称算法实现OAEP填充</param>
            /// <returns>返回解密数据</returns>
            public static string Decrypt(string privatekey, string content, bool fOAEP = false)
            {
                // The padding flag must match the one used to encrypt, or Decrypt throws a
                // CryptographicException.
                return Execute(privatekey, algorithm => Encoding.UTF8.GetString(algorithm.Decrypt(Convert.FromBase64String(content), fOAEP)));
            }

            /// <summary>
            /// 使用私钥签名
            /// </summary>
            /// <param name="privatekey">私钥</param>
            /// <param name="content">待签名数据</param>
            /// <param name="halg">hash算法(default:MD5)</param>
            /// <returns>返回签名数据base64</returns>
            public static string SignData(string privatekey, string content, object halg = null)
            {
                // halg may be a hash name string, a HashAlgorithm instance or a Type, as
                // RSACryptoServiceProvider.SignData accepts; GetHalg substitutes MD5 when it is
                // null.
                return Execute(privatekey, algorithm => { return Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content), GetHalg(halg))); });
            }

            /// <summary>
            /// 使用公钥验签
            /// </summary>
            /// <param name="publicKey">公钥</param>
            /// <param name="content">签名前的数据</param>
            /// <param name="signature">签名的数据base64</param>
            /// <param name="halg">hash算法</param>
            /// <returns>返回签名结果</returns>
            public static bool VerifyData(string publicKey, string content, string signature, object halg = null)
            {
                // Returns false on a signature mismatch, while a signature that is not valid
                // Base64 throws in FromBase64String instead.
                return Execute(publicKey, algorithm => { return algorithm.VerifyData(Encoding.UTF8.GetBytes(content), GetHalg(halg), Convert.FromBase64String(signature)); });
            }
            /// <summary>
            /// With no hash name given, MD5 is used; GetRequesPram always passes "SHA1".
            /// </summary>
            private static object GetHalg(object halg)
            {
                // Only null is replaced; any non-null value, even an unknown name, is passed
                // through to the provider as is.
                if (halg == null)
                    halg = "MD5";
                return halg;
            }
        }

        /// <summary>
        /// DSA signing uses the provider's default hash.
        /// </summary>
        public class DSAHelper : AsymmetricAlgorithmHelper<DSACryptoServiceProvider>
        {
            /// <summary>
            /// 使用私钥签名
            /// </summary>
            /// <param name="privatekey">私钥</param>
            /// <param name="content">待签名数据</param>
            /// <returns>返回签名数据base64</returns>
            public static string SignData(string privatekey, string content)
            {
                // The key XML must include the private DSA parameters for signing; the output is
                // Base64.
                return Execute(privatekey, algorithm => { return Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content))); });
            }

            /// <summary>
            /// 使用公钥验签
            /// </summary>
            /// <param name="publicKey">公钥</param>
            /// <param name="content">签名前的数据</param>
            /// <param name="signature">签名的数据base64</param>
            /// <returns>返回签名结果</returns>
            public static bool VerifyData(string publicKey, string content, string signature)
            {
                // Returns false on a mismatch; malformed Base64 in signature throws before any
                // verification is done.
                return Execute(publicKey, algorithm => { return algorithm.VerifyData(Encoding.UTF8.GetBytes(content), Convert.FromBase64String(signature)); });
            }
        }
        #endregion
        #endregion
    }
}

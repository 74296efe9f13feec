/*
 * Runs scan-code sales and refunds against a payment gateway that takes XML messages signed with
 * an RSA key from a PKCS#12 file and answers with XML checked against a certificate in the
 * application folder. UnionPay_Sale and UnionPay_Return load settings through checksetting, ask
 * the cashier for a code, build the message with RequestHandler_nxjh, sign it, post it as a form
 * body and verify the reply. When the outcome is not final they poll SearchPayState or
 * SearchRefundState once a second for up to 60 tries, and after that hand the decision to the
 * cashier through CheckOrder. A success writes a text receipt with WritePrintFile. Results,
 * messages and the receipt path go back to the caller through the shared _auo_param object.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using talmenex.Helper;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaynxjh : Km_UnionPayClass
    {
        /// <summary>
        /// Static descriptor joined from a code, a display name, a digit and the class name, with
        /// ':' and '*' as separators.
        /// </summary>
        public static string UnionType = "NXJH" + ":" + "农信聚合支付" + "5" + "*" + "Km_UnionPaynxjh";
        /// <summary>
        /// Built from the process working directory, not the executable folder. Starting the
        /// program from another directory therefore reads a different kmjxc.ini, while epay_key.cer
        /// is still looked up under AppDomain.BaseDirectory.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Km_UnionPaynxjh.IniFileStr);
        /// <summary>
        /// checksetting rereads this from the ini file on every call, so the initial value only
        /// lasts until the first request.
        /// </summary>
        private string certPwd = "123456"; //公钥证书文件访问密码
        /// <summary>
        /// No shown code reassigns this path. UnionPay_Sale checks that the file exists, and all
        /// four request methods sign with it.
        /// </summary>
        private string certPath = @"C:\ecp_test.pfx"; //交易请求 签名文件 公钥证书文件
        /// <summary>
        /// These four start empty and checksetting fills them from the UNIONPAY section. Once a
        /// value is non-empty it stays cached on the instance and is reread only when the settings
        /// dialog runs.
        /// </summary>
        private string postUrl = "";  //请求地址V3.2
        private string MerchantId = ""; //商户号
        private string TerminalId = "";  //终端号
        private string MerInstId = "";  //商户标识
        /// <summary>
        /// Each public entry point stores the caller's object here. CheckOrder and the query
        /// methods then write msg, PrintFile and CardNo on it, and the caller reads them from the
        /// object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;
      
        /// <summary>
        /// Each request method creates a new handler. formartResult writes reply fields into the
        /// handler's own table, so reusing one instance would send the previous reply's fields in
        /// the next message.
        /// </summary>
        private RequestHandler_nxjh reqHandler;

        /// <summary>
        /// Returns 1 when a query or the cashier confirms the payment, and -1 on cancel, bad
        /// settings, missing files, signing or verification failure, or a rejected response code.
        /// In the polling loop a query result of 0 never ends the call; only 1, -1 or the manual
        /// fallback do.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // int.Parse throws on a non-numeric MobilePay. This check sits before the try block,
            // so that exception reaches the caller instead of becoming -1.
            if(int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            Km_Log.WriteLog("进入UnionPay_Sale", "");
            string errmsg;
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            
            //公私钥文件,不在程序调用目录下
            if(!File.Exists(certPath))
            {
                _auo_param.msg = "请联系银联提供公钥证书文件：" + certPath;
                return -1;
            }
            //公私钥验签文件
            if(!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "epay_key.cer"))
            {
                _auo_param.msg = "请联系银联提供商户私钥验签文件 epay_key.cer,放置目录：" + AppDomain.CurrentDomain.BaseDirectory;
                return -1;
            }
            int int_result;
            string result;
            string out_no;
            string TransDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            // For example, with MerInstId "ABC" and FlowNo "42", "00000042" is cut to its last six
            // characters, "000042", giving "ABC" + 14-digit timestamp + "000042". A FlowNo longer
            // than six characters keeps only its last six.
            out_no = MerInstId + TransDate + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
           
            Km_Log.WriteLog("扫码中...", "");
            // The "W" dialog returns the customer's payment code as Returns, and an empty string
            // means the cashier cancelled.
            Km_UnionPaywayInfo winfo = new Km_UnionPaywayInfo("W");
            winfo.ShowDialog();
            string auth_code = winfo.Returns;
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            Km_Log.WriteLog("地址 ==> " + postUrl, "");
            reqHandler = new RequestHandler_nxjh(null);
            //公共字段
            this.reqHandler.setParameter("TransId", "MPBS");
            this.reqHandler.setParameter("MerchantId", MerchantId);
            this.reqHandler.setParameter("MerInstId", MerInstId);
            this.reqHandler.setParameter("ChannelId", "03");
            this.reqHandler.setParameter("OutTransDate", TransDate);//yyyyMMddHHmmss
            this.reqHandler.setParameter("OutTransRefNo", out_no);//订单号 商户21位流水号（标识+日期+6位流水号）
            this.reqHandler.setParameter("TerminalId", TerminalId);//终端号
            this.reqHandler.setParameter("UserAhrCd", auth_code);//付款码
            this.reqHandler.setParameter("TxnAmt", _auo_param.SaleMoney.ToString());//交易金额
            this.reqHandler.setParameter("MerchantOrderInfo", "test");//订单信息
            this.reqHandler.setParameter("MerchantOrderInfoDtl", "");//订单明细信息，请使用下面的写法
            this.reqHandler.setParameter("OpUserId", MerchantId);//操作员号同商户编号
            MerchantOrderInfoDtlDto Dtl = new MerchantOrderInfoDtlDto
            {
                GoodsId = "t001",
                GoodsName = "test",
                GoodsNum = 1,
                GoodsPrice = "10"
            };
            //填充请求参数
            String xml = reqHandler.toXml(this.reqHandler.getAllParameters(), Dtl);
            //加签
            String signData = reqHandler.createCertSign(certPath, certPwd,System.Text.Encoding.UTF8.GetBytes(xml));
            // createCertSign logs its own exception and returns an empty string on any failure,
            // including a wrong password or a missing key entry.
            if (string.IsNullOrEmpty(signData))
            {
                Km_Log.WriteLog("消费生成签名为空！", "");
                return -1;
            }
            Km_Log.WriteLog("加签返回 ==> " + signData, "");
            // Uses this class's UrlEncode, which writes escapes in uppercase hex. The query and
            // refund methods use HttpUtility.UrlEncode directly.
            string postdata = string.Format("Plain={0}&Signature={1}", UrlEncode(xml), UrlEncode(signData));
            try
            {
                // DoPost turns a transport error into a WebException. The catch below then polls
                // anyway, because the request may have reached the gateway before the connection
                // failed.
                string strHtml = DoPost(postUrl, postdata, "application/x-www-form-urlencoded; charset=UTF-8", "");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + strHtml, "");
                if (!reqHandler.validSign(strHtml))
                {
                    Km_Log.WriteLog("返回报文验签失败！", "");
                    _auo_param.msg = "返回报文验签失败！";
                    return -1;
                }
                Hashtable resParams = reqHandler.formartResult(strHtml);
                // If the reply lacks RespCode, the indexer yields null and ToString throws. The
                // general catch below then turns that into -1.
                String RespCode = resParams["RespCode"].ToString();
                String RespMessage = resParams["RespMessage"].ToString();
                //消费请求成功后（对应返回报文：响应码    RespCode），商户需要调用交易状态查询接口完成交易状态的查询，根据交易结果（对应查询返回报文中：交易状态	TxnSta）对交易进行处理。

                Km_Log.WriteLog("返回码解析结果：" + RespCode+","+RespMessage, "");
                String orderNo = out_no;  //商户订单号
                Km_Log.WriteLog("消费 平台订单号：" + orderNo, "");
                // 000000 and two other listed codes all lead to polling, because the final state
                // comes from TxnSta in the query. Any other code fails at once.
                if (RespCode == "000000" || RespCode == "30310000464" || RespCode == "30310000033")
                {
                    // j runs from 1 to 60, with a one-second sleep before each query, so polling
                    // takes at least a minute before CheckOrder. SearchPayState also returns 0 for
                    // non-000000 query codes and for exceptions, so those keep the loop going.
                    for (int j = 1; j < 61; j++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        int_result = SearchPayState(_auo_param, orderNo, j.ToString());
                        if (int_result == 1)
                        {
                            return 1;
                        }
                        else if (int_result == -1)
                        {
                            return -1;
                        }
                    }
                    result = "银联交易结果获取超时，请人工确认交易结果!\n" + "银联交易凭证号：" + orderNo;
                    string flownoUnion = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The cashier decides the result here. The six-digit flow number is used only
                    // on the receipt.
                    return CheckOrder(flownoUnion, "消费/SALE", result);
                }
                else
                {
                    _auo_param.msg = "消费失败！响应码：" + RespCode.Trim() + " 描述:" + RespMessage;
                    Km_Log.WriteLog("消费失败！响应码：" + RespCode.Trim() + " 描述:" + RespMessage, "");
                    return -1;
                }
            }
            catch (WebException ex)
            {
                Km_Log.WriteLog("UnionPay_Sale 通讯异常:" + ex.Message, "");
                // Same polling as above, but any non-zero query result is returned as is. This
                // gives the same outcomes as the explicit 1 and -1 checks.
                for (int j = 1; j < 61; j++)
                {
                    System.Threading.Thread.Sleep(1000);
                    int_result = SearchPayState(_auo_param, out_no, j.ToString());
                    if (int_result != 0)
                    {
                        return int_result;
                    }
                }
                result = "银联交易结果获取超时，请人工确认交易结果!\n" + "银联交易凭证号：" + out_no;
                return CheckOrder(("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6), "消费/SALE", result);
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回数据：" + "异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        
        /// <summary>
        /// Returns 1 when TxnSta is 01, 0 when it is 99 (still processing, so keep polling) or when
        /// the query gets a response code other than 000000 or an exception, and -1 for every other
        /// status or a signature failure. Each call has its
        /// own request number built from the merchant id and the current second.
        /// </summary>
        public int SearchPayState(Km_UnionPayParm auo_param, string OrgOutTransRefNo,string i)
        {
            // Overwrites the shared parameter field, so msg and PrintFile end up on whichever
            // object was passed last.
            _auo_param = auo_param;
            string errmsg;           
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
           
            Km_Log.WriteLog("地址 ==> " + postUrl, "");
            string TransDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            reqHandler = new RequestHandler_nxjh(null);
            //公共字段
            this.reqHandler.setParameter("TransId", "MPCX");
            this.reqHandler.setParameter("MerchantId", MerchantId);
            this.reqHandler.setParameter("MerInstId", MerInstId);
            this.reqHandler.setParameter("ChannelId", "03");
            this.reqHandler.setParameter("OutTransDate", DateTime.Now.ToString("yyyyMMddHHmmss"));//yyyyMMddHHmmss
            this.reqHandler.setParameter("OutTransRefNo", (MerchantId+ DateTime.Now.ToString("yyyyMMddHHmmss")));//请求流水号（商户号+日期）
            this.reqHandler.setParameter("TerminalId", TerminalId);//终端号
            this.reqHandler.setParameter("OrgOutTransRefNo", OrgOutTransRefNo);//原订单号
            //填充请求参数
            String xml = reqHandler.toXml(this.reqHandler.getAllParameters(),null);
            //加签
            String signData = reqHandler.createCertSign(certPath, certPwd, System.Text.Encoding.UTF8.GetBytes(xml));
            // HttpUtility.UrlEncode writes lowercase hex escapes, unlike the class's own UrlEncode
            // used by the sale request.
            string postdata = string.Format("Plain={0}&Signature={1}", System.Web.HttpUtility.UrlEncode(xml), System.Web.HttpUtility.UrlEncode(signData));
            Km_Log.WriteLog("第 "+ i + "查询交易 传入参数 ："+ postdata, "");
            try
            {
                string strHtml = DoPost(postUrl, postdata, "application/x-www-form-urlencoded; charset=UTF-8", "");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + strHtml, "");
                if (!reqHandler.validSign(strHtml))
                {
                    Km_Log.WriteLog("返回报文验签失败！", "");
                    _auo_param.msg = "返回报文验签失败！";
                    return -1;
                }
                Hashtable resParams = reqHandler.formartResult(strHtml);
                //返回报文中响应码   RespCode为000000表示响应成功
                //交易状态 TxnSta    成功以交易状态 TxnSta 为准：只有 TxnSta 为 01 支付成功时，表示成功，其余失败

                //交易状态	TxnSta  1.01 支付成功
                //2.03 已超时
                //3.99 处理中,    继续查询
                String OrderRespCode = resParams["RespCode"].ToString();//响应码
                // A reply without TxnSta makes ToString throw. The catch below returns 0, so
                // polling continues instead of failing.
                String OrderTxnSta = resParams["TxnSta"].ToString();//交易状态
                Km_Log.WriteLog("第 " + i + "查询交易  响应代码：" + OrderRespCode + " ,交易状态："+ OrderTxnSta, "");
                if (OrderRespCode == "000000")
                {
                    if (OrderTxnSta.Trim() == "01")
                    {
                        _auo_param.msg = "交易成功！";
                        string file = Km_Log.AppDir + ("\\" + " kmprintfile.txt");
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The merchant order number queried is printed as the requester's number.
                        // The two trailing empty arguments make WritePrintFile skip those receipt
                        // lines.
                        WritePrintFile(file, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", OrgOutTransRefNo ,"","");
                        // The receipt is attached only if the file exists after writing. A failed
                        // write leaves PrintFile as it was.
                        if (File.Exists(file))
                        {
                            _auo_param.PrintFile = file;
                        }
                        Km_Log.WriteLog("消费成功!", "");
                        return 1;
                    }
                    else if (OrderTxnSta.Trim() == "99")
                    {
                        //处理中，继续查询
                        _auo_param.msg = "订单正在支付中";
                        return 0;
                    }
                    else if (OrderTxnSta.Trim() == "03")
                    {
                        _auo_param.msg = "订单交易超时";
                        return -1;
                    }
                    else
                    {
                        _auo_param.msg = "交易失败，订单状态：" + OrderTxnSta;
                        return -1;
                    }
                }
                else
                {
                    _auo_param.msg = "交易失败，响应代码：" + OrderRespCode +";订单状态:"+ OrderTxnSta;
                    // A query that is not answered with 000000 returns 0 rather than -1, so the
                    // caller keeps polling until the time limit.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                string msg = "查询函数返回数据：" + "异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return 0;

            }

        }


        /// <summary>
        /// Refunds a sale by the order number or platform sequence number the cashier enters.
        /// Returns 1 on immediate success, a confirmed query or manual confirmation, and -1
        /// otherwise. There is no WebException branch, so transport errors fail without polling.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            int int_result;
            string Out_TransId = "";
            string Out_PltfmSeqNo = "";
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string errmsg;      
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            Km_Log.WriteLog("地址 ==> " + postUrl, "");
            string result, OutRefundNo, out_no, TransDate;
            TransDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Same layout as the sale number: MerInstId, 14-digit timestamp, last six characters
            // of the zero-padded FlowNo. Here it numbers the refund request itself.
            out_no = MerInstId + TransDate + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // The "A" dialog returns the identifier of the original payment, and an empty string
            // means cancel.
            Km_UnionPaywayInfo winfo = new Km_UnionPaywayInfo("A");
            winfo.ShowDialog();
            OutRefundNo = winfo.Returns;
            if (OutRefundNo == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            reqHandler = new RequestHandler_nxjh(null);
            //公共字段
            this.reqHandler.setParameter("TransId", "MPOR");
            this.reqHandler.setParameter("MerchantId", MerchantId);
            this.reqHandler.setParameter("MerInstId", MerInstId);
            this.reqHandler.setParameter("ChannelId", "03");
            this.reqHandler.setParameter("OutTransDate", TransDate);//yyyyMMddHHmmss
            this.reqHandler.setParameter("OutTransRefNo", out_no);//订单号 商户21位流水号（标识+日期+6位流水号）
            this.reqHandler.setParameter("TerminalId", TerminalId);//终端号
            this.reqHandler.setParameter("OutRefundNo",OutRefundNo);
            // Sale order numbers built by UnionPay_Sale start with MerInstId, so such input is
            // sent as the original merchant order number. Anything else is treated as a platform
            // sequence number. With MerInstId "ABC", input "ABC…000042" goes to OrgOutTransRefNo
            // and "987654" goes to OrgPltfmSeqNo. checksetting guarantees MerInstId is not empty,
            // otherwise every input would match.
            if (OutRefundNo.StartsWith(MerInstId, StringComparison.Ordinal))
            {
                this.reqHandler.setParameter("OrgOutTransRefNo", OutRefundNo);
                Out_TransId = OutRefundNo;
            }
            else
            {
                this.reqHandler.setParameter("OrgPltfmSeqNo", OutRefundNo);
                Out_PltfmSeqNo = OutRefundNo;
            }
            this.reqHandler.setParameter("TxnAmt", _auo_param.SaleMoney.ToString());//交易金额
            this.reqHandler.setParameter("OpUserId", MerchantId);//操作员号同商户编号
            String xml = reqHandler.toXml(this.reqHandler.getAllParameters(), null);
            //加签
            String signData = reqHandler.createCertSign(certPath, certPwd, System.Text.Encoding.UTF8.GetBytes(xml));
            if (string.IsNullOrEmpty(signData))
            {
                Km_Log.WriteLog("退货生成签名为空！", "");
                return -1;
            }
            Km_Log.WriteLog("加签返回 ==> " + signData, "");
            string postdata = string.Format("Plain={0}&Signature={1}", System.Web.HttpUtility.UrlEncode(xml), System.Web.HttpUtility.UrlEncode(signData));
            try
            {
                string strHtml = DoPost(postUrl, postdata, "application/x-www-form-urlencoded; charset=UTF-8", "");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + strHtml, "");
                if (!reqHandler.validSign(strHtml))
                {
                    Km_Log.WriteLog("返回报文验签失败！", "");
                    _auo_param.msg = "返回报文验签失败！";
                    return -1;
                }
                Hashtable resParams = reqHandler.formartResult(strHtml);
                String RespCode = resParams["RespCode"].ToString();
                String RespMessage = resParams["RespMessage"].ToString();
                Km_Log.WriteLog("返回码解析结果：" + RespCode + "," + RespMessage, "");
                string file = Km_Log.AppDir + ("\\" + " kmprintfile.txt");
                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                // On immediate success exactly one of Out_TransId and Out_PltfmSeqNo is non-empty.
                // WritePrintFile prints only that one.
                if (RespCode == "000000")
                {
                    _auo_param.msg = "退款成功！";
                    WritePrintFile(file, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/RETURN", Out_TransId, Out_PltfmSeqNo, "");
                    if (File.Exists(file))
                    {
                        _auo_param.PrintFile = file;
                    }
                    Km_Log.WriteLog("退款成功!","");
                    return 1;
                }
                else
                {

                    //退货请求未直接成功时，需要调用退货查询接口完成退货状态的查询
                    Km_Log.WriteLog("退款 订单号：" + OutRefundNo, "");
                    // Same one-minute polling as the sale: a refund still in process (0) is
                    // queried again.
                    for (int i = 1; i < 61; i++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        // Both identifiers are passed, one of them empty, matching the branch
                        // taken above.
                        int_result = SearchRefundState(_auo_param, Out_TransId, Out_PltfmSeqNo, i.ToString());

                        if (int_result == 1)
                        {
                            return 1;
                        }
                        else if (int_result == -1)
                        {
                            return -1;
                        }
                    }
                    result = "银联交易结果获取超时，请人工确认交易结果!\n" + "银联交易凭证号：";
                    string flownoUnion = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // After 60 polls without a final answer, the cashier confirms or rejects the
                    // refund manually.
                    return CheckOrder(flownoUnion, "退货/REFUND", result);
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回数据：" + "异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }


        /// <summary>
        /// Only one of OrgOutTransRefNo and OrgPltfmSeqNo has a value and the other is empty; both
        /// are still sent as elements. This returns 1 on response code 000000, 0 (still in process,
        /// keep polling) on any other response code, and -1 on missing settings, a signature failure
        /// or an exception.
        /// </summary>
        public int SearchRefundState(Km_UnionPayParm auo_param, string OrgOutTransRefNo, string OrgPltfmSeqNo, string i)
        {
            // Unlike SearchPayState, an exception here returns -1, which stops the refund polling
            // loop at once instead of retrying.
            _auo_param = auo_param;
            string errmsg;
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            
            Km_Log.WriteLog("地址 ==> " + postUrl, "");
            string TransDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            reqHandler = new RequestHandler_nxjh(null);
            //公共字段
            this.reqHandler.setParameter("TransId", "MPRX");
            this.reqHandler.setParameter("MerchantId", MerchantId);
            this.reqHandler.setParameter("MerInstId", MerInstId);
            this.reqHandler.setParameter("ChannelId", "03");
            this.reqHandler.setParameter("OutTransDate", DateTime.Now.ToString("yyyyMMddHHmmss"));//yyyyMMddHHmmss
            this.reqHandler.setParameter("OutTransRefNo", (MerchantId + DateTime.Now.ToString("yyyyMMddHHmmss")));//请求流水号（商户号+日期）
            this.reqHandler.setParameter("TerminalId", TerminalId);//终端号
            this.reqHandler.setParameter("OrgOutTransRefNo", OrgOutTransRefNo);//原订单号
            // Both elements are always present. The empty one is serialized as an empty element.
            this.reqHandler.setParameter("OrgPltfmSeqNo", OrgPltfmSeqNo);//原收单平台流水号
            //填充请求参数
            String xml = reqHandler.toXml(this.reqHandler.getAllParameters(), null);
            //加签
            String signData = reqHandler.createCertSign(certPath, certPwd, System.Text.Encoding.UTF8.GetBytes(xml));
            string postdata = string.Format("Plain={0}&Signature={1}", System.Web.HttpUtility.UrlEncode(xml), System.Web.HttpUtility.UrlEncode(signData));

            Km_Log.WriteLog("第 " + i + "查询退货 传入参数 ：" + postdata, "");
            try
            {
                string strHtml = DoPost(postUrl, postdata, "application/x-www-form-urlencoded; charset=UTF-8", "");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + strHtml, "");
                if (!reqHandler.validSign(strHtml))
                {
                    Km_Log.WriteLog("返回报文验签失败！", "");
                    _auo_param.msg = "返回报文验签失败！";
                    return -1;
                }
                Hashtable resParams = reqHandler.formartResult(strHtml);
                //返回报文中响应码   RespCode为000000表示退货成功
                String OrderRespCode = resParams["RespCode"].ToString();//响应码
                String OrderRespMessage = resParams["RespMessage"].ToString();//响应描述
                Km_Log.WriteLog("第 " + i + "查询退货  响应代码：" + OrderRespCode + ";描述：" + OrderRespMessage, "");
                if (OrderRespCode == "000000")
                {
                    string file = Km_Log.AppDir + ("\\" + " kmprintfile.txt");
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // This method writes the refund receipt and attaches it.
                    _auo_param.msg = "退款成功！";
                    // The receipt shows whichever of the two original identifiers is non-empty.
                    WritePrintFile(file, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/RETURN", OrgOutTransRefNo, OrgPltfmSeqNo, "");
                    if (File.Exists(file))
                    {
                        _auo_param.PrintFile = file;
                    }
                    Km_Log.WriteLog("退货成功!", "");
                    return 1;
                }
                else
                {
                    _auo_param.msg = "退货失败，响应代码：" + OrderRespCode + "描述：" + OrderRespMessage;
                    // A code other than 000000 returns 0, so UnionPay_Return queries again until
                    // its 60 tries run out.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                string msg = "查询函数返回数据：" + "异常:" + ex.Message.ToString();
                Km_Log.WriteLog(msg, "");
                _auo_param.msg = "提示:" + msg;
                return -1;

            }

        }

        /// <summary>
        /// Builds a fixed-width text receipt and replaces any existing file at path
        /// (FileMode.Create). The three identifier lines are added only when their argument is not
        /// an empty string; a null argument would still print its label. Encoding.Default writes
        /// the Chinese labels in the system's default code page, so the printer side must read that
        /// same encoding.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id, string OrderNo, string bankOrderNo)
        {
            StringBuilder str = new StringBuilder();
            str.Append("           POS签购单           " + "\r\n");
            str.Append("-------------------------------" + "\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id != "")
            {
                str.Append("请求方流水号：" + transaction_id + "\r\n");
            }
            if (OrderNo != "")
            {
                str.Append("收单平台流水号：" + OrderNo + "\r\n");
            }
            if (bankOrderNo != "")
            {
                str.Append("银行订单号：" + bankOrderNo + "\r\n");
            }

            str.Append("-------------------------------" + "\r\n");
            str.Append("            仅供参考             " + "\r\n");

            byte[] buffer = Encoding.Default.GetBytes(str.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(buffer, 0, buffer.Length);
            fs.Close();
        }


        /// <summary>
        /// Returns true when URL, merchant id, merchant instance id and terminal id are all
        /// non-empty; certPwd is reread every time with a fallback. If any of those four is
        /// missing, a dialog edits all five keys in the ini file, and then every value is reread.
        /// After the dialog, certPwd is also required. On failure errmsg takes the dialog's ReTurn
        /// text, and callers copy it into msg.
        /// </summary>
        private bool checksetting(out string errmsg)
        {
            errmsg = "";
            // Only empty fields are read from the ini, so edits to the file while the program runs
            // are not picked up until the dialog path forces a reread.
            if (postUrl == "" || postUrl == null)
            {
                postUrl = Ini.ReadString("UNIONPAY", "postUrl", "");
            }

            if (MerchantId == "" || MerchantId == null)
            {
                MerchantId = Ini.ReadString("UNIONPAY", "MerchantId", "");
            }

            if (MerInstId == "" || MerInstId == null)
            {
                MerInstId = Ini.ReadString("UNIONPAY", "MerInstId", "");
            }
            if (TerminalId == "" || TerminalId == null)
            {
                TerminalId = Ini.ReadString("UNIONPAY", "TerminalId", "");
            }
            certPwd = Ini.ReadString("UNIONPAY", "certPwd", "123456");
            if (string.IsNullOrEmpty(postUrl) || string.IsNullOrEmpty(MerchantId) || string.IsNullOrEmpty(MerInstId) || string.IsNullOrEmpty(TerminalId))
            {
                string[] title = { "请求地址", "商户编号", "商户标识", "终端编号","证书密码" };
                string[] key = { "postUrl", "MerchantId", "MerInstId", "TerminalId", "certPwd" };
                Km_UnionPayMsgInfo f = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, title, key, "");
                f.ShowDialog();
                // After the dialog the values are reread unconditionally, so settings changed in
                // the dialog replace the cached ones even if they were already set.
                postUrl = Ini.ReadString("UNIONPAY", "postUrl", "");
                MerchantId = Ini.ReadString("UNIONPAY", "MerchantId", "");
                MerInstId = Ini.ReadString("UNIONPAY", "MerInstId", "");
                TerminalId = Ini.ReadString("UNIONPAY", "TerminalId", "");
                certPwd= Ini.ReadString("UNIONPAY", "certPwd", "");
                if (string.IsNullOrEmpty(postUrl) || string.IsNullOrEmpty(MerchantId) || string.IsNullOrEmpty(MerInstId) || string.IsNullOrEmpty(TerminalId) || string.IsNullOrEmpty(certPwd))
                {
                    errmsg = f.ReTurn;
                    return false;
                }
            }
            return true;
        }

        private static string GetFiledata(string file)
        {
            return File.ReadAllText(file);
        }              
        /// <summary>
        /// Encodes one char at a time. A char is escaped only when HttpUtility.UrlEncode turns it
        /// into more than one character, and the escape is then uppercased. '&lt;' gives "%3c" and
        /// becomes "%3C", and '中' gives "%e4%b8%ad" and becomes "%E4%B8%AD". Letters and digits
        /// pass through unchanged.
        /// </summary>
        public static string UrlEncode(string str)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in str)
            {
                if (HttpUtility.UrlEncode(c.ToString()).Length > 1)
                {
                    builder.Append(HttpUtility.UrlEncode(c.ToString()).ToUpper());
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Km_HttpHelper.HttpByC returns the body and fills err_info on error; the acceptType
        /// argument is not passed on.
        /// </summary>
        private string DoPost(string url, string postData,string contentType,string acceptType)
        {
            string res, err_info;
            err_info = "";
            res = Km_HttpHelper.HttpByC("POST", url,contentType, 20000, postData,ref err_info);
            // On a transport error a WebException carrying the error text is thrown to the caller.
            if (err_info != "") throw new WebException(err_info);
            return res;
        }
                        
        /// <summary>
        /// Shows ErrMsg to the cashier and lets them confirm the transaction by hand. On
        /// confirmation it writes a receipt using the order number typed in the dialog, stores that
        /// number with a marker prefix in CardNo, and returns 1. On rejection it returns -1.
        /// </summary>
        private int CheckOrder(string flowno, string trade_type,  string ErrMsg)
        {
            FrmEndOrderByCasher frmEnd = new FrmEndOrderByCasher(ErrMsg);
            frmEnd.ShowDialog();
            if (frmEnd.Union_Result)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "");
                string file = Km_Log.AppDir + ("\\" + "kmprintfile.txt");
                WritePrintFile(file, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), _auo_param.SaleMoney.ToString(), trade_type, frmEnd.Union_OrderNo,"","");
                if (File.Exists(file))
                {
                    _auo_param.PrintFile = file;
                }
                _auo_param.CardNo = "人工确认" + frmEnd.Union_OrderNo;
                return 1;
            }
            else
            {
                Km_Log.WriteLog("交易失败:人工确认交易结果失败！", "");
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
    }

    /// <summary>
    /// Holds message fields in one Hashtable keyed by element name. The same table collects request
    /// parameters and, after formartResult, the reply fields, so replies overwrite request values
    /// with the same name.
    /// </summary>
    public class RequestHandler_nxjh
    {
        //请求参数的容器
        protected Hashtable parameters;
        public RequestHandler_nxjh(org.apache.http.protocol.HttpContext httpContext)
        {
            this.parameters = new Hashtable();
        }

        /// <summary>
        /// Ignores null or empty names. Removing an existing key first lets a name be set twice,
        /// which Hashtable.Add alone would reject with an exception.
        /// </summary>
        public void setParameter(String parameter, Object parameterValue)
        {
            if (parameter != null && parameter != "")
            {
                if (this.parameters.Contains(parameter))
                {
                    this.parameters.Remove(parameter);
                }
                this.parameters.Add(parameter, parameterValue);
            }
        }

        public Hashtable getAllParameters()
        {
            return this.parameters;
        }

        /// <summary>
        /// Wraps each entry as &lt;Name&gt;value&lt;/Name&gt; inside
        /// &lt;Finance&gt;&lt;Message&gt;. For example, TransId = "MPCX" becomes
        /// &lt;TransId&gt;MPCX&lt;/TransId&gt;. Values are written as their ToString text, so a
        /// null value throws. The MerchantOrderInfoDtl key ignores its own value and writes a
        /// &lt;map&gt; from data instead, and data must not be null when that key is present.
        /// </summary>
        public virtual String toXml(Hashtable _params,  MerchantOrderInfoDtlDto data = null)
        {
            StringBuilder xml = new StringBuilder("<Finance><Message>");
            foreach (DictionaryEntry pair in _params)
            {
                String key = pair.Key.ToString();
                if (key == "MerchantOrderInfoDtl")
                {
                    xml.Append("<").Append(key).Append(">")
                        .Append("<map>")
                        .Append("<GoodsId>").Append(data.GoodsId).Append("</GoodsId>")
                        .Append("<GoodsName>").Append(data.GoodsName).Append("</GoodsName>")
                        .Append("<GoodsNum>").Append(data.GoodsNum).Append("</GoodsNum>")
                        .Append("<GoodsPrice>").Append(data.GoodsPrice).Append("</GoodsPrice>")
                        .Append("</map>")
                        .Append("</").Append(key).Append(">");
                    continue;
                }
                xml.Append("<").Append(key).Append(">").Append(pair.Value.ToString()).Append("</").Append(key).Append(">");
            }
            return xml.Append("</Message></Finance>").ToString();
        }

        /// <summary>
        /// Loads the reply and copies every child of Finance/Message into the parameter table by
        /// name and inner text. The returned table is that same shared table, not a copy. A reply
        /// without Finance/Message makes xn null and the ChildNodes access throws.
        /// </summary>
        public virtual Hashtable formartResult(String content)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(content);
            XmlNode xn = xmlDoc.SelectSingleNode("Finance/Message");
            XmlNodeList xnf = xn.ChildNodes;
            foreach (XmlNode xnf1 in xnf)
            {
                this.setParameter(xnf1.Name, xnf1.InnerText);
            }
            return this.parameters;
        }

        //签名方法
        public virtual String createCertSign(String certPath, String certPwd,byte[]  data)
        {
            FileStream fs = null;
            string signData = string.Empty;
            try
            {
                fs = new FileStream(certPath, FileMode.Open,FileAccess.Read);
                Pkcs12Store pkcs = new Pkcs12Store(fs, certPwd.ToCharArray());
                string alias = null;
                foreach (string temp in pkcs.Aliases)
                {
                    if (pkcs.IsKeyEntry(temp))
                    {
                        alias = temp;
                    }
                }

                Org.BouncyCastle.Crypto.AsymmetricKeyParameter akp = pkcs.GetKey(alias).Key;
                Org.BouncyCastle.Crypto.ISigner sig = SignerUtilities.GetSigner("SHA1WithRSA");
                sig.Init(true, akp);
                sig.BlockUpdate(data, 0, data.Length);
                byte[] b = sig.GenerateSignature();
                signData = Convert.ToBase64String(b);
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("加签异常： " + e.Message.ToString(), "");
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return signData;
        }

        
        //验签方法
        public virtual bool validSign(string content)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(content);
                XmlNode xn = xmlDoc.SelectSingleNode("Finance");
                X509Certificate2 x2 = new X509Certificate2(AppDomain.CurrentDomain.BaseDirectory+"epay_key.cer");
                return RSAHelper_nxjh.VerifyData(x2.PublicKey.Key.ToXmlString(false), xn.ChildNodes[0].OuterXml, xn.ChildNodes[1].InnerText, "SHA1");
                
                }
            catch (Exception ex)
            {
                Km_Log.WriteLog("验签异常： " + ex.Message.ToString(), "");
                return false;
            }
            
        }

        

    }
    
    /// <summary>
    /// Creates a new algorithm instance for each call, loads the key from its XML form, runs the
    /// callback, and disposes the instance after func returns.
    /// </summary>
    public class AsymmetricAlgorithmHelper<T> where T : AsymmetricAlgorithm, new()
    {
        protected static TResult Execute<TResult>(string key, Func<T, TResult> func)
        {
            using (T algorithm = new T())
            {
                algorithm.FromXmlString(key);
                return func(algorithm);
            }
        }
    }

    /// <summary>
    /// Wraps RSACryptoServiceProvider calls that take keys as XML strings and move data as UTF-8
    /// text and Base64. With fOAEP false, Encrypt and Decrypt use PKCS#1 v1.5 padding.
    /// </summary>
    public class RSAHelper_nxjh : AsymmetricAlgorithmHelper<RSACryptoServiceProvider>
    {
        public static string Encrypt(string publickey, string content, bool fOAEP = false)
        {
            return Execute(publickey, delegate (RSACryptoServiceProvider algorithm)
            {
                return Convert.ToBase64String(algorithm.Encrypt(Encoding.UTF8.GetBytes(content), fOAEP));
            });
        }

        public static string Decrypt(string privatekey, string content, bool fOAEP = false)
        {
            return Execute(privatekey, delegate (RSACryptoServiceProvider algorithm)
            {
                return Encoding.UTF8.GetString(algorithm.Decrypt(Convert.FromBase64String(content), fOAEP));
            });
        }

        public static string SignData(string privatekey, string content, object halg = null)
        {
            return Execute(privatekey, delegate (RSACryptoServiceProvider algorithm)
            {
                return Convert.ToBase64String(algorithm.SignData(Encoding.UTF8.GetBytes(content), GetHalg(halg)));
            });
        }

        public static bool VerifyData(string publicKey, string content, string signature, object halg = null)
        {
            return Execute(publicKey, delegate (RSACryptoServiceProvider algorithm)
            {
                return algorithm.VerifyData(Encoding.UTF8.GetBytes(content), GetHalg(halg), Convert.FromBase64String(signature));
            });
        }

        /// <summary>
        /// A null hash name becomes "MD5". validSign passes "SHA1" explicitly, so its verification
        /// does not use this default.
        /// </summary>
        private static object GetHalg(object halg)
        {
            if (halg == null)
            {
                halg = "MD5";
            }
            return halg;
        }
    }  
    
}

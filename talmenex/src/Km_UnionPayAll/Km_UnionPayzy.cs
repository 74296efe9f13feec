/*
 * Runs sale and refund transactions against a payment gateway. Each public entry reads its
 * settings from an INI file, asks the cashier for a code through a dialog, and builds a two-part
 * XML message whose header carries an MD5 signature of the body. It encrypts the message with AES,
 * posts it over HTTPS with a client certificate, decrypts the reply and reads its status codes by
 * XPath. When the status is not final, it polls a matching query transaction every three seconds.
 * If polling runs out or an exception occurs, it falls back to a dialog where the cashier confirms
 * the result by hand. Results go back to the caller through the shared parameter object, with a
 * return value of 1 for success and -1 for failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayzy : Km_UnionPayClass
    {
        /// <summary>
        /// Shared result carrier for the current transaction. Each public entry and each query
        /// method overwrites it and reports back by setting msg, CardNo and PrintFile on it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// Both this reader and IniFileStr take Environment.CurrentDirectory at construction time.
        /// If the working directory changes later, they still point at the original kmjxc.ini.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// These three fields are reloaded from the UNIONPAY section on every sale, refund and
        /// query call, so edits made through the settings dialog take effect without creating a new
        /// instance.
        /// </summary>
        private string private_key;
        private string AesKey;
        private string postUrl;

        public Km_UnionPayzy()
        {
            // Parallel arrays: the label at each position describes the INI key at the same
            // position in str_ini. Both arrays are handed to the settings dialog so it can edit
            // exactly these five keys.
            str_name = new string[] { "请求地址", "请求方身份ID", "商户号", "加密key", "加签key" };
            str_ini = new string[] { "url", "CHL_ID", "merId", "AesKey", "private_key" };
        }

        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public  override int UnionPay_Sale(Km_UnionPayParm auo_param) {
            // Control path: authorization check, settings load, code entry, then the signed and
            // encrypted request. After that comes status handling: finish, fail, poll with
            // SearchPayState, or confirm by hand through CheckOrder.
            _auo_param = auo_param;
            // MobilePay must parse as an integer. A non-numeric value throws here, outside any try
            // block, so the exception reaches the caller; values below 5 reject the sale.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string auth_code = "";
            string CHL_ID = "";
            string merId = "";
            // Timestamp plus the last six characters of the zero-padded FlowNo. FlowNo "42" gives
            // "00000042", then "000042". FlowNo "1234567" gives a 13-character string whose last
            // six characters are "234567".
            string seqNo = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // Cash register number, operator number, a 14-digit timestamp and the same six-digit
            // flow suffix. This id is what the query transaction later looks the order up by.
            string txnOrderId = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // Kept in a variable because SearchPayState must send the same order time back
            // together with txnOrderId. A fresh DateTime.Now could differ by a second.
            string txnOrderTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            /////获取配置文件信息
            CHL_ID = Ini.ReadString("UNIONPAY", "CHL_ID", "");
            merId = Ini.ReadString("UNIONPAY", "merId", "");
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            private_key = Ini.ReadString("UNIONPAY", "private_key", "");
            AesKey = Ini.ReadString("UNIONPAY", "AesKey", "");

            // AesKey is not part of this emptiness test, so an empty AesKey passes through to
            // AesEncrypt.
            if (postUrl == "" || CHL_ID == "" || merId == "" || private_key == "")
            {
                // The dialog edits the INI keys listed in str_ini. A non-empty ReTurn means the
                // cashier gave up; otherwise the settings are read again so the values just saved
                // are used.
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")//返回值
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
                CHL_ID = Ini.ReadString("UNIONPAY", "CHL_ID", "");
                merId = Ini.ReadString("UNIONPAY", "merId", "");
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                private_key = Ini.ReadString("UNIONPAY", "private_key", "");
                AesKey = Ini.ReadString("UNIONPAY", "AesKey", "");
            }

            // The dialog in mode "W" returns the code the cashier entered or scanned. An empty
            // result is treated as a cancelled sale.
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W");
            fm.ShowDialog();
            auth_code = fm.Returns;
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
            string txnOrderChannel = "";
            txnOrderChannel = "KMZF";
            /////加密源
            Dictionary<string, object> Sys_Head = new Dictionary<string, object>();
            // TRAN_CODE selects the gateway operation. In this class, LMS001 is the sale, LMS002
            // the order query, LMS009 the refund and LMS010 the refund query.
            Sys_Head.Add("TRAN_CODE", "LMS02LMS001");
            Sys_Head.Add("SEQ_NO", seqNo);
            Sys_Head.Add("CHL_ID", CHL_ID);  //同一条通道为唯一索引
            Sys_Head.Add("TRAN_DATE", System.DateTime.Now.ToString("yyyyMMdd"));
            Sys_Head.Add("TRAN_TIMESTAMP", System.DateTime.Now.ToString("HHmmssfff"));

            Dictionary<string, object> Body = new Dictionary<string, object>();
            Body.Add("merId", merId);
            Body.Add("txnOrderId", txnOrderId);
            Body.Add("txnOrderTime", txnOrderTime);
            Body.Add("txnAuthCode", auth_code);
            Body.Add("txnOrderChannel", txnOrderChannel);
            Body.Add("txnAmt", auo_param.SaleMoney.ToString());
            ////签名字段，将Body数据域中所有非空字段与加签key拼接后，进行 MD5加密后得到。
            ////先拼接签名源
            string TRAN_DATA = CreateSign(Body, private_key);
            Km_Log.WriteLog("消费 得到签名数据 ==> " + TRAN_DATA, "", null);
            //////签名数据放在SYS_HEAD中
            Sys_Head.Add("SIGNATURE", TRAN_DATA);

            string Sys_Head_xml = toXml("Sys_Head", Sys_Head);
            string Body_xml = toXml("Body", Body);
            // The envelope is a Message root holding Sys_Head then Body, each built by toXml in
            // the dictionary's enumeration order.
            string xmlData = "<?xml version=\"1.0\" encoding=\"GBK\"?><Message>" + Sys_Head_xml + Body_xml + "</Message>";
            Km_Log.WriteLog("消费 传入xml：" + xmlData, "", null);
            //对xmlData 进行加密交互，加密采用 AES 加密方式。
            string enbase64 = AesEncrypt(xmlData, AesKey);
            Km_Log.WriteLog("消费 传入密文：" + enbase64, "", null);
            // From here on the request may already have reached the gateway. Any network,
            // decryption or XML error therefore leads to the manual confirmation in the catch
            // block instead of a plain failure.
            try
            {
                Km_Log.WriteLog("消费 请求地址：" + postUrl, "", null);
                string responseStr = DoPost(postUrl, enbase64, "application/xml", "application/xml");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + responseStr, "", null);
                responseStr = AesDecrypt(responseStr, AesKey);
                Km_Log.WriteLog("消费 返回串解密=====>：" + responseStr, "", null);
                if (responseStr.Length <= 0)
                {
                    _auo_param.msg = "消费失败，消费响应参数为空！";
                    return -1;
                }
                // Replies use a Reply_Msg root. RET_CODE reports whether the gateway accepted the
                // request, while payState in the Body reports the state of the payment itself.
                string RET_CODE = XMLDeserialize(responseStr,"/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_CODE");
                string RET_MSG = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_MSG");
             
                Km_Log.WriteLog("消费 交易返回码：" + RET_CODE + ";交易返回信息:" + RET_MSG, "", null);
                if (RET_CODE.Trim() == "0000")
                {
                    string payState = XMLDeserialize(responseStr, "/Reply_Msg/Body/payState");

                    // payState 0000 or 0001 is treated as paid; the order id becomes CardNo so it
                    // can be traced later.
                    if (payState.Trim() == "0000" || payState.Trim() == "0001")
                    {
                        _auo_param.msg = " 消费成功！";
                        _auo_param.CardNo = txnOrderId;
                        string printFile = System.Environment.CurrentDirectory + "\\" + "kmprintfile.txt";
                        string strdat = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        // PrintFile is set only when kmprintfile.txt already exists in the working
                        // directory; this method does not write that file.
                        if (File.Exists(printFile) == true)
                        {
                            _auo_param.PrintFile = printFile;
                        }

                        return 1;
                    }
                    else if (payState.Trim() == "0006" || payState.Trim() == "9999")
                    {
                        Km_Log.WriteLog("消费失败！交易状态：" + payState + "( 9999明确失败，0006-交易已关闭（明确失败)", "", null);
                        _auo_param.msg = "消费失败！交易状态：" + payState + "( 9999明确失败，0006-交易已关闭（明确失败)";
                        return -1;
                    }
                    else
                    {
                        // Any other payState means the payment is still pending. The loop runs up
                        // to 100 queries with a 3-second sleep before each, about 300 seconds in
                        // total. A result of 1 or -1 ends it at once; 0 keeps it going.
                        for (int i = 1; i < 101; i++)
                        {
                            System.Threading.Thread.Sleep(3000);
                            int ret = SearchPayState(i.ToString(), _auo_param, txnOrderId, txnOrderTime);
                            if (ret == 1)
                            {
                                return 1;
                            }
                            else if (ret == -1)
                            {
                                return -1;
                            }

                        }
                        //需要查询交易 比对交易结果 
                        string msg = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + txnOrderId;
                        string flow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // Reached only after 100 queries all returned 0. The cashier then decides
                        // the outcome, with the order id shown in the message.
                        return CheckOrder(flow, txnOrderId, "消费/SALE", msg);

                    }
                }
                else
                {
                    Km_Log.WriteLog("消费失败！响应码：" + RET_CODE + "描述：" + RET_MSG, "", null);
                    _auo_param.msg = "消费失败！响应码：" + RET_CODE + "描述：" + RET_MSG;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The message set here is replaced by CheckOrder, which always writes its own msg.
                string errorMsg = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errorMsg, "", null);
                _auo_param.msg = "提示:" + errorMsg;
                string msg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + txnOrderId;
                string flow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flow, txnOrderId, "消费/SALE", msg);
                //需要查询交易   比对交易结果
            }
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param) {
            // Follows the same sequence as UnionPay_Sale, but with the refund transaction code, a
            // payment-way choice and SearchRetState for polling.
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string auth_code = "";
            string CHL_ID = "";
            string merId = "";
            string seqNo = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string txnOrderId = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            /////获取配置文件信息
            CHL_ID = Ini.ReadString("UNIONPAY", "CHL_ID", "");
            merId = Ini.ReadString("UNIONPAY", "merId", "");
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            private_key = Ini.ReadString("UNIONPAY", "private_key", "");
            AesKey = Ini.ReadString("UNIONPAY", "AesKey", "");

            if (postUrl == "" || CHL_ID == "" || merId == "" || private_key == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")//返回值
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
                CHL_ID = Ini.ReadString("UNIONPAY", "CHL_ID", "");
                merId = Ini.ReadString("UNIONPAY", "merId", "");
                postUrl = Ini.ReadString("UNIONPAY", "url", "");
                private_key = Ini.ReadString("UNIONPAY", "private_key", "");
                AesKey = Ini.ReadString("UNIONPAY", "AesKey", "");
            }

            Km_UnionPayway fm0 = new Km_UnionPayway(_auo_param);
            fm0.ShowDialog();
            // The chosen label maps to a channel value that is passed to SearchRetState only; the
            // refund Body itself always sends KMZF.
            string payWay = fm0.Returns;
            string txnOrderChannel = "";

            if (payWay == "支付宝(F2)")
            {
                txnOrderChannel = "ALL";

            }
            else if (payWay == "微信(F1)")
            {
                txnOrderChannel = "WX";
            }
            else
            {
                txnOrderChannel = "CUPS";
            }

            // Mode "W1" asks for the refund reference. That value is sent as refundNo and is also
            // the key SearchRetState queries by.
            Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W1");
            fm.ShowDialog();
            auth_code = fm.Returns;
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作！";
                return -1;
            }
            /////加密源
            Dictionary<string, object> Sys_Head = new Dictionary<string, object>();
            // A fresh txnOrderId is generated for the refund request itself.
            Sys_Head.Add("TRAN_CODE", "LMS02LMS009");
            Sys_Head.Add("SEQ_NO", seqNo);
            Sys_Head.Add("CHL_ID", CHL_ID);
            Sys_Head.Add("TRAN_DATE", System.DateTime.Now.ToString("yyyyMMdd"));
            Sys_Head.Add("TRAN_TIMESTAMP", System.DateTime.Now.ToString("HHmmssfff"));

            Dictionary<string, object> Body = new Dictionary<string, object>();
            Body.Add("merId", merId);
            Body.Add("txnOrderId", txnOrderId);
            Body.Add("refundNo", auth_code);
            Body.Add("txnOrderChannel", "KMZF");
            Body.Add("refundAmount", auo_param.SaleMoney.ToString());
            ////签名字段，将Body数据域中所有非空字段与加签key拼接后，进行 MD5加密后得到。
            ////先拼接签名源
            string TRAN_DATA = CreateSign(Body, private_key);
            Km_Log.WriteLog("退货 得到签名数据 ==> " + TRAN_DATA, "", null);
            //////签名数据放在SYS_HEAD中
            Sys_Head.Add("SIGNATURE", TRAN_DATA);

            string Sys_Head_xml = toXml("Sys_Head", Sys_Head);
            string Body_xml = toXml("Body", Body);
            string xmlData = "<?xml version=\"1.0\" encoding=\"GBK\"?><Message>" + Sys_Head_xml + Body_xml + "</Message>";
            Km_Log.WriteLog("退货 传入xml：" + xmlData, "", null);
            string enbase64 = AesEncrypt(xmlData, AesKey);
            Km_Log.WriteLog("退货 传入密文：" + enbase64, "", null);
            try
            {
                Km_Log.WriteLog("退货 请求地址：" + postUrl, "", null);
                string responseStr = DoPost(postUrl, enbase64, "application/xml", "application/xml");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + responseStr, "", null);
                responseStr = AesDecrypt(responseStr, AesKey);
                Km_Log.WriteLog("退货 返回串解密=====>：" + responseStr, "", null);
                if (responseStr.Length <= 0)
                {
                    _auo_param.msg = "退货失败，退货响应参数为空！";
                    return -1;
                }
                string RET_CODE = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_CODE");
                string RET_MSG = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_MSG");
                Km_Log.WriteLog("退货 交易返回码：" + RET_CODE + ";交易返回信息:" + RET_MSG, "", null);
                if (RET_CODE.Trim() == "0000")
                {
                    // The refund reply is checked through the same payState node and state codes
                    // as a sale.
                    string refundStatus = XMLDeserialize(responseStr, "/Reply_Msg/Body/payState");

                    if (refundStatus.Trim() == "0000" || refundStatus.Trim() == "0001")
                    {
                        _auo_param.msg = " 退货成功！";
                        _auo_param.CardNo = txnOrderId;
                        string printFile = System.Environment.CurrentDirectory + "\\" + "kmprintfile.txt";
                        string strdat = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        if (File.Exists(printFile) == true)
                        {
                            _auo_param.PrintFile = printFile;
                        }

                        return 1;
                    }
                    else if (refundStatus.Trim() == "0006" || refundStatus.Trim() == "9999")
                    {
                        Km_Log.WriteLog("退货失败！交易状态：" + refundStatus + "( 9999明确失败，0006-交易已关闭（明确失败)", "", null);
                        _auo_param.msg = "退货失败！交易状态：" + refundStatus + "( 9999明确失败，0006-交易已关闭（明确失败)";
                        return -1;
                    }
                    else
                    {
                        // Same loop limits as the sale: up to 100 queries, 3 seconds apart. The
                        // refund is looked up by the refundNo entered in the dialog.
                        for (int i = 1; i < 101; i++)
                        {
                            System.Threading.Thread.Sleep(3000);
                            int ret = SearchRetState(i.ToString(), _auo_param, auth_code, txnOrderChannel);
                            if (ret == 1)
                            {
                                return 1;
                            }
                            else if (ret == -1)
                            {
                                return -1;
                            }

                        }
                        //需要查询交易 比对交易结果 
                        string msg = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + txnOrderId;
                        string flow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        return CheckOrder(flow, txnOrderId, "退货/REFUND", msg);

                    }
                }
                else
                {
                    Km_Log.WriteLog("退货失败！响应码：" + RET_CODE + "描述：" + RET_MSG, "", null);
                    _auo_param.msg = "退货失败！响应码：" + RET_CODE + "描述：" + RET_MSG;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "退货 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errorMsg, "", null);
                _auo_param.msg = "提示:" + errorMsg;
                string msg = "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + txnOrderId;
                string flow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                return CheckOrder(flow, txnOrderId, "退货/REFUND", msg);
                //需要查询交易   比对交易结果
            }
        }
        /// <summary>
        /// 查询交易
        /// </summary>
        /// <param name="i"></param>
        /// <param name="auo_param"></param>
        /// <param name="origTxnOrderId">交易编号</param>
        /// <param name="origTxnOrderTime">交易时间</param>
        /// <returns></returns>
        private int SearchPayState(string i, Km_UnionPayParm auo_param, string origTxnOrderId, string origTxnOrderTime)
        {
            // Returns 1 when the order is paid, -1 when it failed or the query itself failed, and
            // 0 when the state is still open, which tells the caller to keep polling.
            _auo_param = auo_param;
            string seqNo = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            string CHL_ID = Ini.ReadString("UNIONPAY", "CHL_ID", "");
            string merId = Ini.ReadString("UNIONPAY", "merId", "");
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            private_key = Ini.ReadString("UNIONPAY", "private_key", "");
            AesKey = Ini.ReadString("UNIONPAY", "AesKey", "");

            /////加密源
            Dictionary<string, object> Sys_Head = new Dictionary<string, object>();
            Sys_Head.Add("TRAN_CODE", "LMS02LMS002");
            Sys_Head.Add("SEQ_NO", seqNo);
            Sys_Head.Add("CHL_ID", CHL_ID);
            Sys_Head.Add("TRAN_DATE", System.DateTime.Now.ToString("yyyyMMdd"));
            Sys_Head.Add("TRAN_TIMESTAMP", System.DateTime.Now.ToString("HHmmssfff"));

            Dictionary<string, object> Body = new Dictionary<string, object>();
            // Only these two fields identify the order, so they must match exactly what the sale
            // request sent.
            Body.Add("origTxnOrderId", origTxnOrderId);
            Body.Add("origTxnOrderTime", origTxnOrderTime);
            ////签名字段，将Body数据域中所有非空字段与加签key拼接后，进行 MD5加密后得到。
            ////先拼接签名源
            string TRAN_DATA = CreateSign(Body, private_key);
            Km_Log.WriteLog("第" + i + "次查询 得到签名数据 ==> " + TRAN_DATA, "", null);
            //////签名数据放在SYS_HEAD中
            Sys_Head.Add("SIGNATURE", TRAN_DATA);

            string Sys_Head_xml = toXml("Sys_Head", Sys_Head);
            string Body_xml = toXml("Body", Body);
            string xmlData = "<?xml version=\"1.0\" encoding=\"GBK\"?><Message>" + Sys_Head_xml + Body_xml + "</Message>";
            Km_Log.WriteLog("第" + i + "次查询传入xml：" + xmlData, "", null);
            string enbase64 = AesEncrypt(xmlData, AesKey);
            Km_Log.WriteLog("第" + i + "次查询 传入密文：" + enbase64, "", null);
            try
            {
                Km_Log.WriteLog("第" + i + "次查询 请求地址：" + postUrl, "",null);
                string responseStr = DoPost(postUrl, enbase64, "application/xml", "application/xml");
                Km_Log.WriteLog("第" + i + "次查询 银行返回=====>：" + responseStr, "", null);
                responseStr = AesDecrypt(responseStr, AesKey);
                Km_Log.WriteLog("第" + i + "次查询 返回串解密=====>：" + responseStr, "", null);
                if (responseStr.Length <= 0)
                {
                    return -1;
                }
                string RET_CODE = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_CODE");
                string RET_MSG = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_MSG");
                Km_Log.WriteLog("第" + i + "次查询 交易返回码：" + RET_CODE + ";交易返回信息:" + RET_MSG, "", null);
                if (RET_CODE.Trim() == "0000")
                {
                    // In a query reply, the order state is carried in origRespCode rather than
                    // payState.
                    string Banks_order = XMLDeserialize(responseStr, "/Reply_Msg/Body/origRespCode");
                    string Payorder = XMLDeserialize(responseStr, "/Reply_Msg/Body/origRespMsg");
                    Km_Log.WriteLog("第" + i + "次查询 返回状态码：" + Banks_order + ";交易返回信息:" + Payorder, "", null);
                    if (Banks_order == "0000")
                    {
                        _auo_param.msg = " 消费成功！";
                        _auo_param.CardNo = origTxnOrderId;
                        string printFile = System.Environment.CurrentDirectory + "\\" + "kmprintfile.txt";
                        string strdat = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                      
                        if (File.Exists(printFile) == true)
                        {
                            _auo_param.PrintFile = printFile;
                        }

                        return 1;
                    }
                    else if (Banks_order == "9999" || Banks_order == "0006" || Banks_order == "0001")
                    {
                        Km_Log.WriteLog("消费失败！交易状态：" + Banks_order + "( 9999 支付失败 0006 交易关闭 0001 已退款)", "", null);
                        _auo_param.msg = "消费失败！交易状态：" + Banks_order + "(9999 支付失败 0006 交易关闭 0001 已退款)";
                        return -1;
                    }
                    else//进入 查询循环中
                    {
                        return 0;
                    }
                }
                else
                {
                    Km_Log.WriteLog("消费失败！响应码：" + RET_CODE + "描述：" + RET_MSG, "", null);
                    _auo_param.msg = "消费失败！响应码：" + RET_CODE + "描述：" + RET_MSG;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Returning -1 makes the caller's loop stop immediately. An exception in any
                // single query therefore ends the sale as failed without the manual confirmation
                // step.
                string errorMsg = "第" + i + "次查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errorMsg, "", null);
                _auo_param.msg = errorMsg;
                return -1;
            }

        }
        /// <summary>
        /// Same tri-state contract as SearchPayState (1 done, -1 failed, 0 pending), but for a
        /// refund looked up by refundNo and merId.
        /// </summary>
        private int SearchRetState(string i, Km_UnionPayParm auo_param, string refundNo, string txnOrderChannel)
        {
            _auo_param = auo_param;
            string seqNo = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            string CHL_ID = Ini.ReadString("UNIONPAY", "CHL_ID", "");
            string merId = Ini.ReadString("UNIONPAY", "merId", "");
            postUrl = Ini.ReadString("UNIONPAY", "url", "");
            private_key = Ini.ReadString("UNIONPAY", "private_key", "");
            AesKey = Ini.ReadString("UNIONPAY", "AesKey", "");

            /////加密源
            Dictionary<string, object> Sys_Head = new Dictionary<string, object>();
            Sys_Head.Add("TRAN_CODE", "LMS02LMS010");
            Sys_Head.Add("SEQ_NO", seqNo);
            Sys_Head.Add("CHL_ID", CHL_ID);
            Sys_Head.Add("TRAN_DATE", System.DateTime.Now.ToString("yyyyMMdd"));
            Sys_Head.Add("TRAN_TIMESTAMP", System.DateTime.Now.ToString("HHmmssfff"));

            Dictionary<string, object> Body = new Dictionary<string, object>();
            Body.Add("refundNo", refundNo);
            Body.Add("merId", merId);
            Body.Add("txnOrderChannel", "KMZF");
            ////签名字段，将Body数据域中所有非空字段与加签key拼接后，进行 MD5加密后得到。
            ////先拼接签名源
            string TRAN_DATA = CreateSign(Body, private_key);
            Km_Log.WriteLog("第" + i + "次退货查询 得到签名数据 ==> " + TRAN_DATA, "", null);
            //////签名数据放在SYS_HEAD中
            Sys_Head.Add("SIGNATURE", TRAN_DATA);

            string Sys_Head_xml = toXml("Sys_Head", Sys_Head);
            string Body_xml = toXml("Body", Body);
            string xmlData = "<?xml version=\"1.0\" encoding=\"GBK\"?><Message>" + Sys_Head_xml + Body_xml + "</Message>";
            Km_Log.WriteLog("第" + i + "次退货查询传入xml：" + xmlData, "", null);
            string enbase64 = AesEncrypt(xmlData, AesKey);
            Km_Log.WriteLog("第" + i + "次退货查询传入密文：" + enbase64, "", null);
            try
            {
                Km_Log.WriteLog("第" + i + "次退货查询 请求地址：" + postUrl, "", null);
                string responseStr = DoPost(postUrl, enbase64, "application/xml", "application/xml");
                Km_Log.WriteLog("第" + i + "次退货查询 银行返回=====>：" + responseStr, "", null);
                responseStr = AesDecrypt(responseStr, AesKey);
                Km_Log.WriteLog("第" + i + "次退货查询 返回串解密=====>：" + responseStr, "", null);
                if (responseStr.Length <= 0)
                {
                    return -1;
                }
                string RET_CODE = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_CODE");
                string RET_MSG = XMLDeserialize(responseStr, "/Reply_Msg/Sys_Head/RET_ARRAY/Row/RET_MSG");
                Km_Log.WriteLog("第" + i + "次退货查询 交易返回码：" + RET_CODE + ";交易返回信息:" + RET_MSG, "", null);
                if (RET_CODE.Trim() == "0000")
                {
                    // The refund query reports its state in the refundState node.
                    string refundState = XMLDeserialize(responseStr, "/Reply_Msg/Body/refundState");
                    if (refundState == "0000")
                    {
                        _auo_param.msg = " 退货成功！";
                        _auo_param.CardNo = refundNo;
                        string printFile = System.Environment.CurrentDirectory + "\\" + "kmprintfile.txt";
                        string strdat = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

                        if (File.Exists(printFile) == true)
                        {
                            _auo_param.PrintFile = printFile;
                        }

                        return 1;
                    }
                    else if (refundState == "9999" || refundState == "0006" || refundState == "0001")
                    {
                        Km_Log.WriteLog("退货失败！交易状态：" + refundState + "( 9999 支付失败 0006 交易关闭 0001 已退款)", "", null);
                        _auo_param.msg = "退货失败！交易状态：" + refundState + "(9999 支付失败 0006 交易关闭 0001 已退款)";
                        return -1;
                    }
                    else//进入 查询循环中
                    {
                        return 0;
                    }
                }
                else
                {
                    Km_Log.WriteLog("退货失败！响应码：" + RET_CODE + "描述：" + RET_MSG, "", null);
                    _auo_param.msg = "退货失败！响应码：" + RET_CODE + "描述：" + RET_MSG;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "第" + i + "次退货查询 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(errorMsg, "", null);
                _auo_param.msg = errorMsg;
                return -1;
            }

        }

        /// <summary>
        /// Builds a flat element per dictionary entry in enumeration order. Values are written as
        /// their ToString text without escaping, and whitespace-only values become empty elements.
        /// </summary>
        public static string toXml(string root, Dictionary<string, object> _params)
        {
            StringBuilder sb = new StringBuilder("<" + root + ">");

            foreach (KeyValuePair<string, object> pair in _params)
            {
                string nodeName = pair.Key.ToString();
                string value = pair.Value.ToString().Trim() == "" ? "" : pair.Value.ToString();
                sb.Append("<").Append(nodeName).Append(">").Append(value).Append("</").Append(nodeName).Append(">");
            }
            return sb.Append("</" + root + ">").ToString();
        }
        /// <summary>
        /// 返回string xml   xml节点名称，返回节点值 
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="xpathChiefComplaint"></param>
        /// <returns></returns>
        public string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            // Returns the inner text of the node at the given XPath, or "" when the pre-check
            // below does not find its text.
            string strValue = "";
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the reply are not
            // fetched.
            doc.XmlResolver = null;
            // Malformed XML throws here; every caller runs this inside its try block.
            doc.LoadXml(xml);
            //从回执XML中获取Code值  
            string xpath2 = UnionPay_Xsubs(xpathChiefComplaint, '/', 3);
            // Uses a fragment of the path from UnionPay_Xsubs as a raw-text check. The node is
            // read only when that fragment appears past position 0 of the XML. If the text appears
            // but the node does not exist, InnerText on null throws.
            if (xml.IndexOf(xpath2) > 0)
            {
                strValue = doc.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            return strValue;
        }
        /// <summary>
        /// Produces an uppercase 32-character MD5 hex string over
        /// "k1=v1&amp;k2=v2&amp;...&amp;key=&lt;prikey&gt;", with keys in sorted order.
        /// </summary>
        private string CreateSign(System.Collections.IDictionary parameters, string prikey)
        {
            StringBuilder sb = new StringBuilder();
            string sign = string.Empty;
            var akeys = new ArrayList(parameters.Keys);
            // Sorting uses the default comparer, so the sale body is signed in the order merId,
            // txnAmt, txnAuthCode, txnOrderChannel, txnOrderId, txnOrderTime, whatever order the
            // entries were added in.
            akeys.Sort();
            foreach (string k1 in akeys)
            {
                // Every value must be a string or null; any other type throws
                // InvalidCastException.
                string v = (string)parameters[k1];
                // Null or empty values and a key named exactly "sign" are left out of the
                // signature input.
                if (v != null && "".CompareTo(v) != 0 && "sign".CompareTo(k1) != 0)
                {
                    sb.Append(k1 + "=" + v + "&");
                }
            }
            sb.Append("key=" + prikey);
            // Logs the signature input with the key part cut off and replaced by a fixed mask.
            Km_Log.WriteLog("加密前字符串：" + sb.ToString(0, sb.Length - ("key=" + prikey).Length) + "key=***", "", null);
            MD5 md5 = MD5.Create();// 实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] encryptdata = md5.ComputeHash(Encoding.Default.GetBytes(sb.ToString()));
            foreach (byte b in encryptdata)
            {
                sign += b.ToString("x2");
            }
            return sign.ToUpper();
        }

        /// <summary>
        /// 接口请求方法
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="postData">请求内容</param>
        /// <returns></returns>
        public string DoPost(string url, string postData, string contentType, string acceptType)
        {
            // Sends postData as the request body and returns the response body as text. Exceptions
            // are rethrown to the caller, which handles them in its own catch block.
            try
            {
                // This callback is registered on the process-wide ServicePointManager. It accepts
                // a server certificate only when there are no policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) =>
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };
                // This setting is also process-wide and affects every other HttpWebRequest in the
                // program.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                      | System.Net.SecurityProtocolType.Tls11
                              | System.Net.SecurityProtocolType.Tls12;

                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.ContentType = contentType;
                webRequest.Accept = acceptType;
                webRequest.Method = "POST";
                webRequest.KeepAlive = false;

                //包含私钥的证书文件↓
                X509Certificate2 clientCertificate = new X509Certificate2("C:\\hwxt-key.p12", "CERT_PASSWORD_PLACEHOLDER");
                webRequest.ClientCertificates.Add(clientCertificate);

                ServicePointManager.ServerCertificateValidationCallback += delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };

                // Each request goes through this fixed HTTP proxy instead of the system default.
                System.Net.WebProxy proxy = new System.Net.WebProxy();
                proxy.Address = new Uri("http://203.0.113.10:808");
                webRequest.Proxy = proxy;

                webRequest.Method = "POST";                                 //进行提交方式的设置 默认是GET方式 
                // This assignment replaces the contentType argument, so the request is always sent
                // as form-urlencoded.
                webRequest.ContentType = "application/x-www-form-urlencoded"; //进行内容提交方式的设置
                webRequest.ContentLength = postData.Length;
                //设置提交的相对应的内容长度

                byte[] bs = Encoding.UTF8.GetBytes(postData);       //将字符串转换为字节数组
                // Replaces the character count set just above with the UTF-8 byte count that is
                // actually written. Base64 text is ASCII, so both counts match here.
                webRequest.ContentLength = bs.Length;

                using (Stream reqStream = webRequest.GetRequestStream())
                {//向网络输出流中输入二进制的表单数据 
                    reqStream.Write(bs, 0, bs.Length);
                    reqStream.Close();
                }
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

                // The reply body is read as UTF-8 and, in the callers, passed straight to
                // AesDecrypt as Base64 text.
                StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);
                //以（UTF8）的编码方式读取文件流中的信息
                string result = reader.ReadToEnd(); //把读取的文件流转换为字符窜 

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Shows the error text and lets the cashier decide the outcome. Only ErrMsg is used from
        /// the parameters; the result is written into _auo_param.
        /// </summary>
        private int CheckOrder(string flowno, string order_no, string trade_type, string ErrMsg)
        {

            FrmEndOrderByCasher frme = new FrmEndOrderByCasher(ErrMsg);
            frme.ShowDialog();//失败信息,并弹窗人工确认是否成功
            if (frme.Union_Result == true)
            {
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！", "", null);

                // This looks for the print file in Km_Log.AppDir, whereas the automatic success
                // paths look in the current working directory.
                string printFile = Km_Log.AppDir + "\\" + "kmprintfile.txt";
                if (System.IO.File.Exists(printFile) == true)
                {
                    _auo_param.PrintFile = printFile;
                }

                // The order number typed by the cashier is stored with a prefix, so manually
                // confirmed transactions can be told apart from ones confirmed by the gateway.
                _auo_param.CardNo = "人工确认" + frme.Union_OrderNo;
                return 1;
            }
            else
            {
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }

        #region AES加密部分
        /// <summary>
        /// AES in ECB mode with PKCS7 padding and Base64 output. Empty or null input returns null.
        /// </summary>
        public static string AesEncrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str)) return null;

            byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);

            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            ICryptoTransform cTransform = rm.CreateEncryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        public static string AesDecrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str)) return null;
            // Throws FormatException when the reply is not valid Base64, and the decryptor throws
            // when the padding does not check out, for example when the wrong key is used.
            Byte[] toEncryptArray = Convert.FromBase64String(str);

            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = rm.CreateDecryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }
        #endregion

    }
    /// <summary>
    /// Property bag of string fields for a sale result; no logic of its own.
    /// </summary>
    public class Hp_SaleInfo
    {
        public string code
        {
            get;
            set;
        }

        public string trade_state
        {
            get;
            set;
        }

        public string trade_id
        {
            get;
            set;
        }

        public string err_msg
        {
            get;
            set;
        }

        public string pay_time
        {
            get;
            set;
        }

        public string pay_type
        {
            get;
            set;
        }

        public string activity_url
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Property bag of string fields for a refund result; no logic of its own.
    /// </summary>
    public class Hp_ReturnInfo
    {
        public string code
        {
            get;
            set;
        }

        public string haipay_refund_id
        {
            get;
            set;
        }

        public string err_msg
        {
            get;
            set;
        }

        public string refund_time
        {
            get;
            set;
        }

        public string pay_type
        {
            get;
            set;
        }


    }
}

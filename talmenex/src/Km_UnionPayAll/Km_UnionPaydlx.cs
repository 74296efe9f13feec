/*
 * Runs card and QR-code payments for this POS through an HTTP JSON gateway. It covers sale, query,
 * cancel, refund, sign-in, settlement and balance calls. Each public entry point first calls
 * check_ini, which loads the gateway address, merchant key, pid and cashier number from kmjxc.ini
 * into instance fields. It then builds a trace number and a parameter dictionary, and GetSign adds
 * an MD5 signature before SendDataByPost posts the JSON. When a reply carries need_query "Y",
 * Query polls Pay_Query, which copies the result fields into instance fields that the caller reads
 * afterwards. Because these fields and _auo_param are shared, an instance should run one
 * transaction at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the base class's transaction entry points; each returns 1 for success and -1 for
    /// failure or cancel, with the operator text left in the parameter object's msg.
    /// </summary>
    public class Km_UnionPaydlx : Km_UnionPayClass
    {
        /// <summary>
        /// The parameter object of the current call; each entry point sets it and so does
        /// check_ini, so Sale can read it after check_ini has run.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;

        /// <summary>
        /// IniFileStr and Ini both point at kmjxc.ini in the process's current directory, so a
        /// change of working directory changes which settings file is used.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        public string trade_type = "";                //交易类型:Sale--消费,Return--撤消和退货，Query--查询
        public string trace_no = "";                   // 系统分配唯一的8~20位流水号(统一使用后6位数)
        public string pc_trace_no = "";                      //商户提供唯一的流水号,建议使用18～20位规则如下：8位门店号+2位操作员号+8位日期+流水号(如果大于6位前面截取，不足6位前面补0)                
        public string pid = "";                    // 商户id
        public string cash_cn = "";                     // 收银机编号	        
        public string total_fee = "";                      // 金额，以分为单位，测试的时候注意使用1分验证。
        public string Burl = "";                     // 默认值 
        public string url = "";                     // 默认值 
        public string key = "";                    // 商户密钥        
        /// <summary>
        /// The result fields below are written only by Pay_Query; Sale reads them after polling,
        /// and the failure logs elsewhere show whatever the last poll stored.
        /// </summary>
        public string transaction_id = "";                    // 交易流水
        public string date = "";                   // 交易日期_系统参考号_交易日期
        public string sys_refer_no = "";                   // 当前参考号
        public string rst_msg = "";                   // 错误信息
        public string rst_code = "";                   // 返回码
        public string pay_ment = "";                      // 支付类型
        #region 交易标识
        public static string UnionType = "DLX:多伦农信银联*Km_UnionPaydlx";
        #endregion
        #region 构造函数
        public Km_UnionPaydlx()
        {
            // These two arrays run in parallel, so the label at index i is shown for the INI key
            // at index i in the settings dialog that check_ini opens.
            this.str_name = new string[] { "正式环境地址", "商户密钥", "收银机编号" };
            this.str_ini = new string[] { "Burl", "key", "pid" };
        }
        #endregion
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param">交易公参</param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // UnionPayParm is the inherited field; check_ini also stores the same object in
            // _auo_param, and later lines of this method use both names.
            this.UnionPayParm = auo_param;
            if (check_ini(auo_param) == -1)
            {
                return -1;
            }

            // Builds the trace number as cashier number, operator number, a 14-digit timestamp and
            // the last six digits of FlowNo, for example FlowNo "45" gives
            // "00000045".Substring(2,6) = "000045" and FlowNo "1234567" gives "234567".
            pc_trace_no = this.UnionPayParm.CashNo.Trim() + this.UnionPayParm.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + UnionPayParm.FlowNo).Substring(("000000" + UnionPayParm.FlowNo).Length - 6, 6);

            int return_value = 0;
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            #region 组织交易数据

            url = Burl + "/cmis/sale";
            CUPForm.Add("trade_type", "sale");
            CUPForm.Add("pc_trace_no", pc_trace_no);
            CUPForm.Add("pid", pid);
            CUPForm.Add("cash_cn", cash_cn);
            CUPForm.Add("op_id", UnionPayParm.OperNo);
            // Amount goes in cents, padded to 12 digits, for example SaleMoney 12.34 gives 1234
            // and then "000000001234".
            CUPForm.Add("total_fee", Convert.ToInt32(UnionPayParm.SaleMoney * 100).ToString().PadLeft(12, '0'));

            // The signature must be computed before "sign" is added, and every signed field must
            // already be in the dictionary, because GetSign covers only what is present.
            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            // The JSON body follows the dictionary's enumeration order, while the signature is
            // built from sorted keys, so the order in which fields are added does not affect the
            // sign.
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog("发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);

            #endregion

            #region 获通讯及解释返回包
            try
            {
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                Km_Log.WriteLog("返回报文:" + return_str, "", null);
                // SendDataByPost returns this marker when a network error occurs more than three
                // seconds after sending, and the outcome is then left to the base class's
                // CheckOrderOverTime with this trace number.
                if (return_str == "AuthByOper")
                {
                    return_value = this.CheckOrderOverTime(pc_trace_no, "消费/SALE", "交易发生错误，请手工确认交易结果！", "");
                }
                else
                {
                    //写日志
                    string tmpResult = return_str;

                    // Only need_query is read from the sale reply; result codes are obtained by
                    // polling.
                    Result data = (Result)Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(tmpResult);
                    string need_query = data.need_query;
                    // In this method a sale counts as complete only through polling, so a reply
                    // with need_query other than "Y" is treated as a failure.
                    if (need_query == "Y")//需要查询的情况
                    {
                        if (this.Query(UnionPayParm, pc_trace_no) == 1)
                        {
                            this.UnionPayParm.msg = this.pay_ment + "消费成功";

                            // CardNo joins the polled values with "//", for example "T1//R2//D3"
                            // for transaction_id T1, sys_refer_no R2 and date D3.
                            this.UnionPayParm.CardNo = this.transaction_id + "//" + this.sys_refer_no + "//" + this.date;
                            String PrintFile = Environment.CurrentDirectory + "\\ kmprintfile.txt";
                            // _auo_param is the same object as UnionPayParm here, because
                            // check_ini assigned it, so this is the same six-digit flow as in the
                            // trace number.
                            string tmpFlow = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            this.WritePrintFile(PrintFile, tmpFlow, UnionPayParm.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), UnionPayParm.SaleMoney.ToString(), (this.pay_ment + "消费 / SALE"), UnionPayParm.CardNo);
                            // PrintFile is handed back only if the slip file actually exists after
                            // writing.
                            if (File.Exists(PrintFile))
                            {
                                this.UnionPayParm.PrintFile = PrintFile;
                            }
                            Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                            return_value = 1;
                        }
                        else
                        {
                            Km_Log.WriteLog("UnionPay_sale 消费失败！", "", null);
                            return_value = -1;
                        }
                    }
                    else//不用查询的情况
                    {
                        // rst_msg and rst_code were not filled by this reply, so this log shows
                        // values from any earlier poll.
                        Km_Log.WriteLog("UnionPay_sale 消费失败！失败原因" + this.rst_msg + ".返回值:" + this.rst_code, "", null);
                        return_value = -1;
                    }
                }
            }
            catch (Exception ee)
            {
                // Reached on network errors that SendDataByPost rethrows and on replies that fail
                // to parse as JSON; the error text goes into msg.
                string strErr = "UnionPay_Recall 返回撤消数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr, null);
                this.UnionPayParm.msg = "提示:" + strErr;
                return_value = -1;
            }
            finally
            {

            }
            #endregion
            return return_value;
        }

        /// <summary>
        /// Maps the gateway's two-digit card_type code, "01" to "09", to a label for the receipt;
        /// any other code gives an empty string.
        /// </summary>
        private string Pay_way(string pay_way)
        {

            string str = "";
            switch (pay_way)
            {
                case "01":
                    str = "贷记卡";
                    break;
                case "02":
                    str = "借记卡";
                    break;
                case "03":
                    str = "微信";
                    break;
                case "04":
                    str = "支付宝";
                    break;
                case "05":
                    str = "银联云闪付";
                    break;
                case "06":
                    str = "翼支付";
                    break;
                case "07":
                    str = "QQ钱包";
                    break;
                case "08":
                    str = "京东";
                    break;
                case "09":
                    str = "其他";
                    break;
            }
            return str;

        }

        /// <summary>
        /// Looks up an earlier transaction by the serial number the operator types in, without
        /// polling.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            if (check_ini(this._auo_param) == -1)
            {
                return -1;
            }

            url = Burl + "/cmis/query";
            // This generated trace number is replaced below by the serial number entered in the
            // dialog.
            pc_trace_no = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            #region 输入查询条件
            this._auo_param.RetType = "交易查询";
            // The dialog's Returns is empty when the operator cancels, and that ends the query
            // with -1.
            Km_UnionRetMemoBankForm retbank = new Km_UnionRetMemoBankForm(this._auo_param);
            retbank.ShowDialog();
            if (retbank.Returns == "")
            {
                this._auo_param.msg = "提示:取消交易操作";
                return -1;
            }
            string outTradeNo = retbank.OrgSerialNo;
            String noMax = outTradeNo;
            this.pc_trace_no = noMax;
            #endregion

            #region 组织交易数据
            // A query sends no amount; only the trace number, pid, cashier number and operator
            // identify the transaction.
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            CUPForm.Add("trade_type", "query");
            CUPForm.Add("pc_trace_no", pc_trace_no);
            CUPForm.Add("pid", pid);
            CUPForm.Add("cash_cn", cash_cn);
            CUPForm.Add("op_id", _auo_param.OperNo);
            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog("发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion

            #region 获通讯及解释返回包
            try
            {
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                //写日志
                Km_Log.WriteLog("返回报文:" + return_str, "", null);
                string tmpResult = return_str;
                // The reply is deserialized before the emptiness check below.
                ret_detail data = (ret_detail)Newtonsoft.Json.JsonConvert.DeserializeObject<ret_detail>(tmpResult);
                if (return_str != "")
                {
                    string need_query = data.need_query;
                    // Reports success for rst_code "00" with need_query "N", and also for any
                    // need_query "Y" reply, where the transaction is still pending.
                    if (need_query == "N")//不用查询的情况
                    {
                        if (data.rst_code == "00")
                        {
                            this._auo_param.msg = "交易查询成功!";
                            Km_Log.WriteLog("交易查询成功!", "", null);
                            return 1;
                        }
                        else
                        {
                            string rst_msg = data.rst_msg;

                            this._auo_param.msg = "交易查询失败!" + rst_msg;
                            Km_Log.WriteLog("交易查询失败!" + rst_msg, "", null);
                            return -1;
                        }
                    }
                    else//需要查询的情况
                    {
                        this._auo_param.msg = "交易查询成功!";
                        Km_Log.WriteLog("交易查询成功!", "", null);
                        return 1;
                    }
                }
                // Reached only when the reply text is empty.
                this._auo_param.msg = "没有此单据,查询结果为空.";
                return -1;
            }
            catch (Exception ee)
            {
                // Writes to UnionPayParm rather than _auo_param.
                string strErr = "UnionPay_Recall 返回撤消数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr, null);
                this.UnionPayParm.msg = "提示:" + strErr;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// Polls Pay_Query up to 29 times, pausing through Km_PayLoading before each try; 1 and -1
        /// stop at once, 0 keeps polling, and running out of tries gives -1 with a timeout message.
        /// </summary>
        private int Query(Km_UnionPayParm auo_param, string pc_trace_no)
        {
            int i = 1;
            Km_PayLoading.StartLoading();
            // i starts at 1 and stops before 30, so there are 29 attempts; the attempt number is
            // passed only for the log lines.
            for (i = 1; i < 30; i++)
            {
                // The pause comes before each request, including the first, so the gateway gets
                // time before the first poll.
                Km_PayLoading.Sleep(2);
                int cc = this.Pay_Query(auo_param, i.ToString(), pc_trace_no);

                if (cc == 1)
                {
                    Km_PayLoading.EndLoading();
                    return 1;
                }
                // Any result other than 1 or -1, in practice 0 for still pending, falls through to
                // the next attempt.
                if (cc == -1)
                {
                    Km_PayLoading.EndLoading();
                    return -1;
                }
            }
            // The loading display is closed on every return path from the loop, as well as on
            // timeout.
            Km_PayLoading.EndLoading();
            this.UnionPayParm.msg = "交易超时60S，交易失败！";
            this.UnionPayParm.msg = "交易失败：交易时60S，消费失败！";
            return -1;
        }
        /// <summary>
        /// Sends one query for pc_trace_no and stores the reply's transaction_id, date,
        /// sys_refer_no, rst_msg and rst_code into instance fields; returns 1 for completed
        /// success, 0 for pending and -1 for failure.
        /// </summary>
        public virtual int Pay_Query(Km_UnionPayParm auo_param, string i, string pc_trace_no)
        {
            this._auo_param = auo_param;
            url = Burl + "/cmis/query";
            #region 组织交易数据
            // The query body is built and signed again on each call, so every poll carries a fresh
            // signature over identical fields.
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            CUPForm.Add("trade_type", "query");
            CUPForm.Add("pc_trace_no", pc_trace_no);
            CUPForm.Add("pid", pid);
            CUPForm.Add("cash_cn", cash_cn);
            CUPForm.Add("op_id", _auo_param.OperNo);
            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion

            #region 获通讯及解释返回包
            try
            {

                Km_Log.WriteLog("第" + i + "次查询", "", null);
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次查询 银行返回=====>：" + return_str, "", null);
                string tmpResult = return_str;
                // A reply of empty text is not tested before this parse, so any failure it causes
                // is handled by the catch below.
                ret_detail data = (ret_detail)Newtonsoft.Json.JsonConvert.DeserializeObject<ret_detail>(tmpResult);
                if (!string.IsNullOrEmpty(return_str))
                {
                    // These fields are copied before the result is decided, so callers can read
                    // codes and messages even when the poll fails.
                    this.transaction_id = data.transaction_id;
                    this.date = data.date;
                    this.sys_refer_no = data.sys_refer_no;
                    this.rst_msg = data.rst_msg;
                    this.rst_code = data.rst_code;
                    // Success needs both rst_code "00" and need_query "N"; pay_ment keeps its
                    // previous value when card_type is empty.
                    if (data.rst_code == "00" && data.need_query == "N")
                    {

                        if (!string.IsNullOrEmpty(data.card_type))
                        {
                            pay_ment = Pay_way(data.card_type);
                        }
                        return 1;
                    }

                    else if (data.need_query == "Y")
                    {
                        // need_query "Y" means the gateway has not finished, whatever rst_code
                        // says.
                        return 0;
                    }
                    else
                    {
                        // Any other combination, such as need_query "N" with a code other than
                        // "00", is a definite failure.
                        this._auo_param.msg = "查询失败!" + data.rst_msg;
                        Km_Log.WriteLog("查询失败！" + data.rst_msg, "", null);
                        return -1;
                    }

                }
                else
                {
                    // Reached when the reply text is empty.
                    this._auo_param.msg = "查询失败!" + data.rst_msg;
                    Km_Log.WriteLog("查询失败！" + data.rst_msg, "", null);
                    return -1;
                }
            }
            catch (Exception ee)
            {
                // Exceptions become -1, which makes Query stop polling at once instead of
                // retrying.
                string strErr = "UnionPay_Recall 返回撤消数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr, null);
                this._auo_param.msg = "提示:" + strErr;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 银联卡消费冲正交易
        /// </summary>
        /// <param name="auo_param">Km_UnionPayParm公参</param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Cancels an earlier card transaction chosen in a dialog, then confirms the result
            // only by polling.
            this._auo_param = auo_param;
            if (check_ini(this._auo_param) == -1)
            {
                return -1;
            }

            // The cancel uses a new trace number; the original transaction is identified by the
            // trace_no field filled from the dialog.
            pc_trace_no = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            #region 组织交易数据
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();

            url = Burl + "/cmis/cancel";
            CUPForm.Add("trade_type", "cancel");
            this._auo_param.RetType = "交易撤销";
            // RetType sets the dialog's mode; an empty Returns means the operator cancelled.
            Km_UnionRetMemoBankForm retbank = new Km_UnionRetMemoBankForm(this._auo_param);
            retbank.ShowDialog();
            if (retbank.Returns == "")
            {
                this._auo_param.msg = "提示:取消交易操作";
                return -1;
            }
            string outTradeNo = retbank.OrgSerialNo;
            string authid = retbank.OrgAuthId;

            // The dialog's OrgSerialNo is parsed as a decimal and multiplied by 100 for total_fee,
            // so non-numeric input throws here, outside the try block below.
            int money = Convert.ToInt32((Convert.ToDecimal(outTradeNo) * 100));
            CUPForm.Add("pc_trace_no", pc_trace_no);
            CUPForm.Add("pid", pid);
            CUPForm.Add("cash_cn", cash_cn);
            CUPForm.Add("op_id", _auo_param.OperNo);
            CUPForm.Add("total_fee", money.ToString().PadLeft(12, '0'));
            // OrgAuthId from the dialog is sent as trace_no.
            CUPForm.Add("trace_no", authid);
            // GetSign skips empty values, so an empty OrgAuthId is left out of the signature but
            // still sent in the body.
            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog("撤销交易发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion

            #region 获通讯及解释返回包
            try
            {
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");

                string tmpResult = return_str;
                //写日志
                Km_Log.WriteLog("返回报文:" + return_str, "", null);
                // Only need_query is taken from the cancel reply, so success depends entirely on
                // Query against the new trace number.
                Result data = (Result)Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(tmpResult);
                string need_query = data.need_query;
                // rst_msg in the failure messages below comes from Pay_Query's last stored values.
                if (need_query == "Y")//需要查询的情况
                {
                    if (Query(_auo_param, pc_trace_no) == 1)
                    {
                        this._auo_param.msg = "撤销交易成功";
                        return 1;
                    }
                    else
                    {
                        this._auo_param.msg = "撤销交易失败！失败原因:" + rst_msg;
                        Km_Log.WriteLog("撤销交易失败！失败原因:" + rst_msg, "", null);
                        return -1;
                    }
                }
                else//不用查询的情况
                {
                    // A cancel reply that does not ask for a query is logged as a failure, and msg
                    // is left unchanged.
                    Km_Log.WriteLog("撤销交易失败！失败原因" + rst_msg + ".返回值:" + rst_code, "", null);
                    return -1;
                }


            }
            catch (Exception ee)
            {
                string strErr = "UnionPay_Recall 返回撤消数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", strErr, null);
                this._auo_param.msg = "提示:" + strErr;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 退货方法
        /// </summary>
        /// <param name="auo_param">KmUnionSmallCountParm小键盘公参</param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Asks for the payment way first, then the original transaction details, and sends
            // either a QR refund or a card refund.
            this._auo_param = auo_param;
            if (check_ini(this._auo_param) == -1)
            {
                return -1;
            }
            pc_trace_no = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            #region 组织交易数据
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            // The pay-way dialog returns a label string; empty means cancelled, and the exact
            // label "微信支付宝(F2)" selects the QR path.
            Km_UnionPayway pay_way = new Km_UnionPayway(this._auo_param);
            pay_way.ShowDialog();
            string rr = pay_way.Returns;
            if (rr == "")
            {
                this._auo_param.msg = "提示:取消交易操作";
                return -1;
            }
            // Any non-empty choice other than that label takes the card-refund branch.
            if (rr == "微信支付宝(F2)")
            {
                url = Burl + "/cmis/qr_refund";
                this._auo_param.RetType = "二维码交易退货";
                Km_UnionRetMemoBankForm qrRetbank = new Km_UnionRetMemoBankForm(this._auo_param);
                qrRetbank.ShowDialog();
                // RetType is cleared right after the dialog, so it does not carry over to later
                // calls that share this parameter object.
                this._auo_param.RetType = "";
                if (qrRetbank.Returns == "")
                {
                    this._auo_param.msg = "提示:取消交易操作";
                    return -1;
                }
                CUPForm.Add("trade_type", "qr_refund");
                CUPForm.Add("pc_trace_no", pc_trace_no);
                CUPForm.Add("pid", pid);
                CUPForm.Add("cash_cn", cash_cn);
                // total_fee and refund_fee are both the current SaleMoney in cents, so this path
                // refunds the amount entered at the till as a whole.
                CUPForm.Add("total_fee", Convert.ToInt32(this._auo_param.SaleMoney * 100).ToString().PadLeft(12, '0'));
                CUPForm.Add("refund_fee", Convert.ToInt32(this._auo_param.SaleMoney * 100).ToString().PadLeft(12, '0'));
                // The original QR order is named by out_trade_no, taken from the dialog's
                // OrgSerialNo.
                CUPForm.Add("out_trade_no", qrRetbank.OrgSerialNo);

            }
            else
            {
                // trade_type is added before the dialog, which is harmless because GetSign sorts
                // keys and a cancel returns before anything is sent.
                url = Burl + "/cmis/refund";
                CUPForm.Add("trade_type", "refund");
                this._auo_param.RetType = "银行卡退货交易";
                Km_UnionRetMemoBankForm retbank = new Km_UnionRetMemoBankForm(this._auo_param);
                retbank.ShowDialog();
                this._auo_param.RetType = "";
                if (retbank.Returns == "")
                {
                    this._auo_param.msg = "提示:取消交易操作";
                    return -1;
                }
                string outTradeNo = retbank.OrgSerialNo;
                string authid = retbank.OrgAuthId;
                CUPForm.Add("pc_trace_no", pc_trace_no);
                CUPForm.Add("pid", pid);
                CUPForm.Add("cash_cn", cash_cn);
                CUPForm.Add("total_fee", Convert.ToInt32(this._auo_param.SaleMoney * 100).ToString().PadLeft(12, '0'));
                // The card refund identifies the original by the reference number and date taken
                // from the dialog's OrgSerialNo and OrgAuthId.
                CUPForm.Add("sys_refer_no", outTradeNo);//当前参考号被撤消交易的流水：交易日期
                CUPForm.Add("date", authid);//用被撤消交易的日期
            }
            // Signing happens after either branch has added its fields, so both request shapes are
            // covered.
            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog(this._auo_param.msg + "发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion

            #region 获通讯及解释返回包
            try
            {
                //写日志
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                
                Km_Log.WriteLog(this._auo_param.msg + "返回报文:" + return_str, "", null);
                //写日志
                string tmpResult = return_str;
                Result data = (Result)Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(tmpResult);
                string need_query = data.need_query;
                // Success is appended to whatever msg already holds, because msg is also used as a
                // prefix in the logs above.
                if (need_query == "Y")//需要查询的情况
                {
                    if (Query(_auo_param, pc_trace_no) == 1)
                    {
                        this._auo_param.msg = this._auo_param.msg + "退货成功";
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("退货失败！失败原因:" + rst_msg, "", null);
                        return -1;
                    }
                }
                else//不用查询的情况
                {
                    // As in the sale, a reply with need_query other than "Y" counts as failure.
                    Km_Log.WriteLog("退货失败！失败原因" + rst_msg + ".返回值:" + rst_code, "", null);
                    return -1;
                }
            }
            catch (Exception ee)
            {
                string strErr = this._auo_param.msg + "数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionReturn", strErr, null);
                this._auo_param.msg = "提示:" + strErr;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param">公参</param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Logs this terminal on at the gateway; unlike sale and refund, a direct reply without
            // polling counts as success.
            this._auo_param = auo_param;
            if (check_ini(this._auo_param) == -1)
            {
                return -1;
            }

            url = Burl + "/cmis/logon";
            pc_trace_no = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            #region 组织交易数据
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            CUPForm.Add("trade_type", "logon");
            CUPForm.Add("pc_trace_no", pc_trace_no);
            CUPForm.Add("pid", pid);
            CUPForm.Add("op_id", _auo_param.OperNo);
            // This call sends the cashier number under the key "cash_sn", whereas sale and query
            // use "cash_cn".
            CUPForm.Add("cash_sn", cash_cn);


            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog("银联签到发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion

            #region 获通讯及解释返回包
            try
            {
                //写日志
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                Km_Log.WriteLog("银联签到返回报文:" + return_str, "", null);
                //写日志
                string tmpResult = return_str;
                ret_detail data = (ret_detail)Newtonsoft.Json.JsonConvert.DeserializeObject<ret_detail>(tmpResult);
                string need_query = data.need_query;
                // Polling is used only when the reply asks for it; its failure text comes from the
                // rst_msg that Pay_Query stored.
                if (need_query == "Y")//需要查询的情况
                {
                    if (Query(_auo_param, pc_trace_no) == 1)
                    {
                        this._auo_param.msg = "结算成功!";
                        Km_Log.WriteLog("结算成功!", "", null);
                        return 1;
                    }
                    else
                    {
                        this._auo_param.msg = "结算失败!失败原因:" + rst_msg;
                        Km_Log.WriteLog("结算失败!失败原因:" + rst_msg, "", null);
                        return -1;
                    }
                }
                else//不用查询的情况
                {
                    // need_query "N" or a missing value is treated as success, so rst_code is not
                    // checked on this path.
                    this._auo_param.msg = "结算成功!";
                    Km_Log.WriteLog("结算成功!", "", null);
                    return 1;
                }
            }
            catch (Exception ee)
            {
                string strErr = this._auo_param.msg + "数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionReturn", strErr, null);
                this._auo_param.msg = "提示:" + strErr;
                return -1;
            }

            #endregion
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param">公参</param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement follows the same pattern as sign-in: poll on "Y", otherwise report
            // success without reading a result code.
            this._auo_param = auo_param;
            if (check_ini(this._auo_param) == -1)
            {
                return -1;
            }

            url = Burl + "/cmis/settle";
            pc_trace_no = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // noMax is the same string as pc_trace_no, so the polled trace number matches the one
            // sent.
            String noMax = pc_trace_no;

            #region 组织交易数据
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            CUPForm.Add("trade_type", "settle");
            CUPForm.Add("pc_trace_no", noMax);
            CUPForm.Add("pid", pid);
            CUPForm.Add("cash_sn", cash_cn);
            CUPForm.Add("op_id", _auo_param.OperNo);

            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog(this._auo_param.msg + "发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion
            #region 获通讯及解释返回包
            try
            {
                //写日志
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                Km_Log.WriteLog("结算返回报文:" + return_str, "", null);
                //写日志
                string tmpResult = return_str;
                ret_detail data = (ret_detail)Newtonsoft.Json.JsonConvert.DeserializeObject<ret_detail>(tmpResult);
                string need_query = data.need_query;
                // Query polls with pc_trace_no, which still equals noMax at this point.
                if (need_query == "Y")//需要查询的情况
                {
                    if (Query(_auo_param, pc_trace_no) == 1)
                    {
                        this._auo_param.msg = "结算成功!";
                        Km_Log.WriteLog("结算成功!", "", null);
                        return 1;
                    }
                    else
                    {
                        this._auo_param.msg = "结算失败!失败原因:" + rst_msg;
                        Km_Log.WriteLog("结算失败!失败原因:" + rst_msg, "", null);
                        return -1;
                    }
                }
                else//不用查询的情况
                {
                    // The reply body is not inspected beyond need_query, so any parseable JSON
                    // without need_query "Y" reports success.
                    this._auo_param.msg = "结算成功!";
                    Km_Log.WriteLog("结算成功!", "", null);
                    return 1;
                }
            }
            catch (Exception ee)
            {
                string strErr = this._auo_param.msg + "数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionReturn", strErr, null);
                this._auo_param.msg = "提示:" + strErr;
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// 余额查询
        /// </summary>
        /// <param name="auo_param">公参</param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Asks for the card balance; only a polled success is reported as success, and the
            // balance figure itself is not read here.
            this._auo_param = auo_param;
            if (check_ini(this._auo_param) == -1)
            {
                return -1;
            }

            url = Burl + "/cmis/balance";
            pc_trace_no = this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            #region 组织交易数据
            Dictionary<string, string> CUPForm = new Dictionary<string, string>();
            CUPForm.Add("trade_type", "balance");
            CUPForm.Add("pc_trace_no", pc_trace_no);
            CUPForm.Add("pid", pid);
            // Like sign-in and settlement, this call sends the cashier number as "cash_sn".
            CUPForm.Add("cash_sn", cash_cn);
            CUPForm.Add("op_id", _auo_param.OperNo);

            string sign = GetSign(CUPForm);
            CUPForm.Add("sign", sign);
            string builder = Json.ToJson(CUPForm);
            Km_Log.WriteLog("余额查询发送报文:" + builder, "", null);


            Km_Log.WriteLog("web地址:" + url, "", null);
            #endregion
            #region 获通讯及解释返回包
            try
            {
                //写日志
                string return_str = this.SendDataByPost(url, builder, "application/json", "application/json");
                Km_Log.WriteLog("余额查询返回报文:" + return_str, "", null);
                //写日志
                string tmpResult = return_str;
                Result data = (Result)Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(tmpResult);
                string need_query = data.need_query;
                // On success, msg gets the success text appended; a reply that does not ask for a
                // query is logged as a failure.
                if (need_query == "Y")//需要查询的情况
                {
                    if (Query(_auo_param, pc_trace_no) == 1)
                    {
                        this._auo_param.msg = this._auo_param.msg + "余额查询成功";
                        return 1;
                    }
                    else
                    {
                        Km_Log.WriteLog("余额查询失败！失败原因:" + rst_msg, "", null);
                        return -1;
                    }
                }
                else//不用查询的情况
                {
                    // msg is not changed on this failure path, so the caller sees whatever text it
                    // held before.
                    Km_Log.WriteLog("余额查询失败！失败原因" + rst_msg + ".返回值:" + rst_code, "", null);
                    return -1;
                }
            }
            catch (Exception ee)
            {
                string strErr = this._auo_param.msg + "数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionReturn", strErr, null);
                this._auo_param.msg = "提示:" + strErr;
                return -1;
            }

            #endregion
        }
        /// <summary>
        /// 写打印文件
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money,
                                       string trade_type, string order_id)
        {
            // Builds the receipt text once for each configured copy and writes it as a single
            // file, replacing any earlier file at the path.
            int i = 1;
            StringBuilder sbPrintFile = new StringBuilder();
            // The copy count comes from UNIONPAY/unionprint_num, default "1"; a non-numeric value
            // throws, and a value of 0 or less produces an empty file.
            i = Convert.ToInt32(Ini.ReadString("UNIONPAY", "unionprint_num", "1"));
            for (int j = 1; j <= i; j++)
            {
                sbPrintFile.Append("           POS签购单           \r\n");
                sbPrintFile.Append("-------------------------------\r\n");
                sbPrintFile.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
                sbPrintFile.Append("日期时间: " + datetime + "\r\n");
                sbPrintFile.Append("金额: RMB " + money + "\r\n");
                sbPrintFile.Append("交易类型: " + trade_type + "\r\n");
                // The order line is left out when order_id is an empty string.
                if (order_id != "")
                {
                    sbPrintFile.Append("系统订单号：" + order_id + "\r\n");
                }
                sbPrintFile.Append("-------------------------------\r\n");
                sbPrintFile.Append("            仅供参考             \r\n");
                //打印回撤
                if (i > 1)
                {
                    // With more than one copy, six blank lines follow every copy, the last one
                    // included; for example unionprint_num 2 gives two slips, each followed by six
                    // blank lines.
                    for (int k = 1; k < 7; k++)
                    {
                        sbPrintFile.Append("                              \r\n");
                    }
                }
            }
            // Encoding.Default is the system's default code page on .NET Framework, which the
            // receipt's Chinese text depends on.
            byte[] byt = System.Text.Encoding.Default.GetBytes(sbPrintFile.ToString());
            // FileMode.Create truncates an existing file, so only the latest receipt is kept.
            FileStream fs2 = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs2.Write(byt, 0, byt.Length);
            fs2.Close();
        }

        /// <summary>
        /// Must run before any request is built: it checks the licence level and loads Burl, key,
        /// pid and cash_cn, opening a settings dialog when required values are missing.
        /// </summary>
        private int check_ini(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // MobilePay must be numeric text, since int.Parse throws otherwise; values below 5
            // refuse the call.
            if (int.Parse(this._auo_param.MobilePay) < 5)
            {
                this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // Values are reread from the INI file on every transaction, so edits to the file take
            // effect on the next call.
            this.Burl = Ini.ReadString("UNIONPAY", "Burl", "");
            this.key = Ini.ReadString("UNIONPAY", "key", "");
            this.cash_cn = Ini.ReadString("UNIONPAY", "cash_cn", "");
            this.pid = Ini.ReadString("UNIONPAY", "pid", "");
            // An empty cashier number is replaced by this machine's IPv4 address and saved, so
            // later calls reuse it.
            if (string.IsNullOrEmpty(cash_cn))
            {
                cash_cn = GetClientLocalIPv4Address();
                Ini.WriteString("UNIONPAY", "cash_cn", cash_cn);
            }
            // Any one of Burl, key or pid being empty opens the settings dialog; cash_cn is not
            // part of this check because it was already filled above.
            if ((Burl == "")||(key == "")||(pid == ""))
            {
                Km_UnionPayMsgInfo msginfo = new Km_UnionPayMsgInfo(this._auo_param, this.IniFileStr, str_name, str_ini, "");
                msginfo.ShowDialog();
                string tmpReturn = msginfo.ReTurn;
                // Only this exact confirmation text from the dialog lets the transaction go on;
                // any other text becomes msg and the call returns -1.
                if (tmpReturn != "参数保存成功，请继续交易！")
                {
                    this._auo_param.msg = tmpReturn;
                    return -1;
                }
                // The values are reloaded because the dialog saved them to the INI file rather
                // than to these fields.
                this.Burl = Ini.ReadString("UNIONPAY", "Burl", "");
                this.key = Ini.ReadString("UNIONPAY", "key", "");
                this.pid = Ini.ReadString("UNIONPAY", "pid", "");
            }

            return 1;
        }


        /// <summary>
        /// Signs the request: non-empty values other than "sign" are joined as sorted
        /// key=value&amp; pairs, the merchant key is appended, and the result is MD5-hashed in
        /// upper case, for example pid=P1 and trade_type=sale give
        /// "pid=P1&amp;trade_type=sale&amp;key=" plus the key.
        /// </summary>
        private string GetSign(System.Collections.IDictionary parameter)
        {
            StringBuilder query = new StringBuilder();
            // The keys are sorted with ArrayList's default comparer, so the order does not depend
            // on the order in which the dictionary was filled.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();

            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                // Null and empty values are left out of the signed string entirely, key included.
                if ((null != v) && "".CompareTo(v) != 0 && "sign".CompareTo(k) != 0)
                {
                    query.Append(k + "=" + v + "&");
                }
            }
            string unsignedPart = query.ToString();
            // The key is appended only after the unsigned part has been captured, so the log below
            // can print the pairs with the key masked.
            query.Append("key=" + this.key);
            string rawsign = query.ToString();
            Km_Log.WriteLog("待签名字符串" + unsignedPart + "key=***", "", null);
            // The digest is computed over the UTF-8 bytes and upper-cased before it is sent.
            string sign =   MD5Util.GetMD5(rawsign, "utf-8").ToUpper();
            Km_Log.WriteLog("签名后" + sign, "", null);
            return sign;

        }
        /// <summary>
        /// POST请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public string SendDataByPost(string url, string postData,string contentType, string acceptType)
        {
            // sendTime is used to tell quick failures, which are rethrown, from failures after
            // more than three seconds, which return the "AuthByOper" marker instead of throwing.
            DateTime sendTime = System.DateTime.Now;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // The request times out after 20 seconds; a timeout takes longer than three
                // seconds and so yields the marker.
                request.Timeout = 20000;
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                // KeepAlive is off, so each call opens its own connection.
                request.KeepAlive = false;
                var requestStream = request.GetRequestStream();
                var bytes = Encoding.UTF8.GetBytes(postData);
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                // Both the request and response bodies are handled as UTF-8.
                StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8);
                return sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("调用异常:" + ex.Message, "", null);
                // Only UnionPay_Sale checks for "AuthByOper"; other callers pass the marker on to
                // the JSON parser.
                if ((DateTime.Now - sendTime).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("进行人工确认流程", "", null);
                    return "AuthByOper";
                }
                else
                    throw ex;
            }
        }

        /// <summary>
        /// Picks an IPv4 address of this host to use as the cashier number, falling back to
        /// 127.0.0.1.
        /// </summary>
        public string GetClientLocalIPv4Address()
        {
            var ipv4Address = string.Empty;

            try
            {
                // When the host has several IPv4 addresses, the last one listed wins.
                foreach (var item in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (item.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipv4Address = item.ToString();
                    }
                }

                // Addresses starting with "172." or "25.", or no IPv4 address at all, are replaced
                // by 127.0.0.1.
                if (string.IsNullOrEmpty(ipv4Address) || ipv4Address.Contains(":") || ipv4Address.StartsWith("172.") || ipv4Address.StartsWith("25."))
                {
                    ipv4Address = "127.0.0.1";
                }
                return ipv4Address;
            }
            catch (Exception ex)
            {
                // A DNS failure is logged and yields the loopback address instead of an exception.
                Km_Log.WriteLog("IP获取错误:" + ex.Message, "", null);
                return "127.0.0.1";
            }

        }

        /// <summary>
        /// Minimal reply shape used by sale, cancel, refund and balance, where only need_query
        /// decides whether to poll.
        /// </summary>
        public class Result
        {
            public string need_query { get; set; }
        }
        /// <summary>
        /// Full reply shape used by query, polling, sign-in and settlement; fields missing from the
        /// JSON stay null.
        /// </summary>
        public class ret_detail
        {
            public string rst_code { get; set; }
            public string rst_msg { get; set; }
            public string need_query { get; set; }
            public string trade_type { get; set; }
            public string pc_trace_no { get; set; }
            public string pid { get; set; }
            public string card_type { get; set; }
            public string transaction_id { get; set; }
            public string fee_type { get; set; }
            public string print_ticket { get; set; }
            public string sys_refer_no { get; set; }
            public string trace_no { get; set; }
            public string date { get; set; }
        }
    }
}

/*
 * Runs payment-terminal operations (balance query, settlement, sign-in, reprint, sale, return and
 * recall) through the native MyMisPos call in MisPos.dll. Each public override stores its
 * parameter object in _auo_param and checks that the DLL file exists. It then fills four input
 * buffers (app code, transaction code, 14-digit timestamp and an optional JSON body from a string
 * dictionary), passes a 1024-space output buffer and parses the reply JSON, treating resCode "00"
 * as success. Results go back only through that parameter object: msg on failure, CardNo as a
 * hyphen-joined trace and reference number, and PrintFile when a receipt is written. Pending
 * scanned-code sales are polled by SearchSale, and unresolved sales go to CheckOrderOverTime.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;

namespace talmenex.Km_UnionPayAll
{//银联商务佛山模式类
    /// <summary>
    /// Every public method returns 1 on success and -1 on a handled failure. The sale paths are the
    /// exception: they can instead return whatever SearchSale or CheckOrderOverTime returns. After
    /// a -1, the reason is in msg.
    /// </summary>
    public class Km_UnionPayfs : Km_UnionPayClass
    {
        /// <summary>
        /// The part after the asterisk matches this class's name exactly as written.
        /// </summary>
        public static string UnionType = "FS:银联商务(佛山)*Km_UnionPayfs";
        /// <summary>
        /// Holds the parameter object of the call in progress. Every public method assigns it
        /// first, because SearchSale and WritePrintFile take no parameter object. They read
        /// SaleMoney and OperNo and write msg, CardNo and PrintFile through this field. An
        /// overlapping call on the same instance would redirect those writes.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;

        /// <summary>
        /// Native entry point taking five ANSI string buffers. The first four carry the request,
        /// and outdata is read back after the call, so every caller pre-sizes it. The int result is
        /// only logged by the callers here; success is decided from resCode in outdata.
        /// </summary>
        [DllImport("MisPos.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int MyMisPos([MarshalAs(UnmanagedType.LPStr)] StringBuilder sappname, [MarshalAs(UnmanagedType.LPStr)] StringBuilder stransid, [MarshalAs(UnmanagedType.LPStr)] StringBuilder stime, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sjsondata, [MarshalAs(UnmanagedType.LPStr)] StringBuilder outdata);

        public Km_UnionPayfs()
        {
            // The constructor only sets funType; nothing in this class reads it.
            funType = "1,2";
        }

        /// <summary>
        /// Sends a request with an empty JSON body and reports only success or failure. No field of
        /// the reply besides resCode and resMsg is read, so no balance value is copied into
        /// auo_param.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // Checked against the process's current directory before any buffers are built. A
            // missing library therefore gives -1 and a message naming that directory before the
            // native call is attempted.
            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();

            try
            {
                // The codes are passed to MyMisPos as given. Balance, settlement and sign-in share
                // the app code and differ only in the transaction code.
                sappname.Append("01");
                stransid.Append("21");
                // Local time formatted to 14 digits; for example, 2:05:09 PM gives a string ending
                // in "140509". Every request built in this class stamps a fresh time this way.
                stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));
                Km_Log.WriteLog($"FS.UnionPay_Balance传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()}", "");

                // Fills outdata with 1024 spaces so the marshalled buffer has room for the reply.
                // An empty builder would offer only its small default capacity to the native side.
                outdata.Append(' ',1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                // An empty reply ends the call with -1 before any JSON parsing.
                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "查余额失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                // The reply must be a JSON object with resCode. If that key is missing, the
                // indexer yields null and the ToString call throws, which the catch below turns
                // into msg. resMsg is read only when the code is not "00".
                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                if (resCode != "00")
                {
                    _auo_param.msg = $"查余额失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                Km_Log.WriteLog("查询余额成功!", "");
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception, including an unparsable reply or a failing native call, is
                // reported through msg and -1 rather than rethrown.
                _auo_param.msg = "查询余额异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Same request-and-check sequence as UnionPay_Balance, with a different transaction code
        /// and an empty JSON body. Success is only resCode "00", and no reply field besides resCode
        /// and resMsg is kept.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();

            try
            {
                sappname.Append("01");
                stransid.Append("62");
                stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));
                Km_Log.WriteLog($"FS.UnionPay_Settle传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()}", "");

                outdata.Append(' ', 1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "结算业务失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                if (resCode != "00")
                {
                    _auo_param.msg = $"结算失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                Km_Log.WriteLog("结算成功!", "");
                return 1;
            }
            catch (Exception ex)
            {
                _auo_param.msg = "结算异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Same sequence again with its own transaction code. Nothing from a successful reply is
        /// stored, so callers learn only 1 or -1 and msg.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();

            try
            {
                sappname.Append("01");
                stransid.Append("61");
                stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));
                Km_Log.WriteLog($"FS.UnionPay_Signin传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()}", "");

                outdata.Append(' ', 1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "签到失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                if (resCode != "00")
                {
                    _auo_param.msg = $"签到失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                Km_Log.WriteLog("签到成功!", "");
                return 1;
            }
            catch (Exception ex)
            {
                _auo_param.msg = "签到异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Sends the reprint request with a fixed sOrgTraceNo value in the body.
        /// UnionPay_Reprint_Anyone sends the same codes with a trace number typed by the user
        /// instead.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();

            try
            {
                sappname.Append("01");
                stransid.Append("03");
                stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                Dictionary<string, string> sdata = new Dictionary<string, string>();
                sdata.Add("sOrgTraceNo", "000000");

                sjsondata.Append(Json.ToJson(sdata));

                Km_Log.WriteLog($"FS.UnionPay_Reprint传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                outdata.Append(' ', 1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "重打印失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                if (resCode != "00")
                {
                    _auo_param.msg = $"重打印失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                Km_Log.WriteLog("重打印成功!", "");
                return 1;
            }
            catch (Exception ex)
            {
                _auo_param.msg = "重打印异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Asks the user for an original trace number, then sends the same request as
        /// UnionPay_Reprint with that number in sOrgTraceNo.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();
            #region//查询原交易信息

            // The dialog runs before the try block, so an exception while showing it reaches the
            // caller rather than msg. An empty Returns is treated as cancel and returns -1 without
            // calling the DLL.
            Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("FS");
            frm.ShowDialog();
            string sOrgTraceNo = frm.Returns;
            if (sOrgTraceNo == "")
            {
                _auo_param.msg = "取消重打印操作";
                return -1;
            }
            #endregion

            try
            {
                sappname.Append("01");
                stransid.Append("03");
                stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                Dictionary<string, string> sdata = new Dictionary<string, string>();
                sdata.Add("sOrgTraceNo", sOrgTraceNo);

                sjsondata.Append(Json.ToJson(sdata));

                Km_Log.WriteLog($"FS.UnionPay_Reprint_Anyone传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                outdata.Append(' ', 1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "重打印失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                if (resCode != "00")
                {
                    _auo_param.msg = $"重打印失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                Km_Log.WriteLog("重打印成功!", "");
                return 1;
            }
            catch (Exception ex)
            {
                _auo_param.msg = "重打印异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Chooses between a scanned-code payment and a card sale, then sends the matching request.
        /// Both paths use a new merchant order number and compare the returned amt with SaleMoney
        /// before reporting success. Only the scanned-code path writes a receipt file.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            string scanmoney = "";
            string authCode = "";
            // MobilePay must parse as an integer, and it is parsed outside the try, so non-numeric
            // text throws to the caller. Below 2, no choice dialog is shown, scanmoney stays empty
            // and the card branch runs.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway frmKey = new Km_UnionPayway(_auo_param);
                frmKey.ShowDialog();
                scanmoney = frmKey.Returns;
            }


            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();
            Dictionary<string, string> sdata = new Dictionary<string, string>();

            // One order number per sale. It is handed on to SearchSale and CheckOrderOverTime so a
            // later outcome check refers to the same order.
            string sMerOrderNo = NewPayOrderNo();

            // Six-digit local time used as the scanned-code sTraceNo; for example, 14:05:09
            // becomes "140509". After a "00" reply it is overwritten with the terminal's traceNo.
            string tity = DateTime.Now.ToString("HHmmss");
            try
            {
                // Only this exact dialog return selects the scanned-code path. Any other value,
                // including the empty default, falls to the card sale.
                if (scanmoney == "微信支付宝(F2)")
                {
                    Km_UnionPaywayInfo frm = new Km_UnionPaywayInfo("N");
                    frm.ShowDialog();
                    authCode = frm.Returns;
                    // An empty code means the user cancelled, so -1 is returned before any request
                    // is sent.
                    if (authCode == "")
                    {
                        _auo_param.msg = "取消扫码支付操作";
                        return -1;
                    }

                    sappname.Append("09");
                    stransid.Append("51");//51
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    // Amounts are sent with two decimals; for example, SaleMoney 12.5 gives sAmt
                    // "12.50".
                    sdata.Add("sAmt", _auo_param.SaleMoney.ToString("0.00"));
                    sdata.Add("sTraceNo", tity);
                    sdata.Add("payno", authCode);
                    sdata.Add("sMerOrderNo", sMerOrderNo);
                    // sMerType is always sent, as an empty string.
                    sdata.Add("sMerType", "");
                    sjsondata.Append(Json.ToJson(sdata));

                    Km_Log.WriteLog($"FS.UnionPay_Sale传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                    outdata.Append(' ',1024);
                    int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                    string bakstr = null == outdata ? null : outdata.ToString();
                    Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                    if (string.IsNullOrEmpty(bakstr))
                    {
                        _auo_param.msg = "交易失败!~r~n[outdata返回内容为空]";
                        Km_Log.WriteLog(_auo_param.msg, "");
                        return -1;
                    }

                    JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                    string resCode = jo["resCode"].ToString();
                    if (resCode == "00")
                    {
                        string amount = jo["amt"].ToString();
                        // The parsed amt must equal SaleMoney exactly. With SaleMoney 12.5, a
                        // reply of "12.50" parses to 12.5 and passes. A reply of "12.05" gives -1
                        // even though resCode was "00".
                        if (double.Parse(amount) != _auo_param.SaleMoney)
                        {
                            _auo_param.msg = $"交易失败!交易金额{_auo_param.SaleMoney.ToString("0.00")}与返回金额{amount}不一致！";
                            Km_Log.WriteLog(_auo_param.msg, "");
                            return -1;
                        }

                        tity = jo["traceNo"].ToString();
                        // CardNo joins traceNo and refNo with a hyphen; for example, traceNo "123"
                        // and refNo "456" give "123-456".
                        _auo_param.CardNo = tity + "-" + jo["refNo"].ToString();

                        string zd = jo["terminalNo"].ToString();
                        // The receipt is written on scanned-code success only, using the terminal
                        // number taken from the reply.
                        WritePrintFile(tity, "消费/SALE", jo["refNo"].ToString(), zd);
                        return 1;
                    }
                    // These three codes are treated as not yet final. SearchSale polls with the
                    // same amount, the six-digit trace, this request's own timestamp and the order
                    // number, and its result becomes this method's result.
                    if (resCode == "55" || resCode == "C9" || resCode == "56")
                    {
                        return SearchSale(_auo_param.SaleMoney.ToString("0.00"), tity, stime.ToString(), sMerOrderNo);
                    }
                    _auo_param.msg = $"交易失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }
                else
                {
                    // Card sale: only the amount and order number are sent. There is no polling
                    // here, and a successful card sale sets CardNo but writes no receipt file.
                    sappname.Append("01");
                    stransid.Append("31");
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    sdata.Add("sAmt", _auo_param.SaleMoney.ToString("0.00"));
                    sdata.Add("sMerOrderNo", sMerOrderNo);
                    sjsondata.Append(Json.ToJson(sdata));

                    Km_Log.WriteLog($"FS.UnionPay_Sale传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                    outdata.Append(' ', 1024);
                    int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                    string bakstr = null == outdata ? null : outdata.ToString();
                    Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                    if (string.IsNullOrEmpty(bakstr))
                    {
                        _auo_param.msg = "交易失败!~r~n[outdata返回内容为空]";
                        Km_Log.WriteLog(_auo_param.msg, "");
                        return -1;
                    }

                    JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                    string resCode = jo["resCode"].ToString();
                    if (resCode == "00")
                    {
                        string amt = jo["amt"].ToString();
                        // Same exact amount comparison as the scanned-code path.
                        if (double.Parse(amt) != _auo_param.SaleMoney)
                        {
                            _auo_param.msg = $"交易失败!交易金额{_auo_param.SaleMoney.ToString("0.00")}与返回金额{amt}不一致！";
                            Km_Log.WriteLog(_auo_param.msg, "");
                            return -1;
                        }
                        tity = jo["traceNo"].ToString();
                        _auo_param.CardNo = tity + "-" + jo["refNo"].ToString();
                        return 1;
                    }
                    else if (resCode == "C4")//--"C4"	无响应
                    {
                        // The order number and the SALE label go to CheckOrderOverTime, and its
                        // return value is returned unchanged.
                        return CheckOrderOverTime(sMerOrderNo, "消费/SALE", "交易超时，请手工确认交易结果！");
                    }
                    else
                    {
                        _auo_param.msg = $"交易失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                        Km_Log.WriteLog(_auo_param.msg, "");
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                _auo_param.msg = "交易发生异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Polls the terminal with a query request until the scanned-code sale reaches a final
        /// state. Each pass waits 2 seconds, then sends the original amount, trace number and
        /// transaction time. A "00" reply is handled like a direct success (amount check, CardNo,
        /// receipt), the three pending codes continue the loop, and any other code fails. When
        /// polling ends without a final answer, the outcome passes to CheckOrderOverTime.
        /// </summary>
        private int SearchSale(string sAmt, string sTraceNo, string transtime, string sMerOrderNo)
        {
            // Start time for the overall limit, which is checked at the top of each pass.
            DateTime dtstart = DateTime.Now;

            try
            {
                Km_PayLoading.StartLoading();
                // At most 30 passes. With a 2-second sleep each, the sleeps alone come to about 60
                // seconds. The elapsed-time check stops earlier when native calls are slow; for
                // example, if each call takes 1 second, polling ends around the 20th pass.
                for (int i = 0; i < 30; i++)
                {
                    //超时@不再等待查询
                    if ((DateTime.Now - dtstart).TotalSeconds > 60)
                    {
                        Km_PayLoading.EndLoading();
                        break;
                    }

                    // The sleep comes before the query, so the first poll is sent about 2 seconds
                    // after the pending reply.
                    Km_PayLoading.Sleep(2);//间隔2秒

                    StringBuilder sappname = new StringBuilder();
                    StringBuilder stransid = new StringBuilder();
                    StringBuilder stime = new StringBuilder();
                    StringBuilder sjsondata = new StringBuilder();
                    StringBuilder outdata = new StringBuilder();
                    Dictionary<string, string> sdata = new Dictionary<string, string>();

                    // The query codes differ from the sale codes. sMerOrderNo is not part of this
                    // body and is used only for the final fallback.
                    sappname.Append("09");
                    stransid.Append("03");
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    sdata.Add("sAmt", sAmt);
                    sdata.Add("sTraceNo", sTraceNo);
                    // transtime is the stime string of the original sale request, not this query's
                    // timestamp.
                    sdata.Add("transtime", transtime);
                    sjsondata.Append(Json.ToJson(sdata));

                    Km_Log.WriteLog($"FS.SearchSale传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                    outdata.Append(' ', 1024);
                    int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                    string bakstr = null == outdata ? null : outdata.ToString();
                    Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                    // Every return below calls EndLoading first, so each exit matches the
                    // StartLoading call above.
                    if (string.IsNullOrEmpty(bakstr))
                    {
                        Km_PayLoading.EndLoading();
                        _auo_param.msg = "交易失败!~r~n[outdata返回内容为空]";
                        Km_Log.WriteLog(_auo_param.msg, "");
                        return -1;
                    }

                    JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                    string resCode = jo["resCode"].ToString();
                    if (resCode == "00")
                    {
                        // EndLoading comes before the amount check so that the mismatch path also
                        // closes the loading display.
                        Km_PayLoading.EndLoading();
                        string amt = jo["amt"].ToString();
                        if (double.Parse(amt) != _auo_param.SaleMoney)
                        {
                            _auo_param.msg = $"交易失败!交易金额{_auo_param.SaleMoney.ToString("0.00")}与返回金额{amt}不一致！";
                            Km_Log.WriteLog(_auo_param.msg, "");
                            return -1;
                        }
                        // traceNo from the query reply replaces the trace passed in, so CardNo and
                        // the receipt use the terminal's number.
                        sTraceNo = jo["traceNo"].ToString();
                        _auo_param.CardNo = sTraceNo + "-" + jo["refNo"].ToString();

                        string zd = jo["terminalNo"].ToString();
                        WritePrintFile(sTraceNo, "消费/SALE", jo["refNo"].ToString(), zd);
                        return 1;
                    }

                    // Still pending: loop again without ending the loading display.
                    if (resCode == "55" || resCode == "C9" || resCode == "56")
                    {
                        continue;
                    }

                    Km_PayLoading.EndLoading();
                    _auo_param.msg = $"交易失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                // Reached when no final code arrived within the pass or time limit.
                Km_PayLoading.EndLoading();
                return CheckOrderOverTime(sMerOrderNo, "消费/SALE", "超时未查询到交易结果，请手工确认交易结果！");
            }
            catch (Exception)
            {
                // Closes the loading display and rethrows, so UnionPay_Sale's catch sets msg and
                // returns -1.
                Km_PayLoading.EndLoading();
                throw;
            }
        }

        /// <summary>
        /// Refunds an earlier transaction chosen in a form. The form's OrgType picks the
        /// scanned-code request or the card request, and both send SaleMoney and a new order
        /// number. After "00", the absolute values of amt and SaleMoney must match. CardNo is then
        /// built from traceNo and out_trade_no for scanned code, or refNo for card, and only the
        /// scanned-code path writes a receipt.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // RetType is set before the form is built from the same parameter object.
            // UnionPay_Recall sets a different value before using the same form.
            _auo_param.RetType = "退货交易";
            Km_UnionRetMemoBankFormFS frmKey = new Km_UnionRetMemoBankFormFS(_auo_param);
            frmKey.ShowDialog();

            // A blank original reference number counts as cancel here; UnionPay_Recall tests the
            // original trace number instead.
            if (frmKey.OrgRefNo == "")
            {
                _auo_param.msg = "取消退货交易操作";
                return -1;
            }

            string sOrgTraceNo = frmKey.OrgTraceNo;
            string sOrgRefNo = frmKey.OrgRefNo;
            string orgdate = frmKey.OrgDate;
            string orgtype = frmKey.OrgType;

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();
            Dictionary<string, string> sdata = new Dictionary<string, string>();

            string sMerOrderNo = NewPayOrderNo();
            try
            {
                // OrgType "1" sends the scanned-code refund with the original trace and reference
                // numbers. Any other value sends the card refund with the original date (sDt) and
                // reference number.
                if (orgtype == "1")//扫码支付退货
                {
                    sappname.Append("09");
                    stransid.Append("54");
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    sdata.Add("sAmt", _auo_param.SaleMoney.ToString("0.00"));
                    sdata.Add("sTraceNo", sOrgTraceNo);
                    sdata.Add("sRefNo", sOrgRefNo);
                    sdata.Add("sMerOrderNo", sMerOrderNo);
                    sjsondata.Append(Json.ToJson(sdata));
                }
                else
                {
                    sappname.Append("01");
                    stransid.Append("34");
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    sdata.Add("sAmt", _auo_param.SaleMoney.ToString("0.00"));
                    sdata.Add("sDt", orgdate);
                    sdata.Add("sRefNo", sOrgRefNo);
                    sdata.Add("sMerOrderNo", sMerOrderNo);
                    sjsondata.Append(Json.ToJson(sdata));
                }

                Km_Log.WriteLog($"FS.UnionPay_Return传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                outdata.Append(' ', 1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "退货失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                // Failure codes are reported before amt is read, so a failed reply does not need
                // to carry amt.
                if (resCode != "00")
                {
                    _auo_param.msg = $"退货失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                string amt = jo["amt"].ToString();
                // Signs are ignored: SaleMoney -12.5 with amt "12.50" matches, as does 12.5 with
                // "-12.50". Any other difference fails even though the terminal reported success.
                if (Math.Abs(double.Parse(amt)) != Math.Abs(_auo_param.SaleMoney))
                {
                    _auo_param.msg = $"退货失败!退货金额{_auo_param.SaleMoney.ToString("0.00")}与返回金额{amt}不一致！";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                string traceno = jo["traceNo"].ToString();

                if (orgtype == "1")
                {
                    // Scanned-code refunds key on out_trade_no from the reply rather than refNo,
                    // and the same value is printed as the reference on the receipt.
                    _auo_param.CardNo = traceno + "-" + jo["out_trade_no"].ToString();
                    string zd = jo["terminalNo"].ToString();
                    WritePrintFile(traceno, "退货/RETURN", jo["out_trade_no"].ToString(), zd);
                }
                else
                {
                    _auo_param.CardNo = traceno + "-" + jo["refNo"].ToString();
                }

                return 1;
            }
            catch (Exception ex)
            {
                _auo_param.msg = "交易发生异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Cancels an earlier transaction through the same form and the same flow as
        /// UnionPay_Return. It differs in its codes, its cancel test and its card body.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\MisPos.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankFormFS frmKey = new Km_UnionRetMemoBankFormFS(_auo_param);
            frmKey.ShowDialog();

            // Cancel is detected from an empty original trace number.
            if (frmKey.OrgTraceNo == "")
            {
                _auo_param.msg = "取消撤消操作";
                return -1;
            }

            string sOrgTraceNo = frmKey.OrgTraceNo;
            string sOrgRefNo = frmKey.OrgRefNo;
            string orgdate = frmKey.OrgDate;
            string orgtype = frmKey.OrgType;

            StringBuilder sappname = new StringBuilder();
            StringBuilder stransid = new StringBuilder();
            StringBuilder stime = new StringBuilder();
            StringBuilder sjsondata = new StringBuilder();
            StringBuilder outdata = new StringBuilder();
            Dictionary<string, string> sdata = new Dictionary<string, string>();

            string sMerOrderNo = NewPayOrderNo();

            try
            {
                // The scanned-code cancel sends the original trace and reference numbers under the
                // same field names as the scanned-code refund. The card cancel below sends only
                // sOrgTraceNo besides the amount and order number.
                if (orgtype == "1")//扫码支付撤消/退货
                {
                    sappname.Append("09");
                    stransid.Append("52");
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    sdata.Add("sAmt", _auo_param.SaleMoney.ToString("0.00"));
                    sdata.Add("sTraceNo", sOrgTraceNo);
                    sdata.Add("sRefNo", sOrgRefNo);
                    sdata.Add("sMerOrderNo", sMerOrderNo);
                    sjsondata.Append(Json.ToJson(sdata));
                }
                else
                {
                    sappname.Append("01");
                    stransid.Append("32");
                    stime.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));

                    sdata.Add("sAmt", _auo_param.SaleMoney.ToString("0.00"));
                    sdata.Add("sOrgTraceNo", sOrgTraceNo);
                    sdata.Add("sMerOrderNo", sMerOrderNo);
                    sjsondata.Append(Json.ToJson(sdata));
                }

                Km_Log.WriteLog($"FS.UnionPay_Recall传入参数：sappname={sappname.ToString()};stransid={stransid.ToString()};stime={stime.ToString()};sjsondata={sjsondata.ToString()}", "");

                outdata.Append(' ', 1024);
                int iret = MyMisPos(sappname, stransid, stime, sjsondata, outdata);

                string bakstr = null == outdata ? null : outdata.ToString();
                Km_Log.WriteLog($"返回值:{iret} 返回内容:{bakstr}", "");

                if (string.IsNullOrEmpty(bakstr))
                {
                    _auo_param.msg = "撤消失败!~r~n[outdata返回内容为空]";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                JObject jo = JsonConvert.DeserializeObject<JObject>(bakstr);
                string resCode = jo["resCode"].ToString();
                if (resCode != "00")
                {
                    _auo_param.msg = $"撤消失败!~r~n结果码:{resCode};描述:{jo["resMsg"].ToString()}";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                string amt = jo["amt"].ToString();
                // Same sign-insensitive comparison as in UnionPay_Return.
                if (Math.Abs(double.Parse(amt)) != Math.Abs(_auo_param.SaleMoney))
                {
                    _auo_param.msg = $"撤消失败!退货金额{_auo_param.SaleMoney.ToString("0.00")}与返回金额{amt}不一致！";
                    Km_Log.WriteLog(_auo_param.msg, "");
                    return -1;
                }

                string traceno = jo["traceNo"].ToString();
                if (orgtype == "1")
                {
                    _auo_param.CardNo = traceno + "-" + jo["out_trade_no"].ToString();
                    string zd = jo["terminalNo"].ToString();
                    WritePrintFile(traceno, "撤消/RECALL", jo["out_trade_no"].ToString(), zd);
                }
                else
                {
                    _auo_param.CardNo = traceno + "-" + jo["refNo"].ToString();
                }
                return 1;
            }
            catch (Exception ex)
            {
                _auo_param.msg = "撤消发生异常:" + ex.Message;
                Km_Log.WriteLog(_auo_param.msg, "");
                return -1;
            }
        }

        /// <summary>
        /// Builds a fixed-layout text receipt and stores its path in PrintFile. It reads OperNo and
        /// SaleMoney from _auo_param, so it must run after a public method has set that field.
        /// Every caller here invokes it only after a "00" reply.
        /// </summary>
        private void WritePrintFile(string traceno, string _type, string refNo, string zd)
        {
            string sTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string sOperNo = _auo_param.OperNo;
            // The amount is printed with double's default formatting, not "0.00"; for example,
            // 12.5 prints as "12.5" and 12 as "12".
            string sMerNo = _auo_param.SaleMoney.ToString();
            string sCardNo = UnionPayParm.CardNo;
            // Always the same file under Km_Log.AppDir, so each receipt replaces the previous one.
            string printfile = Km_Log.AppDir + "\\kmprintfile.txt";

            StringBuilder _printstr = new StringBuilder();
            _printstr.Append("           POS签购单           \r\n");
            _printstr.Append("-------------------------------\r\n");
            _printstr.Append($"凭证号:{traceno} 终端号:{zd}\r\n");
            _printstr.Append($"日期时间:{sTime} 操作员:{sOperNo}\r\n");
            _printstr.Append($"金额: RMB {sMerNo}  {_type}\r\n");
            _printstr.Append($"参考号:{refNo}\r\n");
            _printstr.Append("-------------------------------\r\n");
            _printstr.Append("            仅供参考             \r\n");
            // Encoding.Default is used, so the bytes written for the Chinese labels depend on the
            // runtime's and system's default code page.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(_printstr.ToString());
            // FileMode.Create truncates an existing file before writing.
            FileStream fs1 = new FileStream(printfile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs1.Write(bytes, 0, bytes.Length);
            fs1.Close();
            // PrintFile is set only if the file exists after writing; otherwise it keeps its
            // previous value.
            if (File.Exists(printfile))
            {
                _auo_param.PrintFile = printfile;
            }
        }
    }
}
